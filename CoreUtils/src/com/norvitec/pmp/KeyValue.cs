/*
 * Holds a protocol-buffer lite message with a string key as field 1 and a byte-string value as
 * field 2, and a nested Builder that fills it. Every parse path creates a fresh Builder, merges
 * the input into it and finishes with BuildParsed. The Builder writes into one KeyValue instance
 * and hands that same object over in BuildPartial, after which the builder holds null. Field
 * writes happen only through the builder, which is why the serialized size can be computed once
 * and cached.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp {
  public sealed class KeyValue : global::Google.ProtocolBuffers.GeneratedMessageLite<KeyValue, KeyValue.Builder> {
    /// <summary>
    /// Built with neither field set; Builder.MergeFrom recognises this exact object by reference
    /// and treats merging it as a no-op.
    /// </summary>
    private static readonly KeyValue defaultInstance = new Builder().BuildPartial();

    public static KeyValue DefaultInstance {
      get { return defaultInstance; }
    }

    public override KeyValue DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override KeyValue ThisMessage {
      get { return this; }
    }
    
    static KeyValue() {
      // Reading a static member of ProtocolV1 makes that type's static initialization run before
      // KeyValue is used; the comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }

    public const int KeyFieldNumber = 1;
    private bool hasKey;
    /// <summary>
    /// Defaults to "" rather than null, so an unset Key reads as empty text; only HasKey tells
    /// absent apart from set-to-empty.
    /// </summary>
    private string key_ = "";
    public bool HasKey {
      get { return hasKey; }
    }
    public string Key {
      get { return key_; }
    }
    
    public const int ValueFieldNumber = 2;
    private bool hasValue;
    private pb::ByteString value_ = pb::ByteString.Empty;
    public bool HasValue {
      get { return hasValue; }
    }
    public pb::ByteString Value {
      get { return value_; }
    }
    
    /// <summary>
    /// Both fields are required: a message lacking either one reports itself as not initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasKey) return false;
        if (!hasValue) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasKey) {
        // Field 1 is length-delimited, so its tag on the wire is (1 << 3) | 2 = 10, the value the
        // parser matches in case 10.
        output.WriteString(1, Key);
      }
      if (HasValue) {
        output.WriteBytes(2, Value);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed"; any real size is 0 or more.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Example: key "a" and a two-byte value give 1 tag + 1 length + 1 char = 3 plus 1 + 1 + 2
        // = 4, so 7 is cached and returned on later calls.
        if (size != -1) return size;
        
        size = 0;
        if (HasKey) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Key);
        }
        if (HasValue) {
          size += pb::CodedOutputStream.ComputeBytesSize(2, Value);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Only fields whose presence flag is set are mixed in, matching Equals, which also consults
      // the flags before comparing contents.
      int hash = GetType().GetHashCode();
      if (hasKey) hash ^= key_.GetHashCode();
      if (hasValue) hash ^= value_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      KeyValue other = obj as KeyValue;
      if ((object) other == null) return false;
      // Presence is compared as well as content, so a key set to "" does not equal an unset key.
      if (hasKey != other.hasKey || (hasKey && !key_.Equals(other.key_))) return false;
      if (hasValue != other.hasValue || (hasValue && !value_.Equals(other.value_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("key", hasKey, key_, writer);
      PrintField("value", hasValue, value_, writer);
    }
    
    public static KeyValue ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload follows the same route: new builder, merge from the source, then
      // BuildParsed on the result.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static KeyValue ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static KeyValue ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static KeyValue ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static KeyValue ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static KeyValue ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static KeyValue ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form reads a length prefix first and merges only that many bytes, so several
      // messages can share one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static KeyValue ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static KeyValue ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static KeyValue ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(KeyValue prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<KeyValue, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }

      /// <summary>
      /// The message under construction; it becomes null once BuildPartial has handed it out.
      /// </summary>
      private KeyValue result;

      public Builder() {
        result = new KeyValue();
      }

      protected override KeyValue MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new KeyValue();
        return this;
      }

      public override Builder Clone() {
        // Cloning merges into a new builder, so the clone owns a separate KeyValue instance.
        return new Builder().MergeFrom(result);
      }

      public override KeyValue DefaultInstanceForType {
        get { return global::com.norvitec.pmp.KeyValue.DefaultInstance; }
      }

      public override KeyValue BuildPartial() {
        if ((object) result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        KeyValue returnMe = result;
        // Clearing the reference passes ownership of the built message to the caller, so this
        // builder can no longer change it.
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is KeyValue) {
          return MergeFrom((KeyValue) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(KeyValue other) {
        if ((object) other == (object) global::com.norvitec.pmp.KeyValue.DefaultInstance) return this;
        // Only fields that are set in other overwrite this builder's values; unset fields leave
        // existing values untouched.
        if (other.HasKey) {
          Key = other.Key;
        }
        if (other.HasValue) {
          Value = other.Value;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // A tag of 0 signals end of input; an end-group tag ends parsing when this message sits
          // inside a group.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognised tags go to ParseUnknownField instead of failing the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              Key = input.ReadString();
              break;
            }
            // 18 is (2 << 3) | 2, field 2 as length-delimited bytes.
            case 18: {
              Value = input.ReadBytes();
              break;
            }
          }
        }
      }
      
      
      public bool HasKey {
        get { return result.HasKey; }
      }
      public string Key {
        get { return result.Key; }
        set { SetKey(value); }
      }
      public Builder SetKey(string value) {
        // Null is rejected; use ClearKey to mark the field absent.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasKey = true;
        result.key_ = value;
        return this;
      }
      public Builder ClearKey() {
        result.hasKey = false;
        // Restores both the flag and the default "" so the builder matches a freshly created
        // message.
        result.key_ = "";
        return this;
      }
      
      public bool HasValue {
        get { return result.HasValue; }
      }
      public pb::ByteString Value {
        get { return result.Value; }
        set { SetValue(value); }
      }
      public Builder SetValue(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasValue = true;
        result.value_ = value;
        return this;
      }
      public Builder ClearValue() {
        result.hasValue = false;
        // Resets to the same state as a new message: flag false and an empty byte string.
        result.value_ = pb::ByteString.Empty;
        return this;
      }
    }
  }
}
