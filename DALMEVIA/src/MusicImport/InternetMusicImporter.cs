/*
 * Downloads songs picked from an internet search or sent from a web portal into the local
 * offline-music folder, then queues each finished file for transfer to the device. Commands from
 * the script side arrive as an id and a data string. Searches run on a BackgroundWorker. Portal
 * items become MusicImportDownloadTask entries in the inherited mImporttasklist and mImportidlist,
 * and every access to those goes through a lock on mImporttasklist. mDownloadingcount counts
 * running downloads, and CanStartImport stops starting new ones at two. Each finished download
 * calls OnDownloadFinished, which queues the file in mToimportlist or posts a paused task, then
 * calls StartNextDownload.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Music;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Adapter.Music;
using MusicImport.Models;
using MusicImport.Tasks;
using Music.Search;
using CommandDelegates;
using LogEx = CoreUtils.Common.LogEx;
using DALMEVIA.PCSuit.View.TaskViewer;
using ImportStatus = DALMEVIA.PCSuit.Adapter.Music.ImportStatus;

namespace MusicImport
{
    /// <summary>
    /// Handles the internet and portal side of the import service. Tasks created here are tagged
    /// TaskType.INTERNET, and every start path skips entries of any other type that share the
    /// inherited task table.
    /// </summary>
    internal class InternetMusicImporter : MusicImportService
    {
        /// <summary>
        /// Download-slot limit checked by CanStartImport (break at two) and by IsImportBusy.
        /// StartNextDownload and IsTaskStartable do not read it.
        /// </summary>
        private const long MAX_TASK_COUNT = 2;
        /// <summary>
        /// Prefix matched in OnDownloadFinished. When a task URL contains it, the text after it, up
        /// to the first '&amp;', is joined onto mTop100.
        /// </summary>
        private const string TOP100_DOWNLOAD_URL = "http://partner.top100.cn/down2.ashx?api_key=YOUR_API_KEY&productid=";

        /// <summary>
        /// Runs HandleSearchRequest off the calling thread. Only one search can be in flight,
        /// because StartInternetSearch drops requests while the worker is busy.
        /// </summary>
        private readonly BackgroundWorker mBgworkersearch;

        /// <summary>
        /// Search manager whose results callback goes through ShowHasAddedMusicTasks into
        /// AddSearchResults. ResetSearchState calls Cancel on it.
        /// </summary>
        private readonly MusicSearchManager mUrlparser;
        /// <summary>
        /// Offline-music folder, read once at construction. CanStartImport and StartNextDownload
        /// append renamed file names to it directly, without adding a separator.
        /// </summary>
        private readonly string mMusicdownloadpath;

        internal InternetMusicImporter(CommandHandler jsCallback)
            : base(jsCallback)
        {
            // The results callback is a lambda that forwards the existing items and the paging
            // flags (canPre, canNext) unchanged, so search paging state reaches the base class's
            // result list.
            mUrlparser = new MusicSearchManager(jsCallback, delegate(List<MusicFileItemInfo> existItems, bool canPre, bool canNext)
            {
                this.ShowHasAddedMusicTasks(existItems, canPre, canNext);
            });
            // Both handlers are attached before any search can start, so every RunWorkerAsync call
            // ends in RunWorkerCompleted.
            mBgworkersearch = new BackgroundWorker();
            mBgworkersearch.DoWork += DoWork;
            mBgworkersearch.RunWorkerCompleted += RunWorkerCompleted;

            // The portal add paths call GetOfflineMusicPath again for each item, while the
            // renaming loops use this cached copy.
            this.mMusicdownloadpath = CoreUtils.Common.Config.GetOfflineMusicPath();
        }

        /// <summary>
        /// The search text is passed in data and id is not read. While a previous search is still
        /// running, the request is only logged and nothing is sent back to the caller.
        /// </summary>
        internal void StartInternetSearch(string id, string data)
        {
            if (mBgworkersearch.IsBusy)
            {
                LogEx.WARN("[Music]", "[music-import]StartInternetSearch warning : search worker is busy");
                return;
            }
            mBgworkersearch.RunWorkerAsync(data);
        }

        /// <summary>
        /// Deserialises one SongItem from data, adds it to the inherited search results, then
        /// resends the whole selected list under the select message id. Malformed JSON or a failing
        /// add is logged at trace level, and nothing is sent.
        /// </summary>
        internal void SelectSearchItem(string id, string data)
        {
            try
            {
                SongItem item = JsonConvert.DeserializeObject<SongItem>(data);
                AddSearchResult(item, "music_import_internet_search_select");

                SendSelectedList("music_import_internet_search_select");
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Music]", "[music-import]ImportSearchSelect Exception Message #" + ex.Message);
            }
        }

        /// <summary>
        /// Runs the base reset first and then cancels the search manager. Results from a search
        /// that is already running can still arrive through the results callback.
        /// </summary>
        internal void ResetSearchState(string id, string data)
        {
            OnImportReset();

            mUrlparser.Cancel();
        }

        /// <summary>
        /// Thin command entry. AddPortalMusic does the JSON parsing, duplicate check and task
        /// start.
        /// </summary>
        internal void AddAndStartPortalItem(string id, string data)
        {
            AddPortalMusic(id, data);
        }

        /// <summary>
        /// Thin command entry for an array of portal songs, handled by AddPortalMusicList.
        /// </summary>
        internal void AddAndStartPortalItems(string id, string data)
        {
            AddPortalMusicList(id, data);
        }

        /// <summary>
        /// Only data is forwarded. ShowSearchKey treats it as the search text despite its parameter
        /// name.
        /// </summary>
        internal void ImportSearchShow(string id, string data)
        {
            ShowSearchKey(data);
        }

        /// <summary>
        /// Runs on a worker thread. The search result is stored in e.Result.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            string searchKey = (string)e.Argument;
            e.Result = mUrlparser.HandleSearchRequest(searchKey);
            // Cancellation is checked only after HandleSearchRequest returns. A cancel request
            // therefore marks the finished work as cancelled; it does not interrupt the search.
            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs once the worker ends, whether it completed or was cancelled. It sends the selected
        /// list under the search message id and does not read e.Result.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SendSelectedList("music_import_internet_search");
        }

        /// <summary>
        /// Target of the search manager callback. It passes the results straight to the base class
        /// with the paging flags.
        /// </summary>
        private void ShowHasAddedMusicTasks(List<MusicFileItemInfo> existItems, bool canPre, bool canNext)
        {
            AddSearchResults(existItems, canPre, canNext);
        }

        /// <summary>
        /// Builds a download task for a song and registers it in both inherited collections. Null
        /// items, ids of zero or below, and ids already present are logged and ignored. The caller
        /// reads the table afterwards to find out whether a task was stored.
        /// </summary>
        protected override void OnItemAdded(SongItem item)
        {
            if (item == null)
            {
                LogEx.WARN("[Music]", "[music-import]AddImportTask warning : item is null");
                return;
            }

            long id = item.id;
            lock (mImporttasklist)
            {
                // This first check, under the lock, rejects known and non-positive ids before any
                // task object is built.
                if (id <= 0 || mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]AddImportTask warning : id exist #" + id);
                    return;
                }
            }

            // Each callback is wired to this class: progress and finish for the device transfer,
            // and progress and finish for the download. The download finish goes to
            // OnDownloadFinished, which drives the next start.
            MusicImportDownloadTask task = new MusicImportDownloadTask(item);
            task.Transfer = mTransferManager;
            task.Usicdata = mMusicdata;
            task.Progresscall = UpdateTaskProgress;
            task.Finishedcall = OnTranslateFinished;
            task.Downprogresscall = DownProgressCallback;
            task.Downfinishedcall = OnDownloadFinished;
            task.ID = id;
            task.Type = TaskType.INTERNET;
            // The id is checked again under this second lock, because another thread may have
            // added the same id after the first check. The earlier task object is then dropped
            // instead of replacing the stored one.
            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(id))
                {
                    mImporttasklist.Add(id, task);
                    mImportidlist.Add(id);
                }
            }
        }

        /// <summary>
        /// Returns true while fewer than MAX_TASK_COUNT downloads are counted, meaning a download
        /// slot is free. The portal add paths and OnTaskFailed use it as a reason to try starting
        /// work.
        /// </summary>
        protected override bool IsImportBusy()
        {
            LogEx.WARN("[Music]", "[music-import]CanRestartOne trace : mRunningcount #" + mImportcount);

            return mDownloadingcount < MAX_TASK_COUNT;
        }

        /// <summary>
        /// A negative download count is logged and clamped to zero before the test. With
        /// mDownloadingcount at -1, for example, it becomes 0 and the queue reports empty.
        /// </summary>
        protected override bool IsQueueEmpty()
        {
            if (mDownloadingcount < 0)
            {
                LogEx.WARN("[Music]", "[music-import]DownloadFinished warning : mRunningcount wrong #" + mDownloadingcount);
                mDownloadingcount = 0;
            }

            return mDownloadingcount == 0;
        }

        /// <summary>
        /// Starts READY internet downloads in table order until two are counted as running. Each
        /// started task gets a Task_Download progress with -1 for percent and speed. A task that
        /// fails to start is marked DOWNLOADERROR and reported as finished with the internet error.
        /// Returns true when at least one download started.
        /// </summary>
        protected override bool CanStartImport()
        {
            bool bret = false;
            // A copy of mImportidlist taken under the lock is enumerated, so tasks removed on
            // another thread during this loop do not disturb it.
            List<long> ids;
            lock (mImporttasklist)
            {
                ids = new List<long>(mImportidlist);
            }
            foreach (long id in ids)
            {
                MusicImportDownloadTask task;
                lock (mImporttasklist)
                {
                    // Entries are read as App.MusicImport.MusicImportTask to check the type first. Only INTERNET
                    // entries are cast to MusicImportDownloadTask and started by this class.
                    App.MusicImport.MusicImportTask entry = (App.MusicImport.MusicImportTask)mImporttasklist[id];
                    // A null entry passes this type test and is caught by the null check below.
                    if (entry != null && entry.Type != TaskType.INTERNET)
                    {
                        continue;
                    }
                    task = (MusicImportDownloadTask)entry;
                }

                if (task == null)
                {
                    LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task is null id #" + id);
                    continue;
                }
                if (task.Status != TaskStatus.READY)
                {
                    continue;
                }

                // Another task has already claimed this file name. Suffixes (1) to (49) are tried,
                // for example "A - B (1).mp3" and then "A - B (2).mp3", and the first name not in
                // mMapfilenames is used. If all 49 are taken, the original name is kept.
                if (null != mMapfilenames && null != task.Item.filename && mMapfilenames.ContainsValue(task.Item.filename))
                {
                    int mi = 0;
                    while (++mi < 50)
                    {
                        string fname = task.Item.artist + " - " + task.Item.title + " (" + mi + ")." + task.Item.format;
                        CoreUtils.Common.TypeConvert.RemoveUnAcceptedFileNameCharacter(ref fname);
                        string filename = this.mMusicdownloadpath + fname;
                        if (!mMapfilenames.ContainsValue(filename))
                        {
                            task.Item.filename = filename;
                            break;
                        }
                    }
                }

                // Records the file name claimed by this id so that later tasks with the same
                // artist and title are renamed.
                if (null != mMapfilenames && !mMapfilenames.ContainsKey(id))
                {
                    mMapfilenames.Add(task.Item.id, task.Item.filename);
                }

                // The counter grows only on a successful start, so it matches the number of
                // DOWNLOAD tasks that OnDownloadFinished or a delete will later decrement.
                bool bstart = task.StartDownload(true);
                this.mDownloadingcount += bstart ? 1 : 0;
                task.Status = bstart ? TaskStatus.DOWNLOAD : TaskStatus.DOWNLOADERROR;
                if (bstart)
                {
                    ImportProgress progress = new ImportProgress();
                    progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Download;
                    progress.percent = -1;
                    progress.speed = -1;
                    ShowInternetTaskProgress(id, progress);
                }
                else
                {
                    LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task start failed id #" + id);
                    ShowInternetTaskFinished(id, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Internet);
                }
                // bret latches to true after the first successful start. Later failures in the
                // same pass do not clear it.
                if (!bret)
                {
                    if (bstart)
                    {
                        bret = true;
                    }
                }

                // Checked after each task, so with one download already counted this pass starts
                // at most one more.
                if (mDownloadingcount >= MAX_TASK_COUNT)
                {
                    break;
                }
            }

            if (!bret)
            {
                LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : no task started");
            }

            return bret;
        }

        /// <summary>
        /// Restarts one internet task by id. If its file must be fetched, a download starts.
        /// Otherwise the task joins the transfer queue. Returns true only when a download or a
        /// transfer actually started. A task that is only queued as READYTRANS returns false.
        /// </summary>
        protected override bool IsTaskStartable(long id)
        {
            bool bret = false;
            // This existence check runs outside the lock. The type test and cast below repeat the
            // lookup under the lock.
            if (id <= 0 || !mImporttasklist.ContainsKey(id))
            {
                LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : id not exist id #" + id);
                return false;
            }

            MusicImportDownloadTask task;
            lock (mImporttasklist)
            {
                if (((App.MusicImport.MusicImportTask)mImporttasklist[id]).Type != TaskType.INTERNET)
                {
                    LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : type wrong id #" + id);
                    return false;
                }
                task = (MusicImportDownloadTask)mImporttasklist[id];
            }

            if (task == null)
            {
                LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task is null #" + id);
                return false;
            }

            // Defaults to downloading. If reading the item fields throws, the download still goes
            // ahead.
            bool NeedDownload = true;
            try
            {
                // Only a file that is not mp3, or is larger than 6144, or has the fixed artist
                // value, may skip the download when it already exists on disk. An mp3 of size 4000
                // is always downloaded again; a 10000-size mp3 whose file exists goes straight to
                // transfer.
                if (task.Item.format.ToLower() != "mp3"
                    || task.Item.filesize > 1024 * 6
                    || task.Item.artist == "铃声"
                    )
                {
                    NeedDownload = !File.Exists(task.Item.filename);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]RestartOneTask needdownload : Exception #" + ex.Message);
            }

            // The download branch repeats CanStartImport's start and report steps, but without the
            // file-name collision check and without a slot limit.
            if (NeedDownload)
            {
                bret = task.StartDownload(true);
                mDownloadingcount += bret ? 1 : 0;
                task.Status = bret ? TaskStatus.DOWNLOAD : TaskStatus.DOWNLOADERROR;
                if (bret)
                {
                    ImportProgress progress = new ImportProgress();
                    progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Download;
                    progress.speed = -1;
                    progress.percent = -1;
                    ShowInternetTaskProgress(id, progress);
                }
                else
                {
                    LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start failed id #" + id);
                    ShowInternetTaskFinished(id, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Internet);
                }
            }
            else
            {
                ImportProgress progress = new ImportProgress();
                progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Waiting;
                progress.percent = -1;
                progress.speed = -1;
                ShowInternetTaskProgress(id, progress);

                // The task is put at the front of the transfer queue unless it is already queued.
                // A transfer starts right away only when this task is the sole queued entry;
                // otherwise it waits as READYTRANS.
                lock (mImporttasklist)
                {
                    if (!mToimportlist.Contains(id))
                    {
                        mToimportlist.Insert(0, id);
                    }
                    if (mToimportlist.Count == 1)
                    {
                        bret = task.StartTransfer(true);
                        task.Status = bret ? TaskStatus.TRANSLATE : TaskStatus.TRANSERROR;
                        if (bret)
                        {
                            progress = new ImportProgress();
                            progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_to_Import;
                            progress.speed = -1;
                            progress.percent = -1;
                            progress.caption = task.Item.caption;
                            ShowInternetTaskProgress(id, progress);
                        }
                        else
                        {
                            // A failed transfer start removes the id again, so the queue never
                            // keeps an entry that is not transferring.
                            mToimportlist.Remove(id);

                            LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start local failed id #" + id);
                            ShowInternetTaskFinished(id, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Local);
                        }
                    }
                    else
                    {
                        task.Status = TaskStatus.READYTRANS;
                    }
                }
            }

            if (!bret)
            {
                LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start failed id #" + id);
            }
            return bret;
        }

        /// <summary>
        /// Called after a download finishes or is deleted. It walks the task ids in table order and
        /// starts the first READY internet task it can: a download if the id has no recorded file
        /// name or the file is missing, and otherwise a transfer to the device. It stops after the
        /// first successful start. Returns true if something started.
        /// </summary>
        protected bool StartNextDownload()
        {
            bool bret = false;
            foreach (long id in mImportidlist)
            {
                MusicImportDownloadTask task;
                lock (mImporttasklist)
                {
                    if (((App.MusicImport.MusicImportTask)mImporttasklist[id]).Type != TaskType.INTERNET)
                    {
                        continue;
                    }
                    task = (MusicImportDownloadTask)mImporttasklist[id];
                }
                if (task == null)
                {
                    LogEx.WARN("[Music]", "[music-import]StartNextDown warning : task is null #" + id);
                    continue;
                }
                if (task.Status != TaskStatus.READY)
                {
                    continue;
                }
                // Same collision renaming as in CanStartImport: suffixes (1) to (49) are tried
                // against mMapfilenames.
                if (null != mMapfilenames && null != task.Item.filename && mMapfilenames.ContainsValue(task.Item.filename))
                {
                    int mi = 0;
                    while (++mi < 50)
                    {
                        string fname = task.Item.artist + " - " + task.Item.title + " (" + mi + ")." + task.Item.format;
                        CoreUtils.Common.TypeConvert.RemoveUnAcceptedFileNameCharacter(ref fname);
                        string filename = this.mMusicdownloadpath + fname;
                        if (!mMapfilenames.ContainsValue(filename))
                        {
                            task.Item.filename = filename;
                            break;
                        }
                    }
                }
                if (null != mMapfilenames)
                {
                    // A task goes to the download branch when this id has no recorded file name or
                    // the file is not on disk. Only a mapped id whose file exists moves on to the
                    // transfer branch.
                    if (!mMapfilenames.ContainsKey(id) || !File.Exists(task.Item.filename))
                    {
                        if (!mMapfilenames.ContainsKey(id))
                        {
                            mMapfilenames.Add(task.Item.id, task.Item.filename);
                        }
                        bret = task.StartDownload(true);
                        mDownloadingcount += bret ? 1 : 0;

                        task.Status = bret ? TaskStatus.DOWNLOAD : TaskStatus.DOWNLOADERROR;
                        if (bret)
                        {
                            ImportProgress progress = new ImportProgress();
                            progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Download;
                            progress.percent = -1;
                            progress.speed = -1;
                            ShowInternetTaskProgress(id, progress);
                            // Leaving the loop here means one finished download leads to at most
                            // one new download from this method.
                            break;
                        }
                        else
                        {
                            LogEx.WARN("[Music]", "[music-import]StartOneTask warning : task start failed id #" + id);
                            ShowInternetTaskFinished(id, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Internet);
                        }
                    }
                    else
                    {
                        ImportProgress progress = new ImportProgress();
                        progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Waiting;
                        progress.percent = -1;
                        progress.speed = -1;
                        ShowInternetTaskProgress(id, progress);

                        lock (mImporttasklist)
                        {
                            // The device's free space (GetSDCardAvaibableSize) is compared with
                            // the item size. When it is too small, a failed, paused MUSICBACKUP
                            // entry is added to the task view. The serialised item is its path, so
                            // the song can be started again from that view; the task itself is not
                            // queued.
                            if (task.Item != null && ViewUtils.GetSDCardAvaibableSize() < task.Item.filesize)
                            {
                                TasksData mTasksParameter = new TasksData() { @type = TaskTypeID.TasksType.MUSICBACKUP, status = TaskTypeID.TasksStatus.FAILED, id = id.ToString(), title = null, isShowCancelIcon = true, percentage = "0", speed = null, isShowStartIcon = true, message = DALMEVIA.PCSuit.Properties.Resources.Task_SD_NO_SPACE, state = DALMEVIA.PCSuit.Properties.Resources.Task_Paused, dataContent = new TaskContent() { isSuccessFinished = false, @type = TaskContent.Type.WBX, path = JsonConvert.SerializeObject(task.Item), title = task.Item.caption } };
                                ViewFactory.TasksView.AddTask(mTasksParameter);
                            }
                            else
                            {
                                // Unlike IsTaskStartable, this insert does not test for an
                                // existing entry first.
                                mToimportlist.Insert(0, id);
                                if (mToimportlist.Count == 1)
                                {
                                    bret = task.StartTransfer(true);
                                    task.Status = bret ? TaskStatus.TRANSLATE : TaskStatus.TRANSERROR;
                                    if (bret)
                                    {
                                        progress = new ImportProgress();
                                        progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_to_Import;
                                        progress.speed = -1;
                                        progress.percent = -1;
                                        progress.caption = task.Item.caption;
                                        ShowInternetTaskProgress(id, progress);
                                        break;
                                    }
                                    else
                                    {
                                        mToimportlist.Remove(id);

                                        LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start local failed id #" + id);
                                        ShowInternetTaskFinished(id, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Local);
                                    }
                                }
                                else
                                {
                                    task.Status = TaskStatus.READYTRANS;
                                }
                            }
                        }
                    }
                }
            }

            if (!bret)
            {
                LogEx.WARN("[Music]", "[music-import]StartNextDown warning : no task started");
            }

            return bret;
        }

        /// <summary>
        /// Download progress from the task is passed unchanged to the internet progress view.
        /// </summary>
        protected void DownProgressCallback(long taskid, ImportProgress progress)
        {
            ShowInternetTaskProgress(taskid, progress);
        }

        /// <summary>
        /// Download-complete callback set on every task by OnItemAdded. On success (errorcode 0),
        /// the task is routed to the transfer queue, or to a paused view entry depending on device
        /// state. On any other code, the task is marked DOWNLOADERROR and reported. In both cases
        /// the download counter is decremented and the next READY download is started.
        /// </summary>
        protected void OnDownloadFinished(long taskid, long errorcode)
        {
            lock (mImporttasklist)
            {
                // Unknown or non-positive ids are reported through ShowInternetTaskFinished and
                // return here. The running count is not decremented on this path.
                if (taskid <= 0 || !mImporttasklist.ContainsKey(taskid))
                {
                    LogEx.WARN("[Music]", "[music-import]DownFinishedCallback warning : id not exist #" + taskid);
                    ShowInternetTaskFinished(taskid, 0, null);
                    return;
                }
            }

            LogEx.WARN("[Music]", "[music-import]DownFinishedCallback trace : download finish id #" + taskid + "errcode #" + errorcode);

            // A task already in the transfer queue is left alone, and this call returns before the
            // counter update and the next-download step below.
            if (errorcode == 0)
            {
                if (IsInImportQueue(taskid))
                {
                    return;
                }

                // Two updates are sent: first 100 percent to show the download as complete, then
                // -1 to switch the display to the waiting state. The same progress object is
                // reused for both.
                ImportProgress progress = new ImportProgress();
                progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Waiting;
                progress.percent = 100;
                progress.speed = -1;
                ShowInternetTaskProgress(taskid, progress);

                progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Waiting;
                progress.percent = -1;
                progress.speed = -1;
                ShowInternetTaskProgress(taskid, progress);

                lock (mImporttasklist)
                {
                    if (!mImporttasklist.ContainsKey(taskid))
                    {
                        return;
                    }

                    App.MusicImport.MusicImportTask task = (App.MusicImport.MusicImportTask)mImporttasklist[taskid];
                    // When the item URL contains the download prefix, it is rewritten to mTop100
                    // plus the part between the prefix and the first '&'. For "prefix12345&x=1",
                    // urlcode is "12345&x=1", '&' is at index 5, and the url becomes mTop100 +
                    // "12345". If there is no '&', or it is at index 0, the url is unchanged.
                    if (task.Item != null && !string.IsNullOrEmpty(task.Item.url) && task.Item.url.IndexOf(TOP100_DOWNLOAD_URL) != -1)
                    {
                        string urlcode = task.Item.url.Replace(TOP100_DOWNLOAD_URL, "");
                        int urllenth = urlcode.IndexOf('&');
                        if (urllenth > 0)
                        {
                            task.Item.url = mTop100 + urlcode.Substring(0, urllenth);
                        }
                    }

                    // The device connection state decides where the downloaded file goes. Any
                    // state not listed in the switch leaves the task as it is.
                    DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus connectStatus = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                    switch (connectStatus)
                    {
                        // With no device connected, a paused, failed entry with the
                        // wait-for-device message is added to the task view, carrying the
                        // serialised item.
                        case DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.DISCONNECTED:
                            TasksData mTasksParameter = new TasksData() { @type = TaskTypeID.TasksType.MUSICBACKUP, status = TaskTypeID.TasksStatus.FAILED, id = taskid.ToString(), title = null, isShowCancelIcon = true, percentage = "0", speed = null, isShowStartIcon = true, message = DALMEVIA.PCSuit.Properties.Resources.Task_Wait_Device, state = DALMEVIA.PCSuit.Properties.Resources.Task_Paused, dataContent = new TaskContent() { isSuccessFinished = false, @type = TaskContent.Type.WBX, path = JsonConvert.SerializeObject(task.Item), title = task.Item.caption } };
                            ViewFactory.TasksView.AddTask(mTasksParameter);
                            break;
                        // In the INIT state, the paused entry asks for an SD card to be inserted
                        // instead.
                        case DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.INIT:
                            TasksData mTasksParameterSD = new TasksData() { @type = TaskTypeID.TasksType.MUSICBACKUP, status = TaskTypeID.TasksStatus.FAILED, id = taskid.ToString(), title = null, isShowCancelIcon = true, percentage = "0", speed = null, isShowStartIcon = true, message = DALMEVIA.PCSuit.Properties.Resources.Task_Insert_SDCard, state = DALMEVIA.PCSuit.Properties.Resources.Task_Paused, dataContent = new TaskContent() { isSuccessFinished = false, @type = TaskContent.Type.WBX, path = JsonConvert.SerializeObject(task.Item), title = task.Item.caption } };
                            ViewFactory.TasksView.AddTask(mTasksParameterSD);
                            break;
                        // These three states all allow the transfer, after the same free-space
                        // check used in StartNextDownload.
                        case DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.CONNECTED:
                        case DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.UNAUTHORIZED:
                        case DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.INSTALLING:
                            if (task.Item != null && ViewUtils.GetSDCardAvaibableSize() < task.Item.filesize)
                            {
                                TasksData mTasksParameter2 = new TasksData() { @type = TaskTypeID.TasksType.MUSICBACKUP, status = TaskTypeID.TasksStatus.FAILED, id = taskid.ToString(), title = null, isShowCancelIcon = true, percentage = "0", speed = null, isShowStartIcon = true, message = DALMEVIA.PCSuit.Properties.Resources.Task_SD_NO_SPACE, state = DALMEVIA.PCSuit.Properties.Resources.Task_Paused, dataContent = new TaskContent() { isSuccessFinished = false, @type = TaskContent.Type.WBX, path = JsonConvert.SerializeObject(task.Item), title = task.Item.caption } };
                                ViewFactory.TasksView.AddTask(mTasksParameter2);
                            }
                            else
                            {
                                // Queued at the front. The transfer starts at once only if the
                                // queue held nothing else; otherwise the task waits as READYTRANS
                                // for StartNextTrans.
                                mToimportlist.Insert(0, taskid);
                                if (mToimportlist.Count == 1)
                                {
                                    bool bret = task.StartTransfer(true);
                                    task.Status = bret ? TaskStatus.TRANSLATE : TaskStatus.TRANSERROR;
                                    if (!bret)
                                    {
                                        mToimportlist.Remove(taskid);

                                        LogEx.WARN("[Music]", "[music-import]DownFinishedCallback warning : task start failed id #" + taskid);
                                        ShowInternetTaskFinished(taskid, 1, DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Local);
                                    }
                                }
                                else
                                {
                                    task.Status = TaskStatus.READYTRANS;
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // The error path reads the table without checking the id, since the guard at the
                // top has already confirmed it.
                lock (mImporttasklist)
                {
                    App.MusicImport.MusicImportTask task = (App.MusicImport.MusicImportTask)mImporttasklist[taskid];
                    if (task != null)
                    {
                        task.Status = TaskStatus.DOWNLOADERROR;
                    }
                }

                // Error code -204 is reported with the timeout text; every other non-zero code
                // uses the general internet error text.
                ShowInternetTaskFinished(taskid, errorcode, errorcode == -204 ? DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Internet_Timeout : DALMEVIA.PCSuit.Properties.ResourcesMusic.Music_Import_Error_Internet);
            }

            // One slot is released for the finished download, whichever way it ended, before the
            // next READY task is looked for.
            this.mDownloadingcount--;
            LogEx.TRACE("[Music]", "[music-import]DownFinishedCallback mRunningcount-- id #" + taskid + " mRunningcount #" + mDownloadingcount);

            // Failures while starting the next download are only logged, so they do not propagate
            // to the task that called back.
            try
            {
                StartNextDownload();
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Music]", "[music-import]DownFinishedCallback Exception Message #" + ex.Message);
            }
        }

        /// <summary>
        /// Handles a delete request whose data is a SongItem JSON; only its id is used. The task is
        /// stopped according to its state, finished through CompleteTask with code 0, and removed
        /// from the view. The next transfer or download is then started to fill the freed place.
        /// </summary>
        protected override void OnRequestForwarded(string data)
        {
            try
            {
                SongItem item = JsonConvert.DeserializeObject<SongItem>(data);
                long iid = item.id;

                App.MusicImport.MusicImportTask task;
                lock (mImporttasklist)
                {
                    if (iid <= 0 || !mImporttasklist.ContainsKey(iid))
                    {
                        LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : id not exist #" + iid);
                        // Unknown ids are still finished and passed to ShowInternetTaskRemoved, so the caller's
                        // view is cleared.
                        ShowInternetTaskFinished(iid, 0, null);
                        ShowInternetTaskRemoved(iid);
                        return;
                    }
                    task = (App.MusicImport.MusicImportTask)mImporttasklist[iid];
                }

                if (task == null)
                {
                    LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : task is null #" + iid);
                    ShowInternetTaskFinished(iid, 0, null);
                    ShowInternetTaskRemoved(iid);
                    return;
                }

                // A queued or running transfer is stopped, and the queue moves on through
                // StartNextTrans. The download counter is not touched, because this task no longer
                // holds a download slot.
                if (task.Status == TaskStatus.TRANSLATE || task.Status == TaskStatus.READYTRANS)
                {
                    task.Stop();
                    task.Status = TaskStatus.DELETE;

                    CompleteTask(iid, 0);

                    StartNextTrans(iid);
                }
                else if (task.Status == TaskStatus.DOWNLOAD)
                {
                    task.Stop();
                    mDownloadingcount--;
                    task.Status = TaskStatus.DELETE;
                    CompleteTask(iid, 0);

                    StartNextDownload();
                }
                else
                {
                    // Tasks in any other state, such as READY or an error state, need no stop.
                    // They are only completed.
                    CompleteTask(iid, 0);
                }

                // The view removal is sent for every path that reaches this point, after the task
                // has been completed.
                ShowInternetTaskRemoved(iid);
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : Exception Message #" + ex.Message);
            }
        }

        /// <summary>
        /// Retry path. The task is reset to READY or DOWNLOAD depending on whether its file exists,
        /// then restarted through IsTaskStartable when the importer is idle, a download slot is
        /// free, or the id is already queued for transfer. A successful restart marks the importer
        /// BUSY.
        /// </summary>
        protected override void OnTaskFailed(long id)
        {
            ResetTask(id);
            if (ImportStatus.IDLE == mImportstatus ||
                IsImportBusy() ||
                IsInImportQueue(id)
                )
            {
                bool bret = IsTaskStartable(id);

                if (bret)
                {
                    mImportstatus = ImportStatus.BUSY;
                }
                else
                {
                    LogEx.WARN("[Music]", "[music-import]ImportStartOne warning : RestartOneTask failed");
                }
            }
        }

        /// <summary>
        /// Linear scan of the transfer queue. Callers read it inside and outside the lock on
        /// mImporttasklist.
        /// </summary>
        protected bool IsInImportQueue(long id)
        {
            foreach (long item in mToimportlist)
            {
                if (id == item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the status from disk: DOWNLOAD when the task's file exists, READY when it does not.
        /// A waiting progress is then shown. Unknown ids are only logged.
        /// </summary>
        protected void ResetTask(long id)
        {
            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]ResetTask warning : task id not exist #" + id);
                    return;
                }

                App.MusicImport.MusicImportTask task = (App.MusicImport.MusicImportTask)mImporttasklist[id];
                if (File.Exists(task.Item.filename))
                {
                    task.Status = TaskStatus.DOWNLOAD;
                }
                else
                {
                    task.Status = TaskStatus.READY;
                }

                ImportProgress progress = new ImportProgress();
                progress.message = DALMEVIA.PCSuit.Properties.Resources.Task_Waiting;
                progress.percent = -1;
                progress.speed = -1;
                ShowInternetTaskProgress(id, progress);
            }
        }

        /// <summary>
        /// Adds one portal song from JSON. Items without a URL are ignored. A URL already recorded
        /// in mMapsearchurls is answered with "{}" on the caller's id and not added again.
        /// Otherwise the item gets the next task id, default fields and a file name, is registered,
        /// marked READY, shown, and handed to CanStartImport.
        /// </summary>
        private void AddPortalMusic(string id, string data)
        {
            try
            {
                SongItem item = JsonConvert.DeserializeObject<SongItem>(data);
                if (string.IsNullOrEmpty(item.url))
                {
                    LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic url IsNullOrEmpty");
                    return;
                }

                // The check is by URL value, so the same song sent twice returns early here and
                // never gets a new id.
                if (null != mMapsearchurls && null != item.url && mMapsearchurls.ContainsValue(item.url))
                {
                    mJscallback(id, "{}");
                    return;
                }

                // Ids come from the shared counter mLasttaskid, incremented by one for each
                // accepted item, which keeps them positive and unique for OnItemAdded.
                item.id = mLasttaskid = mLasttaskid + 1;
                // Empty fields get defaults before the file name is built. With an empty artist,
                // title "Song" and an empty format, the name is "unknown - Song.mp3".
                if (string.IsNullOrEmpty(item.artist))
                {
                    item.artist = "unknown";
                }
                if (string.IsNullOrEmpty(item.album))
                {
                    item.album = "unknown";
                }
                if (string.IsNullOrEmpty(item.title))
                {
                    item.title = "unknown";
                }
                if (string.IsNullOrEmpty(item.format))
                {
                    item.format = "mp3";
                }

                // The name is cleaned of characters not allowed in file names and placed in the
                // offline folder. caption is the bare file name shown in the views.
                string fname = item.artist + " - " + item.title + "." + item.format;
                CoreUtils.Common.TypeConvert.RemoveUnAcceptedFileNameCharacter(ref fname);

                item.filename = CoreUtils.Common.Config.GetOfflineMusicPath() + fname;
                item.canadd = true;
                item.caption = Path.GetFileName(item.filename);

                // Maps the new id to its URL so that later adds of the same URL are caught by the
                // duplicate check.
                if (null != mMapsearchurls && !mMapsearchurls.ContainsKey(item.id))
                {
                    mMapsearchurls.Add(item.id, item.url);
                }

                long taskid = item.id;
                // OnItemAdded may refuse the item. The table lookup that follows is how that is
                // detected.
                OnItemAdded(item);

                App.MusicImport.MusicImportTask task;
                lock (mImporttasklist)
                {
                    task = (App.MusicImport.MusicImportTask)mImporttasklist[taskid];
                }
                if (task == null)
                {
                    LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + taskid);
                    return;
                }

                // READY is what CanStartImport and StartNextDownload look for. Autolrcpic is set
                // on every portal task.
                task.Status = TaskStatus.READY;

                task.Autolrcpic = true;
                ShowInternetTaskAdded(taskid, task.Item);

                // Starting is tried when the importer is idle or a download slot is free. The
                // importer is marked BUSY only if a download actually started.
                if (ImportStatus.IDLE == mImportstatus || IsImportBusy())
                {
                    bool bret = CanStartImport();

                    if (bret)
                    {
                        mImportstatus = ImportStatus.BUSY;
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic warning : Exception Message #" + ex.Message);
            }
        }

        /// <summary>
        /// Same steps as AddPortalMusic for each song in a JSON array, with two differences: album
        /// is not defaulted, and an empty source field is filled with the URL's domain name.
        /// Duplicate URLs are skipped silently, with no reply.
        /// </summary>
        private void AddPortalMusicList(string id, string data)
        {
            try
            {
                List<SongItem> items = JsonConvert.DeserializeObject<List<SongItem>>(data);
                foreach (SongItem item in items)
                {
                    if (string.IsNullOrEmpty(item.url))
                    {
                        LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic url IsNullOrEmpty");
                        continue;
                    }

                    if (null != mMapsearchurls && null != item.url && mMapsearchurls.ContainsValue(item.url))
                    {
                        continue;
                    }

                    // Each accepted item takes the next value of mLasttaskid, so items later in
                    // the array get larger ids than earlier ones.
                    item.id = mLasttaskid = mLasttaskid + 1;
                    if (string.IsNullOrEmpty(item.from))
                    {
                        item.from = CoreUtils.Common.TypeConvert.GetUrlDomainName(item.url);
                    }
                    if (string.IsNullOrEmpty(item.artist))
                    {
                        item.artist = "unknown";
                    }
                    if (string.IsNullOrEmpty(item.title))
                    {
                        item.title = "unknown";
                    }
                    if (string.IsNullOrEmpty(item.format))
                    {
                        item.format = "mp3";
                    }

                    string fname = item.artist + " - " + item.title + "." + item.format;
                    CoreUtils.Common.TypeConvert.RemoveUnAcceptedFileNameCharacter(ref fname);

                    item.filename = CoreUtils.Common.Config.GetOfflineMusicPath() + fname;
                    item.canadd = true;
                    item.caption = Path.GetFileName(item.filename);

                    if (mMapsearchurls != null && !mMapsearchurls.ContainsKey(item.id))
                    {
                        mMapsearchurls.Add(item.id, item.url);
                    }

                    long taskid = item.id;
                    OnItemAdded(item);

                    App.MusicImport.MusicImportTask task;
                    lock (mImporttasklist)
                    {
                        task = (App.MusicImport.MusicImportTask)mImporttasklist[taskid];
                    }
                    // A missing task returns from the whole method, not just this item.
                    if (task == null)
                    {
                        LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + taskid);
                        return;
                    }

                    task.Status = TaskStatus.READY;

                    task.Autolrcpic = true;
                    ShowInternetTaskAdded(taskid, task.Item);

                    if (ImportStatus.IDLE == mImportstatus || IsImportBusy())
                    {
                        bool bret = CanStartImport();

                        if (bret)
                        {
                            mImportstatus = ImportStatus.BUSY;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the single-item path, a failure here is also passed to the global
                // exception handler after being logged.
                LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusicArray warning : Exception Message #" + ex.Message);

                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Despite its name, the id parameter holds the search text. Empty text is logged and
        /// nothing is sent.
        /// </summary>
        private void ShowSearchKey(string id)
        {
            try
            {
                string data = id;
                if (string.IsNullOrEmpty(data))
                {
                    LogEx.WARN("[Music]", "[music-import]AddAndStartSearchMusic search key IsNullOrEmpty");
                    return;
                }

                string strjson;
                if (this.mJscallback != null)
                {
                    // The text is serialised as a JSON string, so quotes and backslashes are
                    // escaped. For the text abc, the message is {"query":"abc"}. Nothing is sent
                    // when no callback is set.
                    strjson = "{\"query\":" + JsonConvert.SerializeObject(data) + "}";
                    mJscallback("music_portal_search_show", strjson);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]AddAndStartSearchMusic warning : Exception Message #" + ex.Message);
            }
        }
    }
}
