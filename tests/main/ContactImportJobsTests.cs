using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json.Linq;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// Contact import from Outlook and Gmail as the contacts page runs it: the page asks for the
    /// source's contacts (the Outlook and GData stand-ins' seeds, stubs/Outlook/seed and
    /// stubs/GData/seed), then hands the listed contacts back to be added to the phone stand-in.
    /// </summary>
    public class ContactImportJobsTests : IDisposable
    {
        public ContactImportJobsTests()
        {
            ConnectPhone(true);
            // The API level the system adapter reads from the phone (the stand-in is SDK 8).
            AllContactQueryAdapter.GetInstance().SetAPILevel(CoreUtils.Consts.AndroidOS.APILevel.Eight);
        }

        public void Dispose()
        {
            ConnectPhone(false);
        }

        /// <summary>A view's answer to the page, by the action it names.</summary>
        static bool Is(CallbackMessageEventArgs m, string action)
        {
            return m.Operation == action || (m.Arg ?? "").Contains("\"action\":\"" + action + "\"");
        }

        /// <summary>Reads the source through the page call, adds what it lists to the phone and returns the phone's contact list.</summary>
        static string ImportToPhone(string operation, string arg, params string[] names)
        {
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.CONTACT, "contact", messages);
            RouteRequest(view, "contact", operation, arg);
            CallbackMessageEventArgs read = WaitFor(messages, m => Is(m, "contactimportsenddata"), 20000);
            Assert.NotNull(read);
            foreach (string name in names)
            {
                Assert.Contains(name, read.Arg);
            }
            // The page hands back the listed contacts and groups (the answer's content) to be added.
            RouteRequest(view, "contact", "contactimportaddtophone", JToken.Parse(read.Arg)["body"]["content"].ToString());
            Assert.NotNull(WaitFor(messages, m => Is(m, "contactimportaddtophone") && m.Arg.Contains("\"isImporting\":false"), 30000));
            lock (messages) messages.Clear();
            RouteRequest(view, "contact", "showcontactsummarys", "{\"groupFilter\":\"all\"}");
            CallbackMessageEventArgs list = WaitFor(messages, m => Is(m, "showcontactsummarys"), 20000);
            Assert.NotNull(list);
            return list.Arg;
        }

        [Fact]
        public void Outlook_Import_ListsTheSeedContactsAndAddsThemToThePhone()
        {
            string phone = ImportToPhone("contactimportoutlook", "{}", "Olivia Brown", "Oscar Reed");
            Assert.Contains("Olivia Brown", phone);
            Assert.Contains("Oscar Reed", phone);
        }

        [Fact]
        public void Gmail_Import_ListsTheSeedContactsAndAddsThemToThePhone()
        {
            string phone = ImportToPhone("contactimportgmail", "{\"username\":\"demo@gmail.com\",\"password\":\"demo123\"}", "Grace Hall", "Gavin Park");
            Assert.Contains("Grace Hall", phone);
            Assert.Contains("Gavin Park", phone);
        }
    }
}
