/*
 * Defines a protocol-buffer lite message with a single repeated field of App messages under field
 * number 1, plus a nested Builder that fills it. A Builder owns one mutable Apps instance. AddApp,
 * SetApp, the merge methods and the parse loop all write into that instance's list, and
 * BuildPartial freezes the list and hands the instance out, leaving the builder empty. Every
 * static ParseFrom overload creates a builder, merges its input into it and builds. A built
 * message computes its wire size once, caches it, and writes each element as a length-delimited
 * submessage.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class Apps : pb::GeneratedMessageLite<Apps, global::com.norvitec.pmp.models.Apps.Builder> {
    public Apps() {}
    /// <summary>
    /// The default instance is an empty message built through a builder, so its list is already
    /// read-only; MergeFrom recognises it by reference and skips it.
    /// </summary>
    private static readonly Apps defaultInstance = new Builder().BuildPartial();
    static Apps() {
      // Reading Proto.App.Descriptor makes the runtime initialize that class when Apps is first
      // used; the comparison's result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.App.Descriptor, null);
    }
    public static Apps DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override Apps DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override Apps ThisMessage {
      get { return this; }
    }

    public const int AppFieldNumber = 1;
    /// <summary>
    /// Holds the elements in insertion order, and duplicates stay as separate entries. After
    /// BuildPartial the list is read-only.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.App> app_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.App>();
    /// <summary>
    /// Returns the field itself rather than a copy, so on a built message callers get the frozen
    /// list.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.App> AppList {
      get { return app_; }
    }
    public int AppCount {
      get { return app_.Count; }
    }
    /// <summary>
    /// No bounds check is made here; the index goes straight to the list.
    /// </summary>
    public global::com.norvitec.pmp.models.App GetApp(int index) {
      return app_[index];
    }
    
    /// <summary>
    /// No fields are checked, so this property is constant true.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize fills the cached size before any element is written.
      int size = SerializedSize;
      // Each element goes out as field 1, in list order, with WriteMessage writing the tag and
      // length prefix ahead of the body.
      foreach (global::com.norvitec.pmp.models.App element in AppList) {
        output.WriteMessage(1, element);
      }
    }
    
    /// <summary>
    /// The value -1 means the size is not yet computed, since a real size is never negative. The
    /// cache is never reset, so it stays correct only while the list does not change after the
    /// first read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.App element in AppList) {
          // Each entry counts its tag, its length prefix and its body. For example, an element
          // with a 5-byte body costs 1 tag byte + 1 length byte + 5 = 7.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR-ing the element hashes makes the result independent of element order, so lists that
      // Equals accepts still hash alike.
      int hash = GetType().GetHashCode();
      foreach(global::com.norvitec.pmp.models.App i in app_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Apps other = obj as Apps;
      if (other == null) return false;
      // Equality needs the same count and pairwise-equal elements in the same order; null or
      // another type gives false.
      if(app_.Count != other.app_.Count) return false;
      for (int ix=0; ix < app_.Count; ix++)
        if(!app_[ix].Equals(other.app_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("app", app_, writer);
    }
    
    /// <summary>
    /// Each parse overload makes a fresh builder, merges the input and calls BuildParsed, so every
    /// returned message owns a new list.
    /// </summary>
    public static Apps ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Apps ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Apps ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Apps ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Apps ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Apps ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited variants read a length prefix first and consume only that many bytes, so
    /// several messages can follow one another in one stream.
    /// </summary>
    public static Apps ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Apps ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Apps ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Apps ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The elements are merged into a new builder, so edits made there leave this message
    /// unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Apps prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<Apps, Builder> {
      /// <summary>
      /// The message being filled; it is null once BuildPartial has run.
      /// </summary>
      private Apps result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new Apps();
      }
      
      protected override Apps MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Swapping in a new instance also makes the builder usable again after BuildPartial,
        // because result is no longer null.
        result = new Apps();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override global::com.norvitec.pmp.models.Apps DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Apps.DefaultInstance; }
      }
      
      public override global::com.norvitec.pmp.models.Apps BuildPartial() {
        // A null result means BuildPartial already ran on this builder.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing before hand-off stops later writes through AppList on the built message.
        result.app_.MakeReadOnly();
        global::com.norvitec.pmp.models.Apps returnMe = result;
        // Dropping the reference means this builder can no longer modify the message it returned.
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Apps) {
          return MergeFrom((Apps) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Apps other) {
        // Merging another instance appends its elements after the current ones; for example,
        // merging [C] into [A, B] yields [A, B, C].
        if (other == global::com.norvitec.pmp.models.Apps.DefaultInstance) return this;
        if (other.app_.Count != 0) {
          base.AddRange(other.app_, result.app_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Each tag packs field number and wire type as (field << 3) | type, and tag 0 means the
          // input has ended.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag stops parsing of this message when it sits inside an enclosing
              // group. Any other unknown tag goes to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 = (1 << 3) | 2, which is field 1 as a length-delimited submessage. Each
            // occurrence appends one App, so repeated entries accumulate.
            case 10: {
              global::com.norvitec.pmp.models.App.Builder subBuilder = global::com.norvitec.pmp.models.App.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddApp(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Exposes the builder's live list, so changes made through it land in the message being
      /// built.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.App> AppList {
        get { return result.app_; }
      }
      public int AppCount {
        get { return result.AppCount; }
      }
      public global::com.norvitec.pmp.models.App GetApp(int index) {
        return result.GetApp(index);
      }
      /// <summary>
      /// A null value is rejected before the list is touched.
      /// </summary>
      public Builder SetApp(int index, global::com.norvitec.pmp.models.App value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.app_[index] = value;
        return this;
      }
      public Builder SetApp(int index, global::com.norvitec.pmp.models.App.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.app_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddApp(global::com.norvitec.pmp.models.App value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.app_.Add(value);
        return this;
      }
      public Builder AddApp(global::com.norvitec.pmp.models.App.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.app_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the values in enumeration order through the base class.
      /// </summary>
      public Builder AddRangeApp(scg::IEnumerable<global::com.norvitec.pmp.models.App> values) {
        base.AddRange(values, result.app_);
        return this;
      }
      public Builder ClearApp() {
        // Empties the list but keeps the same message instance.
        result.app_.Clear();
        return this;
      }
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
