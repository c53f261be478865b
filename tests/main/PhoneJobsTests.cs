using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Welcome;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The phone jobs against the phone stand-in (tests/run.sh starts it, with adb.exe beside the
    /// program): the connect MainForm runs at start (device list, adb, daemon, system link) up to
    /// the welcome page's device info, a contact added, listed and deleted through the contact
    /// adapters, an SMS sent through the SMS adapter that the phone then lists as sent, and an SMS
    /// arriving on the phone reaching MainForm's notification handler (the tray balloon).
    /// </summary>
    public class PhoneJobsTests : IDisposable
    {
        static readonly Assembly App = typeof(ViewFactory).Assembly;

        /// <summary>
        /// Ends the phone links the tests opened, as the system adapter does when the device link
        /// goes away: the long connection of the system link and the pooled connections stop, so
        /// their receive threads end quietly instead of reporting a lost link at process exit.
        /// </summary>
        public void Dispose()
        {
            ((AdapterParent)App.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        /// <summary>The data link to the phone, as ConnectToDevice sets it for a USB phone.</summary>
        static void ConnectPhone()
        {
            ConnectionMgr.GetInstance();
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, null, 0);
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
        }

        static object Cache(string method)
        {
            Type cacheType = App.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object cache = cacheType.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            return cacheType.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(cache, null);
        }

        [Fact]
        public void Connect_AsAtStart_WelcomeShowsThePhonesModelStorageAndCounts()
        {
            // The device list (adb devices), the picked phone as the adb work device.
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            AndroidDevice phone = monitor.GetAndroidDevices(true).Find(d => d.adbName == "STUB0001");
            Assert.NotNull(phone);
            monitor.ConnectedAndroidDevice = phone;
            IDeviceMgr adb = ConnectionMgr.GetInstance().GetDeviceMgr();
            Assert.Equal(DeviceInfo.STATE.ONLINE, adb.GetWorkDeviceState());
            // StartDaemon: am start and forward; then CreateSystemConnection on 127.0.0.1:10101.
            Assert.True(adb.StartUp("com.wd.AndroidDaemon/.AndroidDaemon"), "am start, forward");
            ConnectPhone();
            Type sysType = App.GetType("PhoneSystem.SystemAdapter");
            object sys = sysType.GetMethod("GetInstance").Invoke(null, null);
            Assert.True((bool)sysType.GetMethod("RequestSystemNotification")
                .Invoke(sys, new object[] { new NormalSystemNotificationCallBack(n => { }) }), "system link");

            // MainForm then shows the device viewer of the welcome page.
            Cache("ClearCacheDeviceSystemInfo");
            var messages = new List<CallbackMessageEventArgs>();
            WelcomeView view = (WelcomeView)OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            WelcomeView.CurrentComponent = WelcomeComponent.AndroidDeviceViewer;
            view.ExecuteCommand(WelcomeComponent.AndroidDeviceViewer);
            CallbackMessageEventArgs shown = WaitFor(messages, m => (m.Arg ?? "").Contains("showandroiddeviceinfo"), 15000);
            string answer = shown == null ? null : shown.Arg;

            // Leaves no connected phone behind for the other tests (a USB-only rescan drops it).
            WelcomeView.CurrentComponent = WelcomeComponent.None;
            WelcomeView.ConnectDevice = null;
            monitor.ClearConnectedDevice();
            monitor.ScanDevices(ScanLevel.DeviceList);
            Cache("ClearCacheDeviceSystemInfo");

            Assert.NotNull(answer);
            Assert.Contains("\"modal\":\"StubPhone S1\"", answer);
            Assert.Contains("\"brand\":\"StubBrand\"", answer);
            Assert.Contains("\"osStorageSize\":\"2.00 GB\"", answer);
            Assert.Matches("\"contactCount\":[1-9]", answer);   // the seed holds contacts; other classes may add or remove some
        }

        [Fact]
        public void Contact_InsertListDelete_RoundTripsThroughThePhone()
        {
            ConnectPhone();
            string name = "Round Trip " + DateTime.Now.Ticks;
            Contact contact = new Contact();
            contact.name = new Contact.Name() { value = name };
            contact.phones = new List<Contact.Phone> { new Contact.Phone() { number = "13900139000", type = 2 } };

            string newId = null, insertError = "none";
            AllContactInsertUpdateAdapter.GetInstance().InsertContact(contact, (err, id) => { insertError = err; newId = id; });
            Pump(() => insertError != "none", 15000);
            Assert.False(string.IsNullOrEmpty(newId), "insert: " + insertError);
            Assert.True(Listed(name));

            string deleteError = "none";
            AllContactDeleteAdapter.GetInstance().DeletePerson(newId, err => deleteError = err);
            Pump(() => deleteError != "none", 15000);
            Assert.True(string.IsNullOrEmpty(deleteError), "delete: " + deleteError);
            Assert.False(Listed(name));
        }

        /// <summary>Whether the phone's contact list (read afresh) holds a contact of this name.</summary>
        internal static bool Listed(string name)
        {
            List<Contact> contacts = null;
            bool done = false;
            AllContactQueryAdapter.GetInstance().RefreshContacts((err, list, groups, accounts, status) =>
            {
                contacts = list ?? new List<Contact>();
                done = true;
            }, (m, p) => { });
            Pump(() => done, 20000);
            Assert.NotNull(contacts);
            return contacts.Exists(c => c.name != null && c.name.value == name);
        }

        /// <summary>An SNS account saved on the phone, then deleted alone (no friends or bindings with it).</summary>
        [Fact]
        public void SnsAccount_SavedThenDeletedAlone_IsGoneFromThePhone()
        {
            ConnectPhone();
            object model = Activator.CreateInstance(App.GetType("DALMEVIA.PCSuit.SNSPhoneModel"));
            string login = "sns" + DateTime.Now.Ticks;
            Assert.Null(Field(SnsCall(model, "InsertUpdateDataCompleted", "InsertUpdateSNSList", new PhoneSNS
                { accounts = new List<SNS_Accounts> { new SNS_Accounts { sns_username = login, sns_passward = "pw", sns_type = "1" } } }), "statusString"));
            SNS_Accounts saved = ((PhoneSNS)Field(SnsCall(model, "QueryDataCompleted", "QuerySNSList"), "snsList")).accounts.Find(a => a.sns_username == login);
            Assert.NotNull(saved);

            Assert.Null(Field(SnsCall(model, "DeleteDataCompleted", "DeleteSNSList", new PhoneSNS
                { accounts = new List<SNS_Accounts> { new SNS_Accounts { _id = saved._id } } }), "statusString"));
            Assert.DoesNotContain(((PhoneSNS)Field(SnsCall(model, "QueryDataCompleted", "QuerySNSList"), "snsList")).accounts, a => a.sns_username == login);
        }

        /// <summary>An SNS account edited by its phone row id; another saved account keeps its own values.</summary>
        [Fact]
        public void SnsAccount_EditedByItsId_LeavesTheOtherAccountsAlone()
        {
            ConnectPhone();
            object model = Activator.CreateInstance(App.GetType("DALMEVIA.PCSuit.SNSPhoneModel"));
            string login = "sns" + DateTime.Now.Ticks;
            SnsCall(model, "InsertUpdateDataCompleted", "InsertUpdateSNSList", new PhoneSNS { accounts = new List<SNS_Accounts> {
                new SNS_Accounts { sns_username = login + "a", sns_passward = "pw", sns_type = "1" } } });
            SnsCall(model, "InsertUpdateDataCompleted", "InsertUpdateSNSList", new PhoneSNS { accounts = new List<SNS_Accounts> {
                new SNS_Accounts { sns_username = login + "b", sns_passward = "pw", sns_type = "1" } } });
            List<SNS_Accounts> saved = ((PhoneSNS)Field(SnsCall(model, "QueryDataCompleted", "QuerySNSList"), "snsList")).accounts;
            Assert.Null(Field(SnsCall(model, "InsertUpdateDataCompleted", "InsertUpdateSNSList", new PhoneSNS { accounts = new List<SNS_Accounts> {
                new SNS_Accounts { _id = saved.Find(a => a.sns_username == login + "a")._id, sns_username = login + "a", sns_passward = "new", sns_type = "1" } } }), "statusString"));
            saved = ((PhoneSNS)Field(SnsCall(model, "QueryDataCompleted", "QuerySNSList"), "snsList")).accounts;
            Assert.Contains(saved, a => a.sns_username == login + "a" && a.sns_passward == "new");
            Assert.Contains(saved, a => a.sns_username == login + "b" && a.sns_passward == "pw");
        }

        /// <summary>Bindings added and removed through the SNS adapter: the list it uploads is the phone's after the change.</summary>
        [Fact]
        public void SnsBindings_AddedAndRemoved_AreWhatTheAdapterUploads()
        {
            ConnectPhone();
            object model = Activator.CreateInstance(App.GetType("DALMEVIA.PCSuit.SNSPhoneModel"));
            string friend = "f" + DateTime.Now.Ticks;
            SnsCall(model, "InsertUpdateDataCompleted", "InsertUpdateSNSList", new PhoneSNS { relation = new List<SNS_Relation> {
                new SNS_Relation { contact_id = "1", raw_contact_id = "1", friend_id = friend + "old", sns_type = "1" } } });
            // An adapter for a phone with the SNS provider, holding the phone's data as a refresh leaves it.
            SNSAdapter sns = (SNSAdapter)Activator.CreateInstance(typeof(SNSAdapter), true);
            PhoneSNS before = (PhoneSNS)Field(SnsCall(model, "QueryDataCompleted", "QuerySNSList"), "snsList");
            BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(SNSAdapter).GetField("HasPhoneModel", own).SetValue(sns, true);
            typeof(SNSAdapter).GetField("snsPhoneModel", own).SetValue(sns, model);
            typeof(SNSAdapter).GetField("PhoneSnsData", own).SetValue(sns, before);
            string msg = null;
            sns.AddRemoveBindings(new List<SNS_Relation> { new SNS_Relation { contact_id = "1", raw_contact_id = "1", friend_id = friend, sns_type = "1" } },
                before.relation.FindAll(r => r.friend_id == friend + "old"), (done, code, m) => msg = m);
            Pump(() => msg != null, 30000);
            // The cloud stand-in does not serve sns.*; the list built for the upload is what counts.
            var sent = (DALMEVIA.PCSuit.Model.Bindings4CInfo)typeof(SNSAdapter).GetMethod("CreateBindings", own).Invoke(sns, null);
            Assert.Contains(sent.bindings, b => b.snsid == friend);
            Assert.DoesNotContain(sent.bindings, b => b.snsid == friend + "old");
        }

        /// <summary>Calls an SNS model method and returns the arguments of the first event it raises.</summary>
        static EventArgs SnsCall(object model, string evt, string method, params object[] args)
        {
            EventArgs seen = null;
            Action<object, EventArgs> on = (s, e) => seen = e;
            EventInfo info = model.GetType().GetEvent(evt);
            Delegate handler = Delegate.CreateDelegate(info.EventHandlerType, on.Target, on.Method);
            info.AddEventHandler(model, handler);
            model.GetType().GetMethod(method).Invoke(model, args);
            Pump(() => seen != null, 15000);
            info.RemoveEventHandler(model, handler);
            Assert.NotNull(seen);
            return seen;
        }

        static object Field(object obj, string name)
        {
            return obj.GetType().GetField(name).GetValue(obj);
        }

        [Fact]
        public void Sms_Send_IsStoredAsSentOnThePhone()
        {
            ConnectPhone();
            string body = "Sent from the PC " + DateTime.Now.Ticks;
            string error = "none";
            SMS sent = null;
            Assert.True(SMSNonQueryAdapter.GetInstance().SendSMS("13800138123", body, null, false, null, true,
                new string[] { "13800138123" }, "", (sms, err) => { sent = sms; error = err; }));
            Pump(() => error != "none", 15000);
            Assert.True(string.IsNullOrEmpty(error), "send: " + error);
            Assert.NotNull(sent);

            List<SMS> onPhone = null;
            SMSQueryAdapter.GetInstance().RefreshSMSList((err, list, state) => onPhone = list ?? new List<SMS>());
            Pump(() => onPhone != null, 15000);
            SMS stored = onPhone.Find(s => s.body == body);
            Assert.NotNull(stored);
            Assert.Equal("13800138123", stored.address);
            Assert.Equal(SMS.Type.SENT, stored.type);
        }

        [Fact]
        public void Sms_MarkNoMessagesUnread_LeavesThePhonesReadMessagesRead()
        {
            ConnectPhone();
            List<SMS> before = null;
            SMSQueryAdapter.GetInstance().RefreshSMSList((err, list, state) => before = list ?? new List<SMS>());
            Pump(() => before != null, 15000);
            // The phone stand-in's seed holds read messages ("Hi, are we still on for lunch?").
            int read = before.FindAll(s => s.read == SMS.ReadState.Read).Count;
            Assert.True(read > 0);

            string error = "none";
            Assert.True(SMSNonQueryAdapter.GetInstance().UpdateSMSReadStatus(new List<string>(), "0", err => error = err));
            Pump(() => error != "none", 15000);

            List<SMS> after = null;
            SMSQueryAdapter.GetInstance().RefreshSMSList((err, list, state) => after = list ?? new List<SMS>());
            Pump(() => after != null, 15000);
            Assert.Equal(read, after.FindAll(s => s.read == SMS.ReadState.Read).Count);
        }

        [Fact]
        public void SmsArrivingOnThePhone_ReachesTheNotificationHandler()
        {
            // The daemon pushes the SMS notice (type 11) on the system link the system adapter keeps open.
            ConnectPhone();
            SystemNotification sms = null;
            object sys = App.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null);
            Assert.True((bool)sys.GetType().GetMethod("RequestSystemNotification").Invoke(sys, new object[]
                { new NormalSystemNotificationCallBack(n => { if (n != null && n.Type == 11) sms = n; }) }), "system link");

            // The link's subscribe reaches the daemon a moment later on a loaded machine, and a link an
            // earlier run left may still be counted: send until the notice arrives.
            for (int i = 0; i < 20 && sms == null; i++)
            {
                Process arrive = Process.Start(new ProcessStartInfo("python3",
                    "\"" + Path.Combine(RepoRoot(), "stubs", "phone", "phone.py") + "\" sms-receive 13800138077 \"Are you there?\"")
                    { UseShellExecute = false, RedirectStandardOutput = true });
                arrive.StandardOutput.ReadToEnd();
                arrive.WaitForExit(10000);
                Pump(() => sms != null, 1000);
            }

            Assert.NotNull(sms);
            bool found = false;
            foreach (DataRow row in sms.message.Rows)
                foreach (object cell in row.ItemArray)
                    found |= CoreUtils.Common.TypeConvert.BinaryObjectToString(cell) == "Are you there?";
            Assert.True(found);
        }
    }
}
