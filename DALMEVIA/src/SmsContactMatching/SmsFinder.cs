/*
 * Looks up SMS messages in the cached message list, by contact, by phone number or by message IDs.
 * Each lookup reads the whole list from CacheSMSSyn, scans it in order, and returns the matches in
 * the cache's order. Every search returns null, not an empty list, when nothing matches or its
 * input is null. The finder is a single instance that GetInstance creates on its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;

namespace SmsContactMatching
{
    class SmsFinder
    {
        /// <summary>
        /// Shared instance, created lazily by GetInstance and then reused for every later call.
        /// </summary>
        private static SmsFinder mInstance = null;

        /// <summary>
        /// Private, so the only way to get a finder is through GetInstance.
        /// </summary>
        private SmsFinder()
            : base()
        {
        }

        internal static SmsFinder GetInstance()
        {
            if ( mInstance == null )
            {
                mInstance = new SmsFinder();
            }
            return mInstance;
        }

        /// <summary>
        /// 获取全部短信
        /// </summary>
        /// <returns></returns>
        internal List<SMS> GetAllSms()
        {
            return CacheSMSSyn.GetInstance().GetSMSList();
        }

        /// <summary>
        /// 搜索会话
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        internal List<SMS> FindSmsByContactNumber( string content )
        {
            List<SMS> listsms = CacheSMSSyn.GetInstance().GetSMSList();

            List<SMS> listSearch = null;

            // The contact provider turns the search text into that contact's phone numbers;
            // messages are then matched against those numbers, not against the text itself.
            List<string> listNumbers = ContactsInfoProvider.GetInstance().GetContactPhonesNumber( content );
            if ( listsms != null && listNumbers != null )
            {
                foreach ( SMS sms in listsms )
                {
                    // A message is added once for each contact number it matches, so if two
                    // numbers both match one address, that message appears twice in the result.
                    foreach ( string number in listNumbers )
                    {
                        if ( sms != null && ContactsInfoProvider.GetInstance().IfPhoneNumbersEqual( sms.address, number ) )
                        {
                            // The result list is created only on the first match, which is why
                            // callers see null rather than an empty list when there are no hits.
                            if ( listSearch == null )
                            {
                                listSearch = new List<SMS>();
                            }
                            listSearch.Add( sms );
                        }
                    }
                }
            }

            return listSearch;
        }

        /// <summary>
        /// 搜索和指定号码匹配的短信
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        internal List<SMS> FindSmsByPhoneNumber( string number )
        {
            List<SMS> listsms = CacheSMSSyn.GetInstance().GetSMSList();

            List<SMS> listSearch = null;

            if ( listsms != null )
            {
                foreach ( SMS sms in listsms )
                {
                    // Numbers are compared through IfPhoneNumbersEqual, not plain string equality,
                    // so differently written forms may still match.
                    if ( sms != null && ContactsInfoProvider.GetInstance().IfPhoneNumbersEqual( sms.address, number ) )
                    {
                        if ( listSearch == null )
                        {
                            listSearch = new List<SMS>();
                        }
                        listSearch.Add( sms );
                    }
                }
            }

            return listSearch;
        }

        internal List<SMS> FindSmsByIds( List<string> smsIds )
        {
            List<SMS> listsms = CacheSMSSyn.GetInstance().GetSMSList();

            List<SMS> smses = null;

            if ( listsms != null && smsIds != null )
            {
                foreach ( SMS sms in listsms )
                {
                    // IDs must match exactly. Repeated IDs in smsIds still add each message only
                    // once, because the loop runs over the messages.
                    if ( sms != null && smsIds.Contains( sms._id ) )
                    {
                        if ( smses == null )
                        {
                            smses = new List<SMS>();
                        }
                        smses.Add( sms );
                    }
                }
            }

            return smses;
        }

    }
}
