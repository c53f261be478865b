/*
 * Checks whether the connection manager's current device is a Wi-Fi or an Android device and ends
 * the task on that result. Run fills the finish and error arguments with the task id and the item.
 * If either device type matches, it stores the finish arguments with the connection type and calls
 * Finished. Otherwise it stores the error arguments and calls Error.
 */
namespace ConnectionTasks {
    using InstallItems;
    using ConnectionEvents;
    using CoreUtils.TaskMgr;
    using ErrorEvents;
    using DALMEVIA.PCSuit.Adapter.AppMan;
    using DALMEVIA.PCSuit.Network.ConnectionService;

    internal class ConnectionCheckTask : Task {
        public InstallTaskItem taskItem;

        public ConnectionCheckTask(InstallTaskItem item)
        {
            this.taskItem = item;
        }

        public override void Run()
        {
            ConnectionFinishedArgs finishArgs = new ConnectionFinishedArgs();
            ConnectionErrorArgs errorArgs = new ConnectionErrorArgs();

            finishArgs.taskId = base.TaskID;
            finishArgs.taskItem = this.taskItem;
            errorArgs.taskId = base.TaskID;
            errorArgs.taskItem = this.taskItem;

            bool connected = false;
            // The Wi-Fi test comes first, so a device that matches both checks is reported as
            // Wifi.
            if (ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice)
            {
                finishArgs.connectedType = ConnectedType.Wifi;
                connected = true;
            }
            else if (ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is AndroidDevice)
            {
                finishArgs.connectedType = ConnectedType.Android;
                connected = true;
            }

            if (connected)
            {
                this.mFinishArgs = finishArgs;
                base.Finished();
            }
            else
            {
                this.mErrorArgs = errorArgs;
                base.Error();
            }
        }

        /// <summary>
        /// The task holds no resources of its own, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
