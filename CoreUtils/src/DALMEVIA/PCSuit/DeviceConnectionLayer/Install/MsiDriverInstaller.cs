/*
 * Installs a driver by starting its installer file as a separate process, waiting for it to exit
 * and treating exit code 0 as success. Install64 does exactly what Install32 does. The
 * IsDriverInstalled override always answers false. IsMsiDriverInstalled looks for a product
 * through the WMI Win32_Product class instead.
 */
using System;
using System.Linq;
using System.Management;
using System.Diagnostics;
using CoreUtils.DeviceMgr;
using System.IO;
using CoreUtils;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    public class MsiDriverInstaller : DriverInstaller
    {
        public MsiDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        {

        }

        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        public bool IsMsiDriverInstalled(string packageName)
        {
            // Enumerates every installed product through WMI and compares each PackageName with
            // packageName using ordinal, case-sensitive equality; the first match returns true.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Product");
            try
            {
                foreach (ManagementObject product in searcher.Get())
                {
                    string name = product.Properties["PackageName"].Value.ToString();
                    if (name.Equals(packageName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including one from a product whose PackageName value is null,
                // makes the check answer false instead of throwing.
                return false;
            }
            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // If InstallPath is absolute, Path.Combine returns it unchanged; otherwise it is
            // resolved under driverPath.
            startInfo.FileName = Path.Combine(driverPath, driverInterface.InstallPath);
            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.Start();
            proc.WaitForExit();
            // The shared error message is cleared on every attempt, so it only describes this
            // call. A failure with exit code 5 on a device whose id is D leaves "D:ExitCode5;".
            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            if (proc.ExitCode == 0)
                return true;
            else
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += device.DeviceInstanceId + ":ExitCode" + proc.ExitCode + ";";
                return false;
            }
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            // Both bitness variants run the same installer file.
            return Install32(device, driverInterface);
        }
    }
}
