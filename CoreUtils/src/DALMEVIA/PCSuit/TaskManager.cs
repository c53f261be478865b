/*
 * Schedules Task objects through three ID-keyed sets: AddTask puts a task in the not-ready set,
 * Start moves it to the ready set, and StartMoreTask moves the lowest ready ID into the running
 * set and starts it while fewer than MaxRunningTaskCount tasks run. Each task's finished and error
 * events are wired back into the manager. A finished task is disposed, an errored one is parked
 * again as not ready, and both cases free a slot for the next ready task. Stop and Remove take
 * tasks out of the sets by ID, and RemoveAll stops every running task and empties all three sets.
 */
namespace DALMEVIA.PCSuit
{
    using System;
    using System.Collections.Generic;
    using CoreUtils.Common;

    /// <summary>
    /// Task manager to manage the task list.
    /// </summary>
    public class TaskManager
    {
        /// <summary>
        /// SortedDictionary enumerates keys in ascending order, and IDs only grow, so the first
        /// ready entry is the earliest-added ready task. Each set also serves as its own lock
        /// object.
        /// </summary>
        protected readonly SortedDictionary<int, Task> mTaskNotReady;
        protected readonly SortedDictionary<int, Task> mTaskReady;
        protected readonly SortedDictionary<int, Task> mTaskRunning;

        /// <summary>
        /// Cap on concurrently running tasks; with the default of 1, tasks run strictly one after
        /// another. Subclasses can change it through MaxRunningTaskCount.
        /// </summary>
        private int mMaxRunningTaskCount = 1;
        /// <summary>
        /// Static, so one counter is shared by every TaskManager instance and IDs keep counting up
        /// across managers; starting at -1 makes the first assigned ID 0.
        /// </summary>
        private static int mMessageId = -1;

        /// <summary>
        /// CTor.
        /// </summary>
        public TaskManager()
        {
            mTaskNotReady = new SortedDictionary<int, Task>();
            mTaskReady = new SortedDictionary<int, Task>();
            mTaskRunning = new SortedDictionary<int, Task>();
        }

        protected int MaxRunningTaskCount
        {
            get { return mMaxRunningTaskCount; }
            set { mMaxRunningTaskCount = value; }
        }

        /// <summary>
        /// Add the new task to the task manager.
        /// </summary>
        /// <param name="task">New task.</param>
        /// <param name="isAutoStart">If auto start when add to task list.</param>
        /// <returns>Task ID assigned by the task manager.</returns>
        public virtual int AddTask(Task task, bool isAutoStart)
        {
            int taskID = ++mMessageId;

            lock (mTaskNotReady)
            {
                mTaskNotReady.Add(taskID, task);
            }
            // The event handlers below find the task in the running set by the TaskID carried in
            // the event args.
            task.TaskID = taskID;
            // Subscribing before any start lets every task added here report back, so its running
            // slot is released when it finishes or fails.
            task.ForTaskManagerFinishedEvent += TaskTaskFinishedEvent;
            task.ForTaskManagerErrorEvent += TaskTaskErrorEvent;
            // With auto-start off, the task stays in the not-ready set until Start or StartAll is
            // called for its ID.
            if (isAutoStart)
            {
                Start(taskID);
            }

            return taskID;
        }

        /// <summary>
        /// Start the task with the task id.
        /// </summary>
        /// <param name="taskID">task id.</param>
        /// <returns>true means start successful.</returns>
        public bool Start(int taskID)
        {
            LogEx.TRACE("[General]", "Task Start add in taskManager: " + taskID);
            LogEx.TRACE("[General]", "mTaskNotReady.Count before removed in taskManager = " + mTaskNotReady.Count);
            bool isSuccessful = false;
            Task task = null;

            // Only a not-ready task can be started. For an ID that is already ready, running or
            // unknown, nothing moves and false is returned, but StartMoreTask still runs below.
            if (mTaskNotReady.ContainsKey(taskID))
            {
                task = mTaskNotReady[taskID];
                mTaskNotReady.Remove(taskID);
                isSuccessful = true;
            }
            LogEx.TRACE("[General]", "mTaskNotReady.Count after removed in taskManager = " + mTaskNotReady.Count);
            lock (mTaskReady)
            {
                // Skipped when the ID was not in NotReady, so an ID already in Ready is not added
                // twice.
                if (task != null)
                {
                    mTaskReady.Add(taskID, task);
                }
            }
            LogEx.TRACE("[General]", "mTaskReady.Count after add to queue in taskManager = " + mTaskReady.Count);

            // Called even when nothing moved, so Start can also launch a task that was already
            // waiting in the ready set.
            StartMoreTask();
            return isSuccessful;
        }

        /// <summary>
        /// Start all tasks in the task list.
        /// </summary>
        public void StartAll()
        {
            // IDs are copied out under the lock first because Start removes entries from
            // mTaskNotReady, which would break a live enumeration of it.
            List<int> taskIDs = new List<int>();
            lock (mTaskNotReady)
            {
                if (mTaskNotReady.Count > 0)
                {
                    foreach (KeyValuePair<int, Task> pair in mTaskNotReady)
                    {
                        taskIDs.Add(pair.Key);
                    }
                }
            }

            foreach (int taskID in taskIDs)
            {
                this.Start(taskID);
            }
        }

        /// <summary>
        /// Start tasks waiting in the ready queue.
        /// </summary>
        /// <returns></returns>
        public virtual bool StartMoreTask()
        {
            LogEx.TRACE("[General]", "StartMoreTask in taskManager: ");
            // Returns true only when a task was started. The loop returns right after the first
            // start, so each call starts at most one task; for example, with a cap of 2, three
            // ready tasks and none running, one call starts only ID 0. Later calls, such as those
            // from the finish and error handlers, fill the remaining slots.
            if (mTaskRunning == null || mTaskReady == null)
            {
                return false;
            }
            LogEx.TRACE("[General]", "mTaskRunning.Count in taskManager = " + mTaskRunning.Count);
            lock (mTaskRunning)
            {
                if (!(mTaskRunning.Count < mMaxRunningTaskCount))
                {
                    return false;
                }
            }

            lock (mTaskReady)
            {
                if (!(mTaskReady.Count > 0))
                {
                    return false;
                }
            }

            LogEx.TRACE("[General]", "mTaskReady.Count before remove to running queue in taskManager = " + mTaskReady.Count);
            while (mTaskRunning.Count < mMaxRunningTaskCount && mTaskReady.Count > 0)
            {
                Task task = null;
                int taskID = -1;
                //找到第一个任务，放入运行任务队列中运行
                lock (mTaskReady)
                {
                    // The foreach with an immediate break takes the first entry, which is the
                    // lowest ID; for example, ready IDs {3, 5} yield 3.
                    foreach (KeyValuePair<int, Task> pair in mTaskReady)
                    {
                        task = pair.Value;
                        taskID = pair.Key;
                        break;
                    }
                    // If the set emptied after the count check, taskID stays -1, removing it does
                    // nothing, task stays null and the loop condition ends the loop.
                    mTaskReady.Remove(taskID);
                }

                LogEx.TRACE("[General]", "mTaskReady.Count after remove to running queue in taskManager = " + mTaskReady.Count);

                lock (mTaskRunning)
                {
                    if (task != null)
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
        /// Stop task, it will pop out the task if it is running in task list, and then push back to the task list together with the task status;
        /// </summary>
        /// <param name="taskID">Task ID.</param>
        /// <returns>true if stop successful.</returns>
        public bool Stop(int taskID)
        {
            Task task = null;
            // The ID is looked up in the ready set and then the running set. If it is found in
            // either, the task is parked in not-ready so a later Start can run it again, and
            // task.Stop is called after the sets are updated. IDs that are only not-ready, or
            // unknown, return false.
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
                    // Checked because SortedDictionary.Add throws on a duplicate key.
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
        /// Remove the task from the task list.
        /// </summary>
        /// <param name="taskID">Task ID.</param>
        /// <returns>true if remove successful.</returns>
        public bool Remove(int taskID)
        {
            Task task = null;
            // Running tasks are stopped before being dropped; queued ones are only removed. The
            // method returns true whether or not the ID existed.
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
        /// Remove all task.
        /// </summary>
        public void RemoveAll()
        {
            // Running tasks get Stop before the running set is cleared; ready and not-ready tasks
            // are dropped without any call on them.
            lock (mTaskRunning)
            {
                if (mTaskRunning.Count > 0)
                {
                    foreach (KeyValuePair<int, Task> pair in mTaskRunning)
                    {
                        Task task = pair.Value;
                        task.Stop();
                    }
                    mTaskRunning.Clear();
                }
            }

            lock (mTaskNotReady)
            {
                mTaskNotReady.Clear();
            }

            lock (mTaskReady)
            {
                mTaskReady.Clear();
            }
        }

        private void TaskTaskFinishedEvent(object sender, TaskEventArgs e)
        {
            // Runs through ForTaskManagerFinishedEvent. The finished task leaves the running set
            // and is disposed, then StartMoreTask fills the freed slot. With a null e, or an ID
            // that is not running, nothing is disposed, but the next task is still tried.
            Task task = null;
            lock (mTaskRunning)
            {
                if (e != null && mTaskRunning.ContainsKey(e.TaskID))
                {
                    task = mTaskRunning[e.TaskID];
                    mTaskRunning.Remove(e.TaskID);
                }
            }

            if (task != null)
            {
                task.Dispose();
            }
            StartMoreTask();
        }

        private void TaskTaskErrorEvent(object sender, TaskEventArgs e)
        {
            // Unlike a finished task, an errored one is not disposed. It goes back to the
            // not-ready set under the same ID, so it runs again only after another Start for that
            // ID.
            Task task = null;
            lock (mTaskRunning)
            {
                if (e != null && mTaskRunning.ContainsKey(e.TaskID))
                {
                    task = mTaskRunning[e.TaskID];
                    mTaskRunning.Remove(e.TaskID);
                }
            }

            if (task != null)
            {
                lock (mTaskNotReady)
                {
                    mTaskNotReady.Add(e.TaskID, task);
                }
            }
            StartMoreTask();
        }

        /// <summary>
        /// Exit task manager.
        /// </summary>
        public virtual void Exit()
        {
        }
    }
}
