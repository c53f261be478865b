/*
 * Event arguments carry a connection check's result: the task's item, its id (-1 until assigned)
 * and the detected connection type.
 */
namespace ConnectionEvents {
    using InstallItems;
    using System;
    using DALMEVIA.PCSuit.Adapter.AppMan;

    internal class ConnectionFinishedArgs : EventArgs {
        public InstallTaskItem taskItem;
        public int taskId;
        public ConnectedType connectedType;

        public ConnectionFinishedArgs()
        {
            // -1 means no task is assigned.
            this.taskId = -1;
        }
    }
}
