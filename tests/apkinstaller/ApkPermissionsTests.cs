// The APK installer window's permission list: ApkHelper reads the permissions dump of the bundled
// aapt (stubs/aapt) in its "uses-permission: X" form.
extern alias calvimex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DALMEVIA.Tests.ApkInstaller
{
    public class ApkPermissionsTests
    {
        static void Texts(Control parent, List<string> texts)
        {
            foreach (Control c in parent.Controls)
            {
                texts.Add(c.Text);
                Texts(c, texts);
            }
        }

        [Fact]
        public void WindowListsTheApksPermissions()
        {
            // The tool is unpacked into the temp folder once and kept there: a copy an earlier build
            // left goes first, so this build's is unpacked.
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            File.Delete(Path.Combine(Path.GetTempPath(), "ApkHelper.dll"));
            string apk = Path.Combine(Path.GetDirectoryName(typeof(ApkPermissionsTests).Assembly.Location), "apkinstaller", "demo.apk");
            using (calvimex::CalviMex.AppForm form = new calvimex::CalviMex.AppForm(apk))
            {
                form.Show();
                // demo.apk asks for SEND_SMS (shown first, as a high permission) and INTERNET.
                List<string> texts = new List<string>();
                Texts((Control)typeof(calvimex::CalviMex.AppForm).GetField("permissionPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form), texts);
                Assert.Contains("发送短信", texts);
                Assert.Contains("网络通信", texts);
            }
        }
    }
}
