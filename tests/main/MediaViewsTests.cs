/*
 * Drives the photo, video and e-book views as their pages would, through the shared page-call
 * helpers. Each test opens a view that adds its answers to a message list, sends a request and
 * waits a bounded time for a matching answer. Tests that need the phone connect it first and
 * always disconnect in `finally`. A screenshot test reads a framebuffer through the device
 * manager, and the GIF test writes two frames and reads the file back with `System.Drawing` to
 * check the frame count and one exact pixel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.ImageUtils.Gif;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The photo, video and e-book pages: a page call goes through the program's router
    /// (RequestRouter.RouteRequest, where MainForm sends every JavaScript call) to the view's
    /// handler, and the view answers the page through MainForm's message handler; the photo and
    /// video lists come from the phone stand-in (tests/run.sh starts it). Also the GIF maker's
    /// encoder.
    /// </summary>
    public class MediaViewsTests
    {
        [Fact]
        public void Photo_RefreshPhotos_ListsThePhonesPhotos()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                // The view's answers to the page are added to `messages`, which `WaitFor` polls
                // below.
                WebView view = OpenView(ViewFactory.ViewType.PHOTO, "photo", messages);
                RouteRequest(view, "photo", "refreshphotos", "");
                // The phone's list (3 seed photos) comes first, then its thumbnails.
                CallbackMessageEventArgs found = WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"IMG_0001.png\""), 30000);
                Assert.NotNull(found);
                // The other names are checked in the same message, so the whole list must arrive
                // as one answer rather than one message per photo.
                Assert.Contains("\"display_name\":\"IMG_0002.png\"", found.Arg);
                Assert.Contains("\"display_name\":\"sunset.png\"", found.Arg);
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void Video_ShowVideosForceRefresh_ListsThePhonesVideos()
        {
            ConnectPhone(true);
            try
            {
                var messages = new List<CallbackMessageEventArgs>();
                WebView view = OpenView(ViewFactory.ViewType.VIDEO, "video", messages);
                // The JSON argument asks the view for a forced refresh, so it lists the phone's
                // videos now.
                RouteRequest(view, "video", "showvideos", "{\"forceRefresh\":true}");
                CallbackMessageEventArgs found = WaitFor(messages, m => Text(m, false).Contains("\"display_name\":\"clip1.mp4\""), 30000);
                Assert.NotNull(found);
                Assert.Contains("\"display_name\":\"clip2.3gp\"", found.Arg);
            }
            finally
            {
                ConnectPhone(false);
            }
        }

        [Fact]
        public void EBook_GetAllBookList_AnswersTheList()
        {
            // `Route` opens the view, sends the action and returns the first answer matching the
            // expected text, or null after 15 s.
            string answer = Route(ViewFactory.ViewType.EBOOK, "ebook", "GetAllBookListAction", "", "GetAllBookListAction", 15000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void ScreenShot_GrabsThePhoneScreenFromTheAdbServer()
        {
            // The phone stand-in (tests/run.sh) serves the framebuffer of device STUB0001 on 5037.
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr().SetWorkDevice("STUB0001");
            // The work device set above decides whose screen is read; the image is disposed by the
            // `using` block.
            using (Image screen = DALMEVIA.PCSuit.Model.ScreenShot.GetScreenShot(DALMEVIA.PCSuit.Consts.AndroidOS.APILevel.Eight))
            {
                Assert.NotNull(screen);
                // The image must keep the framebuffer's 320×480 size.
                Assert.Equal(new Size(320, 480), screen.Size);
            }
        }

        [Fact]
        public void GifMaker_Encoder_WritesEveryFrame()
        {
            string file = Path.Combine(Path.GetTempPath(), "media-test.gif");
            // `Start` opens the output file and returns false if it can't, which the assert
            // reports.
            var encoder = new AnimatedGifEncoder();
            Assert.True(encoder.Start(file));
            encoder.SetDelay(200);
            encoder.SetRepeat(0);
            encoder.SetQuality(1);
            // A fixed seed gives the same noise on every run, so the encoder's path through its
            // code table is repeatable.
            var random = new Random(5);
            for (int f = 0; f < 2; f++)
            {
                using (var frame = new Bitmap(160, 120))
                {
                    // Noise forces the LZW table past 4096 codes (code-size steps and a reset).
                    for (int y = 0; y < 120; y++)
                    {
                        for (int x = 0; x < 160; x++)
                        {
                            // Rows 0–59 get a random red from eight levels (4, 36, … 228); rows
                            // 60–119 are solid blue 4 + 200×frame, so 4 in frame 0 and 204 in
                            // frame 1.
                            frame.SetPixel(x, y, y < 60 ? Color.FromArgb(random.Next(8) * 32 + 4, 4, 4) : Color.FromArgb(4, 4, f * 200 + 4));
                        }
                    }
                    Assert.True(encoder.AddFrame(frame));
                }
            }
            Assert.True(encoder.Finish());

            using (Image gif = Image.FromFile(file))
            {
                var dimension = new FrameDimension(gif.FrameDimensionsList[0]);
                // Reading the file back must find both frames the loop added.
                Assert.Equal(2, gif.GetFrameCount(dimension));
                // Frame index 1 is the second frame, the one whose lower half is blue 204.
                gif.SelectActiveFrame(dimension, 1);
                using (var last = new Bitmap(gif))
                {
                    // (159, 119) is the bottom-right pixel, in the solid half. The exact ARGB
                    // compare means colour reduction must keep (4, 4, 204) unchanged.
                    Assert.Equal(Color.FromArgb(4, 4, 204).ToArgb(), last.GetPixel(159, 119).ToArgb());
                }
            }
        }
    }
}
