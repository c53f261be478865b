/*
 * Holds compile-time string constants grouped by feature: loading screen, list and song edits,
 * favourites, ringtones, task view, local and internet import, search, lyrics and pictures,
 * playback, and the portal. Most values start with "music_"; the loading, search-reset, refresh,
 * portal enter and leave, and install actions do not. No two constants share a value, so each
 * string names exactly one action.
 */
namespace MusicMessages
{
    /// <summary>
    /// WEBUI 中javascript与后台交互的动作命令
    /// </summary>
    class MusicMessageNames
    {
        /// <summary>
        /// An empty JSON object literal; given to Response.ToContent it parses to an empty object
        /// rather than null, unlike an empty string.
        /// </summary>
        public const string EMPTY_JSON = "{}";
        /// <summary>
        /// Unlike the rest, these values contain capitals, which matter to any case-sensitive
        /// string match.
        /// </summary>
        public const string SHOWLOADING = "load_showLoading";//显示加载画面
        public const string HIDELOADING = "load_hideLoading";//隐藏加载画面



        /// <summary>
        /// The parentheses around the values change nothing; each is still a const, which the
        /// compiler copies into every place it is used, so changing a value means rebuilding the
        /// code that uses it.
        /// </summary>
        public const string M_INIT = ("music_init_list");//初始化列表,准备所有必要数据,app_music.js中执行的初始化动作
        public const string M_JSINIT = ("music_js_init_list");//初始化列表,准备所有必要数据_Js
        public const string M_FINISHINIT = ("music_finish_init_list");//初始化完成,用户触发事件后的初始化动作
        public const string M_QUERY = ("music_query_list");//查询列表
        /// <summary>
        /// Its value lacks the "music_" prefix despite the M_ name.
        /// </summary>
        public const string M_REFRESH = ("refresh_list_all");//刷新当前列表
        public const string M_PROGRESS = ("music_progress");//进度
        public const string M_LOG = ("music_log_common");
        public const string M_ERROR = ("music_error");
        public const string M_SHOW_PORTAL = ("music_show_portal");//显示音乐门户
        public const string M_SET_GUID = ("music_set_guid");//设置guid
        /// <summary>
        /// List-level show, insert, delete and update each have their own value.
        /// </summary>
        public const string SHOW_LIST = ("music_show_list");
        public const string INSERT_LIST = ("music_insert_list");
        public const string DELETE_LIST = ("music_delete_list");
        public const string UPDATE_LIST = ("music_update_list");

        /// <summary>
        /// DELETE_SONG and REMOVE_SONG are separate values and so separate actions.
        /// </summary>
        public const string INSERT_SONG = ("music_insert_song");
        public const string DELETE_SONG = ("music_delete_song");
        public const string REMOVE_SONG = ("music_remove_song");
        public const string UPDATE_SONG = ("music_update_song");

        public const string ADDTO_LIST = ("music_addto_list");
        public const string ADD_FAV = ("music_addto_fav");
        public const string REMOVE_FAV = ("music_remove_fav");
        public const string CHANGE_FAV = ("music_change_fav");
        public const string KUWO_PARAM = ("music_kuwo_params");
        /// <summary>
        /// The constant is spelled CDCARD while its value says sdcard, so a search by either
        /// spelling finds only one of them.
        /// </summary>
        public const string CDCARD_INFO = ("music_sdcard_info");

        public const string INIT_LRCPIC = ("music_init_lrcpic");//初始化词曲
        public const string INSERT_LRCPIC = ("music_insert_lrcpic");//插入词曲

        public const string RINGTONE_SET = ("music_ringtone_set");//设置铃声信息
        public const string RINGTONE_DELETE = ("music_ringtone_delete");//删除铃声信息
        public const string RINGTONE_UPDATE = ("music_ringtone_update");//更新铃声提示
        public const string SHOW_RINGTONE_LIST = ("music_show_ringtone_list");//显示铃声列表

        /// <summary>
        /// Prefixed "page_" rather than "music_".
        /// </summary>
        public const string RESET_SEARCH = ("page_reset_search");//重置搜索框

        /// <summary>
        /// The local and internet task-view retry and delete actions have distinct values even
        /// though their comments read the same.
        /// </summary>
        public const string TASKVIEW_LOCAL_RETRY = ("music_taskview_local_retry");//任务管理 - 重试
        public const string TASKVIEW_LOCAL_DELETE = ("music_taskview_local_delete");//任务管理 - 删除
        public const string TASKVIEW_INTERNET_RETRY = ("music_taskview_internet_retry");//任务管理 - 重试
        public const string TASKVIEW_INTERNET_DELETE = ("music_taskview_internet_delete");//任务管理 - 删除
        //本地导入面板相关
        public const string IMPORT_LOCAL_SHOW = ("music_import_local_show");//显示本地导入歌曲
        public const string IMPORT_LOCAL_DIR = ("music_import_local_dir");//添加目录
        /// <summary>
        /// The name says FILE but the value ends in "files"; the _START variant below adds "_start"
        /// to that value.
        /// </summary>
        public const string IMPORT_LOCAL_FILE = ("music_import_local_files");//添加文件
        public const string IMPORT_LOCAL_FILE_START = ("music_import_local_files_start");//添加文件-开始选择本地导入的文件
        public const string IMPORT_LOCAL_DELETE = ("music_import_local_delete");//删除歌曲
        public const string IMPORT_LOCAL_CLEAR = ("music_import_local_clear");//清空歌曲
        public const string IMPORT_LOCAL_SYNC = ("music_import_local_sync");//开始扫描
        public const string IMPORT_LOCAL_START = ("music_import_local_start");//开始传输
        public const string IMPORT_LOCAL_QUIT = ("music_import_local_quit");//退出本地导入界面

        //网络导入界面相关

        public const string IMPORT_INTERNET_SHOW = ("music_import_internet_show");//显示网络导入歌曲
        /// <summary>
        /// Internet import mirrors the local panel's delete, clear, start and quit steps, adding
        /// search, select and search-quit.
        /// </summary>
        public const string IMPORT_INTERNET_SEARCH = ("music_import_internet_search");//搜索歌曲
        public const string IMPORT_INTERNET_SEARCH_SELECT = ("music_import_internet_search_select");//选择搜索结果
        public const string IMPORT_INTERNET_SEARCH_QUIT = ("music_import_internet_search_quit");//退出搜索
        public const string IMPORT_INTERNET_DELETE = ("music_import_internet_delete");//删除已选中的歌曲
        public const string IMPORT_INTERNET_CLEAR = ("music_import_internet_clear");//清空待下载的歌曲
        public const string IMPORT_INTERNET_START = ("music_import_internet_start");//开始下载
        public const string IMPORT_INTERNET_QUIT = ("music_import_internet_quit");//退出网络导入界面

        public const string SELECT_DIR = ("music_select_dir");
        /// <summary>
        /// Same singular-name, plural-value pattern as IMPORT_LOCAL_FILE.
        /// </summary>
        public const string SELECT_FILE = ("music_select_files");

        public const string SEARCH_SONG = ("music_search_song");
        public const string SEARCH_SELECT = ("music_search_select");
        public const string SEARCH_CANCEL = ("music_search_cancel");
        /// <summary>
        /// Its value puts "local" before "search", unlike the other search values.
        /// </summary>
        public const string SEARCH_LOCAL = ("music_local_search");

        /// <summary>
        /// Import actions without LOCAL or INTERNET in the name; their values still differ from
        /// those panels' values, e.g. "music_import_clear" versus "music_import_local_clear".
        /// </summary>
        public const string IMPORT_SHOW = ("music_show_import");//显示导入歌曲面板
        public const string IMPORT_CLEAR = ("music_import_clear");
        public const string IMPORT_DELETE = ("music_import_delete");
        public const string IMPORT_SYNC = ("music_import_sync");//开始导入
        public const string IMPORT_SONG = ("music_import_songs");//内部使用命令，后台导入歌曲
        public const string IMPORT_QUIT = ("music_import_quit");//退出
        public const string IMPORT_CANCEL = ("music_import_cancel");

        public const string IMPORT_PROGRESS = ("music_import_progress");


        public const string ARTIST_PIC = ("music_artist_pic");

        public const string SHOW_LRCPIC = ("music_show_lrcpic");
        public const string BATCH_LRCPIC = ("music_batch_lrcpic");//开始同步作者、词曲
        public const string BATCH_LRCPIC_CANCEL = ("music_batch_lrcpic_cancel");//中断同步作者、词曲
        /// <summary>
        /// The value contains "notjson"; Response.ToContent hands text that fails JSON parsing on
        /// as a plain string.
        /// </summary>
        public const string COPY_LRC = ("music_notjson_copy");//客户端发lrc歌词
        public const string STOP_SONG = ("music_stop_song");
        public const string READY_SONG = ("music_ready_song");
        public const string PLAY_SONG = ("music_play_song");
        public const string PLAY_LOCAL = ("music_play_localsong");
        public const string PULL_PROGRESS = ("music_pull_progress");

        /// <summary>
        /// Getters and setters come in pairs for volume and play position, all under "music_play_".
        /// </summary>
        public const string GET_VOLUME = ("music_play_getvolume");
        public const string GET_PLAYPOS = ("music_play_getposition");
        public const string SET_VOLUME = ("music_play_setvolume");
        public const string SET_PLAYPOS = ("music_play_setposition");

        public const string SEARCH_RESULT = ("music_search_result");
        public const string LIST_SEARCH = ("music_search_list");
        public const string LIST_SEARCH_CANCEL = ("music_search_list_cancel");

        public const string PORTAL_MUSIC_URL = ("music_portal_music_url");
        public const string PORTAL_MUSIC_URL_ARRAY = ("music_portal_music_url_array");//批量取URL
        public const string PORTAL_MUSIC_SEARCH = ("music_portal_music_search");
        public const string PORTAL_SEARCH_SHOW = ("music_portal_search_show");//显示搜索歌曲框

        public const string PORTAL_LIST_ADD = ("music_portal_list_add");
        public const string PORTAL_LIST_DELETE = ("music_portal_list_delete");

        /// <summary>
        /// The _REMOTE pair extends the values of PORTAL_LIST_ADD and PORTAL_LIST_DELETE with
        /// "_remote".
        /// </summary>
        public const string PORTAL_LIST_ADD_REMOTE = ("music_portal_list_add_remote");//获取后台添加的列表，执行插入本地音乐列表
        public const string PORTAL_LIST_DELETE_REMOTE = ("music_portal_list_delete_remote");//获取后台删除的列表，执行删除本地音乐列表

        public const string HIDE_OFFLINE = ("music_hide_offline");//离线隐藏WEBUI
        public const string LOAD_DEFAULT = ("music_load_default");//加载默认音乐


        /// <summary>
        /// These two values have no prefix or underscore at all.
        /// </summary>
        public const string PORTAL_ENTER = ("portalenter");
        public const string PORTAL_LEAVE = ("portalleave");

        /// <summary>
        /// Prefixed "api_", the only such value here.
        /// </summary>
        public const string API_INSTALL = ("api_install");
    }
}
