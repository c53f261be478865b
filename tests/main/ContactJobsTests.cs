using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Search;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The contacts page on the phone stand-in (its seed's groups Friends, holding Alice, and
    /// Family): the phone's groups, the pinyin search, a contact's edit, the SMS list's "add
    /// contact" and a CSV file import.
    /// </summary>
    public class ContactJobsTests : IDisposable
    {
        readonly List<CallbackMessageEventArgs> messages = new List<CallbackMessageEventArgs>();
        readonly WebView view;

        public ContactJobsTests()
        {
            ConnectPhone(true);
            // The API level the system adapter reads from the phone (the stand-in is SDK 8).
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
            view = OpenView(ViewFactory.ViewType.CONTACT, "contact", messages);
        }

        public void Dispose()
        {
            ConnectPhone(false);
        }

        static bool Is(CallbackMessageEventArgs m, string action)
        {
            return (m.Arg ?? "").Contains("\"action\":\"" + action + "\"");
        }

        [Fact]
        public void Groups_ThePhonesFriendsAndFamilyListed_FriendsListsAlice()
        {
            // The list's first load sends the accounts and then the groups.
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            CallbackMessageEventArgs groups = WaitFor(messages, m => Is(m, "showgroups") && m.Arg.Contains("\"gname\":\"Friends\""), 20000);
            Assert.NotNull(groups);
            Assert.Contains("\"gname\":\"Family\"", groups.Arg);
            var friends = JToken.Parse(groups.Arg)["body"]["content"]["mGroups"].First(g => (string)g["gname"] == "Friends");
            lock (messages) messages.Clear();
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"" + friends["gid"] + "\"}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "showcontactsummarys"), 20000);
            Assert.Contains("\"groupFilter\":\"" + friends["gid"] + "\"", list.Arg);
            Assert.Contains("Alice Chen", list.Arg);
        }

        [Fact]
        public void Search_Pinyin_FindsTheChineseName()
        {
            // The contacts tab starts the search engine (MainForm.SwitchToContactTab); it indexes
            // the phone's contacts in the background each time they change, here by the new one.
            Facade.StartContactEngine();
            RouteRequest(view, "contact", "addcontact", "{\"name\":{\"value\":\"张伟\"},\"phones\":[{\"number\":\"13800138010\",\"type\":2}]}");
            Assert.NotNull(WaitFor(messages, m => Is(m, "addcontact"), 20000));
            // The search box's keyword, typed again until the index holds the new contact.
            CallbackMessageEventArgs found = null;
            Pump(() => { view.DoSearch("zhang"); found = WaitFor(messages, m => Is(m, "showcontactsummarys") && m.Arg.Contains("\"name\":\"张伟\""), 500); return found != null; }, 20000);
            Assert.NotNull(found);
        }

        [Fact]
        public void EditContact_DropsAPhoneRowNotYetSaved_KeepsTheOtherRows()
        {
            // Carol's editor drops her e-mail and a phone row typed but not saved (it has no id).
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "showcontactsummarys") && m.Arg.Contains("Carol Wang"), 20000);
            var summary = JToken.Parse(list.Arg)["body"]["content"]["contacts"].First(c => (string)c["name"] == "Carol Wang");
            RouteRequest(view, "contact", "showcontact", "{\"id\":\"" + summary["id"] + "\"}");
            JToken carol = JToken.Parse(WaitFor(messages, m => Is(m, "showcontact"), 20000).Arg)["body"]["content"];
            var drop = new JObject { ["person"] = carol["person"], ["emails"] = carol["emails"], ["phones"] = new JArray(new JObject { ["number"] = "13900000000" }) };
            RouteRequest(view, "contact", "editcontact", new JArray(null, drop).ToString());
            CallbackMessageEventArgs edited = WaitFor(messages, m => Is(m, "editcontact"), 20000);
            Assert.Contains("13800138003", edited.Arg);
            Assert.DoesNotContain("carol@example.com", edited.Arg);
        }

        [Fact]
        public void SearchEngine_SearchRightAfterAReload_FindsTheContact()
        {
            // The engine is built, then loaded again as the contacts change, and the search box's
            // keyword is sent at once.
            var contacts = new List<Contact> { new Contact { person = new Contact.Person { _id = "p1" }, name = new Contact.Name { value = "Dora Lake" } } };
            ContactSearchEngine engine = ContactSearchEngine.Load(contacts);
            var request = new SearchRequest("dora", SearchVertical.CONTACT, (int)ContactSearchProjection.NAME, null);
            Pump(() => { engine.Search(request); return request.response != null; }, 10000);
            ContactSearchEngine.Load(contacts);
            request.response = null;
            Pump(() => { engine.Search(request); return request.response != null; }, 10000);
            Assert.NotEmpty(request.response.results);
        }

        [Fact]
        public void SearchEngine_StarGroupWithAContactWithoutPerson_AnswersTheSearch()
        {
            // A contact that has no person record, searched within the starred group.
            var contacts = new List<Contact> { new Contact { name = new Contact.Name { value = "Ezra Pond" } } };
            ContactSearchEngine engine = ContactSearchEngine.Load(contacts);
            var star = new List<SearchFilter> { new SearchFilter((int)ContactFilter.GROUPID, SearchFilterOperator.EQ, "star") };
            var request = new SearchRequest("ezra", SearchVertical.CONTACT, (int)ContactSearchProjection.NAME, star);
            Pump(() => { engine.Search(request); return request.response != null; }, 10000);
            Assert.Empty(request.response.results);
        }

        [Fact]
        public void SmsAddContact_BeforeAnyContactView_OpensTheEditorWithTheNumber()
        {
            // As after a phone connects (MainForm.Connection): no contact view made yet.
            ViewFactory.ResetAllViews();
            WebView sms = OpenView(ViewFactory.ViewType.SMS, "smslist", messages);
            Type routerType = typeof(ViewFactory).Assembly.GetType("RequestRouting.RequestRouter");
            MethodInfo route = routerType.GetMethod("RouteRequest");
            object[] args = new object[route.GetParameters().Length];
            args[0] = "smslist"; args[1] = "addcontact"; args[2] = "13800138055"; args[5] = sms;
            // MainForm's contact tab switch, which makes the contact view.
            args[8] = (LoadViewHandle)(() => OpenView(ViewFactory.ViewType.CONTACT, "contact", messages));
            route.Invoke(routerType.GetMethod("GetInstance").Invoke(null, null), args);
            // The contact page's first call once it has loaded.
            RouteRequest(ViewFactory.ContactView, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            Assert.NotNull(WaitFor(messages, m => Is(m, "addcontacteditor") && m.Arg.Contains("13800138055"), 20000));
        }

        [Fact]
        public void CsvImport_WindowsMailNameColumn_ListsTheName()
        {
            // A Windows Mail file whose contact has its name in the Name column only.
            string[] header = (string[])typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.ContactsCSVFormats+WindowsMail")
                .GetField("Header", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string[] row = new string[header.Length];
            row[Array.IndexOf(header, "Name")] = "Wendy Moss";
            string file = Path.Combine(Path.GetTempPath(), "name-column.csv");
            File.WriteAllText(file, string.Join(",", header) + "\r\n" + string.Join(",", row) + "\r\n");
            // The file dialog's answer, as it hands it to the view.
            view.GetType().GetMethod("OnImportFilesSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { true, new[] { file }, file });
            CallbackMessageEventArgs read = WaitFor(messages, m => Is(m, "contactimportsenddata"), 20000);
            Assert.Contains("\"value\":\"Wendy Moss\"", read.Arg);
        }

        [Fact]
        public void CsvExport_TwoWordName_SurnameInLastNameColumnAndReadsBack()
        {
            // Alice Chen exported as a Windows Mail file, its save dialog answered with the file.
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "showcontactsummarys") && m.Arg.Contains("Alice Chen"), 20000);
            var alice = JToken.Parse(list.Arg)["body"]["content"]["contacts"].First(c => (string)c["name"] == "Alice Chen");
            object request = JsonConvert.DeserializeObject("{\"type\":1,\"contacts\":[\"" + alice["id"] + "\"],\"account_name\":\"All\",\"format\":\"CSV\"}",
                typeof(ViewFactory).Assembly.GetType("ContactExport.ContactExportRequest"));
            string file = Path.Combine(Path.GetTempPath(), "export.csv");
            view.GetType().GetMethod("OnExportFileSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { true, new[] { file }, file, request });
            string[] lines = File.ReadAllLines(file);
            string[] header = lines[0].Split(','), row = lines[1].Split(',');
            Assert.Equal("\"Chen\"", row[Array.IndexOf(header, "\"Last Name\"")]);
            // The program's own import reads the name back whole.
            view.GetType().GetMethod("OnImportFilesSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { true, new[] { file }, file });
            Assert.Contains("\"value\":\"Alice Chen\"", WaitFor(messages, m => Is(m, "contactimportsenddata"), 20000).Arg);
        }

        [Fact]
        public void BatchDelete_CancelWhileTheDeleteThreadWaitsForTheQueue_EndsTheBatch()
        {
            // The page's cancel comes while the delete thread waits for the queue's lock.
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "showcontactsummarys") && m.Arg.Contains("Carol Wang"), 20000);
            List<string> ids = JToken.Parse(list.Arg)["body"]["content"]["contacts"].Select(c => (string)c["id"]).ToList();
            AllContactDeleteAdapter adapter = AllContactDeleteAdapter.GetInstance();
            object queue = typeof(AllContactDeleteAdapter).GetField("batchDeletePersonIDList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(adapter);
            string error = "none yet";
            lock (queue)
            {
                adapter.DeletePerson(ids, e => error = e, p => { });
                System.Threading.Thread.Sleep(1000);
                adapter.CancelDeleteBatchPerson(TaskTypeID.ContackTypeTaskID.Det_Person);
            }
            Pump(() => error != "none yet", 20000);
            Assert.True(string.IsNullOrEmpty(error));
        }
    }
}
