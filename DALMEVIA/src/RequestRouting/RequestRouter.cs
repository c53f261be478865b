/*
 * Routes callbacks raised by the app's embedded web views to native handling. RouteRequest first
 * handles three operations the same way for every view (load-time metrics, URL changes, repaint).
 * It then switches on the view id and hands the operation and its string argument to one private
 * handler per screen. The handlers forward to views held in ViewFactory, call one of the load
 * delegates passed in to switch screens, close backup or restore forms, or write user-action log
 * entries serialized with Json.NET. Apart from the lazily created single instance, the router
 * keeps no state of its own.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Network.ConnectionService;

#endregion

using System.Resources;
namespace RequestRouting
{
    /// <summary>
    /// MainForm本身与内嵌浏览器的通信
    /// </summary>
    class RequestRouter
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static RequestRouter mInstance;

        /// <summary>
        /// RequestRouter构造函数
        /// </summary>
        ///
        private RequestRouter()
        {
        }

        /// <summary>
        /// 获取RequestRouter单例实例，保证只存在一个RequestRouter实例
        /// </summary>
        /// <returns>RequestRouter的实例mInstance</returns>
        ///
        public static RequestRouter GetInstance()
        {
            // The instance is created on the first call, and every later call returns that same
            // object.
            if (mInstance == null)
            {
                mInstance = new RequestRouter();
            }
            return mInstance;
        }

        #region WebBrowser回调处理

        /// <summary>
        /// 对WebView回调内容的统一处理
        /// </summary>
        /// <param name="viewId">WebView返回当前页面如"welcome、restore、backup等."</param>
        /// <param name="operation">WebView要处理的回调参数</param>
        /// <param name="arg">arg只为回调本身数据</param>
        /// <param name="bf">备份窗体</param>
        /// <param name="rf">还原窗体</param>
        /// <param name="webView">隐藏的WebView，并非当前显示页面的WebView</param>
        /// <param name="hideWebView">类似于webView的隐藏浏览器控件</param>
        /// <param name="loadWelcomeViewEvent">LoadWelcomeView回调事件</param>
        /// <param name="loadContactView">LoadContactView回调事件</param>
        /// <param name="loadSMSView">LoadSMSView回调事件</param>
        /// <param name="loadAppView">LoadAppView回调事件</param>
        /// <param name="loadMusicView">LoadMusicView回调事件</param>
        /// <param name="loadVideoView">LoadVideoView回调事件</param>
        /// <param name="loadEbookView">LoadEbookView回调事件</param>
        /// <param name="loadPhotoView">LoadPhotoView回调事件</param>
        /// <param name="loadBackupView">LoadBackupView回调事件</param>
        /// <param name="loadRestoreView">LoadRestoreView回调事件</param>
        /// <param name="loadResumeBackupView">LoadResumeBackupView回调事件</param>
        /// <param name="loadResumeRestoreView">LoadResumeRestoreView回调事件</param>
        /// <param name="loadTaskStatusView">LoadTaskStatusView回调事件</param>
        /// <param name="mf">Mainform窗体实例对象</param>
        ///
        public void RouteRequest(string viewId, string operation, string arg, BackupForm bf, RestoreForm rf, WebView webView, WebView hideWebView,
            LoadWelcomeViewHandle loadWelcomeViewEvent, LoadViewHandle loadContactView,
            LoadViewHandle loadSMSView, LoadAppViewHandle loadAppView, LoadViewHandle loadMusicView, LoadViewHandle loadVideoView,
            LoadViewHandle loadEbookView, LoadViewHandle loadPhotoView, LoadViewHandle loadBackupView,
            LoadViewHandle loadRestoreView, LoadViewHandle loadResumeBackupView, LoadViewHandle loadResumeRestoreView,
            LoadViewHandle loadTaskStatusView, MainForm mf)
        {

            //当前web View的Url发生改变
            if (webView == null)
            {
                // A null webView ends routing before any operation is examined. The metric and
                // URL-change cases below are therefore skipped too, and nothing is logged for such
                // a call.
                CoreUtils.Common.LogEx.ERROR("[Form]", "Error: mCurrentView is null");
                return;
            }


            #region 特殊情况单独处理

            // Timing reports are handled the same way whatever the view id. They return early, so
            // they never reach the per-view switch.
            if (operation == "netloadingtime" || operation == "netreadytime")
            {
                ProcessNetWorkLoadTime(viewId, operation, arg);
                return;
            }
            // URL changes are logged, and the domain of the new URL is stored on PageUrlRecord.
            // Returning here keeps the per-view handlers from also seeing this operation.
            if (operation == "browser_url_change")
            {
                OnBrwoserUrlChange(viewId, arg);


                PageUrlRecording.PageUrlRecord.CurrentPageDomain = CoreUtils.Common.TypeConvert.GetUrlDomainName(arg);

                return;
            }
            // Repaint notifications need no native work and are dropped before the view switch.
            if (operation == "repaint")
            {
                return;
            }

            #endregion
            // The view id selects the handler, and several ids share one (smsbox and smslist, for
            // example). An id not listed matches no case, and the request is ignored.
            switch (viewId)
            {
                    //欢迎界面点击不同的视图请求操作
                case "welcome":
                    // The welcome handler receives every load delegate because a welcome-page
                    // operation can open any of these screens.
                    ProcesssWelcomeView(operation, arg, webView, hideWebView,
                        loadWelcomeViewEvent, loadContactView, loadSMSView, loadAppView,
                        loadMusicView, loadVideoView, loadEbookView, loadPhotoView,
                        loadBackupView, loadRestoreView, loadResumeBackupView, loadResumeRestoreView);
                    break;

                    //联系人界面的操作请求
                case "contact":
                    ProcessContactView(operation, arg, loadSMSView);
                    break;
                    //短信界面的操作请求
                case "smsbox":
                case "smslist":
                    ProcessSMSListView(operation, arg, webView, hideWebView, loadContactView);
                    break;
                //新建短信界面的操作请求
                case "newsms":
                case "smscontract":
                case "smssend":
                    // The main form is passed so that a send failure can be shown as a
                    // notification. The task-status loader is passed for the connection-loss path.
                    ProcessNewSmsView(operation,arg,mf,webView, loadSMSView, loadTaskStatusView);
                    break;

                    //音乐界面的操作请求
                case "music":
                    ProcessMusicView(operation, arg, webView);
                    break;

                    //备份界面的操作请求
                case "backup":
                    // The backup form may be null or already disposed; the handler then ignores
                    // the request.
                    ProcessBackUpView(operation, arg, bf, loadWelcomeViewEvent);
                    break;

                    //还原界面的操作请求
                case "restore":
                    ProcessRestoreView(operation, arg, rf, loadWelcomeViewEvent);
                    break;

                    //应用管理界面的操作请求
                case "application":
                case "appslist":
                    ProcessAppView(operation, arg, webView, loadSMSView);
                    break;

                    //视频管理界面的操作请求
                case "video":
                    ProcessVideoMainView(operation, arg);
                    break;

                    //电子书管理界面的操作请求
                case "ebook":
                    ProcessEBookView(operation, arg);
                    break;

                    //照片管理界面的操作请求
                case "photo":
                    ProcessPhotoView(operation, arg);
                    break;

                case "task":
                    ProcessTaskView(operation, arg);
                    break;

                    //行业门户界面的操作请求
                case "portal":
                    ProcessPortalView(operation, arg, mf);
                    break;

                case "common":
                    // Only the video loader is needed, because the common switch-tab operation can
                    // open just the video view.
                    ProcessCommonView(operation, arg, loadVideoView);
                    break;

                case "taskstatus":
                    ProcessTaskStatusView(operation, arg);
                    break;
            }
        }

        #region 各个界面操作的具体处理


        /// <summary>
        /// 当Url发生变化的时候，把当前“请求的Url“和”解析Url所得</br>
        ///的动作`“写入log
        /// </summary>
        /// <param name="mViewId">当前页面的标识，如Contact、SMS等</param>
        /// <param name="url">请求的Url</param>
        ///
        private void OnBrwoserUrlChange(string mViewId, string url)
        {
            // Any exception while building or queuing the log entry is caught and traced, so a
            // logging failure never interrupts routing of the URL change.
            try
            {
                // The branch configuration decides whether browser_url_change entries are sent.
                // When it says no, only a trace line is written.
                if (CoreUtils.Common.BranchConfig.GetIsActionLogSent("browser_url_change"))
                {
                    BrowserUrlChangeLog urlChangeLog = new BrowserUrlChangeLog();
                    urlChangeLog.url = url;
                    urlChangeLog.page = mViewId;
                    // The queued item pairs the log's class name with its JSON, so the view id and
                    // URL travel as the page and url fields.
                    UserActionLog.GetInstance().AddLog(new LogDataItem(urlChangeLog.GetClassName(), JsonConvert.SerializeObject(urlChangeLog)), false);
                }
                else
                {
                    CoreUtils.Common.LogEx.TRACE("[LOG]", "MainFormActions.BROWSER_URL_CHANGED not add to log");
                }
            }
            catch (Exception exc)
            {
                CoreUtils.Common.LogEx.TRACE("[LOG]", exc.Message + exc.StackTrace);
            }
        }

        /// <summary>
        /// Records a load-time metric reported by a page. netloadingtime becomes a network-load
        /// entry. Any other operation becomes a DOM-ready entry, and RouteRequest only sends
        /// netreadytime here.
        /// </summary>
        private void ProcessNetWorkLoadTime(string mViewID, string operation, string arg)
        {
            if (operation == "netloadingtime")
            {
                try
                {
                    // arg must be a decimal integer: "350" becomes 350. A null arg converts to 0
                    // and is logged as 0. A non-numeric or out-of-range string throws, and the
                    // catch drops the metric without logging it.
                    int loadtime = Convert.ToInt32(arg);
                    WebViewNetLoadLog log =new WebViewNetLoadLog(mViewID, loadtime);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
                }
                catch(Exception)
                {
                   
                }
            }
            else
            {
                try
                {
                    // Same parsing as the network-load case, with the same outcomes for null and
                    // bad input, but the value is logged as a DOM-ready time.
                    int loadtime = Convert.ToInt32(arg);
                    WebViewDomReadyLog log = new WebViewDomReadyLog(mViewID, loadtime);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// [内嵌浏览器->host程序]，指令解析
        /// </summary>
        /// <param name="webPageId">指令简称，"-"打头</param>
        /// <param name="arg">指令参数</param>
        /// <param name="mf">mainform</param>
        ///
        private void ProcessPortalView(string webPageId, string arg, MainForm mf)
        {
            // Starts true so that each command stored for a view ends by notifying the main form.
            // Commands acted on directly, and unknown commands, clear it.
            bool bshowMessage = true;
            switch (webPageId)
            {
                // Video commands are not run here. The view name VideoView, the command and its
                // argument are stored in the static CommandLine fields, replacing any command
                // stored before.
                case "-videourl":
                case "-videotype":
                case "-videosearch":
                case "-videoportaladd":
                case "-videoportaldelete":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                // Music commands follow the same storing pattern under the view name MusicView;
                // -musicurlarray exists only in this group.
                case "-musicurl":
                case "-musicurlarray":
                case "-musictype":
                case "-musicsearch":
                case "-musicportaladd":
                case "-musicportaldelete":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "MusicView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                // App-management commands are stored under the view name AppmanView.
                case "-appmanurl":
                case "-appmansearch":
                case "-appmanportaladd":
                case "-appmanportaldelete":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "AppmanView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                // -smssend is stored under SmsView, and -ebooktype under EBookView, in the same
                // way as the groups above.
                case "-smssend":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "SmsView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                case "-ebooktype":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "EBookView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                // -openlink acts immediately and sends no running message; a null or empty
                // argument does nothing.
                case "-openlink":
                    bshowMessage = false;
                    if (string.IsNullOrEmpty(arg))
                    {
                        break;
                    }

                    // A string that is not a valid absolute URI is skipped. Only http and https
                    // links are then opened.
                    Uri openUri;
                    if (Uri.TryCreate(arg, UriKind.Absolute, out openUri))
                    {
                        OpenWebLink(openUri);
                    }
                    break;
                // -addportal is handled exactly like -openlink: its argument is opened as a web
                // link rather than stored.
                case "-addportal":
                    bshowMessage = false;
                    if (string.IsNullOrEmpty(arg))
                    {
                        break;
                    }

                    Uri portalUri;
                    if (Uri.TryCreate(arg, UriKind.Absolute, out portalUri))
                    {
                        OpenWebLink(portalUri);
                    }
                    break;
                // Clipboard.SetText throws on a null or empty string, which is why those are
                // skipped first.
                case "-copyclip":
                    bshowMessage = false;
                    if (string.IsNullOrEmpty(arg))
                    {
                        break;
                    }
                    Clipboard.SetText(arg);
                    break;
                // -settoolbar is stored with the view name CurrentView rather than a specific
                // screen.
                case "-settoolbar":
                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "CurrentView";
                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = webPageId;
                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = arg;
                    break;
                default:
                    // Unrecognised commands are ignored without notifying the form.
                    bshowMessage = false;
                    break;
            }

            //如果命令正确被接受
            if (bshowMessage)
            {
                // RelayMsgToForm tells the main form that a stored command is being processed. The
                // event carries no payload and a null error code.
                CallbackMessageEventArgs commandrunevent = new CallbackMessageEventArgs(null);
                commandrunevent.Operation = "commandprocessrunning";
                commandrunevent.ErrCode = null;
                mf.RelayMsgToForm(commandrunevent);
            }
        }

        /// <summary>
        /// 处理通用界面的请求，包括打开外部链接和切换标签页
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="loadVideoView">加载视频管理界面回调</param>
        ///
        private void ProcessCommonView(string operation, string arg, LoadViewHandle loadVideoView)
        {
            // Only two operations are handled; any other common-view operation is ignored.
            switch (operation)
            {
                // Only absolute http or https links are opened. The original arg string, not the
                // parsed Uri, is passed on to OpenUrl.
                case "_open_internet_link_":
                    Uri link;
                    // Parsing with TryCreate here means a malformed link is skipped rather than
                    // thrown.
                    if (!string.IsNullOrEmpty(arg) && Uri.TryCreate(arg, UriKind.Absolute, out link) && IsWebLink(link))
                    {
                        DALMEVIA.PCSuit.View.ViewUtils.OpenUrl(arg);
                    }
                    break;
                case "_switch_tab_":
                    // Only the open_video_portal argument is acted on. The static flag is set
                    // before loadVideoView runs, so it is already true when the video view loads.
                    if (arg == "open_video_portal")
                    {
                        DALMEVIA.PCSuit.View.Video.VideoView.ShowHotVideos = true;
                        loadVideoView();
                    }
                    break;
            }
        }

        private static bool IsWebLink(Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Shared by -openlink and -addportal; URIs with other schemes are skipped without any
        /// message.
        /// </summary>
        private static void OpenWebLink(Uri uri)
        {
            if (IsWebLink(uri))
            {
                DALMEVIA.PCSuit.View.ViewUtils.OpenLink(uri);
            }
        }

        /// <summary>
        /// 处理任务列表上相关的操作，包括对任务的删除和清除等操作
        /// </summary>
        /// <param name="webPageId">请求任务操作的事件名称</param>
        /// <param name="arg">操作的参数</param>
        ///
        private void ProcessTaskView(string webPageId, string arg)
        {
            // Task-list requests go unchanged to the shared tasks view held by ViewFactory.
            DALMEVIA.PCSuit.ViewFactory.TasksView.ProcessRequest(webPageId, arg);
        }


        /// <summary>
        /// 处理传输列表上相关的操作，包括对任务的删除和清除等操作
        /// </summary>
        /// <param name="webPageId">请求任务操作的事件名称</param>
        /// <param name="arg">操作的参数</param>
        /// 
        private void ProcessTaskStatusView(string webPageId, string arg)
        {
            // Transfer-status requests go unchanged to the shared task-status view held by
            // ViewFactory.
            DALMEVIA.PCSuit.ViewFactory.TasksStatusView.ProcessRequest(webPageId, arg);
        }

        /// <summary>
        /// 处理欢迎界面WebView的回调请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">请求参数</param>
        /// <param name="webView">WebView引用</param>
        /// <param name="hideWebView">当前隐藏的WebView引用</param>
        /// <param name="loadWelcomeViewEvent">模块切换事件句柄，用于加载相应页面</param>
        /// <param name="loadContactView">加载联系人界面回调</param>
        /// <param name="loadSMSView">加载短信界面回调</param>
        /// <param name="loadAppView">加载应用管理界面回调</param>
        /// <param name="loadMusicView">加载音乐管理界面回调</param>
        /// <param name="loadVideoView">加载视频管理界面回调</param>
        /// <param name="loadEbookView">加载电子书界面回调</param>
        /// <param name="loadPhotoView">加载照片管理界面回调</param>
        /// <param name="loadBackupView">加载备份界面回调</param>
        /// <param name="loadRestoreView">加载恢复界面回调</param>
        /// <param name="loadResumeBackupView">加载恢复备份界面回调</param>
        /// <param name="loadResumeRestoreView">加载恢复还原界面回调</param>
        ///
        private void ProcesssWelcomeView(string operation, string arg, WebView webView, WebView hideWebView,
            LoadWelcomeViewHandle loadWelcomeViewEvent,
           LoadViewHandle loadContactView,
           LoadViewHandle loadSMSView, LoadAppViewHandle loadAppView, LoadViewHandle loadMusicView,
           LoadViewHandle loadVideoView, LoadViewHandle loadEbookView, LoadViewHandle loadPhotoView,
           LoadViewHandle loadBackupView, LoadViewHandle loadRestoreView, LoadViewHandle loadResumeBackupView,LoadViewHandle loadResumeRestoreView)
        {
            // The welcome view is told it has lost focus before the operation runs. This happens
            // when the caller is another view, or when a multi-device page is being shown.
            if (!(webView is DALMEVIA.PCSuit.View.Welcome.WelcomeView) || operation.Equals("showmultidevicesent") || operation.Equals("showmultidevicesgeneral"))
            {
                if (DALMEVIA.PCSuit.ViewFactory.WelcomeView!=null)
                {
                    DALMEVIA.PCSuit.ViewFactory.WelcomeView.ViewFocusLeaved();
                }
            }

            switch (operation)
            {
                case "toWelcomeTab":
                    // Returns to the welcome component that WelcomeView last recorded as current,
                    // passed as its integer value.
                    loadWelcomeViewEvent((int)(DALMEVIA.PCSuit.View.Welcome.WelcomeView.CurrentComponent));
                    break;
                case "toBackup":
                    loadBackupView();
                    break;
                case "toRestore":
                    loadRestoreView();
                    break;
                case "toResumeBackup":
                    loadResumeBackupView();
                    break;
                case "toResumeRestore":
                    loadResumeRestoreView();
                    break;
                case "toSmsTab":
                    loadSMSView();
                    break;
                case "toMusicTab":
                    loadMusicView();
                    break;
                case "toContactTab":
                    loadContactView();
                    break;
                case "toApptTab":
                    loadAppView(true);    //条件：跳转到应用管理页面
                    break;
                case "toVideoTab":
                    loadVideoView();
                    break;
                case "toEBookTab":
                    loadEbookView();
                    break;
                case "toPhotoTab":
                    loadPhotoView();
                    break;
                case "switchtoappslocal":
                    loadAppView(false);  //条件：扫描客户端应用文件夹
                    //先加载AppView节点
                    //加载完成后再将html设置到AppView节点中去
                    DALMEVIA.PCSuit.ViewFactory.AppView.SetIsFromWelcome(webView, operation, arg);
                    DALMEVIA.PCSuit.ViewFactory.AppView.ChangeAppNodeInSwitch();
                    break;
                default:
                    // Any other operation is handled by the welcome view itself, but only when the
                    // caller really is the welcome view. From another view it is dropped.
                    if ((webView is DALMEVIA.PCSuit.View.Welcome.WelcomeView))
                    {
                        ((DALMEVIA.PCSuit.View.Welcome.WelcomeView)webView).ProcessRequest(operation, arg);
                    }
                    break;
            }
        }

        /// <summary>
        /// 处理联系人界面回调请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="loadSMSView">模块切换事件句柄，用于加载相应页面</param>
        ///
        private void ProcessContactView(string operation, string arg, LoadViewHandle loadSMSView)
        {
            switch (operation)
            {
                case "loadsmsview":
                    // SMS opens only when the connected status is none of Blue, Wp or Android; for
                    // those three the request is ignored.
                    DeviceConnectionStatus state = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                    if (state != DeviceConnectionStatus.Blue && state != DeviceConnectionStatus.Wp && state != DeviceConnectionStatus.Android)
                    {
                        loadSMSView();
                    }
                   
                    break;
                default:
                     // Every other operation goes to the shared contact view. This assumes it has
                     // been created.
                     DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessRequest(operation, arg);
                     break;
            }
        }

        /// <summary>
        /// 处理视频管理界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        ///
        private void ProcessVideoMainView(string operation, string arg)
        {
           DALMEVIA.PCSuit.ViewFactory.VideoView.ProcessRequest(operation, arg);
        }

        /// <summary>
        /// 处理电子书管理界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        ///
        private void ProcessEBookView(string operation, string arg)
        {
            DALMEVIA.PCSuit.ViewFactory.EBookView.ProcessRequest(operation, arg);
        }

        /// <summary>
        /// 处理照片管理界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        ///
        private void ProcessPhotoView(string operation, string arg)
        {
            // The log entry is written before the photo view handles the request, so it is
            // recorded even if that request later throws.
            WriteExternalCallLog(operation);
            DALMEVIA.PCSuit.ViewFactory.PhotoView.ProcessRequest(operation, arg);
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>   Writes an external call log. </summary>
        ///
        /// <param name="operation">  The operation. </param>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        private void WriteExternalCallLog(string operation)
        {
            // Four photo operations are logged: exportfile and exportfiles as an export,
            // importfiles and importfolder as an import. Any other operation writes nothing.
            if (operation == "exportfile" || operation == "exportfiles")
            {
                ExternalCallLog log = new ExternalCallLog("photo", "export");
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
            }
            if (operation == "importfiles" || operation == "importfolder")
            {
                ExternalCallLog log = new ExternalCallLog("photo", "import");
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
            }
        }

        /// <summary>
        /// 处理短信主界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="webView">webView引用</param>
        /// <param name="hideWebView">当前隐藏的WebView引用</param>
        /// <param name="loadContactView">加载联系人界面回调处理</param>
        ///
        private void ProcessSMSListView(string operation, string arg, WebView webView, WebView hideWebView, LoadViewHandle loadContactView)
        {
            // Contact requests are acted on only when the caller is the SMS list view. From any
            // other view, only the two contact-search operations are forwarded.
            if (webView is DALMEVIA.PCSuit.View.Sms.SMSListView)
            {
                switch (operation)
                {
                    case "addcontact":
                        // An empty contact argument ends the handler with no screen loaded.
                        if (string.IsNullOrEmpty(arg))
                        {
                            return;
                        }
                        if (DALMEVIA.PCSuit.ViewFactory.ContactView!=null)
                        {
                            // With a contact view present, three steps run in order: the request
                            // is stored on it, the contact screen is loaded, and the stored
                            // request is then processed.
                            DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSRequest(webView, "addcontacteditor", arg);
                            loadContactView();
                            DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSResponse();
                        }
                        else
                        {
                            // With no contact view yet, it is loaded first and the request is
                            // queued on the new view, which applies it once its contacts load.
                            loadContactView();
                            // The view is checked again because loadContactView may still leave
                            // ViewFactory.ContactView null.
                            if (DALMEVIA.PCSuit.ViewFactory.ContactView != null)
                            {
                                DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSRequest(webView, "addcontacteditor", arg);
                            }
                        }
                        break;
                    case "showcontact":
                        // Same flow as addcontact, but the stored request is showcontacteditor
                        // instead of addcontacteditor.
                        if (string.IsNullOrEmpty(arg))
                        {
                            return;
                        }
                        if (DALMEVIA.PCSuit.ViewFactory.ContactView!=null)
                        {
                            DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSRequest(webView, "showcontacteditor", arg);
                            loadContactView();
                            DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSResponse();
                        }
                        else
                        {
                            loadContactView();
                            if (DALMEVIA.PCSuit.ViewFactory.ContactView != null)
                            {
                                DALMEVIA.PCSuit.ViewFactory.ContactView.ProcessSMSRequest(webView, "showcontacteditor", arg);
                            }
                        }
                        break;
                    default:
                        // Other operations go to the shared SMS list view in ViewFactory, not to
                        // the webView instance passed in.
                        DALMEVIA.PCSuit.ViewFactory.SMSListView.ProcessRequest(operation, arg);
                        break;

                }
            }
            else
            {
                // Outside the SMS list view, contact searches still reach the shared SMS list
                // view; every other operation is ignored.
                if (operation == "selectorcontactsearch" || operation == "sendercontactsearch")
                {
                    DALMEVIA.PCSuit.ViewFactory.SMSListView.SearchContact(operation, arg);
                }
            }
        }

        /// <summary>
        /// 处理[短信箱-新建消息]业务流
        /// <para>负责解析运行于WebBrowser里的UI脚本功能</para>
        /// </summary>
        /// <param name="operation">来自webpage的指令。如"do_sendsms"，"do_cancel"</param>
        /// <param name="arg">指令参数，如需要发送短信的号码</param>
        /// <param name="mf">父窗口Mainform，主要用到了其Invoke功能</param>
        /// <param name="newsmsview">newsmsview.htm所编译的WebView</param>
        /// <param name="loadSMSView">从newsmsview.htm返回smslisteview.htm的回调事件句柄</param>
        /// <param name="loadTaskStatusView">从newsmsview.htm进对TaskStatusView.htm回调事件句柄</param>
        /// 
        private void ProcessNewSmsView(string operation, string arg, MainForm mf, WebView newsmsview, LoadViewHandle loadSMSView, LoadViewHandle loadTaskStatusView)
        {
            //如果是短信箱视图
            if (newsmsview is DALMEVIA.PCSuit.View.Sms.SMSListView)
            {
                // Operations are acted on only when the calling view is the SMS list view;
                // otherwise the call does nothing.
                switch (operation)
                {
                    //发送短信
                    case "do_sendsms":
                    case "sendmessage":
                        // An arg of exactly "#" stops the send. A message box shows the
                        // NumbersToSent text and nothing is sent.
                        if (arg == "#")
                        {
                            MessageBox.Show(ResourcesMainform.NumbersToSent);
                            return;
                        }
                        
                        try
                        {
                            ((DALMEVIA.PCSuit.View.Sms.SMSListView)newsmsview).SendSmsInterceptor(arg);
                        }
                        catch (CoreUtils.Network.TCP.ConnectionException)   //连接异常断开
                        {
                            // A lost connection stops adapter networking and clears cached device
                            // info through OnConnectionException, then loads the task-status view.
                            OnConnectionException(loadTaskStatusView);
                        }
                        catch (System.Exception ex)
                        {
                            // Any other send failure is shown as a notification: the SendFailed
                            // text followed by the exception message.
                            mf.ShowNotificationIcon(ResourcesMainform.SendFailed + ex.Message);
                        }
                        break;

                    //发送短信界面点击返回按钮
                    case "do_Cancel":
                        // Loads the SMS list view. The match is case-sensitive, so only the exact
                        // string "do_Cancel" reaches it.
                        loadSMSView();
                        break;
                }

            }

        }

        /// <summary>
        /// 处理音乐管理界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="webView">webView引用</param>
        ///
        private void ProcessMusicView(string operation, string arg, WebView webView)
        {
            // Music requests go to the calling view when it is a music view. Otherwise they go to
            // the shared music view if one exists; with neither, only a trace line is written.
            if (webView is DALMEVIA.PCSuit.View.Music.MusicView)
            {
                ((DALMEVIA.PCSuit.View.Music.MusicView)webView).ProcessMusicRequest(operation, arg);
            }
            else
            {
                //防止由Music界面回到Welcome界面，看到"拖拽至下方区域传输至手机"部分
                if (DALMEVIA.PCSuit.ViewFactory.MusicView!=null)
                {
                    DALMEVIA.PCSuit.ViewFactory.MusicView.ProcessMusicRequest(operation, arg);
                }
                else
                {
                    CoreUtils.Common.LogEx.TRACE("[Form]", "current web View is not music View and music View is null");
                }
                
            }
        }

        /// <summary>
        /// 处理备份界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="bf">Backup窗口</param>
        /// <param name="loadWelcomeViewEvent">加载欢迎界面回调处理</param>
        ///
        private void ProcessBackUpView(string operation, string arg, BackupForm bf, LoadWelcomeViewHandle loadWelcomeViewEvent)
        {
            // For a null or disposed backup form, every backup operation does nothing.
            if (bf != null && !bf.IsDisposed)
            {
                if (operation == "do_donebackup")
                {
                    // The form is cleared, closed and disposed before the welcome view loads.
                    // Later calls passing this form then stop at the IsDisposed check.
                    bf.clear();
                    bf.Close();
                    bf.Dispose();

                    //备份完成把IMEI添加到备份设备的列表里面
                    DALMEVIA.PCSuit.DeviceSystemInfo mInfo =
                        DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();

                    // The backed-up IMEIs are kept in user settings as a JSON array of strings.
                    // With ["A"] stored and a device IMEI of "B", the saved value becomes
                    // ["A","B"]; a repeat of "A" writes nothing.
                    if (mInfo != null && mInfo.imei!=null)
                    {
                        string imei = mInfo.imei;
                        List<string> ImeiList = null; 
                        string value = CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.Backup_IMEI);
                        if (value != null)   //读取值后存入列表
                        {
                            ImeiList = JsonConvert.DeserializeObject<List<string>>(value);
                        }
                        else   //无中间列表
                        {
                            ImeiList = new List<string>();
                        }

                        // The null check covers a stored value that deserializes to null, such as
                        // the JSON literal null; in that case nothing is saved.
                        if (ImeiList != null && !ImeiList.Contains(imei))   //list列表中不包含IMEI号
                        {
                            ImeiList.Add(imei);    //添加IMEI元素
                            //存入列表
                            CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Backup_IMEI, JsonConvert.SerializeObject(ImeiList));
                        }
                    }

                    // After a successful backup, the welcome view opens on its grid tab.
                    loadWelcomeViewEvent((int)DALMEVIA.PCSuit.View.Welcome.WelcomeViewTabType.GridView);
                    return;
                }
                else if (operation == "do_failedbackup")
                {
                    bf.clear();
                    bf.Close();
                    bf.Dispose();
                    // After a failure the user goes back to the welcome grid.
                    loadWelcomeViewEvent((int)DALMEVIA.PCSuit.View.Welcome.WelcomeViewTabType.GridView);
                    return;
                }
                else if (operation == "do_cancel")
                {
                    // Cancel disposes the form without loading any view.
                    bf.clear();
                    bf.Close();
                    bf.Dispose();
                    return;
                }
               
                // Every other operation is handed to the backup form itself.
                bf.ExternalCall(operation, arg);
            }
        }


        /// <summary>
        /// 处理还原界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="rf">还原窗体</param>
        /// <param name="loadWelcomeViewEvent">加载欢迎界面回调处理</param>
        ///
        private void ProcessRestoreView(string operation, string arg, RestoreForm rf, LoadWelcomeViewHandle loadWelcomeViewEvent)
        {
            if (rf != null && !rf.IsDisposed)
            {
                // Success and failure end the same way, in this order: the form is torn down and
                // the welcome grid loads. The adapter watcher then refreshes, and a restart prompt
                // appears if IsRestoreSetting is true.
                if (operation == "do_restoredone" || operation == "do_failedrestore")
                {
                    rf.clear();
                    rf.Close();
                    rf.Dispose();
                    loadWelcomeViewEvent((int)DALMEVIA.PCSuit.View.Welcome.WelcomeViewTabType.GridView);

                    // 某张备份目录发生变化时刷新相应视图
                    AdapterWatcher.GetInstance().Refresh();

                    // 还原设置完成后提示更新
                    if (DALMEVIA.PCSuit.View.BackupRestore.RestoreView.IsRestoreSetting == true)
                    {
                        MessageBox.Show(ResourcesRestore.Settings_Restored_Need_Restart_Text, ResourcesRestore.Settings_Restored_Need_Restart_Caption_Text);
                    }
                    return;
                }
                else if (operation == "do_cancel")
                {
                    // Cancel disposes the restore form without loading any view or refreshing the
                    // watcher.
                    rf.clear();
                    rf.Close();
                    rf.Dispose();
                    return;
                }
                // Every other operation is handed to the restore form itself.
                rf.ExternalCall(operation, arg);
            }
        }

        /// <summary>
        /// 处理应用管理界面请求处理
        /// </summary>
        /// <param name="operation">操作类型</param>
        /// <param name="arg">参数</param>
        /// <param name="webView">webView引用</param>
        /// <param name="loadSMSView">加载短信界面回调处理</param>
        ///
        private void ProcessAppView(string operation, string arg, WebView webView, LoadViewHandle loadSMSView)
        {
            // From the app management view, appsendsms opens SMS, and every other operation goes
            // back to that view. From the welcome view, any operation becomes the fixed
            // appdownloadnecessaryrecommend request with the same arg.
            if ((webView is DALMEVIA.PCSuit.AppManagementView))
            {
                switch (operation)
                {
                    case "appsendsms":
                        DeviceConnectionStatus state = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                        // Uses the same device-status filter as the contact view: Blue, Wp and
                        // Android connections never open SMS.
                        if (state != DeviceConnectionStatus.Blue && state != DeviceConnectionStatus.Wp && state != DeviceConnectionStatus.Android)
                        {
                            // The SMS list is loaded first, then given the app view's request,
                            // then told to handle it. SMSListView is read from ViewFactory only
                            // after loading.
                            loadSMSView();
                            DALMEVIA.PCSuit.ViewFactory.SMSListView.SetAppRequest(webView, operation, arg);
                            DALMEVIA.PCSuit.ViewFactory.SMSListView.HandleAppRequest();
                        }
              
                        break;
                    default:
                        ((DALMEVIA.PCSuit.AppManagementView)webView).ProcessRequest(operation, arg);
                        break;
                }
            }
            else if (webView is DALMEVIA.PCSuit.View.Welcome.WelcomeView)
            {
                webView.ProcessRequest("appdownloadnecessaryrecommend", arg);
            }
        }
        #endregion

        #region 统一的一些处理

        /// <summary>
        /// 处理有连接异常时的情况
        /// </summary>
        /// <param name="loadView">重新加载欢迎界面</param>
        ///
        private void OnConnectionException(LoadViewHandle loadView)
        {
            // Runs when sending an SMS raises a connection exception. Adapter networking is
            // stopped and cached device system info cleared before the given view loads.
            DALMEVIA.PCSuit.AdapterWatcher.GetInstance().StopAdapterNetwork();
            DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
            loadView();
        }

        #endregion

        #endregion
    }
}
