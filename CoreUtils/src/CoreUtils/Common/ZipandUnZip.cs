/*
 * Packs and unpacks data in several formats. UnZipFile walks a zip archive entry by entry with
 * SharpZipLib and writes either one matching entry or all entries under a target folder, with
 * IsInsideFolder checking entry paths. ZipDirectory writes a folder tree into a new archive
 * through the recursive Zip_FilesToZip. CompressData and the two DecompressData overloads turn
 * UTF-8 text into gzip bytes and back in memory. UnzipSharpZipLib and UnzipDeflate take compressed
 * bytes carried in a string, and UnzipZLib writes its output to a named file. Most failures come
 * back as false or null, usually with a trace line, rather than as exceptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace CoreUtils.Common
{
    public static class ZipandUnZip
    {
        /// <summary>
        /// Returns true when the requested entry was written, or when itemName is null and the
        /// whole archive was walked; err carries the reason on a false result. itemName may be an
        /// exact entry name such as "docs/a.txt", or a "*.ext" pattern that matches the first entry
        /// with that extension. extractFileName, when given, replaces the entry's own path as the
        /// output name under unZipDir.
        /// </summary>
        public static bool UnZipFile(string zipFilePath,string itemName ,string unZipDir,string extractFileName, out string err)
        {
            err = ""; 
            // Only the empty string is caught here; a null path goes on to File.Exists, which
            // returns false for null, so it ends with the "not exist" message.
            if (zipFilePath == string.Empty)
            {

                err = "Unzip file path couldn't be null!";
                return false;
            }
            if (!File.Exists(zipFilePath))
            {
                err = "Zip file not exist!";
                return false;
            }
            if (unZipDir == string.Empty)
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            // Entry names are appended to this folder by plain string concatenation below, so it
            // must end with a separator.
            if (!unZipDir.EndsWith("\\"))
                unZipDir += "\\";
            if (!Directory.Exists(unZipDir))
                Directory.CreateDirectory(unZipDir);

            // Set once the requested entry has been matched; it stops the loop after extraction
            // and becomes the return value.
            bool condition = false;
            try
            {
                using (FileStream fileStream = File.OpenRead(zipFilePath))
                {
                    using (ZipInputStream zipInput = new ZipInputStream(fileStream))
                    {

                        if (zipInput.Position != 0)
                        {
                            zipInput.Position = 0;
                        }
                        ZipEntry entry;
                        while ((entry = zipInput.GetNextEntry()) != null)
                        {
                            // A null itemName skips all matching, so every entry is extracted and
                            // condition stays false.
                            if (itemName != null)
                            {
                                
                                if ((entry.Name != itemName))
                                {
                                    bool endwithCondition = false;

                                    // Wildcard form: "*.log" matches an entry "logs/run.log"
                                    // because both extensions are ".log"; any entry that matches
                                    // neither way is skipped by the continue below.
                                    if (itemName.StartsWith("*."))
                                    {
                                        if (Path.GetExtension(itemName).Equals(Path.GetExtension(entry.Name)))
                                        {
                                            condition = true;
                                            endwithCondition = true;
                                        }
                                    }
                                    if (!endwithCondition)
                                    {
                                        continue;
                                    }
                                }
                                
                                if ((entry.Name == itemName))
                                {
                                    condition = true;
                                }
                            }
                           

                            // Directory entries such as "logs/" have an empty file name and write
                            // nothing; if one matched itemName, the loop still stops after it.
                            var nameOfFile = Path.GetFileName(entry.Name);
                            if (nameOfFile != string.Empty)
                            {
                                string outPath = unZipDir + entry.Name;
                                if (extractFileName != null)
                                {
                                    outPath = unZipDir + extractFileName;
                                }
                                else
                                {
                                    // Resolves the entry against the folder and rejects names that
                                    // escape it: "..\x.txt" under "C:\out\" resolves to "C:\x.txt"
                                    // and throws, which the catch turns into a false return with
                                    // that message in err.
                                    if (!IsInsideFolder(unZipDir, outPath))
                                    {
                                        throw new IOException("Zip entry path is outside the extraction folder: " + entry.Name);
                                    }
                                    // Creates any subfolders named in the entry path first,
                                    // because File.Create fails when its folder is missing.
                                    string pathOfFolder = Path.GetDirectoryName(entry.Name);
                                    if (pathOfFolder.Length > 0)
                                        Directory.CreateDirectory(Path.Combine(unZipDir, pathOfFolder));
                                }
                                using (FileStream fOut = File.Create(outPath))
                                {
                                    byte[] data = new byte[2048];
                                    while (true)
                                    {
                                        // ZipInputStream.Read returns 0 at the end of the current
                                        // entry, not of the archive, so this loop copies just this
                                        // entry.
                                        int length = zipInput.Read(data, 0, data.Length);
                                        if (length > 0)
                                        {
                                            fOut.Write(data, 0, length);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Stops after the first match, so a later entry with the same name or
                            // extension is not extracted.
                            if (condition)
                            {
                                break;
                            }
                        
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                err = ex.Message;

                return false;
            }
            if (!condition)
            {
                err = "Couldn't find the specific file :" + itemName + "!";
            }

            // Extract-all mode counts as success once the loop has finished without an exception.
            if (itemName == null)
            {
                condition = true;
            }
            return condition;
        }

        /// <summary>
        /// Tells whether path resolves to a location within folder. The root gets a trailing
        /// separator so that a sibling such as "C:\out2\a" is not taken as inside "C:\out"; the
        /// comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates zipFile, writes the files under sourceFolder through Zip_FilesToZip, then
        /// finishes the archive. Finish writes the archive's closing directory and Close releases
        /// the file, so both must run after all entries are added. Returns false without creating a
        /// file when sourceFolder is missing.
        /// </summary>
        public static bool ZipDirectory(string sourceFolder, string zipFile, string passWord)
        {
            if (!Directory.Exists(sourceFolder))
                return false;
            ZipOutputStream zos = new ZipOutputStream(File.Create(zipFile));
            // The level applies to deflated entries only; Zip_FilesToZip writes every entry as
            // stored.
            zos.SetLevel(6);

            bool isZipSucceed = Zip_FilesToZip(sourceFolder, zos);

            zos.Finish();
            zos.Close();

            return isZipSucceed;

        }

        /// <summary>
        /// Adds each file under sourceFolder to zipOs and recurses into subfolders. Each file is
        /// read whole into memory and added uncompressed. The entry name is only the file name, so
        /// files from subfolders sit at the archive root. Returns false when an exception stops the
        /// walk at this level.
        /// </summary>
        private static bool Zip_FilesToZip(string sourceFolder, ZipOutputStream zipOs )
        {
            if (!Directory.Exists(sourceFolder))
                return false;
            try
            {
                Crc32 crc = new Crc32();

                string[] strEntries = Directory.GetFileSystemEntries(sourceFolder);
                foreach (string strEntry in strEntries)
                {
                    if (Directory.Exists(strEntry))
                    {
                        Zip_FilesToZip(strEntry, zipOs);
                    }
                    else
                    {
                        FileStream fs = File.OpenRead(strEntry);
                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes, 0, bytes.Length);
                        string strFileName = Path.GetFileName(strEntry);
                        ZipEntry ze = new ZipEntry(strFileName);

                        // Size and Crc are set from the bytes already in memory before
                        // PutNextEntry writes the entry header.
                        ze.CompressionMethod = CompressionMethod.Stored;
                        ze.DateTime = DateTime.Now;
                        ze.Size = fs.Length;
                        fs.Close();
                        // One Crc32 instance serves every file in this folder, so it is reset
                        // before each file.
                        crc.Reset();
                        crc.Update(bytes);
                        ze.Crc = crc.Value;
                        zipOs.PutNextEntry(ze);
                        zipOs.Write(bytes, 0, bytes.Length);
                    }
                }
                LogEx.TRACE("[Driver]", "Zip files successfully!");
                return true;
            }
            catch (Exception)
            {
                LogEx.TRACE("[Driver]", "Zip files failed!");
                return false;
            }
        }

        /// <summary>
        /// Gzip-decompresses length bytes of data starting at index and reads the result as UTF-8,
        /// the counterpart of CompressData. Errors, including input that is not gzip, are logged
        /// and give null.
        /// </summary>
        public static string DecompressData(byte[] data, int index, int length)
        {
            try
            {
                using (var ms = new MemoryStream(data, index, length))
                using (var outBuf = new MemoryStream())
                using (var gzip = new GZipStream(ms,
                    CompressionMode.Decompress))
                {
                    int rb;
                    var buffer = new byte[2048];
                    while ((rb = gzip.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outBuf.Write(buffer, 0, rb);
                    }
                    return Encoding.UTF8.GetString(outBuf.ToArray());
                }
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "DecompressData error " + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Runs the same gzip loop over the whole array and returns raw bytes. Errors, including a
        /// null array, give null without a trace line.
        /// </summary>
        public static byte[] DecompressData(byte[] data)
        {
            try
            {
                using (var ms = new MemoryStream(data, 0, data.Length))
                using (var outBuf = new MemoryStream())
                using (var gzip = new GZipStream(ms,
                    CompressionMode.Decompress))
                {
                    int rb;
                    var buffer = new byte[2048];
                    while ((rb = gzip.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outBuf.Write(buffer, 0, rb);
                    }
                    return outBuf.ToArray();
                }
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Encodes data as UTF-8 and gzips it into a new byte array; on error it logs and returns
        /// null.
        /// </summary>
        public static byte[] CompressData(string data)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // UTF-8, the encoding the gzip overloads above decode with.
                    byte[] buff = System.Text.Encoding.UTF8.GetBytes(data);
                    byte[] tmp = new byte[buff.Length];
                    Buffer.BlockCopy(buff, 0, tmp, 0, tmp.Length);
                    ms.Position = 0;
                    // leaveOpen is true so that closing the gzip stream, which writes its final
                    // block and trailer, leaves ms open for ToArray.
                    using (GZipStream outStream = new GZipStream(ms, CompressionMode.Compress, true))
                    {
                        outStream.Write(tmp, 0, tmp.Length);
                        outStream.Close();
                    }
                    return ms.ToArray();
                }
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "CompressData error " + ex.Message);
                return null;
            }

        }



        /// <summary>
        /// Returns null after a trace line when the bytes do not form a readable zip.
        /// </summary>
        public static string UnzipSharpZipLib(string compressdata, string filename)
        {
            try
            {
                // Reads the first entry of the zip bytes and returns it, read back with the ANSI
                // code page.
                byte[] data = System.Text.Encoding.Default.GetBytes(compressdata);

                using (MemoryStream stream = new MemoryStream())
                {
                    using (Stream outputStream = new MemoryStream(data))
                    {
                        using (ZipInputStream inputStream = new ZipInputStream(outputStream))
                        {
                            // Moves to the first entry; copyStream then reads until that entry
                            // ends, so any later entries are ignored.
                            inputStream.GetNextEntry();
                            copyStream(inputStream, stream);
                            byte[] returnData = stream.ToArray();



                            string result = System.Text.Encoding.Default.GetString(returnData);

                            return result;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "UnzipZLib error " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Decodes a raw deflate stream carried in compressdata. The ANSI code page is used both to
        /// get the bytes and to read the result. Errors are logged and give null.
        /// </summary>
        public static string UnzipDeflate(string compressdata, string filename)
        {
            try
            {
                byte[] data = System.Text.Encoding.Default.GetBytes(compressdata);
                int dataLen = data.Length;


                using (MemoryStream stream = new MemoryStream(data))
                {
                    using (DeflateStream inputStream = new DeflateStream(stream, CompressionMode.Decompress))
                    {
                        stream.Position = 0;
                        // The output buffer is sixteen times the input size: 100 input bytes allow
                        // 1,600 output bytes, and readOption1 stops once the buffer is full.
                        int lengthNeedToReceive = dataLen << 4;
                        byte[] returnData = new byte[lengthNeedToReceive];

                        int total = readOption1(inputStream, returnData);
                        // Logs whenever the decoded length differs from the buffer size, which
                        // includes every output shorter than the buffer.
                        if (total != lengthNeedToReceive)
                        {
                            LogEx.TRACE("[General]", string.Format("UnzipZLib totalCount != bufferLength: {0} != {1}",
                                total, lengthNeedToReceive));
                        }
                        // Only the first total bytes are decoded, so the unused tail of the buffer
                        // is not part of the string.
                        string result = System.Text.Encoding.Default.GetString(returnData, 0, total);
                        return result;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "UnzipZLib error " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads source into bytes until Read returns 0. That also happens once the buffer is full,
        /// because the requested count is then 0. Returns the number of bytes stored; the two
        /// counters always advance together.
        /// </summary>
        private static int readOption1(Stream source, byte[] bytes)
        {
            int totalCount = 0;
            int bytesReadLengthAsHasReaded = 0;
            int readCount = 0;
            while ((readCount = source.Read(bytes, totalCount, bytes.Length - totalCount)) > 0)
            {
                totalCount += readCount;
                bytesReadLengthAsHasReaded += readCount;
            }
            return bytesReadLengthAsHasReaded;
        }


        /// <summary>
        /// Passes length bytes of data, starting at index, through zlib.ZOutputStream into a newly
        /// created file named filename. Returns that name on success or null on error. The file is
        /// created or truncated before any data is read, so it exists even when the copy fails.
        /// </summary>
        public static string UnzipZLib(byte[] data, int index, int length, string filename)
        {
            try
            {
                using (FileStream fileStream = new FileStream(filename, FileMode.Create))
                {
                    using (Stream outputStream = new zlib.ZOutputStream(fileStream))
                    {
                        using (Stream inputStream = new MemoryStream(data, index, length))
                        {
                            // This inner catch tags copy failures separately; errors opening the
                            // file or the streams reach the outer catch instead.
                            try
                            {
                                copyStream(inputStream, outputStream);

                                return filename;
                            }
                            catch (System.Exception ex)
                            {
                                LogEx.TRACE("[General]", "CopyStream error " + ex.Message);
                                return null;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "UnzipZLib error " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Copies input to output in 2000-byte chunks until Read returns 0, then flushes output so
        /// buffered data reaches the underlying stream.
        /// </summary>
        private static void copyStream(Stream input, Stream output)
        {
            byte[] bytes = new byte[2000];
            int n;
            while ((n = input.Read(bytes, 0, bytes.Length)) > 0)
            {
                output.Write(bytes, 0, n);
            }
            output.Flush();
        }
    }
}
