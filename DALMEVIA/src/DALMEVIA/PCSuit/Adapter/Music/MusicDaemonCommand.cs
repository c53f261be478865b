/*
 * Maps the music feature's string command names to numeric IDs and maps IDs back to the reply
 * names used in responses. It does this through JSONData's overridable members, including a gate
 * that refuses commands unless the device is online. Several request names share one ID, and
 * several IDs share one reply name. So a round trip through GetCmdID and GetRetCmd does not always
 * give back the name that was sent.
 */
using CoreUtils.Common;
using System.Windows.Forms;
using System.Web;
using System.Drawing.Imaging;
using CoreUtils.Async;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network;
using System.Security.Cryptography;
using System.Xml.Serialization;
using DALMEVIA.PCSuit.Adapter.Music;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    /// <summary>
    /// 音乐转码服务器交互类
    /// </summary>
    class MusicDaemonCommand : JSONData
    {
        /// <summary>
        /// Only GetRetCmd refers to this ID; no string in GetCmdID maps to it, so its
        /// "music_progress" reply cannot come from an incoming command name.
        /// </summary>
        private const int CMD_PROGRESS_BACK = 51;
        private const int CMD_MUSIC_INIT_LIST = 101;
        private const int CMD_MUSIC_SHOW_LIST = 102;
        private const int CMD_MUSIC_INSERT_LIST = 111;
        private const int CMD_MUSIC_DELETE_LIST = 112;
        private const int CMD_MUSIC_UPDATE_LIST = 113;
        private const int CMD_MUSIC_INSERT_SONG = 121;
        private const int CMD_MUSIC_DELETE_SONG = 122;
        private const int CMD_MUSIC_REMOVE_SONG = 123;
        private const int CMD_MUSIC_UPDATE_SONG = 124;
        private const int CMD_MUSIC_ADDTO_LIST = 131;
        private const int CMD_MUSIC_ADDTO_FAV = 132;
        private const int CMD_MUSIC_REMOVE_FAV = 133;
        private const int CMD_MUSIC_KUWO_PARAMS = 141;
        private const int CMD_MUSIC_SDCARD_INFO = 142;
        private const int CMD_MUSIC_INIT_LRCPIC = 143;
        private const int CMD_MUSIC_INSERT_LRCPIC = 144;
        private const int CMD_IDLE_SET_RINGTONE = 150;

        /// <summary>
        /// Returning true blocks command execution. Only a non-null inherited sysInfo whose
        /// connection status is ON_LINE lets commands run; a null sysInfo counts the same as
        /// offline.
        /// </summary>
        protected override bool DisableExcuteCommand()
        {
            if (sysInfo != null)
            {
                if (sysInfo.GetConnectedStatus() == DeviceConnectionStatus.ON_LINE)
                {
                    return false;
                }
            }
            // Both the null and the not-online cases reach this warning before blocking.
            LogEx.WARN("[Music]", "DisableExcuteCommand");
            return true;
        }

        /// <summary>
        /// Any name not listed below leaves cmd at -1, so -1 means "unknown command" to callers.
        /// </summary>
        protected override int GetCmdID(string strcmd)
        {
            int cmd = -1;
            switch (strcmd)
            {
                // These three request names all collapse to CMD_MUSIC_INIT_LIST (101), so after
                // this point they can no longer be told apart by ID.
                case "music_init_list": cmd = CMD_MUSIC_INIT_LIST; break;          //初始化所有歌单
                case "music_js_init_list": cmd = CMD_MUSIC_INIT_LIST; break;      //js初始化所有歌单
                case "music_finish_init_list": cmd = CMD_MUSIC_INIT_LIST; break;      //js初始化所有歌单
                case "music_show_list": cmd = CMD_MUSIC_SHOW_LIST; break;           //获取单个歌单
                case "music_insert_list": cmd = CMD_MUSIC_INSERT_LIST; break;     //插入歌单
                case "music_delete_list": cmd = CMD_MUSIC_DELETE_LIST; break;     //删除歌单
                case "music_update_list": cmd = CMD_MUSIC_UPDATE_LIST; break;     //修改歌单
                case "music_insert_song": cmd = CMD_MUSIC_INSERT_SONG; break;     //添加歌曲
                case "music_delete_song": cmd = CMD_MUSIC_DELETE_SONG; break;     //删除歌曲
                case "music_remove_song": cmd = CMD_MUSIC_REMOVE_SONG; break;     //移除歌曲
                case "music_update_song": cmd = CMD_MUSIC_UPDATE_SONG; break;     //修改歌曲
                case "music_addto_list": cmd = CMD_MUSIC_ADDTO_LIST; break;       //添加到歌单
                case "music_addto_fav": cmd = CMD_MUSIC_ADDTO_FAV; break;         //收藏歌曲
                case "music_remove_fav": cmd = CMD_MUSIC_REMOVE_FAV; break;               //取消收藏
                case "music_kuwo_params": cmd = CMD_MUSIC_KUWO_PARAMS; break;    //酷我参数获取
                case "music_sdcard_info": cmd = CMD_MUSIC_SDCARD_INFO; break;    //手机SD卡信息
                case "music_init_lrcpic": cmd = CMD_MUSIC_INIT_LRCPIC; break;    //初始化歌单中的歌词图片
                case "music_insert_lrcpic": cmd = CMD_MUSIC_INSERT_LRCPIC; break;    //修改一首歌的歌词图片
                case "music_ringtone_set": cmd = CMD_IDLE_SET_RINGTONE; break;   //设置铃声
                default: break;
            }
            return cmd;
        }

        /// <summary>
        /// Returns null for any ID without a case, including CMD_IDLE_SET_RINGTONE (150);
        /// "music_ringtone_set" therefore maps to 150 but has no reply name.
        /// </summary>
        protected override string GetRetCmd(int cmd)
        {
            string cmdret = null;
            switch (cmd)
            {
                case CMD_MUSIC_INIT_LIST: cmdret = "music_init_list"; break;
                case CMD_MUSIC_SHOW_LIST: cmdret = "music_show_list"; break;
                // Inserting a list replies with the update name, not an insert name. The same
                // holds for 95 (remove song) and 97 (add to list).
                case CMD_MUSIC_INSERT_LIST: cmdret = "music_update_list"; break;
                case CMD_MUSIC_DELETE_LIST: cmdret = "music_delete_list"; break;
                case CMD_MUSIC_UPDATE_LIST: cmdret = "music_update_list"; break;
                // Changes to songs (insert, delete, update) reply as "music_show_list", the same
                // name used to show one list.
                case CMD_MUSIC_INSERT_SONG: cmdret = "music_show_list"; break;
                case CMD_MUSIC_DELETE_SONG: cmdret = "music_show_list"; break;

                case CMD_PROGRESS_BACK: cmdret = "music_progress"; break;
                case CMD_MUSIC_REMOVE_SONG: cmdret = "music_update_list"; break;
                case CMD_MUSIC_UPDATE_SONG: cmdret = "music_show_list"; break;
                case CMD_MUSIC_ADDTO_LIST: cmdret = "music_update_list"; break;
                // Adding and removing a favourite share one reply name, "music_change_fav", so the
                // reply alone does not say which of the two happened.
                case CMD_MUSIC_ADDTO_FAV: cmdret = "music_change_fav"; break;
                case CMD_MUSIC_REMOVE_FAV: cmdret = "music_change_fav"; break;
                case CMD_MUSIC_KUWO_PARAMS: cmdret = "music_kuwo_params"; break;
                case CMD_MUSIC_SDCARD_INFO: cmdret = "music_sdcard_info"; break;
                case CMD_MUSIC_INIT_LRCPIC: cmdret = "music_init_lrcpic"; break;
                case CMD_MUSIC_INSERT_LRCPIC: cmdret = "music_insert_lrcpic"; break;


                default: break;
            }

            return cmdret;
        }

        protected override void RemoveMsgID(int cmd, int msgid)
        {
        }
    }

}
