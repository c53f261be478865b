#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.brservice {
  [global::System.Runtime.CompilerServices.CompilerGenerated]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class BRProperties : pb::GeneratedMessageLite<BRProperties, BRProperties.Builder> {
    private static readonly BRProperties defaultInstance = new Builder().BuildPartial();
    
    public const int TimestampFieldNumber = 1;
    private bool hasTimestamp;
    private long timestamp_;
    
    public const int SdkVersionFieldNumber = 2;
    private bool hasSdkVersion;
    private string sdkVersion_ = "";
    
    public const int ContactCountFieldNumber = 3;
    private bool hasContactCount;
    private int contactCount_;
    
    public const int ContactGroupCountFieldNumber = 4;
    private bool hasContactGroupCount;
    private int contactGroupCount_;
    
    public const int SmsCountFieldNumber = 5;
    private bool hasSmsCount;
    private int smsCount_;
    
    public const int MmsCountFieldNumber = 6;
    private bool hasMmsCount;
    private int mmsCount_;
    
    public const int CalllogCountFieldNumber = 7;
    private bool hasCalllogCount;
    private int calllogCount_;
    
    public const int BookmarkCountFieldNumber = 8;
    private bool hasBookmarkCount;
    private int bookmarkCount_;
    
    public const int SettingCountFieldNumber = 9;
    private bool hasSettingCount;
    private int settingCount_;
    
    public const int AppCountFieldNumber = 10;
    private bool hasAppCount;
    private int appCount_;
    
    private int memoizedSerializedSize = -1;
    #region Static constructor
    static BRProperties() {
      object.ReferenceEquals(global::com.norvitec.pmp.brservice.Brservice.Descriptor, null);
    }
    #endregion
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security","CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
    public static BRProperties DefaultInstance {
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security","CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
    public override BRProperties DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override BRProperties ThisMessage {
      get { return this; }
    }
    
    public bool HasTimestamp {
      get { return hasTimestamp; }
    }
    public long Timestamp {
      get { return timestamp_; }
    }
    
    public bool HasSdkVersion {
      get { return hasSdkVersion; }
    }
    public string SdkVersion {
      get { return sdkVersion_; }
    }
    
    public bool HasContactCount {
      get { return hasContactCount; }
    }
    public int ContactCount {
      get { return contactCount_; }
    }
    
    public bool HasContactGroupCount {
      get { return hasContactGroupCount; }
    }
    public int ContactGroupCount {
      get { return contactGroupCount_; }
    }
    
    public bool HasSmsCount {
      get { return hasSmsCount; }
    }
    public int SmsCount {
      get { return smsCount_; }
    }
    
    public bool HasMmsCount {
      get { return hasMmsCount; }
    }
    public int MmsCount {
      get { return mmsCount_; }
    }
    
    public bool HasCalllogCount {
      get { return hasCalllogCount; }
    }
    public int CalllogCount {
      get { return calllogCount_; }
    }
    
    public bool HasBookmarkCount {
      get { return hasBookmarkCount; }
    }
    public int BookmarkCount {
      get { return bookmarkCount_; }
    }
    
    public bool HasSettingCount {
      get { return hasSettingCount; }
    }
    public int SettingCount {
      get { return settingCount_; }
    }
    
    public bool HasAppCount {
      get { return hasAppCount; }
    }
    public int AppCount {
      get { return appCount_; }
    }
    
    public override bool IsInitialized {
      get {
        if (!hasTimestamp) return false;
        if (!hasSdkVersion) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasTimestamp) {
        output.WriteInt64(1, Timestamp);
      }
      if (HasSdkVersion) {
        output.WriteString(2, SdkVersion);
      }
      if (HasContactCount) {
        output.WriteInt32(3, ContactCount);
      }
      if (HasContactGroupCount) {
        output.WriteInt32(4, ContactGroupCount);
      }
      if (HasSmsCount) {
        output.WriteInt32(5, SmsCount);
      }
      if (HasMmsCount) {
        output.WriteInt32(6, MmsCount);
      }
      if (HasCalllogCount) {
        output.WriteInt32(7, CalllogCount);
      }
      if (HasBookmarkCount) {
        output.WriteInt32(8, BookmarkCount);
      }
      if (HasSettingCount) {
        output.WriteInt32(9, SettingCount);
      }
      if (HasAppCount) {
        output.WriteInt32(10, AppCount);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Timestamp);
        }
        if (HasSdkVersion) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SdkVersion);
        }
        if (HasContactCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, ContactCount);
        }
        if (HasContactGroupCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, ContactGroupCount);
        }
        if (HasSmsCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, SmsCount);
        }
        if (HasMmsCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, MmsCount);
        }
        if (HasCalllogCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, CalllogCount);
        }
        if (HasBookmarkCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(8, BookmarkCount);
        }
        if (HasSettingCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(9, SettingCount);
        }
        if (HasAppCount) {
          size += pb::CodedOutputStream.ComputeInt32Size(10, AppCount);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasTimestamp) hash ^= timestamp_.GetHashCode();
      if (hasSdkVersion) hash ^= sdkVersion_.GetHashCode();
      if (hasContactCount) hash ^= contactCount_.GetHashCode();
      if (hasContactGroupCount) hash ^= contactGroupCount_.GetHashCode();
      if (hasSmsCount) hash ^= smsCount_.GetHashCode();
      if (hasMmsCount) hash ^= mmsCount_.GetHashCode();
      if (hasCalllogCount) hash ^= calllogCount_.GetHashCode();
      if (hasBookmarkCount) hash ^= bookmarkCount_.GetHashCode();
      if (hasSettingCount) hash ^= settingCount_.GetHashCode();
      if (hasAppCount) hash ^= appCount_.GetHashCode();
      return hash;
    }
    #if !MONOTOUCH
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA502:AvoidExcessiveComplexity",
      Justification="Generated code.")]
    #endif
    public override bool Equals(object obj) {
      BRProperties other = obj as BRProperties;
      if (other == null) return false;
      if (hasTimestamp != other.hasTimestamp || (hasTimestamp && !timestamp_.Equals(other.timestamp_))) return false;
      if (hasSdkVersion != other.hasSdkVersion || (hasSdkVersion && !sdkVersion_.Equals(other.sdkVersion_))) return false;
      if (hasContactCount != other.hasContactCount || (hasContactCount && !contactCount_.Equals(other.contactCount_))) return false;
      if (hasContactGroupCount != other.hasContactGroupCount || (hasContactGroupCount && !contactGroupCount_.Equals(other.contactGroupCount_))) return false;
      if (hasSmsCount != other.hasSmsCount || (hasSmsCount && !smsCount_.Equals(other.smsCount_))) return false;
      if (hasMmsCount != other.hasMmsCount || (hasMmsCount && !mmsCount_.Equals(other.mmsCount_))) return false;
      if (hasCalllogCount != other.hasCalllogCount || (hasCalllogCount && !calllogCount_.Equals(other.calllogCount_))) return false;
      if (hasBookmarkCount != other.hasBookmarkCount || (hasBookmarkCount && !bookmarkCount_.Equals(other.bookmarkCount_))) return false;
      if (hasSettingCount != other.hasSettingCount || (hasSettingCount && !settingCount_.Equals(other.settingCount_))) return false;
      if (hasAppCount != other.hasAppCount || (hasAppCount && !appCount_.Equals(other.appCount_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("timestamp", hasTimestamp, timestamp_, writer);
      PrintField("sdk_version", hasSdkVersion, sdkVersion_, writer);
      PrintField("contact_count", hasContactCount, contactCount_, writer);
      PrintField("contact_group_count", hasContactGroupCount, contactGroupCount_, writer);
      PrintField("sms_count", hasSmsCount, smsCount_, writer);
      PrintField("mms_count", hasMmsCount, mmsCount_, writer);
      PrintField("calllog_count", hasCalllogCount, calllogCount_, writer);
      PrintField("bookmark_count", hasBookmarkCount, bookmarkCount_, writer);
      PrintField("setting_count", hasSettingCount, settingCount_, writer);
      PrintField("app_count", hasAppCount, appCount_, writer);
    }
    #region MessageLite methods
    public static BRProperties ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProperties ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProperties ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BRProperties ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BRProperties ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProperties ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static BRProperties ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static BRProperties ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static BRProperties ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BRProperties ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BRProperties prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification="Reflection-based naming result")]
    [global::System.Runtime.
      CompilerServices.CompilerGenerated]
    [global::System.Diagnostics.
      DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BRProperties, Builder> {
      private BRProperties result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new BRProperties();
      }
      
      protected override BRProperties MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new BRProperties();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security","CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
      public override BRProperties DefaultInstanceForType {
        get { return global::com.norvitec.pmp.brservice.BRProperties.DefaultInstance; }
      }
      
      public override BRProperties BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        BRProperties returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is BRProperties) {
          return MergeFrom((BRProperties) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(BRProperties other) {
        if (other == global::com.norvitec.pmp.brservice.BRProperties.DefaultInstance) return this;
        if (other.HasTimestamp) {
          Timestamp = other.Timestamp;
        }
        if (other.HasSdkVersion) {
          SdkVersion = other.SdkVersion;
        }
        if (other.HasContactCount) {
          ContactCount = other.ContactCount;
        }
        if (other.HasContactGroupCount) {
          ContactGroupCount = other.ContactGroupCount;
        }
        if (other.HasSmsCount) {
          SmsCount = other.SmsCount;
        }
        if (other.HasMmsCount) {
          MmsCount = other.MmsCount;
        }
        if (other.HasCalllogCount) {
          CalllogCount = other.CalllogCount;
        }
        if (other.HasBookmarkCount) {
          BookmarkCount = other.BookmarkCount;
        }
        if (other.HasSettingCount) {
          SettingCount = other.SettingCount;
        }
        if (other.HasAppCount) {
          AppCount = other.AppCount;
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
            case 8: {
              Timestamp = input.ReadInt64();
              break;
            }
            case 18: {
              SdkVersion = input.ReadString();
              break;
            }
            case 24: {
              ContactCount = input.ReadInt32();
              break;
            }
            case 32: {
              ContactGroupCount = input.ReadInt32();
              break;
            }
            case 40: {
              SmsCount = input.ReadInt32();
              break;
            }
            case 48: {
              MmsCount = input.ReadInt32();
              break;
            }
            case 56: {
              CalllogCount = input.ReadInt32();
              break;
            }
            case 64: {
              BookmarkCount = input.ReadInt32();
              break;
            }
            case 72: {
              SettingCount = input.ReadInt32();
              break;
            }
            case 80: {
              AppCount = input.ReadInt32();
              break;
            }
          }
        }
      }
      
      public bool HasTimestamp {
        get { return result.HasTimestamp; }
      }
      public long Timestamp {
        get { return result.Timestamp; }
        set { SetTimestamp(value); }
      }
      public Builder SetTimestamp(long value) {
        result.hasTimestamp = true;
        result.timestamp_ = value;
        return this;
      }
      public Builder ClearTimestamp() {
        result.hasTimestamp = false;
        result.timestamp_ = 0L;
        return this;
      }
      
      public bool HasSdkVersion {
        get { return result.HasSdkVersion; }
      }
      public string SdkVersion {
        get { return result.SdkVersion; }
        set { SetSdkVersion(value); }
      }
      public Builder SetSdkVersion(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSdkVersion = true;
        result.sdkVersion_ = value;
        return this;
      }
      public Builder ClearSdkVersion() {
        result.hasSdkVersion = false;
        result.sdkVersion_ = "";
        return this;
      }
      
      public bool HasContactCount {
        get { return result.HasContactCount; }
      }
      public int ContactCount {
        get { return result.ContactCount; }
        set { SetContactCount(value); }
      }
      public Builder SetContactCount(int value) {
        result.hasContactCount = true;
        result.contactCount_ = value;
        return this;
      }
      public Builder ClearContactCount() {
        result.hasContactCount = false;
        result.contactCount_ = 0;
        return this;
      }
      
      public bool HasContactGroupCount {
        get { return result.HasContactGroupCount; }
      }
      public int ContactGroupCount {
        get { return result.ContactGroupCount; }
        set { SetContactGroupCount(value); }
      }
      public Builder SetContactGroupCount(int value) {
        result.hasContactGroupCount = true;
        result.contactGroupCount_ = value;
        return this;
      }
      public Builder ClearContactGroupCount() {
        result.hasContactGroupCount = false;
        result.contactGroupCount_ = 0;
        return this;
      }
      
      public bool HasSmsCount {
        get { return result.HasSmsCount; }
      }
      public int SmsCount {
        get { return result.SmsCount; }
        set { SetSmsCount(value); }
      }
      public Builder SetSmsCount(int value) {
        result.hasSmsCount = true;
        result.smsCount_ = value;
        return this;
      }
      public Builder ClearSmsCount() {
        result.hasSmsCount = false;
        result.smsCount_ = 0;
        return this;
      }
      
      public bool HasMmsCount {
        get { return result.HasMmsCount; }
      }
      public int MmsCount {
        get { return result.MmsCount; }
        set { SetMmsCount(value); }
      }
      public Builder SetMmsCount(int value) {
        result.hasMmsCount = true;
        result.mmsCount_ = value;
        return this;
      }
      public Builder ClearMmsCount() {
        result.hasMmsCount = false;
        result.mmsCount_ = 0;
        return this;
      }
      
      public bool HasCalllogCount {
        get { return result.HasCalllogCount; }
      }
      public int CalllogCount {
        get { return result.CalllogCount; }
        set { SetCalllogCount(value); }
      }
      public Builder SetCalllogCount(int value) {
        result.hasCalllogCount = true;
        result.calllogCount_ = value;
        return this;
      }
      public Builder ClearCalllogCount() {
        result.hasCalllogCount = false;
        result.calllogCount_ = 0;
        return this;
      }
      
      public bool HasBookmarkCount {
        get { return result.HasBookmarkCount; }
      }
      public int BookmarkCount {
        get { return result.BookmarkCount; }
        set { SetBookmarkCount(value); }
      }
      public Builder SetBookmarkCount(int value) {
        result.hasBookmarkCount = true;
        result.bookmarkCount_ = value;
        return this;
      }
      public Builder ClearBookmarkCount() {
        result.hasBookmarkCount = false;
        result.bookmarkCount_ = 0;
        return this;
      }
      
      public bool HasSettingCount {
        get { return result.HasSettingCount; }
      }
      public int SettingCount {
        get { return result.SettingCount; }
        set { SetSettingCount(value); }
      }
      public Builder SetSettingCount(int value) {
        result.hasSettingCount = true;
        result.settingCount_ = value;
        return this;
      }
      public Builder ClearSettingCount() {
        result.hasSettingCount = false;
        result.settingCount_ = 0;
        return this;
      }
      
      public bool HasAppCount {
        get { return result.HasAppCount; }
      }
      public int AppCount {
        get { return result.AppCount; }
        set { SetAppCount(value); }
      }
      public Builder SetAppCount(int value) {
        result.hasAppCount = true;
        result.appCount_ = value;
        return this;
      }
      public Builder ClearAppCount() {
        result.hasAppCount = false;
        result.appCount_ = 0;
        return this;
      }
    }
  }
  
}

#endregion
