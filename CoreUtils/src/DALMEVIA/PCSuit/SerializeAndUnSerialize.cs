/*
 * Builds and reads a flat byte buffer: a header of integers, then length-prefixed strings and byte
 * arrays. A writer calls AddHeader or AddSubTableHeader first, because they reset the buffer, then
 * calls AddString and AddBinary, and takes the result with GetBytes. A reader passes a buffer to
 * SetBytes, then calls the matching header parse and the Parse methods in the order the values
 * were written. A single cursor, mIndex, is shared by writing and reading; only the header and
 * SetBytes calls move it back to the start.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// 序列化&提取内容
    /// </summary>
    public class SerializeAndUnSerialize
    {
        /// <summary>
        /// Static, so every instance draws message ids from the same counter.
        /// </summary>
        private static int mMessageId;
        /// <summary>
        /// mData is the buffer, mIndex is the read or write cursor within it, and mSize is the
        /// number of bytes written so far.
        /// </summary>
        private byte[] mData;
        private int mIndex;
        private int mSize;


        /// <summary>
        /// Discards any earlier content and starts a new buffer with type, row and col, each
        /// converted by TypeConvert.Int2Bytes.
        /// </summary>
        public bool AddSubTableHeader(int type, int row, int col)
        {
            mSize = 0;
            mIndex = 0;
            byte[] typeArray = TypeConvert.Int2Bytes(type);
            mSize = mSize + typeArray.Length;

            byte[] rowArray = TypeConvert.Int2Bytes(row);
            mSize = mSize + rowArray.Length;

            byte[] colArray = TypeConvert.Int2Bytes(col);
            mSize = mSize + colArray.Length;

            mData = new byte[mSize];
            typeArray.CopyTo(mData, mIndex);
            mIndex = mIndex + typeArray.Length;

            rowArray.CopyTo(mData, mIndex);
            mIndex = mIndex + rowArray.Length;

            colArray.CopyTo(mData, mIndex);
            mIndex = mIndex + colArray.Length;

            return true;
        }

        /// <summary>
        /// The counter wraps to 0 once it reaches int.MaxValue - 1 and is then incremented. Ids
        /// therefore run 1, 2, … up to int.MaxValue - 1 and then start again at 1. The new id is
        /// returned through messageID and also written first in the buffer.
        /// </summary>
        public bool AddHeader(ref int messageID, int type, int row, int col)
        {
            mSize = 0;
            mIndex = 0;
            if (mMessageId == int.MaxValue - 1)
            {
                mMessageId = 0;
            }
            mMessageId++;
            messageID = mMessageId;
            byte[] messageIDArray = TypeConvert.Int2Bytes(mMessageId);
            mSize = mSize + messageIDArray.Length;

            byte[] typeArray = TypeConvert.Int2Bytes(type);
            mSize = mSize + typeArray.Length;

            byte[] rowArray = TypeConvert.Int2Bytes(row);
            mSize = mSize + rowArray.Length;

            byte[] colArray = TypeConvert.Int2Bytes(col);
            mSize = mSize + colArray.Length;

            mData = new byte[mSize];
            messageIDArray.CopyTo(mData, mIndex);
            mIndex = mIndex + messageIDArray.Length;

            typeArray.CopyTo(mData, mIndex);
            mIndex = mIndex + typeArray.Length;

            rowArray.CopyTo(mData, mIndex);
            mIndex = mIndex + rowArray.Length;

            colArray.CopyTo(mData, mIndex);
            mIndex = mIndex + colArray.Length;

            return true;
        }

        public bool ParseSubTableHeader(out int type, out int row, out int col)
        {
            mIndex = 0;
            if (mData == null)
            {
                type = 0;
                row = 0;
                col = 0;
                return false;
            }
            type = TypeConvert.Bytes2Int(mData, mIndex);
            // The field width is taken from Int2Bytes of the value just read, so this layout
            // assumes every int converts to the same number of bytes.
            byte[] typeArray = TypeConvert.Int2Bytes(type);
            int count = typeArray.Length;
            mIndex += count;

            row = TypeConvert.Bytes2Int(mData, mIndex);
            mIndex += count;

            col = TypeConvert.Bytes2Int(mData, mIndex);
            mIndex += count;

            return true;
        }

        public bool ParseHeader(out int messageID, out int type, out int row, out int col)
        {
            mIndex = 0;
            // With no buffer, messageID and type come back as -1, whereas ParseSubTableHeader
            // gives 0 for every field.
            if (mData == null)
            {
                messageID = -1;
                type = -1;
                row = 0;
                col = 0;
                return false;
            }
            messageID = TypeConvert.Bytes2Int(mData, mIndex);
            byte[] messageArray = TypeConvert.Int2Bytes(messageID);
            int count = messageArray.Length;
            mIndex += count;

            type = TypeConvert.Bytes2Int(mData, mIndex);
            mIndex += count;

            row = TypeConvert.Bytes2Int(mData, mIndex);
            mIndex = mIndex + count;

            col = TypeConvert.Bytes2Int(mData, mIndex);
            mIndex = mIndex + count;

            return true;
        }


        /// <summary>
        /// Appends the UTF-8 byte count and then the bytes themselves. For example, "hé" is written
        /// as length 3 followed by 3 bytes, because é takes two bytes in UTF-8.
        /// </summary>
        public bool AddString(string value)
        {
            byte[] valueArray, lengthArray;
            if (value != null)
            {
                valueArray = Encoding.UTF8.GetBytes(value);
                lengthArray = TypeConvert.Int2Bytes(valueArray.Length);
                mSize = mSize + valueArray.Length + lengthArray.Length;

                Array.Resize<byte>(ref mData, mSize);
                lengthArray.CopyTo(mData, mIndex);
                mIndex = mIndex + lengthArray.Length;

                valueArray.CopyTo(mData, mIndex);
                mIndex = mIndex + valueArray.Length;
            }
            else
            {
                // In this branch value is null, so the comparison is false and -1 is written; an
                // empty string takes the branch above and is stored as length 0.
                lengthArray = value == String.Empty ? TypeConvert.Int2Bytes(0) : TypeConvert.Int2Bytes(-1);
                mSize = mSize + lengthArray.Length;

                Array.Resize<byte>(ref mData, mSize);
                lengthArray.CopyTo(mData, mIndex);
                mIndex = mIndex + lengthArray.Length;
            }
            return true;
        }


        /// <summary>
        /// Reads the length at the cursor. A positive length gives that many UTF-8 bytes decoded, 0
        /// gives string.Empty and -1 gives null. In each of these cases the cursor moves past what
        /// was read.
        /// </summary>
        public bool ParseString(ref string value)
        {
            if (mData == null)
            {
                return false;
            }
            int length = TypeConvert.Bytes2Int(mData, mIndex);
            byte[] lengthArray = TypeConvert.Int2Bytes(length);
            int count = lengthArray.Length;
            if (length > 0)
            {
                mIndex = mIndex + count;
                value = Encoding.UTF8.GetString(mData, mIndex, length);
                mIndex = mIndex + length;
            }
            else if (length == 0)
            {
                value = string.Empty;
                mIndex = mIndex + count;
            }
            else if (length == -1)
            {
                value = null;
                mIndex = mIndex + count;
            }
            return true;
        }

        /// <summary>
        /// A null array is written as the marker -1 with no data; an empty array is written as
        /// length 0.
        /// </summary>
        public bool AddBinary(Byte[] value)
        {
            byte[] lengthArray;
            if (value != null)
            {
                lengthArray = TypeConvert.Int2Bytes(value.Length);
                mSize = mSize + value.Length + lengthArray.Length;
                Array.Resize<byte>(ref mData, mSize);

                lengthArray.CopyTo(mData, mIndex);
                mIndex = mIndex + lengthArray.Length;
                value.CopyTo(mData, mIndex);
                mIndex = mIndex + value.Length;
            }
            else
            {
                lengthArray = TypeConvert.Int2Bytes(-1);
                mSize = mSize + lengthArray.Length;
                Array.Resize<byte>(ref mData, mSize);

                lengthArray.CopyTo(mData, mIndex);
                mIndex = mIndex + lengthArray.Length;
            }
            return true;
        }

        public byte[] ParseBinary()
        {
            if (mData == null)
                return null;
            int count = TypeConvert.Bytes2Int(mData, mIndex);
            byte[] countArray = TypeConvert.Int2Bytes(count);
            int offset = countArray.Length;
            // The cursor moves past the length prefix before the -1 check, so a null entry still
            // consumes its marker and the next Parse call starts at the following value.
            mIndex += offset;
            if (count == -1) return null;

            // A declared length that reaches past the end of the buffer throws instead of reading
            // out of range; a length of 0 returns an empty array.
            if (mIndex + count > mData.Length)
            {
                throw new IndexOutOfRangeException(String.Format("DataTable has invalid buffer length values. mIndex = {0}, count = {1}, mData.Length = {2}", mIndex, count, mData.Length));
            }
            byte[] result = new byte[count];
            for (int i = 0; i < count; ++i)
            {
                result[i] = mData[mIndex + i];
            }
            mIndex += count;
            return result;
        }
        public byte[] GetBytes()
        {
            // Returns the array itself. Later Add calls replace mData through Array.Resize, so a
            // reference taken earlier keeps the older contents.
            return mData;
        }
        public bool SetBytes(byte[] info)
        {
            // Adopts the given array without copying it and rewinds the cursor for parsing. A null
            // or empty array is refused, and the previous buffer and cursor are kept.
            if (info != null && info.Length > 0)
            {
                mIndex = 0;
                mSize = 0;
                mData = info;
                return true;
            }
            return false;
        }
    }
}
