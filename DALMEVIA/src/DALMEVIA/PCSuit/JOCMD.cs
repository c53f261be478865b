namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// Command codes sent to the phone; each feature owns a block of one hundred values bounded by
	/// its MIN and MAX.
	/// </summary>
	public enum JOCMD
	{
		JO_SYS_MIN = 50,          // system commands
		JO_SYS_PROGRESS,
		JO_SYS_MAX = 99,
		
		///////////////////////////////////////////////
		JO_MUSIC_MIN = 100,
		/// <summary>
		/// Takes 101 implicitly from JO_MUSIC_MIN.
		/// </summary>
		JO_MUSIC_INIT_LIST,       // init list and last reply list index. Notes: only named-list
		JO_MUSIC_SHOW_LIST,       // reply list,  max 100 songs per list
		
		/// <summary>
		/// Explicit values start subgroups; the members after each one count up from it.
		/// </summary>
		JO_MUSIC_INSERT_LIST = 111,// insert playlist name in playlist table
		JO_MUSIC_DELETE_LIST,     // delete playlist name in playlist table
		JO_MUSIC_UPDATE_LIST,     // update playlist name in playlist table
		
		JO_MUSIC_INSERT_SONG = 121,// insert song in songs table
		JO_MUSIC_DELETE_SONG,     // delete song in songs table
		JO_MUSIC_REMOVE_SONG,     // delete song in playlist table (remove)
		JO_MUSIC_UPDATE_SONG,     // update song in songs table
		
		JO_MUSIC_ADDTO_LIST = 131,// add song to playlist
		JO_MUSIC_ADDTO_FAV,       // add song to favorite list
		JO_MUSIC_REMOVE_FAV,      // remove song from favorite list
		
		JO_MUSIC_KUWO_PARAMS = 141,// parameters for KUWO download
		JO_MUSIC_SDCARD_INFO,
		JO_MUSIC_INIT_LRCPIC,
		JO_MUSIC_INSERT_LRCPIC,
		
		JO_MUSIC_RINGTONE_SET = 150,
		
		JO_MUSIC_MAX = 199,
		///////////////////////////////////////////////
		
		
		
		
		///////////////////////////////////////////////
		JO_RESTORE_MIN = 200,
        JO_RESTORE_CONTACTS,      // backup/restore : contacts
        JO_RESTORE_SMS,           // backup/restore : sms
        JO_RESTORE_SETTINGS,      // backup/restore : settings
        JO_RESTORE_REFRESH_BACKUP,// backup/restore : refresh backup
        JO_RESTORE_INIT_BACKUP,// backup/restore : init backup
        JO_RESTORE_DO_BACKUP,     // backup/restore : do backup
        /// <summary>
        /// Out of sequence: 222 sits after the 210 to 218 run, so it is not part of the implicit
        /// count.
        /// </summary>
        JO_RESTORE_DO_BACKUP2CLOUD = 222,     // backup/restore : do backup

        /// <summary>
        /// Reset to 207 so the next two members land on 208 and 209.
        /// </summary>
        JO_RESTORE_INIT_RESTORE = 207,// backup/restore : init restore
        JO_RESTORE_SHOW_RESTORE_CHECK, // backup/restore : show restore check
        JO_RESTORE_DO_RESTORE,    // backup/restore : do restore
        /// <summary>
        /// 225 stays clear of the 210 to 218 values that follow.
        /// </summary>
        JO_RESTORE_DO_RESTOREFROMCLOUD = 225,    // backup/restore : do restore
        
        /// <summary>
        /// Continues to 218; any member added here shifts nothing above 222 but must not reach 222.
        /// </summary>
        JO_RESTORE_OPEN_READ = 210, //backup/restore: open read cache file
        JO_RESTORE_READ, //backup/restore: read cache file
        JO_RESTORE_CLOSE_READ, //backup/restore: close read cache file
        
        JO_RESTORE_READFROMCLOUD,
        JO_RESTORE_CLOSE_READFROMCLOUD,
        JO_RESTORE_BACKUP_APP,
        JO_RESTORE_UPDATE_APP_PROGRESS,
        JO_RESTORE_DONOT_SEND,
        JO_RESTORE_RESTORE_APP,
        JO_RESTORE_UPDATE_RESTORE_APP_PROGRESS,
        
        
        JO_RESTORE_MAX = 299,
		///////////////////////////////////////////////
		
		///////////////////////////////////////////////
		JO_REMOTE_CMMAND = 300,
        JO_REMOTE_OPEN_WRITE, //remote: open write cache file
        JO_REMOTE_WRITE, //remote: write cache file
        JO_REMOTE_CLOSE_WRITE, //remote: close write cache file
		JO_REMOTE_MAX = 399,
		///////////////////////////////////////////////
	}
}
