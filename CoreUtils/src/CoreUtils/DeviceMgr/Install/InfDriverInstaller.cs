/*
 * Installs an INF driver for one device by launching a helper executable stored next to this
 * assembly, choosing the x86 or x64 helper by bitness, and reading its exit code. Exit codes 1 and
 * 2 mean failure, 0 means success, and any other code means success that needs a reboot. That
 * reboot need is recorded in DriverManager's shared NeedReboot flag. Each install clears the flag
 * first, so it reflects only the most recent INF install. The installed check always answers
 * false, so Install always launches a helper.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using CoreUtils.Common;
using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using System.Windows.Forms;
using System.Reflection;

namespace CoreUtils.DeviceMgr.Install
{
    /// <summary>
    /// Inf驱动安装程序
    /// </summary>
    public class InfDriverInstaller: DriverInstaller
    {
        // 常量定义
        public const int ERROR_SUCCESS = 0;
        /// <summary>
        /// These are exit codes of the helper executable, compared against Process.ExitCode;
        /// INSTALL_SUCCESS_REBOOT is not tested by name and falls under the other-codes branch.
        /// </summary>
        public const int COMMAND_LINE_USAGE = 1;
        public const int INSTALL_FAILED = 2;
        public const int INSTALL_SUCCESS_REBOOT = 3;

        public InfDriverInstaller(string driverPath, string workingDirectory)
            : base(driverPath, workingDirectory)
        {
        }

        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        /// <summary>
        /// Reads one key from a section of an INI file, giving the empty default when the key is
        /// missing; the 250-character buffer cuts off longer values.
        /// </summary>
        private String GetPrivateProfileString(String strAppName, String strKeyName, String strFileName)
        {
            // 存储Section内容的StringBuilder对象
            StringBuilder strRetVal = new StringBuilder(250);

            // 获取Section内容
            Win32Api.GetPrivateProfileString(strAppName, strKeyName, "", strRetVal, 250, strFileName);

            // 返回
            return strRetVal.ToString();
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            string strInf = Path.Combine(driverPath, driverInterface.InstallPath);

            // Cleared before the launch so a reboot request from an earlier install does not
            // survive this one, including when this one fails.
            DriverManager.GetInstance().NeedReboot = false;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // The helper path is built from the folder of this assembly, not from driverPath
                // or the working directory.
                startInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    "x86DriverInstaller.exe");
                // Both values are wrapped in quotes so ids and paths with spaces still arrive as
                // exactly two arguments, e.g. "id" "dir\file.inf".
                startInfo.Arguments = string.Format("\"{0}\" \"{1}\"", device.DeviceInstanceId, strInf);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Elevation via runas is requested on every version except XP and Server 2003.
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
                int iRet = process.ExitCode;
                if (iRet == InfDriverInstaller.COMMAND_LINE_USAGE  || iRet == InfDriverInstaller.INSTALL_FAILED)
                {
                    return false;
                }
                else if (iRet == InfDriverInstaller.ERROR_SUCCESS)
                {

                    return true;
                }

                //其他返回值，需要重启
                DriverManager.GetInstance().NeedReboot = true;
                // Exit code 3 lands here, as does any code outside 0, 1 and 2, including negative
                // ones.
                return true;
            }
            catch (System.Exception e)
            {
                // Any exception, such as a missing helper or a declined elevation prompt, shows
                // the resource message to the user before logging, and counts as failure.
                MessageBox.Show(CoreUtils.Properties.ResourcesCoreUtils.DriverInstaller_NotFound);
                LogEx.ERROR("[Driver]", "Install x86 inf driver failed! The err:" + e.Message + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same flow as Install32, differing only in the x64 helper name and the log text.
        /// </summary>
        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            string strInf = Path.Combine(driverPath, driverInterface.InstallPath);

            DriverManager.GetInstance().NeedReboot = false;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    "x64DriverInstaller.exe");
                startInfo.Arguments = string.Format("\"{0}\" \"{1}\"", device.DeviceInstanceId, strInf);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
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
                int iRet = process.ExitCode;
                if (iRet == InfDriverInstaller.COMMAND_LINE_USAGE || iRet == InfDriverInstaller.INSTALL_FAILED)
                {
                    return false;
                }
                else if (iRet == InfDriverInstaller.ERROR_SUCCESS)
                {

                    return true;
                }

                //其他返回值，需要重启
                DriverManager.GetInstance().NeedReboot = true;
                return true;

            }
            catch (System.Exception e)
            {
                MessageBox.Show(CoreUtils.Properties.ResourcesCoreUtils.DriverInstaller_NotFound);
                LogEx.ERROR("[Driver]", "Install x64 inf driver failed! The err:" + e.Message + e.StackTrace);
                return false;
            }   
        }
    }
}
