/*
 * Defines an immutable protocol buffer message that holds a repeated list of AudioArtist entries
 * under field 1, plus a nested Builder that creates it. A Builder fills one private AudioArtists
 * instance through Add, Set, merge or wire parsing, then BuildPartial freezes that instance's list
 * and hands the instance over, so each builder yields at most one message. The static ParseFrom
 * helpers all create a fresh builder, merge the input into it and build the result. Serialized
 * size is computed once and cached, which holds only because the list is read-only once built.
 */
namespace com.norvitec.pmp.models {
  #region Dependencies
  using pb = global::Google.ProtocolBuffers;
  using pbc = global::Google.ProtocolBuffers.Collections;
  using pbd = global::Google.ProtocolBuffers.Descriptors;
  using scg = global::System.Collections.Generic;
  #endregion
  
  public sealed class AudioArtists : pb::GeneratedMessageLite<AudioArtists, AudioArtists.Builder> {
    /// <summary>
    /// Built from an empty builder, so its list is empty and already frozen; MergeFrom and
    /// ParseFrom compare against this exact reference.
    /// </summary>
    private static readonly AudioArtists defaultInstance = new Builder().BuildPartial();
    public const int ArtistFieldNumber = 1;
    private pbc::PopsicleList<global::com.norvitec.pmp.models.AudioArtist> artist_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.AudioArtist>();
    /// <summary>
    /// -1 means "not yet computed"; a real encoded size is never negative, so the sentinel cannot
    /// clash with a stored value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public static AudioArtists DefaultInstance {
      get { return defaultInstance; }
    }

    public override AudioArtists DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override AudioArtists ThisMessage {
      get { return this; }
    }
    
    public scg::IList<global::com.norvitec.pmp.models.AudioArtist> ArtistList {
      get { return artist_; }
    }
    public int ArtistCount {
      get { return artist_.Count; }
    }
    public global::com.norvitec.pmp.models.AudioArtist GetArtist(int index) {
      return artist_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the cached size before any bytes are written.
      int size = SerializedSize;
      foreach (global::com.norvitec.pmp.models.AudioArtist element in ArtistList) {
        // Each element goes out as its own length-delimited entry with field number 1, in list
        // order.
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.AudioArtist element in ArtistList) {
          // ComputeMessageSize counts the tag, the length prefix and the element's own encoded
          // size.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // XOR ignores order, while Equals compares position by position, so equal messages still get
      // equal hashes; two equal artists cancel each other out of the hash.
      foreach (global::com.norvitec.pmp.models.AudioArtist i in artist_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      AudioArtists other = obj as AudioArtists;
      if (other == null) return false;
      // Lists of different length are never equal, which also keeps the indexed loop below within
      // range.
      if (artist_.Count != other.artist_.Count) return false;
      for (int ix=0; ix < artist_.Count; ix++) {
        if (!artist_[ix].Equals(other.artist_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("artist", artist_, writer);
    }
    public static AudioArtists ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioArtists ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioArtists ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioArtists ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioArtists ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioArtists ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first and then only that many bytes, so several messages can follow
    /// each other on one stream.
    /// </summary>
    public static AudioArtists ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static AudioArtists ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioArtists ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioArtists ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioArtists prototype) {
      // Copies the prototype's entries into a new builder; the prototype itself is not changed.
      return new Builder().MergeFrom(prototype);
    }

    static AudioArtists() {
      // Reading Audio.Descriptor forces that type's static setup to run before this one is used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Audio.Descriptor, null);
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<AudioArtists, Builder> {
      /// <summary>
      /// The message under construction; set to null once BuildPartial hands it over.
      /// </summary>
      private AudioArtists result = new AudioArtists();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override AudioArtists MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Swaps in a new instance, so a message already built is left alone.
        result = new AudioArtists();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override AudioArtists DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.AudioArtists.DefaultInstance; }
      }

      public override AudioArtists BuildPartial() {
        if (result == null) {
          // A builder can be built only once, because the message it returned is now shared and
          // must not change.
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list keeps the cached SerializedSize and the hash stable for the built
        // message.
        result.artist_.MakeReadOnly();
        AudioArtists returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is AudioArtists) {
          return MergeFrom((AudioArtists) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(AudioArtists other) {
        // A reference check against the empty default instance skips the work, since that instance
        // has nothing to add.
        if (other == global::com.norvitec.pmp.models.AudioArtists.DefaultInstance) return this;
        if (other.artist_.Count != 0) {
          // Appends the other message's entries after the current ones rather than replacing them;
          // merging a two-entry message into a one-entry builder leaves three.
          base.AddRange(other.artist_, result.artist_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input runs out; tag 0 means end of input and an end-group tag ends a
      /// nested group, and both return the builder as it stands.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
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
              // Tags for other fields are handed to ParseUnknownField rather than stopping the
              // parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 10 is field 1 with wire type 2, that is (1 << 3) | 2, the length-delimited form
            // used for a nested AudioArtist.
            case 10: {
              global::com.norvitec.pmp.models.AudioArtist.Builder subBuilder = global::com.norvitec.pmp.models.AudioArtist.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial builds the nested artist without the initialization check that Build
              // makes, so a partly filled artist from the wire is still added.
              AddArtist(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.AudioArtist> ArtistList {
        // Returns the live list of the message being built, so changes through it change the
        // result directly.
        get { return result.artist_; }
      }
      public int ArtistCount {
        get { return result.ArtistCount; }
      }
      public global::com.norvitec.pmp.models.AudioArtist GetArtist(int index) {
        return result.GetArtist(index);
      }
      public Builder SetArtist(int index, global::com.norvitec.pmp.models.AudioArtist value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // The index must already exist; this replaces an entry and never grows the list.
        result.artist_[index] = value;
        return this;
      }
      public Builder SetArtist(int index, global::com.norvitec.pmp.models.AudioArtist.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The sub-builder is built right away, so later changes to builderForValue do not reach
        // this list.
        result.artist_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddArtist(global::com.norvitec.pmp.models.AudioArtist value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.artist_.Add(value);
        return this;
      }
      public Builder AddArtist(global::com.norvitec.pmp.models.AudioArtist.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.artist_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeArtist(scg::IEnumerable<global::com.norvitec.pmp.models.AudioArtist> values) {
        // Appends every value in order to the end of the current list.
        base.AddRange(values, result.artist_);
        return this;
      }
      public Builder ClearArtist() {
        // Empties the list in place; other fields and the builder's state stay as they are.
        result.artist_.Clear();
        return this;
      }
    }
  }
  
}
