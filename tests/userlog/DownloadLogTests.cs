using System.Threading;
using DALMEVIA.PCSuit.UserLog.Action;
using Xunit;

namespace DALMEVIA.Tests.UserLog
{
    /// <summary>
    /// A download record times its download as the importers use it: Start when the download
    /// begins, Finish when it ends (whole seconds), Stop when it is stopped (no cost).
    /// </summary>
    public class DownloadLogTests
    {
        [Fact]
        public void FinishRecordsTheWholeSecondsSinceStart_StopRecordsNone()
        {
            DownloadLog log = new DownloadLog { url = "http://files.example/a.mp3", type = DownloadType.MUSIC };
            log.Start();
            Thread.Sleep(1100);
            log.Finish();
            Assert.InRange(log.downloadCost, 1, 5);
            Assert.True(log.end > log.start);

            log.Stop();
            Assert.Equal(0, log.downloadCost);
        }
    }
}
