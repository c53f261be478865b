/*
 * Runs queued SMS sends as a singleton task manager and tracks batch progress. AddTask with
 * autoRun counts each send and clears any earlier cancel. StartMoreTask counts each task it starts
 * and, once nothing is running or ready, resets both counters and raises AllTasksCompleted.
 * SaveUnsentSms sets the cancel flag, empties the running, ready and not-ready queues, and writes
 * their items to a JSON file. GetSendProgress turns the two counters into the numbers SmsSendTask
 * reports.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Common;
using CoreUtils.TaskMgr;
using SmsItems;
using SmsTasks;
using Newtonsoft.Json;

namespace SmsManagement
{
    class SmsSendTaskManager : TaskManager
    {
        private static SmsSendTaskManager mInstance = null;

        /// <summary>
        /// mAutoStartTaskTotalCount counts auto-run tasks added since the last reset, and
        /// mAutoStartTaskIndex counts tasks started; progress is their ratio.
        /// </summary>
        private int mAutoStartTaskTotalCount = 0;
        private int mAutoStartTaskIndex = 0;
        /// <summary>
        /// Static. Once a cancel sets it, StartMoreTask starts nothing and raises no completion
        /// event until the next auto-run AddTask clears it.
        /// </summary>
        private static bool mSendingCancel = false;
        private EventHandler<EventArgs> AllTaskFinished = null;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static SmsSendTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SmsSendTaskManager();
            }
            return mInstance;
        }

        private SmsSendTaskManager()
            : base()
        {
            // Sets the base manager's running-task limit to 1.
            base.MaxRunningTaskCount = 1;
        }

        public override int AddTask(Task task, bool autoRun)
        {
            if (autoRun)
            {
                mSendingCancel = false;
                mAutoStartTaskTotalCount++;
            }
            return base.AddTask(task, autoRun);
        }

        public event EventHandler<EventArgs> AllTasksCompleted
        {
            add
            {
                AllTaskFinished += value;
            }
            remove
            {
                AllTaskFinished -= value;
            }
        }

        /// <summary>
        /// Completion is checked only against the running and ready queues, so tasks still not
        /// ready do not hold it back. The check runs after every call, even when nothing started.
        /// </summary>
        public override bool StartMoreTask()
        {
            bool started = false;
            if (!mSendingCancel)
            {
                started = base.StartMoreTask();
                if (started)
                {
                    mAutoStartTaskIndex++;
                }
                if (mTaskRunning.Count == 0 && mTaskReady.Count == 0)
                {
                    mAutoStartTaskTotalCount = 0;
                    mAutoStartTaskIndex = 0;
                    if (AllTaskFinished != null)
                    {
                        AllTaskFinished(this, new EventArgs());
                    }
                }
            }
            return started;
        }

        /// <summary>
        /// Writes the file only when at least one item was recovered; an empty result leaves any
        /// earlier file untouched.
        /// </summary>
        public void SaveUnsentSms()
        {
            try
            {
                List<SmsSendItem> unsentTasks = CancelAllRunningTask();
                if (unsentTasks != null && unsentTasks.Count > 0)
                {
                    //写文件保存未发送的短信task
                    FileUtil.SafeFileCreate(Config.GetExternalCacheUnSentSmsPath(), JsonConvert.SerializeObject(unsentTasks)); 
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[SMS]", ex.Message + ex.StackTrace);
            }          
        }


        /// <summary>
        /// 取消所有未执行的任务
        /// </summary>
        /// <returns></returns>
        private List<SmsSendItem> CancelAllRunningTask()
        {
            mSendingCancel = true;
            List<SmsSendItem> unsentTasks = null;
            try
            {
                unsentTasks =new List<SmsSendItem>(); 
                if (mTaskRunning != null)
                {
                    lock (mTaskRunning)
                    {
                        if (mTaskRunning.Count > 0)
                        {
                            foreach (KeyValuePair<int, Task> pair in mTaskRunning)
                            {
                                SmsSendTask task = (SmsSendTask)pair.Value;
                                unsentTasks.Add(task.GetTaskItem());
                            }
                            mTaskRunning.Clear();
                        }
                    }
                }
                if (mTaskReady != null)
                {
                    lock (mTaskReady)
                    {
                        if (mTaskReady.Count > 0)
                        {
                            foreach (KeyValuePair<int, Task> pair in mTaskReady)
                            {
                                SmsSendTask task = (SmsSendTask)pair.Value;
                                unsentTasks.Add(task.GetTaskItem());
                            }
                            mTaskReady.Clear();
                        }
                    }
                }
                if (mTaskNotReady != null)
                {
                    lock (mTaskNotReady)
                    {
                        if (mTaskNotReady.Count > 0)
                        {
                            foreach (KeyValuePair<int, Task> pair in mTaskNotReady)
                            {
                                SmsSendTask task = (SmsSendTask)pair.Value;

                                unsentTasks.Add(task.GetTaskItem());
                            }
                            mTaskNotReady.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[SMS]", ex.Message + ex.StackTrace);
            }
            return unsentTasks;
        }

        /// <summary>
        /// Counts started tasks, not finished ones, and uses integer division: 3 started of 4 added
        /// gives 75, 1 of 3 gives 33, and no tasks added gives 100.
        /// </summary>
        public void GetSendProgress(ref int e_sentSmsCount, ref int e_allSmsCount, ref int e_progress)
        {
            e_sentSmsCount = mAutoStartTaskIndex;
            e_allSmsCount = mAutoStartTaskTotalCount;

            if (mAutoStartTaskTotalCount == 0)
            {
                e_progress = 100;
            }
            else
            {
                e_progress = (mAutoStartTaskIndex * 100) / mAutoStartTaskTotalCount;
            }
        }
    }
}
