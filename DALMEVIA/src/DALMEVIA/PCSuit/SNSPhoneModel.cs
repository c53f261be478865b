/*
 * Reads, writes and deletes the phone's SNS accounts, friends and relation tables through a
 * DataProviderParse, and receives the replies as the provider's ITCPReceiver. Each public call
 * queues its work on the thread pool and returns. The worker builds one request per table or row,
 * records its message ID in that operation's pending list before sending, and drops the ID again
 * if SendData returns -1. OnData takes each reply's ID out of the first pending list that holds it
 * and raises the matching event. Query replies are assembled into one PhoneSNS snapshot through a
 * message-ID-to-table map, and QueryDataCompleted fires once that map is empty; insert/update and
 * delete raise their event once per reply.
 */
namespace DALMEVIA.PCSuit
{
    using CoreUtils.Common;
    using CoreUtils.Network.TCP;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using DALMEVIA.PCSuit.Properties;

    internal class SNSPhoneModel : ITCPReceiver
    {
        /// <summary>
        /// Built with this object as receiver, so its replies arrive in OnData and OnError;
        /// ResetNetworkConnection replaces it.
        /// </summary>
        private DataProviderParse mDataProvider;
        /// <summary>
        /// Pending message IDs, one list per kind of operation. Each is null until that operation
        /// first runs, is replaced at the start of every run, and serves as its own lock object.
        /// </summary>
        private List<int> mDeleteMessageID;
        private List<int> mInsertUpdateMessageID;
        /// <summary>
        /// Maps message ID to Consts.AndroidDataTables.Type for the query replies still outstanding
        /// in the current run; its count reaching zero marks the snapshot complete.
        /// </summary>
        private Hashtable mEssageIDMapDatatableType;
        private List<int> mQueryMessageID;
        /// <summary>
        /// Snapshot being filled by the current query run; each table reply replaces only its own
        /// list.
        /// </summary>
        private PhoneSNS mSnslist;
        /// <summary>
        /// Backing fields that OnData and the worker threads read directly; subscribers go through
        /// the synchronized accessors below.
        /// </summary>
        private EventHandler<SNSQueryEventArgs> queryDataCompleted;
        private EventHandler<SNSNormalEventArgs> updateDataCompleted;
        private EventHandler<SNSNormalEventArgs> deleteDataCompleted;

        public event EventHandler<SNSQueryEventArgs> QueryDataCompleted
        {
            // Synchronized locks this instance during add and remove, so concurrent subscribers
            // don't overwrite each other's combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.queryDataCompleted = (EventHandler<SNSQueryEventArgs>)Delegate.Combine(this.queryDataCompleted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.queryDataCompleted = (EventHandler<SNSQueryEventArgs>)Delegate.Remove(this.queryDataCompleted, value);
            }
        }

        public event EventHandler<SNSNormalEventArgs> InsertUpdateDataCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.updateDataCompleted = (EventHandler<SNSNormalEventArgs>)Delegate.Combine(this.updateDataCompleted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.updateDataCompleted = (EventHandler<SNSNormalEventArgs>)Delegate.Remove(this.updateDataCompleted, value);
            }
        }

        public event EventHandler<SNSNormalEventArgs> DeleteDataCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.deleteDataCompleted = (EventHandler<SNSNormalEventArgs>)Delegate.Combine(this.deleteDataCompleted, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.deleteDataCompleted = (EventHandler<SNSNormalEventArgs>)Delegate.Remove(this.deleteDataCompleted, value);
            }
        }

        public SNSPhoneModel()
        {
            this.mDataProvider = new DataProviderParse(this);
        }

        /// <summary>
        /// Runs for each reply from the provider. The ID is checked against the query,
        /// insert/update and delete lists in that order, and the first list that holds it handles
        /// the reply; an ID in none of them is dropped. Any exception, including an unsupported
        /// table type from InitSNSList, goes to GlobalException and not to an event.
        /// </summary>
        public void OnData(byte[] data)
        {
            int messageID;
            int type;
            DataTable dt = null;
            try
            {
                TypeConvert.ByteToData(data, out messageID, out type, out dt);
                // mQueryMessageID stays null until QuerySNSList has run once.
                if ((this.mQueryMessageID != null) && this.TakeMessageID(this.mQueryMessageID, messageID))
                {
                    // On a null table or an exception header, this raises QueryDataCompleted with
                    // a null snsList and a status string. The reply's ID then stays in the map, so
                    // that run's snapshot event is not raised.
                    if (this.HandleCallback(dt, type, this.queryDataCompleted, null, null))
                    {
                        // A query reply only finishes part of the snapshot; InitSNSList raises
                        // QueryDataCompleted only once every pending table has answered. The map's
                        // lock waits until all three queries of the run are registered.
                        lock (this.mEssageIDMapDatatableType)
                        {
                            this.InitSNSList(ref this.mEssageIDMapDatatableType, messageID, dt, this.queryDataCompleted);
                        }
                    }
                }
                else if ((this.mInsertUpdateMessageID != null) && this.TakeMessageID(this.mInsertUpdateMessageID, messageID))
                {
                    // Only the update handler is passed, so a failed reply raises
                    // InsertUpdateDataCompleted with the error text, and a good reply is reported
                    // here with a null status. A call that writes three rows can therefore raise
                    // the event three times.
                    bool succeeded = this.HandleCallback(dt, type, null, this.updateDataCompleted, null);
                    if ((succeeded && (this.updateDataCompleted != null)))
                    {
                        this.updateDataCompleted(this, new SNSNormalEventArgs { statusString = null });
                    }
                }
                else if ((this.mDeleteMessageID != null) && this.TakeMessageID(this.mDeleteMessageID, messageID))
                {
                    // Deletes follow the same pattern: one DeleteDataCompleted per reply, with
                    // error text on failure and a null status on success.
                    bool succeeded = this.HandleCallback(dt, type, null, null, this.deleteDataCompleted);
                    if ((succeeded && (this.deleteDataCompleted != null)))
                    {
                        this.deleteDataCompleted(this, new SNSNormalEventArgs { statusString = null });
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
            }
            finally
            {
                // The table is disposed after handling, so the Init methods copy each cell into
                // strings and keep no rows.
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the ID from a pending list under the list's lock, which the sending threads also
        /// take to add or take back IDs; true when the ID was in the list.
        /// </summary>
        private bool TakeMessageID(List<int> messageIDs, int messageID)
        {
            lock (messageIDs)
            {
                return messageIDs.Remove(messageID);
            }
        }

        /// <summary>
        /// Codes 3 and 4 are reported as a lost connection. Any other code, for example 7, becomes
        /// an exception whose message is Resources.Error_Network followed by ": 7". No event is
        /// raised here, so pending IDs stay registered.
        /// </summary>
        public void OnError(int ErrorCode)
        {
            if ((ErrorCode == 4) || 3 == ErrorCode)
            {
                GlobalException.GetInstance().Handle(new ConnectionLostException());
            }
            else
            {
                LogEx.ERROR("[SNS]", "Error from VideoQueryModel");
                GlobalException.GetInstance().Handle(new Exception(Resources.Error_Network + ": " + ErrorCode));
            }
        }

        /// <summary>
        /// Builds a fresh provider bound to this receiver; the pending lists, the table map and the
        /// snapshot are left as they are.
        /// </summary>
        public void ResetNetworkConnection()
        {
            this.mDataProvider = new DataProviderParse(this);
        }

        /// <summary>
        /// Closes the current provider but keeps the reference in mDataProvider.
        /// </summary>
        public void StopNetworkConnection()
        {
            if (this.mDataProvider != null)
            {
                this.mDataProvider.Close();
            }
        }

        /// <summary>
        /// Raises each handler that is non-null. Callers pass only the event that belongs to the
        /// reply and null for the others, and only the query event carries snsList.
        /// </summary>
        private void NotifyEventArgs(EventHandler<SNSQueryEventArgs> QueryDataCompleted, EventHandler<SNSNormalEventArgs> UpdateDataCompleted, EventHandler<SNSNormalEventArgs> DeleteDataCompleted, PhoneSNS snsList, string statusString)
        {
            if (QueryDataCompleted != null)
            {
                QueryDataCompleted(this, new SNSQueryEventArgs { snsList = snsList, statusString = statusString });
            }
            if (UpdateDataCompleted != null)
            {
                UpdateDataCompleted(this, new SNSNormalEventArgs { statusString = statusString });
            }
            if (DeleteDataCompleted != null)
            {
                DeleteDataCompleted(this, new SNSNormalEventArgs { statusString = statusString });
            }
        }

        /// <summary>
        /// Sets the status text by cause. A null table gives Resources.Received_DataTable_Null and
        /// a warning log; an exception header gives Resources.Unsuccess_Operation and logs the
        /// first row's two cells as error type and error info. The given handlers are then raised
        /// with a null snsList.
        /// </summary>
        private void HandleErrorCallback(DataTable dt, int type, EventHandler<SNSQueryEventArgs> QueryDataCompleted, EventHandler<SNSNormalEventArgs> UpdateDataCompleted, EventHandler<SNSNormalEventArgs> DeleteDataCompleted)
        {
            string statusString = null;
            if (dt == null)
            {
                statusString = Resources.Received_DataTable_Null + "\n";
                LogEx.WARN("[SNS]", "Trace from Model: Null Table Exception: " + statusString);
            }
            else if ((int)DataTableHeaderType.Type.Exception == type)
            {
                statusString = Resources.Unsuccess_Operation + " \n";
                LogEx.ERROR("[SNS]", "Trace from Model: DataTableHeaderType.Type.Exception: " + statusString);
                LogEx.ERROR("[SNS]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(dt.Rows[0][0]));
                LogEx.ERROR("[SNS]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(dt.Rows[0][1]));
            }
            this.NotifyEventArgs(QueryDataCompleted, UpdateDataCompleted, DeleteDataCompleted, null, statusString);
        }

        /// <summary>
        /// Returns true when the reply has a table and its header type is not Exception. Otherwise
        /// it reports the error through the given handlers and returns false, which leaves success
        /// reporting to the caller.
        /// </summary>
        private bool HandleCallback(DataTable dt, int type, EventHandler<SNSQueryEventArgs> QueryDataCompleted, EventHandler<SNSNormalEventArgs> UpdateDataCompleted, EventHandler<SNSNormalEventArgs> DeleteDataCompleted)
        {
            if ((dt == null) || ((int)DataTableHeaderType.Type.Exception == type))
            {
                this.HandleErrorCallback(dt, type, QueryDataCompleted, UpdateDataCompleted, DeleteDataCompleted);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps each row to an account by column position 0 to 4, so the reply's column order
        /// decides which field gets which value. A conversion error is logged and the partly filled
        /// item is still added, so the list keeps one entry per row. Nothing is added when either
        /// argument is null.
        /// </summary>
        private void InitAccoutsList(ref List<SNS_Accounts> accoutsList, DataTable dt)
        {
            if ((dt != null) && (accoutsList != null))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SNS_Accounts item = new SNS_Accounts();
                    try
                    {
                        item._id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
                        item.sns_username = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                        item.sns_passward = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
                        item.sns_type = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
                        item.head = TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
                    }
                    catch (Exception exception)
                    {
                        LogEx.ERROR("[SNS]", exception.Message + exception.StackTrace);
                    }
                    accoutsList.Add(item);
                }
            }
        }

        /// <summary>
        /// Uses the same scheme as InitAccoutsList, with nine columns, 0 to 8.
        /// </summary>
        private void InitFriendsList(ref List<SNS_Friends> friendsList, DataTable dt)
        {
            if ((dt != null) && (friendsList != null))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SNS_Friends item = new SNS_Friends();
                    try
                    {
                        item._id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
                        item.username = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                        item.friend_id = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
                        item.name = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
                        item.image = TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
                        item.birthday = TypeConvert.BinaryObjectToString(dt.Rows[i][5]);
                        item.timestamp = TypeConvert.BinaryObjectToString(dt.Rows[i][6]);
                        item.issync = TypeConvert.BinaryObjectToString(dt.Rows[i][7]);
                        item.sns_type = TypeConvert.BinaryObjectToString(dt.Rows[i][8]);
                    }
                    catch (Exception exception)
                    {
                        LogEx.ERROR("[SNS]", exception.Message + exception.StackTrace);
                    }
                    friendsList.Add(item);
                }
            }
        }

        /// <summary>
        /// Uses the same scheme, with six columns, 0 to 5.
        /// </summary>
        private void InitRelationsList(ref List<SNS_Relation> relationsList, DataTable dt)
        {
            if ((dt != null) && (relationsList != null))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SNS_Relation item = new SNS_Relation();
                    try
                    {
                        item._id = TypeConvert.BinaryObjectToString(dt.Rows[i][0]);
                        item.contact_id = TypeConvert.BinaryObjectToString(dt.Rows[i][1]);
                        item.raw_contact_id = TypeConvert.BinaryObjectToString(dt.Rows[i][2]);
                        item.friend_id = TypeConvert.BinaryObjectToString(dt.Rows[i][3]);
                        item.sns_type = TypeConvert.BinaryObjectToString(dt.Rows[i][4]);
                        item.addtime = TypeConvert.BinaryObjectToString(dt.Rows[i][5]);
                    }
                    catch (Exception exception)
                    {
                        LogEx.ERROR("[SNS]", exception.Message + exception.StackTrace);
                    }
                    relationsList.Add(item);
                }
            }
        }

        /// <summary>
        /// Files one table reply into mSnslist and ignores IDs that are not in the map. Each table
        /// type replaces only its own list, so replies may arrive in any order. Once the ID is
        /// removed, an empty map means every sent query has answered: the raw contacts from
        /// ContactsInfoProvider are attached and QueryDataCompleted is raised with the snapshot.
        /// Example: IDs 21, 22 and 23 are registered, so the count is 3; replies 22, 23 and 21
        /// bring it to 2, 1 and 0, and the event fires after 21.
        /// </summary>
        private void InitSNSList(ref Hashtable messageIDMapDatatableType, int messageID, DataTable dt, EventHandler<SNSQueryEventArgs> QueryDataCompleted)
        {
            if ((messageIDMapDatatableType != null) && messageIDMapDatatableType.ContainsKey(messageID))
            {
                if (this.mSnslist == null)
                {
                    this.mSnslist = new PhoneSNS();
                }
                Consts.AndroidDataTables.Type type = (Consts.AndroidDataTables.Type)messageIDMapDatatableType[messageID];
                switch (type)
                {
                    case Consts.AndroidDataTables.Type.SNS_Accouts:
                        this.mSnslist.accounts = new List<SNS_Accounts>();
                        this.InitAccoutsList(ref this.mSnslist.accounts, dt);
                        break;
                    case Consts.AndroidDataTables.Type.SNS_Friends:
                        this.mSnslist.friends = new List<SNS_Friends>();
                        this.InitFriendsList(ref this.mSnslist.friends, dt);
                        break;
                    case Consts.AndroidDataTables.Type.SNS_Relation:
                        this.mSnslist.relation = new List<SNS_Relation>();
                        this.InitRelationsList(ref this.mSnslist.relation, dt);
                        break;
                    default:
                        // The exception reaches OnData's catch before the ID is removed, so no
                        // query event follows for this run.
                        throw new Exception("Not support type:" + type);
                }
                messageIDMapDatatableType.Remove(messageID);
                if (messageIDMapDatatableType.Count == 0)
                {
                    this.mSnslist.rawContacts = ContactsInfoProvider.GetInstance().GetSnsRawContacts();
                    this.NotifyEventArgs(QueryDataCompleted, null, null, this.mSnslist, null);
                }
            }
        }

        /// <summary>
        /// Returns at once; the result arrives only through QueryDataCompleted.
        /// </summary>
        public void QuerySNSList()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.QuerySNSListThread), null);
        }

        /// <summary>
        /// sns is read later on a pool thread; it is not copied here.
        /// </summary>
        public void InsertUpdateSNSList(PhoneSNS sns)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.InsertUpdateSNSListThread), sns);
        }

        public void DeleteSNSList(PhoneSNS sns)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.DeleteSNSListThread), sns);
        }

        /// <summary>
        /// Asks the provider for a request buffer and a message ID. An ID of -1 means no request,
        /// and nothing is registered or sent. The ID goes into both the pending list and the table
        /// map before SendData, so a fast reply finds it; a send result of -1 removes it from both.
        /// QuerySNSListThread already holds the map lock, and Monitor locks are reentrant, so
        /// taking it again here does not block.
        /// </summary>
        private void ProviderQuery(Model.TableQueryModel model)
        {
            int messageID = -1;
            byte[] sendBuf = this.mDataProvider.Query(model.URI, model.QueryProjection, null, null, null, model.QueryProjectionTypes, ref messageID);
            if (((-1 != messageID) && (this.mQueryMessageID != null)) && (this.mEssageIDMapDatatableType != null))
            {
                lock (this.mQueryMessageID)
                {
                    this.mQueryMessageID.Add(messageID);
                }
                lock (this.mEssageIDMapDatatableType)
                {
                    this.mEssageIDMapDatatableType.Add(messageID, model.TableType);
                }
                int sendResult = this.mDataProvider.SendData(sendBuf);
                if (-1 == sendResult)
                {
                    lock (this.mQueryMessageID)
                    {
                        this.mQueryMessageID.Remove(messageID);
                    }
                    lock (this.mEssageIDMapDatatableType)
                    {
                        this.mEssageIDMapDatatableType.Remove(messageID);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the pending list, the map and the snapshot for a new run, which also makes OnData
        /// ignore late replies from an earlier run. Any exception goes to GlobalException and is
        /// reported as QueryDataCompleted with a null list and the exception text.
        /// </summary>
        private void QuerySNSListThread(object state)
        {
            try
            {
                if (this.mDataProvider != null)
                {
                    this.mQueryMessageID = new List<int>();
                    this.mEssageIDMapDatatableType = new Hashtable();
                    this.mSnslist = new PhoneSNS();
                    // The three tables are requested one after another without waiting; replies
                    // may come back in any order. The map stays locked until all three are
                    // registered, so an early reply cannot find the pending count at zero.
                    lock (this.mEssageIDMapDatatableType)
                    {
                        // If all three sends fail, each ID is taken back and no reply comes, so
                        // QueryDataCompleted is not raised for this run.
                        this.ProviderQuery(Consts.AndroidDataTables.SNS_Accouts);
                        this.ProviderQuery(Consts.AndroidDataTables.SNS_Friends);
                        this.ProviderQuery(Consts.AndroidDataTables.SNS_Relation);
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
                if (this.queryDataCompleted != null)
                {
                    this.queryDataCompleted(this, new SNSQueryEventArgs { snsList = null, statusString = exception.Message + exception.StackTrace });
                }
            }
        }

        /// <summary>
        /// Sends one request per account: a null _id inserts a new row at the table URI, and any
        /// other _id updates that row. The values username, password, type and head must follow the
        /// order of the table's InsertUpdateContents. Each ID is registered before sending and
        /// taken back if SendData returns -1. An exception stops the loop, and rows already sent
        /// stay sent.
        /// </summary>
        private void ProviderUpdateAccouts(List<SNS_Accounts> snsAccouts, ref List<int> updateMessageID)
        {
            if (snsAccouts != null)
            {
                foreach (SNS_Accounts local in snsAccouts)
                {
                    int messageID = -1;
                    byte[] buffer = null;
                    string[] insertUpdateContents = new string[] { local.sns_username, local.sns_passward, local.sns_type, local.head };
                    if (local._id == null)
                    {
                        buffer = this.mDataProvider.Insert(Consts.AndroidDataTables.SNS_Accouts.URI, Consts.AndroidDataTables.SNS_Accouts.InsertUpdateContents, insertUpdateContents, Consts.AndroidDataTables.SNS_Accouts.InsertUpdateContentTypes, ref messageID);
                    }
                    else
                    {
                        // As for a delete, the row to update is addressed by its ID appended to the
                        // table URI.
                        buffer = this.mDataProvider.Update(Consts.AndroidDataTables.SNS_Accouts.URI + "/" + local._id, Consts.AndroidDataTables.SNS_Accouts.InsertUpdateContents, insertUpdateContents, null, null, Consts.AndroidDataTables.SNS_Accouts.InsertUpdateContentTypes, ref messageID, false);
                    }
                    if (-1 != messageID)
                    {
                        lock (updateMessageID)
                        {
                            updateMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(buffer);
                        if (-1 == sendResult)
                        {
                            lock (updateMessageID)
                            {
                                updateMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same scheme for friends, with eight values in the order of the table's
        /// InsertUpdateContents; the row to update is addressed as URI/_id.
        /// </summary>
        private void ProviderUpdateFriends(List<SNS_Friends> snsFriendss, ref List<int> updateMessageID)
        {
            if (snsFriendss != null)
            {
                foreach (SNS_Friends local in snsFriendss)
                {
                    byte[] buffer = null;
                    int messageID = -1;
                    string[] insertUpdateContents = new string[] { local.username, local.friend_id, local.name, local.image, local.birthday, local.timestamp, local.issync, local.sns_type };
                    if (local._id == null)
                    {
                        buffer = this.mDataProvider.Insert(Consts.AndroidDataTables.SNS_Friends.URI, Consts.AndroidDataTables.SNS_Friends.InsertUpdateContents, insertUpdateContents, Consts.AndroidDataTables.SNS_Friends.InsertUpdateContentTypes, ref messageID);
                    }
                    else
                    {
                        buffer = this.mDataProvider.Update(Consts.AndroidDataTables.SNS_Friends.URI + "/" + local._id, Consts.AndroidDataTables.SNS_Friends.InsertUpdateContents, insertUpdateContents, null, null, Consts.AndroidDataTables.SNS_Friends.InsertUpdateContentTypes, ref messageID, false);
                    }
                    if (-1 != messageID)
                    {
                        lock (updateMessageID)
                        {
                            updateMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(buffer);
                        if (-1 == sendResult)
                        {
                            lock (updateMessageID)
                            {
                                updateMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same scheme for relations, with five values.
        /// </summary>
        private void ProviderUpdateRelations(List<SNS_Relation> snsRelations, ref List<int> updateMessageID)
        {
            if (snsRelations != null)
            {
                foreach (SNS_Relation local in snsRelations)
                {
                    byte[] buffer = null;
                    int messageID = -1;
                    string[] insertUpdateContents = new string[] { local.contact_id, local.raw_contact_id, local.friend_id, local.sns_type, local.addtime };
                    if (local._id == null)
                    {
                        buffer = this.mDataProvider.Insert(Consts.AndroidDataTables.SNS_Relation.URI, Consts.AndroidDataTables.SNS_Relation.InsertUpdateContents, insertUpdateContents, Consts.AndroidDataTables.SNS_Relation.InsertUpdateContentTypes, ref messageID);
                    }
                    else
                    {
                        buffer = this.mDataProvider.Update(Consts.AndroidDataTables.SNS_Relation.URI + "/" + local._id, Consts.AndroidDataTables.SNS_Relation.InsertUpdateContents, insertUpdateContents, null, null, Consts.AndroidDataTables.SNS_Relation.InsertUpdateContentTypes, ref messageID, false);
                    }
                    if (-1 != messageID)
                    {
                        lock (updateMessageID)
                        {
                            updateMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(buffer);
                        if (-1 == sendResult)
                        {
                            lock (updateMessageID)
                            {
                                updateMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the pending list, so only replies to this run are matched. If at least one list
        /// has items, one request is sent per row; otherwise completion is reported at once with a
        /// null status. Exceptions go to GlobalException and are reported through
        /// InsertUpdateDataCompleted with the exception text.
        /// </summary>
        private void InsertUpdateSNSListThread(object state)
        {
            PhoneSNS sns = (PhoneSNS)state;
            try
            {
                if (this.mDataProvider != null)
                {
                    this.mInsertUpdateMessageID = new List<int>();
                    if ((sns != null) && (((sns.accounts != null) && (sns.accounts.Count > 0)) || ((sns.friends != null) && (sns.friends.Count > 0)) || ((sns.relation != null) && (sns.relation.Count > 0))))
                    {
                        this.ProviderUpdateAccouts(sns.accounts, ref this.mInsertUpdateMessageID);
                        this.ProviderUpdateFriends(sns.friends, ref this.mInsertUpdateMessageID);
                        this.ProviderUpdateRelations(sns.relation, ref this.mInsertUpdateMessageID);
                    }
                    else
                    {
                        this.updateDataCompleted(this, new SNSNormalEventArgs { statusString = null });
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
                if (this.updateDataCompleted != null)
                {
                    this.updateDataCompleted(this, new SNSNormalEventArgs { statusString = exception.Message + exception.StackTrace });
                }
            }
        }

        /// <summary>
        /// Every account to delete needs an _id. A null one throws Resources.Error_Input_Para,
        /// which ends the loop after the earlier deletes were already sent, and DeleteSNSListThread
        /// reports it. The row is addressed as URI/_id with no selection.
        /// </summary>
        private void ProviderDeleteAccouts(List<SNS_Accounts> snsAccouts, ref List<int> deleteMessageID)
        {
            if (snsAccouts != null)
            {
                foreach (SNS_Accounts local in snsAccouts)
                {
                    byte[] sendBuf = null;
                    int messageID = -1;
                    if (local._id == null)
                    {
                        throw new Exception(Resources.Error_Input_Para);
                    }
                    sendBuf = this.mDataProvider.Delete(Consts.AndroidDataTables.SNS_Accouts.URI + "/" + local._id, null, null, ref messageID);
                    if (-1 != messageID)
                    {
                        lock (deleteMessageID)
                        {
                            deleteMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(sendBuf);
                        if (-1 == sendResult)
                        {
                            lock (deleteMessageID)
                            {
                                deleteMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules for friends.
        /// </summary>
        private void ProviderDeleteFriends(List<SNS_Friends> snsFriends, ref List<int> deleteMessageID)
        {
            if (snsFriends != null)
            {
                foreach (SNS_Friends local in snsFriends)
                {
                    byte[] sendBuf = null;
                    int messageID = -1;
                    if (local._id == null)
                    {
                        throw new Exception(Resources.Error_Input_Para);
                    }
                    sendBuf = this.mDataProvider.Delete(Consts.AndroidDataTables.SNS_Friends.URI + "/" + local._id, null, null, ref messageID);
                    if (-1 != messageID)
                    {
                        lock (deleteMessageID)
                        {
                            deleteMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(sendBuf);
                        if (-1 == sendResult)
                        {
                            lock (deleteMessageID)
                            {
                                deleteMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules for relations.
        /// </summary>
        private void ProviderDeleteRelations(List<SNS_Relation> snsRelations, ref List<int> deleteMessageID)
        {
            if (snsRelations != null)
            {
                foreach (SNS_Relation local in snsRelations)
                {
                    byte[] sendBuf = null;
                    int messageID = -1;
                    if (local._id == null)
                    {
                        throw new Exception(Resources.Error_Input_Para);
                    }
                    sendBuf = this.mDataProvider.Delete(Consts.AndroidDataTables.SNS_Relation.URI + "/" + local._id, null, null, ref messageID);
                    if (-1 != messageID)
                    {
                        lock (deleteMessageID)
                        {
                            deleteMessageID.Add(messageID);
                        }
                        int sendResult = this.mDataProvider.SendData(sendBuf);
                        if (-1 == sendResult)
                        {
                            lock (deleteMessageID)
                            {
                                deleteMessageID.Remove(messageID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the pending delete list for this run. Exceptions, such as a missing _id, reach
        /// GlobalException and DeleteDataCompleted with the exception text. The lists are processed
        /// in the order accounts, friends, relations, so an error in friends leaves the relations
        /// unsent.
        /// </summary>
        private void DeleteSNSListThread(object state)
        {
            PhoneSNS sns = (PhoneSNS)state;
            try
            {
                if (this.mDataProvider != null)
                {
                    this.mDeleteMessageID = new List<int>();
                    // As with insert, the delete goes ahead if any one of the three lists has
                    // items; null or empty lists are skipped.
                    if ((sns != null) && (((sns.accounts != null) && (sns.accounts.Count > 0)) || ((sns.friends != null) && (sns.friends.Count > 0)) || ((sns.relation != null) && (sns.relation.Count > 0))))
                    {
                        this.ProviderDeleteAccouts(sns.accounts, ref this.mDeleteMessageID);
                        this.ProviderDeleteFriends(sns.friends, ref this.mDeleteMessageID);
                        this.ProviderDeleteRelations(sns.relation, ref this.mDeleteMessageID);
                    }
                    else
                    {
                        this.deleteDataCompleted(this, new SNSNormalEventArgs { statusString = null });
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
                if (this.deleteDataCompleted != null)
                {
                    this.deleteDataCompleted(this, new SNSNormalEventArgs { statusString = exception.Message + exception.StackTrace });
                }
            }
        }
    }
}
