/*
 * Holds a progress record as a protocol buffers lite message: an item type, a status of READY,
 * RUNNING or FINISHED, a total count, a finished count and an optional start id. Code outside this
 * class reads the fields only through getters, and the nested Builder is the only code that
 * changes them, by writing straight into the private fields of its result object. Every ParseFrom
 * entry point creates a fresh builder, merges the wire data into it field by field, and then calls
 * BuildParsed. Serialization writes only fields whose has-flag is set, and the computed size is
 * cached on the first SerializedSize read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.brservice {
  public sealed class BRProgressItem : pb::GeneratedMessageLite<BRProgressItem, BRProgressItem.Builder> {
    /// <summary>
    /// Shared instance with no field set, built once in the static constructor; builders' MergeFrom
    /// returns early when given this exact object.
    /// </summary>
    private static readonly BRProgressItem defaultInstance;

    static BRProgressItem() {
      defaultInstance = new Builder().BuildPartial();
      // The comparison result is discarded; reading the static Descriptor property makes the
      // runtime run Brservice's static initialization before this constructor finishes.
      object.ReferenceEquals(global::com.norvitec.pmp.brservice.Brservice.Descriptor, null);
    }

    public static BRProgressItem DefaultInstance {
      get { return defaultInstance; }
    }
    public override BRProgressItem DefaultInstanceForType {
      get { return defaultInstance; }
    }


    #region Nested types
    public static class Types {
      /// <summary>
      /// Values start at 1, and parsing drops any wire value not defined here, so a 0 or a 4 on the
      /// wire leaves Status unset.
      /// </summary>
      public enum Status {
        READY = 1,
        RUNNING = 2,
        FINISHED = 3,
      }

    }
    #endregion

    protected override BRProgressItem ThisMessage {
      get { return this; }
    }

    public const int TypeFieldNumber = 1;
    private bool hasType;
    /// <summary>
    /// CONTACT is what Type returns while HasType is false; ClearType puts it back.
    /// </summary>
    private global::com.norvitec.pmp.brservice.BRItemType type_ = global::com.norvitec.pmp.brservice.BRItemType.CONTACT;
    public bool HasType {
      get { return hasType; }
    }
    public global::com.norvitec.pmp.brservice.BRItemType Type {
      get { return type_; }
    }

    public const int StatusFieldNumber = 2;
    private bool hasStatus;
    private global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status status_ = global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status.READY;
    public bool HasStatus {
      get { return hasStatus; }
    }
    public global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status Status {
      get { return status_; }
    }

    public const int AllCountFieldNumber = 3;
    private bool hasAllCount;
    private int allCount_;
    public bool HasAllCount {
      get { return hasAllCount; }
    }
    public int AllCount {
      get { return allCount_; }
    }

    public const int FinishedCountFieldNumber = 4;
    private bool hasFinishedCount;
    private int finishedCount_;
    public bool HasFinishedCount {
      get { return hasFinishedCount; }
    }
    public int FinishedCount {
      get { return finishedCount_; }
    }

    /// <summary>
    /// StartId is the one field that IsInitialized does not require.
    /// </summary>
    public const int StartIdFieldNumber = 5;
    private bool hasStartId;
    private long startId_;
    public bool HasStartId {
      get { return hasStartId; }
    }
    public long StartId {
      get { return startId_; }
    }

    /// <summary>
    /// Type, status, all_count and finished_count must all be set; a message with only StartId set
    /// reports false.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasType) return false;
        if (!hasStatus) return false;
        if (!hasAllCount) return false;
        if (!hasFinishedCount) return false;
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Fields are written in field-number order and only when their has-flag is set, so an unset
      // field costs no bytes.
      if (HasType) {
        output.WriteEnum(1, (int) Type);
      }
      if (HasStatus) {
        output.WriteEnum(2, (int) Status);
      }
      if (HasAllCount) {
        output.WriteInt32(3, AllCount);
      }
      if (HasFinishedCount) {
        output.WriteInt32(4, FinishedCount);
      }
      if (HasStartId) {
        output.WriteInt64(5, StartId);
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed, since any real size is zero or more; nothing here
    /// resets the cache, so it assumes the fields no longer change once the size is read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each entry counts the tag plus the value: Type with value 1 adds 2 bytes (tag 8, varint
        // 1), and an AllCount of 300 adds 3 bytes (one tag byte, two varint bytes).
        if (HasType) {
            size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
        }
        if (HasStatus) {
            size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Status);
        }
        if (HasAllCount) {
            size += pb::CodedOutputStream.ComputeInt32Size(3, AllCount);
        }
        if (HasFinishedCount) {
            size += pb::CodedOutputStream.ComputeInt32Size(4, FinishedCount);
        }
        if (HasStartId) {
            size += pb::CodedOutputStream.ComputeInt64Size(5, StartId);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    #region Lite runtime methods

    /// <summary>
    /// Starts from the type's hash and XORs in only set fields, matching Equals, which also ignores
    /// unset fields.
    /// </summary>
    public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasType) hash ^= Type.GetHashCode();
        if (hasStatus) hash ^= Status.GetHashCode();
        if (hasAllCount) hash ^= AllCount.GetHashCode();
        if (hasFinishedCount) hash ^= FinishedCount.GetHashCode();
        if (hasStartId) hash ^= StartId.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Equal only when both messages have the same fields set and every set field matches; the
    /// stored values of unset fields are never compared.
    /// </summary>
    public override bool Equals(object obj) {
      BRProgressItem other = obj as BRProgressItem;
      if (other == null) return false;
      if (hasType != other.hasType || (hasType && !Type.Equals(other.Type))) return false;
      if (hasStatus != other.hasStatus || (hasStatus && !Status.Equals(other.Status))) return false;
      if (hasAllCount != other.hasAllCount || (hasAllCount && !AllCount.Equals(other.AllCount))) return false;
      if (hasFinishedCount != other.hasFinishedCount || (hasFinishedCount && !FinishedCount.Equals(other.FinishedCount))) return false;
      if (hasStartId != other.hasStartId || (hasStartId && !StartId.Equals(other.StartId))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("type", hasType, type_, writer);
      PrintField("status", hasStatus, status_, writer);
      PrintField("all_count", hasAllCount, allCount_, writer);
      PrintField("finished_count", hasFinishedCount, finishedCount_, writer);
      PrintField("start_id", hasStartId, startId_, writer);
    }
    #endregion

    /// <summary>
    /// Each ParseFrom overload takes the same path: a new builder, MergeFrom on the input, then
    /// BuildParsed.
    /// </summary>
    public static BRProgressItem ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited forms first read a varint length prefix and parse only that many bytes, so
    /// several messages can follow one another on one stream.
    /// </summary>
    public static BRProgressItem ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static BRProgressItem ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProgressItem ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder gets its own result object with the set fields copied in, so editing it
    /// leaves this message unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BRProgressItem prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<BRProgressItem, Builder> {
      /// <summary>
      /// The message under construction; it becomes null after BuildPartial, and from then on any
      /// setter or a second BuildPartial fails.
      /// </summary>
      private BRProgressItem result;

      public Builder() {
        result = new BRProgressItem();
      }

      protected override BRProgressItem MessageBeingBuilt {
        get { return result; }
      }

      protected override BRProgressItem.Builder ThisBuilder {
        get { return this; }
      }

      public override Builder Clear() {
        result = new BRProgressItem();
        return this;
      }

      /// <summary>
      /// Copies through MergeFrom into a fresh builder, so the clone and this builder share no
      /// result object.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override global::com.norvitec.pmp.brservice.BRProgressItem DefaultInstanceForType {
        get { return global::com.norvitec.pmp.brservice.BRProgressItem.DefaultInstance; }
      }

      /// <summary>
      /// Returns the result object itself rather than a copy, and drops the builder's reference to
      /// it so that a message already handed out cannot be changed; a second call throws
      /// InvalidOperationException.
      /// </summary>
      public override BRProgressItem BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        global::com.norvitec.pmp.brservice.BRProgressItem returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Other lite message types go to the base class merge instead of the field-by-field copy.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is BRProgressItem) {
          return MergeFrom((BRProgressItem) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(BRProgressItem other) {
        // The reference check skips DefaultInstance, which has no fields set; otherwise only set
        // fields are copied over. For example, a builder with AllCount 10 and FinishedCount 2,
        // merged with a message holding only AllCount 4, ends with AllCount 4 and FinishedCount 2.
        if (other == global::com.norvitec.pmp.brservice.BRProgressItem.DefaultInstance) return this;
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasAllCount) {
          AllCount = other.AllCount;
        }
        if (other.HasFinishedCount) {
          FinishedCount = other.FinishedCount;
        }
        if (other.HasStartId) {
          StartId = other.StartId;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until tag 0 (end of input) or an end-group tag. A tag is the field number
      /// shifted left by 3 plus the wire type, so 8, 16, 24, 32 and 40 are fields 1 to 5 as
      /// varints; any other tag goes to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              int rawValue = input.ReadEnum();
              // An undefined value has already been consumed, so continue simply moves on with the
              // field unchanged; a Status of 7 on the wire is read and dropped.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.brservice.BRItemType), rawValue)) {
                continue;
              }
              Type = (global::com.norvitec.pmp.brservice.BRItemType) rawValue;
              break;
            }
            case 16: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status), rawValue)) {
                continue;
              }
              Status = (global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status) rawValue;
              break;
            }
            case 24: {
              // No range check: negative counts are accepted as read.
              AllCount = input.ReadInt32();
              break;
            }
            case 32: {
              FinishedCount = input.ReadInt32();
              break;
            }
            case 40: {
              StartId = input.ReadInt64();
              break;
            }
          }
        }
      }


      public bool HasType {
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.brservice.BRItemType Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      /// <summary>
      /// An explicit CONTACT still sets the has-flag, so the field is then serialized and counted
      /// by IsInitialized.
      /// </summary>
      public Builder SetType(global::com.norvitec.pmp.brservice.BRItemType value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// Clearing the flag stops the field from being written and makes IsInitialized false again.
      /// </summary>
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::com.norvitec.pmp.brservice.BRItemType.CONTACT;
        return this;
      }

      public bool HasStatus {
        get { return result.HasStatus; }
      }
      public global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status value) {
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      public Builder ClearStatus() {
        result.hasStatus = false;
        result.status_ = global::com.norvitec.pmp.brservice.BRProgressItem.Types.Status.READY;
        return this;
      }

      public bool HasAllCount {
        get { return result.HasAllCount; }
      }
      public int AllCount {
        get { return result.AllCount; }
        set { SetAllCount(value); }
      }
      public Builder SetAllCount(int value) {
        result.hasAllCount = true;
        result.allCount_ = value;
        return this;
      }
      public Builder ClearAllCount() {
        result.hasAllCount = false;
        result.allCount_ = 0;
        return this;
      }

      public bool HasFinishedCount {
        get { return result.HasFinishedCount; }
      }
      public int FinishedCount {
        get { return result.FinishedCount; }
        set { SetFinishedCount(value); }
      }
      /// <summary>
      /// FinishedCount is not checked against AllCount here, so any pair of values is stored.
      /// </summary>
      public Builder SetFinishedCount(int value) {
        result.hasFinishedCount = true;
        result.finishedCount_ = value;
        return this;
      }
      public Builder ClearFinishedCount() {
        result.hasFinishedCount = false;
        result.finishedCount_ = 0;
        return this;
      }

      public bool HasStartId {
        get { return result.HasStartId; }
      }
      public long StartId {
        get { return result.StartId; }
        set { SetStartId(value); }
      }
      /// <summary>
      /// Written as an int64 varint, so a negative StartId takes 10 bytes plus the tag.
      /// </summary>
      public Builder SetStartId(long value) {
        result.hasStartId = true;
        result.startId_ = value;
        return this;
      }
      /// <summary>
      /// Clearing StartId leaves the message initialized, since that field is optional.
      /// </summary>
      public Builder ClearStartId() {
        result.hasStartId = false;
        result.startId_ = 0L;
        return this;
      }
    }
  }

}

#endregion Designer generated code
