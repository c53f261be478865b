/*
 * Sends one SmsSendItem as a task run by SmsSendTaskManager. Run checks that a phone is connected,
 * substitutes name and nickname placeholders, logs an SmsSendLog record and asks
 * SMSNonQueryAdapter to send. The adapter's callback then marks the task finished or failed and
 * attaches the sent SMS and the manager's current progress. A static thread id is shared by all
 * tasks; batch sends pass the one left by the last successful non-batch send.
 */
using System;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using SmsManagement;
using SmsItems;
using SmsEvents;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.UserLog;
using Newtonsoft.Json;
using LogEx = CoreUtils.Common.LogEx;

namespace SmsTasks
{
    class SmsSendTask : Task
    {
        private SmsSendItem mTaskItem = null;
        private DALMEVIA.PCSuit.SMSNonQueryAdapter mSmsAdapter = null;
        /// <summary>
        /// Shared by every task. It is cleared before each non-batch send and after any failed
        /// send, and set from the sent SMS after a successful non-batch send.
        /// </summary>
        private static string m_current_thread_id = null;
        public SmsSendTask(SmsSendItem item)
            : base()
        {
            this.mTaskItem = item;
            this.mSmsAdapter = DALMEVIA.PCSuit.SMSNonQueryAdapter.GetInstance();
        }

        public override void Dispose()
        {

        }

        public override void Run()
        {
           
            DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus status = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();

            // A phone linked over Wi-Fi only, or over USB (with or without Wi-Fi), sends; a
            // disconnected status falls through to the error branch, which still reports the
            // current progress.
            if (mTaskItem != null
                && (status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.WifiConnected
                 || status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.Connected))
            {
                // A non-batch send always reaches the adapter with a null thread id.
                if (!mTaskItem.isBatchSend)
                {
                    m_current_thread_id = null;
                }

                //统计短信短语，客户端替换内容
                HandleSmsContent(mTaskItem.address, ref mTaskItem.message);
               
                // mTaskItem.message now holds the substituted text, which GetTaskItem returns from
                // then on. The send result arrives through CallBack, not as a return value.
                this.mSmsAdapter.SendSMS(mTaskItem.address, mTaskItem.message, m_current_thread_id, mTaskItem.isReSend, mTaskItem.reSendSmsId, mTaskItem.isFirstofBatch, mTaskItem.batchAddress, mTaskItem.anotherSmsServiceName, new SendSMSCallBack(CallBack));
            }
            else
            {
                // Reached when the item is null or the status is neither Connected nor
                // WifiConnected. The error args carry no SMS but do carry the current progress.
                LogEx.ERROR("[SMS]", DALMEVIA.PCSuit.Properties.ResourcesSMS.SMS_Send_Error);

                SmsSendProgressArgs args = new SmsSendProgressArgs();
                args.sentSMS = null;
                SmsSendTaskManager.GetInstance().GetSendProgress(ref args.sentSmsCount, ref args.allSmsCount, ref args.sendProgress);
                this.mErrorArgs = args;

                base.Error();

            }
        }

        public SmsSendItem GetTaskItem()
        {
            return mTaskItem;
        }

        //处理短信短语
        private void HandleSmsContent(string address, ref string message)
        {
            // Placeholders match only in all-upper or all-lower case, so $Name stays as typed. The
            // name lookup stores its result, possibly null, in mTaskItem.name, and a null lookup
            // leaves the placeholder in the text. For example, "Hi $name" becomes "Hi " followed
            // by the contact's name.
            DALMEVIA.PCSuit.UserLog.Action.SmsSendLog SmsSLog = new DALMEVIA.PCSuit.UserLog.Action.SmsSendLog();
            if (message != null)
            {
                string name = null;
                string nickname = null;
                if (message.Contains("$NAME") || message.Contains("$name"))
                {
                    SmsSLog.withName = true;
                    name = DALMEVIA.PCSuit.ContactsInfoProvider.GetInstance().GetPersonNameByPhone(address);
                    mTaskItem.name = name;
                }
                if (message.Contains("$NICKNAME") || message.Contains("$nickname"))
                {
                    SmsSLog.withNickName = true;
                    nickname = DALMEVIA.PCSuit.ContactsInfoProvider.GetInstance().GetPersonNickNameByPhone(address);
                }

                if (name != null)
                {
                    if (message.Contains("$NAME"))
                    {
                        message = message.Replace("$NAME", name);
                    }
                    if (message.Contains("$name"))
                    {
                        message = message.Replace("$name", name);
                    }
                }
                if (nickname != null)
                {
                    if (message.Contains("$NICKNAME"))
                    {
                        message = message.Replace("$NICKNAME", nickname);
                    }
                    if (message.Contains("$nickname"))
                    {
                        message = message.Replace("$nickname", nickname);
                    }
                }
            }
            try
            {
                // isDualCard is set when the phone reports a second SMS service, and
                // isUseDefaultCard is cleared when the item names one. The record is added with
                // false as the second argument. Errors here are traced and do not stop the send.
                DALMEVIA.PCSuit.DeviceSystemInfo deviceSystemInfo = DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();

                if (deviceSystemInfo != null && (deviceSystemInfo.anotherSmsServiceName != null))
                {
                    SmsSLog.isDualCard = true;
                }

                if (mTaskItem != null && mTaskItem.anotherSmsServiceName != null)
                {
                    SmsSLog.isUseDefaultCard = false;
                }

                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(SmsSLog.GetClassName(), JsonConvert.SerializeObject(SmsSLog)), false);
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[SMS]", ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// A null error message means success, and e_sentSms is then read for its thread id on
        /// non-batch sends. On failure the shared thread id is cleared, so a following batch send
        /// gets null, and the error args still carry e_sentSms as given.
        /// </summary>
        private void CallBack(SMS e_sentSms, string e_errMsg)
        {
            if (e_errMsg == null)
            {
                if (!mTaskItem.isBatchSend)
                {
                    m_current_thread_id = e_sentSms.thread_id;
                }

                SmsSendProgressArgs args = new SmsSendProgressArgs();
                args.sentSMS = e_sentSms;
                // Progress is read after this task was started, so the sent count already includes
                // it.
                SmsSendTaskManager.GetInstance().GetSendProgress(ref args.sentSmsCount, ref args.allSmsCount, ref args.sendProgress);
                this.mFinishArgs = args;

                base.Finished();
            }
            else
            {
                m_current_thread_id = null;
                LogEx.ERROR("[SMS]", e_errMsg);
                SmsSendProgressArgs args = new SmsSendProgressArgs();
                args.sentSMS = e_sentSms;
                SmsSendTaskManager.GetInstance().GetSendProgress(ref args.sentSmsCount, ref args.allSmsCount, ref args.sendProgress);
                this.mErrorArgs = args;

                base.Error();

            }
        }
    }
}
