/*
 * Holds Android contact content URI and data-row MIME type strings, together with the ids of four
 * built-in contact groups. A helper swaps those group ids for localized display names read from
 * the project's resource strings.
 */
namespace DALMEVIA.PCSuit.Consts
{
    using CoreUtils.Properties;

    /// <summary>
    /// 和系统Contact数据相关的常量
    /// </summary>
    public static class AndroidMimeType
    {
        /// <summary>
        /// 在约束查询中用到的Persons table的Contents Uri string
        /// </summary>
        public const string L3_Person = "content://contacts/people";
        // 在 CONTRACT_COLUMNS_XXX 中用到的Mime类型“字符串”
        public const string L5_RawContact = "vnd.android.cursor.item/raw_contact";
        public const string L5_Name = "vnd.android.cursor.item/name";
        public const string L5_Note = "vnd.android.cursor.item/note";
        public const string L5_Org = "vnd.android.cursor.item/organization";
        public const string L5_Phone = "vnd.android.cursor.item/phone_v2";
        public const string L5_Email = "vnd.android.cursor.item/email_v2";
        public const string L5_IM = "vnd.android.cursor.item/im";
        public const string L5_Addr = "vnd.android.cursor.item/postal-address_v2";
        public const string L5_Photo = "vnd.android.cursor.item/photo";
        public const string L5_GroupMember = "vnd.android.cursor.item/group_membership";
        public const string L5_Group = "vnd.android.cursor.item/group";
        public const string Invalid = "Invalid";

        /// <summary>
        /// System ids of the built-in groups that ChangeGroupShowName recognizes; a match must be
        /// exact, including case.
        /// </summary>
        public const string SystemGroup_MyContact = "Contacts";
        public const string SystemGroup_Family = "Family";
        public const string SystemGroup_Friends = "Friends";
        public const string SystemGroup_Coworkers = "Coworkers";

        /// <summary>
        /// Compares system_id with ordinal string equality against the four system ids and returns
        /// the matching localized resource text. Any other id, null included, returns groupName
        /// unchanged, so user-made groups keep their own names: "Family" gives Family_Group_Text,
        /// while "family" gives groupName.
        /// </summary>
        public static string ChangeGroupShowName(string system_id, string groupName)
        {
            if (system_id == AndroidMimeType.SystemGroup_MyContact)
            {
                return ResourcesCoreUtils.My_Contacts_Group_Text;
            }
            else if (system_id == AndroidMimeType.SystemGroup_Family)
            {
                return ResourcesCoreUtils.Family_Group_Text;
            }
            else if (system_id == AndroidMimeType.SystemGroup_Friends)
            {
                return ResourcesCoreUtils.Friends_Group_Text;
            }
            else if (system_id == AndroidMimeType.SystemGroup_Coworkers)
            {
                return ResourcesCoreUtils.Coworkers_Group_Text;
            }
            else
            {
                return groupName;
            }
        }
        
    }
}
