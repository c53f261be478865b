using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CoreUtils.Cloud;
using CoreUtils.Common;
using CoreUtils.Network.Utilitis;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// Cloud sign-in through CloudApi, with the program's proxy setting pointed at the cloud
    /// stand-in (stubs/cloud, seed user demo@example.com / demo123).
    /// </summary>
    public class CloudLoginTests : IDisposable
    {
        private readonly IWebProxy mDefaultProxy = WebRequest.DefaultWebProxy;

        public CloudLoginTests()
        {
            PointProgramAtCloudStandIn();
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = mDefaultProxy;
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.NONE);
        }

        private static void PointProgramAtCloudStandIn()
        {
            string port = Environment.GetEnvironmentVariable("CLOUD_STUB_PORT") ?? "18080";
            if (!Listening(int.Parse(port)) && File.Exists("stubs/cloud/start.sh"))
            {
                Process.Start(new ProcessStartInfo("sh", "stubs/cloud/start.sh --test") { UseShellExecute = false });
                for (int i = 0; i < 50 && !Listening(int.Parse(port)); i++) Thread.Sleep(100);
            }
            // The program's own setting (kept in memory, not committed to the user's file).
            ProxyMgr.SetProxy(new ProxyMgr.Proxy { Ip = "127.0.0.1", Port = port, User = "", Password = "" });
            ProxyMgr.SetProxyType(ProxyMgr.ProxyType.USER_PROXY);
            // CloudApi builds its requests without ProxyMgr, so they take the process default.
            ProxyMgr.Proxy proxy = ProxyMgr.GetProxy();
            WebRequest.DefaultWebProxy = new WebProxy(proxy.Ip, int.Parse(proxy.Port));
        }

        private static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; }
        }

        [Fact]
        public void CloudLogin_KnownUser_KeepsKeyThatVerifies_WrongPasswordRefused()
        {
            Assert.False(CloudApi.CloudLogin("demo@example.com", "wrong"));
            Assert.True(CloudApi.CloudLogin("demo@example.com", "demo123"));
            Assert.False(string.IsNullOrEmpty(UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key)));
            Assert.True(CloudApi.CheckCloudKey());
            Assert.True(LoginStatus.GetLoginStatus());
        }

        [Fact]
        public void Logout_EndsTheKey_StatusFollowsEachReply()
        {
            Assert.True(CloudApi.CloudLogin("demo@example.com", "demo123"));
            Assert.True(LoginStatus.GetLoginStatus());

            CloudReturnData bye = CloudApi.CallCloudAPI(CloudApi.API_AUTH_LOGOUT, true, "{}");

            Assert.True(CloudApi.ApiSuccess(bye));
            Assert.False(LoginStatus.GetLoginStatus());
            // The old key is refused now (2000, login required), so it no longer counts.
            Assert.False(CloudApi.CheckCloudKey());
            Assert.Null(CloudApi.GetCloudKey());
        }
    }
}
