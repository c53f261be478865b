/*
 * Runs the restore page of a web view. It lists the .bak and .bac backup files found in up to
 * three local folders and reads each file's header to show what it holds. It then starts a restore
 * by one of two routes. For .bak files, and for every confirmation step, the page command goes to
 * the backup adapter, whose read_first_line, read_line and read_end responses make this class feed
 * the open file to it line by line. For .bac files the view asks the phone service for a target
 * path, unzips and transfers the archive, and then sends a restore spec built from the chosen
 * items. Phone progress, app-install progress and adapter responses become JSON pushed to the page
 * through RefreshRestoreFrame. Header reading must come first, because it fills the contact and
 * group counts that the spec, the progress and the confirmation rows depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Adapter;
using Newtonsoft.Json;
using System.Diagnostics;
using DALMEVIA.PCSuit.Adapter.Utils;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Network.ConnectionService;
using System.Threading;
using System.ComponentModel;
using System.Timers;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.Downloading;
using Google.ProtocolBuffers;
using com.norvitec.pmp.brservice;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using CoreUtils.TaskMgr;
using BrService;
using BackupRestore;
using FileTransferProgress;
using TaskManagement;
using AppInstallation;
using PhoneSystem;
using FileTransferResult;

namespace DALMEVIA.PCSuit.View.BackupRestore
{
    public class RestoreView : WebView
    {
        /// <summary>
        /// Item ids used by the page. The page's "settings" and "sms" are renamed to the file-type
        /// ids "systemsettings" and "message" before lines are matched. "group" is the line type
        /// that read_line accepts whenever contacts are selected.
        /// </summary>
        private const String CONTACT_MODULE = "contact";
        private const String GROUP_MODULE_FILE = "group";
        private const String SETTINGS_MODULE = "settings";
        private const String BOOKMARK_MODULE = "bookmark";
        private const String CALLLOG_MODULE = "calllog";
        private const String SMS_MODULE = "sms";
        private const String SMS_MODULE_FILE = "message";
        private const String APP_MODULE = "app";
        private const String SETTINGS_MODULE_FILE = "systemsettings";
        private const String CONTACTGROUP_MODULE = "contactgroup";

        /// <summary>
        /// Timer period in milliseconds, so OnTimerFresh runs every 10 seconds.
        /// </summary>
        private const int MAXFRESHGETTIME = 10000;
        /// <summary>
        /// 计时恢复
        /// </summary>
        private BackupRestorePerformanceLog mPerformanceLog;
        /// <summary>
        /// 计时器
        /// </summary>
        private Stopwatch mRestoreStopwatch;

        /// <summary>
        /// Receives every message built by the private Json_OnData and by NotifyMainForm.
        /// SetEventHandler replaces it instead of adding to it, so there is only one subscriber.
        /// </summary>
        public event MessageEventHandler eventHandler;

        #region normal restore

        /// <summary>
        /// The install events are subscribed first, so progress from any later RestoreApp call is
        /// counted. The backup folder comes from the config. When that folder is missing, the view
        /// uses &lt;Personal&gt;\&lt;application name&gt;\Backup\ and saves it as the user setting.
        /// </summary>
        public RestoreView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
            mProvider = AppInstallCoordinator.GetInstance();
            mProvider.InstallProgress += new EventHandler<TransferProgressEventArgs>(OnProgressUpdate_Event);
            mProvider.InstallAppsState += new EventHandler<TransferResultEventArgs>(OnComplete_Event);
            mLocalDir = Config.GetBackupPath();
            if (!System.IO.Directory.Exists(mLocalDir))
            {
                string conpanyFolderName = Config.GetApplicationName();
                string tmpFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),conpanyFolderName);
                 
                mLocalDir = System.IO.Path.Combine(tmpFolder, "Backup" + System.IO.Path.DirectorySeparatorChar);
                UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_BackupPath, mLocalDir);
            }
            #region GetBackupPath
            // Runs on the thread pool after the value above has been set. When it completes, its
            // folder replaces mLocalDir, so an early list scan can still use the constructor's
            // folder.
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(GetBackupPath), null);
            #endregion
            // Service errors go to onIntercomError, which ignores them. Responses go to
            // onIntercomResponse, which handles path, progress, error and timeout replies.
            BrServiceClient.GetInstance().SetExceptionHandler(new BrServiceClient.ErrorHandler(onIntercomError));
            BrServiceClient.GetInstance().SetBackupHandler(new BrServiceClient.ActionResponseHandler(onIntercomResponse));
            isCloudRestore = false;
            mBgLoadNetWorker = new BackgroundWorker();
            mBgLoadNetWorker.DoWork += new DoWorkEventHandler(mBgLoadNetWorker_DoWork);
            mBgLoadNetWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBgLoadNetWorker_RunWorkerCompleted);
            #region 定时器
            // Timer creation and the adapter lookup share one try with an empty catch. If either
            // throws, bs_data can stay null and the later adapter calls would then fail.
            try
            {
                mTimer = new System.Timers.Timer(MAXFRESHGETTIME);
                mTimer.AutoReset = true;
                mTimer.Elapsed += new ElapsedEventHandler(OnTimerFresh);
                mTimer.Start();
                bs_data = BackupRestoreAdapter.GetInstance();
            }
            catch (System.Exception) { }
            #endregion
        }

        #endregion

        /// <summary>
        /// Static, so it reports the most recent do_showrestorecheck of any instance whose
        /// selection included settings.
        /// </summary>
        public static bool IsRestoreSetting
        {
            get { return isRestoreSetting; }
        }

		/// <summary>
		/// Routes phone-service replies. A file path continues the .bac restore in OnFilePath, and
		/// progress goes to onIntercomProgress.
		/// </summary>
		private void onIntercomResponse(BrServiceClient.BRActionType i,object payload)
		{
			switch(i)
			{
				case BrServiceClient.BRActionType.GetFilePath:
					OnFilePath(payload);
					break;
				case BrServiceClient.BRActionType.GetProgress:
					onIntercomProgress(payload);
					break;
				case BrServiceClient.BRActionType.GetErro:
				case BrServiceClient.BRActionType.TimeOut:
					// The timeout also fires after an error progress, so only a restore the
					// phone last reported as running is failed.
					if (mIsPhoneRestoreRunning)
					{
						mIsPhoneRestoreRunning = false;
						Json_OnError(ResourcesRestore.Restore_Failed, true);
					}
					break;
			}
		}

        /// <summary>
        /// Ignores service error callbacks. Failures reach the page only through the GetErro and
        /// TimeOut responses.
        /// </summary>
        void onIntercomError(string action, int error)
        {

        }

        /// <summary>
        /// 获取存放在PC端的file
        /// </summary>
        /// <param name="filePath"></param>
        private void OnFilePath(object filePath)
        {
            // The payload is the destination path on the phone. The selected archive (localDir +
            // fileName, split earlier by processPath) is unzipped into <localDir>temp<phone base
            // name>\. Example: localDir "C:\B\", file "x.bac" and phone path "/sdcard/y.bac" unzip
            // into "C:\B\tempy\" and expect "C:\B\tempy\y.bac". If the unzip fails, nothing is
            // sent and nothing is reported.
            mFileInPhone = filePath as string;
            string filepath_dest = filePath as string;
            string phoneFileName = System.IO.Path.GetFileName(filepath_dest);
            string thePath = System.IO.Path.Combine(mRestoreCheckInfo.location.localDir + "temp" + System.IO.Path.GetFileNameWithoutExtension(phoneFileName) + "\\", phoneFileName);
            string errMsg = "";
            bool successFlg = CoreUtils.Common.ZipandUnZip.UnZipFile(mRestoreCheckInfo.location.localDir + mRestoreCheckInfo.location.fileName, null, mRestoreCheckInfo.location.localDir + "temp" + System.IO.Path.GetFileNameWithoutExtension(phoneFileName) + "\\", null, out errMsg);
            if (successFlg)
            {
                // When the expected name is not there, the first .bac in the temp folder is used.
                // After that the backup path and then the common file folder are tried with the
                // phone file name.
                if (!File.Exists(thePath))
                {
                    string[] files = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(thePath));
                    foreach (string s in files)
                    {
                        if (System.IO.Path.GetExtension(s).Equals(".bac"))
                        {
                            thePath = s;
                            break;
                        }
                    }
                    if (!File.Exists(thePath))
                    {
                        thePath = CommonUtil.GetBackupPath() + phoneFileName;
                    }
                    if (!File.Exists(thePath))
                    {
                        thePath = CommonUtil.GetCommonFileFolder() + phoneFileName;
                    }
                }
                // The restore info is replaced by one that carries only the location, so its items
                // are gone from here on. Setting the flag makes restore_finish delete this
                // extracted folder afterwards.
                mRestoreCheckInfo = new RestoreCheckInfo();
                mRestoreCheckInfo.location = new RestoreLocation();
                mRestoreCheckInfo.location.localDir = System.IO.Path.GetDirectoryName(thePath);
                backupAppDir = mRestoreCheckInfo.location.localDir;
                mIsExtractBackupAppDirTempDir = true;
                mRestoreCheckInfo.location.fileName = thePath;
                // A phone path under /sdcard/ is first checked against the free SD space. When the
                // archive is larger, restore_failed is reported and no transfer is queued, so the
                // restore never starts.
                if (filepath_dest.Contains("/sdcard/"))
                {
                    ViewUtils.UpdateSdCardInfo();
                    long remainSize = ViewUtils.GetSDCardAvaibableSize();

                    FileInfo fi = new FileInfo(thePath);
                    long fileSize = fi.Length;

                    if (remainSize < fileSize)
                    {
                        Json_OnData("restore_failed", 0, "SD卡中没有足够的空间安装应用程序");
                        return;
                    }

                    // The transfer is hidden from the task view. Its finish event,
                    // transfer_WriteFinishEvent, is what sends the start command to the phone.
                    var param = new FileTransferModels.FileTransferTask()
                    {
                        localPath = thePath,
                        destPath = filepath_dest,
                        fileName = phoneFileName,
                        fileSize = 0,
                        transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                        transType = FileTransferModels.FileTransferTask.Type.App,
                        isShowInTaskView = false,
                    };

                    FileTransfer.FileTransferTask transfer = new FileTransfer.FileTransferTask(param);
                    transfer.TaskFinishedEvent += transfer_WriteFinishEvent;
                    mTransfer = AutoStartTaskManager.GetInstance();
                    mTransfer.AddTask(transfer, true);
                }
                else
                {
                    // Same task as the SD-card branch, but sent to phone storage without a
                    // free-space check.
                    var param = new FileTransferModels.FileTransferTask()
                    {
                        localPath = thePath,
                        destPath = filepath_dest,
                        fileName = phoneFileName,
                        fileSize = 0,
                        transMode = FileTransferModels.FileTransferTask.Mode.SendtoPhone,
                        transType = FileTransferModels.FileTransferTask.Type.App,
                        isShowInTaskView = false,
                    };
                    FileTransfer.FileTransferTask transfer = new FileTransfer.FileTransferTask(param);
                    transfer.TaskFinishedEvent += transfer_WriteFinishEvent;
                    mTransfer = AutoStartTaskManager.GetInstance();
                    mTransfer.AddTask(transfer, true);
                }
            }
        }

		/// <summary>
		/// Saves the transferred file name so an unfinished restore can be recognised later. The
		/// prefix is "*&gt;" when the spec built by chagenewrap contains an app item and "&gt;"
		/// otherwise. Example: "/sdcard/y.bac" with apps is stored as "*&gt;y.bac". The device id
		/// is stored too, and then the phone is told to start the spec. This relies on mRestoreSpec
		/// having been built before the path request.
		/// </summary>
		private void transfer_WriteFinishEvent(object sender, CoreUtils.TaskMgr.TaskEventArgs ee)
        {
            bool isRestoreApps = false;
            foreach(BRSpecItem s in this.mRestoreSpec.ItemList)
            {
                if (s.Type.Equals(BRItemType.APP))
                {
                    isRestoreApps = true;
                    break;
                }
            }
            if (isRestoreApps)             
            {
                if (mFileInPhone != null && mFileInPhone != "")
                    UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, "*>" + System.IO.Path.GetFileName(mFileInPhone));      
            }
            else
            {
                if (mFileInPhone != null && mFileInPhone != "")
                    UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, ">" + System.IO.Path.GetFileName(mFileInPhone));
            }

            DeviceSystemInfo deviceInfo = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_Last_DeviceID,deviceInfo.idByMac);
            BrServiceClient.GetInstance().SendSpecCommand("pmp://br/startSpec", System.IO.Path.GetFileName(mFileInPhone), this.mRestoreSpec);
        }

		/// <summary>
		/// Each progress message also updates mIsPhoneRestoreRunning. The timeout handling uses
		/// that flag to decide whether a failure still needs reporting.
		/// </summary>
		private void onIntercomProgress(object data)
		{
			BRProgress pp = data as BRProgress;
			if(pp==null){
				return;
			}
			mIsPhoneRestoreRunning = pp.Status == BRProgress.Types.Status.RUNNING;
			switch(pp.Status){
				case BRProgress.Types.Status.RUNNING:
                    // One ProgressPara per message. When several items report RUNNING, the last
                    // one in ItemList decides what the page shows.
                    ProgressPara mp = new ProgressPara();
                    foreach (BRProgressItem i in pp.ItemList)
					{
						if (i.Status.Equals(BRProgressItem.Types.Status.RUNNING))
						{
							switch(i.Type)
							{
								case BRItemType.BOOKMARK:
									mp.module = BOOKMARK_MODULE;
									break;
								case BRItemType.CALLLOG:
									mp.module = CALLLOG_MODULE;
									break;
								case BRItemType.CONTACT:
                                    // Contacts are shown after groups as one combined count.
                                    // Example: mGroupCount 5, mContactCount 95 and FinishedCount
                                    // 40 give "45/100" and 45. The continue skips the per-item
                                    // formula below, which would overwrite this.
                                    mp.module = CONTACT_MODULE;
                                    mp.operation = (i.FinishedCount + mGroupCount) + "/" + (mContactCount + mGroupCount);
                                    mp.percentage = (mContactCount + mGroupCount) == 0 ? "100" : ((i.FinishedCount + mGroupCount) * 100 / (mContactCount + mGroupCount)).ToString();
                                    continue;
                                case BRItemType.SETTING:
                                    mp.module = SETTINGS_MODULE;
                                    break;
                                case BRItemType.SMS:
									mp.module = SMS_MODULE;
									break;
                                case BRItemType.CONTACTGROUP:
                                    mp.module = CONTACT_MODULE;
                                    // Group progress uses the same combined total. Example:
                                    // FinishedCount 3 with totals 5 and 95 gives "3/100" and 3.
                                    mp.operation = (i.FinishedCount) + "/" + (mContactCount + mGroupCount);
                                    mp.percentage = (mContactCount + mGroupCount) == 0 ? "100" : ((i.FinishedCount) * 100 / (mContactCount + mGroupCount)).ToString();
                                    continue;
							}
                            // Other types use their own counts, and a total of 0 shows 100.
                            // Example: 30 of 120 gives "30/120" and 25 by integer division.
                            mp.operation = i.FinishedCount.ToString() + "/" + i.AllCount.ToString();
                            mp.percentage = (i.AllCount == 0) ? "100" : ((i.FinishedCount * 100) / i.AllCount).ToString();
						}
					}
					var pps = JsonConvert.SerializeObject(mp);
                    Json_OnData("refresh_progress", 0, pps);

					break;
				// ERROR and STOPPED take the same path as FINISHED here. When the spec contained
				// apps, the first terminal status sends restore_app, the action
				// ResponseResultReturn maps to RestoreApp. The flag is cleared first, so the next
				// terminal status finishes normally.
				case BRProgress.Types.Status.ERROR:
				case BRProgress.Types.Status.STOPPED:
				case BRProgress.Types.Status.FINISHED:
                    if (mIsNeedRestoreApp)
                    {
                        mIsNeedRestoreApp = false;
                        Json_OnData("restore_app", 0, JsonConvert.SerializeObject(""));
                        return;
                    }
                    // Clears the saved last-restore file and device so nothing is offered for
                    // resume, then tells the page the restore finished.
                    NotifyMainForm(this, eventHandler, "hiderestoreinfo", null, null);
                    UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, "");
                    UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_Last_DeviceID, "");
                    UserSettings.Commit();
                    var result = JsonConvert.SerializeObject("");
                    Json_OnData("restore_finish", 0, result);
					break;
			}
		}

        #region 手机存储位置变化后刷新界面
        /// <summary>
        /// Builds &lt;common file folder&gt;\Backup\ and adds the separator only when the folder
        /// string lacks one. If that folder does not exist, the config's document backup folder is
        /// used and created when needed. Any exception, including one from an empty folder string,
        /// falls back to the Personal folder.
        /// </summary>
        private void GetBackupPath(object state)
        {
            try
            {
                String path = CommonUtil.GetCommonFileFolder();
                if (path[path.Length - 1] != '\\')
                {
                    path += @"\Backup\";
                }
                else
                {
                    path += @"Backup\";
                }
                if (string.IsNullOrEmpty(path))
                {
                    string conpanyFolderName = Config.GetApplicationName();
                    string tmpFolder = conpanyFolderName + @"\Backup\";
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), tmpFolder);
                }
                if (!System.IO.Directory.Exists(path))
                {
                    path = Config.GetDocumentBackupPath();
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }
                mLocalDir = path;
            }
            catch (Exception e)
            {
                LogEx.TRACE("[BackupRestore]", "mLocalDir don't existed! And couldn't created"+e.Message+e.StackTrace);
                mLocalDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Runs on a timer thread every 10 seconds. It compares the last percentage string recorded
        /// from refresh_progress with the value from the previous tick. When they are equal (also
        /// while both are still null), it calls CleanLogs.
        /// </summary>
        private void OnTimerFresh(object sender, ElapsedEventArgs e)
        {
            if (newProgressValue == oldProgressValue)
            {
                SystemAdapter.GetInstance().CleanLogs();
            }
            oldProgressValue = newProgressValue;
        }
        #endregion
        #region 普通恢复
        public override void SynchronizeData()
        {
        }
        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            // Loads <web path>\BackupRestore\restore.html into the browser.
            Uri uri = new Uri(Path.Combine(mWebpath, "BackupRestore\\restore.html"));
            mBrowser.Url = uri;
        }

        public override void Refresh()
        {
        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Clearing the delegate first leaves exactly one handler, whatever was attached
            // before.
            eventHandler = null;
            eventHandler += handler;
        }

        public override void RetrieveData()
        {
            // Rescans the backup folders and posts the list. Any exception is swallowed, so the
            // page keeps its old list.
            try
            {
                MobilePhoneFilePath();
            }
            catch (System.Exception) { }
        }


        #region JS_CALLBACK_FUNC
        /// <summary>
        /// 是否已处理到操作
        /// </summary>
        /// <param name="action"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ResultReturn(string action, string args)
        {
            // Returns true when the command is fully handled here, so ExecuteCmd stops.
            // do_restore, do_showrestorecheck and unknown commands return false, and ExecuteCmd
            // then sends them on.
            bool isBooleanReturn = true;
            switch (action)
            {
                case "do_selectrestorepath":
                    selectPortalPath(args);
                    break;
                case "do_restoreinitpage":
                    isCloudRestore = false;
                    MobilePhoneFilePath();
                    break;
                case "do_showrestorefile":
                    // isCloudRestore, set by do_initpageNet and cleared by do_restoreinitpage,
                    // decides whether args name a cloud entry in NetBackupMap or a local file.
                    if (isCloudRestore)
                    {
                        ScanLocalFileLogic(args);
                    }
                    else
                    {
                        GetRestoreItemFromSelectedFile(args);
                    }
                    break;
                case "do_initpageNet":
                    isCloudRestore = true;
                    PageNetWork(args);
                    break;
                case "do_restore":
                    #region 计时
                    // Timing starts when the user confirms. It stops at restore_finish or in
                    // either Json_OnError. Item counts that are not numbers are logged as -1.
                    mRestoreStopwatch = new Stopwatch();
                    mRestoreStopwatch.Start();
                    mPerformanceLog = new BackupRestorePerformanceLog(mRestoreStopwatch);
                    mPerformanceLog.type = OpreationType.Restore;
                    if (this.mRestoreCheckInfo != null && this.mRestoreCheckInfo.items != null)
                    {
                        foreach (RestoreSingleItemInBackupFile item in this.mRestoreCheckInfo.items)
                        {
                            int iNum = 0;
                            if (!Int32.TryParse(item.itemInfo, out iNum))
                            {
                                iNum = -1;
                            }
                            mPerformanceLog.items.Add(
                                new BackupRestorePerformanceLog.BackupRestoreItem()
                                {
                                    count = iNum,
                                    type = item.itemId
                                }
                            );
                        }
                    }
                    #endregion
                    isBooleanReturn = false;
                    BackupRestoreLog restoreLog = new BackupRestoreLog(BackupRestoreLog.Type.Restore);
                    DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new LogDataItem(restoreLog.GetClassName(), JsonConvert.SerializeObject(restoreLog)), false);
                    // isRestoreSetting comes from the preceding do_showrestorecheck, so a second
                    // usage-log entry is added only when settings were selected.
                    if (isRestoreSetting)
                    {
                        restoreLog = new BackupRestoreLog(BackupRestoreLog.Type.RestoreSetting);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new LogDataItem(restoreLog.GetClassName(), JsonConvert.SerializeObject(restoreLog)), false);
                    }
                    break;
                case "do_showrestorecheck":
                    #region

                    try
                    {
                        // The renames below change only mRestoreCheckInfo, which read_line matches
                        // lines against. ExecuteCmd parses args again and sends the page's own ids
                        // on.
                        isBooleanReturn = false;
                        isRestoreSetting = false;
                        mRestoreCheckInfo = JsonConvert.DeserializeObject<RestoreCheckInfo>(args);
                        // If the JSON is null, the lock throws on the null object and the catch
                        // logs it with isRestoreSetting false.
                        lock (mRestoreCheckInfo)
                        {
                            if (mRestoreCheckInfo != null && mRestoreCheckInfo.items != null)
                            {
                                foreach (RestoreSingleItemInBackupFile item in mRestoreCheckInfo.items)
                                {
                                    if (item != null)
                                    {
                                        switch (item.itemId)
                                        {
                                            case SETTINGS_MODULE:
                                                item.itemId = SETTINGS_MODULE_FILE;
                                                isRestoreSetting = true;
                                                break;
                                            case SMS_MODULE:
                                                item.itemId = SMS_MODULE_FILE;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        LogEx.WARN("[BackupRestore]", e.Message + e.StackTrace);
                        isRestoreSetting = false;
                    }

                    #endregion
                    break;
                case "do_select_restorefile":
                    do_select_restorefile();
                    break;
                default:
                    {
                        isBooleanReturn = false;
                        break;
                    }
            }
            return isBooleanReturn;
        }


        private void do_select_restorefile()
        {
            // Lets the user choose one .bak or .bac file anywhere on disk. Cancelling leaves
            // FileName empty, so the final else posts a serialized empty string.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "备份文件(*.bak, *.bac) | *.bak; *.bac";
            ofd.AddExtension = true;
            ofd.DefaultExt = ".bak";
            ofd.Title = "打开备份文件";
            ofd.Multiselect=false;
            ofd.ShowDialog();
            // A file chosen here is read where it lies, so restore_finish does not delete the
            // folder next to it.
            mIsExtractBackupAppDirTempDir = false;
            if(File.Exists(ofd.FileName))
            {
                RestoreSingleItem info = new RestoreSingleItem();
                if(Path.GetExtension(ofd.FileName) == ".bac")
                {
                    // GetBACFileInfo also posts refresh_restore_item itself, before the
                    // do_selectrestorefile below.
                    GetBACFileInfo(ofd.FileName, ref info);
                }
                else
                {
                CloudBackupInfo head=new CloudBackupInfo();
                    // An unreadable header is shown as an invalid entry with no items, and the
                    // method returns without posting do_selectrestorefile.
                    if(!ReadFileInfo(ofd.FileName, ref head))
                    {
                        info.title = new BackupFile();
                        info.title.isValid = false;
                        info.title.fileId = "1";
                        info.title.fileName = ofd.FileName;
                        info.items = new List<RestoreSingleItemInBackupFile>();
                        String jsonStr = JsonConvert.SerializeObject(info);
                        RefreshRestoreFrame("refresh_restore_item", jsonStr);
                        return;
                    }
                    info.title = new BackupFile();
                    info.title.fileId = "1";
                    info.title.fileName = ofd.FileName;
                    FileInfo file = new FileInfo(ofd.FileName);
                    string theVersion = "";
                    if(!string.IsNullOrEmpty(head.version))
                    {
                        theVersion = "Android:" + head.version;
                    }
                    info.title.fileVersion = theVersion;
                    info.title.fileDate=head.date;
                    if(file.Name != null)
                    {
                        String backupAppPath=null;
                        if(file.FullName!=null)
                        {
                            // The folder beside the backup, found by trimming the extension
                            // characters from the full name, may hold backed-up .apk files. Their
                            // sizes are added to the size shown.
                            backupAppPath = file.FullName.TrimEnd(file.Extension.ToCharArray());
                        }
                        if(backupAppPath != null && Directory.Exists(backupAppPath))
                        {
                            List<FileInfo> tmpBackupApps =null;
                            try
                            {
                                String[] files = new string[] { backupAppPath };
                                tmpBackupApps = LocalDiskConnectionHelper.GetLocalFileList(files,new string[]{".apk"});
                            }
                            catch(Exception e)
                           {
                                LogEx.TRACE("[BackupRestore]",e.Message+e.StackTrace);
                            }
                            long fileSize = file.Length;
                            if (tmpBackupApps != null)
                            {
                                foreach (FileInfo backupfile in tmpBackupApps)
                                {
                                    fileSize = fileSize + backupfile.Length;
                                }
                            }
                            info.title.fileSize =TypeConvert.SetBytesSizetoSizeString(fileSize);
                        }
                        else
                        {
                            info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(file.Length);
                        }
                    }
                    info.items=new List<RestoreSingleItemInBackupFile>();

                    // Only non-zero counts become items, in a fixed order. Int32.Parse throws on a
                    // count that is not numeric, and that exception leaves the method.
                    if(head.contactSize!=null && Int32.Parse(head.contactSize)!=0)
                    {
                        RestoreSingleItemInBackupFile item=new RestoreSingleItemInBackupFile();
                        item.itemId=CONTACT_MODULE;//联系人及分组
                        item.itemName=ResourcesRestore.Contact;
                        item.itemInfo=head.contactSize;
                        info.items.Add(item);
                    }
                    RestoreSingleItemInBackupFile temp;
                    if(head.messageSize!=null && Int32.Parse(head.messageSize)!=0)
                    {
                        temp=new RestoreSingleItemInBackupFile();
                        temp.itemId=SMS_MODULE;
                        temp.itemName = ResourcesRestore.SMS;
                        temp.itemInfo=head.messageSize;
                        info.items.Add(temp);
                    }
                    if(head.callLogSize!=null && Int32.Parse(head.callLogSize)!=0)
                    {
                        temp=new RestoreSingleItemInBackupFile();
                        temp.itemId=CALLLOG_MODULE;
                        temp.itemName = ResourcesRestore.CallLog;
                        temp.itemInfo = head.callLogSize;
                        info.items.Add(temp);
                    }
                    if(head.bookmarkSize!=null&&Int32.Parse(head.bookmarkSize)!=0)
                    {
                        temp=new RestoreSingleItemInBackupFile();
                        temp.itemId=BOOKMARK_MODULE;
                        temp.itemName = ResourcesRestore.Bookmark;
                        temp.itemInfo =head.bookmarkSize;
                        info.items.Add(temp);
                    }
                    if(head.settingSize!=null&&Int32.Parse(head.settingSize)!=0)
                    {
                        temp=new RestoreSingleItemInBackupFile();
                        temp.itemId=SETTINGS_MODULE;
                        temp.itemName = ResourcesRestore.Settings;
                        temp.itemInfo=head.settingSize;
                        info.items.Add(temp);
                    }
                    if (head.applicationSize != null && Int32.Parse(head.applicationSize) != 0)
                    {
                        temp = new RestoreSingleItemInBackupFile();
                        temp.itemId = APP_MODULE;
                        temp.itemName = ResourcesRestore.App;
                        temp.itemInfo = head.applicationSize;
                        info.items.Add(temp);
                    }
                }
                string infoJson = JsonConvert.SerializeObject(info);
                RefreshRestoreFrame("do_selectrestorefile", infoJson);
                return;

            }
            RefreshRestoreFrame("do_selectrestorefile", JsonConvert.SerializeObject(""));
        }

        /// <summary>
        /// 关闭readFile说对应的流
        /// </summary>
        /// <param name="args"></param>
        private void read_end(string args)
        {
            // Closes the stream opened by read_first_line or CloudFileDownloadFinish once the
            // adapter reports the end.
            backupfile.Close();
            backupfile = null;
        }


        /// <summary>
        /// 刷新恢复界面的恢复项目
        /// </summary>
        /// <param name="args"></param>
        private void read_line(string args)
        {
            // Reads on from the open stream and hands the adapter one line. That line either
            // matches a selected item, is a group line while contacts are selected, or fails to
            // parse, or it is null at end of file. Example: with contact and message selected, a
            // "calllog" line is logged with its index and skipped. With no selection info, every
            // line is skipped until the end.
            try
            {
                bool linever = false;
                string line = null;
                int index = 0;
                do
                {
                    try
                    {
                        index++;
                        line = backupfile.ReadLine();
                        if (line == null)
                        {
                            linever = true;
                            break;
                        }
                        BackupLineItem jo = JsonConvert.DeserializeObject<BackupLineItem>(line);
						if(mRestoreCheckInfo!=null && mRestoreCheckInfo.items!=null) {
							lock (mRestoreCheckInfo) {
								foreach (RestoreSingleItemInBackupFile item in this.mRestoreCheckInfo.items) {
									// Ids were renamed in do_showrestorecheck, so the page's sms
									// selection matches lines of type "message".
									if (item.itemId == jo.wdtype) {
										linever = true;//是有效行
									}
									else if(item.itemId == CONTACT_MODULE && jo.wdtype==GROUP_MODULE_FILE){
										linever = true;
									}
								}
							}
						}
                    }
                    catch (System.Exception e)
                    {
                        // A line that cannot be parsed ends the loop and is still forwarded, so
                        // the adapter sees it instead of this method skipping it.
                        linever = true;//是有效行
                        LogEx.TRACE("[BackupRestore]",e.Message+e.StackTrace);
                    }
                    if (!linever)
                    {
                        LogEx.TRACE("[BackupRestore]", "No need to resotre this line num:" + index);
                    }
                } while (!linever); //如果读到最后跳出循环
                if (linever)
                {
                    // At end of file, line is null and is forwarded as the argument.
                    bs_data.ExecuteJsonCmd("read_line", line, new JSONDataCallback(Json_OnData));
                }
                else
                {
                    LogEx.TRACE("[BackupRestore]", "No need to resotre this line:" + line);
                }
            }
            catch (System.Exception)
            {
                // Reached when no stream is open or reading fails. The message depends on the
                // mode, and the stream is closed afterwards.
                if (isCloudRestore)
                {
                    Json_OnError(ResourcesRestore.LoginError, true);
                }
                else
                {
                    Json_OnError(ResourcesRestore.ReadBackupFileError, true);
                }
                backupfile.Close();
                backupfile = null;
            }
        }

        public void CloudFileDownloadFinish(string path)
        {
            // OpenOrCreate turns a missing download into an empty file. The first line goes to the
            // adapter, and read_first_line then returns at once in cloud mode, so the stream is
            // not reopened.
            backupfile = new StreamReader(File.Open(path, System.IO.FileMode.OpenOrCreate));
            this.bs_data.ExecuteJsonCmd("read_first_line", backupfile.ReadLine(), new JSONDataCallback(Json_OnData));
        }

        public void CloudFileDownloadError()
        {
            Json_OnError(ResourcesRestore.RestoreError, true);
        }

        /// <summary>
        /// 读取Handset中备份的记录
        /// </summary>
        /// <param name="args"></param>
        private void read_first_line(string args)
        {
            // In cloud mode, CloudFileDownloadFinish has already opened the stream.
            if (isCloudRestore)
            {
                return;
            }
            // The adapter sends the path it wants. When that path is missing, the backup path and
            // then the common folder are tried with its name. Example: "D:\x\a.bak" becomes
            // "<folder>\a.bak", because GetBackupFileName keeps the leading backslash.
            BRPath rPath = JsonConvert.DeserializeObject<BRPath>(args);
            if (!File.Exists(rPath.path))
            {
                rPath.path = CommonUtil.GetBackupPath() + GetBackupFileName(rPath.path);
            }
            if (!File.Exists(rPath.path))
            {
                rPath.path = CommonUtil.GetCommonFileFolder() + GetBackupFileName(rPath.path);
            }
            try
            {
                backupfile = new StreamReader(File.Open(rPath.path, System.IO.FileMode.Open, FileAccess.Read));
                // Drops the four-character extension, so "C:\B\a.bak" gives "C:\B\a", the folder
                // RestoreApp scans for .apk files.
                backupAppDir = rPath.path.Substring(0, rPath.path.Length - 4);
                // This folder belongs to the user's backup, so restore_finish must not delete it.
                mIsExtractBackupAppDirTempDir = false;
            }
            catch (System.Exception)
            {
                Json_OnError(ResourcesRestore.ReadBackupFileFailed, true);
                return;
            }
            bs_data.ExecuteJsonCmd("read_first_line", backupfile.ReadLine(), new JSONDataCallback(Json_OnData));
        }

        private string GetBackupFileName(string rPath)
        {
            // Returns the tail from the last backslash, including that backslash. Example:
            // "C:\B\a.bak" gives "\a.bak", so callers can append it straight to a folder path.
            int i = 0;
            string backFileName = "";
            i = rPath.Length - 1;
            for (; i >= 0; i--)
            {
                if (rPath[i] == '\\')
                {
                    break;
                }
            }
            for (int j = i; j <= rPath.Length - 1; j++)
            {
                backFileName += rPath[j];
            }
            return backFileName;
        }

        private void readfromcloudend(string args)
        {
            // Ends a cloud read by closing the stream.
            backupfile.Close();
            backupfile = null;
        }

        private void readfromcloud(string args)
        {
            // Each readfromcloud request from the adapter takes exactly one more line. It is null
            // at end of file.
            bs_data.ExecuteJsonCmd("readfromcloud", backupfile.ReadLine(), new JSONDataCallback(Json_OnData));
        }

        private void PageNetWork(string args)
        {
            // The lock keeps two page calls from both starting the worker. A call that arrives
            // while it is busy is dropped.
            lock (mBgLoadNetWorker)
            {
                if (mBgLoadNetWorker.IsBusy)
                    return;

                StartBusy();
                mBgLoadNetWorker.RunWorkerAsync();
            }


        }

        private static void mBgLoadNetWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }


        private void mBgLoadNetWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // A null result shows the login prompt on the page and ends the busy state.
            if (e.Result == null)
            {
                CallJS("refresh_portal", new string[] { "restore_needLogin", null });
                StopBusy();
                return;
            }

            // Rebuilt on each load, keyed by backup id, so ScanLocalFileLogic can find the entry
            // the page selects. A repeated id makes Add throw.
            NetBackupMap = new Dictionary<string, CloudBackup>();
            RestoreInfo backupInfo = new RestoreInfo();
            backupInfo.infos = new List<BackupFile>();
            foreach (CloudBackup backup in (List<CloudBackup>)e.Result)
            {
                this.NetBackupMap.Add(backup.id, backup);
                BackupFile info = new BackupFile();

                info.fileId = backup.id;
                info.fileName = backup.slot.ToString();

                DateTime dateTime = TypeConvert.GetDatetimeUTC(backup.createTime);

                // Version and size are filled only when the stats carry a version. The slot number
                // is the displayed name.
                if (!String.IsNullOrEmpty(backup.stat.version))
                {
                    info.fileVersion = backup.stat.version;
                    info.fileSize = backup.size;
                }
                info.fileDate = FormatDate(dateTime);
                backupInfo.infos.Add(info);
            }
            String jsonStr = JsonConvert.SerializeObject(backupInfo);
            CallJS("refresh_portal", new string[] { "refresh_restore_info", jsonStr });
            StopBusy();
        }

        public static string FormatDate(DateTime theDate)
        {
            // Quoted literals keep the dashes and colons fixed whatever the culture's separators
            // are, and HH gives a 24-hour clock.
            string format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
           return  theDate.ToString(format);
        }


        /// <summary>
        /// 命令：发送选择的文件
        /// 作用：从前台解析json数据
        /// </summary>
        /// <param name="args">json，内容是文件的路径及名称</param>
        private void GetRestoreItemFromSelectedFile(string args)
        {
            // The counts are reset so a file without contact or group data leaves zeros behind for
            // progress and the spec.
            mContactCount = 0;
            mGroupCount = 0;
            RestoreSingleItem info = new RestoreSingleItem();
            RestoreLocation objrstList_restore = JsonConvert.DeserializeObject<RestoreLocation>(args);
            string tmpBakName = objrstList_restore.GetFullPath();
            try
            {
                // Tries fileName as a complete path, then location's full path, then the backup
                // path and the common folder with that name. The catch repeats the last two
                // fallbacks if a check throws.
                if(File.Exists(objrstList_restore.fileName)){
                    tmpBakName=objrstList_restore.fileName;
                }else{
                    if(!File.Exists(tmpBakName))
                    {
                        tmpBakName = CommonUtil.GetBackupPath() + GetBackupFileName(tmpBakName);
                    }
                    if(!File.Exists(tmpBakName))
                    {
                        tmpBakName = CommonUtil.GetCommonFileFolder() + GetBackupFileName(tmpBakName);
                    }
                }
            }
            catch (System.Exception)
            {
                if(!File.Exists(tmpBakName))
                {
                    tmpBakName = CommonUtil.GetBackupPath() + GetBackupFileName(tmpBakName);
                }
                if(!File.Exists(tmpBakName))
                {
                    tmpBakName = CommonUtil.GetCommonFileFolder() + GetBackupFileName(tmpBakName);
                }
            }
            CloudBackupInfo head=new CloudBackupInfo();

            // A .bac gets its summary from its packed properties and skips the JSON header read.
            if(Path.GetExtension(tmpBakName)==".bac")
            {
                GetBACFileInfo(tmpBakName, ref info);
                string jsonStr = JsonConvert.SerializeObject(info);
                RefreshRestoreFrame("refresh_restore_item", jsonStr);
                return;
            }
            else if(!ReadFileInfo(tmpBakName, ref head))
            {
                info.title = new BackupFile();
                info.title.isValid = false;
                info.title.fileId = "1";
                info.title.fileName = objrstList_restore.fileName;
                info.items = new List<RestoreSingleItemInBackupFile>();
                String jsonStr = JsonConvert.SerializeObject(info);
                RefreshRestoreFrame("refresh_restore_item", jsonStr);
                return;
            }
            info.title = new BackupFile();
            info.title.fileId = "1";
            info.title.fileName = objrstList_restore.fileName;
            FileInfo file = new FileInfo(tmpBakName);
            string fileVersion = "";
            if(!string.IsNullOrEmpty(head.version))
            {
                fileVersion = "Android:" + head.version;
            }
            info.title.fileVersion = fileVersion;
            info.title.fileDate = head.date;
            if(file.Name != null)
            {
                string backupAppPath = null;
                if(file.FullName != null)
                {
                    backupAppPath = file.FullName.TrimEnd(file.Extension.ToCharArray());
                }
                if(backupAppPath != null && Directory.Exists(backupAppPath))
                {
                    List<FileInfo> tmpBackupApps = null;
                    try
                    {
                        String[] folders = new string[]{ backupAppPath };
                        tmpBackupApps = LocalDiskConnectionHelper.GetLocalFileList(folders,new string[]{".apk"});
                    }
                    catch(Exception e)
                    {
                        LogEx.TRACE("[BackupRestore]",e.Message+e.StackTrace);
                    }
                    long fileSize = file.Length;
                    if(tmpBackupApps != null)
                    {
                        foreach(FileInfo backupfile in tmpBackupApps)
                        {
                            fileSize = fileSize + backupfile.Length;
                        }
                    }
                    info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(fileSize);
                }
                else
                {
                    info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(file.Length);
                }
            }
            info.items = new List<RestoreSingleItemInBackupFile>();
            // Group count is stored for progress, the spec and the confirm rows, but is not listed
            // as its own item. Example: groupSize "5" and contactSize "95" give one contact item
            // "95", with mGroupCount 5 and mContactCount 95.
            if(head.groupSize!=null && Int32.Parse(head.groupSize)!=0)
            {
                Int32.TryParse(head.groupSize,out mGroupCount);
            }
            if(head.contactSize!=null && Int32.Parse(head.contactSize)!=0)
            {
                RestoreSingleItemInBackupFile item=new RestoreSingleItemInBackupFile();
                item.itemId=CONTACT_MODULE;
                item.itemName=ResourcesRestore.Contact;
                item.itemInfo=head.contactSize;
                Int32.TryParse(head.contactSize,out mContactCount);
                info.items.Add(item);
            }
            RestoreSingleItemInBackupFile temp;
            if(head.messageSize!=null && Int32.Parse(head.messageSize)!=0)
            {
                temp=new RestoreSingleItemInBackupFile();
                temp.itemId=SMS_MODULE;
                temp.itemName=ResourcesRestore.SMS;
                temp.itemInfo=head.messageSize;
                info.items.Add(temp);
            }
            if(head.callLogSize!=null && Int32.Parse(head.callLogSize)!=0)
            {
                temp=new RestoreSingleItemInBackupFile();
                temp.itemId=CALLLOG_MODULE;
                temp.itemName=ResourcesRestore.CallLog;
                temp.itemInfo=head.callLogSize;
                info.items.Add(temp);
            }
            if(head.bookmarkSize!=null&&Int32.Parse(head.bookmarkSize)!=0)
            {
                temp=new RestoreSingleItemInBackupFile();
                temp.itemId=BOOKMARK_MODULE;
                temp.itemName=ResourcesRestore.Bookmark;
                temp.itemInfo=head.bookmarkSize;
                info.items.Add(temp);
            }
            if(head.settingSize!=null&&Int32.Parse(head.settingSize)!=0)
            {
                temp=new RestoreSingleItemInBackupFile();
                temp.itemId=SETTINGS_MODULE;
                temp.itemName=ResourcesRestore.Settings;
                temp.itemInfo=head.settingSize;
                info.items.Add(temp);
            }
            if(head.applicationSize!=null && Int32.Parse(head.applicationSize)!=0)
            {
                temp=new RestoreSingleItemInBackupFile();
                temp.itemId=APP_MODULE;
                temp.itemName=ResourcesRestore.App;
                temp.itemInfo=head.applicationSize;
                info.items.Add(temp);
            }
            {
                string jsonStr = JsonConvert.SerializeObject(info);
                RefreshRestoreFrame("refresh_restore_item", jsonStr);
            }
        }
        #endregion
        #endregion

        #region Json CallBack Func
        private void Json_OnData(string action, int error, string arg)
        {
            if (eventHandler != null)
            {
                // For confirmation, the contact and group rows are replaced by one combined row at
                // the top. Its addInfo is mGroupCount+mContactCount and its delInfo is the sum of
                // their delInfo. Example: counts 95 and 5 with delInfo "30" and "2" give add "100"
                // and del "32". Unnamed rows are dropped, and the app row's delInfo becomes "0".
                // If the JSON fails to parse, arg is passed on unchanged.
                if ("refresh_restore_confirm" == action)
                {
                    List<RestoreConfirmItem> confirmItems = null;
                    try
                    {
                        confirmItems = JsonConvert.DeserializeObject<List<RestoreConfirmItem>>(arg);
                    }
                    catch (System.Exception)
                    {
                    }
                    if (confirmItems != null)
                    {
                        int wd_contactcount=0,wd_contactgroupcount = 0;
						bool contact_flag=false;
                        /*遍历列表，分离出联系人恢复信息*/
                        List<RestoreConfirmItem> tmpRemove = new List<RestoreConfirmItem>();
                        foreach (RestoreConfirmItem it in confirmItems)
                        {
                            if (ResourcesRestore.Contact == it.name)
                            {
                                #region 联系人数据
                                tmpRemove.Add(it);
                                Int32.TryParse(it.delInfo,out wd_contactcount);
								contact_flag=true;
                                #endregion
                            }
                            else if (ResourcesRestore.ContactGroup == it.name)
                            {
                                #region 联系人分组数据
                                tmpRemove.Add(it);
                                Int32.TryParse(it.delInfo, out wd_contactgroupcount);
								contact_flag=true;
                                #endregion
                            }
                            else if (it.name == null)
                            {
                                tmpRemove.Add(it);
                            }
                            else if (ResourcesRestore.App == it.name)
                            {
                                it.delInfo = "0";
                            }
                        }
                        foreach(RestoreConfirmItem pi in tmpRemove)
                        {
                            confirmItems.Remove(pi);
                        }
                        // The combined row is added only when the file had contacts or groups and
                        // the adapter returned at least one of the two rows.
                        if(mGroupCount+mContactCount>0)
                        {
							if(contact_flag){
                        		confirmItems.Insert(0,new RestoreConfirmItem(){ addInfo=(mGroupCount+mContactCount).ToString(),delInfo=(wd_contactcount+wd_contactgroupcount).ToString(),name="联系人及分组"});
							}
                        }
                        arg = JsonConvert.SerializeObject(confirmItems);
                    }
                }

                CallbackMessageEventArgs ev = new CallbackMessageEventArgs(this);
                ev.Operation = action;
                // Error 0 is sent as a null ErrCode, and any other value as its decimal text.
                ev.ErrCode = (error == 0) ? null : error.ToString();
                ev.Arg = arg;
                eventHandler(ev);
            }
            else
            {
                LogEx.WARN("[BackupRestore]", "JSONCallback get a null eventHandler");
            }
        }

        #region Json_Response

        /// <summary>
        /// Handles a callback message. Progress percentages are recorded for the timer check, and
        /// restore_finish runs cleanup. ResponseResultReturn then decides whether the action stays
        /// internal. Actions it does not consume end the busy state, except progress and
        /// do_nothing, and are passed to the page.
        /// </summary>
        public void Json_OnData(CallbackMessageEventArgs e)
        {
            string action = e.Operation;
            if (e.Operation == "updatedownloading")
            {
                UpdateDownloading(e.Arg);
                return;
            }
            if (action == "refresh_progress")
            {
                if (e.Arg != null)
                {
                    try
                    {
                        ProgressPara progeParam=JsonConvert.DeserializeObject<ProgressPara>(e.Arg);
                        if (progeParam != null)
                        {
                            newProgressValue = progeParam.percentage;
                        }
                    }
                    catch (Exception aExcep)
                    {
                        LogEx.TRACE("[BackupRestore]", aExcep.Message + aExcep.StackTrace);
                    }
                }
            }

            if (action == "restore_finish")
            {
                bool isSucceed = false;

                if (!isSucceed)
                {
                    // Deletes only a folder that OnFilePath extracted. Folders of files read in
                    // place keep the flag false.
                    if (this.mIsExtractBackupAppDirTempDir && !string.IsNullOrEmpty(backupAppDir))
                    {
                        isSucceed = FileUtil.SafeDirectoryDelete(backupAppDir);
                    }
                }
                // Asks the service to remove the archive sent to the phone, then forgets its path.
                if (!string.IsNullOrEmpty(this.mFileInPhone))
                {
                    BrServiceClient.GetInstance().DeleteEBookItem(this.mFileInPhone);
                }
                mFileInPhone = "";
            }

            if (action != null && e.Arg != null)
            {
                if (!ResponseResultReturn(action, e.Arg))
                {
                    if (!(action.Equals("refresh_progress") || action.Equals("do_nothing")))
                    {
                        StopBusy();
                    }
                    RefreshRestoreFrame(action, e.Arg);
                }
            }
            else
            {
                CoreUtils.Common.LogEx.WARN("[BackupRestore]", "JsonOnData Failed as json object is null " + action);
            }
        }

        private bool ResponseResultReturn(string action, string args)
        {
            // Returns true for the file-reading steps, app restore and do_nothing, which stay in
            // this class. restore_finish and unknown actions return false, so Json_OnData forwards
            // them to the page.
            bool isBooleanReturn = true;
            switch (action)
            {
                case "read_first_line":
                    read_first_line(args);
                    break;
                case "read_line":
                    read_line(args);
                    break;
                case "read_end":
                    read_end(args);
                    break;
                case "readfromcloud":
                    readfromcloud(args);
                    break;
                case "readfromcloudend":
                    readfromcloudend(args);
                    break;
                case "updatedownloading":
                    UpdateDownloading(args);
                    break;
                case "restore_app":
                    RestoreApp(args);
                    break;
                case "restore_finish":
                    #region 计时
                    // Performance data is logged unless the device is recorded as "other". The
                    // stopwatch is then stopped.
                    if (this.mPerformanceLog != null && mPerformanceLog.device != "other")
                    {
                        this.mPerformanceLog.RefreshTimeConsume(this.mRestoreStopwatch);
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false, DALMEVIA.PCSuit.UserActionLog.LogType.ActionLogType.Object);
                    }
                    if (this.mRestoreStopwatch != null && this.mRestoreStopwatch.IsRunning)
                    {
                        this.mRestoreStopwatch.Stop();
                    }
                    #endregion
                    isBooleanReturn = false;
                    break;
                case "do_nothing":
                    break;
                default:
                    {
                        isBooleanReturn = false;
                        break;
                    }
            }
            return isBooleanReturn;
        }

        private void RestoreApp(string arg)
        {
            // Runs bg_DoWork on a worker thread. The argument carries backupAppDir as it is at
            // this moment.
            BackgroundWorker bg = new BackgroundWorker();

            bg.DoWork += new DoWorkEventHandler(bg_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_RunWorkerCompleted);
            bg.RunWorkerAsync(new RestoreCallObj()
            {
                view = this,
                theBackupAppDir = this.backupAppDir
            });
        }

        private static void bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Counts the top-level files ending in ".apk" (case-sensitive). It fails when the folder
        /// is missing or has none. A Wi-Fi device in mass-storage state fails with the SD-needed
        /// message. Otherwise the byte counters are reset and one install is queued per .apk, with
        /// sizes summed into mAppSize. mAppInProgress is set to the count before any install, so
        /// OnComplete_Event can count down to zero.
        /// </summary>
        private void bg_DoWork(object sender, DoWorkEventArgs e)
        {
            RestoreCallObj cObj = (RestoreCallObj)e.Argument;
            mRestoreCallObj = cObj;
            LogEx.TRACE("[BackupRestore]","restore app");
            if (!System.IO.Directory.Exists(cObj.theBackupAppDir))
            {
                WebView.NotifyMainForm(this, eventHandler, "restore_failed", Resources.Restore_Apps_NotExisted, null);
                LogEx.TRACE("[BackupRestore]","BackupApp: 0");
                return;
            }
            String[] tmpFi = System.IO.Directory.GetFiles(cObj.theBackupAppDir);
            int appCount = 0;
            if(tmpFi!=null){
                foreach(String a in tmpFi){
                    if(a!=null && a.EndsWith(".apk"))
                    {
                        appCount++;
                    }
                }
            }
            if(appCount==0)
            {
                WebView.NotifyMainForm(this, eventHandler, "restore_failed", Resources.Restore_Apps_NotExisted, null);
                // With (0,0), UpdateInstall shows "0/0" at 100.
                cObj.view.UpdateInstall(0,0);
                LogEx.TRACE("[BackupRestore]","BackupApp: 0");
                return;
            }
            String[] apps = new String[appCount];
            int apkC = 0;
            mAppInProgress = appCount;
            foreach(String a in tmpFi){
                if(a!=null && a.EndsWith(".apk") && apkC<apps.Length)
                {
                    apps[apkC++] = a;
                }
            }
            if(ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice is WifiDevice && CacheMultiDeviceStatus.GetInstance().GetConnectedStatus()==DeviceConnectionStatus.MassStorage)
            {
                WebView.NotifyMainForm(this, eventHandler, "restore_failed", ResourcesRestore.Error_SDNeeded, null);
                return;
            }
            mAppSize = 0;
            mOldTransferedByte = 0;
            mFinishedByte = 0;
            for(int i=0;i<apps.Length ;i++)
            {
                var fileInfo = new FileInfo(apps[i]);
                mAppSize += fileInfo.Length;
                mProvider.InstallApkFile(apps[i],true,false, -1,true,false);
                LogEx.TRACE("[BackupRestore]","BackupApp: "+apps[i]);
            }
        }

        /// <summary>
        /// Each install result lowers mAppInProgress. The last one finishes the restore or reports
        /// the most recent error. Example: three apps with the second failing give counts 2, 1, 0
        /// and then restore_failed with that error. A message containing the phone-memory-full text
        /// stops the remaining installs and reports at once, without counting down. mIsSuccess is
        /// set back to true on both failure routes, ready for the next run.
        /// </summary>
        private void OnComplete_Event(object sender, TransferResultEventArgs e)
        {
            if (e.isSuccess)
            {
                CoreUtils.Common.LogEx.TRACE("[BackupRestore]", "Progress updated ");
            }
            else
            {
                mIsSuccess = false;
                mErrStr = e.errorString;
                if (e.errorString != null && e.errorString.Contains("手机内存不足"))
                {
                    mProvider.StopInstallTasks();
                    mIsSuccess = true;
                    this.Json_OnData("restore_failed", 0, mErrStr);
                    return;
                }
            }
            // Zeroed because the next file's progress starts again from 0 bytes.
            mOldTransferedByte = 0;
            mAppInProgress--;
            if (mAppInProgress == 0)
            {
                if (mIsSuccess)
                {
                    g_obj_restore_finish(null, null);
                }
                else
                {
                    mIsSuccess = true;
                    this.Json_OnData("restore_failed", 0, mErrStr);
                }
            }
        }

        private void g_obj_restore_finish(object sender, EventArgs e)
        {
            // Same cleanup as the phone's terminal status. It also sends a final 100 percent app
            // progress and removes the archive from the phone.
            NotifyMainForm(this, eventHandler, "hiderestoreinfo", null, null);
            UserSettings.SetKeyValue(UserSettings.Type.Last_Backup_Restore_File_Name, "");
            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_Last_DeviceID, "");
            UserSettings.Commit();
            ProgressPara mp = new ProgressPara();
            mp.module = "app";
            mp.operation = "100%";
            mp.percentage = "100";
            BrServiceClient.GetInstance().DeleteEBookItem(this.mFileInPhone);
            mFileInPhone = "";
            var mpp = JsonConvert.SerializeObject(mp);
            Json_OnData("refresh_progress", 0, mpp);
            var result = JsonConvert.SerializeObject("");
            Json_OnData("restore_finish", 0, result);
        }

        private void OnProgressUpdate_Event(object sender, TransferProgressEventArgs e)
        {
            // No total yet, so the percentage is skipped rather than dividing by zero.
            if (mAppSize == 0)
            {
                return;
            }
            // transferedbytes is cumulative per file, so only the increase is added. Example:
            // mAppSize 1000, with events of 200 and then 500 for the first file, gives 500
            // finished and 50%.
            mFinishedByte += e.transferedbytes - mOldTransferedByte;
            mOldTransferedByte = e.transferedbytes;
            ProgressPara mp = new ProgressPara();
            mp.module = "app";
            int progress = (int)(mFinishedByte * 100 / mAppSize);
            // Values above 100 are held at 99, so 100 appears only through g_obj_restore_finish.
            if(progress>100){
                progress=99;
            }
            mp.operation = progress.ToString()+"%";
            mp.percentage = progress.ToString();
            var mpp = JsonConvert.SerializeObject(mp);
            Json_OnData("refresh_progress", 0, mpp);
        }

        private void UpdateDownloading(string arg)
        {
            // Download progress reaches the page as an ordinary progress update.
            RefreshRestoreFrame("refresh_progress", arg);
        }

        public void Json_OnError(CallbackMessageEventArgs e)
        {
            #region 计时
            // Stops timing, closes any open backup stream and shows the generic failure text. The
            // argument's text is only logged.
            if (this.mRestoreStopwatch != null && this.mRestoreStopwatch.IsRunning)
            {
                this.mRestoreStopwatch.Stop();
            }

            #endregion
            if (backupfile != null)
            {
                backupfile.Close();
                backupfile = null;
            }
            StopBusy();
            if (e != null)
            {
                LogEx.ERROR("[BackupRestore]", e.Arg);
            }
             
            RefreshRestoreFrame("restore_failed", ResourcesRestore.Restore_Failed);
        }
        public void Json_OnError(String errMsg, bool isError)
        {
            #region 计时
            // Shows the given message itself. Unlike the other overload, it leaves an open stream
            // alone.
            if(this.mRestoreStopwatch!=null && this.mRestoreStopwatch.IsRunning)
            {
                this.mRestoreStopwatch.Stop();
            }
            #endregion
            StopBusy();
            LogEx.ERROR("[BackupRestore]",errMsg);
            RefreshRestoreFrame("restore_failed", errMsg);
        }

        public void ExecuteCmd(String id, String args)
        {
            // Entry point for page commands. Commands not consumed by ResultReturn set the busy
            // state and go on to the adapter or the phone service.
            if (ResultReturn(id, args))
                return;

            StartBusy();

            bool isSendIntercom = false;
            if (id == "do_showrestorecheck" || id == "do_restore")
            {
                RestoreCheckInfo _RestoreInfo = JsonConvert.DeserializeObject<RestoreCheckInfo>(args);
                if ("do_showrestorecheck" == id && _RestoreInfo != null && _RestoreInfo.items != null)
                {
                    // When contacts are selected and no group item is present, a contactgroup item
                    // carrying mGroupCount is put first. Example: [contact, sms] becomes
                    // [contactgroup "5", contact, sms]. An existing contactgroup entry stops the
                    // scan and prevents the insert.
                    bool isAddContactGroupFlg = false;
                    foreach(RestoreSingleItemInBackupFile fi in _RestoreInfo.items)
                    {
                        if (CONTACT_MODULE == fi.itemId)
                        {
                            isAddContactGroupFlg = true;
                        }
                        else if (CONTACTGROUP_MODULE == fi.itemId)
                        {
                            isAddContactGroupFlg = false;
                            break;
                        }

                    }
                    if(isAddContactGroupFlg){
                    _RestoreInfo.items.Insert(0, new RestoreSingleItemInBackupFile()
                    {
                        itemId = CONTACTGROUP_MODULE,
                            itemInfo = mGroupCount.ToString()
                            , itemName = ResourcesRestore.ContactGroup
                    }
                    );}
                }
                // Splits an existing full path into folder and name, so the extension check and
                // OnFilePath work on the name alone.
                this.processPath(ref _RestoreInfo);
                if (Path.GetExtension(_RestoreInfo.location.fileName) == ".bak")
                {
                    isSendIntercom = true;
                }
                args = JsonConvert.SerializeObject(_RestoreInfo);
            }

			// .bak restores and every confirmation step go to the adapter. A .bac do_restore
			// stores the selection, builds the spec and asks the phone for a file path. The reply
			// continues in OnFilePath.
			if(isSendIntercom || "do_showrestorecheck".Equals(id)){
                bs_data.ExecuteJsonCmd(id, args, new JSONDataCallback(Json_OnData));
			}else{
                RestoreCheckInfo re = JsonConvert.DeserializeObject<RestoreCheckInfo>(args);
				this.mRestoreCheckInfo= re;
				this.chagenewrap(re);
                BrServiceClient.GetInstance().SendFileCommand("pmp://br/getBackupFilePath", System.IO.Path.GetFileName(re.location.fileName));
			}
        }

		void chagenewrap(RestoreCheckInfo restoreinfo)
		{
			// Builds one spec item per selected item, with its count parsed from itemInfo
			// (Int32.Parse throws if it is not numeric). A contact item becomes two spec items,
			// CONTACTGROUP with mGroupCount and CONTACT with mContactCount. Example: itemInfo
			// "100" with counts 5 and 95 gives CONTACTGROUP 5 and CONTACT 95. An app item sets
			// mIsNeedRestoreApp. An unknown id keeps its count but gets no type.
			BRSpec.Builder specBuilder=new BRSpec.Builder();
			BRSpecItem.Builder sp;
			foreach (RestoreSingleItemInBackupFile rt in restoreinfo.items)
			{
				sp=new BRSpecItem.Builder();
				sp.SetCount(Int32.Parse(rt.itemInfo));
				switch (rt.itemId)
				{
					case CONTACT_MODULE:
						sp = new BRSpecItem.Builder();
						sp.SetType(BRItemType.CONTACTGROUP);
						sp.SetCount(mGroupCount);
						specBuilder.AddItem(sp.Build());
						sp = new BRSpecItem.Builder();
						sp.SetType(BRItemType.CONTACT);
						sp.SetCount(mContactCount);
						break;
					case CALLLOG_MODULE:
						sp.SetType(BRItemType.CALLLOG);
						break;
                    case APP_MODULE:
                        mIsNeedRestoreApp = true;
						sp.SetType(BRItemType.APP);
						break;
					case SMS_MODULE:
						sp.SetType(BRItemType.SMS);
						break;
					case SETTINGS_MODULE:
						sp.SetType(BRItemType.SETTING);
						break;
					case BOOKMARK_MODULE:
						sp.SetType(BRItemType.BOOKMARK);
						break;
					case CONTACTGROUP_MODULE:
						sp.SetType(BRItemType.CONTACTGROUP);
						break;
					default:
						break;
				}
				specBuilder.AddItem(sp.Build());
			}
			specBuilder.SetType(BRServiceType.RESTORE);
			mRestoreSpec=specBuilder.Build();
		}

		void processPath(ref RestoreCheckInfo restoreinfo)
		{
			// Nothing changes when fileName is not an existing path, for example when it is
			// already a bare name.
			if(File.Exists(restoreinfo.location.fileName))
			{
				string filename = "";
				string dirname = "";
				if(GetDirname(ref filename, ref dirname ,restoreinfo.location.fileName)){
					restoreinfo.location.fileName=filename;
					restoreinfo.location.localDir=dirname;
				}
			}
		}

		/// <summary>
		/// Splits a path at its last backslash (or the system's separator, as a file dialog gives it);
		/// the directory part keeps the trailing separator. Example: "C:\b\x.bak" gives "C:\b\" and "x.bak".
		/// </summary>
		bool GetDirname(ref string fileName,ref string dirName,string fullPath)
		{
			int position=fullPath.Length-1;
			bool found=false;
			for(;position>=0;position--)
			{
				if(fullPath[position]=='\\' || fullPath[position]==System.IO.Path.DirectorySeparatorChar)
				{
					break;
				}
			}
			// With no separator the position is -1, so dirName stays empty, fileName becomes the
			// whole path and the result is true. A separator at index 0 returns false.
			if(position!=0)
			{
				found=true;
				for(int i=0;i<=position;i++)
				{
					dirName+=fullPath[i];
				}
				for(int j=position+1;j<fullPath.Length;j++)
				{
					fileName=fileName+fullPath[j];
				}
			}
			return found;
		}

        private void RefreshRestoreFrame(string action, string arg)
        {
            // Every update to the page goes through refresh_portal, with the action and its JSON
            // as the two arguments.
            CallJS("refresh_portal", new[] { action, arg });
        }
        #region pmp interface
        /// <summary>
        /// 安装应用到手机进度条
        /// </summary>
        /// <param name="success_count">应用传输成功数</param>
        /// <param name="fail_count">应用传输失败数</param>
        private void UpdateInstall(int success_count, int fail_count)
        {
            
            // Shows success_count over fail_count. A fail_count of 0, as in bg_DoWork's (0,0),
            // gives 100.
            LogEx.TRACE("[BackupRestore]", "Progress updated"+success_count+" "+fail_count);
            ProgressPara mp = new ProgressPara();
            mp.module = "app";
            mp.operation = success_count.ToString() + "/" + fail_count.ToString();
            mp.percentage = fail_count == 0 ? "100" : (success_count * 100 / fail_count).ToString();

            var mpp = JsonConvert.SerializeObject(mp);
            Json_OnData("refresh_progress", 0, mpp);
        }
        #endregion
        #endregion Json_Response

        #region normal backup/restore logical

        #region

        /// <summary>
        /// The cloud backup last opened by ScanLocalFileLogic.
        /// </summary>
        private CloudBackup selectBackup = null;

        private void ScanLocalFileLogic(string args)
        {
            // Looks up the cloud entry the page selected. An unknown id throws
            // KeyNotFoundException. Counts are parsed with Int32.Parse, and only non-zero ones
            // become items. Cloud entries never list an app item.
            RestoreSingleItem info = new RestoreSingleItem();
            RestoreLocation Obj = JsonConvert.DeserializeObject<RestoreLocation>(args);
            CloudBackup backup = selectBackup = NetBackupMap[Obj.fileID];
            info.title = new BackupFile();
            DateTime tmpTime = TypeConvert.GetDatetimeUTC(backup.createTime);
            string fileVersion = "";
            if (!String.IsNullOrEmpty(backup.stat.version))
            {
                fileVersion = "Android:" + backup.stat.version;
            }
            if (!String.IsNullOrEmpty(backup.size))
                info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(backup.size));
            info.title.fileVersion = fileVersion;
            info.title.fileDate = FormatDate(tmpTime);
            info.title.fileId = backup.id;
            info.title.fileName = backup.slot.ToString();

            info.items = new List<RestoreSingleItemInBackupFile>();
            if (Int32.Parse(backup.stat.contactSize) != 0)
            {
                RestoreSingleItemInBackupFile ss = new RestoreSingleItemInBackupFile();
                ss.itemId = CONTACT_MODULE;
                ss.itemName = ResourcesRestore.Contact;
                ss.itemInfo = backup.stat.contactSize;
                info.items.Add(ss);
            }
            if (Int32.Parse(backup.stat.messageSize) != 0)
            {
                RestoreSingleItemInBackupFile ss = new RestoreSingleItemInBackupFile();
                ss.itemId = SMS_MODULE;
                ss.itemName = ResourcesRestore.SMS;
                ss.itemInfo = backup.stat.messageSize;
                info.items.Add(ss);
            }
            if (Int32.Parse(backup.stat.callLogSize) != 0)
            {
                RestoreSingleItemInBackupFile ss = new RestoreSingleItemInBackupFile();
                ss.itemId = CALLLOG_MODULE;
                ss.itemName = ResourcesRestore.CallLog;
                ss.itemInfo = backup.stat.callLogSize;
                info.items.Add(ss);
            }
            if (Int32.Parse(backup.stat.bookmarkSize) != 0)
            {
                RestoreSingleItemInBackupFile ss = new RestoreSingleItemInBackupFile();
                ss.itemId = BOOKMARK_MODULE;
                ss.itemName = ResourcesRestore.Bookmark;
                ss.itemInfo = backup.stat.bookmarkSize;
                info.items.Add(ss);
            }
            if (Int32.Parse(backup.stat.settingSize) != 0)
            {
                RestoreSingleItemInBackupFile ss = new RestoreSingleItemInBackupFile();
                ss.itemId = SETTINGS_MODULE;
                ss.itemName = ResourcesRestore.Settings;
                ss.itemInfo = backup.stat.settingSize;
                info.items.Add(ss);
            }
            string jsonStr = JsonConvert.SerializeObject(info);
            RefreshRestoreFrame("refresh_restore_item", jsonStr);
        }

        private bool ReadFileInfo(string path, ref CloudBackupInfo head)
        {
            // The first line is a JSON header. It counts as valid only when both contactSize and
            // settingSize are present. A missing file, an empty file or a header that fails to
            // parse returns false.
            if (!File.Exists(path))
            {
                return false;
            }
            using (StreamReader reader = new StreamReader(path))
            {
                if (reader.Peek() <= 0)
                {
                    return false;
                }
                string firstLine = reader.ReadLine();
                try
                {
                    head = JsonConvert.DeserializeObject<CloudBackupInfo>(firstLine);
                    return head.contactSize != null && head.settingSize != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private void selectPortalPath(string args)
        {
            // Opens the folder picker at the current backup folder. The choice arrives in
            // OnPortalPathSelected.
            FENVILIADialog.SelectFolder(mLocalDir, null, new SelectFolderCallback(OnPortalPathSelected));
        }

        private void OnPortalPathSelected(bool isSelected, string folder, object state)
        {
            if (isSelected)
            {
                // A null folder keeps the old one. The choice is saved and the list is rescanned
                // at once.
                mLocalDir = folder ?? mLocalDir;
                UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_BackupPath, mLocalDir);
                MobilePhoneFilePath();
            }
            else
            {
                MessageBox.Show(Resources.Error_Select_Folder);
            }
        }

        private void MobilePhoneFilePath()
        {
            // Collects files from the common folder, mLocalDir and the backup path, reading each
            // folder once by comparing the path strings, and sorts them newest first. Only .bak
            // and .bac files are listed. fileId is the 1-based index in the sorted array, counting
            // skipped files, so [a.txt, b.bak] gives b.bak the id "2".
            RestoreInfo restoreInfo = new RestoreInfo();
            restoreInfo.location = new RestoreLocation();
            if (!Directory.Exists(mLocalDir))
            {
                // Creates the folder when missing. The second check returns without posting
                // anything if it still does not exist.
                Directory.CreateDirectory(mLocalDir);
            }
            restoreInfo.location.localDir = mLocalDir;
            if (!Directory.Exists(mLocalDir))
            {
                return;
            }

            FileInfo[] files = new FileInfo[0];
            string folder = CommonUtil.GetCommonFileFolder();
            if (folder == mLocalDir)
            {
                files = new DirectoryInfo(mLocalDir).GetFiles();
            }
            else
            {
                files = MergeFileArrays(new DirectoryInfo(folder).GetFiles(), new DirectoryInfo(mLocalDir).GetFiles());
            }
            folder = CommonUtil.GetBackupPath();
            if (folder != mLocalDir && folder != CommonUtil.GetCommonFileFolder())
            {
                files = MergeFileArrays(new DirectoryInfo(folder).GetFiles(), files);
            }
            Array.Sort<FileInfo>(files, new Comparison<FileInfo>(CompareByLastWriteTime));

            restoreInfo.infos = new List<BackupFile>();
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].Extension != ".bak" && files[i].Extension != ".bac")
                {
                    continue;
                }
                BackupFile backup = new BackupFile();
                backup.fileName = files[i].Name;
                backup.fileId = (i + 1).ToString();
                CloudBackupInfo head = new CloudBackupInfo();
                // Only .bak files have a JSON header. .bac files always show their last write
                // time.
                if (files[i].Extension == ".bak")
                {
                    ReadFileInfo(files[i].FullName, ref head);
                }
                if (head != null && head.date != null)
                {
                    try
                    {
                        // A header date that cannot be parsed falls back to the file's last write
                        // time.
                        backup.fileDate = FormatDate(DateTime.Parse(head.date));
                    }
                    catch (Exception)
                    {
                        backup.fileDate = FormatDate(files[i].LastWriteTime);
                    }
                }
                else
                {
                    backup.fileDate = FormatDate(files[i].LastWriteTime);
                }
                restoreInfo.infos.Add(backup);
            }
            string jsonStr = JsonConvert.SerializeObject(restoreInfo);
            RefreshRestoreFrame("refresh_restore_info", jsonStr);
        }

        private void GetBACFileInfo(string path, ref RestoreSingleItem info)
        {
            mContactCount = 0;
            mGroupCount = 0;
            string errMsg = "";
            // Unpacks two levels. The .bac entries of the archive go into <dir>\temp<name>\, and
            // the ".properties" entry of that inner file goes into a further "temp" folder below
            // it. Example: "C:\B\x.bac" uses "C:\B\tempx\" and "C:\B\tempx\temp". If either unzip
            // fails, the method returns without posting anything.
            string tempDir = Path.GetDirectoryName(path) + "\\temp" + Path.GetFileNameWithoutExtension(path) + "\\";
            bool isUnzipped = CoreUtils.Common.ZipandUnZip.UnZipFile(path, "*.bac", tempDir, null, out errMsg);
            if (isUnzipped)
            {
                string bacFile = "";
                foreach (string s in Directory.GetFiles(tempDir))
                {
                    if (Path.GetExtension(s).Equals(".bac"))
                    {
                        bacFile = s;
                        break;
                    }
                }
                isUnzipped = CoreUtils.Common.ZipandUnZip.UnZipFile(tempDir + Path.GetFileName(bacFile), ".properties", tempDir + "temp", null, out errMsg);
            }
            if (!isUnzipped)
            {
                return;
            }

            byte[] data;
            using (FileStream stream = new FileStream(tempDir + "temp\\.properties", FileMode.Open))
            {
                data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
            }
            // The properties are a length-delimited protobuf message. Only the counts it carries
            // are listed, and zero counts are included.
            BRProperties properties = BRProperties.ParseDelimitedFrom(new MemoryStream(data));
            info.title = new BackupFile();
            info.title.fileId = "1";
            info.title.fileName = path;
            FileInfo file = new FileInfo(path);
            string fileVersion = "";
            if (properties.HasSdkVersion)
            {
                fileVersion = "Android:" + properties.SdkVersion;
            }
            info.title.fileVersion = fileVersion;
            info.title.fileDate = FormatDate(file.LastWriteTime);
            if (file.Name != null)
            {
                string backupAppPath = null;
                if (file.FullName != null)
                {
                    backupAppPath = file.FullName.TrimEnd(file.Extension.ToCharArray());
                }
                if (backupAppPath != null && Directory.Exists(backupAppPath))
                {
                    List<FileInfo> tmpBackupApps = null;
                    try
                    {
                        tmpBackupApps = LocalDiskConnectionHelper.GetLocalFileList(new string[] { backupAppPath }, new string[] { ".apk" });
                    }
                    catch (Exception e)
                    {
                        LogEx.TRACE("[BackupRestore]", e.Message + e.StackTrace);
                    }
                    long fileSize = file.Length;
                    if (tmpBackupApps != null)
                    {
                        foreach (FileInfo app in tmpBackupApps)
                        {
                            fileSize += app.Length;
                        }
                    }
                    info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(fileSize);
                }
                else
                {
                    info.title.fileSize = TypeConvert.SetBytesSizetoSizeString(file.Length);
                }

                info.items = new List<RestoreSingleItemInBackupFile>();
                RestoreSingleItemInBackupFile temp;
                // Contacts and groups form one combined item, and their separate counts are kept
                // for the spec and progress. Example: 5 groups and 95 contacts show "100".
                if (properties.HasContactGroupCount || properties.HasContactCount)
                {
                    mGroupCount = properties.ContactGroupCount;
                    mContactCount = properties.ContactCount;
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = CONTACT_MODULE;
                    temp.itemName = "联系人及分组";
                    temp.itemInfo = (mGroupCount + mContactCount).ToString();
                    info.items.Add(temp);
                }
                if (properties.HasSmsCount)
                {
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = SMS_MODULE;
                    temp.itemName = ResourcesRestore.SMS;
                    temp.itemInfo = properties.SmsCount.ToString();
                    info.items.Add(temp);
                }
                if (properties.HasCalllogCount)
                {
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = CALLLOG_MODULE;
                    temp.itemName = ResourcesRestore.CallLog;
                    temp.itemInfo = properties.CalllogCount.ToString();
                    info.items.Add(temp);
                }
                if (properties.HasBookmarkCount)
                {
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = BOOKMARK_MODULE;
                    temp.itemName = ResourcesRestore.Bookmark;
                    temp.itemInfo = properties.BookmarkCount.ToString();
                    info.items.Add(temp);
                }
                if (properties.HasSettingCount)
                {
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = SETTINGS_MODULE;
                    temp.itemName = ResourcesRestore.Settings;
                    temp.itemInfo = properties.SettingCount.ToString();
                    info.items.Add(temp);
                }
                if (properties.HasAppCount)
                {
                    temp = new RestoreSingleItemInBackupFile();
                    temp.itemId = APP_MODULE;
                    temp.itemName = ResourcesRestore.App;
                    temp.itemInfo = properties.AppCount.ToString();
                    info.items.Add(temp);
                }
            }
            // The extracted files are only needed for reading the counts, so the temp folder is
            // deleted before the page is updated.
            FileUtil.SafeDirectoryDelete(tempDir);
            RefreshRestoreFrame("refresh_restore_item", JsonConvert.SerializeObject(info));
        }

        private FileInfo[] MergeFileArrays(FileInfo[] first, FileInfo[] second)
        {
            // When one array is empty, the other is returned itself. Otherwise a new array holds
            // first and then second.
            if (first.Length == 0 && second.Length == 0)
            {
                return new FileInfo[0];
            }
            if (first.Length == 0)
            {
                return second;
            }
            if (second.Length == 0)
            {
                return first;
            }
            FileInfo[] merged = new FileInfo[first.Length + second.Length];
            first.CopyTo(merged, 0);
            second.CopyTo(merged, first.Length);
            return merged;
        }

        private static int CompareByLastWriteTime(FileInfo x, FileInfo y)
        {
            // y is compared with x, so the newest file sorts first.
            return y.LastWriteTime.CompareTo(x.LastWriteTime);
        }

        protected string CaculateFreeSpace(string dir)
        {
            // Free space on the drive holding dir, formatted as a size string.
            DriveInfo drive = new DriveInfo(dir);
            long freeSpace = drive.AvailableFreeSpace;
            return TypeConvert.SetBytesSizetoSizeString(freeSpace);
        }
        #endregion
        #endregion
        #endregion

        internal void ReleaseResources()
        {
            // Stops the timer and closes any open backup stream. The install events stay
            // subscribed.
            if (mTimer != null)
            {
                mTimer.Stop();
            }
            if (backupfile != null)
            {
                backupfile.Close();
                backupfile = null;
            }
        }

        internal void ReportDownloadProgress(Downloader downloader)
        {
            // Reports the overall download percentage as updatedownloading.
            // Json_OnData(CallbackMessageEventArgs) passes that action to the page as
            // refresh_progress.
            RestoreProgress progress = new RestoreProgress();
            progress.module = "overall";
            progress.operation = ResourcesRestore.Downloading + downloader.Progress + "%";
            progress.percentage = downloader.Progress;
            WebView.NotifyMainForm(this, eventHandler, "updatedownloading", JsonConvert.SerializeObject(progress), null);
        }

        // Page calls reach the restore view through ExternalCall, as with BackupView.
        public override void ProcessRequest(string action, string json)
        {
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }

        public override void Quit()
        {
            // Unsubscribes from the install events. Newly created delegates for the same method
            // and target are equal, so the removal matches the constructor's subscriptions.
            mProvider = AppInstallCoordinator.GetInstance();
            mProvider.InstallProgress -= new EventHandler<TransferProgressEventArgs>(OnProgressUpdate_Event);
            mProvider.InstallAppsState -= new EventHandler<TransferResultEventArgs>(OnComplete_Event);
            base.Quit();
            mTimer.Stop();
        }

        /// <summary>
        /// Polls progress for OnTimerFresh. It is started in the constructor and stopped in Quit,
        /// Disconnect and ReleaseResources.
        /// </summary>
        private System.Timers.Timer mTimer;
        /// <summary>
        /// Last percentage from refresh_progress. oldProgressValue is its copy from the previous
        /// timer tick.
        /// </summary>
        private string newProgressValue;
        private string oldProgressValue;
        public override void Disconnect()
        {
            // Stops the timer but keeps the install subscriptions, which Quit removes.
            base.Disconnect();
            if(mTimer!=null){
                mTimer.Stop();
            }
        }

        /// <summary>
        /// Filled from a backup header or its properties. They are used for contact progress, the
        /// contact split in the spec and the combined confirmation row.
        /// </summary>
        private int mContactCount=0,mGroupCount=0;
        private RestoreCheckInfo mRestoreCheckInfo;
        private AppInstallCoordinator mProvider;
        private BackupRestoreAdapter bs_data;
        /// <summary>
        /// The static fields below are shared by every instance. The install counters and
        /// mIsSuccess therefore describe one app restore at a time.
        /// </summary>
        private static AutoStartTaskManager mTransfer = null;
        private static Boolean mIsSuccess=true;
        private static string mErrStr;
        private static bool isRestoreSetting = false;
        private static bool mIsNeedRestoreApp = false;
        private static int mAppInProgress;
        private static long mAppSize;
        private static long mOldTransferedByte;
        private static long mFinishedByte;
        /// <summary>
        /// Built by chagenewrap before the path request, and read when the transfer finishes to
        /// start the restore and decide the saved prefix.
        /// </summary>
        private BRSpec mRestoreSpec;
        private RestoreCallObj mRestoreCallObj;
        /// <summary>
        /// current restore files in the phone's path
        /// </summary>
        private string mFileInPhone;

        #region portal interface
        /// <summary>
        /// Open only between read_first_line (or CloudFileDownloadFinish) and the end, error or
        /// release that closes it.
        /// </summary>
        private System.IO.StreamReader backupfile;
        private bool isCloudRestore;

        /// <summary>
        /// Payload of the adapter's read_first_line response.
        /// </summary>
        public class BRPath
        {
            public string path;
        }
        public class BRFileData
        {
            public string path;
            public string data;
        }

        public class RestoreCallObj
        {
            public RestoreView view;
            public string theBackupAppDir;
        }

        /// <summary>
        /// One line of a .bak file. read_line looks only at wdtype.
        /// </summary>
        private class BackupLineItem
        {
            public string id;
            public string wdtype;
            public string name;
        }

        /// <summary>
        /// One row of the restore confirmation list, as the adapter returns it.
        /// </summary>
        private class RestoreConfirmItem
        {
            public string addInfo;
            public string delInfo;
            public string name;
        }

		/// <summary>
		/// Folder scanned for .apk files. It is deleted at finish only when
		/// mIsExtractBackupAppDirTempDir is set.
		/// </summary>
		private string backupAppDir;
		private bool mIsExtractBackupAppDirTempDir;
		/// <summary>
		/// Volatile, so timeout handling reads the latest value written by progress handling,
		/// whatever thread ran it.
		/// </summary>
		private volatile bool mIsPhoneRestoreRunning;
        /// <summary>
        /// 自有云记录信息项存储地
        /// </summary>
        private Dictionary<string, CloudBackup> NetBackupMap;


        /// <summary>
        /// 后台处理Lodgic
        /// </summary>
        private BackgroundWorker mBgLoadNetWorker;
        #endregion
    }
}
