/*
 * Static conversion helpers with no state of their own. DataToByte and ByteToData turn a DataTable
 * whose cells are byte arrays into a header-plus-cells message through SerializeAndUnSerialize,
 * and back, in row-major order. The other helpers convert between ints and four little-endian
 * bytes, between images and JPEG bytes, between byte counts and size strings such as "1.35 MB",
 * and from millisecond counts to DateTime values from 1970-01-01. They also strip characters from
 * file names and pull a domain out of a URL.
 */
namespace DALMEVIA.PCSuit
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Data;
    using System.Windows.Forms;
    using CoreUtils.Common;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 类型转换
    /// </summary>
    public static class TypeConvert
    {
        /// <summary>
        /// Serialize a data table into a row data message.
        /// </summary>
        /// <param name="messageID">Message id of the header.</param>
        /// <param name="dt">Table whose cells hold byte arrays.</param>
        /// <returns>The serialized bytes, or null if the table is null.</returns>
        public static byte[] DataToByte(ref int messageID, DataTable dt)
        {
            if (dt == null) return null;
            SerializeAndUnSerialize saus = new SerializeAndUnSerialize();
            int rowCount = dt.Rows.Count;
            int columnCount = dt.Columns.Count;
            // The header records the row and column counts so ByteToData can rebuild the shape.
            // Cells follow row by row, each passed through BinaryObjectToBytes, so a DBNull cell
            // is passed on as null.
            saus.AddHeader(ref messageID, (int)DataTableHeaderType.Type.Data, rowCount, columnCount);
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    saus.AddBinary(BinaryObjectToBytes(dt.Rows[row][column]));
                }
            }
            return saus.GetBytes();
        }

        public static bool ByteToData(byte[] data, out int messageID, out int type, out DataTable dt)
        {
            SerializeAndUnSerialize saus = new SerializeAndUnSerialize();
            // Null or empty input sets messageID and type to -1 and dt to null, then returns false
            // without parsing.
            if (data == null || (data != null && data.Length <= 0))
            {
                dt = null;
                messageID = -1;
                type = -1;
                return false;
            }
            saus.SetBytes(data);
            int rowCount, columnCount;
            // ParseHeader must come first because its counts drive the loops below; each
            // ParseBinary then reads the next cell in the same row-major order DataToByte wrote
            // them.
            saus.ParseHeader(out messageID, out type, out rowCount, out columnCount);
            dt = new DataTable();
            for (int i = 0; i < columnCount; i++)
            {
                DataColumn dc = dt.Columns.Add();
                // Rebuilt columns are unnamed and typed byte[].
                dc.DataType = ByteArrayDataType;
            }

            for (int currentRow = 0; currentRow < rowCount; currentRow++)
            {
                DataRow r = dt.NewRow();
                // The row is attached to the table before its cells are filled, so the cells are
                // set through dt.Rows[currentRow].
                dt.Rows.Add(r);
                for (int currentColumn = 0; currentColumn < columnCount; currentColumn++)
                {
                    dt.Rows[currentRow][currentColumn] = saus.ParseBinary();
                }
            }
            return true;
        }

        private static readonly Type ByteArrayDataType = Type.GetType("System.Byte[]");

        public static string BinaryObjectToString(object cell)
        {
            // DBNull.Value and empty strings have an empty ToString and give null. Any other cell
            // must be a byte[], which is decoded as UTF-8.
            return (cell.ToString() != "") ? Encoding.UTF8.GetString((byte[])cell) : null;
        }

        public static byte[] BinaryObjectToBytes(object cell)
        {
            return (cell.ToString() != "") ? (byte[])cell : null;
        }

        public static byte[] Int2Bytes(int value)
        {
            byte[] bytes = new byte[4];

            // Little-endian, lowest byte first; for example, 258 (0x0102) gives {2, 1, 0, 0}.
            bytes[0] = (byte)((0xff) & value);
            bytes[1] = (byte)((0xff00 & value) >> 8);
            bytes[2] = (byte)((0xff0000 & value) >> 16);
            bytes[3] = (byte)((0xff000000L & value) >> 24);

            return bytes;
        }

        public static int Bytes2Int(byte[] bytes, int startIndex)
        {
            int value = 0;
            // Needs four bytes starting at startIndex; otherwise, including for a null array, 0 is
            // returned, which looks the same as a stored 0. Reverses Int2Bytes: {2, 1, 0, 0} at
            // index 0 reads back as 258.
            if (bytes != null && startIndex >= 0 && startIndex + 3 < bytes.Length)
            {
                value = bytes[startIndex] & 0xFF;
                value |= ((bytes[startIndex + 1] << 8) & 0xFF00);
                value |= ((bytes[startIndex + 2] << 16) & 0xFF0000);
                value |= (int)((bytes[startIndex + 3] << 24) & 0xFF000000L);
            }
            return value;
        }

        public static Image Bytes2Image(byte[] data)
        {
            if (data == null) return null;
            // The stream is not disposed because an Image built by Image.FromStream needs its
            // stream open for as long as the image is used.
            MemoryStream ms = new MemoryStream(data);
            return Image.FromStream(ms);
        }

        public static byte[] Image2Bytes(Image img)
        {
            if (img == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                // Always encoded as JPEG, whatever format the image had, so the bytes are lossy.
                img.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Size string such as "1.35 MB" or "34 Bytes" --> number of bytes.
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Int64 GetBytesSizefromSizeString(string size)
        {
            // The suffix, with its leading space, is checked from GB down to Bytes. The number
            // before it goes through float.Parse, which uses the current culture, and is scaled by
            // powers of 1024; for example, "1.5 MB" gives 1.5 * 1048576 = 1572864. Any other
            // suffix logs a warning and returns 0.
            if (size.EndsWith(" GB"))
            {
                int idx = size.LastIndexOf(" GB");
                return (Int64)(float.Parse(size.Substring(0, idx)) * 1024 * 1024 * 1024);
            }
            else if (size.EndsWith(" MB"))
            {
                int idx = size.LastIndexOf(" MB");
                return (Int64)(float.Parse(size.Substring(0, idx)) * 1024 * 1024);
            }
            else if (size.EndsWith(" KB"))
            {
                int idx = size.LastIndexOf(" KB");
                return (Int64)(float.Parse(size.Substring(0, idx)) * 1024);
            }
            else if (size.EndsWith(" Bytes"))
            {
                int idx = size.LastIndexOf(" Bytes");
                return (Int64)(float.Parse(size.Substring(0, idx)));
            }
            else
            {
                LogEx.WARN("[General]", "Unknow and Unacceptable size");
                return 0;
            }

        }

        /// <summary>
        /// Number of bytes --> size string such as "1.35 MB" or "34 Bytes".
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static string SetBytesSizetoSizeString(Int64 space)
        {
            string size;
            // The thresholds are strict, so exactly 1024 stays "1024 Bytes". GB and MB get two
            // decimals and KB none: 2048 gives "2 KB" and 1572864 gives "1.50 MB", which
            // GetBytesSizefromSizeString parses back.
            if (space > 1073741824)//1024 * 1024 * 1024       
            {
                size = (space / 1073741824.0).ToString("0.00") + " GB";
            }
            else if (space > 1048576)//1024 * 1024           
            {
                size = (space / 1048576.0).ToString("0.00") + " MB";
            }
            else if (space > 1024)//1024                
            {
                size = (space / 1024.0).ToString("0") + " KB";
            }
            else
            {
                size = space + " Bytes";
            }
            return size;
        }
        /// <summary>
        /// UTC标准时间转换
        /// </summary>
        /// <param name="ms">从1970-01-01 00:00:00开始计算的ms数</param>
        /// <returns></returns>
        public static DateTime GetDatetimeUTC(string ms)
        {
            // ms is a decimal count of milliseconds from the 1970-01-01 midnight epoch; for
            // example, "1000" gives 00:00:01 that day. No time-zone shift is applied, and the
            // result keeps the Unspecified kind that DateTime.Parse returns.
            DateTime epoch = DateTime.Parse("1970-1-1 00:00:00");
            return epoch.AddMilliseconds(long.Parse(ms));
        }

        /// <summary>
        /// 获得标准的本地时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetStandardLocalTime()
        {
            DateTime epoch = DateTime.Parse("1970-1-1 00:00:00");
            // The epoch is moved by the machine's current UTC offset; for example, UTC+8 gives
            // 1970-01-01 08:00 and UTC-5 gives 1969-12-31 19:00.
            return epoch.AddMilliseconds(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMilliseconds);
        }

        /// <summary>
        /// 获得标准UTC时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetStandardUTCTime()
        {
            // Returns the bare epoch without any offset.
            return DateTime.Parse("1970-1-1 00:00:00");
        }


        /// <summary>
        /// Filer unaccepted file name. It can be used in rename or saveas for valid filename.
        /// </summary>
        /// <param name="fileName">target fileName</param>
        public static void RemoveUnAcceptedFileNameCharacter(ref string fileName)
        {
            try
            {
                // Removes the nine characters Windows does not allow in file names; for example,
                // "a:b?.txt" becomes "ab.txt". A null name is left unchanged.
                if (fileName != null)
                {
                    fileName = fileName.Replace("/", "");
                    fileName = fileName.Replace("\\", "");
                    fileName = fileName.Replace(":", "");
                    fileName = fileName.Replace("*", "");
                    fileName = fileName.Replace("?", "");
                    fileName = fileName.Replace("\"", "");
                    fileName = fileName.Replace("<", "");
                    fileName = fileName.Replace(">", "");
                    fileName = fileName.Replace("|", "");
                }
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// 从网址中获到域名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetUrlDomainName(string url)
        {
            try
            {
                string pattern = @"https?://(?:[^\./]*\.(?=[^/]*\.))?(?<domain>[^/]*)";
                Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
                Match m = reg.Match(url);
                return m.Groups["domain"].Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
