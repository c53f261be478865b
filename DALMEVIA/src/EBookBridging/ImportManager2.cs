/*
 * Runs each e-book import through two stages: a download to the local offline e-book folder
 * through DownloadManager, then a copy to the device's SD card through AutoStartTaskManager. A
 * task can also skip the download when it starts from a local file. Each import task is kept in
 * mId2Import under its own id. When a download or transfer is created, the task is also filed
 * under that download or transfer id, so the manager callbacks can find the import task again.
 * Every state change goes out through ImportStateChanged2 by way of UpdateState. The static
 * handler subscribed in GetInstance turns those changes into task-view rows, while other paths
 * update the view directly. Download start, finish, error and cancel are also written to the user
 * action log through mDownloadLog.
 */
using System.Collections.Generic;
using EBookImportEvents;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using System;
using System.IO;
using CoreUtils.Common;
using CoreUtils.Consts;
using CoreUtils.Network.Protocols;
using CoreUtils.TaskMgr;
using Newtonsoft.Json;
using ProgressEvents;
using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.EBook.Import;
using TaskManagement;
using EBookImportTasks;
using EBookImportTaskState = DALMEVIA.PCSuit.View.EBook.Import.EBookImportTaskState;
using Properties = DALMEVIA.PCSuit.Properties;
using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;
using TypeConvert = CoreUtils.Common.TypeConvert;
using DALMEVIA.PCSuit.View.TaskViewer;
using MediaFormats = CoreUtils.Consts.MediaFormats;

namespace EBookBridging
{
    /// <summary>
    /// Only the private constructor creates instances, and GetInstance calls it, so code normally
    /// works with a single shared manager.
    /// </summary>
    class ImportManager2
    {
        /// <summary>
        /// Shared id counter for import tasks. It starts at 0, so the first id handed out is 1. Ids
        /// are therefore positive, which lets -1 mean "no download/transfer yet" in the task's
        /// DownloadTaskID and TransferTaskID.
        /// </summary>
        private static int mCurrentTaskID = 0;
        /// <summary>
        /// Guards the increment of mCurrentTaskID when tasks are created from several threads.
        /// </summary>
        private static object mLockObj = new object();


        /// <summary>
        /// Obtained from DownloadManager.GetInstance() in the constructor; its
        /// DownloadStateChangeListener drives OnDownloadStateChanged.
        /// </summary>
        private DownloadManager mDownloadManager = null;
        /// <summary>
        /// Receives the SD-card transfer tasks built in TransferFile; its Start and Remove are
        /// called with the ids it returns from AddTask.
        /// </summary>
        private AutoStartTaskManager mTransferManager = null;

        /// <summary>
        /// Main registry. Filled by CreateDownloadTask and AddLocalFileTask, and emptied by
        /// RemoveTask and RemoveAllTasks.
        /// </summary>
        private Dictionary<int, EBookImportTask> mId2Import = null; //任务ID与导入任务的字典
        /// <summary>
        /// Filled by StartDownload once the download manager returns an id; OnDownloadStateChanged
        /// looks up e.sid here.
        /// </summary>
        private Dictionary<int, EBookImportTask> mDownload2Import = null; //下载任务ID与导入任务的字典
        /// <summary>
        /// Filled at the end of TransferFile; the three transfer callbacks look up e.TaskID here.
        /// </summary>
        private Dictionary<int, EBookImportTask> mTransfer2Import = null; //传输任务ID与导入任务的字典


        /// <summary>
        /// Raised synchronously by both UpdateState overloads on whatever thread reported the
        /// change. GetInstance attaches EBookImportManager_ImportStateChanged to it.
        /// </summary>
        public event EventHandler<EBookImportProgressArgs> ImportStateChanged2;

        /// <summary>
        /// Open download-log entries keyed by download task id. An entry is created on the first
        /// DOWNLOADING event for that id. It is finished, written to UserActionLog and removed on
        /// ERROR, FINISHED or when the task is cancelled in RemoveTask.
        /// </summary>
        private Dictionary<int,DownloadLog> mDownloadLog=new Dictionary<int, DownloadLog>();


        /// <summary>
        /// Increments under mLockObj and returns the counter, giving 1, 2, 3, … across the whole
        /// process.
        /// </summary>
        private static int GetTaskID()
        {
            lock (mLockObj)
            {
                mCurrentTaskID++;
            }

            return mCurrentTaskID;
        }

        public static ImportManager2 mInstance = null;
        /// <summary>
        /// Creates the instance on first call. The static view handler is attached only at that
        /// moment, so it is subscribed exactly once per created instance.
        /// </summary>
        public static ImportManager2 GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ImportManager2();
                mInstance.ImportStateChanged2 += EBookImportManager_ImportStateChanged;
            }

            return mInstance;
        }

        /// <summary>
        /// Grabs both manager singletons, builds the empty lookup tables, and subscribes to
        /// download state changes. No transfer subscription happens here; transfer handlers are
        /// attached per task in TransferFile.
        /// </summary>
        private ImportManager2()
        {
            this.mDownloadManager = DownloadManager.GetInstance();
            this.mTransferManager = AutoStartTaskManager.GetInstance();
            this.mId2Import = new Dictionary<int, EBookImportTask>();
            this.mDownload2Import = new Dictionary<int, EBookImportTask>();
            this.mTransfer2Import = new Dictionary<int, EBookImportTask>();

            this.mDownloadLog=new Dictionary<int, DownloadLog>();

            // Lets the download manager obtained above run up to 5 downloads automatically, as
            // named by its AutoDownloadFileCount property.
            this.mDownloadManager.AutoDownloadFileCount = 5;
            this.mDownloadManager.DownloadStateChangeListener += OnDownloadStateChanged;
        }

        /// <summary>
        /// Maps a download event back to its import task through e.sid and advances the task.
        /// Events whose id is not in mDownload2Import are ignored, including those for downloads
        /// that RemoveTask has already dropped.
        /// </summary>
        private void OnDownloadStateChanged(object sender, DownloadStateArgs e)
        {
            if (e.state == DownloadState.DOWNLOADING)
            {
                bool found = false;
                EBookImportTask task = null;
                // The lock covers only the lookup; the task object is changed afterwards without
                // holding it.
                lock (this.mDownload2Import)
                {
                    found = this.mDownload2Import.ContainsKey(e.sid);
                    if (found)
                        task = this.mDownload2Import[e.sid];
                }

                // The first DOWNLOADING event moves a task out of NEW. The state is now
                // DOWNLOADING, so the next block also runs for this same event and reports the
                // real progress right after the 0% report.
                if (found && task.State == EBookImportTaskState.NEW)
                {
                    task.State = EBookImportTaskState.DOWNLOADING;
                    this.UpdateState(task.TaskID, task.State, 0, 0);
                }

                if (found && task.State == EBookImportTaskState.DOWNLOADING)
                {
                    // The download manager's progress is divided by 100 to give a fraction; for
                    // example progress 45 becomes 0.45, which the view handler multiplies back to
                    // "45".
                    this.UpdateState(task.TaskID, task.State, e.progress / 100d, e.rate);
                    lock (mDownloadLog)
                    {
                        // Only the first progress event for a download id opens a log entry; later
                        // events find the key and skip it.
                        if(!mDownloadLog.ContainsKey(e.sid))
                        {
                            DownloadLog log = new DownloadLog()
                            {
                                type = DownloadType.EBOOK,
                                url = task.RemoteUrl,
                                source = TypeConvert.GetUrlDomainName(task.RemoteUrl)
                            };
                            mDownloadLog.Add(e.sid, log);
                            log.Start();
                        }
                        
                    }
                }
                
            }
            else if (e.state == DownloadState.ERROR)
            {
                bool found = false;
                EBookImportTask task = null;
                lock (this.mDownload2Import)
                {
                    found = this.mDownload2Import.ContainsKey(e.sid);
                    if (found)
                        task = this.mDownload2Import[e.sid];
                }

                // Any error for a known download marks the import task failed. The DownloadTaskID
                // is kept, so ResumeTask can restart the same download.
                if (found)
                {
                    task.State = EBookImportTaskState.DOWNLOAD_ERROR;
                    this.UpdateState(task.TaskID, EBookImportTaskState.DOWNLOAD_ERROR, 0, 0);


                    lock (mDownloadLog)
                    {
                        // An entry exists only if a DOWNLOADING event arrived earlier, so an error
                        // before any progress writes no log.
                        if (mDownloadLog.ContainsKey(e.sid))
                        {
                            mDownloadLog[e.sid].status = DownloadStatus.Error;
                            mDownloadLog[e.sid].Finish();
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[e.sid].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[e.sid])), false);
                            mDownloadLog.Remove(e.sid);
                        }   

                    }
                }
            }
            else if (e.state == DownloadState.FINISHED)
            {
                bool found = false;
                EBookImportTask task = null;
                lock (this.mDownload2Import)
                {
                    found = this.mDownload2Import.ContainsKey(e.sid);
                    if (found)
                        task = this.mDownload2Import[e.sid];
                }
                
                if (found)
                {
                    // The path reported by the download manager replaces the path planned in
                    // StartDownload. That reported path is what TransferFile and the DOWNLOADED
                    // view row use.
                    task.State = EBookImportTaskState.DOWNLOADED;
                    task.LocalFilePath = e.localFile;
                    this.UpdateState(task.TaskID, EBookImportTaskState.DOWNLOADED, 1, 0, task.LocalFilePath);
                    // The transfer is queued before the download log is closed. TransferFile may
                    // leave the task in TRANSFER_ERROR when no device or SD card is ready.
                    this.TransferFile(task);


                    lock (mDownloadLog)
                    {
                        if (mDownloadLog.ContainsKey(e.sid))
                        {
                            mDownloadLog[e.sid].status = DownloadStatus.Success;
                            // The log records the size of the file actually on disk at the
                            // downloaded path.
                            mDownloadLog[e.sid].size = new FileInfo(task.LocalFilePath).Length;
                            mDownloadLog[e.sid].Finish();
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[e.sid].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[e.sid])), false);
                            mDownloadLog.Remove(e.sid);
                        }   
                        
                    }

                }
            }
        }

        /// <summary>
        /// Convenience form without a referral; returns the new import id, or -1 when the url or
        /// name is empty.
        /// </summary>
        public int AddDownload(string remoteUrl, string fileName, bool isSilent)
        {
            return AddDownloadWithReferral(remoteUrl, null, fileName, isSilent);
        }

        /// <summary>
        /// Passes a null user agent, so StartDownload uses the plain AddTask form unless a referral
        /// is given.
        /// </summary>
        public int AddDownloadWithReferral(string remoteUrl, string referral, string fileName, bool isSilent)
        {
            return CreateDownloadTask(null, remoteUrl, referral, fileName, isSilent);
        }

        /// <summary>
        /// Creates an import task in state NEW and returns its id, or -1 for an empty url or file
        /// name; no download is started yet. In silent mode the task starts at once through
        /// ResumeTask. Otherwise a paused "waiting" row with a start icon is shown and the task
        /// waits to be resumed.
        /// </summary>
        public int CreateDownloadTask(string UserAgent, string remoteUrl, string referral, string fileName,
            bool isSilent)
        {
            if (string.IsNullOrEmpty(remoteUrl) || string.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            int ret = -1;
            lock (this.mId2Import)
            {
                EBookImportTask task = new EBookImportTask()
                {
                    RemoteUrl = remoteUrl,
                    ReferralUrl = referral,
                    FileName = fileName,
                    UserAgent = UserAgent,
                    TaskID = GetTaskID(),
                    State = EBookImportTaskState.NEW,
                    DownloadTaskID = -1,
                    TransferTaskID = -1
                };

                // Ids come from the increasing counter, so the check only guards the Add against a
                // duplicate key.
                if (!this.mId2Import.ContainsKey(task.TaskID))
                    this.mId2Import.Add(task.TaskID, task);

                ret = task.TaskID;

                if (!isSilent)
                {
                    ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                    {
                        type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                        id = ret.ToString(),
                        status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                        title = Path.GetFileNameWithoutExtension(task.FileName),
                        message = Properties.Resources.Task_Download,
                        state = Properties.Resources.Task_Paused,
                        percentage = null,
                        isShowCancelIcon = true,
                        isShowStartIcon = true,
                        speed = null,
                        dataContent = new TaskContent()
                        {
                            title = Path.GetFileNameWithoutExtension(task.FileName),
                            path = JsonConvert.SerializeObject(new EBookImportTask()
                            {
                                FileName = task.FileName,
                                RemoteUrl = task.RemoteUrl
                            }),
                            type = TaskContent.Type.URL
                        }
                    });
                }
                else
                {
                    // ResumeTask takes the mId2Import lock again; Monitor locks are re-entrant on
                    // the same thread, so this call succeeds while the lock is held here.
                    this.ResumeTask(task.TaskID);
                }
            }

            return ret;
        }

        /// <summary>
        /// Linear scan over all registered import tasks using exact, case-sensitive string equality
        /// on RemoteUrl.
        /// </summary>
        public bool ContainsRemoteUrl(string url)
        {
            bool bret = false;
            lock (this.mId2Import)
            {
                foreach (var result in mId2Import)
                {
                    if (url == result.Value.RemoteUrl)
                    {
                        bret = true;
                        break;
                    }
                }

            }
            return bret;
        }

        /// <summary>
        /// Registers an existing local file as an import task that skips the download. The task
        /// starts in DOWNLOADED, so ResumeTask sends it straight to TransferFile. Returns -1 when
        /// the path is empty or the file does not exist.
        /// </summary>
        public int AddLocalFileTask(string localPath, bool isSilent)
        {
            if (string.IsNullOrEmpty(localPath) || !File.Exists(localPath))
            {
                return -1;
            }

            int ret = -1;
            lock (this.mId2Import)
            {
                EBookImportTask task = new EBookImportTask()
                {
                    LocalFilePath = localPath,
                    TaskID = GetTaskID(),
                    State = EBookImportTaskState.DOWNLOADED,
                    DownloadTaskID = -1,
                    TransferTaskID = -1
                };

                // As in CreateDownloadTask, the counter makes a duplicate id impossible in
                // practice; the check only protects the Add.
                if (!this.mId2Import.ContainsKey(task.TaskID))
                    this.mId2Import.Add(task.TaskID, task);

                ret = task.TaskID;

                if (!isSilent)
                {
                    ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                    {
                        type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                        id = ret.ToString(),
                        status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                        title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Properties.Resources.Task_to_Import,
                        state = Properties.Resources.Task_Paused,
                        percentage = null,
                        isShowCancelIcon = true,
                        isShowStartIcon = true,
                        speed = null,
                        dataContent = new FileInfo(task.LocalFilePath).Exists
                            ? new TaskContent()
                            {
                                title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                                path = task.LocalFilePath,
                                type = TaskContent.Type.FILE,
                                size = (new FileInfo(task.LocalFilePath)).Length
                            }
                            : null
                    });
                }
                else
                {
                    this.ResumeTask(task.TaskID);
                }
            }

            return ret;
        }

        /// <summary>
        /// Advances a task from wherever it stopped. The two error states are first rewound: a
        /// failed download or transfer that still has its manager id is restarted in place. A
        /// failed one without an id falls back to NEW or DOWNLOADED. NEW then starts a download and
        /// DOWNLOADED starts a transfer. Returns false for an unknown id or when no device or SD
        /// card is ready, and true otherwise.
        /// </summary>
        public bool ResumeTask(int taskID)
        {
            bool found = false;
            EBookImportTask task = null;
            lock (this.mId2Import)
            {
                found = this.mId2Import.ContainsKey(taskID);
                if (found)
                    task = this.mId2Import[taskID];
            }

            if (!found) return false;

            // A retry after a download error first reuses the existing download task.
            if (task.State == EBookImportTaskState.DOWNLOAD_ERROR)
            {
                if (task.DownloadTaskID != -1)
                {
                    task.State = EBookImportTaskState.DOWNLOADING;

                    this.UpdateState(task.TaskID, EBookImportTaskState.DOWNLOADING, 0, 0);
                    // If the manager refuses to restart, the task goes back to DOWNLOAD_ERROR, and
                    // the view handler shows the failed row again.
                    if (!mDownloadManager.StartTask(task.DownloadTaskID))
                    {
                        task.State = EBookImportTaskState.DOWNLOAD_ERROR;
                        this.UpdateState(task.TaskID, task.State, 0, 0);
                    }

                    // Returns true even when the restart failed; the failure is reported only
                    // through the state event.
                    return true;
                }
                else
                {
                    // No download was ever created (StartDownload got -1), so the NEW branch below
                    // creates a fresh one.
                    task.State = EBookImportTaskState.NEW;
                }
            }
            else if (task.State == EBookImportTaskState.TRANSFER_ERROR)
            {
                // While there is no device or no SD card, the transfer cannot run. The row is
                // switched to a paused "waiting for device" message and nothing is started.
                if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.NO_SD
                    || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.NO_DEVICE)
                {
                    FileInfo info = new FileInfo(task.LocalFilePath);
                    ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                    {
                        type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                        id = task.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                        title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Properties.Resources.Task_Wait_Device,
                        state = Properties.Resources.Task_Paused,
                        isShowStartIcon = true,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = info.Exists
                            ? new TaskContent()
                            {
                                title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                                path = task.LocalFilePath,
                                type = TaskContent.Type.FILE,
                                size = info.Length
                            }
                            : null
                    });
                    // The task stays in TRANSFER_ERROR without raising an event, so the view keeps
                    // the waiting message and a later resume will try again.
                    task.State = EBookImportTaskState.TRANSFER_ERROR;
                    return false;
                }
                else if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.WAITTING_INITDISK) 
                {
                    FileInfo info = new FileInfo(task.LocalFilePath);
                    ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                    {
                        type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                        id = task.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                        title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Properties.Resources.Task_Insert_SDCard,
                        state = Properties.Resources.Task_Paused,
                        isShowStartIcon = true,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = info.Exists
                            ? new TaskContent()
                            {
                                title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                                path = task.LocalFilePath,
                                type = TaskContent.Type.FILE,
                                size = info.Length
                            }
                            : null
                    });
                    task.State = EBookImportTaskState.TRANSFER_ERROR;
                    return false;
                }
                
                // A transfer task already exists (created by TransferFile while waiting for the
                // device), so it is started in place rather than built again.
                if (task.TransferTaskID != -1)
                {
                    task.State = EBookImportTaskState.TRANSFERRING;

                    this.UpdateState(task.TaskID, EBookImportTaskState.TRANSFERRING, 0, 0);
                    // A failed start reverts to TRANSFER_ERROR, which the view handler shows as a
                    // failed row with a retry icon.
                    if (!mTransferManager.Start(task.TransferTaskID))
                    {
                        task.State = EBookImportTaskState.TRANSFER_ERROR;
                        this.UpdateState(task.TaskID, EBookImportTaskState.TRANSFER_ERROR, 0, 0);
                    }

                    return true;
                }
                else
                {
                    // No transfer task was created (AddTask returned -1). Resetting to DOWNLOADED
                    // lets the branch below build a new transfer from the local file.
                    task.State = EBookImportTaskState.DOWNLOADED;
                }
            }

            // Reached for new tasks and for download retries that had no download id. The row is
            // switched to "queuing" before the download is requested.
            if (task.State == EBookImportTaskState.NEW)
            {
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = taskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_SUCCESS,
                    title = Path.GetFileNameWithoutExtension(task.FileName),
                    message = Properties.Resources.Task_Download,
                    state = Properties.Resources.Task_Queuing,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = new TaskContent()
                    {
                        title = Path.GetFileNameWithoutExtension(task.FileName),
                        path = JsonConvert.SerializeObject(new EBookImportTask()
                        {
                            FileName = task.FileName,
                            RemoteUrl = task.RemoteUrl
                        }),
                        type = TaskContent.Type.URL
                    }
                });
                // The state stays NEW until the first DOWNLOADING event from the download manager
                // moves it on.
                this.StartDownload(task);
                return true;
            }
            else if (task.State == EBookImportTaskState.DOWNLOADED)
            {
                // Reached for local-file tasks, for finished downloads being retried, and for
                // failed transfers without a transfer id.
                FileInfo info = new FileInfo(task.LocalFilePath);
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = taskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_EXECUTE,
                    title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    message = Properties.Resources.Task_to_Import,
                    state = Properties.Resources.Task_Queuing,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = info.Exists
                        ? new TaskContent()
                        {
                            title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.FILE,
                            size = info.Length
                        }
                        : null
                });
                TransferFile(task);
                return true;
            }

            // DOWNLOADING, TRANSFERRING, TRANSFERRED and REMOVED tasks need nothing here and
            // report true.
            return true;
        }

        /// <summary>
        /// Builds a send-to-SD-card transfer of the local file into MediaFormats.EBook.saveDir,
        /// keeping the file name. Its outcome depends on the device status. With no device or no SD
        /// card, or with the disk not yet ready, the task is added without starting and the row
        /// shows a waiting message. Otherwise it is added with automatic start. On success the
        /// transfer id is recorded on the task and in mTransfer2Import.
        /// </summary>
        private void TransferFile(EBookImportTask task)
        {
            // Requires task.LocalFilePath to be set; name, full path and size of the transfer all
            // come from this FileInfo.
            FileInfo info = new FileInfo(task.LocalFilePath);
            FileTransfer.FileTransferTask transferTask = new FileTransfer.FileTransferTask(
                new FileTransferModels.FileTransferTask()
                {
                    fileName = info.Name,
                    localPath = info.FullName,
                    destPath = Path.Combine(MediaFormats.EBook.saveDir, info.Name),
                    fileSize = info.Length,
                    transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                    transType = FileTransferModels.FileTransferTask.Type.EBook
                });
            // The three handlers are attached before the manager receives the task. They map
            // events back through mTransfer2Import, so a transfer whose id was not recorded is
            // ignored by them.
            transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(this.OnTransferStateChanged);
            transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(this.OnTransferError);
            transferTask.TransferProgress += new EventHandler<TaskEventArgs>(this.OnTransferProgrssChanged);

            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.NO_SD
                || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.NO_DEVICE)
            {
                // The false argument adds the task without starting it; ResumeTask later calls
                // Start with this id once the device is back.
                task.TransferTaskID = this.mTransferManager.AddTask(transferTask, false);
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = task.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                    title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    message = Properties.Resources.Task_Wait_Device,
                    state = Properties.Resources.Task_Paused,
                    isShowStartIcon = true,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = info.Exists
                        ? new TaskContent()
                        {
                            title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.FILE,
                            size = info.Length
                        }
                        : null
                });
                // TRANSFER_ERROR doubles as the "waiting for device" state so that ResumeTask's
                // retry path picks it up. No UpdateState call is made, so the view is not switched
                // to the failed row.
                task.State = EBookImportTaskState.TRANSFER_ERROR;
            }
            else if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.WAITTING_INITDISK)
            {
                task.TransferTaskID = this.mTransferManager.AddTask(transferTask, false);
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = task.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_WAITTING,
                    title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    message = Properties.Resources.Task_Insert_SDCard,
                    state = Properties.Resources.Task_Paused,
                    isShowStartIcon = true,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = info.Exists
                        ? new TaskContent()
                        {
                            title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.FILE,
                            size = info.Length
                        }
                        : null
                });
                task.State = EBookImportTaskState.TRANSFER_ERROR;
            }
            else
            {
                // Device ready: the true argument lets the transfer manager start the task itself,
                // and progress arrives through OnTransferProgrssChanged.
                task.TransferTaskID = this.mTransferManager.AddTask(transferTask,true);
            }

            // The transfer manager returns -1 when it did not accept the task; in every other case
            // the id is filed for the callbacks.
            if (task.TransferTaskID == -1)
            {
                task.State = EBookImportTaskState.TRANSFER_ERROR;
                this.UpdateState(task.TaskID, EBookImportTaskState.TRANSFER_ERROR, 0, 0);
            }
            else
            {
                lock (this.mTransfer2Import)
                {
                    if (!this.mTransfer2Import.ContainsKey(task.TransferTaskID))
                        this.mTransfer2Import.Add(task.TransferTaskID, task);
                }
            }
        }

        private static bool ProcessContent(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return false;
            }

            FileInfo info = new FileInfo(filePath);

            try
            {
                if (EBookReaderCollection.GetInstance().CurrentReader != null && string.Compare(info.Extension, ".txt", true) == 0)
                {
                    string content = null;
                    using (StreamReader sr = new StreamReader(info.Open(FileMode.Open)))
                    {
                        content = sr.ReadToEnd();
                    }

                    using (StreamWriter sw = new StreamWriter(info.OpenWrite(),
                        EBookReaderCollection.GetInstance().CurrentReader.encoding))
                    {
                        sw.Write(content);
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the download into the offline e-book folder under the task's FileName. The plain
        /// AddTask is used when neither referral nor user agent is set; otherwise both go in an
        /// HttpProperty. On success the download id is filed in mDownload2Import; on -1 the task is
        /// marked DOWNLOAD_ERROR.
        /// </summary>
        private void StartDownload(EBookImportTask task)
        {
            // This is only the requested target; OnDownloadStateChanged overwrites it with the
            // path reported when the download finishes.
            task.LocalFilePath = Path.Combine(Config.GetOfflineEBookPath(), task.FileName);

            if (string.IsNullOrEmpty(task.ReferralUrl) && string.IsNullOrEmpty(task.UserAgent))
            {
                task.DownloadTaskID = this.mDownloadManager.AddTask(task.RemoteUrl, task.LocalFilePath, true);
            }
            else
            {
                HttpProperty property = new HttpProperty();
                property.Referer = task.ReferralUrl;
                property.UserAgent = task.UserAgent;
                task.DownloadTaskID = this.mDownloadManager.AddTask(task.RemoteUrl, property, task.LocalFilePath, true);
            }

            // The task stays NEW here; OnDownloadStateChanged moves it to DOWNLOADING when the
            // manager reports progress.
            if (task.DownloadTaskID != -1)
            {
                lock (this.mDownload2Import)
                {
                    if (!this.mDownload2Import.ContainsKey(task.DownloadTaskID))
                        this.mDownload2Import.Add(task.DownloadTaskID, task);
                }
            }
            else
            {
                task.State = EBookImportTaskState.DOWNLOAD_ERROR;
                this.UpdateState(task.TaskID, EBookImportTaskState.DOWNLOAD_ERROR, 0, 0);
            }
        }

        /// <summary>
        /// Reports transfer progress for a known transfer. The first event moves a DOWNLOADED task
        /// to TRANSFERRING; tasks restarted by ResumeTask are already in that state.
        /// </summary>
        private void OnTransferProgrssChanged(object sender, TaskEventArgs e)
        {
            bool found = false;
            EBookImportTask task = null;
            lock (this.mTransfer2Import)
            {
                found = this.mTransfer2Import.ContainsKey(e.TaskID);
                if (found)
                    task = this.mTransfer2Import[e.TaskID];
            }

            if (found && task.State == EBookImportTaskState.DOWNLOADED)
            {
                task.State = EBookImportTaskState.TRANSFERRING;
                this.UpdateState(task.TaskID, task.State, 0, 0);
            }

            if (found && task.State == EBookImportTaskState.TRANSFERRING)
            {
                // Events whose Args are not TransferProgressEventArgs change the state but report
                // no progress. The progress is passed on unscaled, unlike the /100 done for
                // downloads.
                if (e.Args != null)
                {
                    TransferProgressEventArgs state = e.Args as TransferProgressEventArgs;
                    if (state != null)
                        this.UpdateState(task.TaskID, task.State, state.progress, state.speed);
                }
            }
        }

        /// <summary>
        /// Marks the import task failed. The TransferTaskID is kept, so ResumeTask can restart the
        /// same transfer.
        /// </summary>
        private void OnTransferError(object sender, TaskEventArgs e)
        {
            bool found = false;
            EBookImportTask task = null;
            lock (this.mTransfer2Import)
            {
                found = this.mTransfer2Import.ContainsKey(e.TaskID);
                if (found)
                    task = this.mTransfer2Import[e.TaskID];
            }
            if (found)
            {
                task.State = EBookImportTaskState.TRANSFER_ERROR;
                this.UpdateState(task.TaskID, task.State, 0, 0);
            }
        }

        /// <summary>
        /// Attached to TaskFinishedEvent: the import is complete and reported at 1 with the local
        /// path.
        /// </summary>
        private void OnTransferStateChanged(object sender, TaskEventArgs e)
        {
            bool found = false;
            EBookImportTask task = null;
            lock (this.mTransfer2Import)
            {
                found = this.mTransfer2Import.ContainsKey(e.TaskID);
                if (found)
                    task = this.mTransfer2Import[e.TaskID];
            }

            if (found)
            {
                task.State = EBookImportTaskState.TRANSFERRED;
                this.UpdateState(task.TaskID, task.State, 1, 0, task.LocalFilePath);
            }
        }

        /// <summary>
        /// Cancels and forgets an import task, choosing the cleanup by how far it got. While it is
        /// still downloading, the download is removed and its log closed as cancelled. Once
        /// downloaded or transferring, the transfer is removed. In any other state only the lookup
        /// tables are cleared. Each branch also deletes the view row. The whole method runs under
        /// the mId2Import lock.
        /// </summary>
        public void RemoveTask(int taskID)
        {
            lock (this.mId2Import)
            {
                if (this.mId2Import.ContainsKey(taskID))
                {
                    EBookImportTask task = this.mId2Import[taskID];
                    if (task.State == EBookImportTaskState.NEW || task.State == EBookImportTaskState.DOWNLOADING
                        || task.State == EBookImportTaskState.DOWNLOAD_ERROR)
                    {
                        // REMOVED is set first, so code still holding this task object sees it as
                        // removed.
                        task.State = EBookImportTaskState.REMOVED;
                        if (task.DownloadTaskID != -1)
                        {
                            // The download manager drops the download, and the file-name cache is
                            // told the planned local path was cancelled.
                            this.mDownloadManager.RemoveTask(task.DownloadTaskID);

                            //Cache GetFileName
                            CacheDownloadFileName.GetInstance().DownloadCanceled(task.LocalFilePath); 
                        }

                        // Only a download that reported progress has a log entry; it is closed
                        // with status Cancel and written out.
                        lock (mDownloadLog)
                        {
                            if (mDownloadLog.ContainsKey(task.DownloadTaskID))
                            {
                                mDownloadLog[task.DownloadTaskID].status = DownloadStatus.Cancel;
                                mDownloadLog[task.DownloadTaskID].Finish();
                                UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[task.DownloadTaskID].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[task.DownloadTaskID])), false);
                                mDownloadLog.Remove(task.DownloadTaskID);
                            }
                        }

                        this.mId2Import.Remove(task.TaskID);
                        lock (this.mDownload2Import)
                        {
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                            {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            }
                        }

                        ViewFactory.TasksView.DeleteTemplate(new TasksData()
                        {
                            type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.STATUS_FINISHED
                        });
                    }
                    else if (task.State == EBookImportTaskState.DOWNLOADED || task.State == EBookImportTaskState.TRANSFERRING
                         || task.State == EBookImportTaskState.TRANSFER_ERROR)
                    {
                        // The transfer-stage cleanup runs only when a transfer task exists.
                        task.State = EBookImportTaskState.REMOVED;
                        // When no transfer was created, the entry stays in mId2Import with state
                        // REMOVED; ResumeTask then finds it but takes no action for that state.
                        if (task.TransferTaskID != -1)
                        {
                            this.mTransferManager.Remove(task.TransferTaskID);
                            lock (this.mDownload2Import)
                            {
                                if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                                {
                                    mDownload2Import.Remove(task.DownloadTaskID);
                                }
                            }

                            lock (this.mTransfer2Import)
                            {
                                if(mTransfer2Import.ContainsKey(task.TransferTaskID))
                                {
                                    mTransfer2Import.Remove(task.TransferTaskID);
                                }
                            }

                            this.mId2Import.Remove(task.TaskID);
                        }

                        ViewFactory.TasksView.DeleteTemplate(new TasksData()
                        {
                            type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.STATUS_FINISHED
                        });
                    }
                    else
                    {
                        // Covers TRANSFERRED and REMOVED tasks: nothing is running, so only the
                        // lookup tables and the view row are cleared.
                        this.mId2Import.Remove(task.TaskID);
                        lock (this.mDownload2Import)
                        {
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                            {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            }
                        }

                        lock (this.mTransfer2Import)
                        {
                            if (mTransfer2Import.ContainsKey(task.TransferTaskID))
                            {
                                mTransfer2Import.Remove(task.TransferTaskID);
                            }
                        }

                        ViewFactory.TasksView.DeleteTemplate(new TasksData()
                        {
                            type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.STATUS_FINISHED
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Empties both managers with their RemoveAll and then all three lookup tables. The three
        /// locks are taken in the same order RemoveTask uses: mId2Import first. Open entries in
        /// mDownloadLog and view rows are left as they are.
        /// </summary>
        public void RemoveAllTasks()
        {
            this.mDownloadManager.RemoveAll();
            this.mTransferManager.RemoveAll();
            lock (this.mId2Import)
            lock (this.mDownload2Import)
            lock (this.mTransfer2Import)
            {
                this.mId2Import.Clear();
                this.mDownload2Import.Clear();
                this.mTransfer2Import.Clear();
            }
        }

        /// <summary>
        /// Raises ImportStateChanged2 with the given state and progress. It runs synchronously, so
        /// view updates happen on the download or transfer callback thread.
        /// </summary>
        private void UpdateState(int taskID, EBookImportTaskState state, double percentage, double speed)
        {
            if (this.ImportStateChanged2 != null)
            {
                this.ImportStateChanged2.Invoke(this, new EBookImportProgressArgs()
                {
                    TaskID = taskID,
                    State = state,
                    Percentage = percentage,
                    Speed = speed
                });
            }
        }

        /// <summary>
        /// Variant that also carries the local file path. It is used for DOWNLOADED, where the view
        /// handler reads the file's size, and for TRANSFERRED.
        /// </summary>
        private void UpdateState(int taskID, EBookImportTaskState state, double percentage, double speed,
            string localFilePath)
        {
            if (this.ImportStateChanged2 != null)
            {
                this.ImportStateChanged2.Invoke(this, new EBookImportProgressArgs()
                {
                    TaskID = taskID,
                    State = state,
                    Percentage = percentage,
                    Speed = speed,
                    LocalFilePath = localFilePath
                });
            }
        }


        /// <summary>
        /// Rebuilds an import task from the TaskContent stored on a view row. FILE content becomes
        /// a local-file task; URL content is the JSON written by CreateDownloadTask or ResumeTask.
        /// The isShow flag is forwarded as isSilent, so true starts the task at once instead of
        /// showing a paused row.
        /// </summary>
        public void ResumeFromTaskData(TaskTypeID.TasksType type, object data, bool isShow)
        {
            if (
                (type == TaskTypeID.TasksType.EBOOK
                || type == TaskTypeID.TasksType.EBOOK_SELECTIVE)
                && data is TaskContent)
            {
                TaskContent taskContent = data as TaskContent;

                if (taskContent.type == TaskContent.Type.FILE)
                {
                    AddLocalFileTask(taskContent.path, isShow);
                    return;
                }

                if (taskContent.type == TaskContent.Type.URL
                    && !string.IsNullOrEmpty(taskContent.path))
                {
                    try
                    {
                        // Only RemoteUrl and FileName are restored, and the referral is null.
                        // Malformed JSON is swallowed by the empty catch and nothing is added.
                        EBookImportTask savedTask = JsonConvert.DeserializeObject<EBookImportTask>(taskContent.path);
                        this.AddDownloadWithReferral(savedTask.RemoteUrl, null, savedTask.FileName, isShow);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Turns state events into task-view updates. NEW and REMOVED cause no view change here.
        /// Download progress arrives as a 0–1 fraction and is scaled by 100; transfer progress is
        /// shown as received.
        /// </summary>
        private static void EBookImportManager_ImportStateChanged(object sender, EBookImportProgressArgs e)
        {
            if (e.State == EBookImportTaskState.TRANSFERRED)
            {
                ViewFactory.TasksView.TaskFinish(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_FINISHED,
                    state = Properties.Resources.Task_Finished,
                    isShowCancelIcon = true,
                    percentage = "100",
                    speed = null
                });
            }
            else if (e.State == EBookImportTaskState.TRANSFER_ERROR)
            {
                ViewFactory.TasksView.TaskFinish(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = e.TaskID.ToString(),
                    state = Properties.Resources.Task_Failed,
                    message = Properties.Resources.Task_Failed,
                    status = TaskTypeID.TasksStatus.STATUS_ERROR
                });
            }
            else if (e.State == EBookImportTaskState.TRANSFERRING)
            {
                // The state text is not rounded while the percentage is. For example, 37.25 shows
                // as "37.25%" with percentage "37".
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_EXECUTE,
                    message = Properties.Resources.Task_to_Import,
                    state = e.Percentage + "%",
                    percentage = e.Percentage.ToString("F0"),
                    isShowCancelIcon = true
                });
            }
            else if (e.State == EBookImportTaskState.DOWNLOAD_ERROR)
            {
                ViewFactory.TasksView.TaskFinish(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = e.TaskID.ToString(),
                    state = Properties.Resources.Task_Failed,
                    message = Properties.ResourcesEBook.EBook_DownloadFailed,
                    status = TaskTypeID.TasksStatus.STATUS_ERROR
                });
            }
            else if (e.State == EBookImportTaskState.DOWNLOADING)
            {
                // For example, Percentage 0.456 gives Math.Round(45.6, 0) = 46, shown as "46" and
                // "46%". Speed 51200 divided by 1024 is shown as "50KB/s".
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_EXECUTE,
                    message = Properties.Resources.Task_Download,
                    percentage = Math.Round(e.Percentage * 100, 0).ToString("F0"),
                    state = Math.Round(e.Percentage * 100, 0) + "%",
                    isShowCancelIcon = true,
                    speed = (e.Speed / 1024).ToString("F0") + "KB/s"
                });
            }
            else if (e.State == EBookImportTaskState.DOWNLOADED)
            {
                // The DOWNLOADED event always carries 1, so the row shows percentage "100.00"
                // (format F2) and state "100%". The file's length is then added to the downloaded
                // total.
                FileInfo info = new FileInfo(e.LocalFilePath);
                ViewFactory.TasksView.UpdateTAsksView(new TasksData()
                {
                    type = TaskTypeID.TasksType.EBOOK_SELECTIVE,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.STATUS_EXECUTE,
                    message = Properties.Resources.Task_Download,
                    percentage = Math.Round(e.Percentage * 100, 0).ToString("F2"),
                    state = Math.Round(e.Percentage * 100, 0) + "%",
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = info.Exists
                        ? new TaskContent()
                        {
                            path = e.LocalFilePath,
                            type = TaskContent.Type.FILE,
                            size = info.Length
                        }
                        : null
                });
                //用于累计下载量
                DownloadedHelper.GetInstance().Add(info.Length);
            }
        }

        /// <summary>
        /// Text ids that are not integers are ignored, and ResumeTask's result is discarded.
        /// </summary>
        public void ResumeTaskById(string taskId)
        {
            int iTaskId;
            if (int.TryParse(taskId, out iTaskId))
            {
                ResumeTask(iTaskId);
            }

        }

        /// <summary>
        /// Same as ResumeTaskById, for callers that hold the id as text.
        /// </summary>
        public void ResumeTaskFromText(string taskId)
        {
            ResumeTaskById(taskId);
        }

        /// <summary>
        /// Text ids that are not integers are ignored; unknown numeric ids do nothing in
        /// RemoveTask.
        /// </summary>
        public void RemoveTaskById(string taskId)
        {

            int iTaskId;
            if (int.TryParse(taskId, out iTaskId))
            {
                this.RemoveTask(iTaskId);
            }
        }

        /// <summary>
        /// Takes the file name before the url, the reverse of the other add methods. The name goes
        /// through ViewUtils.SmartRename, and the task is added silently, so it starts at once.
        /// </summary>
        public void AddDownloadWithRename(string fileName, string url)
        {
            AddDownloadWithReferral(url, null, ViewUtils.SmartRename(fileName), true);
        }

    }
}
