/*
 * Translates contact field kinds between lowercase text labels and integer codes for phone
 * numbers, email addresses, instant-messaging services, postal addresses and organizations. Each
 * category has a pair of Hashtables, one per direction, filled by the static constructor before
 * any member is first used. The two tables of a pair are independent, so a label added to one
 * direction must also be added to the other for round trips to work.
 */
using System.Collections;
namespace DALMEVIA.PCSuit.View.Contacts
{
    public static class MappingTable
    {
        /// <summary>
        /// String keys compare case-sensitively, so "Home" finds nothing, and the Hashtable indexer
        /// returns null for an unknown key rather than throwing.
        /// </summary>
        public static Hashtable Phone_NameToInt;
        public static Hashtable Phone_IntToName;
        public static Hashtable Email_IntToName;
        public static Hashtable Email_NameToInt;
        public static Hashtable IM_NameToInt;
        public static Hashtable IM_IntToName;
        public static Hashtable Postal_NameToInt;
        public static Hashtable Postal_IntToName;
        public static Hashtable Org_IntToName;
        public static Hashtable Org_NameToInt;
        /// <summary>
        /// Runs once, before the first access to any field. Hashtable.Add throws on a duplicate
        /// key, so repeating a label or code here makes the type initializer fail and every later
        /// access throw TypeInitializationException.
        /// </summary>
        static MappingTable()
        {
            Phone_NameToInt = new Hashtable();
            Phone_IntToName = new Hashtable();
            Email_IntToName = new Hashtable();
            Email_NameToInt = new Hashtable();
            IM_NameToInt = new Hashtable();
            IM_IntToName = new Hashtable();
            Postal_NameToInt = new Hashtable();
            Postal_IntToName = new Hashtable();
            Org_IntToName = new Hashtable();
            Org_NameToInt = new Hashtable();

            // Codes are scoped to their category: "work" is 3 here, 2 for email and postal, and 1
            // for organizations, so a code must be read with the table it came from.
            Phone_NameToInt.Add("home", 1); //CommonKindFlags.HOME
            Phone_NameToInt.Add("mobile", 2); //CommonKindFlags.CELL
            Phone_NameToInt.Add("work", 3);//CommonKindFlags.WORK
            Phone_NameToInt.Add("work fax", 4);//CommonKindFlags.WORK_FAX
            Phone_NameToInt.Add("home fax", 5);//CommonKindFlags.HOME_FAX
            Phone_NameToInt.Add("pager", 6);//CommonKindFlags.PAGER
            Phone_NameToInt.Add("other", 7); ;//CommonKindFlags.OTHER

            Phone_IntToName.Add(1, "home"); //CommonKindFlags.HOME
            Phone_IntToName.Add(2, "mobile"); //CommonKindFlags.CELL
            Phone_IntToName.Add(3, "work");//CommonKindFlags.WORK
            Phone_IntToName.Add(4, "work fax");//CommonKindFlags.WORK_FAX
            Phone_IntToName.Add(5, "home fax");//CommonKindFlags.HOME_FAX
            Phone_IntToName.Add(6, "pager");//CommonKindFlags.PAGER
            Phone_IntToName.Add(7, "other"); ;//CommonKindFlags.OTHER

            Email_NameToInt.Add("home", 1);//CommonKindFlags.HOME
            Email_NameToInt.Add("work", 2);//CommonKindFlags.WORK
            Email_NameToInt.Add("other", 3);//CommonKindFlags.OTHER

            Email_IntToName.Add(1, "home");//CommonKindFlags.HOME
            Email_IntToName.Add(2, "work");//CommonKindFlags.WORK
            Email_IntToName.Add(3, "other");//CommonKindFlags.OTHER

            // Unlike the other categories, IM codes start at 0, running from 0 for "aim" to 7 for
            // "jabber".
            IM_NameToInt.Add("aim", 0);
            IM_NameToInt.Add("msn", 1);
            IM_NameToInt.Add("yahoo", 2);
            IM_NameToInt.Add("skype", 3);
            IM_NameToInt.Add("qq", 4);
            IM_NameToInt.Add("google", 5);
            IM_NameToInt.Add("icq", 6);
            IM_NameToInt.Add("jabber", 7);

            IM_IntToName.Add(0, "aim");
            IM_IntToName.Add(1, "msn");
            IM_IntToName.Add(2, "yahoo");
            IM_IntToName.Add(3, "skype");
            IM_IntToName.Add(4, "qq");
            IM_IntToName.Add(5, "google");
            IM_IntToName.Add(6, "icq");
            IM_IntToName.Add(7, "jabber");

            Postal_NameToInt.Add("home", 1);//CommonKindFlags.HOME
            Postal_NameToInt.Add("work", 2);//CommonKindFlags.WORK
            Postal_NameToInt.Add("other", 3);//CommonKindFlags.OTHER

            Postal_IntToName.Add(1, "home");//CommonKindFlags.HOME
            Postal_IntToName.Add(2, "work");//CommonKindFlags.WORK
            Postal_IntToName.Add(3, "other");//CommonKindFlags.OTHER

            // Organizations have only two kinds, so "home" is absent from both directions.
            Org_NameToInt.Add("work", 1);//CommonKindFlags.WORK
            Org_NameToInt.Add("other", 2);//CommonKindFlags.OTHER

            Org_IntToName.Add(1, "work");//CommonKindFlags.WORK
            Org_IntToName.Add(2, "other");//CommonKindFlags.OTHER
        }

    }
}
