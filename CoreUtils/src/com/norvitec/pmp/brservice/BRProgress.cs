/*
 * Defines the BRProgress message for the Protocol Buffers lite runtime: a status and a service
 * type (both needed for IsInitialized), a repeated list of BRProgressItem entries and an optional
 * current item index. A finished message can't be changed, since its fields are private and only
 * the nested Builder writes them, through setters, through MergeFrom of another message or by
 * parsing the wire format. Each ParseFrom overload creates a fresh Builder, merges the input into
 * it and finishes it with BuildParsed. Each scalar field keeps a has-flag beside its value, and
 * serialization, hashing, equality and printing go by those flags, not by the value.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.brservice {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class BRProgress : pb::GeneratedMessageLite<BRProgress, BRProgress.Builder> {
    public BRProgress() {}
    /// <summary>
    /// Built with BuildPartial, so no required fields are checked. No flags are set, so Status
    /// reads READY and Type reads BACKUP while HasStatus and HasType are false. Builder.MergeFrom
    /// compares against this exact instance and skips it.
    /// </summary>
    private static readonly BRProgress defaultInstance = new Builder().BuildPartial();
    
    public static BRProgress DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override BRProgress DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override BRProgress ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static class Types {
      public enum Status {
        READY = 1,
        RUNNING = 2,
        PAUSED = 3,
        STOPPED = 4,
        FINISHED = 5,
        ERROR = 6,
      }
      
    }
    #endregion
    
    public const int StatusFieldNumber = 1;
    private bool hasStatus;
    /// <summary>
    /// READY is only what Status returns while hasStatus is false; in that state WriteTo leaves
    /// field 1 out entirely.
    /// </summary>
    private global::com.norvitec.pmp.brservice.BRProgress.Types.Status status_ = global::com.norvitec.pmp.brservice.BRProgress.Types.Status.READY;
    public bool HasStatus {
      get { return hasStatus; }
    }
    public global::com.norvitec.pmp.brservice.BRProgress.Types.Status Status {
      get { return status_; }
    }

    public const int TypeFieldNumber = 2;
    private bool hasType;
    private global::com.norvitec.pmp.brservice.BRServiceType type_ = global::com.norvitec.pmp.brservice.BRServiceType.BACKUP;
    public bool HasType {
      get { return hasType; }
    }
    public global::com.norvitec.pmp.brservice.BRServiceType Type {
      get { return type_; }
    }

    public const int ItemFieldNumber = 3;
    /// <summary>
    /// Mutable while a Builder holds this message as its result. BuildPartial calls MakeReadOnly on
    /// it, so the ItemList of a finished message refuses changes.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRProgressItem> item_ = new pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRProgressItem>();
    public scg::IList<global::com.norvitec.pmp.brservice.BRProgressItem> ItemList {
      get { return item_; }
    }
    public int ItemCount {
      get { return item_.Count; } }
    public global::com.norvitec.pmp.brservice.BRProgressItem GetItem(int index) {
      return item_[index];
    }
    
    public const int CurItemIndexFieldNumber = 4;
    private bool hasCurItemIndex;
    private int curItemIndex_;
    public bool HasCurItemIndex {
      get { return hasCurItemIndex; }
    }
    public int CurItemIndex {
      get { return curItemIndex_; }
    }
    
    /// <summary>
    /// Status and Type must both be set, and every item must itself be initialized. CurItemIndex is
    /// optional, and an empty item list passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasStatus) return false;
        if (!hasType) return false;
        foreach (global::com.norvitec.pmp.brservice.BRProgressItem element in ItemList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Fields go out in field-number order and only when set, so a message with only Status and
    /// Type set writes two enum fields. Each item is written length-delimited, with its own
    /// serialized size as the prefix.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasStatus) {
        output.WriteEnum(1, (int) Status);
      }
      if (HasType) {
        output.WriteEnum(2, (int) Type);
      }
      foreach (global::com.norvitec.pmp.brservice.BRProgressItem element in ItemList) {
        output.WriteMessage(3, element);
      }
      if (HasCurItemIndex) {
        output.WriteInt32(4, CurItemIndex);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed". The first read caches the total, and nothing in this class
    /// resets it, so the value holds only because a finished message does not change. Example:
    /// Status RUNNING gives ComputeEnumSize(1, 2) = 1 tag byte + 1 varint byte = 2, while a
    /// negative CurItemIndex costs 1 tag byte + 10 varint bytes = 11.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasStatus) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Status);
        }
        if (hasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Type);
        }
        foreach (global::com.norvitec.pmp.brservice.BRProgressItem element in ItemList) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, element);
        }
        if (hasCurItemIndex) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, CurItemIndex);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Combines set fields with XOR, so item order does not affect the hash, and two items with
    /// equal hashes cancel out. Equal messages still get equal hashes, because Equals needs the
    /// same flags, values and items.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasStatus) hash ^= status_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      foreach(global::com.norvitec.pmp.brservice.BRProgressItem i in item_)
        hash ^= i.GetHashCode();
      if (hasCurItemIndex) hash ^= curItemIndex_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Compares has-flags first, then values only where the flag is set, so two messages that
    /// differ only in an unset field's stored value are equal. Items must match pairwise in the
    /// same order.
    /// </summary>
    public override bool Equals(object obj) {
      BRProgress other = obj as BRProgress;
      if (other == null) return false;
      if (hasStatus != other.hasStatus || (hasStatus && !status_.Equals(other.status_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if(item_.Count != other.item_.Count) return false;
      for(int ix=0; ix < item_.Count; ix++)
        if(!item_[ix].Equals(other.item_[ix])) return false;
      if (hasCurItemIndex != other.hasCurItemIndex || (hasCurItemIndex && !curItemIndex_.Equals(other.curItemIndex_))) return false;
      return true;
    }
    
    /// <summary>
    /// Unset scalar fields are left out of the printed text, because each PrintField call gets the
    /// matching has-flag.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("status", hasStatus, status_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("item", item_, writer);
      PrintField("cur_item_index", hasCurItemIndex, curItemIndex_, writer);
    }
    
    /// <summary>
    /// Every overload runs the same three steps: a new Builder, a merge of the whole input, then
    /// BuildParsed. Input that leaves Status or Type unset does not give an initialized message.
    /// </summary>
    public static BRProgress ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProgress ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProgress ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProgress ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProgress ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProgress ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }    
    /// <summary>
    /// Reads a varint length prefix first and then parses exactly that many bytes. This allows
    /// several messages to follow one another on one stream.
    /// </summary>
    public static BRProgress ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static BRProgress ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static BRProgress ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProgress ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies every set field and all items into a new Builder. The original is untouched, since
    /// changes go to the builder's own result.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BRProgress prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BRProgress, Builder> {
      /// <summary>
      /// The message under construction. BuildPartial sets it to null, which marks the builder as
      /// spent until Clear gives it a fresh instance.
      /// </summary>
      private BRProgress result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new BRProgress();
      }
      
      protected override BRProgress MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Replaces the result instead of resetting fields, so a builder that has already been built
      /// becomes usable again.
      /// </summary>
      public override Builder Clear() {
        result = new BRProgress();
        return this;
      }
      /// <summary>
      /// Copies the current partial state into an independent builder, so later edits to either one
      /// do not affect the other.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override BRProgress DefaultInstanceForType {
        get { return global::com.norvitec.pmp.brservice.BRProgress.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands over the result itself rather than a copy and then drops the builder's reference. A
      /// second call without Clear throws. Required fields are not checked here.
      /// </summary>
      public override BRProgress BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.item_.MakeReadOnly();
        BRProgress returnMe = result;
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// Routes a BRProgress to the typed merge below. Any other message type goes to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is BRProgress) {
          return MergeFrom((BRProgress) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Set scalar fields overwrite this builder's values, unset ones leave them alone, and items
      /// are appended.
      /// </summary>
      public override Builder MergeFrom(BRProgress other) {
        if (other == global::com.norvitec.pmp.brservice.BRProgress.DefaultInstance) return this;
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        // Example: if this builder holds items [a] and other holds [b, c], the result holds [a, b,
        // c].
        if (other.item_.Count != 0) {
          base.AddRange(other.item_, result.item_);
        }
        if (other.HasCurItemIndex) {
          CurItemIndex = other.CurItemIndex;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      /// <summary>
      /// Reads tag after tag until the input ends or an end-group tag closes an enclosing group. A
      /// wire tag is the field number shifted left by three, OR'd with the wire type.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag returns 0 at the end of the input, which ends a top-level parse.
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Fields with an unrecognised number are handed to the base class, so they don't
              // stop the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 8 = field 1 << 3 with wire type 0 (varint).
            case 8: {
              int rawValue = input.ReadEnum();
              // An enum number outside Status is discarded without being stored, so HasStatus
              // stays as it was.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.brservice.BRProgress.Types.Status), rawValue)) break;
              Status = (global::com.norvitec.pmp.brservice.BRProgress.Types.Status) rawValue;
              break;
            }
            // 16 = field 2 << 3 with wire type 0 (varint); unknown BRServiceType numbers are
            // dropped the same way.
            case 16: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.brservice.BRServiceType), rawValue)) break;
              Type = (global::com.norvitec.pmp.brservice.BRServiceType) rawValue;
              break;
            }
            // 26 = field 3 << 3 with wire type 2 (length-delimited). Each occurrence appends one
            // item, so repeated fields keep their wire order.
            case 26: {
              global::com.norvitec.pmp.brservice.BRProgressItem.Builder subBuilder = global::com.norvitec.pmp.brservice.BRProgressItem.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial skips the item's required-field check; the outer IsInitialized checks
              // items instead.
              AddItem(subBuilder.BuildPartial());
              break;
            }
            // 32 = field 4 << 3 with wire type 0 (varint). A later occurrence overwrites an
            // earlier one.
            case 32: {
              CurItemIndex = input.ReadInt32();
              break;
            }
          }
        }
      }
      
      
      public bool HasStatus {
        get { return result.HasStatus; }
      }
      public global::com.norvitec.pmp.brservice.BRProgress.Types.Status Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(global::com.norvitec.pmp.brservice.BRProgress.Types.Status value) {
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      /// <summary>
      /// Puts back the same default the field starts with, so a cleared builder matches a fresh one
      /// for this field.
      /// </summary>
      public Builder ClearStatus() {
        result.hasStatus = false;
        result.status_ = global::com.norvitec.pmp.brservice.BRProgress.Types.Status.READY;
        return this;
      }
      
      public bool HasType {
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.brservice.BRServiceType Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(global::com.norvitec.pmp.brservice.BRServiceType value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::com.norvitec.pmp.brservice.BRServiceType.BACKUP;
        return this;
      }
      
      /// <summary>
      /// The live list of the result. Changes made through it go straight into the message being
      /// built.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.brservice.BRProgressItem> ItemList {
        get { return result.item_; }
      }
      public int ItemCount {
        get { return result.ItemCount; }
      }
      public global::com.norvitec.pmp.brservice.BRProgressItem GetItem(int index) {
        return result.GetItem(index);
      }
      public Builder SetItem(int index, global::com.norvitec.pmp.brservice.BRProgressItem value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.item_[index] = value;
        return this;
      }
      /// <summary>
      /// The item builder is built at the time of the call, and the finished item is stored in
      /// place of the old one.
      /// </summary>
      public Builder SetItem(int index, global::com.norvitec.pmp.brservice.BRProgressItem.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.item_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddItem(global::com.norvitec.pmp.brservice.BRProgressItem value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.item_.Add(value);
        return this;
      }
      public Builder AddItem(global::com.norvitec.pmp.brservice.BRProgressItem.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.item_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends in the enumeration's order after any existing items.
      /// </summary>
      public Builder AddRangeItem(scg::IEnumerable<global::com.norvitec.pmp.brservice.BRProgressItem> values) {
        base.AddRange(values, result.item_);
        return this;
      }
      public Builder ClearItem() {
        result.item_.Clear();
        return this;
      }
      
      public bool HasCurItemIndex {
        get { return result.HasCurItemIndex; }
      }
      public int CurItemIndex {
        get { return result.CurItemIndex; }
        set { SetCurItemIndex(value); }
      }
      public Builder SetCurItemIndex(int value) {
        result.hasCurItemIndex = true;
        result.curItemIndex_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and resets the value to 0, matching a never-set field in Equals,
      /// GetHashCode and output.
      /// </summary>
      public Builder ClearCurItemIndex() {
        result.hasCurItemIndex = false;
        result.curItemIndex_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reads Brservice.Descriptor and discards it. The read makes sure Brservice's type is
    /// initialized once BRProgress's static constructor runs, which happens after defaultInstance
    /// has been built.
    /// </summary>
    static BRProgress() {
      object.ReferenceEquals(global::com.norvitec.pmp.brservice.Brservice.Descriptor, null);
    }
  }
  
  #endregion
  
}
