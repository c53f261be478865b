// DalteZa.exe (driver setup) and DalteZaMsi.exe (MSI launcher) work in the folder they are
// started from, so each test lays out a program folder with a driver\ folder and runs the exe there.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DALMEVIA.Tests.DalteZa
{
    public class DalteZaTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dalteza-" + Guid.NewGuid().ToString("N"));

        public DalteZaTests()
        {
            string bin = Path.GetDirectoryName(typeof(DalteZaTests).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(dir, "driver", "obvevan_64"));
            foreach (string f in new[] { "DalteZa.exe", "DalteZa.exe.config", "DalteZaMsi.exe", "System.Management.dll", "libwin32stub.so" })
            {
                File.Copy(Path.Combine(bin, f), Path.Combine(dir, f));
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Run(string exe)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, exe) + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void DriverSetupStagesTheThreeInfsOnA64BitSystem()
        {
            Assert.True(Environment.Is64BitOperatingSystem);
            File.WriteAllText(Path.Combine(dir, "driver", "obvevan_64", "android_winusb.inf"), "");
            File.WriteAllText(Path.Combine(dir, "driver", "obvevan_64", "qcmdmwv.inf"), "");
            string output = Run("DalteZa.exe");
            Assert.Contains("Install Obvevan Android WinUsb Driver Successfully!", output);
            Assert.Contains("Install Obvevan USB CDC Driver Successfully!", output);
            // The modem INF is missing from this folder.
            Assert.Contains("Install Obvevan Modem Driver Unsuccessfully!", output);
        }

        [Fact]
        public void MsiLauncherOpensTheDriverPackage()
        {
            string msi = Path.Combine(dir, "driver", "ObveVan_2.1.6.0.msi");
            string mark = Path.Combine(dir, "opened");
            // The package stands in as a script: Mono opens it by running it.
            File.WriteAllText(msi, "#!/bin/sh\ntouch '" + mark + "'\n");
            Process.Start("chmod", "+x \"" + msi + "\"").WaitForExit();
            Run("DalteZaMsi.exe");
            for (int i = 0; i < 50 && !File.Exists(mark); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(File.Exists(mark));
        }
    }
}
