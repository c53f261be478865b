/*
 * Turns contact tables read from an Android device into Contact, Group, ContactAccount and
 * Contact.Ringtone lists, and also sends the table queries that produce them. The two static Query
 * methods build a raw query for a table type, record its task id against that type and in a
 * pending-task list, then send it with a status callback. GetContactsandGroupsList later receives
 * the returned tables, sorts them by table type, and picks one of two builders from the device API
 * value. GetContactsBase joins several per-kind tables on the contact id, while
 * GetContactsBaseAtKitKat walks one generic data table keyed by MIME type. Both builders share the
 * ringtone, account and group-membership helpers, and both write contact photos as files under the
 * singleton's photo directory, which the finalizer deletes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using CoreUtils.Common;
using CoreUtils.Consts;
using CoreUtils.Network.TCP;
using CoreUtils.Network.ConnectionService;

using DALMEVIA.PCSuit;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Cache;
using System.Drawing;
using System.Drawing.Imaging;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Instances come only from GetInstance, and the private constructor makes the photo directory
    /// before any builder runs.
    /// </summary>
    public class ParseContactsGroupsList 
    {
        /// <summary>
        /// Prefix passed to every LogEx call in this class so its messages can be filtered
        /// together.
        /// </summary>
        private const string Tag = "[Contact]";

        /// <summary>
        /// Folder that photo files are written into. Photo paths are formed by appending a file
        /// name straight onto this text, so it must end with a directory separator for the files to
        /// land inside the folder.
        /// </summary>
        private string personPhotoDirctory;

        /// <summary>
        /// Single shared instance, created on the first GetInstance call and not replaced
        /// afterwards; holding it here also keeps the instance reachable, which holds off the
        /// finalizer.
        /// </summary>
        private static ParseContactsGroupsList instance;

        private ParseContactsGroupsList()
        {
            // Reads the photo folder from Config and creates it when absent, so the first photo
            // save does not fail on a missing directory.
            this.personPhotoDirctory = this.personPhotoDirctory = Config.GetExternalContactPhotoPath();
            if (!System.IO.Directory.Exists(personPhotoDirctory))
            {
                System.IO.Directory.CreateDirectory(personPhotoDirctory);
            }
        }

        /// <summary>
        /// Creates the instance lazily on first use and returns that same instance on every later
        /// call.
        /// </summary>
        public static ParseContactsGroupsList GetInstance()
        {
            if (instance == null)
            {
                instance = new ParseContactsGroupsList();
            }
            return instance;
        }

        /// <summary>
        /// Finalizer that removes the whole photo folder with its contents, so every path stored in
        /// Contact.Photo.path stops pointing at a file once it runs. Errors while deleting, such as
        /// a file still open, are swallowed because an exception escaping a finalizer would end the
        /// process.
        /// </summary>
        ~ParseContactsGroupsList()
        {
            try
            {
                if (System.IO.Directory.Exists(personPhotoDirctory))
                {
                    System.IO.Directory.Delete(personPhotoDirctory, true);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Builds a query for one device table and sends it, passing customAPICode and offsetApi
        /// through to the builder unchanged. The task id comes back through the ref argument; -1
        /// means no task was made, so nothing is registered or sent. Returns true whenever no
        /// exception occurred, including when the send failed; false means an exception was logged
        /// and handed to GlobalException.
        /// </summary>
        internal static bool QueryAndSendTableRanged(IConnectionService.DataTransferStatusCallbak callback, AndroidDataTables.Type tableType, string selection, string[] whereArgs,
        string sortOrder, ref Hashtable tablesHashChart, ref List<int> m_currentTaskList, int customAPICode, int offsetApi)
        {
            try
            {
                ISQLDataTableBuildService tableBuildService = ConnectionMgr.GetInstance().GetSQLBuildService();
                IConnectionService connectService = ConnectionMgr.GetInstance().GetConnectionService();

                // GetTable supplies the URI, the projected columns and their types for this table
                // type; the builder needs all three to form the request.
                TableQueryModel table = AndroidDataTables.getInstance().GetTable(tableType);


                LogEx.TRACE(Tag, "Trace from Model: Invoke dataProvider.Query");
                LogEx.TRACE(Tag, "Uri: " + table.URI);

                int taskID = -1;
                byte[] sendData = tableBuildService.BuildQueryRawData(table.URI, table.QueryProjection,
                                                    selection, whereArgs, sortOrder, table.QueryProjectionTypes, ref taskID, customAPICode, offsetApi);


                // Registration happens before SendData, so any code handling a reply for this task
                // id can already look up which table type it belongs to.
                if (taskID != -1)
                {
                    // Locks the collection objects themselves; other code touching tablesHashChart
                    // or m_currentTaskList must lock the same objects for this to exclude it.
                    // Hashtable.Add throws on a repeated task id, which lands in the catch and
                    // returns false.
                    lock (tablesHashChart)
                    {
                        tablesHashChart.Add(taskID, tableType);
                    }

                    lock (m_currentTaskList)
                    {
                        m_currentTaskList.Add(taskID);
                    }

                    // When sending fails the id is taken back out of both collections, leaving
                    // them as they were before the call.
                    if (!connectService.SendData(sendData, callback))
                    {
                        lock (tablesHashChart)
                        {
                            tablesHashChart.Remove(taskID);
                        }

                        lock (m_currentTaskList)
                        {
                            m_currentTaskList.Remove(taskID);
                        }
                    }
                }
                // True here only says no exception occurred; a failed send is visible to callers
                // only through the task id missing from the collections.
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR(Tag, "Message: " + ex.Message + "; Stack: " + ex.StackTrace);

                GlobalException.GetInstance().Handle(ex);
                return false;
            }
        }

        /// <summary>
        /// Same flow as QueryAndSendTableRanged, but the builder is called without the API code and
        /// offset arguments. Registration before sending, removal on a failed send and the
        /// true/false meaning are identical.
        /// </summary>
        internal static bool QueryAndSendTable(IConnectionService.DataTransferStatusCallbak callback, AndroidDataTables.Type tableType, string selection, string[] whereArgs,
        string sortOrder, ref Hashtable tablesHashChart, ref List<int> m_currentTaskList)
        {
            try
            {
                TableQueryModel table = AndroidDataTables.getInstance().GetTable(tableType);
                ISQLDataTableBuildService tableBuildService = ConnectionMgr.GetInstance().GetSQLBuildService();
                IConnectionService connectService = ConnectionMgr.GetInstance().GetConnectionService();


                LogEx.TRACE(Tag, "Trace from Model: Invoke dataProvider.Query");
                LogEx.TRACE(Tag, "Uri: " + table.URI);

                int taskID = -1;
                byte[] sendData = tableBuildService.BuildQueryRawData(table.URI, table.QueryProjection,
                                                selection, whereArgs, sortOrder, table.QueryProjectionTypes, ref taskID);


                // A task id of -1 means the builder made no task; then the collections stay
                // untouched and nothing is sent.
                if (taskID != -1)
                {
                    lock (tablesHashChart)
                    {
                        tablesHashChart.Add(taskID, tableType);
                    }

                    lock (m_currentTaskList)
                    {
                        m_currentTaskList.Add(taskID);
                    }

                    // A failed send undoes both registrations so no stale task id is left waiting
                    // for a reply.
                    if (!connectService.SendData(sendData, callback))
                    {
                        lock (tablesHashChart)
                        {
                            tablesHashChart.Remove(taskID);
                        }

                        lock (m_currentTaskList)
                        {
                            m_currentTaskList.Remove(taskID);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR(Tag, "Message: " + ex.Message + "; Stack: " + ex.StackTrace);

                GlobalException.GetInstance().Handle(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds contacts for the older device layout, where contacts, companies, phones, a shared
        /// email/address/IM table, photos and group memberships each arrive as separate tables.
        /// Contacts are created first and put in a Hashtable keyed by id; every later table looks
        /// up its owner there and silently drops rows whose owner is unknown. Groups and ringtones
        /// are built before the null check on contactsDataBase, so they are returned even when this
        /// returns false with returnContacts set to null. An exception is logged and handled,
        /// returns false, and leaves the lists partly filled.
        /// </summary>
        private bool GetContactsBase(DataTable contactsDataBase, DataTable companiesData, DataTable _phonesData, DataTable emailData, DataTable photoDatas, DataTable groupsMemberDatas, DataTable groupsDatas,
    DataTable ringtoneDatas, DataTable ringtoneInternalDatas,
    ref List<Contact> returnContacts, ref List<Group> returnGroups, ref List<ContactAccount> returnContactAccounts, ref List<Contact.Ringtone> returnRingtone)
        {
            try
            {
                // Ids of groups left out of returnGroups; membership rows pointing at these ids
                // are skipped later. Stays null when no group is hidden.
                List<string> hideGroupsID = null;
                // Adds a default account entry when the cache holds no account list; with a null
                // table that entry stays writable.
                SetNullAcountAsDefaultAccount(null, ref returnContactAccounts);

                // returnGroups is replaced only when there are group rows; otherwise the caller's
                // value is kept.
                if (groupsDatas != null && groupsDatas.Rows.Count > 0)
                {
                    returnGroups = new List<Group>();

                    int rowsCount = groupsDatas.Rows.Count;
                    for (int i = 0; i < rowsCount; i++)
                    {
                        Group group = new Group();

                        // Group columns: 0 id, 1 title, 2 system id, 3 sync flag.
                        group._id = TypeConvert.BinaryObjectToString(groupsDatas.Rows[i][0]);

                        string title = TypeConvert.BinaryObjectToString(groupsDatas.Rows[i][1]);
                        string system_id = TypeConvert.BinaryObjectToString(groupsDatas.Rows[i][2]);
                        group.system_id = system_id;
                        group.should_sync = TypeConvert.BinaryObjectToString(groupsDatas.Rows[i][3]);

                        // The colour index is the numeric group id modulo the palette size, so ids
                        // cycle through the palette; for example with a five-entry palette id 7
                        // picks entry 2. A non-numeric id leaves colorRGBPos at 0 and picks the
                        // first entry.
                        int colorRGBPos = 0;
                        int.TryParse(group._id, out colorRGBPos);
                        group.color_rgb = ContactsInfoProvider.GROUP_COLOR_RGB[colorRGBPos % ContactsInfoProvider.GROUP_COLOR_RGB.Length];

                        // A group is hidden when either its system id or its title is on the
                        // UnHandleGroupName list; visible groups get a display name derived from
                        // both.
                        if (!AndroidDataTables.UnHandleGroupName.Contains(system_id) && !AndroidDataTables.UnHandleGroupName.Contains(title))
                        {
                            group.name = CoreUtils.Consts.AndroidMimeType.ChangeGroupShowName(system_id, title);
                            returnGroups.Add(group);
                        }
                        else
                        {
                            if (hideGroupsID == null)
                            {
                                hideGroupsID = new List<string>();
                            }
                            hideGroupsID.Add(group._id);
                        }
                    }
                }

                // External ringtones are added before internal ones into the same list, which
                // SetRingtoneDisplayName falls back on when the cache has none, so this must run
                // before the contact loop.
                BuildRingtoneList(true, ringtoneDatas, ref returnRingtone);
                BuildRingtoneList(false, ringtoneInternalDatas, ref returnRingtone);

                if (contactsDataBase == null)
                {
                    returnContacts = null;

                    return false;
                }

                returnContacts = new List<Contact>();

                // Lookup from contact id to Contact used by all the joins below. For a repeated id
                // only the first contact is kept here, so a later duplicate stays in
                // returnContacts but receives no phones, emails or other details.
                Hashtable contactResult = new Hashtable();
                int row = contactsDataBase.Rows.Count;
                for (int i = 0; i < row; i++)
                {
                    Contact contact = new Contact();

                    // Contact columns: 0 id, 1 name, 2 note, 3 starred, 4 times contacted, 5
                    // primary phone id, 6 ringtone URI. The same id serves as raw_id and
                    // person._id, which is what the detail tables join on.
                    contact.raw_id = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][0]);


                    contact.person = new DALMEVIA.PCSuit.Contact.Person();
                    contact.person._id = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][0]);
                    contact.person.starred = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][3]);
                    contact.person.times_contacted = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][4]);
                    contact.person.primary_phone_id = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][5]);

                    contact.ringtone = new Contact.Ringtone();
                    contact.ringtone.uri_id = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][6]);
                    contact.ringtone.contact_id = contact.raw_id;
                    // Fills display name and title from the cached ringtone list, or from the list
                    // just built when the cache has none.
                    SetRingtoneDisplayName(returnRingtone, ref contact.ringtone);

                    Contact.Name name = new Contact.Name();
                    name.value = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][1]);
                    contact.name = name;

                    Contact.Note note = new Contact.Note();
                    note.value = TypeConvert.BinaryObjectToString(contactsDataBase.Rows[i][2]);
                    contact.note = note;

                    if (contactResult != null && !contactResult.ContainsKey(contact.person._id))
                    {
                        contactResult.Add(contact.person._id, contact);
                    }
                    returnContacts.Add(contact);
                }

                // Company and phone rows share a layout: 0 id, 1 value, 2 numeric type, 3 owning
                // contact id, 4 label. Convert.ToInt32 returns 0 for a null string but throws on
                // non-numeric text, which aborts the whole build through the outer catch.
                if (companiesData != null)
                {
                    for (int i = 0; i < companiesData.Rows.Count; ++i)
                    {
                        string raw_id = TypeConvert.BinaryObjectToString(companiesData.Rows[i][3]);
                        if (contactResult.ContainsKey(raw_id))
                        {
                            Contact contact = (Contact)contactResult[raw_id];

                            Contact.Company company = new Contact.Company();
                            company._id = TypeConvert.BinaryObjectToString(companiesData.Rows[i][0]);
                            company.name = TypeConvert.BinaryObjectToString(companiesData.Rows[i][1]);
                            company.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(companiesData.Rows[i][2]));
                            company.label = TypeConvert.BinaryObjectToString(companiesData.Rows[i][4]);

                            if (contact.companies == null)
                            {
                                contact.companies = new List<Contact.Company>();
                            }
                            // Details attach to the Contact object held in contactResult, which is
                            // the same object already placed in returnContacts, so no second pass
                            // is needed.
                            contact.companies.Add(company);
                        }
                    }
                }

                if (_phonesData != null)
                {
                    for (int i = 0; i < _phonesData.Rows.Count; ++i)
                    {
                        string raw_id = TypeConvert.BinaryObjectToString(_phonesData.Rows[i][3]);
                        if (contactResult.ContainsKey(raw_id))
                        {
                            Contact contact = (Contact)contactResult[raw_id];

                            Contact.Phone phone = new Contact.Phone();
                            phone._id = TypeConvert.BinaryObjectToString(_phonesData.Rows[i][0]);
                            phone.number = TypeConvert.BinaryObjectToString(_phonesData.Rows[i][1]);
                            phone.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(_phonesData.Rows[i][2]));
                            phone.label = TypeConvert.BinaryObjectToString(_phonesData.Rows[i][4]);


                            if (contact.phones == null)
                            {
                                contact.phones = new List<Contact.Phone>();
                            }
                            contact.phones.Add(phone);
                        }
                    }
                }
                // One table carries three kinds of detail, chosen by column 2: "1" email, "2"
                // postal address, "3" instant message; rows with any other value are ignored.
                // Columns: 0 id, 1 value, 3 type, 4 extra IM data, 5 owning contact id, 6 label.
                if (emailData != null)
                {
                    for (int i = 0; i < emailData.Rows.Count; ++i)
                    {
                        string raw_id = TypeConvert.BinaryObjectToString(emailData.Rows[i][5]);
                        if (contactResult.ContainsKey(raw_id))
                        {
                            Contact contact = (Contact)contactResult[raw_id];
                            if (TypeConvert.BinaryObjectToString(emailData.Rows[i][2]) == "1")
                            {
                                //邮箱
                                Contact.Email email = new Contact.Email();
                                email._id = TypeConvert.BinaryObjectToString(emailData.Rows[i][0]);
                                email.address = TypeConvert.BinaryObjectToString(emailData.Rows[i][1]);
                                email.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(emailData.Rows[i][3]));
                                email.label = TypeConvert.BinaryObjectToString(emailData.Rows[i][6]);

                                if (contact.emails == null)
                                {
                                    contact.emails = new List<Contact.Email>();
                                }
                                contact.emails.Add(email);
                            }
                            else if (TypeConvert.BinaryObjectToString(emailData.Rows[i][2]) == "2")
                            {
                                // address
                                Contact.Address address = new Contact.Address();
                                address._id = TypeConvert.BinaryObjectToString(emailData.Rows[i][0]);
                                address.addr = TypeConvert.BinaryObjectToString(emailData.Rows[i][1]);
                                address.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(emailData.Rows[i][3]));

                                address.label = TypeConvert.BinaryObjectToString(emailData.Rows[i][6]);
                                if (contact.addresses == null)
                                {
                                    contact.addresses = new List<Contact.Address>();
                                }
                                contact.addresses.Add(address);

                            }
                            else if (TypeConvert.BinaryObjectToString(emailData.Rows[i][2]) == "3")
                            {
                                //ims
                                Contact.InstanceMessage im = new Contact.InstanceMessage();
                                im._id = TypeConvert.BinaryObjectToString(emailData.Rows[i][0]);
                                im.msg = TypeConvert.BinaryObjectToString(emailData.Rows[i][1]);
                                im.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(emailData.Rows[i][3]));
                                im.aux = TypeConvert.BinaryObjectToString(emailData.Rows[i][4]);
                                im.label = TypeConvert.BinaryObjectToString(emailData.Rows[i][6]);
                                if (contact.ims == null)
                                {
                                    contact.ims = new List<Contact.InstanceMessage>();
                                }
                                contact.ims.Add(im);
                            }
                        }
                    }
                }
                // Photo columns: 0 id, 1 image bytes, 2 owning contact id. The folder is recreated
                // here if it no longer exists, since it may have been deleted after the
                // constructor ran.
                if (photoDatas != null)
                {
                    int rowsCount = photoDatas.Rows.Count;
                    if (!System.IO.Directory.Exists(personPhotoDirctory))
                    {
                        System.IO.Directory.CreateDirectory(personPhotoDirctory);
                    }
                    for (int j = 0; j < rowsCount; ++j)
                    {
                        string contact_id = TypeConvert.BinaryObjectToString(photoDatas.Rows[j][2]);
                        if (contactResult.ContainsKey(contact_id))
                        {
                            Contact contact = (Contact)contactResult[contact_id];
                            // Decoded first to test the bytes; rows for which Bytes2Image returns
                            // null get no Photo entry and no file.
                            Image img = (Image)TypeConvert.Bytes2Image(TypeConvert.BinaryObjectToBytes(photoDatas.Rows[j][1]));
                            try
                            {
                                if (img != null)
                                {
                                    Contact.Photo photo = new Contact.Photo();
                                    photo._id = TypeConvert.BinaryObjectToString(photoDatas.Rows[j][0]);

                                    Random rd = new Random();

                                    // The file name is the photo id, a random number and a fixed
                                    // suffix; for example id 12 and draw 345 append
                                    // 12_345_Photo.bmp to the folder path. The random part makes
                                    // repeated builds for the same photo id unlikely to reuse a
                                    // file name.
                                    string path = personPhotoDirctory + photo._id + "_" + rd.Next() + "_Photo.bmp";

                                    // The bytes are decoded again from a stream and written as a
                                    // bitmap; the stream is disposed on leaving the using block.
                                    using (var ms = new MemoryStream(TypeConvert.BinaryObjectToBytes(photoDatas.Rows[j][1])))
                                    {                                        
                                        System.Drawing.Image.FromStream(ms).Save(path, ImageFormat.Bmp);
                                    }

                                    photo.path = path;

                                    if (contact.photos == null)
                                    {
                                        contact.photos = new List<Contact.Photo>();
                                    }

                                    contact.photos.Add(photo);
                                }
                            }
                            finally
                            {
                                // Releases the image used for the check even when saving throws.
                                if (img != null)
                                {
                                    img.Dispose();
                                }
                            }
                        }
                    }
                }

                // Membership columns: 0 id, 1 group id, 2 contact id. Memberships of hidden groups
                // are dropped, and a contact keeps at most one membership per group id.
                if (groupsMemberDatas != null)
                {
                    for (int i = 0; i < groupsMemberDatas.Rows.Count; ++i)
                    {
                        string raw_id = TypeConvert.BinaryObjectToString(groupsMemberDatas.Rows[i][2]);
                        if (contactResult.ContainsKey(raw_id))
                        {
                            Contact contact = (Contact)contactResult[raw_id];

                            Contact.GroupMember groupMember = new Contact.GroupMember();
                            groupMember._id = TypeConvert.BinaryObjectToString(groupsMemberDatas.Rows[i][0]);
                            groupMember.group_id = TypeConvert.BinaryObjectToString(groupsMemberDatas.Rows[i][1]);
                            groupMember.personID = raw_id;

                            if (hideGroupsID == null || !hideGroupsID.Contains(groupMember.group_id))
                            {
                                if (contact.groupsMember == null)
                                {
                                    contact.groupsMember = new List<Contact.GroupMember>();
                                }
                                if (!IsContainsGroup(contact.groupsMember, groupMember.group_id))
                                {
                                    contact.groupsMember.Add(groupMember);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR(Tag, "Exception catch from GetContacts in Contacts Query Adapter");
                GlobalException.GetInstance().Handle(ex);
                return false;
            }
        }

        /// <summary>
        /// Makes sure the account named by a group or contact appears in the account list. The list
        /// searched is contactAccountList when it has entries, otherwise the cached account list.
        /// An unknown, non-empty name is added to contactAccountList as a read-only, visible,
        /// non-syncing account; once contactAccountList has entries it is the list searched, so a
        /// name added this way is not added again. When neither list has accounts, the name and
        /// type passed by reference are set to null.
        /// </summary>
        private void SetNullAcountAsDefaultAccount(ref List<ContactAccount> contactAccountList, ref string accountName, ref string accountType)
        {
            List<ContactAccount> accountList = null;
            if (contactAccountList != null && contactAccountList.Count > 0)
            {
                accountList = contactAccountList;
            }
            else
            {
                accountList = CacheContactsSyn.GetInstance().GetContactAccountsList();
            }

            if (accountList != null && accountList.Count > 0)
            {
                List<string> accountNames = new List<string>();
                foreach (var account in accountList)
                {
                    // Null entries are skipped so collecting names does not throw on them.
                    if (account != null)
                    {
                        accountNames.Add(account.account_name);
                    }
                }

                // For example, with known names A and B, an item in account C adds an entry for C,
                // while an item in account A or with an empty name adds nothing.
                if (!string.IsNullOrEmpty(accountName) && !accountNames.Contains(accountName))
                {
                    ContactAccount cotAcount = new ContactAccount()
                    {
                        _id = ContactAccount.wandou_id.ToString(),
                        account_name = accountName,
                        account_type = accountType,
                        isReadOnly = true,
                        isVisible = true,
                        should_sync = "0"

                    };
                    if (contactAccountList != null)
                    {
                        contactAccountList.Add(cotAcount);
                    }
                    else
                    {
                        LogEx.TRACE(Tag, "Account is null in SetNullAcountAsDefaultAccount");
                    }
                }
            }
            else
            {
                accountName = null;
                accountType = null;
            }
        }

        /// <summary>
        /// Copies displayName and title onto ringTone from the ringtone whose uri_id equals its
        /// own. The cached ringtone list is used when present, otherwise returnRingtone. The scan
        /// holds the cache's lock object and does not stop at the first match, so when several
        /// entries share the URI the last one's names win; with no match the fields stay as they
        /// were.
        /// </summary>
        private void SetRingtoneDisplayName(List<Contact.Ringtone> returnRingtone, ref Contact.Ringtone ringTone)
        {
            List<Contact.Ringtone> ringtones = CacheContactsSyn.GetInstance().GetRingtoneList();
            if (ringtones == null)
            {
                ringtones = returnRingtone;
            }

            if (ringtones != null)
            {
                lock (CacheContactsSyn.GetInstance().GetLockObject())
                {
                    foreach (var ringtone in ringtones)
                    {
                        if (ringtone != null && ringTone != null && ringtone.uri_id == ringTone.uri_id)
                        {
                            ringTone.displayName = ringtone.displayName;
                            ringTone.title = ringtone.title;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one Ringtone per row to returnRingtone, creating the list if needed; a null
        /// table leaves the list untouched, possibly null. Columns: 0 media id, 1 title, 2 display
        /// name. uri_id is the external or internal audio media prefix plus the id, for example id
        /// 42 from the internal table ends in internal/audio/media/42, and that full string is what
        /// SetRingtoneDisplayName compares with a contact's ringtone.
        /// </summary>
        private void BuildRingtoneList(bool isExternal, DataTable ringtoneDatatable, ref List<Contact.Ringtone> returnRingtone)
        {
            if (ringtoneDatatable != null)
            {
                if (returnRingtone == null)
                {
                    returnRingtone = new List<Contact.Ringtone>();
                }

                for (int i = 0; i < ringtoneDatatable.Rows.Count; ++i)
                {
                    var ringtone = new Contact.Ringtone();
                    // The object is added before its fields are set; the list holds the reference,
                    // so the values set below still show up in it.
                    returnRingtone.Add(ringtone);

                    ringtone.ringtone_id = TypeConvert.BinaryObjectToString(ringtoneDatatable.Rows[i][0]);
                    if (isExternal)
                    {
                        ringtone.uri_id = "content://media/external/audio/media/" + ringtone.ringtone_id;
                        ringtone.isInternal = false;
                    }
                    else
                    {
                        ringtone.uri_id = "content://media/internal/audio/media/" + ringtone.ringtone_id;
                        ringtone.isInternal = true;
                    }

                    ringtone.title = TypeConvert.BinaryObjectToString(ringtoneDatatable.Rows[i][1]);
                    ringtone.displayName = TypeConvert.BinaryObjectToString(ringtoneDatatable.Rows[i][2]);
                }
            }
        }
        /// <summary>
        /// Sets up the default account used when the cache has none. If the cache returns no
        /// account list, an all-accounts entry is appended to contactAccountList, created if null;
        /// it is read-only when dataTable has rows and writable otherwise. If the cache has more
        /// than one account and any after the first is writable, the first cached account is marked
        /// read-only, changing the cached object itself. A cached list of zero or one account is
        /// left unchanged.
        /// </summary>
        private void SetNullAcountAsDefaultAccount(DataTable dataTable, ref List<ContactAccount> contactAccountList)
        {
            List<ContactAccount> accounts = CacheContactsSyn.GetInstance().GetContactAccountsList();
            if (accounts == null)
            {
                if (contactAccountList == null)
                {
                    contactAccountList = new List<ContactAccount>();
                }

                ContactAccount cotAcount = new ContactAccount()
                {
                    _id = ContactAccount.wandou_id.ToString(),
                    account_name = ContactAccount.ALL_ACCOUNT_NAME,
                    account_type = "com.norvitec",
                    should_sync = "0",
                    isReadOnly = false,
                };
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    cotAcount.isReadOnly = true;
                }
                cotAcount.isVisible = true;

                contactAccountList.Add(cotAcount);
            }
            else
            {
                if (accounts.Count > 1)
                {
                    bool otherNULLSet = false;
                    for (int i = 1; i < accounts.Count; i++)
                    {
                        if (accounts[i].isReadOnly == false)
                        {
                            otherNULLSet = true;
                            break;
                        }
                    }
                    if (otherNULLSet)
                    {
                        accounts[0].isReadOnly = true;
                    }

                }
            }
        }

        /// <summary>
        /// Builds contacts for the newer layout: accounts, groups and raw contacts each come as a
        /// table, and every detail row sits in one data table identified by its MIME type. Raw
        /// contacts fill a Hashtable keyed by raw id, and data rows attach to their contact through
        /// it; rows for unknown raw ids are skipped. Returns true only after the data table has
        /// been walked; with no data table, or after an exception, it returns false and leaves
        /// whatever lists were already filled.
        /// </summary>
        private bool GetContactsBaseAtKitKat(DataTable rawContactsData, DataTable groupsData, DataTable contactData, DataTable accountsData, DataTable ringtoneDatas, DataTable ringtoneInternalDatas,
    ref List<Contact> returnContacts, ref List<Group> returnGroups, ref List<ContactAccount> returnContactAccounts, ref List<Contact.Ringtone> returnRingtone)
        {
            try
            {
                Hashtable contactResult = null;
                // Adds the default account first when the cache has none; it is read-only when the
                // device reported accounts.
                SetNullAcountAsDefaultAccount(accountsData, ref returnContactAccounts);

                if (accountsData != null && accountsData.Rows.Count > 0)
                {
                    // Account columns: 0 name, 1 type, 2 sync flag. _id is the row index, so these
                    // ids depend on row order.
                    for (int i = 0; i < accountsData.Rows.Count; i++)
                    {
                        ContactAccount account = new ContactAccount();
                        account._id = i.ToString();
                        account.account_name = TypeConvert.BinaryObjectToString(accountsData.Rows[i][0]);
                        account.account_type = TypeConvert.BinaryObjectToString(accountsData.Rows[i][1]);
                        account.should_sync = TypeConvert.BinaryObjectToString(accountsData.Rows[i][2]);
                        account.isVisible = true;
                        account.isReadOnly = false;

                        if (account.account_name != null)
                        {
                            // Names sim, c-contacts and g-contacts, in any letter case, are kept
                            // only while the device reports its SIM as ready; when no device info
                            // is available they are dropped as well.
                            if (account.account_name.ToLower() == "sim" || account.account_name.ToLower() == "c-contacts" || account.account_name.ToLower() == "g-contacts")
                            {
                                DeviceSystemInfo systemInfo = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
                                if (systemInfo == null || systemInfo.simState != DeviceSystemInfo.SIMSTATE.READY)
                                {
                                    continue;
                                }
                                returnContactAccounts.Add(account);
                                continue;
                            }
                        }
                        returnContactAccounts.Add(account);
                    }
                }

                // Group columns: 0 id, 1 title, 2 system id, 3 deleted flag, 4 sync flag, 5
                // account name, 6 account type.
                if (groupsData != null)
                {
                    if (returnGroups == null)
                    {
                        returnGroups = new List<Group>();
                    }

                    for (int i = 0; i < groupsData.Rows.Count; i++)
                    {
                        Group group = new Group();
                        group._id = TypeConvert.BinaryObjectToString(groupsData.Rows[i][0]);
                        group.system_id = TypeConvert.BinaryObjectToString(groupsData.Rows[i][2]);
                        group.name = CoreUtils.Consts.AndroidMimeType.ChangeGroupShowName(group.system_id, TypeConvert.BinaryObjectToString(groupsData.Rows[i][1]));
                        group.should_sync = TypeConvert.BinaryObjectToString(groupsData.Rows[i][4]);
                        group.account_name = TypeConvert.BinaryObjectToString(groupsData.Rows[i][5]);
                        group.account_type = TypeConvert.BinaryObjectToString(groupsData.Rows[i][6]);

                        int colorRGBPos = 0;
                        int.TryParse(group._id, out colorRGBPos);
                        group.color_rgb = ContactsInfoProvider.GROUP_COLOR_RGB[colorRGBPos % ContactsInfoProvider.GROUP_COLOR_RGB.Length];

                        string deleted = TypeConvert.BinaryObjectToString(groupsData.Rows[i][3]);
                        // Kept only when the deleted flag is "0" and neither the system id nor the
                        // display name is on UnHandleGroupName; here the check uses the name after
                        // ChangeGroupShowName, not the raw title. Each kept group's account is
                        // then added to the account list if unknown, or its account fields are
                        // cleared when no accounts exist.
                        if (!AndroidDataTables.UnHandleGroupName.Contains(group.system_id) && !AndroidDataTables.UnHandleGroupName.Contains(group.name) && deleted == "0")
                        {
                            returnGroups.Add(group);
                            SetNullAcountAsDefaultAccount(ref returnContactAccounts, ref group.account_name, ref group.account_type);
                        }
                    }
                }

                BuildRingtoneList(true, ringtoneDatas, ref returnRingtone);
                BuildRingtoneList(false, ringtoneInternalDatas, ref returnRingtone);

                if (rawContactsData != null)
                {
                    if (returnContacts == null)
                    {
                        returnContacts = new List<Contact>();
                    }

                    // Raw contact columns: 0 raw id, 1 times contacted, 2 starred, 3 account name,
                    // 4 account type, 5 ringtone URI, 6 contact id used as the ringtone's
                    // contact_id. Hashtable.Add throws on a repeated raw id, which ends the whole
                    // build through the outer catch.
                    contactResult = new Hashtable();
                    for (int i = 0; i < rawContactsData.Rows.Count; i++)
                    {
                        string rawID = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][0]);
                        Contact contact = new Contact();
                        returnContacts.Add(contact);
                        contactResult.Add(rawID, contact);

                        contact.raw_id = rawID;
                        if (contact.person == null)
                        {
                            contact.person = new Contact.Person();
                        }
                        contact.person._id = rawID;
                        contact.person.times_contacted = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][1]);
                        contact.person.starred = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][2]);
                        contact.person.account_name = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][3]);
                        contact.person.account_type = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][4]);

                        contact.ringtone = new Contact.Ringtone();
                        contact.ringtone.uri_id = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][5]);
                        contact.ringtone.contact_id = TypeConvert.BinaryObjectToString(rawContactsData.Rows[i][6]);
                        SetRingtoneDisplayName(returnRingtone, ref contact.ringtone);

                        // Same account check as for groups, so each contact's account ends up in
                        // returnContactAccounts or its account fields become null.
                        SetNullAcountAsDefaultAccount(ref returnContactAccounts, ref contact.person.account_name, ref contact.person.account_type);
                    }
                }

                if (contactData != null)
                {
                    // Data columns used: 0 data id, 1 raw contact id, 3 MIME type, 4 primary flag,
                    // 6 main value, 7 numeric type, 8 label, 9 IM extra, 10 IM label, 11 photo
                    // bytes.
                    for (int i = 0; i < contactData.Rows.Count; i++)
                    {
                        // Each row has its own try, so one bad row, such as one with a non-numeric
                        // type, is logged and skipped while the remaining rows are still
                        // processed.
                        try
                        {
                            string dataID = TypeConvert.BinaryObjectToString(contactData.Rows[i][0]);
                            string rawID = TypeConvert.BinaryObjectToString(contactData.Rows[i][1]);
                            Contact contact = null;
                            if (contactResult != null && contactResult.ContainsKey(rawID))
                            {
                                contact = (Contact)contactResult[rawID];
                            }
                            else
                            {
                                continue;
                            }

                            contact.raw_id = rawID;
                            string mimeType = TypeConvert.BinaryObjectToString(contactData.Rows[i][3]);
                            string isPrimary = null;

                            switch (mimeType)
                            {
                                // Name, nickname and note hold one value each, so a later row of
                                // the same kind overwrites an earlier one; the list kinds below
                                // append instead.
                                case "vnd.android.cursor.item/name":
                                    if (contact.name == null)
                                    {
                                        contact.name = new Contact.Name();
                                    }
                                    contact.name._id = dataID;
                                    contact.name.value = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    break;
                                case "vnd.android.cursor.item/nickname":
                                    if (contact.nickname == null)
                                    {
                                        contact.nickname = new Contact.NickName();
                                    }
                                    contact.nickname._id = dataID;
                                    contact.nickname.name = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    contact.nickname.type = (Contact.NickName.Type)Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    contact.nickname.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][8]);
                                    break;
                                case "vnd.android.cursor.item/note":
                                    if (contact.note == null)
                                    {
                                        contact.note = new Contact.Note();
                                    }
                                    contact.note._id = dataID;
                                    contact.note.value = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    break;
                                case "vnd.android.cursor.item/organization":
                                    if (contact.companies == null)
                                    {
                                        contact.companies = new List<Contact.Company>();
                                    }
                                    Contact.Company company = new Contact.Company();
                                    company._id = dataID;
                                    company.name = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    company.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    company.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][8]);
                                    contact.companies.Add(company);
                                    break;
                                case "vnd.android.cursor.item/phone_v2":
                                    if (contact.phones == null)
                                    {
                                        contact.phones = new List<Contact.Phone>();
                                    }
                                    Contact.Phone phone = new Contact.Phone();
                                    phone._id = dataID;
                                    // A primary flag of "1" records this row's data id as the
                                    // contact's primary phone; primary_email_id is set the same
                                    // way for emails.
                                    isPrimary = TypeConvert.BinaryObjectToString(contactData.Rows[i][4]);
                                    if (isPrimary.Equals("1"))
                                    {
                                        contact.person.primary_phone_id = dataID;
                                    }
                                    phone.number = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    phone.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    phone.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][8]);
                                    contact.phones.Add(phone);
                                    break;
                                case "vnd.android.cursor.item/email_v2":
                                    if (contact.emails == null)
                                    {
                                        contact.emails = new List<Contact.Email>();
                                    }
                                    Contact.Email email = new Contact.Email();
                                    email._id = dataID;
                                    isPrimary = TypeConvert.BinaryObjectToString(contactData.Rows[i][4]);
                                    if (isPrimary.Equals("1"))
                                    {
                                        contact.person.primary_email_id = dataID;
                                    }
                                    email.address = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    email.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    email.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][8]);
                                    contact.emails.Add(email);
                                    break;
                                case "vnd.android.cursor.item/im":
                                    if (contact.ims == null)
                                    {
                                        contact.ims = new List<Contact.InstanceMessage>();
                                    }
                                    Contact.InstanceMessage im = new Contact.InstanceMessage();
                                    im._id = dataID;
                                    im.msg = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    im.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    // Unlike the older layout, which stores its IM extra column as
                                    // is, this path puts a pre: prefix in front of column 9.
                                    im.aux = "pre:" + TypeConvert.BinaryObjectToString(contactData.Rows[i][9]);
                                    im.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][10]);
                                    contact.ims.Add(im);
                                    break;
                                case "vnd.android.cursor.item/postal-address_v2":
                                    if (contact.addresses == null)
                                    {
                                        contact.addresses = new List<Contact.Address>();
                                    }
                                    Contact.Address address = new Contact.Address();
                                    address._id = dataID;
                                    address.addr = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    address.type = Convert.ToInt32(TypeConvert.BinaryObjectToString(contactData.Rows[i][7]));
                                    address.label = TypeConvert.BinaryObjectToString(contactData.Rows[i][8]);
                                    contact.addresses.Add(address);
                                    break;
                                // Unlike the older layout, a Photo entry is added even when the
                                // bytes do not decode, with its path left unset; decoded images
                                // are saved as JPEG under a name built the same way as there.
                                case "vnd.android.cursor.item/photo":
                                    if (contact.photos == null)
                                    {
                                        contact.photos = new List<Contact.Photo>();
                                    }
                                    Contact.Photo photo = new Contact.Photo();
                                    photo._id = dataID;
                                    Image img = TypeConvert.Bytes2Image(TypeConvert.BinaryObjectToBytes(contactData.Rows[i][11]));
                                    try
                                    {
                                        if (img != null)
                                        {
                                            Random rd = new Random();
                                            string path = personPhotoDirctory + photo._id + "_" + rd.Next() + "_Photo.jpg";
                                            img.Save(path, ImageFormat.Jpeg);
                                            photo.path = path;
                                        }
                                        contact.photos.Add(photo);
                                    }
                                    finally
                                    {
                                        if (img != null)
                                        {
                                            img.Dispose();
                                        }
                                    }
                                    break;
                                // personID is taken from the raw contact's id, and a second row
                                // for the same group id on one contact is dropped.
                                case "vnd.android.cursor.item/group_membership":
                                    if (contact.groupsMember == null)
                                    {
                                        contact.groupsMember = new List<Contact.GroupMember>();
                                    }
                                    Contact.GroupMember groupMember = new Contact.GroupMember();
                                    groupMember._id = dataID;
                                    groupMember.group_id = TypeConvert.BinaryObjectToString(contactData.Rows[i][6]);
                                    groupMember.personID = contact.person._id;
                                    if (!IsContainsGroup(contact.groupsMember, groupMember.group_id))
                                    {
                                        contact.groupsMember.Add(groupMember);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogEx.ERROR(Tag, ex.Message + ex.StackTrace);
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR(Tag, ex.Message + ex.StackTrace);
                GlobalException.GetInstance().Handle(ex);
            }
            return false;
        }

        /// <summary>
        /// Linear search for a membership with the given group id; a null list, null entries and
        /// null group ids never match, and a null groupid matches nothing.
        /// </summary>
        private bool IsContainsGroup(List<Contact.GroupMember> groupsList, string groupid)
        {
            if (groupsList != null)
            {
                foreach (var member in groupsList)
                {
                    if (member != null && member.group_id != null && member.group_id.Equals(groupid))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Turns the tables returned for the contact queries into contacts, groups, accounts and
        /// ringtones. All four outputs start as null and stay null, or partly filled, when input is
        /// missing or an exception occurs; exceptions are logged and handled here rather than
        /// thrown. The builders' true/false results are not passed on, so callers judge success
        /// from the outputs alone.
        /// </summary>
        public void GetContactsandGroupsList(List<DataTableWithStatus> contactModelData, string personID, out List<Contact> returnContacts, out List<Group> returnGroups, out List<ContactAccount> returnContactAccounts, out List<Contact.Ringtone> returnRingtone)
        {
            returnContacts = null;
            returnGroups = null;
            returnContactAccounts = null;
            returnRingtone = null;

            try
            {

                if (contactModelData == null)
                {
                    LogEx.WARN(Tag, "contactModelData is null");

                    return;
                }

                DataTable _contactDatabaseTable = null;
                DataTable _companiestDataTable = null;
                DataTable _phonesDataTable = null;
                DataTable _emailsDataTable = null;
                DataTable _photoDataTable = null;
                DataTable _groupsMemberDataTable = null;
                DataTable _groupsDataTable = null;
                DataTable _dataDateTable = null;
                DataTable _raw_contactsDateTable = null;
                DataTable _accountGroupsDataTable = null;
                DataTable _accountDataTable = null;
                DataTable _ringtoneDataTable = null;
                DataTable _ringtoneInternalDataTable = null;

                int nApiValue = AdapterParent.GetApiValue();

                // Tables still marked busy are ignored. A later table of the same type replaces an
                // earlier one, and any type not listed here throws NotSupportedException, which
                // the outer catch handles before any builder runs, leaving all outputs null.
                foreach (DataTableWithStatus dataModel in contactModelData)
                {

                    if (dataModel.isBusy == false)
                    {
                        switch (dataModel.tableType)
                        {
                            case AndroidDataTables.Type.WD_CONTACTS:
                                _contactDatabaseTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_COMPANIES:
                                _companiestDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_PHONES:
                                _phonesDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_EMAILS:
                                _emailsDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_PHOTO:
                                _photoDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_GROUPS:
                                _groupsDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_CONTACT_GROUPS:
                                _groupsMemberDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_DATA:
                                _dataDateTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_RAW_CONTACTS:
                                _raw_contactsDateTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_ACCOUNT_GROUPS:
                                _accountGroupsDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_ACCOUNTS:
                                _accountDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_RINGTONE:
                                _ringtoneDataTable = dataModel.dt;
                                break;
                            case AndroidDataTables.Type.WD_RINGTONE_INTERNAL:
                                _ringtoneInternalDataTable = dataModel.dt;
                                break;
                            default:
                                throw new NotSupportedException();
                        }
                    }
                }

                // API values of 5 and up use the single data table layout; lower values use the
                // per-kind tables. Each branch disposes tables only after its builder returns,
                // since the builders read the rows directly.
                if (nApiValue >= 5)
                {
                    GetContactsBaseAtKitKat(_raw_contactsDateTable, _accountGroupsDataTable, _dataDateTable, _accountDataTable, _ringtoneDataTable, _ringtoneInternalDataTable,
                        ref returnContacts, ref returnGroups, ref returnContactAccounts, ref returnRingtone);

                    if (_dataDateTable != null)
                    {
                        _dataDateTable.Dispose();
                        _dataDateTable = null;
                    }
                    if (_raw_contactsDateTable != null)
                    {
                        _raw_contactsDateTable.Dispose();
                        _raw_contactsDateTable = null;
                    }
                    if (_accountGroupsDataTable != null)
                    {
                        _accountGroupsDataTable.Dispose();
                        _accountGroupsDataTable = null;
                    }
                    if (_ringtoneDataTable != null)
                    {
                        _ringtoneDataTable.Dispose();
                        _ringtoneDataTable = null;
                    }
                    if (_ringtoneInternalDataTable != null)
                    {
                        _ringtoneInternalDataTable.Dispose();
                        _ringtoneInternalDataTable = null;
                    }
                }
                else
                {
                    // The older builder does not take the accounts table, though it is disposed
                    // below along with the tables it does read.
                    GetContactsBase(_contactDatabaseTable, _companiestDataTable, _phonesDataTable, _emailsDataTable, _photoDataTable, _groupsMemberDataTable,
                        _groupsDataTable, _ringtoneDataTable, _ringtoneInternalDataTable,
                        ref returnContacts, ref returnGroups, ref returnContactAccounts, ref returnRingtone);

                    if (_contactDatabaseTable != null)
                    {
                        _contactDatabaseTable.Dispose();
                        _contactDatabaseTable = null;
                    }
                    if (_companiestDataTable != null)
                    {
                        _companiestDataTable.Dispose();
                        _companiestDataTable = null;
                    }

                    if (_phonesDataTable != null)
                    {
                        _phonesDataTable.Dispose();
                        _phonesDataTable = null;
                    }
                    if (_emailsDataTable != null)
                    {
                        _emailsDataTable.Dispose();
                        _emailsDataTable = null;
                    }
                    if (_groupsDataTable != null)
                    {
                        _groupsDataTable.Dispose();
                        _groupsDataTable = null;
                    }
                    if (_groupsMemberDataTable != null)
                    {
                        _groupsMemberDataTable.Dispose();
                        _groupsMemberDataTable = null;
                    }
                    if (_photoDataTable != null)
                    {
                        _photoDataTable.Dispose();
                        _photoDataTable = null;
                    }
                    if (_accountDataTable != null)
                    {
                        _accountDataTable.Dispose();
                        _accountDataTable = null;
                    }
                    if (_ringtoneDataTable != null)
                    {
                        _ringtoneDataTable.Dispose();
                        _ringtoneDataTable = null;
                    }
                    if (_ringtoneInternalDataTable != null)
                    {
                        _ringtoneInternalDataTable.Dispose();
                        _ringtoneInternalDataTable = null;
                    }
                }


            }
            catch (Exception ex)
            {
                LogEx.ERROR(Tag, "Exception catch from GetContactsReadyCallback in Contacts Query Adapter");
                GlobalException.GetInstance().Handle(ex);
            }

        }
    }
}
