/*
 * A protocol-buffers lite message carrying two optional strings: key as field 1 and value as field
 * 2, each with its own presence flag. A message is filled through the nested Builder, either by
 * the setters or by reading wire tags in MergeFrom. BuildPartial then hands the message over and
 * drops the builder's reference to it. WriteTo and SerializedSize emit only the fields whose flags
 * are set, and Equals, GetHashCode and PrintTo also look at those flags. Because of the flags, a
 * field set to "" differs from a field never set.
 */
namespace com.norvitec.pmp {
  public sealed class MapItem : Google.ProtocolBuffers.GeneratedMessageLite<global::com.norvitec.pmp.MapItem, global::com.norvitec.pmp.MapItem.Builder> {
    static MapItem() {
      // Reading ProtocolV1.Descriptor runs ProtocolV1's static initialization before MapItem is
      // first used. The comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    
    public const int KeyFieldNumber = 1;
    /// <summary>
    /// Presence is tracked apart from the value, and key_ starts as "", so Key never yields null
    /// even when HasKey is false.
    /// </summary>
    private bool hasKey;
    private string key_ = "";
    public bool HasKey {
      get { return hasKey; }
    }
    public string Key {
      get { return key_; }
    }
    
    public const int ValueFieldNumber = 2;
    private bool hasValue;
    private string value_ = "";
    public bool HasValue {
      get { return hasValue; }
    }
    public string Value {
      get { return value_; }
    }
    
    /// <summary>
    /// Neither field has to be set for the message to count as complete, so this is always true.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(global::Google.ProtocolBuffers.CodedOutputStream output) {
      int size = SerializedSize;
      if (HasKey) {
        output.WriteString(1, Key);
      }
      if (HasValue) {
        output.WriteString(2, Value);
      }
    }
    
    /// <summary>
    /// -1 is the "not yet computed" marker. Real sizes are never negative, so any other value is a
    /// cached result.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasKey) {
          // The size covers the tag, the length varint and the UTF-8 bytes. For example, Key "ab"
          // costs 1 + 1 + 2 = 4 bytes.
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(1, Key);
        }
        if (HasValue) {
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, Value);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in only the fields that are present, matching the
      // presence checks in Equals.
      int hash = GetType().GetHashCode();
      if (hasKey) hash ^= Key.GetHashCode();
      if (hasValue) hash ^= Value.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      global::com.norvitec.pmp.MapItem other = obj as global::com.norvitec.pmp.MapItem;
      if (other == null) return false;
      // Presence must agree before values are compared, so a key set to "" is not equal to an
      // absent key.
      if (hasKey != other.hasKey || (hasKey && !Key.Equals(other.Key))) return false;
      if (hasValue != other.hasValue || (hasValue && !Value.Equals(other.Value))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("key", hasKey, key_, writer);
      PrintField("value", hasValue, value_, writer);
    }
    
    public static com.norvitec.pmp.MapItem ParseFrom(global::Google.ProtocolBuffers.ByteString data) {
      // Each ParseFrom overload follows the same steps: make a fresh builder, merge the input into
      // it, then build the message.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited forms read a length prefix before the message, so several messages can sit one
    /// after another in one stream.
    /// </summary>
    public static com.norvitec.pmp.MapItem ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(global::Google.ProtocolBuffers.CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static com.norvitec.pmp.MapItem ParseFrom(global::Google.ProtocolBuffers.CodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    
    public MapItem() { }
    /// <summary>
    /// A message with neither field set, shared as the default instance. Builder.MergeFrom treats a
    /// reference to it as a no-op.
    /// </summary>
    private static readonly MapItem defaultInstance = new Builder().BuildPartial();
    public static MapItem DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override MapItem DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override MapItem ThisMessage {
      get { return this; }
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(com.norvitec.pmp.MapItem prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<com.norvitec.pmp.MapItem, Builder> {
      /// <summary>
      /// The message under construction. Setters write straight into its fields, and it becomes
      /// null once BuildPartial has run.
      /// </summary>
      private com.norvitec.pmp.MapItem result;
      
      // Construct using com.norvitec.pmp.MapItem.CreateBuilder()
      public Builder() {
        result = new MapItem();
      }
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      protected override com.norvitec.pmp.MapItem MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Installs a brand-new message rather than resetting flags, which also makes the builder
        // usable again after BuildPartial.
        result = new MapItem();
        return this;
      }
      
      public override Builder Clone() {
        // Copies only the fields that are present, by merging the current message into a new
        // builder.
        return new Builder().MergeFrom(result);
      }
      
      public override MapItem DefaultInstanceForType {
        get { return global::com.norvitec.pmp.MapItem.DefaultInstance; }
      }
      
      public override com.norvitec.pmp.MapItem BuildPartial() {
        // A second build would otherwise return null or share the message that was already handed
        // out.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        com.norvitec.pmp.MapItem returnMe = result;
        // Dropping the reference means later calls on this builder cannot change the message just
        // returned.
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.IMessageLite other) {
        if (other is MapItem) {
          return MergeFrom((MapItem) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(global::com.norvitec.pmp.MapItem other) {
        // This is a reference comparison. The default instance has no fields set, so merging it
        // would change nothing.
        if (other == global::com.norvitec.pmp.MapItem.DefaultInstance) return this;
        if (other.HasKey) {
          Key = other.Key;
        }
        if (other.HasValue) {
          Value = other.Value;
        }
        return this;
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input) {
        return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
      {
        while (true) {
          // A tag is the field number shifted left by 3, ORed with the wire type. 10 is field 1
          // with type 2 (length-delimited), and 18 is field 2 with type 2. Tag 0 means input
          // ended. An end-group tag ends a message read from inside a group. Other tags are
          // skipped as unknown fields. If a tag repeats, the setter overwrites the value, so the
          // last occurrence wins.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0:
              return this;
            default: {
              if (global::Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            case 10: {
              Key = input.ReadString();
              continue;
            }
            case 18: {
              Value = input.ReadString();
              continue;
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
        // Null is rejected here. To make the field absent, use ClearKey.
        global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        result.hasKey = true;
        result.key_ = value;
        return this;
      }
      public Builder ClearKey() {
        result.hasKey = false;
        // After this call the flag is false, so WriteTo omits the key and Equals treats it as
        // unset.
        result.key_ = "";
        return this;
      }
      
      public bool HasValue {
        get { return result.HasValue; }
      }
      public string Value {
        get { return result.Value; }
        set { SetValue(value); }
      }
      public Builder SetValue(string value) {
        // Same rule as SetKey: null throws, while "" is kept and marks the field present.
        global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        result.hasValue = true;
        result.value_ = value;
        return this;
      }
      public Builder ClearValue() {
        // Resets the value to "" and clears presence, so field 2 is left out of serialization.
        result.hasValue = false;
        result.value_ = "";
        return this;
      }
    }
  }
  
}
