/*
 * Keeps the list of import and transfer tasks behind the task-manager web page and links the page
 * to the components that own each task type. Task owners push task state in through AddTask,
 * CompleteTask and DeleteTask (or their alias and static forwarders). Each change updates
 * mTaskList, sends a summary to the status view and sends a JSON response to the page, which is
 * buffered until the page is ready. Page actions arrive in ProcessRequest and are routed by task
 * type to the music, video, app-install, ebook or photo managers. Two cache files hold unfinished
 * and finished tasks: they are read in the constructor, replayed in RetrieveData, and rewritten
 * every ten seconds by a timer and once more by Quit. mTaskList serves as its own lock because the
 * timer runs on another thread.
 */
using DALMEVIA.PCSuit.Cache;
using AppInstallation;
namespace DALMEVIA.PCSuit.View.TaskViewer
{
    using CoreUtils.Common;
    using DALMEVIA.PCSuit;
    using DALMEVIA.PCSuit.Model;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Timers;
    using System.Windows.Forms;
    using DALMEVIA.PCSuit.Network;
    using DALMEVIA.PCSuit.View.Video;
    using Newtonsoft.Json;
    using EBookBridging;
    using FirstTaskWrapping;
    using MusicBridging;
    using MusicImport.Ids;
    using MusicImport.Models;
    using NewTaskWrapping;
    using PhotoBridging;
    using TaskRequests;
    using TaskSummaries;
    using Tasks;
    using VideoBridging;
    using Timer = System.Timers.Timer;
    using LogEx = CoreUtils.Common.LogEx;
    using TaskRequest = TaskRequests.TaskRequest;

    /// <summary>
    /// A web view for the task page. Tasks are identified throughout by the numeric task type
    /// followed by the id string, so type 3 with id "17" gives the key "317". Only the first entry
    /// with a matching key is ever read, updated or removed.
    /// </summary>
    public class TasksView : WebView
    {
        /// <summary>
        /// Base id for finished tasks restored from the cache file. It keeps them apart from the
        /// small ids given to restored unfinished tasks and from ids owned by the handlers.
        /// CancelTask and CacheTaskListLoad both use it.
        /// </summary>
        private const int HISTORYSUCCESSSTARTID = 0xf4240;
        /// <summary>
        /// The single receiver for messages to the main form. It is null until SetEventHandler runs
        /// and again after Quit, and ProcessResponse logs and drops responses while it is null and
        /// the page is ready.
        /// </summary>
        private event MessageEventHandler EventHandler;
        /// <summary>
        /// Live tasks, newest first, because new entries are inserted at index 0. Its methods lock
        /// on the list object itself. Quit sets it to null, and the public counters return 0 after
        /// that.
        /// </summary>
        private List<TasksData> mTaskList;
        /// <summary>
        /// Unfinished tasks read from ProcessingTasks.cache and renumbered 0, 1, 2 and so on. They
        /// are only handed back to their owners in NotifyCachedNotSuccessTasks and are not added to
        /// mTaskList here. The list stays null when the file is missing or cannot be read.
        /// </summary>
        private List<TasksData> mNotSuccessTaskList;
        /// <summary>
        /// Finished-task history read from FinishedTasks.cache, with ids starting at
        /// HISTORYSUCCESSSTARTID. SaveTaskCache writes it back each time together with tasks that
        /// have finished since. It stays null when the file is absent.
        /// </summary>
        private List<TasksData> mSuccessTaskList;
        /// <summary>
        /// Responses produced while the page was not ready. RetrieveData drains them in arrival
        /// order.
        /// </summary>
        private List<Response> mPageNotReadyResponseList;
        private string mNotSuccessCachePath;
        private string mSuccessCachePath;
        /// <summary>
        /// Set only by Quit and read by the timer callback on another thread, hence volatile. Once
        /// it is true, the add, complete, delete, request and response paths all return at once.
        /// </summary>
        private volatile bool isExited = false;
        private Timer mTimer;

        /// <summary>
        /// Counts live tasks that have not finished successfully: an entry counts when it has no
        /// content or its content lacks isSuccessFinished. Null entries are skipped. The value is 0
        /// before any task is added and after Quit.
        /// </summary>
        public int TaskCount
        {
            get
            {
                if (this.mTaskList == null)
                {
                    return 0;
                }
                int count = 0;
                lock (this.mTaskList)
                {
                    foreach (TasksData data in this.mTaskList)
                    {
                        if ((data != null) && ((data.dataContent == null) || !data.dataContent.isSuccessFinished))
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// The cache paths must be set before CacheTaskListLoad reads them. The load runs before
        /// the timer starts so that the history is in place before the first save; SaveTaskCache
        /// deletes the finished cache when it has nothing to write.
        /// </summary>
        public TasksView(Panel panel, MainForm.MessageHandler handler, MainForm.JSExternalCall jsExternalCall, string Name) : base(panel, handler, jsExternalCall, Name)
        {
            this.mPageNotReadyResponseList = new List<Response>();
            this.mTaskList = new List<TasksData>();
            try
            {
                this.mNotSuccessCachePath = Path.Combine(Config.GetExternalCachePath(), "ProcessingTasks.cache");
                this.mSuccessCachePath = Path.Combine(Config.GetExternalCachePath(), "FinishedTasks.cache");
                this.CacheTaskListLoad();
                // Fires every 10,000 ms and repeats because AutoReset is true. With no
                // synchronizing object set, System.Timers.Timer raises Elapsed on a thread-pool
                // thread, so DoCacheTask runs alongside UI-thread calls.
                this.mTimer = new Timer(10000.0);
                this.mTimer.Elapsed += new ElapsedEventHandler(this.DoCacheTask);
                this.mTimer.AutoReset = true;
                this.mTimer.Enabled = true;
            }
            catch (Exception exception)
            {
                // If the path lookup or the load throws, the timer is never created. RetrieveData
                // checks mTimer for null for that reason.
                GlobalException.GetInstance().Handle(exception);
            }
        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Clearing the event before adding leaves exactly one subscriber, so calling this
            // again replaces the earlier handler instead of stacking a second one.
            this.EventHandler = null;
            this.EventHandler += handler;
        }

        /// <summary>
        /// Replays restored state in a fixed order: finished history first, then unfinished tasks
        /// handed back to their owners, then responses buffered while the page was loading.
        /// </summary>
        public override void RetrieveData()
        {
            // Each restored finished task goes through CompleteTask. When no live entry has the
            // same key, UpdateProgress changes nothing, so the main effect is a showprogress
            // response for each one.
            this.NotifyCachedSuccessTasks();
            this.NotifyCachedNotSuccessTasks();
            List<Response> list = null;
            lock (this.mPageNotReadyResponseList)
            {
                if ((this.mPageNotReadyResponseList != null) && (this.mPageNotReadyResponseList.Count > 0))
                {
                    // The buffered responses are copied out and the buffer is cleared under the
                    // lock, and then processed outside it. If the page is still not ready,
                    // ProcessResponse appends to the same buffer, which would break enumeration of
                    // the list being read.
                    list = new List<Response>();
                    list.AddRange(this.mPageNotReadyResponseList);
                    this.mPageNotReadyResponseList.Clear();
                }
            }
            if (list != null)
            {
                foreach (Response response in list)
                {
                    this.ProcessResponse(response);
                }
            }
            if (this.mTimer != null)
            {
                // Starting a timer that is already running leaves it running; this call re-enables
                // it if it had been stopped.
                this.mTimer.Start();
            }
        }

        public void LoadTotalBandwidth()
        {
            // Passing null makes GetFirstTaskInfo report the first downloading or queued task
            // exactly as it is stored in the list.
            this.NotifyTasksStatusViewUpdate(this.GetFirstTaskInfo(null));
        }

        /// <summary>
        /// Makes two passes over the live list. The first decides whether any software-type task is
        /// still pending, which may show the auto-transfer tip. The second runs only when the
        /// auto-start setting is exactly "True" (the result of true.ToString()), and asks each
        /// pending software task's owner to resume it.
        /// </summary>
        public void Start()
        {
            try
            {
                bool hasPendingSoftwareTask = false;
                foreach (TasksData data in this.mTaskList)
                {
                    if (((data != null) && (data.dataContent != null)) && (data.dataContent.type == TaskContent.Type.TaskContent_software))
                    {
                        // A task counts as pending when either its content is not flagged finished
                        // or its status is not SUCCESS; one of the two is enough.
                        if (!data.dataContent.isSuccessFinished || (data.status != TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS))
                        {
                            hasPendingSoftwareTask = true;
                            break;
                        }
                    }
                }
                if (hasPendingSoftwareTask)
                {
                    string keyValue = UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStartTransferConnected_Notify);
                    // The tip is shown only while the tip setting is empty. ShowDialog
                    // blocks this call until the box is closed.
                    if (string.IsNullOrEmpty(keyValue))
                    {
                        AutoTransferBox box = new AutoTransferBox
                        {
                            TopMost = true
                        };
                        box.BringToFront();
                        box.ShowDialog();
                    }
                }
                string autoTransferSetting = UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStartTransferConnected);
                if ((autoTransferSetting == true.ToString()) && (this.mTaskList != null))
                {
                    foreach (TasksData task in this.mTaskList)
                    {
                        if (((task != null) && (task.dataContent != null)) && (task.dataContent.type == TaskContent.Type.TaskContent_software))
                        {
                            if (!task.dataContent.isSuccessFinished || (task.status != TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS))
                            {
                                // Task types without a case here are left untouched.
                                switch (task.type)
                                {
                                    case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK:
                                    case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED:
                                    case TaskTypeID.TasksType.TASKS_TYPE_BACKUP_PRE2_4:
                                        AppInstallCoordinator.GetInstance().ResumeTask(task.type, task.id);
                                        break;

                                    case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK:
                                        {
                                            SongItem song = new SongItem();
                                            // TryParse writes 0 when the id is not a number, and
                                            // the check below then skips the dispatch, so a
                                            // non-numeric music id is passed over without an
                                            // exception.
                                            long.TryParse(task.id, out song.id);
                                            if (song.id != 0L)
                                            {
                                                MusicImportManager.GetInstance().DispatchLocalImportAction("music_taskview_local_retry", JsonConvert.SerializeObject(song));
                                            }
                                            break;
                                        }
                                    case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL:
                                        {
                                            SongItem song = new SongItem();
                                            long.TryParse(task.id, out song.id);
                                            if (song.id != 0L)
                                            {
                                                MusicImportManager.GetInstance().DispatchInternetImportAction("music_taskview_internet_retry", JsonConvert.SerializeObject(song));
                                            }
                                            break;
                                        }
                                    case TaskTypeID.TasksType.TASKS_TYPE_VIDEO:
                                        {
                                            // Convert.ToInt32 throws on a non-numeric id. The
                                            // outer catch then ends the whole loop, so no later
                                            // task in the list is resumed. The video command
                                            // carries state STOP here, while RetryTask and
                                            // StartTask send ERROR.
                                            TaskBase local_retry = new TaskBase
                                            {
                                                TaskId = Convert.ToInt32(task.id),
                                                state = TaskState.STOP
                                            };
                                            VideoImportController.GetInstance().HandleCommand("starttask", JsonConvert.SerializeObject(local_retry));
                                            break;
                                        }
                                    case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK:
                                    case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL:
                                        ImportManager2.GetInstance().ResumeTaskFromText(task.id);
                                        break;

                                    // SINA picture tasks are resumed, while plain picture tasks
                                    // are started afresh.
                                    case TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA:
                                        PhotoImportManager.GetInstance().ResumeTask(Convert.ToInt32(task.id));
                                        break;

                                    case TaskTypeID.TasksType.TASKS_TYPE_PICTURE:
                                        PhotoImportManager.GetInstance().StartTask(Convert.ToInt32(task.id));
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged; the method reports nothing to the caller or the page.
                LogEx.EXCEPT("[General]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the timer thread. After Quit it stops the timer instead of saving: Quit has
        /// already saved and then set mTaskList to null, and a save with a null list would delete
        /// the unfinished-task cache that Quit just wrote.
        /// </summary>
        private void DoCacheTask(object sender, ElapsedEventArgs e)
        {
            if (this.isExited && (this.mTimer != null))
            {
                this.mTimer.Stop();
            }
            else
            {
                this.SaveTaskCache();
            }
        }

        /// <summary>
        /// Left empty; task data reaches the page through ProcessResponse instead.
        /// </summary>
        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            try
            {
                // The page path is relative to the web root of the base view and uses a Windows
                // separator.
                this.mBrowser.Url = new Uri(Path.Combine(this.mWebpath, @"Task\tasks.html"));
                // DateTime ticks are 100-nanosecond units, so dividing by 10,000 logs
                // milliseconds.
                LogEx.TRACE("[Views]", "Load: #tasks.html #" + (DateTime.Now.Ticks / 10000L));
                this.mBrowser.AutoScroll = false;
                this.mBrowser.Show();
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
            }
        }

        /// <summary>
        /// If one restored entry throws, the rest are skipped and the error is only traced.
        /// </summary>
        private void NotifyCachedSuccessTasks()
        {
            try
            {
                if (this.mSuccessTaskList != null)
                {
                    foreach (TasksData data in this.mSuccessTaskList)
                    {
                        this.CompleteTask(data);
                    }
                }
            }
            catch (Exception exception)
            {
                LogEx.TRACE("[Views]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Hands each restored unfinished task back to the component that owns its type.
        /// Auto-resume is on unless the setting string equals "False" exactly; a missing or empty
        /// setting means resume. When auto-resume is off, the task shows a start icon so the user
        /// can start it. transferAtEnd follows auto-resume, except that software-content tasks
        /// always get false. For example, with the setting empty, a music task is passed true; with
        /// "False", a software task is passed false and shows the start icon.
        /// </summary>
        private void NotifyCachedNotSuccessTasks()
        {
            try
            {
                bool autoResume = true;
                string autoStartSetting = UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStartTaskStarted);
                if (autoStartSetting == false.ToString())
                {
                    autoResume = false;
                }
                if (this.mNotSuccessTaskList != null)
                {
                    foreach (TasksData data in this.mNotSuccessTaskList)
                    {
                        if (!autoResume)
                        {
                            data.isShowStartIcon = true;
                        }
                        bool transferAtEnd = autoResume;
                        if ((data.dataContent != null) && (data.dataContent.type == TaskContent.Type.TaskContent_software))
                        {
                            transferAtEnd = false;
                        }
                        // Wrapper and pre-2.4 backup tasks go to the app-install coordinator.
                        // Types that match no branch are kept in mNotSuccessTaskList but are
                        // handed to no owner.
                        if (((data.type == TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK) || (data.type == TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED)) || (data.type == TaskTypeID.TasksType.TASKS_TYPE_BACKUP_PRE2_4))
                        {
                            AppInstallCoordinator.GetInstance().HandleTaskStart(data.type, data.dataContent, transferAtEnd);
                        }
                        else if ((data.type == TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK) || (data.type == TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL))
                        {
                            ImportManager2.GetInstance().ResumeFromTaskData(data.type, data.dataContent, transferAtEnd);
                        }
                        else if ((data.type == TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK) || (data.type == TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL))
                        {
                            MusicImportManager.GetInstance().ProcessOfflineTask(data.type, data.dataContent, transferAtEnd);
                        }
                        else if (data.type == TaskTypeID.TasksType.TASKS_TYPE_VIDEO)
                        {
                            VideoImportController.GetInstance().OnTaskLoaded(data.type, data.dataContent, transferAtEnd);
                        }
                        else if ((data.type == TaskTypeID.TasksType.TASKS_TYPE_PICTURE) || (data.type == TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA))
                        {
                            PhotoImportManager.GetInstance().RestoreTask(data.type, data.dataContent, transferAtEnd);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogEx.ERROR("[Views]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Returns the index of the first entry whose type-and-id key matches, or -1. AddTask calls
        /// it while already holding the lock on mTaskList; Monitor locks are re-entrant, so taking
        /// the lock again here does not block.
        /// </summary>
        private int GetTaskIndex(TasksData data)
        {
            int index = -1;
            string key;
            lock (this.mTaskList)
            {
                key = ((int)data.type).ToString() + data.id.ToString();
                for (int i = 0; i < this.mTaskList.Count; i++)
                {
                    if ((((int)this.mTaskList[i].type).ToString() + this.mTaskList[i].id.ToString()) == key)
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Copies status and percentage onto the stored entry with the same key; if there is no
        /// match, nothing changes. A SUCCESS status also sets isSuccessFinished, creating content
        /// if the entry has none. That flag is what TaskCount and SaveTaskCache use to treat the
        /// task as finished. This method only ever sets the flag, but UpdateDataContent can replace
        /// the whole content object.
        /// </summary>
        private void UpdateProgress(TasksData data)
        {
            string id;
            lock (this.mTaskList)
            {
                id = ((int)data.type).ToString() + data.id.ToString();
                for (int i = 0; i < this.mTaskList.Count; i++)
                {
                    if ((((int)this.mTaskList[i].type).ToString() + this.mTaskList[i].id.ToString()) == id)
                    {
                        if (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS)
                        {
                            if (this.mTaskList[i].dataContent != null)
                            {
                                this.mTaskList[i].dataContent.isSuccessFinished = true;
                            }
                            else
                            {
                                this.mTaskList[i].dataContent = new TaskContent();
                                this.mTaskList[i].dataContent.isSuccessFinished = true;
                            }
                        }
                        this.mTaskList[i].percentage = data.percentage;
                        this.mTaskList[i].status = data.status;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the result of Clone on the incoming content, not the caller's object itself. The
        /// stored title is taken from the content's title when that title is set and differs.
        /// Incoming data with null content changes nothing.
        /// </summary>
        private void UpdateDataContent(TasksData data)
        {
            string id;
            lock (this.mTaskList)
            {
                id = ((int)data.type).ToString() + data.id.ToString();
                for (int i = 0; i < this.mTaskList.Count; i++)
                {
                    if (((((int)this.mTaskList[i].type).ToString() + this.mTaskList[i].id.ToString()) == id) && (data.dataContent != null))
                    {
                        this.mTaskList[i].dataContent = (TaskContent)data.dataContent.Clone();
                        if ((this.mTaskList[i].dataContent.title != null) && (this.mTaskList[i].title != this.mTaskList[i].dataContent.title))
                        {
                            this.mTaskList[i].title = this.mTaskList[i].dataContent.title;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first history entry with the given key. CancelTask uses it for ids at or
        /// above HISTORYSUCCESSSTARTID, which only restored finished tasks carry.
        /// </summary>
        private void RemoveTaskFromSuccess(TaskTypeID.TasksType type, string id)
        {
            string key;
            lock (this.mSuccessTaskList)
            {
                key = ((int)type).ToString() + id.ToString();
                for (int i = 0; i < this.mSuccessTaskList.Count; i++)
                {
                    if ((((int)this.mSuccessTaskList[i].type).ToString() + this.mSuccessTaskList[i].id.ToString()) == key)
                    {
                        this.mSuccessTaskList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index the entry had before removal, or -1 when there is no match. DeleteTask
        /// treats 0, the newest entry, as a special case.
        /// </summary>
        private int RemoveTaskFromList(TaskTypeID.TasksType type, string id)
        {
            int removedIndex = -1;
            string key;
            lock (this.mTaskList)
            {
                key = ((int)type).ToString() + id.ToString();
                for (int i = 0; i < this.mTaskList.Count; i++)
                {
                    if ((((int)this.mTaskList[i].type).ToString() + this.mTaskList[i].id.ToString()) == key)
                    {
                        this.mTaskList.RemoveAt(i);
                        removedIndex = i;
                        break;
                    }
                }
            }
            return removedIndex;
        }

        /// <summary>
        /// Uses the same rule as TaskCount, content null or not flagged finished, and gives the
        /// count shown in the status summary.
        /// </summary>
        private int GetNotSuccessTaskCountInTasksList()
        {
            int count = 0;
            lock (this.mTaskList)
            {
                foreach (TasksData data in this.mTaskList)
                {
                    if ((data.dataContent == null) || ((data.dataContent != null) && !data.dataContent.isSuccessFinished))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Counts live tasks plus restored history, for example 3 live and 5 history gives 8. After
        /// Quit it returns 0 even if history remains.
        /// </summary>
        public int GetAllTaskCount()
        {
            if (this.mTaskList != null)
            {
                return (this.mTaskList.Count + ((this.mSuccessTaskList == null) ? 0 : this.mSuccessTaskList.Count));
            }
            return 0;
        }

        /// <summary>
        /// A failed task gets the retry icon and a paused task gets the start icon. Any other
        /// status leaves the start and retry flags as the caller set them. The cancel icon is
        /// turned on in every case.
        /// </summary>
        private void ResetStatusIconStatus(ref TasksData data)
        {
            if (data != null)
            {
                if (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_FAILED)
                {
                    data.isShowRetryIcon = true;
                    data.isShowStartIcon = false;
                }
                else if (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_PAUSE)
                {
                    data.isShowStartIcon = true;
                    data.isShowRetryIcon = false;
                }
                data.isShowCancelIcon = true;
            }
        }

        /// <summary>
        /// Adds a task or refreshes an existing one, then updates everything that shows it. A new
        /// task is inserted at the front of the list and announced to the status view by title. For
        /// an existing task, only its status is copied into the stored entry; percentage is not,
        /// and a null incoming title is filled from the stored one. In both cases new content
        /// replaces the stored content. The summary, window size and a showprogress response then
        /// follow.
        /// </summary>
        internal void AddTask(TasksData data)
        {
            if (this.isExited)
            {
                return;
            }
            if (data != null)
            {
                // An empty list before this add makes the main form show the task window with the
                // argument "1".
                if (this.mTaskList.Count == 0)
                {
                    WebView.NotifyMainForm(this, this.EventHandler, "taskmanagerwindowshow", "1", null);
                }
                this.ResetStatusIconStatus(ref data);
                bool isNewTask = false;
                lock (this.mTaskList)
                {
                    int taskIndex = this.GetTaskIndex(data);
                    if (taskIndex == -1)
                    {
                        // Inserting at index 0 keeps the list newest first. GetFirstTaskInfo
                        // searches from the front, and DeleteTask's index-0 case relies on the
                        // same order.
                        this.mTaskList.Insert(0, data);
                        isNewTask = true;
                    }
                    else
                    {
                        this.mTaskList[taskIndex].status = data.status;
                        if (data.title == null)
                        {
                            data.title = this.mTaskList[taskIndex].title;
                        }
                    }
                }
                if (data.dataContent != null)
                {
                    // Runs after the lock is released; UpdateDataContent takes the lock on its
                    // own.
                    this.UpdateDataContent(data);
                }
                if (isNewTask)
                {
                    var json_cmd = new TaskTitleInfo { title = data.title };
                    if (ViewFactory.TasksStatusView != null)
                    {
                        ViewFactory.TasksStatusView.ProcessResponse(Response.CreateNormalResponse("shownewtask", json_cmd));
                    }
                }
                this.NotifyTasksStatusViewUpdate(this.GetFirstTaskInfo(data));
                this.CacheTaskList();
                // The page receives the incoming object, with the icon flags and title set by this
                // call, not the stored entry.
                this.ProcessResponse(Response.CreateNormalResponse("showprogress", data));
            }
        }

        /// <summary>
        /// Records progress or completion for a task already in the list. A SUCCESS status forces
        /// the percentage to "100" before UpdateProgress copies it onto the stored entry. An
        /// unknown key changes no entry, but the summary, resize and showprogress messages are
        /// still sent.
        /// </summary>
        internal void CompleteTask(TasksData data)
        {
            if (this.isExited)
            {
                return;
            }
            if (data != null)
            {
                if (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS)
                {
                    data.percentage = "100";
                }
                this.ResetStatusIconStatus(ref data);
                this.UpdateProgress(data);
                this.NotifyTasksStatusViewUpdate(this.GetFirstTaskInfo(data));
                this.CacheTaskList();
                this.ProcessResponse(Response.CreateNormalResponse("showprogress", data));
            }
        }

        /// <summary>
        /// Removes the task and tells the page with a taskremove response. When the removed entry
        /// was the newest (index 0), the headline task is recomputed. For any other index, or when
        /// nothing matched, the summary is sent with no first-task info.
        /// </summary>
        internal void DeleteTask(TasksData data)
        {
            if (this.isExited)
            {
                return;
            }
            if (data != null)
            {
                int ret = this.RemoveTaskFromList(data.type, data.id);
                if (ret == 0)
                {
                    this.NotifyTasksStatusViewUpdate(this.GetFirstTaskInfo(null));
                }
                else
                {
                    this.NotifyTasksStatusViewUpdate(null);
                }
                this.CacheTaskList();
                this.ProcessResponse(Response.CreateNormalResponse("taskremove", data));
            }
        }

        // The names the task owners call the three task operations by.
        internal void UpdateTaskViewItem(TasksData data) { AddTask(data); }
        internal void UpdateTAsksView(TasksData data) { AddTask(data); }
        /// <summary>
        /// Every finish-or-update alias below goes to CompleteTask, which copies status and
        /// percentage but leaves content and title as stored.
        /// </summary>
        internal void FinishTaskViewItem(TasksData data) { CompleteTask(data); }
        internal void UpdateTask(TasksData data) { CompleteTask(data); }
        internal void UpdateTaskItemStats(TasksData data) { CompleteTask(data); }
        internal void TaskFinish(TasksData data) { CompleteTask(data); }
        internal void RemoveTaskViewItem(TasksData data) { DeleteTask(data); }
        internal void DeleteTemplate(TasksData data) { DeleteTask(data); }
        internal void DelTasksUpdateViewByID(TasksData data) { DeleteTask(data); }

        // Called on the class: they go to the task view the factory made, if any.
        internal static void AddOrUpdateTask(TasksData data) { if (ViewFactory.TasksView != null) ViewFactory.TasksView.AddTask(data); }
        internal static void UpdateTaskState(TasksData data) { if (ViewFactory.TasksView != null) ViewFactory.TasksView.CompleteTask(data); }
        internal static void ReportTaskResult(TasksData data) { if (ViewFactory.TasksView != null) ViewFactory.TasksView.CompleteTask(data); }
        internal static void RemoveTask(TasksData data) { if (ViewFactory.TasksView != null) ViewFactory.TasksView.DeleteTask(data); }

        /// <summary>
        /// Builds the showtotaltask summary: the unfinished count, the downloaded size, the
        /// headline task, and a flag. The flag is true only when unfinished tasks exist and none of
        /// the live entries is downloading or queued. For example, two unfinished tasks, one failed
        /// and one queued, give false; two failed tasks give true. A downloading entry ends the
        /// scan at once, while a queued one clears the flag and scanning goes on with no further
        /// effect. Nothing is sent while the status view does not exist.
        /// </summary>
        private void NotifyTasksStatusViewUpdate(ProgressInfo firstInfo)
        {
            int unfinishedCount = this.GetNotSuccessTaskCountInTasksList();
            bool showNotAllTaskSuccess = (unfinishedCount == 0) ? false : true;
            if (showNotAllTaskSuccess && (this.mTaskList != null))
            {
                lock (this.mTaskList)
                {
                    foreach (TasksData data in this.mTaskList)
                    {
                        if ((data != null) && (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_DOWNLOADING))
                        {
                            showNotAllTaskSuccess = false;
                            break;
                        }
                        if (data.status == TaskTypeID.TasksStatus.TASKS_STATUS_QUEUED)
                        {
                            showNotAllTaskSuccess = false;
                        }
                    }
                }
            }
            var totaltask = new TaskSummary
            {
                count = unfinishedCount,
                bandwidth = DownloadedHelper.GetInstance().DownloadedSize,
                isShowNotAllTaskSuccess = showNotAllTaskSuccess,
                firstInfo = firstInfo
            };
            if (ViewFactory.TasksStatusView != null)
            {
                ViewFactory.TasksStatusView.ProcessResponse(Response.CreateNormalResponse("showtotaltask", totaltask));
            }
        }

        /// <summary>
        /// Picks the headline task: the first downloading entry, otherwise the first queued one,
        /// scanning newest first. The result is null when neither exists.
        /// </summary>
        private ProgressInfo GetFirstTaskInfo(TasksData info)
        {
            ProgressInfo progressInfo = null;
            TasksData data = null;
            if (this.mTaskList != null)
            {
                lock (this.mTaskList)
                {
                    foreach (TasksData task in this.mTaskList)
                    {
                        if ((task != null) && (task.status == TaskTypeID.TasksStatus.TASKS_STATUS_DOWNLOADING))
                        {
                            data = task;
                            break;
                        }
                    }
                    if (data == null)
                    {
                        foreach (TasksData task in this.mTaskList)
                        {
                            if ((task != null) && (task.status == TaskTypeID.TasksStatus.TASKS_STATUS_QUEUED))
                            {
                                data = task;
                                break;
                            }
                        }
                    }
                }
                if (data != null)
                {
                    // When an unfinished task reports progress but is not the headline task, null
                    // is returned, so a background update does not take over the headline.
                    if ((info != null) && (info.status != TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS))
                    {
                        if ((((int)data.type).ToString() + data.id.ToString()) != (((int)info.type).ToString() + info.id.ToString()))
                        {
                            return progressInfo;
                        }
                    }
                    progressInfo = new ProgressInfo();
                    // Without incoming data, or when the incoming task has succeeded, the headline
                    // shows the stored entry's title and percentage. Otherwise it uses the
                    // incoming values, and a downloading task with both message and title set is
                    // shown as message, a space, and title, for example "M" and "T" give "M T".
                    if ((info == null) || (info.status == TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS))
                    {
                        progressInfo.name = data.title;
                        progressInfo.precent = data.percentage;
                    }
                    else
                    {
                        if ((info.status == TaskTypeID.TasksStatus.TASKS_STATUS_DOWNLOADING) && (info.message != null) && (info.title != null))
                        {
                            progressInfo.name = info.message + " " + info.title;
                        }
                        else
                        {
                            progressInfo.name = info.title;
                        }
                        progressInfo.precent = info.percentage;
                    }
                }
            }
            return progressInfo;
        }

        public override void Refresh()
        {
        }

        /// <summary>
        /// Dispatches page actions, which are matched case-sensitively. "taskremove" is handled the
        /// same way as "taskcancel", "taskStart" and "continuetask" both start a task, and
        /// "switchTab" only resends the window size. Null or unknown actions, and any action after
        /// Quit, are ignored.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            if (this.isExited)
            {
                return;
            }
            string key = action;
            if (key != null)
            {
                if (!(key == "taskcancel"))
                {
                    if (key == "taskretry")
                    {
                        this.RetryTask(json);
                        return;
                    }
                    if (key == "taskremove")
                    {
                        this.RemoveTask(json);
                        return;
                    }
                    if (!(key == "taskStart") && !(key == "continuetask"))
                    {
                        if (key == "switchTab")
                        {
                            this.CacheTaskList();
                            return;
                        }
                        if (key == "openDir")
                        {
                            this.OpenDownloadFolder();
                            return;
                        }
                        if (key == "openTask")
                        {
                            this.OpenTask(json);
                        }
                        return;
                    }
                    this.StartTask(json);
                    return;
                }
                this.CancelTask(json);
            }
        }

        private void OpenDownloadFolder()
        {
            try
            {
                string offlineDownloadPath = Config.GetOfflineDownloadPath();
                // Starts the configured offline download path as a process with no window. Any
                // failure is only logged.
                new Process { StartInfo = { FileName = offlineDownloadPath, CreateNoWindow = true } }.Start();
            }
            catch (Exception exception)
            {
                LogEx.ERROR("[Form]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Writes no file. It sends the main form a taskmanagerwindowresize message with the live
        /// count plus the history count, for example 4 live and 10 history gives "14".
        /// </summary>
        private void CacheTaskList()
        {
            int taskCount = this.mTaskList.Count + ((this.mSuccessTaskList == null) ? 0 : this.mSuccessTaskList.Count);
            WebView.NotifyMainForm(this, this.EventHandler, "taskmanagerwindowresize", taskCount.ToString(), null);
        }

        /// <summary>
        /// Handles a response in one of three ways. If the page is ready and a handler is set, the
        /// response is serialized and sent. If the page is not ready, it is buffered even when no
        /// handler is set, and RetrieveData replays it later. If the page is ready but no handler
        /// is set, it is logged and dropped.
        /// </summary>
        public override void ProcessResponse(Response response)
        {
            if (this.isExited)
            {
                return;
            }
            if ((this.EventHandler != null) && this.mPageReady)
            {
                WebView.NotifyMainForm(this, this.EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else if (!this.mPageReady)
            {
                lock (this.mPageNotReadyResponseList)
                {
                    this.mPageNotReadyResponseList.Add(response);
                }
            }
            else
            {
                LogEx.TRACE("[TaskView]", "EventHandler Not Set" + JsonConvert.SerializeObject(response));
            }
        }

        /// <summary>
        /// Runs only once; isExited guards any repeat call. The flag is set first so that the timer
        /// and the entry points stop acting. The caches are saved while mTaskList still holds the
        /// tasks, because saving after it becomes null would delete the unfinished-task cache. The
        /// list and the handler are cleared last.
        /// </summary>
        public override void Quit()
        {
            if (!this.isExited)
            {
                this.isExited = true;
            }
            else
            {
                return;
            }
            DownloadedHelper.Exit();
            this.SaveTaskCache();
            base.Quit();
            AppInstallCoordinator.GetInstance().ReleaseResources();
            this.mTaskList = null;
            this.EventHandler = null;
        }

        private void OpenTask(string json)
        {
            if (json != null)
            {
                TaskRequest info = JsonConvert.DeserializeObject<TaskRequest>(json);
                if (info != null)
                {
                    string typeStr = null;
                    // Maps the task type to its offline folder. Types with no case, such as the
                    // pre-2.4 backup, open nothing.
                    switch (info.type)
                    {
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED:
                            typeStr = Config.GetOfflineAppPath();
                            break;

                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL:
                            typeStr = Config.GetOfflineMusicPath();
                            break;

                        case TaskTypeID.TasksType.TASKS_TYPE_VIDEO:
                            typeStr = Config.GetOfflineVideoPath();
                            break;

                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL:
                            typeStr = Config.GetOfflineEBookPath();
                            break;

                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE:
                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA:
                            typeStr = Config.GetOfflinePhotoPath();
                            break;
                    }
                    if (typeStr != null)
                    {
                        new Process { StartInfo = { FileName = typeStr, CreateNoWindow = true } }.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Ids that parse to at least HISTORYSUCCESSSTARTID (1,000,000) belong to restored history.
        /// For example, "1000003" is removed from the history, and DeleteTask then runs with a
        /// synthetic SUCCESS entry. Any other id, including a non-numeric one, is routed to the
        /// task's owner: music and video get delete or remove commands, and the other types get
        /// their manager's cancel or remove call.
        /// </summary>
        private void CancelTask(string json)
        {
            if (json != null)
            {
                TaskRequest info = JsonConvert.DeserializeObject<TaskRequest>(json);
                if ((info != null) && (info.id != null))
                {
                    int result = -1;
                    if (int.TryParse(info.id, out result) && (result >= HISTORYSUCCESSSTARTID))
                    {
                        this.RemoveTaskFromSuccess(info.type, info.id);
                        TasksData data = new TasksData
                        {
                            type = info.type,
                            id = info.id,
                            status = TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS
                        };
                        this.DeleteTask(data);
                    }
                    else if (info != null)
                    {
                        switch (info.type)
                        {
                            case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK:
                                {
                                    TrackRef music_info_remove = new TrackRef
                                    {
                                        id = Convert.ToInt32(info.id)
                                    };
                                    MusicImportManager.GetInstance().DispatchLocalImportAction("music_taskview_local_delete", JsonConvert.SerializeObject(music_info_remove));
                                    break;
                                }
                            case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL:
                                {
                                    TrackRef music_info_remove2 = new TrackRef
                                    {
                                        id = Convert.ToInt32(info.id)
                                    };
                                    MusicImportManager.GetInstance().DispatchInternetImportAction("music_taskview_internet_delete", JsonConvert.SerializeObject(music_info_remove2));
                                    break;
                                }
                            case TaskTypeID.TasksType.TASKS_TYPE_VIDEO:
                                {
                                    // The video remove command carries state SUCCESS.
                                    TaskBase video_info_remove = new TaskBase
                                    {
                                        TaskId = Convert.ToInt32(info.id),
                                        state = TaskState.SUCCESS
                                    };
                                    VideoImportController.GetInstance().HandleCommand("removetask", JsonConvert.SerializeObject(video_info_remove));
                                    break;
                                }
                            case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK:
                            case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED:
                            case TaskTypeID.TasksType.TASKS_TYPE_BACKUP_PRE2_4:
                                AppInstallCoordinator.GetInstance().CancelTask(info.type, info.id);
                                break;
                            case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK:
                            case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL:
                                ImportManager2.GetInstance().RemoveTaskById(info.id);
                                break;

                            case TaskTypeID.TasksType.TASKS_TYPE_PICTURE:
                            case TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA:
                                PhotoImportManager.GetInstance().RemoveTaskById(info.id);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes a retry to the owner of each task type. For local music the page's own JSON is
        /// passed through unchanged, while the other types get a request rebuilt from the id. Video
        /// is restarted with state ERROR, and SINA pictures are resumed with int.Parse, which
        /// throws on a non-numeric id.
        /// </summary>
        private void RetryTask(string json)
        {
            if (json != null)
            {
                TaskRequest info = JsonConvert.DeserializeObject<TaskRequest>(json);
                if (info != null)
                {
                    switch (info.type)
                    {
                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK:
                            MusicImportManager.GetInstance().DispatchLocalImportAction("music_taskview_local_retry", json);
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL:
                            {
                                TrackRef music_info_remove3 = new TrackRef
                                {
                                    id = Convert.ToInt32(info.id)
                                };
                                MusicImportManager.GetInstance().DispatchInternetImportAction("music_taskview_internet_retry", JsonConvert.SerializeObject(music_info_remove3));
                                return;
                            }
                        case TaskTypeID.TasksType.TASKS_TYPE_VIDEO:
                            {
                                TaskBase video_info_retry = new TaskBase
                                {
                                    TaskId = Convert.ToInt32(info.id),
                                    state = TaskState.ERROR
                                };
                                VideoImportController.GetInstance().HandleCommand("starttask", JsonConvert.SerializeObject(video_info_retry));
                                return;
                            }
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED:
                        case TaskTypeID.TasksType.TASKS_TYPE_BACKUP_PRE2_4:
                            AppInstallCoordinator.GetInstance().StartTask(info.type, info.id);
                            return;

                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL:
                            ImportManager2.GetInstance().ResumeTaskFromText(info.id);
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA:
                            PhotoImportManager.GetInstance().ResumeTask(int.Parse(info.id));
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE:
                            PhotoImportManager.GetInstance().RetryTaskById(info.id);
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Follows RetryTask case by case, with three differences: wrapper and backup tasks are
        /// resumed rather than started, ebooks resume by id rather than from text, and plain
        /// pictures are started by id rather than retried.
        /// </summary>
        private void StartTask(string json)
        {
            if (json != null)
            {
                TaskRequest info = JsonConvert.DeserializeObject<TaskRequest>(json);
                if (info != null)
                {
                    switch (info.type)
                    {
                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_OK:
                            MusicImportManager.GetInstance().DispatchLocalImportAction("music_taskview_local_retry", json);
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_APP_INTERNET_FAIL:
                            {
                                TrackRef music_info_remove3 = new TrackRef
                                {
                                    id = Convert.ToInt32(info.id)
                                };
                                MusicImportManager.GetInstance().DispatchInternetImportAction("music_taskview_internet_retry", JsonConvert.SerializeObject(music_info_remove3));
                                return;
                            }
                        case TaskTypeID.TasksType.TASKS_TYPE_VIDEO:
                            {
                                TaskBase video_info_retry = new TaskBase
                                {
                                    TaskId = Convert.ToInt32(info.id),
                                    state = TaskState.ERROR
                                };
                                VideoImportController.GetInstance().HandleCommand("starttask", JsonConvert.SerializeObject(video_info_retry));
                                return;
                            }
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_WRAPPER_FAILED:
                        case TaskTypeID.TasksType.TASKS_TYPE_BACKUP_PRE2_4:
                            AppInstallCoordinator.GetInstance().ResumeTask(info.type, info.id);
                            return;

                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_OK:
                        case TaskTypeID.TasksType.TASKS_TYPE_EBOOK_INTERNET_FAIL:
                            ImportManager2.GetInstance().ResumeTaskById(info.id);
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE_SINA:
                            PhotoImportManager.GetInstance().ResumeTask(int.Parse(info.id));
                            return;
                        case TaskTypeID.TasksType.TASKS_TYPE_PICTURE:
                            PhotoImportManager.GetInstance().StartTaskById(info.id);
                            return;
                    }
                }
            }
        }

        private void RemoveTask(string json)
        {
            // Removing a task from the page is the same operation as cancelling it.
            this.CancelTask(json);
        }

        /// <summary>
        /// Rewrites both cache files from current state. Live tasks are split by their
        /// isSuccessFinished flag. The unfinished ones go to ProcessingTasks.cache, which is
        /// deleted when there are none. The finished file gets the history followed by newly
        /// finished live tasks, and is deleted when both are empty. For example, 3 live tasks with
        /// 1 finished and a history of 5 give a processing file of 2 entries and a finished file of
        /// 6.
        /// </summary>
        private void SaveTaskCache()
        {
            List<TasksData> notSuccessList = new List<TasksData>();
            List<TasksData> successList = new List<TasksData>();
            if ((this.mTaskList != null) && (this.mTaskList.Count > 0))
            {
                lock (this.mTaskList)
                {
                    foreach (TasksData data in this.mTaskList)
                    {
                        // Finished tasks stay in mTaskList, so every save writes them again after
                        // the history. On the next start they return as history with renumbered
                        // ids.
                        if ((data.dataContent != null) && data.dataContent.isSuccessFinished)
                        {
                            successList.Add(data);
                        }
                        else
                        {
                            notSuccessList.Add(data);
                        }
                    }
                }
            }
            if (notSuccessList.Count > 0)
            {
                string notSuccessJson = JsonConvert.SerializeObject(notSuccessList);
                if ((notSuccessJson != null) && (this.mNotSuccessCachePath != null))
                {
                    FileUtil.SafeFileCreate(this.mNotSuccessCachePath, notSuccessJson);
                }
            }
            else
            {
                FileUtil.SafeFileDelete(this.mNotSuccessCachePath);
            }
            List<TasksData> finishedList = new List<TasksData>();
            if ((this.mSuccessTaskList != null) && (this.mSuccessTaskList.Count > 0))
            {
                finishedList.AddRange(this.mSuccessTaskList);
            }
            if (successList.Count > 0)
            {
                finishedList.AddRange(successList);
            }
            if (finishedList.Count > 0)
            {
                string finishedJson = JsonConvert.SerializeObject(finishedList);
                if ((finishedJson != null) && (this.mSuccessCachePath != null))
                {
                    FileUtil.SafeFileCreate(this.mSuccessCachePath, finishedJson);
                }
            }
            else
            {
                FileUtil.SafeFileDelete(this.mSuccessCachePath);
            }
        }

        /// <summary>
        /// Reads both cache files and renumbers what they contain. Unfinished tasks get ids "0",
        /// "1" and so on, the paused text, and cleared message and percentage. Finished tasks get
        /// ids from HISTORYSUCCESSSTARTID upward, so index 2 becomes "1000002", along with SUCCESS
        /// status, percentage "100", and start and retry icons off. A read or parse failure goes to
        /// GlobalException, and whichever list was already assigned keeps its value.
        /// </summary>
        private void CacheTaskListLoad()
        {
            try
            {
                if (File.Exists(this.mNotSuccessCachePath))
                {
                    string notSuccessJson = File.ReadAllText(this.mNotSuccessCachePath);
                    this.mNotSuccessTaskList = JsonConvert.DeserializeObject<List<TasksData>>(notSuccessJson);
                    if (this.mNotSuccessTaskList != null)
                    {
                        for (int j = 0; j < this.mNotSuccessTaskList.Count; j++)
                        {
                            // Ids saved in the file are replaced by positions, so the ids a task
                            // had before the restart are not kept.
                            this.mNotSuccessTaskList[j].id = j.ToString();
                            this.mNotSuccessTaskList[j].state = PCSuit.Properties.Resources.Task_Paused;
                            this.mNotSuccessTaskList[j].message = null;
                            this.mNotSuccessTaskList[j].percentage = null;
                        }
                    }
                }
                if (File.Exists(this.mSuccessCachePath))
                {
                    string successJson = File.ReadAllText(this.mSuccessCachePath);
                    this.mSuccessTaskList = JsonConvert.DeserializeObject<List<TasksData>>(successJson);
                    if (this.mSuccessTaskList != null)
                    {
                        for (int i = 0; i < this.mSuccessTaskList.Count; i++)
                        {
                            this.mSuccessTaskList[i].id = (HISTORYSUCCESSSTARTID + i).ToString();
                            this.mSuccessTaskList[i].state = PCSuit.Properties.Resources.Task_Finished;
                            this.mSuccessTaskList[i].status = TaskTypeID.TasksStatus.TASKS_STATUS_SUCCESS;
                            this.mSuccessTaskList[i].message = null;
                            this.mSuccessTaskList[i].percentage = "100";
                            this.mSuccessTaskList[i].isShowStartIcon = false;
                            this.mSuccessTaskList[i].isShowRetryIcon = false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
            }
        }

        public override void DoSwitchMode(Network.ConnectionService.DeviceConnectionStatus mode)
        {
        }

        public override void Disconnect()
        {
        }
    }
}
