/*
 * Holds a protocol buffer lite message with one repeated double field and converts it to and from
 * the wire format. Values are collected in a Builder. BuildPartial freezes the list and hands over
 * the message, so SerializedSize can be computed once and cached. Each ParseFrom overload creates
 * a Builder, merges the input into it and builds the result. Equality compares the values in
 * order, while the hash ignores their order.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {

  #region Messages

  public sealed class Doubles : pb::GeneratedMessageLite<Doubles, Doubles.Builder> {
    public Doubles() { }

    /// <summary>
    /// Built from an empty builder, so the shared default has an empty, read-only list;
    /// Builder.MergeFrom compares against it by reference to skip work.
    /// </summary>
    private static readonly Doubles defaultInstance = new Builder().BuildPartial();

    public static Doubles DefaultInstance {
      get { return defaultInstance; }
    }

    public override Doubles DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Doubles ThisMessage {
      get { return this; }
    }

    public const int ValFieldNumber = 1;
    private pbc::PopsicleList<double> val_ = new pbc::PopsicleList<double>();
    public scg::IList<double> ValList {
      get { return pbc::Lists.AsReadOnly(val_); }
    }
    public int ValCount {
      get { return val_.Count; }
    }
    public double GetVal(int index) {
      return val_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (val_.Count > 0) {
        foreach (double element in val_) {
          output.WriteDouble(1, element);
        }
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed. The cache is never reset, so it stays correct only
    /// because a built message's list is read-only.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          // Each double takes a fixed 8 bytes and each tag (field 1, wire type 1) fits in one
          // byte, so three values give 24 + 3 = 27 bytes.
          dataSize = 8 * val_.Count;
          size += dataSize;
          size += 1 * val_.Count;
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR makes the hash independent of order, and equal values cancel in pairs, so [1.0, 1.0]
      // hashes like an empty list; Equals below still tells these apart.
      int hash = GetType().GetHashCode();
      foreach (double i in val_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Doubles other = obj as Doubles;
      if (other == null) return false;
      if (val_.Count != other.val_.Count) return false;
      for (int ix=0; ix < val_.Count; ix++) {
        // double.Equals treats NaN as equal to NaN, unlike ==, so a message holding NaN compares
        // equal to a copy of itself.
        if (!val_[ix].Equals(other.val_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("val", val_, writer);
    }

    public static Doubles ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Doubles ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Doubles ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Doubles ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Doubles ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Doubles ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Doubles ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Doubles ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Doubles ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Doubles ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Doubles prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Reading Base.Descriptor makes Base's static initialization run before this type is used; the
    /// result of the comparison is thrown away.
    /// </summary>
    static Doubles() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<Doubles, Builder> {
      /// <summary>
      /// Set to null by BuildPartial; Clear installs a fresh message, which makes the builder
      /// usable again.
      /// </summary>
      private Doubles result;

      public Builder() {
        result = new Doubles();
      }

      protected override Builder ThisBuilder {
        get { return this; }
      }
      protected override Doubles MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new Doubles();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Doubles DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Doubles.DefaultInstance; }
      }
      
      public override Doubles BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list keeps the built message, and its cached size, from being changed later
        // through a list reference taken from this builder.
        result.val_.MakeReadOnly();
        Doubles returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Doubles) {
          return MergeFrom((Doubles) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Doubles other) {
        // The values are appended after the ones already present, not put in their place.
        if (other == global::com.norvitec.pmp.models.Doubles.DefaultInstance) return this;
        if (other.val_.Count != 0) {
          base.AddRange(other.val_, result.val_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // A tag of 0 means the input is exhausted and an end-group tag ends an enclosing group;
          // both return the builder as it stands.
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
            // Tag 9 is field 1 with wire type 1 (64-bit). Any other tag, including a packed
            // encoding of field 1 with tag 10, reaches the default branch and is passed to
            // ParseUnknownField.
            case 9: {
              AddVal(input.ReadDouble());
              break;
            }
          }
        }
      }
      

      /// <summary>
      /// Returns the live list rather than a copy, so edits made through it go straight into the
      /// message being built.
      /// </summary>
      public pbc::IPopsicleList<double> ValList {
        get { return result.val_; }
      }
      public int ValCount {
        get { return result.ValCount; }
      }
      public double GetVal(int index) {
        return result.GetVal(index);
      }
      /// <summary>
      /// The index must already exist; this replaces a value and does not grow the list.
      /// </summary>
      public Builder SetVal(int index, double value) {
        result.val_[index] = value;
        return this;
      }
      public Builder AddVal(double value) {
        result.val_.Add(value);
        return this;
      }
      public Builder AddRangeVal(scg::IEnumerable<double> values) {
        base.AddRange(values, result.val_);
        return this;
      }
      public Builder ClearVal() {
        result.val_.Clear();
        return this;
      }
    }
  }
  
  #endregion
  
}
