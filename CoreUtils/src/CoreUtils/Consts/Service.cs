/*
 * Command and error codes as enums. Each JOCMD group sits in a numeric band bounded by its _MIN
 * and _MAX members, and a member with no value of its own counts on from the previous one.
 */
namespace CoreUtils.Consts
{
    public enum JOCMD
    {
        // SYS Relative 50-99
        JO_SYS_MIN = 50,
        /// <summary>
        /// Takes 51, one past JO_SYS_MIN.
        /// </summary>
        JO_SYS_PROGRESS,
        JO_SYS_MAX = 99,
        // Music Relative 100-199
        JO_MUSIC_MIN = 100,
        JO_MUSIC_INIT_LIST,
        JO_MUSIC_SHOW_LIST,
        // 白名单
        JO_MUSIC_INSERT_LIST = 111,
        JO_MUSIC_DELETE_LIST,
        JO_MUSIC_UPDATE_LIST,
        // 歌曲
        JO_MUSIC_INSERT_SONG = 121,
        JO_MUSIC_DELETE_SONG,
        JO_MUSIC_REMOVE_SONG,
        JO_MUSIC_UPDATE_SONG,
        // 白名单歌曲关系
        JO_MUSIC_ADDTO_LIST = 131,
        JO_MUSIC_ADDTO_FAV,
        JO_MUSIC_REMOVE_FAV,
        // Kuwo
        JO_MUSIC_KUWO_PARAMS = 141,
        JO_MUSIC_SDCARD_INFO = 142,
        JO_MUSIC_INIT_LRCPIC = 143,
        JO_MUSIC_INSERT_LRCPIC = 144,
        // Ringtone
        JO_MUSIC_RINGTONE_SET = 150,
        JO_MUSIC_RINGTONE_DELETE,
        JO_MUSIC_RINGTONE_UPDATE,
        JO_MUSIC_SHOW_RINGTONG_LIST,

        JO_MUSIC_MAX = 199,
        // Backup,Restore and Remote Write Relative
        JO_RESTORE_MIN = 200,
        JO_RESTORE_CONTACTS,
        JO_RESTORE_SMS,
        JO_RESTORE_SETTINGS,
        JO_RESTORE_REFRESH_BACKUP,
        JO_RESTORE_INIT_BACKUP,
        JO_RESTORE_DO_BACKUP,
        /// <summary>
        /// Set to 222 out of sequence; the next member resets the count to 207, so
        /// SHOW_RESTORE_CHECK is 208 and DO_RESTORE is 209.
        /// </summary>
        JO_RESTORE_DO_BACKUP2CLOUD = 222,
        JO_RESTORE_INIT_RESTORE = 207,
        JO_RESTORE_SHOW_RESTORE_CHECK,
        JO_RESTORE_DO_RESTORE,
        JO_RESTORE_DO_RESTOREFROMCLOUD = 225,
        /// <summary>
        /// Restarting at 210 gives READ 211 through UPDATE_RESTORE_APP_PROGRESS 219, which stays
        /// clear of the explicit 222 and 225.
        /// </summary>
        JO_RESTORE_OPEN_READ = 210,
        JO_RESTORE_READ,
        JO_RESTORE_CLOSE_READ,
        JO_RESTORE_READFROMCLOUD,
        JO_RESTORE_CLOSE_READFROMCLOUD,
        JO_RESTORE_BACKUP_APP,
        JO_RESTORE_UPDATE_APP_PROGRESS,
        JO_RESTORE_DONOT_SEND,
        JO_RESTORE_RESTORE_APP,
        JO_RESTORE_UPDATE_RESTORE_APP_PROGRESS,
        JO_RESTORE_MAX = 299,
        // Remote Write Relative
        JO_REMOTE_CMMAND=300,
        JO_REMOTE_OPEN_WRITE,
        JO_REMOTE_WRITE,
        JO_REMOTE_CLOSE_WRITE,
        JO_REMOTE_MAX = 399
    }

    /// <summary>
    /// 错误信息枚举
    /// </summary>
    public enum JOERROR
    {
        /// <summary>
        /// Implicit values start at 0, so JO_ERR_SUCCESS is 0 and JO_ERR_OBJ_NULL is 3.
        /// </summary>
        JO_ERR_SUCCESS,
        JO_ERR_UNKNOW,
        JO_ERR_EXCEPTION,
        JO_ERR_OBJ_NULL,
        // Music Relative Error From 100 To 199
        JO_ERR_PLAY_PULLING = 100,
        JO_ERR_PLAY_NULL,
        JO_ERR_PLAY_PULL_FAILED,
        JO_ERR_PLAY_FAILED,
    }
}
