/*
 * Checks whether a string can serve as a file name or as a path by scanning it for the platform's
 * invalid characters.
 */
using System;
using System.IO;

namespace CoreUtils.Common
{
    public class PathUtil
    {
        /// <summary>
        /// Null or empty gives false; directory separators are among the invalid file-name
        /// characters, so "a\b.txt" fails here while it passes IsPathNameVaild.
        /// </summary>
        public static bool IsFileNameVaild(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            Char[] InvalidFileChars = Path.GetInvalidFileNameChars();
            foreach (Char InvalidChar in InvalidFileChars)
            {
                if (fileName.Contains(InvalidChar.ToString()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only single characters are checked, not length or whether the path exists.
        /// </summary>
        public static bool IsPathNameVaild(string pathName)
        {
            if (string.IsNullOrEmpty(pathName))
            {
                return false;
            }
            Char[] InvalidFileChars = Path.GetInvalidPathChars();
            foreach (Char InvalidChar in InvalidFileChars)
            {
                if (pathName.Contains(InvalidChar.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
