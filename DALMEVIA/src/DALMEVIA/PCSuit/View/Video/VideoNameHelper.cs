/*
 * Turns a title into a video name. The title is trimmed, each string in InvalidCharTable is
 * removed, spaces become underscores and the result is cut to 127 characters. Null or blank titles
 * fall back to numbered default names.
 */
using System;
using System.Windows.Forms;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Properties;
using System.Runtime.InteropServices;
using CoreUtils;

namespace DALMEVIA.PCSuit.View.Video
{
    internal class VideoNameHelper
    { 
        private const int MAXLENGTH = 127;

        /// <summary>
        /// GetNewName reads this before incrementing it, so 0 gives no number suffix.
        /// </summary>
        public static int currentVideoId = 0;
        private static string[] InvalidCharTable = { "?", "\\", "*", "|", "\"", "<", ">", "/", "+", "、", ":" };

        private static Object lockObj = new Object();

        public VideoNameHelper() { }

        public static string SmartRename(string title)
        {
            string name = null;

            if (string.IsNullOrEmpty(title))
            {
                name = GetNewName();
            }
            else
            {
                name = title.Trim();

                if (string.IsNullOrEmpty(name))
                {
                    name = GetNewName();
                }
                else
                {
                    foreach (string s in InvalidCharTable)
                        name = name.Replace(s, "");

                    // Spaces are replaced after the removals, so "My clip?" becomes "My_clip".
                    name = name.Replace(" ", "_");
                }

                if (name.Length > MAXLENGTH)
                    name = name.Substring(0, MAXLENGTH);

            }

            return name;
        }
        public static string GetNewName()
        {
            // Successive calls give the Video_New text alone, then with "1", then with "2".
            string name = String.Format(ResourcesVideo.Video_New + "{0}", currentVideoId == 0 ? "" : currentVideoId.ToString());

            lock (lockObj)
            {
               currentVideoId++;
            }

            return name;
        }
    }


}
