/*
 * Ints is an immutable message that holds one repeated 32-bit integer field, number 1, and is
 * built and parsed through its nested Builder with the Google.ProtocolBuffers lite runtime.
 * Parsing creates a Builder, MergeFrom reads tags from the input and appends each value that
 * arrives under tag 8, and BuildPartial then freezes the list and hands the instance over. Writing
 * goes the other way: SerializedSize works out the byte count once and caches it, and WriteTo
 * emits every value with its own tag, in list order. Equality compares the values in order.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed class Ints : pb::GeneratedMessageLite<Ints, Ints.Builder> {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public Ints() {
      // Each instance owns its own list. It stays writable while a Builder holds the instance and
      // becomes read-only when BuildPartial hands it over.
      val_ = new pbc::PopsicleList<int>();
    }

    /// <summary>
    /// This shared empty message comes from an empty Builder, so its list is already frozen.
    /// Builder.MergeFrom(Ints) compares against this reference to skip merging.
    /// </summary>
    private static readonly Ints defaultInstance = new Builder().BuildPartial();

    static Ints() {
      // The comparison's result is discarded. Reading Base.Descriptor only makes Base's static
      // initialization run before Ints is first used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }

    public static Ints DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      get { return defaultInstance; }
    }

    public override Ints DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      get { return defaultInstance; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    protected override Ints ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// On the wire, field 1 with the varint wire type gives tag (1 &lt;&lt; 3) | 0 = 8. That is the
    /// case the parser matches and the tag WriteTo writes.
    /// </summary>
    public const int ValFieldNumber = 1;
    private pbc::PopsicleList<int> val_ = new pbc::PopsicleList<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public scg::IList<int> ValList {
      // This returns a read-only view, so callers cannot change a built message. Only the
      // Builder's ValList exposes the writable list.
      get { return pbc::Lists.AsReadOnly(val_); }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public int ValCount {
      get { return val_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public int GetVal(int index) {
      // The index must be from 0 to ValCount - 1, as with any list indexer.
      return val_[index];
    }
    
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      get {
        // The message has no required fields, so any instance counts as initialized.
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Each element goes out as its own tag-and-varint pair, in list order. An empty list writes
      // no bytes.
      if (val_.Count > 0) {
        foreach (int element in val_) {
          output.WriteInt32(1, element);
        }
      }
    }
    
    /// <summary>
    /// A value of -1 means not yet computed. The cached size stays valid because a built message's
    /// list is read-only.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (int element in ValList) {
            // Each value costs its varint length. For example, 1 takes 1 byte and 300 takes 2,
            // while a negative value such as -1 is sign-extended and takes 10.
            dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
          }
          size += dataSize;
          // Tag 8 fits in one byte, so each element adds one tag byte. For {1, 300, -1} that gives
          // 13 data bytes plus 3 tag bytes, 16 in total.
          size += 1 * val_.Count;
        }
        
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override int GetHashCode() {
      // The hash starts from the type's hash and XORs in every element. Equal messages therefore
      // hash alike, but reordered lists also collide: {1, 2} and {2, 1} give the same hash.
      int hash = GetType().GetHashCode();
      foreach (int i in val_)
      hash ^= i.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override bool Equals(object obj) {
      // Null or any other type compares unequal. Otherwise the lists must match in length and then
      // element by element in the same order.
      Ints other = obj as Ints;
      if (other == null) return false;
      if (val_.Count != other.val_.Count) return false;
      for (int ix = 0; ix < val_.Count; ix++)
      if (!val_[ix].Equals(other.val_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // The library's PrintField writes the list under the name "val".
      PrintField("val", val_, writer);
    }
    #region MessageLite methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload follows the same path: a fresh Builder, a MergeFrom that reads
      // the whole input, then BuildParsed to finish the message.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited forms first read a varint length prefix and then read only that many bytes
      // as the message. This lets several messages share one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Ints ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public static Builder CreateBuilder(Ints prototype) {
      // The new Builder starts empty and then appends the prototype's values.
      return new Builder().MergeFrom(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    public sealed class Builder : pb::GeneratedBuilderLite<Ints, Builder> {
      /// <summary>
      /// This is the message under construction. It is null once BuildPartial has run, until Clear
      /// supplies a new one.
      /// </summary>
      private Ints result;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public Builder() {
        result = new Ints();
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      protected override Builder ThisBuilder {
        get { return this; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      protected override Ints MessageBeingBuilt {
        get { return result; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder Clear() {
        // Clear drops all values by swapping in a new instance. It also makes a Builder usable
        // again after a build.
        result = new Ints();
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder Clone() {
        // The values are copied into the new Builder's own list, so later changes to either
        // Builder do not affect the other.
        return new Builder().MergeFrom(result);
      }

      public override Ints DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated]
        get { return global::com.norvitec.pmp.models.Ints.DefaultInstance; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Ints BuildPartial() {
        // A second build on the same Builder ends up here and throws.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // The list is frozen and the Builder gives up its reference. After this, nothing can
        // change the returned message through this Builder.
        result.val_.MakeReadOnly();
        Ints returnMe = result;
        result = null;
        return returnMe;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of any other type go to the base class's MergeFrom.
        if (other is Ints) {
          return MergeFrom((Ints) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder MergeFrom(Ints other) {
        // The default instance is empty, so merging it would change nothing. The reference check
        // skips that work.
        if (other == global::com.norvitec.pmp.models.Ints.DefaultInstance) return this;
        // Merging appends rather than replaces. For example, a Builder holding {1, 2} merged with
        // {3} ends up holding {1, 2, 3}.
        if (other.val_.Count != 0) {
          base.AddRange(other.val_, result.val_);
        }
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // ReadTag gives 0 at the end of input, which ends the loop. An end-group tag also stops
          // reading, so the message can be parsed inside an enclosing group.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any tag other than 8 is passed to ParseUnknownField together with the registry,
              // and the loop carries on reading.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // Each occurrence of tag 8 carries one varint, and it is appended in arrival order.
              AddVal(input.ReadInt32());
              break;
            }
          }
        }
      }
      
      /// <summary>
      /// Unlike the message's ValList, this returns the writable list of the message being built.
      /// </summary>
      public pbc::IPopsicleList<int> ValList {
        get { return result.val_; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int ValCount {
        get { return result.ValCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int GetVal(int index) {
        return result.GetVal(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public Builder SetVal(int index, int value) {
        // This overwrites an existing entry in place. The index must already exist, because it
        // does not grow the list.
        result.val_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public Builder AddVal(int value) {
        result.val_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public Builder AddRangeVal(scg::IEnumerable<int> values) {
        // The values are appended after the entries already present, in enumeration order.
        base.AddRange(values, result.val_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public Builder ClearVal() {
        // Only the values are emptied. The message under construction stays the same instance.
        result.val_.Clear();
        return this;
      }
    }
    #endregion
    
  }
  
  #endregion
  
}

#pragma warning restore 1591, 0612, 3021
