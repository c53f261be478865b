/*
 * Checks that CloudAddressResolver.GetFlvAddress turns a page address from each site family into
 * video part addresses, with the resolver's requests through the proxy answered from canned pages.
 * The constructor starts a LocalWebServer, saves the program's proxy setting and points it at the
 * server. Answer picks the page whose key starts the requested address. Each test subscribes to
 * the resolver's event, starts a resolve, waits for the event with its session id and checks the
 * result, and Dispose restores the saved setting and stops the server.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DALMEVIA.PCSuit.AddressResolver;
using Xunit;
using CoreProxy = CoreUtils.Network.Utilitis.ProxyMgr;

namespace DALMEVIA.Tests.Video
{
    /// <summary>
    /// CloudAddressResolver.GetFlvAddress resolves a page of each site parser family, with the
    /// program's proxy setting pointing at a local server that serves the sites' pages.
    /// </summary>
    public class VideoResolveTests : IDisposable
    {
        // address prefix -> page
        static readonly Dictionary<string, string> Pages = new Dictionary<string, string>
        {
            { "http://v.youku.com/v_show/id_XNDU1.html", "<title>Youku Clip</title><script>var videoId = '1001';</script>" },
            { "http://v.youku.com/player/getPlayList/VideoIDS/1001", "{\"data\":[{\"username\":\"u\",\"title\":\"Youku Clip\",\"seed\":1234,\"key1\":\"b4eb4\",\"key2\":\"d1c0b2\","
                + "\"streamfileids\":{\"flv\":\"0*1*2*3*4*5*6*7*8*9*10*\"},\"segs\":{\"flv\":[{\"no\":\"0\"},{\"no\":\"1\"}]}}]}" },
            { "http://f.youku.com/player/getFlvPath/", "ok" },
            { "http://www.tudou.com/programs/view/AbC/", "<title>Tudou Clip</title><script>var iid = 555;</script>" },
            { "http://v2.tudou.com/v2/cdn", "<v><f w=\"10\">http://cdn.tudou.example/555a.flv</f><f w=\"20\">http://cdn.tudou.example/555b.flv</f></v>" },
            { "http://v.ku6.com/show/AbC.html", "<title>Ku6 Clip</title>{\"f\":\"http\\u003a//v.ku6.example/a\\u002eflv\\u002chttp\\u003a//v.ku6.example/b\\u002eflv\",}" },
            { "http://v.ku6.com/show/NoTitle.html", "{\"f\":\"http\\u003a//v.ku6.example/c\\u002eflv\",}" },
            { "http://video.sina.com.cn/v/b/4321-1.html", "<title>Sina Clip</title>" },
            { "http://v.iask.com/v_play.php", "<video><vname><![CDATA[Sina Clip]]></vname><durl><url><![CDATA[http://v.sina.example/1.flv]]></url></durl>"
                + "<durl><url><![CDATA[http://v.sina.example/2.flv]]></url></durl></video>" },
            { "http://share.renren.com/share/GetShare.do", "<p>来自：<a href=\"http://v.ku6.com/show/AbC.html\" target=\"_blank\">ku6</a></p>" },
            { "http://www.video-site.example/play/9", "<title>Other Clip</title>" },
            { "http://www.flvcd.com/parse.php", "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/><strong>当前解析视频：</strong>Other Clip<strong>"
                + "下载地址：<a href=\"http://v.flvcd.example/9.flv\" target=\"_blank\">" },
            { "http://www.youtube.com/watch?v=yt1", "<meta name=\"title\" content=\"YT Clip\">" },
            { "http://www.youtube.com/get_video_info", "status=ok&title=YT+Clip&fmt_url_map=5%7chttp%3a%2f%2fyt.example%2fv.flv%7c%7c" },
        };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server and port.
        /// </summary>
        private readonly LocalWebServer mServer;
        private readonly CoreProxy.ProxyType mSavedType;
        private readonly CoreProxy.Proxy mSavedProxy;

        public VideoResolveTests()
        {
            mServer = new LocalWebServer(Answer);
            // Saved before being overwritten so that Dispose can put back the setting found here.
            mSavedType = CoreProxy.GetProxyType();
            mSavedProxy = CoreProxy.GetProxy();
            CoreProxy.SetProxy(new CoreProxy.Proxy { Ip = "127.0.0.1", Port = mServer.Port.ToString() });
            CoreProxy.SetProxyType(CoreProxy.ProxyType.USER_PROXY);
        }

        private static string Answer(string method, string url, string body, out int status, out string headers)
        {
            headers = null;
            // No key is a prefix of another, so at most one entry matches; text after the key,
            // such as a query string, still matches.
            foreach (KeyValuePair<string, string> page in Pages)
            {
                if (url.StartsWith(page.Key))
                {
                    status = 200;
                    return page.Value;
                }
            }
            // Any address not listed gets 404 with an empty body.
            status = 404;
            return "";
        }

        /// <summary>
        /// parts is the expected number of parts of the first video, and firstAddress is a prefix
        /// of its first part, so for youku only the fixed start of the built address is compared.
        /// </summary>
        [Theory]
        [InlineData("youku", "http://v.youku.com/v_show/id_XNDU1.html", 2, "http://f.youku.com/player/getFlvPath/sid/00_00/st/flv/fileid/")]
        [InlineData("tudou", "http://www.tudou.com/programs/view/AbC/", 1, "http://cdn.tudou.example/555a.flv")]
        [InlineData("ku6", "http://v.ku6.com/show/AbC.html", 2, "http://v.ku6.example/a.flv")]
        [InlineData("ku6 without title", "http://v.ku6.com/show/NoTitle.html", 1, "http://v.ku6.example/c.flv")]
        [InlineData("sina", "http://video.sina.com.cn/v/b/4321-1.html", 2, "http://v.sina.example/1.flv")]
        [InlineData("renren", "http://share.renren.com/share/GetShare.do?id=7", 2, "http://v.ku6.example/a.flv")]
        [InlineData("flvcd", "http://www.video-site.example/play/9", 1, "http://v.flvcd.example/9.flv")]
        [InlineData("youtube", "http://www.youtube.com/watch?v=yt1", 1, "http://yt.example/v.flv")]
        public void PageOfEachSiteFamilyResolvesToAddresses(string family, string page, int parts, string firstAddress)
        {
            // The resolver is one shared instance whose event carries every resolve's result, so
            // each handler filters by session id.
            CloudAddressResolver resolver = CloudAddressResolver.GetInstance();
            ResolveResultArgs result = null;
            int sid = -1;
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler waits for the lock until the session id is known.
            EventHandler<ResolveResultArgs> handler = (s, e) => { lock (resolver) if (e.sid == sid) { result = e; done.Set(); } };
            // Subscribed before the resolve starts so that a fast result is not missed.
            resolver.EventHandler += handler;
            try
            {
                // Holding the lock across the call and the assignment makes a handler on another
                // thread wait instead of comparing against -1 and dropping the result.
                lock (resolver) sid = resolver.GetFlvAddress(page);
                // Waits up to 60 seconds per page; on timeout the message names the site family.
                Assert.True(done.WaitOne(60000), family + ": no result");
            }
            finally
            {
                // Removed in finally because the resolver outlives the test; a handler left behind
                // would keep firing on later tests' results.
                resolver.EventHandler -= handler;
            }
            Assert.Equal(ResolveResultArgs.ResolveState.RESOLVED, result.state);
            // For example, the ku6 page lists two addresses in its f field, giving 2 parts, while
            // the page without a title lists one.
            Assert.Equal(parts, result.videoList[0].videoParts.Count);
            Assert.StartsWith(firstAddress, result.videoList[0].videoParts[0]);
        }

        [Fact]
        public void AddressesFoundThroughALinkedPageAreKeptUnderTheGivenPage()
        {
            // The video import's download log reads what a resolve found under the page the user gave.
            const string share = "http://share.renren.com/share/GetShare.do?id=8";
            CloudAddressResolver resolver = CloudAddressResolver.GetInstance();
            int sid = -1;
            ManualResetEvent done = new ManualResetEvent(false);
            EventHandler<ResolveResultArgs> handler = (s, e) => { lock (resolver) if (e.sid == sid) done.Set(); };
            resolver.EventHandler += handler;
            try
            {
                lock (resolver) sid = resolver.GetFlvAddress(share);
                Assert.True(done.WaitOne(60000), "no result");
            }
            finally
            {
                resolver.EventHandler -= handler;
            }
            // The key is the share address exactly as given, query string included, not the ku6
            // page it linked to.
            Assert.Equal(new[] { "http://v.ku6.example/a.flv", "http://v.ku6.example/b.flv" }, CloudAddressResolver.DictOriginalUrl2VideoDownloaded[share].ListParsedUrl);
        }

        public void Dispose()
        {
            // A saved proxy is put back only when one was read; the type is restored either way,
            // then the server stops.
            if (mSavedProxy != null) CoreProxy.SetProxy(mSavedProxy);
            CoreProxy.SetProxyType(mSavedType);
            mServer.Dispose();
        }
    }
}
