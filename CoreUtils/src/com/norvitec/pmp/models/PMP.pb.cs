/*
 * Holds one address record as six optional scalar fields, and reads, writes, compares and builds
 * it on the protocol buffers lite runtime. Callers fill a Builder through setters or MergeFrom,
 * then BuildPartial or BuildParsed hands over the builder's single MMSAddr instance. After that
 * the builder holds null until Clear is called. Each field pairs a value with a has flag, and only
 * flagged fields are written, sized, hashed, compared and merged, so a field set to zero differs
 * from one never set.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  public sealed class MMSAddr : pb::GeneratedMessageLite<MMSAddr, MMSAddr.Builder> {

    public const int IdFieldNumber = 1;
    public const int MsgIdFieldNumber = 2;
    public const int ContactIdFieldNumber = 3;
    public const int AddressFieldNumber = 4;
    public const int TypeFieldNumber = 5;
    public const int CharsetFieldNumber = 6;
    /// <summary>
    /// Built from a fresh builder with every has flag false, so it stands for a message with no
    /// fields set.
    /// </summary>
    private static readonly MMSAddr defaultInstance = new Builder().BuildPartial();

    private bool hasId;
    private long id_ = 0L;
    private bool hasMsgId;
    private long msgId_ = 0L;
    private bool hasContactId;
    private long contactId_ = 0L;
    private bool hasAddress;
    private string address_ = "";
    private bool hasType;
    private int type_ = 0;
    private bool hasCharset;
    private int charset_ = 0;

    /// <summary>
    /// A value of -1 means the size has not been computed yet; SerializedSize stores its first
    /// result here and returns it on later reads.
    /// </summary>
    int memoizedSerializedSize = -1;

    public static MMSAddr DefaultInstance {
      get { return defaultInstance; }
    }

    public override MMSAddr DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override MMSAddr ThisMessage {
      get { return this; }
    }

    static MMSAddr() {
      // Reads Mms.Descriptor and discards the result, so any static initialization that reading it
      // triggers runs before MMSAddr is first used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Mms.Descriptor, null);
    }

    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }

    public bool HasMsgId {
      get { return hasMsgId; }
    }
    public long MsgId {
      get { return msgId_; }
    }

    public bool HasContactId {
      get { return hasContactId; }
    }
    public long ContactId {
      get { return contactId_; }
    }

    public bool HasAddress {
      get { return hasAddress; }
    }
    public string Address {
      get { return address_; }
    }

    public bool HasType {
      get { return hasType; }
    }
    public int Type {
      get { return type_; }
    }

    public bool HasCharset {
      get { return hasCharset; }
    }
    public int Charset {
      get { return charset_; }
    }

    /// <summary>
    /// No field is required, so this reports true whichever has flags are set.
    /// </summary>
    public override bool IsInitialized  {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before any bytes are written.
      int size = SerializedSize;
      // Fields are written in ascending field-number order and only when flagged. SetType(0)
      // therefore still emits tag 40 followed by a one-byte zero, while a Type that was never set
      // emits nothing.
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasMsgId) {
        output.WriteInt64(2, MsgId);
      }
      if (HasContactId) {
        output.WriteInt64(3, ContactId);
      }
      if (HasAddress) {
        output.WriteString(4, Address);
      }
      if (HasType) {
        output.WriteInt32(5, Type);
      }
      if (HasCharset) {
        output.WriteInt32(6, Charset);
      }
    }

    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // Each term is the tag bytes plus the encoded value. For example, Id = 1 costs 1 tag
          // byte plus 1 varint byte, so 2. Address "ab" costs 1 tag byte, 1 length byte and 2 data
          // bytes, so 4.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasMsgId) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, MsgId);
        }
        if (HasContactId) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, ContactId);
        }
        if (HasAddress) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Address);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, Type);
        }
        if (HasCharset) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, Charset);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Starts from the type's hash and XORs in only the flagged fields. Two messages with the
      // same flags and values therefore hash alike, which keeps this consistent with Equals.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasMsgId) hash ^= msgId_.GetHashCode();
      if (hasContactId) hash ^= contactId_.GetHashCode();
      if (hasAddress) hash ^= address_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasCharset) hash ^= charset_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      MMSAddr other = obj as MMSAddr;
      if (other == null) return false;
      // Has flags must match before values are compared, so Id set to 0 and Id never set are
      // unequal. Address relies on SetAddress never storing null.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasMsgId != other.hasMsgId || (hasMsgId && !msgId_.Equals(other.msgId_))) return false;
      if (hasContactId != other.hasContactId || (hasContactId && !contactId_.Equals(other.contactId_))) return false;
      if (hasAddress != other.hasAddress || (hasAddress && !address_.Equals(other.address_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasCharset != other.hasCharset || (hasCharset && !charset_.Equals(other.charset_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("msg_id", hasMsgId, msgId_, writer);
      PrintField("contact_id", hasContactId, contactId_, writer);
      PrintField("address", hasAddress, address_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("charset", hasCharset, charset_, writer);
    }

    public static MMSAddr ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload makes a new builder, merges the input into it and finishes with
      // BuildParsed. Overloads without a registry parse with no extensions.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MMSAddr ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MMSAddr ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MMSAddr ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MMSAddr ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MMSAddr ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static MMSAddr ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first and then only that many bytes, so several messages can follow
      // one another on the same stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static MMSAddr ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static MMSAddr ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MMSAddr ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() {
      return new Builder();
    }
    public override Builder ToBuilder() {
      return CreateBuilder(this);
    }

    public override Builder CreateBuilderForType() {
      return new Builder();
    }
    public static Builder CreateBuilder(MMSAddr prototype) {
      // Copies only the prototype's flagged fields into a fresh builder, which is how ToBuilder
      // leaves the original message unchanged.
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<MMSAddr, Builder> {

      /// <summary>
      /// The builder owns this instance and writes its private fields directly until BuildPartial
      /// gives it away and sets it to null.
      /// </summary>
      MMSAddr result = new MMSAddr();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {}

      protected override MMSAddr MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        // Replacing the instance rather than resetting flags also makes a builder usable again
        // after BuildPartial has set result to null.
        result = new MMSAddr();
        return this;
      }

      public override Builder Clone() {
        // The copy is made through MergeFrom, so only flagged fields carry over. All values are
        // numbers or strings, so the two builders share no mutable state.
        return new Builder().MergeFrom(result);
      }

      public override MMSAddr DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.MMSAddr.DefaultInstance; }
      }

      public override MMSAddr BuildPartial() {
        // A null result means the message was already handed over. A second build therefore throws
        // instead of returning the same object that an earlier caller now holds.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        MMSAddr returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        // A message of this type takes the field-by-field merge below, and any other message goes
        // to the base class merge.
        if (other is MMSAddr) {
          return MergeFrom((MMSAddr) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(MMSAddr other) {
        // The default instance has no flagged fields, so merging it would change nothing.
        if (other == global::com.norvitec.pmp.models.MMSAddr.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasMsgId) {
          MsgId = other.MsgId;
        }
        if (other.HasContactId) {
          ContactId = other.ContactId;
        }
        if (other.HasAddress) {
          Address = other.Address;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasCharset) {
          Charset = other.Charset;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        // Parses with an empty extension registry.
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Each tag is the field number shifted left by three, combined with the wire type. Field
          // 1 as a varint gives 1 << 3 | 0 = 8, and field 4 as length-delimited gives 4 << 3 | 2 =
          // 34.
          uint tag = input.ReadTag();
          switch (tag) {
            // A tag of 0 marks the end of the input, and the builder returns with whatever fields
            // it has read so far.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message when it is parsed as a group inside an outer
              // message, so control returns to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag))
              {
                return this;
              }
              // Unknown field numbers, and known numbers with an unexpected wire type such as tag
              // 10 for field 1, go to ParseUnknownField and leave the typed fields unchanged.
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            case 8: {
              // When the same field appears more than once, each read overwrites the previous
              // value, so the last occurrence wins.
              Id = input.ReadInt64();
              continue;
            }
            case 16: {
              MsgId = input.ReadInt64();
              continue;
            }
            case 24: {
              ContactId = input.ReadInt64();
              continue;
            }
            // The string is read as a length prefix followed by that many bytes.
            case 34: {
              Address = input.ReadString();
              continue;
            }
            case 40: {
              Type = input.ReadInt32();
              continue;
            }
            case 48: {
              Charset = input.ReadInt32();
              continue;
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
        // The setter raises the flag as well as storing the value, so even a zero becomes part of
        // the written and compared message.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }

      public bool HasMsgId {
        get { return result.HasMsgId; }
      }
      public long MsgId {
        get { return result.MsgId; }
        set { SetMsgId(value); }
      }
      public Builder SetMsgId(long value) {
        result.hasMsgId = true;
        result.msgId_ = value;
        return this;
      }
      public Builder ClearMsgId() {
        result.hasMsgId = false;
        result.msgId_ = 0L;
        return this;
      }

      public bool HasContactId {
        get { return result.HasContactId; }
      }
      public long ContactId {
        get { return result.ContactId; }
        set { SetContactId(value); }
      }
      public Builder SetContactId(long value) {
        result.hasContactId = true;
        result.contactId_ = value;
        return this;
      }
      public Builder ClearContactId() {
        result.hasContactId = false;
        result.contactId_ = 0L;
        return this;
      }

      public bool HasAddress {
        get { return result.HasAddress; }
      }
      public string Address {
        get { return result.Address; }
        set { SetAddress(value); }
      }
      public Builder SetAddress(string value) {
        // Rejecting null keeps address_ non-null, which Equals and GetHashCode depend on when they
        // call methods on it.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAddress = true;
        result.address_ = value;
        return this;
      }
      public Builder ClearAddress() {
        // Clearing lowers the flag and restores the empty-string value, so the field drops out of
        // writing, hashing and equality again.
        result.hasAddress = false;
        result.address_ = "";
        return this;
      }

      public bool HasType {
        get { return result.HasType; }
      }
      public int Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(int value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = 0;
        return this;
      }

      public bool HasCharset {
        get { return result.HasCharset; }
      }
      public int Charset {
        get { return result.Charset; }
        set { SetCharset(value); }
      }
      public Builder SetCharset(int value) {
        result.hasCharset = true;
        result.charset_ = value;
        return this;
      }
      public Builder ClearCharset() {
        result.hasCharset = false;
        result.charset_ = 0;
        return this;
      }
    }
  }

}
