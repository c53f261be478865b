/*
 * Converts between text and quoted-printable form. Both directions choose the byte encoding by
 * name through GetEncodingType. Encode escapes bytes as =XX uppercase hex. Decode reverses that
 * into a byte buffer and then decodes it as text. Decode logs through LogEx on a parse failure and
 * returns its input unchanged.
 */
using System;
using System.Text;

namespace CoreUtils.Common
{
    public class QuotedPrintable
    {
        private const byte CR = 13;
        private const byte EQUALS = 61;
        private const byte LF = 10;
        private const byte SPACE = 32;
        private const byte TAB = 9;

        /// <summary>
        /// The name is lower-cased before matching, so a null name throws; "gb2312", "default" and
        /// any unknown name all map to Encoding.Default, so the result depends on the machine's
        /// default code page.
        /// </summary>
        private static Encoding GetEncodingType(string EncodingType)
        {
            switch (EncodingType.ToLower())
            {
                case "utf-8":
                    {
                        return UTF8Encoding.UTF8;
                    }
                case "default":
                case "gb2312":
                    {
                        return Encoding.Default;
                    }
                case "unicode":
                    {
                        return UnicodeEncoding.Unicode;
                    }
                case "ascii":
                    {
                        return ASCIIEncoding.ASCII;
                    }
                case "utf-32":
                    {
                        return UTF32Encoding.UTF32;
                    }
                default:
                    {
                        return Encoding.Default;
                    }
            }
        }

        /// <summary> 
        /// Encodes a string using quoted-printable algorithm. 
        /// </summary> 
        /// <param name="encodingString">The string to encode.</param> 
        /// <returns>The encoded string.</returns> 
        /// <param name="encodingType">编码方式</param>
        public static string Encode(string encodingString, string encodingType)
        {
            if (encodingString != null)
            {
                StringBuilder strBuilder = new StringBuilder();
                string hex = string.Empty;
                byte[] bytes = GetEncodingType(encodingType).GetBytes(encodingString);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Bytes below 33 or above 126, and '=' itself, are escaped, except CR, LF and
                    // space, which fall through to the checks below. Example: tab (9) becomes
                    // "=09" and 0xE4 becomes "=E4".
                    if ((bytes[i] < 33) || (bytes[i] > 126) || (bytes[i] == 61))
                    {
                        if ((bytes[i] != 13) && (bytes[i] != 10) && (bytes[i] != 32))
                        {
                            // ToString("X") gives a single digit for values below 16, so a leading
                            // zero is added to keep two hex digits.
                            if (bytes[i].ToString("X").Length < 2)
                            {
                                hex = "0" + bytes[i].ToString("X");
                                strBuilder.Append("=" + hex);
                                continue;
                            }
                            hex = bytes[i].ToString("X");
                            strBuilder.Append("=" + hex);
                            continue;
                        }
                    }
                    // A space is written as "=20" when CR or LF follows it and literally
                    // otherwise; a byte in the last position is always written literally. CR and
                    // LF pass through as they are, and the output is never split into shorter
                    // lines.
                    if (i + 1 < bytes.Length)
                    {
                        if (bytes[i] == 9 && bytes[i + 1] == 10 || bytes[i] == 9 && bytes[i + 1] == 13)
                        {
                            strBuilder.Append("=0" + bytes[i].ToString("X"));
                            continue;
                        }
                        if (bytes[i] == 32 && bytes[i + 1] == 10 || bytes[i] == 32 && bytes[i + 1] == 13)
                        {
                            strBuilder.Append("=" + bytes[i].ToString("X"));
                            continue;
                        }
                        else
                        {
                            // Convert.ToChar maps each remaining byte to the char with the same
                            // code, which here is printable ASCII, space, CR or LF.
                            strBuilder.Append(Convert.ToChar(bytes[i]));
                            continue;
                        }
                    }
                    else
                    {
                        strBuilder.Append(Convert.ToChar(bytes[i]));
                        continue;
                    }
                }
                return strBuilder.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary> 
        /// Decodes a quoated-printable string. 
        /// </summary> 
        /// <param name="decodeString">The string to decode.</param> 
        /// <returns>The decoded string.</returns> 
        /// <param name="encodingType">编码方式</param>
        public static string Decode(string decodeString, string encodingType)
        {
            // Each input char yields at most one byte, so a buffer of chars.Length is always large
            // enough, and index counts the bytes actually filled. Example with "utf-8":
            // "caf=C3=A9" gives bytes 63 61 66 C3 A9, which decode to "café".
            if (decodeString != null)
            {
                char[] chars = decodeString.ToCharArray();
                byte[] tempBytes = new byte[chars.Length];
                int index = 0;
                try
                {
                    for (int i = 0; i < chars.Length; i++)
                    {
                        // Needs two chars after '='; an '=' in either of the last two positions is
                        // copied as a literal byte instead. A soft break "=\r\n" makes the hex
                        // parse throw, so the whole input comes back undecoded.
                        if ((chars[i] == '=') && ((i + 2) < chars.Length))
                        {
                            tempBytes[index++] = Convert.ToByte(int.Parse(chars[i + 1] + chars[i + 2].ToString(), System.Globalization.NumberStyles.HexNumber));
                            i += 2;
                        }
                        else
                        {
                            // Convert.ToByte throws for chars above 255; the catch logs it and
                            // returns the text undecoded.
                            tempBytes[index++] = Convert.ToByte(chars[i]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This reaches the trace file only if LogEx.EnableWritingFile(true) has been
                    // called.
                    LogEx.EXCEPT("[Import]", ex.Message + ex.StackTrace);
                    return decodeString;
                }
                return GetEncodingType(encodingType).GetString(tempBytes, 0, index);
            }
            else
            {
                return null;
            }
        }
    }
}
