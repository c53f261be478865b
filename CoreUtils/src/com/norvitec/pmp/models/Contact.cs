/*
 * A protocol buffer lite message class holding one contact record: ten scalar fields, each paired
 * with a presence flag, one nested name message, and twelve repeated lists of nested
 * contact-detail messages. WriteTo emits every present scalar, then the name, then each list
 * element, in ascending field-number order. SerializedSize walks the fields in the same order to
 * compute the encoded byte count and caches it in memoizedSerializedSize. Equals and GetHashCode
 * both skip absent scalars, so a value left in a field whose flag is false never affects
 * comparison. Reads go through getters and per-list count and index accessors.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using pb = global::Google.ProtocolBuffers;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
public sealed partial class Contact : GeneratedMessageLite<Contact, Contact.Builder> {
    /// <summary>
    /// Wire field numbers. WriteTo and SerializedSize use literal numbers for fields 1 to 9 and
    /// these constants only from Dirty onward, so renumbering any of fields 1 to 9 here would also
    /// require editing those literals.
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
    public const int AddressFieldNumber = 12;
    public const int EmailFieldNumber = 13;
    public const int EventFieldNumber = 14;
    public const int GroupFieldNumber = 15;
    public const int IMFieldNumber = 16;
    public const int NicknameFieldNumber = 17;
    public const int NoteFieldNumber = 18;
    public const int OrganizationFieldNumber = 19;
    public const int PhoneFieldNumber = 20;
    public const int PhotoFieldNumber = 21;
    public const int RelationFieldNumber = 22;
    public const int WebsiteFieldNumber = 23;
    /// <summary>
    /// Shared empty instance, returned by both DefaultInstance and DefaultInstanceForType, so every
    /// caller asking for the default gets the same object.
    /// </summary>
    private static readonly Contact defaultInstance = (Contact)new Contact().MakeReadOnly();
    /// <summary>
    /// Each scalar is stored as a presence flag plus a value. This lets a field explicitly set to 0
    /// or an empty string be told apart from one never set. When the flag is false, the getter
    /// still returns whatever the value field holds, which is the type default unless something
    /// else assigned it.
    /// </summary>
    private bool hasId;
    private long id_;
    private bool hasAccountName;
    private string accountName_;
    private bool hasAccountType;
    private string accountType_;
    private bool hasSourceId;
    private string sourceId_;
    private bool hasTimesContacted;
    private int timesContacted_;
    private bool hasLastTimeContacted;
    private long lastTimeContacted_;
    private bool hasStarred;
    private int starred_;
    private bool hasCustomRingtone;
    private string customRingtone_;
    private bool hasSendToVoicemail;
    private int sendToVoicemail_;
    private bool hasDirty;
    private int dirty_;
    private bool hasName;
    private ContactName name_;
    /// <summary>
    /// Repeated fields. Element order is kept when writing and matters in Equals, but not in
    /// GetHashCode.
    /// </summary>
    private PopsicleList<ContactAddress> address_;
    private PopsicleList<ContactEmail> email_;
    private PopsicleList<ContactEvent> event_;
    private PopsicleList<ContactGroupMembership> group_;
    private PopsicleList<ContactIM> iM_;
    private PopsicleList<ContactNickname> nickname_;
    private PopsicleList<ContactNote> note_;
    private PopsicleList<ContactOrganization> organization_;
    private PopsicleList<ContactPhone> phone_;
    private PopsicleList<ContactPhoto> photo_;
    private PopsicleList<ContactRelation> relation_;
    private PopsicleList<ContactWebsite> website_;
    /// <summary>
    /// Size cache, with -1 meaning not yet computed. SerializedSize fills it on first read and
    /// returns it unchanged on every later read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public static Contact DefaultInstance {
      get {
        return defaultInstance;
      }
    }
    
    public override Contact DefaultInstanceForType {
      get {
        return defaultInstance;
      }
    }
    
    /// <summary>
    /// Gives the generic base class a reference to this instance typed as Contact.
    /// </summary>
    protected override Contact ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Presence flags are what WriteTo, SerializedSize, Equals and GetHashCode test before touching
    /// each value. Check HasX before treating X's value as meaningful.
    /// </summary>
    public  bool HasId {
      get { return hasId; }
    }
    public  long Id {
      get { return id_; }
    }
    
    public  bool HasAccountName {
      get { return hasAccountName; }
    }
    public  string AccountName {
      get { return accountName_; }
    }
    
    public  bool HasAccountType {
      get { return hasAccountType; }
    }
    public  string AccountType {
      get { return accountType_; }
    }
    
    public  bool HasSourceId {
      get { return hasSourceId; }
    }
    public  string SourceId {
      get { return sourceId_; }
    }
    
    public  bool HasTimesContacted {
      get { return hasTimesContacted; }
    }
    public  int TimesContacted {
      get { return timesContacted_; }
    }
    
    public  bool HasLastTimeContacted {
      get { return hasLastTimeContacted; }
    }
    public  long LastTimeContacted {
      get { return lastTimeContacted_; }
    }
    
    public  bool HasStarred {
      get { return hasStarred; }
    }
    public  int Starred {
      get { return starred_; }
    }
    
    public  bool HasCustomRingtone {
      get { return hasCustomRingtone; }
    }
    public  string CustomRingtone {
      get { return customRingtone_; }
    }
    
    public  bool HasSendToVoicemail {
      get { return hasSendToVoicemail; }
    }
    public  int SendToVoicemail {
      get { return sendToVoicemail_; }
    }
    
    public  bool HasDirty {
      get { return hasDirty; }
    }
    public  int Dirty {
      get { return dirty_; }
    }
    
    public  bool HasName {
      get { return hasName; }
    }
    /// <summary>
    /// Returns the nested name message held in name_, whether or not HasName is true.
    /// </summary>
    public  global::com.norvitec.pmp.models.ContactName Name {
      get { return name_; }
    }
    
    /// <summary>
    /// Returns the backing list itself rather than a copy. Any change made through it, if the list
    /// allows one, alters this message directly and is not reflected in an already cached
    /// SerializedSize.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.ContactAddress> AddressList {
      get { return address_; }
    }
    /// <summary>
    /// Counts come straight from the backing list. The same pattern of list, count and indexer
    /// repeats for every repeated field below.
    /// </summary>
    public int AddressCount {
      get { return address_.Count; }
    }
    /// <summary>
    /// Indexes the backing list directly. An index outside 0 to AddressCount minus 1 throws from
    /// the list indexer rather than returning null.
    /// </summary>
    public global::com.norvitec.pmp.models.ContactAddress GetAddress(int index) {
      return address_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactEmail> EmailList {
      get { return email_; }
    }
    public int EmailCount {
      get { return email_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactEmail GetEmail(int index) {
      return email_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactEvent> EventList {
      get { return event_; }
    }
    public int EventCount {
      get { return event_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactEvent GetEvent(int index) {
      return event_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupList {
      get { return group_; }
    }
    public int GroupCount {
      get { return group_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactGroupMembership GetGroup(int index) {
      return group_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactIM> IMList {
      get { return iM_; }
    }
    public int IMCount {
      get { return iM_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactIM GetIM(int index) {
      return iM_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactNickname> NicknameList {
      get { return nickname_; }
    }
    public int NicknameCount {
      get { return nickname_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactNickname GetNickname(int index) {
      return nickname_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactNote> NoteList {
      get { return note_; }
    }
    public int NoteCount {
      get { return note_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactNote GetNote(int index) {
      return note_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationList {
      get { return organization_; }
    }
    public int OrganizationCount {
      get { return organization_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactOrganization GetOrganization(int index) {
      return organization_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactPhone> PhoneList {
      get { return phone_; }
    }
    public int PhoneCount {
      get { return phone_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactPhone GetPhone(int index) {
      return phone_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactPhoto> PhotoList {
      get { return photo_; }
    }
    public int PhotoCount {
      get { return photo_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactPhoto GetPhoto(int index) {
      return photo_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactRelation> RelationList {
      get { return relation_; }
    }
    public int RelationCount {
      get { return relation_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactRelation GetRelation(int index) {
      return relation_[index];
    }
    
    public scg::IList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteList {
      get { return website_; }
    }
    public int WebsiteCount {
      get { return website_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactWebsite GetWebsite(int index) {
      return website_[index];
    }
    
    /// <summary>
    /// Reports true whatever the contents are, without checking the nested name or list elements.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Output order is fixed: scalars 1 to 10, then name (11), then each list from 12 to 23. An
    /// empty list writes nothing, and a list of n elements writes n separately tagged messages.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills this message's size cache before any bytes are written.
      // The local variable itself is not used afterward.
      int size = SerializedSize;
      // Absent fields are skipped entirely. For example, a contact with only HasId set and Id =
      // 300 encodes as one tag byte plus a two-byte varint, 3 bytes in all.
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
      if (HasTimesContacted) {
        output.WriteInt32(5, TimesContacted);
      }
      if (HasLastTimeContacted) {
        output.WriteInt64(6, LastTimeContacted);
      }
      if (HasStarred) {
        output.WriteInt32(7, Starred);
      }
      if (HasCustomRingtone) {
        output.WriteString(8, CustomRingtone);
      }
      if (HasSendToVoicemail) {
        output.WriteInt32(9, SendToVoicemail);
      }
      if (HasDirty) {
        // Starting at field 10, the constants are used instead of literals. The numbers are the
        // same as those declared above.
        output.WriteInt32(DirtyFieldNumber, Dirty);
      }
      // The nested message is written length-delimited: tag, then its byte length, then its bytes.
      if (HasName) {
        output.WriteMessage(NameFieldNumber, Name);
      }
      // Each element gets its own tag. Field numbers 16 and above (IM through Website) need a
      // two-byte tag, while fields 1 to 15 fit in one byte.
      foreach (global::com.norvitec.pmp.models.ContactAddress element in AddressList) {
        output.WriteMessage(AddressFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactEmail element in EmailList) {
        output.WriteMessage(EmailFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactEvent element in EventList) {
        output.WriteMessage(EventFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactGroupMembership element in GroupList) {
        output.WriteMessage(GroupFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactIM element in IMList) {
        output.WriteMessage(IMFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactNickname element in NicknameList) {
        output.WriteMessage(NicknameFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactNote element in NoteList) {
        output.WriteMessage(NoteFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactOrganization element in OrganizationList) {
        output.WriteMessage(OrganizationFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactPhone element in PhoneList) {
        output.WriteMessage(PhoneFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactPhoto element in PhotoList) {
        output.WriteMessage(PhotoFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactRelation element in RelationList) {
        output.WriteMessage(RelationFieldNumber, element);
      }
      foreach (global::com.norvitec.pmp.models.ContactWebsite element in WebsiteList) {
        output.WriteMessage(WebsiteFieldNumber, element);
      }
    }
    
    /// <summary>
    /// The computation must mirror WriteTo field for field. If a field is added to one and not the
    /// other, the size reported for length prefixes will disagree with the bytes actually written.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Cache hit: return the stored total without walking any field or list again.
        if (size != -1) return size;
        
        size = 0;
        // Each term includes the tag and the encoded value. For Id = 300: 1 tag byte plus 2 varint
        // bytes gives 3.
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasAccountName) {
          // String size is tag plus length varint plus UTF-8 bytes. For AccountName "abc": 1 + 1 +
          // 3 = 5 bytes.
          size += pb::CodedOutputStream.ComputeStringSize(2, AccountName);
        }
        if (HasAccountType) {
          size += pb::CodedOutputStream.ComputeStringSize(3, AccountType);
        }
        if (HasSourceId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, SourceId);
        }
        if (HasTimesContacted) {
          // Int32 fields are varint-encoded. A negative TimesContacted is sign-extended and costs
          // 10 value bytes, while values from 0 to 127 cost 1.
          size += pb::CodedOutputStream.ComputeInt32Size(5, TimesContacted);
        }
        if (HasLastTimeContacted) {
          size += pb::CodedOutputStream.ComputeInt64Size(6, LastTimeContacted);
        }
        if (HasStarred) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, Starred);
        }
        if (HasCustomRingtone) {
          size += pb::CodedOutputStream.ComputeStringSize(8, CustomRingtone);
        }
        if (HasSendToVoicemail) {
          size += pb::CodedOutputStream.ComputeInt32Size(9, SendToVoicemail);
        }
        if (HasDirty) {
          size += pb::CodedOutputStream.ComputeInt32Size(DirtyFieldNumber, Dirty);
        }
        if (HasName) {
          // Nested size includes the nested message's own length prefix. For a name whose body is
          // 20 bytes, the total is 1 tag byte + 1 length byte + 20 = 22.
          size += pb::CodedOutputStream.ComputeMessageSize(NameFieldNumber, Name);
        }
        foreach (global::com.norvitec.pmp.models.ContactAddress element in AddressList) {
          // Adds one tagged, length-prefixed entry per element. An empty list adds 0.
          size += pb::CodedOutputStream.ComputeMessageSize(AddressFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactEmail element in EmailList) {
          size += pb::CodedOutputStream.ComputeMessageSize(EmailFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactEvent element in EventList) {
          size += pb::CodedOutputStream.ComputeMessageSize(EventFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactGroupMembership element in GroupList) {
          size += pb::CodedOutputStream.ComputeMessageSize(GroupFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactIM element in IMList) {
          // From field 16 on, each element pays a two-byte tag. For example, an IM element with a
          // 10-byte body costs 2 + 1 + 10 = 13 bytes.
          size += pb::CodedOutputStream.ComputeMessageSize(IMFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactNickname element in NicknameList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NicknameFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactNote element in NoteList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NoteFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactOrganization element in OrganizationList) {
          size += pb::CodedOutputStream.ComputeMessageSize(OrganizationFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactPhone element in PhoneList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhoneFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactPhoto element in PhotoList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhotoFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactRelation element in RelationList) {
          size += pb::CodedOutputStream.ComputeMessageSize(RelationFieldNumber, element);
        }
        foreach (global::com.norvitec.pmp.models.ContactWebsite element in WebsiteList) {
          size += pb::CodedOutputStream.ComputeMessageSize(WebsiteFieldNumber, element);
        }
        // Stores the total so later reads, including the one at the start of WriteTo, return it
        // directly.
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// Hash combines the runtime type's hash with the hashes of present scalars, the name, and
    /// every list element. Equal Contacts therefore always produce equal hashes.
    /// </summary>
    public override int GetHashCode() {
      // Seeding with the type hash means an empty Contact hashes to the type's own hash rather
      // than 0.
      int hash = GetType().GetHashCode();
      // Absent fields are skipped, matching Equals, which also ignores values whose flag is false.
      if (hasId) hash ^= id_.GetHashCode();
      if (hasAccountName) hash ^= accountName_.GetHashCode();
      if (hasAccountType) hash ^= accountType_.GetHashCode();
      if (hasSourceId) hash ^= sourceId_.GetHashCode();
      if (hasTimesContacted) hash ^= timesContacted_.GetHashCode();
      if (hasLastTimeContacted) hash ^= lastTimeContacted_.GetHashCode();
      if (hasStarred) hash ^= starred_.GetHashCode();
      if (hasCustomRingtone) hash ^= customRingtone_.GetHashCode();
      if (hasSendToVoicemail) hash ^= sendToVoicemail_.GetHashCode();
      if (hasDirty) hash ^= dirty_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      // XOR does not depend on order, so a list and its reordering hash the same even though
      // Equals treats them as different. Two equal elements also cancel out (x ^ x = 0), so [a, a]
      // hashes like an empty list.
      foreach(ContactAddress i in address_)
        hash ^= i.GetHashCode();
      foreach(ContactEmail i in email_)
        hash ^= i.GetHashCode();
      foreach(ContactEvent i in event_)
        hash ^= i.GetHashCode();
      foreach(ContactGroupMembership i in group_)
        hash ^= i.GetHashCode();
      foreach(ContactIM i in iM_)
        hash ^= i.GetHashCode();
      foreach(ContactNickname i in nickname_)
        hash ^= i.GetHashCode();
      foreach(ContactNote i in note_)
        hash ^= i.GetHashCode();
      foreach(ContactOrganization i in organization_)
        hash ^= i.GetHashCode();
      foreach(ContactPhone i in phone_)
        hash ^= i.GetHashCode();
      foreach(ContactPhoto i in photo_)
        hash ^= i.GetHashCode();
      foreach(ContactRelation i in relation_)
        hash ^= i.GetHashCode();
      foreach(ContactWebsite i in website_)
        hash ^= i.GetHashCode();
      return hash;
    }
    /// <summary>
    /// Equality requires matching presence flags, equal values for present scalars and name, and
    /// lists of equal length with elements equal position by position.
    /// </summary>
    public override bool Equals(object obj) {
      // A null argument or an object of any other type gives false, via the as cast.
      Contact other = obj as Contact;
      if (other == null)
        return false;
        // Flags are compared first. One side set and the other unset is unequal even if the stored
        // values match, and when both flags are false the values are never compared.
        if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
        // Strings use string.Equals, which is an ordinal, case-sensitive comparison, so "Abc" and
        // "abc" are different account names.
        if (hasAccountName != other.hasAccountName || (hasAccountName && !accountName_.Equals(other.accountName_))) return false;
        if (hasAccountType != other.hasAccountType || (hasAccountType && !accountType_.Equals(other.accountType_))) return false;
        if (hasSourceId != other.hasSourceId || (hasSourceId && !sourceId_.Equals(other.sourceId_))) return false;
        if (hasTimesContacted != other.hasTimesContacted || (hasTimesContacted && !timesContacted_.Equals(other.timesContacted_))) return false;
        if (hasLastTimeContacted != other.hasLastTimeContacted || (hasLastTimeContacted && !lastTimeContacted_.Equals(other.lastTimeContacted_))) return false;
        if (hasStarred != other.hasStarred || (hasStarred && !starred_.Equals(other.starred_))) return false;
        if (hasCustomRingtone != other.hasCustomRingtone || (hasCustomRingtone && !customRingtone_.Equals(other.customRingtone_))) return false;
        if (hasSendToVoicemail != other.hasSendToVoicemail || (hasSendToVoicemail && !sendToVoicemail_.Equals(other.sendToVoicemail_))) return false;
        if (hasDirty != other.hasDirty || (hasDirty && !dirty_.Equals(other.dirty_))) return false;
        if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
        // The length check comes first, so the indexed loop below never reads past the end of the
        // other list.
        if (address_.Count != other.address_.Count) return false;
        // Comparison is order-sensitive: [a, b] and [b, a] are unequal here even though they hash
        // the same.
        for (int ix = 0; ix < address_.Count; ix++)
          if (!address_[ix].Equals(other.address_[ix])) return false;
        if (email_.Count != other.email_.Count) return false;
        for (int ix = 0; ix < email_.Count; ix++)
          if (!email_[ix].Equals(other.email_[ix])) return false;
        if (event_.Count != other.event_.Count) return false;
        for (int ix = 0; ix < event_.Count; ix++)
          if (!event_[ix].Equals(other.event_[ix])) return false;
        if (group_.Count != other.group_.Count) return false;
        for (int ix = 0; ix < group_.Count; ix++)
          if (!group_[ix].Equals(other.group_[ix])) return false;
        if (iM_.Count != other.iM_.Count) return false;
        for (int ix = 0; ix < iM_.Count; ix++)
          if (!iM_[ix].Equals(other.iM_[ix])) return false;
        if (nickname_.Count != other.nickname_.Count) return false;
        for (int ix = 0; ix < nickname_.Count; ix++)
          if (!nickname_[ix].Equals(other.nickname_[ix])) return false;
        if (note_.Count != other.note_.Count) return false;
        for (int ix = 0; ix < note_.Count; ix++)
          if (!note_[ix].Equals(other.note_[ix])) return false;
        if (organization_.Count != other.organization_.Count) return false;
        for (int ix = 0; ix < organization_.Count; ix++)
          if (!organization_[ix].Equals(other.organization_[ix])) return false;
        if (phone_.Count != other.phone_.Count) return false;
        for (int ix = 0; ix < phone_.Count; ix++)
          if (!phone_[ix].Equals(other.phone_[ix])) return false;
        if (photo_.Count != other.photo_.Count) return false;
        for (int ix = 0; ix < photo_.Count; ix++)
          if (!photo_[ix].Equals(other.photo_[ix])) return false;
        if (relation_.Count != other.relation_.Count) return false;
        for (int ix = 0; ix < relation_.Count; ix++)
          if (!relation_[ix].Equals(other.relation_[ix])) return false;
        if (website_.Count != other.website_.Count) return false;
        for (int ix = 0; ix < website_.Count; ix++)
          if (!website_[ix].Equals(other.website_[ix])) return false;
        // Reached only when every flag, value and list element matched.
        return true;
    }
}
}
