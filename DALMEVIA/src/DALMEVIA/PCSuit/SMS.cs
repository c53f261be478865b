using System;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// One text message as the phone's sms table holds it. Fields left at their unset marker
    /// (null, DateTime.MinValue, NotSet) are skipped when a partial SMS updates the cache.
    /// </summary>
    public class SMS : IDAttribute
    {
        /// <summary>
        /// Box of the message; the numbers are the phone's sms "type" column.
        /// </summary>
        public enum Type
        {
            NotSet = -1,
            INBOX = 1,
            SENT = 2,
            DRAFT = 3,
            OUTBOX = 4,
            FAILED = 5,
            QUEUED = 6,
            Received = INBOX,
            Sent = SENT,
            OutBox = OUTBOX,
            Undelivered = FAILED,
            SendPending = QUEUED
        }

        /// <summary>
        /// The phone's sms "read" column.
        /// </summary>
        public enum ReadState
        {
            NotSet = -1,
            UNREAD = 0,
            Read = 1,
            UnRead = UNREAD
        }

        public string thread_id;
        public string address;
        public string person;
        public DateTime date = DateTime.MinValue;
        public ReadState read = ReadState.NotSet;
        public string status;
        public Type type = Type.NotSet;
        public string subject;
        public string body;

        /// <summary>
        /// True for a multimedia message (id ending in "-mms"); count is its number of parts.
        /// </summary>
        public bool isMMS;
        public int count;
    }
}
