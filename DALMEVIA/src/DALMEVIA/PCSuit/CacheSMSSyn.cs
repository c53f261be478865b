/*
 * Keeps one process-wide list of text and multimedia messages, with newly sent ones placed at the
 * front, and notifies CacheWatcher listeners through CallbackEvent after changes. The insert,
 * delete and update methods find entries by _id, and some of them copy the new count into the
 * device system info. A null list means nothing has been loaded. Deleting, updating and
 * bulk-appending then do nothing, while inserting a sent message or the multimedia messages
 * creates an empty list first.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Cache;

namespace DALMEVIA.PCSuit
{
    ///smscache
    public class CacheSMSSyn : CacheWatcher
    {
        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process.
        /// </summary>
        private static CacheSMSSyn mInstance;
        private List<SMS> mSmsList;

        /// <summary>
        /// Holds whatever state was last set; nothing else in this class reads or changes it.
        /// </summary>
        private QuerySmsState mSmsState = QuerySmsState.NotSet;
        public QuerySmsState GetSMSQueryState()
        {
            return mSmsState;
        }
        public void SetSMSQueryState(QuerySmsState state)
        {
            mSmsState = state;
        }
        private CacheSMSSyn() { }

        public static CacheSMSSyn GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CacheSMSSyn();
            }
            return mInstance;
        }

        /// <summary>
        /// Copies the list size, or 0 for a null list, into smsCount when device system info is
        /// available.
        /// </summary>
        private void UpdateCacheDevicesSMSCount()
        {
            int count = 0;
            if (mSmsList != null) { count = mSmsList.Count; }

            if (CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo() != null)
            {
                CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().smsCount = count;
            }
        }
        public bool InsertSendSMStoCache(SMS sendSMS)
        {
            try {
                if (mSmsList == null)
                {
                    mSmsList = new List<SMS>();
                }
                if (sendSMS != null)
                {
                    mSmsList.Insert(0, sendSMS);
                    UpdateCacheDevicesSMSCount();

                    if (CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo() != null)
                    {
                        string strTempDate = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().newestSMSDate;
                        double dTempDate = 0;
                        // An empty or unreadable stored date parses as 0, so the new stamp always
                        // replaces it.
                        double.TryParse(strTempDate,out dTempDate);
                        // The stamp is the number of milliseconds from the time GetStandardUTCTime
                        // returns up to now. It replaces the stored newest date only when it is
                        // larger.
                        double dtimespan  = (DateTime.Now - TypeConvert.GetStandardUTCTime()).TotalMilliseconds;
                        if (dtimespan > dTempDate)
                        {
                            CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo().newestSMSDate = ((DateTime.Now - TypeConvert.GetStandardUTCTime()).TotalMilliseconds).ToString();
                        }
                    }

                    CallbackEvent(null);
                    return true;
                }
            }catch(Exception ex)
            {
                LogEx.ERROR("[SMS]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// New messages go at the end, after those already held, and the device count is not
        /// refreshed here.
        /// </summary>
        public void InsertSMStoCache(List<SMS> items)
        {
            try {
                if (mSmsList != null && items != null)
                {
                    mSmsList.AddRange(items);
                    CallbackEvent(null);
                }
            }catch(Exception ex)
            {
                LogEx.ERROR("[SMS]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
            }
        }

        public bool DeleteSMStoCache(string id)
        {
            try
            {
                if (mSmsList != null)
                {
                    // A null id drops the whole list, not one message, and the count in the device
                    // info is left unchanged.
                    if (id == null)
                    {
                        mSmsList = null;
                        CallbackEvent(null);
                        return true;
                    }

                    for (int i = 0; i < mSmsList.Count; i++)
                    {
                        // The given id is trimmed but stored ids are not, and only the first match
                        // is removed. The method still returns true when no message matched.
                        if (mSmsList[i] != null && mSmsList[i]._id == id.Trim())
                        {
                            mSmsList.RemoveAt(i);
                            break;
                        }
                    }

                    UpdateCacheDevicesSMSCount();
                    CallbackEvent(null);
                    return true;
                }
            } catch (Exception ex)
            {
                LogEx.ERROR("[SMS]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
            }
            return false;
        }

        public bool UpdateSMStoCache(SMS updateSMS)
        {
            try {
                if (mSmsList != null && updateSMS != null)
                {
                    for (int i = 0; i < mSmsList.Count; i++)
                    {
                        // Only fields that the update sets are copied. Null strings,
                        // DateTime.MinValue and the NotSet states leave the cached value alone, so
                        // a partial update can change just the read state.
                        if (mSmsList[i] != null && mSmsList[i]._id == updateSMS._id)
                        {
                            if (updateSMS.address != null) { mSmsList[i].address = updateSMS.address; }
                            if (updateSMS.body != null) { mSmsList[i].body = updateSMS.body; }
                            if (updateSMS.date != DateTime.MinValue) { mSmsList[i].date = updateSMS.date; }
                            if (updateSMS.person != null) { mSmsList[i].person = updateSMS.person; }
                            if (updateSMS.read != SMS.ReadState.NotSet) { mSmsList[i].read = updateSMS.read; }
                            if (updateSMS.status != null) { mSmsList[i].status = updateSMS.status; }
                            if (updateSMS.subject != null) { mSmsList[i].subject = updateSMS.subject; }
                            if (updateSMS.type != SMS.Type.NotSet) { mSmsList[i].type = updateSMS.type; }

                            break;
                        }
                    }
                    // Listeners are notified and true is returned even when no cached message had
                    // this id.
                    CallbackEvent(null);
                    return true;
                }
            } catch (Exception ex) {
                LogEx.ERROR("[SMS]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Stores the caller's list as is, without copying it, so later edits to either one show up
        /// in the other.
        /// </summary>
        /// <summary>
        /// Puts the phone's multimedia messages into the list in place of the ones held before,
        /// keeping the list newest first.
        /// </summary>
        public void InsertMMStoCache(List<SMS> mmsList)
        {
            try
            {
                if (mSmsList == null)
                {
                    mSmsList = new List<SMS>();
                }
                // All earlier multimedia entries are removed before the new ones are added, so
                // calling this twice does not duplicate them.
                mSmsList.RemoveAll(s => s != null && s.isMMS);
                if (mmsList != null)
                {
                    mSmsList.AddRange(mmsList);
                }
                // Sorts by date, newest first, so the most recent message ends up at index 0.
                mSmsList.Sort((a, b) => b.date.CompareTo(a.date));
                UpdateCacheDevicesSMSCount();
                CallbackEvent(null);
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[SMS]", "Message: " + ex.Message + "; Stack: " + ex.StackTrace);
            }
        }

        public void SetSMSList(List<SMS> smsList)
        {
            // A null list is accepted and makes the cache read as empty.
            mSmsList = smsList;
            CallbackEvent(null);
        }

        public List<SMS> GetSMSList()
        {
            // Returns the live list, so changes made through it skip the count update and the
            // listener notification.
            return mSmsList;
        }

        public SMS GetSMSItem(string id)
        {
            if (mSmsList != null)
            {
                for (int i = 0; i < mSmsList.Count; i++)
                {
                    // Unlike DeleteSMStoCache, the id is compared without trimming.
                    if(mSmsList[i] != null && mSmsList[i]._id == id){
                        return mSmsList[i];
                    }
                }
            }

            return null;
        }

        public int GetCacheSMSCount()
        {
            if (mSmsList != null)
            {
                return mSmsList.Count;
            }
            return 0;
        }
    }
}
