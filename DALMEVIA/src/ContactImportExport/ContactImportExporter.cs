/*
 * Imports contacts and groups onto the connected phone, and exports the provider's contacts to CSV
 * or vCard files. Import is a chain of callbacks whose state is held in fields. Groups are
 * inserted one at a time, and each group callback rewrites matching contact memberships from the
 * group's name to the new group id before starting the next group. Once no groups remain,
 * duplicates of phone contacts are dropped and contacts are inserted one at a time, raising
 * progress after each. The chain ends by calling the stored import callback with Sucessful,
 * Cancelled or Failed, while export writes straight to a file and rethrows any error after logging
 * it.
 */
namespace ContactImportExport
{
    using CoreUtils.Common;
    using DALMEVIA.PCSuit;
    using static DALMEVIA.PCSuit.Contact;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using LogEx = CoreUtils.Common.LogEx;

    /// <summary>
    /// The fields hold the progress of a single import chain, so starting a second import on the
    /// same instance before the first ends overwrites them.
    /// </summary>
    internal class ContactImportExporter
    {
        /// <summary>
        /// Backing delegate for ImportProgress; it is null when nobody is subscribed, which
        /// OnContactInserted checks before raising.
        /// </summary>
        private EventHandler<ImportProgressEvents.ImportProgressEventArgs> ContactImportProgress;

        private AllContactInsertUpdateAdapter mContactAdapter;
        /// <summary>
        /// Denominator of the progress percentage, taken from the contact list size when the import
        /// starts, before duplicates are removed.
        /// </summary>
        private int mContactImportingCount;
        /// <summary>
        /// Count of contacts inserted successfully in this import; numerator of the progress
        /// percentage.
        /// </summary>
        private int mContactInsertedIndex;
        private List<Contact> mContactsList;
        /// <summary>
        /// Name of the group being inserted; OnGroupInserted uses it to find memberships whose
        /// group_id still holds that name.
        /// </summary>
        private string mCurrentGroupName;
        private BasicCallback mExportFinishedCallback;
        private GroupsInsertUpdateDeleteAdapter mGroupAdapter;
        private List<Group> mGroupsList;
        private ImportCallback mImportFinishedCallback;
        /// <summary>
        /// Set by CancelImport and read before each contact insert.
        /// </summary>
        private bool mIsCancelContactImported;

        public event EventHandler<ImportProgressEvents.ImportProgressEventArgs> ImportProgress
        {
            // Synchronized locks this instance around add and remove, so concurrent subscriptions
            // cannot lose each other's changes to the delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ContactImportProgress += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ContactImportProgress -= value;
            }
        }

        private void ImportFromFiles(string[] files, ImportCallback callback)
        {
            this.mImportFinishedCallback = callback;
            // Both lists are built fresh from the files. They stay null when no files are given;
            // ImportNextGroup then goes straight to the contact phase, where a null list finishes
            // as Sucessful.
            this.ParseImportFiles(files, out this.mContactsList, out this.mGroupsList);
            this.ImportNextGroup();
        }

        internal void ImportContactsAndGroups(List<Contact> contactsList, List<Group> groupsList, ImportCallback callback)
        {
            this.mImportFinishedCallback = callback;
            // The caller's lists are not copied, and groups are removed from the passed list as
            // they are inserted.
            this.mContactsList = contactsList;
            this.mGroupsList = groupsList;
            // contactsList must not be null, since its Count is read directly.
            this.mContactImportingCount = this.mContactsList.Count;
            // Reset so progress starts from zero for this import.
            this.mContactInsertedIndex = 0;
            this.ImportNextGroup();
        }

        internal void ExportContacts(ContactImportExportHelper.Type type, string filePath, BasicCallback callback)
        {
            this.mExportFinishedCallback = callback;
            // Exports whatever the provider currently holds, independent of any import.
            List<Contact> contacts = ContactsInfoProvider.GetInstance().GetContactsList();
            List<Group> groups = ContactsInfoProvider.GetInstance().GetGroupsList();
            this.WriteExportFile(type, filePath, contacts, groups);
        }

        /// <summary>
        /// Merges all given files into one contact list and one group list, passing both by ref to
        /// the format readers so that each file appends to them. Both outputs are null when files
        /// is null or empty.
        /// </summary>
        internal void ParseImportFiles(string[] files, out List<Contact> contacts, out List<Group> groups)
        {
            contacts = null;
            groups = null;
            if ((files != null) && (files.Length > 0))
            {
                contacts = new List<Contact>();
                groups = new List<Group>();
                ContactImportExportHelper.Type fileType;
                foreach (string file in files)
                {
                    // Errors are handled per file and the loop continues, so one unreadable or
                    // unsupported file leaves the other files' results in place.
                    try
                    {
                        fileType = this.DetectFileType(file);
                        switch (fileType)
                        {
                            case ContactImportExportHelper.Type.CSV_GmailToOutlook:
                            case ContactImportExportHelper.Type.CSV_MSOutLook:
                            case ContactImportExportHelper.Type.CSV_WindowsMail:
                            case ContactImportExportHelper.Type.CSV_Nokia:
                            // CSV_None is a .csv whose header width matched no known format; it is
                            // still read, using whatever file type ToFileType maps it to.
                            case ContactImportExportHelper.Type.CSV_None:
                            {
                                ContactsCSV.ImportCSV(ContactImportExportHelper.ToFileType(fileType), file, ref contacts, ref groups);
                                break;
                            }
                            case ContactImportExportHelper.Type.vCard:
                            {
                                ContactsVCard.ImportVCard(file, ref contacts, ref groups);
                                break;
                            }
                            default:
                            {
                                // Unknown extensions end here, and this throw is caught below like
                                // any parse error.
                                throw new Exception(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        GlobalException.GetInstance().Handle(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the given lists to filePath in the chosen format, creating the directory first if
        /// it is missing; FileMode.Create truncates an existing file.
        /// </summary>
        internal void WriteExportFile(ContactImportExportHelper.Type type, string filePath, List<Contact> contactsList, List<Group> groupsList)
        {
            try
            {
                string path = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The file is opened before the type is checked, so an unsupported type, including
                // CSV_None, which has no export case, still leaves an empty file behind.
                using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    switch (type)
                    {
                        case ContactImportExportHelper.Type.CSV_GmailToOutlook:
                        case ContactImportExportHelper.Type.CSV_MSOutLook:
                        case ContactImportExportHelper.Type.CSV_WindowsMail:
                        case ContactImportExportHelper.Type.CSV_Nokia:
                        {
                            // Disposing the writer flushes the buffered text into the file.
                            using (StreamWriter sw = new StreamWriter(stream, Encoding.Default))
                            {
                                ContactsCSV.ExportCSV(sw, ContactImportExportHelper.ToFileType(type), filePath, contactsList, groupsList);
                            }
                            break;
                        }
                        case ContactImportExportHelper.Type.vCard:
                        {
                            using (StreamWriter sw = new StreamWriter(stream, Encoding.Default))
                            {
                                ContactsVCard.ExportVCard(sw, filePath, contactsList, groupsList);
                            }
                            break;
                        }
                        default:
                        {
                            throw new Exception(DALMEVIA.PCSuit.Properties.Resources.Error_Input_Para);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Unlike parsing, export errors are logged and then rethrown, so the caller learns
                // of the failure.
                GlobalException.GetInstance().Handle(exception);
                throw;
            }
        }

        /// <summary>
        /// Chooses the format from the extension, compared case-insensitively: .vcf is vCard, .csv
        /// is classified by its number of header fields, and anything else, including no extension,
        /// is Unknown.
        /// </summary>
        private ContactImportExportHelper.Type DetectFileType(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            if (extension.ToLower().Equals(".vcf"))
            {
                return ContactImportExportHelper.Type.vCard;
            }
            if (extension.ToLower().Equals(".csv"))
            {
                string[] cSVHeaderStringList = ContactsCSV.GetCSVHeaderStringList(filePath);
                // Each CSV format is accepted at its header width or one field more. The checks
                // run in order and the first match wins, so if two formats share a width the
                // earlier one is chosen. Example: a header with one field more than the
                // GmailtoOutlook header is still CSV_GmailToOutlook.
                if (cSVHeaderStringList.Length.Equals(ContactsCSVFormats.GmailtoOutlook.Header.Length) || cSVHeaderStringList.Length.Equals(ContactsCSVFormats.GmailtoOutlook.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_GmailToOutlook;
                }
                if (cSVHeaderStringList.Length.Equals(ContactsCSVFormats.MSOutLook.Header.Length) || cSVHeaderStringList.Length.Equals(ContactsCSVFormats.MSOutLook.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_MSOutLook;
                }
                if (cSVHeaderStringList.Length.Equals(ContactsCSVFormats.WindowsMail.Header.Length) || cSVHeaderStringList.Length.Equals(ContactsCSVFormats.WindowsMail.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_WindowsMail;
                }
                if (cSVHeaderStringList.Length.Equals(ContactsCSVFormats.Nokia.Header.Length) || cSVHeaderStringList.Length.Equals(ContactsCSVFormats.Nokia.Header.Length + 1))
                {
                    return ContactImportExportHelper.Type.CSV_Nokia;
                }
                // A .csv that matches no width is still imported, as CSV_None, rather than
                // rejected.
                return ContactImportExportHelper.Type.CSV_None;
            }
            return ContactImportExportHelper.Type.Unknown;
        }

        /// <summary>
        /// Performs one step of the group phase, or starts the contact phase once the group list is
        /// empty; OnGroupInserted re-enters it after every group.
        /// </summary>
        private void ImportNextGroup()
        {
            try
            {
                if (this.mGroupAdapter == null)
                {
                    this.mGroupAdapter = GroupsInsertUpdateDeleteAdapter.GetInstance();
                }
                if ((this.mGroupsList != null) && (this.mGroupsList.Count > 0))
                {
                    // Groups are taken from the front and removed only when non-null; a null entry
                    // ends the whole import as Failed and stays in the list.
                    Group group = this.mGroupsList[0];
                    if (group != null)
                    {
                        this.mGroupsList.RemoveAt(0);
                        this.mCurrentGroupName = group.name;
                        bool exist = false;
                        string errMsg = null;
                        // A group is inserted only when the lookup reports it absent with no
                        // error; otherwise OnGroupInserted is called directly, without an insert.
                        ContactsInfoProvider.GetInstance().CheckIfExistGroup(group.name, group.account_name, ref exist, ref errMsg);
                        if (!exist && (errMsg == null))
                        {
                            this.mGroupAdapter.InsertGroup(group, new InsertContactCallback(this.OnGroupInserted));
                        }
                        else
                        {
                            this.OnGroupInserted(null, errMsg);
                        }
                    }
                    else
                    {
                        LogEx.TRACE("[Contact]", "insert Group is null");
                        this.mImportFinishedCallback(ImportStatus.Failed, "Group is null");
                    }
                }
                else
                {
                    this.mContactAdapter = AllContactInsertUpdateAdapter.GetInstance();
                    // Clears any earlier cancel request, so a cancel takes effect only once
                    // contacts are being inserted.
                    this.mIsCancelContactImported = false;
                    // Contacts equal to ones already on the phone are dropped before inserting;
                    // this also sorts the list by name, which sets the insert order.
                    ContactSorting.ContactDuplicateRemover.RemoveDuplicates(ref this.mContactsList);
                    this.ImportNextContact();
                }
            }
            catch (Exception exception)
            {
                // Any exception in this step, including one from the group adapter, ends the
                // import as Failed with its message.
                this.mImportFinishedCallback(ImportStatus.Failed, exception.Message);
            }
        }

        /// <summary>
        /// Inserts the front contact and waits for OnContactInserted to call back; when the list is
        /// empty or a cancel is pending, it reports the final status instead.
        /// </summary>
        private void ImportNextContact()
        {
            if (((this.mContactsList != null) && (this.mContactsList.Count > 0)) && !this.mIsCancelContactImported)
            {
                Contact contact = this.mContactsList[0];
                this.mContactsList.RemoveAt(0);
                this.mContactAdapter.InsertContact(contact, new InsertContactCallback(this.OnContactInserted));
            }
            else
            {
                ImportStatus errReason;
                if (this.mIsCancelContactImported)
                {
                    // The flag is cleared so the instance can be reused; contacts not yet inserted
                    // remain in mContactsList.
                    this.mIsCancelContactImported = false;
                    errReason = ImportStatus.Cancelled;
                }
                else
                {
                    errReason = ImportStatus.Sucessful;
                }
                this.mImportFinishedCallback(errReason, null);
            }
        }

        /// <summary>
        /// Only sets a flag: an insert already in flight still completes, and the chain stops
        /// before the next contact.
        /// </summary>
        public void CancelImport()
        {
            this.mIsCancelContactImported = true;
        }

        /// <summary>
        /// errorMessage is the error text (null on success); newPersonId is unused here.
        /// </summary>
        private void OnContactInserted(string errorMessage, string newPersonId)
        {
            try
            {
                if (errorMessage == null)
                {
                    this.mContactInsertedIndex++;
                    LogEx.TRACE("[Contact]", "***********************************************************mContactInsertedIndex = " + this.mContactInsertedIndex);
                    if (this.ContactImportProgress != null)
                    {
                        ImportProgressEvents.ImportProgressEventArgs progressArgs = new ImportProgressEvents.ImportProgressEventArgs();
                        // Inserted over total, times 100, rounded to one decimal and formatted
                        // with the current culture. Example: 1 of 3 gives 33.3, and 3 of 8 gives
                        // 37.5 with Speed 3/8.
                        progressArgs.Percentage = Math.Round((double) ((((float) this.mContactInsertedIndex) / ((float) this.mContactImportingCount)) * 100f), 1).ToString();
                        progressArgs.Speed = this.mContactInsertedIndex + "/" + this.mContactImportingCount;
                        progressArgs.Title = DALMEVIA.PCSuit.Properties.ResourcesContact.Contact_Importing_Title;
                        this.ContactImportProgress(this, progressArgs);
                    }
                    this.ImportNextContact();
                }
                else
                {
                    // A single failed insert stops the chain, and the remaining contacts are not
                    // attempted.
                    this.OnImportFailed(errorMessage);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from a progress handler or from starting the next insert end the
                // import as Failed.
                this.mImportFinishedCallback(ImportStatus.Failed, exception.Message);
            }
        }

        private void OnImportFailed(string errorMessage)
        {
            this.mImportFinishedCallback(ImportStatus.Failed, errorMessage);
        }

        /// <summary>
        /// On success, members that reference this group by name are repointed to the id the phone
        /// returned in newGroupId, so later contact inserts link to the real group.
        /// </summary>
        private void OnGroupInserted(string errorMessage, string newGroupId)
        {
            // A group error stops the import before any contact is inserted.
            if (errorMessage != null)
            {
                this.OnImportFailed(errorMessage);
            }
            else
            {
                // If the group was skipped, newGroupId is null and the matching members get a null
                // group_id.
                if (this.mContactsList != null)
                {
                    foreach (Contact contact in this.mContactsList)
                    {
                        if ((contact != null) && (contact.groupsMember != null))
                        {
                            foreach (Contact.GroupMember member in contact.groupsMember)
                            {
                                // Memberships are matched by comparing group_id with the group's
                                // name, so a contact's group_id holds the name until its group has
                                // been processed. Example: a member with group_id Friends gets the
                                // new id once the group named Friends is inserted.
                                if (member.group_id == this.mCurrentGroupName)
                                {
                                    member.group_id = newGroupId;
                                }
                            }
                        }
                    }
                }
                // The next group starts only after memberships are repointed, so every contact
                // carries its final group ids before the contact phase begins.
                this.ImportNextGroup();
            }
        }
    }
}
