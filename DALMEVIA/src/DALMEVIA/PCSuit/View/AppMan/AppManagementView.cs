/*
 * Runs the app management web page. Each page request reaches ProcessRequest as an action name
 * plus JSON and is routed to a handler for the phone app list, installs, downloads, uninstalls,
 * the market, comments, export or search. Every answer goes back through ProcessResponse, which
 * serializes it and passes it to the main form only once the page is ready. Phone lists, market
 * calls and connection-driven loads run on thread-pool threads, so answers can come from
 * background threads. DoSwitchMode tells the page the connection state and loads the app list when
 * connected. One shared ExportTask tracks an export batch across the folder callback, the task
 * events and the cancel request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CoreUtils.Common;
using CoreUtils.Cloud;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Apps;
using PhoneSystem;
using AppInstallation;
using static DALMEVIA.PCSuit.MainForm;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The app management page (Application\application.html, page ids "application" and
    /// "appslist"; op names in Apps/AppActions.cs). The phone's app lists come from
    /// ProgramAdapter, installs and downloads go through AppInstallCoordinator, uninstalls through
    /// the system adapter, and the market pages are asked of the market API (market.PCMarket).
    /// Answers reach the page as responses named after the request.
    /// </summary>
    public class AppManagementView : WebView
    {
        private event MessageEventHandler EventHandler;
        /// <summary>
        /// Shared connection status; RetrieveData and DeviceStatusChanged read it to choose the
        /// mode the page shows.
        /// </summary>
        private readonly CacheMultiDeviceStatus mDeviceStatus = CacheMultiDeviceStatus.GetInstance();

        /// <summary>
        /// Set by the welcome page's "switchtoappslocal": the view opens on the local apps.
        /// </summary>
        private bool mIsFromWelcome;
        /// <summary>
        /// The welcome page's argument, handed back unchanged with the "switchtoappslocal"
        /// response.
        /// </summary>
        private string mWelcomeArg;

        public AppManagementView(Panel f, MessageHandler h, JSExternalCall j, string p) : base(f, h, j, p)
        {
        }

        public AppManagementView(Panel f, MessageHandler h, JSExternalCall j, string p, bool retrieveDataNeeded) : base(f, h, j, p, retrieveDataNeeded)
        {
        }

        /// <summary>
        /// Clears any earlier subscriber first, so only the latest handler stays attached.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        public override void RetrieveData()
        {
            // Order matters: the default response goes first, then the mode switch, which may
            // queue a list load, then the welcome jump. If the page is not ready yet, the default
            // response is only traced.
            ProcessResponse(Response.CreateNormalResponse(AppActions.APP_LOAD_DEFAULT, null));
            SwitchMode(mDeviceStatus.GetConnectedStatus());
            if (mIsFromWelcome)
            {
                // ChangeAppNodeInSwitch does nothing before the page is ready, so the welcome flag
                // stays set until a later call succeeds.
                ChangeAppNodeInSwitch();
            }
        }

        public override void SynchronizeData()
        {
            // Runs off the UI thread with refresh set, so the first list is re-synced rather than
            // read as it stands.
            ThreadPool.QueueUserWorkItem(delegate { GetAppList(AppActions.APP_REFRESH, true); });
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            try
            {
                // A bad web path throws while the Uri is built; the global handler takes it and
                // the browser keeps its old page.
                mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Application\application.html"));
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        public override void Refresh()
        {
        }

        /// <summary>
        /// The apps page stays loaded across a reconnect or disconnect; DoSwitchMode tells it the
        /// new state.
        /// </summary>
        public override void Disconnect()
        {
        }

        public void CallJS(string method, string arg)
        {
            // Wraps the single argument in an array for the base CallJS.
            CallJS(method, new string[] { arg });
        }

        public override void ProcessResponse(Response response)
        {
            // Without a handler, or before the page is ready, the response is traced and dropped;
            // nothing is queued for later.
            if (EventHandler != null && mPageReady)
            {
                NotifyMainForm(this, EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else
            {
                LogEx.TRACE("[APP]", "Page Not Ready" + JsonConvert.SerializeObject(response));
            }
        }

        public override void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                // Init and data callback read the lists as they are; only refresh re-syncs them.
                case AppActions.APP_INIT:
                case AppActions.APP_DATA_CALLBACK:
                    GetAppList(action, false);
                    break;
                case AppActions.APP_REFRESH:
                    GetAppList(action, true);
                    break;
                case AppActions.APP_TAB_SWITCH:
                // These two actions echo the page's own content back under the same name.
                case AppActions.APP_UPGRADE_OMIT:
                    ProcessResponse(Response.CreateNormalResponse(action, Response.ToContent(json)));
                    break;
                case AppActions.APP_INSTALL:
                // Import and install share one path: an empty path list opens a file picker
                // instead.
                case AppActions.APP_IMPORT:
                    InstallApks(json);
                    break;
                case AppActions.APP_DOWNLOAD:
                case AppActions.APP_DOWNLOAD_INSTALL:
                    DownloadApps(json, AppMarketDownloadLog.SourceType.OTHER);
                    break;
                case AppActions.APP_DOWNLOAD_ITEM_RECOMMEND:
                case AppActions.APP_DOWNLOAD_USER_RECOMMEND:
                case AppActions.APP_DOWNLOAD_WELCOME_RECOMMEND:
                    DownloadApps(json, AppMarketDownloadLog.SourceType.RECOMMEND);
                    break;
                case AppActions.APP_UNINSTALL:
                case AppActions.APP_UNINSTALL_WIFI:
                    UninstallApps(action, json);
                    break;
                case AppActions.APP_UNINSTALL_SYSAPP:
                    UninstallSystemApps(action, json);
                    break;
                case AppActions.APP_MARKET_SWITCH:
                    // The page's JSON is ignored here; the category list is always requested.
                    CallMarket(action, "{\"type\":\"categories\"}");
                    break;
                case AppActions.APP_MARKET_CATEGORY:
                    // MarketParam adds the call type to the page's request, for example {"id":5}
                    // becomes {"id":5,"type":"list"}.
                    CallMarket(action, MarketParam("list", json));
                    break;
                case AppActions.APP_SERACH:
                    CallMarket(action, MarketParam("search", json));
                    break;
                case AppActions.APP_ITEM_RECOMMEND:
                    CallMarket(action, MarketParam("detail", json));
                    break;
                case AppActions.APP_USER_RECOMMEND:
                    CallMarket(action, MarketParam("recommend", json));
                    break;
                case AppActions.APP_DATA_COMMENT_CALLBACK:
                    UserComment(action, json);
                    break;
                case AppActions.APP_STOREAGE:
                    // The answer is the free SD card size as reported by ViewUtils, not wrapped in
                    // an object.
                    ProcessResponse(Response.CreateNormalResponse(action, ViewUtils.GetSDCardAvaibableSize()));
                    break;
                case AppActions.APP_EXPORT:
                    ExportApps(json);
                    break;
                case AppActions.APP_EXPORT_CANCEL:
                    CancelExport();
                    break;
                default:
                    LogEx.TRACE("[APP]", "unhandled app request " + action);
                    break;
            }
        }

        /// <summary>
        /// Called by the settings form when the download folder or auto-install setting changed.
        /// </summary>
        public void DeviceStatusChanged()
        {
            SwitchMode(mDeviceStatus.GetConnectedStatus());
        }

        /// <summary>
        /// The welcome page asked for the local apps ("switchtoappslocal").
        /// </summary>
        public void SetIsFromWelcome(WebView from, string operation, string arg)
        {
            // A call from any other view sets the flag to false but still stores the argument.
            mIsFromWelcome = from is DALMEVIA.PCSuit.View.Welcome.WelcomeView;
            mWelcomeArg = arg;
        }

        /// <summary>
        /// Shows the local app list node; before the page is ready it is done once it is.
        /// </summary>
        public void ChangeAppNodeInSwitch()
        {
            if (mPageReady && mIsFromWelcome)
            {
                // The flag is cleared before the response is sent, so the jump to the local list
                // happens once.
                mIsFromWelcome = false;
                ProcessResponse(Response.CreateNormalResponse("switchtoappslocal", Response.ToContent(mWelcomeArg)));
            }
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            // Every status other than Connected, mass storage included, is sent to the page as not
            // connected.
            bool connected = mode == DeviceConnectionStatus.Connected;
            ProcessResponse(Response.CreateNormalResponse("switchmode", new { connected = connected }));
            if (connected)
            {
                // The list load runs on a pool thread, so its answer arrives after the
                // "switchmode" response.
                ThreadPool.QueueUserWorkItem(delegate { GetAppList(AppActions.APP_INIT, false); });
            }
        }

        #region phone apps
        /// <summary>
        /// User apps, then system apps, answered under the request's name.
        /// </summary>
        private void GetAppList(string action, bool refresh)
        {
            ProgramAdapter adapter = ProgramAdapter.GetInstance();
            // If the adapter cannot start, the page gets an error under the request's own action
            // name.
            if (!adapter.Init())
            {
                ProcessResponse(Response.CreateErrorResponse(action, "no connection"));
                return;
            }
            // The same callback serves both list requests, so the page can receive two answers
            // under one action, one per list.
            GetAppListCallbackEx callback = delegate(string error, AppsInfo apps)
            {
                if (error != null)
                {
                    ProcessResponse(Response.CreateErrorResponse(action, error));
                }
                else
                {
                    // Each successful answer restarts the search engine from the cached app items,
                    // so DoSearchCore searches the current apps.
                    DALMEVIA.PCSuit.View.Search.Facade.StartAppEngine(CacheAppsSyn.GetInstance().GetAppItems());
                    ProcessResponse(Response.CreateNormalResponse(action, apps));
                }
            };
            bool sent = refresh ? adapter.SyncAppList(callback) : adapter.GetAppList(false, callback);
            // The second request is made first in this expression, so it is sent even when the
            // first one failed. Either failure gives "request not sent".
            sent = adapter.GetAppList(true, callback) && sent;
            if (!sent)
            {
                ProcessResponse(Response.CreateErrorResponse(action, "request not sent"));
            }
        }

        private void InstallApks(string json)
        {
            // ReadList accepts one string, an array of strings, or objects carrying "path".
            List<string> paths = ReadList(json, "path");
            if (paths.Count == 0)
            {
                FENVILIADialog.SelectMultiFiles("APK (*.apk)|*.apk", null, delegate(bool ok, string[] files, string file)
                {
                    // A cancelled picker or a null file list does nothing and sends no answer.
                    if (ok && files != null)
                    {
                        InstallApkFiles(new List<string>(files));
                    }
                });
                return;
            }
            InstallApkFiles(paths);
        }

        private void InstallApkFiles(List<string> paths)
        {
            foreach (string path in paths)
            {
                // Each file is handed to the shared install coordinator separately; its progress
                // does not come back through this view.
                AppInstallCoordinator.GetInstance().InstallApkFile(path, true, false, 0, false, true);
            }
        }

        private void DownloadApps(string json, AppMarketDownloadLog.SourceType source)
        {
            JToken token = Response.ToContent(json) as JToken;
            // A single object is treated as a one-item list. Content that is not a JToken becomes
            // a list holding one null, which the loop skips.
            IEnumerable<JToken> items = token is JArray ? (IEnumerable<JToken>)token : new JToken[] { token };
            foreach (JToken item in items)
            {
                if (item == null || item.Type != JTokenType.Object)
                {
                    continue;
                }
                // The URL comes from "downloadUrl", else "url"; the name from "name", else
                // "title". Items without a URL are skipped without any answer.
                string url = (string)(item["downloadUrl"] ?? item["url"]);
                string name = (string)(item["name"] ?? item["title"]);
                if (!string.IsNullOrEmpty(url))
                {
                    AppInstallCoordinator.GetInstance().DownloadApp(url, name, true, source);
                }
            }
        }

        private void UninstallApps(string action, string json)
        {
            List<string> packages = ReadList(json, "packageName");
            foreach (string package in packages)
            {
                // Uninstalls run one after another on the calling thread. Each failure sends an
                // error naming that package.
                bool ok = PhoneSystem.SystemAdapter.GetInstance().UninstallApk(package);
                if (!ok)
                {
                    ProcessResponse(Response.CreateErrorResponse(action, package));
                }
            }
            // After the loop the normal answer carries the whole requested list, and the user app
            // cache is cleared so the next load rereads the phone.
            if (packages.Count > 0)
            {
                CacheAppsSyn.GetInstance().ClearUserApps();
                ProcessResponse(Response.CreateNormalResponse(action, packages));
            }
        }

        private void UninstallSystemApps(string action, string json)
        {
            Dictionary<string, string> apps = new Dictionary<string, string>();
            JArray list = Response.ToContent(json) as JArray;
            if (list != null)
            {
                foreach (JToken item in list)
                {
                    string package = (string)item["packageName"];
                    if (!string.IsNullOrEmpty(package))
                    {
                        // Keyed by package, so a repeated package keeps its last entry. The value
                        // is "dataDir", else "path", and may be null.
                        apps[package] = (string)item["dataDir"] ?? (string)item["path"];
                    }
                }
            }
            if (apps.Count == 0)
            {
                // An empty or unparsable list returns without any answer to the page.
                return;
            }
            bool sent = PhoneSystem.SystemAdapter.GetInstance().UninstallSystemApks(apps, delegate(UninstallSysAppInfo info)
            {
                // The whole app cache is cleared before the result is passed on, because system
                // apps changed.
                CacheAppsSyn.GetInstance().ClearCache();
                ProcessResponse(Response.CreateNormalResponse(action, info));
            });
            if (!sent)
            {
                ProcessResponse(Response.CreateErrorResponse(action, "request not sent"));
            }
        }
        #endregion

        /// <summary>
        /// The user's comment on a market app: a comment sent with text or a like is kept for the
        /// signed-in user; the answer is the kept comment for the package.
        /// </summary>
        private void UserComment(string action, string json)
        {
            // Empty JSON or a comment without a package name returns silently.
            SavedCommentData comment = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<SavedCommentData>(json);
            if (comment == null || string.IsNullOrEmpty(comment.packageName))
            {
                return;
            }
            // A comment is saved only when it has a like value or text. The answer is the stored
            // comment either way.
            if (comment.enjoy != null || !string.IsNullOrEmpty(comment.content))
            {
                DALMEVIA.PCSuit.Model.App.AppMarketHelper.SaveUserComment(comment);
            }
            ProcessResponse(Response.CreateNormalResponse(action, DALMEVIA.PCSuit.Model.App.AppMarketHelper.GetUserComment(comment.packageName)));
        }

        #region market
        /// <summary>
        /// The page's request with the market call type added.
        /// </summary>
        private static string MarketParam(string type, string json)
        {
            JObject param = Response.ToContent(json) as JObject ?? new JObject();
            // When the content is a plain value rather than an object, the raw JSON text becomes
            // the keyword. The type set next overwrites any type the page sent.
            if (param["keyword"] == null && Response.ToContent(json) is JValue)
            {
                param["keyword"] = json;
            }
            param["type"] = type;
            return param.ToString(Formatting.None);
        }

        private void CallMarket(string action, string param)
        {
            // The market call blocks on the network, so it runs on a pool thread and answers from
            // there.
            ThreadPool.QueueUserWorkItem(delegate
            {
                CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_PCMARKET, false, param);
                if (CloudApi.ApiSuccess(data))
                {
                    ProcessResponse(Response.CreateNormalResponse(action, data.data));
                }
                else
                {
                    // A null result is reported as "network"; otherwise the server's message is
                    // passed on.
                    ProcessResponse(Response.CreateErrorResponse(action, data == null ? "network" : data.msg));
                }
            });
        }
        #endregion

        #region export and search
        /// <summary>
        /// One tracker for the current export batch. A new export clears it, so events from earlier
        /// tasks are ignored.
        /// </summary>
        private readonly DALMEVIA.PCSuit.View.Photo.ExportTask mCurrentExportTask = new DALMEVIA.PCSuit.View.Photo.ExportTask();

        /// <summary>
        /// The page's apps ([{"packageName","sourcePath"}]) are pulled from the phone into a folder
        /// the user picks, each as "app name.apk"; the progress is answered as appexport.
        /// </summary>
        private void ExportApps(string json)
        {
            JArray list = Response.ToContent(json) as JArray;
            // An empty or missing list does nothing. The list is passed through as the dialog's
            // state to SelectExportAppsFolderCallback.
            if (list != null && list.Count > 0)
            {
                string folderPath = CommonUtil.GetCommonImportExportFolderPath();
                // The saved import/export folder is the starting point; when it is unset, My
                // Documents is used.
                folderPath = string.IsNullOrEmpty(folderPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : folderPath;
                FENVILIADialog.SelectWritableFolder(folderPath, list, SelectExportAppsFolderCallback);
            }
        }

        private void SelectExportAppsFolderCallback(bool result, string folderPath, object parameter)
        {
            if (!result)
            {
                // A false result means the folder was not writable, and the page gets the
                // unauthorized message.
                ProcessResponse(Response.CreateErrorResponse(AppActions.APP_EXPORT, DALMEVIA.PCSuit.Properties.Resources.Failed_UnauthorizedException));
                return;
            }
            if (string.IsNullOrEmpty(folderPath))
            {
                // An empty folder is treated as a cancel: no answer is sent and nothing is queued.
                return;
            }
            // The chosen folder becomes the default for the next import or export.
            UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, folderPath);
            mCurrentExportTask.Clear();
            // Progress "0" is sent before any task is queued, so the page shows the batch even if
            // every item is skipped.
            ProcessResponse(Response.CreateProgressResponse(AppActions.APP_EXPORT, "0"));
            foreach (JToken item in (JArray)parameter)
            {
                string package = (string)item["packageName"];
                string sourcePath = (string)item["sourcePath"];
                if (string.IsNullOrEmpty(sourcePath))
                {
                    continue;
                }
                AppItemInfo app = CacheAppsSyn.GetInstance().GetAppInfoByPackage(package);
                // The file is named after the cached app name, falling back to the package name
                // when the app is not cached.
                string name = app != null && !string.IsNullOrEmpty(app.appName) ? app.appName : package;
                FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
                {
                    destPath = Path.Combine(folderPath, name + ".apk"),
                    localPath = sourcePath,
                    fileName = name,
                    transMode = FileTransferModels.FileTransferTask.Mode.GetFromPhone,
                    transType = FileTransferModels.FileTransferTask.Type.App
                });
                task.TaskFinishedEvent += ExportTaskFinished;
                task.TaskErrorEvent += ExportTaskError;
                int id = TaskManagement.AutoStartTaskManager.GetInstance().AddTask(task, true);
                // A task whose add returned -1 is not tracked, so progress counts only the tasks
                // that were queued.
                if (id != -1)
                {
                    mCurrentExportTask.Add(id);
                }
            }
        }

        private void ExportTaskFinished(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            // Events from tasks outside the current batch, for example after a cancel or an error
            // cleared it, are ignored.
            if (mCurrentExportTask.Exists(e.TaskID))
            {
                mCurrentExportTask.Finish(e.TaskID);
                ProcessResponse(Response.CreateProgressResponse(AppActions.APP_EXPORT, mCurrentExportTask.GetProgress().ToString()));
            }
        }

        private void ExportTaskError(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            FileTransferEvents.ResourceTaskEventArgs args = e.Args as FileTransferEvents.ResourceTaskEventArgs;
            // A user cancellation is not reported; any other error ends the batch.
            if (mCurrentExportTask.Exists(e.TaskID) && (args == null || args.statusCode != DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.FT_USER_CANCEL))
            {
                ProcessResponse(Response.CreateErrorResponse(AppActions.APP_EXPORT, args == null ? null : args.statusString));
                // Clearing the tracker after the first error makes later events from the same
                // batch be ignored.
                mCurrentExportTask.Clear();
            }
        }

        private void CancelExport()
        {
            // Only tasks the tracker reports as ready are removed from the task manager, in the
            // reverse of the order returned.
            List<int> readyTasks = mCurrentExportTask.GetReadyTasks();
            readyTasks.Reverse();
            foreach (int id in readyTasks)
            {
                TaskManagement.AutoStartTaskManager.GetInstance().Remove(id);
            }
            // The tracker is cleared, so finish or error events from tasks already running no
            // longer reach the page.
            mCurrentExportTask.Clear();
        }

        /// <summary>
        /// Page search box: the phone's apps whose names match, from the app search engine the app
        /// list loads; answered as search, a list of {appName, packageName}.
        /// </summary>
        public override void DoSearchCore(string key)
        {
            // Projections 4 and 16: each app gives name, name matches, package, null.
            SearchRequest request = new SearchRequest(key, SearchVertical.APP, 4 | 16, null);
            DALMEVIA.PCSuit.View.Search.Facade.Search(request);
            List<object> apps = new List<object>();
            if (request.response != null && request.response.results != null)
            {
                // Results are flat, four entries per app: the name at offset 0 and the package at
                // offset 2. Example: eight entries give apps at 0 and 4. A trailing group shorter
                // than three entries is dropped.
                for (int i = 0; i + 2 < request.response.results.Count; i += 4)
                {
                    apps.Add(new { appName = request.response.results[i], packageName = request.response.results[i + 2] });
                }
            }
            // An empty list is still sent, so the page clears its earlier results.
            ProcessResponse(Response.CreateNormalResponse("search", apps));
        }
        #endregion

        /// <summary>
        /// A list of strings, or of objects carrying the named field, or one such value.
        /// </summary>
        private static List<string> ReadList(string json, string field)
        {
            List<string> result = new List<string>();
            // Response.ToContent may return a JToken or plain text; plain text that is not empty
            // becomes a single item.
            object content = Response.ToContent(json);
            JToken token = content as JToken;
            if (token == null)
            {
                if (content is string && !string.IsNullOrEmpty((string)content))
                {
                    result.Add((string)content);
                }
                return result;
            }
            IEnumerable<JToken> items = token is JArray ? (IEnumerable<JToken>)token : new JToken[] { token };
            foreach (JToken item in items)
            {
                // Objects give the named field and strings give themselves; other types and empty
                // values are dropped. Example: [{"packageName":"a"},"b",3] with "packageName"
                // gives ["a","b"].
                string value = item.Type == JTokenType.Object ? (string)item[field] : (item.Type == JTokenType.String ? (string)item : null);
                if (!string.IsNullOrEmpty(value))
                {
                    result.Add(value);
                }
            }
            return result;
        }
    }
}
