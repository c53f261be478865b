/*
 * Guesses a file's text encoding from at most its first 1000 bytes. A UTF-8, UTF-16 big-endian or
 * UTF-16 little-endian byte-order mark decides the result directly. Without a mark, the bytes are
 * checked for valid UTF-8 sequences, and the system default code page is returned when they break
 * that pattern.
 */
using System;
using System.Text;
using System.IO;

namespace CoreUtils.Common
{
    /// <summary>
    /// 文件编码
    /// </summary>
    public class FileEncoding
    {
        /// <summary>
        /// Opens the file for reading and throws if it cannot be opened.
        /// </summary>
        public static Encoding GetType(String fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return getType(fs);
            }
        }

        #region  ---------for internal function ---------
        /// <summary>
        /// 通过给定的文件流，判断文件的编码类型 
        /// </summary>
        /// <param name="fs">文件流</param>
        /// <returns>文件的编码类型</returns>
        private static Encoding getType(Stream fs)
        {
            Encoding reVal = Encoding.Default;

            byte[] ss;
            using (BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default))
            {
                // Only the first 1000 bytes are read. An empty file gives an empty array, which
                // the UTF-8 check treats as valid, so the result is UTF8.
                ss = r.ReadBytes((int)(fs.Length < 1000 ? fs.Length : 1000));
            }

            // Every byte-order mark checked here starts at 0xEF or above. A first byte of 0xEF to
            // 0xFF without a matching mark still goes through the UTF-8 check.
            if (ss.Length > 0 && ss[0] >= 0xEF)
            {
                if (ss.Length >= 3 && ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF)
                {
                    reVal = Encoding.UTF8;
                }
                else if (ss.Length >= 2 && ss[0] == 0xFE && ss[1] == 0xFF)
                {
                    reVal = Encoding.BigEndianUnicode;
                }
                else if (ss.Length >= 2 && ss[0] == 0xFF && ss[1] == 0xFE)
                {
                    reVal = Encoding.Unicode;
                }
                else
                {
                    reVal = DetectUtf8OrDefault(ss);
                }
            }
            else
            {
                reVal = DetectUtf8OrDefault(ss);
            }
            return reVal;
        }

        /// <summary>
        /// ang counts how many bytes of the current UTF-8 sequence remain, and 1 means the next
        /// byte must start a new character. Any input whose bytes are all below 0x80 counts as
        /// UTF-8.
        /// </summary>
        private static Encoding DetectUtf8OrDefault(byte[] ss)
        {
            int ang = 1;
            int i = 0;
            byte cw;
            int cv = ss.Length;
            for (i = 0; i < cv; i++)
            {
                cw = ss[i];
                if (ang == 1)
                {
                    if (cw >= 0x80)
                    {
                        // Counts the leading one bits after the first. For 0xE4 (11100100),
                        // shifting gives 0xC8 and then 0x90, both with the top bit set, then 0x20;
                        // ang ends at 3, so two continuation bytes are expected.
                        while (((cw = (byte)(cw << 1)) & 0x80) != 0x00)
                        {
                            ang++;
                        }

                        // ang == 1 means a lone continuation byte (10xxxxxx) in lead position. ang
                        // > 6 covers 0xFE and 0xFF.
                        if (ang == 1 || ang > 6)
                        {
                            return Encoding.Default;
                        }
                    }
                }
                else
                {
                    // Each continuation byte must match 10xxxxxx.
                    if ((cw & 0xc0) != 0x80)
                    {
                        return Encoding.Default;
                    }
                    ang--;
                }
            }

            // A sequence cut short by the 1000-byte limit or by the end of the file is only
            // logged, and UTF8 is still returned.
            if (ang > 1)
            {
                LogEx.TRACE("[Import]", "非预期的byte格式!");
            }

            return Encoding.UTF8;
        }
        #endregion
    }
}
