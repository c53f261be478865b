using System;
using CoreUtils.Cloud;
using CoreUtils.Common;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// Cloud sign-in through CloudApi, with the program's proxy setting pointed at the cloud
    /// stand-in (stubs/cloud, seed user demo@example.com / demo123).
    /// </summary>
    public class CloudLoginTests : IDisposable
    {
        private readonly CloudStandIn mCloud = new CloudStandIn();

        public void Dispose()
        {
            mCloud.Dispose();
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
