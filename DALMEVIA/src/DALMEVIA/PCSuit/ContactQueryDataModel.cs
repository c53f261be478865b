/*
 * Loads the phone's contacts, groups, accounts and ringtones by sending one query command per
 * table through ParseContactsGroupsList and collecting the DataTable replies that come back
 * through OnDataReceived. Query picks one of two paths. In the first, all requested tables are
 * sent at once and GetAllContactsReadyToEnd replaces the cache lists with the full result. In the
 * second, contacts are fetched in pages of 250 rows, and each page triggers follow-up queries for
 * the phone, method, member and photo rows of its ids; GetContactsAndGroupListResultFromPhone then
 * inserts the page into the cache and requests the next one. Both paths share the outstanding
 * message-id list, the id-to-table map and the volatile all-sent flag, and a result is built only
 * once the id list is empty and no send loop is running.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CoreUtils.Common;
using CoreUtils.Consts;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.CloudServer;
using System.Collections;

namespace DALMEVIA.PCSuit
{
    using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
    #region ContactQueryDataModel

    /// <summary>
    /// Singleton adapter. Query resets the per-query state, while the reply list and the
    /// first-query flag are static and outlive a single query.
    /// </summary>
    public class ContactQueryDataModel : AdapterParent
    {
        /// <summary>
        /// Number of rows requested per contact page. GetContactsAndGroupListResultFromPhone also
        /// uses it to judge whether a full page came back, in which case another page may follow.
        /// </summary>
        private const int PERQUERYLENGTH = 250;
        /// <summary>
        /// Started in Query. It is handed to the performance log and stopped once the query's
        /// result has been delivered.
        /// </summary>
        private Stopwatch mStopwatch;
        /// <summary>
        /// Static, so only the first query completed in the process is marked as first in its
        /// performance log.
        /// </summary>
        private static bool isFirstQuery = true;
        private ContentPerformanceLog mPerformanceLog;

        /// <summary>
        /// Created lazily by GetInstance.
        /// </summary>
        private static ContactQueryDataModel mInstance = null;
        /// <summary>
        /// Reply tables collected for the current query or page. ReleaseMemory disposes them and
        /// nulls the list, and OnData recreates the list when the next reply arrives.
        /// </summary>
        private static List<DataTableWithStatus> mStatusContactsDataTable = null;
        /// <summary>
        /// Message ids still awaiting a reply. The list is passed by ref to every send call, and
        /// OnData only accepts replies whose id is in it. It is also the lock object that guards
        /// adds to the reply list.
        /// </summary>
        private List<int> mAllMessageID;
        /// <summary>
        /// Receives the exceptions caught in OnData and GetQueryFromIndex.
        /// </summary>
        private readonly GlobalException globalException;

        private bool mIsCancelingQuery; //当真正和手机断开连接(非升级手机临时断开)时确认查询应暂停
        private bool mIsQueryAllOnce;   //是否在一次命令中查询所有类型的数据
                                        //辅助属性，用于判断分类表类型
        private Hashtable mMessageIDType;

        /// <summary>
        /// Receives the results in three forms: an error message with empty lists, one full result
        /// with CACHE_READY, or one call per page with CACHE_UPDATING.
        /// </summary>
        GetContactsCallback mQueryCallbackDelegate;
        /// <summary>
        /// Total contact rows received so far in paged mode. It is both the start row of the next
        /// page and the test for whether the last page was full.
        /// </summary>
        private int mQueryStartIndex;

        /// <summary>
        /// Copy of the requested table types. The paged send loops walk this copy again on every
        /// page.
        /// </summary>
        private List<AndroidDataTables.Type> mQueryTableNames = new List<AndroidDataTables.Type>();
        /// <summary>
        /// Progress listeners, notified per reply only on the one-command path. The list is cleared
        /// when a result or page is delivered.
        /// </summary>
        private List<ProgressCallBack> mShowProgressCallback;
        /// <summary>
        /// True when no send loop is running. Each send loop clears the flag first and sets it at
        /// the end, so a reply that empties the id list mid-loop does not end the query while more
        /// ids are still being added. It is volatile because replies arrive on other threads.
        /// </summary>
        private volatile bool mIsBatchQueryAllSent;
        #region Constructor, Destructor
        /// <summary>
        /// Starts with the flag set, so no query appears to be mid-send.
        /// </summary>
        private ContactQueryDataModel()
        {
            mIsBatchQueryAllSent = true;
            globalException = GlobalException.GetInstance();
        }
        /// <summary>
        /// Entry point for replies from the connection; all handling happens in OnData.
        /// </summary>
        public override void OnDataReceived(byte[] data)
        {
            OnData(data);            
        }
        /// <summary>
        /// A failed receive or send counts as that message's reply. NotifyErrorCallback removes its
        /// id and reports an error only if it was the last outstanding one.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
            NotifyErrorCallback(messageId, Properties.ResourcesContact.Contact_Importing_Error);
        }
        public override void OnDataSent(int messageId)
        {
            LogEx.TRACE(@"[Contact]", "OnDataSent; MessageID is " + messageId);
        }
        public override void OnDataSendError(int messageId)
        {
            NotifyErrorCallback(messageId, Properties.ResourcesContact.Contact_Importing_Error);
        }
        public override void Refresh()
        {
        }
        #region Redirect from DataModel
        /// <summary>
        /// Decodes a reply and routes it to the handler for the current mode, but only if its id is
        /// still outstanding. Replies with any other id are logged and their table is disposed.
        /// </summary>
        public void OnData(byte[] data)
        {
            LogEx.TRACE(@"[Contact]", "OnData invoked in ContactQueryDataModel.cs");
            DataTable contactData = null;
            try
            {
                int messageId, resultType;
                // ByteToData splits the payload into the message id, the result type and the
                // table.
                TypeConvert.ByteToData(data, out messageId, out resultType, out contactData);
                LogEx.TRACE(@"[Contact]", "OnData invoked in ContactQueryDataModel.cs; MessageID is " + messageId);
                //接收到DataTable为null，给出具体提示
                if (contactData == null)
                {
                    NotifyErrorCallback(messageId, Properties.Resources.Received_DataTable_Null);
                    return;
                }
                //查询失败，给出具体错误
                if (resultType == (int)DataTableHeaderType.Type.Exception)
                {
                    // On an exception result, the first row holds the error type and the error
                    // text, which are only logged before the error is reported.
                    LogEx.ERROR(@"[Contact]", "Query Unsuccessful! \n");
                    LogEx.ERROR(@"[Contact]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(contactData.Rows[0][0]));
                    LogEx.ERROR(@"[Contact]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(contactData.Rows[0][1]));
                    NotifyErrorCallback(messageId, Properties.Resources.Unsuccess_Operation);
                    return;
                }

                // ReleaseMemory nulls this static list between pages, so the first reply of the
                // next page recreates it here.
                if (mStatusContactsDataTable == null)
                {
                    mStatusContactsDataTable = new List<DataTableWithStatus>();
                }

                bool isBelongToCurrentMethod = false;
                if (mAllMessageID != null)
                {
                    lock (mAllMessageID)
                    {
                        if (mAllMessageID.Contains(messageId))
                        {
                            isBelongToCurrentMethod = true;
                        }
                    }
                }

                if (mStatusContactsDataTable != null && isBelongToCurrentMethod != false)
                {
                    if (mIsQueryAllOnce)
                    {
                        OnData_Intergated(messageId, contactData);
                        // Nulling the local hands ownership of the table to the reply list, so the
                        // finally block does not dispose a table that is still in use.
                        contactData = null;
                    }
                    else
                    {
                        OnData_batch(messageId, contactData);
                        contactData = null;
                    }
                }
                else
                {
                    LogEx.ERROR(@"[Contact]", "Unknow Error");
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR(@"[Contact]", "Exception catch from onData in Contacts Query Model");
                this.globalException.Handle(ex);
            }
            finally
            {
                // Only tables that were never handed over get disposed here: those from rejected
                // replies and from exception results.
                if (contactData != null)
                {
                    contactData.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates the single instance on first call and returns the same one afterwards.
        /// </summary>
        public static ContactQueryDataModel GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ContactQueryDataModel();
            }
            return mInstance;
        }
        #endregion
        public void StopNetworkConnection()
        {
        }
        ~ContactQueryDataModel()
        {
        }
        #endregion
        #region notify methods
        /// <summary>
        /// Removes the failed id. Only when that empties the list does it mark the cache ready and
        /// report the message with empty lists, so a failure stays silent unless it settles the
        /// last outstanding id. Ids not in the list are ignored.
        /// </summary>
        private void NotifyErrorCallback(int msgId, string message)
        {
            bool isBelongToCurrentMethod = false;
            if (mAllMessageID != null)
            {
                lock (mAllMessageID)
                {
                    if (mAllMessageID.Contains(msgId))
                    {
                        mAllMessageID.Remove(msgId);
                        if (mAllMessageID.Count == 0)
                        {
                            isBelongToCurrentMethod = true;
                        }
                    }
                }
            }

            if (isBelongToCurrentMethod)
            {
                CacheContactsSyn.GetInstance().SetCacheStatus(CacheStatus.CACHE_READY);
                if (mQueryCallbackDelegate != null)
                {
                    mQueryCallbackDelegate(message, new List<Contact>(), new List<Group>(), new List<ContactAccount>(), CacheStatus.CACHE_READY);
                    return;
                }
                // Reached when the last outstanding id failed but no query callback was set.
                LogEx.ERROR("[Contact]", "NotifyErrorCallback is null");
            }
        }

        /// <summary>
        /// Maps a reply's table type to a status message and a fixed percentage; for example, a
        /// PHONE reply reports 50. Types without a case are reported with a null message and
        /// progress -1.
        /// </summary>
        private void NotifyProgress(AndroidDataTables.Type queryTablesName)
        {
            string message = null;
            int progress = -1;
            switch (queryTablesName)
            {
                case AndroidDataTables.Type.CONTACT_ALL:
                    message = Properties.ResourcesContact.Contact_Query_Progress_People;
                    progress = 25;
                    break;
                case AndroidDataTables.Type.COMPANY:
                    message = Properties.ResourcesContact.Contact_Query_Progress_Company;
                    progress = 35;
                    break;
                case AndroidDataTables.Type.PHONE:
                    message = Properties.ResourcesContact.Contact_Query_Progress_Phone;
                    progress = 50;
                    break;
                case AndroidDataTables.Type.CONTACT_METHODS:
                    message = Properties.ResourcesContact.Contact_Query_Progress_Contact_Methods;
                    progress = 65;
                    break;
                case AndroidDataTables.Type.PHOTO:
                    message = Properties.ResourcesContact.Contact_Query_Progress_Photo;
                    progress = 80;
                    break;
                case AndroidDataTables.Type.GROUP_NAME:
                    message = Properties.ResourcesContact.Contact_Query_Progress_GroupName;
                    progress = 85;
                    break;
                case AndroidDataTables.Type.GROUP_MEMBER:
                    message = Properties.ResourcesContact.Contact_Query_Progress_GroupMember;
                    progress = 95;
                    break;
                case AndroidDataTables.Type.CONTACT_ENTITY_DELETED:
                    message = Properties.ResourcesContact.Contact_Query_Progress_People;
                    progress = 20;
                    break;
                case AndroidDataTables.Type.GROUP_NAME_DELETED:
                    message = Properties.ResourcesContact.Contact_Query_Progress_GroupName;
                    progress = 30;
                    break;
                case AndroidDataTables.Type.CONTACT_METHODS_DELETED:
                    message = Properties.ResourcesContact.Contact_Query_Progress_Contact_Methods;
                    progress = 95;
                    break;
            }
            if (mShowProgressCallback != null)
            {
                // Each non-null listener is called in list order.
                for (int progressCallbackIndex = 0; progressCallbackIndex < mShowProgressCallback.Count; progressCallbackIndex++)
                {
                    if (mShowProgressCallback[progressCallbackIndex] != null)
                    {
                        mShowProgressCallback[progressCallbackIndex](message, progress);
                    }
                }
            }

        }

        /// <summary>
        /// Reply handler for the one-command path. It tags the table with its type from
        /// mMessageIDType, reports progress and stores the table. When the last outstanding id
        /// arrives after sending has finished, it builds the full result and frees the tables.
        /// </summary>
        private void OnData_Intergated(int messageId, DataTable contactData)
        {
            try
            {
                DataTableWithStatus contactModelData = new DataTableWithStatus();
                contactModelData.dt = contactData;
                contactModelData.isBusy = false;
                
                bool isGetTableType = false;
                if (mMessageIDType != null)
                {
                    lock (mMessageIDType)
                    {
                        if (mMessageIDType.ContainsKey(messageId))
                        {
                            isGetTableType = true;

                            contactModelData.tableType = (AndroidDataTables.Type)mMessageIDType[messageId];
                            mMessageIDType.Remove(messageId);
                        }
                    }
                }

                // A missing map entry means the id was not registered as a table query here. The
                // table is still stored, but with no table type assigned.
                if (isGetTableType)
                {
                    NotifyProgress(contactModelData.tableType);
                }
                else
                {
                    LogEx.ERROR("[Contact]", "Error: Message Receive from other model");
                }

                // Replies arrive on the threads of several pooled connections at once.
                lock (mAllMessageID)
                {
                    mStatusContactsDataTable.Add(contactModelData);
                }

                isGetTableType = false;
                if (mAllMessageID != null)
                {
                    lock (mAllMessageID)
                    {
                        mAllMessageID.Remove(messageId);
                        // Both conditions are checked under the same lock the send loop holds when
                        // it sets the flag, so either this reply or the send loop finishes the
                        // query.
                        if (mAllMessageID.Count == 0 && mIsBatchQueryAllSent == true)
                        {
                            isGetTableType = true;
                        }
                    }
                }
                if (isGetTableType)
                {
                    GetAllContactsReadyToEnd(mStatusContactsDataTable);
                    // GetAllContactsReadyToEnd has already emptied the list; ReleaseMemory nulls
                    // the static reference, so the next query's replies start a new list.
                    ReleaseMemory();

                    mShowProgressCallback = null;
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", ex.Message + ex.StackTrace);
            }
            LogEx.TRACE("[Contact]", "allMessageID.Count == " + mAllMessageID.Count);
        }
        /// <summary>
        /// Disposes every stored reply table and nulls the static list. OnData and Query each
        /// create a fresh list when they need one.
        /// </summary>
        private static void ReleaseMemory()
        {
            if (mStatusContactsDataTable != null)
            {
                foreach (var item in mStatusContactsDataTable)
                {
                    item.Dispose();
                }
                mStatusContactsDataTable.Clear();
                mStatusContactsDataTable = null;
            }
        }

        /// <summary>
        /// 分批查询
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="contactData"></param>
        private void OnData_batch(int messageId, DataTable contactData)
        {
            // Reply handler for the paged path. A contact-page reply (CONTACT_ALL or
            // CONTACT_ENTITY_DELETED) sends its follow-up queries before its own id is removed, so
            // the id list cannot empty in between. The page result is built when the page's last
            // id arrives after sending has finished.
            try
            {
                DataTableWithStatus contactModelData = new DataTableWithStatus();
                contactModelData.dt = contactData;
                contactModelData.isBusy = false;
                bool certificatedMethod = false;

                //辅助属性，用于判断分类表类型
                if (mMessageIDType != null)
                {
                    lock (mMessageIDType)
                    {
                        if (mMessageIDType.ContainsKey(messageId))
                        {
                            certificatedMethod = true;
                            contactModelData.tableType = (AndroidDataTables.Type)mMessageIDType[messageId];
                            mMessageIDType.Remove(messageId);
                            if (contactModelData.tableType == AndroidDataTables.Type.CONTACT_ENTITY_DELETED || contactModelData.tableType == AndroidDataTables.Type.CONTACT_ALL)//CONTACT_ALL is the head of batch quering
                            {
                                // Cleared before the follow-up sends so that no other reply
                                // emptying the list in the meantime ends the page early.
                                // GetQueryFromIndex, or CountRecords on an empty page, sets it
                                // back.
                                mIsBatchQueryAllSent = false;
                            }
                        }
                    }
                }

                if (certificatedMethod)
                {
                    if (contactModelData.tableType == AndroidDataTables.Type.CONTACT_ENTITY_DELETED || contactModelData.tableType == AndroidDataTables.Type.CONTACT_ALL)
                    {
                        // An empty page ends paging, because CountRecords then only sets the flag
                        // back. The page then finishes when its remaining ids are in.
                        CountRecords(contactModelData.tableType, contactData);
                    }
                }
                else
                {
                    LogEx.ERROR("[Contact]", "Error: Message Receive from other model");
                }

                // Replies arrive on the threads of several pooled connections at once.
                lock (mAllMessageID)
                {
                    mStatusContactsDataTable.Add(contactModelData);
                }


                certificatedMethod = false;
                if (mAllMessageID != null)
                {
                    lock (mAllMessageID)
                    {
                        mAllMessageID.Remove(messageId);
                        if (mAllMessageID.Count == 0 && mIsBatchQueryAllSent == true)
                        {
                            certificatedMethod = true;//只在当前方法收完所有消息时置为true
                        }
                    }
                }

                if (certificatedMethod)
                {
                    // The static list is passed in; the result handler releases it and may start
                    // the next page.
                    GetContactsAndGroupListResultFromPhone(mStatusContactsDataTable);
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", ex.Message + ex.StackTrace);
            }
            LogEx.TRACE("[Contact]", "allMessageID.Count == " + mAllMessageID.Count);
        }

        /// <summary>
        /// 查询指定的数据
        /// </summary>
        /// <param name="tableNames">表类型</param>
        /// <param name="queryCallback">查询方法</param>
        /// <param name="progressCallback">显示进度的方法</param>
        /// <param name="isQueryAllOnce">在一条命令中查询所有类型的表</param>
        /// <returns>false:发送查询命令失败,true:成功</returns>
        public bool Query(List<AndroidDataTables.Type> tableNames, GetContactsCallback queryCallback, List<ProgressCallBack> progressCallback, bool isQueryAllOnce)
        {
            // Timing starts here, and the stopwatch is handed to the performance log when the
            // query ends.
            mStopwatch = new Stopwatch();
            mStopwatch.Start();
            mQueryCallbackDelegate = queryCallback;
            mShowProgressCallback = progressCallback;
            // Copied so that the paged loops still have the requested types on every page.
            lock (mQueryTableNames)
            {
                mQueryTableNames.Clear();
                mQueryTableNames.AddRange(tableNames);
            }

            mIsQueryAllOnce = isQueryAllOnce;

            mIsCancelingQuery = false;
            if (tableNames != null)
            {
                // A new id list, type map and reply list replace those of any earlier query. Late
                // replies to the earlier query then no longer match and are dropped by OnData.
                mStatusContactsDataTable = new List<DataTableWithStatus>();
                mAllMessageID = new List<Int32>();
                mMessageIDType = new Hashtable();
                if (mIsQueryAllOnce)
                {
                    return GetOneBatchContactsCommandDependWithQueryTables(tableNames);
                }
                else
                {
                    //切分查询开始索引
                    mQueryStartIndex = 0;
                    // Paged mode first sends the first contact page and then the group and
                    // ringtone tables once. If the first step fails, the second is skipped and the
                    // method returns false.
                    if (GetContactsDataFromOfflineCache(mQueryStartIndex))
                    {
                        return GetAllDataFromDataBase();
                    }
                }
            }

            return false;
        }
        
        #region 通知：GUI取消查询
        /// <summary>
        /// 通知：GUI取消查询
        /// 当真正和手机断开连接(非升级手机临时断开)时确认查询应暂停
        /// </summary>
        public void CancelingQuery()
        {
            // Only GetContactsAndGroupListResultFromPhone checks this flag, where it stops paging
            // after the current page. Query clears it again.
            mIsCancelingQuery = true;
        }
        #endregion

        /// <summary>
        /// 按照不依赖于查询类型的命令发送查询指令，从而实现获取所有联系人并取得需要的结果
        /// </summary>
        /// <param name="queryTableNames">AndroidDataTables.Type枚举列表，包含了需要查询的表类型枚举</param>
        /// <returns>是否发送成功，ture为成功，false为失败</returns>
        private bool GetOneBatchContactsCommandDependWithQueryTables(List<AndroidDataTables.Type> queryTableNames)
        {
            // Sends one command per requested type and consumes the caller's list as it goes. An
            // empty list skips the loop and returns false.
            mIsBatchQueryAllSent = false;
            bool r = false;
            for (int i = 0; i < queryTableNames.Count; i++)
            {
                r = false;
                switch (queryTableNames[i])
                {
                    case AndroidDataTables.Type.CONTACT_ALL:
                    case AndroidDataTables.Type.COMPANY:     // CommpanyQueryData.CompanyQueryCommand
                    case AndroidDataTables.Type.PHONE:
                    case AndroidDataTables.Type.CONTACT_METHODS:
                    case AndroidDataTables.Type.PHOTO:
                    case AndroidDataTables.Type.GROUP_NAME:
                    case AndroidDataTables.Type.GROUP_MEMBER:
                    // The contacts-contract data, group and account tables of the later API levels.
                    case AndroidDataTables.Type.DataInfo:
                    case AndroidDataTables.Type.GroupsV2:
                    case AndroidDataTables.Type.ContactsAccount:
                        r = ParseContactsGroupsList.QueryAndSendTable(DataTransferStatusCallbak, queryTableNames[i], null, null, null, ref mMessageIDType, ref mAllMessageID);
                        break;
                    case AndroidDataTables.Type.CONTACT_ENTITY_DELETED:
                        r = ParseContactsGroupsList.QueryAndSendTable(DataTransferStatusCallbak, queryTableNames[i], "deleted<>1", null, null, ref mMessageIDType, ref mAllMessageID);
                        break;
                    case AndroidDataTables.Type.RINGTONE:
                    case AndroidDataTables.Type.RINGTONE_SETTING:
                        r = ParseContactsGroupsList.QueryAndSendTable(DataTransferStatusCallbak, queryTableNames[i], "is_ringtone = 1", null, null, ref mMessageIDType, ref mAllMessageID);
                        break;
                    // Unsupported types are logged. Since r stays false for them, they also stop
                    // the loop.
                    default:
                        LogEx.ERROR("[Contact]", queryTableNames[i].ToString() + " Not sent for query");
                        break;
                }
                // Removing the head and stepping i back keeps i at 0, so the loop always takes the
                // first remaining type. With [PHONE, PHOTO], PHONE is sent and removed, and PHOTO
                // is then taken at index 0. After a failed send, the unsent types stay in the
                // caller's list.
                queryTableNames.Remove(queryTableNames[i]);
                i--;
                if (!r)
                {
                    break;
                }
            }
            // If a send fails partway, this still marks sending as finished, so completion is then
            // judged on the ids already issued. When every reply came in while commands were still
            // being sent, none of them saw the flag set, so the list is finished here.
            bool isAllReceived;
            lock (mAllMessageID)
            {
                mIsBatchQueryAllSent = true;
                // Requiring at least one stored table keeps a run in which nothing was received,
                // such as a failed first send, from ending with an empty result.
                isAllReceived = mAllMessageID.Count == 0 && mStatusContactsDataTable != null && mStatusContactsDataTable.Count > 0;
            }
            if (isAllReceived)
            {
                GetAllContactsReadyToEnd(mStatusContactsDataTable);
                ReleaseMemory();
                mShowProgressCallback = null;
            }
            return r;
        }
        /// <summary>
        /// Builds the full result of the one-command path. It parses all reply tables into lists,
        /// replaces the cache with them, disposes the tables, marks the cache ready, logs
        /// performance and reports the result with CACHE_READY.
        /// </summary>
        void GetAllContactsReadyToEnd(List<DataTableWithStatus> contactModelData)
        {
            LogEx.TRACE("[Contact]", "GetContactsReadyCallback(List<DataTableWithStatus> contactModelData) call back");
            List<Contact> contacts;
            List<Group> groups;
            List<ContactAccount> contactAccounts;
            List<Contact.Ringtone> ringtones;

            ParseContactsGroupsList.GetInstance().GetContactsandGroupsList(contactModelData, null, out contacts, out groups,
                                                                            out contactAccounts, out ringtones);

            // The whole result replaces the cached lists, whereas the paged path inserts batch by
            // batch.
            CacheContactsSyn.GetInstance().ReplaceExistList(contacts, groups, contactAccounts, ringtones);

            if (contactModelData != null)
            {
                foreach (DataTableWithStatus data in contactModelData)
                {
                    data.Dispose();
                }
                contactModelData.Clear();
            }

            CacheContactsSyn.GetInstance().SetCacheStatus(CacheStatus.CACHE_READY);

            #region record performance log
            mPerformanceLog = new ContentPerformanceLog(mStopwatch);
            if (isFirstQuery.Equals(true))
            {
                mPerformanceLog.first = true;
                isFirstQuery = false;
            }
            mPerformanceLog.type = OpreationType.QUERY;
            mPerformanceLog.count = CacheContactsSyn.GetInstance().GetContactsList().Count;
            // Performance entries are not recorded when the log's device is "other".
            if (mPerformanceLog.device != "other")
            {
                UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)));
            }

            if (mStopwatch != null && mStopwatch.IsRunning)
            {
                mStopwatch.Stop();
            }
            LogEx.TRACE("[Contact]", "Query Finished Time: " + DateTime.Now.ToString());
            #endregion

            if (mQueryCallbackDelegate != null)
            {
                // The error argument is null on success.
                mQueryCallbackDelegate(null, contacts, groups, contactAccounts, CacheStatus.CACHE_READY);
            }
        }
        /// <summary>
        /// Advances the page index by the page's row count and sends the follow-up tables for
        /// exactly the ids in this page. A null or empty page instead sets the all-sent flag and
        /// sends nothing, which ends paging.
        /// </summary>
        private void CountRecords(AndroidDataTables.Type queryType, DataTable contactData)
        {
            if (null != contactData && 0 < contactData.Rows.Count)
            {
                mQueryStartIndex += contactData.Rows.Count;
            }
            else
            {
                mIsBatchQueryAllSent = true;
                return;
            }

            // CONTACT_ALL rows are matched on person and deleted-entity rows on raw_contact_id.
            // The id is read from the first column of each row.
            string condition = queryType == AndroidDataTables.Type.CONTACT_ALL ? "person" : "raw_contact_id";

            string idConditionString = ExtractIdConditionFromDataTable(contactData, condition);

            GetQueryFromIndex(idConditionString);
        }
        /// <summary>
        /// Extract id condition from data table , contacts id, raw contact id, group id, data id ...
        /// </summary>
        /// <param name="data"></param>
        /// <param name="idName"></param>
        /// <returns></returns>
        static string ExtractIdConditionFromDataTable(DataTable data, string idName)
        {
            // Builds a condition that selects the ids in the table's first column: one id gives an
            // equality, a gap-free run gives a range, and anything else gives an in-list. Rows
            // whose first cell does not parse as an int are skipped. If no row is valid, the
            // method throws, and OnData_batch catches and logs the exception.
            int minId = int.MaxValue;
            int maxId = int.MinValue;
            List<int> contactsIDs = new List<int>(data.Rows.Count);
            int tempInt;
            foreach (DataRow row in data.Rows)
            {
                if (int.TryParse(TypeConvert.BinaryObjectToString(row[0]), out tempInt))
                {
                    if (tempInt > maxId)
                    {
                        maxId = tempInt;
                    }
                    if (tempInt < minId)
                    {
                        minId = tempInt;
                    }
                    contactsIDs.Add(tempInt);
                }
            }

            if (contactsIDs.Count == 0)
            {
                throw new ArgumentException("data table does not contain any valid person Ids");
            }
            else if(contactsIDs.Count == 1)
            {
                return string.Format("{0} = {1}", idName, contactsIDs[0]);
            }
            else
            {
                // Sorting lets the range use the first and last ids, and keeps the in-list
                // ascending.
                contactsIDs.Sort();

                // For ids 7, 8 and 9, 9 - 7 = 2 equals count - 1, giving (person >= 7 AND person
                // <= 9). Ids 7, 9 and 12 fail this test and give person in (7,9,12).
                if (maxId - minId == contactsIDs.Count - 1)     // if all ids are order witout any empty place, use "and" condition
                {
                    return string.Format("({0} >= {1} AND {0} <= {2})", idName, contactsIDs[0], contactsIDs[contactsIDs.Count - 1]);
                }
                else {
                    StringBuilder condition = new StringBuilder();
                    for (int i = 0; i < contactsIDs.Count - 1; i++)
                    {
                        condition.AppendFormat("{0},", contactsIDs[i]);
                    }
                    condition.AppendFormat("{0}", contactsIDs[contactsIDs.Count - 1]);
                    return string.Format("{0} in ({1})", idName, condition);
                }
            }
        }
        /// <summary>
        /// Send the commands for all tables , one command for oen table
        /// </summary>
        /// <returns></returns>
        private bool GetAllDataFromDataBase()
        {
            // Sends the group and ringtone tables once for the paged path. Other requested types
            // fall through with r still true and are not sent here. The loop stops at the first
            // failed send.
            mIsBatchQueryAllSent = false;
            bool r = true;
            for (int i = 0; i < mQueryTableNames.Count; i++)
            {
                r = true;
                switch (mQueryTableNames[i])
                {
                    case AndroidDataTables.Type.GROUP_NAME:
                    case AndroidDataTables.Type.GROUP_MEMBER:
                    case AndroidDataTables.Type.RINGTONE:
                        r = ParseContactsGroupsList.QueryAndSendTableRanged(DataTransferStatusCallbak, mQueryTableNames[i], null, null, null, ref mMessageIDType, ref mAllMessageID, 0, -1);
                        LogEx.TRACE("[Contact]", mQueryTableNames[i].ToString() + " sent for query");
                        break;
                    case AndroidDataTables.Type.RINGTONE_SETTING:
                        r = ParseContactsGroupsList.QueryAndSendTableRanged(DataTransferStatusCallbak, mQueryTableNames[i], "is_ringtone = 1", null, null, ref 
                            mMessageIDType, ref mAllMessageID,0,-1);
                        break;
                }
                if (!r)
                {
                    break;
                }
            }
            mIsBatchQueryAllSent = true;
            return r;
        }
        /// <summary>
        /// 获取从下标为0的联系人开始的联系人
        /// </summary>
        /// <param name="from">下标索引</param>
        /// <returns></returns>
        private bool GetContactsDataFromOfflineCache(int from)
        {
            // Sends a request for one page, starting at the given row, for each requested
            // contact-entity table; other types are skipped. It returns false at the first failed
            // send.
            mIsBatchQueryAllSent = false;
            for (int i = 0; i < mQueryTableNames.Count; i++)
            {
                bool r = true;
                switch (mQueryTableNames[i])
                {
                    case AndroidDataTables.Type.CONTACT_ALL:
                        r = ParseContactsGroupsList.QueryAndSendTableRanged(DataTransferStatusCallbak, mQueryTableNames[i], null, null, null, ref mMessageIDType, ref mAllMessageID, from, PERQUERYLENGTH);
                        LogEx.TRACE("[Contact]", mQueryTableNames[i].ToString() + " sent for query");
                        break;
                    case AndroidDataTables.Type.CONTACT_ENTITY_DELETED:
                        r = ParseContactsGroupsList.QueryAndSendTableRanged(DataTransferStatusCallbak, mQueryTableNames[i], "deleted<>1", null, null, ref mMessageIDType, ref mAllMessageID, from, PERQUERYLENGTH);
                        LogEx.TRACE("[Contact]", mQueryTableNames[i].ToString() + " sent for query");
                        break;
                }
                if (!r)
                {
                    return false;
                }
            }
            mIsBatchQueryAllSent = true;
            return true;
        }
        /// <summary>
        /// 发送一条查询指令，需要查询的表的信息在queryTableNames参数中
        /// </summary>
        /// <param name="conditionString"></param>
        /// <returns></returns>
        private bool GetQueryFromIndex(string conditionString)
        {
            // Sends PHONE, CONTACT_METHODS and GROUP_MEMBER restricted to the page's ids, and
            // PHOTO with extra filters. GROUP_NAME and COMPANY are not sent per page, and other
            // types are ignored. The loop stops at the first failed send, and an exception is
            // passed to the global handler and yields false.
            try
            {
                bool r = true;
                if (mQueryTableNames != null)
                {
                    mIsBatchQueryAllSent = false;
                    for (int i = 0; i < mQueryTableNames.Count; i++)
                    {
                        r = true;
                        switch (mQueryTableNames[i])
                        {
                            case AndroidDataTables.Type.PHONE:                                                                                                                
                            case AndroidDataTables.Type.CONTACT_METHODS:
                            case AndroidDataTables.Type.GROUP_MEMBER:
                                r = ParseContactsGroupsList.QueryAndSendTable(DataTransferStatusCallbak, mQueryTableNames[i], conditionString, null, null, ref mMessageIDType, ref mAllMessageID);
                                LogEx.TRACE("[Contact]", mQueryTableNames[i].ToString() + " sent for query");
                                break;
                            case AndroidDataTables.Type.GROUP_NAME:
                                break;
                            case AndroidDataTables.Type.PHOTO:
                                // Photo rows are limited further to non-deleted entries with a
                                // non-empty photo, joined to the id condition.
                                r = ParseContactsGroupsList.QueryAndSendTable(DataTransferStatusCallbak, mQueryTableNames[i], conditionString + " AND deleted=0  AND photo IS NOT NULL AND photo <> ''", null, null, ref mMessageIDType, ref mAllMessageID);
                                LogEx.TRACE("[Contact]", mQueryTableNames[i].ToString() + " sent for query");
                                break;
                            case AndroidDataTables.Type.COMPANY:
                                break;
                        }
                        if (!r)
                        {
                            LogEx.ERROR("[Contact]", " Comand sent failed");
                            break;
                        }
                    }
                    mIsBatchQueryAllSent = true;
                }
                return r;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
                this.globalException.Handle(ex);
            }
            return false;
        }
        /// <summary>
        /// Handles a finished page by parsing its tables first. It continues paging if the query is
        /// not cancelled, the running row count is a whole number of pages and the page yielded
        /// contacts: it frees the tables, requests the next page and inserts this page into the
        /// cache. Otherwise it marks the cache ready, logs performance and inserts the last page.
        /// </summary>
        private void GetContactsAndGroupListResultFromPhone(List<DataTableWithStatus> contactModelData)
        {
            LogEx.TRACE("[Contact]", "GetContactsReadyCallback(List<DataTableWithStatus> contactModelData) call back");
            List<Contact> contacts;
            List<Group> groups;
            List<ContactAccount> dataAccounts;
            bool isQueryFinished = false;
            List<Contact.Ringtone> ringtones;

            ParseContactsGroupsList.GetInstance().GetContactsandGroupsList(contactModelData, null, out contacts, out groups,
                                                                            out dataAccounts, out ringtones);

            // After two pages of 250 rows the index is 500, and 500 % 250 is 0, so another page is
            // requested. A following page of 137 rows leaves 637, which ends paging.
            if (!mIsCancelingQuery && ((mQueryStartIndex % PERQUERYLENGTH == 0) && contacts != null && contacts.Count > 0))// continue to query the rest contacts
            {
                if (mStatusContactsDataTable != null)
                {
                    // ReleaseMemory nulls the static list; contactModelData still refers to that
                    // same list, now cleared.
                    ReleaseMemory();
                }
                mShowProgressCallback = null;
                // The next page is requested before the current page is inserted into the cache.
                GetContactsDataFromOfflineCache(mQueryStartIndex);
                CacheContactsSyn.GetInstance().InsertBatchContacts(contacts, groups, dataAccounts, ringtones);
            }
            else
            {
                if (mStatusContactsDataTable != null)
                {
                    ReleaseMemory();
                }
                mShowProgressCallback = null;
                CacheContactsSyn.GetInstance().SetCacheStatus(CacheStatus.CACHE_READY);

                #region record initial performance log
                mPerformanceLog = new ContentPerformanceLog(mStopwatch);
                if (isFirstQuery.Equals(true))
                {
                    mPerformanceLog.first = true;
                    isFirstQuery = false;
                }
                //'1' for query;    
                mPerformanceLog.type = OpreationType.QUERY;
                mPerformanceLog.count = CacheContactsSyn.GetInstance().GetContactsList().Count;
                if (mPerformanceLog.device != "other")
                {
                    UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)));
                }

                if (mStopwatch != null && mStopwatch.IsRunning)
                {
                    mStopwatch.Stop();
                }
                LogEx.TRACE("[Contact]", "Query Finished Time: " + DateTime.Now.ToString());
                #endregion
                CacheContactsSyn.GetInstance().InsertBatchContacts(contacts, groups, dataAccounts, ringtones);

                isQueryFinished = true;
            }
            if (contactModelData != null)
            {
                foreach (DataTableWithStatus data in contactModelData)
                {
                    data.Dispose();
                }
                contactModelData.Clear();
            }

            // Every page is reported with CACHE_UPDATING. The last page is followed by a second
            // call with null lists and CACHE_READY.
            if (mQueryCallbackDelegate != null)
            {
                mQueryCallbackDelegate(null, contacts, groups, dataAccounts, CacheStatus.CACHE_UPDATING);
                if (isQueryFinished)
                {
                    mQueryCallbackDelegate(null, null, null, null, CacheStatus.CACHE_READY);
                }
            }
        }
        #endregion
    }
    #endregion
}
