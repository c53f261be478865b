/*
 * Fills in the repeated lists of a Contact diff message through its protocol-buffer builder. For
 * groups, IMs, nicknames and notes there is a list of added entries, a list of updated entries and
 * a list of long values under the Deleted name, and events also have a Deleted list of longs.
 * Every method reads or writes a list held by the one result message the builder works on, so all
 * of them share that state. Mutators return the builder itself so calls can be chained, and
 * message-typed inserts reject null before touching a list, while the long lists accept any value.
 * Count and Get go through accessors on the result message, whereas each List property hands out
 * the result's list object itself.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
using Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  #region Messages
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    #region Nested types
    public static partial class Types {
      public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<Types.Diff, Builder> {

          /// <summary>
          /// Replaces the long at an existing position of the EventDeleted list; assignment through
          /// the indexer does not append, so index must already be in use. The SuppressMessage
          /// attribute only silences a code-analysis rule and has no effect at run time.
          /// </summary>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetEventDeleted(int index, long value) {
            result.eventDeleted_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends one long at the end, with no null check because long is a value type. Example:
          /// on an empty list, AddEventDeleted(4).AddEventDeleted(9) leaves the entries 4 and 9, at
          /// indexes 0 and 1.
          /// </summary>
          public Builder AddEventDeleted(long value) {
            result.eventDeleted_.Add(value);
            return this;
          }
          /// <summary>
          /// Passes the sequence together with the result's own list to the base builder's
          /// AddRange, so the items end up in the same list that SetEventDeleted and
          /// AddEventDeleted write to.
          /// </summary>
          public Builder AddRangeEventDeleted(scg::IEnumerable<long> values) {
            base.AddRange(values, result.eventDeleted_);
            return this;
          }
          /// <summary>
          /// Removes every long in EventDeleted; after this, the next AddEventDeleted puts its
          /// value at index 0 again.
          /// </summary>
          public Builder ClearEventDeleted() {
            result.eventDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// Returns the result's list object itself rather than a copy, so changes made through
          /// this property go into the same list that SetGroupAdded, AddGroupAdded and
          /// ClearGroupAdded work on, without passing through their ThrowIfNull checks.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupAddedList {
            get {
              return result.groupAdded_;
            }
          }
          
          /// <value>The number of elements in the GroupAdded list.</value>
          public int GroupAddedCount {
            // Reads the count from the result message's accessor instead of the builder keeping
            // its own tally; the builder holds no separate copy of the list.
            get {
              return result.GroupAddedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactGroupMembership GetGroupAdded(int index) {
            // Reads from the result message being built, so it shows entries added earlier through
            // any of the GroupAdded mutators on this builder.
            return result.GetGroupAdded(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetGroupAdded(int index, global::com.norvitec.pmp.models.ContactGroupMembership value) {
            // The null check runs before the list is touched, so a null value throws an
            // ArgumentNullException naming value and leaves the list as it was.
            ThrowHelper.ThrowIfNull(value, "value");
            // Assignment through the indexer overwrites an existing element and never grows the
            // list; use AddGroupAdded for new entries. Example: with two entries, index 1 replaces
            // the second one and the count stays 2.
            result.groupAdded_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetGroupAdded(int index, global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
            // Only the builder reference is checked for null here; whatever Build does with the
            // builder's own contents is left to that builder.
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Build is called at the moment of this call, so the list stores the resulting message
            // and not the builder passed in.
            result.groupAdded_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddGroupAdded(global::com.norvitec.pmp.models.ContactGroupMembership value) {
            // Same null-first order as SetGroupAdded: a null value throws before anything is
            // appended.
            ThrowHelper.ThrowIfNull(value, "value");
            // Appends at the end. Example: with 3 entries already in the list, the new item sits
            // at index 3 and the list then holds 4.
            result.groupAdded_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddGroupAdded(global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // The builder is built right away and its message is appended, so the list never holds
            // a builder.
            result.groupAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeGroupAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactGroupMembership> values) {
            // Delegates to the base builder's AddRange with the result's groupAdded_ list as
            // destination, so the added items land in the same list every other GroupAdded member
            // uses.
            base.AddRange(values, result.groupAdded_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the GroupAdded list.
          /// </summary>
          public Builder ClearGroupAdded() {
            // Empties the list in place instead of swapping in a new one, so a list object
            // obtained earlier from GroupAddedList is now empty as well.
            result.groupAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Works like GroupAddedList but over a separate field, so an entry put into the updated
          /// list does not appear in the added list and the other way round.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactGroupMembership> GroupUpdatedList {
            get {
              return result.groupUpdated_;
            }
          }
          
          /// <value>The number of elements in the GroupUpdated list.</value>
          public int GroupUpdatedCount {
            get {
              return result.GroupUpdatedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactGroupMembership GetGroupUpdated(int index) {
            // Reads through the result message, the same object the GroupUpdated mutators below
            // change.
            return result.GetGroupUpdated(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetGroupUpdated(int index, global::com.norvitec.pmp.models.ContactGroupMembership value) {
            // A null value throws here before the updated list is touched.
            ThrowHelper.ThrowIfNull(value, "value");
            result.groupUpdated_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetGroupUpdated(int index, global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Builds the given builder first and then overwrites the existing slot with the built
            // message; the list length is unchanged.
            result.groupUpdated_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddGroupUpdated(global::com.norvitec.pmp.models.ContactGroupMembership value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Appends after the last updated entry; the list grows by one.
            result.groupUpdated_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddGroupUpdated(global::com.norvitec.pmp.models.ContactGroupMembership.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Same as the overload above, except the element is produced by calling Build on the
            // supplied builder.
            result.groupUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeGroupUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactGroupMembership> values) {
            // The base builder's AddRange writes into the result's groupUpdated_ list, shared with
            // the getters above.
            base.AddRange(values, result.groupUpdated_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the GroupUpdated list.
          /// </summary>
          public Builder ClearGroupUpdated() {
            // Clears the same list object GroupUpdatedList returned, not a copy.
            result.groupUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// Holds longs rather than ContactGroupMembership messages, unlike its added and updated
          /// counterparts, and the object returned is the result's own list.
          /// </summary>
          public pbc::IPopsicleList<long> GroupDeletedList {
            get {
              return result.groupDeleted_;
            }
          }
          
          /// <value>The number of elements in the GroupDeleted list.</value>
          public int GroupDeletedCount {
            get {
              return result.GroupDeletedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public long GetGroupDeleted(int index) {
            return result.GetGroupDeleted(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetGroupDeleted(int index, long value) {
            // No null check precedes this assignment, since a long cannot be null; any long, zero
            // or negative included, is accepted as long as index already exists.
            result.groupDeleted_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddGroupDeleted(long value) {
            // Appends one long. Example: AddGroupDeleted(5).AddGroupDeleted(7) on an empty list
            // gives two entries, with GetGroupDeleted(1) returning 7.
            result.groupDeleted_.Add(value);
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeGroupDeleted(scg::IEnumerable<long> values) {
            // Appends through the base builder's AddRange into the result's groupDeleted_ list.
            base.AddRange(values, result.groupDeleted_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the GroupDeleted list.
          /// </summary>
          public Builder ClearGroupDeleted() {
            // After this the GroupDeleted list is empty and the next AddGroupDeleted fills index 0
            // again.
            result.groupDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// The IM lists follow the same three-way layout as the group lists: added and updated
          /// entries are ContactIM messages, and the IMDeleted list holds longs.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactIM> IMAddedList {
            get {
              return result.iMAdded_;
            }
          }
          
          /// <value>The number of elements in the IMAdded list.</value>
          public int IMAddedCount {
            get {
              return result.IMAddedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactIM GetIMAdded(int index) {
            return result.GetIMAdded(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetIMAdded(int index, global::com.norvitec.pmp.models.ContactIM value) {
            // Rejects null before the write, so the IMAdded list keeps its old element at index
            // when this throws.
            ThrowHelper.ThrowIfNull(value, "value");
            result.iMAdded_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetIMAdded(int index, global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // The builder is turned into a ContactIM by Build before it replaces the element at
            // index.
            result.iMAdded_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddIMAdded(global::com.norvitec.pmp.models.ContactIM value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Appends a single ContactIM after the current last entry.
            result.iMAdded_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddIMAdded(global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.iMAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeIMAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactIM> values) {
            // The base builder's AddRange receives the result's iMAdded_ list, so the range joins
            // the same list IMAddedList exposes.
            base.AddRange(values, result.iMAdded_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the IMAdded list.
          /// </summary>
          public Builder ClearIMAdded() {
            // Clears iMAdded_ in place; IMAddedList handed out earlier sees the empty list too.
            result.iMAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Gives out the result's iMUpdated_ list directly, separate from iMAdded_, and edits
          /// through it skip the builder's null checks.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactIM> IMUpdatedList {
            get {
              return result.iMUpdated_;
            }
          }
          
          /// <value>The number of elements in the IMUpdated list.</value>
          public int IMUpdatedCount {
            get {
              return result.IMUpdatedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactIM GetIMUpdated(int index) {
            return result.GetIMUpdated(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetIMUpdated(int index, global::com.norvitec.pmp.models.ContactIM value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Runs only after the null check above and replaces the slot at index without changing
            // the count.
            result.iMUpdated_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetIMUpdated(int index, global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Build is invoked on the supplied builder here, so later calls on that builder are
            // not part of this stored element.
            result.iMUpdated_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddIMUpdated(global::com.norvitec.pmp.models.ContactIM value) {
            ThrowHelper.ThrowIfNull(value, "value");
            result.iMUpdated_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddIMUpdated(global::com.norvitec.pmp.models.ContactIM.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Appends the message built from builderForValue to the IMUpdated list.
            result.iMUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeIMUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactIM> values) {
            // Range insert for the updated IMs, using the same base helper as the other AddRange
            // methods in this builder.
            base.AddRange(values, result.iMUpdated_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the IMUpdated list.
          /// </summary>
          public Builder ClearIMUpdated() {
            // Empties iMUpdated_ without touching iMAdded_ or iMDeleted_; each list is cleared
            // only by its own method.
            result.iMUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// List of longs under the IMDeleted name, returned as the result's own object.
          /// </summary>
          public pbc::IPopsicleList<long> IMDeletedList {
            get {
              return result.iMDeleted_;
            }
          }
          
          /// <value>The number of elements in the IMDeleted list.</value>
          public int IMDeletedCount {
            get {
              return result.IMDeletedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public long GetIMDeleted(int index) {
            return result.GetIMDeleted(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetIMDeleted(int index, long value) {
            // Plain indexer write of a long; index must already be in use because the indexer does
            // not append.
            result.iMDeleted_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddIMDeleted(long value) {
            // Appends a long with no null check needed for the value type.
            result.iMDeleted_.Add(value);
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeIMDeleted(scg::IEnumerable<long> values) {
            // Appends the whole sequence to iMDeleted_ via the base builder's AddRange.
            base.AddRange(values, result.iMDeleted_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the IMDeleted list.
          /// </summary>
          public Builder ClearIMDeleted() {
            // Resets the IMDeleted list to zero entries.
            result.iMDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// Nickname lists follow the same layout: ContactNickname messages for added and updated
          /// entries, longs under NicknameDeleted.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNickname> NicknameAddedList {
            get {
              return result.nicknameAdded_;
            }
          }
          
          /// <value>The number of elements in the NicknameAdded list.</value>
          public int NicknameAddedCount {
            get {
              return result.NicknameAddedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactNickname GetNicknameAdded(int index) {
            return result.GetNicknameAdded(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNicknameAdded(int index, global::com.norvitec.pmp.models.ContactNickname value) {
            // Throws on null before the nicknameAdded_ list is written, keeping the list free of
            // nulls added through this method.
            ThrowHelper.ThrowIfNull(value, "value");
            result.nicknameAdded_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNicknameAdded(int index, global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Stores the built ContactNickname at index, overwriting what was there.
            result.nicknameAdded_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNicknameAdded(global::com.norvitec.pmp.models.ContactNickname value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Appends after the last nickname; with an empty list the new item takes index 0.
            result.nicknameAdded_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNicknameAdded(global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.nicknameAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeNicknameAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNickname> values) {
            // Appends the given nicknames through the base builder's AddRange into the result's
            // own list.
            base.AddRange(values, result.nicknameAdded_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the NicknameAdded list.
          /// </summary>
          public Builder ClearNicknameAdded() {
            result.nicknameAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// The result's nicknameUpdated_ list, distinct from nicknameAdded_; mutations through it
          /// act on the message being built.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNickname> NicknameUpdatedList {
            get {
              return result.nicknameUpdated_;
            }
          }
          
          /// <value>The number of elements in the NicknameUpdated list.</value>
          public int NicknameUpdatedCount {
            get {
              return result.NicknameUpdatedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactNickname GetNicknameUpdated(int index) {
            return result.GetNicknameUpdated(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNicknameUpdated(int index, global::com.norvitec.pmp.models.ContactNickname value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Overwrites an existing updated nickname; the count stays as it was.
            result.nicknameUpdated_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNicknameUpdated(int index, global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.nicknameUpdated_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNicknameUpdated(global::com.norvitec.pmp.models.ContactNickname value) {
            ThrowHelper.ThrowIfNull(value, "value");
            result.nicknameUpdated_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNicknameUpdated(global::com.norvitec.pmp.models.ContactNickname.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Builds the supplied builder and appends the resulting message to the updated
            // nicknames.
            result.nicknameUpdated_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeNicknameUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNickname> values) {
            base.AddRange(values, result.nicknameUpdated_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the NicknameUpdated list.
          /// </summary>
          public Builder ClearNicknameUpdated() {
            // Clears only the updated nicknames; the added and deleted lists keep their entries.
            result.nicknameUpdated_.Clear();
            return this;
          }
          
          /// <summary>
          /// Longs under the NicknameDeleted name, exposed as the result's own list object.
          /// </summary>
          public pbc::IPopsicleList<long> NicknameDeletedList {
            get {
              return result.nicknameDeleted_;
            }
          }
          
          /// <value>The number of elements in the NicknameDeleted list.</value>
          public int NicknameDeletedCount {
            get {
              return result.NicknameDeletedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public long GetNicknameDeleted(int index) {
            return result.GetNicknameDeleted(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNicknameDeleted(int index, long value) {
            // Replaces the long at an existing index; there is no null check because long is a
            // value type.
            result.nicknameDeleted_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNicknameDeleted(long value) {
            // Appends one long. Example: with entries 2 and 8, AddNicknameDeleted(3) puts 3 at
            // index 2.
            result.nicknameDeleted_.Add(value);
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeNicknameDeleted(scg::IEnumerable<long> values) {
            base.AddRange(values, result.nicknameDeleted_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the NicknameDeleted list.
          /// </summary>
          public Builder ClearNicknameDeleted() {
            // Empties nicknameDeleted_ in place, so the list from NicknameDeletedList becomes
            // empty as well.
            result.nicknameDeleted_.Clear();
            return this;
          }
          
          /// <summary>
          /// Note lists follow the same pattern, holding ContactNote messages; the object returned
          /// is the result's noteAdded_ list.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNote> NoteAddedList {
            get {
              return result.noteAdded_;
            }
          }
          
          /// <value>The number of elements in the NoteAdded list.</value>
          public int NoteAddedCount {
            get {
              return result.NoteAddedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactNote GetNoteAdded(int index) {
            return result.GetNoteAdded(index);
          }
          /// <param name="index">The index to replace.</param>
          /// <param name="value">The new element.</param>
          /// <returns>This builder</returns>
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNoteAdded(int index, global::com.norvitec.pmp.models.ContactNote value) {
            // Null is rejected before the indexer write, so a failed call leaves the note list
            // unchanged.
            ThrowHelper.ThrowIfNull(value, "value");
            result.noteAdded_[index] = value;
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder SetNoteAdded(int index, global::com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            // Build runs at call time and the built ContactNote replaces the element at index.
            result.noteAdded_[index] = builderForValue.Build();
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNoteAdded(global::com.norvitec.pmp.models.ContactNote value) {
            ThrowHelper.ThrowIfNull(value, "value");
            // Appends one note; the list grows by one.
            result.noteAdded_.Add(value);
            return this;
          }
          [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Reflection-based code uses this.")]
          public Builder AddNoteAdded(global::com.norvitec.pmp.models.ContactNote.Builder builderForValue) {
            ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            result.noteAdded_.Add(builderForValue.Build());
            return this;
          }
          /// <param name="values">The value to add</param>
          public Builder AddRangeNoteAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactNote> values) {
            // Passes the notes and the result's noteAdded_ list to the base builder's AddRange.
            base.AddRange(values, result.noteAdded_);
            return this;
          }
          /// <summary>
          /// Removes all elements of the NoteAdded list.
          /// </summary>
          public Builder ClearNoteAdded() {
            // Clears noteAdded_ in place, leaving the updated notes untouched.
            result.noteAdded_.Clear();
            return this;
          }
          
          /// <summary>
          /// Returns the result's noteUpdated_ list itself, kept apart from noteAdded_.
          /// </summary>
          public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactNote> NoteUpdatedList {
            get {
              return result.noteUpdated_;
            }
          }
          
          /// <value>The number of elements in the NoteUpdated list.</value>
          public int NoteUpdatedCount {
            get {
              return result.NoteUpdatedCount;
            }
          }
          /// <param name="index">The index of the element to return.</param>
          /// <returns>The element at the given index.</returns>
          public global::com.norvitec.pmp.models.ContactNote GetNoteUpdated(int index) {
            // Reads through the result message, like every other getter in this builder, rather
            // than from a builder-side copy.
            return result.GetNoteUpdated(index);
          }
        }
      }
    }
    #endregion
  }
}
#endregion
