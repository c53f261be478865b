/*
 * Installs one APK on the connected device through the device manager's adb install, working from
 * a fixed-name temp copy, and ends through the Task base's Finished or Error after storing finish
 * or error args. While the install call blocks Run's thread, a thread-pool loop raises estimated
 * progress events every 300 ms until Run sets a shared flag in its finally block. On success Run
 * then raises one final 100% event. Static helpers cache the device's default and current install
 * locations, and Run applies the user's preferred location through them before each install.
 */
using System;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;
using System.IO;
using System.Threading;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.Adapter.AppMan
{
    /// <summary>
    /// App的安装信息：App的安装方式
    ///     
    /// </summary>
    class AppInstallTaskStruct
    {
        /// <summary>
        /// Source APK path; Run copies it to the temp file and installs the copy, never this path.
        /// </summary>
        public string path;
        public string itemName;
        /// <summary>
        /// Size string parsed into bytes for the progress estimate; when it is null no estimate
        /// loop is started.
        /// </summary>
        public string itemSize;
        public bool isNeedDelete;
        public TaskTypeID.TasksType apkType = TaskTypeID.TasksType.Invalid;
        /// <summary>
        /// Passed straight to the device manager's Install as the reinstall flag.
        /// </summary>
        public bool isReinstall;
    }

    class AppInstallTaskProgressArgs : EventArgs
    {
        public AppInstallTaskStruct taskItem;
        /// <summary>
        /// The MinValue defaults mark fields a sender did not fill; this task sets progress,
        /// usedTime, speed and taskItem, so leftTime keeps its default.
        /// </summary>
        public double speed = double.MinValue;
        public double progress = double.MinValue;
        public TimeSpan usedTime = TimeSpan.MinValue;
        public TimeSpan leftTime = TimeSpan.MinValue;
    }

    class AppInstallTaskFinishArgs : EventArgs
    {
        public AppInstallTaskStruct taskItem;
    }


    class AppInstallTaskErrorArgs : EventArgs
    {
        public AppInstallTaskStruct taskItem;
        /// <summary>
        /// Holds adb's error text, the generic install-error resource when the device is not
        /// connected, or an exception message.
        /// </summary>
        public string errorMessage;
    }

    /// <summary>
    /// Installs one APK through adb from a temp copy while a background loop reports estimated
    /// progress.
    /// </summary>
    class AppInstallTask : Task
    {
        /// <summary>
        /// Both pm strings begin with a space because they are passed to the device manager's
        /// Execute as arguments.
        /// </summary>
        private const string GETAPPINSTALLEDLOCATION = " shell pm getInstallLocation";
        /// <summary>
        /// The trailing space lets the location digit be appended directly, giving for example "
        /// shell pm setInstallLocation 2".
        /// </summary>
        private const string SETAPPINSTALLEDLOCATION = " shell pm setInstallLocation ";

        /// <summary>
        /// Appended to appTempPath with plain concatenation, so that path must already end with a
        /// directory separator.
        /// </summary>
        private const string TEMPAPKFILENAME = "Temp_APK_Name.apk";
        /// <summary>
        /// Install location values are cached per connection; Disconnect clears them so the next
        /// device is queried again.
        /// </summary>
        private static string mDefaultStartupLocation;
        /// <summary>
        /// The location the code believes the device currently uses; it is set on the first default
        /// read and after each setInstallLocation call that does not throw.
        /// </summary>
        private static string mCurrentInstallLocation;

        public AppInstallTaskStruct taskItem;

        /// <summary>
        /// Taken once in the constructor, so a task keeps the device manager that was current when
        /// it was created.
        /// </summary>
        private IDeviceMgr adbService;
        private string appTempPath;
        /// <summary>
        /// Shared by Run and the thread-pool loop: Run clears it before queuing the loop and sets
        /// it in finally, and the loop polls it before each step.
        /// </summary>
        private bool isCalcluateProgressFinished;
        /// <summary>
        /// Set just after the temp copy, so usedTime in every progress event excludes copy time.
        /// </summary>
        private DateTime startTime = DateTime.MinValue;

        /// <summary>
        /// Raised from the thread-pool thread for estimates and from Run's thread for the final
        /// 100%, with Args holding an AppInstallTaskProgressArgs.
        /// </summary>
        public event EventHandler<TaskEventArgs> InstallProgressEvent;

        public AppInstallTask(AppInstallTaskStruct taskItem)
        {
            this.taskItem = taskItem;
            this.adbService = ConnectionMgr.GetInstance().GetDeviceMgr();
            this.appTempPath = Config.GetExternalTempPath();
        }

        #region
        /// <summary>
        /// API levels 1 to 7 use "0" without asking the device; otherwise "1" and "2" are taken
        /// from the pm output's first character and anything else or any exception gives "0".
        /// </summary>
        internal static string GetAppDefaultInstallLocation()
        {
            // A cached value returns early without touching mCurrentInstallLocation.
            if (mDefaultStartupLocation != null)
            {
                return mDefaultStartupLocation;
            }

            // An API value of 0 or less does not take this branch, so the device is queried
            // instead.
            if (AdapterParent.GetApiValue() > 0 && AdapterParent.GetApiValue() < 8)
            {
                mDefaultStartupLocation = "0";
            }
            else
            {
                try
                {
                    IDeviceMgr deviceMgr = ConnectionMgr.GetInstance().GetDeviceMgr();
                    string locationReply = deviceMgr.Execute(GETAPPINSTALLEDLOCATION);
                    if (locationReply != null && locationReply.StartsWith("1"))
                    {
                        mDefaultStartupLocation = "1";
                    }
                    else if (locationReply != null && locationReply.StartsWith("2"))
                    {
                        mDefaultStartupLocation = "2";
                    }
                    else
                    {
                        mDefaultStartupLocation = "0";
                    }
                }
                catch (Exception)
                {
                    mDefaultStartupLocation = "0";
                }
            }

            // Assumes the device is still at its default location when the default is first read.
            mCurrentInstallLocation = mDefaultStartupLocation;
            return mDefaultStartupLocation;
        }

        /// <summary>
        /// Null means restore the default; the pm command runs only when the cached current
        /// location differs, and failures are ignored.
        /// </summary>
        internal static void UpdateInstallLocation(string targetLocation)
        {
            // If the default has never been read, targetLocation stays null here and nothing is
            // sent.
            if (targetLocation == null)
            {
                targetLocation = mDefaultStartupLocation;
            }

            if (targetLocation != null)
            {
                try
                {
                    // Before the default has been read the current location is null, so nothing is
                    // sent.
                    if (mCurrentInstallLocation != null &&
                        !mCurrentInstallLocation.StartsWith(targetLocation))
                    {
                        // Example: a cached current location of "1" and a target of "2" sends the
                        // command with "2" and then caches "2".
                        ConnectionMgr.GetInstance().GetDeviceMgr().Execute(
                            SETAPPINSTALLEDLOCATION + targetLocation);
                        mCurrentInstallLocation = targetLocation;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// After this, GetAppDefaultInstallLocation queries the device again, and
        /// UpdateInstallLocation sends nothing until that query has run.
        /// </summary>
        internal static void Disconnect()
        {
            mDefaultStartupLocation = null;
            mCurrentInstallLocation = null;
        }

        #endregion

        /// <summary>
        /// Order: apply the install location, copy the APK, start the estimate loop, check the
        /// connection, install, stop the loop, then report.
        /// </summary>
        public override void Run()
        {
            LogEx.TRACE("[APP]", "AppInstallTask Run.... id = " + TaskID);
            try
            {
                string location = UserSettings.GetKeyValue(UserSettings.Type.App_DefaultInstalledLocation);
                AppInstallTask.UpdateInstallLocation(location);
            }
            catch (Exception exc)
            {
                // A failure to read or apply the location is only logged; the install still goes
                // ahead.
                LogEx.ERROR("[APP]", exc.Message + exc.StackTrace);
            }

            bool isInstallSuccess = false;
            string errorMessage = null;

            #region 准备临时文件开始进度
            string tempPath = null;

            try
            {
                // Every install copies to the same temp file name, overwriting any previous copy.
                tempPath = appTempPath + TEMPAPKFILENAME;
                // If the copy throws, the outer catch records the message and no estimate loop has
                // been started.
                File.Copy(this.taskItem.path, tempPath, true);
                startTime = DateTime.Now;
                isCalcluateProgressFinished = false;
                // Without a size string no progress estimate is started; only the final 100% is
                // reported.
                if (taskItem.itemSize != null)
                {
                    // The loop reads only index 1, the size string, from this array.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CalculateProgress),
                        new string[] { taskItem.itemName, taskItem.itemSize, 
                            taskItem.apkType.ToString(), TaskID.ToString() });
                }

                #endregion
                // Checked after the loop is queued, so a device that is not connected still gets a
                // brief estimate run before Error.
                DeviceConnectionStatus curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                LogEx.TRACE("[APP]", "AppInstallTask Run.... Status = " + curStatus);
                if ((curStatus == DeviceConnectionStatus.Normal
                || curStatus == DeviceConnectionStatus.IdleOrBusy || curStatus == DeviceConnectionStatus.Connected))
                {
                    #region 发送Adb安装命令
                    isInstallSuccess = this.adbService.Install(tempPath, taskItem.isReinstall, false);
                    if (!isInstallSuccess)
                    {
                        // Status is checked again after a failure so a dropped connection gives
                        // the generic error instead of adb's message.
                        curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                        if ((curStatus == DeviceConnectionStatus.Normal
                 || curStatus == DeviceConnectionStatus.IdleOrBusy || curStatus == DeviceConnectionStatus.Connected))
                        {
                            errorMessage = this.adbService.GetError();
                        }
                        else
                        {
                            errorMessage = ResourcesApp.AppMan_Install_Error;
                        }
                    }
                    #endregion

                }
                else
                {
                    isInstallSuccess = false;
                    errorMessage = ResourcesApp.AppMan_Install_Error;
                }
            }
            catch (ThreadStateException tse)
            {
                // Handled the same way as the general catch below; both record the message and
                // pass the exception to the global handler.
                isInstallSuccess = false;
                errorMessage = tse.Message;
                GlobalException.GetInstance().Handle(tse);
            }
            catch (Exception e)
            {
                isInstallSuccess = false;
                errorMessage = e.Message;
                GlobalException.GetInstance().Handle(e);
            }
            finally
            {
                // Setting this flag ends the progress loop; the 300 ms wait matches one loop step
                // so the final 100% comes after the last estimate.
                isCalcluateProgressFinished = true;
                // This blocks the task thread for one loop step.
                Thread.Sleep(300);
                if (isInstallSuccess)
                {
                    // Speed is set to double.Epsilon instead of a measured rate, matching the
                    // estimate events.
                    AppInstallTaskProgressArgs args = new AppInstallTaskProgressArgs()
                    {
                        progress = 100,
                        usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
                        speed = double.Epsilon,
                        taskItem = this.taskItem
                    };

                    if (this.InstallProgressEvent != null)
                    {
                        this.InstallProgressEvent(this, new TaskEventArgs()
                        {
                            TaskID = this.TaskID,
                            Args = args
                        });
                    }
                }
            }

            // Runs after finally, so the final 100% event always precedes Finished.
            if (isInstallSuccess)
            {
                mFinishArgs = new AppInstallTaskFinishArgs()
                {
                    taskItem = taskItem
                };
                Finished();
            }
            else
            {
                LogEx.TRACE("[APP]", "AppInstallUninstallSuccess:" + errorMessage + "; id = " + taskItem.itemName);
                mErrorArgs = new AppInstallTaskErrorArgs()
                {
                    errorMessage = errorMessage,
                    taskItem = taskItem
                };
                this.Error();
            }
        }

        /// <summary>
        /// Progress is estimated, not measured: about 1,200,000 bytes per 300 ms step until 80%,
        /// then slower steps, capped at 99.
        /// </summary>
        private void CalculateProgress(object state)
        {
            try
            {
                string[] infoArray = (string[])state;
                // A size string that parses to zero skips the whole loop, so there are no
                // estimates and the loop raises no error.
                long totalByteSize = TypeConvert.GetBytesSizefromSizeString(infoArray[1]);

                if (totalByteSize != 0)
                {
                    AppInstallTaskProgressArgs args = null;
                    int step = 1;
                    float rate = 0;
                    // The connection status is read again before each pass, and the loop runs only
                    // while the status is Normal, IdleOrBusy or Connected and the flag is still
                    // clear.
                    for (DeviceConnectionStatus curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                        !isCalcluateProgressFinished && (curStatus == DeviceConnectionStatus.Normal
                        || curStatus == DeviceConnectionStatus.IdleOrBusy || curStatus == DeviceConnectionStatus.Connected);
                        curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus())
                    {
                        // Past 80 the rate rises by 1 per step up to about 90, then by 0.5 up to
                        // about 95, then by 0.1 up to 99, which takes roughly 56 further steps,
                        // about 17 seconds.
                        if (rate > 99)
                        {
                            rate = 99;
                        }
                        else if (rate > 95)
                        {
                            rate += 0.1f;
                        }
                        else if (rate > 90)
                        {
                            rate += 0.5f;
                        }
                        else if (rate > 80)
                        {
                            rate++;
                        }
                        else
                        {
                            // For a 12,000,000 byte APK each step adds 10%: 10, 20, ... until the
                            // rate passes 80.
                            rate = (1200 * 1000f * 100 * (step++)) / ((float)(totalByteSize));
                        }

                        // A small APK overshoots here: 600,000 bytes gives 200 on the first step,
                        // which is cut to 99.
                        if (rate > 99)
                        {
                            rate = 99;
                        }

                        LogEx.TRACE("[APP]", "rate = " + rate.ToString("0.00"));
                        args = new AppInstallTaskProgressArgs()
                        {
                            progress = rate,
                            usedTime = TimeSpan.FromSeconds((DateTime.Now - startTime).TotalSeconds),
                            speed = double.Epsilon,
                            taskItem = this.taskItem
                        };

                        if (this.InstallProgressEvent != null)
                        {
                            this.InstallProgressEvent(this, new TaskEventArgs()
                            {
                                TaskID = this.TaskID,
                                Args = args
                            });
                        }
                        // This sets the 300 ms pace that the wait in Run's finally block matches.
                        Thread.Sleep(300);
                    }
                    // The loop left while still unfinished only when the device disconnected, so
                    // the task is marked as failed.
                    if (!isCalcluateProgressFinished)
                    {
                        // These args are stored before Error so the base can pass them on.
                        mErrorArgs = new AppInstallTaskErrorArgs()
                        {
                            errorMessage = ResourcesApp.AppMan_Install_Error,
                            taskItem = taskItem
                        };
                        this.Error();
                    }
                }
            }
            catch (Exception e)
            {
                // Error is called here without new error args, so mErrorArgs keeps whatever it
                // held before.
                LogEx.ERROR("[APP]", "Error in Calculate Progress: " + e.Message);
                this.Error();
            }
        }

        /// <summary>
        /// Nothing is released here, and the temp copy stays on disk until the next install
        /// overwrites it.
        /// </summary>
        public override void Dispose()
        {
        }

    }
}
