/*
 * Holds the shared string keys that AppActions and BackupActions inherit.
 */
namespace DALMEVIA.PCSuit.View
{
    /// <summary>
    /// These are public const fields, so their values are copied into any compiled code that uses
    /// them. Changing a value means rebuilding every assembly that refers to it.
    /// </summary>
    public class Actions
    {
        public const string PAGE_EVENT_DISPATCHER = "page_event_dispatcher";
        public const string PAGE_ERROR_HANDLER = "page_error_handler";
        public const string SENDER_CONTACT_SEARCH = "sendercontactsearch";
        public const string PAGE_READY = "page_ready";
        public const string ACTION_START = "startaction";
        public const string ACTION_FINISH = "finishaction";
        public const string LINK_OPEN = "openlink";
        public const string SEND_MAIL = "sendmail";
        public const string SELECTOR_GROUP_SHOW = "selectorgroupshow";
        public const string do_switchtab = "do_switchtab";
        public const string rebuildsidebar = "rebuildsidebar";
        public const string SELECTOR_CONTACT_SEARCH = "selectorcontactsearch";
        public const string GET_ISFIRSTTIME_USED = "getisfirsttimeused";
        public const string PROGRESS_SHW = "showprogress";
        /// <summary>
        /// These three values start with a capital letter, unlike the lowercase keys around them,
        /// so any exact comparison must match that case.
        /// </summary>
        public const string SWITCH_MODE = "SwitchMode";
        public const string OFFLINE = "Offline";
        public const string ONLINE = "Online";
        public const string SMS_SENDER_PROVIDER = "smssenderprovider";
        public const string SMS_GLOBAL_SENDER = "globalsendsms";
        public const string GET_SDCARD_SIZE = "getsdcardsize";
    }
}
