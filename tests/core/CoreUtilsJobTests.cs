/*
 * Drives CoreUtils pieces with inputs the tests build by hand. Loopback TcpListeners on a "phone"
 * thread exchange hand-framed messages with the V1 and V2 TCP clients. Table files are written as
 * encrypted XML, optionally zipped, and read back by the driver and device tables. Zip, hashing,
 * card copy, photo copies, ApkHelper, quoted-printable decoding and UserSettings run against fresh
 * temp folders. Frame and ReadFrameBody are inverses, and ReplyBody builds the phone's reply body.
 * The static constructor creates the ConnectionMgr singleton before any test runs.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using CoreUtils.Common;
using CoreUtils.DeviceMgr.CPTable;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.Network.TCP;
using CoreUtils.Network.Transfer;
using CoreUtils.Network.WDDataTable;
using RawDataTable = DALMEVIA.PCSuit.RawDataTable;
using RawDataTableException = DALMEVIA.PCSuit.RawDataTableException;
using DALMEVIA.PCSuit.Network.ConnectionService;
using ICSharpCode.SharpZipLib.Zip;
using XMLHelper = DALMEVIA.PCSuit.DeviceConnectionLayer.Utility.XMLHelper;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// CoreUtils' own jobs: the data-table wire format, the V2 phone link, zip, hashing, the card
    /// copy, photo copies, APK metadata and settings.
    /// </summary>
    public class CoreUtilsJobTests
    {
        /// <summary>
        /// Runs once, before the first test touches this class. The returned instance is discarded,
        /// so only the side effects of creating it matter.
        /// </summary>
        static CoreUtilsJobTests()
        {
            ConnectionMgr.GetInstance();
        }

        static string NewDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own new
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "coretest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The compiler fills in the path of the calling source file, for example
        /// .../tests/core/CoreUtilsJobTests.cs. Two GetDirectoryName steps give .../tests. This is
        /// a build-time path, so the source tree must still be at that location when the tests run.
        /// </summary>
        static string TestsDir([System.Runtime.CompilerServices.CallerFilePath] string source = null)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(source));
        }

        static string Cell(DataTable dt, int row, int col)
        {
            return TypeConvert.BinaryObjectToString(dt.Rows[row][col]);
        }

        [Fact]
        public void QueryRequestDecodesWithByteToData()
        {
            // id is passed by ref, and the assertion below compares against whatever value the
            // call leaves in it.
            int id = 41;
            byte[] request = new SQLDataTableBuildService().BuildQueryRawData("content://sms",
                new[] { "_id", "body" }, "read=?", new[] { "0" }, "date DESC", new[] { "int", "string" }, ref id);

            int msgId, type;
            DataTable dt;
            Assert.True(TypeConvert.ByteToData(request, out msgId, out type, out dt));
            Assert.Equal(id, msgId);
            Assert.Equal(2, type);
            // The request decodes to a message of type 2 with one row of six columns. Cells 0, 2
            // and 4 hold the URI, the selection and the sort order.
            Assert.Equal(6, dt.Columns.Count);
            Assert.Equal("content://sms", Cell(dt, 0, 0));
            Assert.Equal("read=?", Cell(dt, 0, 2));
            Assert.Equal("date DESC", Cell(dt, 0, 4));
        }

        /// <summary>
        /// Frame layout: a 4-byte big-endian length that counts the whole frame (header, body and
        /// trailer), then the body, then '^'. Example: a 12-byte body gives length 17, so the
        /// header is 00 00 00 11.
        /// </summary>
        static byte[] Frame(byte[] body)
        {
            byte[] frame = new byte[body.Length + 5];
            int len = frame.Length;
            frame[0] = (byte)(len >> 24); frame[1] = (byte)(len >> 16); frame[2] = (byte)(len >> 8); frame[3] = (byte)len;
            Array.Copy(body, 0, frame, 4, body.Length);
            frame[frame.Length - 1] = (byte)'^';
            return frame;
        }

        /// <summary>
        /// Reverses Frame. Because the length includes its own 4 header bytes, len - 4 bytes
        /// remain: the body plus the '^' trailer, which is checked and then dropped.
        /// </summary>
        static byte[] ReadFrameBody(NetworkStream s)
        {
            byte[] head = new byte[4];
            ReadFully(s, head);
            int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            byte[] rest = new byte[len - 4];
            ReadFully(s, rest);
            Assert.Equal((byte)'^', rest[rest.Length - 1]);
            byte[] body = new byte[rest.Length - 1];
            Array.Copy(rest, body, body.Length);
            return body;
        }

        /// <summary>
        /// NetworkStream.Read may return fewer bytes than asked for, so this loops until the buffer
        /// is full. A return of 0 means the peer closed, and throwing then stops the loop from
        /// spinning forever.
        /// </summary>
        static void ReadFully(NetworkStream s, byte[] buf)
        {
            for (int got = 0; got < buf.Length; )
            {
                int n = s.Read(buf, got, buf.Length - got);
                if (n <= 0) throw new IOException("closed");
                got += n;
            }
        }

        /// <summary>
        /// A reply table as the phone sends it: [msgId][gzip(type rows cols cells)] (gzip = true),
        /// or uncompressed.
        /// </summary>
        static byte[] ReplyBody(int msgId, string cell, bool gzip)
        {
            // Builds a table with msgId and type 1 holding one string cell. The bytes start with
            // the 4-byte msgId, which is split off as the prefix.
            DataTableMarshal table = new DataTableMarshal();
            table.AddHeader(ref msgId, 1, 1, 1);
            table.AddString(cell);
            byte[] all = table.GetBytes();
            byte[] payload = new byte[all.Length - 4];
            Array.Copy(all, 4, payload, 0, payload.Length);
            if (gzip)
            {
                MemoryStream ms = new MemoryStream();
                // Disposing the GZipStream before ToArray writes the last block and the gzip
                // trailer. Without that, the payload would be cut short.
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress)) gz.Write(payload, 0, payload.Length);
                payload = ms.ToArray();
            }
            // The original 4-byte msgId goes back in front of the payload, compressed or not.
            byte[] body = new byte[4 + payload.Length];
            Array.Copy(all, 0, body, 0, 4);
            Array.Copy(payload, 0, body, 4, payload.Length);
            return body;
        }

        /// <summary>
        /// One V2 exchange with a listener on 127.0.0.1: the request arrives framed, each reply
        /// (gzip and plain) reaches OnData decoded, and the finish frame reaches OnFinish.
        /// </summary>
        [Fact]
        public void TcpClientV2ExchangesFramedMessages()
        {
            // Port 0 lets the OS choose a free port, which is then read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            byte[] request = Encoding.UTF8.GetBytes("request-body");
            byte[] received = null;
            // The phone side accepts one connection and reads the framed request. It then sends
            // the replies in one write: a gzip reply, a plain reply, and a finish frame whose body
            // is a single '^'.
            Thread phone = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    received = ReadFrameBody(s);
                    byte[] replies = Combine(Frame(ReplyBody(7, "zipped", true)), Frame(ReplyBody(7, "plain", false)),
                        Frame(new[] { (byte)'^' }));
                    s.Write(replies, 0, replies.Length);
                    // Keeps the socket open so the client can read every frame before the
                    // connection closes.
                    Thread.Sleep(500);
                }
            });
            phone.Start();

            var cells = new System.Collections.Generic.List<string>();
            var finished = new ManualResetEvent(false);
            TCPConnectionClientV2 client = TCPConnectionClientV2.Create("127.0.0.1", port);
            try
            {
                // Start takes three callbacks: data, error and finish. The data callback gets
                // bodies that are already gunzipped, so ByteToData decodes both replies the same
                // way.
                Assert.True(client.Start(
                    (data, conn) =>
                    {
                        int msgId, type; DataTable dt;
                        TypeConvert.ByteToData(data, out msgId, out type, out dt);
                        lock (cells) cells.Add(type + ":" + Cell(dt, 0, 0));
                    },
                    (error, conn) => { },
                    conn => finished.Set()));
                Assert.True(client.Send(request));
                // The finish frame must arrive within 5 s. cells is checked after Stop, expecting
                // the two replies as type 1, in the order they were sent.
                Assert.True(finished.WaitOne(5000));
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
            Assert.Equal(request, received);
            Assert.Equal(new[] { "1:zipped", "1:plain" }, cells.ToArray());
        }

        /// <summary>
        /// Keeps the last body and signals Got. OnError is ignored, so a failed link shows up only
        /// as the 5-second wait timing out.
        /// </summary>
        class Receiver : ITCPReceiver
        {
            public byte[] Data;
            public readonly ManualResetEvent Got = new ManualResetEvent(false);
            public void OnData(byte[] data) { Data = data; Got.Set(); }
            public void OnError(int errorCode) { }
        }

        /// <summary>
        /// The V1 client (file/app/JSON adapters) hands each frame's body up as it came: it does
        /// not gunzip, so the phone must answer V1 sockets uncompressed.
        /// </summary>
        [Fact]
        public void TcpClientV1PassesBodyUnchanged()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // A gzipped reply body. The V1 client must deliver these exact bytes, msgId prefix and
            // compressed payload included.
            byte[] body = ReplyBody(3, "zipped", true);
            Thread phone = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    // Frame(body) is body.Length + 5 bytes long, so this writes the whole frame.
                    c.GetStream().Write(Frame(body), 0, body.Length + 5);
                    Thread.Sleep(500);
                }
            });
            phone.Start();
            Receiver receiver = new Receiver();
            TCPConnectionClient client = TCPConnectionClient.Create("127.0.0.1", port);
            try
            {
                // The V1 Start returns an int, and this test expects 1 from a successful
                // connection.
                Assert.Equal(1, client.Start(receiver));
                Assert.True(receiver.Got.WaitOne(5000));
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
            Assert.Equal(body, receiver.Data);
        }

        /// <summary>
        /// After the link drops, Resend connects again and sends the kept request as a whole frame.
        /// </summary>
        [Fact]
        public void TcpClientV2ResendSendsAWholeFrame()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            byte[] request = Encoding.UTF8.GetBytes("request-body");
            var lost = new ManualResetEvent(false);
            TCPConnectionClientV2 client = TCPConnectionClientV2.Create("127.0.0.1", port);
            try
            {
                Assert.True(client.Start((data, conn) => { }, (error, conn) => lost.Set(), conn => { }));
                // Leaving this using block closes the server side of the first connection. The
                // client sees the drop and its error callback sets lost.
                using (TcpClient first = listener.AcceptTcpClient())
                {
                    Assert.True(client.Send(request));
                    Assert.Equal(request, ReadFrameBody(first.GetStream()));
                }
                Assert.True(lost.WaitOne(5000));
                // Resend opens a new connection, which the second AcceptTcpClient picks up.
                Assert.True(client.Resend());
                using (TcpClient second = listener.AcceptTcpClient())
                {
                    // With the timeout, a short or missing frame fails the read instead of
                    // blocking the test.
                    second.ReceiveTimeout = 5000;
                    byte[] frame = new byte[request.Length + 5];
                    ReadFully(second.GetStream(), frame);
                    // The bytes must be a complete frame (length header, body and '^') matching
                    // Frame(request).
                    Assert.Equal(Frame(request), frame);
                }
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
        }

        /// <summary>
        /// Run blocks until Release is set, or for at most 5 s, so the task keeps its slot while
        /// the test runs.
        /// </summary>
        class WaitingTask : CoreUtils.TaskMgr.Task
        {
            public readonly ManualResetEvent Release = new ManualResetEvent(false);
            public override void Run() { Release.WaitOne(5000); }
            public override void Dispose() { }
        }

        /// <summary>
        /// Starting a task again while it still waits for a free slot leaves it queued once.
        /// </summary>
        [Fact]
        public void TaskManagerStartAgainWhileWaiting()
        {
            var manager = new CoreUtils.TaskMgr.TaskManager();
            WaitingTask running = new WaitingTask(), waiting = new WaitingTask();
            try
            {
                manager.AddTask(running, true);
                int id = manager.AddTask(waiting, true);
                // Starting the still-waiting task a second time must return false.
                Assert.False(manager.Start(id));
            }
            finally
            {
                // Releasing both tasks lets their Run calls end now rather than after the 5-second
                // wait.
                running.Release.Set();
                waiting.Release.Set();
            }
        }

        /// <summary>
        /// A callback registered on a token already cancelled is called at once.
        /// </summary>
        [Fact]
        public void CancellationRegisterAfterCancelCallsBack()
        {
            // This is CoreUtils' own CancellationTokenSource, not the one in System.Threading.
            var cts = new CoreUtils.Async.CancellationTokenSource();
            cts.Cancel();
            bool called = false;
            cts.Token.Register(() => called = true);
            Assert.True(called);
        }

        static byte[] Combine(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// An error reply (type -1) carries the phone's exception class and message: RawDataTable
        /// raises them instead of reading it as data.
        /// </summary>
        [Fact]
        public void ErrorReplyRaisesRawDataTableException()
        {
            // One row of two cells: the phone's exception class, then its message.
            RawDataTable reply = new RawDataTable(RawDataTable.DT_ERROR, 1, 2);
            reply.AddData("java.lang.SecurityException");
            reply.AddData("permission denied");
            // Parsing the raw bytes of a DT_ERROR table throws. The first cell becomes ErrCode and
            // the second becomes ErrMessage.
            RawDataTableException ex = Assert.Throws<RawDataTableException>(() => new RawDataTable(reply.mData));
            Assert.Equal("java.lang.SecurityException", ex.ErrCode);
            Assert.Equal("permission denied", ex.ErrMessage);
        }

        /// <summary>
        /// A table file as XMLHelper reads it: the XML encrypted with the tables' key (AES, zero
        /// bytes); the driver table is zipped as well.
        /// </summary>
        static string TableFile(string xml, bool zipped)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Encrypts the document's root element in place before the file is saved.
            XMLHelper.Encrypt(doc, doc.DocumentElement.Name, new RijndaelManaged { Key = new byte[16] });
            string path = Path.Combine(NewDir(), "table");
            if (!zipped)
            {
                doc.Save(path);
                return path;
            }
            // The zipped form is a single "table.xml" entry. Disposing the ZipOutputStream
            // finishes the archive and closes the file.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ZipEntry("table.xml"));
                doc.Save(zip);
            }
            return path;
        }

        /// <summary>
        /// A minimal Driver element carrying only the given Guid, with fixed type and location
        /// values.
        /// </summary>
        static string DriverXml(string guid)
        {
            return "<Driver><Guid>" + guid + "</Guid><Type>3</Type><Interfaces/><Location><Path>d.zip</Path><Type>2</Type></Location></Driver>";
        }

        /// <summary>
        /// A rule with a pair for any OS and a pair for exactly this OS picks the exact one.
        /// </summary>
        [Fact]
        public void DriverTablePrefersThePairForThisOs()
        {
            string any = "11111111-1111-1111-1111-111111111111", win7x64 = "22222222-2222-2222-2222-222222222222";
            // One rule for VID 18D1, PID 4EE7. Its first pair (Version 0, Bit 0) is the any-OS
            // pair; its second (Version 3, Bit 2) is the exact pair for Win7 64-bit.
            string path = TableFile("<CPT><Rules><Rule><VID>18D1</VID><PIDs>4EE7</PIDs><ConnectionPairs>"
                + "<ConnectionPair><Version>0</Version><Bit>0</Bit><Driver>" + any + "</Driver></ConnectionPair>"
                + "<ConnectionPair><Version>3</Version><Bit>2</Bit><Driver>" + win7x64 + "</Driver></ConnectionPair>"
                + "</ConnectionPairs></Rule></Rules><Drivers>" + DriverXml(any) + DriverXml(win7x64) + "</Drivers></CPT>", true);
            // The lookup key is a USB hardware ID: VID, PID, then a serial. The environment passed
            // in is 64-bit Win7, which must select the second pair's driver.
            Driver driver = DriverTable.Load(path).Search(@"USB\VID_18D1&PID_4EE7\0123456789", new OSEnvironment(OSBit.OS64Bits, OSVersion.Win7));
            Assert.Equal(new Guid(win7x64), driver.Guid);
        }

        /// <summary>
        /// A model's Modal entry of the phone's own type gives it the model's USB modes in place of
        /// the vendor's.
        /// </summary>
        [Fact]
        public void DeviceTablePostSearchReplacesTheVendorUsbModes()
        {
            // The same Information block serves both the vendor and the S1 Modal, so the two
            // differ only in their UsbConnection reference.
            string info = "<Information><Manufactory/><Brand/><Product/><ProductId/><Support>true</Support><Alias/><Type>1</Type>"
                + "<SmallIconPath/><LargeIconPath/></Information><Screen>s</Screen>";
            string path = TableFile("<DeviceTable><VID Value='18D1'>" + info + "<UsbConnection>vendor</UsbConnection>"
                + "<Modals><Modal Value='S1'>" + info + "<UsbConnection>model</UsbConnection></Modal></Modals></VID>"
                + "<Screens><Screen Guid='s'><Width>480</Width><Height>800</Height></Screen></Screens><UsbConnections>"
                + "<UsbConnection Guid='vendor' Debug='true' Id='v'><UsbConnectionMode Selected='true'>MTP</UsbConnectionMode></UsbConnection>"
                + "<UsbConnection Guid='model' Debug='true' Id='m'><UsbConnectionMode>MTP</UsbConnectionMode>"
                + "<UsbConnectionMode Selected='true'>PTP</UsbConnectionMode></UsbConnection></UsbConnections></DeviceTable>", false);
            var table = DALMEVIA.PCSuit.DeviceConnectionLayer.DTable.DeviceTable.Load(path);
            DALMEVIA.PCSuit.DeviceConnectionLayer.Device device;
            Assert.True(table.SearchPhone(@"USB\VID_18D1&PID_4EE7\0123456789", out device));
            // After PostSearch the device must carry the model's USB connection: MTP and PTP, with
            // PTP selected. Keeping the vendor's would give only MTP.
            table.PostSearch("StubPhone S1", ref device);
            var usb = ((DALMEVIA.PCSuit.DeviceConnectionLayer.IConnection)device).UsbConnection;
            Assert.Equal(new[] { "MTP", "PTP" }, usb.Modes.Select(m => m.Item).ToArray());
            Assert.Equal("PTP", usb.SelectedMode.Item);
        }

        [Fact]
        public void ZipAndUnzipFolder()
        {
            string src = NewDir(), outDir = NewDir();
            File.WriteAllText(Path.Combine(src, "a.txt"), "alpha");
            // Bytes 0 and 255 check that binary content survives the round trip unchanged.
            File.WriteAllBytes(Path.Combine(src, "b.bin"), new byte[] { 1, 2, 3, 0, 255 });
            string zip = Path.Combine(outDir, "folder.zip");

            Assert.True(ZipandUnZip.ZipDirectory(src, zip, null));
            string err;
            // err is shown as the failure message if the unzip fails.
            Assert.True(ZipandUnZip.UnZipFile(zip, null, Path.Combine(outDir, "x"), null, out err), err);
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(outDir, "x", "a.txt")));
            Assert.Equal(new byte[] { 1, 2, 3, 0, 255 }, File.ReadAllBytes(Path.Combine(outDir, "x", "b.bin")));
        }

        [Fact]
        public void FileHashVerifiesAndRejectsChangedFile()
        {
            string file = Path.Combine(NewDir(), "data.bin");
            File.WriteAllText(file, "some content");
            string hash = CryptoUtil.GetFileHashAsHexString(file);
            // Passing the upper-case hash without an exception shows that the comparison ignores
            // letter case.
            CryptoUtil.VerifyFileHash(hash.ToUpperInvariant(), file);

            File.AppendAllText(file, "!");
            // One appended byte changes the hash, so verification throws.
            Assert.Throws<InvalidStringHashException>(() => CryptoUtil.VerifyFileHash(hash, file));
        }

        /// <summary>
        /// A copy to the card whose source another handle holds fails, and the different file
        /// already at the target stays as it was.
        /// </summary>
        [Fact]
        public void CardCopyOfAHeldSourceKeepsTheFileAtTheTarget()
        {
            string dir = NewDir(), source = Path.Combine(dir, "new.txt"), target = Path.Combine(dir, "card.txt");
            File.WriteAllText(source, "new");
            File.WriteAllText(target, "already on the card");
            FileTransferStatusCode status = FileTransferStatusCode.SUCCESS;
            // FileShare.Read lets others only read the source while this handle is open, so the
            // copy cannot finish.
            using (new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                new LocalDiskConnectionHelper().TransferFile(source, ref target, (l, r, s) => status = s, (l, r, p) => { }, e => { });
            }
            // status starts as SUCCESS, so this value can only come from the status callback.
            Assert.Equal(FileTransferStatusCode.PULL_ERROR_UNKNOWN, status);
            Assert.Equal("already on the card", File.ReadAllText(target));
        }

        /// <summary>
        /// A photo maker on the shared photo folder that is collected leaves the copies made there
        /// in place for the callers still using them.
        /// </summary>
        [Fact]
        public void PhotoCopiesOutliveACollectedPhotoMaker()
        {
            string source = Path.Combine(NewDir(), "photo.png");
            // Four bytes of a PNG header are enough content for the copy.
            File.WriteAllBytes(source, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
            // Made in calls of their own, so that no frame here still holds the makers.
            string copy = ((Func<string>)(() => new DALMEVIA.PCSuit.PhotoMaker().GetPhoto(source)))();
            string twin = ((Func<string>)(() => new PhotoMaker().GetPhoto(source)))();
            // Collecting and waiting for finalizers runs any cleanup the two unreachable makers
            // have, before the copies are checked.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(File.Exists(copy), copy);
            Assert.True(File.Exists(twin), twin);
        }

        /// <summary>
        /// ApkHelper unpacks its embedded dump tool (the aapt stand-in) and parses its output.
        /// </summary>
        [Fact]
        public void ApkHelperReadsPackageAndVersion()
        {
            // demo.apk is found from the source tree through TestsDir, not from the build output.
            string apk = Path.Combine(TestsDir(), "apkinstaller", "demo.apk");
            Assert.True(File.Exists(apk), apk);
            string package, versionCode, label;
            Assert.True(ApkHelper.GetApkManifestInfo(apk, out package, out versionCode, out label));
            Assert.Equal("org.example.demo", package);
            Assert.Equal("7", versionCode);
        }

        /// <summary>
        /// A vCard value in quoted-printable: a soft line break ("=" at a line end) joins the lines.
        /// </summary>
        [Fact]
        public void QuotedPrintableDecodeJoinsSoftLineBreaks()
        {
            // "=20" is a space, and "=E4…" escapes are bytes decoded as UTF-8. The soft break
            // "=\r\n" is removed; the space starting the next line stays, giving the space after
            // the comma.
            Assert.Equal("Hello World, 你好", DALMEVIA.PCSuit.QuotedPrintable.Decode("Hello=20World,=\r\n =E4=BD=A0=E5=A5=BD", "UTF-8"));
        }

        /// <summary>
        /// A committed setting comes back after the file is read again; the user's file is put back.
        /// </summary>
        [Fact]
        public void UserSettingsCommitAndReload()
        {
            // Called only so the app data folder exists. The path below is joined by plain
            // concatenation, so GetExternalAppDataPath must return a value ending in a separator.
            Config.GetExternalTempPath();   // the app data folder exists, as the program's start leaves it (Config's folder calls)
            string path = Config.GetExternalAppDataPath() + "UserSettings.Setting";
            byte[] original = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                Assert.True(UserSettings.SetKeyValue(UserSettings.Type.Common_Language, "xx-TEST"));
                UserSettings.Commit();
                UserSettings.SetKeyValue(UserSettings.Type.Common_Language, "changed-in-memory");
                // The in-memory change is dropped when the file is read again, so the committed
                // value comes back.
                UserSettings.RefreshContent();
                Assert.Equal("xx-TEST", UserSettings.GetKeyValue(UserSettings.Type.Common_Language));
            }
            finally
            {
                // Restores the user's file, or deletes it if there was none. RefreshContent then
                // loads the restored contents back into memory.
                if (original != null) File.WriteAllBytes(path, original); else File.Delete(path);
                UserSettings.RefreshContent();
            }
        }
    }
}
