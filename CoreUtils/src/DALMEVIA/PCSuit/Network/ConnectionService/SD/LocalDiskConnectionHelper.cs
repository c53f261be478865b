/*
 * Copies files onto the connected storage disk in 1 MiB chunks, lists files on that disk, and
 * renames files. TransferFile clears a cancel flag that StopTransfer sets, then runs the private
 * copy loop. That loop reports progress and a final status code through callbacks, and it checks
 * between chunks that the monitored storage device is still present. The GetFiles overloads walk
 * directories recursively and filter by extension. GetLocalFileList first maps "/sdcard/" paths
 * onto the current disk root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Network.ConnectionService.SD
{
    public class LocalDiskConnectionHelper
    {
        private const string TAG = "[SDMode]";
        /// <summary>
        /// 1048576 bytes is 1 MiB. This is both the read buffer size and the amount copied before
        /// each progress report and device check.
        /// </summary>
        private const int READ_UNIT = 1048576;

        /// <summary>
        /// Cleared by TransferFile and set by StopTransfer. It is read before the copy starts and
        /// again after each chunk, so a stop takes effect at the next chunk boundary.
        /// </summary>
        private bool mTransferCancel;

        /// <summary>
        /// The result comes only through callback with a FileTransferStatusCode, not as a return
        /// value. remotefile is passed by ref because the target may be renamed to avoid
        /// overwriting an existing file.
        /// </summary>
        private void TransferFiles(string localfile, ref string remotefile, TransFileCallback callback, TransFileProgress progress, ErrorCallback errcallback)
        {
            if (File.Exists(localfile))
            {
                // Stays false until the target stream is created, so the catch block never deletes
                // a file this call did not create.
                bool targetOpened = false;
                try
                {
                    LogEx.TRACE(TAG, "localfile = " + localfile + "; remotefile = " + remotefile + "; _transferCancel = " + mTransferCancel);
                    if (!mTransferCancel)
                    {
                        //如果远程目录下已经有此文件，且文件内容完全相同则不进行推送
                        if (File.Exists(remotefile))
                        {
                            // Content hashes are compared only when the target path already
                            // exists. Identical content ends the call with PUSH_ERROR_SAME_FILE,
                            // and no file is written.
                            string localFileHash = FileHashHelper.GetFileHashAsHexString(localfile);
                            string remoteFileHash = FileHashHelper.GetFileHashAsHexString(remotefile);
                            if (localFileHash == remoteFileHash)
                            {                                
                                callback(localfile, remotefile, FileTransferStatusCode.PUSH_ERROR_SAME_FILE);
                                return; 
                            }
                        }
                        byte[] tempA = new byte[READ_UNIT];
                        bool removedMemoryCard = false; //是否已拔下内存卡
                        // The source is opened with FileShare.None, so other writers are blocked
                        // for the length of the copy.
                        using (FileStream fs = new FileStream(localfile, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            // Builds the parent folder from the last backslash. For
                            // "E:\DCIM\a.jpg" this ensures "E:\DCIM" exists before the target is
                            // created.
                            if (remotefile.Contains(@"\"))
                            {
                                string di = null;
                                int index = remotefile.LastIndexOf("\\");
                                if (index != -1)
                                {
                                    di = remotefile.Substring(0, index);
                                    if (!Directory.Exists(di))
                                    {
                                        Directory.CreateDirectory(di);
                                    }
                                }
                            }

                            // The target exists but has different content, so the copy goes to an
                            // auto-renamed path instead. The caller sees the new name through the
                            // ref parameter.
                            if (File.Exists(remotefile))
                            {
                                remotefile = CoreUtils.Common.TypeConvert.GetAutoReNameSameFile(remotefile);
                            }
                            using (FileStream nfs = new FileStream(remotefile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                            {
                                targetOpened = true;
                                long totalLen = fs.Length;
                                long transLen = 0;
                                int tempB = 0;
                                // The final pass reads 0 bytes, writes nothing and reports 100
                                // again, and then the loop ends.
                                do
                                {
                                    tempB = fs.Read(tempA, 0, READ_UNIT);
                                    nfs.Write(tempA, 0, tempB);
                                    transLen += tempB;
                                    // Percent is computed in long arithmetic. With a 3 MiB file,
                                    // the first chunk gives 100 × 1 MiB / 3 MiB = 33. An empty
                                    // file reports 100 directly, which avoids division by zero.
                                    int progressTemp = totalLen > 0 ? (int)(((long)100 * transLen) / totalLen) : 100;
                                    progress(localfile, remotefile, progressTemp);

                                    StorageDevice storageDevice = ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedStorageDevice;
                                    // fix 36709
                                    string diskroot = null;
                                    if (storageDevice != null && storageDevice.name != null)
                                    {
                                        // Strips the slashes from the device name, so "E:\"
                                        // becomes the prefix "E:".
                                        diskroot = storageDevice.name.Replace(@"\", "").Replace("/", "");
                                    }                                    
                                    // The copy is treated as a card removal when no storage device
                                    // is present. It is also treated that way when neither path
                                    // starts with the disk prefix. For example, prefix "E:" with
                                    // local "C:\a" and remote "D:\a" breaks out of the loop.
                                    if (diskroot == null || (localfile != null && !localfile.StartsWith(diskroot) && remotefile != null && !remotefile.StartsWith(diskroot)))
                                    {
                                        removedMemoryCard = true;
                                        break;
                                    }
                                }
                                while (tempB > 0 && !mTransferCancel);
                            }
                        }

                        // Removal takes priority over cancel. A cancel reports USERSTOP, and a
                        // copy that reaches the end of the source reports SUCCESS.
                        if (removedMemoryCard)
                        {
                            callback(localfile, remotefile, FileTransferStatusCode.SD_NOTPRESENT);
                        }
                        else if (!mTransferCancel)
                        {
                            callback(localfile, remotefile, FileTransferStatusCode.SUCCESS);
                        }
                        else
                        {
                            callback(localfile, remotefile, FileTransferStatusCode.USERSTOP);
                        }
                    }
                    else
                    {
                        callback(localfile, remotefile, FileTransferStatusCode.USERSTOP);
                    }
                }
                catch (Exception)
                {
                    try
                    {
                        // Deletes the partial target, which may already carry the renamed path; a
                        // file that was there before the copy opened its target stays. A failed
                        // delete is ignored so the error status is still reported.
                        if (targetOpened)
                        {
                            File.Delete(remotefile);
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    
                    // Every exception in the copy is reported with this single status, whatever
                    // its cause.
                    callback(localfile, remotefile, FileTransferStatusCode.PULL_ERROR_UNKNOWN);
                }
            }
            else
            {
                callback(localfile, remotefile, FileTransferStatusCode.PUSH_ERROR_SOURSE_NOT_EXIST);
            }
        }

        /// <summary>
        /// Always returns true, and the outcome arrives through callback. Resetting the flag first
        /// keeps an earlier StopTransfer from cancelling this new transfer.
        /// </summary>
        public bool TransferFile(string localfile, ref string remotefile, TransFileCallback callback, TransFileProgress progress, ErrorCallback errcallback)
        {
            mTransferCancel = false;
            TransferFiles(localfile, ref remotefile, callback, progress, errcallback);
            return true;
        }

        /// <summary>
        /// Only takes effect while a copy is running or about to start. TransferFile clears the
        /// flag again on its next call.
        /// </summary>
        public void StopTransfer()
        {
            mTransferCancel = true;
        }

        /// <summary>
        /// Returns the storage device's name as the disk root, or null when no storage device is
        /// connected.
        /// </summary>
        public string GetCurrentDiskRootDirectory()
        {
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            if (monitor.ConnectedStorageDevice != null)
            {
                return monitor.ConnectedStorageDevice.name;
            }
            return null;
        }

        /// <summary>
        /// Scans the whole disk root, including subfolders. If the root is null, Directory.Exists
        /// fails and the result is an empty list. Null is returned only when something outside the
        /// recursive scan throws.
        /// </summary>
        public List<FileInfo> GetFiles(string[] fileExtensions, bool omitDotDirectory)
        {
            try
            {
                List<FileInfo> list = new List<FileInfo>();
                GetFiles(GetCurrentDiskRootDirectory(), fileExtensions, omitDotDirectory, true, ref list);
                return list;
            }
            catch (Exception ex)
            {
                LogEx.ERROR(TAG, ex.Message + ex.StackTrace);
            }
            return null;
        }
        /// <summary>
        /// Each scan entry has "/sdcard/" replaced by the disk root and its slashes turned into
        /// backslashes. For example, "/sdcard/DCIM/" with root "E:\" becomes "E:\DCIM\". A null
        /// scanDir yields an empty list.
        /// </summary>
        public static List<FileInfo> GetLocalFileList(string[] scanDir, string[] extensions)
        {
            LocalDiskConnectionHelper helper = new LocalDiskConnectionHelper();

            List<FileInfo> list = new List<FileInfo>();
            if (scanDir != null)
            {
                for (int i = 0; i < scanDir.Length; i++)
                {
                    string directory = scanDir[i].Replace("/sdcard/", helper.GetCurrentDiskRootDirectory()).Replace("/", "\\");

                    List<FileInfo> sdle = new List<FileInfo>();
                    helper.GetFiles(directory, extensions, true, true, ref sdle);
                    list.AddRange(sdle);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取sd卡中后缀名为extensions的文件列表
        /// </summary>
        public void GetFiles(string directory, string[] fileExtensions, bool omitDotDirectory, bool isSearchSubDirectory, ref List<FileInfo> filesList)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    if (filesList == null)
                    {
                        filesList = new List<FileInfo>();
                    }
                    // The trailing backslash makes the later string concatenation with subfolder
                    // names produce a valid path.
                    if (!directory.EndsWith("\\"))
                    {
                        directory += "\\";
                    }
                    DirectoryInfo dir = new DirectoryInfo(directory);

                    //获取子文件夹并循环转换
                    if (isSearchSubDirectory)
                    {
                        DirectoryInfo[] subdirs = dir.GetDirectories();
                        foreach (DirectoryInfo subdirss in subdirs)
                        {
                            if (subdirss.Name != null) //取得directoryinfo null 不处理
                            {

                                // When omitDotDirectory is set, folders whose names start with "."
                                // are not entered.
                                if (omitDotDirectory == false || (omitDotDirectory && subdirss.Name.StartsWith(".") == false))
                                {
                                    GetFiles(dir + subdirss.ToString() + "\\", fileExtensions, omitDotDirectory, true, ref filesList);
                                }
                            }
                        }
                    }
                    // With null fileExtensions the folders are still walked, but no files are
                    // added.
                    if (fileExtensions != null && dir != null)
                    {
                        //获得文件信息
                        if (omitDotDirectory == false || (omitDotDirectory && dir.Name.StartsWith(".") == false))
                        {
                            foreach (string ext in fileExtensions)
                            {
                                // Each extension runs as its own "*"+ext search, so overlapping
                                // patterns add the same file twice. For example, ".jpg" and "jpg"
                                // both match a.jpg.
                                FileInfo[] files = dir.GetFiles("*" + ext);
                                foreach (FileInfo file in files)
                                {
                                    filesList.Add(file);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogEx.TRACE(TAG, exp.Message + exp.StackTrace);
            }

        }

        /// <summary>
        /// Builds the target path by replacing the old file-name text with newName in sourPath. It
        /// returns true and updates sourPath only after a successful move. It returns false when
        /// the source is missing, the target exists, or the move throws.
        /// </summary>
        public bool Rename(ref string sourPath, string newName)
        {
            try
            {
                if (sourPath != null
                    && File.Exists(sourPath))
                {
                    string oldName = sourPath;
                    int i = sourPath.LastIndexOf("\\");
                    if (i != -1)
                    {
                        oldName = sourPath.Substring(i + 1);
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
                LogEx.EXCEPT(TAG, e.Message);
            }

            return false;
        }
    }
}
