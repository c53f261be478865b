// The APK installer's install button with the phone stand-in plugged in (tests/run.sh starts it and
// puts adb.exe beside the runner, where the installer looks for it).
extern alias calvimex;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DALMEVIA.Tests.ApkInstaller
{
    public class ApkInstallToPhoneTests
    {
        [Fact]
        public void InstallButtonInstallsTheApkOnThePhone()
        {
            // As the launcher starts the window: the working directory is the program's folder.
            string dir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            Directory.SetCurrentDirectory(dir);
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            Type form = typeof(calvimex::CalviMex.AppForm);
            using (calvimex::CalviMex.AppForm window = new calvimex::CalviMex.AppForm(Path.Combine(dir, "apkinstaller", "demo.apk")))
            {
                window.Show();
                form.GetMethod("button_install_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { null, EventArgs.Empty });
                Control message = (Control)form.GetField("label_msg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                for (int i = 0; i < 600 && !message.Text.StartsWith("安装成功") && !message.Text.StartsWith("安装失败"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.StartsWith("安装成功", message.Text);
            }
        }
    }
}
