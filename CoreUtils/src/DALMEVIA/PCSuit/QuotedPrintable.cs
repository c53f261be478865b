/*
 * Encodes text to Quoted-Printable and back. Encoding turns the string into bytes with a named
 * character set and writes each byte that is not plain printable ASCII as "=" plus two uppercase
 * hex digits. Decoding rebuilds a byte buffer from that form and turns it into a string with the
 * same named set. Both public methods pass the name through GetEncodingType, so encoder and
 * decoder need the same name for a round trip.
 */
using System;
using System.Text;
using CoreUtils.Common;
using System.Globalization;

/*
---------------------------------------------------------------------------
 功能说明：QuotedPrintable Encoder & Decoder
---------------------------------------------------------------------------
*/


namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Has no instance state; every method is static.
    /// </summary>
    public class QuotedPrintable
    {
        private const byte CR = 13;
        private const byte EQUALS = 61;
        private const byte LF = 10;
        private const byte SPACE = 32;
        private const byte TAB = 9;



        /// <summary>
        /// GetEncodingType
        /// </summary>
        /// <param name="encodingType"></param>
        /// <returns></returns>
        private static Encoding GetEncodingType(string encodingType)
        {
            // The name is matched case-insensitively and must not be null. "gb2312", "default" and
            // every unlisted name map to Encoding.Default, so their result depends on the runtime
            // and system settings rather than on the name given.
            switch (encodingType.ToLower())
            {
                case "utf-8":
                    return Encoding.UTF8;

                case "gb2312":
                    return Encoding.Default;

                case "unicode":
                    return Encoding.Unicode;

                case "default":
                    return Encoding.Default;

                case "ascii":
                    return Encoding.ASCII;

                case "utf-32":
                    return Encoding.UTF32;
                default:
                    return Encoding.Default;
            }
        }


        /// <summary>
        /// Quoted-Printable 编码
        /// </summary>
        /// <param name="encodingString">被编码字符</param>
        /// <param name="encodingType">编码类型：UTF-8 和 GB2312</param>
        /// <returns></returns>
        public static string Encode(string encodingString, string encodingType)
        {
            // A null input returns null; an empty string returns an empty string.
            if (encodingString != null)
            {

                StringBuilder sb = new StringBuilder();
                string hexString = string.Empty;

                byte[] encodingBytes = GetEncodingType(encodingType).GetBytes(encodingString);
                // A byte is escaped when it is below 33, above 126 or equal to '=' (61), unless it
                // is CR, LF or space. So "a=b" encodes to "a=3Db", and line breaks pass through
                // unchanged.
                for (int i = 0; i < encodingBytes.Length; i++)
                {
                    //不在33-126之内且不是13、10
                    if (((encodingBytes[i] < 33) || (encodingBytes[i] > 126) || (encodingBytes[i] == 61)) && (encodingBytes[i] != 13) && (encodingBytes[i] != 10) && (encodingBytes[i] != 32))
                    {
                        // ToString("X") drops the leading zero for values below 16, so byte 9
                        // becomes "=09", while byte 200 becomes "=C8".
                        if (encodingBytes[i].ToString("X").Length < 2)
                        {
                            hexString = "0" + encodingBytes[i].ToString("X");
                            sb.Append("=" + hexString);
                        }
                        else
                        {
                            hexString = encodingBytes[i].ToString("X");
                            sb.Append("=" + hexString);
                        }
                    }
                    else //在33-126之内或者13、10
                    {

                        // Looks one byte ahead so that whitespace just before a line break can be
                        // escaped; the last byte has no successor and is copied as it is.
                        if (i + 1 < encodingBytes.Length)// 13+10 or 32+10 or 32+13 or9+10 or 9+13
                        {
                            if ((encodingBytes[i] == 9) && (encodingBytes[i + 1] == 10) || (encodingBytes[i] == 9) && (encodingBytes[i + 1] == 13))
                            {
                                sb.Append("=0" + encodingBytes[i].ToString("X"));
                            }
                            else if ((encodingBytes[i] == 32) && (encodingBytes[i + 1] == 10) || (encodingBytes[i] == 32) && (encodingBytes[i + 1] == 13))
                            {
                                // A space followed by CR or LF becomes "=20", so "a \r\n" encodes
                                // to "a=20\r\n" and the trailing space survives.
                                sb.Append("=" + encodingBytes[i].ToString("X"));
                            }
                            else
                            {
                                // Only printable ASCII, CR, LF and spaces not standing before a
                                // break reach here, and each such byte maps to the same character.
                                sb.Append(Convert.ToChar(encodingBytes[i]));//给sb添加常规的33-126;13/10
                            }
                        }
                        else
                        {
                            sb.Append(Convert.ToChar(encodingBytes[i]));
                        }
                    }
                }
                return sb.ToString();
            }
            else
                return null;
        }


        /// <summary>
        /// Quoted-Printable 解码
        /// </summary>
        /// <param name="decodeString">被解编码字符</param>
        /// <param name="encodingType">编码类型：UTF-8 和 default</param>
        /// <returns></returns>
        public static string Decode(string decodeString, string encodingType)
        {
            if (decodeString == null)
                return null;
            // decodeBytes is sized to the character count because each character yields at most
            // one byte; charCount tracks how many bytes have been written.
            char[] decodeChars = decodeString.ToCharArray();
            byte[] decodeBytes = new byte[decodeChars.Length];

            int charCount = 0;

            try
            {
                for (int i = 0; i < decodeChars.Length; i++)
                {
                    // An '=' is treated as an escape only when two characters follow it; one in
                    // the last two positions is copied literally, so "ab=4" decodes to the bytes
                    // of "ab=4".
                    if (decodeChars[i] == '=' && i + 2 < decodeChars.Length)
                    {
                        int hexValue;
                        // Soft line breaks: "=\r\n" and "=\n" are dropped entirely, which joins
                        // the two lines.
                        if (decodeChars[i + 1] == '\r' && decodeChars[i + 2] == '\n')
                        {
                            i += 2;
                        }
                        else if (decodeChars[i + 1] == '\n')
                        {
                            i += 1;
                        }
                        else if (int.TryParse(decodeChars[i + 1] + decodeChars[i + 2].ToString(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hexValue))
                        {
                            // Hex digits may be upper or lower case, so "=3d" and "=3D" both give
                            // byte 61; i skips the two digits.
                            decodeBytes[charCount++] = (byte)hexValue;
                            i += 2;
                        }
                        else
                        {
                            // An '=' followed by neither a break nor two hex digits is kept as a
                            // literal '=', and the characters after it are read normally on the
                            // following passes.
                            decodeBytes[charCount++] = Convert.ToByte(decodeChars[i]);
                        }
                    }
                    else
                    {
                        // Characters are taken by code value, so anything up to 255 becomes the
                        // byte of that value.
                        decodeBytes[charCount++] = Convert.ToByte(decodeChars[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // A char above 255 stops decoding here. The bytes
                // gathered so far are still returned.
                LogEx.EXCEPT("[Import]", (ex.Message + ex.StackTrace));
            }

            // GetString reads only the first charCount bytes, so the unused tail of the oversized
            // buffer never appears in the result.
            return GetEncodingType(encodingType).GetString(decodeBytes, 0, charCount);
        }

    }
}
