/*
 * Holds one lite protocol buffer message with an optional signed 64-bit id, an optional string
 * name and a packed repeated list of signed 64-bit tracks. A nested Builder fills a private
 * instance and hands it out from BuildPartial. Every ParseFrom overload creates a fresh builder,
 * merges the input into it and calls BuildParsed. Serialization depends on SerializedSize running
 * before the tracks are written, because that size pass caches the packed payload length that
 * WriteTo puts in front of the tracks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed class AudioGenre : GeneratedMessageLite<AudioGenre, AudioGenre.Builder> {
    static AudioGenre() {
      // The comparison result is thrown away; the line only touches Audio.Descriptor so that
      // Audio's static initialization runs before AudioGenre's static fields are used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Audio.Descriptor, null);
    }
    
    /// <summary>
    /// Built from an empty builder, so it has no id, an empty name and an empty, read-only track
    /// list. Builder.MergeFrom compares against this exact reference to skip merging it.
    /// </summary>
    private static readonly AudioGenre defaultInstance = new Builder().BuildPartial();
    
    public static AudioGenre DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override AudioGenre DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override AudioGenre ThisMessage {
      get { return this; }
    }
    
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    public const int NameFieldNumber = 2;
    private bool hasName;
    private string name_ = "";
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }
    
    public const int TracksFieldNumber = 3;
    /// <summary>
    /// Byte length of the packed track values alone, without the tag or length prefix.
    /// SerializedSize fills it and WriteTo reads it.
    /// </summary>
    private int tracksMemoizedSerializedSize;
    private PopsicleList<long> tracks_ = new PopsicleList<long>();
    public scg::IList<long> TracksList {
      // Callers get a read-only view, so the message's tracks cannot be changed through this
      // property.
      get { return pbc::Lists.AsReadOnly(tracks_); }
    }
    public int TracksCount {
        get { return tracks_.Count; }
    }
    public long GetTracks(int index) {
      return tracks_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      // The value is unused, but the call fills tracksMemoizedSerializedSize, which the track
      // length prefix below depends on.
      int size = SerializedSize;
      if (HasId) {
        // SInt64 uses zigzag encoding, so small negative ids stay short: -1 becomes 1 and takes
        // one byte after the tag byte 8.
        output.WriteSInt64(1, Id);
      }
      if (HasName) {
        output.WriteString(2, Name);
      }
      if (tracks_.Count > 0) {
        // 26 is field 3 with wire type 2 (3 << 3 | 2), which is the packed form the parser's case
        // 26 expects. For tracks {1, -1} the zigzag values are 2 and 1, so the output is 26, 2, 2,
        // 1.
        output.WriteRawVarint32(26);
        output.WriteRawVarint32((uint) tracksMemoizedSerializedSize);
        foreach (long element in tracks_) {
          output.WriteSInt64NoTag(element);
        }
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed. After the first computation the cached value is
    /// returned without recounting.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
      int size = memoizedSerializedSize;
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
          if (tracks_.Count != 0) {
            // This adds one byte for tag 26 plus the varint length of dataSize. It is skipped for
            // an empty list, which matches WriteTo. For example, 200 one-byte tracks give a
            // dataSize of 200, a two-byte length prefix and 203 bytes in total.
            size += 1 + pb::CodedOutputStream.ComputeInt32SizeNoTag(dataSize);
          }
          tracksMemoizedSerializedSize = dataSize;
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // The hash XORs the type hash with every set field and each track. Track order does not
      // change the hash, and equal pairs cancel out: {5, 5} hashes the same as {}, although Equals
      // still tells them apart.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      foreach(long i in tracks_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      AudioGenre other = obj as AudioGenre;
      if (other == null) return false;
      // The presence flags must match as well as the values, so an id explicitly set to 0 is not
      // equal to an unset id. Tracks are compared in order.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      if(tracks_.Count != other.tracks_.Count) return false;
      for(int ix=0; ix < tracks_.Count; ix++)
        if(!tracks_[ix].Equals(other.tracks_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("name", hasName, name_, writer);
      PrintField("tracks", tracks_, writer);
    }
    #region MessageLite
    
    public static AudioGenre ParseFrom(pb::ByteString data) {
      // Every overload here follows the same path: a fresh builder merges the input, then
      // BuildParsed returns the message. The delimited variants first read a length prefix from
      // the stream.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioGenre ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioGenre ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AudioGenre ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static AudioGenre ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioGenre ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioGenre ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static AudioGenre ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static AudioGenre ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AudioGenre ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies by merging this message into a new builder. The prototype's tracks are appended to an
    /// empty list, so the copy starts with the same values.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AudioGenre prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : GeneratedBuilderLite<AudioGenre, Builder> {
      
      /// <summary>
      /// This is the message being filled. BuildPartial sets it to null, and a second BuildPartial
      /// call then throws.
      /// </summary>
      private AudioGenre result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = new AudioGenre();
      }
      
      protected override AudioGenre MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new AudioGenre();
        return this;
      }
      
      public override Builder Clone() {
        // Copies the current state by merging it into a fresh builder rather than sharing the same
        // instance.
        return new Builder().MergeFrom(result);
      }
      
      public override AudioGenre DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.AudioGenre.DefaultInstance; }
      }
      
      public override AudioGenre BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezes the track list so the built message's tracks can no longer be changed through
        // the list the Builder exposed.
        result.tracks_.MakeReadOnly();
        AudioGenre returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is AudioGenre) {
          return MergeFrom((AudioGenre) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(AudioGenre other) {
        // Reference equality, not Equals, so an equal but distinct empty message still goes
        // through the merge below.
        if (other == global::com.norvitec.pmp.models.AudioGenre.DefaultInstance) return this;
        // Scalars in other overwrite this builder's values only when other has them set. Tracks
        // are appended, so merging {1} into a builder holding {2} gives {2, 1}.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.tracks_.Count != 0) {
          base.AddRange(other.tracks_, result.tracks_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // A tag of 0 means the input has ended. An end-group tag returns control to an enclosing
          // group parse. Any other unknown tag goes to ParseUnknownField.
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
            // 8 is field 1 as a varint and 18 is field 2 as a length-delimited string.
            case 8: {
              Id = input.ReadSInt64();
              break;
            }
            case 18: {
              Name = input.ReadString();
              break;
            }
            case 26: {
              // The packed block starts with its byte length. PushLimit makes ReachedLimit true at
              // the end of that block so the loop stops there, and PopLimit restores the outer
              // limit.
              int length = input.ReadInt32();
              int oldLimit = input.PushLimit(length);
              while(!input.ReachedLimit) {
                AddTracks(input.ReadSInt64());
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
        set {
          SetId(value);
        }
      }
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        result.hasId = false;
        // Resets both the flag and the value. The flag is what separates an unset id from an id
        // set to 0.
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
        // Null is rejected. ClearName is the way to unset the name, and it resets the value to "".
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      public Builder ClearName() {
        result.hasName = false;
        result.name_ = "";
        return this;
      }
      
      public pbc::IPopsicleList<long> TracksList {
        // Unlike the message's read-only view, this returns the live list, so edits go straight
        // into the message being built.
        get { return result.tracks_; }
      }
      public int TracksCount {
          get { return result.TracksCount; }
        }
      public long GetTracks(int index) {
        return result.GetTracks(index);
      }
      public Builder SetTracks(int index, long value) {
        // The index must already exist; SetTracks replaces a value and never grows the list.
        // AddTracks is the way to append.
        result.tracks_[index] = value;
        return this;
      }
      public Builder AddTracks(long value) {
        result.tracks_.Add(value);
        return this;
      }
      public Builder AddRangeTracks(scg::IEnumerable<long> values) {
        base.AddRange(values, result.tracks_);
        return this;
      }
      public Builder ClearTracks() {
        result.tracks_.Clear();
        return this;
      }
    }
    #endregion
    
    /// <summary>
    /// Gives every new instance, including the one each Builder starts from, an empty name and its
    /// own empty mutable track list.
    /// </summary>
    public AudioGenre() {
      name_ = "";
      tracks_ = new PopsicleList<long>();
    }
  }
  
}
