using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// Page jobs that change the phone or its link: contact groups, deleting an SMS, sending one
    /// before the phone is linked, uninstalling an app and setting a ringtone (disconnecting:
    /// DisconnectTests). Each call goes through the
    /// program's router (RequestRouter.RouteRequest) to the view's handler and on to the phone
    /// stand-in (tests/run.sh starts it, with adb.exe beside the program).
    /// </summary>
    public class PageJobsTests : IDisposable
    {
        /// <summary>
        /// Ends the phone links the calls opened, as the system adapter does when the device link
        /// goes away, so the process exits after its tests.
        /// </summary>
        public void Dispose()
        {
            ((AdapterParent)typeof(ViewFactory).Assembly.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        static PageJobsTests()
        {
            ConnectionMgr.GetInstance();
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, null, 0);
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
        }

        static JObject Body(CallbackMessageEventArgs m)
        {
            return JObject.Parse(Text(m, false));
        }

        [Fact]
        public void Contact_AddGroupThenDeleteIt_OnThePhone()
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.CONTACT, "contact", messages);
            string name = "Group " + DateTime.Now.Ticks;
            RouteRequest(view, "contact", "addgroup", new JObject { ["gname"] = name, ["accountName"] = "Phone" }.ToString());
            CallbackMessageEventArgs added = WaitFor(messages, m => Text(m, false).Contains("\"addgroup\""), 30000);
            Assert.NotNull(added);
            Assert.Equal(200, (int)Body(added).SelectToken("header.code"));
            string gid = (string)Body(added).SelectToken("body.content.gid");
            Assert.False(string.IsNullOrEmpty(gid));

            RouteRequest(view, "contact", "deletegroup", new JObject { ["gid"] = gid, ["gname"] = name }.ToString());
            CallbackMessageEventArgs deleted = WaitFor(messages, m => Text(m, false).Contains("\"deletegroup\""), 15000);
            Assert.NotNull(deleted);
            Assert.Equal(200, (int)Body(deleted).SelectToken("header.code"));
        }

        /// <summary>The phone's SMS list, read afresh through the program's SMS adapter.</summary>
        static List<SMS> PhoneSms()
        {
            List<SMS> list = null;
            SMSQueryAdapter.GetInstance().RefreshSMSList((err, l, state) => list = l ?? new List<SMS>());
            Pump(() => list != null, 15000);
            Assert.NotNull(list);
            return list;
        }

        [Fact]
        public void Sms_DeleteFromThePage_LeavesThePhone()
        {
            string body = "To delete " + DateTime.Now.Ticks;
            string error = "none";
            Assert.True(SMSNonQueryAdapter.GetInstance().SendSMS("13800138124", body, null, false, null, true,
                new string[] { "13800138124" }, "", (sms, err) => error = err));
            Pump(() => error != "none", 15000);
            SMS stored = PhoneSms().Find(s => s.body == body);
            Assert.NotNull(stored);

            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.SMS, "smslist", messages);
            RouteRequest(view, "smslist", "delsms", new JArray(stored._id).ToString());
            bool gone = false;
            Pump(() => gone = !PhoneSms().Exists(s => s.body == body), 15000);
            Assert.True(gone);
        }

        [Fact]
        public void Sms_SendWhileThePhoneIsNotLinked_AnswersTheError()
        {
            // No system info has come from the phone, so the send task fails. (A failed send
            // leaves the send queue's counts to the next send, so this is not in ContactsSmsTests.)
            Assert.NotNull(Route(ViewFactory.ViewType.SMS, "smssend", "sendmessage",
                "{\"content\":\"See you at 8\",\"numbers\":[\"13800138009\"]}", "\"code\":500,\"error\":\"SMS_Send_Error\",\"action\":\"sendprogress\"", 15000));
        }

        [Fact]
        public void Apps_UninstallFromThePage_RemovesTheAppFromThePhone()
        {
            // The app is put on the phone first with adb, as a local install does.
            IDeviceMgr adb = ConnectionMgr.GetInstance().GetDeviceMgr();
            adb.SetWorkDevice("STUB0001");
            string apk = Path.Combine(RepoRoot(), "tests", "apkinstaller", "demo.apk");
            Assert.True(adb.Install(apk, true, false), "adb install");

            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.APP, "application", messages);
            RouteRequest(view, "application", "apprefresh", "{}");
            Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"org.example.demo\""), 15000));

            lock (messages) messages.Clear();
            RouteRequest(view, "application", "appuninstall", "[{\"packageName\":\"org.example.demo\"}]");
            CallbackMessageEventArgs answer = WaitFor(messages, m => Text(m, false).Contains("\"appuninstall\""), 15000);
            Assert.NotNull(answer);
            Assert.Equal(200, (int)Body(answer).SelectToken("header.code"));

            lock (messages) messages.Clear();
            RouteRequest(view, "application", "apprefresh", "{}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Text(m, false).Contains("\"com.example.notes\""), 15000);
            Assert.NotNull(list);
            Assert.DoesNotContain("\"org.example.demo\"", Text(list, false));
        }

        [Fact]
        public void Music_SetRingtone_ThePhoneListsTheSongAsRingtone()
        {
            // A phone whose system info is known counts as connected (as after the start-up connect).
            Type cache = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object sync = cache.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            cache.GetMethod("SetDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, new object[] { new DeviceSystemInfo() });
            AdapterWatcher.GetInstance().ReconnectAdapterNetwork();
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.MUSIC, "music", messages);
                RouteRequest(view, "music", "music_init_list", "{}");
                CallbackMessageEventArgs list = WaitFor(messages, m => Text(m, false).Contains("\"songs\""), 15000);
                Assert.NotNull(list);
                JToken song = JObject.Parse(Text(list, false)).SelectTokens("$..songs[*]").First(t => (string)t["title"] == "Song One");
                Assert.DoesNotContain(JObject.Parse(Text(list, false)).SelectToken("$..ringtones"), t => (string)t["title"] == "Song One");

                lock (messages) messages.Clear();
                RouteRequest(view, "music", "music_ringtone_set", new JObject { ["id"] = song["id"] }.ToString());
                // The phone answers with its lists (as music_ringtone_set); other list answers may
                // come first.
                CallbackMessageEventArgs set = WaitFor(messages, m => Text(m, false).Contains("\"ringtones\"")
                    && JObject.Parse(Text(m, false)).SelectToken("$..ringtones").Any(t => (string)t["title"] == "Song One"), 15000);
                Assert.NotNull(set);
            }
            finally
            {
                cache.GetMethod("ClearCacheDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null);
            }
        }
    }

    /// <summary>
    /// Disconnecting the phone from the welcome page, in a process of its own: no other test's
    /// adapters may pick the phone again while it is dropped.
    /// </summary>
    public class DisconnectTests
    {
        [Fact]
        public void Welcome_DisconnectDevice_DropsThePhoneAndShowsTheDisconnectedView()
        {
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            monitor.ConnectedAndroidDevice = monitor.GetAndroidDevices(true).Find(d => d.adbName == "STUB0001");
            Assert.NotNull(monitor.ConnectedAndroidDevice);
            string answer = Route(ViewFactory.ViewType.WELCOME, "welcome", "disconnectdevice", null, "SWITCH_DISCONNECT_VIEW", 5000, withOperation: true);
            Assert.NotNull(answer);
            Assert.Null(monitor.ConnectedAndroidDevice);
        }
    }
}
