/*
 * Plain data holders for the contacts view: groups, paged contact lists and contact summaries,
 * email recipients, photo regions, ringtone choices, account moves and group listing state. Most
 * are bare public fields. ContactGroup alone adds logic: it derives a display colour from its
 * numeric id and compares groups by that id.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using static DALMEVIA.PCSuit.Contact;

namespace DALMEVIA.PCSuit.View.Contacts
{
    public class ContactGroup
    {
        public string gid;
        public string systemid;
        public string gname;
        public int count;
        public string accountName;
        public string group_color;

        public ContactGroup(string gid, string systemid, string gname, int count, string accountName)
        {
            this.gid = gid;
            this.systemid = systemid;
            this.gname = gname;
            this.count = count;
            this.accountName = accountName;

            // A numeric gid picks a colour from GROUP_COLOR_RGB by remainder. For example, gid
            // "13" with a 10-entry table selects index 3. A gid that does not parse leaves
            // group_color null.
            int val = -1;
            if (int.TryParse(gid, out val))
            {
                group_color = ContactsInfoProvider.GROUP_COLOR_RGB[val % ContactsInfoProvider.GROUP_COLOR_RGB.Length];
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            if (!(obj is ContactGroup))
            {
                return false;
            }
            // Only gid decides equality, so two groups with the same id but different names,
            // counts or accounts are equal.
            return (obj as ContactGroup).gid == this.gid;
        }

        /// <summary>
        /// This agrees with Equals because equal gids always hash alike. The hash is the parsed
        /// number, or -1 for every non-numeric gid, so all such groups share one hash.
        /// </summary>
        public override int GetHashCode()
        {
            int val = -1;
            if (int.TryParse(gid, out val))
            {
                return val;
            }
            return -1;
        }
    }

    public class EmailSender
    {
        public bool isConfirmed;
        public List<EmailToSend> emails;

    }

    public class EmailToSend
    {
        public string name;
        public string email;
    }

    public class ShowGroupSummary
    {
        public List<ContactGroup> mGroups;
        public bool mIsQueryFinished;
    }

    public class ContactListSummary
    {
        /// <summary>
        /// Page numbers, filter, keyword and sort are kept as strings, exactly as passed in.
        /// </summary>
        public string totalPage;
        public string currentPage;
        public string containContactId;
        public string groupFilter;
        public string keyword;
        public string sort;
        public ContactSummary[] contacts;
        /// <summary>
        /// The constructor does not set accountName, so it stays null until assigned.
        /// </summary>
        public string accountName;

        public ContactListSummary(string totalPage, string currentPage, string containContactId,
            string groupFilter, string keyword, string sort, ContactSummary[] contacts)
        {
            this.totalPage = totalPage;
            this.currentPage = currentPage;
            this.containContactId = containContactId;
            this.groupFilter = groupFilter;
            this.keyword = keyword;
            this.sort = sort;
            this.contacts = contacts;
        }
    }

    public class ContactSummary
    {
        public string id;
        public string name;
        public string number;
        public string email;
        public string starred;
        public GroupMember[] groupMembers;
        public SearchMatch[] nameMatchs;
        public SearchMatch[] phoneMatchs;
        public SearchMatch[] emailMatchs;
        /// <summary>
        /// The constructor does not set data, so it stays null until assigned.
        /// </summary>
        public string data;
        public string accountName;
        public string nickName;
        public string photo_path;

        /// <summary>
        /// Parameter order differs from field order: account_name and nickName come before the
        /// group and match arrays.
        /// </summary>
        public ContactSummary(string id, string name, string number, string email, string starred, string account_name,
            String nickName, GroupMember[] groupMembers, SearchMatch[] nameMatchs, SearchMatch[] phoneMatchs,
            SearchMatch[] emailMatchs, string photo_path)
        {
            this.id = id;
            this.name = name;
            this.number = number;
            this.email = email;
            this.starred = starred;
            this.groupMembers = groupMembers;
            this.nameMatchs = nameMatchs;
            this.phoneMatchs = phoneMatchs;
            this.emailMatchs = emailMatchs;
            this.accountName = account_name;
            this.nickName = nickName;
            this.photo_path = photo_path;
        }
    }

    public class ContactPhotoEditor
    {
        public string src;
        public int x1;
        public int y1;
        public int x2;
        public int y2;
    }

    public class RingtoneSender
    {
        public string contactId;
        public string personId;
        public string ringId;
        public string displayName;
        public string title;
    }

    public class MoveAccountGroup
    {
        /// <summary>
        /// Despite the plural name, this holds a single GroupMember.
        /// </summary>
        public GroupMember groupMembers;
        public ContactAccount sourceAccount;
        public ContactAccount destAccount;
    }
}
