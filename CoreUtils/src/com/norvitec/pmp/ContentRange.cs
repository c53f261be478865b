/*
 * Carries three required 64-bit values (range start, range end and total), each paired with a
 * presence flag, and converts them to and from the Protocol Buffers wire format. Values are set
 * only through the nested Builder, which fills one private message object in place and hands that
 * same object over on BuildPartial. Parsing always runs through a fresh Builder that reads tagged
 * varints until the input ends, then BuildParsed checks that all three fields arrived. The
 * presence flags drive writing, size, equality, hashing and printing alike, so a field explicitly
 * set to zero is not the same as one never set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ContentRange : pb::GeneratedMessageLite<ContentRange, ContentRange.Builder> {
    /// <summary>
    /// Built with no fields set, so its IsInitialized is false; it serves as the shared empty
    /// message that Builder.MergeFrom recognises by reference.
    /// </summary>
    private static readonly ContentRange defaultInstance = new Builder().BuildPartial();
    
    public const int RangeStartFieldNumber = 1;
    private bool hasRangeStart;
    private long rangeStart_;
    
    public const int RangeEndFieldNumber = 2;
    private bool hasRangeEnd;
    private long rangeEnd_;
    
    public const int TotalFieldNumber = 3;
    private bool hasTotal;
    private long total_;
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange DefaultInstance {
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override ContentRange DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override ContentRange ThisMessage {
      get { return this; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    static ContentRange() {
      // The comparison result is discarded; reading the descriptor only forces the ProtocolV1 type
      // to initialise before this type is first used.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool HasRangeStart {
      get { return hasRangeStart; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long RangeStart {
      get { return rangeStart_; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool HasRangeEnd {
      get { return hasRangeEnd; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long RangeEnd {
      get { return rangeEnd_; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool HasTotal {
      get { return hasTotal; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public long Total {
      get { return total_; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool IsInitialized {
      get {
        // All three fields are required, so a message missing any one of them reports false.
        if (!hasRangeStart) return false;
        if (!hasRangeEnd) return false;
        if (!hasTotal) return false;
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Only present fields are written, in field-number order, so an unset field costs no bytes
      // on the wire.
      if (HasRangeStart) {
        output.WriteInt64(1, RangeStart);
      }
      if (HasRangeEnd) {
        output.WriteInt64(2, RangeEnd);
      }
      if (HasTotal) {
        output.WriteInt64(3, Total);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed", since a real size is never negative; a message with no fields
    /// caches 0 like any other size.
    /// </summary>
    private int memoizedSerializedSize = -1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The cached value is reused without recomputing, which stays correct only while the
        // message no longer changes after its builder has handed it over.
        if (size != -1) return size;
        
        size = 0;
        if (HasRangeStart) {
          // Each field costs one tag byte plus a varint, e.g. start 0, end 99 and total 100 take 2
          // + 2 + 2 = 6 bytes, while a negative value takes 10 varint bytes, 11 with its tag.
          size += pb::CodedOutputStream.ComputeInt64Size(1, RangeStart);
        }
        if (HasRangeEnd) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, RangeEnd);
        }
        if (HasTotal) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, Total);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in only the set fields, matching what Equals
      // compares, so equal messages hash alike; note that start 5 and end 5 cancel each other out.
      int hash = GetType().GetHashCode();
      if (hasRangeStart) hash ^= rangeStart_.GetHashCode();
      if (hasRangeEnd) hash ^= rangeEnd_.GetHashCode();
      if (hasTotal) hash ^= total_.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      ContentRange other = obj as ContentRange;
      if (other == null) return false;
      // Presence must match before values are compared, so start set to 0 and start unset are
      // unequal even though both store 0.
      if (hasRangeStart != other.hasRangeStart || (hasRangeStart && !rangeStart_.Equals(other.rangeStart_))) return false;
      if (hasRangeEnd != other.hasRangeEnd || (hasRangeEnd && !rangeEnd_.Equals(other.rangeEnd_))) return false;
      if (hasTotal != other.hasTotal || (hasTotal && !total_.Equals(other.total_))) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Prints under the schema's snake_case field names, handing each presence flag along with
      // the value.
      PrintField("range_start", hasRangeStart, rangeStart_, writer);
      PrintField("range_end", hasRangeEnd, rangeEnd_, writer);
      PrintField("total", hasTotal, total_, writer);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(pb::ByteString data) {
      // Every parse overload follows the same path: a new builder merges the input, then
      // BuildParsed returns it after checking IsInitialized.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static ContentRange ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(ContentRange prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public sealed class Builder : pb::GeneratedBuilderLite<ContentRange, Builder> {
      /// <summary>
      /// The builder edits this object directly; it becomes the built message itself rather than a
      /// copy.
      /// </summary>
      private ContentRange result = new ContentRange();
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {}
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      protected override ContentRange MessageBeingBuilt {
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        // Replacing the object also makes a builder usable again after BuildPartial has emptied
        // it.
        result = new ContentRange();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        // The copy goes through MergeFrom, so it carries over only fields whose presence flag is
        // set.
        return new Builder().MergeFrom(result);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override ContentRange DefaultInstanceForType {
        get { return global::com.norvitec.pmp.ContentRange.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override ContentRange BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Handing the object over and dropping the builder's reference keeps later setter calls
        // from altering a message already returned; a builder therefore builds once per Clear.
        ContentRange returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // A ContentRange goes to the typed field-by-field merge below; any other message type
        // falls back to the base implementation.
        if (other is ContentRange) {
          return MergeFrom((ContentRange) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(ContentRange other) {
        // Reference check against the shared empty message, which has nothing to copy anyway.
        if (other == global::com.norvitec.pmp.ContentRange.DefaultInstance) return this;
        if (other.HasRangeStart) {
          // Only fields present in other overwrite this builder's values; e.g. merging a message
          // with only total 50 into one holding start 0 and end 9 keeps the start and end and sets
          // total to 50.
          RangeStart = other.RangeStart;
        }
        if (other.HasRangeEnd) {
          RangeEnd = other.RangeEnd;
        }
        if (other.HasTotal) {
          Total = other.Total;
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        // Parses with an empty extension registry.
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // A tag of 0 signals the end of the input and finishes the merge.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag returns control to an enclosing parser that is reading this
              // message as a group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognised fields are handed to the base class rather than failing the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 8 is field 1 shifted left three bits with wire type 0 (varint); 16 and 24 are
            // fields 2 and 3. A field repeated in the input overwrites its earlier value.
            case 8: {
              RangeStart = input.ReadInt64();
              break;
            }
            case 16: {
              RangeEnd = input.ReadInt64();
              break;
            }
            case 24: {
              Total = input.ReadInt64();
              break;
            }
          }
        }
      }
      
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public bool HasRangeStart {
        get { return result.HasRangeStart; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public long RangeStart {
        get { return result.RangeStart; }
        // Setting any value, zero included, marks the field present, so it is written and counts
        // toward IsInitialized.
        set { SetRangeStart(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetRangeStart(long value) {
        result.hasRangeStart = true;
        result.rangeStart_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearRangeStart() {
        // Resets both the flag and the value to 0, so a cleared field is absent from the output
        // and ignored by Equals and GetHashCode.
        result.hasRangeStart = false;
        result.rangeStart_ = 0L;
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public bool HasRangeEnd {
        get { return result.HasRangeEnd; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public long RangeEnd {
        get { return result.RangeEnd; }
        set { SetRangeEnd(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetRangeEnd(long value) {
        result.hasRangeEnd = true;
        result.rangeEnd_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearRangeEnd() {
        result.hasRangeEnd = false;
        result.rangeEnd_ = 0L;
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public bool HasTotal {
        get { return result.HasTotal; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public long Total {
        get { return result.Total; }
        set { SetTotal(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetTotal(long value) {
        // Like the other setters, it returns the builder so calls can be chained before
        // BuildPartial.
        result.hasTotal = true;
        result.total_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearTotal() {
        result.hasTotal = false;
        result.total_ = 0L;
        return this;
      }
    }
  }
  
}

#endregion Designer generated code
