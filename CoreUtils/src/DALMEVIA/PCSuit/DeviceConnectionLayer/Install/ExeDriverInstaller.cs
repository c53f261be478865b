/*
 * Installs a driver by running the installer executable named by the driver interface, treating
 * exit code 0 as success. The installed check always reports false, and the 64-bit path calls the
 * 32-bit one, so both architectures run the same executable.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer;
using System.Diagnostics;
using System.IO;
using CoreUtils.DeviceMgr;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    /// <summary>
    /// 直接运行驱动安装程序式的安装器
    /// </summary>
    public class ExeDriverInstaller : DriverInstaller
    {
        public ExeDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        { }

        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            /// 直接运行，不管是不是安装过
            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            ProcessStartInfo proc = new ProcessStartInfo();
            // Path.Combine returns InstallPath unchanged when it is rooted; otherwise InstallPath
            // is resolved under driverPath.
            proc.FileName = Path.Combine(driverPath, driverInterface.InstallPath);
            proc.UseShellExecute = false;
            Process process = new Process();
            process.StartInfo = proc;
            process.Start();
            // Blocks the calling thread until the installer exits, because ExitCode is only
            // readable after that.
            process.WaitForExit();
            // The shared message is cleared on every run before the exit code is checked. After a
            // failing run it reads, for example, "<DeviceInstanceId>:ExitCode3;" for exit code 3.
            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            if (0 == process.ExitCode)
                return true;
            else
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += device.DeviceInstanceId + ":ExitCode" + process.ExitCode + ";";
                return false;
            }
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            return this.Install32(device, driverInterface);
        }
    }
}
