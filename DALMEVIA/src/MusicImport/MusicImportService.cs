/*
 * Runs music import tasks for a script-driven page and mirrors their state in a task panel. Each
 * Handle method takes a JSON argument and either acts on import tasks or builds a page of songs.
 * Chosen files and search results become SongItem entries in mCurselectedlist, filtered for
 * repeated file names or urls, and SendSelectedList returns that page through the callback. Tasks
 * live in static collections that every instance shares, and mImporttasklist is the lock for them.
 * StartNextTrans starts at most one queued task per call; OnTranslateFinished records each result,
 * starts the next task and signals list refreshes. Panel updates use separate LOCAL and INTERNET
 * methods through ViewFactory.TasksView, and the virtual hooks are no-ops or return fixed values
 * unless overridden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Newtonsoft.Json;

using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Music;

using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Adapter;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Adapter.Music;

using CommandDelegates;
using App.Music.Commands;
using App.Music.Tags;
using App.MusicImport;
using MusicImport.Paging;
using MusicImport.Models;
using MusicImport.Requests;
using TaskManagement;
using ImportStatus = DALMEVIA.PCSuit.Adapter.Music.ImportStatus;
using LogEx = CoreUtils.Common.LogEx;
using MusicInfo = DALMEVIA.PCSuit.Adapter.Music.MusicInfo;

namespace MusicImport
{
    class MusicImportService
    {
        /// <summary>
        /// URL prefixes used only by ShowInternetTaskFinished, which rewrites an item url that
        /// contains mTop100Download into mTop100 followed by the id taken from that url.
        /// </summary>
        protected const string mTop100 = "http://partner.top100.cn/down.aspx?id=";
        protected const string mTop100Download = "http://partner.top100.cn/down2.ashx?api_key=YOUR_API_KEY&productid=";

        protected const int COUNT_TO_REFRESH_LIST = 2;

        /// <summary>
        /// Sends results to the script side as a callback name and a JSON string; "{}" is passed
        /// when only a signal is needed.
        /// </summary>
        protected CommandHandler mJscallback;
        /// <summary>
        /// The page being built from selected files or search results; SendSelectedList serializes
        /// it and then replaces it with a new empty page.
        /// </summary>
        protected SongListPage mCurselectedlist = null;

        /// <summary>
        /// Set to BUSY by StartAllImportTasks when CanStartImport agrees, and back to FREE by
        /// OnTranslateFinished once no more work is left.
        /// </summary>
        protected ImportStatus mImportstatus;

        /// <summary>
        /// 文件名排重map
        /// </summary>
        protected Hashtable mMapfilenames;

        /// <summary>
        /// 下载url排重map
        /// </summary>
        protected Hashtable mMapsearchurls;
        protected Hashtable mMapdownloadurls;

        protected long mDownloadingcount;
        /// <summary> 
        /// use to display current import packet count
        /// </summary> 
        protected long mImportcount;
        /// <summary>
        /// Counts local tasks announced or begun in the panel; ShowLocalTaskFinished decrements it
        /// on errors, and ShowLocalTaskProgress ignores progress while it is zero or less.
        /// </summary>
        protected long mTotalcount;
        /// <summary>
        /// Successful transfers since the last full finish; OnTranslateFinished uses its parity to
        /// throttle list refreshes and clears it when everything is done.
        /// </summary>
        protected long mSuccesscount;
        /// <summary>
        /// Panel title shared by all local tasks, set by BeginLocalImport and reused by the local
        /// progress and finish entries.
        /// </summary>
        private string mImportlocalcaption;
        /// <summary>
        /// Error flag for a single ShowLocalTaskFinished call; that method sets it from errcode and
        /// clears it again before returning.
        /// </summary>
        private long mErrorcount;

        /// <summary>
        /// use to generate unique task id
        /// </summary> 
        protected static long mLasttaskid;
        /// <summary>
        /// Maps a task id to its MusicImportTask. It is static, so every instance shares it, and it
        /// is also the lock for mImportidlist and mToimportlist.
        /// </summary>
        protected static Hashtable mImporttasklist;
        /// <summary>
        /// Ids of all known tasks in the order they were added; StartAllImportTasks,
        /// StopAllImportTasks and ImportSelectCancelAll walk it, and CompleteTask returns its
        /// count.
        /// </summary>
        protected static List<long> mImportidlist;
        /// <summary>
        /// Ids waiting to be transferred, in queue order; StartNextTrans removes the finished id
        /// and then scans the remaining ids from the front.
        /// </summary>
        protected static List<long> mToimportlist;
        protected static AutoStartTaskManager mTransferManager;
        protected static MusicCommandAdapter mMusicdata;

        /// <summary>
        /// Per-instance dedup maps and the page are always created new, but the static collections,
        /// transfer manager and adapter are created only by the first instance, so later instances
        /// reuse them. Any exception goes to GlobalException instead of leaving the constructor.
        /// </summary>
        internal MusicImportService(CommandHandler jsCallback)
        {
            try
            {
                mJscallback = jsCallback;
                mMapfilenames = new Hashtable();
                mMapsearchurls = new Hashtable();
                mCurselectedlist = new SongListPage();

                if (mImporttasklist == null)
                {
                    mImporttasklist = new Hashtable();
                }
                if (mImportidlist == null)
                {
                    mImportidlist = new List<long>();
                }
                if (mToimportlist == null)
                {
                    mToimportlist = new List<long>();
                }
                if (null == mTransferManager)
                {
                    mTransferManager = AutoStartTaskManager.GetInstance();
                }
                if (null == mMusicdata)
                {
                    mMusicdata = new MusicCommandAdapter();
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Calls Stop on every task in mImportidlist while holding the table lock, so no task can
        /// be added or removed during the loop.
        /// </summary>
        internal void StopAllImportTasks()
        {
            MusicImportTask task;
            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    task = (MusicImportTask)mImporttasklist[id];
                    task.Stop();
                }
            }
        }

        internal void HandleNoOpRequest(string dllpath, string args)
        {
            this.ImportSelectInterrupt();
        }
        
        /// <summary>
        /// args is a JSON SongItem; only its id is used, and the task is dropped from every
        /// collection without any panel update.
        /// </summary>
        internal void HandleDeleteTaskRequest(string dllpath, string args)
        {
            SongItem ob = JsonConvert.DeserializeObject<SongItem>(args);
            long internetid = ob.id;
            this.ImportSelectDeleteOne(internetid);
        }
        
        internal void HandleClearUnstartedTasksRequest(string dllpath, string args)
        {
            this.ImportSelectCancelAll();
        }
        
        /// <summary>
        /// args is a JSON SongImportRequest; its kuwo flag becomes the auto-fetch setting and
        /// listname becomes the target list for every NEW task.
        /// </summary>
        internal void HandleStartImportRequest(string dllpath, string args)
        {
            SongImportRequest ob = JsonConvert.DeserializeObject<SongImportRequest>(args);
            bool bautoget = ob.kuwo;
            string slistname = ob.listname;
            this.StartAllImportTasks(bautoget, slistname);
        }
        
        internal void HandleClearUnstartedListRequest(string dllpath, string args)
        {
            this.ImportSelectCancelUnstarted();
        }
        
        /// <summary>
        /// args is a JSON SongItem whose id selects the task. A task already in DOWNLOADERROR goes
        /// straight to OnTaskFailed. Otherwise the device state decides the outcome, and the task
        /// type falls back to INTERNET when the id is unknown.
        /// </summary>
        internal void HandleStartTaskRequest(string dllpath, string args)
        {
            SongItem ob = JsonConvert.DeserializeObject<SongItem>(args);
            long id = ob.id;

            MusicImportTask task = null;
            if (mImporttasklist.ContainsKey(id))
            {
                task = mImporttasklist[id] as MusicImportTask;
                if (null != task)
                {
                    if (task.Status == DALMEVIA.PCSuit.Adapter.Music.TaskStatus.DOWNLOADERROR)
                    {
                        this.OnTaskFailed(id);
                        return;
                    }
                }
            }

            DALMEVIA.PCSuit.Adapter.Music.TaskType tasktype = DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET;
            if (task != null)
            {
                tasktype = task.Type;
            }

            // Without a usable device, the task is only shown as paused with a reason. Device
            // states not listed here leave the panel untouched. An unknown id or a task without
            // an item leaves the title empty in the paused cases.
            DeviceConnectionStatus type = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            switch (type)
            {
                case DeviceConnectionStatus.ADBUnauthorized:
                    {
                        DALMEVIA.PCSuit.View.TaskViewer.TasksData data = new DALMEVIA.PCSuit.View.TaskViewer.TasksData();
                        data.type = (tasktype == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)?DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal:DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet;
                        data.id = id.ToString();
                        data.isShowCancelIcon = true;
                        data.isShowRetryIcon = false;
                        data.status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Pause;
                        data.title = (null == task || null == task.Item) ? null : task.Item.caption;
                        data.message = Resources.Task_Wait_Device;
                        data.state = Resources.Task_Paused;
                        data.percentage = null;
                        data.speed = null;
                        ViewFactory.TasksView.AddTask(data);
                        break;
                    }
                case DeviceConnectionStatus.SDCardMissing:
                    {
                        DALMEVIA.PCSuit.View.TaskViewer.TasksData data = new DALMEVIA.PCSuit.View.TaskViewer.TasksData();
                        data.type = (tasktype == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL) ? DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal : DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet;
                        data.id = id.ToString();
                        data.isShowCancelIcon = true;
                        data.isShowRetryIcon = false;
                        data.status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Pause;
                        data.title = (null == task || null == task.Item) ? null : task.Item.caption;
                        data.message = Resources.Task_Insert_SDCard;
                        data.state = Resources.Task_Paused;
                        data.percentage = null;
                        data.speed = null;
                        ViewFactory.TasksView.AddTask(data);
                        break;
                    }
                case DeviceConnectionStatus.Connected:
                case DeviceConnectionStatus.MTPDeviceAndADBDevice:
                case DeviceConnectionStatus.SdCardNormalCanTransfer:
                    {
                        // The space check needs both a known task and an item. With too little
                        // space the task is shown paused with a start icon and the method returns;
                        // otherwise it goes through OnTaskFailed.
                        if ((null!=task && null != task.Item) && (ViewUtils.GetSDCardAvaibableSize() < task.Item.filesize))
                        {
                            DALMEVIA.PCSuit.View.TaskViewer.TasksData data = new DALMEVIA.PCSuit.View.TaskViewer.TasksData();
                            data.type = (tasktype == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL) ? DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal : DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet;
                            data.status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Unknown;
                            data.id = id.ToString();

                            data.title = null;
                            data.isShowCancelIcon = true;
                            data.percentage = "0";
                            data.speed = null;
                            data.isShowStartIcon = true;
                            data.message = Resources.Task_SD_NO_SPACE;
                            data.state = Resources.Task_Paused;

                            data.dataContent = new TaskContent();
                            data.dataContent.isSuccessFinished = false;
                            data.dataContent.type = TaskContent.Type.TYPE_MUSIC_LOCAL;
                            data.dataContent.path = JsonConvert.SerializeObject(task.Item);
                            data.dataContent.title = task.Item.caption;
                            ViewFactory.TasksView.AddTask(data);
                            return;
                        }

                        this.OnTaskFailed(id);
                        break;
                    }
            }
        }

        internal void HandleForwardRequest(string dllpath, string args)
        {
            this.OnRequestForwarded(args);
        }

        #region [JS afterSend]
        /// <summary>
        /// Drops the sent page so the next selection or search starts from an empty list.
        /// </summary>
        protected void ResetSelectedList()
        {
            mCurselectedlist = null;
            mCurselectedlist = new SongListPage();
        }

        /// <summary>
        /// Adds one local file to the page and returns its new id, or -1 if the file name is
        /// already recorded in mMapfilenames; in that case only existcount on the page goes up. The
        /// file name map is keyed by task id, so ContainsValue checks the name against every entry.
        /// </summary>
        protected long AddSelectedTask(string filename, long filesize, MusicFileItemInfo item)
        {
            if ((null != mMapfilenames) && (null != filename) && mMapfilenames.ContainsValue(filename))
            {
                LogEx.WARN("[Music]", "[music-import]AddSelectedTask warning : filename exist #" + filename);

                mCurselectedlist.existcount++;
                return -1;
            }

            SongItem task = new SongItem();
            
            // Without a MusicFileItemInfo, tags are read through MusicInfo from the file name. If
            // that throws, the exception is logged and title, artist, album and duration keep
            // their defaults while the item is still added.
            if (null == item)
            {
                try
                {
                    MusicInfo info = new MusicInfo();
                    info.Filename = filename;
                    task.title = info.Title;
                    task.artist = info.Artist;
                    task.album = info.Album;
                    task.duration = info.Duration;
                }
                catch (Exception ex)
                {
                    LogEx.WARN("[Music]", "[music-import]AddSelectedTask Exception " + ex.Message);
                }
            }
            else
            {
                task.title = item.title;
                task.artist = item.artist;
                task.album = item.album;
                task.duration = item.duration;
            }

            // Ids wrap before long.MaxValue; once mLasttaskid reaches long.MaxValue-2 it is reset
            // to 0, so the next id handed out is 1.
            if (mLasttaskid >= (long.MaxValue-2))//防止整型溢出
            {
                mLasttaskid = 0;
            }
            task.id = ++mLasttaskid;
            // Only the last path segment is shown, e.g. "C:\Music\a.mp3" gives the caption
            // "a.mp3".
            task.caption = Path.GetFileName(filename);

            task.filesize = filesize;
            task.filename = filename;
            
            this.mCurselectedlist.items.Add(task);

            // Records the file name under the new id so a later call with the same name is
            // rejected; RemoveTask deletes the entry again by id.
            if ((null != mMapfilenames) && (!mMapfilenames.ContainsKey(task.id)))
            {
                mMapfilenames.Add(task.id, task.filename);
            }

            this.OnItemAdded(task);

            return task.id;
        }

        protected void OnImportReset()
        {
        }

        /// <summary>
        /// A result whose url is already recorded is not added; the callback still gets "{}" so the
        /// script side receives an answer. A null url skips the duplicate check.
        /// </summary>
        protected void AddSearchResult(SongItem task, string callbackname)
        {
            if (null == task)
            {
                return;
            }
            
            if ((null != mMapsearchurls) && (null!=task.url) && mMapsearchurls.ContainsValue(task.url))
            {
                mJscallback(callbackname, "{}");
                return;
            }
            if ((null != mMapsearchurls) && (!mMapsearchurls.ContainsKey(task.id)))
            {
                mMapsearchurls.Add(task.id, task.url);
            }

            this.mCurselectedlist.items.Add(task);

            this.OnItemAdded(task);
        }

        /// <summary>
        /// Fills the page with search results, which are not recorded in mMapsearchurls, so repeats
        /// inside one batch are all listed. Results whose url is already recorded are listed with
        /// canadd false. Any exception is only traced, so items added before it stay on the page
        /// and canpre and cannext keep their old values.
        /// </summary>
        protected void AddSearchResults(List<MusicFileItemInfo> existItems, bool bpre, bool bnext)
        {
            try
            {
                SongItem task;

                foreach (MusicFileItemInfo info in existItems)
                {
                    if (null != info)
                    {
                        task = new SongItem();
                        task.title = info.title;
                        task.artist = info.artist;
                        task.album = info.album;
                        task.duration = info.duration;
                        task.format = info.format;
                        // Unlike AddSelectedTask, there is no wrap check before this id increment.
                        task.id = ++mLasttaskid; 
                        task.filesize = info.filesize;
                        task.url = info.url;
                        // The target file name is the offline music folder plus "artist -
                        // title.format", e.g. artist "A", title "B" and format "mp3" give "A -
                        // B.mp3" as the caption.
                        task.filename = Config.GetOfflineMusicPath() + info.artist + " - " + info.title + "." + info.format;
                        task.canadd = true;
                        if ((null != mMapsearchurls) &&(null!=info.url) && mMapsearchurls.ContainsValue(info.url))
                        {
                            task.canadd = false;
                        }
                        task.caption = Path.GetFileName(task.filename);
                        this.mCurselectedlist.items.Add(task);
                    }
                }

                mCurselectedlist.canpre = bpre;
                mCurselectedlist.cannext = bnext;
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Music]", "[music-import]AddSearchResult Exception Message #" + e.Message);
            }
        }

        /// <summary>
        /// An empty page is still serialized and sent, with a warning logged, so the script side
        /// always gets an answer. A null page only logs an error. In every case the page is
        /// replaced with a new empty one afterwards.
        /// </summary>
        protected void SendSelectedList(string callbackname)
        {
            if ((null != mCurselectedlist) && (mCurselectedlist.items.Count > 0))
            {
                string args = JsonConvert.SerializeObject(mCurselectedlist);
                if ((null != mJscallback) && (null != args))
                {
                    mJscallback(callbackname, args);
                }
            }
            else if (null != mCurselectedlist)
            {
                LogEx.WARN("[Music]", "[music-import]SendSelectedTask warning : items is empty #");

                string arg = JsonConvert.SerializeObject(mCurselectedlist);
                if ((null != mJscallback) && (null != arg))
                {
                    mJscallback(callbackname, arg);
                }
            }
            else
            {
                LogEx.ERROR("[Music]", "[music-import]SendSelectedTask error : mCurselectedlist is null #");
            }

            this.ResetSelectedList();
        }

        #endregion

        #region [task action]
        private void ImportSelectInterrupt() { }

        /// <summary>
        /// Ids of 0 or below, or ids not in the table, are logged and ignored. The check holds the
        /// lock but RemoveTask takes it again separately, and removing an id that is already gone
        /// changes nothing.
        /// </summary>
        private void ImportSelectDeleteOne(long id)
        {
            lock (mImporttasklist)
            {
                if ((id <= 0) || (!mImporttasklist.ContainsKey(id)))
                {
                    LogEx.WARN("[Music]", "[music-import]ImportSelectDeleteOne warning : id not exist #" + id);
                    return;
                }
            }

            RemoveTask(id);
        }

        /// <summary>
        /// Only READY tasks are dropped. Their ids are collected first and removed after the loop,
        /// because RemoveTask changes mImportidlist and a List cannot be changed while a foreach is
        /// walking it.
        /// </summary>
        private void ImportSelectCancelAll()
        {
            List<long> todels = new List<long>();
            MusicImportTask task;
            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    task = (MusicImportTask)mImporttasklist[id];
                    if (task.Status == DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READY)
                    {
                        todels.Add(id);
                    }
                }
            }

            foreach (long id in todels)
            {
                RemoveTask(id);
            }
        }
        
        protected void StartAllImportTasks(bool bautoget, string slistname)
        {
            MusicImportTask task;

            // A copy of mImportidlist is taken under the lock and enumerated, so tasks added or
            // removed on another thread during this loop do not disturb it.
            List<long> ids;
            lock (mImporttasklist)
            {
                ids = new List<long>(mImportidlist);
            }
            foreach (long id in ids)
            {
                lock (mImporttasklist)
                {
                    task = (MusicImportTask)mImporttasklist[id];
                }
                if (null == task)
                {
                    LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + id);
                    continue;
                }

                // Only NEW tasks are made READY and announced in the panel. The auto-fetch flag and
                // target list name are applied here, so they must be set before any transfer starts.
                if (task.Status == DALMEVIA.PCSuit.Adapter.Music.TaskStatus.NEW)
                {
                    task.Status = DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READY;
                    task.Autolrcpic = bautoget;
                    task.Listname = slistname;

                    if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)
                    {
                        ShowLocalTaskAdded(id, task.Item);
                    }
                    else if(task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET)
                    {
                        ShowInternetTaskAdded(id, task.Item);
                    }
                }
            }

            // The status becomes BUSY only when an override of CanStartImport returns true; with
            // the base hooks, which return false, it never changes here.
            if ((mImportstatus == ImportStatus.FREE) || IsImportBusy())
            {
                if (CanStartImport())
                {
                    mImportstatus = ImportStatus.BUSY;
                }
            }
        }

        private void ImportSelectCancelUnstarted()
        {
            this.ImportSelectCancelAll();
        }

        /// <summary>
        /// Hooks with fixed defaults: the void ones do nothing, CanStartImport, IsTaskStartable,
        /// IsImportBusy and ShouldForceFinish return false, and IsQueueEmpty returns true. The
        /// behaviour of the start and finish logic depends on how these are overridden.
        /// </summary>
        protected virtual void OnTaskFailed(long id)
        {
        }

        protected virtual void OnRequestForwarded(string task)
        {
        }

        protected virtual void OnItemAdded(SongItem task)
        {
        }

        protected virtual bool CanStartImport()
        {
            return false;
        }

        protected virtual bool IsTaskStartable(long taskid)
        {
            return false;
        }

        protected virtual bool IsImportBusy()
        {
            return false;
        }

        protected virtual bool IsQueueEmpty() { return true; }

        protected virtual bool ShouldForceFinish()
        {
            return false;
        }
        #endregion

        #region [util]
        /// <summary>
        /// Drops the finished id from the queue and tries to start one of the remaining queued
        /// tasks, returning whether one started. An empty queue returns false at once. For example,
        /// with queue [5, 7] and finishedid 5, only 7 is scanned; a finishedid of 0 or below
        /// removes nothing.
        /// </summary>
        protected bool StartNextTrans(long finishedid)
        {
            bool started = false;
            MusicImportTask task;
            List<long> toscan;
            lock (mImporttasklist)
            {
                if (mToimportlist.Count == 0)
                {
                    LogEx.WARN("[Music]", "[music-import]StartNextTrans trace : mToimportlist.Count == 0 id #" + finishedid);
                    return false;
                }

                if (finishedid > 0)
                {
                    mToimportlist.Remove(finishedid);
                }
                if (mToimportlist.Count == 0)
                {
                    LogEx.WARN("[Music]", "[music-import]StartNextTrans trace : Remove mToimportlist.Count == 0 id #" + finishedid);
                    return false;
                }
                toscan = new List<long>(mToimportlist);
            }

            // The scan goes through mToimportlist in queue order and stops at the first task that
            // starts. A task with too little SD space is shown as paused with a start icon and
            // stays queued. A task that fails to start is marked TRANSLATEFAIL and shown as
            // finished with an error, and the scan moves on. A copy of the list taken under the
            // lock is enumerated, so changes by another thread during the scan do not disturb it.
            foreach (long id in toscan)
            {
                lock (mImporttasklist)
                {
                    task = (MusicImportTask)mImporttasklist[id];
                }

                if (null == task)
                {
                    LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : task is null id #" + id);
                }
                else if ((task.Status == DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READYTRANS) || (task.Status == DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READY))
                {
                    if ((null!=task.Item) && (ViewUtils.GetSDCardAvaibableSize() < task.Item.filesize))
                    {
                        DALMEVIA.PCSuit.View.TaskViewer.TasksData data = new DALMEVIA.PCSuit.View.TaskViewer.TasksData();
                        data.type = (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL) ? DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal : DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet;
                        data.status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Unknown;
                        data.id = id.ToString();

                        data.title = null;
                        data.isShowCancelIcon = true;
                        data.percentage = "0";
                        data.speed = null;
                        data.isShowStartIcon = true;
                        data.message = Resources.Task_SD_NO_SPACE;
                        data.state = Resources.Task_Paused;

                        data.dataContent = new TaskContent();
                        data.dataContent.isSuccessFinished = false;
                        data.dataContent.type = TaskContent.Type.TYPE_MUSIC_LOCAL;
                        data.dataContent.path = JsonConvert.SerializeObject(task.Item);
                        data.dataContent.title = task.Item.caption;
                        ViewFactory.TasksView.AddTask(data);
                    }
                    else
                    {
                        // Both the READY and READYTRANS states may start; on success the task
                        // becomes TRANSLATE and the scan stops, so only one transfer is started
                        // per call.
                        started = task.StartTransfer(true);
                        task.Status = (started == true) ? DALMEVIA.PCSuit.Adapter.Music.TaskStatus.TRANSLATE : DALMEVIA.PCSuit.Adapter.Music.TaskStatus.TRANSLATEFAIL;
                        if (started == true)
                        {
                            break;
                        }
                        LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : task start failed id #" + id);
                        if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)
                        {
                            // A start failure is reported with error code 1 and the local-import
                            // error text, for local and internet tasks alike.
                            ShowLocalTaskFinished(id, 1, ResourcesMusic.Music_Import_Error_Local);
                        }
                        else if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET)
                        {
                            ShowInternetTaskFinished(id, 1, ResourcesMusic.Music_Import_Error_Local);
                        }
                    }
                }
                else
                {
                    LogEx.TRACE("[Music]", "[music-import]StartNextTrans not ready #" + id + " #" + task.Status);
                }
            }

            if (!started)
            {
                LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : no task started");
            }

            return started;
        }

        /// <summary>
        /// Sends progress to the local or internet panel entry based on the task type. An unknown
        /// id makes the Hashtable indexer return null, so nothing is shown.
        /// </summary>
        protected void UpdateTaskProgress(long taskid, ImportProgress record)
        {
            MusicImportTask task;

            lock (mImporttasklist)
            {
                task = (MusicImportTask)mImporttasklist[taskid];
            }
            if (task != null)
            {
                if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)
                {
                    ShowLocalTaskProgress(taskid, record);
                }
                else if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET)
                {
                    ShowInternetTaskProgress(taskid, record);
                }
            }
        }

        /// <summary>
        /// Called when a transfer ends, with errcode 0 meaning success. An unknown id is still
        /// completed in the panel; lock in C# can be entered again by the same thread, so
        /// CompleteTask can lock again inside this block.
        /// </summary>
        protected void OnTranslateFinished(long taskid, long errcode)
        {
            LogEx.WARN("[Music]", "[music-import]FinishedCallback trace : translate finish id #" + taskid + " errcode #" + errcode);

            MusicImportTask task;
            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(taskid))
                {
                    LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task id not exist #" + taskid);
                    CompleteTask(taskid, 0);
                    return;
                }
                task = (MusicImportTask)mImporttasklist[taskid];
            }
            if (null == task)
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task is null id #" + taskid);
                return;
            }

            // A status other than TRANSLATE is only logged, and the result is still processed.
            if (task.Status != DALMEVIA.PCSuit.Adapter.Music.TaskStatus.TRANSLATE)
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task status wrong #" + task.Status);
            }

            // Stays -1 on the error path, so only a success can report "no tasks left" through the
            // Tlen == 0 check below.
            int Tlen = -1;
            if (errcode == 0)
            {
                mSuccesscount++;
                task.Status = DALMEVIA.PCSuit.Adapter.Music.TaskStatus.DELETE;
                Tlen = CompleteTask(taskid, 0);
            }
            else
            {
                // A failed task is marked ERROR and stays in the table and id list; StartNextTrans
                // below removes only its queue entry.
                task.Status = DALMEVIA.PCSuit.Adapter.Music.TaskStatus.ERROR;

                if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)
                {
                    ShowLocalTaskFinished(taskid, errcode, ResourcesMusic.Music_Import_Error_Local);
                }
                else if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET)
                {
                    ShowInternetTaskFinished(taskid, errcode, ResourcesMusic.Music_Import_Error_Local);
                }
            }

            bool nextStarted = StartNextTrans(taskid);
            bool buiupdate = false;
            // && binds tighter than ||, so this reads as (no next task started and queue empty) or
            // ShouldForceFinish().
            if ((!nextStarted) && IsQueueEmpty() || ShouldForceFinish())
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback trace : all task finish");

                mImportstatus = ImportStatus.FREE;
                buiupdate = true;
                mSuccesscount = 0;
            }

            // A full finish sends music_finish_init_list. Otherwise the list is refreshed after
            // odd success counts only: successes 1 and 3 send music_js_init_list, while 2 and 4
            // send nothing.
            if ((Tlen == 0) || (buiupdate == true))
            {
                mImportstatus = ImportStatus.FREE;
                mJscallback("music_finish_init_list", "{}");
            }
            else if (mSuccesscount % 2 == 1)
            {
                mJscallback("music_js_init_list", "{}");
            }
        }
        #endregion

        #region [list op]
        /// <summary>
        /// Reads the table without the lock and returns null for an unknown id.
        /// </summary>
        protected MusicImportTask FindTask(long id)
        {
            if (mImporttasklist.ContainsKey(id))
            {
                return (MusicImportTask)mImporttasklist[id];
            }
            return null;
        }

        /// <summary>
        /// Removes the id from the queue, the id list, the table and both dedup maps under one
        /// lock, so the collections stay in step. Missing ids are ignored by both List.Remove and
        /// Hashtable.Remove, and the task panel is not touched.
        /// </summary>
        protected void RemoveTask(long id)
        {
            lock (mImporttasklist)
            {
                mToimportlist.Remove(id);
                mImportidlist.Remove(id);
                mImporttasklist.Remove(id);
                mMapfilenames.Remove(id);
                mMapsearchurls.Remove(id);
            }
        }
        #endregion

        /// <summary>
        /// Shows the task as finished in the panel, then removes it. Returns how many task ids are
        /// left, which OnTranslateFinished treats as "all done" when it is 0. An unknown id is
        /// still removed and counted.
        /// </summary>
        protected int CompleteTask(long taskid, int retval)
        {
            MusicImportTask task;
            lock (mImporttasklist)
            {
                task = (MusicImportTask)mImporttasklist[taskid];
            }
            if (null != task)
            {
                if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.LOCAL)
                {
                    ShowLocalTaskFinished(taskid, retval, null);
                }
                else if (task.Type == DALMEVIA.PCSuit.Adapter.Music.TaskType.INTERNET)
                {
                    ShowInternetTaskFinished(taskid, 0, null);
                }
            }

            RemoveTask(taskid);
            return mImportidlist.Count;
        }

        #region [Task View]
        /// <summary>
        /// Adds a pending internet entry to the panel; the serialized SongItem travels in
        /// dataContent.path.
        /// </summary>
        public void ShowInternetTaskAdded(long id, SongItem task)
        {
            string caption = task.caption;
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetAddTask trace : id #" + id + " caption #" + caption);

            ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData(){ 
                    type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, 
                    id = id.ToString(),
                    isShowCancelIcon = true,
                    isShowRetryIcon = false,
                    status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Pending, //等待状态
                    message = Resources.Task_Download,
                    state = Resources.Task_Queuing,

                    dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent(){title = caption, path = JsonConvert.SerializeObject(task), size = 0, type = TaskContent.Type.TYPE_MUSIC_INTERNET},

                    /* 定制参数 */
                    title = caption,                
                });
        }

        /// <summary>
        /// 该方法为任务完成后调用，不仅仅为完成（状态）广播
        /// </summary>
        protected void ShowInternetTaskFinished(long taskid, long errcode, string msg)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetFinishTask trace : id #" + taskid + " errcode #" + errcode + " msg #" + msg);

            // Set when the id is no longer in the table; FindTask then returns null as well and
            // the method returns early.
            bool buiupdate = false;
            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(taskid))
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetFinishTask warning : task id not exist #" + taskid);
                    buiupdate = true;
                }
            }

            MusicImportTask task = FindTask(taskid);
            if (null == task)
            {
                return;
            }

            // Rewrites an mTop100Download url into an mTop100 url. For url = mTop100Download +
            // "123&x=1", the prefix is stripped to "123&x=1", '&' is at index 3, and the new url
            // is mTop100 + "123". With no '&', or '&' first, the url is left as it is. The
            // rewritten url is the one serialized into the panel entry.
            if ((null != task.Item) && (!string.IsNullOrEmpty(task.Item.url)) && (-1 != task.Item.url.IndexOf(mTop100Download)))
            {
                string str = task.Item.url.Replace(mTop100Download, "");
                int i = str.IndexOf('&');
                if (i>0)
                {
                    task.Item.url = mTop100 + str.Substring(0, i);
                }
            }

            // A failure is shown as an Error entry with msg and the item kept in dataContent, so
            // the panel still holds what is needed to describe the task.
            if (errcode != 0)
            {
                ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData(){ type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, 
                    status=DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Error, id=taskid.ToString(), 
                    title=null, isShowCancelIcon=true, isShowRetryIcon=false, percentage="0", state= Resources.Task_Failed, 
                    speed=null,  message=msg,
                    dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent(){isSuccessFinished = false, 
                        type = TaskContent.Type.TYPE_MUSIC_INTERNET, 
                        path = JsonConvert.SerializeObject(task.Item), 
                        title = (null == (task.Item))?"":task.Item.caption}
                });
            }
            else
            {
                // A successful download counts as offline while ADB is unauthorized or the SD card
                // has no space; the entry is then shown paused with a start icon instead of
                // completed.
                bool bOffline = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.ADBUnauthorized ||
                   CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.SdCardNormalNoSpace;
                {
                    LogEx.TRACE("[Music]", "[music-import]TaskViewInternetFinishTask trace : bOffline #" + bOffline);
                    if (bOffline)
                    {
                        ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData { type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, 
                            id = taskid.ToString(),
                            isShowCancelIcon = true,
                            isShowStartIcon = true,
                            status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Pause,
                            message = Resources.Task_Wait_Device,
                            state = Resources.Task_Paused,
                            title = null,

                            dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent(){isSuccessFinished = false, 
                                type = TaskContent.Type.TYPE_MUSIC_LOCAL, 
                                path = JsonConvert.SerializeObject(task.Item), 
                                title = (null == (task.Item))?"":task.Item.caption}
                        });
                        return; 
                    }

                    ViewFactory.TasksView.CompleteTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData(){ type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, 
                        id=taskid.ToString(), 
                        status= (errcode!=0 && !buiupdate)?DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Error:DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Finished, 
                        title=null, 
                        isShowCancelIcon=true, 
                        isShowRetryIcon=(errcode!=0 && !buiupdate)?true:false, 
                        message=msg,
                        percentage=(errcode!=0 && !buiupdate)?"0":"100", 
                        state=(errcode!=0 && !buiupdate)?Resources.Task_Failed:Resources.Task_Finished,
                        speed=null, 
                        dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent(){isSuccessFinished = false, 
                            type = TaskContent.Type.TYPE_MUSIC_LOCAL, 
                            path = JsonConvert.SerializeObject(task.Item), 
                            title = (null == (task.Item))?"":task.Item.caption}
                   });
                }
            }
        }

        /// <summary>
        /// The existence and status checks run under the lock. Progress is shown only for DOWNLOAD,
        /// TRANSLATE, READY and READYTRANS; other states are logged and skipped. For example,
        /// percent 42 shows "42" and "42%", while 0 or less shows "0" and "0%".
        /// </summary>
        protected void ShowInternetTaskProgress(long taskid, ImportProgress record)
        {
            MusicImportTask task;
            lock (mImporttasklist)
            {
                task = (MusicImportTask)mImporttasklist[taskid];

                if (!mImporttasklist.ContainsKey(taskid) || null==task)
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetProgress warning : task id not exist #" + taskid);
                    return;
                }

                if (task.Status != DALMEVIA.PCSuit.Adapter.Music.TaskStatus.DOWNLOAD && task.Status != DALMEVIA.PCSuit.Adapter.Music.TaskStatus.TRANSLATE
                    && task.Status != DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READY && task.Status != DALMEVIA.PCSuit.Adapter.Music.TaskStatus.READYTRANS)
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetProgress warning : task status wrong #" + task.Status);
                    return;
                }
            }
            
            ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, 
                status=DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Unknown, id=taskid.ToString(),title=record.caption, //status丢失 避免状态显示失败后循环调用的问题
                isShowCancelIcon=true, isShowRetryIcon=false, percentage=(record.percent > 0)?record.percent.ToString():"0",
                state=(record.percent > 0)?(record.percent.ToString() + "%"):"0%", 
                speed=(record.speed >= 0)?(record.speed + "KB/s"):null, message=record.message
            });
        }

        /// <summary>
        /// Removes the entry from the panel by type and id; the task collections are not changed.
        /// </summary>
        protected void ShowInternetTaskRemoved(long taskid)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetRemoveTask trace : id #" + taskid);
            ViewFactory.TasksView.DeleteTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData { type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportInternet, id = taskid.ToString(), status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Finished });
        }

        /// <summary>
        /// Adds a pending local entry and counts it in both mImportcount and mTotalcount, which the
        /// local progress guard and finish bookkeeping rely on.
        /// </summary>
        public void ShowLocalTaskAdded(long id, SongItem task)
        {
            string caption = task.caption;
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetAddTask trace : id #" + id + " caption #" + caption);

            mImportcount++;
            mTotalcount++;
            ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, 
                id = id.ToString(),
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Pending, //等待状态
                message = Resources.Task_Paused,
                state = Resources.Task_Queuing,
                dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent(){title = caption, path = JsonConvert.SerializeObject(task), size = 0, type = TaskContent.Type.TYPE_MUSIC_LOCAL},

                /* 定制参数 */
                title = caption,
            });
        }

        /// <summary>
        /// Counts one more local import and builds the shared local title from the format resource,
        /// with mTotalcount as the first argument and caption as the second. The id is not used.
        /// </summary>
        protected void BeginLocalImport(long id, string caption)
        {
            mImportcount++;
            mTotalcount++;
            mImportlocalcaption = string.Format(ResourcesMusic.Music_Import_Local_Caption_Head, mTotalcount, caption);
        }

        /// <summary>
        /// Marks a local task as queued for import; the title is read from the task's item through
        /// FindTask.
        /// </summary>
        protected void ShowLocalTaskQueued(long taskid)
        {
            ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, 
                id = taskid.ToString(),

                /* 定制参数 */
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Unknown,
                title = FindTask(taskid).Item.caption,
                message = Resources.Task_to_Import,
                state = Resources.Task_Queuing,
                percentage = null,
                speed = null
                });
        }

        /// <summary>
        /// Ends a local task in the panel. mImportcount is decremented but never goes below 0. A
        /// non-zero errcode adds an Error entry, lowers mTotalcount and completes the entry as
        /// Failed with "Task_Failed msg". For example, errcode 2 shows Failed with percentage "0",
        /// while errcode 0 shows Finished with "100". mErrorcount is cleared at the end, so an
        /// error affects only this call.
        /// </summary>
        protected void ShowLocalTaskFinished(long taskid, long errcode, string msg)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewLocalFinishTask id #" + taskid + " errcode #" + errcode + " mRunningcount #" + mImportcount +" mTotalcount #" + mTotalcount);

            if (mImportcount > 0)
            {
                mImportcount--;
            }
            if(errcode != 0)
            {
                mErrorcount++;
            }
            if (mErrorcount != 0)
            {
                ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type = DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, 
                    status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Error,  id = taskid.ToString(), 
                    title = mImportlocalcaption, isShowCancelIcon = true,  isShowRetryIcon = false,  percentage = "0", 
                    speed = null, message = Resources.Task_Failed});
                mTotalcount--;
            }

            ViewFactory.TasksView.CompleteTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, 
                id=taskid.ToString(), 
                status= (mErrorcount!=0)?DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Error:DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Finished, 
                title=mImportlocalcaption,
                state=(mErrorcount!=0)?Resources.Task_Failed:Resources.Task_Finished,
                isShowCancelIcon=true, 
                isShowRetryIcon=(mErrorcount!=0)?true:false, 
                message=(mErrorcount!=0)?(Resources.Task_Failed + " " + msg):msg,
                percentage=(mErrorcount!=0)?"0":"100", 
                speed = null});
            mErrorcount = 0;
        }

        /// <summary>
        /// Skips progress when the local counters are out of range or the id is no longer in
        /// mImportidlist, for example after RemoveTask. The title is the shared
        /// mImportlocalcaption, not the task's own caption.
        /// </summary>
        protected void ShowLocalTaskProgress(long taskid, ImportProgress record)
        {
            if ((mTotalcount <= 0) || (mImportcount > mTotalcount))
            {
                LogEx.WARN("[Music]", "[music-import]TaskViewProgress warning : mTotalcount wrong #" + mTotalcount + " mRunningcount #" + mImportcount);
                return;
            }

            if (!mImportidlist.Contains(taskid))
            {
                return;
            }

            long percent = record.percent;

            ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ 
                        type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, 
                        status=DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Unknown, 
                        id=taskid.ToString(), 
                        title=mImportlocalcaption, isShowCancelIcon=true, isShowRetryIcon=false, percentage=(percent > 0)?percent.ToString():"0",
                        state=(percent > 0)?(percent.ToString() + "%"):"0%" , speed=null, 
                        message=Resources.Task_to_Import});
        }

        /// <summary>
        /// Removes the local entry from the panel only; the task collections are not changed.
        /// </summary>
        protected void ShowLocalTaskRemoved(long taskid)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewLocalRemoveTask trace : id #" + taskid);
            ViewFactory.TasksView.DeleteTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData{ type=DALMEVIA.PCSuit.TaskTypeID.TasksType.MusicImportLocal, id=taskid.ToString(), status=DALMEVIA.PCSuit.TaskTypeID.TasksStatus.Finished});
        }
        #endregion
    }
}
