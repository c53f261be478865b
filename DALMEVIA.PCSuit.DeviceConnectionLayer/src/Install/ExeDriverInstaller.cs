/*
 * Installs a driver by running an executable from the driver folder and treating exit code 0 as
 * success; 32-bit and 64-bit Windows are handled the same way.
 */
using System.Diagnostics;
using System.IO;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    internal class ExeDriverInstaller : DriverInstaller
    {
        public ExeDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        { }

        /// <summary>
        /// Always reports not installed, so the base Install always runs the program.
        /// </summary>
        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        /// <summary>
        /// Waits for the program to exit with no timeout. The shared error message is cleared first
        /// and, on failure, set to the device id and exit code, for example id:ExitCode5;.
        /// </summary>
        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = Path.Combine(this.driverPath, driverInterface.InstallPath);
            info.UseShellExecute = false;

            Process driverInstaller = new Process();
            driverInstaller.StartInfo = info;
            driverInstaller.Start();
            driverInstaller.WaitForExit();

            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            if (driverInstaller.ExitCode == 0)
                return true;
            
            DriverManager.GetInstance().DriverInstallErrorMsg = DriverManager.GetInstance().DriverInstallErrorMsg + device.DeviceInstanceId + ":ExitCode" + driverInstaller.ExitCode + ";";
            return false;
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            return this.Install32(device, driverInterface);
        }
    }
}
