using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
    public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
        public static partial class Types {
            public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
                public sealed partial class Builder : pb::GeneratedBuilderLite<Diff, Diff.Builder> {
                    /// <summary>
                    /// Replaces an entry that must already exist; Set never grows the list, so an
                    /// index equal to or past the count is out of range.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetNoteUpdated(int index, global::com.norvitec.pmp.models.ContactNote value) {
                        // Null is rejected before the list is touched, so a failed call leaves the
                        // entry unchanged.
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.noteUpdated_[index] = value;
                        return this;
                    }
        
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetNoteUpdated(int index, com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
                        // The null check comes first, so Build is never called on a null builder
                        // and the list is left unchanged.
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.noteUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end, so the new entry's index equals the count before the
                    /// call; duplicates are kept as separate entries.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddNoteUpdated(global::com.norvitec.pmp.models.ContactNote value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.noteUpdated_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddNoteUpdated(com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.noteUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangeNoteUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNote> values) {
                        base.AddRange(values, result.noteUpdated_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearNoteUpdated() {
                        result.noteUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Returns the live list held by the message under construction, not a copy, so
                    /// edits made through it change what the builder will produce.
                    /// </summary>
                    public pbc::IPopsicleList<long> NoteDeletedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.noteDeleted_; }
                    }
                    /// <summary>
                    /// Reads the count from the message under construction, so it reflects every
                    /// Add, Set and Clear made so far.
                    /// </summary>
                    public int NoteDeletedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.NoteDeletedCount; }
                    }
                    /// <summary>
                    /// The index must be below NoteDeletedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public long GetNoteDeleted(int index) {
                        return result.GetNoteDeleted(index);
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetNoteDeleted(int index, long value) {
                        result.noteDeleted_[index] = value;
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddNoteDeleted(long value) {
                        result.noteDeleted_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangeNoteDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.noteDeleted_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearNoteDeleted() {
                        result.noteDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Returns the live list of the message under construction; adding or removing
                    /// through it has the same effect as the builder's own Add and Clear methods.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationAddedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.organizationAdded_; }
                    }
                    public int OrganizationAddedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OrganizationAddedCount; }
                    }
                    /// <summary>
                    /// The index must be below OrganizationAddedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationAdded(int index) {
                        return result.GetOrganizationAdded(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected before the list is touched, and
                    /// the index must already be in range.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOrganizationAdded(int index, global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationAdded_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// The builder is built at call time, and the built message replaces the entry
                    /// at the index.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOrganizationAdded(int index, com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; the new entry's index equals the count before the call.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddOrganizationAdded(global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationAdded_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddOrganizationAdded(com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangeOrganizationAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactOrganization> values) {
                        base.AddRange(values, result.organizationAdded_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearOrganizationAdded() {
                        result.organizationAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list, not a copy; changes made through it land directly in the message
                    /// being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationUpdatedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.organizationUpdated_; }
                    }
                    public int OrganizationUpdatedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OrganizationUpdatedCount; }
                    }
                    /// <summary>
                    /// The index must be below OrganizationUpdatedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactOrganization GetOrganizationUpdated(int index) {
                        return result.GetOrganizationUpdated(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected first, and Set never grows the
                    /// list.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOrganizationUpdated(int index, global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationUpdated_[index] = value;
                        return this;
                    }
        
                    /// <summary>
                    /// The builder is built at call time, and the built message replaces the entry
                    /// at the index.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOrganizationUpdated(int index, com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; duplicates are kept as separate entries.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddOrganizationUpdated(global::com.norvitec.pmp.models.ContactOrganization value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.organizationUpdated_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddOrganizationUpdated(com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.organizationUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangeOrganizationUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactOrganization> values) {
                        base.AddRange(values, result.organizationUpdated_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearOrganizationUpdated() {
                        result.organizationUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list of the message under construction; callers that keep this
                    /// reference see later Add, Set and Clear calls made on the builder.
                    /// </summary>
                    public pbc::IPopsicleList<long> OrganizationDeletedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.organizationDeleted_; }
                    }
                    public int OrganizationDeletedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.OrganizationDeletedCount; }
                    }
                    /// <summary>
                    /// The index must be below OrganizationDeletedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public long GetOrganizationDeleted(int index) {
                        return result.GetOrganizationDeleted(index);
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetOrganizationDeleted(int index, long value) {
                        result.organizationDeleted_[index] = value;
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddOrganizationDeleted(long value) {
                        result.organizationDeleted_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangeOrganizationDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.organizationDeleted_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearOrganizationDeleted() {
                        result.organizationDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list, not a copy; changes made through it go straight into the message
                    /// being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhone> PhoneAddedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.phoneAdded_; }
                    }
                    public int PhoneAddedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhoneAddedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhoneAddedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactPhone GetPhoneAdded(int index) {
                        return result.GetPhoneAdded(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected before the list is touched.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhoneAdded(int index, global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneAdded_[index] = value;
                        return this;
                    }
        
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhoneAdded(int index, com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; the new entry's index equals the count before the call.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhoneAdded(global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneAdded_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhoneAdded(com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhoneAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhone> values) {
                        base.AddRange(values, result.phoneAdded_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhoneAdded() {
                        result.phoneAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list of the message under construction; edits made through it are not
                    /// checked for null by this builder.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhone> PhoneUpdatedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.phoneUpdated_; }
                    }
                    public int PhoneUpdatedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhoneUpdatedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhoneUpdatedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactPhone GetPhoneUpdated(int index) {
                        return result.GetPhoneUpdated(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected first, and Set never grows the
                    /// list.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhoneUpdated(int index, global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneUpdated_[index] = value;
                        return this;
                    }
        
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhoneUpdated(int index, com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; duplicates are kept.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhoneUpdated(global::com.norvitec.pmp.models.ContactPhone value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.phoneUpdated_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhoneUpdated(com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.phoneUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhoneUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhone> values) {
                        base.AddRange(values, result.phoneUpdated_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhoneUpdated() {
                        result.phoneUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list, not a copy; changes made through it go straight into the message
                    /// being built.
                    /// </summary>
                    public pbc::IPopsicleList<long> PhoneDeletedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.phoneDeleted_; }
                    }
                    public int PhoneDeletedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhoneDeletedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhoneDeletedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public long GetPhoneDeleted(int index) {
                        return result.GetPhoneDeleted(index);
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhoneDeleted(int index, long value) {
                        result.phoneDeleted_[index] = value;
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhoneDeleted(long value) {
                        result.phoneDeleted_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhoneDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.phoneDeleted_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhoneDeleted() {
                        result.phoneDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list of the message under construction; edits made through it bypass
                    /// the null checks in the Set and Add methods.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhoto> PhotoAddedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.photoAdded_; }
                    }
                    public int PhotoAddedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhotoAddedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhotoAddedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactPhoto GetPhotoAdded(int index) {
                        return result.GetPhotoAdded(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected before the list is touched.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhotoAdded(int index, global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoAdded_[index] = value;
                        return this;
                    }
        
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhotoAdded(int index, com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoAdded_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; the new entry's index equals the count before the call.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhotoAdded(global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoAdded_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhotoAdded(com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoAdded_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhotoAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhoto> values) {
                        base.AddRange(values, result.photoAdded_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhotoAdded() {
                        result.photoAdded_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list, not a copy; changes made through it go straight into the message
                    /// being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhoto> PhotoUpdatedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.photoUpdated_; }
                    }
                    public int PhotoUpdatedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhotoUpdatedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhotoUpdatedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public global::com.norvitec.pmp.models.ContactPhoto GetPhotoUpdated(int index) {
                        return result.GetPhotoUpdated(index);
                    }
                    /// <summary>
                    /// Replaces an existing entry; null is rejected first, and Set never grows the
                    /// list.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhotoUpdated(int index, global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoUpdated_[index] = value;
                        return this;
                    }
        
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhotoUpdated(int index, com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoUpdated_[index] = builderForValue.Build();
                        return this;
                    }
                    
                    /// <summary>
                    /// Appends at the end; duplicates are kept.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhotoUpdated(global::com.norvitec.pmp.models.ContactPhoto value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        result.photoUpdated_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhotoUpdated(com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        result.photoUpdated_.Add(builderForValue.Build());
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhotoUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhoto> values) {
                        base.AddRange(values, result.photoUpdated_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhotoUpdated() {
                        result.photoUpdated_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list of the message under construction; callers that keep the reference
                    /// see every later change.
                    /// </summary>
                    public pbc::IPopsicleList<long> PhotoDeletedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.photoDeleted_; }
                    }
                    public int PhotoDeletedCount {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.PhotoDeletedCount; }
                    }
                    /// <summary>
                    /// The index must be below PhotoDeletedCount.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public long GetPhotoDeleted(int index) {
                        return result.GetPhotoDeleted(index);
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder SetPhotoDeleted(int index, long value) {
                        result.photoDeleted_[index] = value;
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddPhotoDeleted(long value) {
                        result.photoDeleted_.Add(value);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder AddRangePhotoDeleted(scg::IEnumerable<long> values) {
                        base.AddRange(values, result.photoDeleted_);
                        return this;
                    }
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public Builder ClearPhotoDeleted() {
                        result.photoDeleted_.Clear();
                        return this;
                    }
                    
                    
                    /// <summary>
                    /// Live list, not a copy; changes made through it go straight into the message
                    /// being built.
                    /// </summary>
                    public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactRelation> RelationAddedList {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                        get { return result.relationAdded_; }
                    }
                }
            }
        }
    }
}
