/*
 * Turns lists read from the phone into count summaries for the usage log: an ebook total, an app
 * log built from two counts, and a contact total with, for each kind of contact detail, how many
 * contacts have zero, one or more entries of it. GenerateContactLog passes each contact's
 * collections to the shared Count helper.
 */
using System.Collections;
using System.Collections.Generic;
using DALMEVIA.PCSuit.UserLog.Data;
using EBook = DALMEVIA.PCSuit.DataStruct.EBook;

namespace DALMEVIA.PCSuit.UserLog
{
    /// <summary>
    /// Builds the data logs (how much the phone holds) from the lists the adapters read.
    /// </summary>
    public static class DataLogHelper
    {
        internal static EBookLog GenerateEBookLog(List<EBook> eBooks)
        {
            EBookLog log = new EBookLog();
            log.count = eBooks == null ? 0 : eBooks.Count;
            return log;
        }

        /// <summary>
        /// Counts the contacts, and for each kind of detail how many contacts have none, one or
        /// more of it.
        /// </summary>
        public static ContactLog GenerateContactLog(List<Contact> contacts)
        {
            ContactLog log = new ContactLog();
            if (contacts == null)
            {
                // A null list gives an empty log with default counts.
                return log;
            }
            log.count = contacts.Count;
            foreach (Contact contact in contacts)
            {
                // A null entry is still included in log.count but adds to no detail tally.
                if (contact == null)
                {
                    continue;
                }
                Count(log.company, contact.companies);
                Count(log.phone, contact.phones);
                Count(log.email, contact.emails);
                Count(log.address, contact.addresses);
                Count(log.im, contact.ims);
                Count(log.photo, contact.photos);
                Count(log.member, contact.groupsMember);
            }
            return log;
        }

        public static AppLog GenerateAppLog(int sysAppCount, int userAppCount)
        {
            return new AppLog(sysAppCount, userAppCount);
        }

        /// <summary>
        /// A null collection counts as empty. For example, a contact with three phones adds one to
        /// phone.more.
        /// </summary>
        private static void Count(ContactLog.ItemCount count, ICollection items)
        {
            int n = items == null ? 0 : items.Count;
            if (n == 0)
            {
                count.zero++;
            }
            else if (n == 1)
            {
                count.one++;
            }
            else
            {
                count.more++;
            }
        }
    }
}
