/*
 * Translates backup and restore page command names into numeric command ids for the JSONData base,
 * and reply ids back into page callback names. It also decides which message ids outlive a reply.
 * GetInstance lazily creates one shared instance. Several names share an id: do_backup and
 * do_backup2cloud both give the to-phone backup id, and do_restore and do_restorefromcloud both
 * give restore-from-device. Their replies therefore come back as backup_finish or restore_finish
 * in either case.
 */
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    class BackupRestoreData : JSONData
    {
        private static BackupRestoreData instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards.
        /// </summary>
        public static BackupRestoreData GetInstance()
        {
            if (instance == null)
            {
                instance = new BackupRestoreData();
            }

            return instance;
        }

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private BackupRestoreData()
        {
           
        }

        /// <summary>
        /// Returns -1 for any name not listed here.
        /// </summary>
        protected override int GetCmdID(string strcmd)
        {
            int retcmd = -1;

            switch (strcmd)
            {
                case "do_initpage":
                    retcmd = WDCloudCmdConst.PC_CMD_BACKUPINITPAGE;
                    break;
                case "do_backup":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_BACKUP_TO_PHONE;
                    break;
                case "do_backup2cloud":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_BACKUP_TO_PHONE;
                    break;
                case "do_restoreinitpage":
                    retcmd = WDCloudCmdConst.PC_CMD_RESTOREINITPAGE;
                    break;
                case "do_showrestorecheck":
                    retcmd = WDCloudCmdConst.PC_CMD_RESTORECHECKPAGE;
                    break;
                case "do_restore":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_RESTORE_FROM_DEVICE;
                    break;
                case "do_restorefromcloud":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_RESTORE_FROM_DEVICE;
                    break;
                case "read_first_line":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_READ_FIRST_LINE;
                    break;
                case "read_line":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_READ_LINE;
                    break;
                case "read_end":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_READ_END;
                    break;
                case "readfromcloud":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD;
                    break;
                case "readfromcloudend":
                    retcmd = (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD_END;
                    break;
                case "update_app_progress":
                    // These two progress names map to the literal ids 216 and 219 rather than to
                    // named constants.
                    retcmd = 216;
                    break;
                case "update_restore_app_progress":
                    retcmd = 219;
                    break;
                default:
                    break;
            }

            return retcmd;
        }

        /// <summary>
        /// Returns null for any id not listed here. Cloud and device variants of backup and restore
        /// share a callback name.
        /// </summary>
        protected override string GetRetCmd(int cmd)
        {
            string strcmd = null;

            switch (cmd)
            {
                case WDCloudCmdConst.PC_CMD_BACKUPINITPAGE:
                    strcmd = "refresh_backup_overall";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_BACKUP_TO_PHONE:
                    strcmd = "backup_finish";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_BACKUP_TO_CLOUD:
                    strcmd = "backup_finish";
                    break;                
                case WDCloudCmdConst.PC_CMD_RESTORECHECKPAGE:
                    strcmd = "refresh_restore_confirm";
                    break;                
                case (int)WDCloudCmdConst.PC_CMD_RESTORE_FROM_DEVICE:
                    strcmd = "restore_finish";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_RESTORE_FROM_CLOUD:
                    strcmd = "restore_finish";
                    break; 

                case (int)WDCloudCmdConst.PC_CMD_READ_FIRST_LINE:
                    strcmd = "read_first_line";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_READ_LINE:
                    strcmd = "read_line";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_READ_END:
                    strcmd = "read_end";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD:
                    strcmd = "readfromcloud";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD_END:
                    strcmd = "readfromcloudend";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_UPDATE_APP_PROGRESS:
                    strcmd = "backup_app";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_RESTORE_UPDATE_APP_PROGRESS:
                    strcmd = "restore_app";
                    break;
                // RES_CMD_PROGRESS comes from the base class and reports running progress.
                case RES_CMD_PROGRESS:
                    strcmd = "refresh_progress";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_FILE_PUSH_BEGIN:
                    strcmd = "open_write";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_FILE_PUSH:
                    strcmd = "write";
                    break;
                case (int)WDCloudCmdConst.PC_CMD_FILE_PUSH_END:
                    strcmd = "close_write";
                    break;
                // Mapped to "do_nothing", a callback name that still has to resolve on the page.
                case WDCloudCmdConst.PC_CMD_UPDATE_APP:
                    strcmd = "do_nothing";
                    break;
                default:
                    break;
            }

            return strcmd;
        }

        /// <summary>
        /// The message id is kept after the reply for RES_CMD_PROGRESS, for any cmd from 300 to
        /// 399, and for the listed read, file-push and app-progress commands. Later replies for the
        /// same request then still find it. For example, cmd 350 keeps its id. Every other command
        /// drops its id.
        /// </summary>
        protected override void RemoveMsgID(int cmd, int msgid)
        {
            /*
             *  以下消息ID对应的业务不需要删除消息ID,因为某些业务需要跨多个回调函数。
             */
            if (cmd == RES_CMD_PROGRESS)
            {
                // 循环上报消息ID
            }
            else if (cmd >= 300 && cmd <= 399)
            {
                // 文件传输消息ID
                
            }
            else if (cmd == (int)WDCloudCmdConst.PC_CMD_READ_FIRST_LINE ||
               cmd == (int)WDCloudCmdConst.PC_CMD_READ_LINE ||
               cmd == (int)WDCloudCmdConst.PC_CMD_READ_END ||
               cmd == (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD ||
               cmd == (int)WDCloudCmdConst.PC_CMD_READ_FROM_CLOUD_END ||
               cmd == (int)WDCloudCmdConst.PC_CMD_FILE_PUSH_BEGIN ||
               cmd == (int)WDCloudCmdConst.PC_CMD_FILE_PUSH_END ||
               cmd == (int)WDCloudCmdConst.PC_CMD_FILE_PUSH ||
               cmd == (int)WDCloudCmdConst.PC_CMD_UPDATE_APP_PROGRESS ||
               cmd == (int)WDCloudCmdConst.PC_CMD_RESTORE_UPDATE_APP_PROGRESS ||
               cmd == (int)WDCloudCmdConst.PC_CMD_UPDATE_APP
               )
            {
  
            }
            else
            {
                // jsonMessageID belongs to the base class, and removing the id ends tracking of
                // that request.
                jsonMessageID.Remove(msgid);
            }
        }
    }
}
