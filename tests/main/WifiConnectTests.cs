using System.Collections.Generic;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Adapter.SystemNotification;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.View;
using Newtonsoft.Json;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// Wi-Fi against the phone stand-in (tests/run.sh starts it: the probe answered on UDP
    /// 127.0.0.1:10104, the daemon on 10101, verify code 1234): the welcome page connects the phone
    /// by its PIN code, and the probe of the saved device then lists the phone.
    /// </summary>
    public class WifiConnectTests
    {
        [Fact]
        public void PinCodeConnect_VerifiesWithThePhone_AndTheProbeListsIt()
        {
            // Y7F000001 is the PIN code of 127.0.0.1; the phone takes the code and authorizes the
            // key it gave, and the welcome view asks MainForm to connect the device. The PC's client id
            // is the GUID the program's start makes.
            CoreUtils.Common.Config.InitGUID();
            var messages = new List<CallbackMessageEventArgs>();
            WebView view = OpenView(ViewFactory.ViewType.WELCOME, "welcome", messages);
            RouteRequest(view, "welcome", "connectwifidevice", "{\"name\":\"Y7F000001\",\"password\":\"1234\"}");
            Assert.NotNull(WaitFor(messages, m => m.Operation == "CONNECT_DEVICE_ONRECONNECT", 8000));
            Assert.Equal("127.0.0.1", ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedWifiDevice.ip);

            // Refreshing the list probes the saved device; the phone's answer lists it by its id.
            RouteRequest(view, "welcome", "refreshwifilist", null);
            Assert.NotNull(WaitFor(messages, m => (m.Arg ?? "").Contains("refreshwifilist") && m.Arg.Contains("\"id\":\"STUB0001\""), 8000));
        }

        [Fact]
        public void FailedConnect_ToAnAddressOutsideThePcsSubnets_IsLoggedAsNotInSubnet()
        {
            // 127.0.0.1 lies on the loopback, which the subnet check leaves out, so no subnet of the
            // PC holds it. Holding the log's upload lock keeps the records in the log buffer.
            object upload = typeof(UserActionLog).GetField("mFileLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (upload)
            {
                new FailedHelper(DeviceInfo.TYPE.WIFIDEVICE).WriteFailedLog("127.0.0.1");
                LogDataItem failed = null;
                Pump(() => (failed = (UserActionLog.GetInstance().LogActionStruct.logPair ?? new List<LogDataItem>())
                    .Find(l => l.type == LogConstant.Action.CONNECT_RATE)) != null, 10000);
                Assert.Equal(FailReason.NOT_IN_SUBNET, JsonConvert.DeserializeObject<ConnectRateLog>(failed.value).failReason);
            }
        }

        [Fact]
        public void FailedConnect_ToAnAddressOnNoNetworkOfThePc_IsStillLogged()
        {
            // With no route to 198.51.100.7 the ping itself fails (network unreachable); the record is
            // still written, the ping counted as failed.
            object upload = typeof(UserActionLog).GetField("mFileLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (upload)
            {
                System.Func<List<LogDataItem>> rates = () => (UserActionLog.GetInstance().LogActionStruct.logPair ?? new List<LogDataItem>())
                    .FindAll(l => l.type == LogConstant.Action.CONNECT_RATE);
                int before = rates().Count;
                new FailedHelper(DeviceInfo.TYPE.WIFIDEVICE).WriteFailedLog("198.51.100.7");
                Pump(() => rates().Count > before, 10000);
                Assert.Equal(FailReason.SSID_OTHER, JsonConvert.DeserializeObject<ConnectRateLog>(rates()[before].value).failReason2);
            }
        }
    }
}
