/*
 * Parses, prints and initializes Contact protocol-buffer messages, and declares the Diff message
 * nested in Contact.Types. Every parse entry point creates a fresh Builder, merges the input into
 * it and finishes with BuildParsed, so a Contact is never filled in place. Contact's static
 * constructor builds the shared default instance and forces the descriptor class to initialize.
 * The instance constructor gives every field a non-null starting value. Diff pairs each scalar
 * field with a has-flag. For each kind of repeated Contact sub-item, Diff keeps three lists: added
 * items, updated items and deleted long values.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {

      /// <summary>
      /// Writes a text dump of the message in field-number order. The scalar fields and name pass
      /// their has-flag, so an unset field can be told apart from one whose value merely equals the
      /// default, such as an empty string or 0.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("id", hasId, id_, writer);
        PrintField("account_name", hasAccountName, accountName_, writer);
        PrintField("account_type", hasAccountType, accountType_, writer);
        PrintField("source_id", hasSourceId, sourceId_, writer);
        PrintField("times_contacted", hasTimesContacted, timesContacted_, writer);
        PrintField("last_time_contacted", hasLastTimeContacted, lastTimeContacted_, writer);
        PrintField("starred", hasStarred, starred_, writer);
        PrintField("custom_ringtone", hasCustomRingtone, customRingtone_, writer);
        PrintField("send_to_voicemail", hasSendToVoicemail, sendToVoicemail_, writer);
        PrintField("dirty", hasDirty, dirty_, writer);
        PrintField("name", hasName, name_, writer);
        // Every field from here on is repeated, so the overload without a has-flag is used and the
        // list itself is passed. The label for iM_ is written as "IM", matching the field name.
        PrintField("address", address_, writer);
        PrintField("email", email_, writer);
        PrintField("event", event_, writer);
        PrintField("group", group_, writer);
        PrintField("IM", iM_, writer);
        PrintField("nickname", nickname_, writer);
        PrintField("note", note_, writer);
        PrintField("organization", organization_, writer);
        PrintField("phone", phone_, writer);
        PrintField("photo", photo_, writer);
        PrintField("relation", relation_, writer);
        PrintField("website", website_, writer);
      }
      /// <summary>
      /// Each ParseFrom overload follows the same three steps: get an empty builder from
      /// CreateBuilder, merge the input into it, then call BuildParsed. The result of MergeFrom is
      /// cast back to Contact.Builder before BuildParsed is called on it.
      /// </summary>
      public static Contact ParseFrom(pb::ByteString data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      /// <summary>
      /// The ExtensionRegistry variants take a registry describing the extensions that may be
      /// recognised while merging. Otherwise they behave the same as the plain overload above.
      /// </summary>
      public static Contact ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// The whole array is read as one message. A buffer whose message carries a length prefix has
      /// to be read through ParseDelimitedFrom instead.
      /// </summary>
      public static Contact ParseFrom(byte[] data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static Contact ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Reads the stream to its end as a single message. When several messages are written back to
      /// back on one stream, use ParseDelimitedFrom, which stops after one.
      /// </summary>
      public static Contact ParseFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Contact ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Reads a varint length prefix first and then exactly that many bytes. Repeated calls on the
      /// same stream therefore return consecutive messages. MergeDelimitedFrom is called on the
      /// builder directly and needs no cast here.
      /// </summary>
      public static Contact ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static Contact ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// Takes an already opened CodedInputStream, so a caller that reads at that level can parse a
      /// Contact without wrapping the input again.
      /// </summary>
      public static Contact ParseFrom(pb::CodedInputStream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Contact ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// CreateBuilder and CreateBuilderForType both return an empty builder. The second is the
      /// instance-level hook that the base class calls when it needs a builder for this type.
      /// </summary>
      public static Builder CreateBuilder() { return new Builder(); }
      /// <summary>
      /// Copies this message's values into a new builder through CreateBuilder(prototype). Edits
      /// are made on that builder, and a new Contact is obtained by building it.
      /// </summary>
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      /// <summary>
      /// Starts from an empty builder and merges the prototype into it. Merging copies the
      /// prototype's set scalar fields and appends its repeated items to lists that start out
      /// empty.
      /// </summary>
      public static Builder CreateBuilder(Contact prototype) {
        return new Builder().MergeFrom(prototype);
      }
      /// <summary>
      /// The default instance is made with BuildPartial, which skips the initialization check that
      /// Build applies; nothing is set on the default. The descriptor is read into a discarded
      /// local only so that Proto.Contact's static initialization runs whenever Contact's does.
      /// </summary>
      static Contact() {
        defaultInstance = new Builder().BuildPartial();
        object __ = global::com.norvitec.pmp.models.Proto.Contact.Descriptor;
      }
    /// <summary>
    /// Strings start as empty, name starts as ContactName's default instance, and each repeated
    /// field starts as an empty PopsicleList. As a result, getters on a newly constructed Contact
    /// do not return null. A memoizedSerializedSize of -1 marks the serialized size as not yet
    /// computed.
    /// </summary>
    public Contact() {
      accountName_ = "";
      accountType_ = "";
      sourceId_ = "";
      customRingtone_ = "";
      name_ = global::com.norvitec.pmp.models.ContactName.DefaultInstance;
      address_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactAddress>();
      email_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEmail>();
      event_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEvent>();
      group_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership>();
      iM_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactIM>();
      nickname_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNickname>();
      note_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNote>();
      organization_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactOrganization>();
      phone_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhone>();
      photo_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhoto>();
      relation_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactRelation>();
      website_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactWebsite>();
      memoizedSerializedSize = -1;
    }

    #region Nested types
    public static partial class Types {
      public sealed partial class Diff : pb::GeneratedMessageLite<Contact.Types.Diff, Contact.Types.Diff.Builder> {
        /// <summary>
        /// Numbers 1 to 11 are the scalar fields and name. From 12 on, each sub-item kind takes
        /// three consecutive numbers for Added, Updated and Deleted, in the same kind order as
        /// Contact's repeated fields. For example, phone is the ninth kind, so its numbers are 12 +
        /// 3 × 8 = 36, then 37 and 38.
        /// </summary>
        public const int IdFieldNumber = 1;
        public const int AccountNameFieldNumber = 2;
        public const int AccountTypeFieldNumber = 3;
        public const int SourceIdFieldNumber = 4;
        public const int TimesContactedFieldNumber = 5;
        public const int LastTimeContactedFieldNumber = 6;
        public const int StarredFieldNumber = 7;
        public const int CustomRingtoneFieldNumber = 8;
        public const int SendToVoicemailFieldNumber = 9;
        public const int DirtyFieldNumber = 10;
        public const int NameFieldNumber = 11;
        public const int AddressAddedFieldNumber = 12;
        public const int AddressUpdatedFieldNumber = 13;
        public const int AddressDeletedFieldNumber = 14;
        public const int EmailAddedFieldNumber = 15;
        public const int EmailUpdatedFieldNumber = 16;
        public const int EmailDeletedFieldNumber = 17;
        public const int EventAddedFieldNumber = 18;
        public const int EventUpdatedFieldNumber = 19;
        public const int EventDeletedFieldNumber = 20;
        public const int GroupAddedFieldNumber = 21;
        public const int GroupUpdatedFieldNumber = 22;
        public const int GroupDeletedFieldNumber = 23;
        public const int IMAddedFieldNumber = 24;
        public const int IMUpdatedFieldNumber = 25;
        public const int IMDeletedFieldNumber = 26;
        public const int NicknameAddedFieldNumber = 27;
        public const int NicknameUpdatedFieldNumber = 28;
        public const int NicknameDeletedFieldNumber = 29;
        public const int NoteAddedFieldNumber = 30;
        public const int NoteUpdatedFieldNumber = 31;
        public const int NoteDeletedFieldNumber = 32;
        public const int OrganizationAddedFieldNumber = 33;
        public const int OrganizationUpdatedFieldNumber = 34;
        public const int OrganizationDeletedFieldNumber = 35;
        public const int PhoneAddedFieldNumber = 36;
        public const int PhoneUpdatedFieldNumber = 37;
        public const int PhoneDeletedFieldNumber = 38;
        public const int PhotoAddedFieldNumber = 39;
        public const int PhotoUpdatedFieldNumber = 40;
        public const int PhotoDeletedFieldNumber = 41;
        public const int RelationAddedFieldNumber = 42;
        public const int RelationUpdatedFieldNumber = 43;
        public const int RelationDeletedFieldNumber = 44;
        public const int WebsiteAddedFieldNumber = 45;
        public const int WebsiteUpdatedFieldNumber = 46;
        public const int WebsiteDeletedFieldNumber = 47;
        /// <summary>
        /// One shared default Diff is created once and passed through MakeReadOnly before
        /// DefaultInstance and DefaultInstanceForType hand it out.
        /// </summary>
        private static readonly Diff defaultInstance = new Diff().MakeReadOnly();
        /// <summary>
        /// Each scalar value is paired with a has-flag. The value keeps its initializer (0, 0L or
        /// an empty string) while unset, so only the flag separates an unset field from one
        /// explicitly set to that default.
        /// </summary>
        private bool hasId;
        private long id_;
        private bool hasAccountName;
        private string accountName_ = "";
        private bool hasAccountType;
        private string accountType_ = "";
        private bool hasSourceId;
        private string sourceId_ = "";
        private bool hasTimesContacted;
        private int timesContacted_ = 0;
        private bool hasLastTimeContacted;
        private long lastTimeContacted_ = 0L;
        private bool hasStarred;
        private int starred_ = 0;
        private bool hasCustomRingtone;
        private string customRingtone_ = "";
        private bool hasSendToVoicemail;
        private int sendToVoicemail_ = 0;
        private bool hasDirty;
        private int dirty_ = 0;
        private bool hasName;
        /// <summary>
        /// Starts as ContactName's shared default instance rather than null, with hasName false.
        /// </summary>
        private global::com.norvitec.pmp.models.ContactName name_ = global::com.norvitec.pmp.models.ContactName.DefaultInstance;
        /// <summary>
        /// For each kind, the Added and Updated lists hold full sub-item messages, while the
        /// matching Deleted list holds plain long values, as addressDeleted_ does for addresses.
        /// </summary>
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactAddress> addressAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactAddress>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactAddress> addressUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactAddress>();
        private pbc::PopsicleList<long> addressDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEmail> emailAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEmail>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEmail> emailUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEmail>();
        private pbc::PopsicleList<long> emailDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEvent> eventAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEvent>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEvent> eventUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactEvent>();
        private pbc::PopsicleList<long> eventDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership> groupAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership> groupUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership>();
        private pbc::PopsicleList<long> groupDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactIM> iMAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactIM>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactIM> iMUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactIM>();
        private pbc::PopsicleList<long> iMDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNickname> nicknameAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNickname>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNickname> nicknameUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNickname>();
        private pbc::PopsicleList<long> nicknameDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNote> noteAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNote>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNote> noteUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactNote>();
        private pbc::PopsicleList<long> noteDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactOrganization> organizationAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactOrganization>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactOrganization> organizationUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactOrganization>();
        private pbc::PopsicleList<long> organizationDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhone> phoneAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhone>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhone> phoneUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhone>();
        private pbc::PopsicleList<long> phoneDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhoto> photoAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhoto>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhoto> photoUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactPhoto>();
        private pbc::PopsicleList<long> photoDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactRelation> relationAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactRelation>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactRelation> relationUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactRelation>();
        private pbc::PopsicleList<long> relationDeleted_ = new pbc::PopsicleList<long>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactWebsite> websiteAdded_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactWebsite>();
        private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactWebsite> websiteUpdated_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactWebsite>();
        private pbc::PopsicleList<long> websiteDeleted_ = new pbc::PopsicleList<long>();
        /// <summary>
        /// A value of -1 means the serialized size has not been computed yet for this instance.
        /// </summary>
        private int memoizedSerializedSize = -1;

        public static Diff DefaultInstance {
          get { return defaultInstance; }
        }

        /// <summary>
        /// Returns the same object as the static DefaultInstance, so callers holding only an
        /// instance can still reach the shared default.
        /// </summary>
        public override Diff DefaultInstanceForType {
          get { return defaultInstance; }
        }

        /// <summary>
        /// Lets the generic base class obtain this object typed as Diff.
        /// </summary>
        protected override Diff ThisMessage {
          get { return this; }
        }

        /// <summary>
        /// HasId only reports the flag. When it is false, Id still returns the field's default of
        /// 0.
        /// </summary>
        public bool HasId {
          get { return hasId; }
        }
        public long Id {
          get { return id_; }
        }

        public bool HasAccountName {
          get { return hasAccountName; }
        }
        public string AccountName {
          get { return accountName_; }
        }

        public bool HasAccountType {
          get { return hasAccountType; }
        }
        public string AccountType {
          get { return accountType_; }
        }

        public bool HasSourceId {
          get { return hasSourceId; }
        }
        public string SourceId {
          get { return sourceId_; }
        }

        public bool HasTimesContacted {
          get { return hasTimesContacted; }
        }
        public int TimesContacted {
          get { return timesContacted_; }
        }

        public bool HasLastTimeContacted {
          get { return hasLastTimeContacted; }
        }
        public long LastTimeContacted {
          get { return lastTimeContacted_; }
        }

        public bool HasStarred {
          get { return hasStarred; }
        }
        public int Starred {
          get { return starred_; }
        }

        public bool HasCustomRingtone {
          get { return hasCustomRingtone; }
        }
        public string CustomRingtone {
          get { return customRingtone_; }
        }

        public bool HasSendToVoicemail {
          get { return hasSendToVoicemail; }
        }
        public int SendToVoicemail {
          get { return sendToVoicemail_; }
        }

        public bool HasDirty {
          get { return hasDirty; }
        }
        public int Dirty {
          get { return dirty_; }
        }

        public bool HasName {
          get { return hasName; }
        }
        /// <summary>
        /// Returns ContactName.DefaultInstance when unset, never null. Check HasName to tell
        /// whether a name was actually supplied.
        /// </summary>
        public global::com.norvitec.pmp.models.ContactName Name {
          get { return name_; }
        }

        /// <summary>
        /// Returns the backing PopsicleList itself rather than a wrapper, so whether callers can
        /// change it depends on that list having been frozen. The long-valued Deleted lists below
        /// are instead wrapped with Lists.AsReadOnly.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactAddress> AddressAddedList {
          get { return addressAdded_; }
        }
        /// <summary>
        /// Reads Count straight from the backing list, with no wrapper allocated.
        /// </summary>
        public int AddressAddedCount {
          get { return addressAdded_.Count; }
        }
        /// <summary>
        /// index must lie between 0 and AddressAddedCount - 1. The list's indexer decides what
        /// happens outside that range.
        /// </summary>
        public global::com.norvitec.pmp.models.ContactAddress GetAddressAdded(int index) {
          return addressAdded_[index];
        }
        /// <summary>
        /// Same pattern as AddressAddedList: the backing list is returned directly.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactAddress> AddressUpdatedList {
          get { return addressUpdated_; }
        }
        public int AddressUpdatedCount {
          get { return addressUpdated_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactAddress GetAddressUpdated(int index) {
          return addressUpdated_[index];
        }
        /// <summary>
        /// Each read builds a new read-only view with Lists.AsReadOnly over the same backing list.
        /// Holding one view and reading it later still shows the list's current contents.
        /// </summary>
        public scg::IList<long> AddressDeletedList {
          get { return pbc::Lists.AsReadOnly(addressDeleted_); }
        }
        public int AddressDeletedCount {
          get { return addressDeleted_.Count; }
        }
        /// <summary>
        /// Reads a long straight from the list, so no read-only view is created for single lookups.
        /// </summary>
        public long GetAddressDeleted(int index) {
          return addressDeleted_[index];
        }

        /// <summary>
        /// Email lists repeat the address pattern: Added and Updated expose the backing list, and
        /// Deleted is wrapped.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactEmail> EmailAddedList {
          get { return emailAdded_; }
        }
        public int EmailAddedCount {
          get { return emailAdded_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactEmail GetEmailAdded(int index) {
          return emailAdded_[index];
        }
        public scg::IList<global::com.norvitec.pmp.models.ContactEmail> EmailUpdatedList {
          get { return emailUpdated_; }
        }
        public int EmailUpdatedCount {
          get { return emailUpdated_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactEmail GetEmailUpdated(int index) {
          return emailUpdated_[index];
        }
        /// <summary>
        /// Returns a read-only view of the deleted email values, created freshly on every read.
        /// </summary>
        public scg::IList<long> EmailDeletedList {
          get { return pbc::Lists.AsReadOnly(emailDeleted_); }
        }
        public int EmailDeletedCount {
          get { return emailDeleted_.Count; }
        }
        public long GetEmailDeleted(int index) {
          return emailDeleted_[index];
        }

        /// <summary>
        /// Event lists follow the same Added, Updated, Deleted layout, with field numbers 18 to 20.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactEvent> EventAddedList {
          get { return eventAdded_; }
        }
        public int EventAddedCount {
          get { return eventAdded_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactEvent GetEventAdded(int index) {
          return eventAdded_[index];
        }
        public scg::IList<global::com.norvitec.pmp.models.ContactEvent> EventUpdatedList {
          get { return eventUpdated_; }
        }
        public int EventUpdatedCount {
          get { return eventUpdated_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactEvent GetEventUpdated(int index) {
          return eventUpdated_[index];
        }
        /// <summary>
        /// Read-only view over eventDeleted_. EventDeletedCount and GetEventDeleted read the list
        /// directly instead.
        /// </summary>
        public scg::IList<long> EventDeletedList {
          get { return pbc::Lists.AsReadOnly(eventDeleted_); }
        }
        public int EventDeletedCount {
          get { return eventDeleted_.Count; }
        }
        public long GetEventDeleted(int index) {
          return eventDeleted_[index];
        }

        /// <summary>
        /// Group membership lists use field numbers 21 to 23. The Added list is exposed without a
        /// read-only wrapper.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupAddedList {
          get { return groupAdded_; }
        }
        public int GroupAddedCount {
          get { return groupAdded_.Count; }
        }
        public global::com.norvitec.pmp.models.ContactGroupMembership GetGroupAdded(int index) {
          return groupAdded_[index];
        }
        /// <summary>
        /// The Updated group-membership list is returned as the backing list, just as
        /// GroupAddedList is.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupUpdatedList {
          get { return groupUpdated_; }
        }
      }

    }
    #endregion

  }
}
