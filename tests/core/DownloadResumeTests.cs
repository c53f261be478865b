/*
 * Tests DownloadManager against a local HTTP listener that serves one fixed random buffer and
 * honours Range requests, slowly at first so a test can act mid-download. Serve records each
 * request's Range header in mRanges and answers with the whole buffer or with the asked slice. The
 * two manager tests swap the process and ProxyMgr proxy settings for none and restore them in
 * finally. They watch DownloadStateChangeListener and poll with Wait, which gives a condition
 * about 15 seconds. Two further tests check Segment progress and gzip unpacking in DownloadFile
 * directly, with no network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CoreUtils.Network.Utilitis;
using DALMEVIA.PCSuit.Downloading;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// DownloadManager against a local HTTP listener that honours Range requests: a download is
    /// paused part way, resumed, and ends with the whole file.
    /// </summary>
    public class DownloadResumeTests
    {
        /// <summary>
        /// 256 KiB served by every request; each test fills it from a fixed seed, so the expected
        /// bytes are known and repeatable.
        /// </summary>
        private readonly byte[] mContent = new byte[256 * 1024];
        /// <summary>
        /// Every request's Range header in arrival order, with an empty string when there was none;
        /// written from pool threads, so it is locked on each use.
        /// </summary>
        private readonly List<string> mRanges = new List<string>();
        /// <summary>
        /// Read by the serving threads and set by the test thread, hence volatile; while true each
        /// 4096-byte chunk is followed by a 30 ms sleep, so the whole file takes about 64 × 30 ms ≈
        /// 1.9 s.
        /// </summary>
        private volatile bool mSlow = true;

        /// <summary>
        /// Runs on a pool thread for each request; with no Range it answers 200 with the whole
        /// buffer, otherwise 206 with a Content-Range for the slice.
        /// </summary>
        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                // Default is the whole buffer, bytes 0 to 262143.
                int start = 0, end = mContent.Length - 1;
                string range = ctx.Request.Headers["Range"];
                lock (mRanges) mRanges.Add(range ?? "");
                if (range != null)
                {
                    // Handles three forms: "bytes=-N", "bytes=S-" and "bytes=S-E"; Split always
                    // yields two parts because each form holds one '-'.
                    string[] se = range.Substring("bytes=".Length).Split('-');
                    // Example: "bytes=-100000" gives start 262144 − 100000 = 162144, and end stays
                    // 262143.
                    if (se[0].Length == 0) start = mContent.Length - int.Parse(se[1]); // suffix: the last N bytes
                    else start = int.Parse(se[0]);
                    // An end is read only when both numbers are given, and it is clamped to the
                    // last byte.
                    if (se[0].Length > 0 && se[1].Length > 0) end = Math.Min(end, int.Parse(se[1]));
                    ctx.Response.StatusCode = 206;
                    ctx.Response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + mContent.Length);
                }
                ctx.Response.AddHeader("Accept-Ranges", "bytes");
                // End and start are inclusive, hence the +1: the suffix example gives 262143 −
                // 162144 + 1 = 100000.
                ctx.Response.ContentLength64 = end - start + 1;
                Stream o = ctx.Response.OutputStream;
                for (int pos = start; pos <= end; pos += 4096)
                {
                    // The last chunk is cut short so it never reads past end.
                    o.Write(mContent, pos, Math.Min(4096, end - pos + 1));
                    if (mSlow) Thread.Sleep(30);
                }
                o.Close();
            }
            catch (Exception)
            {
                // the client went away (pause)
            }
        }

        /// <summary>
        /// Pausing must leave the target path unwritten, and the resume must fetch only the missing
        /// tail as a suffix range, so that the finished file matches the buffer byte for byte.
        /// </summary>
        [Fact]
        public void PausedDownloadResumesWithRangeAndCompletes()
        {
            // Seed 5 fixes the content, so the final byte comparison has a known target.
            new Random(5).NextBytes(mContent);
            int port;
            HttpListener http = StartListener(out port);

            // Straight to the listener: no proxy from the settings or the process.
            IWebProxy oldProxy = WebRequest.DefaultWebProxy;
            ProxyMgr.ProxyType oldType = ProxyMgr.GetProxyType();
            WebRequest.DefaultWebProxy = null;
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);

            // A new GUID name for each run avoids clashing with earlier or parallel runs.
            string local = Path.Combine(Path.GetTempPath(), "coretest_" + Guid.NewGuid().ToString("N") + ".bin");
            DownloadManager manager = new DownloadManager();
            DownloadState state = DownloadState.READY;
            int progress = 0;
            // The handler runs on the manager's threads; Wait polls these two captured values
            // until the expected pair shows up.
            manager.DownloadStateChangeListener += (s, a) => { state = a.state; progress = a.progress; };
            try
            {
                int sid = manager.AddTask("http://127.0.0.1:" + port + "/file.bin", local, true);
                // Waits for real progress before pausing, so the pause cuts a transfer that the
                // slow server has not yet finished.
                Assert.True(Wait(() => state == DownloadState.DOWNLOADING && progress > 0), "no progress");
                manager.PauseTask(sid);
                Assert.True(Wait(() => state == DownloadState.PAUSED), "not paused: " + state);
                // A paused download must not yet have created the target file.
                Assert.False(File.Exists(local));

                // Turned off before resuming so the rest arrives quickly and within Wait's time.
                mSlow = false;
                manager.ResumeTask(sid);
                Assert.True(Wait(() => state == DownloadState.FINISHED), "not finished: " + state);
                Assert.Equal(mContent, File.ReadAllBytes(local));
                // The resume asked only for the bytes still missing (a suffix range).
                lock (mRanges) Assert.StartsWith("bytes=-", mRanges[mRanges.Count - 1]);
            }
            finally
            {
                // Stopping the listener also ends StartListener's accept loop, which checks
                // IsListening.
                http.Stop();
                WebRequest.DefaultWebProxy = oldProxy;
                ProxyMgr.SetProxyType(oldType);
                File.Delete(local);
            }
        }

        /// <summary>
        /// A task removed by RemoveAll must give up its running slot: with one slot allowed, a
        /// later task can only finish if that slot was freed.
        /// </summary>
        [Fact]
        public void RemoveAllFreesTheRunningSlotsForNewTasks()
        {
            new Random(6).NextBytes(mContent);
            int port;
            HttpListener http = StartListener(out port);

            IWebProxy oldProxy = WebRequest.DefaultWebProxy;
            ProxyMgr.ProxyType oldType = ProxyMgr.GetProxyType();
            WebRequest.DefaultWebProxy = null;
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);

            string first = Path.Combine(Path.GetTempPath(), "coretest_" + Guid.NewGuid().ToString("N") + ".bin");
            string second = Path.Combine(Path.GetTempPath(), "coretest_" + Guid.NewGuid().ToString("N") + ".bin");
            DownloadManager manager = new DownloadManager();
            // One running slot, so a second task waits until the first no longer holds it.
            manager.AutoDownloadFileCount = 1;
            Dictionary<int, DownloadState> states = new Dictionary<int, DownloadState>();
            // Events for several sids come in on other threads, so the last state per sid is kept
            // under a lock.
            manager.DownloadStateChangeListener += (s, a) => { lock (states) states[a.sid] = a.state; };
            // A sid with no event yet counts as READY.
            Func<int, DownloadState> stateOf = sid => { lock (states) return states.ContainsKey(sid) ? states[sid] : DownloadState.READY; };
            try
            {
                int sid1 = manager.AddTask("http://127.0.0.1:" + port + "/first.bin", first, true);
                // The first task must hold the only slot before RemoveAll, or the test would prove
                // nothing.
                Assert.True(Wait(() => stateOf(sid1) == DownloadState.DOWNLOADING), "first not downloading: " + stateOf(sid1));
                manager.RemoveAll();

                // With one slot, the new task runs only once RemoveAll has freed the first one's.
                mSlow = false;
                int sid2 = manager.AddTask("http://127.0.0.1:" + port + "/second.bin", second, true);
                // Reaching FINISHED within Wait's time shows that the slot was released.
                Assert.True(Wait(() => stateOf(sid2) == DownloadState.FINISHED), "second not finished: " + stateOf(sid2));
                Assert.Equal(mContent, File.ReadAllBytes(second));
            }
            finally
            {
                http.Stop();
                WebRequest.DefaultWebProxy = oldProxy;
                ProxyMgr.SetProxyType(oldType);
                // Deletes the first file even though it may never have been written; File.Delete
                // does not throw for a missing path.
                File.Delete(first);
                File.Delete(second);
            }
        }

        /// <summary>
        /// Progress is (CurrentPos − StartPos) / (EndPos − StartPos) as a percent: (1500 − 1000) /
        /// (2000 − 1000) = 50, whereas counting from byte 0 would give 1500 / 2000 = 75.
        /// </summary>
        [Fact]
        public void SegmentProgressIsCountedFromItsOwnStart()
        {
            // The second half of a 2000-byte file, half received.
            Segment segment = new Segment();
            segment.StartPos = 1000;
            segment.EndPos = 2000;
            segment.CurrentPos = 1500;
            Assert.Equal(50, segment.Progress);
        }

        [Fact]
        public void GzipDownloadIsUnpackedToTheSameBytes()
        {
            new Random(7).NextBytes(mContent);
            MemoryStream packed = new MemoryStream();
            // leaveOpen is true so that disposing the GZipStream writes the gzip trailer while
            // packed stays readable for ToArray.
            using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress, true)) gzip.Write(mContent, 0, mContent.Length);
            byte[] body = packed.ToArray();
            string local = Path.Combine(Path.GetTempPath(), "coretest_" + Guid.NewGuid().ToString("N") + ".bin");
            // GzipContent on the remote info is what asks DownloadFile to unpack the received
            // bytes.
            DownloadFile file = new DownloadFile { TemporaryDir = Path.GetTempPath(), RemotFileInfo = new Downloader.RemoteFileInfo { GzipContent = true } };
            // The compressed length is the size allocated, because that is what arrives over the
            // wire.
            Assert.True(file.AllocateLocalFile(local, body.Length, "http://127.0.0.1/file.bin", "http://127.0.0.1/file.bin"));
            // The whole compressed body goes in one write through a fresh Segment.
            Assert.True(file.Write(body, new Segment(), body.Length));
            // After End the file on disk must hold the original, uncompressed buffer.
            Assert.True(file.End(true));
            Assert.Equal(mContent, File.ReadAllBytes(local));
            File.Delete(local);
        }

        /// <summary>The listener on a free local port, serving each request on the pool.</summary>
        private HttpListener StartListener(out int port)
        {
            // Binding port 0 lets the OS pick a free loopback port; the probe is stopped at once
            // so HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // Background thread, so a still-blocked GetContext cannot keep the test process alive.
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    // Each request goes to the pool, so a slow response does not hold back the
                    // next request; GetContext throws once the listener stops, and the loop then
                    // ends on IsListening.
                    try { HttpListenerContext c = http.GetContext(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return http;
        }

        /// <summary>
        /// Polls at most 300 times, 50 ms apart (about 15 s), then checks once more, so a condition
        /// met right at the end still passes.
        /// </summary>
        static bool Wait(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }
    }
}
