/*
 * Base class for work that runs on its own background thread and tracks its progress in taskState.
 * Start sets RUNNING and launches Run on that thread. Subclasses report the outcome by calling
 * Finished or Error. Each of these sets the state, raises the public event first and the
 * task-manager event second, and passes mFinishArgs or mErrorArgs as the payload.
 */
using System;

using System.Threading;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    public abstract class Task : IDisposable
    {


        /// <summary>
        /// Stays -1 until a TaskID is assigned.
        /// </summary>
        private int mTaskID = -1;
        protected TaskState taskState = TaskState.INVALID;


        #region 构造和析构

        public Task()
        {
            taskState = TaskState.NEW;
        }        
        #endregion

        #region Task接口
        public event EventHandler<TaskEventArgs> TaskFinishedEvent;
        public event EventHandler<TaskEventArgs> TaskErrorEvent;

        public event EventHandler<TaskEventArgs> ForTaskManagerFinishedEvent;
        public event EventHandler<TaskEventArgs> ForTaskManagerErrorEvent;

        public virtual void Start()
        {
            taskState = TaskState.RUNNING;
            // IsBackground lets the process exit without waiting for Run to return.
            Thread workThread = new Thread(new ThreadStart(Run));
            workThread.IsBackground = true;
            workThread.Start();

        }

        public virtual void Stop()
        {
            // Only taskState changes here; the worker thread keeps going unless Run checks the
            // state.
            taskState = TaskState.STOPPED;

        }

        public virtual  void Pause()
        {
        }

        public virtual  void Resume()
        {
        }
        public int TaskID
        {
            get { return mTaskID; }
            set { mTaskID = value; }
        }
        protected EventArgs mFinishArgs, mErrorArgs;
        protected void Finished()
        {
            taskState = TaskState.FINISHED;
            // Exceptions from public finished handlers are logged and swallowed. The task-manager
            // event is raised outside the try, so exceptions from its handlers reach the caller of
            // Finished.
            try
            {
                if (TaskFinishedEvent != null)
                {
                    TaskFinishedEvent(this, new TaskEventArgs { TaskID = this.mTaskID, Args = mFinishArgs });
                }
            }
            catch (Exception ex)
            {

                LogEx.EXCEPT("[General]", ex.Message + ex.StackTrace);
            }
            
            if (ForTaskManagerFinishedEvent != null)
            {
                ForTaskManagerFinishedEvent(this, new TaskEventArgs { TaskID = this.mTaskID, Args = mFinishArgs });
            }

        }

        protected bool Error()
        {
            taskState = TaskState.ERROR;
            // Returns true only when TaskErrorEvent has subscribers and they all return without
            // throwing. With no subscribers, or with a handler that throws, the result stays
            // false.
            bool ret = false;
            try
            {
                if (TaskErrorEvent != null)
                {
                    TaskErrorEvent(this, new TaskEventArgs { TaskID = this.mTaskID, Args = mErrorArgs });
                    ret = true;

                }
            }
            catch (Exception ex)
            {

                LogEx.EXCEPT("[General]", ex.Message + ex.StackTrace);
            }
            if (ForTaskManagerErrorEvent != null)
            {
                ForTaskManagerErrorEvent(this, new TaskEventArgs { TaskID = this.mTaskID, Args = mErrorArgs });
            }
            return ret;

        }

        public abstract void Dispose();

        public abstract void Run();
        #endregion

    }

}
