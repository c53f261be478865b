/*
 * Static helpers for the view layer. They open web links in the system's handler, turn titles into
 * usable file names, make unique names either from a shared counter or by probing the disk, and
 * add a file-URI prefix to paths. They also recognise phone SD-card paths and report the SD card's
 * free space. UpdateSdCardInfo sends a "music_sdcard_info" request through the shared
 * MusicCommandAdapter, and SdInfoCallback stores the returned free space as a string in the cached
 * device system info. GetSDCardAvaibableSize falls back to parsing that cached value when no
 * connected storage device reports free space itself.
 */
using System;
using System.IO;


using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using StorageModels;
using App.Music.Commands;

namespace DALMEVIA.PCSuit.View
{
    public class ViewUtils
    {
        /// <summary>
        /// Character limit that SmartRename truncates to; it is applied after invalid characters
        /// are removed and spaces are replaced.
        /// </summary>
        private const int MAXLENGTH = 127;
        /// <summary>
        /// Each entry is deleted outright (replaced with an empty string), not swapped for a
        /// substitute character.
        /// </summary>
        private static String[] InvalidCharTable = new String[] { "?", "\\", "*", "|", "\"", "<", ">", "/", "+", "、", ":" };

        /// <summary>
        /// Counter behind the parameterless GetNewName; it is static and public, so every caller
        /// shares one sequence for the life of the process.
        /// </summary>
        public static int currentId = 0;
        static object lockObj = new object();
        private static MusicCommandAdapter mDaemon = new MusicCommandAdapter();
        /// <summary>
        /// 使用默认打开方式打开URL。
        /// </summary>
        /// <param name="url"></param>
        public static void OpenUrl(string url)
        {
            // Only strings starting with "http" are handled, which covers "https" too; anything
            // else is ignored without error. If the default launch throws, the URL is handed to
            // iexplore.exe instead, and an exception from that second call is not caught.
            if (url.StartsWith("http"))
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Process.Start("iexplore.exe", url);
                }
            }
        }
        
        public static void OpenLink(Uri url)
        {
            // The scheme is compared in lower case, so "HTTP" or "MailTo" also pass; every other
            // scheme is silently ignored.
            if (url.Scheme.ToLower() == "http" || url.Scheme.ToLower() == "https" || url.Scheme.ToLower() == "mailto")
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = url.ToString() });
            }
        }

        /// <summary>
        /// A null or empty title, or one that is only whitespace after trimming, gets a counter
        /// name instead. Otherwise the listed characters are stripped and spaces become
        /// underscores; for example " a:b c " trims to "a:b c", loses ':' to give "ab c", and ends
        /// as "ab_c". If stripping removes every character, an empty string is returned.
        /// </summary>
        public static String SmartRename(String title)
        {
            String smartRename = null;
            if (String.IsNullOrEmpty(title))
            {
                smartRename = GetNewName();
            }
            else
            {
                smartRename = title.Trim();
                if (String.IsNullOrEmpty(smartRename))
                {
                    smartRename = GetNewName();
                }
                else
                {
                    foreach (String c in InvalidCharTable)
                    {
                        smartRename = smartRename.Replace(c, "");
                    }
                    smartRename = smartRename.Replace(" ", "_");
                }

                // Truncation only runs in this branch, so names from GetNewName are never cut.
                if (smartRename.Length > MAXLENGTH)
                {
                    smartRename = smartRename.Substring(0, MAXLENGTH);
                }
            }
            return smartRename;
        }

        public static String GetNewName()
        {
            // The name uses the counter value from before the increment, so successive calls give
            // "New File()", "New File(1)", "New File(2)".
            String newName = String.Format("New File({0})", currentId==0?"":currentId.ToString());

            lock (lockObj)
            {
                currentId++;
            }
            return newName;
        }

        /// <summary>
        /// 使用文件路径建议电脑端重命名， 冲突情况下自动重命名
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetNewName(string path)
        {
            // The given path itself is never checked. Probing starts at 1 on every call: for
            // "C:\a\song.mp3", "C:\a\song(1).mp3" is returned if absent, otherwise
            // "C:\a\song(2).mp3", and so on.
            string dir = Path.GetDirectoryName(path);
            string ext = Path.GetExtension(path);
            string name = Path.GetFileNameWithoutExtension(path);
            int index = 1;
            string newName;
            do
            {
                newName = Path.Combine(dir, string.Format("{0}({1}){2}", name, index, ext));
                index++;
            } while (File.Exists(newName));
            return newName;
        }

        public static string Convert2JsPath(string path)
        {
            // Only the prefix is added; slashes are not converted and characters are not escaped.
            if (!path.StartsWith("file:///"))
            {
                return string.Format("file:///{0}", path);
            }

            return path;
        }
        /// <summary>
        /// The match ignores case. A backslash form such as "\SDCard\x" is rewritten in place
        /// through the ref parameter to "/SDCard/x", while forward-slash paths are left untouched.
        /// </summary>
        public static bool IsPhonePath(ref string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.StartsWith("/sdcard/", true, null))
            {
                return true;
            }
            if (path.StartsWith("\\sdcard\\", true, null))
            {
                path = path.Replace("\\", "/");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Free space reported by a connected storage device comes first. Otherwise the cached
        /// sdAvailable string is parsed. The result is 0 when neither source exists or the string
        /// is not a valid Int64.
        /// </summary>
        public static long GetSDCardAvaibableSize()
        {
            var devInfo = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice;
            if (devInfo != null)
            {
                return devInfo.availableFreeSpace;
            }

            var sysInfo = DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            long rt = 0;
            if (sysInfo != null && !String.IsNullOrEmpty(sysInfo.sdAvailable))
            {
                if (Int64.TryParse(sysInfo.sdAvailable, out rt))
                {
                    return rt;
                }
            }

            return 0;
        }
        
        public static void UpdateSdCardInfo()
        {
            var status = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            // The request is sent only while the device is connected; the reply arrives later
            // through SdInfoCallback, and a throw while sending is logged rather than rethrown.
            if (status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.CONNECTED)
            {
                try
                {
                    mDaemon.ExecuteJsonCmd("music_sdcard_info", "{}", SdInfoCallback);
                }
                catch (System.Exception e)
                {
                    CoreUtils.Common.LogEx.ERROR("ViewUtil", "UpdateSdCardInfo failed" + e.Message);
                }
            }
        }
        
        public static void SdInfoCallback(string cmd, int errcode, string json)
        {
            try
            {
                // A non-zero errcode is ignored without logging. A JSON parse failure or a null
                // result lands in the catch and is logged, and the cached value keeps its old
                // contents.
                if (errcode == 0)
                {
                    var info = JsonConvert.DeserializeObject<Music.SDCardInfoObject>(json);
                    var deviceSysInfo = DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
                    if (deviceSysInfo != null)
                    {
                        deviceSysInfo.sdAvailable = info.available.ToString();
                    }
                }
            }
            catch (System.Exception e)
            {
                CoreUtils.Common.LogEx.ERROR("ViewUtil", "sd info parse failed");
            }
        }
    }
}
