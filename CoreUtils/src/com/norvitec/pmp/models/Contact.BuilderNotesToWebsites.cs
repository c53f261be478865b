/*
 * Gives the Contact builder read and write access to six repeated fields of the message it is
 * assembling: notes, organizations, phones, photos, relations and websites. Every member works on
 * one shared object, the builder's result message, and reaches into that message's list fields
 * directly, so all edits collect there until it is built. Each field follows the same pattern: a
 * live list view, a count and an indexed getter that delegate to the result, Set and Add overloads
 * taking either a finished item or an item builder, an AddRange for sequences, and a Clear.
 * Mutators return the builder itself, so calls can be chained, as in AddPhone(p).AddWebsite(w).
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    public sealed partial class Builder : pb::GeneratedBuilderLite<Contact, Builder> {

      /// <summary>
      /// Replaces the note at an existing position and leaves the list length unchanged. With two
      /// notes stored, SetNote(1, n) swaps the second one and NoteCount stays 2. It does not
      /// append, so index must be between 0 and the current count minus one; use AddNote to grow
      /// the list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetNote(int index, global::com.norvitec.pmp.models.ContactNote value) {
        // A null note is rejected here, before the list is touched, so a call that fails this
        // check leaves the result unchanged.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Writes straight into the result's own list field, so the change shows at once through
        // NoteList and GetNote.
        result.note_[index] = value;
        return this;
      }
      /// <summary>
      /// Takes an item builder instead of a finished note and stores the message that its Build
      /// call returns at the moment of this call.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetNote(int index, global::com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Build runs before the assignment, so if Build throws, the slot at index keeps its
        // previous note.
        result.note_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end, so the new note's index equals the count before the call. With three
      /// notes stored, it lands at index 3 and NoteCount becomes 4.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddNote(global::com.norvitec.pmp.models.ContactNote value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // No check for an equal note is made, so adding the same note twice stores it at two
        // positions.
        result.note_.Add(value);
        return this;
      }
      /// <summary>
      /// The builder is turned into a finished note first, and only that built message is appended.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddNote(global::com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.note_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Passes the sequence and the result's note list to the base class AddRange helper. Unlike
      /// AddNote, no ThrowIfNull call is made in this method.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangeNote(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNote> values) {
        base.AddRange(values, result.note_);
        return this;
      }
      /// <summary>
      /// Empties only the note list, so NoteCount reads 0 afterwards and the other five repeated
      /// fields keep their items.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearNote() {
        result.note_.Clear();
        return this;
      }
      /// <summary>
      /// Returns the result's list object itself rather than a copy. Changes a caller makes through
      /// this view alter the builder's state just as AddOrganization or SetOrganization would.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactOrganization> OrganizationList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
        get { return result.organization_; }
      }
      /// <summary>
      /// Reads the count from the result message, so it always matches the list that the Add, Set
      /// and Clear methods below modify.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public int OrganizationCount {
        get { return result.OrganizationCount; }
      }
      /// <summary>
      /// Delegates to the result message, which applies its own rules for the index.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public global::com.norvitec.pmp.models.ContactOrganization GetOrganization(int index) {
        return result.GetOrganization(index);
      }
      /// <summary>
      /// Overwrites an existing organization slot. With one organization stored, only index 0 is
      /// valid here, and any append must go through AddOrganization.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetOrganization(int index, global::com.norvitec.pmp.models.ContactOrganization value) {
        // The null check comes first, so a null value never reaches the list.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.organization_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given organization builder and places the built message at index, replacing
      /// whatever was there.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetOrganization(int index, global::com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.organization_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Adds one organization after the current last one, so OrganizationCount grows by exactly
      /// one.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddOrganization(global::com.norvitec.pmp.models.ContactOrganization value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.organization_.Add(value);
        return this;
      }
      /// <summary>
      /// The argument is checked for null before Build is called on it. A null builder therefore
      /// fails with ThrowHelper's error rather than a call on a null reference.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddOrganization(global::com.norvitec.pmp.models.ContactOrganization.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.organization_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Hands the sequence and the result's organization list to the base class helper. This path
      /// has no ThrowIfNull call.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangeOrganization(scg::IEnumerable<global::com.norvitec.pmp.models.ContactOrganization> values) {
        base.AddRange(values, result.organization_);
        return this;
      }
      /// <summary>
      /// Removes every organization from the result and leaves the other repeated fields as they
      /// are.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearOrganization() {
        result.organization_.Clear();
        return this;
      }
      /// <summary>
      /// Exposes the result's phone list as a live view. Reading it after AddPhone shows the new
      /// entry without another call.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhone> PhoneList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
        get { return result.phone_; }
      }
      /// <summary>
      /// Delegates to the result, so it counts exactly what PhoneList holds.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public int PhoneCount {
        get { return result.PhoneCount; }
      }
      /// <summary>
      /// Index lookup is delegated to the result message.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public global::com.norvitec.pmp.models.ContactPhone GetPhone(int index) {
        return result.GetPhone(index);
      }
      /// <summary>
      /// Replaces the phone at index. For example, with phones at 0 and 1, SetPhone(0, p) changes
      /// only the first entry, and PhoneCount stays 2.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetPhone(int index, global::com.norvitec.pmp.models.ContactPhone value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.phone_[index] = value;
        return this;
      }
      /// <summary>
      /// Same as the overload above, except that Build is called on the supplied builder to produce
      /// the stored phone.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetPhone(int index, global::com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.phone_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends a non-null phone at position PhoneCount, measured before the call.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddPhone(global::com.norvitec.pmp.models.ContactPhone value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.phone_.Add(value);
        return this;
      }
      /// <summary>
      /// Builds the phone and appends the result. If the null check or Build throws, nothing is
      /// added.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddPhone(global::com.norvitec.pmp.models.ContactPhone.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.phone_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// The phone list and the incoming sequence go to the base class AddRange helper without a
      /// ThrowIfNull call here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangePhone(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhone> values) {
        base.AddRange(values, result.phone_);
        return this;
      }
      /// <summary>
      /// After this, PhoneCount is 0 and GetPhone has no valid index until a phone is added again.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearPhone() {
        result.phone_.Clear();
        return this;
      }
      /// <summary>
      /// Returns the result's photo list itself, so edits through it and through the methods below
      /// act on the same storage.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactPhoto> PhotoList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
        get { return result.photo_; }
      }
      /// <summary>
      /// Mirrors the result's own count of photos.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public int PhotoCount {
        get { return result.PhotoCount; }
      }
      /// <summary>
      /// Delegates to the result message for the photo at index.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public global::com.norvitec.pmp.models.ContactPhoto GetPhoto(int index) {
        return result.GetPhoto(index);
      }
      /// <summary>
      /// In-place replacement: the index must already hold a photo. The slot count does not change.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetPhoto(int index, global::com.norvitec.pmp.models.ContactPhoto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.photo_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the supplied photo builder and stores the built message at index.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetPhoto(int index, global::com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.photo_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends a photo. For example, starting from an empty list, two calls give PhotoCount 2
      /// with the photos at indexes 0 and 1 in call order.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddPhoto(global::com.norvitec.pmp.models.ContactPhoto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.photo_.Add(value);
        return this;
      }
      /// <summary>
      /// The photo builder is checked for null and then built before it is appended, so only a
      /// built message enters the list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddPhoto(global::com.norvitec.pmp.models.ContactPhoto.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.photo_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Forwards the photo sequence to the base class helper together with the result's photo
      /// list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangePhoto(scg::IEnumerable<global::com.norvitec.pmp.models.ContactPhoto> values) {
        base.AddRange(values, result.photo_);
        return this;
      }
      /// <summary>
      /// Clears the photos only, and returns the builder so that further calls can follow.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearPhoto() {
        result.photo_.Clear();
        return this;
      }
      /// <summary>
      /// Live view of the result's relation list, not a snapshot.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactRelation> RelationList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
        get { return result.relation_; }
      }
      /// <summary>
      /// Counts relations by asking the result message.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public int RelationCount {
        get { return result.RelationCount; }
      }
      /// <summary>
      /// Returns the relation at index, as the result reports it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public global::com.norvitec.pmp.models.ContactRelation GetRelation(int index) {
        return result.GetRelation(index);
      }
      /// <summary>
      /// Swaps the relation at an existing index after rejecting null. It cannot be used to extend
      /// the list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetRelation(int index, global::com.norvitec.pmp.models.ContactRelation value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.relation_[index] = value;
        return this;
      }
      /// <summary>
      /// The builder is built at call time, and the built relation replaces the slot at index.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetRelation(int index, global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.relation_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends a relation. The new entry takes index RelationCount, measured before the call.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRelation(global::com.norvitec.pmp.models.ContactRelation value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.relation_.Add(value);
        return this;
      }
      /// <summary>
      /// Null check, then Build, then append. Because of this order, a null builder never reaches
      /// Build.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRelation(global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.relation_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Delegates appending the whole sequence to the base class helper. No per-method ThrowIfNull
      /// runs here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangeRelation(scg::IEnumerable<global::com.norvitec.pmp.models.ContactRelation> values) {
        base.AddRange(values, result.relation_);
        return this;
      }
      /// <summary>
      /// Empties the relation list, so RelationCount becomes 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearRelation() {
        result.relation_.Clear();
        return this;
      }
      /// <summary>
      /// Hands out the result's website list directly, so changes through this view are the
      /// builder's own changes.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteList {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
        get { return result.website_; }
      }
      /// <summary>
      /// Website count as held by the result message.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public int WebsiteCount {
        get { return result.WebsiteCount; }
      }
      /// <summary>
      /// Looks up a website by position through the result.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public global::com.norvitec.pmp.models.ContactWebsite GetWebsite(int index) {
        return result.GetWebsite(index);
      }
      /// <summary>
      /// Replaces an existing website entry. With three websites stored, indexes 0 to 2 are valid,
      /// and the count stays 3.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetWebsite(int index, global::com.norvitec.pmp.models.ContactWebsite value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.website_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the website built from the given builder at index, once the null check has passed.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder SetWebsite(int index, global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.website_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Adds a website after the last existing one. Repeated calls with the same value store it
      /// again each time.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddWebsite(global::com.norvitec.pmp.models.ContactWebsite value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.website_.Add(value);
        return this;
      }
      /// <summary>
      /// Builds the website builder and appends the message it returns.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddWebsite(global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.website_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Passes the website sequence and the result's list to the base class AddRange helper.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder AddRangeWebsite(scg::IEnumerable<global::com.norvitec.pmp.models.ContactWebsite> values) {
        base.AddRange(values, result.website_);
        return this;
      }
      /// <summary>
      /// Removes all websites and keeps the other repeated fields. The builder is returned for
      /// chaining.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtocolBuffers", "2.4.0.0")]
      public Builder ClearWebsite() {
        result.website_.Clear();
        return this;
      }
    }
  }
}
