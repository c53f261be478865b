/*
 * Schedules Task objects through three ID-keyed queues: not ready, ready and running. AddTask
 * assigns an ID, parks the task as not ready and hooks its finish and error events. Start moves a
 * task to ready, and StartMoreTask promotes ready tasks into running while fewer than
 * MaxRunningTaskCount are running. A finished task is disposed and a failed one goes back to not
 * ready; both events then call StartMoreTask to fill the freed slot.
 */
using System.Collections.Generic;
using System;
using CoreUtils.Common;
namespace CoreUtils.TaskMgr
{
    public class TaskManager
    {
        /// <summary>
        /// Static, so IDs are shared by every TaskManager instance; starting at -1 makes the first
        /// ID handed out 0.
        /// </summary>
        private static int mMessageId = -1;
        #region 数据成员
        /// <summary>
        /// Holds tasks that were added but not started, plus stopped or failed ones waiting for
        /// Start.
        /// </summary>
        protected readonly SortedDictionary<int, Task> mTaskNotReady;
        /// <summary>
        /// Started tasks waiting for a running slot; because the dictionary is sorted, the lowest
        /// ID is promoted first.
        /// </summary>
        protected readonly SortedDictionary<int, Task> mTaskReady;
        /// <summary>
        /// Tasks whose own Start has been called; an entry leaves on finish, error, Stop or Remove.
        /// </summary>
        protected readonly SortedDictionary<int, Task> mTaskRunning;
        /// <summary>
        /// With the default of 1, tasks run one at a time; subclasses can change it through
        /// MaxRunningTaskCount.
        /// </summary>
        private int mMaxRunningTaskCount = 1;//当前的最大同时并行数量
        #endregion

        #region 构造函数和属性
        public TaskManager()
        {
            mTaskNotReady = new SortedDictionary<int, Task>();
            mTaskReady = new SortedDictionary<int, Task>();
            mTaskRunning = new SortedDictionary<int, Task>();
        }
        protected int MaxRunningTaskCount
        {
            get { return mMaxRunningTaskCount; }
            set
            {
                mMaxRunningTaskCount = value;
            }
        }
        #endregion

        #region 公开方法
        public virtual int AddTask(Task task, bool isAutoStart)
        {
            int messageID = ++mMessageId;

            lock (mTaskNotReady)
            {
                mTaskNotReady.Add(messageID, task);
            }
            // The dictionary key and TaskID are the same number, and the event handlers look tasks
            // up by the TaskID in their event args.
            task.TaskID = messageID;
            // Both handlers are attached before the optional Start below, so events raised once
            // the task runs reach this manager.
            task.ForTaskManagerFinishedEvent += new EventHandler<TaskEventArgs>(task_FinishedEvent);
            task.ForTaskManagerErrorEvent += new EventHandler<TaskEventArgs>(task_ErrorEvent);
            if (isAutoStart)
            {
                Start(messageID);
            }
            return messageID;
        }
        /// <summary>
        /// 取出一个任务运行,返回运行成功和失败的状态
        /// </summary>
        /// <returns>是否该任务正在运行</returns>
        public bool Start(int taskID)
        {
            // Returns true only when the ID was found among not-ready tasks and moved to ready. An
            // ID that is already ready, running or unknown returns false. StartMoreTask runs
            // either way, so the result does not say whether this task began: with the one slot
            // busy, Start(4) returns true while task 4 waits in ready.
            LogEx.TRACE("[General]", "Task Start add in taskManager: " + taskID);
            LogEx.TRACE("[General]", "mTaskNotReady.Count before removed in taskManager = " + mTaskNotReady.Count);
            bool runningState = false;
            Task task = null;

            if (mTaskNotReady.ContainsKey(taskID))
            {
                task = mTaskNotReady[taskID];
                mTaskNotReady.Remove(taskID);
                runningState = true;
            }

            LogEx.TRACE("[General]", "mTaskNotReady.Count after removed in taskManager = " + mTaskNotReady.Count);
            lock (mTaskReady)
            {
                if (task != null)
                {
                    mTaskReady.Add(taskID, task);
                }
            }

            LogEx.TRACE("[General]", "mTaskReady.Count after add to queue in taskManager = " + mTaskReady.Count);
            StartMoreTask();
            return runningState;
        }
        public void StartAll()
        {
            // IDs are copied first and Start is called after the lock is released, because Start
            // removes entries from mTaskNotReady and changing a SortedDictionary while enumerating
            // it throws.
            List<int> removeTaskIDs = new List<int>();
            lock (mTaskNotReady)
            {
                if (mTaskNotReady.Count > 0)
                {
                    foreach (KeyValuePair<int, Task> pair in mTaskNotReady)
                    {
                        removeTaskIDs.Add(pair.Key);
                    }
                }
            }

            foreach (int id in removeTaskIDs)
            {
                this.Start(id);
            }
        }
        /// <summary>
        /// Returns false when the running set is full or nothing is ready. Otherwise it moves the
        /// lowest-ID ready task to running, calls its Start and returns true, so at most one task
        /// starts per call. Example: limit 1, ready holds 3 and 5, nothing running; task 3 starts
        /// and true is returned, and task 5 waits until a finish or error event calls back in.
        /// </summary>
        public virtual bool StartMoreTask()
        {
            LogEx.TRACE("[General]", "StartMoreTask in taskManager: ");
            if (null == mTaskRunning || null == mTaskReady)
            {
                return false;
            }

            LogEx.TRACE("[General]", "mTaskRunning.Count in taskManager = " + mTaskRunning.Count);
            lock(mTaskRunning){
                if (mTaskRunning.Count >= mMaxRunningTaskCount)
                {
                    return false;
                }
            }
            lock(mTaskReady){
                if (mTaskReady.Count <= 0)
                {
                    return false;
                }
            }
            
            LogEx.TRACE("[General]", "mTaskReady.Count before remove to running queue in taskManager = " + mTaskReady.Count);
            while (mTaskRunning.Count < mMaxRunningTaskCount && mTaskReady.Count > 0)
            {
                Task task = null;
                int taskID = -1;
                lock (mTaskReady)
                {
                    // Only the first pair is read, and in a SortedDictionary that is the smallest
                    // ID.
                    foreach (KeyValuePair<int, Task> pair in mTaskReady)
                    {
                        task = pair.Value;
                        taskID = pair.Key;
                        break;
                    }
                    mTaskReady.Remove(taskID);
                }

                LogEx.TRACE("[General]", "mTaskReady.Count after remove to running queue in taskManager = " + mTaskReady.Count);
                lock (mTaskRunning)
                {
                    // A null entry is dropped here, and the loop
                    // tries the next one.
                    if (task!=null)
                    {
                        mTaskRunning.Add(taskID, task);
                    }
                }

                LogEx.TRACE("[General]", "mTaskRunning.Count in taskManager = " + mTaskRunning.Count);

                if (task != null)
                {
                    LogEx.TRACE("[General]", "task.Start(); in taskManager");
                    task.Start();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 暂停指定的任务
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Stop(int taskID)
        {
            // Checks ready, then running. A task found in either goes back to not ready and is
            // stopped, so Start can queue it again. A task that is only in not ready, or an
            // unknown ID, returns false. No StartMoreTask follows, so a freed running slot stays
            // empty until the next Start, StartAll or task event.
            Task task = null;

            lock (mTaskReady)
            {
                if (mTaskReady.ContainsKey(taskID))
                {
                    task = mTaskReady[taskID];
                    mTaskReady.Remove(taskID);
                }
            }

            lock (mTaskRunning)
            {
                if (mTaskRunning.ContainsKey(taskID))
                {
                    task = mTaskRunning[taskID];
                    mTaskRunning.Remove(taskID);
                }
            }

            if (task != null)
            {
                lock (mTaskNotReady)
                {
                    if (!mTaskNotReady.ContainsKey(taskID))
                    {
                        mTaskNotReady.Add(taskID, task);
                    }
                }

                task.Stop();
                return true;
            }

            return false;
        }
        /// <summary>
        /// 移除指定的任务
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Remove(int taskID)
        {
            // Only a running task has Stop called; ready and not-ready entries are just dropped.
            // Returns true for any ID, even one never added.
            Task task = null;
            lock (mTaskRunning)
            {
                if (mTaskRunning.ContainsKey(taskID))
                {
                    task = mTaskRunning[taskID];
                    mTaskRunning.Remove(taskID);
                }
            }
            if (task != null)
            {
                task.Stop();
            }
            lock (mTaskNotReady)
            {
                if (mTaskNotReady.ContainsKey(taskID))
                {
                    mTaskNotReady.Remove(taskID);
                }
            }

            lock (mTaskReady)
            {
                if (mTaskReady.ContainsKey(taskID))
                {
                    mTaskReady.Remove(taskID);
                }
            }
           
            return true;
        }
        /// <summary>
        /// 先停止所有运行的计划
        /// </summary>
        public void RemoveAll()
        {
            // Running tasks are stopped before the set is cleared; ready and not-ready tasks are
            // dropped without Stop or Dispose.
            lock (mTaskRunning)
            {
                //清除正在运行的任务
                if (mTaskRunning.Count > 0)
                {
                    foreach (KeyValuePair<int, Task> pair in mTaskRunning)
                    {
                        Task task = pair.Value;
                        task.Stop();
                        if (mTaskRunning.Count == 0)
                        {
                            break;
                        }
                    }
                    mTaskRunning.Clear();
                }
            }

            //清除未运行的任务
            lock (mTaskNotReady)
            {
                mTaskNotReady.Clear();
            }
            //清除准备就绪的任务
            lock (mTaskReady)
            {
                mTaskReady.Clear();
            }
        }
        #endregion

        #region 内部事件处理
        /// <summary>
        /// 处理正常结束的任务
        /// </summary>
        void task_FinishedEvent(object sender, TaskEventArgs e)
        {
            // Tasks are disposed only here. A null e, or an ID not in the running set, skips
            // removal, but StartMoreTask still runs to fill any free slot.
            Task task = null;
            lock (mTaskRunning)
            {
                if (null != e)
                {
                    if (mTaskRunning.ContainsKey(e.TaskID))
                    {
                        task = mTaskRunning[e.TaskID];
                        mTaskRunning.Remove(e.TaskID);
                    }
                }
            }

            if (null != task)
            {
                task.Dispose();
            }

            //任务执行完毕

            StartMoreTask();
        }
        /// <summary>
        /// 处理异常结束的任务
        /// </summary>
        void task_ErrorEvent(object sender, TaskEventArgs e)
        {
            // A failed task is not disposed. It returns to not ready under the same ID, so a later
            // Start or StartAll retries it, and StartMoreTask hands its slot to the next ready
            // task.
            Task task = null;
            lock (mTaskRunning)
            {
                if (null != e)
                {
                    if (mTaskRunning.ContainsKey(e.TaskID))
                    {
                        task = mTaskRunning[e.TaskID];
                        mTaskRunning.Remove(e.TaskID);
                    }
                }
            }

            if (null != task)
            {
                lock (mTaskNotReady)
                {
                    mTaskNotReady.Add(e.TaskID, task);
                }
            }

            StartMoreTask();
        }
        #endregion

        //在主线程退出的时候停止所有任务并修改相应装态
        public virtual void Exit()
        {

        }
    }
}
