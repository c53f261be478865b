/*
 * Holds one description per Android content provider (its URI, the columns that can be written or
 * filtered, and the columns read back, each list paired with a list of type names), keyed by an
 * enum value. getInstance creates the single instance on first use. Its constructor runs
 * initAllTables, which fills a Hashtable, copies its keys into a list and then checks for null
 * entries. GetTable and the static properties all go through getInstance and read the same
 * Hashtable, so any of them can trigger the one full build. Many enum names are aliases of a few
 * underlying values, so different names can reach the same entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Data.SqlClient;

namespace CoreUtils.Consts
{
    /// <summary>
    /// Singleton registry that maps each Type to the TableQueryModel describing one phone content
    /// provider: its URI, the columns that may be written or filtered with their types, and the
    /// columns read back with their types.
    /// </summary>
    public class AndroidDataTables
    {
        /// <summary>
        /// Invalid has no entry in the table, so looking it up returns null.
        /// </summary>
        public enum Type
        {

            /// <summary>
            /// The 24 distinct members take values 0 to 23 in declaration order, with Invalid last
            /// at 23. Every alias after it reuses one of those values, so an alias adds no new key:
            /// Type.WD_PHONES equals Type.L3_Phone and finds the same Hashtable entry. Calling
            /// ToString on a value that several names share may give any of those names. Inserting
            /// a new member before Invalid renumbers every later member.
            /// </summary>
            L3_People, L3_Company, L3_Phone, L3_Contact_Methods, L3_Photo, L3_GroupName, L3_GroupMember
            , L5_ContactsContractData, L5_RawContacts, L5_ContactsGroup, L5_ContactsAccount, L5_Contacts
            , SMSList
            , VideoList, VideoImageThumbnail, ImageList, ImageThumbnail
            , SNS_Accouts, SNS_Friends, SNS_Relation
            , CallLogs, RingTone_External, RingTone_Internal
            , Invalid
            // The same tables under the names the main program's contact code uses: people, organizations, phones, contact methods, photos, groups and
            // members (level 3), contacts-contract data, raw contacts, groups, accounts and
            // contacts (level 5), ringtones.
            , PEOPLE = L3_People, CONTACT_ALL = L3_People, Contact = L3_People, WD_CONTACTS = L3_People
            , Android2_0_and_1_6_PersonList = L3_People
            , COMPANY = L3_Company, ORGANIZATION = L3_Company, ContactOrg = L3_Company, WD_COMPANIES = L3_Company
            , Android2_0_and_1_6_CompanyList = L3_Company
            , PHONE = L3_Phone, ContactPhone = L3_Phone, WD_PHONES = L3_Phone, Android2_0_and_1_6_PhoneList = L3_Phone
            , CONTACT_METHODS = L3_Contact_Methods, CONTACTMETHODS = L3_Contact_Methods, ContactEmail = L3_Contact_Methods
            , ContactIm = L3_Contact_Methods, WD_EMAILS = L3_Contact_Methods, Android2_0_and_1_6_ContactMethodsList = L3_Contact_Methods
            , PHOTO = L3_Photo, ContactPhoto = L3_Photo, WD_PHOTO = L3_Photo, Android2_0_and_1_6_PhotoList = L3_Photo
            , GROUP_NAME = L3_GroupName, Groups = L3_GroupName, WD_GROUPS = L3_GroupName, Android2_0_and_1_6_GroupList = L3_GroupName
            , GROUP_MEMBER = L3_GroupMember, GROUPMEMBERS = L3_GroupMember, WD_CONTACT_GROUPS = L3_GroupMember
            , Android2_0_and_1_6_GroupMembershipList = L3_GroupMember
            , WHATSAPP = L5_ContactsContractData, CONTACT_METHODS_DELETED = L5_ContactsContractData, WD_DATA = L5_ContactsContractData
            , DataInfo = L5_ContactsContractData, DataOrganization = L5_ContactsContractData, DataImage = L5_ContactsContractData
            , Android_2_2_DataList = L5_ContactsContractData, Android4CompanyList = L5_ContactsContractData
            , RAW_CONTACT = L5_RawContacts, RawContact = L5_RawContacts, CONTACT_ENTITY_DELETED = L5_RawContacts
            , WD_RAW_CONTACTS = L5_RawContacts, PhoneInfo = L5_RawContacts, Android_2_2_RawContactList = L5_RawContacts
            , GroupsV2 = L5_ContactsGroup, GROUP_NAME_DELETED = L5_ContactsGroup, WD_ACCOUNT_GROUPS = L5_ContactsGroup
            , Android_2_2_GroupList = L5_ContactsGroup
            , ContactsAccount = L5_ContactsAccount, ContactsAccountMine = L5_ContactsAccount, WD_ACCOUNTS = L5_ContactsAccount
            , CONTACTS = L5_Contacts
            , ContactCall = CallLogs
            , RINGTONE = RingTone_External, WD_RINGTONE = RingTone_External
            , RINGTONE_SETTING = RingTone_Internal, WD_RINGTONE_INTERNAL = RingTone_Internal
        }
        /// <summary>
        /// Group names listed here are skipped by callers; this list is public and mutable, so
        /// every user shares the same instance.
        /// </summary>
        public static List<string> UnHandleGroupName = new List<string>(new string[] { "Favorites", "Starred in Android" });
        
        //Hash Table
        private Hashtable theMetaTable;

        //Hashtable is not Thread-Safe, so use table list instead, this list not changed in prog runtime.
        private List<Type> theTableList;

        //Singleton
        private static AndroidDataTables _instance = null;


        /// <summary>
        /// Lazy creation without a lock: two threads calling this first at the same moment can each
        /// build an instance, and the later assignment wins.
        /// </summary>
        public static AndroidDataTables getInstance()
        {
            // If the constructor throws, _instance is never assigned. The next call then runs the
            // whole build again instead of returning a half-built object.
            if (_instance == null)
            {
                // The assignment runs only after the constructor has finished initAllTables, so
                // this thread never stores an instance with empty tables.
                _instance = new AndroidDataTables();
            }
            // All callers get this one object, so they share its Hashtable and its key list.
            return _instance;
        }

        #region AllTables
        /// <summary>
        /// Builds every entry once. In each model the filter names line up with the filter types,
        /// and the return columns line up with the return types, position by position; adding a
        /// column to one array without the other shifts every later type.
        /// </summary>
        private void initAllTables()
        {
            // Keys are boxed enum values and are compared by value. That is why an alias and its
            // base name resolve to the same entry.
            theMetaTable = new Hashtable();
            // Hashtable.Add throws on a duplicate key, which is caught below and rethrown with a
            // hint, so each Type may be added only once.
            try
            {
                #region LV3

                // Five filter columns pair with five filter types. Seven return columns pair with
                // seven return types, with "_id" and "times_contacted" appearing only in the
                // returned set. For example, "starred" is return column 3 and reads its type from
                // position 3, "string".
                theMetaTable.Add(Type.L3_People,
                        new TableQueryModel(
                            "content://contacts/people",
                            new string[]{
                                "name","notes", "starred", "primary_phone" ,"custom_ringtone"
                            },
                            new string[]{
                                "string", "string", "string", "string","string"//filters
                            },
                            new string[]{
                                "_id","name", "notes","starred","times_contacted","primary_phone","custom_ringtone"
                            },
                            new string[]{
                                "string","string", "string", "string","string","string","string"//return types
                            },
                            Type.L3_People));

                // Organizations use four filter columns. The return list puts "_id" in front,
                // giving five columns and five types, all strings.
                theMetaTable.Add(Type.L3_Company,
                        new TableQueryModel(
                            "content://contacts/organizations",
                            new string[]{
                                 "company", "type", "person","label"
                            },
                            new string[]{
                                 "string", "string", "string","string"//filters
                            },
                            new string[]{
                                 "_id","company",  "type",  "person"
                                 , "label"
                            },
                            new string[]{
                                 "string", "string", "string","string","string"//return types
                            },
                            Type.L3_Company));

                // Phones have the same shape as the organizations entry, with "number" where that
                // entry has "company": four filters and five returned columns.
                theMetaTable.Add(Type.L3_Phone,
                        new TableQueryModel(
                            "content://contacts/phones",
                            new string[]{
                                "number","type", "person","label"
                            },
                            new string[]{
                                "string","string", "string","string"//filters
                            },
                            new string[]{
                                 "_id","number","type", 
                                 "person"
                                 , "label"
                            },
                            new string[]{
                                "string","string", "string", "string","string"//return types
                            },
                            Type.L3_Phone));


                // The return order moves "type" and "aux_data" ahead of "person", unlike the
                // filter order. This is allowed because each column list is paired only with its
                // own type list, so the two arrays of a pair must always be reordered together.
                theMetaTable.Add(Type.L3_Contact_Methods,
                        new TableQueryModel(
                            "content://contacts/contact_methods",
                            new string[]{
                                "data", "kind", "person", "type", "aux_data", "label"
                            },
                            new string[]{
                                "string", "string", "string", "string", "string", "string"//filters
                            },
                             new string[]{
                                "_id", "data",  "kind",  "type", "aux_data", "person"
                                 , "label"
                            },
                             new string[]{
                                "string", "string", "string", "string", "string", "string", "string"//return types
                            }, Type.L3_Contact_Methods));

                // Photo data is carried as "bytes", unlike the string columns around it.
                theMetaTable.Add(Type.L3_Photo,
                        new TableQueryModel(
                            "content://contacts/photos"
                            , new string[]{
                                 "data"
                                 , "person"}
                            , new string[]{
                                 "bytes"
                                 , "string"
                            }, new string[]{
                                 "_id", "data", "person"
                            },new string[]{
                                "string","bytes" , "string"
                            }, Type.L3_Photo));


                // In the return list "system_id" comes before "should_sync", the reverse of the
                // filter list. Only the position inside each pair decides a column's type.
                theMetaTable.Add(Type.L3_GroupName,
                        new TableQueryModel(
                            "content://contacts/groups",
                             new string[]{
                                 "name", "should_sync", "system_id"
                             },
                             new string[]{
                                 "string", "string", "string"//filters
                             },
                             new string[]{
                                "_id" 
                                , "name","system_id","should_sync"
                             },
                             new string[]{
                                 "string", "string", "string","string"//return types
                            },
                            Type.L3_GroupName));

                // Two filter columns and three return columns, with "_id" added in front. All of
                // them are strings.
                theMetaTable.Add(Type.L3_GroupMember,
                        new TableQueryModel(
                            "content://contacts/groupmembership",
                                new string[]{
                                 "group_id", "person"}
                                , new string[]{
                                 "string", "string"}
                                , new string[]{
                                 "_id", "group_id" 
                                 , "person"
                            }, new string[]{
                                 "string", "string","string"
                            }, Type.L3_GroupMember));

                #endregion

                #region LV5

                // Filter types and return types differ here: "is_super_primary" is a string as a
                // filter but an int on return, and "data15" is bytes on both sides.
                theMetaTable.Add(Type.L5_ContactsContractData,
                    new TableQueryModel(
                    "content://com.android.contacts/data",
                    new string[]{
                        "raw_contact_id","mimetype","is_primary","is_super_primary",
                        "data1", "data2", "data3","data5","data6","data15"
                    },
                    new string[]{
                        "int", "string","int","string",
                        "string", "string", "string","string","string","bytes"//filters
                    },
                    new string[]{
                        "_id"
                        ,"raw_contact_id"
                        ,"contact_id"
                        ,"mimetype",
                        "is_primary",
                        "is_super_primary",
                        "data1","data2","data3","data5","data6","data15",
                    },
                    new string[]{
                        "int", "int" , "int", "string",
                        "int","int","string", "string", "string", "string","string","bytes"//return types
                    }, Type.L5_ContactsContractData));


                // "display_name" can be written or filtered but is not in the returned set.
                // "times_contacted" and "contact_id" are only returned. There are five filter
                // pairs and seven return pairs, and every type is "string".
                theMetaTable.Add(Type.L5_RawContacts,
                new TableQueryModel(
                    "content://com.android.contacts/raw_contacts",
                    new string[]{
                        "display_name", "starred", "account_name","account_type","custom_ringtone"
                    },
                    new string[]{
                        "string","string", "string", "string", "string"//filters
                    },
                    new string[]{
                        "_id" 
                        , "times_contacted", "starred"
                        ,"account_name","account_type", "custom_ringtone"
                        ,"contact_id"
                    },
                    new string[]{
                        "string","string", "string", "string", "string", "string", "string"//return types
                    }, Type.L5_RawContacts));

                // Return columns and types are null, so this entry only describes fields to write
                // or filter, not a read projection.
                theMetaTable.Add(Type.L5_Contacts,
                new TableQueryModel(
                     "content://com.android.contacts/contacts",
                     new string[] { "custom_ringtone" },
                     new string[] { "string" },
                     null,
                     null,
                   Type.L5_Contacts
                     ));

                // Seven filter columns and seven return columns. "group_visible" and "notes" are
                // filter only, and "deleted" is return only. "deleted" is the one column typed
                // "int"; all the others are strings.
                theMetaTable.Add(Type.L5_ContactsGroup,
                    new TableQueryModel(
                        "content://com.android.contacts/groups",
                        new string[]{
                              "title" , "should_sync" ,"account_name","account_type","system_id","group_visible","notes"
                        },
                        new string[]{
                             "string", "string", "string", "string","string","string","string"//filters
                        },
                        new string[]{
                             "_id", "title" ,"system_id","deleted" ,"should_sync","account_name","account_type"
                        },
                        new string[]{
                             "string", "string", "string", "int", "string", "string", "string"//return types
                        }, Type.L5_ContactsGroup));

                // Filters are null, so this provider is only read: account name, type and sync
                // flag.
                theMetaTable.Add(Type.L5_ContactsAccount,
                new TableQueryModel(
                    "content://com.android.contacts/settings",
                    null,
                    null,
                    new string[]{
                        "account_name","account_type","should_sync"
                    },
                    new string[]{
                                 "string", "string", "int"//return types
                    }, Type.L5_ContactsAccount));

                #endregion

                #region RingTone

                // Ringtone entries are read only, listing id, title and display name for the
                // external and internal audio stores.
                theMetaTable.Add(Type.RingTone_External,
                        new TableQueryModel(
                            "content://media/external/audio/media",
                            null
                            ,null
                            , new string[]{
                                 "_id", "title", "_display_name"
                            }, new string[]{
                                "string", "string","string"
                            }, Type.RingTone_External));

                // Same columns and types as RingTone_External. Only the URI differs, using the
                // internal media store instead of the external one.
                theMetaTable.Add(Type.RingTone_Internal,
                new TableQueryModel(
                    "content://media/internal/audio/media",
                    null
                    , null
                    , new string[]
                    {
                                 "_id", "title", "_display_name"
                    },
                    new string[]
                    {
                                "string", "string", "string"
                    }, Type.RingTone_Internal));

                #endregion

                #region SmSList
                // "date" is a long in both lists, so it is kept as a number rather than a string.
                theMetaTable.Add(Type.SMSList,
                            new TableQueryModel(
                                "content://sms",
                                    new string[]{
                                "address","person", "date", "read","status","type","subject", "body"}
                                    , new string[]{
                                "string","string", "long", "string","string","string","string","string"}
                                    , new string[]{
                                "_id", "address","person", "date", "read","status","type","subject", "body"
                                    }, new string[]{
                                "string", "string","string", "long", "string","string","string","string","string"
                                    }, Type.SMSList));
                #endregion

                #region Video
                // The return list has 14 columns against 14 types; "_size" is int while
                // "datetaken", "duration" and the two date columns are long.
                theMetaTable.Add(Type.VideoList, new TableQueryModel(
                                    "content://media/external/video/media",
                                    new string[]{
                                        "_display_name",
                                        "title",
                                        "_data", 
                                        "tags",
                                        "category",
                                        "date_added",
                                    },
                                    new string[]{
                                        "string","string","string"
                                        ,"string"
                                        ,"string"
                                        ,"int"
                                    },
                                                        new string[]{
                                        "_id",
                                        "_display_name", 
                                        "mime_type", 
                                        "_size",
                                        "title", 
                                        "datetaken", 
                                        "description", 
                                        "duration", 
                                        "_data", 
                                        "date_added",
                                        "date_modified", 
                                        "resolution",
                                        "tags",
                                        "category",
                                    },
                                    new string[]
                                                        {
                                        "string",
                                        "string", 
                                        "string",
                                        "int", 
                                        "string",
                                        "long", 
                                        "string", 
                                        "long",
                                        "string", 
                                        "long",
                                        "long", 
                                        "string",
                                        "string",
                                        "string"
                                                        }, Type.VideoList));


                // Read only: filters are null. Here "_id" and "kind" are typed "int", while
                // VideoList returns "_id" as "string", so the same column name can carry different
                // types in different entries.
                theMetaTable.Add(Type.VideoImageThumbnail, new TableQueryModel(
                    "content://media/external/video/thumbnails",
                    null
                    ,null, new string[]{
                        "_id", "_data", "video_id", "kind"
                    }, new string[]{
                        "int", "string", "string" , "int"
                    }, Type.VideoImageThumbnail));
                #endregion

                #region Image
                // "date_added" is a long as a filter but a string on return. VideoList does the
                // reverse: int as a filter, long on return. There are five filter pairs and
                // thirteen return pairs, and "_size" and "orientation" are the only int return
                // columns.
                theMetaTable.Add(Type.ImageList, new TableQueryModel(
                    "content://media/external/images/media",
                    new string[]{"_display_name","title",
                        "_data","date_added",
                        "description" },
                    new string[]{"string","string",
                        "string","long",
                        "string"},
                    new string[]{"_id",
                        "_display_name", 
                        "mime_type", 
                        "_size", 
                        "title", 
                        "datetaken", 
                        "description",
                        "_data", 
                        "latitude", 
                        "longitude", 
                        "orientation",
                        "date_added",
                        "date_modified" },
                    new string[]{"string","string","string","int",
                        "string", "long", "string", 
                        "string", "string", "string", 
                        "int","string", "string"}, Type.ImageList)); 

                // Read only, with six columns and six types. "_id" and "kind" are int, while
                // "height" and "width" are typed as strings.
                theMetaTable.Add(Type.ImageThumbnail, new TableQueryModel(
                        "content://media/external/images/thumbnails",
                        null,
                        null,
                        new string[] { "_id", "_data", "image_id", "kind", "height", "width" },
                        new string[] { "int", "string", "string", "int", "string", "string" }, Type.ImageThumbnail));
                #endregion

                #region SNS
                // These entries use a provider outside the standard Android authorities; column
                // names are used exactly as that provider spells them.
                theMetaTable.Add(Type.SNS_Accouts, new TableQueryModel(
                   "content://com.ixbenia.providers.sns/accounts",
                   new string[] { "sns_username", "sns_passward", "sns_type", "head" },
                   new string[] { "string", "string", "int", "string" },
                   new string[] { "_id", "sns_username", "sns_passward", "sns_type", "head" },
                   new string[] { "string", "string", "string", "int", "string" },
                   Type.SNS_Accouts));

                // Eight filter columns pair with eight types, with "issync" and "sns_type" as int.
                // The return list adds "_id" in front for nine columns, which moves each later
                // type one place along.
                theMetaTable.Add(Type.SNS_Friends, new TableQueryModel(
                    "content://com.ixbenia.providers.sns/friends",
                    new string[] { "username", "friend_id", "name", "image", "birthday", "timestamp", "issync", "sns_type" },
                    new string[] { "string", "string", "string", "string", "string", "string", "int", "int" },
                    new string[] { "_id", "username", "friend_id", "name", "image", "birthday", "timestamp", "issync", "sns_type" },
                    new string[] { "string", "string", "string", "string", "string", "string", "string", "int", "int" },
                    Type.SNS_Friends));

                // Five filter pairs and six return pairs, where "_id" is added in front.
                // "sns_type" is the only int column on either side.
                theMetaTable.Add(Type.SNS_Relation, new TableQueryModel(
                    "content://com.ixbenia.providers.sns/relation",
                    new string[] { "contact_id", "raw_contact_id", "friend_id", "sns_type", "addtime" },
                    new string[] { "string", "string", "string", "int", "string" },
                    new string[] { "_id", "contact_id", "raw_contact_id", "friend_id", "sns_type", "addtime" },
                    new string[] { "string", "string", "string", "string", "int", "string" },
                    Type.SNS_Relation));
                #endregion

                #region CallLogs
                // Read only. "date" is a long, "duration", "new" and "type" are ints, and the rest
                // are strings, giving nine columns against nine types.
                theMetaTable.Add(Type.CallLogs, new TableQueryModel(
                    "content://call_log/calls",
                    null,
                    null,
                    new string[] { "_id", "name", "numberlabel", "numbertype", "date", "duration", "new", "number", "type" },
                    new string[] { "string", "string", "string", "string", "long", "int", "int", "string", "int" },
                    Type.CallLogs));

                #endregion

                // Snapshot of the keys taken once at startup; the list is never changed
                // afterwards, so readers can walk it without touching the Hashtable. Order follows
                // Hashtable key order, not insertion order.
                theTableList = new List<Type>();
                // Enumerating Hashtable.Keys yields objects, and the foreach casts each one back
                // to the enum.
                foreach (Type key in theMetaTable.Keys)
                {
                    // Each successful Add above supplies one key, so the list ends with 23
                    // entries, one per registered table and none for Invalid. Enum aliases add no
                    // keys.
                    theTableList.Add(key);
                }
            }
            catch (Exception err)
            {
                // Wraps any failure, most likely a duplicate key from Add, keeping the original
                // text.
                throw new Exception(err.ToString() + "\n In init all tables. Maybe duplicate key exist.");
            }

            // Runs after the try block, so it only runs when every Add succeeded.
            isAllTableInit();

        }

        /// <summary>
        /// Throws if any registered key maps to null. Keys that were never added are not detected
        /// here; GetTable returns null for them.
        /// </summary>
        private void isAllTableInit()
        {
            // Walks the same keys that were snapshotted into theTableList.
            foreach (Type key in theMetaTable.Keys)
            {
                // The Hashtable indexer yields null both for a stored null value and for a missing
                // key. Only stored keys are visited here, so only the first case can match.
                if (theMetaTable[key] == null)
                {
                    // This exception leaves the constructor, so getInstance throws and _instance
                    // stays null.
                    throw new Exception("Some Table Did not be init!");
                }
            }
        }

        #endregion

        /// <summary>
        /// Private so that getInstance is the only way in; all tables are filled before the
        /// instance is handed out.
        /// </summary>
        private AndroidDataTables()
        {
            // Any exception from initAllTables, whether the wrapped Add failure or the null check,
            // escapes the constructor, and no instance is stored.
            initAllTables();
        }

        /// <summary>
        /// Returns null for a type with no entry, Invalid included.
        /// </summary>
        public TableQueryModel GetTable(Type theTableType)
        {
            // The Hashtable indexer gives null for a key that was never added instead of throwing.
            // An alias argument such as Type.WD_PHONES is the same value as Type.L3_Phone and
            // returns that entry.
            TableQueryModel theTable = (TableQueryModel)theMetaTable[theTableType];

            // Calls with equal enum values, aliases included, get the same stored model.
            return theTable;
        }

        #region Fast Access Table Models



        #region LV3
        /// <summary>
        /// Each static accessor below goes through getInstance, so the first use of any of them
        /// builds every table.
        /// </summary>
        public static List<Type> TableList
        {
            get
            {
                // Returns the shared list itself. Anything a caller adds to it or removes from it
                // changes TableList for every other caller.
                return getInstance().theTableList;
            }
        }

        /// <summary>
        /// Each property below reads the same Hashtable as GetTable does with the matching enum
        /// value. The L5 entries have no property of their own and are reached only through
        /// GetTable, by base name or alias.
        /// </summary>
        public static TableQueryModel People
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_People];
            }
        }

        /// <summary>
        /// Same entry as GetTable with COMPANY, ORGANIZATION, ContactOrg or WD_COMPANIES, since
        /// they all equal L3_Company.
        /// </summary>
        public static TableQueryModel Company
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_Company];
            }
        }

        /// <summary>
        /// Same entry as GetTable with PHONE, ContactPhone or WD_PHONES.
        /// </summary>
        public static TableQueryModel Phone
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_Phone];
            }
        }

        /// <summary>
        /// Same entry as GetTable with CONTACT_METHODS, ContactEmail, ContactIm or WD_EMAILS, all
        /// of which equal L3_Contact_Methods.
        /// </summary>
        public static TableQueryModel Contact_Methods
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_Contact_Methods];
            }
        }

        /// <summary>
        /// Returns the entry whose "data" column is typed "bytes" on both the filter and return
        /// sides.
        /// </summary>
        public static TableQueryModel Photo
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_Photo];
            }
        }

        /// <summary>
        /// Same entry as GetTable with GROUP_NAME, Groups or WD_GROUPS.
        /// </summary>
        public static TableQueryModel GroupName
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_GroupName];
            }
        }

        /// <summary>
        /// Named GroupData but returns the group membership table.
        /// </summary>
        public static TableQueryModel GroupData
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.L3_GroupMember];
            }
        }

        #endregion

        #region SMS
        /// <summary>
        /// The property shares its name with the enum member. Inside the getter, Type.SMSList is
        /// qualified by the nested enum, so it names the key and not this property.
        /// </summary>
        public static TableQueryModel SMSList
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.SMSList];
            }
        }


        #endregion

        #region Video

        /// <summary>
        /// Returns the entry with fourteen return columns, where "_size" is int and the date and
        /// duration columns are long.
        /// </summary>
        public static TableQueryModel VideoList
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.VideoList];
            }
        }

        /// <summary>
        /// Returns the read-only video thumbnail entry, whose filter lists are null.
        /// </summary>
        public static TableQueryModel VideoImageThumbnail
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.VideoImageThumbnail];
            }
        }

        #endregion

        #region Image
        /// <summary>
        /// Returns the image entry, where "date_added" is long as a filter and string on return.
        /// </summary>
        public static TableQueryModel ImageList
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.ImageList];
            }
        }

        /// <summary>
        /// Returns the read-only image thumbnail entry, whose filter lists are null.
        /// </summary>
        public static TableQueryModel ImageThumbnail
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.ImageThumbnail];
            }
        }
        #endregion

        #region SNS

        /// <summary>
        /// The name keeps the spelling of the enum member, so both must be renamed together.
        /// </summary>
        public static TableQueryModel SNS_Accouts
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.SNS_Accouts];
            }
        }

        /// <summary>
        /// Returns the friends entry with nine returned columns.
        /// </summary>
        public static TableQueryModel SNS_Friends
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.SNS_Friends];
            }
        }

        /// <summary>
        /// Returns the relation entry, which holds contact and raw contact ids next to a friend id.
        /// </summary>
        public static TableQueryModel SNS_Relation
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.SNS_Relation];
            }
        }

        #endregion
        #region CallLogs
        /// <summary>
        /// Also reachable as GetTable(Type.ContactCall), since that alias equals CallLogs.
        /// </summary>
        public static TableQueryModel CallLogs
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.CallLogs];
            }
        }
        #endregion

        #region RingTone
        /// <summary>
        /// Also reachable through the aliases RINGTONE and WD_RINGTONE.
        /// </summary>
        public static TableQueryModel RingTone_External
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.RingTone_External];
            }
        }
        
        /// <summary>
        /// Also reachable through the aliases RINGTONE_SETTING and WD_RINGTONE_INTERNAL.
        /// </summary>
        public static TableQueryModel RingTone_Internal
        {
            get
            {
                return (TableQueryModel)getInstance().theMetaTable[Type.RingTone_Internal];
            }
        }
        #endregion

        #endregion
    }
}
