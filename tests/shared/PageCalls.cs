using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.Tests
{
    /// <summary>
    /// Page calls as MainForm makes them (main part only): the view comes from ViewFactory, a call
    /// goes through the program's router (RequestRouter.RouteRequest, where MainForm sends every
    /// JavaScript call) to the view's handler, and the view answers through MainForm's message handler.
    /// </summary>
    public static class PageCalls
    {
        /// <summary>
        /// The factory keeps one view per type with the first handler it is given, so every view
        /// answers through this one handler, which hands each message to the running test.
        /// </summary>
        static List<CallbackMessageEventArgs> sMessages;
        static readonly MainForm.MessageHandler Handler = e =>
        {
            List<CallbackMessageEventArgs> messages = sMessages;
            if (messages != null)
            {
                lock (messages) messages.Add(e);
            }
        };

        /// <summary>
        /// Creates the view as MainForm does (ViewFactory) and waits for its page; from now on every
        /// message the views send MainForm is collected in <paramref name="messages"/>.
        /// </summary>
        public static WebView OpenView(ViewFactory.ViewType type, string page, List<CallbackMessageEventArgs> messages)
        {
            sMessages = messages;
            WebView view = ViewFactory.CreateView(type, new Panel(), Handler, (s, a) => { },
                Path.Combine(Path.GetTempPath(), page + ".html"), null, false);
            Pump(() => view.IsPageReady(), 5000);
            return view;
        }

        /// <summary>Routes a page call to the view as MainForm does for a JavaScript call.</summary>
        public static void RouteRequest(WebView view, string page, string operation, string arg)
        {
            Type routerType = typeof(ViewFactory).Assembly.GetType("RequestRouting.RequestRouter");
            object router = routerType.GetMethod("GetInstance").Invoke(null, null);
            MethodInfo route = routerType.GetMethod("RouteRequest");
            object[] args = new object[route.GetParameters().Length];
            args[0] = page;
            args[1] = operation;
            args[2] = arg;
            args[5] = view;
            route.Invoke(router, args);
        }

        /// <summary>
        /// Opens the view, routes the call and returns the text of the first message that names
        /// <paramref name="expect"/>, or null. The text is the message's argument and error code,
        /// led by its operation where <paramref name="withOperation"/> is set.
        /// </summary>
        public static string Route(ViewFactory.ViewType type, string page, string operation, string arg, string expect, int waitMs, bool withOperation = false)
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(type, page, messages);
            RouteRequest(view, page, operation, arg);
            CallbackMessageEventArgs found = WaitFor(messages, m => Text(m, withOperation).Contains(expect), waitMs);
            return found == null ? null : Text(found, withOperation);
        }

        /// <summary>A message as the tests read it: argument and error code, led by the operation where asked.</summary>
        public static string Text(CallbackMessageEventArgs e, bool withOperation)
        {
            return withOperation
                ? (e.Operation ?? "") + " " + (e.Arg ?? "") + " " + (e.ErrCode ?? "")
                : (e.Arg ?? "") + (e.ErrCode ?? "");
        }

        /// <summary>The first collected message that matches, waiting up to <paramref name="waitMs"/>; or null.</summary>
        public static CallbackMessageEventArgs WaitFor(List<CallbackMessageEventArgs> messages, Func<CallbackMessageEventArgs, bool> match, int waitMs)
        {
            CallbackMessageEventArgs found = null;
            Pump(() => { lock (messages) found = messages.Find(m => match(m)); return found != null; }, waitMs);
            return found;
        }

        /// <summary>
        /// The phone as the start-up connect leaves it: the adb work device, the daemon link, its
        /// system info known, 1 GB free on its SD card (the phone stand-in, adb.exe beside the
        /// program); or disconnected.
        /// </summary>
        public static void ConnectPhone(bool connect)
        {
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            Type cache = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object sync = cache.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            if (connect)
            {
                monitor.ConnectedAndroidDevice = monitor.GetAndroidDevices(true).Find(d => d.adbName == "STUB0001");
                ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, null, 0);
                cache.GetMethod("SetDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, new object[] { new DeviceSystemInfo { sdAvailable = "1073741824" } });
                return;
            }
            cache.GetMethod("ClearCacheDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null);
            monitor.ClearConnectedDevice();
        }

        /// <summary>The repository root (where the stand-ins are), from the calling test file's path tests/<part>/<file>.cs.</summary>
        public static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string source = null)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(source)));
        }

        /// <summary>Runs the UI message loop until <paramref name="done"/> or the time is up.</summary>
        public static void Pump(Func<bool> done, int waitMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(waitMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
