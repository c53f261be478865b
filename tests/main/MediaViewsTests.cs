using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.ImageUtils.Gif;
using DALMEVIA.PCSuit.View;
using Xunit;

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
        /// <summary>
        /// Creates the view as MainForm does (ViewFactory), waits for its page, routes the call and
        /// returns the first answer that names <paramref name="expect"/>, or null.
        /// </summary>
        static string Route(ViewFactory.ViewType type, string page, string operation, string arg, string expect, int waitMs)
        {
            string answer = null;
            var got = new ManualResetEvent(false);
            MainForm.MessageHandler handler = e =>
            {
                string text = (e.Arg ?? "") + (e.ErrCode ?? "");
                if (answer == null && text.Contains(expect))
                {
                    answer = text;
                    got.Set();
                }
            };
            var panel = new Panel();
            WebView view = ViewFactory.CreateView(type, panel, handler, (s, a) => { },
                Path.Combine(Path.GetTempPath(), page + ".html"), null, false);
            // The factory keeps one view per type; this test's handler replaces an earlier one.
            view.SetEventHandler(new MessageEventHandler(handler));
            Pump(() => view.IsPageReady(), 5000);

            Type routerType = typeof(ViewFactory).Assembly.GetType("RequestRouting.RequestRouter");
            object router = routerType.GetMethod("GetInstance").Invoke(null, null);
            MethodInfo route = routerType.GetMethod("RouteRequest");
            object[] args = new object[route.GetParameters().Length];
            args[0] = page;
            args[1] = operation;
            args[2] = arg;
            args[5] = view;
            route.Invoke(router, args);
            Pump(() => got.WaitOne(0), waitMs);
            return answer;
        }

        static void Pump(Func<bool> done, int waitMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(waitMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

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
