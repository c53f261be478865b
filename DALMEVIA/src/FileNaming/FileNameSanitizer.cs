/*
 * Turns a user-supplied title into a file name by trimming it, deleting the characters in a fixed
 * table and cutting it to 127 characters, with a generated name as the fallback. Generated names
 * come from a shared static counter: the first has no number suffix, and later ones append the
 * counter's value before it is raised.
 */
using System;
using DALMEVIA.PCSuit.Properties;

namespace FileNaming
{
    class FileNameSanitizer
    {
        private const int MAXLENGTH = 127;

        public static int currentVideoId = 0;

        private static string[] InvalidCharTable = { "?", "\\", "*", "|", "\"", "<", ">", "/", "+", "、", ":" };

        private static object lockObj = new object();

        public static string SanitizeFileName(string name)
        {
            string strName = null;
            // 不要把不合法的字符"转义成"_"
            // 不合法的字符不允许显示
            if (string.IsNullOrEmpty(name))
            {
                // Null or empty input returns null here, but whitespace-only input gets a
                // generated name; SanitizeNameOrDefault turns null into a generated name.
                return null;
            }

            strName = name.Trim();
            if (string.IsNullOrEmpty(strName))
            {
                strName = GenerateNewName();
            }
            else
            {
                foreach (var c in InvalidCharTable)
                {
                    // Characters are deleted, not replaced, so a name made only of them ends up
                    // empty and SanitizeNameOrDefault then generates one.
                    strName = strName.Replace(c, "");
                }
            }

            if (strName.Length > MAXLENGTH)
            {
                strName = strName.Substring(0, MAXLENGTH);
            }

            return strName;
        }

        public static string SanitizeNameOrDefault(string name)
        {
            string strName = null;
            strName = SanitizeFileName(name);
            if (string.IsNullOrEmpty(strName))
            {
                strName = GenerateNewName();
            }
            return strName;
        }

        public static string GenerateNewName()
        {
            // The name is built from the counter before it rises: the first call gives the bare
            // resource text, and later calls append 1, 2 and so on.
            string name = string.Format(ResourcesVideo.Video_New + "{0}", (currentVideoId == 0 ? "" : currentVideoId.ToString()));
            lock (lockObj)
            {
                currentVideoId++;
            }
            return name;
        }
    }
}
