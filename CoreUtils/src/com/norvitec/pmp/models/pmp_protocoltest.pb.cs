/*
 * Defines a protocol-buffer message that holds a repeated list of CallLog entries, with a nested
 * Builder that assembles it. Callers fill a Builder through its Add and Set methods, or parse
 * bytes, streams or coded input; parsing reads each field-1 record as a nested CallLog and appends
 * it. BuildPartial then freezes the list and hands the message over, which leaves that builder
 * spent. The built message works out its wire size once and caches it, writes every element as
 * field 1, and compares lists element by element in order. A second static class in another
 * namespace exposes a Descriptor that is always null and an extension hook that registers nothing.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class CallLogs : pb::GeneratedMessageLite<CallLogs, CallLogs.Builder> {
    public CallLogs() {}
    public const int CallLogFieldNumber = 1;
    /// <summary>
    /// The shared empty message: a fresh builder built at once, so its list is empty and read-only.
    /// MergeFrom checks for it by reference and skips it.
    /// </summary>
    private static readonly CallLogs defaultInstance = new Builder().BuildPartial();
    private pbc::PopsicleList<global::com.norvitec.pmp.models.CallLog> callLog_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.CallLog>();
    /// <summary>
    /// -1 means the size has not been computed yet. The cache is only sound because a built
    /// message's list is read-only and cannot change afterwards.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public static CallLogs DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    public override CallLogs DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    protected override CallLogs ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }
    
    public scg::IList<global::com.norvitec.pmp.models.CallLog> CallLogList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return callLog_; }
    }
    public int CallLogCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return callLog_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::com.norvitec.pmp.models.CallLog GetCallLog(int index) {
      return callLog_[index];
    }
    
    /// <summary>
    /// The message has no required fields, so every instance counts as initialized, even an empty
    /// one.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills memoizedSerializedSize before writing. The local size is
      // not read again.
      int size = SerializedSize;
      foreach (global::com.norvitec.pmp.models.CallLog element in CallLogList) {
        // Each element goes out as field number 1 with a length prefix, in list order. An empty
        // list writes nothing at all.
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        // Returns the cached value if there is one. Otherwise it sums the tag, length and body
        // size of each element, so an empty list gives 0, and stores the total.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.CallLog element in CallLogList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR makes the hash ignore order, and equal pairs cancel out. For example, [a, a] hashes the
    /// same as [], and [a, b] the same as [b, a]. Equals still tells these apart, and equal lists
    /// always give equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::com.norvitec.pmp.models.CallLog i in callLog_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      CallLogs other = obj as CallLogs;
      if (other == null) return false;
      // Lists of different lengths are unequal before any element is compared. Equal lengths are
      // then compared one position at a time, so the same elements in another order are unequal.
      if (callLog_.Count != other.callLog_.Count) return false;
      for (int ix = 0; ix < callLog_.Count; ix++)
        if (!callLog_[ix].Equals(other.callLog_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("call_log", callLog_, writer);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload starts a fresh builder, merges the whole input into it and builds
      // the result. Several field-1 records in the input end up as that many list entries.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads one length-prefixed message from the stream rather than reading to the end of the
      // stream. This lets several messages sit one after another in a single stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static CallLogs ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder() {
      return new Builder();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() {
      return CreateBuilder(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() {
      return new Builder();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(CallLogs prototype) {
      // Copies the prototype's entries into a new builder. For the default instance the merge
      // returns early, so the builder stays empty.
      return new Builder().MergeFrom(prototype);
    }

    
    public sealed class Builder : pb::GeneratedBuilderLite<CallLogs, Builder> {
      
      /// <summary>
      /// The message being filled in. It is set to null by BuildPartial, which is how a spent
      /// builder is detected.
      /// </summary>
      private CallLogs result;
      
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new CallLogs();
      }
      
      protected override CallLogs MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clear() {
        // Swaps in a new empty message and does not clear the old one. A message already handed
        // out by BuildPartial is therefore never touched.
        result = new CallLogs();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override CallLogs DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.models.CallLogs.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override CallLogs BuildPartial() {
        // The builder can be used only once. A second call finds result null and throws instead of
        // handing out the same message again.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezes the list before it is handed over, so the returned message cannot change and its
        // cached size stays valid.
        result.callLog_.MakeReadOnly();
        CallLogs returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of this type take the typed merge path, which appends their entries. Any other
        // message type goes to the base builder's merge.
        if (other is CallLogs) {
          return MergeFrom((CallLogs) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(CallLogs other) {
        // The reference check skips the empty shared instance cheaply. Otherwise the other
        // message's entries are appended after the current ones, never replacing them: merging [a]
        // into [b] gives [b, a].
        if (other == global::com.norvitec.pmp.models.CallLogs.DefaultInstance) return this;
        if (other.callLog_.Count != 0) {
          base.AddRange(other.callLog_, result.callLog_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tags until the input ends. Tag 0 means there is no more data, and an end-group tag
        // returns control to an enclosing group parse.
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
              // Any field other than 1 is handed to ParseUnknownField and the loop continues.
              // Unrecognised input is therefore passed on rather than stopping the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 is field 1 with wire type 2, a length-delimited value: (1 << 3) | 2 = 10. Each
            // such record is parsed into its own CallLog and appended.
            case 10: {
              global::com.norvitec.pmp.models.CallLog.Builder subBuilder = global::com.norvitec.pmp.models.CallLog.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddCallLog(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Returns the list inside the message being built, so changes made through it change that
      /// message directly.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.CallLog> CallLogList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.callLog_; }
      }
      public int CallLogCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.CallLogCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.CallLog GetCallLog(int index) {
        return result.GetCallLog(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetCallLog(int index, global::com.norvitec.pmp.models.CallLog value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Replaces an existing slot only. An index outside 0 to Count-1 fails in the list indexer
        // rather than growing the list.
        result.callLog_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetCallLog(int index, global::com.norvitec.pmp.models.CallLog.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.callLog_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddCallLog(global::com.norvitec.pmp.models.CallLog value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.callLog_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddCallLog(global::com.norvitec.pmp.models.CallLog.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.callLog_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeCallLog(scg::IEnumerable<global::com.norvitec.pmp.models.CallLog> values) {
        base.AddRange(values, result.callLog_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearCallLog() {
        result.callLog_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reading the Descriptor field runs the static initialisation of the class that holds it
    /// before CallLogs is first used. The comparison result is discarded.
    /// </summary>
    static CallLogs() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.CallLog.Descriptor, null);
    }
  }
  
  #endregion
  
}

#region Generated code
namespace com.norvitec.pmp.models.Proto {
  public static class Contact {
    /// <summary>
    /// Always null: the static constructor assigns null and the field is readonly.
    /// </summary>
    internal static readonly object Descriptor;
    
    #region Extension registration
    /// <summary>
    /// Empty body, so calling this adds no extensions to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    
    static Contact() {
      Descriptor = null;
    }
  }
}

#endregion Generated code
