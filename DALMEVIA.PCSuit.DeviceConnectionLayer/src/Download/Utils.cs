/*
 * Big-endian byte helpers for parsing binary headers such as FLV tags: unsigned integers of 1 to 4
 * bytes, 8-byte doubles, booleans and strings.
 */
using System;
using System.Text;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	internal class Utils
	{
		/// <summary>
		/// Reads count bytes as a big-endian unsigned value, e.g. 0x01 0x02 0x03 gives 0x010203
		/// (66051); a count outside 1 to 4 throws.
		/// </summary>
		public static uint ReadyNInt(byte[] arry, int start, int count)
		{
			if (count > 4 || count < 1)
			{
				throw new System.Exception("Too many byte to convert to int");
			}
			uint num = 0u;
			for (int i = count + start, j = start; j < i; j++)
			{
				uint num2 = (uint)arry[j];
				num += num2 << 8 * (i - j - 1);
			}
			return num;
		}
		public static byte[] UInt32ToArry(uint num)
		{
			return new byte[]
			{
				(byte)(num >> 24 & 255u),
				(byte)(num >> 16 & 255u),
				(byte)(num >> 8 & 255u),
				(byte)(num & 255u)
			};
		}
		public static double ReadDouble(byte[] arry, int start)
		{
			byte[] array = new byte[8];
			int num=0;
			for (; num < 8; num++)
			{
				// Reverses the 8 big-endian bytes into the order BitConverter expects on a
				// little-endian machine.
				array[7 - num] = arry[start + num];
			}
			return BitConverter.ToDouble(array, 0);
		}
		public static bool WriteDouble(byte[] arry, int start, double d)
		{
			byte[] bytes = BitConverter.GetBytes(d);
			bool result;
			if (bytes.Length != 8)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					// Stores the bytes reversed, the inverse of ReadDouble.
					arry[start + i] = bytes[7 - i];
				}
				result = true;
			}
			return result;
		}
		public static string ReadString(byte[] arry, int start, int count)
		{
			return Encoding.Default.GetString(arry, start, count);
		}
		public static bool ReadBoolen(byte[] arry, int start)
		{
			// Only the value 1 is true; 0 and every other value read as false.
			return arry[start] == 1;
		}
		public static int ReadInt16(byte[] arry, int start)
		{
			// An unsigned 2-byte read, so results range from 0 to 65535.
			return (int)Utils.ReadyNInt(arry, start, 2);
		}
	}
}
