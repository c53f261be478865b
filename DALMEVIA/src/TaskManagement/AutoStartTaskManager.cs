/*
 * Wraps the base TaskManager as a singleton that runs one task at a time and counts auto-started
 * file transfers, so callers can read a done/total percentage. AddTask accepts only
 * FileTransferTask instances, and checks device storage info for auto-start tasks according to
 * their transfer mode before counting them. StartMoreTask advances the index whenever the base
 * starts a task. Once both the running and ready queues are empty, it resets both counters and
 * raises AllTasksCompleted. StopAllTasks clears the queues and stops file pulls through the
 * provider captured at construction.
 */
using System;
using CoreUtils.TaskMgr;
using FileTransfer;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService;
using StatusEvents;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;
using FileTransferTask = FileTransfer.FileTransferTask;

namespace TaskManagement
{
    /// <summary>
    /// Runs file transfer tasks one at a time and tracks the progress of auto-started tasks.
    /// </summary>
    internal class AutoStartTaskManager : TaskManager
    {
        /// <summary>
        /// Raised after the counters are reset, so a handler calling GetProgress sees 0 of 0 and
        /// 100.
        /// </summary>
        public event EventHandler<EventArgs> AllTasksCompleted;

        /// <summary>
        /// Set only if the device reported a connected status when the instance was built;
        /// otherwise it stays null and StopAllTasks skips it.
        /// </summary>
        FileProviderParse mFileprovider;
        /// <summary>
        /// Number of auto-start tasks accepted since the last reset.
        /// </summary>
        int mAutoStartTaskTotalCount;
        /// <summary>
        /// Incremented for every task the base starts, including tasks added without auto-start.
        /// </summary>
        int mAutoStartTaskIndex;
        private static AutoStartTaskManager instance;
        private AutoStartTaskManager()
            : base()
        {
            // Limits the manager to one running task at a time.
            base.MaxRunningTaskCount = 1;

            try
            {
                // The connection status is read only once here, so a device that connects later
                // does not set the provider. Exceptions are passed to GlobalException and
                // construction still completes.
                switch (DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus())
                {
                    case DeviceConnectionStatus.DiffPhoneModel:
                    case DeviceConnectionStatus.Okay:
                    case DeviceConnectionStatus.SamePhoneModel:
                        this.mFileprovider = FileProviderParse.GetInstance();
                        break;

                    case DeviceConnectionStatus.DeviceNotConnect:
                    case DeviceConnectionStatus.sdcardNotMounted:
                    case DeviceConnectionStatus.error:
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }
        /// <summary>
        /// The instance is created on the first call and reused afterwards.
        /// </summary>
        public static AutoStartTaskManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AutoStartTaskManager();
            }
            return instance;
        }

        /// <summary>
        /// return task indexs added
        /// </summary>
        public override int AddTask(Task DI, bool autoStart)
        {
            // Returns the base index on acceptance. Returns -1 for a non-FileTransferTask, for an
            // auto-start task whose storage check fails or whose mode is unrecognised, and after
            // any exception.
            try
            {
                if (DI is FileTransferTask)
                {
                    if (autoStart)
                    {
                        FileTransferTask task = (FileTransferTask)DI;
                        long bytes = task.TaskItem.fileSize;
                        long availableMemory = -1;

                        if (task.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
                        {
                            // SD card transfers are accepted when sdAvailable parses as a long
                            // integer: "1024" passes, while "1 GB" does not.
                            if (long.TryParse(DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().sdAvailable, out availableMemory))
                            {
                                mAutoStartTaskTotalCount++;
                                return base.AddTask(DI, autoStart);
                            }
                        }
                        else if (task.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone)
                        {
                            // Phone transfers convert the storage size string to bytes and are
                            // accepted whenever the result is nonzero.
                            availableMemory = TypeConvert.GetBytesSizefromSizeString(DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().osStorageAvailable);
                            if (availableMemory != 0)
                            {
                                mAutoStartTaskTotalCount++;
                                return base.AddTask(DI, autoStart);
                            }
                        }
                        else if (task.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone || task.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard)
                        {
                            // Transfers that pull from the device need no storage check.
                            mAutoStartTaskTotalCount++;
                            return base.AddTask(DI, autoStart);
                        }
                    }
                    else
                    {
                        // Tasks added without auto-start skip the checks and leave the counters
                        // unchanged.
                        return base.AddTask(DI, autoStart);
                    }
                }

            }
            catch (Exception er)
            {
                LogEx.ERROR("[Import]", er.Message + er.StackTrace);
            }
            return -1;
        }
        public void StopAllTasks()
        {
            // Queued tasks are removed first, then any pull in progress on the file provider is
            // stopped.
            this.RemoveAll();
            if (this.mFileprovider != null)
            {
                this.mFileprovider.StopPullFile();
            }
        }

        public override bool StartMoreTask()
        {
            Boolean started = base.StartMoreTask();
            if (started)
            {
                this.mAutoStartTaskIndex++;
            }

            // The empty check runs after every start attempt, whether or not a task was started.
            if (this.mTaskRunning.Count == 0 && mTaskReady.Count == 0)
            {
                mAutoStartTaskTotalCount = 0;
                mAutoStartTaskIndex = 0;
                if (this.AllTasksCompleted != null)
                {
                    this.AllTasksCompleted(this, new EventArgs());
                }
            }

            return started;
        }

        public void GetProgress(out int runningTask, out int total, out int progress)
        {
            runningTask = mAutoStartTaskIndex;
            total = mAutoStartTaskTotalCount;

            // A zero total reports 100, which also avoids dividing by zero.
            if (mAutoStartTaskTotalCount == 0)
            {
                progress = 100;
                return;
            }

            // For example, 3 started of 4 gives 300/4 = 75, and 1 of 3 gives 33.3, which the cast
            // truncates to 33.
            progress = (int)(((double)mAutoStartTaskIndex * 100) / mAutoStartTaskTotalCount);
        }

        public int GetAutoStartTaskTotalCount()
        {
            return this.mAutoStartTaskTotalCount;
        }
    }
}
