/*
 * Imports contacts and groups to the device and exports the cached ones to a CSV or vCard file. An
 * import first writes each group, one per adapter callback, remapping members that still name the
 * group to the id it gets, then drops duplicate contacts and inserts the contacts one at a time,
 * each insert started from the previous one's callback. The working lists, current group name,
 * progress counters and cancel flag are instance state shared across that callback chain, so a
 * second import on the same instance would overwrite it. File types come from the extension and,
 * for CSV, from the header's column count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Adapter.Contacts.ImportExport;

namespace DALMEVIA.PCSuit
{
    internal class ContactImportExport
    {
        /// <summary>
        /// CSV layouts of contact files, by the program that wrote them.
        /// </summary>
        public enum FileType
        {
            CSV_OTHERS,
            CSV_MS_OUTLOOK,
            CSV_WINDOWS_MAIL,
            CSV_GMAIL_TO_OUTLOOK,
            CSV_NOKIA
        }

        #region event

        /// <summary>
        /// Raised after each successful contact insert with a percentage, an "inserted/total"
        /// string and a title.
        /// </summary>
        public event EventHandler<ContactImportTaskProgressEventArgs> ContactImportProgress;

        #endregion

        #region Private members

        /// <summary>
        /// Contacts still to insert; each is removed from the front before it is inserted, so a
        /// list handed to Import is emptied as the import runs.
        /// </summary>
        private List<Contact> mContactsList;
        /// <summary>
        /// Groups still to write, consumed from the front in the same way as the contacts list.
        /// </summary>
        private List<Group> mGroupsList;
        private AllContactInsertUpdateAdapter mContactAdapter;
        private GroupsInsertUpdateDeleteAdapter mGroupAdapter;

        /// <summary>
        /// Number of contacts inserted so far; the progress numerator.
        /// </summary>
        private int mContactInsertedIndex;
        /// <summary>
        /// Progress denominator, taken from the list count when the list overload of Import is
        /// called.
        /// </summary>
        private int mContactImportingCount;

        private BasicCallback mExportFinishedCallback;
        private ImportCallback mImportFinishedCallback;
        /// <summary>
        /// Name of the group being written; contact members whose group_id still equals this name
        /// receive the group's real id in InsertGroupCallback.
        /// </summary>
        private string mCurrentGroupName;
        /// <summary>
        /// Checked before each contact insert; cleared when the contact phase starts and again when
        /// the cancel is reported.
        /// </summary>
        private bool mIsCancelContactImported;

        #endregion

        #region

        /// <summary>
        /// Parses every file into fresh lists, then starts the group phase; the progress counters
        /// are left as they are.
        /// </summary>
        private void Import(string[] filePath, ImportCallback finishedCallback)
        {
            mImportFinishedCallback = finishedCallback;

            this.ImportContacts(filePath, out mContactsList, out mGroupsList);

            this.InsertGroup();
        }

        /// <summary>
        /// Takes the caller's lists by reference and resets the inserted counter before the group
        /// phase starts.
        /// </summary>
        internal void Import(List<Contact> contactsList, List<Group> groupsList, ImportCallback finishedCallback)
        {
            mImportFinishedCallback = finishedCallback;

            mContactsList = contactsList;
            mGroupsList = groupsList;

            mContactImportingCount = mContactsList.Count;
            mContactInsertedIndex = 0;

            this.InsertGroup();
        }

        /// <summary>
        /// Writes the contacts and groups currently held by ContactsInfoProvider; an export failure
        /// is rethrown from ExportContacts to the caller.
        /// </summary>
        internal void Export(ContactImportExportHelper.Type type, string filePath, BasicCallback finishedCallback)
        {
            mExportFinishedCallback = finishedCallback;
            List<Contact> temp = ContactsInfoProvider.GetInstance().GetContactsList();
            List<Group> tempgroup = ContactsInfoProvider.GetInstance().GetGroupsList();
            this.ExportContacts(type, filePath, temp, tempgroup);
        }

        /// <summary>
        /// Adds a group of that name to the import list unless it is there already. Imported
        /// members name their group until the group is inserted and gets its id.
        /// </summary>
        internal static void InitGroups(ref List<Group> groupsList, string groupName)
        {
            if (groupsList == null)
            {
                groupsList = new List<Group>();
            }
            // Empty names are skipped and names compare case-sensitively, so "Work" and "work"
            // become two groups.
            if (!string.IsNullOrEmpty(groupName) && !groupsList.Exists(g => g.name == groupName))
            {
                groupsList.Add(new Group { name = groupName });
            }
        }

        /// <summary>
        /// Finds a group by _id, skipping null entries; a null list or an unknown id gives null.
        /// </summary>
        internal static string GetGroupNameFromID(List<Group> groupsList, string groupID)
        {
            Group group = groupsList == null ? null : groupsList.Find(g => g != null && g._id == groupID);
            return group == null ? null : group.name;
        }

        /// <summary>
        /// Same lookup as GetGroupNameFromID, returning the group's system_id instead.
        /// </summary>
        internal static string GetGroupSystemIDFromID(List<Group> groupsList, string groupID)
        {
            Group group = groupsList == null ? null : groupsList.Find(g => g != null && g._id == groupID);
            return group == null ? null : group.system_id;
        }

        #endregion

        #region Private

        internal void ImportContacts(String[] filePath, out List<Contact> contactsList, out List<Group> groupsList)
        {
            contactsList = null;
            groupsList = null;
            // With no paths both out lists stay null, which later lets the import finish at once
            // with Success.
            if (filePath == null || filePath.Length <= 0) return;

            contactsList = new List<Contact>();
            groupsList = new List<Group>();

            // Every file appends to the same two lists through ref, so contacts from several files
            // are merged.
            foreach (String path in filePath)
            {
                // Each file has its own try, so a bad file is passed to GlobalException and the
                // remaining files are still read.
                try
                {
                    ContactImportExportHelper.Type type = this.GetFileType(path);
                    switch (type)
                    {
                        case ContactImportExportHelper.Type.CSV_GMAIL:
                        case ContactImportExportHelper.Type.CSV_MSOUTLOOK:
                        case ContactImportExportHelper.Type.CSV_WINDOWS_MAIL:
                        case ContactImportExportHelper.Type.CSV_NOKIA:
                        case ContactImportExportHelper.Type.CSV_MOTORAL:
                            ContactsCSV.ImportCSV(ContactImportExportHelper.ToFileType(type), path, ref contactsList, ref groupsList);
                            break;
                        case ContactImportExportHelper.Type.VCARD:
                            ContactsVCard.ImportVCard(path, ref contactsList, ref groupsList);
                            break;
                        default:
                            // Reached for INVALID, i.e. any extension other than .vcf or .csv,
                            // including a path with no extension.
                            throw new Exception(global::DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
                    }
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
            }
        }

        internal void ExportContacts(ContactImportExportHelper.Type type, string filePath, List<Contact> contactsList, List<Group> groupsList)
        {
            try
            {
                String dirPath = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // FileMode.Create truncates an existing file before anything is written.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    switch (type)
                    {
                        case ContactImportExportHelper.Type.CSV_GMAIL:
                        case ContactImportExportHelper.Type.CSV_MSOUTLOOK:
                        case ContactImportExportHelper.Type.CSV_WINDOWS_MAIL:
                        case ContactImportExportHelper.Type.CSV_NOKIA:
                            {
                                // CSV is written in the system default encoding and vCard in
                                // UTF-8; disposing the writer flushes it before the file stream
                                // closes.
                                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.Default))
                                {
                                    ContactsCSV.ExportCSV(streamWriter, ContactImportExportHelper.ToFileType(type), filePath, contactsList, groupsList);
                                }
                            }
                            break;
                        case ContactImportExportHelper.Type.VCARD:
                            {
                                using (StreamWriter stream = new StreamWriter(fileStream, Encoding.UTF8))
                                {
                                    ContactsVCard.ExportVCard(stream, filePath, contactsList, groupsList);
                                }
                            }
                            break;
                        // The fallback CSV type returned by GetFileType has no writer here, so
                        // exporting it throws like INVALID.
                        default:
                            throw new Exception(global::DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported and then rethrown, so Export's caller also sees the
                // failure.
                GlobalException.GetInstance().Handle(ex);
                throw;
            }
        }

        private ContactImportExportHelper.Type GetFileType(string filePath)
        {
            string fileExtension = Path.GetExtension(filePath);

            // The extension is lower-cased first, so ".VCF" and ".Csv" are recognised too.
            if (fileExtension.ToLower().Equals(".vcf"))
            {
                return ContactImportExportHelper.Type.VCARD;
            }
            else if (fileExtension.ToLower().Equals(".csv"))
            {
                // The CSV layout is chosen by header column count alone: a header of N or N+1
                // columns matches a format whose header has N, and the formats are tried in this
                // order, so when two lengths collide the earlier one wins.
                string[] csvHeadString = ContactsCSV.GetCSVHeaderStringList(filePath);
                if (csvHeadString.Length.Equals(ContactsCSVFormats.GmailtoOutlook.Header.Length) ||
                    csvHeadString.Length.Equals(ContactsCSVFormats.GmailtoOutlook.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_GMAIL;
                }

                if (csvHeadString.Length.Equals(ContactsCSVFormats.MSOutLook.Header.Length) ||
                    csvHeadString.Length.Equals(ContactsCSVFormats.MSOutLook.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_MSOUTLOOK;
                }

                if (csvHeadString.Length.Equals(ContactsCSVFormats.WindowsMail.Header.Length) ||
                    csvHeadString.Length.Equals(ContactsCSVFormats.WindowsMail.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_WINDOWS_MAIL;
                }

                if (csvHeadString.Length.Equals(ContactsCSVFormats.Nokia.Header.Length) ||
                    csvHeadString.Length.Equals(ContactsCSVFormats.Nokia.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_NOKIA;
                }

                // Any other column count falls back to this type rather than failing.
                return ContactImportExportHelper.Type.CSV_MOTORAL;
            }
            else
            {
                return ContactImportExportHelper.Type.INVALID;
            }

        }

        /// <summary>
        /// One step of the group phase: it writes the first remaining group and is re-entered from
        /// InsertGroupCallback until the list is empty, then starts the contact phase.
        /// </summary>
        private void InsertGroup()
        {
            
            try
            {
                if (mGroupAdapter == null)
                {
                    // The adapter is fetched once and kept for later steps.
                    mGroupAdapter = GroupsInsertUpdateDeleteAdapter.GetInstance();
                }
                
                if (mGroupsList != null && mGroupsList.Count > 0)
                {
                    Group group = mGroupsList[0];
                    // Removed before the insert so the re-entry from the callback takes the next
                    // group.
                    mGroupsList.RemoveAt(0);
                    mCurrentGroupName = group.name;

                    bool isExisted = false;
                    string existedGroupID = null;
                    this.CheckIfExistGroup(group, out isExisted, out existedGroupID);

                    // A group already on the device is not inserted again; its existing id is used
                    // instead.
                    if (!isExisted && existedGroupID == null)
                    {
                        mGroupAdapter.InsertGroup(group, new InsertContactCallback(this.InsertGroupCallback));
                    }
                    else
                    {
                        // Called directly, so members of an existing group are remapped exactly as
                        // for a newly inserted one.
                        InsertGroupCallback(null, existedGroupID);
                    }
                }
                else
                {
                    mContactAdapter = AllContactInsertUpdateAdapter.GetInstance();
                    mIsCancelContactImported = false;
                    // Duplicates are removed only after every group id has been remapped, so
                    // members carry real ids when compared.
                    ContactSorting.ContactDuplicateRemover.RemoveDuplicates(ref mContactsList);
                    this.InsertContact();
                }
            }
            catch (Exception excep)
            {
                // Any exception in a step ends the import with Error and the exception's message.
                mImportFinishedCallback(ImportStatus.Error, excep.Message);
            }
        }

        /// <summary>
        /// Looks up the device's cached groups by exact name; the first match supplies the id, and
        /// with no match both outputs are cleared.
        /// </summary>
        private void CheckIfExistGroup(Group group, out bool isExisted, out string existedGroupID)
        {
            List<Group> mGroupList = ContactsInfoProvider.GetInstance().GetGroupsList();
            if (mGroupList != null && mGroupList.Count > 0)
            {
                foreach (Group existedGroup in mGroupList)
                {
                    if (existedGroup.name == group.name)
                    {
                        isExisted = true;
                        existedGroupID = existedGroup._id;
                        return;
                    }
                }
            }

            isExisted = false;
            existedGroupID = null;
        }

        /// <summary>
        /// One step of the contact phase; it is re-entered from InsertContactCallback, so inserts
        /// never overlap.
        /// </summary>
        private void InsertContact()
        {
            if (mContactsList != null && mContactsList.Count > 0 &&
                !mIsCancelContactImported)
            {
                Contact contact = mContactsList[0];
                // Removed before inserting so the next step takes the following contact.
                mContactsList.RemoveAt(0);
                
                mContactAdapter.InsertContact(contact, new InsertContactCallback(this.InsertContactCallback));
            }
            else
            {
                ImportStatus status;
                if (mIsCancelContactImported)
                {
                    // Cleared so the same instance can run another import.
                    mIsCancelContactImported = false;
                    status = ImportStatus.Canceled;
                }
                else
                {
                    status = ImportStatus.Success;
                }
                mImportFinishedCallback(status, null);
            }
        }

        /// <summary>
        /// Only sets the flag; an insert already in flight still completes, and the chain stops
        /// before the next contact, leaving earlier contacts on the device.
        /// </summary>
        public void CancelContactImport()
        {
            mIsCancelContactImported = true;
        }

        /// <summary>
        /// A null errorMessage means the contact was stored; the new id is not used here.
        /// </summary>
        private void InsertContactCallback(string errorMessage, string newID)
        {
            try
            {
                if (errorMessage == null)
                {
                    mContactInsertedIndex++;

                    LogEx.TRACE("[Contact]", "***********************************************************mContactInsertedIndex = " + mContactInsertedIndex);

                    if (ContactImportProgress != null)
                    {
                        // Example: 1 of 3 inserted gives 1/3*100 = 33.33, rounded to one decimal
                        // as "33.3", and Speed "1/3"; 3 of 8 gives "37.5".
                        ContactImportProgress(this,
                                              new ContactImportTaskProgressEventArgs()
                                              {
                                                  Percentage =
                                                      Math.Round(
                                                          (float)mContactInsertedIndex / mContactImportingCount * 100, 1)
                                                      .ToString(),
                                                  Speed = mContactInsertedIndex + "/" + mContactImportingCount,
                                                  Title =
                                                      global::DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Importing_Title
                                              });
                    }
                    this.InsertContact();
                }
                else
                {
                    // A failed insert ends the chain with Error; no further contacts are
                    // attempted.
                    this.InsertFaildHandle(errorMessage);
                }
            }
            catch (Exception excep)
            {
                mImportFinishedCallback(ImportStatus.Error, excep.Message);
            }
        }

        private void InsertFaildHandle(string errorMessage)
        {
            mImportFinishedCallback(ImportStatus.Error, errorMessage);
        }

        /// <summary>
        /// Also reached directly for a group that already exists, with its existing id as newID.
        /// Example: a member whose group_id is "Friends" while mCurrentGroupName is "Friends" gets
        /// group_id set to newID.
        /// </summary>
        private void InsertGroupCallback(string errorMessage, string newID)
        {
            if (errorMessage == null)
            {
                if (mContactsList != null)
                {
                    foreach (Contact contact1 in mContactsList)
                    {
                        if (contact1 != null && contact1.groupsMember != null)
                        {
                            foreach (Contact.GroupMember groupMember in contact1.groupsMember)
                            {
                                if (groupMember.group_id == mCurrentGroupName)
                                {
                                    groupMember.group_id = newID;
                                }
                            }
                        }
                    }
                }

                this.InsertGroup();
            }
            else
            {
                // A failed group write ends the import before any contact is inserted.
                this.InsertFaildHandle(errorMessage);
            }
        }

        #endregion
    }
}
