/*
 * Defines a protocol-buffers lite message that holds one repeated int32 field, number 1, together
 * with its builder. Values are added on a Builder, either directly, by merging another message, or
 * by parsing input through the static ParseFrom methods. BuildPartial then freezes the list and
 * hands the message out, after which the builder holds nothing. The frozen message writes each
 * value as its own tag-and-varint pair and caches its byte size the first time it is asked.
 * Equality compares the values in order.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed class Longs : pb::GeneratedMessageLite<Longs, Longs.Builder> {
    /// <summary>
    /// Shared empty message, built from a fresh builder so its list is already read-only.
    /// Builder.MergeFrom compares against it by reference to skip empty merges.
    /// </summary>
    private static readonly Longs defaultInstance = new Builder().BuildPartial();

    public static Longs DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    public override Longs DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    protected override Longs ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Field number 1 with the varint wire type gives the tag value 8 that Builder.MergeFrom
    /// matches.
    /// </summary>
    public const int ValFieldNumber = 1;
    /// <summary>
    /// Mutable only while a Builder owns it. BuildPartial makes it read-only, and that is what lets
    /// SerializedSize cache its result.
    /// </summary>
    private pbc::PopsicleList<int> val_ = new pbc::PopsicleList<int>();
    /// <summary>
    /// Returns a read-only wrapper, so callers can change values only through a Builder.
    /// </summary>
    public scg::IList<int> ValList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return pbc::Lists.AsReadOnly(val_); }
    }
    public int ValCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return val_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int GetVal(int index) {
      return val_[index];
    }
    
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (val_.Count > 0) {
        // Each value is written with its own tag byte, which matches the one byte per element that
        // SerializedSize counts.
        foreach (int element in val_) {
          output.WriteInt32(1, element);
        }
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed. A real size is never negative, and an empty list
    /// caches 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          // Sums the varint length of each value. For example, values 1 and 300 take 1 and 2
          // bytes, and two tag bytes bring the total to 5. Negative values are sign-extended and
          // take 10 bytes each.
          foreach (int element in ValList) {
            dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
          }
          size += dataSize;
          // Adds one tag byte per element, since tag 8 fits in a single varint byte.
          size += 1 * val_.Count;
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XOR mixing ignores order and cancels duplicate pairs, so [5, 5] hashes like an empty list.
      // It still agrees with Equals, because equal lists always give equal hashes.
      int hash = GetType().GetHashCode();
      foreach(int i in val_) hash ^= i.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      Longs other = obj as Longs;
      if (other == null) return false;
      // Order matters here: [1, 2] and [2, 1] are unequal even though their hashes match.
      if(val_.Count != other.val_.Count) return false;
      for (int ix=0; ix < val_.Count; ix++)
        if(!val_[ix].Equals(other.val_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("val", val_, writer);
    }
    
    #region Static Methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload takes the same path: a fresh Builder merges the input, then
      // BuildParsed turns it into a frozen message.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseDelimitedFrom(global::System.IO.Stream input) {
      // Delimited variants read a length prefix before the message, so several messages can follow
      // one another in one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Longs ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(Longs prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    static Longs() {
      // Reading Base.Descriptor makes that class's static initialization run before this type is
      // used. The comparison result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Builder : pb::GeneratedBuilderLite<Longs, Builder> {
      /// <summary>
      /// The message under construction. It is null after BuildPartial until Clear assigns a new
      /// one.
      /// </summary>
      private Longs result;
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new Longs();
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      protected override Longs MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Assigns a new instance rather than clearing the list, so a builder that has already
        // built becomes usable again.
        result = new Longs();
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        // Copies the current values into a new builder, so later changes to either one do not
        // affect the other.
        return new Builder().MergeFrom(result);
      }
      
      public override Longs DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.models.Longs.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Longs BuildPartial() {
        // A second build would hand out the same instance the caller already owns, so it is
        // refused.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing before handing out keeps the message immutable and keeps its cached size valid.
        result.val_.MakeReadOnly();
        Longs returnMe = result;
        result = null;
        return returnMe;
      }
      
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Longs) {
          return MergeFrom((Longs) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(Longs other) {
        // A reference check against the shared empty instance skips a merge that would add
        // nothing.
        if (other == global::com.norvitec.pmp.models.Longs.DefaultInstance) return this;
        if (other.val_.Count != 0) {
          // Appends rather than replaces: merging [3] into a builder holding [1, 2] yields [1, 2,
          // 3].
          base.AddRange(other.val_, result.val_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // ReadTag returns 0 at the end of input, which ends parsing normally.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag means this message was embedded as a group and its end has been
              // reached.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognized fields go to the base parser instead of failing the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // Tag 8 is field 1 with the varint wire type. Each occurrence adds one value, so
              // repeated entries build up in stream order.
              AddVal(input.ReadInt32());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Unlike the message's ValList, this is the live list, so changes made through it alter the
      /// message being built.
      /// </summary>
      public pbc::IPopsicleList<int> ValList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.val_; }
      }
      public int ValCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.ValCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int GetVal(int index) {
        return result.GetVal(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetVal(int index, int value) {
        // Replaces a value at an existing position only; it does not grow the list.
        result.val_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddVal(int value) {
        result.val_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeVal(scg::IEnumerable<int> values) {
        // Appends all values after any that are already present.
        base.AddRange(values, result.val_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearVal() {
        result.val_.Clear();
        return this;
      }
    }
  }
  
}

#endregion Designer generated code
