/*
 * Freezes the repeated-field lists of a Contact or a Diff so that one instance can serve as that
 * type's shared empty default. Each class's static defaultInstance field builds a new instance and
 * passes it through MakeReadOnly. MakeReadOnly returns that same object.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace com.norvitec.pmp.models {
  public sealed partial class Contact : pb::GeneratedMessageLite<Contact, Contact.Builder> {
    /// <summary>
    /// Freezes every repeated field, so the shared default instance cannot be changed through its
    /// lists.
    /// </summary>
    private Contact MakeReadOnly() {
      // Each repeated field needs its own line here, because the list getters hand out these lists
      // directly and a list left out would stay writable on the shared default. name_ is not
      // touched, since it already points at the shared ContactName default.
      address_.MakeReadOnly();
      email_.MakeReadOnly();
      event_.MakeReadOnly();
      group_.MakeReadOnly();
      iM_.MakeReadOnly();
      nickname_.MakeReadOnly();
      note_.MakeReadOnly();
      organization_.MakeReadOnly();
      phone_.MakeReadOnly();
      photo_.MakeReadOnly();
      relation_.MakeReadOnly();
      website_.MakeReadOnly();
      // Returning this rather than void lets the static initialiser create, freeze and store the
      // default in a single expression.
      return this;
    }

    public static partial class Types {
      public sealed partial class Diff : pb::GeneratedMessageLite<Contact.Types.Diff, Contact.Types.Diff.Builder> {
        /// <summary>
        /// Freezes the added, updated and deleted lists of every detail kind.
        /// </summary>
        private Diff MakeReadOnly() {
          // The deleted-id getters already wrap their lists read-only, but the added and updated
          // getters return theirs unwrapped, so all three kinds of list must be frozen here.
          addressAdded_.MakeReadOnly();
          addressUpdated_.MakeReadOnly();
          addressDeleted_.MakeReadOnly();
          emailAdded_.MakeReadOnly();
          emailUpdated_.MakeReadOnly();
          emailDeleted_.MakeReadOnly();
          eventAdded_.MakeReadOnly();
          eventUpdated_.MakeReadOnly();
          eventDeleted_.MakeReadOnly();
          groupAdded_.MakeReadOnly();
          groupUpdated_.MakeReadOnly();
          groupDeleted_.MakeReadOnly();
          iMAdded_.MakeReadOnly();
          iMUpdated_.MakeReadOnly();
          iMDeleted_.MakeReadOnly();
          nicknameAdded_.MakeReadOnly();
          nicknameUpdated_.MakeReadOnly();
          nicknameDeleted_.MakeReadOnly();
          noteAdded_.MakeReadOnly();
          noteUpdated_.MakeReadOnly();
          noteDeleted_.MakeReadOnly();
          organizationAdded_.MakeReadOnly();
          organizationUpdated_.MakeReadOnly();
          organizationDeleted_.MakeReadOnly();
          phoneAdded_.MakeReadOnly();
          phoneUpdated_.MakeReadOnly();
          phoneDeleted_.MakeReadOnly();
          photoAdded_.MakeReadOnly();
          photoUpdated_.MakeReadOnly();
          photoDeleted_.MakeReadOnly();
          relationAdded_.MakeReadOnly();
          relationUpdated_.MakeReadOnly();
          relationDeleted_.MakeReadOnly();
          websiteAdded_.MakeReadOnly();
          websiteUpdated_.MakeReadOnly();
          websiteDeleted_.MakeReadOnly();
          return this;
        }
      }
    }
  }
}

#endregion Designer generated code
