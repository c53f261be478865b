/*
 * Holds one instant-messaging contact record with six optional fields and converts it to and from
 * the protocol buffer wire format through the Google.ProtocolBuffers lite runtime. A ContactIM is
 * never filled directly. The nested Builder writes straight into the private fields of one message
 * object it owns, and BuildPartial hands that object out and drops the builder's reference to it.
 * Each field carries a has-flag that decides whether the field is serialized, counted in
 * SerializedSize, hashed, compared in Equals and copied by MergeFrom. The static ParseFrom helpers
 * each create a fresh builder, feed it the input and finish it with BuildParsed.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// The class exposes only getters. Every change goes through a Builder, which works on a new
  /// object obtained from ToBuilder or CreateBuilder(prototype).
  /// </summary>
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  public sealed class ContactIM : pb::GeneratedMessageLite<global::com.norvitec.pmp.models.ContactIM, global::com.norvitec.pmp.models.ContactIM.Builder> {
  
    /// <summary>
    /// Reads tags until the input ends or an end-group tag appears, then builds the result. Here
    /// the registry is only passed on to the parsing of unrecognised fields in the Builder's
    /// MergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::com.norvitec.pmp.models.ContactIM.Builder CreateBuilder() { return new global::com.norvitec.pmp.models.ContactIM.Builder(); }
    /// <summary>
    /// Starts a new builder holding a copy of every field this message has set, so edits on the
    /// builder leave this instance unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override global::com.norvitec.pmp.models.ContactIM.Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override global::com.norvitec.pmp.models.ContactIM.Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Merging into an empty builder copies only the fields whose has-flag is set, and unset fields
    /// keep their defaults. If prototype is the shared default instance, MergeFrom returns at once
    /// and the builder stays empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static global::com.norvitec.pmp.models.ContactIM.Builder CreateBuilder(global::com.norvitec.pmp.models.ContactIM prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Reading Proto.Contact.Descriptor makes its declaring class run its static initialization
    /// when this type is first used. The result of the comparison is discarded.
    /// </summary>
    static ContactIM() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    /// <summary>
    /// Builds a ContactIM by changing one private instance. Each setter returns the builder so
    /// calls can be chained, and the instance is released by BuildPartial.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public sealed class Builder : pb::GeneratedBuilderLite<global::com.norvitec.pmp.models.ContactIM, global::com.norvitec.pmp.models.ContactIM.Builder> {
      /// <summary>
      /// The message under construction. It is null after BuildPartial until Clear assigns a fresh
      /// one.
      /// </summary>
      private global::com.norvitec.pmp.models.ContactIM result;
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new global::com.norvitec.pmp.models.ContactIM();
      }
      /// <summary>
      /// Replaces the message rather than resetting its fields, which also makes the builder usable
      /// again after BuildPartial has handed its previous message out.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override global::com.norvitec.pmp.models.ContactIM.Builder Clear() {
        result = new global::com.norvitec.pmp.models.ContactIM();
        return this;
      }
      /// <summary>
      /// The copy gets its own message object, so setters on the clone never touch this builder's
      /// result. Only fields with a set has-flag are carried over.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override global::com.norvitec.pmp.models.ContactIM.Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override global::com.norvitec.pmp.models.ContactIM DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.models.ContactIM.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out the message object itself, not a copy, and nulls the reference so this builder
      /// cannot change it afterwards. A second call without Clear in between throws
      /// InvalidOperationException.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override global::com.norvitec.pmp.models.ContactIM BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        global::com.norvitec.pmp.models.ContactIM returnMe = result;
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// Takes the field-by-field path when other is a ContactIM and leaves any other message type
      /// to the base class's merge.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is global::com.norvitec.pmp.models.ContactIM) {
          return MergeFrom((global::com.norvitec.pmp.models.ContactIM) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies each field that is set in other, overwriting this builder's value, and leaves
      /// fields that are unset in other untouched. For example, merging a message that has only
      /// Label "work" into a builder holding Id 7 and Label "home" gives Id 7 and Label "work".
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(global::com.norvitec.pmp.models.ContactIM other) {
        // The shared default instance has no field set, so returning early gives the same result
        // as running the checks below.
        if (other == global::com.norvitec.pmp.models.ContactIM.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasData) {
          Data = other.Data;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        if (other.HasProtocol) {
          Protocol = other.Protocol;
        }
        if (other.HasCustomProtocol) {
          CustomProtocol = other.CustomProtocol;
        }
        return this;
      }
      
      /// <summary>
      /// Parses with an empty extension registry, so unknown tags still go through
      /// ParseUnknownField with nothing registered.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each tag is the field number shifted left by three bits and ORed with the wire type. So 8
      /// is field 1 as a varint, 18 is field 2 length-delimited, 24 is field 3 varint, 34 is field
      /// 4 length-delimited, 40 is field 5 varint and 50 is field 6 length-delimited. A field seen
      /// twice keeps its last value, because every case overwrites through the setter.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // ReadTag gives 0 when the input is exhausted, and the case below turns that into a
          // normal return.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            // An end-group tag ends this message when it was nested as a group. Any other tag not
            // listed here is passed to ParseUnknownField instead of failing the parse.
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // The bytes 08 2A decode as tag 8 followed by the varint 42, so Id becomes 42 and
            // HasId becomes true.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            // ReadString reads a varint length and then that many bytes as UTF-8 text. For
            // example, 12 03 followed by three bytes sets Data from those three bytes.
            case 18: {
              Data = input.ReadString();
              break;
            }
            // Enum values arrive as plain ints. A number with no matching Type member is read and
            // discarded, leaving Type and HasType as they were.
            case 24: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactIM.Types.Type), rawValue)) {
                break;
              }
              Type = (global::com.norvitec.pmp.models.ContactIM.Types.Type)rawValue;
              break;
            }
            case 34: {
              Label = input.ReadString();
              break;
            }
            // Uses the same filtering as Type. The value -1 passes the check because
            // CI_PROTOCOL_CUSTOM is declared with that value.
            case 40: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactIM.Types.Protocol), rawValue)) {
                break;
              }
              Protocol = (global::com.norvitec.pmp.models.ContactIM.Types.Protocol)rawValue;
              break;
            }
            // Stored independently of Protocol. Nothing here requires Protocol to be
            // CI_PROTOCOL_CUSTOM when this field is set.
            case 50: {
              CustomProtocol = input.ReadString();
              break;
            }
          }
        }
      }
      
      public bool HasId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasId; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Writes straight into the message with no range check, so any long, including 0, counts as
      /// set once this runs.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Restores 0 and a false has-flag. An Id explicitly set to 0 differs from a cleared one in
      /// Equals and in serialization.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasData {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasData; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public string Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      /// <summary>
      /// Null is rejected before any state changes, so a failed call leaves the builder as it was.
      /// An empty string is accepted and marks Data as set.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetData(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearData() {
        result.hasData = false;
        result.data_ = "";
        return this;
      }
      
      public bool HasType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasType; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactIM.Types.Type Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetType(global::com.norvitec.pmp.models.ContactIM.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// Resets to CI_HOME, the same default the field initializer uses, and not to CI_TYPE_CUSTOM,
      /// even though that member has the value 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::com.norvitec.pmp.models.ContactIM.Types.Type.CI_HOME;
        return this;
      }
      
      public bool HasLabel {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasLabel; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public string Label {
        get { return result.Label; }
        set { SetLabel(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetLabel(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLabel = true;
        result.label_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearLabel() {
        result.hasLabel = false;
        result.label_ = "";
        return this;
      }
      
      public bool HasProtocol {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasProtocol; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactIM.Types.Protocol Protocol {
        get { return result.Protocol; }
        set { SetProtocol(value); }
      }
      /// <summary>
      /// Unlike parsing, this setter does not check Enum.IsDefined. A cast number with no matching
      /// member is stored and later written as that number.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetProtocol(global::com.norvitec.pmp.models.ContactIM.Types.Protocol value) {
        result.hasProtocol = true;
        result.protocol_ = value;
        return this;
      }
      /// <summary>
      /// Resets to CI_AIM, whose value 0 matches the protobuf default for an enum. The field
      /// initializer on protocol_ uses the same member.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearProtocol() {
        result.hasProtocol = false;
        result.protocol_ = global::com.norvitec.pmp.models.ContactIM.Types.Protocol.CI_AIM;
        return this;
      }
      
      public bool HasCustomProtocol {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasCustomProtocol; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public string CustomProtocol {
        get { return result.CustomProtocol; }
        set { SetCustomProtocol(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetCustomProtocol(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCustomProtocol = true;
        result.customProtocol_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearCustomProtocol() {
        result.hasCustomProtocol = false;
        result.customProtocol_ = "";
        return this;
      }
      
      /// <summary>
      /// Lets the base builder return this concrete builder type from its shared helpers.
      /// </summary>
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }
      
      /// <summary>
      /// Gives the base builder the in-progress message, which is null once BuildPartial has run.
      /// </summary>
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      protected override global::com.norvitec.pmp.models.ContactIM MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result; }
      }
    }
    
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static class Types {
      /// <summary>
      /// Members are written to the wire as their numbers, so renumbering one changes what already
      /// serialized data means. CI_PROTOCOL_CUSTOM is -1, which an int32 varint stores
      /// sign-extended to ten bytes.
      /// </summary>
      public enum Protocol {
        CI_PROTOCOL_CUSTOM = -1,
        CI_AIM = 0,
        CI_MSN = 1,
        CI_YAHOO = 2,
        CI_SKYPE = 3,
        CI_QQ = 4,
        CI_GOOGLE_TALK = 5,
        CI_ICQ = 6,
        CI_JABBER = 7,
        CI_NETMEETING = 8,
      }
      /// <summary>
      /// CI_TYPE_CUSTOM holds 0, yet the default for an unset Type is CI_HOME. A freshly built
      /// message therefore reports CI_HOME with HasType false.
      /// </summary>
      public enum Type {
        CI_TYPE_CUSTOM = 0,
        CI_HOME = 1,
        CI_WORK = 2,
        CI_OTHER = 3,
      }
    }
    
    /// <summary>
    /// These numbers match the first arguments of the Write and Compute calls and the tags decoded
    /// in Builder.MergeFrom. Changing one breaks compatibility with already serialized data.
    /// </summary>
    public const int IdFieldNumber = 1;
    public const int DataFieldNumber = 2;
    public const int TypeFieldNumber = 3;
    public const int LabelFieldNumber = 4;
    public const int ProtocolFieldNumber = 5;
    public const int CustomProtocolFieldNumber = 6;
    /// <summary>
    /// Built from an empty builder, so every has-flag is false. It is what DefaultInstanceForType
    /// returns and what MergeFrom skips.
    /// </summary>
    private static readonly ContactIM defaultInstance = new Builder().BuildPartial();
    /// <summary>
    /// Each field pairs a has-flag with its value. The flag, not the value, decides presence, so 0
    /// can be stored as a present Id.
    /// </summary>
    private bool hasId;
    private long id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public static ContactIM DefaultInstance {
      get { return defaultInstance; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override ContactIM DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    protected override ContactIM ThisMessage {
      get { return this; }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasId; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public long Id {
      get { return id_; }
    }
    
    private bool hasData;
    private string data_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasData {
      get { return hasData; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public string Data {
      get { return data_; }
    }
    
    private bool hasType;
    private global::com.norvitec.pmp.models.ContactIM.Types.Type type_ = global::com.norvitec.pmp.models.ContactIM.Types.Type.CI_HOME;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasType {
      get { return hasType; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public global::com.norvitec.pmp.models.ContactIM.Types.Type Type {
      get { return type_; }
    }
    
    private bool hasLabel;
    private string label_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasLabel {
      get { return hasLabel; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public string Label {
      get { return label_; }
    }
    
    private bool hasProtocol;
    private global::com.norvitec.pmp.models.ContactIM.Types.Protocol protocol_ = global::com.norvitec.pmp.models.ContactIM.Types.Protocol.CI_AIM;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasProtocol {
      get { return hasProtocol; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public global::com.norvitec.pmp.models.ContactIM.Types.Protocol Protocol {
      get { return protocol_; }
    }
    
    private bool hasCustomProtocol;
    private string customProtocol_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public bool HasCustomProtocol {
      get { return hasCustomProtocol; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public string CustomProtocol {
      get { return customProtocol_; }
    }
    
    /// <summary>
    /// No field is required, so every instance counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes fields in field-number order, and only those whose has-flag is set. A message with
    /// nothing set writes no bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before any bytes are written.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasData) {
        output.WriteString(2, Data);
      }
      if (HasType) {
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
      if (HasProtocol) {
        output.WriteEnum(5, (int) Protocol);
      }
      if (HasCustomProtocol) {
        output.WriteString(6, CustomProtocol);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed, since every real size is zero or more. Nothing in
    /// this class resets the cache, so it relies on the message not changing after BuildPartial.
    /// </summary>
    private int memoizedSerializedSize = -1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // For example, a message with only Id 42 set needs one tag byte plus one varint byte. The
        // first call stores 2, and later calls return it at once.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasData) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Data);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
        }
        if (HasLabel) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Label);
        }
        if (HasProtocol) {
          size += pb::CodedOutputStream.ComputeEnumSize(5, (int) Protocol);
        }
        if (HasCustomProtocol) {
          size += pb::CodedOutputStream.ComputeStringSize(6, CustomProtocol);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present field, so unset fields add nothing.
    /// Equal messages give equal hashes because Equals also compares only present fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasData) hash ^= data_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      if (hasProtocol) hash ^= protocol_.GetHashCode();
      if (hasCustomProtocol) hash ^= customProtocol_.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.0.0")]
    public override bool Equals(object obj) {
      ContactIM other = obj as ContactIM;
      if (other == null) return false;
      // Presence must match before values are compared. A message with Id explicitly 0 is unequal
      // to one without Id, even though both getters return 0.
      if (hasId != other.hasId ||
          (hasId && !id_.Equals(other.id_))) return false;
      if (hasData != other.hasData ||
          (hasData && !data_.Equals(other.data_))) return false;
      if (hasType != other.hasType ||
          (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel ||
          (hasLabel && !label_.Equals(other.label_))) return false;
      if (hasProtocol != other.hasProtocol ||
          (hasProtocol && !protocol_.Equals(other.protocol_))) return false;
      if (hasCustomProtocol != other.hasCustomProtocol ||
          (hasCustomProtocol && !customProtocol_.Equals(other.customProtocol_))) return false;
      return true;
    }
    
    /// <summary>
    /// Passes each field's snake_case wire name and has-flag, together with its value, to the base
    /// PrintField.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("data", hasData, data_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
      PrintField("protocol", hasProtocol, protocol_, writer);
      PrintField("custom_protocol", hasCustomProtocol, customProtocol_, writer);
    }
    #region MessageLite methods
    /// <summary>
    /// Each ParseFrom overload starts a new builder, merges the input into it and ends with
    /// BuildParsed, so every call returns a new message object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then only that many bytes, so several messages can
    /// follow one another in one stream.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static ContactIM ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    #endregion
  }
  
}
