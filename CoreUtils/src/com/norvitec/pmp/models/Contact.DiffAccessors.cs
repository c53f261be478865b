#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    public static partial class Types {
      public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
        /// <summary>
        /// Reports the message as complete without looking at any field or nested record, so an
        /// empty Diff and one holding hundreds of added and updated records both answer true here.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Count of updated group memberships, read from the same list WriteTo emits as field 22,
        /// so valid indexes for GetGroupUpdated run from 0 to GroupUpdatedCount - 1. The
        /// SuppressMessage attributes on this and the other members only affect static code
        /// analysis and change nothing at run time.
        /// </summary>
        public int GroupUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return groupUpdated_.Count; } }
        /// <summary>
        /// Indexes straight into the backing list with no bounds check of its own; an index below 0
        /// or at or past GroupUpdatedCount fails in the list's indexer. With three memberships
        /// stored, indexes 0, 1 and 2 return records and 3 fails.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactGroupMembership GetGroupUpdated(int index) {
          return groupUpdated_[index];
        }

        /// <summary>
        /// Passes the deleted group values through Lists.AsReadOnly before handing them out, so
        /// this property gives callers a view to enumerate or index rather than the backing list
        /// itself; WriteTo bypasses this property and reads groupDeleted_ directly.
        /// </summary>
        public scg::IList<long> GroupDeletedList { get { return pbc::Lists.AsReadOnly(groupDeleted_); } }
        /// <summary>
        /// Same count WriteTo checks before emitting field 23; zero here means no field-23 record
        /// appears in the output at all.
        /// </summary>
        public int GroupDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return groupDeleted_.Count; } }
        /// <summary>
        /// Returns the stored long as is; like every indexed getter in this class it relies on the
        /// list to reject an index outside 0 to GroupDeletedCount - 1.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetGroupDeleted(int index) {
          return groupDeleted_[index];
        }

        /// <summary>
        /// Hands back iMAdded_ itself, without the AsReadOnly wrapping the deleted lists get, so
        /// what a caller may do with the result depends on the type of that field. WriteTo
        /// enumerates this property, so the records go out under field 24 in list order.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactIM> IMAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return iMAdded_; }
        }
        /// <summary>
        /// Number of added IM records, equal to the number of field-24 records WriteTo writes.
        /// </summary>
        public int IMAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return iMAdded_.Count; } }
        /// <summary>
        /// Indexed read of the same list IMAddedList returns; position 0 is the first record
        /// WriteTo emits under field 24.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactIM GetIMAdded(int index) {
          return iMAdded_[index];
        }

        /// <summary>
        /// Returns iMUpdated_ unwrapped, unlike IMDeletedList; WriteTo enumerates this property for
        /// field 25, so the order here is the order on the wire.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactIM> IMUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return iMUpdated_; }
        }
        /// <summary>
        /// Count of updated IM records; with a count of 2, GetIMUpdated accepts indexes 0 and 1
        /// only.
        /// </summary>
        public int IMUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return iMUpdated_.Count; } }
        /// <summary>
        /// No range check here; an out-of-range index fails inside the backing list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactIM GetIMUpdated(int index) {
          return iMUpdated_[index];
        }

        /// <summary>
        /// Read-only view over the deleted IM values written as field 26; the values are plain
        /// longs, so there are no nested records to expose.
        /// </summary>
        public scg::IList<long> IMDeletedList { get { return pbc::Lists.AsReadOnly(iMDeleted_); } }
        /// <summary>
        /// WriteTo tests this same backing count for zero before writing any field-26 record.
        /// </summary>
        public int IMDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return iMDeleted_.Count; } }
        /// <summary>
        /// Returns the value at that position in iMDeleted_, which is also its position among the
        /// field-26 records in the output.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetIMDeleted(int index) {
          return iMDeleted_[index];
        }

        /// <summary>
        /// Exposes nicknameAdded_ directly; its elements become field-27 records, one per element,
        /// in the order held here.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactNickname> NicknameAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return nicknameAdded_; }
        }
        /// <summary>
        /// Count of added nicknames, and so of field-27 records in the encoded message.
        /// </summary>
        public int NicknameAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return nicknameAdded_.Count; } }
        /// <summary>
        /// Reads position index of nicknameAdded_; with an empty list every index fails in the
        /// list's indexer.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactNickname GetNicknameAdded(int index) {
          return nicknameAdded_[index];
        }

        /// <summary>
        /// Returns nicknameUpdated_ unwrapped; WriteTo walks this property for field 28.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactNickname> NicknameUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return nicknameUpdated_; }
        }
        /// <summary>
        /// Number of field-28 records WriteTo will emit.
        /// </summary>
        public int NicknameUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return nicknameUpdated_.Count; } }
        /// <summary>
        /// Indexed read of the updated nicknames with the bounds left to the backing list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactNickname GetNicknameUpdated(int index) {
          return nicknameUpdated_[index];
        }

        /// <summary>
        /// Read-only view over the deleted nickname values written unpacked as field 29.
        /// </summary>
        public scg::IList<long> NicknameDeletedList { get { return pbc::Lists.AsReadOnly(nicknameDeleted_); } }
        /// <summary>
        /// Zero means WriteTo skips field 29 entirely.
        /// </summary>
        public int NicknameDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return nicknameDeleted_.Count; } }
        /// <summary>
        /// Returns one deleted nickname value from nicknameDeleted_ by position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetNicknameDeleted(int index) {
          return nicknameDeleted_[index];
        }

        /// <summary>
        /// Hands out noteAdded_ itself; WriteTo emits each element as a separate field-30 record.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactNote> NoteAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return noteAdded_; }
        }
        /// <summary>
        /// Count of added notes, equal to the number of field-30 records written.
        /// </summary>
        public int NoteAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return noteAdded_.Count; } }
        /// <summary>
        /// Indexes noteAdded_ directly; an index equal to NoteAddedCount is already out of range.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactNote GetNoteAdded(int index) {
          return noteAdded_[index];
        }

        /// <summary>
        /// Returns noteUpdated_ unwrapped; its elements go out under field 31 in list order.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactNote> NoteUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return noteUpdated_; }
        }
        /// <summary>
        /// Number of updated notes and of field-31 records.
        /// </summary>
        public int NoteUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return noteUpdated_.Count; } }
        /// <summary>
        /// Indexed read of the updated notes; no check beyond the list's own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactNote GetNoteUpdated(int index) {
          return noteUpdated_[index];
        }

        /// <summary>
        /// Wraps noteDeleted_ with Lists.AsReadOnly; its values become field-32 varints.
        /// </summary>
        public scg::IList<long> NoteDeletedList { get { return pbc::Lists.AsReadOnly(noteDeleted_); } }
        /// <summary>
        /// WriteTo uses this same count to decide whether to write any field-32 record.
        /// </summary>
        public int NoteDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return noteDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted note value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetNoteDeleted(int index) {
          return noteDeleted_[index];
        }

        /// <summary>
        /// Exposes organizationAdded_ directly; WriteTo writes one field-33 record per element.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return organizationAdded_; }
        }
        /// <summary>
        /// Count of added organizations, matching the field-33 records in the output.
        /// </summary>
        public int OrganizationAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return organizationAdded_.Count; } }
        /// <summary>
        /// Indexed read from organizationAdded_; bounds are enforced only by the list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationAdded(int index) {
          return organizationAdded_[index];
        }

        /// <summary>
        /// Returns organizationUpdated_ unwrapped; its order is the order of the field-34 records.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return organizationUpdated_; }
        }
        /// <summary>
        /// Number of updated organizations written under field 34.
        /// </summary>
        public int OrganizationUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return organizationUpdated_.Count; } }
        /// <summary>
        /// Indexes the updated organizations with no range check here.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationUpdated(int index) {
          return organizationUpdated_[index];
        }

        /// <summary>
        /// Read-only view over the deleted organization values, emitted unpacked as field 35.
        /// </summary>
        public scg::IList<long> OrganizationDeletedList { get { return pbc::Lists.AsReadOnly(organizationDeleted_); } }
        /// <summary>
        /// A zero count means no field-35 record appears in the output.
        /// </summary>
        public int OrganizationDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return organizationDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted organization value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetOrganizationDeleted(int index) {
          return organizationDeleted_[index];
        }

        /// <summary>
        /// Hands out phoneAdded_ itself; each element becomes a length-delimited field-36 record.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactPhone> PhoneAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return phoneAdded_; }
        }
        /// <summary>
        /// Count of added phones and of field-36 records.
        /// </summary>
        public int PhoneAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return phoneAdded_.Count; } }
        /// <summary>
        /// Indexed read of the added phones; out-of-range indexes fail in the list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactPhone GetPhoneAdded(int index) {
          return phoneAdded_[index];
        }

        /// <summary>
        /// Returns phoneUpdated_ unwrapped for WriteTo to walk as field 37.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactPhone> PhoneUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return phoneUpdated_; }
        }
        /// <summary>
        /// Number of field-37 records WriteTo emits.
        /// </summary>
        public int PhoneUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return phoneUpdated_.Count; } }
        /// <summary>
        /// Reads position index from phoneUpdated_ with bounds left to the list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactPhone GetPhoneUpdated(int index) {
          return phoneUpdated_[index];
        }

        /// <summary>
        /// Read-only view over phoneDeleted_, the values written unpacked as field 38.
        /// </summary>
        public scg::IList<long> PhoneDeletedList { get { return pbc::Lists.AsReadOnly(phoneDeleted_); } }
        /// <summary>
        /// WriteTo checks this count for zero before field 38.
        /// </summary>
        public int PhoneDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return phoneDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted phone value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetPhoneDeleted(int index) {
          return phoneDeleted_[index];
        }

        /// <summary>
        /// Exposes photoAdded_ directly; its elements go out one per field-39 record in list order.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactPhoto> PhotoAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return photoAdded_; }
        }
        /// <summary>
        /// Count of added photos, equal to the field-39 records written.
        /// </summary>
        public int PhotoAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return photoAdded_.Count; } }
        /// <summary>
        /// Indexed read of the added photos; an empty list rejects index 0.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactPhoto GetPhotoAdded(int index) {
          return photoAdded_[index];
        }

        /// <summary>
        /// Returns photoUpdated_ unwrapped; WriteTo walks this property for field 40.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactPhoto> PhotoUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return photoUpdated_; }
        }
        /// <summary>
        /// Number of updated photos and of field-40 records.
        /// </summary>
        public int PhotoUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return photoUpdated_.Count; } }
        /// <summary>
        /// Indexes photoUpdated_ with no check of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactPhoto GetPhotoUpdated(int index) {
          return photoUpdated_[index];
        }

        /// <summary>
        /// Read-only view over the deleted photo values written as field 41.
        /// </summary>
        public scg::IList<long> PhotoDeletedList { get { return pbc::Lists.AsReadOnly(photoDeleted_); } }
        /// <summary>
        /// Zero here means field 41 is skipped.
        /// </summary>
        public int PhotoDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return photoDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted photo value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetPhotoDeleted(int index) {
          return photoDeleted_[index];
        }

        /// <summary>
        /// Hands out relationAdded_ itself; each element is written as a field-42 record.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactRelation> RelationAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return relationAdded_; }
        }
        /// <summary>
        /// Count of added relations and of field-42 records.
        /// </summary>
        public int RelationAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return relationAdded_.Count; } }
        /// <summary>
        /// Indexed read of the added relations; bounds are checked only by the list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactRelation GetRelationAdded(int index) {
          return relationAdded_[index];
        }

        /// <summary>
        /// Returns relationUpdated_ unwrapped; its order becomes the order of the field-43 records.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactRelation> RelationUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return relationUpdated_; }
        }
        /// <summary>
        /// Number of field-43 records WriteTo emits.
        /// </summary>
        public int RelationUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return relationUpdated_.Count; } }
        /// <summary>
        /// Indexes the updated relations with no range check here.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactRelation GetRelationUpdated(int index) {
          return relationUpdated_[index];
        }

        /// <summary>
        /// Read-only view over relationDeleted_, emitted unpacked as field 44.
        /// </summary>
        public scg::IList<long> RelationDeletedList { get { return pbc::Lists.AsReadOnly(relationDeleted_); } }
        /// <summary>
        /// WriteTo tests this count before writing any field-44 record.
        /// </summary>
        public int RelationDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return relationDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted relation value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetRelationDeleted(int index) {
          return relationDeleted_[index];
        }

        /// <summary>
        /// Exposes websiteAdded_ directly; WriteTo writes its elements as field-45 records.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteAddedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return websiteAdded_; }
        }
        /// <summary>
        /// Count of added websites and of field-45 records.
        /// </summary>
        public int WebsiteAddedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return websiteAdded_.Count; } }
        /// <summary>
        /// Indexed read of websiteAdded_; out-of-range indexes fail in the list.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactWebsite GetWebsiteAdded(int index) {
          return websiteAdded_[index];
        }

        /// <summary>
        /// Returns websiteUpdated_ unwrapped for field 46.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteUpdatedList {
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return websiteUpdated_; }
        }
        /// <summary>
        /// Number of field-46 records in the output.
        /// </summary>
        public int WebsiteUpdatedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return websiteUpdated_.Count; } }
        /// <summary>
        /// Indexes the updated websites with no check of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public global::com.norvitec.pmp.models.ContactWebsite GetWebsiteUpdated(int index) {
          return websiteUpdated_[index];
        }

        /// <summary>
        /// Read-only view over the deleted website values, the last field WriteTo emits, number 47.
        /// </summary>
        public scg::IList<long> WebsiteDeletedList { get { return pbc::Lists.AsReadOnly(websiteDeleted_); } }
        /// <summary>
        /// Zero means the output ends without any field-47 record.
        /// </summary>
        public int WebsiteDeletedCount { [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]get { return websiteDeleted_.Count; } }
        /// <summary>
        /// Returns the deleted website value at that position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public long GetWebsiteDeleted(int index) {
          return websiteDeleted_[index];
        }

        /// <summary>
        /// Streams the message in protobuf wire format: set scalars 1 to 11, then for each
        /// sub-record kind its added records, updated records and deleted values, always in
        /// ascending field number. Repeated fields are written unpacked, one key per element, so an
        /// empty list adds zero bytes. The field numbers are the wire contract between writer and
        /// reader; renumbering any of them makes previously encoded Diffs decode into the wrong
        /// fields.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Unfortunately, we can't enable this warning specifically for our Lite library. It is a part of the public API that we should validate arguments of public methods. However we don't, for performance concern.")]public override void WriteTo(pb::CodedOutputStream output) {
          // Views this object through its generic base type so SerializedSize is read before any
          // byte reaches output.
          pb::GeneratedMessageLite<Contact.Types.Diff, Contact.Types.Diff.Builder> thisMessage = this;
          int size = thisMessage.SerializedSize;
          // Scalars 1 to 11 are written only when their Has flag is set, so an explicitly set zero
          // is still sent, while an unset field is absent from the output.
          if (HasId) {
            // Field 1 as an int64 varint; its key is (1 << 3) | 0 = 8, a single byte.
            output.WriteInt64(1, Id);
          }
          if (HasAccountName) {
            // Strings go out length-delimited as UTF-8: key (2 << 3) | 2 = 18, then the byte
            // length, then the bytes.
            output.WriteString(2, AccountName);
          }
          if (HasAccountType) {
            output.WriteString(3, AccountType);
          }
          if (HasSourceId) {
            output.WriteString(4, SourceId);
          }
          if (HasTimesContacted) {
            // WriteInt32 uses a plain varint, so a negative TimesContacted takes ten bytes on the
            // wire while values 0 to 127 take one.
            output.WriteInt32(5, TimesContacted);
          }
          if (HasLastTimeContacted) {
            // LastTimeContacted is an int64 varint; values up to 127 fit in one byte and each
            // further 7 bits of magnitude add a byte.
            output.WriteInt64(6, LastTimeContacted);
          }
          if (HasStarred) {
            // Starred is an int32 varint under field 7, with key (7 << 3) | 0 = 56.
            output.WriteInt32(7, Starred);
          }
          if (HasCustomRingtone) {
            output.WriteString(8, CustomRingtone);
          }
          if (HasSendToVoicemail) {
            // SendToVoicemail and Dirty below follow the same int32 varint encoding under fields 9
            // and 10.
            output.WriteInt32(9, SendToVoicemail);
          }
          if (HasDirty) {
            output.WriteInt32(10, Dirty);
          }
          if (HasName) {
            // Name is a nested message written length-delimited under field 11: key (11 << 3) | 2
            // = 90, then its encoded length, then its bytes.
            output.WriteMessage(11, Name);
          }
          // Each added address becomes its own field-12 record in list order; an empty list runs
          // no iterations and writes nothing.
          foreach (global::com.norvitec.pmp.models.ContactAddress element in AddressAddedList) {
            output.WriteMessage(12, element);
          }
          // Updated addresses follow as field-13 records, so a reader sees added records before
          // updated ones for the same kind.
          foreach (global::com.norvitec.pmp.models.ContactAddress element in AddressUpdatedList) {
            output.WriteMessage(13, element);
          }
          // The guard only skips an empty loop and leaves the bytes unchanged. Deleted values are
          // written unpacked: three deleted addresses produce three records, each starting with
          // key (14 << 3) | 0 = 112.
          if (addressDeleted_.Count > 0) {
            foreach (long element in addressDeleted_) {
              output.WriteInt64(14, element);
            }
          }
          // Field 15 has the last one-byte key, (15 << 3) | 2 = 122; from field 16 onward every
          // key exceeds 127 and takes two varint bytes.
          foreach (global::com.norvitec.pmp.models.ContactEmail element in EmailAddedList) {
            output.WriteMessage(15, element);
          }
          // Field 16 key is (16 << 3) | 2 = 130, which needs two varint bytes, so each updated
          // email costs one more key byte than an added one.
          foreach (global::com.norvitec.pmp.models.ContactEmail element in EmailUpdatedList) {
            output.WriteMessage(16, element);
          }
          // Deleted email values go out as field 17, one varint record each, read straight from
          // emailDeleted_ rather than through a list property.
          if (emailDeleted_.Count > 0) {
            foreach (long element in emailDeleted_) {
              output.WriteInt64(17, element);
            }
          }
          // Events use the triple 18, 19, 20 in the same added, updated, deleted order.
          foreach (global::com.norvitec.pmp.models.ContactEvent element in EventAddedList) {
            output.WriteMessage(18, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactEvent element in EventUpdatedList) {
            output.WriteMessage(19, element);
          }
          // An empty eventDeleted_ leaves field 20 out of the output.
          if (eventDeleted_.Count > 0) {
            foreach (long element in eventDeleted_) {
              output.WriteInt64(20, element);
            }
          }
          // Group memberships take fields 21 and 22 as nested messages, in the order held by the
          // group lists.
          foreach (global::com.norvitec.pmp.models.ContactGroupMembership element in GroupAddedList) {
            output.WriteMessage(21, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactGroupMembership element in GroupUpdatedList) {
            output.WriteMessage(22, element);
          }
          // Deleted group values use field 23, key (23 << 3) | 0 = 184, encoded as two bytes
          // before each value.
          if (groupDeleted_.Count > 0) {
            foreach (long element in groupDeleted_) {
              output.WriteInt64(23, element);
            }
          }
          // IM records take fields 24 and 25, enumerated through IMAddedList and IMUpdatedList.
          foreach (global::com.norvitec.pmp.models.ContactIM element in IMAddedList) {
            output.WriteMessage(24, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactIM element in IMUpdatedList) {
            output.WriteMessage(25, element);
          }
          // Deleted IM values go out unpacked as field 26, one key per value.
          if (iMDeleted_.Count > 0) {
            foreach (long element in iMDeleted_) {
              output.WriteInt64(26, element);
            }
          }
          // Nicknames use fields 27 and 28 for added and updated records.
          foreach (global::com.norvitec.pmp.models.ContactNickname element in NicknameAddedList) {
            output.WriteMessage(27, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactNickname element in NicknameUpdatedList) {
            output.WriteMessage(28, element);
          }
          // Deleted nickname values follow as field 29 only when the list holds at least one
          // value.
          if (nicknameDeleted_.Count > 0) {
            foreach (long element in nicknameDeleted_) {
              output.WriteInt64(29, element);
            }
          }
          // Notes take fields 30 and 31, each record length-delimited.
          foreach (global::com.norvitec.pmp.models.ContactNote element in NoteAddedList) {
            output.WriteMessage(30, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactNote element in NoteUpdatedList) {
            output.WriteMessage(31, element);
          }
          // Deleted note values become field-32 varints; a negative value takes ten bytes.
          if (noteDeleted_.Count > 0) {
            foreach (long element in noteDeleted_) {
              output.WriteInt64(32, element);
            }
          }
          // Organizations use fields 33 and 34 in list order.
          foreach (global::com.norvitec.pmp.models.ContactOrganization element in OrganizationAddedList) {
            output.WriteMessage(33, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactOrganization element in OrganizationUpdatedList) {
            output.WriteMessage(34, element);
          }
          // Deleted organization values follow as field 35.
          if (organizationDeleted_.Count > 0) {
            foreach (long element in organizationDeleted_) {
              output.WriteInt64(35, element);
            }
          }
          // Phones take fields 36 and 37, one record per list element.
          foreach (global::com.norvitec.pmp.models.ContactPhone element in PhoneAddedList) {
            output.WriteMessage(36, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactPhone element in PhoneUpdatedList) {
            output.WriteMessage(37, element);
          }
          // Deleted phone values go out unpacked as field 38.
          if (phoneDeleted_.Count > 0) {
            foreach (long element in phoneDeleted_) {
              output.WriteInt64(38, element);
            }
          }
          // Photos take fields 39 and 40; each record carries its own length prefix.
          foreach (global::com.norvitec.pmp.models.ContactPhoto element in PhotoAddedList) {
            output.WriteMessage(39, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactPhoto element in PhotoUpdatedList) {
            output.WriteMessage(40, element);
          }
          // Deleted photo values follow as field 41 only when photoDeleted_ is non-empty.
          if (photoDeleted_.Count > 0) {
            foreach (long element in photoDeleted_) {
              output.WriteInt64(41, element);
            }
          }
          // Relations use fields 42 and 43 for added and updated records.
          foreach (global::com.norvitec.pmp.models.ContactRelation element in RelationAddedList) {
            output.WriteMessage(42, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactRelation element in RelationUpdatedList) {
            output.WriteMessage(43, element);
          }
          // Deleted relation values become field-44 varints, one key each.
          if (relationDeleted_.Count > 0) {
            foreach (long element in relationDeleted_) {
              output.WriteInt64(44, element);
            }
          }
          // Websites take fields 45 and 46, the last nested-message fields written.
          foreach (global::com.norvitec.pmp.models.ContactWebsite element in WebsiteAddedList) {
            output.WriteMessage(45, element);
          }
          foreach (global::com.norvitec.pmp.models.ContactWebsite element in WebsiteUpdatedList) {
            output.WriteMessage(46, element);
          }
          // Deleted website values are the final output, field 47.
          if (websiteDeleted_.Count > 0) {
            foreach (long element in websiteDeleted_) {
              // Field 47 is the highest number written; its key (47 << 3) | 0 = 376 still fits in
              // two varint bytes, as would any key up to field 2047.
              output.WriteInt64(47, element);
            }
          }
        }

      }

    }

  }
  #endregion

}

#endregion Designer generated code
