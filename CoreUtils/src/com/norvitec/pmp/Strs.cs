/*
 * Holds a message with a single repeated string field (field number 1) and a builder for it, in
 * the lite protocol-buffer style. Parsing always goes through a fresh Builder: the input is merged
 * into it, then BuildParsed hands back the finished message. BuildPartial freezes the list and
 * gives the message away, so a builder can be built once unless Clear is called. Serialized size
 * is computed once and cached, and equality and hashing both look only at the string list.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  #region Messages

  public sealed class Strs : pb::GeneratedMessageLite<Strs, Strs.Builder> {
    public Strs() { }
    /// <summary>
    /// Built from an empty builder, so its list is empty and already read-only.
    /// </summary>
    private static readonly Strs defaultInstance = new Builder().BuildPartial();

    public static Strs DefaultInstance {
      get { return defaultInstance; }
    }

    public override Strs DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Strs ThisMessage {
      get { return this; }
    }

    public const int StrFieldNumber = 1;
    private pbc::PopsicleList<string> str_ = new pbc::PopsicleList<string>();
    public scg::IList<string> StrList {
      get { return pbc::Lists.AsReadOnly(str_); }
    }
    public int StrCount {
      get { return str_.Count; }
    }
    public string GetStr(int index) {
      return str_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (str_.Count > 0) {
        foreach (string element in str_) {
          // Each element becomes its own field-1 record, and an empty list writes nothing.
          output.WriteString(1, element);
        }
      }
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (string element in StrList) {
            dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
          }
          size += dataSize;
          // Each element also carries one tag byte: field 1 with the length-delimited wire type
          // gives tag 10, which fits in a byte. For ["ab","c"] that is (1+2)+(1+1)=5 data bytes
          // plus 2 tag bytes, 7 in all.
          size += 1 * str_.Count;
        }
        // The cache is never reset, so it is only right while the list stays unchanged after the
        // first call.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR ignores order, so ["a","b"] and ["b","a"] hash alike even though Equals tells them
      // apart. Equal lists still always give equal hashes.
      int hash = GetType().GetHashCode();
      foreach(string i in str_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Strs other = obj as Strs;
      if (other == null) return false;
      // Lists match only when counts agree and every element matches in the same position.
      if(str_.Count != other.str_.Count) return false;
      for(int ix=0; ix < str_.Count; ix++)
        if(!str_[ix].Equals(other.str_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("str", str_, writer);
    }
    
    public static Strs ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload uses the same route: a new builder, a merge from the given
      // source, then BuildParsed.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Strs ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Strs ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Strs ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Strs ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Strs ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Strs ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first, so several messages can be read one after another from the
      // same stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Strs ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Strs ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Strs ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Strs prototype) {
      // Copies the prototype's strings into a new builder. ToBuilder uses this to give an editable
      // copy of a built message.
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<Strs, Builder> {
      /// <summary>
      /// Becomes null once BuildPartial has handed the message out.
      /// </summary>
      private Strs result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = new Strs();
      }
      protected override Strs MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        // Swapping in a new message also makes the builder usable again after a build.
        result = new Strs();
        return this;
      }
      
      public override Builder Clone() {
        // The copy gets the current strings but not this builder's message object, so edits to one
        // do not reach the other.
        return new Builder().MergeFrom(result);
      }

      public override Strs DefaultInstanceForType {
        get { return global::com.norvitec.pmp.Strs.DefaultInstance; }
      }
      
      public override Strs BuildPartial() {
        if (result == null) {
          // A second build without Clear ends here, because result is null.
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list stops the handed-out message from being changed through the builder's
        // StrList.
        result.str_.MakeReadOnly();
        
        Strs returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Strs) {
          return MergeFrom((Strs) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Strs other) {
        // Merging the shared default instance is skipped because it holds no strings.
        if (other == global::com.norvitec.pmp.Strs.DefaultInstance) return this;
        if (other.str_.Count != 0) {
          // Other's strings are appended after the ones already held, never replacing them.
          base.AddRange(other.str_, result.str_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Tag 0 ends the input, and an end-group tag ends a nested group. Tag 10 is field 1, and
          // any other tag is passed to ParseUnknownField.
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
              continue;
            }
            case 10: {
              AddStr(input.ReadString());
              continue;
            }
          }
        }
      }
      
      
      public pbc::IPopsicleList<string> StrList {
        // Returns the live list, so edits here go straight into the message being built.
        get { return result.str_; }
      }
      public int StrCount {
        get { return result.StrCount; }
      }
      public string GetStr(int index) {
        return result.GetStr(index);
      }
      public Builder SetStr(int index, string value) {
        // Null is rejected before the list is touched.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.str_[index] = value;
        return this;
      }
      public Builder AddStr(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.str_.Add(value);
        return this;
      }
      public Builder AddRangeStr(scg::IEnumerable<string> values) {
        base.AddRange(values, result.str_);
        return this;
      }
      public Builder ClearStr() {
        result.str_.Clear();
        return this;
      }
    }
    static Strs() {
      // Reading ProtocolV1.Descriptor makes that class's static setup run before Strs is first
      // used. The comparison result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
