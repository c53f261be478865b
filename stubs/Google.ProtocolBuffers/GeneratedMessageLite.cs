// Stands in for IMessageLite, IBuilderLite, GeneratedMessageLite<,> and GeneratedBuilderLite<,>
// of the protobuf lite runtime: the bases the generated messages and builders override; written
// from the generated callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Google.ProtocolBuffers
{
    public interface IMessageLite
    {
        bool IsInitialized { get; }
        int SerializedSize { get; }
        void WriteTo(CodedOutputStream output);
        void PrintTo(TextWriter writer);
        byte[] ToByteArray();
        ByteString ToByteString();
    }

    /// <summary>Lets CodedInputStream.ReadMessage fill a builder of any message type.</summary>
    public interface IBuilderLite
    {
        void WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);
    }

    public abstract class GeneratedMessageLite<TMessage, TBuilder> : IMessageLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TMessage ThisMessage { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract bool IsInitialized { get; }
        public abstract int SerializedSize { get; }
        public abstract void WriteTo(CodedOutputStream output);
        public abstract void PrintTo(TextWriter writer);
        public abstract TBuilder ToBuilder();
        public abstract TBuilder CreateBuilderForType();

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream(SerializedSize);
            WriteTo(CodedOutputStream.CreateInstance(stream));
            return stream.ToArray();
        }

        public ByteString ToByteString()
        {
            return ByteString.AttachBytes(ToByteArray());
        }

        /// <summary>The text form PrintTo writes: one "name: value" line a field.</summary>
        public override string ToString()
        {
            StringWriter writer = new StringWriter();
            PrintTo(writer);
            return writer.ToString();
        }

        protected static void PrintField(string name, bool hasValue, object value, TextWriter writer)
        {
            if (!hasValue)
            {
                return;
            }
            IMessageLite message = value as IMessageLite;
            if (message != null)
            {
                writer.WriteLine("{0} {{", name);
                message.PrintTo(writer);
                writer.WriteLine("}");
            }
            else if (value is string || value is ByteString)
            {
                // Strings and ByteStrings are written between quotes as they stand, unescaped,
                // unlike the protobuf runtime, which escapes quotes, backslashes and unprintable
                // bytes.
                writer.WriteLine("{0}: \"{1}\"", name, value);
            }
            else if (value is bool)
            {
                writer.WriteLine("{0}: {1}", name, (bool) value ? "true" : "false");
            }
            else
            {
                writer.WriteLine("{0}: {1}", name, value);
            }
        }

        protected static void PrintField<T>(string name, IList<T> value, TextWriter writer)
        {
            foreach (T item in value)
            {
                PrintField(name, true, item, writer);
            }
        }
    }

    public abstract class GeneratedBuilderLite<TMessage, TBuilder> : IBuilderLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }
        protected abstract TMessage MessageBeingBuilt { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract TBuilder Clear();
        public abstract TBuilder Clone();
        public abstract TMessage BuildPartial();
        public abstract TBuilder MergeFrom(TMessage other);
        public abstract TBuilder MergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);

        public virtual TBuilder MergeFrom(CodedInputStream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>A message of another type is merged through its wire form.</summary>
        public virtual TBuilder MergeFrom(IMessageLite other)
        {
            return MergeFrom(other.ToByteString());
        }

        public TBuilder MergeFrom(ByteString data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(data.ToByteArray(), extensionRegistry);
        }

        public TBuilder MergeFrom(byte[] data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return MergeWhole(CodedInputStream.CreateInstance(data), extensionRegistry);
        }

        public TBuilder MergeFrom(Stream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return MergeWhole(CodedInputStream.CreateInstance(input), extensionRegistry);
        }

        public TBuilder MergeDelimitedFrom(Stream input)
        {
            return MergeDelimitedFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>Reads a varint length, then a message of exactly that many bytes.</summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int size = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0 || shift >= 35)
                {
                    throw new InvalidProtocolBufferException("Truncated or malformed message length.");
                }
                size |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                {
                    break;
                }
            }
            byte[] data = new byte[size];
            int read = 0;
            while (read < size)
            {
                int n = input.Read(data, read, size - read);
                if (n <= 0)
                {
                    throw new InvalidProtocolBufferException("While parsing a protocol message, the input ended unexpectedly in the middle of a field.");
                }
                read += n;
            }
            return MergeFrom(data, extensionRegistry);
        }

        private TBuilder MergeWhole(CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            MergeFrom(input, extensionRegistry);
            // A top-level message ends with the input, never at an end-group tag.
            input.CheckLastTagWas(0);
            return ThisBuilder;
        }

        void IBuilderLite.WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            MergeFrom(input, extensionRegistry);
        }

        public TMessage Build()
        {
            TMessage message = MessageBeingBuilt;
            if (message != null && !message.IsInitialized)
            {
                throw new InvalidOperationException("Message " + typeof(TMessage).Name + " is missing required fields.");
            }
            return BuildPartial();
        }

        /// <summary>Like Build, but missing required fields mean the input was invalid.</summary>
        public TMessage BuildParsed()
        {
            TMessage message = MessageBeingBuilt;
            if (message != null && !message.IsInitialized)
            {
                throw new InvalidProtocolBufferException("Message " + typeof(TMessage).Name + " is missing required fields.");
            }
            return BuildPartial();
        }

        protected void AddRange<T>(IEnumerable<T> values, IList<T> list)
        {
            ThrowHelper.ThrowIfNull(values, "values");
            foreach (T value in values)
            {
                ThrowHelper.ThrowIfNull(value, "values");
                list.Add(value);
            }
        }

        /// <summary>The lite runtime keeps no unknown fields: the value is read past and dropped.</summary>
        protected virtual bool ParseUnknownField(CodedInputStream input, ExtensionRegistry extensionRegistry, uint tag)
        {
            return input.SkipField(tag);
        }
    }
}
