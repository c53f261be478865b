/*
 * A protocol buffers lite message with one repeated field (number 1) of MediaImage entries, plus a
 * nested Builder that collects entries and then hands over its instance. Every ParseFrom overload
 * creates a fresh Builder, whose MergeFrom reads wire tags into nested builders and appends each
 * result to the list. WriteTo and SerializedSize walk the same list in order, and the size is
 * cached on first read. A Builder is single-use: BuildPartial freezes the list and drops its
 * reference, so any later build throws until Clear is called.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class MediaImages : pb::GeneratedMessageLite<MediaImages, MediaImages.Builder> {
    /// <summary>
    /// Built from an empty builder, so its list is empty and read-only; MergeFrom compares against
    /// this exact reference to skip merging it.
    /// </summary>
    private static readonly MediaImages defaultInstance = new MediaImages.Builder().BuildPartial();
    
    public const int ImageFieldNumber = 1;
    /// <summary>
    /// Mutable only while a Builder owns this instance; BuildPartial calls MakeReadOnly on it
    /// before the message is returned.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.MediaImage> image_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.MediaImage>();
    public static MediaImages DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    public override MediaImages DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    protected override MediaImages ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return this; }
    }
    
    /// <summary>
    /// Returns the internal list itself rather than a copy; a built message's list has already been
    /// frozen by BuildPartial.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.MediaImage> ImageList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return image_; }
    }
    public int ImageCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return image_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::com.norvitec.pmp.models.MediaImage GetImage(int index) {
      return image_[index];
    }
    
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        // Always true: this message checks nothing, including the nested images.
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      foreach (global::com.norvitec.pmp.models.MediaImage element in ImageList) {
        // Field number 1 with a nested message produces wire tag 10 (1 << 3 | 2) and a length
        // prefix, which is the tag MergeFrom matches.
        output.WriteMessage(1, element);
      }
    }
    
    /// <summary>
    /// -1 means not yet computed; the cached value is never reset, so it relies on the list not
    /// changing after the size is first read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.MediaImage element in ImageList) {
          // Each element's share includes its tag and length varint; a nested image of 5 bytes
          // adds 1 + 1 + 5 = 7.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    #region Lite runtime methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // XOR of element hashes ignores order, while Equals compares in order; lists that are equal
      // in order still always hash alike.
      int hash = GetType().GetHashCode();
      foreach(global::com.norvitec.pmp.models.MediaImage i in image_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      // A null or non-MediaImages argument gives false; otherwise counts must match and elements
      // are compared pairwise by index.
      MediaImages other = obj as MediaImages;
      if (other == null) return false;
      if (image_.Count != other.image_.Count) return false;
      for (int ix=0; ix < image_.Count; ix++) {
        if (!image_[ix].Equals(other.image_[ix])) return false;
      }
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("image", image_, writer);
    }
    #endregion
    
    /// <summary>
    /// Each ParseFrom overload merges the input into a new builder and returns the parsed message;
    /// the extension registry is passed on for unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form first reads a varint byte length, so several messages can be read in
      // sequence from one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static MediaImages ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(MediaImages prototype) {
      // Appends the prototype's entries to an empty builder; ToBuilder uses this to get an
      // editable copy.
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<MediaImages, Builder> {
      /// <summary>
      /// The instance being filled; set to null by BuildPartial and replaced by Clear.
      /// </summary>
      private MediaImages result;
      
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return this; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {
        result = new MediaImages();
      }
      
      protected override MediaImages MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        // A new instance is made rather than emptying the list, which leaves any message already
        // built untouched and makes the builder usable again after a build.
        result = new MediaImages();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override MediaImages DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return global::com.norvitec.pmp.models.MediaImages.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override MediaImages BuildPartial() {
        // A null result means this builder has already been built once.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freeze first, then hand the instance over and drop the reference, so no later call
        // through this builder can change the returned message.
        result.image_.MakeReadOnly();
        MediaImages returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Other message types go to the base class merge.
        if (other is MediaImages) {
          return MergeFrom((MediaImages) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(MediaImages other) {
        // Entries are appended, not replaced: merging [a] into a builder holding [b] yields [b,
        // a].
        if (other == global::com.norvitec.pmp.models.MediaImages.DefaultInstance) return this;
        if (other.image_.Count != 0) {
          base.AddRange(other.image_, result.image_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tags until a stop condition; C# matches switch cases by value, so their order here
        // has no effect.
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // Tag 0 means the input is exhausted.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message when it is parsed as a group inside another
              // message.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any other field is handed to ParseUnknownField, and the loop continues.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              global::com.norvitec.pmp.models.MediaImage.Builder subBuilder = global::com.norvitec.pmp.models.MediaImage.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial skips the nested builder's initialization check before the image is
              // appended.
              AddImage(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      /// <summary>
      /// The builder's live list; changes made through it go straight into the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.MediaImage> ImageList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.image_; }
      }
      public int ImageCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.ImageCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public global::com.norvitec.pmp.models.MediaImage GetImage(int index) {
        return result.GetImage(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetImage(int index, global::com.norvitec.pmp.models.MediaImage value) {
        // Null is rejected before storing; an index outside the list throws from the list indexer.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.image_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetImage(int index, global::com.norvitec.pmp.models.MediaImage.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Calls Build on the given builder, which then can't be built again.
        result.image_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddImage(global::com.norvitec.pmp.models.MediaImage value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.image_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddImage(global::com.norvitec.pmp.models.MediaImage.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.image_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddRangeImage(scg::IEnumerable<global::com.norvitec.pmp.models.MediaImage> values) {
        // The base AddRange helper appends each value to the list.
        base.AddRange(values, result.image_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearImage() {
        result.image_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reading Image.Descriptor forces the Image class's static initialization before MediaImages
    /// is first used; the comparison result is discarded.
    /// </summary>
    static MediaImages() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Image.Descriptor, null);
    }
  }
  
  #endregion
  
}
