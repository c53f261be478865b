/*
 * A singleton adapter that sends delete requests for contacts, contact details and group
 * memberships to a connected phone and matches each reply to its request by message id. The public
 * entry points store callbacks and reset shared state. Most of them then queue work on the thread
 * pool, where DeleteTables builds a delete frame, registers its message id and sends it. OnData
 * decodes each reply and picks a path by which pending list holds its id. On success it updates
 * the contacts cache through deleteCallBackProcess. When a pending list becomes empty, OnData
 * either starts the next batch pass or calls the stored callback. Single, all-contacts, contact
 * and batch person deletes share deleteMessageID, deleteCallback and mErrorMessage, so a new call
 * replaces the state of the previous one.
 */
using CoreUtils.Common;
using CoreUtils.Consts;
using Google.ProtocolBuffers;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Only one instance is meant to exist: the constructor is private and GetInstance creates the
    /// shared instance on first use.
    /// </summary>
    public class AllContactDeleteAdapter : AdapterParent
    {
        #region Internal variable
        /// <summary>
        /// Callback for person, all-contacts and contact deletes. Each call replaces the previous
        /// one, and it receives the accumulated error text, which is null after a clean successful
        /// reply.
        /// </summary>
        private DALMEVIA.PCSuit.BasicCallback deleteCallback;
        /// <summary>
        /// Called once when a group-member batch ends, with Done or WorkCancel, the error text and
        /// the member list.
        /// </summary>
        private EditGroupMemberCallback deleteGroupMemberCallback;
        /// <summary>
        /// Progress sink shared by person and group-member batches; it receives per-reply progress
        /// and the final COMPLETED or FAILED task entry.
        /// </summary>
        private ContactProgressCallback deleteProgressCallback;
        private AndroidDataTables contactsItemValue;
        private GlobalException globalException;
        private CacheContactsSyn cacheContactsSyn;
        /// <summary>
        /// Message ids of person and contact deletes still awaiting a reply. OnData handles only
        /// replies whose id is in this list, and the list becoming empty means every reply has
        /// arrived.
        /// </summary>
        private List<int> deleteMessageID;
        /// <summary>
        /// Pending message ids for group-member batch deletes; OnData checks this list before
        /// deleteMessageID.
        /// </summary>
        private List<int> deleteMessageID_Group;
        /// <summary>
        /// Error text for person and contact deletes. OnData appends "id:text" lines to it,
        /// deleteCallBackProcess replaces it on a failed reply and turns an empty value into null.
        /// </summary>
        private string mErrorMessage = "";
        private String errorMessage_Group = "";

        /// <summary>
        /// Queue of person ids waiting for batch deletion. It is locked on itself because a cancel
        /// may clear it from another thread while a pass copies from it.
        /// </summary>
        private List<String> batchDeletePersonIDList;
        /// <summary>
        /// While true, a reply that empties deleteMessageID starts the next DeletePersonThread pass
        /// instead of calling deleteCallback directly.
        /// </summary>
        private Boolean isBatchDeletingPerson = false;

        private List<DALMEVIA.PCSuit.Contact.GroupMember> batchDeleteGroupMemberList;
        private Boolean isBatchDeletingGroupMember = false;

        /// <summary>
        /// Total fixed when a batch starts; paired with batchDeletingIndex, which OnData increments
        /// per reply, to report progress such as 2/5.
        /// </summary>
        private int batchDeletingCount = 0;
        private int batchDeletingIndex = 0;

        private int batchDeletingCount_Group = 0;
        private int batchDeletingIndex_Group = 0;

        /// <summary>
        /// Cancel flags are read only at the start of a pass, so a request already sent still gets
        /// its reply handled before the batch ends.
        /// </summary>
        private bool isBatchDeletingCancel = false;
        private bool isBatchDeletingCancel_Group = false;

        private Hashtable messageTableName;
        /// <summary>
        /// Maps a message id to the mime type passed to DeleteTables, so a successful reply can
        /// remove the matching rows from the cache.
        /// </summary>
        private Hashtable messageAndroidMineType;
        /// <summary>
        /// Maps a message id to the deleted id: a string from the single-id overload, a string
        /// array from the array overload, or null.
        /// </summary>
        private Hashtable messageTableID;

        private static AllContactDeleteAdapter instance;

        #endregion
        #region C# common function define
        /// <summary>
        /// Fetches the shared exception handler, contacts cache and table catalogue, and creates
        /// the lookup tables. Any exception is logged and passed to the global handler rather than
        /// thrown.
        /// </summary>
        private AllContactDeleteAdapter()
        {
            try
            {
                this.globalException = GlobalException.GetInstance();
                this.cacheContactsSyn = CacheContactsSyn.GetInstance();

                this.contactsItemValue = AndroidDataTables.getInstance();

                this.messageTableName = new Hashtable();
                this.messageAndroidMineType = new Hashtable();
                this.messageTableID = new Hashtable();
                this.batchDeletePersonIDList = new List<String>();
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Exception catch from AllContactDeleteAdapter in Contacts Delete Adapter");
                globalException.Handle(ex);
            }
        }


        /// <summary>
        /// When the instance is finalized, it is removed from the adapter watcher that GetInstance
        /// registered it with.
        /// </summary>
        ~AllContactDeleteAdapter()
        {
            try
            {
                AdapterWatcher.GetInstance().RemoveAdapterItem(instance);
            }
            catch (Exception err)
            {
                globalException.Handle(err);
            }
        }
        public override void DoNetworkTaskCancellation()
        {
        }
        #endregion

        #region Model base function implement
        /// <summary>
        /// Every reply frame from the phone goes through OnData.
        /// </summary>
        public override void OnDataReceived(byte[] data)
        {
            this.OnData(data);
        }

        /// <summary>
        /// A receive failure and a send failure (below) are both treated as a failed reply on the
        /// person pending list.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
            this.OnDataError(messageId);
        }

        public override void OnDataSent(int messageId)
        {
            LogEx.TRACE("[Contact]", "Data sent: " + messageId.ToString());
        }

        public override void OnDataSendError(int messageId)
        {
            this.OnDataError(messageId);
        }

        /// <summary>
        /// Only deleteMessageID is checked, so a failed group-member message is ignored here. The
        /// failure text reaches deleteCallback only if this id was the last one pending, and no
        /// next batch pass is started from here.
        /// </summary>
        private void OnDataError(int messageId)
        {
            this.CallBackDelegate(ref deleteMessageID, messageId, ResourcesContact.Contact_Delete_Contact_Failed, deleteCallback);
        }
        #endregion

        public override void Refresh()
        {

        }

        /// <summary>
        /// Creates the instance lazily and registers it with AdapterWatcher once, at creation.
        /// </summary>
        public static AllContactDeleteAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new AllContactDeleteAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }

            return instance;
        }

        #region  delete multiple person

        /// <summary>
        /// Queue the given persons for batch deletion on the phone and start deleting them one by one
        /// </summary>
        /// <param name="func">Delegate function to call back</param>
        public void DeletePerson(List<string> personID, BasicCallback func, ContactProgressCallback progress)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeletePerson List");

            if (personID != null)
            {
                lock (batchDeletePersonIDList)
                {
                    batchDeletePersonIDList.AddRange(personID);
                }
                mErrorMessage = "";
                isBatchDeletingPerson = true;
                isBatchDeletingCancel = false;
                deleteMessageID = new List<int>();
                // The count is read after AddRange. For example, 2 leftover ids plus 3 new ones
                // give a total of 5, and progress runs 1/5 through 5/5.
                batchDeletingCount = batchDeletePersonIDList.Count;
                batchDeletingIndex = 0;
                deleteCallback = func;
                deleteProgressCallback = progress;
                // Starts the first pass; each later pass is started from OnData when the pending
                // list becomes empty.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DeletePersonThread), null);
            }
        }

        /// <summary>
        /// A person cancel also clears the queue, so the next pass ends the batch. A group cancel
        /// only sets its flag: the remaining members stay in the list and are handed to the
        /// callback with WorkCancel. Other task types are ignored.
        /// </summary>
        public void CancelDeleteBatchPerson(DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID type)
        {
            switch (type)
            {
                case DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Person:
                    isBatchDeletingCancel = true;
                    lock (batchDeletePersonIDList)
                    {
                        batchDeletePersonIDList.Clear();
                    }
                    break;
                case DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Group_Memebr:
                    isBatchDeletingCancel_Group = true;
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Each pass sends at most one delete and returns; the next pass runs on the thread that
        /// receives the reply. When the queue is empty or cancelled, the pass ends the batch: it
        /// clears the batch flag, reports COMPLETED or FAILED and calls deleteCallback.
        /// </summary>
        private void DeletePersonThread(object o)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeletePersonThread");
            if (batchDeletePersonIDList != null)
            {
                if (batchDeletePersonIDList.Count == 0 || isBatchDeletingCancel)
                {
                    isBatchDeletingPerson = false;
                    //Delete_All_Person_Success
                    if (mErrorMessage == null)
                    {
                        deleteProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                        {
                            id = (int)DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Person + "",
                            type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Single,
                            status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.COMPLETED
                        });

                    }
                    else
                    {
                        deleteProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                        {
                            id = (int)DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Person + "",
                            type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Single,
                            message = mErrorMessage,
                            status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.FAILED,
                            isShowCancelIcon = true
                        });
                    }

                    // deleteCallback is called in both branches, with null when the batch
                    // succeeded.
                    deleteCallback(mErrorMessage);
                    return;
                }

                // The table type decides which overload sends the delete: CONTACTS uses the
                // selection overload with an array, and RawContact appends the id to the URI.
                AndroidDataTables.Type useType = this.GetPersonTable();
                string contentTypeUri = this.GetPersonMineType();

                int l = 0;
                if (useType == AndroidDataTables.Type.CONTACTS)
                {
                    l = 1;
                    // The queue count is read outside the lock, so l is 1 unless a cancel has just
                    // emptied the queue, in which case it is 0.
                    l = l > batchDeletePersonIDList.Count ? batchDeletePersonIDList.Count : l;
                    String[] l_IDs = new string[l];
                    lock (batchDeletePersonIDList)
                    {
                        batchDeletePersonIDList.CopyTo(0, l_IDs, 0, l);

                        batchDeletePersonIDList.RemoveRange(0, l);
                    }
                    // The array overload turns the ids into a " _id = ?" selection with the ids as
                    // its arguments.
                    DeleteTables(useType, contentTypeUri, l_IDs, ref deleteMessageID);
                }
                else if (useType == AndroidDataTables.Type.RawContact)
                {
                    // At most one id is counted, copied and removed under one lock, as above, and
                    // its request is sent after the lock is released.
                    String[] l_IDs = new string[1];
                    lock (batchDeletePersonIDList)
                    {
                        l = 1 > batchDeletePersonIDList.Count ? batchDeletePersonIDList.Count : 1;
                        batchDeletePersonIDList.CopyTo(0, l_IDs, 0, l);
                        batchDeletePersonIDList.RemoveRange(0, l);
                    }
                    for (int i = 0; i < l; i++)
                    {
                        // The single-id overload deletes through the URI with "/id" appended and
                        // no selection.
                        DeleteTables(useType, contentTypeUri, l_IDs[i], ref deleteMessageID);
                    }
                    // A cancel that emptied the queue after the check above leaves no reply
                    // pending, so this pass ends the batch.
                    if (l == 0)
                    {
                        DeletePersonThread(null);
                    }
                }
            }
            else
            {
                // With no queue, Error_Input_Para is reported through the callback, or thrown when
                // no callback is set.
                if (deleteCallback != null)
                {
                    deleteCallback(Resources.Error_Input_Para);
                }
                else
                {
                    throw new Exception(Resources.Error_Input_Para);
                }
            }
        }
        #endregion
        #region  delete all person

        /// <summary>
        /// Delete all persons on the phone
        /// </summary>
        /// <param name="func">Delegate function to call back</param>
        public void DeleteAllContacts(BasicCallback func)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeletePerson List");
            deleteCallback = func;
            ThreadPool.QueueUserWorkItem(DeleteAllContactsThread);

        }

        private void DeleteAllContactsThread(object o)
        {
            deleteMessageID = new List<int>();
            // A null id makes the single-id overload send the bare table URI with no "/id" suffix.
            // The id recorded for the cache update is then null as well.
            DeleteTables(GetPersonTable(), "content://contacts/people", (string)null, ref deleteMessageID);
        }

        #endregion

        #region  delete person

        /// <summary>
        /// Delete the person with the given id(_id) on the phone
        /// </summary>
        /// <param name="func">Delegate function to call back</param>
        public void DeletePerson(String personID, BasicCallback func)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeletePerson");
            this.mErrorMessage = "";
            this.deleteCallback = func;
            if (personID != null)
            {
                deleteMessageID = new List<int>();
                // A fresh pending list replaces any earlier one, so replies to earlier requests no
                // longer match.
                DeleteTables(GetPersonTable(), GetPersonMineType(), personID, ref deleteMessageID);
            }
            else
            {
                // A null id is reported as Error_Input_Para through the callback, or thrown when
                // no callback is set.
                if (func != null)
                {
                    func(Resources.Error_Input_Para);
                }
                else
                {
                    throw new Exception(Resources.Error_Input_Para);
                }
            }
        }

        #endregion

        #region delete group member
        /// <summary>
        /// The caller's list is stored as the queue itself, not copied, so removals and the final
        /// Clear change the caller's list. A null list is reported as Done with Error_Input_Para,
        /// or thrown when no callback is set.
        /// </summary>
        public void DeleteGroupMembers(List<DALMEVIA.PCSuit.Contact.GroupMember> groupMembers, EditGroupMemberCallback func, ContactProgressCallback progress)
        {
            if (groupMembers != null)
            {
                deleteGroupMemberCallback = func;
                deleteProgressCallback = progress;

                isBatchDeletingGroupMember = true;
                batchDeleteGroupMemberList = groupMembers;
                batchDeletingIndex_Group = 0;
                batchDeletingCount_Group = groupMembers.Count;
                isBatchDeletingCancel_Group = false;
                errorMessage_Group = "";
                deleteMessageID_Group = new List<int>();

                // Only the first pass is queued here; OnData runs each later pass when the reply
                // to the previous member arrives.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DeleteGroupMemberThread), groupMembers);
            }
            else
            {
                if (func != null)
                {
                    func(ImportStatus.Done, Resources.Error_Input_Para, null);
                }
                else
                {
                    throw new Exception(Resources.Error_Input_Para);
                }
            }

        }
        /// <summary>
        /// A pass either deletes the first remaining member or ends the batch. Ending reports a
        /// FAILED or COMPLETED task, calls the group callback with the members still in the list
        /// and then clears the list.
        /// </summary>
        private void DeleteGroupMemberThread(object o)
        {
            if (batchDeleteGroupMemberList.Count > 0 && !isBatchDeletingCancel_Group)
            {
                DALMEVIA.PCSuit.Contact.GroupMember deletingGroup = null;
                lock (batchDeleteGroupMemberList)
                {
                    // The member is read under the lock but removed only after its request is
                    // sent, so a cancel before removal still sees it in the list.
                    deletingGroup = batchDeleteGroupMemberList[0];
                }
                // Group memberships are deleted by id through the URI, with the group_membership
                // mime type recorded for the cache update.
                DeleteTables(GetGroupMemberTable(), "vnd.android.cursor.item/group_membership", deletingGroup._id, ref deleteMessageID_Group);
                lock (batchDeleteGroupMemberList)
                {
                    batchDeleteGroupMemberList.Remove(deletingGroup);
                }
            }
            else
            {
                if (errorMessage_Group == null)
                {
                    deleteProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                    {
                        id = (int)DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Group_Memebr + "",
                        type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Single,
                        status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.COMPLETED
                    });
                }
                else
                {
                    deleteProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                    {
                        id = (int)DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Group_Memebr + "",
                        type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Single,
                        message = mErrorMessage,
                        status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.FAILED,
                        isShowCancelIcon = true
                    });

                }

                if (isBatchDeletingCancel_Group)
                {
                    // After a cancel, the list passed here holds the members never sent. The
                    // callback gets the list itself, which is cleared right after this call
                    // returns.
                    deleteGroupMemberCallback(ImportStatus.WorkCancel, mErrorMessage, batchDeleteGroupMemberList);
                }
                else
                {
                    deleteGroupMemberCallback(ImportStatus.Done, mErrorMessage, batchDeleteGroupMemberList);
                }

                if (batchDeletePersonIDList != null)
                {
                    lock (batchDeleteGroupMemberList)
                    {
                        batchDeleteGroupMemberList.Clear();
                    }
                }
                // The cancel flag is reset so the next group batch is not stopped at its first
                // pass.
                isBatchDeletingCancel_Group = false;

            }
        }
        #endregion

        #region delete contact

        /// <summary>
        /// Delete the person and all of its details (companies, phones, addresses, emails, ims, group memberships) on the phone
        /// </summary>
        /// <param name="func">Delegate function to call back</param>
        public void DeleteContact(DALMEVIA.PCSuit.Contact contact, BasicCallback func)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeleteContact");
            this.deleteCallback = func;
            if (contact != null)
            {
                ThreadPool.QueueUserWorkItem(DeleteContactThread, contact);
            }
            else
            {
                if (deleteCallback != null)
                {
                    deleteCallback(ResourcesContact.Contact_Null);
                }
                else
                {
                    throw new Exception(ResourcesContact.Contact_Null);
                }
            }
        }
        /// <summary>
        /// Sends one delete for the person and one for each detail row that has an id, all into one
        /// pending list. The callback fires once, when the last of these replies arrives. A contact
        /// with no ids never registers a message, so no callback is made.
        /// </summary>
        private void DeleteContactThread(object o)
        {
            DALMEVIA.PCSuit.Contact contact = (DALMEVIA.PCSuit.Contact)o;

            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeleteContactThread");
            this.mErrorMessage = "";
            try
            {
                if (contact != null)
                {
                    // All the person and detail deletes below register in this one new list, so
                    // deleteCallback fires only when the last of them has replied.
                    deleteMessageID = new List<int>();
                    if (contact.person != null)
                    {
                        if (contact.person._id != null)
                        {
                            DeleteTables(GetPersonTable(), this.GetPersonMineType(), contact.person._id, ref deleteMessageID);
                        }
                    }

                    if (contact.companies != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.Company company in contact.companies)
                        {
                            if (company._id != null)
                            {
                                DeleteTables(GetCompanyTable(), "vnd.android.cursor.item/organization", company._id, ref deleteMessageID);
                            }
                        }
                    }
                    if (contact.phones != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.Phone phone in contact.phones)
                        {
                            if (phone._id != null)
                            {
                                DeleteTables(GetPhoneTable(), "vnd.android.cursor.item/phone_v2", phone._id, ref deleteMessageID);
                            }
                        }

                    }
                    if (contact.addresses != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.Address address in contact.addresses)
                        {
                            if (address._id != null)
                            {
                                // Addresses, emails and instant messages all go to the
                                // contact-methods table and differ only in the mime type recorded
                                // for the cache update.
                                DeleteTables(GetContactMethodsTable(), "vnd.android.cursor.item/postal-address_v2", address._id, ref deleteMessageID);
                            }
                        }

                    }
                    if (contact.emails != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.Email email in contact.emails)
                        {
                            if (email._id != null)
                            {
                                DeleteTables(GetContactMethodsTable(), "vnd.android.cursor.item/email_v2", email._id, ref deleteMessageID);
                            }
                        }

                    }
                    if (contact.ims != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.InstanceMessage im in contact.ims)
                        {
                            if (im._id != null)
                            {
                                DeleteTables(GetContactMethodsTable(), "vnd.android.cursor.item/im", im._id, ref deleteMessageID);
                            }
                        }
                    }
                    if (contact.groupsMember != null)
                    {
                        foreach (DALMEVIA.PCSuit.Contact.GroupMember groupMember in contact.groupsMember)
                        {
                            if (groupMember._id != null)
                            {
                                DeleteTables(GetGroupMemberTable(), "vnd.android.cursor.item/group_membership", groupMember._id, ref deleteMessageID);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Exception catch from DeleteContact in Contacts Delete Adapter");
                globalException.Handle(ex);
            }
        }
        #endregion

        /// <summary>
        /// Remove the message id from the pending list and call back once no message is pending
        /// </summary>
        /// <param name="pendingMessageIds">Pending message ids</param>
        private void CallBackDelegate(ref List<int> pendingMessageIds, Int32 messageID, String errorMessage, BasicCallback delegateFunc)
        {
            bool allReplied = false;
            if (pendingMessageIds == null)
            {
                return;
            }
            lock (pendingMessageIds)
            {
                if (pendingMessageIds != null)
                {
                    // An id that is not pending, such as a duplicate failure report, changes
                    // nothing and does not trigger the callback.
                    if (pendingMessageIds.Contains(messageID))
                    {
                        pendingMessageIds.Remove(messageID);
                        // Example: pending {7, 8} and a failure on 7 leaves {8} with no callback.
                        // A later failure on 8 empties the list and calls delegateFunc with that
                        // failure's text.
                        if (pendingMessageIds.Count == 0)
                        {
                            allReplied = true;
                        }
                    }
                }
            }
            if (allReplied == true)
            {
                // The callback runs outside the lock, so it can start new deletes without holding
                // the list.
                if (delegateFunc != null)
                {
                    delegateFunc(errorMessage);
                }
                else
                {
                    LogEx.TRACE("[Contact]", "CallbackDelegate function is null");
                }
            }
        }

        /// <summary>
        /// Process and handle received bytes from Phone Data process by Delete Operation
        /// </summary>
        /// <param name="data">Received bytes from Phone Data process by Delete Operation</param>
        public void OnData(byte[] data)
        {
            DataTable dataTable = null;
            Int32 messageID, command;
            try
            {
                TypeConvert.ByteToData(data, out messageID, out command, out dataTable);
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    // Failures append "id:text" lines, so several failed replies in one contact
                    // delete all appear in the text passed on.
                    mErrorMessage += messageID + ":" + Resources.Received_DataTable_Null + "\n";
                    LogEx.WARN("[Contact]", "Trace from Model: Null Table Exception: " + mErrorMessage);
                    CallBackDelegate(ref deleteMessageID, messageID, mErrorMessage, deleteCallback);
                }
                else if (command == (int)DataTableHeaderType.Type.Exception)
                {
                    mErrorMessage += messageID + ": " + Resources.Unsuccess_Operation + " \n";
                    LogEx.ERROR("[Contact]", "Trace from Model: DataTableHeaderType.Type.Exception: " + mErrorMessage);
                    // The first two columns of the first row carry the error type and error
                    // details sent by the phone.
                    LogEx.ERROR("[Contact]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]));
                    LogEx.ERROR("[Contact]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]));
                    CallBackDelegate(ref deleteMessageID, messageID, mErrorMessage, deleteCallback);
                }
                #region group member
                else if (deleteMessageID_Group != null && deleteMessageID_Group.Contains(messageID))
                {
                    // The index is incremented before reporting, so the first reply shows 1/count.
                    batchDeletingIndex_Group++;
                    deleteCallBackProcess(dataTable, messageID, batchDeletingIndex_Group, batchDeletingCount_Group, isBatchDeletingGroupMember, DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Group_Memebr, true, ref errorMessage_Group);


                    bool isAllMessageDeleteDone = false;
                    lock (deleteMessageID_Group)
                    {
                        deleteMessageID_Group.Remove(messageID);
                        // The next group pass runs only while the batch flag is set, and only once
                        // no group message is pending.
                        if (deleteMessageID_Group.Count == 0 && isBatchDeletingGroupMember)
                        {
                            isAllMessageDeleteDone = true;
                        }
                    }
                    if (isAllMessageDeleteDone)
                    {
                        // The next pass runs on this receiving thread, so the next member's
                        // request is sent before OnData returns.
                        DeleteGroupMemberThread(null);
                    }
                }
                #endregion
                else if (deleteMessageID != null && deleteMessageID.Contains(messageID))
                {
                    batchDeletingIndex++;
                    deleteCallBackProcess(dataTable, messageID, batchDeletingIndex, batchDeletingCount, isBatchDeletingPerson, DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID.Det_Person, false, ref mErrorMessage);

                    bool isAllMessageDeleteDone = false;
                    lock (deleteMessageID)
                    {
                        deleteMessageID.Remove(messageID);
                        if (deleteMessageID.Count == 0)
                        {
                            isAllMessageDeleteDone = true;
                        }
                    }
                    if (isAllMessageDeleteDone)
                    {
                        // In a batch, the next pass either sends the next id or ends the batch.
                        // Otherwise the error text goes to the callback: null after a clean
                        // success, or the appended failure lines.
                        if (isBatchDeletingPerson)
                        {
                            DeletePersonThread(null);
                        }
                        else if (deleteCallback != null)
                        {
                            deleteCallback(mErrorMessage);
                        }
                        else
                        {
                            LogEx.TRACE("[Contact]", "CallbackDelegate function is null");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Exception catch from OnData in Contacts Delete Adapter");
                globalException.Handle(ex);
            }
            finally
            {
                // The decoded table is disposed on every path, including after an exception.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// A first cell of "0" marks the phone's refusal: the error text is replaced and the cache
        /// is left unchanged. Otherwise the cached rows for the recorded ids are removed.
        /// </summary>
        private void deleteCallBackProcess(DataTable dataTable, Int32 messageID, int batchDeletingIndex, int batchDeletingCount, bool isBatchDeleting, DALMEVIA.PCSuit.TaskTypeID.ContackTypeTaskID taskType, Boolean isGroup, ref string errorMessage)
        {
            if (TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]) == "0")
            {
                errorMessage = Resources.Unsuccess_Operation;
            }
            else
            {
                if (cacheContactsSyn != null)
                {

                    // Both mappings are set in DeleteTables before sending. If either is missing
                    // the cache update is skipped, and a refused delete keeps its mappings.
                    if (messageAndroidMineType.ContainsKey(messageID) && messageTableID.ContainsKey(messageID))
                    {
                        LogEx.TRACE("[Contact]", "Trace from Model: Invoke Delete Cache Contacts " + errorMessage);
                        // A string array comes from the selection overload and is removed from the
                        // cache in one call. A single id or a null id, as in the delete-all path,
                        // goes through the other overload.
                        if (messageTableID[messageID] is string[])
                        {
                            String[] tmp = (String[])messageTableID[messageID];
                            cacheContactsSyn.DeleteCacheContacts((String)messageAndroidMineType[messageID], tmp, apiLevel);
                        }
                        else
                        {
                            cacheContactsSyn.DeleteCacheContacts((String)messageAndroidMineType[messageID], messageTableID[messageID] == null ? null : messageTableID[messageID].ToString(), apiLevel);
                        }
                        // The mappings are dropped after the cache update so the two tables do not
                        // grow with handled replies.
                        messageTableID.Remove(messageID);
                        messageAndroidMineType.Remove(messageID);
                    }
                }
            }
            if (isBatchDeleting == true)
            {
                deleteProgressCallback(new DALMEVIA.PCSuit.View.TaskViewer.TasksData()
                {
                    id = (int)taskType + "",
                    type = DALMEVIA.PCSuit.TaskTypeID.TasksType.Single,
                    title = isGroup ? ResourcesContact.Contact_Removing_Contact_Group : ResourcesContact.Contact_Deleting,
                    speed = batchDeletingIndex + "/" + batchDeletingCount,
                    percentage = Math.Round((float)batchDeletingIndex / (float)batchDeletingCount * 100, 1) + "",
                    isShowCancelIcon = true,
                    isShowRetryIcon = false,
                    status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.COMPLETED
                });
            }
            // Turning empty text into null is what the batch end and the callbacks read as
            // success.
            if (errorMessage == "")
            {
                errorMessage = null;
            }
        }

        /// <summary>
        /// Build the delete command for the given rows of a table, register its message id and send it to the phone
        /// </summary>
        /// <param name="tableName">Main TableName need to Operation</param>
        /// <param name="andrioidMineType">Android mime type of the rows</param>
        /// <param name="identifyArray">Ids(_id) of the rows to delete</param>
        private void DeleteTables(AndroidDataTables.Type tableName, string andrioidMineType, String[] identifyArray, ref List<int> msgIDList)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeleteTables. tableName = " + tableName);
            string identityStr = null;
            List<string> selectionArgs = new List<string>();
            if (identifyArray != null)
            {
                if (identifyArray.Length > 0 && identifyArray[0] != null)
                {
                    identityStr = " _id = ?";
                    selectionArgs.Add(identifyArray[0]);
                }

                for (int i = 1; i < identifyArray.Length; i++)
                {
                    if (identifyArray[i] != null)
                    {
                        identityStr += " or _id = ?";
                        selectionArgs.Add(identifyArray[i]);
                    }
                }
            }
            else
            {
                return;
            }

            if (identityStr == null)
            {
                LogEx.ERROR("[Contact]", "ID list is NULL*********************");
                return;
            }
            try
            {
                TableQueryModel table = contactsItemValue.GetTable(tableName);
                if (identifyArray != null)
                {
                    Int32 messageId = -1;
                    LogEx.TRACE("[Contact]", "Trace from Model: DeleteTables Invoke: Uri:" + table.URI);
                    // SQLBuilder sets the message id through ref. It stays -1 when no frame was
                    // built, and then nothing is registered or sent.
                    byte[] bFrame = this.SQLBuilder.BuildDeleteRawData(table.URI, identityStr, selectionArgs.ToArray(), ref messageId);
                    if (messageId != -1)
                    {
                        // The id is registered before sending, so a reply that arrives right after
                        // the send can already be matched. Hashtable.Add throws on a duplicate
                        // message id, and that exception is handled by the catch below.
                        lock (msgIDList)
                        {
                            msgIDList.Add(messageId);
                        }
                        lock (messageAndroidMineType)
                        {
                            messageAndroidMineType.Add(messageId, andrioidMineType);
                        }
                        lock (messageTableID)
                        {
                            messageTableID.Add(messageId, identifyArray);
                        }
                        // A failed send removes all three registrations, so that message never
                        // counts toward a callback.
                        if (SendData(bFrame) == false)
                        {
                            lock (msgIDList)
                            {
                                msgIDList.Remove(messageId);
                            }
                            lock (messageAndroidMineType)
                            {
                                messageAndroidMineType.Remove(messageId);
                            }
                            lock (messageTableID)
                            {
                                messageTableID.Remove(messageId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Trace from Model: Exception catch from DeleteTables in Contacts Delete Adapter");
                globalException.Handle(ex);
            }
        }

        /// <summary>
        /// The id is appended to the table URI instead of being passed as a selection; a null id
        /// targets the bare table URI. Registration, sending and rollback on a failed send work as
        /// in the array overload.
        /// </summary>
        private void DeleteTables(AndroidDataTables.Type tableName, string andrioidMineType, String identifyID, ref List<int> msgIDList)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke DeleteTables. tableName = " + tableName + " id = " + identifyID);
            try
            {
                TableQueryModel table = contactsItemValue.GetTable(tableName);
                string uriValue = table.URI;
                if (identifyID != null)
                {
                    uriValue += "/" + identifyID;
                }
                Int32 messageId = -1;
                LogEx.TRACE("[Contact]", "Trace from Model: DeleteTables Invoke: Uri:" + uriValue + "");
                byte[] bFrame = this.SQLBuilder.BuildDeleteRawData(uriValue, null, null, ref messageId);
                if (messageId != -1)
                {
                    lock (msgIDList)
                    {
                        msgIDList.Add(messageId);
                    }
                    lock (messageAndroidMineType)
                    {
                        messageAndroidMineType.Add(messageId, andrioidMineType);
                    }
                    lock (messageTableID)
                    {
                        messageTableID.Add(messageId, identifyID);
                    }
                    if (SendData(bFrame) == false)
                    {
                        lock (msgIDList)
                        {
                            msgIDList.Remove(messageId);
                        }
                        lock (messageAndroidMineType)
                        {
                            messageAndroidMineType.Remove(messageId);
                        }
                        lock (messageTableID)
                        {
                            messageTableID.Remove(messageId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Trace from Model: Exception catch from DeleteTables in Contacts Delete Adapter");
                globalException.Handle(ex);
            }
        }
    }
}
