/*
 * Routes music import requests from the web page to two importers, one for local files and one for
 * internet sources. Each importer is created on first use and reports back through one callback
 * field. Offline download results arrive through ProcessOfflineTask and are recorded by song id.
 * Each then either appears as a local import or goes back into the internet path to fetch a play
 * link. Task-view retry and delete actions for internet items check that offline record first, so
 * offline entries are handled here and all others go to the internet importer. Release stops both
 * importers and drops them, and the next dispatch builds fresh ones.
 */
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using static DALMEVIA.PCSuit.TaskTypeID;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using App.Music.Commands;
using App.MusicImport;
using CommandDelegates;
using MusicImport.Models;
using DALMEVIA.PCSuit.View.TaskViewer;
using MusicImport;
using LogEx = CoreUtils.Common.LogEx;

namespace MusicBridging
{
    class MusicImportManager
    {
        private const int OFFLINE_TASK_ID_BASE = 17465368;
        //实例
        private static MusicImportManager mInstance;
        private InternetMusicImporter mImportinternet;
        private MusicImporter mImportlocal;
        public CommandHandler mJscallback;
        /// <summary>
        /// Offline tasks keyed by the song id parsed from each task's JSON path; an entry stays
        /// until the task view retries or deletes it, and a later task with the same id replaces
        /// it.
        /// </summary>
        private Dictionary<long, TaskContent> id2OfflineTask;

        public static MusicImportManager GetInstance()
        {
            // The single instance is built on the first call and returned unchanged on every later
            // call.
            if (mInstance == null)
            {
                mInstance = new MusicImportManager();
            }
            return mInstance;
        }

        private MusicImportManager()
        {
            id2OfflineTask = new Dictionary<long, TaskContent>();
            mImportlocal = null;
            mImportinternet = null;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // Stopping tasks before clearing the field lets the next dispatch build a fresh
            // importer through _InitLocalFilter or _InitIternetFilter instead of reusing a stopped
            // one.
            if (mImportlocal != null)
            {
                mImportlocal.StopAllImportTasks();
                mImportlocal = null;
            }
            if (mImportinternet != null)
            {
                mImportinternet.StopAllImportTasks();
                mImportinternet = null;
            }
        }

        /// <summary>
        /// 守护进程
        /// </summary>
        private MusicCommandAdapter mDaemoncmd;
        /// <summary>
        /// Creates the daemon command adapter once and keeps it for later ringtone requests.
        /// </summary>
        private void _InitDaemon()
        {
            if (mDaemoncmd == null)
            {
                mDaemoncmd = new MusicCommandAdapter();
            }
        }

        /// <summary>
        /// 请求铃声列表
        /// </summary>
        public bool TryShowRingtoneList(JSONDataCallback callback)
        {
            // The ringtone list is only requested while the phone is linked through the daemon
            // (DeviceConnectionModeNone); otherwise this returns false without doing anything.
            var mode = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            if (mode == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.DeviceConnectionModeNone)
            {
                // The adapter is created only on this branch, so it exists only after a ringtone
                // request in daemon mode.
                _InitDaemon();
                return mDaemoncmd.ExecuteJsonCmd("music_show_ringtone_list", "{}", callback);
            }

            return false;
        }

        internal void ProcessOfflineTask(TasksType type, object content, bool add)
        {
            // Only the two offline music task types with a TaskContent payload are handled; any
            // other call returns without effect.
            if (type == TasksType.TASK_TYPE_MUSIC_OFFLINE_AUDIO || type == TasksType.TASK_TYPE_MUSIC_OFFLINE_RESOURCE)
            {
                if (content is TaskContent)
                {
                    TaskContent task = (TaskContent)content;
                    // The task's path field holds the song as JSON rather than a file path; if it
                    // deserializes to null, nothing is recorded.
                    SongItem param = Newtonsoft.Json.JsonConvert.DeserializeObject<SongItem>(task.path);

                    if (param == null)
                        return;

                    // A task reported as successful whose file is no longer on disk is downgraded
                    // to Fail, so it takes the link-request branch below instead of being listed
                    // as imported.
                    if (task.type == TaskContent.Type.Success && !System.IO.File.Exists(param.filename))
                    {
                        task.type = TaskContent.Type.Fail;
                    }

                    // Recording happens before the branches, so tasks in neither Success nor Fail
                    // state can still be matched later by task-view retry or delete.
                    id2OfflineTask[param.id] = task;

                    // Example: a task whose path deserializes to song id 42, marked Success but
                    // with its file missing, is stored under 42 as Fail and its JSON is re-sent as
                    // "music_portal_music_url" to the internet importer.
                    if (task.type == TaskContent.Type.Success)
                    {
                        // The local importer may not exist yet, so it is created before the song
                        // is added to its task view.
                        _InitLocalFilter();
                        mImportlocal.AddFileToTaskView(param);
                    }
                    else if (task.type == TaskContent.Type.Fail)
                    {
                        //请求播放链接
                        DispatchInternetImportAction("music_portal_music_url", task.path);
                    }
                }
            }
        }

        public void DispatchLocalImportAction(string action, string json)
        {
            // The importer is created even when the action matches no case below; unknown actions
            // are then ignored.
            _InitLocalFilter();

            // Each action name maps to one local importer method, which receives the action and
            // JSON unchanged.
            switch(action)
            {
                case "music_import_local_show":
                    mImportlocal.HandleNoOpRequest(action, json);
                    break;
                case "music_import_local_dir":
                    mImportlocal.ImportFolder(action, json);
                    break;
                case "music_import_local_files":
                    mImportlocal.ImportFiles(action, json);
                    break;
                case "music_import_local_delete":
                    mImportlocal.HandleDeleteTaskRequest(action, json);
                    break;
                case "music_import_local_clear":
                    mImportlocal.HandleClearUnstartedTasksRequest(action, json);
                    break;
                case "music_import_local_start":
                    mImportlocal.HandleStartImportRequest(action, json);
                    break;
                case "music_import_local_quit":
                    mImportlocal.HandleClearUnstartedListRequest(action, json);
                    break;
                case "music_taskview_local_retry":
                    mImportlocal.HandleStartTaskRequest(action, json);
                    break;
                case "music_taskview_local_delete":
                    mImportlocal.HandleForwardRequest(action, json);
                    break;
            }
        }

        private void _InitLocalFilter()
        {
            if (mImportlocal == null)
            {
                LogEx.TRACE("[Music]", "Create Music Import Local");
                // The importer gets _JSCallBack rather than mJscallback itself, so a callback
                // assigned after creation is still used.
                mImportlocal = new MusicImporter(new CommandHandler(_JSCallBack));
                LogEx.TRACE("[Music]", "Finish Create Music Import Local");
            }
        }

        private void _InitIternetFilter()
        {
            if (mImportinternet == null)
            {
                LogEx.TRACE("[Music]", "Create Music Import Internet");
                mImportinternet = new InternetMusicImporter(new CommandHandler(_JSCallBack));
                LogEx.TRACE("[Music]", "Finish Create Music Import Internet");
            }
        }

        /// <summary>
        /// Reached only from DispatchInternetImportAction, after the internet importer has been
        /// created.
        /// </summary>
        private void _OnIternetTaskViewRetry(string action, string json)
        {
            SongItem request = JsonConvert.DeserializeObject<SongItem>(json);
            long taskid = request.id;

            // Ids in the offline map belong to offline downloads, so they take the offline retry
            // path instead of going to the internet importer.
            if (id2OfflineTask.ContainsKey(taskid))
            {
                //离线音乐多线程下载，下载完成后任务界面“重试”按钮进入到这里
                _OffLineTaskRetry(taskid);
                return;
            }
            else
            {
                mImportinternet.HandleStartTaskRequest(action, json);
            }
        }

        /// <summary>
        /// Same split as retry: offline ids are dropped here and removed from the task view, all
        /// other ids are forwarded to the internet importer.
        /// </summary>
        private void _OnIternetTaskViewDelete(string action, string json)
        {
            SongItem request = JsonConvert.DeserializeObject<SongItem>(json);
            long taskid = request.id;

            if (id2OfflineTask.ContainsKey(taskid))
            {
                _OffLineTaskRemove(taskid);
                return;
            }
            else
            {
                mImportinternet.HandleForwardRequest(action, json);
            }
        }

        /// <summary>
        /// Results from both importers pass through here; while no callback is set they are
        /// discarded.
        /// </summary>
        private void _JSCallBack(string action, string json)
        {
            if(mJscallback != null)
            {
                mJscallback(action, json);
            }
        }

        public void DispatchInternetImportAction(string action, string json)
        {
            _InitIternetFilter();

            // Unlisted actions do nothing; the two task-view actions go through the offline check
            // instead of straight to the importer.
            switch (action)
            {
                 case "music_import_internet_show":
                    mImportinternet.HandleNoOpRequest(action, json);
                    break;
                case "music_import_internet_search":
                    // The search text is written to the user action log before the search starts.
                    DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem("Music", json), false);
                    mImportinternet.StartInternetSearch(action, json);
                    break;
                case "music_import_internet_search_select":
                    mImportinternet.SelectSearchItem(action, json);
                    break;
                case "music_import_internet_search_quit":
                    mImportinternet.ResetSearchState(action, json);
                    break;
                case "music_import_internet_delete":
                    mImportinternet.HandleDeleteTaskRequest(action, json);
                    break;
                case "music_import_internet_clear":
                    mImportinternet.HandleClearUnstartedTasksRequest(action, json);
                    break;
                case "music_import_internet_start":
                    mImportinternet.HandleStartImportRequest(action, json);
                    break;
                case "music_import_internet_quit":
                    mImportinternet.HandleClearUnstartedListRequest(action, json);
                    break;
                case "music_portal_music_url":
                    // This is also the path ProcessOfflineTask and _OffLineTaskRetry use to
                    // request a play link for a failed offline song.
                    mImportinternet.AddAndStartPortalItem(action, json);
                    break;
                case "music_portal_music_url_array":
                    mImportinternet.AddAndStartPortalItems(action, json);
                    break;
                case "music_portal_music_search":
                    mImportinternet.ImportSearchShow(action, json);
                    break;
                case "music_taskview_internet_retry":
                    _OnIternetTaskViewRetry(action, json);
                    break;
                case "music_taskview_internet_delete":
                    _OnIternetTaskViewDelete(action, json);
                    break;
            }
        }

        private void _OffLineTaskRetry(long taskid)
        {
            TaskContent task = id2OfflineTask[taskid];
            // The entry is removed before the branch, so a second retry of the same id goes to the
            // internet importer rather than back here.
            id2OfflineTask.Remove(taskid);

            // The row is removed by the id as text with the offline-audio type and finished
            // status, whichever offline type the task arrived with.
            DALMEVIA.PCSuit.ViewFactory.TasksView.DelTasksUpdateViewByID(new TasksData() { type = TasksType.TASK_TYPE_MUSIC_OFFLINE_AUDIO, id = taskid.ToString(), status = TasksStatus.TASKS_STATUS_FINISHED });

            // A Success entry needs nothing more; a Fail entry asks for a play link again through
            // the portal action with its stored JSON.
            if(task.type == TaskContent.Type.Success)
            {
                //成功导入
                return;
            }
            else
            if(task.type == TaskContent.Type.Fail)
            {
                //请求播放链接
                DispatchInternetImportAction("music_portal_music_url", task.path);
            }
        }

        /// <summary>
        /// Removes the record and the matching task view row; neither importer is told about it.
        /// </summary>
        private void _OffLineTaskRemove(long taskid)
        {
            id2OfflineTask.Remove(taskid);
            DALMEVIA.PCSuit.ViewFactory.TasksView.DelTasksUpdateViewByID(new TasksData() { type = TasksType.TASK_TYPE_MUSIC_OFFLINE_AUDIO, id = taskid.ToString(), status = TasksStatus.TASKS_STATUS_FINISHED });
        }
    }
}
