using System;
using System.IO;
using DALMEVIA.PCSuit.Network.ConnectionService;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// Files to and from the phone through adb (AdbService, the device manager ConnectionMgr hands
    /// out), with the phone stand-in's adb.exe beside the runner (tests/run.sh).
    /// </summary>
    public class AdbFilesTests
    {
        [Fact]
        public void PushThenPull_BringsTheSameBytesBack_AndAMissingFileIsNotPulled()
        {
            IDeviceMgr adb = ConnectionMgr.GetInstance().GetDeviceMgr();
            adb.SetWorkDevice("STUB0001");
            string local = Path.GetTempFileName(), back = local + ".back";
            byte[] content = new byte[4096];
            new Random(3).NextBytes(content);
            File.WriteAllBytes(local, content);
            const string remote = "/sdcard/Download/adbfiles-test.bin";

            Assert.True(adb.Push(local, remote));
            Assert.True(adb.Pull(back, remote));
            Assert.Equal(content, File.ReadAllBytes(back));
            // adb's answer for a missing file carries no transfer summary: the pull fails.
            Assert.False(adb.Pull(back + "2", "/sdcard/Download/adbfiles-missing.bin"));
        }
    }
}
