/*
 * Drives music import from the JavaScript side. Command handlers decode JSON arguments and build a
 * selection page of songs from local files or online search results, then send it back through a
 * callback. The task table, id list, import queue, id counter and transfer manager are static and
 * shared by every instance, and all access to the three task collections locks on the task table.
 * Starting an import marks NEW tasks READY, adds rows to the task view and asks a subclass to
 * start the first transfer. Each finish callback updates the row, removes the task and starts the
 * next ready task in the queue. Local tasks share one grouped row driven by running and total
 * counters, while each internet task has its own row.
 */
using System.IO;
using System.Collections;
using Newtonsoft.Json;

using CoreUtils.Common;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Music;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Properties;
using MusicImport.Models;
using MusicImport.Paging;
using MusicImport.Requests;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    /// <summary>
    /// Each instance owns its selection page and its filename and url maps, while task tables, the
    /// queue and the id counter are static and seen by every instance. Subclasses fill in the
    /// virtual hooks that start, restart and delete tasks and that judge completion.
    /// </summary>
    class ImportBase
    {
        /// <summary>
        /// Used as a modulus in FinishedCallback. With 2, the list refresh fires whenever
        /// mSuccesscount is odd, that is after the 1st, 3rd and 5th success.
        /// </summary>
        protected const int COUNT_TO_REFRESH_LIST = 2;

        /// <summary>
        /// Receives a command name and a JSON string. Every reply to the JavaScript side goes
        /// through it.
        /// </summary>
        protected CallJsCallback mJscallback;
        /// <summary>
        /// Filled by AddSelectedTask, AddSearchSelectedTask and AddSearchResult. SendSelectedTask
        /// serializes it and then replaces it with an empty page.
        /// </summary>
        protected SongListPage mCurselectedlist;
        /// <summary>
        /// ImportSelectStartAll starts a transfer only while this is FREE, unless CanRestartOne
        /// allows it. FinishedCallback sets it back to FREE once everything is done.
        /// </summary>
        protected ImportStatus mImportstatus;

        //key: id value: filename
        protected Hashtable mMapfilenames;

        //key: id value: url
        protected Hashtable mMapsearchurls;

        //key: id value: download url
        protected Hashtable mMapdownloadurls;

        /// <summary>
        /// Local tasks added to the grouped row but not yet finished. A value of 0 marks the start
        /// of a new batch in TaskViewLocalAddTask.
        /// </summary>
        protected long mRunningcount;
        /// <summary>
        /// Local tasks added in the current batch. It is reset to 0 when the batch's last task
        /// finishes, and it is the divisor of the grouped row's percentage.
        /// </summary>
        protected long mTotalcount;
        /// <summary>
        /// Counts finishes with error code 0. It is reset when FinishedCallback decides that all
        /// work is done.
        /// </summary>
        protected long mSuccesscount;
        /// <summary>
        /// Shared by all instances. Ids are pre-incremented, so the first id is 1. Only
        /// AddSelectedTask wraps it back to 0 near Int64.MaxValue.
        /// </summary>
        protected static long mLasttaskid = 0;
        /// <summary>
        /// Id of the grouped local row. It is decremented once per new local batch, so each batch
        /// gets a row id one below the previous one.
        /// </summary>
        protected static long mImportLocalId = 2147474120L;

        /// <summary>
        /// Rebuilt by every TaskViewLocalAddTask call from the running total and the latest
        /// caption. It is used as the grouped row's title.
        /// </summary>
        string mImportlocalcaption;
        /// <summary>
        /// Failures in the current local batch. It decides whether the grouped row finishes as
        /// failed, and it is reset with mTotalcount.
        /// </summary>
        long mErrorcount = 0;

        // 导入任务列表,key:任务id,value:任务信息结构体
        protected static Hashtable mImporttasklist = null;

        // 导入任务id列表
        protected static List<long> mImportidlist = null;

        // 待导入队列
        protected static List<long> mToimportlist = null;

        /// <summary>
        /// A singleton is fetched only once, on first construction.
        /// </summary>
        protected static FileTransferTaskManager mTransferManager;

        /// <summary>
        /// Created only once, by the first instance, and shared afterwards.
        /// </summary>
        protected static MusicDaemonCommand mMusicdata;

        /// <summary>
        /// The shared collections are created only when they are still null, so later instances
        /// reuse the first instance's tables. An exception is passed to GlobalException and not
        /// rethrown, so construction still returns an object.
        /// </summary>
        internal ImportBase(CallJsCallback jscall)
        {
            try
            {
                mJscallback = jscall;
                mMapfilenames = new Hashtable();
                mMapsearchurls = new Hashtable();

                mCurselectedlist = new SongListPage();

                // 导入任务
                if (null == mImporttasklist)
                {
                    // This object is also the lock used for the id list and the queue, so it must
                    // exist before any of them is touched.
                    mImporttasklist = new Hashtable();
                }
                if (null == mImportidlist)
                {
                    mImportidlist = new List<long>();
                }
                if (null == mToimportlist)
                {
                    mToimportlist = new List<long>();
                }

                // 传输
                if (null == mTransferManager)
                {
                    mTransferManager = FileTransferTaskManager.GetInstance();
                }

                if (null == mMusicdata)
                {
                    mMusicdata = new MusicDaemonCommand();
                }


            }
            catch (System.Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Calls Stop on every task listed in mImportidlist while holding the lock. The tables
        /// themselves are not cleared here.
        /// </summary>
        internal void Close()
        {
            // 停止任务
            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    ImportTask st = (ImportTask)mImporttasklist[id];
                    st.Stop();
                }
            }
        }

        internal void ImportShow(string cmd, string args)
        {
            ImportSelectShow();
        }

        /// <summary>
        /// args is a serialized SongItem, and only its id is used.
        /// </summary>
        internal void ImportSelectDelete(string cmd, string args)
        {
            SongItem song = JsonConvert.DeserializeObject<SongItem>(args);
            long id = song.id;
            ImportSelectDeleteOne(id);
        }

        internal void ImportSelectClear(string cmd, string args)
        {
            ImportSelectDeleteAll();
        }

        /// <summary>
        /// The request's kuwo flag becomes the lyric/picture option that ImportSelectStartAll
        /// stores on each task.
        /// </summary>
        internal void ImportSelectStart(string cmd, string args)
        {
            SongImportRequest request = JsonConvert.DeserializeObject<SongImportRequest>(args);
            bool kuwo = request.kuwo;
            string listname = request.listname;
            ImportSelectStartAll(kuwo, listname);
        }

        internal void ImportQuit(string cmd, string args)
        {
            ImportSelectQuit();
        }

        /// <summary>
        /// Retry reuses the id from a serialized SongItem and leaves the work to the subclass's
        /// ImportStartOne.
        /// </summary>
        internal void TaskViewRetry(string cmd, string args)
        {
            SongItem song = JsonConvert.DeserializeObject<SongItem>(args);
            long id = song.id;
            ImportStartOne(id);
        }

        internal void TaskViewDelete(string cmd, string args)
        {
            // id is string
            ImportDeleteOne(args);
        }

        /// <summary>
        /// Called after every send, so each selection page is reported only once.
        /// </summary>
        protected void ClearCurSelected()
        {
            mCurselectedlist = null;
            mCurselectedlist = new SongListPage();
        }

        /// <summary>
        /// A file whose name is already in mMapfilenames is not added again. Instead it raises the
        /// page's existcount. Without an existing item, metadata is read through MusicInfo from the
        /// file name. If that read throws, the failure is logged and the title, artist, album and
        /// duration keep their defaults.
        /// </summary>
        protected void AddSelectedTask(string filename, long filesize, MusicFileItemInfo existItem)
        {
            if (null != mMapfilenames && null != filename && mMapfilenames.ContainsValue(filename))
            {
                LogEx.WARN("[Music]", "[music-import]AddSelectedTask warning : filename exist #" + filename);
                mCurselectedlist.existcount++;
                return;
            }

            SongItem msg = new SongItem();

            if (existItem == null)
            {

                try
                {
                    MusicInfo info = new MusicInfo();
                    info.Filename = filename;
                    msg.title = info.Title;
                    msg.artist = info.Artist;
                    msg.album = info.Album;
                    msg.duration = info.Duration;
                }
                catch (System.Exception ex)
                {
                    LogEx.WARN("[Music]", "[music-import]AddSelectedTask Exception " + ex.Message);
                }
            }
            else
            {
                msg.title = existItem.title;
                msg.artist = existItem.artist;
                msg.album = existItem.album;
                msg.duration = existItem.duration;
            }

            // Once the counter reaches Int64.MaxValue - 2 it restarts at 0, so the next id is 1.
            if (mLasttaskid >= System.Int64.MaxValue - 2)
            {
                mLasttaskid = 0;
            }

            msg.id = ++mLasttaskid;
            // Only the file name is kept as caption, so "C:\Music\a.mp3" shows as "a.mp3".
            msg.caption = Path.GetFileName(filename);
            msg.filesize = filesize;
            msg.filename = filename;

            mCurselectedlist.items.Add(msg);

            // Hashtable.Add throws on a duplicate key. The ContainsKey check keeps an id that is
            // already mapped from failing the call.
            if (null != mMapfilenames && !mMapfilenames.ContainsKey(msg.id))
            {
                mMapfilenames.Add(msg.id, msg.filename);
            }

            // Passes the item on to the subclass hook, which does nothing in this class.
            AddSelectTaskToList(msg);
        }

        protected void ClearCurSearchMap()
        {
        }

        /// <summary>
        /// Search items are deduplicated by url. A duplicate gets an empty "{}" reply on cmd and is
        /// not added, and a null item is ignored. The item keeps the id given to it in
        /// AddSearchResult.
        /// </summary>
        protected void AddSearchSelectedTask(SongItem item, string cmd)
        {

            if (item == null)
            {
                return;
            }

            if (null != mMapsearchurls && null != item.url && mMapsearchurls.ContainsValue(item.url))
            {
                mJscallback(cmd, "{}");
                return;
            }


            if (null != mMapsearchurls && !mMapsearchurls.ContainsKey(item.id))
            {
                mMapsearchurls.Add(item.id, item.url);
            }

            mCurselectedlist.items.Add(item);

            AddSelectTaskToList(item);

        }

        /// <summary>
        /// Turns each non-null search hit into a SongItem with a fresh id and a target path under
        /// the offline music folder. For example, artist "A", title "B" and format "mp3" give that
        /// folder + "A - B.mp3". Hits whose url is already selected get canadd false. An exception,
        /// including one from a null list, is only traced. Items added before it stay, and the
        /// paging flags are then left unset.
        /// </summary>
        protected void AddSearchResult(List<MusicFileItemInfo> existItems, bool pre, bool next)
        {
            try
            {
                foreach (MusicFileItemInfo info in existItems)
                {
                    if (info != null)
                    {
                        SongItem item = new SongItem();
                        item.title = info.title;
                        item.artist = info.artist;
                        item.album = info.album;
                        item.duration = info.duration;
                        item.format = info.format;
                        // Unlike AddSelectedTask, this increment has no wrap check.
                        item.id = ++mLasttaskid;
                        item.filesize = info.filesize;
                        item.url = info.url;
                        item.filename = Config.GetOfflineMusicPath() + info.artist + " - " + info.title + "." + info.format;
                        item.canadd = true;

                        if (null != mMapsearchurls && null != info.url && mMapsearchurls.ContainsValue(info.url))
                        {
                            item.canadd = false;
                        }
                        item.caption = Path.GetFileName(item.filename);
                        mCurselectedlist.items.Add(item);
                    }
                }

                mCurselectedlist.canpre = pre;
                mCurselectedlist.cannext = next;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[Music]", "[music-import]AddSearchResult Exception Message #" + ex.Message);
            }
        }

        /// <summary>
        /// The page is sent even when it is empty, so the caller always gets a reply to cmd. An
        /// empty page is only logged as a warning. The page is replaced afterwards in every case.
        /// </summary>
        protected void SendSelectedTask(string cmd)
        {
            if (mCurselectedlist != null && mCurselectedlist.items.Count > 0)
            {
                string msg = JsonConvert.SerializeObject(mCurselectedlist);
                if (mJscallback != null && msg != null)
                {
                    mJscallback(cmd, msg);
                }
            }
            else if (mCurselectedlist != null)
            {
                LogEx.WARN("[Music]", "[music-import]SendSelectedTask warning : items is empty #");
                string msg = JsonConvert.SerializeObject(mCurselectedlist);
                if (mJscallback != null && msg != null)
                {
                    mJscallback(cmd, msg);
                }
            }
            else
            {
                LogEx.ERROR("[Music]", "[music-import]SendSelectedTask error : mCurselectedlist is null #");
            }

            ClearCurSelected();
        }

        void ImportSelectShow()
        {
        }

        /// <summary>
        /// Ids of 0 or below, and ids not in the table, are logged and ignored. The existence check
        /// and the removal run in separate lock sections.
        /// </summary>
        void ImportSelectDeleteOne(long id)
        {
            // 检测id存在
            lock (mImporttasklist)
            {
                if (id <= 0 || !mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]ImportSelectDeleteOne warning : id not exist #" + id);
                    return;
                }
            }

            RemoveID(id);
        }

        /// <summary>
        /// Ids are collected under the lock first and removed afterwards, because RemoveID changes
        /// mImportidlist and changing a List during foreach throws. Only READY tasks are removed.
        /// </summary>
        void ImportSelectDeleteAll()
        {
            List<long> list = new List<long>();

            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    ImportTask st = (ImportTask)mImporttasklist[id];
                    if (st.Status == TaskStatus.READY)
                    {
                        list.Add(id);
                    }
                }
            }

            foreach (long id in list)
            {
                RemoveID(id);
            }
        }

        /// <summary>
        /// Makes every NEW task READY, applies the lyric/picture option and the list name to it and
        /// adds it to the task view. Local tasks share one grouped row, which is refreshed once after the
        /// loop. A transfer starts only when the importer is idle, or when a subclass allows a
        /// restart.
        /// </summary>
        protected void ImportSelectStartAll(bool autolrcpic, string listname)
        {
            bool bLocal = false;

            List<long> ids;
            lock (mImporttasklist)
            {
                // A snapshot lets the loop call the view methods without holding the lock. A task
                // removed in the meantime reads back as null and is skipped.
                ids = new List<long>(mImportidlist);
            }

            foreach (long id in ids)
            {
                ImportTask st;

                lock (mImporttasklist)
                {
                    st = (ImportTask)mImporttasklist[id];
                }

                if (null == st)
                {
                    LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + id);
                    continue;
                }

                // Only NEW tasks change here, so running this again does not add rows a second
                // time for tasks that are already READY or further along.
                if (st.Status == TaskStatus.NEW)
                {
                    st.Status = TaskStatus.READY;

                    st.Autolrcpic = autolrcpic;
                    st.Listname = listname;

                    if (st.Type == TaskType.LOCAL)
                    {
                        bLocal = true;

                        // For local tasks this only updates counters and the caption. The shared
                        // row is drawn once, after the loop.
                        TaskViewLocalAddTask(id, st.Item.caption);
                    }
                    else if (st.Type == TaskType.INTERNET)
                    {
                        TaskViewInternetAddTask(id, st.Item);
                    }
                }
            }

            if (bLocal)
            {
                TaskViewLocalAddTaskUpdate();
            }

            {
                // If StartFirstTask returns false, mImportstatus keeps its value, so a later start
                // request tries again.
                if (mImportstatus == ImportStatus.FREE || CanRestartOne())
                {
                    bool ret = StartFirstTask();
                    if (ret)
                    {
                        mImportstatus = ImportStatus.BUSY;
                    }
                }
            }
        }

        /// <summary>
        /// Quitting removes READY tasks just as clearing does, and leaves tasks in later states.
        /// </summary>
        void ImportSelectQuit()
        {
            ImportSelectDeleteAll();
        }


        ////////////////////////
        // 虚函数
        ////////////////////////

        protected virtual void ImportStartOne(long id)
        {
        }

        protected virtual void ImportDeleteOne(string args)
        {
        }

        protected virtual void AddSelectTaskToList(SongItem item)
        {
        }

        /// <summary>
        /// With this default, the importer never becomes BUSY unless a subclass overrides it.
        /// </summary>
        protected virtual bool StartFirstTask()
        {
            return false;
        }

        protected virtual bool RestartOneTask(long id)
        {
            return false;
        }

        // 判断是否能重新启动某个任务
        protected virtual bool CanRestartOne()
        {
            return false;
        }

        // 判断是否所有任务都完成下载
        protected virtual bool DownloadFinished()
        {
            return true;
        }

        protected virtual bool LocalTransFinished()
        {
            return false;
        }


        ////////////////////////
        // 通用函数
        ////////////////////////

        protected bool StartNextTrans(long finishedid)
        {
            bool ret = false;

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
            }

            List<long> toimport;
            lock (mImporttasklist)
            {
                toimport = new List<long>(mToimportlist);
            }

            // The queue is enumerated from a copy taken under the lock, so another thread may
            // change it while this loop runs.
            foreach (long id in toimport)
            {
                ImportTask st;

                lock (mImporttasklist)
                {
                    st = (ImportTask)mImporttasklist[id];
                }

                if (null == st)
                {
                    LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : task is null id #" + id);
                    continue;
                }

                if (st.Status == TaskStatus.READYTRANS || st.Status == TaskStatus.READY)
                {
                    ret = st.StartTrans(true);

                    st.Status = (ret) ? TaskStatus.TRANSLATE : TaskStatus.ERROR;

                    if (ret)
                    {
                        // A speed and percent of -1 display as "0%" with no speed on an internet
                        // row. On the local row they add nothing to the ratio.
                        ImportProgress p = new ImportProgress();
                        p.message = ResourcesMusic.Music_Import_Ready_Local;
                        p.speed = -1;
                        p.percent = -1;
                        p.caption = st.Item.caption;

                        if (st.Type == TaskType.LOCAL)
                        {
                            TaskViewLocalProgress(id, p);
                        }
                        else if (st.Type == TaskType.INTERNET)
                        {
                            TaskViewInternetProgress(id, p);
                        }
                    }
                    else
                    {
                        LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : task start failed id #" + id);

                        // A failed start marks the task ERROR and shows it as failed. The loop
                        // goes on to try the next queued task.
                        if (st.Type == TaskType.LOCAL)
                        {
                            TaskViewLocalFinishTask(id, 1, ResourcesMusic.Music_Import_Error_Local);
                        }
                        else if (st.Type == TaskType.INTERNET)
                        {
                            TaskViewInternetFinishTask(id, 1, ResourcesMusic.Music_Import_Error_Local);
                        }

                    }
                }
                else
                {
                    LogEx.TRACE("[Music]", "[music-import]StartNextTrans not ready #" + id + " #" + st.Status);
                }

                // ret becomes true only through a successful StartTrans, so a failed or skipped
                // task lets the loop continue.
                if (ret)
                {
                    break;
                }
            }

            if (!ret)
            {
                LogEx.WARN("[Music]", "[music-import]StartNextTrans warning : no task started");
            }

            return ret;
        }

        // 导入下载和转码进度回调处理（在线搜索任务自动下载）
        protected void ProgressCallback(long id, ImportProgress p)
        {
            ImportTask st;

            lock (mImporttasklist)
            {
                st = (ImportTask)mImporttasklist[id];
            }

            if (null != st)
            {
                if (st.Type == TaskType.LOCAL)
                {
                    TaskViewLocalProgress(id, p);
                }
                else if (st.Type == TaskType.INTERNET)
                {
                    TaskViewInternetProgress(id, p);
                }
            }
        }

        // 导入下载和转码结束回调处理（在线搜索任务自动下载）
        protected void FinishedCallback(long id, long errcode)
        {
            LogEx.WARN("[Music]", "[music-import]FinishedCallback trace : translate finish id #" + id + " errcode #" + errcode);

            ImportTask st;

            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task id not exist #" + id);
                    // The caller already holds the lock, and RemoveID takes it again. C# lock is
                    // reentrant for the same thread. With the task absent, no row is updated and
                    // only leftover entries are cleared.
                    RemoveID(id, 0);
                    return;
                }

                st = (ImportTask)mImporttasklist[id];
            }

            if (null == st)
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task is null id #" + id);
                return;
            }

            // 由于删掉st.Stop(),有些任务的status并没有变TaskStatus.TRANSLATE
            if (st.Status != TaskStatus.TRANSLATE)
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback warning : task status wrong #" + st.Status);
            }
            int ret = -1;
            if (0 == errcode)
            {
                ++mSuccesscount;
                st.Status = TaskStatus.DELETE;
                ret = RemoveID(id, 0);
            }
            else
            {
                st.Status = TaskStatus.ERROR;

                if (st.Type == TaskType.LOCAL)
                {
                    TaskViewLocalFinishTask(id, errcode, ResourcesMusic.Music_Import_Error_Local);
                }
                else if (st.Type == TaskType.INTERNET)
                {
                    TaskViewInternetFinishTask(id, errcode, ResourcesMusic.Music_Import_Error_Local);
                }
            }

            bool nextTransStarted = StartNextTrans(id);

            // 所有导入都完成
            bool bFinish = false;
            // With the base hooks this is true when no further transfer was started. A subclass
            // can end the batch early through LocalTransFinished.
            if ((!nextTransStarted && DownloadFinished()) || LocalTransFinished())
            {
                LogEx.WARN("[Music]", "[music-import]FinishedCallback trace : all task finish");
                mImportstatus = ImportStatus.FREE;

                bFinish = true;

                // reset counters
                mSuccesscount = 0;
            }

            // ret is 0 only when a success left mImportidlist empty. A failure keeps ret at -1, so
            // it can finish the batch only through bFinish.
            if (0 == ret || bFinish)
            {
                mImportstatus = ImportStatus.FREE;

                mJscallback("music_finish_init_list", "{}");

                return;
            }

            // 每COUNT_TO_REFRESH_LIST首歌直接刷新正版音乐列表
            if (mSuccesscount % COUNT_TO_REFRESH_LIST == 1)
            {
                mJscallback("music_js_init_list", "{}");
                return;
            }
        }

        /// <summary>
        /// Removes the id from every task collection and from this instance's two maps under one
        /// lock. An id that is absent is simply not found, and nothing throws.
        /// </summary>
        protected void RemoveID(long id)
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

        /// <summary>
        /// The view is told first, while the task is still in the table, so
        /// TaskViewInternetFinishTask does not treat it as lost. Internet tasks always pass 0 here,
        /// so their row shows finished whatever errcode is. The method returns how many ids remain
        /// listed after the removal.
        /// </summary>
        protected int RemoveID(long id, int errcode)
        {
            ImportTask st;

            lock (mImporttasklist)
            {
                st = (ImportTask)mImporttasklist[id];
            }

            if (null != st)
            {
                if (st.Type == TaskType.LOCAL)
                {
                    TaskViewLocalFinishTask(id, errcode, null);
                }
                else if (st.Type == TaskType.INTERNET)
                {
                    TaskViewInternetFinishTask(id, 0, null);
                }
            }

            RemoveID(id);

            return mImportidlist.Count;
        }

        /// <summary>
        /// The row is keyed by the id's string form and starts as queued. Its path field carries
        /// the whole SongItem serialized as JSON.
        /// </summary>
        public void TaskViewInternetAddTask(long id, SongItem item)
        {
            // 更新UI组件
            string caption = item.caption;
            // 任务视图显示任务
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetAddTask trace : id #" + id + " caption #" + caption);

            ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Internet,
                id = id.ToString(),
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = TaskTypeID.TasksStatus.Success,
                message = Resources.Task_Download,
                state = Resources.Task_Queuing,
                dataContent = new DALMEVIA.PCSuit.View.TaskViewer.TaskContent()
                {
                    title = caption,
                    path = JsonConvert.SerializeObject(item),
                    size = 0,
                    type = DALMEVIA.PCSuit.View.TaskViewer.TaskContent.Type.Network
                },
                title = caption
            });


        }

        /// <summary>
        /// A task already missing from the table is shown as finished rather than failed. When the
        /// device status is neither CONNECTED nor CONNECTDISABLED, the row is shown as paused and
        /// waiting for the device instead of finished.
        /// </summary>
        protected void TaskViewInternetFinishTask(long id, long errcode, string msg)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetFinishTask trace : id #" + id
                + " errcode #" + errcode + " msg #" + msg);

            bool bLost = false;

            lock (mImporttasklist)
            {
                if (!mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetFinishTask warning : task id not exist #" + id);
                    bLost = true;
                }
            }

            // A non-zero errcode first resets the row to 0% and queued, before the final update
            // below.
            if (errcode != 0)
            {
                ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                {
                    type = TaskTypeID.TasksType.Music_Internet,
                    status = TaskTypeID.TasksStatus.Success,
                    id = id.ToString(),
                    title = null,
                    isShowCancelIcon = true,
                    isShowRetryIcon = false,
                    percentage = "0",
                    state = Resources.Task_Queuing,
                    speed = null,
                    message = null
                });
            }

            // Any connection status other than these two counts as offline, and the row then waits
            // for the device instead of finishing.
            bool isOffline = !(CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.CONNECTED
                || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.CONNECTDISABLED);

            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetFinishTask trace : bOffline #" + isOffline);

            if (isOffline)
            {
                ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                {
                    type = TaskTypeID.TasksType.Music_Internet,
                    id = id.ToString(),
                    isShowCancelIcon = true,
                    isShowStartIcon = true,
                    status = TaskTypeID.TasksStatus.Success,
                    message = Resources.Task_Wait_Device,
                    state = Resources.Task_Paused,
                    title = null
                });
            }
            else
            {
                // Failure is shown only when errcode is non-zero and the task still exists. For
                // example, errcode 3 for an id that is no longer in the table shows as finished at
                // 100% with no retry icon.
                ViewFactory.TasksView.FinishTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                {
                    type = TaskTypeID.TasksType.Music_Internet,
                    id = id.ToString(),
                    status = errcode != 0 && !bLost ? TaskTypeID.TasksStatus.Failure : TaskTypeID.TasksStatus.Success,
                    title = null,
                    isShowCancelIcon = true,
                    isShowRetryIcon = (errcode != 0 && !bLost) ? true : false,
                    message = msg,
                    percentage = errcode != 0 && !bLost ? "0" : "100",
                    state = errcode != 0 && !bLost ? Resources.Task_Failed : Resources.Task_Finished,
                    speed = null
                });
            }
        }

        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so an unknown id is caught by
        /// either check. Tasks in any state other than DOWNLOAD, TRANSLATE, READY or READYTRANS are
        /// not updated.
        /// </summary>
        protected void TaskViewInternetProgress(long id, ImportProgress p)
        {
            ImportTask st;

            lock (mImporttasklist)
            {
                st = (ImportTask)mImporttasklist[id];
                if (!mImporttasklist.ContainsKey(id) || null == st)
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetProgress warning : task id not exist #" + id);
                    return;
                }

                if (st.Status != TaskStatus.DOWNLOAD && st.Status != TaskStatus.TRANSLATE
                    && st.Status != TaskStatus.READY && st.Status != TaskStatus.READYTRANS)
                {
                    LogEx.WARN("[Music]", "[music-import]TaskViewInternetProgress warning : task status wrong #" + st.Status);
                    return;
                }
            }

            // 更新UI组件
            ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Internet,
                status = TaskTypeID.TasksStatus.Success,
                id = id.ToString(),
                title = p.caption,
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                percentage = p.percent > 0 ? p.percent.ToString() : "0",
                speed = p.speed >= 0 ? p.speed + "KB/s" : null,
                state = p.percent > 0 ? p.percent + "%" : "0%",
                message = p.message
            });

            return;
        }

        /// <summary>
        /// Removes the internet row with this id from the task view.
        /// </summary>
        protected void TaskViewInternetRemoveTask(long id)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewInternetRemoveTask trace : id #" + id);

            ViewFactory.TasksView.RemoveTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Internet,
                id = id.ToString(),
                status = TaskTypeID.TasksStatus.Success
            });
        }


        /// <summary>
        /// When nothing local is running, a new batch begins and gets a fresh grouped row id. For
        /// example, adding three tasks to an idle importer decrements mImportLocalId once and takes
        /// mTotalcount to 3, with the caption built from the total and the last task's caption.
        /// </summary>
        protected void TaskViewLocalAddTask(long id, string caption)
        {
            if (0 == mRunningcount)
            {
                mImportLocalId--;
            }

            ++mRunningcount;
            ++mTotalcount;

            mImportlocalcaption = string.Format(ResourcesMusic.Music_Import_Local_Caption_Head, mTotalcount, caption);
        }

        /// <summary>
        /// Draws or updates the grouped local row as queued, using the current caption.
        /// </summary>
        protected void TaskViewLocalAddTaskUpdate()
        {
            // 更新UI组件
            // 任务视图显示任务

            ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Local,
                id = mImportLocalId.ToString(),
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = TaskTypeID.TasksStatus.Success,
                title = mImportlocalcaption,
                message = Resources.Task_to_Import,
                state = Resources.Task_Queuing,
                percentage = null,
                speed = null
            });
        }

        /// <summary>
        /// The running count never drops below 0, and each non-zero errcode adds to mErrorcount.
        /// When the last running task finishes, the row completes as failed at 0% with a retry icon
        /// if any error occurred, and otherwise as finished at 100%. Total and error counts then
        /// reset.
        /// </summary>
        protected void TaskViewLocalFinishTask(long id, long errcode, string msg)
        {
            LogEx.TRACE("[Music]", "[music-import]TaskViewLocalFinishTask id #" + id + " errcode #" + errcode + " mRunningcount #" + mRunningcount + " mTotalcount #" + mTotalcount);
            if (mRunningcount > 0)
            {
                --mRunningcount;
            }

            if (0 != errcode)
            {
                ++mErrorcount;
            }

            // 准备视图数据
            if (mRunningcount <= 0)
            {
                if (0 != mErrorcount)
                {
                    ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                    {
                        type = TaskTypeID.TasksType.Music_Local,
                        status = TaskTypeID.TasksStatus.Success,
                        id = mImportLocalId.ToString(),
                        title = mImportlocalcaption,
                        isShowCancelIcon = true,
                        isShowRetryIcon = false,
                        percentage = "0",
                        speed = null,
                        message = ResourcesMusic.Music_Import_Local
                    });
                }

                ViewFactory.TasksView.FinishTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                {
                    type = TaskTypeID.TasksType.Music_Local,
                    id = mImportLocalId.ToString(),
                    status = 0 != mErrorcount ? TaskTypeID.TasksStatus.Failure : TaskTypeID.TasksStatus.Success,
                    title = mImportlocalcaption,
                    state = 0 != mErrorcount ? Resources.Task_Failed : Resources.Task_Finished,
                    isShowCancelIcon = true,
                    isShowRetryIcon = (0 != mErrorcount) ? true : false,
                    message = 0 != mErrorcount ? Resources.Task_Failed + " " + msg : msg,
                    percentage = 0 != mErrorcount ? "0" : "100",
                    speed = null
                });

                // reset totalcount
                mTotalcount = 0;
                mErrorcount = 0;

                return;
            }

            // This guard keeps the division below from dividing by zero.
            if (mTotalcount <= 0 || mRunningcount > mTotalcount)
            {
                LogEx.WARN("[Music]", "[music-import]TaskViewFinishTask warning :mTotalcount wrong #" + mTotalcount + " mRunningcount #" + mRunningcount);
                return;
            }

            // Percentage is the share of finished tasks in integer math. For example, total 4 with
            // running 3 gives (4-3)*100/4 = 25.
            ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Local,
                status = TaskTypeID.TasksStatus.Success,
                id = mImportLocalId.ToString(),
                title = mImportlocalcaption,
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                percentage = ((mTotalcount - mRunningcount) * 100 / mTotalcount).ToString(),
                speed = null,
                state = ((mTotalcount - mRunningcount) * 100 / mTotalcount).ToString() + "%",
                message = ResourcesMusic.Music_Import_Local
            });
        }

        // 网络传输进度回调
        protected void TaskViewLocalProgress(long id, ImportProgress p)
        {
            // This guard keeps the ratio from dividing by zero.
            if (mTotalcount <= 0 || mRunningcount > mTotalcount)
            {
                LogEx.WARN("[Music]", "[music-import]TaskViewProgress warning : mTotalcount wrong #" + mTotalcount + " mRunningcount #" + mRunningcount);
                return;
            }

            // Finished tasks count 100 each and the current task adds its percent, then the sum is
            // averaged over the total. For example, total 4, running 3 and percent 60 give (100 +
            // 60) / 4 = 40.
            long ratio = (100 * (mTotalcount - mRunningcount) + (p.percent > 0 ? p.percent : 0)) / mTotalcount;

            ViewFactory.TasksView.UpdateTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Local,
                status = TaskTypeID.TasksStatus.Success,
                id = mImportLocalId.ToString(),
                title = mImportlocalcaption,
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                percentage = ratio > 0 ? ratio.ToString() : "0",
                state = ratio > 0 ? ratio + "%" : "0%",
                speed = null,
                message = ResourcesMusic.Music_Import_Local
            });
        }

        /// <summary>
        /// Removes the row whose id is tid. Unlike the other local methods, it does not use
        /// mImportLocalId.
        /// </summary>
        protected void TaskViewLocalRemoveTask(long tid)
        {
            // 更新UI组件
            LogEx.TRACE("[Music]", "[music-import]TaskViewLocalRemoveTask trace : id #" + tid);

            ViewFactory.TasksView.RemoveTaskViewItem(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
            {
                type = TaskTypeID.TasksType.Music_Local,
                id = tid.ToString(),
                status = TaskTypeID.TasksStatus.Success
            });
        }

    }

}
