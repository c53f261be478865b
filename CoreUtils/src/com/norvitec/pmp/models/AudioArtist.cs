/*
 * Defines an immutable protocol buffer message holding an optional 64-bit id, an optional name,
 * and two lists of 64-bit values for tracks and albums. All its numbers are written in zigzag
 * (sint64) form, and both lists use the packed encoding. A message is filled through its nested
 * Builder, which mutates one private instance and hands it over in BuildPartial. The static
 * ParseFrom overloads create a Builder, merge wire data into it and build from it. SerializedSize
 * computes and caches the total length and each list's payload length, and WriteTo reads those
 * cached values when it emits the list length prefixes.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  public sealed class AudioArtist : Google.ProtocolBuffers.GeneratedMessageLite<AudioArtist, AudioArtist.Builder> {
    public const int IdFieldNumber = 1;
    public const int NameFieldNumber = 2;
    public const int TracksFieldNumber = 3;
    public const int AlbumsFieldNumber = 4;
    /// <summary>
    /// Shared empty message, built once by the static constructor; its lists are read-only because
    /// BuildPartial freezes them.
    /// </summary>
    private static readonly AudioArtist defaultInstance;
    
    private bool hasId;
    private long id_;

    private bool hasName;
    private string name_;

    /// <summary>
    /// Payload byte count of the packed tracks, excluding tag and length prefix; set only by
    /// SerializedSize and read by WriteTo.
    /// </summary>
    private int tracksMemoizedSerializedSize;
    private Google.ProtocolBuffers.Collections.PopsicleList<long> tracks_;

    private int albumsMemoizedSerializedSize;
    private Google.ProtocolBuffers.Collections.PopsicleList<long> albums_;

    /// <summary>
    /// -1 means "not yet computed"; any other value is the cached total from SerializedSize.
    /// </summary>
    private int memoizedSerializedSize;
    
    static AudioArtist() {
      defaultInstance = new AudioArtist.Builder().BuildPartial();
      // The comparison result is discarded; only the read of Audio.Descriptor matters, since
      // touching a static member runs that type's static initialization.
      object.ReferenceEquals(com.norvitec.pmp.models.Audio.Descriptor, null);
    }

    public AudioArtist() {
      // An empty string, not null, so Name is safe to read even when HasName is false.
      name_ = "";
      tracks_ = new pbc::PopsicleList<long>();
      albums_ = new pbc::PopsicleList<long>();
      memoizedSerializedSize = -1;
    }
    
    public static AudioArtist DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override AudioArtist DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override AudioArtist ThisMessage {
      get { return this; }
    }
    
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }
    
    public scg::IList<long> TracksList {
      // Returns a read-only view, so callers can't change the list of a built message.
      get { return pbc::Lists.AsReadOnly(tracks_); }
    }
    public long GetTracks(int index) {
      return tracks_[index];
    }
    public int TracksCount {
      get { return tracks_.Count; }
    }

    public scg::IList<long> AlbumsList {
      get { return pbc::Lists.AsReadOnly(albums_); }
    }
    public long GetAlbums(int index) {
      return albums_[index];
    }
    public int AlbumsCount {
      get { return albums_.Count; }
    }
    
    public override bool IsInitialized {
      get {
        // No field is required, so any combination of set and unset fields counts as complete.
        return true;
      }
    }
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize fills tracksMemoizedSerializedSize and
      // albumsMemoizedSerializedSize, which the packed writes below use as length prefixes.
      // Without this call they could still be 0 and the output would be corrupt.
      int size = SerializedSize;
      if (HasId) {
        // Field 1 is written in zigzag form, so small negative ids stay short: -1 takes one byte
        // instead of ten.
        output.WriteSInt64(1, Id);
      }
      if (HasName) {
        output.WriteString(2, Name);
      }
      if (tracks_.Count > 0) {
        // 26 is the tag for field 3 with wire type 2 (3 << 3 | 2). It is followed by the payload
        // length and then the untagged elements.
        output.WriteRawVarint32(26);
        output.WriteRawVarint32((uint) tracksMemoizedSerializedSize);
        foreach (long element in tracks_) {
          output.WriteSInt64NoTag(element);
        }
      }
      if (albums_.Count > 0) {
        // 34 is field 4 with wire type 2 (4 << 3 | 2), the same packed layout as the tracks.
        output.WriteRawVarint32(34);
        output.WriteRawVarint32((uint) albumsMemoizedSerializedSize);
        foreach (long element in albums_) {
          output.WriteSInt64NoTag(element);
        }
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The message is immutable once built, so the first computed size stays valid.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeSInt64Size(1, Id);
        }
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Name);
        }
        {
          int dataSize = 0;
          foreach (long element in TracksList) {
            dataSize += pb::CodedOutputStream.ComputeSInt64SizeNoTag(element);
          }
          size += dataSize;
          // An empty list writes nothing at all, so only a non-empty list pays for its one-byte
          // tag and varint length. Example: tracks [1, -1] zigzag to 2 and 1, one byte each, so
          // dataSize is 2 and the field costs 2 + 1 + 1 = 4 bytes.
          if (tracks_.Count != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32SizeNoTag(dataSize);
          }
          // Saved even when it is 0, because WriteTo relies on this value rather than recounting
          // the elements.
          tracksMemoizedSerializedSize = dataSize;
        }
        {
          int dataSize = 0;
          foreach (long element in AlbumsList) {
            dataSize += pb::CodedOutputStream.ComputeSInt64SizeNoTag(element);
          }
          size += dataSize;
          if (albums_.Count != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32SizeNoTag(dataSize);
          }
          albumsMemoizedSerializedSize = dataSize;
        }
        
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR combining ignores element order across all fields, and two equal values in one list
      // cancel out: tracks [5, 5] hashes the same as an empty list. Equal messages still give
      // equal hashes.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      foreach(long i in tracks_)
        hash ^= i.GetHashCode();
      foreach(long i in albums_)
        hash ^= i.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      AudioArtist other = obj as AudioArtist;
      if (other == null) return false;
      // Presence must match, and values are compared only when both sides have the field. An unset
      // id therefore never equals an id explicitly set to 0.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      // Lists must match in count and in order, element by element.
      if (tracks_.Count != other.tracks_.Count) return false;
      for (int ix=0; ix < tracks_.Count; ix++) {
        if (!tracks_[ix].Equals(other.tracks_[ix])) return false;
      }
      if (albums_.Count != other.albums_.Count) return false;
      for (int ix=0; ix < albums_.Count; ix++) {
        if (!albums_[ix].Equals(other.albums_[ix])) return false;
      }
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("name", hasName, name_, writer);
      PrintField("tracks", tracks_, writer);
      PrintField("albums", albums_, writer);
    }
    #region MessageLite methods
    
    public static AudioArtist ParseFrom(pb::ByteString data) {
      // Each overload merges the input into a fresh Builder, then builds the message and returns
      // it.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioArtist ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioArtist ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioArtist ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioArtist ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioArtist ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioArtist ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a varint length prefix first, then exactly that many bytes as one message.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static AudioArtist ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioArtist ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioArtist ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioArtist prototype) {
      // Copies every set field and list element of the prototype into a new Builder.
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<AudioArtist, Builder> {
      /// <summary>
      /// The message under construction. It is null once BuildPartial has run, so a Builder can
      /// build only once; Clear gives it a new instance.
      /// </summary>
      private AudioArtist result;
      
      public Builder() {
        result = new AudioArtist();
      }

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override AudioArtist MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new AudioArtist();
        return this;
      }

      public override Builder Clone() {
        // Merging into a new Builder copies the fields, so later changes to either Builder don't
        // affect the other.
        return new Builder().MergeFrom(result);
      }

      public override AudioArtist DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.AudioArtist.DefaultInstance; }
      }
      
      public override AudioArtist BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the lists before handing over the instance keeps the returned message
        // immutable.
        result.tracks_.MakeReadOnly();
        result.albums_.MakeReadOnly();
        AudioArtist returnMe = result;
        // Dropping the reference stops this Builder from changing the message it returned.
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is AudioArtist) {
          return MergeFrom((AudioArtist) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(AudioArtist other) {
        // Compared by reference: merging the shared empty instance changes nothing, so it returns
        // at once.
        if (other == global::com.norvitec.pmp.models.AudioArtist.DefaultInstance) return this;
        if (other.HasId) {
          // Scalars that are set in other overwrite this Builder's values; unset ones leave them
          // as they are.
          Id = other.Id;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.tracks_.Count != 0) {
          // Lists are appended, not replaced. Merging tracks [3] into [1, 2] gives [1, 2, 3].
          base.AddRange(other.tracks_, result.tracks_);
        }
        if (other.albums_.Count != 0) {
          base.AddRange(other.albums_, result.albums_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // Tag 0 means the input has ended, so the message is complete.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message when it is nested inside a group; the caller
              // checks the tag.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Fields with other numbers are handed to the base class rather than dropped or
              // rejected.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // Tag 8 is field 1 as a varint; a repeated id replaces the earlier one.
              Id = input.ReadSInt64();
              break;
            }
            case 18: {
              Name = input.ReadString();
              break;
            }
            case 26: {
              // Packed data: the length bounds the reads through PushLimit, so the loop stops at
              // the end of this field and not at the end of the input. PopLimit restores the outer
              // bound.
              int length = input.ReadInt32();
              int oldLimit = input.PushLimit(length);
              while (!input.ReachedLimit) {
                AddTracks(input.ReadSInt64());
              }
              input.PopLimit(oldLimit);
              break;
            }
            case 34: {
              int length = input.ReadInt32();
              int oldLimit = input.PushLimit(length);
              while (!input.ReachedLimit) {
                AddAlbums(input.ReadSInt64());
              }
              input.PopLimit(oldLimit);
              break;
            }
          }
        }
      }
      
      
      public bool HasId {
        get { return result.HasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        // The flag and the value are set together so that HasId and Id stay consistent.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        // Resets to 0 as well, matching the value of a fresh message.
        result.id_ = 0L;
        return this;
      }
      
      public bool HasName {
        get { return result.HasName; }
      }
      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      public Builder SetName(string value) {
        // A null name throws here, which keeps name_ non-null in every message.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      public Builder ClearName() {
        result.hasName = false;
        // Restores the empty-string default rather than null.
        result.name_ = "";
        return this;
      }

      public pbc::IPopsicleList<long> TracksList {
        // Exposes the mutable list itself, so changes made through it go straight into the message
        // being built.
        get { return result.tracks_; }
      }
      public int TracksCount {
        get { return result.TracksCount; }
      }
      public long GetTracks(int index) {
        return result.GetTracks(index);
      }
      public Builder SetTracks(int index, long value) {
        result.tracks_[index] = value;
        return this;
      }
      public Builder AddTracks(long value) {
        result.tracks_.Add(value);
        return this;
      }
      public Builder AddRangeTracks(scg::IEnumerable<long> values) {
        // Appends after any existing elements; it doesn't replace them.
        base.AddRange(values, result.tracks_);
        return this;
      }
      public Builder ClearTracks() {
        // Empties the list but keeps the same list object.
        result.tracks_.Clear();
        return this;
      }

      public pbc::IPopsicleList<long> AlbumsList {
        get { return result.albums_; }
      }
      public int AlbumsCount {
        get { return result.AlbumsCount; }
      }
      public long GetAlbums(int index) {
        return result.GetAlbums(index);
      }
      public Builder SetAlbums(int index, long value) {
        result.albums_[index] = value;
        return this;
      }
      public Builder AddAlbums(long value) {
        result.albums_.Add(value);
        return this;
      }
      public Builder AddRangeAlbums(scg::IEnumerable<long> values) {
        // Same append behaviour as AddRangeTracks, applied to the albums list.
        base.AddRange(values, result.albums_);
        return this;
      }
      public Builder ClearAlbums() {
        result.albums_.Clear();
        return this;
      }
    }
  }
  
}
