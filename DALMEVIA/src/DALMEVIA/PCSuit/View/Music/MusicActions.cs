/*
 * Defines the string names of music commands; LrcPicFetchWorker passes KUWO_PARAM and
 * INSERT_LRCPIC to MusicCommand.ExecuteJsonCmd along with a JSON payload. Only the string value
 * reaches the other side, not the C# name, and several names differ from their values, e.g.
 * ADD_FAV is "music_addto_fav" and SEARCH_LOCAL is "music_local_search". Most values begin with
 * "music_"; the loading, refresh, reset-search and portal enter and leave ones do not. All values
 * are distinct.
 */
namespace DALMEVIA.PCSuit.View.Music
{
    /// <summary>
    /// Being const, each value is copied into calling code at compile time, so a change reaches
    /// other assemblies only after they are rebuilt.
    /// </summary>
    class MusicActions
    {
        /// <summary>
        /// The text of an empty JSON object.
        /// </summary>
        public const string EMPTY_JSON = "{}";

        public const string SHOWLOADING = "load_showLoading";
        public const string HIDELOADING = "load_hideLoading";
        public const string M_INIT = "music_init_list";
        public const string M_JSINIT = "music_js_init_list";
        public const string M_FINISHINIT = "music_finish_init_list";
        public const string M_QUERY = "music_query_list";
        public const string M_REFRESH = "refresh_list_all";
        public const string M_PROGRESS = "music_progress";
        public const string M_LOG = "music_log_common";
        public const string M_ERROR = "music_error";
        public const string M_SHOW_PORTAL = "music_show_portal";
        public const string M_SET_GUID = "music_set_guid";
        public const string SHOW_LIST = "music_show_list";
        public const string INSERT_LIST = "music_insert_list";
        public const string DELETE_LIST = "music_delete_list";
        public const string UPDATE_LIST = "music_update_list";
        public const string INSERT_SONG = "music_insert_song";
        public const string DELETE_SONG = "music_delete_song";
        public const string REMOVE_SONG = "music_remove_song";
        public const string UPDATE_SONG = "music_update_song";
        public const string ADDTO_LIST = "music_addto_list";
        public const string ADD_FAV = "music_addto_fav";
        public const string REMOVE_FAV = "music_remove_fav";
        public const string CHANGE_FAV = "music_change_fav";
        /// <summary>
        /// LrcPicFetchWorker sends a serialized TrackDetails under this name and reads the reply as
        /// TrackDetails, including lrcfile, albumpic, artistpic and their remote fields.
        /// </summary>
        public const string KUWO_PARAM = "music_kuwo_params";
        /// <summary>
        /// The value says sdcard where the constant name says CDCARD; the other side sees only the
        /// value.
        /// </summary>
        public const string CDCARD_INFO = "music_sdcard_info";
        public const string INIT_LRCPIC = "music_init_lrcpic";
        /// <summary>
        /// Carries a serialized SongSaveInfo with the pushed lyric and picture paths, or null for
        /// those the KUWO_PARAM reply already named remotely.
        /// </summary>
        public const string INSERT_LRCPIC = "music_insert_lrcpic";
        public const string RINGTONE_SET = "music_ringtone_set";
        public const string RESET_SEARCH = "page_reset_search";
        public const string TASKVIEW_LOCAL_RETRY = "music_taskview_local_retry";
        public const string TASKVIEW_LOCAL_DELETE = "music_taskview_local_delete";
        public const string TASKVIEW_INTERNET_RETRY = "music_taskview_internet_retry";
        public const string TASKVIEW_INTERNET_DELETE = "music_taskview_internet_delete";
        public const string IMPORT_LOCAL_SHOW = "music_import_local_show";
        public const string IMPORT_LOCAL_DIR = "music_import_local_dir";
        public const string IMPORT_LOCAL_FILE = "music_import_local_files";
        /// <summary>
        /// This value is another value plus a suffix, as are BATCH_LRCPIC_CANCEL and
        /// LIST_SEARCH_CANCEL, so matching must compare whole strings, not prefixes.
        /// </summary>
        public const string IMPORT_LOCAL_FILE_START = "music_import_local_files_start";
        public const string IMPORT_LOCAL_DELETE = "music_import_local_delete";
        public const string IMPORT_LOCAL_CLEAR = "music_import_local_clear";
        public const string IMPORT_LOCAL_SYNC = "music_import_local_sync";
        public const string IMPORT_LOCAL_START = "music_import_local_start";
        public const string IMPORT_LOCAL_QUIT = "music_import_local_quit";
        public const string IMPORT_INTERNET_SHOW = "music_import_internet_show";
        public const string IMPORT_INTERNET_SEARCH = "music_import_internet_search";
        public const string IMPORT_INTERNET_SEARCH_SELECT = "music_import_internet_search_select";
        public const string IMPORT_INTERNET_SEARCH_QUIT = "music_import_internet_search_quit";
        public const string IMPORT_INTERNET_DELETE = "music_import_internet_delete";
        public const string IMPORT_INTERNET_CLEAR = "music_import_internet_clear";
        public const string IMPORT_INTERNET_START = "music_import_internet_start";
        public const string IMPORT_INTERNET_QUIT = "music_import_internet_quit";
        public const string SELECT_DIR = "music_select_dir";
        public const string SELECT_FILE = "music_select_files";
        public const string SEARCH_SONG = "music_search_song";
        public const string SEARCH_SELECT = "music_search_select";
        public const string SEARCH_CANCEL = "music_search_cancel";
        public const string SEARCH_LOCAL = "music_local_search";
        /// <summary>
        /// The value reverses the word order of the name, unlike IMPORT_LOCAL_SHOW and
        /// IMPORT_INTERNET_SHOW.
        /// </summary>
        public const string IMPORT_SHOW = "music_show_import";
        public const string IMPORT_CLEAR = "music_import_clear";
        public const string IMPORT_DELETE = "music_import_delete";
        public const string IMPORT_SYNC = "music_import_sync";
        public const string IMPORT_SONG = "music_import_songs";
        public const string IMPORT_QUIT = "music_import_quit";
        public const string IMPORT_CANCEL = "music_import_cancel";
        public const string IMPORT_PROGRESS = "music_import_progress";
        public const string ARTIST_PIC = "music_artist_pic";
        public const string SHOW_LRCPIC = "music_show_lrcpic";
        public const string BATCH_LRCPIC = "music_batch_lrcpic";
        public const string BATCH_LRCPIC_CANCEL = "music_batch_lrcpic_cancel";
        public const string COPY_LRC = "music_notjson_copy";
        public const string STOP_SONG = "music_stop_song";
        public const string PLAY_SONG = "music_play_song";
        public const string PLAY_LOCAL = "music_play_localsong";
        public const string PULL_PROGRESS = "music_pull_progress";
        public const string GET_VOLUME = "music_play_getvolume";
        public const string GET_PLAYPOS = "music_play_getposition";
        public const string SET_VOLUME = "music_play_setvolume";
        public const string SET_PLAYPOS = "music_play_setposition";
        public const string SEARCH_RESULT = "music_search_result";
        public const string LIST_SEARCH = "music_search_list";
        public const string LIST_SEARCH_CANCEL = "music_search_list_cancel";
        public const string PORTAL_MUSIC_URL = "music_portal_music_url";
        /// <summary>
        /// This value extends the value of PORTAL_MUSIC_URL, another pair that only an exact
        /// comparison tells apart.
        /// </summary>
        public const string PORTAL_MUSIC_URL_ARRAY = "music_portal_music_url_array";
        public const string PORTAL_MUSIC_SEARCH = "music_portal_music_search";
        public const string PORTAL_SEARCH_SHOW = "music_portal_search_show";
        public const string PORTAL_LIST_ADD = "music_portal_list_add";
        public const string PORTAL_LIST_DELETE = "music_portal_list_delete";
        public const string PORTAL_LIST_ADD_REMOTE = "music_portal_list_add_remote";
        public const string PORTAL_LIST_DELETE_REMOTE = "music_portal_list_delete_remote";
        public const string HIDE_OFFLINE = "music_hide_offline";
        /// <summary>
        /// Unlike the other values, these two contain no underscore and no prefix.
        /// </summary>
        public const string PORTAL_ENTER = "portalenter";
        public const string PORTAL_LEAVE = "portalleave";
    }
}
