/*
 * Keeps one shared task manager, limited to one running task, that can purge hidden app-update
 * install tasks. CleanupHiddenTasks goes through the running, not-ready and ready collections in
 * turn, each under its own lock. It picks tasks that are AppInstallTask instances, not shown in
 * the task view and of the AppUpdate type. Running matches are stopped, then removed; queued
 * matches are only removed.
 */
using System.Collections.Generic;
using CoreUtils.TaskMgr;

namespace TaskManagement
{
    class CleanableTaskManager : TaskManager
    {
        /// <summary>
        /// Created by GetInstance on its first call and reused afterwards.
        /// </summary>
        private static CleanableTaskManager mInstance = null;
        public static CleanableTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CleanableTaskManager();
            }
            return mInstance;
        }
        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private CleanableTaskManager()
        {
            MaxRunningTaskCount = 1;
        }
        public void CleanupHiddenTasks()
        {
            lock (mTaskRunning)
            {
                if (mTaskRunning.Count > 0)
                {
                    // Matching keys are gathered first and removed after the loop, because a
                    // collection can't be changed while foreach enumerates it.
                    List<int> taskIds = new List<int>();
                    foreach (KeyValuePair<int, Task> kvp in mTaskRunning)
                    {
                        // The as-cast gives null for tasks of other types, and the null check
                        // skips them.
                        ApkTaskLib.AppInstallTask task = kvp.Value as ApkTaskLib.AppInstallTask;
                        if (task != null && 
                            !task.taskItem.isShowInTaskView && 
                            DALMEVIA.PCSuit.TaskTypeID.TasksType.AppUpdate == task.taskItem.apkType)
                        {
                            taskIds.Add(kvp.Key);
                            // Only running tasks are stopped; not-ready and ready tasks below are
                            // dropped without a Stop call.
                            task.Stop();
                            if (mTaskRunning.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                    foreach (int i in taskIds)
                    {
                        mTaskRunning.Remove(i);
                    }
                }
            }
            // The locks are taken one after another, so the three are never held at once.
            lock (mTaskNotReady)
            {
                List<int> taskIds = new List<int>();
                foreach (int i in mTaskNotReady.Keys)
                {
                    ApkTaskLib.AppInstallTask task = mTaskNotReady[i] as ApkTaskLib.AppInstallTask;
                    if (task != null && 
                        !task.taskItem.isShowInTaskView && 
                        DALMEVIA.PCSuit.TaskTypeID.TasksType.AppUpdate == task.taskItem.apkType)
                    {
                        taskIds.Add(i);
                    }
                }
                foreach (int i in taskIds)
                {
                    mTaskNotReady.Remove(i);
                }
            }
            lock (mTaskReady)
            {
                List<int> taskIds = new List<int>();
                foreach (int i in mTaskReady.Keys)
                {
                    ApkTaskLib.AppInstallTask task = mTaskReady[i] as ApkTaskLib.AppInstallTask;
                    if (task != null && 
                        !task.taskItem.isShowInTaskView && 
                        DALMEVIA.PCSuit.TaskTypeID.TasksType.AppUpdate == task.taskItem.apkType)
                    {
                        taskIds.Add(i);
                    }
                }
                foreach (int i in taskIds)
                {
                    mTaskReady.Remove(i);
                }
            }
        }

    }
}
