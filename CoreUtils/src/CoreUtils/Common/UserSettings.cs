/*
 * Keeps the program's user settings as a map from the Type enum to strings, stored as JSON in a
 * file named UserSettings.Setting under the external app-data path. The static constructor loads
 * that file through LoadContent, which turns each stored key name into a Type, fills missing keys
 * through ResolveDefaultValues and writes nothing back. Callers read with GetKeyValue, change
 * values in memory with SetKeyValue and must call Commit to write them to disk. RefreshContent and
 * GetInstanceKeyValue reload from disk first. Reads and writes of entries take a lock on the
 * dictionary instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CoreUtils.Common {
    /// <summary>
    /// All state is static, so the whole process shares one settings map and one file path. The
    /// static constructor runs before the first use of any member, including a direct read of
    /// mSettingCollection.
    /// </summary>
    public static class UserSettings {
        /// <summary>
        /// The member names are what the file holds: Commit serializes the dictionary with each key
        /// written as its enum name, and LoadContent parses names back case-insensitively. Renaming
        /// a member leaves its stored value unread and drops it from the file at the next Commit.
        /// Reordering or inserting members does not change the file.
        /// </summary>
        public enum Type {
            App_DownloadFolder,
            App_AutoUpgrade,
            App_FolderPath,
            Common_ImportExportFolderPath,
            Common_Language,
            Common_FirstTimeUsed,
            Common_LastCheckUpgradeTime,
            Contact_PhotoFolderPath,
            Common_AutoStart,
            Common_CloseIntoTaskIcon,
            Common_AutoStartTaskStarted,
            Common_AutoStartTransferConnected,
            Common_FileFolder,
            Common_AutoUpgrade,
            Sms_FirstSend,
            Email_FirstSend,
            EBook_ScanExtensions,
            EBook_ScanFolders,
            EBook_PhoneSaveFolder,
            EBook_LocalSaveFolder,
            ScreenShot_SaveExtension,
            ScreenShot_FolderPath,
            BackupRestore_SaveFolder,
            BackupRestore_LastBackupTime,
            BackupRestore_BackupPath,
            BackupRestore_AutoBackup,
            BackupRestore_AutoBackupItems,
            BackupRestore_AutoBackupFerq,
            BackupRestore_AutoBackupMode,
            BackupRestore_LastBackupDeviceName,
            Music_AutoDownloadLrcImage,
            Music_FilePath,
            Music_FolderPath,
            Log_LastSentDate,
            Video_Resolution,
            Video_FolderPath,
            Video_FilePath,
            Cloud_Account,
            Cloud_Password,
            Cloud_Key,
            Cloud_AutoLogin,
            App_OmitUpgradeList,
            App_DefaultInstalledLocation,
            Video_ConvertFormat,
            Common_DownloadedSize,
            App_LastUploadDate,
            VideoResolutionCustom,
            SMS_BatchSendTipsShow,
            EBook_PathKind,
            EBook_CustomPath,
            EBook_CurrentReader,
            EBook_Path,
            Common_LastOpenTime,
            Common_Closeoption,
            Common_CurrentWifiDevice,
            Common_RememberWifiPasswd,
            Common_ProxyServerStatus,
            Common_ProxyServerIP,
            Common_ProxyServerPort,
            Common_ProxyUsername,
            Common_ProxyPasswd,
            App_LastTime_InstalledList,
            Common_AutoStartTransferConnected_Notify,
            Common_AutoUpgrade_NotNotifyThis,
            Common_AutoUpgrade_NotNofityVersion,
            App_User_Recommend_Omit_Apps,
            Photo_Camera_PathKind,
            Photo_Camera_CustomPath,
            Photo_Camera_Path,
            Photo_Album_PathKind,
            Photo_Album_CustomPath,
            Photo_Album_Path,
            Photo_Path,
            Common_LastConnected_Phone_ID,
            Contact_Show_Photo,

            Video_Scan_PathKind,
            Video_Scan_Path,
            Video_Scan_CustomPath,

            DAEMON_INTENT_CMD,
            DAEMON_PACKAGENAME,
            Common_DownloadFolder,

            WIFI_AUTOCONNECT_DATA,
            WIFI_DEVICE_LIST,

            Last_Backup_Restore_File_Name,

            BackupRestore_Last_DeviceID,  // 备份目标设备ID
            SYNC_DOWNLOAD,  // "True": details of apps downloaded from the market are reported
            UserSetting_ClearUnsentSMS,  // "True": the page confirms before a send clears the unsent messages
            APP_EXIT_SIGNAL,  // "True" while an exit was asked for; cleared on the way out
            REMOVE_OFFLINE_UPGRADE_FILE,  // "True": the downloaded upgrade package is deleted at exit
            temporaryMissionInfo,  // the backup/restore mission being resumed ("R|" or "B|" + mission)
            CollectSettingShowDay,  // the date the launcher last started the action log
            NorvitecAccount,  // the remembered market account session (JSON)
            Backup_IMEI,  // JSON list of the IMEIs of the phones backed up
            Phone_IMEI,  // IMEI of the phone last connected (from its system info)
        }

        /// <summary>
        /// Full path of the settings file, set again on each LoadContent call and used by Commit as
        /// the write target.
        /// </summary>
        private static string mPath;
        /// <summary>
        /// Current settings map; a present key with a null value means no value has been set.
        /// LoadContent assigns a new instance on every call, whereas Reset clears the existing one
        /// in place. The instance is also the object locked around entry access.
        /// </summary>
        public static Dictionary<Type, string> mSettingCollection;

        /// <summary>
        /// Loading here means settings are read from disk once, on first use of the class. No file
        /// is written until Commit or Reset runs.
        /// </summary>
        static UserSettings() {
            LoadContent();
        }

        /// <summary>
        /// Discards every stored and in-memory value, refills the map with the defaults from
        /// ResolveDefaultValues and writes the result, so afterwards the file holds only default
        /// entries. Any exception is logged and not rethrown.
        /// </summary>
        public static void Reset() {
            try {
                #region Initialization Setting
                // Lets Reset still work when loading failed and left no map.
                if (mSettingCollection == null) {
                    mSettingCollection = new Dictionary<Type, string>();
                }
                // Clearing in place keeps the same instance, so every key looks missing to the
                // defaults pass below and each one is added again.
                lock (mSettingCollection) {
                    mSettingCollection.Clear();
                }
                #endregion
                ResolveDefaultValues();
                // Commit writes to mPath, which LoadContent sets as its first step.
                Commit();
            } catch (Exception ex) {
                LogEx.EXCEPT("[UserSettings]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds a default entry for each key below that the map lacks. Keys that already have an
        /// entry, even a null one, keep it, so loaded values win over defaults. Booleans are stored
        /// as "True"/"False" and numbers as digit strings. Many keys default to null just so the
        /// key exists for SetKeyValue. Some members of Type get no entry here, for example
        /// SYNC_DOWNLOAD, Common_AutoUpgrade and App_DownloadFolder. The result stays in memory
        /// only.
        /// </summary>
        private static void ResolveDefaultValues() {
            try {
                #region Resolve default value
                #region Path

                //备份目标设备ID
                if (InsertTypeIfNotExit(Type.BackupRestore_Last_DeviceID)) {
                    // This key defaults to an empty string rather than null, so a read returns ""
                    // before any device was recorded.
                    AddTypeValueToCollection(Type.BackupRestore_Last_DeviceID, "");
                }

                if (InsertTypeIfNotExit(Type.Common_DownloadFolder)) {
                    // Example: with application name App and Personal (Documents) folder D, this
                    // yields D\App\Download\, ending in a backslash. That is the same form
                    // LoadContent derives from Common_FileFolder.
                    string strPath = Config.GetApplicationName() + "\\Download\\";
                    string real_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), strPath);
                    AddTypeValueToCollection(Type.Common_DownloadFolder, real_Path);
                }

                if (InsertTypeIfNotExit(Type.Common_FileFolder)) {
                    string strPath = Config.GetApplicationName();
                    // Unlike the download folder, this path has no trailing separator: D\App for
                    // the same example.
                    string real_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), strPath);
                    AddTypeValueToCollection(Type.Common_FileFolder, real_Path);
                }

                if (InsertTypeIfNotExit(Type.Common_Language)) {
                    AddTypeValueToCollection(Type.Common_Language, "zh-CN");
                }

                if (InsertTypeIfNotExit(Type.Common_FirstTimeUsed)) {
                    // true.ToString() and bool.TrueString both produce "True", so the boolean keys
                    // all share one stored spelling that bool.Parse accepts.
                    AddTypeValueToCollection(Type.Common_FirstTimeUsed, true.ToString());
                }

                if (InsertTypeIfNotExit(Type.Common_ImportExportFolderPath)) {
                    // A null default still creates the key, which lets SetKeyValue store a value
                    // for it later. GetKeyValue returns null both here and for an absent key.
                    AddTypeValueToCollection(Type.Common_ImportExportFolderPath, null);
                }

                if (InsertTypeIfNotExit(Type.Common_LastCheckUpgradeTime)) {
                    // DateTime.MinValue.ToString() follows the current culture, so the stored text
                    // for the earliest date differs between cultures, and code parsing it needs a
                    // compatible culture. The same holds for Common_LastOpenTime,
                    // BackupRestore_LastBackupTime, Log_LastSentDate and CollectSettingShowDay.
                    AddTypeValueToCollection(Type.Common_LastCheckUpgradeTime, DateTime.MinValue.ToString());
                }

                if (InsertTypeIfNotExit(Type.Common_LastOpenTime)) {
                    AddTypeValueToCollection(Type.Common_LastOpenTime, DateTime.MinValue.ToString());
                }
                
                if (InsertTypeIfNotExit(Type.Common_AutoStart)) {
                    AddTypeValueToCollection(Type.Common_AutoStart, null);
                }


                if (InsertTypeIfNotExit(Type.Common_CloseIntoTaskIcon)) {
                    AddTypeValueToCollection(Type.Common_CloseIntoTaskIcon, null);
                }

                if (InsertTypeIfNotExit(Type.Common_AutoStartTaskStarted)) {
                    AddTypeValueToCollection(Type.Common_AutoStartTaskStarted, bool.TrueString);
                }

                if (InsertTypeIfNotExit(Type.Common_AutoStartTransferConnected)) {
                    AddTypeValueToCollection(Type.Common_AutoStartTransferConnected, bool.TrueString);
                }

                if (InsertTypeIfNotExit(Type.App_AutoUpgrade)) {
                    AddTypeValueToCollection(Type.App_AutoUpgrade, bool.TrueString);
                }

                if (InsertTypeIfNotExit(Type.App_FolderPath)) {
                    AddTypeValueToCollection(Type.App_FolderPath, null);
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_BackupPath)) {
                    // Built with Path.DirectorySeparatorChar, so on Windows this gives
                    // D\App\Backup\ with a trailing separator, like the download folder.
                    string strPath = Path.Combine(Config.GetApplicationName(), "Backup") + Path.DirectorySeparatorChar;
                    string real_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), strPath);
                    AddTypeValueToCollection(Type.BackupRestore_BackupPath, real_Path);
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_AutoBackup)) {
                    AddTypeValueToCollection(Type.BackupRestore_AutoBackup, bool.FalseString);
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_AutoBackupItems)) {
                    AddTypeValueToCollection(Type.BackupRestore_AutoBackupItems, null);
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_AutoBackupFerq)) {
                    // Frequency and mode are kept as digit strings; "0" is what callers see until
                    // another value is set.
                    AddTypeValueToCollection(Type.BackupRestore_AutoBackupFerq, "0");
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_AutoBackupMode)) {
                    AddTypeValueToCollection(Type.BackupRestore_AutoBackupMode, "0");
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_LastBackupDeviceName)) {
                    AddTypeValueToCollection(Type.BackupRestore_LastBackupDeviceName, null);
                }

                if (InsertTypeIfNotExit(Type.BackupRestore_LastBackupTime)) {
                    AddTypeValueToCollection(Type.BackupRestore_LastBackupTime, DateTime.MinValue.ToString());
                }

                if (InsertTypeIfNotExit(Type.Video_FolderPath)) {
                    AddTypeValueToCollection(Type.Video_FolderPath, null);
                }


                if (InsertTypeIfNotExit(Type.Video_FilePath)) {
                    AddTypeValueToCollection(Type.Video_FilePath, null);
                }

                if (InsertTypeIfNotExit(Type.Video_Resolution)) {
                    AddTypeValueToCollection(Type.Video_Resolution, null);
                }

                if (InsertTypeIfNotExit(Type.VideoResolutionCustom)) {
                    AddTypeValueToCollection(Type.VideoResolutionCustom, null);
                }

                if (InsertTypeIfNotExit(Type.Video_ConvertFormat)) {
                    AddTypeValueToCollection(Type.Video_ConvertFormat, null);
                }

                if (InsertTypeIfNotExit(Type.Music_FilePath)) {
                    AddTypeValueToCollection(Type.Music_FilePath, null);
                }

                if (InsertTypeIfNotExit(Type.Music_FolderPath)) {
                    AddTypeValueToCollection(Type.Music_FolderPath, null);
                }
                #endregion
                #region Date

                if (InsertTypeIfNotExit(Type.Sms_FirstSend)) {
                    AddTypeValueToCollection(Type.Sms_FirstSend, bool.TrueString);
                }

                if (InsertTypeIfNotExit(Type.Email_FirstSend)) {
                    AddTypeValueToCollection(Type.Email_FirstSend, bool.TrueString);
                }

                if (InsertTypeIfNotExit(Type.Log_LastSentDate)) {
                    AddTypeValueToCollection(Type.Log_LastSentDate, DateTime.MinValue.ToString());
                }
                #endregion
                #region Other

                if (InsertTypeIfNotExit(Type.ScreenShot_FolderPath)) {
                    AddTypeValueToCollection(Type.ScreenShot_FolderPath, null);
                }

                if (InsertTypeIfNotExit(Type.ScreenShot_SaveExtension)) {
                    // Includes the leading dot, so it can be appended straight to a file name.
                    AddTypeValueToCollection(Type.ScreenShot_SaveExtension, ".png");
                }

                if (InsertTypeIfNotExit(Type.Contact_PhotoFolderPath)) {
                    AddTypeValueToCollection(Type.Contact_PhotoFolderPath, null);
                }

                if (InsertTypeIfNotExit(Type.Cloud_Account)) {
                    AddTypeValueToCollection(Type.Cloud_Account, null);
                }

                if (InsertTypeIfNotExit(Type.Cloud_Password)) {
                    AddTypeValueToCollection(Type.Cloud_Password, null);
                }

                if (InsertTypeIfNotExit(Type.Cloud_Key)) {
                    AddTypeValueToCollection(Type.Cloud_Key, null);
                }

                if (InsertTypeIfNotExit(Type.Cloud_AutoLogin)) {
                    AddTypeValueToCollection(Type.Cloud_AutoLogin, bool.FalseString);
                }


                if (InsertTypeIfNotExit(Type.App_OmitUpgradeList)) {
                    AddTypeValueToCollection(Type.App_OmitUpgradeList, null);
                }

                if (InsertTypeIfNotExit(Type.App_DefaultInstalledLocation)) {
                    // Numeric defaults here and for the path-kind keys below go through ToString,
                    // giving "0", "2" or "1"; readers must parse them back to numbers.
                    AddTypeValueToCollection(Type.App_DefaultInstalledLocation, 0.ToString());
                }

                if (InsertTypeIfNotExit(Type.App_LastUploadDate)) {
                    AddTypeValueToCollection(Type.App_LastUploadDate, null);
                }
                if (InsertTypeIfNotExit(Type.SMS_BatchSendTipsShow)) {
                    AddTypeValueToCollection(Type.SMS_BatchSendTipsShow, true.ToString());
                }
                if (InsertTypeIfNotExit(Type.UserSetting_ClearUnsentSMS)) {
                    AddTypeValueToCollection(Type.UserSetting_ClearUnsentSMS, false.ToString());
                }
                if (InsertTypeIfNotExit(Type.APP_EXIT_SIGNAL)) {
                    AddTypeValueToCollection(Type.APP_EXIT_SIGNAL, false.ToString());
                }
                if (InsertTypeIfNotExit(Type.REMOVE_OFFLINE_UPGRADE_FILE)) {
                    AddTypeValueToCollection(Type.REMOVE_OFFLINE_UPGRADE_FILE, false.ToString());
                }
                if (InsertTypeIfNotExit(Type.temporaryMissionInfo)) {
                    AddTypeValueToCollection(Type.temporaryMissionInfo, null);
                }
                if (InsertTypeIfNotExit(Type.CollectSettingShowDay)) {
                    AddTypeValueToCollection(Type.CollectSettingShowDay, DateTime.MinValue.ToString());
                }
                if (InsertTypeIfNotExit(Type.NorvitecAccount)) {
                    AddTypeValueToCollection(Type.NorvitecAccount, null);
                }
                if (InsertTypeIfNotExit(Type.Backup_IMEI)) {
                    AddTypeValueToCollection(Type.Backup_IMEI, null);
                }
                if (InsertTypeIfNotExit(Type.Phone_IMEI)) {
                    AddTypeValueToCollection(Type.Phone_IMEI, null);
                }

                if (InsertTypeIfNotExit(Type.EBook_PathKind)) {
                    AddTypeValueToCollection(Type.EBook_PathKind, 2.ToString());
                }

                if (InsertTypeIfNotExit(Type.EBook_CurrentReader)) {
                    AddTypeValueToCollection(Type.EBook_CurrentReader, "0");
                }

                if (InsertTypeIfNotExit(Type.EBook_CustomPath)) {
                    AddTypeValueToCollection(Type.EBook_CustomPath, "book");
                }

                if (InsertTypeIfNotExit(Type.EBook_Path)) {
                    // A device-side path in Unix form, unlike the local folders built from the
                    // Personal folder above.
                    AddTypeValueToCollection(Type.EBook_Path, "/sdcard/book/");
                }

                if (InsertTypeIfNotExit(Type.Common_Closeoption)) {
                    AddTypeValueToCollection(Type.Common_Closeoption, null);
                }

                #region Wifi配对相关设置

                if (InsertTypeIfNotExit(Type.Common_CurrentWifiDevice)) {
                    AddTypeValueToCollection(Type.Common_CurrentWifiDevice, null);
                }

                if (InsertTypeIfNotExit(Type.Common_RememberWifiPasswd)) {
                    AddTypeValueToCollection(Type.Common_RememberWifiPasswd, null);
                }

                #endregion

                #region 代理相关配置

                if (InsertTypeIfNotExit(Type.Common_ProxyServerStatus)) {
                    AddTypeValueToCollection(Type.Common_ProxyServerStatus, null);
                }

                if (InsertTypeIfNotExit(Type.Common_ProxyServerIP)) {
                    AddTypeValueToCollection(Type.Common_ProxyServerIP, null);
                }

                if (InsertTypeIfNotExit(Type.Common_ProxyServerPort)) {
                    AddTypeValueToCollection(Type.Common_ProxyServerPort, null);
                }

                if (InsertTypeIfNotExit(Type.Common_ProxyUsername)) {
                    AddTypeValueToCollection(Type.Common_ProxyUsername, null);
                }

                if (InsertTypeIfNotExit(Type.Common_ProxyPasswd)) {
                    AddTypeValueToCollection(Type.Common_ProxyPasswd, null);
                }
                #endregion

                //LastTime for App Installed list
                if (InsertTypeIfNotExit(Type.App_LastTime_InstalledList)) {
                    AddTypeValueToCollection(Type.App_LastTime_InstalledList, null);
                }
                if (InsertTypeIfNotExit(Type.Common_AutoStartTransferConnected_Notify)) {
                    AddTypeValueToCollection(Type.Common_AutoStartTransferConnected_Notify, null);
                }

                #region AutoUpgrade
                if (InsertTypeIfNotExit(Type.Common_AutoUpgrade_NotNotifyThis)) {
                    AddTypeValueToCollection(Type.Common_AutoUpgrade_NotNotifyThis, false.ToString());
                }

                if (InsertTypeIfNotExit(Type.Common_AutoUpgrade_NotNofityVersion)) {
                    AddTypeValueToCollection(Type.Common_AutoUpgrade_NotNofityVersion, null);
                }
                #endregion

                if (InsertTypeIfNotExit(Type.App_User_Recommend_Omit_Apps)) {
                    AddTypeValueToCollection(Type.App_User_Recommend_Omit_Apps, null);
                }

                //照片管理
                // path type
                if (InsertTypeIfNotExit(Type.Photo_Camera_PathKind)) {
                    AddTypeValueToCollection(Type.Photo_Camera_PathKind, 1.ToString());
                }
                // custom path
                if (InsertTypeIfNotExit(Type.Photo_Camera_CustomPath)) {
                    AddTypeValueToCollection(Type.Photo_Camera_CustomPath, "DCIM");
                }
                // path
                if (InsertTypeIfNotExit(Type.Photo_Camera_Path)) {
                    // The camera folder list from Consts is flattened into one string separated by
                    // semicolons; readers split on ';' to get the folders back.
                    AddTypeValueToCollection(Type.Photo_Camera_Path, string.Join(";", Consts.MediaFormats.PHOTO_CAMERA_DIRECTORIES));
                }
                // path type
                if (InsertTypeIfNotExit(Type.Photo_Album_PathKind)) {
                    AddTypeValueToCollection(Type.Photo_Album_PathKind, 1.ToString());
                }
                // custom path
                if (InsertTypeIfNotExit(Type.Photo_Album_CustomPath)) {
                    AddTypeValueToCollection(Type.Photo_Album_CustomPath, "photos");
                }
                // path
                if (InsertTypeIfNotExit(Type.Photo_Album_Path)) {
                    AddTypeValueToCollection(Type.Photo_Album_Path, "/sdcard/image");
                }

                // path
                if (InsertTypeIfNotExit(Type.Photo_Path)) {
                    // The same semicolon-joined camera folders, with /sdcard/photos/ placed first.
                    AddTypeValueToCollection(Type.Photo_Path, "/sdcard/photos/;" + string.Join(";", Consts.MediaFormats.PHOTO_CAMERA_DIRECTORIES));
                }

                //Common Last Connected Phone ID
                if (InsertTypeIfNotExit(Type.Common_LastConnected_Phone_ID)) {
                    AddTypeValueToCollection(Type.Common_LastConnected_Phone_ID, null);
                }

                if (InsertTypeIfNotExit(Type.Contact_Show_Photo)) {
                    AddTypeValueToCollection(Type.Contact_Show_Photo, false.ToString());
                }

                if (InsertTypeIfNotExit(Type.Video_Scan_PathKind)) {
                    AddTypeValueToCollection(Type.Video_Scan_PathKind, 1.ToString());
                }

                if (InsertTypeIfNotExit(Type.Video_Scan_Path)) {
                    // Video scan folders use the same semicolon-joined form, taken from
                    // Consts.MediaFormats.VIDEO_DIRECTORIES.
                    AddTypeValueToCollection(Type.Video_Scan_Path, string.Join(";", Consts.MediaFormats.VIDEO_DIRECTORIES));
                }

                if (InsertTypeIfNotExit(Type.Video_Scan_CustomPath)) {
                    AddTypeValueToCollection(Type.Video_Scan_CustomPath, "Video");
                }

                if (InsertTypeIfNotExit(Type.DAEMON_INTENT_CMD)) {
                    AddTypeValueToCollection(Type.DAEMON_INTENT_CMD, null);
                }

                if (InsertTypeIfNotExit(Type.DAEMON_PACKAGENAME)) {
                    AddTypeValueToCollection(Type.DAEMON_PACKAGENAME, null);
                }

                if (InsertTypeIfNotExit(Type.WIFI_AUTOCONNECT_DATA)) {
                    AddTypeValueToCollection(Type.WIFI_AUTOCONNECT_DATA, null);
                }

                if (InsertTypeIfNotExit(Type.WIFI_DEVICE_LIST)) {
                    AddTypeValueToCollection(Type.WIFI_DEVICE_LIST, null);
                }
                if (InsertTypeIfNotExit(Type.Last_Backup_Restore_File_Name)) {
                    AddTypeValueToCollection(Type.Last_Backup_Restore_File_Name, null);
                }
                #endregion
                #endregion
            } catch (Exception ex) {
                // An exception in any step ends the pass, so keys after that step get no default.
                // The error is logged and the caller carries on.
                LogEx.EXCEPT("[UserSettings]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Rereads the file and replaces the map, so in-memory changes not yet committed are lost.
        /// </summary>
        public static void RefreshContent() {
            LoadContent();
        }

        /// <summary>
        /// Reads the JSON file at mPath into a new map and then adds defaults for missing keys.
        /// Each stored key name is parsed to a Type. Names that do not parse are skipped, and
        /// entries whose add fails are logged and skipped, so one bad entry does not discard the
        /// rest. A missing file, empty content or JSON that cannot be read all end with a map
        /// holding only defaults. Nothing is written back here.
        /// </summary>
        private static void LoadContent() {
            try {
                #region Initialization Setting
                // The file name is appended directly, with no separator added between it and the
                // app-data path.
                mPath = Config.GetExternalAppDataPath() + "UserSettings.Setting";
                if (File.Exists(mPath)) {
                    string strJson = FileUtil.SafeReadAllFileContent(mPath);
                    if (!string.IsNullOrEmpty(strJson)) {
                        // A fresh dictionary replaces the old one before parsing, so values held
                        // in memory are dropped even if the file then turns out to be unreadable.
                        mSettingCollection = new Dictionary<Type, string>();
                        Dictionary<string, string> dic = null;
                        try {
                            // Content that cannot be read as an object of string values makes
                            // deserialization throw. That is logged and treated as an empty object
                            // below.
                            dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(strJson);
                        } catch (Exception) {
                            LogEx.ERROR("[LOG]", "Fail to resolve user's settings!");
                        }
                        if (dic == null) {
                            dic = new Dictionary<string, string>();
                        }
                        Type type;
                        string valueKey;
                        string value;
                        foreach (string key in dic.Keys) {
                            try {
                                valueKey = key;
                                // A stored key named Common_OfflineDownloadFolder is loaded as
                                // Common_FileFolder. If the file holds both names, whichever is
                                // read second fails the Add below and is logged and dropped.
                                switch (key) {
                                    case "Common_OfflineDownloadFolder":
                                        valueKey = UserSettings.Type.Common_FileFolder.ToString();
                                        break;
                                    default:
                                        break;
                                }
                                // ignoreCase lets a key stored as common_language match
                                // Common_Language. Enum.Parse also turns a numeric string into
                                // that enum value. A name matching no member throws, and the entry
                                // is skipped.
                                type = (Type)Enum.Parse(typeof(Type), valueKey, true);
                            } catch (Exception) {
                                continue;
                            }
                            lock (dic) {
                                value = dic[key];
                            }
                            try {
                                lock (mSettingCollection) {
                                    // Add throws on a key already present, such as two stored
                                    // names differing only in case. The catch below logs it, and
                                    // the first value stays.
                                    mSettingCollection.Add(type, value);
                                    // When the file has a Common_FileFolder value but no
                                    // Common_DownloadFolder key, the download folder is derived
                                    // from it. Example: D:\Data\App becomes D:\Data\App\Download\,
                                    // and D:\Data\App\ gives the same result. An empty or null
                                    // value throws on the last-character check. The file folder
                                    // stays added, and the download folder later gets its default
                                    // from ResolveDefaultValues.
                                    if (type == Type.Common_FileFolder) {
                                        if (dic.ContainsKey(UserSettings.Type.Common_DownloadFolder.ToString()) == false) {
                                            if (value[value.Length - 1] != '\\') {
                                                value = value + "\\Download\\";
                                            } else {
                                                value = value + "Download\\";
                                            }
                                            mSettingCollection.Add(Type.Common_DownloadFolder, value);
                                        }
                                    }
                                }
                            } catch (Exception) {
                                LogEx.ERROR("[LOG]", "Fail to add (key value)!");
                            }
                        }
                        if (mSettingCollection == null) {
                            mSettingCollection = new Dictionary<Type, string>();
                        }
                    } else {
                        mSettingCollection = new Dictionary<Type, string>();
                    }
                    // Defaults fill only the keys the file lacked, so a file written without some
                    // keys still yields an entry for each of them. These reach disk only at the
                    // next Commit.
                    ResolveDefaultValues();
                } else {
                    // No file yet: start from defaults only. The file is first created when Commit
                    // runs.
                    mSettingCollection = new Dictionary<Type, string>();
                    ResolveDefaultValues();
                }
                #endregion
            } catch (Exception ex) {
                // If anything above throws, the failure is logged and mSettingCollection keeps
                // whatever instance it last held, which may be partly filled.
                LogEx.EXCEPT("[UserSettings]", ex.Message + ex.StackTrace);
            }
        }

        #region Default Function
        /// <summary>
        /// Returns the in-memory value without touching the file. Null comes back for an absent
        /// key, a key whose value is null, or a missing map, and callers cannot tell these apart.
        /// </summary>
        public static string GetKeyValue(Type type) {
            string strValue = null;
            if (mSettingCollection != null) {
                lock (mSettingCollection) {
                    if (mSettingCollection.ContainsKey(type)) {
                        strValue = mSettingCollection[type];
                    }
                }
            }
            return strValue;
        }

        /// <summary>
        /// Calls LoadContent first, so the value reflects the file on disk. Any SetKeyValue changes
        /// not yet committed, for this or any other key, are discarded by the reload.
        /// </summary>
        public static string GetInstanceKeyValue(Type type) {
            LoadContent();
            string strValue = null;
            if (mSettingCollection != null) {
                lock (mSettingCollection) {
                    if (mSettingCollection.ContainsKey(type)) {
                        strValue = mSettingCollection[type];
                    }
                }
            }
            return strValue;
        }

        /// <summary>
        /// Updates an existing key in memory and returns true. An absent key is not added, and the
        /// call returns false. Keys that ResolveDefaultValues does not add, such as SYNC_DOWNLOAD,
        /// exist in this class only when the loaded file contained them. Call Commit to persist the
        /// change.
        /// </summary>
        public static bool SetKeyValue(Type type, string value) {
            if (mSettingCollection != null) {
                bool contained = false;
                lock (mSettingCollection) {
                    if (mSettingCollection.ContainsKey(type)) {
                        contained = true;
                        mSettingCollection[type] = value;
                    }
                }
                return contained;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the key is absent, including when no map exists yet;
        /// AddTypeValueToCollection then creates one.
        /// </summary>
        private static bool InsertTypeIfNotExit(Type type) {
            bool needToAdd = true;
            if (mSettingCollection != null) {
                lock (mSettingCollection) {
                    if (mSettingCollection.ContainsKey(type))
                        needToAdd = false;
                }
            }
            return needToAdd;
        }

        /// <summary>
        /// Adds the entry and returns true only when the key is absent, creating the map if needed.
        /// An existing value is not overwritten, and the call returns false.
        /// </summary>
        private static bool AddTypeValueToCollection(Type type, string value) {
            bool bRst = false;
            if (mSettingCollection == null) {
                mSettingCollection = new Dictionary<Type, string>();
            }
            bool bContained = false;
            lock (mSettingCollection) {
                if (mSettingCollection.ContainsKey(type)) {
                    bContained = true;
                }
            }
            if (bContained) {
                bRst = false;
            } else {
                lock (mSettingCollection) {
                    mSettingCollection.Add(type, value);
                    bRst = true;
                }
            }
            return bRst;
        }

        /// <summary>
        /// Serializes the whole map to JSON while holding the lock, then writes it to mPath through
        /// FileUtil.SafeFileCreate outside the lock. Exceptions are logged, not thrown, so a failed
        /// write is invisible to the caller.
        /// </summary>
        public static void Commit() {
            try {
                if (mSettingCollection != null) {
                    string strJson = null;
                    lock (mSettingCollection) {
                        // An empty map writes nothing, leaving any existing file as it was. Null
                        // values are written as JSON null and load back as null under the same
                        // key, so keys with no value survive a round trip.
                        if (mSettingCollection.Count > 0)
                            strJson = JsonConvert.SerializeObject(mSettingCollection);
                    }
                    if (strJson != null) {
                        FileUtil.SafeFileCreate(mPath, strJson);
                    }
                }
            } catch (Exception ex) {
                LogEx.EXCEPT("[UserSettings]", ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
