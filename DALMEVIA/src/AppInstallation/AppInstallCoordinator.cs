/*
 * Installs APK files onto the connected device and downloads market apps so that they can be
 * installed once the download ends. HandleTaskStart, InstallApkFile and
 * DownloadApp/DownloadAppFromMarket are the entry points, and the route depends on the current
 * device. A WifiDevice gets a transfer task that pushes the file to the SD card and then calls
 * SystemAdapter.InstallApk. An AndroidDevice gets an AppInstallTask in the install manager. Any
 * other device gets a ConnectionCheckTask that feeds the same file back into InstallApkFile when
 * it finishes. When a market download reaches FINISHED, its file re-enters InstallApkFile with the
 * download id as networkId. Two hashtables map install ids and download ids in both directions, so
 * every callback reports under the download's task-view row. The single instance is created lazily
 * and shared, and ReleaseResources saves the reported-package list and shuts the queues down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CoreUtils.Common;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit;
using static DALMEVIA.PCSuit.TaskTypeID;
using DALMEVIA.PCSuit.Model;
using static DALMEVIA.PCSuit.Model.AppMarketUpgrade;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog.Data;
using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.Network.ConnectionService;
using ApkTaskLib;
using AppInstallErrorEvents;
using AppInstallEvents;
using AppInstallFinishEvents;
using AppInstallItems;
using ConnectionEvents;
using ConnectionTasks;
using ErrorEvents;
using FileTransferEvents;
using InstallItems;
using SerialTasks;
using DataType = DALMEVIA.PCSuit.UserLog.DataContentItem.DataType;
using PCSuit = DALMEVIA.PCSuit;
using Properties = DALMEVIA.PCSuit.Properties;
using PhoneSystem;
using FileTransferResult;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;
using DALMEVIA.PCSuit.View.TaskViewer;

namespace AppInstallation
{
    /// <summary>
    /// Holds all queues, id maps and listener lists for the process. It is reached only through
    /// GetInstance, because the constructor is private and subscribes to the install manager and
    /// the download manager.
    /// </summary>
    internal class AppInstallCoordinator
    {
        /// <summary>
        /// Prefix passed to every LogEx call in this class, so all install and download traces can
        /// be filtered by one tag.
        /// </summary>
        private const string LOG_MODULE = "[APP]";

        /// <summary>
        /// Backing delegate for InstallProgress. Transfer and install callbacks raise it with size,
        /// transferedbytes and itemname. The finish and error handlers also fill index, count and
        /// precent from a task manager. InstallApkFile raises it with count 0, index 0 and precent
        /// 100 when the path is missing, so a listener can close its progress display.
        /// </summary>
        private event EventHandler<FileTransferProgress.TransferProgressEventArgs> InstallProgressEvent;

        /// <summary>
        /// Explicit add and remove accessors forward to the private event. Outside code can
        /// subscribe and unsubscribe, and only this class can raise the event.
        /// </summary>
        public event EventHandler<FileTransferProgress.TransferProgressEventArgs> InstallProgress
        {
            add
            {
                InstallProgressEvent += value;
            }
            remove
            {
                InstallProgressEvent -= value;
            }
        }

        /// <summary>
        /// Backing delegate for InstallAppsState, which carries one result per task. isSuccess is
        /// true after a finished transfer or install. It is false, with errorString and sometimes
        /// errorCode and isNetworkDisconnect, for a missing file, an error callback or null event
        /// arguments.
        /// </summary>
        private event EventHandler<TransferResultEventArgs> InstallAppsStateEvent;

        /// <summary>
        /// Public face of the result event. Like InstallProgress, it forwards subscriptions to the
        /// private delegate so that only the handlers in this class can invoke it.
        /// </summary>
        public event EventHandler<TransferResultEventArgs> InstallAppsState
        {
            add
            {
                InstallAppsStateEvent += value;
            }
            remove
            {
                InstallAppsStateEvent -= value;
            }
        }

        /// <summary>
        /// Plain delegate, not an event, so callers attach through the two methods below. It is
        /// raised when InstallApkFile gets a missing path. It is also raised when the install
        /// manager finishes while no market download is in flight, and when a cancel empties
        /// mDownloadingMarketApp.
        /// </summary>
        private EventHandler<EventArgs> mInstallTaskFinished;

        /// <summary>
        /// Combines the handler into the delegate. Adding the same handler twice makes it run twice
        /// per notification.
        /// </summary>
        internal void AddInstallTaskFinishedListener(EventHandler<EventArgs> taskEvent)
        {
            mInstallTaskFinished += taskEvent;
        }
        /// <summary>
        /// Removes one occurrence of the handler. Removing a handler that was never added leaves
        /// the delegate unchanged.
        /// </summary>
        internal void RemoveInstallTaskFinishedListener(EventHandler<EventArgs> taskEvent)
        {
            mInstallTaskFinished -= taskEvent;
        }


        /// <summary>
        /// Package names already reported as AppInstallDetail. The constructor loads the list from
        /// mUploadAppsPath and ReleaseResources writes it back, so the check in ReportUploadedApp
        /// holds across runs and not only within one session.
        /// </summary>
        private List<string> mUploadedAppsList;
        /// <summary>
        /// Full path of the JSON cache file "LocalApps.cache" under the external cache folder. The
        /// constructor reads it and ReleaseResources writes it.
        /// </summary>
        private string mUploadAppsPath;
        /// <summary>
        /// Source of fallback names. DownloadAppFromMarket uses it when a download has no title, so
        /// the local file still gets a name.
        /// </summary>
        private Random mRandom;

        /// <summary>
        /// Queue of AppInstallTask items used for AndroidDevice installs. Its TasksFinished event
        /// drives OnInstallTasksFinished. Access to it is wrapped in lock(mInstallManager) in the
        /// add, start and cancel paths.
        /// </summary>
        private AutoStartTasks.AutoStartTaskManager mInstallManager = null;
        /// <summary>
        /// Static value set through CurrentPageDomain. It is copied into log.curPage only for
        /// downloads whose source is RECOMMEND.
        /// </summary>
        private static string mCurrentPageDomain = null;



        /// <summary>
        /// Queue of FileTransferTask items used when the current device is a WifiDevice. Each item
        /// pushes the APK to the SD card, and OnTransferFinished installs it.
        /// </summary>
        private TaskManagement.AutoStartTaskManager mTransferManager = null;

        /// <summary>
        /// Manager for market downloads. It is set up in the constructor with one automatic file
        /// and auto start. ReleaseResources sets it to null, and DownloadAppFromMarket returns
        /// early if it is null.
        /// </summary>
        private DALMEVIA.PCSuit.Downloading.DownloadManager mDownloadManager = null;
        /// <summary>
        /// Serial queue holding ConnectionCheckTask items for devices that are neither WifiDevice
        /// nor AndroidDevice. The INSTALL_UNKNOWNDEVICES branches of StartTask, ResumeTask and
        /// CancelTask use it.
        /// </summary>
        private SerialTaskManager mUnknowDeviceManager = null;

        /// <summary>
        /// Install or transfer task id mapped to a download id (networkId). Progress and error
        /// callbacks translate e.TaskID through it so that the row keyed by the download id is
        /// updated. The finish handlers and CancelTask remove the entry.
        /// </summary>
        private Hashtable mInstallIDMapDownloadID = null;
        /// <summary>
        /// Download id mapped to install or transfer task id. StartTask, ResumeTask and CancelTask
        /// receive the row id, which is the download id for INSTALL_FILE_SIGN rows, and use this
        /// map to reach the queued install task.
        /// </summary>
        private Hashtable mDownloadIDMapInstallID = null;
        /// <summary>
        /// Url (with the guid appended) mapped to the local .apk path for each download in flight.
        /// A second request for the same url is rejected. An empty table is the condition for
        /// raising mInstallTaskFinished.
        /// </summary>
        private Hashtable mDownloadingMarketApp = null;

        /// <summary>
        /// Download task id mapped to its AppMarketDownloadLog. The entry is added when the
        /// download is queued and started on STARTING. It is finished or stopped, sent through
        /// UserActionLog and removed on FINISHED, ERROR or STOPPED.
        /// </summary>
        private Hashtable mDownloadTaskMapDownloadingLog = null;

        /// <summary>
        /// Write-only setter. Each later RECOMMEND download records the value current at the time
        /// DownloadAppFromMarket runs.
        /// </summary>
        public static string CurrentPageDomain
        {
            set
            {
                mCurrentPageDomain = value;
            }
        }

        /// <summary>
        /// Starts a task from a task-view row's payload. Only INSTALL_FILE, INSTALL_FILE_SIGN and
        /// INSTALL_UNKNOWNDEVICES with a TaskContent payload are acted on, and any other
        /// combination does nothing. A LocalFile payload is installed directly. A MarketApp payload
        /// is downloaded again with source type RECOMMEND. Exceptions are logged and not rethrown.
        /// </summary>
        internal void HandleTaskStart(TasksType taskType, object data, bool isAutoInstall)
        {
            try
            {
                if (taskType == TasksType.INSTALL_FILE || taskType == TasksType.INSTALL_FILE_SIGN || taskType == TasksType.INSTALL_UNKNOWNDEVICES)
                {
                    if (data is TaskContent)
                    {
                        TaskContent mTaskContent = (TaskContent)data;
                        if (mTaskContent.type == TaskContent.Type.LocalFile)
                        {
                            LocalApp localApp = new LocalApp();
                            localApp.fullName = mTaskContent.path;
                            localApp.name = mTaskContent.title;
                            localApp.size = TypeConvert.SetBytesSizetoSizeString(mTaskContent.size);

                            // Arguments are isNetwork false, networkId -1, isReinstall true and
                            // isShowInTaskView true. The new row therefore takes the queue's own
                            // task id, and the signature check runs because the task is shown.
                            InstallApkFile(mTaskContent.path, isAutoInstall, false, -1, true, true);
                        }
                        else if (mTaskContent.type == TaskContent.Type.MarketApp)
                        {
                            // For a MarketApp payload the path field holds the download url, as
                            // DownloadAppFromMarket stored it. DownloadApp passes an empty
                            // cpageurl, so the log's sideNav becomes "".
                            DownloadApp(mTaskContent.path, mTaskContent.title, isAutoInstall, AppMarketDownloadLog.SourceType.RECOMMEND);


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lazy creation without a lock. The first caller runs the constructor, which subscribes to
        /// the install and download managers and reads the cache file, and later calls return the
        /// same object.
        /// </summary>
        public static AppInstallCoordinator GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new AppInstallCoordinator();
            }

            return mInstance;

        }

        private static AppInstallCoordinator mInstance = null;

        /// <summary>
        /// Order matters here. The install manager subscription comes first, then the cached
        /// package list is loaded. The hashtables are created before the download manager is built,
        /// and its state handler is attached last, because that handler reads
        /// mDownloadTaskMapDownloadingLog and mDownloadingMarketApp.
        /// </summary>
        private AppInstallCoordinator()
        {
            mRandom = new Random();

            mInstallManager = AutoStartTasks.AutoStartTaskManager.GetInstance();
            // Every TasksFinished from the install queue goes to OnInstallTasksFinished. That
            // handler forwards it to mInstallTaskFinished only when no market download is still
            // pending.
            mInstallManager.TasksFinished += new EventHandler<EventArgs>(OnInstallTasksFinished);
            mTransferManager = TaskManagement.AutoStartTaskManager.GetInstance();

            mUnknowDeviceManager = SerialTaskManager.GetInstance();

            // An empty list is the default, so a missing file or a read or parse failure leaves no
            // packages recorded. If the file holds JSON null, the deserializer returns null, which
            // is why ReportUploadedApp and ReleaseResources test the list for null.
            mUploadedAppsList = new List<string>();

            mUploadAppsPath = Path.Combine(Config.GetExternalCachePath(), "LocalApps.cache"); //path

            try
            {
                if (File.Exists(mUploadAppsPath))
                {
                    string fileContent = File.ReadAllText(mUploadAppsPath);
                    // The file is expected to contain a JSON array of package-name strings, as
                    // written by ReleaseResources.
                    mUploadedAppsList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(fileContent);
                }
            }
            catch (Exception ex)
            {
                // An exception here is raised before the assignment, so the empty default list
                // stays in place.
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }


            mInstallIDMapDownloadID = new Hashtable();
            mDownloadIDMapInstallID = new Hashtable();
            mDownloadingMarketApp = new Hashtable();

            mDownloadTaskMapDownloadingLog = new Hashtable();

            mDownloadManager = new DALMEVIA.PCSuit.Downloading.DownloadManager();
            mDownloadManager.AutoDownloadFileCount = 1;

            mDownloadManager.AutoStart = true;

            // The handler is attached after all maps exist. From this point, download state
            // changes for tasks added through DownloadAppFromMarket arrive at
            // OnDownloadStateChanged.
            mDownloadManager.DownloadStateChangeListener += new EventHandler<DALMEVIA.PCSuit.Downloading.DownloadStateArgs>(OnDownloadStateChanged);
        }

        /// <summary>
        /// Decides whether an install may proceed. The return value is the go-ahead, and isContinue
        /// tells whether the signatures matched. The check runs only when a current device and
        /// cached system info both exist. In that case apkInfo is created with the file MD5, the
        /// manifest package, the version and the title. When an installed app with the same package
        /// has a stored signature that differs from the APK's signature string, the user is asked.
        /// In all other cases, including exceptions, it returns true with isContinue true.
        /// </summary>
        private bool CheckApkSignature(string path, out bool isContinue, out string packageName, out string sourcePath, out SourceAppInfo apkInfo)
        {
            bool goOn = true;
            isContinue = true;
            packageName = null;
            sourcePath = null;
            apkInfo = null;

            try
            {
                DeviceSystemInfo systeminfo = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();

                if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice != null
                    && systeminfo != null)
                {
                    // apkInfo is created as soon as the device check passes. Callers can therefore
                    // receive a non-null apkInfo even when the manifest read fails, with only
                    // fileMd5 set.
                    apkInfo = new SourceAppInfo();
                    apkInfo.fileMd5 = TypeConvert.ComputeFileMd5(path);
                    if (ApkHelper.GetApkManifestInfo(path, out apkInfo.packageName, out apkInfo.versionCode, out apkInfo.title))
                    {
                        if (apkInfo.packageName != null)
                        {
                            // Looks up the app already on the device by package name in the cached
                            // app list. A package that is not installed yields null, and the
                            // signature comparison is then skipped.
                            AppItemInfo dbAppInfo = CacheAppsSyn.GetInstance().GetAppInfoByPackage(apkInfo.packageName);

                            apkInfo.cerStrMd5 = ApkHelper.GetSignatureString(path);

                            // The stored signature is upper-cased and compared with the APK's
                            // signature string as returned. A null stored signature counts as no
                            // conflict, and the install goes ahead without a prompt.
                            if (dbAppInfo != null
                                && dbAppInfo.signature != null
                                && dbAppInfo.signature.ToUpper() != apkInfo.cerStrMd5)
                            {
                                // A mismatch sets isContinue to false whatever the user chooses.
                                // The installed package name and source path are returned so that
                                // task_AdbInstall can pass them on as reInstallPackageName and
                                // reInstallPackageSourcePath.
                                isContinue = false;

                                packageName = dbAppInfo.packageName;
                                sourcePath = dbAppInfo.sourcePath;

                                // The confirm form is modal and TopMost. The calling thread waits
                                // here until the user closes it, and the form's IsContinue becomes
                                // the return value.
                                AppUpgradeConfirmForm appUpgradeForm = new AppUpgradeConfirmForm(Path.GetFileNameWithoutExtension(path), dbAppInfo.isSys, systeminfo.isRoot);
                                appUpgradeForm.TopMost = true;
                                appUpgradeForm.ShowDialog();
                                goOn = appUpgradeForm.IsContinue;

                                // If the user chose to omit future upgrade prompts, a JSON
                                // UpdateOmitUpgradeStateData with isAddOmit true and the package
                                // name is sent to the app view as an "appupgradeomit" request.
                                if (appUpgradeForm.IsAddtoOmit)
                                {
                                    DALMEVIA.PCSuit.UpdateOmitUpgradeStateData data = new DALMEVIA.PCSuit.UpdateOmitUpgradeStateData();
                                    data.isAddOmit = true;
                                    data.packageName = dbAppInfo.packageName;
                                    DALMEVIA.PCSuit.ViewFactory.AppView.ProcessRequest("appupgradeomit", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
            return goOn;
        }


        /// <summary>
        /// install to sdcard when adb connect
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isAutoInstall"></param>
        /// <param name="isNetwork"></param>
        public void InstallApkFile(string path, bool isAutoInstall, bool isNetwork, int networkId, bool isReinstall, bool isShowInTaskView)
        {
            // Validates the file, then routes it by device type. On a USB connection,
            // isAutoInstall is forced to false so that the task waits for a manual start. The
            // signature check runs only when the task is shown in the task view. If the user
            // declines, the row under networkId is closed with a cancel message. Two nested try
            // blocks keep any failure local: inner failures are logged as WARN and outer failures
            // as TRACE.
            try
            {
                string appName = null;
                string fileName = null;

                long size = 0;


                // A null or missing path queues nothing and adds no row. It notifies in a fixed
                // order: finished listeners first, then a 100 percent progress with count 0, then
                // a failed result with the message "File Path not existed...".
                if (path == null || !File.Exists(path))
                {
                    if (mInstallTaskFinished != null)
                    {
                        mInstallTaskFinished(this, new EventArgs());
                    }

                    if (InstallProgressEvent != null)
                    {
                        InstallProgressEvent(this, new FileTransferProgress.TransferProgressEventArgs { count = 0, index = 0, precent = 100 });
                    }

                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent(this, new TransferResultEventArgs { isSuccess = false, errorString = "File Path not existed..." });
                    }
                    return;
                }

                // appName is the file name without its extension, for example "Maps" for a path
                // ending in "Maps.apk", and fileName is "Maps.apk". The row title and the device
                // file name come from these two values.
                appName = Path.GetFileNameWithoutExtension(path);
                fileName = Path.GetFileName(path);
                FileInfo fi = new FileInfo(path);
                size = fi.Length;


                try
                {
                    DeviceConnectionStatus dcs = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                    // Only CONNECT_BY_USB changes anything here. A device connected that way gets
                    // isAutoInstall false, and every other status leaves the caller's value
                    // unchanged.
                    if (dcs != DeviceConnectionStatus.SDK_NOT_4_2_2)
                    {
                        if (dcs == DeviceConnectionStatus.CONNECT_BY_USB)
                        {
                            isAutoInstall = false;
                        }
                    }
                    bool goOn = true;
                    string ignorePackage = null;
                    string ignorePath = null;
                    SourceAppInfo apkInfo = null;
                    // Short-circuit: when isShowInTaskView is false, CheckApkSignature is not
                    // called, goOn stays true and apkInfo stays null. Hidden installs therefore
                    // never prompt and never carry apkInfo.
                    if (!isShowInTaskView
                        || CheckApkSignature(path, out goOn, out ignorePackage, out ignorePath, out apkInfo))
                    {
                        // When the manifest gave no title, the file name without extension is
                        // used, so later consumers of apkInfo always have a title once apkInfo
                        // exists.
                        if (apkInfo != null && apkInfo.title == null)
                        {
                            apkInfo.title = appName;
                        }
                        // WifiDevice is tested before AndroidDevice. Any other current device,
                        // including none, goes to task_iPhoneInstall, which waits for a connection
                        // and then calls InstallApkFile again.
                        if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice)
                        {
                            task_WifiInstall(appName, fileName, size, path, isAutoInstall, isReinstall, networkId, isNetwork, apkInfo, isShowInTaskView);
                        }
                        else if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is AndroidDevice)
                        {
                            // goOn here carries the signature-match flag from CheckApkSignature,
                            // not the user's answer. The answer was already used to decide whether
                            // to reach this branch at all.
                            task_AdbInstall(appName, size, path, isAutoInstall, isNetwork, networkId, isReinstall, goOn, ignorePackage, ignorePath, apkInfo, isShowInTaskView);
                        }
                        else
                        {
                            task_iPhoneInstall(appName, fileName, size, path, isAutoInstall, isNetwork, networkId, isReinstall);
                            return;
                        }
                    }
                    else
                    {
                        // The user declined the signature prompt. The row keyed by networkId is
                        // marked finished with the sign-cancel message, using type
                        // INSTALL_FILE_SIGN as for rows that began as market downloads.
                        DALMEVIA.PCSuit.ViewFactory.TasksView.UpdateTask(new TasksData
                        {
                            type = TasksType.INSTALL_FILE_SIGN,
                            id = networkId.ToString(),
                            state = DALMEVIA.PCSuit.Properties.Resources.Task_Finished,
                            message = DALMEVIA.PCSuit.Properties.ResourcesApp.App_Sign_Cancel,
                            isShowCancelIcon = true,
                            percentage = "100",
                            status = TasksStatus.FINISHED
                        });
                        LogEx.TRACE(LOG_MODULE, "User cancel to continue install");
                    }

                }
                catch (Exception ex)
                {
                    LogEx.WARN(LOG_MODULE, ex.Message + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a FileTransferTask that sends the APK to the device's download folder and
        /// attaches the progress, finish and error handlers. The task is queued in mTransferManager
        /// and a row is posted if requested. The install itself happens later in
        /// OnTransferFinished, which installs from destPath.
        /// </summary>
        private void task_WifiInstall(string appName, string fileName, long size, string path, bool isAutoInstall, bool isReinstall, int networkId, bool isNetwork, SourceAppInfo sourceAppInfo, bool isShowInTaskView)
        {
            try
            {
                string destPath = "/sdcard/download/";
                // Example: if GetApiValue returns 8 or more and IsM9DeviceConnected is false, the
                // folder is "/mnt/sdcard/download/", otherwise "/sdcard/download/". With fileName
                // "Maps.apk", destPath becomes "/mnt/sdcard/download/Maps.apk" in the first case.
                if (PCSuit.AdapterParent.GetApiValue() >= 8 && !TypeConvert.IsM9DeviceConnected())
                {
                    destPath = "/mnt" + destPath;
                }

                // taskType stored on the transfer item decides, in each callback, whether the task
                // id is translated through the install-to-download map. Network installs carry
                // INSTALL_FILE_SIGN and local ones INSTALL_FILE.
                FileTransfer.FileTransferTask transferTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask
                {
                    destPath = destPath + fileName,
                    fileName = appName,
                    fileSize = size,
                    localPath = path,
                    transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                    transType = FileTransferModels.FileTransferTask.Type.App,
                    taskType = isNetwork ? TasksType.INSTALL_FILE_SIGN : TasksType.INSTALL_FILE,
                    apkInfo = sourceAppInfo,
                    isShowInTaskView = isShowInTaskView
                });
                // Handlers are attached before the task is queued, so no early event is missed
                // even when the queue starts the task at once.
                transferTask.TransferProgress += new EventHandler<TaskEventArgs>(OnTransferProgress);
                transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(OnTransferFinished);
                transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(OnTransferError);

                TasksType taskType = TasksType.INSTALL_FILE;
                int taskId = -1;
                string waitString = null;
                string pauseString = null;
                bool isShowStartIcon = false;
                DeviceConnectionStatus cstate = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                if (isNetwork)
                {
                    // Network installs are queued without auto start so that both maps can be
                    // filled first. Only then is Start called, which lets the first progress
                    // callback already find the download id.
                    taskId = mTransferManager.AddTask(transferTask, false);
                    LogEx.TRACE(LOG_MODULE, "mInstallManager.AddTask****** taskID: " + taskId.ToString());

                    lock (mInstallIDMapDownloadID)
                    {
                        // The guards keep the first mapping for an id, because Hashtable.Add
                        // throws on a duplicate key. A second install of the same download
                        // therefore keeps the earlier pairing.
                        if (!mInstallIDMapDownloadID.ContainsKey(taskId))
                        {
                            mInstallIDMapDownloadID.Add(taskId, networkId);
                            LogEx.TRACE(LOG_MODULE, "mInstallIDMapDownloadID");
                        }
                    }
                    lock (mDownloadIDMapInstallID)
                    {
                        if (!mDownloadIDMapInstallID.ContainsKey(networkId))
                        {
                            mDownloadIDMapInstallID.Add(networkId, taskId);
                            LogEx.TRACE(LOG_MODULE, "mInstallIDMapDownloadID");
                        }
                    }

                    // The transfer starts at once unless the status is CONNECT_BY_USB or
                    // SDK_NOT_4_2_2. In those cases the row says it is waiting for the device and
                    // shows a start icon, and StartTask starts it later.
                    if (cstate != DeviceConnectionStatus.CONNECT_BY_USB && cstate != DeviceConnectionStatus.SDK_NOT_4_2_2)
                    {
                        mTransferManager.Start(taskId);
                        pauseString = Properties.Resources.Task_Paused;
                        waitString = Properties.Resources.Task_Waiting;
                    }
                    else
                    {
                        pauseString = Properties.Resources.Task_Paused;
                        waitString = Properties.Resources.Task_Wait_Device;
                        isShowStartIcon = true;
                    }


                    taskType = TasksType.INSTALL_FILE_SIGN;
                    // From here on, the row uses the download id. Example: download 7 produces
                    // transfer task 3, the maps hold 3→7 and 7→3, and the row keeps id "7" with
                    // type INSTALL_FILE_SIGN.
                    taskId = networkId;
                }
                else
                {
                    // Local installs are auto-started only when isAutoInstall is set. The row id
                    // is the transfer manager's own id, and without auto start the row shows a
                    // start icon and waits for the device.
                    taskId = mTransferManager.AddTask(transferTask, isAutoInstall);
                    pauseString = isAutoInstall ? Properties.Resources.Task_Paused : Properties.Resources.Task_Paused;
                    waitString = isAutoInstall ? Properties.Resources.Task_Queuing : Properties.Resources.Task_Wait_Device;
                    taskType = TasksType.INSTALL_FILE;
                    isShowStartIcon = !isAutoInstall;
                }


                //show in TaskView
                if (isShowInTaskView)
                {
                    DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                    {
                        type = taskType,
                        id = taskId.ToString(),
                        title = appName,
                        message = waitString,
                        isShowCancelIcon = true,
                        isShowStartIcon = isShowStartIcon,
                        state = pauseString,
                        dataContent = new TaskContent
                        {
                            title = appName,
                            path = path,
                            size = size,
                            type = TaskContent.Type.LocalFile
                        },
                        status = TasksStatus.WAITING
                    });
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles transfer progress. It translates the task id to the download id if one is
        /// mapped, posts the row's percentage and raises InstallProgress with byte counts. Example:
        /// progress 42.46 is logged as 42.5 and shown as "42" and "42%". Math.Round rounds
        /// midpoints to even, so 42.5 shows as 42 and 43.5 as 44.
        /// </summary>
        private void OnTransferProgress(object sender, TaskEventArgs e)  //InstallProgressEvent
        {
            try
            {
                if (e != null)
                {
                    if (e.Args != null)
                    {
                        // The cast assumes the transfer task's Args type. Any other type throws,
                        // and the catch only logs it.
                        ProgressEvents.TransferProgressEventArgs args = (ProgressEvents.TransferProgressEventArgs)e.Args;
                        int taskId = e.TaskID;
                        lock (mInstallIDMapDownloadID)
                        {
                            // The mapping is only read here, not removed. The finish handler
                            // removes it, so every progress tick of one task resolves to the same
                            // row id.
                            if (mInstallIDMapDownloadID.ContainsKey(taskId))
                            {
                                LogEx.TRACE(LOG_MODULE, "Install Source************** id=" + taskId);
                                taskId = (int)mInstallIDMapDownloadID[taskId];
                            }
                        }

                        LogEx.TRACE(LOG_MODULE, "Install ************** sid=" + taskId + "; title=; percentage=" + Math.Round(args.progress, 1));


                        // Without a taskItem the handler updates neither the row nor listeners.
                        // The row's type falls back to INSTALL_FILE only in that expression.
                        if (args.taskItem != null)
                        {
                            //update to UI
                            if (args.taskItem.isShowInTaskView)
                            {
                                DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                                {
                                    type = (args.taskItem == null ? TasksType.INSTALL_FILE : args.taskItem.taskType),
                                    id = taskId.ToString(),
                                    message = args.defineMessage == null ? Properties.Resources.Task_to_Import : args.defineMessage,
                                    percentage = Math.Round(args.progress, 0).ToString(),
                                    isShowCancelIcon = true,
                                    state = Math.Round(args.progress, 0).ToString() + "%",
                                    status = TasksStatus.TRANSFERING,
                                    secInfo = args.secInfo,
                                });
                            }

                            //update for app market download
                            if (InstallProgressEvent != null)
                            {
                                // Only size, transferedbytes and itemname are set. index, count
                                // and precent keep their default values in progress notifications.
                                InstallProgressEvent(this, new FileTransferProgress.TransferProgressEventArgs
                                {
                                    size = args.taskItem.fileSize,
                                    transferedbytes = args.transferBytes,
                                    itemname = args.taskItem.fileName,
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs when the APK has reached the device. It reports 100 percent for the item and drops
        /// both id mappings for market tasks. It then calls SystemAdapter.InstallApk on the device
        /// path, and that result decides whether the row is marked finished or failed.
        /// InstallAppsState is raised with isSuccess true whatever InstallApk returned.
        /// </summary>
        private void OnTransferFinished(object sender, TaskEventArgs e)  //InstallAppsStateEvent
        {
            try
            {
                ResourceTaskEventArgs args = (ResourceTaskEventArgs)e.Args;
                if (args != null && args.taskItem != null)
                {
                    //update for app market download
                    if (InstallProgressEvent != null)
                    {
                        FileTransferProgress.TransferProgressEventArgs arg = new FileTransferProgress.TransferProgressEventArgs();
                        // index, count and precent come from the transfer queue's overall
                        // progress, while size and transferedbytes are both the item's file size
                        // to show the item as complete.
                        mTransferManager.GetProgress(out arg.index, out arg.count, out arg.precent);
                        arg.size = args.taskItem.fileSize;
                        arg.transferedbytes = args.taskItem.fileSize;
                        arg.itemname = args.taskItem.fileName;
                        InstallProgressEvent(this, arg);
                    }
                    int taskId = e.TaskID;
                    // The removal order matters. First the entry install id → download id is
                    // removed and taskId becomes the download id, for example 3 → 7. Then the
                    // reverse entry keyed by 7 is removed, so StartTask and CancelTask no longer
                    // see install task 3 for row 7.
                    if (args.taskItem.taskType == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mInstallIDMapDownloadID)
                        {
                            if (mInstallIDMapDownloadID.ContainsKey(taskId))
                            {
                                int realTaskId = (int)mInstallIDMapDownloadID[taskId];
                                mInstallIDMapDownloadID.Remove(taskId);
                                taskId = realTaskId;
                            }

                        }
                        lock (mDownloadIDMapInstallID)
                        {
                            if (mDownloadIDMapInstallID.ContainsKey(taskId))
                            {
                                mDownloadIDMapInstallID.Remove(taskId);
                            }
                        }
                    }


                    bool isFinished = false;
                    if (args.taskItem != null
                        && PhoneSystem.SystemAdapter.GetInstance().InstallApk(args.taskItem.destPath))
                    {
                        LogEx.TRACE(LOG_MODULE, "Install ************** sid=" + taskId + "; title=" + args.taskItem.fileName + "; finished");
                        isFinished = true;
                    }

                    //update to UI
                    if (args.taskItem != null)
                    {
                        if (args.taskItem.isShowInTaskView)
                        {
                            if (isFinished)
                            {
                                ViewFactory.TasksView.UpdateTask(new TasksData
                                {
                                    type = args.taskItem.taskType,
                                    id = taskId.ToString(),
                                    state = PCSuit.Properties.Resources.Task_Finished,
                                    message = PCSuit.Properties.ResourcesApp.App_WifiTransfered,
                                    isShowCancelIcon = true,
                                    status = TasksStatus.FINISHED
                                });
                            }
                            else
                            {
                                ViewFactory.TasksView.UpdateTask(new TasksData
                                {
                                    type = args.taskItem.taskType,
                                    id = taskId.ToString(),
                                    state = PCSuit.Properties.Resources.Task_Failed,
                                    message = PCSuit.Properties.ResourcesApp.App_WifiTransfer_Failed,
                                    isShowCancelIcon = true,
                                    status = TasksStatus.FAILD
                                });
                            }
                        }
                    }
                    //for app market download
                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = true });
                    }
                }
                else
                {
                    //for app market download
                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = false, errorString = "Unknowed Error: The finished args is null" });
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs when a transfer fails. It reports the item as complete for progress and translates
        /// the task id for market tasks, keeping the mapping so that the row can be retried. It
        /// marks the row failed with a retry icon and raises a failed result whose
        /// isNetworkDisconnect depends on the status code.
        /// </summary>
        private void OnTransferError(object sender, TaskEventArgs e) //InstallAppsStateEvent
        {
            try
            {
                ResourceTaskEventArgs args = (ResourceTaskEventArgs)e.Args;
                if (args != null && args.taskItem != null)
                {
                    //update for app market download
                    if (InstallProgressEvent != null)
                    {
                        FileTransferProgress.TransferProgressEventArgs arg = new FileTransferProgress.TransferProgressEventArgs();
                        // Unlike OnTransferFinished, the overall counters here come from
                        // AutoStartTasks.AutoStartTaskManager through GetAutoStartProgress, the
                        // install queue's type, and not from mTransferManager.
                        AutoStartTasks.AutoStartTaskManager.GetInstance().GetAutoStartProgress(out arg.index, out arg.count, out arg.precent);
                        arg.size = args.taskItem.fileSize;
                        arg.transferedbytes = args.taskItem.fileSize;
                        arg.itemname = args.taskItem.fileName;
                        InstallProgressEvent(this, arg);
                    }
                    int taskId = e.TaskID;
                    if (args.taskItem.taskType == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mInstallIDMapDownloadID)
                        {
                            // The id is read without being removed, so a later StartTask or
                            // ResumeTask on the download row can still find the transfer task
                            // through the reverse map.
                            if (mInstallIDMapDownloadID.ContainsKey(taskId))
                            {
                                taskId = (int)mInstallIDMapDownloadID[taskId];
                            }
                        }
                    }


                    string errorMessage = PCSuit.Properties.ResourcesApp.App_WifiTransfer_Failed;
                    // SD_NOTPRESENT gets a message saying there is no SD card, and every other
                    // code gets the generic Wi-Fi transfer failure text.
                    if (args.statusCode == PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.SD_NOTPRESENT) {
                        errorMessage = PCSuit.Properties.ResourcesApp.App_WifiTransfer_Failed_NoSdCard;
                    }

                    //update to UI
                    if (args.taskItem != null)
                    {
                        if (args.taskItem.isShowInTaskView)
                        {
                            ViewFactory.TasksView.UpdateTask(new TasksData
                            {
                                type = args.taskItem.taskType,
                                id = taskId.ToString(),
                                message = errorMessage,
                                title = args.taskItem.fileName,
                                isShowRetryIcon = true,
                                isShowCancelIcon = true,
                                state = PCSuit.Properties.Resources.Task_Failed,
                                status = TasksStatus.FAILD
                            });
                        }
                    }
                    LogEx.TRACE(LOG_MODULE, args.statusString);

                    // isNetworkDisconnect defaults to true. It is false only for
                    // ADD_TASK_NO_ENOUGH_MEMORY, SD_NOTPRESENT and PUSH_ERROR_TIMEOUT, which lets
                    // a listener tell device-side failures from a lost connection.
                    bool isNetworkDisconnect = true;
                    if (args.statusCode == PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.ADD_TASK_NO_ENOUGH_MEMORY
                    || args.statusCode == PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.SD_NOTPRESENT
                    || args.statusCode == PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.PUSH_ERROR_TIMEOUT)
                    {
                        isNetworkDisconnect = false;
                    }
                    if (InstallAppsStateEvent != null)
                    {
                        // errorString joins the code and its text, for example "ErrorCode:
                        // SD_NOTPRESENT; String=" followed by args.statusString, and errorCode is
                        // also passed as a value.
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs
                        {
                            isSuccess = false,
                            errorString = "ErrorCode: " + args.statusCode.ToString() + "; String=" + args.statusString,
                            errorCode = args.statusCode,
                            isNetworkDisconnect = isNetworkDisconnect
                        });
                    }

                }
                else
                {

                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs
                        {
                            isSuccess = false,
                            errorString = "Unknowed Error: The finished args is null",
                            isNetworkDisconnect = true,
                            errorCode = args.statusCode
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Queues an adb install. It decides whether the package is a system app, builds an
        /// AppInstallTask carrying the signature result and the installed package's name and path,
        /// and attaches the finish, error and progress handlers. It then queues the task in
        /// mInstallManager and posts a row. Id handling and start rules follow task_WifiInstall.
        /// </summary>
        private void task_AdbInstall(string appName, long size, string path, bool isAutoInstall, bool isNetwork, int networkId, bool isReinstall, bool goOn, string ignorePackage, string ignorePath, SourceAppInfo sourceAppInfo, bool isShowInTaskView)
        {
            try
            {
                LogEx.TRACE(LOG_MODULE, "task_AdbInstall start");

                bool isSysApp = false;
                AppManInfo appItemMan = CacheAppsSyn.GetInstance().GetAppList();
                if (appItemMan != null && appItemMan.sysAppList != null)
                {
                    // The system-app lookup runs only for tasks shown in the task view and only
                    // when the cached app list has a system list. Otherwise isSysApp stays false.
                    if (isShowInTaskView)
                    {
                        string pkgname, version, minsdkversion;
                        // Only the first out value, the package name, is used. A failed manifest
                        // read leaves isSysApp false.
                        if (ApkHelper.GetApkManifestInfo(path, out pkgname, out version, out minsdkversion))
                        {
                            // The shared system list is locked while scanning. Null entries are
                            // skipped, and the loop stops at the first entry whose package name
                            // equals the APK's.
                            lock (appItemMan.sysAppList)
                            {
                                foreach (AppItemInfo item in appItemMan.sysAppList)
                                {
                                    if (item != null)
                                    {
                                        if (item.packageName == pkgname)
                                        {
                                            isSysApp = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                LogEx.TRACE(LOG_MODULE, "install task add");

                // isSignatureMatch is the match flag from CheckApkSignature, true when the check
                // was skipped. The reinstall package name and source path are non-null only after
                // a mismatch the user agreed to continue. isNeedDelete is fixed to false.
                AppInstallTask installTask = new AppInstallTask
                (
                    new TaskItem
                     {
                         apkType = isNetwork ? TasksType.INSTALL_FILE_SIGN : TasksType.INSTALL_FILE,
                         itemName = appName,
                         itemSize = TypeConvert.SetBytesSizetoSizeString(size),
                         path = path,
                         isReinstall = isReinstall,
                         isSysApp = isSysApp,
                         isNeedDelete = false,
                         isSignatureMatch = goOn,
                         reInstallPackageName = ignorePackage,
                         reInstallPackageSourcePath = ignorePath,
                         apkInfo = sourceAppInfo,
                         isShowInTaskView = isShowInTaskView
                     }
                );
                installTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(OnInstallFinished);
                installTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(OnInstallError);
                installTask.InstallProgress += new EventHandler<TaskEventArgs>(OnInstallProgress);

                LogEx.TRACE(LOG_MODULE, "isFromNetwork?");
                TasksType taskType = TasksType.INSTALL_FILE;
                int taskId = -1;
                string waitString = null;
                string pauseString = null;
                bool isShowStartIcon = false;
                if (isNetwork)
                {
                    // AddTask runs under lock(mInstallManager), the same lock that CancelTask,
                    // StartTask and ResumeTask take around Remove and Start. Queue changes from
                    // this class are therefore serialized.
                    lock (mInstallManager)
                    {
                        taskId = mInstallManager.AddTask(installTask, false);
                    }
                    LogEx.TRACE(LOG_MODULE, "mInstallManager.AddTask****** taskID: " + taskId.ToString());
                    lock (mInstallIDMapDownloadID)
                    {
                        if (!mInstallIDMapDownloadID.ContainsKey(taskId))
                        {
                            mInstallIDMapDownloadID.Add(taskId, networkId);
                            LogEx.TRACE(LOG_MODULE, "mInstallIDMapDownloadID");
                        }
                    }
                    lock (mDownloadIDMapInstallID)
                    {
                        if (!mDownloadIDMapInstallID.ContainsKey(networkId))
                        {
                            mDownloadIDMapInstallID.Add(networkId, taskId);
                            LogEx.TRACE(LOG_MODULE, "mInstallIDMapDownloadID");
                        }
                    }

                    // Same rule as for transfers: network installs start now unless the connection
                    // status is CONNECT_BY_USB or SDK_NOT_4_2_2, in which case the row waits for
                    // the device with a start icon.
                    DeviceConnectionStatus cstate = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                    if (cstate != DeviceConnectionStatus.CONNECT_BY_USB && cstate != DeviceConnectionStatus.SDK_NOT_4_2_2)
                    {
                        mInstallManager.Start(taskId);
                        pauseString = Properties.Resources.Task_Paused;
                        waitString = Properties.Resources.Task_Waiting;
                    }
                    else
                    {
                        pauseString = Properties.Resources.Task_Paused;
                        waitString = Properties.Resources.Task_Wait_Device;
                        isShowStartIcon = true;
                    }


                    taskType = TasksType.INSTALL_FILE_SIGN;
                    // The row, and every later callback through mInstallIDMapDownloadID, uses the
                    // download id, so the install replaces the download's row.
                    taskId = networkId;

                }
                else
                {
                    lock (mInstallManager)
                    {
                        taskId = mInstallManager.AddTask(installTask, isAutoInstall);
                    }
                    pauseString = Properties.Resources.Task_Paused;
                    // Local installs show "queuing" when auto-started and "wait for device"
                    // otherwise, and they keep the install queue's id as the row id.
                    waitString = isAutoInstall ? Properties.Resources.Task_Queuing : Properties.Resources.Task_Wait_Device;
                    taskType = TasksType.INSTALL_FILE;
                    isShowStartIcon = !isAutoInstall;
                }

                if (isShowInTaskView)
                {
                    //update to UI
                    ViewFactory.TasksView.AddTask(new TasksData
                    {
                        type = taskType,
                        id = taskId.ToString(),
                        title = appName,
                        message = waitString,
                        isShowCancelIcon = true,
                        isShowStartIcon = isShowStartIcon,
                        state = pauseString,
                        dataContent = new TaskContent
                        {
                            title = appName,
                            path = path,
                            size = size,
                            type = TaskContent.Type.LocalFile
                        },
                        status = isShowStartIcon ? TasksStatus.PAUSED : TasksStatus.TRANSFERING
                    });
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles adb install progress. It translates the id, posts the percentage to the row and
        /// raises InstallProgress with estimated bytes. The byte size is recovered from the item's
        /// formatted size string. Example: if that string converts back to 2000000 bytes and
        /// progress is 25.0, transferedbytes is 500000.
        /// </summary>
        private void OnInstallProgress(object sender, TaskEventArgs e)  //InstallProgressEvent
        {
            try
            {
                InstallProgressArgs args = (InstallProgressArgs)e.Args;
                if (args != null)
                {
                    int taskId = e.TaskID;
                    lock (mInstallIDMapDownloadID)
                    {
                        if (mInstallIDMapDownloadID.ContainsKey(taskId))
                        {
                            LogEx.TRACE(LOG_MODULE, "Install Source************** id=" + taskId);
                            taskId = (int)mInstallIDMapDownloadID[taskId];
                        }
                    }

                    // args.taskItem is used without a null check, so Args without a taskItem
                    // throws here, and the catch only logs it.
                    LogEx.TRACE(LOG_MODULE, "Install ************** sid=" + taskId + "; title=" + args.taskItem.itemName + "; percentage=" + Math.Round(args.progress, 1));

                    //update to UI
                    if (args.taskItem.isShowInTaskView)
                    {
                        ViewFactory.TasksView.AddTask(new TasksData
                        {
                            type = args.taskItem.apkType,
                            id = taskId.ToString(),
                            title = args.taskItem.itemName,
                            message = args.defineMessage == null ? Properties.Resources.Task_Install : args.defineMessage,
                            percentage = Math.Round(args.progress, 0).ToString(),
                            isShowCancelIcon = true,
                            state = Math.Round(args.progress, 0).ToString() + "%",
                            status = TasksStatus.TRANSFERING,
                            secInfo = args.secInfo
                        });
                    }


                    //update for app market download
                    {
                        if (InstallProgressEvent != null)
                        {
                            long size = TypeConvert.GetBytesSizefromSizeString(args.taskItem.itemSize);
                            InstallProgressEvent(this, new FileTransferProgress.TransferProgressEventArgs
                            {
                                size = size,
                                transferedbytes = (long)(args.progress * size / 100.0),
                                itemname = args.taskItem.itemName,
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }


        }

        /// <summary>
        /// Handles a failed adb install. It reports the item as complete for progress and
        /// translates the id for market tasks without removing the mapping. It marks the row failed
        /// with a retry icon, logs errorMessage as an error and raises a failed result with
        /// isNetworkDisconnect always true.
        /// </summary>
        private void OnInstallError(object sender, TaskEventArgs e)  //InstallAppsStateEvent
        {
            try
            {
                InstallErrorArgs args = (InstallErrorArgs)e.Args;
                if (args != null && args.taskItem != null)
                {
                    //update for app market download
                    if (InstallProgressEvent != null)
                    {
                        FileTransferProgress.TransferProgressEventArgs arg = new FileTransferProgress.TransferProgressEventArgs();
                        AutoStartTasks.AutoStartTaskManager.GetInstance().GetAutoStartProgress(out arg.index, out arg.count, out arg.precent);
                        long size = TypeConvert.GetBytesSizefromSizeString(args.taskItem.itemSize);
                        arg.size = size;
                        arg.transferedbytes = size;
                        arg.itemname = args.taskItem.itemName;
                        InstallProgressEvent(this, arg);
                    }

                    int taskId = e.TaskID;
                    if (args.taskItem.apkType == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mInstallIDMapDownloadID)
                        {
                            if (mInstallIDMapDownloadID.ContainsKey(taskId))
                            {
                                // Keeping the mapping lets a retry from the download row reach the
                                // same install task through mDownloadIDMapInstallID.
                                taskId = (int)mInstallIDMapDownloadID[taskId];
                            }
                        }
                    }

                    if (args.taskItem.isShowInTaskView)
                    {
                        ViewFactory.TasksView.UpdateTask(new TasksData
                        {
                            type = args.taskItem.apkType,
                            id = taskId.ToString(),
                            message = args.errorMessage,
                            title = args.taskItem.itemName,
                            isShowRetryIcon = true,
                            isShowCancelIcon = true,
                            state = Properties.Resources.Task_Failed,
                            status = TasksStatus.FAILD
                        });
                    }

                    LogEx.ERROR(LOG_MODULE, args.errorMessage);
                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = false, errorString = "ErrorString: " + args.errorMessage, isNetworkDisconnect = true });
                    }
                }
                else
                {

                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = false, errorString = "Unknowed Error: The finished args is null", isNetworkDisconnect = true });
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles a completed adb install. A canceled task returns at once without any event or
        /// row change. Otherwise it reports the item as complete for progress, drops both id
        /// mappings for market tasks, marks the row finished at 100 percent and raises a success
        /// result.
        /// </summary>
        private void OnInstallFinished(object sender, TaskEventArgs e)  //InstallAppsStateEvent
        {
            try
            {
                InstallFinishedArgs args = (InstallFinishedArgs)e.Args;
                if (args.isCanceled)
                {
                    return;
                }
                if (args != null && args.taskItem != null)
                {
                    //update for app market download
                    if (InstallProgressEvent != null)
                    {
                        FileTransferProgress.TransferProgressEventArgs arg = new FileTransferProgress.TransferProgressEventArgs();
                        AutoStartTasks.AutoStartTaskManager.GetInstance().GetAutoStartProgress(out arg.index, out arg.count, out arg.precent);
                        long size = TypeConvert.GetBytesSizefromSizeString(args.taskItem.itemSize);
                        arg.size = size;
                        arg.transferedbytes = size;
                        arg.itemname = args.taskItem.itemName;
                        InstallProgressEvent(this, arg);
                    }


                    int taskId = e.TaskID;
                    // For market tasks the install → download entry is removed first, which turns
                    // taskId into the download id. That id then removes the reverse entry, as in
                    // OnTransferFinished.
                    if (args.taskItem.apkType == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mInstallIDMapDownloadID)
                        {
                            if (mInstallIDMapDownloadID.ContainsKey(taskId))
                            {
                                int realTaskId = (int)mInstallIDMapDownloadID[taskId];
                                mInstallIDMapDownloadID.Remove(taskId);
                                taskId = realTaskId;
                            }

                        }
                        lock (mDownloadIDMapInstallID)
                        {
                            if (mDownloadIDMapInstallID.ContainsKey(taskId))
                            {
                                mDownloadIDMapInstallID.Remove(taskId);
                            }
                        }
                    }

                    LogEx.TRACE(LOG_MODULE, "Install ************** sid=" + taskId + "; title=" + args.taskItem.itemName + "; finished");
                    if (args.taskItem.isShowInTaskView)
                    {
                        ViewFactory.TasksView.UpdateTask(new TasksData
                        {
                            type = args.taskItem.apkType,
                            id = taskId.ToString(),
                            state = Properties.Resources.Task_Finished,
                            message = args.isTimeOutRetry ? PCSuit.Properties.ResourcesApp.App_WifiTransfered : null,
                            isShowCancelIcon = true,
                            percentage = "100",
                            status = TasksStatus.FINISHED
                        });
                    }
                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = true });
                    }
                }
                else
                {
                    if (InstallAppsStateEvent != null)
                    {
                        InstallAppsStateEvent.Invoke(this, new TransferResultEventArgs { isSuccess = false, errorString = "Unknowed Error: The finished args is null" });
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Used when the current device is neither a WifiDevice nor an AndroidDevice. The install
        /// parameters are packed into a ConnectionCheckTask and added to the serial manager with
        /// auto start. When that task finishes, OnUnknownDeviceInstallFinished calls InstallApkFile
        /// again with them.
        /// </summary>
        private void task_iPhoneInstall(string appName, string fileName, long size, string path, bool isAutoInstall, bool isNetwork, int networkId, bool isReinstall)
        {
            try
            {
                ConnectionCheckTask checkTask = new ConnectionCheckTask
                (
                    new InstallTaskItem
                     {
                         mFileNameWithoutExtension = appName,
                         mFileNameWithExtension = fileName,
                         mSize = size,
                         mPath = path,
                         mIsAutoStart = isAutoInstall,
                         mIsFromNetwork = isNetwork,
                         mNetworkId = networkId,
                         mIsReinstall = isReinstall
                     }
                );
                // Only finish and error handlers are attached. A check task has no progress
                // handler, so its row shows only the waiting state and the final state.
                checkTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(OnUnknownDeviceInstallFinished);
                checkTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(OnUnknownDeviceInstallError);

                //add task to UnknownDeviceInstallTaskManager

                int taskId = -1;
                taskId = SerialTaskManager.GetInstance().AddTask(checkTask, true);
                LogEx.TRACE(LOG_MODULE, "UnknownDeviceInstallTaskManager.AddTask****** taskID: " + taskId.ToString());

                //update to UI
                ViewFactory.TasksView.AddTask(new TasksData
                {
                    type = TasksType.INSTALL_UNKNOWNDEVICES,
                    id = taskId.ToString(),
                    title = appName,
                    message = Properties.Resources.Task_Wait_Device,
                    isShowCancelIcon = true,
                    isShowStartIcon = true,
                    state = Properties.Resources.Task_Paused,
                    dataContent = new TaskContent
                    {
                        title = appName,
                        path = path,
                        size = size,
                        type = TaskContent.Type.LocalFile
                    },
                    status = TasksStatus.WAITING
                });

                // The row that started this install, keyed by networkId with the network or local
                // type, is marked FAILD. The user then follows the new waiting row instead.
                ViewFactory.TasksView.UpdateTaskItemStats(new TasksData
                {
                    type = (isNetwork ? TasksType.INSTALL_FILE_SIGN : TasksType.INSTALL_FILE),
                    id = networkId.ToString(),
                    status = TasksStatus.FAILD
                });
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 未知设备安装任务，安装成功后，将任务重新安装到设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnknownDeviceInstallFinished(object sender, TaskEventArgs e)
        {
            // Feeds the stored parameters back into InstallApkFile with isAutoInstall true and
            // isShowInTaskView true. Routing happens again against whatever device is current now,
            // and on USB the auto start is still forced off. The INSTALL_UNKNOWNDEVICES row is
            // then marked finished.
            try
            {
                ConnectionFinishedArgs args = (ConnectionFinishedArgs)e.Args;
                if (args != null && args.taskItem != null)
                {//reinstall task
                    InstallApkFile(args.taskItem.mPath, true, args.taskItem.mIsFromNetwork, args.taskItem.mNetworkId, args.taskItem.mIsReinstall, true);
                }
                else
                {
                    LogEx.ERROR(LOG_MODULE, "args is null or args.taskItem is null in function task_UnknownDeviceInstallTaskFinishedEvent");
                }

                //update to UI
                ViewFactory.TasksView.UpdateTaskItemStats(new TasksData
                {
                    type = TasksType.INSTALL_UNKNOWNDEVICES,
                    id = args.taskId.ToString(),
                    status = TasksStatus.FINISHED
                });
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// On a failed connection check the INSTALL_UNKNOWNDEVICES row is posted again as waiting
        /// and paused with a start icon. StartTask or ResumeTask can then restart the same serial
        /// task id.
        /// </summary>
        private void OnUnknownDeviceInstallError(object sender, TaskEventArgs e)
        {
            try
            {
                ConnectionErrorArgs args = (ConnectionErrorArgs)e.Args;
                if (args != null && args.taskItem != null)
                {
                    //update to UI
                    ViewFactory.TasksView.AddTask(new TasksData
                    {
                        type = TasksType.INSTALL_UNKNOWNDEVICES,
                        id = args.taskId.ToString(),
                        title = args.taskItem.mFileNameWithoutExtension,
                        message = Properties.Resources.Task_Wait_Device,
                        isShowCancelIcon = true,
                        isShowStartIcon = true,
                        state = Properties.Resources.Task_Paused,
                        dataContent = new TaskContent
                        {
                            title = args.taskItem.mFileNameWithoutExtension,
                            path = args.taskItem.mPath,
                            size = args.taskItem.mSize,
                            type = TaskContent.Type.LocalFile
                        },
                        status = TasksStatus.WAITING
                    });
                }
                else
                {
                    LogEx.ERROR(LOG_MODULE, "args is null or args.taskItem is null in function task_UnknownDeviceInstallTaskErrorEvent");
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Connected to the install manager's TasksFinished. It forwards to mInstallTaskFinished
        /// only when mDownloadingMarketApp exists and is empty. While any market download is in
        /// flight, an empty install queue does not count as finished.
        /// </summary>
        private void OnInstallTasksFinished(object sender, EventArgs e)
        {
            if (mDownloadingMarketApp != null && mDownloadingMarketApp.Count == 0)
            {
                if (mInstallTaskFinished != null)
                {
                    mInstallTaskFinished(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Shorthand with an empty cpageurl, so the download log's sideNav is "".
        /// </summary>
        public void DownloadApp(string url, string name, bool isAutoInstall, AppMarketDownloadLog.SourceType sourceType)
        {
            DownloadAppFromMarket(url, name, isAutoInstall, "", sourceType);
        }

        /// <summary>
        /// Downloads a market app to the offline folder and installs it when the download ends (see
        /// OnDownloadStateChanged, FINISHED).
        /// </summary>
        public void DownloadAppFromMarket(string url, string name, bool isAutoInstall, string cpageurl, AppMarketDownloadLog.SourceType sourceType)
        {
            // Queues a market download. It appends the guid to the url and picks a name, random if
            // none is given. It builds a log entry and a target file "<offline path><name>.apk",
            // deleting any old file of that name. A url already in flight is rejected. Otherwise
            // the task is added to the download manager, its log is stored under the task id and a
            // row is posted.
            try
            {
                string path = Config.GetOfflineAppPath();
                string guid = Config.GetGUIDValue();

                // Example: "x?id=5" becomes "x?id=5&guid=" plus the GUID, and "x" becomes
                // "x?guid=" plus the GUID. A null url becomes "?guid=" plus the GUID. This final
                // string is both the download url and the key for duplicate detection.
                if (url != null && url.Contains("?"))
                {
                    url += "&guid=" + guid;
                }
                else
                {
                    url += "?guid=" + guid;
                }


                LogEx.TRACE(LOG_MODULE, "appName is =" + name);
                // A null or empty name becomes a non-negative random integer as text, for example
                // "183924", which is also the file name and the row title.
                if (string.IsNullOrEmpty(name))
                {
                    name = mRandom.Next().ToString();
                    LogEx.TRACE(LOG_MODULE, "appName is unknowed, set random value as " + name);
                }

                AppMarketDownloadLog log = new AppMarketDownloadLog();
                log.url = url;
                log.title = name;
                if (!string.IsNullOrEmpty(cpageurl))
                {
                    // sideNav is the domain of the page url, or "" when that url is empty or no
                    // domain can be read.
                    string startup = TypeConvert.GetUrlDomainName(cpageurl) ?? "";
                    log.sideNav = startup;
                }
                else
                {
                    log.sideNav = "";
                }

                if (sourceType == AppMarketDownloadLog.SourceType.RECOMMEND)
                {
                    log.curPage = mCurrentPageDomain;
                }

                LogEx.TRACE(LOG_MODULE, "DownloadUrl is =" + url);
                try
                {
                    // The name loses characters that a file name cannot contain before ".apk" is
                    // appended. The offline path is joined by plain concatenation, so it must
                    // already end with a directory separator. Failures in this block are ignored
                    // and the download goes ahead with the path built so far.
                    TypeConvert.RemoveUnAcceptedFileNameCharacter(ref name);
                    path += name + ".apk";
                    LogEx.TRACE(LOG_MODULE, "path is " + path);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception)
                {

                }


                // The url is recorded before the task is added. A second request for the same url
                // returns here, before any task, log entry or row is created.
                lock (mDownloadingMarketApp)
                {
                    if (!mDownloadingMarketApp.ContainsKey(url))
                    {
                        mDownloadingMarketApp.Add(url, path);
                    }
                    else
                    {
                        LogEx.TRACE(LOG_MODULE, "Current download url is existed, cancel this click and return");
                        return;
                    }
                }

                int taskId = -1;
                LogEx.TRACE(LOG_MODULE, "before add url to downloadManager...");
                LogEx.TRACE(LOG_MODULE, "DownloadUrl is " + url);
                LogEx.TRACE(LOG_MODULE, "Path is " + path);
                if (mDownloadManager == null)
                {
                    LogEx.TRACE(LOG_MODULE, "mDownloadManager is null, and return");
                    return;
                }
                lock (mDownloadManager)
                {
                    // The download manager's task id becomes the row id. It is later the networkId
                    // given to InstallApkFile, which ties the install rows and maps back to this
                    // download.
                    taskId = mDownloadManager.AddTask(url, path, isAutoInstall);
                }
                LogEx.TRACE(LOG_MODULE, "add url to downloadManager success...");
                //add task to UI
                log.source = sourceType;
                log.type = TypeConvert.GetUrlDomainName(url);
                log.format = ".apk";
                lock (mDownloadTaskMapDownloadingLog)
                {
                    // Hashtable.Add throws if this task id already has a log. The outer catch then
                    // logs it and no row is added.
                    mDownloadTaskMapDownloadingLog.Add(taskId, log);
                }
                // The row stores the url as its content path with type MarketApp, so
                // HandleTaskStart can start the same download again from the row. Without auto
                // start the row is PAUSED with a start icon.
                DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                {
                    type = TasksType.INSTALL_FILE_SIGN,
                    id = taskId.ToString(),
                    title = name,
                    message = Properties.Resources.Task_Download,
                    isShowCancelIcon = true,
                    isShowStartIcon = !isAutoInstall,
                    state = isAutoInstall ? Properties.Resources.Task_Queuing : Properties.Resources.Task_Paused,
                    dataContent = new TaskContent
                    {
                        path = url,
                        title = name,
                        type = TaskContent.Type.MarketApp
                    },
                    status = isAutoInstall ? TasksStatus.WAITING : TasksStatus.PAUSED
                });
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, "DownloadInstallAppItem Error:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Upload App Info (for Usage Analysis)
        /// </summary>
        /// <param name="label"></param>
        /// <param name="minSDKVersion"></param>
        /// <param name="packageName"></param>
        /// <param name="versionCode"></param>
        /// <param name="versionName"></param>
        /// <param name="permissions"></param>
        /// <param name="iconBase64"></param>
        /// <param name="isSys"></param>
        /// <returns></returns>
        public UploadAppDetail ReportUploadedApp(DataType appType, string label, string minSDKVersion, string packageName, string versionCode, string versionName, List<string> permissions, string iconBase64, string size, bool isSys, bool isInsert)
        {
            try
            {
                // Permissions are included only for AppInstallDetail, and only the first time a
                // package is seen. Example: the first report of "pkg.a" adds it to
                // mUploadedAppsList and sends its permissions. A later report, even in a later run
                // after the list was saved, sends null permissions.
                bool isPackageNameUniq = true;
                if (appType == DataType.AppInstallDetail && mUploadedAppsList != null)
                {
                    lock (mUploadedAppsList)
                    {
                        if (mUploadedAppsList.Contains(packageName))
                        {
                            isPackageNameUniq = false;
                        }
                        else
                        {
                            mUploadedAppsList.Add(packageName);
                        }
                    }
                }

                var detail = new UploadAppDetail
                {
                    label = label,
                    minSDKVersion = minSDKVersion,
                    packageName = packageName,
                    versionCode = versionCode,
                    versionName = versionName,
                    permissions = (appType == DataType.AppInstallDetail && isPackageNameUniq == true) ? permissions : null,
                    iconBase64 = null,
                    size = size,
                    isSys = isSys
                };

                // With isInsert the detail is serialized to JSON and sent through UserActionLog at
                // once, and the method returns null. Without it, the caller gets the detail to
                // send itself. Exceptions also return null.
                if (isInsert)
                {
                    UserActionLog.GetInstance().SendDataToServer(new DataContentItem()
                    {
                        type = appType,
                        content = Newtonsoft.Json.JsonConvert.SerializeObject(detail)
                    });

                    return null;
                }
                return detail;
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Events from the download manager, handled by state. STARTING starts the log. FINISHED
        /// means the file is complete: it is logged and counted, then installed. DOWNLOADING
        /// updates the row. ERROR and STOPPED write the log with the outcome.
        /// </summary>
        private void OnDownloadStateChanged(object sender, DownloadStateArgs e)
        {
            try
            {
                if (e != null)
                {
                    if (e.state == DownloadState.STARTING)
                    {
                        lock (mDownloadTaskMapDownloadingLog)
                        {
                            // The log entry is started only if DownloadAppFromMarket stored one
                            // for this id. Downloads added by other means pass through without
                            // logging.
                            if (mDownloadTaskMapDownloadingLog != null && mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                            {
                                AppMarketDownloadLog reslog = (AppMarketDownloadLog)mDownloadTaskMapDownloadingLog[e.sid];
                                // Starts the log entry for this download. It is completed later in
                                // FINISHED.
                                reslog.Start();
                            }
                        }
                    }
                    else if (e.state == DownloadState.FINISHED)
                    {
                        // If the file is missing at FINISHED, nothing is logged or installed, and
                        // the log entry stays in the map. The url is still removed from
                        // mDownloadingMarketApp below.
                        if (File.Exists(e.localFile))
                        {
                            LogEx.TRACE(LOG_MODULE, "FINISHED****** sid: " + e.sid.ToString() + "; title=" + e.title + "; Progress=" + e.progress);
                            FileInfo fileInfo = new FileInfo(e.localFile);




                            LogDataItem log = null;
                            lock (mDownloadTaskMapDownloadingLog)
                            {
                                if (mDownloadTaskMapDownloadingLog != null && mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                                {
                                    AppMarketDownloadLog reslog = (AppMarketDownloadLog)mDownloadTaskMapDownloadingLog[e.sid];
                                    // The final size is taken from the file on disk, not from the
                                    // event. The entry is finished, serialized and removed, so
                                    // each download produces at most one success log.
                                    reslog.size = fileInfo.Length;
                                    reslog.status = DownloadStatus.Success;
                                    reslog.isCanceled = false;
                                    reslog.responseUri = e.ResponseUri;
                                    reslog.Finish();
                                    log = new LogDataItem(reslog.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(reslog));
                                    mDownloadTaskMapDownloadingLog.Remove(e.sid);
                                }
                            }
                            // AddLog runs even when no log entry was found, in which case it
                            // receives null.
                            UserActionLog.GetInstance().AddLog(log, true);
                            // add download data to db.
                            DownloadedHelper.GetInstance().Add(fileInfo.Length);
                            //update to UI
                            try
                            {
                                DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                                {
                                    type = TasksType.INSTALL_FILE_SIGN,
                                    id = e.sid.ToString(),
                                    title = e.title,
                                    percentage = "100",
                                    state = "100%",
                                    message = Properties.Resources.Task_Download,
                                    isShowCancelIcon = true,
                                    status = TasksStatus.FINISHED
                                });

                                // The setting must equal bool.TrueString, "True", exactly.
                                // Downloaded apps are then reported as AppDownloadDetail with
                                // isInsert true. Because only AppInstallDetail is tracked in
                                // mUploadedAppsList, these reports always carry null permissions.
                                if (bool.TrueString.Equals(UserSettings.GetKeyValue(UserSettings.Type.SYNC_DOWNLOAD)))
                                {
                                    LocalApp app = new LocalApp();
                                    ApkHelper.GetApkManifestInfo(e.localFile
                                        , out app.version
                                        , out app.versionCode
                                        , out app.minSDKVersion
                                        , out app.packageName
                                        , out app.name
                                        , out app.appIconPath
                                        , out app.perssion
                                        , out app.permissionDescription
                                        );
                                    if (app.packageName != null)
                                    {
                                        ReportUploadedApp(DataType.AppDownloadDetail,
                                        app.name
                                        , app.minSDKVersion
                                        , app.packageName
                                        , app.versionCode
                                        , app.version
                                        , app.perssion
                                        , app.appIconPath
                                        , TypeConvert.SetBytesSizetoSizeString(fileInfo.Length)
                                        , false
                                        , true
                                    );
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
                            }

                            // The install is queued with isAutoInstall true, isNetwork true and
                            // the download id as networkId. Its row replaces this download's row,
                            // and the two id maps link the install task back to it. The user may
                            // see the signature prompt here.
                            InstallApkFile(e.localFile, true, true, e.sid, true, true);
                        }
                        // The url leaves the in-flight table only after InstallApkFile returns,
                        // which can wait on a modal prompt. Until then the same url is still
                        // rejected as a duplicate.
                        removeDownloadingMarketApp(e.localFile);
                    }

                    else if (e.state == DownloadState.DOWNLOADING)
                    {
                        LogEx.TRACE(LOG_MODULE, "DownloadState.DOWNLOADING-------- sid: " + e.sid.ToString() + "; title=" + e.title + "; Progress=" + e.progress);
                        DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                        {
                            type = TasksType.INSTALL_FILE_SIGN,
                            id = e.sid.ToString(),
                            title = e.title,
                            percentage = e.progress.ToString(),
                            speed = Math.Round(e.rate / 1000.0, 0) + "KB/s",
                            state = e.progress + "%",
                            message = Properties.Resources.Task_Download,
                            isShowCancelIcon = true,
                            status = TasksStatus.TRANSFERING
                        });
                    }
                    else if (e.state == DownloadState.ERROR)
                    {
                        // ERROR writes the log with status Error and isCanceled false and marks
                        // the row failed with a retry icon. The url stays in
                        // mDownloadingMarketApp, so the download is restarted by id through
                        // StartTask or ResumeTask rather than by a new request.
                        LogDataItem log = null;
                        lock (mDownloadTaskMapDownloadingLog)
                        {
                            if (mDownloadTaskMapDownloadingLog != null && mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                            {
                                AppMarketDownloadLog reslog = (AppMarketDownloadLog)mDownloadTaskMapDownloadingLog[e.sid];
                                reslog.status = DownloadStatus.Error;
                                reslog.isCanceled = false;
                                reslog.responseUri = e.ResponseUri;
                                reslog.Stop();
                                log = new LogDataItem(reslog.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(reslog));
                                mDownloadTaskMapDownloadingLog.Remove(e.sid);
                            }
                        }
                        UserActionLog.GetInstance().AddLog(log, true);
                        DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                        {
                            type = TasksType.INSTALL_FILE_SIGN,
                            id = e.sid.ToString(),
                            state = Properties.Resources.Task_Failed,
                            isShowRetryIcon = true,
                            isShowCancelIcon = true,
                            message = DALMEVIA.PCSuit.Properties.ResourcesApp.Task_Download_Failed,
                            status = TasksStatus.FAILD
                        });
                    }
                    else if (e.state == DownloadState.STOPPED)
                    {
                        // STOPPED is logged as Error with isCanceled true, distinguishing a user
                        // stop from a failure. It also releases the url, so the same app can be
                        // requested again.
                        LogDataItem log = null;
                        lock (mDownloadTaskMapDownloadingLog)
                        {
                            if (mDownloadTaskMapDownloadingLog != null && mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                            {
                                AppMarketDownloadLog reslog = (AppMarketDownloadLog)mDownloadTaskMapDownloadingLog[e.sid];
                                reslog.status = DownloadStatus.Error;
                                reslog.isCanceled = true;
                                reslog.responseUri = e.ResponseUri;
                                reslog.Stop();
                                log = new LogDataItem(reslog.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(reslog));
                                mDownloadTaskMapDownloadingLog.Remove(e.sid);
                            }
                        }
                        UserActionLog.GetInstance().AddLog(log, true);
                        LogEx.TRACE(LOG_MODULE, "STOPPED****** sid: " + e.sid.ToString() + "; title=" + e.title + "; Progress=" + e.progress);
                        removeDownloadingMarketApp(e.localFile);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Finds the url whose stored path equals localfile and removes it. The path must match the
        /// one built in DownloadAppFromMarket exactly. If two urls share a path, only the first one
        /// found is removed.
        /// </summary>
        private void removeDownloadingMarketApp(string localfile)
        {
            lock (mDownloadingMarketApp)
            {
                if (mDownloadingMarketApp.ContainsValue(localfile))
                {
                    string itemkey = null;
                    IDictionaryEnumerator enu = mDownloadingMarketApp.GetEnumerator();
                    while (enu.MoveNext())
                    {
                        if (enu.Value.Equals(localfile))
                        {
                            itemkey = (string)enu.Key;
                            break;
                        }
                    }

                    mDownloadingMarketApp.Remove(itemkey);
                }
            }
        }

        /// <summary>
        /// Used by CancelTask with the row id taken as a download id. It asks the download manager
        /// for that task's url, drops the url from the in-flight table and raises
        /// mInstallTaskFinished if the table becomes empty. The emptiness is read under the lock,
        /// and the event runs after the lock is released.
        /// </summary>
        private void removeDownloadAppQueueItem(int sid)
        {
            string url = null;
            string localFile = null;
            if (mDownloadManager != null && mDownloadManager.GetTaskInfo(sid, ref url, ref localFile))
            {
                bool isFinished = false;
                lock (mDownloadingMarketApp)
                {
                    if (mDownloadingMarketApp.ContainsKey(url))
                    {
                        mDownloadingMarketApp.Remove(url);
                    }
                    if (mDownloadingMarketApp.Count == 0)
                    {
                        isFinished = true;
                    }
                }
                if (isFinished)
                {
                    if (mInstallTaskFinished != null)
                    {
                        mInstallTaskFinished(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Asks the install queue to drop its hidden tasks. The transfer, download and serial
        /// queues are not touched.
        /// </summary>
        public void StopInstallTasks()
        {
            mInstallManager.RemoveHiddenTasks();
        }

        /// <summary>
        /// Cancels the task behind a row. The row id is first treated as a download id and cleared
        /// from the in-flight table. An INSTALL_FILE_SIGN row is resolved through the reverse map
        /// to its install task, which is removed from the transfer or install queue depending on
        /// the current device. If there is none, the download itself is removed. INSTALL_FILE uses
        /// the id directly, and INSTALL_UNKNOWNDEVICES removes the serial check task. The row is
        /// then marked FINISHED.
        /// </summary>
        public void CancelTask(TasksType tasktype, string sid1)
        {
            try
            {
                if (!String.IsNullOrEmpty(sid1))
                {
                    LogEx.TRACE(LOG_MODULE, "CancelTask****** id=: " + sid1 + "; Type = " + tasktype);
                    // Convert.ToInt32 throws on non-numeric text, and the catch only logs it,
                    // leaving the row unchanged.
                    int id = Convert.ToInt32(sid1);

                    int realsid = -1;
                    removeDownloadAppQueueItem(id);
                    if (tasktype == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mDownloadIDMapInstallID)
                        {
                            if (mDownloadIDMapInstallID.ContainsKey(id))
                            {
                                realsid = (int)mDownloadIDMapInstallID[id];
                                mDownloadIDMapInstallID.Remove(id);
                            }
                        }
                    }


                    if (tasktype == TasksType.INSTALL_FILE)
                    {
                        realsid = id;
                    }

                    if (tasktype == TasksType.INSTALL_UNKNOWNDEVICES)
                    {
                        lock (mUnknowDeviceManager)
                        {
                            mUnknowDeviceManager.Remove(id);
                        }
                    }


                    // Example: row "7" mapped to install task 3 removes task 3 from
                    // mTransferManager on a WifiDevice, or from mInstallManager otherwise. Row "7"
                    // with no mapping removes download task 7 instead.
                    if (realsid != -1)
                    {
                        if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice)
                        {
                            mTransferManager.Remove(realsid);
                        }
                        else
                        {
                            lock (mInstallManager)
                            {
                                mInstallManager.Remove(realsid);
                            }
                        }
                    }
                    else if (tasktype == TasksType.INSTALL_FILE_SIGN)
                    {

                        lock (mDownloadManager)
                        {
                            mDownloadManager.RemoveTask(id);
                        }

                    }

                    // This clears the install → download entry for the install id just resolved.
                    // If no install task was found, realsid is -1 and nothing matches.
                    if (tasktype == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mInstallIDMapDownloadID)
                        {
                            if (mInstallIDMapDownloadID.ContainsKey(realsid))
                            {
                                mInstallIDMapDownloadID.Remove(realsid);
                            }

                        }
                    }

                    DALMEVIA.PCSuit.ViewFactory.TasksView.UpdateTaskItemStats(new TasksData
                    {
                        type = tasktype,
                        id = sid1,
                        status = TasksStatus.FINISHED
                    });
                }

            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts the task behind a row. An INSTALL_FILE_SIGN row starts its mapped install task,
        /// or, when none exists yet, the download with the row id. An INSTALL_UNKNOWNDEVICES row
        /// starts its serial check task and returns. Any other type uses the id as the install task
        /// id. The row is then posted as queuing with an install or download message.
        /// </summary>
        public void StartTask(TasksType tasktype, string sid1)
        {
            try
            {
                if (!String.IsNullOrEmpty(sid1))
                {
                    int id = Convert.ToInt32(sid1);
                    int realsid = -1;
                    if (tasktype == TasksType.INSTALL_FILE_SIGN)
                    {//task from marketapp
                        lock (mDownloadIDMapInstallID)
                        {
                            if (mDownloadIDMapInstallID.ContainsKey(id))
                            {
                                realsid = (int)mDownloadIDMapInstallID[id];
                            }
                        }
                    }
                    else if (tasktype == TasksType.INSTALL_UNKNOWNDEVICES)
                    {
                        lock (mUnknowDeviceManager)
                        {
                            mUnknowDeviceManager.Start(id);
                        }
                        return;
                    }
                    else
                    {
                        realsid = id;
                    }




                    if (realsid != -1)
                    {
                        // The queue is chosen by the device connected now, not the one present
                        // when the task was queued. A Wi-Fi task started while a USB device is
                        // current goes to mInstallManager.
                        if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice)
                        {
                            mTransferManager.Start(realsid);
                        }
                        else
                        {
                            lock (mInstallManager)
                            {
                                mInstallManager.Start(realsid);
                            }
                        }
                        DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                        {
                            id = sid1,
                            type = tasktype,
                            percentage = "0",
                            state = Properties.Resources.Task_Queuing,
                            message = Properties.Resources.Task_Install,
                            isShowCancelIcon = true,
                            status = TasksStatus.TRANSFERING
                        });
                    }
                    else if (id != -1)
                    {//download/add to install

                        lock (mDownloadManager)
                        {
                            mDownloadManager.StartTask(id);
                        }

                        DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                        {
                            id = sid1,
                            type = tasktype,
                            percentage = "0",
                            state = Properties.Resources.Task_Queuing,
                            message = Properties.Resources.Task_Download,
                            isShowCancelIcon = true,
                            status = TasksStatus.TRANSFERING
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Restarts a row's task. Serial check tasks are started directly. For other types, the row
        /// is first posted as queuing, then the mapped install task, or the id itself for
        /// INSTALL_FILE, is started on the queue matching the current device. Unlike StartTask, the
        /// download manager is also asked to start the row id whenever it is not -1, even after an
        /// install task was started.
        /// </summary>
        public void ResumeTask(TasksType tasktype, string sid1)//restart
        {
            try
            {
                if (!String.IsNullOrEmpty(sid1))
                {
                    if (tasktype == TasksType.INSTALL_UNKNOWNDEVICES)
                    {
                        int tid = Convert.ToInt32(sid1);
                        if (tid != -1)
                        {
                            lock (mUnknowDeviceManager)
                            {
                                mUnknowDeviceManager.Start(tid);
                            }
                        }
                    }
                    else
                    {

                        DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new TasksData
                        {
                            id = sid1,
                            type = tasktype,
                            message = Properties.Resources.Task_Waiting,
                            percentage = "0",
                            isShowCancelIcon = true,
                            state = Properties.Resources.Task_Queuing,
                            status = TasksStatus.TRANSFERING
                        });

                        int id = Convert.ToInt32(sid1);

                        int realsid = -1;
                        if (tasktype == TasksType.INSTALL_FILE_SIGN)
                        {//task from marketapp
                            lock (mDownloadIDMapInstallID)
                            {
                                if (mDownloadIDMapInstallID.ContainsKey(id))
                                {
                                    realsid = (int)mDownloadIDMapInstallID[id];
                                }
                            }
                        }


                        if (tasktype == TasksType.INSTALL_FILE)
                        {
                            realsid = id;
                        }


                        if (realsid != -1)
                        {
                            if (DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice)
                            {
                                mTransferManager.Start(realsid);
                            }
                            else
                            {
                                lock (mInstallManager)
                                {
                                    mInstallManager.Start(realsid);
                                }
                            }
                        }


                        if (id != -1)
                        {
                            lock (mDownloadManager)
                            {
                                lock (mDownloadManager)
                                {
                                    mDownloadManager.StartTask(id);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 释放资源，结束掉所有的任务
        /// </summary>
        public void ReleaseResources()
        {
            // Saves the reported-package list as JSON, but only when it has entries, so an empty
            // list leaves any earlier file unchanged. It then removes all downloads and exits the
            // download manager, exits the install manager, and nulls both id maps. A second call
            // finds the managers null and skips their shutdown, but still rewrites the cache file.
            try
            {
                if (mUploadedAppsList != null && mUploadedAppsList.Count > 0)
                {
                    string listJsonStr = null;

                    lock (mUploadedAppsList)
                    {
                        // Serializing happens under the list's lock and the file write happens
                        // outside it, so reporters are blocked only for the serialization.
                        listJsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(mUploadedAppsList);
                    }

                    if (listJsonStr != null && mUploadAppsPath != null)
                    {
                        FileUtil.SafeFileCreate(mUploadAppsPath, listJsonStr);
                    }
                }


            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_MODULE, ex.Message + ex.StackTrace);
            }

            //clear all added tasks and exit
            if (mDownloadManager != null)
            {
                lock (mDownloadManager)
                {
                    mDownloadManager.RemoveAll();
                }
                // Exit is called after RemoveAll has released the lock. The field is then set to
                // null, and later DownloadAppFromMarket calls return before queuing.
                mDownloadManager.Exit();
                mDownloadManager = null;
            }

            if (mInstallManager != null)
            {
                mInstallManager.Exit();
                mInstallManager = null;
            }

            mInstallIDMapDownloadID = null;
            mDownloadIDMapInstallID = null;
        }

        ~AppInstallCoordinator()
        {
            // The finalizer runs on the finalizer thread and repeats the shutdown. Only the cache
            // save and the steps guarded by non-null managers do any work on that second pass.
            ReleaseResources();
        }
    }
}
