/*
 * Prints, builds and parses the lite protocol buffer message Contact.Diff. The message has
 * optional scalar fields such as id, account_name and starred, plus added, updated and deleted
 * lists for each kind of contact detail, for example address, email, phone and website. The
 * Builder owns one mutable Diff in result, fills it, and hands it out once from BuildPartial.
 * After that, result is null and the builder cannot be used until Clear replaces it. Every static
 * ParseFrom and ParseDelimitedFrom overload creates a fresh Builder, merges the input into it and
 * finishes with BuildParsed.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  #region Messages

  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {

  #region Nested message: Diff
  public static partial class Types {
    public sealed partial class Diff : pb::GeneratedMessageLite<Diff, Diff.Builder> {

      /// <summary>
      /// Writes a text dump of the message, one field per call, in the order written here. Scalar
      /// fields are passed with their has flag, so a field that was never set is told apart from
      /// one set to its default value.
      /// </summary>
      override public void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("id", hasId, id_, writer);
        PrintField("account_name", hasAccountName, accountName_, writer);
        PrintField("account_type", hasAccountType, accountType_, writer);
        PrintField("source_id", hasSourceId, sourceId_, writer);
        PrintField("times_contacted", hasTimesContacted, timesContacted_, writer);
        PrintField("last_time_contacted", hasLastTimeContacted, lastTimeContacted_, writer);
        PrintField("starred", hasStarred, starred_, writer);
        PrintField("custom_ringtone", hasCustomRingtone, customRingtone_, writer);
        PrintField("send_to_voicemail", hasSendToVoicemail, sendToVoicemail_, writer);
        PrintField("dirty", hasDirty, dirty_, writer);
        PrintField("name", hasName, name_, writer);
        // List fields have no presence flag, so only the list is passed for these 36 calls, three
        // for each of 12 detail kinds.
        PrintField("address_added", addressAdded_, writer);
        PrintField("address_updated", addressUpdated_, writer);
        PrintField("address_deleted", addressDeleted_, writer);
        PrintField("email_added", emailAdded_, writer);
        PrintField("email_updated", emailUpdated_, writer);
        PrintField("email_deleted", emailDeleted_, writer);
        PrintField("event_added", eventAdded_, writer);
        PrintField("event_updated", eventUpdated_, writer);
        PrintField("event_deleted", eventDeleted_, writer);
        PrintField("group_added", groupAdded_, writer);
        PrintField("group_updated", groupUpdated_, writer);
        PrintField("group_deleted", groupDeleted_, writer);
        PrintField("IM_added", iMAdded_, writer);
        PrintField("IM_updated", iMUpdated_, writer);
        PrintField("IM_deleted", iMDeleted_, writer);
        PrintField("nickname_added", nicknameAdded_, writer);
        PrintField("nickname_updated", nicknameUpdated_, writer);
        PrintField("nickname_deleted", nicknameDeleted_, writer);
        PrintField("note_added", noteAdded_, writer);
        PrintField("note_updated", noteUpdated_, writer);
        PrintField("note_deleted", noteDeleted_, writer);
        PrintField("organization_added", organizationAdded_, writer);
        PrintField("organization_updated", organizationUpdated_, writer);
        PrintField("organization_deleted", organizationDeleted_, writer);
        PrintField("phone_added", phoneAdded_, writer);
        PrintField("phone_updated", phoneUpdated_, writer);
        PrintField("phone_deleted", phoneDeleted_, writer);
        PrintField("photo_added", photoAdded_, writer);
        PrintField("photo_updated", photoUpdated_, writer);
        PrintField("photo_deleted", photoDeleted_, writer);
        PrintField("relation_added", relationAdded_, writer);
        PrintField("relation_updated", relationUpdated_, writer);
        PrintField("relation_deleted", relationDeleted_, writer);
        PrintField("website_added", websiteAdded_, writer);
        PrintField("website_updated", websiteUpdated_, writer);
        PrintField("website_deleted", websiteDeleted_, writer);
      }

      public sealed partial class Builder : pb::GeneratedBuilderLite<Diff, Builder> {
        /// <summary>
        /// Holds the message under construction. It is null after BuildPartial, and BuildPartial
        /// uses that null to reject a second build.
        /// </summary>
        private Diff result;

        protected override Builder ThisBuilder {
          get { return this; }
        }

        public Builder() {
          result = new Diff();
        }

        protected override Diff MessageBeingBuilt {
          get { return result; }
        }

        /// <summary>
        /// Replaces result with an empty Diff. This also makes a builder usable again after
        /// BuildPartial has set result to null.
        /// </summary>
        public override Builder Clear() {
          result = new Diff();
          return this;
        }

        /// <summary>
        /// Copies the builder by merging the current result into a new Builder, so both start with
        /// the same field values.
        /// </summary>
        public override Builder Clone() {
          return new Builder().MergeFrom(result);
        }

        public override Diff DefaultInstanceForType {
          get { return global::com.norvitec.pmp.models.Contact.Types.Diff.DefaultInstance; }
        }

        /// <summary>
        /// Finishes the message. It freezes the lists, then detaches result from the builder and
        /// returns it.
        /// </summary>
        public override Diff BuildPartial() {
          // A null result means a message was already handed out. Building again would return that
          // same object, so the call throws instead.
          if (result == null) {
            throw new global::System.InvalidOperationException("build() has already been called on this Builder");
          }
          // Each of the 36 lists is made read-only before the message leaves the builder, so the
          // returned Diff cannot be changed through its lists. A list added to the message must
          // also get a call here.
          result.addressAdded_.MakeReadOnly();
          result.addressUpdated_.MakeReadOnly();
          result.addressDeleted_.MakeReadOnly();
          result.emailAdded_.MakeReadOnly();
          result.emailUpdated_.MakeReadOnly();
          result.emailDeleted_.MakeReadOnly();
          result.eventAdded_.MakeReadOnly();
          result.eventUpdated_.MakeReadOnly();
          result.eventDeleted_.MakeReadOnly();
          result.groupAdded_.MakeReadOnly();
          result.groupUpdated_.MakeReadOnly();
          result.groupDeleted_.MakeReadOnly();
          result.iMAdded_.MakeReadOnly();
          result.iMUpdated_.MakeReadOnly();
          result.iMDeleted_.MakeReadOnly();
          result.nicknameAdded_.MakeReadOnly();
          result.nicknameUpdated_.MakeReadOnly();
          result.nicknameDeleted_.MakeReadOnly();
          result.noteAdded_.MakeReadOnly();
          result.noteUpdated_.MakeReadOnly();
          result.noteDeleted_.MakeReadOnly();
          result.organizationAdded_.MakeReadOnly();
          result.organizationUpdated_.MakeReadOnly();
          result.organizationDeleted_.MakeReadOnly();
          result.phoneAdded_.MakeReadOnly();
          result.phoneUpdated_.MakeReadOnly();
          result.phoneDeleted_.MakeReadOnly();
          result.photoAdded_.MakeReadOnly();
          result.photoUpdated_.MakeReadOnly();
          result.photoDeleted_.MakeReadOnly();
          result.relationAdded_.MakeReadOnly();
          result.relationUpdated_.MakeReadOnly();
          result.relationDeleted_.MakeReadOnly();
          result.websiteAdded_.MakeReadOnly();
          result.websiteUpdated_.MakeReadOnly();
          result.websiteDeleted_.MakeReadOnly();
          // The message is handed off and the field cleared. Setting result to null keeps later
          // builder calls from changing a message that callers already hold.
          Diff returnMe = result;
          result = null;
          return returnMe;
        }

        /// <summary>
        /// Uses the typed MergeFrom overload when other is a Diff. Any other message type goes to
        /// the base class, and the method returns this so calls can be chained.
        /// </summary>
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is Diff) {
            return MergeFrom((Diff) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
      }

      /// <summary>
      /// The ReferenceEquals result is discarded. Reading Proto.Contact.Descriptor makes the
      /// runtime run that type's static initialization before Diff is first used.
      /// </summary>
      static Diff() {
        object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
      }
      
      /// <summary>
      /// Each ParseFrom overload follows the same path: a new Builder, MergeFrom on the input, then
      /// BuildParsed. The extensionRegistry versions pass the registry into the merge so that
      /// extension fields can be recognized.
      /// </summary>
      public static Diff ParseFrom(pb::ByteString data) {
        return((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static Diff ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static Diff ParseFrom(byte[] data) {
        return((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static Diff ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static Diff ParseFrom(global::System.IO.Stream input) {
        return((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Diff ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Reads a length-prefixed message, so several Diff messages written one after another to the
      /// same stream can be read back in turn.
      /// </summary>
      public static Diff ParseDelimitedFrom(global::System.IO.Stream input) {
        return((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
      }
      public static Diff ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
      }
      public static Diff ParseFrom(pb::CodedInputStream input) {
        return((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Diff ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      public static Builder CreateBuilder() { return new Builder(); }
      /// <summary>
      /// Starts a builder that already holds this message's values, by merging this message into an
      /// empty builder through CreateBuilder(prototype).
      /// </summary>
      override public Builder ToBuilder() { return CreateBuilder(this); }
      /// <summary>
      /// Returns an empty builder, unlike ToBuilder, which starts with this message's values.
      /// </summary>
      override public Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(Diff prototype) {
        return new Builder().MergeFrom(prototype);
      }
    }

  }
  #endregion

  }

  #endregion

}
