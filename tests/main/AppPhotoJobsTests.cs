/*
 * Drives the app and photo pages end to end against the phone whose files sit under PhoneData.
 * Each test opens a WebView with OpenView, handing it a shared messages list, and sends page
 * actions through RouteRequest. It then waits in that list for the answer and checks the files the
 * job left on disk. Most tests bracket their work with ConnectPhone(true) and ConnectPhone(false)
 * in try/finally, so the link is dropped even when an assertion throws. OpenPhotos fetches the
 * photo list and pulls out an id that later calls pass back. ScannedCopy seeds extra photos so
 * that the list includes them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;
using ProxyMgr = CoreUtils.Network.Utilitis.ProxyMgr;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The app and photo pages' jobs against the phone stand-in (tests/run.sh starts it, with
    /// adb.exe beside the runner; its data folder is $PHONE_STUB_DIR or /tmp/phone-stub-test): app
    /// export and search, the retry of a failed market download, a cropped photo saved, a photo
    /// deleted, a photo pulled and shown, two photos of one name exported, an edited photo set as
    /// wallpaper, and a file that is no APK refused by the phone.
    /// </summary>
    public class AppPhotoJobsTests : IDisposable
    {
        /// <summary>
        /// Ends the phone links the tests opened (as PhoneJobsTests does), so the process exits
        /// after its tests.
        /// </summary>
        public void Dispose()
        {
            ((AdapterParent)typeof(ViewFactory).Assembly.GetType("PhoneSystem.SystemAdapter").GetMethod("GetInstance").Invoke(null, null))
                .DoNetworkTaskCancellation();
        }

        /// <summary>
        /// Root of the phone's files on this disk: a phone path such as /sdcard/x maps to
        /// PhoneData/storage/sdcard/x, and /tmp/phone-stub-test is used when PHONE_STUB_DIR is
        /// unset.
        /// </summary>
        static readonly string PhoneData = Environment.GetEnvironmentVariable("PHONE_STUB_DIR") ?? "/tmp/phone-stub-test";

        /// <summary>The phone's photo list, as the photo page asks for it; the view keeps it for the later calls.</summary>
        // The photo list's id of the photo named (the phone numbers its photos in the order it finds them).
        static WebView OpenPhotos(List<CallbackMessageEventArgs> messages, out string photoId, string name = "IMG_0001.png")
        {
            // The view's answers are searched in messages by WaitFor below, so the caller's list
            // also collects them for its own later waits.
            WebView view = OpenView(ViewFactory.ViewType.PHOTO, "photo", messages);
            // The empty argument is the whole request; the list comes back as callback messages,
            // not as a return value.
            RouteRequest(view, "photo", "refreshphotos", "");
            // The quotes around the name make the match exact, so with name IMG_0001.png a photo
            // called XIMG_0001.png does not count; WaitFor gives up after 30 s and returns null,
            // which the assert turns into a failure.
            CallbackMessageEventArgs list = WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"" + name + "\""), 30000);
            Assert.NotNull(list);
            // [^{}]* keeps the match inside one flat JSON object, the photo's own entry.
            // Regex.Escape stops the dot in IMG_0001.png from matching any character. If two
            // entries share the name, the first one found gives the id.
            photoId = (string)JObject.Parse(System.Text.RegularExpressions.Regex.Match(Text(list, false), "\\{[^{}]*\"display_name\":\"" + System.Text.RegularExpressions.Regex.Escape(name) + "\"[^{}]*\\}").Value)["_id"];
            return view;
        }

        /// <summary>
        /// A copy of a file on the phone under a new phone path, which the stand-in's media scanner
        /// (stubs/phone/store.py) adds to the phone's media tables.
        /// </summary>
        internal static void ScannedCopy(string from, string to)
        {
            // The phone paths start with "/", so they are appended to "storage" as text; passed
            // alone to Path.Combine, a rooted path would drop PhoneData. The true flag lets a
            // rerun overwrite an earlier copy.
            File.Copy(Path.Combine(PhoneData, "storage" + from), Path.Combine(PhoneData, "storage" + to), true);
            // Puts stubs/phone first on python's path so store imports, then scans the new phone
            // path into the store kept under PhoneData. WaitForExit makes the media tables hold
            // the copy before the test asks for the photo list.
            Process.Start(new ProcessStartInfo("python3", "-c \"import sys; sys.path[0] = sys.argv[1]; import store; store.scan_media(store.Store(sys.argv[2]), sys.argv[3])\" "
                + Path.Combine(RepoRoot(), "stubs/phone") + " " + PhoneData + " " + to) { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>
        /// Depth-first search of the control tree for the first Button whose text is "OK"; returns
        /// null when there is none.
        /// </summary>
        static Button OkButton(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                // A control that is not the OK button is searched through its own children, so
                // buttons nested in panels are found.
                Button found = c is Button && c.Text == "OK" ? (Button)c : OkButton(c);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void Apps_Export_PullsTheAppsIntoThePickedFolder()
        {
            // The folder dialog opens on the last import/export folder; the user takes it (OK).
            string folder = Path.Combine(Path.GetTempPath(), "app-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The folder dialog opens on this setting, so clicking OK picks the fresh empty folder
            // made above.
            UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, folder);
            // A Windows Forms timer ticks on the UI thread, so it can find and click the modal
            // folder dialog while the export call is waiting on it.
            Timer ok = new Timer { Interval = 500 };
            ok.Tick += (s, e) =>
            {
                Button button = null;
                foreach (Form f in Application.OpenForms)
                {
                    // Only modal forms are searched, so an OK button on a non-modal window is
                    // never clicked; ?? keeps the first button found.
                    button = button ?? (f.Modal ? OkButton(f) : null);
                }
                if (button != null) button.PerformClick();
            };
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.APP, "appslist", messages);
                RouteRequest(view, "appslist", "appinit", "{}");
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("com.example.notes"), 15000));
                // Started only once the app list has arrived, just before the export that opens
                // the dialog.
                ok.Start();
                // One app under /data/app and one under /system/app, so both kinds of source path
                // are pulled.
                RouteRequest(view, "appslist", "appexport", "[{\"packageName\":\"com.example.notes\",\"sourcePath\":\"/data/app/com.example.notes-1.apk\"},"
                    + "{\"packageName\":\"com.android.browser\",\"sourcePath\":\"/system/app/Browser.apk\"}]");
                // The export reports progress; content "100" marks the job as complete.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"appexport\"") && Text(m, false).Contains("\"content\":\"100\""), 20000));
                // The saved file is named Notes.apk, not com.example.notes-1.apk, and must equal
                // the phone's file byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(PhoneData, "storage/data/app/com.example.notes-1.apk")), File.ReadAllBytes(Path.Combine(folder, "Notes.apk")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(PhoneData, "storage/system/app/Browser.apk")), File.ReadAllBytes(Path.Combine(folder, "Browser.apk")));
            }
            finally
            {
                // Stopped so it cannot click OK on dialogs opened by later tests.
                ok.Stop();
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Apps_Search_FindsAnInstalledAppByName()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.APP, "appslist", messages);
                RouteRequest(view, "appslist", "appinit", "{}");
                // The search runs only after the installed list has loaded.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("com.example.notes"), 15000));
                // MainForm hands the search box's text to the current view.
                CallbackMessageEventArgs found = null;
                // Each round sends the search again and waits half a second for its answer, for up
                // to 10 s in all.
                Pump(() =>
                {
                    view.DoSearch("Notes");
                    found = WaitFor(messages, m => Text(m, false).Contains("\"action\":\"search\"") && Text(m, false).Contains("com.example.notes"), 500);
                    return found != null;
                }, 10000);
                Assert.NotNull(found);
                // The answer is filtered: the browser, also installed, must not be among the
                // matches.
                Assert.DoesNotContain("com.android.browser", found.Arg);
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Market_FailedDownload_RetriedOnceTheAddressAnswers_Completes()
        {
            // Read by the server's handler on each request: false answers 404, so the first
            // download fails.
            bool answers = false;
            string title = "Retry " + Guid.NewGuid().ToString("N");
            using (LocalWebServer server = new LocalWebServer((string method, string url, string body, out int status, out string headers) =>
            {
                headers = null;
                // Example: before the flag flips, each request gets status 404 with the body "not
                // found".
                status = answers ? 200 : 404;
                return answers ? "PK app bytes" : "not found";
            }))
            {
                ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);
                var messages = new List<CallbackMessageEventArgs>();
                // Both views write to the same list, so task-list rows and app-page answers are
                // searched together.
                WebView taskView = OpenView(ViewFactory.ViewType.TASK, "task", messages);
                WebView appView = OpenView(ViewFactory.ViewType.APP, "appslist", messages);
                // The GUID in the title tells this test's task row apart from rows left by others.
                RouteRequest(appView, "appslist", "appdownload", "{\"downloadUrl\":\"http://127.0.0.1:" + server.Port + "/retry.apk\",\"name\":\"" + title + "\"}");
                CallbackMessageEventArgs failed = WaitFor(messages, m => Text(m, false).Contains("\"isShowRetryIcon\":true") && Text(m, false).Contains(title), 30000);
                Assert.NotNull(failed);

                // Flipped before the retry so that the second request gets status 200 and the app
                // bytes.
                answers = true;
                // Locked because the list is shared with the callbacks that add to it. Clearing it
                // makes the wait below see only messages sent after the retry.
                lock (messages) messages.Clear();
                // The task row's id and type, taken from body.content, name the task for
                // taskretry.
                JToken row = JObject.Parse(Text(failed, false)).SelectToken("body.content");
                RouteRequest(taskView, "task", "taskretry", new JObject { ["id"] = row["id"], ["type"] = row["type"] }.ToString());
                // Downloaded, the app waits in the task list for a phone to install it on.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"isShowStartIcon\":true") && Text(m, false).Contains(title), 30000));
            }
        }

        [Fact]
        public void Photo_SaveCrop_SavesTheCroppedPhotoOnThePhone()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenPhotos(messages, out string id);
                // The original's path on this disk, under PhoneData, which the crop reads from
                // directly.
                string source = Path.Combine(PhoneData, "storage/sdcard/DCIM/Camera/IMG_0001.png");
                // A box from (0,0) to (32,24) in a 32 by 24 frame.
                RouteRequest(view, "photo", "cropphoto", "{\"id\":\"" + id + "\",\"src\":\"" + source + "\",\"width\":32,\"height\":24,\"StartX\":0,\"StartY\":0,\"EndX\":32,\"EndY\":24}");
                CallbackMessageEventArgs crop = WaitFor(messages, m => Text(m, false).Contains("\"action\":\"cropphoto\"") && Text(m, false).Contains("\"code\":200"), 15000);
                Assert.NotNull(crop);
                // In the crop's answer, item 1 is the local path of the cropped file and item 3
                // the file name it gets on the phone.
                JArray result = (JArray)JObject.Parse(crop.Arg).SelectToken("body.content");

                // The page saves the crop beside the original under the free name it was given.
                RouteRequest(view, "photo", "savecropphoto", new JArray((string)result[1], "/sdcard/DCIM/Camera/IMG_0001.png").ToString());
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"savecropphoto\""), 20000));
                // The file saved in the phone's Camera folder under item 3's name must equal the
                // local crop byte for byte.
                Assert.Equal(File.ReadAllBytes((string)result[1]), File.ReadAllBytes(Path.Combine(PhoneData, "storage/sdcard/DCIM/Camera", (string)result[3])));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Photo_Delete_DeletesThePhotoAndItsFileOnThePhone()
        {
            // Deleting a fresh copy leaves IMG_0002.png in place for the other tests that use it.
            ScannedCopy("/sdcard/DCIM/Camera/IMG_0002.png", "/sdcard/DCIM/Camera/ToDelete.png");
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenPhotos(messages, out string id, "ToDelete.png");
                // deletephotos takes a JSON array of ids, here just one.
                RouteRequest(view, "photo", "deletephotos", new JArray(id).ToString());
                // The expected text has code, error and action in this order, so it only matches
                // an answer serialised exactly so.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"code\":200,\"error\":null,\"action\":\"deletephotos\""), 15000));
                // The file itself must be gone from the phone's storage, not just the list entry.
                Assert.False(File.Exists(Path.Combine(PhoneData, "storage/sdcard/DCIM/Camera/ToDelete.png")));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Photo_ShowOfAPhotoPulledFromThePhone_AnswersTheShow()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenPhotos(messages, out string id, "sunset.png");
                // No copy from an earlier pull is on the PC, so the photo comes from the phone.
                File.Delete(Path.Combine(Config.GetExternalPhotoPath(), id + ".png"));
                // showphoto takes the bare id, not a JSON value.
                RouteRequest(view, "photo", "showphoto", id);
                // The answer's content starts with the photo's display_name.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"showphoto\"},\"body\":{\"content\":{\"display_name\":\"sunset.png\""), 20000));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Photo_ExportOfTwoPhotosOfOneName_KeepsBoth()
        {
            // Two photos named Twin.png in different phone folders, copied from different sources
            // so their bytes differ.
            ScannedCopy("/sdcard/DCIM/Camera/IMG_0001.png", "/sdcard/DCIM/Camera/Twin.png");
            ScannedCopy("/sdcard/DCIM/Camera/IMG_0002.png", "/sdcard/Pictures/Twin.png");
            string folder = Path.Combine(Path.GetTempPath(), "photo-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                // The id is discarded because both Twin.png ids are needed, and OpenPhotos returns
                // only the first.
                WebView view = OpenPhotos(messages, out _, "Twin.png");
                // After finishaction, the collected messages hold the whole photo list.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"finishaction\""), 30000));
                List<string> ids;
                // Collects every Twin.png entry in every message; Distinct drops an id repeated
                // when the list is sent more than once.
                lock (messages) ids = messages.SelectMany(m => System.Text.RegularExpressions.Regex.Matches(Text(m, false), "\\{[^{}]*\"display_name\":\"Twin.png\"[^{}]*\\}").Cast<System.Text.RegularExpressions.Match>())
                    .Select(t => (string)JObject.Parse(t.Value)["_id"]).Distinct().ToList();
                Assert.Equal(2, ids.Count);
                // The folder dialog's answer, as it hands it to the view.
                view.GetType().GetMethod("SelectExportPhotosFolderCallback", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { true, folder, ids });
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"exportfiles\"") && Text(m, false).Contains("\"content\":\"100\""), 20000));
                // The second file gets the name Twin (1).png; different bytes show that neither
                // export overwrote the other.
                Assert.NotEqual(File.ReadAllBytes(Path.Combine(folder, "Twin.png")), File.ReadAllBytes(Path.Combine(folder, "Twin (1).png")));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Photo_SetWallpaperOfAnEditedPhoto_SetsTheEdit()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenPhotos(messages, out string id);
                // A unique local file stands for the page's edited photo.
                string edit = Path.Combine(Path.GetTempPath(), "wallpaper-edit-" + Guid.NewGuid().ToString("N") + ".png");
                File.WriteAllBytes(edit, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 });
                // setwallpaper takes the photo id and the local path of the edit to upload.
                RouteRequest(view, "photo", "setwallpaper", new JArray(id, edit).ToString());
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"action\":\"setwallpaper\"") && Text(m, false).Contains("\"code\":200"), 20000));

                // The phone's wallpaper is the uploaded edit.
                ProcessStartInfo read = new ProcessStartInfo("python3", "-c \"import sqlite3,sys; print(sqlite3.connect(sys.argv[1]).execute("
                    + "\\\"SELECT value FROM phone WHERE key='wallpaper'\\\").fetchone()[0])\" " + Path.Combine(PhoneData, "phone.db"))
                { UseShellExecute = false, RedirectStandardOutput = true };
                string wallpaper;
                // Trim removes the newline that print adds.
                using (Process p = Process.Start(read)) wallpaper = p.StandardOutput.ReadToEnd().Trim();
                // The phone path is mapped under PhoneData/storage and compared byte for byte with
                // the edit.
                Assert.Equal(File.ReadAllBytes(edit), File.ReadAllBytes(Path.Combine(PhoneData, "storage" + wallpaper)));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        /// <summary>
        /// An edit whose upload fails (the free name beside the photo is a folder on the phone)
        /// answers the page's save, crop save and wallpaper calls with an error.
        /// </summary>
        [Fact]
        public void Photo_FailedUploadOfAnEdit_AnswersWithAnError()
        {
            // A copy to edit, so that the folder made next blocks only this photo's uploads.
            ScannedCopy("/sdcard/DCIM/Camera/IMG_0002.png", "/sdcard/DCIM/Camera/Blocked.png");
            // A directory takes up Blocked-1.png on the phone, so no upload can be saved under
            // that name.
            Directory.CreateDirectory(Path.Combine(PhoneData, "storage/sdcard/DCIM/Camera/Blocked-1.png"));
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenPhotos(messages, out string id, "Blocked.png");
                string edit = Path.Combine(Path.GetTempPath(), "blocked-edit-" + Guid.NewGuid().ToString("N") + ".png");
                File.WriteAllBytes(edit, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 });
                // The three calls are sent without waiting in between, so their tasks fail side by
                // side.
                RouteRequest(view, "photo", "savephoto", new JArray(id, edit).ToString());
                RouteRequest(view, "photo", "savecropphoto", new JArray(edit, "/sdcard/DCIM/Camera/Blocked.png").ToString());
                RouteRequest(view, "photo", "setwallpaper", new JArray(id, edit).ToString());
                foreach (string action in new[] { "savephoto", "savecropphoto", "setwallpaper" })
                {
                    // Each of the three actions must be answered with code 500.
                    Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"code\":500,\"error\":null,\"action\":\"" + action + "\""), 20000));
                }
                // A later upload that succeeds finishes only its own task, not the failed ones.
                Directory.Delete(Path.Combine(PhoneData, "storage/sdcard/DCIM/Camera/Blocked-1.png"));
                RouteRequest(view, "photo", "savephoto", new JArray(id, edit).ToString());
                // Assert.Null needs WaitFor to time out: for 10 s, no code 200 may arrive for
                // savecropphoto or setwallpaper after the new savephoto.
                Assert.Null(WaitFor(messages, m => Text(m, false).Contains("\"code\":200") && (Text(m, false).Contains("\"action\":\"savecropphoto\"") || Text(m, false).Contains("\"action\":\"setwallpaper\"")), 10000));
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Apps_InstallOfAFileThatIsNoApk_FailsWithThePhonesMessage()
        {
            // The .apk ending gets the file accepted for install, but its content is plain text.
            string notApk = Path.Combine(Path.GetTempPath(), "text-" + Guid.NewGuid().ToString("N") + ".apk");
            File.WriteAllText(notApk, "a text file, renamed");
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView taskView = OpenView(ViewFactory.ViewType.TASK, "task", messages);
                WebView appView = OpenView(ViewFactory.ViewType.APP, "appslist", messages);
                RouteRequest(appView, "appslist", "appinstall", new JObject { ["path"] = notApk }.ToString());
                // The row of this file (the task list may show other rows too) waits for the user's start.
                CallbackMessageEventArgs waiting = WaitFor(messages, m => Text(m, false).Contains("\"isShowStartIcon\":true") && Text(m, false).Contains(Path.GetFileNameWithoutExtension(notApk)), 15000);
                Assert.NotNull(waiting);
                JToken row = JObject.Parse(Text(waiting, false)).SelectToken("body.content");
                // Starting the task makes the phone try the install.
                RouteRequest(taskView, "task", "taskStart", new JObject { ["id"] = row["id"], ["type"] = row["type"] }.ToString());
                // The expected message is read from the resource the code uses, through reflection
                // on a non-public static property, so the test matches whatever text that resource
                // holds.
                string notApkText = (string)typeof(UserSettings).Assembly.GetType("CoreUtils.Properties.ResourcesCoreUtils")
                    .GetProperty("INSTALL_PARSE_FAILED_NOT_APK", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // The install's failure must carry that text as its message.
                Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("\"message\":\"" + notApkText + "\""), 30000));
            }
            finally
            {
                ConnectPhone(false);
            }
        }
    }
}
