// Stands in for Google.ProtocolBuffers.WireFormat, ThrowHelper, ExtensionRegistry and
// InvalidProtocolBufferException of the protobuf lite runtime; written from the callers and the
// protobuf wire-format specification.
using System;
using System.IO;

namespace Google.ProtocolBuffers
{
    /// <summary>A tag is (field number &lt;&lt; 3) | wire type.</summary>
    public static class WireFormat
    {
        internal const int WireTypeVarint = 0;
        internal const int WireTypeFixed64 = 1;
        internal const int WireTypeLengthDelimited = 2;
        internal const int WireTypeStartGroup = 3;
        internal const int WireTypeEndGroup = 4;
        internal const int WireTypeFixed32 = 5;

        internal static uint MakeTag(int fieldNumber, int wireType)
        {
            return (uint) (fieldNumber << 3) | (uint) wireType;
        }

        internal static int GetTagWireType(uint tag)
        {
            return (int) (tag & 7);
        }

        internal static int GetTagFieldNumber(uint tag)
        {
            return (int) (tag >> 3);
        }

        public static bool IsEndGroupTag(uint tag)
        {
            return GetTagWireType(tag) == WireTypeEndGroup;
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    /// <summary>The lite messages here declare no extensions, so the registry holds nothing.</summary>
    public sealed class ExtensionRegistry
    {
        private static readonly ExtensionRegistry empty = new ExtensionRegistry();

        private ExtensionRegistry()
        {
        }

        public static ExtensionRegistry Empty
        {
            get { return empty; }
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        public InvalidProtocolBufferException(string message) : base(message)
        {
        }
    }
}
