/*
 * Filters a list of SMS by an SmsListParam and flattens the result into SortedItem rows for
 * display. Sort runs two passes. SortedItemDupBySMS keeps the matching messages in input order and
 * inserts an IT_SEP_D row each time the calendar day changes. DevideSortedItems then walks each
 * day and gathers the messages by phone number, adding an IT_SEP_P row after a number's run when
 * other numbers remain in that day. Both passes use the static ContactsInfoProvider for contact
 * lookups and number comparisons, and test and Print write each stage to the trace log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALMEVIA.PCSuit;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// One row of the flattened output. In this file only the fields for its type are set: sms for
	/// IT_SMS, timestamp for IT_SEP_D and address for IT_SEP_P.
	/// </summary>
	public class SortedItem
	{
		public enum ItemType {IT_SMS,IT_SEP_P,IT_SEP_D};
        public string address;
        public double timestamp;
        public SMS sms;
        public ItemType type;
	}

    /** 短信排序类 */
    public static class SortStrategy
    {
        /// <summary>
        /// Taken once when the class is first used and shared by the matching and grouping passes,
        /// so every phone lookup here goes through this one provider.
        /// </summary>
        private static readonly ContactsInfoProvider infoProvider = ContactsInfoProvider.GetInstance();

        /** 按排序算法对短信进行排序 */
        public static bool Sort(List<SMS> src, ref List<SortedItem> dest, SmsListParam param)
        {
        	// Receives the day-separated list. DevideSortedItems removes items from it as it moves
        	// them into dest, so it ends empty.
        	List<SortedItem> interResult = new List<SortedItem>();
        	
            SortedItemDupBySMS(src,ref interResult, param);
			
            // dest is appended to, not cleared, so a list that already holds items keeps them
            // ahead of the new rows.
            DevideSortedItems(ref interResult, ref dest);
			
            // The result is true on every path, even when src is null or empty and nothing is
            // added.
            return true;
        }
        
        /** 排序前的预处理 */
        public static void PreSort(ref List<SMS> src)
        {
			
        }
		
		/** 排序后对数据进行整理 */
        public static void PostSort(ref List<SortedItem> src)
        {
        	
        }

        /**
         * 
         * 查找匹配规定查询参数的列表
         * 
         **/
        private static bool IfMatchSearchParam(SMS sms, SmsListParam param)
        {
        	// Filters on type first, then time range, then contact. "receive", "sketch", "send",
        	// "unread" and "undelivered" go on to the time and contact checks, so their date
        	// and contact filters are applied.
        	double ctimestamp;
        	
			// An empty type skips the type filter entirely.
			if (!string.IsNullOrEmpty(param.type)) {
            	switch (param.type) {
                	// "all" keeps everything except drafts.
                	case "all":
                    	if (sms.type == SMS.Type.DRAFT) {
		                    return false;
		                }
		                break;
		            case "receive":
		                    if (sms.type != SMS.Type.INBOX)
		                    {
		                        return false;
		                    }
		                    break;
		            case "sketch":
		                    if (sms.type != SMS.Type.DRAFT)
		                    {
		                        return false;
		                    }
		                    break;
		            case "send":
		                    if (sms.type != SMS.Type.OUTBOX && sms.type != SMS.Type.QUEUED)
		                    {
		                        return false;
		                    }
		                    break;
		            case "unread":
		                    if (sms.read != SMS.ReadState.UNREAD)
		                    {
		                        return false;
		                    }
		                    break;
		            case "undelivered":
                    if (sms.type != SMS.Type.FAILED)
		                    {
		                        return false;
		                    }
		                    break;
		            // "trash", "star" and unknown types apply no type filter, but the message must
		            // still pass the date and contact checks.
		            case "trash":                    
		                    break;
		            case "star":                    
		                    break;
		            default:
		                    break;
		        }
            }
			
            // The message date is converted once, so both bounds compare against the same value.
            ctimestamp = DateUtil.GetMilliTimeStamp(sms.date);
			
			// A zero bound means no limit, and both ends are inclusive. With startTimestamp 1000
			// and endTimestamp 2000, messages at 1000 and 2000 pass, while 999 and 2001 are
			// rejected.
			if (param.startTimestamp != 0 && param.startTimestamp.CompareTo(ctimestamp) > 0)
			{
				return false;
			}		        
            
			if (param.endTimestamp != 0 && param.endTimestamp.CompareTo(ctimestamp) < 0)
			{
				return false;
			}
			
			if (string.IsNullOrEmpty(param.pid) && string.IsNullOrEmpty(param.number))
			{
				// 全部短信
				return true;
			}
			
			// When both pid and number are set, matching either one is enough.
			if (!string.IsNullOrEmpty(param.pid) && param.pid == infoProvider.GetPersonIDByPhone(sms.address))
			{
				return true;
			}
			
			if (!string.IsNullOrEmpty(param.number) && infoProvider.IfPhoneNumbersEqual(sms.address,param.number))
			{
				return true;
			}
            
            return false;
        }
        
        /**
         * 
         * 按日期分组
         * 
         **/
        private static void SortedItemDupBySMS(List<SMS> src, ref List<SortedItem> items, SmsListParam param)
        {
        	// A null or empty src leaves items untouched.
        	if (src == null || src.Count < 1) {
        		return;
        	}
        	
        	// 1970-01-01 marks that no day separator has been written yet.
        	DateTime lastDate = new DateTime(1970, 1, 1);
        	
			foreach (SMS sms in src)
            {
            	if (IfMatchSearchParam(sms, param))
            	{
	        		// The first matching message opens the first day with a separator. lastDate
	        		// then equals its day, so the check below adds no second one.
	        		if (lastDate.Equals(new DateTime(1970, 1, 1))) {
						lastDate = sms.date.Date;
						SortedItem it = new SortedItem();
						it.type = SortedItem.ItemType.IT_SEP_D;
						it.timestamp = DateUtil.GetMilliTimeStamp(lastDate);
						items.Add(it);	
					}
					
	        		SortedItem sItem = new SortedItem();
        			sItem.type = SortedItem.ItemType.IT_SMS;
        			sItem.sms = sms;
					
        			DateTime tempDate = sms.date.Date;
        			// Separators follow input order rather than grouping days. An input ordered
        			// 7th, 8th, 7th yields three separators, one per change.
        			if (lastDate.Date != tempDate.Date) {
						SortedItem it = new SortedItem();
						it.type = SortedItem.ItemType.IT_SEP_D;
						it.timestamp = DateUtil.GetMilliTimeStamp(tempDate);
						lastDate = tempDate;
						items.Add(it);	
					}
					
					// The message goes after any separator created for it, so each day's separator
					// precedes that day's messages.
					items.Add(sItem);
            	}
            }  
        }
        
                    
        /**
         * 
         * 同日期短信按电话号码分组
         * 
         **/
        private static void DevideSortedItems(ref List<SortedItem> source, ref List<SortedItem> dest)
        {
            // An empty source does nothing, and dest is left as it is.
            if (source.Count < 1) {
            	return;	
            } 
            
        	// Each pass takes the first message after an optional day separator. It moves that
        	// message, and every later message with an equal number up to the next separator, into
        	// dest, then drops them from source.
        	do
			{
				// 连续分隔符
				if (source[0].type == SortedItem.ItemType.IT_SEP_D)
				{
					dest.Add(source[0]);
					source.Remove(source[0]);
				}
				
				if (source.Count < 1) {
					return;	
				}
				
				// top counts how many matching messages have been packed at the front of source in
				// this pass.
				int top = 0;
				string address = source[0].sms.address;
				dest.Add(source[0]);
                source.Remove(source[0]);
				
				bool sepFlag = false;
				for (int i = 0; i < source.Count;) {
					if (source[i].type == SortedItem.ItemType.IT_SEP_D) {
                       	break; // 遇到下一个日期停止
                   	}
					// When a match sits after unmatched items, its SMS moves to slot top and the
					// SMS objects in between shift down one place, keeping the unmatched ones in
					// their relative order. Example with remaining [B, A, C] and address A: after
					// the shift the slots hold [A, B, C], slot 0 is copied to dest, and top
					// becomes 1.
					if (infoProvider.IfPhoneNumbersEqual(source[i].sms.address,address)) {
						if (top != i) {
							SMS tempSMS = source[i].sms;
							for (int k = i; k > top; k--) {
								source[k].sms = source[k - 1].sms;
							}
							source[top].sms	= tempSMS;
						}
						dest.Add(source[top]);
                    	top++;
					}
					else {
						sepFlag = true;	// 需要分隔
					}
					i++;
				}
				if (top > 0) {
					// Removes exactly the packed matches, leaving the unmatched messages at the
					// front for the next pass.
					source.RemoveRange(0,top);
				}
				// A person separator carrying the run's address is added only when another number
				// was seen before the next day separator. For a day with A, B, A, C the output is
				// A, A, P(A), B, P(B), C, with no separator after the last run.
				if (sepFlag) {
					SortedItem itemP = new SortedItem();
                    itemP.type = SortedItem.ItemType.IT_SEP_P;
					itemP.address = address;
                    dest.Add(itemP);
				}

				
			}while(source.Count > 0);
        }

        /// <summary>
        /// Runs the two passes separately on a fixed sample spread over three days with a default
        /// SmsListParam. It logs the input, the day-separated list and the final grouping.
        /// </summary>
        public static void test()
        {
            List<SMS> src = new List<SMS>();
            SMS sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 23, 12);
            sms.address = "A";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 23, 12);
            sms.address = "D";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 23, 12);
            sms.address = "B";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 24, 12);
            sms.address = "B";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 23, 12);
            sms.address = "A";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 7, 23, 23, 12);
            sms.address = "D";
            src.Add(sms);

            sms = new SMS();
            sms.date = new DateTime(2010, 1, 8, 23, 23, 12);
            sms.address = "A";
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 8, 23, 24, 12);
            sms.address = "A";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 8, 23, 24, 12);
            sms.address = "B";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 8, 23, 24, 12);
            sms.address = "C";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 8, 23, 24, 12);
            sms.address = "B";
            src.Add(sms);

            sms = new SMS();
            sms.date = new DateTime(2010, 1, 9, 11, 24, 12);
            sms.address = "B";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 9, 23, 24, 12);
            sms.address = "A";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 9, 23, 24, 12);
            sms.address = "E";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 9, 23, 24, 12);
            sms.address = "B";
            src.Add(sms);
            sms = new SMS();
            sms.date = new DateTime(2010, 1, 9, 23, 24, 12);
            sms.address = "A";
            src.Add(sms);



            List<SortedItem> result1 = new List<SortedItem>();
            SortedItemDupBySMS(src, ref result1, new SmsListParam());
            LogEx.TRACE("[SMS]", "before sorting:");
            Print(src);
            LogEx.TRACE("[SMS]", "after sorting:");
            Print(result1);
            List<SortedItem> result2 = new List<SortedItem>();
            DevideSortedItems(ref result1, ref result2);
            LogEx.TRACE("[SMS]", "final result:");
            Print(result2);
        }

        public static void Print(List<SMS> dest)
        {
            foreach (SMS sms in dest)
            {
                LogEx.TRACE("[SMS]", "address: " + sms.address + " date: " + sms.date);
            }
        }

        /// <summary>
        /// Logs one line per row: the address and date for a message, a dashed line for IT_SEP_P,
        /// or the timestamp followed by a rule for IT_SEP_D.
        /// </summary>
        public static void Print(List<SortedItem> dest)
        {
            foreach (SortedItem sms in dest)
            {
                if (sms.type == SortedItem.ItemType.IT_SMS)
                {
                    LogEx.TRACE("[SMS]", sms.sms.address + " date:" + sms.sms.date);
                }
                else if (sms.type == SortedItem.ItemType.IT_SEP_P)
                {
                    LogEx.TRACE("[SMS]", "----");
                }
                else if (sms.type == SortedItem.ItemType.IT_SEP_D)
                {
                    LogEx.TRACE("[SMS]", sms.timestamp + "===============================");
                }
            }
        }
    }
}
