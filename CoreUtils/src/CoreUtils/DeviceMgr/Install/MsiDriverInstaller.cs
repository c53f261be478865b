/*
 * Installs an MSI driver package by opening it through the shell with the /qb argument and
 * treating exit code zero as success. Both bitness paths run the same install, and failures go to
 * DriverManager's shared error message. A separate public WMI query can tell whether a package
 * name is installed. Install never consults it, because the overridden check always returns false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Management;

using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.Common;

namespace CoreUtils.DeviceMgr.Install
{
    /// <summary>
    /// Msi驱动安装程序
    /// </summary>
    public class MsiDriverInstaller : DriverInstaller
    {
        public MsiDriverInstaller(string driverPath, string workingDirectory)
            : base(driverPath, workingDirectory)
        {
        }

        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        /// <summary>
        /// Scans every Win32_Product entry and compares its PackageName by exact, case-sensitive
        /// match; any WMI error gives false, the same answer as no match.
        /// </summary>
        public bool IsMsiDriverInstalled(string packageName)
        {
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_Product");
                foreach (ManagementObject mo in mos.Get())
                {
                    // Convert.ToString turns a null property value into an empty string, so Equals
                    // is never called on null.
                    string strPackageName = Convert.ToString(mo.Properties["PackageName"].Value);
                    if (strPackageName.Equals(packageName))
                    {
                        return true;
                    }
                }
            }
            catch(System.Exception )
            {
                return false;
            }

            return false;
        }
        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Path.Combine(driverPath, driverInterface.InstallPath);
                startInfo.Arguments = "/qb";
                // Unlike the exe and inf installers, the window is shown and no runas verb is set.
                startInfo.CreateNoWindow = false;
                startInfo.UseShellExecute = true;

                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();
                // Cleared on each completed run, so only the latest failure stays, in the form
                // "id:ExitCodeN;".
                DriverManager.GetInstance().DriverInstallErrorMsg = "";
                if (process.ExitCode == 0)
                {
                    return true;
                }
                else
                {
                    DriverManager.GetInstance().DriverInstallErrorMsg += device.DeviceInstanceId + ":ExitCode" + process.ExitCode + ";";
                }

                return false;
            }
            catch (System.Exception e)
            {
                LogEx.ERROR("[Driver]", "Install msi driver failed! The err:" + e.Message + e.StackTrace);
                return false;
            }
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            return Install32(device, driverInterface);
        }

    }
}
