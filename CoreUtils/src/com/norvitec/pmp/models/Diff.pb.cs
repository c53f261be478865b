/*
 * Builds and fills the nested Diff message of Contact, which records changes to one contact.
 * Singular fields (id, account name and type, source id, counters, flags, name) each have a
 * has-flag on the builder's result object, so a field explicitly set to 0 or "" stays distinct
 * from one never set. Each kind of contact item comes as a triple of repeated fields: the added
 * and updated lists hold full sub-messages, and the deleted list holds int64 ids. Two merge paths
 * fill the same result object. MergeFrom(Diff) copies from another message, and
 * MergeFrom(CodedInputStream) parses the wire format tag by tag. Both send singular values through
 * the setters below and list items through AddRange or the Add methods.
 */
using System.Collections.Generic;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.DescriptorProtos;
using Google.ProtocolBuffers.FieldAccess;
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models
{
    #region Messages
    public sealed partial class Contact: GeneratedMessageLite<Contact, Contact.Builder>
    {
        #region Nested types
        public static partial class Types {
            public sealed partial class Diff : GeneratedMessageLite<Diff, Diff.Builder>
            {
                public sealed partial class Builder : GeneratedBuilderLite<Diff, Builder>
                {
                    /// <summary>
                    /// Folds another Diff into this builder using protocol buffer merge rules. A
                    /// singular field is copied only when other has it set, and the Name
                    /// sub-message is merged rather than replaced. Every repeated list is appended
                    /// to, never replaced or deduplicated. Example: if this builder has AccountName
                    /// "a" and one emailAdded entry, merging a message that has only AccountName
                    /// "b" and two emailAdded entries leaves AccountName "b" and three entries.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public override Builder MergeFrom(Diff other) {
                      // This is a reference comparison with the shared default instance. That
                      // instance has no field set and only empty lists, so merging it would change
                      // nothing, and the early return skips all the checks below.
                      if (other == global::com.norvitec.pmp.models.Contact.Types.Diff.DefaultInstance) return this;
                      // Assignments go through the property setters, which raise the matching
                      // has-flag. An explicitly set 0 or empty string in other therefore still
                      // overwrites this builder's value, while a field unset in other leaves this
                      // builder's value alone.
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
                      // Name is a sub-message, so MergeName combines it with any Name this builder
                      // already holds instead of overwriting the whole object.
                      if (other.HasName) {
                        MergeName(other.Name);
                      }
                      // The Count guard skips AddRange for empty lists. AddRange appends other's
                      // items after the ones already in result's list and keeps their order, so
                      // merging the same message twice doubles every list.
                      if (other.addressAdded_.Count != 0) {
                        base.AddRange(other.addressAdded_, result.addressAdded_);
                      }
                      if (other.addressUpdated_.Count != 0) {
                        base.AddRange(other.addressUpdated_, result.addressUpdated_);
                      }
                      // Deleted lists hold int64 ids rather than sub-messages, but they are
                      // appended the same way, duplicates included.
                      if (other.addressDeleted_.Count != 0) {
                        base.AddRange(other.addressDeleted_, result.addressDeleted_);
                      }
                      if (other.emailAdded_.Count != 0) {
                        base.AddRange(other.emailAdded_, result.emailAdded_);
                      }
                      if (other.emailUpdated_.Count != 0) {
                        base.AddRange(other.emailUpdated_, result.emailUpdated_);
                      }
                      if (other.emailDeleted_.Count != 0) {
                        base.AddRange(other.emailDeleted_, result.emailDeleted_);
                      }
                      if (other.eventAdded_.Count != 0) {
                        base.AddRange(other.eventAdded_, result.eventAdded_);
                      }
                      if (other.eventUpdated_.Count != 0) {
                        base.AddRange(other.eventUpdated_, result.eventUpdated_);
                      }
                      if (other.eventDeleted_.Count != 0) {
                        base.AddRange(other.eventDeleted_, result.eventDeleted_);
                      }
                      if (other.groupAdded_.Count != 0) {
                        base.AddRange(other.groupAdded_, result.groupAdded_);
                      }
                      if (other.groupUpdated_.Count != 0) {
                        base.AddRange(other.groupUpdated_, result.groupUpdated_);
                      }
                      if (other.groupDeleted_.Count != 0) {
                        base.AddRange(other.groupDeleted_, result.groupDeleted_);
                      }
                      if (other.iMAdded_.Count != 0) {
                        base.AddRange(other.iMAdded_, result.iMAdded_);
                      }
                      if (other.iMUpdated_.Count != 0) {
                        base.AddRange(other.iMUpdated_, result.iMUpdated_);
                      }
                      if (other.iMDeleted_.Count != 0) {
                        base.AddRange(other.iMDeleted_, result.iMDeleted_);
                      }
                      if (other.nicknameAdded_.Count != 0) {
                        base.AddRange(other.nicknameAdded_, result.nicknameAdded_);
                      }
                      if (other.nicknameUpdated_.Count != 0) {
                        base.AddRange(other.nicknameUpdated_, result.nicknameUpdated_);
                      }
                      if (other.nicknameDeleted_.Count != 0) {
                        base.AddRange(other.nicknameDeleted_, result.nicknameDeleted_);
                      }
                      if (other.noteAdded_.Count != 0) {
                        base.AddRange(other.noteAdded_, result.noteAdded_);
                      }
                      if (other.noteUpdated_.Count != 0) {
                        base.AddRange(other.noteUpdated_, result.noteUpdated_);
                      }
                      if (other.noteDeleted_.Count != 0) {
                        base.AddRange(other.noteDeleted_, result.noteDeleted_);
                      }
                      if (other.organizationAdded_.Count != 0) {
                        base.AddRange(other.organizationAdded_, result.organizationAdded_);
                      }
                      if (other.organizationUpdated_.Count != 0) {
                        base.AddRange(other.organizationUpdated_, result.organizationUpdated_);
                      }
                      if (other.organizationDeleted_.Count != 0) {
                        base.AddRange(other.organizationDeleted_, result.organizationDeleted_);
                      }
                      if (other.phoneAdded_.Count != 0) {
                        base.AddRange(other.phoneAdded_, result.phoneAdded_);
                      }
                      if (other.phoneUpdated_.Count != 0) {
                        base.AddRange(other.phoneUpdated_, result.phoneUpdated_);
                      }
                      if (other.phoneDeleted_.Count != 0) {
                        base.AddRange(other.phoneDeleted_, result.phoneDeleted_);
                      }
                      if (other.photoAdded_.Count != 0) {
                        base.AddRange(other.photoAdded_, result.photoAdded_);
                      }
                      if (other.photoUpdated_.Count != 0) {
                        base.AddRange(other.photoUpdated_, result.photoUpdated_);
                      }
                      if (other.photoDeleted_.Count != 0) {
                        base.AddRange(other.photoDeleted_, result.photoDeleted_);
                      }
                      if (other.relationAdded_.Count != 0) {
                        base.AddRange(other.relationAdded_, result.relationAdded_);
                      }
                      if (other.relationUpdated_.Count != 0) {
                        base.AddRange(other.relationUpdated_, result.relationUpdated_);
                      }
                      if (other.relationDeleted_.Count != 0) {
                        base.AddRange(other.relationDeleted_, result.relationDeleted_);
                      }
                      if (other.websiteAdded_.Count != 0) {
                        base.AddRange(other.websiteAdded_, result.websiteAdded_);
                      }
                      if (other.websiteUpdated_.Count != 0) {
                        base.AddRange(other.websiteUpdated_, result.websiteUpdated_);
                      }
                      if (other.websiteDeleted_.Count != 0) {
                        base.AddRange(other.websiteDeleted_, result.websiteDeleted_);
                      }
                      // Returns this so that merges and setters can be chained.
                      return this;
                    }

                    /// <summary>
                    /// Overload that parses without extensions by passing ExtensionRegistry.Empty
                    /// to the two-argument overload.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public override Builder MergeFrom(pb::CodedInputStream input) {
                      return MergeFrom(input, pb::ExtensionRegistry.Empty);
                    }
                    /// <summary>
                    /// Parses wire-format fields from input until the input ends or an end-group
                    /// tag appears, and applies each field to this builder. Each tag is (field
                    /// number &lt;&lt; 3) | wire type, so tag 8 is field 1 as a varint and tag 18
                    /// is field 2 length-delimited. Fields may arrive in any order and may repeat:
                    /// a later singular value overwrites an earlier one, Name merges, and each list
                    /// gains one entry per occurrence.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                      // The only exits are the returns for tag 0 and for an end-group tag; every
                      // handled field ends with continue so the next tag is read.
                      while (true) {
                        // ReadTag yields the decoded tag value, or 0 once the input is exhausted.
                        uint tag = input.ReadTag();
                        switch (tag) {
                          // No valid field tag is 0, so 0 here means the end of the input and the
                          // builder is returned as parsed so far.
                          case 0: {
                            return this;
                          }
                          default: {
                            // Wire type 4 marks the end of a group; returning here hands control
                            // back to the caller that opened the group.
                            if (pb::WireFormat.IsEndGroupTag(tag)) {
                              return this;
                            }
                            // Any tag not listed goes to ParseUnknownField, including a known
                            // field number sent with a different wire type, so parsing carries on
                            // with the next tag.
                            ParseUnknownField(input, extensionRegistry, tag);
                            continue;
                          }
                          // Tags 8 to 80 are the singular fields 1 to 10. Varint fields use wire
                          // type 0, as in 40 = 5 << 3, and strings use wire type 2, as in 66 = 8
                          // << 3 | 2.
                          case 8: {
                            // Assigning through the property raises the has-flag, so a 0 read from
                            // the wire still counts as present.
                            Id = input.ReadInt64();
                            continue;
                          }
                          // Tags 18, 26 and 34 are fields 2, 3 and 4 with wire type 2; ReadString
                          // reads a length prefix and then decodes that many bytes as UTF-8.
                          case 18: {
                            AccountName = input.ReadString();
                            continue;
                          }
                          case 26: {
                            AccountType = input.ReadString();
                            continue;
                          }
                          case 34: {
                            SourceId = input.ReadString();
                            continue;
                          }
                          // Field 5 is read as an int32 varint, while field 6 at tag 48 is read as
                          // an int64.
                          case 40: {
                            TimesContacted = input.ReadInt32();
                            continue;
                          }
                          case 48: {
                            LastTimeContacted = input.ReadInt64();
                            continue;
                          }
                          case 56: {
                            Starred = input.ReadInt32();
                            continue;
                          }
                          case 66: {
                            CustomRingtone = input.ReadString();
                            continue;
                          }
                          case 72: {
                            SendToVoicemail = input.ReadInt32();
                            continue;
                          }
                          case 80: {
                            Dirty = input.ReadInt32();
                            continue;
                          }
                          // Field 11, since 90 = 11 << 3 | 2. When Name is already present, its
                          // fields are first copied into a fresh builder, so a second occurrence
                          // of field 11 merges into the first instead of replacing it.
                          case 90: {
                            global::com.norvitec.pmp.models.ContactName.Builder subBuilder = global::com.norvitec.pmp.models.ContactName.CreateBuilder();
                            if (HasName) {
                              subBuilder.MergeFrom(Name);
                            }
                            // ReadMessage reads the length prefix and parses exactly that many
                            // bytes into subBuilder.
                            input.ReadMessage(subBuilder, extensionRegistry);
                            // BuildPartial builds without enforcing required fields, so an
                            // incomplete name is accepted here.
                            Name = subBuilder.BuildPartial();
                            continue;
                          }
                          // From field 12 on, each added or updated list follows one pattern: a
                          // brand-new builder per occurrence, parsed and then appended, so every
                          // occurrence becomes its own entry (98 = 12 << 3 | 2).
                          case 98: {
                            global::com.norvitec.pmp.models.ContactAddress.Builder subBuilder = global::com.norvitec.pmp.models.ContactAddress.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddAddressAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          // Tag 106 is field 13, the updated addresses. Entries parsed for the
                          // added and updated lists are never merged with each other or with
                          // existing entries.
                          case 106: {
                            global::com.norvitec.pmp.models.ContactAddress.Builder subBuilder = global::com.norvitec.pmp.models.ContactAddress.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddAddressUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          // Deleted ids arrive as plain varints with one tag per id (112 = 14 <<
                          // 3, wire type 0), and each is appended in stream order.
                          case 112: {
                            AddAddressDeleted(input.ReadInt64());
                            continue;
                          }
                          case 122: {
                            global::com.norvitec.pmp.models.ContactEmail.Builder subBuilder = global::com.norvitec.pmp.models.ContactEmail.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddEmailAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          // From field 16 on, tags exceed 127 and take two bytes on the wire.
                          // ReadTag returns the decoded number, so the cases still compare plain
                          // values (130 = 16 << 3 | 2).
                          case 130: {
                            global::com.norvitec.pmp.models.ContactEmail.Builder subBuilder = global::com.norvitec.pmp.models.ContactEmail.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddEmailUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          // Tag 136 = 17 << 3 carries one email id to delete per occurrence.
                          case 136: {
                            AddEmailDeleted(input.ReadInt64());
                            continue;
                          }
                          case 146: {
                            global::com.norvitec.pmp.models.ContactEvent.Builder subBuilder = global::com.norvitec.pmp.models.ContactEvent.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddEventAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 154: {
                            global::com.norvitec.pmp.models.ContactEvent.Builder subBuilder = global::com.norvitec.pmp.models.ContactEvent.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddEventUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 160: {
                            AddEventDeleted(input.ReadInt64());
                            continue;
                          }
                          case 170: {
                            global::com.norvitec.pmp.models.ContactGroupMembership.Builder subBuilder = global::com.norvitec.pmp.models.ContactGroupMembership.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddGroupAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 178: {
                            global::com.norvitec.pmp.models.ContactGroupMembership.Builder subBuilder = global::com.norvitec.pmp.models.ContactGroupMembership.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddGroupUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 184: {
                            AddGroupDeleted(input.ReadInt64());
                            continue;
                          }
                          case 194: {
                            global::com.norvitec.pmp.models.ContactIM.Builder subBuilder = global::com.norvitec.pmp.models.ContactIM.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddIMAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 202: {
                            global::com.norvitec.pmp.models.ContactIM.Builder subBuilder = global::com.norvitec.pmp.models.ContactIM.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddIMUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 208: {
                            AddIMDeleted(input.ReadInt64());
                            continue;
                          }
                          case 218: {
                            global::com.norvitec.pmp.models.ContactNickname.Builder subBuilder = global::com.norvitec.pmp.models.ContactNickname.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddNicknameAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 226: {
                            global::com.norvitec.pmp.models.ContactNickname.Builder subBuilder = global::com.norvitec.pmp.models.ContactNickname.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddNicknameUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 232: {
                            AddNicknameDeleted(input.ReadInt64());
                            continue;
                          }
                          case 242: {
                            global::com.norvitec.pmp.models.ContactNote.Builder subBuilder = global::com.norvitec.pmp.models.ContactNote.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddNoteAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 250: {
                            global::com.norvitec.pmp.models.ContactNote.Builder subBuilder = global::com.norvitec.pmp.models.ContactNote.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddNoteUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 256: {
                            AddNoteDeleted(input.ReadInt64());
                            continue;
                          }
                          case 266: {
                            global::com.norvitec.pmp.models.ContactOrganization.Builder subBuilder = global::com.norvitec.pmp.models.ContactOrganization.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddOrganizationAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 274: {
                            global::com.norvitec.pmp.models.ContactOrganization.Builder subBuilder = global::com.norvitec.pmp.models.ContactOrganization.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddOrganizationUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 280: {
                            AddOrganizationDeleted(input.ReadInt64());
                            continue;
                          }
                          case 290: {
                            global::com.norvitec.pmp.models.ContactPhone.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhone.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddPhoneAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 298: {
                            global::com.norvitec.pmp.models.ContactPhone.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhone.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddPhoneUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 304: {
                            AddPhoneDeleted(input.ReadInt64());
                            continue;
                          }
                          case 314: {
                            global::com.norvitec.pmp.models.ContactPhoto.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhoto.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddPhotoAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 322: {
                            global::com.norvitec.pmp.models.ContactPhoto.Builder subBuilder = global::com.norvitec.pmp.models.ContactPhoto.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddPhotoUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 328: {
                            AddPhotoDeleted(input.ReadInt64());
                            continue;
                          }
                          case 338: {
                            global::com.norvitec.pmp.models.ContactRelation.Builder subBuilder = global::com.norvitec.pmp.models.ContactRelation.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddRelationAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 346: {
                            global::com.norvitec.pmp.models.ContactRelation.Builder subBuilder = global::com.norvitec.pmp.models.ContactRelation.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddRelationUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          case 352: {
                            AddRelationDeleted(input.ReadInt64());
                            continue;
                          }
                          case 362: {
                            global::com.norvitec.pmp.models.ContactWebsite.Builder subBuilder = global::com.norvitec.pmp.models.ContactWebsite.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddWebsiteAdded(subBuilder.BuildPartial());
                            continue;
                          }
                          case 370: {
                            global::com.norvitec.pmp.models.ContactWebsite.Builder subBuilder = global::com.norvitec.pmp.models.ContactWebsite.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            AddWebsiteUpdated(subBuilder.BuildPartial());
                            continue;
                          }
                          // The last field is 47, since 376 = 47 << 3; anything beyond it reaches
                          // the default branch.
                          case 376: {
                            AddWebsiteDeleted(input.ReadInt64());
                            continue;
                          }
                        }
                      }
                    }


                    /// <summary>
                    /// Setters write straight into the result message the builder holds and raise
                    /// its has-flag. MergeFrom(Diff) checks that flag, not the stored value, when
                    /// it decides whether to copy.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetId(long value) {
                      result.hasId = true;
                      result.id_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Clearing lowers the flag and stores 0L. A later MergeFrom will then take Id
                    /// from any message that has it set, and this builder no longer overrides
                    /// anything.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearId() {
                      result.hasId = false;
                      result.id_ = 0L;
                      return this;
                    }
                    #region Properties
                    /// <summary>
                    /// Properties read from result, so they reflect every Set, Clear and merge made
                    /// so far.
                    /// </summary>
                    public bool HasId {
                      get { return result.HasId; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public long Id {
                      get { return result.Id; }
                      // Assigning the property is the same as calling SetId, with the returned
                      // builder discarded.
                      set { SetId(value); }
                    }
                    public bool HasAccountName {
                      get { return result.HasAccountName; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public string AccountName {
                      get { return result.AccountName; }
                      set { SetAccountName(value); }
                    }
                    /// <summary>
                    /// String setters reject null with ThrowIfNull before touching result, so null
                    /// never becomes a present value; use ClearAccountName to unset the field.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetAccountName(string value) {
                      pb::ThrowHelper.ThrowIfNull(value, "value");
                      result.hasAccountName = true;
                      result.accountName_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Clearing lowers the flag and stores the empty string rather than null.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearAccountName() {
                      result.hasAccountName = false;
                      result.accountName_ = "";
                      return this;
                    }
                    public bool HasAccountType {
                      get { return result.HasAccountType; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public string AccountType {
                      get { return result.AccountType; }
                      set { SetAccountType(value); }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetAccountType(string value) {
                      pb::ThrowHelper.ThrowIfNull(value, "value");
                      result.hasAccountType = true;
                      result.accountType_ = value;
                      return this;
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearAccountType() {
                      result.hasAccountType = false;
                      result.accountType_ = "";
                      return this;
                    }
                    public bool HasSourceId {
                      get { return result.HasSourceId; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public string SourceId {
                      get { return result.SourceId; }
                      set { SetSourceId(value); }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetSourceId(string value) {
                      pb::ThrowHelper.ThrowIfNull(value, "value");
                      result.hasSourceId = true;
                      result.sourceId_ = value;
                      return this;
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearSourceId() {
                      result.hasSourceId = false;
                      result.sourceId_ = "";
                      return this;
                    }
                    public bool HasTimesContacted {
                      get { return result.HasTimesContacted; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public int TimesContacted {
                      get { return result.TimesContacted; }
                      set { SetTimesContacted(value); }
                    }
                    /// <summary>
                    /// Int32 setters accept any value, negatives included, and need no null check.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetTimesContacted(int value) {
                      result.hasTimesContacted = true;
                      result.timesContacted_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Example: after SetTimesContacted(0), HasTimesContacted is true; after
                    /// ClearTimesContacted it is false, though the stored value is 0 both times.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearTimesContacted() {
                      result.hasTimesContacted = false;
                      result.timesContacted_ = 0;
                      return this;
                    }
                    public bool HasLastTimeContacted {
                      get { return result.HasLastTimeContacted; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public long LastTimeContacted {
                      get { return result.LastTimeContacted; }
                      set { SetLastTimeContacted(value); }
                    }
                    /// <summary>
                    /// The int64 is stored exactly as given; no unit or range is enforced here.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetLastTimeContacted(long value) {
                      result.hasLastTimeContacted = true;
                      result.lastTimeContacted_ = value;
                      return this;
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder ClearLastTimeContacted() {
                      result.hasLastTimeContacted = false;
                      result.lastTimeContacted_ = 0L;
                      return this;
                    }
                    /// <summary>
                    /// Starred is an int32 here, not a bool, so any integer can be stored.
                    /// </summary>
                    public bool HasStarred {
                      get { return result.HasStarred; }
                    }
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public int Starred {
                      get { return result.Starred; }
                      set { SetStarred(value); }
                    }
                    /// <summary>
                    /// Follows the same pattern as the other setters: raise the flag, store the
                    /// value, and return the builder for chaining.
                    /// </summary>
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public Builder SetStarred(int value) {
                      result.hasStarred = true;
                      result.starred_ = value;
                      return this;
                    }
                    #endregion
                  }
                }
              }
        #endregion
    }
    #endregion

}
