using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The jobs that reach the cloud: CloudStandIn points the program's proxy setting at the cloud
    /// stand-in (stubs/cloud, 127.0.0.1:18080 or $CLOUD_STUB_PORT), so the hosts named in the code
    /// are answered there. Classes that build their own WebRequest (CloudApi) take the process
    /// default proxy, which is set to the same address, as http_proxy does for the program.
    /// The market install needs the phone stand-in too (stubs/phone, adb.exe beside the runner).
    /// </summary>
    public class CloudJobsTests : IDisposable
    {
        private readonly CloudStandIn mCloud = new CloudStandIn();

        public void Dispose()
        {
            mCloud.Dispose();
        }

        [Fact]
        public void UpdateCheck_FindsTheNewerVersion_DownloadsIt_AndTheUpgradeDialogOffersIt()
        {
            // The welcome page asks for the update check; AutoUpgrade reads the update server's
            // {"version","address","patch"} (the stand-in offers 9.9.9.0) against this version.
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            string installer = CoreUtils.Common.Config.GetOfflineAutoUpgradeFileName();
            File.Delete(installer);

            RouteRequest(view, "welcome", "checkupdate", null);
            CallbackMessageEventArgs check = WaitFor(messages, m => (m.Arg ?? "").Contains("checkupdate"), 30000);
            Assert.NotNull(check);
            Assert.Contains("\"hasUpdate\":true", check.Arg);
            Assert.Equal("9.9.9.0", DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().GetNewUpgradeVersion());

            // Starting the update downloads the offered installer to where the upgrade dialog
            // runs it from, then asks MainForm for the dialog.
            RouteRequest(view, "welcome", "startupdate", null);
            CallbackMessageEventArgs install = WaitFor(messages, m => m.Operation == "_installUpdate_", 30000);
            Assert.NotNull(install);
            Assert.True(File.Exists(installer));

            Type callbackRouter = typeof(ViewFactory).Assembly.GetType("CallbackDispatch.CallbackRouter");
            callbackRouter.GetMethod("Route").Invoke(callbackRouter.GetMethod("GetInstance").Invoke(null, null), new object[] { install, null, null });
            Form dialog = null;
            Pump(() => (dialog = FindOpenForm<AutoUpgradeForm>()) != null, 5000);
            try
            {
                Assert.NotNull(dialog);
                Label message = (Label)typeof(AutoUpgradeForm).GetField("upgradeMessageLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                Assert.Contains("9.9.9.0", message.Text);
            }
            finally
            {
                if (dialog != null) dialog.Close();
                File.Delete(installer);
            }
        }

        [Fact]
        public void Video_PageUrl_ResolvesToTheStandInsFileAddresses_AndDownloads()
        {
            // The page's "add internet video" call: the analyzer sends the page to the video
            // address API (CloudAddressResolver), which answers the seed clip's two FLV parts;
            // the import manager downloads them into the offline video folder.
            string folder = CoreUtils.Common.Config.GetOfflineVideoPath();
            foreach (string old in Directory.GetFiles(folder, "Seed clip (Youku)*")) File.Delete(old);
            var messages = new List<CallbackMessageEventArgs>();
            OpenView(ViewFactory.ViewType.TASK, "task", messages);
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);

            RouteRequest(view, "video", "addinternettask", "{\"url\":\"http://v.youku.com/v_show/id_XMTIzNDU2.html\"}");

            // Both parts downloaded (Video_Downloaded at 100 %); they carry the title the page gave.
            string downloaded = (string)typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Properties.ResourcesVideo")
                .GetProperty("Video_Downloaded", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.NotNull(WaitFor(messages, m => (m.Arg ?? "").Contains("\"percentage\":100.0,\"message\":\"" + downloaded + "\""), 30000));
            string[] parts = Directory.GetFiles(folder, "Seed clip (Youku).Part*");
            Assert.Equal(2, parts.Length);
            Assert.All(parts, p => Assert.StartsWith("FLV", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(p), 0, 3)));
        }

        [Theory]
        [InlineData("1.2.3.0", "1.2.4.0", true, "patch")]     // only the build number is newer: the patch
        [InlineData("1.2.3.0", "1.3.0.0", true, "address")]   // a newer minor version: the full installer
        [InlineData("1.2.3.0", "1.2.3.0", false, "address")]
        [InlineData("1.3.0.0", "1.2.9.9", false, "address")]
        [InlineData("1.2.3.0", "1.2.3.0-beta", false, "address")]   // a part that is no number: no update
        public void UpdateCheck_ComparesVersionsPartByPart_AndTakesThePatchOnlyForSmallSteps(string local, string server, bool newer, string url)
        {
            Type autoUpgrade = typeof(AutoUpgradeForm).Assembly.GetType("DALMEVIA.PCSuit.CloudServer.AutoUpgrade");
            Type serverJson = autoUpgrade.GetNestedType("ServerJson", BindingFlags.NonPublic);
            object json = Activator.CreateInstance(serverJson, true);
            serverJson.GetField("version").SetValue(json, server);
            serverJson.GetField("address").SetValue(json, "address");
            serverJson.GetField("patch").SetValue(json, "patch");
            object[] args = { local, json, null };
            bool result = (bool)autoUpgrade.GetMethod("CheckIfNeedUpdate", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
            Assert.Equal(newer, result);
            Assert.Equal(url, args[2]);
        }

        [Fact]
        public void Music_InternetSearch_ListsAndDownloadsASeedSong()
        {
            // The search page's call: the site parsers read the search pages of the stand-in's
            // seed catalogue and the results go back to the page.
            var messages = new List<CallbackMessageEventArgs>();
            OpenView(ViewFactory.ViewType.TASK, "task", messages);
            WebView view = OpenView(ViewFactory.ViewType.MUSIC, "music", messages);
            RouteRequest(view, "music", "music_import_internet_search", "{\"keyword\":\"seed\",\"start\":0,\"reqcount\":10}");
            CallbackMessageEventArgs found = WaitFor(messages, m => m.Operation == "music_import_internet_search" && Text(m, false).Contains("Seed Song One"), 20000);
            Assert.NotNull(found);

            // The page adds the first listed song it can add (one not in the import list yet) and
            // starts the import: the song is downloaded into the music download folder and sent on
            // to the phone's SD card (kept in the phone stand-in's data folder).
            JToken song = JObject.Parse(found.Arg).SelectTokens("$.items[?(@.canadd == true)]").First();
            string file = (string)song["filename"];
            string onPhone = Path.Combine(Environment.GetEnvironmentVariable("PHONE_STUB_DIR") ?? "/tmp/phone-stub-test", "storage/sdcard/music", (string)song["caption"]);
            File.Delete(file);
            File.Delete(onPhone);
            ConnectPhone(true);
            try
            {
                RouteRequest(view, "music", "music_import_internet_search_select", song.ToString(Formatting.None));
                RouteRequest(view, "music", "music_import_internet_start", "{\"kuwo\":false,\"listname\":\"\"}");
                Func<bool> sent = () => File.Exists(onPhone) && File.Exists(file) && new FileInfo(onPhone).Length == new FileInfo(file).Length;
                Pump(sent, 30000);
                Assert.True(sent());
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Market_AppDownloads_AndInstallsOnThePhone()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView taskView = OpenView(ViewFactory.ViewType.TASK, "task", messages);
                WebView appView = OpenView(ViewFactory.ViewType.APP, "appslist", messages);

                // The market lists the app to the page (the message's Arg is what MainForm hands the
                // page); its download button sends the app's item back.
                RouteRequest(appView, "appslist", "appsearch", "{\"keyword\":\"seed notes\"}");
                CallbackMessageEventArgs list = WaitFor(messages, m => (m.Arg ?? "").Contains("downloadUrl"), 20000);
                Assert.NotNull(list);
                JToken app = JObject.Parse(list.Arg).SelectToken("$..apps[0]");
                lock (messages) messages.Clear();
                RouteRequest(appView, "appslist", "appdownload", app.ToString(Formatting.None));

                // Downloaded, the install of a market app for a phone on USB waits in the task
                // list for the user's start; started, it runs adb install on the phone.
                CallbackMessageEventArgs waiting = WaitFor(messages, m => Text(m, false).Contains("\"isShowStartIcon\":true"), 30000);
                Assert.NotNull(waiting);
                lock (messages) messages.Clear();
                JToken row = JObject.Parse(Text(waiting, false)).SelectToken("body.content");
                RouteRequest(taskView, "task", "taskStart", new JObject { ["id"] = row["id"], ["type"] = row["type"] }.ToString(Formatting.None));
                string finished = (string)typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Properties.Resources")
                    .GetProperty("Task_Finished", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                CallbackMessageEventArgs done = WaitFor(messages, m => Text(m, false).Contains("\"state\":\"" + finished + "\""), 30000);
                Assert.NotNull(done);

                // The phone's app list, read afresh, holds the market app.
                lock (messages) messages.Clear();
                RouteRequest(appView, "application", "apprefresh", "{}");
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"com.example.seedapp\""), 15000));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        static Form FindOpenForm<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is T) return f;
            }
            return null;
        }
    }
}
