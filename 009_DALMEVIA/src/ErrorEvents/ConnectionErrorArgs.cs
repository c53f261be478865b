namespace ErrorEvents {
    using InstallItems;
    using System;
    using System.Runtime.CompilerServices;

    internal class ConnectionErrorArgs : EventArgs {
        public InstallTaskItem taskItem;
        public int taskId;
        public string errorMessage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectionErrorArgs()
        {
            // -1 means no task is assigned.
            this.taskId = -1;
        }
    }
}
