/*
 * Holds Android contact string constants: one content URI, a set of vnd.android.cursor.item MIME
 * types for contact data rows, and an Invalid marker. ChangeGroupShowName maps the four
 * SystemGroup_* identifiers to localized names from the ResourcesCoreUtils resources and passes
 * every other name through, so callers can display a group without knowing whether it is a system
 * group.
 */
namespace CoreUtils.Consts
{
    public static class AndroidMimeType
    {
        public const string L3_Person = "content://contacts/people";

        public const string L5_RawContact = "vnd.android.cursor.item/raw_contact";
        
        public const string L5_Name = "vnd.android.cursor.item/name";
        public const string L5_NickName = "vnd.android.cursor.item/nickname";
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

        #region SystemGroup

        /// <summary>
        /// version 1.2
        /// </summary>
        public const string SystemGroup_MyContact = "Contacts";

        public const string SystemGroup_Family = "Family";

        public const string SystemGroup_Friends = "Friends";

        public const string SystemGroup_Coworkers = "Coworkers";

        /// <summary>
        /// Returns a new Group Name if it is a system group(version 1.2).Or, returns the old
        /// group name.
        /// System group names see SystemGroup_*
        /// </summary>
        /// <param name="system_id"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static string ChangeGroupShowName(string system_id, string groupName)
        {
            // Matching uses C# string ==, which is ordinal and case-sensitive: "Family" returns
            // Family_Group_Text whatever groupName is, while "family" or a null system_id falls
            // through to groupName.
            if (system_id == SystemGroup_MyContact)
            {//系统联系组:我的联系人
                return Properties.ResourcesCoreUtils.My_Contacts_Group_Text;
            }
            else if(system_id == SystemGroup_Family)
            {
                return Properties.ResourcesCoreUtils.Family_Group_Text;
            }
            else if(system_id == SystemGroup_Friends)
            {
                return Properties.ResourcesCoreUtils.Friends_Group_Text;
            }
            else if(system_id == SystemGroup_Coworkers)
            {
                return Properties.ResourcesCoreUtils.Coworkers_Group_Text;
            }
            else
            {
                // Returned exactly as given, so a null groupName yields null.
                return groupName;
            }
        }
        #endregion
    }
}
