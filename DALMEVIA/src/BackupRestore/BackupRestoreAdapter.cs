/*
 * Maps string commands from the backup and restore page to numeric ids 201 to 230 of
 * CommandSet201_300, and numeric reply ids back to page callback names, through three JSONData
 * overrides. GetCmdID and GetRetCmd are plain switch lookups that return -1 and null for anything
 * not listed. RemoveMsgID uses the reply's command id to decide whether the jsonMessageID entry
 * keyed by nMsgId is dropped. Progress, streamed read, file-write, app-data backup and pull
 * replies keep their entry. One shared instance is handed out by GetInstance.
 */
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using System.Collections.Generic;
using System.Windows.Forms;
namespace BackupRestore
{
    /// <summary>
    /// Translates backup and restore page command names into numeric command ids, and reply message
    /// ids back into page command names.
    /// </summary>
    class BackupRestoreAdapter : JSONData
    {

        /// <summary>
        /// Lazily created singleton without locking, like the other adapters.
        /// </summary>
        private static BackupRestoreAdapter instance = null;

        /// <summary>
        /// Two threads making the first call at the same moment can each construct an instance, and
        /// the later assignment wins.
        /// </summary>
        public static BackupRestoreAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new BackupRestoreAdapter();

            }
            return instance;
        }

        /// <summary>
        /// Private, so GetInstance is the only way to obtain the adapter.
        /// </summary>
        private BackupRestoreAdapter()
        {

        }

        /// <summary>
        /// 根据提供的内容，生成一个Cmd ID
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected override int GetCmdID(string str)
        {
            // Stays -1 for any name the switch does not list, for example a misspelled page
            // command.
            int value = -1;
            switch (str)
            {
                case "do_initpage":
                    value = (int)CommandSet201_300.do_initpage;
                    break;
                case "do_backup":
                    value = (int)CommandSet201_300.do_backup;
                    break;
                // The cloud backup command sends the same id as the local one, 203 (do_backup).
                // Likewise do_restorefromcloud below sends 209 (do_restore), so the id alone does
                // not tell local from cloud.
                case "do_backup2cloud":
                    value = (int)CommandSet201_300.do_backup;
                    break;
                case "do_restoreinitpage":
                    value = (int)CommandSet201_300.do_restoreinitpage;
                    break;
                case "do_showrestorecheck":
                    // do_showrestorecheck sends do_restoreinitdata; the page name and the command
                    // name differ.
                    value = (int)CommandSet201_300.do_restoreinitdata;
                    break;
                case "do_restore":
                    value = (int)CommandSet201_300.do_restore;
                    break;
                case "do_restorefromcloud":
                    value = (int)CommandSet201_300.do_restore;
                    break;
                case "read_first_line":
                    value = (int)CommandSet201_300.read_first_line;
                    break;
                case "read_line":
                    value = (int)CommandSet201_300.read_line;
                    break;
                case "read_end":
                    value = (int)CommandSet201_300.read_end;
                    break;
                case "readfromcloud":
                    value = (int)CommandSet201_300.readfromcloud;
                    break;
                case "readfromcloudend":
                    value = (int)CommandSet201_300.readfromcloudend;
                    break;
                // These two resolve to the explicitly numbered 216 and 219, which sit between the
                // sequential read and reply ids.
                case "update_app_progress":
                    value = (int)CommandSet201_300.CMD_CP_BACKUP_APP;
                    break;
                case "update_restore_app_progress":
                    value = (int)CommandSet201_300.CMD_CP_RESTORE_APP;
                    break;
            }
            return value;
        }


        /// <summary>
        /// 根据回复的消息ID，生成html network地址
        /// </summary>
        /// <param name="nMessageID"></param>
        /// <returns></returns>
        protected override string GetRetCmd(int nMessageID)
        {
            // Stays null for any reply id the switch does not list.
            string retCmd = null;
            switch (nMessageID)
            {
                case (int)CommandSet201_300.CP_INITPAGE_RET:
                    retCmd = "refresh_backup_overall";
                    break;
                case (int)CommandSet201_300.CP_BACKUP_RET:
                    retCmd = "backup_finish";
                    break;
                // Cloud and local backup replies (205 and 204) both become backup_finish. The two
                // restore replies (211 and 210) both become restore_finish, so the page gets one
                // finish callback for either source.
                case (int)CommandSet201_300.CP_BACKUPTOCLOUD_RET:
                    retCmd = "backup_finish";
                    break;
                case (int)CommandSet201_300.CP_RESTORE_INITDATA_RET:
                    retCmd = "refresh_restore_confirm";
                    break;
                case (int)CommandSet201_300.CP_RESTORE_RET:
                    retCmd = "restore_finish";
                    break;
                case (int)CommandSet201_300.CP_RESTORE_FROMCLOUD_RET:
                    retCmd = "restore_finish";
                    break;
                // Read replies 221 to 225 map back to the names the page sends through GetCmdID.
                // For example, the page sends read_line as 213, and reply 222 comes back as
                // read_line.
                case (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_FIRSTLINE:
                    retCmd = "read_first_line";
                    break;
                case (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_LINE:
                    retCmd = "read_line";
                    break;
                case (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_END:
                    retCmd = "read_end";
                    break;
                case (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_CLOUD_USERNAME:
                    retCmd = "readfromcloud";
                    break;
                case (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_CLOUD_USERNAME_END:
                    retCmd = "readfromcloudend";
                    break;
                case (int)CommandSet201_300.CMD_PC_BACKUP_APPDATA:
                    retCmd = "backup_app";
                    break;
                case (int)CommandSet201_300.CMD_PC_RESTORE_APPDATA:
                    retCmd = "restore_app";
                    break;
                case (int)CommandSet201_300.CMD_PC_PROGRESS:
                    retCmd = "refresh_progress";
                    break;
                case (int)CommandSet201_300.CP_FILEWRITE:
                    retCmd = "open_write";
                    break;
                case (int)CommandSet201_300.CP_FILEWRITE_DATA:
                    retCmd = "write";
                    break;
                case (int)CommandSet201_300.CP_FILEWRITE_END:
                    retCmd = "close_write";
                    break;
                // Pull-data replies map to do_nothing, so they are consumed without any page
                // action.
                case (int)CommandSet201_300.CMD_PC_PULLDATA:
                    retCmd = "do_nothing";
                    break;
            }
            return retCmd;
        }



        /// <summary>
        /// 根据传入的消息ID，将进度消息、读数据、写数据相关的cmdID保留，其它都移除
        /// </summary>
        /// <param name="nID"></param>
        /// <returns></returns>
        protected override void RemoveMsgID(int nID, int nMsgId)
        {
            // Progress replies (226) never have their jsonMessageID entry removed.
            if (nID != (int)CommandSet201_300.CMD_PC_PROGRESS)//nID不等于CMD_PC_PROGRESS
            {
                // This range check comes before the named list, so any reply id from 300 to 399 is
                // kept even when it is not named below.
                if (!(nID >= 300 && nID <= 399)) //nID不在300到399之间
                {
                    // Worked example: CP_RESTORE_RET (210) is not 226, not in 300 to 399 and not
                    // listed, so its entry is removed. CP_FILEWRITE_DATA (229) is listed and keeps
                    // its entry. CMD_PC_RESTORE_APPDATA (220) is not listed, so its entry is
                    // removed, while CMD_PC_BACKUP_APPDATA (217) keeps its entry.
                    if (nID != (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_FIRSTLINE &&
                        nID != (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_LINE &&
                        nID != (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_END &&
                        nID != (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_CLOUD_USERNAME &&
                        nID != (int)CommandSet201_300.CP_BACKUP_INITDATA_RET_CLOUD_USERNAME_END &&
                        nID != (int)CommandSet201_300.CP_FILEWRITE &&
                         nID != (int)CommandSet201_300.CP_FILEWRITE_END &&
                        nID != (int)CommandSet201_300.CP_FILEWRITE_DATA&&
                        nID!=(int)CommandSet201_300.CMD_PC_BACKUP_APPDATA
                        && nID!=(int)CommandSet201_300.CMD_PC_PULLDATA)
                   {
                        // The key removed is nMsgId, not nID. The reply's command id only decides
                        // whether the removal happens.
                        jsonMessageID.Remove(nMsgId);
                    }
                }
            }
        }
    }
}
