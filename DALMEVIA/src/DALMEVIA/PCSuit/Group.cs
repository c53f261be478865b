/*
 * Describes a contact group tied to an account and compares groups by value. The list ValueEquals
 * treats null and empty lists as equal and otherwise pairs groups by position, passing each pair
 * to the item ValueEquals. The item comparison always includes _id, because there is no isCheckId
 * switch here. IsValueEmptyOrNull counts a group as empty when it matches a freshly constructed
 * Group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit
{
    public class Group : IDAttribute
    {
        public String name;
        public String system_id; //ContactsContract.Groups.SYSTEM_ID　

        public String should_sync;

        public String account_name;
        public String account_type;

        /// <summary>
        /// Display colour of the group (one of ContactsInfoProvider.GROUP_COLOR_RGB).
        /// </summary>
        public String color_rgb;

        /// <summary>
        /// The phone's system groups (system_id column); Contacts is "My Contacts".
        /// </summary>
        public enum SystemID
        {
            /// <summary>
            /// The members take the values 0 to 3 in the order listed.
            /// </summary>
            Contacts,
            Friends,
            Family,
            Coworkers
        }


        /// <summary>
        /// Example: [Family, Friends] against [Friends, Family] is false, since items are matched
        /// at the same index. Lists of different counts are false, and a null list equals an empty
        /// one.
        /// </summary>
        public static bool ValueEquals(List<Group> itemA, List<Group> itemB)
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
                    if (!Group.ValueEquals(itemA[ia], itemB[ia]))
                    {
                        return false;
                    }

                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// _id, name, system_id, should_sync and the two account fields must all match. color_rgb
        /// is not compared, so groups that differ only in colour are equal.
        /// </summary>
        public static bool ValueEquals(Group itemA, Group itemB)
        {
            if (itemA == null && itemB == null)
            {
                return true;
            }
            if (itemA == null || itemB == null)
            {
                return false;
            }
            if ((itemA._id == itemB._id) &&
                (itemA.name == itemB.name) &&
                (itemA.system_id == itemB.system_id) &&
                (itemA.should_sync == itemB.should_sync) &&
                (itemA.account_name == itemB.account_name) &&
                (itemA.account_type == itemB.account_type))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// new Group() has every field null, so a group counts as empty only when all compared
        /// fields, _id included, are null.
        /// </summary>
        public static bool IsValueEmptyOrNull(Group item)
        {
            if (item == null)
            {
                return true;
            }
            Group phone = new Group();
            return ValueEquals(item, phone);
        }


    }
}
