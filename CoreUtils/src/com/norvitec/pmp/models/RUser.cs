/*
 * Defines two immutable message types, one holding a list of floats and one a list of booleans,
 * each stored as repeated field 1 and read and written in the Protocol Buffers wire format. Each
 * message is filled through its nested Builder, which owns one mutable instance until BuildPartial
 * freezes its list and hands it out. Parsing and merging append to that instance. Serialization
 * writes one tagged value per element. Each type's static constructor creates one empty default
 * instance, which merges skip by reference.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  public sealed class Floats : Google.ProtocolBuffers.GeneratedMessageLite<Floats, Floats.Builder> {
    public const int ValFieldNumber = 1;
    /// <summary>
    /// Empty, read-only instance created once by the static constructor; MergeFrom compares against
    /// it by reference to skip work.
    /// </summary>
    private static readonly Floats defaultInstance;
    private Google.ProtocolBuffers.Collections.PopsicleList<float> val_;
    /// <summary>
    /// Cached wire size, where -1 means not yet computed; set to -1 by the constructor and filled
    /// in on the first SerializedSize read.
    /// </summary>
    private int memoizedSerializedSize;
    
    public static Floats DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override Floats DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override Floats ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Wraps the list in a read-only view, so callers of a built message cannot add or replace
    /// values through it.
    /// </summary>
    public global::System.Collections.Generic.IList<float> ValList {
      get { return Google.ProtocolBuffers.Collections.Lists.AsReadOnly(val_); }
    }
    public int ValCount {
      get { return val_.Count; }
    }
    public float GetVal(int index) {
      return val_[index];
    }
    
    /// <summary>
    /// Always true because the message has no required fields, so an empty list is valid.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes each value as its own tag plus 4-byte float (unpacked), in list order; an empty list
    /// writes nothing at all.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (val_.Count > 0) {
        foreach (float element in val_) {
          output.WriteFloat(1, (float) element);
        }
      }
    }
    
    /// <summary>
    /// Each value costs one tag byte for field 1 plus 4 fixed bytes, e.g. 3 values give 3*4 + 3*1 =
    /// 15 bytes; the result is cached, since a built message's list no longer changes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        int dataSize = 0;
        dataSize = 4 * val_.Count;
        size += dataSize;
        size += 1 * val_.Count;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR of the element hashes seeded with the type's hash, so it ignores order; Equals checks
    /// order, and equal lists still give equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (float i in val_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Compares element by element with float.Equals, so NaN matches NaN and 0.0 matches -0.0,
    /// unlike the == operator for NaN.
    /// </summary>
    public override bool Equals(object obj) {
      Floats other = obj as Floats;
      if (other == null) return false;
      if (val_.Count != other.val_.Count) {
        return false;
      }
      for (int ix=0; ix < val_.Count; ix++) {
        if (!val_[ix].Equals(other.val_[ix])) {
          return false;
        }
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("val", val_, writer);
    }
    
    /// <summary>
    /// Each ParseFrom overload starts a fresh builder, merges the whole input into it and builds,
    /// so the returned message holds only the parsed values.
    /// </summary>
    public static Floats ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Floats ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Floats ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Floats ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Floats ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Floats ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first and then only that many bytes, so several messages can follow
    /// one another on the same stream.
    /// </summary>
    public static Floats ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Floats ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Floats ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Floats ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Returns a builder preloaded with a copy of this message's values, leaving this instance
    /// unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Floats prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// The default instance is an empty build; the following line only reads Base.Descriptor so
    /// that Base's static initialization runs before this type is used.
    /// </summary>
    static Floats() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }

    /// <summary>
    /// Starts with an empty mutable list and marks the size cache as not computed.
    /// </summary>
    public Floats() {
      val_ = new Google.ProtocolBuffers.Collections.PopsicleList<float>();
      memoizedSerializedSize = -1;
    }
    
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<Floats, Builder> {
      /// <summary>
      /// The message being filled; set to null by BuildPartial, after which the other builder
      /// members except Clear will fail.
      /// </summary>
      private Floats result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new Floats();
      }
      
      protected override Floats MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Swaps in a new instance instead of clearing the list, which also makes the builder usable
      /// again after a build.
      /// </summary>
      public override Builder Clear() {
        result = new Floats();
        return this;
      }

      /// <summary>
      /// Copies the current values into an independent builder, so edits to either builder do not
      /// affect the other.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Floats DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Floats.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the list and gives away the instance itself without copying; a second call throws
      /// because result is now null.
      /// </summary>
      public override Floats BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.val_.MakeReadOnly();
        Floats returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Routes messages of the same type to the typed merge; other message types go to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Floats) {
          return MergeFrom((Floats) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Appends the other message's values after the current ones rather than replacing them, e.g.
      /// [1] merged with [2,3] gives [1,2,3].
      /// </summary>
      public override Builder MergeFrom(Floats other) {
        if (other == global::com.norvitec.pmp.models.Floats.DefaultInstance) return this;
        if (other.val_.Count != 0) {
          base.AddRange(other.val_, result.val_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until 0 (end of input) or an end-group tag; each value is appended, so parsing
      /// into a non-empty builder extends its list.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            break;
          }
          
          switch(tag) {
            default: {
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 13 is field 1 with wire type 5 (fixed 32-bit); a packed list arrives as tag 10,
            // is not matched here and goes to ParseUnknownField.
            case 13: {
              AddVal(input.ReadFloat());
              break;
            }
          }
        }
        
        
        return this;
      }
      
      /// <summary>
      /// Exposes the live mutable list, so edits through it change the message being built; it is
      /// frozen once BuildPartial runs.
      /// </summary>
      public pbc::IPopsicleList<float> ValList {
        get { return result.val_; }
      }
      public int ValCount {
        get { return result.ValCount; }
      }
      public float GetVal(int index) {
        return result.GetVal(index);
      }
      /// <summary>
      /// Replaces a value in place; the index must already exist in the list.
      /// </summary>
      public Builder SetVal(int index, float value) {
        result.val_[index] = value;
        return this;
      }
      public Builder AddVal(float value) {
        result.val_.Add(value);
        return this;
      }
      public Builder AddRangeVal(scg::IEnumerable<float> values) {
        base.AddRange(values, result.val_);
        return this;
      }
      public Builder ClearVal() {
        result.val_.Clear();
        return this;
      }
    }
  }
  
  /// <summary>
  /// Same structure as Floats, with bool values: the read-only default instance is built once and
  /// compared by reference in MergeFrom.
  /// </summary>
  public sealed class Booleans : Google.ProtocolBuffers.GeneratedMessageLite<Booleans, Booleans.Builder> {
    public const int ValFieldNumber = 1;
    private static readonly Booleans defaultInstance;
    private Google.ProtocolBuffers.Collections.PopsicleList<bool> val_;
    private int memoizedSerializedSize;
    
    public static Booleans DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override Booleans DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override Booleans ThisMessage {
      get { return this; }
    }
    
    public global::System.Collections.Generic.IList<bool> ValList {
      get { return Google.ProtocolBuffers.Collections.Lists.AsReadOnly(val_); }
    }
    public int ValCount {
      get { return val_.Count; }
    }
    public bool GetVal(int index) {
      return val_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes one tag plus one varint byte per value, unpacked; an empty list produces no output.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (val_.Count > 0) {
        foreach (bool element in val_) {
          output.WriteBool(1, (bool) element);
        }
      }
    }
    
    /// <summary>
    /// Each bool takes one tag byte plus one value byte, e.g. 4 values give 4*1 + 4*1 = 8 bytes;
    /// cached after the first read.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        int dataSize = 0;
        dataSize = 1 * val_.Count;
        size += dataSize;
        size += 1 * val_.Count;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Order-independent XOR seeded with the type hash; it stays consistent with the
    /// order-sensitive Equals below.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (bool i in val_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Lists are equal only if they have the same length and match value by value in the same
    /// order.
    /// </summary>
    public override bool Equals(object obj) {
      Booleans other = obj as Booleans;
      if (other == null) return false;
      if (val_.Count != other.val_.Count) {
        return false;
      }
      for (int ix=0; ix < val_.Count; ix++) {
        if (!val_[ix].Equals(other.val_[ix])) {
          return false;
        }
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("val", val_, writer);
    }
    
    public static Booleans ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Booleans ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Booleans ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Booleans ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Booleans ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Booleans ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Booleans ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Booleans ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Booleans ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Booleans ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Booleans prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builds the empty default instance, then reads Base.Descriptor only so that Base's static
    /// initialization runs.
    /// </summary>
    static Booleans() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }

    public Booleans() {
      val_ = new Google.ProtocolBuffers.Collections.PopsicleList<bool>();
      memoizedSerializedSize = -1;
    }
    
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<Booleans, Builder> {
      private Booleans result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new Booleans();
      }
      
      protected override Booleans MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new Booleans();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Booleans DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Booleans.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the list and hands out the instance itself; afterwards result is null and a
      /// repeated call throws.
      /// </summary>
      public override Booleans BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.val_.MakeReadOnly();
        Booleans returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Booleans) {
          return MergeFrom((Booleans) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Skips the shared default instance and otherwise appends the other message's values after
      /// the existing ones.
      /// </summary>
      public override Builder MergeFrom(Booleans other) {
        if (other == global::com.norvitec.pmp.models.Booleans.DefaultInstance) return this;
        if (other.val_.Count != 0) {
          base.AddRange(other.val_, result.val_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Loops until tag 0 or an end-group tag, appending every bool read and passing any other tag
      /// to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          if (pb::WireFormat.IsEndGroupTag(tag)) {
            break;
          }
          
          switch(tag) {
            default: {
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 8 is field 1 with wire type 0 (varint); a packed list under tag 10 is not
            // matched and is treated as unknown.
            case 8: {
              AddVal(input.ReadBool());
              break;
            }
          }
        }
        
        
        return this;
      }
      
      /// <summary>
      /// Live, still-mutable list of the instance being built; writes through it change what
      /// BuildPartial will return.
      /// </summary>
      public pbc::IPopsicleList<bool> ValList {
        get { return result.val_; }
      }
      public int ValCount {
        get { return result.ValCount; }
      }
      public bool GetVal(int index) {
        return result.GetVal(index);
      }
      public Builder SetVal(int index, bool value) {
        result.val_[index] = value;
        return this;
      }
      public Builder AddVal(bool value) {
        result.val_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends all the given values in their order after the existing ones.
      /// </summary>
      public Builder AddRangeVal(scg::IEnumerable<bool> values) {
        base.AddRange(values, result.val_);
        return this;
      }
      /// <summary>
      /// Empties the list but keeps the same instance, unlike Clear, which replaces it.
      /// </summary>
      public Builder ClearVal() {
        result.val_.Clear();
        return this;
      }
    }
  }
}
