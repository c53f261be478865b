/*
 * Extracts zip archives to disk, and compresses or decompresses in-memory data with gzip, deflate,
 * SharpZipLib zip streams and a zlib stream. UnZipFile walks archive entries with ZipInputStream
 * and checks each resolved path with IsInsideDirectory before writing. It reports problems through
 * its err out-parameter. The string-based helpers turn their input into bytes with
 * Encoding.Default, and the read loops are shared through CopyZipOutPutStream and
 * DecompressDeflateReadData. Apart from UnZipFile's folder setup before its try block, failures
 * are caught and returned as null or false instead of thrown.
 */
using System;

namespace CoreUtils.Common
{
    using ICSharpCode.SharpZipLib.Zip;

    using System.IO;
    using System.IO.Compression;

    public static class ZipandUnZip
    {
        #region 压缩解压缩

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath">全名路径</param>
        /// <param name="unZipDir">解压到指定目录</param>
        /// <param name="itemName">当为空时则解压ZiP文件内的所有文件，不为空时解压指定的文件</param>
        /// <param name="extractFileName">指定解压后的文件名称（当extractFileName不为空时，itemName不为空，反之则无效）</param>
        public static bool UnZipFile(string zipFilePath, string itemName, string unZipDir, string extractFileName, out string err)
        {
            err = "";
            // Only the empty string is rejected here. A null path passes this check and fails the
            // File.Exists check below instead.
            if (zipFilePath == string.Empty)
            {
                err = @"Unzip file path couldn't be null!";
                return false;
            }

            if (!File.Exists(zipFilePath))
            {
                err = "Zip file not exist!";
                return false;
            }

            //Unzip file dir define
            if (unZipDir == string.Empty)
            {
                // Derives the folder from the archive's name: "C:\data\pkg.zip" becomes
                // "C:\data\pkg", and a backslash is appended below.
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            }

            if (!unZipDir.EndsWith(@"\"))
            {
                unZipDir += @"\";
            }

            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }

            bool found = false;
            try
            {
                using (var s = new ZipInputStream(File.OpenRead(zipFilePath)))
                {
                    ZipEntry entry;
                    while ((entry = s.GetNextEntry()) != null)
                    {
                        // A null itemName extracts every entry. Otherwise only entries whose Name
                        // equals itemName exactly, case included, are written.
                        if (itemName != null)
                        {
                            if (!entry.Name.Equals(itemName))
                            {
                                continue;
                            }
                        }
                        // Resolves the entry against the target folder and rejects any name, such
                        // as one with "..\" segments, that would land outside it. The IOException
                        // is caught below: err is set, and files already written stay in place.
                        string entryPath = Path.GetFullPath(unZipDir + entry.Name);
                        if (!IsInsideDirectory(unZipDir, entryPath))
                        {
                            throw new IOException("Zip entry '" + entry.Name + "' is outside the target directory!");
                        }
                        // Set for any matching entry, including directory-only entries. found is
                        // false only when no entry matched itemName.
                        found = true;
                        string directoryName = Path.GetDirectoryName(entry.Name);
                        string fileName = Path.GetFileName(entry.Name);
                        // Creates the entry's own subfolders under unZipDir before its file is
                        // written.
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                        }

                        // Directory entries have an empty file name, so nothing is written for
                        // them.
                        if (fileName != String.Empty)
                        {
                            string filePath = entryPath;
                            // extractFileName replaces the entry's path and drops its subfolders.
                            // If several entries match, each one overwrites this same file.
                            if (extractFileName != null)
                            {
                                filePath = unZipDir + extractFileName;
                            }

                            using (FileStream fStream = File.Create(filePath))
                            {
                                var data = new byte[2048];
                                while (true)
                                {
                                    // ZipInputStream.Read returns only the current entry's bytes
                                    // and then 0 at its end, so this loop copies one entry in
                                    // 2048-byte chunks.
                                    int size = s.Read(data, 0, data.Length);
                                    if (size <= 0)
                                    {
                                        break;
                                    }
                                    fStream.Write(data, 0, size);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }

            // A pass that finds no matching entry still returns false, with err naming itemName.
            if (!found)
            {
                err = "Couldn't find the specific file :" + itemName + "!";
            }

            return found;
        }

        /// <summary>
        /// 从 GZip/GZIP 格式的二进制文件数据流中解压数据 using GZipStream
        /// </summary>
        /// <param name="data">要被解压的二进制</param>
        /// <param name="index">二进制的开始位置</param>
        /// <param name="length">二进制的长度</param>
        /// <returns></returns>
        public static string DecompressData(byte[] data, int index, int length)
        {
            // Decompresses the gzip bytes from index to index+length of data entirely in memory,
            // then decodes them as UTF-8. Any exception, such as invalid gzip data or an
            // out-of-range slice, returns null.
            try
            {
                string result;
                using (var ms = new MemoryStream(data, index, length))
                {
                    using (var msReader = new MemoryStream())
                    {
                        using (
                            var decompressedzipStream = new System.IO.Compression.GZipStream(
                                ms, 
                                System.IO.Compression.CompressionMode.Decompress
                                )
                            )
                        {
                            int count;
                            var buffer = new byte[2048];
                            while ((count = decompressedzipStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                msReader.Write(buffer, 0, count);
                            }
                            result = System.Text.Encoding.UTF8.GetString(msReader.ToArray());
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// using GZipStream
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] CompressData(string data)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    // A null data makes GetBytes throw, and the catch below turns that into null.
                    byte[] context = System.Text.Encoding.UTF8.GetBytes(data);
                    var buffer = new byte[context.Length];
                    Buffer.BlockCopy(context, 0, buffer, 0, buffer.Length);
                    stream.Position = 0;
                    int byteRead;
                    using (var zipStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Compress))
                    {
                        zipStream.Write(buffer, 0, buffer.Length);
                        // Closes the gzip stream first so the final block is written, then takes
                        // the whole compressed output.
                        zipStream.Close();
                        // MemoryStream.ToArray still returns the written bytes after GZipStream
                        // has closed the memory stream along with itself.
                        buffer = stream.ToArray();
                        byteRead = buffer.Length;
                    }
                    var compressedData = new byte[byteRead];
                    Buffer.BlockCopy(buffer, 0, compressedData, 0, byteRead);
                    return compressedData;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// using SharpZipLib
        /// </summary>
        /// <param name="compressdata"></param>
        /// <returns></returns>
        public static string UnzipSharpZipLib(string compressdata, string filename)
        {
            try
            {
                // Encoding.Default maps the string to bytes with the system code page. The zip
                // data survives only if every character maps back to its original byte.
                byte[] data = System.Text.Encoding.Default.GetBytes(compressdata);
                string result;
                using (MemoryStream outMS = new MemoryStream())
                {
                    using (Stream SrcStream = new MemoryStream(data))
                    {
                        using (ZipInputStream outStream = new ZipInputStream(SrcStream))
                        {
                            // Only the first entry is read; any later entries are ignored.
                            outStream.GetNextEntry();
                            CopyZipOutPutStream(outStream, outMS);
                            byte[] outData = outMS.ToArray();
                            result = System.Text.Encoding.Default.GetString(outData);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// using DeflateStream
        /// </summary>
        /// <param name="compressdata"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string UnzipDeflate(string compressdata, string filename)
        {
            try
            {
                byte[] data = System.Text.Encoding.Default.GetBytes(compressdata);
                int PackedByteLength = data.Length; // 待解压的数据长度
                string result;
                using (MemoryStream memoryStream = new MemoryStream(data))
                {
                    using (DeflateStream zipStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
                    {
                        memoryStream.Position = 0;
                        // The output buffer is 16 times the input size: 1000 input bytes allow up
                        // to 16000 decompressed bytes. Nothing past the buffer's end is read.
                        int memoryLength = PackedByteLength << 4;
                        byte[] ByteOutMenmory = new byte[memoryLength];

                        //指向数据的项目指针
                        int unZipedItemPointer = DecompressDeflateReadData(zipStream, ByteOutMenmory);
                        byte[] outData = memoryStream.ToArray();
                        // Decodes only the bytes actually produced, as counted by
                        // DecompressDeflateReadData.
                        result = System.Text.Encoding.Default.GetString(ByteOutMenmory, 0, unZipedItemPointer);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private static bool IsInsideDirectory(string baseDir, string path)
        {
            // Both paths are normalized with GetFullPath, and the root gets a trailing separator.
            // With root "C:\out\", "C:\outside\a.txt" is rejected while "C:\out\a.txt" passes. The
            // comparison ignores case.
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        static int DecompressDeflateReadData(System.IO.Stream s, byte[] data)
        {
            int size = 0;
            int decompressedBytes = 0;
            int count;
            // Fills data from the offset reached so far until Read returns 0. That also happens
            // once the buffer is full, because the requested count is then 0.
            while ((count = s.Read(data, size, data.Length - size)) > 0)
            {
                size += count;
                decompressedBytes += count;
            }
            return decompressedBytes;
        }

        /// <summary>
        /// using zlib
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="length"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string UnzipZLib(byte[] data, int index, int length, string filename)
        {
            try
            {
                string result;
                // FileMode.Create creates or truncates filename before any copying, so the file
                // exists even when the copy fails.
                using (System.IO.FileStream outfile = new FileStream(filename, FileMode.Create))
                {
                    using (zlib.ZOutputStream outZStream = new zlib.ZOutputStream(outfile))
                    {
                        using (System.IO.Stream inMS = new System.IO.MemoryStream(data, index, length))
                        {
                            try
                            {
                                // Copies the input slice through the zlib stream into the file. A
                                // copy failure yields null, and so does a failure to open the
                                // file, caught by the outer handler.
                                CopyZipOutPutStream(inMS, outZStream);
                                result = filename;
                            }
                            catch (Exception ex)
                            {
                                result = null;
                            }
                        }
                    }
                    outfile.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies in 2000-byte chunks until Read returns 0, then flushes the destination so
        /// buffered output reaches the underlying stream.
        /// </summary>
        static void CopyZipOutPutStream(System.IO.Stream source, System.IO.Stream destination)
        {
            byte[] buffer = new byte[2000];
            int len;
            while ((len = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, len);
            }
            destination.Flush();
        }

        #endregion 压缩解压缩
    }
}
