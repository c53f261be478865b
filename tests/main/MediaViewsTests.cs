using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.ImageUtils.Gif;
using DALMEVIA.PCSuit.View;
using Xunit;
using static DALMEVIA.Tests.PageCalls;

namespace DALMEVIA.Tests.Main
{
    /// <summary>
    /// The photo, video and e-book pages: a page call goes through the program's router
    /// (RequestRouter.RouteRequest, where MainForm sends every JavaScript call) to the view's
    /// handler, and the view answers the page through MainForm's message handler. Also the GIF
    /// maker's encoder.
    /// </summary>
    public class MediaViewsTests
    {
        [Fact]
        public void Photo_RefreshPhotos_ReachesPhotoView()
        {
            string answer = Route(ViewFactory.ViewType.PHOTO, "photo", "refreshphotos", "", "startaction", 5000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void Video_ShowVideosFromCache_ReachesVideoView()
        {
            string answer = Route(ViewFactory.ViewType.VIDEO, "video", "showvideos", "{\"forceRefresh\":false}", "finishrefresh", 5000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void EBook_GetAllBookList_AnswersTheList()
        {
            string answer = Route(ViewFactory.ViewType.EBOOK, "ebook", "GetAllBookListAction", "", "GetAllBookListAction", 15000);
            Assert.NotNull(answer);
        }

        [Fact]
        public void ScreenShot_GrabsThePhoneScreenFromTheAdbServer()
        {
            // The phone stand-in (tests/run.sh) serves the framebuffer of device STUB0001 on 5037.
            DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr().SetWorkDevice("STUB0001");
            using (Image screen = DALMEVIA.PCSuit.Model.ScreenShot.GetScreenShot(DALMEVIA.PCSuit.Consts.AndroidOS.APILevel.Eight))
            {
                Assert.NotNull(screen);
                Assert.Equal(new Size(320, 480), screen.Size);
            }
        }

        [Fact]
        public void GifMaker_Encoder_WritesEveryFrame()
        {
            string file = Path.Combine(Path.GetTempPath(), "media-test.gif");
            var encoder = new AnimatedGifEncoder();
            Assert.True(encoder.Start(file));
            encoder.SetDelay(200);
            encoder.SetRepeat(0);
            encoder.SetQuality(1);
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
                Assert.Equal(2, gif.GetFrameCount(dimension));
                gif.SelectActiveFrame(dimension, 1);
                using (var last = new Bitmap(gif))
                {
                    Assert.Equal(Color.FromArgb(4, 4, 204).ToArgb(), last.GetPixel(159, 119).ToArgb());
                }
            }
        }
    }
}
