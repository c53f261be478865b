/*
 * Defines a protocol-buffers lite message that reports how an SMS send went: a required status
 * enum and optional 64-bit message and thread ids, each with a has-flag that records whether it
 * was set. Outside code cannot change a message; values go in only through the nested Builder,
 * whose setters write straight into a private instance that BuildPartial hands over and then
 * drops. Each static ParseFrom overload creates a builder, runs wire bytes through the tag loop,
 * and finishes with BuildParsed. Serialization, equality, hashing and printing all check the
 * has-flags, so unset fields are skipped rather than treated as defaults.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.Collections;

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class SendSMSResponse : pb::GeneratedMessageLite<SendSMSResponse, SendSMSResponse.Builder> {
    public const int StatusFieldNumber = 1;
    public const int SmsIdFieldNumber = 2;
    public const int ThreadIdFieldNumber = 3;
    /// <summary>
    /// This is built with BuildPartial, so it has no fields set and skips the required-field check;
    /// MergeFrom compares against this exact reference to skip merging.
    /// </summary>
    private static readonly SendSMSResponse defaultInstance = new Builder().BuildPartial();
    private bool hasStatus;
    /// <summary>
    /// An unset status still reads as SMS_SUCCESS, but HasStatus stays false, so that value is
    /// neither written nor compared.
    /// </summary>
    private global::com.norvitec.pmp.models.SendSMSResponse.Types.Status status_ = global::com.norvitec.pmp.models.SendSMSResponse.Types.Status.SMS_SUCCESS;
    private bool hasSmsId;
    private long smsId_;
    private bool hasThreadId;
    private long threadId_;
    /// <summary>
    /// -1 means not computed yet, because zero is a real size for a message with no fields set.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public static SendSMSResponse DefaultInstance {
      get { return defaultInstance; }
    }

    public override SendSMSResponse DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override SendSMSResponse ThisMessage {
      get { return this; }
    }

    public bool HasStatus {
      get { return hasStatus; }
    }
    public global::com.norvitec.pmp.models.SendSMSResponse.Types.Status Status {
      get { return status_; }
    }

    public bool HasSmsId {
      get { return hasSmsId; }
    }
    public long SmsId {
      get { return smsId_; }
    }

    public bool HasThreadId {
      get { return hasThreadId; }
    }
    public long ThreadId {
      get { return threadId_; }
    }
    /// <summary>
    /// Only status is required; a message without it fails this check, while either id may be
    /// missing.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasStatus) return false;
        return true;
      }
    }

    /// <summary>
    /// Reading SerializedSize here fills the size cache before any bytes are written. Fields are
    /// written in field-number order, and only those whose has-flag is set.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasStatus) {
        output.WriteEnum(1, (int) Status);
      }
      if (HasSmsId) {
        output.WriteInt64(2, SmsId);
      }
      if (HasThreadId) {
        output.WriteInt64(3, ThreadId);
      }
    }

    /// <summary>
    /// Each set field costs its tag plus its varint value. For example, status SMS_FAILED alone is
    /// 1 tag byte plus 1 value byte, 2 in all; adding SmsId 300 adds 1 tag byte plus 2 varint
    /// bytes, for 5.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasStatus) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Status);
        }
        if (HasSmsId) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, SmsId);
        }
        if (HasThreadId) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, ThreadId);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// XORs the type's hash with the hash of each set field, so two messages that Equals accepts
    /// skip the same fields and get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasStatus) hash ^= Status.GetHashCode();
      if (hasSmsId) hash ^= SmsId.GetHashCode();
      if (hasThreadId) hash ^= ThreadId.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      SendSMSResponse other = obj as SendSMSResponse;
      if (other == null) return false;
      // A field matches when it is unset on both sides, or set on both sides with equal values;
      // stored defaults behind unset flags are ignored.
      if (hasStatus != other.hasStatus || (hasStatus && !Status.Equals(other.Status))) return false;
      if (hasSmsId != other.hasSmsId || (hasSmsId && !SmsId.Equals(other.SmsId))) return false;
      if (hasThreadId != other.hasThreadId || (hasThreadId && !ThreadId.Equals(other.ThreadId))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Uses the wire field names rather than the C# property names.
      PrintField("status", hasStatus, status_, writer);
      PrintField("sms_id", hasSmsId, smsId_, writer);
      PrintField("thread_id", hasThreadId, threadId_, writer);
    }
    #region ParseFrom
    /// <summary>
    /// Every overload starts from a fresh builder, so parsing never merges into an existing
    /// message; extension registries are passed through unchanged.
    /// </summary>
    public static SendSMSResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first, which allows several messages to be read one after
    /// another from a single stream.
    /// </summary>
    public static SendSMSResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static SendSMSResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static SendSMSResponse ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies only the fields set on the prototype; since all values are enums or longs, later
    /// edits to the builder leave the prototype unchanged.
    /// </summary>
    public static Builder CreateBuilder(SendSMSResponse prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public static class Types {
      /// <summary>
      /// Values start at 1; numbers outside this set that arrive on the wire are dropped by the
      /// parse loop.
      /// </summary>
      public enum Status {
        SMS_SUCCESS = 1,
        SMS_FAILED = 2,
      }
      
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<SendSMSResponse, Builder> {
      /// <summary>
      /// The builder writes into this instance until BuildPartial hands it over.
      /// </summary>
      private SendSMSResponse result = new SendSMSResponse();

      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {}

      protected override SendSMSResponse MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Replaces the instance rather than resetting each flag, which also gives the builder a
      /// fresh instance after a build.
      /// </summary>
      public override Builder Clear() {
        result = new SendSMSResponse();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override SendSMSResponse DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.SendSMSResponse.DefaultInstance; }
      }

      /// <summary>
      /// Nulling the field means a second call throws instead of handing out the same instance
      /// twice.
      /// </summary>
      public override SendSMSResponse BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        SendSMSResponse returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Messages of other types are passed to the base class merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SendSMSResponse) {
          return MergeFrom((SendSMSResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(SendSMSResponse other) {
        // Only fields set on other overwrite the builder's values; fields not set there keep what
        // the builder already holds.
        if (other == global::com.norvitec.pmp.models.SendSMSResponse.DefaultInstance) return this;
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasSmsId) {
          SmsId = other.SmsId;
        }
        if (other.HasThreadId) {
          ThreadId = other.ThreadId;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      /// <summary>
      /// Each tag is the field number shifted left by three, OR'd with the wire type, so 8, 16 and
      /// 24 are fields 1, 2 and 3 as varints. For example, the bytes 08 02 give tag 8 and then
      /// value 2, which is SMS_FAILED. Tag 0 marks the end of input, an end-group tag ends a nested
      /// group, and any other tag is consumed by ParseUnknownField. If a field repeats, its last
      /// value wins.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0:
              return this;
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              int rawValue = input.ReadEnum();
              // A number not defined in the enum, such as 5, is skipped, so status and its
              // has-flag keep whatever they held before.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.SendSMSResponse.Types.Status), rawValue)) break;
              Status = (global::com.norvitec.pmp.models.SendSMSResponse.Types.Status) rawValue;
              break;
            }
            case 16: {
              SmsId = input.ReadInt64();
              break;
            }
            case 24: {
              ThreadId = input.ReadInt64();
              break;
            }
          }
        }
      }

      
      public bool HasStatus {
        get { return result.HasStatus; }
      }
      public global::com.norvitec.pmp.models.SendSMSResponse.Types.Status Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(global::com.norvitec.pmp.models.SendSMSResponse.Types.Status value) {
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      /// <summary>
      /// Resets to the same default an unset message holds, so a cleared status and a never-set
      /// status compare and serialize alike.
      /// </summary>
      public Builder ClearStatus() {
        result.hasStatus = false;
        result.status_ = global::com.norvitec.pmp.models.SendSMSResponse.Types.Status.SMS_SUCCESS;
        return this;
      }
      
      public bool HasSmsId {
        get { return result.HasSmsId; }
      }
      public long SmsId {
        get { return result.SmsId; }
        set { SetSmsId(value); }
      }
      public Builder SetSmsId(long value) {
        result.hasSmsId = true;
        result.smsId_ = value;
        return this;
      }
      /// <summary>
      /// Zero is the default for an unset long, matching a freshly created message.
      /// </summary>
      public Builder ClearSmsId() {
        result.hasSmsId = false;
        result.smsId_ = 0L;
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
    }
    /// <summary>
    /// Reading Sms.Descriptor makes that class's static initialization run when this type is first
    /// used; the comparison result is discarded.
    /// </summary>
    static SendSMSResponse() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Sms.Descriptor, null);
    }
  }
  
  #endregion
  
}
