/*
 * Checks that HttpService routes requests through the user proxy set in ProxyMgr, with a loopback
 * server playing that proxy. Each test saves the current proxy and proxy type, sets USER_PROXY at
 * the server's port, and restores the proxy only if one was set; the type is always restored. One
 * test echoes the request line the proxy receives, and the other decodes a posted form, so that
 * encoding of '+', '%' and non-ASCII text is checked end to end.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CoreUtils.Network.Protocols;
using CoreUtils.Network.Utilitis;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    public class HttpServiceTests
    {
        /// <summary>
        /// With a user proxy in the settings, HttpService sends a request for any host to that
        /// proxy (this is how the program reaches the local stand-in servers).
        /// </summary>
        [Fact]
        public void RequestsGoThroughTheProxyFromTheSettings()
        {
            // A raw TCP socket acts as the proxy, so the exact request line the client sends can
            // be seen.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
            // Accepts a single connection, answers it and closes it; a second request would find
            // nothing listening.
            new Thread(() =>
            {
                using (TcpClient c = proxy.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    // Only the first line is read; for a proxy, HTTP puts the absolute URI there
                    // rather than just the path.
                    string requestLine = new StreamReader(s, Encoding.ASCII).ReadLine();
                    byte[] body = Encoding.UTF8.GetBytes("proxied:" + requestLine);
                    // Content-Length and Connection: close tell the client exactly where the body
                    // ends.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                        + body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(body, 0, body.Length);
                }
            }) { IsBackground = true }.Start();

            ProxyMgr.ProxyType oldType = ProxyMgr.GetProxyType();
            ProxyMgr.Proxy oldProxy = ProxyMgr.GetProxy();
            try
            {
                ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = port.ToString(), User = "", Password = "" });
                ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
                // "update.example" never resolves; the echoed absolute URI shows the request
                // reached the proxy instead.
                Assert.Equal("proxied:GET http://update.example/check HTTP/1.1",
                    HttpService.GetHttpResponseContent("http://update.example/check"));
            }
            finally
            {
                proxy.Stop();
                // The proxy is put back only when there was one; SetProxy is never called with
                // null.
                if (oldProxy != null) ProxyMgr.SetProxy(oldProxy);
                ProxyMgr.SetProxyType(oldType);
            }
        }

        /// <summary>
        /// A posted form value with '+', '%' or non-ASCII text reaches the server as given.
        /// </summary>
        [Fact]
        public void PostedFormValuesArriveAsGiven()
        {
            ProxyMgr.ProxyType oldType = ProxyMgr.GetProxyType();
            ProxyMgr.Proxy oldProxy = ProxyMgr.GetProxy();
            // The handler splits the raw body on '&' and '=' and URL-decodes each value: a '+'
            // sent unescaped would come back as a space, and a lone '%' or raw non-ASCII bytes
            // would not decode to the text given.
            using (LocalWebServer server = new LocalWebServer((string method, string url, string body, out int status, out string headers) =>
            {
                status = 200;
                headers = null;
                NameValueCollection form = new NameValueCollection();
                foreach (string pair in body.Split('&')) form.Add(pair.Split('=')[0], WebUtility.UrlDecode(pair.Split('=')[1]));
                return form["email"] + "|" + form["note"];
            }))
            try
            {
                // The server's port serves as the proxy, so the form.example request reaches it as
                // well.
                ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = server.Port.ToString(), User = "", Password = "" });
                ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
                string response;
                HttpService.GetHttpResponse("http://form.example/post", true,
                    new NameValueCollection { { "email", "a+b@example.com" }, { "note", "100% 中文" } }, null, out response);
                Assert.Equal("a+b@example.com|100% 中文", response);
            }
            finally
            {
                if (oldProxy != null) ProxyMgr.SetProxy(oldProxy);
                ProxyMgr.SetProxyType(oldType);
            }
        }
    }
}
