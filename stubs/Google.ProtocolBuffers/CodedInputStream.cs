// Stands in for Google.ProtocolBuffers.CodedInputStream of the protobuf lite runtime: reads the
// protobuf wire format (varints, zigzag, fixed32/64, length-delimited values, groups) from a byte
// array, with pushed limits for nested messages and packed fields.
using System;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class CodedInputStream
    {
        /// <summary>Deepest nesting of messages accepted before the input is taken as malformed.</summary>
        private const int RecursionLimit = 64;

        private readonly byte[] buffer;
        private int pos;
        private int currentLimit;
        private int recursionDepth;
        private uint lastTag;

        private CodedInputStream(byte[] buffer, int offset, int length)
        {
            this.buffer = buffer;
            this.pos = offset;
            this.currentLimit = offset + length;
        }

        internal static CodedInputStream CreateInstance(byte[] data)
        {
            return new CodedInputStream(data, 0, data.Length);
        }

        /// <summary>A message has no end marker, so the rest of the stream is the message.</summary>
        internal static CodedInputStream CreateInstance(Stream input)
        {
            // This stub copies the whole stream into memory before parsing starts and sets no
            // limit on its size. The protobuf runtime instead reads a stream through a fixed
            // buffer as parsing goes. It refuses input past its size limit, which is 64 MB by
            // default.
            MemoryStream copy = new MemoryStream();
            input.CopyTo(copy);
            return CreateInstance(copy.ToArray());
        }

        /// <summary>Returns 0 at the end of the input or of the current limit.</summary>
        public uint ReadTag()
        {
            if (ReachedLimit)
            {
                lastTag = 0;
                return 0;
            }
            lastTag = ReadRawVarint32();
            if (WireFormat.GetTagFieldNumber(lastTag) == 0)
            {
                throw new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");
            }
            return lastTag;
        }

        internal void CheckLastTagWas(uint value)
        {
            if (lastTag != value)
            {
                throw new InvalidProtocolBufferException("Protocol message end-group tag did not match expected tag.");
            }
        }

        public bool ReachedLimit
        {
            get { return pos >= currentLimit; }
        }

        /// <summary>Bounds reading to the next byteLimit bytes; returns the limit to restore.</summary>
        public int PushLimit(int byteLimit)
        {
            if (byteLimit < 0)
            {
                throw new InvalidProtocolBufferException("Encountered an embedded string or message which claimed to have negative size.");
            }
            int newLimit = pos + byteLimit;
            if (newLimit > currentLimit)
            {
                throw Truncated();
            }
            int oldLimit = currentLimit;
            currentLimit = newLimit;
            return oldLimit;
        }

        public void PopLimit(int oldLimit)
        {
            currentLimit = oldLimit;
        }

        public int ReadInt32()
        {
            return (int) ReadRawVarint32();
        }

        public long ReadInt64()
        {
            return (long) ReadRawVarint64();
        }

        public long ReadSInt64()
        {
            ulong n = ReadRawVarint64();
            return (long) (n >> 1) ^ -(long) (n & 1);
        }

        public int ReadEnum()
        {
            return (int) ReadRawVarint32();
        }

        public bool ReadBool()
        {
            return ReadRawVarint64() != 0;
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble((long) ReadRawLittleEndian64());
        }

        public float ReadFloat()
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(ReadRawLittleEndian32()), 0);
        }

        public string ReadString()
        {
            int size = ReadLength();
            string text = Encoding.UTF8.GetString(buffer, pos, size);
            pos += size;
            return text;
        }

        public ByteString ReadBytes()
        {
            return ByteString.AttachBytes(ReadRawBytes(ReadLength()));
        }

        public void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry)
        {
            int length = (int) ReadRawVarint32();
            if (recursionDepth >= RecursionLimit)
            {
                throw new InvalidProtocolBufferException("Protocol message had too many levels of nesting.");
            }
            int oldLimit = PushLimit(length);
            recursionDepth++;
            builder.WeakMergeFrom(this, extensionRegistry);
            // The nested message must end at its length, not at an end-group tag.
            CheckLastTagWas(0);
            recursionDepth--;
            PopLimit(oldLimit);
        }

        /// <summary>Skips the value a tag introduces; false for an end-group tag.</summary>
        internal bool SkipField(uint tag)
        {
            switch (WireFormat.GetTagWireType(tag))
            {
                case WireFormat.WireTypeVarint:
                    ReadRawVarint64();
                    return true;
                case WireFormat.WireTypeFixed64:
                    SkipRawBytes(8);
                    return true;
                case WireFormat.WireTypeLengthDelimited:
                    SkipRawBytes(ReadLength());
                    return true;
                case WireFormat.WireTypeStartGroup:
                    SkipGroup();
                    CheckLastTagWas(WireFormat.MakeTag(WireFormat.GetTagFieldNumber(tag), WireFormat.WireTypeEndGroup));
                    return true;
                case WireFormat.WireTypeEndGroup:
                    return false;
                case WireFormat.WireTypeFixed32:
                    SkipRawBytes(4);
                    return true;
                default:
                    throw new InvalidProtocolBufferException("Protocol message tag had invalid wire type.");
            }
        }

        private void SkipGroup()
        {
            if (recursionDepth >= RecursionLimit)
            {
                throw new InvalidProtocolBufferException("Protocol message had too many levels of nesting.");
            }
            recursionDepth++;
            while (true)
            {
                uint tag = ReadTag();
                if (tag == 0 || !SkipField(tag))
                {
                    break;
                }
            }
            recursionDepth--;
        }

        /// <summary>
        /// A varint holds 7 bits a byte, low group first, high bit set on all but the last byte.
        /// A negative int32 is sent sign-extended as 10 bytes; its upper bytes are dropped here.
        /// </summary>
        internal uint ReadRawVarint32()
        {
            uint result = 0;
            for (int i = 0; i < 10; i++)
            {
                byte b = ReadRawByte();
                if (i < 5)
                {
                    result |= (uint) (b & 0x7f) << (7 * i);
                }
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            throw Malformed();
        }

        internal ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b = ReadRawByte();
                result |= (ulong) (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            throw Malformed();
        }

        private uint ReadRawLittleEndian32()
        {
            byte[] b = ReadRawBytes(4);
            return b[0] | ((uint) b[1] << 8) | ((uint) b[2] << 16) | ((uint) b[3] << 24);
        }

        private ulong ReadRawLittleEndian64()
        {
            return ReadRawLittleEndian32() | ((ulong) ReadRawLittleEndian32() << 32);
        }

        private int ReadLength()
        {
            int size = (int) ReadRawVarint32();
            if (size < 0)
            {
                throw new InvalidProtocolBufferException("Encountered an embedded string or message which claimed to have negative size.");
            }
            if (size > currentLimit - pos)
            {
                throw Truncated();
            }
            return size;
        }

        private byte ReadRawByte()
        {
            if (pos >= currentLimit)
            {
                throw Truncated();
            }
            return buffer[pos++];
        }

        private byte[] ReadRawBytes(int size)
        {
            if (size > currentLimit - pos)
            {
                throw Truncated();
            }
            byte[] result = new byte[size];
            Buffer.BlockCopy(buffer, pos, result, 0, size);
            pos += size;
            return result;
        }

        private void SkipRawBytes(int size)
        {
            if (size > currentLimit - pos)
            {
                throw Truncated();
            }
            pos += size;
        }

        private static InvalidProtocolBufferException Truncated()
        {
            return new InvalidProtocolBufferException("While parsing a protocol message, the input ended unexpectedly in the middle of a field.");
        }

        private static InvalidProtocolBufferException Malformed()
        {
            return new InvalidProtocolBufferException("CodedInputStream encountered a malformed varint.");
        }
    }
}
