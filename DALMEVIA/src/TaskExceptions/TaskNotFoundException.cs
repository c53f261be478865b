/*
 * Exception for a convert task id that is not in the queue. Each of the three constructors stores
 * the id in TaskID, and two of them also pass a message, or a message and an inner exception, to
 * the base class.
 */
using System;

namespace TaskExceptions
{
    /// <summary>
    /// 为转换视频自定义的异常
    /// </summary>
    class TaskNotFoundException : Exception
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int TaskID { get; set; }

        public TaskNotFoundException(int tid)
        {
            this.TaskID = tid;
        }

        public TaskNotFoundException(int tid, string message)
            : base(message)
        {
            this.TaskID = tid;
        }

        public TaskNotFoundException(int tid, string message, Exception innerException)
            : base(message, innerException)
        {
            this.TaskID = tid;
        }
    }
}
