/*
 * File-system helpers for the download code: deleting a file or creating a directory without
 * throwing, making a new uniquely named folder under the system temp path, and copying a whole
 * directory tree. CopyDirectories calls SafeDirectoryCreate for each destination folder and turns
 * a false result into an IOException.
 */
using System;
using System.IO;

using System.Collections.Generic;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	public static class FileUtil
    {
        /// <summary>
        /// Returns true when the file is gone afterwards, including when it never existed; any
        /// exception from the check or the delete is logged under "[General]" and gives false.
        /// </summary>
        public static bool SafeFileDelete(String fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                return true;
            }
            catch (Exception e)
            {
                LogEx.ERROR("[General]", e.Message + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// An existing directory returns true at once; creation errors are logged rather than
        /// thrown, so callers must check the result.
        /// </summary>
        public static bool SafeDirectoryCreate(String dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(dirPath);
                return true;
            }
            catch (Exception e)
            {
                LogEx.ERROR("[General]", e.Message + e.StackTrace);
            }
            return false;
        }

		/// <summary>
		/// Retries random names until it finds one not already present, then creates that folder
		/// and returns its full path.
		/// </summary>
		public static String GetTempDirectory()
        {
            string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            while (Directory.Exists(tempPath))
            {
                tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            Directory.CreateDirectory(tempPath);
            return tempPath;
        }

        public static void CopyDirectories(string srcRoot, string destRoot)
        {
            if (!Directory.Exists(srcRoot))
            {
                throw new System.ArgumentException("Path does not exist", "srcRoot");
            }
            Stack<string> dirStack = new Stack<string>();
            // A lone backslash marks the source root itself; every other stack entry is a path
            // relative to srcRoot.
            dirStack.Push("\\");
            while (dirStack.Count > 0)
            {
                string curDir = dirStack.Pop();
                string fullSrcDir = (curDir == "\\") ? srcRoot : Path.Combine(srcRoot, curDir);
                string fullDestDir = (curDir == "\\") ? destRoot : Path.Combine(destRoot, curDir);
                // 1
                // Create directory if it does not exist
                if (!FileUtil.SafeDirectoryCreate(fullDestDir))
                {
                    throw new System.IO.IOException(
                        string.Format("Could not create path: {0}", fullDestDir));
                }
                // 2
                // Copy all files.
                string[] directoryEntries = Directory.GetFileSystemEntries(fullSrcDir);
                foreach (string fse in directoryEntries)
                {
                    // Strips the srcRoot prefix and leading separators, e.g. C:\src\img\a.jpg with
                    // srcRoot C:\src gives img\a.jpg, used for both the stack and the destination.
                    string dirEntry = fse.Substring(srcRoot.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                    if (Directory.Exists(fse))
                    {
                        // We will copy these files in a later loop.
                        dirStack.Push(dirEntry);
                    }
                    else
                    {
                        // It's a file entry, copy it to the destination.
                        string destFilePath = Path.Combine(destRoot, dirEntry);
                        // Existing destination files are overwritten.
                        File.Copy(fse, destFilePath, true);
                    }
                }
            }
        }
    }
}
