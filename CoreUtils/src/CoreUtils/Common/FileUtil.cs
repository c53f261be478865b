/*
 * Wraps common file and directory operations so that failures are logged and reported as a boolean
 * or null rather than thrown. It also creates a uniquely named temp folder and copies a directory
 * tree with an explicit stack instead of recursion.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CoreUtils.Common
{
    public static class FileUtil
    {
        /// <summary>
        /// 删除文件，文件不存在时也返回成功
        /// </summary>
        /// <returns></returns>
        public static bool SafeFileDelete(String fileName)
        {
            try
            {
                // A missing file counts as success, so the call also returns true for a file that
                // was never there.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be read; callers must tell that apart
        /// from empty content.
        /// </summary>
        public static String SafeReadAllFileContent(String fileName)
        {
            String content = null;

            try
            {
                if (File.Exists(fileName))
                {
                    content = File.ReadAllText(fileName);
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
            }

            return content;
        }

        public static bool SafeFileCreate(String fileName, String contents)
        {
            try
            {
                // Creates the file or overwrites an existing one; the parent directory must
                // already exist.
                File.WriteAllText(fileName, contents);
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 创建一个文件夹
        /// </summary>
        /// <param name="dirPath">文件夹路径</param>
        /// <returns></returns>
        public static bool SafeDirectoryCreate(String dirPath)
        {
            // An existing directory counts as success without touching it.
            if (Directory.Exists(dirPath))
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(dirPath);
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
            }
            return false;
        }

        public static bool SafeDirectoryDelete(String dirPath)
        {
            if (!Directory.Exists(dirPath))
            {
                return true;
            }

            try
            {
                // Recursive: removes all contents along with the directory itself.
                Directory.Delete(dirPath, true);

                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Tries random names under the temp path until one is unused, then creates that directory
        /// and returns its path.
        /// </summary>
        public static String GetTempDirectory()
        {
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            while (Directory.Exists(tempDirectory))
            {
                tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        public static bool SafeCopyDirectories(String srcRoot, String destRoot)
        {
            bool ret = false;

            if (!Directory.Exists(srcRoot))
            {
                ret = false;
            }

            try
            {
                // The stack holds paths relative to srcRoot; the "\" marker stands for the root
                // itself.
                Stack<String> dirStack = new Stack<string>();
                dirStack.Push(@"\");

                ret = true;

                while (dirStack.Count > 0)
                {
                    string currentDir = dirStack.Pop();

                    string parentPath = (currentDir != @"\") ? Path.Combine(srcRoot, currentDir) : srcRoot;
                    string destParentDir = (currentDir != @"\") ? Path.Combine(destRoot, currentDir) : destRoot;

                    // The destination folder is created before the folder's files are copied,
                    // because those files land inside it. The first failure stops the whole copy
                    // and returns false.
                    if (!SafeDirectoryCreate(destParentDir))
                    {
                        LogEx.TRACE("[General]", String.Format("Could not create path: {0}", destParentDir));
                        ret = false;
                        break;
                    }

                    String[] filesAndDirs = Directory.GetFileSystemEntries(parentPath);
                    foreach (string fileName in filesAndDirs)
                    {
                        // Removes the srcRoot prefix and any leading separator. For example, with
                        // srcRoot "C:\a", the entry "C:\a\b\c.txt" becomes "b\c.txt" and is copied
                        // to destRoot\b\c.txt.
                        string trimedPath = fileName.Substring(srcRoot.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        if (Directory.Exists(fileName))
                        {
                            dirStack.Push(trimedPath);
                        }
                        else
                        {
                            string destPath = Path.Combine(destRoot, trimedPath);
                            // Existing destination files are overwritten. Any exception from a
                            // copy or a listing ends the loop through the catch below, and the
                            // result is false.
                            File.Copy(fileName, destPath, true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                ret = false;
            }

            return ret;
        }

        public static bool SafeCopyFile(String src, String dest, Boolean overwrite)
        {
            try
            {
                File.Copy(src, dest, overwrite);

                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
                return false;
            }
        }
    }
}
