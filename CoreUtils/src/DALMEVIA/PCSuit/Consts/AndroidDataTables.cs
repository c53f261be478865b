/*
 * Keeps one lazily created instance that maps every Type value except Invalid to a
 * TableQueryModel. Each model holds an Android content URI, two pairs of column-name and
 * column-type arrays, and the Type tag itself. The first call to getInstance runs the private
 * constructor, which calls initTable. initTable fills the Hashtable, copies its keys into
 * theTableList and then runs validateMetaTable. GetTable and the static shortcut properties all
 * read that same Hashtable and cast the stored object back to TableQueryModel. Nothing in this
 * class adds or removes table entries after construction, so every reader sees the same twenty
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Model;

namespace DALMEVIA.PCSuit.Consts
{
    public class AndroidDataTables
    {
        /// <summary>
        /// Stays null until the first getInstance call. If the constructor throws, the assignment
        /// never happens, so it stays null and the next call builds everything again from scratch.
        /// </summary>
        private static AndroidDataTables _instance = null;

        /// <summary>
        /// Creates the instance on first use and returns that same object on every later call.
        /// Every static property below goes through here, so touching any of them triggers the full
        /// table build.
        /// </summary>
        public static AndroidDataTables getInstance()
        {
            if (_instance == null)
                _instance = new AndroidDataTables();
            return _instance;
        }

        /// <summary>
        /// Values 0 to 19 each get exactly one entry in initTable, but Invalid (20) gets none.
        /// GetTable(Type.Invalid) therefore returns null, because a Hashtable indexer yields null
        /// for a missing key. The numbers are explicit, so reordering the members does not shift
        /// them.
        /// </summary>
        public enum Type
        {
            L3_People = 0,
            L3_Company = 1,
            L3_Phone = 2,
            L3_Contact_Methods = 3,
            L3_Photo = 4,
            L3_GroupName = 5,
            L3_GroupMember = 6,
            L5_ContactsContractData = 7,
            L5_RawContacts = 8,
            L5_ContactsGroup = 9,
            L5_ContactsAccount = 10,
            SMSList = 11,
            VideoList = 12,
            VideoImageThumbnail = 13,
            ImageList = 14,
            ImageThumbnail = 15,
            SNS_Accouts = 16,
            SNS_Friends = 17,
            SNS_Relation = 18,
            CallLogs = 19,
            Invalid = 20
        }


        /// <summary>
        /// Keyed by Type and valued by TableQueryModel. As a non-generic Hashtable it stores values
        /// as object, which is why every reader casts. It is built once in initTable.
        /// </summary>
        Hashtable theMetaTable = null;
        /// <summary>
        /// Filled from theMetaTable.Keys only after all adds succeed, so it holds the same twenty
        /// Type values as the table.
        /// </summary>
        List<Type> theTableList = null;

        /* Android Contacts MetaData */
        public static List<string> UnHandleGroupName = new List<string>(new string[] { "Favorites", "Starred in Android" });
        /// <summary>
        /// Registers one TableQueryModel per Type. Within each pair, the name and type arrays match
        /// by position: for L3_People, "primary_phone" sits at index 3 of the first name array and
        /// its "string" at index 3 of the first type array. Adding a column therefore means
        /// inserting into both arrays at the same index. The type strings used here are "string",
        /// "int", "long" and "bytes".
        /// </summary>
        private void initTable()
        {
            theMetaTable = new Hashtable();

            try
            {
                theMetaTable.Add(Type.L3_People, new TableQueryModel(
                                                        "content://contacts/people",
                                                        new string[] { "name", "notes", "starred", "primary_phone" },
                                                        new string[] { "string", "string", "string", "string" },
                                                        new string[] { "_id", "name", "notes", "starred", "times_contacted", "primary_phone" },
                                                        new string[] { "string", "string", "string", "string", "string", "string" },
                                                        Type.L3_People
                                                        ));
                theMetaTable.Add(Type.L3_Company, new TableQueryModel(
                                                        "content://contacts/organizations",
                                                        new string[] { "company", "type", "person", "label" },
                                                        new string[] { "string", "string", "string", "string" },
                                                        new string[] { "_id", "company", "type", "person", "label" },
                                                        new string[] { "string", "string", "string", "string", "string" },
                                                        Type.L3_Company));
                theMetaTable.Add(Type.L3_Phone, new TableQueryModel(
                                                        "content://contacts/phones",
                                                        new string[] { "number", "type", "person", "label" },
                                                        new string[] { "string", "string", "string", "string" },
                                                        new string[] { "_id", "number", "type", "person", "label" },
                                                        new string[] { "string", "string", "string", "string", "string" },
                                                        Type.L3_Phone));
                // The two pairs need not share column order: "person" is at index 2 of the first
                // name array but at index 5 of the second. Match columns across pairs by name, not
                // by index.
                theMetaTable.Add(Type.L3_Contact_Methods, new TableQueryModel(
                                                        "content://contacts/contact_methods",
                                                        new string[] { "data", "kind", "person", "type", "aux_data", "label" },
                                                        new string[] { "string", "string", "string", "string", "string", "string" },
                                                        new string[] { "_id", "data", "kind", "type", "aux_data", "person", "label" },
                                                        new string[] { "string", "string", "string", "string", "string", "string", "string" },
                                                        Type.L3_Contact_Methods));
                // The "data" column is typed "bytes" in both pairs. It is the only L3 column whose
                // type is not "string".
                theMetaTable.Add(Type.L3_Photo, new TableQueryModel(
                                                        "content://contacts/photos",
                                                        new string[] { "data", "person" },
                                                        new string[] { "bytes", "string" },
                                                                                                    new string[] { "_id", "data", "person" },
                                                        new string[] { "string", "bytes", "string" },
                                                        Type.L3_Photo));
                theMetaTable.Add(Type.L3_GroupName, new TableQueryModel(
                                                        "content://contacts/groups",
                                                        new string[] { "name", "should_sync", "system_id" },
                                                        new string[] { "string", "string", "string" },
                                                                                                    new string[] { "_id", "name", "system_id", "should_sync" },
                                                        new string[] { "string", "string", "string", "string" },
                                                        Type.L3_GroupName));
                theMetaTable.Add(Type.L3_GroupMember, new TableQueryModel(
                                                        "content://contacts/groupmembership",
                                                        new string[] { "group_id", "person" },
                                                        new string[] { "string", "string" },
                                                                                                    new string[] { "_id", "group_id", "person" },
                                                        new string[] { "string", "string", "string" },
                                                        Type.L3_GroupMember));


                // The first array has ten columns and the second twelve, the extra two being _id
                // and contact_id. data15 is typed "bytes" in both pairs.
                theMetaTable.Add(Type.L5_ContactsContractData, new TableQueryModel(
                                  "content://com.android.contacts/data",
                                  new string[] { "raw_contact_id", "mimetype", "is_primary", "is_super_primary", "data1", "data2", "data3", "data5", "data6", "data15" },
                                  new string[] { "int", "string", "int", "string", "string", "string", "string", "string", "string", "bytes" },
                                  new string[] { "_id", "raw_contact_id","contact_id", "mimetype", "is_primary", "is_super_primary", "data1", "data2", "data3", "data5", "data6", "data15" },
                                  new string[] { "int", "int","int", "string", "int", "int", "string", "string", "string", "string", "string", "bytes" },
                                  Type.L5_ContactsContractData));
                // The two name arrays hold different column sets: display_name appears only in the
                // first, while _id and times_contacted appear only in the second.
                theMetaTable.Add(Type.L5_RawContacts, new TableQueryModel(
                                  "content://com.android.contacts/raw_contacts",
                                  new string[] { "display_name", "starred", "account_name", "account_type" },
                                  new string[] { "string", "string", "string", "string" },
                                  new string[] { "_id", "times_contacted", "starred", "account_name", "account_type" },
                                  new string[] { "string", "string","string", "string", "string" },
                                  Type.L5_RawContacts));
                theMetaTable.Add(Type.L5_ContactsGroup, new TableQueryModel(
                                  "content://com.android.contacts/groups",
                                  new string[] { "title", "should_sync", "account_name", "account_type", "system_id", "group_visible", "notes" },
                                  new string[] { "string", "string", "string", "string", "string", "string", "string" },
                                   new string[] { "_id", "title", "system_id", "deleted", "should_sync", "account_name", "account_type"},
                                   new string[] { "string", "string", "string", "int", "string", "string", "string" },
                                  Type.L5_ContactsGroup));
                // Passes null for the first name and type arrays, as do VideoImageThumbnail,
                // ImageThumbnail and CallLogs. Code reading the first pair gets null for these
                // four Types.
                theMetaTable.Add(Type.L5_ContactsAccount, new TableQueryModel(
                                  "content://com.android.contacts/settings",
                                  null,
                                  null,
                                   new string[] { "account_name", "account_type", "should_sync", "ungrouped_visible" },
                                   new string[] { "string", "string", "int", "int" },
                                  Type.L5_ContactsAccount));

                // "date" is typed "long" in both pairs, and every other column is "string".
                theMetaTable.Add(Type.SMSList, new TableQueryModel(
                                                        "content://sms",
                                                        new string[] { "address", "person", "date", "read", "status", "type", "subject", "body" },
                                                        new string[] { "string", "string", "long", "string", "string", "string", "string", "string" },
                                                        new string[] { "_id", "address", "person", "date", "read", "status", "type", "subject", "body" },
                                                        new string[] { "string", "string", "string", "long", "string", "string", "string", "string", "string" },
                                                        Type.SMSList));
                // The second pair holds all six of the first's columns plus _id and seven more, 14
                // in total.
                theMetaTable.Add(Type.VideoList, new TableQueryModel(
                                                        "content://media/external/video/media",
                                                        new string[] { "_display_name", "title", "_data", "tags", "category", "date_added" },
                                                        new string[] { "string", "string", "string", "string", "string", "int" },
                                                        new string[] { "_id", "_display_name", "mime_type", "_size", "title", "datetaken", "description", "duration", "_data", "date_added", "date_modified", "resolution", "tags", "category" },
                                                        new string[] { "string", "string", "string", "int", "string", "long", "string", "long", "string", "long", "long", "string", "string", "string" },
                                                        Type.VideoList));
                theMetaTable.Add(Type.VideoImageThumbnail, new TableQueryModel(
                                                        "content://media/external/video/thumbnails",
                                                        null,
                                                        null,
                                                        new string[] { "_id", "_data", "video_id", "kind" },
                                                        new string[] { "int", "string", "string", "int" },
                                                        Type.VideoImageThumbnail));

                // The first array lists 5 columns and the second 13, including latitude, longitude
                // and orientation.
                theMetaTable.Add(Type.ImageList, new TableQueryModel(
                                                        "content://media/external/images/media",
                                                        new string[] { "_display_name", "title", "_data", "date_added", "description" },
                                                        new string[] { "string", "string", "string", "long", "string" },
                                                        new string[] { "_id", "_display_name", "mime_type", "_size", "title", "datetaken", "description", "_data", "latitude", "longitude", "orientation", "date_added", "date_modified" },
                                                        new string[] { "string", "string", "string", "int", "string", "long", "string", "string", "string", "string", "int", "string", "string" },
                                                        Type.ImageList));
                theMetaTable.Add(Type.ImageThumbnail, new TableQueryModel(
                                                        "content://media/external/images/thumbnails",
                                                        null,
                                                        null,
                                                        new string[] { "_id", "_data", "image_id", "kind", "height", "width" },
                                                        new string[] { "int", "string", "string", "int", "string", "string" },
                                                        Type.ImageThumbnail));

                // The SNS entries use a provider authority separate from the contacts, SMS and
                // media URIs. sns_type is the only "int" column in this entry.
                theMetaTable.Add(Type.SNS_Accouts, new TableQueryModel(
                                                        "content://com.iworks.providers.sns/accounts",
                                                        new string[] { "sns_username", "sns_passward", "sns_type", "head" },
                                                        new string[] { "string", "string", "int", "string" },
                                                        new string[] { "_id", "sns_username", "sns_passward", "sns_type", "head" },
                                                        new string[] { "string", "string", "string", "int", "string" },
                                                        Type.SNS_Accouts));

                // issync and sns_type are typed "int" in both pairs; every other column is
                // "string".
                theMetaTable.Add(Type.SNS_Friends, new TableQueryModel(
                                                        "content://com.iworks.providers.sns/friends",
                                                        new string[] { "username", "friend_id", "name", "image", "birthday", "timestamp", "issync", "sns_type" },
                                                        new string[] { "string", "string", "string", "string", "string", "string", "int", "int" },
                                                        new string[] { "_id", "username", "friend_id", "name", "image", "birthday", "timestamp", "issync", "sns_type" },
                                                        new string[] { "string", "string", "string", "string", "string", "string", "string", "int", "int" },
                                                        Type.SNS_Friends));

                // contact_id and raw_contact_id here carry the same names as columns of the
                // L5_ContactsContractData entry.
                theMetaTable.Add(Type.SNS_Relation, new TableQueryModel(
                                                        "content://com.iworks.providers.sns/relation",
                                                        new string[] { "contact_id", "raw_contact_id", "friend_id", "sns_type", "addtime" },
                                                        new string[] { "string", "string", "string", "int", "string" },
                                                        new string[] { "_id", "contact_id", "raw_contact_id", "friend_id", "sns_type", "addtime" },
                                                        new string[] { "string", "string", "string", "string", "int", "string" },
                                                        Type.SNS_Relation));
                // Here "date" is typed long, as the SMS table types its date.
                theMetaTable.Add(Type.CallLogs, new TableQueryModel(
                  "content://call_log/calls",
                  null,
                  null,
                  new string[] { "_id", "name", "numberlabel", "numbertype", "date", "duration", "new", "number", "type" },
                  new string[] { "string", "string", "string", "string", "long", "int", "int", "string", "int" },
                  Type.CallLogs
                       ));

                // Hashtable enumeration order is unspecified. The list order therefore need not
                // follow the enum values or the order of the adds, so callers should not rely on
                // index positions.
                theTableList = new List<Type>();
                foreach (Type aType in theMetaTable.Keys)
                    theTableList.Add(aType);

            }
            catch (System.Exception e)
            {
                // Hashtable.Add throws ArgumentException when a key is added twice, which is the
                // case the appended text points at. Any other failure inside the try, such as an
                // exception from a TableQueryModel constructor, also lands here. The rethrow is a
                // plain System.Exception that carries only the text of e, not e itself as
                // InnerException, so callers cannot catch the original exception type.
                throw new System.Exception(e.ToString() + "\n In init all tables. Maybe duplicate key exist.");
            }

            // Runs only after every add succeeded and theTableList was built.
            validateMetaTable();

        }

        /// <summary>
        /// Throws on the first key whose value is null. It walks only the keys that exist, so it
        /// does not detect a Type that was never added.
        /// </summary>
        private void validateMetaTable()
        {
            foreach (Type aType in theMetaTable.Keys)
            {
                if (theMetaTable[aType] == null)
                    throw new System.Exception("Some Table Did not be init!");
            }
        }

        #region Constructor
        /// <summary>
        /// Members without an access modifier are private, so getInstance is the only way to obtain
        /// an instance. Construction runs the whole table build synchronously.
        /// </summary>
        AndroidDataTables()
        {
            initTable();
        }
        #endregion

        /// <summary>
        /// This is an instance method, so callers go through getInstance().GetTable(...). For a
        /// Type without an entry, which here is only Invalid, the indexer gives null and the cast
        /// passes it through as null.
        /// </summary>
        public TableQueryModel GetTable(Type theTableType)
        {
            return (TableQueryModel)theMetaTable[theTableType];
        }

        /// <summary>
        /// Returns the singleton's own list rather than a copy, so adding or removing items through
        /// it changes what every later caller sees.
        /// </summary>
        public static List<Type> TableList { get { return AndroidDataTables.getInstance().theTableList; } }

        /// <summary>
        /// The first shortcut touched builds all tables. GroupData reads the L3_GroupMember entry.
        /// None of the four L5 types has a shortcut here, so they are reached with GetTable.
        /// </summary>
        public static TableQueryModel People { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_People]); } }
        public static TableQueryModel Company { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_Company]); } }
        public static TableQueryModel Phone { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_Phone]); } }
        public static TableQueryModel Contact_Methods { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_Contact_Methods]); } }
        public static TableQueryModel Photo { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_Photo]); } }
        public static TableQueryModel GroupName { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_GroupName]); } }
        public static TableQueryModel GroupData { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.L3_GroupMember]); } }
        public static TableQueryModel SMSList { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.SMSList]); } }
        public static TableQueryModel VideoList { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.VideoList]); } }
        public static TableQueryModel VideoImageThumbnail { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.VideoImageThumbnail]); } }
        public static TableQueryModel ImageList { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.ImageList]); } }
        public static TableQueryModel ImageThumbnail { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.ImageThumbnail]); } }
        public static TableQueryModel SNS_Accouts { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.SNS_Accouts]); } }
        public static TableQueryModel SNS_Friends { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.SNS_Friends]); } }
        public static TableQueryModel SNS_Relation { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.SNS_Relation]); } }
        public static TableQueryModel CallLogs { get { return (TableQueryModel)(AndroidDataTables.getInstance().theMetaTable[Type.CallLogs]); } }
    }
}
