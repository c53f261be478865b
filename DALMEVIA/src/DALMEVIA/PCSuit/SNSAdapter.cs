/*
 * Keeps social-network (SNS) accounts, friends and bindings in step between a cloud model and a
 * phone model, through one shared instance. The phone model exists only when the device reports
 * the SNS provider as installed. Each public operation claims a single busy flag through
 * SetCallBack and stores its arguments in fields. It then runs as a chain of steps: cloud calls
 * report back through a delegate, while phone steps subscribe to a completion event, unsubscribe
 * on entry and start the next step. A chain reports through DoCallBack, or through the auto-bind
 * callback, and clears the flag first, so any request made while a chain runs is refused. Account
 * edits, removals, uploads and auto-bind read CloudSnsData and PhoneSnsData, which RefreshSNS
 * fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using DALMEVIA.PCSuit.Cache;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Derives from AdapterParent and overrides its network and refresh hooks; the private
    /// constructor forces callers through GetInstance.
    /// </summary>
    public class SNSAdapter : AdapterParent
    {
        /// <summary>
        /// Completion signature for DoAutoBind; on success the dictionary holds one entry per cloud
        /// account keyed "type_login", and on failure it is null.
        /// </summary>
        public delegate void AdapterAutoBindCallback(bool done, int code, String msg, Dictionary<String, DALMEVIA.PCSuit.Model.AutoBindsInfo> autobind);

        /// <summary>
        /// Completion signature for every other operation: a done flag, a code (0 on success, the
        /// cloud code or -1 on failure) and a text message.
        /// </summary>
        public delegate void AdapterOperCallback(bool done, int code, String msg);

        /// <summary>
        /// Set by SetCallBack when an operation starts and invoked by DoCallBack when its chain
        /// ends.
        /// </summary>
        private SNSAdapter.AdapterOperCallback OperationDoneCB;

        /// <summary>
        /// Set by DoAutoBind and invoked directly by its steps, because its signature differs from
        /// AdapterOperCallback.
        /// </summary>
        private SNSAdapter.AdapterAutoBindCallback AutoBindDoneCB;

        /// <summary>
        /// Busy flag shared by all operations, DoAutoBind included, which sets it without
        /// SetCallBack; while true, new requests get their own callback with code -1.
        /// </summary>
        public bool DoingOperation;

        /// <summary>
        /// Name of the running operation, used in refusal and refresh messages; reset to an empty
        /// string when an operation finishes.
        /// </summary>
        public String OperationName;

        /// <summary>
        /// Fixed at construction from the device system info; when false, snsPhoneModel stays null,
        /// and phone steps are skipped or the operation is refused.
        /// </summary>
        private bool HasPhoneModel;

        /// <summary>
        /// Set true when RefreshSNS completes, either cloud only or after the full merge; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool HasRefreshed;

        /// <summary>
        /// Source of every cloud call; it keeps its own copy of the data, which the public getters
        /// read.
        /// </summary>
        private DALMEVIA.PCSuit.Model.CloudSnsDataModel snsCloudModel;

        private SNSPhoneModel snsPhoneModel;

        /// <summary>
        /// Snapshot of cloud accounts, bindings and friends taken by RefreshSNS_Step1; later steps
        /// replace only AccInfo or BindInfo.
        /// </summary>
        private CloudSNS CloudSnsData;

        /// <summary>
        /// Result of the last phone query, from RefreshSNS or the bindings re-query;
        /// CreateContacts, CreateBindings and GetPhoneAccountID read it.
        /// </summary>
        private PhoneSNS PhoneSnsData;

        private static SNSAdapter instance;

        /// <summary>
        /// Arguments of AddAccount kept for its second step, since the cloud callback carries only
        /// done and code.
        /// </summary>
        private String AddAccount_login;

        private String AddAccount_password;

        private String AddAccount_type;

        /// <summary>
        /// Arguments of EditAccount, read by EditAccount_Step1 after the cloud edit succeeds.
        /// </summary>
        private String EditAccount_login;

        private String EditAccount_password;

        private String EditAccount_type;

        /// <summary>
        /// Arguments of RemoveAccount, used by RemoveAccount_Step1 to find the phone row id.
        /// </summary>
        private String RemoveAccount_login;

        private String RemoveAccount_type;

        /// <summary>
        /// Relations to delete, held until the insert of the new relations has finished.
        /// </summary>
        private PhoneSNS AddRemoveBindings_ToRemove;

        /// <summary>
        /// One-based position in CloudSnsData.AccInfo of the account whose auto-bind request is in
        /// flight; the code reads index BindDoneCnt - 1.
        /// </summary>
        private int BindDoneCnt;

        /// <summary>
        /// Auto-bind results gathered across DoAutoBind_Step3 calls, keyed "type_login".
        /// </summary>
        private Dictionary<String, DALMEVIA.PCSuit.Model.AutoBindsInfo> BindInfos;

        /// <summary>
        /// Phone rows DoMerge found in the cloud but not on the phone; written by DoMerge_Step1
        /// once toDelete has been applied.
        /// </summary>
        private PhoneSNS toInsert;

        /// <summary>
        /// Phone rows DoMerge found on the phone but not in the cloud; sent to DeleteSNSList at the
        /// end of DoMerge.
        /// </summary>
        private PhoneSNS toDelete;

        /// <summary>
        /// Creates the instance on the first call; later calls return that same object, so the
        /// constructor's device check and registration happen once.
        /// </summary>
        public static SNSAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new SNSAdapter();
            }
            return instance;
        }

        private SNSAdapter()
        {
            // Device info may be null, and then the phone model is treated as absent for the
            // lifetime of the instance.
            DeviceSystemInfo aa = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            if (aa != null)
            {
                HasPhoneModel = aa.isSNSProviderInstalled;
            }
            else
            {
                HasPhoneModel = false;
            }
            // The cloud model is always created and the phone model only when the SNS provider is
            // installed, which is why phone calls check HasPhoneModel or test snsPhoneModel for
            // null.
            snsCloudModel = new DALMEVIA.PCSuit.Model.CloudSnsDataModel();
            if (HasPhoneModel)
            {
                snsPhoneModel = new SNSPhoneModel();
            }
            DoingOperation = false;
            // Registered with AdapterWatcher here and removed again in the finalizer.
            AdapterWatcher.GetInstance().AddAdapterItem(this);
        }

        ~SNSAdapter()
        {
            AdapterWatcher.GetInstance().RemoveAdapterItem(this);
        }

        /// <summary>
        /// Both network overrides act only on the phone model and do nothing when it is absent.
        /// </summary>
        public override void ReconnectNetwork()
        {
            if (snsPhoneModel != null)
            {
                snsPhoneModel.ResetNetworkConnection();
            }
        }

        public override void StopNetworkConnection()
        {
            if (snsPhoneModel != null)
            {
                snsPhoneModel.StopNetworkConnection();
            }
        }

        /// <summary>
        /// Left empty; SNS data is refreshed only through RefreshSNS, which takes a callback.
        /// </summary>
        public override void Refresh()
        {
        }

        /// <summary>
        /// Starts the refresh chain: cloud fetch, then a phone query and DoMerge if a phone model
        /// exists. On refusal the given callback is called directly, so the running operation's
        /// stored callback is not replaced.
        /// </summary>
        public void RefreshSNS(SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("RefreshSNS", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            snsCloudModel.RefreshAllSnsInfo(RefreshSNS_Step1);
        }

        private void RefreshSNS_Step1(bool done, int code)
        {
            if (!done)
            {
                DoCallBack(false, code, "cloud SNS query failed,cloud return code:" + code);
                return;
            }
            
            // A new snapshot replaces the old one, so accounts, bindings and friends all come from
            // the same cloud refresh.
            CloudSnsData = new CloudSNS();
            CloudSnsData.AccInfo = snsCloudModel.GetAccounts();
            CloudSnsData.BindInfo = snsCloudModel.GetBindings();
            CloudSnsData.FriInfo = snsCloudModel.GetFriends();
            if (HasPhoneModel)
            {
                // Subscribed just before the query; Step2 unsubscribes first, so a later query
                // started by another chain does not run this step again.
                snsPhoneModel.QueryDataCompleted += RefreshSNS_Step2;
                snsPhoneModel.QuerySNSList();
                return;
            }
            // Without a phone there is nothing to merge, so the refresh ends here and HasRefreshed
            // is set.
            HasRefreshed = true;
            DoCallBack(true, 0, "SNS data query done(cloud only)");
        }

        private void RefreshSNS_Step2(object sender, SNSQueryEventArgs e)
        {
            snsPhoneModel.QueryDataCompleted -= RefreshSNS_Step2;
            // A null statusString means success for every phone model event in this class; any
            // text is the error message.
            if (e.statusString == null)
            {
                PhoneSnsData = e.snsList;
                DoMerge();
                return;
            }
            DoCallBack(false, -1, "phone SNS query failed:" + e.statusString);
        }

        /// <summary>
        /// Adds the account in the cloud first; only after the cloud accepts it is the same account
        /// inserted on the phone, and then the cloud account list is read again.
        /// </summary>
        public void AddAccount(String login, String password, String type, SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("AddAccount", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }

            
            AddAccount_login = login;
            AddAccount_password = password;
            AddAccount_type = type;
            snsCloudModel.AddAccount(login, password, type, AddAccount_Step1);
        }

        private void AddAccount_Step1(bool done, int code)
        {
            if (!done)
            {
                DoCallBack(false, code, "SNS account add failed,cloud return code:" + code);
                return;
            }
            if (HasPhoneModel)
            {
                // Unlike EditAccount_Step1, no _id is set on this row.
                PhoneSNS ss = new PhoneSNS();
                ss.accounts = new List<SNS_Accounts>();
                SNS_Accounts sa = new SNS_Accounts();
                sa.sns_username = AddAccount_login;
                sa.sns_passward = AddAccount_password;
                sa.sns_type = AddAccount_type;
                ss.accounts.Add(sa);
                snsPhoneModel.InsertUpdateDataCompleted += AddAccount_Step2;
                snsPhoneModel.InsertUpdateSNSList(ss);
                return;
            }
            // Cloud-only path: refresh the account list and report.
            RefreshCloudAccount();
        }

        private void AddAccount_Step2(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.InsertUpdateDataCompleted -= AddAccount_Step2;
            if (e.statusString == null)
            {
                // Both paths end in RefreshCloudAccount, which updates CloudSnsData.AccInfo and
                // reports the result.
                RefreshCloudAccount();
                return;
            }
            DoCallBack(false, -1, "phone SNS account add failed:" + e.statusString);
        }

        public void EditAccount(String login, String password, String type, SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("EditAccount", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            
            EditAccount_login = login;
            EditAccount_password = password;
            EditAccount_type = type;
            snsCloudModel.EditAccount(login, password, type, EditAccount_Step1);
        }

        private void EditAccount_Step1(bool done, int code)
        {
            if (!done)
            {
                DoCallBack(false, code, "SNS account edit failed,cloud return code:" + code);
                return;
            }
            if (HasPhoneModel)
            {
                PhoneSNS ss = new PhoneSNS();
                ss.accounts = new List<SNS_Accounts>();
                SNS_Accounts sa = new SNS_Accounts();
                // The phone row id comes from PhoneSnsData by login and type; it is null if the
                // account was not in the last phone query.
                sa._id = GetPhoneAccountID(EditAccount_login, EditAccount_type);
                sa.sns_username = EditAccount_login;
                sa.sns_passward = EditAccount_password;
                sa.sns_type = EditAccount_type;
                ss.accounts.Add(sa);
                snsPhoneModel.InsertUpdateDataCompleted += EditAccount_Step2;
                snsPhoneModel.InsertUpdateSNSList(ss);
                return;
            }
            RefreshCloudAccount();
        }

        private void EditAccount_Step2(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.InsertUpdateDataCompleted -= EditAccount_Step2;
            if (e.statusString == null)
            {
                RefreshCloudAccount();
                return;
            }
            DoCallBack(false, -1, "phone SNS account edit failed:" + e.statusString);
        }

        public void RemoveAccount(String login, String type, SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("RemoveAccount", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            RemoveAccount_login = login;
            RemoveAccount_type = type;
            snsCloudModel.RemoveAccount(login, type, RemoveAccount_Step1);
        }

        private void RemoveAccount_Step1(bool done, int code)
        {
            if (!done)
            {
                DoCallBack(false, code, "SNS account remove failed,cloud return code:" + code);
                return;
            }
            if (HasPhoneModel)
            {
                PhoneSNS ss = new PhoneSNS();
                ss.accounts = new List<SNS_Accounts>();
                SNS_Accounts sa = new SNS_Accounts();
                // Only _id is filled, so the delete targets the row found in the last phone query.
                sa._id = GetPhoneAccountID(RemoveAccount_login, RemoveAccount_type);
                ss.accounts.Add(sa);
                snsPhoneModel.DeleteDataCompleted += RemoveAccount_Step2;
                snsPhoneModel.DeleteSNSList(ss);
                return;
            }
            RefreshCloudAccount();
        }

        private void RemoveAccount_Step2(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.DeleteDataCompleted -= RemoveAccount_Step2;
            if (e.statusString == null)
            {
                RefreshCloudAccount();
                return;
            }
            DoCallBack(false, -1, "phone SNS account remove failed:" + e.statusString);
        }

        /// <summary>
        /// Applies both lists on the phone first (insert ToAdd, then delete ToRemove), re-queries
        /// the phone, uploads its whole relation set to the cloud and finally re-reads cloud
        /// bindings.
        /// </summary>
        public void AddRemoveBindings(List<SNS_Relation> ToAdd, List<SNS_Relation> ToRemove, SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("AddRemoveBindings", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            if (!HasPhoneModel)
            {
                // SetCallBack has already claimed the busy flag, so DoCallBack is used here to
                // release it.
                DoCallBack(false, -1, "Not has phone model,can not upload contacts");
                return;
            }
            
            PhoneSNS ss = new PhoneSNS();
            ss.relation = ToAdd;
            // Kept in a field because Step1 runs from an event and cannot see the method argument.
            AddRemoveBindings_ToRemove = new PhoneSNS();
            AddRemoveBindings_ToRemove.relation = ToRemove;
            snsPhoneModel.InsertUpdateDataCompleted += AddRemoveBindings_Step1;
            snsPhoneModel.InsertUpdateSNSList(ss);
        }

        private void AddRemoveBindings_Step1(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.InsertUpdateDataCompleted -= AddRemoveBindings_Step1;
            if (e.statusString == null)
            {
                snsPhoneModel.DeleteDataCompleted += AddRemoveBindings_Step2;
                snsPhoneModel.DeleteSNSList(AddRemoveBindings_ToRemove);
                return;
            }
            DoCallBack(false, -1, "phone SNS binding insert failed:" + e.statusString);
        }

        private void AddRemoveBindings_Step2(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.DeleteDataCompleted -= AddRemoveBindings_Step2;
            if (e.statusString == null)
            {
                // The phone is queried again so that CreateBindings uploads the bindings as they
                // are after this operation, not the last refresh's.
                snsPhoneModel.QueryDataCompleted += AddRemoveBindings_Step2Query;
                snsPhoneModel.QuerySNSList();
                return;
            }
            DoCallBack(false, -1, "phone SNS binding insert failed:" + e.statusString);
        }

        private void AddRemoveBindings_Step2Query(object sender, SNSQueryEventArgs e)
        {
            snsPhoneModel.QueryDataCompleted -= AddRemoveBindings_Step2Query;
            if (e.statusString == null)
            {
                PhoneSnsData = e.snsList;
                // PhoneSnsData is replaced first because CreateBindings reads it.
                snsCloudModel.UploadBindings(CreateBindings(),  AddRemoveBindings_Step3);
                return;
            }
            DoCallBack(false, -1, "phone SNS query failed:" + e.statusString);
        }

        private void AddRemoveBindings_Step3(bool done, int code)
        {
            // A successful upload is followed by a cloud bindings refresh, whose callback reports
            // the final result.
            if (done)
            {
                RefreshCloudBinding();
            }
            else
                DoCallBack(false, code, "upload bindings failed,cloud return code:" + code);
        }

        /// <summary>
        /// Uploads phone contacts and bindings, then asks the cloud for auto-bind results one
        /// account at a time, in AccInfo order. It handles the busy flag itself because its
        /// callback is not an AdapterOperCallback.
        /// </summary>
        public void DoAutoBind(SNSAdapter.AdapterAutoBindCallback callback)
        {
            if (DoingOperation)
            {
                callback(false, -1, "other Operation running:" + OperationName, null);
                return;
            }
            DoingOperation = true;
            OperationName = "GetAutoBind";
            AutoBindDoneCB = callback;
            // The flag was set just above, so it is cleared here before reporting.
            if (!HasPhoneModel)
            {
                DoingOperation = false;
                OperationName = "";
                AutoBindDoneCB(false, -1, "Not has phone model,can not upload contacts", null);
                return;
            }
            // CreateContacts reads PhoneSnsData, so a phone query must have filled it.
            snsCloudModel.UploadContacts(CreateContacts(),  DoAutoBind_Step1);
        }

        private void DoAutoBind_Step1(bool done, int code)
        {
            if (done)
            {
                snsCloudModel.UploadBindings(CreateBindings(), DoAutoBind_Step2);
                return;
            }
            DoingOperation = false;
            OperationName = "";
            AutoBindDoneCB(false, code, "upload contacts failed,cloud return code:" + code, null);
        }

        private void DoAutoBind_Step2(bool done, int code)
        {
                if (done)
                {
                    // Starts with the first account: BindDoneCnt 1 reads index 0.
                    BindDoneCnt = 1;
                    BindInfos = new Dictionary<String, DALMEVIA.PCSuit.Model.AutoBindsInfo>();
                    // With no cloud accounts, reports success with an empty dictionary.
                    if (CloudSnsData.AccInfo.Length == 0)
                    {
                        DoingOperation = false;
                        OperationName = "";
                        AutoBindDoneCB(true, code, "autobind result get done", BindInfos);
                        return;
                    }
                    snsCloudModel.AutoBind(CloudSnsData.AccInfo[BindDoneCnt - 1].login, 
                        CloudSnsData.AccInfo[BindDoneCnt - 1].type,
                        DoAutoBind_Step3);
                    
                    return;
                }
                DoingOperation = false;
                OperationName = "";
                AutoBindDoneCB(false, code, "upload bindings failed,cloud return code:" + code, null);
        }

        private void DoAutoBind_Step3(bool done, int code, DALMEVIA.PCSuit.Model.AutoBindsInfo autobind)
        {
            if (done)
            {
                // Each result is stored under "type_login". With three accounts, the callbacks at
                // counts 1 and 2 each request the next account, and at count 3 the test 3 < 3
                // fails, so three entries are reported. Dictionary.Add throws on a repeated key.
                BindInfos.Add(CloudSnsData.AccInfo[BindDoneCnt - 1].type + "_"
                                + CloudSnsData.AccInfo[BindDoneCnt - 1].login, autobind);
                if(BindDoneCnt < CloudSnsData.AccInfo.Length)
                {
                    BindDoneCnt++; 
                    snsCloudModel.AutoBind(CloudSnsData.AccInfo[BindDoneCnt - 1].login, 
                            CloudSnsData.AccInfo[BindDoneCnt - 1].type, 
                            DoAutoBind_Step3);
                    return;
                }
                DoingOperation = false;
                OperationName = "";
                AutoBindDoneCB(true, code, "autobind result get done", BindInfos);
                return;
            }
            // One failed auto-bind ends the run, and the callback gets null instead of the results
            // gathered so far.
            DoingOperation = false;
            OperationName = "";
            AutoBindDoneCB(false, code, "DoAutoBind_Step3 failed...", null);
        }

        /// <summary>
        /// These getters read the cloud model directly, not the CloudSnsData snapshot.
        /// </summary>
        public  DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo[] GetAccounts()
        {
            return snsCloudModel.GetAccounts();
        }

        public  Dictionary<String, DALMEVIA.PCSuit.Model.FriendsInfo> GetFriends()
        {
            return snsCloudModel.GetFriends();
        }

        public  DALMEVIA.PCSuit.Model.BindingInfo [] GetBindings()
        {
            return snsCloudModel.GetBindings();
        }

        /// <summary>
        /// Shared last step of the account operations: re-read the accounts from the cloud and
        /// finish.
        /// </summary>
        private void RefreshCloudAccount()
        {
            snsCloudModel.RefreshSnsAccounts(RefreshCloudAccountCallback);
        }

        private void RefreshCloudAccountCallback(bool done, int code)
        {
            if (done)
            {
                // Only AccInfo is updated, and CloudSnsData must already exist from an earlier
                // refresh; bindings and friends stay as they were at that refresh.
                CloudSnsData.AccInfo = snsCloudModel.GetAccounts();
                // OperationName is read before DoCallBack clears it, so the message names the
                // finished operation.
                DoCallBack(true, 0, "SNS account refresh done:" + OperationName);
                return;
            }
            DoCallBack(false, code, "SNS account refresh failed:" + OperationName);
        }

        /// <summary>
        /// Last step of AddRemoveBindings: re-read the cloud bindings and finish.
        /// </summary>
        private void RefreshCloudBinding()
        {
            snsCloudModel.RefreshSnsBindings(RefreshCloudBindingCallback);
        }

        private void RefreshCloudBindingCallback(bool done, int code)
        {
            if (done)
            {
                CloudSnsData.BindInfo = snsCloudModel.GetBindings();
                DoCallBack(true, 0, "SNS binding refresh done:" + OperationName);
                return;
            }
            DoCallBack(false, code, "SNS binding refresh failed:" + OperationName);
        }

        /// <summary>
        /// Single-step operation: claim the flag, upload the phone contacts, report.
        /// </summary>
        private void UploadContacts(SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("UploadContact", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            if (!HasPhoneModel)
            {
                DoCallBack(false, -1, "Not has phone model,can not upload contacts");
                return;
            }
            snsCloudModel.UploadContacts(CreateContacts(), UploadContactsStep1);
        }

        private void UploadContactsStep1(bool done, int code)
        {
            if (done)
            {
                DoCallBack(true, 0, "upload contacts done");
                return;
            }
            DoCallBack(false, code, "upload contacts failed,cloud return code:" + code);
        }

        /// <summary>
        /// Same pattern as UploadContacts, but uploads the relations from PhoneSnsData.
        /// </summary>
        private void UploadBindings(SNSAdapter.AdapterOperCallback callback)
        {
            if (!SetCallBack("UploadBindings", callback))
            {
                callback(false, -1, "other Operation running:" + OperationName);
                return;
            }
            if (!HasPhoneModel)
            {
                DoCallBack(false, -1, "Not has phone model,can not upload bindings");
                return;
            }
            snsCloudModel.UploadBindings(CreateBindings(), UploadBindingsStep1);
        }

        private void UploadBindingsStep1(bool done, int code)
        {
            if (done)
            {
                DoCallBack(true, 0, "upload bindings done");
                return;
            }
            DoCallBack(false, code, "upload bindings failed,cloud return code:" + code);
        }

        /// <summary>
        /// Makes the phone match the cloud. Phone accounts and friends missing from the cloud are
        /// deleted, together with a deleted friend's binding; cloud accounts and friends missing
        /// from the phone are inserted. Then contacts and bindings are uploaded. Items are keyed
        /// "type_id", and duplicates within one source collapse to the last one seen.
        /// </summary>
        private void DoMerge()
        {
            PhoneSNS phone = PhoneSnsData;
            CloudSNS cloud = CloudSnsData;
             Dictionary<String, Model.FriendsInfo> cloud_friends = CloudSnsData.FriInfo;
            // Reached only from RefreshSNS_Step2, which requires a phone model, so on that path
            // this guard does not fire.
            if (!HasPhoneModel)
            {
                DoCallBack(false, -1, "Not has phone model,can not merge");
                return;
            }
            toDelete = new PhoneSNS();
            toDelete.accounts = new List<SNS_Accounts>();
            toDelete.friends = new List<SNS_Friends>();
            // toInsert gets no relation list, so the merge never adds bindings on the phone.
            toDelete.relation = new List<SNS_Relation>();
            toInsert = new PhoneSNS();
            toInsert.accounts = new List<SNS_Accounts>();
            toInsert.friends = new List<SNS_Friends>();
            Dictionary<String, SNS_Accounts> phone_accounts = new Dictionary<String, SNS_Accounts>();
            Dictionary<String, SNS_Friends> phone_friends = new Dictionary<String, SNS_Friends>();
            Dictionary<String, SNS_Relation> phone_bindings = new Dictionary<String, SNS_Relation>();
            Dictionary<String, DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo> cloud_accounts = new Dictionary<String, DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo>();
            Dictionary<String, Model.FriendInfo> cloud_friends_merged = new Dictionary<String, Model.FriendInfo>();
            int i;
            // Remove-then-Add keeps the last of several phone accounts sharing a key, where a
            // plain Add would throw.
            for (i = 0; i < phone.accounts.Count; i++)
            {
                String key = phone.accounts[i].sns_type + "_" + phone.accounts[i].sns_username;
                if (phone_accounts.ContainsKey(key))
                {
                    phone_accounts.Remove(key);
                }
                phone_accounts.Add(key, phone.accounts[i]);
            }
            for (i = 0; i < phone.friends.Count; i++)
            {
                String key = phone.friends[i].sns_type + "_" + phone.friends[i].friend_id;
                if (phone_friends.ContainsKey(key))
                {
                    phone_friends.Remove(key);
                }
                phone_friends.Add(key, phone.friends[i]);
            }
            for (i = 0; i < phone.relation.Count; i++)
            {
                String key = phone.relation[i].sns_type + "_" + phone.relation[i].friend_id;
                if (phone_bindings.ContainsKey(key))
                {
                    phone_bindings.Remove(key);
                }
                phone_bindings.Add(key, phone.relation[i]);
            }



            // A cloud friend group key has the SNS type before its first underscore; for example,
            // key "t_x" gives type "t". The key must contain "_", since IndexOf returns -1
            // otherwise and Substring(0, -1) throws.
            foreach (KeyValuePair<String, Model.FriendsInfo> item in cloud_friends)
            {
                int index = item.Key.IndexOf("_");
                String type = item.Key.Substring(0, index);
                
                for (int j = 0; j < item.Value.friends.Length; j++)
                {
                    String key = type + "_" + item.Value.friends[j].id;
                    if (cloud_friends_merged.ContainsKey(key))
                    {
                        cloud_friends_merged.Remove(key);
                    }
                    cloud_friends_merged.Add(key, item.Value.friends[j]);
                }
            }

             
            int cloudIndex;
            String mergeKey;
            // Cloud accounts are keyed like phone accounts, as type + "_" + login, so the two sets
            // can be compared.
            for (cloudIndex = 0; cloudIndex < cloud.AccInfo.Length; cloudIndex++)
            {
                mergeKey = cloud.AccInfo[cloudIndex].type + "_" + cloud.AccInfo[cloudIndex].login;
                if (cloud_accounts.ContainsKey(mergeKey))
                {
                    cloud_accounts.Remove(mergeKey);
                }
                cloud_accounts.Add(mergeKey, cloud.AccInfo[cloudIndex]);
            }
            // A phone account whose type_login is not among the cloud accounts is queued for
            // deletion.
            for (i = 0; i < phone.accounts.Count; i++)
            {
                mergeKey = phone.accounts[i].sns_type + "_" + phone.accounts[i].sns_username;
                if (!cloud_accounts.ContainsKey(mergeKey))
                {
                    toDelete.accounts.Add(phone.accounts[i]);
                }
            }
            for (i = 0; i < phone.friends.Count; i++)
            {
                mergeKey = phone.friends[i].sns_type + "_" + phone.friends[i].friend_id;
                if (!cloud_friends_merged.ContainsKey(mergeKey))
                {
                    toDelete.friends.Add(phone.friends[i]);
                    // A deleted friend's binding is found through the same type_friendid key and
                    // deleted too.
                    if (phone_bindings.ContainsKey(mergeKey))
                    {
                        toDelete.relation.Add(phone_bindings[mergeKey]);
                    }
                }
            }

            // The check uses phone_accounts, built from the phone data before any change, so an
            // account present in both places is neither deleted nor inserted again.
            for (i = 0; i < cloud.AccInfo.Length; i++)
            {
                mergeKey = cloud.AccInfo[i].type + "_" + cloud.AccInfo[i].login;
                if (!phone_accounts.ContainsKey(mergeKey))
                {
                    SNS_Accounts snsacc = new SNS_Accounts();
                    snsacc.sns_username = cloud.AccInfo[i].login;
                    snsacc.sns_type = cloud.AccInfo[i].type;
                    snsacc.sns_passward = cloud.AccInfo[i].password;
                    toInsert.accounts.Add(snsacc);
                }
                
            }

            // Friend groups are walked a second time, now checking against phone_friends, to
            // collect cloud friends the phone lacks.
            foreach (KeyValuePair<String, Model.FriendsInfo> item in cloud_friends)
            {
                int index = item.Key.IndexOf("_");
                String type = item.Key.Substring(0, index);
                
                for (int j = 0; j < item.Value.friends.Length; j++)
                {
                    String key = type + "_" + item.Value.friends[j].id;
                    if (!phone_friends.ContainsKey(key))
                    {
                        SNS_Friends snsfriend = new SNS_Friends();
                        snsfriend.birthday = item.Value.friends[j].birthday;
                        snsfriend.friend_id = item.Value.friends[j].id;
                        // New phone friends are marked issync "0".
                        snsfriend.issync = "0";
                        snsfriend.name = item.Value.friends[j].name;
                        snsfriend.sns_type = type;
                        // Timestamp is the number of milliseconds between DateTime.Now and
                        // TypeConvert.GetStandardUTCTime(), written as text.
                        snsfriend.timestamp = (DateTime.Now -
                            TypeConvert.GetStandardUTCTime()).TotalMilliseconds.ToString();
                        snsfriend.username = item.Value.friends[j].login;
                        toInsert.friends.Add(snsfriend);
                    }
                }
            }

            // Deletion runs before insertion, and both lists are sent even when empty.
            snsPhoneModel.DeleteDataCompleted += DoMerge_Step1;
            snsPhoneModel.DeleteSNSList(toDelete);
        }

        private void DoMerge_Step1(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.DeleteDataCompleted -= DoMerge_Step1;
            if (e.statusString == null)
            {
                snsPhoneModel.InsertUpdateDataCompleted += DoMerge_Step2;
                snsPhoneModel.InsertUpdateSNSList(toInsert);
                return;
            }
            DoCallBack(false, -1, "do merge failed at step 1:" + e.statusString);
        }

        private void DoMerge_Step2(object sender, SNSNormalEventArgs e)
        {
            snsPhoneModel.InsertUpdateDataCompleted -= DoMerge_Step2;
            if (e.statusString == null)
            {
                // CreateContacts and CreateBindings read PhoneSnsData as captured in
                // RefreshSNS_Step2; it is not queried again after the merge.
                snsCloudModel.UploadContacts(CreateContacts(), DoMerge_Step3);
                return;
            }
            DoCallBack(false, -1, "do merge failed at step 2:" + e.statusString);
        }

        private void DoMerge_Step3(bool done, int code)
        {
            if (done)
            {
                snsCloudModel.UploadBindings(CreateBindings(), DoMerge_Step4);
                return;
            }
            DoCallBack(false, code, "do merge failed at step 3(upload contacts),cloud return code:" + code);
        }

        private void DoMerge_Step4(bool done, int code)
        {
            if (done)
            {
                // HasRefreshed is set only when every step of the merge chain succeeds.
                HasRefreshed = true;
                DoCallBack(true, 0, "SNS data query & merge done(cloud & phone)");
                return;
            }
            DoCallBack(false, code, "do merge failed at step 4(upload bindings),cloud return code:" + code);
        }

        /// <summary>
        /// Claims the busy flag; returns false, without touching the stored callback, when another
        /// operation holds it.
        /// </summary>
        private bool SetCallBack(String OperName, SNSAdapter.AdapterOperCallback callback)
        {
            if (DoingOperation)
            {
                return false;
            }
            DoingOperation = true;
            OperationName = OperName;
            OperationDoneCB = callback;
            return true;
        }

        /// <summary>
        /// Flag and name are cleared before the callback runs, so the callback can start a new
        /// operation at once.
        /// </summary>
        private void DoCallBack(bool done, int code, String msg)
        {
            DoingOperation = false;
            OperationName = "";
            OperationDoneCB(done, code, msg);
        }

        /// <summary>
        /// Downloads the resource at Url and returns its body as Base64.
        /// </summary>
        private String GetImageBase64(String Url)
        {
            //创建请求 
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
//接收响应 
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                 
                //读取流 
                using (Stream stream = httpWebResponse.GetResponseStream())
                {

                    // The buffer is sized from the Content-Length header of the response.
                    byte[] buffer = new byte[httpWebResponse.ContentLength];
                    int read = 0;
                    // Stream.Read may return fewer bytes than asked for, so the loop keeps
                    // reading; it stops early at end of stream, and the unread tail of the buffer
                    // stays zero.
                    while (read < buffer.Length)
                    {
                        int n = stream.Read(buffer, read, buffer.Length - read);
                        if (n <= 0)
                        {
                            break;
                        }
                        read += n;
                    }
                    return Convert.ToBase64String(buffer);
                }
            }
        }

        /// <summary>
        /// Linear search of the last phone query; the first match wins, and the result is null when
        /// there is no data or no match.
        /// </summary>
        private String GetPhoneAccountID(String login, String type)
        {
            PhoneSNS phone = PhoneSnsData;
            if (phone != null && phone.accounts != null)
            {
                for (int i = 0; i < phone.accounts.Count; i++)
                {
                    if (phone.accounts[i].sns_username == login
                        && phone.accounts[i].sns_type == type)
                    {
                        return phone.accounts[i]._id;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Turns each phone raw contact into a cloud ContactInfo (raw_id becomes id, name is kept);
        /// returns null without a phone model.
        /// </summary>
        private Model.ContactsInfo CreateContacts()
        {
            if (HasPhoneModel)
            {
                
                PhoneSNS phone = PhoneSnsData;
                Model.ContactsInfo contacts = new Model.ContactsInfo();
                // PhoneSnsData and its rawContacts must be set, since they are read without a null
                // check.
                contacts.contacts = new Model.ContactInfo[phone.rawContacts.Count];
                for (int i = 0; i < phone.rawContacts.Count; i++)
                {
                    contacts.contacts[i] = new Model.ContactInfo();
                    contacts.contacts[i].id = phone.rawContacts[i].raw_id;
                    contacts.contacts[i].name = phone.rawContacts[i].name;
                }
                return contacts;
            }
            return null;
        }

        /// <summary>
        /// Turns each phone relation into a cloud binding holding the raw contact id, the friend id
        /// as snsid, and the SNS type; returns null without a phone model.
        /// </summary>
        private Model.Bindings4CInfo CreateBindings()
        {
            if (HasPhoneModel)
            {
                
                PhoneSNS phone = PhoneSnsData;
                Model.Bindings4CInfo bindings = new Model.Bindings4CInfo();
                bindings.bindings = new Model.Binding4CInfo[phone.relation.Count];
                for (int i = 0; i < phone.relation.Count; i++)
                {
                    bindings.bindings[i] = new Model.Binding4CInfo();
                    bindings.bindings[i].id = phone.relation[i].raw_contact_id;
                    bindings.bindings[i].snsid = phone.relation[i].friend_id;
                    bindings.bindings[i].type = phone.relation[i].sns_type;
                }
                return bindings;
            }
            return null;
        }
    }
}
