/*
 * Runs the backup page. It turns page commands into requests to the phone-side backup service,
 * turns the service's replies into JSON messages for the web page, and pulls the results onto the
 * PC. A backup is a chain of asynchronous steps: an available-spec query, an app info query,
 * startSpec, progress updates until FINISHED, download of the phone-side zip into a temp folder,
 * optional APK downloads, and finally zipping that temp folder into the .bac file. State that
 * spans these steps is kept in fields: the target file path, the app and resume flags, the contact
 * and group counts, and the transfer byte counters. The last backup file name saved in user
 * settings lets an interrupted backup be resumed or its temp folder removed. A 10-second timer
 * compares progress snapshots and calls a log cleanup when they stop changing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using CoreUtils.Common;
using DALMEVIA.PCSuit.UserLog.Action;
using CoreUtils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Adapter;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using System.Diagnostics;
using System.Threading;
using DALMEVIA.PCSuit.Properties;
using Google.ProtocolBuffers;
using com.norvitec.pmp.brservice;
using DALMEVIA.PCSuit.Adapter.Utils;
using BrService;
using ProgressEvents;
using FileTransferEvents;
using TaskManagement;
using PhoneSystem;

namespace DALMEVIA.PCSuit.View.Backup
{
    /// <summary>
    /// One instance serves the backup page. The constructor registers its handlers with the
    /// BrServiceClient singleton, so every service reply for backup reaches
    /// BackupView_NotifyDataResp on this object.
    /// </summary>
    public class BackupView : WebView
    {
        #region define module name
        /// <summary>
        /// Module ids are the type strings exchanged with the page in Info.type and
        /// ProgressPara.module, and the switches below match against them. Contacts and groups are
        /// shown together under CONTACT_MODULE; CONTACTGROUP_MODULE only appears in raw service
        /// progress until Json_OnData folds it in.
        /// </summary>
        private const string CONTACT_MODULE = "contact";
        private const string SMS_MODULE = "sms";
        private const string APP_MODULE = "app";
        private const string SETTINGS_MODULE = "settings";
        private const string CALLLOG_MODULE = "calllog";
        private const string BOOKMARK_MODULE = "bookmark";
        private const string CONTACTGROUP_MODULE = "contactgroup";
        #endregion

        /// <summary>
        /// Period of mTimer in milliseconds, so the stall check runs every 10 seconds.
        /// </summary>
        private const int MAXFRESHGETTIME = 10000;

        /// <summary>
        /// Created on "do_backup" with the item counts the page sent. The finish paths write it to
        /// the user action log unless its device is "other".
        /// </summary>
        BackupRestorePerformanceLog mPerformanceLog;
        /// <summary>
        /// Started on "do_backup" and stopped on finish or on "backup_othererror". The performance
        /// log reads its elapsed time.
        /// </summary>
        Stopwatch mBackupStopwatch;
        public new event MessageEventHandler EventHandler;
        /// <summary>
        /// backup log file name
        /// </summary>
        private static string mFileName;
        /// <summary>
        /// Set on a finished backup and cleared on "do_backup". CleanupOnClose reads it to decide
        /// whether the partial APK folder must be removed.
        /// </summary>
        private volatile bool mIsBackupSuccess;
        /// <summary>
        /// True when the chosen items include apps. It picks the APK download path after the zip
        /// arrives and is saved as the '*' prefix of the last file name, so a resume knows apps
        /// were included.
        /// </summary>
        private volatile bool mIsBackupApp;
        /// <summary>
        /// APK destination folder set in BackupView_HandleAppsResp. CleanupOnClose deletes it after
        /// an unfinished app backup.
        /// </summary>
        private string mBackupDirectory;
        /// <summary>
        /// Full path of the target .bac file, set in ExecuteCmd and cleared by OnFinishBackup. Temp
        /// paths are built by cutting its last four characters (".bac"), e.g. "D:\B\x.bac" gives
        /// "D:\B\tempx". When it is null or empty, BackupView_HandleAppsResp treats an app reply as
        /// the pre-backup query.
        /// </summary>
        private string mBackupFileDir;
        /// <summary>
        /// Phone-side path of the backup zip. OnFinishBackup asks the service to delete it and then
        /// clears it.
        /// </summary>
        private string mZipInPhoneDir;
        /// <summary>
        /// Apps the service reports as unreadable, refilled on each pre-backup app query and sent
        /// to the page.
        /// </summary>
        private List<BRAppInfo> mUnreadableApp;
        private int mBackupProgress;
        /// <summary>
        /// Summary of the items the page shows. BackupView_HandleSpecResp or a resume builds it,
        /// and the pre-backup branch of BackupView_HandleAppsResp updates its app entry.
        /// </summary>
        private BackupInfoV2 mBackupInfo;
        /// <summary>
        /// Set by CheckContinueToBackup. While true, ExecuteCmd sends no new getAvailableSpec or
        /// startSpec; the next "do_backup" clears it.
        /// </summary>
        private bool mIsResume;
        /// <summary>
        /// Sum of ApkSize over the APKs queued for download, used as the denominator of the app
        /// progress percentage.
        /// </summary>
        private long mAppsSize;

        /// <summary>
        /// Resolves the local backup folder, hooks up service callbacks, starts the stall timer and
        /// then refreshes the device path on a pool thread. Any exception is only logged, so a
        /// failure can leave later fields unset.
        /// </summary>
        public  BackupView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
            try
            {
                // Falls back to Documents\<application name>\Backup\ when the configured document
                // backup path does not exist, and saves that choice as the backup path setting.
                mLocalDir = Config.GetDocumentBackupPath();
                if (!Directory.Exists(mLocalDir))
                {
                    string appNameString = Config.GetApplicationName();
                    string myDocumentString = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), appNameString);
                    mLocalDir = System.IO.Path.Combine(myDocumentString, "Backup" + System.IO.Path.DirectorySeparatorChar);
                    UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_BackupPath, mLocalDir);
                }

                mUnreadableApp = new List<BRAppInfo>();
                // Registering the handlers is what routes GetSpecItem, GetProgress, GetFilePath,
                // GetAppInfo and TimeOut replies into this view.
                BrServiceClient.GetInstance().SetBackupHandler(new BrServiceClient.ActionResponseHandler(BackupView_NotifyDataResp));
                BrServiceClient.GetInstance().SetExceptionHandler(new BrServiceClient.ErrorHandler(BackupView_HandleFailureResp));

                // AutoReset makes the timer fire every MAXFRESHGETTIME ms until Disconnect, Quit
                // or CleanupOnClose stops it.
                mTimer = new System.Timers.Timer(MAXFRESHGETTIME);
                mTimer.AutoReset = true;
                mTimer.Elapsed += new System.Timers.ElapsedEventHandler(mTimer_Elapsed);
                mTimer.Start();
                //刷新设备信息
                ThreadPool.QueueUserWorkItem(UpdateDeviceInfo);
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[BackupRestore]", ex.Message + ex.StackTrace);
            }
        }

        void CheckContinueToBackup(string mission)
        {
            mIsResume = true;
            string output = UserSettings.GetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name);
            if (output.Contains("*"))
            {
                mIsBackupApp = true;
                // Substring(2) drops "*<", e.g. "*<b1.bac" gives "b1.bac". The else branch drops
                // only "<".
                mBackupFileDir = Config.GetBackupPath() + output.Substring(2);
            }
            else
            {
                mBackupFileDir = Config.GetBackupPath() + output.Substring(1);
            }
            // Temp folder next to the .bac file, named "temp" plus the file name without
            // extension, e.g. "D:\B\tempb1". The zip download is written here.
            string tempFileDir = Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileNameWithoutExtension(mBackupFileDir);
            if (!Directory.Exists(tempFileDir))
            {
                Directory.CreateDirectory(tempFileDir);
            }
            //需要判断一下获取到的progress是不是在传输，防止因为其他项目导致重试之前失败的
            BRProgress progress = BrServiceClient.GetInstance().TakePausedProgress(BRServiceType.BACKUP);
            // A paused progress with more than one item is replayed to the page and the service is
            // told to resume. Otherwise the phone zip path is taken and the download step restarts
            // through BackupView_HandleDirResp.
            if (progress != null)
            {
                if (progress.ItemCount > 1)
                {
                    BackupView_HandleProgressResp(progress);
                    BrServiceClient.GetInstance().SendSimpleCommand("pmp://br/resume");
                }
                else
                {
                    string dir = BrServiceClient.GetInstance().TakePausedFilePath();
                    BackupView_HandleDirResp(dir);
                }
            }
        }
        /// <summary>
        /// deal transferprogress and error
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="arg"></param>
        void BackupView_HandleFailureResp(string msg, int arg)
        {
            DeleteTempBackupDirectory();
        }
        /// <summary>
        /// 处理后台数据，供前台进度条使用
        /// </summary>
        /// <param name="req"></param>
        /// <param name="data"></param>
        void BackupView_NotifyDataResp(BrServiceClient.BRActionType req, object data)
        {
            // Dispatches service replies by action type. Types not listed are ignored.
            switch (req)
            {
                case BrServiceClient.BRActionType.GetSpecItem:
                    BackupView_HandleSpecResp(data);
                    break;

                case BrServiceClient.BRActionType.GetProgress:
                    BackupView_HandleProgressResp(data);
                    break;

                case BrServiceClient.BRActionType.GetFilePath:
                    BackupView_HandleDirResp(data);
                    break;
                case BrServiceClient.BRActionType.TimeOut:
                    DeleteTempBackupDirectory();
                    break;
                case BrServiceClient.BRActionType.GetAppInfo:
                    BackupView_HandleAppsResp(data);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// deal backup-appinfo resp logic
        /// </summary>
        /// <param name="arg"></param>
        private void BackupView_HandleAppsResp(object arg)
        {
            // Anything other than a BRAppInfos payload is ignored.
            BRAppInfos appList = arg as BRAppInfos;
            if (appList == null)
                return;

            //获取所有不可读的app信息
            if (mBackupFileDir != null && mBackupFileDir != "")
            {
                // APK folder inside the temp folder, e.g. "D:\B\x.bac" gives "D:\B\tempx\x". The
                // zip download uses "D:\B\tempx", so the APKs end up inside the zip built by
                // OnFinishBackup.
                string nameDirectory = Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4) + "\\" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4);
                // Counters restart for each app list. mAppCount counts only downloads, so locally
                // copied APKs do not hold back the finish check in task_TaskFinishedEvent.
                mAppCount = 0;
                mAppIndex = 0;
                mAppsSize = 0;
                if (appList.AppInfoList.Count > 0)
                {
                    mBackupDirectory = nameDirectory;

                    foreach (BRAppInfo info in appList.AppInfoList)
                    {
                        if (info.IsReadable)
                        {
                            bool copiedLocally = false;
                            DeviceConnectionStatus CurrentConnectedStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                            // On an Android USB or Wi-Fi connection, an APK under "/sdcard/" is
                            // copied from the local drive instead of being transferred. The drive
                            // is the first three characters of the offline app path, joined with
                            // the rest of the phone path using backslashes.
                            if (CurrentConnectedStatus == DeviceConnectionStatus.ANDROID || CurrentConnectedStatus == DeviceConnectionStatus.ANDROID_WIFI)
                            {
                                if (info.SourceDir.Substring(0, 8) == "/sdcard/")
                                {
                                    string safeFolder = Config.GetOfflineAppPath().Substring(0, 3);
                                    string safePath = safeFolder + info.SourceDir.Substring(7, info.SourceDir.Length - 7);
                                    safePath = safePath.Replace('/', '\\');
                                    Directory.CreateDirectory(nameDirectory);
                                    FileUtil.SafeCopyFile(safePath, Path.Combine(nameDirectory, getBackupFileName(info.SourceDir)), true);

                                    copiedLocally = true; //手机没有sd卡时使用本地安装包
                                }
                            }
                            if (!copiedLocally)
                            {
                                // Each queued APK adds one expected completion and its size to the
                                // progress total. The destination name keeps the whole phone path
                                // with '/' turned into '.', while fileName is only the last path
                                // segment.
                                mAppCount++;
                                mAppsSize += info.ApkSize;
                                mFileName = mBackupFileDir;
                                FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask() { localPath = info.SourceDir, destPath = Path.Combine(nameDirectory, info.SourceDir.Replace("/", ".")), fileName = getBackupFileName(info.SourceDir), fileSize = info.ApkSize, transMode = FileTransferModels.FileTransferTask.Mode.GetFromPhone, transType = FileTransferModels.FileTransferTask.Type.App });
                                task.TaskFinishedEvent += new EventHandler<TaskEventArgs>(task_TaskFinishedEvent);
                                task.TaskErrorEvent += new EventHandler<TaskEventArgs>(task_TaskErrorEvent);
                                task.TransferProgress += new EventHandler<TaskEventArgs>(task_TransferProgressEvent);
                                // Each task reports progress, finish and error to this view; an
                                // error removes the temp folder.
                                mTransfer.AddTask(task, true);
                            }
                            if (!Directory.Exists(nameDirectory))
                            {
                                Directory.CreateDirectory(nameDirectory);
                            }
                        }
                    }
                    // Byte counters restart for the new set of transfers;
                    // task_TransferProgressEvent accumulates into them.
                    mOldTransferBytes = 0;
                    mFinishedBytes = 0;
                    // When nothing had to be transferred, for example all APKs were copied locally
                    // or none were readable, the backup finishes at once.
                    if (mAppCount == 0)
                    {
                        JSONCallback("finish_backup", 0, JsonConvert.SerializeObject(""));
                    }
                }
                else
                {
                    // An empty app list also finishes the backup.
                    JSONCallback("finish_backup", 0, JsonConvert.SerializeObject(""));
                }
            }
            else
            {
                // Pre-backup branch: only unreadable apps are collected, and the app entry of the
                // cached summary gets a text giving the total count and the count that can be
                // backed up.
                mUnreadableApp.Clear();
                foreach (BRAppInfo info in appList.AppInfoList)
                {
                    if (!info.IsReadable)
                    {
                        mUnreadableApp.Add(info);
                    }
                }
                //判断应用软件是否在备份选项中，如果选中--将数据及结果刷新到客户端，则提示不能备份；否则，只将结果刷新到客户端。
                for (int i = 0; i < mBackupInfo.infos.Count; i++)
                {
                    if (mBackupInfo.infos[i].type == APP_MODULE)
                    {
                        // BackupView_StartBRManager later parses the number just before the last
                        // character of this text as the app count, so the readable count must stay
                        // last.
                        mBackupInfo.infos[i].text = "共" + appList.AppInfoList.Count + "个，可备份" + (appList.AppInfoList.Count - mUnreadableApp.Count).ToString() + "个";
                        String overallJson = JsonConvert.SerializeObject(mBackupInfo);

                        // This is the step that publishes the summary built by
                        // BackupView_HandleSpecResp, so page busy state ends here.
                        StopBusy();
                        JSONCallback("refresh_backup_overall", 0, overallJson);
                        break;
                    }
                }
                // The unreadable list goes to the page only when it has entries.
                if (mUnreadableApp.Count > 0)
                {
                    Sync_unreadbleapps();
                }
            }
        }

        /// <summary>
        /// Sends the unreadable apps as a JSON array to the page.
        /// </summary>
        private void Sync_unreadbleapps()
        {
            JSONCallback("unreadbleapps", 0, JsonConvert.SerializeObject(mUnreadableApp));
        }
        /// <summary>
        /// 备份成功后资料后续处理
        /// </summary>
        private void OnFinishBackup()
        {
            mBackupProgress = 0;
            mAppsSize = 0;
            BrServiceClient.GetInstance().DeleteEBookItem(mZipInPhoneDir);
            mZipInPhoneDir = null;
            bool bZip = false;
            int i = 0;
            // Zipping is attempted up to six times, one second apart. After the sixth failure i
            // exceeds 5 and the loop stops with bZip false.
            while (!bZip)
            {
                bZip = CoreUtils.Common.ZipandUnZip.ZipDirectory(Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4), mBackupFileDir, "<ZIP_PASSWORD>");
                if (!bZip)
                {
                    Thread.Sleep(1000);
                    i++;
                    if (i > 5)
                    {
                        i = 0;
                        break;
                    }
                }
            }

            // The delete loop reuses i, so after a zip that succeeded on a later try it gets only
            // the retries the zip loop left. After a failed zip, i was reset to 0.
            bool nExist = false;
            while (!nExist)
            {
                nExist = FileUtil.SafeDirectoryDelete(Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4));
                if (!nExist)
                {
                    Thread.Sleep(1000);
                    i++;
                    if (i > 5)
                    {
                        break;
                    }
                }
            }

            // The temp folder is already removed at this point, so a zip failure leaves neither
            // temp data nor a new .bac file; the page gets "backup_failed".
            if (!bZip)
            {
                NotifyWebViewRefresh("backup_failed", ResourcesBackup.ZipBackupFileError);
                return;
            }

            mIsBackupApp = false;
            if (mPerformanceLog != null && mPerformanceLog.device != "other")
            {
                mPerformanceLog.RefreshTimeConsume(mBackupStopwatch);
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false);
            }
            if (mBackupStopwatch != null && mBackupStopwatch.IsRunning)
            {
                mBackupStopwatch.Stop();
            }

            mIsBackupSuccess = true;
            ProgressPara progress = new ProgressPara();
            progress.module = APP_MODULE;
            progress.operation = "100%";
            progress.percentage = "100";
            string value = JsonConvert.SerializeObject(progress);
            // The app bar is forced to 100% because per-app progress stops at the last transfer
            // event.
            JSONCallback("refresh_progress", 0, value);
            BRPath btp = new BRPath();
            btp.path = mBackupFileDir;
            // Clearing the path makes the next app reply count as a pre-backup query again.
            mBackupFileDir = null;//clear up the backup filepath
            WebView.NotifyMainForm(this, EventHandler, "hidebackupinfo", null, null);
            JSONCallback("backup_finish", 0, JsonConvert.SerializeObject(btp));

            //Set Backup Date
            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_LastBackupTime, DateTime.Now.ToString());
            // The last-backup time is written and committed only on success.
            UserSettings.Commit();
        }

        /// <summary>
        /// Turns per-task byte counts into one percentage over all APKs. transferBytes is
        /// cumulative within a task, so only the increase since mOldTransferBytes is added to
        /// mFinishedBytes. Example: size 1000, finished 400, old 100, now 300 gives
        /// (300+400-100)*100/1000 = 60%, then finished becomes 600 and old becomes 300.
        /// </summary>
        void task_TransferProgressEvent(object sender, TaskEventArgs e)
        {
            TransferProgressEventArgs arg = e.Args as TransferProgressEventArgs;
            long percent = (arg.transferBytes + mFinishedBytes - mOldTransferBytes) * 100 / mAppsSize;
            ProgressPara progress = new ProgressPara();
            progress.module = APP_MODULE;
            mFinishedBytes += (arg.transferBytes - mOldTransferBytes);
            mOldTransferBytes = arg.transferBytes;
            progress.percentage = percent.ToString();
            progress.operation = percent.ToString() + "%";
            string value = JsonConvert.SerializeObject(progress);
            JSONCallback("refresh_progress", 0, value);
            // Moves the progress snapshot that mTimer_Elapsed compares against.
            oldProgressValue = newProgressValue;
            newProgressValue = arg.progress.ToString();
        }

        /// <summary>
        /// A failed APK transfer removes the temp folder. mAppIndex does not reach mAppCount, so no
        /// finish is sent.
        /// </summary>
        void task_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            DeleteTempBackupDirectory();
        }

        /// <summary>
        /// 获取同步返回进度
        /// </summary>
        /// <param name="arg"></param>
        private void BackupView_HandleProgressResp(object arg)
        {
            BRProgress progress = arg as BRProgress;
            if (progress == null)
            {
                return;
            }
            switch (progress.Status)
            {
                case BRProgress.Types.Status.RUNNING:
                    ProgressPara para = new ProgressPara();
                    // When several items are RUNNING, the last one in the list decides the
                    // message. APP items set no module.
                    foreach(BRProgressItem item in progress.ItemList)
                    {
                        if (item.Status == BRProgressItem.Types.Status.RUNNING)
                        {
                            switch (item.Type)
                            {
                                case BRItemType.BOOKMARK:
                                    para.module = BOOKMARK_MODULE;
                                    break;
                                case BRItemType.CALLLOG:
                                    para.module = CALLLOG_MODULE;
                                    break;
                                case BRItemType.CONTACT:
                                    para.module = CONTACT_MODULE;
                                    break;
                                case BRItemType.SETTING:
                                    para.module = SETTINGS_MODULE;
                                    break;
                                case BRItemType.SMS:
                                    para.module = SMS_MODULE;
                                    break;
                                case BRItemType.CONTACTGROUP:
                                    para.module = CONTACTGROUP_MODULE;
                                    break;
                                default:
                                    break;
                            }
                            para.operation = item.FinishedCount + "/" + item.AllCount;
                            // Integer percentage with zero guarded, e.g. 30 of 120 gives "30/120"
                            // and "25". A zero total is shown as done.
                            para.percentage = item.AllCount == 0 ? "100" : (item.FinishedCount * 100 / item.AllCount).ToString();
                        }
                    }
                    string value = JsonConvert.SerializeObject(para);
                    JSONCallback("refresh_progress", 0, value);
                    break;
                case BRProgress.Types.Status.FINISHED:
                    BackupView_HandleGetPathResp();
                    break;
                case BRProgress.Types.Status.ERROR:
                    DeleteTempBackupDirectory();
                    break;
                case BRProgress.Types.Status.STOPPED:
                    DeleteTempBackupDirectory();
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// 返回备份或恢复的文件大小
        /// </summary>
        private void BackupView_HandleGetPathResp()
        {
            //获取文件大小
            BrServiceClient.GetInstance().SendFileCommand("pmp://br/getBackupFilePath", Path.GetFileName(mBackupFileDir));
        }
        
        
        /// <summary>
        /// 获取应用软件的信息;
        /// </summary>
        private void BackupView_HandleGetAppsResp()
        {
            //获取应用软件信息
            BrServiceClient.GetInstance().SendSimpleCommand("pmp://br/getAppInfos");
        }

        /// <summary>
        /// mAppIndex and mAppCount are static, so they are shared by every BackupView instance.
        /// </summary>
        static int mAppIndex;
        static int mAppCount;
        /// <summary>
        /// Static reference to the AutoStartTaskManager singleton, set in BackupView_HandleDirResp
        /// before any task is added.
        /// </summary>
        static AutoStartTaskManager mTransfer;
        System.IO.StreamWriter backupfile;

        /// <summary>
        /// 处理后退资料目录，获取压缩包
        /// </summary>
        /// <param name="arg"></param>
        private void BackupView_HandleDirResp(object arg)
        {
            string data = arg as string;
            mZipInPhoneDir = data;

            mTransfer = AutoStartTaskManager.GetInstance();
            mAppIndex = 0;
            // The temp folder must exist before the transfer writes into it.
            if (!Directory.Exists(Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4));
            }
            // fileSize is 0 here, so this transfer feeds no byte progress; only its finish and
            // error events are hooked.
            FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask() { localPath = data, destPath = Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4) + "\\" + Path.GetFileName(mBackupFileDir), fileName = Path.GetFileName(mBackupFileDir), fileSize = 0, transMode = FileTransferModels.FileTransferTask.Mode.GetFromPhone, transType = FileTransferModels.FileTransferTask.Type.App });
            if (!Directory.Exists(Path.GetDirectoryName(mBackupFileDir)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(mBackupFileDir));
            }
            task.TaskFinishedEvent += new EventHandler<TaskEventArgs>(task_OnAppRestoreFinished);
            task.TaskErrorEvent += new EventHandler<TaskEventArgs>(task_OnRestoreError);
            mTransfer.AddTask(task, true);
        }

        /// <summary>
        /// A failed zip download reports a data transfer error to the page and removes the temp
        /// folder.
        /// </summary>
        void task_OnRestoreError(object sender, TaskEventArgs e)
        {
            JSONCallback("backup_failed", 0, "数据传送错误");
            DeleteTempBackupDirectory();
        }
        
        /// <summary>
        /// Runs when the phone zip has arrived. Without apps the backup finishes here. With apps,
        /// the app list is requested so BackupView_HandleAppsResp can queue the APK downloads.
        /// </summary>
        private void task_OnAppRestoreFinished(object sender, TaskEventArgs e)
        {
            if (mIsBackupApp)
            {
                // On a resume the page has no summary yet, so it is rebuilt from the ".properties"
                // entry inside the downloaded zip.
                if (mIsResume)
                {
                    string propertiePath = Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4) + "\\";
                    string password = "";
                    // Extracts only ".properties" into the temp folder; the file is read from
                    // there just after.
                    bool unzipped = CoreUtils.Common.ZipandUnZip.UnZipFile(Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4) + "\\" + Path.GetFileName(mBackupFileDir), ".properties", Path.GetDirectoryName(mBackupFileDir) + "\\temp" + Path.GetFileName(mBackupFileDir).Substring(0, Path.GetFileName(mBackupFileDir).Length - 4) + "\\", null, out password);
                    if (unzipped)
                    {
                        byte[] buffer;
                        using (FileStream fileread = new System.IO.FileStream(propertiePath + ".properties", FileMode.Open))
                        {
                            buffer = new byte[fileread.Length];
                            fileread.Read(buffer, 0, buffer.Length);
                        }
                        // The properties file holds one length-delimited protobuf message with
                        // optional counts per item type. Only the counts present become spec
                        // items.
                        BRProperties progress = BRProperties.ParseDelimitedFrom(new System.IO.MemoryStream(buffer));
                        BRSpec.Builder spec = new BRSpec.Builder();
                        if (progress.HasContactGroupCount)
                        {
                            BRSpecItem.Builder groupItem = new BRSpecItem.Builder();
                            groupItem.SetType(BRItemType.CONTACTGROUP);
                            groupItem.SetCount(progress.ContactGroupCount);
                            spec.AddItem(groupItem.Build());
                        }
                        if (progress.HasContactCount)
                        {
                            BRSpecItem.Builder contactItem = new BRSpecItem.Builder();
                            contactItem.SetType(BRItemType.CONTACT);
                            contactItem.SetCount(progress.ContactCount);
                            spec.AddItem(contactItem.Build());
                        }
                        if (progress.HasCalllogCount)
                        {
                            BRSpecItem.Builder callItem = new BRSpecItem.Builder();
                            callItem.SetType(BRItemType.CALLLOG);
                            callItem.SetCount(progress.CalllogCount);
                            spec.AddItem(callItem.Build());
                        }
                        if (progress.HasSmsCount)
                        {
                            BRSpecItem.Builder smsItem = new BRSpecItem.Builder();
                            smsItem.SetType(BRItemType.SMS);
                            smsItem.SetCount(progress.SmsCount);
                            spec.AddItem(smsItem.Build());
                        }
                        if (progress.HasBookmarkCount)
                        {
                            BRSpecItem.Builder bookmarkItem = new BRSpecItem.Builder();
                            bookmarkItem.SetType(BRItemType.BOOKMARK);
                            bookmarkItem.SetCount(progress.BookmarkCount);
                            spec.AddItem(bookmarkItem.Build());
                        }
                        if (progress.HasSettingCount)
                        {
                            BRSpecItem.Builder settingItem = new BRSpecItem.Builder();
                            settingItem.SetType(BRItemType.SETTING);
                            settingItem.SetCount(progress.SettingCount);
                            spec.AddItem(settingItem.Build());
                        }
                        if (progress.HasAppCount)
                        {
                            BRSpecItem.Builder appItem = new BRSpecItem.Builder();
                            appItem.SetType(BRItemType.APP);
                            appItem.SetCount(progress.AppCount);
                            spec.AddItem(appItem.Build());
                        }
                        spec.SetType(BRServiceType.BACKUP);

                        mContactCount = 0;
                        mGroupCount = 0;
                        BRSpec backupSpec = spec.Build();

                        BackupInfoV2 backupInfo = new BackupInfoV2();
                        backupInfo.infos = new List<BackupItemV2>();

                        if (backupSpec == null)
                        {
                            return;
                        }

                        //判断app模块，是否需要计算应用个数
                        for (int i = 0; i < backupSpec.ItemList.Count; i++)
                        {
                            BRSpecItem backupItem = backupSpec.GetItem(i);
                            if ((backupItem.Type == BRItemType.CONTACT || backupItem.Type == BRItemType.CONTACTGROUP) && backupItem.Count == 0)
                            {
                                break;
                            }
                        }

                        // Same summary rules as BackupView_HandleSpecResp: contacts and groups
                        // only record their counts, other types become entries that are enabled
                        // when their count is above zero.
                        for (int i = 0; i < backupSpec.ItemList.Count; i++)
                        {
                            BackupItemV2 itemInfo = new BackupItemV2();
                            BRSpecItem backupItem = backupSpec.GetItem(i);
                            switch (backupItem.Type)
                            {
                                case BRItemType.CONTACT:
                                    itemInfo.type = CONTACT_MODULE;
                                    itemInfo.name = "联系人";
                                    mContactCount = backupItem.Count;
                                    continue;
                                case BRItemType.SETTING:
                                    itemInfo.type = SETTINGS_MODULE;
                                    itemInfo.name = "手机设置（测试版）";
                                    break;
                                case BRItemType.SMS:
                                    itemInfo.type = SMS_MODULE;
                                    itemInfo.name = "短信";
                                    break;
                                case BRItemType.BOOKMARK:
                                    itemInfo.type = BOOKMARK_MODULE;
                                    itemInfo.name = "书签";
                                    break;
                                case BRItemType.CALLLOG:
                                    itemInfo.type = CALLLOG_MODULE;
                                    itemInfo.name = "通话记录";
                                    break;
                                case BRItemType.APP:
                                    itemInfo.type = APP_MODULE;
                                    itemInfo.name = "应用程序";
                                    break;
                                case BRItemType.CONTACTGROUP:
                                    itemInfo.type = CONTACTGROUP_MODULE;
                                    itemInfo.name = "联系人组";
                                    mGroupCount = backupItem.Count;
                                    continue;
                                default:
                                    continue;
                            }
                            if (itemInfo.name != null)
                            {
                                if (backupItem.Count > 0)
                                {
                                    itemInfo.enable = true;
                                }
                                if (backupItem.HasCount)
                                {
                                    itemInfo.text = backupItem.Count.ToString();
                                }
                                backupInfo.infos.Add(itemInfo);
                            }
                        }
                        BackupItemV2 contactsInfo = new BackupItemV2();
                        contactsInfo.type = CONTACT_MODULE;
                        contactsInfo.name = "联系人及分组";
                        // Unlike BackupView_HandleSpecResp, the combined contacts entry is added
                        // only when it has something to show.
                        if (mContactCount + mGroupCount > 0)
                        {
                            contactsInfo.text = (mContactCount + mGroupCount).ToString();
                            contactsInfo.enable = true;
                            backupInfo.infos.Insert(0, contactsInfo);
                        }
                        mBackupInfo = backupInfo;
                        mBackupInfo.location = Config.GetBackupPath();
                        string json = JsonConvert.SerializeObject(mBackupInfo);
                        JSONCallback("refresh_backup_overall", 0, json);

                        // "resume_backup" tells the page a resumed backup is shown. Each data item
                        // is then reported as complete, because the zip already holds it.
                        JSONCallback("resume_backup", 0, JsonConvert.SerializeObject("test"));
                        ProgressPara moduleProgress = new ProgressPara();
                        foreach (BRSpecItem item in backupSpec.ItemList)
                        {
                            if (item.HasType)
                            {
                                switch (item.Type)
                                {
                                    case BRItemType.BOOKMARK:
                                        moduleProgress.module = BOOKMARK_MODULE;
                                        break;
                                    case BRItemType.CALLLOG:
                                        moduleProgress.module = CALLLOG_MODULE;
                                        break;
                                    case BRItemType.CONTACT:
                                        moduleProgress.module = CONTACT_MODULE;
                                        break;
                                    case BRItemType.SETTING:
                                        moduleProgress.module = SETTINGS_MODULE;
                                        break;
                                    case BRItemType.SMS:
                                        moduleProgress.module = SMS_MODULE;
                                        break;
                                    case BRItemType.CONTACTGROUP:
                                        moduleProgress.module = CONTACTGROUP_MODULE;
                                        break;
                                    default:
                                        break;
                                }
                                moduleProgress.operation = item.Count + "/" + item.Count;
                                // Count over count, so each item reads as complete; a count of 0
                                // is shown as "100".
                                moduleProgress.percentage = item.Count == 0 ? "100" : (item.Count * 100 / item.Count).ToString();
                            }
                            json = JsonConvert.SerializeObject(moduleProgress);
                            JSONCallback("refresh_progress", 0, json);
                        }
                    }
                }
                // Runs on both fresh and resumed app backups.
                BackupView_HandleGetAppsResp();
            }
            else
            {
                //备份数据不包含应用，其他数据传输完毕
                JSONCallback("finish_backup", 0, JsonConvert.SerializeObject(""));
            }
            
        }
        //备份之前，再来一次getvalueresp，将备份的各个模块的资料获取来，再做最终呈现
        //判断是否采用这种方式，因为这样会让用户等待时间延长
        //还是采用之前的方式，在备份之前，再刷新一下要备份的各个模块的资料信息
         private void BackupView_HandleSpecResp(object data)
         {
             // The counts are reset first, so a reply without contact or group items leaves them
             // at 0. BackupView_StartBRManager and Json_OnData rely on them.
             mContactCount = 0;
             mGroupCount = 0;
            BRSpec arg = data as BRSpec;
            BackupInfoV2 backupInfo = new BackupInfoV2();
            backupInfo.infos = new List<BackupItemV2>();
            if (arg == null)
            {
                return;
            }

            for (int i = 0; i < arg.ItemList.Count; i++)
            {
                BRSpecItem backupItem = arg.GetItem(i);
                if ((backupItem.Type == BRItemType.CONTACT || backupItem.Type == BRItemType.CONTACTGROUP) && backupItem.Count == 0)
                {
                    break;
                }
            }

            for (int i = 0; i < arg.ItemList.Count; i++)
            {
                BackupItemV2 info = new BackupItemV2();
                BRSpecItem backupItem = arg.GetItem(i);
                switch (backupItem.Type)
                {
                    // The continue skips adding separate contact and group entries; only their
                    // counts are kept.
                    case BRItemType.CONTACT:
                        info.type = CONTACT_MODULE;
                        info.name = "联系人";
                        mContactCount = backupItem.Count;
                        continue;
                    case BRItemType.SETTING:
                        info.type = SETTINGS_MODULE;
                        info.name = "手机设置（测试版）";
                        break;
                    case BRItemType.SMS:
                        info.type = SMS_MODULE;
                        info.name = "短信";
                        break;
                    case BRItemType.BOOKMARK:
                        info.type = BOOKMARK_MODULE;
                        info.name = "书签";
                        break;
                    case BRItemType.CALLLOG:
                        info.type = CALLLOG_MODULE;
                        info.name = "通话记录";
                        break;
                    case BRItemType.APP:
                        info.type = APP_MODULE;
                        info.name = "应用程序";
                        break;
                    case BRItemType.CONTACTGROUP:
                        info.type = CONTACTGROUP_MODULE;
                        info.name = "联系人组";
                        mGroupCount = backupItem.Count;
                        continue;
                    default:
                        continue;
                }
                // Only types that have a page name get an entry; unknown types were skipped by the
                // default branch.
                if (info.name != null)
                {
                    if (backupItem.Count > 0)
                    {
                        info.enable = true;
                    }
                    if (backupItem.HasCount)
                    {
                        info.text = backupItem.Count.ToString();
                    }
                    backupInfo.infos.Add(info);
                }
            }
            //将联系人和分组放到一项里面
            BackupItemV2 mInfo = new BackupItemV2();
            mInfo.type = CONTACT_MODULE;
            mInfo.name = "联系人及分组";
            if (mContactCount + mGroupCount > 0)
            {
                mInfo.text = (mContactCount + mGroupCount).ToString();
                mInfo.enable = true;
            }
            else
            {
                // The combined entry is always present on this path, shown disabled with "0" when
                // there is nothing to back up.
                mInfo.text = "0";
                mInfo.enable = false;
            }
            backupInfo.infos.Insert(0, mInfo);
            //在备份之前预先判断应用的信息
            BrServiceClient.GetInstance().SendSimpleCommand("pmp://br/getAppInfos");
            backupInfo.location = new object();
            // Cached for the pre-backup branch of BackupView_HandleAppsResp, which fills in the
            // app text and sends it to the page.
            mBackupInfo = backupInfo;
        }

        /// <summary>
        /// Set default file path
        /// </summary>
        private void UpdateDeviceInfo(object state)
        {
            // If backup path is lost or denied access, we use the document backup folder as default path
            try
            {
                String localDir = Config.GetBackupPath();
                if (String.IsNullOrEmpty(localDir) || !FENVILIADialog.HasAuthorizedtoAccessFolder(localDir))
                {
                    string appNameString = Config.GetApplicationName() + "\\Backup\\";
                    localDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), appNameString);
                }
                if (!Directory.Exists(localDir))
                {
                    localDir = Config.GetDocumentBackupPath();
                    if (!Directory.Exists(localDir))
                    {
                        Directory.CreateDirectory(localDir);
                    }
                }
                mLocalDir = localDir;

                CallJS("refresh_portal", new string[] { "backup_initial", mLocalDir });
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[BackupRestore]", "mLocalDir don't existed! And couldn't created" + ex.Message + ex.StackTrace);
                mLocalDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// 兼容文件的名称
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string getBackupFileName (string arg)
        {
            string fileName = "";
            //移除最后一个分隔符
            int index = arg.Length - 1;
            for (; index >= 0; index--)
            {
                if (arg[index] == '/')
                {
                    break;
                }
            }
            for (int i = index + 1; i < arg.Length; i++)
            {
                fileName += arg[i];
            }
            return fileName;
        }

        /// <summary>
        /// Returns the parent folder when the path ends in a Download folder
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string TrimDownloadFolder(string path)
        {
            string reversedName = "";
            string parent = "";
            bool found = false;
            int i = path[path.Length - 1] == '\\' ? path.Length - 2 : path.Length - 1;
            for (; i >= 0; i--)
            {
                if (path[i] == '\\')
                {
                    found = true;
                    break;
                }
                reversedName += path[i];
            }
            if (found)
            {
                parent = path.Substring(0, i + 1);
            }
            if (reversedName.Equals("daolnwoD"))
            {
                return parent;
            }
            return path;
        }

        /// <summary>
        /// Removes the temporary folder of the last backup
        /// </summary>
        private void DeleteTempBackupDirectory()
        {
            string lastFile = UserSettings.GetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name);
            if (lastFile.Length > 3)
            {
                string tempDir;
                if (lastFile[0] == '*')
                {
                    // Drops "*<" and the four-character ".bac", e.g. "*<b1.bac" gives Substring(2,
                    // 2) = "b1" and the folder "<backup path>tempb1". The other branch drops only
                    // "<".
                    tempDir = Config.GetBackupPath() + "temp" + lastFile.Substring(2, lastFile.Length - 6);
                }
                else
                {
                    tempDir = Config.GetBackupPath() + "temp" + lastFile.Substring(1, lastFile.Length - 5);
                }
                if (Directory.Exists(tempDir))
                {
                    int retry = 0;
                    while (retry < 5)
                    {
                        retry++;
                        if (FileUtil.SafeDirectoryDelete(tempDir))
                        {
                            return;
                        }
                        Thread.Sleep(1000);
                    }
                }
            }
        }

        public override void SynchronizeData()
        {

        }

        public override void PushDataToView()
        {

        }

        public override void Load()
        {
            mBrowser.Url = new Uri(Path.Combine(mWebpath, "BackupRestore\\backup.html"));
        }

        public override void Refresh()
        {

        }

        /// <summary>
        /// Replaces any earlier subscriber, so only one handler receives JSONCallback messages.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        /// <summary>
        /// Only resends the local backup path; exceptions are swallowed.
        /// </summary>
        public override void RetrieveData()
        {
            try
            {
                //初始化备份路径
                Sync_getpath();
            }
            catch (Exception)
            {

            }
        }

        //逻辑重载
        private bool OnShell(string cmd, string args)
        {
            bool bhandled = true;

            switch (cmd)
            {
                case "do_nothing":
                    break;
                // When initializing the page, we need to handle some special cases like local backup directory or connection info
                case "init_backup_location":
                    Sync_getpath();
                    break;
                case "do_initpage":
                    // Callback will do it
                    Sync_initbackup();
                    bhandled = false;
                    break;
                case "do_backup":
                    // The location computed here stays in this local object; ExecuteCmd parses
                    // args again and sets the path it uses.
                    BackupCmd info = JsonConvert.DeserializeObject<BackupCmd>(args);
                    String commonFilePath = CommonUtil.GetCommonFileFolder();
                    String backupPath = TrimDownloadFolder(commonFilePath);
                    backupPath = backupPath.Replace(@"\", "/");
                    if (backupPath[backupPath.Length - 1] != '/')
                    {
                        info.location.localDir = backupPath + "/Backup";
                    }
                    else
                    {
                        info.location.localDir = backupPath + "Backup";
                    }
                    mIsBackupSuccess = false;
                    bhandled = false;
                    bool isSettingExisted = false;

                    if (info.infos != null)
                    {
                        BackupRestoreLog startLog = new BackupRestoreLog(BackupRestoreLog.Type.BackupBegin);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(startLog.GetClassName(), JsonConvert.SerializeObject(startLog)), false);
                        mBackupStopwatch = new Stopwatch();
                        mBackupStopwatch.Start();
                        mPerformanceLog = new BackupRestorePerformanceLog(mBackupStopwatch);
                        mPerformanceLog.type = OpreationType.BACKUP;
                        // Records each requested item in the performance log. A text that is not a
                        // plain number is logged as -1.
                        foreach (Info inf in info.infos)
                        {
                            int tend;
                            if (!Int32.TryParse(inf.text, out tend))
                            {
                                tend = -1;
                            }
                            mPerformanceLog.items.Add(new BackupRestorePerformanceLog.BackupRestoreItem() { count = tend, type = inf.type });
                            if (inf.type == APP_MODULE)
                            {
                                mIsBackupApp = true;
                            }
                            if (inf.type == SETTINGS_MODULE)
                            {
                                isSettingExisted = true;
                            }
                        }
                    }
                    if (isSettingExisted)
                    {
                        BackupRestoreLog settingLog = new BackupRestoreLog(BackupRestoreLog.Type.BackupWithSetting);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(settingLog.GetClassName(), JsonConvert.SerializeObject(settingLog)), false);
                    }
                    break;
                case "open_setting":
                    // After the modal settings dialog closes, the backup path is re-resolved with
                    // the same fallbacks as UpdateDeviceInfo and resent to the page.
                    FormSettings mFormSetting = new FormSettings();
                    mFormSetting.WindowState = FormWindowState.Normal;
                    mFormSetting.StartPosition = FormStartPosition.CenterParent;
                    mFormSetting.ShowDialog();

                    //Update the default location
                    String mPath = Config.GetBackupPath();
                    if (String.IsNullOrEmpty(mPath) || !FENVILIADialog.HasAuthorizedtoAccessFolder(mPath))
                    {
                        string appNameString = Config.GetApplicationName() + "\\Backup\\";
                        mPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), appNameString);
                    }
                    if (!Directory.Exists(mPath))
                    {
                        mPath = Config.GetDocumentBackupPath();
                        if (!Directory.Exists(mPath))
                        {
                            Directory.CreateDirectory(mPath);
                        }
                    }
                    mLocalDir = mPath;
                    Sync_getpath();
                    break;
                default:
                    bhandled = false;
                    break;
            }

            return bhandled;
        }

        /// <summary>
        /// raise the callback message to the listener
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="errCode"></param>
        /// <param name="arg"></param>
        private void JSONCallback(string operation, int errCode, string arg)
        {
            if (EventHandler != null)
            {
                CallbackMessageEventArgs args = new CallbackMessageEventArgs(this);
                args.Operation = operation;
                args.ErrCode = errCode == 0 ? null : errCode.ToString();
                args.Arg = arg;
                EventHandler(args);
                return;
            }
            LogEx.WARN("[BackupRestore]", "JSONCallback get a null eventHandler");
        }

        /// <summary>
        /// Entry for messages on their way back to the page. "finish_backup" triggers
        /// OnFinishBackup. Contact and group progress is rescaled to the combined total. Messages
        /// not taken by HandleResturnMessage are forwarded to the page.
        /// </summary>
        public void Json_OnData(CallbackMessageEventArgs e)
        {
            // It's a common entrance function to allow JSON object to interface with business logic
            // When calling Json_OnData, give the identifier and json object

            string operation = e.Operation;
            if (operation == "finish_backup")
            {
                OnFinishBackup();
            }
            if (e.Operation=="refresh_progress" && e.Arg !=null)
            {
                try
                {
                    ProgressPara progress = JsonConvert.DeserializeObject<ProgressPara>(e.Arg);
                    if(progress!=null)
                     newProgressValue = progress.percentage;
                    if (progress != null)
                    {
                        // Groups are sent first in the spec, so group progress counts from 0 of
                        // the combined total. E.g. 5 groups and 120 contacts: "3/5" becomes
                        // "3/125" and 2%.
                        if (CONTACTGROUP_MODULE == progress.module)
                        {
                            string[] parts = progress.operation.Split('/');
                            int contactand;
                            progress.module = CONTACT_MODULE;
                            int.TryParse(parts[0], out contactand);
                            newProgressValue = (100 * contactand / (mContactCount + mGroupCount)).ToString();
                            progress.operation = contactand + "/" + (mContactCount + mGroupCount);
                            progress.percentage = newProgressValue;
                            e.Arg = JsonConvert.SerializeObject(progress);
                        }
                        else if (CONTACT_MODULE == progress.module)
                        {
                            // Contact progress is offset by the finished group count, e.g.
                            // "60/120" becomes "65/125" and 100*65/125 = 52%.
                            string[] parts = progress.operation.Split('/');
                            int contactand;
                            int.TryParse(parts[0], out contactand);
                            newProgressValue = (100 * (contactand + mGroupCount) / (mContactCount + mGroupCount)).ToString();
                            progress.operation = (contactand + mGroupCount) + "/" + (mContactCount + mGroupCount);
                            progress.percentage = newProgressValue;
                            e.Arg = JsonConvert.SerializeObject(progress);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogEx.TRACE("[BackupRestore]", ex.Message + ex.StackTrace);
                }

                
            }
            if ((operation != null) && (e.Arg != null))
            {                
                if (!HandleResturnMessage(operation, e.Arg))
                {
                    // For clarity, except for the special messages listed above, we stop busying 
                    // if all other messages are received
                    // NOTE: DO NOT stop busying if all receiving message is "refresh_progress".
                    if (!operation.Equals("refresh_progress")&&!operation.Equals("do_nothing"))
                    {
                        StopBusy();
                    }
                    NotifyWebViewRefresh(operation, e.Arg);
                }
            }
            else
            {
                LogEx.WARN("[BackupRestore]", "JsonOnData Failed as json object is null "+operation);
            }

        }
        /// <summary>
        /// processing specified identifier
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool HandleResturnMessage(string operation, string arg)
        {
            bool bhandled = true;
            switch (operation)
            {
                case "backup_finish":// finish backup
                    if (mPerformanceLog != null && mPerformanceLog.device != "other")
                    {
                        mPerformanceLog.RefreshTimeConsume(mBackupStopwatch);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false);
                    }
                    if (mBackupStopwatch != null && mBackupStopwatch.IsRunning)
                    {
                        mBackupStopwatch.Stop();
                    }
                    mIsBackupSuccess = true;
                    bhandled = false;
                    break;
                case "backup_othererror":
                    if (mBackupStopwatch != null && mBackupStopwatch.IsRunning)
                    {
                        mBackupStopwatch.Stop();
                    }
                    // "backup_othererror" is shown as a login-state error and is not forwarded
                    // as-is.
                    Json_OnError(ResourcesBackup.LogInStateInvalid, true);
                    break;
                default:
                    bhandled = false;
                    break;

            }
            return bhandled;
        }

        /// <summary>
        /// deal transfer callback
        /// </summary>
        /// <param name="arg"></param>
        void task_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            LogEx.TRACE(APP_MODULE, "CallBack");
            
            ResourceTaskEventArgs result = e.Args as ResourceTaskEventArgs;

            mAppIndex++;
            mOldTransferBytes = 0;
            ProgressPara progress = new ProgressPara();
            progress.module = APP_MODULE;
            progress.percentage = (mAppIndex * 100 / mAppCount).ToString();
            progress.operation = mAppIndex.ToString() + "/" + mAppCount.ToString();

            if (mAppIndex == mAppCount && result.statusCode == DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.Succeed)
            {
                JSONCallback("finish_backup", 0, JsonConvert.SerializeObject(""));
            }
        }

        /// <summary>
        /// Last cumulative byte count seen for the current task; together with mFinishedBytes it
        /// turns per-task counts into a running total.
        /// </summary>
        long mOldTransferBytes;
        long mFinishedBytes;
        
        /// <summary>
        /// Closes any open log writer, ends busy state and shows the generic backup failure; the
        /// error code is only logged.
        /// </summary>
        public void Json_OnError(string errcode)
        {
            try
            {
                if (backupfile != null)
                {
                    backupfile.Close();
                    backupfile = null;
                }
            }
            catch (Exception e)
            {
                LogEx.WARN("[BackupRestore]", e.Message + e.StackTrace);
            }

            StopBusy();
            LogEx.ERROR("[BackupRestore]", "Errcode is " + errcode);

            NotifyWebViewRefresh("backup_failed", ResourcesBackup.Backup_Failed);
        }

        /// <summary>
        /// Shows errMsg as the failure text, or the generic failure text when it is null.
        /// </summary>
        public void Json_OnError(string errMsg, bool isError)
        {
            StopBusy();
            if (errMsg == null)
                errMsg = ResourcesBackup.Backup_Failed;

            NotifyWebViewRefresh("backup_failed", errMsg);
        }

        /// <summary>
        /// 处理请求备份命令
        /// </summary>
        /// <param name="id"></param>
        /// <param name="args"></param>
        public void ExecuteCmd(string id, string args)
        {
            // All backup information of "do_backup" should be cached for interaction between pc\device.
            // This information also determines which folder on the pc should store the backup data.
            if (!OnShell(id, args))
            {
                StartBusy();
                
                //获取需要备份的内容信息
                if (id == "do_backup")
                {
                    BackupCmd info = JsonConvert.DeserializeObject<BackupCmd>(args);
                    // When localDir is not an existing file, it is taken as the backup file base:
                    // ".bac" is appended to form mBackupFileDir, and the location sent on becomes
                    // the common file folder plus "Backup".
                    if (!File.Exists(info.location.localDir))
                    {
                        String commonFilePath = CommonUtil.GetCommonFileFolder();
                        commonFilePath = commonFilePath.Replace(@"\", "/");
                        if (commonFilePath[commonFilePath.Length - 1] == '/')
                        {
                            mBackupFileDir = info.location.localDir + ".bac";
                            info.location.localDir = commonFilePath + "Backup";
                        }
                        else
                        {
                            mBackupFileDir = info.location.localDir + ".bac";
                            info.location.localDir = commonFilePath + "/Backup";                            
                        }
                        args =  JsonConvert.SerializeObject(info);
                    }
                }
                if(id != null)
                {
                    string mission = Config.GetLastBRMission();
                    // A mission whose second character is '|' and which contains '<' counts as an
                    // interrupted backup. CheckContinueToBackup then sets mIsResume.
                    if (mission != null 
                        && mission.Length > 2 
                        && mission[1] == '|' 
                        && mission.Contains("<"))
                    {
                        CheckContinueToBackup(mission);
                    }
                }
                if (!mIsResume)
                {
                    switch (id)
                    {
                        case "do_initpage":
                            BrServiceClient.GetInstance().SendSimpleCommand("pmp://br/getAvailableSpec");
                            break;
                        case "do_backup":
                            BackupView_StartBRManager(args);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // While resuming, "do_backup" starts nothing new and just clears the flag for
                    // the next command.
                    if (id == "do_backup")
                    {
                        mIsResume = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the startSpec request from the enabled page items and saves the last file name
        /// with a "*&lt;" or "&lt;" prefix. CheckContinueToBackup and DeleteTempBackupDirectory
        /// parse that prefix. Non-app texts must parse as integers.
        /// </summary>
        private void BackupView_StartBRManager(string args)
        {
            BackupCmd info = JsonConvert.DeserializeObject<BackupCmd>(args);
            BRSpec.Builder spec = new BRSpec.Builder();
            spec.SetType(BRServiceType.BACKUP);
            foreach (Info inf in info.infos)
            {
                if (!inf.enable)
                {
                    continue;
                }
                switch (inf.type)
                {
                    case SETTINGS_MODULE:
                        {
                            BRSpecItem.Builder testItem = new BRSpecItem.Builder();
                            testItem.SetType(BRItemType.SETTING);
                            testItem.SetCount(int.Parse(inf.text));
                            spec.AddItem(testItem.Build());
                            break;
                        }
                    case CONTACT_MODULE:
                        {
                            // The combined contacts entry is sent as two items, groups first,
                            // using the counts from the last spec reply instead of the page text.
                            // Json_OnData's rescaling depends on this order.
                            BRSpecItem.Builder groupItem = new BRSpecItem.Builder();
                            groupItem.SetType(BRItemType.CONTACTGROUP);
                            groupItem.SetCount(mGroupCount);
                            spec.AddItem(groupItem.Build());
                            BRSpecItem.Builder contactItem = new BRSpecItem.Builder();
                            contactItem.SetType(BRItemType.CONTACT);
                            contactItem.SetCount(mContactCount);
                            spec.AddItem(contactItem.Build());
                            break;
                        }
                    case SMS_MODULE:
                        {
                            BRSpecItem.Builder contactItem = new BRSpecItem.Builder();
                            contactItem.SetType(BRItemType.SMS);
                            contactItem.SetCount(int.Parse(inf.text));
                            spec.AddItem(contactItem.Build());
                            break;
                        }
                    case CALLLOG_MODULE:
                        {
                            BRSpecItem.Builder callItem = new BRSpecItem.Builder();
                            callItem.SetType(BRItemType.CALLLOG);
                            callItem.SetCount(int.Parse(inf.text));
                            spec.AddItem(callItem.Build());
                            break;
                        }
                    case BOOKMARK_MODULE:
                        {
                            BRSpecItem.Builder bookmarkItem = new BRSpecItem.Builder();
                            bookmarkItem.SetType(BRItemType.BOOKMARK);
                            bookmarkItem.SetCount(int.Parse(inf.text));
                            spec.AddItem(bookmarkItem.Build());
                            break;
                        }
                    case APP_MODULE:
                        mIsBackupApp = true;
                        int appCount = 0;
                        int tmpCount = -1;
                        int mult = 0;
                        // Reads the digits just before the last character, from right to left,
                        // until a non-digit. E.g. a text ending "可备份10个" skips '个' and gives 0*1 +
                        // 1*10 = 10, the readable app count.
                        for (int i = inf.text.Length - 2; i > 0; i--)
                        {
                            if (!int.TryParse(inf.text[i].ToString(), out tmpCount))
                            {
                                break;
                            }
                            appCount += (tmpCount) * (int)Math.Pow(10, mult);
                            mult++;
                        }
                        BRSpecItem.Builder appItem = new BRSpecItem.Builder();
                        appItem.SetType(BRItemType.APP);
                        appItem.SetCount(appCount);
                        spec.AddItem(appItem.Build());
                        break;
                    default:
                        continue;
                }
            }
            if (mIsBackupApp)
            {
                // The '*' marks a backup that includes apps; the '<' prefix is what the readers
                // strip.
                UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, "*<" + Path.GetFileName(mBackupFileDir));
            }
            else
            {
                UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, "<" + Path.GetFileName(mBackupFileDir));
            }
            // The service reports back through GetProgress replies, handled in
            // BackupView_HandleProgressResp.
            BrServiceClient.GetInstance().SendSpecCommand("pmp://br/startSpec", Path.GetFileName(mBackupFileDir), spec.Build());
        }

        /// <summary>
        /// deal resp
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="json"></param>
        private void NotifyWebViewRefresh(string operation, string json)
        {
            // All page updates go through one JavaScript call named "refresh_portal" with the
            // operation and its JSON text.
            CallJS("refresh_portal", new string[] { operation, json });
        }

        /// <summary>
        /// Refresh local file backup path
        /// </summary>
        private void Sync_getpath()
        {
            // The page receives the local folder with forward slashes.
            BackupLocation location = new BackupLocation();

            String localSpacePath = mLocalDir.Replace(@"\", "/");
            location.localDir = localSpacePath;
            string json = JsonConvert.SerializeObject(location);
            NotifyWebViewRefresh("refresh_backup_local", json);
        }
        /// <summary>
        /// 初始化备份页面
        /// </summary>
        private void Sync_initbackup()
        {
            bool bIsExisted = false;
            AndroidDevice device = ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice;
            if (device == null)
            {
                WifiDevice wifiDevice = ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedWifiDevice;
                if (wifiDevice != null)
                {
                    bIsExisted = true;
                    device = new AndroidDevice();
                    device.nickName = wifiDevice.nickName;
                    device.displayName = wifiDevice.displayName;
                }

            }
            else
            {
                bIsExisted = true;
            }
            if (bIsExisted)
            {
                string json = JsonConvert.SerializeObject(device);
                NotifyWebViewRefresh("refresh_backup_device", json);
            }
        }

        #region define transfer data struct
        /// <summary>
        /// Payload of "backup_finish", holding the final .bac path.
        /// </summary>
        public class BRPath
        {
            public string path;
        }
        public class BRFileData
        {
            public string data;
            public string path;
        }
        #endregion
        #region live data struct
        /// <summary>
        /// Shape of the page's "do_backup" arguments.
        /// </summary>
        public class BackupCmd
        {
            public List<Info> infos;
            public Location location;
            public string netLocation;
            public bool tocloud;
        }
        public class Location
        {
            public string localDir;
            public string localSpace;
        }
        /// <summary>
        /// One page item: type is a module id, and text holds the count, or the summary sentence
        /// for apps.
        /// </summary>
        public class Info
        {
            public bool enable;
            public string name;
            public string text;
            public string type;
        }
        #endregion



        public override void ProcessRequest(string action, string json)
        {
        }

        #region async api
        /// <summary>
        /// upload progress event
        /// </summary>
        /// <param name="arg"></param>
        internal void NotifyUploadProgress(UploadEventArgs arg)
        {
            RestoreProgress restoreProgress = new RestoreProgress();
            restoreProgress.module = "overall";
            // SendProgress is a fraction; the cast truncates, e.g. 0.425 gives 42%.
            int p3rcent = (int)((arg.SendProgress) * 100);
            restoreProgress.operation = ResourcesBackup.Uploading + p3rcent + "%";
            restoreProgress.percentage = p3rcent;
            WebView.NotifyMainForm(this, EventHandler, "updateuploading", JsonConvert.SerializeObject(restoreProgress), null);
        }

        /// <summary>
        /// finish backup logic
        /// </summary>
        internal void NotifyBackupFinishedAll()
        {
            WebView.NotifyMainForm(this, EventHandler, "backup_finishall", null, null);
        }

        internal void OnDownloadError(string message)
        {
            WebView.NotifyMainForm(this, EventHandler, "backup_othererror", null, null);
        }

        internal void NotifyNetError()
        {
            WebView.NotifyMainForm(this, EventHandler, "backup_neterror", null, null);
        }

        #endregion

        #region Switch Handling


        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {

        }
        public override void Disconnect()
        {
            base.Disconnect();
            // Disconnect checks for a null timer; Quit calls Stop without that check.
            if (mTimer != null)
            {
                mTimer.Stop();
            }
        }
        public override void Quit()
        {
            base.Quit();
            mTimer.Stop();
        }
        #endregion
        
        System.Timers.Timer mTimer;
        
        /// <summary>
        /// Runs every 10 s. When the progress snapshot has not changed since the last tick, the
        /// system adapter's logs are cleaned. The snapshot is then saved for the next comparison.
        /// </summary>
        void mTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (newProgressValue == oldProgressValue)
            {
                SystemAdapter.GetInstance().CleanLogs();
            }
            oldProgressValue = newProgressValue;
        }

        /// <summary>
        /// Stops the timer and closes the log writer. After an unfinished backup that included
        /// apps, it deletes the APK folder and only logs any exception.
        /// </summary>
        internal void CleanupOnClose()
        {
            if (mTimer != null)
            {
                mTimer.Stop();
            }
            if (backupfile != null)
            {
                backupfile.Close();
                backupfile = null;
            }
            if (!mIsBackupSuccess)
            {
                try
                {
                    if (mIsBackupApp)
                    {
                        FileUtil.SafeDirectoryDelete(mBackupDirectory);
                    }
                }
                catch (Exception ex)
                {
                    LogEx.WARN("[BackupRestore]", ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// newProgressValue is updated by progress events and Json_OnData; oldProgressValue is the
        /// previous snapshot used by the timer.
        /// </summary>
        string newProgressValue;
        string oldProgressValue;
        /// <summary>
        /// Contact and group counts from the last spec or properties reply. They feed the combined
        /// summary entry, the startSpec items and the combined progress in Json_OnData.
        /// </summary>
        int mContactCount;
        int mGroupCount;
    }
}
