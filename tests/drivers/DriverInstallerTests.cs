// x86DriverInstaller.exe / x64DriverInstaller.exe as CoreUtils starts them: they end through
// Environment.Exit, so each runs as its own process (under mono, with the stubs/win32 stand-in).
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DALMEVIA.Tests.Drivers
{
    /// <summary>
    /// Runs the installer executables as separate mono processes against a win32 stub, which reads
    /// its device tree from devices.txt and appends one "id inf 1" line to installs.log for each
    /// install. xUnit makes a new instance for each test, so each test gets its own folder, removed
    /// in Dispose.
    /// </summary>
    public class DriverInstallerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "drivers-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// inf is the driver file handed to the installers; log is the file the stub writes its
        /// installs to.
        /// </summary>
        private readonly string inf, log;

        public DriverInstallerTests()
        {
            Directory.CreateDirectory(dir);
            inf = Path.Combine(dir, "android_winusb.inf");
            log = Path.Combine(dir, "installs.log");
            // The INF needs to exist; the failure cases pass a path with ".missing" added instead.
            File.WriteAllText(inf, "[Version]\n");
            // A composite phone: the device node and its two interfaces.
            File.WriteAllText(Path.Combine(dir, "devices.txt"),
                "USB\\VID_18D1&PID_4EE7\\0123456789\n" +
                "  USB\\VID_18D1&PID_4EE7&MI_00\\6&2&0&0000\n" +
                "  USB\\VID_18D1&PID_4EE7&MI_01\\6&2&0&0001\n");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs the exe under mono with the stub pointed at this folder's files, and returns the
        /// exit code.
        /// </summary>
        private int Run(string exe, string args, bool reboot = false)
        {
            string bin = Path.GetDirectoryName(typeof(DriverInstallerTests).Assembly.Location);
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, exe) + "\" " + args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["WIN32_STUB_DEVICES"] = Path.Combine(dir, "devices.txt");
            psi.EnvironmentVariables["WIN32_STUB_LOG"] = log;
            if (reboot)
            {
                // Makes the stub report that a reboot is needed, which the installer turns into
                // exit code 3.
                psi.EnvironmentVariables["WIN32_STUB_REBOOT"] = "1";
            }
            using (Process p = Process.Start(psi))
            {
                // Standard output is drained before WaitForExit, so a full pipe cannot block the
                // child process.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void X86InstallerBindsTheInfToEachChildInterface()
        {
            // Each child id is cut at its last backslash, so "…&MI_00\6&2&0&0000" becomes
            // "…&MI_00", and every child gets one install line.
            Assert.Equal(0, Run("x86DriverInstaller.exe", "\"USB\\VID_18D1&PID_4EE7\\0123456789\" \"" + inf + "\""));
            Assert.Equal(new[] { "USB\\VID_18D1&PID_4EE7&MI_00 " + inf + " 1", "USB\\VID_18D1&PID_4EE7&MI_01 " + inf + " 1" },
                File.ReadAllLines(log));
        }

        [Fact]
        public void X86InstallerWithoutChildrenUsesTheGivenIdCutAtItsLastBackslash()
        {
            // No child is listed for this device, so the given id itself is cut:
            // "USB\VID_0BB4&PID_0C02\HT123" becomes "USB\VID_0BB4&PID_0C02".
            Assert.Equal(0, Run("x86DriverInstaller.exe", "\"USB\\VID_0BB4&PID_0C02\\HT123\" \"" + inf + "\""));
            Assert.Equal("USB\\VID_0BB4&PID_0C02 " + inf + " 1", File.ReadAllText(log).Trim());
        }

        [Fact]
        public void X86InstallerReportsFailureRebootAndUsage()
        {
            // Exit codes as asserted: 2 for an INF that does not exist, 3 when a reboot is
            // required, 1 when no arguments are given.
            Assert.Equal(2, Run("x86DriverInstaller.exe", "\"USB\\VID_18D1&PID_4EE7\\0123456789\" \"" + inf + ".missing\""));
            Assert.Equal(3, Run("x86DriverInstaller.exe", "\"USB\\VID_18D1&PID_4EE7\\0123456789\" \"" + inf + "\"", reboot: true));
            Assert.Equal(1, Run("x86DriverInstaller.exe", ""));
        }

        [Fact]
        public void X64InstallerInstallsForTheHardwareId()
        {
            // The hardware id is installed as given, with no cutting and no child lookup; Trim
            // drops the trailing newline.
            Assert.Equal(0, Run("x64DriverInstaller.exe", "\"USB\\VID_18D1&PID_4EE7\" \"" + inf + "\""));
            Assert.Equal("USB\\VID_18D1&PID_4EE7 " + inf + " 1", File.ReadAllText(log).Trim());
            Assert.Equal(2, Run("x64DriverInstaller.exe", "\"USB\\VID_18D1&PID_4EE7\" \"" + inf + ".missing\""));
            // A single argument is not enough and gives the usage code 1.
            Assert.Equal(1, Run("x64DriverInstaller.exe", "one"));
        }
    }
}
