using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CoreUtils.DeviceMgr;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Backup;
using DALMEVIA.PCSuit.View.BackupRestore;
using DALMEVIA.PCSuit.View.Welcome;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The welcome page's jobs against the phone stand-in (tests/run.sh starts it): the screenshot
    /// copied, shown full screen and made into a GIF, the phone's driver installed from the cloud stand-in, the USB
    /// debugging check, and a backup of contacts and SMS restored through the backup and restore dialogs' views.
    /// </summary>
    public class WelcomeJobsTests : IDisposable
    {
        static readonly Assembly App = typeof(ViewFactory).Assembly;
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static WelcomeJobsTests()
        {
            Environment.SetEnvironmentVariable("WIN32_STUB_DEVICES", Path.Combine(RepoRoot(), "stubs", "phone", "usb-devices.txt"));
        }

        public WelcomeJobsTests()
        {
            ConnectPhone(true);
            ConnectionMgr.GetInstance().GetDeviceMgr().SetWorkDevice("STUB0001");
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
        }

        /// <summary>Ends the phone links the jobs opened, as the system adapter does when the device goes away.</summary>
        public void Dispose()
        {
            ConnectPhone(false);
            ((AdapterParent)App.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        static object Call(object target, Type type, string name, params object[] args)
        {
            return type.GetMethod(name, Any).Invoke(target, args);
        }

        internal static object Field(object target, Type type, string name)
        {
            return type.GetField(name, Any).GetValue(target);
        }

        /// <summary>The scripts a view's page was sent (the browser stand-in lists them).</summary>
        internal static IList<string> Scripts(WebView view)
        {
            return ((WebKit.WebKitBrowser)Field(view, typeof(WebView), "mBrowser")).Scripts;
        }

        static T OpenForm<T>() where T : Form
        {
            Pump(() => Application.OpenForms.OfType<T>().Any(), 5000);
            return Application.OpenForms.OfType<T>().First();
        }

        /// <summary>A backup or restore dialog as MainForm opens it: MainForm hands its messages to CallbackRouter on its own thread.</summary>
        static T Dialog<T>(Func<MainForm.MessageHandler, T> create) where T : Form
        {
            T form = null;
            Type routerType = App.GetType("CallbackDispatch.CallbackRouter");
            object router = routerType.GetMethod("GetInstance").Invoke(null, null);
            var ui = new Control();
            ui.CreateControl();
            form = create(e => ui.BeginInvoke((Action)(() =>
                routerType.GetMethod("Route").Invoke(router, new object[] { e, form as BackupForm, form as RestoreForm }))));
            return form;
        }

        /// <summary>Backs contacts and SMS up through the backup dialog into the backup folder it offers; the file it should write.</summary>
        internal static string BackUp()
        {
            string file = CoreUtils.Common.Config.GetBackupPath() + "contacts" + DateTime.Now.Ticks;
            BackupForm backup = Dialog(relay => new BackupForm(relay, (s, a) => { }, Path.GetTempPath()));
            WebView backupView = (WebView)Field(backup, typeof(ViewHostForm<BackupView>), "mView");
            backup.ExternalCall("do_initpage", "");
            Pump(() => Scripts(backupView).Any(s => s.Contains("refresh_backup_overall")), 15000);
            backup.ExternalCall("do_backup", "{\"infos\":[{\"enable\":true,\"type\":\"contact\",\"text\":\"1\"},"
                + "{\"enable\":true,\"type\":\"sms\",\"text\":\"1\"}],\"location\":{\"localDir\":\"" + file.Replace("\\", "\\\\") + "\"}}");
            Pump(() => Scripts(backupView).Any(s => s.Contains("backup_finish")), 30000);
            return file + ".bac";
        }

        [Fact]
        public void Screenshot_CopiedShownFullScreenAndMadeIntoAGif()
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            Clipboard.Clear();
            RouteRequest(view, "welcome", "copyscreenshot", null);
            Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"code\":200,\"error\":null,\"action\":\"copyscreenshot\""), 15000));
            Assert.True(Clipboard.ContainsImage());

            // Full screen: ScreenShotShow gets the phone's frames.
            RouteRequest(view, "welcome", "fullscreenshot", null);
            ScreenShotShow show = OpenForm<ScreenShotShow>();
            var box = (PictureBox)Field(show, typeof(ScreenShotShow), "ScreenShotShowBox");
            Pump(() => box.Image != null, 10000);
            bool shown = box.Image != null;
            show.Close();
            Assert.True(shown);

            // The GIF maker records frames after its countdown; its save (the worker the save button
            // starts once a file is chosen) writes them as one GIF.
            RouteRequest(view, "welcome", "startscreenvideo", "{\"needPhoneShape\":false}");
            GifMakerForm maker = OpenForm<GifMakerForm>();
            Call(maker, typeof(GifMakerForm), "OnRecordClick", null, EventArgs.Empty);
            Pump(() => ((List<Image>)Field(maker, typeof(GifMakerForm), "mImageCollection")).Count >= 2, 20000);
            Call(maker, typeof(GifMakerForm), "OnRecordFinishClick", null, EventArgs.Empty);
            string file = Path.Combine(Path.GetTempPath(), "welcome-screen.gif");
            File.Delete(file);
            Call(maker, typeof(GifMakerForm), "SaveGif", file, false);
            RouteRequest(view, "welcome", "cancelshowscreenvideo", null);
            Assert.True(maker.IsDisposed);
            using (Image gif = Image.FromFile(file))
            {
                Assert.True(gif.GetFrameCount(new FrameDimension(gif.FrameDimensionsList[0])) >= 2);
            }
        }

        /// <summary>
        /// The GIF maker's re-record adds no frame during its countdown; a save that cannot write its
        /// file (a folder's path, a file held open) closes the progress box and leaves nothing to share.
        /// </summary>
        [Fact]
        public void GifMaker_ReRecordCountdownAddsNoFrame_UnwritableSaveClosesTheBoxUnshared()
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            RouteRequest(view, "welcome", "startscreenvideo", "{\"needPhoneShape\":false}");
            GifMakerForm maker = OpenForm<GifMakerForm>();
            Func<int> frames = () => ((List<Image>)Field(maker, typeof(GifMakerForm), "mImageCollection")).Count;
            Call(maker, typeof(GifMakerForm), "OnRecordClick", null, EventArgs.Empty);
            Pump(() => frames() > 0, 20000);
            Call(maker, typeof(GifMakerForm), "OnRecordFinishClick", null, EventArgs.Empty);
            Call(maker, typeof(GifMakerForm), "OnRerecordClick", null, EventArgs.Empty);
            Pump(() => frames() > 0, 2500);
            Assert.Equal(0, frames());
            Pump(() => frames() > 0, 20000);
            Call(maker, typeof(GifMakerForm), "OnRecordFinishClick", null, EventArgs.Empty);
            string held = Path.Combine(Path.GetTempPath(), "welcome-held.gif");
            using (new FileStream(held, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                foreach (string path in new[] { Path.GetTempPath(), held })
                {
                    var box = new GernelMsgBox("", "");
                    box.Show();
                    typeof(GifMakerForm).GetField("msgBox", Any).SetValue(maker, box);
                    var save = new System.ComponentModel.DoWorkEventArgs(new List<object> { path, false });
                    Call(maker, typeof(GifMakerForm), "Worker_DoWork", null, save);
                    Assert.True(box.IsDisposed);
                    Assert.Null(save.Result);
                }
            }
            RouteRequest(view, "welcome", "cancelshowscreenvideo", null);
        }

        /// <summary>The GIF maker's preview, played after a recording, ticks on the form's UI thread.</summary>
        [Fact]
        public void GifMaker_PreviewTicksOnTheUiThread()
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            RouteRequest(view, "welcome", "startscreenvideo", "{\"needPhoneShape\":false}");
            GifMakerForm maker = OpenForm<GifMakerForm>();
            bool? offUiThread = null;
            ((System.Timers.Timer)Field(maker, typeof(GifMakerForm), "mPerviewTimer")).Elapsed += (s, e) => offUiThread = maker.InvokeRequired;
            Call(maker, typeof(GifMakerForm), "OnRecordClick", null, EventArgs.Empty);
            Pump(() => ((List<Image>)Field(maker, typeof(GifMakerForm), "mImageCollection")).Count > 0, 20000);
            Call(maker, typeof(GifMakerForm), "OnRecordFinishClick", null, EventArgs.Empty);
            Pump(() => offUiThread != null, 5000);
            RouteRequest(view, "welcome", "cancelshowscreenvideo", null);
            Assert.False(offUiThread);
        }

        [Fact]
        public void InstallDriver_FindsDownloadsUnzipsAndInstallsThePhonesDriver()
        {
            string log = Path.Combine(Path.GetTempPath(), "welcome-driver-installs.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("WIN32_STUB_LOG", log);
            using (new CloudStandIn())
            {
                // MainForm makes the driver manager at start, which fetches the driver table from the server.
                DriverManager manager = DriverManager.GetInstance();
                Pump(() => Field(manager, typeof(DriverManager), "driverTable") != null, 15000);
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
                RouteRequest(view, "welcome", "installdriver", null);
                // The last step, the install, at its end.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("{\"step\":2,\"percentage\":100}"), 30000));
            }
            Assert.Equal(InstallState.FinishInstallDriver, WelcomeView.DriverInstallState);
            Assert.Contains("android_winusb.inf 1", File.ReadAllText(log));
        }

        [Fact]
        public void CheckOpenDebug_TrueForThePhoneWithItsAdbInterface()
        {
            // usb-devices.txt lists the phone's adb interface: its USB debugging is on.
            Assert.NotNull(Route(ViewFactory.ViewType.WELCOME, "welcome", "checkopendebug", "{}", "\"action\":\"checkopendebug\"},\"body\":{\"content\":true}", 15000));
        }

        [Fact]
        public void Backup_FinishMessage_NamesTheArchiveWritten()
        {
            string file = CoreUtils.Common.Config.GetBackupPath() + "finished" + DateTime.Now.Ticks;
            BackupForm backup = Dialog(relay => new BackupForm(relay, (s, a) => { }, Path.GetTempPath()));
            WebView backupView = (WebView)Field(backup, typeof(ViewHostForm<BackupView>), "mView");
            backup.ExternalCall("do_initpage", "");
            Pump(() => Scripts(backupView).Any(s => s.Contains("refresh_backup_overall")), 15000);
            backup.ExternalCall("do_backup", "{\"infos\":[{\"enable\":true,\"type\":\"contact\",\"text\":\"1\"}],"
                + "\"location\":{\"localDir\":\"" + file.Replace("\\", "\\\\") + "\"}}");
            Pump(() => Scripts(backupView).Any(s => s.Contains("backup_finish")), 30000);
            // The page shows the archive the backup wrote.
            Assert.Contains(Path.GetFileName(file) + ".bac", Scripts(backupView).First(s => s.Contains("backup_finish")));
        }

        [Fact]
        public void BackupThenRestore_BringsADeletedContactBack()
        {
            string name = "Welcome Backup " + DateTime.Now.Ticks;
            var contact = new Contact { name = new Contact.Name { value = name } };
            string id = null;
            AllContactInsertUpdateAdapter.GetInstance().InsertContact(contact, (err, newId) => id = newId ?? "");
            Pump(() => id != null, 15000);
            Assert.False(string.IsNullOrEmpty(id));

            string file = BackUp();
            Assert.True(File.Exists(file));

            string error = "none";
            AllContactDeleteAdapter.GetInstance().DeletePerson(id, err => error = err);
            Pump(() => error != "none", 15000);
            Assert.False(PhoneJobsTests.Listed(name));

            RestoreForm restore = Dialog(relay => new RestoreForm(relay, (s, a) => { }, Path.GetTempPath()));
            WebView restoreView = (WebView)Field(restore, typeof(ViewHostForm<RestoreView>), "mView");
            // The restore list the dialog opens with names the backup once.
            Pump(() => Scripts(restoreView).Any(s => s.Contains("refresh_restore_info")), 5000);
            Assert.Single(Regex.Matches(Scripts(restoreView).First(s => s.Contains("refresh_restore_info")), Regex.Escape(Path.GetFileName(file))));
            string location = "{\"localDir\":\"\",\"fileName\":\"" + file.Replace("\\", "\\\\") + "\"}";
            restore.ExternalCall("do_showrestorefile", location);
            Pump(() => Scripts(restoreView).Any(s => s.Contains("refresh_restore_item")), 5000);
            Assert.Contains(Scripts(restoreView), s => s.Contains("refresh_restore_item"));
            restore.ExternalCall("do_restore", "{\"items\":[{\"itemId\":\"contact\",\"itemInfo\":\"1\"}],\"location\":" + location + "}");
            Pump(() => Scripts(restoreView).Any(s => s.Contains("restore_finish")), 30000);
            Assert.True(PhoneJobsTests.Listed(name));
        }
    }

    /// <summary>
    /// The welcome page across a reconnect and a disconnect, from the program's start with the phone
    /// stand-in on USB (stubs/phone/usb-devices.txt): MainForm's welcome view gets the next state and
    /// still answers the page after each.
    /// </summary>
    public class WelcomeReconnectTests : IDisposable
    {
        static WelcomeReconnectTests()
        {
            Environment.SetEnvironmentVariable("WIN32_STUB_DEVICES", Path.Combine(RepoRoot(), "stubs", "phone", "usb-devices.txt"));
        }

        public void Dispose()
        {
            ((AdapterParent)typeof(MainForm).Assembly.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        /// <summary>
        /// Routes the page call and waits for the first script sent after it that holds
        /// <paramref name="expect"/> (read with its quotes unescaped).
        /// </summary>
        static string Answer(WebView view, string operation, string arg, string expect)
        {
            int before = WelcomeJobsTests.Scripts(view).Count;
            RouteRequest(view, "welcome", operation, arg);
            Func<string> found = () => WelcomeJobsTests.Scripts(view).Skip(before).Select(s => s.Replace("\\\"", "\"")).FirstOrDefault(s => s.Contains(expect));
            Pump(() => found() != null, 30000);
            return found();
        }

        /// <summary>The phone's videos as the video view lists them when its page loads, or null.</summary>
        static CallbackMessageEventArgs Videos()
        {
            var messages = new List<CallbackMessageEventArgs>();
            OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            return WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"clip1.mp4\""), 30000);
        }

        [Fact]
        public void SelectDeviceAndDisconnect_ThePageGetsItsNextStateAndTheViewsStillAnswer()
        {
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                form.Show();
                PropertyInfo mode = typeof(MainForm).GetProperty("CurrentConnectionMode", BindingFlags.Static | BindingFlags.NonPublic);
                Pump(() => mode.GetValue(null).ToString() == "Android", 60000);
                WebView view = ViewFactory.WelcomeView;
                Assert.NotNull(Answer(view, "switchview", "3", "\"action\":\"showandroiddeviceinfo\""));
                Assert.NotNull(Videos());

                Assert.NotNull(Answer(view, "selectdevice", "{\"name\":\"STUB0001\"}", "\"action\":\"reconnection\""));
                // Right after the reconnect a backup (whose task reads the phone's status) writes its file.
                Assert.True(File.Exists(WelcomeJobsTests.BackUp()));
                // The page shows the device viewer again, which asks the phone for its system info;
                // the video view's link to the phone was stopped for the reconnect and is made anew.
                Assert.NotNull(Answer(view, "switchview", "3", "\"action\":\"showandroiddeviceinfo\""));
                Assert.NotNull(Videos());
                Assert.NotNull(Answer(view, "showversion", null, "\"action\":\"showversion\""));
                Assert.NotNull(Answer(view, "disconnectdevice", "{}", "\"action\":\"switchview\"},\"body\":{\"content\":2}"));
                Assert.NotNull(Answer(view, "showversion", null, "\"action\":\"showversion\""));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
