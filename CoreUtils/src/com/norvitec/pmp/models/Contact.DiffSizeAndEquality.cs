/*
 * Computes how many bytes a contact Diff message takes when encoded, and defines value equality
 * and hashing over the same fields. SerializedSize first counts the scalar fields that are
 * present. It then counts the added, updated and deleted lists for addresses, emails, events,
 * groups, IMs, nicknames, notes, organizations, phones, photos, relations and websites, adding tag
 * and payload bytes, and caches the total in memoizedSerializedSize. GetHashCode and Equals read
 * the backing fields directly: a scalar counts only when its presence flag is set, and each list
 * counts element by element. Equals and GetHashCode agree, because any two Diffs that Equals
 * accepts feed the same values into the XOR hash.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    #region Nested types
    public static partial class Types {
    public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
     /// <summary>
     /// Sums the encoded size field by field in field-number order. Nested messages add their own
     /// SerializedSize through ComputeMessageSize, so a Diff's size includes the full size of each
     /// contained address, email, phone and so on.
     /// </summary>
     public override int SerializedSize {
       get {
        // A value of -1 marks a size not yet computed. Any other value is the total cached by an
        // earlier call, which is returned without walking the fields again. Nothing here resets
        // the cache, so the cached value holds only while the fields stay unchanged after the
        // first call.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Only fields whose Has flag is set are counted, because an unset field writes nothing. A
        // Diff with no scalar set and every list empty therefore has size 0.
        if (HasId) {
          // Int64 values are varint-encoded after a one-byte tag for field 1. For example, Id 300
          // needs 2 varint bytes, giving 1 + 2 = 3 bytes, while any negative Id takes the full 10
          // varint bytes plus the tag.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasAccountName) {
          // A string costs its tag, a varint length prefix and its UTF-8 bytes. For example,
          // AccountName "abc" on field 2 gives 1 + 1 + 3 = 5 bytes.
          size += pb::CodedOutputStream.ComputeStringSize(2, AccountName);
        }
        if (HasAccountType) {
          size += pb::CodedOutputStream.ComputeStringSize(3, AccountType);
        }
        if (HasSourceId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, SourceId);
        }
        if (HasTimesContacted) {
          // Int32 values are also varints. A negative int32 is sign-extended to 64 bits before
          // encoding, so it takes 10 bytes rather than at most 5.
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
          size += pb::CodedOutputStream.ComputeInt32Size(10, Dirty);
        }
        if (HasName) {
          // Name is a nested message, so it costs a tag, a varint length and then the nested
          // message's own size.
          size += pb::CodedOutputStream.ComputeMessageSize(11, Name);
        }
        // Repeated message fields repeat the tag for every element, so each added address costs a
        // tag, a length prefix and its body. An empty list adds nothing.
        foreach (ContactAddress element in AddressAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(12, element);
        }
        foreach (ContactAddress element in AddressUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(13, element);
        }
        {
          // Deleted lists hold ids written unpacked, one tagged value per id. This loop sums only
          // the varint payloads, and the tag bytes are added separately below.
          int dataSize = 0;
          foreach (long element in AddressDeletedList) {
            // The NoTag variant gives the varint length alone: 1 byte for 0 to 127, 2 bytes for
            // 128 to 16383, and 10 bytes for any negative id.
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          // Each id here carries a one-byte tag, the width used by field numbers below 16. For
          // example, ids {5, 200} give a payload of 1 + 2 = 3 bytes plus 2 tag bytes, 5 in total.
          size += 1 * addressDeleted_.Count;
        }
        foreach (ContactEmail element in EmailAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(15, element);
        }
        foreach (ContactEmail element in EmailUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(16, element);
        }
        {
          int dataSize = 0;
          foreach (long element in EmailDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          // The multiplier 2 reflects a two-byte tag, the width used by field numbers from 16 up
          // to 2047. The same ids {5, 200} here come to 3 + 2 * 2 = 7 bytes.
          size += 2 * emailDeleted_.Count;
        }
        foreach (ContactEvent element in EventAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(18, element);
        }
        foreach (ContactEvent element in EventUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(19, element);
        }
        {
          int dataSize = 0;
          foreach (long element in EventDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * eventDeleted_.Count;
        }
        foreach (ContactGroupMembership element in GroupAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(21, element);
        }
        foreach (ContactGroupMembership element in GroupUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(22, element);
        }
        {
          int dataSize = 0;
          foreach (long element in GroupDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * groupDeleted_.Count;
        }
        foreach (ContactIM element in IMAddedList) {
          // From the IM lists on, field numbers come from the named FieldNumber constants rather
          // than literals. The size rules are the same as for the earlier groups.
          size += pb::CodedOutputStream.ComputeMessageSize(IMAddedFieldNumber, element);
        }
        foreach (ContactIM element in IMUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(IMUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in IMDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * iMDeleted_.Count;
        }
        foreach (ContactNickname element in NicknameAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NicknameAddedFieldNumber, element);
        }
        foreach (ContactNickname element in NicknameUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NicknameUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in NicknameDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * nicknameDeleted_.Count;
        }
        foreach (ContactNote element in NoteAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NoteAddedFieldNumber, element);
        }
        foreach (ContactNote element in NoteUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(NoteUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in NoteDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * noteDeleted_.Count;
        }
        foreach (ContactOrganization element in OrganizationAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(OrganizationAddedFieldNumber, element);
        }
        foreach (ContactOrganization element in OrganizationUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(OrganizationUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in OrganizationDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * organizationDeleted_.Count;
        }
        foreach (ContactPhone element in PhoneAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhoneAddedFieldNumber, element);
        }
        foreach (ContactPhone element in PhoneUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhoneUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in PhoneDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * phoneDeleted_.Count;
        }
        foreach (ContactPhoto element in PhotoAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhotoAddedFieldNumber, element);
        }
        foreach (ContactPhoto element in PhotoUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhotoUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in PhotoDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * photoDeleted_.Count;
        }
        foreach (ContactRelation element in RelationAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(RelationAddedFieldNumber, element);
        }
        foreach (ContactRelation element in RelationUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(RelationUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in RelationDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          size += 2 * relationDeleted_.Count;
        }
        foreach (ContactWebsite element in WebsiteAddedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(WebsiteAddedFieldNumber, element);
        }
        foreach (ContactWebsite element in WebsiteUpdatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(WebsiteUpdatedFieldNumber, element);
        }
        {
          int dataSize = 0;
          foreach (long element in WebsiteDeletedList) {
            dataSize += pb::CodedOutputStream.ComputeInt64SizeNoTag(element);
          }
          size += dataSize;
          // Website ids are the last group counted before the total is cached.
          size += 2 * websiteDeleted_.Count;
        }
        // Storing the total lets later calls return at once. This includes ComputeMessageSize on
        // any parent message that contains this Diff.
        memoizedSerializedSize = size;
        return memoizedSerializedSize;
      }
    }
    
    /// <summary>
    /// XORs together the hash of each present scalar and of every list element. Absent scalars add
    /// nothing, which matches Equals ignoring their stored values.
    /// </summary>
    public override int GetHashCode() {
      // Seeding with the runtime type's hash means every empty Diff hashes to that same seed
      // value.
      int hash = GetType().GetHashCode();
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
      // List elements are folded in with XOR, so their order within a list does not change the
      // hash. Two equal elements cancel out: the same address added twice leaves the hash as if
      // neither were there.
      foreach(ContactAddress i in addressAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactAddress i in addressUpdated_)
        hash ^= i.GetHashCode();
      // Deleted ids hash as longs, and a long's hash XORs its high and low 32-bit halves. An id of
      // 5 therefore contributes 5.
      foreach(long i in addressDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactEmail i in emailAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactEmail i in emailUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in emailDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactEvent i in eventAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactEvent i in eventUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in eventDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactGroupMembership i in groupAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactGroupMembership i in groupUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in groupDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactIM i in iMAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactIM i in iMUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in iMDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactNickname i in nicknameAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactNickname i in nicknameUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in nicknameDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactNote i in noteAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactNote i in noteUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in noteDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactOrganization i in organizationAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactOrganization i in organizationUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in organizationDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactPhone i in phoneAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactPhone i in phoneUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in phoneDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactPhoto i in photoAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactPhoto i in photoUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in photoDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactRelation i in relationAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactRelation i in relationUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in relationDeleted_)
        hash ^= i.GetHashCode();
      foreach(ContactWebsite i in websiteAdded_)
        hash ^= i.GetHashCode();
      foreach(ContactWebsite i in websiteUpdated_)
        hash ^= i.GetHashCode();
      foreach(long i in websiteDeleted_)
        hash ^= i.GetHashCode();
      // Two Diffs that Equals accepts have the same present scalars and the same list elements, so
      // they reach here with equal hashes.
      return hash;
    }
    /// <summary>
    /// Compares field by field in the same order as SerializedSize and returns false at the first
    /// difference.
    /// </summary>
    public override bool Equals(object obj) {
      // The as cast yields null both for a null argument and for any object that is not a Diff.
      // Either way the result is unequal.
      Diff other = obj as Diff;
      if (other == null) return false;
      // A scalar matches only if both sides agree on presence and, when it is present, on value.
      // Two Diffs that both lack Id are equal in that field whatever id_ holds.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasAccountName != other.hasAccountName || (hasAccountName && !accountName_.Equals(other.accountName_))) return false;
      if (hasAccountType != other.hasAccountType || (hasAccountType && !accountType_.Equals(other.accountType_))) return false;
      if (hasSourceId != other.hasSourceId || (hasSourceId && !sourceId_.Equals(other.sourceId_))) return false;
      if (hasTimesContacted != other.hasTimesContacted || (hasTimesContacted && !timesContacted_.Equals(other.timesContacted_))) return false;
      if (hasLastTimeContacted != other.hasLastTimeContacted || (hasLastTimeContacted && !lastTimeContacted_.Equals(other.lastTimeContacted_))) return false;
      if (hasStarred != other.hasStarred || (hasStarred && !starred_.Equals(other.starred_))) return false;
      if (hasCustomRingtone != other.hasCustomRingtone || (hasCustomRingtone && !customRingtone_.Equals(other.customRingtone_))) return false;
      if (hasSendToVoicemail != other.hasSendToVoicemail || (hasSendToVoicemail && !sendToVoicemail_.Equals(other.sendToVoicemail_))) return false;
      if (hasDirty != other.hasDirty || (hasDirty && !dirty_.Equals(other.dirty_))) return false;
      // Name is compared through the nested message's own Equals rather than by reference.
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      // Lists must have the same length and equal elements at each index, so order matters here.
      // [a, b] and [b, a] are unequal even though GetHashCode gives them the same hash, which is
      // allowed because only equal objects must share a hash.
      if(addressAdded_.Count != other.addressAdded_.Count) return false;
      for(int ix=0; ix < addressAdded_.Count; ix++)
        if(!addressAdded_[ix].Equals(other.addressAdded_[ix])) return false;
      if(addressUpdated_.Count != other.addressUpdated_.Count) return false;
      for(int ix=0; ix < addressUpdated_.Count; ix++)
        if(!addressUpdated_[ix].Equals(other.addressUpdated_[ix])) return false;
      // Deleted ids are longs compared by value, element by element in list order.
      if(addressDeleted_.Count != other.addressDeleted_.Count) return false;
      for(int ix=0; ix < addressDeleted_.Count; ix++)
        if(!addressDeleted_[ix].Equals(other.addressDeleted_[ix])) return false;
      if(emailAdded_.Count != other.emailAdded_.Count) return false;
      for(int ix=0; ix < emailAdded_.Count; ix++)
        if(!emailAdded_[ix].Equals(other.emailAdded_[ix])) return false;
      if(emailUpdated_.Count != other.emailUpdated_.Count) return false;
      for(int ix=0; ix < emailUpdated_.Count; ix++)
        if(!emailUpdated_[ix].Equals(other.emailUpdated_[ix])) return false;
      if(emailDeleted_.Count != other.emailDeleted_.Count) return false;
      for(int ix=0; ix < emailDeleted_.Count; ix++)
        if(!emailDeleted_[ix].Equals(other.emailDeleted_[ix])) return false;
      if(eventAdded_.Count != other.eventAdded_.Count) return false;
      for(int ix=0; ix < eventAdded_.Count; ix++)
        if(!eventAdded_[ix].Equals(other.eventAdded_[ix])) return false;
      if(eventUpdated_.Count != other.eventUpdated_.Count) return false;
      for(int ix=0; ix < eventUpdated_.Count; ix++)
        if(!eventUpdated_[ix].Equals(other.eventUpdated_[ix])) return false;
      if(eventDeleted_.Count != other.eventDeleted_.Count) return false;
      for(int ix=0; ix < eventDeleted_.Count; ix++)
        if(!eventDeleted_[ix].Equals(other.eventDeleted_[ix])) return false;
      if(groupAdded_.Count != other.groupAdded_.Count) return false;
      for(int ix=0; ix < groupAdded_.Count; ix++)
        if(!groupAdded_[ix].Equals(other.groupAdded_[ix])) return false;
      if(groupUpdated_.Count != other.groupUpdated_.Count) return false;
      for(int ix=0; ix < groupUpdated_.Count; ix++)
        if(!groupUpdated_[ix].Equals(other.groupUpdated_[ix])) return false;
      if(groupDeleted_.Count != other.groupDeleted_.Count) return false;
      for(int ix=0; ix < groupDeleted_.Count; ix++)
        if(!groupDeleted_[ix].Equals(other.groupDeleted_[ix])) return false;
      if(iMAdded_.Count != other.iMAdded_.Count) return false;
      for(int ix=0; ix < iMAdded_.Count; ix++)
        if(!iMAdded_[ix].Equals(other.iMAdded_[ix])) return false;
      if(iMUpdated_.Count != other.iMUpdated_.Count) return false;
      for(int ix=0; ix < iMUpdated_.Count; ix++)
        if(!iMUpdated_[ix].Equals(other.iMUpdated_[ix])) return false;
      if(iMDeleted_.Count != other.iMDeleted_.Count) return false;
      for(int ix=0; ix < iMDeleted_.Count; ix++)
        if(!iMDeleted_[ix].Equals(other.iMDeleted_[ix])) return false;
      if(nicknameAdded_.Count != other.nicknameAdded_.Count) return false;
      for(int ix=0; ix < nicknameAdded_.Count; ix++)
        if(!nicknameAdded_[ix].Equals(other.nicknameAdded_[ix])) return false;
      if(nicknameUpdated_.Count != other.nicknameUpdated_.Count) return false;
      for(int ix=0; ix < nicknameUpdated_.Count; ix++)
        if(!nicknameUpdated_[ix].Equals(other.nicknameUpdated_[ix])) return false;
      if(nicknameDeleted_.Count != other.nicknameDeleted_.Count) return false;
      for(int ix=0; ix < nicknameDeleted_.Count; ix++)
        if(!nicknameDeleted_[ix].Equals(other.nicknameDeleted_[ix])) return false;
      if(noteAdded_.Count != other.noteAdded_.Count) return false;
      for(int ix=0; ix < noteAdded_.Count; ix++)
        if(!noteAdded_[ix].Equals(other.noteAdded_[ix])) return false;
      if(noteUpdated_.Count != other.noteUpdated_.Count) return false;
      for(int ix=0; ix < noteUpdated_.Count; ix++)
        if(!noteUpdated_[ix].Equals(other.noteUpdated_[ix])) return false;
      if(noteDeleted_.Count != other.noteDeleted_.Count) return false;
      for(int ix=0; ix < noteDeleted_.Count; ix++)
        if(!noteDeleted_[ix].Equals(other.noteDeleted_[ix])) return false;
      if(organizationAdded_.Count != other.organizationAdded_.Count) return false;
      for(int ix=0; ix < organizationAdded_.Count; ix++)
        if(!organizationAdded_[ix].Equals(other.organizationAdded_[ix])) return false;
      if(organizationUpdated_.Count != other.organizationUpdated_.Count) return false;
      for(int ix=0; ix < organizationUpdated_.Count; ix++)
        if(!organizationUpdated_[ix].Equals(other.organizationUpdated_[ix])) return false;
      if(organizationDeleted_.Count != other.organizationDeleted_.Count) return false;
      for(int ix=0; ix < organizationDeleted_.Count; ix++)
        if(!organizationDeleted_[ix].Equals(other.organizationDeleted_[ix])) return false;
      if(phoneAdded_.Count != other.phoneAdded_.Count) return false;
      for(int ix=0; ix < phoneAdded_.Count; ix++)
        if(!phoneAdded_[ix].Equals(other.phoneAdded_[ix])) return false;
      if(phoneUpdated_.Count != other.phoneUpdated_.Count) return false;
      for(int ix=0; ix < phoneUpdated_.Count; ix++)
        if(!phoneUpdated_[ix].Equals(other.phoneUpdated_[ix])) return false;
      if(phoneDeleted_.Count != other.phoneDeleted_.Count) return false;
      for(int ix=0; ix < phoneDeleted_.Count; ix++)
        if(!phoneDeleted_[ix].Equals(other.phoneDeleted_[ix])) return false;
      if(photoAdded_.Count != other.photoAdded_.Count) return false;
      for(int ix=0; ix < photoAdded_.Count; ix++)
        if(!photoAdded_[ix].Equals(other.photoAdded_[ix])) return false;
      if(photoUpdated_.Count != other.photoUpdated_.Count) return false;
      for(int ix=0; ix < photoUpdated_.Count; ix++)
        if(!photoUpdated_[ix].Equals(other.photoUpdated_[ix])) return false;
      if(photoDeleted_.Count != other.photoDeleted_.Count) return false;
      for(int ix=0; ix < photoDeleted_.Count; ix++)
        if(!photoDeleted_[ix].Equals(other.photoDeleted_[ix])) return false;
      if(relationAdded_.Count != other.relationAdded_.Count) return false;
      for(int ix=0; ix < relationAdded_.Count; ix++)
        if(!relationAdded_[ix].Equals(other.relationAdded_[ix])) return false;
      if(relationUpdated_.Count != other.relationUpdated_.Count) return false;
      for(int ix=0; ix < relationUpdated_.Count; ix++)
        if(!relationUpdated_[ix].Equals(other.relationUpdated_[ix])) return false;
      if(relationDeleted_.Count != other.relationDeleted_.Count) return false;
      for(int ix=0; ix < relationDeleted_.Count; ix++)
        if(!relationDeleted_[ix].Equals(other.relationDeleted_[ix])) return false;
      if(websiteAdded_.Count != other.websiteAdded_.Count) return false;
      for(int ix=0; ix < websiteAdded_.Count; ix++)
        if(!websiteAdded_[ix].Equals(other.websiteAdded_[ix])) return false;
      if(websiteUpdated_.Count != other.websiteUpdated_.Count) return false;
      for(int ix=0; ix < websiteUpdated_.Count; ix++)
        if(!websiteUpdated_[ix].Equals(other.websiteUpdated_[ix])) return false;
      if(websiteDeleted_.Count != other.websiteDeleted_.Count) return false;
      for(int ix=0; ix < websiteDeleted_.Count; ix++)
        if(!websiteDeleted_[ix].Equals(other.websiteDeleted_[ix])) return false;
      // Reached only when every presence flag, scalar value and list element has matched.
      return true;
    }
    }
    }
    #endregion
    
  }
  #endregion
  
}
