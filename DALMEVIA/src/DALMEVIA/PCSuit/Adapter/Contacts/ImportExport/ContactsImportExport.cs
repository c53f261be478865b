/*
 * Reads a user's contacts and groups from either a Google account, through the GData contacts API,
 * or the default Outlook contacts folder, and converts them into the program's own Contact and
 * Group objects. Both readers follow the same pattern: a static volatile cancel flag cleared on
 * entry, then a loop that reports progress through the callback and stops on cancel. Their out
 * lists start null and are created only when the first item is kept. Each source record is mapped
 * inside its own try block, so one bad record is logged or handled and the loop moves on, while a
 * failure outside that block ends the read with false. A cancel clears both lists and stops the
 * loop that notices it, yet the method still returns true, so callers must check the lists and not
 * only the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Microsoft.Office.Interop.Outlook;
using LogEx = CoreUtils.Common.LogEx;
using _Exception = System.Exception;
using CoreUtils.Consts;

namespace DALMEVIA.PCSuit.Adapter.Contacts.ImportExport
{
    /// <summary>
    /// Static helper with no instance state; the cancel flag below is shared by every call, so
    /// CancelGetContacts stops whichever Gmail read is running.
    /// </summary>
    class GmailTool
    {
        /// <summary>
        /// Volatile so that a set from CancelGetContacts on another thread is seen by the running
        /// loop without locking; it is written true only by CancelGetContacts and false only on
        /// entry to GetContacts.
        /// </summary>
        private static volatile bool mIsGetContactsCanceled = false;

        /// <summary>
        /// Logs in with the given credentials, reads all groups first and then all contacts, and
        /// returns true when both passes finish or are cancelled. It returns false when an
        /// exception escapes the per-contact mapping. Groups must be read first because the
        /// id-to-name table built there is what turns each contact's membership link into a group
        /// name.
        /// </summary>
        public static bool GetContacts(
            string userName,
            string password,
            ReadingGmailOutlookProgressCallBack progress,
            out List<Contact> contactsList, out List<Group> groupsList)
        {

            // Clearing here means a cancel requested before the call starts has no effect on this
            // run.
            mIsGetContactsCanceled = false;


            // Out parameters must be assigned before any return. Null also marks that nothing was
            // read, since each list is created on its first non-deleted entry, so an account with
            // no live groups or contacts leaves the matching list null.
            contactsList = null;
            groupsList = null;
            // Maps each non-deleted group's Id to its display name, including groups filtered out
            // of groupsList below, so memberships in those groups still resolve to a name; for a
            // repeated Id the first name is kept.
            Hashtable gourpNameIdTable = new Hashtable();
            try
            {

                // AutoPaging makes enumerating a feed's Entries fetch further result pages as
                // needed, so the loops below see every group and contact and not only the first
                // page. Bad credentials surface from these calls as InvalidCredentialsException,
                // caught at the bottom.
                Google.Contacts.ContactsRequest cr = new Google.Contacts.ContactsRequest(new RequestSettings(String.Empty, userName, password) { AutoPaging = true });
                Feed<Google.Contacts.Group> f = cr.GetGroups();
                foreach (Google.Contacts.Group g in f.Entries)
                {
                    // Cancelling during the group pass clears both outputs and leaves this loop;
                    // the contact pass below still starts and checks the flag again at its first
                    // progress report.
                    if (mIsGetContactsCanceled)
                    {
                        contactsList = null;
                        groupsList = null;
                        break;
                    }
                    // The callback is optional; every report is skipped when it is null.
                    if (progress != null)
                    {
                        // Progress is reported as 0 for each group; only the contact pass advances
                        // the percentage.
                        progress(true, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Reading, 0, mIsGetContactsCanceled);
                    }

                    if (!g.Deleted)
                    {
                        if (groupsList == null)
                        {
                            groupsList = new List<Group>();
                        }
                        if (!gourpNameIdTable.Contains(g.Id))
                        {
                            gourpNameIdTable.Add(g.Id, CoreUtils.Consts.AndroidMimeType.ChangeGroupShowName(g.SystemGroup, g.Title));
                        }
                        // A group is kept only if neither its system group name nor its title
                        // appears in AndroidDataTables.UnHandleGroupName.
                        if (!AndroidDataTables.UnHandleGroupName.Contains(g.SystemGroup) && !AndroidDataTables.UnHandleGroupName.Contains(g.Title))
                        {
                            Group group = new Group();
                            group.name = CoreUtils.Consts.AndroidMimeType.ChangeGroupShowName(g.SystemGroup, g.Title);
                            group.system_id = g.SystemGroup;
                            // Every Gmail group is tagged with the same fixed account name and
                            // account type.
                            group.account_name = "google";
                            group.account_type = "google";

                            groupsList.Add(group);
                        }
                    }
                }

                // Counts every entry seen, deleted ones included, so the percentage follows the
                // position in the feed.
                int read_count = 0;

                Feed<Google.Contacts.Contact> feed =  cr.GetContacts();
                foreach (Google.Contacts.Contact c in feed.Entries)
                {
                    if (progress != null)
                    {
                        // The count times 100 is an integer product, then divided as a float by
                        // the feed's total: the 3rd entry of 200 gives 300 / 200 = 1.5, and the
                        // last gives 100.
                        progress(true, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Reading, (++read_count * 100) / (float) feed.TotalResults, mIsGetContactsCanceled);

                        if (mIsGetContactsCanceled)
                        {
                            contactsList = null;
                            groupsList = null;
                            // One more report goes out with the flag set, after which both outputs
                            // are null and the loop ends; the method still returns true.
                            progress(true, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Reading, (++read_count * 100) / (float)feed.TotalResults, mIsGetContactsCanceled);
                            break;
                        }
                    }

                     if (!c.Deleted)
                    {
                        if (contactsList == null)
                        {
                            contactsList = new List<Contact>();
                        }

                        Contact contact = new Contact();
                        // The contact is added before its fields are filled, so if mapping throws
                        // part way, a partly filled contact stays in the list and only the error
                        // is logged.
                        contactsList.Add(contact);
                        try
                        {
                            contact.person = new Contact.Person();
                            contact.name = new Contact.Name();
                            contact.name.value = c.Title;
                            // Starred and contact count start as the string "0" for every imported
                            // contact.
                            contact.person.starred = "0";
                            contact.person.times_contacted = "0";

                            if (c.Content != null)
                            {
                                contact.note = new Contact.Note();
                                contact.note.value = c.Content;
                            }

                            if (c.Phonenumbers != null && c.Phonenumbers.Count > 0)
                            {
                                contact.phones = new List<Contact.Phone>();
                                foreach (Google.GData.Extensions.PhoneNumber p in c.Phonenumbers)
                                {
                                    // Flags are tested in a fixed order: Home, Work, Other, then a
                                    // custom Label, and only when none of these is set does the
                                    // Rel URI decide. A Rel matching none of the suffixes, or an
                                    // entry with nothing set, stays HOME, and the label is kept
                                    // only in the CUSTOM case.
                                    Contact.Phone.Type t = Contact.Phone.Type.HOME;
                                    string l = null;
                                    if (p.Home)
                                    {
                                        t = Contact.Phone.Type.HOME;
                                    }
                                    else if (p.Work)
                                    {
                                        t = Contact.Phone.Type.WORK;
                                    }
                                    else if (p.Other)
                                    {
                                        t = Contact.Phone.Type.OTHER;
                                    }
                                    else if (p.Label != null)
                                    {
                                        t = Contact.Phone.Type.CUSTOM;
                                        l = p.Label;
                                    }
                                    else if (p.Rel != null)
                                    {
                                        // mobile, fax_home, fax_work, pager
                                        if (p.Rel.EndsWith("mobile"))
                                        {
                                            t = Contact.Phone.Type.MOBILE;
                                        }
                                        else if (p.Rel.EndsWith("home_fax"))
                                        {
                                            t = Contact.Phone.Type.FAX_HOME;
                                        }
                                        else if (p.Rel.EndsWith("work_fax"))
                                        {
                                            t = Contact.Phone.Type.FAX_WORK;
                                        }
                                        else if (p.Rel.EndsWith("pager"))
                                        {
                                            t = Contact.Phone.Type.PAGER;
                                        }
                                    }
                                    Contact.Phone phone = new Contact.Phone();
                                    phone.number = p.Value;
                                    // The enum is stored as its int value, and the number text is
                                    // copied as given.
                                    phone.type = (int)t;
                                    phone.label = l;
                                    contact.phones.Add(phone);
                                }
                            }

                            if (c.Emails != null && c.Emails.Count > 0)
                            {
                                contact.emails = new List<Contact.Email>();
                                foreach (Google.GData.Extensions.EMail e in c.Emails)
                                {
                                    // Same precedence as phones but without a Rel fallback: an
                                    // email with no flag and no label is stored as HOME.
                                    Contact.Email.Type t = Contact.Email.Type.HOME;
                                    string l = null;
                                    if (e.Home)
                                    {
                                        t = Contact.Email.Type.HOME;
                                    }
                                    else if (e.Work)
                                    {
                                        t = Contact.Email.Type.WORK;
                                    }
                                    else if (e.Other)
                                    {
                                        t = Contact.Email.Type.OTHER;
                                    }
                                    else if (e.Label != null)
                                    {
                                        t = Contact.Email.Type.CUSTOM;
                                        l = e.Label;
                                    }
                                    Contact.Email email = new Contact.Email();
                                    email.address = e.Address;
                                    email.type = (int)t;
                                    email.label = l;
                                    contact.emails.Add(email);
                                }
                            }
                            
                            if (c.GroupMembership != null && c.GroupMembership.Count > 0)
                            {
                                contact.groupsMember = new List<Contact.GroupMember>();
                                foreach (Google.GData.Contacts.GroupMembership g in c.GroupMembership)
                                {
                                    string groupName = null;
                                    // Each membership's HRef is looked up among the group Ids
                                    // collected above; a link to a group missing from the group
                                    // feed or deleted there yields no name and is dropped rather
                                    // than stored as null.
                                    if (gourpNameIdTable != null && gourpNameIdTable.Contains(g.HRef))
                                    {
                                        groupName = (String)gourpNameIdTable[g.HRef];
                                    }
                                    if (groupName != null)
                                    {
                                        Contact.GroupMember gm = new Contact.GroupMember();
                                        gm.group_id = groupName;
                                        contact.groupsMember.Add(gm);
                                    }
                                }
                            }

                            if (c.IMs != null && c.IMs.Count > 0)
                            {
                                contact.ims = new List<Contact.InstanceMessage>();
                                foreach (Google.GData.Extensions.IMAddress im in c.IMs)
                                {
                                    // Protocol is matched by suffix against a fixed list; a null
                                    // protocol, or one matching none of the suffixes, keeps
                                    // GOOGLE_TALK.
                                    Contact.InstanceMessage.Aux_Type t = Contact.InstanceMessage.Aux_Type.GOOGLE_TALK;

                                    if (im.Protocol != null)
                                    {
                                        if (im.Protocol.EndsWith("GOOGLE_TALK"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.GOOGLE_TALK;
                                        }
                                        else if (im.Protocol.EndsWith("AIM"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.AIM;
                                        }
                                        else if (im.Protocol.EndsWith("ICQ"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.ICQ;
                                        }
                                        else if (im.Protocol.EndsWith("YAHOO"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.YAHOO;
                                        }
                                        else if (im.Protocol.EndsWith("SKYPE"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.SKYPE;
                                        }
                                        else if (im.Protocol.EndsWith("QQ"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.QQ;
                                        }
                                        else if (im.Protocol.EndsWith("MSN"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.MSN;
                                        }
                                        else if (im.Protocol.EndsWith("JABBER"))
                                        {
                                            t = Contact.InstanceMessage.Aux_Type.JABBER;
                                        }
                                    }
                                    Contact.InstanceMessage instanceMessage = new Contact.InstanceMessage();
                                    instanceMessage.msg = im.Address;
                                    // Every Gmail IM gets type 3, and the protocol enum's int
                                    // value goes into aux after the "pre:" prefix.
                                    instanceMessage.type = 3;
                                    instanceMessage.aux = "pre:" + ((int)t);
                                    contact.ims.Add(instanceMessage);
                                }
                            }

                            if (c.Organizations != null && c.Organizations.Count > 0)
                            {
                                contact.companies = new List<Contact.Company>();
                                foreach (Google.GData.Extensions.Organization org in c.Organizations)
                                {
                                    // Organizations default to WORK; Other or a Label overrides
                                    // it, and the label is kept only for CUSTOM.
                                    Contact.Company.Type t = Contact.Company.Type.WORK;
                                    string l = null;

                                    if (org.Other)
                                    {
                                        t = Contact.Company.Type.OTHER;
                                    }
                                    else if (org.Label != null)
                                    {
                                        t = Contact.Company.Type.CUSTOM;
                                        l = org.Label;
                                    }
                                    Contact.Company company = new Contact.Company();
                                    // Name and title are joined with no separator, so "Acme" and
                                    // "Engineer" become "AcmeEngineer"; a null part adds nothing.
                                    company.name = org.Name + org.Title;
                                    company.type = (int)t;
                                    company.label = l;
                                    contact.companies.Add(company);
                                }
                            }

                            if (c.PostalAddresses != null && c.PostalAddresses.Count > 0)
                            {
                                contact.addresses = new List<Contact.Address>();
                                foreach (Google.GData.Extensions.PostalAddress pa in c.PostalAddresses)
                                {
                                    // Same precedence as emails; the whole address is taken from
                                    // Value as one string.
                                    Contact.Address.Type t = Contact.Address.Type.HOME;
                                    string l = null;
                                    if (pa.Home)
                                    {
                                        t = Contact.Address.Type.HOME;
                                    }
                                    else if (pa.Work)
                                    {
                                        t = Contact.Address.Type.WORK;
                                    }
                                    else if (pa.Other)
                                    {
                                        t = Contact.Address.Type.OTHER;
                                    }
                                    else if (pa.Label != null)
                                    {
                                        t = Contact.Address.Type.CUSTOM;
                                        l = pa.Label;
                                    }
                                    Contact.Address address = new Contact.Address();
                                    address.addr = pa.Value;
                                    address.type = (int)t;
                                    address.label = l;
                                    contact.addresses.Add(address);
                                }
                            }
                        }
                        catch (_Exception e)
                        {
                            // An error in one contact is logged, and the loop goes on with the
                            // next entry.
                            LogEx.ERROR("[Import]", e.Message + e.StackTrace);
                        }
                   
            
                }
                }

            }
            catch (InvalidCredentialsException e)
            {
                // Bad credentials are reported with the second argument true and other failures
                // with false, so the callback can tell them apart. This catch must come before the
                // general one, because C# rejects a specific catch placed after a catch of its
                // base type.
                if (progress != null)
                {
                    progress(false, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Read_Failed, 0, mIsGetContactsCanceled);
                }
                LogEx.ERROR("[Import]", e.Message + e.StackTrace);
                return false;
            }
            catch (_Exception e)
            {
                // Because out parameters write straight to the caller's variables, the caller
                // still gets whatever lists were built before the throw, so false must be checked
                // before using them.
                if (progress != null)
                {
                    progress(false, false, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Read_Failed, 0, mIsGetContactsCanceled);
                }
                LogEx.ERROR("[Import]", e.Message + e.StackTrace);
                return false;
            }

            return true;
        }
            
        /// <summary>
        /// Only sets the flag; the read stops at its next check, not at once. It can be called from
        /// another thread while GetContacts runs because the flag is volatile.
        /// </summary>
        public static void CancelGetContacts()
        {
            mIsGetContactsCanceled = true;
        }
    }

    /// <summary>
    /// Reads the default Outlook contacts folder through Office interop and keeps its own cancel
    /// flag, independent of GmailTool's.
    /// </summary>
    class OutlookTool
    {
        /// <summary>
        /// Same role as the Gmail flag: cleared on entry to GetContacts and set by
        /// CancelGetContacts.
        /// </summary>
        private static volatile bool mIsGetContactsCanceled = false;

        public static void CancelGetContacts()
        {
            mIsGetContactsCanceled = true;
        }

        /// <summary>
        /// Creates an Outlook Application COM object, walks the default contacts folder by index
        /// and maps each contact item's fixed fields into a Contact. Groups are not read from a
        /// separate list: each distinct Categories string seen on a contact becomes a Group.
        /// Returns false only when something outside the per-item block throws, such as opening
        /// Outlook or its folder.
        /// </summary>
        public static bool GetContacts(ReadingGmailOutlookProgressCallBack progress,
            out List<Contact> contactsList, out List<Group> groupsList)
        {

            mIsGetContactsCanceled = false;

            contactsList = null;
            groupsList = null;

            try
            {
                Application outlook = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                // GetDefaultFolder with olFolderContacts picks the profile's default contacts
                // folder; no other contact folders are read.
                MAPIFolder contactFolder = (MAPIFolder)((NameSpace)outlook.GetNamespace("MAPI")).GetDefaultFolder(OlDefaultFolders.olFolderContacts);


                // One Random, shared across the whole run, names the saved photo files.
                Random rnd = new Random();
                // Count is read once. Outlook item collections are 1-based, so lp runs from 1 to c
                // inclusive; with an empty folder the loop never runs and contactsList stays null.
                int c = contactFolder.Items.Count;
                for (int lp = 1; lp <= c; lp++)
                {
                    if (progress != null)
                    {
                        // Progress is lp times 100 over the count: item 5 of 40 gives 500 / 40 =
                        // 12.5, and the last item gives 100.
                        progress(true, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Reading, (int)(lp * 100) / (float)c, mIsGetContactsCanceled);
                        if (mIsGetContactsCanceled)
                        {
                            contactsList = null;
                            groupsList = null;
                            // A final report is sent with the flag set, both outputs are cleared
                            // and the loop ends; the method still returns true.
                            progress(true, true, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Reading, (int)(lp * 100) / (float)c, mIsGetContactsCanceled);
                            break;
                        }
                    }

                // Created on the first item that passes the cancel check, before that item is
                // read, so a folder whose items all fail still yields an empty list rather than
                // null.
                if (contactsList == null)
                {
                    contactsList = new List<Contact>();
                }

                try
                {
                    // The cast throws for items that are not ContactItem, such as distribution
                    // lists, before any Contact is created, so those items are skipped through the
                    // catch below.
                    ContactItem myContact = (ContactItem)contactFolder.Items[lp];


                    Contact contact = new Contact();
                    // Added before mapping, so an exception in a later field leaves a partly
                    // filled contact in the list.
                    contactsList.Add(contact);
                    contact.person = new Contact.Person();
                    contact.person.starred = "0";
                    contact.person.times_contacted = "0";

                    contact.name = new Contact.Name();
                    contact.name.value = myContact.FullName;

                    // The three email slots become emails with types 1, 2 and 3 in slot order;
                    // null slots are skipped.
                    if (myContact.Email1Address != null)
                    {
                        Contact.Email email = new Contact.Email();
                        email.address = myContact.Email1Address;
                        email.type = 1;
                        if (contact.emails == null)
                        {
                            contact.emails = new List<Contact.Email>();
                        }
                        contact.emails.Add(email);
                    }
                    if (myContact.Email2Address != null)
                    {
                        Contact.Email email = new Contact.Email();
                        email.address = myContact.Email2Address;
                        email.type = 2;
                        if (contact.emails == null)
                        {
                            contact.emails = new List<Contact.Email>();
                        }
                        contact.emails.Add(email);
                    }
                    if (myContact.Email3Address != null)
                    {
                        Contact.Email email = new Contact.Email();
                        email.address = myContact.Email3Address;
                        email.type = 3;
                        if (contact.emails == null)
                        {
                            contact.emails = new List<Contact.Email>();
                        }
                        contact.emails.Add(email);
                    }

                    // Each non-null phone field becomes one Phone with a fixed numeric type.
                    // Several fields share a code: both business numbers get 3; both home numbers
                    // and the primary number get 1; callback, car, radio, telex and TTY/TDD
                    // numbers all get 7. Numbers that share a code cannot be told apart after
                    // import.
                    if (myContact.BusinessTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.BusinessTelephoneNumber;
                        phone.type = 3;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.Business2TelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.Business2TelephoneNumber;
                        phone.type = 3;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.BusinessFaxNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.BusinessFaxNumber;
                        phone.type = 4;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.CallbackTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.CallbackTelephoneNumber;
                        phone.type = 7;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.CarTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.CarTelephoneNumber;
                        phone.type = 7;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }

                    if (myContact.Home2TelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.Home2TelephoneNumber;
                        phone.type = 1;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.HomeTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.HomeTelephoneNumber;
                        phone.type = 1;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.MobileTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.MobileTelephoneNumber;
                        phone.type = 2;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.PagerNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.PagerNumber;
                        phone.type = 6;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.PrimaryTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.PrimaryTelephoneNumber;
                        phone.type = 1;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.RadioTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.RadioTelephoneNumber;
                        phone.type = 7;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.TelexNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.TelexNumber;
                        phone.type = 7;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }
                    if (myContact.TTYTDDTelephoneNumber != null)
                    {
                        Contact.Phone phone = new Contact.Phone();
                        phone.number = myContact.TTYTDDTelephoneNumber;
                        phone.type = 7;
                        if (contact.phones == null)
                        {
                            contact.phones = new List<Contact.Phone>();
                        }
                        contact.phones.Add(phone);
                    }

                    // The whole Categories string becomes one group name and one membership, so a
                    // contact with several categories yields a single group named by the combined
                    // string. Groups are matched by exact name through IsInGroupList, so ten
                    // contacts in one category add that group only once.
                    if (myContact.Categories != null)
                    {
                        if (!IsInGroupList(groupsList, myContact.Categories))
                        {
                            if (groupsList == null)
                            {
                                groupsList = new List<Group>();
                            }
                            // Outlook groups carry only a name; system_id and the account fields
                            // are left unset.
                            Group group = new Group();
                            group.name = myContact.Categories;
                            groupsList.Add(group);
                        }

                        Contact.GroupMember gm = new Contact.GroupMember();
                        gm.group_id = myContact.Categories;
                        if (contact.groupsMember == null)
                        {
                            contact.groupsMember = new List<Contact.GroupMember>();
                        }
                        contact.groupsMember.Add(gm);
                    }

                    // The address is rebuilt from its parts only when the composite
                    // BusinessAddress text is non-null. Parts are joined with single spaces in the
                    // order street, city, country, state, postal code, PO box, and a null part
                    // becomes empty. Street "1 Main" and City "Town" with the rest null give "1
                    // Main Town" followed by four spaces.
                    if (myContact.BusinessAddress != null)
                    {
                        Contact.Address address = new Contact.Address();
                        address.addr = myContact.BusinessAddressStreet + " " + myContact.BusinessAddressCity + " " + myContact.BusinessAddressCountry + " " + myContact.BusinessAddressState + " " + myContact.BusinessAddressPostalCode + " " + myContact.BusinessAddressPostOfficeBox;
                        address.type = 2;
                        if (contact.addresses == null)
                        {
                            contact.addresses = new List<Contact.Address>();
                        }
                        contact.addresses.Add(address);
                    }
                    if (myContact.HomeAddress != null)
                    {
                        Contact.Address address = new Contact.Address();
                        // Home parts are joined in the order state and country with no space
                        // between them, then two spaces, then city, street, postal code and PO
                        // box; the numeric type is 1.
                        address.addr = myContact.HomeAddressState + myContact.HomeAddressCountry + "  " + myContact.HomeAddressCity + " " + myContact.HomeAddressStreet + " " + myContact.HomeAddressPostalCode + " " + myContact.HomeAddressPostOfficeBox;
                        address.type = 1;
                        if (contact.addresses == null)
                        {
                            contact.addresses = new List<Contact.Address>();
                        }
                        contact.addresses.Add(address);
                    }
                    if (myContact.OtherAddress != null)
                    {
                        Contact.Address address = new Contact.Address();
                        // Other address parts run state, country, city, street, postal code, PO
                        // box, separated by single spaces, and are stored with type 3.
                        address.addr = myContact.OtherAddressState + " " + myContact.OtherAddressCountry + " " + myContact.OtherAddressCity + " " + myContact.OtherAddressStreet + " " + myContact.OtherAddressPostalCode + " " + myContact.OtherAddressPostOfficeBox;
                        address.type = 3;
                        if (contact.addresses == null)
                        {
                            contact.addresses = new List<Contact.Address>();
                        }
                        contact.addresses.Add(address);
                    }

                    // A company entry is made when either the name or the title is set, and the
                    // two are joined with a space, so a title alone gives a leading space, as in "
                    // Engineer".
                    if (myContact.CompanyName != null || myContact.JobTitle != null)
                    {
                        Contact.Company company = new Contact.Company();
                        company.name = myContact.CompanyName + " " + myContact.JobTitle;
                        company.type = 1;
                        if (contact.companies == null)
                        {
                            contact.companies = new List<Contact.Company>();
                        }
                        contact.companies.Add(company);
                    }


                    // Only the single IMAddress field is read; aux is fixed to "1" and no type is
                    // set.
                    if (myContact.IMAddress != null)
                    {
                        Contact.InstanceMessage im = new Contact.InstanceMessage();
                        im.msg = myContact.IMAddress;
                        im.aux = "1";
                        if (contact.ims == null)
                        {
                            contact.ims = new List<Contact.InstanceMessage>();
                        }
                        contact.ims.Add(im);
                    }

                    // Body holds the free-text notes of an Outlook contact and becomes the note
                    // unchanged.
                    if (myContact.Body != null)
                    {
                        contact.note = new Contact.Note();
                        contact.note.value = myContact.Body;
                    }

                    // When the contact is marked as having a picture, each of its attachments is
                    // saved to the external photo folder as a random non-negative number plus
                    // ".jpg" and recorded as a photo.
                    if (myContact.HasPicture == true)
                    {
                        Attachments attachments = myContact.Attachments;
                        if ((null != attachments))
                        {
                            foreach (Attachment a in attachments)
                            {
                                string photoPath = CoreUtils.Common.Config.GetExternalContactPhotoPath() + rnd.Next().ToString() + ".jpg";
                                a.SaveAsFile(photoPath);

                                Contact.Photo photo = new Contact.Photo();
                                photo.path = photoPath;
                                if (contact.photos == null)
                                {
                                    contact.photos = new List<Contact.Photo>();
                                }
                                contact.photos.Add(photo);
                            }
                        }
                    }
                }
                catch (_Exception e)
                {
                    // A per-item failure goes to the application's global exception handler, and
                    // the loop continues with the next index.
                    GlobalException.GetInstance().Handle(e);
                }
                }
            }
            catch (_Exception)
            {
                if (progress != null)
                {
                    // Reached when creating Outlook, opening the MAPI namespace or reading the
                    // folder throws. The callback gets false, false and the method returns false,
                    // and any lists built so far stay in the out parameters.
                    progress(false, false, global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Import_Read_Failed, 0, mIsGetContactsCanceled);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; a null list or null entries count as not
        /// found. It runs once for each contact that has a category, so its cost grows with the
        /// number of groups.
        /// </summary>
        private static bool IsInGroupList(List<Group> groupsList, String groupName)
        {
            if (groupsList != null)
            {
                foreach (Group g in groupsList)
                {
                    if (g != null && g.name == groupName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
