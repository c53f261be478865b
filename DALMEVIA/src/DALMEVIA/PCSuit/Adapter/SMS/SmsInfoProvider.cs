/*
 * Answers SMS queries from the message list that CacheSMSSyn holds. Each call fetches the whole
 * cached list and filters it in memory, by a contact's phone numbers (looked up through
 * ContactsInfoProvider), by one number, or by a set of message ids. Numbers are matched through
 * ContactsInfoProvider.IfPhoneNumbersEqual rather than plain string equality. The filters return
 * null, not an empty list, when nothing matches or when the cache or the input is null.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit.Adapter.SMS
{
    class SmsInfoProvider
    {
        private static SmsInfoProvider mInstance = null;


        private SmsInfoProvider() { }

        internal static SmsInfoProvider GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SmsInfoProvider();
            }
            return mInstance;
        }

        internal List<PCSuit.SMS> GetSmsList()
        {
            return CacheSMSSyn.GetInstance().GetSMSList();
        }

        /// <summary>
        /// Compares every cached message against every number of the contact. A message that
        /// matches two of the contact's numbers is therefore added once per matching number.
        /// </summary>
        internal List<PCSuit.SMS> GetSmsListByContactId(String contact_id)
        {
            List<PCSuit.SMS> smsList_all = CacheSMSSyn.GetInstance().GetSMSList();
            List<PCSuit.SMS> smsList = null;
            List<String> phoneList = ContactsInfoProvider.GetInstance().GetContactPhonesNumber(contact_id);
            if (smsList_all != null && phoneList != null)
            {
                foreach (PCSuit.SMS sms in smsList_all)
                {
                    foreach (String phone in phoneList)
                    {
                        if (sms != null && ContactsInfoProvider.GetInstance().IfPhoneNumbersEqual(sms.address, phone))
                        {
                            if(smsList == null)
                            {
                                smsList = new List<PCSuit.SMS>();
                            }
                            smsList.Add(sms);
                        }
                    }
                }
            }
            return smsList;
        }

        internal List<PCSuit.SMS> GetSmsListByNumber(String number)
        {
            List<PCSuit.SMS> smsList_all = CacheSMSSyn.GetInstance().GetSMSList();
            List<PCSuit.SMS> smsList = null;
            if (smsList_all != null)
            {
                foreach (PCSuit.SMS sms in smsList_all)
                {
                    if (sms != null && ContactsInfoProvider.GetInstance().IfPhoneNumbersEqual(sms.address, number))
                    {
                        if (smsList == null)
                        {
                            smsList = new List<PCSuit.SMS>();
                        }
                        smsList.Add(sms);
                    }
                }
            }
            return smsList;
        }

        /// <summary>
        /// Keeps cached messages whose _id appears in smsIds, using a linear List.Contains per
        /// message. Results follow the cache order, not the order of smsIds.
        /// </summary>
        internal List<PCSuit.SMS> GetSmsList(List<string> smsIds)
        {
            List<PCSuit.SMS> smsList_all = CacheSMSSyn.GetInstance().GetSMSList();
            List<PCSuit.SMS> list = null;
            if (smsList_all != null && smsIds != null)
            {
                foreach (PCSuit.SMS sms in smsList_all)
                {
                    if (sms != null && smsIds.Contains(sms._id))
                    {
                        if (list == null)
                        {
                            list = new List<PCSuit.SMS>();
                        }
                        list.Add(sms);
                    }
                }
            }
            return list;
        }
    }
}
