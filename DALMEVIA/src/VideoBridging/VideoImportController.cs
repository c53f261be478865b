/*
 * Takes string commands from the page and turns them into video import tasks, reporting back
 * through a response callback and the shared task list view. Web urls go first to the analyzer,
 * whose FINISHED event builds an ImportTask of download parts and hands it to the import manager.
 * Local files skip analysis and enter the import manager already as merged or converted. The
 * import manager's status events then drive the list rows and responses, and several rows carry
 * the task serialized as JSON, which OnTaskLoaded reads to resume it. Tasks restored while waiting
 * for the device get ids from OFFLINE_TASK_ID_BASE upward and live only in id2OfflineTask until
 * started or removed, and folder scans run on a BackgroundWorker, so their responses come from its
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Adapter.Utils;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Video;
using DALMEVIA.PCSuit.Properties;
using ResponseDelegates;
using ActionDelegates;
using PathDelegates;
using VideoAnalysis;
using AnalysisEvents;
using Downloads;
using Details;
using ImportTasks;
using VideoProgress;
using VideoConversion;
using VideoModels;
using FileNaming;
using Tasks;
using TasksType = DALMEVIA.PCSuit.TaskTypeID.TasksType;
using TasksStatus = DALMEVIA.PCSuit.TaskTypeID.TasksStatus;
using DeviceConnectionStatus = DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus;
using DALMEVIA.PCSuit.View.TaskViewer;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;

namespace VideoBridging
{
    internal partial class VideoImportController
    {
        #region Singletone

        /// <summary>
        /// Lowest id given to a task restored as waiting for the device. StartTask and RemoveTask
        /// tell such ids apart by looking them up in id2OfflineTask, not by comparing them with
        /// this value.
        /// </summary>
        private const int OFFLINE_TASK_ID_BASE = 500000;
        /// <summary>
        /// Set by GetInstance and then shared by every caller; the constructor is private, so no
        /// other instance can be made from outside.
        /// </summary>
        private static VideoImportController mInstance = null;

        /// <summary>
        /// Keyed by the url of each analysis that ended in ERROR or RESOLVE_ERROR, added once per
        /// url by AnalyzeStateChanged. Being static, it lives for the whole process rather than
        /// with the controller.
        /// </summary>
        private static readonly Hashtable HtUrl2 = new Hashtable();

        /// <summary>
        /// The instance is created on the first call, and later calls return the same one.
        /// </summary>
        public static VideoImportController GetInstance()
        {
            // Creating the controller subscribes to the analyzer and import manager events and
            // reads the offline path from Config, so the first caller pays that cost and later
            // callers get the same wired instance.
            if (mInstance == null)
            {
                mInstance = new VideoImportController();
            }
            return mInstance;
        }

        //文件后缀名
        private readonly Hashtable _htExtension = new Hashtable
            {
                {".mp4", null},
                {".3gp", null},
                {".flv", null},
                {".rmvb", null},
                {".wmv", null},
                {".avi", null},
                {".f4v", null}
            };  

        #endregion

        #region Event & CallBack

        //用于给界面的响应处理的回调方法
        public ResponseHandler ProcessResponseCallback;

        /// <summary>
        /// Invoked through ShowHistory after a task reaches TRANSFERED and its importsuccess
        /// response has been sent. Left null, nothing happens.
        /// </summary>
        public ActionHandler DelayShowFunction;

        /// <summary>
        /// Given the folder of each file accepted in AddFileCallback, once per accepted file. Left
        /// null, the folder is not reported.
        /// </summary>
        public PathSelectedHandler SetLocalPath;
        #endregion

        #region Fields

        /// <summary>
        /// Turns web urls into lists of video parts. It gets urls from AddInternetTask and
        /// IfAddRepeatedInternetTask, and its FINISHED event hands the result to AddImportTask.
        /// </summary>
        private readonly VideoAnalyzer mAnalyzeManager;

        /// <summary>
        /// Receives every ImportTask, whether built from analysis, from a local file or from a
        /// saved task, and reports each state change through ImportStatusUpdated to
        /// HandleImportStateChanged.
        /// </summary>
        private readonly ImportManager mImportManager;

        /// <summary>
        /// Read once in the constructor and passed to the import manager. UpdateTempDirectory reads
        /// Config again and does not touch this field, so it keeps the path from construction time.
        /// </summary>
        private readonly string mVideoFolder;

        /// <summary>
        /// Default worker for folder scans. AddFolderCallback uses it when idle and builds a
        /// separate worker when it is busy, without replacing this field.
        /// </summary>
        private BackgroundWorker mBgWorker;

        #endregion

        #region public methods
        private VideoImportController()
        {
            // Read before the import manager is built, because its constructor takes the folder.
            mVideoFolder = Config.GetOfflineVideoPath();
            mAnalyzeManager = new VideoAnalyzer();
            // Both handlers are attached before any task can be added, so no early state change is
            // missed.
            mAnalyzeManager.StateChanged += AnalyzeStateChanged;
            mImportManager = new ImportManager(mVideoFolder);
            mImportManager.ImportStatusUpdated += HandleImportStateChanged;
            // The worker is wired here once; DoWork takes the folder path from the RunWorkerAsync
            // argument given in AddFolderCallback.
            mBgWorker = new System.ComponentModel.BackgroundWorker();
            mBgWorker.DoWork += mBgWorker_DoWork;
            mBgWorker.RunWorkerCompleted += mBgWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Pushes the currently configured offline path to the import manager, so a changed setting
        /// reaches it while the controller stays alive.
        /// </summary>
        public void UpdateTempDirectory()
        {
            mImportManager.SetTempDirPath(Config.GetOfflineVideoPath());
        }

        /// <summary>
        /// Same effect as the exit command: the analyzer is reset and the import manager exits.
        /// </summary>
        public void Exit()
        {
            Shutdown();
        }

        /// <summary>
        /// Restores one saved task from the task list. Only Video entries whose data is a
        /// TaskContent are handled; other types return at once. The TaskContent path holds the
        /// ImportTask as JSON, in the shape written by the MERGED, CONVERTED, DOWNLOADED and
        /// StartTask row updates in this class.
        /// </summary>
        internal void OnTaskLoaded(TasksType type, object data, bool transferAtEnd)
        {
            if (type == TasksType.Video && data is TaskContent)
            {
                TaskContent tc = (TaskContent)data;
                string strval = tc.path;
                // An entry with no JSON has nothing to resume, so neither a row nor a task is
                // created for it.
                if (string.IsNullOrEmpty(strval))
                {
                    return;
                }

                // The stored tid belongs to the session that saved the task, so it is cleared
                // here. For the Merged and Downloaded cases, AddTask returns the id used from then
                // on.
                ImportTask task = JsonConvert.DeserializeObject<ImportTask>(strval);
                if (task != null)
                {
                    task.tid = -1;
                    // Recovery depends on how far the saved task got. Converted waits for the
                    // device under an offline id. Merged and Downloaded go back into the import
                    // manager if their files still exist. Any other step keeps the stored content
                    // type; if that is Error, the task restarts below.
                    switch (task.Step)
                    {
                        case Step.Converted:
                            {
                                // A converted file that is gone cannot be sent on, so the entry is
                                // marked Error and rebuilt from its JSON by the check after the
                                // switch.
                                if (!File.Exists(task.localConvertedFilePath))
                                {
                                    tc.type = TaskContent.Type.Error;
                                }
                                else
                                {
                                    tc.type = TaskContent.Type.File;
                                    // Nothing is given to the import manager yet. The entry waits
                                    // in id2OfflineTask under an id from ShowOfflineTask until the
                                    // user starts it and OnStartOfflineTask hands it over.
                                    ShowOfflineTask(tc, Resources.Task_Wait_Device, TasksStatus.Paused, Resources.Task_Paused);
                                }
                            }
                            break;
                        case Step.Merged:
                            {
                                // A missing merged file sends the task down the same Error path
                                // after the switch.
                                if (!File.Exists(task.localMergedFilePath))
                                {
                                    tc.type = TaskContent.Type.Error;
                                }
                                else
                                {
                                    tc.type = TaskContent.Type.File;
                                    task.state = ImportTaskState.MERGED;
                                    // The id returned here is not kept, and no row is added in
                                    // this branch, unlike the Downloaded case below.
                                    mImportManager.AddTask(task, true);
                                }
                            }
                            break;
                        case Step.Downloaded:
                            {
                                // Turns true at the first part whose file is absent, and the loop
                                // stops there, since one missing part already sends the whole task
                                // back to the start.
                                bool isDownloadError = false;
                                // Every downloaded part must still be on disk, or the task falls
                                // back to a full restart. An empty downloadTasks list passes this
                                // check and counts as downloaded.
                                foreach (DownloadTask download in task.downloadTasks)
                                {
                                    if (string.IsNullOrEmpty(download.localFilePath) || !File.Exists(download.localFilePath))
                                    {
                                        isDownloadError = true;
                                        break;
                                    }
                                }

                                if (isDownloadError)
                                {
                                    tc.type = TaskContent.Type.Error;
                                    // This break leaves the switch, not the foreach, so the
                                    // restart check below still runs.
                                    break;
                                }
                                tc.type = TaskContent.Type.File;
                                task.state = ImportTaskState.DOWNLOADED;
                                int tid = mImportManager.AddTask(task, true);
                                // The row uses the id the import manager returned and is shown
                                // paused with a start icon, so the user resumes it through
                                // starttask, which asks the analyzer first and then the import
                                // manager for that id.
                                TasksView.AddOrUpdateTask(new TasksData
                                {
                                    type = TasksType.Video,
                                    id = tid.ToString(),
                                    isShowCancelIcon = true,
                                    isShowStartIcon = true,
                                    status = TasksStatus.Paused,
                                    title = tc.title,
                                    state = Resources.Task_Paused,
                                    message = ResourcesVideo.Video_Merging,
                                    percentage = null,
                                    dataContent = new TaskContent()
                                    {
                                        title = tc.title,
                                        path = tc.path,
                                        size = 0,
                                        type = TaskContent.Type.File,
                                    },
                                    speed = null
                                });
                            }
                            break;
                        default:
                            break;
                    }
                }

                // An Error entry is rebuilt from the same JSON through addofflineinternettask,
                // which resets its state to NEW so it starts over from the beginning.
                if (tc.type == TaskContent.Type.Error)
                {
                    HandleCommand("addofflineinternettask", strval);
                }
            }
        }

        /// <summary>
        /// Tasks restored as waiting for the device, keyed by their offline id. Each entry holds
        /// the saved TaskContent itself until OnStartOfflineTask takes it or DeleteOfflineTask
        /// drops it. In this class entries are only added by ShowOfflineTask.
        /// </summary>
        private Dictionary<int, TaskContent> id2OfflineTask = new Dictionary<int, TaskContent>();

        /// <summary>
        /// Registers a saved task under a new offline id and shows its row. The map stores tc as
        /// given, while the row gets a separate TaskContent that is always typed File, whatever
        /// tc.type is.
        /// </summary>
        private void ShowOfflineTask(TaskContent tc, string messageContent, TasksStatus tasksStatus, string stateContent)
        {
            // Offline ids start at OFFLINE_TASK_ID_BASE plus the current map size. With two
            // entries, the next id is 500002, moved up past any id still in use.
            int count = OFFLINE_TASK_ID_BASE + id2OfflineTask.Count;
            while (id2OfflineTask.ContainsKey(count))
            {
                count++;
            }
            if (!id2OfflineTask.ContainsKey(count))
            {
                id2OfflineTask.Add(count, tc);
            }
            // The status, message and state passed in decide how the row looks; OnTaskLoaded
            // passes Paused with the waiting-for-device text.
            TasksView.AddOrUpdateTask(new TasksData
            {
                type = TasksType.Video,
                id = count.ToString(),
                isShowCancelIcon = true,
                isShowStartIcon = true,
                status = tasksStatus,
                title = tc.title,
                message = messageContent,
                state = stateContent,
                percentage = null,
                dataContent = new TaskContent()
                {
                    title = tc.title,
                    path = tc.path,
                    size = 0,
                    type = TaskContent.Type.File,
                },
                speed = null
            });
        }

        /// <summary>
        /// Entry point for commands from the page. value is JSON for the task commands and is
        /// ignored by addfile, addfolder, removealltask and exit. An unknown key does nothing and
        /// sends no response.
        /// </summary>
        public void HandleCommand(string key, string value)
        {
            switch (key)
            {
                case "addfile":
                    AddFile();
                    break;
                case "addfolder":
                    AddFolder();
                    break;
                //添加网络任务
                case "addinternettask":
                    AddInternetTask(value);
                    break;
                //网络页面增加对已经存在在任务对话框的任务此处
                case "ifaddrepeatedinternettask":
                    IfAddRepeatedInternetTask(value);
                    break;
                // Also reached from OnTaskLoaded and OnStartOfflineTask to restart a saved task
                // from its JSON.
                case "addofflineinternettask":
                    AddOfflineInternetTask(value);
                    break;
                //添加外部链接任务
                case "addoutsideinternettask":
                    AddOutsideInternetTask(value);
                    break;
                case "updatetask":
                    UpdateTask(value);
                    break;
                case "removetask":
                    RemoveTask(value);
                    break;
                case "removealltask":
                    RemoveAllTask();
                    break;
                case "starttask":
                    StartTask(value);
                    break;
                case "stoptask":
                    StopTask(value);
                    break;
                case "exit":
                    Shutdown();
                    break;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Scans one folder on the worker thread. An exception here, such as for a folder that no
        /// longer exists, is not caught and reaches mBgWorker_RunWorkerCompleted as e.Error.
        /// </summary>
        private void mBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Appending "" turns a null argument into an empty string instead of throwing here.
            string dir = e.Argument + "";
            // The folder is remembered before it is listed, so it becomes the next starting folder
            // even when the listing throws.
            UserSettings.SetKeyValue(UserSettings.Type.Video_FolderPath, dir);
            // Only files directly in the folder are read; subfolders are not scanned. This runs on
            // the worker thread, so the response callbacks below are called from that thread.
            string[] files = Directory.GetFiles(dir);
            bool isAdded = false;
            // An empty folder sends no response at all, so the adding hint shown by
            // AddFolderCallback gets no follow-up from this scan.
            if (files != null && files.Length > 0)
            {
                long existCount = 0;
                List<ImportTask2> list = new List<ImportTask2>();
                foreach (string file in files)
                {
                    bool isRepeat = false;
                    // ResolveLocalFile already registers the file with the import manager, so each
                    // non-null result is a queued task and the list only reports it to the page.
                    ImportTask2 value = ResolveLocalFile(file, ref isRepeat);
                    if (value != null)
                    {
                        isAdded = true;
                        list.Add(value);
                    }
                    else
                    {
                        if (isRepeat)
                        {
                            existCount++;
                        }
                    }
                }
                // The batch response is sent even when the list is empty. Any error message
                // follows it.
                Response r = Response.CreateNormalResponse("addlocaltask", list);
                _ProcessResponse(r);
                // The duplicate count takes precedence, so the generic failure is shown only when
                // nothing was added and nothing was a duplicate.
                if (existCount > 0)
                {
                    // For five files where two are added, one is already queued and two have
                    // unlisted extensions, the batch holds two tasks and this message carries 1.
                    string msg = string.Format(ResourcesVideo.Video_Add_File_Exist_Format, existCount);
                    r = Response.CreateErrorResponse("addlocaltask", msg);
                    _ProcessResponse(r);
                }
                else if (!isAdded)
                {
                    r = Response.CreateErrorResponse("addlocaltask", ResourcesVideo.Video_Add_File_Failed);
                    _ProcessResponse(r);
                }
            }
        }

        void mBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Normal completion sends nothing, since DoWork has reported already. On an exception
            // the error message is logged and the page gets the generic failure, after whatever
            // DoWork had sent before it threw.
            if (e.Error != null)
            {
                LogEx.WARN("[Video]", "Add folder Exception : " + e.Error.Message);
                _ProcessResponse(Response.CreateErrorResponse("addlocaltask", ResourcesVideo.Video_Add_File_Failed));
            }
        }

        /// <summary>
        /// Reacts to the analyzer. FINISHED with at least one video becomes an import task; ERROR
        /// and RESOLVE_ERROR are logged and reported as failed rows. Any other state, and FINISHED
        /// with no videos, does nothing here.
        /// </summary>
        void AnalyzeStateChanged(object sender, AnalyzeStateEventArgs e)
        {
            if (e.state == AnalyzeState.FINISHED && e.videos != null && e.videos.Count > 0)
            {
                // The analyzer's tid is set here, but AddImportTask overwrites it with the id the
                // import manager returns.
                ImportTask importTask = new ImportTask()
                {
                    fileName = e.title,
                    url = e.url,
                    tid = e.tid,
                    state = ImportTaskState.NEW
                };

                // One DownloadTask per detected video, in the analyzer's order; each keeps the
                // remote path, title and format.
                foreach (VideoDetail video in e.videos)
                {
                    importTask.downloadTasks.Add(new DownloadTask()
                    {
                        remoteFilePath = video.path,
                        fileName = video.title,
                        format = video.format
                    });
                }
                AddImportTask(importTask, true);
            }
            else if (e.state == AnalyzeState.ERROR || e.state == AnalyzeState.RESOLVE_ERROR)
            {
                LogEx.WARN("[Video]", "AnalyzeStateChanged Failed : " + e.state);

                // Here the offline flag is only logged; analysis failures are reported as errors
                // either way.
                bool isOffline = (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.ConnectError
                        || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Disconnected);
                LogEx.TRACE("[Video]", "AnalyzeState ERROR : bOffline #"+isOffline);
                // Each failed url is recorded once. The stored value is always 1, so only the key
                // matters.
                if (!HtUrl2.ContainsKey(e.url))
                {
                    HtUrl2.Add(e.url, 1);
                }
                // The row keeps the analyzer's id and shows the url as its title, since no file
                // name exists yet. Retry is hidden, so the row can only be cancelled.
                TasksView.ReportTaskResult(new TasksData
                {
                    type = TasksType.Video,
                    id = e.tid + "",
                    status = TasksStatus.Error,
                    state = Resources.Task_Failed,
                    title = e.url,
                    isShowRetryIcon = false,
                    isShowCancelIcon = true,
                    message = ResourcesVideo.Video_Add_Task_Analyze_Failed,
                    percentage = null,
                    speed = null
                });
            }
        }

        /// <summary>
        /// Translates each import state into a task list row and, for most states, a response to
        /// the page. TRANSFERED and the error states end a row through ReportTaskResult, progress
        /// states update it through AddOrUpdateTask, STOPPED only sends a response and REMOVED does
        /// nothing.
        /// </summary>
        void HandleImportStateChanged(object sender, ImportStatusEventArgs e)
        {
            if (e.state == ImportTaskState.TRANSFERED)
            {
                // A finished row takes its title from the import manager and shows 100, with the
                // cancel icon left visible.
                TasksView.ReportTaskResult(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Finished,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    state = Resources.Task_Finished,
                    percentage = "100",
                    speed = null,
                    isShowCancelIcon = true,
                });
                // Speed arrives in bytes per second and is sent in KB/s to one decimal place, so
                // 2560 gives 2.5.
                _ProcessResponse(Response.CreateNormalResponse("importsuccess", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
                // Called after the importsuccess response, so the page has the result before the
                // delayed view is shown.
                ShowHistory();
            }
            else if ((e.state == ImportTaskState.ERROR) || (e.state == ImportTaskState.DOWNLOAD_ERROR) || (e.state == ImportTaskState.TRANSFER_ERROR) || (e.state == ImportTaskState.MERGE_ERROR) || (e.state == ImportTaskState.CONVERT_ERROR))
            {
                // Only ConnectError and Disconnected count as offline; any other status counts as
                // connected.
                bool isOffline = (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.ConnectError
                        || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Disconnected);
                LogEx.TRACE("[Video]", "Import ERROR : bOffline #" + isOffline + " e.state #" + e.state);
                // A transfer that fails while the device is offline is shown as paused, waiting
                // for the device, not failed. Its progress response still follows.
                if (isOffline && e.state == ImportTaskState.TRANSFER_ERROR)
                {
                    TasksView.AddOrUpdateTask(new TasksData
                    {
                        type = TasksType.Video,
                        id = e.taskId + "",
                        isShowCancelIcon = true,
                        isShowStartIcon = true,
                        status = TasksStatus.Paused,
                        message = Resources.Task_Wait_Device,
                        state = Resources.Task_Paused,
                        title = null
                    });
                }
                else
                {
                    // Every other failure, and a transfer failure while connected, ends the row as
                    // failed with a retry icon and the manager's message.
                    TasksView.ReportTaskResult(new TasksData
                    {
                        type = TasksType.Video,
                        id = e.taskId + "",
                        status = TasksStatus.Error,
                        state = Resources.Task_Failed,
                        title = mImportManager.GetImportTaskTitle(e.taskId),
                        isShowRetryIcon = true,
                        isShowCancelIcon = true,
                        message = e.message,
                        percentage = null,
                        speed = null,
                    });
                }
                _ProcessResponse(Response.CreateNormalResponse("importerror", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.STOPPED)
            {
                // Stopping sends only the response; the list row is not changed here.
                _ProcessResponse(Response.CreateNormalResponse("stoptasksuccess", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
                LogEx.TRACE("[Video]", "Stop ImportTask: " + e.taskId);
            }
            else if (e.state == ImportTaskState.REMOVED)
            {
            }
            else if (e.state == ImportTaskState.MERGING)
            {
                // While merging the cancel icon is hidden. Progress is rounded to a whole number
                // with Math.Round's default banker's rounding, so 42.5 shows as 42 and 43.5 as 44.
                TasksView.AddOrUpdateTask(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Pending,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    isShowCancelIcon = false,
                    message = e.message,
                    percentage = Math.Round(e.progress, 0) + "",
                    state = Math.Round(e.progress, 0) + "%"
                });
            }
            else if (e.state == ImportTaskState.MERGED)
            {
                // The row is saved with the serialized task only while it is still known to the
                // import manager.
                ImportTask task = mImportManager.GetImportTask(e.taskId);
                // No row is written when the manager no longer holds the task.
                if (task != null)
                {
                    // The row is saved with type File. On reload, OnTaskLoaded picks its branch
                    // from the Step inside the JSON, not from this state.
                    TasksView.AddOrUpdateTask(new TasksData
                    {
                        type = TasksType.Video,
                        id = e.taskId + "",
                        status = TasksStatus.Pending,
                        title = mImportManager.GetImportTaskTitle(e.taskId),
                        isShowCancelIcon = false,
                        message = e.message,
                        percentage = Math.Round(e.progress, 0) + "",
                        state = Math.Round(e.progress, 0) + "%",
                        dataContent = new TaskContent
                        {
                            title = task.fileName,
                            path = JsonConvert.SerializeObject(task),
                            size = 0,
                            type = TaskContent.Type.File,
                        }
                    });
                }
            }
            else if (e.state == ImportTaskState.TRANSFERING)
            {
                // Transferring rows hide the cancel icon and show the import text instead of the
                // manager's message.
                TasksView.AddOrUpdateTask(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Pending,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    isShowCancelIcon = false,
                    message = Resources.Task_to_Import,
                    percentage = Math.Round(e.progress, 0) + "",
                    state = Math.Round(e.progress, 0) + "%"
                });
                // The page gets progress to one decimal, so 37.46 is sent as 37.5, while the row
                // above shows 37.
                _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.CONVERTED)
            {
                // Without the task in the manager, this state sends neither a row nor a response.
                var task = mImportManager.GetImportTask(e.taskId);
                if (task != null)
                {
                    // The new Step goes into the serialized content below, so a reload resumes
                    // from the converted file.
                    task.Step = Step.Converted;
                    // The row is queued with no percentage and carries the JSON typed File with
                    // Step Converted, so a reload takes the Converted branch of OnTaskLoaded and
                    // waits for the device.
                    TasksView.AddOrUpdateTask(new TasksData
                    {
                        type = TasksType.Video,
                        id = e.taskId + "",
                        status = TasksStatus.Pending,
                        title = mImportManager.GetImportTaskTitle(e.taskId),
                        isShowCancelIcon = false,
                        message = Resources.Task_to_Import,
                        state = Resources.Task_Queuing,
                        percentage = null,
                        dataContent = new TaskContent
                        {
                            title = task.fileName,
                            path = JsonConvert.SerializeObject(task),
                            size = 0,
                            type = TaskContent.Type.File,
                        },
                    });
                    _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                        e.taskId + "",
                        Math.Round(e.progress, 1), //保留一位小数
                        e.message,
                        Math.Round(e.speed / 1024, 1))));
                }
            }
            else if (e.state == ImportTaskState.DOWNLOADING)
            {
                // Download rows show speed in whole KB/s. Rates up to 512 bytes per second round
                // to 0 and show no speed, while 307200 bytes per second shows 300KB/s.
                TasksView.AddOrUpdateTask(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Pending,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    isShowCancelIcon = true,
                    message = Resources.Task_Download,
                    percentage = Math.Round(e.progress, 0) + "",
                    state = Math.Round(e.progress, 0) + "%",
                    speed = Math.Round(e.speed / 1024, 0) == 0 ? null : Math.Round(e.speed / 1024, 0) + "KB/s"
                });
                _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.DOWNLOADED)
            {
                var task = mImportManager.GetImportTask(e.taskId);
                // Without the task in the manager, neither the row nor the response is sent for
                // this state.
                if (task != null)
                {
                    // Step only moves forward. A late DOWNLOADED event cannot pull a task back
                    // from Merged or Converted.
                    if (task.Step < Step.Downloaded)
                    {
                        task.Step = Step.Downloaded;
                    }
                    // The row carries the task serialized with type Error. If it is reloaded while
                    // at this step, it restarts through analysis.
                    TasksView.AddOrUpdateTask(new TasksData
                    {
                        type = TasksType.Video,
                        id = e.taskId + "",
                        status = TasksStatus.Pending,
                        title = mImportManager.GetImportTaskTitle(e.taskId),
                        isShowCancelIcon = true,
                        message = Resources.Task_Download,
                        percentage = Math.Round(e.progress, 0) + "",
                        state = Math.Round(e.progress, 0) + "%",
                        speed = Math.Round(e.speed / 1024, 0) == 0 ? null : Math.Round(e.speed / 1024, 0) + "KB/s",
                        dataContent = new TaskContent
                        {
                            title = task.fileName,
                            path = JsonConvert.SerializeObject(task),
                            size = 0,
                            type = TaskContent.Type.Error,
                        },
                    });
                    _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                        e.taskId + "",
                        Math.Round(e.progress, 1), //保留一位小数
                        e.message,
                        Math.Round(e.speed / 1024, 1))));
                }
            }
            else if (e.state == ImportTaskState.CONVERTING)
            {
                // Conversion rows use the same whole-number progress and KB/s speed text as
                // download rows.
                TasksView.AddOrUpdateTask(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Pending,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    isShowCancelIcon = true,
                    message = Resources.Task_Convert,
                    percentage = Math.Round(e.progress, 0) + "",
                    state = Math.Round(e.progress, 0) + "%",
                    speed = Math.Round(e.speed / 1024, 0) == 0 ? null : Math.Round(e.speed / 1024, 0) + "KB/s",
                });
                _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
            }
            else
            {
                // Any state not matched above gets a generic progress row with the manager's own
                // message and a progress response.
                TasksView.AddOrUpdateTask(new TasksData
                {
                    type = TasksType.Video,
                    id = e.taskId + "",
                    status = TasksStatus.Pending,
                    title = mImportManager.GetImportTaskTitle(e.taskId),
                    isShowCancelIcon = true,
                    message = e.message,
                    percentage = Math.Round(e.progress, 0) + "",
                    state = Math.Round(e.progress, 0) + "%",
                    speed = Math.Round(e.speed / 1024, 0) == 0 ? null : Math.Round(e.speed / 1024, 0) + "KB/s"
                });
                _ProcessResponse(Response.CreateNormalResponse("showprogress", new ProgressInfo(
                    e.taskId + "",
                    Math.Round(e.progress, 1), //保留一位小数
                    e.message,
                    Math.Round(e.speed / 1024, 1))));
            }
        }

        /// <summary>
        /// Every response to the page goes through here; with no callback set, responses are
        /// dropped.
        /// </summary>
        private void _ProcessResponse(Response r)
        {
            if (ProcessResponseCallback != null)
            {
                ProcessResponseCallback(r);
            }
        }

        private void ShowHistory()
        {
            if (DelayShowFunction != null)
            {
                DelayShowFunction();
            }
        }

        /// <summary>
        /// Adds a web url from the page; value is a DownloadTask2 in JSON. A url the analyzer
        /// already knows is checked against the import manager: a task that has ended is offered
        /// back to the page, one still pending or running is ignored, and one the import manager no
        /// longer holds is analysed again.
        /// </summary>
        private void AddInternetTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    DownloadTask2 item = JsonConvert.DeserializeObject<DownloadTask2>(value);
                    // A positive id means the analyzer has this url already; 0 or less is treated
                    // as a new url.
                    int tid = mAnalyzeManager.GetTaskIdByUrl(item.url);
                    if (tid > 0)
                    {
                        //先从已处理的任务中查找是否已经存在
                        ImportTask task = mImportManager.GetImportTask(tid);
                        if (task != null)
                        {
                            // A repeated url whose task has ended (finished, stopped or failed) is
                            // sent back to the page to ask whether to add it again.
                            if (task.state == ImportTaskState.FINISHED
                                || task.state == ImportTaskState.STOPPED
                                || task.state == ImportTaskState.CONVERT_ERROR
                                || task.state == ImportTaskState.TRANSFER_ERROR
                                || task.state == ImportTaskState.MERGE_ERROR
                                || task.state == ImportTaskState.DOWNLOAD_ERROR)
                            {
                                // Marked ERROR so the page can ask whether to add it again;
                                // IfAddRepeatedInternetTask handles the matching command.
                                item.state = TaskState.ERROR;
                                _ProcessResponse(Response.CreateNormalResponse("ifaddrepeatedinternettask", JsonConvert.SerializeObject(item)));
                                // In this case no row is written and the download count is not
                                // updated.
                                return;
                            }
                            else
                            {
                                //待执行或者正在执行任务尝试重新添加
                                return;
                            }
                        }
                        else
                        {
                            //如果已经存在任务信息中，则需要重新添加
                            item.state = TaskState.NEW;
                            // tid is replaced with the id AddTaskFromRequest returns, which
                            // decides below whether a row appears.
                            tid = mAnalyzeManager.AddTaskFromRequest(item, true);
                        }
                    }
                    else
                    {
                        item.state = TaskState.NEW;
                        tid = mAnalyzeManager.AddTaskFromRequest(item, true);
                    }
                    // The download count is reported for every url that reaches this point, even
                    // when no task id was obtained.
                    DALMEVIA.PCSuit.Portal.PortalManager.GetInstance().UpdateAmountLocal("video", item.title, item.amountDownload);

                    // Only a positive id gets a list row.
                    if (tid > 0)
                    {
                        // The row starts as Downloading at 0% with the analyzing message;
                        // AnalyzeStateChanged reports a failed analysis under the same id.
                        TasksView.AddOrUpdateTask(new TasksData
                        {
                            type = TasksType.Video,
                            id = tid + "",
                            status = TasksStatus.Downloading,
                            title = item.url,
                            state = "0%",
                            message = ResourcesVideo.Video_Add_Task_Analyzing,
                            percentage = null,
                            isShowCancelIcon = true,
                            speed = null
                        });
                    }
                }
                catch (Exception e)
                {
                    // Malformed JSON, a null result or a failure in either manager lands here, and
                    // the page gets the generic add failure.
                    LogEx.WARN("[Video]", "AddInternetTask Failed : " + value);
                    LogEx.WARN("[Video]", "AddInternetTask Exception : " + e.Message);
                    _ProcessResponse(Response.CreateErrorResponse("addinternettask", ResourcesVideo.Video_Add_Task_Failed));
                }
            }
        }

        /// <summary>
        /// Handles the page's confirmation to add a url again. The item is parsed only for its url,
        /// and the row is built the same way as in AddInternetTask.
        /// </summary>
        private void IfAddRepeatedInternetTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    DownloadTask2 item = JsonConvert.DeserializeObject<DownloadTask2>(value);
                    item.state = TaskState.NEW;
                    // Adding by url again is done without the duplicate check in AddInternetTask,
                    // because the user has already confirmed.
                    int tid = mAnalyzeManager.AddTaskByUrl(item.url, true);
                    // A non-positive id gives neither a row nor a response.
                    if (tid > 0)
                    {
                        TasksView.AddOrUpdateTask(new TasksData
                        {
                            type = TasksType.Video,
                            id = tid + "",
                            status = TasksStatus.Downloading,
                            title = item.url,
                            state = "0%",
                            message = ResourcesVideo.Video_Add_Task_Analyzing,
                            percentage = null,
                            isShowCancelIcon = true,
                            speed = null
                        });
                    }
                }
                catch (Exception e)
                {
                    LogEx.WARN("[Video]", "AddInternetTask Failed : " + value);
                    LogEx.WARN("[Video]", "AddInternetTask Exception : " + e.Message);
                    // Errors are reported under the addinternettask key, the same as in
                    // AddInternetTask.
                    _ProcessResponse(Response.CreateErrorResponse("addinternettask", ResourcesVideo.Video_Add_Task_Failed));
                }
            }
        }

        /// <summary>
        /// Rebuilds an import task from saved JSON, for OnTaskLoaded and OnStartOfflineTask. There
        /// is no try/catch here, so a parse error goes to whoever called HandleCommand.
        /// </summary>
        private void AddOfflineInternetTask(string value)
        {
            ImportTask task = JsonConvert.DeserializeObject<ImportTask>(value);
            // NEW makes the import manager run the task from the start, whatever step it had
            // reached before.
            task.state = ImportTaskState.NEW;
            AddImportTask(task, false);
        }

        /// <summary>
        /// Registers a task with the import manager and starts it at once under the id it returns.
        /// The DownloadTask2 built here only carries the id, title and NEW state that StartTask
        /// needs.
        /// </summary>
        private void AddImportTask(ImportTask task, bool needNewePath)
        {
            if (string.IsNullOrEmpty(task.fileName))
            {
                // A task with no name gets a generated one before it is registered, so the list
                // and file naming always have a title.
                task.fileName = FileNameSanitizer.GenerateNewName();
            }
            DownloadTask2 item = new DownloadTask2();
            // task.tid takes the returned id, which is -1 or -2 on failure; the task then keeps
            // that value and is not started.
            task.tid = mImportManager.AddTask(task, false);

            item.TaskId = task.tid;
            item.title = task.fileName;
            item.state = TaskState.NEW;
            bool isSuccess = false;
            // AddTask returns -1 or -2 on failure; ResolveLocalFile reads -2 as a duplicate. Only
            // another id starts the task.
            if (item.TaskId != -1 && item.TaskId != -2)
            {
                isSuccess = true;
            }
            if (isSuccess)
            {
                // With state NEW the item passes StartTask's state filter; StartTask asks the
                // analyzer first, then the import manager, and writes the list row.
                StartTask(item);
            }
        }

        /// <summary>
        /// Passes the value straight back to the page under the same key; nothing is parsed and no
        /// task is created.
        /// </summary>
        private void AddOutsideInternetTask(string value)
        {
            _ProcessResponse(Response.CreateNormalResponse("addoutsideinternettask", value));
        }

        /// <summary>
        /// The dialog filter names the same seven extensions as _htExtension, which
        /// ResolveLocalFile checks again for each picked file.
        /// </summary>
        private void AddFile()
        {
            string currPath = UserSettings.GetKeyValue(UserSettings.Type.Video_FilePath);
            // A remembered path is used only if its folder still exists; otherwise the dialog
            // opens in Documents.
            if (string.IsNullOrEmpty(currPath) || (!Directory.Exists(Path.GetDirectoryName(currPath))))
            {
                currPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            FENVILIADialog.SelectMultiFiles("Video|*.mp4;*.3gp;*.flv;*.rmvb;*.wmv;*.avi;*.f4v;", currPath, AddFileCallback);
        }

        /// <summary>
        /// Handles the file dialog result. Each accepted file is reported on its own, and
        /// duplicates and failures are summed into one message after the loop, with duplicates
        /// taking precedence as in the folder scan.
        /// </summary>
        private void AddFileCallback(bool isSelected, string[] filenames, string path)
        {
            try
            {
                if (isSelected)
                {
                    bool existOneFile = false;
                    // A confirmed dialog with no files sends nothing and leaves the saved path
                    // unchanged.
                    if ((filenames != null) && (filenames.Length > 0))
                    {
                        // The dialog's path is saved before any file is processed, so it is kept
                        // even if a later file throws.
                        UserSettings.SetKeyValue(UserSettings.Type.Video_FilePath, path);
                        long existCount = 0;
                        foreach (string file in filenames)
                        {
                            bool isRepeat = false;
                            ImportTask2 value = ResolveLocalFile(file, ref isRepeat);
                            if (value != null)
                            {
                                existOneFile = true;
                                // Each accepted file gets its own addlocaltask response, unlike
                                // the folder scan, which sends one batch.
                                if (SetLocalPath != null)
                                {
                                    SetLocalPath(Path.GetDirectoryName(file));
                                }
                                List<ImportTask2> list = new List<ImportTask2>();
                                list.Add(value);
                                Response r = Response.CreateNormalResponse("addlocaltask", list);
                                _ProcessResponse(r);
                            }
                            else
                            {
                                if (isRepeat)
                                {
                                    existCount++;
                                }
                            }
                        }
                        if (existCount > 0)
                        {
                            string msg = string.Format(ResourcesVideo.Video_Add_File_Exist_Format, existCount);
                            Response r = Response.CreateErrorResponse("addlocaltask", msg);
                            _ProcessResponse(r);
                        }
                        else if (!existOneFile)
                        {
                            Response r = Response.CreateErrorResponse("addlocaltask", ResourcesVideo.Video_Add_File_Failed);
                            _ProcessResponse(r);
                        }
                    }
                }
                else
                {
                    // A cancelled dialog is reported under addlocaltask with the select-folder
                    // error text.
                    Response r = Response.CreateErrorResponse("addlocaltask", Resources.Error_Select_Folder);
                    _ProcessResponse(r);
                }
            }
            catch (Exception e)
            {
                // Exceptions go to the global handler; responses already sent for earlier files
                // stay, and the remaining files are not processed.
                DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Opens the folder picker starting from the last scanned folder.
        /// </summary>
        private void AddFolder()
        {
            string currPath = UserSettings.GetKeyValue(UserSettings.Type.Video_FolderPath);
            // The check is on the parent of the remembered folder: for C:\Videos\Clips it tests
            // C:\Videos, and falls back to Documents only when that parent is gone.
            if (string.IsNullOrEmpty(currPath) || (!Directory.Exists(Path.GetDirectoryName(currPath))))
            {
                currPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            FENVILIADialog.SelectFolder(currPath, null, AddFolderCallback);
        }

        /// <summary>
        /// A confirmed pick with an empty path returns without any response. A cancelled pick
        /// reports an error under showaddinghint.
        /// </summary>
        private void AddFolderCallback(bool result, string path, object data)
        {
            if (result)
            {
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                // The hint is shown before scanning starts, because the scan and its responses
                // happen asynchronously.
                Response r = Response.CreateNormalResponse("showaddinghint", "{}");
                _ProcessResponse(r);

                // A previous folder scan that is still running keeps its worker; this one gets its
                // own.
                BackgroundWorker worker = mBgWorker;
                if (worker.IsBusy)
                {
                    worker = new BackgroundWorker();
                    worker.DoWork += mBgWorker_DoWork;
                    worker.RunWorkerCompleted += mBgWorker_RunWorkerCompleted;
                }
                // The path becomes e.Argument in mBgWorker_DoWork, and this call returns at once.
                worker.RunWorkerAsync(path);
            }
            else
            {
                LogEx.TRACE("[Image]", "AddFolderCallback failed");
                Response r = Response.CreateErrorResponse("showaddinghint", Resources.Error_Select_Folder);
                _ProcessResponse(r);
            }
        }

        /// <summary>
        /// Turns one local path into a queued import task and the item the page shows. It returns
        /// null for an unlisted extension, a failed add and a duplicate; IsRepeat is true only for
        /// the duplicate. A file that needs no conversion enters at CONVERTED, any other listed
        /// file at MERGED.
        /// </summary>
        private ImportTask2 ResolveLocalFile(string filename, ref bool IsRepeat)
        {
            IsRepeat = false;
            FileInfo fileInfo = new FileInfo(filename);
            ImportTask importTask = new ImportTask();
            string mp4Format = VideoInfoConverter.GetVideoFormatSetting();
            string matchFormats = VideoInfoConverter.GetResolutionSetting();
            // Lowercased so .MP4 matches .mp4; a null extension becomes an empty string, which is
            // not a key in _htExtension.
            string suffix = (Path.GetExtension(filename) ?? "").ToLower();
            string videoDir = VideoInfoConverter.ResolveResolution(filename);
            // When the output format and resolution already match, a file with a listed extension
            // goes straight to CONVERTED and is sent unchanged.
            bool skipConvert = VideoInfoConverter.ShouldSkipConversion(mp4Format, suffix, matchFormats, videoDir); //是否无需转换
            if (skipConvert && _htExtension.ContainsKey(suffix))
            {
                importTask.state = ImportTaskState.CONVERTED;
                importTask.fileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                importTask.localConvertedFilePath = fileInfo.FullName;
            }
            else
            {
                // Otherwise only listed extensions are accepted. Such a file counts as one already
                // merged part, so the import manager goes on to convert it.
                if (_htExtension.ContainsKey(fileInfo.Extension.ToLower()))
                {
                    // Only this branch sets Step; the direct CONVERTED branch leaves Step as the
                    // new ImportTask had it.
                    importTask.Step = Step.Merged;
                    importTask.state = ImportTaskState.MERGED;
                    importTask.fileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    importTask.localMergedFilePath = fileInfo.FullName;
                }
                else
                {
                    return null;
                }
            }
            // The task is registered before the display details are built, so if reading or
            // parsing the duration throws, the task stays queued while the caller gets the
            // exception.
            int tid = mImportManager.AddTask(importTask, false);
            // -1 is a plain failure. -2 means the file is already queued, and the caller counts it
            // toward the "already exists" message.
            if (tid == -1)
            {
                return null;
            }
            else if (tid == -2)
            {
                IsRepeat = true;
                return null;
            }
            #region new code : deal file info.

            VideoItem video = new VideoItem();
            video.display_name = Path.GetFileName(fileInfo.FullName);

            video.path = fileInfo.FullName;

            // Substring(1) drops the dot, so .mp4 becomes mp4. The extension cannot be empty here,
            // because it matched a key in _htExtension.
            video.format = System.IO.Path.GetExtension(fileInfo.FullName).Substring(1);
            // Raw byte count as text; sizeString below holds the readable form from TypeConvert.
            video.size = fileInfo.Length.ToString();

            video.sizeString = TypeConvert.SetBytesSizetoSizeString(fileInfo.Length);

            video.title = importTask.fileName;

            // The duration comes back as text. Null or empty leaves durationString unset, and a
            // non-numeric value makes double.Parse throw to the caller.
            video.duration = DALMEVIA.PCSuit.Downloading.FlvCore.VideoManager.RetrieveDuration(video.path);
            if (!string.IsNullOrEmpty(video.duration))
            {
                // The duration is read as milliseconds. Hours leaves out whole days, so 5400000 ms
                // gives 01:30:00.
                TimeSpan tps = TimeSpan.FromMilliseconds(double.Parse(video.duration));
                video.durationString = string.Format("{0:D2}:{1:D2}:{2:D2}", tps.Hours, tps.Minutes, tps.Seconds);
            }
            #endregion
            // TaskId is the id the import manager returned for this file.
            return new ImportTask2 { TaskId = tid, title = video.title, video = video, state = TaskState.NEW };
        }

        /// <summary>
        /// Renames a task in the import manager; value is TaskBase JSON. Success echoes the parsed
        /// item, a false result echoes it with the error text, and an exception sends the error
        /// without it.
        /// </summary>
        private void UpdateTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    TaskBase item = JsonConvert.DeserializeObject<TaskBase>(value);
                    bool result = mImportManager.UpdateTask(item.TaskId, item.title);
                    if (result)
                    {
                        _ProcessResponse(Response.CreateNormalResponse("updatetask", item));
                    }
                    else
                    {
                        _ProcessResponse(Response.CreateErrorResponse("updatetask", ResourcesVideo.Video_Update_Task_Failed, item));
                    }
                }
                catch
                {
                    _ProcessResponse(Response.CreateErrorResponse("updatetask", ResourcesVideo.Video_Update_Task_Failed));
                }
            }
        }

        /// <summary>
        /// Parses the page's TaskBase JSON and passes it on; an empty value is ignored with no
        /// response.
        /// </summary>
        private void StartTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                TaskBase item = JsonConvert.DeserializeObject<TaskBase>(value);
                StartTask(item);
            }
        }

        /// <summary>
        /// Starts a task by id. Offline ids resume through OnStartOfflineTask. Otherwise the
        /// analyzer and then the import manager are asked to start the id, the list row is
        /// refreshed with the serialized task, and a starttask response echoes the item with its
        /// new state.
        /// </summary>
        private void StartTask(TaskBase value)
        {
            try
            {
                // Offline ids live only in id2OfflineTask, so they must be routed here before the
                // analyzer or import manager is asked to start them.
                if (id2OfflineTask.ContainsKey(value.TaskId))
                {
                    //用户点击开始
                    OnStartOfflineTask(value.TaskId);
                    return;
                }
                // Tasks already importing or finished are ignored without any response.
                if (value.state != TaskState.IMPORTING && value.state != TaskState.SUCCESS)
                {
                    // The analyzer is asked first. Because of the short-circuit, the import
                    // manager is only asked when the analyzer did not start the id.
                    if (mAnalyzeManager.StartAnalyze(value.TaskId) || mImportManager.StartTask(value.TaskId))
                    {
                        // Null when the analyzer started the id and the import manager holds no
                        // task for it; the row is then left alone, but the response is still sent.
                        ImportTask task = mImportManager.GetImportTask(value.TaskId);
                        // Used only in the url branch; the local file branch shows the import text
                        // instead.
                        string message = Resources.Task_Download;
                        // After a transfer error, the list row is left as it is and only the
                        // starttask response is sent.
                        if (task != null && task.state != ImportTaskState.TRANSFER_ERROR)
                        {
                            // A task with a url came from the web. It is stored with type Error,
                            // so reloading it restarts it through analysis. A local file is stored
                            // as File instead.
                            if (task.url != null)
                            {
                                TasksView.AddOrUpdateTask(new TasksData
                                {
                                    type = TasksType.Video,
                                    id = value.TaskId + "",
                                    status = TasksStatus.Pending,
                                    title = value.title,
                                    message = message,
                                    state = Resources.Task_Queuing,
                                    percentage = null,
                                    isShowCancelIcon = true,
                                    dataContent = new TaskContent
                                    {
                                        title = task.fileName,
                                        path = JsonConvert.SerializeObject(task),
                                        size = 0,
                                        type = TaskContent.Type.Error,
                                    },
                                    speed = null,
                                });
                            }
                            else
                            {
                                TasksView.AddOrUpdateTask(new TasksData
                                {
                                    type = TasksType.Video,
                                    id = value.TaskId + "",
                                    status = TasksStatus.Pending,
                                    title = value.title,
                                    message = Resources.Task_to_Import,
                                    state = Resources.Task_Queuing,
                                    percentage = null,
                                    isShowCancelIcon = true,
                                    dataContent = new TaskContent
                                    {
                                        title = value.title,
                                        path = JsonConvert.SerializeObject(task),
                                        size = 0,
                                        type = TaskContent.Type.File,
                                    },
                                    speed = null,
                                });
                            }
                        }
                        // The echoed item carries IMPORTING, one of the two states the filter
                        // above ignores.
                        value.state = TaskState.IMPORTING;
                        _ProcessResponse(Response.CreateNormalResponse("starttask", value));
                    }
                    else
                    {
                        // Neither manager started the id, so the page gets the item back marked
                        // ERROR.
                        value.state = TaskState.ERROR;
                        _ProcessResponse(Response.CreateErrorResponse("starttask", ResourcesVideo.Video_Start_Task_Failed, value));
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during the start ends the same way as a refused start.
                value.state = TaskState.ERROR;
                _ProcessResponse(Response.CreateErrorResponse("starttask", ResourcesVideo.Video_Start_Task_Failed, value));
            }
        }

        /// <summary>
        /// Resumes one offline task. The caller has checked the key, so the lookup cannot miss.
        /// File entries go back to the import manager, and Error entries are rebuilt through
        /// addofflineinternettask.
        /// </summary>
        private void OnStartOfflineTask(int taskId)
        {
            // The entry is removed before resuming, so a second start click for the same id takes
            // the normal path instead of resuming twice.
            TaskContent tc = id2OfflineTask[taskId];
            id2OfflineTask.Remove(taskId);
            if (tc.type == TaskContent.Type.File)
            {
                string strval = tc.path;
                if (!string.IsNullOrEmpty(strval))
                {
                    ImportTask task = JsonConvert.DeserializeObject<ImportTask>(strval);
                    // Only a task saved as CONVERTED is handed back, keeping its offline id. File
                    // entries in other states are dropped once removed from the map.
                    if (ImportTaskState.CONVERTED == task.state)
                    {
                        // The offline id is kept as the task's id so it matches the row already on
                        // screen.
                        task.tid = taskId;
                        mImportManager.AddTaskCore(task, true);
                    }
                }
            }
            else if (tc.type == TaskContent.Type.Error)
            {
                string strval = tc.path;
                if (!string.IsNullOrEmpty(strval))
                {
                    HandleCommand("addofflineinternettask", strval);
                }
            }
        }

        /// <summary>
        /// Stops a task in the import manager and echoes the item marked STOP. The response is sent
        /// whether or not the manager knew the id; a STOPPED event, if the manager raises one,
        /// leads to stoptasksuccess in HandleImportStateChanged.
        /// </summary>
        private void StopTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    TaskBase item = JsonConvert.DeserializeObject<TaskBase>(value);
                    //停止导入任务
                    mImportManager.StopTask(item.TaskId);
                    item.state = TaskState.STOP;
                    _ProcessResponse(Response.CreateNormalResponse("stoptask", item));
                }
                catch
                {
                    _ProcessResponse(Response.CreateErrorResponse("stoptask", ResourcesVideo.Video_Stop_Task_Failed));
                }
            }
        }

        /// <summary>
        /// Removes one task by id from both managers, then either drops the offline entry or sends
        /// removetask and removes the row.
        /// </summary>
        private void RemoveTask(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    TaskBase item = JsonConvert.DeserializeObject<TaskBase>(value);

                    // Both managers are asked to remove the id, whichever of them owns it.
                    mAnalyzeManager.RemoveTask(item.TaskId, true);
                    mImportManager.RemoveTask(item.TaskId);

                    // Offline ids only leave the map and the list; no removetask response is sent
                    // for them.
                    if (id2OfflineTask.ContainsKey(item.TaskId))
                    {
                        DeleteOfflineTask(item.TaskId);
                    }
                    else
                    {
                        _ProcessResponse(Response.CreateNormalResponse("removetask", item));
                        // The row is removed after the page is told, with status Finished in the
                        // request.
                        TasksView.RemoveTask(new TasksData
                        {
                            type = TasksType.Video,
                            id = item.TaskId + "",
                            status = TasksStatus.Finished
                        });
                    }
                }
                catch
                {
                    // Parse errors and failures in either manager's RemoveTask end here, and the
                    // row stays in the list.
                    _ProcessResponse(Response.CreateErrorResponse("removetask", ResourcesVideo.Video_Delete_Task_Failed));
                }
            }
        }

        /// <summary>
        /// "removealltask": both managers drop every task, and the offline tasks leave the map and
        /// the task list.
        /// </summary>
        private void RemoveAllTask()
        {
            // The analyzer is cleared first, then the import manager. No removetask response is
            // sent per task, only the single removealltask at the end.
            mAnalyzeManager.ClearTasks();
            mImportManager.RemoveAll();
            // Keys are copied first because DeleteOfflineTask removes from the dictionary, and
            // changing a Dictionary while enumerating it throws.
            foreach (int taskId in new List<int>(id2OfflineTask.Keys))
            {
                DeleteOfflineTask(taskId);
            }
            _ProcessResponse(Response.CreateNormalResponse("removealltask", null));
        }

        /// <summary>
        /// Removing an absent key does nothing, and the row removal request is sent either way.
        /// </summary>
        private void DeleteOfflineTask(int taskId)
        {
            id2OfflineTask.Remove(taskId);
            TasksView.RemoveTask(new TasksData
            {
                type = TasksType.Video,
                id = taskId + "",
                status = TasksStatus.Finished
            });
        }

        /// <summary>
        /// Offline entries and HtUrl2 are left as they are; only the two managers are told to stop.
        /// </summary>
        private void Shutdown()
        {
            // The analyzer is reset before the import manager exits.
            mAnalyzeManager.ResetTasks();
            mImportManager.Exit();
        }
        #endregion
    }
}
