namespace BackupRestore
{
    /// <summary>
    /// Command ids 201-300 of the older backup/restore JSON exchange (BackupRestoreAdapter): the
    /// page commands sent to the phone and the reply ids it answers with. The two app-progress
    /// commands keep the numbers the page bridge sends raw (216, 219).
    /// </summary>
    enum CommandSet201_300
    {
        do_initpage = 201,
        CP_INITPAGE_RET,
        do_backup,
        CP_BACKUP_RET,
        CP_BACKUPTOCLOUD_RET,
        do_restoreinitpage,
        do_restoreinitdata,
        CP_RESTORE_INITDATA_RET,
        do_restore,
        CP_RESTORE_RET,
        CP_RESTORE_FROMCLOUD_RET,
        read_first_line,
        read_line,
        read_end,
        readfromcloud,
        CMD_CP_BACKUP_APP = 216,
        CMD_PC_BACKUP_APPDATA,
        readfromcloudend,
        CMD_CP_RESTORE_APP = 219,
        CMD_PC_RESTORE_APPDATA,
        CP_BACKUP_INITDATA_RET_FIRSTLINE,
        CP_BACKUP_INITDATA_RET_LINE,
        CP_BACKUP_INITDATA_RET_END,
        CP_BACKUP_INITDATA_RET_CLOUD_USERNAME,
        CP_BACKUP_INITDATA_RET_CLOUD_USERNAME_END,
        CMD_PC_PROGRESS,
        CMD_PC_PULLDATA,
        CP_FILEWRITE,
        CP_FILEWRITE_DATA,
        CP_FILEWRITE_END,
    }
}
