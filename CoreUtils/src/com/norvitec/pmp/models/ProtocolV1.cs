/*
 * Defines a protocol-buffers lite message that carries one repeated field of MediaVideo
 * sub-messages (field 1), along with its mutable Builder. The builder owns a single MediaVideos
 * instance and fills it through Add/Set/Merge calls or by reading tags from a CodedInputStream.
 * BuildPartial then freezes the list and hands that instance over, detaching it from the builder.
 * Every static ParseFrom overload creates a fresh builder, merges the input into it and builds.
 * The message caches its serialized size after the first computation, and ProtocolV1 provides an
 * empty extension-registration hook and a null Descriptor.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

#region Designer generated code

namespace com.norvitec.pmp.models {
  public sealed class MediaVideos : pb::GeneratedMessageLite<MediaVideos, MediaVideos.Builder> {
    public MediaVideos() {
      // The list starts out mutable so the builder can append to it; BuildPartial later makes it
      // read-only.
      video_ = new pb::Collections.PopsicleList<global::com.norvitec.pmp.models.MediaVideo>();
      // -1 means the size has not been computed yet; the first read of SerializedSize replaces it.
      memoizedSerializedSize = -1;
    }
    /// <summary>
    /// Built from an empty builder, so the default instance holds an empty, already frozen list;
    /// the builder's MergeFrom compares against it by reference to skip work.
    /// </summary>
    private static readonly MediaVideos defaultInstance = new Builder().BuildPartial();
    
    /// <summary>
    /// With wire type 2 (length-delimited), field 1 gives the tag (1 &lt;&lt; 3) | 2 = 10, which is
    /// the case the builder's parser matches.
    /// </summary>
    public const int VideoFieldNumber = 1;
    private pb::Collections.PopsicleList<global::com.norvitec.pmp.models.MediaVideo> video_;
    private int memoizedSerializedSize;
    public static MediaVideos DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    public override MediaVideos DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    protected override MediaVideos ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    static MediaVideos() {
      // Reading Video.Descriptor forces that type's static initialization before this class is
      // used; the comparison result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Video.Descriptor, null);
    }
    
    /// <summary>
    /// Returns the backing list itself, not a copy; once BuildPartial has called MakeReadOnly, the
    /// list rejects changes.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.MediaVideo> VideoList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return video_; }
    }
    public int VideoCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return video_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::com.norvitec.pmp.models.MediaVideo GetVideo(int index) {
      // An index outside 0..VideoCount-1 throws from the list.
      return video_[index];
    }
    
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        // The message has no required fields, so there is nothing to check.
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Each element is written as a length-prefixed field 1 in list order; an empty list writes
      // no bytes.
      foreach (global::com.norvitec.pmp.models.MediaVideo element in VideoList) {
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        int size = memoizedSerializedSize;
        // Returns the cached total on later calls instead of walking the list again.
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.MediaVideo element in VideoList) {
          // Each entry counts the tag, the length prefix and the body; for example, an element
          // whose body is 3 bytes adds 1 + 1 + 3 = 5.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // XOR makes the hash independent of order, and two equal elements cancel each other out;
      // this stays consistent with Equals, which only needs equal objects to hash alike.
      foreach(var element in video_) hash ^= element.GetHashCode();
      return hash;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      MediaVideos other = obj as MediaVideos;
      if (other == null) return false;
      // Equality is element by element and order-sensitive, so [a, b] and [b, a] are not equal.
      if (video_.Count != other.video_.Count) return false;
      for (int ix = 0; ix < video_.Count; ix++)
        if (!video_[ix].Equals(other.video_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Prints the list under the field name "video".
      PrintField("video", video_, writer);
    }
    
    
    #region Static Methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload follows the same path: a fresh builder, a merge of the entire
      // input, then a build. The registry variants pass the registry on to field parsing.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form first reads a length prefix and then consumes only that many bytes, so
      // several messages can be read in sequence from one stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaVideos ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(MediaVideos prototype) {
      // Starts from an empty builder and appends the prototype's elements; the prototype itself is
      // not modified.
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Builder : pb::GeneratedBuilderLite<MediaVideos, Builder> {
      /// <summary>
      /// The message under construction; it is null after BuildPartial until Clear creates a new
      /// one.
      /// </summary>
      private MediaVideos result;
      
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new MediaVideos();
      }
      
      protected override MediaVideos MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clear() {
        // Swaps in a new instance instead of emptying the list, which leaves any message already
        // built untouched and makes the builder usable again after BuildPartial.
        result = new MediaVideos();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        // The new builder receives the current elements through MergeFrom, so later edits to
        // either builder's list do not reach the other.
        return new Builder().MergeFrom(result);
      }
      
      public override MediaVideos DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.models.MediaVideos.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override MediaVideos BuildPartial() {
        // A second build without an intervening Clear lands here.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list and then nulling result detaches the returned message, so later
        // builder edits cannot alter it; any builder call other than Clear will then fail because
        // result is null.
        result.video_.MakeReadOnly();
        MediaVideos returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of another type go to the base class's generic merge.
        if (other is MediaVideos) {
          return MergeFrom((MediaVideos) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(MediaVideos other) {
        // Merging appends rather than replaces: merging [a] into a builder holding [b] yields [b,
        // a]; the default instance is skipped by reference.
        if (other == global::com.norvitec.pmp.models.MediaVideos.DefaultInstance) return this;
        if (other.video_.Count != 0) {
          base.AddRange(other.video_, result.video_);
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
          uint tag = input.ReadTag();
          switch (tag) {
            // Tag 0 means the input has ended.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends parsing when this message is read as a group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognized tags are handed to ParseUnknownField, and the loop keeps reading.
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            case 10: {
              // Tag 10 is field 1 with the length-delimited wire type; each occurrence is read
              // into its own sub-builder.
              global::com.norvitec.pmp.models.MediaVideo.Builder subBuilder = global::com.norvitec.pmp.models.MediaVideo.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // Elements are appended in wire order, so repeated occurrences accumulate instead of
              // overwriting each other.
              AddVideo(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      #region Repeated fields
      
      /// <summary>
      /// This is the live list of the message under construction, so edits made through it go
      /// straight into that message.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.MediaVideo> VideoList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.video_; }
      }
      public int VideoCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.VideoCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.MediaVideo GetVideo(int index) {
        return result.GetVideo(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetVideo(int index, global::com.norvitec.pmp.models.MediaVideo value) {
        // Null values are rejected before the list is touched; an out-of-range index throws from
        // the list.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.video_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetVideo(int index, global::com.norvitec.pmp.models.MediaVideo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Calling Build on the supplied builder consumes it, so that builder cannot be built again
        // without Clear.
        result.video_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddVideo(global::com.norvitec.pmp.models.MediaVideo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.video_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddVideo(global::com.norvitec.pmp.models.MediaVideo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Same as the overload above, but the value comes from building the supplied builder,
        // which consumes it.
        result.video_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeVideo(scg::IEnumerable<global::com.norvitec.pmp.models.MediaVideo> values) {
        // Appends after the existing elements; nothing already in the list is removed.
        base.AddRange(values, result.video_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearVideo() {
        // Empties the list in place rather than replacing it.
        result.video_.Clear();
        return this;
      }
      #endregion
      
    }
    
  }
  
}

namespace com.norvitec.pmp {
  public static class ProtocolV1 {
    #region Lite extension registration
    /// <summary>
    /// The body is empty, so registering this protocol adds nothing to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    /// <summary>
    /// Always null; no descriptor object is kept for this protocol.
    /// </summary>
    internal static readonly object Descriptor = null;  }
}

#endregion Designer generated code
