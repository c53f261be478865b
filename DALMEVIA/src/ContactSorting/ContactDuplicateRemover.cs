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
        /// Removes from d every contact whose value already equals one in the phone's list; the
        /// list is sorted by name along the way, so its order changes, and any error is logged with
        /// d left partly filtered.
        /// </summary>
        internal static void RemoveDuplicates(ref List<Contact> d)
        {
            try
            {
                if ((d != null) && (d.Count != 0))
                {
                    ContactsSortClass class2 = new ContactsSortClass();
                    class2.ContactsListSort(ref d, "Contact.Name", "asc");
                    List<Contact> list = ContactsInfoProvider.GetInstance().GetContactsList();
                    if ((list != null) && (list.Count != 0))
                    {
                        class2.ContactsListSort(ref list, "Contact.Name", "asc");
                        // Both lists are sorted by name, so the scan for each next contact resumes
                        // where the last one stopped, like a merge; for example, after matching
                        // "Bob" the search for "Carl" starts past all the names below "Bob".
                        int counterStartPosition = 0;
                        for (int i = 0; i < d.Count; i++)
                        {
                            Contact contact = d[i];
                            int j = counterStartPosition;
                            while (j < list.Count)
                            {
                                if ((contact.name != null) && !string.IsNullOrEmpty(contact.name.value))
                                {
                                    // Phone entries with no name are passed over for named
                                    // contacts, and the start moves past them for good.
                                    if ((list[j].name == null) || (list[j].name.value == null))
                                    {
                                        j++;
                                        counterStartPosition = j;
                                        continue;
                                    }
                                    while ((j < list.Count) && (list[j].name != null) && (list[j].name.value != null) && (list[j].name.value.CompareTo(contact.name.value) == -1))
                                    {
                                        j++;
                                        counterStartPosition = j;
                                    }
                                    // The phone list has moved past this name, so nothing further
                                    // can match.
                                    if ((j >= list.Count) || (list[j].name.value.CompareTo(contact.name.value) == 1))
                                    {
                                        break;
                                    }
                                }
                                else if (!Contact.Name.ValueEquals(contact.name, list[j].name, false))
                                {
                                    break;
                                }
                                if (Contact.ValueEquals(contact, list[j], false))
                                {
                                    d.Remove(contact);
                                    // Step back so that, after the removal, the next loop pass
                                    // looks at the element that moved into this slot.
                                    i--;
                                    break;
                                }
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
