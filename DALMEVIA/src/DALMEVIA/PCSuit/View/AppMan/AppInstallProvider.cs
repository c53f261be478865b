/*
 * Coordinates installing apps onto the connected Android device, both local APK files and market
 * apps that must be downloaded first. A market request goes through DownloadInstallAppItem into an
 * auto-starting DownloadManager that runs one download at a time; when
 * downloadManager_downloadStateChange sees FINISHED it calls InstallApp. InstallApp picks a Wi-Fi
 * path, which pushes the APK to device storage and then asks SystemAdapter to install it, or an
 * ADB path through AppInstallTask; both queue their tasks in the FileTransferTaskManager instance.
 * Two hashtables map install IDs and download IDs in both directions, so a market app keeps one
 * task-panel row, keyed by its download ID, from download through install. CancelTask, RetryTask
 * and StartTask turn a panel row's ID back into the install or download task it names.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Adapter;
using DALMEVIA.PCSuit.Adapter.AppMan;
using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Downloading;

using CoreUtils.Common;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using Newtonsoft.Json;
using ProgressEvents;
using StatusEvents;
using PhoneSystem;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.View.AppMan
{
    //
    // 摘要:
    //     程序安装队列处理中心(用于控制多个安装任务)
    internal class AppInstallProvider
    {
        #region 私有变量
        /// <summary>
        /// Backing delegate for InstallProgressEvent. Both finish handlers check it for null and
        /// then invoke it directly, passing the transfer manager's overall index, count and
        /// percentage rather than one task's progress.
        /// </summary>
        private EventHandler<AppInstallProviderProgressArgs> mInstallProgressHandler;
        /// <summary>
        /// Backing delegate for the private mInstallTaskFinished event. It is raised when no market
        /// download is pending any more, either from installManager_AllTaskFinished or from
        /// RemoveFinishedApk(int) after a cancel.
        /// </summary>
        private EventHandler<EventArgs> mInstallTaskFinishedHandler;
        #endregion

        /// <summary>
        /// 安装进度回调事件
        /// </summary>
        public event EventHandler<AppInstallProviderProgressArgs> InstallProgressEvent
        {
            // Synchronized locks the instance for add and remove, so concurrent subscribe and
            // unsubscribe calls can't lose a delegate during the read-combine-write that +=
            // performs.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mInstallProgressHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mInstallProgressHandler -= value;
            }
        }

        /// <summary>
        /// Private event, so outside code can reach mInstallTaskFinishedHandler only through
        /// SetAllTaskFinishedEvent; its accessors are synchronized like the public event's.
        /// </summary>
        private event EventHandler<EventArgs> mInstallTaskFinished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mInstallTaskFinishedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mInstallTaskFinishedHandler -= value;
            }
        }
        //
        // 摘要:
        //     单态实现对象
        private static AppInstallProvider mInstance;
        //
        // 摘要:
        //     安装管理实例
        private FileTransferTaskManager mInstallManager;
        //
        // 摘要:
        //     下载管理实例
        private DownloadManager mDownloadManager;
        //
        // 摘要:
        //     安装ID和下载ID之间映射关系的哈希表
        //     Key：InstallID
        //     Value：DownloadID
        private Hashtable mInstallIDMapDownloadID;
        //
        // 摘要:
        //     安装ID和下载ID之间映射关系的哈希表
        //     Key：DownloadID
        //     Value：InstallID
        private Hashtable mDownloadIDMapInstallID;
        //
        // 摘要:
        //     下载的应用软件(下载地址和本地路径的哈希表)
        //     Key：Url
        //     Value：Path
        //     如果请求下载的应用已经在该哈希表中则不再重新下载
        private Hashtable mDownloadingMarketApp;
        //
        // 摘要:
        //     下载任务和下载日志的哈希表
        //     Key：taskId
        //     Value：UserLog
        // 应用商店下载log记录，用于计算下载速度
        private Hashtable mDownloadTaskMapDownloadingLog;

        /// <summary>
        /// 是否需要将进度展示在任务面板中
        /// </summary>
        public bool IsShowProgressInTaskPanel
        {
            // Write-only from outside. Every handler below reads the backing field before touching
            // ViewFactory.TasksView, so setting it false silences panel updates but not logging,
            // install requests or the progress event.
            set
            {
                this.mIsShowProgressInTaskPanel = value;
            }
        }
        /// <summary>
        /// Starts as true. ProcessOfflineTask sets it back to true for each task it replays, so a
        /// false value set earlier is lost once an offline task is processed.
        /// </summary>
        private bool mIsShowProgressInTaskPanel = true;
        #region 构造方法
        /// <summary>
        /// Creates the single instance on the first call; every later call returns that same object
        /// and its maps and download queue.
        /// </summary>
        public static AppInstallProvider GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new AppInstallProvider();
            }
            return mInstance;
        }
        private AppInstallProvider()
        {
            // Takes the process-wide FileTransferTaskManager. The Wi-Fi path reaches the same
            // object through FileTransferTaskManager.GetInstance(), so both install paths share
            // one queue, and GetTransferState reports on that whole queue.
            mInstallManager = FileTransferTaskManager.GetInstance();
            mInstallIDMapDownloadID = new Hashtable();
            mDownloadIDMapInstallID = new Hashtable();

            // Keyed by the download URL with the guid parameter already appended, so two requests
            // for the same app URL collapse into one download until RemoveFinishedApk takes the
            // entry out.
            mDownloadingMarketApp = new Hashtable();
            mDownloadTaskMapDownloadingLog = new Hashtable();
            // Unlike the install manager, the download manager is created here and belongs to this
            // instance alone.
            mDownloadManager = new DownloadManager();
            // One download runs at a time and queued downloads start on their own, so further
            // market requests wait behind the active one in order.
            mDownloadManager.AutoDownloadFileCount = 1;
            mDownloadManager.AutoStart = true;
            // Every download state change, whether progress, finish, error or stop, goes to
            // downloadManager_downloadStateChange, which is what chains a finished download into
            // an install.
            mDownloadManager.DownloadStateChangeListener += new EventHandler<DownloadStateArgs>(downloadManager_downloadStateChange);
        }
        #endregion
        /// <summary>
        /// 设置将所有安装任务完成的归调
        /// </summary>
        /// <param name="taskEvent"></param>
        internal void SetAllTaskFinishedEvent(EventHandler<EventArgs> taskEvent)
        {
            // Each call adds the caller's handler and also subscribes
            // installManager_AllTaskFinished to the install manager again. Two calls therefore
            // mean two subscriptions, and each one raises the stored handlers once per completion.
            this.mInstallTaskFinished += taskEvent;
            this.mInstallManager.AllTaskFinished += new EventHandler<EventArgs>(this.installManager_AllTaskFinished);
        }

        /// <summary>
        /// 处理离线传输任务
        /// </summary>
        /// <param name="type"></param>
        /// <param name="content"></param>
        /// <param name="isAutoStart"></param>
        internal void ProcessOfflineTask(TaskTypeID.TasksType type, object content, bool isAutoStart)
        {
            // Replays a task from the task panel's stored data. Only the two app task types are
            // handled; any other type, and content that isn't a TaskContent, is ignored without a
            // message.
            if (type == TaskTypeID.TasksType.Local_App
                || type == TaskTypeID.TasksType.Market_App)
            {
                if (content is TaskContent)
                {
                    TaskContent taskContent = (TaskContent)content;
                    // Replayed tasks always report to the panel, whatever the setting was before.
                    mIsShowProgressInTaskPanel = true;
                    // A Local entry already holds the APK path and is installed directly. Its byte
                    // size is turned into the size string that InstallApp takes, and the install
                    // is sent as not from the network, with networkId -1 and reinstall on.
                    if (taskContent.type == TaskContent.Type.Local)
                    {
                        LocalApp app = new LocalApp();
                        app.fullName = taskContent.path;
                        app.name = taskContent.title;
                        app.size = TypeConvert.SetBytesSizetoSizeString(taskContent.size);

                        this.InstallApp(taskContent.title, TypeConvert.SetBytesSizetoSizeString(taskContent.size), taskContent.path, isAutoStart, false, -1, true);
                    }
                    else if (taskContent.type == TaskContent.Type.Network)
                    {
                        // A Network entry's path is the download URL stored by
                        // DownloadInstallAppItem, so the app is downloaded again and installed
                        // once that download finishes.
                        this.DownloadInstallAppItem(taskContent.path, taskContent.title, isAutoStart);
                    }
                }
            }
        }

        /// <summary>
        /// 根据不同的设备类型,通过不同的方式进行安装
        /// </summary>
        /// <param name="name"></param>
        /// <param name="size"></param>
        /// <param name="path"></param>
        /// <param name="isAutoStart"></param>
        /// <param name="isFromNetwork">是否来自网络(是否下载过)</param>
        /// <param name="networkId"></param>
        public void InstallApp(string name, string size, string path, bool isAutoStart, bool isFromNetwork, int networkId, bool isReInstall)
        {
            // A null path returns at once, with no panel row and no event.
            if (path == null)
            {
                return;
            }
            try
            {
                // While the device is disconnecting, the caller's isAutoStart is overridden, so
                // local tasks are queued paused instead of started.
                DeviceConnectionStatus connectedStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                if (connectedStatus == DeviceConnectionStatus.Disconnecting)
                {
                    isAutoStart = false;
                }

                // The transport decides the install path: a WifiDevice gets the APK copied to its
                // storage and installed through SystemAdapter, and any other device goes through
                // AppInstallTask.
                GeneralDevice device = ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice;
                if (device is WifiDevice)
                {
                    this.task_WifiInstall(name, size, path, isAutoStart, isFromNetwork, networkId, isReInstall);
                }
                else
                {
                    this.task_AdbInstall(name, size, path, isAutoStart, isFromNetwork, networkId, isReInstall);
                }
            }
            catch (Exception err)
            {
                // Exceptions from the device lookup or from building and queuing the task go to
                // the global handler instead of being propagated to the caller.
                GlobalException.GetInstance().Handle(err);
            }
        }
        //
        // 摘要:
        //     使用Wifi安装应用
        private void task_WifiInstall(string name
            , string size
            , string path
            , bool isAutoStart
            , bool isFromNetwork
            , int networkId
            , bool isReinstall)
        {
            // Target folder on the device's storage; devices reporting API level Android_14 get
            // the /mnt-prefixed form instead.
            string destPath = "/sdcard/download/";
            if (AdapterParent.GetApiLevel() == CoreUtils.Consts.AndroidOS.APILevel.Android_14)
            {
                destPath = "/mnt/sdcard/download/";
            }
            // The destination is the folder plus the display name, so the device-side file is
            // named after the app. A null size string gives a fileSize of 0. The Market_App or
            // Local_App type set here is what the finish and error handlers later test before
            // translating the ID.
            FileTransferTask task = new FileTransferTask(new FileTransferModels.FileTransferTask
            {
                destPath = destPath + name,
                fileName = name,
                fileSize = size == null ? 0L : TypeConvert.GetBytesSizefromSizeString(size),
                localPath = path,
                transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                transType = FileTransferModels.FileTransferTask.Type.App,
                taskType = isFromNetwork ? TaskTypeID.TasksType.Market_App : TaskTypeID.TasksType.Local_App
            });
            // All three outcomes come back to this class; the finish handler is where the install
            // request is actually sent to the device.
            task.TransferProgressEvent += new EventHandler<TaskEventArgs>(task_WifiTransferProgressEvent);
            task.TaskFinishedEvent += new EventHandler<TaskEventArgs>(task_WifiTaskFinishedEvent);
            task.TaskErrorEvent += new EventHandler<TaskEventArgs>(task_WifiTaskErrorEvent);
            int taskID;
            // These four collect what the panel row shows. antoStart controls the start icon, so
            // it is true exactly when the task was left paused.
            var typeState = TaskTypeID.TasksType.Local_App;
            var message = (string)null;
            var taskMessage = (string)null;
            var antoStart = false;
            // A market app is added unstarted and recorded in both ID maps before it may be
            // started, so even its first progress event can be translated to the download ID.
            // isAutoStart isn't consulted on this branch; the connection state alone decides
            // whether it starts.
            if (isFromNetwork)
            {
                taskID = FileTransferTaskManager.GetInstance().AddTask(task, false);
                LogEx.TRACE("[APP]", "mInstallManager.AddTask****** taskID: " + taskID);
                // Both maps keep the first pairing they see: a repeated install ID or download ID
                // leaves the earlier entry in place.
                lock (mInstallIDMapDownloadID)
                {
                    if (!mInstallIDMapDownloadID.ContainsKey(taskID))
                    {
                        mInstallIDMapDownloadID.Add(taskID, networkId);
                        LogEx.TRACE("[APP]", "mInstallIDMapDownloadID");
                    }
                }

                lock (mDownloadIDMapInstallID)
                {
                    if (!mDownloadIDMapInstallID.ContainsKey(networkId))
                    {
                        mDownloadIDMapInstallID.Add(networkId, taskID);
                        LogEx.TRACE("[APP]", "mInstallIDMapDownloadID");
                    }
                }
                DeviceConnectionStatus deviceStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                // Started only when the connection is neither switching to offline Wi-Fi nor
                // disconnecting; otherwise the task stays queued and the row shows Paused with a
                // start icon.
                if ((deviceStatus != DeviceConnectionStatus.OfflineSwitching2Wifi) && (deviceStatus != DeviceConnectionStatus.Disconnecting))
                {
                    FileTransferTaskManager.GetInstance().Start(taskID);
                    message = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Waiting_Text;
                    taskMessage = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Install_Ready;
                }
                else
                {
                    message = DALMEVIA.PCSuit.Properties.Resources.Task_Paused;
                    taskMessage = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Install_Ready;
                    antoStart = true;
                }
                typeState = TaskTypeID.TasksType.Market_App;
                // From here on the panel row uses the download ID, so the row created at download
                // time is updated in place instead of a second row appearing.
                taskID = networkId;
            }
            else
            {
                // Local apps start according to isAutoStart, and their panel row is keyed by the
                // install task ID itself.
                taskID = FileTransferTaskManager.GetInstance().AddTask(task, isAutoStart);
                message = isAutoStart ? DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Waiting_Text : DALMEVIA.PCSuit.Properties.Resources.Task_Paused;
                taskMessage = isAutoStart ? DALMEVIA.PCSuit.Properties.Resources.Task_Queuing : null;
                typeState = TaskTypeID.TasksType.Local_App;
                antoStart = !isAutoStart;
            }
            // The stored TaskContent is of type Local with the local APK path even for a market
            // app, so a replay through ProcessOfflineTask installs the already downloaded file
            // instead of downloading again.
            if (this.mIsShowProgressInTaskPanel)
            {
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = typeState,
                    id = taskID.ToString(),
                    title = name,
                    message = taskMessage,
                    isShowCancelIcon = true,
                    isShowStartIcon = antoStart,
                    state = message,
                    dataContent = new TaskContent
                    {
                        title = name,
                        path = path,
                        size = (size == null) ? 0L : TypeConvert.GetBytesSizefromSizeString(size),
                        type = TaskContent.Type.Local
                    },
                    status = TaskTypeID.TasksStatus.Success
                });
            }
        }
        /// <summary>
        /// Progress while the APK is copied to device storage. For market apps the install ID is
        /// mapped back to the download ID, so the existing row moves on instead of a new one
        /// appearing.
        /// </summary>
        private void task_WifiTransferProgressEvent(object sender, TaskEventArgs e)
        {
            if ((e != null) && (e.Args != null))
            {
                // The null check covers a missing Args; Args is then cast to
                // TransferProgressEventArgs, and the cast throws if it holds another type.
                TransferProgressEventArgs progressArgs = (TransferProgressEventArgs)e.Args;
                int taskID = e.TaskID;
                // Lookup only. The finish and error events still need this mapping, so nothing is
                // removed here.
                lock (mInstallIDMapDownloadID)
                {
                    if (mInstallIDMapDownloadID.ContainsKey(taskID))
                    {
                        LogEx.TRACE("[APP]", "Install Source************** id=" + taskID);
                        taskID = (int)mInstallIDMapDownloadID[taskID];
                    }
                }
                // The log shows one decimal while the panel shows whole percent: a progress of
                // 42.46 logs as 42.5 and displays as 42%.
                LogEx.TRACE("[APP]", "Install ************** sid=" + taskID + "; title=; percentage=" + Math.Round(progressArgs.progress, 1));
                if (this.mIsShowProgressInTaskPanel)
                {
                    ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                    {
                        type = (progressArgs.taskItem == null) ? TaskTypeID.TasksType.Local_App : progressArgs.taskItem.taskType,
                        id = taskID.ToString(),
                        message = DALMEVIA.PCSuit.Properties.Resources.Task_to_Import,
                        percentage = Math.Round(progressArgs.progress, 0).ToString(),
                        isShowCancelIcon = true,
                        state = Math.Round(progressArgs.progress, 0) + "%",
                        status = TaskTypeID.TasksStatus.Success
                    });
                }
            }
        }
        /// <summary>
        /// Runs when the copy to the device is done. The install request is sent here, so a
        /// successful transfer can still end as a Failed row.
        /// </summary>
        private void task_WifiTaskFinishedEvent(object sender, TaskEventArgs e)
        {
            TaskStatusEventArgs args = (TaskStatusEventArgs)e.Args;
            if ((args != null) && (args.taskItem != null))
            {
                int taskID = e.TaskID;
                // A finished market task leaves both maps now. The first lookup replaces taskID
                // with the download ID, so the second removal and the panel row both use that ID.
                if (args.taskItem.taskType == TaskTypeID.TasksType.Market_App)
                {
                    int downloadID;
                    lock (mInstallIDMapDownloadID)
                    {
                        if (mInstallIDMapDownloadID.ContainsKey(taskID))
                        {
                            downloadID = (int)mInstallIDMapDownloadID[taskID];
                            mInstallIDMapDownloadID.Remove(taskID);
                            taskID = downloadID;
                        }
                    }
                    lock (mDownloadIDMapInstallID)
                    {
                        if (mDownloadIDMapInstallID.ContainsKey(taskID))
                        {
                            mDownloadIDMapInstallID.Remove(taskID);
                        }
                    }
                }
                // installSent is true only when SystemAdapter.InstallApk reports success for the
                // device-side path, and that result alone picks between the Finished and the
                // Failed row.
                bool installSent = false;
                if ((args.taskItem != null) && SystemAdapter.GetInstance().InstallApk(args.taskItem.destPath))
                {
                    LogEx.TRACE("[APP]", "Install ************** sid=" + taskID + "; title=" + args.taskItem.fileName + "; finished");
                    installSent = true;
                }
                if (this.mIsShowProgressInTaskPanel)
                {
                    if (installSent)
                    {
                        ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                        {
                            type = args.taskItem.taskType,
                            id = taskID.ToString(),
                            state = DALMEVIA.PCSuit.Properties.Resources.Task_Finished,
                            message = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_WifiTransfered,
                            isShowCancelIcon = true,
                            status = TaskTypeID.TasksStatus.Success
                        });
                    }
                    else
                    {
                        ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                        {
                            type = args.taskItem.taskType,
                            id = taskID.ToString(),
                            state = DALMEVIA.PCSuit.Properties.Resources.Task_Failed,
                            message = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_WifiTransfer_Failed,
                            isShowCancelIcon = true,
                            status = TaskTypeID.TasksStatus.Failed
                        });
                    }
                }
                // Subscribers get the transfer manager's overall state rather than this task's,
                // and they are notified whether or not the install request succeeded.
                if (this.mInstallProgressHandler != null)
                {
                    AppInstallProviderProgressArgs progressArgs = new AppInstallProviderProgressArgs();
                    FileTransferTaskManager.GetInstance().GetTransferState(out progressArgs.index, out progressArgs.count, out progressArgs.precent);
                    this.mInstallProgressHandler(this, progressArgs);
                }
            }
        }

        /// <summary>
        /// wifi安装应用出错
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void task_WifiTaskErrorEvent(object sender, TaskEventArgs e)
        {
            // A failed copy keeps both map entries, so RetryTask and CancelTask can still reach
            // the install task from the panel's download ID.
            TaskStatusEventArgs args = (TaskStatusEventArgs)e.Args;
            if ((args != null) && (args.taskItem != null))
            {
                int taskID = e.TaskID;
                if (args.taskItem.taskType == TaskTypeID.TasksType.Market_App)
                {
                    lock (mInstallIDMapDownloadID)
                    {
                        if (mInstallIDMapDownloadID.ContainsKey(taskID))
                        {
                            taskID = (int)mInstallIDMapDownloadID[taskID];
                        }
                    }
                }
                // The failed row offers retry and cancel and shows a fixed message; the task's
                // detailed status string goes only to the error log.
                if (this.mIsShowProgressInTaskPanel)
                {
                    ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                    {
                        type = args.taskItem.taskType,
                        id = taskID.ToString(),
                        message = ResourcesApp.AppMan_WifiError,
                        title = args.taskItem.fileName,
                        isShowRetryIcon = true,
                        isShowCancelIcon = true,
                        state = DALMEVIA.PCSuit.Properties.Resources.Task_Failed,
                        status = TaskTypeID.TasksStatus.Failed
                    });
                }
                LogEx.ERROR("[APP]", args.statusString);
            }
        }

        /// <summary>
        /// 使用Android Debug Bridge安装应用
        /// </summary>
        /// <param name="name"></param>
        /// <param name="size"></param>
        /// <param name="path"></param>
        /// <param name="isAutoStart"></param>
        /// <param name="isFromNetwork">是否来自网络(是否下载过)</param>
        /// <param name="networkId"></param>
        private void task_AdbInstall(string name
            , string size
            , string path
            , bool isAutoStart
            , bool isFromNetwork
            , int networkId
            , bool isReinstall)
        {
            // The struct carries what AppInstallTask needs: market or local type, display name,
            // size string, APK path and the reinstall flag. isNeedDelete is set to false.
            AppInstallTaskStruct taskStruct = new AppInstallTaskStruct();
            taskStruct.apkType = isFromNetwork ? TaskTypeID.TasksType.Market_App : TaskTypeID.TasksType.Local_App;
            taskStruct.itemName = name;
            taskStruct.itemSize = size;
            taskStruct.path = path;
            taskStruct.isReinstall = isReinstall;
            taskStruct.isNeedDelete = false;

            DALMEVIA.PCSuit.Adapter.AppMan.AppInstallTask task = new DALMEVIA.PCSuit.Adapter.AppMan.AppInstallTask(taskStruct);
            // The progress, error and finish events carry args whose taskItem is this struct,
            // which is how the handlers read back the type and name.
            task.TaskFinishedEvent += new EventHandler<TaskEventArgs>(task_TaskFinishedEvent);
            task.TaskErrorEvent += new EventHandler<TaskEventArgs>(task_TaskErrorEvent);
            task.InstallProgressEvent += new EventHandler<TaskEventArgs>(task_InstallProgressEvent);
            int taskID;
            var typeState = TaskTypeID.TasksType.Local_App;
            var message = (string)null;
            var taskMessage = (string)null;
            var antoStart = false;
            if (isFromNetwork)
            {
                // AddTask is made under a lock on the manager on this path, as are the calls in
                // CancelTask, RetryTask and StartTask, so those calls don't interleave with the
                // add.
                lock (mInstallManager)
                {
                    taskID = this.mInstallManager.AddTask(task, false);
                }
                LogEx.TRACE("[APP]", "mInstallManager.AddTask****** taskID: " + taskID);
                // Same two-way mapping as the Wi-Fi path, and again the first pairing recorded for
                // an ID is kept.
                lock (mInstallIDMapDownloadID)
                {
                    if (!mInstallIDMapDownloadID.ContainsKey(taskID))
                    {
                        mInstallIDMapDownloadID.Add(taskID, networkId);
                        LogEx.TRACE("[APP]", "mInstallIDMapDownloadID");
                    }
                }

                lock (mDownloadIDMapInstallID)
                {
                    if (!mDownloadIDMapInstallID.ContainsKey(networkId))
                    {
                        mDownloadIDMapInstallID.Add(networkId, taskID);
                        LogEx.TRACE("[APP]", "mInstallIDMapDownloadID");
                    }
                }
                DeviceConnectionStatus deviceStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                // Same connection rule as the Wi-Fi path; only the row message differs, announcing
                // the install itself rather than a copy that is ready.
                if ((deviceStatus != DeviceConnectionStatus.OfflineSwitching2Wifi) && (deviceStatus != DeviceConnectionStatus.Disconnecting))
                {
                    this.mInstallManager.Start(taskID);
                    message = ResourcesApp.AppMan_Waiting_Text;
                    taskMessage = ResourcesApp.AppMan_Install_Text;
                }
                else
                {
                    message = DALMEVIA.PCSuit.Properties.Resources.Task_Paused;
                    taskMessage = ResourcesApp.AppMan_Install_Text;
                    antoStart = true;
                }
                typeState = TaskTypeID.TasksType.Market_App;
                // The row keeps the download ID, matching the row that DownloadInstallAppItem
                // created for this app.
                taskID = networkId;
            }
            else
            {
                lock (mInstallManager)
                {
                    // Local APKs start only when isAutoStart is set; otherwise the row shows
                    // Paused and a start icon, which leads to StartTask.
                    taskID = mInstallManager.AddTask(task, isAutoStart);
                }
                message = isAutoStart ? ResourcesApp.AppMan_Waiting_Text : DALMEVIA.PCSuit.Properties.Resources.Task_Paused;
                taskMessage = isAutoStart ? DALMEVIA.PCSuit.Properties.Resources.Task_Queuing : null;
                typeState = TaskTypeID.TasksType.Local_App;
                antoStart = !isAutoStart;
            }
            // As on the Wi-Fi path, the stored TaskContent points to the local APK with type
            // Local, so a replay installs that file.
            if (this.mIsShowProgressInTaskPanel)
            {
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = typeState,
                    id = taskID.ToString(),
                    title = name,
                    message = taskMessage,
                    isShowCancelIcon = true,
                    isShowStartIcon = antoStart,
                    state = message,
                    dataContent = new TaskContent
                    {
                        title = name,
                        path = path,
                        size = TypeConvert.GetBytesSizefromSizeString(size),
                        type = TaskContent.Type.Local
                    },
                    status = TaskTypeID.TasksStatus.Success
                });
            }
        }
        //
        // 摘要:
        //     获取不同APK任务的安装进度
        private void task_InstallProgressEvent(object sender, TaskEventArgs e)
        {
            // The null check covers a missing Args; Args is cast to AppInstallTaskProgressArgs
            // first, and that cast throws for another type.
            AppInstallTaskProgressArgs args = (AppInstallTaskProgressArgs)e.Args;
            if (args != null)
            {
                int taskID = e.TaskID;
                // Market tasks are found in mInstallIDMapDownloadID and shown under their download
                // ID; local tasks aren't in the map and keep their install ID.
                lock (this.mInstallIDMapDownloadID)
                {
                    if (this.mInstallIDMapDownloadID.ContainsKey(taskID))
                    {
                        LogEx.TRACE("[APP]", "Install Source************** id=" + taskID);
                        taskID = (int)this.mInstallIDMapDownloadID[taskID];
                    }
                }
                LogEx.TRACE("[APP]", "Install ************** sid=" + taskID + "; title=" + args.taskItem.itemName + "; percentage=" + Math.Round(args.progress, 1));
                if (this.mIsShowProgressInTaskPanel)
                {
                    // The cancel icon is hidden while the APK is being installed, unlike in the
                    // rows for queued, paused, copying or failed tasks.
                    ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                    {
                        type = args.taskItem.apkType,
                        id = taskID.ToString(),
                        title = args.taskItem.itemName,
                        message = ResourcesApp.AppMan_Installing_Text,
                        percentage = Math.Round(args.progress, 0).ToString(),
                        isShowCancelIcon = false,
                        state = Math.Round(args.progress, 0) + "%",
                        status = TaskTypeID.TasksStatus.Success
                    });
                }
            }
        }
        //
        // 摘要:
        //     获取不同APK任务的失败情况
        private void task_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            // The mapping is only read here, not removed, so a retry from the failed row still
            // reaches the same install task.
            AppInstallTaskErrorArgs args = (AppInstallTaskErrorArgs)e.Args;
            if ((args != null) && (args.taskItem != null))
            {
                int taskID = e.TaskID;
                if (args.taskItem.apkType == TaskTypeID.TasksType.Market_App)
                {
                    lock (this.mInstallIDMapDownloadID)
                    {
                        if (this.mInstallIDMapDownloadID.ContainsKey(taskID))
                        {
                            taskID = (int)this.mInstallIDMapDownloadID[taskID];
                        }
                    }
                }
                // The row shows the task's own error text, and the same text is written to the
                // error log.
                if (this.mIsShowProgressInTaskPanel)
                {
                    ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                    {
                        type = args.taskItem.apkType,
                        id = taskID.ToString(),
                        message = args.errorMessage,
                        title = args.taskItem.itemName,
                        isShowRetryIcon = true,
                        isShowCancelIcon = true,
                        state = DALMEVIA.PCSuit.Properties.Resources.Task_Failed,
                        status = TaskTypeID.TasksStatus.Failed
                    });
                }
                LogEx.ERROR("[APP]", args.errorMessage);
            }
        }

        //
        // 摘要:
        //     安装完成
        private void task_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            // End of an ADB install. For market apps both map entries are removed and the row is
            // then finished under the download ID.
            AppInstallTaskFinishArgs args = (AppInstallTaskFinishArgs)e.Args;
            if ((args != null) && (args.taskItem != null))
            {
                int taskID = e.TaskID;
                if (args.taskItem.apkType == TaskTypeID.TasksType.Market_App)
                {
                    int downloadID;
                    lock (this.mInstallIDMapDownloadID)
                    {
                        if (this.mInstallIDMapDownloadID.ContainsKey(taskID))
                        {
                            downloadID = (int)this.mInstallIDMapDownloadID[taskID];
                            this.mInstallIDMapDownloadID.Remove(taskID);
                            taskID = downloadID;
                        }
                    }
                    lock (this.mDownloadIDMapInstallID)
                    {
                        if (this.mDownloadIDMapInstallID.ContainsKey(taskID))
                        {
                            this.mDownloadIDMapInstallID.Remove(taskID);
                        }
                    }
                }
                LogEx.TRACE("[APP]", "Install ************** sid=" + taskID + "; title=" + args.taskItem.itemName + "; finished");
                if (this.mIsShowProgressInTaskPanel)
                {
                    ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                    {
                        type = args.taskItem.apkType,
                        id = taskID.ToString(),
                        state = DALMEVIA.PCSuit.Properties.Resources.Task_Finished,
                        isShowCancelIcon = true,
                        percentage = "100",
                        status = TaskTypeID.TasksStatus.Success
                    });
                }
            }
            // Sits outside the args check, so overall progress is reported even when Args or its
            // taskItem is null. It reads the state of FileTransferTaskManager.GetInstance(), the
            // same object as mInstallManager.
            if (this.mInstallProgressHandler != null)
            {
                AppInstallProviderProgressArgs progressArgs = new AppInstallProviderProgressArgs();
                FileTransferTaskManager.GetInstance().GetTransferState(out progressArgs.index, out progressArgs.count, out progressArgs.precent);
                this.mInstallProgressHandler(this, progressArgs);
            }
        }
        //
        // 摘要:
        //     所有安装任务完成
        private void installManager_AllTaskFinished(object sender, EventArgs e)
        {
            // Completion is forwarded only while no market download is listed in
            // mDownloadingMarketApp, since a pending download still leads to another install.
            // Entries leave that table when a download finishes or stops, or when its row is
            // cancelled.
            if ((this.mDownloadingMarketApp != null) && (this.mDownloadingMarketApp.Count == 0) && (this.mInstallTaskFinishedHandler != null))
            {
                this.mInstallTaskFinishedHandler(this, new EventArgs());
            }
        }
        //
        // 摘要:
        //     下载并安装应用程序
        //
        // 参数:
        //   downloadUrl:
        public void DownloadInstallAppItem(string downloadUrl, string appName, bool isAutoStart)
        {
            // Both values come from Config: the folder for downloaded APKs and the guid added to
            // every download URL.
            string offlineAppPath = Config.GetOfflineAppPath();
            string gUIDValue = Config.GetGUIDValue();
            // The guid is added as a new parameter or a further one: a URL ending in ?a=1 becomes
            // ?a=1&guid=…, one without a query gets ?guid=…. A null URL takes the else branch and
            // becomes ?guid=… on its own.
            if ((downloadUrl != null) && downloadUrl.Contains("?"))
            {
                downloadUrl = downloadUrl + "&guid=" + gUIDValue;
            }
            else
            {
                downloadUrl = downloadUrl + "?guid=" + gUIDValue;
            }
            // The log records the URL with the guid but the app name as given, before characters
            // that are illegal in file names are stripped.
            AppMarketDownloadLog log = new AppMarketDownloadLog();
            log.url = downloadUrl;
            log.title = appName;
            try
            {
                // The target is the offline folder plus the cleaned app name and .apk; an existing
                // file of that name is deleted first so the new download doesn't land on an old
                // APK. Any exception here is caught and ignored, and the method goes on with
                // whatever offlineAppPath holds.
                TypeConvert.RemoveUnAcceptedFileNameCharacter(ref appName);
                offlineAppPath = offlineAppPath + appName + ".apk";
                if (File.Exists(offlineAppPath))
                {
                    File.Delete(offlineAppPath);
                }
            }
            catch (Exception)
            {
            }
            // A URL already in the table returns at once, with no second download, row or log. The
            // entry is removed by RemoveFinishedApk when the download finishes, stops or its row
            // is cancelled.
            lock (mDownloadingMarketApp)
            {
                if (!mDownloadingMarketApp.ContainsKey(downloadUrl))
                {
                    mDownloadingMarketApp.Add(downloadUrl, offlineAppPath);
                }
                else
                {
                    return;
                }
            }
            int taskId = -1;
            lock (mDownloadManager)
            {
                // The ID returned here becomes the panel row ID and, once the download finishes,
                // the networkId handed to InstallApp.
                taskId = mDownloadManager.AddTask(downloadUrl, offlineAppPath, isAutoStart);
            }
            // The log type is the URL's domain. Start opens the timing that Finish or Stop closes
            // in downloadManager_downloadStateChange.
            log.type = TypeConvert.GetUrlDomainName(downloadUrl);
            log.format = ".apk";
            log.Start();
            lock (this.mDownloadTaskMapDownloadingLog)
            {
                // Hashtable.Add throws if this ID is already present; entries are removed on
                // finish, error and stop.
                this.mDownloadTaskMapDownloadingLog.Add(taskId, log);
            }
            if (this.mIsShowProgressInTaskPanel)
            {
                // The row stores a TaskContent of type Network with the URL, so ProcessOfflineTask
                // can replay it as a download. isAutoStart picks Queuing or Paused and whether the
                // start icon shows.
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = TaskTypeID.TasksType.Market_App,
                    id = taskId.ToString(),
                    title = appName,
                    message = DALMEVIA.PCSuit.Properties.Resources.Task_Download,
                    isShowCancelIcon = true,
                    isShowStartIcon = !isAutoStart,
                    state = isAutoStart ? DALMEVIA.PCSuit.Properties.Resources.Task_Queuing : DALMEVIA.PCSuit.Properties.Resources.Task_Paused,
                    dataContent = new TaskContent
                    {
                        path = downloadUrl,
                        title = appName,
                        type = TaskContent.Type.Network
                    },
                    status = TaskTypeID.TasksStatus.Success
                });
            }
        }
        //
        // 摘要:
        //     下载状态改变处理
        private void downloadManager_downloadStateChange(object sender, DownloadStateArgs e)
        {
            // sid is the download ID and doubles as the panel row ID in every branch below.
            if (e != null)
            {
                FileInfo info;
                LogDataItem logItem;
                AppMarketDownloadLog log;
                if (e.state == DownloadState.FINISHED)
                {
                    // A FINISHED event whose file is missing skips logging and install, but its
                    // URL is still cleared from the pending table.
                    if (File.Exists(e.localFile))
                    {
                        LogEx.TRACE("[APP]", "FINISHED****** sid: " + e.sid + "; title=" + e.title + "; Progress=" + e.progress);
                        info = new FileInfo(e.localFile);
                        logItem = null;
                        // The log takes the file's size and is finished, serialized to JSON with
                        // Json.NET and removed from the table, so it is written only once.
                        lock (this.mDownloadTaskMapDownloadingLog)
                        {
                            if ((this.mDownloadTaskMapDownloadingLog != null) && this.mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                            {
                                log = (AppMarketDownloadLog)this.mDownloadTaskMapDownloadingLog[e.sid];
                                log.size = info.Length;
                                log.status = DownloadStatus.Success;
                                log.Finish();
                                logItem = new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log));
                                mDownloadTaskMapDownloadingLog.Remove(e.sid);
                            }
                        }
                        // logItem stays null when no log was registered for this sid, and AddLog
                        // receives that null.
                        UserActionLog.GetInstance().AddLog(logItem);
                        // Adds the downloaded file's byte count to the running downloaded total.
                        Cache.DownloadedHelper.GetInstance().Add(info.Length);
                        if (this.mIsShowProgressInTaskPanel)
                        {
                            // The row switches to the waiting-to-install state at 100% before the
                            // install is queued, so the same row carries on into the install.
                            ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                            {
                                type = TaskTypeID.TasksType.Market_App,
                                id = e.sid.ToString(),
                                title = e.title,
                                message = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Install_Ready,
                                state = DALMEVIA.PCSuit.Properties.ResourcesApp.AppMan_Waiting_Text,
                                percentage = "100",
                                isShowCancelIcon = true,
                                status = TaskTypeID.TasksStatus.Success
                            });
                        }
                        // Chains into installation with autostart on, marked as coming from the
                        // network, with the download ID as networkId, so the install path links
                        // the two IDs and keeps this row.
                        this.InstallApp(e.title, 
                            TypeConvert.SetBytesSizetoSizeString(info.Length), 
                            e.localFile, 
                            true, 
                            true, 
                            e.sid, 
                            true);
                    }
                    // Clears the entry by local path so the same URL can be requested again; this
                    // string overload never raises the all-finished event.
                    this.RemoveFinishedApk(e.localFile);
                }
                else if (e.state == DownloadState.DOWNLOADING)
                {
                    LogEx.TRACE("[APP]", "DownloadState.DOWNLOADING-------- sid: " + e.sid + "; title=" + e.title + "; Progress=" + e.progress);
                    if (this.mIsShowProgressInTaskPanel)
                    {
                        // Speed is the rate divided by 1000 and rounded: a rate of 153600 shows as
                        // 154KB/s.
                        ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                        {
                            type = TaskTypeID.TasksType.Market_App,
                            id = e.sid.ToString(),
                            title = e.title,
                            percentage = e.progress.ToString(),
                            speed = Math.Round(e.rate / 1000.0, 0) + "KB/s",
                            state = e.progress + "%",
                            message = DALMEVIA.PCSuit.Properties.Resources.Task_Download,
                            isShowCancelIcon = true,
                            status = TaskTypeID.TasksStatus.Success
                        });
                    }
                }
                else if (e.state == DownloadState.ERROR)
                {
                    // An error finishes the log as failed. The URL stays in the pending table, so
                    // a new request for it returns early until the row is cancelled, while
                    // RetryTask restarts the same download by its ID.
                    logItem = null;
                    lock (this.mDownloadTaskMapDownloadingLog)
                    {
                        if ((this.mDownloadTaskMapDownloadingLog != null) && this.mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                        {
                            log = (AppMarketDownloadLog)this.mDownloadTaskMapDownloadingLog[e.sid];
                            log.status = DownloadStatus.Error;
                            log.Stop();
                            logItem = new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log));
                            mDownloadTaskMapDownloadingLog.Remove(e.sid);
                        }
                    }
                    UserActionLog.GetInstance().AddLog(logItem);
                    if (this.mIsShowProgressInTaskPanel)
                    {
                        ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                        {
                            type = TaskTypeID.TasksType.Market_App,
                            id = e.sid.ToString(),
                            state = DALMEVIA.PCSuit.Properties.Resources.Task_Failed,
                            isShowRetryIcon = true,
                            isShowCancelIcon = true,
                            status = TaskTypeID.TasksStatus.Failed
                        });
                    }
                }
                else if (e.state == DownloadState.STOPPED)
                {
                    // A stopped download drops its log without writing it and frees its URL for a
                    // new request.
                    lock (this.mDownloadTaskMapDownloadingLog)
                    {
                        if ((this.mDownloadTaskMapDownloadingLog != null) && this.mDownloadTaskMapDownloadingLog.ContainsKey(e.sid))
                        {
                            this.mDownloadTaskMapDownloadingLog.Remove(e.sid);
                        }
                    }
                    LogEx.TRACE("[APP]", "STOPPED****** sid: " + e.sid + "; title=" + e.title + "; Progress=" + e.progress);
                    this.RemoveFinishedApk(e.localFile);
                }
            }
        }
        //
        // 摘要:
        //     清除不需要下载的APK
        private void RemoveFinishedApk(string localFilePath)
        {
            // Only the local path is known here, so the table is scanned for the first URL whose
            // value matches, and that entry is removed.
            lock (this.mDownloadingMarketApp)
            {
                if (this.mDownloadingMarketApp.ContainsValue(localFilePath))
                {
                    string key = null;
                    IDictionaryEnumerator enumerator = this.mDownloadingMarketApp.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Value.Equals(localFilePath))
                        {
                            key = (string)enumerator.Key;
                            break;
                        }
                    }
                    this.mDownloadingMarketApp.Remove(key);
                }
            }
        }

        /// <summary>
        /// Used by CancelTask. It asks the download manager for the task's URL, removes that entry,
        /// and raises the all-finished event once no market download remains. Nothing happens when
        /// the manager doesn't know the ID.
        /// </summary>
        private void RemoveFinishedApk(int downLoadTaskId)
        {
            string url = null;
            string targetFile = null;
            if ((this.mDownloadManager != null) && this.mDownloadManager.GetTaskInfo(downLoadTaskId, ref url, ref targetFile))
            {
                bool isEmpty = false;
                lock (this.mDownloadingMarketApp)
                {
                    if (this.mDownloadingMarketApp.ContainsKey(url))
                    {
                        this.mDownloadingMarketApp.Remove(url);
                    }
                    if (this.mDownloadingMarketApp.Count == 0)
                    {
                        isEmpty = true;
                    }
                }
                if (isEmpty && (this.mInstallTaskFinishedHandler != null))
                {
                    this.mInstallTaskFinishedHandler(this, new EventArgs());
                }
            }
        }
        //
        // 摘要:
        //     取消任务
        public void CancelTask(TaskTypeID.TasksType type, string id)
        {
            // A null or empty id does nothing. Any other id must parse as an integer, because
            // Convert.ToInt32 throws otherwise.
            if (!string.IsNullOrEmpty(id))
            {
                LogEx.TRACE("[APP]", "CancelTask****** id=: " + id + "; Type = " + type);
                int downLoadTaskId = Convert.ToInt32(id);
                int installID = -1;
                // Only a market row's ID is a download ID; a local row's names no download.
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    this.RemoveFinishedApk(downLoadTaskId);
                }
                // For a market app the panel ID is the download ID and the install ID is looked
                // up; for a local app the panel ID already is the install ID. installID stays -1 when
                // no install exists yet.
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    // The reverse entry goes here; the forward entry, keyed by the install ID, is
                    // removed further down once that ID is known.
                    lock (this.mDownloadIDMapInstallID)
                    {
                        if (this.mDownloadIDMapInstallID.ContainsKey(downLoadTaskId))
                        {
                            installID = (int)this.mDownloadIDMapInstallID[downLoadTaskId];
                            this.mDownloadIDMapInstallID.Remove(downLoadTaskId);
                        }
                    }
                }
                else if (type == TaskTypeID.TasksType.Local_App)
                {
                    installID = downLoadTaskId;
                }
                lock (this.mInstallManager)
                {
                    // Removes the install task; for a market app that is still downloading,
                    // installID is still -1 at this point.
                    this.mInstallManager.Remove(installID);
                }
                // A market row's ID is passed to the download manager too, since the row may still
                // be downloading and have no install task yet.
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    lock (this.mDownloadManager)
                    {
                        this.mDownloadManager.RemoveTask(downLoadTaskId);
                    }
                }
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    lock (this.mInstallIDMapDownloadID)
                    {
                        if (this.mInstallIDMapDownloadID.ContainsKey(installID))
                        {
                            this.mInstallIDMapDownloadID.Remove(installID);
                        }
                    }
                }
                // The row is removed by the id exactly as given, so a market row is removed under
                // its download ID.
                ViewFactory.TasksView.RemoveTaskViewItem(new TasksData
                {
                    type = type,
                    id = id,
                    status = TaskTypeID.TasksStatus.Success
                });
            }
        }
        //
        // 摘要:
        //     重试任务
        public void RetryTask(TaskTypeID.TasksType type, string id)
        {
            // Retry prefers an existing install task: a market row with a mapped install restarts
            // that install, otherwise the download is restarted under the same ID.
            if (!string.IsNullOrEmpty(id))
            {
                int key = Convert.ToInt32(id);
                int installID = -1;
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    lock (this.mDownloadIDMapInstallID)
                    {
                        if (this.mDownloadIDMapInstallID.ContainsKey(key))
                        {
                            installID = (int)this.mDownloadIDMapInstallID[key];
                        }
                    }
                }
                else
                {
                    installID = key;
                }
                // For a Local_App row installID equals the parsed key, so every local row takes
                // this branch unless its key is -1.
                if (installID != -1)
                {
                    lock (this.mInstallManager)
                    {
                        this.mInstallManager.Start(installID);
                    }
                    ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                    {
                        id = id,
                        type = type,
                        percentage = "0",
                        state = DALMEVIA.PCSuit.Properties.Resources.Task_Queuing,
                        message = ResourcesApp.AppMan_Install_Text,
                        isShowCancelIcon = true,
                        status = TaskTypeID.TasksStatus.Success
                    });
                }
                else if (key != -1)
                {
                    // Reached for market rows that have no install task yet, such as a failed
                    // download; the download manager restarts it by its ID.
                    lock (this.mDownloadManager)
                    {
                        this.mDownloadManager.StartTask(key);
                    }
                    ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                    {
                        id = id,
                        type = type,
                        percentage = "0",
                        state = DALMEVIA.PCSuit.Properties.Resources.Task_Queuing,
                        message = DALMEVIA.PCSuit.Properties.Resources.Task_Download,
                        isShowCancelIcon = true,
                        status = TaskTypeID.TasksStatus.Success
                    });
                }
            }
        }
        //
        // 摘要:
        //     启动任务
        public void StartTask(TaskTypeID.TasksType type, string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                // The row is marked queued at 0% before anything is started.
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    id = id,
                    type = type,
                    message = ResourcesApp.AppMan_Waiting_Text,
                    percentage = "0",
                    isShowCancelIcon = true,
                    state = DALMEVIA.PCSuit.Properties.Resources.Task_Queuing,
                    status = TaskTypeID.TasksStatus.Success
                });
                int key = Convert.ToInt32(id);
                int installID = -1;
                if (type == TaskTypeID.TasksType.Market_App)
                {
                    lock (this.mDownloadIDMapInstallID)
                    {
                        if (this.mDownloadIDMapInstallID.ContainsKey(key))
                        {
                            installID = (int)this.mDownloadIDMapInstallID[key];
                        }
                    }
                }
                else
                {
                    installID = key;
                }
                // Unlike RetryTask, both steps run: the install is started when an install ID is
                // known, and the key is also passed to the download manager's StartTask, which for
                // a local row is the install ID.
                if (installID != -1)
                {
                    lock (this.mInstallManager)
                    {
                        this.mInstallManager.Start(installID);
                    }
                }
                if (key != -1)
                {
                    lock (this.mDownloadManager)
                    {
                        this.mDownloadManager.StartTask(key);
                    }
                }
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Quit()
        {
            // Removes every download and shuts down the download and install managers, then drops
            // both ID maps; mDownloadingMarketApp and the log table are kept.
            if (this.mDownloadManager != null)
            {
                lock (this.mDownloadManager)
                {
                    this.mDownloadManager.RemoveAll();
                }
                this.mDownloadManager.Exit();
                this.mDownloadManager = null;
            }
            if (this.mInstallManager != null)
            {
                // Exit is called on the FileTransferTaskManager instance, the same one the Wi-Fi
                // path reaches through GetInstance.
                this.mInstallManager.Exit();
                this.mInstallManager = null;
            }
            this.mInstallIDMapDownloadID = null;
            this.mDownloadIDMapInstallID = null;
        }

        //
        // 摘要:
        //     析构函数
        ~AppInstallProvider()
        {
            // The finalizer runs the same teardown as Quit.
            Quit();
        }
    }
}
