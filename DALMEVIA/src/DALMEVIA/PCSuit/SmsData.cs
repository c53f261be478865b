/*
 * Plain data holders for SMS handling: per-person summaries, folder counters, single messages, a
 * block-to-thread-to-message hierarchy for listings, list query parameters, and the inputs for
 * sending, resending and exporting messages. Only the constructors and SmsStateDTO.Clear carry
 * behaviour; everything else is public fields that are filled and read elsewhere.
 */
namespace DALMEVIA.PCSuit
{
    using System;
    using System.Collections.Generic;

    public class SmsPersonInfoDTO
    {
        public string id;
        public string name;
        public int unread;
        public int allSMS;
        public string number;
        public DateTime lastDate;
    }

    public class SmsStateDTO
    {
        public int all;
        public int allUnread;
        public int inbox;
        public int inboxUnread;
        public int outbox;
        public int outboxUnread;
        public int draft;
        public int favorite;
        public int undelivered;

        /// <summary>
        /// Sets all nine counters back to zero; SMSPageData.clear calls this so the same object can
        /// be reused.
        /// </summary>
        public void Clear()
        {
            this.all = 0;
            this.allUnread = 0;
            this.inbox = 0;
            this.inboxUnread = 0;
            this.outbox = 0;
            this.outboxUnread = 0;
            this.draft = 0;
            this.favorite = 0;
            this.undelivered = 0;
        }
    }

    public class SmsMsgDTO
    {
        public string sid;
        public string read;
        public string photoPath;
        public string name;
        public string addr;
        public string body;
        public double timestamp;
        public string canReply;
        public string canAddtoContact;
        public DALMEVIA.PCSuit.SMS.Type type;

        public bool isMms;
        public string threadId;

        public string subject;
        public int attachmentCount;
    }

    /// <summary>
    /// One block of threads tagged with a single timestamp. The threads list is created in the
    /// constructor, so AddThread never meets a null list unless the public field is reassigned.
    /// </summary>
    public class SmsMsgBlockDTO
    {
        public double timestamp;
        public List<SmsMsgThreadDTO> threads;

        public SmsMsgBlockDTO()
        {
            this.threads = new List<SmsMsgThreadDTO>();
        }

        public void AddThread(SmsMsgThreadDTO thread)
        {
            this.threads.Add(thread);
        }
    }

    /// <summary>
    /// One conversation thread inside a block, carrying its contact fields and its messages; smss
    /// starts empty.
    /// </summary>
    public class SmsMsgThreadDTO
    {
        public string number;
        public string pname;
        public string pid;
        public int phonesCnt;
        public List<SmsMsgDTO> smss;

        public SmsMsgThreadDTO()
        {
            this.smss = new List<SmsMsgDTO>();
        }
    }

    public class SmsListParam
    {
        public string type;
        public string pid;
        public string number;
        public string orderby;

        public double startTimestamp;
        public double endTimestamp;

        /// <summary>
        /// Defaults to type "all", ordered by "datetime", with both timestamps zero; pid and number
        /// stay null.
        /// </summary>
        public SmsListParam()
        {
            this.type = "all";
            this.orderby = "datetime";
            this.startTimestamp = 0;
            this.endTimestamp = 0;
        }

        /// <summary>
        /// Copies type, orderby, pid and number from p, which must not be null.
        /// </summary>
        public SmsListParam(SmsListParam p)
        {
            this.type = p.type;
            this.orderby = p.orderby;
            this.pid = p.pid;
            this.number = p.number;
        }

        /// <summary>
        /// Takes type and orderby as given, even if null, and zeroes both timestamps; pid and
        /// number stay null.
        /// </summary>
        public SmsListParam(string type, string orderby)
        {
            this.type = type;
            this.orderby = orderby;
            this.startTimestamp = 0;
            this.endTimestamp = 0;
        }
    }

    public class SmsSender
    {
        public string content;
        public List<string> numbers;
        public bool isConfirmed;
        public string anotherSmsServiceName;
    }

    public class SmsReSender
    {
        public string id;
        public string anotherSmsServiceName;
    }

    public class SmsExporter
    {
        public enum Type
        {
            All = 2,
            Person = 3,
            Selected = 1
        }

        public SmsExporter.Type type;
        public List<string> ids;
        public SmsPersonInfoDTO person;
    }
}
