/*
 * Defines an abstract background task. Start marks it running and runs the subclass's Run on a new
 * thread; subclasses report the outcome through the protected Finished or Error methods. Each of
 * these sets taskState, raises the public event inside a try that logs handler exceptions, and
 * then raises the ForTaskManager event outside that try. As a result, a throwing outside handler
 * still lets the manager be notified.
 */
using System;
using System.Threading;
using CoreUtils.Common;

namespace CoreUtils.TaskMgr
{
    public class TaskEventArgs:EventArgs
    {
        public EventArgs Args;
        public int TaskID;
    }
    public abstract class Task : IDisposable
    {
        protected EventArgs mErrorArgs;
        protected EventArgs mFinishArgs;
        /// <summary>
        /// Stays -1 until a caller sets TaskID; the value is copied into every TaskEventArgs
        /// raised.
        /// </summary>
        private int mTaskID = -1;

        protected TaskState taskState = TaskState.INVALID;

        public int TaskID
        {
            get { return mTaskID; }
            set { mTaskID = value; }
        }
        // 发送 Task 完成消息(所有执行最后都会发出完成消息) 
        // 对外部区分开TaskManager自身处理的事件与Task启动是外部起的通知事件
        public event EventHandler<TaskEventArgs> TaskFinishedEvent;
        public event EventHandler<TaskEventArgs> TaskErrorEvent;

        public event EventHandler<TaskEventArgs> ForTaskManagerFinishedEvent;
        public event EventHandler<TaskEventArgs> ForTaskManagerErrorEvent;

        public Task()
        {
            taskState = TaskState.NEW;
        }
        /// <summary>
        /// 启动任务
        /// </summary>
        public virtual void Start()
        {
            taskState = TaskState.RUNNING;
            // A background thread does not keep the process alive at exit, and Start returns
            // without waiting for Run.
            Thread thread = new Thread(new ThreadStart(this.Run)) { IsBackground = true };
            thread.Start();
        }
        /// <summary>
        /// 终止当前任务
        /// </summary>
        public virtual void Stop()
        {
            // Only changes taskState; it does not interrupt the thread started by Start.
            taskState = TaskState.STOPPED;
        }
        /// <summary>
        /// 暂停任务
        /// </summary>
        public virtual void Pause()
        {
        }
        /// <summary>
        /// 继续任务
        /// </summary>
        public virtual void Resume()
        {
        }
        /// <summary>
        /// Task 调用,表示顺利完成
        /// </summary>
        protected void Finished()
        {
            taskState = TaskState.FINISHED;
            try
            {
                if (TaskFinishedEvent != null)
                {
                    TaskFinishedEvent(this, new TaskEventArgs { TaskID = mTaskID, Args = mFinishArgs });
                }
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[General]", ex.Message + ex.StackTrace);
            }

            // Raised outside the try, so an exception from this handler propagates to the caller
            // of Finished.
            if (ForTaskManagerFinishedEvent != null)
            {
                ForTaskManagerFinishedEvent(this, new TaskEventArgs { TaskID = mTaskID, Args = mFinishArgs });
            }
        }
        /// <summary>
        /// Task 调用,表示没有顺利完成
        /// </summary>
        protected bool Error()
        {
            taskState = TaskState.ERROR;
            // Stays false when nobody subscribes to TaskErrorEvent or its handler throws before
            // the next line runs.
            bool delivered = false;
            try
            {
                if (TaskErrorEvent != null)
                {
                    TaskErrorEvent(this, new TaskEventArgs { TaskID = mTaskID, Args = mErrorArgs });
                    delivered = true;
                }
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[General]", ex.Message + ex.StackTrace);
            }

            // Raised whether or not the public handler failed, so the manager learns of the error
            // either way.
            if (ForTaskManagerErrorEvent != null)
            {
                ForTaskManagerErrorEvent(this, new TaskEventArgs { TaskID = mTaskID, Args = mErrorArgs });
            }

            return delivered;
        }

        /// <summary>
        /// Task 内部处理任务的逻辑业务
        /// </summary>
        public abstract void Run();
        /// <summary>
        /// 释放<code>Task</code>代理外部非托管组建
        /// </summary>
        public abstract void Dispose();
    }
}
