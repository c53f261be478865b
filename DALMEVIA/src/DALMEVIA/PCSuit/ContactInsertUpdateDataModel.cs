/*
 * Builds and sends insert and update commands that write a contact's fields to the Android side,
 * one message per field row. The public InsertUpdate methods turn one kind of field (person row,
 * name, note, nickname, phone, email, address, IM, company, group membership, photo, ringtone)
 * into a content array, choose a target table and pass it on. SendRawDataInternal then asks
 * SQLBuilder for an insert command when no row id is known, or an update command against URI/id
 * when one is. Before a command is sent, its message id goes into the caller's id list and into
 * two shared Hashtables that map it to a MIME or URI string and to the field's list index. If
 * SendData reports failure, all three entries are removed again. The single instance creates those
 * two tables and hands them to its first caller through ref parameters, so both sides work on the
 * same tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using CoreUtils.Consts;
using CoreUtils.Network.TCP;
using CoreUtils.Network;
using CoreUtils.Common;

using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Keeps the message-id bookkeeping for contact writes and sends every command through
    /// SendData, locking each collection separately while it adds or removes an entry.
    /// </summary>
    public class ContactInsertUpdateDataModel : AdapterParent
    {
        /// <summary>
        /// Table catalogue taken from AndroidDataTables.getInstance(); GetTable(type) supplies the
        /// URI, the column names (InsertUpdateContents) and the parallel column types
        /// (InsertUpdateContentTypes) used to build the SQLBuilder commands.
        /// </summary>
        private AndroidDataTables contactsItemValue;
        private GlobalException globalException;
        /// <summary>
        /// Maps a sent message id to the position of its field in the list it came from, for
        /// example 2 for the third phone; single-value fields register 0.
        /// </summary>
        private Hashtable messageMapTableIndex;
        private Hashtable messageMapAndroidMinetype;
        /// <summary>
        /// Status callback passed to GetInstance on first creation; when it is null,
        /// DataTransferStatusCallbak drops the status report.
        /// </summary>
        private IConnectionService.DataTransferStatusCallbak mOnDataCallback = null;

        /// <summary>
        /// Set by the first GetInstance call and reused afterwards.
        /// </summary>
        private static ContactInsertUpdateDataModel instance = null;//必须是静态只有一个实例
        /// <summary>
        /// Fetches globalException before anything else so that the catch block below can use it
        /// for the later lookups.
        /// </summary>
        private ContactInsertUpdateDataModel(IConnectionService.DataTransferStatusCallbak callback, ref Hashtable messageMapTableIndex, ref Hashtable messageMapAndroidMinetype)
        {
            try
            {
                mOnDataCallback = callback;
                globalException = GlobalException.GetInstance();
                contactsItemValue = AndroidDataTables.getInstance();
                // Creates two new empty tables; any Hashtable the caller passed in is discarded,
                // not reused.
                this.messageMapTableIndex = new Hashtable();
                this.messageMapAndroidMinetype = new Hashtable();
                // Writing the new tables back through the ref parameters makes the caller's
                // variables and these fields point to the same Hashtable objects, so entries added
                // here are visible to the caller.
                messageMapTableIndex = this.messageMapTableIndex;
                messageMapAndroidMinetype = this.messageMapAndroidMinetype;
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
            }
        }
        /// <summary>
        /// Does nothing: the shared maps and the callers' id lists keep their entries.
        /// </summary>
        internal void ClearState()
        {
        }
        /// <summary>
        /// 析构函数，当对象被垃圾回收器回收的时候调用此方法
        /// </summary>
        ~ContactInsertUpdateDataModel() 
        {
        }
        /// <summary>
        /// 获得句柄实例
        /// </summary>
        /// <returns></returns>
        internal static ContactInsertUpdateDataModel GetInstance(IConnectionService.DataTransferStatusCallbak callback, ref Hashtable messageMapTableIndex, ref Hashtable messageMapAndroidMinetype)
        {
            // Only the first call constructs the instance and fills the caller's ref Hashtables;
            // later calls return the existing instance and leave the callback and the ref
            // arguments untouched.
            if (instance == null) instance = new ContactInsertUpdateDataModel(callback, ref messageMapTableIndex, ref messageMapAndroidMinetype);

            return instance;
        }
        /// <summary>
        /// 数据发送者通过此方法通知视图模型发送状态
        /// </summary>
        /// <param name="status"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override void DataTransferStatusCallbak(IConnectionService.DataTransferStatus status, byte[] data)
        {
            // Forwards the status unchanged when a callback was given.
            if (mOnDataCallback != null)
            {
                mOnDataCallback(status, data);
            }
        }
        /// <summary>
        /// 接收Android端发送的数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override void OnDataReceived(byte[] data)
        {
        }
        /// <summary>
        /// These notification handlers are empty, so nothing here removes ids from the lists or
        /// maps when a message is sent, received or fails.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
        }
        public override void OnDataSent(int messageId)
        {
        }
        public override void OnDataSendError(int messageId)
        {
        }
        public override void Refresh()
        {
        }
        /// <summary>
        /// Sends one group-membership row per member in list order, using the list position as the
        /// table index, and then stamps personID onto each member. Returns true in every case,
        /// because InsertUpdateGroupMember reports no result.
        /// </summary>
        public bool InsertUpdateGroupMemberInfo(ref Contact contact, AndroidDataTables.Type table, String personID, String raw_id, ref List<int> messageID)
        {
            if (contact != null && contact.groupsMember != null)
            {
                for (int i = 0; i < contact.groupsMember.Count; ++i)
                {
                    InsertUpdateGroupMember(contact.groupsMember[i], table, null, personID, raw_id, ref messageID, i);
                    contact.groupsMember[i].personID = personID;
                }
            }
            return true;
        }

        /// <summary>
        /// Variant for members that already carry a personID: that value is passed as both personID
        /// and raw_id, so on the WHATSAPP table it becomes the first content value. Returns true in
        /// every case.
        /// </summary>
        public bool InsertUpdateGroupMemberInfo(Contact contact, AndroidDataTables.Type table, ref List<int> messageID)
        {
            if (contact != null && contact.groupsMember != null)
            {
                for (int i = 0; i < contact.groupsMember.Count; ++i)
                {
                    InsertUpdateGroupMember(contact.groupsMember[i], table, null, contact.groupsMember[i].personID, contact.groupsMember[i].personID, ref messageID, i);
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the person-level row. On PEOPLE, the display name, notes, starred and primary
        /// phone id go into one row. On RAW_CONTACT, only starred and the account fields go into
        /// the row, while primary phone and email ids are sent as separate updates. A null person
        /// or person._id means insert, tracked through newPersonMessageID and insertMessageIdList;
        /// otherwise it is an update, tracked through messageID and updateMessageIdList. Any other
        /// table value sends nothing.
        /// </summary>
        public void InsertUpdatePeople(Contact contact, String raw_id, AndroidDataTables.Type table, String where, ref int messageID, ref int newPersonMessageID,ref List<int> updateMessageIdList,ref List<int> insertMessageIdList)
        {
            if (contact == null) return;

            Contact.Person person = contact.person;
            Contact.Name name = contact.name;
            Contact.Note note = contact.note;

            //Vcard情况预设值处理
            if (person == null || person._id == null)
            {
                // With no existing row and neither a name nor a note, an empty name is supplied so
                // displayName becomes "" rather than null. On RAW_CONTACT that alone passes the
                // all-null check below and lets a bare new contact be inserted.
                if (name == null && note == null)
                {
                    name = new Contact.Name { value = "" };
                }
            }

            // Both ids are reset to -1 on every call; the byte overload of SendRawDataInternal
            // registers and sends nothing for an id that is still -1 after the command is built.
            messageID = -1;
            newPersonMessageID = -1;
            String displayName = null;

            String notes = null;
            String starred = null;
            String primary_phone_id = null;
            String primary_email_id = null;
            String account_name = null;
            String account_type = null;
            if (person != null)
            {
                starred = person.starred;
                primary_phone_id = person.primary_phone_id;
                primary_email_id = person.primary_email_id;
                account_name = person.account_name;
                account_type = person.account_type;
            }
            if (name != null) 
            {
                displayName = name.value;
            }
            if (note != null) 
            {
                notes = note.value;
            }

            if (table == AndroidDataTables.Type.PEOPLE)
            {
                // The positions must follow the PEOPLE table's InsertUpdateContents columns,
                // because SQLBuilder receives the column and content arrays side by side.
                String[] contents = { displayName, notes, starred, primary_phone_id };
                // A null person id routes this to the insert branch of
                // InsertUpdatePeopleTableInternal.
                InsertUpdatePeopleTableInternal(person != null ? person._id : null, table, "content://contacts/people", contents, where, true, ref messageID, ref newPersonMessageID, ref updateMessageIdList, ref insertMessageIdList);
            }
            else if (table == AndroidDataTables.Type.RAW_CONTACT)
            {
                // Notes are not part of this check. Example: a new contact with a note but no name
                // keeps name null, so displayName is null; with no person, all six values are null
                // and nothing is sent.
                if (displayName == null && starred == null && primary_phone_id == null
                    && primary_email_id == null && account_name == null && account_type == null)
                {
                    //NEW PERSON AND NAME WERE NULLS
                    return;
                }

                if (person == null || person._id == null)
                {
                    //INSERT
                    String[] contents = { null, starred, account_name, account_type };
                    // The first slot stays null on this table, so displayName is not written to
                    // the raw contact row.
                    InsertUpdatePeopleTableInternal(null, AndroidDataTables.Type.RAW_CONTACT, "vnd.android.cursor.item/raw_contact", contents, where, true, ref messageID, ref newPersonMessageID, ref updateMessageIdList, ref insertMessageIdList);
                }
                else
                {
                    //UPDATE
                    if (starred != null || account_name != null || account_type != null)
                    {
                        String[] contents = { null, starred, account_name, account_type };
                        InsertUpdatePeopleTableInternal(person._id, AndroidDataTables.Type.RAW_CONTACT, "vnd.android.cursor.item/raw_contact", contents, where, true, ref messageID, ref newPersonMessageID, ref updateMessageIdList, ref insertMessageIdList);
                    }

                    // The stored primary phone id is used as a data-row id and updated on the
                    // WHATSAPP table with contents null, null, "1", "1". Both this call and the
                    // email call below reuse messageID, so afterwards it holds the id of the last
                    // command built.
                    if (primary_phone_id != null)
                    {
                        SendRawDataInternal(primary_phone_id, AndroidDataTables.Type.WHATSAPP, "vnd.android.cursor.item/raw_contact", new String[] { null, null, "1", "1" }, null, ref messageID, 0, true, ref updateMessageIdList);
                    }

                    if (primary_email_id != null)
                    {
                        SendRawDataInternal(primary_email_id, AndroidDataTables.Type.WHATSAPP, "vnd.android.cursor.item/raw_contact", new String[] { null, null, "1", "1" }, null, ref messageID, 0, true, ref updateMessageIdList);
                    }
                }
            }
        }
        /// <summary>
        /// Sets the ringtone by one of two paths chosen by GetPersonTable(). Any exception is only
        /// logged through LogEx.TRACE and the method returns normally, so callers cannot tell that
        /// it failed.
        /// </summary>
        public void InsertUpdateRingtone(String contactId, String ringtone, String where, bool isRemoveNull, ref int messageID, ref int newPersonMessageID,ref List<int> updateMessageIdList,ref List<int> insertMessageIdList)
        {
            try
            {
                if (GetPersonTable() == AndroidDataTables.Type.RAW_CONTACT)
                {
                    String[] contents = { ringtone };
                    // Writes a one-element content array to the CONTACTS table row contactId; a
                    // null contactId would turn this into an insert tracked by newPersonMessageID.
                    InsertUpdatePeopleTableInternal(contactId, AndroidDataTables.Type.CONTACTS, "vnd.android.cursor.item/raw_contact", contents, where, isRemoveNull, ref messageID, ref newPersonMessageID, ref updateMessageIdList, ref insertMessageIdList);
                }
                else
                {
                    TableQueryModel queryValues = contactsItemValue.GetTable(AndroidDataTables.Type.PEOPLE);
                    // Only column index 4 of the PEOPLE table is written, together with its
                    // content type at the same index, so the three one-element arrays stay
                    // aligned.
                    String[] columns = { queryValues.InsertUpdateContents[4] };
                    String[] contents = { ringtone };
                    String[] contentTypes = { queryValues.InsertUpdateContentTypes[4] };

                    // The update goes straight to URI/contactId; the where and isRemoveNull
                    // parameters are not used on this path (null, null and false are passed
                    // instead).
                    String uri = queryValues.URI + "/" + contactId;
                    byte[] updateRingtoneCmd = SQLBuilder.BuildUpdateRawData(uri, columns, contents, null, null, contentTypes, ref messageID, false);

                    // Registers under the people URI with table index 0; a duplicate message id
                    // makes Hashtable.Add throw, and the catch below only logs it.
                    SendRawDataInternal(updateRingtoneCmd, "content://contacts/people", 0, ref messageID, ref updateMessageIdList);
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Contact]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the structured name as a data row whose contents are raw_id, the MIME type, two
        /// empty slots and the value. A null _id inserts a row, otherwise that row is updated.
        /// personID is not used. Returns true when there is nothing to send.
        /// </summary>
        public bool InsertUpdateName(Contact.Name name, String personID, String raw_id, ref List<int> messageID)
        {
            if (name != null && name.value != null)
            {
                String[] contents = { raw_id, "vnd.android.cursor.item/name", null, null, name.value };
                return SendRawDataInternal(((IDAttribute)name)._id, AndroidDataTables.Type.WHATSAPP, "vnd.android.cursor.item/name", contents, null, ref messageID, 0, true);
            }
            return true;
        }
        /// <summary>
        /// Same shape as InsertUpdateName, with the note text as the value.
        /// </summary>
        public bool InsertUpdateNotes(Contact.Note note, String personID, String raw_id, ref List<int> messageID)
        {
            if (note != null && note.value != null)
            {
                String[] contents = { raw_id, "vnd.android.cursor.item/note", null, null, note.value };
                return SendRawDataInternal(((IDAttribute)note)._id, AndroidDataTables.Type.WHATSAPP, "vnd.android.cursor.item/note", contents, null, ref messageID, 0, true);
            }
            return true;
        }
        /// <summary>
        /// Sends a nickname row when either the name or the label is set; otherwise it returns true
        /// without sending anything.
        /// </summary>
        public bool InsertUpdateNickName(Contact.NickName nickName, String personID, String raw_id, ref List<int> messageID)
        {
            if (nickName != null)
            {
                if (nickName.name != null || nickName.label != null)
                {
                    // Numeric type sent with the row. Example: USER_DEFINE with label "gym" gives
                    // 0; USER_DEFINE without a label gives 1; every other type also gives 0.
                    int nikeNameType = 0;
                    if (nickName.label != null && nickName.type == Contact.NickName.Type.USER_DEFINE)
                    {
                        nikeNameType = 0;
                    }
                    else if (nickName.type == Contact.NickName.Type.USER_DEFINE)
                    {
                        // The caller's nickname object is changed here, so its type reads CUSTOM
                        // after this call.
                        nickName.type = Contact.NickName.Type.CUSTOM;
                        nikeNameType = 1;
                    }

                    String[] contents = { raw_id, "vnd.android.cursor.item/nickname", null, null, nickName.name, nikeNameType.ToString(), nickName.label };
                    return SendRawDataInternal(((IDAttribute)nickName)._id, AndroidDataTables.Type.WHATSAPP, "vnd.android.cursor.item/nickname", contents, null, ref messageID, 0, true);
                }
            }
            return true;
        }
        /// <summary>
        /// 联系人单表数据内部处理
        /// </summary>
        /// <returns></returns>
        private void InsertUpdatePeopleTableInternal(String personID, AndroidDataTables.Type table, String uri, String[] contents, String where, bool isRemoveNull, ref int messageID, ref int newPersonMessageID,ref List<int> updateMessageIdList,ref List<int> insertMessageIdList)
        {
            if (personID != null)
            {
                //Update
                SendRawDataInternal(personID, table, uri, contents, where, ref messageID, 0, isRemoveNull, ref updateMessageIdList);
            }
            else
            {
                //Insert
                SendRawDataInternal(personID, table, uri, contents, where, ref newPersonMessageID, 0, isRemoveNull, ref insertMessageIdList);
            }
        }

        /// <summary>
        /// 更新联系人公司信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdateCompany(List<Contact.Company> company, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            if (company != null)
            {
                for (int i = 0; i < company.Count; ++i)
                {
                    if (company[i] != null)
                    {
                        bool result = false;
                        if (table == AndroidDataTables.Type.ORGANIZATION)
                        {
                            // Order here is name, type, personID, label; isRemoveNull is false on
                            // this table and true on WHATSAPP.
                            String[] contents = { company[i].name, company[i].type.ToString(), personID, company[i].label };
                            result = SendRawDataInternal(((IDAttribute)company[i])._id, table, "vnd.android.cursor.item/organization", contents, null, ref messageID, i, false);
                        }
                        else if (table == AndroidDataTables.Type.WHATSAPP)
                        {
                            String[] contents = { raw_id, "vnd.android.cursor.item/organization", null, null, company[i].name, company[i].type.ToString(), company[i].label };
                            // Company rows are the only list type here that pass where through to
                            // the update.
                            result = SendRawDataInternal(((IDAttribute)company[i])._id, table, "vnd.android.cursor.item/organization", contents, where, ref messageID, i, true);
                        }

                        if (!result) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新联系人手机信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdatePhone(List<Contact.Phone> phone, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            if (phone != null)
            {
                for (int i = 0; i < phone.Count; ++i)
                {
                    if (phone[i] != null)
                    {
                        bool result = false;
                        if (table == AndroidDataTables.Type.PHONE)
                        {
                            String[] contents = { phone[i].number, phone[i].type.ToString(), personID, phone[i].label };
                            result = SendRawDataInternal(((IDAttribute)phone[i])._id, table, "vnd.android.cursor.item/phone_v2", contents, null, ref messageID, i, false);
                        }
                        else if (table == AndroidDataTables.Type.WHATSAPP)
                        {
                            String[] contents = { raw_id, "vnd.android.cursor.item/phone_v2", null, null, phone[i].number, phone[i].type.ToString(), phone[i].label };
                            result = SendRawDataInternal(((IDAttribute)phone[i])._id, table, "vnd.android.cursor.item/phone_v2", contents, null, ref messageID, i, true);
                        }

                        if (!result) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新联系人email信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdateEmail(List<Contact.Email> email, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            if (email != null)
            {
                for (int i = 0; i < email.Count; ++i)
                {
                    if (email[i] != null)
                    {
                        // Every email on CONTACTMETHODS is sent with "1" in the second slot; the
                        // WHATSAPP row does not carry this value.
                        String isPrimary = "1";
                        bool result = false;
                        if (table == AndroidDataTables.Type.CONTACTMETHODS)
                        {
                            String[] contents = { email[i].address, isPrimary, personID, email[i].type.ToString(), null, email[i].label };
                            result = SendRawDataInternal(((IDAttribute)email[i])._id, table, "vnd.android.cursor.item/email_v2", contents, null, ref messageID, i, false);
                        }
                        else if (table == AndroidDataTables.Type.WHATSAPP)
                        {
                            String[] contents = { raw_id, "vnd.android.cursor.item/email_v2", null, null, email[i].address, email[i].type.ToString(), email[i].label };
                            result = SendRawDataInternal(((IDAttribute)email[i])._id, table, "vnd.android.cursor.item/email_v2", contents, null, ref messageID, i, true);
                        }

                        if (!result) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新联系人address信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdateAddress(List<Contact.Address> address, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            if (address != null)
            {
                for (int i = 0; i < address.Count; ++i)
                {
                    if (address[i] != null)
                    {
                        // Fixed value "2" placed in the second slot of the CONTACTMETHODS row; the
                        // WHATSAPP row does not carry it.
                        String kind = "2";
                        bool result = false;
                        if (table == AndroidDataTables.Type.CONTACTMETHODS)
                        {
                            String[] contents = { address[i].addr, kind, personID, address[i].type.ToString(), null, address[i].label };
                            result = SendRawDataInternal(((IDAttribute)address[i])._id, table, "vnd.android.cursor.item/postal-address_v2", contents, null, ref messageID, i, false);
                        }
                        else if (table == AndroidDataTables.Type.WHATSAPP)
                        {
                            String[] contents = { raw_id, "vnd.android.cursor.item/postal-address_v2", null, null, address[i].addr, address[i].type.ToString(), address[i].label };
                            result = SendRawDataInternal(((IDAttribute)address[i])._id, table, "vnd.android.cursor.item/postal-address_v2", contents, null, ref messageID, i, true);
                        }

                        if (!result) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新联系人IM信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdateIM(List<Contact.InstanceMessage> im, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            if (im != null)
            {
                for (int i = 0; i < im.Count; ++i)
                {
                    if (im[i] != null)
                    {
                        // Fixed value "3" placed in the second slot of the CONTACTMETHODS row.
                        String kind = "3";
                        bool result = false;
                        if (table == AndroidDataTables.Type.CONTACTMETHODS)
                        {
                            String[] contents = { im[i].msg, kind, personID, im[i].type.ToString(), im[i].aux.ToString(), im[i].label };
                            result = SendRawDataInternal(((IDAttribute)im[i])._id, table, "vnd.android.cursor.item/im", contents, null, ref messageID, i, false);
                        }
                        else if (table == AndroidDataTables.Type.WHATSAPP)
                        {
                            // Takes the text after the last colon of aux. Example: "x:5" gives
                            // "5", and "abc" has no colon, so LastIndexOf returns -1 and the whole
                            // string is kept.
                            String protocolValue = im[i].aux.Substring(im[i].aux.LastIndexOf(":") + 1);
                            Int32 result1 = -1;
                            if (Int32.TryParse(protocolValue, out result1))
                            {
                                // Only whole numbers 0 to 8 pass through. Example: "5" stays "5",
                                // while "9" or "abc" becomes "-1".
                                if (result1 < 0 || result1 > 8)
                                {
                                    protocolValue = "-1";
                                }
                            }
                            else
                            {
                                protocolValue = "-1";
                            }
                            // Nine values; the seventh slot is sent empty and the checked protocol
                            // value goes in the eighth.
                            String[] contents = { raw_id, "vnd.android.cursor.item/im", null, null, im[i].msg, im[i].type.ToString(), null, protocolValue, im[i].label };
                            result = SendRawDataInternal(((IDAttribute)im[i])._id, table, "vnd.android.cursor.item/im", contents, null, ref messageID, i, true);
                        }

                        if (!result) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 更新gourp信息
        /// </summary>
        /// <returns></returns>
        public void InsertUpdateGroupMember(Contact.GroupMember groupsMember, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID, int index)
        {
            if (groupsMember != null)
            {
                if (table == AndroidDataTables.Type.GROUPMEMBERS)
                {
                    String[] contents = { groupsMember.group_id, personID };
                    SendRawDataInternal(((IDAttribute)groupsMember)._id, table, "vnd.android.cursor.item/group_membership", contents, null, ref messageID, index, true);
                }
                else if (table == AndroidDataTables.Type.WHATSAPP)
                {
                    String[] contents = { raw_id, "vnd.android.cursor.item/group_membership", null, null, groupsMember.group_id };
                    SendRawDataInternal(((IDAttribute)groupsMember)._id, table, "vnd.android.cursor.item/group_membership", contents, null, ref messageID, index, true);
                }
            }
        }

        /// <summary>
        /// 更新联系人照片信息
        /// </summary>
        /// <returns></returns>
        public bool InsertUpdatePhoto(List<Contact.Photo> photo, AndroidDataTables.Type table, String where, String personID, String raw_id, ref List<int> messageID)
        {
            try
            {
                if (photo != null)
                {
                    for (int i = 0; i < photo.Count; ++i)
                    {
                        if (photo[i] != null && photo[i].path != null)
                        {

                            // Each photo starts from this fixed id, which the builders below take
                            // by ref; if the id is -1 afterwards, nothing is registered or sent
                            // for that photo.
                            int messageIdTmp = 10010;
                            System.Drawing.Image image = System.Drawing.Image.FromFile(photo[i].path);
                            byte[] imageData = TypeConvert.Image2Bytes(image);
                            byte[] imageToSend = null;

                            if (table == AndroidDataTables.Type.PHOTO)
                            {
                                imageToSend = CmdBuilder.BuildSetPhotoCmd(personID, imageData, ref messageIdTmp);
                            }
                            else if (table == AndroidDataTables.Type.WHATSAPP)
                            {
                                DataTable DeleteColums = null;
                                DataTable UpdateColums = null;
                                String uri=null;
                                BuildWhatsAppSetPhotoCmd( ref uri,ref  DeleteColums,ref  UpdateColums,  imageData,  raw_id);

                                // A photo without a row id is inserted with the column/value pairs
                                // built above.
                                if (((IDAttribute)photo[i])._id == null)
                                {
                                    imageToSend = SQLBuilder.BuildInsertRawData(uri, DeleteColums, UpdateColums, ref messageIdTmp);
                                }
                                else
                                {
                                    // An existing photo row is updated at URI/id using the same
                                    // pairs.
                                    uri = uri + "/" + ((IDAttribute)photo[i])._id;
                                    imageToSend = SQLBuilder.BuildUpdateRawData(uri, DeleteColums, null, null, UpdateColums, ref messageIdTmp);
                                }
                            }

                            // The id goes into the list and both maps before sending, and is
                            // removed from all three below if SendData fails, so only ids of
                            // messages that went out stay registered.
                            if (messageIdTmp != -1)
                            {
                                lock (messageID)
                                {
                                    messageID.Add(messageIdTmp);
                                }
                                lock (messageMapAndroidMinetype)
                                {
                                    messageMapAndroidMinetype.Add(messageIdTmp, "vnd.android.cursor.item/photo");
                                }
                                lock (messageMapTableIndex)
                                {
                                    messageMapTableIndex.Add(messageIdTmp, i);
                                }

                                if (!SendData(imageToSend))
                                {
                                    lock (messageID)
                                    {
                                        messageID.Remove(messageIdTmp);
                                    }
                                    lock (messageMapAndroidMinetype)
                                    {
                                        messageMapAndroidMinetype.Remove(messageIdTmp);
                                    }
                                    lock (messageMapTableIndex)
                                    {
                                        messageMapTableIndex.Remove(messageIdTmp);
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
                return false;
            }
        }
        #region
        /// <summary>
        /// 构建WhatsApp Photo
        /// </summary>
        /// <returns></returns>
        private void BuildWhatsAppSetPhotoCmd(ref String uri,ref DataTable DeleteColums,ref DataTable UpdateColums, byte[] photo, String raw_id)
        {
            try
            {
                uri = contactsItemValue.GetTable(AndroidDataTables.Type.WHATSAPP).URI;
                String[] columns = contactsItemValue.GetTable(AndroidDataTables.Type.WHATSAPP).InsertUpdateContents;
                String[] contentTypes = contactsItemValue.GetTable(AndroidDataTables.Type.WHATSAPP).InsertUpdateContentTypes;

                // Three rows of column-name/value byte pairs: the raw_id column, the MIME-type
                // column and the column at index 9, which receives the photo bytes.
                DeleteColums = new DataTable();
                DataColumn myDataColumn;
                myDataColumn = DeleteColums.Columns.Add();
                myDataColumn.DataType = System.Type.GetType("System.Byte[]");
                myDataColumn = DeleteColums.Columns.Add();
                myDataColumn.DataType = System.Type.GetType("System.Byte[]");
                DataRow myRow;
                myRow = DeleteColums.NewRow();
                DeleteColums.Rows.Add(myRow);
                myRow = DeleteColums.NewRow();
                DeleteColums.Rows.Add(myRow);
                myRow = DeleteColums.NewRow();
                DeleteColums.Rows.Add(myRow);
                // Indexes 0, 1 and 9 must line up with the same indexes of contentTypes used for
                // UpdateColums below.
                DeleteColums.Rows[0][0] = System.Text.Encoding.UTF8.GetBytes(columns[0]);
                DeleteColums.Rows[0][1] = System.Text.Encoding.UTF8.GetBytes(raw_id);
                DeleteColums.Rows[1][0] = System.Text.Encoding.UTF8.GetBytes(columns[1]);
                DeleteColums.Rows[1][1] = System.Text.Encoding.UTF8.GetBytes("vnd.android.cursor.item/photo");
                DeleteColums.Rows[2][0] = System.Text.Encoding.UTF8.GetBytes(columns[9]);
                DeleteColums.Rows[2][1] = photo;

                // A single row holding the content types of those three columns, in the same order
                // as the rows of DeleteColums.
                UpdateColums = new DataTable();
                myDataColumn = UpdateColums.Columns.Add();
                myDataColumn.DataType = System.Type.GetType("System.Byte[]");
                myDataColumn = UpdateColums.Columns.Add();
                myDataColumn.DataType = System.Type.GetType("System.Byte[]");
                myDataColumn = UpdateColums.Columns.Add();
                myDataColumn.DataType = System.Type.GetType("System.Byte[]");
                myRow = UpdateColums.NewRow();
                UpdateColums.Rows.Add(myRow);
                UpdateColums.Rows[0][0] = System.Text.Encoding.UTF8.GetBytes(contentTypes[0]);
                UpdateColums.Rows[0][1] = System.Text.Encoding.UTF8.GetBytes(contentTypes[1]);
                UpdateColums.Rows[0][2] = System.Text.Encoding.UTF8.GetBytes(contentTypes[9]);
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
            }
        }
        #endregion

        /// <summary>
        /// Registers messageID in the list and both maps under minetype and indexTable, sends the
        /// command, and rolls back all three entries if SendData fails. A -1 id skips everything.
        /// Hashtable.Add throws on an id already present, and that exception is not caught here.
        /// The method returns true even when the send fails.
        /// </summary>
        private bool SendRawDataInternal(byte[] imageToSend, String minetype, int indexTable,ref int messageID,ref  List<int> messageIdList)
        {
            if (messageID != -1)
            {

                // Each collection is locked on its own, so other threads can see the list updated
                // before the maps.
                lock (messageIdList)
                {
                    messageIdList.Add(messageID);
                }
                lock (messageMapAndroidMinetype)
                {
                    messageMapAndroidMinetype.Add(messageID, minetype);
                }
                lock (messageMapTableIndex)
                {
                    messageMapTableIndex.Add(messageID, indexTable);
                }

                // Rollback in the same order as registration, leaving no trace of an unsent
                // message.
                if (!SendData(imageToSend))
                {
                    lock (messageIdList)
                    {
                        messageIdList.Remove(messageID);
                    }
                    lock (messageMapAndroidMinetype)
                    {
                        messageMapAndroidMinetype.Remove(messageID);
                    }
                    lock (messageMapTableIndex)
                    {
                        messageMapTableIndex.Remove(messageID);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="beInsertID">id</param>
        /// <param name="table">表</param>
        /// <param name="based_uri">基础uri</param>
        /// <param name="insert_contents">值</param>
        /// <param name="index">下标</param>
        /// <returns></returns>
        private bool SendRawDataInternal(String beInsertID, AndroidDataTables.Type table, String based_uri, String[] insert_contents, String where, ref int messageID, int index, bool isRemoveNull,ref  List<int> messageIdList)
        {
            try
            {
                TableQueryModel queryValues = contactsItemValue.GetTable(table);
                byte[] updateRingtoneCmd = null;

                if (beInsertID == null)
                {
                    updateRingtoneCmd = SQLBuilder.BuildInsertRawData(queryValues.URI, queryValues.InsertUpdateContents, insert_contents,
                                                                            queryValues.InsertUpdateContentTypes, ref messageID);
                }
                else
                {
                    String uri = queryValues.URI + "/" + beInsertID;
                    updateRingtoneCmd = SQLBuilder.BuildUpdateRawData(uri, queryValues.InsertUpdateContents, insert_contents, where, null,
                                                                       queryValues.InsertUpdateContentTypes, ref messageID, isRemoveNull);
                }
                // based_uri becomes the MIME key in messageMapAndroidMinetype, and index becomes
                // the table index.
                return SendRawDataInternal(updateRingtoneCmd, based_uri, index, ref messageID, ref messageIdList);
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
                return false;
            }
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="beInsertID">id</param>
        /// <param name="table">表</param>
        /// <param name="minetype">类型</param>
        /// <param name="insert_contents">值</param>
        /// <param name="index">下标</param>
        /// <returns></returns>
        private bool SendRawDataInternal(String beInsertID, AndroidDataTables.Type table, String minetype, String[] insert_contents, String where, ref List<int> messageID, int index, bool isRemoveNull)
        {
            int messageTmpID = -1;
            return SendRawDataInternal(beInsertID, table, minetype, insert_contents, where, ref messageTmpID, index, isRemoveNull, ref messageID);
        }
    }
}
