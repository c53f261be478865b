/*
 * Runs e-book and music jobs end to end on a phone linked over USB, with answers collected from
 * the views into one message list per test. xUnit builds a new instance for each test, so the
 * constructor prepares the phone's book folder and connects, and `Dispose` disconnects. The
 * helpers `Is`, `Item` and `Book` find answers by action name and pick objects out of their JSON.
 * Where a job needs a dialog, the test calls the view's or importer's private callback with the
 * dialog's answer. Checks look both at the answers sent to the page and at the files left on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// E-book and music jobs on the phone linked through the daemon over USB (as the start-up
    /// connect leaves it): each call goes through the program's router to the view's handler and
    /// on to the phone stand-in (tests/run.sh starts it); where the program asks a dialog, the
    /// dialog's answer is handed to the callback the view gave it.
    /// </summary>
    public class MusicEbookJobsTests : IDisposable
    {
        /// <summary>
        /// The phone's files live under this folder; a phone path such as /sdcard/book/X maps to
        /// `Storage`/book/X, which the file checks below rely on.
        /// </summary>
        static readonly string Storage = Path.Combine(Environment.GetEnvironmentVariable("PHONE_STUB_DIR") ?? "/tmp/phone-stub-test", "storage/sdcard");

        /// <summary>
        /// Shared by every view a test opens; it is locked wherever it is cleared or counted.
        /// </summary>
        readonly List<CallbackMessageEventArgs> messages = new List<CallbackMessageEventArgs>();

        /// <summary>
        /// Runs before each test, since xUnit creates a new instance per test.
        /// </summary>
        public MusicEbookJobsTests()
        {
            // The spare books are on the phone before it is linked, so every listing the views ask for holds them.
            File.Delete(Path.Combine(Storage, "book", "Renamed.txt"));
            foreach (string name in new[] { "ToRename.txt", "ToDelete.txt", "ToPreview.txt" })
                File.WriteAllText(Path.Combine(Storage, "book", name), "A spare book.");
            // Connecting after the files are written means the phone's first listing already holds
            // the spare books.
            ConnectPhone(true);
            // The views drop their cached lists when the phone comes (the adapters' reconnect).
            Pump(() => false, 2000);
        }

        public void Dispose()
        {
            ConnectPhone(false);
        }

        /// <summary>A view's answer to the page, by the action it names.</summary>
        static bool Is(CallbackMessageEventArgs m, string action)
        {
            // A view marks its answer either with the message's operation or with an "action"
            // field inside the JSON; a null argument counts as empty text.
            return m.Operation == action || (m.Arg ?? "").Contains("\"action\":\"" + action + "\"");
        }

        /// <summary>The object in an answer whose <paramref name="key"/> is <paramref name="value"/>.</summary>
        static JObject Item(CallbackMessageEventArgs m, string key, string value)
        {
            // Walks every descendant of the parsed answer and returns the first object whose key
            // equals the value, or null. A non-JSON argument makes `Parse` throw.
            return JToken.Parse(m.Arg).SelectTokens("$..*").OfType<JObject>().FirstOrDefault(o => (string)o[key] == value);
        }

        /// <summary>Lists the phone's books afresh and returns the one named <paramref name="name"/>.</summary>
        JToken Book(WebView view, string name)
        {
            // Clearing first means only a listing sent after this refresh can satisfy the wait.
            lock (messages) messages.Clear();
            RouteRequest(view, "ebook", "RefreshBooksList", "");
            // Waits for a listing that holds this book, not just any listing, so one sent before
            // the phone's files were read doesn't count.
            Func<CallbackMessageEventArgs, bool> listed = m => Is(m, "GetAllBookListAction") && Item(m, "displayName", name) != null;
            CallbackMessageEventArgs list = WaitFor(messages, listed, 20000);
            Assert.NotNull(list);
            return Item(list, "displayName", name);
        }

        [Fact]
        public void EBook_List_ShowsThePhonesBooks()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            // The phone reports paths under /sdcard, matching the folder layout set up in
            // `Storage`.
            Assert.Equal("/sdcard/book/Poems.epub", (string)Book(view, "Poems.epub")["path"]);
            Assert.Equal("/sdcard/book/Journey.txt", (string)Book(view, "Journey.txt")["path"]);
        }

        [Fact]
        public void EBook_Rename_RenamesTheBookOnThePhone()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            JToken book = Book(view, "ToRename.txt");
            // Only the new base name is sent; the expected path below shows the view keeps the
            // ".txt" extension.
            RouteRequest(view, "ebook", "UpdateEbook", new JObject { ["id"] = book["_id"], ["newName"] = "Renamed" }.ToString());
            CallbackMessageEventArgs renamed = WaitFor(messages, m => Is(m, "UpdateEbook"), 15000);
            Assert.NotNull(renamed);
            Assert.Contains("\"path\":\"/sdcard/book/Renamed.txt\"", renamed.Arg);
            // The rename must also show on disk, not only in the answer to the page.
            Assert.True(File.Exists(Path.Combine(Storage, "book", "Renamed.txt")));
        }

        [Fact]
        public void EBook_Delete_DeletesTheBookOnThePhone()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            JToken book = Book(view, "ToDelete.txt");
            // The delete request takes a JSON array of ids; this one holds a single id.
            RouteRequest(view, "ebook", "DeleteEbookList", new JArray((string)book["_id"]).ToString());
            Assert.NotNull(WaitFor(messages, m => Is(m, "DeleteEbookList"), 15000));
            Assert.False(File.Exists(Path.Combine(Storage, "book", "ToDelete.txt")));
        }

        [Fact]
        public void EBook_CacheAddAfterADelete_GivesEachBookItsOwnId()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            Book(view, "Poems.epub");
            Type cacheType = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.CacheEBookSyn");
            object cache = cacheType.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            var books = (List<DALMEVIA.PCSuit.DataStruct.EBook>)cacheType.GetMethod("GetEBooks", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cache, null);
            // The first book leaves the cached list and comes back, as a delete and a later download do.
            string firstId = books.OrderBy(b => int.Parse(b._id)).First()._id;
            // The delete returns the removed book, which is put straight back so one list gets a
            // removal followed by an add.
            object first = cacheType.GetMethod("DeleteBookItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cache, new object[] { firstId });
            Assert.NotNull(first);
            // `first` is typed `object`, so `new[] { first }` is an `object[]` and is passed as
            // the one argument list.
            cacheType.GetMethod("AddEBookItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cache, new[] { first });
            // If every id is still unique, the distinct count equals the list's count.
            Assert.Equal(books.Count, books.Select(b => b._id).Distinct().Count());
        }

        [Fact]
        public void EBook_Preview_CopiesTheBookToThePC()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            JToken book = Book(view, "ToPreview.txt");
            string local = Path.Combine(CoreUtils.Common.Config.GetOfflineEBookPath(), "ToPreview.txt");
            // The local copy is removed first, so the text check proves the preview copied the
            // file again.
            File.Delete(local);
            RouteRequest(view, "ebook", "PreviewEBook", (string)book["_id"]);
            Assert.NotNull(WaitFor(messages, m => Is(m, "PreviewEBook"), 15000));
            Assert.Equal("A spare book.", File.ReadAllText(local));
        }

        [Fact]
        public void EBook_Export_CopiesTheBookToTheChosenFolder()
        {
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            JToken book = Book(view, "Poems.epub");
            string folder = Path.Combine(Path.GetTempPath(), "ebook-export");
            Directory.CreateDirectory(folder);
            File.Delete(Path.Combine(folder, "Poems.epub"));
            // The folder dialog's answer, as it hands it to the view.
            view.GetType().GetMethod("OnExportFolderSelected", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { true, folder, new[] { (string)book["_id"] } });
            // The copy must reach the phone file's full size, so a file still being written
            // doesn't pass the wait.
            long size = new FileInfo(Path.Combine(Storage, "book", "Poems.epub")).Length;
            Func<bool> exported = () => File.Exists(Path.Combine(folder, "Poems.epub")) && new FileInfo(Path.Combine(folder, "Poems.epub")).Length == size;
            Pump(exported, 15000);
            Assert.True(exported());
        }

        [Fact]
        public void EBook_StoreDownload_KeepsTheTitlesExtensionAndReachesThePhone()
        {
            // The store page's call: the title it gives carries the file's extension.
            File.Delete(Path.Combine(Storage, "book", "Seed_Handbook.txt"));
            // The earlier download in the PC's e-book folder is deleted too, so the download must
            // really run again.
            File.Delete(CoreUtils.Common.Config.GetOfflineDownloadPath() + "EBook\\Seed_Handbook.txt");
            // Both views add to the same message list, so an answer from either one is seen by the
            // wait below.
            OpenView(ViewFactory.ViewType.TASK, "task", messages);
            WebView view = OpenView(ViewFactory.ViewType.EBOOK, "ebook", messages);
            // The `CloudStandIn` scope covers the download request and its wait, and ends before
            // the file check.
            using (new CloudStandIn())
            {
                RouteRequest(view, "ebook", "api_download", new JObject
                {
                    ["url"] = "http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_download&bid=5002",
                    ["title"] = "Seed Handbook.txt"
                }.ToString());
                // The title "Seed Handbook.txt" must arrive as /sdcard/book/Seed_Handbook.txt,
                // with the space turned into an underscore and the extension kept.
                Assert.NotNull(WaitFor(messages, m => Is(m, "ImportExportBooks") && m.Arg.Contains("\"path\":\"/sdcard/book/Seed_Handbook.txt\""), 30000));
            }
            Assert.True(File.Exists(Path.Combine(Storage, "book", "Seed_Handbook.txt")));
        }

        [Fact]
        public void Music_ImportTwoPCSongs_EndFinishedAndInThePhonesLibrary()
        {
            OpenView(ViewFactory.ViewType.TASK, "task", messages);
            WebView view = OpenView(ViewFactory.ViewType.MUSIC, "music", messages);
            string dir = Path.Combine(Path.GetTempPath(), "music-import");
            Directory.CreateDirectory(dir);
            string[] files = { Path.Combine(dir, "Alpha Import.mp3"), Path.Combine(dir, "Beta Import.mp3") };
            foreach (string f in files)
            {
                // Each import gets a copy of the repository's seed song under its own name, and
                // any copy already on the phone is deleted so the import must write it again.
                File.Copy(Path.Combine(RepoRoot(), "stubs/cloud/seed/files/song.mp3"), f, true);
                File.Delete(Path.Combine(Storage, "music", Path.GetFileName(f)));
            }
            // Opening the local import first sets up the importer that the file dialog's answer
            // goes to.
            RouteRequest(view, "music", "music_import_local_show", "{}");
            // The file dialog's answer, as it hands it to the local importer.
            Type manager = typeof(ViewFactory).Assembly.GetType("MusicBridging.MusicImportManager");
            // The import manager is a singleton, and its private local importer receives the
            // selected files.
            object importer = manager.GetField("mImportlocal", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(manager.GetMethod("GetInstance").Invoke(null, null));
            // The dialog's result: `true`, the two chosen files and their folder.
            importer.GetType().GetMethod("OnFilesSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(importer, new object[] { true, files, dir });
            // Clearing here means only progress messages from this import are counted.
            lock (messages) messages.Clear();
            RouteRequest(view, "music", "music_import_local_start", "{\"kuwo\":false,\"listname\":null}");
            Func<CallbackMessageEventArgs, bool> finished = m => Is(m, "showprogress") && m.Arg.Contains("\"state\":\"Task_Finished\"");
            // Waits up to 40 s for two finished messages, one per song. A third would make the
            // assert fail.
            Pump(() => { lock (messages) return messages.Count(finished) == 2; }, 40000);
            lock (messages) Assert.Equal(2, messages.Count(finished));

            lock (messages) messages.Clear();
            RouteRequest(view, "music", "music_init_list", "{}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "music_init_list") && m.Arg.Contains("\"songs\""), 15000);
            Assert.NotNull(list);
            // The library lists songs by title, which is the file name without ".mp3".
            Assert.NotNull(Item(list, "title", "Alpha Import"));
            Assert.NotNull(Item(list, "title", "Beta Import"));
        }

        [Fact]
        public void Music_PlayPhoneSong_AnswersReadySong()
        {
            WebView view = OpenView(ViewFactory.ViewType.MUSIC, "music", messages);
            // Plays a song already on the phone, named by its id, title, artist and phone path.
            RouteRequest(view, "music", "music_play_song", "{\"id\":\"2\",\"title\":\"Song One\",\"artist\":\"Stub Band\",\"filename\":\"/sdcard/Music/Song One.mp3\"}");
            Assert.NotNull(WaitFor(messages, m => Is(m, "music_ready_song"), 20000));
        }

        [Fact]
        public void Music_RingtoneList_ShowsThePhonesRingtone()
        {
            // The ringtone list is asked through the contact view; the answer must name the
            // phone's ringtone titled "Ring".
            string answer = Route(ViewFactory.ViewType.CONTACT, "contact", "music_show_ringtone_list", "{}", "\"title\":\"Ring\"", 15000);
            Assert.NotNull(answer);
        }
    }
}
