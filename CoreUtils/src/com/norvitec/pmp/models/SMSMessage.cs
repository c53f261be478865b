/*
 * Holds one text message as a protocol-buffer lite message with eleven optional fields and
 * converts it to and from the protocol-buffer wire format. Each field pairs a value with a
 * presence flag, and only present fields are written, sized, hashed, compared and merged. SMS
 * exposes getters only, so values are set through the nested Builder, which writes straight into
 * the private fields of its own SMS and hands that same object out from BuildPartial. Parsing runs
 * ParseFrom, then a fresh Builder, then MergeFrom reading tag by tag, then BuildParsed.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  public sealed class SMS : Google.ProtocolBuffers.GeneratedMessageLite<
      SMS, SMS.Builder> {
    /// <summary>
    /// Shared empty message with every presence flag false, numbers 0 and strings empty; the static
    /// constructor creates it and MergeFrom treats it as a no-op shortcut.
    /// </summary>
    private static readonly SMS defaultInstance;
    public static SMS DefaultInstance {
      get {
        return defaultInstance;
      }
    }

    public override SMS DefaultInstanceForType {
      get {
        return defaultInstance;
      }
    }
    protected override SMS ThisMessage {
      get {
        return this;
      }
    }
    /// <summary>
    /// Each field has a Has flag, a value getter, a field-number constant and a backing field; the
    /// getter returns 0 or "" when the flag is false, so check Has to tell an unset field from a
    /// real zero.
    /// </summary>
    public bool HasId {
      get {
        return hasId;
      }
    }
    private bool hasId;
    public long Id {
      get {
        return id_;
      }
    }
    /// <summary>
    /// Field number 1 combined with varint wire type 0 gives tag 8 (1 &lt;&lt; 3 | 0), which the
    /// builder's parser matches.
    /// </summary>
    public const int IdFieldNumber = 1;
    private long id_;
    public bool HasThreadId {
      get {
        return hasThreadId;
      }
    }
    private bool hasThreadId;
    public long ThreadId {
      get {
        return threadId_;
      }
    }
    public const int ThreadIdFieldNumber = 2;
    private long threadId_;
    public bool HasAddress {
      get {
        return hasAddress;
      }
    }
    private bool hasAddress;
    public string Address {
      get {
        return address_;
      }
    }
    public const int AddressFieldNumber = 3;
    /// <summary>
    /// String fields start empty, not null, and the builder setters reject null, so Equals and
    /// GetHashCode call methods on them without a null check.
    /// </summary>
    private string address_ = "";
    public bool HasDate {
      get {
        return hasDate;
      }
    }
    private bool hasDate;
    public long Date {
      get {
        return date_;
      }
    }
    public const int DateFieldNumber = 4;
    private long date_;
    public bool HasProtocol {
      get {
        return hasProtocol;
      }
    }
    private bool hasProtocol;
    public int Protocol {
      get {
        return protocol_;
      }
    }
    public const int ProtocolFieldNumber = 5;
    private int protocol_;
    public bool HasRead {
      get {
        return hasRead;
      }
    }
    private bool hasRead;
    public int Read {
      get {
        return read_;
      }
    }
    public const int ReadFieldNumber = 6;
    private int read_;
    public bool HasStatus {
      get {
        return hasStatus;
      }
    }
    private bool hasStatus;
    public int Status {
      get {
        return status_;
      }
    }
    public const int StatusFieldNumber = 7;
    private int status_;
    public bool HasType {
      get {
        return hasType;
      }
    }
    private bool hasType;
    public int Type {
      get {
        return type_;
      }
    }
    /// <summary>
    /// Field number 8 gives tag 64 (8 &lt;&lt; 3 | 0) on the wire.
    /// </summary>
    public const int TypeFieldNumber = 8;
    private int type_;
    public bool HasSubject {
      get {
        return hasSubject;
      }
    }
    private bool hasSubject;
    public string Subject {
      get {
        return subject_;
      }
    }
    public const int SubjectFieldNumber = 9;
    private string subject_ = "";
    public bool HasBody {
      get {
        return hasBody;
      }
    }
    private bool hasBody;
    public string Body {
      get {
        return body_;
      }
    }
    public const int BodyFieldNumber = 10;
    private string body_ = "";
    public bool HasServiceCenter {
      get {
        return hasServiceCenter;
      }
    }
    private bool hasServiceCenter;
    public string ServiceCenter {
      get {
        return serviceCenter_;
      }
    }
    public const int ServiceCenterFieldNumber = 11;
    private string serviceCenter_ = "";
    /// <summary>
    /// No field is required, so any mix of set and unset fields counts as a complete message.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes fields in ascending field-number order, each only when its flag is set; a field
    /// explicitly set to 0 or "" is still written, while an unset one is left out.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize computes the total once and stores it in memoizedSerializedSize
      // before writing starts.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasThreadId) {
        output.WriteInt64(2, ThreadId);
      }
      if (HasAddress) {
        output.WriteString(3, Address);
      }
      if (HasDate) {
        output.WriteInt64(4, Date);
      }
      if (HasProtocol) {
        output.WriteInt32(5, Protocol);
      }
      if (HasRead) {
        output.WriteInt32(6, Read);
      }
      if (HasStatus) {
        output.WriteInt32(7, Status);
      }
      if (HasType) {
        output.WriteInt32(8, Type);
      }
      if (HasSubject) {
        output.WriteString(9, Subject);
      }
      if (HasBody) {
        output.WriteString(10, Body);
      }
      if (HasServiceCenter) {
        output.WriteString(11, ServiceCenter);
      }
    }
    
    /// <summary>
    /// -1 means not yet computed; any real size is 0 or more, so an empty message caches 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Every read after the first returns the stored total without summing again.
        if (size != -1) return size;

        size = 0;
        // Each present field adds its tag size plus its encoded value; for example Id = 300 costs
        // 1 byte for tag 8 plus 2 varint bytes, 3 in total.
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasThreadId) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, ThreadId);
        }
        if (HasAddress) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Address);
        }
        if (HasDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(4, Date);
        }
        if (HasProtocol) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, Protocol);
        }
        if (HasRead) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, Read);
        }
        if (HasStatus) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, Status);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeInt32Size(8, Type);
        }
        if (HasSubject) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Subject);
        }
        if (HasBody) {
          size += pb::CodedOutputStream.ComputeStringSize(10, Body);
        }
        if (HasServiceCenter) {
          size += pb::CodedOutputStream.ComputeStringSize(11, ServiceCenter);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in the hash of each present field, so two messages
      // that Equals accepts produce the same hash.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasThreadId) hash ^= threadId_.GetHashCode();
      if (hasAddress) hash ^= address_.GetHashCode();
      if (hasDate) hash ^= date_.GetHashCode();
      if (hasProtocol) hash ^= protocol_.GetHashCode();
      if (hasRead) hash ^= read_.GetHashCode();
      if (hasStatus) hash ^= status_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasSubject) hash ^= subject_.GetHashCode();
      if (hasBody) hash ^= body_.GetHashCode();
      if (hasServiceCenter) hash ^= serviceCenter_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      // Null and objects of any other type fail the as-cast and compare unequal.
      SMS other = obj as SMS;
      if (other == null) return false;
      // Presence must match as well as value: a message with Id set to 0 is not equal to one with
      // Id unset, although both return 0 from Id.
      if (hasId != other.hasId ||
          (hasId && !id_.Equals(other.id_))) return false;
      if (hasThreadId != other.hasThreadId ||
          (hasThreadId && !threadId_.Equals(other.threadId_))) return false;
      if (hasAddress != other.hasAddress ||
          (hasAddress && !address_.Equals(other.address_))) return false;
      if (hasDate != other.hasDate ||
          (hasDate && !date_.Equals(other.date_))) return false;
      if (hasProtocol != other.hasProtocol ||
          (hasProtocol && !protocol_.Equals(other.protocol_))) return false;
      if (hasRead != other.hasRead ||
          (hasRead && !read_.Equals(other.read_))) return false;
      if (hasStatus != other.hasStatus ||
          (hasStatus && !status_.Equals(other.status_))) return false;
      if (hasType != other.hasType ||
          (hasType && !type_.Equals(other.type_))) return false;
      if (hasSubject != other.hasSubject ||
          (hasSubject && !subject_.Equals(other.subject_))) return false;
      if (hasBody != other.hasBody ||
          (hasBody && !body_.Equals(other.body_))) return false;
      if (hasServiceCenter != other.hasServiceCenter ||
          (hasServiceCenter && !serviceCenter_.Equals(other.serviceCenter_))) return false;
      return true;
    }

    /// <summary>
    /// Passes each field to the inherited PrintField under its schema name together with its
    /// presence flag, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("thread_id", hasThreadId, threadId_, writer);
      PrintField("address", hasAddress, address_, writer);
      PrintField("date", hasDate, date_, writer);
      PrintField("protocol", hasProtocol, protocol_, writer);
      PrintField("read", hasRead, read_, writer);
      PrintField("status", hasStatus, status_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("subject", hasSubject, subject_, writer);
      PrintField("body", hasBody, body_, writer);
      PrintField("service_center", hasServiceCenter, serviceCenter_, writer);
    }
    #region MergeFrom various formats
    /// <summary>
    /// All ParseFrom overloads share one path: a new Builder merges the input and BuildParsed turns
    /// that builder's result into the returned message.
    /// </summary>
    public static SMS ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SMS ParseFrom(pb::ByteString data,
        pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SMS ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SMS ParseFrom(byte[] data,
        pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SMS ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SMS ParseFrom(global::System.IO.Stream input,
        pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited variants go through MergeDelimitedFrom, which reads a length-prefixed message
    /// so several messages can follow each other in one stream.
    /// </summary>
    public static SMS ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SMS ParseDelimitedFrom(global::System.IO.Stream input,
        pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SMS ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SMS ParseFrom(pb::CodedInputStream input,
        pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder gets its own SMS with this message's present fields copied in, so editing it
    /// leaves this instance unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SMS prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    /// <summary>
    /// Runs once before SMS is first used; the message taken from an empty builder becomes the
    /// shared default.
    /// </summary>
    static SMS() {
      defaultInstance = new Builder().BuildPartial();
      // Accessing Sms.Descriptor makes that type's static initialization run at this point; the
      // comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Sms.Descriptor, null);
    }
    
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<
        SMS, Builder> {
      /// <summary>
      /// The message under construction; setters write its private fields directly, and it is null
      /// after BuildPartial has handed it out.
      /// </summary>
      private SMS result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new SMS();
      }
      protected override SMS MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Swaps in a fresh empty SMS instead of clearing fields one by one, which also makes the
      /// builder usable again after BuildPartial.
      /// </summary>
      public override Builder Clear() {
        result = new SMS();
        return this;
      }
      /// <summary>
      /// Copies the present fields into a new builder's own SMS, so the clone and this builder
      /// never share result.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      public override SMS DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.SMS.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the very object that has been mutated and drops the builder's reference to it, so
      /// later setter calls cannot change the returned message; a second call throws.
      /// </summary>
      public override SMS BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        SMS returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Sends SMS instances to the typed merge below and any other message type to the base
      /// implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SMS) {
          return MergeFrom((SMS) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SMS other) {
        // Merging the shared default does nothing and is detected by reference; a null argument
        // passes this check and then fails on other.HasId.
        if (other == global::com.norvitec.pmp.models.SMS.DefaultInstance) return this;
        // Only fields present in other overwrite values here: if this builder has Id 1 and Body
        // "a" and other has only Body "b", the result keeps Id 1 and takes Body "b".
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasThreadId) {
          ThreadId = other.ThreadId;
        }
        if (other.HasAddress) {
          Address = other.Address;
        }
        if (other.HasDate) {
          Date = other.Date;
        }
        if (other.HasProtocol) {
          Protocol = other.Protocol;
        }
        if (other.HasRead) {
          Read = other.Read;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasSubject) {
          Subject = other.Subject;
        }
        if (other.HasBody) {
          Body = other.Body;
        }
        if (other.HasServiceCenter) {
          ServiceCenter = other.ServiceCenter;
        }
        return this;
      }
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads one tag after another until the input ends or an end-group tag appears; each tag is
      /// the field number shifted left 3 bits ORed with the wire type.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag gives 0 at the end of the input, so parsing stops with every field read so
            // far kept.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag closes an enclosing group, so the loop returns and leaves it to
              // the caller; any other unmatched tag, including a known field number sent with a
              // different wire type, goes to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Field 1, varint: 1 << 3 | 0 = 8; if the field occurs twice in the input, the setter
            // overwrites and the last value wins.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 16: {
              ThreadId = input.ReadInt64();
              break;
            }
            // Field 3, length-delimited wire type 2: 3 << 3 | 2 = 26; the string bytes are read as
            // UTF-8.
            case 26: {
              Address = input.ReadString();
              break;
            }
            case 32: {
              Date = input.ReadInt64();
              break;
            }
            case 40: {
              Protocol = input.ReadInt32();
              break;
            }
            case 48: {
              Read = input.ReadInt32();
              break;
            }
            case 56: {
              Status = input.ReadInt32();
              break;
            }
            case 64: {
              Type = input.ReadInt32();
              break;
            }
            // Field 9: 9 << 3 | 2 = 74.
            case 74: {
              Subject = input.ReadString();
              break;
            }
            case 82: {
              Body = input.ReadString();
              break;
            }
            // Field 11: 11 << 3 | 2 = 90.
            case 90: {
              ServiceCenter = input.ReadString();
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Builder properties read straight from result; each setter sets flag and value together and
      /// returns this for chaining, and each Clear resets both to the default-instance values.
      /// </summary>
      public bool HasId {
        get { return result.HasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// With HasId false and Id back to 0, the field drops out of WriteTo, SerializedSize, Equals
      /// and GetHashCode.
      /// </summary>
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasThreadId {
        get { return result.HasThreadId; }
      }
      public long ThreadId {
        get { return result.ThreadId; }
        set { SetThreadId(value); }
      }
      public Builder SetThreadId(long value) {
        result.hasThreadId = true;
        result.threadId_ = value;
        return this;
      }
      public Builder ClearThreadId() {
        result.hasThreadId = false;
        result.threadId_ = 0L;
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
        // A null value is rejected before any state changes, so a failed call leaves HasAddress
        // and Address as they were.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAddress = true;
        result.address_ = value;
        return this;
      }
      public Builder ClearAddress() {
        result.hasAddress = false;
        // Resets to the empty string, not null, matching the field's initial value.
        result.address_ = "";
        return this;
      }
      
      public bool HasDate {
        get { return result.HasDate; }
      }
      public long Date {
        get { return result.Date; }
        set { SetDate(value); }
      }
      public Builder SetDate(long value) {
        result.hasDate = true;
        result.date_ = value;
        return this;
      }
      public Builder ClearDate() {
        result.hasDate = false;
        result.date_ = 0L;
        return this;
      }
      
      public bool HasProtocol {
        get { return result.HasProtocol; }
      }
      public int Protocol {
        get { return result.Protocol; }
        set { SetProtocol(value); }
      }
      /// <summary>
      /// Protocol, Read, Status and Type are plain int32 codes and any value is accepted; a
      /// negative one is written as a 10-byte varint.
      /// </summary>
      public Builder SetProtocol(int value) {
        result.hasProtocol = true;
        result.protocol_ = value;
        return this;
      }
      public Builder ClearProtocol() {
        result.hasProtocol = false;
        result.protocol_ = 0;
        return this;
      }
      
      public bool HasRead {
        get { return result.HasRead; }
      }
      public int Read {
        get { return result.Read; }
        set { SetRead(value); }
      }
      public Builder SetRead(int value) {
        result.hasRead = true;
        result.read_ = value;
        return this;
      }
      public Builder ClearRead() {
        result.hasRead = false;
        result.read_ = 0;
        return this;
      }
      
      public bool HasStatus {
        get { return result.HasStatus; }
      }
      public int Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(int value) {
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      public Builder ClearStatus() {
        result.hasStatus = false;
        result.status_ = 0;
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
      
      public bool HasSubject {
        get { return result.HasSubject; }
      }
      public string Subject {
        get { return result.Subject; }
        set { SetSubject(value); }
      }
      public Builder SetSubject(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSubject = true;
        result.subject_ = value;
        return this;
      }
      public Builder ClearSubject() {
        result.hasSubject = false;
        result.subject_ = "";
        return this;
      }
      
      public bool HasBody {
        get { return result.HasBody; }
      }
      public string Body {
        get { return result.Body; }
        set { SetBody(value); }
      }
      public Builder SetBody(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasBody = true;
        result.body_ = value;
        return this;
      }
      public Builder ClearBody() {
        result.hasBody = false;
        result.body_ = "";
        return this;
      }
      
      public bool HasServiceCenter {
        get { return result.HasServiceCenter; }
      }
      public string ServiceCenter {
        get { return result.ServiceCenter; }
        set { SetServiceCenter(value); }
      }
      /// <summary>
      /// Same null guard as the other string setters; an empty string is allowed and counts as
      /// present.
      /// </summary>
      public Builder SetServiceCenter(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasServiceCenter = true;
        result.serviceCenter_ = value;
        return this;
      }
      /// <summary>
      /// After this the message written by WriteTo carries no field 11.
      /// </summary>
      public Builder ClearServiceCenter() {
        result.hasServiceCenter = false;
        result.serviceCenter_ = "";
        return this;
      }
    }
    
  }
  
}
