/*
 * Action name strings for the video views, derived from Actions in the same way as ToolbarActions.
 * Each value is a lowercase string. Where these names are matched by a switch, as in
 * ToolbarView.ProcessRequest, the comparison is exact and case-sensitive, so changing a value
 * changes which incoming string matches.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    public class VideoActions : Actions
    {
        public const string VIDEOS_SHW = "showvideos";
        public const string ShowAddingHint = "showaddinghint";
        public const string VIDEOS_DEL = "deletevideos";
        public const string VIDEOS_EDT = "editvideos";
        public const string UPDATE_VIDEO_ICON = "updatevideoicon";
        public const string UPDATE_TASK = "updatetask";
        public const string REMOVE_TASK = "removetask";
        /// <summary>
        /// The value is removealltask and not deletealltask, so code that compares on the value
        /// must use that text.
        /// </summary>
        public const string DELETE_ALL_TASK = "removealltask";
        public const string START_TASK = "starttask";
        public const string STOP_TASK = "stoptask";
        public const string STOP_SUCCESS = "stoptasksuccess";
        public const string STOP_ERROR = "stoptaskerror";
        public const string PAUSE_TASK = "pausetask";
        public const string RESUME_TASK = "resumetask";
        public const string EXIT = "exit";
        public const string IMPORT_SUCCESS = "importsuccess";
        public const string IMPORT_ERROR = "importerror";
        public const string ADD_INTERNET_TASK = "addinternettask";
        /// <summary>
        /// Unlike most values here, the member name is PascalCase; only the value matters for
        /// matching.
        /// </summary>
        public const string IfAddRepeatedInternetTask = "ifaddrepeatedinternettask";
        public const string ADD_OFFLINE_INTERNET_TASK = "addofflineinternettask";

        /// <summary>
        /// 外站视频任务
        /// </summary>
        public const string ADD_OUTSIDE_INTERNET_TASK = "addoutsideinternettask";
        public const string ADD_FILE = "addfile";
        public const string ADD_FOLDER = "addfolder";
        public const string ADD_LOCAL_TASK = "addlocaltask";
        public const string SWITCH_MODE = "switchmode";       
        public const string SET_GUID = "setguid";
        public const string SEARCH = "search";
        public const string SELECT_HOT_VIDEOS = "selecthotvideos";
        public const string PORTAL_LIST_ADD = "portallistadd";
        public const string PORTAL_LIST_DELETE = "portallistdelete";
        public const string PORTAL_LIST_ADD_REMOTE = "portallistaddremote";
        public const string PORTAL_LIST_DELETE_REMOTE = "portallistdeleteremote";
        public const string START_REFRESH = "startrefresh";
        public const string FINISH_REFRESH = "finishrefresh";
        public const string PLAY_VIDEO = "playvideo";
        public const string PLAY_VIDEO_START = "playvideostart";
        public const string PLAY_VIDEO_CANCEL = "playvideocancel";
        public const string PULL_VIDEO_PROGRESS = "pullvideoprogress";
        public const string PLAY_LOCAL_VIDEO = "playlocalvideo";
        public const string PORTAL_SET_GUID = "portalsetguid";
        public const string PORTAL_ENTER = "portalenter";
        public const string PORTAL_LEAVE = "portalleave";
        public const string LOAD_DEFAULT = "loaddefault";
		public const string FormSettingsVideo = "formsettingsvideo";
        public const string OUTSEARCH = "outsearch";
        /// <summary>
        /// This is the only value with an underscore in it.
        /// </summary>
        public const string API_INSTALL = "api_install";
    }
}
