/*
 * Defines a Protocol Buffers lite message for one website entry of a contact, with four optional
 * fields: an int64 id, a URL string, a type enum and a label string. The message exposes only
 * getters, and the nested Builder owns a mutable instance whose fields and presence flags it sets
 * directly. BuildPartial hands that instance over and nulls the builder's reference, so a builder
 * yields one message. Parsing runs through Builder.MergeFrom, which reads tags from a
 * CodedInputStream. Serialization writes only fields whose presence flag is set, and
 * SerializedSize is computed once and cached on the instance.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ContactWebsite : pb::GeneratedMessageLite<ContactWebsite, ContactWebsite.Builder> {
    /// <summary>
    /// Built from an empty Builder, so every presence flag is false and every field holds its
    /// default; Builder.MergeFrom treats this exact reference as having nothing to merge.
    /// </summary>
    private static readonly ContactWebsite defaultInstance = new Builder().BuildPartial();
    /// <summary>
    /// Presence is tracked apart from the value: an Id of 0 with hasId false is not written, while
    /// hasId true with 0 is written.
    /// </summary>
    private bool hasId;
    private long id_;
    public const int IdFieldNumber = 1;
    public bool HasId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return hasId; }
    }
    public long Id {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return id_; }
    }
    
    private bool hasURL;
    /// <summary>
    /// Starts as "" and the Builder setter rejects null, so GetHashCode and Equals can call methods
    /// on it without a null check.
    /// </summary>
    private string uRL_ = "";
    public const int URLFieldNumber = 2;
    public bool HasURL {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return hasURL; }
    }
    public string URL {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return uRL_; }
    }
    
    private bool hasType;
    /// <summary>
    /// The enum has no zero member, so the field must name a default explicitly; Type returns
    /// CW_HOMEPAGE whenever HasType is false.
    /// </summary>
    private global::com.norvitec.pmp.models.ContactWebsite.Types.Type type_ = global::com.norvitec.pmp.models.ContactWebsite.Types.Type.CW_HOMEPAGE;
    public const int TypeFieldNumber = 3;
    public bool HasType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return hasType; }
    }
    public global::com.norvitec.pmp.models.ContactWebsite.Types.Type Type {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return type_; }
    }
    
    private bool hasLabel;
    private string label_ = "";
    public const int LabelFieldNumber = 4;
    public bool HasLabel {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return hasLabel; }
    }
    public string Label {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return label_; }
    }
    
    public static ContactWebsite DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    public override ContactWebsite DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    protected override ContactWebsite ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return this; }
    }
    
    /// <summary>
    /// No field is required, so any instance, even an empty one, counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        return true;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Fields go out in field-number order, each only when its flag is set; the numbers here must
      // match the FieldNumber constants and the parser's tag cases.
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasURL) {
        output.WriteString(2, URL);
      }
      if (HasType) {
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
    }
    
    /// <summary>
    /// -1 means not yet computed; a real size is never negative, so an empty message's size of 0 is
    /// cached like any other.
    /// </summary>
    private int memoizedSerializedSize = -1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The cached value stays valid only because the instance cannot be changed through its own
        // public members once built.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // Each Compute call counts the tag plus the value; for example, only Id = 1 set gives 1
          // tag byte plus 1 varint byte, so the size is 2.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasURL) {
          size += pb::CodedOutputStream.ComputeStringSize(2, URL);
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
    
    #region Object methods
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts from the runtime type's hash and XORs in only present fields, so it agrees with
      // Equals, which also ignores the values of absent fields.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasURL) hash ^= uRL_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      ContactWebsite other = obj as ContactWebsite;
      if ((object) other == null) return false;
      // Presence flags must match first; values are compared only when present, so two messages
      // with a field absent are equal whatever that field holds.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasURL != other.hasURL || (hasURL && !uRL_.Equals(other.uRL_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Writes the four fields under their proto names in field-number order, passing each
      // presence flag along with the value.
      PrintField("id", hasId, id_, writer);
      PrintField("URL", hasURL, uRL_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload starts a fresh builder, merges the input into it and builds; they
      // differ only in the input source and whether an extension registry is supplied.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form reads a length prefix before the message, so several messages can
      // follow one another in one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContactWebsite ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() {return new Builder();}
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(ContactWebsite prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    static ContactWebsite() {
      // Reading the Proto.Contact descriptor runs that class's static initialization before this
      // type is used; the comparison result itself is discarded.
      object.ReferenceEquals(com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbering starts at 1, so default(Type) is not a defined member; that is why the field
      /// initializer and ClearType name CW_HOMEPAGE.
      /// </summary>
      public enum Type {
        CW_HOMEPAGE = 1,
        CW_BLOG = 2,
        CW_PROFILE = 3,
        CW_HOME = 4,
        CW_WORK = 5,
        CW_FTP = 6,
        CW_OTHER = 7,
      }
      
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<ContactWebsite, Builder> {
      /// <summary>
      /// The instance being filled in; it belongs to this builder until BuildPartial returns it,
      /// after which the field is null.
      /// </summary>
      private ContactWebsite result;
      
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return this; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {
        result = new ContactWebsite();
      }
      
      protected override ContactWebsite MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        // Replaces the instance instead of resetting its fields, so a message already returned by
        // BuildPartial keeps its values.
        result = new ContactWebsite();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        // The copy gets its own instance through MergeFrom, so only present fields carry over and
        // later edits to either builder stay separate.
        return new Builder().MergeFrom(result);
      }
      
      public override ContactWebsite DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return global::com.norvitec.pmp.models.ContactWebsite.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override ContactWebsite BuildPartial() {
        // A null result means the instance was already handed out; throwing here keeps a second
        // build from returning, and then changing, the same message.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactWebsite returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactWebsite) {
          return MergeFrom((ContactWebsite) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(ContactWebsite other) {
        // The default instance has no field set, so merging it would change nothing; the reference
        // check skips the four tests.
        if (other == global::com.norvitec.pmp.models.ContactWebsite.DefaultInstance) return this;
        // Only fields present in other overwrite this builder's values; for example, a builder
        // with URL "a" and Label "x" merged with other holding only URL "b" ends with URL "b" and
        // Label "x".
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasURL) {
          URL = other.URL;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tags until 0, which marks the end of input, or an end-group tag, which closes an
        // enclosing group.
        while (true) {
          uint tag = input.ReadTag();
          // A tag is the field number shifted left by 3 OR the wire type: 8 is field 1 as varint,
          // 18 is field 2 length-delimited, 24 is field 3 as varint, 34 is field 4
          // length-delimited.
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // The end-group tag is left for the enclosing parser, so this builder returns
              // without reading further.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unknown field numbers land here, and so do known numbers sent with another wire
              // type, since their tag matches no case.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // A field repeated in the input is simply overwritten, so the last occurrence wins.
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              URL = input.ReadString();
              break;
            }
            case 24: {
              int rawValue = input.ReadEnum();
              // An undefined enum number is dropped: Type and HasType keep their previous values;
              // for example, a raw 9 leaves the field untouched.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactWebsite.Types.Type), rawValue)) {
                break;
              }
              Type = (global::com.norvitec.pmp.models.ContactWebsite.Types.Type) rawValue;
              break;
            }
            case 34: {
              Label = input.ReadString();
              break;
            }
          }
        }
      }
      
      
      #region Properties
      public bool HasId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasId; }
      }
      public long Id {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.Id; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetId(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetId(long value) {
        // Writes straight into the instance being built; the flag is set even when the value
        // equals the default.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearId() {
        result.hasId = false;
        // Clearing resets the value as well as the flag, so Id reads 0 again instead of the old
        // value.
        result.id_ = 0L;
        return this;
      }
      
      public bool HasURL {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasURL; }
      }
      public string URL {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.URL; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetURL(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetURL(string value) {
        // Rejecting null keeps uRL_ non-null, which Equals, GetHashCode and the size computation
        // depend on.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasURL = true;
        result.uRL_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearURL() {
        result.hasURL = false;
        // Restores the same "" default the field initializer gives.
        result.uRL_ = "";
        return this;
      }
      
      public bool HasType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.models.ContactWebsite.Types.Type Type {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.Type; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetType(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetType(global::com.norvitec.pmp.models.ContactWebsite.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearType() {
        result.hasType = false;
        // Restores the same CW_HOMEPAGE default as the field initializer, so a cleared Type reads
        // the same as one never set.
        result.type_ = global::com.norvitec.pmp.models.ContactWebsite.Types.Type.CW_HOMEPAGE;
        return this;
      }
      
      public bool HasLabel {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasLabel; }
      }
      public string Label {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.Label; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetLabel(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetLabel(string value) {
        // Same null check as SetURL, keeping label_ non-null.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLabel = true;
        result.label_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearLabel() {
        result.hasLabel = false;
        // Clearing puts back the "" default along with the false flag.
        result.label_ = "";
        return this;
      }
      #endregion
      
    }
  }
  
  #endregion
  
}
