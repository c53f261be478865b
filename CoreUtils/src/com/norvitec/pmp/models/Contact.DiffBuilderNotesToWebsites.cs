/*
 * Chainable mutators and accessors on the builder for a contact's Diff message fill its repeated
 * change lists: updated notes, note deletions, added, updated and deleted organizations, phones
 * and photos, and added relations. Every method reads or writes a list field on `result`, the Diff
 * instance the builder is filling. Every mutator returns the same builder, so calls can be
 * chained, and each list changes only through its own methods. The message-typed lists reject null
 * before storing anything, while the `long`-typed deletion lists take values directly.
 * Builder-typed overloads call `Build()` immediately and store the message that call returns.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
    public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
        public static partial class Types {
            public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
                public sealed partial class Builder : pb::GeneratedBuilderLite<Diff, Diff.Builder> {
                    /// <summary>
                    /// Replaces the element at `index` in `result.noteUpdated_`. Assignment through
                    /// the indexer does not grow the list, so `index` must be between 0 and the
                    /// current count minus one. Null is rejected first, so no null is ever written
                    /// into the list.
                    /// </summary>
                    public Builder SetNoteUpdated(int index, global::com.norvitec.pmp.models.ContactNote value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.noteUpdated_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// The supplied note builder is built here, at call time, and the message that
                    /// `Build()` returns is what goes into the slot. A null builder is rejected
                    /// before `Build()` is reached.
                    /// </summary>
                    public Builder SetNoteUpdated(int index, com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.noteUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends to the end of the list, so the list keeps the order of the calls.
                    /// Null values are rejected before the list is touched.
                    /// </summary>
                    public Builder AddNoteUpdated(global::com.norvitec.pmp.models.ContactNote value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.noteUpdated_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Same as the message overload, except the message comes from
                    /// `builderForValue.Build()`, which runs during this call.
                    /// </summary>
                    public Builder AddNoteUpdated(com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.noteUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Passes the source sequence and the target list to the base builder's
                    /// `AddRange`, which does the copying.
                    /// </summary>
                    public Builder AddRangeNoteUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNote> values) {
                        base.AddRange(values, result.noteUpdated_);
                        return this;
                    }
                    /// <summary>
                    /// Empties only the updated-note list. Every other change list in the Diff
                    /// keeps its contents.
                    /// </summary>
                    public Builder ClearNoteUpdated() {
                        result.noteUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Returns the builder's own list object, not a copy. Edits made through it
                    /// change the same data that the Add, Set and Clear methods change.
                    /// </summary>
                    public pbc::IPopsicleList<long> NoteDeletedList {
                        get { return result.noteDeleted_; }
                    }
                    /// <summary>
                    /// Reads the count from `result`, not from the list field, so it reflects the
                    /// same list the mutators below modify.
                    /// </summary>
                    public int NoteDeletedCount {
                        get { return result.NoteDeletedCount; }
                    }
                    /// <summary>
                    /// Reads from `result`. For example, after `AddNoteDeleted(5)` and then
                    /// `AddNoteDeleted(9)`, the count is 2 and `GetNoteDeleted(1)` returns 9.
                    /// </summary>
                    public long GetNoteDeleted(int index) {
                        return result.GetNoteDeleted(index);
                    }
                    /// <summary>
                    /// The values are `long`, so there is no null check. The index must still fall
                    /// inside the current list. Continuing the example, `SetNoteDeleted(1, 12)`
                    /// turns the list [5, 9] into [5, 12], and the count stays 2.
                    /// </summary>
                    public Builder SetNoteDeleted(int index, long value) {
                        result.noteDeleted_[index] = value;
                        return this;
                    }
                    /// <summary>
                    /// Appends one value. Duplicates are stored as given, since nothing here checks
                    /// for them.
                    /// </summary>
                    public Builder AddNoteDeleted(long value) {
                        result.noteDeleted_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Delegates to the base builder's `AddRange` with the deletion list as the
                    /// target. Appended values follow any that are already present.
                    /// </summary>
                    public Builder AddRangeNoteDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.noteDeleted_);
                        return this;
                    }
                    /// <summary>
                    /// Resets the note-deletion list to empty. Continuing the example, the count
                    /// drops from 2 to 0.
                    /// </summary>
                    public Builder ClearNoteDeleted() {
                        result.noteDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Exposes the live added-organization list held by `result`. It is the same
                    /// object the methods below modify.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationAddedList {
                        get { return result.organizationAdded_; }
                    }
                    /// <summary>
                    /// The count comes from `result`, matching the list exposed above.
                    /// </summary>
                    public int OrganizationAddedCount {
                        get { return result.OrganizationAddedCount; }
                    }
                    /// <summary>
                    /// Returns the organization stored at `index` in the added list, read through
                    /// `result`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationAdded(int index) {
                        return result.GetOrganizationAdded(index);
                    }
                    /// <summary>
                    /// Overwrites an existing slot in the added-organization list. Null is
                    /// rejected, and the index must be below the current count.
                    /// </summary>
                    public Builder SetOrganizationAdded(int index, global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationAdded_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Builds the given organization builder during this call and stores the built
                    /// message at `index`.
                    /// </summary>
                    public Builder SetOrganizationAdded(int index, com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a non-null organization to the end of the added list.
                    /// </summary>
                    public Builder AddOrganizationAdded(global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationAdded_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends the message produced by `builderForValue.Build()`, after rejecting a
                    /// null builder.
                    /// </summary>
                    public Builder AddOrganizationAdded(com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Bulk append through the base builder's `AddRange`. The existing entries stay
                    /// in front of the new ones.
                    /// </summary>
                    public Builder AddRangeOrganizationAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactOrganization> values) {
                        base.AddRange(values, result.organizationAdded_);
                        return this;
                    }
                    /// <summary>
                    /// Clears the added-organization list only. The updated and deleted
                    /// organization lists are untouched.
                    /// </summary>
                    public Builder ClearOrganizationAdded() {
                        result.organizationAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live reference to the updated-organization list on `result`. It is kept
                    /// separate from the added list even though both hold `ContactOrganization`.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationUpdatedList {
                        get { return result.organizationUpdated_; }
                    }
                    /// <summary>
                    /// Reports the updated-organization count through `result`.
                    /// </summary>
                    public int OrganizationUpdatedCount {
                        get { return result.OrganizationUpdatedCount; }
                    }
                    /// <summary>
                    /// Reads the updated organization at `index` through `result`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationUpdated(int index) {
                        return result.GetOrganizationUpdated(index);
                    }
                    /// <summary>
                    /// Replaces an updated organization in place. The null check runs before the
                    /// write, and the index must already exist.
                    /// </summary>
                    public Builder SetOrganizationUpdated(int index, global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationUpdated_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Stores the message built from the supplied builder at `index`. The builder's
                    /// `Build()` runs here.
                    /// </summary>
                    public Builder SetOrganizationUpdated(int index, com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a non-null organization to the updated list, preserving call order.
                    /// </summary>
                    public Builder AddOrganizationUpdated(global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationUpdated_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Builder overload of the append. A null builder is rejected, otherwise its
                    /// built message is added.
                    /// </summary>
                    public Builder AddOrganizationUpdated(com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Appends a sequence to the updated-organization list via the base builder's
                    /// `AddRange`.
                    /// </summary>
                    public Builder AddRangeOrganizationUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactOrganization> values) {
                        base.AddRange(values, result.organizationUpdated_);
                        return this;
                    }
                    /// <summary>
                    /// Empties the updated-organization list and returns the builder for chaining.
                    /// </summary>
                    public Builder ClearOrganizationUpdated() {
                        result.organizationUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// The organization deletions are kept as `long` values in their own list,
                    /// returned here by reference.
                    /// </summary>
                    public pbc::IPopsicleList<long> OrganizationDeletedList {
                        get { return result.organizationDeleted_; }
                    }
                    /// <summary>
                    /// Count of organization deletion values, taken from `result`.
                    /// </summary>
                    public int OrganizationDeletedCount {
                        get { return result.OrganizationDeletedCount; }
                    }
                    /// <summary>
                    /// Returns the `long` stored at `index` in the organization deletion list.
                    /// </summary>
                    public long GetOrganizationDeleted(int index) {
                        return result.GetOrganizationDeleted(index);
                    }
                    /// <summary>
                    /// Replaces a value in place. There is no null check because `long` cannot be
                    /// null, but the index must be in range.
                    /// </summary>
                    public Builder SetOrganizationDeleted(int index, long value) {
                        result.organizationDeleted_[index] = value;
                        return this;
                    }
                    /// <summary>
                    /// Appends one `long`. Repeated values are kept as separate entries.
                    /// </summary>
                    public Builder AddOrganizationDeleted(long value) {
                        result.organizationDeleted_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends many `long` values through the base builder's `AddRange`.
                    /// </summary>
                    public Builder AddRangeOrganizationDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.organizationDeleted_);
                        return this;
                    }
                    /// <summary>
                    /// Clears only the organization deletion list.
                    /// </summary>
                    public Builder ClearOrganizationDeleted() {
                        result.organizationDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list of added phones on `result`, shared with the mutators that follow.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhone> PhoneAddedList {
                        get { return result.phoneAdded_; }
                    }
                    /// <summary>
                    /// Added-phone count, read from `result`.
                    /// </summary>
                    public int PhoneAddedCount {
                        get { return result.PhoneAddedCount; }
                    }
                    /// <summary>
                    /// Returns the added phone at `index`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactPhone GetPhoneAdded(int index) {
                        return result.GetPhoneAdded(index);
                    }
                    /// <summary>
                    /// Overwrites the added phone at `index` after rejecting null. The list length
                    /// does not change.
                    /// </summary>
                    public Builder SetPhoneAdded(int index, global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneAdded_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Builds the given phone builder now and writes the resulting message into the
                    /// slot at `index`.
                    /// </summary>
                    public Builder SetPhoneAdded(int index, com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a phone to the added list. Null is refused before the list is
                    /// changed.
                    /// </summary>
                    public Builder AddPhoneAdded(global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneAdded_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends the phone that the given builder builds during this call.
                    /// </summary>
                    public Builder AddPhoneAdded(com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Bulk-appends phones through the base builder's `AddRange`.
                    /// </summary>
                    public Builder AddRangePhoneAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhone> values) {
                        base.AddRange(values, result.phoneAdded_);
                        return this;
                    }
                    /// <summary>
                    /// Empties the added-phone list. The updated and deleted phone lists are left
                    /// as they are.
                    /// </summary>
                    public Builder ClearPhoneAdded() {
                        result.phoneAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Returns the updated-phone list itself, so changes made through it appear in
                    /// the message being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhone> PhoneUpdatedList {
                        get { return result.phoneUpdated_; }
                    }
                    /// <summary>
                    /// Updated-phone count, read through `result`.
                    /// </summary>
                    public int PhoneUpdatedCount {
                        get { return result.PhoneUpdatedCount; }
                    }
                    /// <summary>
                    /// Reads the updated phone at `index` through `result`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactPhone GetPhoneUpdated(int index) {
                        return result.GetPhoneUpdated(index);
                    }
                    /// <summary>
                    /// In-place replacement in the updated-phone list. Non-null values only, at an
                    /// index that already exists.
                    /// </summary>
                    public Builder SetPhoneUpdated(int index, global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneUpdated_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Stores the phone produced by `builderForValue.Build()` at `index`.
                    /// </summary>
                    public Builder SetPhoneUpdated(int index, com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a non-null phone to the updated list.
                    /// </summary>
                    public Builder AddPhoneUpdated(global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneUpdated_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends the message built from the given phone builder.
                    /// </summary>
                    public Builder AddPhoneUpdated(com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Appends a sequence of phones to the updated list via the base builder's
                    /// `AddRange`.
                    /// </summary>
                    public Builder AddRangePhoneUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhone> values) {
                        base.AddRange(values, result.phoneUpdated_);
                        return this;
                    }
                    /// <summary>
                    /// Clears the updated-phone list only.
                    /// </summary>
                    public Builder ClearPhoneUpdated() {
                        result.phoneUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Phone deletions are plain `long` values. The builder's own list is returned,
                    /// not a copy.
                    /// </summary>
                    public pbc::IPopsicleList<long> PhoneDeletedList {
                        get { return result.phoneDeleted_; }
                    }
                    /// <summary>
                    /// Number of phone deletion values, from `result`.
                    /// </summary>
                    public int PhoneDeletedCount {
                        get { return result.PhoneDeletedCount; }
                    }
                    /// <summary>
                    /// Returns the phone deletion value at `index`.
                    /// </summary>
                    public long GetPhoneDeleted(int index) {
                        return result.GetPhoneDeleted(index);
                    }
                    /// <summary>
                    /// Replaces the value at `index` without a null check. The index must be within
                    /// the list.
                    /// </summary>
                    public Builder SetPhoneDeleted(int index, long value) {
                        result.phoneDeleted_[index] = value;
                        return this;
                    }
                    /// <summary>
                    /// Appends one phone deletion value.
                    /// </summary>
                    public Builder AddPhoneDeleted(long value) {
                        result.phoneDeleted_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends a sequence of `long` values to the phone deletion list.
                    /// </summary>
                    public Builder AddRangePhoneDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.phoneDeleted_);
                        return this;
                    }
                    /// <summary>
                    /// Empties the phone deletion list.
                    /// </summary>
                    public Builder ClearPhoneDeleted() {
                        result.phoneDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live added-photo list on `result`.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhoto> PhotoAddedList {
                        get { return result.photoAdded_; }
                    }
                    /// <summary>
                    /// Added-photo count, from `result`.
                    /// </summary>
                    public int PhotoAddedCount {
                        get { return result.PhotoAddedCount; }
                    }
                    /// <summary>
                    /// Returns the added photo at `index`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactPhoto GetPhotoAdded(int index) {
                        return result.GetPhotoAdded(index);
                    }
                    /// <summary>
                    /// Replaces the added photo at an existing index. Null values are refused.
                    /// </summary>
                    public Builder SetPhotoAdded(int index, global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoAdded_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Builds the given photo builder now and stores the resulting message at
                    /// `index`.
                    /// </summary>
                    public Builder SetPhotoAdded(int index, com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a non-null photo to the added list.
                    /// </summary>
                    public Builder AddPhotoAdded(global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoAdded_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends the photo built from `builderForValue`.
                    /// </summary>
                    public Builder AddPhotoAdded(com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Bulk-appends photos through the base builder's `AddRange`.
                    /// </summary>
                    public Builder AddRangePhotoAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhoto> values) {
                        base.AddRange(values, result.photoAdded_);
                        return this;
                    }
                    /// <summary>
                    /// Clears the added-photo list only.
                    /// </summary>
                    public Builder ClearPhotoAdded() {
                        result.photoAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live updated-photo list, separate from the added list.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhoto> PhotoUpdatedList {
                        get { return result.photoUpdated_; }
                    }
                    /// <summary>
                    /// Updated-photo count through `result`.
                    /// </summary>
                    public int PhotoUpdatedCount {
                        get { return result.PhotoUpdatedCount; }
                    }
                    /// <summary>
                    /// Reads the updated photo at `index`.
                    /// </summary>
                    public global::com.norvitec.pmp.models.ContactPhoto GetPhotoUpdated(int index) {
                        return result.GetPhotoUpdated(index);
                    }
                    /// <summary>
                    /// In-place replacement of an updated photo. Null is rejected and the index
                    /// must already exist.
                    /// </summary>
                    public Builder SetPhotoUpdated(int index, global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoUpdated_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// Stores the message built from the supplied photo builder at `index`.
                    /// </summary>
                    public Builder SetPhotoUpdated(int index, com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends a non-null photo to the updated list.
                    /// </summary>
                    public Builder AddPhotoUpdated(global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoUpdated_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends the photo that `builderForValue.Build()` returns.
                    /// </summary>
                    public Builder AddPhotoUpdated(com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    /// <summary>
                    /// Appends many photos to the updated list via the base builder's `AddRange`.
                    /// </summary>
                    public Builder AddRangePhotoUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhoto> values) {
                        base.AddRange(values, result.photoUpdated_);
                        return this;
                    }
                    /// <summary>
                    /// Empties the updated-photo list.
                    /// </summary>
                    public Builder ClearPhotoUpdated() {
                        result.photoUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Photo deletions are stored as `long` values. This returns the builder's own
                    /// list.
                    /// </summary>
                    public pbc::IPopsicleList<long> PhotoDeletedList {
                        get { return result.photoDeleted_; }
                    }
                    /// <summary>
                    /// Count of photo deletion values, taken from `result`.
                    /// </summary>
                    public int PhotoDeletedCount {
                        get { return result.PhotoDeletedCount; }
                    }
                    /// <summary>
                    /// Returns the photo deletion value at `index`.
                    /// </summary>
                    public long GetPhotoDeleted(int index) {
                        return result.GetPhotoDeleted(index);
                    }
                    /// <summary>
                    /// Overwrites the value at `index`. No null check applies to `long`.
                    /// </summary>
                    public Builder SetPhotoDeleted(int index, long value) {
                        result.photoDeleted_[index] = value;
                        return this;
                    }
                    /// <summary>
                    /// Appends one photo deletion value. Duplicates are kept.
                    /// </summary>
                    public Builder AddPhotoDeleted(long value) {
                        result.photoDeleted_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Bulk-appends photo deletion values through the base builder's `AddRange`.
                    /// </summary>
                    public Builder AddRangePhotoDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.photoDeleted_);
                        return this;
                    }
                    /// <summary>
                    /// Clears only the photo deletion list.
                    /// </summary>
                    public Builder ClearPhotoDeleted() {
                        result.photoDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Exposes the live added-relation list on `result`. Changes made through the
                    /// returned list reach the Diff being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactRelation> RelationAddedList {
                        get { return result.relationAdded_; }
                    }
                }
            }
        }
    }
}
