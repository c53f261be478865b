/*
 * Fluent setters, clearers and accessors of Contact.Builder for the contact's scalar fields, its
 * nested name and its repeated address, email, event, group, IM, nickname and note lists. Every
 * member works on the single Contact held in the result field. A setter stores the value and
 * raises the matching has-flag, and a clearer drops the flag and puts back a zero, an empty string
 * or the default instance. Each mutating call returns the same builder, so calls can be chained.
 * Getters and Has properties read straight through to that Contact, so they show whatever earlier
 * calls left there. Single string, message and builder arguments are null-checked before any field
 * changes, while numeric setters accept any value.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {

    public sealed partial class Builder : pb::GeneratedBuilderLite<Contact, Builder> {
      /// <summary>
      /// The Contact being filled in. Every member below reads or writes its fields directly
      /// instead of keeping its own copy, so a value set through one method is at once visible
      /// through the matching getter and Has property.
      /// </summary>
      private Contact result;

      /// <summary>
      /// DebuggerNonUserCode makes the debugger step over this member, and the same attribute
      /// recurs on each accessor below. Clearing drops the presence flag and also zeroes the field,
      /// so a cleared id reads 0 with hasId false.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      /// <summary>
      /// Presence is tracked apart from the value: after ClearAccountName this is false while the
      /// stored field holds an empty string. That lets a caller tell an unset name from one
      /// explicitly set to "".
      /// </summary>
      public bool HasAccountName {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasAccountName; }
      }
      /// <summary>
      /// The setter routes through SetAccountName, so assigning null through the property throws
      /// just as the method does; the builder the method returns is simply dropped.
      /// </summary>
      public string AccountName {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.AccountName; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetAccountName(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetAccountName(string value) {
        // The null check runs before either field is touched, so a call that throws leaves the
        // previous name and its flag as they were.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAccountName = true;
        result.accountName_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearAccountName() {
        result.hasAccountName = false;
        // Resets to an empty string, not null, so the field holds a string after a clear. A name
        // set to "" through SetAccountName differs from this state only in hasAccountName.
        result.accountName_ = "";
        return this;
      }
      /// <summary>
      /// Account type repeats the account-name pattern: a presence flag on the contact, a string
      /// value and a null-checked setter.
      /// </summary>
      public bool HasAccountType {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasAccountType; }
      }
      public string AccountType {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.AccountType; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetAccountType(value); }
      }
      /// <summary>
      /// Same order as SetAccountName: reject null first, then set the flag and the value together
      /// so the two never disagree.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetAccountType(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAccountType = true;
        result.accountType_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearAccountType() {
        result.hasAccountType = false;
        // Like the other string clears, this leaves "" in the field rather than null.
        result.accountType_ = "";
        return this;
      }
      public bool HasSourceId {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasSourceId; }
      }
      /// <summary>
      /// Assigning through this property goes through SetSourceId and carries the same null rule.
      /// </summary>
      public string SourceId {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.SourceId; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetSourceId(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetSourceId(string value) {
        // Throws on null before anything is written; an empty string is accepted and marks the
        // source id present.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSourceId = true;
        result.sourceId_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearSourceId() {
        // After this, HasSourceId is false and the stored value is "", the same value an unset
        // field holds.
        result.hasSourceId = false;
        result.sourceId_ = "";
        return this;
      }
      public bool HasTimesContacted {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasTimesContacted; }
      }
      /// <summary>
      /// Numeric fields take no null check, so assigning through this property can only fail if the
      /// contact itself is missing.
      /// </summary>
      public int TimesContacted {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.TimesContacted; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetTimesContacted(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetTimesContacted(int value) {
        // No range check: a negative count such as -3 is stored as given. Setting 0 here still
        // counts as present, unlike ClearTimesContacted, which also leaves 0 but with the flag
        // down.
        result.hasTimesContacted = true;
        result.timesContacted_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearTimesContacted() {
        // Zero plus a false flag is the unset state; only the flag separates it from an explicit
        // SetTimesContacted(0).
        result.hasTimesContacted = false;
        result.timesContacted_ = 0;
        return this;
      }
      public bool HasLastTimeContacted {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasLastTimeContacted; }
      }
      public long LastTimeContacted {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.LastTimeContacted; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetLastTimeContacted(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetLastTimeContacted(long value) {
        // Any long is stored unchanged, with no check on sign or size, and the field is marked
        // present.
        result.hasLastTimeContacted = true;
        result.lastTimeContacted_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearLastTimeContacted() {
        // Writes 0L with the flag down, so reading LastTimeContacted after a clear gives 0 while
        // HasLastTimeContacted reports false.
        result.hasLastTimeContacted = false;
        result.lastTimeContacted_ = 0L;
        return this;
      }
      public bool HasStarred {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasStarred; }
      }
      /// <summary>
      /// Starred, SendToVoicemail and Dirty are plain ints here, not bools, so values such as 2 or
      /// -1 are kept as they are. Only the has-flag records whether a value was set.
      /// </summary>
      public int Starred {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.Starred; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetStarred(value); }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetStarred(int value) {
        // Marks the field present for any int, including 0.
        result.hasStarred = true;
        result.starred_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearStarred() {
        result.hasStarred = false;
        result.starred_ = 0;
        return this;
      }
      public bool HasCustomRingtone {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasCustomRingtone; }
      }
      public string CustomRingtone {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.CustomRingtone; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetCustomRingtone(value); }
      }
      /// <summary>
      /// Null is rejected before the flag is raised; any non-null string, empty included, is stored
      /// as the ringtone value.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetCustomRingtone(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCustomRingtone = true;
        result.customRingtone_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearCustomRingtone() {
        // Restores the empty-string state and lowers the flag, matching the other string clears
        // above.
        result.hasCustomRingtone = false;
        result.customRingtone_ = "";
        return this;
      }
      public bool HasSendToVoicemail {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasSendToVoicemail; }
      }
      public int SendToVoicemail {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.SendToVoicemail; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetSendToVoicemail(value); }
      }
      /// <summary>
      /// Like SetStarred, any int is accepted and the value is not limited to 0 and 1.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetSendToVoicemail(int value) {
        result.hasSendToVoicemail = true;
        result.sendToVoicemail_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearSendToVoicemail() {
        result.hasSendToVoicemail = false;
        result.sendToVoicemail_ = 0;
        return this;
      }
      public bool HasDirty {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasDirty; }
      }
      public int Dirty {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.Dirty; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetDirty(value); }
      }
      /// <summary>
      /// Stores the value and raises hasDirty with no validation of the number passed.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetDirty(int value) {
        result.hasDirty = true;
        result.dirty_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearDirty() {
        // Zero with the flag down; HasDirty is the only way to tell this apart from SetDirty(0).
        result.hasDirty = false;
        result.dirty_ = 0;
        return this;
      }
      public bool HasName {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.HasName; }
      }
      public com.norvitec.pmp.models.ContactName Name {
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         get { return result.Name; }
         [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
         set { SetName(value); }
      }
      /// <summary>
      /// Replaces the whole nested name and discards every part set earlier; MergeName is the way
      /// to combine names instead.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetName(com.norvitec.pmp.models.ContactName value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetName(com.norvitec.pmp.models.ContactName.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasName = true;
        result.name_ = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder MergeName(com.norvitec.pmp.models.ContactName value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Merging happens only when a name is present and is not the shared default instance;
        // otherwise value is stored as it is. Example: with a stored name that has only a given
        // part A and a value with only a family part B, the result has both; if value also set the
        // given part to C, C replaces A.
        if (result.HasName &&
            result.name_ != global::com.norvitec.pmp.models.ContactName.DefaultInstance) {
            // A builder is seeded from the stored name and value is merged over it. BuildPartial
            // yields the combined name without the required-field check that Build performs.
            result.name_ = global::com.norvitec.pmp.models.ContactName.CreateBuilder(result.name_).MergeFrom(value).BuildPartial();
        } else {
          result.name_ = value;
        }
        // Set after either branch, so a merge always leaves the name marked present, even when
        // value is itself an empty default.
        result.hasName = true;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearName() {
        result.hasName = false;
        // Puts back the shared default instance rather than null; MergeName compares against that
        // same instance to decide whether to merge.
        result.name_ = global::com.norvitec.pmp.models.ContactName.DefaultInstance;
        return this;
      }
      /// <summary>
      /// Returns the list object the Contact itself holds, not a copy, so adding or removing
      /// through it changes the contact directly.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactAddress> AddressList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.address_; }
      }
      public int AddressCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.AddressCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactAddress GetAddress(int index) {
        return result.GetAddress(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetAddress(int index, global::com.norvitec.pmp.models.ContactAddress value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.address_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetAddress(int index, global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
        // Stores the message built from builderForValue at this moment, not the builder, into the
        // given slot.
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.address_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddAddress(global::com.norvitec.pmp.models.ContactAddress value) {
        // A null address is refused before the list is touched, so the list never gains a null
        // entry through this method.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.address_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddAddress(global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.address_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeAddress(scg::IEnumerable<global::com.norvitec.pmp.models.ContactAddress> values) {
        // Delegates to the base builder's AddRange with the contact's address list as the target.
        // Unlike AddAddress, this method makes no null check of its own.
        base.AddRange(values, result.address_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearAddress() {
        // Empties the list in place. Repeated fields have no has-flag, so an empty list is their
        // only unset state.
        result.address_.Clear();
        return this;
      }
      /// <summary>
      /// Emails follow the address pattern: the getter exposes the contact's own list, Set replaces
      /// by index, Add appends, AddRange defers to the base helper and Clear empties in place.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEmail> EmailList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.email_; }
      }
      public int EmailCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.EmailCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactEmail GetEmail(int index) {
        return result.GetEmail(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetEmail(int index, global::com.norvitec.pmp.models.ContactEmail value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.email_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetEmail(int index, global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.email_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddEmail(global::com.norvitec.pmp.models.ContactEmail value) {
        // Null is rejected before the append, keeping null entries out of the email list.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.email_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddEmail(global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.email_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeEmail(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEmail> values) {
        // Values go to the base AddRange together with the contact's own email list as the
        // destination.
        base.AddRange(values, result.email_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearEmail() {
        result.email_.Clear();
        return this;
      }
      /// <summary>
      /// Events reuse the same repeated-field pattern, operating on the contact's event list.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEvent> EventList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.event_; }
      }
      public int EventCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.EventCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactEvent GetEvent(int index) {
        return result.GetEvent(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetEvent(int index, global::com.norvitec.pmp.models.ContactEvent value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.event_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetEvent(int index, global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.event_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddEvent(global::com.norvitec.pmp.models.ContactEvent value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.event_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddEvent(global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
        // Builds the event from the given builder now and appends the resulting message.
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.event_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeEvent(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEvent> values) {
        base.AddRange(values, result.event_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearEvent() {
        // Empties the contact's event list; afterwards EventCount reads 0.
        result.event_.Clear();
        return this;
      }
      /// <summary>
      /// Group memberships are kept in the contact's group list and exposed here without copying.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.group_; }
      }
      public int GroupCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.GroupCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactGroupMembership GetGroup(int index) {
        return result.GetGroup(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetGroup(int index, global::com.norvitec.pmp.models.ContactGroupMembership value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.group_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetGroup(int index, global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.group_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddGroup(global::com.norvitec.pmp.models.ContactGroupMembership value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.group_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddGroup(global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.group_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeGroup(scg::IEnumerable<global::com.norvitec.pmp.models.ContactGroupMembership> values) {
        // The contact's group list is the destination passed to the base AddRange helper.
        base.AddRange(values, result.group_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearGroup() {
        result.group_.Clear();
        return this;
      }
      /// <summary>
      /// The IM list returned here is the contact's own iM_ list, so edits through it need no
      /// further builder call.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactIM> IMList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.iM_; }
      }
      public int IMCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.IMCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactIM GetIM(int index) {
        return result.GetIM(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetIM(int index, global::com.norvitec.pmp.models.ContactIM value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.iM_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetIM(int index, global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.iM_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddIM(global::com.norvitec.pmp.models.ContactIM value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Appends one IM entry; a null argument throws before the list changes.
        result.iM_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddIM(global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.iM_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeIM(scg::IEnumerable<global::com.norvitec.pmp.models.ContactIM> values) {
        base.AddRange(values, result.iM_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearIM() {
        // Clears every IM entry in place; the list object itself stays the same.
        result.iM_.Clear();
        return this;
      }
      /// <summary>
      /// Nicknames follow the same pattern, backed by the contact's nickname list.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNickname> NicknameList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.nickname_; }
      }
      public int NicknameCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.NicknameCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactNickname GetNickname(int index) {
        return result.GetNickname(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetNickname(int index, global::com.norvitec.pmp.models.ContactNickname value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.nickname_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetNickname(int index, global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.nickname_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddNickname(global::com.norvitec.pmp.models.ContactNickname value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.nickname_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddNickname(global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
        // Builds the nickname from the given builder during this call and appends the message it
        // returns.
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.nickname_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeNickname(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNickname> values) {
        base.AddRange(values, result.nickname_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearNickname() {
        // Removes every nickname; with no presence flag, the empty list is the unset state.
        result.nickname_.Clear();
        return this;
      }
      /// <summary>
      /// Notes are exposed through the contact's own note list, just like the other repeated fields
      /// above.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNote> NoteList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.note_; }
      }
      /// <summary>
      /// Reads the count straight from the contact, so it reflects every change made through
      /// NoteList.
      /// </summary>
      public int NoteCount {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result.NoteCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.ContactNote GetNote(int index) {
        // No bounds check here: the index goes unchanged to the contact's GetNote.
        return result.GetNote(index);
      }
    }
  }
}

#endregion

#pragma warning restore 1591, 0612, 3021
