/*
 * Manages the local .wd temporary file that a download writes into. AllocateLocalFile creates the
 * file, Write stores incoming buffers, and End closes the file and produces the destination by
 * copying or gunzipping it. When the length is known, a tail block follows the first FileLength
 * data bytes. It records the head size, the length, the received count, the destination name and
 * the resource URL. Write keeps the received count in that tail current so that ReadTail can
 * restore the state later. Every stream access goes through mOutStream, locked on the stream
 * object itself; ReopenFile reuses TempFile to continue writing at a given offset.
 */
namespace DALMEVIA.PCSuit.Downloading
{
    using CoreUtils.Common;
    using System;
    using System.IO;
    using System.Text;

    public class DownloadFile
    {
        /// <summary>
        /// Data length in bytes, which is also the offset where the tail starts; AllocateLocalFile
        /// sets it to 1 as a placeholder when the length is unknown.
        /// </summary>
        public uint FileLength = 0;
        /// <summary>
        /// Count of data bytes written so far; when ExplicitLength is true, it is mirrored into the
        /// tail at FileLength + 8 after each write.
        /// </summary>
        public uint ReceivedBytes = 0;
        public string ResourceUrl;
        public string OriginalUrl;
        public string DestFileName;
        /// <summary>
        /// Full path of the .wd file, set by AllocateLocalFile and relied on by ReopenFile and End.
        /// </summary>
        public string TempFile;
        public Downloader.RemoteFileInfo RemotFileInfo;

        private Stream mOutStream;
        /// <summary>
        /// Tail size: 20 bytes for five 4-byte integers, plus the encoded name bytes and URL bytes.
        /// </summary>
        private int mHeadSize = 0;
        private string mTemporaryDir = null;
        /// <summary>
        /// When null or empty, AllocateLocalFile uses Config.GetExternalDownloadFolderPath;
        /// otherwise it uses a "download" subfolder of this directory.
        /// </summary>
        public string TemporaryDir { set { mTemporaryDir = value; } }

        /// <summary>
        /// False for unknown-length downloads; in that case no tail is written, updated or cut off.
        /// </summary>
        public bool ExplicitLength = true;

        //when create file must explicitly call AllocateLocalFile, never call ReopenFile or InitFromFile or close.
        public bool AllocateLocalFile(string fileName, int len, string url, string origUrl)
        {
            DownloadLog.D("Enter AllocateLocalFile");
            DestFileName = fileName;//target file name, only the file name no path
            ResourceUrl = url;
            OriginalUrl = origUrl;
            ReceivedBytes = 0; //the offset of the file , it is not the size of the file

            // A length of -1 means the size is unknown: no tail is written, and FileLength holds a
            // placeholder of 1.
            if (len == -1)
            {
                ExplicitLength = false;
                FileLength = 1;
            }
            else
            {
                ExplicitLength = true;
                FileLength = (uint)len;
            }

            String downloadDir;
            if (String.IsNullOrEmpty(mTemporaryDir))
            {
                downloadDir = Config.GetExternalDownloadFolderPath();
            }
            else
            {
                downloadDir = Path.Combine(mTemporaryDir, "download");
            }
            if (!Directory.Exists(downloadDir))
            {
                try
                {
                    Directory.CreateDirectory(downloadDir);
                }
                catch (Exception e)
                {
                    DownloadLog.E("CreateDirectory(downloadDir) failed :" + e.Message);
                    return false;
                }
            }

            FileInfo file_info = null;
            // Only the file-name part is kept, so "dir/a.bin" becomes "<downloadDir>/a.bin.wd".
            TempFile = Path.Combine(downloadDir, Path.GetFileName(fileName) + ".wd");  //local temp file is set here
            try
            {
                file_info = new FileInfo(TempFile);
            }
            catch (Exception e)
            {
                DownloadLog.E("new FileInfo(TempFile) failed :" + e.Message);
                return false;
            }

            // An old temp file of the same name is removed so the download starts empty; if the
            // delete fails, a numbered free name is chosen instead.
            if (file_info.Exists)
            {
                try
                {
                    File.Delete(TempFile);
                }
                catch (Exception e)
                {
                    DownloadLog.E("AllocateLocalFile: delete file failed:" + e.Message);
                    int i = 1;
                    String file_2;
                    // This drops the .wd extension, so for a.bin.wd the candidates are
                    // a.bin(1).wd, a.bin(2).wd and so on, up to the first name that does not
                    // exist.
                    String ext_2 = Path.GetFileNameWithoutExtension(TempFile);
                    String suffix = Path.GetExtension(TempFile);
                    String file_path;
                    do
                    {
                        file_path = file_info.DirectoryName;
                        if (!file_path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            file_path += Path.DirectorySeparatorChar;
                        file_2 = file_path + ext_2 + String.Format("({0})", i++) + suffix;
                    } while (File.Exists(file_2));
                    TempFile = file_2; //resume from new local temp file

                }
            }

            //Init output stream
            try
            {
                // FileMode.Create truncates any existing file at this path; WriteTail then extends
                // the file to FileLength plus the tail size and rewinds to 0, so data writes begin
                // at the start.
                mOutStream = new FileStream(TempFile, FileMode.Create, FileAccess.Write);
                if (ExplicitLength && (!WriteTail()))
                {
                    DownloadLog.E("WriteTail failed:");
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                DownloadLog.E("Allocate local file failed:" + e.Message);
                // This releases the handle when the FileStream opened but WriteTail then threw.
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
                mOutStream = null;
                return false;
            }
        }

        //only used by downloader thread
        public bool ReopenFile(string fileName, uint bytesRcvd)
        {
            try
            {
                // Opens the existing TempFile and seeks to bytesRcvd so that new data continues
                // where the earlier session stopped; ReceivedBytes is set to match.
                mOutStream = new FileStream(TempFile, FileMode.Open, FileAccess.Write);
                mOutStream.Seek(bytesRcvd, SeekOrigin.Begin);
                ReceivedBytes = bytesRcvd;
                return true;
            }
            catch (Exception e)
            {
                DownloadLog.E("ReopenFile failed:" + e.Message);
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
                mOutStream = null;
                return false;
            }
        }

        public bool Reset()
        {
            // Rewinds the write position to 0 under the stream lock; ReceivedBytes and the tail
            // are left as they are.
            if (mOutStream != null)
                lock (mOutStream) { mOutStream.Seek(0, SeekOrigin.Begin); }
            return false;
        }

        /// <summary>
        /// When segment.Offset is nonzero, only the last BytesReceived - Offset bytes of the
        /// size-byte buffer are written, and Offset is then cleared so later calls write whole
        /// buffers; if BytesReceived does not exceed Offset, nothing is written and true is
        /// returned.
        /// </summary>
        public bool Write(byte[] buff, Segment segment, int size)
        {
            int buff_offset = 0;
            int len = size;

            if (segment.Offset < 0)
            {
                DownloadLog.E("segment.offset <0");
                return false;
            }

            if (segment.Offset == 0)
            {
                buff_offset = 0;
            }
            else
            {
                if (segment.BytesReceived <= segment.Offset)
                {
                    return true;
                }
                else if (segment.BytesReceived > segment.Offset)
                {
                    // Example: Offset 100, BytesReceived 150 and size 80 give len 50 and
                    // buff_offset 30, so buff[30..79] is written.
                    len = segment.BytesReceived - segment.Offset;
                    buff_offset = size - len;

                    segment.Offset = 0;
                }
            }

            try
            {
                lock (mOutStream)
                {
                    mOutStream.Write(buff, buff_offset, len);
                    ReceivedBytes += (uint)len;

                    // The received count sits 8 bytes into the tail, after the head size and the
                    // length; the data position is restored afterwards.
                    if (ExplicitLength)
                    {
                        long off = mOutStream.Position;
                        mOutStream.Seek(FileLength + 8, SeekOrigin.Begin);
                        mOutStream.Write(BitConverter.GetBytes(ReceivedBytes), 0, 4);
                        mOutStream.Seek(off, SeekOrigin.Begin);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // On failure the stream is closed and set to null, so End will then find no stream
                // and return false.
                DownloadLog.E("Write buff into file error: " + e.Message);
                if (mOutStream != null)
                {
                    lock (mOutStream)
                    {
                        mOutStream.Close();
                        mOutStream = null;
                    }

                }
                return false;
            }
        }

        /// <summary>
        /// Restores FileLength, ReceivedBytes, DestFileName and ResourceUrl from the tail of an
        /// existing file.
        /// </summary>
        public bool InitFromFile(string fileName)
        {
            if (!ReadTail(fileName))
            {
                DownloadLog.E("ReadTail failed ");
                return false;
            }
            return true;
        }
        //can not call by dtor , called by thread or thread manager

        public bool End(bool finished)
        {
            // With finished true, End cuts off the tail, closes the stream and replaces
            // DestFileName with the temp data, gunzipped when RemotFileInfo.GzipContent is set;
            // the finally block then deletes TempFile. With finished false, End only flushes and
            // closes, so the temp file stays for a resume.
            bool result = false;
            try
            {
                if (mOutStream != null)
                {
                    lock (mOutStream)
                    {
                        if (finished && ExplicitLength)
                        {
                            // Cuts the file back to its data bytes, dropping the tail before the
                            // file is copied out.
                            mOutStream.SetLength((long)(FileLength));
                        }
                        mOutStream.Flush();
                        mOutStream.Close();
                        mOutStream = null;
                    }

                    if (finished)
                    {
                        // File.Copy without the overwrite flag fails on an existing destination,
                        // which is why the file is deleted first.
                        if (File.Exists(DestFileName))
                        {
                            File.Delete(DestFileName);
                        }

                        if (RemotFileInfo.GzipContent == true)
                        {
                            result = DecompressFile(TempFile, DestFileName);
                        }
                        else
                        {
                            System.IO.File.Copy(TempFile, DestFileName);
                            result = true;
                        }
                    }
                    else
                    {
                        // Paused or stopped: the temporary file keeps the data and its tail for a resume.
                        result = true;
                    }

                    return result;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception)
            {
                // Reached when closing, deleting, copying or decompressing throws; result keeps
                // its earlier value.
                DownloadLog.E("End failed #1");
                if (mOutStream != null)
                {
                    lock (mOutStream)
                    {
                        if (mOutStream != null)
                        {
                            mOutStream.Close();
                        }
                        mOutStream = null;
                    }

                }
            }
            finally
            {
                try
                {
                    // This runs after every path above, including the early returns; a failing
                    // delete is ignored.
                    if (finished && TempFile != null)
                    {
                        File.Delete(TempFile);
                    }
                }
                catch (Exception) { }
            }

            return result;
        }

        private bool DecompressFile(string src, string dest)
        {
            try
            {
                // Reads the whole compressed file into memory with one Read call, passes it to
                // ZipandUnZip.DecompressData, and writes the result to dest, replacing any
                // existing file.
                using (FileStream fsStream = new FileStream(src, FileMode.Open))
                {
                    //gunzip by byte
                    byte[] compressedBytes = new byte[fsStream.Length];
                    fsStream.Read(compressedBytes, 0, compressedBytes.Length);
                    fsStream.Close();
                    byte[] decompressedBytes = ZipandUnZip.DecompressData(compressedBytes);

                    //write file by byte
                    using (FileStream fsDest = new FileStream(dest, FileMode.Create, FileAccess.Write))
                    {
                        fsDest.Write(decompressedBytes, 0, decompressedBytes.Length);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                DownloadLog.E("Decompress file:" + src + " error:" + e.Message);
                return false;
            }
        }

        public static bool IsDownloadFile(string fileName)
        {
            // Returns true only for an existing file whose extension is exactly ".wd"; the
            // comparison is case-sensitive.
            if (!File.Exists(fileName))
            {
                return false;
            }
            String ext = Path.GetExtension(fileName);
            if (ext == ".wd")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The layout at offset FileLength is: head size, FileLength, ReceivedBytes, name length,
        /// name bytes, URL length, URL bytes, with each integer as 4 BitConverter bytes in machine
        /// order. Example: an 8-byte name and a 30-byte URL give mHeadSize 58, so with FileLength
        /// 1000 the file is set to 1058 bytes and ReceivedBytes sits at bytes 1008 to 1011.
        /// </summary>
        private bool WriteTail()
        {
            if (mOutStream != null)
            {
                lock (mOutStream)
                {
                    // Encoding.Default is used here and in ReadTail, so a name only decodes back
                    // to the same string under the same default encoding.
                    byte[] fileName = Encoding.Default.GetBytes(DestFileName);
                    byte[] resUrl = Encoding.Default.GetBytes(ResourceUrl);
                    mHeadSize = 20 + fileName.Length + resUrl.Length;
                    mOutStream.SetLength(FileLength + mHeadSize);
                    mOutStream.Seek(FileLength, SeekOrigin.Begin);
                    mOutStream.Write(BitConverter.GetBytes(mHeadSize), 0, 4);
                    mOutStream.Write(BitConverter.GetBytes(FileLength), 0, 4);
                    mOutStream.Write(BitConverter.GetBytes(ReceivedBytes), 0, 4);
                    mOutStream.Write(BitConverter.GetBytes(fileName.Length), 0, 4);
                    mOutStream.Write(fileName, 0, fileName.Length);
                    mOutStream.Write(BitConverter.GetBytes(resUrl.Length), 0, 4);
                    mOutStream.Write(resUrl, 0, resUrl.Length);
                    // Leaves the stream at position 0, where Write starts placing data.
                    mOutStream.Seek(0, SeekOrigin.Begin);
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        private bool ReadTail(string fileName)
        {
            try
            {
                using (Stream tmpStream = new FileStream(fileName, FileMode.Open))
                {
                    // The tail offset is the current value of FileLength, and the fields are then
                    // read in the order WriteTail wrote them.
                    tmpStream.Seek(FileLength, SeekOrigin.Begin);
                    byte[] bi = new byte[4];
                    tmpStream.Read(bi, 0, 4);
                    int headSize = BitConverter.ToInt32(bi, 0);
                    tmpStream.Read(bi, 0, 4);
                    // The stored length replaces the FileLength value that was used to find the
                    // tail.
                    FileLength = (uint)BitConverter.ToInt32(bi, 0);
                    tmpStream.Read(bi, 0, 4);
                    ReceivedBytes = (uint)BitConverter.ToInt32(bi, 0);
                    tmpStream.Read(bi, 0, 4);
                    int fileNameLen = BitConverter.ToInt32(bi, 0);
                    byte[] fileName_0 = new byte[fileNameLen];
                    tmpStream.Read(fileName_0, 0, fileNameLen);
                    DestFileName = Encoding.Default.GetString(fileName_0);
                    tmpStream.Read(bi, 0, 4);
                    int resUrlLen = BitConverter.ToInt32(bi, 0);
                    byte[] resUrl = new byte[resUrlLen];
                    tmpStream.Read(resUrl, 0, resUrlLen);
                    ResourceUrl = Encoding.Default.GetString(resUrl);
                }
                return true;

            }
            catch (Exception e)
            {
                DownloadLog.E(e.Message);
                return false;
            }

        }
    }
}
