/*
 * Sends contact inserts, contact updates and batch group-membership additions to a connected
 * Android device, collects the device's replies, and then updates the local contact cache. Each
 * public call stores its contact and callback in fields and queues a thread-pool worker, which
 * asks ContactInsertUpdateDataModel to send messages whose IDs go into a pending list for that
 * kind of operation. OnData decodes each reply, finds which pending list holds its message ID,
 * writes the returned row ID into the contact, and removes the ID. When a list becomes empty it
 * queues the cache update and fires the stored callback. Send and receive failures remove the ID
 * in the same way but report an error text, and cancellation fires every stored callback with a
 * network error. Because the contact, callbacks and lists are instance fields of one shared
 * instance, a new call of a kind overwrites the state of any earlier call of that kind.
 */
using APILevel = CoreUtils.Consts.AndroidOS.APILevel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Threading;

using DALMEVIA.PCSuit;

using CoreUtils.Common;
using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit.Cache;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Single shared adapter, created through GetInstance; AdapterParent delivers network events to
    /// it through the overrides below.
    /// </summary>
    public class AllContactInsertUpdateAdapter : AdapterParent
    {

        #region members
        /// <summary>
        /// Callback for the current update; UpdateContact, UpdateCacheContacts and OnNetworkError
        /// copy it and null the field before invoking it.
        /// </summary>
        private UpdateContactCallback updateCallback;
        private EditGroupMemberCallback addContactsGroupMemberCallback;
        private ContactProgressCallback addContactsGroupMemberProgressCallback;
        private InsertContactCallback insertCallback;
        private ContactInsertUpdateDataModel contactInsertUpdateDataModel;
        /// <summary>
        /// Local contact cache that receives the finished contact once every reply of an operation
        /// has arrived.
        /// </summary>
        private CacheContactsSyn cacheContactsSync = null; //添加联系人的缓存
        private GlobalException globalException = null;
        /// <summary>
        /// Accumulates one line of error text per failed message; reset to "" when an update or
        /// insert starts and to null when a batch starts, and turned from "" into null when all
        /// replies arrive, so callers get null on success.
        /// </summary>
        private string mErrorMessage = "";
        /// <summary>
        /// Set by the model through ref in InsertUpdatePeople; OnData compares it with a reply's
        /// message ID to spot the reply to the people row of an insert, and a value other than -1
        /// means that reply carries the new contact ID.
        /// </summary>
        private int insertPeopleMessageID = -1; //-1, none, other for MessageID
        /// <summary>
        /// Also set by InsertUpdatePeople through ref; a reply with this ID is treated as the
        /// people-row reply in OnData as well.
        /// </summary>
        private int peopleMessageID = -1; //-1, none, other for MessageID
        /// <summary>
        /// Contact being inserted; the worker and OnData both read it and SetMessageID fills its
        /// IDs in place.
        /// </summary>
        private Contact newInsertContact = null;
        /// <summary>
        /// Contact being updated; passed back to the update callback, so the caller sees the IDs
        /// SetMessageID filled in.
        /// </summary>
        private Contact stillUpdateContact = null;
        /// <summary>
        /// Volatile because it is set on the caller's thread and read later by pool threads in
        /// UpdateContactThread and UpdateCacheContacts.
        /// </summary>
        private volatile bool mIsRemoveRingtone = true;

        //messageID-DataStruct
        private List<int> updateMessageID;

        //messageID-DataStruct
        private List<int> insertMessageID;

        //messageID-DataStruct
        private List<int> addGroupMemberMessageID;

        /// <summary>
        /// Caller's list of members to add; members are removed from the front one per round trip,
        /// so what is left at the final callback is what was never sent.
        /// </summary>
        private List<Contact.GroupMember> batchAddGroupMemberList;
        /// <summary>
        /// Member whose messages are in flight; its _id is set from the reply and it is the member
        /// written to the cache.
        /// </summary>
        private Contact.GroupMember batchCurrentAddGroupMember;
        /// <summary>
        /// Number of members whose replies have arrived, used for the progress text and percentage.
        /// </summary>
        private int batchAddGroupMemberIndex;
        /// <summary>
        /// Batch size fixed at start; the shrinking list can't be used for progress because members
        /// are removed as they are sent.
        /// </summary>
        private int batchAddGroupMemberCount;
        /// <summary>
        /// Checked only before the next member is sent, so a member already sent still completes
        /// before the batch stops.
        /// </summary>
        private bool isBatchAddGroupMemberCanceled;//批处理是否被取消

        /// <summary>
        /// Maps a message ID to the position of its row inside a list part of the contact, e.g.
        /// which phone; filled by the model and read by SetMessageID.
        /// </summary>
        private Hashtable messageMapTableIndex; //数据传输消息时，需要通过该hashtable,将Message中Type为content://contacts/people的DataTable读取出来指定id。如:PhoneNumberTable中的exinfo
        /// <summary>
        /// Maps a message ID to the MIME type of the row it wrote; SetMessageID switches on this
        /// value to decide which part of the contact gets the returned ID.
        /// </summary>
        private Hashtable messageMapAndroidMineType; //数据传输消息时，需要通过该hashtable,将Message中Type的DataTable读取出来指定id。如:PhoneNumberTable中的exinfo
        #endregion

        #region constructors
        /// <summary>
        /// Shared instance returned by GetInstance and removed from AdapterWatcher by the
        /// finalizer.
        /// </summary>
        private static AllContactInsertUpdateAdapter instance = null;
        /// <summary>
        /// Private so that instances come only from GetInstance.
        /// </summary>
        private AllContactInsertUpdateAdapter()
            : base()
        {
            mErrorMessage = "";
            globalException = GlobalException.GetInstance();
            cacheContactsSync = CacheContactsSyn.GetInstance();
            // The two hashtables are handed over by ref so the model can assign and fill them;
            // SetMessageID later reads the same tables.
            contactInsertUpdateDataModel = ContactInsertUpdateDataModel.GetInstance(new IConnectionService.DataTransferStatusCallbak(DataTransferStatusCallbak),
                ref messageMapTableIndex, ref messageMapAndroidMineType);
        }
        /// <summary>
        /// Unregisters the shared instance from AdapterWatcher; any exception is passed to the
        /// global handler, since nothing can catch it in a finalizer.
        /// </summary>
        ~AllContactInsertUpdateAdapter()
        {
            try
            {
                AdapterWatcher.GetInstance().RemoveAdapterItem(instance);
            }
            catch (Exception e)
            {
                this.globalException.Handle(e);
            }
        }
        #endregion

        #region AdapterParent methods
        /// <summary>
        /// Clears the model's network state first, then fires every stored callback with a network
        /// error.
        /// </summary>
        public override void DoNetworkTaskCancellation()
        {
            //取消Model中的网络操作
            contactInsertUpdateDataModel.ClearState();
            OnNetworkError();
        }
        /// <summary>
        /// Every reply passes through OnData, which works out from the message ID which operation
        /// it belongs to.
        /// </summary>
        public override void OnDataReceived(byte[] data)
        {
            OnData(data);//当收到消息
        }
        /// <summary>
        /// A failed receive is handled like a failed send: the ID is removed from the update or
        /// insert list.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
            FailureOperation(messageId);
        }
        /// <summary>
        /// A send confirmation leaves the pending ID in place; the reply in OnData completes it.
        /// </summary>
        public override void OnDataSent(int messageId)
        {
            LogEx.TRACE("[Contact]", "Data sent: " + messageId.ToString());
        }
        public override void OnDataSendError(int messageId)
        {
            FailureOperation(messageId);
        }
        /// <summary>
        /// No refresh is needed; the adapter keeps no view data of its own.
        /// </summary>
        public override void Refresh()
        {
            //实现Adapter基类的抽象方法
        }
        #endregion

        #region public interface

        /// <summary>
        /// Creates the instance on first use and registers it with AdapterWatcher once, when it is
        /// created.
        /// </summary>
        public static AllContactInsertUpdateAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new AllContactInsertUpdateAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }
            return instance;
        }

        /// <summary>
        /// Query updates an existing contact.
        /// 不删除联系人原有的铃声
        /// </summary>
        /// <param name="contact">编辑的联系人</param>
        /// <param name="func"></param>
        public void UpdateContact(Contact contact, UpdateContactCallback func)
        {
            // Passes true, so the ringtone call in UpdateContactThread gets false as its flag; the
            // line after sets the field to the same value again.
            UpdateContact(contact, true, func);
            mIsRemoveRingtone = true;
        }

        /// <summary>
        /// Query updates an existing contact.
        /// </summary>
        /// <param name="contact">编辑的联系人</param>
        /// <param name="isRemoveRingtone">指定是否改动原有铃声</param>
        /// <param name="func"></param>
        public void UpdateContact(Contact contact,bool isRemoveRingtone, UpdateContactCallback func)
        {
            // The worker reads the contact and callback from these fields, so they must be set
            // before the work item is queued.
            this.stillUpdateContact = contact;
            updateCallback = func;
            mIsRemoveRingtone = isRemoveRingtone;
            // A null contact is reported through the callback with Contact_Null, or thrown as an
            // exception if no callback was given.
            if (contact != null)
            {
                //Asynchronous operation
                ThreadPool.QueueUserWorkItem(UpdateContactThread);
            }
            else
            {
                if (updateCallback != null)
                {
                    UpdateContactCallback uc = updateCallback;
                    updateCallback = null;
                    uc(Properties.ResourcesContact.Contact_Null, null);
                }
                else
                    throw new Exception(Properties.ResourcesContact.Contact_Null);
            }
        }
        
        /// <summary>
        /// Tries both the update and the insert list; only the list holding the ID changes, and the
        /// group-member list is not touched by failures.
        /// </summary>
        private void FailureOperation(int messageId)
        {
            UpdateFailedStatus(ref updateMessageID, messageId, Properties.ResourcesContact.Contact_Save_Failed, updateCallback);
            UpdateFailedStatus(ref insertMessageID, messageId, Properties.ResourcesContact.Contact_Save_Failed, insertCallback);
        }
        /// <summary>
        /// Sends an update in order: people row, ringtone, the other parts, then group membership,
        /// which is sent only if no other update reply is pending.
        /// </summary>
        private void UpdateContactThread(Object state)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke UpdateContactThread");
            mErrorMessage = "";
            try
            {
                Contact temp = stillUpdateContact;
                // A new list replaces any earlier one, so replies to earlier update messages no
                // longer match and are ignored by OnData.
                updateMessageID = new List<int>();
                string personID, personRawID;
                if (temp.person != null)
                {
                    personID = temp.person._id;
                    // The raw contact ID is looked up again before the other parts are sent, and
                    // both IDs go to the model with each part.
                    personRawID = ContactsInfoProvider.GetInstance().GetContactRawID(personID);
                    contactInsertUpdateDataModel.InsertUpdatePeople(temp, personRawID, GetPersonTable(), null, ref peopleMessageID, ref insertPeopleMessageID, ref updateMessageID, ref insertMessageID);
                }

                if (temp.ringtone != null && temp.ringtone.contact_id != null)
                {
                    // The ringtone flag given to the model is the inverse of mIsRemoveRingtone.
                    contactInsertUpdateDataModel.InsertUpdateRingtone(temp.ringtone.contact_id, temp.ringtone.uri_id,
                        null, !mIsRemoveRingtone, ref peopleMessageID, ref insertPeopleMessageID, ref updateMessageID, ref insertMessageID);
                }
                if (temp.person != null)
                {
                    personID = temp.person._id;
                    personRawID = ContactsInfoProvider.GetInstance().GetContactRawID(personID);
                    InsertUpdateOtherInfo(ref temp, personID, personRawID, ref updateMessageID);
                }
                // Locked because OnData removes IDs from this list on another thread.
                bool allZero = false;
                lock (updateMessageID)
                {
                    // Count is zero either when nothing was sent or when every reply has already
                    // come back.
                    if (updateMessageID.Count == 0)
                    {
                        allZero = true;
                    }
                }

                if (allZero)
                {
                    this.contactInsertUpdateDataModel.InsertUpdateGroupMemberInfo(temp, GetGroupMemberTable(), ref updateMessageID);
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Contact]","Exception catch from UpdateContact in Contacts Update Adapter");
                globalException.Handle(e);
            }
        }

        /// <summary>
        /// Writes a returned row ID into the matching part of the contact, but only where that
        /// part's _id is still null, so existing IDs are kept.
        /// </summary>
        private void SetMessageID(ref Contact temp, int messageId,string iD,bool isInSertOperation)
        {
            if (temp != null && messageMapAndroidMineType != null && messageMapTableIndex != null &&
                messageMapAndroidMineType.ContainsKey(messageId) && messageMapAndroidMineType.ContainsKey(messageId))
            {
                // For list parts the index picks the entry, e.g. 1 means the second phone; an
                // index at or past the list's end is ignored.
                int indexInData = Convert.ToInt32(messageMapTableIndex[messageId]);

                switch ((String)messageMapAndroidMineType[messageId])
                {
                    // The people row and the raw contact row both set the person ID.
                    case "content://contacts/people":
                    case "vnd.android.cursor.item/raw_contact":
                        if (temp.person != null && temp.person._id == null)
                            temp.person._id = iD;
                        break;
                    case "vnd.android.cursor.item/note":
                        if (temp.note != null && temp.note._id == null)
                            temp.note._id = iD;
                        break;
                    case "vnd.android.cursor.item/nickname":
                        if (temp.nickname != null && temp.nickname._id == null)
                            temp.nickname._id = iD;
                        break;
                    case "vnd.android.cursor.item/name":
                        if (temp.name != null && temp.name._id == null)
                            temp.name._id = iD;
                        break;
                    case "vnd.android.cursor.item/organization":
                        if (temp.companies != null && indexInData < temp.companies.Count && temp.companies[indexInData]._id == null)
                            temp.companies[indexInData]._id = iD;
                        break;
                    case "vnd.android.cursor.item/phone_v2":
                        if (temp.phones != null && indexInData < temp.phones.Count && temp.phones[indexInData]._id == null)
                            temp.phones[indexInData]._id = iD;
                        // On CUPCAKE and DONUT the first phone inserted becomes the primary phone
                        // when none is set; updates never change it.
                        if (apiLevel == APILevel.CUPCAKE
                                    || apiLevel == APILevel.DONUT)
                        {
                            if (temp.person != null
                                && temp.person.primary_phone_id == null)
                            {
                                if (isInSertOperation)
                                {
                                    temp.person.primary_phone_id = iD;
                                }
                            }
                        }
                        break;
                    case "vnd.android.cursor.item/postal-address_v2":
                        if (temp.addresses != null && indexInData < temp.addresses.Count && temp.addresses[indexInData]._id == null)
                            temp.addresses[indexInData]._id = iD;
                        break;
                    case "vnd.android.cursor.item/email_v2":
                        if (temp.emails != null && indexInData < temp.emails.Count && temp.emails[indexInData]._id == null)
                            temp.emails[indexInData]._id = iD;
                        break;
                    case "vnd.android.cursor.item/im":
                        if (temp.ims != null && indexInData < temp.ims.Count && temp.ims[indexInData]._id == null)
                            temp.ims[indexInData]._id = iD;
                        break;
                    case "vnd.android.cursor.item/photo":
                        if (temp.photos != null && indexInData < temp.photos.Count && temp.photos[indexInData]._id == null)
                            temp.photos[indexInData]._id = iD;
                        break;
                    case "vnd.android.cursor.item/group_membership":
                        if (temp.groupsMember != null && indexInData < temp.groupsMember.Count && temp.groupsMember[indexInData]._id == null)
                            temp.groupsMember[indexInData]._id = iD;
                        break;
                    // An unknown MIME type throws before the map entries are removed; OnData's
                    // catch handles the exception.
                    default:
                        throw new Exception(Properties.Resources.Error_Unknowed);
                }

                // Entries are removed once used, so a later reply with the same ID does not write
                // again.
                messageMapAndroidMineType.Remove(messageId);
                messageMapTableIndex.Remove(messageId);
            }
        }
        /// <summary>
        /// Removes a failed message ID; only when that empties the list is the callback fired with
        /// the error text and the updated contact. An ID not in the list changes nothing.
        /// </summary>
        private void UpdateFailedStatus(ref List<int> operationList, int messageId, string message, UpdateContactCallback func)
        {
            bool toCallback = false;
            if (operationList != null)
            {
                lock (operationList)
                {
                    if (operationList.Contains(messageId))
                    {
                        operationList.Remove(messageId);
                        if (operationList.Count == 0)
                        {
                            toCallback = true;
                        }
                    }
                }
            }
            if (toCallback)
            {
                if (func != null)
                {
                    UpdateContactCallback buffDelegate = func;
                    func = null;
                    buffDelegate(message, this.stillUpdateContact);
                }
                else
                {
                    LogEx.ERROR("[Contact]", "CallbackDelegate function is null");
                }
            }
        }
        /// <summary>
        /// Same as the update form, but the insert callback gets null in place of a new contact ID.
        /// </summary>
        private void UpdateFailedStatus(ref List<int> operationList, int messageId, string message, InsertContactCallback func)
        {
            bool toCallback = false;
            if (operationList != null)
            {
                lock (operationList)
                {
                    if (operationList.Contains(messageId))
                    {
                        operationList.Remove(messageId);
                        if (operationList.Count == 0)
                        {
                            toCallback = true;
                        }
                    }
                }
            }

            if (toCallback)
            {
                if (func != null)
                {
                    InsertContactCallback buffDelegate = func;
                    func = null;
                    buffDelegate(message, null);
                }
                else
                {
                    LogEx.WARN("[Contact]", "CallbackDelegate function is null");
                }
            }
        }

        /// <summary>
        /// Same rule for the multi-contact callback, which also gets null as its second argument.
        /// </summary>
        private void UpdateFailedStatus(ref List<int> operationList, int messageId, string message, InsertMultiContactCallback func)
        {
            bool toCallback = false;
            if (operationList != null)
            {
                lock (operationList)
                {
                    if (operationList != null && operationList.Contains(messageId))
                    {
                        operationList.Remove(messageId);
                        if (operationList.Count == 0)
                        {
                            toCallback = true;
                        }
                    }
                }
            }
            if (toCallback)
            {
                if (func != null)
                {
                    InsertMultiContactCallback buffDelegate = func;
                    func = null;
                    buffDelegate(message, null);
                }
                else
                {
                    LogEx.WARN("[Contact]", "CallbackDelegate function is null");
                }
            }
        }

        /// <summary>
        /// Handles one reply: decodes it, decides which operation it belongs to, and then records
        /// the result or the failure.
        /// </summary>
        public void OnData(byte[] data)
        {
            LogEx.TRACE("[Contact]","Trace from Model: Invoke Insert Update onData");
            DataTable dt = null;
            int messageId = 0;
            int errorFlag = 0;
            try
            {
                // The decoder yields the message ID, an error flag and the reply table; the table
                // is disposed in finally.
                TypeConvert.ByteToData(data, out messageId, out errorFlag, out dt);
                #region diffTaskType
                bool dataInsertOrUpdateUpdateType = false;
                bool dataInsertOrUpdateMultiPhoneType = false;
                bool dataInsertOrUpdateInsertType = false;

                // An empty table counts as a failure; the error line is appended to mErrorMessage,
                // so a failure callback reports every error seen so far.
                if (dt == null || dt.Rows.Count == 0 || dt.Columns.Count == 0)
                {
                    LogEx.TRACE("[Contact]","Trace from Model: " + messageId.ToString() + ": " + Properties.Resources.Received_DataTable_Null + " \n");
                    this.mErrorMessage += messageId.ToString() + ": " + Properties.Resources.Received_DataTable_Null + " \n";
                    UpdateFailedStatus(ref updateMessageID, messageId, mErrorMessage, updateCallback);
                    UpdateFailedStatus(ref insertMessageID, messageId, mErrorMessage, insertCallback);
                }
                else
                {
                    // On an exception reply, the first row holds the error type in column 0 and
                    // the error text in column 1.
                    if (errorFlag == (int)DataTableHeaderType.Type.Exception)
                    {
                        LogEx.ERROR("[Contact]","Trace from Model: " + messageId.ToString() + ": Insert or Update Unsuccessful! \n");
                        LogEx.ERROR("[Contact]","DataTable Error Type: " + TypeConvert.BinaryObjectToString(dt.Rows[0][0]));
                        LogEx.ERROR("[Contact]","DataTable Error Info: " + TypeConvert.BinaryObjectToString(dt.Rows[0][1]));
                        this.mErrorMessage += messageId + ": " + Properties.Resources.Unsuccess_Operation + " \n";
                        UpdateFailedStatus(ref updateMessageID, messageId, mErrorMessage, updateCallback);
                        UpdateFailedStatus(ref insertMessageID, messageId, mErrorMessage, insertCallback);
                    }
                    else
                    {
                        // Each list is checked under its lock; if an ID were in more than one
                        // list, the checks below handle it as an update first, then a group
                        // member, then an insert.
                        if (updateMessageID != null)
                        {
                            lock (updateMessageID)
                            {
                                if (updateMessageID.Contains(messageId))
                                {
                                    dataInsertOrUpdateUpdateType = true;
                                }
                            }
                        }
                        if (addGroupMemberMessageID != null)
                        {
                            lock (addGroupMemberMessageID)
                            {
                                if (addGroupMemberMessageID.Contains(messageId))
                                {
                                    dataInsertOrUpdateMultiPhoneType = true;
                                }
                            }
                        }
                        if (insertMessageID != null)
                        {
                            lock (insertMessageID)
                            {
                                if (insertMessageID.Contains(messageId))
                                {
                                    dataInsertOrUpdateInsertType = true;
                                }
                            }
                        }
                    }
                }

                bool allResponseArrived = false;

                if (dataInsertOrUpdateUpdateType)
                {
                    // The first cell of the first row holds the ID of the row the device wrote.
                    string iD = TypeConvert.BinaryObjectToString(dt.Rows[0][0]);
                    SetMessageID(ref stillUpdateContact, messageId, iD,false);
                    lock (updateMessageID)
                    {
                        updateMessageID.Remove(messageId);
                        if (updateMessageID.Count == 0) allResponseArrived = true;
                    }

                    // On the last update reply an empty error text becomes null, meaning success;
                    // without a callback the cache update is skipped as well.
                    if (allResponseArrived)
                    {
                        if (mErrorMessage == "")
                            mErrorMessage = null;
                        if (updateCallback != null)
                        {
                            // The cache update and the callback run on a pool thread, not on the
                            // thread that delivered the reply.
                            ThreadPool.QueueUserWorkItem(UpdateCacheContacts, mErrorMessage);
                        }
                        else
                        {
                            LogEx.WARN("[Contact]","CallbackDelegate function is null");
                        }
                    }

                }
                else if (dataInsertOrUpdateMultiPhoneType)
                {
                    // Group-member reply: the member gets its new ID and the progress count moves
                    // on.
                    string iD = TypeConvert.BinaryObjectToString(dt.Rows[0][0]);
                    batchCurrentAddGroupMember._id = iD;
                    ++batchAddGroupMemberIndex;
                    if (addContactsGroupMemberProgressCallback != null)
                    {
                        // Example: 3 of 8 members done gives 3 / 8 * 100 = 37.5 and the text
                        // "3/8".
                        double percentage = Math.Round((float)batchAddGroupMemberIndex / batchAddGroupMemberCount * 100, 1);
                        addContactsGroupMemberProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                        {
                            id = 7.ToString(),
                            type = TaskTypeID.TasksType.Contact,
                            title = Properties.ResourcesContact.Contact_AddtoGroup_Text,
                            speed = batchAddGroupMemberIndex.ToString() + "/" + batchAddGroupMemberCount.ToString(),
                            percentage = percentage.ToString(),
                            isShowCancelIcon = true,
                            isShowRetryIcon = false,
                            status = TaskTypeID.TasksStatus.Execute
                        }); //进度通知
                    }
                    lock (addGroupMemberMessageID)
                    {
                        addGroupMemberMessageID.Remove(messageId);
                        if (addGroupMemberMessageID.Count == 0) allResponseArrived = true;
                    }
                    // When all messages for the current member are answered, it is written to the
                    // cache and the next member is sent on this same thread.
                    if (allResponseArrived)
                    {
                        if (cacheContactsSync != null)
                        {
                            //批量添加入本地缓存
                            cacheContactsSync.InsertGroupMembertoCacheContacts(
                                this.batchCurrentAddGroupMember);
                        }
                        else
                        {
                            LogEx.ERROR("[Contact]","queryAdapter or addContactsGroupMember is NULL, It's error!!!");
                        }
                        if (mErrorMessage == "")
                            mErrorMessage = null;

                        AddContactsGroupMemberThread(null);
                    }
                }
                else if (dataInsertOrUpdateInsertType)
                {
                    // Insert replies are used only while an insert contact is set and the table
                    // has exactly one row; anything else is only logged.
                    if (this.newInsertContact != null
                        && dt.Rows.Count == 1)
                    {
                        string iD = newInsertContact.person._id;
                        // The people-row reply starts the second stage: the remaining parts are
                        // sent using the new ID as both contact ID and raw ID. Their IDs join the
                        // list before this reply's ID is removed, so the list can't empty too
                        // early.
                        if (insertPeopleMessageID == messageId
                            || peopleMessageID == messageId)
                        {
                            // When insertPeopleMessageID is -1 the existing person ID is kept and
                            // used to send the other parts.
                            if (insertPeopleMessageID != -1)
                            {
                                // The new ID is decoded from the raw bytes as UTF-8 and stored as
                                // both person ID and raw ID.
                                iD = System.Text.Encoding.UTF8.GetString((byte[])dt.Rows[0][0]);
                                newInsertContact.person._id = iD;
                                newInsertContact.raw_id = iD;
                            }
                            bool isInSert = InsertUpdateOtherInfo(ref newInsertContact, iD, iD, ref insertMessageID);
                        }
                        string idLocal = TypeConvert.BinaryObjectToString(dt.Rows[0][0]);
                        SetMessageID(ref newInsertContact, messageId, idLocal, true);
                        lock (insertMessageID)
                        {
                            insertMessageID.Remove(messageId);
                            if (insertMessageID.Count == 0) allResponseArrived = true;
                        }

                        // When the last insert reply arrives, the cache insert and the callback
                        // run on a pool thread.
                        if (allResponseArrived)
                        {
                            if (mErrorMessage == "")
                                mErrorMessage = null;

                            ThreadPool.QueueUserWorkItem(InsertCacheContacts, mErrorMessage);
                        }
                    }
                    else
                    {
                        LogEx.WARN("[Contact]", "Warn when ondata rowcount=" + dt.Rows.Count);
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Contact]","Exception catch from OnData in Contacts Update Adapter");
                globalException.Handle(e);
            }
            finally
            {
                // The table is disposed on every path, including the failure and exception paths.
                if (dt != null)
                    dt.Dispose();
            }
        }

        /// <summary>
        /// Runs on a pool thread once every update reply is in; null as the argument means success.
        /// The cache is updated before the caller is told.
        /// </summary>
        private void UpdateCacheContacts(Object errMessage)
        {
            string temp = null;
            if (errMessage != null)
                temp = errMessage.ToString();
            cacheContactsSync.UpdateCacheContacts(
                temp, this.stillUpdateContact,mIsRemoveRingtone,AdapterParent.apiLevel);

            if (updateCallback != null)
            {
                UpdateContactCallback buffDelegate = updateCallback;
                updateCallback = null;
                buffDelegate(temp, this.stillUpdateContact);
            }
        }
        /// <summary>
        /// The ID string returned by the cache insert is what the insert callback receives.
        /// </summary>
        private void InsertCacheContacts(Object errMessage)
        {
            string temp = null;
            if (errMessage != null)
                temp = errMessage.ToString();
            string Iid = cacheContactsSync.InsertCacheContacts(this.newInsertContact);

            if (insertCallback != null)
            {
                InsertContactCallback buffDelegate = insertCallback;
                insertCallback = null;
                buffDelegate(temp, Iid);
            }
        }

        /// <summary>
        /// 网络错误时通知所有等待中的回调
        /// </summary>
        private void OnNetworkError()
        {
            // Each callback is copied and its field nulled before the call, so a second network
            // error does not call it again.
            if (updateCallback != null)
            {
                UpdateContactCallback buffDelegate = updateCallback;
                updateCallback = null;
                buffDelegate(Properties.ResourcesContact.Error_Network, null);
            }
            if (insertCallback != null)
            {
                InsertContactCallback buffDelegate = insertCallback;
                insertCallback = null;
                buffDelegate(Properties.ResourcesContact.Error_Network, null);
            }

            if (addContactsGroupMemberCallback != null)
            {
                EditGroupMemberCallback buffDelegate = addContactsGroupMemberCallback;
                addContactsGroupMemberCallback = null;
                // The group callback gets Abnormal and the members that were never sent; the
                // progress callback gets null.
                buffDelegate(ImportStatus.Abnormal, Properties.ResourcesContact.Error_Network, batchAddGroupMemberList);
            }
            if (addContactsGroupMemberProgressCallback != null)
            {
                ContactProgressCallback buffDelegate = addContactsGroupMemberProgressCallback;
                addContactsGroupMemberProgressCallback = null;
                buffDelegate(null);
            }
        }
        #endregion
        #region OtherOperator
        /// <summary>
        /// 添加或者更新除开主记录外的其他数据
        /// 单数据类型插入或者更新，除开GroupMember
        /// </summary>
        /// <param name="temp"></param>
        /// <returns>Return false if an exception occurred</returns>
        private bool InsertUpdateOtherInfo(ref Contact temp, string newId, string newRawId, ref List<int> list)
        {
            // Sends every part of a contact except the people row, using the given IDs to link
            // each row to the contact.
            bool returnValue = true;
            try
            {
                if (temp != null)
                {
                    #region name
                    // Name, note and nickname are sent only when apiValue is 5 or more.
                    if (apiValue >= 5)
                    {
                        if (!contactInsertUpdateDataModel.InsertUpdateName(temp.name,
                            newId, newRawId, ref list))
                        {
                            returnValue = false;
                        }
                        //note
                        if (!contactInsertUpdateDataModel.InsertUpdateNotes(temp.note,
                            newId, newRawId, ref list))
                        {
                            returnValue = false;
                        }
                        if (!contactInsertUpdateDataModel.InsertUpdateNickName(temp.nickname,
                            newId, newRawId, ref list))
                        {
                            returnValue = false;
                        }
                    }

                    #endregion
                    //company
                    if (!contactInsertUpdateDataModel.InsertUpdateCompany(temp.companies, GetCompanyTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }
                    //phone
                    if (!contactInsertUpdateDataModel.InsertUpdatePhone(temp.phones, GetPhoneTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }
                    //email
                    if (!contactInsertUpdateDataModel.InsertUpdateEmail(temp.emails, GetContactMethodsTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }
                    //address
                    if (!contactInsertUpdateDataModel.InsertUpdateAddress(temp.addresses, GetContactMethodsTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }
                    //im

                    if (!contactInsertUpdateDataModel.InsertUpdateIM(temp.ims, GetContactMethodsTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }

                    //photo
                    if (!contactInsertUpdateDataModel.InsertUpdatePhoto(temp.photos, GetPhotoTable(), null,
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }

                    //GroupMemberInfo
                    if (!contactInsertUpdateDataModel.InsertUpdateGroupMemberInfo(ref temp, GetGroupMemberTable(),
                        newId, newRawId, ref list))
                    {
                        returnValue = false;
                    }
                }
                // Any false from the calls above is replaced here, so the result is false only
                // when an exception is caught, as the summary says.
                returnValue = true;
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Contact]","Exception catch from InsertUpdateOtherInfo in Contacts Update Adapter");
                globalException.Handle(e);
                returnValue = false;
            }
            return returnValue;
        }

        #endregion
        #region addContactsGroupMember
        /// <summary>
        /// 取消批量的联系人添加到群MessageID
        /// </summary>
        public void CancelAddGroupMember()
        {
            // Only sets the flag; the batch stops when the member in flight gets its reply, and
            // the final callback then reports Cancel.
            isBatchAddGroupMemberCanceled = true;
        }
        /// <summary>
        /// 批量添加联系人
        /// </summary>
        /// <param name="contactsGroupMember"></param>
        /// <param name="func"></param>
        /// <param name="progressCallBack"></param>
        public void AddContactsGroupMember(List<Contact.GroupMember> contactsGroupMember,
            EditGroupMemberCallback func, ContactProgressCallback progressCallBack)
        {
            // Uses the caller's list directly, so members are removed from it as they are sent and
            // it is cleared after the final callback.
            try
            {
                if (contactsGroupMember != null && contactsGroupMember.Count > 0)
                {
                    // Null rather than "", so the final progress report can tell success (null)
                    // from a collected error.
                    mErrorMessage = null;
                    batchAddGroupMemberList = contactsGroupMember;
                    addContactsGroupMemberCallback = func;
                    addContactsGroupMemberProgressCallback = progressCallBack;
                    addGroupMemberMessageID = new List<int>();
                    batchAddGroupMemberCount = batchAddGroupMemberList.Count;
                    batchAddGroupMemberIndex = 0;
                    isBatchAddGroupMemberCanceled = false;
                    ThreadPool.QueueUserWorkItem(AddContactsGroupMemberThread);
                }
                else
                {
                    // An empty or null list is reported as Normal with Error_Input_Para and no
                    // members.
                    func(ImportStatus.Normal, Properties.Resources.Error_Input_Para, null);
                }
            }
            catch (Exception e)
            {
                globalException.Handle(e);
            }
        }
        /// <summary>
        /// Either sends the next member or, when none is left or the batch was cancelled, sends the
        /// final reports; OnData calls it again after each member finishes.
        /// </summary>
        private void AddContactsGroupMemberThread(Object state)
        {
            if (batchAddGroupMemberList != null && batchAddGroupMemberList.Count > 0
                && !isBatchAddGroupMemberCanceled)
            {
                lock (batchAddGroupMemberList)
                {
                    // The first member is taken and removed under the list's lock.
                    batchCurrentAddGroupMember = batchAddGroupMemberList[0];
                    batchAddGroupMemberList.Remove(batchCurrentAddGroupMember);
                }
                string personID = batchCurrentAddGroupMember.personID;
                string personRawID = ContactsInfoProvider.GetInstance().GetContactRawID(personID);
                // Message IDs for this member go into addGroupMemberMessageID, which OnData drains
                // before the next member is sent.
                contactInsertUpdateDataModel.InsertUpdateGroupMember(batchCurrentAddGroupMember,
                    GetGroupMemberTable(), null, personID, personRawID, ref addGroupMemberMessageID, 0);
            }
            else
            {
                if (addContactsGroupMemberProgressCallback != null)
                {
                    ContactProgressCallback buff = addContactsGroupMemberProgressCallback;
                    addContactsGroupMemberProgressCallback = null;
                    // No error gives a plain Execute report; an error gives Abort with the
                    // collected text.
                    if (mErrorMessage == null)
                    {
                        buff(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                        {
                            id = 7.ToString(),
                            type = TaskTypeID.TasksType.Contact,
                            status = TaskTypeID.TasksStatus.Execute
                        });
                    }
                    else
                    {
                        buff(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                        {
                            id = 7.ToString(),
                            type = TaskTypeID.TasksType.Contact,
                            message = mErrorMessage,
                            status = TaskTypeID.TasksStatus.Abort,
                            isShowCancelIcon = true,
                        });//传输失败，反回批量操作的添加失败结果
                    }
                }
                if (addContactsGroupMemberCallback != null)
                {
                    EditGroupMemberCallback buff = addContactsGroupMemberCallback;
                    addContactsGroupMemberCallback = null;
                    // The callback gets the list of unsent members; the list is cleared right
                    // after the call returns, so a caller that needs it later must copy it.
                    if (isBatchAddGroupMemberCanceled)
                    {
                        buff(ImportStatus.Cancel, mErrorMessage, batchAddGroupMemberList);
                    }
                    else
                    {
                        buff(ImportStatus.Normal, mErrorMessage, batchAddGroupMemberList);
                    }
                    if (batchAddGroupMemberList != null)
                    {
                        lock (batchAddGroupMemberList)
                        {
                            batchAddGroupMemberList.Clear();
                        }
                    }
                }
                // Reset so the next batch starts uncancelled even if it is not started through
                // AddContactsGroupMember.
                isBatchAddGroupMemberCanceled = false;
                //复位
            }
        }
        #endregion
        #region InsertContact
        /// <summary>
        /// Stores the contact and callback for the worker and sets the ringtone flag to true; a
        /// null contact is handled as in UpdateContact.
        /// </summary>
        public void InsertContact(Contact contact, InsertContactCallback func)
        {
            newInsertContact = contact;
            insertCallback = func;
            mIsRemoveRingtone = true;
            if (contact != null)
            {
                //Asynchronous operation
                ThreadPool.QueueUserWorkItem(InsertContactThread);
            }
            else
            {
                if (insertCallback != null)
                {
                    InsertContactCallback ic = insertCallback;
                    insertCallback = null;
                    ic(Properties.ResourcesContact.Contact_Null, null);
                }
                else
                    throw new Exception(Properties.ResourcesContact.Contact_Null, null);
            }
        }
        /// <summary>
        /// First stage of an insert: only the people row is sent here, and the other parts follow
        /// from OnData after its reply arrives.
        /// </summary>
        private void InsertContactThread(Object state)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke InsertContactThread");
            mErrorMessage = "";
            try
            {
                Contact temp = newInsertContact;
                // IDs are cleaned first; SetMessageID writes only into parts whose _id is null.
                Contact.CleanContactsInfoId(ref temp);
                // A new list replaces any earlier one, so replies to an earlier insert no longer
                // match.
                insertMessageID = new List<int>();
                //Insert People DataTable 
                if (temp.person == null)
                {
                    // A contact without a person row gets one with starred "0".
                    temp.person = new Contact.Person() { starred = "0" };
                }
                else
                {
                    Contact.Person controlPeople = new Contact.Person();
                    // A person equal to a new default Person also gets starred "0".
                    if (Contact.Person.ValueEquals(temp.person, controlPeople, true))
                    {
                        temp.person.starred = "0";
                    }
                }

                contactInsertUpdateDataModel.InsertUpdatePeople(temp, null, GetPersonTable(), null,
                    ref peopleMessageID, ref insertPeopleMessageID, ref updateMessageID, ref insertMessageID);
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Contact]","Trace from Model: Exception catch from InsertContact in Contacts Update Adapter");
                globalException.Handle(e);
            }
        }


        #endregion
    }
}
