/*
 * Holds one media-image record as an immutable protocol buffers lite message with seventeen
 * optional fields: seven strings, five zigzag-encoded 64-bit integers, two doubles, two int32
 * values and one byte string, each paired with a presence flag. The nested Builder writes directly
 * into a private MediaImage instance, and BuildPartial hands that instance out and drops the
 * builder's reference to it. Parsing goes the other way: each static ParseFrom overload creates a
 * Builder, feeds bytes to MergeFrom, whose tag switch calls the same setters, and then builds.
 * Writing, size computation, equality, hashing and printing look only at fields whose presence
 * flag is set. The serialized size is computed once and cached on the message.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  /// <summary>
  /// Message type with no public setters; every value reaches the private fields through the nested
  /// Builder, so an instance handed out by BuildPartial no longer changes, and the cached size
  /// stays valid.
  /// </summary>
  public sealed class MediaImage : pb::GeneratedMessageLite<MediaImage, MediaImage.Builder> {
    /// <summary>
    /// Shared empty message whose presence flags are all false. The merge and builder code use it
    /// as a "nothing to copy" marker, compared by reference.
    /// </summary>
    private static readonly MediaImage defaultInstance = new Builder().BuildPartial();

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    static MediaImage() {
      // Reads Image.Descriptor only for its side effect: the getter runs, and so does that type's
      // static initialization, before MediaImage is first used. The comparison result is
      // discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Image.Descriptor, null);
    }

    /// <summary>
    /// Unset string fields start as "" and the byte field as ByteString.Empty, so getters never
    /// return null for a field that was never set. Numeric fields keep the CLR default of zero. The
    /// size cache starts at -1, meaning "not yet computed".
    /// </summary>
    public MediaImage() {
      path_ = "";
      displayName_ = "";
      mimeType_ = "";
      title_ = "";
      description_ = "";
      picasa_ = "";
      bucketName_ = "";
      thumbnail_ = pb::ByteString.Empty;
      memoizedSerializedSize = -1;
    }

    /// <summary>
    /// Sentinel -1 means no size has been computed yet. Any non-negative value is returned as-is by
    /// SerializedSize, which is correct only because a built message never changes.
    /// </summary>
    private int memoizedSerializedSize;

    /// <summary>
    /// Field numbers are the protobuf wire identifiers. Changing one breaks compatibility with data
    /// already written, and it must match the literal numbers used in WriteTo, SerializedSize and
    /// the tag switch in Builder.MergeFrom.
    /// </summary>
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    public bool HasId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasId; }
    }
    /// <summary>
    /// Returns 0 when HasId is false, so only HasId tells an explicit 0 apart from an absent value.
    /// </summary>
    public long Id {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return id_; }
    }

    public const int PathFieldNumber = 2;
    private bool hasPath;
    private string path_;
    public bool HasPath {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasPath; }
    }
    public string Path {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return path_; }
    }

    public const int DisplayNameFieldNumber = 3;
    private bool hasDisplayName;
    private string displayName_;
    public bool HasDisplayName {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasDisplayName; }
    }
    public string DisplayName {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return displayName_; }
    }

    public const int MimeTypeFieldNumber = 4;
    private bool hasMimeType;
    private string mimeType_;
    public bool HasMimeType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasMimeType; }
    }
    public string MimeType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return mimeType_; }
    }

    public const int TitleFieldNumber = 5;
    private bool hasTitle;
    private string title_;
    public bool HasTitle {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasTitle; }
    }
    public string Title {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return title_; }
    }

    /// <summary>
    /// Written as sint64, like Id, DateAdded, DateModified and DateTaken. ZigZag encoding keeps
    /// small negative numbers short: -1 encodes as 1 and 1 as 2, so both take one varint byte.
    /// </summary>
    public const int SizeFieldNumber = 6;
    private bool hasSize;
    private long size_;
    public bool HasSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasSize; }
    }
    public long Size {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return size_; }
    }

    public const int DateAddedFieldNumber = 7;
    private bool hasDateAdded;
    private long dateAdded_;
    public bool HasDateAdded {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasDateAdded; }
    }
    public long DateAdded {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return dateAdded_; }
    }

    public const int DateModifiedFieldNumber = 8;
    private bool hasDateModified;
    private long dateModified_;
    public bool HasDateModified {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasDateModified; }
    }
    public long DateModified {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return dateModified_; }
    }

    public const int DescriptionFieldNumber = 9;
    private bool hasDescription;
    private string description_;
    public bool HasDescription {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasDescription; }
    }
    public string Description {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return description_; }
    }

    public const int PicasaFieldNumber = 10;
    private bool hasPicasa;
    private string picasa_;
    public bool HasPicasa {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasPicasa; }
    }
    public string Picasa {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return picasa_; }
    }

    public const int BucketNameFieldNumber = 11;
    private bool hasBucketName;
    private string bucketName_;
    public bool HasBucketName {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasBucketName; }
    }
    public string BucketName {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return bucketName_; }
    }

    public const int DateTakenFieldNumber = 12;
    private bool hasDateTaken;
    private long dateTaken_;
    public bool HasDateTaken {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasDateTaken; }
    }
    public long DateTaken {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return dateTaken_; }
    }

    /// <summary>
    /// Latitude and Longitude travel as fixed 8-byte doubles. Their size is therefore always 9
    /// bytes, one tag byte plus eight value bytes, whatever the value.
    /// </summary>
    public const int LatitudeFieldNumber = 13;
    private bool hasLatitude;
    private double latitude_;
    public bool HasLatitude {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasLatitude; }
    }
    public double Latitude {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return latitude_; }
    }

    public const int LongitudeFieldNumber = 14;
    private bool hasLongitude;
    private double longitude_;
    public bool HasLongitude {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasLongitude; }
    }
    public double Longitude {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return longitude_; }
    }

    /// <summary>
    /// Encoded as a plain int32 varint rather than zigzag. Non-negative values stay short, but a
    /// negative value is sign-extended to ten bytes on the wire.
    /// </summary>
    public const int IsPrivateFieldNumber = 15;
    private bool hasIsPrivate;
    private int isPrivate_;
    public bool HasIsPrivate {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasIsPrivate; }
    }
    public int IsPrivate {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return isPrivate_; }
    }

    /// <summary>
    /// Field 16 is the first one whose tag no longer fits in one varint byte, so its key costs two
    /// bytes on the wire.
    /// </summary>
    public const int OrientationFieldNumber = 16;
    private bool hasOrientation;
    private int orientation_;
    public bool HasOrientation {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasOrientation; }
    }
    public int Orientation {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return orientation_; }
    }

    /// <summary>
    /// Raw bytes set through the builder; the empty ByteString default is returned when
    /// HasThumbnail is false.
    /// </summary>
    public const int ThumbnailFieldNumber = 17;
    private bool hasThumbnail;
    private pb::ByteString thumbnail_;
    public bool HasThumbnail {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return hasThumbnail; }
    }
    public pb::ByteString Thumbnail {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return thumbnail_; }
    }

    /// <summary>
    /// Returns true whatever fields are present, so building or parsing never fails for a missing
    /// field of this message.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Emits present fields in ascending field-number order, which is the order the protobuf
    /// encoding recommends. A field whose flag is false writes nothing, even if its value is
    /// non-default.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Presence rather than value decides output. A field set to 0 or "" is still written (tag
      // plus a zero or empty payload), while an unset field is skipped entirely.
      if (HasId) {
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
      if (HasDescription) {
        output.WriteString(9, Description);
      }
      if (HasPicasa) {
        output.WriteString(10, Picasa);
      }
      if (HasBucketName) {
        output.WriteString(11, BucketName);
      }
      if (HasDateTaken) {
        output.WriteSInt64(12, DateTaken);
      }
      if (HasLatitude) {
        // WriteDouble always emits eight little-endian bytes, matching the fixed 9-byte size
        // counted for field 13 in SerializedSize.
        output.WriteDouble(13, Latitude);
      }
      if (HasLongitude) {
        output.WriteDouble(14, Longitude);
      }
      if (HasIsPrivate) {
        // IsPrivate and Orientation use WriteInt32. Parsers must read them with ReadInt32, not
        // zigzag, as the Builder does for tags 120 and 128.
        output.WriteInt32(15, IsPrivate);
      }
      if (HasOrientation) {
        output.WriteInt32(16, Orientation);
      }
      if (HasThumbnail) {
        // Thumbnail is written length-delimited: the key, a varint byte count, then the bytes
        // unchanged.
        output.WriteBytes(17, Thumbnail);
      }
    }
    
    /// <summary>
    /// Sums the encoded size of each present field and caches it. For example, Path "abc" costs 1
    /// tag byte + 1 length byte + 3 UTF-8 bytes = 5. Id 150 becomes zigzag 300, which takes 2
    /// varint bytes, plus 1 tag byte = 3. Orientation 1 costs 2 tag bytes + 1 = 3.
    /// </summary>
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        int size = memoizedSerializedSize;
        // Cached result short-circuits every later call; recomputation is impossible because
        // nothing resets the field to -1.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // ComputeSInt64Size counts the tag bytes plus the zigzag varint length, between 1 and 10
          // bytes for the value.
          size += pb::CodedOutputStream.ComputeSInt64Size(1, Id);
        }
        if (HasPath) {
          // ComputeStringSize counts UTF-8 bytes, not characters. A two-character string with a
          // non-ASCII letter can therefore take more than two payload bytes.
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
        if (HasDescription) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Description);
        }
        if (HasPicasa) {
          size += pb::CodedOutputStream.ComputeStringSize(10, Picasa);
        }
        if (HasBucketName) {
          size += pb::CodedOutputStream.ComputeStringSize(11, BucketName);
        }
        if (HasDateTaken) {
          size += pb::CodedOutputStream.ComputeSInt64Size(12, DateTaken);
        }
        if (HasLatitude) {
          size += pb::CodedOutputStream.ComputeDoubleSize(13, Latitude);
        }
        if (HasLongitude) {
          size += pb::CodedOutputStream.ComputeDoubleSize(14, Longitude);
        }
        if (HasIsPrivate) {
          size += pb::CodedOutputStream.ComputeInt32Size(15, IsPrivate);
        }
        if (HasOrientation) {
          // Field numbers 16 and 17 carry two-byte keys, so their entries are one byte larger than
          // the same value in fields 1 to 15.
          size += pb::CodedOutputStream.ComputeInt32Size(16, Orientation);
        }
        if (HasThumbnail) {
          size += pb::CodedOutputStream.ComputeBytesSize(17, Thumbnail);
        }
        // Stores the total for reuse by WriteTo and any later caller. An empty message caches 0,
        // which is a valid value and distinct from the -1 sentinel.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts from the runtime type's hash and XORs in each present field's hash. Absent fields
      // contribute nothing, which keeps the hash consistent with Equals, where absent fields must
      // match only in absence.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasPath) hash ^= path_.GetHashCode();
      if (hasDisplayName) hash ^= displayName_.GetHashCode();
      if (hasMimeType) hash ^= mimeType_.GetHashCode();
      if (hasTitle) hash ^= title_.GetHashCode();
      if (hasSize) hash ^= size_.GetHashCode();
      if (hasDateAdded) hash ^= dateAdded_.GetHashCode();
      if (hasDateModified) hash ^= dateModified_.GetHashCode();
      if (hasDescription) hash ^= description_.GetHashCode();
      if (hasPicasa) hash ^= picasa_.GetHashCode();
      if (hasBucketName) hash ^= bucketName_.GetHashCode();
      if (hasDateTaken) hash ^= dateTaken_.GetHashCode();
      if (hasLatitude) hash ^= latitude_.GetHashCode();
      if (hasLongitude) hash ^= longitude_.GetHashCode();
      if (hasIsPrivate) hash ^= isPrivate_.GetHashCode();
      if (hasOrientation) hash ^= orientation_.GetHashCode();
      if (hasThumbnail) hash ^= thumbnail_.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      MediaImage other = obj as MediaImage;
      if (other == null) return false;
      // Each line fails on a presence mismatch before comparing values. An instance with Path
      // explicitly set to "" is therefore not equal to one that never set Path, even though both
      // getters return "".
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasPath != other.hasPath || (hasPath && !path_.Equals(other.path_))) return false;
      if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
      if (hasMimeType != other.hasMimeType || (hasMimeType && !mimeType_.Equals(other.mimeType_))) return false;
      if (hasTitle != other.hasTitle || (hasTitle && !title_.Equals(other.title_))) return false;
      if (hasSize != other.hasSize || (hasSize && !size_.Equals(other.size_))) return false;
      if (hasDateAdded != other.hasDateAdded || (hasDateAdded && !dateAdded_.Equals(other.dateAdded_))) return false;
      if (hasDateModified != other.hasDateModified || (hasDateModified && !dateModified_.Equals(other.dateModified_))) return false;
      if (hasDescription != other.hasDescription || (hasDescription && !description_.Equals(other.description_))) return false;
      if (hasPicasa != other.hasPicasa || (hasPicasa && !picasa_.Equals(other.picasa_))) return false;
      if (hasBucketName != other.hasBucketName || (hasBucketName && !bucketName_.Equals(other.bucketName_))) return false;
      if (hasDateTaken != other.hasDateTaken || (hasDateTaken && !dateTaken_.Equals(other.dateTaken_))) return false;
      // double.Equals treats two NaN values as equal, unlike the == operator, so messages holding
      // NaN coordinates can still compare equal.
      if (hasLatitude != other.hasLatitude || (hasLatitude && !latitude_.Equals(other.latitude_))) return false;
      if (hasLongitude != other.hasLongitude || (hasLongitude && !longitude_.Equals(other.longitude_))) return false;
      if (hasIsPrivate != other.hasIsPrivate || (hasIsPrivate && !isPrivate_.Equals(other.isPrivate_))) return false;
      if (hasOrientation != other.hasOrientation || (hasOrientation && !orientation_.Equals(other.orientation_))) return false;
      if (hasThumbnail != other.hasThumbnail || (hasThumbnail && !thumbnail_.Equals(other.thumbnail_))) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Passes snake_case names with each flag and value, in field-number order, to the base
      // class's PrintField for the text dump.
      PrintField("id", hasId, id_, writer);
      PrintField("path", hasPath, path_, writer);
      PrintField("display_name", hasDisplayName, displayName_, writer);
      PrintField("mime_type", hasMimeType, mimeType_, writer);
      PrintField("title", hasTitle, title_, writer);
      PrintField("size", hasSize, size_, writer);
      PrintField("date_added", hasDateAdded, dateAdded_, writer);
      PrintField("date_modified", hasDateModified, dateModified_, writer);
      PrintField("description", hasDescription, description_, writer);
      PrintField("picasa", hasPicasa, picasa_, writer);
      PrintField("bucket_name", hasBucketName, bucketName_, writer);
      PrintField("date_taken", hasDateTaken, dateTaken_, writer);
      PrintField("latitude", hasLatitude, latitude_, writer);
      PrintField("longitude", hasLongitude, longitude_, writer);
      PrintField("is_private", hasIsPrivate, isPrivate_, writer);
      PrintField("orientation", hasOrientation, orientation_, writer);
      PrintField("thumbnail", hasThumbnail, thumbnail_, writer);
    }

    public static MediaImage ParseFrom(pb::ByteString data) {
      // All ParseFrom overloads follow the same path: a fresh Builder merges the input through the
      // tag switch below, and BuildParsed from the base builder produces the message. The cast is
      // needed because the base MergeFrom returns the generic builder type.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MediaImage ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MediaImage ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static MediaImage ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MediaImage ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MediaImage ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Delimited variants expect a varint length prefix before the message bytes, so several
    /// messages can be read one after another from the same stream.
    /// </summary>
    public static MediaImage ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static MediaImage ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static MediaImage ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MediaImage ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    } 
    
    /// <summary>
    /// Every builder starts from an empty MediaImage of its own, never from the shared default
    /// instance.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }

    /// <summary>
    /// Copies the present fields of this message into a new builder. The message itself stays
    /// unchanged, and later builder edits do not affect it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() { return new Builder(); }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(MediaImage prototype) {
      // MergeFrom copies only fields whose flag is set, so the new builder's presence flags mirror
      // the prototype's exactly.
      return new Builder().MergeFrom(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override MediaImage DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    protected override MediaImage ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static MediaImage DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Mutable single-use construction helper. Setters write straight into result, and Build or
    /// BuildPartial hands that object out. Afterwards result is null, and property access or Set
    /// and Clear calls fail with a null dereference until Clear installs a new message.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<MediaImage, Builder> {
      /// <summary>
      /// The message under construction, owned by this builder until BuildPartial transfers it to
      /// the caller.
      /// </summary>
      private MediaImage result;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        // Each builder gets its own instance, so two builders never share field storage.
        result = new MediaImage();
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clear() {
        // Replaces rather than resets the message, so any instance already handed out by
        // BuildPartial keeps its values. It also makes a used builder usable again.
        result = new MediaImage();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      protected override MediaImage MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute] 
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        // Produces an independent builder holding the same present fields; edits to either builder
        // afterwards do not reach the other.
        return new Builder().MergeFrom(result);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override MediaImage DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return MediaImage.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override MediaImage BuildPartial() {
        // A null result means the message was already handed out. Throwing here stops a second
        // call from returning null or a shared object.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        MediaImage returnMe = result;
        // Dropping the reference is what makes the returned message effectively immutable: no
        // builder can reach its fields any more.
        result = null;
        return returnMe;
      }
      
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Typed dispatch: a MediaImage gets the field-by-field copy, and any other message type
        // goes to the base class's generic merge.
        if (other is MediaImage) {
          return MergeFrom((MediaImage) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(MediaImage other) {
        // Merging the shared empty instance has nothing to copy, so it returns at once. The check
        // is by reference, so an empty message that is a different object still walks the field
        // list harmlessly.
        if (other == global::com.norvitec.pmp.models.MediaImage.DefaultInstance) return this;
        // Only present fields overwrite. If this builder holds Title "a" and other has only Size
        // 10, the result keeps Title "a" and gains Size 10. Fields absent in other are never
        // cleared.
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
        if (other.HasDescription) {
          Description = other.Description;
        }
        if (other.HasPicasa) {
          Picasa = other.Picasa;
        }
        if (other.HasBucketName) {
          BucketName = other.BucketName;
        }
        if (other.HasDateTaken) {
          DateTaken = other.DateTaken;
        }
        if (other.HasLatitude) {
          Latitude = other.Latitude;
        }
        if (other.HasLongitude) {
          Longitude = other.Longitude;
        }
        if (other.HasIsPrivate) {
          IsPrivate = other.IsPrivate;
        }
        if (other.HasOrientation) {
          Orientation = other.Orientation;
        }
        if (other.HasThumbnail) {
          Thumbnail = other.Thumbnail;
        }
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads key after key until end of input or an end-group key. A field that appears twice
        // keeps its last value, because each case simply calls the setter again.
        while (true) {
          // Each key is (field number << 3) | wire type: 0 is varint, 1 is fixed 8 bytes, 2 is
          // length-delimited. For example, 18 = 2 << 3 | 2 for Path, and 105 = 13 << 3 | 1 for
          // Latitude.
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag yields 0 once the input is exhausted, which is the normal end of a top-level
            // message.
            case 0: {
              return this;
            }
            default: {
              // An end-group key ends parsing of this message when it is embedded as a group
              // inside another message. The caller's stream checks whether the group matched.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Keys not listed below, including a known field number arriving with an unexpected
              // wire type such as 10 for field 1, are handed to the base class instead of the
              // typed setters.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              // Tag 8 is field 1 as a varint; reading it as zigzag matches WriteSInt64 on the
              // writing side.
              Id = input.ReadSInt64();
              break;
            }
            case 18: {
              // The string setter rejects null, so this relies on ReadString returning a string
              // object, possibly empty, for every length-delimited value.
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
              Description = input.ReadString();
              break;
            }
            case 82: {
              Picasa = input.ReadString();
              break;
            }
            case 90: {
              BucketName = input.ReadString();
              break;
            }
            case 96: {
              DateTaken = input.ReadSInt64();
              break;
            }
            // 105 and 113 carry wire type 1, the fixed eight-byte form that ReadDouble consumes.
            case 105: {
              Latitude = input.ReadDouble();
              break;
            }
            case 113: {
              Longitude = input.ReadDouble();
              break;
            }
            case 120: {
              IsPrivate = input.ReadInt32();
              break;
            }
            // Tags 128 and 138 are the two-byte keys for fields 16 and 17: 16 << 3 | 0 and 17 << 3
            // | 2.
            case 128: {
              Orientation = input.ReadInt32();
              break;
            }
            // Thumbnail bytes are stored as read, with no length limit imposed here.
            case 138: {
              Thumbnail = input.ReadBytes();
              break;
            }
          }
        }
      }
      
      
      public bool HasId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasId; }
      }
      /// <summary>
      /// Builder properties forward to result, so they show the live state of the message being
      /// built and fail once BuildPartial has run.
      /// </summary>
      public long Id {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Id; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetId(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetId(long value) {
        // The flag is set before the value; both happen on the same object with no intervening
        // call, so neither order leaves a visible partial state.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearId() {
        result.hasId = false;
        // Clearing restores the default so that the getter, Equals, the hash and serialization all
        // treat the field as never set.
        result.id_ = 0L;
        return this;
      }
      
      public bool HasPath {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasPath; }
      }
      public string Path {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Path; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetPath(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetPath(string value) {
        // Throws before touching the flag, so passing null leaves Path and HasPath exactly as they
        // were. Setting "" is allowed and marks the field present, which costs two bytes on the
        // wire.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPath = true;
        result.path_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearPath() {
        result.hasPath = false;
        // Resets to "" rather than null, keeping the guarantee that string getters never return
        // null.
        result.path_ = "";
        return this;
      }
      
      public bool HasDisplayName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasDisplayName; }
      }
      public string DisplayName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.DisplayName; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetDisplayName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDisplayName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDisplayName = true;
        result.displayName_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDisplayName() {
        result.hasDisplayName = false;
        result.displayName_ = "";
        return this;
      }
      
      public bool HasMimeType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasMimeType; }
      }
      public string MimeType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.MimeType; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetMimeType(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetMimeType(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMimeType = true;
        result.mimeType_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearMimeType() {
        result.hasMimeType = false;
        result.mimeType_ = "";
        return this;
      }
      
      public bool HasTitle {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasTitle; }
      }
      public string Title {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Title; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetTitle(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetTitle(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTitle = true;
        result.title_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearTitle() {
        result.hasTitle = false;
        result.title_ = "";
        return this;
      }
      
      public bool HasSize {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasSize; }
      }
      public long Size {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Size; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetSize(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetSize(long value) {
        result.hasSize = true;
        result.size_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearSize() {
        result.hasSize = false;
        result.size_ = 0L;
        return this;
      }
      
      public bool HasDateAdded {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasDateAdded; }
      }
      public long DateAdded {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.DateAdded; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetDateAdded(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDateAdded(long value) {
        result.hasDateAdded = true;
        result.dateAdded_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDateAdded() {
        result.hasDateAdded = false;
        result.dateAdded_ = 0L;
        return this;
      }
      
      public bool HasDateModified {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasDateModified; }
      }
      public long DateModified {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.DateModified; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetDateModified(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDateModified(long value) {
        result.hasDateModified = true;
        result.dateModified_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDateModified() {
        result.hasDateModified = false;
        result.dateModified_ = 0L;
        return this;
      }
      
      public bool HasDescription {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasDescription; }
      }
      public string Description {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Description; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetDescription(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDescription(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDescription = true;
        result.description_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDescription() {
        result.hasDescription = false;
        result.description_ = "";
        return this;
      }
      
      public bool HasPicasa {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasPicasa; }
      }
      public string Picasa {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Picasa; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetPicasa(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetPicasa(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPicasa = true;
        result.picasa_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearPicasa() {
        result.hasPicasa = false;
        result.picasa_ = "";
        return this;
      }
      
      public bool HasBucketName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasBucketName; }
      }
      public string BucketName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.BucketName; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetBucketName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetBucketName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasBucketName = true;
        result.bucketName_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearBucketName() {
        result.hasBucketName = false;
        result.bucketName_ = "";
        return this;
      }
      
      public bool HasDateTaken {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasDateTaken; }
      }
      public long DateTaken {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.DateTaken; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetDateTaken(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDateTaken(long value) {
        result.hasDateTaken = true;
        result.dateTaken_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDateTaken() {
        result.hasDateTaken = false;
        result.dateTaken_ = 0L;
        return this;
      }
      
      public bool HasLatitude {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasLatitude; }
      }
      public double Latitude {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Latitude; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetLatitude(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetLatitude(double value) {
        result.hasLatitude = true;
        result.latitude_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearLatitude() {
        result.hasLatitude = false;
        // Latitude returns to 0D and HasLatitude to false; a coordinate of exactly zero can only
        // be told apart from an absent one through HasLatitude.
        result.latitude_ = 0D;
        return this;
      }
      
      public bool HasLongitude {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasLongitude; }
      }
      public double Longitude {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Longitude; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetLongitude(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetLongitude(double value) {
        result.hasLongitude = true;
        result.longitude_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearLongitude() {
        result.hasLongitude = false;
        result.longitude_ = 0D;
        return this;
      }
      
      public bool HasIsPrivate {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasIsPrivate; }
      }
      public int IsPrivate {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.IsPrivate; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetIsPrivate(value); }
      }
      /// <summary>
      /// Accepts any int, including negatives, which serialize as ten-byte varints because the
      /// field is plain int32.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetIsPrivate(int value) {
        result.hasIsPrivate = true;
        result.isPrivate_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearIsPrivate() {
        result.hasIsPrivate = false;
        result.isPrivate_ = 0;
        return this;
      }
      
      public bool HasOrientation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasOrientation; }
      }
      public int Orientation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Orientation; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetOrientation(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetOrientation(int value) {
        result.hasOrientation = true;
        result.orientation_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearOrientation() {
        result.hasOrientation = false;
        result.orientation_ = 0;
        return this;
      }
      
      public bool HasThumbnail {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.HasThumbnail; }
      }
      public pb::ByteString Thumbnail {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.Thumbnail; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        set { SetThumbnail(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetThumbnail(pb::ByteString value) {
        // The null check guards the byte string just as the string setters do; ByteString.Empty is
        // the way to set an empty but present thumbnail.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasThumbnail = true;
        result.thumbnail_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearThumbnail() {
        result.hasThumbnail = false;
        // Clearing puts back the same empty default the constructor uses, so a cleared thumbnail
        // is indistinguishable from one that was never set.
        result.thumbnail_ = pb::ByteString.Empty;
        return this;
      }
    }
  }
  
}

#endregion Designer generated code
