/*
 * Defines an immutable Protocol Buffers lite message for one contact email address, with six
 * optional fields: a 64-bit id, address, type, label, display name and an integer primary marker.
 * Each field keeps a has-flag beside its value, and that flag decides what is written, sized,
 * hashed, compared and merged. Messages are made through the nested Builder, which fills one
 * private instance and hands it over once. The static ParseFrom overloads create a builder, merge
 * wire data into it and build. Serialization first computes the byte size once and caches it.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// Sealed so the has-flag and value pairs are written only by this file's own Builder, which
  /// reaches the private fields directly.
  /// </summary>
  public sealed class ContactEmail : pb::GeneratedMessageLite<ContactEmail, ContactEmail.Builder> {
    public static class Types {
      /// <summary>
      /// The wire form of these values is their int; the parser drops any number not declared here.
      /// </summary>
      public enum Type {
        CE_CUSTOM = 0,
        CE_HOME = 1,
        CE_WORK = 2,
        CE_OTHER = 3,
        CE_MOBILE = 4,
      }

    }
    #region Fields
    /// <summary>
    /// Shared empty message, built in the static constructor, with every has-flag false.
    /// </summary>
    private static readonly ContactEmail defaultInstance;
    
    #region id
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    #endregion
    #region address
    public const int AddressFieldNumber = 2;
    private bool hasAddress;
    private string address_ = "";
    public bool HasAddress {
      get { return hasAddress; }
    }
    public string Address {
      get { return address_; }
    }
    
    #endregion
    #region type
    public const int TypeFieldNumber = 3;
    private bool hasType;
    /// <summary>
    /// Unset Type reads as CE_HOME, not the zero member CE_CUSTOM, so check HasType before treating
    /// a value as chosen.
    /// </summary>
    private global::com.norvitec.pmp.models.ContactEmail.Types.Type type_ = global::com.norvitec.pmp.models.ContactEmail.Types.Type.CE_HOME;
    public bool HasType {
      get { return hasType; }
    }
    public global::com.norvitec.pmp.models.ContactEmail.Types.Type Type {
      get { return type_; }
    }
    
    #endregion
    #region label
    public const int LabelFieldNumber = 4;
    private bool hasLabel;
    private string label_ = "";
    public bool HasLabel {
      get { return hasLabel; }
    }
    public string Label {
      get { return label_; }
    }
    
    #endregion
    #region display_name
    public const int DisplayNameFieldNumber = 5;
    private bool hasDisplayName;
    private string displayName_ = "";
    public bool HasDisplayName {
      get { return hasDisplayName; }
    }
    public string DisplayName {
      get { return displayName_; }
    }
    
    #endregion
    #region is_primary
    public const int IsPrimaryFieldNumber = 6;
    private bool hasIsPrimary;
    /// <summary>
    /// Kept as an int rather than a bool; the code gives no meaning to values other than zero.
    /// </summary>
    private int isPrimary_;
    public bool HasIsPrimary {
      get { return hasIsPrimary; }
    }
    public int IsPrimary {
      get { return isPrimary_; }
    }
    
    #endregion
    
    #endregion
    
    public static ContactEmail DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override ContactEmail DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override ContactEmail ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// No field is required, so any combination of set and unset fields counts as complete.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here also fills memoizedSerializedSize before any bytes are
      // written.
      int size = SerializedSize;
      // Unset fields are skipped entirely, so a message with no fields set writes zero bytes.
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasAddress) {
        output.WriteString(2, Address);
      }
      if (HasType) {
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
      if (HasDisplayName) {
        output.WriteString(5, DisplayName);
      }
      if (HasIsPrimary) {
        output.WriteInt32(6, IsPrimary);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; a real size is never negative.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The cache is kept once filled; it stays correct because a built message is no longer
        // reachable through its builder.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasAddress) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Address);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
        }
        if (HasLabel) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Label);
        }
        if (HasDisplayName) {
          size += pb::CodedOutputStream.ComputeStringSize(5, DisplayName);
        }
        if (HasIsPrimary) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, IsPrimary);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      // Starts from the runtime type's hash and XORs in only the set fields, so messages that
      // Equals calls equal get the same hash.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasAddress) hash ^= address_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      if (hasDisplayName) hash ^= displayName_.GetHashCode();
      if (hasIsPrimary) hash ^= isPrimary_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      ContactEmail other = obj as ContactEmail;
      if (other == null) return false;
      // Has-flags must match, and values are compared only when set, so an unset field with a
      // leftover value still equals an unset field.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasAddress != other.hasAddress || (hasAddress && !address_.Equals(other.address_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
      if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
      if (hasIsPrimary != other.hasIsPrimary || (hasIsPrimary && !isPrimary_.Equals(other.isPrimary_))) return false;
      return true;
    }
    
    /// <summary>
    /// PrintField receives each has-flag so it can leave unset fields out of the text.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("address", hasAddress, address_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
      PrintField("display_name", hasDisplayName, displayName_, writer);
      PrintField("is_primary", hasIsPrimary, isPrimary_, writer);
    }
    public static ContactEmail ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactEmail ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactEmail ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactEmail ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactEmail ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactEmail ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first, then only that many bytes, so several messages can sit
    /// one after another in one stream.
    /// </summary>
    public static ContactEmail ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ContactEmail ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactEmail ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactEmail ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's set fields into a fresh builder, so changes never touch this instance.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactEmail prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    // Constructors and field initializers
    static ContactEmail() {
      // An empty builder yields the default instance; BuildPartial skips any completeness check.
      defaultInstance = new Builder().BuildPartial();
      // Reading the descriptor runs the static initialization of Proto.Contact; the comparison's
      // result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    public ContactEmail() { }
    
    public sealed class Builder : pb::GeneratedBuilderLite<ContactEmail, Builder> {
      public Builder() {
        result = new ContactEmail();
      }
      
      /// <summary>
      /// Becomes null after BuildPartial; from then on this builder cannot build again.
      /// </summary>
      private ContactEmail result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public override Builder Clear() {
        // Replaces the message instead of resetting it, since an earlier one may already have been
        // handed out.
        result = new ContactEmail();
        return this;
      }
      public override Builder Clone() {
        // A new builder copies only set fields from the current message, so the two builders share
        // no state.
        return new Builder().MergeFrom(result);
      }

      protected override ContactEmail MessageBeingBuilt {
        get { return result; }
      }

      public override ContactEmail DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactEmail.DefaultInstance; }
      }

      public override ContactEmail BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Hands over the same instance without copying and drops the builder's reference, which is
        // what keeps the built message unchanged afterwards.
        ContactEmail returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactEmail) {
          return MergeFrom((ContactEmail) other);
        } else {
          // A message of another type goes to the base class merge.
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ContactEmail other) {
        // Merging the shared default instance changes nothing, so it returns at once.
        if (other == global::com.norvitec.pmp.models.ContactEmail.DefaultInstance) return this;
        // Only fields set in other overwrite this builder's values; fields set here but not in
        // other are kept.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasAddress) {
          Address = other.Address;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        if (other.HasDisplayName) {
          DisplayName = other.DisplayName;
        }
        if (other.HasIsPrimary) {
          IsPrimary = other.IsPrimary;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until input ends or a group ends. Each case tag is field number times 8 plus
      /// wire type: 8 is field 1 as varint, 18 is field 2 length-delimited, 24 is field 3 as
      /// varint. A repeated tag overwrites the earlier value.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // A zero tag means the input is used up.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag stops parsing, which lets this message be read as a group inside
              // an outer message.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags for fields not known here are handed to ParseUnknownField, which skips or
              // keeps them as the base class decides, and the loop goes on.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              Address = input.ReadString();
              break;
            }
            case 24: {
              int rawValue = input.ReadEnum();
              // An undefined number such as 9 is dropped silently: HasType stays as it was and the
              // value is not kept as unknown.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactEmail.Types.Type), rawValue)) break;
              Type = (global::com.norvitec.pmp.models.ContactEmail.Types.Type) rawValue;
              break;
            }
            case 34: {
              Label = input.ReadString();
              break;
            }
            case 42: {
              DisplayName = input.ReadString();
              break;
            }
            case 48: {
              IsPrimary = input.ReadInt32();
              break;
            }
          }
        }
        
      
      }
      
      
      #region id
      public bool HasId {
        get { return result.HasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        // Setters write straight into the message being built and return the builder so calls can
        // be chained.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        // Clearing puts back the same value the field initializer gives, so a cleared field
        // matches a never-set one.
        result.id_ = 0L;
        return this;
      }
      #endregion
      #region address
      public bool HasAddress {
        get { return result.HasAddress; }
      }
      public string Address {
        get { return result.Address; }
        set { SetAddress(value); }
      }
      public Builder SetAddress(string value) {
        // Null is refused, so a set string field always holds a real string, and Equals and
        // GetHashCode can call it without a null check.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAddress = true;
        result.address_ = value;
        return this;
      }
      public Builder ClearAddress() {
        result.hasAddress = false;
        result.address_ = "";
        return this;
      }
      #endregion
      #region type
      public bool HasType {
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.models.ContactEmail.Types.Type Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(global::com.norvitec.pmp.models.ContactEmail.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        // Resets to CE_HOME, the same unset default as the field initializer, not to enum value
        // zero.
        result.type_ = global::com.norvitec.pmp.models.ContactEmail.Types.Type.CE_HOME;
        return this;
      }
      #endregion
      #region label
      public bool HasLabel {
        get { return result.HasLabel; }
      }
      public string Label {
        get { return result.Label; }
        set { SetLabel(value); }
      }
      public Builder SetLabel(string value) {
        // Same null refusal as SetAddress; an empty string is allowed and counts as set.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLabel = true;
        result.label_ = value;
        return this;
      }
      public Builder ClearLabel() {
        result.hasLabel = false;
        result.label_ = "";
        return this;
      }
      #endregion
      #region display_name
      public bool HasDisplayName {
        get { return result.HasDisplayName; }
      }
      public string DisplayName {
        get { return result.DisplayName; }
        set { SetDisplayName(value); }
      }
      public Builder SetDisplayName(string value) {
        // Same null rule as the other string setters, so HasDisplayName true always comes with a
        // non-null value.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDisplayName = true;
        result.displayName_ = value;
        return this;
      }
      public Builder ClearDisplayName() {
        result.hasDisplayName = false;
        result.displayName_ = "";
        return this;
      }
      #endregion
      #region is_primary
      public bool HasIsPrimary {
        get { return result.HasIsPrimary; }
      }
      public int IsPrimary {
        get { return result.IsPrimary; }
        set { SetIsPrimary(value); }
      }
      /// <summary>
      /// Any int is accepted; setting 0 still marks the field as set and writes it to the wire.
      /// </summary>
      public Builder SetIsPrimary(int value) {
        result.hasIsPrimary = true;
        result.isPrimary_ = value;
        return this;
      }
      public Builder ClearIsPrimary() {
        result.hasIsPrimary = false;
        // Resets to zero, the same value as an unset field.
        result.isPrimary_ = 0;
        return this;
      }
      #endregion
    }
    
  }
  
}
