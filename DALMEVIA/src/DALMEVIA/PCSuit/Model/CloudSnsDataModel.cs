/*
 * Wraps the cloud SNS API. Each public method sends one named call through CloudApi.DoCallApi and
 * ends in a private handler that treats code 1 as success and code -1 as a missing reply. The
 * handler then reports through the callback saved for that operation. Fetched accounts, friends
 * and bindings are written to one shared instance reached through a private GetInstance, so the
 * getters see the same data whichever instance did the refresh. RefreshAllSnsInfo chains accounts,
 * then friends for each account in turn, then bindings, and stops at the first failure. Each
 * operation keeps one callback field, so calling it again before its reply arrives replaces the
 * earlier callback.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Cloud;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.View.LoginAndSettings;

namespace DALMEVIA.PCSuit.Model
{
    public class CloudSnsDataModel
    {
        /// <summary>
        /// Holds the data that all instances read and write; callbacks and loop state stay on the
        /// instance that made the call.
        /// </summary>
        private static CloudSnsDataModel instance;

        private BindSnsInfo[] AccInfo;
        private Dictionary<string, FriendsInfo> FriInfo;
        private BindingInfo[ ]BindInfo;

        /// <summary>
        /// done is true only for a reply with code 1; code is the reply's code, or -1 when there is
        /// no reply or no account list.
        /// </summary>
        public delegate void SnsOperDoneCallback(bool done, int code);
        public delegate void AutoBindDoneCallback(bool done, int code, AutoBindsInfo autobind);

        private SnsOperDoneCallback RefreshSnsAccountsDoneCB;
        private SnsOperDoneCallback RefreshSnsFriendsDoneCB;
        private SnsOperDoneCallback RefreshAllFriendsDoneCB;
        private SnsOperDoneCallback RefreshAllDoneCB;
        private SnsOperDoneCallback RefreshBindingsDoneCB;
        private SnsOperDoneCallback AddAccountDoneCB;
        private SnsOperDoneCallback EditAccountDoneCB;
        private SnsOperDoneCallback RemoveAccountDoneCB;
        private SnsOperDoneCallback UploadContactsDoneCB;
        private SnsOperDoneCallback UploadBindingsDoneCB;
        private AutoBindDoneCallback AutoBindDoneCB;

        /// <summary>
        /// Creates the shared instance on first use; it is private, so outside code reaches the
        /// data only through an instance's getters.
        /// </summary>
        private static CloudSnsDataModel GetInstance()
        {
            if(instance == null)
            {
                instance = new CloudSnsDataModel();
            }
            return instance;
        }

        public void RefreshAllSnsInfo(SnsOperDoneCallback callback)
        {
            // Saved before the chain starts because Step2 and Step3 report failures through it,
            // and Step3 hands it to the bindings refresh as the final result.
            RefreshAllDoneCB = callback;
            RefreshSnsAccounts(new SnsOperDoneCallback(RefreshAllSnsInfoStep2));
        }

        private void RefreshAllSnsInfoStep2(bool done,int code)
        {
            if(done)
            {
                RefreshAllSnsFriends(new SnsOperDoneCallback(RefreshAllSnsInfoStep3));
            }
            else
            {
                RefreshAllDoneCB(false, code);
            }
        }

        private void RefreshAllSnsInfoStep3(bool done, int code)
        {
            if (done)
            {
                RefreshSnsBindings(RefreshAllDoneCB);
            }
            else
            {
                RefreshAllDoneCB(false, code);
            }
        }

        /// <summary>
        /// Key of the friends request in flight, saved because the reply handler receives only the
        /// reply.
        /// </summary>
        private String NowHashKey;
        /// <summary>
        /// One-based count of the steps StartGetSnsFriends has taken through AccInfo.
        /// </summary>
        private int GetFriendsCnt;

        public void RefreshSnsAccounts(SnsOperDoneCallback callback)
        {
            RefreshSnsAccountsDoneCB = callback;
            CloudApi.DoCallApi("sns.GetAccounts", true, "{}", RefreshSnsAccountsCallback);
        }

        private void RefreshSnsAccountsCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                // The reply data is parsed as JSON and only its accounts array is kept, replacing
                // the one stored before.
                AccountsInfo a = JsonConvert.DeserializeObject<AccountsInfo>(crd.data.ToString());
                CloudSnsDataModel.GetInstance().AccInfo = a.accounts;
                RefreshSnsAccountsDoneCB(true, crd.code);
            }
            else
            {
                RefreshSnsAccountsDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void RefreshAllSnsFriends(SnsOperDoneCallback callback)
        {
            // Old friends are dropped before any request, so after a failure part way through, the
            // dictionary holds only the accounts fetched so far.
            CloudSnsDataModel.GetInstance().FriInfo = new Dictionary<string, FriendsInfo>();

            // Copied onto this instance because StartGetSnsFriends walks this field.
            AccInfo = CloudSnsDataModel.GetInstance().AccInfo;
            if (AccInfo == null)
            {
                // Returns before the callback is stored, reporting -1 when no account list has
                // been fetched yet.
                callback(false, -1);
                return;
            }

            RefreshAllFriendsDoneCB = callback;

            GetFriendsCnt = 0;
            // Starts the loop as if a previous fetch had succeeded with code 1.
            StartGetSnsFriends(true, 1);
        }

        /// <summary>
        /// Serves both as the loop driver and as the callback of each per-account fetch. With two
        /// accounts, the first call makes the count 1 and fetches AccInfo[0]. Its reply makes the
        /// count 2 and fetches AccInfo[1]. The next reply makes it 3, past the length, so the loop
        /// reports success with that reply's code. With an empty array the first call ends at once
        /// with code 1.
        /// </summary>
        private void StartGetSnsFriends(bool done, int code)
        {
            GetFriendsCnt++;
            if(!done)
            {
                RefreshAllFriendsDoneCB(false, code);
                return;
            }
            if (GetFriendsCnt <= AccInfo.Length)
            {
                RefreshSnsFriends(AccInfo[GetFriendsCnt - 1].login, AccInfo[GetFriendsCnt - 1].type, new SnsOperDoneCallback(StartGetSnsFriends));
            }
            else
            {
                RefreshAllFriendsDoneCB(true, code);
            }
        }

        public void RefreshSnsFriends(String login, String type, SnsOperDoneCallback callback)
        {
            // The account type and login joined by an underscore form the key the reply is stored
            // under, so type T and login L give T_L.
            NowHashKey = type+"_"+login;
            RefreshSnsFriendsDoneCB = callback;
            // The login goes to the server under the name email.
            CloudApi.DoCallApi("sns.GetFriends", true, JsonConvert.SerializeObject(new { email = login, type = type }), RefreshSnsFriendsCallback);
        }

        private void RefreshSnsFriendsCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                // Needed when RefreshSnsFriends is called on its own, before any full refresh has
                // created the dictionary.
                if (CloudSnsDataModel.GetInstance().FriInfo == null)
                {
                    CloudSnsDataModel.GetInstance().FriInfo = new Dictionary<string, FriendsInfo>();
                }
                FriendsInfo a = JsonConvert.DeserializeObject<FriendsInfo>(crd.data.ToString());
                // Removing first lets a repeated fetch replace the entry, since Dictionary.Add
                // throws on a duplicate key.
                if (CloudSnsDataModel.GetInstance().FriInfo.ContainsKey(NowHashKey))
                {
                    CloudSnsDataModel.GetInstance().FriInfo.Remove(NowHashKey);
                }
                CloudSnsDataModel.GetInstance().FriInfo.Add(NowHashKey, a);
                RefreshSnsFriendsDoneCB(true, crd.code);
            }
            else
            {
                RefreshSnsFriendsDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void RefreshSnsBindings(SnsOperDoneCallback callback)
        {
            RefreshBindingsDoneCB = callback;
            CloudApi.DoCallApi("sns.GetBindings", true, "{}", RefreshSnsBindingsCallback);
        }

        private void RefreshSnsBindingsCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                BindingsInfo a = JsonConvert.DeserializeObject<BindingsInfo>(crd.data.ToString());
                CloudSnsDataModel.GetInstance().BindInfo = a.bindings;
                RefreshBindingsDoneCB(true, crd.code);
            }
            else
            {
                RefreshBindingsDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        /// <summary>
        /// Returns the stored array itself, which is null until an accounts refresh succeeds; the
        /// other two getters behave the same way.
        /// </summary>
        public BindSnsInfo[] GetAccounts()
        {
            return CloudSnsDataModel.GetInstance().AccInfo;
        }

        public Dictionary<string, FriendsInfo> GetFriends()
        {
            return CloudSnsDataModel.GetInstance().FriInfo;
        }

        public BindingInfo[] GetBindings()
        {
            return CloudSnsDataModel.GetInstance().BindInfo;
        }

        public void AddAccount(String login, String password, String type, SnsOperDoneCallback callback)
        {
            // Add, edit and remove only report the outcome; the stored accounts stay as they were
            // until the next refresh.
            AddAccountDoneCB = callback;
            CloudApi.DoCallApi("sns.AddAccount", true, JsonConvert.SerializeObject(new { email = login, password = password, type = type }), AddAccountCallback);
        }

        private void AddAccountCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                AddAccountDoneCB(true, crd.code);
            }
            else
            {
                AddAccountDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void EditAccount(String login, String password, String type, SnsOperDoneCallback callback)
        {
            EditAccountDoneCB = callback;
            CloudApi.DoCallApi("sns.EditAccount", true, JsonConvert.SerializeObject(new { email = login, password = password, type = type }), EditAccountCallback);
        }

        private void EditAccountCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                EditAccountDoneCB(true, crd.code);
            }
            else
            {
                EditAccountDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void RemoveAccount(String login, String type, SnsOperDoneCallback callback)
        {
            RemoveAccountDoneCB = callback;
            CloudApi.DoCallApi("sns.RemoveAccount", true, JsonConvert.SerializeObject(new { email = login, type = type }), RemoveAccountCallback);
        }

        private void RemoveAccountCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                RemoveAccountDoneCB(true, crd.code);
            }
            else
            {
                RemoveAccountDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void UploadContacts(ContactsInfo Contacts, SnsOperDoneCallback callback)
        {
            UploadContactsDoneCB = callback;
            // The whole object is sent as the JSON body of the call.
            String json = JsonConvert.SerializeObject(Contacts);
            CloudApi.DoCallApi("sns.UploadContacts", true, json, UploadContactsCallback);
        }

        private void UploadContactsCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                UploadContactsDoneCB(true, crd.code);
            }
            else
            {
                UploadContactsDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void UploadBindings(Bindings4CInfo Bindings, SnsOperDoneCallback callback)
        {
            UploadBindingsDoneCB = callback;
            String json = JsonConvert.SerializeObject(Bindings);
            CloudApi.DoCallApi("sns.UploadBindings", true, json, UploadBindingsCallback);
        }

        private void UploadBindingsCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                UploadBindingsDoneCB(true, crd.code);
            }
            else
            {
                UploadBindingsDoneCB(false, crd == null ? -1 : crd.code);
            }
        }

        public void AutoBind(String login, String type, AutoBindDoneCallback callback)
        {
            AutoBindDoneCB = callback;
            CloudApi.DoCallApi("sns.AutoBind", true, JsonConvert.SerializeObject(new { email = login, type = type }), AutoBindCallback);
        }

        private void AutoBindCallback(CloudReturnData crd)
        {
            if (crd != null && crd.code == 1)
            {
                // On success the parsed result goes to the caller; on failure the caller gets
                // null.
                AutoBindsInfo ab = JsonConvert.DeserializeObject<AutoBindsInfo>(crd.data.ToString());
                AutoBindDoneCB(true, crd.code, ab);
            }
            else
            {
                AutoBindDoneCB(false, crd == null ? -1 : crd.code, null);
            }
        }
    }


}
