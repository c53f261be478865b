/*
 * Defines an immutable message with thirteen fields and a nested four-field PermissionInfo
 * message, both readable and writable in the protocol buffers wire format. Values are collected in
 * a Builder, through setters, by merging another message, or by parsing a stream. BuildPartial
 * hands the Builder's single instance to the caller and detaches it, so the message cannot be
 * changed afterwards. Each optional field pairs a value with a presence flag, and that flag alone
 * decides whether the field is written, counted in the size, compared, hashed, printed or merged.
 * The repeated permission list has no flag, and an empty list counts as absent.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// Instances are created empty by the constructor and filled only through the nested Builder,
  /// which writes the private fields directly. Every reader below treats the fields as fixed once a
  /// Builder has handed the instance out.
  /// </summary>
  public sealed class App : pb::GeneratedMessageLite<App, App.Builder> {
    public App() { }
    /// <summary>
    /// Built from a Builder nobody touched, so every presence flag is false and the permission list
    /// is empty and frozen. Builder.MergeFrom compares against this exact instance to skip merges
    /// that cannot change anything.
    /// </summary>
    private static readonly App defaultInstance = new Builder().BuildPartial();

    /// <summary>
    /// The flag is kept apart from the value, so a field explicitly set to its default (an empty
    /// Icon) still counts as present and is still written.
    /// </summary>
    private bool hasIcon;
    /// <summary>
    /// Holds ByteString.Empty while unset, so Icon never returns null even before SetIcon runs.
    /// </summary>
    private pb::ByteString icon_ = pb::ByteString.Empty;
    /// <summary>
    /// Wire tags are the field number shifted left three bits plus a wire type. Icon is
    /// length-delimited (type 2), so its tag is 1&lt;&lt;3|2 = 10, the value the parser matches.
    /// </summary>
    public const int IconFieldNumber = 1;
    public bool HasIcon {
      get { return hasIcon; }
    }
    public pb::ByteString Icon {
      get { return icon_; }
    }

    private bool hasName;
    private string name_ = "";
    public const int NameFieldNumber = 2;
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }

    private bool hasSourcePath;
    private string sourcePath_ = "";
    public const int SourcePathFieldNumber = 3;
    public bool HasSourcePath {
      get { return hasSourcePath; }
    }
    public string SourcePath {
      get { return sourcePath_; }
    }

    private bool hasDataPath;
    private string dataPath_ = "";
    public const int DataPathFieldNumber = 4;
    public bool HasDataPath {
      get { return hasDataPath; }
    }
    public string DataPath {
      get { return dataPath_; }
    }

    private bool hasPackageName;
    private string packageName_ = "";
    public const int PackageNameFieldNumber = 5;
    public bool HasPackageName {
      get { return hasPackageName; }
    }
    public string PackageName {
      get { return packageName_; }
    }

    /// <summary>
    /// No presence flag exists for this field: a non-empty list means present. The list keeps
    /// insertion order, which both Equals and WriteTo depend on.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.App.Types.PermissionInfo> permissionInfo_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.App.Types.PermissionInfo>();
    public const int PermissionInfoFieldNumber = 6;
    /// <summary>
    /// Returns the backing list itself, not a copy. On a built message it has been frozen by
    /// BuildPartial, so callers can read it but not change it.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.App.Types.PermissionInfo> PermissionInfoList {
      get { return permissionInfo_; }
    }
    public int PermissionInfoCount {
      get { return permissionInfo_.Count; }
    }
    /// <summary>
    /// Plain list indexing: index must lie in 0..PermissionInfoCount-1, and anything outside that
    /// range throws from the list.
    /// </summary>
    public global::com.norvitec.pmp.models.App.Types.PermissionInfo GetPermissionInfo(int index) {
      return permissionInfo_[index];
    }

    private bool hasVersionCode;
    /// <summary>
    /// Written as an int32 varint. A non-negative value such as 300 takes two payload bytes, while
    /// any negative value is sign-extended to ten bytes.
    /// </summary>
    private int versionCode_ = 0;
    public const int VersionCodeFieldNumber = 7;
    public bool HasVersionCode {
      get { return hasVersionCode; }
    }
    public int VersionCode {
      get { return versionCode_; }
    }

    private bool hasVersionName;
    private string versionName_ = "";
    public const int VersionNameFieldNumber = 8;
    public bool HasVersionName {
      get { return hasVersionName; }
    }
    public string VersionName {
      get { return versionName_; }
    }

    private bool hasInstalledLocation;
    /// <summary>
    /// The unset default is INSTALLED_LOCATION_INTERNAL (1), because the enum has no member equal
    /// to 0.
    /// </summary>
    private global::com.norvitec.pmp.models.App.Types.InstalledLocation installedLocation_ = global::com.norvitec.pmp.models.App.Types.InstalledLocation.INSTALLED_LOCATION_INTERNAL;
    public const int InstalledLocationFieldNumber = 9;
    public bool HasInstalledLocation {
      get { return hasInstalledLocation; }
    }
    public global::com.norvitec.pmp.models.App.Types.InstalledLocation InstalledLocation {
      get { return installedLocation_; }
    }

    private bool hasPkgSize;
    /// <summary>
    /// Written as a ZigZag sint64, which maps 0, -1, 1, -2 to 0, 1, 2, 3. Small negative sizes
    /// therefore stay short on the wire.
    /// </summary>
    private long pkgSize_ = 0L;
    public const int PkgSizeFieldNumber = 10;
    public bool HasPkgSize {
      get { return hasPkgSize; }
    }
    public long PkgSize {
      get { return pkgSize_; }
    }

    private bool hasIsSystem;
    private bool isSystem_ = false;
    public const int IsSystemFieldNumber = 11;
    public bool HasIsSystem {
      get { return hasIsSystem; }
    }
    public bool IsSystem {
      get { return isSystem_; }
    }

    private bool hasModifiedTime;
    /// <summary>
    /// Uses the same ZigZag sint64 encoding as PkgSize, so a value of -1 costs one payload byte.
    /// </summary>
    private long modifiedTime_ = 0L;
    public const int ModifiedTimeFieldNumber = 12;
    public bool HasModifiedTime {
      get { return hasModifiedTime; }
    }
    public long ModifiedTime {
      get { return modifiedTime_; }
    }

    private bool hasInstallLocation;
    /// <summary>
    /// The unset default is INSTALL_LOCATION_UNSPECIFIED (-1). ClearInstallLocation restores this
    /// value, not AUTO (0).
    /// </summary>
    private global::com.norvitec.pmp.models.App.Types.InstallLocation installLocation_ = global::com.norvitec.pmp.models.App.Types.InstallLocation.INSTALL_LOCATION_UNSPECIFIED;
    public const int InstallLocationFieldNumber = 13;
    public bool HasInstallLocation {
      get { return hasInstallLocation; }
    }
    public global::com.norvitec.pmp.models.App.Types.InstallLocation InstallLocation {
      get { return installLocation_; }
    }

    /// <summary>
    /// Shares the single empty instance. Because it is immutable it can be handed out freely and
    /// used as a prototype.
    /// </summary>
    public static App DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    public override App DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Lets the generic base class get this message as its own concrete type without casting.
    /// </summary>
    protected override App ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return this; }
    }

    /// <summary>
    /// Always true because no field is required. No missing field can make building or parsing
    /// fail.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get { return true; }
    }

    /// <summary>
    /// Emits the fields in ascending field-number order and skips every field whose presence flag
    /// is false. Repeated entries are written one after another.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasIcon) {
        // A set Icon of three bytes writes tag 10, then length 3, then the bytes: five bytes in
        // all.
        output.WriteBytes(1, Icon);
      }
      if (HasName) {
        output.WriteString(2, Name);
      }
      if (HasSourcePath) {
        output.WriteString(3, SourcePath);
      }
      if (HasDataPath) {
        output.WriteString(4, DataPath);
      }
      if (HasPackageName) {
        output.WriteString(5, PackageName);
      }
      // Each element goes out as its own field-6 entry, carrying a tag, a length prefix and the
      // nested bytes. The parser rebuilds the list in the same order from these entries.
      foreach (global::com.norvitec.pmp.models.App.Types.PermissionInfo element in PermissionInfoList) {
        output.WriteMessage(6, element);
      }
      if (HasVersionCode) {
        // Written with the same int32 encoding that ComputeInt32Size uses below. The two must stay
        // in step, or the memoized size will not match the bytes actually written.
        output.WriteInt32(7, VersionCode);
      }
      if (HasVersionName) {
        output.WriteString(8, VersionName);
      }
      if (HasInstalledLocation) {
        output.WriteEnum(9, (int) InstalledLocation);
      }
      if (HasPkgSize) {
        // Uses the named constant, which equals 10, so the tag is 10<<3|0 = 80. This matches case
        // 80 in Builder.MergeFrom.
        output.WriteSInt64(PkgSizeFieldNumber, PkgSize);
      }
      if (HasIsSystem) {
        output.WriteBool(IsSystemFieldNumber, IsSystem);
      }
      if (HasModifiedTime) {
        output.WriteSInt64(ModifiedTimeFieldNumber, ModifiedTime);
      }
      if (HasInstallLocation) {
        output.WriteEnum(InstallLocationFieldNumber, (int) InstallLocation);
      }
    }
    
    /// <summary>
    /// -1 is the "not yet computed" marker. A real size is never negative, and a message with
    /// nothing set caches 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        int size = memoizedSerializedSize;
        // The cache is safe because fields change only through the Builder, before the message is
        // handed out.
        if (size != -1) return size;
        
        size = 0;
        // Each Compute call counts the tag plus the payload. For example, Name "ab" costs one tag
        // byte, one length byte and two bytes of text, four in all.
        if (HasIcon) {
          size += pb::CodedOutputStream.ComputeBytesSize(1, Icon);
        }
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Name);
        }
        if (HasSourcePath) {
          size += pb::CodedOutputStream.ComputeStringSize(3, SourcePath);
        }
        if (HasDataPath) {
          size += pb::CodedOutputStream.ComputeStringSize(4, DataPath);
        }
        if (HasPackageName) {
          size += pb::CodedOutputStream.ComputeStringSize(5, PackageName);
        }
        // Each element costs a tag, a length varint and its own size. A PermissionInfo holding
        // only Name "x" is 3 bytes inside, so 1 + 1 + 3 = 5 here.
        foreach (global::com.norvitec.pmp.models.App.Types.PermissionInfo element in PermissionInfoList) {
          size += pb::CodedOutputStream.ComputeMessageSize(6, element);
        }
        if (HasVersionCode) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, VersionCode);
        }
        if (HasVersionName) {
          size += pb::CodedOutputStream.ComputeStringSize(8, VersionName);
        }
        if (HasInstalledLocation) {
          size += pb::CodedOutputStream.ComputeEnumSize(9, (int) InstalledLocation);
        }
        if (HasPkgSize) {
          size += pb::CodedOutputStream.ComputeSInt64Size(PkgSizeFieldNumber, PkgSize);
        }
        if (HasIsSystem) {
          size += pb::CodedOutputStream.ComputeBoolSize(IsSystemFieldNumber, IsSystem);
        }
        if (HasModifiedTime) {
          size += pb::CodedOutputStream.ComputeSInt64Size(ModifiedTimeFieldNumber, ModifiedTime);
        }
        if (HasInstallLocation) {
          size += pb::CodedOutputStream.ComputeEnumSize(InstallLocationFieldNumber, (int) InstallLocation);
        }
        // Stored only after every field has been added. Later reads return this total without
        // walking the fields again.
        memoizedSerializedSize = size;
        return size;
      }
    }
    #region Methods
    /// <summary>
    /// Starts from the runtime type's hash and XORs in only the fields that are present. Two
    /// messages that Equals treats as equal therefore hash alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasIcon) hash ^= Icon.GetHashCode();
      if (hasName) hash ^= Name.GetHashCode();
      if (hasSourcePath) hash ^= SourcePath.GetHashCode();
      if (hasDataPath) hash ^= DataPath.GetHashCode();
      if (hasPackageName) hash ^= PackageName.GetHashCode();
      // XOR does not depend on order, so lists holding the same entries in a different order get
      // the same hash. Equals still tells them apart.
      foreach(global::com.norvitec.pmp.models.App.Types.PermissionInfo i in permissionInfo_)
        hash ^= i.GetHashCode();
      if (hasVersionCode) hash ^= VersionCode.GetHashCode();
      if (hasVersionName) hash ^= VersionName.GetHashCode();
      if (hasInstalledLocation) hash ^= InstalledLocation.GetHashCode();
      if (hasPkgSize) hash ^= PkgSize.GetHashCode();
      if (hasIsSystem) hash ^= IsSystem.GetHashCode();
      if (hasModifiedTime) hash ^= ModifiedTime.GetHashCode();
      if (hasInstallLocation) hash ^= InstallLocation.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Returns false for null or for any object that is not an App. Otherwise it compares presence
    /// flags first and then values, field by field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      App other = obj as App;
      if (other == null) return false;
      // A mismatch in presence alone makes the messages unequal. An unset Icon and an Icon
      // explicitly set to empty bytes are not equal.
      if (hasIcon != other.hasIcon || (hasIcon && !Icon.Equals(other.Icon))) return false;
      if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
      if (hasSourcePath != other.hasSourcePath || (hasSourcePath && !SourcePath.Equals(other.SourcePath))) return false;
      if (hasDataPath != other.hasDataPath || (hasDataPath && !DataPath.Equals(other.DataPath))) return false;
      if (hasPackageName != other.hasPackageName || (hasPackageName && !PackageName.Equals(other.PackageName))) return false;
      // Lists must match in length and then element by element in order. [a, b] and [b, a] are
      // unequal.
      if(permissionInfo_.Count != other.permissionInfo_.Count) return false;
      for(int ix=0; ix < permissionInfo_.Count; ix++)
        if(!permissionInfo_[ix].Equals(other.permissionInfo_[ix])) return false;
      if (hasVersionCode != other.hasVersionCode || (hasVersionCode && !VersionCode.Equals(other.VersionCode))) return false;
      if (hasVersionName != other.hasVersionName || (hasVersionName && !VersionName.Equals(other.VersionName))) return false;
      if (hasInstalledLocation != other.hasInstalledLocation || (hasInstalledLocation && !InstalledLocation.Equals(other.InstalledLocation))) return false;
      if (hasPkgSize != other.hasPkgSize || (hasPkgSize && !PkgSize.Equals(other.PkgSize))) return false;
      if (hasIsSystem != other.hasIsSystem || (hasIsSystem && !IsSystem.Equals(other.IsSystem))) return false;
      if (hasModifiedTime != other.hasModifiedTime || (hasModifiedTime && !ModifiedTime.Equals(other.ModifiedTime))) return false;
      if (hasInstallLocation != other.hasInstallLocation || (hasInstallLocation && !InstallLocation.Equals(other.InstallLocation))) return false;
      return true;
    }
    
    
    /// <summary>
    /// Prints each field under its schema name in field-number order. The presence flag is passed
    /// along with each value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("icon", hasIcon, Icon, writer);
      PrintField("name", hasName, Name, writer);
      PrintField("source_path", hasSourcePath, SourcePath, writer);
      PrintField("data_path", hasDataPath, DataPath, writer);
      PrintField("package_name", hasPackageName, PackageName, writer);
      // The list overload takes no flag, because the list's contents decide what there is to
      // print.
      PrintField("permission_info", permissionInfo_, writer);
      PrintField("version_code", hasVersionCode, VersionCode, writer);
      PrintField("version_name", hasVersionName, VersionName, writer);
      PrintField("installed_location", hasInstalledLocation, InstalledLocation, writer);
      PrintField("pkg_size", hasPkgSize, PkgSize, writer);
      PrintField("is_system", hasIsSystem, IsSystem, writer);
      PrintField("modified_time", hasModifiedTime, ModifiedTime, writer);
      PrintField("install_location", hasInstallLocation, InstallLocation, writer);
    }
    #endregion
    
    /// <summary>
    /// Every ParseFrom overload follows one path: a fresh Builder, a merge from the input, then
    /// BuildParsed. Any failure comes from the merge step, because IsInitialized never rejects a
    /// message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads one varint length prefix and then that many bytes. This lets several messages share a
    /// single stream.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static App ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns an empty Builder. Its first BuildPartial yields a message equal to DefaultInstance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Starts a new Builder pre-filled from this message. The message itself is left unchanged,
    /// because the copy goes through MergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Merging into an empty Builder copies every present field and appends every list entry of the
    /// prototype.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(App prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    static App() {
      // The comparison result is discarded. The line only forces com.norvitec.pmp.models.Proto.App
      // to be initialized before this type is first used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.App.Descriptor, null);
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Has no 0 member. The field default is INTERNAL, and parsed values other than 1 or 2 are
      /// dropped by the IsDefined check.
      /// </summary>
      public enum InstalledLocation {
        INSTALLED_LOCATION_INTERNAL = 1,
        INSTALLED_LOCATION_EXTERNAL = 2,
      }
      
      /// <summary>
      /// Includes -1, so the field default lies outside the non-negative range of the other
      /// members.
      /// </summary>
      public enum InstallLocation {
        INSTALL_LOCATION_UNSPECIFIED = -1,
        INSTALL_LOCATION_AUTO = 0,
        INSTALL_LOCATION_INTERNAL_ONLY = 1,
        INSTALL_LOCATION_PREFER_EXTERNAL = 2,
      }
      
      /// <summary>
      /// Follows the same pattern as App on a smaller scale: four optional fields with presence
      /// flags, a memoized size and a single-use Builder. App carries these messages as its
      /// repeated field 6.
      /// </summary>
      public sealed class PermissionInfo : pb::GeneratedMessageLite<PermissionInfo, PermissionInfo.Builder> {
        public PermissionInfo() { }
        /// <summary>
        /// An empty instance built once. PermissionInfo.Builder.MergeFrom skips merges from it by
        /// comparing references.
        /// </summary>
        private static readonly PermissionInfo defaultInstance = new Builder().BuildPartial();
    
        private bool hasName;
        private string name_ = "";
        public const int NameFieldNumber = 1;
        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
    
        private bool hasDescription;
        private string description_ = "";
        public const int DescriptionFieldNumber = 2;
        public bool HasDescription {
          get { return hasDescription; }
        }
        public string Description {
          get { return description_; }
        }
    
        private bool hasGroup;
        private string group_ = "";
        public const int GroupFieldNumber = 3;
        public bool HasGroup {
          get { return hasGroup; }
        }
        public string Group {
          get { return group_; }
        }
    
        private bool hasProtectionLevel;
        /// <summary>
        /// The unset default is PROTECTION_NORMAL, the enum's 0 member. Only the presence flag
        /// tells an explicit NORMAL apart from no value.
        /// </summary>
        private global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel protectionLevel_ = global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel.PROTECTION_NORMAL;
        public const int ProtectionLevelFieldNumber = 4;
        public bool HasProtectionLevel {
          get { return hasProtectionLevel; }
        }
        public global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel ProtectionLevel {
          get { return protectionLevel_; }
        }
    
        public static PermissionInfo DefaultInstance {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get { return defaultInstance; }
        }
        
        public override PermissionInfo DefaultInstanceForType {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get { return defaultInstance; }
        }
        
        protected override PermissionInfo ThisMessage {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get { return this; }
        }

        public override bool IsInitialized {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get { return true; }
        }
    
        /// <summary>
        /// Writes present fields in order 1 to 4. The strings use tags 10, 18 and 26, and the enum
        /// uses tag 32.
        /// </summary>
        public override void WriteTo(pb::CodedOutputStream output) {
          int size = SerializedSize;
          if (HasName) {
            output.WriteString(1, Name);
          }
          if (HasDescription) {
            output.WriteString(2, Description);
          }
          if (HasGroup) {
            output.WriteString(3, Group);
          }
          if (HasProtectionLevel) {
            output.WriteEnum(4, (int) ProtectionLevel);
          }
        }
        
        /// <summary>
        /// Uses the same -1 marker as App. App's size computation reads this value for each list
        /// element, so it is computed at most once per instance.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (HasName) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Name);
            }
            if (HasDescription) {
              size += pb::CodedOutputStream.ComputeStringSize(2, Description);
            }
            if (HasGroup) {
              size += pb::CodedOutputStream.ComputeStringSize(3, Group);
            }
            if (HasProtectionLevel) {
              size += pb::CodedOutputStream.ComputeEnumSize(4, (int) ProtectionLevel);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        #region Methods
        /// <summary>
        /// Seeds the hash with the type's hash and XORs in only the present fields, keeping it
        /// consistent with Equals.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasDescription) hash ^= Description.GetHashCode();
          if (hasGroup) hash ^= Group.GetHashCode();
          if (hasProtectionLevel) hash ^= ProtectionLevel.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two instances are equal only if every presence flag matches and every present value
        /// matches.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object obj) {
          PermissionInfo other = obj as PermissionInfo;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasDescription != other.hasDescription || (hasDescription && !Description.Equals(other.Description))) return false;
          if (hasGroup != other.hasGroup || (hasGroup && !Group.Equals(other.Group))) return false;
          if (hasProtectionLevel != other.hasProtectionLevel || (hasProtectionLevel && !ProtectionLevel.Equals(other.ProtectionLevel))) return false;
          return true;
        }
        
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, Name, writer);
          PrintField("description", hasDescription, Description, writer);
          PrintField("group", hasGroup, Group, writer);
          PrintField("protection_level", hasProtectionLevel, ProtectionLevel, writer);
        }
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(pb::CodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static PermissionInfo ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder(PermissionInfo prototype) {
          return new Builder().MergeFrom(prototype);
        }
        
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        static PermissionInfo() {
          object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.App.Descriptor, null);
        }
        
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// Values are written and parsed by their numbers (0 to 3). Renumbering a member changes
          /// what existing serialized data means.
          /// </summary>
          public enum ProtectionLevel {
            PROTECTION_NORMAL = 0,
            PROTECTION_DANGEROUS = 1,
            PROTECTION_SIGNATURE = 2,
            PROTECTION_SIGNATURE_OR_SYSTEM = 3,
          }
          
        }
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<PermissionInfo, Builder> {
          /// <summary>
          /// Becomes null after BuildPartial. From then on any setter or getter dereferences null,
          /// until Clear installs a fresh instance.
          /// </summary>
          private PermissionInfo result = new PermissionInfo();
          
          protected override Builder ThisBuilder {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return this; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder() {}
          
          
          protected override PermissionInfo MessageBeingBuilt {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result; }
          }
          
          /// <summary>
          /// Discards the current instance and starts empty. This also makes a Builder usable again
          /// after BuildPartial.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder Clear() {
            result = new PermissionInfo();
            return this;
          }
          
          /// <summary>
          /// Copies the state by merging into a new Builder, so later edits to either Builder do
          /// not reach the other.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder Clone() {
            return new Builder().MergeFrom(result);
          }
          
          public override global::com.norvitec.pmp.models.App.Types.PermissionInfo DefaultInstanceForType {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return global::com.norvitec.pmp.models.App.Types.PermissionInfo.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands over the instance rather than a copy and nulls the field. A second call then
          /// reaches the throw.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override global::com.norvitec.pmp.models.App.Types.PermissionInfo BuildPartial() {
            if (result == null) {
              throw new global::System.InvalidOperationException("build() has already been called on this Builder");
            }
            global::com.norvitec.pmp.models.App.Types.PermissionInfo returnMe = result;
            result = null;
            return returnMe;
          }
    
          /// <summary>
          /// Dispatches PermissionInfo inputs to the typed overload and leaves any other message
          /// type to the base class.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is PermissionInfo) {
              return MergeFrom((PermissionInfo) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields that are present in other, overwriting what this Builder holds.
          /// Fields that are absent in other leave this Builder unchanged.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder MergeFrom(PermissionInfo other) {
            if (other == global::com.norvitec.pmp.models.App.Types.PermissionInfo.DefaultInstance) return this;
            if (other.HasName) {
              Name = other.Name;
            }
            if (other.HasDescription) {
              Description = other.Description;
            }
            if (other.HasGroup) {
              Group = other.Group;
            }
            if (other.HasProtectionLevel) {
              ProtectionLevel = other.ProtectionLevel;
            }
            return this;
          }
          
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder MergeFrom(pb::CodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input ends or an end-group tag appears. A field seen twice keeps
          /// its last value, because each case simply calls the setter.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            while (true) {
              uint tag = input.ReadTag();
              switch (tag) {
                // ReadTag returns 0 at the end of the input, which finishes the merge normally.
                case 0: {
                  return this;
                }
                // Reached only when no case label matches; its position in the switch does not
                // matter.
                default: {
                  // Wire type 4 closes a group, so the merge stops here and leaves the rest of the
                  // input to the caller that opened the group.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Tags this message does not know are handed to the base class's
                  // ParseUnknownField, so decoding moves past them.
                  ParseUnknownField(input, extensionRegistry, tag);
                  break;
                }
                // 10 = field 1 with wire type 2 (length-delimited). 18 and 26 follow the same
                // pattern for fields 2 and 3.
                case 10: {
                  Name = input.ReadString();
                  break;
                }
                case 18: {
                  Description = input.ReadString();
                  break;
                }
                case 26: {
                  Group = input.ReadString();
                  break;
                }
                // 32 = field 4 with wire type 0 (varint).
                case 32: {
                  int rawValue = input.ReadEnum();
                  // A number outside ProtectionLevel's members is read and then discarded. The
                  // field keeps whatever value and presence flag it had before.
                  if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel), rawValue)) break;
                  ProtectionLevel = (global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel) rawValue;
                  break;
                }
              }
            }
          }
          
          
          public bool HasName {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.HasName; }
          }
          public string Name {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.Name; }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set { SetName(value); }
          }
          /// <summary>
          /// Rejects null through ThrowHelper before touching the message, so Name is never null.
          /// An empty string is accepted and counts as present.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Resets both the flag and the value, so the field is neither written nor compared, and
          /// reads return "".
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder ClearName() {
            result.hasName = false;
            result.name_ = "";
            return this;
          }
          
          public bool HasDescription {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.HasDescription; }
          }
          public string Description {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.Description; }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set { SetDescription(value); }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder SetDescription(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.hasDescription = true;
            result.description_ = value;
            return this;
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder ClearDescription() {
            result.hasDescription = false;
            result.description_ = "";
            return this;
          }
          
          public bool HasGroup {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.HasGroup; }
          }
          public string Group {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.Group; }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set { SetGroup(value); }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder SetGroup(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.hasGroup = true;
            result.group_ = value;
            return this;
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder ClearGroup() {
            result.hasGroup = false;
            result.group_ = "";
            return this;
          }
          
          public bool HasProtectionLevel {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.HasProtectionLevel; }
          }
          public global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel ProtectionLevel {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return result.ProtectionLevel; }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            set { SetProtectionLevel(value); }
          }
          /// <summary>
          /// Has no null check because the argument is an enum value type. The value is not checked
          /// against the defined members here.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder SetProtectionLevel(global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel value) {
            result.hasProtectionLevel = true;
            result.protectionLevel_ = value;
            return this;
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public Builder ClearProtectionLevel() {
            // Restores PROTECTION_NORMAL, the same value a new instance starts with, so a cleared
            // field matches an untouched one.
            result.hasProtectionLevel = false;
            result.protectionLevel_ = global::com.norvitec.pmp.models.App.Types.PermissionInfo.Types.ProtectionLevel.PROTECTION_NORMAL;
            return this;
          }
        }
      }
      
    }
    #endregion
    
    /// <summary>
    /// Owns the App under construction, in the same single-use pattern as PermissionInfo.Builder.
    /// It adds list operations for field 6.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<App, Builder> {
      /// <summary>
      /// Becomes null after BuildPartial. Clear is the only member that installs a new instance.
      /// </summary>
      private App result = new App();
      
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return this; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {}
      
      
      protected override App MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result; }
      }
      
      /// <summary>
      /// Starts over with an empty App. Any list obtained from PermissionInfoList before this call
      /// still points at the old list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        result = new App();
        return this;
      }
      
      /// <summary>
      /// Copies by merging, so list entries are appended to the new Builder's own list and the two
      /// Builders stay independent.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override App DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return global::com.norvitec.pmp.models.App.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the list, hands out the instance and detaches it. Calling it again throws
      /// InvalidOperationException.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override App BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing before the hand-off keeps the returned message's list from being changed
        // through PermissionInfoList.
        result.permissionInfo_.MakeReadOnly();
        global::com.norvitec.pmp.models.App returnMe = result;
        result = null;
        return returnMe;
      }
      /// <summary>
      /// Typed App inputs go to the field-by-field merge. Any other message type is left to the
      /// base class.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is App) {
          return MergeFrom((App) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Scalar and string fields are overwritten only when present in other. List entries are
      /// appended: a Builder holding two entries that merges a message with three ends up with
      /// five.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(App other) {
        // Merging the shared empty instance would change nothing, so it returns early.
        if (other == global::com.norvitec.pmp.models.App.DefaultInstance) return this;
        if (other.HasIcon) {
          Icon = other.Icon;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasSourcePath) {
          SourcePath = other.SourcePath;
        }
        if (other.HasDataPath) {
          DataPath = other.DataPath;
        }
        if (other.HasPackageName) {
          PackageName = other.PackageName;
        }
        // Skips the base AddRange call when there is nothing to add.
        if (other.permissionInfo_.Count != 0) {
          base.AddRange(other.permissionInfo_, result.permissionInfo_);
        }
        if (other.HasVersionCode) {
          VersionCode = other.VersionCode;
        }
        if (other.HasVersionName) {
          VersionName = other.VersionName;
        }
        if (other.HasInstalledLocation) {
          InstalledLocation = other.InstalledLocation;
        }
        if (other.HasPkgSize) {
          PkgSize = other.PkgSize;
        }
        if (other.HasIsSystem) {
          IsSystem = other.IsSystem;
        }
        if (other.HasModifiedTime) {
          ModifiedTime = other.ModifiedTime;
        }
        if (other.HasInstallLocation) {
          InstallLocation = other.InstallLocation;
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each case matches a full tag, field number &lt;&lt; 3 | wire type. When a field repeats,
      /// the last value wins for scalars, and list entries are appended in arrival order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
            // 10 = field 1, length-delimited. Cases 18 to 66 follow the same rule for their field
            // numbers.
            case 10: {
              Icon = input.ReadBytes();
              break;
            }
            case 18: {
              Name = input.ReadString();
              break;
            }
            case 26: {
              SourcePath = input.ReadString();
              break;
            }
            case 34: {
              DataPath = input.ReadString();
              break;
            }
            case 42: {
              PackageName = input.ReadString();
              break;
            }
            // 50 = field 6, length-delimited. Each occurrence adds one entry, so repeated tags
            // build up the list.
            case 50: {
              global::com.norvitec.pmp.models.App.Types.PermissionInfo.Builder subBuilder = global::com.norvitec.pmp.models.App.Types.PermissionInfo.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // The sub-builder is used only once, so handing its instance over with BuildPartial
              // is enough before the entry is appended.
              AddPermissionInfo(subBuilder.BuildPartial());
              break;
            }
            case 56: {
              // 56 = field 7 as a varint. A negative value arrives as the sign-extended ten-byte
              // form that WriteInt32 produces.
              VersionCode = input.ReadInt32();
              break;
            }
            case 66: {
              VersionName = input.ReadString();
              break;
            }
            // 72 = field 9 as a varint. Only 1 and 2 are accepted, and any other number is read
            // and then dropped.
            case 72: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.App.Types.InstalledLocation), rawValue)) break;
              InstalledLocation = (global::com.norvitec.pmp.models.App.Types.InstalledLocation) rawValue;
              break;
            }
            // 80 = field 10. ReadSInt64 reverses the ZigZag mapping, so payload 1 becomes -1.
            case 80: {
              PkgSize = input.ReadSInt64();
              break;
            }
            case 88: {
              // 88 = field 11. A present false is kept as present, just as a present true is.
              IsSystem = input.ReadBool();
              break;
            }
            case 96: {
              ModifiedTime = input.ReadSInt64();
              break;
            }
            // 104 = field 13. A value of -1 passes IsDefined because UNSPECIFIED is a defined
            // member.
            case 104: {
              int rawValue = input.ReadEnum();
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.App.Types.InstallLocation), rawValue)) break;
              InstallLocation = (global::com.norvitec.pmp.models.App.Types.InstallLocation) rawValue;
              break;
            }
          }
        }
      }
      
      
      public bool HasIcon {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasIcon; }
      }
      public pb::ByteString Icon {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.Icon; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetIcon(value); }
      }
      /// <summary>
      /// Rejects null, so Icon is never null. Setting ByteString.Empty still marks the field
      /// present, and WriteTo then emits tag 10 with length 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetIcon(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasIcon = true;
        result.icon_ = value;
        return this;
      }
      /// <summary>
      /// Restores ByteString.Empty and clears the flag, so the icon is left out of size, output and
      /// equality.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearIcon() {
        result.hasIcon = false;
        result.icon_ = pb::ByteString.Empty;
        return this;
      }
      
      public bool HasName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasName; }
      }
      public string Name {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.Name; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearName() {
        result.hasName = false;
        result.name_ = "";
        return this;
      }
      
      public bool HasSourcePath {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasSourcePath; }
      }
      public string SourcePath {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.SourcePath; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetSourcePath(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetSourcePath(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSourcePath = true;
        result.sourcePath_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearSourcePath() {
        result.hasSourcePath = false;
        result.sourcePath_ = "";
        return this;
      }
      
      public bool HasDataPath {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasDataPath; }
      }
      public string DataPath {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.DataPath; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetDataPath(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetDataPath(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDataPath = true;
        result.dataPath_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearDataPath() {
        result.hasDataPath = false;
        result.dataPath_ = "";
        return this;
      }
      
      public bool HasPackageName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasPackageName; }
      }
      public string PackageName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.PackageName; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetPackageName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetPackageName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPackageName = true;
        result.packageName_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearPackageName() {
        result.hasPackageName = false;
        result.packageName_ = "";
        return this;
      }
      
      /// <summary>
      /// Returns the Builder's live list. Adding or removing through it changes the message being
      /// built, until BuildPartial freezes it.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.App.Types.PermissionInfo> PermissionInfoList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.permissionInfo_; }
      }
      public int PermissionInfoCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.PermissionInfoCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public global::com.norvitec.pmp.models.App.Types.PermissionInfo GetPermissionInfo(int index) {
        return result.GetPermissionInfo(index);
      }
      /// <summary>
      /// Replaces an existing entry only. The index must already exist, and null is rejected before
      /// the list is touched.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetPermissionInfo(int index, global::com.norvitec.pmp.models.App.Types.PermissionInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.permissionInfo_[index] = value;
        return this;
      }
      /// <summary>
      /// Calls Build on the given sub-builder, which consumes it, so that builder cannot be built
      /// again.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetPermissionInfo(int index, global::com.norvitec.pmp.models.App.Types.PermissionInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.permissionInfo_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends to the end, keeping the order that WriteTo and Equals rely on.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddPermissionInfo(global::com.norvitec.pmp.models.App.Types.PermissionInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.permissionInfo_.Add(value);
        return this;
      }
      /// <summary>
      /// Consumes the given sub-builder through Build, in the same way as the SetPermissionInfo
      /// overload.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddPermissionInfo(global::com.norvitec.pmp.models.App.Types.PermissionInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.permissionInfo_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends through the base class's AddRange helper, in the order the values are enumerated.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddRangePermissionInfo(scg::IEnumerable<global::com.norvitec.pmp.models.App.Types.PermissionInfo> values) {
        base.AddRange(values, result.permissionInfo_);
        return this;
      }
      /// <summary>
      /// Empties the list in place. An empty list is how absence is shown for this field.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearPermissionInfo() {
        result.permissionInfo_.Clear();
        return this;
      }
      
      public bool HasVersionCode {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasVersionCode; }
      }
      public int VersionCode {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.VersionCode; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetVersionCode(value); }
      }
      /// <summary>
      /// Even 0 marks the field present. SetVersionCode(0) makes WriteTo emit tag 56 and a single 0
      /// byte, two bytes that an unset field would not produce.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetVersionCode(int value) {
        result.hasVersionCode = true;
        result.versionCode_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearVersionCode() {
        result.hasVersionCode = false;
        result.versionCode_ = 0;
        return this;
      }
      
      public bool HasVersionName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasVersionName; }
      }
      public string VersionName {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.VersionName; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetVersionName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetVersionName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasVersionName = true;
        result.versionName_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearVersionName() {
        result.hasVersionName = false;
        result.versionName_ = "";
        return this;
      }
      
      public bool HasInstalledLocation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasInstalledLocation; }
      }
      public global::com.norvitec.pmp.models.App.Types.InstalledLocation InstalledLocation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.InstalledLocation; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetInstalledLocation(value); }
      }
      /// <summary>
      /// Accepts any value of the enum type without the IsDefined check that parsing applies.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetInstalledLocation(global::com.norvitec.pmp.models.App.Types.InstalledLocation value) {
        result.hasInstalledLocation = true;
        result.installedLocation_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearInstalledLocation() {
        // Restores INTERNAL, the type's default, since the enum has no 0 member.
        result.hasInstalledLocation = false;
        result.installedLocation_ = global::com.norvitec.pmp.models.App.Types.InstalledLocation.INSTALLED_LOCATION_INTERNAL;
        return this;
      }
      
      public bool HasPkgSize {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasPkgSize; }
      }
      public long PkgSize {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.PkgSize; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetPkgSize(value); }
      }
      /// <summary>
      /// Any long is accepted, and the value is ZigZag-encoded when written.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetPkgSize(long value) {
        result.hasPkgSize = true;
        result.pkgSize_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearPkgSize() {
        result.hasPkgSize = false;
        result.pkgSize_ = 0L;
        return this;
      }
      
      public bool HasIsSystem {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasIsSystem; }
      }
      public bool IsSystem {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.IsSystem; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetIsSystem(value); }
      }
      /// <summary>
      /// SetIsSystem(false) still sets the flag, so false is written as a two-byte field.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetIsSystem(bool value) {
        result.hasIsSystem = true;
        result.isSystem_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearIsSystem() {
        result.hasIsSystem = false;
        result.isSystem_ = false;
        return this;
      }
      
      public bool HasModifiedTime {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasModifiedTime; }
      }
      public long ModifiedTime {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.ModifiedTime; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetModifiedTime(value); }
      }
      /// <summary>
      /// Any long is stored as given, and ZigZag encoding keeps small negative values short.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetModifiedTime(long value) {
        result.hasModifiedTime = true;
        result.modifiedTime_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearModifiedTime() {
        result.hasModifiedTime = false;
        result.modifiedTime_ = 0L;
        return this;
      }
      
      public bool HasInstallLocation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.HasInstallLocation; }
      }
      public global::com.norvitec.pmp.models.App.Types.InstallLocation InstallLocation {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get { return result.InstallLocation; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        set { SetInstallLocation(value); }
      }
      /// <summary>
      /// Sets the flag even for UNSPECIFIED, so an explicit -1 is written although it equals the
      /// default.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetInstallLocation(global::com.norvitec.pmp.models.App.Types.InstallLocation value) {
        result.hasInstallLocation = true;
        result.installLocation_ = value;
        return this;
      }
      /// <summary>
      /// Restores -1 rather than 0, matching the field's initial value, so a cleared field equals
      /// an untouched one.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearInstallLocation() {
        result.hasInstallLocation = false;
        result.installLocation_ = global::com.norvitec.pmp.models.App.Types.InstallLocation.INSTALL_LOCATION_UNSPECIFIED;
        return this;
      }
    }
  }
  
}
