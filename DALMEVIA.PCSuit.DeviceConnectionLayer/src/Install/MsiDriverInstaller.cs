/*
 * Installs a driver packaged as an .msi by running that file and reading its exit code, and can
 * look up installed products through the WMI Win32_Product class. Both install methods share one
 * path, and each call resets and then records failures in the DriverManager error message.
 */
using System;
using System.Management;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    /// <summary>
    ///  msi术l动程序安b
    /// </summary>
    class MsiDriverInstaller : DriverInstaller
    {
        public MsiDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        {
        }

        /// <summary>
        /// Always reports the driver as not installed.
        /// </summary>
        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        public bool IsMsiDriverInstalled(string packageName)
        {
            ManagementObjectSearcher moReturn = new ManagementObjectSearcher("select * from Win32_Product");
            try
            {
                foreach (ManagementObject mo in moReturn.Get())
                {
                    // Matches by exact string equality on PackageName; any exception during the
                    // query or a read, such as a null property value, is turned into false.
                    string friendlyName = mo.Properties["PackageName"].Value.ToString();
                    if (friendlyName.Equals(packageName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            ProcessStartInfo startinfo = new ProcessStartInfo();
            startinfo.FileName = Path.Combine(driverPath,driverInterface.InstallPath); //msi路径.
            Process structure = new Process();
            structure.StartInfo = startinfo;
            structure.Start();
            structure.WaitForExit();
            // The message is cleared first, so after a call it holds only this call's failure.
            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            if (structure.ExitCode == 0)
            {
                return true;
            }
            // For example, exit code 5 appends "<instance Id>:ExitCode5;", with no separator
            // before the number.
            DriverManager.GetInstance().DriverInstallErrorMsg = DriverManager.GetInstance().DriverInstallErrorMsg + device.DeviceInstanceId + ":ExitCode" + structure.ExitCode + ";";
            return false;
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            // 64-bit systems run the same .msi as 32-bit systems.
            return Install32(device, driverInterface);
        }
    }
}
