/*
 * Error event data: the failed task, its id (-1 if unset), and message.
 */
using System;

namespace TaskEvents
{
    class TaskErrorEventArgs : EventArgs
    {     
        public TaskInfo taskItem = null;
        public int taskId = -1;
        public string errorMessage;
        
    }
}
