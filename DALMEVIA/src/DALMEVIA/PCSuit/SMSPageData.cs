/*
 * Holds one page of SMS listing data: the list parameters, contact groups, message blocks,
 * per-person summaries, folder counters and a count, along with the query state and search
 * request. Both constructors start every collection empty and create a fresh counter object, so
 * callers can fill them without null checks. clear() empties them again so the same page object
 * can be reused.
 */
namespace DALMEVIA.PCSuit
{
    using DALMEVIA.PCSuit;
    using System.Collections.Generic;
    using DALMEVIA.PCSuit.View.Contacts;
    using DALMEVIA.PCSuit.View.Search;

    public class SMSPageData
    {
        public SmsListParam param;
        public Dictionary<string, ContactGroup> groups;
        public List<SmsMsgBlockDTO> msgBlocks;
        public List<SmsPersonInfoDTO> persons;
        public SmsStateDTO state;
        public QuerySmsState queryState;
        public SearchRequest request;
        public long cnt;

        public SMSPageData()
        {
            this.state = new SmsStateDTO();
            this.groups = new Dictionary<string, ContactGroup>();
            this.msgBlocks = new List<SmsMsgBlockDTO>();
            this.persons = new List<SmsPersonInfoDTO>();
            this.param = new SmsListParam();
            this.cnt = 0;
        }

        public SMSPageData(SmsListParam p)
        {
            this.state = new SmsStateDTO();
            this.groups = new Dictionary<string, ContactGroup>();
            this.msgBlocks = new List<SmsMsgBlockDTO>();
            this.persons = new List<SmsPersonInfoDTO>();
            // Copies the caller's parameters, so later changes to p do not alter this page; p must
            // not be null.
            this.param = new SmsListParam(p);
            this.cnt = 0;
        }

        /// <summary>
        /// Empties the collections and counters in place and resets cnt, but leaves param,
        /// queryState and request as they are. Each null check allows for a caller having set that
        /// public field to null.
        /// </summary>
        public virtual void clear()
        {
            if (this.groups != null)
            {
                this.groups.Clear();
            }
            if (this.msgBlocks != null)
            {
                this.msgBlocks.Clear();
            }
            if (this.persons != null)
            {
                this.persons.Clear();
            }
            if (this.state != null)
            {
                this.state.Clear();
            }
            this.cnt = 0;
        }
    }
}
