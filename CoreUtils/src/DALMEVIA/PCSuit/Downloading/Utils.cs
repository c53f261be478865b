/*
 * Converts between big-endian byte arrays and unsigned integers, doubles, booleans and strings;
 * ReadyNInt does the integer reading for ReadInt16, and UInt32ToArry writes the same layout in
 * reverse.
 */
using System;
using System.Text;

namespace DALMEVIA.PCSuit.Downloading
{
    class Utils
    {
        /// <summary>
        /// Reads count bytes, most significant first, so {0x01, 0x02} gives 258; counts outside 1
        /// to 4 throw.
        /// </summary>
        public static uint ReadyNInt(byte[] arry, int start, int count)
        {
            if (count > 4 || count < 1)
            {
                throw new Exception("Too many byte to convert to int");
            }

            uint result = 0;

            for (int i = start + count, j = start; j < i; j++)
            {
                uint tmp_value = arry[j];

                result += tmp_value << (((i - j - 1) * 8));
            }

            return result;

        }

        public static byte[] UInt32ToArry(uint value)
        {
            byte[] bytes = new byte[4];

            bytes[0] = (byte)((value >> 24) & 0xff);
            bytes[1] = (byte)((value >> 16) & 0xff);
            bytes[2] = (byte)((value >> 8) & 0xff);
            bytes[3] = (byte)(value & 0xff);

            return bytes;
        }

        /// <summary>
        /// The eight bytes are reversed before BitConverter, which uses the machine's byte order;
        /// WriteDouble applies the same reversal.
        /// </summary>
        public static double ReadDouble(byte[] arry, int start)
        {
            byte[] data = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                data[7 - i] = arry[start + i];
            }

            return BitConverter.ToDouble(data, 0);
        }

        public static bool WriteDouble(byte[] arry, int start, double value)
        {
            byte[] convert = BitConverter.GetBytes(value);
            if (convert.Length != 8)
            {
                return false;
            }

            for (int i = 0; i < 8; i++)
            {
                arry[start + i] = convert[7 - i];
            }

            return true;
        }

        public static string ReadString(byte[] arry, int start, int count)
        {
            // Decodes with the platform's default encoding.
            return Encoding.Default.GetString(arry, start, count);
        }

        public static bool ReadBoolen(byte[] arry, int start)
        {
            return (arry[start] == 1);
        }

        /// <summary>
        /// The two bytes are read as unsigned, so 0xFF, 0xFF gives 65535, not -1.
        /// </summary>
        public static int ReadInt16(byte[] arry, int start)
        {
            return (int)ReadyNInt(arry, start, 2);
        }
    }
}
