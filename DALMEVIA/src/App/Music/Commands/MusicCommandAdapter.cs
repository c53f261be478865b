/*
 * Translates between the music request names used by the caller and the numeric command codes used
 * on the device side, on top of the JSONData base. Outgoing names become codes in GetCmdID, and
 * reply codes become names in GetRetCmd. The two tables are not inverses, because several codes
 * reply under one shared name. DisableExcuteCommand reports whether commands should be blocked,
 * based on the device connection state.
 */
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using LogEx = CoreUtils.Common.LogEx;

namespace App.Music.Commands
{
    class MusicCommandAdapter : JSONData
    {
        protected override bool DisableExcuteCommand()
        {
            // Returns false, allowing commands, only when sysInfo exists and reports Connected. A
            // null sysInfo or any other status logs a warning and returns true.
            if (sysInfo != null && sysInfo.GetConnectedStatus() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.Connected)
            {
                return false;
            }
            else
            {
                LogEx.WARN("[Music]", "DisableExcuteCommand");
                return true;
            }
        }

        protected override int GetCmdID(string requestMethod)
		{
			// Unknown names leave -1. The three init names all map to 101, so a reply to any of
			// them comes back as music_init_list.
			int cmdID = -1;
			switch (requestMethod)
			{
			    case "music_init_list":
				    cmdID = 101;
					break;
			    case "music_js_init_list":
				    cmdID = 101;
					break;
			    case "music_finish_init_list":
				    cmdID = 101;
					break;
			    case "music_show_list":
				    cmdID = 102;
					break;
			    case "music_insert_list":
				    cmdID = 111;
					break;
			    case "music_delete_list":
				    cmdID = 112;
					break;
			    case "music_update_list":
				    cmdID = 113;
					break;
			    case "music_insert_song":
				    cmdID = 121;
					break;
			    case "music_delete_song":
				    cmdID = 122;
					break;
			    case "music_remove_song":
				    cmdID = 123;
					break;
			    case "music_update_song":
				    cmdID = 124;
					break;
			    case "music_addto_list":
				    cmdID = 131;
					break;
			    case "music_addto_fav":
				    cmdID = 132;
					break;
			    case "music_remove_fav":
				    cmdID = 133;
					break;
				case "music_kuwo_params":
					cmdID = 141;
					break;
				case "music_sdcard_info":
					cmdID = 142;
					break;
				case "music_init_lrcpic":
					cmdID = 143;
					break;
				case "music_insert_lrcpic":
					cmdID = 144;
					break;
				// Ringtone names take codes 150 to 153 in order.
				case "music_ringtone_set":
					cmdID = 150;
					break;
				case "music_ringtone_delete":
					cmdID = 151;
					break;
				case "music_ringtone_update":
					cmdID = 152;
					break;
				case "music_show_ringtone_list":
					cmdID = 153;
					break;
			}
            return cmdID;
		}
		
		/// <summary>
		/// Replies to several codes share one name. 111, 113, 123 and 131 all come back as
		/// music_update_list, while 121, 122 and 124 come back as music_show_list. Ringtone codes
		/// 151 to 153 and any unknown code give null.
		/// </summary>
		protected override string GetRetCmd(int queueID)
		{
			string requestMethod = null;
			switch (queueID)
			{
			// GetCmdID maps no request name to 51, so music_progress only appears as a reply name.
			case 51:
				requestMethod = "music_progress";
				break;
			case 101:
				requestMethod = "music_init_list";
				break;
			case 102:
				requestMethod = "music_show_list";
				break;
			case 111:
			case 113:
			case 123:
			case 131:
				requestMethod = "music_update_list";
				break;
			case 121:
			case 122:
		    case 124:
				requestMethod = "music_show_list";
				break;
			case 132:
			case 133:
				requestMethod = "music_change_fav";
				break;
			case 112:
				requestMethod = "music_delete_list";
				break;
			case 141:
				requestMethod = "music_kuwo_params";
				break;
                case 142:
                    requestMethod = "music_sdcard_info";
                    break;
				case 143:
					requestMethod = "music_init_lrcpic";
					break;
				case 144:
					requestMethod = "music_insert_lrcpic";
					break;
				case 150:
					requestMethod = "music_ringtone_set";
					break;
			}
			return requestMethod;
		}
		
		protected override void RemoveMsgID(int responseMethod, int compatibility)
		{
		}
	}
}
