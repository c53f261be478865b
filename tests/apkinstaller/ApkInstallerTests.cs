// The APK installer window (calvimex::CalviMex.AppForm) as ApkInstallerLauncher.Program opens it. The
// package details come from aapt through the bundled ApkHelper resource (stubs/aapt).
// demo.apk: a 1 KB package "Demo App" 1.2.3, minSdkVersion 8, INTERNET and SEND_SMS, made with aapt.
extern alias calvimex;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DALMEVIA.Tests.ApkInstaller
{
    public class ApkInstallerTests
    {
        /// <summary>
        /// demo.apk is looked up in the apkinstaller folder next to the test assembly, so the file
        /// must be copied to the build output.
        /// </summary>
        private static readonly string Apk = Path.Combine(Path.GetDirectoryName(typeof(ApkInstallerTests).Assembly.Location), "apkinstaller", "demo.apk");

        /// <summary>
        /// Reads a non-public control field of AppForm by name through reflection and returns its
        /// Text. A misspelt name makes GetField return null, and the call then fails with a
        /// NullReferenceException.
        /// </summary>
        private static string Text(Form form, string control)
        {
            return ((Control)typeof(calvimex::CalviMex.AppForm).GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
        }

        [Fact]
        public void WindowShowsNameVersionAndMinimumAndroidOfTheApkArgument()
        {
            using (calvimex::CalviMex.AppForm form = new calvimex::CalviMex.AppForm(Apk))
            {
                form.Show();
                Assert.Equal("Demo App", Text(form, "label_filename"));
                Assert.Equal("1.2.3 - 1.23K", Text(form, "label_version"));
                // Android API level 8 is Android 2.2, so the minSdkVersion of 8 in demo.apk must
                // be shown under that release name.
                Assert.Equal("最低要求 Android 2.2", Text(form, "label_reqversion"));
            }
        }

        [Fact]
        public void MinimumAndroidIsNotTakenFromTheTargetSdkLine()
        {
            // aapt's badging lists the target SDK after the minimum one.
            string badging = "package: name='org.example.demo' versionCode='7' versionName='1.2.3'" + Environment.NewLine
                + "sdkVersion:'8'" + Environment.NewLine + "targetSdkVersion:'10'" + Environment.NewLine;
            // Invoke writes out and ref arguments back into this array. Slot 0 is the badging
            // text, and the six nulls are filled in by the method.
            object[] args = { badging, null, null, null, null, null, null };
            typeof(calvimex::CoreUtils.Common.ApkHelper).GetMethod("GetApkInfoByBaseResult", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            // Slot 3 must hold the minimum SDK from the sdkVersion line ("8"). Reading the later
            // targetSdkVersion line would leave "10" here.
            Assert.Equal("8", args[3]);
        }

        [Fact]
        public void WdjapkLinkIsDownloadedAndShown()
        {
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            HttpListener server = new HttpListener();
            // Random.Next excludes its upper bound, so the port is between 20000 and 39999. If
            // that port is already taken, Start throws.
            int port = new Random().Next(20000, 40000);
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Answers exactly one request, with the bytes of demo.apk. GetContext blocks this
            // thread until the form sends its download request.
            Thread serve = new Thread(() =>
            {
                HttpListenerContext ctx = server.GetContext();
                byte[] body = File.ReadAllBytes(Apk);
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            serve.Start();
            try
            {
                using (calvimex::CalviMex.AppForm form = new calvimex::CalviMex.AppForm("wdjapk://http://127.0.0.1:" + port + "/demo.apk"))
                {
                    form.Show();
                    // Polls up to 300 times at 50 ms (about 15 s). DoEvents runs the form's queued
                    // UI updates on this thread while the download finishes.
                    for (int i = 0; i < 300 && Text(form, "label_filename") != "Demo App"; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    Assert.Equal("Demo App", Text(form, "label_filename"));
                }
            }
            finally
            {
                // Runs even when the assertion fails, so the listener's port is released.
                server.Close();
            }
        }
    }
}
