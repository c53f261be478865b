/*
 * Queues file transfers to and from a connected phone or its SD card and reports progress over the
 * tasks added with auto-start. The base TaskManager is limited to one running task at a time.
 * AddTask filters and counts auto-start tasks. StartMoreTask counts each task the base starts, and
 * once the running and ready queues are empty it resets both counters and raises AllTaskFinished.
 * GetTransferState reads those counters, so its figures cover only the current batch.
 */
using System;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.Cache;

namespace DALMEVIA.PCSuit
{
    class FileTransferTaskManager : TaskManager
    {
        private FileProviderParse mFileprovider;

        /// <summary>
        /// The file provider is fetched only when the cached status is storage, normal or android.
        /// Any exception goes to GlobalException and leaves the provider null.
        /// </summary>
        private FileTransferTaskManager()
        {
            MaxRunningTaskCount = 1;
            try
            {
                DeviceConnectionStatus isConnected = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                if (isConnected == DeviceConnectionStatus.storage || isConnected == DeviceConnectionStatus.normal || isConnected == DeviceConnectionStatus.android)
                {
                    mFileprovider = FileProviderParse.GetInstance();
                }
            }catch(Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
        static FileTransferTaskManager instance = null;
        public static FileTransferTaskManager GetInstance()
        {
            if (instance == null)
            {
                instance = new FileTransferTaskManager();
            }
            return instance;
        }

        public event EventHandler<EventArgs> AllTaskFinished;
        /// <summary>
        /// Accepts only FileTransferTask; anything else returns -1. An auto-start send needs the
        /// target's available-space value to parse as a long, while receives are always accepted.
        /// Unparsable values and other modes return -1 without adding the task. The total is
        /// counted before base.AddTask, and tasks added without auto-start are not counted.
        /// </summary>
        public override int AddTask(Task task, bool isAutoStart)
        {
            try
            {
                if (task is FileTransferTask)
                {
                    if (isAutoStart)
                    {
                        FileTransferTask item = task as FileTransferTask;

                        long sizeavailable = -1L;
                        if (item.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
                        {
                            if (long.TryParse(CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().sdAvailable, out sizeavailable))
                            {
                                mAutoStartTaskTotalCount++;
                                return base.AddTask(task, isAutoStart);
                            }
                        }
                        else if (item.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone)
                        {
                            if (long.TryParse(CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().osStorageAvailable, out sizeavailable))
                            {
                                mAutoStartTaskTotalCount++;
                                return base.AddTask(task, isAutoStart);
                            }
                        }
                        else if (item.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone ||
                            item.TaskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard)
                        {
                            mAutoStartTaskTotalCount++;
                            return base.AddTask(task, isAutoStart);
                        }
                    }
                    else
                    {
                        return base.AddTask(task, isAutoStart);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Import]", ex.Message + ex.StackTrace);
            }
            return -1;
        }
        int mAutoStartTaskTotalCount = 0;
        int mAutoStartTaskIndex = 0;
        /// <summary>
        /// The index grows on every successful start by the base, whether or not that task was
        /// counted at AddTask.
        /// </summary>
        public override bool StartMoreTask()
        {
            bool ret = base.StartMoreTask();
            if (ret)
            {
                mAutoStartTaskIndex++;
            }

            // Empty queues mark the end of a batch, so the next batch counts from zero.
            if (mTaskRunning.Count == 0 && mTaskReady.Count == 0)
            {
                mAutoStartTaskTotalCount = 0;
                mAutoStartTaskIndex = 0;
                if (AllTaskFinished != null)
                {
                    AllTaskFinished(this, new EventArgs());
                }
            }
            return ret;
        }

        /// <summary>
        /// Progress is the integer percentage of started tasks over counted tasks; for example,
        /// index 1 of 3 gives 33. With nothing counted, it reports 100.
        /// </summary>
        public void GetTransferState(out int index, out int count, out int progress)
        {
            index = mAutoStartTaskIndex;
            count = mAutoStartTaskTotalCount;
            if (mAutoStartTaskTotalCount == 0)
            {
                progress = 100;
                return;
            }
            progress = (mAutoStartTaskIndex * 100) / mAutoStartTaskTotalCount;
        }

        public int GetTaskCount()
        {
            return mAutoStartTaskTotalCount;
        }
    }
}
