/*
 * Filters an import list against the contacts already on the phone, using a merge-style scan over
 * both lists sorted by name. The scan position in the phone list only moves forward from one
 * import contact to the next, so each contact resumes where the previous one stopped. Only phone
 * entries with the same name are compared in full with Contact.ValueEquals.
 */
namespace ContactSorting
{
    using CoreUtils.Common;
    using DALMEVIA.PCSuit;
    using System;
    using System.Collections.Generic;
    using DALMEVIA.PCSuit;
    using DALMEVIA.PCSuit.View.Contacts;
    using LogEx = CoreUtils.Common.LogEx;

    internal class ContactDuplicateRemover
    {
        /// <summary>
        /// Removes from contacts every contact whose value already equals one in the phone's list; the
        /// list is sorted by name along the way, so its order changes, and any error is logged with
        /// contacts left partly filtered.
        /// </summary>
        internal static void RemoveDuplicates(ref List<Contact> contacts)
        {
            try
            {
                if ((contacts != null) && (contacts.Count != 0))
                {
                    ContactsSortClass sorter = new ContactsSortClass();
                    sorter.ContactsListSort(ref contacts, "Contact.Name", "asc");
                    List<Contact> phoneContacts = ContactsInfoProvider.GetInstance().GetContactsList();
                    if ((phoneContacts != null) && (phoneContacts.Count != 0))
                    {
                        sorter.ContactsListSort(ref phoneContacts, "Contact.Name", "asc");
                        // Index of the first phone entry that can still match; entries before it
                        // sort before the current name, so they cannot match contacts further on
                        // in the sorted list.
                        int counterStartPosition = 0;
                        for (int i = 0; i < contacts.Count; i++)
                        {
                            Contact contact = contacts[i];
                            int j = counterStartPosition;
                            while (j < phoneContacts.Count)
                            {
                                if ((contact.name != null) && !string.IsNullOrEmpty(contact.name.value))
                                {
                                    // For a named contact, phone entries without a name are
                                    // skipped, and the start position moves past them.
                                    if ((phoneContacts[j].name == null) || (phoneContacts[j].name.value == null))
                                    {
                                        j++;
                                        counterStartPosition = j;
                                        continue;
                                    }
                                    // Advances past phone names that sort before this contact's
                                    // name. The start moves with it, but not past entries with an
                                    // equal name, since the next import contact may share that
                                    // name.
                                    while ((j < phoneContacts.Count) && (phoneContacts[j].name != null) && (phoneContacts[j].name.value != null) && (phoneContacts[j].name.value.CompareTo(contact.name.value) == -1))
                                    {
                                        j++;
                                        counterStartPosition = j;
                                    }
                                    // The end of the phone list or a larger name means no phone
                                    // entry can equal this contact, so it is kept.
                                    if ((j >= phoneContacts.Count) || (phoneContacts[j].name.value.CompareTo(contact.name.value) == 1))
                                    {
                                        break;
                                    }
                                }
                                else if (!Contact.Name.ValueEquals(contact.name, phoneContacts[j].name, false))
                                {
                                    break;
                                }
                                if (Contact.ValueEquals(contact, phoneContacts[j], false))
                                {
                                    contacts.Remove(contact);
                                    // The list shifted left, so the index steps back to visit the
                                    // element that moved into this slot. Example: with import
                                    // [Ann, Bob] and phone [Ann, Cid], Ann is removed and i
                                    // returns to 0 for Bob; the scan resumes at Ann, moves on to
                                    // Cid, and Bob is kept.
                                    i--;
                                    break;
                                }
                                // Same name but different details, so the next phone entry is
                                // tried.
                                j++;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogEx.EXCEPT("[Import]", exception.Message + exception.StackTrace);
            }
        }
    }
}
