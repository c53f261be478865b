/*
 * String constants for Android contact data: a legacy content URI, item MIME types for contact
 * data rows, a placeholder for an invalid value, and names of built-in contact groups.
 */
namespace DALMEVIA.PCSuit
{
	public static class AndroidMimeType
	{
		/// <summary>
		/// Content URI of the people table in the older Android contacts provider.
		/// </summary>
		public const string  L3_Person          = "content://contacts/people";


		/// <summary>
		/// Item MIME types that name each kind of contact data row, such as raw contact, name,
		/// phone, email, address, photo and group membership.
		/// </summary>
		public const string  L5_RawContact = "vnd.android.cursor.item/raw_contact";
		public const string  L5_Name          = "vnd.android.cursor.item/name";
		public const string  L5_Note          = "vnd.android.cursor.item/note";
		public const string  L5_Org            = "vnd.android.cursor.item/organization";
		public const string  L5_Phone         = "vnd.android.cursor.item/phone_v2";
		public const string  L5_Email          = "vnd.android.cursor.item/email_v2";
		public const string  L5_IM              = "vnd.android.cursor.item/im";
		public const string  L5_Addr            = "vnd.android.cursor.item/postal-address_v2";
		public const string  L5_Photo         = "vnd.android.cursor.item/photo";
		public const string  L5_GroupMember  = "vnd.android.cursor.item/group_membership";
		public const string  L5_Group          = "vnd.android.cursor.item/group";

		public const string  Invalid = "Invalid";

		/// <summary>
		/// Names of the built-in contact groups.
		/// </summary>
		public const string  SystemGroup_MyContact  = "Contacts";
		public const string  SystemGroup_Family         = "Family";
		public const string  SystemGroup_Friends        = "Friends";
		public const string  SystemGroup_Coworkers    = "Coworkers";
	}
}
