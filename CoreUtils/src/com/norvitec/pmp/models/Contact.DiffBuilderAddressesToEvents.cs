/*
 * Edits the Diff message held in the builder's result field. The fields it covers are the starred,
 * custom ringtone, send-to-voicemail and dirty scalars, the nested name message, and added,
 * updated and deleted lists for addresses, emails and events. Every mutator writes straight into
 * result and returns the same builder, so calls chain, as in
 * SetDirty(1).AddEmailAdded(e).ClearName(). Each scalar and message field pairs a value with a
 * has-flag: setters raise the flag and clear methods drop it while resetting the value. The list
 * properties hand out the lists inside result, so edits through them and through the Add, Set and
 * Clear methods land in the same storage.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    public static partial class Types {
      public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<Diff, Builder> {
          
          /// <summary>
          /// Drops the presence flag and puts starred_ back to 0. Every Clear method for a single
          /// field here follows the same two steps.
          /// </summary>
          public Builder ClearStarred() {
            result.hasStarred = false;
            result.starred_ = 0;
            return this;
          }
          
          /// <summary>
          /// Presence is read from result. SetCustomRingtone and ClearCustomRingtone keep it in
          /// step through hasCustomRingtone.
          /// </summary>
          public bool HasCustomRingtone {
            get { return result.HasCustomRingtone; }
          }
          /// <summary>
          /// The setter routes through SetCustomRingtone, so assigning null through the property
          /// throws just as the method does.
          /// </summary>
          public string CustomRingtone {
            get { return result.CustomRingtone; }
            set { SetCustomRingtone(value); }
          }
          /// <summary>
          /// ThrowHelper rejects null before any field changes, so a failed call leaves both the
          /// flag and the old value as they were.
          /// </summary>
          public Builder SetCustomRingtone(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.hasCustomRingtone = true;
            result.customRingtone_ = value;
            return this;
          }
          /// <summary>
          /// Resets customRingtone_ as well as the flag, so the text that was cleared does not stay
          /// behind in the message.
          /// </summary>
          public Builder ClearCustomRingtone() {
            result.hasCustomRingtone = false;
            result.customRingtone_ = "";
            return this;
          }
          
          public bool HasSendToVoicemail {
            get { return result.HasSendToVoicemail; }
          }
          /// <summary>
          /// The setter routes through SetSendToVoicemail, and there is no range check: any int,
          /// including negatives, is stored as given.
          /// </summary>
          public int SendToVoicemail {
            get { return result.SendToVoicemail; }
            set { SetSendToVoicemail(value); }
          }
          /// <summary>
          /// No null check is needed for an int. Setting 0 still raises hasSendToVoicemail, so an
          /// explicit 0 stays distinct from a cleared field even though both store 0.
          /// </summary>
          public Builder SetSendToVoicemail(int value) {
            result.hasSendToVoicemail = true;
            result.sendToVoicemail_ = value;
            return this;
          }
          public Builder ClearSendToVoicemail() {
            result.hasSendToVoicemail = false;
            result.sendToVoicemail_ = 0;
            return this;
          }
          
          public bool HasDirty {
            get { return result.HasDirty; }
          }
          /// <summary>
          /// Dirty follows the same pattern: SetDirty(0) marks the field present with value 0, and
          /// ClearDirty also stores 0 but drops the flag, so only HasDirty tells the two apart.
          /// </summary>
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
          
          public bool HasName {
            get { return result.HasName; }
          }
          /// <summary>
          /// The setter goes through SetName(ContactName), so assigning null through the property
          /// throws.
          /// </summary>
          public global::com.norvitec.pmp.models.ContactName Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Replaces any name already stored. Use MergeName to combine with an existing name
          /// instead.
          /// </summary>
          public Builder SetName(global::com.norvitec.pmp.models.ContactName value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Calls Build on builderForValue during this call and stores the message it returns. The
          /// builder argument itself is not kept in result.
          /// </summary>
          public Builder SetName(global::com.norvitec.pmp.models.ContactName.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.hasName = true;
            result.name_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Combines value into the stored name rather than replacing it, whenever a real name is
          /// already present.
          /// </summary>
          public Builder MergeName(global::com.norvitec.pmp.models.ContactName value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            // The reference comparison with DefaultInstance catches a name that was cleared or
            // never set. In that case value is stored directly instead of being merged over the
            // shared default instance.
            if (result.HasName &&
                result.name_ != global::com.norvitec.pmp.models.ContactName.DefaultInstance) {
                // Copies the current name into a new builder, merges value over it and finishes
                // with BuildPartial, which skips the initialization check that Build performs.
                // Example: a stored name with only a given name, merged with a value holding only
                // a family name, ends up with both parts; where both carry the same singular
                // field, value's entry wins.
                result.name_ = global::com.norvitec.pmp.models.ContactName.CreateBuilder(result.name_).MergeFrom(value).BuildPartial();
            } else {
              result.name_ = value;
            }
            // Raised after either branch, so merging into an empty field also marks the name
            // present.
            result.hasName = true;
            return this;
          }
          /// <summary>
          /// Restores DefaultInstance rather than null, so Name still returns a usable message and
          /// a later MergeName takes the replace branch.
          /// </summary>
          public Builder ClearName() {
            result.hasName = false;
            result.name_ = global::com.norvitec.pmp.models.ContactName.DefaultInstance;
            return this;
          }
          
          /// <summary>
          /// Hands out result.addressAdded_ itself. Changes made through the returned list go into
          /// the message being built, just like changes made through the methods below.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactAddress> AddressAddedList {
            get { return result.addressAdded_; }
          }
          public int AddressAddedCount {
            get { return result.AddressAddedCount; }
          }
          /// <summary>
          /// Delegates to result.GetAddressAdded, so indexing follows that method's rules.
          /// </summary>
          public global::com.norvitec.pmp.models.ContactAddress GetAddressAdded(int index) {
            return result.GetAddressAdded(index);
          }
          /// <summary>
          /// Overwrites the element at an existing position and does not append; use
          /// AddAddressAdded to grow the list. Null is rejected before the list is touched.
          /// </summary>
          public Builder SetAddressAdded(int index, global::com.norvitec.pmp.models.ContactAddress value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.addressAdded_[index] = value;
            return this;
          }
          /// <summary>
          /// Builds the message from builderForValue right away and stores it at index.
          /// </summary>
          public Builder SetAddressAdded(int index, global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.addressAdded_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends at the end, so the list keeps the order in which calls are made.
          /// </summary>
          public Builder AddAddressAdded(global::com.norvitec.pmp.models.ContactAddress value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.addressAdded_.Add(value);
            return this;
          }
          public Builder AddAddressAdded(global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.addressAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Passes values and the target list to the base class AddRange. This method does no null
          /// check of its own, unlike the single-item overloads.
          /// </summary>
          public Builder AddRangeAddressAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactAddress> values) {
            base.AddRange(values, result.addressAdded_);
            return this;
          }
          /// <summary>
          /// Empties only the added-address list; the updated and deleted address lists keep their
          /// contents.
          /// </summary>
          public Builder ClearAddressAdded() {
            result.addressAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Updated addresses live in a list separate from added ones. Nothing here stops the same
          /// address from being placed in both.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactAddress> AddressUpdatedList {
            get { return result.addressUpdated_; }
          }
          public int AddressUpdatedCount {
            get { return result.AddressUpdatedCount; }
          }
          public global::com.norvitec.pmp.models.ContactAddress GetAddressUpdated(int index) {
            return result.GetAddressUpdated(index);
          }
          /// <summary>
          /// Same replace-in-place rule as SetAddressAdded, applied to the updated list.
          /// </summary>
          public Builder SetAddressUpdated(int index, global::com.norvitec.pmp.models.ContactAddress value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.addressUpdated_[index] = value;
            return this;
          }
          public Builder SetAddressUpdated(int index, global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.addressUpdated_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends to the updated list after rejecting null.
          /// </summary>
          public Builder AddAddressUpdated(global::com.norvitec.pmp.models.ContactAddress value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.addressUpdated_.Add(value);
            return this;
          }
          public Builder AddAddressUpdated(global::com.norvitec.pmp.models.ContactAddress.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.addressUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Bulk append through the base class, in the order values yields them.
          /// </summary>
          public Builder AddRangeAddressUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactAddress> values) {
            base.AddRange(values, result.addressUpdated_);
            return this;
          }
          /// <summary>
          /// Clears only the updated-address list.
          /// </summary>
          public Builder ClearAddressUpdated() {
            result.addressUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// Deleted addresses are kept as plain long values rather than ContactAddress messages.
          /// For that reason this group has no builder overloads and no null checks.
          /// </summary>
          public pbc::IPopsicleList<long> AddressDeletedList {
            get { return result.addressDeleted_; }
          }
          public int AddressDeletedCount {
            get { return result.AddressDeletedCount; }
          }
          public long GetAddressDeleted(int index) {
            return result.GetAddressDeleted(index);
          }
          /// <summary>
          /// Any long is accepted at an existing position. Nothing checks whether the value is
          /// already in the list elsewhere.
          /// </summary>
          public Builder SetAddressDeleted(int index, long value) {
            result.addressDeleted_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends without de-duplication, so adding the same value twice stores it twice.
          /// </summary>
          public Builder AddAddressDeleted(long value) {
            result.addressDeleted_.Add(value);
            return this;
          }
          /// <summary>
          /// Bulk append of long values through the base class.
          /// </summary>
          public Builder AddRangeAddressDeleted(scg::IEnumerable<long> values) {
            base.AddRange(values, result.addressDeleted_);
            return this;
          }
          /// <summary>
          /// Clears only the deleted-address list.
          /// </summary>
          public Builder ClearAddressDeleted() {
            result.addressDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// The email group mirrors the address group: ContactEmail messages for added and updated
          /// entries, and long values for deleted ones.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEmail> EmailAddedList {
            get { return result.emailAdded_; }
          }
          public int EmailAddedCount {
            get { return result.EmailAddedCount; }
          }
          public global::com.norvitec.pmp.models.ContactEmail GetEmailAdded(int index) {
            return result.GetEmailAdded(index);
          }
          /// <summary>
          /// Replaces an existing element of the added-email list after a null check; it does not
          /// append.
          /// </summary>
          public Builder SetEmailAdded(int index, global::com.norvitec.pmp.models.ContactEmail value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.emailAdded_[index] = value;
            return this;
          }
          /// <summary>
          /// Builds from builderForValue immediately and stores the result at index.
          /// </summary>
          public Builder SetEmailAdded(int index, global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.emailAdded_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends in call order after rejecting null.
          /// </summary>
          public Builder AddEmailAdded(global::com.norvitec.pmp.models.ContactEmail value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.emailAdded_.Add(value);
            return this;
          }
          public Builder AddEmailAdded(global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.emailAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Bulk append through the base class with no null check in this method.
          /// </summary>
          public Builder AddRangeEmailAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEmail> values) {
            base.AddRange(values, result.emailAdded_);
            return this;
          }
          /// <summary>
          /// Clears only the added-email list.
          /// </summary>
          public Builder ClearEmailAdded() {
            result.emailAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Updated emails are kept apart from added ones, and nothing here checks for overlap
          /// between the two lists.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEmail> EmailUpdatedList {
            get { return result.emailUpdated_; }
          }
          public int EmailUpdatedCount {
            get { return result.EmailUpdatedCount; }
          }
          public global::com.norvitec.pmp.models.ContactEmail GetEmailUpdated(int index) {
            return result.GetEmailUpdated(index);
          }
          /// <summary>
          /// Replace-in-place on the updated-email list after a null check.
          /// </summary>
          public Builder SetEmailUpdated(int index, global::com.norvitec.pmp.models.ContactEmail value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.emailUpdated_[index] = value;
            return this;
          }
          public Builder SetEmailUpdated(int index, global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.emailUpdated_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends to the updated-email list after rejecting null.
          /// </summary>
          public Builder AddEmailUpdated(global::com.norvitec.pmp.models.ContactEmail value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.emailUpdated_.Add(value);
            return this;
          }
          public Builder AddEmailUpdated(global::com.norvitec.pmp.models.ContactEmail.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.emailUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Bulk append to the updated-email list.
          /// </summary>
          public Builder AddRangeEmailUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEmail> values) {
            base.AddRange(values, result.emailUpdated_);
            return this;
          }
          /// <summary>
          /// Clears only the updated-email list.
          /// </summary>
          public Builder ClearEmailUpdated() {
            result.emailUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// Deleted emails are long values, with the same rules as deleted addresses.
          /// </summary>
          public pbc::IPopsicleList<long> EmailDeletedList {
            get { return result.emailDeleted_; }
          }
          public int EmailDeletedCount {
            get { return result.EmailDeletedCount; }
          }
          public long GetEmailDeleted(int index) {
            return result.GetEmailDeleted(index);
          }
          /// <summary>
          /// Any long is accepted at an existing position.
          /// </summary>
          public Builder SetEmailDeleted(int index, long value) {
            result.emailDeleted_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends without de-duplication.
          /// </summary>
          public Builder AddEmailDeleted(long value) {
            result.emailDeleted_.Add(value);
            return this;
          }
          /// <summary>
          /// Bulk append of long values.
          /// </summary>
          public Builder AddRangeEmailDeleted(scg::IEnumerable<long> values) {
            base.AddRange(values, result.emailDeleted_);
            return this;
          }
          /// <summary>
          /// Clears only the deleted-email list.
          /// </summary>
          public Builder ClearEmailDeleted() {
            result.emailDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// The event group follows the same layout, holding ContactEvent messages for added and
          /// updated entries.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEvent> EventAddedList {
            get { return result.eventAdded_; }
          }
          public int EventAddedCount {
            get { return result.EventAddedCount; }
          }
          public global::com.norvitec.pmp.models.ContactEvent GetEventAdded(int index) {
            return result.GetEventAdded(index);
          }
          /// <summary>
          /// Replaces an existing element of the added-event list after a null check.
          /// </summary>
          public Builder SetEventAdded(int index, global::com.norvitec.pmp.models.ContactEvent value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.eventAdded_[index] = value;
            return this;
          }
          /// <summary>
          /// Builds from builderForValue immediately and stores the result at index.
          /// </summary>
          public Builder SetEventAdded(int index, global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.eventAdded_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends in call order after rejecting null.
          /// </summary>
          public Builder AddEventAdded(global::com.norvitec.pmp.models.ContactEvent value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.eventAdded_.Add(value);
            return this;
          }
          public Builder AddEventAdded(global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.eventAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Bulk append through the base class.
          /// </summary>
          public Builder AddRangeEventAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEvent> values) {
            base.AddRange(values, result.eventAdded_);
            return this;
          }
          /// <summary>
          /// Clears only the added-event list.
          /// </summary>
          public Builder ClearEventAdded() {
            result.eventAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Updated events are kept separate from added ones.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactEvent> EventUpdatedList {
            get { return result.eventUpdated_; }
          }
          public int EventUpdatedCount {
            get { return result.EventUpdatedCount; }
          }
          public global::com.norvitec.pmp.models.ContactEvent GetEventUpdated(int index) {
            return result.GetEventUpdated(index);
          }
          /// <summary>
          /// Replace-in-place on the updated-event list after a null check.
          /// </summary>
          public Builder SetEventUpdated(int index, global::com.norvitec.pmp.models.ContactEvent value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.eventUpdated_[index] = value;
            return this;
          }
          public Builder SetEventUpdated(int index, global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.eventUpdated_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends to the updated-event list after rejecting null.
          /// </summary>
          public Builder AddEventUpdated(global::com.norvitec.pmp.models.ContactEvent value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            result.eventUpdated_.Add(value);
            return this;
          }
          public Builder AddEventUpdated(global::com.norvitec.pmp.models.ContactEvent.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.eventUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Bulk append to the updated-event list.
          /// </summary>
          public Builder AddRangeEventUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactEvent> values) {
            base.AddRange(values, result.eventUpdated_);
            return this;
          }
          /// <summary>
          /// Clears only the updated-event list.
          /// </summary>
          public Builder ClearEventUpdated() {
            result.eventUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// Deleted events are long values, handed out as result.eventDeleted_ itself.
          /// </summary>
          public pbc::IPopsicleList<long> EventDeletedList {
            get { return result.eventDeleted_; }
          }
          public int EventDeletedCount {
            get { return result.EventDeletedCount; }
          }
          /// <summary>
          /// Delegates to result.GetEventDeleted, so indexing follows that method's rules.
          /// </summary>
          public long GetEventDeleted(int index) {
            return result.GetEventDeleted(index);
          }
        }
      }
      
    }
    
  }
  
}
