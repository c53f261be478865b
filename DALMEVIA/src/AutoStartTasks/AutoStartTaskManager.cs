/*
 * Wraps a task manager that runs one task at a time and counts the tasks queued with autoStart, so
 * a caller can read progress as an index, a total and a percent. AddTask raises the total for each
 * auto-started task, and StartMoreTask raises the index whenever the base reports that it started
 * a task. When the running and ready collections are both empty, both counters go back to zero and
 * TasksFinished is raised. After Exit sets the exited flag, StartMoreTask returns false without
 * calling the base. RemoveHiddenTasks is separate: it drops install tasks that are hidden from the
 * task view and of RECOVERY type from all three task collections, and stops the ones that are
 * running.
 */
namespace AutoStartTasks {
    using ApkTaskLib;
    using CoreUtils.TaskMgr;
    using InstallItems;
    using System;
    using System.Collections.Generic;

    internal class AutoStartTaskManager : TaskManager {
        private int mAutoStartTaskTotalCount;
        private int mAutoStartTaskIndex;
        /// <summary>
        /// Volatile, so the write made by Exit is seen by StartMoreTask when it runs on another
        /// thread.
        /// </summary>
        private volatile bool mIsTaskExited;
        private static AutoStartTaskManager mInstance;

        public event EventHandler<EventArgs> TasksFinished;

        public static AutoStartTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new AutoStartTaskManager();
            }
            return mInstance;
        }

        private AutoStartTaskManager()
        {
            // With one running task at a time, the index moves up one task at a time.
            base.MaxRunningTaskCount = 1;
            this.mIsTaskExited = false;
        }

        public void RemoveHiddenTasks()
        {
            lock (base.mTaskRunning)
            {
                if (base.mTaskRunning.Count > 0)
                {
                    // Ids are collected first and removed after the loop, because removing from
                    // the collection while it is being enumerated would invalidate the enumerator.
                    List<int> hiddenIds = new List<int>();
                    foreach (KeyValuePair<int, Task> pair in base.mTaskRunning)
                    {
                        AppInstallTask installTask = pair.Value as AppInstallTask;
                        if (((installTask != null) && !installTask.taskItem.isShowInTaskView) && (DALMEVIA.PCSuit.TaskTypeID.TasksType.RECOVERY == installTask.taskItem.apkType))
                        {
                            hiddenIds.Add(pair.Key);
                            // Running tasks are stopped before they are removed; the not-ready and
                            // ready tasks below are only dropped, since they have not started.
                            installTask.Stop();
                            if (base.mTaskRunning.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                    foreach (int id in hiddenIds)
                    {
                        base.mTaskRunning.Remove(id);
                    }
                }
            }
            // Each collection is locked on its own, so the three removals do not happen as one
            // atomic step.
            lock (base.mTaskNotReady)
            {
                List<int> hiddenIds = new List<int>();
                foreach (int id in base.mTaskNotReady.Keys)
                {
                    AppInstallTask installTask2 = base.mTaskNotReady[id] as AppInstallTask;
                    if (((installTask2 != null) && !installTask2.taskItem.isShowInTaskView) && (DALMEVIA.PCSuit.TaskTypeID.TasksType.RECOVERY == installTask2.taskItem.apkType))
                    {
                        hiddenIds.Add(id);
                    }
                }
                foreach (int id in hiddenIds)
                {
                    base.mTaskNotReady.Remove(id);
                }
            }
            lock (base.mTaskReady)
            {
                List<int> hiddenIds = new List<int>();
                foreach (int id in base.mTaskReady.Keys)
                {
                    AppInstallTask installTask3 = base.mTaskReady[id] as AppInstallTask;
                    if (((installTask3 != null) && !installTask3.taskItem.isShowInTaskView) && (DALMEVIA.PCSuit.TaskTypeID.TasksType.RECOVERY == installTask3.taskItem.apkType))
                    {
                        hiddenIds.Add(id);
                    }
                }
                foreach (int id in hiddenIds)
                {
                    base.mTaskReady.Remove(id);
                }
            }
        }

        /// <summary>
        /// Only auto-started tasks count toward the total. A task added with autoStart false still
        /// goes to the base, but the progress total does not change.
        /// </summary>
        public override int AddTask(Task task, bool autoStart)
        {
            if (autoStart)
            {
                this.mAutoStartTaskTotalCount++;
            }
            return base.AddTask(task, autoStart);
        }

        public override bool StartMoreTask()
        {
            if (this.mIsTaskExited)
            {
                return false;
            }
            // The index counts successful starts; for example, with a total of 4 and two starts,
            // the index is 2.
            bool started = base.StartMoreTask();
            if (started)
            {
                this.mAutoStartTaskIndex++;
            }
            // This check runs even when nothing was started, so a call made with empty queues
            // resets the counters and raises TasksFinished again.
            if ((base.mTaskRunning.Count == 0) && (base.mTaskReady.Count == 0))
            {
                this.mAutoStartTaskTotalCount = 0;
                this.mAutoStartTaskIndex = 0;
                if (this.TasksFinished != null)
                {
                    this.TasksFinished(this, new EventArgs());
                }
            }
            return started;
        }

        internal void GetAutoStartProgress(out int index, out int total, out int percent)
        {
            index = this.mAutoStartTaskIndex;
            total = this.mAutoStartTaskTotalCount;
            // A zero total, as after a reset, reports 100 percent and avoids a division by zero.
            if (this.mAutoStartTaskTotalCount == 0)
            {
                percent = 100;
            }
            else
            {
                // Integer division truncates: index 1 of total 3 gives 100 / 3 = 33.
                percent = (this.mAutoStartTaskIndex * 100) / this.mAutoStartTaskTotalCount;
            }
        }

        public override void Exit()
        {
            // The flag is set before base.Exit, so any StartMoreTask call during or after shutdown
            // returns false.
            this.mIsTaskExited = true;
            base.Exit();
        }
    }
}
