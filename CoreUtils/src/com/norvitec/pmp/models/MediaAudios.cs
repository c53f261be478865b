/*
 * A protocol buffers lite message that holds one repeated field, a list of MediaAudio entries
 * under field number 1, together with a nested Builder that creates and fills it. The static
 * ParseFrom and ParseDelimitedFrom overloads each create a Builder, merge the input into it and
 * finish with BuildParsed. The Builder's tag loop builds each nested entry and appends it to the
 * list. A Builder owns one mutable MediaAudios instance. BuildPartial freezes that instance's
 * list, hands the instance out and drops the builder's reference, so the builder cannot build
 * again until Clear gives it a new instance. Writing emits each entry as a length-delimited nested
 * message, and the byte count is cached in memoizedSerializedSize.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class MediaAudios : pb::GeneratedMessageLite<MediaAudios, MediaAudios.Builder> {
    /// <summary>
    /// Built from an empty builder through BuildPartial, so its list is empty and already frozen.
    /// The builder's MergeFrom compares against this exact reference to skip merging.
    /// </summary>
    private static readonly MediaAudios defaultInstance = new Builder().BuildPartial();

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2106:SecureAsserts", Justification="Protobuf generated code.")]
    static MediaAudios() {
      // Reading Audio.Descriptor runs Audio's static initialization before this type is first
      // used, and the comparison result is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Audio.Descriptor, null);
    }
    
    /// <summary>
    /// Gives every instance its own empty list, which stays writable until a builder freezes it.
    /// </summary>
    public MediaAudios() {
      audio_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.MediaAudio>();
    }
    
    /// <summary>
    /// Combined with wire type 2 (length-delimited), field 1 gives the tag (1 &lt;&lt; 3) | 2 = 10
    /// that the parser matches below.
    /// </summary>
    public const int AudioFieldNumber = 1;
    private pbc::PopsicleList<global::com.norvitec.pmp.models.MediaAudio> audio_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.MediaAudio>();
    /// <summary>
    /// Returns the backing list itself, not a copy; on a message produced by BuildPartial this list
    /// has been made read-only.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.MediaAudio> AudioList {
      get { return audio_; }
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Matches the type of the underlying property being indexed")]
    public int AudioCount {
      get { return audio_.Count; }
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Matches the type of the underlying property being indexed")]
    public global::com.norvitec.pmp.models.MediaAudio GetAudio(int index) {
      // An index outside 0..AudioCount-1 is rejected by the list indexer.
      return audio_[index];
    }
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet. An empty list yields 0, which is
    /// cached like any other size.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public static MediaAudios DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming","CA1720:IdentifiersShouldNotContainTypeNames", MessageId="object", Justification="Unfortunately the generated code triggers this warning")]
      get { return defaultInstance; }
    }
    
    public override MediaAudios DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming","CA1720:IdentifiersShouldNotContainTypeNames", MessageId="object", Justification="Unfortunately the generated code triggers this warning")]
      get { return DefaultInstance; }
    }
    
    protected override MediaAudios ThisMessage {
      get { return this; }
    }
    
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming","CA1720:IdentifiersShouldNotContainTypeNames", MessageId="object", Justification="Unfortunately the generated code triggers this warning")]
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Entries are written in list order, each under field number 1, and an empty list writes no
      // bytes.
      foreach (global::com.norvitec.pmp.models.MediaAudio element in AudioList) {
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.MediaAudio element in AudioList) {
          // The size counts the tag, the length prefix and the nested body. For example, a 5-byte
          // entry costs 1 tag byte (10 fits one varint byte), 1 length byte and 5 body bytes,
          // which is 7 bytes.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each entry's hash, so entry order does not change
      // the result and two entries with the same hash cancel each other out.
      int hash = GetType().GetHashCode();
      foreach(MediaAudio i in audio_) hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      // Compares entries position by position, so two messages with the same entries in a
      // different order are unequal even though they hash alike.
      MediaAudios other = obj as MediaAudios;
      if (other == null) return false;
      if (audio_.Count != other.audio_.Count) return false;
      for (int ix=0; ix < audio_.Count; ix++) if(!audio_[ix].Equals(other.audio_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Text output goes through the base PrintField under the name "audio".
      PrintField("audio", audio_, writer);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload follows the same path: a fresh builder, a merge of the input and
      // then BuildParsed. The registry variants pass the extension registry on to nested parsing.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static MediaAudios ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static MediaAudios ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static MediaAudios ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form first reads a length prefix and then consumes only that many bytes, so
      // several messages can be read one after another from one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static MediaAudios ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="Protos are Immutable")]
    public static MediaAudios ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's entries into a new builder through MergeFrom. For the default instance
    /// nothing is added, which leaves an empty builder.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(MediaAudios prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification="Generated code")]
    public sealed class Builder : pb::GeneratedBuilderLite<MediaAudios, Builder> {
      /// <summary>
      /// The builder's only state is this instance, and it becomes null once BuildPartial has
      /// handed it out.
      /// </summary>
      private MediaAudios result = new MediaAudios();
      
      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {}
      
      protected override MediaAudios MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Swaps in a new instance rather than emptying the old one, which also makes the builder
        // usable again after a build.
        result = new MediaAudios();
        return this;
      }
      
      public override Builder Clone() {
        // The new builder receives the current entries through MergeFrom, and later changes to
        // either builder do not alter the other's list.
        return new Builder().MergeFrom(result);
      }

      public override MediaAudios DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming","CA1720:IdentifiersShouldNotContainTypeNames", MessageId="object", Justification="Unfortunately the generated code triggers this warning")]
        get { return global::com.norvitec.pmp.models.MediaAudios.DefaultInstance; }
      }
      
      public override MediaAudios BuildPartial() {
        // A second build on the same builder fails here because the first build nulled result.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // The list is frozen before the message is returned, and the builder then forgets it, so
        // later builder calls cannot change a message that is already in use.
        result.audio_.MakeReadOnly();
        MediaAudios returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of any other type are left to the base class's merge handling.
        if (other is MediaAudios) {
          return MergeFrom((MediaAudios) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(MediaAudios other) {
        // The reference check skips only the shared default instance. Any other empty message
        // falls through to the count test and adds nothing.
        if (other == global::com.norvitec.pmp.models.MediaAudios.DefaultInstance) return this;
        if (other.audio_.Count != 0) {
          // Merging appends the other message's entries after the existing ones and keeps
          // duplicates.
          base.AddRange(other.audio_, result.audio_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Tag 0 marks the end of input, and an end-group tag ends this message when it is nested
          // in a group. Tag 10 is an audio entry, and any other tag is passed to
          // ParseUnknownField.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              // Each occurrence of tag 10 on the wire gets a fresh sub-builder and appends exactly
              // one element. BuildPartial is used, so the entry is not checked for initialization
              // here.
              global::com.norvitec.pmp.models.MediaAudio.Builder subBuilder = global::com.norvitec.pmp.models.MediaAudio.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddAudio(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Exposes the live list of the message being built, so edits made through it go straight
      /// into that message.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.MediaAudio> AudioList {
        get { return result.audio_; }
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Matches the type of the underlying property being indexed")]
      public int AudioCount {
        get { return result.AudioCount; }
      }
      public global::com.norvitec.pmp.models.MediaAudio GetAudio(int index) {
        return result.GetAudio(index);
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Matches the type of the underlying property being indexed")]
      public Builder SetAudio(int index, global::com.norvitec.pmp.models.MediaAudio value) {
        // Null values are rejected, and index must name an existing slot because the indexer
        // replaces an entry and cannot append one.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.audio_[index] = value;
        
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Matches the type of the underlying property being indexed")]
      public Builder SetAudio(int index, global::com.norvitec.pmp.models.MediaAudio.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The entry comes from Build, not from the BuildPartial that parsing uses.
        result.audio_[index] = builderForValue.Build();
        
        return this;
      }
      
      public Builder AddAudio(global::com.norvitec.pmp.models.MediaAudio value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.audio_.Add(value);
        
        return this;
      }
      public Builder AddAudio(global::com.norvitec.pmp.models.MediaAudio.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.audio_.Add(builderForValue.Build());
        
        return this;
      }
      public Builder AddRangeAudio(scg::IEnumerable<global::com.norvitec.pmp.models.MediaAudio> values) {
        // Appends the values in enumeration order after the existing entries.
        base.AddRange(values, result.audio_);
        
        return this;
      }
      public Builder ClearAudio() {
        // Empties the existing list object rather than replacing it.
        result.audio_.Clear();
        
        return this;
      }
    }
    
  }
  
  #endregion
  
}

#endregion Designer generated code
