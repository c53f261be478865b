using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using com.norvitec.pmp.brservice;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.View;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// Welcome, device connection and backup: a welcome page call goes through the router
    /// (RequestRouter.RouteRequest) to WelcomeView; with the phone stand-in running (tests/run.sh),
    /// a file goes to the phone and back through FileProviderParse (101/102), and a contacts
    /// backup is written and read back by the BR service client (8888).
    /// </summary>
    public class DeviceBackupTests
    {
        /// <summary>
        /// The program's assembly, from which the internal types are looked up by full name.
        /// </summary>
        static readonly Assembly App = typeof(ViewFactory).Assembly;

        /// <summary>
        /// Runs once, before the first test of the class, so every test starts with the connection
        /// manager created and set to ADB.
        /// </summary>
        static DeviceBackupTests()
        {
            ConnectionMgr.GetInstance();
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, null, 0);
        }

        /// <summary>
        /// Returns null when no matching answer arrives within 5 s. The diagnosis test relies on
        /// this for its Null case.
        /// </summary>
        static string RouteWelcome(string operation, string arg, string expect)
        {
            return Route(ViewFactory.ViewType.WELCOME, "welcome", operation, arg, expect, 5000, withOperation: true);
        }

        [Fact]
        public void Welcome_RescanDevices_AsksMainFormToRescan()
        {
            Assert.NotNull(RouteWelcome("rescandevices", null, "RESCAN_DEVICES"));
        }

        [Fact]
        public void Welcome_ShowDiagnosis_AnswersOnlyForAKnownProblem()
        {
            // 2000 = INSTALL_APK_FAILED has a diagnosis; 1000 = NO_DEVICE has none, so nothing is sent.
            Assert.NotNull(RouteWelcome("showdiagnosis", "2000", "showdiagnosis"));
            // This case passes only after the full 5 s wait expires.
            Assert.Null(RouteWelcome("showdiagnosis", "1000", "showdiagnosis"));
        }

        [Fact]
        public void FileProviderParse_PushThenPull_BringsTheSameBytesBack()
        {
            string local = Path.GetTempFileName(), back = local + ".back";
            // 700 KB is 716800 bytes, which goes out as one 524288-byte chunk and one 192512-byte
            // chunk.
            byte[] content = new byte[700 * 1024];   // two 512 KB push chunks
            // The fixed seed gives the same content on every run.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(local, content);
            const string remote = "/sdcard/Download/devicebackup-test.bin";

            Type parseType = App.GetType("DALMEVIA.PCSuit.FileProviderParse");
            object parse = parseType.GetMethod("GetInstance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Starts as a failure, so an ending through the error callback, which sets only the
            // event, still fails the status check below.
            FileTransferStatusCode status = FileTransferStatusCode.UNSUCCESS;
            var done = new AutoResetEvent(false);
            TransFileCallback callback = (l, r, code) => { status = code; done.Set(); };
            TransFileProgress progress = (l, r, p) => { };
            ErrorCallback error = code => done.Set();

            Assert.True((bool)parseType.GetMethod("PushFile", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(parse, new object[] { local, remote, callback, progress, error }));
            // WaitOne returns false after 20 s without a signal, which ends the test with this
            // message.
            Assert.True(done.WaitOne(20000), "push did not end");
            Assert.Equal(FileTransferStatusCode.TRANS_OK, status);
            // As the program's transfer tasks do, the finished transfer is stopped, which closes its file.
            parseType.GetMethod("StopPushFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parse, null);

            // Cleared so the pull's result cannot be mistaken for the push's TRANS_OK. The
            // auto-reset event was already reset by the wait above.
            status = FileTransferStatusCode.UNSUCCESS;
            Assert.True((bool)parseType.GetMethod("PullFile", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(parse, new object[] { back, remote, callback, progress, error }));
            Assert.True(done.WaitOne(20000), "pull did not end");
            Assert.Equal(FileTransferStatusCode.TRANS_OK, status);
            parseType.GetMethod("StopPullFile").Invoke(parse, null);
            // Assert.Equal compares the two arrays element by element.
            Assert.Equal(content, File.ReadAllBytes(back));
        }

        /// <summary>
        /// Written by OnBrResponse on the client's thread and read by RunSpec once progressEnded is
        /// signalled.
        /// </summary>
        static BRProgress lastProgress;
        static bool timedOut;
        static readonly AutoResetEvent progressEnded = new AutoResetEvent(false);

        /// <summary>
        /// Any reply whose type prints as "TimeOut" sets the flag. A progress that is no longer
        /// RUNNING is kept as the last result and wakes RunSpec; RUNNING updates are ignored.
        /// </summary>
        static void OnBrResponse(object type, object obj)
        {
            if (type.ToString() == "TimeOut") timedOut = true;
            BRProgress p = obj as BRProgress;
            if (p != null && p.Status != BRProgress.Types.Status.RUNNING)
            {
                lastProgress = p;
                progressEnded.Set();
            }
        }

        static BRProgress RunSpec(object client, Type clientType, BRServiceType kind, string file)
        {
            // One CONTACT item, so ItemList[0] in each result refers to it.
            BRSpec spec = new BRSpec.Builder().SetType(kind)
                .AddItem(new BRSpecItem.Builder().SetType(BRItemType.CONTACT).SetCount(0).Build()).Build();
            lastProgress = null;
            Assert.True((bool)clientType.GetMethod("SendSpecCommand").Invoke(client,
                new object[] { "pmp://br/startSpec", file, spec }));
            // Waits at most 20 s for a non-RUNNING progress.
            Assert.True(progressEnded.WaitOne(20000), "the task did not end");
            return lastProgress;
        }

        [Fact]
        public void BrServiceClient_ContactsBackup_IsWrittenAndReadBack()
        {
            Type clientType = App.GetType("BrService.BrServiceClient");
            object client = clientType.GetMethod("GetInstance").Invoke(null, null);
            // The handler type is nested in the internal client, so it is built from its own signature.
            MethodInfo set = clientType.GetMethod("SetBackupHandler");
            Type handlerType = set.GetParameters()[0].ParameterType;
            ParameterInfo[] ps = handlerType.GetMethod("Invoke").GetParameters();
            var a = Expression.Parameter(ps[0].ParameterType);
            var b = Expression.Parameter(ps[1].ParameterType);
            // Builds a lambda of the client's own handler type that converts its first argument to
            // object and passes both arguments to OnBrResponse.
            Delegate handler = Expression.Lambda(handlerType, Expression.Call(
                typeof(DeviceBackupTests).GetMethod("OnBrResponse", BindingFlags.NonPublic | BindingFlags.Static),
                Expression.Convert(a, typeof(object)), b), a, b).Compile();
            set.Invoke(client, new object[] { handler });

            BRProgress backup = RunSpec(client, clientType, BRServiceType.BACKUP, "devicebackup-test.zip");
            Assert.Equal(BRProgress.Types.Status.FINISHED, backup.Status);
            // The restore must later report this same count for the contact item.
            int written = backup.ItemList[0].AllCount;
            Assert.True(written > 0);

            BRProgress restore = RunSpec(client, clientType, BRServiceType.RESTORE, "devicebackup-test.zip");
            Assert.Equal(BRProgress.Types.Status.FINISHED, restore.Status);
            Assert.Equal(written, restore.ItemList[0].AllCount);
            // A finished task arms no timeout (3 s) behind it.
            Thread.Sleep(3500);
            Assert.False(timedOut);
        }
    }
}
