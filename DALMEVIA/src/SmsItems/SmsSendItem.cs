/*
 * Holds one outgoing message and its send options. SmsSendTask reads it and rewrites its message
 * and name, and SmsSendTaskManager saves unsent items as JSON.
 */
using DALMEVIA.PCSuit;
using CoreUtils.Common;

namespace SmsItems
{
    class SmsSendItem
    {
        public string address;
        public string message;
        public bool isBatchSend;
        public bool isReSend;
        public string reSendSmsId;
        public bool isFirstofBatch;
        public string[] batchAddress;
        public string anotherSmsServiceName;
        public string name;
    }
}
