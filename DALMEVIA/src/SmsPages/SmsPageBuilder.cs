/*
 * Fills an SMSPageData with what the SMS page shows: contact groups, per-type counts with one
 * summary per contact, and message blocks. BuildMessageBlocks hands the list to SortStrategy.Sort
 * and walks the resulting rows. Each IT_SEP_D row opens a new SmsMsgBlockDTO, and IT_SMS rows
 * collect on a stack. Each IT_SEP_P row, the next day row, or the end of the list turns the
 * collected messages into one SmsMsgThreadDTO attached to the latest block. All contact names,
 * ids, photos and number comparisons come from the ContactsInfoProvider passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using LogEx = CoreUtils.Common.LogEx;

namespace SmsPages
{
    class SmsPageBuilder
    {
        /// <summary>
        /// 获取所有用户组信息
        /// </summary>
        public static void LoadContactGroups(SMSPageData pageData, ContactsInfoProvider provider)
        {
            // Groups are keyed by gid. A gid already in pageData.groups keeps its existing entry,
            // and a null result adds nothing.
            List<DALMEVIA.PCSuit.View.Contacts.ContactGroup> groupInfo = provider.GetContactGroupsCount(null);
            if (groupInfo != null)
            {
                foreach (DALMEVIA.PCSuit.View.Contacts.ContactGroup g in groupInfo)
                {
                    if (!pageData.groups.ContainsKey(g.gid))
                    {
                        pageData.groups.Add(g.gid, g);
                    }
                }
            }
        }

        /** 构建会话管理表 */
        public static void BuildPersonSummaries(SMSPageData pageData, List<SMS> mSmsList, ContactsInfoProvider provider)
        {
            // A null or empty list leaves pageData unchanged. Counts are added to pageData.state
            // rather than reset, so a second call doubles them.
            if (mSmsList != null && mSmsList.Count > 0)
            {
                // 构建一个地址在persons列表的索引表
                List<string> ids = new List<string>();
                // ids and numbers grow in step with pageData.persons, so an index into either list
                // is an index into persons. This holds only if persons was empty when the method
                // began.
                List<string> numbers = new List<string>();


                // 检测短信ID是否重复
                Dictionary<string, SMS> checkIdMap = new Dictionary<string, SMS>();

                // 按短信地址分组，遍历短信进行统计
                foreach (SMS sms in mSmsList) {

                    // Only the first message with a given _id is counted; later ones are logged
                    // and skipped.
                    if (checkIdMap.ContainsKey(sms._id)) { // duplicated sms id
                        LogEx.ERROR("[SMS]", "duplicated sms id in GenerateCountsList: " + sms._id);
                        continue;
                    }
                    else { // put it into map
                        checkIdMap.Add(sms._id, sms);
                    }

                    // DRAFT短信不算作一条短信
                    if (sms.type != SMS.Type.DRAFT) {
                        pageData.state.all++;
                    }

                    if (sms.type == SMS.Type.INBOX) {
                        pageData.state.inbox++;
                    }
                    else if (sms.type == SMS.Type.OUTBOX || sms.type == SMS.Type.QUEUED) {
                        pageData.state.outbox++;
                    }
                    else if (sms.type == SMS.Type.FAILED) {
                        pageData.state.undelivered++;
                    }
                    else if (sms.type == SMS.Type.DRAFT) {
                        // Drafts are counted here and go no further, so they add to neither the
                        // unread totals nor any person summary.
                        pageData.state.draft++;
                        continue;
                    }

                    if (sms.read == SMS.ReadState.UNREAD) {
                        pageData.state.allUnread++;

                        if (sms.type == SMS.Type.INBOX) {
                            pageData.state.inboxUnread++;
                        }
                        else if (sms.type == SMS.Type.QUEUED || sms.type == SMS.Type.OUTBOX) {
                            pageData.state.outboxUnread++;
                        }
                    }

                    string id = provider.GetPersonIDByPhone(sms.address);

                    bool ifInNumberList = false;
                    int pinNumberList = -1;
                    // A message with no contact id is matched against the numbers seen so far
                    // using the provider's number comparison, since there is no id to compare.
                    if (id == null) {
                        for (int i = 0; i < numbers.Count; i++) {
                            if (provider.IfPhoneNumbersEqual(numbers[i], sms.address)) {
                                ifInNumberList = true;
                                pinNumberList = i;
                                break;
                            }
                        }
                    }

                    // The id != null guard stops a null id from matching the null entries that
                    // unknown numbers put into ids.
                    if ((ids.Contains(id) && id != null) || ifInNumberList) {
                        int index = -1;
                        if (id != null) {
                            index = ids.IndexOf(id);
                        }
                        else {
                            index = pinNumberList;

                        }
                        pageData.persons[index].allSMS++;
                        if (sms.read == SMS.ReadState.UNREAD) {
                            pageData.persons[index].unread++;
                        }
                    }
                    else {
                        // 未创建相应的短信用户，创建用户
                        SmsPersonInfoDTO person = new SmsPersonInfoDTO();
                        person.id = id;
                        person.name = provider.GetPersonNameByPhone(sms.address);

                        // 未知名用户
                        if (string.IsNullOrEmpty(person.name)) {
                            // With no contact name, the raw address is shown as the name.
                            person.name = sms.address;
                        }

                        person.allSMS++;
                        person.number = sms.address;
                        // lastDate is the date of the first message seen for this person in list
                        // order; later messages do not change it.
                        person.lastDate = sms.date;
                        if (sms.read == SMS.ReadState.UNREAD) {
                            person.unread++;
                        }
                        pageData.persons.Add(person);
                        ids.Add(id);
                        numbers.Add(sms.address);
                    }
                }

                checkIdMap.Clear();
                ids.Clear();
                numbers.Clear();
            }
        }

        /** 根据排序参数对短信进行排序 */
        public static void BuildMessageBlocks( SMSPageData pageData, List<SMS> smsList, SmsListParam param, ContactsInfoProvider provider)
        {
            List<SmsMsgBlockDTO> blocks = pageData.msgBlocks;
            // Any missing argument returns without touching msgBlocks or cnt.
            if (blocks == null || smsList == null || param == null || provider == null)
            {
                return;
            }

            blocks.Clear();
            // cnt becomes the number of messages placed into threads.
            pageData.cnt = GenerateSortedSmsList(blocks, smsList, param, provider);
        }

        /**	生成排序的短信列表 */
        private static long GenerateSortedSmsList( List<SmsMsgBlockDTO> msgBlocks, List<SMS> smsList, SmsListParam param
            , ContactsInfoProvider provider)
        {
            List<SortedItem> resItems = new List<SortedItem>();
            
            DALMEVIA.PCSuit.SortStrategy.Sort( smsList, ref resItems, param);

            // Holds the messages of the current number's run until a separator or the end of the
            // rows closes it.
            Stack<SMS> stack = new Stack<SMS>();
            long cnt = 0;
            foreach (SortedItem item in resItems)
            {
                if (item.type == SortedItem.ItemType.IT_SEP_D)
                {
                    // A day row with messages pending closes the previous day's last run, which
                    // has no IT_SEP_P row after it. Its address is taken from the top message.
                    if (stack.Count > 0)
                    {
                        SMS tSMS = stack.Peek();
                        SmsMsgThreadDTO mth = new SmsMsgThreadDTO();
                        mth.number = tSMS.address;
                        mth.pid = provider.GetPersonIDByPhone(tSMS.address);
                        mth.pname = provider.GetPersonNameByPhone(tSMS.address);
                        mth.phonesCnt = provider.GetContactPhonesCount(mth.pid);
                        while (stack.Count > 0)
                        {
                            tSMS = stack.Pop();
                            cnt++;
                            CreateMsgFromSms(tSMS, false, mth, provider);
                        }
                        stack.Clear();
                        // The thread goes into the latest block, which is still the previous day's
                        // block because the new one is added only below.
                        msgBlocks[msgBlocks.Count - 1].AddThread(mth);
                    }

                    SmsMsgBlockDTO newBlock = new SmsMsgBlockDTO();
                    newBlock.timestamp = item.timestamp;
                    msgBlocks.Add(newBlock);
                }
                else if (item.type == SortedItem.ItemType.IT_SEP_P)
                {
                    SmsMsgThreadDTO mth = new SmsMsgThreadDTO();
                    mth.number = item.address;
                    mth.pid = provider.GetPersonIDByPhone(item.address);
                    mth.pname = provider.GetPersonNameByPhone(item.address);
                    mth.phonesCnt = provider.GetContactPhonesCount(mth.pid);
                    // Popping reverses the order: rows A1, A2, P(A) give a thread holding A2 then
                    // A1.
                    while (stack.Count > 0)
                    {
                        SMS tSMS = stack.Pop();
                        cnt++;
                        CreateMsgFromSms(tSMS, false, mth, provider);
                    }
                    stack.Clear();
                    // Indexing the last block relies on an IT_SEP_D row having come first; Sort
                    // emits one before the first message.
                    msgBlocks[msgBlocks.Count - 1].AddThread(mth);
                }
                else
                {
                    stack.Push(item.sms);
                }
            }

            // Closes the last run of the last day, which ends without any separator.
            if (stack.Count > 0)
            {
                SMS tSMS = stack.Peek();
                SmsMsgThreadDTO mth = new SmsMsgThreadDTO();
                mth.number = tSMS.address;
                mth.pid = provider.GetPersonIDByPhone(tSMS.address);
                mth.pname = provider.GetPersonNameByPhone(tSMS.address);
                mth.phonesCnt = provider.GetContactPhonesCount(mth.pid);
                while (stack.Count > 0)
                {
                    tSMS = stack.Pop();
                    cnt++;
                    CreateMsgFromSms(tSMS, false, mth, provider);
                }
                stack.Clear();
                msgBlocks[msgBlocks.Count - 1].AddThread(mth);
            }

            return cnt;
        }

        /// <summary>
        /// Builds one SmsMsgDTO from an SMS and adds it to mth.smss. Every call in this file passes
        /// ifPersonDeleted as false.
        /// </summary>
        private static void CreateMsgFromSms(SMS sms, bool ifPersonDeleted, SmsMsgThreadDTO mth, ContactsInfoProvider provider)
        {
            string personName;
            string address;

            string ifUnknown = "0";
            personName = provider.GetPersonNameByPhone(sms.address);
            string personId = provider.GetPersonIDByPhone(sms.address);
            address = sms.address;
            // A number with no contact id counts as unknown: its name is blanked and
            // canAddtoContact becomes "1".
            if (personId == null)
            {
                ifUnknown = "1";
                personName = "";
            }

            string photoPath = "";
            string smallPhotoPath = "";

            provider.GetPersonPhotoInfo(sms.address, ref photoPath, ref smallPhotoPath);

            SmsMsgDTO thread = new SmsMsgDTO();
            thread.sid = sms._id;
            // read is the numeric value of the ReadState enum, written as text.
            thread.read = ((int)sms.read).ToString();
            // Only the small photo path is kept on the message.
            thread.photoPath = smallPhotoPath;
            thread.name = personName;
            thread.addr = address;
            thread.body = sms.body;
            thread.timestamp = DateUtil.GetMilliTimeStamp(sms.date);
            // Replies are offered only for INBOX messages.
            thread.canReply = sms.type == SMS.Type.INBOX ? "1" : "0";
            thread.canAddtoContact = ifUnknown == "1" || ifPersonDeleted ? "1" : "0";
            thread.type = sms.type;

            thread.isMms = sms.isMMS;
            thread.threadId = sms.thread_id;
            thread.subject = sms.subject;
            thread.attachmentCount = sms.count;

            mth.smss.Add(thread);
        }
    }
}
