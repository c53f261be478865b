/*
 * Holds one audio item's metadata as a protocol buffer message and converts it to and from the
 * binary wire format. A nested Builder fills a private MediaAudio instance through setters, merges
 * or parsing of tagged input; BuildPartial then hands that instance out and detaches it from the
 * builder. Each scalar field pairs a value with a presence flag, and only present fields are
 * written, sized, compared, hashed and merged. The genres list is written in packed form. WriteTo
 * reads SerializedSize first because that pass caches the packed genres payload length that
 * WriteTo writes after tag 106.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// Read-only view of the message: every field is assigned only by the nested Builder, which
  /// reaches the private fields directly. Instances come from ParseFrom, CreateBuilder or
  /// DefaultInstance.
  /// </summary>
  public sealed class MediaAudio : Google.ProtocolBuffers.GeneratedMessageLite<MediaAudio, MediaAudio.Builder> {
    /// <summary>
    /// Field numbers from the message schema. A wire tag is the number shifted left three bits OR'd
    /// with the wire type, e.g. Path (2) with length-delimited type 2 gives 2*8+2 = 18, the value
    /// the parser switches on.
    /// </summary>
    public const int IdFieldNumber = 1;
    public const int PathFieldNumber = 2;
    public const int DisplayNameFieldNumber = 3;
    public const int MimeTypeFieldNumber = 4;
    public const int TitleFieldNumber = 5;
    public const int SizeFieldNumber = 6;
    public const int DateAddedFieldNumber = 7;
    public const int DateModifiedFieldNumber = 8;
    public const int AlbumNameFieldNumber = 9;
    public const int AlbumIdFieldNumber = 10;
    public const int ArtistNameFieldNumber = 11;
    public const int ArtistIdFieldNumber = 12;
    public const int GenresFieldNumber = 13;
    public const int ComposerNameFieldNumber = 14;
    public const int DurationFieldNumber = 15;
    public const int TrackNoFieldNumber = 16;
    public const int YearFieldNumber = 17;
    /// <summary>
    /// Shared empty message built once by the static constructor. Builder.MergeFrom compares
    /// against it by reference to skip no-op merges.
    /// </summary>
    private static readonly MediaAudio defaultInstance;
    /// <summary>
    /// -1 means the size has not been computed yet; any computed size is zero or more, so the
    /// sentinel cannot collide with a real result.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Presence flag set only through the builder. Id 0 with hasId true is still written and
    /// compared, while hasId false leaves the field out entirely.
    /// </summary>
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    private bool hasPath;
    /// <summary>
    /// String fields start empty rather than null, so reading an absent field returns "" and the
    /// builder's setters reject null.
    /// </summary>
    private string path_ = "";
    public bool HasPath {
      get { return hasPath; }
    }
    public string Path {
      get { return path_; }
    }
    
    private bool hasDisplayName;
    private string displayName_ = "";
    public bool HasDisplayName {
      get { return hasDisplayName; }
    }
    public string DisplayName {
      get { return displayName_; }
    }
    
    private bool hasMimeType;
    private string mimeType_ = "";
    public bool HasMimeType {
      get { return hasMimeType; }
    }
    public string MimeType {
      get { return mimeType_; }
    }
    
    private bool hasTitle;
    private string title_ = "";
    public bool HasTitle {
      get { return hasTitle; }
    }
    public string Title {
      get { return title_; }
    }
    
    private bool hasSize;
    private long size_;
    public bool HasSize {
      get { return hasSize; }
    }
    public long Size {
      get { return size_; }
    }
    
    private bool hasDateAdded;
    private long dateAdded_;
    public bool HasDateAdded {
      get { return hasDateAdded; }
    }
    public long DateAdded {
      get { return dateAdded_; }
    }
    
    private bool hasDateModified;
    private long dateModified_;
    public bool HasDateModified {
      get { return hasDateModified; }
    }
    public long DateModified {
      get { return dateModified_; }
    }
    
    private bool hasAlbumName;
    private string albumName_ = "";
    public bool HasAlbumName {
      get { return hasAlbumName; }
    }
    public string AlbumName {
      get { return albumName_; }
    }
    
    private bool hasAlbumId;
    private long albumId_;
    public bool HasAlbumId {
      get { return hasAlbumId; }
    }
    public long AlbumId {
      get { return albumId_; }
    }
    
    private bool hasArtistName;
    private string artistName_ = "";
    public bool HasArtistName {
      get { return hasArtistName; }
    }
    public string ArtistName {
      get { return artistName_; }
    }
    
    private bool hasArtistId;
    private long artistId_;
    public bool HasArtistId {
      get { return hasArtistId; }
    }
    public long ArtistId {
      get { return artistId_; }
    }
    
    /// <summary>
    /// Byte count of the packed genres payload, excluding tag and length prefix. SerializedSize
    /// fills it and WriteTo writes it as the length, so it is only valid after SerializedSize has
    /// run.
    /// </summary>
    private int genresMemoizedSerializedSize;
    /// <summary>
    /// Genres keep their insertion order and may contain duplicates. BuildPartial freezes this list
    /// so a built message's genres can no longer be changed.
    /// </summary>
    private Google.ProtocolBuffers.Collections.PopsicleList<long> genres_ = new Google.ProtocolBuffers.Collections.PopsicleList<long>();
    /// <summary>
    /// Wraps the list as read-only, so callers of a built message cannot add or remove genres
    /// through this property.
    /// </summary>
    public scg::IList<long> GenresList {
      get { return pbc::Lists.AsReadOnly(genres_); }
    }
    public int GenresCount {
      get { return genres_.Count; }
    }
    /// <summary>
    /// Index must lie in 0..GenresCount-1; it goes straight to the list indexer with no check of
    /// its own.
    /// </summary>
    public long GetGenres(int index) {
      return genres_[index];
    }
    
    private bool hasComposerName;
    private string composerName_ = "";
    public bool HasComposerName {
      get { return hasComposerName; }
    }
    public string ComposerName {
      get { return composerName_; }
    }
    
    private bool hasDuration;
    private long duration_;
    public bool HasDuration {
      get { return hasDuration; }
    }
    public long Duration {
      get { return duration_; }
    }
    
    private bool hasTrackNo;
    private int trackNo_;
    public bool HasTrackNo {
      get { return hasTrackNo; }
    }
    public int TrackNo {
      get { return trackNo_; }
    }
    
    private bool hasYear;
    private int year_;
    public bool HasYear {
      get { return hasYear; }
    }
    public int Year {
      get { return year_; }
    }
    
    /// <summary>
    /// Empty message with no field present; it serializes to zero bytes.
    /// </summary>
    public static MediaAudio DefaultInstance {
      get {
        return defaultInstance; 
      }
    }
    
    public override MediaAudio DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override MediaAudio ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// No field is required, so there is never a missing-field condition and this is always true.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Emits present fields in field-number order, which matches the order SerializedSize adds them
    /// up.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      // Computed first so genresMemoizedSerializedSize is filled in before the packed genres
      // length is written below; the returned value itself is not needed here.
      int size = SerializedSize;
      if (HasId) {
        // SInt64 uses ZigZag encoding (0→0, -1→1, 1→2, -2→3), so small negative values stay one
        // byte instead of the ten bytes a plain negative varint needs.
        output.WriteSInt64(1, Id);
      }
      if (HasPath) {
        output.WriteString(2, Path);
      }
      if (HasDisplayName) {
        output.WriteString(3, DisplayName);
      }
      if (HasMimeType) {
        output.WriteString(4, MimeType);
      }
      if (HasTitle) {
        output.WriteString(5, Title);
      }
      if (HasSize) {
        output.WriteSInt64(6, Size);
      }
      if (HasDateAdded) {
        output.WriteSInt64(7, DateAdded);
      }
      if (HasDateModified) {
        output.WriteSInt64(8, DateModified);
      }
      if (HasAlbumName) {
        output.WriteString(9, AlbumName);
      }
      if (HasAlbumId) {
        // Named constants from field 10 on carry the same numbers as the literals used for fields
        // 1 to 9.
        output.WriteSInt64(AlbumIdFieldNumber, AlbumId);
      }
      if (HasArtistName) {
        output.WriteString(ArtistNameFieldNumber, ArtistName);
      }
      if (HasArtistId) {
        output.WriteSInt64(ArtistIdFieldNumber, ArtistId);
      }
      // An empty list writes nothing at all, not even a zero-length packed field.
      if (genres_.Count > 0) {
        // 106 is field 13 (13*8 = 104) plus wire type 2 for a length-delimited packed block.
        output.WriteRawVarint32(106);
        // Payload length in bytes, taken from the cache SerializedSize filled in; the element
        // count is not written.
        output.WriteRawVarint32((uint) genresMemoizedSerializedSize);
        foreach (long element in genres_) {
          // Elements are written back to back with no per-element tag; the reader recovers them by
          // reading until the length limit is reached.
          output.WriteSInt64NoTag(element);
        }
      }
      if (HasComposerName) {
        output.WriteString(ComposerNameFieldNumber, ComposerName);
      }
      if (HasDuration) {
        output.WriteSInt64(DurationFieldNumber, Duration);
      }
      if (HasTrackNo) {
        // Int32 is plain varint, so a negative track number or year costs ten bytes on the wire,
        // unlike the ZigZag fields.
        output.WriteInt32(TrackNoFieldNumber, TrackNo);
      }
      if (HasYear) {
        output.WriteInt32(YearFieldNumber, Year);
      }
    }
    /// <summary>
    /// Total encoded byte length, computed on first read and then cached. Each Compute*Size call
    /// counts tag plus value, e.g. Path "ab" costs 1 tag byte + 1 length byte + 2 data bytes = 4.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Returns the cached total; later reads skip the per-field work.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeSInt64Size(1, Id);
        }
        if (HasPath) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Path);
        }
        if (HasDisplayName) {
          size += pb::CodedOutputStream.ComputeStringSize(3, DisplayName);
        }
        if (HasMimeType) {
          size += pb::CodedOutputStream.ComputeStringSize(4, MimeType);
        }
        if (HasTitle) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Title);
        }
        if (HasSize) {
          size += pb::CodedOutputStream.ComputeSInt64Size(6, Size);
        }
        if (HasDateAdded) {
          size += pb::CodedOutputStream.ComputeSInt64Size(7, DateAdded);
        }
        if (HasDateModified) {
          size += pb::CodedOutputStream.ComputeSInt64Size(8, DateModified);
        }
        if (HasAlbumName) {
          size += pb::CodedOutputStream.ComputeStringSize(9, AlbumName);
        }
        if (HasAlbumId) {
          size += pb::CodedOutputStream.ComputeSInt64Size(AlbumIdFieldNumber, AlbumId);
        }
        if (HasArtistName) {
          size += pb::CodedOutputStream.ComputeStringSize(ArtistNameFieldNumber, ArtistName);
        }
        if (HasArtistId) {
          size += pb::CodedOutputStream.ComputeSInt64Size(ArtistIdFieldNumber, ArtistId);
        }
        {
          // Sums only the element bytes. For genres [1, -1, 64] the ZigZag values 2, 1 and 128
          // take 1, 1 and 2 bytes, so dataSize is 4.
          int dataSize = 0;
          foreach (long element in GenresList) {
            dataSize += pb::CodedOutputStream.ComputeSInt64SizeNoTag(element);
          }
          size += dataSize;
          if (genres_.Count != 0) {
            // Adds the one-byte tag 106 and the varint length prefix; for dataSize 4 that is 1 +
            // 1, so genres contribute 6 bytes. An empty list adds nothing, matching WriteTo.
            size += 1 + pb::CodedOutputStream.ComputeInt32SizeNoTag(dataSize);
          }
          // Cached even when the list is empty, so WriteTo always finds the value this pass
          // computed.
          genresMemoizedSerializedSize = dataSize;
        }
        if (HasComposerName) {
          size += pb::CodedOutputStream.ComputeStringSize(ComposerNameFieldNumber, ComposerName);
        }
        if (HasDuration) {
          size += pb::CodedOutputStream.ComputeSInt64Size(DurationFieldNumber, Duration);
        }
        if (HasTrackNo) {
          size += pb::CodedOutputStream.ComputeInt32Size(TrackNoFieldNumber, TrackNo);
        }
        if (HasYear) {
          size += pb::CodedOutputStream.ComputeInt32Size(YearFieldNumber, Year);
        }
        // Stores the total so this pass runs once per instance.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Each ParseFrom overload starts an empty builder, merges the input into it, and finishes with
    /// BuildParsed, so a fresh message is returned every time.
    /// </summary>
    public static MediaAudio ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MediaAudio ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MediaAudio ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MediaAudio ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MediaAudio ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MediaAudio ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then exactly that many bytes as one message, so
    /// several messages can follow one another in the same stream.
    /// </summary>
    public static MediaAudio ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static MediaAudio ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static MediaAudio ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MediaAudio ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    
    /// <summary>
    /// Two messages are equal only when each scalar field has the same presence flag and, where
    /// present, the same value, and the genres lists match element by element in order. An absent
    /// field is never compared by its default value.
    /// </summary>
    public override bool Equals(object obj) {
      MediaAudio other = obj as MediaAudio;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasPath != other.hasPath || (hasPath && !path_.Equals(other.path_))) return false;
      if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
      if (hasMimeType != other.hasMimeType || (hasMimeType && !mimeType_.Equals(other.mimeType_))) return false;
      if (hasTitle != other.hasTitle || (hasTitle && !title_.Equals(other.title_))) return false;
      if (hasSize != other.hasSize || (hasSize && !size_.Equals(other.size_))) return false;
      if (hasDateAdded != other.hasDateAdded || (hasDateAdded && !dateAdded_.Equals(other.dateAdded_))) return false;
      if (hasDateModified != other.hasDateModified || (hasDateModified && !dateModified_.Equals(other.dateModified_))) return false;
      if (hasAlbumName != other.hasAlbumName || (hasAlbumName && !albumName_.Equals(other.albumName_))) return false;
      if (hasAlbumId != other.hasAlbumId || (hasAlbumId && !albumId_.Equals(other.albumId_))) return false;
      if (hasArtistName != other.hasArtistName || (hasArtistName && !artistName_.Equals(other.artistName_))) return false;
      if (hasArtistId != other.hasArtistId || (hasArtistId && !artistId_.Equals(other.artistId_))) return false;
      // Genres are compared by count and then position by position, so [1,2] and [2,1] are not
      // equal.
      if(genres_.Count != other.genres_.Count) return false;
      for(int ix=0; ix < genres_.Count; ix++)
        if(!genres_[ix].Equals(other.genres_[ix])) return false;
      if (hasComposerName != other.hasComposerName || (hasComposerName && !composerName_.Equals(other.composerName_))) return false;
      if (hasDuration != other.hasDuration || (hasDuration && !duration_.Equals(other.duration_))) return false;
      if (hasTrackNo != other.hasTrackNo || (hasTrackNo && !trackNo_.Equals(other.trackNo_))) return false;
      if (hasYear != other.hasYear || (hasYear && !year_.Equals(other.year_))) return false;
      return true;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present field's hash, so equal messages always
    /// produce equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasPath) hash ^= path_.GetHashCode();
      if (hasDisplayName) hash ^= displayName_.GetHashCode();
      if (hasMimeType) hash ^= mimeType_.GetHashCode();
      if (hasTitle) hash ^= title_.GetHashCode();
      if (hasSize) hash ^= size_.GetHashCode();
      if (hasDateAdded) hash ^= dateAdded_.GetHashCode();
      if (hasDateModified) hash ^= dateModified_.GetHashCode();
      if (hasAlbumName) hash ^= albumName_.GetHashCode();
      if (hasAlbumId) hash ^= albumId_.GetHashCode();
      if (hasArtistName) hash ^= artistName_.GetHashCode();
      if (hasArtistId) hash ^= artistId_.GetHashCode();
      // XOR ignores order and cancels pairs, so [1,2] and [2,1] hash alike and [5,5] hashes like
      // an empty list; Equals still tells such cases apart.
      foreach(long i in genres_)
        hash ^= i.GetHashCode();
      if (hasComposerName) hash ^= composerName_.GetHashCode();
      if (hasDuration) hash ^= duration_.GetHashCode();
      if (hasTrackNo) hash ^= trackNo_.GetHashCode();
      if (hasYear) hash ^= year_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Writes the text form using schema field names; the presence flag passed with each scalar
    /// lets PrintField decide whether that field appears.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("path", hasPath, path_, writer);
      PrintField("display_name", hasDisplayName, displayName_, writer);
      PrintField("mime_type", hasMimeType, mimeType_, writer);
      PrintField("title", hasTitle, title_, writer);
      PrintField("size", hasSize, size_, writer);
      PrintField("date_added", hasDateAdded, dateAdded_, writer);
      PrintField("date_modified", hasDateModified, dateModified_, writer);
      PrintField("album_name", hasAlbumName, albumName_, writer);
      PrintField("album_id", hasAlbumId, albumId_, writer);
      PrintField("artist_name", hasArtistName, artistName_, writer);
      PrintField("artist_id", hasArtistId, artistId_, writer);
      PrintField("genres", genres_, writer);
      PrintField("composer_name", hasComposerName, composerName_, writer);
      PrintField("duration", hasDuration, duration_, writer);
      PrintField("track_no", hasTrackNo, trackNo_, writer);
      PrintField("year", hasYear, year_, writer);
    }
    #region MessageLite Members
    /// <summary>
    /// Entry point for building a message from scratch; the builder begins empty, like
    /// DefaultInstance.
    /// </summary>
    public static Builder CreateBuilder() {
      return new Builder();
    }

    public override Builder CreateBuilderForType() {
      return new Builder();
    }

    /// <summary>
    /// Copies every present field and all genres of prototype into a new builder, so edits to the
    /// builder leave prototype untouched.
    /// </summary>
    public static Builder CreateBuilder(MediaAudio prototype) {
      return new Builder().MergeFrom(prototype);
    }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    #endregion
    
    /// <summary>
    /// Runs once before first use of the type, so DefaultInstance is ready before any builder
    /// compares against it.
    /// </summary>
    static MediaAudio() {
      defaultInstance = new Builder().BuildPartial();
      // The comparison itself is discarded; only the read of Audio.Descriptor matters, since
      // touching it runs Audio's static initialization.
      object.ReferenceEquals(Audio.Descriptor, null);
    }

    /// <summary>
    /// Mutable companion that sets fields on its private result and hands it out once through
    /// BuildPartial. Every setter returns the builder so calls can be chained.
    /// </summary>
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<MediaAudio, Builder> {
      /// <summary>
      /// The message under construction; null after BuildPartial until Clear replaces it.
      /// </summary>
      private MediaAudio result = new MediaAudio();
      
      public Builder() {}
      
      protected override MediaAudio MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Drops the current message for a fresh empty one, which also makes the builder usable again
      /// after a build.
      /// </summary>
      public override Builder Clear() {
        result = new MediaAudio();
        return this;
      }
      
      /// <summary>
      /// New builder merged from the current result, so the copy and the original can then change
      /// independently.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public override MediaAudio DefaultInstanceForType {
        get { return MediaAudio.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes genres, returns the built instance and forgets it, so a second build throws
      /// instead of handing out the same object twice.
      /// </summary>
      public override MediaAudio BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezes the list so no later writer can add or change genres in the returned message.
        result.genres_.MakeReadOnly();
        MediaAudio returnMe = result;
        // Detaching here keeps this builder from changing the message after it has been returned.
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Routes a MediaAudio to the typed merge below; any other message type goes to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is MediaAudio) {
          return MergeFrom((MediaAudio) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(MediaAudio other) {
        // Merging the empty default message changes nothing, so the reference check returns early.
        if (other == global::com.norvitec.pmp.models.MediaAudio.DefaultInstance) return this;
        // Scalars are copied only when other has them set, so absent fields in other leave this
        // builder's values as they are; present ones overwrite them.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasPath) {
          Path = other.Path;
        }
        if (other.HasDisplayName) {
          DisplayName = other.DisplayName;
        }
        if (other.HasMimeType) {
          MimeType = other.MimeType;
        }
        if (other.HasTitle) {
          Title = other.Title;
        }
        if (other.HasSize) {
          Size = other.Size;
        }
        if (other.HasDateAdded) {
          DateAdded = other.DateAdded;
        }
        if (other.HasDateModified) {
          DateModified = other.DateModified;
        }
        if (other.HasAlbumName) {
          AlbumName = other.AlbumName;
        }
        if (other.HasAlbumId) {
          AlbumId = other.AlbumId;
        }
        if (other.HasArtistName) {
          ArtistName = other.ArtistName;
        }
        if (other.HasArtistId) {
          ArtistId = other.ArtistId;
        }
        // Genres are appended, not replaced: merging [2,3] into a builder holding [1] gives
        // [1,2,3].
        if (other.genres_.Count != 0) {
          base.AddRange(other.genres_, result.genres_);
        }
        if (other.HasComposerName) {
          ComposerName = other.ComposerName;
        }
        if (other.HasDuration) {
          Duration = other.Duration;
        }
        if (other.HasTrackNo) {
          TrackNo = other.TrackNo;
        }
        if (other.HasYear) {
          Year = other.Year;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag after tag until end of input or an end-group tag. A field seen again overwrites
      /// the earlier value, while genres blocks keep adding.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag gives 0 once the input or the current limit is used up, which ends a normal
            // parse.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag closes an enclosing group, so parsing of this message stops
              // there.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags not matched below, including genres sent one element per tag as tag 104, go
              // to the base class instead of being stored in any field.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 8 is field 1 with varint wire type 0 (1*8+0); ZigZag decoding mirrors
            // WriteSInt64.
            case 8: {
              Id = input.ReadSInt64();
              break;
            }
            case 18: {
              Path = input.ReadString();
              break;
            }
            case 26: {
              DisplayName = input.ReadString();
              break;
            }
            case 34: {
              MimeType = input.ReadString();
              break;
            }
            case 42: {
              Title = input.ReadString();
              break;
            }
            case 48: {
              Size = input.ReadSInt64();
              break;
            }
            case 56: {
              DateAdded = input.ReadSInt64();
              break;
            }
            case 64: {
              DateModified = input.ReadSInt64();
              break;
            }
            case 74: {
              AlbumName = input.ReadString();
              break;
            }
            case 80: {
              AlbumId = input.ReadSInt64();
              break;
            }
            case 90: {
              ArtistName = input.ReadString();
              break;
            }
            case 96: {
              ArtistId = input.ReadSInt64();
              break;
            }
            // Packed genres: a byte length, then ZigZag values with no tags between them.
            case 106: {
              int length = input.ReadInt32();
              // Limits reads to this block so ReachedLimit marks its end; the previous limit is
              // kept so it can be restored.
              int oldLimit = input.PushLimit(length);
              while (!input.ReachedLimit) {
                // AddGenres appends, so each packed block read extends the list rather than
                // replacing it.
                AddGenres(input.ReadSInt64());
              }
              // Restores the outer limit, letting parsing continue with the fields after the
              // block.
              input.PopLimit(oldLimit);
              break;
            }
            case 114: {
              ComposerName = input.ReadString();
              break;
            }
            case 120: {
              Duration = input.ReadSInt64();
              break;
            }
            // Field 16 varint gives tag 128, which is two bytes on the wire but compared here as
            // the decoded number.
            case 128: {
              TrackNo = input.ReadInt32();
              break;
            }
            case 136: {
              Year = input.ReadInt32();
              break;
            }
          }
        }
      }

      
      public bool HasId {
        get { return result.hasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Sets the value and marks it present, so even 0 is written and compared.
      /// </summary>
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and resets to the default, making the field absent exactly as in a fresh
      /// builder.
      /// </summary>
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasPath {
        get { return result.HasPath; }
      }
      public string Path {
        get { return result.Path; }
        set { SetPath(value); }
      }
      public Builder SetPath(string value) {
        // Null is rejected with an exception before anything changes, so the field keeps its old
        // state; an empty string is accepted and counts as present.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPath = true;
        result.path_ = value;
        return this;
      }
      /// <summary>
      /// The field becomes absent and its value goes back to "", so it is no longer written.
      /// </summary>
      public Builder ClearPath() {
        result.hasPath = false;
        result.path_ = "";
        return this;
      }
      
      public bool HasDisplayName {
        get { return result.HasDisplayName; }
      }
      public string DisplayName {
        get { return result.DisplayName; }
        set { SetDisplayName(value); }
      }
      public Builder SetDisplayName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDisplayName = true;
        result.displayName_ = value;
        return this;
      }
      public Builder ClearDisplayName() {
        result.hasDisplayName = false;
        result.displayName_ = "";
        return this;
      }
      
      public bool HasMimeType {
        get { return result.HasMimeType; }
      }
      public string MimeType {
        get { return result.MimeType; }
        set { SetMimeType(value); }
      }
      public Builder SetMimeType(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMimeType = true;
        result.mimeType_ = value;
        return this;
      }
      public Builder ClearMimeType() {
        result.hasMimeType = false;
        result.mimeType_ = "";
        return this;
      }
      
      public bool HasTitle {
        get { return result.HasTitle; }
      }
      public string Title {
        get { return result.Title; }
        set { SetTitle(value); }
      }
      public Builder SetTitle(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTitle = true;
        result.title_ = value;
        return this;
      }
      public Builder ClearTitle() {
        result.hasTitle = false;
        result.title_ = "";
        return this;
      }
      
      public bool HasSize {
        get { return result.HasSize; }
      }
      public long Size {
        get { return result.Size; }
        set { SetSize(value); }
      }
      public Builder SetSize(long value) {
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      public Builder ClearSize() {
        result.hasSize = false;
        result.size_ = 0L;
        return this;
      }
      
      public bool HasDateAdded {
        get { return result.HasDateAdded; }
      }
      public long DateAdded {
        get { return result.DateAdded; }
        set { SetDateAdded(value); }
      }
      public Builder SetDateAdded(long value) {
        result.hasDateAdded = true;
        result.dateAdded_ = value;
        return this;
      }
      public Builder ClearDateAdded() {
        result.hasDateAdded = false;
        result.dateAdded_ = 0L;
        return this;
      }
      
      public bool HasDateModified {
        get { return result.HasDateModified; }
      }
      public long DateModified {
        get { return result.DateModified; }
        set { SetDateModified(value); }
      }
      public Builder SetDateModified(long value) {
        result.hasDateModified = true;
        result.dateModified_ = value;
        return this;
      }
      public Builder ClearDateModified() {
        result.hasDateModified = false;
        result.dateModified_ = 0L;
        return this;
      }
      
      public bool HasAlbumName {
        get { return result.HasAlbumName; }
      }
      public string AlbumName {
        get { return result.AlbumName; }
        set { SetAlbumName(value); }
      }
      public Builder SetAlbumName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAlbumName = true;
        result.albumName_ = value;
        return this;
      }
      public Builder ClearAlbumName() {
        result.hasAlbumName = false;
        result.albumName_ = "";
        return this;
      }
      
      public bool HasAlbumId {
        get { return result.HasAlbumId; }
      }
      public long AlbumId {
        get { return result.AlbumId; }
        set { SetAlbumId(value); }
      }
      public Builder SetAlbumId(long value) {
        result.hasAlbumId = true;
        result.albumId_ = value;
        return this;
      }
      public Builder ClearAlbumId() {
        result.hasAlbumId = false;
        result.albumId_ = 0L;
        return this;
      }
      
      public bool HasArtistName {
        get { return result.HasArtistName; }
      }
      public string ArtistName {
        get { return result.ArtistName; }
        set { SetArtistName(value); }
      }
      public Builder SetArtistName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasArtistName = true;
        result.artistName_ = value;
        return this;
      }
      public Builder ClearArtistName() {
        result.hasArtistName = false;
        result.artistName_ = "";
        return this;
      }
      
      public bool HasArtistId {
        get { return result.HasArtistId; }
      }
      public long ArtistId {
        get { return result.ArtistId; }
        set { SetArtistId(value); }
      }
      public Builder SetArtistId(long value) {
        result.hasArtistId = true;
        result.artistId_ = value;
        return this;
      }
      public Builder ClearArtistId() {
        result.hasArtistId = false;
        result.artistId_ = 0L;
        return this;
      }
      
      /// <summary>
      /// Returns the builder's own mutable list, not a copy, so changes made through it go into the
      /// message being built.
      /// </summary>
      public pbc::IPopsicleList<long> GenresList {
        get { return result.genres_; }
      }
      public int GenresCount {
        get { return result.GenresCount; }
      }
      public long GetGenres(int index) {
        return result.GetGenres(index);
      }
      /// <summary>
      /// Replaces an existing element; index must already be in range, as this never grows the
      /// list.
      /// </summary>
      public Builder SetGenres(int index, long value) {
        result.genres_[index] = value;
        return this;
      }
      /// <summary>
      /// Appends one genre; duplicates are kept and written again.
      /// </summary>
      public Builder AddGenres(long value) {
        result.genres_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends all values in the enumeration order after the existing genres.
      /// </summary>
      public Builder AddRangeGenres(scg::IEnumerable<long> values) {
        base.AddRange(values, result.genres_);
        return this;
      }
      /// <summary>
      /// Empties the list, so no genres block is written for the message.
      /// </summary>
      public Builder ClearGenres() {
        result.genres_.Clear();
        return this;
      }
      
      public bool HasComposerName {
        get { return result.HasComposerName; }
      }
      public string ComposerName {
        get { return result.ComposerName; }
        set { SetComposerName(value); }
      }
      public Builder SetComposerName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasComposerName = true;
        result.composerName_ = value;
        return this;
      }
      public Builder ClearComposerName() {
        result.hasComposerName = false;
        result.composerName_ = "";
        return this;
      }
      
      public bool HasDuration {
        get { return result.HasDuration; }
      }
      public long Duration {
        get { return result.Duration; }
        set { SetDuration(value); }
      }
      public Builder SetDuration(long value) {
        result.hasDuration = true;
        result.duration_ = value;
        return this;
      }
      public Builder ClearDuration() {
        result.hasDuration = false;
        result.duration_ = 0L;
        return this;
      }
      
      public bool HasTrackNo {
        get { return result.HasTrackNo; }
      }
      public int TrackNo {
        get { return result.TrackNo; }
        set { SetTrackNo(value); }
      }
      /// <summary>
      /// TrackNo and Year take int, not long, and are written as plain varints rather than ZigZag.
      /// </summary>
      public Builder SetTrackNo(int value) {
        result.hasTrackNo = true;
        result.trackNo_ = value;
        return this;
      }
      public Builder ClearTrackNo() {
        result.hasTrackNo = false;
        result.trackNo_ = 0;
        return this;
      }
      
      public bool HasYear {
        get { return result.HasYear; }
      }
      public int Year {
        get { return result.Year; }
        set { SetYear(value); }
      }
      public Builder SetYear(int value) {
        result.hasYear = true;
        result.year_ = value;
        return this;
      }
      public Builder ClearYear() {
        result.hasYear = false;
        result.year_ = 0;
        return this;
      }
    }
  }
  
  
}
