/*
 * Keeps download tasks in three queues keyed by session id: not ready, ready to start, and
 * running. The running queue is capped by AutoDownloadFileCount. Tasks enter the not-ready queue
 * through the AddTask methods. StartTask moves a task into the ready queue, and StartMoreTask
 * promotes ready tasks into the running queue and starts them until the cap is reached. Each
 * Downloader's StateListener feeds DownloadStateChanged, which forwards state to subscribers and
 * moves the task on. A finished task is dropped, an errored one goes back to not ready, and a
 * paused or stopped one triggers another fill of free slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreUtils.Network.Protocols;

namespace DALMEVIA.PCSuit.Downloading
{
    /// <summary>
    /// download manager
    /// </summary>
    public sealed class DownloadManager
    {
        /// <summary>
        /// Upper bound on the number of downloaders held in mTasksRunning at once; StartMoreTask
        /// compares the running count against it.
        /// </summary>
        private int mAutoDownloadFileCount = 5;

        public int AutoDownloadFileCount
        {
            set
            {
                // Only 1 to 20 is accepted; any other value is logged and ignored, leaving the
                // current limit in place.
                if (value < 1 || value > 20)
                {
                    logE("the value: " + value + " is illegal to set mAutoDownloadFileCount");
                    return;
                }
                // Raising the limit fills the new slots right away. For example, going from 5 to 8
                // with 5 running and 4 ready starts 3 more. Lowering it stops nothing already
                // running; StartMoreTask simply finds no free slot until enough running tasks
                // leave.
                bool renew = (mAutoDownloadFileCount != value);
                mAutoDownloadFileCount = value;
                if (renew)
                {
                    StartMoreTask();
                }
            }
            get
            {
                return mAutoDownloadFileCount;
            }
        }
        private string mDefaultDownloadDir;
        private bool mAutoStart;
        public bool AutoStart
        {
            set
            {
                mAutoStart = value;
                // Turning the flag on triggers a fill of free slots from the ready queue; turning
                // it off has no effect on running tasks.
                if (mAutoStart)
                {
                    StartMoreTask();
                }
            }
            get
            {
                return mAutoStart;
            }
        }

        //下载任务队列(进程未就绪)
        private SortedDictionary<int, Downloader> mTasksNotReady = new SortedDictionary<int, Downloader>();

        //下载任务队列(进程已经初始化未启动)
        private SortedDictionary<int, Downloader> mTasksReady = new SortedDictionary<int, Downloader>();

        //下载任务队列(下载进程中)
        private SortedDictionary<int, Downloader> mTasksRunning = new SortedDictionary<int, Downloader>();

        //Download state change listener

        public event EventHandler<DownloadStateArgs> DownloadStateChangeListener;

        /// <summary>
        /// The default directory is read once here and later used by the parameterless
        /// RestoreDownloadingFromDir.
        /// </summary>
        public DownloadManager()
        {
            mDefaultDownloadDir = CoreUtils.Common.Config.GetExternalDownloadFolderPath();
        }

        private static DownloadManager _instance = null;
        /// <summary>
        /// Lazily creates one shared instance on first call; the public constructor still allows
        /// other instances.
        /// </summary>
        public static DownloadManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DownloadManager();
            }
            return _instance;
        }

        /// <summary>
        /// When the manager is finalized, running downloaders are stopped and all three queues are
        /// cleared through Exit.
        /// </summary>
        ~DownloadManager()
        {
            Exit();
        }
        private static void logE(String logStr)
        {
            DownloadLog.E("DownloadManager :" + logStr);
        }

        /// <summary>
        /// The new task always starts in the not-ready queue. With autoStart it is immediately
        /// passed to StartTask, which moves it to ready and may start it if a running slot is free.
        /// SortedDictionary.Add throws if the key is already present.
        /// </summary>
        public int AddTask(String URL, String localFile, bool autoStart)
        {
            Downloader d = new Downloader(URL, localFile);
            d.StateListener += DownloadStateChanged;
            lock (mTasksNotReady)
            {
                mTasksNotReady.Add(d.Sid, d);
            }
            if (autoStart)
            {
                StartTask(d.SessionId);
            }

            return d.SessionId;
        }

        /// <summary>
        /// Same as the other AddTask, but the HttpProperty is set on the downloader before it is
        /// queued, so it is in place before any start.
        /// </summary>
        public int AddTask(String URL, HttpProperty httpProperty, String localFile, bool autoStart)
        {
            Downloader d = new Downloader(URL, localFile);
            d.HttpProperty = httpProperty;
            d.StateListener += DownloadStateChanged;
            lock (mTasksNotReady)
            {
                mTasksNotReady.Add(d.Sid, d);
            }
            if (autoStart)
            {
                StartTask(d.SessionId);
            }

            return d.SessionId;
        }

        /// <summary>
        /// Searches running, then not ready, then ready, taking each queue's lock in turn. The ref
        /// arguments are written only when the id is found, so on a false return the caller's
        /// values are unchanged.
        /// </summary>
        public bool GetTaskInfo(int sid, ref String url, ref String targetFile)
        {
            DownloadLog.D("(DownlaoderManager)GetTaskInfo Sid:" + sid);
            Downloader d = null;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    d = mTasksRunning[sid];
                    url = d.ResourceUrl;
                    targetFile = d.LocalFile;
                    return true;
                }
            }
            lock (mTasksNotReady)
            {
                if (mTasksNotReady != null && mTasksNotReady.ContainsKey(sid))
                {
                    d = mTasksNotReady[sid];
                    url = d.ResourceUrl;
                    targetFile = d.LocalFile;
                    return true;
                }
            }
            lock (mTasksReady)
            {
                if (mTasksReady != null && mTasksReady.ContainsKey(sid))
                {
                    d = mTasksReady[sid];
                    url = d.ResourceUrl;
                    targetFile = d.LocalFile;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a task whose downloader is built from both a resource URL and an original URL;
        /// otherwise it is queued and started exactly like AddTask.
        /// </summary>
        public int AddVideoTask(String resourceURL, String originalUrl, String localFile, bool autoStart)
        {
            Downloader d = new Downloader(resourceURL, originalUrl, localFile);
            d.StateListener += DownloadStateChanged;
            lock (mTasksNotReady)
            {
                mTasksNotReady.Add(d.Sid, d);
            }
            if (autoStart)
            {
                StartTask(d.SessionId);
            }

            return d.SessionId;
        }

        /// <summary>
        /// try to start the task sid, add to running list and start it
        /// </summary>
        /// <param name="sid">task id</param>
        /// <returns>successful or failed</returns>
        public bool StartTask(int sid)
        {
            // Only a task still in the not-ready queue is moved, so calling this for a task
            // already ready or running returns false. StartMoreTask is still called in that case
            // and may start other ready tasks.
            DownloadLog.D("(DownlaoderManager)StartTask: Sid" + sid);
            bool ret = false;
            Downloader d = null;
            lock (mTasksNotReady)
            {
                if (mTasksNotReady != null && mTasksNotReady.ContainsKey(sid))
                {
                    d = mTasksNotReady[sid];
                    mTasksNotReady.Remove(sid);
                }
            }
            if (d != null)
            {
                // The task is removed from one queue before being added to the next, and the two
                // locks are never held together.
                lock (mTasksReady)
                {
                    mTasksReady.Add(sid, d);
                    ret = true;
                }
            }
            StartMoreTask();
            return ret;
        }

        public void StartMoreTask()
        {
            DownloadLog.D("(DownlaoderManager)StartMoreTask");
            // The first two checks return early when no slot is free or nothing is waiting. The
            // loop repeats both checks on every pass because the locks are released between steps
            // and other threads may change the queues.
            if (mTasksRunning == null || mTasksReady == null) return;
            lock (mTasksRunning)
            {
                if (mTasksRunning.Count >= AutoDownloadFileCount)
                {
                    return;
                }
            }
            lock (mTasksReady)
            {
                if (mTasksReady.Count <= 0) return;
            }

            while (true)
            {
                lock (mTasksRunning)
                {
                    if (mTasksRunning.Count >= AutoDownloadFileCount)
                    {
                        break;
                    }
                }
                Downloader d = null;
                int sid = -1;
                lock (mTasksReady)
                {
                    if (mTasksReady.Count < 1)
                    {
                        break;
                    }
                    // SortedDictionary enumerates in ascending key order, so the lowest waiting
                    // session id starts first. For example, with ready ids {3, 7, 9} and one free
                    // slot, only 3 starts.
                    foreach (var node in mTasksReady)
                    {
                        d = node.Value;
                        sid = node.Key;
                        break;
                    }
                    mTasksReady.Remove(sid);
                }
                lock (mTasksRunning)
                {
                    if (d != null)
                    {
                        mTasksRunning.Add(sid, d);
                    }
                }
                // The downloader is placed in mTasksRunning before Start is called, so any state
                // event it raises finds the task already in the running queue.
                if (d != null)
                {
                    d.Start();
                    DownloadLog.D("(DownlaoderManager)Sid:" + d.Sid + " started");
                }
            }
        }
        /// <summary>
        /// 终止任务
        /// </summary>
        /// <param name="sid">下载id</param>
        /// <returns>成功或者失败</returns>
        public bool StopTask(int sid)
        {
            DownloadLog.D("(DownlaoderManager)StopTask Sid:" + sid);
            Downloader td = null;
            // A ready or running task is moved back to the not-ready queue, so a later StartTask
            // can queue it again. A task that is only in the not-ready queue is not touched, and
            // the call returns false.
            if (mTasksReady != null && mTasksReady.ContainsKey(sid))
            {
                td = mTasksReady[sid];
                lock (mTasksReady)
                {
                    mTasksReady.Remove(sid);
                }
            }
            else if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
            {
                td = mTasksRunning[sid];
                lock (mTasksRunning)
                {
                    mTasksRunning.Remove(sid);
                }
            }

            if (td != null)
            {
                if (mTasksNotReady != null && !mTasksNotReady.ContainsKey(sid))
                {
                    lock (mTasksNotReady)
                    {
                        mTasksNotReady.Add(sid, td);
                    }
                }
                // Stop runs after the task is re-queued, and the running slot it freed is refilled
                // from the ready queue.
                td.Stop();
                StartMoreTask();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Batch form of StopTask. Every id found in the ready or running queue is collected first,
        /// then moved to not ready, and only then stopped. Ids not found are logged and skipped.
        /// The result is true if at least one task was stopped.
        /// </summary>
        public bool StopTasks(List<int> sidlist)
        {
            Dictionary<int, Downloader> curDownloads = new Dictionary<int, Downloader>();

            foreach (int sid in sidlist)
            {
                Downloader td = null;
                if (mTasksReady != null && mTasksReady.ContainsKey(sid))
                {
                    td = mTasksReady[sid];
                    lock (mTasksReady)
                    {
                        mTasksReady.Remove(sid);
                    }
                }
                else if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    td = mTasksRunning[sid];
                    lock (mTasksRunning)
                    {
                        mTasksRunning.Remove(sid);
                    }
                }

                if (td != null)
                {
                    curDownloads.Add(sid, td);
                }
                else
                {
                    logE("task: " + sid + " can not be found in running or ready list");
                }
            }

            if (curDownloads.Count > 0)
            {
                foreach (var node in curDownloads)
                {
                    if (mTasksNotReady != null && !mTasksNotReady.ContainsKey(node.Key))
                    {
                        lock (mTasksNotReady)
                        {
                            mTasksNotReady.Add(node.Key, node.Value);
                        }
                    }
                }
                foreach (var node in curDownloads)
                {
                    Downloader td = node.Value;
                    td.Stop();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 重启任务
        /// </summary>
        /// <param name="sid">下载id</param>
        public void RestartTask(int sid)
        {
        }
        /// <summary>
        /// 暂停下载下载
        /// </summary>
        /// <param name="sid">下载id</param>
        public void PauseTask(int sid)
        {
            Downloader td = null;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    td = mTasksRunning[sid];
                }
            }
            if (td != null)
            {
                td.Pause();
            }
        }
        /// <summary>
        /// 恢复下载
        /// </summary>
        /// <param name="sid"></param>
        public void ResumeTask(int sid)
        {
            Downloader td = null;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    td = mTasksRunning[sid];
                }
            }
            if (td != null)
            {
                td.Resume();
            }
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="sid">任务id</param>
        /// <returns>是否成功</returns>
        public bool RemoveTask(int sid)
        {
            DownloadLog.D("(DownlaoderManager)RemoveTask Sid:" + sid);
            bool ret = false;
            Downloader td = null;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    td = mTasksRunning[sid];
                    mTasksRunning.Remove(sid);
                    ret = true;
                }
            }
            if (td != null)
            {
                td.Stop();
            }
            lock (mTasksNotReady)
            {
                if (mTasksNotReady != null && mTasksNotReady.ContainsKey(sid))
                {
                    mTasksNotReady.Remove(sid);
                    ret = true;
                }
            }
            lock (mTasksReady)
            {
                if (mTasksReady != null && mTasksReady.ContainsKey(sid))
                {
                    mTasksReady.Remove(sid);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// A null or empty list returns false at once. Running tasks are stopped inside the
        /// running-queue lock, and then the ids are cleared from the not-ready and ready queues.
        /// </summary>
        public bool RemoveTasks(List<int> sids)
        {
            DownloadLog.D("(DownlaoderManager)RemoveTasks Sids:" + sids);
            if (sids == null || sids.Count < 1) return false;

            bool ret = false;
            Downloader td = null;
            lock (mTasksRunning)
            {
                foreach (int sid in sids)
                {
                    if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                    {
                        td = mTasksRunning[sid];
                        mTasksRunning.Remove(sid);
                        ret = true;
                        if (td != null)
                        {
                            td.Stop();
                        }
                    }
                }
            }
            lock (mTasksNotReady)
            {
                foreach (int sid in sids)
                {
                    if (mTasksNotReady != null && mTasksNotReady.ContainsKey(sid))
                    {
                        mTasksNotReady.Remove(sid);
                        ret = true;
                    }
                }
            }
            lock (mTasksReady)
            {
                foreach (int sid in sids)
                {
                    if (mTasksReady != null && mTasksReady.ContainsKey(sid))
                    {
                        mTasksReady.Remove(sid);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Setting the limit to 0 while the running downloaders are stopped makes any StartMoreTask
        /// call in that window see a full running queue and return. That way no ready task is
        /// promoted while the queues are being emptied. The limit is then restored, and the
        /// not-ready and ready queues are cleared afterwards.
        /// </summary>
        public void RemoveAll()
        {
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.Count > 0)
                {
                    int autoDownloadFileCount = mAutoDownloadFileCount;
                    mAutoDownloadFileCount = 0;
                    foreach (var node in mTasksRunning)
                    {
                        Downloader td = node.Value;
                        if (td != null)
                        {
                            td.Stop();
                        }
                    }
                    mTasksRunning.Clear();
                    mAutoDownloadFileCount = autoDownloadFileCount;
                }
            }
            lock (mTasksNotReady)
            {
                if (mTasksNotReady != null)
                {
                    mTasksNotReady.Clear();
                }
            }
            lock (mTasksReady)
            {
                if (mTasksReady != null)
                {
                    mTasksReady.Clear();
                }
            }
        }

        public void Exit()
        {
            RemoveAll();
        }

        /// <summary>
        /// Reads the saved download descriptions from the given directory and returns at once when
        /// there are none.
        /// </summary>
        public void RestoreDownloadingFromDir(string dir)
        {
            List<DownloadFile> fs = DownloadDirectory.GetDownloadFiles(dir);
            if (fs == null || fs.Count < 1) return;

            foreach (var h in fs)
            {
                Downloader d = new Downloader(h);
            }
        }

        /// <summary>
        /// Uses the download folder captured in the constructor.
        /// </summary>
        public void RestoreDownloadingFromDir()
        {
            RestoreDownloadingFromDir(mDefaultDownloadDir);
        }

        /// <summary>
        /// Checks all three queues, each under its own lock, and returns true if any of them holds
        /// the id.
        /// </summary>
        private bool containsInAnyQueues(int sid)
        {
            bool ret = false;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    ret = true;
                }
            }
            lock (mTasksNotReady)
            {
                if (mTasksNotReady != null && mTasksNotReady.ContainsKey(sid))
                {
                    ret = true;
                }
            }
            lock (mTasksReady)
            {
                if (mTasksReady != null && mTasksReady.ContainsKey(sid))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 下载过程中状态变化
        /// </summary>
        /// <param name="sender">下载器</param>
        /// <param name="arg">参数</param>
        private void DownloadStateChanged(Object sender, EventArgs arg)
        {
            Downloader d = (Downloader)sender;
            DownloadStateArgs a = new DownloadStateArgs();
            a.sid = d.SessionId;
            a.state = d.State;
            a.rate = d.Rate;
            a.progress = d.Progress;
            a.localFile = d.LocalFile;
            a.title = d.Title;
            a.ResponseUri = d.ResponseUri;

            if (containsInAnyQueues(d.SessionId))
            {
                if (DownloadStateChangeListener != null)
                {
                    DownloadStateChangeListener(this, a);
                }
            }

            switch (a.state)
            {
                // A finished task leaves the running queue for good, and its slot is refilled.
                case DownloadState.FINISHED:
                    RemoveRunningTask(a.sid);
                    break;
                // An errored task is sent back to not ready so it can be started again with
                // StartTask.
                case DownloadState.ERROR:
                    RemoveRunningAndPutInNotReady(a.sid);
                    break;
                case DownloadState.PAUSED:
                case DownloadState.STOPPED:
                    StopRunningAndStartMore(a.sid);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Removing an id that is not running is a no-op apart from the refill attempt.
        /// </summary>
        private void RemoveRunningTask(int sid)
        {
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    mTasksRunning.Remove(sid);
                }
            }
            StartMoreTask();
        }

        /// <summary>
        /// SortedDictionary.Add throws if the id is already in the not-ready queue; StopTask
        /// re-queues a task before calling Stop, so this relies on the event state order.
        /// </summary>
        private void RemoveRunningAndPutInNotReady(int sid)
        {
            Downloader d = null;
            lock (mTasksRunning)
            {
                if (mTasksRunning != null && mTasksRunning.ContainsKey(sid))
                {
                    d = mTasksRunning[sid];
                    mTasksRunning.Remove(sid);
                }
            }
            if (d != null)
            {
                lock (mTasksNotReady)
                {
                    mTasksNotReady.Add(sid, d);
                }
            }
            StartMoreTask();
        }

        /// <summary>
        /// Leaves the queues as they are and only tries to start ready tasks in any free running
        /// slot.
        /// </summary>
        private void StopRunningAndStartMore(int sid)
        {
            StartMoreTask();
        }
    }
    /// <summary>
    /// class for download state information
    /// </summary>
    public class DownloadStateArgs : EventArgs
    {
        /// <summary>
        /// Session id of the downloader that raised the change.
        /// </summary>
        public int sid;
        public DownloadState state;
        public int progress;
        public double rate;
        public String localFile;
        public String title;
        public String ResponseUri;
        /// <summary>
        /// Not filled in by DownloadStateChanged.
        /// </summary>
        public Hashtable pairs;
    }
}
