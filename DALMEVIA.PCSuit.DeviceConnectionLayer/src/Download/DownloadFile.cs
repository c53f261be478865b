/*
 * Keeps a download in progress as a temporary file that holds the data region followed by a tail
 * of bookkeeping fields, so a stopped transfer can be resumed. AllocateLocalFile creates the temp
 * file, sizes it for the data plus the tail, writes the tail and rewinds to offset 0. Write then
 * stores each received chunk and rewrites the received-byte count inside the tail. End either
 * trims the tail and copies the data to the destination, or only closes the file so ReopenFile can
 * continue writing at a received position. InitFromFile fills the fields from a tail already on
 * disk.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	public class DownloadFile
	{
        public string ResourceUrl;
        public string OriginalUrl;

        public string DestFileName;
        public string TempFile;
        public uint FileLength;

        /// <summary>
        /// Running count of stored bytes; Write also copies it into the tail at offset FileLength +
        /// 8.
        /// </summary>
        public uint ReceivedBytes;
      
        private Stream mOutStream;
        /// <summary>
        /// Tail size in bytes, set by WriteTail as 20 fixed bytes plus both encoded strings.
        /// </summary>
        private int mHeadSize;
        private string mTemporaryDir;

        public DownloadFile()
		{
		}

        /// <summary>
        /// Write-only; a null or empty value makes AllocateLocalFile fall back to the application
        /// startup folder.
        /// </summary>
        public string TemporaryDir{
            set{
                this.mTemporaryDir = value;
            }
        }

        public Downloader.RemoteFileInfo RemotFileInfo;

        public bool AllocateLocalFile(string fileName, int len, string url, string origUrl)
        {
            DownloadLog.D("Enter AllocateLocalFile");        
            DestFileName = fileName;
            ResourceUrl = url;
            OriginalUrl = origUrl;
            ReceivedBytes = 0;
            FileLength = (uint)len;
            string downloadDir = null;
            if (!string.IsNullOrEmpty(mTemporaryDir))
            {
                downloadDir = Path.Combine(mTemporaryDir, @"download\");
            }
            else
            {
                downloadDir = Path.Combine(Application.StartupPath, @"download\");
            }
          
            if (!System.IO.Directory.Exists(downloadDir))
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

            FileInfo tmpFileInfo = null;
            // For example, a destination "song.mp3" gives the temp name "song.mp3.wd" inside the
            // download folder.
            TempFile = downloadDir + Path.GetFileName(fileName) + ".wd";
            try
            {
                tmpFileInfo = new FileInfo(TempFile);
            }
            catch (Exception e)
            {
                DownloadLog.E("new FileInfo(TempFile) failed :" + e.Message);
                return false;   
            }
            
            if (tmpFileInfo.Exists)
            {
                try
                {
                    File.Delete(TempFile);
                }
                catch (Exception e)
                {                  
                    DownloadLog.E("AllocateLocalFile: delete file failed:" + e.Message);
                    // When a stale temp file cannot be deleted, a numbered variant is chosen
                    // instead: "song.mp3.wd" becomes "song.mp3(1).wd", then "(2)" and so on, until
                    // no file with that name exists.
                    int idx = 1;
                    string path = System.IO.Path.GetFileNameWithoutExtension(TempFile);
                    string extenstion = System.IO.Path.GetExtension(TempFile);
                    string newTempFileName;
                    do {
                        string dirPath = tmpFileInfo.DirectoryName;
                        if (!dirPath.EndsWith(Path.DirectorySeparatorChar.ToString())) dirPath += Path.DirectorySeparatorChar.ToString();
                        newTempFileName = dirPath + path + string.Format("({0})", idx++) + extenstion;
                    } while (System.IO.File.Exists(newTempFileName));
                    TempFile = newTempFileName;
                }
			}
            
            try
            {
                // FileMode.Create truncates any existing file, so allocation always starts from an
                // empty temp file.
                FileStream stream = new FileStream(TempFile, FileMode.Create, FileAccess.Write);
                mOutStream = stream;
                if (!WriteTail())
                {
                    DownloadLog.E("WriteTail failed:");
                    return false;
                }
                return true;
            }
            catch(Exception e)
            {
                DownloadLog.E("Allocate local file failed:" + e.Message);
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
                this.mOutStream = null;
                return false;
            }
        }

        public bool ReopenFile(string fileName, uint bytesRcvd)
        {
            try
            {
                // Opens TempFile with FileMode.Open, so the file must already exist; the stored
                // data and the tail are kept.
                mOutStream = new FileStream(TempFile, System.IO.FileMode.Open, System.IO.FileAccess.Write);
                // jump to the end of the file before write                
                mOutStream.Seek(bytesRcvd, System.IO.SeekOrigin.Begin);
                ReceivedBytes = bytesRcvd;

                return true;
            }
            catch(Exception e)
            {
                DownloadLog.E("ReopenFile failed:" + e.Message);
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
               
                this.mOutStream = null;
                return false;
            }
        }

        /// <summary>
        /// Only rewinds the stream; the method returns false in every case.
        /// </summary>
        public bool Reset()
        {
            if (mOutStream != null)
            {
                mOutStream.Seek(0, System.IO.SeekOrigin.Begin);
            }
            return false;
        }

        /// <summary>
        /// BytesReceived already includes this chunk when Write runs. A positive segment.Offset
        /// counts bytes at the start of the response that were stored earlier. Example: Offset
        /// 5000, a first read of 8192 bytes, and BytesReceived 8192 give dataLen 3192 and dataStart
        /// 5000. Offset is then zeroed, so later chunks are written whole. A chunk that lies
        /// entirely within Offset is skipped and still reports success.
        /// </summary>
        public bool Write(byte[] buff, Segment segment, int size)
        {
            // 数据的起始点
            int dataStart = 0;
            // 数据长度
            int dataLen = size;

            if (segment.Offset < 0)
            {
                DownloadLog.E("segment.offset <0");
                
                return false;
            }
            else if ( segment.Offset == 0)
            {
                dataStart = 0;
            }
            else
            {
                // 返回的数据都已经下载过了
                if (segment.BytesReceived  <= segment.Offset)
                {
                    return true;
                }
                // 返回的数据有一段已经下载过了
                else if (segment.BytesReceived > segment.Offset)
                {
                    dataLen = segment.BytesReceived - segment.Offset ;
                    dataStart = size - dataLen;
                    segment.Offset = 0;
                }
            }

            try
            {
                // The lock keeps segment threads from interleaving a data write with the tail
                // update that follows it.
                lock(mOutStream)
                {
                    mOutStream.Write(buff, dataStart, dataLen);                  
                    ReceivedBytes += (uint)dataLen;

                    // The position is saved and restored so the next data write continues where
                    // this one ended rather than inside the tail.
                    long prePos = mOutStream.Position;
                    mOutStream.Seek((long)(FileLength + 8), SeekOrigin.Begin);
                    mOutStream.Write(System.BitConverter.GetBytes(this.ReceivedBytes), 0, 4);

                    mOutStream.Seek(prePos, System.IO.SeekOrigin.Begin);           
                }
           
                return true;
            }
            catch (System.Exception e)
            {
                DownloadLog.E("Write buff into file error: " + e.Message);
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
                this.mOutStream = null;
                return false;
            }
        }

        public bool InitFromFile(string fileName)
        {
            if (!ReadTail(fileName))
            {
                DownloadLog.E("ReadTail failed ");
                return false;
            }
            return true;
        }

       /// <summary>
       /// Returns false at once when no stream is open, for example after an earlier failure has
       /// already closed it.
       /// </summary>
       public bool End(bool finished)
        {
            if (mOutStream == null)
                return false;
            
            try
            {
                if (finished)
                {
                     // Cutting the file to FileLength removes the tail, leaving only the
                     // downloaded data.
                     mOutStream.SetLength(this.FileLength);
                }
                mOutStream.Flush();
                mOutStream.Close();
                mOutStream = null;
              
            }
            catch (Exception )
            {

                DownloadLog.E("End failed #1");
                if (mOutStream != null)
                {
                    mOutStream.Close();
                }
                this.mOutStream = null;
                return false;
            }
            try
            {
                if (finished)
                {
                    // An existing destination is deleted first because File.Copy without overwrite
                    // fails on an existing target.
                    if (File.Exists(this.DestFileName))
                    {
                        try
                        {
                            File.Delete(this.DestFileName);
                        }
                        catch (Exception)
                        {
                            DownloadLog.E("DownloadFile.End() Can not delete file: " + this.DestFileName);
                            return false;
                        }
                    }

                    // The data is copied, not moved, so the temp file stays on disk.
                    File.Copy(this.TempFile, this.DestFileName);
                    return true;
                }
                return true;
            }
            catch (Exception e)
            {
                DownloadLog.E(e.Message);
            }
            return false;
        }

        public static bool IsDownloadFile(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return false;

            string tmpExt = System.IO.Path.GetExtension(fileName);

            // The extension comparison is case-sensitive, so only an exact ".wd" matches.
            if (tmpExt == ".wd")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tail layout at offset FileLength: header size, file length, received bytes, name length,
        /// name bytes, url length, url bytes. Every number is a 4-byte BitConverter value in
        /// machine byte order. Example: a 10-byte name and a 30-byte url give a header size of 60,
        /// so a 1000-byte download makes a 1060-byte file.
        /// </summary>
        private bool WriteTail()
        {

            if (mOutStream == null)
                return false;
                
            // Encoding.Default uses the system code page, so ReadTail must decode with the same
            // encoding.
            byte[] destArr = System.Text.Encoding.Default.GetBytes(DestFileName);
            byte[] resArr = System.Text.Encoding.Default.GetBytes(ResourceUrl);
            mHeadSize = 20 + destArr.Length + resArr.Length;

            // The file is pre-sized to its full length plus the tail before any data arrives.
            mOutStream.SetLength(FileLength + mHeadSize);
           
            mOutStream.Seek(FileLength, System.IO.SeekOrigin.Begin);
                
            mOutStream.Write(System.BitConverter.GetBytes(mHeadSize), 0, 4);
            mOutStream.Write(System.BitConverter.GetBytes(FileLength), 0, 4);
            mOutStream.Write(System.BitConverter.GetBytes(ReceivedBytes), 0, 4);
            mOutStream.Write(System.BitConverter.GetBytes(destArr.Length), 0, 4);
            mOutStream.Write(destArr, 0, destArr.Length);
            mOutStream.Write(System.BitConverter.GetBytes(resArr.Length), 0, 4);
            mOutStream.Write(resArr, 0, resArr.Length);
           
            // Rewinding here makes the first Write land at the start of the data region.
            mOutStream.Seek(0, System.IO.SeekOrigin.Begin);
            return true;

        }

        /// <summary>
        /// Reads the fields in the same order that WriteTail writes them, starting at the current
        /// FileLength. The header size is read only to step past it.
        /// </summary>
        private bool ReadTail(Stream stream)
        {
            try
            {
                stream.Seek(FileLength, System.IO.SeekOrigin.Begin);
                byte[] size = new byte[4];

                stream.Read(size, 0, 4);
                int headSize = System.BitConverter.ToInt32(size, 0);

                stream.Read(size, 0, 4);
                FileLength = (uint)System.BitConverter.ToInt32(size, 0);

                stream.Read(size, 0, 4);
                ReceivedBytes = (uint)System.BitConverter.ToInt32(size, 0);

                stream.Read(size, 0, 4);
                int nameLen = System.BitConverter.ToInt32(size, 0);
                // A negative length, or one larger than the bytes left in the stream, is rejected
                // before the buffer is allocated.
                if (nameLen < 0 || nameLen > stream.Length - stream.Position)
                {
                    return false;
                }
                byte[] nameBuf = new byte[nameLen];
                stream.Read(nameBuf, 0, nameLen);
                DestFileName = System.Text.Encoding.Default.GetString(nameBuf);

                stream.Read(size, 0, 4);
                int urlLen = System.BitConverter.ToInt32(size, 0);
                if (urlLen < 0 || urlLen > stream.Length - stream.Position)
                {
                    return false;
                }
                byte[] nurlBuf = new byte[urlLen];
                stream.Read(nurlBuf, 0, urlLen);
                ResourceUrl = System.Text.Encoding.Default.GetString(nurlBuf);
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }


		/// <summary>
		/// An open failure is logged and returns false; the using block closes the stream after the
		/// tail is read.
		/// </summary>
		private bool ReadTail(string fileName)
		{
            FileStream stream = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Open);
            }
            catch(Exception e)
            {
              DownloadLog.E(e.Message);
                return false;
            }
            using (stream)
            {
			    return this.ReadTail(stream);
            }
		}
	}
}
