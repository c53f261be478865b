/*
 * Extracts a ZIP archive into a destination folder on a thread-pool thread and reports progress
 * through the ZipStateChanged event. Unzip checks both paths, creates the destination, queues
 * UnzipWorker and returns at once. The worker streams each entry through a fixed buffer. It
 * resolves every entry path with GetTargetPath, which rejects paths that land outside the
 * destination. Events arrive as StartZip, then repeated Zip percentages, then FinishZip, or
 * ErrorZip if anything throws.
 */
using System;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class GZip
    {
        /// <summary>
        /// Size in bytes of each chunk copied from an entry to its output file.
        /// </summary>
        public const int BUFFER_SIZE = 2048;

        private String unzipDirPath;
        private String zipFilePath;

        public event EventHandler<ZipStateEventArgs> ZipStateChanged;

        public GZip(String zipFilePath, String unzipDirPath)
        {
            this.zipFilePath = zipFilePath;
            this.unzipDirPath = unzipDirPath;
        }

        /// <summary>
        /// Path checks happen here and throw to the caller for an empty path or a missing archive;
        /// failures during extraction never reach the caller and show up only as an ErrorZip event.
        /// </summary>
        public void Unzip()
        {
            if (String.IsNullOrEmpty(zipFilePath))
            {
                throw new ArgumentNullException("ZipFilePath");
            };
            if (!File.Exists(zipFilePath))
            {
                throw new FileNotFoundException(zipFilePath);
            };
            if (String.IsNullOrEmpty(unzipDirPath))
            {
                throw new ArgumentNullException("UnzipDirPath");
            };
            if (!Directory.Exists(unzipDirPath))
            {
                Directory.CreateDirectory(unzipDirPath);
            }
            // Returns before extraction starts, so a handler must already be attached to
            // ZipStateChanged to see any of the events.
            ThreadPool.QueueUserWorkItem(new WaitCallback(UnzipWorker));
        }

        private void UnzipWorker(object state)
        {
            try
            {
                Int64 totalBytesOfZipFile = 0;
                OnStateChanged(ZipState.StartZip, 0);

                using (FileStream inputStream = File.OpenRead(zipFilePath))
                {
                    // Progress is measured against the compressed archive length, not the
                    // extracted size.
                    totalBytesOfZipFile = inputStream.Length;
                    ZipEntry theEntry = null;

                    using (ZipInputStream zipInputStream = new ZipInputStream(inputStream))
                    {
                        while ((theEntry = zipInputStream.GetNextEntry()) != null)
                        {
                            // A directory entry only creates its folder; a file entry also creates
                            // its parent folder, since the archive may not list that folder
                            // separately.
                            if (theEntry.IsDirectory)
                            {
                                string targetDir = GetTargetPath(theEntry.Name);
                                if (!Directory.Exists(targetDir))
                                {
                                    Directory.CreateDirectory(targetDir);
                                }

                            }
                            else
                            {
                                string fileName = Path.GetFileName(theEntry.Name);
                                string dirName = Path.GetDirectoryName(theEntry.Name);

                                // For a root-level entry dirName is empty, which GetTargetPath
                                // resolves to the destination folder itself.
                                string targetDir = GetTargetPath(dirName);
                                if (!Directory.Exists(targetDir))
                                {
                                    Directory.CreateDirectory(targetDir);
                                }

                                string targetFile = GetTargetPath(theEntry.Name);

                                using (FileStream outputStream = File.Create(targetFile))
                                {
                                    int size = BUFFER_SIZE;
                                    byte[] data = new byte[size];

                                    while (true)
                                    {
                                        size = zipInputStream.Read(data, 0, BUFFER_SIZE);
                                        if (size > 0)
                                        {
                                            // Percentage is stream position over archive length,
                                            // so position 512 in a 2048-byte archive reports 25;
                                            // one event is raised per chunk, before that chunk is
                                            // written.
                                            OnStateChanged(ZipState.Zip, (double)zipInputStream.Position / totalBytesOfZipFile * 100);
                                            outputStream.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                 }
                OnStateChanged(ZipState.FinishZip, 100);
            }
            catch
            {
                OnStateChanged(ZipState.ErrorZip, 0);
            }
        }

        private string GetTargetPath(string entryName)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // The trailing separator stops a sibling such as C:\out2 from matching base C:\out\;
            // an entry like ..\x resolves to C:\x\ and throws.
            string basePath = Path.GetFullPath(unzipDirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + separator;
            string fullPath = Path.GetFullPath(Path.Combine(unzipDirPath, entryName ?? String.Empty));
            string comparePath = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + separator;
            if (!comparePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Entry is outside the target directory: " + entryName);
            }
            return fullPath;
        }

        private void OnStateChanged(ZipState state,double progress)
        {
           // Arguments are built even when no handler is attached; handlers run on the pool
           // thread.
           ZipStateEventArgs e= new ZipStateEventArgs(state,progress);
           if (ZipStateChanged != null)
           {
               ZipStateChanged(this, e);
           }
        }
    }
}
