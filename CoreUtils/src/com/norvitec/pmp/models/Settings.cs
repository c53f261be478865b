/*
 * Holds a repeated list of Setting messages in the protocol buffers lite wire format: field 1,
 * with each element stored as a nested, length-prefixed message. A message is made only through
 * the nested Builder. The Builder adds entries to a private Settings instance and then hands that
 * instance out from BuildPartial, after which the Builder cannot build again. The static ParseFrom
 * methods create a fresh Builder, merge input bytes into it and build the result. Once a message
 * is built its list is read-only, so its serialized size is computed once and cached.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class Settings : Google.ProtocolBuffers.GeneratedMessageLite<Settings, Settings.Builder> {
    /// <summary>
    /// The shared empty message is built through a Builder so that its list is frozen like that of
    /// any built message.
    /// </summary>
    private static readonly Settings defaultInstance = new Builder().BuildPartial();

    public static Settings DefaultInstance {
      get { return defaultInstance; }
    }

    public override Settings DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Settings ThisMessage {
      get { return this; }
    }

    public const int SettingFieldNumber = 1;
    /// <summary>
    /// Field 1 is encoded with wire tag 10, which is (1 &lt;&lt; 3) | 2, meaning length-delimited,
    /// and the parser below matches on that value.
    /// </summary>
    private Google.ProtocolBuffers.Collections.PopsicleList<com.norvitec.pmp.models.Setting> setting_ = new Google.ProtocolBuffers.Collections.PopsicleList<com.norvitec.pmp.models.Setting>();
    public scg::IList<com.norvitec.pmp.models.Setting> SettingList {
      get { return setting_; }
    }
    public int SettingCount {
      get { return setting_.Count; }
    }
    public com.norvitec.pmp.models.Setting GetSetting(int index) {
      return setting_[index];
    }

    /// <summary>
    /// Returns true without checking the contained Setting elements.
    /// </summary>
    public override bool IsInitialized {
      get { return true; }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Elements are written in list order, each as field 1, so parsing the output rebuilds the
      // same order.
      foreach (com.norvitec.pmp.models.Setting element in SettingList) {
        output.WriteMessage(1, element);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; an empty list gives 0, which is cached like any other
    /// value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (com.norvitec.pmp.models.Setting element in SettingList) {
          // Each term counts the tag, the length prefix and the element body. For example, two
          // elements with 5-byte bodies give 7 + 7 = 14.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR makes the hash independent of element order, and two identical elements cancel each
      // other out.
      int hash = GetType().GetHashCode();
      foreach(com.norvitec.pmp.models.Setting i in setting_)
       hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Settings other = obj as Settings;
      if (other == null) return false;
      if (setting_.Count != other.setting_.Count) { return false; }
 // Unlike the hash, equality depends on order: the same settings in a different sequence compare
 // unequal.
 for (int ix=0; ix < setting_.Count; ix++) { if (!setting_[ix].Equals(other.setting_[ix])) {return false;} }

      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("setting", setting_, writer);
    }

    #region MessageLite Parsing Methods
    /// <summary>
    /// Every ParseFrom overload follows the same path: a new Builder, a merge of the whole input,
    /// then a build of the parsed message.
    /// </summary>
    public static Settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form first reads a length prefix, so several messages can be read one after
    /// another from one stream.
    /// </summary>
    public static Settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Settings ParseFrom(pb::CodedInputStream input) {
      return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Settings ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Settings prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    /// <summary>
    /// Mutates its own Settings instance directly, and returns that same instance on build instead
    /// of a copy.
    /// </summary>
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<Settings, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new Settings();
      }
      
      private Settings result;
      
      protected override Settings MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Replaces the instance, so the Builder can be used again even after a build has consumed
      /// the previous one.
      /// </summary>
      public override Builder Clear() {
        result = new Settings();
        return this;
      }
      
      public override Builder Clone() {
        // Copies the current entries into a new Builder, so changes to the clone do not reach this
        // one.
        return new Builder().MergeFrom(result);
      }
      
      public override Settings DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Settings.DefaultInstance; }
      }
      
      public override Settings BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list before handing the message out keeps the cached size and the hash
        // consistent with its contents.
        result.setting_.MakeReadOnly();
        Settings returnMe = result;
        // Dropping the reference means a second build throws instead of returning a message that
        // is still being changed.
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Settings) {
          return MergeFrom((Settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Settings other) {
        // A reference check against the empty default skips work, since that message contributes
        // no entries.
        if (other == global::com.norvitec.pmp.models.Settings.DefaultInstance) return this;
        if (other.setting_.Count != 0) {
          // Appends, not replaces, so merging A and then B yields A's settings followed by B's.
          base.AddRange(other.setting_, result.setting_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Tag 0 signals the end of the input. An end-group tag ends parsing when this message is
          // nested as a group.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              
              // Fields this message does not define are passed to the base parser instead of
              // stopping the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            case 10: {
              com.norvitec.pmp.models.Setting.Builder subBuilder = com.norvitec.pmp.models.Setting.CreateBuilder();
              // The sub-message is read by its length prefix, and then appended. Repeated
              // occurrences of field 1 therefore accumulate in order.
              input.ReadMessage(subBuilder, extensionRegistry);
              AddSetting(subBuilder.BuildPartial());
              continue;
            }
          }
        }
        
      }
      
      
      #region Extensions
      #endregion
      
      public pbc::IPopsicleList<com.norvitec.pmp.models.Setting> SettingList {
        get { return result.setting_; }
      }
      public int SettingCount {
        get { return result.SettingCount; }
      }
      public com.norvitec.pmp.models.Setting GetSetting(int index) {
        return result.GetSetting(index);
      }
      public Builder SetSetting(int index, com.norvitec.pmp.models.Setting value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.setting_[index] = value;
        return this;
      }
      public Builder SetSetting(int index, com.norvitec.pmp.models.Setting.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Calling Build on the given builder stores a finished element and consumes that builder.
        result.setting_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSetting(com.norvitec.pmp.models.Setting value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.setting_.Add(value);
        return this;
      }
      public Builder AddSetting(com.norvitec.pmp.models.Setting.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.setting_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeSetting(scg::IEnumerable<com.norvitec.pmp.models.Setting> values) {
        // Adds the entries through the base helper into the same live list that the single-entry
        // methods use.
        base.AddRange(values, result.setting_);
        return this;
      }
      public Builder ClearSetting() {
        result.setting_.Clear();
        return this;
      }
    }
    
    static Settings() {
      // Reading this Descriptor forces the static initialization of its type before Settings is
      // used; the comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Setting.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
