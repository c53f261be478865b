/*
 * An immutable protocol-buffer message with four optional fields (a 64-bit id, a start-date
 * string, an event-type enum and a label string), each paired with a presence flag, and a Builder
 * that fills one instance and then hands it over. Data comes in through the static ParseFrom
 * overloads, which create a Builder, merge wire bytes into it tag by tag and return the built
 * message. WriteTo and SerializedSize walk the same four fields in field-number order and emit
 * only those whose flag is set. Builder setters write straight into the message under
 * construction, and once BuildPartial hands it out the builder throws on another build until Clear
 * is called.
 */
namespace com.norvitec.pmp.models {
  public sealed class ContactEvent : Google.ProtocolBuffers.GeneratedMessageLite<ContactEvent, ContactEvent.Builder> {
    /// <summary>
    /// Wire tags are the field number shifted left three bits plus the wire type, so these numbers
    /// give the tags 8, 18, 24 and 34 matched in the Builder's parse loop.
    /// </summary>
    public const int IdFieldNumber = 1;
    public const int StartDateFieldNumber = 2;
    public const int TypeFieldNumber = 3;
    public const int LabelFieldNumber = 4;
    /// <summary>
    /// A single shared empty instance, built once in the static constructor; Builder.MergeFrom
    /// compares against it by reference to skip merging it.
    /// </summary>
    private static readonly ContactEvent defaultInstance;
    /// <summary>
    /// Each flag separates an unset field from one explicitly set to its default, so an Id set to 0
    /// is still written, hashed and compared.
    /// </summary>
    private bool hasId;
    private long id_;
    private bool hasStartDate;
    private string startDate_;
    private bool hasType;
    private ContactEvent.Types.Type type_;
    private bool hasLabel;
    private string label_;
    /// <summary>
    /// Starts at -1 to mean not yet computed; once stored it is never reset, so it relies on no
    /// field changing after the first read.
    /// </summary>
    private int memoizedSerializedSize;
    public static ContactEvent DefaultInstance {
      get {
        return defaultInstance;
      }
    }
    public override ContactEvent DefaultInstanceForType {
      get {
        return defaultInstance;
      }
    }
    protected override ContactEvent ThisMessage {
      get {
        return this;
      }
    }
    public bool HasId {
      get {
        return hasId;
      }
    }
    public long Id {
      get {
        return id_;
      }
    }
    public bool HasStartDate {
      get {
        return hasStartDate;
      }
    }
    public string StartDate {
      get {
        return startDate_;
      }
    }
    public bool HasType {
      get {
        return hasType;
      }
    }
    public global::com.norvitec.pmp.models.ContactEvent.Types.Type Type {
      get {
        return type_;
      }
    }
    public bool HasLabel {
      get {
        return hasLabel;
      }
    }
    public string Label {
      get {
        return label_;
      }
    }
    /// <summary>
    /// Returns true whatever flags are set, since none of the four fields has to be present.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      int size = this.SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasStartDate) {
        output.WriteString(2, StartDate);
      }
      if (HasType) {
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
    }
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Any value other than the -1 sentinel is a cached result from an earlier call.
        if (size != -1) return size;
        
      size = 0;
      if (HasId) {
        // Example: Id 5 costs one tag byte plus one varint byte, 2 in all, while a negative Id
        // takes a ten-byte varint, 11 in all.
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt64Size(1, Id);
      }
      if (HasStartDate) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, StartDate);
      }
      if (HasType) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeEnumSize(3, (int) Type);
      }
      if (HasLabel) {
        size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(4, Label);
      }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in only the set fields, matching Equals, which
      // ignores the values of unset fields.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasStartDate) hash ^= startDate_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      ContactEvent other = obj as ContactEvent;
      if (other == null) return false;
      // Both presence flags must agree, and values are compared only when the field is set on both
      // sides.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasStartDate != other.hasStartDate || (hasStartDate && !startDate_.Equals(other.startDate_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("start_date", hasStartDate, startDate_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
    }
    public static ContactEvent ParseFrom(Google.ProtocolBuffers.ByteString data) {
      // Each ParseFrom overload follows the same path: a fresh builder, a merge of the input, then
      // BuildParsed to return the message.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactEvent ParseFrom(Google.ProtocolBuffers.ByteString data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactEvent ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactEvent ParseFrom(byte[] data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactEvent ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactEvent ParseFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactEvent ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited forms read a length prefix before the message body, so several messages can
      // follow one another on one stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ContactEvent ParseDelimitedFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactEvent ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactEvent ParseFrom(Google.ProtocolBuffers.CodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactEvent prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    static ContactEvent() {
      defaultInstance = new Builder().BuildPartial();
      // Reads the Contact descriptor only for the side effect of running that class's static
      // initialization; the comparison result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    public ContactEvent() {
      startDate_ = "";
      // These are the values getters return for unset fields; the type default is CE_BIRTHDAY (3),
      // not the lowest enum value.
      type_ = global::com.norvitec.pmp.models.ContactEvent.Types.Type.CE_BIRTHDAY;
      label_ = "";
      memoizedSerializedSize = -1;
    }
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<ContactEvent, Builder> {
      private ContactEvent result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new ContactEvent();
      }
      protected override ContactEvent MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new ContactEvent();
        return this;
      }
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override ContactEvent DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactEvent.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands over the object and drops the builder's reference, so the builder can no longer
      /// change a message that is already in use; a second call throws.
      /// </summary>
      public override ContactEvent BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactEvent returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
        if (other is ContactEvent) {
          return MergeFrom((ContactEvent) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(ContactEvent other) {
        // Merging the shared default instance is a no-op; for any other message only its set
        // fields overwrite the builder's, and unset ones leave existing values in place.
        if (other == global::com.norvitec.pmp.models.ContactEvent.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasStartDate) {
          StartDate = other.StartDate;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        return this;
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.CodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
        while (true) {
          // Reads tags until tag 0 (end of input) or an end-group tag; when a field appears more
          // than once, the later value overwrites the earlier.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any other tag goes here, including a known field number with an unexpected wire
              // type, such as tag 10 for field 1.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              StartDate = input.ReadString();
              break;
            }
            case 24: {
              int rawValue = input.ReadEnum();
              // An undefined number such as 7 is read and dropped, leaving Type and HasType as
              // they were.
              if (global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactEvent.Types.Type), rawValue)) {
                Type = (global::com.norvitec.pmp.models.ContactEvent.Types.Type) rawValue;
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
        get { return result.hasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        // The flag is set along with the value so that even 0 counts as present when written.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        // Resetting to the constructor's default makes a cleared field indistinguishable from one
        // never set.
        result.id_ = 0L;
        return this;
      }
      
      public bool HasStartDate {
        get { return result.hasStartDate; }
      }
      public string StartDate {
        get { return result.StartDate; }
        set { SetStartDate(value); }
      }
      public Builder SetStartDate(string value) {
        // A null argument throws before either field changes, so a failed call leaves the builder
        // as it was.
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        result.hasStartDate = true;
        result.startDate_ = value;
        return this;
      }
      public Builder ClearStartDate() {
        result.hasStartDate = false;
        result.startDate_ = "";
        return this;
      }
      
      public bool HasType {
        get { return result.hasType; }
      }
      public global::com.norvitec.pmp.models.ContactEvent.Types.Type Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(global::com.norvitec.pmp.models.ContactEvent.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        // Resets to the same CE_BIRTHDAY default the constructor uses, keeping Equals consistent
        // between cleared and fresh messages.
        result.type_ = global::com.norvitec.pmp.models.ContactEvent.Types.Type.CE_BIRTHDAY;
        return this;
      }
      
      public bool HasLabel {
        get { return result.hasLabel; }
      }
      public string Label {
        get { return result.Label; }
        set { SetLabel(value); }
      }
      public Builder SetLabel(string value) {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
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
    #region Nested types
    public static class Types {
      /// <summary>
      /// Numbering starts at 1; no member has 0, so the default must be named explicitly in the
      /// constructor and in ClearType.
      /// </summary>
      public enum Type {
        CE_ANNIVERSARY = 1,
        CE_OTHER = 2,
        CE_BIRTHDAY = 3,
      }
      
    }
    #endregion
    
  }
  
}
