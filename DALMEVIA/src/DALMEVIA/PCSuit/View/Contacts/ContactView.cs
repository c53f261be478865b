/*
 * Drives the contacts page of a web view. The page sends an action name and JSON to
 * ProcessRequest, which hands them to one handler each, and the adapter callbacks answer through
 * ProcessResponse, which sends a serialized Response to the main form once the page is ready and a
 * handler is set. Contact lists come from the query adapter's callbacks and pass through account
 * filtering, group filtering, sorting and paging in BuildPageSummaries. That method fills two page
 * caches keyed by person id, which later show, star, detail and group-membership requests read and
 * update. Most operations keep their in-flight item in an instance field (processing group,
 * contact, members, upsert and delete contacts) between the request and its callback, so
 * overlapping requests of one kind share that field. Load must run first: it sets the adapter
 * fields, and the handlers that guard on them do nothing while they are null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using ContactImportExport;
using CoreUtils.Common;
using CoreUtils.TaskMgr;
using ImportProgressEvents;
using ImportTaskManagement;
using ImportTaskModels;
using ImportTaskRunners;
using Microsoft.Win32;
using MoveProgress;
using MoveTaskManagement;
using MoveTaskModels;
using MoveTaskRunners;
using MusicBridging;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit;
using static DALMEVIA.PCSuit.Contact;
using RemoteSongs;
using SmsEvents;
using SmsItems;
using SmsManagement;
using SmsPages;
using SmsTasks;
using TaskRequests;
using DALMEVIA.PCSuit.Adapter.Contacts;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.View.Sms;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.Adapter.Contacts.ImportExport;

namespace DALMEVIA.PCSuit.View.Contacts
{
    using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
    using Newtonsoft.Json;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit.UserLog.Action;
    using DALMEVIA.PCSuit.UserLog.Action.Performance;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.Properties;
    using System.Diagnostics;

    #region ContactView

    /// <summary>
    /// Contacts View Class
    /// </summary>
    public sealed class ContactView : WebView
    {
        /// <summary>
        /// Upper limit, in characters, for the mailto text that OpenMailClient builds; a longer
        /// text is answered with the address-count error and is not opened.
        /// </summary>
        public const int URI_MAX_LENGTH = 1970;

        /// <summary>
        /// Page number put into the list summary when the page asks for none. Pages count from 1,
        /// so GetCurrentPage subtracts one before computing an offset.
        /// </summary>
        public const int PAGE_NUMBER_DEFAULT = 1;

        /// <summary>
        /// Number of contacts on one page. BuildPageSummaries divides the filtered count by it to
        /// get the page total, and both paging paths use it as the slice size and the start step.
        /// </summary>
        public const int PAGE_SIZE_DEFAULT = 10000;

        /// <summary>
        /// Timing entry for the latest single add or import. OnContactInserted and
        /// AddImportedContactsToPhone each replace it, so OnImportFinished checks its type before
        /// logging it.
        /// </summary>
        private ContentPerformanceLog mPerformanceLog;
        /// <summary>
        /// Timer started when an add or an import begins and stopped in the matching finish
        /// callback; starting a new operation replaces the running timer.
        /// </summary>
        private Stopwatch mContactStopwatch;

        /// <summary>
        /// Adapter singletons are fetched in Load. Until then these fields are null, and the
        /// handlers that check them return without answering the page.
        /// </summary>
        private AllContactDeleteAdapter mAllContactDeleteAdapter;

        private AllContactQueryAdapter mAllContactQueryAdapter;

        private AllContactInsertUpdateAdapter mAllContactUpsertAdapter;

        /// <summary>
        /// Parses vCard and CSV files for import and writes export files; one instance is kept for
        /// the life of the view.
        /// </summary>
        private readonly ContactImportExporter contactImportExport = new ContactImportExporter();

        /// <summary>
        /// Shared import queue. AddImportedContactsToPhone adds tasks to it, and the
        /// "cancelimportprogress" action removes every queued task, not just the one shown.
        /// </summary>
        private ImportTaskManager importTaskManager = ImportTaskManager.GetInstance();

        /// <summary>
        /// Person id of the contact open in the editor, set by ShowContact and by the message-view
        /// path. OnSmsListReceived builds conversation blocks only while it is set.
        /// </summary>
        private string mCurrentPageContactId;

        /// <summary>
        /// Full contacts of the visible page, keyed by person id. BuildPageSummaries fills it,
        /// ClearCurrentPage empties it on each reload, and show, detail and star requests read it.
        /// </summary>
        private readonly Dictionary<string, Contact> mCurrentPageContacts = new Dictionary<string, Contact>();

        /// <summary>
        /// Summaries of the visible page, keyed by person id. The group add and remove handlers
        /// rewrite the member arrays here, so the cache matches what the page shows without a
        /// reload.
        /// </summary>
        private readonly Dictionary<string, ContactSummary> mCurrentPageSummarys = new Dictionary<string, ContactSummary>();

        /// <summary>
        /// Non-null members of the latest remove-from-group request. The callback trims it on a
        /// capacity stop and sends what is left back to the page.
        /// </summary>
        private List<Contact.GroupMember> mCurrentRemovingGroupMemberIDList;

        /// <summary>
        /// Second item of the latest edit request, holding the parts to delete. Its person is
        /// detached before the delete and kept in mDeletePerson.
        /// </summary>
        private Contact mDeleteContact;

        /// <summary>
        /// Person taken from the delete contact, used after a part delete to fetch the whole
        /// contact again by id.
        /// </summary>
        private Contact.Person mDeletePerson;

        private GroupsInsertUpdateDeleteAdapter mGroupAdapter;

        /// <summary>
        /// Groups of every known account. ShowGroups rebuilds the list and sends it to the page,
        /// and the insert and delete callbacks add or remove single entries.
        /// </summary>
        private List<ContactGroup> mGroups = new List<ContactGroup>();

        /// <summary>
        /// Account list taken from the first load callback; used to look up an account type by name
        /// and to pick the current account.
        /// </summary>
        private List<ContactAccount> mAccounts = new List<ContactAccount>();

        /// <summary>
        /// Static, so this list and the dictionary below are shared by all ContactView instances
        /// rather than held per view.
        /// </summary>
        private static List<SMS> mSendingList = new List<SMS>();

        private static Dictionary<string, SMS> mSendingDirectory = new Dictionary<string, SMS>();

        /// <summary>
        /// Group id to group. ShowGroups builds it and OnGroupInserted extends it;
        /// BuildPageSummaries replaces a group filter whose id is not a key here.
        /// </summary>
        private readonly Dictionary<string, ContactGroup> mID2Groups = new Dictionary<string, ContactGroup>();

        /// <summary>
        /// Info provider passed to SmsPageBuilder when conversation blocks are built;
        /// OnSmsListReceived reports a load error while it is null.
        /// </summary>
        private ContactsInfoProvider mInfoProvider;

        /// <summary>
        /// Current list request: page, page total, group filter, keyword, sort, contact to reveal
        /// and, after BuildPageSummaries, the summaries sent to the page. Each list, refresh or
        /// delete request replaces it.
        /// </summary>
        private ContactListSummary mListSummary;

        /// <summary>
        /// Set while an Outlook or Gmail import runs on a pool thread. It is volatile, so the value
        /// written there is seen when the next queued request reads it.
        /// </summary>
        private volatile bool mIsImporting;

        /// <summary>
        /// Starts true, is cleared when a full query or refresh begins, and is set again on
        /// CACHE_READY. ShowGroups sends it along with the group list.
        /// </summary>
        private volatile bool mIsQueryFinished = true;

        /// <summary>
        /// The "my contacts" group of the current account, looked up again on every load. New and
        /// imported contacts are put in it, the "nogroup" filter ignores it, and a group export
        /// passes its id.
        /// </summary>
        private ContactGroup mYGroup;

        /// <summary>
        /// Group name to every group with that name. EditGroup refuses a rename when the new name
        /// is already a key here.
        /// </summary>
        private readonly Dictionary<string, List<ContactGroup>> mName2Groups = new Dictionary<string, List<ContactGroup>>();

        /// <summary>
        /// Created on first use by the photo select or crop handlers and reused afterwards.
        /// </summary>
        private PhotoMaker mPhotoMaker;

        /// <summary>
        /// Contact of the latest add, delete, star or create-from-message request. OnStarUpdated
        /// reads it back, so these requests share one field.
        /// </summary>
        private Contact mProcessingContact;

        /// <summary>
        /// Group of the latest add, edit or delete request. The group callbacks read it, so each
        /// group callback works on whichever request set it last.
        /// </summary>
        private ContactGroup mProcessingGroup;

        /// <summary>
        /// New memberships of the latest add-to-group request. It is cleared at the start of each
        /// request and reported to the page by OnGroupMembersAdded.
        /// </summary>
        private List<Contact.GroupMember> processingMembers = new List<Contact.GroupMember>();

        private SMSNonQueryAdapter mSmsAdapter;

        private SMSQueryAdapter mSmsQueryModel;

        /// <summary>
        /// Request handed over from the message view. It is held until ProcessSMSResponse runs it
        /// after a contact load.
        /// </summary>
        private InterViewRequest mSmsRequest;

        /// <summary>
        /// First item of the latest edit request, holding the fields to write. OnContactUpdated
        /// fetches the contact again by this person id.
        /// </summary>
        private Contact mUpsertContact;

        /// <summary>
        /// Static cancel flag shared by every view. While it is set, the task callbacks report the
        /// send as finished instead of sending progress.
        /// </summary>
        private static bool isSendingCancel = false;

        /// <summary>
        /// Shared message sender queue. QueueSmsTasks adds one task per number, and a cancel
        /// removes them all.
        /// </summary>
        private SmsSendTaskManager smsSenderTaskManager = SmsSendTaskManager.GetInstance();

        /// <summary>
        /// Selected account. Null means none is chosen yet, and FilterByAccount then picks the
        /// first reported account.
        /// </summary>
        private ContactAccount mCurrentAccount;

        /// <summary>
        /// Static copy of the last message list received. It is locked while conversation blocks
        /// are built from it.
        /// </summary>
        private static List<SMS> mSmsList = null;

        /// <summary>
        /// Static flag marking that the account list has been sent. ShowGroups does nothing until
        /// it is set, and Disconnect and a refresh clear it.
        /// </summary>
        private static bool mIsSentAccountsList = false;

        #region 构造器

        /// <summary>
        /// Initializes a new instance of the View class.
        /// </summary>
        /// <param name="panel">Host panel</param>
        /// <param name="messageHandler">Message handler of the main form</param>
        /// <param name="jsCaller">JS caller of the main form</param>
        /// <param name="path">Web Path</param>
        public ContactView(Panel panel, MainForm.MessageHandler messageHandler, MainForm.JSExternalCall jsCaller, string path)
            : base(panel, messageHandler, jsCaller, path)
        {
            // Subscribes this view to the shared sender's completion event, so each finished batch
            // produces a globalsendsms reply from every view that subscribed.
            smsSenderTaskManager.AllTasksCompleted += smsSenderTaskManager_AllTasksCompleted;
        }
        #endregion

        #region 声明事件

        /// <summary>
        /// Single subscriber set by SetEventHandler. While it is null, ProcessResponse sends
        /// nothing to the page and several contact callbacks only log an error.
        /// </summary>
        private event MessageEventHandler EventHandler;

        #endregion

        #region 方法

        public override void RetrieveData()
        {
            // The list starts from an empty summary, and the first load goes through the refresh
            // callback, which sends the accounts when the cache is ready.
            mListSummary = new ContactListSummary(null, null, null, null, null, null, null);
            ShowGroups(null);
            // The empty summary is serialized and parsed again by ShowContactSummaries, taking the
            // same path as a page request. The page number, group filter and sort are filled in
            // later by BuildPageSummaries.
            ShowContactSummaries(JsonConvert.SerializeObject(mListSummary), OnContactsRefreshed);
            // Sends the stored photo display setting, so the page can restore it.
            SendPhotoViewMode();

        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Any earlier handler is dropped, so exactly one handler receives the page
            // notifications.
            EventHandler = null;
            EventHandler += handler;

        }

        public override void Load()
        {
            try
            {
                // The URL is set first. If anything in this block throws, the adapter fields after
                // it stay null and the handlers that check them do nothing.
                mBrowser.Url = new System.Uri(System.IO.Path.Combine(mWebpath, @"Contacts\contact.html"));
                mGroupAdapter = GroupsInsertUpdateDeleteAdapter.GetInstance();
                mAllContactQueryAdapter = AllContactQueryAdapter.GetInstance();
                mAllContactUpsertAdapter = AllContactInsertUpdateAdapter.GetInstance();
                mAllContactDeleteAdapter = AllContactDeleteAdapter.GetInstance();
                mSmsAdapter = SMSNonQueryAdapter.GetInstance();
                mSmsQueryModel = SMSQueryAdapter.GetInstance();
                mInfoProvider = ContactsInfoProvider.GetInstance();
            }
            catch (Exception e)
            {
                // Failures go to the global handler and are not rethrown, so Load returns normally
                // even when some adapters are still null.
                GlobalException.GetInstance().Handle(e);
            }
        }

        public override void SynchronizeData()
        {

        }

        /// <summary>
        /// Push data to View
        /// </summary>
        public override void PushDataToView()
        {
        }

        /// <summary>
        /// Refresh the View
        /// </summary>
        public override void Refresh()
        {
            this.mBrowser.Reload(WebBrowserRefreshOption.Completely);
        }

        /// <summary>
        /// Do search
        /// </summary>
        /// <param name="key"></param>
        public override void DoSearchCore(string key)
        {
            // The keyword is stored before the branch, so an empty key also clears the search for
            // the list request below.
            mListSummary.keyword = key;
            if (!string.IsNullOrEmpty(mListSummary.keyword))
            {
                // Only the search hits that belong to the selected account are asked for. When no
                // account is selected, there is no filter and every account is searched.
                SearchRequest request = new SearchRequest(mListSummary.keyword, SearchVertical.CONTACT, 2047,
                    this.mCurrentAccount == null ? null : new List<SearchFilter>
                        {new SearchFilter(1, SearchFilterOperator.EQ, mCurrentAccount.account_name)});
                // Results are read straight after this call, so the search has to fill
                // request.response before it returns.
                Search.Facade.Search(request);
                // With no response or no result list, nothing is sent and the page keeps the list
                // it showed before.
                if (request.response != null && request.response.results != null)
                {
                    List<Contact> contacts = new List<Contact>();
                    // The match tables are keyed by the Contact objects built below, and
                    // BuildPageSummaries looks matches up with those same objects.
                    Dictionary<Contact, List<SearchMatch>> nameMatchs = new Dictionary<Contact, List<SearchMatch>>();
                    Dictionary<Contact, List<List<SearchMatch>>> phoneMatchs = new Dictionary<Contact, List<List<SearchMatch>>>();
                    Dictionary<Contact, List<List<SearchMatch>>> emailMatchs = new Dictionary<Contact, List<List<SearchMatch>>>();

                    // Each search hit is a block of 22 slots: even offsets hold the contact parts
                    // and offsets 3, 7 and 9 hold the name, phone and e-mail match lists. For
                    // example, the second contact's person sits at index 22 and its name at index
                    // 24.
                    for (int i = 0; i < request.response.results.Count; i += 22)
                    {
                        // Each cast below assumes the type for its offset. A slot of another type
                        // throws, and nothing in this method catches it.
                        Contact current = new Contact();
                        current.person = (Contact.Person)request.response.results[i];
                        current.name = (Contact.Name)request.response.results[i + 2];
                        current.companies = (List<Contact.Company>)request.response.results[i + 4];
                        current.phones = (List<Contact.Phone>)request.response.results[i + 6];
                        current.emails = (List<Contact.Email>)request.response.results[i + 8];
                        current.addresses = (List<Contact.Address>)request.response.results[i + 10];
                        current.ims = (List<Contact.InstanceMessage>)request.response.results[i + 12];
                        current.photos = (List<Contact.Photo>)request.response.results[i + 14];
                        current.groupsMember = (List<Contact.GroupMember>)request.response.results[i + 16];

                        current.note = (Contact.Note)request.response.results[i + 18];

                        current.nickname = (Contact.NickName)request.response.results[i + 20];

                        // A contact that has already been collected is skipped together with its
                        // match lists. Without this check, the later Add calls on the match
                        // dictionaries would throw on the duplicate key.
                        if (!contacts.Contains(current))
                        {
                            contacts.Add(current);
                            nameMatchs.Add(current, (List<SearchMatch>)request.response.results[i + 3]);
                            phoneMatchs.Add(current, (List<List<SearchMatch>>)request.response.results[i + 7]);
                            emailMatchs.Add(current, (List<List<SearchMatch>>)request.response.results[i + 9]);
                        }
                    }
                    // The page is told a refresh has started, and the per-page caches are cleared,
                    // before the summaries are rebuilt from the search hits.
                    ProcessResponse(Response.CreateNormalResponse("startrefresh", null));
                    ClearCurrentPage();
                    // Sends the summaries and closes the refresh in one step, while the list
                    // callbacks may run several times before closing it.
                    ShowSearchResult(contacts, nameMatchs, phoneMatchs, emailMatchs);
                }
            }
            else
            {
                // An empty keyword reloads the full list through the normal load callback, which
                // applies the stored group filter again.
                ShowContactSummaries(JsonConvert.SerializeObject(mListSummary), OnContactsLoaded);
            }
        }

        ///<summary>
        /// Disconnect Action
        ///</summary>
        public override void Disconnect()
        {
            // A disconnect forgets the accounts and the selected account, so the next load sends
            // the accounts again. Unsent messages are saved.
            mIsSentAccountsList = false;
            mCurrentAccount = null;
            if (null != smsSenderTaskManager)
            {
                smsSenderTaskManager.SaveUnsentSms();
            }
        }

        /// <summary>
        /// Process Request from View
        /// </summary>
        /// <param name="action">action is command of request   </param>
        /// <param name="json">json is json format args</param>
        public override void ProcessRequest(string action, string json)
        {
            if (string.IsNullOrEmpty(action))
            {
                // A null or empty action is rejected before dispatch.
                throw new ArgumentNullException("Action");
            }

            // Each action name from the page maps to one handler. Most handlers answer later
            // through ProcessResponse under the same action name.
            switch (action)
            {
                #region 群组操作

                case "addgroup":
                    AddGroup(json);
                    break;

                case "editgroup":
                    EditGroup(json);
                    break;

                case "deletegroup":
                    DeleteGroup(json);
                    break;

                #endregion

                case "selectorcontactsearch":
                case "sendercontactsearch":
                    // Both selector searches share one handler, which echoes the incoming action
                    // name so the page can tell the replies apart.
                    SearchForSelector(action, json);
                    break;
                
                case "showgroups":
                case "selectorgroupshow":
                    // Both actions rebuild the whole group list; ShowGroups does not read the JSON
                    // argument.
                    ShowGroups(json);
                    break;

                case "addcontact":
                    AddContact(json);
                    break;

                case "editcontact":
                    EditContact(json);
                    break;

                case "deletecontact":
                    DeleteContact(json);
                    break;
                case "showcontact":
                    ShowContact(json);
                    break;

                case "selectphoto":
                    SelectPhoto(json);
                    break;

                case "editphoto":
                    EditPhoto(json);
                    break;

                #region 主列表操作

                case "showcontactsummarys":
                    // A page request uses the load callback, which sends accounts once per
                    // connection, while RetrieveData uses the refresh callback.
                    ShowContactSummaries(json, OnContactsLoaded);
                    break;

                case "deletecontactsummary":
                    DeleteContactSummaries(json);
                    break;

                case "groupcontactsummarys":
                    AddContactsToGroup(json);
                    break;

                case "starcontactsummary":
                    StarContact(json);
                    break;

                case "refreshcontactsummarys":
                    RefreshContactSummaries(json);
                    break;

                #endregion

                #region 邮箱列表操作

                case "sendmail":
                    SendMail(json);
                    break;

                #endregion
                #region 邮箱扩展列表
                case "getcontactdetaillist":
                    GetContactDetailList(json);
                    break;
                #endregion
                #region 短信列表及操作
                
                #region 发送短信

                case "globalsendsms":
                    // The action name is passed along, so the confirmation prompt and any error
                    // come back under the action that was sent.
                    SendSms(json, action);
                    break;

                #endregion

                case "showcontactsms":
                    // Loads the message list; it is turned into blocks only while a contact is
                    // open.
                    ShowSMSList();
                    break;

                case "localsendsms":
                    SendSms(json, action);
                    break;

                case "setflagcontactsms":
                    SetSmsReadFlag(json);
                    break;

                case "deletecontactsms":
                    DeleteSms(json);
                    break;

                #endregion

                #region 添加条目操作

                case "editcontactitem":
                    EditContactItem(json);
                    break;

                #endregion

                case "contactimportfile":
                    // Opens a file dialog here; the chosen files are parsed later on a pool
                    // thread.
                    ImportFromFile();
                    break;

                case "contactimportoutlook":
                    // The Outlook and Gmail imports run on pool threads, so their callbacks call
                    // ProcessResponse from those threads.
                    ThreadPool.QueueUserWorkItem(ImportFromOutlook);
                    break;

                case "contactimportgmail":
                    // The JSON credentials travel as the work item state and are parsed on the
                    // pool thread.
                    ThreadPool.QueueUserWorkItem(ImportFromGmail, json);
                    break;

                case "contactimportaddtophone":
                    AddImportedContactsToPhone(json);
                    break;

                case "contactexport":
                    ExportContacts(json);
                    break;

                case "cancelimportprogress":
                    // Removes every queued import task.
                    importTaskManager.RemoveAll();
                    break;

                case "outlookgmailcancel":
                    // One cancel action stops both the Outlook and the Gmail read.
                    OutlookTool.CancelGetContacts();
                    GmailTool.CancelGetContacts();
                    break;
                
                case "removegroupcontactsummarys":
                    RemoveContactsFromGroup(json);
                    break;

                #region 进度条

                case "progresscancel":
                    // The page sends the progress row back, and its type and action decide what
                    // gets cancelled.
                    TaskRequest progressData = JsonConvert.DeserializeObject<TaskRequest>(json);
                    CancelProgress(progressData);
                    break;

                #endregion
                case "showaccount":
                    // The raw JSON text is used as the account name, and SelectAccount compares it
                    // with each account name exactly as it arrives.
                    SelectAccount(json);
                    break;
                
                case "sendcancel":
                    CancelSendingSms();
                    break;

                case "batchsendtips":
                    SMSListView.OpenBatchSendSmsTips();
                    break;
                
                case "music_show_ringtone_list":
                    // Listing ringtones may wait on the phone, so it runs on a pool thread and
                    // answers from there.
                    ThreadPool.QueueUserWorkItem(ShowRingtoneList);
                    break;
                
                case "setcontactringtone":
                    SetContactRingtone(json);
                    break;
                
                case "showcontactphoto":
                    // The raw request text is stored as the photo view setting.
                    SavePhotoViewMode(json);
                    break;
                
                case "moveaccountgroup":
                    MoveAccountGroup(json);
                    break;

                // Unknown actions throw. The "loadsmsview" case after the default is still matched
                // and does nothing.
                default:
                    throw new InvalidOperationException();
                case "loadsmsview":
                    break;
            }
        }
        /// <summary>
        /// Set to the id returned by the phone after a successful insert.
        /// </summary>
        public string NewContactId { get; set; }

        ///<summary>
        /// Quit from apart
        ///</summary>
        public override void Quit()
        {
            // The base quit runs first, and then any messages still queued are saved.
            base.Quit();
            if (smsSenderTaskManager != null)
            {
                smsSenderTaskManager.SaveUnsentSms();
            }
        }

        ///<summary>
        /// Process Response from Library
        ///</summary>
        public override void ProcessResponse(Response response)
        {
            //向js发送结果
            if (null != EventHandler&&mPageReady)
            {
                // Callbacks from pool threads also come through here; the response is serialized
                // to JSON before being handed to the main form.
                WebView.NotifyMainForm(this, EventHandler, null, JsonConvert.SerializeObject(response),null);
            }
            else
            {
                if (!mPageReady)
                {
                    // Responses produced before the page reports ready are only traced. They are
                    // not kept for later.
                    LogEx.TRACE("[Contact]", "Page Not Ready" + JsonConvert.SerializeObject(response));
                }
                else
                {
                    LogEx.TRACE("[Contact]", "EventHandler Not Set" + JsonConvert.SerializeObject(response));
                }
            }
        }



        /// <summary>
        /// Runs on a pool thread. The music manager either takes the callback and answers through
        /// OnRingtonesReceived, or refuses, and then the cached built-in list is sent from here.
        /// </summary>
        private void ShowRingtoneList(object state)
        {
            // When the music manager does not accept the request, only the cached built-in
            // ringtones are sent, without waiting for the phone.
            if (!MusicImportManager.GetInstance().TryShowRingtoneList(new JSONDataCallback(OnRingtonesReceived)))
            {
                List<Contact.Ringtone> ringtones = new List<Contact.Ringtone>();
                // The cache getter is called once for the null test and once to copy the list.
                // When it returns null, an empty list is sent.
                if (CacheContactsSyn.GetInstance().GetRingtoneInternalList() != null)
                {
                    ringtones.AddRange(CacheContactsSyn.GetInstance().GetRingtoneInternalList());
                }
                ProcessResponse(Response.CreateNormalResponse("music_show_ringtone_list",ringtones));
            }
        }

        /// <summary>
        /// Only status 0 produces a reply; any other status sends nothing to the page.
        /// </summary>
        private void OnRingtonesReceived(string action, int status, string json)
        {
            if (status == 0)
            {
                // Stays null when parsing fails, which leaves only the built-in ringtones in the
                // reply.
                List<RemoteSongInfo> songs = null;
                try
                {
                    // A wrapped reply is reduced to its bare array by dropping the wrapper prefix
                    // and the closing braces. Bad JSON leaves only the built-in ringtones.
                    if (json.StartsWith("{\"ringtones\":"))
                    {
                        json = json.Replace("{\"ringtones\":", "");
                        // For example, a reply of the form {"ringtones":[{...}]} becomes [{...}].
                        // TrimEnd stops at the closing bracket, so the braces of the objects
                        // inside stay intact.
                        json = json.TrimEnd(new char[] { '}' });
                    }
                    songs = JsonConvert.DeserializeObject<List<RemoteSongInfo>>(json);
                }
                catch (Exception)
                {
                }

                List<Contact.Ringtone> ringtones = new List<Contact.Ringtone>();
                if (CacheContactsSyn.GetInstance().GetRingtoneInternalList() != null)
                {
                    ringtones.AddRange(CacheContactsSyn.GetInstance().GetRingtoneInternalList());
                }

                if (songs != null)
                {
                    foreach (RemoteSongInfo ring in songs)
                    {
                        // Phone songs are given media-store content URIs built from their ids and
                        // are listed after the built-in ringtones.
                        ringtones.Add(new DALMEVIA.PCSuit.Contact.Ringtone
                        {
                            uri_id = "content://media/external/audio/media/" + ring.id,
                            title = ring.title,
                            displayName = ring.title,
                            ringtone_id = ring.id
                        });
                    }
                }

                ProcessResponse(Response.CreateNormalResponse("music_show_ringtone_list", ringtones));
            }
        }

        /// <summary>
        /// Builds a sparse contact with just a person id and a ringtone. A parse failure or a
        /// throwing update call is reported to the page as a ringtone error.
        /// </summary>
        private void SetContactRingtone(string json)
        {
            try
            {
                RingtoneSender ringtoneSender = JsonConvert.DeserializeObject<RingtoneSender>(json);
                Contact contact = new Contact();
                contact.person = new Contact.Person();
                contact.ringtone = new Contact.Ringtone();
                // The ringtone is linked by the contact id from the request, and the person
                // carries the person id; both values come from the page.
                contact.ringtone.contact_id = ringtoneSender.contactId;
                contact.person._id = ringtoneSender.personId;
                // An empty ring id clears the contact's ringtone, and the second argument passed
                // to the update differs from the one used when a ringtone is set.
                if (string.IsNullOrEmpty(ringtoneSender.ringId))
                {
                    contact.ringtone.displayName = null;
                    contact.ringtone.title = null;
                    contact.ringtone.uri_id = null;
                    mAllContactUpsertAdapter.UpdateContact(contact, true, OnRingtoneUpdated);
                }
                else
                {
                    contact.ringtone.displayName = ringtoneSender.displayName;
                    contact.ringtone.title = ringtoneSender.title;
                    contact.ringtone.uri_id = ringtoneSender.ringId;
                    mAllContactUpsertAdapter.UpdateContact(contact, false, OnRingtoneUpdated);
                }
            }
            catch (Exception)
            {
                ProcessResponse(Response.CreateErrorResponse("setcontactringtone", ResourcesContact.Contact_Set_Ringtone_Failed));
            }
        }

        /// <summary>
        /// The update result is not passed on, so the page gets no reply after a ringtone update
        /// succeeds or fails.
        /// </summary>
        private void OnRingtoneUpdated(string error, Contact contact)
        {

        }

        #region 短信栏
        /// <summary>
        /// 创建一个新的联系人
        /// </summary>
        /// <param name="phone"></param>
        public void CreateContactFromSMS(string phone)
        {
            // Opens the editor filled in with the number as a mobile phone. An empty number opens
            // nothing.
            if (!string.IsNullOrEmpty(phone))
            {
                // The new contact is kept in mProcessingContact, the field shared with the add,
                // delete and star handlers.
                mProcessingContact = new Contact();
                mProcessingContact.phones = new List<Contact.Phone>();
                mProcessingContact.phones.Add(new Contact.Phone { number = phone, type = (int)Contact.Phone.Type.MOBILE });
                mProcessingContact.person = new Contact.Person();
                ProcessResponse(Response.CreateNormalResponse("addcontacteditor", mProcessingContact));
            }
        }

        /// <summary>
        /// 通过联系人Id显示联系人信息
        /// </summary>
        /// <param name="pid"></param>
        public void ShowContactFromSMS(string pid)
        {
            // Before Load, the query adapter is null and the request is dropped.
            if (!string.IsNullOrEmpty(pid) && mAllContactQueryAdapter != null)
            {
                mAllContactQueryAdapter.GetContactInfo(pid, this.OnContactInfoForSms);
            }
        }

        private void OnContactInfoForSms(string error, Contact contact)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("showcontacteditor", contact));
                // The contact opened from the message view becomes the current contact, so a later
                // message list is built for it. A failed fetch clears it.
                mCurrentPageContactId = contact.person._id;
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("showcontacteditor", ResourcesContact.Contact_Fetch_Data_Failed));
                mCurrentPageContactId = null;
            }
        }

        /// <summary>
        /// Only stores the request. It runs the next time ProcessSMSResponse is called, and a newer
        /// request replaces one that has not run yet.
        /// </summary>
        public void ProcessSMSRequest(WebView source, string action, string content)
        {
            mSmsRequest = new InterViewRequest(source, action, content);
        }

        public void ProcessSMSResponse()
        {
            if (mSmsRequest != null)
            {
                // Actions other than these two are dropped along with the request.
                switch (mSmsRequest.Action)
                {
                    case "addcontacteditor":
                        CreateContactFromSMS(mSmsRequest.Content);
                        break;

                    case "showcontacteditor":
                        ShowContactFromSMS(mSmsRequest.Content);
                        break;
                }
                // A pending request from the message view is handled once and then dropped.
                mSmsRequest = null;
            }
        }

        #endregion

        #region 其他

        /// <summary>
        /// Routes a cancel from a progress row by its task type. Other types are ignored.
        /// </summary>
        private void CancelProgress(TaskRequest request)
        {
            switch(request.type)
            {
                case TaskTypeID.TasksType.SMS_TYPE_SERIES_ID:
                    if (request.action == "sendingprogress")
                    {
                        CancelSendingSms();
                    }
                    else
                    {
                        // Cancelling a message delete also reloads the message list, so the page
                        // shows what is left.
                        mSmsAdapter.CancelDeletingSMS();
                        mSmsQueryModel.GetSMSList(OnSmsListReceived);
                    }
                    break;
                case TaskTypeID.TasksType.CONTACT_TYPE_SERIES_ID:
                    // The row id is the contact task id as text, and CancelContactActions parses
                    // it.
                    CancelContactActions(request.id); //Perform cancel action
                    break;
            }
        }
        
        /// <summary>
        /// 执行取消操作
        /// </summary>
        /// <param name="id"></param>
        public void CancelContactActions(string id)
        {
            // The task id text is a number mapped onto the contact task ids. Text that is not a
            // number throws.
            TaskTypeID.ContackTypeTaskID taskId = (TaskTypeID.ContackTypeTaskID)Convert.ToInt32(id);
            switch (taskId)
            {
                case TaskTypeID.ContackTypeTaskID.Add:
                    // An add has nothing to cancel here.
                    break;
                case TaskTypeID.ContackTypeTaskID.Export:
                    // Cancelling an export stops the contact read that feeds it.
                    mAllContactQueryAdapter.CancelGetContacts();
                    break;
                case TaskTypeID.ContackTypeTaskID.Delete:  //删除联系人，联系人组
                    // Both delete kinds cancel the batch delete, passing the task id along.
                    mAllContactDeleteAdapter.CancelDeleteBatchPerson(taskId);
                    break;
                case TaskTypeID.ContackTypeTaskID.BatchDeleteContact:
                    mAllContactDeleteAdapter.CancelDeleteBatchPerson(taskId);
                    break;
                case TaskTypeID.ContackTypeTaskID.AddToGroup:
                    // Cancels a pending add-to-group batch.
                    mAllContactUpsertAdapter.CancelAddGroupMember();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion

        #region 群组操作方法

        /// <summary>
        /// 添加组
        /// </summary>
        /// <param name="json"></param>
        private void AddGroup(string json)
        {
            // Both values stay null unless a matching real account is found, and then the group is
            // sent with no account.
            string account_name = null;
            string account_type = null;

            if (mGroupAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    // The group from the page is kept in mProcessingGroup, so OnGroupInserted can
                    // complete it with the new id.
                    mProcessingGroup = JsonConvert.DeserializeObject<ContactGroup>(json);

                    // Existence is checked by name within the account, so the same name may exist
                    // in different accounts.
                    bool ifExistGroup = false;
                    string groupID = null;
                    // The provider reports existence through the ref flag.
                    ContactsInfoProvider.GetInstance()
                        .CheckIfExistGroup(mProcessingGroup.gname, mProcessingGroup.accountName, ref ifExistGroup,
                                           ref groupID);

                    if (!ifExistGroup)
                    {
                        if (mProcessingGroup != null &&
                            mProcessingGroup.accountName != ContactAccount.ALL_ACCOUNT_NAME && mAccounts != null)
                        {
                            // The account type is looked up from the known accounts. For the
                            // all-accounts pseudo account both fields stay null.
                            foreach (ContactAccount tmpAccount in mAccounts)
                            {
                                // When several accounts share the name, the last one wins, because
                                // the loop does not stop at the first match.
                                if (tmpAccount != null && tmpAccount.account_name == mProcessingGroup.accountName)
                                {
                                    account_name = mProcessingGroup.accountName;
                                    account_type = tmpAccount.account_type;
                                }
                            }
                        }

                        // The id is null because the phone assigns it; the insert callback stores
                        // the id it returns.
                        Group group = new Group
                                          {
                                              _id = null,
                                              name = mProcessingGroup.gname,
                                              system_id = mProcessingGroup.systemid,
                                              account_name = account_name,
                                              account_type = account_type

                                          };
                        mGroupAdapter.InsertGroup(group, OnGroupInserted);
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("addgroup", ResourcesContact.Contact_Add_Group_Existed));
                    }
                }
                catch (Exception exception)
                {
                    LogEx.ERROR("[Contact]", exception.Message);
                    ProcessResponse(Response.CreateErrorResponse("addgroup", ResourcesContact.Contact_Add_Group_Failed));
                }
            }
        }

        /// <summary>
        /// Any non-null error, even an empty string, counts as failure here, while the edit and
        /// delete callbacks test for null or empty.
        /// </summary>
        private void OnGroupInserted(string error, string groupId)
        {
            if (error != null)
            {
                ProcessResponse(Response.CreateErrorResponse("addgroup", ResourcesContact.Contact_Add_Group_Failed));
            }
            else
            {
                mProcessingGroup.gid = groupId;

                int n = -1;
                if (int.TryParse(groupId, out n))
                {
                    // The group colour is picked by the numeric group id modulo the palette size.
                    // For example, id 13 with 8 colours takes colour 5. Ids that are not numeric
                    // keep their colour unchanged.
                    mProcessingGroup.group_color = ContactsInfoProvider.GROUP_COLOR_RGB[n % ContactsInfoProvider.GROUP_COLOR_RGB.Length];
                }
               


                // A newly inserted group starts with no system id and zero members before it is
                // cached and echoed to the page.
                mProcessingGroup.systemid = null;
                mProcessingGroup.count = 0;
                // The cached lists change only after the phone confirms the insert.
                mGroups.Add(mProcessingGroup);
                // The group is registered in both the id map and the name map, so a later rename
                // or delete can find it in either.
                mID2Groups.Add(mProcessingGroup.gid, mProcessingGroup);
                AddGroupName(mProcessingGroup);
                ProcessResponse(Response.CreateNormalResponse("addgroup", mProcessingGroup));
            }
        }

        /// <summary>
        /// 编辑组
        /// </summary>
        /// <param name="json"></param>
        private void EditGroup(string json)
        {
            if (mGroupAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    mProcessingGroup = JsonConvert.DeserializeObject<ContactGroup>(json);
                    // A rename is refused when any group, in any account, already uses the new
                    // name.
                    if (mName2Groups.ContainsKey(mProcessingGroup.gname))
                    {
                        ProcessResponse(Response.CreateErrorResponse("editgroup", ResourcesContact.Contact_Add_Group_Existed));
                    }
                    else
                    {
                        // Only the id, name and system id are sent; the account fields stay unset
                        // for a rename.
                        Group group = new Group
                                          {
                                              _id = mProcessingGroup.gid,
                                              name = mProcessingGroup.gname,
                                              system_id = mProcessingGroup.systemid
                                          };
                        mGroupAdapter.UpdateGroup(group, OnGroupUpdated);
                    }
                }
                catch (Exception e)
                {
                    LogEx.TRACE("[Contact]",
                                "Error: DeserializeObject failed. json string is :" + json + " error:" + e.Message);
                    ProcessResponse(Response.CreateErrorResponse("editgroup", ResourcesContact.Contact_Edit_Group_Failed));
                }
            }
        }

        /// <summary>
        /// A failed rename is answered with the contact-edit error text rather than the group-edit
        /// one.
        /// </summary>
        private void OnGroupUpdated(string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateErrorResponse("editgroup", ResourcesContact.Contact_Edit_Contact_Failed));
            }
            else
            {
                if (mID2Groups.ContainsKey(mProcessingGroup.gid))
                {
                    // The old name is unregistered before the name is changed. Otherwise the name
                    // map would keep an entry under the stale name.
                    RemoveGroupName(mID2Groups[mProcessingGroup.gid]);
                    // The cached group object is kept and only its name changes, so mGroups and
                    // the id map still point at the same object.
                    mID2Groups[mProcessingGroup.gid].gname = mProcessingGroup.gname;
                    // The request's group object, not the cached one, is what gets registered
                    // under the new name.
                    AddGroupName(mProcessingGroup);
                }
                ProcessResponse(Response.CreateNormalResponse("editgroup", mProcessingGroup));
            }
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="json"></param>
        private void DeleteGroup(string json)
        {
            try
            {
                if (mGroupAdapter != null && !string.IsNullOrEmpty(json))
                {
                    mProcessingGroup = JsonConvert.DeserializeObject<ContactGroup>(json);
                    // Deletes by group id. The cached maps are updated only in the callback.
                    mGroupAdapter.DeleteGroup(mProcessingGroup.gid, OnGroupDeleted);
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Contact]",
                            "Error: DeserializeObject failed. json string is :" + json + " error:" + e.Message);
                ProcessResponse(Response.CreateErrorResponse("deletegroup", ResourcesContact.Contact_Delete_Group_Failed));
            }
        }

        private void OnGroupDeleted(string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateErrorResponse("deletegroup", ResourcesContact.Contact_Delete_Group_Failed));
            }
            else
            {
                // A group that is not in the id map is still reported to the page as deleted.
                if (mID2Groups.ContainsKey(mProcessingGroup.gid))
                {
                    mID2Groups.Remove(mProcessingGroup.gid);
                    RemoveGroupName(mProcessingGroup);
                    // Removal from mGroups matches the request object by ContactGroup equality.
                    mGroups.Remove(mProcessingGroup);
                }
                ProcessResponse(Response.CreateNormalResponse("deletegroup", mProcessingGroup));
            }
        }

        /// <summary>
        /// Rebuilds every group cache from the provider and sends the list. The JSON argument is
        /// not read.
        /// </summary>
        private void ShowGroups(string json)
        {
            try
            {

                // Groups are rebuilt only after the account list has been received. Before that,
                // the call does nothing.
                if (mIsSentAccountsList)
                {
                    mGroups.Clear();
                    mID2Groups.Clear();
                    mName2Groups.Clear();
                    mYGroup = null;

                    if (mAccounts != null && mAccounts.Count > 0)
                    {
                        foreach (ContactAccount account in mAccounts)
                        {
                            // The groups of each account are appended, so the same group id can
                            // appear more than once across accounts.
                            mGroups.AddRange(ContactsInfoProvider.GetInstance().GetContactGroupsCount(account.account_name));
                        }
                    }
                    else
                    {
                        // With no accounts, the group list is replaced by the unfiltered query
                        // instead of being appended to.
                        mGroups = ContactsInfoProvider.GetInstance().GetContactGroupsCount(null);
                    }
                    foreach (ContactGroup group in mGroups)
                    {
                        // Groups that repeat an id across accounts are registered once.
                        if (!mID2Groups.ContainsKey(group.gid))
                        {
                            mID2Groups.Add(group.gid, group);
                            AddGroupName(group);
                        }
                    }

                    // The "my contacts" group is taken for the selected account, or with a null
                    // name when none is selected.
                    this.mYGroup = ContactsInfoProvider.GetInstance().GetMyContactGroup((mCurrentAccount == null ? null : mCurrentAccount.account_name));

                    ShowGroupSummary showGroup = new ShowGroupSummary
                    {
                        mIsQueryFinished = mIsQueryFinished,
                        mGroups = mGroups
                    };

                    // The page receives both the groups and whether the contact query has
                    // finished.
                    ProcessResponse(Response.CreateNormalResponse("showgroups", showGroup));
                }
            }
            catch (Exception)
            {
                ProcessResponse(Response.CreateErrorResponse("showgroups", ResourcesContact.Contact_Fetch_Data_Failed));
            }
        }

        /// <summary>
        /// Queues a move task built from the page's list. Only failures are reported to the page.
        /// </summary>
        private void MoveAccountGroup(string json)
        {
            bool result = true;
            try
            {
                // A JSON null gives a null list, which is reported as a failure below.
                List<MoveAccountGroup> infos = JsonConvert.DeserializeObject<List<MoveAccountGroup>>(json);
                if (infos != null)
                {
                    MoveContactTask task = new MoveContactTask(new MoveTaskItem { MoveList = infos, ImportProgressEvent = this.OnMoveProgress });
                    // An AddTask result of -1 is treated as failure. Move progress is not
                    // forwarded to the page.
                    if (MoveTaskManager.GetInstance().AddTask(task, true) == -1)
                    {
                        LogEx.TRACE("[Contact]", "Add move task failed");
                        result = false;
                    }
                }
                else
                {
                    LogEx.TRACE("[Contact]", "info is null in MoveAccoutGroup");
                    result = false;
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Contact]", e.Message + e.StackTrace);
                result = false;
            }
            if (!result)
            {
                ProcessResponse(Response.CreateErrorResponse("moveaccountgroup", ResourcesContact.Contact_Move_Account_Group_Failed));
            }
        }

        /// <summary>
        /// Move progress events are received here and dropped.
        /// </summary>
        private void OnMoveProgress(object sender, MoveProgressEventArgs args)
        {

        }

        /// <summary>
        /// The raw request text is stored under the photo setting, and SendPhotoViewMode sends it
        /// back unchanged.
        /// </summary>
        private void SavePhotoViewMode(string mode)
        {
            UserSettings.SetKeyValue(UserSettings.Type.Contact_Show_Photo, mode);
        }

        private void SendPhotoViewMode()
        {
            ProcessResponse(Response.CreateNormalResponse("showcontactphoto", UserSettings.GetKeyValue(UserSettings.Type.Contact_Show_Photo)));
        }

        /// <summary>
        /// Gives a contact the "my contacts" membership when it lacks one. With no known group
        /// (mYGroup null), only an empty member list is made. The ref parameter is read and changed
        /// in place but never replaced.
        /// </summary>
        private void EnsureMyContactGroup(ref Contact contact)
        {
            if (contact.groupsMember == null)
            {
                contact.groupsMember = new List<Contact.GroupMember>();
            }
            if (this.mYGroup != null)
            {
                var hasMyGroup = false;

                foreach (Contact.GroupMember member in contact.groupsMember)
                {
                    if (member.group_id == this.mYGroup.gid)
                    {
                        hasMyGroup = true;
                        break;
                    }
                }
                if (!hasMyGroup)
                {
                    // The "my contacts" membership is inserted at the front, and only when it is
                    // missing. The person id is null for a contact that has not been inserted yet.
                    contact.groupsMember.Insert(0, new Contact.GroupMember { personID = contact.person == null ? null : contact.person._id, group_id = this.mYGroup.gid });
                }
            }
        }
        #endregion

        #region  联系人操作方法

        private void AddContact(string json)
        {
            if (mAllContactUpsertAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    mProcessingContact = JsonConvert.DeserializeObject<Contact>(json);
                    // Timing starts before the insert and is recorded in OnContactInserted, so it
                    // covers the whole round trip to the phone.
                    mContactStopwatch = new Stopwatch();
                    mContactStopwatch.Start();

                    // A contact tagged with the all-accounts name and the local account type is
                    // sent with no account, so the phone files it under its default store.
                    if (mProcessingContact != null && mProcessingContact.person != null
                        && mProcessingContact.person.account_name == ContactAccount.ALL_ACCOUNT_NAME
                        && mProcessingContact.person.account_type == "com.norvitec")
                    {
                        mProcessingContact.person.account_name = null;
                        mProcessingContact.person.account_type = null;
                    }

                    // This runs after the account is resolved, so the "my contacts" group used is
                    // the one for the currently selected account.
                    EnsureMyContactGroup(ref mProcessingContact);
                    // The phone's reply arrives in OnContactInserted, which then fetches the
                    // stored contact.
                    mAllContactUpsertAdapter.InsertContact(mProcessingContact, OnContactInserted);
                }
                catch (Exception exception)
                {
                    LogEx.ERROR("[Contact]", exception.Message);
                    ProcessResponse(Response.CreateErrorResponse("addcontact", ResourcesContact.Contact_Add_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// While no event handler is set, nothing is reported and the stopwatch is left running.
        /// </summary>
        private void OnContactInserted(string error, string contactId)
        {
            if (null != EventHandler)
            {
                if (string.IsNullOrEmpty(error))
                {
                    // The log wraps the running stopwatch, so the time recorded covers the insert
                    // up to this callback.
                    mPerformanceLog = new ContentPerformanceLog(this.mContactStopwatch);
                    mPerformanceLog.type = OpreationType.UPSERT_CONTACT;
                    mPerformanceLog.count = 1;
                    // Performance entries are logged only for devices not reported as "other".
                    if (mPerformanceLog.device != "other")
                    {
                        UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false);
                    }
                    NewContactId=contactId;
                    // A successful insert is followed by a fetch of the stored contact, so the
                    // page receives the ids assigned by the phone.
                    mAllContactQueryAdapter.GetContactInfo(contactId, OnInsertedContactFetched);
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("addcontact", ResourcesContact.Contact_Add_Contact_Failed));
                }
                if (this.mContactStopwatch != null && this.mContactStopwatch.IsRunning)
                {
                    this.mContactStopwatch.Stop();
                }
            }
            else
            {
                LogEx.ERROR("[Contact]", "Error: the eventHandler is null [NewContactView.CallBack]");
            }
        }

        /// <summary>
        /// The page gets the contact as fetched from the phone, not the request it sent.
        /// </summary>
        private void OnInsertedContactFetched(string error, Contact contact)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("addcontact", contact));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("addcontact", ResourcesContact.Contact_Add_Contact_Failed));
            }
        }

        /// <summary>
        /// Handles the two-part edit. The callbacks fetch the contact again, so the page sees the
        /// stored result.
        /// </summary>
        private void EditContact(string json)
        {
            if (mAllContactUpsertAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    List<Contact> contacts = JsonConvert.DeserializeObject<List<Contact>>(json);
                    // The request is a two-item array: the first item holds the fields to upsert
                    // and the second holds the parts to delete. Either may be null, and fewer than
                    // two items throws into the catch block.
                    mUpsertContact = contacts[0];
                    // The delete part is read even when an upsert is present, because
                    // OnContactUpdated runs it afterwards.
                    mDeleteContact = contacts[1];

                    if (mUpsertContact != null)
                    {
                        // The upsert callback starts any pending part delete, so the two steps run
                        // one after the other.
                        mAllContactUpsertAdapter.UpdateContact(mUpsertContact, OnContactUpdated);
                    }
                    else if (mDeleteContact != null)
                    {
                        // The person is detached before the delete, so only the listed parts are
                        // removed rather than the whole contact. The person is kept so the contact
                        // can be fetched again afterwards.
                        mDeletePerson = mDeleteContact.person;
                        mDeleteContact.person = null;
                        mAllContactDeleteAdapter.DeleteContact(mDeleteContact, OnContactPartDeleted);
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("editcontact", ResourcesContact.Contact_Edit_Contact_Failed));
                    }
                }
                catch (Exception exception)
                {
                    LogEx.ERROR("[Contact]", exception.Message);
                    ProcessResponse(Response.CreateErrorResponse("editcontact", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// Same two-part request as EditContact, but answered under "editcontactitem" and
        /// "deletecontactitem" and without fetching the contact again.
        /// </summary>
        private void EditContactItem(string json)
        {
            if (mAllContactUpsertAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    List<Contact> contacts = JsonConvert.DeserializeObject<List<Contact>>(json);
                    mUpsertContact = contacts[0];
                    mDeleteContact = contacts[1];

                    if (mUpsertContact != null)
                    {
                        mAllContactUpsertAdapter.UpdateContact(mUpsertContact, OnContactItemUpdated);
                    }
                    else if (mDeleteContact != null)
                    {
                        // Item deletes pass the whole contact, person included, unlike the edit
                        // path.
                        mAllContactDeleteAdapter.DeleteContact(mDeleteContact, OnContactItemDeleted);
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("editcontactitem", ResourcesContact.Contact_Edit_Contact_Failed));
                    }
                }
                catch (Exception exception)
                {
                    LogEx.ERROR("[Contact]", exception.Message);
                    ProcessResponse(Response.CreateErrorResponse("editcontactitem", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// With no handler set, only an error is logged and no follow-up step runs.
        /// </summary>
        private void OnContactUpdated(string error, Contact contact)
        {
            if (null != EventHandler)
            {
                if (string.IsNullOrEmpty(error))
                {
                    // When both an upsert and a delete were requested, the delete runs only after
                    // the upsert succeeds, and the page is refreshed after the delete.
                    if (mDeleteContact == null)
                    {
                        mAllContactQueryAdapter.GetContactInfo(mUpsertContact.person._id, OnEditedContactFetched);
                    }
                    else
                    {
                        mDeletePerson = mDeleteContact.person;
                        mDeleteContact.person = null;
                        mAllContactDeleteAdapter.DeleteContact(mDeleteContact, OnContactPartDeleted);
                    }
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("editcontact", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
            else
            {
                LogEx.ERROR("[Contact]", "Error: the eventHandler is null [NewContactView.CallBack]");
            }
        }

        private void OnContactItemUpdated(string error, Contact contact)
        {
            if (null != EventHandler)
            {
                if (string.IsNullOrEmpty(error))
                {
                    // The page is answered only while an upsert is pending. The item callback
                    // never refetches the contact.
                    if (mUpsertContact != null)
                    {
                        ProcessResponse(Response.CreateNormalResponse("editcontactitem", contact));
                    }
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("editcontactitem", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
            else
            {
                LogEx.ERROR("[Contact]", "Error: the eventHandler is null [NewContactView.CallBack]");
            }
        }

        /// <summary>
        /// With no event handler set, the delete result is dropped without a reply.
        /// </summary>
        private void OnContactPartDeleted(string error)
        {
            if (null != EventHandler)
            {
                if (string.IsNullOrEmpty(error))
                {
                    // The fetch answers the page under "editcontact" with the contact as it is now
                    // stored.
                    mAllContactQueryAdapter.GetContactInfo(mDeletePerson._id, OnEditedContactFetched);
                    // The person is cleared once the refetch has been issued. A second part delete
                    // before a new edit would find no person.
                    mDeletePerson = null;
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("editcontact", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
        }

        private void OnContactItemDeleted(string error)
        {
            if (null != EventHandler)
            {
                if (string.IsNullOrEmpty(error))
                {
                    ProcessResponse(Response.CreateNormalResponse("deletecontactitem", null));
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("deletecontactitem", ResourcesContact.Contact_Edit_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// Last step shared by both edit paths: the page gets the stored contact or the edit error.
        /// </summary>
        private void OnEditedContactFetched(string error, Contact contact)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("editcontact", contact));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("editcontact", ResourcesContact.Contact_Edit_Contact_Failed));
            }
        }

        /// <summary>
        /// Deletes a whole person by id. The page is told only success or failure, and the page
        /// caches are not changed here.
        /// </summary>
        private void DeleteContact(string json)
        {
            if (mAllContactDeleteAdapter != null && !string.IsNullOrEmpty(json))
            {
                try
                {
                    mProcessingContact = JsonConvert.DeserializeObject<Contact>(json);
                    // A request without a person throws here and is reported as a delete failure.
                    mAllContactDeleteAdapter.DeletePerson(mProcessingContact.person._id, OnContactDeleted);
                }
                catch (Exception exception)
                {
                    LogEx.ERROR("[Contact]", exception.Message);
                    ProcessResponse(Response.CreateErrorResponse("deletecontact", ResourcesContact.Contact_Delete_Contact_Failed));
                }
            }
        }

        private void OnContactDeleted(string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateErrorResponse("deletecontact", ResourcesContact.Contact_Delete_Contact_Failed));
            }
            else
            {
                ProcessResponse(Response.CreateNormalResponse("deletecontact", null));
            }
        }

        /// <summary>
        /// Returns full contacts for the listed summaries from the page cache. Ids that are not on
        /// the current page are skipped.
        /// </summary>
        private void GetContactDetailList(string json)
        {
            if (mCurrentPageSummarys != null && mCurrentPageContacts != null)
            {
                try
                {
                    List<Contact> contacts = new List<Contact>();
                    ContactListSummary summary = JsonConvert.DeserializeObject<ContactListSummary>(json);
                    foreach (ContactSummary contactSummary in summary.contacts)
                    {
                        if (mCurrentPageContacts.ContainsKey(contactSummary.id))
                        {
                            contacts.Add(mCurrentPageContacts[contactSummary.id]);
                        }
                    }
                    // An empty list is sent when none of the ids are cached.
                    ProcessResponse(Response.CreateNormalResponse("getcontactdetaillist", contacts));

                }
                catch (Exception)
                {
                    // Parse failures are answered under "showcontact", not under the detail
                    // action.
                    ProcessResponse(Response.CreateErrorResponse("showcontact", ResourcesContact.Contact_Fetch_Data_Failed));
                }
            }
            else
            {
                LogEx.TRACE("[Contact]", "mCurrentPageSummarys or mCurrentPageContacts is null");
            }
        }

        /// <summary>
        /// Answers from the page cache only, so a contact on another page is reported as a fetch
        /// failure.
        /// </summary>
        private void ShowContact(string json)
        {
            if (mCurrentPageSummarys != null && mCurrentPageContacts != null)
            {
                try
                {
                    ContactSummary contactSummary = JsonConvert.DeserializeObject<ContactSummary>(json);
                    if (mCurrentPageContacts.ContainsKey(contactSummary.id))
                    {
                        ProcessResponse(Response.CreateNormalResponse("showcontact", mCurrentPageContacts[contactSummary.id]));
                        mCurrentPageContactId = contactSummary.id;
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("showcontact", ResourcesContact.Contact_Fetch_Data_Failed));
                        mCurrentPageContactId = null;
                    }
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("showcontact", ResourcesContact.Contact_Fetch_Data_Failed));
                }
            }
        }

        /// <summary>
        /// The request JSON is not read. The dialog opens in the last photo folder, or at its own
        /// default when none is stored.
        /// </summary>
        private void SelectPhoto(string json)
        {
            string path = null;
            string directory = UserSettings.GetKeyValue(UserSettings.Type.Contact_PhotoFolderPath);
            if (!string.IsNullOrEmpty(directory))
            {
                path = directory;
            }
            // The filter is a description and a semicolon-separated pattern list, split by a
            // vertical bar.
            FENVILIADialog.SelectSingleFile("Picture/Photo|*.jpg;*.bmp;*.png",
                      path, OnPhotoSelected);
        }

        /// <summary>
        /// A selected file that no longer exists gets no reply at all.
        /// </summary>
        private void OnPhotoSelected(bool selected, string fileName)
        {
            if (selected)
            {
                // Only a selected file that exists updates the remembered folder and produces a
                // photo. Cancelling reports an error.
                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Contact_PhotoFolderPath, Path.GetDirectoryName(fileName));
                    if (mPhotoMaker == null)
                    {
                        mPhotoMaker = new PhotoMaker();
                    }
                    // The maker returns the path of its own copy of the picture, and that path
                    // becomes the photo path.
                    string photoPath = mPhotoMaker.GetPhoto(fileName);
                    Contact.Photo photo = new Contact.Photo { path = photoPath };
                    // Converted to a file URI for the page.
                    ConvertPhotoPath(photo, true);
                    ProcessResponse(Response.CreateNormalResponse("selectphoto", photo));
                }
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("selectphoto", Resources.Error_Select_Folder));
            }
        }

        /// <summary>
        /// Crops the image named in the request and returns the new photo as a plain file path.
        /// </summary>
        private void EditPhoto(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    ContactPhotoEditor editor = JsonConvert.DeserializeObject<ContactPhotoEditor>(json);
                    if (mPhotoMaker == null)
                    {
                        mPhotoMaker = new PhotoMaker();
                    }
                    // Crops are always rendered to a 96 by 96 photo from the selected corner
                    // points.
                    string photoPath = mPhotoMaker.MakePhoto(editor.src, 96, 96, editor.x1, editor.y1, editor.x2, editor.y2);
                    Contact.Photo photo = new Contact.Photo { path = photoPath };
                    // The file URI prefix is stripped here, the reverse of the select path.
                    ConvertPhotoPath(photo, false);
                    ProcessResponse(Response.CreateNormalResponse("editphoto", photo));
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("editphoto", ResourcesContact.Contact_Photo_SetError));
                }
            }
        }
        #endregion

        #region 搜索

        /// <summary>
        /// The page builds the whole search request. It is run and sent back with its response
        /// filled in, under the same action.
        /// </summary>
        private void SearchForSelector(string action, string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    SearchRequest searchRequest = JsonConvert.DeserializeObject<SearchRequest>(json);
                    Search.Facade.Search(searchRequest);
                    ProcessResponse(Response.CreateNormalResponse(action, searchRequest));
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse(action, ResourcesContact.Contact_Search_Failed));
                }
            }
        }

        #endregion

        #region 主列表操作方法

        /// <summary>
        /// Logs a click on a group filter together with that group's member count. Failures are
        /// only traced, so the list load goes on.
        /// </summary>
        private void SendGroupClickLog(ContactListSummary summary)
        {
            try
            {
                if (summary != null && summary.groupFilter != null)
                {
                    ContactListClickLog clickLog = new ContactListClickLog();
                    clickLog.click_id = summary.groupFilter;
                    if (mID2Groups != null)
                    {
                        // The id map is locked while it is read here, but other members of this
                        // class touch it without a lock.
                        lock (mID2Groups)
                        {
                            if (mID2Groups.ContainsKey(clickLog.click_id))
                            {
                                // The click log records the group's member count when the group is
                                // known, and null otherwise.
                                clickLog.group_count = mID2Groups[clickLog.click_id] == null ? null : mID2Groups[clickLog.click_id].count.ToString();
                            }
                        }
                    }
                    UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(clickLog.GetClassName(), JsonConvert.SerializeObject(clickLog)), false);
                }
            }
            catch (Exception exception)
            {
                LogEx.TRACE("[Contact]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// Starts a list load: resets the page caches, takes the request as the current list
        /// summary, then either queries all contacts through the given callback or runs a keyword
        /// search.
        /// </summary>
        private void ShowContactSummaries(string json, DALMEVIA.PCSuit.GetContactsCallback callback)
        {
            if (mAllContactQueryAdapter != null)
            {
                try
                {
                    // StartAction and startrefresh are sent before anything can fail, so the page
                    // enters its loading state; the callbacks send the matching finish messages.
                    StartAction();
                    ProcessResponse(Response.CreateNormalResponse("startrefresh", null));
                    ClearCurrentPage();
                    // A JSON null leaves mListSummary null, and reading its account name then
                    // throws into the catch below.
                    mListSummary = JsonConvert.DeserializeObject<ContactListSummary>(json);

                    this.SendGroupClickLog(mListSummary);//发送日志

                    // The account named in the request becomes current before the query, so the
                    // callbacks filter by it. An unknown name leaves the previous account
                    // selected.
                    if (mListSummary.accountName != null)
                    {
                        SelectAccount(mListSummary.accountName);
                    }
                    if (string.IsNullOrEmpty(mListSummary.keyword))
                    {
                        mIsQueryFinished = false;
                        // The callback may run several times while the cache fills, and
                        // OnQueryProgress ignores the progress reports.
                        mAllContactQueryAdapter.GetContacts(callback, OnQueryProgress);
                    }
                    else
                    {
                        // 先调用一次 showgroup获取组名
                        ShowGroups(null);
                        // With a keyword, the list is built by DoSearch instead of by the full
                        // query.
                        DoSearch(mListSummary.keyword);
                    }
                }
                catch (Exception exception)
                {
                    // The exception text itself is sent as the error message.
                    ProcessResponse(Response.CreateErrorResponse("showcontactsummarys", exception.Message));
                }
            }
        }

        /// <summary>
        /// Empties both page caches in place; the readonly dictionaries are never replaced.
        /// </summary>
        private void ClearCurrentPage()
        {
            if (mCurrentPageSummarys != null)
            {
                mCurrentPageSummarys.Clear();
            }
            if (mCurrentPageContacts != null)
            {
                mCurrentPageContacts.Clear();
            }
        }

        /// <summary>
        /// The first account with a matching name becomes current. A null or unknown name leaves
        /// the selection as it was.
        /// </summary>
        private void SelectAccount(string accountName)
        {
            if (accountName != null && mAccounts != null)
            {
                foreach (ContactAccount account in mAccounts)
                {
                    if (account != null && account.account_name == accountName)
                    {
                        mCurrentAccount = account;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Filters the loaded contacts and groups to the current account. Both outputs stay null
        /// when contacts is null, even if groups are given.
        /// </summary>
        private void FilterByAccount(List<Contact> contacts, List<Group> groups, List<ContactAccount> accounts, out List<Contact> foundContacts, out List<Group> foundGroups)
        {
            foundContacts = null;
            foundGroups = null;

            if (mCurrentAccount == null || mCurrentAccount.account_name == null)
            {
                // With no accounts at all, nothing is filtered and the input lists are returned as
                // they are.
                if (accounts == null || accounts.Count == 0)
                {
                    foundContacts = contacts;
                    foundGroups = groups;
                    return;
                }
                // With no account selected, the first reported account becomes the current one, so
                // later calls filter by it.
                mCurrentAccount = accounts[0];
            }

            if (contacts != null)
            {
                if (groups != null)
                {
                    foundGroups = new List<Group>();
                    foreach (Group group in groups)
                    {
                        if (group == null)
                        {
                            continue;
                        }
                        // The all-accounts pseudo account matches every group and contact.
                        if (group.account_name == mCurrentAccount.account_name || mCurrentAccount.account_name == ContactAccount.ALL_ACCOUNT_NAME)
                        {
                            foundGroups.Add(group);
                        }
                    }
                }
                if (contacts != null)
                {
                    foundContacts = new List<Contact>();
                    foreach (Contact contact in contacts)
                    {
                        // Contacts without a person are dropped, because their account cannot be
                        // read.
                        if (contact == null || contact.person == null)
                        {
                            continue;
                        }
                        if (contact.person.account_name == mCurrentAccount.account_name || mCurrentAccount.account_name == ContactAccount.ALL_ACCOUNT_NAME)
                        {
                            foundContacts.Add(contact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback for GetContacts, which can run once for each cache state. It builds the page
        /// from the account-filtered contacts and closes the refresh only when the cache is ready.
        /// </summary>
        private void OnContactsLoaded(string error, List<Contact> contacts, List<Group> groups, List<ContactAccount> contactAccounts, CacheStatus status)
        {
            // Accounts are sent once per connection. The flag is reset by Disconnect and by a
            // refresh.
            if (!mIsSentAccountsList)
            {
                mIsSentAccountsList = true;
                // The accounts from this callback become the known list, even when that list is
                // null.
                mAccounts = contactAccounts;
                ProcessResponse(Response.CreateNormalResponse("showaccount", contactAccounts));
                // The groups can be shown only now that the account-sent flag is set.
                ShowGroups(null);
            }
            List<Contact> findContacts = null;
            List<Group> findGroups = null;
            FilterByAccount(contacts, groups, contactAccounts, out findContacts, out findGroups);

            // The "my contacts" group is looked up again for the account chosen by the filter,
            // because FilterByAccount may have picked the first account.
            mYGroup = ContactsInfoProvider.GetInstance().GetMyContactGroup((mCurrentAccount == null ? null : mCurrentAccount.account_name));

            
            // The callback may fire several times while the cache fills. The query counts as
            // finished, and the refresh bar is closed, only on CACHE_READY.
            if(status==CacheStatus.CACHE_READY)
            {
                mIsQueryFinished = true;
            }
            if (null != findContacts)
            {
                // Builds the summaries for the current page from the filtered contacts, which also
                // fills both page caches.
                BuildPageSummaries(findContacts, null, null, null);
                ProcessResponse(Response.CreateNormalResponse("startaction", null));

                if (!string.IsNullOrEmpty(error))
                {
                    // On an error, the refresh is closed at once, whatever the cache state.
                    FinishAction();
                    ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
                    ProcessResponse(Response.CreateErrorResponse("showcontactsummarys", ResourcesContact.Contact_Fetch_Data_Failed));
                }
                else
                {
                    // The groups are sent again after each successful pass, so member counts and
                    // the query flag stay current.
                    ShowGroups(null);
                    ProcessResponse(Response.CreateNormalResponse("showcontactsummarys", mListSummary));
                }
            }

            // A request handed over from the message view runs after each load pass.
            ProcessSMSResponse();
            if (status == CacheStatus.CACHE_READY)
            {
                FinishAction();
                ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
            }
        }

        /// <summary>
        /// Called with search hits only. It shows them and closes the refresh in one pass.
        /// </summary>
        private void ShowSearchResult(List<Contact> contacts, Dictionary<Contact, List<SearchMatch>> nameMatchs, Dictionary<Contact, List<List<SearchMatch>>> phoneMatchs, Dictionary<Contact, List<List<SearchMatch>>> emailMatchs)
        {
            BuildPageSummaries(contacts, nameMatchs, phoneMatchs, emailMatchs);
            ProcessResponse(Response.CreateNormalResponse("showcontactsummarys", mListSummary));
            FinishAction();
            ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
        }

        /// <summary>
        /// Sends the delete, then updates the cached summaries without waiting; the callback
        /// reports the members that were removed.
        /// </summary>
        private void RemoveContactsFromGroup(string json)
        {
            if (mAllContactDeleteAdapter != null)
            {
                try
                {
                    List<Contact.GroupMember> members = JsonConvert.DeserializeObject<List<Contact.GroupMember>>(json);
                    if (members != null)
                    {
                        // A new list is made for each request, so the callback reports only this
                        // request's members.
                        mCurrentRemovingGroupMemberIDList = new List<Contact.GroupMember>();

                        foreach (Contact.GroupMember member in members)
                        {
                            if (member == null)
                            {
                                continue;
                            }
                            mCurrentRemovingGroupMemberIDList.Add(member);

                        }
                        // The cached summaries are updated right after the delete is issued,
                        // without waiting for its result.
                        mAllContactDeleteAdapter.DeleteGroupMembers(members, OnGroupMembersRemoved, OnContactProgress);

                        foreach (Contact.GroupMember processingMember in mCurrentRemovingGroupMemberIDList)
                        {
                            if (processingMember != null)
                            {
                                // Every listed person must be on the current page. A missing one
                                // throws and ends in the failure response.
                                Contact.GroupMember[] memberList = mCurrentPageSummarys[processingMember.personID].groupMembers;
                                // For example, a summary with memberships in groups 4 and 7 keeps
                                // only group 7 after group 4 is removed. A person with two entries
                                // for the same group loses both.
                                List<Contact.GroupMember> newList = new List<Contact.GroupMember>();
                                for (int i = 0; i < memberList.Length; i++)
                                {
                                    if (memberList[i].group_id != processingMember.group_id)
                                    {
                                        newList.Add(memberList[i]);
                                    }
                                }
                                mCurrentPageSummarys[processingMember.personID].groupMembers = newList.ToArray();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("removegroupcontactsummarys", ResourcesContact.Contact_Group_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// Removes from members each entry matched by shouldRemoveList, by member id or by person
        /// and group. For example, with members [p1/g2, p3/g2] and one listed item p3/g2, members
        /// becomes [p1/g2].
        /// </summary>
        private void RemoveDeletedMembers(List<Contact.GroupMember> shouldRemoveList, ref List<Contact.GroupMember> members)
        {

            if (shouldRemoveList != null && shouldRemoveList.Count > 0)
            {
                foreach (Contact.GroupMember member in shouldRemoveList)
                {
                    // Only the first matching entry is removed for each listed member.
                    for (int i = 0; i < members.Count; i++)
                    {
                        if ((members[i]._id != null && members[i]._id.Equals(member._id)) ||
                            (members[i].personID != null && members[i].personID.Equals(member.personID) &&
                            members[i].group_id != null && members[i].group_id.Equals(member.group_id)))
                        {
                            members.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like RemoveDeletedMembers but matches only by person and group, and ignores member
        /// ids.
        /// </summary>
        private void RemoveFailedMembers(List<Contact.GroupMember> shouldRemoveList, ref List<Contact.GroupMember> members)
        {

            if (shouldRemoveList != null && shouldRemoveList.Count > 0)
            {
                foreach (Contact.GroupMember member in shouldRemoveList)
                {
                    for (int i = 0; i < members.Count; i++)
                    {
                        if ((members[i].personID != null && members[i].personID.Equals(member.personID) &&
                            members[i].group_id != null && members[i].group_id.Equals(member.group_id)))
                        {
                            members.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a capacity stop, the whole request list is reported as removed.
        /// </summary>
        private void OnGroupMembersRemoved(ImportStatus status, string error, List<Contact.GroupMember> restList)
        {
            if (string.IsNullOrEmpty(error))
            {
                if (status == ImportStatus.IMPORT_ERROR_CAPACITY_EXCEPTION)
                {
                    // On a capacity stop, the members still left are taken out of the list sent to
                    // the page. They match by member id or by person and group.
                    RemoveDeletedMembers(restList, ref mCurrentRemovingGroupMemberIDList);
                }
                ProcessResponse(Response.CreateNormalResponse("removegroupcontactsummarys", mCurrentRemovingGroupMemberIDList));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("removegroupcontactsummarys", ResourcesContact.Contact_Group_Contact_Failed));
            }
        }

        /// <summary>
        /// Keeps only the memberships that the page cache does not already show and sends them to
        /// the phone. When none are left, it reports that they already exist.
        /// </summary>
        private void AddContactsToGroup(string json)
        {
            if (mAllContactUpsertAdapter != null)
            {
                try
                {
                    List<Contact.GroupMember> members = JsonConvert.DeserializeObject<List<Contact.GroupMember>>(json);
                    // Cleared here so members from an earlier request are not reported again.
                    processingMembers.Clear();

                    foreach (Contact.GroupMember member in members)
                    {
                        var isMember = false;

                        // Members already in the group, according to the cached page summary, are
                        // dropped so that only new memberships are sent. A person who is not on
                        // the page throws into the catch block.
                        foreach (Contact.GroupMember temp in mCurrentPageSummarys[member.personID].groupMembers)
                        {
                            if (temp.personID == member.personID && temp.group_id == member.group_id)
                            {
                                isMember = true;
                                break;
                            }
                        }
                        if (!isMember)
                        {
                            processingMembers.Add(member);
                        }
                    }

                    // The deserialized list is reused to carry only the new members.
                    members.Clear();

                    if (processingMembers.Count > 0)
                    {
                        foreach (var member in processingMembers)
                        {
                            members.Add(member);
                        }
                    }

                    if (members.Count > 0)
                    {
                        // Progress goes to the shared contact progress row, and the result arrives
                        // in OnGroupMembersAdded.
                        mAllContactUpsertAdapter.AddContactsGroupMember(members, OnGroupMembersAdded, OnContactProgress);
                    }
                    else
                    {
                        // Also reached when every requested member was already in its group.
                        ProcessResponse(Response.CreateErrorResponse("groupcontactsummarys", ResourcesContact.Contact_Group_Contact_Existed));
                    }
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("groupcontactsummarys", ResourcesContact.Contact_Group_Contact_Existed));
                }
            }
        }

        /// <summary>
        /// Updates the cached summaries only after the phone answers, unlike the remove path.
        /// </summary>
        private void OnGroupMembersAdded(ImportStatus status, string error, List<Contact.GroupMember> restList)
        {
            if (string.IsNullOrEmpty(error))
            {
                if (status == ImportStatus.IMPORT_ERROR_CAPACITY_EXCEPTION)
                {
                    // On a capacity stop, members reported as not done are removed by person and
                    // group, so the page is told only about the memberships that were added.
                    RemoveFailedMembers(restList, ref processingMembers);
                }

                // For example, a summary with [g1] and a new p/g2 entry becomes [g1, g2]. Each
                // person must still be in the page cache when this callback runs.
                foreach (Contact.GroupMember processingMember in processingMembers)
                {
                    // Summary memberships are arrays, so each one is copied to a list, extended
                    // and written back.
                    List<Contact.GroupMember> memberList = new List<Contact.GroupMember>(mCurrentPageSummarys[processingMember.personID].groupMembers);
                    memberList.Add(processingMember);
                    mCurrentPageSummarys[processingMember.personID].groupMembers = memberList.ToArray();
                }

                ProcessResponse(Response.CreateNormalResponse("groupcontactsummarys", processingMembers));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("groupcontactsummarys", ResourcesContact.Contact_Group_Contact_Failed));
            }

        }

        /// <summary>
        /// Writes the new star state into the page cache at once, then sends only the person id and
        /// flag to the phone. OnStarUpdated confirms or reverts the change.
        /// </summary>
        private void StarContact(string json)
        {
            if (mAllContactUpsertAdapter != null)
            {
                try
                {
                    ContactSummary contactSummary = JsonConvert.DeserializeObject<ContactSummary>(json);
                    // 更新当前页面联系人表
                    mProcessingContact = mCurrentPageContacts[contactSummary.id];
                    mProcessingContact.person.starred = contactSummary.starred;
                    // 更新当前页面联系人汇总表
                    mCurrentPageSummarys[mProcessingContact.person._id].data = contactSummary.data;

                    // 更新表内容
                    Contact contact = new Contact();
                    // The update contact carries only the person id and the star flag.
                    contact.person = new Contact.Person();
                    contact.person._id = contactSummary.id;
                    contact.person.starred = contactSummary.starred;
                    mAllContactUpsertAdapter.UpdateContact(contact, OnStarUpdated);
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("starcontactsummary", ResourcesContact.Contact_Star_Contact_Failed));
                }
            }
        }

        /// <summary>
        /// Both branches work on mProcessingContact, the contact that StarContact set.
        /// </summary>
        private void OnStarUpdated(string error, Contact contact)
        {
            if (string.IsNullOrEmpty(error))
            {
                // The cached summary takes the new star state only after the phone confirms the
                // update.
                mCurrentPageSummarys[mProcessingContact.person._id].starred = mProcessingContact.person.starred;
                ProcessResponse(Response.CreateNormalResponse("starcontactsummary", mCurrentPageSummarys[mProcessingContact.person._id]));
            }
            else
            {
                // When the update fails, the cached contact's flag is flipped back. This assumes
                // the request always toggles the flag between "0" and "1".
                if (mProcessingContact.person.starred == "1")
                {
                    mProcessingContact.person.starred = "0";
                }
                else
                {
                    mProcessingContact.person.starred = "1";
                }
                ProcessResponse(Response.CreateErrorResponse("starcontactsummary", ResourcesContact.Contact_Star_Contact_Failed));
            }
        }

        /// <summary>
        /// Replaces the current list summary with the request, collects its contact ids and deletes
        /// them in one batch.
        /// </summary>
        private void DeleteContactSummaries(string json)
        {
            if (mAllContactDeleteAdapter != null)
            {
                try
                {
                    mListSummary = JsonConvert.DeserializeObject<ContactListSummary>(json);

                    List<string> ids = new List<string>();
                    if (mListSummary.contacts != null && mListSummary.contacts.Length > 0)
                    {
                        foreach (ContactSummary contactSummary in mListSummary.contacts)
                        {
                            ids.Add(contactSummary.id);
                        }
                    }
                    // An empty selection sends no request and no reply.
                    if (ids.Count > 0)
                    {
                        // Progress goes to the shared contact progress row, and the result to
                        // OnContactSummariesDeleted.
                        mAllContactDeleteAdapter.DeletePerson(ids, OnContactSummariesDeleted, OnContactProgress);
                    }
                }
                catch (Exception exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("deletecontactsummary", exception.Message));
                }
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("deletecontactsummary", ResourcesContact.Contact_Delete_Contact_Failed));
            }
        }

        /// <summary>
        /// Forwards a progress row to the page as "contactprogressshow" and traces it.
        /// </summary>
        private void OnContactProgress(TasksData progress)
        {
            ProcessResponse(Response.CreateNormalResponse("contactprogressshow", progress));
            LogEx.TRACE("[Contact]", "id = " + progress.id + "; title=" + progress.title + "; speed = " + progress.speed + "; precentage= " + progress.percentage);
        }

        /// <summary>
        /// Reads the deleted ids from mListSummary, so it relies on that field still holding the
        /// delete request.
        /// </summary>
        private void OnContactSummariesDeleted(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                // On success, the deleted ids are dropped from both page caches, and the page
                // receives a summary with no contact list.
                foreach (ContactSummary contactSummary in mListSummary.contacts)
                {
                    mCurrentPageSummarys.Remove(contactSummary.id);
                    mCurrentPageContacts.Remove(contactSummary.id);
                }
                // The reply keeps the paging, filter, keyword and sort of the request but carries
                // no contacts.
                ContactListSummary summary = new ContactListSummary(mListSummary.totalPage, mListSummary.currentPage, mListSummary.containContactId, mListSummary.groupFilter, mListSummary.keyword, mListSummary.sort, null);
                ProcessResponse(Response.CreateNormalResponse("deletecontactsummary", summary));
            }
            else
            {
                // On failure, the total page count is cleared so the page does not rely on a count
                // that may now be wrong.
                ContactListSummary summary = new ContactListSummary(null, mListSummary.currentPage, mListSummary.containContactId, mListSummary.groupFilter, mListSummary.keyword, mListSummary.sort, null);
                ProcessResponse(Response.CreateErrorResponse("deletecontactsummary", ResourcesContact.Contact_Delete_Contact_Failed, summary));
            }
        }

        /// <summary>
        /// Forces a full reload from the phone and resets the account and group state, so both are
        /// sent again.
        /// </summary>
        private void RefreshContactSummaries(string json)
        {
            // The page can send the literal text "null". That is rejected here, just like a real
            // null.
            if (json == null || string.Compare(json, "null", true) == 0)
            {
                LogEx.ERROR("[Contact]", "Json is null...");
                return;
            }
            if (mAllContactQueryAdapter != null)
            {
                try
                {
                    StartAction();
                    ProcessResponse(Response.CreateNormalResponse("startrefresh", null));
                    ClearCurrentPage();

                    mListSummary = JsonConvert.DeserializeObject<ContactListSummary>(json);
                    // A refresh always drops the search keyword, the selected account and the
                    // account-sent flag, so accounts and groups are reloaded from scratch.
                    mListSummary.keyword = "";
                    mIsQueryFinished = false;
                    mIsSentAccountsList = false;
                    mCurrentAccount = null;
                    // The refresh callback sends the accounts again on CACHE_READY.
                    mAllContactQueryAdapter.RefreshContacts(OnContactsRefreshed, OnQueryProgress);
                }
                catch (Exception exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("refreshcontactsummarys", exception.Message));
                }
            }
        }

        /// <summary>
        /// Refresh callback. It works like OnContactsLoaded, but it sends the accounts again when
        /// the cache is ready, answers under "refreshcontactsummarys" and does not look up the "my
        /// contacts" group again.
        /// </summary>
        private void OnContactsRefreshed(string error, List<Contact> contacts, List<Group> groups, List<ContactAccount> contactAccounts, CacheStatus status)
        {
            // After a refresh the account list is sent again when the cache becomes ready, not
            // only the first time, so accounts added during the refresh appear.
            if (!mIsSentAccountsList || status == CacheStatus.CACHE_READY)
            {
                mIsSentAccountsList = true;
                mAccounts = contactAccounts;
                ProcessResponse(Response.CreateNormalResponse("showaccount", contactAccounts));
                ShowGroups(null);
            }
            List<Contact> findContacts = null;
            List<Group> findGroups = null;
            FilterByAccount(contacts, groups, contactAccounts, out findContacts, out findGroups);

            if (status == CacheStatus.CACHE_READY)
            {
                mIsQueryFinished = true;
            }
            if (null != findContacts)
            {
                BuildPageSummaries(findContacts, null, null, null);
                if (string.IsNullOrEmpty(error))
                {
                    ShowGroups(null);
                    ProcessResponse(Response.CreateNormalResponse("refreshcontactsummarys", mListSummary));
                }
                else
                {
                    // On an error, finishrefresh is sent before the action ends, the reverse of
                    // the load callback's order.
                    ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
                    FinishAction();
                    ProcessResponse(Response.CreateErrorResponse("refreshcontactsummarys", error));
                }
            }
            if (status == CacheStatus.CACHE_READY)
            {
                ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
                FinishAction();
            }
        }

        #endregion

        #region 短信操作方法

        /// <summary>
        /// 刷新短信列表
        /// </summary>
        public void RefreshSMS()
        {
            // Both adapters must be set; the refreshed list arrives in OnSmsListReceived.
            if (mSmsAdapter != null && mSmsQueryModel != null)
            {
                mSmsQueryModel.RefreshSMSList(OnSmsListReceived);
            }
        }

        /// <summary>
        /// 获取新来的短信
        /// </summary>
        public void GetNewComingSms()
        {
            // Only new messages are requested, and they go through the same list callback.
            if (mSmsQueryModel != null)
            {
                mSmsQueryModel.GetSMSListbyNewCame(OnSmsListReceived);
            }
        }

        public void ShowSMSList()
        {
            if (mSmsQueryModel != null)
            {
                mSmsQueryModel.GetSMSList(OnSmsListReceived);
            }
        }

        /// <summary>
        /// Builds conversation blocks for the open contact from the full list it receives. A null
        /// list or a missing provider is reported as a load error.
        /// </summary>
        private void OnSmsListReceived(string error, List<SMS> myList, QuerySmsState state)
        {
            // Messages are built only for the contact that is open. Otherwise the list is ignored.
            if (mCurrentPageContactId != null)
            {
                SMSPageData smsPageData = new SMSPageData();
                // The open contact's id is set as the page parameter passed to the builder.
                smsPageData.param.pid = mCurrentPageContactId;

                if (myList == null || smsPageData.param.pid == null || mInfoProvider == null)
                {
                    if (error == null)
                    {
                        // A missing list with no error text gets the generic load message.
                        error = ResourcesContact.Contact_SMS_Load_Failed;
                    }
                    ProcessResponse(Response.CreateErrorResponse("showcontactsms", error));
                    return;
                }
                else
                {
                    // The received list replaces the shared static list and is locked while the
                    // page blocks are built.
                    mSmsList = myList;
                    lock (mSmsList)
                    {
                        LogEx.TRACE("[Contact]", "Mylist " + mSmsList.Count);
                        SmsPageBuilder.BuildMessageBlocks(smsPageData, mSmsList, smsPageData.param, mInfoProvider);
                    }
                    ProcessResponse(Response.CreateNormalResponse("showcontactsms", smsPageData));
                }
            }
            else
            {
                LogEx.TRACE("[Contact]", "No contact selected, should not show the sms");
            }
        }

        /// <summary>
        /// Sends the first-use flag only when the stored text parses as a boolean; otherwise
        /// nothing is sent.
        /// </summary>
        private void SendFirstTimeUsed()
        {
            string firstTimeEntered = UserSettings.GetKeyValue(UserSettings.Type.Common_FirstTimeUsed);
            bool isFirstTimeEntered = true;
            if (bool.TryParse(firstTimeEntered, out isFirstTimeEntered))
            {
                ProcessResponse(Response.CreateNormalResponse("getisfirsttimeused", isFirstTimeEntered));
            }
        }

        /// <summary>
        /// Checks the local machine registry for a mail client. When none is found, it sends an
        /// error to the page but tells its caller nothing.
        /// </summary>
        private void CheckMailClient()
        {
            RegistryKey emailClient = Registry.LocalMachine;
            emailClient = emailClient.OpenSubKey(@"SOFTWARE\Clients\Mail");
            if (emailClient != null)
            {
                // A mail client counts as registered when the Mail key has subkeys, or when its
                // Windows Mail subkey does.
                int n = emailClient.SubKeyCount;
                if (n == 0)
                {
                    emailClient = Registry.LocalMachine;
                    emailClient = emailClient.OpenSubKey(@"SOFTWARE\Clients\Mail\Windows Mail");
                    if (emailClient != null)
                    {
                        n = emailClient.SubKeyCount;
                        if (n > 0)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            ProcessResponse(Response.CreateErrorResponse("sendmail", ResourcesContact.Contact_Email_Client_Invalided));
        }

        /// <summary>
        /// The confirm setting is compared with bool.TrueString exactly, so only the stored text
        /// "True" brings up the prompt.
        /// </summary>
        private void SendMail(string json)
        {
            EmailSender emailSender = JsonConvert.DeserializeObject<EmailSender>(json);
            if (emailSender != null)
            {
                // The first send goes back to the page for confirmation while the confirm setting
                // is on. A confirmed send turns the setting off for good.
                if (bool.TrueString.Equals(UserSettings.GetKeyValue(UserSettings.Type.Email_FirstSend)) &&
                    !emailSender.isConfirmed)
                {
                    ProcessResponse(Response.CreateNormalResponse("sendmail", emailSender));
                }
                else
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Email_FirstSend, bool.FalseString);
                    OpenMailClient(emailSender.emails);
                }
            }
        }

        /// <summary>
        /// Splits entries into single addresses, drops those that fail IsValidEmail, formats each
        /// one and opens one mailto text for all of them.
        /// </summary>
        private void OpenMailClient(List<EmailToSend> emailList)
        {
            // A missing mail client is reported to the page, but the method goes on to build the
            // mailto text anyway.
            CheckMailClient();
            //put append email which has ','
            List<EmailToSend> emailArray = new List<EmailToSend>();
            foreach (EmailToSend email in emailList)
            {
                if (!string.IsNullOrEmpty(email.email))
                {
                    // A single entry may hold several comma-separated addresses. Each one becomes
                    // its own recipient with the same display name.
                    string[] emails = email.email.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string a in emails)
                    {
                        emailArray.Add(new EmailToSend { name = email.name, email = a });
                    }
                }
            }

            //remove the invalid email
            List<string> recipients = new List<string>();
            foreach (EmailToSend e in emailArray)
            {
                if (!string.IsNullOrEmpty(e.email) && IsValidEmail(e.email))
                {
                    // The registered mailto command is read for each valid address. When none is
                    // registered, the method answers with the client error and stops.
                    RegistryKey emailClient = Registry.ClassesRoot.OpenSubKey(@"mailto\shell\open\command");
                    string strValue = emailClient == null ? null : emailClient.GetValue("") as string;
                    if (string.IsNullOrEmpty(strValue))
                    {
                        ProcessResponse(Response.CreateErrorResponse("sendmail", ResourcesContact.Contact_Email_Client_Invalided));
                        return;
                    }
                    // Display names are added as "name (address)", except when the registered
                    // mailto command names one particular client executable, which gets bare
                    // addresses.
                    if (!strValue.Contains("Foxmail.exe"))
                    {
                        if (string.IsNullOrEmpty(e.name))
                        {
                            recipients.Add(string.Format("{0}", e.email));
                        }
                        else
                        {
                            // Names arrive HTML-encoded from the page and are decoded before they
                            // go into the mailto text.
                            recipients.Add(string.Format("{0} ({1})", HttpUtility.HtmlDecode(e.name), e.email));
                        }
                    }
                    else
                    {
                        recipients.Add(string.Format("{0}", e.email));
                    }
                }
            }
            if (recipients.Count > 0)
            {
                string c = "mailto:" + string.Join(";", recipients.ToArray());
                // A mailto text longer than URI_MAX_LENGTH (1970 characters) is refused and is not
                // opened.
                if (c.Length > URI_MAX_LENGTH)
                {
                    ProcessResponse(Response.CreateErrorResponse("sendmail", ResourcesContact.Contact_Email_Count_Exceed));
                }
                else
                {
                    // Starting the mailto text lets the shell open the registered mail client.
                    Process.Start(c);
                }
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("sendmail", ResourcesContact.Contact_Email_Address_Invalided));
            }
        }

        #region 短信柱

        /// <summary>
        /// Parses the send request. A failure while parsing or setting up the send is answered
        /// under the incoming action.
        /// </summary>
        private void SendSms(string json, string action)
        {
            try
            {
                SmsSender smsSender = JsonConvert.DeserializeObject<SmsSender>(json);
                if (smsSender != null)
                {
                    // The same confirm-once rule applies to text messages: the first unconfirmed
                    // send is returned to the page, and a confirmed send disables the prompt.
                    if (bool.TrueString.Equals(UserSettings.GetKeyValue(UserSettings.Type.Sms_FirstSend)) &&
                        !smsSender.isConfirmed)
                    {
                        ProcessResponse(Response.CreateNormalResponse(action, smsSender));
                    }
                    else
                    {
                        UserSettings.SetKeyValue(UserSettings.Type.Sms_FirstSend, bool.FalseString);
                        PerformSendSms(smsSender, action);
                    }
                }
            }
            catch (Exception)
            {
                ProcessResponse(Response.CreateErrorResponse(action, ResourcesContact.Contact_Message_Send_Failed));
            }
        }

        /// <summary>
        /// Queues one task per number. For three numbers, the first task is flagged as first of the
        /// batch and carries all three addresses, and the other two are flagged as batch sends; a
        /// single number gives one task with both flags false.
        /// </summary>
        private void QueueSmsTasks(List<string> numbers, string content, string anotherSmsServiceName)
        {
            // Each batch clears the cancel flag, so an earlier cancel does not suppress the new
            // progress reports.
            isSendingCancel = false;

            for (int i = 0; i < numbers.Count; i++)
            {
                SmsSendItem smsSendingItem = new SmsSendItem
                                            {
                                                address = numbers[i],
                                                isBatchSend = (i != 0),
                                                isFirstofBatch = (numbers.Count > 1 && i == 0),
                                                message = content,
                                                isReSend = false,
                                                reSendSmsId = null,
                                                anotherSmsServiceName = anotherSmsServiceName
                                            };

                if (smsSendingItem.isFirstofBatch)
                {
                    // The address array is sized to the number count, so CopyTo fills it exactly.
                    smsSendingItem.batchAddress = new string[numbers.Count];
                    numbers.CopyTo(smsSendingItem.batchAddress);
                }
                // Each task reports back through the two handlers below, and the manager's
                // completion event is handled on its own.
                SmsSendTask task = new SmsSendTask(smsSendingItem);
                task.TaskFinishedEvent += OnSmsTaskFinished;
                task.TaskErrorEvent += OnSmsTaskError;
                smsSenderTaskManager.AddTask(task, true);
            }
        }

        /// <summary>
        /// Runs when a task fails.
        /// </summary>
        private void OnSmsTaskError(object sender, TaskEventArgs e)
        {
            if (smsSenderTaskManager != null)
            {
                // An error from any task saves the unsent messages and sets the cancel flag, so
                // progress stops and the send is reported as finished.
                smsSenderTaskManager.SaveUnsentSms();
                isSendingCancel = true;
            }
            // The event arguments must be send-progress arguments, or the cast throws.
            SmsSendProgressArgs info = (SmsSendProgressArgs)e.Args;
            if (!isSendingCancel)
            {
                // The row carries the message task type and the "sendingprogress" action, which
                // CancelProgress matches to send a cancel from this row back to CancelSendingSms.
                TasksData progressData = new TasksData
                                             {
                                                 id = "2",
                                                 type = TaskTypeID.TasksType.SMS_TYPE_SERIES_ID,
                                                 title = ResourcesSMS.SMS_Sending_Text,
                                                 speed = info.sentSmsCount + "/" + info.allSmsCount,
                                                 action = "sendingprogress",
                                                 percentage = info.sendProgress.ToString(),
                                                 isShowCancelIcon = true,
                                                 isShowRetryIcon = false,
                                                 status = TaskTypeID.TasksStatus.TASKS_ERROR
                                             };
                OnSmsProgress(progressData);
            }
            else
            {
                // After a cancel, each task event sends another success reply for the global send.
                OnGlobalSmsSent(null);
            }
        }

        private void OnSmsTaskFinished(object sender, TaskEventArgs e)
        {
            SmsSendProgressArgs info = (SmsSendProgressArgs)e.Args;
            if (!isSendingCancel)
            {
                TasksData progressData = new TasksData
                                             {
                                                 id = "2",
                                                 type = TaskTypeID.TasksType.SMS_TYPE_SERIES_ID,
                                                 title = ResourcesSMS.SMS_Sending_Text,
                                                 speed = info.sentSmsCount + "/" + info.allSmsCount,
                                                 action = "sendingprogress",
                                                 percentage = info.sendProgress.ToString(),
                                                 isShowCancelIcon = true,
                                                 isShowRetryIcon = false,
                                                 status = TaskTypeID.TasksStatus.TASKS_NONE
                                             };
                OnSmsProgress(progressData);
            }
            else
            {
                OnGlobalSmsSent(null);
            }
        }

        /// <summary>
        /// Queues the send only when the adapter and the number list exist. The replies come from
        /// the task events and from the manager's completion event.
        /// </summary>
        private void PerformSendSms(SmsSender smsSender, string action)
        {
            try
            {
                if (mSmsAdapter != null && smsSender != null && smsSender.numbers != null)
                {
                    QueueSmsTasks(smsSender.numbers, smsSender.content, smsSender.anotherSmsServiceName);

                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse(action, ResourcesContact.Contact_Message_Send_Failed));
                }
            }
            catch (Exception)
            {
                ProcessResponse(Response.CreateErrorResponse(action, ResourcesContact.Contact_Message_Send_Failed));
            }
        }

        private void smsSenderTaskManager_AllTasksCompleted(object sender, EventArgs e)
        {
            // A null event argument is reported as a failed batch send. Any other value is
            // reported as success.
            if (e != null)
            {
                ProcessResponse(Response.CreateNormalResponse("globalsendsms", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("globalsendsms", ResourcesContact.Contact_Message_Send_Failed));
            }

        }
        /// <summary>
        /// Answers under "globalsendsms"; any non-empty error means failure.
        /// </summary>
        private void OnGlobalSmsSent(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("globalsendsms", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("globalsendsms", ResourcesContact.Contact_Message_Send_Failed));
            }
        }

        /// <summary>
        /// Same as OnGlobalSmsSent but answers under "localsendsms".
        /// </summary>
        private void OnLocalSmsSent(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("localsendsms", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("localsendsms", ResourcesContact.Contact_Message_Send_Failed));
            }
        }

        /// <summary>
        /// Sends "sendcancel" and then a success reply for the global send, so the page can leave
        /// its sending state.
        /// </summary>
        private void CancelSendingSms()
        {
            // The flag is set before the tasks are removed, so task callbacks that are still
            // running report a finish rather than progress.
            isSendingCancel = true;
            if (smsSenderTaskManager != null)
            {
                smsSenderTaskManager.RemoveAll();
            }
            ProcessResponse(Response.CreateNormalResponse("sendcancel", null));
            OnGlobalSmsSent(null);
        }




        #endregion

        /// <summary>
        /// Updates the read status of messages. For example, ["1","a","b"] sets status "1" on
        /// messages a and b, and a list holding only the status sends nothing.
        /// </summary>
        private void SetSmsReadFlag(string json)
        {
            if (mSmsAdapter != null && json != null)
            {
                List<string> ids = JsonConvert.DeserializeObject<List<string>>(json);
                // The first element is the read status and the remaining elements are message ids,
                // so at least one id must follow the status.
                if (ids != null && ids.Count > 1)
                {
                    string status = ids[0];
                    // The status is taken off the front, so the list passed on holds only message
                    // ids.
                    ids.RemoveAt(0);
                    try
                    {
                        mSmsAdapter.UpdateSMSReadStatus(ids, status, new NormalSMSCallBack(OnSmsReadFlagSet));
                    }
                    catch (Exception)
                    {
                        ProcessResponse(Response.CreateErrorResponse("setflagcontactsms", ResourcesContact.Contact_Message_Send_Failed));
                    }
                }
            }
        }

        private void OnSmsReadFlagSet(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("setflagcontactsms", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("setflagcontactsms", ResourcesContact.Contact_Message_Send_Failed));
            }
        }

        /// <summary>
        /// Deletes the listed message ids and shows progress on the shared row. A list that parses
        /// to null is passed to the adapter as it is.
        /// </summary>
        private void DeleteSms(string json)
        {
            if (mSmsAdapter != null && json != null)
            {
                List<string> ids = JsonConvert.DeserializeObject<List<string>>(json);
                mSmsAdapter.DeleteSMS(ids, OnSmsDeleted, OnSmsProgress);
            }
        }

        private void OnSmsProgress(TasksData progress)
        {
            ProcessResponse(Response.CreateNormalResponse("contactprogressshow", progress));
            LogEx.TRACE("[Contact]", "title=" + progress.title + "; speed = " + progress.speed + "; precentage= " + progress.percentage);
        }

        /// <summary>
        /// Success is judged only by the error text; the result flag is not read.
        /// </summary>
        private void OnSmsDeleted(bool result, string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                ProcessResponse(Response.CreateNormalResponse("deletecontactsms", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("deletecontactsms", ResourcesContact.Contact_Message_Send_Failed));
            }
        }


        #endregion

        #region 导入导出方法

        /// <summary>
        /// Query progress reports are ignored.
        /// </summary>
        private void OnQueryProgress(string message, int progress)
        {
        }

        /// <summary>
        /// Tells the page that a long action has begun; FinishAction sends the matching end.
        /// </summary>
        private void StartAction()
        {
            ProcessResponse(Response.CreateNormalResponse("startaction", null));
        }

        private void FinishAction()
        {
            ProcessResponse(Response.CreateNormalResponse("finishaction", null));
        }

        /// <summary>
        /// Runs on a pool thread with the JSON credentials as its state. A null state, or an import
        /// already running, makes it return without a reply.
        /// </summary>
        private void ImportFromGmail(object state)
        {
            // Only one Outlook or Gmail import runs at a time, because a second request is ignored
            // while the volatile flag is set. The flag is read and then set in two steps, so two
            // requests arriving together can both pass.
            if (state != null && !mIsImporting)
            {
                mIsImporting = true;
                GmailImportModels.Credentials aAccount = JsonConvert.DeserializeObject<GmailImportModels.Credentials>((string)state);

                ContactView.ContactImportResult contactInfo = new ContactView.ContactImportResult();
                // The contact and group lists are written straight into the result object's fields
                // through the out parameters.
                bool result = GmailTool.GetContacts(aAccount.username, aAccount.password, OnGmailProgress,
                                out contactInfo.ContactsList, out contactInfo.GroupsList);

                // Nothing is sent on failure here. Failures reach the page only through the
                // progress callback.
                if (result)
                {
                    ContactsSortClass sortClass = new ContactsSortClass();
                    // Sorted by name, ascending, before being sent, so the page lists them in that
                    // order.
                    sortClass.ContactsListSort(ref contactInfo.ContactsList, "Contact.Name", "asc");
                    SendImportData(result, contactInfo, ResourcesContact.Contact_Importing_Error);
                }
                mIsImporting = false;
            }
        }

        private void OnGmailProgress(bool isAuthenticated, bool isProgress, string message, float percent, bool isCanceled)
        {
            if (isCanceled)
            {
                ProcessResponse(Response.CreateNormalResponse("outlookgmailcancel", null));
                return;
            }
            // Progress and failed authentication are sent as normal Gmail events. Any other
            // non-progress report is treated as an import error.
            if (isProgress || !isAuthenticated)
            {
                Authentication.AuthResult gmailMessage = new Authentication.AuthResult
                                                        {
                                                            isAuthenticated = isAuthenticated,
                                                            message = message,
                                                            precent = percent
                                                        };
                ProcessResponse(Response.CreateNormalResponse("contactimportgmail", gmailMessage));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("contactimportsenddata", message));
            }
        }

        /// <summary>
        /// Same flow as the Gmail import but without credentials; the state argument is not read.
        /// </summary>
        private void ImportFromOutlook(object state)
        {
            if (!mIsImporting)
            {
                mIsImporting = true;
                ContactView.ContactImportResult contactInfo = new ContactView.ContactImportResult();
                bool result = OutlookTool.GetContacts(OnOutlookProgress, out contactInfo.ContactsList, out contactInfo.GroupsList);

                if (result)
                {
                    ContactsSortClass sortClass = new ContactsSortClass();
                    sortClass.ContactsListSort(ref contactInfo.ContactsList, "Contact.Name", "asc");
                    SendImportData(result, contactInfo, ResourcesContact.Contact_Importing_Error);
                }
                mIsImporting = false;
            }
        }
        
        private void OnOutlookProgress(bool isAuthenticated, bool isProgress, string message, float percent, bool isCanceled)
        {
            if (isCanceled)
            {
                ProcessResponse(Response.CreateNormalResponse("outlookgmailcancel", null));
                return;
            }
            // Outlook sends only progress as a normal event. Anything else that is not a cancel
            // becomes an import error.
            if (isProgress)
            {
                Authentication.AuthResult gmailMessage = new Authentication.AuthResult
                                                        {
                                                            isAuthenticated = isAuthenticated,
                                                            message = message,
                                                            precent = percent
                                                        };
                ProcessResponse(Response.CreateNormalResponse("contactimportoutlook", gmailMessage));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("contactimportsenddata", message));
            }
        }
        
        /// <summary>
        /// The dialog starts in the shared import and export folder, or in the user's documents
        /// folder when none is stored.
        /// </summary>
        private void ImportFromFile()
        {
            string batchDirectory = CommonUtil.GetCommonImportExportFolderPath();
            batchDirectory = string.IsNullOrEmpty(batchDirectory) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : batchDirectory;
            FENVILIADialog.SelectMultiFiles(ResourcesContact.Contact_File_Text + "(*.vcf; *.csv)|*.vcf;*.csv",
                          batchDirectory, OnImportFilesSelected);
        }

        /// <summary>
        /// The chosen files are parsed on a pool thread. A selection with no files sends nothing.
        /// </summary>
        private void OnImportFilesSelected(bool selected, string[] files, string fileName)
        {
            if (selected)
            {
                if (files != null && files.Length > 0)
                {
                    ContactView.ContactFileImportRequest importFilesInfo = new ContactView.ContactFileImportRequest { Files = files };
                    // The folder of the reported file name is remembered for the next import or
                    // export dialog.
                    UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, Path.GetDirectoryName(fileName));
                    ThreadPool.QueueUserWorkItem(ImportFilesWorker, importFilesInfo);
                }
            }
            else
            {
                // Cancelling the file dialog is reported as an import error with the
                // folder-selection message.
                SendImportData(false, null, Resources.Error_Select_Folder);
            }
        }

        /// <summary>
        /// Picks the dialog filter from the export format and passes the request through the dialog
        /// as state to OnExportFileSelected.
        /// </summary>
        private void ExportContacts(string json)
        {
            LogEx.TRACE("[Contact]", "Export Json: " + json);
            ContactExport.ContactExportRequest exportParams = JsonConvert.DeserializeObject<ContactExport.ContactExportRequest>(json);

            string path = CommonUtil.GetCommonImportExportFolderPath();
            path = string.IsNullOrEmpty(path) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : path;

            string filter = null;
            // Formats other than these leave the dialog filter null.
            switch (exportParams.format)
            {
                case ContactImportExportHelper.Type.Outlook_CSV:
                case ContactImportExportHelper.Type.Google_CSV:
                case ContactImportExportHelper.Type.CSV:
                case ContactImportExportHelper.Type.SmartPhone_CSV:
                    {
                        filter = "CSV files(*.csv)|*.csv";
                        break;
                    }
                case ContactImportExportHelper.Type.VCARD:
                    {
                        filter = "VCard files(*.vcf)|*.vcf";
                        break;
                    }
            }
            FENVILIADialog.SaveFile(filter,
                      path, ResourcesContact.Export_Contact_Name, exportParams, OnExportFileSelected);


        }

        /// <summary>
        /// The request comes back as the dialog state. A selection with no file sends nothing.
        /// </summary>
        private void OnExportFileSelected(bool selected, string[] files, string fileName, object state)
        {
            if (selected)
            {
                if (files != null && files.Length > 0)
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, Path.GetDirectoryName(fileName));
                    WriteExport((ContactExport.ContactExportRequest)state, fileName);
                }
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("contactexport", Resources.Error_Select_Folder));
            }
        }

        /// <summary>
        /// Runs on a pool thread. It parses all the chosen files into one contact list and one
        /// group list, sorts the contacts by name and sends them.
        /// </summary>
        private void ImportFilesWorker(object state)
        {
            ContactView.ContactFileImportRequest importFilesInfo = (ContactView.ContactFileImportRequest)state;

            ContactView.ContactImportResult contactInfo = new ContactView.ContactImportResult();
            contactImportExport.ParseImportFiles(importFilesInfo.Files,
                out contactInfo.ContactsList,
                out contactInfo.GroupsList);
            ContactsSortClass sortClass = new ContactsSortClass();
            sortClass.ContactsListSort(ref contactInfo.ContactsList, "Contact.Name", "asc");
            // A file import always reports success, even when parsing returned no contacts.
            SendImportData(true, contactInfo, null);
        }

        /// <summary>
        /// Sends the parsed import data, or the given error, under "contactimportsenddata".
        /// </summary>
        private void SendImportData(bool success, ContactView.ContactImportResult result, string error)
        {
            if (success)
            {
                ProcessResponse(Response.CreateNormalResponse("contactimportsenddata", result));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("contactimportsenddata", error));
            }
        }

        /// <summary>
        /// Reads the contacts to export from the provider, sets the file extension to match the
        /// format, writes the file and checks the result.
        /// </summary>
        private void WriteExport(ContactExport.ContactExportRequest request, string fileName)
        {
            try
            {
                List<Contact> mExportList = null;
                List<Group> mGroupList = null;

                // For a selection, the export uses the listed person ids. Otherwise it exports a
                // group, passing the "my contacts" group id, which may be null.
                if (request.type == ContactExport.ContactExportRequest.Type.Selected)
                {
                    List<string> pids = new List<string>();
                    pids.AddRange(request.contacts);

                    // The selected ids are read for the requested account.
                    mExportList = ContactsInfoProvider.GetInstance().GetContactsList(pids, request.account_name);
                }
                else
                {
                    string groupid = null;
                    if (mYGroup != null)
                    {
                        groupid = mYGroup.gid;
                    }
                    // A group export passes the requested group, the account and the "my contacts"
                    // id.
                    mExportList = ContactsInfoProvider.GetInstance().GetContactsList(request.groupID, request.account_name, groupid);
                }
                // Every group is passed to the writer, whatever the account.
                mGroupList = ContactsInfoProvider.GetInstance().GetGroupsList();


                LogEx.TRACE("[Contact]", "ContactsList's Count: " + (mExportList != null ? mExportList.Count : 0));
                LogEx.TRACE("[Contact]", "GroupsList's Count: " + (mGroupList != null ? mGroupList.Count : 0));
                LogEx.TRACE("[Contact]", "Store FileName: " + fileName);
                string filePath = fileName;
                string ext = Path.GetExtension(filePath);
                string default_return = null;
                switch (request.format)
                {
                    case ContactImportExportHelper.Type.Outlook_CSV:
                    case ContactImportExportHelper.Type.Google_CSV:
                    case ContactImportExportHelper.Type.CSV:
                    case ContactImportExportHelper.Type.SmartPhone_CSV:
                        {
                            default_return = ".csv";
                            break;
                        }

                    case ContactImportExportHelper.Type.VCARD:
                        {
                            default_return = ".vcf";
                            break;
                        }

                    default:
                        {
                            // Formats other than CSV and vCard abort the export, and the exception
                            // message is sent to the page.
                            throw new NotSupportedException();
                        }
                }

                // The chosen file name is forced to the extension of the export format, or the
                // extension is appended when the name has none. For example, "list.txt" exported
                // as vCard becomes "list.vcf".
                if (!string.IsNullOrEmpty(ext))
                {
                    filePath = filePath.Replace(ext, default_return);
                }
                else
                {
                    filePath = filePath + default_return;
                }

                // The writer gets the adjusted path, which can differ from the name chosen in the
                // dialog.
                contactImportExport.WriteExportFile(request.format, filePath, mExportList, mGroupList);
                // The file checks have their own handler, so a failure there is reported with the
                // generic export error rather than an exception message.
                try
                {
                    if (File.Exists(filePath))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        // A file shorter than 5 bytes is reported as an empty export.
                        if (fileInfo.Length >= 5)
                        {
                            ProcessResponse(Response.CreateNormalResponse("contactexport", request.format));
                        }
                        else
                        {
                            ProcessResponse(Response.CreateErrorResponse("contactexport", ResourcesContact.Export_Error_EmptyFile));
                        }
                    }
                    else
                    {
                        ProcessResponse(Response.CreateErrorResponse("contactexport", ResourcesContact.Export_Error_NoFile));
                    }
                }
                catch (Exception)
                {
                    ProcessResponse(Response.CreateErrorResponse("contactexport", ResourcesContact.Export_Error));
                }
            }
            catch (Exception exception)
            {
                ProcessResponse(Response.CreateErrorResponse("contactexport", exception.Message));
            }
        }

        /// <summary>
        /// Prepares parsed import data for the phone: it settles accounts, adds memberships and
        /// group flags, then queues one import task. Every failure is reported through
        /// OnImportFinished.
        /// </summary>
        private void AddImportedContactsToPhone(string json)
        {
            try
            {
                // A zero progress row is sent first, so the page shows the import starting before
                // the data is parsed.
                OnImportProgress(this, new ImportProgressEventArgs()
                {
                    Percentage = "0",
                    Speed = null,
                    Title = ResourcesContact.Contact_Importing_Title
                });
                // A JSON null leaves contactInfo null, and reading its lists then throws into the
                // catch.
                ContactView.ContactImportResult contactInfo = JsonConvert.DeserializeObject<ContactView.ContactImportResult>(json);
                List<Contact> contacts = contactInfo.ContactsList;
                List<Group> groups = contactInfo.GroupsList;


                this.mContactStopwatch = new Stopwatch();
                this.mContactStopwatch.Start();

                this.mPerformanceLog = new ContentPerformanceLog(this.mContactStopwatch);
                this.mPerformanceLog.count = (contacts == null ? 0 : contacts.Count);
                this.mPerformanceLog.type = OpreationType.IMPORT_CONTACT;
                // For example, 120 contacts and 3 groups give "Contact:120, Group:3".
                this.mPerformanceLog.message = "Contact:" + this.mPerformanceLog.count + ", Group:" + (groups == null ? 0 : groups.Count);

                if (contacts != null)
                {
                    foreach (Contact contactBasic in contacts)
                    {
                        //此为从excel中导入联系人时,导入联系人账户的处理
                        if (contactBasic != null && contactBasic.person != null)
                        {
                            // Rows tagged with the all-accounts name and the local type are
                            // cleared to no account. Otherwise, a chosen real account overrides
                            // the account stored in the file.
                            if (contactBasic.person.account_name == ContactAccount.ALL_ACCOUNT_NAME && contactBasic.person.account_type == "com.norvitec")
                            {
                                contactBasic.person.account_name = null;
                                contactBasic.person.account_type = null;
                            }
                            else if (contactInfo.account != null
                                     && contactInfo.account.account_name != ContactAccount.ALL_ACCOUNT_NAME &&
                                     contactInfo.account.account_type != "com.norvitec")
                            {
                                contactBasic.person.account_name = contactInfo.account == null
                                                                       ? null
                                                                       : contactInfo.account.account_name;
                                contactBasic.person.account_type = contactInfo.account == null
                                                                       ? null
                                                                       : contactInfo.account.account_type;
                            }
                        }
                    }
                }

                if (groups != null)
                {
                    foreach (Group groupBasic in groups)
                    {
                        if (groupBasic != null)
                        {
                            //此为从EXCEL中导入组的账户信息的处理
                            if (groupBasic.account_name == ContactAccount.ALL_ACCOUNT_NAME &&
                                groupBasic.account_type == "com.norvitec")
                            {
                                groupBasic.account_name = null;
                                groupBasic.account_type = null;
                            }
                            else if (contactInfo.account != null
                                     && contactInfo.account.account_name != ContactAccount.ALL_ACCOUNT_NAME &&
                                     contactInfo.account.account_type != "com.norvitec")
                            {
                                groupBasic.account_name = contactInfo.account == null
                                                              ? null
                                                              : contactInfo.account.account_name;
                                groupBasic.account_type = contactInfo.account == null
                                                              ? null
                                                              : contactInfo.account.account_type;
                            }
                        }
                    }
                }

                int i;
                Contact current;
                if (contacts != null)
                {
                    for (i = 0; i < contacts.Count; i++)
                    {
                        current = contacts[i];
                        // Each imported contact gets the "my contacts" membership for the current
                        // account. This list holds references, so the contact in the list is
                        // updated.
                        EnsureMyContactGroup(ref current);
                    }
                }
                if (contactInfo.group_id != null)
                {
                    // The "star" and "often" pseudo groups are expressed as flags: starred is set
                    // to "1", or the contact count is set to "1", so these contacts pass the
                    // matching filters.
                    if (contactInfo.group_id.Equals("star"))
                    {
                        foreach (Contact contact in contacts)
                        {
                            if (contact != null && contact.person != null)
                            {
                                contact.person.starred = "1";
                            }
                        }
                    }
                    else if (contactInfo.group_id.Equals("often"))
                    {
                        foreach (Contact contact in contacts)
                        {
                            if (contact != null && contact.person != null)
                            {
                                contact.person.times_contacted = "1";
                            }
                        }
                    }
                    else if (!contactInfo.group_id.Equals("all") && !contactInfo.group_id.Equals("nogroup") && contacts != null && contactInfo.group_id !=null)
                    {
                        // Any other group id adds a membership in that group to each contact not
                        // already in it.
                        foreach (Contact contact in contacts)
                        {
                            if (contact != null)
                            {
                                var isInGroup = false;
                                if (contact.groupsMember == null)
                                {
                                    contact.groupsMember = new List<Contact.GroupMember>();
                                    isInGroup = false;
                                }
                                else
                                {
                                    foreach (Contact.GroupMember member in contact.groupsMember)
                                    {
                                        // A contact already in the target group does not get a
                                        // second membership. The check compares member group ids
                                        // against the result of GetGroupNameById.
                                        if (member.group_id == ContactsInfoProvider.GetInstance().GetGroupNameById(contactInfo.group_id))
                                        {
                                            isInGroup = true;
                                            break;
                                        }
                                    }
                                }
                                if (!isInGroup)
                                {
                                    // The new membership carries only the group id; no person id
                                    // is set.
                                    DALMEVIA.PCSuit.Contact.GroupMember groupMember = new DALMEVIA.PCSuit.Contact.GroupMember()
                                        {
                                            group_id = contactInfo.group_id
                                        };
                                    contact.groupsMember.Add(groupMember);
                                }
                            }
                        }
                    }
                }

                // The task gets the prepared lists and reports through OnImportFinished and
                // OnImportProgress.
                var task = new ImportTask2(new ImportTaskItem()
                      {
                          ContactsList = contacts,
                          GroupsList = groups,
                          ImportFinishedCallback = OnImportFinished,
                          ImportProgressEvent = OnImportProgress
                      });
                this.importTaskManager.AddTask(task, true);
            }
            catch (Exception exception)
            {
                // Any failure while the task is being prepared is reported through the normal
                // finish path as a common import error.
                OnImportFinished(ImportStatus.IMPORT_ERROR_COMMON, exception.Message);
            }
        }

        /// <summary>
        /// Wraps each progress event in a progress object flagged as importing and sends it under
        /// "contactimportaddtophone".
        /// </summary>
        private void OnImportProgress(object sender, ImportProgressEventArgs args)
        {
            ContactView.ContactImportProgress progressInfo = new ContactView.ContactImportProgress
                                                               {
                                                                   isImporting = true,
                                                                   importProgressArgs = args
                                                               };
            ProcessResponse(Response.CreateNormalResponse("contactimportaddtophone", progressInfo));
        }

        /// <summary>
        /// Sends the final import result and stops the timer.
        /// </summary>
        private void OnImportFinished(ImportStatus status, string error)
        {
            switch (status)
            {
                case ImportStatus.IMPORT_ERROR_COMMON:
                // Both a common error and the retained-license status are shown as errors. Every
                // other status is a normal finish, with the status and error text passed to the
                // page.
                case ImportStatus.IMPORT_FINISHED_RETAINED_LICENSE:
                    // The error reply carries the task's error text, or the exception message from
                    // the preparation step.
                    ProcessResponse(Response.CreateErrorResponse("contactimportaddtophone", error));
                    break;
                default:

                    // The import timing is logged only if the last performance log belongs to an
                    // import. A contact add in between replaces that log and skips the entry.
                    if (mPerformanceLog != null && mPerformanceLog.type == OpreationType.IMPORT_CONTACT)
                    {
                        mPerformanceLog.RefreshTimeConsume(this.mContactStopwatch);
                        if (mPerformanceLog.device != "other")
                        {
                            UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false);
                        }
                    }
                    ContactView.ContactImportProgress finishedInfo = new ContactView.ContactImportProgress
                                                                       {
                                                                           isImporting = false,
                                                                           finishedStatus = status,
                                                                           finishedErrorString = error
                                                                       };
                    ProcessResponse(Response.CreateNormalResponse("contactimportaddtophone", finishedInfo));
                    break;
            }

            if (mContactStopwatch != null && mContactStopwatch.IsRunning)
            {
                mContactStopwatch.Stop();
            }
        }

        /// <summary>
        /// Returns the contacts that pass the group filter. "all" returns the same list object,
        /// every other filter returns a new list, and a null list gives an empty one.
        /// </summary>
        private List<Contact> FilterByGroup(string groupFilter, ref List<Contact> contacts)
        {
            string groupId = null;
            if (contacts == null)
            {
                return new List<Contact>();
            }
            // "mine" passes the name check but has no case of its own, so it goes to the default
            // branch.
            List<string> fixedGroups = new List<string> { "all", "mine", "star", "often", "hasphone", "nogroup" };
            //// 处理 null
            if (string.IsNullOrEmpty(groupFilter))
            {
                groupId = "all";
            }
            else
            {
                groupId = groupFilter;
            }

            // For example, "abc" becomes "all", while "12" stays as a group id and "star" stays as
            // it is.
            int n = 0;
            // Anything that is neither a fixed filter name nor a number is treated as "all".
            if (!fixedGroups.Contains(groupId) && !int.TryParse(groupId, out n))
            {
                groupId = "all";
            }

            switch (groupId)
            {
                // 全部
                case "all":
                    return contacts;
                // 星标
                case "star":
                    // Only contacts whose starred flag is exactly "1" pass.
                    return contacts.FindAll(contact => contact.person.starred == "1");
                // 常用
                case "often":
                    return contacts.FindAll(contact =>
                                         {
                                             bool result = false;
                                             try
                                             {
                                                 if (contact.person.times_contacted != null)
                                                 {
                                                     // A count that cannot be parsed is treated as zero
                                                     // by the catch block, which keeps the contact out of
                                                     // "often".
                                                     result = int.Parse(contact.person.times_contacted) > 0;
                                                 }
                                             }
                                             catch (Exception)
                                             {
                                                 result = false;
                                             }
                                             return result;
                                         });
                // 有电话
                case "hasphone":
                    return contacts.FindAll(contact =>
                                         {
                                             bool result = false;
                                             try
                                             {
                                                 if (contact.phones != null && contact.phones.Count > 0)
                                                 {
                                                     result = true;
                                                 }
                                             }
                                             catch (Exception)
                                             {
                                                 result = false;
                                             }
                                             return result;
                                         }
                        );
                // 无分组
                case "nogroup":
                    // For example, a contact whose only membership is the "my contacts" group
                    // counts as having no group.
                    return contacts.FindAll(contact =>
                                         {
                                             bool result = false;
                                             try
                                             {
                                                 if (contact.groupsMember == null || contact.groupsMember.Count == 0)
                                                 {
                                                     result = true;
                                                 }
                                                 else if (contact.groupsMember.Count == 1 && mYGroup != null && mYGroup.gid == contact.groupsMember[0].group_id)
                                                 {
                                                     result = true;
                                                 }
                                                 else
                                                 {
                                                     result = false;
                                                 }
                                             }
                                             catch (Exception)
                                             {
                                                 result = false;
                                             }
                                             return result;
                                         });
                // 用户分组
                default:
                    // A contact passes when any of its memberships names the filtered group;
                    // contacts with no memberships never pass.
                    return contacts.FindAll(contact =>
                                         {
                                             if (contact.groupsMember == null || contact.groupsMember.Count == 0)
                                             {
                                                 return false;
                                             }
                                             foreach (Contact.GroupMember member in contact.groupsMember)
                                             {
                                                 // The match is made against the filter held in the
                                                 // list summary, not against the normalized groupId
                                                 // above.
                                                 if (member.group_id == mListSummary.groupFilter)
                                                 {
                                                     return true;
                                                 }
                                             }
                                             return false;
                                         });
            }

        }

        /// <summary>
        /// Turns a contact list into the current page of summaries: fills in request defaults,
        /// filters, sorts, takes one page, fills both page caches and stores the summaries in
        /// mListSummary. The match tables are null for plain listings.
        /// </summary>
        private bool BuildPageSummaries(List<Contact> contacts, Dictionary<Contact, List<SearchMatch>> nameMatchs, Dictionary<Contact, List<List<SearchMatch>>> phoneMatchs, Dictionary<Contact, List<List<SearchMatch>>> emailMatchs)
        {
            // 1. 设置默认参数
            if (mListSummary == null)
            {
                mListSummary = new ContactListSummary(null, null, null, null, null, null, null);
            }

            // 1.1 设置默认页面
            if (string.IsNullOrEmpty(mListSummary.currentPage))
            {
                mListSummary.currentPage = PAGE_NUMBER_DEFAULT.ToString();
            }

            // 1.2  设置默认组
            if (string.IsNullOrEmpty(mListSummary.groupFilter))
            {
                // When no filter is set, or the stored filter names a group that is no longer
                // known, the list falls back to "often" if such an id exists, and otherwise to
                // "all".
                if (this.mID2Groups.ContainsKey("often"))
                {
                    mListSummary.groupFilter = "often";
                }
                else
                {
                    mListSummary.groupFilter = "all";
                }
            }
            // 1.3  如果设置了组,但组不在组列表中...
            else if (!mID2Groups.ContainsKey(mListSummary.groupFilter))
            {
                if (this.mID2Groups.ContainsKey("often"))
                {
                    mListSummary.groupFilter = "often";
                }
                else
                {
                    mListSummary.groupFilter = "all";
                }
            }

            // Search results, identified by a non-null name-match table, are shown as found. Only
            // plain listings go through the group filter.
            List<Contact> temp = (nameMatchs == null) ? FilterByGroup(mListSummary.groupFilter, ref contacts) : contacts;


            // An empty result is still pushed to the page, with zero pages and an empty array, so
            // the list is cleared rather than left stale.
            if (temp == null || temp.Count == 0)
            {
                mListSummary.totalPage = 0.ToString();
                mListSummary.contacts = new ContactSummary[0];
                // The empty result is sent from here, and the callers then send the summary again.
                ProcessResponse(Response.CreateNormalResponse("showcontactsummarys", mListSummary));
                return true;
            }
            // The page count is the hit count divided by the page size, rounded up. For example,
            // 10001 contacts with a page size of 10000 give 2 pages, and 1 contact gives 1 page.
            mListSummary.totalPage = ((int)(Math.Ceiling(1.0 * temp.Count / PAGE_SIZE_DEFAULT))).ToString();
            // With no sort requested, contacts are sorted by name, ascending.
            if (string.IsNullOrEmpty(mListSummary.sort))
            {
                mListSummary.sort = string.Format("{0} {1}", "Contact.Name", "asc");
            }
            ContactsSortClass contactsSortClass = new ContactsSortClass();
            // The sort text is a field followed by a direction. When only a field is given, the
            // direction defaults to ascending and is written back.
            var sorts = mListSummary.sort.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // For example, "Contact.Name desc" splits into a field and a direction, while
            // "Contact.Name" alone is stored back as "Contact.Name asc".
            if (sorts.Length >= 2)
            {
                contactsSortClass.ContactsListSort(ref temp, sorts[0], sorts[1]);
            }
            else
            {
                mListSummary.sort = string.Format("{0} {1}", sorts[0], "asc");
                contactsSortClass.ContactsListSort(ref temp, sorts[0], "asc");
            }

            List<Contact> result = new List<Contact>();
            if (string.IsNullOrEmpty(mListSummary.containContactId))
            {
                // 联系人包括
                result = GetCurrentPage(ref temp);
            }
            else
            {
                // When the request names a contact to reveal, the page that holds that contact is
                // chosen instead of the requested page.
                int finder = temp.FindIndex(IsContainedContact);
                if (finder != -1)
                {
                    // The page number is 1-based. For example, a contact at index 10500 falls on
                    // page 2, which starts at index 10000 and holds at most 10000 entries.
                    mListSummary.currentPage = ((finder / PAGE_SIZE_DEFAULT)+1).ToString();
                    int start = (finder / PAGE_SIZE_DEFAULT) * PAGE_SIZE_DEFAULT;
                    // This is the number of items to take, not an end index, and it is clamped so
                    // the last page may be short. For example, with 10500 contacts, page 2 takes
                    // 500.
                    int end = start + PAGE_SIZE_DEFAULT <= temp.Count ? PAGE_SIZE_DEFAULT : temp.Count - start;
                    result = temp.GetRange(start, end);
                }
                else
                {
                    // 联系人不包括
                    result = GetCurrentPage(ref temp);
                }
            }


            // The page contacts are cached before the summaries are built, and a repeated id keeps
            // the first contact.
            foreach (Contact current in result)
            {
                // Full contacts for the visible page are cached by person id, so show, detail and
                // star requests can answer without querying the phone.
                if (!this.mCurrentPageContacts.ContainsKey(current.person._id))
                {
                    this.mCurrentPageContacts.Add(current.person._id, current);
                }
            }

            List<ContactSummary> sums = new List<ContactSummary>();
            foreach (Contact current in result)
            {
                string id = current.person._id;
                string account_name = current.person.account_name;
                string name = null;
                if (current.name != null)
                {
                    name = current.name.value;
                }

                // The phone text starts as null, so a contact with no numbers shows none.
                string phone = null;
                // Running offset into the joined phone text; it is reset to zero before the
                // e-mails.
                int index = 0;
                List<SearchMatch> nameMatch = new List<SearchMatch>();

                List<SearchMatch> emailMatch = new List<SearchMatch>();

                if (current.phones != null && current.phones.Count > 0)
                {
                    List<string> numbers = new List<string>();
                    for (int i = 0; i < current.phones.Count; i++)
                    {
                        Contact.Phone contactPhone = current.phones[i];
                        // The primary phone is moved to the front of the joined phone text, so the
                        // match offsets of the numbers already added are shifted right by its
                        // length plus one.
                        if (contactPhone._id == current.person.primary_phone_id)
                        {

                            if (phoneMatchs != null)
                            {
                                if (phoneMatchs.ContainsKey(current) && phoneMatchs[current] != null)
                                {
                                    foreach (SearchMatch s in nameMatch)
                                    {
                                        // For example, a match at 0 for an earlier number moves to
                                        // 5 when the primary number has 4 digits.
                                        s.start = s.start + contactPhone.number.Length + 1;
                                    }

                                    if (phoneMatchs[current][i] != null)
                                    {
                                        // Only the first match of each phone is kept, and it is
                                        // stored in the list that is later passed as the phone
                                        // highlights.
                                        nameMatch.Add(new SearchMatch(index + phoneMatchs[current][i][0].start, phoneMatchs[current][i][0].length));
                                    }
                                    // The running offset advances past this number and one
                                    // separator character, so the next number's match positions
                                    // line up with the joined text.
                                    index = index + contactPhone.number.Length + 1;
                                }

                            }
                            // The primary number is placed first and the other numbers keep their
                            // order.
                            numbers.Insert(0, contactPhone.number);

                        }
                        else
                        {
                            if (phoneMatchs != null)
                            {
                                if (phoneMatchs.ContainsKey(current) && phoneMatchs[current] != null)
                                {
                                    if (phoneMatchs[current][i] != null)
                                    {
                                        // Other numbers keep their position, so their matches sit
                                        // at the current running offset.
                                        nameMatch.Add(new SearchMatch(index + phoneMatchs[current][i][0].start, phoneMatchs[current][i][0].length));
                                    }
                                    index = index + contactPhone.number.Length + 1;

                                }

                            }


                            numbers.Add(contactPhone.number);

                        }

                    }
                    // Numbers are joined with a comma and a space, primary number first.
                    phone = (string.Join(", ", numbers.ToArray()));
                }
                string email = null;
                index = 0;
                if (current.emails != null && current.emails.Count > 0)
                {
                    List<string> addresses = new List<string>();
                    Contact.Email contactEmail = null;
                    // First pass: finds the primary e-mail and stops at it.
                    for (int i = 0; i < current.emails.Count; i++)
                    {
                        contactEmail = current.emails[i];
                        // There are two passes: the first emits only the primary e-mail and stops,
                        // and the second emits the rest. This way the primary address always leads
                        // the joined text.
                        if (contactEmail._id == current.person.primary_email_id)
                        {
                            if (emailMatchs != null)
                            {
                                if (emailMatchs.ContainsKey(current) && emailMatchs[current] != null)
                                {
                                    if (emailMatchs[current][i] != null)
                                    {
                                        foreach (SearchMatch n in emailMatchs[current][i])
                                        {
                                            emailMatch.Add(new SearchMatch(index + n.start, n.length));
                                        }

                                    }
                                    // The offset advances by the address length plus one, so later
                                    // e-mail matches are placed after this address.
                                    index = index + contactEmail.address.Length + 1;
                                }

                            }
                            addresses.Add(contactEmail.address);
                            break;
                        }
                    }
                    // Second pass: adds every address that is not the primary one, in list order.
                    for (int i = 0; i < current.emails.Count; i++)
                    {
                        contactEmail = current.emails[i];
                        if (contactEmail._id != current.person.primary_email_id)
                        {
                            if (emailMatchs != null)
                            {
                                if (emailMatchs.ContainsKey(current) && emailMatchs[current] != null)
                                {
                                    if (emailMatchs[current][i] != null)
                                    {
                                        foreach (SearchMatch n in emailMatchs[current][i])
                                        {
                                            emailMatch.Add(new SearchMatch(index + n.start, n.length));
                                        }

                                    }
                                    index = index + contactEmail.address.Length + 1;
                                }

                            }
                            addresses.Add(contactEmail.address);
                        }
                    }

                    // Addresses are joined with a comma and a space, primary address first.
                    email = (string.Join(", ", addresses.ToArray()));
                }
                // A missing starred flag is sent as "0", so the page always receives either the
                // flag as stored or "0".
                string starred = string.IsNullOrEmpty(current.person.starred) ? "0" : current.person.starred;
                // Contacts without memberships get an empty array, never null.
                DALMEVIA.PCSuit.Contact.GroupMember[] groupsMember = (new List<DALMEVIA.PCSuit.Contact.GroupMember>()).ToArray();
                if (current.groupsMember != null)
                {
                    groupsMember = current.groupsMember.ToArray();
                }
                SearchMatch[] name_match = new List<SearchMatch>().ToArray();
                if (nameMatchs != null)
                {
                    if (nameMatchs.ContainsKey(current) && nameMatchs[current] != null)
                    {
                        name_match = nameMatchs[current].ToArray();
                    }

                }

                string nickName = null;
                if ((current != null) && (null != current.nickname))
                {
                    nickName = current.nickname.name;
                    // For a custom nickname type, the label is shown instead of the name.
                    if (current.nickname.type == Contact.NickName.Type.CUSTOM)
                    {
                        nickName = current.nickname.label;
                    }
                }

                string fixedphoto = null;
                if ((current != null) && (current.photos != null))
                {
                    foreach (Contact.Photo photo in current.photos)
                    {
                        // The first photo that has a path is the one used as the list thumbnail.
                        if (photo != null && photo.path != null)
                        {
                            fixedphoto = photo.path;
                            break;
                        }
                    }
                }

                // The match arguments are positional: name matches from the search, then the phone
                // matches gathered in nameMatch, then the e-mail matches, then the photo path.
                ContactSummary summary = new ContactSummary(id, name, phone, email, starred, account_name, nickName, groupsMember, name_match, nameMatch.ToArray(), emailMatch.ToArray(), fixedphoto);
                // Summaries are cached by id the first time only. A repeated id keeps its first
                // summary but is still added to the page list.
                if (!mCurrentPageSummarys.ContainsKey(summary.id))
                {
                    this.mCurrentPageSummarys.Add(summary.id, summary);
                }
                sums.Add(summary);
            }

            // The summaries of this page replace any earlier ones in the list summary that is sent
            // to the page.
            this.mListSummary.contacts = new List<ContactSummary>(sums).ToArray();
            return true;
        }

        /// <summary>
        /// Returns one page of the sorted list. For example, with 25000 contacts and page 3, it
        /// takes indexes 20000 to 24999, which is 5000 items.
        /// </summary>
        private List<Contact> GetCurrentPage(ref List<Contact> contacts)
        {
            // A requested page past the last one is pulled back to the last page, for example
            // after deletions have shrunk the list.
            if (int.Parse(mListSummary.currentPage) > int.Parse(mListSummary.totalPage))
            {
                mListSummary.currentPage = mListSummary.totalPage;
            }
            // The start offset for a 1-based page. For example, page 3 starts at 20000.
            int start = PAGE_SIZE_DEFAULT * (int.Parse(mListSummary.currentPage) - 1);
            // The count is clamped so GetRange never reads past the end of the list.
            int end = start + PAGE_SIZE_DEFAULT <= contacts.Count ? PAGE_SIZE_DEFAULT : contacts.Count - start;
            // The second argument is a count, not an end index.
            return contacts.GetRange(start, end);
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// Predicate for FindIndex in BuildPageSummaries, matching the contact that the request
        /// asks to reveal.
        /// </summary>
        private bool IsContainedContact(Contact contact)
        {
            // Ids are compared without regard to case.
            return string.Compare(contact.person._id, mListSummary.containContactId, true) == 0;
        }

        /// <summary>
        /// Registers a group under its name. Groups with an empty name are skipped, so the rename
        /// check in EditGroup never sees them.
        /// </summary>
        private void AddGroupName(ContactGroup group)
        {
            if (string.IsNullOrEmpty(group.gname))
            {
                return;
            }
            // Several groups may share a name across accounts, so each name maps to a list.
            if (mName2Groups.ContainsKey(group.gname))
            {
                if (mName2Groups[group.gname] == null)
                {
                    mName2Groups[group.gname] = new List<ContactGroup>();
                }
                mName2Groups[group.gname].Add(group);
            }
            else
            {
                List<ContactGroup> temp = new List<ContactGroup>();
                temp.Add(group);
                mName2Groups.Add(group.gname, temp);
            }
        }

        /// <summary>
        /// Unregisters one group from its name entry. Contains and Remove use ContactGroup
        /// equality, so the group passed in has to match the stored one.
        /// </summary>
        private void RemoveGroupName(ContactGroup group)
        {
            if (mName2Groups.ContainsKey(group.gname))
            {
                if (mName2Groups[group.gname] != null)
                {
                    if (mName2Groups[group.gname].Contains(group))
                    {
                        mName2Groups[group.gname].Remove(group);
                    }
                }
                // A name whose group list is empty is removed from the map, so ContainsKey
                // reflects only the names still in use.
                if (mName2Groups[group.gname] == null || mName2Groups[group.gname].Count == 0)
                {
                    mName2Groups.Remove(group.gname);
                }
            }
        }

        private bool IsValidEmail(string email)
        {
            // The pattern is not anchored, so any text that contains an address-like part passes.
            string emailPatternStrict = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
            Regex rEmail = new Regex(emailPatternStrict);
            Match mEmail = rEmail.Match(email);
            return mEmail.Success;
        }

        private void ConvertPhotoPath(Contact.Photo photo, bool toUri)
        {
            if (photo != null && !string.IsNullOrEmpty(photo.path))
            {
                if (toUri)
                {
                    photo.path = photo.path.Replace('\\', '/');
                    if (!photo.path.Contains("file:///"))
                    {
                        photo.path = string.Format("file:///{0}", photo.path);
                    }
                }
                else
                {
                    if (photo.path.Contains("file:///"))
                    {
                        photo.path = photo.path.Substring(8);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 切换模式
        /// </summary>
        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
          
        }

        /// <summary>
        /// Holds an export file type, group id and path; the file type starts at -1.
        /// </summary>
        private class ExportTarget
        {
            public int ExportFileType;
            public string Group_id;
            public string path;

            public ExportTarget()
            {
                ExportFileType = -1;
            }
        }

        /// <summary>
        /// Carries parsed import data to the page and back: the contact and group lists, plus the
        /// target group id and account that the page adds before "contactimportaddtophone".
        /// </summary>
        private class ContactImportResult
        {
            public List<Contact> ContactsList;
            /// <summary>
            /// Target group of an import. "star", "often", "all" and "nogroup" are handled as
            /// special values in AddImportedContactsToPhone.
            /// </summary>
            public string group_id;
            public List<Group> GroupsList;
            /// <summary>
            /// Account chosen on the page. A real account overrides the account stored with each
            /// imported row.
            /// </summary>
            public ContactAccount account;
        }

        /// <summary>
        /// Work item state for ImportFilesWorker, holding the paths chosen in the dialog.
        /// </summary>
        private class ContactFileImportRequest
        {
            public string[] Files;
        }

        /// <summary>
        /// Sent under "contactimportaddtophone" both for progress and for the final result;
        /// isImporting tells the page which kind it is.
        /// </summary>
        private class ContactImportProgress
        {
            public bool isImporting;
            public string finishedErrorString;
            public ImportStatus finishedStatus;
            public ImportProgressEventArgs importProgressArgs;

            /// <summary>
            /// The defaults describe an import still in progress.
            /// </summary>
            public ContactImportProgress()
            {
                isImporting = true;
                // Until a finish is reported, a progress object carries the retained-license
                // status by default.
                finishedStatus = ImportStatus.IMPORT_FINISHED_RETAINED_LICENSE;
            }
        }

        /// <summary>
        /// Holds a list of relations to add and a list to remove.
        /// </summary>
        private class GroupMemberChanges
        {
            public List<SNS_Relation> ToAdd;
            public List<SNS_Relation> ToRemove;
        }
    }

    #endregion
}
