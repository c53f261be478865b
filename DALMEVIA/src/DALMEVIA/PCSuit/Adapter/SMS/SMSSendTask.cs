/*
 * Sends one SMS as a task. Run reads the cached device connection state and, when the device is
 * connected, passes the address, message and resend fields to the shared SMSNonQueryAdapter, whose
 * callback ends the task. Every path fills an SmsSentArgs with the batch counters from
 * SMSSendTaskManager, stores it as the finish or error args and then calls Finished or Error.
 */
using System;
using CoreUtils.Common;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit.Adapter.SMS
{
    /// <summary>
    /// One message to send; date defaults to DateTime.MinValue, and reSendSmsId goes with isReSend
    /// when an existing message is sent again.
    /// </summary>
    internal class SMSSendTaskStruct
    {
        public string address;
        public string message;
        public DateTime date = DateTime.MinValue;
        public bool isReSend = false;
        public string reSendSmsId;
    }

    /// <summary>
    /// Result of one send; sentSMS is null when the send never started because the device was not
    /// connected.
    /// </summary>
    internal class SmsSentArgs : EventArgs
    {
        public DALMEVIA.PCSuit.SMS sentSMS;

        public int sendProgress;

        public int sentSmsCount;

        public int allSmsCount;
    }

    internal class SMSSendTask : Task
    {
        private SMSSendTaskStruct mTaskItem;
        private SMSNonQueryAdapter mSmsAdapter;

        public SMSSendTask(SMSSendTaskStruct item)
        {
            mTaskItem = item;
            mSmsAdapter = SMSNonQueryAdapter.GetInstance();
        }

        public override void Dispose()
        {

        }
        public override void Run()
        {
            DeviceConnectionStatus stutas = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            // Three connected states are accepted; any other state, or a null task item, takes the
            // error path without contacting the device.
            if (mTaskItem != null && (stutas == DeviceConnectionStatus.Connected || stutas == DeviceConnectionStatus.ConnectedAfterRestart || stutas == DeviceConnectionStatus.ConnectedFormSuspend))
            {
                // Only the address, message and resend fields come from the task item; the other
                // arguments are passed as null or false, and SentCallback completes the task.
                mSmsAdapter.SendSMS(mTaskItem.address, mTaskItem.message, null, mTaskItem.isReSend, mTaskItem.reSendSmsId, false, null, null, SentCallback);
            }
            else
            {
                LogEx.ERROR("[SMS]", global::DALMEVIA.PCSuit.Properties.ResourcesSMS.SMS_Send_Error);
                SmsSentArgs errorArgs = new SmsSentArgs();
                errorArgs.sentSMS = null;
                // The ref arguments are filled in the order sent count, total count, progress.
                SMSSendTaskManager.GetInstance().GetSmsSentState(ref errorArgs.sentSmsCount, ref errorArgs.allSmsCount, ref errorArgs.sendProgress);
                mErrorArgs = errorArgs;
                Error();
            }
        }

        private void SentCallback(DALMEVIA.PCSuit.SMS sentSMS, string errorMessage)
        {
            // A null error message means the send worked; any other string is logged and ends the
            // task with Error.
            if (errorMessage == null)
            {
                SmsSentArgs args = new SmsSentArgs();
                args.sentSMS = sentSMS;
                SMSSendTaskManager.GetInstance().GetSmsSentState(ref args.sentSmsCount, ref args.allSmsCount, ref args.sendProgress);
                mFinishArgs = args;
                Finished();
            }
            else
            {
                LogEx.ERROR("[SMS]", errorMessage);
                SmsSentArgs errorArgs = new SmsSentArgs();
                // The SMS returned by the adapter is still attached on failure.
                errorArgs.sentSMS = sentSMS;
                SMSSendTaskManager.GetInstance().GetSmsSentState(ref errorArgs.sentSmsCount, ref errorArgs.allSmsCount, ref errorArgs.sendProgress);
                mErrorArgs = errorArgs;
                Error();
            }
        }

    }
}
