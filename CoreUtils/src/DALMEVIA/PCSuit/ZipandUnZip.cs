/*
 * Extracts entries from zip files on disk and compresses or decompresses in-memory data with GZip,
 * zip, zlib and raw deflate streams. UnZipFile walks a zip file with SharpZipLib's ZipInputStream
 * and writes either every entry or one named entry under an output directory, skipping any entry
 * whose resolved path falls outside that directory. DecompressData and CompressData convert
 * between UTF-8 text and GZip bytes. The other decoders take compressed data either as a string
 * made with Encoding.Default or as a byte range, and drain streams in fixed-size chunks through
 * CopyStream or ReadAllBytesFromStream. Failures inside the stream work are caught and reported
 * through the return value: false with a message, or null after a trace log.
 */
using System;
using System.Text;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using System.IO.Compression;
using zlib;

namespace DALMEVIA.PCSuit 
{
    public static class ZipandUnZip
    {
        /// <summary>
        /// Unzip file one item
        /// </summary>
        /// <param name="zipFilePath">input file full path!</param>
        /// <param name="itemName">file path and name in zip file</param>
        /// <param name="unZipDir">output directory,note:if set default value,will save to same directory as input file one level directory,such as input file path is "d:\test.zip" ,then default output path is "d:\test\"</param>
        /// <param name="err">error message</param>
        /// <returns></returns>
        public static bool UnZipFile(string zipFilePath, string itemName, string unZipDir, out string err)
        {

            // err starts empty, so a successful call hands back an empty message.
            err = "";

            #region valify input
            // Only an empty string is caught here; a null path falls through to File.Exists, which
            // returns false for null, so it gets the "not exist" message.
            if (zipFilePath == string.Empty)
            {
                err = "Unzip file path couldn't be null!";
                return false ;
            }
            if (!File.Exists(zipFilePath))
            {
                err = "Zip file not exist!";
                return false ;
            }
            if (unZipDir == string.Empty)
            {
                // The default output folder is the archive's name without its extension, next to
                // the archive: "d:\test.zip" gives "d:\test", then "d:\test\" below.
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            }
            // Entry names are appended to this folder by plain concatenation later on, so it must
            // end with a backslash.
            if (!unZipDir.EndsWith("\\"))
            {
                unZipDir += "\\";
            }
            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }
            #endregion valify input
            bool result = false;
            try
            {
                // The base folder is resolved once so that each entry's full path can be checked
                // against it by prefix.
                string baseDir = Path.GetFullPath(unZipDir);
                using (FileStream fsTemp = File.OpenRead(zipFilePath))
                {
                    using (ZipInputStream s = new ZipInputStream(fsTemp))
                    {
                        ZipEntry theEntry;
                        while ((theEntry = s.GetNextEntry()) != null)
                        {
                            // A null itemName extracts every entry; otherwise only an entry whose
                            // name matches exactly, with the same case, is written.
                            if (itemName != null && !(theEntry.Name.Equals(itemName)))
                            {
                                continue;
                            }
                            // GetFullPath collapses ".." segments, so an entry named "..\x.txt"
                            // resolves outside baseDir and is skipped by the check below.
                            string entryPath = Path.GetFullPath(unZipDir + theEntry.Name);
                            if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            // Any entry that passes the filters counts as found, including a
                            // directory entry that writes no file.
                            result = true;

                            // A name ending in a slash has an empty file name, so for such an
                            // entry only its folder is created.
                            string directoryName = Path.GetDirectoryName(theEntry.Name);
                            string fileName = Path.GetFileName(theEntry.Name);
                            if (directoryName.Length > 0)
                            {
                                // The folder is taken from the resolved path, not from the raw
                                // entry name, so created folders stay under baseDir.
                                Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                            }
                            if (fileName != String.Empty)
                            {
                                using (FileStream streamWriter = File.Create(entryPath))
                                {

                                    int size = 2048;
                                    byte[] data = new byte[size];
                                    while (true)
                                    {
                                        // ZipInputStream.Read returns only the current entry's
                                        // bytes and gives 0 at its end, so this loop copies one
                                        // entry and GetNextEntry then moves on to the next.
                                        size = s.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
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
            }
            catch (Exception e)
            {
                // The message is passed to the caller; files written before the failure stay on
                // disk.
                err = e.Message;

                return false;
            }
            // Also reached when nothing was extracted from the whole archive; with a null itemName
            // the name part of the message is empty.
            if (result == false) err = "Couldn't find the specific file :" + itemName + "!";
            return result;
        }

        #region 压缩解压缩,适合Android device agent
        /// <summary>
        /// Reads length bytes from index as a GZip stream and decodes all of the output as UTF-8;
        /// this reverses CompressData, and it returns null after a trace on any failure.
        /// </summary>
        public static string DecompressData(byte[] data, int index, int length)   //解压缩
        {
            try
            {
                string value;
                using (MemoryStream ms = new MemoryStream(data, index, length))
                {
                    using (MemoryStream ms_tmp = new MemoryStream())
                    {
                        using (GZipStream GzipStream = new GZipStream(ms, CompressionMode.Decompress))
                        {
                            int tmp;
                            byte[] bytes = new byte[2048];
                            while ((tmp = GzipStream.Read(bytes, 0, bytes.Length)) > 0)
                            {
                                ms_tmp.Write(bytes, 0, tmp);
                            }
                            value = Encoding.UTF8.GetString(ms_tmp.ToArray());
                        }
                    }
                }
                return value;
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", "DecompressData error " + e.Message);
                return null;
            }

        }

        public static byte[] CompressData(string data)  //压缩
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {

                    Byte[] inputBytes = Encoding.UTF8.GetBytes(data);
                    byte[] bytes = new Byte[inputBytes.Length];
                    Buffer.BlockCopy(inputBytes, 0, bytes, 0, bytes.Length);

                    /* 将指针重设为第一个位置 */
                    ms.Position = 0;
                    Int32 readCount;
                    // The GZip stream writes its header, blocks and trailer into ms.
                    using (GZipStream GzipStream = new GZipStream(ms, CompressionMode.Compress))
                    {
                        GzipStream.Write(bytes, 0, bytes.Length);
                        // Close must come before ToArray so the last block and trailer reach ms;
                        // closing also closes ms, but MemoryStream.ToArray still works on a closed
                        // stream.
                        GzipStream.Close();
                        bytes = ms.ToArray();
                        readCount = bytes.Length;
                    }
                    Byte[] returnBytes = new Byte[readCount];

                    Buffer.BlockCopy(bytes, 0, returnBytes, 0, readCount);
                    return returnBytes;
                }
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", "CompressData error " + e.Message);
                return null;
            }
        }
        #endregion

        #region 压缩解压缩,适合Android APP
        /// <summary>
        /// Unzip File
        /// </summary>
        /// <param name="compressdata">byte array stream</param>
        /// <param name="filename">output filename</param>
        /// <returns></returns>
        public static string UnzipSharpZipLib(string compressdata, string filename)//解压缩
        {

            try
            {
                // Encoding.Default is the system code page, so the string must have been built
                // from the compressed bytes with that same encoding for the bytes to come back
                // intact.
                byte[] bufferBytes = Encoding.Default.GetBytes(compressdata);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (Stream m = new MemoryStream(bufferBytes))
                    {
                        using (ZipInputStream s = new ZipInputStream(m))
                        {
                            // Only the first entry is read; its content, decoded with
                            // Encoding.Default, becomes the result.
                            s.GetNextEntry();
                            CopyStream(s, ms);
                            byte[] data = ms.ToArray();
                            compressdata = Encoding.Default.GetString(data);
                        }

                    }
                }
                return compressdata;
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", "UnzipZLib error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Unzip data of byte[]
        /// </summary>
        /// <param name="data">compress data byte array</param>
        /// <param name="index">start index of data</param>
        /// <param name="length">length of data</param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string UnzipZLib(byte[] data, int index, int length, string filename)
        {
            string result;
            try
            {
                // FileMode.Create overwrites an existing file; the compressed bytes are written
                // into ZOutputStream, which writes the inflated data to fs.
                using (FileStream fs = new FileStream(filename, FileMode.Create)) //input data is byteArray, output data is File
                {
                    using (Stream outstream = new ZOutputStream(fs))
                    {
                        using (Stream m = new MemoryStream(data, index, length))
                        {
                            // A failure during the copy is logged and gives a null result, but the
                            // file created above is left in place.
                            try
                            {
                                CopyStream(m, outstream); //解压缩
                                result = filename;
                            }
                            catch (Exception e)
                            {
                                CoreUtils.Common.LogEx.TRACE("[General]", "CopyStream error " + e.Message);
                                result = null;
                            }
                        }
                    }
                    // The inner using blocks have ended by this point, so ZOutputStream has
                    // finished writing before the file is closed.
                    fs.Close();
                }
                return result;
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", "UnzipZLib error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Decodes the string to bytes with Encoding.Default, inflates them as raw deflate data and
        /// decodes the output back with Encoding.Default.
        /// </summary>
        public static string UnzipDeflate(string compressdata, string filename)
        {
            try
            {
                byte[] data = Encoding.Default.GetBytes(compressdata);

                int length = data.Length;

                using (MemoryStream ms = new MemoryStream(data))
                {
                    using (DeflateStream Decompress = new DeflateStream(ms, CompressionMode.Decompress))
                    {
                        ms.Position = 0;
                        // The output buffer is 16 times the input length: 100 compressed bytes
                        // give a 1600-byte buffer, and output longer than that is cut to the
                        // buffer size.
                        int length2 = length << 4;
                        byte[] data2 = new byte[length2];
                        int total = ReadAllBytesFromStream(Decompress, data2);
                        // The trace is written whenever the output did not fill the buffer
                        // exactly.
                        if (total != length2)
                        {
                            CoreUtils.Common.LogEx.TRACE("[General]", string.Format("UnzipZLib totalCount != bufferLength: {0} != {1}", total, length2));
                        }

                        // Only the total bytes actually read are kept, so unused buffer space does
                        // not reach the decoded string.
                        byte[] originalbytes = new byte[total];
                        Buffer.BlockCopy(data2, 0, originalbytes, 0, total);
                        compressdata = Encoding.Default.GetString(originalbytes);
                    }
                }
                return compressdata;
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", "UnzipZLib error " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads into buffer until Read returns 0. That also happens once the buffer is full,
        /// because the requested count drops to zero, so the result never exceeds the buffer
        /// length.
        /// </summary>
        private static int ReadAllBytesFromStream(Stream stream, byte[] buffer)
        {
            // Use this method is used to read all bytes from a stream.
            int offset = 0;
            int totalCount = 0;
            while (true)
            {
                int bytesRead = stream.Read(buffer, offset, buffer.Length - offset);
                if (bytesRead <= 0)
                    break;
                offset += bytesRead;
                totalCount += bytesRead;
            }
            return totalCount;
        }

        #endregion

        /// <summary>
        /// Copies in 2000-byte chunks until Read returns 0, then flushes output so buffered data
        /// reaches the stream below it; neither stream is closed here.
        /// </summary>
        private static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[2000];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
            output.Flush();
        }
    }
}
