/*
 * Names the actions and page identifiers that the main window works with. These are
 * underscore-wrapped and upper-case action names, lower-case page or tab names, to-prefixed
 * navigation names, and two command-process state names.
 */
namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Sealed and holding only constants. Callers compare values, so a changed value must match the
    /// text used on the other side.
    /// </summary>
    internal sealed class MainFormActions
    {
        /// <summary>
        ///   显示信息
        /// </summary>
        public const string SHOW_MESSAGE = "_showMessage_";

        /// <summary>
        /// Naming styles vary from member to member. Only the value is the text that gets compared.
        /// </summary>
        public const string _resetWelcome_ = "_resetWelcome_";

        /// <summary>
        /// The name is upper-case, but the value is "_doSearch_", so the two differ in case and
        /// underscores.
        /// </summary>
        public const string DO_SEARCH = "_doSearch_";

        public const string _reconnect_ = "_reconnect_";

        public const string INSTALL_UPDATE = "_installUpdate_";

        public const string DISABLE_TABS = "_disableTabs_";

        public const string SET_DEVICE_NAME = "_setDeviceName_";

        public const string REPAINT_WEBKIT = "_repaintWebkit_";

        public const string REPAINT = "repaint";

        /// <summary>
        /// Four distinct connect triggers: USB insert, USB removal, application start and
        /// reconnect. Each has its own value.
        /// </summary>
        public const string CONNECT_DEVICE_ONUSBINSERT = "CONNECT_DEVICE_ONUSBINSERT";

        public const string CONNECT_DEVICE_ONUSBREMOVE = "CONNECT_DEVICE_ONUSBREMOVE";

        public const string CONNECT_DEVICE_ONAPPSTART = "CONNECT_DEVICE_ONAPPSTART";

        public const string CONNECT_DEVICE_ONRECONNECT = "CONNECT_DEVICE_ONRECONNECT";

        public const string CHANGE_STATE = "CHANGE_STATE";

        public const string UPDATE_SWITCHDEVICES_LABEL = "UPDATE_SWITCHDEVICES_LABEL";

        /// <summary>
        /// Split over several lines, but it is one ordinary constant whose value equals its name.
        /// </summary>
        public const string ENABLE_SWITCHDEVICES_LABEL
            =
            "ENABLE_SWITCHDEVICES_LABEL";

        public const string DISABLE_SWITCHDEVICES_LABEL
            =
            "DISABLE_SWITCHDEVICES_LABEL";

        public const string LOAD_WELCOME_VIEW = "LOAD_WELCOME_VIEW";

        public const string RESCAN_DEVICES = "RESCAN_DEVICES";

        public const string SWITCH_DISCONNECT_VIEW = "SWITCH_DISCONNECT_VIEW";

        public const string HIDE_CONNECTION_MODE = "HIDE_CONNECTION_MODE";

        public const string SHOW_CONNECTION_MODE = "SHOW_CONNECTION_MODE";

        public const string SHOW_DEVICE_GUID = "SHOW_DEVICE_GUID";

        /// <summary>
        /// The lower-case members from here on hold values equal to their own names.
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

        public const string appslist = "appslist";

        public const string cloudpage = "cloudpage";

        public const string login = "login";

        public const string register = "register";

        public const string settings = "settings";

        public const string video = "video";

        public const string retrievepassword = "retrievepassword";

        /// <summary>
        /// task and taskstatus are separate values, so a status update and the task page do not
        /// collide.
        /// </summary>
        public const string task = "task";
        public const string taskstatus = "taskstatus";

        public const string portal = "portal";

        public const string common = "common";

        public const string ebook = "ebook";

        public const string photo = "photo";

        public const string _open_internet_link_ = "_open_internet_link_";

        public const string _switch_tab_ = "_switch_tab_";

        public const string open_video_portal = "open_video_portal";

        /// <summary>
        /// The value is camel-cased "toBackup", unlike the name; torestore has the same mismatch.
        /// </summary>
        public const string tobackup = "toBackup";

        public const string torestore = "toRestore";

        public const string toSmsTab = "toSmsTab";

        public const string toMusicTab = "toMusicTab";

        public const string toContactTab = "toContactTab";

        /// <summary>
        /// The value is spelled "toApptTab", exactly as the name.
        /// </summary>
        public const string toApptTab = "toApptTab";

        public const string toVideoTab = "toVideoTab";

        public const string toEBookTab = "toEBookTab";

        public const string toPhotoTab = "toPhotoTab";

        /// <summary>
        /// Both values are lower-case run-together words, unlike their names.
        /// </summary>
        public const string COMMAND_PROCESS_STARTUP = "commandprocessstartup";
        public const string COMMAND_PROCESS_RUNNING = "commandprocessrunning";
    }
}
