/*
 * Holds a contact-group record with eleven optional fields and converts it to and from the
 * protocol buffer wire format. Each field pairs a value with a presence flag. Only flagged fields
 * are written, sized, hashed, compared and printed. A nested Builder owns one mutable instance,
 * and its setters raise the flags. BuildPartial hands that instance over and detaches it, so the
 * message is not changed through the builder afterwards. Every static ParseFrom overload creates a
 * builder, merges the input into it through the tag loop in MergeFrom, and builds the result.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  public sealed class ContactGroup : Google.ProtocolBuffers.GeneratedMessageLite<ContactGroup, ContactGroup.Builder> {
    /// <summary>
    /// Built from an empty builder, so every presence flag is false. MergeFrom compares against
    /// this exact reference to skip merging entirely. As a static field initializer it runs before
    /// the static constructor body.
    /// </summary>
    private static readonly ContactGroup defaultInstance = new Builder().BuildPartial();
    /// <summary>
    /// -1 marks the size as not yet computed. SerializedSize fills it on the first call and returns
    /// the cached value afterwards, which holds because a built message is not changed.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Each has-flag records whether the paired value was set. The value alone can't tell: setting
    /// Id to 0 leaves id_ equal to its default, while hasId becomes true.
    /// </summary>
    private bool hasId;
    private long id_;
    private bool hasAccountName;
    /// <summary>
    /// Strings start as empty rather than null, so a getter on an unset field returns "". The
    /// builder setters reject null, which keeps these fields non-null.
    /// </summary>
    private string accountName_ = "";
    private bool hasAccountType;
    private string accountType_ = "";
    private bool hasSourceId;
    private string sourceId_ = "";
    private bool hasTitle;
    private string title_ = "";
    private bool hasNotes;
    private string notes_ = "";
    private bool hasSystemId;
    private string systemId_ = "";
    private bool hasIcon;
    /// <summary>
    /// Starts as ByteString.Empty for the same reason the strings start as "", and ClearIcon
    /// restores this value.
    /// </summary>
    private Google.ProtocolBuffers.ByteString icon_ = Google.ProtocolBuffers.ByteString.Empty;
    private bool hasCustomRingtone;
    private string customRingtone_ = "";
    private bool hasShouldSync;
    private int shouldSync_;
    private bool hasDirty;
    private int dirty_;

    /// <summary>
    /// Getters return the stored value whether or not the field is present. Callers need the
    /// matching Has property to tell an unset field from one set to its default.
    /// </summary>
    public long Id {
      get { return id_; }
    }

    public string AccountName {
      get { return accountName_; }
    }

    public string AccountType {
      get { return accountType_; }
    }

    public string SourceId {
      get { return sourceId_; }
    }

    public string Title {
      get { return title_; }
    }

    public string Notes {
      get { return notes_; }
    }

    public string SystemId {
      get { return systemId_; }
    }

    public Google.ProtocolBuffers.ByteString Icon {
      get { return icon_; }
    }

    public string CustomRingtone {
      get { return customRingtone_; }
    }

    public int ShouldSync {
      get { return shouldSync_; }
    }

    public bool HasShouldSync {
      get { return hasShouldSync; }
    }

    public int Dirty {
      get { return dirty_; }
    }

    public bool HasDirty {
      get { return hasDirty; }
    }

    /// <summary>
    /// These constants are not read by WriteTo, SerializedSize or the parse loop, which use literal
    /// numbers. Changing a constant here does not change the wire format.
    /// </summary>
    public const int IdFieldNumber = 1;
    public bool HasId {
      get { return hasId; }
    }
    public const int AccountNameFieldNumber = 2;
    public bool HasAccountName {
      get { return hasAccountName; }
    }
    public const int AccountTypeFieldNumber = 3;
    public bool HasAccountType {
      get { return hasAccountType; }
    }
    public const int SourceIdFieldNumber = 4;
    public bool HasSourceId {
      get { return hasSourceId; }
    }
    public const int TitleFieldNumber = 5;
    public bool HasTitle {
      get { return hasTitle; }
    }
    public const int NotesFieldNumber = 6;
    public bool HasNotes {
      get { return hasNotes; }
    }
    public const int SystemIdFieldNumber = 7;
    public bool HasSystemId {
      get { return hasSystemId; }
    }
    public const int IconFieldNumber = 8;
    public bool HasIcon {
      get { return hasIcon; }
    }
    public const int CustomRingtoneFieldNumber = 9;
    public bool HasCustomRingtone {
      get { return hasCustomRingtone; }
    }
    public const int ShouldSyncFieldNumber = 10;
    public const int DirtyFieldNumber = 11;
    /// <summary>
    /// DefaultInstance and DefaultInstanceForType both return the one shared empty instance.
    /// </summary>
    public static ContactGroup DefaultInstance {
      get { return defaultInstance; }
    }

    public override ContactGroup DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ContactGroup ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// No field is required, so any combination of present fields counts as complete.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes present fields in ascending field-number order, each as a tag followed by its value.
    /// Absent fields produce no bytes, so a message with no fields set serializes to nothing.
    /// </summary>
    public override void WriteTo(Google.ProtocolBuffers.CodedOutputStream output) {
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasAccountName) {
        output.WriteString(2, AccountName);
      }
      if (HasAccountType) {
        output.WriteString(3, AccountType);
      }
      if (HasSourceId) {
        output.WriteString(4, SourceId);
      }
      if (HasTitle) {
        output.WriteString(5, Title);
      }
      if (HasNotes) {
        output.WriteString(6, Notes);
      }
      if (HasSystemId) {
        output.WriteString(7, SystemId);
      }
      if (HasIcon) {
        output.WriteBytes(8, Icon);
      }
      if (HasCustomRingtone) {
        output.WriteString(9, CustomRingtone);
      }
      if (HasShouldSync) {
        // Int32 values are written as varints. A negative ShouldSync or Dirty therefore takes ten
        // bytes, while values from 0 to 127 take one.
        output.WriteInt32(10, ShouldSync);
      }
      if (HasDirty) {
        output.WriteInt32(11, Dirty);
      }
    }

    /// <summary>
    /// Sums the bytes WriteTo will emit, one term per present field. Example: Id = 300 costs 1 tag
    /// byte plus 2 varint bytes = 3. Title "Work" costs 1 tag byte, 1 length byte and 4 UTF-8 bytes
    /// = 6. A message with only those two fields totals 9.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // After the first computation this returns the cached value at once, including on the call
        // made at the start of WriteTo.
        if (size != -1) return size;

        size = 0;
        if (HasId) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasAccountName) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, AccountName);
        }
        if (HasAccountType) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(3, AccountType);
        }
        if (HasSourceId) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(4, SourceId);
        }
        if (HasTitle) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(5, Title);
        }
        if (HasNotes) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(6, Notes);
        }
        if (HasSystemId) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(7, SystemId);
        }
        if (HasIcon) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeBytesSize(8, Icon);
        }
        if (HasCustomRingtone) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(9, CustomRingtone);
        }
        if (HasShouldSync) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(10, ShouldSync);
        }
        if (HasDirty) {
          size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(11, Dirty);
        }
        // A new field must be added both to this sum and to WriteTo; otherwise the cached size
        // will disagree with the bytes written.
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Starts from the type's hash and XORs in each present field, so unset fields add nothing and
    /// equal messages hash alike. Because XOR ignores order, the result does not depend on the
    /// order fields were set.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasAccountName) hash ^= accountName_.GetHashCode();
      if (hasAccountType) hash ^= accountType_.GetHashCode();
      if (hasSourceId) hash ^= sourceId_.GetHashCode();
      if (hasTitle) hash ^= title_.GetHashCode();
      if (hasNotes) hash ^= notes_.GetHashCode();
      if (hasSystemId) hash ^= systemId_.GetHashCode();
      if (hasIcon) hash ^= icon_.GetHashCode();
      if (hasCustomRingtone) hash ^= customRingtone_.GetHashCode();
      if (hasShouldSync) hash ^= shouldSync_.GetHashCode();
      if (hasDirty) hash ^= dirty_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Two messages are equal only if every field has the same presence flag and, where present,
    /// the same value. Id unset and Id set to 0 are therefore unequal, even though both getters
    /// return 0.
    /// </summary>
    public override bool Equals(object obj) {
      ContactGroup other = obj as ContactGroup;
      if ((object) other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasAccountName != other.hasAccountName || (hasAccountName && !accountName_.Equals(other.accountName_))) return false;
      if (hasAccountType != other.hasAccountType || (hasAccountType && !accountType_.Equals(other.accountType_))) return false;
      if (hasSourceId != other.hasSourceId || (hasSourceId && !sourceId_.Equals(other.sourceId_))) return false;
      if (hasTitle != other.hasTitle || (hasTitle && !title_.Equals(other.title_))) return false;
      if (hasNotes != other.hasNotes || (hasNotes && !notes_.Equals(other.notes_))) return false;
      if (hasSystemId != other.hasSystemId || (hasSystemId && !systemId_.Equals(other.systemId_))) return false;
      if (hasIcon != other.hasIcon || (hasIcon && !icon_.Equals(other.icon_))) return false;
      if (hasCustomRingtone != other.hasCustomRingtone || (hasCustomRingtone && !customRingtone_.Equals(other.customRingtone_))) return false;
      if (hasShouldSync != other.hasShouldSync || (hasShouldSync && !shouldSync_.Equals(other.shouldSync_))) return false;
      if (hasDirty != other.hasDirty || (hasDirty && !dirty_.Equals(other.dirty_))) return false;
      return true;
    }

    /// <summary>
    /// Passes each field's proto name, presence flag and value to PrintField, in field-number
    /// order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("account_name", hasAccountName, accountName_, writer);
      PrintField("account_type", hasAccountType, accountType_, writer);
      PrintField("source_id", hasSourceId, sourceId_, writer);
      PrintField("title", hasTitle, title_, writer);
      PrintField("notes", hasNotes, notes_, writer);
      PrintField("system_id", hasSystemId, systemId_, writer);
      PrintField("icon", hasIcon, icon_, writer);
      PrintField("custom_ringtone", hasCustomRingtone, customRingtone_, writer);
      PrintField("should_sync", hasShouldSync, shouldSync_, writer);
      PrintField("dirty", hasDirty, dirty_, writer);
    }

    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload follows the same chain: a fresh builder, a
    /// merge that reads the input, then BuildParsed to produce the message. The delimited variants
    /// merge through MergeDelimitedFrom instead of MergeFrom.
    /// </summary>
    public static ContactGroup ParseFrom(Google.ProtocolBuffers.ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactGroup ParseFrom(Google.ProtocolBuffers.ByteString data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactGroup ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ContactGroup ParseFrom(byte[] data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactGroup ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactGroup ParseFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactGroup ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ContactGroup ParseDelimitedFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactGroup ParseFrom(Google.ProtocolBuffers.CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ContactGroup ParseFrom(Google.ProtocolBuffers.CodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// ToBuilder copies the present fields into a new builder through MergeFrom. Later edits to
    /// that builder work on its own instance and leave this message as it is.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactGroup prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Holds one mutable ContactGroup in result, which the setters write into directly and
    /// BuildPartial releases. After a build, result is null, so the builder can be used again only
    /// after Clear.
    /// </summary>
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<ContactGroup, Builder> {
      private ContactGroup result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Each builder starts from its own empty instance rather than the shared default, so setting
      /// fields never alters DefaultInstance.
      /// </summary>
      public Builder() {
        result = new ContactGroup();
      }
      protected override ContactGroup MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Replaces the instance instead of resetting each field. This also makes the builder usable
      /// again after a build.
      /// </summary>
      public override Builder Clear() {
        result = new ContactGroup();
        return this;
      }

      /// <summary>
      /// Copies only the present fields into a fresh builder. Setting or clearing fields on the
      /// clone leaves this builder unchanged.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ContactGroup DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactGroup.DefaultInstance; }
      }

      /// <summary>
      /// Hands over the instance and nulls the reference, so the built message can no longer be
      /// changed through this builder. A second call throws.
      /// </summary>
      public override ContactGroup BuildPartial() {
        if ((object) result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactGroup returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Dispatches to the typed overload when the runtime type is ContactGroup. Any other message
      /// goes to the base implementation.
      /// </summary>
      public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
        if (other is ContactGroup) {
          return MergeFrom((ContactGroup) other);
        }
        base.MergeFrom(other);
        return this;
      }

      /// <summary>
      /// Copies only the fields present in other and leaves the builder's values for absent fields
      /// as they are. Example: the builder has Title "A" and Notes "n", and other has only Title
      /// "B". The result has Title "B" and Notes "n". The default instance has no present fields,
      /// so merging it returns at once.
      /// </summary>
      public override Builder MergeFrom(ContactGroup other) {
        if ((object) other == (object) global::com.norvitec.pmp.models.ContactGroup.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasAccountName) {
          AccountName = other.AccountName;
        }
        if (other.HasAccountType) {
          AccountType = other.AccountType;
        }
        if (other.HasSourceId) {
          SourceId = other.SourceId;
        }
        if (other.HasTitle) {
          Title = other.Title;
        }
        if (other.HasNotes) {
          Notes = other.Notes;
        }
        if (other.HasSystemId) {
          SystemId = other.SystemId;
        }
        if (other.HasIcon) {
          Icon = other.Icon;
        }
        if (other.HasCustomRingtone) {
          CustomRingtone = other.CustomRingtone;
        }
        if (other.HasShouldSync) {
          ShouldSync = other.ShouldSync;
        }
        if (other.HasDirty) {
          Dirty = other.Dirty;
        }
        return this;
      }

      /// <summary>
      /// Delegates to the registry overload with ExtensionRegistry.Empty.
      /// </summary>
      public override Builder MergeFrom(Google.ProtocolBuffers.CodedInputStream input) {
        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until ReadTag returns 0 at the end of input. A tag is the field number shifted
      /// left by three, OR'd with the wire type: 8 is field 1 as a varint (1&lt;&lt;3|0), 18 is
      /// field 2 length-delimited (2&lt;&lt;3|2), and 80 is field 10 as a varint. If a field
      /// appears twice, the later value wins because each case calls the setter.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold the wire type, and 4 marks an end group. The tag has
        // already been consumed when this returns.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return this;
        }
        switch(tag) {
        case 0: {
          return this;
        }
        // Tags with unknown field numbers, or with a known number but an unexpected wire type,
        // land here. The return value of ParseUnknownField is ignored, and the loop goes on to the
        // next tag.
        default: {
          ParseUnknownField(input, extensionRegistry, tag);
          break;
        }
        case 8: {
            Id = input.ReadInt64();
            break;
          }
        case 18: {
            AccountName = input.ReadString();
            break;
          }
        case 26: {
            AccountType = input.ReadString();
            break;
          }
        case 34: {
            SourceId = input.ReadString();
            break;
          }
        case 42: {
            Title = input.ReadString();
            break;
          }
        case 50: {
            Notes = input.ReadString();
            break;
          }
        case 58: {
            SystemId = input.ReadString();
            break;
          }
        case 66: {
            // Icon is read as raw bytes, while the string cases decode UTF-8 text.
            Icon = input.ReadBytes();
            break;
          }
        case 74: {
            CustomRingtone = input.ReadString();
            break;
          }
        case 80: {
            ShouldSync = input.ReadInt32();
            break;
          }
        case 88: {
            Dirty = input.ReadInt32();
            break;
          }
        }
        }
        return this;
      }


      public bool HasId {
        get { return result.hasId; }
      }
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Raises the flag even for 0, so an explicitly set zero is serialized, unlike a cleared Id.
      /// </summary>
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Each Clear method resets both the flag and the value to the field's default. The field is
      /// then omitted by WriteTo and ignored by Equals and GetHashCode.
      /// </summary>
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }

      public bool HasAccountName {
        get { return result.hasAccountName; }
      }
      public string AccountName {
        get { return result.AccountName; }
        set { SetAccountName(value); }
      }
      /// <summary>
      /// String and ByteString setters check for null through ThrowHelper before touching result. A
      /// rejected call therefore leaves the field and its flag unchanged.
      /// </summary>
      public Builder SetAccountName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAccountName = true;
        result.accountName_ = value;
        return this;
      }
      public Builder ClearAccountName() {
        result.hasAccountName = false;
        result.accountName_ = "";
        return this;
      }

      public bool HasAccountType {
        get { return result.hasAccountType; }
      }
      public string AccountType {
        get { return result.AccountType; }
        set { SetAccountType(value); }
      }
      public Builder SetAccountType(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAccountType = true;
        result.accountType_ = value;
        return this;
      }
      public Builder ClearAccountType() {
        result.hasAccountType = false;
        result.accountType_ = "";
        return this;
      }

      public bool HasSourceId {
        get { return result.hasSourceId; }
      }
      public string SourceId {
        get { return result.SourceId; }
        set { SetSourceId(value); }
      }
      public Builder SetSourceId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSourceId = true;
        result.sourceId_ = value;
        return this;
      }
      public Builder ClearSourceId() {
        result.hasSourceId = false;
        result.sourceId_ = "";
        return this;
      }

      public bool HasTitle {
        get { return result.hasTitle; }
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

      public bool HasNotes {
        get { return result.hasNotes; }
      }
      public string Notes {
        get { return result.Notes; }
        set { SetNotes(value); }
      }
      public Builder SetNotes(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasNotes = true;
        result.notes_ = value;
        return this;
      }
      public Builder ClearNotes() {
        result.hasNotes = false;
        result.notes_ = "";
        return this;
      }

      public bool HasSystemId {
        get { return result.hasSystemId; }
      }
      public string SystemId {
        get { return result.SystemId; }
        set { SetSystemId(value); }
      }
      public Builder SetSystemId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSystemId = true;
        result.systemId_ = value;
        return this;
      }
      public Builder ClearSystemId() {
        result.hasSystemId = false;
        result.systemId_ = "";
        return this;
      }

      public bool HasIcon {
        get { return result.hasIcon; }
      }
      public pb::ByteString Icon {
        get { return result.Icon; }
        set { SetIcon(value); }
      }
      public Builder SetIcon(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasIcon = true;
        result.icon_ = value;
        return this;
      }
      public Builder ClearIcon() {
        result.hasIcon = false;
        result.icon_ = pb::ByteString.Empty;
        return this;
      }

      public bool HasCustomRingtone {
        get { return result.hasCustomRingtone; }
      }
      public string CustomRingtone {
        get { return result.CustomRingtone; }
        set { SetCustomRingtone(value); }
      }
      public Builder SetCustomRingtone(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCustomRingtone = true;
        result.customRingtone_ = value;
        return this;
      }
      public Builder ClearCustomRingtone() {
        result.hasCustomRingtone = false;
        result.customRingtone_ = "";
        return this;
      }

      public bool HasShouldSync {
        get { return result.hasShouldSync; }
      }
      public int ShouldSync {
        get { return result.ShouldSync; }
        set { SetShouldSync(value); }
      }
      /// <summary>
      /// Accepts any int, including negatives, which then cost ten bytes on the wire.
      /// </summary>
      public Builder SetShouldSync(int value) {
        result.hasShouldSync = true;
        result.shouldSync_ = value;
        return this;
      }
      public Builder ClearShouldSync() {
        result.hasShouldSync = false;
        result.shouldSync_ = 0;
        return this;
      }

      public bool HasDirty {
        get { return result.hasDirty; }
      }
      public int Dirty {
        get { return result.Dirty; }
        set { SetDirty(value); }
      }
      public Builder SetDirty(int value) {
        result.hasDirty = true;
        result.dirty_ = value;
        return this;
      }
      public Builder ClearDirty() {
        result.hasDirty = false;
        result.dirty_ = 0;
        return this;
      }
    }
    /// <summary>
    /// The only effect is reading the static Descriptor property, which makes that type initialize
    /// before this type's static constructor finishes. The comparison result is discarded.
    /// </summary>
    static ContactGroup() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.ContactGroup.Descriptor, null);
    }
  }
}
