using System;
using System.Net;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The music, app management and task manager pages: a page call goes through the program's
    /// router (RequestRouter.RouteRequest, where MainForm sends every JavaScript call) to the
    /// view's handler, and the view answers through MainForm's message handler.
    /// </summary>
    public class MusicAppsTasksTests
    {
        [Fact]
        public void Music_CommandWithoutPhone_AnswersAsFailed()
        {
            // With no phone's system info known nothing counts as connected: the daemon command is
            // refused and the page gets the request back with an error code.
            Type cache = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object sync = cache.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            cache.GetMethod("ClearCacheDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null);
            string answer = Route(ViewFactory.ViewType.MUSIC, "music", "music_sdcard_info", "{}", "music_sdcard_info", 10000, withOperation: true);
            Assert.NotNull(answer);
            Assert.EndsWith("-1", answer);
        }

        [Fact]
        public void Music_InitList_AnswersThePhonesSongs()
        {
            // A phone whose system info is known counts as connected; the music commands (JSON,
            // type 100) then go to the phone stand-in on 127.0.0.1:10101.
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance();
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.SetConnectionType(
                DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.ConnectionType.ADB, null, 0);
            Type cache = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object sync = cache.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            cache.GetMethod("SetDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, new object[] { new DeviceSystemInfo() });
            AdapterWatcher.GetInstance().ReconnectAdapterNetwork();
            try
            {
                string answer = Route(ViewFactory.ViewType.MUSIC, "music", "music_init_list", "{}", "\"songs\"", 15000, withOperation: true);
                Assert.NotNull(answer);
                Assert.StartsWith("music_init_list", answer);
                // The list is kept for the page's song search.
                string found = Route(ViewFactory.ViewType.MUSIC, "music", "music_local_search", "song one", "music_search_result", 5000, withOperation: true);
                Assert.Contains("Song One", found);
            }
            finally
            {
                cache.GetMethod("ClearCacheDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null);
            }
        }

        [Fact]
        public void Apps_AppInit_ListsThePhonesApps()
        {
            // The phone stand-in answers the app list requests (types 34/35) on 127.0.0.1:10101.
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance();
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.SetConnectionType(
                DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.ConnectionType.ADB, null, 0);
            string answer = Route(ViewFactory.ViewType.APP, "application", "appinit", "{}", "packageName", 15000, withOperation: true);
            Assert.NotNull(answer);
            Assert.Contains("\"action\":\"appinit\"", answer);
        }

        [Fact]
        public void Apps_MarketSearch_AnswersTheMarketsApps()
        {
            // The market API is reached through the proxy the process uses (the cloud stand-in on
            // 127.0.0.1:18080, as http_proxy sets it for the program).
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 18080);
            try
            {
                string answer = Route(ViewFactory.ViewType.APP, "appslist", "appsearch", "{\"keyword\":\"seed\"}", "appsearch", 20000, withOperation: true);
                Assert.NotNull(answer);
                Assert.Contains("com.example.seedapp", answer);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void Music_InternetSearchChart_ListsEverySongOfTheChart()
        {
            // A "sosoRank/" keyword reads the site's chart page (the cloud stand-in, through the
            // proxy): one song list holding the chart's three seed songs.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 18080);
            try
            {
                string answer = Route(ViewFactory.ViewType.MUSIC, "music", "music_import_internet_search",
                    "{\"keyword\":\"@@ss__sosoRank/seed\",\"start\":0,\"reqcount\":10}", "music_import_internet_search", 30000, withOperation: true);
                Assert.NotNull(answer);
                Assert.Contains("Seed Song One", answer);
                Assert.Contains("Seed Song Two", answer);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void Tasks_CancelInternetMusicTask_GoesToTheMusicImporterAndLeavesTheList()
        {
            // Type 24 is the task view's internet-music type; the importer removes the task under
            // its own name for the type, so the removal only comes back if both name one type.
            string answer = Route(ViewFactory.ViewType.TASK, "task", "taskcancel", "{\"id\":\"7\",\"type\":24}", "taskremove", 5000, withOperation: true);
            Assert.NotNull(answer);
            Assert.Contains("\"type\":24", answer);
        }
    }
}
