using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Network.ConnectionService;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The contact and SMS pages: a page call goes through the program's router
    /// (RequestRouter.RouteRequest, where MainForm sends every JavaScript call) to the view's
    /// handler, which answers the page through MainForm's message handler. The SMS list comes from
    /// the phone stand-in (tests/run.sh starts it). Also the contact file export and import.
    /// </summary>
    public class ContactsSmsTests
    {
        /// <summary>
        /// Points the program's data link at the phone stand-in, as MainForm does when a phone
        /// connects over USB (adb forward to 127.0.0.1:10101).
        /// </summary>
        static void ConnectPhone()
        {
            // The device monitor (a hidden window) is made on the UI thread, as the program's start makes it.
            ConnectionMgr.GetInstance().GetDeviceMonitor();
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, "127.0.0.1", 10101);
            // The API level the system adapter reads from the phone (the stand-in is SDK 8).
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
        }

        [Fact]
        public void Contact_ShowContactSummarys_AnswersThePhonesContacts()
        {
            // The phone stand-in's seed holds the contact Alice Chen.
            ConnectPhone();
            string answer = Route(ViewFactory.ViewType.CONTACT, "contact", "showcontactsummarys", "{}", "Alice Chen", 20000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void ContactTables_TwoRebuildsAtOnce_EndWithoutAnExceptionAndWhole()
        {
            // Each change of the contacts cache rebuilds ContactsInfoProvider's tables on the thread
            // that made it: here the list load and a group insert's reply, at once.
            var contacts = new List<Contact>();
            for (int i = 0; i < 3000; i++)
            {
                contacts.Add(new Contact
                {
                    raw_id = "r" + i,
                    person = new Contact.Person { _id = "p" + i },
                    phones = new List<Contact.Phone> { new Contact.Phone { number = "139" + i.ToString("D8") } }
                });
            }
            CacheContactsSyn cache = CacheContactsSyn.GetInstance();
            ContactsInfoProvider provider = ContactsInfoProvider.GetInstance();
            List<Contact> oldContacts = cache.GetContactsList();
            List<Group> oldGroups = cache.GetGroupsList();
            try
            {
                for (int run = 0; run < 20; run++)
                {
                    Exception error = null;
                    var load = new Thread(() => { try { cache.ReplaceExistList(contacts, new List<Group>(), null, null); } catch (Exception e) { error = e; } });
                    var insert = new Thread(() => { try { cache.InsertCacheGroups(new Group { _id = "g" + run, name = "G" }); } catch (Exception e) { error = e; } });
                    load.Start();
                    insert.Start();
                    load.Join();
                    insert.Join();
                    Assert.Null(error);
                    Assert.Equal(3000, provider.GetContactsPhonePersonIDList().Count);
                    Assert.Equal("p2999", provider.GetPersonIDByPhone("13900002999"));
                }
            }
            finally
            {
                cache.ReplaceExistList(oldContacts, oldGroups, cache.GetContactAccountsList(), cache.GetRingtoneList());
            }
        }

        [Fact]
        public void ContactQuery_BatchWhoseContactsTableIsEmpty_Completes()
        {
            // The reply to the first batch's contacts table of a phone with no contacts (or the
            // batch after a count that is a multiple of 250): no rows.
            ContactQueryDataModel model = ContactQueryDataModel.GetInstance();
            Type type = typeof(ContactQueryDataModel);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
            var statuses = new List<CacheWatcher.CacheStatus>();
            FieldInfo tables = type.GetField("mStatusContactsDataTable", flags);
            tables.SetValue(null, Activator.CreateInstance(tables.FieldType));
            type.GetField("mAllMessageID", flags).SetValue(model, new List<int> { 987654 });
            type.GetField("mMessageIDType", flags).SetValue(model, new System.Collections.Hashtable { { 987654, CoreUtils.Consts.AndroidDataTables.Type.CONTACT_ALL } });
            type.GetField("mQueryStartIndex", flags).SetValue(model, 0);
            type.GetField("mStopwatch", flags).SetValue(model, System.Diagnostics.Stopwatch.StartNew());
            type.GetField("mQueryCallbackDelegate", flags).SetValue(model, new GetContactsCallback((msg, c, g, a, status) => statuses.Add(status)));

            type.GetMethod("OnData_batch", flags).Invoke(model, new object[] { 987654, new System.Data.DataTable() });

            Assert.Contains(CacheWatcher.CacheStatus.CACHE_READY, statuses);
        }

        [Fact]
        public void Sms_ShowSms_AnswersThePhonesMessages()
        {
            // The phone stand-in's seed holds "Hi, are we still on for lunch?".
            ConnectPhone();
            string answer = Route(ViewFactory.ViewType.SMS, "smslist", "showsms", "{}", "lunch", 15000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void Sms_SendMessage_ThePhoneSendsIt()
        {
            ConnectPhone();
            // The phone's system info marks the device as linked, as the system adapter does once
            // the phone answers.
            Type cacheType = typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync");
            object cache = cacheType.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            cacheType.GetMethod("SetDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(cache, new object[] { new DeviceSystemInfo() });
            string answer;
            try
            {
                answer = Route(ViewFactory.ViewType.SMS, "smssend", "sendmessage",
                    "{\"content\":\"See you at 8\",\"numbers\":[\"13800138009\"]}", "\"speed\":\"1/1\"", 15000);
            }
            finally
            {
                cacheType.GetMethod("ClearCacheDeviceSystemInfo", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(cache, null);
            }
            Assert.NotNull(answer);
        }

        [Fact]
        public void Search_SmsKeyword_AnswersTheMatchingMessages()
        {
            ConnectPhone();
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.SMS, "smslist", messages);
            // The list is shown first, as a person searches the messages they see.
            RouteRequest(view, "smslist", "showsms", "{}");
            Assert.NotNull(WaitFor(messages, m => Text(m, false).Contains("lunch"), 15000));
            lock (messages) messages.Clear();
            view.DoSearch("lunch");
            CallbackMessageEventArgs answer = WaitFor(messages, m => Text(m, false).Contains("searchsms"), 15000);
            // The search box is cleared as MainForm's clearsearch does, so the list shows again.
            view.SetSearchKey(null);
            Assert.NotNull(answer);
            Assert.Contains("lunch", Text(answer, false));
        }

        [Fact]
        public void ContactFile_ExportThenImport_KeepsNamesPhonesAndMails()
        {
            Type exporterType = typeof(ViewFactory).Assembly.GetType("ContactImportExport.ContactImportExporter");
            object exporter = Activator.CreateInstance(exporterType, true);
            var contact = new Contact
            {
                name = new Contact.Name { value = "Zhang San" },
                phones = new List<Contact.Phone> { new Contact.Phone { number = "13800138001", type = (int)Contact.Phone.Type.MOBILE } },
                emails = new List<Contact.Email> { new Contact.Email { address = "zs@example.com", type = (int)Contact.Email.Type.HOME } },
                note = new Contact.Note { value = "Call at 10:30 about the 15\" laptop" }
            };
            foreach (var format in new[] { ContactImportExportHelper.Type.CSV, ContactImportExportHelper.Type.SmartPhone_CSV, ContactImportExportHelper.Type.VCARD })
            {
                string file = Path.Combine(Path.GetTempPath(), "contacts-test" + (format == ContactImportExportHelper.Type.VCARD ? ".vcf" : ".csv"));
                exporterType.GetMethod("WriteExportFile", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(exporter, new object[] { format, file, new List<Contact> { contact }, new List<Group>() });

                object[] parsed = { new[] { file }, null, null };
                exporterType.GetMethod("ParseImportFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(exporter, parsed);
                var contacts = (List<Contact>)parsed[1];
                Assert.Single(contacts);
                Assert.Equal("Zhang San", contacts[0].name.value);
                Assert.Equal("13800138001", contacts[0].phones[0].number);
                Assert.Equal((int)Contact.Phone.Type.MOBILE, contacts[0].phones[0].type);
                Assert.Equal("zs@example.com", contacts[0].emails[0].address);
                Assert.Equal("Call at 10:30 about the 15\" laptop", contacts[0].note.value);
            }
        }

        [Fact]
        public void ContactFile_CsvQuotedComma_StaysInItsField()
        {
            // A phone CSV (the SmartPhone_CSV layout) from another program, whose note is quoted
            // because it holds a comma.
            string[] header = (string[])typeof(ViewFactory).Assembly.GetType("DALMEVIA.PCSuit.ContactsCSVFormats+Nokia")
                .GetField("Header", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string[] row = new string[header.Length];
            row[Array.IndexOf(header, "First name")] = "Wang";
            row[Array.IndexOf(header, "Notes")] = "\"Gate code 1234, ring twice\"";
            string file = Path.Combine(Path.GetTempPath(), "contacts-quoted.csv");
            File.WriteAllText(file, string.Join(",", header) + "\r\n" + string.Join(",", row) + "\r\n");

            Type exporterType = typeof(ViewFactory).Assembly.GetType("ContactImportExport.ContactImportExporter");
            object[] parsed = { new[] { file }, null, null };
            exporterType.GetMethod("ParseImportFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(exporterType, true), parsed);
            var contacts = (List<Contact>)parsed[1];
            Assert.Single(contacts);
            Assert.Equal("Gate code 1234, ring twice", contacts[0].note.value);
        }
    }
}
