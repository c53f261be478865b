using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Xunit;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The start chain and the shell: MainForm as the launcher starts it (Load, Shown, the welcome
    /// view, the splash token cancelled), a page call typed into the browser stand-in going through
    /// MainForm's queue and the router to the tab it names, the command line parsed into
    /// CommandLine, and a common-page call routed to the tab it names.
    /// </summary>
    public class ShellTests
    {
        static readonly Assembly App = typeof(MainForm).Assembly;

        static void Pump(Func<bool> done, int waitMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < waitMs)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static object CallPrivate(object target, Type type, string name, params object[] args)
        {
            MethodInfo m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return m.Invoke(target, args);
        }

        static string CommandLineValue(string name)
        {
            Type cl = App.GetType("DALMEVIA.PCSuit.Portal.CommandLine");
            return (string)cl.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        [Fact]
        public void MainFormStartsRoutesAPageCallAndClosesOnItsCloseOption()
        {
            // A clean start: no unfinished tasks kept from earlier runs (with tasks, closing asks first).
            foreach (string cache in new[] { "ProcessingTasks.cache", "FinishedTasks.cache" })
                System.IO.File.Delete(System.IO.Path.Combine(CoreUtils.Common.Config.GetExternalCachePath(), cache));
            var cts = new CoreUtils.Async.CancellationTokenSource();
            var form = new MainForm(cts, Stopwatch.StartNew());
            try
            {
                form.Show();
                // Shown queues HandleDeviceConnection; LOAD_WELCOME_VIEW then fetches the welcome
                // data and shows the window, which cancels the splash token.
                Pump(() => cts.Token.IsCancellationRequested, 30000);

                Assert.NotNull(ViewFactory.TasksView);
                Assert.NotNull(ViewFactory.TasksStatusView);
                Assert.NotNull(ViewFactory.WelcomeView);
                Assert.True(cts.Token.IsCancellationRequested);
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                // A portal command typed into the welcome page's browser goes through MainForm's
                // queue and the router into CommandLine; MainForm then opens the video tab it names.
                var browser = (WebKit.WebKitBrowser)typeof(WebView).GetField("mBrowser", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewFactory.WelcomeView);
                browser.RunPageCall("portal -videoportaladd http://v.example/");
                FieldInfo current = typeof(MainForm).GetField("mCurrentView", BindingFlags.Instance | BindingFlags.NonPublic);
                Pump(() => current.GetValue(form) is DALMEVIA.PCSuit.View.Video.VideoView, 15000);
                Assert.IsType<DALMEVIA.PCSuit.View.Video.VideoView>(current.GetValue(form));
                Assert.Null(CommandLineValue("ViewToShow"));

                // With "exit" remembered as the close option, the close button ends the program:
                // the form closes and the settings are committed on the way out.
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_Closeoption, bool.FalseString);
                CallPrivate(form, typeof(MainForm), "OnCloseClick", null, EventArgs.Empty);
                Pump(() => form.IsDisposed, 10000);
                Assert.True(form.IsDisposed);
                Assert.Equal(bool.FalseString, CoreUtils.Common.UserSettings.GetInstanceKeyValue(CoreUtils.Common.UserSettings.Type.Common_Closeoption));
            }
            finally
            {
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_Closeoption, null);
                CoreUtils.Common.UserSettings.Commit();
                form.Dispose();
            }
        }

        [Fact]
        public void SettingsDialogSavesWhatTheNextStartReads()
        {
            string old = CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoStart);
            var settings = new FormSettings();
            try
            {
                settings.Show();
                Application.DoEvents();
                var autoStart = (CheckBox)typeof(FormSettings).GetField("AutoStart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settings);
                autoStart.Checked = !autoStart.Checked;
                string expected = autoStart.Checked.ToString();
                CallPrivate(settings, typeof(FormSettings), "SettingSubmit_Click", null, EventArgs.Empty);

                // GetInstanceKeyValue reads the settings file again, as the next start does.
                Assert.Equal(expected, CoreUtils.Common.UserSettings.GetInstanceKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoStart));
            }
            finally
            {
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoStart, old);
                CoreUtils.Common.UserSettings.Commit();
                settings.Dispose();
            }
        }

        [Fact]
        public void SettingsOpenedForAnAppVideoOrEbookSettingShowsItsTab()
        {
            var settings = new FormSettings();
            try
            {
                settings.Show();
                Application.DoEvents();
                var tabs = (TabControl)typeof(FormSettings).GetField("tabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settings);
                foreach (var pair in new[] { Tuple.Create(FormSettings.Setting.App, "appTab"), Tuple.Create(FormSettings.Setting.Video, "videoTab"), Tuple.Create(FormSettings.Setting.Ebook, "ebookTab") })
                {
                    settings.OpenSetting(pair.Item1);
                    Assert.Equal(pair.Item2, tabs.SelectedTab.Name);
                }
            }
            finally
            {
                settings.Dispose();
            }
        }

        [Fact]
        public void BranchFileSetsTheUpgradePolicyTopMostTimeAndUnsentLogs()
        {
            string path = CoreUtils.Common.BranchConfig.GetConfigFilePath();
            System.IO.File.WriteAllText(path, "{\"upgrade\":{\"version\":\"9.9.9\",\"force\":true},\"setting\":{\"TopMostTime\":5},\"actionLogs\":{\"browser_url_change\":false}}");
            try
            {
                CoreUtils.Common.BranchConfig.Init();
                Assert.True(CoreUtils.Common.BranchConfig.GetUpgradeInfo().force);
                Assert.Equal("9.9.9", CoreUtils.Common.BranchConfig.GetUpgradeInfo().version);
                Assert.Equal(5, CoreUtils.Common.BranchConfig.AppSetting.GetSettingInfo().TopMostTime);
                Assert.False(CoreUtils.Common.BranchConfig.GetIsActionLogSent("browser_url_change"));
                Assert.True(CoreUtils.Common.BranchConfig.GetIsActionLogSent("netloadingtime"));
            }
            finally
            {
                System.IO.File.Delete(path);
                CoreUtils.Common.BranchConfig.Init();
            }
            // Without the file the plain build runs: no upgrade policy, no top-most time.
            Assert.Null(CoreUtils.Common.BranchConfig.GetUpgradeInfo());
            Assert.Equal(0, CoreUtils.Common.BranchConfig.AppSetting.GetSettingInfo().TopMostTime);
        }

        [Fact]
        public void CommandLineVideoUrlIsQueuedForTheVideoView()
        {
            Type boot = App.GetType("Launcher.AppBootstrap");
            CallPrivate(null, boot, "HandleParseArg", (object)new[] { "-videourl", "http://v.example/a.mp4" });

            Assert.Equal("VideoView", CommandLineValue("ViewToShow"));
            Assert.Equal("-videourl", CommandLineValue("CmdToProcess"));
            Assert.Equal("http://v.example/a.mp4", CommandLineValue("ArgtoProcess"));
        }

        [Fact]
        public void CommandLineLinkWithoutItsUrlIsNotQueued()
        {
            Type boot = App.GetType("Launcher.AppBootstrap");
            CallPrivate(null, boot, "HandleParseArg", (object)new[] { "-musicurl" });
            CallPrivate(null, boot, "HandleParseArg", (object)new[] { "norvitec://type=ebook&title=t&url=http://b.example/b.txt==" });
            Assert.Equal("EBookView", CommandLineValue("ViewToShow"));

            // "-videourl" followed by another switch keeps the queued command.
            CallPrivate(null, boot, "HandleParseArg", (object)new[] { "-videourl", "-musicurl" });
            Assert.Equal("-ebooktype", CommandLineValue("CmdToProcess"));
        }

        [Fact]
        public void CommonPageSwitchTabCallLoadsTheVideoView()
        {
            WebView view = ViewFactory.CreateView(ViewFactory.ViewType.TASK, new Panel(), e => { }, (s, a) => { },
                System.IO.Path.GetTempPath(), null, false);
            Type routerType = App.GetType("RequestRouting.RequestRouter");
            object router = routerType.GetMethod("GetInstance").Invoke(null, null);
            MethodInfo route = routerType.GetMethod("RouteRequest");
            ParameterInfo[] ps = route.GetParameters();
            object[] args = new object[ps.Length];
            args[0] = "common";
            args[1] = "_switch_tab_";
            args[2] = "open_video_portal";
            args[5] = view;
            bool loaded = false;
            for (int i = 0; i < ps.Length; i++)
            {
                // The video tab's loader is the only one this call may use.
                if (ps[i].Name == "loadVideoView")
                {
                    Action load = () => loaded = true;
                    args[i] = Delegate.CreateDelegate(ps[i].ParameterType, load.Target, load.Method);
                }
            }
            route.Invoke(router, args);

            Assert.True(loaded);
        }
    }
    /// <summary>
    /// The start with the phone stand-in plugged in on USB (stubs/phone/usb-devices.txt, the device
    /// tree the Windows stand-in reads once a process): MainForm connects at start, takes the
    /// phone's connected state, and the contacts tab then opens its view.
    /// </summary>
    public class ShellWithPhoneTests : IDisposable
    {
        static ShellWithPhoneTests()
        {
            Environment.SetEnvironmentVariable("WIN32_STUB_DEVICES", System.IO.Path.Combine(PageCalls.RepoRoot(), "stubs", "phone", "usb-devices.txt"));
        }

        /// <summary>Ends the system link as the system adapter does when the device goes away.</summary>
        public void Dispose()
        {
            ((AdapterParent)typeof(MainForm).Assembly.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        [Fact]
        public void PluggedInPhoneConnectsAtStartAndTheContactsTabOpens()
        {
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                form.Show();
                PropertyInfo mode = typeof(MainForm).GetProperty("CurrentConnectionMode", BindingFlags.Static | BindingFlags.NonPublic);
                PageCalls.Pump(() => mode.GetValue(null).ToString() == "Android", 60000);
                Assert.Equal("Android", mode.GetValue(null).ToString());

                typeof(MainForm).GetMethod("OnContactButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                FieldInfo current = typeof(MainForm).GetField("mCurrentView", BindingFlags.Instance | BindingFlags.NonPublic);
                PageCalls.Pump(() => current.GetValue(form) is DALMEVIA.PCSuit.View.Contacts.ContactView, 15000);
                Assert.IsType<DALMEVIA.PCSuit.View.Contacts.ContactView>(current.GetValue(form));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void PortalSmsSendWhileTheWelcomeViewIsShownOpensTheSmsView()
        {
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                form.Show();
                // Connected: the SMS button is enabled and the welcome view is shown.
                var smsButton = (Control)typeof(MainForm).GetField("buttonSMS", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                FieldInfo current = typeof(MainForm).GetField("mCurrentView", BindingFlags.Instance | BindingFlags.NonPublic);
                PageCalls.Pump(() => smsButton.Enabled && current.GetValue(form) is DALMEVIA.PCSuit.View.Welcome.WelcomeView, 60000);
                Assert.True(smsButton.Enabled);
                Assert.IsType<DALMEVIA.PCSuit.View.Welcome.WelcomeView>(current.GetValue(form));

                // The portal's send command, routed as the welcome page's call to this form.
                Type routerType = typeof(MainForm).Assembly.GetType("RequestRouting.RequestRouter");
                MethodInfo route = routerType.GetMethod("RouteRequest");
                object[] args = new object[route.GetParameters().Length];
                args[0] = "portal";
                args[1] = "-smssend";
                args[2] = "{\"numbers\":[\"13800000000\"]}";
                args[5] = current.GetValue(form);
                args[args.Length - 1] = form;
                route.Invoke(routerType.GetMethod("GetInstance").Invoke(null, null), args);
                PageCalls.Pump(() => current.GetValue(form) is DALMEVIA.PCSuit.View.Sms.SMSListView, 15000);
                var sms = Assert.IsType<DALMEVIA.PCSuit.View.Sms.SMSListView>(current.GetValue(form));
                // The new page shows the sender with the number once it is ready.
                var smsBrowser = (WebKit.WebKitBrowser)typeof(WebView).GetField("mBrowser", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sms);
                PageCalls.Pump(() => smsBrowser.Scripts.Any(s => s.Contains("showsender") && s.Contains("13800000000")), 15000);
                Assert.Contains(smsBrowser.Scripts, s => s.Contains("showsender") && s.Contains("13800000000"));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// A video link on the command line opens the video view once the start has linked the phone
        /// and holds its system information, so the view lists the phone's videos (opened earlier, it
        /// read the phone as not connected and answered 500).
        /// </summary>
        [Fact]
        public void VideoUrlOnTheCommandLineListsThePhonesVideos()
        {
            typeof(MainForm).Assembly.GetType("Launcher.AppBootstrap").GetMethod("HandleParseArg", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { "-videourl", "http://v.youku.com/v_show/id_XMTIzNDU2.html" } });
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                form.Show();
                FieldInfo current = typeof(MainForm).GetField("mCurrentView", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<bool> listed = () => current.GetValue(form) is DALMEVIA.PCSuit.View.Video.VideoView video
                    && ((WebKit.WebKitBrowser)typeof(WebView).GetField("mBrowser", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(video))
                        .Scripts.Any(s => s.Contains("showvideos") && s.Contains("clip1.mp4"));
                PageCalls.Pump(listed, 60000);
                Assert.True(listed());
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
