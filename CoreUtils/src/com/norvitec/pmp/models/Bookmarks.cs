/*
 * Holds an ordered list of Bookmark messages and converts it to and from the protocol buffer wire
 * format, with each entry written as field 1. Messages are filled through the nested Builder,
 * which edits a private Bookmarks instance and then freezes its list and hands it over in
 * BuildPartial. The ParseFrom overloads take the same path from bytes, streams or coded input. The
 * serialized size is computed once and cached, which holds only because the list cannot change
 * after build. Calendar, also declared here, registers no extensions and keeps a null descriptor.
 */
namespace com.norvitec.pmp.models {
  public sealed class Bookmarks : Google.ProtocolBuffers.GeneratedMessageLite<Bookmarks, Bookmarks.Builder> {
    public const int BookmarkFieldNumber = 1;
    
    /// <summary>
    /// Shared empty message made in the static constructor; MergeFrom skips it by reference because
    /// it has nothing to add.
    /// </summary>
    private static readonly Bookmarks defaultInstance;
    
    /// <summary>
    /// Entries in wire order; the builder changes this list until BuildPartial makes it read-only.
    /// </summary>
    private Google.ProtocolBuffers.Collections.PopsicleList<Bookmark> bookmark_;
    
    /// <summary>
    /// A value of -1 means not yet computed; SerializedSize replaces it with the byte count on
    /// first read.
    /// </summary>
    private int memoizedSerializedSize;
    
    public static Bookmarks DefaultInstance {
      get {
        return defaultInstance;
      }
    }
    
    public override Bookmarks DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override Bookmarks ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// <code>
    /// repeated .Proto.Bookmark bookmark = 1;
    /// </code>
    /// </summary>
    public System.Collections.Generic.IList<Bookmark> BookmarkList {
      // Returns the list itself rather than a copy; on a built message that list has already been
      // made read-only.
      get { return bookmark_; }
    }
    /// <summary>
    /// <code>
    /// repeated .Proto.Bookmark bookmark = 1;
    /// </code>
    /// </summary>
    public int BookmarkCount {
      get { return bookmark_.Count; }
    }
    /// <summary>
    /// Reads straight from the list, so index must lie between 0 and BookmarkCount - 1.
    /// </summary>
    public Bookmark GetBookmark(int index) {
      return bookmark_[index];
    }
    
    /// <summary>
    /// Always true because this message declares no required fields.
    /// </summary>
    public override bool IsInitialized {
      get { return true; }
    }
    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      // Reading SerializedSize first fills the size cache before any bytes are written; the value
      // itself is not used.
      int dummySize = SerializedSize;
      foreach (Bookmark element in BookmarkList) {
        // Each entry is written as field 1 in list order, so parsing restores the same order.
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Any value other than -1 is a cached result, returned without walking the list again.
        if (size != -1) return size;
        
        size = 0;
        {
          foreach (Bookmark element in BookmarkList) {
            // ComputeMessageSize counts the tag, the length prefix and the nested body for each
            // entry.
            size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(1, element);
          }
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    #pragma warning disable 1591, 0612
    
    public override int GetHashCode() {
      // Starts from the runtime type's hash and XORs in every element, so order is ignored and two
      // equal entries cancel out: [a, a] hashes like an empty list.
      int hash = GetType().GetHashCode();
      foreach(Bookmark i in bookmark_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Bookmarks other = obj as Bookmarks;
      if (other == null) return false;
      // Equality compares element by element in order, so [a, b] differs from [b, a] although both
      // hash alike; this stays consistent because equal lists always hash equally.
      if (bookmark_.Count != other.bookmark_.Count) return false;
      for (int ix=0; ix < bookmark_.Count; ix++) {
        if (!bookmark_[ix].Equals(other.bookmark_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(System.IO.TextWriter writer) {
      PrintField("bookmark", bookmark_, writer);
    }
    
    
    #region Static Methods
    public static Bookmarks ParseFrom(Google.ProtocolBuffers.ByteString data) {
      // Each parse overload creates a fresh builder, merges the input into it and returns the
      // message through BuildParsed; the delimited variants first read a length prefix.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bookmarks ParseFrom(Google.ProtocolBuffers.ByteString data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bookmarks ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bookmarks ParseFrom(byte[] data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bookmarks ParseFrom(System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bookmarks ParseFrom(System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Bookmarks ParseDelimitedFrom(System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Bookmarks ParseDelimitedFrom(System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Bookmarks ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bookmarks ParseFrom(Google.ProtocolBuffers.CodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies the prototype's entries into a new builder's list, so later edits through the builder
    /// leave the read-only prototype untouched.
    /// </summary>
    public static Builder CreateBuilder(Bookmarks prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    static Bookmarks() {
      // Made through BuildPartial so that the shared empty instance also has a read-only list.
      defaultInstance = new Builder().BuildPartial();
      // Only reads the Proto.Bookmark descriptor field so that the runtime runs that type's static
      // initialisation now; the comparison result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Bookmark.Descriptor, null);
    }
    
    public Bookmarks() {
      bookmark_ = new Google.ProtocolBuffers.Collections.PopsicleList<Bookmark>();
      // Starts with the size cache marked as not yet computed.
      memoizedSerializedSize = -1;
    }
    
    #region Builder
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<Bookmarks, Builder> {
      /// <summary>
      /// The message under construction; it is null after BuildPartial, and Clear must assign a
      /// fresh instance before the accessors can be used again.
      /// </summary>
      private Bookmarks result;
      public Builder() {
        result = new Bookmarks();
      }
      protected override Builder ThisBuilder {
        get { return this; }
      }
      protected override Bookmarks MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Replaces the message rather than emptying its list, because after BuildPartial that list
        // is read-only or result is null.
        result = new Bookmarks();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Bookmarks DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Bookmarks.DefaultInstance; }
      }
      
      public override Bookmarks BuildPartial() {
        if (result == null) {
          // A second build on the same builder is refused, because the first build already gave
          // away result.
          throw new System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing before handing out the message keeps its list, and so its cached size, from
        // changing afterwards.
        result.bookmark_.MakeReadOnly();
        Bookmarks returnMe = result;
        // Dropping the reference ensures the builder can no longer change the message it has
        // returned.
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
        if (other is Bookmarks) {
          return MergeFrom((Bookmarks) other);
        } else {
          // Messages of any other type are passed to the base class.
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Bookmarks other) {
        // Merging appends rather than replaces: merging [c] into a builder that holds [a, b] gives
        // [a, b, c].
        if (other == global::com.norvitec.pmp.models.Bookmarks.DefaultInstance) return this;
        if (other.bookmark_.Count != 0) {
          base.AddRange(other.bookmark_, result.bookmark_);
        }
        return this;
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
        // No extensions are recognised unless a registry is passed in.
        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(Google.ProtocolBuffers.CodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // A tag of 0 marks the end of the input.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message's body and returns control to the caller
              // parsing the enclosing group.
              if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognised fields are handed to ParseUnknownField, and reading continues with
              // the next tag.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 is field 1 with wire type 2, because (1 << 3) | 2 = 10; this is the
            // length-delimited form WriteTo uses for each bookmark.
            case 10: {
              Bookmark.Builder subBuilder = Bookmark.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // Each decoded entry is appended, so repeated occurrences of field 1 build up in the
              // order they arrive.
              AddBookmark(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      #region Accessors
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Google.ProtocolBuffers.Collections.IPopsicleList<Bookmark> BookmarkList {
        // Returns the live list of the message being built, so edits made through it go straight
        // into that message.
        get { return result.bookmark_; }
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public int BookmarkCount {
        get { return result.BookmarkCount; }
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Bookmark GetBookmark(int index) {
        return result.GetBookmark(index);
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder SetBookmark(int index, Bookmark value) {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        // Replaces an existing slot and does not grow the list.
        result.bookmark_[index] = value;
        return this;
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder SetBookmark(int index, Bookmark.Builder builderForValue) {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Builds the sub-builder at the moment of the call and stores the resulting message.
        result.bookmark_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder AddBookmark(Bookmark value) {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        // Null values are rejected first, so the list never holds null entries.
        result.bookmark_.Add(value);
        return this;
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder AddBookmark(Bookmark.Builder builderForValue) {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.bookmark_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder AddRangeBookmark(System.Collections.Generic.IEnumerable<Bookmark> values) {
        // Appends the values in enumeration order after the existing entries.
        base.AddRange(values, result.bookmark_);
        return this;
      }
      /// <summary>
      /// <code>
      /// repeated .Proto.Bookmark bookmark = 1;
      /// </code>
      /// </summary>
      public Builder ClearBookmark() {
        // Empties the list in place; the other fields of the message being built stay as they are.
        result.bookmark_.Clear();
        return this;
      }
      #endregion
    }
    #endregion
  }
  
  public static class Calendar {
    #region Extension registration
    public static void RegisterAllExtensions(Google.ProtocolBuffers.ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    internal static readonly object Descriptor;
    static Calendar() {
      Descriptor = null;
    }
    #endregion
  }
  
}
