/*
 * Event arguments that carry an install task item, its task id and an error message for a
 * connection error.
 */
namespace ErrorEvents {
    using InstallItems;
    using System;

    internal class ConnectionErrorArgs : EventArgs {
        public InstallTaskItem taskItem;
        public int taskId;
        public string errorMessage;

        public ConnectionErrorArgs()
        {
            // -1 means no task is assigned.
            this.taskId = -1;
        }
    }
}
