/*
 * Lets a Contact message be assembled, copied and read from the Protocol Buffers wire format
 * through the lite runtime, and lets the relation and website change lists of a Contact diff be
 * edited. Each builder wraps one mutable message in its result field. Every setter, add, clear and
 * merge writes straight into that instance, and getters read back from it. Contact.Builder fills
 * its result in one of three ways: from individual setters, from another Contact via MergeFrom, or
 * from a CodedInputStream tag by tag. BuildPartial then freezes the repeated lists, hands the
 * instance over and sets result to null, so all edits must come before it.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace com {
  namespace norvitec {
    namespace pmp {
      namespace models {
        public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
          public static partial class Types {
            public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {
              public sealed partial class Builder : pb::GeneratedBuilderLite<Diff, Builder> {
                /// <summary>
                /// Reads the count from the message under construction, so it reflects every Add,
                /// Set, AddRange and Clear made so far on the relation-added list.
                /// </summary>
                public int RelationAddedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.RelationAddedCount; }
                }
                /// <summary>
                /// The index is zero-based and must be below RelationAddedCount; the lookup is
                /// delegated to the message itself.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public global::com.norvitec.pmp.models.ContactRelation GetRelationAdded(int index) {
                  return result.GetRelationAdded(index);
                }
                /// <summary>
                /// Replaces an existing element in place and never grows the list. An index equal
                /// to RelationAddedCount fails, so new entries need an Add overload.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetRelationAdded(int index, global::com.norvitec.pmp.models.ContactRelation value) {
                  // A null element is refused here, before the list is touched, so a failed call
                  // leaves the list unchanged.
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.relationAdded_[index] = value;
                  return this;
                }
                /// <summary>
                /// Same slot rule as the overload above, but takes a builder instead of a finished
                /// message.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetRelationAdded(int index, global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  // Build() is called now, so the stored element is the message it produces, not
                  // the builder itself.
                  result.relationAdded_[index] = builderForValue.Build();
                  return this;
                }
                /// <summary>
                /// Appends at the end, so the new element's index equals the count before the call;
                /// with two relations already added, this one becomes index 2.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRelationAdded(global::com.norvitec.pmp.models.ContactRelation value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.relationAdded_.Add(value);
                  return this;
                }
                /// <summary>
                /// Like the overload above, but the sub-builder is first turned into a message with
                /// Build().
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRelationAdded(global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.relationAdded_.Add(builderForValue.Build());
                  return this;
                }
                /// <summary>
                /// Appends every value from the sequence after the existing entries, in enumeration
                /// order. It does not replace the list, so call ClearRelationAdded first to
                /// overwrite it.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeRelationAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactRelation> values) {
                  base.AddRange(values, result.relationAdded_);
                  return this;
                }
                /// <summary>
                /// Empties only the relation-added list; the updated and deleted lists and all
                /// website lists keep their contents.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearRelationAdded() {
                  result.relationAdded_.Clear();
                  return this;
                }
                /// <summary>
                /// Returns the builder's own list object, not a copy, so changes made through it
                /// show up in RelationUpdatedCount and in the message being built.
                /// </summary>
                public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactRelation> RelationUpdatedList {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.relationUpdated_; }
                }
                /// <summary>
                /// Counts the updated list only, which is a separate list from relationAdded_.
                /// </summary>
                public int RelationUpdatedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.RelationUpdatedCount; }
                }
                /// <summary>
                /// Same index rules as GetRelationAdded: zero-based and below RelationUpdatedCount.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public global::com.norvitec.pmp.models.ContactRelation GetRelationUpdated(int index) {
                  return result.GetRelationUpdated(index);
                }
                /// <summary>
                /// Overwrites the element at an existing index, following the same null check and
                /// no-growth rule as the added list.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetRelationUpdated(int index, global::com.norvitec.pmp.models.ContactRelation value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.relationUpdated_[index] = value;
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetRelationUpdated(int index, global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.relationUpdated_[index] = builderForValue.Build();
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRelationUpdated(global::com.norvitec.pmp.models.ContactRelation value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.relationUpdated_.Add(value);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRelationUpdated(global::com.norvitec.pmp.models.ContactRelation.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.relationUpdated_.Add(builderForValue.Build());
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeRelationUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactRelation> values) {
                  base.AddRange(values, result.relationUpdated_);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearRelationUpdated() {
                  result.relationUpdated_.Clear();
                  return this;
                }
                /// <summary>
                /// Deleted relations are kept as plain long values rather than ContactRelation
                /// messages. Like the other list properties, this returns the live list.
                /// </summary>
                public pbc::IPopsicleList<long> RelationDeletedList {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.relationDeleted_; }
                }
                public int RelationDeletedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.RelationDeletedCount; }
                }
                /// <summary>
                /// Index must be below RelationDeletedCount; an empty list has no valid index.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public long GetRelationDeleted(int index) {
                  return result.GetRelationDeleted(index);
                }
                /// <summary>
                /// No null check is needed because long is a value type, but the index must still
                /// lie below RelationDeletedCount.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetRelationDeleted(int index, long value) {
                  result.relationDeleted_[index] = value;
                  return this;
                }
                /// <summary>
                /// Any long is accepted, including zero and negatives. Duplicates are not filtered,
                /// so adding the same value twice leaves two entries.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRelationDeleted(long value) {
                  result.relationDeleted_.Add(value);
                  return this;
                }
                /// <summary>
                /// Appends like the other AddRange methods, keeping the existing values ahead of
                /// the new ones.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeRelationDeleted(scg::IEnumerable<long> values) {
                  base.AddRange(values, result.relationDeleted_);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearRelationDeleted() {
                  result.relationDeleted_.Clear();
                  return this;
                }
                /// <summary>
                /// The website lists mirror the relation lists: added and updated hold
                /// ContactWebsite messages, and deleted holds long values. Each property returns
                /// the live list.
                /// </summary>
                public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteAddedList {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.websiteAdded_; }
                }
                public int WebsiteAddedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.WebsiteAddedCount; }
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public global::com.norvitec.pmp.models.ContactWebsite GetWebsiteAdded(int index) {
                  return result.GetWebsiteAdded(index);
                }
                /// <summary>
                /// Requires an index below WebsiteAddedCount and a non-null value; otherwise the
                /// call throws and nothing is stored.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetWebsiteAdded(int index, global::com.norvitec.pmp.models.ContactWebsite value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.websiteAdded_[index] = value;
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetWebsiteAdded(int index, global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.websiteAdded_[index] = builderForValue.Build();
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddWebsiteAdded(global::com.norvitec.pmp.models.ContactWebsite value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.websiteAdded_.Add(value);
                  return this;
                }
                /// <summary>
                /// The sub-builder is turned into a message with Build() before it is appended.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddWebsiteAdded(global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.websiteAdded_.Add(builderForValue.Build());
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeWebsiteAdded(scg::IEnumerable<global::com.norvitec.pmp.models.ContactWebsite> values) {
                  base.AddRange(values, result.websiteAdded_);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearWebsiteAdded() {
                  result.websiteAdded_.Clear();
                  return this;
                }
                /// <summary>
                /// Live list of updated websites; it is a separate list object from websiteAdded_,
                /// so clearing one leaves the other intact.
                /// </summary>
                public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactWebsite> WebsiteUpdatedList {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.websiteUpdated_; }
                }
                public int WebsiteUpdatedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.WebsiteUpdatedCount; }
                }
                /// <summary>
                /// Zero-based; the index must be below WebsiteUpdatedCount.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public global::com.norvitec.pmp.models.ContactWebsite GetWebsiteUpdated(int index) {
                  return result.GetWebsiteUpdated(index);
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetWebsiteUpdated(int index, global::com.norvitec.pmp.models.ContactWebsite value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.websiteUpdated_[index] = value;
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetWebsiteUpdated(int index, global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.websiteUpdated_[index] = builderForValue.Build();
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddWebsiteUpdated(global::com.norvitec.pmp.models.ContactWebsite value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  result.websiteUpdated_.Add(value);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddWebsiteUpdated(global::com.norvitec.pmp.models.ContactWebsite.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  result.websiteUpdated_.Add(builderForValue.Build());
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeWebsiteUpdated(scg::IEnumerable<global::com.norvitec.pmp.models.ContactWebsite> values) {
                  base.AddRange(values, result.websiteUpdated_);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearWebsiteUpdated() {
                  result.websiteUpdated_.Clear();
                  return this;
                }
                /// <summary>
                /// Deleted websites, like deleted relations, are stored as long values.
                /// </summary>
                public pbc::IPopsicleList<long> WebsiteDeletedList {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.websiteDeleted_; }
                }
                /// <summary>
                /// Reflects every add, set and clear on websiteDeleted_ made through this builder
                /// or through WebsiteDeletedList.
                /// </summary>
                public int WebsiteDeletedCount {
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                  get { return result.WebsiteDeletedCount; }
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public long GetWebsiteDeleted(int index) {
                  return result.GetWebsiteDeleted(index);
                }
                /// <summary>
                /// Writes into an existing slot only, so on an empty list any index throws.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder SetWebsiteDeleted(int index, long value) {
                  result.websiteDeleted_[index] = value;
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddWebsiteDeleted(long value) {
                  result.websiteDeleted_.Add(value);
                  return this;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder AddRangeWebsiteDeleted(scg::IEnumerable<long> values) {
                  base.AddRange(values, result.websiteDeleted_);
                  return this;
                }
                /// <summary>
                /// After this call WebsiteDeletedCount is 0, while the other five lists keep their
                /// contents.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                public Builder ClearWebsiteDeleted() {
                  result.websiteDeleted_.Clear();
                  return this;
                }
              }
            }
          }

          #region Builders

          public sealed partial class Builder : pb::GeneratedBuilderLite<Contact, Builder> {

            /// <summary>
            /// Lets base-class methods that return the builder type hand back this same instance,
            /// so calls can be chained.
            /// </summary>
            protected override Builder ThisBuilder {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
              get { return this; }
            }

            /// <summary>
            /// Every new builder starts from its own empty Contact, which all later setters and
            /// merges modify in place.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public Builder() {
              result = new Contact();
            }

            /// <summary>
            /// Exposes the in-progress message to the base class; it is null once BuildPartial has
            /// run.
            /// </summary>
            protected override Contact MessageBeingBuilt {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
              get { return result; }
            }

            /// <summary>
            /// Discards everything set so far by swapping in a fresh Contact instead of resetting
            /// the old one, so a message already returned by BuildPartial is unaffected. Because
            /// result becomes non-null again, this also makes the builder usable after a build.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder Clear() {
              result = new Contact();
              return this;
            }
            
            /// <summary>
            /// Copies by merging the current message into a new builder. Set scalar fields are
            /// copied and each list's elements are appended, so the copy has its own lists holding
            /// the same element objects.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder Clone() {
              return new Builder().MergeFrom(result);
            }

            /// <summary>
            /// Returns the shared Contact.DefaultInstance rather than creating a new message.
            /// </summary>
            public override Contact DefaultInstanceForType {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
              get { return global::com.norvitec.pmp.models.Contact.DefaultInstance; }
            }
            
            /// <summary>
            /// Finishes the message in place. Nothing in this method checks whether the fields are
            /// complete, and the message is not copied.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Contact BuildPartial() {
              // A null result means this builder has already produced a message; building again
              // would otherwise hand out the same instance twice.
              if (result == null) {
                throw new global::System.InvalidOperationException("build() has already been called on this Builder");
              }
              // Each repeated list is frozen so the returned Contact cannot be changed through its
              // lists. The singular Name field is not a list and is not frozen here.
              result.address_.MakeReadOnly();
              result.email_.MakeReadOnly();
              result.event_.MakeReadOnly();
              result.group_.MakeReadOnly();
              result.iM_.MakeReadOnly();
              result.nickname_.MakeReadOnly();
              result.note_.MakeReadOnly();
              result.organization_.MakeReadOnly();
              result.phone_.MakeReadOnly();
              result.photo_.MakeReadOnly();
              result.relation_.MakeReadOnly();
              result.website_.MakeReadOnly();
              // The builder gives up its reference so no later setter can alter the returned
              // message; only Clear makes the builder usable again.
              Contact returnMe = result;
              result = null;
              return returnMe;
            }
            
            /// <summary>
            /// Routes a Contact to the typed merge below; any other message type goes to the
            /// base-class handling.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder MergeFrom(pb::IMessageLite other) {
              if (other is Contact) {
                return MergeFrom((Contact) other);
              } else {
                base.MergeFrom(other);
                return this;
              }
            }
            
            /// <summary>
            /// Merges field by field. A scalar is copied only when other has it set, and it
            /// overwrites any value here. Name goes through MergeName, and list elements are
            /// appended after existing ones.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder MergeFrom(Contact other) {
              // Compares by reference with the shared default instance, which has no fields set
              // and empty lists, so merging it would change nothing.
              if (other == global::com.norvitec.pmp.models.Contact.DefaultInstance) return this;
              // HasId is true whenever Id was explicitly set, even to 0, so an explicit 0 in other
              // still overwrites this builder's Id.
              if (other.HasId) {
                Id = other.Id;
              }
              if (other.HasAccountName) {
                AccountName = other.AccountName;
              }
              if (other.HasAccountType) {
                AccountType = other.AccountType;
              }
              if (other.HasSourceId) {
                SourceId = other.SourceId;
              }
              if (other.HasTimesContacted) {
                TimesContacted = other.TimesContacted;
              }
              if (other.HasLastTimeContacted) {
                LastTimeContacted = other.LastTimeContacted;
              }
              if (other.HasStarred) {
                Starred = other.Starred;
              }
              if (other.HasCustomRingtone) {
                CustomRingtone = other.CustomRingtone;
              }
              if (other.HasSendToVoicemail) {
                SendToVoicemail = other.SendToVoicemail;
              }
              if (other.HasDirty) {
                Dirty = other.Dirty;
              }
              // Name goes through MergeName rather than the plain setter used for the scalar
              // fields above.
              if (other.HasName) {
                MergeName(other.Name);
              }
              // Lists are never replaced. With 1 address here and 2 in other, the builder ends
              // with 3, and merging the same Contact twice doubles its entries. The Count check
              // skips empty lists.
              if (other.address_.Count != 0) {
                base.AddRange(other.address_, result.address_);
              }
              if (other.email_.Count != 0) {
                base.AddRange(other.email_, result.email_);
              }
              if (other.event_.Count != 0) {
                base.AddRange(other.event_, result.event_);
              }
              if (other.group_.Count != 0) {
                base.AddRange(other.group_, result.group_);
              }
              if (other.iM_.Count != 0) {
                base.AddRange(other.iM_, result.iM_);
              }
              if (other.nickname_.Count != 0) {
                base.AddRange(other.nickname_, result.nickname_);
              }
              if (other.note_.Count != 0) {
                base.AddRange(other.note_, result.note_);
              }
              if (other.organization_.Count != 0) {
                base.AddRange(other.organization_, result.organization_);
              }
              if (other.phone_.Count != 0) {
                base.AddRange(other.phone_, result.phone_);
              }
              if (other.photo_.Count != 0) {
                base.AddRange(other.photo_, result.photo_);
              }
              if (other.relation_.Count != 0) {
                base.AddRange(other.relation_, result.relation_);
              }
              if (other.website_.Count != 0) {
                base.AddRange(other.website_, result.website_);
              }
              // Returns the same builder so merges can be chained.
              return this;
            }

            /// <summary>
            /// Passes ExtensionRegistry.Empty, so no extensions are registered for this parse.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder MergeFrom(pb::CodedInputStream input) {
              return MergeFrom(input, pb::ExtensionRegistry.Empty);
            }
            
            /// <summary>
            /// Reads tags until the stream ends or an end-group tag appears, merging each field
            /// into the current message. As in MergeFrom(Contact), scalars are overwritten and
            /// lists are appended.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              while (true) {
                // Each tag is the field number shifted left three bits, ORed with the wire type.
                // For example, 8 is field 1 as a varint (1<<3|0), and 18 is field 2
                // length-delimited (2<<3|2).
                uint tag = input.ReadTag();
                switch (tag) {
                  // ReadTag yields 0 at the end of the input, which ends the parse normally.
                  case 0: {
                    return this;
                  }
                  default: {
                    // An end-group tag ends this message when it is nested as a group, so control
                    // returns to the caller instead of treating it as a field.
                    if (pb::WireFormat.IsEndGroupTag(tag)) {
                      return this;
                    }
                    // Tags not matched below go to ParseUnknownField. This includes known field
                    // numbers with another wire type: field 1 arriving as tag 9 (1<<3|1) does not
                    // match case 8.
                    ParseUnknownField(input, extensionRegistry, tag);
                    continue;
                  }
                  // Field 1, varint. If the field appears more than once, the last value read wins
                  // because the setter overwrites.
                  case 8: {
                    Id = input.ReadInt64();
                    break;
                  }
                  // Tags 18, 26, 34 and 66 are fields 2, 3, 4 and 8 with wire type 2, each read as
                  // a string.
                  case 18: {
                    AccountName = input.ReadString();
                    break;
                  }
                  case 26: {
                    AccountType = input.ReadString();
                    break;
                  }
                  case 34: {
                    SourceId = input.ReadString();
                    break;
                  }
                  // Tag 40 is field 5 (5<<3|0), read as a varint int32. Tags 48, 56, 72 and 80
                  // follow the same pattern for fields 6, 7, 9 and 10, with 48 read as int64.
                  case 40: {
                    TimesContacted = input.ReadInt32();
                    break;
                  }
                  case 48: {
                    LastTimeContacted = input.ReadInt64();
                    break;
                  }
                  case 56: {
                    Starred = input.ReadInt32();
                    break;
                  }
                  case 66: {
                    CustomRingtone = input.ReadString();
                    break;
                  }
                  case 72: {
                    SendToVoicemail = input.ReadInt32();
                    break;
                  }
                  case 80: {
                    Dirty = input.ReadInt32();
                    break;
                  }
                  // Tag 90 is field 11 with wire type 2 (11<<3|2). A repeated occurrence is merged
                  // into any Name already present rather than replacing it.
                  case 90: {
                    global::com.norvitec.pmp.models.ContactName.Builder subBuilder = global::com.norvitec.pmp.models.ContactName.CreateBuilder();
                    if (HasName) {
                      subBuilder.MergeFrom(Name);
                    }
                    // Reads the length-prefixed bytes of the sub-message into the sub-builder, on
                    // top of any merged existing Name.
                    input.ReadMessage(subBuilder, extensionRegistry);
                    // BuildPartial finishes the sub-message without a completeness check, and the
                    // whole Name is then stored through the setter.
                    Name = subBuilder.BuildPartial();
                    break;
                  }
                  // Tag 98 is field 12. Each occurrence builds one new ContactAddress from scratch
                  // and appends it, so n occurrences yield n addresses.
                  case 98: {
                    global::com.norvitec.pmp.models.ContactAddress.Builder subBuilder = global::com.norvitec.pmp.models.ContactAddress.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    // Appends through AddAddress, so addresses already in the builder stay ahead
                    // of parsed ones.
                    AddAddress(subBuilder.BuildPartial());
                    break;
                  }
                  case 106: {
                    global::com.norvitec.pmp.models.ContactEmail.Builder subBuilder = global::com.norvitec.pmp.models.ContactEmail.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddEmail(subBuilder.BuildPartial());
                    break;
                  }
                  case 114: {
                    global::com.norvitec.pmp.models.ContactEvent.Builder subBuilder = global::com.norvitec.pmp.models.ContactEvent.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddEvent(subBuilder.BuildPartial());
                    break;
                  }
                  case 122: {
                    global::com.norvitec.pmp.models.ContactGroupMembership.Builder subBuilder = global::com.norvitec.pmp.models.ContactGroupMembership.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddGroup(subBuilder.BuildPartial());
                    break;
                  }
                  // Tag 130 is field 16 (16<<3|2). From here on the tag value exceeds 127, so it
                  // takes two bytes on the wire as a varint.
                  case 130: {
                    global::com.norvitec.pmp.models.ContactIM.Builder subBuilder = global::com.norvitec.pmp.models.ContactIM.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddIM(subBuilder.BuildPartial());
                    break;
                  }
                  case 138: {
                    global::com.norvitec.pmp.models.ContactNickname.Builder subBuilder = global::com.norvitec.pmp.models.ContactNickname.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddNickname(subBuilder.BuildPartial());
                    break;
                  }
                  case 146: {
                    global::com.norvitec.pmp.models.ContactNote.Builder subBuilder = global::com.norvitec.pmp.models.ContactNote.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddNote(subBuilder.BuildPartial());
                    break;
                  }
                  case 154: {
                    global::com.norvitec.pmp.models.ContactOrganization.Builder subBuilder = global::com.norvitec.pmp.models.ContactOrganization.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddOrganization(subBuilder.BuildPartial());
                    break;
                  }
                  case 162: {
                    global::com.norvitec.pmp.models.ContactPhone.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhone.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddPhone(subBuilder.BuildPartial());
                    break;
                  }
                  case 170: {
                    global::com.norvitec.pmp.models.ContactPhoto.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhoto.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddPhoto(subBuilder.BuildPartial());
                    break;
                  }
                  case 178: {
                    global::com.norvitec.pmp.models.ContactRelation.Builder subBuilder = global::com.norvitec.pmp.models.ContactRelation.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddRelation(subBuilder.BuildPartial());
                    break;
                  }
                  // Tag 186 is field 23, the highest field handled here; higher field numbers fall
                  // to the default branch.
                  case 186: {
                    global::com.norvitec.pmp.models.ContactWebsite.Builder subBuilder = global::com.norvitec.pmp.models.ContactWebsite.CreateBuilder();
                    input.ReadMessage(subBuilder, extensionRegistry);
                    AddWebsite(subBuilder.BuildPartial());
                    break;
                  }
                }
              }
            }
            
            /// <summary>
            /// Reads the presence flag from the message rather than testing the Id value, so an Id
            /// of 0 can still be present.
            /// </summary>
            public bool HasId {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
              get { return result.HasId; }
            }
            /// <summary>
            /// The setter routes through SetId, so assigning the property and calling SetId both
            /// mark the field as present.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public long Id {
              get { return result.Id; }
              set { SetId(value); }
            }
            /// <summary>
            /// Returns the builder so setters can be chained.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public Builder SetId(long value) {
              // This flag is what makes HasId and MergeFrom treat the field as present, even when
              // the value is 0.
              result.hasId = true;
              result.id_ = value;
              return this;
            }
          }
          #endregion
        }
      }
    }
  }
}
