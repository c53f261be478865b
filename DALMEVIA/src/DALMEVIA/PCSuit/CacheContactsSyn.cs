/*
 * Keeps one process-wide in-memory copy of a phone's contacts, groups, accounts and ringtones.
 * After each query, update, insert and delete, it patches that copy so it matches the device
 * without a full reload. Full loads come in through ReplaceExistList or InsertBatchContacts.
 * Targeted changes find the affected contact or group by its _id and then merge, insert or remove
 * in place. Most list changes happen under one shared lock object, which readers fetch through
 * GetLockObject, and each change that lands ends with CallbackEvent(null) from the CacheWatcher
 * base. The getters hand out the live lists, not copies.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CoreUtils.Common;
using CoreUtils.Consts;

namespace DALMEVIA.PCSuit
{
    /*
     * 需要做缓存刷新的情况（包括系统联系人数据库变化和改变PCSuit来源的联系人数据库）
     * 1.查询完成后 加一个callback 用于刷新缓存
     * 2.Insert插入；
     * 3.Delete删除；
     * 4.Update更新
     */
    public class CacheContactsSyn : CacheWatcher
    {        
        /// <summary>
        /// The single shared cache, created by GetInstance on its first call and returned unchanged
        /// afterwards.
        /// </summary>
        private static CacheContactsSyn instance = null;

        /// <summary>
        /// Cached contacts, kept in name order by InsertCacheContacts. It stays null until a full
        /// load or a first insert sets it, and becomes null again when a person-level delete
        /// arrives with a null id. Every method checks it for null before use.
        /// </summary>
        private List<Contact> contactsList = null;

        /// <summary>
        /// Cached groups. Null until loaded or until the first InsertCacheGroups, and set back to
        /// null by a group delete with a null id.
        /// </summary>
        private List<Group> groupsList = null;

        /// <summary>
        /// Cached accounts, written only by ReplaceExistList and InsertBatchContacts.
        /// </summary>
        private List<ContactAccount> contactAcountsList = null;

        /// <summary>
        /// Cached ringtones from internal and external storage, written only by ReplaceExistList
        /// and InsertBatchContacts.
        /// </summary>
        private List<Contact.Ringtone> ringtonesList = null;

        /// <summary>
        /// Monitor taken around list changes and handed to readers through GetLockObject, so a
        /// reader that enumerates under it never sees a list half changed.
        /// </summary>
        private object lockObj = null;

        #region 实现单例模式

        /// <summary>
        /// 实现联系人的单例模式
        /// </summary>
        /// <returns>instance 联系人单例</returns>
        public static CacheContactsSyn GetInstance()
        {
            //检查instance所引用的对象是否为空
            //如果为空，则表示还没有创建CacheContactsSyn类的实例，需要创建一个该类的实例，并赋给变量instance。
            if (instance == null)
            {
                // Built on first use only. Every later call gets this same object, so all callers
                // share one cache.
                instance = new CacheContactsSyn();
            }
            return instance;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private CacheContactsSyn()
        {


            // Created once here and never replaced, because every change and every locking reader
            // must use the same monitor.
            lockObj = new object();

        }
        #endregion

        #region 由Query刷新执行的缓存更新 ReplaceExistedCacheContacts

        /// <summary>
        /// 刷新后，根据情况刷新List中的数据
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="newContact"></param>
        public void ReplaceExistedCacheContacts(string errorMessage, Contact newContact)
        {
            // A non-null errorMessage means the query failed. That path logs and throws instead of
            // touching the cache.
            if (errorMessage == null)
            {
                if (contactsList != null && newContact != null)
                {

                    // Linear scan by person _id, and only the first match is replaced. If no
                    // cached contact has that id, the new contact is not added and no callback
                    // fires.
                    for (int i = 0; i < contactsList.Count; i++)
                    {
                        if (contactsList[i].person != null && newContact.person != null && contactsList[i].person._id == newContact.person._id)
                        {

                            // RemoveAt then Insert at the same index swaps the entry without
                            // moving its neighbours, so the name order built by
                            // InsertCacheContacts is kept. Both steps sit under one lock so a
                            // reader never sees the list one element short.
                            lock (lockObj)
                            {
                                contactsList.RemoveAt(i);
                                contactsList.Insert(i, newContact);
                            }

                            // Returning right after the callback means only one entry is swapped
                            // and only one notification is sent.
                            CallbackEvent(null);
                            return;
                        }

                    }
                }
                else
                {
                    // Reached when the list or the new contact is null. It logs which one and
                    // leaves the cache as it is.
                    LogEx.ERROR("[Cache]", "Query One person may ERROR in AllContactQueryAdapter!");

                    if (contactsList == null)
                    {
                        LogEx.ERROR("[Cache]", "ContactsList is null");
                    }
                    else if (newContact == null)
                    {
                        LogEx.ERROR("[Cache]", "New Contact is Null");
                    }

                }
            }
            else
            {
                LogEx.ERROR("[Cache]", "Error Message show in Query!");
                // The thrown message is a resource string, not errorMessage.
                throw new Exception(PCSuit.Properties.ResourcesContact.Contact_Refresh_Update);
            }
        }
        #endregion

        #region 由Update刷新执行的缓存更新
        /// <summary>
        /// 根据情况刷新List中的数据
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="newContact"></param>
        public void UpdateCacheContacts(string errorMessage, Contact newContact, bool isRemoveRingtone, AndroidOS.APILevel apiLevel)
        {
            if (errorMessage == null)
            {
                // With nothing cached yet or no new contact, the update is skipped and only a log
                // line is written.
                if (contactsList != null && newContact != null)
                {

                    for (int i = 0; i < contactsList.Count; i++)
                    {
                        // contacts refers to the same object the list holds, so the merge below
                        // changes the cached entry directly.
                        Contact contacts = contactsList[i];

                        if (contacts.person != null && newContact.person != null && contacts.person._id == newContact.person._id)
                        {
                            try
                            {
                                lock (lockObj)
                                {
                                    // Merges newContact's non-null fields and rows into the cached
                                    // contact; the rules are on UpdateCacheContact.
                                    UpdateCacheContact(ref contacts, newContact, apiLevel);
                                    // A ringtone set with the update replaces the cached one; a
                                    // removed ringtone clears it.
                                    if (newContact.ringtone != null || isRemoveRingtone)
                                    {
                                        // isRemoveRingtone wins over a ringtone carried in
                                        // newContact: with both set, the cached ringtone becomes
                                        // null. With neither set, the cached ringtone is left
                                        // alone.
                                        contacts.ringtone = isRemoveRingtone ? null : newContact.ringtone;
                                    }
                                }
                                // Reached only if the merge did not throw. An exception is logged
                                // and swallowed below, so no callback fires and the cached contact
                                // keeps whatever part of the merge was already applied.
                                CallbackEvent(null);
                            }
                            catch (Exception ex)
                            {
                                LogEx.ERROR("[Cache]", "Messsage: " + ex.Message + "; Stack: " + ex.StackTrace);
                            }

                            // Stops at the first matching contact whether or not the merge
                            // succeeded.
                            break;
                        }
                    }
                }
                else
                {
                    // Logged when the list or the new contact is null; the cache is not changed.
                    LogEx.ERROR("[Cache]", "Not Need to Update");
                }
            }
            else
            {
                LogEx.ERROR("[Cache]", "Error Message show in UpdateCacheContacts! Message: " + errorMessage);
                // As in ReplaceExistedCacheContacts, the caller gets the resource message and the
                // real errorMessage only reaches the log.
                throw new Exception(PCSuit.Properties.ResourcesContact.Contact_Refresh_Update);
            }
        }

        /// <summary>
        /// 型变过程，把新旧联系人联系在一起
        /// </summary>
        /// <param name="oldContacts"></param>
        /// <param name="newContacts"></param>
        private void UpdateCacheContact(ref Contact oldContacts, Contact newContacts, AndroidOS.APILevel apiLevel)
        {
            // Merges a partial contact into a cached one. For every field, null means "no change",
            // and for type fields -1 means the same. A delta carrying only a new phone number
            // therefore leaves names, notes and other rows as they are. The object oldContacts
            // points to is changed, but the reference itself is never reassigned.
            if (newContacts == null)
            {
                return;
            }

            // oldContacts.person is written without its own check. The only caller gets here after
            // matching both persons by _id, which needs both to be set.
            if (newContacts.person != null)
            {
                if (newContacts.person.primary_phone_id != null)
                {
                    oldContacts.person.primary_phone_id = newContacts.person.primary_phone_id;
                }

                if (newContacts.person.primary_email_id != null)
                {
                    oldContacts.person.primary_email_id = newContacts.person.primary_email_id;
                }

                if (newContacts.person.starred != null)
                {
                    oldContacts.person.starred = newContacts.person.starred;
                }

                if (newContacts.person.times_contacted != null)
                {
                    oldContacts.person.times_contacted = newContacts.person.times_contacted;
                }

                if (newContacts.person.account_name != null)
                {
                    oldContacts.person.account_name = newContacts.person.account_name;
                }

                if (newContacts.person.account_type != null)
                {
                    oldContacts.person.account_type = newContacts.person.account_type;
                }
            }

            if (newContacts.name != null)
            {
                // A name in the delta is merged into the cached one. If the cached contact had no
                // name, an empty Name is created first, so its _id and value then come only from
                // the delta.
                if (oldContacts.name == null)
                {
                    oldContacts.name = new Contact.Name();
                }

                if (newContacts.name._id != null)
                {
                    oldContacts.name._id = newContacts.name._id;
                }

                if (newContacts.name.value != null)
                {
                    oldContacts.name.value = newContacts.name.value;
                }
            }

            if (newContacts.note != null)
            {
                // The note follows the same create-then-merge rule as the name.
                if (oldContacts.note == null)
                {
                    oldContacts.note = new Contact.Note();
                }

                if (newContacts.note._id != null)
                {
                    oldContacts.note._id = newContacts.note._id;
                }

                if (newContacts.note.value != null)
                {
                    oldContacts.note.value = newContacts.note.value;
                }
            }

            // Reset to true for each incoming row. It turns false when a cached row with the same
            // _id is found and updated; if still true, the incoming row is appended.
            bool flagInsert = true;
            //Address
            if (newContacts.addresses != null && newContacts.addresses.Count > 0)
            {
                // Each row list below (addresses, companies, emails, group memberships, IMs,
                // phones, photos) follows one pattern. Rows match by _id, a matching cached row
                // takes the delta's non-null fields, and an unmatched row is appended as the same
                // object. Null or empty delta lists change nothing, so no row is removed here;
                // removals go through DeleteCacheContactsItem.
                foreach (Contact.Address item_new in newContacts.addresses)
                {
                    flagInsert = true;


                    if (oldContacts.addresses != null)
                    {

                        foreach (Contact.Address item_old in oldContacts.addresses)
                        {
                            // _id holds strings compared by value, so a delta row with _id "12"
                            // updates the cached row with _id "12" even though they are different
                            // objects.
                            if (item_new._id == item_old._id)
                            {
                                if (item_new.addr != null)
                                {
                                    item_old.addr = item_new.addr;
                                }

                                // -1 marks the type as not set in the delta. Any other value,
                                // including 0, overwrites the cached type.
                                if (item_new.type != -1)
                                {
                                    item_old.type = item_new.type;
                                }

                                if (item_new.label != null)
                                {
                                    item_old.label = item_new.label;
                                }
                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With no cached addresses, a new list is made. Since nothing can match in
                        // it, the incoming row is appended just below.
                        oldContacts.addresses = new List<Contact.Address>();

                    }
                    if (flagInsert)
                    {
                        oldContacts.addresses.Add(item_new);
                    }

                }

            }

            //Company
            if (newContacts.companies != null && newContacts.companies.Count > 0)
            {
                foreach (Contact.Company item_new in newContacts.companies)
                {
                    flagInsert = true;
                    if (oldContacts.companies != null)
                    {

                        foreach (Contact.Company item_old in oldContacts.companies)
                        {
                            if (item_new._id == item_old._id)
                            {
                                if (item_new.name != null)
                                {
                                    item_old.name = item_new.name;
                                }

                                if (item_new.type != -1)
                                {
                                    item_old.type = item_new.type;
                                }

                                if (item_new.label != null)
                                {
                                    item_old.label = item_new.label;
                                }
                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Same as for addresses: a missing list is created and the unmatched
                        // company is appended.
                        oldContacts.companies = new List<Contact.Company>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.companies.Add(item_new);
                    }

                }
            }
            //Email
            if (newContacts.emails != null && newContacts.emails.Count > 0)
            {

                // Email rows merge address, type and label by the same _id rule.
                foreach (Contact.Email item_new in newContacts.emails)
                {
                    flagInsert = true;
                    if (oldContacts.emails != null)
                    {

                        foreach (Contact.Email item_old in oldContacts.emails)
                        {
                            if (item_new._id == item_old._id)
                            {
                                if (item_new.address != null)
                                {
                                    item_old.address = item_new.address;
                                }

                                if (item_new.type != -1)
                                {
                                    item_old.type = item_new.type;
                                }

                                if (item_new.label != null)
                                {
                                    item_old.label = item_new.label;
                                }
                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        oldContacts.emails = new List<Contact.Email>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.emails.Add(item_new);
                    }

                }

            }

            //GroupMember
            if (newContacts.groupsMember != null && newContacts.groupsMember.Count > 0)
            {
                foreach (Contact.GroupMember item_new in newContacts.groupsMember)
                {
                    flagInsert = true;

                    if (oldContacts.groupsMember != null)
                    {
                        foreach (Contact.GroupMember item_old in oldContacts.groupsMember)
                        {
                            if (item_new._id == item_old._id)
                            {
                                // Group memberships have no type or label, only personID and
                                // group_id to merge.
                                if (item_new.personID != null)
                                {
                                    item_old.personID = item_new.personID;
                                }

                                if (item_new.group_id != null)
                                {
                                    item_old.group_id = item_new.group_id;
                                }

                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        oldContacts.groupsMember = new List<Contact.GroupMember>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.groupsMember.Add(item_new);
                    }

                }
            }

            //IM
            if (newContacts.ims != null && newContacts.ims.Count > 0)
            {
                foreach (Contact.InstanceMessage item_new in newContacts.ims)
                {
                    flagInsert = true;
                    if (oldContacts.ims != null)
                    {
                        foreach (Contact.InstanceMessage item_old in oldContacts.ims)
                        {
                            if (item_new._id == item_old._id)
                            {
                                if (item_new.msg != null)
                                {
                                    item_old.msg = item_new.msg;
                                }

                                if (item_new.type != -1)
                                {
                                    item_old.type = item_new.type;
                                }

                                // IM rows also carry aux, merged under the same non-null rule as
                                // msg and label.
                                if (item_new.aux != null)
                                {
                                    item_old.aux = item_new.aux;
                                }

                                if (item_new.label != null)
                                {
                                    item_old.label = item_new.label;
                                }
                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        oldContacts.ims = new List<Contact.InstanceMessage>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.ims.Add(item_new);
                    }

                }
            }

            //Phone
            if (newContacts.phones != null && newContacts.phones.Count > 0)
            {
                // On Android 1.5 and 1.6, a contact with no primary phone takes the first phone of
                // the delta as its primary before the merge. For example, a cached primary of null
                // and delta phone ids "7" and "9" give primary "7", whether or not "7" was already
                // cached.
                if (apiLevel == AndroidOS.APILevel.ANDROID_1_5 || apiLevel == AndroidOS.APILevel.ANDROID_1_6)
                {
                    if (oldContacts.person != null && oldContacts.person.primary_phone_id == null)
                    {
                        oldContacts.person.primary_phone_id = newContacts.phones[0]._id;
                    }
                }


                foreach (Contact.Phone item_new in newContacts.phones)
                {
                    flagInsert = true;

                    if (oldContacts.phones != null)
                    {


                        foreach (Contact.Phone item_old in oldContacts.phones)
                        {
                            // Phone rows merge number, type and label; an unmatched phone is
                            // appended after existing ones.
                            if (item_new._id == item_old._id)
                            {
                                if (item_new.number != null)
                                {
                                    item_old.number = item_new.number;
                                }

                                if (item_new.type != -1)
                                {
                                    item_old.type = item_new.type;
                                }

                                if (item_new.label != null)
                                {
                                    item_old.label = item_new.label;
                                }
                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        oldContacts.phones = new List<Contact.Phone>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.phones.Add(item_new);
                    }

                }
            }

            //Photos
            if (newContacts.photos != null && newContacts.photos.Count > 0)
            {
                foreach (Contact.Photo item_new in newContacts.photos)
                {
                    flagInsert = true;
                    if (oldContacts.photos != null)
                    {


                        foreach (Contact.Photo item_old in oldContacts.photos)
                        {
                            if (item_new._id == item_old._id)
                            {
                                // Photo rows merge data and path, each only when present in the
                                // delta.
                                if (item_new.data != null)
                                {
                                    item_old.data = item_new.data;
                                }

                                if (item_new.path != null)
                                {
                                    item_old.path = item_new.path;
                                }

                                flagInsert = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        oldContacts.photos = new List<Contact.Photo>();
                    }
                    if (flagInsert)
                    {
                        oldContacts.photos.Add(item_new);
                    }

                }
            }
        }

        /// <summary>
        /// 插入GroupMember进Contacts Person里面
        /// </summary>
        /// <param name="newContactGroupMember"></param>
        public void InsertGroupMembertoCacheContacts(Contact.GroupMember newContactGroupMember)
        {
            // When no cached contact has the member's personID, nothing is logged: the member is
            // dropped and no callback fires.
            if (contactsList != null && newContactGroupMember != null)
            {
                for (int i = 0; i < contactsList.Count; i++)
                {
                    // Matches the contact's person _id against the membership's personID, and
                    // appends to the first match only.
                    if (contactsList[i] != null && contactsList[i].person != null && newContactGroupMember != null && contactsList[i].person._id == newContactGroupMember.personID)
                    {
                        if (contactsList[i].groupsMember == null)
                        {
                            contactsList[i].groupsMember = new List<Contact.GroupMember>();
                        }

                        lock (lockObj)
                        {
                            // Appended without checking whether a membership with the same _id is
                            // already cached, so sending one twice stores it twice.
                            contactsList[i].groupsMember.Add(newContactGroupMember);
                        }
                        CallbackEvent(null);
                        return;
                    }
                }
            }
            else
            {
                // Logged only when the list or the argument is null.
                LogEx.ERROR("[Cache]", "UpdateCacheContacts(ref List<Contact> contactsList, List<Contact.GroupMember> newContactGroupMember) ERROR in AllContactQueryAdapter!");
            }
        }

        /// <summary>
        /// UpdateCacheGroups
        /// </summary>
        /// <param name="newGroup"></param>
        public void UpdateCacheGroups(Group newGroup)
        {
            // With no groups cached or a null group, nothing changes and no callback fires.
            if (groupsList != null && newGroup != null)
            {
                for (int i = 0; i < groupsList.Count; i++)
                {
                    Group group = groupsList[i];
                    if (group != null && group._id == newGroup._id)
                    {
                        lock (lockObj)
                        {
                            // group is the list's own object, so the merge changes the cached
                            // group in place.
                            UpdateCacheGroup(ref group, newGroup);
                        }

                        CallbackEvent(null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// UpdateCacheGroup
        /// </summary>
        /// <param name="oldGroup"></param>
        /// <param name="newGroup"></param>
        private void UpdateCacheGroup(ref Group oldGroup, Group newGroup)
        {
            if (newGroup != null && oldGroup != null)
            {
                // As with contacts, only the non-null fields of newGroup overwrite the cached
                // group.
                if (newGroup.account_name != null)
                {
                    oldGroup.account_name = newGroup.account_name;
                }

                if (newGroup.account_type != null)
                {
                    oldGroup.account_type = newGroup.account_type;
                }

                if (newGroup.name != null)
                {
                    oldGroup.name = newGroup.name;
                }

                if (newGroup.should_sync != null)
                {
                    oldGroup.should_sync = newGroup.should_sync;
                }

                if (newGroup.system_id != null)
                {
                    oldGroup.system_id = newGroup.system_id;
                }
            }
        }

        #endregion

        #region 由Insert刷新执行的缓存更新

        /// <summary>
        /// 插入到缓存中 根据名称插入到正确位置 并返回所コ人的ID
        /// </summary>
        /// <param name="newContact"></param>
        /// <returns></returns>
        public string InsertCacheContacts(Contact newContact)
        {
            // The returned id is newContact.person._id, or null when the contact or its person is
            // missing. It is returned on every path.
            string id = null;
            if (newContact != null && newContact.person != null)
            {
                id = newContact.person._id;
            }
            if (contactsList != null && contactsList.Count > 0)
            {
                if (newContact != null && newContact.name != null)
                {

                    // Set of cached person ids, used only for the duplicate check below and
                    // discarded after it.
                    Hashtable table = new Hashtable();


                    foreach (Contact item in contactsList)
                    {
                        if (item != null && item.person != null)
                        {
                            if (!table.ContainsKey(item.person._id))
                            {
                                table.Add(item.person._id, null);
                            }
                        }
                    }

                    // If a contact with this person _id is already cached, the cache is left
                    // unchanged and no callback fires, but the caller still gets the id.
                    if (id != null && table.ContainsKey(id))
                    {
                        return id;
                    }

                    bool flagInset = false;
                    for (int i = 0; i < contactsList.Count; i++)
                    {

                        if (newContact.name != null)
                        {
                            // Finding the position takes two steps. First, skip the leading
                            // contacts that have no name value. Then pass each named contact whose
                            // name sorts before the new one, using culture-aware string.CompareTo.
                            // For example, with names [null, "Ann", "Bob", "Dan"] and new "Cat", i
                            // skips index 0, passes Ann and Bob, and stops at Dan with i = 3, so
                            // the contact goes in before Dan.
                            while (i < contactsList.Count && (contactsList[i].name == null || contactsList[i].name.value == null))
                            {
                                i++;
                            }
                            // An equal name gives 0 and stops the scan, so a new contact lands
                            // before existing ones with the same name. A null new name value
                            // compares as smaller than any string, so such a contact lands right
                            // after the unnamed prefix.
                            while (i < contactsList.Count && contactsList[i].name != null && contactsList[i].name.value != null && contactsList[i].name.value.CompareTo(newContact.name.value) == -1)
                            {
                                i++;
                            }

                            // The insert happens on the first pass, and the break below ends the
                            // loop, so i is only advanced by the two while loops.
                            lock (lockObj)
                            {
                                flagInset = true;
                                contactsList.Insert(i, newContact);
                            }

                            break;
                        }
                    }

                    // Falls back to appending at the end, under the lock, when no position was
                    // chosen.
                    if (!flagInset)
                    {
                        lock (lockObj)
                        {
                            contactsList.Add(newContact);
                        }
                    }

                    table.Clear();
                    table = null;
                }
                else
                {
                    // A contact without a name is appended at the end, with no ordering and
                    // outside the lock.
                    contactsList.Add(newContact);
                }
            }
            else
            {
                // A missing or empty list is replaced by a new one holding just this contact.
                contactsList = new List<Contact>();
                contactsList.Add(newContact);
            }

            // Fires on every path that reaches here, including both appends and the new-list case.
            CallbackEvent(null);
            return id;
        }

        /// <summary>
        /// InsertCacheGroups
        /// </summary>
        /// <param name="newGroup"></param>
        public void InsertCacheGroups(Group newGroup)
        {
            // newGroup is stored as given, with no null or duplicate check, and groups are not
            // kept sorted.
            if (groupsList != null)
            {
                lock (lockObj)
                {
                    groupsList.Add(newGroup);

                }
            }
            else
            {

                lock (lockObj)
                {
                    groupsList = new List<Group>();
                    groupsList.Add(newGroup);
                }
            }

            CallbackEvent(null);

        }
        #endregion

        #region 由Delete刷新执行的缓存更新

        /// <summary>
        /// 删除Contacts
        /// </summary>
        /// <param name="mimeType"></param>
        /// <param name="ids"></param>
        /// <param name="apiLevel"></param>
        public void DeleteCacheContacts(string mimeType, string[] ids, AndroidOS.APILevel apiLevel)
        {
            // Sends one callback for the whole batch after every id is processed. A null array
            // changes nothing and sends no callback.
            if (ids != null)
            {
                foreach (string id in ids)
                {
                    DeleteCacheContactsItem(mimeType, id, apiLevel);
                }
                CallbackEvent(null);
            }
        }

        /// <summary>
        /// 删除Contacts
        /// </summary>
        /// <param name="mimeType"></param>
        /// <param name="id"></param>
        /// <param name="apiLevel"></param>
        public void DeleteCacheContacts(string mimeType, string id, AndroidOS.APILevel apiLevel)
        {
            // Unlike the array form, this always sends a callback, even when nothing matched.
            DeleteCacheContactsItem(mimeType, id, apiLevel);
            CallbackEvent(null);
        }


        private void DeleteCacheContactsItem(string mimeType, string id, AndroidOS.APILevel apiLevel)
        {
            // The mime type "Invalid" changes nothing.
            if (mimeType == "Invalid")
            {
                return;
            }

            if (contactsList != null)
            {
                // Scans contacts in order. With a non-null id, the first contact holding a
                // matching row loses that row and isBreak ends the scan. With a null id, a data
                // kind is cleared on every contact that has it, while a person-level type drops
                // the whole list.
                for (int i = 0; i < contactsList.Count; i++)
                {
                    Contact contacts = contactsList[i];

                    bool isBreak = false;

                    // The mime type picks what the id refers to: the whole person for the people
                    // URI and raw_contact, or one kind of data row otherwise.
                    switch (mimeType)
                    {
                        case "content://contacts/people":
                        case "vnd.android.cursor.item/raw_contact":
                            {
                                if (contacts.person != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            // A null id with a person mime type drops the entire
                                            // contact list. isBreak must end the scan here,
                                            // because contactsList is now null and the loop
                                            // condition reads its Count.
                                            contactsList = null;
                                        }
                                        isBreak = true;
                                        break;
                                    }
                                    if (contacts.person._id == id)
                                    {
                                        lock (lockObj)
                                        {
                                            // isBreak ends the scan right after this removal, so
                                            // the shifted indices are never read.
                                            contactsList.Remove(contacts);
                                        }
                                        isBreak = true;
                                    }
                                }

                                break;
                            }
                        case "vnd.android.cursor.item/organization":
                            {
                                if (contacts.companies != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.companies = null;
                                        }

                                        // This break leaves only the switch. isBreak stays false,
                                        // so the scan goes on and clears companies on the next
                                        // contact too.
                                        break;
                                    }

                                    for (int j = 0; j < contacts.companies.Count; j++)
                                    {
                                        if (contacts.companies[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.companies.Remove(contacts.companies[j]);
                                            }
                                            isBreak = true;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        case "vnd.android.cursor.item/phone_v2":
                            {
                                if (contacts.phones != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.phones = null;
                                        }

                                        break;
                                    }


                                    for (int j = 0; j < contacts.phones.Count; j++)
                                    {
                                        if (contacts.phones[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.phones.Remove(contacts.phones[j]);
                                            }

                                            isBreak = true;
                                            break;
                                        }
                                    }

                                    // After the search, a contact left with no phones loses its
                                    // primary phone id.
                                    if (contacts.phones.Count == 0)
                                    {
                                        contacts.person.primary_phone_id = null;
                                    }
                                    else if (apiLevel == AndroidOS.APILevel.ANDROID_1_5 || apiLevel == AndroidOS.APILevel.ANDROID_1_6)
                                    {
                                        // On Android 1.5 and 1.6, deleting the primary phone
                                        // promotes the first remaining one. For example, phones
                                        // "3", "5", "8" with primary "3": deleting "3" makes "5"
                                        // primary.
                                        if (contacts.person.primary_phone_id == id)
                                        {
                                            if (contacts.phones.Count > 0)
                                            {
                                                lock (lockObj)
                                                {
                                                    contacts.person.primary_phone_id = contacts.phones[0]._id;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        case "vnd.android.cursor.item/postal-address_v2":
                            {
                                if (contacts.addresses != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.addresses = null;
                                        }

                                        break;
                                    }


                                    for (int j = 0; j < contacts.addresses.Count; j++)
                                    {
                                        if (contacts.addresses[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.addresses.Remove(contacts.addresses[j]);
                                            }
                                            isBreak = true;
                                            break;
                                        }
                                    }
                                }

                                break;
                            }
                        case "vnd.android.cursor.item/email_v2":
                            {
                                if (contacts.emails != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.emails = null;
                                        }

                                        break;
                                    }


                                    for (int j = 0; j < contacts.emails.Count; j++)
                                    {
                                        if (contacts.emails[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.emails.Remove(contacts.emails[j]);
                                            }
                                            isBreak = true;
                                            break;
                                        }
                                    }

                                    // A contact left with no emails loses its primary email id.
                                    // Unlike phones, no other email is promoted.
                                    if (contacts.emails.Count == 0)
                                    {
                                        contacts.person.primary_email_id = null;
                                    }
                                }
                                break;
                            }
                        case "vnd.android.cursor.item/im":
                            {
                                if (contacts.ims != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.ims = null;
                                        }

                                        break;
                                    }


                                    for (int j = 0; j < contacts.ims.Count; j++)
                                    {
                                        if (contacts.ims[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.ims.Remove(contacts.ims[j]);
                                            }
                                            isBreak = true;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        case "vnd.android.cursor.item/photo":
                            {
                                if (contacts.photos != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.photos = null;
                                        }

                                        break;
                                    }


                                    for (int j = 0; j < contacts.photos.Count; j++)
                                    {
                                        if (contacts.photos[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.photos.Remove(contacts.photos[j]);
                                            }
                                            isBreak = true;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        case "vnd.android.cursor.item/group_membership":
                            {
                                if (contacts.groupsMember != null)
                                {
                                    if (id == null)
                                    {
                                        lock (lockObj)
                                        {
                                            contacts.groupsMember = null;
                                        }

                                        break;
                                    }

                                    for (int j = 0; j < contacts.groupsMember.Count; j++)
                                    {
                                        if (contacts.groupsMember[j]._id == id)
                                        {
                                            lock (lockObj)
                                            {
                                                contacts.groupsMember.Remove(contacts.groupsMember[j]);
                                            }

                                            isBreak = true;
                                            break;
                                        }
                                    }

                                }
                                break;
                            }
                        // Unlisted mime types, including the group type, leave every contact
                        // untouched.
                        default:
                            break;
                    }

                    if (isBreak)
                    {
                        break;
                    }
                }
            }

            // Group deletes act on groupsList itself, not on the contacts' memberships. A null id
            // drops the whole list and returns.
            if (groupsList != null && mimeType == "vnd.android.cursor.item/group")
            {
                if (id == null)
                {
                    lock (lockObj)
                    {
                        groupsList = null;
                    }

                    return;
                }
                // Unlike the contact scan, this loop does not stop at the first matching group.
                for (int i = 0; i < groupsList.Count; i++)
                {
                    if (groupsList[i]._id == id)
                    {
                        lock (lockObj)
                        {
                            groupsList.Remove(groupsList[i]);
                        }

                    }
                }
            }
        }
        #endregion

        #region 后台刷新的缓存更新

        /// <summary>
        /// 替换现有的列表
        /// </summary>
        /// <param name="newContactsList"></param>
        /// <param name="newGroupsList"></param>
        /// <param name="newContactAccountsList"></param>
        public void ReplaceExistList(List<Contact> newContactsList, List<Group> newGroupsList, List<ContactAccount> newContactAccountsList, List<Contact.Ringtone> newRingtones)
        {
            // All four lists are swapped together under one lock, so a reader holding it sees
            // either the old set or the new one. The lists passed in are stored by reference, so
            // later changes the caller makes to them show up in the cache.
            lock (lockObj)
            {
                contactsList = newContactsList;
                groupsList = newGroupsList;
                this.contactAcountsList = newContactAccountsList;
                this.ringtonesList = newRingtones;
            }

            CallbackEvent(null);
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="newContacts"></param>
        /// <param name="newGroups"></param>
        /// <param name="newAccounts"></param>
        public void InsertBatchContacts(List<Contact> newContacts, List<Group> newGroups, List<ContactAccount> newAccounts, List<Contact.Ringtone> newRingtones)
        {

            // Appends rather than replaces, creating missing lists and skipping null arguments, so
            // data loaded in parts builds up the full cache. Nothing is de-duplicated or sorted,
            // so passing the same data twice stores every entry twice.
            lock (lockObj)
            {
                if (newContacts != null)
                {
                    if (contactsList == null)
                    {
                        contactsList = new List<Contact>();
                    }
                    contactsList.AddRange(newContacts);
                }

                if (newGroups != null)
                {

                    if (groupsList == null)
                    {
                        groupsList = new List<Group>();
                    }
                    groupsList.AddRange(newGroups);
                }

                if (newAccounts != null)
                {
                    if (contactAcountsList == null)
                    {
                        contactAcountsList = new List<ContactAccount>();
                    }
                    contactAcountsList.AddRange(newAccounts);
                }

                if (newRingtones != null)
                {
                    if (ringtonesList == null)
                    {
                        ringtonesList = new List<Contact.Ringtone>();
                    }
                    ringtonesList.AddRange(newRingtones);
                }
            }

            // One callback for the whole batch, sent after the lock is released.
            CallbackEvent(null);
        }
        #endregion


        #region GetListFunctions

        /// <summary>
        /// 获取联系人list
        /// </summary>
        /// <returns></returns>
        public List<Contact> GetContactsList()
        {
            // Returns the live list, not a copy. It may be null and can be replaced or nulled by
            // later calls, so a caller that enumerates it should hold GetLockObject.
            return this.contactsList;
        }

        /// <summary>
        /// 获取群组list
        /// </summary>
        /// <returns></returns>
        public List<Group> GetGroupsList()
        {
            // Live group list, possibly null; the same locking applies as for contacts.
            return this.groupsList;
        }

        /// <summary>
        /// 获取账户list
        /// </summary>
        /// <returns></returns>
        public List<ContactAccount> GetContactAccountsList()
        {
            // Live account list, null until a full or batch load supplies one.
            return this.contactAcountsList;
        }

        /// <summary>
        /// The phone's ringtones, internal and external storage (Ringtone.isInternal).
        /// </summary>
        public List<Contact.Ringtone> GetRingtoneList()
        {
            // Live ringtone list, possibly null.
            return this.ringtonesList;
        }

        public List<Contact.Ringtone> GetRingtoneInternalList()
        {
            // Reads the field once, so a ReplaceExistList running alongside cannot swap it between
            // the null check and the filter. FindAll builds a new list, so the result can be kept
            // and changed freely. For example, [internal A, null, external B] gives [A].
            List<Contact.Ringtone> ringtones = this.ringtonesList;
            return ringtones == null ? null : ringtones.FindAll(r => r != null && r.isInternal);
        }

        /// <summary>
        /// The lock taken around changes to the lists, for readers that enumerate them.
        /// </summary>
        public object GetLockObject()
        {
            // Returns the same object on every call, set in the constructor.
            return lockObj;
        }
        #endregion
    }


}
