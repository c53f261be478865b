/*
 * Defines the RequestBody message, an ordered list of KeyValue parameters, and its Builder, for
 * the Google Protocol Buffers library. A Builder fills a private RequestBody through Add, Set and
 * Merge calls, including a parse loop that turns field-1 wire records into KeyValue entries.
 * BuildPartial then hands that instance out with its list made read-only. The static ParseFrom
 * helpers each create a fresh Builder, merge the input and finish it. The finished message
 * computes its encoded size once, caches it, and writes each parameter as a nested message under
 * field 1.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  #region Messages

  public sealed class RequestBody : pb::GeneratedMessageLite<RequestBody, RequestBody.Builder> {
    /// <summary>Field number for the "parameters" field.</summary>
    public const int ParametersFieldNumber = 1;
    /// <summary>
    /// Built from an empty Builder, so it has zero parameters and a read-only list. MergeFrom
    /// compares against this exact reference to skip empty merges.
    /// </summary>
    private static readonly RequestBody defaultInstance = new Builder().BuildPartial();
    
    private pbc::PopsicleList<global::com.norvitec.pmp.KeyValue> parameters_ = new pbc::PopsicleList<global::com.norvitec.pmp.KeyValue>();
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet. The cache is never reset, so it
    /// holds only while the list stays unchanged after the first read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    static RequestBody() {
      // Reading ProtocolV1.Descriptor forces ProtocolV1's static initialization before RequestBody
      // is first used. The comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    
    public static RequestBody DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    public override RequestBody DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    protected override RequestBody ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }
    
    public scg::IList<global::com.norvitec.pmp.KeyValue> ParametersList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return parameters_; }
    }
    public int ParametersCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return parameters_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::com.norvitec.pmp.KeyValue GetParameters(int index) {
      return parameters_[index];
    }
    
    /// <summary>
    /// An empty list counts as initialized. A single uninitialized KeyValue makes the whole message
    /// report false.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        foreach (KeyValue element in ParametersList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills memoizedSerializedSize before any element is written.
      int size = SerializedSize;
      foreach (KeyValue element in ParametersList) {
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        // For example, two parameters whose nested encodings take 5 and 7 bytes each add a tag
        // byte and a length byte, giving 7 + 9 = 16. Later calls return 16 straight from the
        // cache.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (KeyValue element in ParametersList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XOR makes the hash ignore element order. Two equal elements cancel, so [a, a] hashes the
      // same as an empty list. Equals still compares in order, so equal messages always share a
      // hash.
      int hash = GetType().GetHashCode();
      foreach (KeyValue i in parameters_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      // Null or any other type gives false. Lists match only with the same length and
      // pairwise-equal elements in the same order.
      RequestBody other = obj as RequestBody;
      if (other == null) return false;
      if (parameters_.Count != other.parameters_.Count) return false;
      for (int ix = 0; ix < parameters_.Count; ix++)
        if (!parameters_[ix].Equals(other.parameters_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("parameters", parameters_, writer);
    }
    #region Static Methods and Extensions
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(pb::ByteString data) {
      // Each overload uses a throwaway Builder, since BuildParsed hands over that builder's
      // message and leaves it unusable.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first and then only that many bytes, so several messages can follow
      // each other on one stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static RequestBody ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(RequestBody prototype) {
      // Copies the prototype's parameters into a new list, so later edits to the builder do not
      // touch the prototype.
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    public sealed class Builder : pb::GeneratedBuilderLite<RequestBody, Builder> {
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new RequestBody();
      }
      
      /// <summary>
      /// Set to null once BuildPartial hands the message out. A further BuildPartial then throws
      /// InvalidOperationException, and Add or Set calls fail on the null reference until Clear
      /// makes a new instance.
      /// </summary>
      private RequestBody result;
      
      protected override RequestBody MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clear() {
        // Replaces rather than empties the instance, so a builder that was already built becomes
        // usable again.
        result = new RequestBody();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        // The new builder gets its own list holding the same KeyValue references.
        return new Builder().MergeFrom(result);
      }
      
      public override RequestBody DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.RequestBody.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override RequestBody BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list here is what keeps the built message and its cached size from changing
        // afterwards.
        result.parameters_.MakeReadOnly();
        RequestBody returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is RequestBody) {
          return MergeFrom((RequestBody) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(RequestBody other) {
        // Parameters are appended after the existing ones. For example, a builder holding [a]
        // merged with [b, c] ends up with [a, b, c].
        if (other == global::com.norvitec.pmp.RequestBody.DefaultInstance) return this;
        if (other.parameters_.Count != 0) {
          base.AddRange(other.parameters_, result.parameters_);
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
          // Tag 0 means the input is exhausted. An end-group tag ends this message so that an
          // enclosing group reader can continue.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags for other fields are handed to the library instead of failing, so input with
              // extra fields still parses.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // The value 10 is field number 1 shifted left by three, combined with wire type 2
            // (length-delimited): (1 << 3) | 2.
            case 10: {
              global::com.norvitec.pmp.KeyValue.Builder subBuilder = global::com.norvitec.pmp.KeyValue.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial accepts an uninitialized KeyValue here. Such input shows up only
              // through IsInitialized.
              AddParameters(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      /// <summary>
      /// Returns the live list of the message being built, so changes through it land directly in
      /// the result.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.KeyValue> ParametersList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.parameters_; }
      }
      public int ParametersCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.ParametersCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.KeyValue GetParameters(int index) {
        return result.GetParameters(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetParameters(int index, global::com.norvitec.pmp.KeyValue value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.parameters_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetParameters(int index, global::com.norvitec.pmp.KeyValue.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Calls Build on the given sub-builder to produce the stored value.
        result.parameters_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddParameters(global::com.norvitec.pmp.KeyValue value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.parameters_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddParameters(global::com.norvitec.pmp.KeyValue.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.parameters_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeParameters(scg::IEnumerable<global::com.norvitec.pmp.KeyValue> values) {
        // Appends the values in enumeration order after any parameters already present.
        base.AddRange(values, result.parameters_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearParameters() {
        // Only the list is emptied. The builder stays usable and keeps the same result instance.
        result.parameters_.Clear();
        return this;
      }
    }
  }
  
  #endregion
  
}
