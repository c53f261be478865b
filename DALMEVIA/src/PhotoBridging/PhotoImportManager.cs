/*
 * Manages photo import tasks that move an image onto the phone's SD card. A task either downloads
 * a web image into the offline photo folder first, or starts from an existing local file, and then
 * hands that file to the transfer manager. The same PhotoImportTask object is stored in three
 * dictionaries, keyed by import id, download id and transfer id, so download and transfer
 * callbacks can find it; each dictionary doubles as its own lock. Every state change goes through
 * NotifyStateChanged to the ImportStateChanged event, and the singleton subscribes its own
 * OnImportStateChanged to that event to keep the TasksView entries in step. The device connection
 * status decides whether a transfer starts at once or is parked paused.
 */
using DALMEVIA.PCSuit.DataStruct;
using TaskManagement;
using DALMEVIA.PCSuit.View.TaskViewer;
namespace PhotoBridging {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using CoreUtils.Common;
    using CoreUtils.Consts;
    using CoreUtils.Network.Protocols;
    using CoreUtils.TaskMgr;
    using Photos.ImportProgressEvents;
    using Newtonsoft.Json;
    using DALMEVIA.PCSuit.CloudServer;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit;
    using DALMEVIA.PCSuit.UserLog;
    using DALMEVIA.PCSuit.UserLog.Action;
    using ProgressEvents;
    using DALMEVIA.PCSuit.Downloading;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.View;
    using DALMEVIA.PCSuit.View.Photo.Import;
    using DALMEVIA.PCSuit.Properties;
    using TransferTask = FileTransfer.FileTransferTask;
    using TransferInfo = FileTransferModels.FileTransferTask;

    using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;
    using TypeConvert = CoreUtils.Common.TypeConvert;
    using MediaFormats = CoreUtils.Consts.MediaFormats;
    /// <summary>
    /// Task states move NEW, DOWNLOADING, DOWNLOADED, TRANSFERRING, TRANSFERRED, with
    /// DOWNLOAD_ERROR and TRANSFER_ERROR as resumable side states and REMOVED for tasks taken out
    /// by RemoveTask. Local-file tasks enter at DOWNLOADED and skip the download half.
    /// </summary>
    internal class PhotoImportManager {
        /// <summary>
        /// Shared counter for import ids. It starts at 0, so the first id handed out is 1. Ids are
        /// never reused, which leaves -1 free to mean "no task" in the DownloadTaskID,
        /// TransferTaskID and return values below.
        /// </summary>
        private static int mCurrentTaskID;
        /// <summary>
        /// Static lock object that guards only the increment of mCurrentTaskID.
        /// </summary>
        private static object mLockObj = new object();
        private AutoStartTaskManager mTransferManager;
        private DownloadManager mDownloadManager;
        private Dictionary<int, PhotoImportTask> mId2Import;
        /// <summary>
        /// Keyed by the id that DownloadManager returned from AddTask, which arrives as args.sid or
        /// args.TaskID in the download callbacks. It holds the same task objects as mId2Import.
        /// </summary>
        private Dictionary<int, PhotoImportTask> mDownload2Import;
        /// <summary>
        /// Keyed by the id returned from mTransferManager.AddTask. It is filled only after that id
        /// is known, so transfer events are matched to a task only once it has been registered
        /// here.
        /// </summary>
        private Dictionary<int, PhotoImportTask> mTransfer2Import;
        /// <summary>
        /// Backing delegate for ImportStateChanged. Code in this class invokes it directly, after a
        /// null check, to raise the event.
        /// </summary>
        private EventHandler<ImportProgressEventArgs> ImportStateChangedHandler;
        /// <summary>
        /// Optional hook run by ShowDelayed each time a transfer reaches TRANSFERRED. When it is
        /// null, nothing runs.
        /// </summary>
        public DelayShowCallback DelayShowFunction;
        /// <summary>
        /// Per-download usage log records keyed by download id. An entry is created at the first
        /// DOWNLOADING progress and removed once it is finished and handed to UserActionLog.
        /// </summary>
        private Dictionary<int, DownloadLog> mDownloadLog;
        /// <summary>
        /// Created on the first call to GetInstance and null before that.
        /// </summary>
        public static PhotoImportManager mInstance;

        /// <summary>
        /// Increments under mLockObj and then returns the counter value, so consecutive calls yield
        /// 1, 2, 3 and so on.
        /// </summary>
        private static int NextTaskId() {
            Monitor.Enter(mLockObj);
            try {
                mCurrentTaskID++;
            } finally {
                Monitor.Exit(mLockObj);
            }
            return mCurrentTaskID;
        }

        /// <summary>
        /// Raised on every import state or progress change. Subscribers receive the task id, state,
        /// a fraction or percentage, a speed and, for some states, the local file path.
        /// </summary>
        public event EventHandler<ImportProgressEventArgs> ImportStateChanged {
            // On an instance accessor, Synchronized locks the manager object itself, so concurrent
            // add and remove calls cannot lose each other's Combine or Remove result.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.ImportStateChangedHandler = (EventHandler<ImportProgressEventArgs>)Delegate.Combine(this.ImportStateChangedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.ImportStateChangedHandler = (EventHandler<ImportProgressEventArgs>)Delegate.Remove(this.ImportStateChangedHandler, value);
            }
        }

        /// <summary>
        /// Lazily creates the single manager. The constructor has already hooked the download
        /// events; subscribing OnImportStateChanged here makes the manager react to its own
        /// notifications by updating TasksView.
        /// </summary>
        public static PhotoImportManager GetInstance() {
            if (mInstance == null) {
                mInstance = new PhotoImportManager();
                // Subscribes through the private field rather than the event accessor, which still
                // adds this handler to the same invocation list.
                mInstance.ImportStateChangedHandler += mInstance.OnImportStateChanged;
            }
            return mInstance;
        }

        /// <summary>
        /// Private so that instances come only from GetInstance. It caches the transfer and
        /// download managers and subscribes to download state changes before any task can be added.
        /// </summary>
        private PhotoImportManager() {
            mTransferManager = AutoStartTaskManager.GetInstance();
            mDownloadManager = DownloadManager.GetInstance();
            mId2Import = new Dictionary<int, PhotoImportTask>();
            mDownload2Import = new Dictionary<int, PhotoImportTask>();
            mTransfer2Import = new Dictionary<int, PhotoImportTask>();
            mDownloadLog = new Dictionary<int, DownloadLog>();
            // Sets this property on the DownloadManager instance obtained above, so the setting
            // applies wherever that instance is used.
            mDownloadManager.AutoDownloadFileCount = 5;
            // All download progress, errors and completions enter this class through this single
            // handler.
            mDownloadManager.DownloadStateChangeListener +=
                new EventHandler<DownloadStateArgs>(OnDownloadStateChanged);
        }

        /// <summary>
        /// Dispatches on args.state. Each branch first looks up the import task by args.sid under
        /// the mDownload2Import lock and then works outside that lock. Events for ids that are not
        /// registered are ignored, apart from the cache call in the FINISHED branch.
        /// </summary>
        private void OnDownloadStateChanged(object sender, DownloadStateArgs args) {
            bool found;
            PhotoImportTask task;
            DownloadLog log;
            // Progress branch. A task still in NEW is promoted and announced at 0. Tasks that
            // StartTask launched are already DOWNLOADING, so for them only the second block runs.
            if (args.state == DownloadState.DOWNLOADING) {
                found = false;
                task = null;
                // The lookup copies the result out, so NotifyStateChanged and the UI work below
                // run without holding the dictionary lock.
                Monitor.Enter(mDownload2Import);
                try {
                    found = mDownload2Import.ContainsKey(args.sid);
                    if (found) {
                        task = mDownload2Import[args.sid];
                    }
                } finally {
                    Monitor.Exit(mDownload2Import);
                }
                if (found && (task.State == ImportTaskState.NEW)) {
                    task.State = ImportTaskState.DOWNLOADING;
                    NotifyStateChanged(task.TaskID, task.State,
                        0.0, 0.0);
                }
                // This block runs again after the promotion above, so a task just moved out of NEW
                // also gets its first progress report in the same event.
                if (found && (task.State == ImportTaskState.DOWNLOADING)) {
                    // DownloadManager reports progress from 0 to 100 while the event carries a
                    // fraction. For example, progress 42 becomes 0.42, and OnImportStateChanged
                    // later shows it as "42%".
                    NotifyStateChanged(task.TaskID, task.State,
                        args.progress / 100.0, args.rate);
                    Monitor.Enter(mDownloadLog);
                    try {
                        // Creates and starts the log record only once per download id, on the
                        // first progress event; later progress events find the key and skip this.
                        if (!mDownloadLog.ContainsKey(args.sid)) {
                            log = new DownloadLog {
                                type = DownloadType.def,
                                url = task.RemoteUrl,
                                source = TypeConvert.GetUrlDomainName(task.RemoteUrl)
                            };
                            mDownloadLog.Add(args.sid, log);
                            log.Start();
                        }
                    } finally {
                        Monitor.Exit(mDownloadLog);
                    }
                }
            } else if (args.state == DownloadState.ERROR) {
                // Error branch. It marks the task DOWNLOAD_ERROR but keeps it in mDownload2Import
                // with its DownloadTaskID, so StartTask can later restart that same download job
                // instead of adding a new one.
                bool errorFound = false;
                PhotoImportTask errorTask = null;
                Monitor.Enter(mDownload2Import);
                try {
                    errorFound = mDownload2Import.ContainsKey(args.sid);
                    if (errorFound) {
                        errorTask = mDownload2Import[args.sid];
                    }
                } finally {
                    Monitor.Exit(mDownload2Import);
                }
                if (errorFound) {
                    errorTask.State = ImportTaskState.DOWNLOAD_ERROR;
                    NotifyStateChanged(errorTask.TaskID, ImportTaskState.DOWNLOAD_ERROR,
                        0.0, 0.0);
                    Monitor.Enter(mDownloadLog);
                    try {
                        // A download that errors before any progress event has no log record, so
                        // nothing is written for it.
                        if (mDownloadLog.ContainsKey(args.sid)) {
                            mDownloadLog[args.sid].status = DownloadStatus.Error;
                            mDownloadLog[args.sid].Finish();
                            // Hands the finished record to UserActionLog as a class name plus a
                            // JSON snapshot, then drops it so the dictionary does not grow with
                            // completed downloads.
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[args.sid].GetClassName(),
                                JsonConvert.SerializeObject(mDownloadLog[args.sid])), false);
                            mDownloadLog.Remove(args.sid);
                        }
                    } finally {
                        Monitor.Exit(mDownloadLog);
                    }
                }
            } else if (args.state == DownloadState.FINISHED) {
                // Completion branch. It records where the file was saved and then either starts
                // the transfer to the phone or leaves it waiting, depending on the connection
                // status.
                bool completeFound = false;
                PhotoImportTask completeTask = null;
                // Runs before the task lookup, so it happens even for download ids that this
                // manager no longer tracks.
                CacheDownloadFileName.GetInstance().DownloadComplete(args.localFile);
                Monitor.Enter(mDownload2Import);
                try {
                    completeFound = mDownload2Import.ContainsKey(args.sid);
                    if (completeFound) {
                        completeTask = mDownload2Import[args.sid];
                    }
                } finally {
                    Monitor.Exit(mDownload2Import);
                }
                // The path from the event replaces the one StartDownload computed, and it is
                // passed along so the DOWNLOADED UI entry can show the file size.
                if (completeFound) {
                    completeTask.State = ImportTaskState.DOWNLOADED;
                    completeTask.LocalFilePath = args.localFile;
                    NotifyStateChanged(completeTask.TaskID, ImportTaskState.DOWNLOADED,
                        1.0, 0.0, completeTask.LocalFilePath);
                    // With an OtgConnect or OtgConnectStatus connection, no transfer is started
                    // here and the task stays DOWNLOADED until StartTask or ResumeTask runs it.
                    if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                        DeviceConnectionStatus.OtgConnect ||
                        CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                        DeviceConnectionStatus.OtgConnectStatus) {
                        CacheDownloadFileName.GetInstance().DownloadComplete(args.localFile);
                    } else {
                        // In every other connection state, the completed download goes straight
                        // into StartTransfer.
                        StartTransfer(completeTask);
                    }
                    Monitor.Enter(mDownloadLog);
                    try {
                        if (mDownloadLog.ContainsKey(args.sid)) {
                            mDownloadLog[args.sid].status = DownloadStatus.Success;
                            // FileInfo.Length reads the file on disk, so the downloaded file has
                            // to still exist at this point for the size to be logged.
                            mDownloadLog[args.sid].size = new FileInfo(completeTask.LocalFilePath).Length;
                            mDownloadLog[args.sid].Finish();
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[args.sid].GetClassName(),
                                JsonConvert.SerializeObject(mDownloadLog[args.sid])), false);
                            mDownloadLog.Remove(args.sid);
                        }
                    } finally {
                        Monitor.Exit(mDownloadLog);
                    }
                }
            }
        }

        /// <summary>
        /// Queues an import for a phone-side image identified by provider, image and format.
        /// Returns the new import id, or -1 when provider is null or empty or photo is null.
        /// </summary>
        public int AddPhotoTask(string provider, PhoneImage photo,
            PhotoFormat format, bool autoStart) {
            if (string.IsNullOrEmpty(provider) ||
                (photo == null)) {
                return -1;
            }
            int taskId = -1;
            // StartTask takes this same lock again while it is still held here; Monitor is
            // re-entrant for the owning thread, so the nested Enter does not block.
            Monitor.Enter(mId2Import);
            try {
                PhotoImportTask task = new PhotoImportTask {
                    Provider = provider,
                    Photo = photo,
                    Format = format,
                    TaskID = NextTaskId(),
                    State = ImportTaskState.NEW,
                    DownloadTaskID = -1,
                    TransferTaskID = -1
                };
                // Ids come from the ever-increasing counter, so this key check only guards against
                // a collision and never skips a fresh task.
                if (!mId2Import.ContainsKey(task.TaskID)) {
                    mId2Import.Add(task.TaskID, task);
                }
                taskId = task.TaskID;
                // Without autoStart the task just sits in NEW until StartTask or StartTaskById is
                // called with the returned id.
                if (autoStart) {
                    StartTask(task.TaskID);
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            return taskId;
        }

        /// <summary>
        /// Linear scan for a task with the same provider string, the same photo _id and the same
        /// format. It returns false for a null photo, and tasks built by AddWebTask or
        /// AddLocalFileTask, which have no Photo, never match.
        /// </summary>
        public bool HasPhotoTask(string provider, PhoneImage photo, PhotoFormat format) {
            bool exists = false;
            Monitor.Enter(mId2Import);
            try {
                foreach (KeyValuePair<int, PhotoImportTask> pair in mId2Import) {
                    if (((((provider == pair.Value.Provider) &&
                           (photo != null)) &&
                          ((pair.Value.Photo != null) &&
                           (photo._id == pair.Value.Photo._id))) &&
                         (format == pair.Value.Format))) {
                        exists = true;
                        break;
                    }
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            return exists;
        }

        /// <summary>
        /// Queues a transfer of an existing file. Returns -1 when the path is null or empty or the
        /// file does not exist. The task starts in DOWNLOADED, so StartTask goes straight to the
        /// transfer branch.
        /// </summary>
        public int AddLocalFileTask(string filePath, bool autoStart) {
            if ((string.IsNullOrEmpty(filePath) ||
                 !System.IO.File.Exists(filePath))) {
                return -1;
            }
            int taskId = -1;
            Monitor.Enter(mId2Import);
            try {
                PhotoImportTask task = new PhotoImportTask {
                    LocalFilePath = filePath,
                    TaskID = NextTaskId(),
                    State = ImportTaskState.DOWNLOADED,
                    DownloadTaskID = -1,
                    TransferTaskID = -1
                };
                if (!mId2Import.ContainsKey(task.TaskID)) {
                    mId2Import.Add(task.TaskID, task);
                }
                taskId = task.TaskID;
                if (autoStart) {
                    StartTask(task.TaskID);
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            return taskId;
        }

        /// <summary>
        /// Web download with no custom User-Agent; when referralUrl is also empty, StartDownload
        /// uses the plain AddTask overload.
        /// </summary>
        public int AddWebTask(string remoteUrl, string referralUrl, string fileName, bool autoStart) {
            return AddWebTaskWithUserAgent(null, remoteUrl, referralUrl, fileName, autoStart);
        }

        /// <summary>
        /// Queues a download of remoteUrl saved under fileName. Returns -1 if either of them is
        /// null or empty; referralUrl and userAgent may be empty.
        /// </summary>
        public int AddWebTaskWithUserAgent(string userAgent, string remoteUrl, string referralUrl, string fileName, bool autoStart) {
            if ((string.IsNullOrEmpty(remoteUrl) ||
                 string.IsNullOrEmpty(fileName))) {
                return -1;
            }
            int taskId = -1;
            Monitor.Enter(mId2Import);
            try {
                PhotoImportTask task = new PhotoImportTask {
                    RemoteUrl = remoteUrl,
                    ReferralUrl = referralUrl,
                    FileName = fileName,
                    UserAgent = userAgent,
                    TaskID = NextTaskId(),
                    State = ImportTaskState.NEW,
                    DownloadTaskID = -1,
                    TransferTaskID = -1
                };
                if (!mId2Import.ContainsKey(task.TaskID)) {
                    mId2Import.Add(task.TaskID, task);
                }
                taskId = task.TaskID;
                // A task that is not auto-started still gets a Paused download entry with a start
                // icon, so the user can launch it from the task view, which calls back through
                // StartTaskById.
                if (!autoStart) {
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Download,
                        id = taskId.ToString(),
                        status = TaskTypeID.TasksStatus.Paused,
                        title = Path.GetFileNameWithoutExtension(task.FileName),
                        message = Resources.Task_Download,
                        state = Resources.Task_Paused,
                        percentage = null,
                        isShowCancelIcon = true,
                        isShowStartIcon = true,
                        speed = null,
                        dataContent = new TaskContent {
                            title = Path.GetFileNameWithoutExtension(task.FileName),
                            path = JsonConvert.SerializeObject(new PhotoImportTask {
                                FileName = task.FileName,
                                RemoteUrl = task.RemoteUrl
                            }),
                            type = TaskContent.Type.Web
                        }
                    });
                } else {
                    StartTask(task.TaskID);
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            return taskId;
        }

        /// <summary>
        /// Starts a task or retries it after an error. Returns false only when taskId is unknown.
        /// Every other path returns true, including a restart that fails at once and states where
        /// nothing is done.
        /// </summary>
        public bool StartTask(int taskId) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mId2Import);
            try {
                found = mId2Import.ContainsKey(taskId);
                if (found) {
                    task = mId2Import[taskId];
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            if (!found) {
                return false;
            }
            // Retry after a download error. If a download job already exists, that same job is
            // restarted; if its restart fails, the task goes straight back to DOWNLOAD_ERROR.
            if (task.State == ImportTaskState.DOWNLOAD_ERROR) {
                if (task.DownloadTaskID != -1) {
                    task.State = ImportTaskState.DOWNLOADING;
                    NotifyStateChanged(task.TaskID, ImportTaskState.DOWNLOADING,
                        0.0, 0.0);
                    if (!mDownloadManager.StartTask(task.DownloadTaskID)) {
                        task.State = ImportTaskState.DOWNLOAD_ERROR;
                        NotifyStateChanged(task.TaskID, task.State,
                            0.0, 0.0);
                    }
                    return true;
                }
                // No download job was ever created, for example when DownloadManager.AddTask
                // returned -1, so the task is reset to NEW and the NEW branch below launches a
                // fresh download.
                task.State = ImportTaskState.NEW;
            } else if (task.State == ImportTaskState.TRANSFER_ERROR) {
                // Same retry pattern for transfers. A task parked by StartTransfer during an OTG
                // connection lands here, with a TransferTaskID already added but not auto-started.
                if (task.TransferTaskID != -1) {
                    task.State = ImportTaskState.TRANSFERRING;
                    NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFERRING,
                        0.0, 0.0);
                    if (!mTransferManager.Start(task.TransferTaskID)) {
                        task.State = ImportTaskState.TRANSFER_ERROR;
                        NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR,
                            0.0, 0.0);
                    }
                    return true;
                }
                // No transfer job exists, so the task falls back to DOWNLOADED and the branch
                // below builds a new transfer from LocalFilePath.
                task.State = ImportTaskState.DOWNLOADED;
            }
            // From here on the state is NEW or DOWNLOADED if an error branch above fell through.
            if (task.State == ImportTaskState.NEW) {
                task.State = ImportTaskState.DOWNLOADING;
                // Shows the task as queued in the download list before the job is added; the
                // progress events later replace this entry through OnImportStateChanged.
                TasksView.AddOrUpdateTask(new TasksData {
                    type = TaskTypeID.TasksType.Download,
                    id = taskId.ToString(),
                    status = TaskTypeID.TasksStatus.Loading,
                    title = Path.GetFileNameWithoutExtension(task.FileName),
                    message = Resources.Task_Download,
                    state = Resources.Task_Queuing,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = new TaskContent {
                        title = Path.GetFileNameWithoutExtension(task.FileName),
                        path = JsonConvert.SerializeObject(new PhotoImportTask {
                            FileName = task.FileName,
                            RemoteUrl = task.RemoteUrl
                        }),
                        type = TaskContent.Type.Web
                    }
                });
                StartDownload(task);
                return true;
            } else if (task.State == ImportTaskState.DOWNLOADED) {
                // A DOWNLOADED task needs its file on disk. Example: a local-file task whose file
                // was deleted after AddLocalFileTask moves to TRANSFER_ERROR here, and no transfer
                // is attempted.
                if (((task.LocalFilePath != null) &&
                     System.IO.File.Exists(task.LocalFilePath))) {
                    FileInfo fileInfo = new FileInfo(task.LocalFilePath);
                    // Swaps the download-list entry for an import-list entry with the same id, so
                    // a finished download does not appear twice.
                    TasksView.RemoveTask(new TasksData {
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        type = TaskTypeID.TasksType.Download,
                        id = task.TaskID.ToString()
                    });
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Import,
                        id = taskId.ToString(),
                        status = TaskTypeID.TasksStatus.Confirm,
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Resources.Task_to_Import,
                        state = Resources.Task_Queuing,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                    StartTransfer(task);
                } else {
                    task.State = ImportTaskState.TRANSFER_ERROR;
                    NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR,
                        0.0, 0.0);
                }
                return true;
            } else {
                // DOWNLOADING, TRANSFERRING, TRANSFERRED and REMOVED tasks are left untouched, yet
                // the method still reports true.
                return true;
            }
        }

        /// <summary>
        /// Follows the same state handling as StartTask. The DOWNLOADED branch differs: it does not
        /// remove the task's download-list entry before adding the import entry.
        /// </summary>
        internal bool ResumeTask(int taskId) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mId2Import);
            try {
                found = mId2Import.ContainsKey(taskId);
                if (found) {
                    task = mId2Import[taskId];
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
            if (!found) {
                return false;
            }
            if ((task.State == ImportTaskState.DOWNLOAD_ERROR)) {
                if ((task.DownloadTaskID != -1)) {
                    task.State = ImportTaskState.DOWNLOADING;
                    NotifyStateChanged(task.TaskID, ImportTaskState.DOWNLOADING,
                        0.0, 0.0);
                    if ((!mDownloadManager.StartTask(task.DownloadTaskID))) {
                        task.State = ImportTaskState.DOWNLOAD_ERROR;
                        NotifyStateChanged(task.TaskID, task.State,
                            0.0, 0.0);
                    }
                    return true;
                }
                task.State = ImportTaskState.NEW;
            }
            else if ((task.State == ImportTaskState.TRANSFER_ERROR)) {
                if ((task.TransferTaskID != -1)) {
                    task.State = ImportTaskState.TRANSFERRING;
                    NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFERRING,
                        0.0, 0.0);
                    if ((!mTransferManager.Start(task.TransferTaskID))) {
                        task.State = ImportTaskState.TRANSFER_ERROR;
                        NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR,
                            0.0, 0.0);
                    }
                    return true;
                }
                task.State = ImportTaskState.DOWNLOADED;
            }
            if ((task.State == ImportTaskState.NEW)) {
                task.State = ImportTaskState.DOWNLOADING;
                TasksView.AddOrUpdateTask(new TasksData {
                    type = TaskTypeID.TasksType.Download,
                    id = taskId.ToString(),
                    status = TaskTypeID.TasksStatus.Loading,
                    title = Path.GetFileNameWithoutExtension(task.FileName),
                    message = Resources.Task_Download,
                    state = Resources.Task_Queuing,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = new TaskContent {
                        title = Path.GetFileNameWithoutExtension(task.FileName),
                        path = JsonConvert.SerializeObject(new PhotoImportTask {
                            FileName = task.FileName,
                            RemoteUrl = task.RemoteUrl
                        }),
                        type = TaskContent.Type.Web
                    }
                });
                StartDownload(task);
                return true;
            }
            else if ((task.State == ImportTaskState.DOWNLOADED)) {
                // Here the FileInfo is built before the null and existence check, unlike in
                // StartTask.
                FileInfo fileInfo = new FileInfo(task.LocalFilePath);
                if (((task.LocalFilePath != null) &&
                     System.IO.File.Exists(task.LocalFilePath))) {
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Import,
                        id = taskId.ToString(),
                        status = TaskTypeID.TasksStatus.Confirm,
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Resources.Task_to_Import,
                        state = Resources.Task_Queuing,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                    StartTransfer(task);
                }
                else {
                    task.State = ImportTaskState.TRANSFER_ERROR;
                    NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR,
                        0.0, 0.0);
                }
                return true;
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Sends task.LocalFilePath to the phone's SD card. The caller has set the task to
        /// DOWNLOADED. The connection status then picks between an immediate transfer, a paused
        /// transfer marked TRANSFER_ERROR for a later StartTask, or no transfer at all when space
        /// is short.
        /// </summary>
        private void StartTransfer(PhotoImportTask task) {
            // Example: a 300 MB file against 200 MB free takes the first branch. The task state is
            // not changed there, only the UI entry is shown as a failed, restartable import with a
            // fixed low-space message.
            long availableSize = ViewUtils.GetSDCardAvaibableSize();
            FileInfo sourceInfo = new FileInfo(task.LocalFilePath);
            if (sourceInfo.Length > availableSize) {
                mTransferManager.Stop(task.TaskID);
                TasksView.UpdateTaskState(new TasksData {
                    type = TaskTypeID.TasksType.Import,
                    id = task.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Paused,
                    title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    message = "手机存储空间不足",
                    state = Resources.Task_Failed,
                    isShowStartIcon = true,
                    percentage = null,
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = new TaskContent {
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        path = task.LocalFilePath,
                        type = TaskContent.Type.Android
                    }
                });
            } else {
                // Raises the event with the task's current state, usually DOWNLOADED, and its
                // path, so OnImportStateChanged refreshes the import entry before any transfer
                // events arrive.
                if (ImportStateChangedHandler != null) {
                    ImportStateChangedHandler(this, new ImportProgressEventArgs {
                        TaskID = task.TaskID,
                        State = task.State,
                        Percentage = 0.0,
                        Speed = 0.0,
                        LocalFilePath = task.LocalFilePath
                    });
                }
                FileInfo fileInfo = new FileInfo(task.LocalFilePath);
                // The destination is the photo save folder joined with the source file name, so
                // two sources with the same file name get the same destination path.
                TransferTask transferTask = new TransferTask(new TransferInfo {
                    fileName = fileInfo.Name,
                    localPath = fileInfo.FullName,
                    destPath = System.IO.Path.Combine(MediaFormats.Photo.saveDir, fileInfo.Name),
                    fileSize = fileInfo.Length,
                    transMode = TransferInfo.Mode.SendtoSDCard,
                    transType = TransferInfo.Type.Photo
                });
                // Handlers are attached before the task is added, because the transfer manager may
                // start the task as soon as AddTask returns.
                transferTask.TaskFinishedEvent += OnTransferFinished;
                transferTask.TaskErrorEvent += OnTransferError;
                transferTask.TransferProgress += OnTransferProgress;
                // During an OtgConnect or OtgConnectStatus connection the job is added without
                // starting. The task is marked TRANSFER_ERROR, so the next StartTask restarts it
                // through its TransferTaskID.
                if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                    DeviceConnectionStatus.OtgConnect ||
                    CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                    DeviceConnectionStatus.OtgConnectStatus) {
                    task.TransferTaskID = mTransferManager.AddTask(transferTask, false);
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Import,
                        id = task.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.Paused,
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Resources.Task_Wait_Device,
                        state = Resources.Task_Paused,
                        isShowStartIcon = true,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                    // Set without NotifyStateChanged, so the "wait for device" entry above is not
                    // overwritten by the generic transfer-failed entry.
                    task.State = ImportTaskState.TRANSFER_ERROR;
                } else if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                           DeviceConnectionStatus.OtgConnectFailed) {
                    // The OtgConnectFailed status gets the same parked handling, with a prompt to
                    // insert an SD card instead.
                    task.TransferTaskID = mTransferManager.AddTask(transferTask, false);
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Import,
                        id = task.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.Paused,
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Resources.Task_Insert_SDCard,
                        state = Resources.Task_Paused,
                        isShowStartIcon = true,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                    task.State = ImportTaskState.TRANSFER_ERROR;
                } else {
                    // Normal connection: the download entry is removed and a bare import entry is
                    // shown, then the transfer is added with automatic start.
                    TasksView.RemoveTask(new TasksData {
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        type = TaskTypeID.TasksType.Download,
                        id = task.TaskID.ToString()
                    });
                    TasksView.AddOrUpdateTask(new TasksData {
                        type = TaskTypeID.TasksType.Import,
                        id = task.TaskID.ToString(),
                        title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        status = default(TaskTypeID.TasksStatus),
                        state = Resources.Task_to_Import
                    });
                    task.TransferTaskID = mTransferManager.AddTask(transferTask, true);
                }
                // -1 from AddTask means the job was not accepted. That is reported as a transfer
                // error, and the task stays untracked in mTransfer2Import.
                if (task.TransferTaskID == -1) {
                    task.State = ImportTaskState.TRANSFER_ERROR;
                    NotifyStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR,
                        0.0, 0.0);
                    return;
                } else {
                    Monitor.Enter(mTransfer2Import);
                    try {
                        if (!mTransfer2Import.ContainsKey(task.TransferTaskID)) {
                            mTransfer2Import.Add(task.TransferTaskID, task);
                        }
                    } finally {
                        Monitor.Exit(mTransfer2Import);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the save path inside the offline photo folder and registers the download with
        /// DownloadManager. The caller sets the task to DOWNLOADING before calling this.
        /// </summary>
        private void StartDownload(PhotoImportTask task) {
            task.LocalFilePath = System.IO.Path.Combine(Config.GetOfflinePhotoPath(), task.FileName);
            // Header values are only needed when a referer or user agent is given; if either one
            // is set, both go into the HttpProperty, even if the other is null.
            if (string.IsNullOrEmpty(task.ReferralUrl) &&
                string.IsNullOrEmpty(task.UserAgent)) {
                task.DownloadTaskID = mDownloadManager.AddTask(task.RemoteUrl, task.LocalFilePath, true);
            } else {
                HttpProperty property = new HttpProperty();
                property.Referer = task.ReferralUrl;
                property.UserAgent = task.UserAgent;
                task.DownloadTaskID = mDownloadManager.AddTask(task.RemoteUrl, property, task.LocalFilePath, true);
            }
            // Registration links the DownloadManager id to the task, which OnDownloadStateChanged
            // needs in order to route progress and completion.
            if (task.DownloadTaskID != -1) {
                Monitor.Enter(mDownload2Import);
                try {
                    if (!mDownload2Import.ContainsKey(task.DownloadTaskID)) {
                        mDownload2Import.Add(task.DownloadTaskID, task);
                    }
                } finally {
                    Monitor.Exit(mDownload2Import);
                }
            } else {
                {
                    // AddTask returned -1, so the task becomes DOWNLOAD_ERROR with DownloadTaskID
                    // -1. A later StartTask then resets it to NEW and tries a new download.
                    task.State = ImportTaskState.DOWNLOAD_ERROR;
                    NotifyStateChanged(task.TaskID, ImportTaskState.DOWNLOAD_ERROR,
                        0.0, 0.0);
                }
            }
        }

        /// <summary>
        /// Handles a download error reported as a TaskEventArgs. It does the same work as the ERROR
        /// branch of OnDownloadStateChanged but passes true as the second AddLog argument.
        /// </summary>
        private void OnDownloadTaskError(object sender, TaskEventArgs args) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mDownload2Import);
            try {
                found = mDownload2Import.ContainsKey(args.TaskID);
                if (found) {
                    task = mDownload2Import[args.TaskID];
                }
            } finally {
                Monitor.Exit(mDownload2Import);
            }
            if (found) {
                {
                    task.State = ImportTaskState.DOWNLOAD_ERROR;
                    NotifyStateChanged(task.TaskID, ImportTaskState.DOWNLOAD_ERROR,
                        0.0, 0.0);
                    Monitor.Enter(mDownloadLog);
                    try {
                        if (mDownloadLog.ContainsKey(args.TaskID)) {
                            mDownloadLog[args.TaskID].status = DownloadStatus.Error;
                            mDownloadLog[args.TaskID].Finish();
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[args.TaskID].GetClassName(),
                                JsonConvert.SerializeObject(mDownloadLog[args.TaskID])), true);
                            mDownloadLog.Remove(args.TaskID);
                        }
                    } finally {
                        Monitor.Exit(mDownloadLog);
                    }
                }
            } else {
                return;
            }
        }

        /// <summary>
        /// The body is empty; completion is handled by the FINISHED branch of
        /// OnDownloadStateChanged.
        /// </summary>
        private void OnDownloadTaskFinished(object sender, TaskEventArgs args) {
        }

        /// <summary>
        /// The first progress event of a transfer moves a DOWNLOADED task to TRANSFERRING and
        /// announces 0, then progress is forwarded for TRANSFERRING tasks.
        /// </summary>
        private void OnTransferProgress(object sender, TaskEventArgs args) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mTransfer2Import);
            try {
                found = mTransfer2Import.ContainsKey(args.TaskID);
                if (found) {
                    task = mTransfer2Import[args.TaskID];
                }
            } finally {
                Monitor.Exit(mTransfer2Import);
            }
            if (found && (task.State == ImportTaskState.DOWNLOADED)) {
                task.State = ImportTaskState.TRANSFERRING;
                NotifyStateChanged(task.TaskID, task.State, 0.0, 0.0);
            }
            if ((found &&
             ((task.State == ImportTaskState.TRANSFERRING) &&
              (args.Args != null)))) {
                // Progress details arrive in the untyped Args payload; a payload of any other type
                // is ignored.
                TransferProgressEventArgs progress = args.Args as TransferProgressEventArgs;
                if ((progress != null)) {
                    // Unlike download progress, this value is passed on unscaled, and the
                    // TRANSFERRING branch of OnImportStateChanged appends "%" to it directly.
                    NotifyStateChanged(task.TaskID, task.State, progress.progress, progress.speed);
                }
            }
        }

        /// <summary>
        /// Marks the task TRANSFER_ERROR but keeps the mTransfer2Import entry and TransferTaskID,
        /// so StartTask can restart the same transfer job.
        /// </summary>
        private void OnTransferError(object sender, TaskEventArgs args) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mTransfer2Import);
            try {
                found = mTransfer2Import.ContainsKey(args.TaskID);
                if (found) {
                    task = mTransfer2Import[args.TaskID];
                }
            } finally {
                Monitor.Exit(mTransfer2Import);
            }
            if (found) {
                task.State = ImportTaskState.TRANSFER_ERROR;
                NotifyStateChanged(task.TaskID, task.State, 0.0, 0.0);
            }
        }

        /// <summary>
        /// Successful end of the import. The TRANSFERRED notification carries the path, so
        /// OnImportStateChanged can title the finished entry and run ShowDelayed.
        /// </summary>
        private void OnTransferFinished(object sender, TaskEventArgs args) {
            bool found = false;
            PhotoImportTask task = null;
            Monitor.Enter(mTransfer2Import);
            try {
                found = mTransfer2Import.ContainsKey(args.TaskID);
                if (found) {
                    task = mTransfer2Import[args.TaskID];
                }
            } finally {
                Monitor.Exit(mTransfer2Import);
            }
            if (found) {
                task.State = ImportTaskState.TRANSFERRED;
                NotifyStateChanged(task.TaskID, task.State, 1.0, 0.0, task.LocalFilePath);
            }
        }

        /// <summary>
        /// Cancels a task in a way that depends on its stage, all under the mId2Import lock.
        /// Unknown ids are ignored.
        /// </summary>
        public void RemoveTask(int taskId) {
            PhotoImportTask task;
            Monitor.Enter(mId2Import);
            try {
                if (mId2Import.ContainsKey(taskId)) {
                    task = mId2Import[taskId];
                    // Before the file exists locally. The task is marked REMOVED and its download
                    // job, if any, is cancelled.
                    if (((task.State == ImportTaskState.NEW) ||
                         ((task.State == ImportTaskState.DOWNLOADING) ||
                          (task.State == ImportTaskState.DOWNLOAD_ERROR)))) {
                        task.State = ImportTaskState.REMOVED;
                        // With a download job, the task stays in mId2Import in the REMOVED state;
                        // a later StartTask on it does nothing and still returns true.
                        if (task.DownloadTaskID != -1) {
                            mDownloadManager.RemoveTask(task.DownloadTaskID);
                            Monitor.Enter(mDownload2Import);
                            try {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            } finally {
                                Monitor.Exit(mDownload2Import);
                            }
                            TasksView.RemoveTask(new TasksData {
                                title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                                type = TaskTypeID.TasksType.Download,
                                id = task.TaskID.ToString(),
                                status = TaskTypeID.TasksStatus.Loading
                            });
                        } else {
                            // Without a download job there is nothing to cancel, so the task is
                            // dropped completely.
                            mId2Import.Remove(task.TaskID);
                            TasksView.RemoveTask(new TasksData {
                                title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                                type = TaskTypeID.TasksType.Download,
                                id = task.TaskID.ToString(),
                                status = TaskTypeID.TasksStatus.Loading
                            });
                        }
                    } else if ((task.State == ImportTaskState.DOWNLOADED) ||
                               (task.State == ImportTaskState.TRANSFERRING) ||
                               (task.State == ImportTaskState.TRANSFER_ERROR)) {
                        task.State = ImportTaskState.REMOVED;
                        // Only tasks with a transfer job are dropped from the dictionaries. A
                        // DOWNLOADED task with no transfer stays in mId2Import as REMOVED.
                        if (task.TransferTaskID != -1) {
                            mTransferManager.Remove(task.TransferTaskID);
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID)) {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            }
                            if (mTransfer2Import.ContainsKey(task.TransferTaskID)) {
                                mTransfer2Import.Remove(task.TransferTaskID);
                            }
                            mId2Import.Remove(task.TaskID);
                        }
                        TasksView.RemoveTask(new TasksData {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            type = TaskTypeID.TasksType.Import,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.Loading
                        });
                    } else {
                        // TRANSFERRED and REMOVED tasks land here. Example: a second RemoveTask on
                        // a task kept as REMOVED above drops it from all three dictionaries and
                        // removes both of its UI entries.
                        mId2Import.Remove(task.TaskID);
                        if (mDownload2Import.ContainsKey(task.DownloadTaskID)) {
                            mDownload2Import.Remove(task.DownloadTaskID);
                        }
                        if (mTransfer2Import.ContainsKey(task.TransferTaskID)) {
                            mTransfer2Import.Remove(task.TransferTaskID);
                        }
                        TasksView.RemoveTask(new TasksData {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            type = TaskTypeID.TasksType.Download,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.Loading
                        });
                        TasksView.RemoveTask(new TasksData {
                            title = System.IO.Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            type = TaskTypeID.TasksType.Import,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.Loading
                        });
                    }
                }
            } finally {
                Monitor.Exit(mId2Import);
            }
        }

        /// <summary>
        /// Drops every transfer job and clears all three dictionaries under the mId2Import lock.
        /// Download jobs stay in DownloadManager, and their later events find no task and are
        /// ignored.
        /// </summary>
        public void RemoveAllTasks() {
            mTransferManager.RemoveAll();
            Monitor.Enter(mId2Import);
            try {
                mId2Import.Clear();
                mDownload2Import.Clear();
                mTransfer2Import.Clear();
            } finally {
                Monitor.Exit(mId2Import);
            }
        }

        /// <summary>
        /// Raises ImportStateChanged without a path. OnImportStateChanged then builds titles from a
        /// null path, and Path.GetFileNameWithoutExtension returns null for it.
        /// </summary>
        private void NotifyStateChanged(int taskId, ImportTaskState state,
            double percentage, double speed) {
            if (ImportStateChangedHandler != null) {
                ImportStateChangedHandler(this, new ImportProgressEventArgs {
                    TaskID = taskId,
                    State = state,
                    Percentage = percentage,
                    Speed = speed
                });
            }
        }

        /// <summary>
        /// Overload that includes the local path; it is used for DOWNLOADED and TRANSFERRED, where
        /// the file location matters.
        /// </summary>
        private void NotifyStateChanged(int taskId, ImportTaskState state,
            double percentage, double speed, string localFilePath) {
            if (ImportStateChangedHandler != null) {
                ImportStateChangedHandler(this, new ImportProgressEventArgs {
                    TaskID = taskId,
                    State = state,
                    Percentage = percentage,
                    Speed = speed,
                    LocalFilePath = localFilePath
                });
            }
        }

        /// <summary>
        /// Rebuilds a task from a stored TaskContent. Only entries of type Android are restored, as
        /// local-file tasks that start at once, and Web entries are skipped. The transferAtEnd
        /// argument is not read.
        /// </summary>
        public void RestoreTask(TaskTypeID.TasksType taskType,
            object content, bool transferAtEnd) {
            // For an Import entry the content must be a TaskContent; for a Download entry the
            // content is cast with as and used without a type check.
            if (((taskType == TaskTypeID.TasksType.Download) ||
                 ((taskType == TaskTypeID.TasksType.Import) &&
                  (content is TaskContent)))) {
                TaskContent taskContent = content as TaskContent;
                if ((taskContent.type == TaskContent.Type.Android)) {
                    this.AddLocalFileTask(taskContent.path, true);
                } else if ((taskContent.type == TaskContent.Type.Web)) {
                    return;
                } else {
                    return;
                }
            }
        }

        /// <summary>
        /// Translates each state notification into a TasksView update. Both download and import
        /// entries use the import task id as their id, so consecutive updates replace one another.
        /// NEW and REMOVED produce no UI change.
        /// </summary>
        private void OnImportStateChanged(object sender, ImportProgressEventArgs args) {
            if ((args.State == ImportTaskState.TRANSFERRED)) {
                TasksView.UpdateTaskState(new TasksData {
                    title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                    type = TaskTypeID.TasksType.Import,
                    id = args.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Loading,
                    state = Resources.Task_Finished,
                    isShowCancelIcon = true,
                    percentage = "100",
                    speed = null
                });
                ShowDelayed();

                return;
            } else if ((args.State == ImportTaskState.TRANSFER_ERROR)) {
                // Failed import entries get a retry icon, which leads back through RetryTaskById
                // to StartTask's TRANSFER_ERROR branch.
                TasksView.UpdateTaskState(new TasksData {
                    title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                    type = TaskTypeID.TasksType.Import,
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = args.TaskID.ToString(),
                    state = Resources.Task_Failed,
                    message = ResourcesPhoto.TransferFailed,
                    status = TaskTypeID.TasksStatus.Failed
                });
                return;
            } else if ((args.State == ImportTaskState.TRANSFERRING)) {
                // The transfer value is shown as it arrives: a percentage of 37.5 gives state
                // "37.5%" and percentage "37.50".
                TasksView.AddOrUpdateTask(new TasksData {
                    title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                    type = TaskTypeID.TasksType.Import,
                    id = args.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Confirm,
                    message = Resources.Task_to_Import,
                    state = args.Percentage + "%",
                    percentage = args.Percentage.ToString("F2"),
                    isShowCancelIcon = true
                });
                return;
            } else if ((args.State == ImportTaskState.DOWNLOAD_ERROR)) {
                TasksView.UpdateTaskState(new TasksData {
                    title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                    type = TaskTypeID.TasksType.Download,
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = args.TaskID.ToString(),
                    state = Resources.Task_Failed,
                    message = ResourcesPhoto.Photo_DownloadFailed,
                    status = TaskTypeID.TasksStatus.Failed
                });
                return;
            } else if ((args.State == ImportTaskState.DOWNLOADING)) {
                // Download fractions are scaled back to percent and rounded. Example: Percentage
                // 0.42 and Speed 2048 show "42%", "42.00" and "2.00KB/s".
                TasksView.AddOrUpdateTask(new TasksData {
                    title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                    type = TaskTypeID.TasksType.Download,
                    id = args.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Confirm,
                    message = Resources.Task_Download,
                    percentage = System.Math.Round(args.Percentage * 100, 0).ToString("F2"),
                    state = System.Math.Round(args.Percentage * 100, 0) + "%",
                    isShowCancelIcon = true,
                    speed = (args.Speed / 1024).ToString("F2") + "KB/s"
                });
                return;
            } else if ((args.State == ImportTaskState.DOWNLOADED)) {
                // When the file does not exist, the entry is shown without content details.
                FileInfo fileInfo = new FileInfo(args.LocalFilePath);
                // During an OTG connection no transfer was started, so the download entry is
                // replaced with a failed import entry at 0%, keeping the file details for a later
                // start.
                if ((CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                     DeviceConnectionStatus.OtgConnect) ||
                    CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() ==
                    DeviceConnectionStatus.OtgConnectStatus) {
                    TasksView.RemoveTask(new TasksData {
                        title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                        type = TaskTypeID.TasksType.Download,
                        id = args.TaskID.ToString()
                    });
                    TasksView.AddOrUpdateTask(new TasksData {
                        title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                        type = TaskTypeID.TasksType.Import,
                        id = args.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.Failed,
                        message = Resources.Task_to_Import,
                        percentage = System.Math.Round(0d, 0).ToString("F2"),
                        state = System.Math.Round(0d, 0) + "%",
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            path = args.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                    return;
                } else {
                    // Otherwise the import entry is shown as confirmed at the download's final
                    // percentage, normally 100 from the FINISHED branch.
                    TasksView.AddOrUpdateTask(new TasksData {
                        title = System.IO.Path.GetFileNameWithoutExtension(args.LocalFilePath),
                        type = TaskTypeID.TasksType.Import,
                        id = args.TaskID.ToString(),
                        status = TaskTypeID.TasksStatus.Confirm,
                        message = Resources.Task_to_Import,
                        percentage = System.Math.Round(args.Percentage * 100, 0).ToString("F2"),
                        state = System.Math.Round(args.Percentage * 100, 0) + "%",
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fileInfo.Exists ? new TaskContent {
                            path = args.LocalFilePath,
                            type = TaskContent.Type.Android,
                            size = fileInfo.Length
                        } : null
                    });
                }
            }
        }

        /// <summary>
        /// Entry point from the task view, which passes ids as strings. Text that is not an integer
        /// is ignored without any notice.
        /// </summary>
        public void StartTaskById(string taskId) {
            int id;
            if (int.TryParse(taskId, out id)) {
                StartTask(id);
            }
        }

        /// <summary>
        /// Retrying is the same as starting, because StartTask already handles the DOWNLOAD_ERROR
        /// and TRANSFER_ERROR states.
        /// </summary>
        public void RetryTaskById(string taskId) {
            this.StartTaskById(taskId);
        }

        /// <summary>
        /// Same string parsing as StartTaskById; unparsable ids do nothing.
        /// </summary>
        public void RemoveTaskById(string taskId) {
            int id;
            if (int.TryParse(taskId, out id)) {
                RemoveTask(id);
            }
        }

        /// <summary>
        /// Runs the optional DelayShowFunction hook after each TRANSFERRED notification.
        /// </summary>
        private void ShowDelayed() {
            if (DelayShowFunction != null) {
                DelayShowFunction();
            }
        }

        /// <summary>
        /// Signature of the DelayShowFunction hook; it takes no arguments and returns nothing.
        /// </summary>
        internal delegate void DelayShowCallback();
    }
}
