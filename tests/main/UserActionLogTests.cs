/*
 * Checks the usage log upload against a local web server that answers every request with status
 * 200 and whatever text mAnswer holds. The constructor points the program's proxy setting at that
 * server, and Dispose puts back the proxy and type saved at construction before shutting the
 * server down. The first test counts POSTs to the log address while the body says "400" and then
 * "200". The second test checks that a saved log file over one megabyte is read back and merged
 * when the buffer is flushed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoreUtils.Common;
using CoreUtils.Network.Utilitis;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.UserLog;
using Newtonsoft.Json;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The usage log upload (UserActionLog): the collected records are written to the log file and
    /// posted to the log server through the program's proxy setting (here a local server that
    /// records the request). The server's answer decides: 200 ends the upload and removes the file;
    /// 400 (the file could not be read) ends it without retrying and keeps the file.
    /// </summary>
    public class UserActionLogTests : IDisposable
    {
        private readonly LocalWebServer mServer;
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the setting from
        /// before the local server was swapped in.
        /// </summary>
        private readonly ProxyMgr.ProxyType mSavedType = ProxyMgr.GetProxyType();
        private readonly ProxyMgr.Proxy mSavedProxy = ProxyMgr.GetProxy();
        /// <summary>
        /// The HTTP status is always 200, so the upload's decision rests on this body text.
        /// Volatile because the test thread changes it while the server answers on its own thread.
        /// </summary>
        private volatile string mAnswer = "400";

        public UserActionLogTests()
        {
            mServer = new LocalWebServer((string method, string url, string body, out int status, out string headers) =>
            {
                headers = null;
                status = 200;
                return mAnswer;
            });
            ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = mServer.Port.ToString(), User = "", Password = "" });
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
        }

        public void Dispose()
        {
            // Only a non-null saved proxy is put back; the type is restored either way.
            if (mSavedProxy != null) ProxyMgr.SetProxy(mSavedProxy);
            ProxyMgr.SetProxyType(mSavedType);
            mServer.Dispose();
        }

        int LogPosts()
        {
            // Counts only POSTs to the exact log upload address, so other traffic through the
            // proxy leaves the count unchanged.
            lock (mServer.Requests) return mServer.Requests.FindAll(r => r == "POST http://log.suite-host.example/upload/log").Count;
        }

        [Fact]
        public void LogIsPosted_KeptWhenTheServerCannotReadIt_RemovedOnceAccepted()
        {
            // Ticks make the GUID, and so the file name, new on each run, so a leftover file can't
            // satisfy File.Exists.
            string guid = "jobs-log-test-" + DateTime.Now.Ticks;
            string file = Config.GetExternalAppDataPath() + guid + ".log";
            UserActionLog log = UserActionLog.GetInstance();
            log.SetGUID(guid);
            Assert.True(log.AddLog(new LogDataItem("ButtonClickEvent", "{\"button\":\"test\"}"), true));

            Pump(() => LogPosts() > 0, 10000);
            // The condition never holds, so this just waits 1.5 s, long enough for a retry to show
            // up as a second POST.
            Pump(() => false, 1500);   // a retry would come after a second
            Assert.Equal(1, LogPosts());
            Assert.True(File.Exists(file));

            mAnswer = "200";
            // With the body now "200", the forced send is the second POST, and it should remove
            // the file.
            log.ForceSendLogtoServer();
            Pump(() => !File.Exists(file), 10000);
            Assert.Equal(2, LogPosts());
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void SavedLogOverOneMegabyte_IsReadBack_AndSavedAgainWithTheNewEntries()
        {
            string file = Config.GetExternalAppDataPath() + "UserLog.log";
            var saved = new LogStruct { logPair = new List<LogDataItem>() };
            // 1200 entries of 1000 characters give over 1,200,000 characters of JSON, past one
            // megabyte.
            for (int i = 0; i < 1200; i++)
            {
                saved.logPair.Add(new LogDataItem("ButtonClickEvent", new string('x', 1000)));
            }
            File.WriteAllText(file, JsonConvert.SerializeObject(saved));
            try
            {
                UserActionLog log = UserActionLog.GetInstance();
                log.LogActionStruct.logPair = new List<LogDataItem> { new LogDataItem("ButtonClickEvent", "new") };
                log.ForceFlushBufferToFile();

                LogStruct kept = JsonConvert.DeserializeObject<LogStruct>(File.ReadAllText(file));
                // 1200 saved entries plus the one new entry make 1201, and the new one at index
                // 1200 shows it was appended after the saved ones.
                Assert.Equal(1201, kept.logPair.Count);
                Assert.Equal("new", kept.logPair[1200].value);
            }
            finally
            {
                // The shared UserLog.log is removed even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
