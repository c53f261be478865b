/*
 * Groups string constants under one sealed class that has no logic or state of its own. Each value
 * is a compile-time constant copied into the code that reads it, and any comparison against it
 * with == or string.Equals is exact and case-sensitive, so callers must use the constant rather
 * than retype its text.
 */
namespace DALMEVIA.PCSuit.Messaging
{
    /// <summary>
    /// Only const fields appear, so no instance is ever needed. Every value in the set is distinct,
    /// even when case is ignored, so no two keys can be confused by an exact or a case-insensitive
    /// comparison.
    /// </summary>
    internal sealed class MessageKeys
    {
        /// <summary>
        /// Values follow several styles: some are wrapped in underscores, some repeat the
        /// upper-case name, some are lower-case words. The name does not always predict the value,
        /// so matching must go through the constant.
        /// </summary>
        public const string SHOW_MESSAGE = "_showMessage_";
        public const string _resetWelcome_ = "_resetWelcome_";
        public const string DO_SEARCH = "_doSearch_";
        public const string _reconnect_ = "_reconnect_";
        public const string INSTALL_UPDATE = "_installUpdate_";
        public const string DISABLE_TABS = "_disableTabs_";
        public const string SET_DEVICE_NAME = "_setDeviceName_";
        public const string REPAINT_WEBKIT = "_repaintWebkit_";
        /// <summary>
        /// REPAINT holds "repaint" and REPAINT_WEBKIT holds "_repaintWebkit_", so a comparison
        /// against one never matches the other.
        /// </summary>
        public const string REPAINT = "repaint";
        public const string APK_OUTOFDATE = "_apkOutOfDate_";
        /// <summary>
        /// The value "browser_url_change" is spelled differently from this constant's name.
        /// </summary>
        public const string BROWSER_URL_CHANGED = "browser_url_change";
        public const string CONNECT_DEVICE_ONUSBINSERT = "CONNECT_DEVICE_ONUSBINSERT";
        public const string CONNECT_DEVICE_ONUSBREMOVE = "CONNECT_DEVICE_ONUSBREMOVE";
        public const string CONNECT_DEVICE_ONAPPSTART = "CONNECT_DEVICE_ONAPPSTART";
        public const string CONNECT_DEVICE_ONRECONNECT = "CONNECT_DEVICE_ONRECONNECT";
        public const string CHANGE_STATE = "CHANGE_STATE";
        public const string UPDATE_SWITCHDEVICES_LABEL = "UPDATE_SWITCHDEVICES_LABEL";
        public const string ENABLE_SWITCHDEVICES_LABEL = "ENABLE_SWITCHDEVICES_LABEL";
        public const string DISABLE_SWITCHDEVICES_LABEL = "DISABLE_SWITCHDEVICES_LABEL";
        public const string LOAD_WELCOME_VIEW = "LOAD_WELCOME_VIEW";
        public const string RESCAN_DEVICES = "RESCAN_DEVICES";
        public const string SWITCH_DISCONNECT_VIEW = "SWITCH_DISCONNECT_VIEW";
        public const string HIDE_CONNECTION_MODE = "HIDE_CONNECTION_MODE";
        public const string SHOW_CONNECTION_MODE = "SHOW_CONNECTION_MODE";
        public const string SHOW_DEVICE_GUID = "SHOW_DEVICE_GUID";
        public const string UPDATE_APK_OK = "UPDATE_APK_OK";
        public const string UPDATE_APK_NOK = "UPDATE_APK_NOK";
        /// <summary>
        /// From here through _switch_tab_ each constant's name matches its value letter for letter.
        /// </summary>
        public const string welcome = "welcome";
        public const string contact = "contact";
        public const string smsbox = "smsbox";
        public const string smslist = "smslist";
        public const string newsms = "newsms";
        public const string smscontract = "smscontract";
        public const string smssend = "smssend";
        public const string music = "music";
        public const string backup = "backup";
        public const string restore = "restore";
        public const string application = "application";
        public const string appslist = "appslist";
        public const string cloudpage = "cloudpage";
        public const string login = "login";
        public const string register = "register";
        public const string settings = "settings";
        public const string video = "video";
        public const string retrievepassword = "retrievepassword";
        public const string task = "task";
        public const string taskstatus = "taskstatus";
        public const string portal = "portal";
        public const string common = "common";
        public const string ebook = "ebook";
        public const string photo = "photo";
        public const string _open_internet_link_ = "_open_internet_link_";
        public const string _switch_tab_ = "_switch_tab_";
        public const string open_video_portal = "open_video_portal";
        public const string toWelcomeTab = "toWelcomeTab";
        /// <summary>
        /// tobackup and torestore are lower-case names whose values are "toBackup" and "toRestore".
        /// A case-sensitive comparison written with the name's spelling would not match.
        /// </summary>
        public const string tobackup = "toBackup";
        public const string torestore = "toRestore";
        public const string toResumeBackup = "toResumeBackup";
        public const string toResumeRestore = "toResumeRestore";
        public const string toSmsTab = "toSmsTab";
        public const string toMusicTab = "toMusicTab";
        public const string toContactTab = "toContactTab";
        public const string toApptTab = "toApptTab";
        public const string toVideoTab = "toVideoTab";
        public const string toEBookTab = "toEBookTab";
        public const string toPhotoTab = "toPhotoTab";
        /// <summary>
        /// The COMMAND_ constants hold compact lower-case values. COMMAND_REPORT_TIMING holds
        /// "netloadingtime", which shares no spelling with its name.
        /// </summary>
        public const string COMMAND_PROCESS_STARTUP = "commandprocessstartup";
        public const string COMMAND_PROCESS_RUNNING = "commandprocessrunning";
        public const string COMMAND_REPORT_TIMING = "netloadingtime";
        public const string COMMAND_PORTAL_SET_TOOLBAR = "portalsettoolbar";
        public const string showMainForm = "showMainForm";
        /// <summary>
        /// These four values shorten their names, e.g. showInteruptBRInfo is "showbrinfo" and
        /// hideInteruptBackupInfo is "hidebackupinfo".
        /// </summary>
        public const string showInteruptBRInfo = "showbrinfo";
        public const string hideInteruptBRInfo = "hidebrinfo";
        public const string hideInteruptBackupInfo = "hidebackupinfo";
        public const string hideInteruptRestoreInfo = "hiderestoreinfo";
        public const string canelFormTopMost = "canelformtopmost";
    }
}
