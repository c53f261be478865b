/*
 * Holds one relation of a contact as a lite protocol-buffers message with four fields, numbered 1
 * to 4: an int64 id, a name string, a relation kind from the nested Types.Type enum, and a label
 * string. From outside, the message is read-only. All changes go through the nested Builder, which
 * edits a private message and hands that same object over once on BuildPartial. Every ParseFrom
 * overload feeds a fresh Builder's tag loop and then builds. Writing and size computation include
 * only fields whose has-flag is set, and the size is cached after its first computation.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  public sealed class ContactRelation : pb::GeneratedMessageLite<ContactRelation, ContactRelation.Builder> {
    /// <summary>
    /// Built from an empty builder, so every has-flag is false; Builder.MergeFrom compares other
    /// messages against this exact reference to skip merging.
    /// </summary>
    private static readonly ContactRelation defaultInstance = new Builder().BuildPartial();
    
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    
    public const int NameFieldNumber = 2;
    private bool hasName;
    private string name_ = "";
    
    public const int TypeFieldNumber = 3;
    private bool hasType;
    /// <summary>
    /// Type returns this CR_FRIEND (6) value when HasType is false, but nothing is written for it
    /// unless the flag is set.
    /// </summary>
    private global::com.norvitec.pmp.models.ContactRelation.Types.Type type_ = global::com.norvitec.pmp.models.ContactRelation.Types.Type.CR_FRIEND;
    
    public const int LabelFieldNumber = 4;
    private bool hasLabel;
    private string label_ = "";
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet; SerializedSize fills it on the first
    /// call and returns the stored value on later calls.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public static ContactRelation DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override ContactRelation DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override ContactRelation ThisMessage {
      get { return this; }
    }
    
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }
    
    public bool HasType {
      get { return hasType; }
    }
    public global::com.norvitec.pmp.models.ContactRelation.Types.Type Type {
      get { return type_; }
    }
    
    public bool HasLabel {
      get { return hasLabel; }
    }
    public string Label {
      get { return label_; }
    }
    
    /// <summary>
    /// No field is required, so the message reports itself initialized whichever flags are set.
    /// </summary>
    public override bool IsInitialized {
      get { return true; }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before any bytes are written.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasName) {
        output.WriteString(2, Name);
      }
      if (HasType) {
        // The enum goes on the wire as its integer value, so CR_SPOUSE is written as 14.
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // Worked example: an Id of 300 costs 1 tag byte plus 2 varint bytes, giving 3; a
          // negative Id always costs 10 varint bytes plus the tag byte.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Name);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
        }
        if (HasLabel) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Label);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // The hash starts from the runtime type's hash and XORs in only the fields that are set, so
      // unset fields never change it, matching Equals.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      ContactRelation other = obj as ContactRelation;
      if (other == null) return false;
      // Presence is compared before value, so an Id explicitly set to 0 is not equal to an unset
      // Id, even though both read as 0.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
      return true;
    }
    
    /// <summary>
    /// Each field's presence flag is passed along with its value, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("name", hasName, name_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
    }
    #region MessageLite methods
    
    public static ContactRelation ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload creates a new Builder, merges the whole input into it, and then
      // builds, so no builder is shared between calls.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ContactRelation ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ContactRelation ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ContactRelation ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ContactRelation ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ContactRelation ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ContactRelation ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited variants read a length prefix before the message, so several messages can
      // follow one another on one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ContactRelation ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ContactRelation ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ContactRelation ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's set fields into a new builder; this instance stays unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactRelation prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    public sealed class Builder : pb::GeneratedBuilderLite<ContactRelation, Builder> {
      /// <summary>
      /// This is the message under construction; it becomes null after BuildPartial until Clear
      /// assigns a new one.
      /// </summary>
      private ContactRelation result = new ContactRelation();
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {}
      protected override ContactRelation MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // A fresh message replaces the old one instead of resetting flags, which also makes the
        // builder usable again after BuildPartial.
        result = new ContactRelation();
        return this;
      }
      
      public override Builder Clone() {
        // The copy carries only fields whose flags are set in the current result.
        return new Builder().MergeFrom(result);
      }
      
      public override ContactRelation DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactRelation.DefaultInstance; }
      }
      
      /// <summary>
      /// The builder's own object is returned without copying, and result is nulled so later setter
      /// calls cannot change the returned message; a second call throws InvalidOperationException.
      /// </summary>
      public override ContactRelation BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactRelation returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Any other message type is passed to the base implementation.
        if (other is ContactRelation) {
          return MergeFrom((ContactRelation) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(ContactRelation other) {
        // The default-instance shortcut is a reference check; a different empty instance still
        // runs the four checks below and changes nothing.
        if (other == global::com.norvitec.pmp.models.ContactRelation.DefaultInstance) return this;
        // Only fields set in other are copied, and they overwrite the builder's values; fields
        // unset in other keep what the builder already has.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each tag is (field number &lt;&lt; 3) | wire type: 8 is field 1 as a varint, 18 is field 2
      /// length-delimited, 24 is field 3 as a varint, and 34 is field 4 length-delimited. A field
      /// that repeats in the input overwrites the earlier value.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // A tag of 0 means the input is used up, so the builder returns with what it has read.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag stops this message so that an enclosing group reader can
              // continue.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags with unknown field numbers or unexpected wire types are handed, together with
              // the tag, to the inherited ParseUnknownField.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              Name = input.ReadString();
              break;
            }
            case 24: {
              int rawValue = input.ReadEnum();
              // A value not defined in Types.Type, such as 0 or 15, is read and discarded, so Type
              // and HasType keep their previous state.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactRelation.Types.Type), rawValue)) {
                break;
              } else {
                Type = (global::com.norvitec.pmp.models.ContactRelation.Types.Type) rawValue;
              }
              break;
            }
            case 34: {
              Label = input.ReadString();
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
      /// <summary>
      /// The flag is set even for 0, so an explicit 0 is serialized and counted by Equals.
      /// </summary>
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        // Clearing resets both the flag and the value, so the field is neither written nor
        // compared.
        result.id_ = 0L;
        return this;
      }
      
      public bool HasName {
        get { return result.HasName; }
      }
      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      public Builder SetName(string value) {
        // A null name is rejected before result is touched, so a failed call leaves the builder
        // unchanged.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      public Builder ClearName() {
        result.hasName = false;
        result.name_ = "";
        return this;
      }
      
      public bool HasType {
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.models.ContactRelation.Types.Type Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(global::com.norvitec.pmp.models.ContactRelation.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        // Resets to CR_FRIEND, the same default the field initializer uses.
        result.type_ = global::com.norvitec.pmp.models.ContactRelation.Types.Type.CR_FRIEND;
        return this;
      }
      
      public bool HasLabel {
        get { return result.HasLabel; }
      }
      public string Label {
        get { return result.Label; }
        set { SetLabel(value); }
      }
      public Builder SetLabel(string value) {
        // As with SetName, a null label is rejected before any state changes.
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
    }
    static ContactRelation() {
      // Reading Proto.Contact.Descriptor runs that type's static initialization before this
      // message is used; the comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    #region Nested types
    public static class Types {
      /// <summary>
      /// The values start at 1 and have no 0 member, so a parsed 0 is dropped by the IsDefined
      /// check in MergeFrom.
      /// </summary>
      public enum Type {
        CR_ASSISTANT = 1,
        CR_BROTHER = 2,
        CR_CHILD = 3,
        CR_DOMESTIC_PARTNER = 4,
        CR_FATHER = 5,
        CR_FRIEND = 6,
        CR_MANAGER = 7,
        CR_MOTHER = 8,
        CR_PARENT = 9,
        CR_PARTNER = 10,
        CR_REFERRED_BY = 11,
        CR_RELATIVE = 12,
        CR_SISTER = 13,
        CR_SPOUSE = 14,
      }
      
    }
    #endregion
    
  }
  
}
