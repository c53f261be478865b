/*
 * Turns SMS write operations (send, resend, batch delete, read-state update, insert) into encoded
 * requests for the connected Android device and matches the asynchronous replies back to their
 * callers. Each public entry point stores its callback in a field and queues the work on the
 * thread pool. The worker builds a request, gets a message id, records that id in the operation's
 * pending list and id-to-item hash, and then calls SendData. Replies come in through
 * OnDataReceived; OnData finds which pending list holds the message id, updates CacheSMSSyn on
 * success and passes control to SMSCallBackLogic, which fires the stored callback once that list
 * is empty. Batch deletion runs one id at a time: each delete reply starts the next.
 */
using System;
using System.Collections; 
using System.Collections.Generic; 
using System.Data;  
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.TaskViewer;


namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Used as a single shared instance obtained through GetInstance; all request state lives in
    /// instance fields, so a new request of the same kind replaces the state and callback of the
    /// previous one.
    /// </summary>
    public class SMSNonQueryAdapter : AdapterParent
    {
        private static SMSNonQueryAdapter mInstance;
        /// <summary>
        /// Content URI used instead of the SMS list URI for ids that carry the "-mms" suffix.
        /// </summary>
        private const string MMS_URI = "content://mms";
        /// <summary>
        /// Message ids of insert requests still awaiting a reply; OnData checks incoming ids
        /// against this list, and the insert callback fires when it becomes empty.
        /// </summary>
        private List<int> mInsertMessageID;
        /// <summary>
        /// Maps an insert message id to the SMS object that was sent, so the reply can put that
        /// object into the cache.
        /// </summary>
        private Hashtable mInsertSmsHash;
        /// <summary>
        /// Pending message ids of read-state update requests, replaced on each non-empty update
        /// call.
        /// </summary>
        private List<int> mUpdateMessageID;
        /// <summary>
        /// Maps an update message id to the list of stub SMS objects (id and read state only) built
        /// for that request.
        /// </summary>
        private Hashtable mUpdateSmsHash;
        /// <summary>
        /// Pending message ids of new sends; recreated by StartSend on each send, so only the
        /// latest send is tracked.
        /// </summary>
        private List<int> mSendMessageID;
        /// <summary>
        /// Pending message ids of resends; checked in OnData after the send list, so an id in both
        /// is handled as a send.
        /// </summary>
        private List<int> mReSendMessageID;
        /// <summary>
        /// Pending delete message ids; during a batch it holds at most the one request in flight,
        /// because the next delete is only started after its reply.
        /// </summary>
        private List<int> mDeleteMessageID;
        /// <summary>
        /// Number of ids in the current batch delete, the denominator of the progress figures.
        /// </summary>
        private int mBatchDeletingSmsCount;
        /// <summary>
        /// Count of delete replies handled so far, raised on every reply whether it succeeded or
        /// failed.
        /// </summary>
        private int mBatchDeletingSmsIndex;
        /// <summary>
        /// Queue of item ids still to delete, consumed from the front; it is the caller's list
        /// itself, and it is locked because CancelDeletingSMS clears it from another thread.
        /// </summary>
        private List<string> mBatchDeletingSmsidList;
        /// <summary>
        /// Set by CancelDeletingSMS; StartDelete stops taking ids once it is true and passes it to
        /// the delete callback.
        /// </summary>
        private bool mIsBatchDeletingSmsCancel;
        /// <summary>
        /// Maps a delete message id to the item id as given by the caller, including any "-mms"
        /// suffix, which is the form passed to the cache.
        /// </summary>
        private Hashtable mDeleteSmsHash;

        /// <summary>
        /// Shared by sends and resends, mapping message id to the SMS object; OnData removes the
        /// entry once the reply has filled in the device's values.
        /// </summary>
        private Hashtable mSendSmsHash;

        private readonly GlobalException globalException;
        /// <summary>
        /// Each callback field holds one pending caller; handlers copy it to a local and clear the
        /// field before invoking it, so it fires at most once.
        /// </summary>
        private NormalSMSCallBack mInsertSmsCallback;
        private NormalSMSCallBack mUpdateSmsCallback;
        private SendSMSCallBack mSendSmsCallback;
        /// <summary>
        /// Unlike the other callbacks, this one stays set across the replies of a batch delete and
        /// is cleared only when StartDelete reports completion.
        /// </summary>
        private DALMEVIA.PCSuit.BatcheDeleteSMSCallBack mDeleteSmsCallback;
        private DALMEVIA.PCSuit.SMSProgressCallback mDeleteProgress;
        
        private SMSNonQueryAdapter()
        {
            // The exception handler receives failures that cannot be reported through a callback.
            globalException = GlobalException.GetInstance();
        }

        //调用callback
        public override void OnDataReceived(byte[] data)
        {
            // Decodes the raw reply and dispatches it by its message id.
            OnData(data);
        }

        /// <summary>
        /// Errors go through the reply handler with opType -1 and no table, and are treated as a
        /// failed operation for that message id. A send confirmation waits for the real reply.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
            OnData(-1, messageId, null);
        }

        /// <summary>
        /// Intentionally does nothing: completion is only signalled when the device's reply
        /// arrives.
        /// </summary>
        public override void OnDataSent(int messageId)
        {
        }

        public override void OnDataSendError(int messageId)
        { 
            // A failed send is handled like an error reply, so the pending operation for that id
            // reports failure.
            OnData(-1, messageId, null); 
        } 
 
        public override void DoNetworkTaskCancellation()
        {
            // When the network task is cancelled, every outstanding callback is told the operation
            // failed.
            BuildErrorCallBack();
        }
        /// <summary>
        /// 断开连接时，统一在adapter构造包子回调
        /// </summary>
        private void BuildErrorCallBack()
        {
            // The delete callback receives false as its cancel flag together with the failure
            // text.
            if (mDeleteSmsCallback != null)
            {
                // Copying the field to a local and clearing it before the call means a callback
                // that starts a new request of the same kind is not wiped out afterwards.
                DALMEVIA.PCSuit.BatcheDeleteSMSCallBack bsCallback = mDeleteSmsCallback;
                mDeleteSmsCallback = null;
                bsCallback(false, Properties.Resources.Unsuccess_Operation);
            }
            if (mInsertSmsCallback != null)
            {
                NormalSMSCallBack tmpCallback = mInsertSmsCallback;
                mInsertSmsCallback = null;
                tmpCallback(Properties.Resources.Unsuccess_Operation);
            }
            if (mSendSmsCallback != null)
            {
                SendSMSCallBack tmpCallback = mSendSmsCallback;
                mSendSmsCallback = null;
                // Send callbacks take an SMS and an error text; on failure the SMS is null.
                tmpCallback(null, ResourcesSMS.SMS_Send_Error);
            }
            if (mUpdateSmsCallback != null)
            {
                NormalSMSCallBack tmpCallback = mUpdateSmsCallback;
                mUpdateSmsCallback = null;
                tmpCallback(Properties.Resources.Unsuccess_Operation);
            }
        }
        public override void Refresh() 
        { 
            // no data cache now 
        } 
		/// <summary> 
        /// 获取SMSAdapter的唯一实例(单件模式) 
        /// </summary> 
        /// <returns>SMSAdapter的唯一实例</returns> 
        public static SMSNonQueryAdapter GetInstance()
        {
            // Created lazily on first use; the new instance is registered with AdapterWatcher only
            // at creation.
            if (mInstance == null)
            {
                mInstance = new SMSNonQueryAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);//把SMSAdapter的适配器加到AdapterWatcher的适配器列表中 
            }
            return mInstance;
        }

        /// <summary>
        /// When the instance is finalised it is unregistered from AdapterWatcher; any failure is
        /// rethrown wrapped, with the same message.
        /// </summary>
        ~SMSNonQueryAdapter()
        {
            try
            {
                AdapterWatcher.GetInstance().RemoveAdapterItem(mInstance); //把SMSAdapter的适配器从列表中移除
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Queues StartDelete without setting a new id list, so StartDelete works on whatever
        /// mBatchDeletingSmsidList holds; when that list is null or empty it goes straight to the
        /// completion branch and invokes this callback.
        /// </summary>
        public bool DeleteSMSAll(DALMEVIA.PCSuit.BatcheDeleteSMSCallBack callback)
        {
            this.mDeleteSmsCallback = callback;
            // Always returns true; the outcome is only reported through the callback.
            ThreadPool.QueueUserWorkItem(new WaitCallback(StartDelete), null);
            return true;
        }
        /// <summary>
        /// 批量删除短信sp代码
        /// </summary>
        /// <param name="idList">短信数据ID的列表</param>
        /// <param name="callback">操作的回调函数</param>
        public bool DeleteSMS(List<string> idList, DALMEVIA.PCSuit.BatcheDeleteSMSCallBack callback, SMSProgressCallback progress)
        {
            if (idList != null)
            {
                // All batch state is reset here before the worker starts; the worker and the reply
                // handler read these fields rather than the queued argument.
                mDeleteSmsCallback = callback;
                this.mDeleteProgress = progress;
                mDeleteSmsHash = new Hashtable();
                mDeleteMessageID = new List<int>();
                this.mIsBatchDeletingSmsCancel = false;
                // The count is taken before StartDelete starts removing ids, so progress is
                // reported as handled ids over the original total.
                this.mBatchDeletingSmsCount = idList.Count;
                this.mBatchDeletingSmsIndex = 0;
                this.mBatchDeletingSmsidList = idList;
                ThreadPool.QueueUserWorkItem(new WaitCallback(StartDelete), idList);
            }
            else
            {
                throw new Exception(Properties.Resources.Error_Input_Para);
            }
            return true;
        }

        /// <summary>
        /// Deletes one id per call: the first call comes from the thread pool and each later call
        /// comes from SMSCallBackLogic when a delete reply empties the pending list. The object
        /// argument is not used. When the queue is empty, null or cancelled, the else branch
        /// reports the batch as finished.
        /// </summary>
        private void StartDelete(object item)
        {
            if (this.mBatchDeletingSmsidList != null && this.mBatchDeletingSmsidList.Count > 0 && !this.mIsBatchDeletingSmsCancel)
            {
                string id = null;
                // The id is read and removed under the lock so that a concurrent CancelDeletingSMS
                // clear cannot interleave between the two steps.
                lock (this.mBatchDeletingSmsidList)
                {
                    //取出的是表的item ID
                    id = mBatchDeletingSmsidList[0];
                    this.mBatchDeletingSmsidList.Remove(id);
                }

                int messageId = -1;

                string whereClause = null;
                byte[] bdr = null;

                // An id such as "42-mms" is deleted from the MMS content URI with the suffix
                // stripped, giving the argument "42"; any other id is passed unchanged against the
                // SMS list URI.
                if (id.EndsWith("-mms"))
                {
                        whereClause = "_id = ?";
                        bdr = SQLBuilder.BuildDeleteRawData(MMS_URI, whereClause, new string[] { id.Replace("-mms", "") }, ref messageId);
                        
                }
                else
                {
                    whereClause = "_id = ?";
                    bdr = SQLBuilder.BuildDeleteRawData(CoreUtils.Consts.AndroidDataTables.SMSList.URI, whereClause, new string[] { id }, ref messageId);
                }
                // A message id of -1 means no request id was assigned; nothing is recorded or
                // sent.
                if (messageId != -1)
                {
                    // The id is registered before SendData so that a reply arriving on another
                    // thread immediately after sending can already be matched.
                    lock (this.mDeleteMessageID)
                    {
                        mDeleteMessageID.Add(messageId);
                    }

                    lock (mDeleteSmsHash)
                    {
                        mDeleteSmsHash.Add(messageId, id);
                    }

                    // If sending fails, the registrations are undone so that no reply is expected
                    // for this id.
                    if (!SendData(bdr))
                    {
                        // Remove sent item from hash list in case of send data error
                        lock (this.mDeleteMessageID)
                        {
                            this.mDeleteMessageID.Remove(messageId);
                        }

                        lock (this.mDeleteSmsHash)
                        {
                            this.mDeleteSmsHash.Remove(messageId);
                        }
                    }
                }
            }
            else
            {
                // The progress callback is cleared before use, so the final Doing notice is sent
                // only once per batch.
                SMSProgressCallback tmpProgress = mDeleteProgress;
                this.mDeleteProgress = null;
                if (null != tmpProgress)
                {
                    TasksData tasksData = new TasksData();
                    tasksData.id = TaskTypeID.TaskSMSDelBatch.ToString();
                    tasksData.type = TaskTypeID.TasksType.BatchTransfer;
                    tasksData.status = TaskTypeID.TasksStatus.Doing;
                    tmpProgress(tasksData);
                }
                //处理Callback
                DALMEVIA.PCSuit.BatcheDeleteSMSCallBack tmpCallback = mDeleteSmsCallback;
                mDeleteSmsCallback = null;
                tmpCallback(this.mIsBatchDeletingSmsCancel, null);
                // The flag is reset so that the next batch starts uncancelled.
                this.mIsBatchDeletingSmsCancel = false;
            }
        }

        /// <summary>
        /// 发送短信
        /// </summary>
	///<param name="address">发送的位置</param>
        /// <param name="body">内容</param>
        /// <param name="thread_id">线程ID</param>
        /// <param name="isFirstofBatch">群发的第一条短信</param>
        /// <param name="batchAddress">群发的其他号码</param>
        /// <param name="anotherSmsServiceName">短信服务名</param>
        /// <param name="callback">回调</param>
        public bool SendSMS(string address, string body, string thread_id, bool isReSend, string reSendSmsId, bool isFirstofBatch, string[] batchAddress, string anotherSmsServiceName, SendSMSCallBack callback)
        {
            // A new send needs an address; a resend needs the id of an existing message instead,
            // and its address and body are taken from the cache.
            if ((null != address && !isReSend) || (isReSend && reSendSmsId != null))
            {
                mSendSmsCallback = callback;
                SMSSendObject smsSendObject = new SMSSendObject();
                smsSendObject.id = reSendSmsId;
                smsSendObject.isReSend = isReSend;
                smsSendObject.thread_id = thread_id;
                smsSendObject.isFirstofBatch = isFirstofBatch;
                smsSendObject.batchAddress = batchAddress;
                smsSendObject.anotherSmsServiceName = anotherSmsServiceName;
                if (isReSend)
                {
                    // When the message to resend is not in CacheSMSSyn, the request is refused and
                    // reported through the callback at once.
                    SMS smsItem = CacheSMSSyn.GetInstance().GetSMSItem(reSendSmsId);
                    if (smsItem != null)
                    {
                        smsSendObject.address = smsItem.address;
                        smsSendObject.body = smsItem.body;
                    }
                    else
                    {
                        callback(null, Resources.Error_Input_Para);
                        return false;
                    }
                }
                else
                {
                    smsSendObject.address = address;
                    smsSendObject.body = body;
                }
                // The work moves to the thread pool; the return value only says that the request
                // was queued.
                ThreadPool.QueueUserWorkItem(new WaitCallback(StartSend), smsSendObject);
                return true;
            }

            // The callback, or the global handler when there is none, gets the invalid-input text.
            if (null != callback)
            {
                callback(null, Resources.Error_Input_Para);
            }
            else
            {
                globalException.Handle(new Exception(Properties.Resources.Error_Input_Para));
            }
            return false;
        }

        private void StartSend(object state)
        {
            SMSSendObject smsState = (SMSSendObject)state;
            string address = smsState.address;
            bool isReSend = smsState.isReSend;
            // A fresh hash is created for every send, replacing any mapping still held from an
            // earlier send or resend.
            mSendSmsHash = new Hashtable();
            if (null != address)
            {
                SMS item = new SMS();
                item._id = smsState.id;
                item.address = address;
                item.body = smsState.body;
                // Sent messages are recorded as read and of the outbox type; the reply later
                // overwrites the type with the device's value.
                item.read = SMS.ReadState.Read;
                item.type = SMS.Type.OutBox;
                item.thread_id = smsState.thread_id;

                // Resends and new sends use separate pending lists so that OnData can tell which
                // reply layout to expect.
                if (isReSend)
                {
                    mReSendMessageID = new List<int>();
                    SendSMS(item, smsState.isFirstofBatch, smsState.batchAddress, isReSend, smsState.anotherSmsServiceName, ref mReSendMessageID, ref mSendSmsHash);
                }
                else
                {
                    mSendMessageID = new List<int>();
                    SendSMS(item, smsState.isFirstofBatch, smsState.batchAddress, isReSend, smsState.anotherSmsServiceName, ref mSendMessageID, ref mSendSmsHash);
                }
            }
            else
            {
                //处理Callback
                SendSMSCallBack tmpCallback = mSendSmsCallback;
                mSendSmsCallback = null;
                tmpCallback(null, ResourcesSMS.SMS_Null);
            }
        }

        /// <summary>
        /// Carries the SendSMS arguments to the thread-pool worker as a single object.
        /// </summary>
        private class SMSSendObject
        {
            public string id;
            public string address;
            public string body;
            public string thread_id;
            public bool isReSend;
            public bool isFirstofBatch;
            public string[] batchAddress;
            public string anotherSmsServiceName;
        }
        /// <summary>
        /// Builds either a resend command (which uses the existing message id) or a send command
        /// (which carries the batch flag and the extra batch addresses), then registers the message
        /// id in the given list and hash before sending.
        /// </summary>
        private void SendSMS(SMS item, bool isFirstofBatch, string[] batchAddress, bool isReSend, string anotherSmsServiceName, ref List<int> msgIDList, ref Hashtable msgIDMapSMS)
        {
            int messageId = -1;
            byte[] bdr = null;
            if (isReSend)
            {
                // The resend command does not take isFirstofBatch or batchAddress.
                bdr = CmdBuilder.BuildSMSReSendCmd(item._id, item.address, item.body, item.thread_id, anotherSmsServiceName, ref messageId);
            }
            else
            {
                bdr = CmdBuilder.BuildSMSSendCmd(item.address, isFirstofBatch, item.body, item.thread_id, anotherSmsServiceName, batchAddress, ref messageId);
            }
            if (messageId != -1)
            {
                lock (msgIDList)
                {
                    msgIDList.Add(messageId);
                }

                lock (msgIDMapSMS)
                {
                    msgIDMapSMS.Add(messageId, item);
                }

                if (!SendData(bdr))
                {
                    // Remove sent item from hash list in case of send data error
                    lock (msgIDList)
                    {
                        msgIDList.Remove(messageId);
                    }

                    lock (msgIDMapSMS)
                    {
                        msgIDMapSMS.Remove(messageId);
                    }
                }
            }
        }

        #region 跳过桌面客户端改变短信的已读未读状态
        /// <summary>
        /// A non-null list starts an asynchronous update even when it is empty; UpdateRead then
        /// reports success without contacting the device.
        /// </summary>
        public bool UpdateSMSReadStatus(List<string> smsIdList, string read, NormalSMSCallBack callback)
        {
            if (null != smsIdList)
            {
                mUpdateSmsCallback = callback;
                UpdateReadRequest smsobj = new UpdateReadRequest();
                smsobj.address = smsIdList;
                smsobj.read = read;
                // The read flag is passed on as a string and turned into a ReadState only on the
                // worker thread.
                ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateRead), smsobj);
                return true;
            }
            else
            {
                if (null != callback)
                {
                    callback(Resources.Error_Input_Para);
                }
                else
                {
                    globalException.Handle(new Exception(Properties.Resources.Error_Unsupport_Version));
                }
                return false;
            }
        }
        /// <summary>
        /// Runs on the thread pool. An empty id list completes at once with a null error; a
        /// non-empty list becomes a single update request covering every id.
        /// </summary>
        private void UpdateRead(object state)
        {
            UpdateReadRequest smsobj = (UpdateReadRequest)state;
            if (null != smsobj)
            {
                List<string> idList = smsobj.address;
                // Only the string "0" means unread; any other value, including null, is treated as
                // read.
                SMS.ReadState read = smsobj.read=="0" ? SMS.ReadState.UnRead : SMS.ReadState.Read;

                if (null != idList && idList.Count == 0)
                {
                    NormalSMSCallBack emptyCallback = mUpdateSmsCallback;
                    mUpdateSmsCallback = null;
                    if (null != emptyCallback)
                    {
                        emptyCallback(null);
                    }
                }
                else if (null != idList)
                {
                    // Each update call replaces the pending update state, so only the latest
                    // request's reply is matched.
                    mUpdateSmsHash = new Hashtable();
                    mUpdateMessageID = new List<int>();
                    UpdateAddressReadStatus(idList, read, ref mUpdateMessageID, ref mUpdateSmsHash);
                }
                else
                {
                    NormalSMSCallBack tmpCallback = mUpdateSmsCallback;
                    tmpCallback = null;
                    tmpCallback(ResourcesSMS.SMS_Null);
                }

            }
        }

        /// <summary>
        /// Carries the ids and the read flag to the worker; the field named address holds message
        /// ids.
        /// </summary>
        private class UpdateReadRequest
        {
            public List<string> address;
            public string read;
        }
        #endregion
        /// <summary>
        /// 将改变读取状态的所有短信放在队列中，主要和短信会话或是短信界面的方法命名不规范有关
        /// </summary>
        private bool UpdateAddressReadStatus(List<string> idList, SMS.ReadState read, ref List<int> msgIDList, ref Hashtable msgIDMapSMS)
        {
            try
            {
                int messageId = -1;
                byte[] upData = null;
                string queryStr = null;
                if (idList.Count > 0)
                {
                    queryStr = " _id = ?";
                }
                for (int i = 1; i < idList.Count; ++i)
                {
                    queryStr = queryStr + " or _id = ?";
                }
                // Of the eight values, only the fourth is set: the read state as its integer. This
                // matches the column order used by InsertSMS, where the fourth value is the read
                // state; the others are passed as null.
                upData = SQLBuilder.BuildUpdateRawData(CoreUtils.Consts.AndroidDataTables.SMSList.URI, CoreUtils.Consts.AndroidDataTables.SMSList.InsertUpdateContents, new string[] { null, null, null, ((int)read).ToString(), null, null, null, null }, queryStr, idList.ToArray(), CoreUtils.Consts.AndroidDataTables.SMSList.InsertUpdateContentTypes, ref messageId, true);
                if (messageId != -1)
                {
                    lock (msgIDList)
                    {
                        msgIDList.Add(messageId);
                    }
                    // Stub SMS objects carrying only id and read state are stored, so the reply
                    // handler can apply exactly that change to the cache.
                    List<SMS> itemList = new List<SMS>();
                    foreach (string id in idList)
                    {
                        SMS item = new SMS();
                        item.read = read;
                        item._id = id;
                        itemList.Add(item);
                    }
                    lock (msgIDMapSMS)
                    {
                        msgIDMapSMS.Add(messageId, itemList);
                    }
                    if (!SendData(upData))
                    {
                        // Remove sent item from hash list in case of send data error
                        lock (msgIDList)
                        {
                            msgIDList.Remove(messageId);
                        }
                        lock (msgIDMapSMS)
                        {
                            msgIDMapSMS.Remove(messageId);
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


        /// <summary>
        /// 插入一条新消息
        /// </summary>
        public bool InsertSMS(List<SMS> smsList, NormalSMSCallBack callback)
        {
            // A null list throws instead of using the callback; otherwise the method always
            // returns true and reports the result through the callback.
            if (null != smsList)
            {
                mInsertSmsCallback = callback;
                ThreadPool.QueueUserWorkItem(new WaitCallback(InsertSMS), smsList);
            }
            else
            {
                throw new Exception(ResourcesSMS.SMS_Null);
            }
            return true;
        }

        /// <summary>
        /// Sends one insert request per SMS in order, all sharing a newly created pending list and
        /// hash; the loop stops at the first item whose request building throws.
        /// </summary>
        private void InsertSMS(object state)
        {
            List<SMS> smsList = (List<SMS>)state;
            mInsertSmsHash = new Hashtable();
            mInsertMessageID = new List<int>();
            foreach (SMS item in smsList)
            {
                if (!InsertSMS(item, ref mInsertMessageID, ref mInsertSmsHash))
                {
                    break;
                }
            }
        }
        private bool InsertSMS(SMS item, ref List<int> msgIDList, ref Hashtable msgIDMapSMS)
        {
            try
            {
                int messageId = -1;
                // The date is sent as the milliseconds between the message's date and the value
                // returned by GetStandardLocalTime(), as text: a date 1 second after that value
                // becomes "1000", and one before it becomes negative.
                TimeSpan ts1 = item.date - TypeConvert.GetStandardLocalTime();
                double tsAll = ts1.TotalMilliseconds;
                string timeElapsed = tsAll.ToString();
                // The value order is address, person, date, read, status, type, subject and body,
                // matching InsertUpdateContents and its types.
                byte[] upData = SQLBuilder.BuildInsertRawData(CoreUtils.Consts.AndroidDataTables.SMSList.URI, CoreUtils.Consts.AndroidDataTables.SMSList.InsertUpdateContents, new string[] { item.address, item.person, timeElapsed, ((int)item.read).ToString(), item.status, ((int)item.type).ToString(), item.subject, item.body }, CoreUtils.Consts.AndroidDataTables.SMSList.InsertUpdateContentTypes, ref messageId);
                if (messageId != -1)
                {
                    lock (msgIDList)
                    {
                        msgIDList.Add(messageId);
                    }

                    lock (msgIDMapSMS)
                    {
                        msgIDMapSMS.Add(messageId, item);
                    }

                    if (!SendData(upData))
                    {
                        // Remove sent item from hash list in case of send data error
                        lock (msgIDList)
                        {
                            msgIDList.Remove(messageId);
                        }

                        lock (msgIDMapSMS)
                        {
                            msgIDMapSMS.Remove(messageId);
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

        /// <summary>
        /// Handles the response returned from Android side
        /// </summary>
        /// <param name="data">Data returned from Android side</param>
        public void OnData(byte[] data)
        {
            DataTable dataTable= null;
            try
            {
                int msgType = 0, opType = 0;
                // The decoded reply gives a message id (msgType), an operation type and a result
                // table; the id is what links the reply to a pending request.
                CoreUtils.Common.TypeConvert.ByteToData(data, out msgType, out opType, out dataTable);
                // The private OnData takes opType first, so the order of the arguments here
                // matters.
                OnData(opType, msgType, dataTable);
            }
            catch (Exception ex)
            {
                globalException.Handle(ex);
            }
            finally
            {
                // The table is disposed once the handlers return, so any handler must copy values
                // out of it rather than keep a reference.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Stops a batch delete: the flag blocks further ids and the queue is emptied. The reply to
        /// the delete already in flight still arrives, and its handling calls StartDelete, which
        /// then reports completion with the cancel flag set.
        /// </summary>
        public void CancelDeletingSMS()
        {
            this.mIsBatchDeletingSmsCancel = true; ;
            lock (this.mBatchDeletingSmsidList)
            {
                this.mBatchDeletingSmsidList.Clear();
            }
        }

        /// <summary>
        /// Finds which operation a reply belongs to by looking the message id up in each pending
        /// list, in the order send, resend, delete, update, insert; only the first match is
        /// handled. A failed reply still clears the operation's pending id and reports through its
        /// callback.
        /// </summary>
        private void OnData(int opType, int msgType, DataTable dataTable)
        {
            bool isSend_E = false;
            bool isSend_SE=false;
            bool isDelet = false;
            bool isUpdate = false;
            bool isInsert = false;

            if (mSendMessageID != null)
            {
                lock (mSendMessageID)
                {
                    if (mSendMessageID.Contains(msgType))
                    {
                        isSend_E = true;
                    }
                }
            }
            if (mReSendMessageID!=null)
            {
                lock (mReSendMessageID)
                {
                    if (mReSendMessageID.Contains(msgType))
                    {
                        isSend_SE = true;
                    }
                }
            }
            if (mDeleteMessageID != null)
            {
                lock (mDeleteMessageID)
                {
                    if (mDeleteMessageID.Contains(msgType))
                    {
                        isDelet = true;
                    }
                }
            }
            if (mUpdateMessageID != null)
            {
                lock (mUpdateMessageID)
                {
                    if (mUpdateMessageID.Contains(msgType))
                    {
                        isUpdate = true;
                    }
                }
            }
            if (mInsertMessageID != null)
            {
                lock (mInsertMessageID)
                {
                    if (mInsertMessageID.Contains(msgType))
                    {
                        isInsert = true;
                    }
                }
            }

            // A reply without a table is handled as a failure, the same as an error notice.
            if (null == dataTable)
            {
                opType = -1;
            }
            //新的方式：处理设计Android数据库表示的操作（插入，更新，删除，发送，接受），都在这里处理赋值
            #region 处理发送和重发短信返回逻辑并赋值
            bool hasFound = false;
            // A send reply's first row holds the new message id, type, timestamp and thread id in
            // columns 0 to 3; these replace the values on the stored SMS before it is added to the
            // cache.
            if (isSend_E)//代表此messageid的是发送短信
            {
                SMS tSMS = null;
                if (opType != -1)
                {
                    lock (mSendSmsHash)
                    {
                        if (mSendSmsHash != null && mSendSmsHash.ContainsKey(msgType))
                        {
                            if (dataTable.Rows.Count > 0)
                            {
                                hasFound = true;
                                string AID = TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]);
                                string type = TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]);
                                tSMS = (SMS)mSendSmsHash[msgType];
                                // The hash entry is removed here, so a duplicate reply for the
                                // same id finds nothing to apply.
                                mSendSmsHash.Remove(msgType);
                                tSMS._id = AID;
                                tSMS.type = (SMS.Type)Convert.ToInt32(type);
                                tSMS.thread_id = TypeConvert.BinaryObjectToString(dataTable.Rows[0][3]);

                                string timeLong = TypeConvert.BinaryObjectToString(dataTable.Rows[0][2]);
                                // A null timestamp falls back to the local clock and is logged, so
                                // the cached message still has a date.
                                if (null != timeLong)
                                {
                                    tSMS.date = CoreUtils.Common.TypeConvert.GetStandardLocalTime(long.Parse(timeLong));
                                }
                                else
                                {
                                    tSMS.date = DateTime.Now;
                                    LogEx.TRACE("[SMS]", " Sent SMS date is null, May not the valid Apk Version");
                                }


                            }
                        }
                    }
                    if (hasFound)
                    {
                        DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().InsertSendSMStoCache(tSMS);
                    }
                }

                // The send callback is cleared before dispatch, so it is invoked at most once even
                // if more replies arrive.
                SendSMSCallBack tmpReSendCallback = mSendSmsCallback;
                mSendSmsCallback = null;

                SMSCallBackLogic(opType, tSMS, tmpReSendCallback, msgType, ref mSendMessageID);
            }
            else if (isSend_SE)//代表此messageid的是重发短信
            {
                SMS tSMS = null;

                if (opType != -1)
                {
                    lock (mSendSmsHash)
                    {
                        if (mSendSmsHash != null && mSendSmsHash.ContainsKey(msgType))
                        {
                            if (dataTable.Rows.Count > 0)
                            {
                                hasFound = true;
                                string type = TypeConvert.BinaryObjectToString(dataTable.Rows[0][0]);
                                tSMS = (SMS)mSendSmsHash[msgType];
                                mSendSmsHash.Remove(msgType);
                                tSMS.type = (SMS.Type)Convert.ToInt32(type);
                                tSMS.thread_id = TypeConvert.BinaryObjectToString(dataTable.Rows[0][2]);

                                string timeLong = TypeConvert.BinaryObjectToString(dataTable.Rows[0][1]);
                                if (null != timeLong)
                                {
                                    tSMS.date = CoreUtils.Common.TypeConvert.GetStandardLocalTime(long.Parse(timeLong));
                                }
                                else
                                {
                                    tSMS.date = DateTime.Now;
                                    LogEx.TRACE("[SMS]", " Sent SMS date is null, May not the valid Apk Version");
                                }

                                
                            }

                        }
                    }

                    if (hasFound)
                    {
                        DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().UpdateSMStoCache(tSMS);
                    }
                }

                SendSMSCallBack tmpReSendCallback = mSendSmsCallback;
                mSendSmsCallback = null;

                SMSCallBackLogic(opType, tSMS, tmpReSendCallback, msgType, ref mReSendMessageID);

            }

            #endregion

            #region 处理删除短信返回逻辑并赋值
            else if (isDelet)
            {

                // On success the cached item is removed using the id string recorded when the
                // request was sent.
                if (opType != -1)
                {
                    string id= null;
                    lock (mDeleteSmsHash)
                    {
                        if (mDeleteSmsHash != null && mDeleteSmsHash.ContainsKey(msgType))
                        {
                            hasFound = true;
                            id= (string)mDeleteSmsHash[msgType];
                        }
                    }
                    if (hasFound)
                    {
                        DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().DeleteSMStoCache(id);
                    }
                }

                // The index rises on failure too, so progress counts handled replies, not
                // successful deletions.
                mBatchDeletingSmsIndex += 1;

                SMSProgressCallback progressCallback = this.mDeleteProgress;
                if (null != progressCallback)
                {
                    progressCallback(new TasksData()
                    {
                        id = TaskTypeID.TaskSMSDelBatch.ToString(),
                        type = TaskTypeID.TasksType.BatchTransfer,
                        title = ResourcesSMS.SMS_Deleting_Text,
                        speed = this.mBatchDeletingSmsIndex.ToString() + "/" + this.mBatchDeletingSmsCount.ToString(),
                        percentage = Math.Round((float)this.mBatchDeletingSmsIndex / (float)this.mBatchDeletingSmsCount * 100f, 1).ToString(),
                        isShowCancelIcon = true,
                        isShowRetryIcon = false,
                        status = TaskTypeID.TasksStatus.Doing
                    });
                }


                //处理Callback
                SMSCallBackLogic(opType, null, mDeleteSmsCallback, msgType, ref mDeleteMessageID,true);
            }
            #endregion

            #region 处理更改短信返回逻辑并赋值
            else if (isUpdate)
            {

                if (opType != -1)
                {
                    List<SMS> updateList=null;
                    lock (mUpdateSmsHash)
                    {
                        if (mUpdateSmsHash != null && mUpdateSmsHash.ContainsKey(msgType))
                        {
                            hasFound = true;
                            updateList = (List<SMS>)mUpdateSmsHash[msgType];
                        }
                    }
                    if (hasFound && updateList != null)
                    {
                        // Every stub in the stored list is applied to the cache, so all ids of the
                        // request get the new read state.
                        foreach (SMS item in updateList)
                        {
                            DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().UpdateSMStoCache(item);
                        }
                    }
                }
                NormalSMSCallBack tmpCallback = mUpdateSmsCallback;
                mUpdateSmsCallback = null;
                SMSCallBackLogic(opType, tmpCallback, null, msgType, ref mUpdateMessageID, false);
                
            }
            #endregion

            #region 处理插入短信返回逻辑并赋值
            else if (isInsert)
            {

                if (opType != -1)
                {
                    SMS tSMS = null;
                    lock (mInsertSmsHash)
                    {
                        if (mInsertSmsHash != null && mInsertSmsHash.ContainsKey(msgType))
                        {
                            hasFound = true;
                            tSMS = (SMS)mInsertSmsHash[msgType];
                        }
                    }
                    if (hasFound)
                    {
                        // Inserted messages are added to the cache as the objects built by the
                        // caller; values returned by the device are not read here.
                        DALMEVIA.PCSuit.CacheSMSSyn.GetInstance().InsertSendSMStoCache(tSMS);
                    }
                }
                NormalSMSCallBack tmpCallback = mInsertSmsCallback;
                mInsertSmsCallback = null;
                SMSCallBackLogic(opType, tmpCallback, null, msgType, ref mInsertMessageID, false);
                }
                #endregion
            }




        /// <summary>
        /// Used for send and resend replies. On success it drops the id from the pending list and,
        /// once the list is empty, gives the callback the SMS filled in from the reply; on failure
        /// it gives null and the failure text at once. Missing callbacks raise an exception that is
        /// caught and logged.
        /// </summary>
        private void SMSCallBackLogic(int opType, SMS tSMS, DALMEVIA.PCSuit.SendSMSCallBack tmpReSendCallback, int msgType, ref List<int> mMSGList)
        {

            try
            {
                if (opType != -1)
                {
                    bool action = false;
                    lock (mMSGList)
                    {
                        // Removing the id first and testing for emptiness under one lock ensures
                        // that only one reply thread sees the list become empty.
                        mMSGList.Remove(msgType);
                        if (mMSGList.Count == 0)
                        {
                            action = true;
                        }

                    }
                    if (action)
                    {
                        if (null != tmpReSendCallback)
                        {
                            tmpReSendCallback(tSMS, null);
                        }
                        else
                        {

                            throw new Exception(Resources.Error_Android);
                        }
                    }
                }
                else
                {
                    LogEx.ERROR("[SMS]", "Exception found in Android! \n");

                    if (null != tmpReSendCallback)
                    {
                        tmpReSendCallback(null, Resources.Unsuccess_Operation);
                    }
                    else
                    {
                        throw new Exception(Resources.Error_Android);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[SMS]", ex.Message + "; " + "Stack: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Used for delete, update and insert replies. A reply whose opType equals the Exception
        /// header type reports failure; a normal callback then returns, whereas a delete callback
        /// continues to the removal step below. When the pending list becomes empty, a batch delete
        /// starts the next id through StartDelete, and other operations get a null error.
        /// </summary>
        private void SMSCallBackLogic(int opType, NormalSMSCallBack normalCallback, DALMEVIA.PCSuit.BatcheDeleteSMSCallBack deleteCallback, int msgType, ref List<int> mMSGList, bool isBatchDelete)
        {

            try
            {
                if (opType == (int)DataTableHeaderType.Type.Exception)
                {
                    LogEx.ERROR("[SMS]", "Exception found in Android! \n");

                    if (null != normalCallback)
                    {
                        normalCallback(Resources.Unsuccess_Operation);
                        return;
                    }
                    if (null != deleteCallback)
                    {
                        if (isBatchDelete)
                        {
                            // For a batch delete, an error cancels the rest of the queue so the
                            // callback reports the cancelled state.
                            CancelDeletingSMS();
                        }
                        deleteCallback(this.mIsBatchDeletingSmsCancel, Resources.Unsuccess_Operation);

                    }
                    else
                    {
                        throw new Exception(Resources.Error_Android);
                    }
                }
                bool action = false;
                lock (mMSGList)
                {
                    mMSGList.Remove(msgType);
                    if (mMSGList.Count == 0)
                    {
                        action = true;
                    }
                }
                if (action)
                {
                    if (isBatchDelete)
                    {
                        // Starting the next delete from inside reply handling is what drives the
                        // batch; StartDelete reports completion itself when the queue is empty.
                        StartDelete(null);
                    }
                    else
                    {
                        if (null != normalCallback)
                        {
                            normalCallback(null);
                        }
                        else if (null != deleteCallback)
                        {
                            deleteCallback(this.mIsBatchDeletingSmsCancel, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from callbacks or from a missing callback are logged here and not
                // passed back to the reply path.
                LogEx.ERROR("[SMS]", ex.Message + "; " + "Stack: " + ex.StackTrace);
            }
        }
    }
}
