using System.Collections.Generic;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DALMEVIA.Tests.UserLog
{
    /// <summary>
    /// Records are sent the way the main program's UserActionLog sends them: each becomes a LogDataItem of its
    /// event name and its JSON, gathered in a LogStruct that is written out as JSON.
    /// </summary>
    public class UserLogTests
    {
        private static JObject SendAndRead(UserLogBase record)
        {
            LogStruct envelope = new LogStruct { guid = "g1", logPair = new List<LogDataItem>() };
            envelope.logPair.Add(new LogDataItem(record.GetClassName(), JsonConvert.SerializeObject(record)));
            LogStruct received = JsonConvert.DeserializeObject<LogStruct>(JsonConvert.SerializeObject(envelope));
            Assert.Equal(record.GetClassName(), received.logPair[0].type);
            return JObject.Parse(received.logPair[0].value);
        }

        [Fact]
        public void ConnectionRecordTravelsInTheEnvelope()
        {
            ConnectRateLog log = new ConnectRateLog { isFinalSuccess = false, failReason = FailReason.USB_NODEBUG, failReason2 = FailReason.NOT_IN_SUBNET };

            JObject value = SendAndRead(log);

            Assert.Equal("ConnectRateLog", log.GetClassName());
            Assert.Equal((int)FailReason.USB_NODEBUG, (int)value["failReason"]);
            Assert.Equal((int)FailReason.NOT_IN_SUBNET, (int)value["failReason2"]);
        }

        [Fact]
        public void AppMarketDownloadSendsItsSourceKindAndDomain()
        {
            // source and type are declared again (as the source kind / url domain) over DownloadLog's.
            AppMarketDownloadLog log = new AppMarketDownloadLog { url = "http://apps.example/a.apk", type = "apps.example", source = AppMarketDownloadLog.SourceType.RECOMMEND };

            JObject value = SendAndRead(log);

            Assert.Equal("AppMarketDownloadLog", log.GetClassName());
            Assert.Equal((int)AppMarketDownloadLog.SourceType.RECOMMEND, (int)value["source"]);
            Assert.Equal("apps.example", (string)value["type"]);
        }
    }
}
