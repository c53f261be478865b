/*
 * Serves the device's contact, group and account lists to callers through one shared adapter
 * instance. It answers from the contacts cache when the cache holds data, and otherwise starts a
 * background query. GetContacts registers each caller's contact and progress callbacks and returns
 * cached lists at once when there are any. Otherwise it marks the cache as GOTTING, starts a
 * ten-second timer and queues InitTableName on the thread pool. InitTableName picks the data
 * tables for the device API level and, by contact count, gives the query model one of two result
 * handlers, which pass results to the registered callbacks and then drop them. Refresh and
 * DoNetworkTaskCancellation reset the cache state so that a later GetContacts starts over.
 */
namespace DALMEVIA.PCSuit
{
    using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
    using CoreUtils.Common;
    using Newtonsoft.Json;
    using DALMEVIA.PCSuit.CloudServer;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit;
    using DALMEVIA.PCSuit.UserLog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using DALMEVIA.PCSuit.Properties;
    using DALMEVIA.PCSuit.UserLog;
    using Type = CoreUtils.Consts.AndroidDataTables.Type;
    using APILevel = CoreUtils.Consts.AndroidOS.APILevel;
    using DALMEVIA.PCSuit.UserLog.Data;

    /// <summary>
    /// Class for a Quaries of All Contacts
    /// </summary>
    public class AllContactQueryAdapter : AdapterParent
    {
        /// <summary>
        /// Timer interval in milliseconds. A fetch still marked GOTTING after 10 seconds is flagged
        /// as timed out, and GetContacts or Refresh may then start a new one.
        /// </summary>
        private const int MAXFRESHGETTIME = 10000;
        /// <summary>
        /// Callbacks of the fetch in progress. AllGetContacts drops them once the cache reports
        /// GOTTEN, and AllGetContactsForUserLog drops each one after its single call.
        /// </summary>
        private List<GetContactsCallback> getContactsCallback = null;
        private List<ProgressCallBack> showProgressCallBack = null;
        /// <summary>
        /// Callbacks queued by GetContacts while the API level is still Unknown.
        /// InitGetContactsWaitingList moves them into the active lists when the next fetch starts.
        /// </summary>
        private List<GetContactsCallback> getContactsCallbackWaiting = null;
        private List<ProgressCallBack> showProgressCallbackWaiting = null;
        private ContactQueryDataModel contactQueryAllDataModel = null;

        /// <summary>
        /// Timer for detecting timeout
        /// </summary>
        private System.Timers.Timer mTimer;

        /// <summary>
        /// Whether timer timeout or not
        /// </summary>
        private volatile bool mTimerTimeout = false;

        /// <summary>
        /// Object of Global Exception
        /// </summary>
        private GlobalException globalException;

        /// <summary>
        /// Information provider of Contants
        /// </summary>
        private ContactsInfoProvider infoProvider;

        /// <summary>
        /// Whether contacts and groups is empty or not
        /// </summary>
        private static bool isContactsGroupsEmpty = false;

        /// <summary>
        /// Instance of this class
        /// </summary>
        private static AllContactQueryAdapter instance = null;

        /// <summary>
        /// Init the callback function lists
        /// </summary>
        private void InitCallbackFunctions()
        {
            // Each call replaces the lists with new empty ones, which is how
            // DoNetworkTaskCancellation drops every registered and waiting callback.
            this.getContactsCallback = new List<GetContactsCallback>();
            this.showProgressCallBack = new List<ProgressCallBack>();
            this.getContactsCallbackWaiting = new List<GetContactsCallback>();
            this.showProgressCallbackWaiting = new List<ProgressCallBack>();
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        private AllContactQueryAdapter()
                   : base()
        {
            this.globalException = GlobalException.GetInstance();
            this.contactQueryAllDataModel = ContactQueryDataModel.GetInstance();
            this.infoProvider = ContactsInfoProvider.GetInstance();
            this.InitCallbackFunctions();

            // AutoReset is false, so the timer fires once per Start. OnTimedEvent then sets
            // mTimerTimeout, which lets GetContacts and Refresh pass the GOTTING guard and begin a
            // new fetch.
            this.mTimer = new System.Timers.Timer(MAXFRESHGETTIME);
            this.mTimer.AutoReset = false;
            this.mTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
        }

        /// <summary>
        /// Handle the timeout event
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Elapsed event args</param>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, hence the volatile flag. The flag stays set until
            // GetContacts clears it when it starts the next fetch.
            this.mTimerTimeout = true;
            this.mTimer.Stop();
        }

        /// <summary>
        /// Cancel the data replying from the device
        /// </summary>
        public override void DoNetworkTaskCancellation()
        {
            // Stops the model's connection, forgets all callbacks, sets the API level back to
            // Unknown and marks the cache GOTTEN, so no fetch counts as in flight. Until the level
            // is set again, GetContacts only queues callers.
            this.contactQueryAllDataModel.StopNetworkConnection();
            this.InitCallbackFunctions();
            SetAPILevel(APILevel.Unknown);
            CacheContactsSyn.GetInstance().SetCacheStatus(CacheStatus.GOTTEN);
        }

        /// <summary>
        /// Processing the data received from the device
        /// </summary>
        /// <param name="data">Data received</param>
        public override void OnDataReceived(byte[] data)
        {
        }

        /// <summary>
        /// Processing the data received error
        /// </summary>
        /// <param name="messageId">Message identifer</param>
        public override void OnDataReceivedError(int messageId)
        {
        }

        /// <summary>
        /// Processing the data sent out
        /// </summary>
        /// <param name="messageId">Message identifer</param>
        public override void OnDataSent(int messageId)
        {
        }

        /// <summary>
        /// Processing the data sent error
        /// </summary>
        /// <param name="messageId">Message identifer</param>
        public override void OnDataSendError(int messageId)
        {
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public override void Refresh()
        {
            // Resets only when no fetch is in flight or the last one timed out. During an active
            // GOTTING fetch a refresh does nothing.
            if (CacheContactsSyn.GetInstance().GetCacheStatus() != CacheStatus.GOTTING || this.mTimerTimeout)
            {
                isContactsGroupsEmpty = false;
                // Start does not clear mTimerTimeout, so after a timeout the flag stays true until
                // GetContacts begins the next fetch.
                this.mTimer.Start();
                // Null contact, group and account lists are handed to the cache. With
                // isContactsGroupsEmpty cleared above, GetContacts takes its query branch whenever
                // the cache then returns null for both contacts and groups.
                CacheContactsSyn.GetInstance().ReplaceExistList(null, null, null, null);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AllContactQueryAdapter()
        {
            try
            {
                // Any exception is swallowed here, since an unhandled exception thrown from a
                // finalizer would terminate the process.
                AdapterWatcher.GetInstance().RemoveAdapterItem(AllContactQueryAdapter.instance);
                this.mTimer.Dispose();
            }
            catch (Exception)
            { 
                // Do nothing and return with "dispose";
            }
        }

        /// <summary>
        /// Get the object of instance
        /// </summary>
        /// <returns>object of instance</returns>
        public static AllContactQueryAdapter GetInstance()
        {
            // Lazily creates the instance on first use and registers it with AdapterWatcher once.
            // Later calls return the same object.
            if (instance == null)
            {
                instance = new AllContactQueryAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }

            return instance;
        }

        /// <summary>
        /// Get contacts excluding enterprise contacts
        /// </summary>
        /// <param name="contactsCount">Contact number</param>
        /// <param name="func">GetContactsCallback func</param>
        /// <param name="progressCallBack">Progress call back</param>
        /// <returns>Whether it is successful to GetContacts or not</returns>
        public bool GetContacts(int contactsCount, GetContactsCallback func, ProgressCallBack progressCallBack)
        {
            try
            {
                // All three lists are read before the callbacks are registered. Only the contacts
                // and groups lists decide below whether the cache can answer right away.
                List<Contact> conList = CacheContactsSyn.GetInstance().GetContactsList();
                List<Group> grpList = CacheContactsSyn.GetInstance().GetGroupsList();
                List<ContactAccount> accountList = CacheContactsSyn.GetInstance().GetContactAccountsList();

                // With the API level still Unknown, callbacks are parked in the waiting lists and
                // false is returned without calling them. They join the active lists when a later
                // call starts a fetch.
                if (apiLevel == APILevel.Unknown)
                {
                    if (!this.getContactsCallbackWaiting.Contains(func))
                    {
                        this.getContactsCallbackWaiting.Add(func);
                    }

                    if (!this.showProgressCallbackWaiting.Contains(progressCallBack))
                    {
                        this.showProgressCallbackWaiting.Add(progressCallBack);
                    }

                    return false;
                }
                else if (this.showProgressCallBack != null && progressCallBack != null && !this.showProgressCallBack.Contains(progressCallBack))
                {
                    // Only non-null progress callbacks are registered on this path.
                    this.showProgressCallBack.Add(progressCallBack);
                }
                // A func that is already registered is not added twice, so repeated calls during
                // one fetch still produce one notification per result.
                if (this.getContactsCallback != null && !this.getContactsCallback.Contains(func))
                {
                    this.getContactsCallback.Add(func);
                }

                LogEx.TRACE("[Contact]", "Trace from Model: Invoke GetContacts");

                // if cache contactsList isnot null, return cache contactsList
                if (conList != null || grpList != null || isContactsGroupsEmpty)
                {
                    LogEx.TRACE("[Contact]", "Trace from Model: Return cache contactsList");
                    try
                    {
                        // Answers at once with whatever the cache holds and its current status.
                        // isContactsGroupsEmpty lets this path serve a device whose fetch finished
                        // with no contacts and no groups, where both lists stay null.
                        if (null != func)
                        {
                            func(null, conList, grpList, accountList, CacheContactsSyn.GetInstance().GetCacheStatus());
                        }
                    }
                    catch (Exception e)
                    {
                        LogEx.ERROR("[Contact]", e.Message + e.StackTrace);
                    }

                    // Once the cache is GOTTEN this answer is final, so func is dropped from the
                    // active list. While the cache is still GOTTING, func stays registered and
                    // will also receive the query results.
                    if (CacheContactsSyn.GetInstance().GetCacheStatus() == CacheStatus.GOTTEN)
                    {
                        if (this.getContactsCallback != null)
                        {
                            if (this.getContactsCallback.Contains(func))
                            {
                                this.getContactsCallback.Remove(func);
                            }
                        }
                    }

                    if (progressCallBack != null)
                    {
                        try
                        {
                            progressCallBack(null, -1);
                        }
                        catch (Exception e)
                        {
                            LogEx.ERROR("[Contact]", e.Message + e.StackTrace);
                        }
                    }

                    return true;
                }
                else
                {
                    // Only one fetch runs at a time. A new one starts when the cache is not
                    // GOTTING, or when the timer has flagged the running one as stalled. Otherwise
                    // func stays registered, is served by the fetch already under way, and false
                    // is returned.
                    if (CacheContactsSyn.GetInstance().GetCacheStatus() != CacheStatus.GOTTING || this.mTimerTimeout)
                    {
                        this.mTimerTimeout = false;
                        // The status is set before the worker is queued, so callers arriving
                        // meanwhile see GOTTING and do not start a second query.
                        CacheContactsSyn.GetInstance().SetCacheStatus(CacheStatus.GOTTING);
                        // Stop followed by Start restarts the full 10-second window for this
                        // fetch.
                        this.mTimer.Stop();
                        this.mTimer.Start();
                        LogEx.TRACE("[Contact]", "GetContacts command sent");
                        // Callers parked while the API level was Unknown are merged into the
                        // active lists before the worker runs, so this fetch notifies them.
                        InitGetContactsWaitingList();
                        // contactsCount is boxed as the work item state. InitTableName(object)
                        // unboxes it to choose between the large-count and small-count result
                        // handlers.
                        System.Threading.ThreadPool.QueueUserWorkItem(InitTableName, contactsCount);
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Contact]", e.Message + e.StackTrace);
            }

            // False is returned when a query was started, when one is already running, and when an
            // exception occurred. Results then arrive only through func.
            return false;
        }

        /// <summary>
        /// Cancel get contact
        /// </summary>
        public void CancelGetContacts()
        {
            // Only asks the model to cancel. Registered callbacks, the API level and the cache
            // status are left as they are, unlike in DoNetworkTaskCancellation.
            if (this.contactQueryAllDataModel != null)
            {
                this.contactQueryAllDataModel.CancelingQuery();
            }
        }

        /// <summary>
        /// Init get Contacts Waiting List
        /// </summary>
        private void InitGetContactsWaitingList()
        {
            if (this.getContactsCallback != null && this.getContactsCallbackWaiting != null)
            {
                // Entries already in the active list are skipped. The waiting list is then
                // emptied, so each entry is moved only once.
                foreach (GetContactsCallback getContactsCallbackFunction in this.getContactsCallbackWaiting)
                {
                    if (!this.getContactsCallback.Contains(getContactsCallbackFunction))
                    {
                        this.getContactsCallback.Add(getContactsCallbackFunction);
                    }
                }

                this.getContactsCallbackWaiting.Clear();
            }


            if (this.showProgressCallBack != null && this.showProgressCallbackWaiting != null)
            {
                foreach (ProgressCallBack showProgressCallBackFunction in this.showProgressCallbackWaiting)
                {
                    if (!this.showProgressCallBack.Contains(showProgressCallBackFunction))
                    {
                        this.showProgressCallBack.Add(showProgressCallBackFunction);
                    }
                }

                this.showProgressCallbackWaiting.Clear();
            }
        }

        /// <summary>
        /// Get contacts excluding enterprise contacts
        /// </summary>
        /// <param name="func">GetContactsCallback func</param>
        /// <param name="progressCallBack">Progress call back</param>
        /// <returns>Whether it is successful to GetContact or not</returns>
        public bool GetContacts(GetContactsCallback func, ProgressCallBack progressCallBack)
        {
            int count = 0;
            // The contact count from the device system info steers the handler choice in
            // InitTableName. Without system info the count is 0, which selects the small-count
            // path.
            DeviceSystemInfo devSysInfo = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            if (devSysInfo != null)
            {
                count = devSysInfo.contactCount;
            }

            return this.GetContacts(count, func, progressCallBack);
        }

        /// <summary>
        /// Get contact info
        /// </summary>
        /// <param name="pID">Contact id</param>
        /// <param name="func">Callback func to return the contact information</param>
        /// <returns>Whether it is successful to GetContact or not</returns>
        public bool GetContactInfo(string pID, GetContactInfoCallback func)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke GetContactInfo");
            List<Contact> conList = CacheContactsSyn.GetInstance().GetContactsList();
            if (conList != null)
            {
                // Linear search by person._id, where only the first match is reported. If the
                // cache has contacts but none matches, func is not called, yet true is still
                // returned.
                foreach (Contact contact in conList)
                {
                    if (null != contact.person && contact.person._id == pID)
                    {
                        func(null, contact);
                        break;
                    }
                }
            }
            else
            {
                // A null contacts list means nothing is cached, and this is reported through the
                // Contact_Not_Exist resource message.
                func(Properties.ResourcesContact.Contact_Not_Exist, null);
            }

            return true;
        }

        /// <summary>
        /// Refresh contact list
        /// </summary>
        /// <param name="func">GetContactsCallback func</param>
        /// <param name="progressCallBack">Progress call back</param>
        /// <returns>Whether it is successful to RefreshContact or not</returns>
        public bool RefreshContacts(GetContactsCallback func, ProgressCallBack progressCallBack)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke RefreshContacts");
            int count = 0;
            // The count is taken before Refresh hands null lists to the cache, so it reflects the
            // contacts held before the refresh. For example, 300 cached contacts send the refetch
            // down the large-count path, and 0 sends it down the small one.
            List<Contact> conList = CacheContactsSyn.GetInstance().GetContactsList();
            if (conList != null)
            {
                count = conList.Count;
            }

            // Refresh runs first so the cache reset and the cleared empty flag are in place before
            // GetContacts decides between answering from the cache and querying.
            this.Refresh();
            return this.GetContacts(count, func, progressCallBack);
        }

        /// <summary>
        /// Init table name list
        /// </summary>
        /// <returns>The table name list</returns>
        private List<Type> InitTableName()
        {
            List<Type> list = new List<Type>();
            // Levels 3 and 4 use the Contact, ContactEmail, ContactIm, ContactOrg, ContactPhoto,
            // ContactPhone and ContactCall tables. Any other level uses PhoneInfo, DataInfo,
            // DataOrganization, DataImage and GroupsV2. Both sets add ContactsAccount and
            // ContactsAccountMine.
            switch (apiLevel)
            {
                case APILevel.Level3:
                case APILevel.Level4:
                    list.Add(Type.Contact);
                    list.Add(Type.ContactEmail);
                    list.Add(Type.ContactIm);
                    list.Add(Type.ContactOrg);
                    list.Add(Type.ContactPhoto);
                    list.Add(Type.ContactPhone);
                    list.Add(Type.ContactCall);

                    list.Add(Type.ContactsAccount);
                    list.Add(Type.ContactsAccountMine);
                    break;
                default:
                    list.Add(Type.PhoneInfo);
                    list.Add(Type.DataInfo);
                    list.Add(Type.DataOrganization);
                    list.Add(Type.DataImage);
                    list.Add(Type.GroupsV2);
                    
                    list.Add(Type.ContactsAccount);
                    list.Add(Type.ContactsAccountMine);
                    break;
            }

            return list;
        }

        /// <summary>
        /// Init table name list
        /// </summary>
        /// <param name="state">input object</param>
        private void InitTableName(object state)
        {
            LogEx.TRACE("[Contact]", "Trace from Model: Invoke InitTableName");

            try
            {
                LogEx.TRACE("[Contact]", "Query Start Time: " + DateTime.Now.ToString());
                List<Type> list = InitTableName();

                // The state is the int queued by GetContacts, so this unboxing cast matches what
                // was boxed.
                int contactCount = (int)state;

                // An API level whose numeric value is below 3 stops the query here. The exception
                // goes to GlobalException through the catch below, and the cache stays GOTTING
                // until the timer allows a retry.
                if ((int)apiLevel < 3)
                {
                    throw new Exception(Resources.Error_Input_Para);
                }
                else
                {
                    // More than 250 contacts go to AllGetContacts, which keeps callbacks
                    // registered until the cache reports GOTTEN. 250 or fewer go to
                    // AllGetContactsForUserLog, which calls each callback once and drops it. For
                    // example, 251 takes the first path and 250 the second. The last argument is
                    // false for the first path and true for the second.
                    if (contactCount > 250)
                    {
                        this.contactQueryAllDataModel.Query(list, this.AllGetContacts, this.showProgressCallBack, false);
                    }
                    else
                    {
                        this.contactQueryAllDataModel.Query(list, this.AllGetContactsForUserLog, this.showProgressCallBack, true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Contact]", "Exception catch from InitTableName in Contacts Query Adapter");
                // Failures are passed to GlobalException, and the registered callbacks are not
                // called on this path.
                this.globalException.Handle(ex);
            }
        }

        /// <summary>
        /// Show progress
        /// </summary>
        /// <param name="msg">info</param>
        /// <param name="progress">progress[-1~100]</param>
        private void ShowProgress(string msg, int progress)
        {
            if (this.showProgressCallBack != null)
            {
                for (int j = 0; j < this.showProgressCallBack.Count; j++)
                {
                    if (null != this.showProgressCallBack[j])
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Invoke the function to get contacts
        /// </summary>
        /// <param name="msg">information</param>
        /// <param name="returnContacts">Contacts list</param>
        /// <param name="returnGroups">Group list</param>
        private void GetContactsFunctionInvoke(string msg, List<Contact> returnContacts, List<Group> returnGroups, List<ContactAccount> returnAccounts)
        {
            // Each callback is wrapped separately, so an exception from one does not stop the
            // others. Null entries are skipped, and each callback receives the cache status read
            // at the moment of its call.
            for (int i = 0; i < this.getContactsCallback.Count; i++)
            {
                if (null != this.getContactsCallback[i])
                {
                    try
                    {
                        this.getContactsCallback[i](msg, returnContacts, returnGroups, returnAccounts, CacheContactsSyn.GetInstance().GetCacheStatus());
                    }
                    catch (Exception e)
                    {
                        LogEx.ERROR("[Contact]", e.Message + e.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Get contacts
        /// </summary>
        /// <param name="msg">information</param>
        /// <param name="returnContacts">Contacts list</param>
        /// <param name="returnGroups">Group list</param>
        /// <param name="returnContactAccounts">Contact account list</param>
        private void AllGetContacts(string msg, List<Contact> returnContacts, List<Group> returnGroups, List<ContactAccount> returnContactAccounts, CacheStatus cacheStatus)
        {
            // The status is read once and used by every branch below, so a change while callbacks
            // run does not alter this pass.
            CacheStatus cache = CacheContactsSyn.GetInstance().GetCacheStatus();

            if (this.getContactsCallback != null)
            {
                // Any non-null contacts or groups count as data and are forwarded as received. The
                // progress message uses 0 when contacts are null.
                if (returnContacts != null || returnGroups != null)
                {
                    isContactsGroupsEmpty = false;
                    this.GetContactsFunctionInvoke(msg, returnContacts, returnGroups, returnContactAccounts);
                    if (returnContacts == null)
                    {
                        ShowProgress(0 + ResourcesContact.Contact_Query_Progressing, -1);
                    }
                    else
                    {
                        ShowProgress(returnContacts.Count + ResourcesContact.Contact_Query_Progressing, -1);
                    }
                    LogEx.TRACE("[Contact]", "Trace from Model: Set ContacsList and GroupsList;");
                }
                else
                {
                    // Both lists null with the cache GOTTEN means the device returned no contacts
                    // or groups. The flag is set so later GetContacts calls answer from the cache
                    // instead of querying again, and callbacks get the cached lists with a null
                    // message.
                    if (this.getContactsCallback != null && returnContacts == null && cache == CacheStatus.GOTTEN && returnContacts == null)
                    {
                        List<Contact> contactsList = CacheContactsSyn.GetInstance().GetContactsList();
                        List<Group> groupsList = CacheContactsSyn.GetInstance().GetGroupsList();
                        List<ContactAccount> accountsList = CacheContactsSyn.GetInstance().GetContactAccountsList();
                        isContactsGroupsEmpty = true;
                        this.GetContactsFunctionInvoke(null, contactsList, groupsList, accountsList);
                    }
                    else if (this.getContactsCallback != null && returnContacts == null && cache != CacheStatus.GOTTEN)
                    {
                        // Nothing was returned and the fetch is not finished, so no callback is
                        // called and all of them stay registered for a later pass.
                        LogEx.ERROR("[Contact]", "Return contacts is null, not need to call back");
                        LogEx.WARN("[Contact]", "returnContacts is null");
                        LogEx.WARN("[Contact]", "Trace from Model: getContactsCallback function isnot null");
                    }
                    else if (this.getContactsCallback != null && returnContacts == null && cache == CacheStatus.GOTTEN)
                    {
                        LogEx.TRACE("[Contact]", "All contacts get back");
                    }
                }
            }
            else
            {
                LogEx.WARN("[Contact]", "Trace from Model: getContactsCallback function is null");
            }

            // Once the cache is GOTTEN the fetch is complete. A user log is built from the
            // returned contacts, the callback list is emptied so this round's callers are not
            // called again, and progress is closed with -1.
            if ((cache == CacheStatus.GOTTEN) && this.getContactsCallback != null)
            {
                //UserLog Start
                ContactLog contactLog = DataLogHelper.GenerateContactLog(returnContacts);
                // The log item pairs the ContactLog class name with its Json.NET serialization.
                UserActionLog.GetInstance().AddLog(new LogDataItem(contactLog.GetClassName(), JsonConvert.SerializeObject(contactLog)), false);
                //UserLog End

                this.getContactsCallback.Clear();
                if (this.showProgressCallBack != null)
                {
                    ShowProgress(null, -1);
                }
            }
            else
            {
                // Until the cache is GOTTEN, each pass logs msg as an error, including passes that
                // delivered data.
                LogEx.ERROR("[Contact]", msg);
            }
        }

        /// <summary>
        /// Get contacts
        /// </summary>
        /// <param name="msg">information</param>
        /// <param name="returnContacts">Contacts list</param>
        /// <param name="returnGroups">Group list</param>
        /// <param name="returnContactAccounts">Contact account list</param>
        private void AllGetContactsForUserLog(string msg, List<Contact> returnContacts, List<Group> returnGroups, List<ContactAccount> returnContactAccounts, CacheStatus cacheStatus)
        {
            //UserLog Start
            ContactLog contactLog = DataLogHelper.GenerateContactLog(returnContacts);
            // The user log is written before any callback runs and on every call, including when
            // returnContacts is null.
            UserActionLog.GetInstance().AddLog(new LogDataItem(contactLog.GetClassName(), JsonConvert.SerializeObject(contactLog)), false);
            //UserLog End

            if (this.getContactsCallback != null && returnContacts != null)
            {
                // i is never incremented. Each pass calls the entry at index 0 and then removes
                // it, so the loop drains the list and each callback in it is called once.
                for (int i = 0; i < this.getContactsCallback.Count; )
                {
                    if (null != this.getContactsCallback[i])
                    {
                        this.getContactsCallback[i](null, returnContacts, returnGroups, returnContactAccounts, CacheContactsSyn.GetInstance().GetCacheStatus());
                    }

                    this.getContactsCallback.Remove(this.getContactsCallback[i]);
                }

                // Unlike AllGetContacts, this path empties the callback list whatever the cache
                // status is.
                ShowProgress(null, -1);

                LogEx.TRACE("[Contact]", "Trace from Model: Set ContacsList and GroupsList;");
            }
            else if (this.getContactsCallback != null && returnContacts == null)
            {
                // Same draining loop, but callbacks receive null contacts, groups and accounts
                // along with the current cache status, so callers must handle null lists.
                for (int i = 0; i < this.getContactsCallback.Count;)
                {
                    if (null != this.getContactsCallback[i])
                    {
                        this.getContactsCallback[i](null, null, null, null, CacheContactsSyn.GetInstance().GetCacheStatus());
                    }

                    this.getContactsCallback.Remove(this.getContactsCallback[i]);
                }

                ShowProgress(null, -1);
                LogEx.WARN("[Contact]", "returnContacts is null");
                LogEx.WARN("[Contact]", "Trace from Model: getContactsCallback function isnot null");
            }
            else
            {
                LogEx.WARN("[Contact]", "Trace from Model: getContactsCallback function is null");
            }
        }
    }
}
