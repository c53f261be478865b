/*
 * Routes video task requests from the user interface to an analyzer for web links and to an import
 * manager for local files and downloads. It reports each task's progress twice: as items in the
 * shared task list, and as responses sent back through a callback. ProcessRequest takes an action
 * name and a JSON body and dispatches them to the add, start, stop, update, remove and exit
 * handlers. When analysis of a web link finishes, AnalyzeStateChanged turns the found video parts
 * into import tasks, and ImportStateChanged maps each import state to a list update and usually a
 * progress response. Local files go through AddLocalTaskCore, and whole folders are scanned on a
 * background worker. Offline network tasks wait in a map under ids of their own until they are
 * started, which resubmits their stored import task.
 */
#region Using

using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;

using DALMEVIA.PCSuit.Downloading.FlvCore;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.View.Video;
using Newtonsoft.Json;

#endregion

namespace DALMEVIA.PCSuit.View.Video
{
    partial class VideoTaskProvider
    {

        /// <summary>
        /// Receives every Response the provider produces. ProcessResponse drops responses while
        /// this is null, so any action's result is lost until a handler is set.
        /// </summary>
        public ProcessResponseCallBack ProcessResponseCallback;

        /// <summary>
        /// Invoked once an import reaches TRANSFERED, after the importsuccess response has been
        /// sent. It is skipped while null.
        /// </summary>
        public DelayRefreshFunction DelayShowFunction;
        /// <summary>
        /// Given the folder of each local file added through the file dialog. It is not called for
        /// files added by a folder scan, and is skipped while null.
        /// </summary>
        public SetLocalPathFunction SetLocalPath;

        /// <summary>
        /// Analyzes web links. Its AnalyzeStateChanged event feeds the handler below, which hands
        /// the results on to the import manager.
        /// </summary>
        private readonly AnalyzeManager mAnalyzeManager;
        /// <summary>
        /// Owns the import tasks built from analyzed links and local files. Its ids are the tids
        /// used in task list items and request JSON, apart from the offline ids this class makes
        /// itself.
        /// </summary>
        private readonly ImportManager mImportManager;
        /// <summary>
        /// Offline video path, read once at construction. RefreshVideoFolderPath later passes the
        /// current path to the import manager without changing this field.
        /// </summary>
        private readonly string mVideoFolder;

        /// <summary>
        /// Default worker for folder adds. AddFolderCallback makes a fresh worker when this one is
        /// still busy.
        /// </summary>
        private BackgroundWorker mBgWorker;
        
        /// <summary>
        /// First id given to offline tasks held in id2OfflineTask. These ids exist only in that map
        /// and in the task list.
        /// </summary>
        private const int OFFLINE_TASK_ID_BASE = 17465368;

        /// <summary>
        /// Offline network tasks keyed by their offline id. An entry leaves when it is started
        /// (RestartOfflineTask), removed, or cleared by removealltask. StartTask and RemoveTask
        /// check this map before treating an id as an import id.
        /// </summary>
        private Dictionary<int, TaskContent> id2OfflineTask = new Dictionary<int, TaskContent>();

        private static  VideoTaskProvider mInstance;

        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterwards. The
        /// constructor is private, so this is the only way to get one.
        /// </summary>
        public static VideoTaskProvider GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new VideoTaskProvider();
            }
            return mInstance;
        }

        /// <summary>
        /// Reads the video path, creates both managers and subscribes to their events. From then
        /// on, analysis and import results reach the handlers below for as long as the instance
        /// lives.
        /// </summary>
        private VideoTaskProvider()
        {
            this.mVideoFolder = Config.GetOfflineVideoPath();
            mAnalyzeManager = new AnalyzeManager();
            mAnalyzeManager.AnalyzeStateChanged += AnalyzeStateChanged;

            // The import manager gets the video folder at construction. Only
            // RefreshVideoFolderPath changes it later.
            mImportManager = new ImportManager(mVideoFolder);
            mImportManager.ImportStatusUpdated += ImportStateChanged;

            mBgWorker = new BackgroundWorker();
            // The handlers are wired once here. An extra worker made in AddFolderCallback is given
            // the same pair.
            this.mBgWorker.DoWork += this.BgworkerDoWork;
            this.mBgWorker.RunWorkerCompleted += this.BgworkerCompleted;
        }

        #region Public Methods

        /// <summary>
        /// Pushes the currently configured offline path into the import manager, for use after that
        /// setting changes. mVideoFolder keeps the value it was given at construction.
        /// </summary>
        public void RefreshVideoFolderPath()
        {
            mImportManager.SetTempDirPath(Config.GetOfflineVideoPath());
        }

        /// <summary>
        /// Same effect as the exit action: both managers are told to exit.
        /// </summary>
        public void Quit() 
        {
            Exit();
        }

        /// <summary>
        /// Accepts an offline video task whose content is Network. With isAutoStart it is submitted
        /// at once as an offline internet task. Otherwise it is parked in id2OfflineTask and shown
        /// paused until the user starts it. A None type, an empty path, another task type, or
        /// content that is not a TaskContent does nothing; Local content also falls through with no
        /// action.
        /// </summary>
        internal void ProcessOfflineTask(TaskTypeID.TasksType type, object content, bool isAutoStart)
        {
            if (type == TaskTypeID.TasksType.Video && content is TaskContent)
            {
                TaskContent taskContent = (TaskContent)content;
                if (taskContent.type == TaskContent.Type.None)
                {
                    return;
                }
                else if (taskContent.type == TaskContent.Type.Network)
                {
                    // For Network content the path holds a serialized ImportTask. This is the
                    // string StartTask writes into an item's dataContent.
                    string taskContentString = taskContent.path;
                    if (!string.IsNullOrEmpty(taskContentString))
                    {
                        if (isAutoStart)
                        {
                            // Goes through the same dispatch as a request from the UI, so the JSON
                            // is deserialized into an ImportTask and handed to the import manager.
                            ProcessRequest("addofflineinternettask", taskContentString);
                        }
                        else
                        {
                            // Offline ids start at the base plus the current map size. Entries
                            // leave the map on restart or remove, so the id is moved up past any
                            // id still in use.
                            int offlineTaskID = OFFLINE_TASK_ID_BASE + id2OfflineTask.Count;
                            // Example: if the entries left are 17465368 and 17465370, Count is 2
                            // and the candidate is 17465370. That id is taken, so the loop moves
                            // on to 17465371.
                            while (id2OfflineTask.ContainsKey(offlineTaskID))
                            {
                                offlineTaskID++;
                            }
               
                            if (!id2OfflineTask.ContainsKey(offlineTaskID))
                            {
                                id2OfflineTask.Add(offlineTaskID, taskContent);
                            }
                            // The item shows as paused with start and cancel icons. Status Success
                            // is what every live item in this file carries; Failed appears only
                            // with FinishTaskViewItem on a failure. dataContent copies the title
                            // and path so the same task can be offered again.
                            ViewFactory.TasksView.UpdateTaskViewItem(
                                        new TasksData()
                                        {
                                            type = TaskTypeID.TasksType.Video,
                                            id = offlineTaskID.ToString(),
                                            isShowCancelIcon = true,
                                            isShowStartIcon = true,
                                            status = TaskTypeID.TasksStatus.Success,
                                            title = taskContent.title,
                                            message = Resources.Task_Download,
                                            state = Resources.Task_Paused,
                                            percentage = null,
                                            dataContent = new TaskContent() { 
                                                title = taskContent.title, 
                                                path = taskContent.path,
                                                size = 0,
                                                type = TaskContent.Type.Network
                                            },
                                            speed = null
                                        }
                                    );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches a UI action name to its handler, passing json where the handler takes one. An
        /// unknown action name does nothing and sends no response.
        /// </summary>
        public void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                case "addfile":
                    AddFile();
                    break;
                case "addfolder":
                    AddFolder();
                    break;
                case "addinternettask":
                    AddInternetTask(json);
                    break;
                // Also used inside this class by ProcessOfflineTask and RestartOfflineTask to
                // resubmit a stored ImportTask.
                case "addofflineinternettask":
                    AddOfflineInternetTask(json);
                    break;
                case "addoutsideinternettask":
                    AddOutsideInternetTask(json);
                    break;
                case "updatetask":
                    UpdateTask(json);
                    break;
                case "removetask":
                    RemoveTask(json);
                    break;
                case "removealltask":
                    RemoveAllTask();
                    break;
                case "starttask":
                    StartTask(json);
                    break;
                case "stoptask":
                    StopTask(json);
                    break;
                case "exit":
                    Exit();
                    break;
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Runs on a worker thread for the chosen folder. It stores the folder as the last one
        /// used, adds each file found directly in it, and sends one addlocaltask response listing
        /// every added task. It then reports either how many files were already present or, when
        /// nothing was added, a general failure.
        /// </summary>
        private void BgworkerDoWork(object sender, DoWorkEventArgs e) 
        {
            // string.Concat turns the object argument into its string form, and gives an empty
            // string for null.
            var path = string.Concat(e.Argument);
            UserSettings.SetKeyValue(UserSettings.Type.Video_FolderPath, path);
            // Lists only the files at the top level of the folder; subfolders are not searched. An
            // empty folder sends no response at all.
            var files = Directory.GetFiles(path);
            bool isAddTask = false;
            if (files != null && files.Length > 0)
            {
                long repeatedTaskCount = 0;
                var list = new List<LocalTask>();
                foreach (var file in files)
                {
                    bool isExist = false;
                    // A null result with isExist true means a duplicate. A null result with
                    // isExist false means an unsupported extension or an add the manager rejected.
                    var ret = AddLocalTaskCore(file, ref isExist);
                    if (ret != null)
                    {
                        isAddTask = true;
                        list.Add(ret);
                    }
                    else if (isExist)
                    {
                        repeatedTaskCount++;
                    }
                }
                // Sent even when the list is empty, for example when every file was a duplicate.
                ProcessResponse(Response.CreateNormalResponse("addlocaltask", list));
                // Duplicates take priority over the plain failure. With 3 duplicates and 2 added
                // files, the error names 3 while the two files already went out in the response
                // above. The plain failure is sent only when nothing was added and nothing was a
                // duplicate.
                if (repeatedTaskCount > 0)
                {
                    string repeatedTaskString = string.Format(ResourcesVideo.Video_Add_File_Exist_Format, repeatedTaskCount);//"添加失败，{0}个视频已经存在";
                    ProcessResponse(Response.CreateErrorResponse("addlocaltask", repeatedTaskString));
                }
                else if (!isAddTask)
                {
                    ProcessResponse(Response.CreateErrorResponse("addlocaltask", ResourcesVideo.Video_Add_File_Failed));//"本地视频添加失败");
                }
            }
        }

        /// <summary>
        /// Nothing is done on completion, because every response is sent from BgworkerDoWork.
        /// </summary>
        private void BgworkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Turns a finished analysis into import tasks. If the first part is FLV, all FLV parts go
        /// into one import task under the analysis tid and title. If it is MP4 or MPEG4, each such
        /// part becomes its own import task named by that part's title. A first part of any other
        /// format adds nothing. On an analysis error the item is paused while no device is
        /// connected, and marked failed otherwise.
        /// </summary>
        private void AnalyzeStateChanged(object sender, AnalyzeStateChanged e)
        {
            if (e.state == AnalyzeState.FINISHED)
            {
                if (e.videos != null && e.videos.Count > 0)
                {
                    // The first part's format chooses the branch. In either branch, parts whose
                    // format differs from that family are skipped.
                    if (e.videos[0].format == ResourcesVideo.Video_FLV)
                    {
                        ImportTask task = new ImportTask();
                        task.fileName = e.title;
                        task.url = e.url;
                        // The analysis tid is carried in so AddInternetTask can replace the
                        // analyzing item with the item under the import manager's id.
                        task.tid = e.tid;
                        task.state = ImportTaskState.NEW;
                        foreach (var video in e.videos)
                        {
                            if (video.format == ResourcesVideo.Video_FLV)
                            {
                                task.downloadTasks.Add(new DownloadTask { remoteFilePath = video.path, fileName = video.title, format = video.format });
                            }
                        }
                        // Example: a link split into three FLV parts yields one import task
                        // holding three download tasks.
                        AddInternetTask(task);
                    }
                    else if (e.videos[0].format == ResourcesVideo.Video_MP4 || e.videos[0].format == ResourcesVideo.Video_MPEG4)
                    {
                        foreach (var video in e.videos)
                        {
                            if (video.format == ResourcesVideo.Video_MP4 || video.format == ResourcesVideo.Video_MPEG4)
                            {
                                // Each MP4 part gets its own task, and all of them share the
                                // analysis tid and url. So each AddInternetTask call asks the list
                                // to remove the item under that same analysis tid.
                                ImportTask task = new ImportTask();
                                task.fileName = video.title;
                                task.state = ImportTaskState.NEW;
                                task.url = e.url;
                                task.tid = e.tid;

                                task.downloadTasks.Add(new DownloadTask { remoteFilePath = video.path, fileName = video.title, format = video.format });
                                AddInternetTask(task);
                            }
                        }
                    }
                }
            }
            else if (e.state == AnalyzeState.ERROR || e.state == AnalyzeState.RESOLVE_ERROR)
            {
                LogEx.WARN("[Video]", "AnalyzeStateChanged Failed : " + e.state);

                // The device counts as offline when the cached status is DeviceDisConnected or
                // NotConnected.
                bool bOffline = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.DeviceDisConnected ||
                                CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.NotConnected;


                LogEx.TRACE("[Video]", "AnalyzeState ERROR : bOffline #" + bOffline);
                if (bOffline)
                {
                    // With no device, the item is left paused with a start icon and a
                    // wait-for-device message instead of failing. Its title is passed as null.
                    ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.tid.ToString(),
                                                isShowCancelIcon = true,
                                                isShowStartIcon = true,
                                                status = TaskTypeID.TasksStatus.Success,
                                                message = Resources.Task_Wait_Device,
                                                state = Resources.Task_Paused,
                                                title = null
                                            }
                                        );

                }
                else
                {
                    // With a device present the analysis failure is final. The item shows the url
                    // as its title and offers no retry.
                    ViewFactory.TasksView.FinishTaskViewItem(
                                                new TasksData()
                                                {
                                                    type = TaskTypeID.TasksType.Video,
                                                    id = e.tid.ToString(),
                                                    status = TaskTypeID.TasksStatus.Failed,
                                                    state = Resources.Task_Failed,
                                                    title = e.url,
                                                    isShowRetryIcon = false,
                                                    isShowCancelIcon = true,
                                                    message = ResourcesVideo.Video_Add_Task_Analyze_Failed,
                                                    percentage = null,
                                                    speed = null
                                                }
                                            );
                }
            }
        }

        /// <summary>
        /// Maps each import state to a task list update and, for most states, a response.
        /// TRANSFERED finishes the item at 100 and triggers the delayed video refresh. Error states
        /// pause the item while offline, or fail it with a retry icon while online. STOPPED and
        /// REMOVED leave the list as it is. Every other state updates the progress shown.
        /// </summary>
        private void ImportStateChanged(object sender, ImportStatusEventArgs e)
        {
            if (e.state == ImportTaskState.TRANSFERED)
            {
                ViewFactory.TasksView.FinishTaskViewItem(
                                                new TasksData()
                                                {
                                                    type = TaskTypeID.TasksType.Video,
                                                    id = e.taskId.ToString(),
                                                    status = TaskTypeID.TasksStatus.Success,
                                                    title = mImportManager.GetImportTaskTitle(e.taskId),
                                                    state = Resources.Task_Finished,
                                                    isShowCancelIcon = true,
                                                    percentage = "100",
                                                    speed = null
                                                }
                                            );

                // Progress rounds the percent to one decimal and turns speed from bytes into KB
                // with one decimal, so a speed of 20480 is sent as 20.
                ProcessResponse(Response.CreateNormalResponse("importsuccess", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
                DelayShowViedo();
            }
            else if (e.state == ImportTaskState.ERROR || e.state == ImportTaskState.DOWNLOAD_ERROR ||
                e.state == ImportTaskState.TRANSFER_ERROR || e.state == ImportTaskState.MERGE_ERROR ||
                e.state == ImportTaskState.CONVERT_ERROR)
            {

                bool bOffline = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.DeviceDisConnected ||
                                CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.NotConnected;

                LogEx.TRACE("[Video]", "Import ERROR : bOffline #" + bOffline + " e.state #" + e.state);
                if (bOffline)
                {
                    // Offline, the item is paused to wait for a device, and no importerror
                    // response is sent.
                    ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                isShowCancelIcon = true,
                                                isShowStartIcon = true,
                                                status = TaskTypeID.TasksStatus.Success,
                                                message = Resources.Task_Wait_Device,
                                                state = Resources.Task_Paused,
                                                title = null
                                            }
                                        );

                }
                else
                {

                    // Online, the item fails with a retry icon. Its message joins the generic
                    // failure text with the manager's own message.
                    ViewFactory.TasksView.FinishTaskViewItem(
                                                new TasksData()
                                                {
                                                    type = TaskTypeID.TasksType.Video,
                                                    id = e.taskId.ToString(),
                                                    status = TaskTypeID.TasksStatus.Failed,
                                                    state = Resources.Task_Failed,
                                                    title = mImportManager.GetImportTaskTitle(e.taskId),
                                                    isShowRetryIcon = true,
                                                    isShowCancelIcon = true,
                                                    message = ResourcesVideo.Video_Failed + " " + e.message,
                                                    percentage = null,
                                                    speed = null
                                                }
                                            );
                    ProcessResponse(Response.CreateNormalResponse("importerror", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
                }
            }
            else if (e.state == ImportTaskState.STOPPED)
            {
                // STOPPED only sends stoptasksuccess; the task list item keeps whatever it showed
                // before.
                ProcessResponse(Response.CreateNormalResponse("stoptasksuccess", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
                LogEx.TRACE("[Video]", "Stop ImportTask: " + e.taskId);
            }
            else if (e.state == ImportTaskState.REMOVED)
            {
            }
            else if (e.state == ImportTaskState.MERGING || e.state == ImportTaskState.MERGED)
            {
                // Merging hides the cancel icon, shows the manager's message, and sends no
                // response. Progress is rounded to a whole percent, so 42.6 shows as 43 and "43%".
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = false,
                                                message = e.message,
                                                percentage = Math.Round(e.progress, 0).ToString(),
                                                state = Math.Round(e.progress, 0).ToString() + "%", 
                                            }
                                        );
            }
            else if (e.state == ImportTaskState.TRANSFERING)
            {
                // Transfer to the device also hides the cancel icon, and it reports progress to
                // the callback as well as to the list.
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = false,
                                                message = Resources.Task_to_Import,
                                                percentage = Math.Round(e.progress, 0).ToString(),
                                                state = Math.Round(e.progress, 0).ToString() + "%", 
                                            }
                                        );
                ProcessResponse(Response.CreateNormalResponse("showprogress", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.CONVERTED)
            {
                // With conversion done, the item shows as queuing for transfer with no percent.
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = false,
                                                message = Resources.Task_to_Import,
                                                state = Resources.Task_Queuing,
                                                percentage = null
                                            }
                                        );
                //更新"正在下载"列表项目和速度
                ProcessResponse(Response.CreateNormalResponse("showprogress", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.DOWNLOADING || e.state == ImportTaskState.DOWNLOADED)
            {
                // Speed is shown only when it rounds to a nonzero KB/s. A speed of 400 rounds to 0
                // and shows nothing, while 3072 shows "3KB/s".
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = true,
                                                message = Resources.Task_Download,
                                                percentage = Math.Round(e.progress, 0).ToString(),
                                                state = Math.Round(e.progress, 0).ToString() + "%", 
                                                speed = Math.Round(e.speed / 1024, 0).ToString() == "0" ? null : Math.Round(e.speed / 1024, 0) + "KB/s"
                                            }
                                        );
                //更新"正在下载"列表项目和速度
                ProcessResponse(Response.CreateNormalResponse("showprogress", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
            }
            else if (e.state == ImportTaskState.CONVERTING)
            {
                // Conversion keeps the cancel icon and shows both percent and speed, the same way
                // as downloading.
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = true,
                                                message = ResourcesVideo.Video_Converting,
                                                percentage = Math.Round(e.progress, 0).ToString(),
                                                state = Math.Round(e.progress, 0).ToString() + "%",
                                                speed = Math.Round(e.speed / 1024, 0).ToString() == "0" ? null : Math.Round(e.speed / 1024, 0) + "KB/s"
                                            }
                                        );
                ProcessResponse(Response.CreateNormalResponse("showprogress", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));                
            }
            else
            {
                // Any state not matched above, NEW among them, shows the manager's message with
                // its percent and speed.
                ViewFactory.TasksView.UpdateTaskViewItem(
                                            new TasksData()
                                            {
                                                type = TaskTypeID.TasksType.Video,
                                                id = e.taskId.ToString(),
                                                status = TaskTypeID.TasksStatus.Success,
                                                title = mImportManager.GetImportTaskTitle(e.taskId),
                                                isShowCancelIcon = true,
                                                message = e.message,
                                                percentage = Math.Round(e.progress, 0).ToString(),
                                                state = Math.Round(e.progress, 0).ToString() + "%", 
                                                speed = Math.Round(e.speed / 1024, 0).ToString() == "0" ? null : Math.Round(e.speed / 1024, 0) + "KB/s"
                                            }
                                        );

                //定时更新进度
                ProcessResponse(Response.CreateNormalResponse("showprogress", new Progress(e.taskId.ToString(), Math.Round(e.progress, 1), e.message, Math.Round(e.speed / 1024, 1))));
            }
        }

        /// <summary>
        /// Every response leaves through here. With no callback set, the response is dropped.
        /// </summary>
        private void ProcessResponse(Response response)
        {
            if (ProcessResponseCallback!=null)
            {
                ProcessResponseCallback.Invoke(response);
            }
        }

        private void DelayShowViedo() {
            if (DelayShowFunction != null)
            { 
                DelayShowFunction.Invoke();
            }
        }

        /// <summary>
        /// Starts analysis of a web link from JSON carrying its url. A link the analyzer already
        /// knows is ignored with no response. A positive tid adds an analyzing item to the list,
        /// while a tid of zero or less adds nothing and sends nothing. Bad JSON, or an exception
        /// from the analyzer, sends an addinternettask error.
        /// </summary>
        private void AddInternetTask(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    InternetTask internetTask = JsonConvert.DeserializeObject<InternetTask>(json);
                    if (mAnalyzeManager.CheckUrlExist(internetTask.url))
                    {
                        return;
                    }

                    internetTask.state = TaskState.NEW;
                    // With autoStart true, analysis begins at once, and its result arrives later
                    // in AnalyzeStateChanged.
                    int tid = mAnalyzeManager.AddTask(internetTask.url, autoStart: true);
                    if (tid > 0)
                    {
                        ViewFactory.TasksView.UpdateTaskViewItem(
                                                    new TasksData()
                                                    {
                                                        type = TaskTypeID.TasksType.Video,
                                                        id = tid.ToString(),
                                                        status = TaskTypeID.TasksStatus.Success,
                                                        title = internetTask.url,
                                                        state = "0%",
                                                        message = ResourcesVideo.Video_Add_Task_Analyzing,
                                                        percentage = null,
                                                        isShowCancelIcon = true,
                                                        speed = null
                                                    }
                                                );
                    }
                }
                catch (Exception e)
                {
                    LogEx.WARN("[Video]", "AddInternetTask Failed : " + json);
                    LogEx.WARN("[Video]", "AddInternetTask Exception : " + e.Message);
                    ProcessResponse(Response.CreateErrorResponse("addinternettask", ResourcesVideo.Video_Add_Task_Failed));//"添加网络视频失败"
                }

            }
        }

        /// <summary>
        /// Resubmits a serialized ImportTask, as kept in offline content, with its state reset to
        /// NEW before it goes to the import manager.
        /// </summary>
        private void AddOfflineInternetTask(string json)
        {
            ImportTask importTask = JsonConvert.DeserializeObject<ImportTask>(json);
            importTask.state = ImportTaskState.NEW;
            AddInternetTask(importTask);
            
        }

        /// <summary>
        /// Registers an import task built from an analysis result or offline content, then starts
        /// it. On entry, the task's tid is the id of the item already in the list. It is replaced
        /// with the import manager's id, and if the two differ the old item is removed so the new
        /// one takes its place. Results of -1 and -2 are not started.
        /// </summary>
        private void AddInternetTask(ImportTask task)
        {
            if (string.IsNullOrEmpty(task.fileName))
            {
                // A task without a name gets a generated one.
                task.fileName = VideoNameHelper.GetNewName();
            }

            InternetTask internetTask = new InternetTask();

            //移动离线任务前，暂时记录原id
            int lastID = task.tid;

            // autoStart is false so that the start goes through StartTask below, which produces
            // the list item and the starttask response the same way as a start by the user.
            task.tid = mImportManager.AddTask(task, autoStart: false);
            internetTask.tid = task.tid;
            internetTask.title = task.fileName;
            internetTask.state = TaskState.NEW;
            bool shouldStart = false;
            // -1 and -2 are the rejection codes also handled in AddLocalTaskCore, where -2 marks a
            // duplicate. Neither one is started.
            if (internetTask.tid != -1 && internetTask.tid != -2)
            {
                shouldStart = true;
            }
            if (lastID != task.tid)
            {
                ViewFactory.TasksView.RemoveTaskViewItem(
                                    new TasksData()
                                    {
                                        type = TaskTypeID.TasksType.Video,
                                        id = lastID.ToString(),
                                        status = TaskTypeID.TasksStatus.Success
                                    }
                                );
            }
            if (shouldStart)
            {
                // internetTask carries state NEW, so StartTask's check for a task already started
                // lets it through.
                StartTask(internetTask);
            }
        }

        /// <summary>
        /// Passes the JSON unchanged to the callback under the same action name, and does nothing
        /// else.
        /// </summary>
        private void AddOutsideInternetTask(string json)
        {
            //把取回的东西传到外网视频那边去，在那边处理。
            ProcessResponse(Response.CreateNormalResponse("addoutsideinternettask", json));
        }

        /// <summary>
        /// Opens a multi-file picker at the folder of the last file used. It falls back to the
        /// user's documents folder when no path is stored or that folder no longer exists.
        /// </summary>
        private void AddFile()
        {
            var initDir = UserSettings.GetKeyValue(UserSettings.Type.Video_FilePath);
            // The stored value is a file path, so it is the file's directory that must exist.
            if (string.IsNullOrEmpty(initDir) || !Directory.Exists(Path.GetDirectoryName(initDir)))
            {
                initDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            // The chosen files come back in AddFileCallback.
            FENVILIADialog.SelectMultiFiles("Video|*.mp4;*.3gp;*.flv;*.rmvb;*.wmv;*.avi;", initDir, AddFileCallback);
        }

        /// <summary>
        /// Unlike the folder scan, each added file gets its own addlocaltask response with a
        /// one-item list, and SetLocalPath receives the file's folder. Duplicates and the plain
        /// failure are reported after the loop, the same way as for folders. Any exception goes to
        /// the global handler instead of producing a response.
        /// </summary>
        private void AddFileCallback(bool isSuccess, string[] filenames, string filename)
        {
            try
            {
                var isAddTask = false;
                if (filenames != null && filenames.Length > 0)
                {
                    // Remembers the path returned by the dialog for the next AddFile.
                    UserSettings.SetKeyValue(UserSettings.Type.Video_FilePath, filename);
                    long repeatedTaskCount = 0;

                    foreach (var file in filenames)
                    {
                        bool isExist = false;
                        var task = AddLocalTaskCore(file, ref isExist);

                        if (task != null)
                        {
                            isAddTask = true;
                            if (this.SetLocalPath != null)
                            {
                                this.SetLocalPath.Invoke(Path.GetDirectoryName(file));
                            }
                            var list = new List<LocalTask> { task };
                            ProcessResponse(Response.CreateNormalResponse("addlocaltask", list));
                        }
                        else if (isExist)
                        {
                            repeatedTaskCount++;
                        }
                    }
                    if (repeatedTaskCount > 0)
                    {
                        string repeatedTaskString = string.Format(ResourcesVideo.Video_Add_File_Exist_Format, repeatedTaskCount);
                        ProcessResponse(Response.CreateErrorResponse("addlocaltask", repeatedTaskString));
                    }
                    else if (!isAddTask)
                    {
                        ProcessResponse(Response.CreateErrorResponse("addlocaltask", ResourcesVideo.Video_Add_File_Failed));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Same fallback as AddFile, but the stored value is the folder itself, so the existence
        /// check falls on that folder's parent directory.
        /// </summary>
        private void AddFolder()
        {
            var initDir = UserSettings.GetKeyValue(UserSettings.Type.Video_FolderPath);
            if (string.IsNullOrEmpty(initDir) || !Directory.Exists(Path.GetDirectoryName(initDir)))
            {
                initDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            FENVILIADialog.SelectFolder(initDir, null, AddFolderCallback);
        }

        /// <summary>
        /// The folder scan runs on a worker so this callback returns at once. An empty path ends
        /// here with no response.
        /// </summary>
        private void AddFolderCallback(bool isSuccess, string path, object argv)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // 当文件较多时，添加过程需要花费较长时间，所以需要使用线程
            //放在循环外先让界面出"添加"菜单
            ProcessResponse(Response.CreateNormalResponse("showaddinghint", "{}"));
            // An earlier folder add that is still running keeps its worker; this one gets its own.
            BackgroundWorker worker = mBgWorker;
            // RunWorkerAsync throws on a worker that is still busy, which is why a second one is
            // needed. The new worker is not kept, and mBgWorker remains the default.
            if (worker.IsBusy)
            {
                worker = new BackgroundWorker();
                worker.DoWork += this.BgworkerDoWork;
                worker.RunWorkerCompleted += this.BgworkerCompleted;
            }
            worker.RunWorkerAsync(path);
        }

        /// <summary>
        /// Registers one local file with the import manager and builds the LocalTask the UI shows.
        /// It returns null for an unsupported extension or a rejected add, and sets isExist only
        /// when the add is rejected as a duplicate (-2). The chosen state tells the manager which
        /// stage the file starts from.
        /// </summary>
        private LocalTask AddLocalTaskCore(string file, ref bool isExist)
        {
            isExist = false;
            var fileInfo = new FileInfo(file);
            var importTask = new ImportTask();
            // Read once for each file. Only a match with Video_NoTran changes which branch a
            // convertible file takes.
            var tranSet = UserSettings.GetKeyValue(UserSettings.Type.Video_ConvertFormat);
            // MP4 and 3GP files, or any convertible format when the user setting turns conversion
            // off, skip conversion and enter at CONVERTED so they go straight to transfer.
            // Convertible formats enter at MERGED and are converted first. Any other extension
            // gives null with isExist still false, which counts as a plain failure.
            bool isConvertible = fileInfo.Extension.ToLower() == ResourcesVideo.Video_FLV || fileInfo.Extension.ToLower() == ResourcesVideo.Video_RMVB ||
                    fileInfo.Extension.ToLower() == ResourcesVideo.Video_AVI || fileInfo.Extension.ToLower() == ResourcesVideo.Video_WMV;
            if (fileInfo.Extension.ToLower() == ResourcesVideo.Video_MP4 || fileInfo.Extension.ToLower() == ResourcesVideo.Video_M3GP || (isConvertible && ResourcesVideo.Video_NoTran.Equals(tranSet)))
            {
                //直接转移
                importTask.state = ImportTaskState.CONVERTED;
                importTask.fileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                importTask.localConvertedFilePath = fileInfo.FullName;
            }
            else if (isConvertible)
            {
                //进行格式转换转换
                importTask.state = ImportTaskState.MERGED;
                importTask.fileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                importTask.localMergedFilePath = fileInfo.FullName;
            }
            else
            {
                return null;
            }

            // With autoStart false the file is only registered. Starting it takes a later
            // starttask request.
            int tid = mImportManager.AddTask(importTask, autoStart: false);

            // -1 is a plain failure and -2 a file the manager already has; callers count only the
            // second as repeated.
            if (tid == -1)
            {
                return null;
            }
            else if (tid == -2) 
            {
                isExist = true;
                return null;
            }

            #region 填充视频信息

            var video = new LocalVideoInfo();
            video.display_name = Path.GetFileName(fileInfo.FullName);
            video.path = fileInfo.FullName;
            // The format is the extension without its dot, so "clip.mp4" gives "mp4".
            video.format = Path.GetExtension(fileInfo.FullName).Substring(1);
            video.size = fileInfo.Length.ToString();
            // Size is kept both as the raw byte count and as a readable size string.
            video.sizeString = CoreUtils.Common.TypeConvert.SetBytesSizetoSizeString(fileInfo.Length);
            video.title = importTask.fileName;

            //填写视频信息
            video.duration = VideoManager.RetrieveDuration(video.path);
            // The duration arrives as milliseconds in a string, so 3725000 becomes 01:02:05. When
            // no duration comes back, durationString is left unset.
            if (!string.IsNullOrEmpty(video.duration))
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(double.Parse(video.duration));
                video.durationString = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            }
            #endregion
            //Add local msg
            return new LocalTask() { tid = tid, title = video.title, video = video, state = TaskState.NEW };
        }

        //编辑任务名称
        private void UpdateTask(string json)
        {
            // Renames a task from JSON holding tid and title. The import manager decides whether
            // it succeeds, and the response echoes the task either way. Bad JSON sends an error
            // that does not include the task.
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    var task = JsonConvert.DeserializeObject<Task>(json);
                    var result = mImportManager.UpdateTask(task.tid, task.title);
                    if (result)
                    {
                        ProcessResponse(Response.CreateNormalResponse("updatetask", task));
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("updatetask", ResourcesVideo.Video_Update_Task_Failed, task));//"更新任务失败"
                    }
                }
                catch
                {
                    ProcessResponse(Response.CreateErrorResponse("updatetask", ResourcesVideo.Video_Update_Task_Failed));//"更新任务失败"
                }
            }
        }

        private void StartTask(string json)
        {
            // Empty JSON does nothing. Otherwise the JSON holds tid, state and title, and the
            // state is what StartTask checks.
            if (!string.IsNullOrEmpty(json))
            {
                var task = JsonConvert.DeserializeObject<Task>(json);
                StartTask(task);
            }
        }

        /// <summary>
        /// An offline id is restarted by resubmitting its content. Any other task is started only
        /// when the state in the request is neither IMPORTING nor SUCCESS; the manager's state is
        /// not consulted for this. On success the item shows as queuing and carries the serialized
        /// import task, so it can be rebuilt later. On failure or exception the task comes back
        /// with state ERROR.
        /// </summary>
        private void StartTask(Task task)
        {
            try
            {
                // Offline ids are made by this provider, so they are routed away before any call
                // to the import manager.
                if (id2OfflineTask.ContainsKey(task.tid))
                {
                    RestartOfflineTask(task.tid);
                }
                else
                {
                    if (task.state != TaskState.IMPORTING && task.state != TaskState.SUCCESS)//判断是否已经开始了
                    {
                        var result = mImportManager.StartTask(task.tid);
                        if (result)
                        {
                            var importTask = mImportManager.GetImportTask(task.tid);
                            string message;
                            if (task.state == TaskState.ERROR)
                            {
                                message = Resources.Task_to_Import;
                            }
                            else
                            {
                                message = Resources.Task_Download;
                            }
                            // For an import in TRANSFER_ERROR the list is not touched, yet the
                            // response below still reports starttask success.
                            if (importTask.state != ImportTaskState.TRANSFER_ERROR)
                            {
                                // A url marks a web import, so its content is typed Network and
                                // ProcessOfflineTask can resubmit it. Local imports are typed
                                // Local, which ProcessOfflineTask does not act on.
                                if (importTask.url != null)
                                {
                                    ViewFactory.TasksView.UpdateTaskViewItem(
                                                            new TasksData()
                                                            {
                                                                type = TaskTypeID.TasksType.Video,
                                                                id = task.tid.ToString(),
                                                                status = TaskTypeID.TasksStatus.Success,
                                                                title = task.title,
                                                                message = message,
                                                                state = Resources.Task_Queuing, 
                                                                percentage = null,
                                                                isShowCancelIcon = true,
                                                                dataContent = new TaskContent() { 
                                                                    title = importTask.fileName, 
                                                                    path = JsonConvert.SerializeObject(importTask),//离线任务中的添加网路任务使用
                                                                    size = 0,
                                                                    type = TaskContent.Type.Network
                                                                },
                                                                speed = null
                                                            }
                                                        );
                                }
                                else
                                {
                                    ViewFactory.TasksView.UpdateTaskViewItem(
                                                            new TasksData()
                                                            {
                                                                type = TaskTypeID.TasksType.Video,
                                                                id = task.tid.ToString(),
                                                                status = TaskTypeID.TasksStatus.Success,
                                                                title = task.title,
                                                                message = Resources.Task_to_Import,
                                                                state = Resources.Task_Queuing, 
                                                                percentage = null,
                                                                isShowCancelIcon = true,
                                                                dataContent = new TaskContent() { 
                                                                    title = task.title, 
                                                                    path = JsonConvert.SerializeObject(importTask),//离线任务中的添加本地任务使用
                                                                    size = 0,
                                                                    type = TaskContent.Type.Local
                                                                },
                                                                speed = null
                                                            }
                                                        );
                                }
                            }
                            // The state is set before the response goes out, so the UI receives
                            // IMPORTING.
                            task.state = TaskState.IMPORTING;
                            ProcessResponse(Response.CreateNormalResponse("starttask", task));
                        }
                        else
                        {
                            task.state = TaskState.ERROR;
                            ProcessResponse(Response.CreateErrorResponse("starttask", ResourcesVideo.Video_Start_Task_Failed, task));//"开始任务失败"
                        }
                    }
                }
            }
            catch (Exception)
            {
                task.state = TaskState.ERROR;
                ProcessResponse(Response.CreateErrorResponse("starttask", ResourcesVideo.Video_Start_Task_Failed, task));//"开始任务失败"
            }
        }

        /// <summary>
        /// Takes the stored content out of the map and drops its paused item before resubmitting,
        /// so this id no longer routes here. The resubmitted task then shows up under the id the
        /// import manager gives it.
        /// </summary>
        private void RestartOfflineTask(int tid)
        {
            var taskContent = id2OfflineTask[tid];
            id2OfflineTask.Remove(tid);
            ViewFactory.TasksView.RemoveTaskViewItem(
                                        new TasksData()
                                        {
                                            type = TaskTypeID.TasksType.Video,
                                            id = tid.ToString(),
                                            status = TaskTypeID.TasksStatus.Success
                                        }
                                    );
            if (taskContent.type == TaskContent.Type.None)
            {
                return;
            }
            else if (taskContent.type == TaskContent.Type.Network)
            {
                string taskContentString = taskContent.path;
                if (!string.IsNullOrEmpty(taskContentString))
                {
                    ProcessRequest("addofflineinternettask", taskContentString);
                }
            }
        }

        /// <summary>
        /// Asks the manager to stop the task and answers at once with state STOP. A STOPPED event
        /// from the manager, if one is raised, sends stoptasksuccess separately through
        /// ImportStateChanged.
        /// </summary>
        private void StopTask(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    var task = JsonConvert.DeserializeObject<Task>(json);
                    mImportManager.StopTask(task.tid);

                    task.state = TaskState.STOP;
                    ProcessResponse(Response.CreateNormalResponse("stoptask", task));
                }
                catch
                {
                    ProcessResponse(Response.CreateErrorResponse("stoptask", ResourcesVideo.Video_Stop_Task_Failed));//"暂停任务失败"
                }
            }
        }

        private void StopAllTask()
        {
        }

        /// <summary>
        /// Removes a task by tid from both managers, because the id may belong to an analysis or to
        /// an import. An offline id only leaves the map and the list, and gets no removetask
        /// response. Other ids get a response and lose their list item.
        /// </summary>
        private void RemoveTask(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    var task = JsonConvert.DeserializeObject<Task>(json);
                    mAnalyzeManager.RemoveTask(task.tid, true); 
                    mImportManager.RemoveTask(task.tid);

                    if (id2OfflineTask.ContainsKey(task.tid))
                    {
                        RemoveOfflineTask(task.tid);
                    }
                    else
                    {
                        ProcessResponse(Response.CreateNormalResponse("removetask", task));

                        ViewFactory.TasksView.RemoveTaskViewItem(
                                        new TasksData() { type = TaskTypeID.TasksType.Video, id = task.tid.ToString(), status = TaskTypeID.TasksStatus.Success }
                                    );
                    }
                }
                catch
                {
                    ProcessResponse(Response.CreateErrorResponse("removetask", ResourcesVideo.Video_Delete_Task_Failed));//"删除任务失败"
                }
            }
        }

        /// <summary>
        /// "removealltask": the analyzer and the import manager drop every task, and the offline
        /// tasks leave the map and the task list.
        /// </summary>
        private void RemoveAllTask()
        {
            mAnalyzeManager.RemoveAll();
            mImportManager.RemoveAll();
            // The keys are copied first because RemoveOfflineTask changes the dictionary, which
            // would break a live enumeration.
            foreach (int tid in new List<int>(id2OfflineTask.Keys))
            {
                RemoveOfflineTask(tid);
            }
            ProcessResponse(Response.CreateNormalResponse("removealltask", null));
        }

        /// <summary>
        /// Used by both removal paths. It touches only the map and the list, never the managers.
        /// </summary>
        private void RemoveOfflineTask(int tid)
        {
            id2OfflineTask.Remove(tid);
            ViewFactory.TasksView.RemoveTaskViewItem(
                                        new TasksData() { type = TaskTypeID.TasksType.Video, id = tid.ToString(), status = TaskTypeID.TasksStatus.Success }
                                    );
        }

        private void Exit()
        {
            // Both managers are told to exit, analyzer first; the offline map is left as it is.
            mAnalyzeManager.Exit();
            mImportManager.Exit();
        }
        #endregion
    }
}
