/*
 * Reads the phone's SMS table through a raw query and keeps the result in CacheSMSSyn. Query sends
 * at most one request at a time, tracked by mQueryMessageID, and queues every caller's callback
 * under a lock. OnDataReceived accepts only the reply whose id matches, builds SMS rows with
 * ReadSMS, and either replaces the cache or puts new rows in front of it. Finish then answers all
 * queued callers and clears the running id. After a full query, MmsQueryAdapter is asked for the
 * MMS list, and OnMmsListCached marks the cache ready again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Adapter.SMS;
using SmsTables = CoreUtils.Consts.AndroidDataTables;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Reads the phone's text messages for the SMS and contact pages (the query side of
    /// SMSNonQueryAdapter) into CacheSMSSyn, newest first. One query runs at a time; callers
    /// arriving meanwhile are answered by it.
    /// </summary>
    public class SMSQueryAdapter : AdapterParent
    {
        /// <summary>
        /// A reply with this header type is an error; its detail text is in column 1 of the first
        /// row.
        /// </summary>
        private const int HeaderTypeException = -1;

        private static SMSQueryAdapter mInstance;
        private readonly List<GetSMSCallback> mCallbacks = new List<GetSMSCallback>();
        /// <summary>
        /// -1 means no query is running; any other value is the message id of the running query.
        /// </summary>
        private int mQueryMessageID = -1;
        /// <summary>
        /// True only while the running query asks for messages newer than the cached ones.
        /// </summary>
        private bool mIsNewCameQuery;

        private SMSQueryAdapter()
        {
        }

        public static SMSQueryAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SMSQueryAdapter();
            }
            return mInstance;
        }

        /// <summary>
        /// The cached list once it is complete; otherwise the phone is asked for all messages.
        /// </summary>
        public void GetSMSList(GetSMSCallback callback)
        {
            CacheSMSSyn cache = CacheSMSSyn.GetInstance();
            // A cached list is returned only when it is complete and not null; the callback then
            // runs at once with a null error.
            if (cache.GetSMSQueryState() == QuerySmsState.AllReady && cache.GetSMSList() != null)
            {
                callback(null, cache.GetSMSList(), QuerySmsState.AllReady);
                return;
            }
            Query(callback, false);
        }

        public void RefreshSMSList(GetSMSCallback callback)
        {
            // This always reads every message, even when a cached list exists.
            Query(callback, false);
        }

        /// <summary>
        /// Reads only the messages newer than the newest cached one and puts them in front of the
        /// list; the callback gets the whole list.
        /// </summary>
        public void GetSMSListbyNewCame(GetSMSCallback callback)
        {
            // With no cached list this becomes a full query.
            Query(callback, CacheSMSSyn.GetInstance().GetSMSList() != null);
        }

        /// <summary>
        /// thread_id is appended last, so ReadSMS reads it at index 9. ProjectionTypes appends
        /// "string" at the same place and must stay parallel.
        /// </summary>
        private static string[] Projection
        {
            get { return new List<string>(SmsTables.SMSList.QueryProjection) { "thread_id" }.ToArray(); }
        }

        private static string[] ProjectionTypes
        {
            get { return new List<string>(SmsTables.SMSList.QueryProjectionTypes) { "string" }.ToArray(); }
        }

        private void Query(GetSMSCallback callback, bool onlyNewCame)
        {
            lock (mCallbacks)
            {
                if (callback != null)
                {
                    mCallbacks.Add(callback);
                }
                // A caller arriving during a running query is answered by that query, whatever
                // kind it is.
                if (mQueryMessageID != -1)
                {
                    return;
                }
                string selection = null;
                string[] args = null;
                if (onlyNewCame)
                {
                    DateTime newest = DateTime.MinValue;
                    // MMS entries are skipped because this query reads only the SMS table.
                    foreach (SMS sms in CacheSMSSyn.GetInstance().GetSMSList())
                    {
                        if (sms != null && !sms.isMMS && sms.date > newest)
                        {
                            newest = sms.date;
                        }
                    }
                    // If no SMS date was found, selection stays null and a full query runs.
                    if (newest != DateTime.MinValue)
                    {
                        selection = "date > ?";
                        // The newest date is turned back into milliseconds, measured from the time
                        // GetStandardLocalTime returns with no argument.
                        args = new string[] { ((long)(newest - CoreUtils.Common.TypeConvert.GetStandardLocalTime()).TotalMilliseconds).ToString() };
                    }
                }
                mIsNewCameQuery = selection != null;
                CacheSMSSyn.GetInstance().SetSMSQueryState(QuerySmsState.StillQuerying);
                int messageID = -1;
                byte[] cmd = SQLBuilder.BuildQueryRawData(SmsTables.SMSList.URI, Projection, selection, args, "date DESC", ProjectionTypes, ref messageID);
                mQueryMessageID = messageID;
                // lock is reentrant, so Finish can take it again here, and its callbacks run while
                // this lock is held.
                if (messageID == -1 || !SendData(cmd))
                {
                    LogEx.WARN("[SMS]", "Send Command to query sms Failed...");
                    Finish(Properties.ResourcesSMS.SMS_Update_Failed, null, QuerySmsState.NotSet);
                }
            }
        }

        /// <summary>
        /// Hands the result to every waiting caller and clears the running query.
        /// </summary>
        private void Finish(string error, List<SMS> list, QuerySmsState state)
        {
            GetSMSCallback[] callbacks;
            lock (mCallbacks)
            {
                // Callbacks are copied and cleared under the lock but run outside it. This lets a
                // callback start a new query without being answered by the one that just ended.
                callbacks = mCallbacks.ToArray();
                mCallbacks.Clear();
                mQueryMessageID = -1;
            }
            CacheSMSSyn.GetInstance().SetSMSQueryState(state);
            foreach (GetSMSCallback callback in callbacks)
            {
                callback(error, list, state);
            }
        }

        private static SMS ReadSMS(DataRow row)
        {
            SMS sms = new SMS();
            sms._id = TypeConvert.BinaryObjectToString(row[0]);
            sms.address = TypeConvert.BinaryObjectToString(row[1]);
            sms.person = TypeConvert.BinaryObjectToString(row[2]);
            long date;
            // Unparseable date, read or type values leave the SMS defaults. For example, a read
            // value of "x" keeps the default read state.
            if (long.TryParse(TypeConvert.BinaryObjectToString(row[3]), out date))
            {
                sms.date = CoreUtils.Common.TypeConvert.GetStandardLocalTime(date);
            }
            int value;
            if (int.TryParse(TypeConvert.BinaryObjectToString(row[4]), out value))
            {
                sms.read = (SMS.ReadState)value;
            }
            sms.status = TypeConvert.BinaryObjectToString(row[5]);
            if (int.TryParse(TypeConvert.BinaryObjectToString(row[6]), out value))
            {
                sms.type = (SMS.Type)value;
            }
            sms.subject = TypeConvert.BinaryObjectToString(row[7]);
            sms.body = TypeConvert.BinaryObjectToString(row[8]);
            sms.thread_id = TypeConvert.BinaryObjectToString(row[9]);
            return sms;
        }

        public override void OnDataReceived(byte[] data)
        {
            int id, type;
            DataTable dt;
            // Replies that fail to parse or carry another id, such as stale ones, are dropped.
            if (!TypeConvert.ByteToData(data, out id, out type, out dt) || id != mQueryMessageID)
            {
                return;
            }
            using (dt)
            {
                if (type == HeaderTypeException)
                {
                    LogEx.ERROR("[SMS]", "Query sms failed: " + (dt != null && dt.Rows.Count > 0 ? TypeConvert.BinaryObjectToString(dt.Rows[0][1]) : ""));
                    Finish(Properties.ResourcesSMS.SMS_Update_Failed, null, QuerySmsState.NotSet);
                    return;
                }
                List<SMS> list = new List<SMS>();
                // A row that throws is logged and skipped, while the other rows are kept.
                for (int i = 0; dt != null && i < dt.Rows.Count; i++)
                {
                    try
                    {
                        list.Add(ReadSMS(dt.Rows[i]));
                    }
                    catch (Exception e)
                    {
                        LogEx.ERROR("[SMS]", "sms parse failed " + e.Message);
                    }
                }
                CacheSMSSyn cache = CacheSMSSyn.GetInstance();
                List<SMS> cached = cache.GetSMSList();
                // New rows go in front of the cached entries, MMS included, and no MMS request is
                // sent on this path.
                if (mIsNewCameQuery && cached != null)
                {
                    list.AddRange(cached);
                    cache.SetSMSList(list);
                    Finish(null, list, QuerySmsState.AllReady);
                    return;
                }
                // SMS callers are answered before the MMS list arrives.
                cache.SetSMSList(list);
                Finish(null, list, QuerySmsState.AllReady);
                // The multimedia messages follow; once cached, the list is handed out again.
                MmsQueryAdapter.GetInstance().GetMmsList(OnMmsListCached, null);
            }
        }

        /// <summary>
        /// The MMS adapter fills the cache before calling this; the callback list it passes back is
        /// not used.
        /// </summary>
        private void OnMmsListCached(List<GetSMSCallback> callbacks)
        {
            CacheSMSSyn.GetInstance().SetSMSQueryState(QuerySmsState.AllReady);
        }

        public override void OnDataReceivedError(int messageId)
        {
            // Errors for other message ids are ignored.
            if (messageId == mQueryMessageID)
            {
                Finish(Properties.ResourcesSMS.SMS_Update_Failed, null, QuerySmsState.NotSet);
            }
        }

        public override void OnDataSendError(int messageId)
        {
            OnDataReceivedError(messageId);
        }

        public override void Refresh()
        {
            // With a null callback only the cache is updated.
            RefreshSMSList(null);
        }
    }
}
