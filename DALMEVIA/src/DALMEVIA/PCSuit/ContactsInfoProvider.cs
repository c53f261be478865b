/*
 * Keeps an index of the contacts cache so that a phone number can be matched to a contact's person
 * id, name, nickname and photo, and builds filtered contact lists and per-group counts for the
 * contacts view. The single instance subscribes to the cache's change callback in its constructor,
 * and every change rebuilds all lookup tables from scratch in LoadContactDatas, so lookups answer
 * from the last rebuild and return null before the first one. Numbers are keyed in a normalized
 * form: separators removed and only the last 11 characters kept. Callers' numbers go through the
 * same normalization before lookup. Group lists, filtered contact lists and group counts read the
 * cache directly on each call instead of using the tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;



using CoreUtils.Common;


using DALMEVIA.PCSuit;

using DALMEVIA.PCSuit.Cache;

using DALMEVIA.PCSuit.View.Contacts;

namespace DALMEVIA.PCSuit
{
    public class ContactsInfoProvider
    {
        /// <summary>
        /// 全联系人标志
        /// </summary>
        public const string ALLGROUPID = "all";

        /// <summary>
        /// GetContactsList tests these virtual group ids before it compares the requested id with a
        /// contact's real group memberships, and GetContactGroupsCount creates one entry for each
        /// of them ahead of the real groups.
        /// </summary>
        public const string MYGROUPID = "mine";

        public const string OFTENGROUPID = "often";

        public const string STARGROUPID = "star";

        public const string HASPHONEID = "hasphone";

        public const string NOGROUPID = "nogroup";


        /// <summary>
        /// These texts are read from resources once, when the type is initialized.
        /// GetMyContactGroup finds the real "my contacts" group by comparing group names with
        /// MYGROUPTEXT, so that lookup depends on this text equalling the stored group name.
        /// </summary>
        public static string ALLGROUPTEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_All_Text;

        public static string MYGROUPTEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Mine_Text;

        public static string OFTENGROUPTEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Often_Text;

        public static string STARGROUPTEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Star_Text;

        public static string HASPHONETEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Hasphone_Text;

        public static string NOGROUPTEXT = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_NoGroup_Text;

        /// <summary>
        /// Seven colour values in #rrggbb hex form, at indexes 0 to 6.
        /// </summary>
        public static string[] GROUP_COLOR_RGB = new string[]{"#f95159", "#f7ef20", "#49a7ee", "#95ab2f","#f98729", "#5886f4", "#ab74ff"};

        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process.
        /// </summary>
        private static ContactsInfoProvider mInstance;

        //映射1：contactsid - phones
        private Hashtable mIdMapPhone;

        //映射2：contactsid - rawid
        private Hashtable mIdMapRawId;

        //映射3：phone - personID
        private Hashtable mPhonePersonIdTable;

        //映射4：phone - personName
        private Hashtable mPhonePersonNameTable;


        //映射5：phone - nickname
        private Hashtable mPhonePersonNickNameTable;
        
        //映射6：phone - personphoto
        private Hashtable mPhonePersonPhoto;

        /// <summary>
        /// Gets one entry per non-null cached contact, including contacts without a person or
        /// phones. It is rebuilt together with the hash tables.
        /// </summary>
        private List<SNS_RawContact> mSnsRawContacts;

        /// <summary>
        /// All tables start empty. They are filled only when the cache raises its change callback,
        /// which runs LoadContactDatas.
        /// </summary>
        private ContactsInfoProvider()
        {
            mIdMapPhone = new Hashtable();
            mIdMapRawId = new Hashtable();
            mPhonePersonIdTable = new Hashtable();
            mPhonePersonNameTable = new Hashtable();
            mPhonePersonNickNameTable = new Hashtable();
            mPhonePersonPhoto = new Hashtable();
            mSnsRawContacts = new List<SNS_RawContact>();

            //添加联系人缓存回调事件
            CacheContactsSyn.GetInstance().AddContentsChangedCallbackEvent(OnContactsCacheChangedEvent);
        }

        /// <summary>
        /// Lazily creates the single instance, so the first call is also the one that registers the
        /// cache callback.
        /// </summary>
        public static ContactsInfoProvider GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ContactsInfoProvider();
            }
            return mInstance;
        }

        /// <summary>
        /// Linear search over the cache's current group list. It returns null when the list is null
        /// or no group has that id.
        /// </summary>
        internal string GetGroupNameById(string id)
        {
            List<Group> groups = CacheContactsSyn.GetInstance().GetGroupsList();

            if (groups != null)
            {
                foreach (Group group in groups)
                {
                    if (group._id == id)
                    {
                        return group.name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The sync type is ignored: any kind of cache change triggers a full rebuild of every
        /// table.
        /// </summary>
        private void OnContactsCacheChangedEvent(string cacheSyncType)
        {
            LoadContactDatas();
        }

        /// <summary>
        /// Removes '-', '(', ')' and spaces, trims, then keeps only the last 11 characters. For
        /// example, "+1 (555) 123-4567" becomes "+15551234567" (12 characters) and then
        /// "15551234567". Results of 11 characters or fewer are returned whole, and null stays
        /// null. Every table key and every lookup passes through here, so stored and queried
        /// numbers agree.
        /// </summary>
        private string GetCompareString(string number)
        {
            if (number != null)
            {
                //去掉分隔符
                number = number.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "").Trim();
                int maxLen = 11;
                //只保留最后11位号码用于比较
                if (number.Length > maxLen)
                {
                    return number.Substring(number.Length - maxLen);
                }      
            }
            return number;
        }

        /// <summary>
        /// Compares normalized forms, so two nulls are equal. Numbers that differ only before their
        /// last 11 characters also match: "+15551234567" and "15551234567" both reduce to
        /// "15551234567".
        /// </summary>
        public bool IfPhoneNumbersEqual(string numberA,string numberB)
        {
            string compareA = GetCompareString(numberA);
            string compareB = GetCompareString(numberB);
            if (compareA == compareB)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The photo table stores "id#path" and splits it at the first '#'. For example,
        /// "12#/photos/a.jpg" gives photoID "12" and photoPath "/photos/a.jpg". Both outputs are
        /// reset to null first, so they stay null for unknown numbers, for contacts stored without
        /// a photo (null entry), and for entries without '#'.
        /// </summary>
        public void GetPersonPhotoInfo(string number, ref string photoID, ref string photoPath)
        {
            photoID = null;
            photoPath = null;

            if (number != null)
            {
                string prepareNumber = GetCompareString(number);
                //查询photo
                if (mPhonePersonPhoto != null && mPhonePersonPhoto.ContainsKey(prepareNumber))
                {
                    object photoEntry = mPhonePersonPhoto[prepareNumber];
                    if (photoEntry != null)
                    {
                        string info = mPhonePersonPhoto[prepareNumber].ToString();
                        int index = info.IndexOf("#");
                        if (index != -1)
                        {
                            photoID = info.Substring(0, index);
                            photoPath = info.Substring(index + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the cached groups in order and reports the first one with the same name whose
        /// account matches, or any account when newGroupAccountName is
        /// ContactAccount.ALL_ACCOUNT_NAME. Both ref outputs are always assigned: true plus the
        /// group id, or false plus null.
        /// </summary>
        public void CheckIfExistGroup(string newGroupName,string newGroupAccountName,ref bool isExisted,ref string existedGroupID)
        {
            //Group
            List<Group> groupList = GetGroupsList();
            if (groupList != null && groupList.Count > 0)
            {
                foreach (Group existedGroup in groupList)
                {
                    if (existedGroup.name == newGroupName)
                    {
                        if (existedGroup.account_name == newGroupAccountName || newGroupAccountName == ContactAccount.ALL_ACCOUNT_NAME)
                        {
                            isExisted = true;
                            existedGroupID = existedGroup._id;
                            return;
                        }
                    }
                }
            }

            isExisted = false;
            existedGroupID = null;
            return;
        }

        /// <summary>
        /// 得到通讯录中联系人名字
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string GetPersonNameByPhone(string number)
        {
            string result = null;
            if (number != null)
            {
                // GetCompareString strips the same characters again and keeps the last 11. A
                // number whose contact had no name was stored with a null value, so it returns
                // null just like an unknown number.
                number = number.Replace("-", "").Trim();
                string tempNumber = GetCompareString(number);
                if (mPhonePersonNameTable != null && mPhonePersonNameTable.ContainsKey(tempNumber))
                {
                    object nameEntry = mPhonePersonNameTable[tempNumber];
                    if (nameEntry != null)
                    {
                        result = nameEntry.ToString();
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 得到通讯录中联系人昵称
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string GetPersonNickNameByPhone(string number)
        {
            string result = null;
            if (number != null)
            {
                number = number.Replace("-", "").Trim();
                // The stored nickname is the label for a custom-type nickname that has a label,
                // and the nickname's name otherwise. It is null when the contact has no nickname.
                string tempNumber = GetCompareString(number);
                if (mPhonePersonNickNameTable != null && mPhonePersonNickNameTable.ContainsKey(tempNumber))
                {
                    object nickNameEntry = mPhonePersonNickNameTable[tempNumber];
                    if (nickNameEntry != null)
                    {
                        result = nickNameEntry.ToString();
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the person _id of the first contact in the cache list that carried this
        /// normalized number, or null.
        /// </summary>
        public string GetPersonIDByPhone(string number)
        {
            string result = null;
            if (number != null)
            {
                number = number.Replace("-", "").Trim();
                string tempNumber =  GetCompareString(number);
                if (mPhonePersonIdTable != null && mPhonePersonIdTable.ContainsKey(tempNumber))
                {
                    object idEntry = mPhonePersonIdTable[tempNumber];
                    if (idEntry != null)
                    {
                        result = idEntry.ToString();
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取通讯录联系人号码跟姓名映射表(仅用于短信发送时联系人查询UI触发的联系人查找)
        /// </summary>
        /// <returns></returns>
        public Hashtable GetContactsPhonePersonNameList()
        {
            // Returns the live table. Keys are normalized numbers and values may be null. A
            // rebuild assigns a new table to the field, so a caller holding this reference keeps
            // the data from the earlier load.
            return mPhonePersonNameTable;
        }

        public Hashtable GetContactsPhonePersonIDList()
        {
            // Same behaviour as the name table: normalized number keys, live reference, replaced
            // on rebuild.
            return mPhonePersonIdTable;
        }

        /// <summary>
        /// 根据contactId得到rawId
        /// </summary>
        /// <param name="contact_id"></param>
        /// <returns></returns>
        public string GetContactRawID(string contact_id)
        {
            // Keys are person ids. The first cached contact seen for a person supplies the raw id.
            // Hashtable.ContainsKey throws ArgumentNullException for a null contact_id.
            if (mIdMapRawId != null && mIdMapRawId.ContainsKey(contact_id))
            {
                return (string)mIdMapRawId[contact_id];

            }
            return null;
        }
        //根据contact_id 得到关联的号码数
        public int GetContactPhonesCount(string contact_id)
        {
            // Counts the stored phone list as it came from the cache, so null entries and phones
            // with empty numbers are included. The number-keyed tables skip those.
            if (string.IsNullOrEmpty(contact_id) || mIdMapPhone == null || !mIdMapPhone.ContainsKey(contact_id))
            {
                return 0;
            }
            return ((List<Contact.Phone>)mIdMapPhone[contact_id]).Count;
        }
        //根据contact_id 得到关联的号码值
        public List<string> GetContactPhonesNumber(string contact_id)
        {
            // Returns null rather than an empty list for an unknown id or a contact without
            // phones. Null phone entries are skipped, and numbers are returned as stored, not
            // normalized.
            List<string> numbers = null;
            if (string.IsNullOrEmpty(contact_id) || mIdMapPhone == null || !mIdMapPhone.ContainsKey(contact_id))
            {
                return numbers;
            }
            List<Contact.Phone> phones = (List<Contact.Phone>)(mIdMapPhone[contact_id]);

            if (phones != null && phones.Count > 0)
            {
                numbers = new List<string>();
                foreach (Contact.Phone phone in phones)
                {
                    if (phone != null)
                    {
                        numbers.Add(phone.number);
                    }
                }
            }
            return numbers;
        }
        /// <summary>
        /// 加载通讯录联系人数据到各映射表
        /// One rebuild runs at a time: each cache change calls it on the thread that made the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void LoadContactDatas()
        {
            // Fresh tables replace the old ones instead of being cleared, so references handed out
            // earlier by the table getters or GetSnsRawContacts keep their previous contents. If
            // the cache list is null, everything stays empty.
            this.mPhonePersonIdTable = new Hashtable();
            this.mPhonePersonNameTable = new Hashtable();
            this.mPhonePersonNickNameTable = new Hashtable();
            this.mPhonePersonPhoto = new Hashtable();
            this.mIdMapRawId = new Hashtable();
            this.mIdMapPhone = new Hashtable();
            this.mSnsRawContacts = new List<SNS_RawContact>();

            List<Contact> contacts = CacheContactsSyn.GetInstance().GetContactsList();

            if (contacts == null)
            {
                return;
            }
            foreach (Contact contact in contacts)
            {
                if (contact == null)
                {
                    continue;
                }

                if (contact.person != null)
                {
                    //建立mIdMapRawId
                    string contactId = contact.person._id;
                    string rawId = contact.raw_id;
                    // When several cached contacts share a person id, only the first one's raw id
                    // is kept.
                    if (!mIdMapRawId.ContainsKey(contactId))
                    {
                        mIdMapRawId.Add(contactId, rawId);
                    }
                }

                // Every non-null contact gets an entry here, even one without a person or name.
                // Without a name, name_id and name are left unassigned.
                SNS_RawContact sNS_RawContact = new SNS_RawContact();
                sNS_RawContact.raw_id = contact.raw_id;
                if (contact.name != null)
                {
                    sNS_RawContact.name_id = contact.name._id;
                    sNS_RawContact.name = contact.name.value;
                }
                mSnsRawContacts.Add(sNS_RawContact);

                if (contact.person != null && contact.phones != null)
                {
                    //建立mIdMapPhone
                    if (!mIdMapPhone.ContainsKey(contact.person._id))
                    {
                        mIdMapPhone.Add(contact.person._id, contact.phones);
                    }


                    // Name and nickname are the same for all of a contact's phones; they are
                    // worked out for each phone and written under each of its numbers.
                    foreach (Contact.Phone p in contact.phones)
                    {
                        string personID = contact.person._id;

                        string name = null;
                        if (contact.name != null)
                        {
                            name = contact.name.value;
                        }
                        string nickname = null;
                        if (contact.nickname != null)
                        {
                            if (contact.nickname.type == Contact.NickName.Type.CUSTOM_TYPE && contact.nickname.label != null)
                            {
                                nickname = contact.nickname.label;
                            }
                            else
                            {
                                nickname = contact.nickname.name;
                            }
                        }
                        // Phones with null or empty numbers add nothing to the number-keyed
                        // tables.
                        if (!string.IsNullOrEmpty(p.number))
                        {
                            //去掉横杠
                            string number = p.number.Replace("-", "").Replace(" ", "").Trim();
                            //只保留最后11位用于比较
                            number = GetCompareString(number);
                            //建立mPhoneContactIdTable
                            if (!mPhonePersonIdTable.ContainsKey(number))
                            {
                                mPhonePersonIdTable.Add(number, personID);
                            }

                            //建立mPhonePersonNameTable
                            if (!mPhonePersonNameTable.ContainsKey(number))
                            {
                                mPhonePersonNameTable.Add(number, name);
                            }

                            //建立mPhonePersonNickNameTable
                            if (!mPhonePersonNickNameTable.ContainsKey(number))
                            {
                                mPhonePersonNickNameTable.Add(number, nickname);
                            }

                            //建立mPhonePersonPhoto
                            if (!mPhonePersonPhoto.ContainsKey(number))
                            {
                                // Only the first photo is recorded. A contact without photos gets
                                // a null entry, which GetPersonPhotoInfo turns into null outputs.
                                if (contact.photos != null && contact.photos.Count > 0)
                                {
                                    mPhonePersonPhoto.Add(number, contact.photos[0]._id + "#" + contact.photos[0].path);
                                }
                                else
                                {
                                    mPhonePersonPhoto.Add(number, null);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 获取联系人列表
        /// </summary>
        /// <returns></returns>
        public List<Contact> GetContactsList()
        {
            // Passes the cache list straight through, so callers see the cache's own list.
            return CacheContactsSyn.GetInstance().GetContactsList();
        }

        /***
         * 根据指定的联系人ID号字符串，查询出来联系人集合对象返回
         * 
         * @param contactIds 指定的联系人ID号字符串列表
         * @param account_name 指定账户
         */
        public List<Contact> GetContactsList(List<string> contactIds, string account_name)
        {
            // Matches the given ids against raw_id, not the person id, and skips contacts without
            // a person or from another account unless account_name is
            // ContactAccount.ALL_ACCOUNT_NAME. It returns null, not an empty list, when nothing
            // matches or either list is null.
            List<Contact> list = CacheContactsSyn.GetInstance().GetContactsList();
            List<Contact> result = null;
            if (list != null && contactIds != null)
            {
                foreach (Contact contact in list)
                {
                    if (contact != null && contactIds.Contains(contact.raw_id))
                    {
                        if (contact.person != null)
                        {
                            if (contact.person.account_name == account_name || account_name == ContactAccount.ALL_ACCOUNT_NAME)
                            {
                                if (result == null)
                                {
                                    result = new List<Contact>();
                                }

                                result.Add(contact);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>  
        /// 得到组列表
        /// </summary>
        /// <returns></returns>
        public List<Group> GetGroupsList()
        {
            // Passes the cache's group list straight through.
            return CacheContactsSyn.GetInstance().GetGroupsList();
        }

        /// <summary>
        /// Filters the cached contacts by account and then by group. Special ids select by rule:
        /// all, starred == "1", has phones, or contacted at least once. Any other id selects by
        /// membership. For NOGROUPID, contacts with no memberships qualify, and so do contacts
        /// whose only membership is myContactGroupId. It returns an empty list when nothing matches
        /// and null only when the cache list is null.
        /// </summary>
        public List<Contact> GetContactsList(string groupID,string account_name,string myContactGroupId)
        {
            List<Contact> rootList = CacheContactsSyn.GetInstance().GetContactsList();
            List<Contact> realContactList = new List<Contact>();
            if (rootList != null)
            {
                foreach (Contact contact in rootList)
                {
                    if (contact.person != null)
                    {
                        // Contacts without a person are never listed. With a null or all-accounts
                        // name, every contact that has a person passes the account check.
                        // times_contacted is parsed with Convert.ToInt32: null gives 0, and
                        // non-numeric text throws FormatException.
                        if (account_name == null || account_name == ContactAccount.ALL_ACCOUNT_NAME || contact.person.account_name == account_name)
                        {
                            //全联系人
                            if (groupID == ALLGROUPID)
                            {
                                realContactList.Add(contact);
                            }
                                //收藏
                            else if (groupID == STARGROUPID && contact.person != null && contact.person.starred == "1")
                            {
                                realContactList.Add(contact);
                            }
                                //有电话号码
                            else if (groupID == HASPHONEID && contact.phones != null && contact.phones.Count > 0)
                            {
                                realContactList.Add(contact);
                            }
                                //常用
                            else if (groupID == OFTENGROUPID && contact.person != null && Convert.ToInt32(contact.person.times_contacted) >= 1)
                            {
                                realContactList.Add(contact);
                            }
                            else
                            {
                                //未分组联系人
                                if (groupID == NOGROUPID)
                                {
                                    // A special id whose test fails, such as STARGROUPID on an
                                    // unstarred contact, also lands in this branch. There it is
                                    // compared with the contact's real group memberships.
                                    if (contact.groupsMember == null || contact.groupsMember.Count == 0)
                                    {
                                        realContactList.Add(contact);
                                        // Skips the membership checks, which could find nothing
                                        // for a contact without memberships.
                                        continue;
                                    }
                                }
                                //在其他分组中的联系人
                                if (contact.groupsMember != null)
                                {

                                    //如果联系人数只属于我的联系人或属于未分组联系人，那么该用户为未分组联系人
                                    if (groupID == NOGROUPID && contact.groupsMember.Count == 1 && myContactGroupId != null && contact.groupsMember[0].group_id == myContactGroupId)
                                    {
                                        // With memberships [myId] and NOGROUPID the contact is
                                        // added. With [myId, g5] it is not, and instead falls to
                                        // the loop below, which adds it only if some group_id
                                        // equals the requested id.
                                        realContactList.Add(contact);
                                    }
                                    else
                                    {
                                        foreach (Contact.GroupMember gm in contact.groupsMember)
                                        {
                                            if (gm.group_id == groupID)
                                            {
                                                realContactList.Add(contact);
                                                // Stops after the first matching membership, so a
                                                // contact is added at most once for a group.
                                                break;
                                            }
                                        }
                                    }
                                }


                            }
                        }
                    }
                }
                return realContactList;
            }
            return null;
        }

        /// <summary>
        /// Returns the live list from the last rebuild; a later rebuild assigns a new list to the
        /// field.
        /// </summary>
        internal List<SNS_RawContact> GetSnsRawContacts()
        {
            return mSnsRawContacts;
        }

        /// <summary>
        /// 通过分组ID获取,该分组的账户名称
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetGroupAccountNameById(List<Group> groups, string id)
        {
            // Searches the given list, not the cache, and returns the first matching group's
            // account name. It returns null when the list is null or the id is absent.
            if (groups != null)
            {
                foreach (Group group in groups)
                {
                    if (group._id == id)
                    {
                        return group.account_name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the table references and unregisters the cache callback. The catch-all swallows
        /// any exception, so if one step throws, the remaining steps are not run.
        /// </summary>
        ~ContactsInfoProvider()
        {
            try
            {
                mPhonePersonIdTable = null;
                mPhonePersonNameTable = null;
                mPhonePersonNickNameTable = null;
                mPhonePersonPhoto = null;
                mIdMapRawId = null;
                mIdMapPhone.Clear();
                mIdMapPhone = null;

                CacheContactsSyn.GetInstance().RemoveContentsChangedCallbackEvent(OnContactsCacheChangedEvent);
            }catch(Exception){}
        }

        /// <summary>
        /// Builds a "my contacts" entry for the account and looks for a cached group whose name
        /// equals MYGROUPTEXT. It returns null when no such group exists.
        /// </summary>
        public ContactGroup GetMyContactGroup(string account_name)
        {
            List<Group> groups = CacheContactsSyn.GetInstance().GetGroupsList();
            // gid starts as MYGROUPID and is replaced by the real group _id of the first match.
            // The count stays 0.
            ContactGroup myGroup = new ContactGroup(MYGROUPID, MYGROUPID, MYGROUPTEXT, 0, account_name);
            bool ifHasMyGroup = false;
            if (groups != null && groups.Count != 0)
            {
                foreach (Group group in groups)
                {
                    if (account_name == null || account_name == ContactAccount.ALL_ACCOUNT_NAME || group.account_name == account_name)
                    {
                        // string.Compare with two arguments is culture-sensitive and
                        // case-sensitive, so the name must match MYGROUPTEXT exactly apart from
                        // culture equivalences.
                        if (string.Compare(group.name, MYGROUPTEXT) == 0)
                        {
                            ifHasMyGroup = true;
                            myGroup.gid = group._id;
                            break;
                        }
                    }
                }
            }

            if (!ifHasMyGroup)
            {
                myGroup = null;
            }

            return myGroup;
        }

        /// <summary>
        /// Returns entries in this order: all, has phone, often, starred, then ungrouped (omitted
        /// for all accounts), then each real group of the account in cache order. One pass over the
        /// contacts fills the counts. The real group whose system_id is "Contacts" is not listed;
        /// its id only decides which contacts count as ungrouped.
        /// </summary>
        public List<ContactGroup> GetContactGroupsCount(string account_name)
        {
            List<Contact> contactList = CacheContactsSyn.GetInstance().GetContactsList();
            List<Group> groups = CacheContactsSyn.GetInstance().GetGroupsList();
            List<ContactGroup> contactGroupList = new List<ContactGroup>();

            ContactGroup cg = new ContactGroup(ALLGROUPID, ALLGROUPID, ALLGROUPTEXT,0, account_name);
            contactGroupList.Add(cg);
            ContactGroup phoneContactGroup = new ContactGroup(HASPHONEID, HASPHONEID, HASPHONETEXT,0, account_name);
            contactGroupList.Add(phoneContactGroup);
            ContactGroup oftenContactGroup = new ContactGroup(OFTENGROUPID, OFTENGROUPID, OFTENGROUPTEXT,0, account_name);
            contactGroupList.Add(oftenContactGroup);
            ContactGroup starContactGroup = new ContactGroup(STARGROUPID, STARGROUPID, STARGROUPTEXT,0, account_name);
            contactGroupList.Add(starContactGroup);

            ContactGroup noGroup = null;
            // With the all-accounts name there is no ungrouped entry, and every later noGroup
            // increment is skipped by its null check.
            if (account_name != ContactAccount.ALL_ACCOUNT_NAME)
            {
                noGroup = new ContactGroup(NOGROUPID, NOGROUPID, NOGROUPTEXT, 0, account_name);
                contactGroupList.Add(noGroup);
            }

            string myContactGroupId = null;

            try
            {
                Dictionary<string, ContactGroup> cgDic = new Dictionary<string, ContactGroup>();
                if (groups != null && groups.Count != 0)
                {

                    //联系人分组
                    foreach (Group group in groups)
                    {
                            // A null account_name accepts every group.
                            // ContactAccount.ALL_ACCOUNT_NAME accepts only groups whose account
                            // name is null or equal to it. Any other name accepts only its own
                            // groups.
                            if (account_name == null || group.account_name == account_name || (group.account_name == null && account_name == ContactAccount.ALL_ACCOUNT_NAME))
                            {
                                //我的联系人
                                if (string.Compare(group.system_id, "Contacts") == 0)
                                {
                                    // If several matching groups have system_id "Contacts", the
                                    // last one seen supplies the id.
                                    myContactGroupId = group._id;
                                }
                                else
                                {
                                    ContactGroup tempGroup = new ContactGroup(group._id, group.system_id, group.name, 0, account_name);
                                    // Dictionary.Add throws on a duplicate group id. The catch
                                    // below then logs the error and the list is returned with
                                    // counts still at zero.
                                    cgDic.Add(tempGroup.gid, tempGroup);
                                    contactGroupList.Add(tempGroup);
                                }
                            }
                    }
                }

                if (contactList != null)
                {
                    foreach (Contact contact in contactList)
                    {
                        // With null or all accounts every contact is counted, including ones
                        // without a person. Those are never counted as starred or often.
                        if (account_name == null || account_name == ContactAccount.ALL_ACCOUNT_NAME ||  (contact!=null && contact.person != null && (contact.person.account_name == account_name || (contact.person.account_name == null && account_name == ContactAccount.ALL_ACCOUNT_NAME))))
                        {
                            // When the account has no real groups, every contact counts as
                            // ungrouped.
                            if (cgDic.Count > 0)
                            {
                                //真实联系人分组
                                if (contact.groupsMember != null && contact.groupsMember.Count > 0)
                                {
                                    //如果联系人数只属于我的联系人或属于未分组联系人，那么该用户为未分组联系人
                                    if (contact.groupsMember.Count == 1 && myContactGroupId != null && contact.groupsMember[0].group_id == myContactGroupId)
                                    {
                                        // For example, memberships [myId] add to the ungrouped
                                        // count. [myId, g5] instead add to g5, because myId is not
                                        // a key in cgDic.
                                        if (noGroup != null)
                                        {
                                            noGroup.count++;
                                        }
                                    }
                                    else
                                    {
                                        foreach (Contact.GroupMember gm in contact.groupsMember)
                                        {
                                            // Memberships in groups outside cgDic, such as other
                                            // accounts' groups or the my-contacts group, are
                                            // ignored. A contact in two listed groups adds one to
                                            // each.
                                            if (cgDic.ContainsKey(gm.group_id))
                                            {
                                                cgDic[gm.group_id].count++;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //联系人未分组联系人数
                                    if (noGroup != null)
                                    {
                                        noGroup.count++;
                                    }
                                }
                            }
                            else
                            {
                                if (noGroup != null)
                                {
                                    noGroup.count++;
                                }
                            }

                            // Every contact that passed the account check is counted once here,
                            // whatever its group memberships.
                            cg.count++;//所有联系人数

                            if (contact.person != null && contact.person.starred == "1")
                            {
                                starContactGroup.count++;//收藏联系人数
                            }

                            // Convert.ToInt32 turns a null times_contacted into 0. Non-numeric
                            // text throws and ends the loop through the catch below.
                            if (contact.person != null && Convert.ToInt32(contact.person.times_contacted) > 0)
                            {
                                oftenContactGroup.count++;//常用联系人数
                            }

                            if (contact.phones != null && contact.phones.Count > 0)
                            {
                                phoneContactGroup.count++;//电话联系人数
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Counts gathered before the exception are kept, and the partly filled list is
                // still returned.
                LogEx.ERROR("[Contact]", ex.Message + ex.StackTrace);
            }
            return contactGroupList;
        }
    }
}
