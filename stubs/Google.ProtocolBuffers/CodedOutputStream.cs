// Stands in for Google.ProtocolBuffers.CodedOutputStream of the protobuf lite runtime: writes the
// protobuf wire format (varints, zigzag, fixed32/64, length-delimited values) and computes the
// sizes the generated SerializedSize properties add up.
using System;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class CodedOutputStream
    {
        private readonly Stream output;

        private CodedOutputStream(Stream output)
        {
            this.output = output;
        }

        /// <summary>
        /// This stub writes each byte straight to the stream and keeps no buffer of its own, so it
        /// has nothing to flush. The protobuf runtime collects output in an internal buffer, and
        /// its callers must call Flush before the bytes reach the stream.
        /// </summary>
        internal static CodedOutputStream CreateInstance(Stream output)
        {
            return new CodedOutputStream(output);
        }

        private void WriteTag(int fieldNumber, int wireType)
        {
            WriteRawVarint32(WireFormat.MakeTag(fieldNumber, wireType));
        }

        public void WriteInt32(int fieldNumber, int value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeVarint);
            WriteInt32NoTag(value);
        }

        public void WriteInt64(int fieldNumber, long value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeVarint);
            WriteRawVarint64((ulong) value);
        }

        public void WriteSInt64(int fieldNumber, long value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeVarint);
            WriteSInt64NoTag(value);
        }

        public void WriteSInt64NoTag(long value)
        {
            WriteRawVarint64(EncodeZigZag64(value));
        }

        public void WriteEnum(int fieldNumber, int value)
        {
            WriteInt32(fieldNumber, value);
        }

        public void WriteBool(int fieldNumber, bool value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeVarint);
            output.WriteByte(value ? (byte) 1 : (byte) 0);
        }

        public void WriteDouble(int fieldNumber, double value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeFixed64);
            ulong bits = (ulong) BitConverter.DoubleToInt64Bits(value);
            WriteRawLittleEndian32((uint) bits);
            WriteRawLittleEndian32((uint) (bits >> 32));
        }

        public void WriteFloat(int fieldNumber, float value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeFixed32);
            WriteRawLittleEndian32(BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
        }

        public void WriteString(int fieldNumber, string value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeLengthDelimited);
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteRawVarint32((uint) bytes.Length);
            output.Write(bytes, 0, bytes.Length);
        }

        public void WriteBytes(int fieldNumber, ByteString value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeLengthDelimited);
            WriteRawVarint32((uint) value.Length);
            value.WriteTo(output);
        }

        public void WriteMessage(int fieldNumber, IMessageLite value)
        {
            WriteTag(fieldNumber, WireFormat.WireTypeLengthDelimited);
            WriteRawVarint32((uint) value.SerializedSize);
            value.WriteTo(this);
        }

        /// <summary>A negative int32 is sign-extended to 64 bits, so it always takes 10 bytes.</summary>
        private void WriteInt32NoTag(int value)
        {
            if (value >= 0)
            {
                WriteRawVarint32((uint) value);
            }
            else
            {
                WriteRawVarint64((ulong) (long) value);
            }
        }

        public void WriteRawVarint32(uint value)
        {
            WriteRawVarint64(value);
        }

        private void WriteRawVarint64(ulong value)
        {
            while (value > 0x7f)
            {
                output.WriteByte((byte) ((value & 0x7f) | 0x80));
                value >>= 7;
            }
            output.WriteByte((byte) value);
        }

        private void WriteRawLittleEndian32(uint value)
        {
            output.WriteByte((byte) value);
            output.WriteByte((byte) (value >> 8));
            output.WriteByte((byte) (value >> 16));
            output.WriteByte((byte) (value >> 24));
        }

        private static ulong EncodeZigZag64(long n)
        {
            return (ulong) ((n << 1) ^ (n >> 63));
        }

        private static int ComputeTagSize(int fieldNumber)
        {
            return ComputeRawVarint64Size(WireFormat.MakeTag(fieldNumber, 0));
        }

        private static int ComputeRawVarint64Size(ulong value)
        {
            int size = 1;
            while (value > 0x7f)
            {
                value >>= 7;
                size++;
            }
            return size;
        }

        public static int ComputeInt32SizeNoTag(int value)
        {
            return value >= 0 ? ComputeRawVarint64Size((uint) value) : 10;
        }

        public static int ComputeInt64SizeNoTag(long value)
        {
            return ComputeRawVarint64Size((ulong) value);
        }

        public static int ComputeSInt64SizeNoTag(long value)
        {
            return ComputeRawVarint64Size(EncodeZigZag64(value));
        }

        public static int ComputeStringSizeNoTag(string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            return ComputeRawVarint64Size((uint) length) + length;
        }

        public static int ComputeInt32Size(int fieldNumber, int value)
        {
            return ComputeTagSize(fieldNumber) + ComputeInt32SizeNoTag(value);
        }

        public static int ComputeInt64Size(int fieldNumber, long value)
        {
            return ComputeTagSize(fieldNumber) + ComputeInt64SizeNoTag(value);
        }

        public static int ComputeSInt64Size(int fieldNumber, long value)
        {
            return ComputeTagSize(fieldNumber) + ComputeSInt64SizeNoTag(value);
        }

        public static int ComputeEnumSize(int fieldNumber, int value)
        {
            return ComputeInt32Size(fieldNumber, value);
        }

        public static int ComputeBoolSize(int fieldNumber, bool value)
        {
            return ComputeTagSize(fieldNumber) + 1;
        }

        public static int ComputeDoubleSize(int fieldNumber, double value)
        {
            return ComputeTagSize(fieldNumber) + 8;
        }

        public static int ComputeStringSize(int fieldNumber, string value)
        {
            return ComputeTagSize(fieldNumber) + ComputeStringSizeNoTag(value);
        }

        public static int ComputeBytesSize(int fieldNumber, ByteString value)
        {
            int length = value.Length;
            return ComputeTagSize(fieldNumber) + ComputeRawVarint64Size((uint) length) + length;
        }

        public static int ComputeMessageSize(int fieldNumber, IMessageLite value)
        {
            int size = value.SerializedSize;
            return ComputeTagSize(fieldNumber) + ComputeRawVarint64Size((uint) size) + size;
        }
    }
}
