// Stands in for Google.ProtocolBuffers.ByteString of the protobuf lite runtime: an immutable run
// of bytes (the value of a "bytes" field).
using System;
using System.Text;

namespace Google.ProtocolBuffers
{
    public sealed class ByteString : IEquatable<ByteString>
    {
        private static readonly ByteString empty = new ByteString(new byte[0]);

        private readonly byte[] bytes;

        private ByteString(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static ByteString Empty
        {
            get { return empty; }
        }

        public int Length
        {
            get { return bytes.Length; }
        }

        /// <summary>Takes ownership of an array nobody else holds (used by the readers).</summary>
        internal static ByteString AttachBytes(byte[] bytes)
        {
            return new ByteString(bytes);
        }

        public static ByteString CopyFrom(byte[] bytes)
        {
            return new ByteString((byte[]) bytes.Clone());
        }

        public static ByteString CopyFromUtf8(string text)
        {
            return new ByteString(Encoding.UTF8.GetBytes(text));
        }

        public byte[] ToByteArray()
        {
            return (byte[]) bytes.Clone();
        }

        public string ToStringUtf8()
        {
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>The content as UTF-8 text (the main program parses a numeric body this way).</summary>
        public override string ToString()
        {
            return ToStringUtf8();
        }

        internal void WriteTo(System.IO.Stream output)
        {
            output.Write(bytes, 0, bytes.Length);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ByteString);
        }

        public bool Equals(ByteString other)
        {
            if (other == null || other.bytes.Length != bytes.Length)
            {
                return false;
            }
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] != other.bytes[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 23;
            foreach (byte b in bytes)
            {
                hash = hash * 31 + b;
            }
            return hash;
        }
    }
}
