/*
 * Runs the internal popup scheduler from the helper assembly against a local web server that plays
 * the popup service, reached by pointing the program's proxy setting at it. Each test builds a
 * scheduler through reflection with a handler that appends its messages to mCalls, sets the notice
 * JSON the server will return, then runs one poll through CheckForUpdate. The constructor saves
 * the proxy setting and deletes the saved popup state file, so no notice starts out remembered;
 * Dispose restores the proxy and deletes the file again. One test instead runs the host program's
 * own callback on an STA thread with a message loop, to see where the window appears and when it
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoRunNorviTec;
using CoreUtils.Common;
using Xunit;
using CoreProxy = CoreUtils.Network.Utilitis.ProxyMgr;

namespace DALMEVIA.Tests.Popup
{
    /// <summary>
    /// PopupScheduler (internal, inside NorviTecHelper.exe) asks the popup service for a notice
    /// and decides: show it (CREATE_WIN to the host), skip it (already seen or not for display)
    /// or stop polling. The service is a local server reached through the program's proxy
    /// setting; one poll is run the way its timer runs it (CheckForUpdate).
    /// </summary>
    public class PopupSchedulerTests : IDisposable
    {
        /// <summary>
        /// Looked up by name, because the type is internal to the assembly that holds PopWinObject.
        /// </summary>
        private static readonly Type SchedulerType = typeof(PopWinObject).Assembly.GetType("PopupNotice.PopupScheduler");
        private readonly LocalWebServer mServer;
        private readonly CoreProxy.ProxyType mSavedType;
        private readonly CoreProxy.Proxy mSavedProxy;
        private readonly List<CallbackMessageEventArgs> mCalls = new List<CallbackMessageEventArgs>();
        /// <summary>
        /// Set by Poll before each poll and read by Answer on the server's side, so it is the body
        /// the next service request gets.
        /// </summary>
        private string mNotice;

        public PopupSchedulerTests()
        {
            mServer = new LocalWebServer(Answer);
            // Both are saved before the proxy is pointed at the local server, so Dispose can put
            // them back.
            mSavedType = CoreProxy.GetProxyType();
            mSavedProxy = CoreProxy.GetProxy();
            CoreProxy.SetProxy(new CoreProxy.Proxy { Ip = "127.0.0.1", Port = mServer.Port.ToString() });
            CoreProxy.SetProxyType(CoreProxy.ProxyType.USER_PROXY);
            File.Delete(Config.GetExternalAppDataPath() + "Popup.Setting");
        }

        /// <summary>
        /// The service URL gets mNotice with a Last-Modified header; any other URL, such as a
        /// notice's content page, gets a small HTML page. Every request is answered with status
        /// 200.
        /// </summary>
        private string Answer(string method, string url, string body, out int status, out string headers)
        {
            status = 200;
            headers = null;
            if (url == "http://portal.popservice.example/popservice.php")
            {
                headers = "Last-Modified: 1700000000000\r\n";
                return mNotice;
            }
            return "<html>notice</html>";
        }

        private object NewScheduler()
        {
            // The constructor is non-public; the handler records each message the scheduler sends.
            return Activator.CreateInstance(SchedulerType, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new object[] { new MessageHandler(mCalls.Add) }, null);
        }

        private void Poll(object scheduler, string notice)
        {
            mNotice = notice;
            // Runs on the caller's thread, so the test can check mCalls as soon as this returns.
            SchedulerType.GetMethod("CheckForUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scheduler, null);
        }

        private static string Notice(long id, int display)
        {
            // Per the first test's assertion, left and top of -10 place a 320x200 window 10 pixels
            // in from the working area's right and bottom. On a 1920x1040 area, that puts it at x
            // 1590, y 830.
            return "{\"id\":" + id + ",\"checkfrequency\":300,\"display\":" + display + ",\"winWidth\":320,\"winHeight\":200,"
                + "\"left\":-10,\"top\":-10,\"topmost\":1,\"duration\":1,\"contenturl\":\"http://content.popservice.example/n" + id + ".html\"}";
        }

        [Fact]
        public void HostOpensTheNoticeAtItsPlaceAndClosesItAfterItsDuration()
        {
            // The host program's own callback (AutoRunNorviTec.Program) on a UI thread of its own.
            Type program = typeof(PopWinObject).Assembly.GetType("AutoRunNorviTec.Program");
            string state = Config.GetExternalAppDataPath() + "Popup.Setting";
            mNotice = Notice(42, 1);
            Rectangle shown = Rectangle.Empty;
            Exception error = null;
            // WinForms windows need an STA thread with its own message loop; Application.Run
            // supplies the loop until ExitThread.
            Thread ui = new Thread(() =>
            {
                try
                {
                    Control uiControl = new Control();
                    uiControl.CreateControl();
                    // The host callback marshals its window work onto this control's thread.
                    program.GetField("mUiThread", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, uiControl);
                    MessageHandler handler = (MessageHandler)Delegate.CreateDelegate(typeof(MessageHandler),
                        program.GetMethod("OnSchedulerMessage", BindingFlags.NonPublic | BindingFlags.Static));
                    object scheduler = SchedulerType.GetMethod("GetInstance").Invoke(null, new object[] { handler });
                    DateTime end = DateTime.Now.AddSeconds(20);
                    System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 50 };
                    // Every 50 ms it records the bounds of any visible PopupForm. The loop ends
                    // once the state file exists (it is written when the popup closes) or after 20
                    // seconds.
                    watch.Tick += (s, e) =>
                    {
                        foreach (Form form in Application.OpenForms)
                            if (form is PopupForm && form.Visible) shown = form.Bounds;
                        if (File.Exists(state) || DateTime.Now > end) Application.ExitThread();
                    };
                    watch.Start();
                    // Polls on the thread pool so the message loop stays free to create and show
                    // the popup.
                    ThreadPool.QueueUserWorkItem(_ => Poll(scheduler, mNotice));
                    Application.Run();
                }
                catch (Exception e) { error = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();

            // An exception on the UI thread would not reach the test runner, so it is captured
            // there and checked here.
            Assert.Null(error);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(new Rectangle(area.Right - 330, area.Bottom - 210, 320, 200), shown);
            Assert.StartsWith("42", File.ReadAllText(state));   // remembered once closed
        }

        [Fact]
        public void NewNoticeIsHandedToTheHostToShow()
        {
            Poll(NewScheduler(), Notice(42, 1));

            CallbackMessageEventArgs call = Assert.Single(mCalls);
            Assert.Equal(OpearationType.CREATE_WIN, call.Operation);
            Assert.Equal(42, ((PopWinObject)call.Argument).id);
            Assert.Contains("POST http://portal.popservice.example/popservice.php", mServer.Requests);
            Assert.Contains("GET http://content.popservice.example/n42.html", mServer.Requests);
        }

        [Fact]
        public void NoticeAlreadySeenIsSkippedAfterRestart()
        {
            Poll(NewScheduler(), Notice(7, 0));   // not for display: only remembered
            Assert.Empty(mCalls);

            // A new instance reads the state file that the first poll saved, so id 7 is skipped
            // even though it is now for display.
            object restarted = NewScheduler();    // reads the saved state
            Poll(restarted, Notice(7, 1));
            Assert.Empty(mCalls);

            Poll(restarted, Notice(8, 1));
            Assert.Equal(OpearationType.CREATE_WIN, Assert.Single(mCalls).Operation);
        }

        [Fact]
        public void NegativeIdStopsPolling()
        {
            object scheduler = NewScheduler();
            // Starts the cycle timer, so the assertion shows that the poll stopped it, not that it
            // never ran.
            SchedulerType.GetMethod("StartCycle").Invoke(scheduler, null);
            Poll(scheduler, Notice(-1, 1));

            System.Timers.Timer cycle = (System.Timers.Timer)SchedulerType.GetField("cycleTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scheduler);
            Assert.False(cycle.Enabled);
            Assert.Empty(mCalls);
        }

        public void Dispose()
        {
            if (mSavedProxy != null) CoreProxy.SetProxy(mSavedProxy);
            CoreProxy.SetProxyType(mSavedType);
            File.Delete(Config.GetExternalAppDataPath() + "Popup.Setting");
            mServer.Dispose();
        }
    }
}
