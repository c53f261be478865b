/*
 * Holds a protocol buffers lite message with an optional 64-bit id (field 1) and an optional byte
 * payload (field 2), plus a nested Builder, the only shown code that writes the message's private
 * fields. Parsing runs through the Builder: each ParseFrom overload creates one, feeds the input
 * through the tag loop in MergeFrom, and finishes it. Callers build a message the same way, by
 * setting fields on a Builder and building. The message caches its serialized size after the first
 * computation, so it must not change once built; BuildPartial gives up the Builder's reference to
 * its result for that reason.
 */
namespace com.norvitec.pmp.models {
  public sealed class ContactPhoto : global::Google.ProtocolBuffers.GeneratedMessageLite<ContactPhoto, ContactPhoto.Builder> {
    public ContactPhoto() {
      data_ = global::Google.ProtocolBuffers.ByteString.Empty;
      memoizedSerializedSize = -1;
    }

    /// <summary>
    /// Has no field set and an empty payload; Builder.MergeFrom checks for it by reference to skip
    /// merging.
    /// </summary>
    private static readonly ContactPhoto defaultInstance;
    static ContactPhoto() {
      defaultInstance = new ContactPhoto.Builder().BuildPartial();
      // Reading Descriptor runs the static initializer of Proto.Contact if it has not already run;
      // the comparison's result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// The flag is kept apart from id_ so an id explicitly set to 0 is told apart from an unset one
    /// when writing, hashing and comparing.
    /// </summary>
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 2;
    private bool hasData;
    private global::Google.ProtocolBuffers.ByteString data_;
    public bool HasData {
      get { return hasData; }
    }
    public global::Google.ProtocolBuffers.ByteString Data {
      get { return data_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Each field is written only when its flag is set, in field-number order, so unset fields take
    /// no bytes on the wire.
    /// </summary>
    public override void WriteTo(global::Google.ProtocolBuffers.CodedOutputStream output) {
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasData) {
        output.WriteBytes(2, Data);
      }
    }

    /// <summary>
    /// -1 marks "not yet computed", because 0 is a valid size for a message with no fields set.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        // Example: only id = 5 set gives 1 tag byte plus 1 varint byte, so 2; a negative id
        // encodes as a 10-byte varint, giving 11.
        size = 0;
        if (HasId) {
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasData) {
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeBytesSize(2, Data);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Unset fields add nothing, which matches Equals, where an unset field equals only another
      // unset field.
      if (hasId) hash ^= id_.GetHashCode();
      if (hasData) hash ^= data_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      ContactPhoto other = obj as ContactPhoto;
      if (other == null) return false;
      // A set id of 0 does not equal an unset id, even though both read back as 0.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasData != other.hasData || (hasData && !data_.Equals(other.data_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("data", hasData, data_, writer);
    }

    #region MessageLite methods
    /// <summary>
    /// Every overload below starts from a fresh Builder, so no state carries over between parses.
    /// </summary>
    public static ContactPhoto ParseFrom(global::Google.ProtocolBuffers.ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactPhoto ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactPhoto ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactPhoto ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactPhoto ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactPhoto ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactPhoto ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ContactPhoto ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactPhoto ParseFrom(global::Google.ProtocolBuffers.CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactPhoto ParseFrom(global::Google.ProtocolBuffers.CodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The returned Builder holds a new ContactPhoto filled by MergeFrom, so editing it leaves this
    /// message unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactPhoto prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    protected override ContactPhoto ThisMessage {
      get { return this; }
    }
    
    public override ContactPhoto DefaultInstanceForType {
      get { return defaultInstance; }
    }

    public static ContactPhoto DefaultInstance {
      get { return defaultInstance; }
    }
    
    public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<ContactPhoto, Builder> {
      /// <summary>
      /// Mutated in place by the setters until BuildPartial hands it over and sets this field to
      /// null.
      /// </summary>
      private ContactPhoto result;

      public Builder() {
        result = new ContactPhoto();
      }
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      protected override ContactPhoto MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new ContactPhoto();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override ContactPhoto DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactPhoto.DefaultInstance; }
      }
      
      /// <summary>
      /// After this call the Builder is spent: a second call throws, and Clear is the shown way to
      /// give it a fresh result.
      /// </summary>
      public override ContactPhoto BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactPhoto returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.IMessageLite other) {
        if (other is ContactPhoto) {
          return MergeFrom((ContactPhoto) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(ContactPhoto other) {
        // Merging the default instance would change nothing anyway, since none of its flags are
        // set.
        if (other == global::com.norvitec.pmp.models.ContactPhoto.DefaultInstance) return this;
        // Only fields set on other overwrite; merging {id = 3} into {id = 1, data = x} yields {id
        // = 3, data = x}.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasData) {
          Data = other.Data;
        }
        return this;
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input) {
        return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
        while (true) {
          // A tag is the field number shifted left three bits, combined with the wire type: 8 is
          // field 1 as a varint and 18 is field 2 as length-delimited. A value of 0 means the
          // input is exhausted.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message when it is being read inside an enclosing
              // group.
              if (global::Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Known field numbers sent with an unexpected wire type also land here as unknown
              // fields.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // A repeated occurrence of the field overwrites the earlier one, so the last value
              // read wins.
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              Data = input.ReadBytes();
              break;
            }
          }
        }
      }

      
      public bool HasId {
        get { return result.HasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        // The flag is set even for 0, so an explicit 0 is still serialized.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasData {
        get { return result.HasData; }
      }
      public global::Google.ProtocolBuffers.ByteString Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      public Builder SetData(global::Google.ProtocolBuffers.ByteString value) {
        // The check runs before any assignment, so a null leaves the Builder unchanged;
        // ByteString.Empty is accepted and marks the field as present.
        global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      public Builder ClearData() {
        result.hasData = false;
        result.data_ = global::Google.ProtocolBuffers.ByteString.Empty;
        return this;
      }
    }
  }
  
}
