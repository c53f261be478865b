/*
 * Converts between the program's in-memory and wire forms: DataTables to and from a byte message,
 * little-endian ints, images, human-readable sizes, epoch-based times, file names, URLs and MD5
 * hex digests. DataToByte and ByteToData are mirror images: both walk cells row by row and column
 * by column through a DataTableMarshal, so a table survives a round trip only if its cells are
 * byte arrays or DBNull. Most other helpers are independent, catch their own exceptions and return
 * null, false or 0 on failure, logging through LogEx where they do.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CoreUtils.Network.WDDataTable;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using DALMEVIA.PCSuit.Network.ConnectionService;
namespace CoreUtils.Common
{
    public static class TypeConvert
    {
        private static string modal;
        /// <summary>
        /// Cached byte[] type given to every column that ByteToData creates, since all decoded
        /// cells are raw byte arrays.
        /// </summary>
        private static readonly Type ByteArrayDataType = Type.GetType("System.Byte[]");
        public static string Modal
        {
            set
            {
                modal = value;
            }
        }
        /// <summary>
        /// Writes a Data header with the row and column counts, then each cell in row-major order.
        /// Each cell goes through BinaryObjectToBytes, so DBNull cells become null entries and any
        /// cell that is not a byte array fails the cast. A null table gives null and writes no
        /// header.
        /// </summary>
        public static byte[] DataToByte(ref int messageID, DataTable dt)
        {
             if (dt == null)
            {
                return null;
            }
            DataTableMarshal dmr = new DataTableMarshal();
            int rowCount = dt.Rows.Count;
            int columnCount = dt.Columns.Count;
            dmr.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Data, rowCount, columnCount);
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    dmr.AddBinary(BinaryObjectToBytes(dt.Rows[i][j]));
                }
            }
            return dmr.GetBytes();
        }

        /// <summary>
        /// Reads the header, then builds a table whose columns are all typed byte[] and fills cells
        /// in the same row-major order DataToByte wrote them. Null or empty input sets every out
        /// value to null or -1 and returns false; otherwise it returns true.
        /// </summary>
        public static bool ByteToData(byte[] data, out int messageID, out int type, out DataTable dt)
        {
            DataTableMarshal dms = new DataTableMarshal();
            if (data == null || data.Length <= 0) 
            {
                dt = null;
                messageID = -1;
                type = -1;
                return false;
            }
            dms.SetBytes(data);
            int rowCount, columnCount;
            dms.ParseHeader(out messageID, out type, out rowCount, out columnCount);
            dt = new DataTable();
            for (int i = 0; i < columnCount; i++)
            {
                DataColumn dc = dt.Columns.Add();
                dc.DataType = ByteArrayDataType;
            }
            for (int i = 0; i < rowCount; i++)
            {
                DataRow dr = dt.NewRow();
                // The row is attached before its cells are set, so the fill goes through
                // dt.Rows[i], which relies on rows being appended at index i.
                dt.Rows.Add(dr);
                for (int j = 0; j < columnCount; j++)
                {
                    dt.Rows[i][j] = dms.ParseBinary();
                }
            }
            return true;
        }
        /// <summary>
        /// Treats a cell whose ToString is empty, such as DBNull, as no value and returns null; any
        /// other cell is cast to byte[] and decoded as UTF-8.
        /// </summary>
        public static string BinaryObjectToString(object cell)
        {
            if (cell.ToString() != "")
            {
                return Encoding.UTF8.GetString((byte[])cell);
            }
            return null;
        }
        /// <summary>
        /// Same empty-string test as BinaryObjectToString: DBNull gives null, a byte array is
        /// returned as is.
        /// </summary>
        public static byte[] BinaryObjectToBytes(object cell)
        {
            if (cell.ToString() != "")
            {
                return (byte[])cell;
            }
            return null;
        }

        /// <summary>
        /// Little-endian: the lowest byte goes first. For 0x12345678 the result is {0x78, 0x56,
        /// 0x34, 0x12}.
        /// </summary>
        public static byte[] Int2Bytes(int value)
        {
            byte[] src = new byte[4];
            src[0] = (byte)((value & 0xFF));
            src[1] = (byte)(((value & 0xFF00) >> 8));
            src[2] = (byte)(((value & 0xFF0000) >> 16));
            src[3] = (byte)(((value & 0xFF000000) >> 24));
            return src;
        }

        /// <summary>
        /// Inverse of Int2Bytes, reading four bytes from startIndex. If the array is null or fewer
        /// than four bytes remain, it returns 0, which is indistinguishable from a real zero.
        /// </summary>
        public static int Bytes2Int(byte[] bytes, int startIndex)
        {
            int value = 0;
            if (bytes != null && startIndex + 4 <= bytes.Length )
            {
                value = bytes[startIndex] & 0xFF;
                value |= ((bytes[startIndex + 1] << 8) & 0xFF00);
                value |= ((bytes[startIndex + 2] << 16) & 0xFF0000);
                // The mask is cast unchecked because 0xFF000000 does not fit in a signed int; a
                // top byte of 0x80 or more makes the result negative.
                value |= ((bytes[startIndex + 3] << 24) & unchecked((int)0xFF000000));
            }
            return value;
        }

        /// <summary>
        /// The image is read from a memory stream over the given bytes; that stream is left open,
        /// as GDI+ images generally need their source stream for as long as they are used.
        /// </summary>
        public static Image Bytes2Image(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream(data);
            Image iconImage = Image.FromStream(ms);
            return iconImage;
        }
        /// <summary>
        /// Always re-encodes as JPEG, whatever the source image's format was.
        /// </summary>
        public static byte[] Image2Bytes(Image img)
        {
            if (img == null)
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Expects a number, one space and a unit suffix, as produced by SetBytesSizetoSizeString.
        /// "1.5 MB" gives 1.5 * 1024 * 1024 = 1572864. The number is parsed with float.Parse under
        /// the current culture, so precision is limited for large values. An unknown suffix logs a
        /// warning and returns 0.
        /// </summary>
        public static long GetBytesSizefromSizeString(string size)
        {
            if (size.EndsWith(" GB"))
            {
                int pos = size.LastIndexOf(" GB");
                return (long)((float.Parse(size.Substring(0, pos))) * 1024 * 1024 * 1024);
            }
            else if (size.EndsWith(" MB"))
            {
                int pos = size.LastIndexOf(" MB");
                return (long)((float.Parse(size.Substring(0, pos))) * 1024 * 1024);
            }
            else if (size.EndsWith(" KB"))
            {
                int pos = size.LastIndexOf(" KB");
                return (long)((float.Parse(size.Substring(0, pos))) * 1024);
            }
            else if (size.EndsWith(" Bytes"))
            {
                int pos = size.LastIndexOf(" Bytes");
                return (long)((float.Parse(size.Substring(0, pos))));
            }
            else
            {
                LogEx.WARN("[General]", "Unknow and Unacceptable size");
                return 0;
            }
        }

        /// <summary>
        /// Thresholds are strict, so exactly 1024 prints as "1024 Bytes". GB and MB keep two
        /// decimals ("1572864" gives "1.50 MB"), while KB is rounded to a whole number (2048 gives
        /// "2 KB").
        /// </summary>
        public static string SetBytesSizetoSizeString(long space)
        {
            string s;
            if (space > (long)1024 * (long)1024 * (long)1024)
            {

                double tmp = (double)space / (1024.0 * 1024.0 * 1024.0);
                s = tmp.ToString("0.00") + " GB";
            }
            else if (space > 1024 * 1024)
            {

                double tmp = (double)space / (1024.0 * 1024.0);
                s = tmp.ToString("0.00") + " MB";
            }
            else if (space > 1024)
            {

                double tmp = (double)space / 1024.0;
                s = tmp.ToString("0") + " KB";
            }
            else
            {
                s = space + " Bytes";
            }
            return s;
        }
        /// <summary>
        /// Parses the string as milliseconds after 1970-01-01 00:00:00, with no time-zone
        /// adjustment; "1000" gives one second past that base. A non-numeric string makes
        /// long.Parse throw to the caller.
        /// </summary>
        public static DateTime GetDatetimeUTC(string ms)
        {
            DateTime baseTime = DateTime.Parse("1970-1-1 00:00:00");
            return baseTime.AddMilliseconds(long.Parse(ms));
        }

        /// <summary>
        /// Returns the base instant shifted by the machine's current UTC offset; under UTC+8 that
        /// is 08:00 on the base day.
        /// </summary>
        public static DateTime GetStandardLocalTime()
        {
            DateTime baseTime = DateTime.Parse("1970-1-1 00:00:00");
            return baseTime.AddMilliseconds(TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMilliseconds);
        }
        /// <summary>
        /// Adds ms to the base after the local offset. The offset is the one in force now, not at
        /// the target instant, so results can differ by an hour across daylight-saving changes.
        /// </summary>
        public static DateTime GetStandardLocalTime(long ms)
        {
            DateTime baseTime = DateTime.Parse("1970-1-1 00:00:00");
            return baseTime.AddMilliseconds(TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMilliseconds + ms);
        }
        /// <summary>
        /// Returns the 1970-01-01 base itself, with Kind left unspecified.
        /// </summary>
        public static DateTime GetStandardUTCTime()
        {
            DateTime baseTime = DateTime.Parse("1970-1-1 00:00:00");
            return baseTime;
        }
        /// <summary>
        /// Strips every character that Path.GetInvalidFileNameChars reports, then trims the ends,
        /// so "a?b.txt " becomes "ab.txt" on Windows. A null name is left unchanged and any
        /// exception is swallowed, so the caller gets whatever state was reached.
        /// </summary>
        public static void RemoveUnAcceptedFileNameCharacter(ref string fileName)
        {
            try
            {
                if (fileName != null)
                {
                    char[] invalidChars = Path.GetInvalidFileNameChars();
                    foreach (char c in invalidChars)
                    {
                        fileName = fileName.Replace(c.ToString(), "");
                    }
                    fileName = fileName.Trim();
                }
            }
            catch (Exception)
            {
            }
        }
        public static string GetUrlDomainName(string url)
        {
            try
            {
                string pattern = "http://(?<domain>[^/]*)";
                Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
                Match match = regex.Match(url);
                return match.Groups["domain"].Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the path unchanged unless the file exists in a directory that exists; a bare
        /// file name has an empty directory part, fails Directory.Exists, and is returned as is.
        /// </summary>
        public static string GetAutoReNameSameFile(string path)
        {
            string newPath = path;
            string dirPath;
            if (File.Exists(path))
            {
                dirPath = Path.GetDirectoryName(path);
                if (Directory.Exists(dirPath))
                {
                    string[] filePaths = Directory.GetFiles(dirPath);
                    List<string> fileNames = new List<string>();
                    fileNames.AddRange(filePaths);
                    int count = 0;
                    string ext = Path.GetExtension(path);
                    string fileName = Path.GetFileNameWithoutExtension(path);
                    // The first candidate is the original name, which is known to exist, so the
                    // loop always runs at least once and then tries name(0), name(1) and so on. If
                    // "a.txt" and "a(0).txt" exist, the result is "a(1).txt".
                    newPath = fileName;
                    // Contains is an exact, case-sensitive string match against the full paths
                    // from GetFiles, so a name that differs only in case is not seen as taken.
                    while ((fileNames.Contains(Path.Combine(dirPath, newPath + ext))))
                    {
                        newPath = fileName + "(" + count + ")";
                        count++;
                    }
                    newPath = Path.Combine(dirPath, newPath + ext);
                }

            }
            return newPath;
        }

        public static string ConvertFiletoBase64(string path)
        {
            string result = null;
            try
            {
                if (path != null && File.Exists(path))
                {
                    byte[] fileByte = File.ReadAllBytes(path);
                    int offset = 0;
                    if (fileByte != null)
                    {
                        // Scans back from the last byte for the last non-zero byte; the whole
                        // file is encoded regardless. The loop stops at index 1, so
                        // offset stays 0 for files of zero or one byte. An all-zero file is
                        // still encoded in full.
                        for (int i = fileByte.Length - 1; i > 0; i--)
                        {
                            offset = i;
                            if (fileByte[i] != 0)
                            {
                                break;
                            }
                        }
                    }
                    // For an empty file the length passed is 0, which gives an empty string.
                    result = Convert.ToBase64String(fileByte, 0, fileByte.Length, Base64FormattingOptions.InsertLineBreaks);
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[General]", e.Message + e.StackTrace);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Fields are not zero-padded, so nine minutes prints as "9" rather than "09". The day-only
        /// form uses the Chinese month and day markers.
        /// </summary>
        public static string FormatDatetime(DateTime time, bool isOnlyDay)
        {
            if (isOnlyDay)
            {
                return time.Month + "月" + time.Day + "日";
            }
            return time.Year + "-" + time.Month + "-" + time.Day + " " + time.Hour + ":" + time.Minute + ":" + time.Second;
        }

        /// <summary>
        /// Returns true only when a monitor exists and its current device's product id equals a
        /// fixed string under ordinal comparison. Any exception while reading the device chain, for
        /// example a null current device, is logged and treated as not connected.
        /// </summary>
        public static bool IsM9DeviceConnected()
        {
            bool isConnected = false;
            try
            {
                IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
                if (monitor != null && string.Equals(monitor.CurrentDevice.physicalDevice.ProductId, "meizu-m9"))
                {
                    isConnected = true;
                }
                return isConnected;
            }
            catch (Exception e)
            {
                LogEx.WARN("[General]", e.Message + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Hashes the file to 32 lowercase hex characters and compares after lowercasing both
        /// sides, so the expected value may be given in either case. A missing file, a null
        /// md5Value or any I/O error gives false.
        /// </summary>
        public static bool CheckIsFileMd5Equal(string fileName, string md5Value)
        {
            bool isOk = false;
            try
            {
                if (File.Exists(fileName))
                {
                    MD5 md5 = MD5.Create();
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        byte[] bts = md5.ComputeHash(fs);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < bts.Length; i++)
                        {
                            sb.Append(bts[i].ToString("x2"));
                        }
                        string result = sb.ToString();
                        if (result != null && md5Value != null && String.Equals(result.ToLower(), md5Value.ToLower()))
                        {
                            isOk = true;
                        }
                    }
                }
                return isOk;
            }
            catch (Exception e)
            {
                LogEx.TRACE("[AutoUpgrade]", e.Message + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns 32 uppercase hex characters, or null when the file does not exist or reading
        /// fails.
        /// </summary>
        public static string ComputeFileMd5(string fileName)
        {
            string result = null;
            try
            {
                if (File.Exists(fileName))
                {
                    MD5 md5 = MD5.Create();
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        byte[] bts = md5.ComputeHash(fs);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < bts.Length; i++)
                        {
                            sb.Append(bts[i].ToString("X2"));
                        }
                        result = sb.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[AutoUpgrade]", e.Message + e.StackTrace);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Each char is cast straight to a byte, keeping only its low eight bits, so the digest
        /// equals MD5 of the Latin-1 bytes only for characters up to 0xFF. A null input throws
        /// inside the try and gives null.
        /// </summary>
        public static string ComputeStringMd5(string input)
        {
            string result = null;
            try
            {
                char[] cs = input.ToCharArray();
                byte[] bts = new byte[cs.Length];
                for (int i = 0; i < cs.Length; i++)
                {
                    bts[i] = (byte)cs[i];
                }
                MD5 md5 = MD5.Create();
                bts = md5.ComputeHash(bts);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bts.Length; i++)
                {
                    sb.Append(bts[i].ToString("X2"));
                }
                result = sb.ToString();
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[General]", "ComputeMd5 failed, " + ex.Message + ex.StackTrace);
            }
            return result;
        }
    }
}
