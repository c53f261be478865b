/*
 * Queues merge jobs, each a list of file parts and one output file keyed by task id, and runs them
 * one at a time on a single BackgroundWorker that calls VideoManager.CombineFlv. A task's state
 * moves from New to MERGING, then to MERGED, STOPPED or ERROR. Dictionary access is guarded by
 * mLockObj, and starting the worker is guarded by locking the worker itself. When a run finishes,
 * StartNext picks the next task still in New, so the queue keeps draining. Progress and final
 * states reach listeners through StateChanged.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using System.ComponentModel;
using CoreUtils.Common;

namespace CombineManagement
{
    internal class CombineManager
    {
        /// <summary>
        /// Every read or write of this map happens inside lock(mLockObj).
        /// </summary>
        Dictionary<int, CombineTasks.CombineTask> id2task; //维护一个任务列表
        private object mLockObj;
        private static CombineManager mInstance;
        private VideoManager mCombiner;
        bool isCombining;
        private event EventHandler<CombineEvents.CombineStateEventArgs> CombineStateChanged;
        /// <summary>
        /// Handlers are always invoked with a null sender; the args carry TaskId, state and
        /// progress.
        /// </summary>
        internal event EventHandler<CombineEvents.CombineStateEventArgs> StateChanged
        {
            add
            {
                CombineStateChanged += value;
            }
            remove
            {
                CombineStateChanged -= value;
            }
        }
        private BackgroundWorker worker;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance on later calls.
        /// </summary>
        public static CombineManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CombineManager();
            }
            return mInstance;
        }
        private CombineManager()
        {
            mLockObj = new object();
            id2task = new Dictionary<int, CombineTasks.CombineTask>();

            mCombiner = new VideoManager();
            // VideoManager progress reports are relayed as MERGING updates by
            // Combiner_CombineProgress.
            mCombiner.CombineProgressEventHandler += new EventHandler<ProgressEvent>(Combiner_CombineProgress);
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            // Needed for the CancelAsync call in StopAll. Worker_DoWork never checks
            // CancellationPending, so a running merge is actually interrupted by
            // mCombiner.StopCombine.
            worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// A duplicate id replaces the stored task with a fresh New one. StartCombine then tries to
        /// start the worker.
        /// </summary>
        public void AddTask(int taskId, string[] fileParts, string file)  //添加一个mp4task
        {
            CombineTasks.CombineTask task;
            lock (mLockObj)
            {
                task = new CombineTasks.CombineTask();
                task.fileparts = fileParts;
                task.file = file;
                task.Id = taskId;
                task.State = DALMEVIA.PCSuit.View.Video.CombineState.New;
                if (id2task.ContainsKey(taskId))
                {
                    id2task[taskId] = task;
                }
                else
                {
                    id2task.Add(taskId, task);
                }
            }
            StartCombine(taskId);
        }
        /*恢复一个任务*/
        public void StartCombine(int taskId)
        {
            CombineTasks.CombineTask task;
            // Resets a known task to New. An unknown id still starts the worker, which finds no
            // task, returns, and then moves on to StartNext.
            lock (mLockObj)
            {
                if (id2task.ContainsKey(taskId))
                {
                    task = id2task[taskId];
                    task.State = DALMEVIA.PCSuit.View.Video.CombineState.New;
                }
            }
            lock (worker)
            {
                // If a merge is already running, the task stays New and is picked up by StartNext
                // after the current run completes.
                if (!worker.IsBusy)
                {//启动转换
                    worker.RunWorkerAsync(taskId);
                }
            }
        }

        public void Resume()
        {
            StartNext();
        }

        /// <summary>
        /// A New task is only marked STOPPED, so StartNext skips it. A MERGING task also interrupts
        /// the running merge. Tasks in other states and unknown ids are left unchanged.
        /// </summary>
        public void StopTask(int taskId)
        {
            CombineTasks.CombineTask task = null;
            lock (mLockObj)
            {
                if (id2task.ContainsKey(taskId))
                {
                    task = id2task[taskId];
                }
            }
            if (task != null)
            {
                if (task.State == DALMEVIA.PCSuit.View.Video.CombineState.New)
                {
                    task.State = DALMEVIA.PCSuit.View.Video.CombineState.STOPPED;
                }
                if (task.State == DALMEVIA.PCSuit.View.Video.CombineState.MERGING)
                {//正在merge 的则停止
                    task.State = DALMEVIA.PCSuit.View.Video.CombineState.STOPPED;
                    mCombiner.StopCombine();
                }
            }
            // Returns at once if the worker is still busy; the completion handler then starts the
            // next task.
            StartNext();//执行下一个
        }
        /// <summary>
        /// 终止所有任务
        /// </summary>
        public void StopAll()
        {
            // Marking tasks STOPPED keeps StartNext from restarting them once the current run
            // ends.
            lock (mLockObj)//把所有的New更改为stopped
            {
                foreach (int id in id2task.Keys)
                {
                    if (id2task[id].State == DALMEVIA.PCSuit.View.Video.CombineState.New || id2task[id].State == DALMEVIA.PCSuit.View.Video.CombineState.MERGING)
                    {
                        id2task[id].State = DALMEVIA.PCSuit.View.Video.CombineState.STOPPED;
                    }
                }
            }
            try
            {
                mCombiner.StopCombine();
                worker.CancelAsync();
            }
            catch (Exception ee) { ee.ToString(); }
        }
        /// <summary>
        /// 将请求从队列中终止
        /// </summary>
        public void RemoveTask(int taskId)
        {
            // Stops the task first so that a merge in progress is interrupted before its entry is
            // dropped.
            StopTask(taskId);
            lock (mLockObj)
            {
                if (id2task.ContainsKey(taskId))
                {
                    id2task.Remove(taskId);
                }
            }
        }
        /// <summary>
        /// 将所有任务从队列中清空
        /// </summary>
        public void ClearTasks()
        {
            StopAll();//停止正在进行的合并
            lock (mLockObj)
            {
                id2task.Clear();
            }
        }

        public void Shutdown()
        {
            // After this, Resume restarts nothing unless a task is reset to New through
            // StartCombine or AddTask.
            StopAll();//只是停止，并没有清空队列
        }

        private void StartNext()
        {
            // Checked again under the worker lock below, because the worker may start between this
            // check and the scan.
            if (worker.IsBusy)
            {
                return;
            }
            lock (mLockObj)
            {
                try
                {
                    // Scans in dictionary enumeration order and stops at the first New task, even
                    // if the worker turned out to be busy.
                    foreach (int tid in id2task.Keys)
                    {
                        if (id2task[tid].State == DALMEVIA.PCSuit.View.Video.CombineState.New)
                        {//只取未转换的进行转换
                            lock (worker)
                            {
                                if (!worker.IsBusy)
                                {
                                    worker.RunWorkerAsync(tid);
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        private void OnCombineStateChanged(CombineEvents.CombineStateEventArgs args)
        {
            if (CombineStateChanged != null)
            {
                // The event is raised on the worker thread, or on whichever thread VideoManager
                // reports progress from.
                CombineStateChanged(null, args);
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument == null)
            {
                return;
            }

            int id;
            // The argument is the int task id passed to RunWorkerAsync, recovered from its string
            // form.
            if (!int.TryParse(e.Argument.ToString(), out id))
            {
                return;
            }
            CombineTasks.CombineTask task=null;
            lock (mLockObj)
            {
                if (id2task.ContainsKey(id))
                {
                    task = id2task[id];
                }
            }
            if (task != null)
            {
                // No event is raised for entering MERGING here; listeners first see MERGING
                // through progress updates.
                task.State = DALMEVIA.PCSuit.View.Video.CombineState.MERGING;
                //Merging:
                CombineEvents.CombineStateEventArgs data = new CombineEvents.CombineStateEventArgs();
                data.TaskId = task.Id;
                
                try
                {
                    VideoCombineState combineState = mCombiner.CombineFlv(id, task.fileparts, task.file);
                    // Success maps to MERGED, Canceled to STOPPED and Failed to ERROR. Any other
                    // value leaves the task MERGING, and the event then carries the enum's default
                    // state.
                    switch (combineState)
                    {
                        case VideoCombineState.Success:
                            task.State = DALMEVIA.PCSuit.View.Video.CombineState.MERGED;
                            data.state = DALMEVIA.PCSuit.View.Video.CombineState.MERGED;
                            break;
                        case VideoCombineState.Canceled:
                            task.State = DALMEVIA.PCSuit.View.Video.CombineState.STOPPED;
                            data.state = DALMEVIA.PCSuit.View.Video.CombineState.STOPPED;
                            break;
                        case VideoCombineState.Failed:
                            task.State = DALMEVIA.PCSuit.View.Video.CombineState.ERROR;
                            data.state = DALMEVIA.PCSuit.View.Video.CombineState.ERROR;
                            break;
                    }
                    OnCombineStateChanged(data);
                }
                catch (Exception exp)
                {
                    // An exception marks the task ERROR, notifies listeners, and logs the failure.
                    // The worker still completes normally, so StartNext runs.
                    task.State = DALMEVIA.PCSuit.View.Video.CombineState.ERROR;
                    data.state = DALMEVIA.PCSuit.View.Video.CombineState.ERROR;
                    OnCombineStateChanged(data);
                    LogEx.EXCEPT("[CombineManager]", "CombineThread failed   " + exp.Message + exp.StackTrace);
                }
            }

        }

        /// <summary>
        /// This handler chains runs: each completion starts the next New task.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            /*转换完了再开始一个*/
            StartNext();
        }

        private void Combiner_CombineProgress(object sender, ProgressEvent e)
        {
            if (sender == null)
            {
                return;
            }
            int id;
            // The sender is expected to be the task id; senders that don't parse as integers are
            // ignored.
            if (!int.TryParse(sender.ToString(), out id))
            {
                return;
            }
            // Only strictly intermediate values are relayed. For example, 0 and 100 are dropped,
            // and the final state comes from Worker_DoWork.
            if (e.progress > 0 && e.progress < 100)
            {
                CombineEvents.CombineStateEventArgs data = new CombineEvents.CombineStateEventArgs();
                data.TaskId = id;
                data.progress = e.progress;
                data.state = DALMEVIA.PCSuit.View.Video.CombineState.MERGING;
                OnCombineStateChanged(data);
            }
        }       
    }
}

namespace CombineEvents
{
    /// <summary>
    /// Carries one state or progress notification for the task TaskId. progress is set only by
    /// progress updates.
    /// </summary>
    internal class CombineStateEventArgs : EventArgs
    {
        public int TaskId;
        public DALMEVIA.PCSuit.View.Video.CombineState state; //合并状态
        public int progress;//合并进度
    }
}
namespace CombineTasks
{
    /// <summary>
    /// Holds a queued merge: the ordered part files, the output file, and the current state.
    /// </summary>
    internal class CombineTask
    {
        public int Id;
        public string[] fileparts;
        public string file; //合并后生成的文件
        public DALMEVIA.PCSuit.View.Video.CombineState State;
    }
}
