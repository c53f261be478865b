/*
 * Drives the video page's jobs end to end: the tests open views through statically imported
 * helpers (OpenView, RouteRequest, WaitFor, Pump), reach private controllers, managers and
 * handlers by reflection, and then wait for the JSON messages the views post into a shared list.
 * Tests that need the phone call ConnectPhone(true) and drop the link in a finally block, so it is
 * dropped even when an assertion fails. The analyzer tests subscribe this instance's CountParts or
 * CountFinished to private events, which pass counts back through mParts and mFinished. xUnit
 * creates a new instance for each test, so mCloud and those counters start fresh for each test and
 * are disposed with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Search;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The video page's jobs with the phone stand-in (tests/run.sh) and the cloud stand-in: a PC
    /// video converted by ffmpeg and sent to the phone, a phone video played with the Windows
    /// Explorer stand-in (stubs/explorer, beside the program) and one deleted, the outside search, and
    /// VideoTest's fixed page.
    /// </summary>
    public class VideoJobsTests : IDisposable
    {
        private readonly CloudStandIn mCloud = new CloudStandIn();
        /// <summary>
        /// The phone's files are mirrored under this folder. PHONE_STUB_DIR overrides the default
        /// path.
        /// </summary>
        private static readonly string PhoneDir = Environment.GetEnvironmentVariable("PHONE_STUB_DIR") ?? "/tmp/phone-stub-test";

        public void Dispose()
        {
            mCloud.Dispose();
        }

        [Fact]
        public void PcVideo_Added_EndsConvertedMp4InThePhonesVideoList()
        {
            // The file picker's answer for an FLV file on the PC (the stand-in's seed clip).
            string dir = Path.Combine(Path.GetTempPath(), "video-jobs");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "trip.flv");
            File.Copy(Path.Combine(RepoRoot(), "stubs/cloud/seed/files/clip.flv"), file, true);
            string onPhone = Path.Combine(PhoneDir, "storage/sdcard/Video/trip.mp4");
            // File.Delete does nothing when the file is absent. Clearing earlier outputs here
            // makes the File.Exists checks below reflect this run only.
            File.Delete(onPhone);
            File.Delete(Path.Combine(CoreUtils.Common.Config.GetOfflineVideoPath(), "trip.mp4"));
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                // As MainForm does: the dropped phone link (ConnectPhone(false)) is reported to the page, not in a message box.
                GlobalException.GetInstance().MessageEvent = m => { };
                // Both views post into the same messages list, so the waits below see the task
                // page's messages as well as the video page's.
                OpenView(ViewFactory.ViewType.TASK, "task", messages);
                WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
                // The view's task controller is private, so it is read by reflection and its
                // private picker callback is invoked directly.
                object controller = view.GetType().GetField("mTaskProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                // The arguments are passed the way the file picker's answer would be: true, the
                // chosen files, then the single file.
                controller.GetType().GetMethod("AddFileCallback", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(controller, new object[] { true, new[] { file }, file });
                CallbackMessageEventArgs added = WaitFor(messages, m => Text(m, true).Contains("\"TaskId\""), 10000);
                Assert.NotNull(added);

                // Takes the digits after "TaskId": in the added message, so a message holding
                // "TaskId":12 yields the request {"TaskId":12}.
                RouteRequest(view, "video", "starttask", "{\"TaskId\":" + Regex.Match(added.Arg, "\"TaskId\":(\\d+)").Groups[1].Value + "}");
                // Sixty seconds covers the conversion and the copy to the phone.
                Assert.NotNull(WaitFor(messages, m => Text(m, true).Contains("importsuccess"), 60000));
                Assert.True(File.Exists(onPhone));
                // The phone's list shows the file under its converted .mp4 name.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"trip.mp4\""), 30000));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Conversion_OfAVideoWhoseFileIsGone_LetsTheNextQueuedVideoConvert()
        {
            // ImportManager's one-slot converter: the second video's file is removed while the first converts; the third still converts.
            string dir = Path.Combine(Path.GetTempPath(), "video-queue");
            Directory.CreateDirectory(dir);
            string[] names = { "first", "gone", "last" };
            foreach (string name in names)
            {
                File.Copy(Path.Combine(RepoRoot(), "stubs/cloud/seed/files/clip.flv"), Path.Combine(dir, name + ".flv"), true);
                File.Delete(Path.Combine(dir, name + ".mp4"));
            }
            Type managerType = typeof(ViewFactory).Assembly.GetType("VideoConversion.ConvertManager");
            // Built directly by reflection, outside any view, so only the three tasks below share
            // its queue.
            object manager = Activator.CreateInstance(managerType, dir, 1);
            var states = new System.Collections.Concurrent.ConcurrentDictionary<int, string>();
            // Keeps the latest state for each task id, read from the event's public TaskId and
            // state fields. A concurrent dictionary is used because the events may come from
            // another thread while the test thread reads it.
            EventHandler<EventArgs> changed = (s, e) => states[(int)e.GetType().GetField("TaskId").GetValue(e)] = e.GetType().GetField("state").GetValue(e).ToString();
            EventInfo stateChanged = managerType.GetEvent("ConvertStateChanged2", BindingFlags.Instance | BindingFlags.NonPublic);
            // Delegate.CreateDelegate turns the lambda into the event's own handler type, which
            // the add accessor requires. The accessor is non-public, hence GetAddMethod(true).
            stateChanged.GetAddMethod(true).Invoke(manager, new object[] { Delegate.CreateDelegate(stateChanged.EventHandlerType, changed.Target, changed.Method) });
            MethodInfo add = managerType.GetMethod("AddTask");
            // Tasks are queued in order, so ids[0], ids[1] and ids[2] belong to first, gone and
            // last.
            int[] ids = names.Select(n => (int)add.Invoke(manager, new object[] { Path.Combine(dir, n + ".flv"), Path.Combine(dir, n + ".mp4"), true })).ToArray();
            // The second source is removed after queuing, while the first converts.
            File.Delete(Path.Combine(dir, "gone.flv"));
            Pump(() => states.TryGetValue(ids[2], out string last) && last == "CONVERTED", 60000);
            Assert.Equal("ERROR", states[ids[1]]);
            // TryGetValue makes the failure read "never started" instead of throwing
            // KeyNotFoundException.
            Assert.Equal("CONVERTED", states.TryGetValue(ids[2], out string state) ? state : "never started");
            Assert.True(File.Exists(Path.Combine(dir, "last.mp4")));
        }

        [Fact]
        public void TwoFolders_AddedOneAfterTheOther_BothAreListed()
        {
            // The folder picker's answers: a second folder is chosen while the first is still read.
            string root = Path.Combine(Path.GetTempPath(), "video-folders");
            string first = Path.Combine(root, "first"), second = Path.Combine(root, "second");
            Directory.CreateDirectory(first);
            Directory.CreateDirectory(second);
            string clip = Path.Combine(RepoRoot(), "stubs/cloud/seed/files/clip.flv");
            // Eight files keep the first folder's scan busy when the second folder is chosen.
            // beach7 is the last of them.
            for (int i = 0; i < 8; i++)
                File.Copy(clip, Path.Combine(first, "beach" + i + ".flv"), true);
            File.Copy(clip, Path.Combine(second, "harbour.flv"), true);
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            object controller = view.GetType().GetField("mTaskProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            MethodInfo chosen = controller.GetType().GetMethod("AddFolderCallback", BindingFlags.Instance | BindingFlags.NonPublic);
            // The two callbacks run back to back without waiting, as two quick picker answers
            // would.
            chosen.Invoke(controller, new object[] { true, first, null });
            chosen.Invoke(controller, new object[] { true, second, null });
            Assert.NotNull(WaitFor(messages, m => Text(m, true).Contains("beach7"), 30000));
            Assert.NotNull(WaitFor(messages, m => Text(m, true).Contains("harbour"), 30000));
        }

        [Fact]
        public void Folder_GoneBeforeItIsRead_ReportsTheAddFailed()
        {
            // The folder picker's answer names a folder that was removed before the scan reads it.
            string gone = Path.Combine(Path.GetTempPath(), "video-folder-gone-" + Guid.NewGuid().ToString("N"));
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            // Opened here before any phone: its next opening lists the phone's videos anew, as after a connect.
            typeof(ViewFactory).GetMethod("MarkViewsOutdated", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.ANDROID_PHONE });
            object controller = view.GetType().GetField("mTaskProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            controller.GetType().GetMethod("AddFolderCallback", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controller, new object[] { true, gone, null });
            // A failed add is expected as code 500 on the addlocaltask action.
            Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"code\":500,")
                && Text(m, false).Contains("\"action\":\"addlocaltask\""), 10000));
        }

        [Fact]
        public void WebLink_StartedAgainAfterItsAnalysisFailed_AnswersStarted()
        {
            // A page link the cloud stand-in finds no video in, started again once the tasks page shows its analysis failed (status 1).
            string url = "http://127.0.0.1:18080/no-video-" + Guid.NewGuid().ToString("N") + ".html";
            var messages = new List<CallbackMessageEventArgs>();
            OpenView(ViewFactory.ViewType.TASK, "task", messages);
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            RouteRequest(view, "video", "addinternettask", "{\"url\":\"" + url + "\"}");
            CallbackMessageEventArgs failed = WaitFor(messages, m => Text(m, false).Contains(url) && Text(m, false).Contains("\"status\":1,"), 20000);
            Assert.NotNull(failed);
            // Here the id is read as a quoted string ("id":"…"), unlike the bare-number TaskId in
            // the add message of the first test.
            RouteRequest(view, "video", "starttask", "{\"TaskId\":" + Regex.Match(failed.Arg, "\"id\":\"(\\d+)\"").Groups[1].Value + "}");
            CallbackMessageEventArgs started = WaitFor(messages, m => Text(m, false).Contains("\"action\":\"starttask\""), 10000);
            Assert.NotNull(started);
            // Starting the task again after its analysis failed must answer code 200.
            Assert.Contains("\"code\":200,", started.Arg);
        }

        /// <summary>
        /// A link straight to a video file is analysed on the spot; added again (the page's "add it
        /// again?" answered yes), it is analysed a second time.
        /// </summary>
        [Fact]
        public void DirectVideoLink_AddedAgainAfterItsAnalysis_IsAnalysedAgain()
        {
            Type analyzerType = typeof(ViewFactory).Assembly.GetType("VideoAnalysis.VideoAnalyzer");
            // Passing true lets Activator use a non-public constructor.
            object analyzer = Activator.CreateInstance(analyzerType, true);
            EventInfo changed = analyzerType.GetEvent("StateChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            // Binds this instance's private CountFinished to the analyzer's non-public event.
            changed.GetAddMethod(true).Invoke(analyzer, new object[] { Delegate.CreateDelegate(changed.EventHandlerType, this,
                GetType().GetMethod("CountFinished", BindingFlags.Instance | BindingFlags.NonPublic)) });
            MethodInfo add = analyzerType.GetMethod("AddTaskByUrl");
            string url = "http://127.0.0.1:18080/files/again-" + Guid.NewGuid().ToString("N") + ".mp4";
            add.Invoke(analyzer, new object[] { url, true });
            // Waits up to 5 s for the first analysis to finish before the same URL is added again.
            Pump(() => mFinished == 1, 5000);
            add.Invoke(analyzer, new object[] { url, true });
            Pump(() => mFinished == 2, 5000);
            // Pump returns even on timeout, so this assertion makes a missing second analysis fail
            // the test.
            Assert.Equal(2, mFinished);
        }

        /// <summary>
        /// A page the resolver finds two videos in: each video's completion carries its own part only.
        /// </summary>
        [Theory]
        [InlineData("VideoAnalysis.VideoAnalyzer", "StateChanged")]
        [InlineData("DALMEVIA.PCSuit.View.Video.AnalyzeManager", "AnalyzeStateChanged")]
        public void PageOfTwoVideos_EachCompletionCarriesOnlyItsOwnPart(string typeName, string eventName)
        {
            Type analyzerType = typeof(ViewFactory).Assembly.GetType(typeName);
            object analyzer = Activator.CreateInstance(analyzerType, true);
            EventInfo changed = analyzerType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.NonPublic);
            changed.GetAddMethod(true).Invoke(analyzer, new object[] { Delegate.CreateDelegate(changed.EventHandlerType, this,
                GetType().GetMethod("CountParts", BindingFlags.Instance | BindingFlags.NonPublic)) });
            // Seeds the private map from resolve id to analysis task with key -7, so the resolve
            // result below, whose sid is -7, finds an entry.
            var tasks = (IDictionary)analyzerType.GetField("addressResolveTaskId2AnalyzeTask", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(analyzer);
            // The value's type comes from the dictionary's second generic argument. It is created
            // with its non-public constructor.
            tasks.Add(-7, Activator.CreateInstance(tasks.GetType().GetGenericArguments()[1], true));
            var args = new DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs { sid = -7, state = DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs.ResolveState.RESOLVED,
                videoList = new List<DALMEVIA.PCSuit.AddressResolver.video>() };
            foreach (string title in new[] { "First", "Second" })
            {
                var v = new DALMEVIA.PCSuit.AddressResolver.video { title = title };
                // Each video gets one part. If a completion carried both videos' parts, the counts
                // would be [2, 2] instead of [1, 1].
                v.videoParts.Add("http://127.0.0.1:18080/files/" + title + ".flv");
                args.videoList.Add(v);
            }
            // Calls the private resolve handler directly with a null sender, as if the resolver
            // had just finished.
            analyzerType.GetMethod("ResloveEventHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(analyzer, new object[] { null, args });
            // Exactly two completions, each carrying one part.
            Assert.Equal(new[] { 1, 1 }, mParts);
        }

        /// <summary>
        /// Filled by CountParts with the number of videos in each completion, in the order the
        /// events arrive.
        /// </summary>
        private readonly List<int> mParts = new List<int>();

        private void CountParts(object sender, EventArgs e)
        {
            mParts.Add(((IList)e.GetType().GetField("videos").GetValue(e)).Count);
        }

        /// <summary>
        /// Only CountFinished changes this, through Interlocked, because the analyzer may raise its
        /// event from another thread.
        /// </summary>
        private int mFinished;

        private void CountFinished(object sender, EventArgs e)
        {
            // Every other state is ignored, so only completed analyses count.
            if (e.GetType().GetField("state").GetValue(e).ToString() == "FINISHED")
                System.Threading.Interlocked.Increment(ref mFinished);
        }

        [Fact]
        public void PlayVideo_Twice_HandsTheCopiedFileToExplorerBothTimes()
        {
            // The program's start makes its own folder the current one; Mono finds explorer.exe there.
            string log = Path.Combine(Path.GetTempPath(), "explorer-stub-test.log");
            File.Delete(log);
            // The test counts lines in the file named by this variable, one for each video handed
            // over to be opened.
            Environment.SetEnvironmentVariable("EXPLORER_STUB_LOG", log);
            string cwd = Directory.GetCurrentDirectory();
            // Switched to the program's folder for the test and restored in finally.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // With the offline copy removed, the first play has to copy the video from the phone.
            File.Delete(Path.Combine(CoreUtils.Common.Config.GetOfflineVideoPath(), "clip1.mp4"));
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
                CallbackMessageEventArgs list = WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"clip1.mp4\""), 30000);
                Assert.NotNull(list);
                // The lazy .*? takes the first _id after clip1.mp4's display_name, not one from a
                // later entry.
                string id = Regex.Match(list.Arg, "\"display_name\":\"clip1.mp4\".*?\"_id\":\"(\\d+)\"").Groups[1].Value;

                // The first play copies the video from the phone, the second finds the copy.
                RouteRequest(view, "video", "playvideo", id);
                // Waits for exactly one logged line before the second play, so the two plays can
                // be told apart.
                Pump(() => File.Exists(log) && File.ReadAllLines(log).Length == 1, 20000);
                RouteRequest(view, "video", "playvideo", id);
                Pump(() => File.Exists(log) && File.ReadAllLines(log).Length == 2, 20000);
                string[] opened = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                Assert.Equal(2, opened.Length);
                // Both lines must end with the copied file's name.
                Assert.All(opened, line => Assert.EndsWith("clip1.mp4", line));
            }
            finally
            {
                ConnectPhone(false);
                Directory.SetCurrentDirectory(cwd);
            }
        }

        /// <summary>
        /// Each answer to the list query rebinds the video search engine (MainForm starts it with the
        /// view): it clears the title index and builds it anew on a pool thread, so a burst of answers
        /// clears and builds it at once. The index stays sound: a video is found by every word of its
        /// title or by none.
        /// </summary>
        [Fact]
        public void VideoList_AnsweredInABurst_SearchFindsEachVideoByEveryWord()
        {
            Facade.StartVideoEngine();
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            Assembly app = typeof(ViewFactory).Assembly;
            Type video = app.GetType("DALMEVIA.PCSuit.Video");
            IList videos = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(video));
            // Three hundred titles such as "holiday clip 7 by the sea". Every title holds both
            // "clip" and "sea".
            for (int i = 0; i < 300; i++)
            {
                object v = Activator.CreateInstance(video, true);
                video.GetField("_id").SetValue(v, i.ToString());
                video.GetField("title").SetValue(v, "holiday clip " + i + " by the sea");
                videos.Add(v);
            }
            // The list query's answer is built with its non-public constructor and filled with the
            // 300 videos.
            object answer = Activator.CreateInstance(app.GetType("ThumbnailEvents.ThumbnailTaskEventArgs"), true);
            answer.GetType().GetField("videoList").SetValue(answer, videos);
            MethodInfo answered = view.GetType().GetMethod("VideoView_QueryVideoListCompletedEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < 10; i++)
                answered.Invoke(view, new[] { null, answer });
            // The condition never holds, so this only waits 3 s for the pool-thread builds to end.
            Pump(() => false, 3000);   // the builds end

            // Clears messages first, so WaitFor sees this search's reply and not an earlier one.
            // It returns how many titleMatchs entries the reply holds.
            Func<string, int> found = word =>
            {
                lock (messages) messages.Clear();
                RouteRequest(view, "video", "search", word);
                CallbackMessageEventArgs result = WaitFor(messages, m => Text(m, false).Contains("\"action\":\"search\""), 5000);
                return Regex.Matches(result.Arg, "titleMatchs").Count;
            };
            int bySea = found("sea");
            Assert.NotEqual(0, bySea);
            // Since every title holds both words, equal counts show each video is indexed under
            // all its words. Any difference would mean a title was indexed by only some of them.
            Assert.Equal(bySea, found("clip"));
        }

        [Fact]
        public void DeleteVideo_DeletesTheVideoAndItsFileOnThePhone()
        {
            // Runs before the connect, so ToDelete.3gp is on the phone when the view lists its
            // videos.
            AppPhotoJobsTests.ScannedCopy("/sdcard/Movies/clip2.3gp", "/sdcard/Movies/ToDelete.3gp");
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                // The phone's media changed: the view lists them anew when it opens, as after a connect.
                typeof(ViewFactory).GetMethod("MarkViewsOutdated", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.ANDROID_PHONE });
                WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
                CallbackMessageEventArgs list = WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"ToDelete.3gp\""), 30000);
                Assert.NotNull(list);
                string id = Regex.Match(list.Arg, "\"display_name\":\"ToDelete.3gp\".*?\"_id\":\"(\\d+)\"").Groups[1].Value;
                // The request body is a JSON array with one object, holding the _id read from the
                // list.
                RouteRequest(view, "video", "deletevideos", "[{\"_id\":\"" + id + "\"}]");
                // Matches the exact reply text: code 200, a null error, then the action name.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"code\":200,\"error\":null,\"action\":\"deletevideos\""), 15000));
                // The file must also be gone from the phone's storage, not only from the list.
                Assert.False(File.Exists(Path.Combine(PhoneDir, "storage/sdcard/Movies/ToDelete.3gp")));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void OutSearch_AddsTheSeedClipsPage()
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
            // Searches outside the program for "seed". The wait below expects the resulting page
            // link to come back as an addoutsideinternettask message.
            RouteRequest(view, "video", "outsearch", "seed");
            Assert.NotNull(WaitFor(messages, m => Text(m, true).Contains("addoutsideinternettask")
                && Text(m, true).Contains("http://v.youku.com/v_show/id_XMTIzNDU2.html"), 20000));
        }

        [Fact]
        public void VideoTest_PrintsTheSeedClipsAddress()
        {
            // VideoTest.exe (built beside the programs) as its Main runs it, through the proxy setting.
            Assembly videoTest = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../bin/VideoTest.exe"));
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // Console output is captured into a StringWriter. The finally block restores the
            // original writer even if the call throws.
            Console.SetOut(output);
            try
            {
                // The private static test method is invoked with no arguments, and it prints the
                // address it finds.
                videoTest.GetType("Video.videoTest").GetMethod("TestKu6DownloadPath", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            // The captured output must contain the seed clip's address.
            Assert.Contains("http://main.gslb.ku6.com/seed/SeedKu6Clip.flv", output.ToString());
        }
    }
}
