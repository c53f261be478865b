/*
 * Holds an ordered list of AudioGenre messages and converts it to and from the protocol buffers
 * wire format, where field 1 carries each element as a length-delimited submessage. Instances are
 * filled through the nested Builder, which changes a private result object and hands it over on
 * BuildPartial. At that point the list is frozen with MakeReadOnly, and the builder drops its
 * reference, so it cannot build again. Every static parse method creates a builder, merges input
 * into it and calls BuildParsed. SerializedSize caches its total on first read, which holds only
 * because the list no longer changes after build.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class AudioGenres : pb::GeneratedMessageLite<AudioGenres, AudioGenres.Builder> {
    public AudioGenres() { }
    
    /// <summary>
    /// Built from an empty builder, so its list is empty and already read-only; Builder.MergeFrom
    /// compares against this exact object to skip empty merges.
    /// </summary>
    private static readonly AudioGenres defaultInstance = new AudioGenres.Builder().BuildPartial();
    
    public static AudioGenres DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    public override AudioGenres DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    protected override AudioGenres ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return this; }
    }
    
    public const int GenreFieldNumber = 1;
    /// <summary>
    /// The builder adds to this list directly until BuildPartial calls MakeReadOnly on it.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.AudioGenre> genre_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.AudioGenre>();
    /// <summary>
    /// Returns the same list object the builder filled, not a copy; by the time a message is handed
    /// out it has been made read-only.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.AudioGenre> GenreList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return genre_; }
    }
    public int GenreCount {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return genre_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::com.norvitec.pmp.models.AudioGenre GetGenre(int index) {
      // An index outside 0 to GenreCount - 1 fails in the list indexer.
      return genre_[index];
    }

    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        // No field is checked, so every instance reports itself initialized, including an empty
        // one.
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the cached total before any element is written.
      int size = SerializedSize;
      foreach (global::com.norvitec.pmp.models.AudioGenre element in GenreList) {
        // Each element goes out as tag byte 10 (field 1, wire type 2), then its length, then its
        // bytes, which is the form case 10 in Builder.MergeFrom reads back.
        output.WriteMessage(1, element);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed"; 0 is a real result for an empty list.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.AudioGenre element in GenreList) {
          // Counts the tag, the length prefix and the body of each element; an element with a
          // 3-byte body adds 1 + 1 + 3 = 5.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each element, so the result ignores order and
      // pairs cancel: [a, a] hashes the same as [].
      int hash = GetType().GetHashCode();
      foreach (global::com.norvitec.pmp.models.AudioGenre i in genre_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      // A null argument or an object of another type gives false.
      AudioGenres other = obj as AudioGenres;
      if (other == null) return false;
      // Counts are compared first, then elements pairwise in order, so [a, b] does not equal [b,
      // a] even though both hash alike.
      if (genre_.Count != other.genre_.Count) return false;
      for (int ix = 0; ix < genre_.Count; ix++)
        if (!genre_[ix].Equals(other.genre_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("genre", genre_, writer);
    }
    #region Static Methods
    /// <summary>
    /// The MergeFrom result is cast back to Builder before BuildParsed finishes the message; the
    /// overloads below differ only in input type and extension registry.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first and then only that many bytes, so several messages can follow
      // one another in one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static AudioGenres ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(AudioGenres prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion

    static AudioGenres() {
      // Touching Audio.Descriptor runs Audio's static initialization before this type is used; the
      // comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Audio.Descriptor, null);
    }
  
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<AudioGenres, Builder> {
      /// <summary>
      /// Set to null by BuildPartial; any later call that reads it fails.
      /// </summary>
      private AudioGenres result;
      
      protected override AudioGenres.Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return this; }
      }
      #region Constructors
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {
        result = new AudioGenres();
      }
      #endregion
      
      protected override AudioGenres MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        // A fresh object is made rather than emptying the old one, so a message already returned
        // by BuildPartial keeps its elements.
        result = new AudioGenres();
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        // Copies the current elements into a new builder through MergeFrom, leaving this builder
        // usable.
        return new Builder().MergeFrom(result);
      }

      public override AudioGenres DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return global::com.norvitec.pmp.models.AudioGenres.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override AudioGenres BuildPartial() {
        // A second build on the same builder ends here with InvalidOperationException.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freeze, hand over, then forget: after these three steps the returned message cannot be
        // changed through this builder.
        result.genre_.MakeReadOnly();
        AudioGenres returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of any other type go to the base class merge.
        if (other is AudioGenres) {
          return MergeFrom((AudioGenres) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(AudioGenres other) {
        // Reference comparison; merging the shared empty instance changes nothing.
        if (other == global::com.norvitec.pmp.models.AudioGenres.DefaultInstance) return this;
        if (other.genre_.Count != 0) {
          // Appends, so merging [a] into a builder holding [b] gives [b, a].
          base.AddRange(other.genre_, result.genre_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // ReadTag returns 0 at the end of input, which ends the loop in case 0.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message when it is read as a nested group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Fields other than 1 are handed to ParseUnknownField and the loop continues.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 is (1 << 3) | 2: field number 1 with the length-delimited wire type.
            case 10: {
              global::com.norvitec.pmp.models.AudioGenre.Builder subBuilder = global::com.norvitec.pmp.models.AudioGenre.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial, not Build, so the element is added without the initialization check.
              AddGenre(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Exposes the live list of the message under construction; changes made through it land in
      /// the built message.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.AudioGenre> GenreList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.genre_; }
      }
      public int GenreCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.GenreCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public global::com.norvitec.pmp.models.AudioGenre GetGenre(int index) {
        return result.GetGenre(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetGenre(int index, global::com.norvitec.pmp.models.AudioGenre value) {
        // Rejects null before replacing the element at index, which must already exist.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.genre_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetGenre(int index, global::com.norvitec.pmp.models.AudioGenre.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The element is built at the time of this call and stored in place of the one at index.
        result.genre_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddGenre(global::com.norvitec.pmp.models.AudioGenre value) {
        // Appends to the end; duplicates are kept.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.genre_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddGenre(global::com.norvitec.pmp.models.AudioGenre.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.genre_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddRangeGenre(scg::IEnumerable<global::com.norvitec.pmp.models.AudioGenre> values) {
        // Adds every value in enumeration order through the base class AddRange.
        base.AddRange(values, result.genre_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearGenre() {
        // Empties the list in place; earlier built messages are unaffected since they no longer
        // share this result.
        result.genre_.Clear();
        return this;
      }
    }
  }
  #endregion
  
}

#endregion Designer generated code
