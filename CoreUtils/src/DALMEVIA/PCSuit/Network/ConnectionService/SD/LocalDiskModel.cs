/*
 * Works with a storage device mounted as a local disk. It lists files by extension under the
 * device root, copies a file in 1 MB chunks with progress and status callbacks, renames files, and
 * allows a running copy to be cancelled. The root is the device monitor's ConnectedStorageDevice
 * name, which CopyFile checks again after every chunk to detect removal. TransferFile clears the
 * cancel flag and runs the copy synchronously; a StopTransfer call during the copy sets the flag,
 * so the loop ends after the current chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Network.ConnectionService.SD
{
    public class LocalDiskModel
    {
        private bool mTransferCancel = false;

        public LocalDiskModel()
        {

        }

        /// <summary>
        /// Returns null when no storage device is connected; the device name is used as the root
        /// path.
        /// </summary>
        public string GetCurrentDiskRootDirectory()
        {
            IDeviceMonitor deviceMonitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            if (deviceMonitor.ConnectedStorageDevice != null)
                return deviceMonitor.ConnectedStorageDevice.name;
            else
                return null;
        }

        /// <summary>
        /// When no device is connected, the root is null, Directory.Exists returns false for it,
        /// and an empty list comes back. null is returned only if an exception escapes.
        /// </summary>
        public List<FileInfo> GetFiles(string[] fileExtensions, bool omitDotDirectory)
        {
            try
            {
                List<FileInfo> filesList = new List<FileInfo>();
                GetFiles(GetCurrentDiskRootDirectory(), fileExtensions, omitDotDirectory, true, ref filesList);
                return filesList;
            }
            catch (Exception e)
            {
                LogEx.ERROR("[SDMode]", e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Recurses into subdirectories before adding the current directory's files, so deeper
        /// files come first in each branch. With omitDotDirectory, subdirectories whose names start
        /// with '.' are skipped, and a starting directory named that way contributes none of its
        /// own files. A file matching two listed extensions is added twice. An exception is logged
        /// and ends the listing of that directory only; entries already added stay in the list.
        /// </summary>
        public void GetFiles(string directory, string[] fileExtensions, bool omitDotDirectory, bool isSearchSubDirectory, ref List<FileInfo> filesList)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    if (filesList == null)
                        filesList = new List<FileInfo>();

                    // The trailing backslash lets child paths be built by concatenation in the
                    // recursive call below.
                    if (!directory.EndsWith("\\")) directory += "\\";
                    DirectoryInfo di = new DirectoryInfo(directory);

                    if (isSearchSubDirectory)
                    {
                        DirectoryInfo[] sdis = di.GetDirectories();
                        foreach (DirectoryInfo sdi in sdis)
                        {
                            if (sdi.Name != null)
                            {
                                if (omitDotDirectory && sdi.Name.StartsWith(".")) continue;

                                GetFiles(di.ToString() + sdi.ToString() + "\\", fileExtensions, omitDotDirectory, true, ref filesList);
                            }
                        }
                    }

                    if (fileExtensions != null && di != null)
                    {
                        if (omitDotDirectory && di.Name.StartsWith(".")) return;

                        foreach (string ext in fileExtensions)
                        {
                            FileInfo[] fileInfos = di.GetFiles("*" + ext);
                            foreach (FileInfo fileInfo in fileInfos)
                            {
                                filesList.Add(fileInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[SDMode]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Copies localfile to remotefile and reports the outcome through callback with one of
        /// these codes: source missing, same size already present, storage removed, user stop,
        /// success, or an unknown error when an exception is caught.
        /// </summary>
        private void CopyFile(String localfile, String remotefile, TransFileCallback callback, TransFileProgress progress, ErrorCallback errcallback)
        {
            if (File.Exists(localfile))
            {
                try
                {
                    LogEx.TRACE("[SDMode]", "localfile = " + localfile + "; remotefile = " + remotefile + "; _transferCancel = " + mTransferCancel);
                    if (!mTransferCancel)
                    {
                        // An existing destination with the same length counts as the same file and
                        // is skipped without comparing contents.
                        if (File.Exists(remotefile))
                        {
                            FileInfo remote = new System.IO.FileInfo(remotefile);
                            FileInfo localInfo = new System.IO.FileInfo(localfile);
                            if (remote.Length.Equals(localInfo.Length))
                            {
                                callback.Invoke(localfile, remotefile, FileTransferStatusCode.PUSH_ERROR_SAME_FILE);
                                return;
                            }
                        }

                        byte[] data = new byte[1048576];
                        bool cardRemoved = false;
                        // FileShare.None keeps other processes from opening the source while it is
                        // copied.
                        using (FileStream fs = new System.IO.FileStream(localfile, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            // Creates the destination's parent folder first; for example,
                            // E:\DCIM\a.jpg creates E:\DCIM.
                            if (remotefile.Contains("\\"))
                            {
                                string remoteDir = null;
                                int lastSlashIndex = remotefile.LastIndexOf("\\");
                                if (lastSlashIndex != -1)
                                {
                                    remoteDir = remotefile.Substring(0, lastSlashIndex);
                                    if (!Directory.Exists(remoteDir))
                                    {
                                        Directory.CreateDirectory(remoteDir);
                                    }
                                }
                            }
                            // FileMode.Create truncates an existing destination.
                            using (FileStream f = new System.IO.FileStream(remotefile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                            {
                                long length = fs.Length;
                                long writtenLength = 0;
                                int t;
                                // Each chunk is written before t is tested, so the final zero-byte
                                // read writes nothing but reports progress once more.
                                do
                                {
                                    t = fs.Read(data, 0, 1048576);
                                    f.Write(data, 0, t);
                                    writtenLength += t;
                                    // Uses long math so large files do not overflow; for example,
                                    // 3 MB written of 10 MB gives 30. An empty source reports 100.
                                    int percentComplete = length > 0 ? (int)((100L * writtenLength) / length) : 100;
                                    progress.Invoke(localfile, remotefile, percentComplete);
                                    // Treated as removed when no device is connected, or when
                                    // neither path starts with the connected device's name.
                                    // Breaking out leaves a partial destination file.
                                    if (ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice == null
                                        || (localfile != null && !localfile.StartsWith(ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice.name)
                                            && remotefile != null && !remotefile.StartsWith(ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice.name)))
                                    {
                                        cardRemoved = true;
                                        break;
                                    }
                                } while (t > 0 && !mTransferCancel);
                            }
                        }

                        if (cardRemoved)
                        {
                            callback.Invoke(localfile, remotefile, FileTransferStatusCode.SD_NOTPRESENT);
                        }
                        else
                        {
                            if (!mTransferCancel)
                            {
                                callback.Invoke(localfile, remotefile, FileTransferStatusCode.SUCCESS);
                            }
                            else
                            {
                                callback.Invoke(localfile, remotefile, FileTransferStatusCode.USERSTOP);
                            }
                        }
                    }
                    else
                    {
                        callback.Invoke(localfile, remotefile, FileTransferStatusCode.USERSTOP);
                    }
                }
                catch (Exception)
                {
                    callback.Invoke(localfile, remotefile, FileTransferStatusCode.PULL_ERROR_UNKNOWN);
                }
            }
            else
            {
                callback.Invoke(localfile, remotefile, FileTransferStatusCode.PUSH_ERROR_SOURSE_NOT_EXIST);
            }
        }

        /// <summary>
        /// Clears a stop left over from an earlier transfer so it cannot abort this one. It always
        /// returns true; the result of the copy arrives only through callback.
        /// </summary>
        public bool TransferFile(String localfile, String remotefile, TransFileCallback callback, TransFileProgress progress, ErrorCallback errcallback)
        {
            mTransferCancel = false;
            CopyFile(localfile, remotefile, callback, progress, errcallback);
            return true;
        }

        public void StopTransfer()
        {
            mTransferCancel = true;
        }

        /// <summary>
        /// Builds the new path by replacing the old file name in sourPath with newName and moves
        /// the file there. On success, sourPath is updated and true is returned. It returns false
        /// when the source is missing, the target already exists, or the move throws.
        /// </summary>
        public bool Rename(ref string sourPath, string newName)
        {
            try
            {
                if (sourPath != null && File.Exists(sourPath))
                {
                    string oldName = sourPath;
                    int sepIndex = sourPath.LastIndexOf("\\");
                    if (sepIndex != -1)
                    {
                        oldName = sourPath.Substring(sepIndex + 1);
                    }
                    newName = sourPath.Replace(oldName, newName);
                    if (!File.Exists(newName))
                    {
                        File.Move(sourPath, newName);
                        sourPath = newName;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[SDMode]", e.Message);
            }

            return false;
        }
    }
}
