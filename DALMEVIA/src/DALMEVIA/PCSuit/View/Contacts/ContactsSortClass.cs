/*
 * Sorts a contact list in place by one chosen field, either ascending or descending.
 * ContactsListSort stores the field key and direction in instance fields and then hands Compare to
 * List.Sort. Compare orders null contacts and picks the field. CompareFuc then orders null or
 * empty values and reduces list fields to their first entry, after which CompareString does a
 * culture-aware text comparison. Descending order comes from each helper flipping its sign when
 * mAsc is false, not from reversing the list, and the direction persists on the instance between
 * calls.
 */
using DALMEVIA.PCSuit;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Threading;

namespace DALMEVIA.PCSuit.View.Contacts
{
    /// <summary>
    /// 排序类
    /// </summary>
    public class ContactsSortClass
    {
        /// <summary>
        /// 地址排序
        /// </summary>
        public const string ADDRESS = "Contact.Address";
        /// <summary>
        /// 升序标记
        /// </summary>
        public const string ASC = "asc";
        /// <summary>
        /// 公司排序
        /// </summary>
        public const string COMPANY = "Contact.Company";
        /// <summary>
        /// 降序标记
        /// </summary>
        public const string DESC = "desc";
        /// <summary>
        /// E_mail排序
        /// </summary>
        public const string EMAIL = "Contact.Email";
        /// <summary>
        /// IM消息排序标记
        /// </summary>
        public const string IM = "Contact.InstanceMessage";
        /// <summary>
        /// 名称排序标记
        /// </summary>
        public const string NAME = "Contact.Name";
        /// <summary>
        /// person排序标记
        /// </summary>
        public const string PERSON = "Contact.Person";
        /// <summary>
        /// 电话排序标记
        /// </summary>
        public const string PHONE = "Contact.Phone";
        /// <summary>
        /// 升序标记
        /// </summary>
        private bool mAsc = true;
        /// <summary>
        /// 需要比较的类型
        /// </summary>
        private string mCompareType;

        /// <summary>
        /// 比较函数
        /// </summary>
        /// <param name="x">比较值</param>
        /// <param name="y">比较值</param>
        /// <returns>比较结果 -1表示SuppertxValueToken比traStrValueToken小 0表示一样  1表示SuppertxValueToken比traStrValueToken大</returns>
        private int Compare(Contact x, Contact y)
        {
            // Null contacts come before non-null ones in ascending order and after them in
            // descending order. For example, [B, null, A] sorted ascending by name gives [null, A,
            // B].
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                if (!mAsc)
                {
                    return 1;
                }

                return -1;
            }

            if (y == null)
            {
                if (!mAsc)
                {
                    return -1;

                }

                return 1;
            }

            // An unknown key, or a null mCompareType, falls to default and sorts by name, because
            // a switch on a null string matches no case.
            switch (this.mCompareType)
            {
                case ContactsSortClass.PERSON:
                    // Whether PERSON orders anything depends on the runtime type of person, since
                    // CompareFuc returns 0 for any pair that is not a Name or one of its listed
                    // List types.
                    return this.CompareFuc(x.person, y.person);
                case ContactsSortClass.NAME:
                    return this.CompareFuc(x.name, y.name);
                case ContactsSortClass.PHONE:
                    return this.CompareFuc(x.phones, y.phones);
                case ContactsSortClass.EMAIL:
                    return this.CompareFuc(x.emails, y.emails);
                case ContactsSortClass.IM:
                    return this.CompareFuc(x.ims, y.ims);
                case ContactsSortClass.COMPANY:
                    return this.CompareFuc(x.companies, y.companies);
                case ContactsSortClass.ADDRESS:
                    return this.CompareFuc(x.addresses, y.addresses);
                default:
                    return this.CompareFuc(x.name, y.name);
            }
        }

        /// <summary>
        /// 实际的比较函数
        /// </summary>
        /// <param name="x">比较值</param>
        /// <param name="y">比较值</param>
        /// <returns>比较结果-1表示SuppertxValueToken比traStrValueToken小 0表示一样  1表示SuppertxValueToken比traStrValueToken大</returns>
        private int CompareFuc(object x, object y)
        {
            // A null field follows the same rule as a null contact: first when ascending, last
            // when descending, and two nulls compare equal.
            if (x == null)
            {
                if (y != null)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }

                return 0;
            }

            if (y == null)
            {
                if (!mAsc)
                {
                    return -1;
                }

                return 1;
            }

            // Both values must be the same checked type, and a Name is ordered by its value text.
            if (x is Contact.Name && y is Contact.Name)
            {
                Contact.Name traName = (Contact.Name)x;
                Contact.Name svrName = (Contact.Name)y;

                return CompareString(traName.value, svrName.value);
            }

            if (x is List<DALMEVIA.PCSuit.Contact.Phone> && y is List<DALMEVIA.PCSuit.Contact.Phone>)
            {
                List<Contact.Phone> traPhones = (List<Contact.Phone>)x;
                List<Contact.Phone> svrPhones = (List<Contact.Phone>)y;

                // An empty list sorts like a null one, so in ascending order a contact with no
                // phones comes before a contact with one. Only the first phone's number is
                // compared, so later numbers never affect the order.
                if (traPhones.Count == 0 && svrPhones.Count > 0)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (traPhones.Count > 0 && svrPhones.Count == 0)
                {
                    if (!mAsc)
                    {
                        return -1;
                    }

                    return 1;
                }

                // Two empty lists compare as equal; otherwise both lists have a first phone.
                if (traPhones.Count == 0 && svrPhones.Count == 0)
                {
                    return 0;
                }

                return CompareString(traPhones[0].number, svrPhones[0].number);
            }

            // Emails, IMs, companies and addresses follow the phone pattern, comparing only the
            // first entry's address, msg, name and addr respectively.
            if (x is List<DALMEVIA.PCSuit.Contact.Email> && y is List<DALMEVIA.PCSuit.Contact.Email>)
            {
                List<Contact.Email> traEmails = (List<Contact.Email>)x;
                List<Contact.Email> svrEmails = (List<Contact.Email>)y;

                if (traEmails.Count == 0 && svrEmails.Count > 0)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (traEmails.Count > 0 && svrEmails.Count == 0)
                {
                    if (!mAsc)
                    {
                        return -1;
                    }

                    return 1;
                }

                if (traEmails.Count == 0 && svrEmails.Count == 0)
                {
                    return 0;
                }

                return CompareString(traEmails[0].address, svrEmails[0].address);
            }

            if (x is List<DALMEVIA.PCSuit.Contact.InstanceMessage> && y is List<DALMEVIA.PCSuit.Contact.InstanceMessage>)
            {
                List<Contact.InstanceMessage> traIms = (List<Contact.InstanceMessage>)x;
                List<Contact.InstanceMessage> svrIms = (List<Contact.InstanceMessage>)y;

                if (traIms.Count == 0 && svrIms.Count > 0)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (traIms.Count > 0 && svrIms.Count == 0)
                {
                    if (!mAsc)
                    {
                        return -1;
                    }

                    return 1;
                }

                if (traIms.Count == 0 && svrIms.Count == 0)
                {
                    return 0;
                }

                return CompareString(traIms[0].msg, svrIms[0].msg);
            }

            if (x is List<DALMEVIA.PCSuit.Contact.Company> && y is List<DALMEVIA.PCSuit.Contact.Company>)
            {
                List<Contact.Company> traCompanies = (List<Contact.Company>)x;
                List<Contact.Company> svrCompanies = (List<Contact.Company>)y;

                if (traCompanies.Count == 0 && svrCompanies.Count > 0)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (traCompanies.Count > 0 && svrCompanies.Count == 0)
                {
                    if (!mAsc)
                    {
                        return -1;
                    }

                    return 1;
                }

                if (traCompanies.Count == 0 && svrCompanies.Count == 0)
                {
                    return 0;
                }

                return CompareString(traCompanies[0].name, svrCompanies[0].name);
            }

            if (x is List<DALMEVIA.PCSuit.Contact.Address> && y is List<DALMEVIA.PCSuit.Contact.Address>)
            {
                List<Contact.Address> traAddresses = (List<Contact.Address>)x;
                List<Contact.Address> svrAddresses = (List<Contact.Address>)y;

                if (traAddresses.Count == 0 && svrAddresses.Count > 0)
                {
                    if (!mAsc)
                    {
                        return 1;
                    }

                    return -1;
                }
                else if (traAddresses.Count > 0 && svrAddresses.Count == 0)
                {
                    if (!mAsc)
                    {
                        return -1;
                    }

                    return 1;
                }

                if (traAddresses.Count == 0 && svrAddresses.Count == 0)
                {
                    return 0;
                }

                return CompareString(traAddresses[0].addr, svrAddresses[0].addr);
            }

            // Reached for any pair that matches none of the checked types, which leaves those
            // contacts unordered relative to each other.
            return 0;
        }
        /// <summary>
        /// 字符比较实际的比较函数
        /// </summary>
        /// <param name="traStrValueToken">比较值</param>
        /// <param name="svrStrValueToken">比较值</param>
        /// <returns>比较结果 -1表示SuppertxValueToken比traStrValueToken小 0表示一样  1表示SuppertxValueToken比traStrValueToken大</returns>
        private int CompareString(string traStrValueToken, string svrStrValueToken)
        {
            // The current thread's culture decides the text order, so one list can sort
            // differently under different cultures. CompareInfo.Compare accepts null strings and
            // ranks null lowest.
            CultureInfo myCurrentCulture = Thread.CurrentThread.CurrentCulture;
            int result = myCurrentCulture.CompareInfo.Compare(traStrValueToken, svrStrValueToken);

            // Flipping the sign here is what produces descending order: with mAsc false, a culture
            // result of -1 becomes 1, so x is placed after y.
            switch (result)
            {
                case 0:
                    {
                        return 0;
                    }
                case -1:
                    {
                        if (!mAsc)
                        {
                            return 1;
                        }

                        return -1;
                    }
                default:
                    {
                        if (!mAsc)
                        {
                            return -1;
                        }

                        return 1;
                    }
            }
        }

        /// <summary>
        /// 联系人列表排序函数
        /// </summary>
        /// <param name="contactsList">联系人列表</param>
        /// <param name="compareType">需比较项</param>
        /// <param name="order">顺序</param>
        public void ContactsListSort(ref List<Contact> contactsList, string compareType, string order)
        {
            // A null list returns at once, and neither the key nor the direction is changed.
            if (contactsList == null)
            {
                return;
            }

            // Compare reads this instance state during Sort, so concurrent sorts on one instance
            // would share the same key and direction.
            this.mCompareType = compareType;

            // order is matched case-insensitively, so "DESC" works. Any other value, including
            // null or empty, keeps the direction the instance last had, which starts as ascending.
            if (!string.IsNullOrEmpty(order) && order.ToLower() == ContactsSortClass.DESC)
            {
                // Descending is set here; an "asc" order sets ascending again below.
                mAsc = false;
            }
            else if (!string.IsNullOrEmpty(order) && order.ToLower() == ContactsSortClass.ASC)
            {
                mAsc = true;
            }

            // List.Sort is not stable, so contacts that compare equal, such as two with no phones,
            // may change relative order. The list is sorted in place, and the ref parameter is
            // never reassigned.
            contactsList.Sort(Compare);
        }
    }
}
