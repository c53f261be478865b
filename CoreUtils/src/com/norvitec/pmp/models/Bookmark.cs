/*
 * Holds one bookmark-like record as a lightweight protocol buffer message with thirteen optional
 * fields (64-bit and 32-bit integers, strings and byte strings), each paired with a private
 * presence flag. A message is built through the nested Builder, which writes directly into a
 * private Bookmark instance and hands that same object over on BuildPartial. Values reach the
 * builder through setters, through MergeFrom with another Bookmark, or through MergeFrom with a
 * coded stream, which dispatches on wire tags. Serialization, size, equality and hashing all look
 * only at fields whose flag is set, and the computed size is cached in memoizedSerializedSize.
 */
using System;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.Collections;
using pb = global::Google.ProtocolBuffers;
namespace com.norvitec.pmp.models {
  public sealed class Bookmark : GeneratedMessageLite<Bookmark, Bookmark.Builder> {
    /// <summary>
    /// Built from a fresh builder with nothing set, so every flag is false, strings are "" and byte
    /// strings are empty; MergeFrom compares against this exact reference to skip merging.
    /// </summary>
    private static readonly Bookmark defaultInstance = new Builder().BuildPartial();
    public static Bookmark DefaultInstance {
      get { return defaultInstance; }
    }

    public override Bookmark DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override Bookmark ThisMessage {
      get { return this; }
    }
    
    #region Fields
    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Presence flag: the value alone cannot tell an explicit 0 from an unset field, so WriteTo,
    /// SerializedSize, Equals and GetHashCode test this flag rather than the value.
    /// </summary>
    private bool hasId;
    private long id_;
    
    /// <summary>Field number for the "title" field.</summary>
    public const int TitleFieldNumber = 2;
    private bool hasTitle;
    private string title_;
    
    /// <summary>Field number for the "url" field.</summary>
    public const int UrlFieldNumber = 3;
    private bool hasUrl;
    private string url_;
    
    /// <summary>Field number for the "visits" field.</summary>
    public const int VisitsFieldNumber = 4;
    private bool hasVisits;
    private int visits_;
    
    /// <summary>Field number for the "date" field.</summary>
    public const int DateFieldNumber = 5;
    private bool hasDate;
    private long date_;
    
    /// <summary>Field number for the "created" field.</summary>
    public const int CreatedFieldNumber = 6;
    private bool hasCreated;
    private long created_;
    
    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 7;
    private bool hasDescription;
    private string description_;
    
    /// <summary>Field number for the "bookmark" field.</summary>
    public const int Bookmark_FieldNumber = 8;
    private bool hasBookmark_;
    private int bookmark_;
    
    /// <summary>Field number for the "favicon" field.</summary>
    public const int FaviconFieldNumber = 9;
    private bool hasFavicon;
    private pb::ByteString favicon_ = pb::ByteString.Empty;
    
    /// <summary>Field number for the "thumbnail" field.</summary>
    public const int ThumbnailFieldNumber = 10;
    private bool hasThumbnail;
    private pb::ByteString thumbnail_ = pb::ByteString.Empty;
    
    /// <summary>Field number for the "touch_icon" field.</summary>
    public const int TouchIconFieldNumber = 11;
    private bool hasTouchIcon;
    private pb::ByteString touchIcon_ = pb::ByteString.Empty;
    
    /// <summary>Field number for the "user_entered" field.</summary>
    public const int UserEnteredFieldNumber = 12;
    private bool hasUserEntered;
    private int userEntered_;
    
    /// <summary>Field number for the "folder" field.</summary>
    public const int FolderFieldNumber = 13;
    private bool hasFolder;
    private string folder_ = "";

    /// <summary>
    /// Cached byte length of the serialized message; the constructor sets it to -1 to mean not yet
    /// computed, because 0 is a valid size for a message with no fields set.
    /// </summary>
    private int memoizedSerializedSize;
    #endregion
    
    #region Properties
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    public bool HasTitle {
      get { return hasTitle; }
    }
    public string Title {
      get { return title_; }
    }
    
    public bool HasUrl {
      get { return hasUrl; }
    }
    public string Url {
      get { return url_; }
    }
    
    public bool HasVisits {
      get { return hasVisits; }
    }
    public int Visits {
      get { return visits_; }
    }
    
    public bool HasDate {
      get { return hasDate; }
    }
    public long Date {
      get { return date_; }
    }
    
    public bool HasCreated {
      get { return hasCreated; }
    }
    public long Created {
      get { return created_; }
    }
    
    public bool HasDescription {
      get { return hasDescription; }
    }
    public string Description {
      get { return description_; }
    }
    
    public bool HasBookmark_ {
      get { return hasBookmark_; }
    }
    public int Bookmark_ {
      get { return bookmark_; }
    }
    
    public bool HasFavicon {
      get { return hasFavicon; }
    }
    public pb::ByteString Favicon {
      get { return favicon_; }
    }
    
    public bool HasThumbnail {
      get { return hasThumbnail; }
    }
    public pb::ByteString Thumbnail {
      get { return thumbnail_; }
    }
    
    public bool HasTouchIcon {
      get { return hasTouchIcon; }
    }
    public pb::ByteString TouchIcon {
      get { return touchIcon_; }
    }
    
    public bool HasUserEntered {
      get { return hasUserEntered; }
    }
    public int UserEntered {
      get { return userEntered_; }
    }
    
    public bool HasFolder {
      get { return hasFolder; }
    }
    public string Folder {
      get { return folder_; }
    }
    #endregion
    
    /// <summary>
    /// There are no required fields, so a build or parse never fails for missing values.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize first fills the size cache before any bytes are written.
      int size = SerializedSize;
      // Fields are written in field-number order and only when their flag is set, so an unset
      // field costs no bytes at all.
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasTitle) {
        output.WriteString(2, Title);
      }
      if (HasUrl) {
        output.WriteString(3, Url);
      }
      if (HasVisits) {
        output.WriteInt32(4, Visits);
      }
      if (HasDate) {
        output.WriteInt64(5, Date);
      }
      if (HasCreated) {
        output.WriteInt64(6, Created);
      }
      if (HasDescription) {
        output.WriteString(7, Description);
      }
      if (HasBookmark_) {
        output.WriteInt32(8, Bookmark_);
      }
      if (HasFavicon) {
        output.WriteBytes(9, Favicon);
      }
      if (HasThumbnail) {
        output.WriteBytes(10, Thumbnail);
      }
      if (HasTouchIcon) {
        output.WriteBytes(11, TouchIcon);
      }
      if (HasUserEntered) {
        output.WriteInt32(12, UserEntered);
      }
      if (HasFolder) {
        output.WriteString(13, Folder);
      }
    }
    
    /// <summary>
    /// Sums each present field's tag plus payload size. For example, with only Id = 1 set the
    /// result is 2 (one tag byte, one varint byte); adding Title "ab" adds 4 (tag, length byte, two
    /// characters). A negative int32 such as Visits = -1 is encoded sign-extended to ten bytes,
    /// costing 11 with its tag.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The cache is filled once and never reset, so it reflects the fields as they were at the
        // first read.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasTitle) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Title);
        }
        if (HasUrl) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Url);
        }
        if (HasVisits) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, Visits);
        }
        if (HasDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(5, Date);
        }
        if (HasCreated) {
          size += pb::CodedOutputStream.ComputeInt64Size(6, Created);
        }
        if (HasDescription) {
          size += pb::CodedOutputStream.ComputeStringSize(7, Description);
        }
        if (HasBookmark_) {
          size += pb::CodedOutputStream.ComputeInt32Size(8, Bookmark_);
        }
        if (HasFavicon) {
          size += pb::CodedOutputStream.ComputeBytesSize(9, Favicon);
        }
        if (HasThumbnail) {
          size += pb::CodedOutputStream.ComputeBytesSize(10, Thumbnail);
        }
        if (HasTouchIcon) {
          size += pb::CodedOutputStream.ComputeBytesSize(11, TouchIcon);
        }
        if (HasUserEntered) {
          size += pb::CodedOutputStream.ComputeInt32Size(12, UserEntered);
        }
        if (HasFolder) {
          size += pb::CodedOutputStream.ComputeStringSize(13, Folder);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    #region object methods
    /// <summary>
    /// Starts from the type's hash and XORs in only present fields, matching Equals, which also
    /// ignores the values of unset fields, so equal messages get equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasTitle) hash ^= title_.GetHashCode();
      if (hasUrl) hash ^= url_.GetHashCode();
      if (hasVisits) hash ^= visits_.GetHashCode();
      if (hasDate) hash ^= date_.GetHashCode();
      if (hasCreated) hash ^= created_.GetHashCode();
      if (hasDescription) hash ^= description_.GetHashCode();
      if (hasBookmark_) hash ^= bookmark_.GetHashCode();
      if (hasFavicon) hash ^= favicon_.GetHashCode();
      if (hasThumbnail) hash ^= thumbnail_.GetHashCode();
      if (hasTouchIcon) hash ^= touchIcon_.GetHashCode();
      if (hasUserEntered) hash ^= userEntered_.GetHashCode();
      if (hasFolder) hash ^= folder_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence must match as well as value: one message with SetVisits(0) and one with Visits
    /// never set both read Visits as 0 but compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
      Bookmark other = obj as Bookmark;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasTitle != other.hasTitle || (hasTitle && !title_.Equals(other.title_))) return false;
      if (hasUrl != other.hasUrl || (hasUrl && !url_.Equals(other.url_))) return false;
      if (hasVisits != other.hasVisits || (hasVisits && !visits_.Equals(other.visits_))) return false;
      if (hasDate != other.hasDate || (hasDate && !date_.Equals(other.date_))) return false;
      if (hasCreated != other.hasCreated || (hasCreated && !created_.Equals(other.created_))) return false;
      if (hasDescription != other.hasDescription || (hasDescription && !description_.Equals(other.description_))) return false;
      if (hasBookmark_ != other.hasBookmark_ || (hasBookmark_ && !bookmark_.Equals(other.bookmark_))) return false;
      if (hasFavicon != other.hasFavicon || (hasFavicon && !favicon_.Equals(other.favicon_))) return false;
      if (hasThumbnail != other.hasThumbnail || (hasThumbnail && !thumbnail_.Equals(other.thumbnail_))) return false;
      if (hasTouchIcon != other.hasTouchIcon || (hasTouchIcon && !touchIcon_.Equals(other.touchIcon_))) return false;
      if (hasUserEntered != other.hasUserEntered || (hasUserEntered && !userEntered_.Equals(other.userEntered_))) return false;
      if (hasFolder != other.hasFolder || (hasFolder && !folder_.Equals(other.folder_))) return false;
      return true;
    }
    
    /// <summary>
    /// Labels are the wire field names such as "touch_icon", not the C# property names, and each
    /// presence flag is passed along with its value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("title", hasTitle, title_, writer);
      PrintField("url", hasUrl, url_, writer);
      PrintField("visits", hasVisits, visits_, writer);
      PrintField("date", hasDate, date_, writer);
      PrintField("created", hasCreated, created_, writer);
      PrintField("description", hasDescription, description_, writer);
      PrintField("bookmark", hasBookmark_, bookmark_, writer);
      PrintField("favicon", hasFavicon, favicon_, writer);
      PrintField("thumbnail", hasThumbnail, thumbnail_, writer);
      PrintField("touch_icon", hasTouchIcon, touchIcon_, writer);
      PrintField("user_entered", hasUserEntered, userEntered_, writer);
      PrintField("folder", hasFolder, folder_, writer);
    }
    #endregion
    
    #region Static Methods
    /// <summary>
    /// Each ParseFrom overload creates a fresh builder, merges the whole input into it and finishes
    /// with BuildParsed; if a field appears twice in the input, the later value wins, because the
    /// setters overwrite.
    /// </summary>
    public static Bookmark ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bookmark ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bookmark ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bookmark ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bookmark ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bookmark ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Delimited input carries a varint length prefix before the message bytes, so several messages
    /// can be read one after another from the same stream.
    /// </summary>
    public static Bookmark ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Bookmark ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Bookmark ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bookmark ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Returns a builder over a new Bookmark holding the present fields of this one, so changes
    /// made through it do not touch this instance.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Merging into a new builder copies only the fields whose flag is set, so the prototype's
    /// presence pattern carries over exactly.
    /// </summary>
    public static Builder CreateBuilder(Bookmark prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    /// <summary>
    /// Reading the Descriptor property forces the Proto.Bookmark class to run its static
    /// initialization before Bookmark is first used; the comparison result itself is discarded.
    /// </summary>
    static Bookmark() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Bookmark.Descriptor, null);
    }
    
    /// <summary>
    /// String and byte fields start as empty values rather than null, so getters of unset fields
    /// never return null; -1 marks the size as uncomputed.
    /// </summary>
    public Bookmark() {
      title_ = "";
      url_ = "";
      description_ = "";
      favicon_ = pb::ByteString.Empty;
      thumbnail_ = pb::ByteString.Empty;
      touchIcon_ = pb::ByteString.Empty;
      folder_ = "";
      memoizedSerializedSize = -1;
    }
    
    /// <summary>
    /// The builder is single-use: BuildPartial gives away result and sets it to null, and only
    /// Clear gives it a new message to fill. Setters reach straight into result's private fields,
    /// which the nested class is allowed to access.
    /// </summary>
    public sealed class Builder : GeneratedBuilderLite<Bookmark, Builder> {
      private Bookmark result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = new Bookmark();
      }
      
      protected override Bookmark MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new Bookmark();
        return this;
      }
      
      /// <summary>
      /// The copy holds only the present fields of the current result, and the two builders evolve
      /// independently afterwards.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Bookmark DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Bookmark.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the very object that was being filled, not a copy; nulling the field stops this
      /// builder from changing a message that now belongs to the caller. A second call throws
      /// InvalidOperationException.
      /// </summary>
      public override Bookmark BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Bookmark returnMe = result;
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// A Bookmark is routed to the typed overload below; any other lite message is handed to the
      /// base class's merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Bookmark) {
          return MergeFrom((Bookmark) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Bookmark other) {
        // The default instance has no fields set, so merging it would change nothing and is
        // skipped by a reference check.
        if (other == global::com.norvitec.pmp.models.Bookmark.DefaultInstance) return this;
        // Only fields present in other overwrite; absent ones keep this builder's values. For
        // example, a builder with Title "a" and Url "x" merged with an other holding only Title
        // "b" ends with Title "b" and Url "x".
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasTitle) {
          Title = other.Title;
        }
        if (other.HasUrl) {
          Url = other.Url;
        }
        if (other.HasVisits) {
          Visits = other.Visits;
        }
        if (other.HasDate) {
          Date = other.Date;
        }
        if (other.HasCreated) {
          Created = other.Created;
        }
        if (other.HasDescription) {
          Description = other.Description;
        }
        if (other.HasBookmark_) {
          Bookmark_ = other.Bookmark_;
        }
        if (other.HasFavicon) {
          Favicon = other.Favicon;
        }
        if (other.HasThumbnail) {
          Thumbnail = other.Thumbnail;
        }
        if (other.HasTouchIcon) {
          TouchIcon = other.TouchIcon;
        }
        if (other.HasUserEntered) {
          UserEntered = other.UserEntered;
        }
        if (other.HasFolder) {
          Folder = other.Folder;
        }
        return this;
      }

      /// <summary>
      /// An empty extension registry is passed because this message declares no extensions.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each tag is (field number &lt;&lt; 3) | wire type. For example, 8 is field 1 as a varint
      /// and 18 is field 2 as length-delimited. A known field number arriving with a different wire
      /// type, such as tag 10 for field 1, matches no case and goes to the default branch as
      /// unknown.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag yields 0 when the input or the current length limit is exhausted, which ends
            // the merge normally.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag means this message was embedded as a group; return and leave that
              // tag for the caller's group handling.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags not listed below are handed to the base class's unknown-field handling, then
              // the loop continues with the next tag.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Field 1, wire type 0 (varint); each case uses the property setter, so the matching
            // presence flag is set as well.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            // Field 2, wire type 2: 2 << 3 | 2 = 18, a length-prefixed UTF-8 string.
            case 18: {
              Title = input.ReadString();
              break;
            }
            case 26: {
              Url = input.ReadString();
              break;
            }
            case 32: {
              Visits = input.ReadInt32();
              break;
            }
            case 40: {
              Date = input.ReadInt64();
              break;
            }
            case 48: {
              Created = input.ReadInt64();
              break;
            }
            case 58: {
              Description = input.ReadString();
              break;
            }
            case 64: {
              Bookmark_ = input.ReadInt32();
              break;
            }
            // Field 9, wire type 2: 9 << 3 | 2 = 74; the same length-delimited form carries the
            // raw bytes.
            case 74: {
              Favicon = input.ReadBytes();
              break;
            }
            case 82: {
              Thumbnail = input.ReadBytes();
              break;
            }
            case 90: {
              TouchIcon = input.ReadBytes();
              break;
            }
            // Field 12, wire type 0: 12 << 3 = 96, read as an int32 varint.
            case 96: {
              UserEntered = input.ReadInt32();
              break;
            }
            // Field 13, wire type 2: 13 << 3 | 2 = 106, the highest field number this message
            // handles.
            case 106: {
              Folder = input.ReadString();
              break;
            }
          }
        }
      }
      
      
      #region Properties
      public bool HasId {
        get { return result.HasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Returns the builder itself so calls can be chained, for example
      /// CreateBuilder().SetId(7).SetTitle("t").
      /// </summary>
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Clearing drops the presence flag as well as the value, so the field is omitted from output
      /// and Equals treats it as never set.
      /// </summary>
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasTitle {
        get { return result.HasTitle; }
      }
      public string Title {
        get { return result.Title; }
        set { SetTitle(value); }
      }
      /// <summary>
      /// Null is rejected before anything changes, so a failed call leaves both the flag and the
      /// old value untouched.
      /// </summary>
      public Builder SetTitle(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTitle = true;
        result.title_ = value;
        return this;
      }
      /// <summary>
      /// Resets to "" rather than null, matching the constructor, so getters of a cleared field
      /// still return a usable string.
      /// </summary>
      public Builder ClearTitle() {
        result.hasTitle = false;
        result.title_ = "";
        return this;
      }
      
      public bool HasUrl {
        get { return result.HasUrl; }
      }
      public string Url {
        get { return result.Url; }
        set { SetUrl(value); }
      }
      public Builder SetUrl(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasUrl = true;
        result.url_ = value;
        return this;
      }
      public Builder ClearUrl() {
        result.hasUrl = false;
        result.url_ = "";
        return this;
      }
      
      public bool HasVisits {
        get { return result.HasVisits; }
      }
      public int Visits {
        get { return result.Visits; }
        set { SetVisits(value); }
      }
      /// <summary>
      /// Any int is accepted, including negatives, which SerializedSize encodes as ten-byte
      /// varints.
      /// </summary>
      public Builder SetVisits(int value) {
        result.hasVisits = true;
        result.visits_ = value;
        return this;
      }
      public Builder ClearVisits() {
        result.hasVisits = false;
        result.visits_ = 0;
        return this;
      }
      
      public bool HasDate {
        get { return result.HasDate; }
      }
      public long Date {
        get { return result.Date; }
        set { SetDate(value); }
      }
      public Builder SetDate(long value) {
        result.hasDate = true;
        result.date_ = value;
        return this;
      }
      public Builder ClearDate() {
        result.hasDate = false;
        result.date_ = 0L;
        return this;
      }
      
      public bool HasCreated {
        get { return result.HasCreated; }
      }
      public long Created {
        get { return result.Created; }
        set { SetCreated(value); }
      }
      public Builder SetCreated(long value) {
        result.hasCreated = true;
        result.created_ = value;
        return this;
      }
      public Builder ClearCreated() {
        result.hasCreated = false;
        result.created_ = 0L;
        return this;
      }
      
      public bool HasDescription {
        get { return result.HasDescription; }
      }
      public string Description {
        get { return result.Description; }
        set { SetDescription(value); }
      }
      public Builder SetDescription(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDescription = true;
        result.description_ = value;
        return this;
      }
      public Builder ClearDescription() {
        result.hasDescription = false;
        result.description_ = "";
        return this;
      }
      
      public bool HasBookmark_ {
        get { return result.HasBookmark_; }
      }
      public int Bookmark_ {
        get { return result.Bookmark_; }
        set { SetBookmark_(value); }
      }
      /// <summary>
      /// Writes field 8; the wire name is "bookmark" even though the C# member carries a trailing
      /// underscore.
      /// </summary>
      public Builder SetBookmark_(int value) {
        result.hasBookmark_ = true;
        result.bookmark_ = value;
        return this;
      }
      public Builder ClearBookmark_() {
        result.hasBookmark_ = false;
        result.bookmark_ = 0;
        return this;
      }
      
      public bool HasFavicon {
        get { return result.HasFavicon; }
      }
      public pb::ByteString Favicon {
        get { return result.Favicon; }
        set { SetFavicon(value); }
      }
      /// <summary>
      /// The given ByteString is stored as the field value, and an empty ByteString still counts as
      /// present and is written as a zero-length field.
      /// </summary>
      public Builder SetFavicon(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasFavicon = true;
        result.favicon_ = value;
        return this;
      }
      public Builder ClearFavicon() {
        result.hasFavicon = false;
        result.favicon_ = pb::ByteString.Empty;
        return this;
      }
      
      public bool HasThumbnail {
        get { return result.HasThumbnail; }
      }
      public pb::ByteString Thumbnail {
        get { return result.Thumbnail; }
        set { SetThumbnail(value); }
      }
      public Builder SetThumbnail(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasThumbnail = true;
        result.thumbnail_ = value;
        return this;
      }
      /// <summary>
      /// Resets to ByteString.Empty with the flag cleared, so the thumbnail is omitted from output
      /// instead of written empty.
      /// </summary>
      public Builder ClearThumbnail() {
        result.hasThumbnail = false;
        result.thumbnail_ = pb::ByteString.Empty;
        return this;
      }
      
      public bool HasTouchIcon {
        get { return result.HasTouchIcon; }
      }
      public pb::ByteString TouchIcon {
        get { return result.TouchIcon; }
        set { SetTouchIcon(value); }
      }
      public Builder SetTouchIcon(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTouchIcon = true;
        result.touchIcon_ = value;
        return this;
      }
      public Builder ClearTouchIcon() {
        result.hasTouchIcon = false;
        result.touchIcon_ = pb::ByteString.Empty;
        return this;
      }
      
      public bool HasUserEntered {
        get { return result.HasUserEntered; }
      }
      public int UserEntered {
        get { return result.UserEntered; }
        set { SetUserEntered(value); }
      }
      /// <summary>
      /// Sets field 12; like the other int fields, an explicit 0 is still present and written.
      /// </summary>
      public Builder SetUserEntered(int value) {
        result.hasUserEntered = true;
        result.userEntered_ = value;
        return this;
      }
      public Builder ClearUserEntered() {
        result.hasUserEntered = false;
        result.userEntered_ = 0;
        return this;
      }
      
      public bool HasFolder {
        get { return result.HasFolder; }
      }
      public string Folder {
        get { return result.Folder; }
        set { SetFolder(value); }
      }
      /// <summary>
      /// Null is rejected; an empty string is accepted and still marks the field present, so it is
      /// written with length 0.
      /// </summary>
      public Builder SetFolder(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasFolder = true;
        result.folder_ = value;
        return this;
      }
      /// <summary>
      /// Clears field 13 back to "" with its flag off, leaving the other twelve fields unchanged.
      /// </summary>
      public Builder ClearFolder() {
        result.hasFolder = false;
        result.folder_ = "";
        return this;
      }
      #endregion
    }
  }
  
}
