/*
 * Hosts a web page inside a WinForms panel through an embedded WebKit browser and exchanges calls
 * with that page, as the shared base for the app's page views. Construction creates and docks the
 * browser, has the subclass load its page, applies any configured proxy and subscribes to proxy
 * changes. When the document completes, the page is marked ready, first-load timings are logged,
 * the page is told it is ready, data is retrieved, and a pending command is run on the thread
 * pool. Host-to-page calls become script strings in a queue, and each queued script runs when its
 * own background-worker pass completes. Subclasses supply page loading, data handling, request
 * processing and mode switching.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;

using Newtonsoft.Json;

using WebKit;


using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action.Performance;

using CoreUtils.Common;
using CoreUtils.Network.Utilitis;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.UserLog.Action.General;
using DALMEVIA.PCSuit.Network;

namespace DALMEVIA.PCSuit.View
{
    public abstract class WebView
    {
        /// <summary>
        /// Handler for calls made from page script to the host; InitBrowser attaches it to the
        /// browser's external-call event.
        /// </summary>
        readonly MainForm.JSExternalCall mJsExternalCall;
        /// <summary>
        /// Subclasses receive this through SetEventHandler, called from each constructor.
        /// </summary>
        readonly MainForm.MessageHandler mMsgHandler;

        readonly Panel mParentPannel;


        protected readonly string mWebpath;

        protected WebKitBrowser mBrowser;
        /// <summary>
        /// At most one pending command; a second QueueCommand before the page is ready replaces the
        /// first.
        /// </summary>
        CommandMessaging.CommandData mCommand;


        /// <summary>
        /// Set by ShutDown before Quit runs, so Quit overrides can see that the view is stopping.
        /// </summary>
        protected volatile bool mIsStopping;
        protected string mLocalDir;   // for example: d:\\images
        protected string mLocalFile;
        /// <summary>
        /// Set true when the document completes and false by Disconnect; it gates ProcessResponse,
        /// DoCommand and SwitchMode.
        /// </summary>
        protected volatile bool mPageReady;
        /// <summary>
        /// Stays true until a document completes with data retrieval enabled.
        /// </summary>
        protected bool mPagefirstload;
        protected string mSearchkey;
        protected bool mRetrieveDataNeeded = true;

        /// <summary>
        /// Started in Init and cleared after the first document completion, so the load timing is
        /// logged once per view.
        /// </summary>
        protected Stopwatch mStopwatch = new Stopwatch();        //页面加载计时器

        /// <summary>
        /// 标识当前平台配置是否发生变化
        /// </summary>
        protected bool mIsBranchConfigChanged = false;

        /// <summary>
        /// Each CallJS adds one script and starts one worker whose completion removes one, so adds
        /// and removes stay balanced.
        /// </summary>
        readonly Queue<string> mCallJSQueue;
        /// <summary>
        /// One worker shared by every proxy pass.
        /// </summary>
        BackgroundWorker mBgWorker;

        /// <summary>
        /// Called from the base constructors with the main form's message handler.
        /// </summary>
        public abstract void SetEventHandler(MessageEventHandler handler);

        /// <summary>
        /// Called after the document completes, but only while mRetrieveDataNeeded is true.
        /// </summary>
        public abstract void RetrieveData();
        public abstract void SynchronizeData();
        public abstract void PushDataToView();

        // load page into browser.
        public abstract void Load();

        // refresh device info into view.
        public abstract void Refresh();

        // an all-in-one process request interface from PC UI.
        public abstract void ProcessRequest(string action, string json);

        /// <summary>
        /// Reached only through SwitchMode, which calls it only when the page is ready.
        /// </summary>
        public abstract void DoSwitchMode(DeviceConnectionStatus mode);

        /// <summary>
        /// Init and SetEventHandler run virtual code from the base constructor, so subclass
        /// overrides run before the subclass constructor body and can rely only on its field
        /// initializers.
        /// </summary>
        protected WebView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
        {
            mMsgHandler = h;
            mJsExternalCall = j;
            mParentPannel = f;
            mWebpath = p;
            mPagefirstload = true;
            mCallJSQueue = new Queue<string>();
            mBgWorker = new BackgroundWorker();
            mBgWorker.DoWork += new DoWorkEventHandler(DoCheckNetToConfigProxy);
            mBgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DoCheckNetCompleted);
            Init();
            SetEventHandler(mMsgHandler.Invoke);
        }

        protected WebView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p, bool retrieveDataNeeded)
        {
            mMsgHandler = h;
            mJsExternalCall = j;
            mParentPannel = f;
            mWebpath = p;
            mPagefirstload = true;
            mCallJSQueue = new Queue<string>();
            mBgWorker = new BackgroundWorker();
            mBgWorker.DoWork += new DoWorkEventHandler(DoCheckNetToConfigProxy);
            mBgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DoCheckNetCompleted);

            // Set before Init so the flag is already in place when the page's completion handler
            // reads it.
            mRetrieveDataNeeded = retrieveDataNeeded;
            Init();
            SetEventHandler(mMsgHandler.Invoke);
        }

        // shut down browser
        public void ShutDown()
        {
            mIsStopping = true;

            // Quit does nothing here; subclasses override it to release their resources.
            Quit();

        }

        // process terminates, return all the PM
        // resources here.
        public virtual void Quit()
        {

        }

        public void SetmRetrieveDataNeeded(bool needed)
        {
            this.mRetrieveDataNeeded = needed;
        }
        public virtual void ProcessResponse(string json)
        {
            // Responses that arrive before the page is ready are logged and dropped, not queued
            // for later.
            if (mPageReady)
            {
                CallJS("page_event_dispatcher", new string[] { json });
            }
            else
            {           
                CoreUtils.Common.LogEx.TRACE("[Views]", "Page Not Ready" + json);
            }
        }

        public virtual void ProcessResponse(Response response)
        {
        }

        public void DoSearch(string key)
        {
            mSearchkey = key;
            // The key is stored before the search runs, so GetSearchKey returns it even though the
            // base DoSearchCore does nothing.
            DoSearchCore(key);
        }

        public virtual void DoSearchCore(string key)
        {
            // do nothing
        }
        public virtual void Show()
        {
            // Init clears mBrowser when creation fails, so Show tries again and returns without
            // showing anything if the second attempt also fails.
            if (mBrowser == null)
            {
                Init();
            }
            if (mBrowser == null)
            {
                return;
            }
            System.Console.WriteLine("#######" + this.GetType().Name + " Show:");
            this.mBrowser.Visible = true;
        }

        public virtual void Hide()
        {
            if (mBrowser == null)
            {
                return;
            }
            this.mBrowser.Visible = false;
            System.Console.WriteLine("#######" + this.GetType().Name + " Hide:");
        }


        public virtual void Disconnect()
        {
            mPageReady = false;
        }

        public bool IsPageReady()
        {
            return mPageReady;
        }

        public virtual void ViewFocusLeaved()
        {
        }
    
        public void Focus()
        {
            if (mBrowser == null)
            {
                return;
            }
            mBrowser.SetFocus();
        }

        public void SetSearchKey(string key)
        {
            mSearchkey = key;
        }

        public string GetSearchKey()
        {
            return mSearchkey;
        }

        /// <summary>
        /// Puts the browser in the parent panel, filling it, and keeps it hidden until Show; it
        /// returns without changes when no browser was created.
        /// </summary>
        public void InitBrowser()
        {
            if (mBrowser == null)
            {
                return;
            }
            this.mBrowser.ApplicationName = "norvitec";
            this.mParentPannel.Controls.Add(mBrowser);
            this.mBrowser.Dock = DockStyle.Fill;
            this.mBrowser.Location = new System.Drawing.Point(0, 0);
            this.mBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.mBrowser.MinimumSize = new System.Drawing.Size(15, 16);
            this.mBrowser.Name = "webBrowser";
            this.mBrowser.TabIndex = 0;
            this.mBrowser.AllowDownloads = false;
            this.mBrowser.AllowNewWindows = false;

            // The completion handler is what sets mPageReady, so nothing gated on readiness runs
            // until the document finishes loading.
            this.mBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebView_Completed);
            this.mBrowser.JavaScriptExternalCall += new JavaScriptExternalCallEventHandler(mJsExternalCall.Invoke);
            this.mBrowser.HookAdvertiseDelegate += new HookAdvertiseEventHandler(WebKitBrowser_HookAdvertiseDelegate);
            this.mBrowser.Visible = false;
        }

        /// <summary>
        /// Opens the URL carried in the event arguments through ViewUtils; missing arguments are
        /// only logged.
        /// </summary>
        void WebKitBrowser_HookAdvertiseDelegate(object sender, HookAdvertiseEventArgs e)
        {
            if (e != null && e.strArg != null)
            {
                ViewUtils.OpenUrl(e.strArg);
                return;
            }
            CoreUtils.Common.LogEx.TRACE("[General]", "HookAdertise args is null");
            return;
        }

        // init the webkit browser, default init browser with debug off.
        void Init()
        {
            try
            {
                Console.WriteLine("-------------------Start stopwatch:" + this.ToString());
                if (mStopwatch != null)
                {
                    mStopwatch.Start();
                }

                bool debugswitch = false;
                // initialize the web browser,debug switch is off
                mBrowser = new WebKitBrowser(debugswitch);
                // set page events 
                InitBrowser();
                // Load is the subclass's page-loading step and runs right after the browser is
                // docked.
                this.Load();
                // add wd proxy config
                ProxyMgr.ProxyType et = ProxyMgr.GetProxyType();
                // With no proxy configured, the browser keeps its default settings and no
                // background pass runs.
                if (et != ProxyMgr.ProxyType.NONE)
                {
                    ApplyProxySettings();
                }
                // monitor proxy type change
                FormSettings.ProxySettingChangedEvent += ProxySettingChanged;
            }
            catch (Exception ex)
            {
                // Clearing the browser makes GetWebKitReady return false and lets Show retry Init.
                mBrowser = null;
                GlobalException.GetInstance().Handle(ex);
            }
        }
        /// <summary>
        /// Re-applies the proxy whenever the settings form raises its change event. The shared
        /// worker runs one pass at a time, so RunWorkerAsync throws InvalidOperationException while
        /// a pass is busy, and this catch logs that.
        /// </summary>
        void ProxySettingChanged(object sender, EventArgs e)
        {
            try
            {
                ApplyProxySettings();
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Subclasses call this to join config-update notifications; the base class never
        /// subscribes on its own.
        /// </summary>
        protected void AddBranchConfigWatcher()
        {
            BranchConfig.UpdateConfigCompleted += BranchConfig_UpdateConfigCompleted;
        }

        /// <summary>
        /// 检测品牌配置更新后，重新生成侧边栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void BranchConfig_UpdateConfigCompleted(object sender, EventArgs e)
        {
            // With the page ready, the rebuild request goes through the Response overload of
            // ProcessResponse, which is empty here and left to subclasses.
            if (IsPageReady())
            {
                this.ProcessResponse(Response.CreateNormalResponse("rebuildsidebar", null));
            }
            else
            {
                mIsBranchConfigChanged = true;
            }
        }

        /// <summary>
        /// True only means the browser object exists; the page may not have finished loading.
        /// </summary>
        public bool GetWebKitReady()
        {
            if (mBrowser == null)
            {
                return false;
            }

            return true;
        }

        // completed callback
        void WebView_Completed(object sender, WebBrowserDocumentCompletedEventArgs e)
        {           
            LogEx.TRACE("[Views]", "Completed: #" + this.GetType().Name + " #" + DateTime.Now.Ticks / 10000);
            // Readiness is set first because DoCommand at the end of this handler only runs a
            // command once mPageReady is true.
            mPageReady = true;

            #region 耗时统计
            if (mStopwatch != null)
            {
                // The type checks are independent; each matching view type adds its own timing
                // log, built from the still-running stopwatch.
                if (this is DALMEVIA.PCSuit.View.Welcome.WelcomeView)
                {
                    WelcomeViewShownLog log = new WelcomeViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.Contacts.ContactView)
                {
                    ContactsViewShownLog log = new ContactsViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.Sms.SMSListView)
                {
                    SMSViewShownLog log = new SMSViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is AppManagementView)
                {
                    AppViewShownLog log = new AppViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.Music.MusicView)
                {
                    MusicViewShownLog log = new MusicViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.Video.VideoView)
                {
                    VideoViewShownLog log = new VideoViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.EBook.EBookView)
                {
                    EbookViewShownLog log = new EbookViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }
                if (this is DALMEVIA.PCSuit.View.Photo.PhotoView)
                {
                    PhotoViewShownLog log = new PhotoViewShownLog(mStopwatch);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false, default(UserActionLog.LogType.ActionLogType));
                }

                mStopwatch.Stop();
                // Clearing the stopwatch makes later completions, such as reloads, skip this whole
                // block.
                mStopwatch = null;
            }
            #endregion

            CallJS("page_ready", null);
            if (mRetrieveDataNeeded)
            {
                RetrieveData();
                mPagefirstload = false;
            }
            // Runs a command queued before the page was ready.
            DoCommand();
        }

        /// <summary>
        /// A command queued while the page is ready runs at once; otherwise it waits for the
        /// document completion. For example, QueueCommand("a", x) then QueueCommand("b", y) before
        /// the page is ready leaves only b to run.
        /// </summary>
        internal void QueueCommand(string method, string arg)
        {
            mCommand = new CommandMessaging.CommandData(method, arg);
            DoCommand();
        }

        void DoCommand()
        {
            if (mCommand != null && mPageReady)
            {
                ThreadPool.QueueUserWorkItem(DoCommandCore, mCommand);
                // Clearing after queuing makes each command run exactly once.
                mCommand = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so ProcessRequest overrides reached through commands run
        /// off the UI thread.
        /// </summary>
        void DoCommandCore(object state)
        {
            CommandMessaging.CommandData cmd = (CommandMessaging.CommandData)state;
            this.ProcessRequest(cmd.CMD, cmd.ARG);
        }


        protected void StartBusy()
        {
            LogEx.TRACE("[Views]", "StartBusy");
            CallJS("load_showLoading", new string[] { "载入数据..." });
        }

        protected void StartBusy(string msg)
        {
            LogEx.TRACE("[Views]", "StartBusy : " + msg);
            CallJS("load_showLoading", new string[] { msg });
        }

        protected void StopBusy()
        {
            LogEx.TRACE("[Views]", "StopBusy");
            CallJS("load_hideLoading", new string[] { "" });
        }
        public void ReturnToAlive()
        {
            StopBusy();
        }
        protected void SetBusyTitle(string title)
        {
            CallJS("load_setLoadingWords", new string[] { title  });
        }
        /// <summary>
        /// Builds the argument list for a script call. {"a","b"} becomes "a","b" with the quotes
        /// kept, and null or empty input gives an empty list. A null element comes out as "",
        /// because string.Format writes null as an empty string.
        /// </summary>
        static string Format(string[] argv)
        {
            // json format["a","b","c"]
            if (argv == null || argv.Length == 0)
            {
                return string.Empty;
            }
            else if (argv.Length == 1)
            {
                return string.Format("\"{0}\"", Jsconvert(argv[0]));
            }
            
            // json format["a","b","c"]
            StringBuilder sb = new StringBuilder();
            for (int index = 0; index < argv.Length - 1; index++)
            {
                sb.AppendFormat("\"{0}\",", Jsconvert(argv[index]));
            }
            sb.AppendFormat("\"{0}\"", Jsconvert(argv[argv.Length - 1]));
            return sb.ToString();
        }

        /// <summary>
        /// 运行时调用js，在不操作界面时进行调用，需要确保线程安全
        /// </summary>
        /// <param name="method"></param>
        /// <param name="argv"></param>
        public void CallJS(string method, string[] argv)
        {
            if (null == mBrowser)
            {
                CoreUtils.Common.LogEx.ERROR("[Views]", "mBrowser is null when CallJS");
            }
            // For example, CallJS("page_ready", null) produces the script page_ready().
            var script = String.Format("{0}({1})", method, Format(argv));
            // RunWorkerCompleted is raised through the synchronization context that is current
            // when RunWorkerAsync is called, so a call made from the UI thread runs InvokeScript
            // back on the UI thread.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(CallJSDoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CallJSCompleted);
            // The script is queued before the worker starts, so it is already there when the
            // completion handler takes it.
            mCallJSQueue.Enqueue(script);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The worker has no real work; the short sleep only gives a round trip so the script runs
        /// in the completion handler.
        /// </summary>
        private void CallJSDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(1);
        }

        private void CallJSCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                string script = null;
                // Each completion takes the oldest queued script, whichever worker finished. The
                // script is removed before it is invoked, so a failing call, including one with no
                // browser, drops that script instead of blocking later ones.
                script = mCallJSQueue.Dequeue();
                mBrowser.InvokeScript(script, true);

            }
            catch (System.Exception ex)
            {
                LogEx.EXCEPT("[Views]", "CallJSCompleted Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Escapes text for use inside a double-quoted script string literal; null and empty input
        /// come back unchanged. Backslashes are doubled first so the backslashes added by later
        /// replacements are not doubled again: a"b becomes a\"b rather than a\\"b.
        /// </summary>
        static string Jsconvert(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string output = str;
            output = output.Replace("\\", @"\\");
            output = output.Replace("\"", "\\\"");
            output = output.Replace("'", @"\'");

            output = output.Replace("\0", "\\\0");
            output = output.Replace("\a", "\\\a");
            output = output.Replace("\b", "\\\b");
            output = output.Replace("\f", "\\\f");
            // Newline and carriage return become the two-character escapes \n and \r, which keeps
            // the script call on one line.
            output = output.Replace("\n", @"\n");
            output = output.Replace("\r", @"\r");
            output = output.Replace("\t", "\\\t");
            output = output.Replace("\v", "\\\v");
            return output;
        }

        /// <summary>
        /// Does nothing when no handler is given; otherwise it sends the view, the operation and
        /// the error code in one event.
        /// </summary>
        public static void NotifyMainForm(WebView view, MessageEventHandler eventHandler, string operation, string error)
        {
            if (eventHandler == null)
            {
                return;
            }
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(view);
            e.Operation = operation;
            e.ErrCode = error;
            eventHandler(e);
        }

        /// <summary>
        /// Same as the overload above, but it also carries an argument string.
        /// </summary>
        public static void NotifyMainForm(WebView view, MessageEventHandler eventHandler, string operation, string arg, string error)
        {
            if (eventHandler == null)
            {
                return;
            }
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(view);
            e.Operation = operation;
            e.ErrCode = error;
            e.Arg = arg;
            eventHandler(e);
        }


        public virtual string SubmitFeedback()
        {
            string address = Resources.Feedback_FastSubmit;
            string guid = CoreUtils.Common.Config.GetGUIDValue();
            string source = CoreUtils.Common.Config.GetLastSource();
            // Dashes are stripped from the GUID, so 12-34 becomes 1234, and a missing GUID or
            // source gives an empty query value.
            guid = (guid != null) ? (guid.Replace("-", "")) : "";
            source = (source != null) ? source : "";
            address += "?guid=" + guid + "&source=" + source + "&clientVersion=" + CoreUtils.Common.Config.GetApplicationVersion();
            GeneralDevice generalDevice = ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice;

            // The phone parameter is added only when both a current device and its physical device
            // exist.
            if (generalDevice != null)
            {
                CoreUtils.DeviceMgr.Model.Device physicalDevice = generalDevice.physicalDevice;
                if (physicalDevice != null)
                {
                    address += "&phone=" + physicalDevice.ProductId;
                }
            }
            DeviceSystemInfo systemInfo = DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            // The OS and version-code parameters are added only when device system info is in the
            // cache.
            if (systemInfo != null)
            {
                address += "&osVersion=" + systemInfo.osVersion + "&versionCode=" + systemInfo.apkVerCode.ToString();
            }
            return address;

        }
        internal void EnableDebugging()
        {
            if (this.mBrowser != null)
            {
                this.mBrowser.DebugSwitch(true);
            }
        }

        internal void ReleaseFocus()
        {
            if (this.mBrowser != null)
            {
                this.mBrowser.KillFocus();
            }
        }
        /// <summary>
        /// 网络检测后设置代理方法
        /// </summary>
        internal void ApplyProxySettings()
        {
            // Work starts on the shared worker, and DoCheckNetCompleted then sets the browser's
            // proxy.
            mBgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 网络检测后分配代理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoCheckNetToConfigProxy(object sender, DoWorkEventArgs e)
        {
            e.Result = "";
            string ipAndPort = (string)e.Argument;
            if (!string.IsNullOrEmpty(ipAndPort))
            {
                // Strips any credentials before '@' and any port after ':', so user@host:8080
                // gives host. The input comes back as the result only when that host answers a
                // ping; otherwise the result stays empty.
                int index = ipAndPort.IndexOf("@");
                string ip = "";
                if (index != -1)
                {
                    ip = ipAndPort.Substring(index + 1, ipAndPort.Length - index - 1);
                }
                else
                {
                    ip = ipAndPort;
                }
                int portIndex = ip.IndexOf(":");
                if (portIndex != -1)
                {
                    ip = ip.Substring(0, portIndex);
                }
                if (!string.IsNullOrEmpty(ip))
                {
                    if (InternetUtils.PingHost(ip))
                    {
                        e.Result = ipAndPort;
                    }
                }
              }
        }

        /// <summary>
        /// 完成代理配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoCheckNetCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs only when a browser exists.
                if (mBrowser != null)
                {
                    int port = 80;
                    ProxyMgr.ProxyType et = ProxyMgr.GetProxyType();

                    // A user proxy passes its configured host, port and credentials to the
                    // browser. Any other type passes an empty proxy, and a missing user proxy
                    // leaves the browser unchanged.
                    if (et == ProxyMgr.ProxyType.USER_PROXY)
                    {
                        ProxyMgr.Proxy proxy = ProxyMgr.GetProxy();
                        if (proxy != null)
                        {
                            int.TryParse(proxy.Port, out port);
                            mBrowser.SetProxy(proxy.Ip, port, proxy.User, proxy.Password);
                        }
                    }
                    else
                    {
                        mBrowser.SetProxy("", 0, "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Mode changes that arrive before the page is ready are ignored rather than deferred.
        /// </summary>
        public void SwitchMode(DeviceConnectionStatus mode)
        {
            if (mPageReady)
            {
                DoSwitchMode(mode);
            }
        }
    }
}
