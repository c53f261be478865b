using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProxyMgr = CoreUtils.Network.Utilitis.ProxyMgr;

namespace DALMEVIA.Tests
{
    /// <summary>
    /// Points the program at the cloud stand-in (stubs/cloud, 127.0.0.1:18080 or $CLOUD_STUB_PORT)
    /// for one test class (core and main parts): the program's own proxy setting (ProxyMgr, kept in
    /// memory, not committed to the user's file), and the process default proxy for the classes that
    /// build their own requests (CloudApi), as http_proxy does for the program. Dispose turns both off.
    /// </summary>
    public sealed class CloudStandIn : IDisposable
    {
        private readonly IWebProxy mDefaultProxy = WebRequest.DefaultWebProxy;

        public CloudStandIn()
        {
            string port = Environment.GetEnvironmentVariable("CLOUD_STUB_PORT") ?? "18080";
            if (!Listening(int.Parse(port)) && File.Exists("stubs/cloud/start.sh"))
            {
                Process.Start(new ProcessStartInfo("sh", "stubs/cloud/start.sh --test") { UseShellExecute = false });
                for (int i = 0; i < 50 && !Listening(int.Parse(port)); i++) Thread.Sleep(100);
            }
            ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = port, User = "", Password = "" });
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", int.Parse(port));
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = mDefaultProxy;
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);
        }

        private static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; }
        }
    }
}
