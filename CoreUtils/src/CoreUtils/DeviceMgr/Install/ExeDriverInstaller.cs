/*
 * Installs a driver by running its setup executable and treating exit code zero as success. Both
 * bitness paths run the same executable. The installed check always answers false, so setup always
 * runs, and failures are reported through DriverManager's shared error message.
 */
using System;
using System.IO;
using System.Diagnostics;

using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.Common;

namespace CoreUtils.DeviceMgr.Install
{
    /// <summary>
    /// Exe驱动安装程序
    /// </summary>
    public class ExeDriverInstaller : DriverInstaller
    {
        public ExeDriverInstaller(string driverPath, string workingDirectory)
            : base(driverPath, workingDirectory)
        {
        }

        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // InstallPath is taken relative to driverPath; a rooted InstallPath makes
                // Path.Combine return it unchanged.
                startInfo.FileName = Path.Combine(driverPath, driverInterface.InstallPath);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The runas verb requests elevation on versions other than XP and Server 2003, and
                // it only applies because UseShellExecute is true.
                if ((WindowsHelper.GetWindowsVersion() == OSVersion.XP) || (WindowsHelper.GetWindowsVersion() == OSVersion.Server2003))
                {
                    startInfo.Verb = null;
                }
                else
                {
                    startInfo.Verb = "runas";
                }

                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                process.WaitForExit();
                // Cleared on every completed run, so it holds only the latest failure, e.g.
                // "ID:ExitCode5;" for exit code 5.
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
                // Reached when the process cannot be started, such as a missing file or a declined
                // elevation prompt; the error message is then left unchanged.
                LogEx.ERROR("[Driver]", "Install exe driver failed! The err:" + e.Message + e.StackTrace);
                return false;
            }
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            return Install32(device, driverInterface);
        }
    }
}
