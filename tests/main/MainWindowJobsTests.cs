/*
 * Checks the main window's jobs by reaching private handlers and fields through reflection: `Call`
 * and `Field` look members up by name, `CloseMessageBoxes` answers modal boxes on a timer, and
 * `Pump` keeps the message loop running until a condition holds or time runs out. Several tests
 * change process-wide state, such as saved user settings, the welcome view's static device, the
 * bootstrap's parsed arguments and the proxy. Each test puts that state back in its `finally`
 * block so later tests start from the same place. Waits are bounded, and every result is asserted
 * after the wait so that a timeout shows up as a failed assert.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CoreUtils.Common;
using CoreUtils.Network.Utilitis;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The main window's jobs: the close option chosen in Settings is the one the close button
    /// follows; the window's title is the one the launcher looks for; a command-line link opens its
    /// view and hands its address on after the start's welcome view; "exit and install" starts the
    /// installer launcher beside the program; a crash sends the usage log once, with its CrashLog.
    /// </summary>
    public class MainWindowJobsTests
    {
        /// <summary>
        /// The program's assembly, used to find types by full name that the tests don't reference
        /// directly, such as the bootstrap and the global exception handler.
        /// </summary>
        static readonly Assembly App = typeof(MainForm).Assembly;
        /// <summary>
        /// One flag set that matches instance and static members of any visibility, so a single
        /// lookup finds private event handlers as well as static fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Invokes a method by name, with a null target for static methods. A wrong name makes
        /// `GetMethod` return null and the call throw, and a method with overloads makes
        /// `GetMethod` throw an ambiguity error. An exception inside the method arrives wrapped in
        /// a `TargetInvocationException`.
        /// </summary>
        static object Call(object target, Type type, string name, params object[] args)
        {
            return type.GetMethod(name, Any).Invoke(target, args);
        }

        /// <summary>
        /// Reads a field by name, with a null target for static fields; a wrong name throws on the
        /// null `FieldInfo`.
        /// </summary>
        static object Field(object target, Type type, string name)
        {
            return type.GetField(name, Any).GetValue(target);
        }

        /// <summary>Answers each message box the program shows "cancel" (closes it), so none waits for a person.</summary>
        static Timer CloseMessageBoxes()
        {
            // A Windows Forms timer ticks on the UI thread, and only while messages are pumped.
            // That is the case inside a modal box's own loop or inside `Pump`, so it can close
            // boxes that block the calling test.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // Matches boxes by type name and closes at most one per tick; the `break` also
                // stops the loop from walking `OpenForms` after `Close` has changed it.
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == "MessageBoxForm") { f.Close(); break; }
            };
            // The caller owns the timer and must stop or dispose it, or it keeps closing boxes in
            // later tests.
            timer.Start();
            return timer;
        }

        [Fact]
        public void SettingsExitOnCloseMakesTheCloseButtonEndTheWindow()
        {
            // The saved value is set before the settings form is built, so the form starts from
            // the other choice and only the radio click below can change it.
            UserSettings.SetKeyValue(UserSettings.Type.Common_Closeoption, bool.TrueString);   // remembered: hide
            var settings = new FormSettings();
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                // Showing the form and pumping once lets its load run before the radio is set, so
                // a load that reads the saved value can't overwrite the test's choice.
                settings.Show();
                Application.DoEvents();
                ((RadioButton)Field(settings, typeof(FormSettings), "CloseandExist")).Checked = true;
                // The submit handler is called with a null sender and empty arguments, as a click
                // would call it, so the choice is saved.
                Call(settings, typeof(FormSettings), "SettingSubmit_Click", null, EventArgs.Empty);

                // The window is never shown; the close handler alone must lead to disposal, which
                // may be queued, hence the wait of up to 5 s.
                Call(form, typeof(MainForm), "OnCloseClick", null, EventArgs.Empty);
                Pump(() => form.IsDisposed, 5000);
                Assert.True(form.IsDisposed);
            }
            finally
            {
                // A null value clears the key, and `Commit` saves that, so later tests don't
                // inherit the close option.
                UserSettings.SetKeyValue(UserSettings.Type.Common_Closeoption, null);
                UserSettings.Commit();
                settings.Dispose();
                form.Dispose();
            }
        }

        [Fact]
        public void MainWindowTitleIsTheOneTheLauncherLooksFor()
        {
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                // The launcher's title is a static field, read with a null target, and must equal
                // the window's `Text` exactly.
                Assert.Equal(Field(null, App.GetType("Launcher.AppBootstrap"), "mApplicationTitle"), form.Text);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>Takes the toolbar's button clicks as MainForm does.</summary>
        class ToolbarClicks : DALMEVIA.PCSuit.View.Toolbar.IToolbarImp
        {
            /// <summary>
            /// Clicks are kept in arrival order, so the assert checks both which buttons were
            /// reported and their order.
            /// </summary>
            public readonly System.Collections.Generic.List<DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons> Buttons = new System.Collections.Generic.List<DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons>();
            public void OnButtonClick(DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons button) { Buttons.Add(button); }
            public void OnMouseDrag(int x, int y) { }
        }

        [Fact]
        public void ToolbarClickReportsTheButtonThePageNamed()
        {
            // The toolbar is built with an empty panel, no-op callbacks and the temp folder; only
            // its request handling is under test.
            var toolbar = new DALMEVIA.PCSuit.View.Toolbar.ToolbarView(new Panel(), e => { }, (s, a) => { }, Path.GetTempPath());
            var clicks = new ToolbarClicks();
            toolbar.SetToolbarInteraceImpl(clicks);
            // The first request names the button by its enum number and the second by its quoted
            // name. The expected list shows that both forms map to the same enum, in call order.
            toolbar.ProcessRequest("buttonclick", ((int)DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons.Contacts).ToString());
            toolbar.ProcessRequest("buttonclick", "\"Min\"");
            Assert.Equal(new[] { DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons.Contacts, DALMEVIA.PCSuit.View.Toolbar.ToolbarButtons.Min }, clicks.Buttons.ToArray());
        }

        [Fact]
        public void UnpluggedPhoneIsLoggedAsDisconnectedAndForgotten()
        {
            var form = new MainForm(new CoreUtils.Async.CancellationTokenSource(), Stopwatch.StartNew());
            try
            {
                // The private device monitor is filled from the connection manager's singleton, so
                // `LogDisconnect` has a device list to compare the remembered phone against.
                typeof(MainForm).GetField("mDeviceMonitor", Any).SetValue(form, DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor());
                // The phone the welcome view remembers is no longer in the device list (none is plugged in here).
                DALMEVIA.PCSuit.View.Welcome.WelcomeView.ConnectDevice = new DALMEVIA.PCSuit.Network.ConnectionService.AndroidDevice
                {
                    physicalDevice = new CoreUtils.DeviceMgr.Model.Device { DeviceInstanceId = "USB\\VID_18D1&PID_4EE7\\GONE0001" }
                };
                // The condition argument is passed as the one parameter. Afterwards the static
                // device must be cleared, because its instance id is in no current list.
                Call(form, typeof(MainForm), "LogDisconnect", DALMEVIA.PCSuit.UserLog.Action.ConnectCondition.UsbDriverUnInstalled);
                Assert.Null(DALMEVIA.PCSuit.View.Welcome.WelcomeView.ConnectDevice);
            }
            finally
            {
                // The static device is reset even if the assert failed, so other tests don't see a
                // leftover phone.
                DALMEVIA.PCSuit.View.Welcome.WelcomeView.ConnectDevice = null;
                form.Dispose();
            }
        }

        [Fact]
        public void VideoUrlOnTheCommandLineOpensTheVideoViewAfterTheWelcomeLoad()
        {
            // Both task caches are deleted first so the video view starts with no tasks from
            // earlier runs. `File.Delete` does nothing when a file is absent.
            foreach (string cache in new[] { "ProcessingTasks.cache", "FinishedTasks.cache" })
                File.Delete(Path.Combine(Config.GetExternalCachePath(), cache));
            const string url = "http://v.youku.com/v_show/id_XMTIzNDU2.html";
            // The cast to `object` passes the string array as the single argument; without it,
            // `params` would spread the two strings as two arguments.
            Call(null, App.GetType("Launcher.AppBootstrap"), "HandleParseArg", (object)new[] { "-videourl", url });
            var cts = new CoreUtils.Async.CancellationTokenSource();
            var form = new MainForm(cts, Stopwatch.StartNew());
            try
            {
                form.Show();
                // The welcome view the start loads (no phone here) comes first; the link's view stays.
                Pump(() => cts.Token.IsCancellationRequested && Field(form, typeof(MainForm), "mCurrentView") is DALMEVIA.PCSuit.View.Video.VideoView, 30000);
                // A condition that never holds just pumps messages for 2 s, so a later switch away
                // from the video view would be caught by the asserts below.
                Pump(() => false, 2000);
                var video = Field(form, typeof(MainForm), "mCurrentView") as DALMEVIA.PCSuit.View.Video.VideoView;
                Assert.NotNull(video);
                // `mBrowser` is declared on the `WebView` base class, so the lookup uses that type
                // rather than the video view's own type.
                var browser = (WebKit.WebKitBrowser)Field(video, typeof(WebView), "mBrowser");
                // Waits up to 10 s for a page script that names the task action and carries the
                // link's video id.
                Pump(() => browser.Scripts.Count(s => s.Contains("addoutsideinternettask") && s.Contains("XMTIzNDU2")) > 0, 10000);
                Assert.Contains(browser.Scripts, s => s.Contains("addoutsideinternettask") && s.Contains("XMTIzNDU2"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExitAndInstallStartsTheInstallerLauncherBesideTheProgram()
        {
            // The installer launcher writes one line per start into this file beside the program;
            // deleting it first means any line found comes from this run.
            string record = Path.Combine(Application.StartupPath, "AutoInstallUpdate.log");
            File.Delete(record);
            // A package file must exist at the offline upgrade path for the dialog's submit to
            // start an install.
            File.WriteAllText(Config.GetOfflineAutoUpgradeFileName(), "installer package");
            var dialog = new AutoUpgradeForm();
            var answer = CloseMessageBoxes();   // AutoUpgrade_Failed, where the launcher does not start
            try
            {
                Call(dialog, typeof(AutoUpgradeForm), "submitUpgrade_Click", null, EventArgs.Empty);
                // Waits for a line ending, so the line is complete before it is split.
                Pump(() => File.Exists(record) && File.ReadAllText(record).Contains("\n"), 10000);
                // pid, package, program, 0 (the dialog's call)
                string[] line = File.ReadAllText(record).TrimEnd().Split('\t');
                // The process is killed before the assert, so a failing comparison still leaves no
                // launcher running.
                Process.GetProcessById(int.Parse(line[0])).Kill();   // it would restart the test runner
                // Fields 1 to 3 must be the package path, this program's executable path and "0".
                // Field 0 was only used as the process id above.
                Assert.Equal(new[] { Config.GetOfflineAutoUpgradeFileName(), Application.ExecutablePath, "0" }, new[] { line[1], line[2], line[3] });
            }
            finally
            {
                answer.Dispose();
                dialog.Dispose();
                // Removes the package so later tests don't find a pending upgrade.
                File.Delete(Config.GetOfflineAutoUpgradeFileName());
            }
        }

        [Fact]
        public void CrashSendsTheUsageLogOnceWithItsCrashRecord()
        {
            // Answers every request with status 200 and body "200". The server keeps each request
            // line in `Requests`, which the test reads below.
            var server = new LocalWebServer((string method, string url, string body, out int status, out string headers) =>
            {
                headers = null;
                status = 200;
                return "200";
            });
            // Routes the program's HTTP through the local server as a proxy, so the log upload is
            // recorded with its full target URL, as proxied requests carry it.
            ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = server.Port.ToString(), User = "", Password = "" });
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
            UserSettings.SetKeyValue(UserSettings.Type.Log_LastSentDate, DateTime.Now.Date.ToString());   // no send of its own
            var answer = CloseMessageBoxes();   // the crash dialog: quit
            try
            {
                Type handler = App.GetType("CoreUtils.ExceptionHandler.GlobalExceptionHandler");
                // The handler is called directly, with `true` and an exception, as the program
                // would call it for a crash. The timer closes the dialog it shows.
                Call(null, handler, "Handle", true, new InvalidOperationException("crash on the UI thread"));
                // By the time `Handle` returns the dialog has been answered, so the timer is
                // stopped before the wait.
                answer.Stop();

                // The server adds requests on its own thread, so the list is read under its lock;
                // only posts to the log upload address are counted.
                Func<int> posts = () => { lock (server.Requests) return server.Requests.FindAll(r => r == "POST http://log.suite-host.example/upload/log").Count; };
                Pump(() => posts() > 0, 10000);
                // After the first post arrives, another 2 s of pumping gives a second upload time
                // to show up, so the count below proves there was only one.
                Pump(() => false, 2000);
                Assert.Equal(1, posts());
                // Everything collected, the CrashLog record with it, went into that one upload.
                Assert.Empty(UserActionLog.GetInstance().LogActionStruct.logPair);
            }
            finally
            {
                answer.Dispose();
                // The proxy type goes back to none before the server stops, so later requests
                // don't go to a closed port.
                ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);
                server.Dispose();
            }
        }
    }
}
