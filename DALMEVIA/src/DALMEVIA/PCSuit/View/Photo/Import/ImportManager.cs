/*
 * Queues photo imports and moves each one through ImportTaskState. A local file is sent to the
 * device's photo save directory through FileTransferTaskManager. ImportManager is a single
 * instance that keeps three dictionaries: one by import TaskID, one by download task id and one by
 * transfer task id. The transfer event handlers use the transfer id to find the import task,
 * change its state and raise ImportStateChangedHandler. The instance subscribes its own
 * OnImportStateChanged to that event, which updates ViewFactory.TasksView. The page sends retry
 * and cancel requests as task-id strings, and these lead to StartTask and RemoveTask.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Properties;
using System.IO;
using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.DataStruct;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using ProgressEvents;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.View.Photo.Import
{
    /// <summary>
    /// For a local file the path is DOWNLOADED, then TRANSFERRING, then TRANSFERRED, with
    /// TRANSFER_ERROR on failure. RemoveTask sets REMOVED, sometimes while keeping the task in the
    /// dictionary.
    /// </summary>
    enum ImportTaskState
    {
        NEW,
        DOWNLOADING,
        DOWNLOAD_ERROR,
        DOWNLOADED,
        TRANSFERRING,
        TRANSFER_ERROR,
        TRANSFERRED,
        CANCEL,
        REMOVED
    }

    // Import任务
    class ImportTask
    {
        /// <summary>
        /// This sentinel serves for TaskID, DownloadTaskID and TransferTaskID. It is also the
        /// failure return of AddTask, and the transfer manager returning it also counts as failure.
        /// </summary>
        public const int UnAssignedTaskID = -1;

        public int TaskID = ImportTask.UnAssignedTaskID;

        public ImportTaskState State;

        public int DownloadTaskID; // 下载照片任务ID
        public int TransferTaskID; // 传输照片任务ID
        

        public string Provider; //照片来源

        public PhoneImage Photo; // PhoneImage对象
        public PhotoFormat Format; // 图片格式
        public string LocalFilePath; // 本地路径
    }

    // Import任务调度器
    class ImportManager
    {
        /// <summary>
        /// Shared by all tasks. The increment comes before the read, so the first ID handed out is
        /// 1.
        /// </summary>
        private static int mCurrentTaskID = 0;
        private static object mLockObj = new object();

        // 获取任务ID
        private static int GetNextTaskID()
        {
            lock (mLockObj)
            {
                mCurrentTaskID++;
            }
            return mCurrentTaskID;
        }

        // 照片导入状态改变
        public event EventHandler<ImportTaskEventArgs> ImportStateChangedHandler;

        /// <summary>
        /// GetInstance creates the instance on its first call and wires OnImportStateChanged, so
        /// every state event also updates the task view.
        /// </summary>
        public static ImportManager mInstance;
        // 获取单实例对象
        public static ImportManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ImportManager();
                mInstance.ImportStateChangedHandler += new EventHandler<ImportTaskEventArgs>(mInstance.OnImportStateChanged);
            }

            return mInstance;
        }



        // 传输管理器
        FileTransferTaskManager mTransferManager = FileTransferTaskManager.GetInstance();

        // 导入任务列表; Key = TaskID
        Dictionary<int, ImportTask> mId2Import = new Dictionary<int, ImportTask>();

        // 下载任务映射列表; Key = DownloadTaskID
        Dictionary<int, ImportTask> mDownload2Import = new Dictionary<int, ImportTask>();
        // 传输任务映射列表; Key = TransferTaskID
        Dictionary<int, ImportTask> mTransfer2Import = new Dictionary<int, ImportTask>();

        /// <summary>
        /// Keyed by download task id. fetchTask_TaskErrorEvent finalizes an entry, writes it to
        /// UserActionLog and removes it, so each entry is logged at most once.
        /// </summary>
        Dictionary<int, DownloadLog> mDownloadLog = new Dictionary<int, DownloadLog>();

        // 构建ImportManager实例
        private ImportManager()
        {
           
        }

        /// <summary>
        /// Returns -1 for an empty provider or a null photo. Otherwise it adds a task in state NEW
        /// and optionally starts it.
        /// </summary>
        public int AddTask(string provider, PhoneImage photo, PhotoFormat format, bool auto)
        {
            if (string.IsNullOrEmpty(provider) || photo == null)
                return ImportTask.UnAssignedTaskID;

            int taskid = ImportTask.UnAssignedTaskID;

            // StartTask is called while this lock is held. Its own lock on mId2Import succeeds
            // because Monitor locks are reentrant on the same thread.
            lock (mId2Import)
            {
                ImportTask task = new ImportTask()
                {
                    Provider = provider,
                    Photo = photo,
                    TaskID = GetNextTaskID(),
                    State = ImportTaskState.NEW,
                    DownloadTaskID = ImportTask.UnAssignedTaskID,
                    TransferTaskID = ImportTask.UnAssignedTaskID
                };

                if (!mId2Import.ContainsKey(task.TaskID))
                    mId2Import.Add(task.TaskID, task);

                taskid = task.TaskID;
                if (auto == true) StartTask(task.TaskID);
            }
            return taskid;
        }
        /// <summary>
        /// A match needs the same provider string, the same photo _id and the same format. A null
        /// photo never matches, nor does any task created from a local path, since its Photo is
        /// null.
        /// </summary>
        public bool Contains(string provider, PhoneImage photo, PhotoFormat format)
        {
            bool ret = false;
            lock (mId2Import)
            {
                foreach (KeyValuePair<int, ImportTask> task in mId2Import)
                {
                    if (provider == task.Value.Provider
                        && photo != null
                        && task.Value.Photo != null
                        && photo._id == task.Value.Photo._id
                        && format == task.Value.Format)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A local file needs no download, so the task starts in DOWNLOADED. It returns -1 when the
        /// path is empty or the file does not exist.
        /// </summary>
        public int AddTask(string localFilePath, bool auto)
        {
            if (string.IsNullOrEmpty(localFilePath) || !File.Exists(localFilePath))
                return ImportTask.UnAssignedTaskID;

            int taskid = ImportTask.UnAssignedTaskID;

            lock (mId2Import)
            {
                ImportTask task = new ImportTask()
                {
                    LocalFilePath = localFilePath,
                    TaskID = GetNextTaskID(),
                    State = ImportTaskState.DOWNLOADED,
                    DownloadTaskID = ImportTask.UnAssignedTaskID,
                    TransferTaskID = ImportTask.UnAssignedTaskID
                };

                if (!mId2Import.ContainsKey(task.TaskID))
                    mId2Import.Add(task.TaskID, task);

                taskid = task.TaskID;
                if (auto == true) StartTask(task.TaskID);
            }

            return taskid;
        }

        /// <summary>
        /// Returns false only for an unknown id. Every other path returns true, even when the task
        /// ends in TRANSFER_ERROR.
        /// </summary>
        public bool StartTask(int taskId)
        {
            bool ret = false;
            ImportTask task = null;
            lock (mId2Import)
            {
                ret = mId2Import.ContainsKey(taskId);
                if (ret)
                    task = mId2Import[taskId];
            }

            if (!ret)
                return false;

            // A retry after a download error goes back to DOWNLOADING if a download task exists,
            // and back to NEW otherwise.
            if (task.State == ImportTaskState.DOWNLOAD_ERROR)
            {
                if (task.DownloadTaskID != ImportTask.UnAssignedTaskID)
                {
                    task.State = ImportTaskState.DOWNLOADING;
                    OnStateChanged(task.TaskID, ImportTaskState.DOWNLOADING, 0, 0);
                    return true;
                }
                else
                {
                    task.State = ImportTaskState.NEW;
                }
            }
            else if (task.State == ImportTaskState.TRANSFER_ERROR)
            {
                // A retry after a transfer error restarts the existing transfer and falls back to
                // TRANSFER_ERROR if Start fails. With no transfer id the task is reset to
                // DOWNLOADED, so the branch below queues a fresh transfer. For example, a task
                // whose AddTransferTask got -1 is retried this way.
                if (task.TransferTaskID != ImportTask.UnAssignedTaskID)
                {
                    task.State = ImportTaskState.TRANSFERRING;
                    OnStateChanged(task.TaskID, ImportTaskState.TRANSFERRING, 0, 0);

                    if (!mTransferManager.Start(task.TransferTaskID))
                    {
                        task.State = ImportTaskState.TRANSFER_ERROR;
                        OnStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR, 0, 0);
                    }

                    return true;
                }
                else
                {
                    task.State = ImportTaskState.DOWNLOADED;
                }
            }
            // A NEW task reports success here without any further action.
            if (task.State == ImportTaskState.NEW)
            {
                return true;
            }
            else if (task.State == ImportTaskState.DOWNLOADED)
            {
                // 添加到上传任务里面
                if (!string.IsNullOrEmpty(task.LocalFilePath) && File.Exists(task.LocalFilePath))
                {
                    // The task view item is created as queued, and it carries the path and size
                    // when the file exists.
                    FileInfo fi = new FileInfo(task.LocalFilePath);
                    // 添加到view界面
                    TasksData data = new TasksData()
                    {
                        type = TaskTypeID.TasksType.Photo_Local,
                        id = taskId.ToString(),
                        status = TaskTypeID.TasksStatus.Success,
                        title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                        message = Resources.Task_to_Import,
                        state = Resources.Task_Queuing,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                        dataContent = fi.Exists ? new TaskContent
                        {
                            title = Path.GetFileNameWithoutExtension(task.LocalFilePath),
                            path = task.LocalFilePath,
                            type = TaskContent.Type.Local,
                            size = fi.Length
                        } : null

                    };

                    // The view item is added before the transfer is queued. Later transfer events
                    // update or finish it by the same id string.
                    ViewFactory.TasksView.UpdateTaskViewItem(data);
                    AddTransferTask(task);
                }
                else
                {
                    // If the file vanished after the task was added, the task fails here instead
                    // of being queued.
                    task.State = ImportTaskState.TRANSFER_ERROR;
                    OnStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR, 0, 0);
                }

                return true;
            }

            // Any other state, such as TRANSFERRING, TRANSFERRED, CANCEL or REMOVED, is left
            // unchanged.
            return true;
        }

        

        
        

        /// <summary>
        /// Sends the file to the SD-card photo save directory under its own name. The three
        /// handlers are attached before the task is handed to the transfer manager.
        /// </summary>
        private void AddTransferTask(ImportTask task)
        {
            FileInfo fi = new FileInfo(task.LocalFilePath);

            FileTransferModels.FileTransferTask fts_obj = new FileTransferModels.FileTransferTask()
            {
                fileName = fi.Name,
                localPath = fi.FullName,
                destPath = Path.Combine(CoreUtils.Consts.MediaFormats.Photo.saveDir, fi.Name),
                fileSize = fi.Length,
                transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                transType = FileTransferModels.FileTransferTask.Type.Photo
            };


            FileTransferTask transferTask = new FileTransferTask(fts_obj);
            transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(transferTask_TaskFinishedEvent);
            transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(transferTask_TaskErrorEvent);
            transferTask.TransferProgressEvent += new EventHandler<TaskEventArgs>(transferTask_TransferProgressEvent);

            // The returned id becomes the key the handlers use. -1 means the manager did not
            // accept the task.
            task.TransferTaskID = mTransferManager.AddTask(transferTask, true);

            if (task.TransferTaskID == ImportTask.UnAssignedTaskID)
            {
                task.State = ImportTaskState.TRANSFER_ERROR;
                OnStateChanged(task.TaskID, ImportTaskState.TRANSFER_ERROR, 0, 0);
                return;
            }

            // The handlers can find this import task only once this mapping exists.
            lock (mTransfer2Import)
            {
                if (!mTransfer2Import.ContainsKey(task.TransferTaskID))
                    mTransfer2Import.Add(task.TransferTaskID, task);
            }
        }

        private void AddDownloadTask(ImportTask task)
        {  }
        /// <summary>
        /// Maps the download id back to its import task, marks it DOWNLOAD_ERROR, and finalizes any
        /// pending DownloadLog entry with Error status before logging it.
        /// </summary>
        void fetchTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            bool ret = false;
            ImportTask task = null;
            lock (mDownload2Import)
            {
                ret = mDownload2Import.ContainsKey(e.TaskID);
                if (ret)
                    task = mDownload2Import[e.TaskID];
            }
            if (ret)
            {
                task.State = ImportTaskState.DOWNLOAD_ERROR;
                OnStateChanged(task.TaskID, ImportTaskState.DOWNLOAD_ERROR, 0, 0);

                lock (mDownloadLog)
                {
                    if (mDownloadLog.ContainsKey(e.TaskID))
                    {
                        mDownloadLog[e.TaskID].status = DownloadStatus.Error;
                        mDownloadLog[e.TaskID].Finish();
                        UserActionLog.GetInstance().AddLog(new LogDataItem(mDownloadLog[e.TaskID].GetClassName(), JsonConvert.SerializeObject(mDownloadLog[e.TaskID])));
                        mDownloadLog.Remove(e.TaskID);
                    }
                }
            }
        }

        void fetchTask_TaskFinishedEvent(object sender, TaskEventArgs e)
        { }

        

        /// <summary>
        /// The first progress event moves a DOWNLOADED task to TRANSFERRING with progress 0. Each
        /// event after that carries TransferProgressEventArgs progress and speed, and any other
        /// Args type is ignored.
        /// </summary>
        void transferTask_TransferProgressEvent(object sender, TaskEventArgs e)
        {
            bool ret = false;
            ImportTask task = null;

            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                    task = mTransfer2Import[e.TaskID];
            }

            if (ret && task.State == ImportTaskState.DOWNLOADED)
            {
                // 更新状态
                task.State = ImportTaskState.TRANSFERRING;
                OnStateChanged(task.TaskID, task.State, 0, 0);
            }

            if (ret)
            {
                if (task.State == ImportTaskState.TRANSFERRING)
                {
                    if (e.Args != null)
                    {
                        TransferProgressEventArgs fpa = (e.Args as TransferProgressEventArgs);
                        if (fpa != null)
                        {
                            OnStateChanged(task.TaskID, task.State, fpa.progress, fpa.speed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An unknown transfer id is ignored. Otherwise the task becomes TRANSFER_ERROR, which
        /// marks the view item as failed and retryable.
        /// </summary>
        void transferTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            bool ret = false;
            ImportTask task = null;

            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                    task = mTransfer2Import[e.TaskID];
            }

            if (ret)
            {
                task.State = ImportTaskState.TRANSFER_ERROR;
                OnStateChanged(task.TaskID, task.State, 0, 0);
            }


        }

        /// <summary>
        /// Completion is reported with percentage 1 and the local path, and OnImportStateChanged
        /// then finishes the view item and refreshes photos.
        /// </summary>
        void transferTask_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            bool ret = false;
            ImportTask task = null;
            lock (mTransfer2Import)
            {
                ret = mTransfer2Import.ContainsKey(e.TaskID);
                if (ret)
                    task = mTransfer2Import[e.TaskID];
            }

            if (ret)
            {
                task.State = ImportTaskState.TRANSFERRED;
                OnStateChanged(task.TaskID, task.State, 1, 0, task.LocalFilePath);
            }
            
        }

        /// <summary>
        /// Behaviour depends on the state group. An early-state task is marked REMOVED but is
        /// dropped only when no download task was assigned. A transfer-state task is marked
        /// REMOVED, and its transfer and mappings are dropped only when a transfer id exists,
        /// though its view item is always removed.
        /// </summary>
        public void RemoveTask(int taskId)
        {
            lock (mId2Import)
            {
                if (mId2Import.ContainsKey(taskId))
                {
                    ImportTask task = mId2Import[taskId];

                    // 未开始、下载中或下载失败的任务
                    if (task.State == ImportTaskState.NEW
                        || task.State == ImportTaskState.DOWNLOADING
                        || task.State == ImportTaskState.DOWNLOAD_ERROR)
                    {
                        task.State = ImportTaskState.REMOVED;

                        if (task.DownloadTaskID == ImportTask.UnAssignedTaskID)
                        {
                            mId2Import.Remove(task.TaskID);
                            ViewFactory.TasksView.RemoveTaskViewItem(new TasksData()
                            {
                                type = TaskTypeID.TasksType.Photo_Local,
                                id = task.TaskID.ToString(),
                                status = TaskTypeID.TasksStatus.Success
                            });
                        }
                    }
                    // 重新下载或重新传输的任务
                    else if (task.State == ImportTaskState.DOWNLOADED
                        || task.State == ImportTaskState.TRANSFERRING
                        || task.State == ImportTaskState.TRANSFER_ERROR
                        )
                    {
                        task.State = ImportTaskState.REMOVED;

                        // Example: a TRANSFER_ERROR task with TransferTaskID -1 stays in
                        // mId2Import as REMOVED. A second RemoveTask call reaches the last branch
                        // and deletes it.
                        if (task.TransferTaskID != ImportTask.UnAssignedTaskID)
                        {
                            // 从传输任务管理器                            
                            mTransferManager.Remove(task.TransferTaskID);

                            // 从本地映射列表删除
                            if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                                mDownload2Import.Remove(task.DownloadTaskID);
                            if (mTransfer2Import.ContainsKey(task.TransferTaskID))
                                mTransfer2Import.Remove(task.TransferTaskID);

                            // 从本地导入任务队列里面删除
                            mId2Import.Remove(task.TaskID);
                        }

                        ViewFactory.TasksView.RemoveTaskViewItem(new TasksData()
                        {
                            type = TaskTypeID.TasksType.Photo_Local,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.Success
                        });
                    }
                    else
                    {
                        // Covers TRANSFERRED, CANCEL and REMOVED tasks, which are removed from
                        // every dictionary and from the view.
                        mId2Import.Remove(task.TaskID);

                        // 从本地映射列表删除
                        if (mDownload2Import.ContainsKey(task.DownloadTaskID))
                            mDownload2Import.Remove(task.DownloadTaskID);
                        if (mTransfer2Import.ContainsKey(task.TransferTaskID))
                            mTransfer2Import.Remove(task.TransferTaskID);

                        ViewFactory.TasksView.RemoveTaskViewItem(new TasksData()
                        {
                            type = TaskTypeID.TasksType.Photo_Local,
                            id = task.TaskID.ToString(),
                            status = TaskTypeID.TasksStatus.Success
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Removes every transfer from the manager and then clears the three dictionaries.
        /// mDownloadLog is not cleared here.
        /// </summary>
        public void Exit()
        {
            mTransferManager.RemoveAll();

            lock ( mId2Import)
            {
                mId2Import.Clear();
                mDownload2Import.Clear();
                mTransfer2Import.Clear();
            }
        }

        // 更新任务状态
        private void OnStateChanged(int id, ImportTaskState state, double percentage, double speed)
        {
            // Raised synchronously on the caller's thread, which for the transfer handlers is
            // whatever thread the transfer manager raises its events on.
            if (ImportStateChangedHandler != null)
                ImportStateChangedHandler(this, new ImportTaskEventArgs()
                {
                    TaskID = id,
                    State = state,
                    Percentage = percentage,
                    Speed = speed
                });
        }

        // 更新任务状态
        private void OnStateChanged(int id, ImportTaskState state, double percentage, double speed, string localFilePath)
        {
            // This overload also passes LocalFilePath and is used when a transfer finishes.
            if (ImportStateChangedHandler != null)
                ImportStateChangedHandler(this, new ImportTaskEventArgs()
                {
                    TaskID = id,
                    State = state,
                    Percentage = percentage,
                    Speed = speed,
                    LocalFilePath = localFilePath
                });
        }
        /// <summary>
        /// Restores a saved task. An Internet-typed task is only handled when content is a
        /// TaskContent; a Photo_Local task with other content is skipped.
        /// Such tasks always start at once, whatever isAutoStart says.
        /// </summary>
        public void ProcessOfflineTask(TaskTypeID.TasksType type, object content, bool isAutoStart)
        {
            if ((type == TaskTypeID.TasksType.Photo_Local)
                 || (type == TaskTypeID.TasksType.Photo_Internet
                    && content is TaskContent))
            {
                TaskContent taskcontent = content as TaskContent;
                // Only local-type content is re-queued, with its stored path. If the file no
                // longer exists AddTask returns -1 and nothing is restored.
                if (taskcontent != null && taskcontent.type == TaskContent.Type.Local)
                {
                    // 添加任务
                    AddTask(taskcontent.path, true);
                }
            }
        }
        // 导入任务状态改变事件处理
        private void OnImportStateChanged(object sender, ImportTaskEventArgs e)
        {
            // 传输完成
            if (e.State == ImportTaskState.TRANSFERRED)
            {
                // A finished transfer is shown at 100, and DelayShowPhoto then runs the refresh
                // hook.
                ViewFactory.TasksView.FinishTaskViewItem(new TasksData()
                {
                    type = TaskTypeID.TasksType.Photo_Local,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Success,
                    state = Resources.Task_Finished,
                    isShowCancelIcon = true,
                    percentage = "100",
                    speed = null
                
                });
               
                DelayShowPhoto();
            }
            // 传输失败
            else if (e.State == ImportTaskState.TRANSFER_ERROR)
            {
                ViewFactory.TasksView.FinishTaskViewItem(new TasksData()
                {
                    type = TaskTypeID.TasksType.Photo_Local,                   
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = e.TaskID.ToString(),
                    state = Resources.Task_Failed,
                    message = ResourcesPhoto.TransferFailed,
                    status = TaskTypeID.TasksStatus.Failed
                });
            }
            // 正在传输中
            else if (e.State == ImportTaskState.TRANSFERRING)
            {
                // Transfer progress is shown as received, formatted with two decimals and a
                // percent sign, without the scaling the download branches apply.
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = TaskTypeID.TasksType.Photo_Local,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Success,
                    message = Resources.Task_to_Import,
                    state = e.Percentage + "%",
                    percentage = e.Percentage.ToString("F2"),
                    isShowCancelIcon = true
                });
            }
            // 下载失败
            else if (e.State == ImportTaskState.DOWNLOAD_ERROR)
            {
                ViewFactory.TasksView.FinishTaskViewItem(new TasksData
                {
                    type = TaskTypeID.TasksType.Photo_Internet,
                    isShowCancelIcon = true,
                    isShowRetryIcon = true,
                    id = e.TaskID.ToString(),
                    state = Resources.Task_Failed,
                    message = ResourcesPhoto.Photo_DownloadFailed,
                    status = TaskTypeID.TasksStatus.Failed
                });
            }
            // 正在下载
            else if (e.State == ImportTaskState.DOWNLOADING)
            {
                // Download progress is a fraction that is scaled and rounded. For example, 0.5
                // gives Math.Round(50), shown as "50.00" and "50%", and a speed of 2048 gives
                // "2.00KB/s".
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = TaskTypeID.TasksType.Photo_Internet,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Success,
                    message = Resources.Task_Download,
                    percentage = Math.Round(e.Percentage * 100).ToString("F2"),
                    state = Math.Round(e.Percentage * 100) + "%",
                    isShowCancelIcon = true,
                    speed = (e.Speed / (1024)).ToString("F2") + "KB/s"
                }); 
            }
            else if (e.State == ImportTaskState.DOWNLOADED)
            {
                // The TaskContent is attached only when the file at e.LocalFilePath exists.
                FileInfo fi = new FileInfo(e.LocalFilePath);
                ViewFactory.TasksView.UpdateTaskViewItem(new TasksData
                {
                    type = TaskTypeID.TasksType.Photo_Local,
                    id = e.TaskID.ToString(),
                    status = TaskTypeID.TasksStatus.Success,
                    message = Resources.Task_Download,
                    percentage = Math.Round(e.Percentage * 100).ToString("F2"),
                    state = Math.Round(e.Percentage * 100) + "%",
                    isShowCancelIcon = true,
                    speed = null,
                    dataContent = fi.Exists ? new TaskContent
                    {                        
                        path = e.LocalFilePath,
                        type = TaskContent.Type.Local,
                        size = fi.Length
                    } : null
                    
                });
            }
        }

        #region 阻挡进度条
        /// <summary>
        /// 接受页面重新下载任务消息
        /// </summary>
        /// <param name="json"></param>
        public void RetryFetchTask(String json)
        {
            int id;
            // The argument is a plain integer string, and a non-numeric value is ignored.
            if(Int32.TryParse(json,out id))
            {
                StartTask(id);
            }
        }
        /// <summary>
        /// 接受页面取消任务消息
        /// </summary>
        /// <param name="json"></param>
        public void CancelFetchTask(String json)
        {
            int id;
            if(Int32.TryParse(json,out id))
            {
                // Cancelling a task is the same as calling RemoveTask with the parsed id.
                RemoveTask(id);
            }
        }
        #endregion
        #region 接受页面删除任务消息
        /// <summary>
        /// 延迟刷新页面函数申明
        /// </summary>
        internal delegate void DelayRefreshFunction();
        /// <summary>
        /// 延迟刷新页面函数
        /// </summary>
        public DelayRefreshFunction DelayShowFunction;
        /// <summary>
        /// 延迟刷新页面
        /// </summary>
        private void DelayShowPhoto()
        {
            // The hook is assigned from outside, and when it is null no refresh happens.
            if (DelayShowFunction != null)
            {
                DelayShowFunction();
            }
        }
        #endregion

    }

    class ImportTaskEventArgs : EventArgs
    {
        public int TaskID;
        public ImportTaskState State;

        /// <summary>
        /// Its scale depends on the state: a fraction for downloads, 1 when a transfer finishes,
        /// and the raw value reported by the transfer manager while transferring.
        /// </summary>
        public double Percentage; // 完成百分比
        public double Speed; // 下载或传输速度

        /// <summary>
        /// Set only by the five-argument OnStateChanged, which the transfer-finished handler uses.
        /// </summary>
        public string LocalFilePath; // 服务器导入操作，本地缓存路径
    }
}
