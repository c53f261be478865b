/*
 * Runs one file transfer between the PC and a connected phone, choosing the transport from the
 * current connection status. Run sends or fetches the file through the phone file provider, or
 * copies it as a local disk file through localDiskModel. The transport reports back through
 * TransFileCallback, TransFileProgress and ErrorCallback. On Wi-Fi, a finished photo or video
 * transfer asks SystemAdapter for a media scan, and the task finishes when the scan event arrives;
 * otherwise it finishes at once. The isScanCallbackCompleted flag, shared by TransFileCallback,
 * Stop and the scan handler, makes sure each pending completion is finished only once.
 */
using System;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using CoreUtils.Network.TCP;
using System.Management;
using ProgressEvents;
using StatusEvents;
using PhoneSystem;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// A task-manager task that wraps one FileTransferModels.FileTransferTask and turns transport
    /// callbacks into the base task's Finished and Error outcomes.
    /// </summary>
    class FileTransferTask : Task
    {
        /// <summary>
        /// Prefix added in front of "/sdcard" paths on API level Eight, so "/sdcard/DCIM/a.jpg"
        /// becomes "/mnt/sdcard/DCIM/a.jpg".
        /// </summary>
        private const string MNTSDCARDSTRING = "/mnt";

        /// <summary>
        /// 任务转移完成回调委托
        /// </summary>
        public TransFileCallback TransferCompleteCallback;
        /// <summary>
        /// 任务转移进度回调委托
        /// </summary>
        public TransFileProgress TransferProgressCallback;
        /// <summary>
        /// When anyone subscribes to this event, TransFileProgress raises it and does not call
        /// TransferProgressCallback, so only one of the two is used per report.
        /// </summary>
        public event EventHandler<TaskEventArgs> TransferProgressEvent;

        /// <summary>
        /// Set only by the constructor, but Run may rewrite its localPath or destPath in place
        /// before the transfer starts.
        /// </summary>
        private FileTransferModels.FileTransferTask taskItem;
        public FileTransferModels.FileTransferTask TaskItem
        {
            get { return taskItem; }
        }

        /// <summary>
        /// 手机的数据提供
        /// </summary>
        private FileProviderParse fileProvider;
        /// <summary>
        /// SD卡的相关操作
        /// </summary>
        internal LocalDiskModel localDiskModel;

        /// <summary>
        /// Assigned only under a Wi-Fi connection; while it is null, photo and video completions
        /// skip the media scan and finish directly.
        /// </summary>
        private SystemAdapter systemNotificationAdapter;

        private CacheMultiDeviceStatus multiDeviceStatus;

        # region 构造函数及初始化操作

        /// <summary>
        /// Set when Run starts a transfer and used as the base for elapsed time, speed and
        /// remaining time in TransFileProgress.
        /// </summary>
        private DateTime startTransTime = DateTime.MinValue;
        /// <summary>
        /// True means no completion is pending. TransFileCallback and Stop set it to false just
        /// before completion is routed to adapter_ScanFileCompleted, which acts only while it is
        /// false and sets it back to true, so repeated scan events are ignored.
        /// </summary>
        private bool isScanCallbackCompleted = true;

        /// <summary>
        /// The provider is chosen from the connection status at construction time; Run calls
        /// InitProvider again if no provider was set then.
        /// </summary>
        public FileTransferTask(FileTransferModels.FileTransferTask taskItem)
        {
            this.taskItem = taskItem;
            localDiskModel = new LocalDiskModel();
            multiDeviceStatus = CacheMultiDeviceStatus.GetInstance();
            InitProvider();
        }

        /// <summary>
        /// Takes EventArgs, so the same handler serves both the video event with
        /// TaskStatusEventArgs and the image event with PhoneImageStatusEventArgs, and direct calls
        /// from this class. It calls Stop before base.Finished; Stop sees mFinishArgs already set
        /// and does not loop back here.
        /// </summary>
        void adapter_ScanFileCompleted(object sender, EventArgs e)
        {
            if (!isScanCallbackCompleted)
            {
                isScanCallbackCompleted = true;                
                Stop();
                base.Finished();
            }
        }

        /// <summary>
        /// Subscribes to the scan events only once, guarded by the null check. A file provider is
        /// taken for USB, MTP and Wi-Fi, but not for StorageModeConnected.
        /// </summary>
        private void InitProvider()
        {
            DeviceConnectionStatus connectStatus = multiDeviceStatus.GetConnectedStatus();
            if (connectStatus == DeviceConnectionStatus.WifiConnected && systemNotificationAdapter == null)
            {
                systemNotificationAdapter = SystemAdapter.GetInstance();
                systemNotificationAdapter.VideoFileScanCompleted += new EventHandler<TaskStatusEventArgs>(adapter_ScanFileCompleted);
                systemNotificationAdapter.ImageFileScanCompleted += new EventHandler<PhoneImageStatusEventArgs>(adapter_ScanFileCompleted);
            }

            if (fileProvider == null)
            {
                if (connectStatus == DeviceConnectionStatus.USBConnected
                    || connectStatus == DeviceConnectionStatus.MTPConnected
                    || connectStatus == DeviceConnectionStatus.WifiConnected)
                {
                    fileProvider = FileProviderParse.GetInstance();
                }
            }
        }
        # endregion

        /// <summary>
        /// 启动任务，实现虚类方法。
        /// </summary>
        public override void Run()
        {
            try
            {
                if (fileProvider == null)
                {
                    InitProvider();
                }
                // A null task item finishes at once without starting any transfer.
                CoreUtils.Common.LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Run Task", TaskID));

                if (taskItem == null)
                {
                    Finished();
                    return;
                }

                startTransTime = DateTime.Now;

                DeviceConnectionStatus connectStatus = multiDeviceStatus.GetConnectedStatus();
                if (connectStatus == DeviceConnectionStatus.WifiConnected || connectStatus == DeviceConnectionStatus.USBConnected)
                {
                    // On API level Eight, only one of the two paths is prefixed, because of the
                    // else-if. destPath is prefixed on Wi-Fi, or on USB when the mode is not
                    // SendtoSDCard; that USB mode keeps the bare "/sdcard" form for
                    // ParseSDCardFileName.
                    if(AdapterParent.GetApiLevel() == CoreUtils.Consts.AndroidOS.APILevel.Eight)
                    {
                        if(taskItem.localPath.StartsWith("/sdcard"))
                        {
                            taskItem.localPath = MNTSDCARDSTRING+taskItem.localPath;
                        }
                        else if(taskItem.destPath.StartsWith("/sdcard")
                            && (connectStatus == DeviceConnectionStatus.WifiConnected || taskItem.transMode != FileTransferModels.FileTransferTask.Mode.SendtoSDCard))
                        {
                            taskItem.destPath = MNTSDCARDSTRING+taskItem.destPath;
                        }
                    }
                }

                // On Wi-Fi all four modes go through the file provider, and the SD card modes are
                // handled the same as the phone modes. PullFile takes destPath as its first
                // argument, the reverse of PushFile's order.
                if (connectStatus == DeviceConnectionStatus.WifiConnected)
                {
                    if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone
                        || taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
                    {
                        fileProvider.PushFile(taskItem.localPath,
                            taskItem.destPath, TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                    else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone
                        || taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard)
                    {
                        fileProvider.PullFile(taskItem.destPath,
                            taskItem.localPath, TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                    else
                    {
                        // An unknown mode throws here; the catch below turns it into an Error with
                        // status code -100.
                        throw new Exception(Properties.Resources.Error_Input_Para);
                    }
                }
                else if (connectStatus == DeviceConnectionStatus.USBConnected
                    || connectStatus == DeviceConnectionStatus.MTPConnected
                    || connectStatus == DeviceConnectionStatus.StorageModeConnected)
                {
                    if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone)
                    {
                        fileProvider.PushFile(taskItem.localPath,
                            taskItem.destPath, TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                    else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone)
                    {
                        fileProvider.PullFile(taskItem.destPath,
                            taskItem.localPath, TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                    else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard)
                    {
                        string destpath = taskItem.destPath;

                        if(taskItem.destPath.StartsWith("/sdcard"))
                        {
                            // The SD card path is converted to a Windows path on the mounted
                            // storage device before the disk copy.
                            ParseSDCardFileName(ref destpath);
                        };

                        localDiskModel.TransferFile(taskItem.localPath, destpath,
                            TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                    else if (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromSDCard)
                    {
                        string localpath = taskItem.localPath;
                        if (taskItem.localPath.StartsWith("/sdcard"))
                        {
                            ParseSDCardFileName(ref localpath);
                        }
                        localDiskModel.TransferFile(localpath, taskItem.destPath,
                            TransFileCallback, TransFileProgress, ErrorCallback);
                    }
                }
                else
                {
                    // Any other connection status reports an error without setting mErrorArgs
                    // here.
                    Error();
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
                // Exceptions from Run are logged globally and turned into an Error with status
                // code -100 and the exception message.
                mErrorArgs = new TaskStatusEventArgs { statusCode = (FileTransferStatusCode)(-100), 
                                                       statusString = e.Message };
                Error();
            }
        }

        /// <summary>
        /// Replaces "/sdcard/" with the connected storage device's name and turns forward slashes
        /// into backslashes. With a device name of "E:\", "/sdcard/Music/a.mp3" becomes
        /// "E:\Music\a.mp3". A path of exactly "/sdcard" passes the check but contains no
        /// "/sdcard/", so it only becomes "\sdcard".
        /// </summary>
        private void ParseSDCardFileName(ref string path)
        {
            if (path.StartsWith("/sdcard"))
            {
                string pathName = null;
                DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMonitor deviceMonitor = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor();
                DALMEVIA.PCSuit.Network.ConnectionService.StorageDevice tmpStorageDevice = deviceMonitor.ConnectedStorageDevice;

                if (tmpStorageDevice != null)
                {
                    pathName = tmpStorageDevice.name;
                }

                path = path.Replace("/sdcard/", pathName);
                path = path.Replace("/", @"\");
            }
        }

        public override void Stop()
        {
            CoreUtils.Common.LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Stop Task", TaskID));
            // base.Stop runs first; the transport is stopped afterwards, according to the current
            // connection status.
            base.Stop();

            try
            {
                DeviceConnectionStatus connectStatus = multiDeviceStatus.GetConnectedStatus();
                // In media and storage mode a disk copy may run through localDiskModel, so it is
                // stopped first.
                if (connectStatus == DeviceConnectionStatus.MTPConnected || connectStatus == DeviceConnectionStatus.StorageModeConnected)
                {
                    if (localDiskModel != null)
                    {
                        localDiskModel.StopTransfer();
                    }
                }

                // Under USB or Wi-Fi, the send modes stop a push and every other mode stops a
                // pull, including the case where taskItem is null.
                if (connectStatus == DeviceConnectionStatus.USBConnected || connectStatus == DeviceConnectionStatus.WifiConnected)
                {
                    if (fileProvider != null)
                    {
                        if (taskItem != null && (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone || taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoSDCard))
                        {
                            fileProvider.StopPushFile();
                        }
                        else
                        {
                            fileProvider.StopPullFile();
                        }
                    }
                }
                else if (connectStatus == DeviceConnectionStatus.MTPConnected)
                {
                    if (taskItem != null && (taskItem.transMode == FileTransferModels.FileTransferTask.Mode.SendtoPhone))
                    {
                        if (fileProvider != null)
                        {
                            fileProvider.StopPushFile();
                        }
                    }
                    else if (taskItem != null && taskItem.transMode == FileTransferModels.FileTransferTask.Mode.GetFromPhone)
                    {
                        if (fileProvider != null)
                        {
                            fileProvider.StopPullFile();
                        }
                    }
                }

                // mFinishArgs is still null only when no completion has been recorded, which means
                // the user cancelled. USER_CANCEL is recorded first, so the nested Stop call made
                // from adapter_ScanFileCompleted skips this block.
                if (mFinishArgs == null)
                {
                    TaskStatusEventArgs arg = new TaskStatusEventArgs();
                    arg.statusCode = FileTransferStatusCode.USER_CANCEL;
                    arg.statusString = null;

                    mFinishArgs = arg;

                    isScanCallbackCompleted = false;
                    adapter_ScanFileCompleted(this, new TaskStatusEventArgs() { statusCode = FileTransferStatusCode.USER_CANCEL, statusString = null });
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Records the outcome in mFinishArgs, then chooses how to finish. A photo or video that
        /// saved, or that returned FILE_NOT_EXIST, waits for a media scan on Wi-Fi and finishes
        /// directly otherwise. Any other code for those types becomes an Error. App, EBook and
        /// NotSet finish at once and then call TransferCompleteCallback.
        /// </summary>
        private void TransFileCallback(string localfile, string remotefile, FileTransferStatusCode errcode)
        {
            CoreUtils.Common.LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Finish Task", TaskID));

            try
            {
                // Set to false before any branch, so whichever later call reaches
                // adapter_ScanFileCompleted finishes the task.
                isScanCallbackCompleted = false;
                TaskStatusEventArgs arg = new TaskStatusEventArgs();
                arg.taskItem = taskItem;
                arg.statusCode = FileTransferStatusCode.UNKNOWN_STATUS;
                arg.statusString = null;
                try
                {
                    arg.statusCode = errcode;
                }
                catch (Exception e)
                {
                    GlobalException.GetInstance().Handle(e);
                }


                mFinishArgs = arg;

                if (taskItem.transType == FileTransferModels.FileTransferTask.Type.Video)
                {
                    if(errcode== FileTransferStatusCode.FILE_SAVE_SUCCESS || errcode == FileTransferStatusCode.FILE_NOT_EXIST)
                    {
                        DeviceConnectionStatus status = multiDeviceStatus.GetConnectedStatus();

                        if (systemNotificationAdapter != null && status == DeviceConnectionStatus.WifiConnected)
                        {
                            // Completion is left to the VideoFileScanCompleted event, which calls
                            // adapter_ScanFileCompleted when the scan ends.
                            systemNotificationAdapter.ScanSdCardFiles(remotefile, FileTransferModels.FileTransferTask.Type.Video);
                        }
                        else
                        {
                            adapter_ScanFileCompleted(
                                this, new TaskStatusEventArgs()
                                {
                                    statusCode = errcode,
                                    statusString = null
                                });
                        }
                    }
                    else 
                    {
                        mErrorArgs = new TaskStatusEventArgs { statusCode = errcode, statusString = null };
                        Error();
                    }
                }
                else if (taskItem.transType == FileTransferModels.FileTransferTask.Type.Photo)
                {
                    if (errcode == FileTransferStatusCode.FILE_SAVE_SUCCESS || errcode == FileTransferStatusCode.FILE_NOT_EXIST)
                    {
                        DeviceConnectionStatus status = multiDeviceStatus.GetConnectedStatus();
                        if (systemNotificationAdapter != null && status == DeviceConnectionStatus.WifiConnected)
                        {
                            systemNotificationAdapter.ScanSdCardFiles(remotefile, FileTransferModels.FileTransferTask.Type.Photo);
                        }
                        else
                        {
                            adapter_ScanFileCompleted(
                                this, new PhoneImageStatusEventArgs()
                                {
                                    statusCode = errcode,
                                    statusString = null
                                });
                        }
                    }
                    else
                    {
                        mErrorArgs = new TaskStatusEventArgs { statusCode = errcode, statusString = null };
                        Error();
                    }
                }
                else if (taskItem.transType == FileTransferModels.FileTransferTask.Type.NotSet ||
                    taskItem.transType == FileTransferModels.FileTransferTask.Type.App ||
                    taskItem.transType == FileTransferModels.FileTransferTask.Type.EBook)
                {
                    adapter_ScanFileCompleted(
                        this, new TaskStatusEventArgs()
                        {
                            statusCode = errcode,
                            statusString = null
                        });

                    if (TransferCompleteCallback != null)
                    {
                        TransferCompleteCallback(localfile, remotefile, errcode);
                    }
                }
                else
                {
                    // An unsupported type is caught below and reported as an Error with status
                    // code -100.
                    throw new NotSupportedException();
                }

                // Every handled branch returns here, so the Error call at the end is reached only
                // after an exception.
                return;
            }
            catch (Exception e)
            {
                mErrorArgs = new TaskStatusEventArgs { statusCode = (FileTransferStatusCode)(-100), 
                                                       statusString = e.Message };
            }

            Error();
        }

        /// <summary>
        /// Works out transferred bytes, speed and remaining time from the percentage. For fileSize
        /// 2,000,000, percent 25 and 10 seconds elapsed, the values are 500,000 bytes, 50,000 bytes
        /// per second and 40 − 10 = 30 seconds left. leftTime is skipped at 0 percent, when the
        /// speed is zero.
        /// </summary>
        private void TransFileProgress(string localfile, string remotefile, int percent)
        {
            try
            {
                if (TransferProgressEvent != null)
                {
                    TransferProgressEventArgs args = new TransferProgressEventArgs();
                    args.taskItem = taskItem;
                    args.progress = percent;
                    args.totalBytes = taskItem.fileSize;
                    args.usedTime = DateTime.Now - startTransTime;
                    args.transferBytes = (long)(args.totalBytes * args.progress) / 100;
                    args.speed = args.transferBytes / args.usedTime.TotalSeconds;
                    if (percent > 0)
                        args.leftTime = TimeSpan.FromSeconds((long)(args.totalBytes / args.speed) - args.usedTime.TotalSeconds);
                    // Exceptions from subscribers or callbacks are caught below and logged, so a
                    // failing listener does not stop the transfer callbacks.
                    TransferProgressEvent(this, new TaskEventArgs { TaskID = TaskID, Args = args });
                }
                else if (TransferProgressCallback != null)
                {
                    TransferProgressCallback(localfile, remotefile, percent);
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        private void ErrorCallback(int ErrorCode)
        {
            CoreUtils.Common.LogEx.TRACE("[Provider]", string.Format("[Transfer Task {0}] Error Task (ErrorCode {1})", TaskID, ErrorCode));

            // Codes 3 and 4 are reported as a lost connection; any other code is reported as a
            // network error that includes the code.
            switch (ErrorCode)
            {
                case 4:
                case 3:
                     GlobalException.GetInstance().Handle(new CoreUtils.Network.TCP.ConnectionLostException());
                    break;
                default:
                    CoreUtils.Common.LogEx.ERROR("[Provider]", "Exception catch from OnError in Contacts Update Adapter");
                    GlobalException.GetInstance().Handle(new Exception(Properties.Resources.Error_Network + " : " + ErrorCode.ToString()));
                    break;
            }
            // The task error carries status code -105, with the provider's code kept as text in
            // statusString.
            mErrorArgs = new TaskStatusEventArgs { taskItem = taskItem, statusCode = (FileTransferStatusCode)(-105),
                                                   statusString = ErrorCode.ToString()};
            // When Error() returns false, TransferCompleteCallback is told with null paths and
            // status code -100.
            if (!this.Error())
            {
                if (this.TransferCompleteCallback != null)
                    this.TransferCompleteCallback(null, null, (FileTransferStatusCode)(-100));            
            }
        }

        /// <summary>
        /// Unsubscribes from the shared SystemAdapter. Removing a new delegate works because
        /// delegates compare equal when they have the same target and method.
        /// </summary>
        public override void Dispose()
        {
            if (systemNotificationAdapter != null)
            {
                systemNotificationAdapter.VideoFileScanCompleted -= new EventHandler<TaskStatusEventArgs>(adapter_ScanFileCompleted);
                systemNotificationAdapter.ImageFileScanCompleted -= new EventHandler<PhoneImageStatusEventArgs>(adapter_ScanFileCompleted);
            }
        }
    }
}
