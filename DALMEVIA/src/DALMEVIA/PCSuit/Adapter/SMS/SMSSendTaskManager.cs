/*
 * Keeps one shared queue for sending SMS messages on top of the base task manager, with one task
 * running at a time, and counts the tasks queued to start on their own so callers can poll how far
 * sending has got. AddTask raises the total for each auto-start task, and StartMoreTask raises the
 * index each time the base manager starts another task. Once nothing is running or ready,
 * StartMoreTask zeroes both counters and raises AllTaskFinished. GetSmsSentState turns the two
 * counters into a percentage.
 */
using System;
using System.Security.Permissions;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.Adapter.SMS
{
    /// <summary>
    /// Sms发送任务管理器
    /// </summary>
    class SMSSendTaskManager : TaskManager
    {
        /// <summary>
        /// Created by the first GetInstance call and shared by every later caller.
        /// </summary>
        static private SMSSendTaskManager mInstance = null;

        private int mAutoStartTaskTotalCount; //自动启动的任务总数
        private int mAutoStartTaskIndex;      //自动启动的任务索引

        /// <summary>
        /// 所有任务发送结束事件
        /// </summary>
        public event EventHandler<EventArgs> AllTaskFinished;

        //###############################################################################################
        static public SMSSendTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SMSSendTaskManager();
            }
            return mInstance;
        }

        //###############################################################################################
        private SMSSendTaskManager()
        {
            // Caps the base manager at one running task.
            this.MaxRunningTaskCount = 1;
        }

        //###############################################################################################
        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="isAutoStart">是否自动启动(是则在队列中，否则不加入队列)</param>
        /// <returns>该任务序号</returns>
        public override int AddTask(Task task, bool isAutoStart)
        {
            if (isAutoStart)
            {
                // Only auto-start tasks count toward the total that progress is measured against.
                mAutoStartTaskTotalCount++;
            }

            return base.AddTask(task, isAutoStart);
        }

        //###############################################################################################
        /// <summary>
        /// 模拟按下“＋”号按钮
        /// </summary>
        /// <returns>是否添加成功</returns>
        public override bool StartMoreTask()
        {
            bool success = base.StartMoreTask();
            if (success)
            {
                // One more auto-start task was handed to the base manager; GetSmsSentState reads
                // this as the sent index.
                mAutoStartTaskIndex++;
            }

            #region 判断任务是否结束，如果已经结束，则重置全部索引
            // Checked on every call, so a call with nothing queued also resets the counters and
            // raises AllTaskFinished.
            if (mTaskRunning.Count == 0 && mTaskReady.Count == 0)
            {
                mAutoStartTaskTotalCount = 0;
                mAutoStartTaskIndex = 0;

                if (AllTaskFinished != null)
                {
                    AllTaskFinished(this, new EventArgs());
                }
            }
            #endregion

            return success;
        }

        //###############################################################################################
        /// <summary>
        /// 获取Sms发送状态
        /// </summary>
        /// <param name="index">Sms发送索引</param>
        /// <param name="count">Sms发送总数</param>
        /// <param name="progress">已发送比率[0-100]f</param>
        public void GetSmsSentState(ref int index, ref int count, ref int progress)
        {
            index = mAutoStartTaskIndex;
            count = mAutoStartTaskTotalCount;
            
            // An empty or just-reset queue reads as complete, which also avoids dividing by zero.
            if (mAutoStartTaskTotalCount == 0)
            {
                progress = 100;
                return;
            }

            // Integer division truncates: index 1 of 3 gives 100 / 3 = 33.
            progress = (int)(mAutoStartTaskIndex * 100 / mAutoStartTaskTotalCount);
        }
    }
}
