/*
 * Sends system-level commands to a connected phone over the long connection and routes the phone's
 * replies back to callbacks and events. Each request asks CmdBuilder for a byte buffer plus a
 * message ID, where -1 means there is nothing to send, and passes the buffer to SendData. Replies
 * arrive in OnDataReceived and HandleIncomingData, which decode them and dispatch either by table
 * type (system info, system-app uninstall result) or by looking the message ID up in the pending
 * scan dictionary or the notification ID list. Those two collections, the stored notification and
 * uninstall callbacks, and the static update flag are the state shared between sending and
 * receiving. RequestSystemNotification and UninstallSystemApks must therefore run before their
 * replies can reach a callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Newtonsoft.Json;

using DALMEVIA.PCSuit;
using CoreUtils.Network.TCP;
using CoreUtils.Network.WDDataTable;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.Cache;
using static DALMEVIA.PCSuit.Model.AppMarketUpgrade;
using StatusEvents;
using FileTransferModels;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;
using Consts = CoreUtils.Consts;
using FileTransferTask = FileTransferModels.FileTransferTask;
using DataTableHeaderType = CoreUtils.Network.WDDataTable.DataTableHeaderType;

namespace PhoneSystem
{
    internal class SystemAdapter : AdapterParent
    {
        /// <summary>
        /// globalException is assigned first so the catch can report failures from the later steps.
        /// Registering the status listener here means connection changes reach this instance from
        /// its creation on.
        /// </summary>
        private SystemAdapter()
        {
            try
            {
                globalException = GlobalException.GetInstance();
                DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                rand = new Random();
                RegisterConnectionListener();
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
            }
        }

        /// <summary>
        /// Public wrapper over the private delegate field. MethodImplOptions.Synchronized locks on
        /// this instance, which serializes subscribing and unsubscribing.
        /// </summary>
        public event EventHandler<TaskStatusEventArgs> VideoFileScanCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ScanVideoFileCompleted += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ScanVideoFileCompleted -= value;
            }
        }

        /// <summary>
        /// Same pattern for photo scans. It is raised from HandleIncomingData when the last pending
        /// scan reply was for FileTransferTask.Type.Photo.
        /// </summary>
        public event EventHandler<PhoneImageStatusEventArgs> ImageFileScanCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ScanImageFileCompleted += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ScanImageFileCompleted -= value;
            }
        }

        /// <summary>
        /// Creates the instance on the first call and registers it with AdapterWatcher. Later calls
        /// return the same object.
        /// </summary>
        public static SystemAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SystemAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
            }
            return mInstance;
        }

        private void RegisterConnectionListener()
        {
            IConnectionService connectionService = ConnectionMgr.GetInstance().GetConnectionService();
            if (connectionService != null)
            {
                connectionService.RegisterConnectionStatusListener(OnConnectionStatusChanged);
            }
        }

        /// <summary>
        /// CONNECTION_NOK and CONNECTION_FIN both fall through to the ConnectionException.
        /// CONNECTION_RESET re-sends the notification request with the last stored callback unless
        /// a daemon update is in progress. Any other status is ignored.
        /// </summary>
        private void OnConnectionStatusChanged(IConnectionService.ConnectionStatus status)
        {
            if (status != IConnectionService.ConnectionStatus.CONNECTION_NOK)
            {
                if (status != IConnectionService.ConnectionStatus.CONNECTION_FIN)
                {
                    if (status == IConnectionService.ConnectionStatus.CONNECTION_RESET)
                    {
                        if (IsUpdatingApk)
                        {
                            return;
                        }
                        RequestSystemNotification(mNotificationCallback);
                    }
                    return;
                }
            }
            GlobalException.GetInstance().Handle(new ConnectionException("Connection Fail"));
        }

        /// <summary>
        /// Each call replaces the pending ID list and the callback, so replies to IDs from an
        /// earlier request are no longer routed, and it clears the update flag. The ID is added
        /// before sending so a reply that arrives at once is recognised, and it is removed again if
        /// the send fails. Returns true only when an ID was issued and the send succeeded;
        /// exceptions go to globalException and yield false.
        /// </summary>
        public bool RequestSystemNotification(NormalSystemNotificationCallBack callback)
        {
            bool sendResult;
            try
            {
                mIsUpdatingApk = false;
                int messageID = -1;
                mSendNotificationMessageID = new List<int>();
                mNotificationCallback = callback;
                byte[] sendBuf = base.CmdBuilder.BuildSystemNotificationCmd(ref messageID);
                if (messageID != -1)
                {
                    lock (mSendNotificationMessageID)
                    {
                        mSendNotificationMessageID.Add(messageID);
                    }
                    if (!SendData(sendBuf))
                    {
                        lock (mSendNotificationMessageID)
                        {
                            mSendNotificationMessageID.Remove(messageID);
                        }
                        sendResult = false;
                        return sendResult;
                    }
                    sendResult = true;
                }
                else
                {
                    sendResult = false;
                }
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
                sendResult = false;
            }
            return sendResult;
        }

        /// <summary>
        /// Returns false when no connection service is available, otherwise the service's own
        /// result. Send progress is reported to DataTransferStatusCallbak.
        /// </summary>
        protected override bool SendData(byte[] data)
        {
            IConnectionService connectionService = ConnectionMgr.GetInstance().GetConnectionService();
            return connectionService != null && connectionService.SendDataViaLongConnection(data, this.DataTransferStatusCallbak);
        }

        /// <summary>
        /// The reply arrives as table type 10000 and is handled by ProcessSystemInfo rather than
        /// returned here, so true only means the command was sent.
        /// </summary>
        public bool RequestSystemInfo()
        {
            bool result;
            try
            {
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildRequestSystemInfoCmd(ref messageID);
                result = (messageID != -1 && SendData(sendBuf));
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Unlike the other commands, this one also refuses a null buffer, and its exceptions are
        /// swallowed without reaching globalException.
        /// </summary>
        public bool StopService()
        {
            bool result;
            try
            {
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildStopServiceCmd(ref messageID);
                if (sendBuf == null)
                {
                    result = false;
                }
                else if (messageID == -1)
                {
                    result = false;
                }
                else
                {
                    result = SendData(sendBuf);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when a message ID was issued and the send succeeded; any exception
        /// gives false.
        /// </summary>
        public bool InstallApk(string path)
        {
            bool result;
            try
            {
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildApkInstallCmd(path, ref messageID);
                result = (messageID != -1 && SendData(sendBuf));
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public bool UninstallApk(string path)
        {
            bool result;
            try
            {
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildApkUnInstallCmd(path, ref messageID);
                result = (messageID != -1 && SendData(sendBuf));
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        private UninstallSysAppCallback mUninstallCallback;

        /// <summary>
        /// The callback is stored before sending and invoked from ProcessUninstallSystemApkResult
        /// when a table of type 803 arrives. A later call replaces it, so only the newest callback
        /// hears of any result.
        /// </summary>
        public bool UninstallSystemApks(Dictionary<string, string> packagePaths, UninstallSysAppCallback callback)
        {
            bool result;
            try
            {
                mUninstallCallback = callback;
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildUnInstallSystemApkCmd(packagePaths, ref messageID);
                result = (messageID != -1 && SendData(sendBuf));
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The boolean reflects only whether the command was sent, not whether the logs were
        /// cleaned.
        /// </summary>
        public bool CleanLogs()
        {
            bool result;
            try
            {
                int messageID = -1;
                byte[] sendBuf = base.CmdBuilder.BuildLogCleanCommand(ref messageID);
                result = (messageID != -1 && SendData(sendBuf));
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Every received buffer goes straight to HandleIncomingData on the thread that delivered
        /// it.
        /// </summary>
        public override void OnDataReceived(byte[] data)
        {
            this.HandleIncomingData(data);
        }

        /// <summary>
        /// Send and receive error notices are accepted and ignored, so a failed request leaves its
        /// ID in the pending list or dictionary.
        /// </summary>
        public override void OnDataReceivedError(int messageid)
        {
        }

        public override void OnDataSent(int messageid)
        {
        }

        public override void OnDataSendError(int messageid)
        {
        }

        /// <summary>
        /// Decodes the buffer into a message ID, a table type and a table, then takes one path.
        /// Types 10000 and 803 are handled by type alone. Any other type is matched by message ID,
        /// first against pending SD-card scans and then against the notification list. Scan IDs are
        /// removed when their reply arrives, while notification IDs stay listed, so repeated
        /// notifications under the same ID keep reaching the callback.
        /// </summary>
        public void HandleIncomingData(byte[] data)
        {
            int messageID = 0;
            int dtType = 0;
            DataTable dataTable = null;
            try
            {
                try
                {
                    TypeConvert.ByteToData(data, out messageID, out dtType, out dataTable);
                    bool scanVideoSDcardMessage = false;
                    bool scanImageSDcardMessage = false;
                    FileTransferTask.Type transType = FileTransferTask.Type.NotSet;
                    LogEx.TRACE("[General]", "SystemNotification Ondata() done, type=" + ((DataTableHeaderType.Type)dtType).ToString());
                    if (dtType == 10000)
                    {
                        LogEx.TRACE("[General]", "SystemInfo received...");
                        ProcessSystemInfo(dataTable);
                    }
                    else if (dtType == 803)
                    {
                        ProcessUninstallSystemApkResult(dataTable);
                    }
                    else
                    {
                        // The outer null test avoids locking on a dictionary that ScanSdCardFiles
                        // has not created yet. The test is repeated inside the lock.
                        if (mScanSdCardFileMessageID != null)
                        {
                            lock (mScanSdCardFileMessageID)
                            {
                                if (mScanSdCardFileMessageID != null && mScanSdCardFileMessageID.ContainsKey(messageID))
                                {
                                    scanVideoSDcardMessage = true;
                                    transType = mScanSdCardFileMessageID[messageID];
                                }
                            }
                        }
                        if (mSendNotificationMessageID != null)
                        {
                            lock (mSendNotificationMessageID)
                            {
                                if (mSendNotificationMessageID != null && mSendNotificationMessageID.Contains(messageID))
                                {
                                    scanImageSDcardMessage = true;
                                }
                            }
                        }
                    }
                    bool lastScanMessage = false;
                    // The completion event fires only when this reply empties the dictionary, and
                    // it uses the type of that last reply. Example: with scans 5 and 6 pending,
                    // reply 5 leaves one entry and raises nothing, and reply 6 leaves none and
                    // raises the event for 6's type. Types other than Video and Photo raise
                    // nothing.
                    if (scanVideoSDcardMessage)
                    {
                        lock (mScanSdCardFileMessageID)
                        {
                            mScanSdCardFileMessageID.Remove(messageID);
                            if (mScanSdCardFileMessageID.Count == 0)
                            {
                                lastScanMessage = true;
                            }
                        }
                        if (lastScanMessage)
                        {
                            switch (transType)
                            {
                                case FileTransferTask.Type.Video:
                                    if (ScanVideoFileCompleted != null)
                                    {
                                        ScanVideoFileCompleted.Invoke(this, new TaskStatusEventArgs
                                        {
                                            statusCode = DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.OK,
                                            statusString = null
                                        });
                                    }
                                    break;
                                case FileTransferTask.Type.Photo:
                                    if (ScanImageFileCompleted != null)
                                    {
                                        ScanImageFileCompleted.Invoke(this, new PhoneImageStatusEventArgs
                                        {
                                            statusCode = DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode.OK,
                                            statusString = null
                                        });
                                    }
                                    break;
                            }
                        }
                    }
                    else if (scanImageSDcardMessage)
                    {
                        // An empty table and the error type -1 both hand null to the callback
                        // after logging. For -1, the first row's two cells carry an error type and
                        // error info.
                        if (dataTable == null || dataTable.Rows.Count == 0)
                        {
                            string errString = messageID + ":" + Resources.Received_DataTable_Null + "\n";
                            LogEx.WARN("[General]", "Trace from Model: Null Table Exception: " + errString);
                            mNotificationCallback(null);
                        }
                        else if (dtType == -1)
                        {
                            string errString = messageID + ": " + Resources.Unsuccess_Operation + " \n";
                            LogEx.ERROR("[General]", "Trace from Model: DataTableHeaderType.Type.Exception: " + errString);
                            LogEx.ERROR("[General]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]));
                            LogEx.ERROR("[General]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]));
                            mNotificationCallback(null);
                        }
                        else
                        {
                            // Valid notifications are recorded in the user action log before the
                            // callback receives the type and the raw table.
                            SystemNotificationLog log = new SystemNotificationLog(dtType);
                            UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
                            if (mNotificationCallback != null)
                            {
                                SystemNotification notifycation = new SystemNotification();
                                notifycation.Type = dtType;
                                notifycation.message = dataTable;
                                mNotificationCallback(notifycation);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    globalException.Handle(ex);
                }
            }
            finally
            {
                // The table is disposed here after every callback has returned, including the one
                // that received it as notifycation.message.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the cached device info and stops the connection service. The pending ID
        /// collections and stored callbacks are left as they are.
        /// </summary>
        public override void DoNetworkTaskCancellation()
        {
            CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
            IConnectionService connectionService = ConnectionMgr.GetInstance().GetConnectionService();
            if (connectionService != null)
            {
                connectionService.Stop(new IConnectionService.DataTransferStatusCallbak(this.DataTransferStatusCallbak));
            }
        }

        public override void Refresh()
        {
        }

        private EventHandler<TaskStatusEventArgs> ScanVideoFileCompleted;

        private EventHandler<PhoneImageStatusEventArgs> ScanImageFileCompleted;

        private NormalSystemNotificationCallBack mNotificationCallback;

        /// <summary>
        /// Message IDs of notification requests from the current RequestSystemNotification call.
        /// The list is also the lock object and is replaced on each call.
        /// </summary>
        private List<int> mSendNotificationMessageID;

        /// <summary>
        /// Pending SD-card scan message IDs, each mapped to the file type scanned. ScanSdCardFiles
        /// creates it lazily, and entries are removed one by one as replies arrive.
        /// </summary>
        private Dictionary<int, FileTransferTask.Type> mScanSdCardFileMessageID;

        private Random rand;

        private GlobalException globalException;

        private static SystemAdapter mInstance;

        /// <summary>
        /// Static so IsUpdatingApk can be read without the instance. It is set when
        /// ProcessSystemInfo finds the daemon outdated and cleared by the next
        /// RequestSystemNotification. While it is set, a connection reset does not re-request
        /// notifications.
        /// </summary>
        private static bool mIsUpdatingApk;

        public static bool IsUpdatingApk
        {
            get
            {
                return mIsUpdatingApk;
            }
        }

        /// <summary>
        /// Expects exactly two columns. Row 0, cell 0 is the permission flag, and each later row
        /// holds a package name and its uninstall result; a result cell that does not parse as a
        /// boolean counts as false. A wrong shape gives null, and no permission gives an info with
        /// hasPermission false and no list. A repeated package name makes Dictionary.Add throw,
        /// which ends the loop with a partial list. The stored callback is called in every case.
        /// </summary>
        private void ProcessUninstallSystemApkResult(DataTable toBeProcessed)
        {
            UninstallSysAppInfo apkUninstallStatus = null;
            try
            {
                if (toBeProcessed != null && toBeProcessed.Columns.Count == 2)
                {
                    apkUninstallStatus = new UninstallSysAppInfo();
                    apkUninstallStatus.hasPermission = false;
                    if (Convert.ToBoolean(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][0])))
                    {
                        apkUninstallStatus.hasPermission = true;
                    }
                    if (apkUninstallStatus.hasPermission)
                    {
                        apkUninstallStatus.appUninstallStateList = new Dictionary<string, bool>();
                        for (int i = 1; i < toBeProcessed.Rows.Count; i++)
                        {
                            bool result = false;
                            try
                            {
                                result = Convert.ToBoolean(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[i][1]));
                            }
                            catch (Exception ex)
                            {
                                LogEx.TRACE("[APP]", ex.Message + ex.StackTrace);
                            }
                            apkUninstallStatus.appUninstallStateList.Add(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[i][0]), result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[APP]", ex.Message + ex.StackTrace);
            }
            UninstallSysAppCallback uninstallCallback = mUninstallCallback;
            if (uninstallCallback != null)
            {
                uninstallCallback(apkUninstallStatus);
            }
        }

        /// <summary>
        /// Accepts only a table with exactly one row and reads 36 cells by position; any other row
        /// count caches nothing. A parse failure inside the inner try is only logged. Fields after
        /// the bad cell keep their defaults, isValidDeviceInfo stays true, and the info is still
        /// cached. Side effects: TypeConvert.Modal and the stored IMEI user setting are updated.
        /// </summary>
        private void ProcessSystemInfo(DataTable toBeProcessed)
        {
            DeviceSystemInfo info = new DeviceSystemInfo();
            try
            {
                if (toBeProcessed != null && toBeProcessed.Rows.Count == 1)
                {
                    try
                    {
                        info.isValidDeviceInfo = true;
                        info.modal = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][0]);
                        TypeConvert.Modal = info.modal;
                        info.osVersion = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][1]);
                        info.brand = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][2]);
                        info.sdSize = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][3]);
                        info.sdAvailable = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][4]);
                        info.osStorageSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][5])));
                        info.osStorageAvailable = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][6])));
                        info.contactCount = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][7]));
                        info.smsCount = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][8]));
                        info.smsUnread = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][9]));
                        info.smsDraft = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][10]));
                        info.musicCount = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][11]);
                        info.musicSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][12])));
                        info.appCount = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][13]));
                        info.videoCount = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][14]);
                        info.videoSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][15])));
                        info.isWifiValid = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][16]);
                        info.isMobileNetworkValid = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][17]);
                        info.isWifiConnected = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][18]);
                        info.betteryLevel = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][19]));
                        info.betteryScale = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][20]));
                        info.isSNSProviderInstalled = Convert.ToBoolean(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][21]));
                        info.newestSMSDate = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][22]);
                        info.osVersionSdkApi = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][23]);
                        info.simState = (DeviceSystemInfo.SIMSTATE)Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][24]));
                        info.ebookCount = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][25]);
                        info.ebookSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][26])));
                        info.photoCount = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][27]);
                        info.photoSize = TypeConvert.SetBytesSizetoSizeString(long.Parse(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][28])));
                        info.apkVerCode = Convert.ToInt32(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][29]));
                        info.imei = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][30]);
                        CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Phone_IMEI, info.imei);
                        info.screenWidth = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][31]);
                        info.screenHeight = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][32]);
                        // Screen sizes arrive as float text and are rounded half up by adding 0.5
                        // and truncating: "1079.6" becomes 1080.1, then 1080.
                        info.screenWidth = ((int)(float.Parse(info.screenWidth) + 0.5)).ToString();
                        info.screenHeight = ((int)(float.Parse(info.screenHeight) + 0.5)).ToString();
                        info.anotherSmsServiceName = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][33]);
                        info.isRoot = Convert.ToBoolean(TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][34]));
                        info.idByMac = TypeConvert.BinaryObjectToString(toBeProcessed.Rows[0][35]);
                    }
                    catch (Exception ex)
                    {
                        LogEx.EXCEPT("[General]", ex.Message + ex.StackTrace);
                    }
                    // The API level is taken from whatever osVersionSdkApi holds, even if parsing
                    // stopped early.
                    Consts.AndroidOS.APILevel apiLevel = Consts.AndroidOS.OSVersiontoAPILevel(info.osVersionSdkApi);
                    SetAPILevel(apiLevel);
                    // Both branches cache the info. The outdated branch first sets the update flag
                    // and then asks the welcome view to handle "_apkOutOfDate_".
                    if (IsDaemonApkOutdated(info.apkVerCode))
                    {
                        mIsUpdatingApk = true;
                        CacheDeviceSystemSync.GetInstance().SetDeviceSystemInfo(info);
                        DALMEVIA.PCSuit.ViewFactory.WelcomeView.ProcessRequest("_apkOutOfDate_", null);
                    }
                    else
                    {
                        CacheDeviceSystemSync.GetInstance().SetDeviceSystemInfo(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the inner try, including one in the update check, caches the
                // info marked invalid.
                globalException.Handle(ex);
                info.isValidDeviceInfo = false;
                CacheDeviceSystemSync.GetInstance().SetDeviceSystemInfo(info);
            }
        }

        /// <summary>
        /// Returns true when the phone reports version code 0 or -1, when the local daemon package
        /// file is missing, or when the local manifest's version code is higher than the phone's.
        /// Example: local 120 against phone 118 gives true. Equal codes give false unless the phone
        /// code is 0 or -1.
        /// </summary>
        private bool IsDaemonApkOutdated(int apkVerCode)
        {
            bool result = false;
            if (apkVerCode == 0 || apkVerCode == -1)
            {
                result = true;
            }
            string localApkFullName = CoreUtils.Common.BranchConfig.DaemonUpgrade.GetLocalApkPath();
            if (!File.Exists(localApkFullName))
            {
                LogEx.ERROR("[Welcome]", "norvitec deamon can not be found");
                return true;
            }
            string norvitecApkVersionCode;
            string ErrString;
            string norvitecApkVersion;
            CoreUtils.Common.ApkHelper.GetApkManifestInfo(localApkFullName, out norvitecApkVersion, out norvitecApkVersionCode, out ErrString);
            int val = -1;
            // If the manifest value does not parse, TryParse leaves val at 0, which is never
            // higher than a non-negative phone code.
            int.TryParse(norvitecApkVersionCode, out val);
            if (val > apkVerCode)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, and removes the static
        /// instance from AdapterWatcher.
        /// </summary>
        ~SystemAdapter()
        {
            try
            {
                AdapterWatcher.GetInstance().RemoveAdapterItem(mInstance);
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
            }
        }

        /// <summary>
        /// Records the ID with its file type before sending, so HandleIncomingData can match the
        /// reply and pick the event, and drops it if the send fails. Nothing is recorded when the
        /// builder issues no ID. Dictionary.Add throws on a repeated ID, and since this method has
        /// no catch, the exception reaches the caller.
        /// </summary>
        public void ScanSdCardFiles(string localPath, FileTransferTask.Type type)
        {
            int newMessageID = -1;
            byte[] sendBuf = null;
            sendBuf = base.CmdBuilder.BuildScanSDCardFileCmd(localPath, ref newMessageID);
            if (newMessageID != -1)
            {
                if (mScanSdCardFileMessageID == null)
                {
                    mScanSdCardFileMessageID = new Dictionary<int, FileTransferTask.Type>();
                }
                lock (mScanSdCardFileMessageID)
                {
                    mScanSdCardFileMessageID.Add(newMessageID, type);
                }
                if (!this.SendData(sendBuf))
                {
                    lock (mScanSdCardFileMessageID)
                    {
                        mScanSdCardFileMessageID.Remove(newMessageID);
                    }
                }
            }
        }
    }
}

namespace FileTransferModels
{
    /// <summary>
    /// Describes one file transfer. In this document only its Type enum is used, to tag pending
    /// SD-card scans.
    /// </summary>
    internal class FileTransferTask
    {
        public enum Type
        {
            Music,
            Video,
            App,
            EBook,
            Photo,
            NotSet
        }

        public enum Mode
        {
            NotSet,
            SendtoPhone,
            GetFromPhone,
            SendtoSDCard,
            GetFromSDCard
        }

        public bool isShowInTaskView;

        public string localPath;

        public string destPath;

        public string fileName;

        public long fileSize;

        public object argObj;

        public FileTransferTask.Mode transMode;

        public FileTransferTask.Type transType;

        public TaskTypeID.TasksType taskType;

        public SourceAppInfo apkInfo;

        /// <summary>
        /// Defaults: shown in the task view, type NotSet, and taskType CANTNOTGOBACK_TASK.
        /// </summary>
        public FileTransferTask()
        {
            isShowInTaskView = true;
            transType = FileTransferTask.Type.NotSet;
            taskType = TaskTypeID.TasksType.CANTNOTGOBACK_TASK;
        }
    }
}
