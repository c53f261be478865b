/*
 * Moves e-books onto a connected device in two stages. Remote files are first downloaded with
 * DownloadManager, then sent into the device's e-book folder with FileTransferTaskManager; local
 * files skip the download stage. Each import gets an ImportTask with an ID from a static counter.
 * Three dictionaries map that ID, the download ID and the transfer ID back to the same task, so
 * callbacks from either manager can find it. Callbacks move the task through NEW, DOWNLOADING,
 * DOWNLOADED, TRANSFERRING and TRANSFERRED, or into DOWNLOAD_ERROR or TRANSFER_ERROR, raising each
 * change through ImportStateChanged, which the singleton's own static handler turns into task list
 * view updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;

using CoreUtils;

using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.TaskViewer;
using ProgressEvents;
using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.View.EBook.Import
{
    /// <summary>
    /// Reached only through GetInstance because the constructor is private. Callers add tasks with
    /// AddTask or AddLocalTask, start them with StartTask or RetryTask, and drop them with
    /// RemoveTask or CancelTask. The view rows use the import ID as their string ID, which is what
    /// RetryTask and CancelTask parse back.
    /// </summary>
    class ImportManager
    {
        /// <summary>
        /// Both managers are process-wide singletons; this class adds and removes its own tasks in
        /// them, and Exit calls RemoveAll on each.
        /// </summary>
        private DownloadManager mDownloadManager = DownloadManager.GetInstance();
        private FileTransferTaskManager mTransferManager = FileTransferTaskManager.GetInstance();

        /// <summary>
        /// Holds every live import task, keyed by the ID from GetNextTaskID. Its lock is the
        /// outermost one in RemoveTask and Exit, which then take mDownload2Import and
        /// mTransfer2Import in that order.
        /// </summary>
        Dictionary<Int32, ImportTask> mId2Import = new Dictionary<Int32, ImportTask>();
        /// <summary>
        /// Keyed by the ID DownloadManager.AddTask returned, which is the sid that arrives in
        /// DownloadStateArgs; an entry is added only when that ID is not -1.
        /// </summary>
        Dictionary<Int32, ImportTask> mDownload2Import = new Dictionary<Int32, ImportTask>();
        /// <summary>
        /// Keyed by the ID FileTransferTaskManager.AddTask returned, which is the TaskID carried by
        /// the transfer events; an entry is added only when that ID is not -1.
        /// </summary>
        Dictionary<Int32, ImportTask> mTransfer2Import = new Dictionary<Int32, ImportTask>();

        /// <summary>
        /// Open download log entries, keyed by download ID like mDownload2Import. An entry is
        /// created on the first DOWNLOADING event for that ID. On error, finish or removal it is
        /// finished, written to UserActionLog as JSON and removed, so each entry is written once.
        /// </summary>
        private Dictionary<int, DownloadLog> mDownloadLog = new Dictionary<int, DownloadLog>();

        /// <summary>
        /// Static and pre-incremented by GetNextTaskID, so the first task gets 1 and the -1 used
        /// for failed adds never matches a real task.
        /// </summary>
        private static Int32 mCurrentTaskID = 0;
        private static Object mLockObj = new Object();

        private ImportManager()
        {
            // This property is set on the shared DownloadManager singleton, so it applies to every
            // user of that manager, not only to imports.
            mDownloadManager.AutoDownloadFileCount = 5;
            // Because DownloadManager is shared, this handler also receives events for downloads
            // added elsewhere; it ignores any sid not found in mDownload2Import.
            mDownloadManager.DownloadStateChangeListener += new EventHandler<Downloading.DownloadStateArgs>(mDownloadManager_DownloadStateChangeListener);
        }

        /// <summary>
        /// Backing delegate for ImportStateChanged; both OnStateChanged overloads invoke it
        /// directly.
        /// </summary>
        private EventHandler<ImportTaskEventArgs> mImportStateChanged;
        public event EventHandler<ImportTaskEventArgs> ImportStateChanged
        {
            // Synchronized locks the instance during add and remove, so concurrent subscriptions
            // cannot lose each other's delegate in the read-modify-write of += and -=.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.mImportStateChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.mImportStateChanged -= value;
            }
        }
        public static ImportManager mInstance = null;
        /// <summary>
        /// Creates the instance on first call and, on that call only, subscribes the static handler
        /// mInstance_ImportStateChanged. From then on every state change raised by the instance
        /// also updates the task list view.
        /// </summary>
        public static ImportManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ImportManager();
                mInstance.ImportStateChanged += new System.EventHandler<ImportTaskEventArgs>(mInstance_ImportStateChanged);
            }
            return mInstance;
        }

        /// <summary>
        /// 下载管理器的状态变化侦听器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mDownloadManager_DownloadStateChangeListener(object sender, Downloading.DownloadStateArgs e)
        {
            // Handles DOWNLOADING, ERROR and FINISHED; any other download state is ignored. Each
            // branch first resolves e.sid to its import task under the mDownload2Import lock. It
            // does nothing if the sid is not registered, for example a download added by other
            // code or one whose task was removed.
            if (e.state == Downloading.DownloadState.DOWNLOADING)
            {
                bool ret = false;
                ImportTask task = null;

                lock (mDownload2Import)
                {
                    ret = mDownload2Import.ContainsKey(e.sid);
                    if (ret)
                    {
                        task = mDownload2Import[e.sid];
                    }
                }

                // The first DOWNLOADING event for a NEW task flips it and reports 0 progress.
                // Because the state is now DOWNLOADING, the next check also passes in the same
                // call and reports the real progress. A task already marked REMOVED matches
                // neither check, so late events for it are dropped.
                if (ret && task.State == ImportTaskState.NEW)
                {
                    task.State = ImportTaskState.DOWNLOADING;
                    OnStateChanged(task.TaskID, task.State, 0, 0);
                }

                if (ret && task.State == ImportTaskState.DOWNLOADING)
                {
                    // Progress is divided by 100 into a fraction, so 45 becomes 0.45, and the UI
                    // handler multiplies it by 100 again. The rate is passed through unchanged and
                    // later shown as rate / 1024 in KB/s.
                    OnStateChanged(task.TaskID, task.State, e.progress / 100d, e.rate);


                    lock (mDownloadLog)
                    {
                        // Only the first progress event for a sid creates the log entry and calls
                        // Start; later events find the key and skip it.
                        if (!mDownloadLog.ContainsKey(e.sid))
                        {
                            DownloadLog dl = new DownloadLog();
                            dl.type = DownloadType.EBOOK;
                            dl.url = task.RemoteUrl;
                            mDownloadLog.Add(e.sid, dl);

                            dl.Start();
                        }
                    }
                }
            }
            else if (e.state == Downloading.DownloadState.ERROR)
            {

                bool ret = false;
                ImportTask task = null;

                lock (mDownload2Import)
                {
                    ret = mDownload2Import.ContainsKey(e.sid);
                    if (ret)
                    {
                        task = mDownload2Import[e.sid];
                    }
                }

                if (ret)
                {
                    // No retry is scheduled here. The task keeps its DownloadTaskID, so a later
                    // StartTask restarts this same download instead of adding a new one.
                    task.State = ImportTaskState.DOWNLOAD_ERROR;
                    OnStateChanged(task.TaskID, ImportTaskState.DOWNLOAD_ERROR, 0, 0);

                    lock (mDownloadLog)
                    {
                        // An entry exists only if at least one DOWNLOADING event arrived; an error
                        // before any progress leaves nothing to log.
                        if (mDownloadLog.ContainsKey(e.sid))
                        {
                            mDownloadLog[e.sid].status = DownloadStatus.Error;
                            mDownloadLog[e.sid].Finish();

                            // The whole entry is serialized with Json.NET and stored under its
                            // class name. It is then dropped from the map, so a restarted download
                            // with the same ID starts a fresh entry.
                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[e.sid].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[e.sid])));

                            mDownloadLog.Remove(e.sid);
                        }
                    }
                }
            }
            else if (e.state == Downloading.DownloadState.FINISHED)
            {

                bool ret = false;
                ImportTask task = null;

                lock (mDownload2Import)
                {
                    ret = mDownload2Import.ContainsKey(e.sid);
                    if (ret)
                    {
                        task = mDownload2Import[e.sid];
                    }
                }

                if (ret)
                {
                    // The path reported by the download manager replaces the one set in
                    // AddDownloadTask; it is what gets transferred and shown in the view row.
                    task.State = ImportTaskState.DOWNLOADED;
                    task.LocalFilePath = e.localFile;
                    // Percentage 1 plus the file path lets the UI handler switch the row to local
                    // content. The transfer is then queued in this same callback, before the log
                    // is written.
                    OnStateChanged(task.TaskID, ImportTaskState.DOWNLOADED, 1, 0, task.LocalFilePath);
                    AddTransferTask(task);

                    lock (mDownloadLog)
                    {
                        if (mDownloadLog.ContainsKey(e.sid))
                        {
                            mDownloadLog[e.sid].status = DownloadStatus.Success;
                            // The size logged is the byte length of the downloaded file on disk.
                            mDownloadLog[e.sid].size = new FileInfo(task.LocalFilePath).Length;
                            mDownloadLog[e.sid].Finish();

                            UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[e.sid].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[e.sid])));

                            mDownloadLog.Remove(e.sid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加一个电子书任务，需要用户的确认与选择。
        /// </summary>
        /// <param name="remoteUrl"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Int32 AddTask(String remoteUrl, String fileName, Boolean auto)
        {
            // Both the URL and the file name are required; -1 is returned if either is null or
            // empty, the same value used for failed adds elsewhere.
            if (String.IsNullOrEmpty(remoteUrl) || String.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            Int32 taskID = -1;
            // Creation, the view update and the StartTask call all run under the mId2Import lock.
            // StartTask takes that lock again on the same thread, which C# lock allows because it
            // is reentrant.
            lock (mId2Import)
            {
                //创建ID
                ImportTask importTask = new ImportTask();
                importTask.RemoteUrl = remoteUrl;
                importTask.FileName = fileName;
                importTask.TaskID = ImportManager.GetNextTaskID();
                importTask.State = ImportTaskState.NEW;
                importTask.DownloadTaskID = -1;
                importTask.TransferTaskID = -1;

                //加入到管理器中
                if (!mId2Import.ContainsKey(importTask.TaskID))
                {
                    mId2Import.Add(importTask.TaskID, importTask);
                }

                taskID = importTask.TaskID;

                // With auto false the task is only shown as a paused row with start and cancel
                // icons, and it stays NEW until the user starts it. With auto true it goes
                // straight to StartTask, which queues the download.
                if (auto == false)
                {
                    //在任务管理VIEW上加上这个任务
                    TasksData taskdata = new TasksData();
                    taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                    taskdata.id = taskID.ToString();
                    taskdata.status = TaskTypeID.TasksStatus.Success;
                    // The title drops the extension, so "novel.txt" is shown as "novel".
                    taskdata.title = Path.GetFileNameWithoutExtension(importTask.FileName);
                    taskdata.message = Properties.Resources.Task_Download;
                    taskdata.state = Properties.Resources.Task_Paused;
                    taskdata.percentage = null;
                    taskdata.isShowCancelIcon = true;
                    taskdata.isShowStartIcon = true;
                    taskdata.speed = null;
                    taskdata.dataContent = new TaskContent
                    {
                        title = Path.GetFileNameWithoutExtension(importTask.FileName),
                        path = JsonConvert.SerializeObject(new ImportTask() { FileName = importTask.FileName, RemoteUrl = importTask.RemoteUrl }),
                        type = TaskContent.Type.Network
                    };
                    ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
                }
                else
                {
                    StartTask(importTask.TaskID);
                }
            }
            return taskID;
        }

        /// <summary>
        /// Scans every registered task in any state and compares URLs with ordinal string equality.
        /// Tasks already dropped from mId2Import do not count.
        /// </summary>
        public bool Contains(string remoteUrl)
        {
            bool ret = false;
            lock (mId2Import)
            {
                foreach (KeyValuePair<Int32, ImportTask> pair in mId2Import)
                {
                    if (remoteUrl == pair.Value.RemoteUrl)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        public Int32 AddLocalTask(String localFilePath, Boolean auto)
        {
            // The file must exist when the call is made; otherwise -1 is returned and no task or
            // row is created.
            if (String.IsNullOrEmpty(localFilePath) || !System.IO.File.Exists(localFilePath))
            {
                return -1;
            }

            Int32 taskID = -1;
            lock (mId2Import)
            {
                //创建ID
                ImportTask importTask = new ImportTask();
                // A local task has no URL, file name or download ID. Its state is set to
                // DOWNLOADED so that StartTask goes straight to the transfer branch.
                importTask.LocalFilePath = localFilePath;
                importTask.TaskID = ImportManager.GetNextTaskID();
                importTask.State = ImportTaskState.DOWNLOADED;//本地任务，状态是直接下载完成
                importTask.DownloadTaskID = -1;
                importTask.TransferTaskID = -1;

                //加入到管理器中
                if (!mId2Import.ContainsKey(importTask.TaskID))
                {
                    mId2Import.Add(importTask.TaskID, importTask);
                }

                taskID = importTask.TaskID;

                // Same manual or automatic split as AddTask. Here the paused row shows the file as
                // local content with its size, or no content if the file is gone by the time
                // FileInfo is read.
                if (auto == false)
                {
                    FileInfo fi = new FileInfo(importTask.LocalFilePath);

                    //在任务管理VIEW上加上这个任务
                    TasksData taskdata = new TasksData();
                    taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                    taskdata.id = taskID.ToString();
                    taskdata.status = TaskTypeID.TasksStatus.Success;
                    taskdata.title = Path.GetFileNameWithoutExtension(importTask.LocalFilePath);
                    taskdata.message = Properties.Resources.Task_to_Import;
                    taskdata.state = Properties.Resources.Task_Paused;
                    taskdata.percentage = null;
                    taskdata.isShowCancelIcon = true;
                    taskdata.isShowStartIcon = true;
                    taskdata.speed = null;
                    taskdata.dataContent = fi.Exists ? new TaskContent
                    {
                        title = Path.GetFileNameWithoutExtension(importTask.LocalFilePath),
                        path = importTask.LocalFilePath,
                        type = TaskContent.Type.Local,
                        size = fi.Length
                    } : null;
                    ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
                }
                else
                {
                    StartTask(importTask.TaskID);
                }
            }
            return taskID;
        }

        /// <summary>
        /// 启动一个任务，将任务放入下载队列中。
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public Boolean StartTask(Int32 taskId)
        {
            // Returns false only when the ID is unknown. Every other path returns true, including
            // restarts the manager refused; that failure is reported through ImportStateChanged
            // instead.
            Boolean ret = false;
            ImportTask task = null;

            //检查任务的有效性
            lock (mId2Import)
            {
                ret = mId2Import.ContainsKey(taskId);
                if (ret)
                {
                    task = mId2Import[taskId];
                }
            }
            if (!ret)
            {
                return false;
            }

            //发生过错误，则继续进行
            if (task.State == ImportTaskState.DOWNLOAD_ERROR)
            {
                // A known DownloadTaskID means the download manager still holds the task, so it is
                // restarted in place. The state is raised to DOWNLOADING first so the row leaves
                // its failed look, and it is set back to DOWNLOAD_ERROR if the manager's StartTask
                // returns false.
                if (task.DownloadTaskID != -1)
                {
                    task.State = ImportTaskState.DOWNLOADING;
                    OnStateChanged(task.TaskID, ImportTaskState.DOWNLOADING, 0, 0);
                    //继续下载任务
                    ret = mDownloadManager.StartTask(task.DownloadTaskID);
                    if (!ret)
                    {
                        task.State = ImportTaskState.DOWNLOAD_ERROR;
                        OnStateChanged(task.TaskID, task.State, 0, 0);
                    }
                    return true;
                }
                else
                {
                    //这里服务不会出错，仅仅恢复ui
                    task.State = ImportTaskState.NEW;
                }
            }
            else if (task.State == ImportTaskState.TRANSFER_ERROR)
            {
                // Same resume logic for the transfer stage. With TransferTaskID -1 the transfer
                // was never registered, so the state is reset to DOWNLOADED and the code below
                // queues a fresh transfer of LocalFilePath.
                if (task.TransferTaskID != -1)
                {
                    task.State = ImportTaskState.TRANSFERRING;
                    OnStateChanged(task.TaskID, ImportTaskState.TRANSFERRING, 0, 0);
                    //继续传输任务
                    ret = mTransferManager.Start(task.TransferTaskID);
                    if (!ret)
                    {
                        task.State = ImportTaskState.TRANSFER_ERROR;
                        OnStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR, 0, 0);
                    }
                    return true;
                }
                else
                {
                    //这里服务不会出错，仅仅恢复ui
                    task.State = ImportTaskState.DOWNLOADED;
                }
            }

            //未开始状态，则开始下载
            if (task.State == ImportTaskState.NEW)
            {
                // Reached by a fresh task, or by one reset from DOWNLOAD_ERROR that has no
                // download ID. The row switches to queued without a start icon before the download
                // is added; from then on, progress comes from the download listener.
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = taskId.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.title = Path.GetFileNameWithoutExtension(task.FileName);
                taskdata.message = Properties.Resources.Task_Download;
                taskdata.state = Properties.Resources.Task_Queuing;
                taskdata.percentage = null;
                taskdata.isShowCancelIcon = true;
                taskdata.speed = null;
                taskdata.dataContent = new TaskContent
                {
                    title = Path.GetFileNameWithoutExtension(task.FileName),
                    path = JsonConvert.SerializeObject(new ImportTask() { FileName = task.FileName, RemoteUrl = task.RemoteUrl }),
                    type = TaskContent.Type.Network
                };
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);

                //加入到下载任务中
                AddDownloadTask(task);
                return true;
            }
            //已下载完成，则开始传输
            else if (task.State == ImportTaskState.DOWNLOADED)
            {
                // Reached by local tasks and by downloads whose transfer was never registered. The
                // row shows the file as queued local content before AddTransferTask registers the
                // transfer.
                FileInfo fi = new FileInfo(task.LocalFilePath);
                //在任务管理VIEW上加上这个任务
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = taskId.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.title = Path.GetFileNameWithoutExtension(task.LocalFilePath);
                taskdata.message = Properties.Resources.Task_to_Import;
                taskdata.state = Properties.Resources.Task_Queuing;
                taskdata.percentage = null;
                taskdata.isShowCancelIcon = true;
                taskdata.speed = null;
                taskdata.dataContent = fi.Exists ? new TaskContent
                {
                    title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    path = task.LocalFilePath,
                    type = TaskContent.Type.Local,
                    size = fi.Length
                } : null;
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
                AddTransferTask(task);
                return true;
            }

            // DOWNLOADING, TRANSFERRING, TRANSFERRED and REMOVED tasks fall through to here
            // without any action, so starting them again changes nothing and still returns true.
            return true;
        }

        /// <summary>
        /// 添加到传输队列。
        /// </summary>
        /// <param name="task"></param>
        private void AddTransferTask(ImportTask task)
        {
            //传输到手机的书籍目录中。
            FileInfo importFile = new FileInfo(task.LocalFilePath);
            // The destination keeps the file's own name inside the device e-book folder, so a
            // local file named a.epub goes to Path.Combine(saveDir, "a.epub"). fileSize is read
            // from disk, so LocalFilePath must name an existing file when this runs.
            FileTransferModels.FileTransferTask fileStruct = new FileTransferModels.FileTransferTask
            {
                fileName = importFile.Name,
                localPath = importFile.FullName,
                destPath = Path.Combine(Consts.MediaFormats.EBook.saveDir, importFile.Name),
                fileSize = importFile.Length,
                transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                transType = FileTransferModels.FileTransferTask.Type.EBook
            };
            FileTransferTask transferTask = new FileTransferTask(fileStruct);
            // The handlers are attached before the task is handed to the manager. They resolve the
            // import through mTransfer2Import, which is filled only after AddTask returns an ID.
            transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(transferTask_TaskFinishedEvent);
            transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(transferTask_TaskErrorEvent);
            transferTask.TransferProgressEvent += new EventHandler<TaskEventArgs>(transferTask_TransferProgressEvent);

            // When the cached device status is connected, the transfer is added with false and the
            // row is set to paused with a start icon. The state becomes TRANSFER_ERROR, so a later
            // StartTask takes its transfer branch and calls Start on this same transfer ID.
            // Otherwise the transfer is added with true and no row update happens here.
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Conneted)
            {
                task.TransferTaskID = mTransferManager.AddTask(transferTask, false);
                FileInfo fi = new FileInfo(task.LocalFilePath);

                //在任务管理VIEW上加上这个任务
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = task.TaskID.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.title = Path.GetFileNameWithoutExtension(task.LocalFilePath);
                taskdata.message = Properties.Resources.Task_to_Import;
                taskdata.state = Properties.Resources.Task_Paused;
                taskdata.isShowStartIcon = true;
                taskdata.percentage = null;
                taskdata.isShowCancelIcon = true;
                taskdata.speed = null;
                taskdata.dataContent = fi.Exists ? new TaskContent
                {
                    title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                    path = task.LocalFilePath,
                    type = TaskContent.Type.Local,
                    size = fi.Length
                } : null;
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);

                task.State = ImportTaskState.TRANSFER_ERROR;
            }
            else
            {
                task.TransferTaskID = mTransferManager.AddTask(transferTask, true);
            }

            // -1 from the transfer manager marks the import failed, and the UI handler shows a
            // retry icon. A retry then goes through StartTask's reset-to-DOWNLOADED path, which
            // calls this method again.
            if (task.TransferTaskID == -1)
            {
                task.State = ImportTaskState.TRANSFER_ERROR;
                OnStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR, 0, 0);
            }
            else
            {
                lock (mTransfer2Import)
                {
                    if (!mTransfer2Import.ContainsKey(task.TransferTaskID))
                    {
                        mTransfer2Import.Add(task.TransferTaskID, task);
                    }
                }
            }
        }

        /// <summary>
        /// 转化电子书的处理方式。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static Boolean Convert(String path)
        {
            if (String.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return false;
            }
            FileInfo fileInfo = new FileInfo(path);
            //电子书格式转换规则
            try
            {
                //如果有设置默认编码，且文本是TXT
                if (EBookReaderCollection.GetInstance().CurrentReader != null && String.Compare(fileInfo.Extension, ".txt", true) == 0)
                {
                    String content = null;

                    //读取
                    using (StreamReader sr = new StreamReader(fileInfo.Open(FileMode.Open)))
                    {
                        content = sr.ReadToEnd();
                    }

                    //写编码
                    using (StreamWriter sw = new StreamWriter(fileInfo.OpenWrite(), EBookReaderCollection.GetInstance().CurrentReader.encoding))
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
        /// 添加下载任务。
        /// </summary>
        /// <param name="task"></param>
        private void AddDownloadTask(ImportTask task)
        {
            // The file is always saved under the offline e-book folder with the caller's file
            // name, so two tasks with the same name target the same local path.
            task.LocalFilePath = Path.Combine(CoreUtils.Common.Config.GetOfflineEBookPath(), task.FileName);
            task.DownloadTaskID = mDownloadManager.AddTask(task.RemoteUrl, task.LocalFilePath,true);
            // On -1 the task keeps DownloadTaskID -1 and is marked DOWNLOAD_ERROR. StartTask then
            // resets it to NEW and calls this method again rather than resuming.
            if (task.DownloadTaskID != -1)
            {
                lock (mDownload2Import)
                {
                    if (!mDownload2Import.ContainsKey(task.DownloadTaskID))
                    {
                        mDownload2Import.Add(task.DownloadTaskID, task);
                    }
                }
            }
            else
            {
                task.State = ImportTaskState.DOWNLOAD_ERROR;
                OnStateChanged(task.TaskID, ImportTaskState.DOWNLOAD_ERROR, 0, 0);
            }
        }

        /// <summary>
        /// 传输进度事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void transferTask_TransferProgressEvent(object sender, TaskEventArgs e)
        {
            Boolean ret = false;
            ImportTask transferTask = null;

            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                {
                    transferTask = mTransfer2Import[e.TaskID];
                }
            }

            // The first progress event moves a DOWNLOADED task to TRANSFERRING with 0 progress.
            // The check below then reports the actual progress in the same call.
            if (ret && transferTask.State == ImportTaskState.DOWNLOADED)
            {
                transferTask.State = ImportTaskState.TRANSFERRING;
                OnStateChanged(transferTask.TaskID, transferTask.State, 0, 0);
            }

            // Only TransferProgressEventArgs carry progress; other Args types are ignored. The
            // value is passed unscaled, and the UI handler shows it as a percentage as is, unlike
            // download progress, which arrives as a fraction.
            if (ret && transferTask.State == ImportTaskState.TRANSFERRING && e.Args != null)
            {
                TransferProgressEventArgs pArgs = e.Args as TransferProgressEventArgs;
                if (pArgs != null)
                {
                    OnStateChanged(transferTask.TaskID, transferTask.State, pArgs.progress, pArgs.speed);
                }
            }
        }

        /// <summary>
        /// 传输失败。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void transferTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            Boolean ret = false;
            ImportTask importTask = null;

            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                {
                    importTask = mTransfer2Import[e.TaskID];
                }
            }
            // Any registered transfer ID marks its import as TRANSFER_ERROR, and the UI handler
            // turns that into a failed row with a retry icon.
            if (ret)
            {
                importTask.State = ImportTaskState.TRANSFER_ERROR;
                OnStateChanged(importTask.TaskID, importTask.State, 0, 0);
            }
        }

        /// <summary>
        /// 传输完成。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void transferTask_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            Boolean ret = false;
            ImportTask transferTask = null;

            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                {
                    transferTask = mTransfer2Import[e.TaskID];
                }
            }
            // TRANSFERRED is the final state: StartTask takes no action on it, and RemoveTask only
            // drops it from the maps and the view. The event carries percentage 1 and the local
            // path.
            if (ret)
            {
                transferTask.State = ImportTaskState.TRANSFERRED;
                OnStateChanged(transferTask.TaskID, transferTask.State, 1, 0, transferTask.LocalFilePath);
            }
        }

        /// <summary>
        /// 删除任务。
        /// </summary>
        /// <param name="taskId"></param>
        public void RemoveTask(Int32 taskId)
        {
            // Runs entirely under the mId2Import lock and takes the other locks inside it, in the
            // same order as Exit. Unknown IDs are ignored. Each branch marks the task REMOVED
            // first, so a callback that already holds a reference sees a state that none of its
            // checks accept.
            ImportTask task;

            lock (mId2Import)
            {
                //任务存在
                if (mId2Import.ContainsKey(taskId))
                {
                    task = mId2Import[taskId];
                    //任务在排队中
                    if (task.State == ImportTaskState.NEW || task.State == ImportTaskState.DOWNLOADING || task.State == ImportTaskState.DOWNLOAD_ERROR)
                    {
                        // Before the download has finished, the download is removed from the
                        // manager if one was registered. Any open log entry is closed as Cancel,
                        // and the task leaves both maps and the view.
                        task.State = ImportTaskState.REMOVED;
                        if (task.DownloadTaskID != -1)
                        {
                            mDownloadManager.RemoveTask(task.DownloadTaskID);
                        }

                        lock (mDownloadLog)
                        {
                            // With DownloadTaskID -1 this lookup finds nothing, since log entries
                            // are keyed only by download IDs the manager returned.
                            if (mDownloadLog.ContainsKey(task.DownloadTaskID))
                            {
                                mDownloadLog[task.DownloadTaskID].status = DownloadStatus.Cancel;
                                mDownloadLog[task.DownloadTaskID].Finish();

                                UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[task.DownloadTaskID].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[task.DownloadTaskID])));

                                mDownloadLog.Remove(task.DownloadTaskID);
                            }
                        }

                        //删除数据管理器
                        mId2Import.Remove(task.TaskID);
                        //删除交换关系
                        lock (mDownload2Import)
                        {
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                            {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            }
                        }

                        //从任务管理VIEW上删除这个任务
                        TasksData taskdata = new TasksData();
                        taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                        taskdata.id = task.TaskID.ToString();
                        taskdata.status = TaskTypeID.TasksStatus.Success;
                        ViewFactory.TasksView.RemoveTaskViewItem(taskdata);
                    }
                    //任务已下载完成或者正在传输
                    else if (task.State == ImportTaskState.DOWNLOADED || task.State == ImportTaskState.TRANSFERRING || task.State == ImportTaskState.TRANSFER_ERROR)
                    {
                        // From DOWNLOADED onward the transfer manager holds the work. The maps are
                        // cleared only when a transfer ID exists, and the view row is removed
                        // either way.
                        task.State = ImportTaskState.REMOVED;
                        if (task.TransferTaskID != -1)
                        {
                            mTransferManager.Remove(task.TransferTaskID);

                            //删除交换关系
                            lock (mDownload2Import)
                            {
                                if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                                {
                                    mDownload2Import.Remove(task.DownloadTaskID);
                                }
                            }
                            lock (mTransfer2Import)
                            {
                                if (mTransfer2Import.ContainsKey(task.TransferTaskID))
                                {
                                    mTransfer2Import.Remove(task.TransferTaskID);
                                }
                            }
                            //删除数据管理器
                            mId2Import.Remove(task.TaskID);
                        }

                        //从任务管理VIEW上删除这个任务
                        TasksData taskdata = new TasksData();
                        taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                        taskdata.id = task.TaskID.ToString();
                        taskdata.status = TaskTypeID.TasksStatus.Success;
                        ViewFactory.TasksView.RemoveTaskViewItem(taskdata);
                    }
                    else
                    {
                        //删除数据管理器
                        mId2Import.Remove(task.TaskID);
                        //删除交换关系
                        lock (mDownload2Import)
                        {
                            // This branch covers any other state, such as TRANSFERRED or REMOVED.
                            // Nothing is running in either manager, so only the map entries and
                            // the view row are dropped; a -1 ID simply misses in these lookups.
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                            {
                                mDownload2Import.Remove(task.DownloadTaskID);
                            }
                        }
                        lock (mTransfer2Import)
                        {
                            if (mTransfer2Import.ContainsKey(task.TransferTaskID))
                            {
                                mTransfer2Import.Remove(task.TransferTaskID);
                            }
                        }

                        //从任务管理VIEW上删除这个任务
                        TasksData taskdata = new TasksData();
                        taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                        taskdata.id = task.TaskID.ToString();
                        taskdata.status = TaskTypeID.TasksStatus.Success;
                        ViewFactory.TasksView.RemoveTaskViewItem(taskdata);
                    }
                }
            }
        }

        #region 一些事件

        /// <summary>
        /// 退出导入功能。
        /// </summary>
        public void Exit()
        {
            // Calls RemoveAll on both shared managers, then empties the three maps under all three
            // locks, taken in the same order as RemoveTask. No state events are raised and the
            // view rows are left as they are.
            mDownloadManager.RemoveAll();
            mTransferManager.RemoveAll();

            lock (mId2Import)
            lock (mDownload2Import)
            lock (mTransfer2Import)
            {
                mId2Import.Clear();
                mDownload2Import.Clear();
                mTransfer2Import.Clear();
            }
        }


        /// <summary>
        /// 状态变"更新"事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStateChanged(Int32 id, ImportTaskState state, Double percentage, Double speed)
        {
            // Invokes the subscribers synchronously on the calling thread, whether that is a
            // manager callback or a UI call; with no subscribers nothing happens. LocalFilePath
            // stays unset in this overload.
            if (this.mImportStateChanged != null)
            {
                ImportTaskEventArgs e = new ImportTaskEventArgs();

                e.TaskID = id;
                e.State = state;
                e.Percentage = percentage;
                e.Speed = speed;

                this.mImportStateChanged(this, e);
            }
        }

        /// <summary>
        /// Used for DOWNLOADED and TRANSFERRED, the two events whose handling needs the file path.
        /// </summary>
        private void OnStateChanged(Int32 id, ImportTaskState state, Double percentage, Double speed, String localFilePath)
        {
            if (this.mImportStateChanged != null)
            {
                ImportTaskEventArgs e = new ImportTaskEventArgs();

                e.TaskID = id;
                e.State = state;
                e.Percentage = percentage;
                e.Speed = speed;
                e.LocalFilePath = localFilePath;

                this.mImportStateChanged(this, e);
            }
        }

        #endregion

        private static Int32 GetNextTaskID()
        {
            // The increment happens under a static lock, so concurrent callers each advance the
            // counter once; the first call returns 1 and the second returns 2.
            lock (ImportManager.mLockObj)
            {
                ImportManager.mCurrentTaskID = ImportManager.mCurrentTaskID + 1;
            }
            return ImportManager.mCurrentTaskID;
        }


        //添加一个电子书队列
        /// <summary>
        /// 处理离线电子书任务。
        /// </summary>
        /// <param name="type"></param>
        /// <param name="content"></param>
        public void ProcessOfflineTask(TaskTypeID.TasksType type, Object content, Boolean isAutoStart)
        {
            // Rebuilds a task from a stored view row. Local content re-adds the file with
            // AddLocalTask. Network content deserializes the JSON written by AddTask and StartTask
            // back into a URL and a file name. isAutoStart is passed on, so the task either starts
            // at once or appears as a paused row.
            if (type == TaskTypeID.TasksType.EBook_Local || (type == TaskTypeID.TasksType.EBook_Internet && content is TaskContent))
            {
                TaskContent taskContent = content as TaskContent;
                if (taskContent.type == TaskContent.Type.Local)
                {
                    this.AddLocalTask(taskContent.path, isAutoStart);
                }
                //远程任务
                else if (taskContent.type == TaskContent.Type.Network && !String.IsNullOrEmpty(taskContent.path))
                {
                    // If the stored JSON fails to parse, the exception is caught and no task is
                    // added.
                    try
                    {
                        ImportTask im = JsonConvert.DeserializeObject<ImportTask>(taskContent.path);
                        this.AddTask(im.RemoteUrl, im.FileName, isAutoStart);
                    }
                    catch
                    {
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Maps each state to a view update keyed by the task ID string. The failure states end the
        /// row as Failed with retry and cancel icons, TRANSFERRED ends it as finished at "100", and
        /// the in-progress states update it in place. NEW, REMOVED and any other state produce no
        /// update.
        /// </summary>
        static void mInstance_ImportStateChanged(object sender, ImportTaskEventArgs e)
        {
            //传输成功
            if (e.State == ImportTaskState.TRANSFERRED)
            {
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = e.TaskID.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.state = Properties.Resources.Task_Finished;
                taskdata.isShowCancelIcon = true;
                taskdata.percentage = "100";
                taskdata.speed = null;
                ViewFactory.TasksView.FinishTaskViewItem(taskdata);
            }
            //传输失败
            else if (e.State == ImportTaskState.TRANSFER_ERROR)
            {
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.isShowCancelIcon = true;
                taskdata.isShowRetryIcon = true;
                taskdata.id = e.TaskID.ToString();
                taskdata.state = Properties.Resources.Task_Failed;
                taskdata.message = Properties.ResourcesEBook.TransferFailed;
                taskdata.status = TaskTypeID.TasksStatus.Failed;
                ViewFactory.TasksView.FinishTaskViewItem(taskdata);
            }
            //传输中，更新进度
            else if (e.State == ImportTaskState.TRANSFERRING)
            {
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = e.TaskID.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.message = Properties.Resources.Task_to_Import;
                // Transfer progress is already on a 0 to 100 scale: 37.6 shows as "37.6%" with
                // percentage "38".
                taskdata.state = e.Percentage + "%";
                taskdata.percentage = e.Percentage.ToString("F0");
                taskdata.isShowCancelIcon = true;
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
            }
            //下载失败
            else if (e.State == ImportTaskState.DOWNLOAD_ERROR)
            {
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.isShowCancelIcon = true;
                taskdata.isShowRetryIcon = true;
                taskdata.id = e.TaskID.ToString();
                taskdata.state = Properties.Resources.Task_Failed;
                taskdata.message = Properties.ResourcesEBook.EBook_DownloadFailed;
                taskdata.status = TaskTypeID.TasksStatus.Failed;
                ViewFactory.TasksView.FinishTaskViewItem(taskdata);
            }
            //下载中
            else if (e.State == ImportTaskState.DOWNLOADING)
            {
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = e.TaskID.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.message = Properties.Resources.Task_Download;
                // Download progress arrives as a fraction, so 0.456 becomes Math.Round(45.6, 0) =
                // 46, shown as "46" and "46%". Math.Round rounds halves to even by default, so
                // 0.125 shows as 12.
                taskdata.percentage = Math.Round(e.Percentage * 100, 0).ToString("F0");
                taskdata.state = Math.Round(e.Percentage * 100, 0) + "%";
                taskdata.isShowCancelIcon = true;
                // A rate of 20480 gives "20KB/s"; a rate of 0 gives "0KB/s".
                taskdata.speed = (e.Speed / 1024.0f).ToString("F0") + "KB/s";
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
            }
            //下载完成
            else if (e.State == ImportTaskState.DOWNLOADED)
            {
                // e.LocalFilePath comes from the five-argument OnStateChanged. The row switches to
                // local content with the file size, or none if the file is gone. Percentage 1
                // formats as "100.00" here because of F2.
                FileInfo fi = new FileInfo(e.LocalFilePath);
                TasksData taskdata = new TasksData();
                taskdata.type = TaskTypeID.TasksType.EBook_Internet;
                taskdata.id = e.TaskID.ToString();
                taskdata.status = TaskTypeID.TasksStatus.Success;
                taskdata.message = Properties.Resources.Task_Download;
                taskdata.percentage = Math.Round(e.Percentage * 100, 0).ToString("F2");
                taskdata.state = Math.Round(e.Percentage * 100, 0) + "%";
                taskdata.isShowCancelIcon = true;
                taskdata.speed = null;
                taskdata.dataContent = fi.Exists ? new TaskContent
                {
                    path = e.LocalFilePath,
                    type = TaskContent.Type.Local,
                    size = fi.Length
                } : null;
                ViewFactory.TasksView.UpdateTaskViewItem(taskdata);
            }
        }

        /// <summary>
        /// 重试任务
        /// </summary>
        /// <param name="taskId"></param>
        public void RetryTask(string taskId)
        {
            Int32 id;
            // View rows use the import ID as their string ID, so it is parsed back here and
            // non-numeric input is ignored. Retrying is just StartTask, which resumes from either
            // error state.
            if (Int32.TryParse(taskId, out id))
            {
                this.StartTask(id);
            }
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        /// <param name="taskId"></param>
        public void CancelTask(string taskId)
        {
            Int32 id;
            // Parses the row ID the same way as RetryTask and removes the task through RemoveTask;
            // non-numeric input is ignored.
            if (Int32.TryParse(taskId, out id))
            {
                this.RemoveTask(id);
            }
        }
    }

    /// <summary>
    /// Payload of ImportStateChanged. Percentage is a 0 to 1 fraction for the download states,
    /// DOWNLOADED and TRANSFERRED, but the transfer's raw progress for TRANSFERRING. LocalFilePath
    /// is set only for DOWNLOADED and TRANSFERRED.
    /// </summary>
    class ImportTaskEventArgs : EventArgs
    {
        public Int32 TaskID;
        public ImportTaskState State;
        public Double Percentage;
        public Double Speed;
        public String LocalFilePath;
    }
}
