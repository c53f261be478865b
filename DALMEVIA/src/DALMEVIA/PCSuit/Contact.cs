/*
 * Models one phone contact as a root row id plus parts: a person row, a name, a note, and lists of
 * companies, phones, emails, addresses, instant-message entries, photos and group memberships. It
 * also decides whether two contacts hold the same values. Contact.ValueEquals walks the parts in
 * turn and hands each one to its nested type's ValueEquals, and the list versions of those pair
 * items by position. The isCheckId flag is passed unchanged down every call and decides whether
 * the _id fields inherited from IDAttribute take part. Each nested IsValueEmptyOrNull compares an
 * item with a freshly constructed instance, and Contact.IsValueNullOrEmpty builds on those to spot
 * a contact with nothing in it. CleanContactsInfoId clears every id so the same record can be
 * stored again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// All fields are public and any of them may be null. Each list comparison below treats a null
    /// list and an empty list as the same, so callers need not create empty lists before comparing.
    /// </summary>
    public class Contact
    {

        /// <summary>
        /// Row id of the contact itself. It is compared in ValueEquals only when isCheckId is true.
        /// Any non-null value makes IsValueNullOrEmpty report the contact as not empty, whatever
        /// isCheckId says.
        /// </summary>
        public String raw_id;
        public Person person;
        public Name name;
        public Note note;
        public List<Company> companies;
        public List<Phone> phones;
        public List<Email> emails;
        public List<Address> addresses;
        public List<InstanceMessage> ims;
        public List<Photo> photos;
        public List<GroupMember> groupsMember;

       

        /// <summary>
        /// Two null contacts are equal. For two non-null contacts the pair is accepted at once if
        /// both are empty. Otherwise raw_id must match when isCheckId is set, and then each part
        /// must match through its own type's ValueEquals. The first mismatch returns false, and
        /// true is returned only after every part has passed.
        /// </summary>
        public static bool ValueEquals(Contact itemA, Contact itemB, bool isCheckId)
        {
            if (itemA != null && itemB != null)
            {
                // Both emptiness checks use the same isCheckId, so with it false a contact whose
                // parts differ from empty only by their _id values still counts as empty.
                bool contactAIsEmpty = IsValueNullOrEmpty(itemA, isCheckId);
                bool contactBIsEmpty = IsValueNullOrEmpty(itemB, isCheckId);
                // Only the both-empty case ends the check early. If just one side is empty, the
                // part comparisons below still run. They can still succeed where the sides differ
                // only by a null list against an empty one, or a null single part against an empty
                // one.
                if (contactAIsEmpty)
                {
                    if (contactBIsEmpty)
                    {
                        return true;
                    }
                }
                // Example: raw_id "5" against "7" returns false here when isCheckId is true. With
                // isCheckId false the two ids are never compared, and the contacts can still come
                // out equal.
                if (isCheckId && itemA.raw_id != itemB.raw_id)
                {
                    return false;
                }
                // The order of the part checks does not change the result; it only decides which
                // mismatch ends the walk first. Every list comparison is positional, so the same
                // phones in a different order make the contacts unequal.
                if (!Contact.Address.ValueEquals(itemA.addresses, itemB.addresses, isCheckId))
                {
                    return false;
                }
                if (!Contact.Company.ValueEquals(itemA.companies, itemB.companies, isCheckId))
                {
                    return false;
                }
                
                if (!Contact.Email.ValueEquals(itemA.emails, itemB.emails, isCheckId))
                {
                    return false;
                }

                if (!Contact.GroupMember.ValueEquals(itemA.groupsMember, itemB.groupsMember, isCheckId))
                {
                    return false;
                }

                if (!Contact.InstanceMessage.ValueEquals(itemA.ims, itemB.ims, isCheckId))
                {
                    return false;
                }
                if (!Contact.Name.ValueEquals(itemA.name, itemB.name, isCheckId))
                {
                    return false;
                }
                if (!Contact.Note.ValueEquals(itemA.note, itemB.note, isCheckId))
                {
                    return false;
                }
                if (!Contact.Person.ValueEquals(itemA.person, itemB.person, isCheckId))
                {
                    return false;
                }
                if (!Contact.Phone.ValueEquals(itemA.phones, itemB.phones, isCheckId))
                {
                    return false;
                }
                if (!Contact.Photo.ValueEquals(itemA.photos, itemB.photos, isCheckId))
                {
                    return false;
                }

                // Every part matched, including the case where both sides hold only nulls and
                // empty lists for a part.
                return true;
            }
            else if (itemA == null && itemB == null)
            {
                return true;
            }
            else
            {
                if (itemA != null)
                {
                    if (IsValueNullOrEmpty(itemB, isCheckId))
                    {
                        return true;
                    }
                }
                else
                {
                    if (IsValueNullOrEmpty(itemA, isCheckId))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Returns true for null, or for a contact whose raw_id is null and whose every examined
        /// part is empty by that part's own IsValueEmptyOrNull. A null list and an empty list both
        /// pass, and a non-empty list passes only when every item in it is empty. The first part
        /// found with content returns false at once. Nickname and ringtone are not examined.
        /// </summary>
        public static bool IsValueNullOrEmpty(Contact contact, bool isCheckId)
        {
            if (contact == null)
            {
                return true;
            }
            // The row id alone is enough to make the contact non-empty, even when isCheckId is
            // false and ids are otherwise ignored.
            if (contact.raw_id != null)
            {
                return false;
            }
            // A null item inside a list counts as empty, because each IsValueEmptyOrNull returns
            // true for null.
            if (contact.addresses != null)
            {
                foreach (Contact.Address address in contact.addresses)
                {
                    if (!Contact.Address.IsValueEmptyOrNull(address, isCheckId))
                    {
                        return false;
                    }
                }
            }
            if (contact.companies != null)
            {
                foreach (Contact.Company company in contact.companies)
                {
                    if (!Contact.Company.IsValueEmptyOrNull(company, isCheckId))
                    {
                        return false;
                    }
                }
            }
            if (contact.emails != null)
            {
                foreach (Contact.Email email in contact.emails)
                {
                    if (!Contact.Email.IsValueEmptyOrNull(email, isCheckId))
                    {
                        return false;
                    }
                }
            }
            if (contact.groupsMember != null)
            {
                foreach (Contact.GroupMember groupM in contact.groupsMember)
                {
                    if (!Contact.GroupMember.IsValueEmptyOrNull(groupM, isCheckId))
                    {
                        return false;
                    }
                }
            }
            if (contact.ims != null)
            {
                foreach (Contact.InstanceMessage ims in contact.ims)
                {
                    if (!Contact.InstanceMessage.IsValueEmptyOrNull(ims, isCheckId))
                    {
                        return false;
                    }
                }
            }
            // Name, Note and Person are single objects rather than lists, so their null case is
            // handled inside their own IsValueEmptyOrNull instead of by a surrounding null check.
            if (!Contact.Name.IsValueEmptyOrNull(contact.name, isCheckId))
            {
                return false;
            }
            if (!Contact.Note.IsValueEmptyOrNull(contact.note, isCheckId))
            {
                return false;
            }
            if (!Contact.Person.IsValueEmptyOrNull(contact.person, isCheckId))
            {
                return false;
            }
            // Example: phones holding one Phone with only type 2 set gives false here, because an
            // empty phone is judged against new Phone(), whose type is 0.
            if (contact.phones != null)
            {
                foreach (Contact.Phone phone in contact.phones)
                {
                    if (!Contact.Phone.IsValueEmptyOrNull(phone, isCheckId))
                    {
                        return false;
                    }
                }
            }
            if (contact.photos != null)
            {
                foreach (Contact.Photo photo in contact.photos)
                {
                    if (!Contact.Photo.IsValueEmptyOrNull(photo, isCheckId))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Resets the person row and every list part to null. The comparisons above treat those
        /// nulls the same as empty lists.
        /// </summary>
        public void Clear()
        {
            person = null;
            companies = null;
            phones = null;
            emails = null;
            addresses = null;
            ims = null;
            photos = null;
            groupsMember = null;
        }


        /// <summary>
        /// Per-contact row of flags and account data. Every field is a string, so == compares text
        /// values rather than references.
        /// </summary>
        public class Person : IDAttribute
        {

            public String starred;
            public String times_contacted;
            public String primary_phone_id;
            public String primary_email_id;
            public String account_name;
            public String account_type;

            /// <summary>
            /// Which fields count depends on isCheckId. With it set, _id, starred, times_contacted,
            /// both primary ids and both account fields must all match between two non-null rows.
            /// Without it, only starred, account_name and account_type are compared. A null side
            /// equals a non-null side whose relevant fields are all null; in the no-id case that
            /// set is starred, times_contacted and the two account fields.
            /// </summary>
            public static bool ValueEquals(Contact.Person itemA, Contact.Person itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }

                // Null against a row with nothing set: with ids checked, every field including _id
                // and the primary ids must be null for the pair to match.
                if (isCheckId && itemA == null && itemB != null &&
                    itemB.starred == null && itemB._id == null && itemB.times_contacted == null &&
                    itemB.primary_phone_id == null && itemB.primary_email_id == null &&
                    itemB.account_name == null && itemB.account_type == null)
                {
                    return true;
                }
                if (!isCheckId && itemA == null && itemB != null &&
                    itemB.starred == null && itemB.times_contacted == null &&
                    itemB.account_name == null && itemB.account_type == null)
                {
                    return true;
                }
                if (isCheckId && itemB == null && itemA != null &&
                    itemA.starred == null && itemA._id == null && itemA.times_contacted == null &&
                    itemA.primary_phone_id == null && itemA.primary_email_id == null &&
                    itemA.account_name == null && itemA.account_type == null)
                {
                    return true;
                }
                if (!isCheckId && itemB == null && itemA != null &&
                    itemA.starred == null && itemA.times_contacted == null &&
                    itemA.account_name == null && itemA.account_type == null)
                {
                    return true;
                }

                // Example: two rows with starred "1" and the same account fields but _id "4"
                // against "9" fail this branch. The next branch accepts them when isCheckId is
                // false.
                if (isCheckId && (itemA != null && itemB != null) &&
                    (itemA._id == itemB._id) &&
                    (itemA.starred == itemB.starred) &&
                    (itemA.times_contacted == itemB.times_contacted) &&
                    (itemA.primary_phone_id == itemB.primary_phone_id) &&
                    (itemA.primary_email_id == itemB.primary_email_id) &&
                    (itemA.account_name == itemB.account_name) &&
                    (itemA.account_type == itemB.account_type))
                {
                    return true;
                }
                if (!isCheckId && (itemA != null && itemB != null) && (itemA.starred == itemB.starred   && (itemA.account_name == itemB.account_name) && (itemA.account_type == itemB.account_type)))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Compares the item with new Person(), whose fields are all null. An item is therefore
            /// empty when every field that ValueEquals looks at under the given isCheckId is null.
            /// Without ids, only starred and the two account fields decide.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Person item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }

                Contact.Person person = new Contact.Person();
                return ValueEquals(item, person, isCheckId);
            }

        }



        /// <summary>
        /// 公司
        /// </summary>
        public class Company : IDAttribute
        {

            public String name;
            public int type;
            public String label;


            /// <summary>
            /// Null and empty lists are interchangeable. Otherwise both lists need the same count,
            /// and items must match at the same index, so order matters: [work, home] against
            /// [home, work] is false. The list ValueEquals of Phone, Email, Address,
            /// InstanceMessage, Photo and GroupMember have this same shape.
            /// </summary>
            public static bool ValueEquals(List<Contact.Company> itemA, List<Contact.Company> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                // Exactly one list is null and the other has items, so they cannot match.
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.Company.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Two nulls are equal and one null is not. Otherwise name, type and label must match,
            /// and _id as well when isCheckId is true.
            /// </summary>
            public static bool ValueEquals(Contact.Company itemA, Contact.Company itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.name == itemB.name) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                if (!isCheckId && (itemA.name == itemB.name) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// An item is empty when it equals new Company(): name and label null, type 0, and _id
            /// null as well under isCheckId. A company with only type 1 set is therefore not empty.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Company item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.Company company = new Contact.Company();
                return ValueEquals(item, company, isCheckId);
            }

            /// <summary>
            /// CUSTOM has the value 0, the same value a new Company's int type field starts with.
            /// </summary>
            public enum Type
            {
                CUSTOM = 0,
                WORK = 1,
                OTHER = 2
            }

        }


        /// <summary>
        /// A contact's single note. Only value, and _id under isCheckId, take part in its checks.
        /// </summary>
        public class Note : IDAttribute
        {
            public String value;
            /// <summary>
            /// A null item, or an item whose value is null (and whose _id is also null when
            /// isCheckId is set), counts as empty.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Note item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                if (isCheckId && item._id == null && item.value == null)
                {
                    return true;
                }
                if (!isCheckId && item.value == null)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Unlike the list-item types, a null note equals a non-null note that
            /// IsValueEmptyOrNull would call empty. So a missing note and an empty note object
            /// compare equal either way round.
            /// </summary>
            public static bool ValueEquals(Contact.Note itemA, Contact.Note itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (isCheckId && itemA == null &&
                   itemB != null && itemB.value == null && itemB._id == null)
                {
                    return true;
                }
                if (!isCheckId && itemA == null &&
                   itemB != null && itemB.value == null)
                {
                    return true;
                }
                if (isCheckId && itemB == null &&
                   itemA != null && itemA.value == null && itemA._id == null)
                {
                    return true;
                }
                if (!isCheckId && itemB == null &&
                   itemA != null && itemA.value == null)
                {
                    return true;
                }
                if (isCheckId && (itemA != null && itemB != null) && (itemA._id == itemB._id) && (itemA.value == itemB.value))
                {
                    return true;
                }
                if (!isCheckId && (itemA != null && itemB != null) && (itemA.value == itemB.value))
                {
                    return true;
                }
                return false;
            }

        }



        /// <summary>
        /// Follows the same rules as Note, applied to the name's value and _id.
        /// </summary>
        public class Name : IDAttribute
        {
            public String value;
            public static bool IsValueEmptyOrNull(Contact.Name item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                if (isCheckId && item._id == null && item.value == null)
                {
                    return true;
                }
                if (!isCheckId && item.value == null)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Example with isCheckId true: null against a Name with value null but _id "3" is
            /// false. With isCheckId false the same pair is true.
            /// </summary>
            public static bool ValueEquals(Contact.Name itemA, Contact.Name itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (isCheckId && itemA == null &&
                   itemB != null && itemB.value == null && itemB._id == null)
                {
                    return true;
                }
                if (!isCheckId && itemA == null &&
                   itemB != null && itemB.value == null)
                {
                    return true;
                }
                if (isCheckId && itemB == null &&
                   itemA != null && itemA.value == null && itemA._id == null)
                {
                    return true;
                }
                if (!isCheckId && itemB == null &&
                   itemA != null && itemA.value == null)
                {
                    return true;
                }
                if (isCheckId && (itemA != null && itemB != null) && (itemA._id == itemB._id) && (itemA.value == itemB.value))
                {
                    return true;
                }
                if (!isCheckId && (itemA != null && itemB != null) && (itemA.value == itemB.value))
                {
                    return true;
                }
                return false;
            }

        }


        /// <summary>
        /// Phone entry of a contact: number text, an int type, and a label.
        /// </summary>
        public class Phone : IDAttribute
        {
            public String number;
            public int type;
            public String label;

            public static bool ValueEquals(List<Contact.Phone> itemA, List<Contact.Phone> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.Phone.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// number, type and label must match, and _id as well under isCheckId. Two nulls are
            /// equal and one null is not.
            /// </summary>
            public static bool ValueEquals(Contact.Phone itemA, Contact.Phone itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.number == itemB.number) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                if (!isCheckId && (itemA.number == itemB.number) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// new Phone() has type 0, which is CUSTOM rather than NOTSET (-1). A phone whose only
            /// set field is type -1 is therefore not empty.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Phone item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.Phone phone = new Contact.Phone();
                return ValueEquals(item, phone, isCheckId);
            }

            /// <summary>
            /// NOTSET is -1, below the run from 0 that the other kinds use.
            /// </summary>
            public enum Type
            {
                NOTSET = -1 ,
                CUSTOM = 0,
                HOME = 1,
                MOBILE = 2,
                WORK = 3,
                FAX_WORK = 4,
                FAX_HOME = 5,
                PAGER = 6,
                OTHER = 7
            }
        }



        /// <summary>
        /// Email entry of a contact: address text, an int type, and a label.
        /// </summary>
        public class Email : IDAttribute
        {
            public String address;
            public int type;
            public String label;

            public static bool ValueEquals(List<Contact.Email> itemA, List<Contact.Email> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.Email.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// address, type and label must match, and _id as well under isCheckId.
            /// </summary>
            public static bool ValueEquals(Contact.Email itemA, Contact.Email itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.address == itemB.address) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                if (!isCheckId && (itemA.address == itemB.address) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Empty means equal to new Email(): address and label null and type 0, with _id null
            /// too under isCheckId.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Email item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.Email mail = new Contact.Email();
                return ValueEquals(item, mail, isCheckId);
            }

            public enum Type
            {
                CUSTOM = 0,
                HOME = 1,
                WORK = 2,
                OTHER = 3
            }

        }



        /// <summary>
        /// Postal address entry; addr holds the address as a single string.
        /// </summary>
        public class Address : IDAttribute
        {
            public String addr;
            public int type;
            public String label;

            public static bool ValueEquals(List<Contact.Address> itemA, List<Contact.Address> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.Address.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// addr, type and label must match, and _id as well under isCheckId.
            /// </summary>
            public static bool ValueEquals(Contact.Address itemA, Contact.Address itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.addr == itemB.addr) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                if (!isCheckId && (itemA.addr == itemB.addr) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Empty means equal to new Address(): addr and label null and type 0, with _id null
            /// too under isCheckId.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Address item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.Address address = new Contact.Address();
                return ValueEquals(item, address, isCheckId);
            }

            public enum Type
            {
                CUSTOM = 0,
                HOME = 1,
                WORK = 2,
                OTHER = 3
            }

        }



        /// <summary>
        /// 即时通讯
        /// </summary>
        public class InstanceMessage : IDAttribute
        {

            public const String AUXPREFIX = "pre:";

            /// <summary>
            /// Instant-message entry; msg, type, label and aux all take part in comparisons.
            /// </summary>
            public String msg;
            public int type;
            public String label;
            public String aux;

            public static bool ValueEquals(List<Contact.InstanceMessage> itemA, List<Contact.InstanceMessage> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.InstanceMessage.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }


            /// <summary>
            /// msg, aux, type and label must match, and _id as well under isCheckId. Two nulls are
            /// equal and one null is not.
            /// </summary>
            public static bool ValueEquals(Contact.InstanceMessage itemA, Contact.InstanceMessage itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.msg == itemB.msg) && (itemA.aux == itemB.aux) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                if (!isCheckId && (itemA.msg == itemB.msg) && (itemA.aux == itemB.aux) && (itemA.type == itemB.type) && (itemA.label == itemB.label))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Empty means equal to new InstanceMessage(): msg, aux and label null and type 0, with
            /// _id null too under isCheckId.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.InstanceMessage item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.InstanceMessage ims = new Contact.InstanceMessage();
                return ValueEquals(item, ims, isCheckId);
            }

            /// <summary>
            /// CUSTOM is -1; the other members count up from 0 in the order listed.
            /// </summary>
            public enum Aux_Type
            {
                CUSTOM = -1, AIM = 0, MSN = 1, YAHOO = 2, SKYPE = 3, QQ = 4, GOOGLE_TALK = 5, ICQ = 6, JABBER = 7, NETMEETING = 8
            }

            public enum Type
            {
                CUSTOM = 0,
                HOME = 1,
                WORK = 2,
                OTHER = 3
            }

        }



        /// <summary>
        /// 头像
        /// </summary>
        public class Photo : IDAttribute
        {
            /// <summary>
            /// path names an image file on disk that the photo comparison may load. data is
            /// compared as plain text.
            /// </summary>
            public String path;
            public String data;

            public static bool ValueEquals(List<Contact.Photo> itemA, List<Contact.Photo> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.Photo.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Two photos first match when path and data are equal, plus _id under isCheckId. If
            /// they differ but both paths are set, both files are loaded and compared byte by byte.
            /// That second step ignores data and _id, so two photos with different ids still match
            /// when their files give the same bytes.
            /// </summary>
            public static bool ValueEquals(Contact.Photo itemA, Contact.Photo itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (isCheckId && (itemA._id == itemB._id) && (itemA.path == itemB.path) && (itemA.data == itemB.data))
                {
                    return true;
                }
                if (!isCheckId && (itemA.path == itemB.path) && (itemA.data == itemB.data))
                {
                    return true;
                }

                // Reached only when the field comparison failed and both paths are non-null.
                if ((itemA.path != null) && (itemB.path != null))
                {
                    try
                    {
                        Byte[] dataBytes;
                        Byte[] dataBytesd;
                        // The using blocks dispose each Image once its bytes have been taken, so
                        // the files are not kept open by this comparison.
                        using (System.Drawing.Image imageA = System.Drawing.Image.FromFile(itemA.path))
                        {
                            dataBytes = TypeConvert.Image2Bytes(imageA);
                        }
                        using (System.Drawing.Image imageB = System.Drawing.Image.FromFile(itemB.path))
                        {
                            dataBytesd = TypeConvert.Image2Bytes(imageB);
                        }
                        // If either conversion returns null or the byte lengths differ, control
                        // falls to the final return false.
                        if (dataBytes != null && dataBytesd != null)
                        {
                            if (dataBytes.Length == dataBytesd.Length)
                            {
                                // The first differing byte ends with false; equal length and equal
                                // bytes give true.
                                for (int ia = 0; ia < dataBytes.Length; ia++)
                                {
                                    if (dataBytes[ia] != dataBytesd[ia])
                                    {
                                        return false;
                                    }
                                }
                                return true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return false;
            }

            /// <summary>
            /// new Photo() has a null path, so the file fallback in ValueEquals is never reached
            /// here. An item is empty when path and data are null, with _id null too under
            /// isCheckId.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.Photo item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.Photo photo = new Contact.Photo();
                return ValueEquals(item, photo, isCheckId);
            }

        }



        /// <summary>
        /// 群组
        /// </summary>
        public class GroupMember : IDAttribute
        {
            /// <summary>
            /// Id of the group this membership points to.
            /// </summary>
            public String group_id;
            public String personID;

            public static bool ValueEquals(List<Contact.GroupMember> itemA, List<Contact.GroupMember> itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null && itemB != null && itemB.Count == 0)
                {
                    return true;
                }
                if (itemB == null && itemA != null && itemA.Count == 0)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }

                if (itemA.Count == itemB.Count)
                {
                    for (int ia = 0; ia < itemA.Count; ia++)
                    {
                        if (!Contact.GroupMember.ValueEquals(itemA[ia], itemB[ia], isCheckId))
                        {
                            return false;
                        }

                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// With isCheckId set, _id, group_id and personID must all match. Without it only
            /// group_id is compared, so memberships of the same group with different personID
            /// values are equal.
            /// </summary>
            public static bool ValueEquals(Contact.GroupMember itemA, Contact.GroupMember itemB, bool isCheckId)
            {
                if (itemA == null && itemB == null)
                {
                    return true;
                }
                if (itemA == null || itemB == null)
                {
                    return false;
                }
                if (isCheckId && (itemA._id == itemB._id) && (itemA.group_id == itemB.group_id) && (itemA.personID == itemB.personID))
                {
                    return true;
                }
                if (!isCheckId && (itemA.group_id == itemB.group_id))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Empty means equal to new GroupMember(). Under isCheckId that needs _id, group_id and
            /// personID all null; without it, only a null group_id is needed.
            /// </summary>
            public static bool IsValueEmptyOrNull(Contact.GroupMember item, bool isCheckId)
            {
                if (item == null)
                {
                    return true;
                }
                Contact.GroupMember groupMem = new Contact.GroupMember();
                return ValueEquals(item, groupMem, isCheckId);
            }

        }

        /// <summary>
        /// nickname and ringtone take no part in ValueEquals, IsValueNullOrEmpty or Clear.
        /// CleanContactsInfoId does clear nickname's _id.
        /// </summary>
        public NickName nickname;
        public Ringtone ringtone;

        /// <summary>
        /// Clears the row ids of the contact and of all its parts, so that each part is written as
        /// a new row.
        /// </summary>
        public static void CleanContactsInfoId(ref Contact contact)
        {
            if (contact == null)
            {
                return;
            }
            // Clears the contact's own row id before the ids of its parts.
            contact.raw_id = null;
            // Single parts are added directly even when null; the null check in the final loop
            // skips them.
            List<IDAttribute> parts = new List<IDAttribute> { contact.person, contact.name, contact.note, contact.nickname };
            // The lists have different element types, so they are walked through the non-generic
            // IEnumerable. Their items are cast to IDAttribute, from which every one of these
            // element types derives. Null lists are skipped.
            foreach (System.Collections.IEnumerable list in new System.Collections.IEnumerable[] { contact.companies, contact.phones, contact.emails, contact.addresses, contact.ims, contact.photos, contact.groupsMember })
            {
                if (list != null)
                {
                    parts.AddRange(list.Cast<IDAttribute>());
                }
            }
            // Every collected part has its _id cleared in place, so the caller's objects change
            // through the shared references. Ringtone does not derive from IDAttribute and keeps
            // its fields.
            foreach (IDAttribute part in parts)
            {
                if (part != null)
                {
                    part._id = null;
                }
            }
        }

        /// <summary>
        /// Nickname row of a contact; type is the phone's nickname type column.
        /// </summary>
        public class NickName : IDAttribute
        {
            public String name;
            /// <summary>
            /// Unlike the other part types, type here is the nested enum rather than an int.
            /// </summary>
            public Type type;
            public String label;

            public enum Type
            {
                CUSTOM = 0,
                CUSTOM_TYPE = 1,
                USER_DEFINE = 2
            }
        }

        /// <summary>
        /// A ringtone of the phone (internal or external storage), or the one set for a contact.
        /// </summary>
        public class Ringtone
        {
            public String ringtone_id;
            public String uri_id;
            public String title;
            public String displayName;
            public bool isInternal;
            public String contact_id;
        }
    }
}
