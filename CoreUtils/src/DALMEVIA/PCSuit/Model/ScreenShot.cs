/*
 * Captures the device screen through the ADB server on localhost port 5037 and turns the raw
 * framebuffer into a System.Drawing bitmap. It can also composite the capture into a phone shell
 * image with a caption below it. GetScreen runs the exchange: select the work device, request the
 * framebuffer, read the header, send one zero byte, then read the pixel payload.
 * FrameBufferToImage copies that payload into a locked bitmap. The two public overloads that
 * capture from the device log any exception and return null; the overload that takes an already
 * captured Image lets exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Net.Sockets;
using System.IO;
using System.Runtime.InteropServices;
using CommonProperties = CoreUtils.Properties;
using CoreUtils.Common;

using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Network.ConnectionService;

using DALMEVIA.PCSuit.DeviceConnectionLayer
    ;

namespace DALMEVIA.PCSuit.Model
{
    public class ScreenShot
    {
        /// <summary>
        /// Checks the four-byte status reply for the ASCII text OKAY. The reply must hold at least
        /// four bytes or indexing throws; every caller here passes the 4-byte buffer.
        /// </summary>
        private static bool IsOkay(byte[] reply)
        {
            if (reply[0] == (byte)'O' && reply[1] == (byte)'K' && reply[2] == (byte)'A' && reply[3] == (byte)'Y')
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Prefixes a command with its UTF-8 byte length as four uppercase hex digits, which is the
        /// ADB request framing. For example, "framebuffer:" is 12 bytes, giving "000Cframebuffer:".
        /// </summary>
        private static byte[] FormatCommandString(string commandStr)
        {
            int byteCount = System.Text.Encoding.UTF8.GetBytes(commandStr).Length;
            string strRe = string.Format("{0:X4}{1}", byteCount, commandStr);
            return System.Text.Encoding.UTF8.GetBytes(strRe);
        }

        /// <summary>
        /// Maps bits per pixel to a GDI+ pixel format and copies the raw bytes into the bitmap's
        /// locked buffer as one block starting at Scan0. The source rows land in place when the
        /// stride equals width × bytes per pixel. Any other bpp would leave PixelFormat.Undefined;
        /// GetScreen rejects such headers before calling this.
        /// </summary>
        private static System.Drawing.Image FrameBufferToImage(byte[] rgbArray, int width, int height, int bpp)
        {
            LogEx.TRACE("[ScreenShot]", "width = " + width + "; height=" + height + ";bpp=" + bpp);
            System.Drawing.Imaging.PixelFormat pf = System.Drawing.Imaging.PixelFormat.Undefined;
            if (bpp == 16)
            {
                pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
            }
            else if (bpp == 24)
            {
                pf = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
            }
            else if (bpp == 32)
            {
                pf = System.Drawing.Imaging.PixelFormat.Format32bppRgb;
            }

            Bitmap bmp = new Bitmap(width, height, pf);
            System.Drawing.Imaging.BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);
            // Copies at most stride × height bytes, so a longer payload cannot write past the
            // locked buffer, and a shorter one leaves the remaining pixels as allocated. For
            // example, 720 wide at 32 bpp has a stride of 2880, so 1280 rows take 3,686,400 bytes.
            long bitmapSize = (long)Math.Abs(bd.Stride) * height;
            int copyLength = (int)Math.Min((long)rgbArray.Length, bitmapSize);
            System.Runtime.InteropServices.Marshal.Copy(rgbArray, 0, bd.Scan0, copyLength);
            bmp.UnlockBits(bd);
            return bmp;
        }

        /// <summary>
        /// Loops on Receive until the buffer is full. If the peer closes early, Receive returns 0,
        /// the loop stops with the rest of data unchanged, and the method still returns true. Only
        /// an exception, such as a receive timeout, makes it return false.
        /// </summary>
        private static Boolean ReadSocket(Socket socket, byte[] data) 
        {

            int got = 0;
            int count = data.Length;

            try
            {
                while (got < count)
                {
                    int n = socket.Receive(data, got, count - got, SocketFlags.None);
                    if (n > 0)
                    {
                        got += n;
                    }
                    else
                    {
                        break;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// For API levels Five through Eight, GetScreen reads an extra four-byte field before the
        /// header and two extra 16-byte blocks after it.
        /// </summary>
        private static Boolean Is32BitsImage(AndroidOS.APILevel apiLevel)
        {
            if (apiLevel == AndroidOS.APILevel.Five || apiLevel == AndroidOS.APILevel.Six || apiLevel == AndroidOS.APILevel.Seven || apiLevel == AndroidOS.APILevel.Eight)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads four ints in machine byte order from a 16-byte block. It returns true only when
        /// the first is 0, the second 8 and the third 16; a null header or any other length gives
        /// false.
        /// </summary>
        private static Boolean IsBGREncoding(byte[] header)
        {
            Boolean ret = false;
            if (header != null && header.Length == 16)
            {
                int red_offset = BitConverter.ToInt32(header, 0);
                int red_length = BitConverter.ToInt32(header, 4);
                int blue_offset = BitConverter.ToInt32(header, 8);
                int blue_length = BitConverter.ToInt32(header, 12);
                if (red_offset == 0 && red_length == 8 && blue_offset == 16)
                    ret = true;
                else
                    ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of every 4-byte group. If the length is not a multiple of 4, the
        /// array is first replaced by a zero-padded copy rounded up (10 bytes become 12), so i + 2
        /// stays in range. The ref parameter lets the caller see that new array.
        /// </summary>
        private static void Convert32bitsBGRtoRGB(ref byte[] buffer)
        {
            if (buffer == null)
                return;

            if (buffer.Length % 4 != 0)
            {
                byte[] replenishedArray = new byte[buffer.Length + 4 - buffer.Length % 4];
                buffer.CopyTo(replenishedArray, 0);
                buffer = new byte[replenishedArray.Length];
                replenishedArray.CopyTo(buffer, 0);
            }
            for (int i = 0; i < buffer.Length; i += 4)
            {
                byte tmp = buffer[i];
                buffer[i] = buffer[i + 2];
                buffer[i + 2] = tmp;
            }
        }

        /// <summary>
        /// Captures the screen and downscales it by width when it is larger than width × height. It
        /// then draws the capture onto the shell image at left/top and puts the shell on a white
        /// canvas with the CaptureString resource 5 pixels below it. If isUseShell is false or
        /// shellPath is null, it returns the plain capture; any exception is logged and yields
        /// null.
        /// </summary>
        public static Image GetScreenShot(AndroidOS.APILevel apiLevel, int top, int left, int width, int height, bool isUseShell, string shellPath)
        {
            try
            {
                if (!isUseShell || shellPath == null)
                {
                    return GetScreenShot(apiLevel);
                }

                Image bitmap = null;
                int shellMargin = 5;

                // If the capture returns null, CompressImage reads source.Width and throws, so the
                // catch returns null.
                using (Image screenshot = GetScreenShot(apiLevel))
                using (Image bitmapTemp = PhotoMaker.CompressImage(screenshot, width, height, true))
                using (Image shell = Image.FromFile(shellPath))
                {
                    Graphics graphics = Graphics.FromImage(shell);
                    graphics.DrawImage(bitmapTemp, left, top, bitmapTemp.Width, bitmapTemp.Height);

                    // The canvas height is the shell height plus the margin plus the caption
                    // height; for example, a 400×800 shell with a 30-pixel caption gives 400×835.
                    using (Image captureString = CommonProperties.ResourcesCoreUtils.CaptureString)
                    {
                        //增加水印
                        bitmap = new Bitmap(shell.Width, shell.Height + shellMargin + captureString.Height);
                        graphics = Graphics.FromImage(bitmap);
                        graphics.Clear(Color.White);
                        graphics.DrawImage(shell, 0, 0, shell.Width, shell.Height);
                        // The caption is centered when it is narrower than the shell and otherwise
                        // placed at x 0; for example, a shell width of 400 with a caption width of
                        // 300 gives x = 50.
                        graphics.DrawImage(captureString, (shell.Width > captureString.Width) ? (shell.Width - captureString.Width) / 2 : 0, shell.Height + shellMargin, captureString.Width, captureString.Height);
                    }
                }

                return bitmap;
            }
            catch (Exception e)
            {
                LogEx.ERROR("[ScreenShot]", e.Message + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// The same composition for a frame already captured (GIF maker): the frame is scaled into
        /// a copy of the shell at left/top and the caption goes gap pixels below the shell.
        /// </summary>
        public static Image GetScreenShot(Image screen, int top, int left, int width, int height, bool isUseShell, Image shell, int gap)
        {
            if (!isUseShell || shell == null)
            {
                // The same screen instance is returned, not a new image.
                return screen;
            }
            // This overload has no try/catch, so failures reach the caller.
            using (Image frame = PhotoMaker.CompressImage(screen, width, height, true))
            using (Image captureString = CommonProperties.ResourcesCoreUtils.CaptureString)
            {
                Bitmap bitmap = new Bitmap(shell.Width, shell.Height + gap + captureString.Height);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // The shell is drawn onto the new canvas before the frame, so the caller's
                    // shell image is never drawn on and can be reused for every frame.
                    graphics.DrawImage(shell, 0, 0, shell.Width, shell.Height);
                    graphics.DrawImage(frame, left, top, frame.Width, frame.Height);
                    graphics.DrawImage(captureString, (shell.Width > captureString.Width) ? (shell.Width - captureString.Width) / 2 : 0, shell.Height + gap, captureString.Width, captureString.Height);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Returns null on any protocol failure. The socket is closed on every return.
        /// </summary>
        private static Image GetScreen(AndroidOS.APILevel apiLevel)
        {
            // This 4-byte buffer is reused for each status reply and for the extra four-byte
            // field.
            byte[] buffer = new byte[4];
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
            // Timeouts of 10 s make a stalled Receive throw, which ReadSocket turns into false.
            socket.ReceiveBufferSize = 512 * 1024;
            socket.NoDelay = true;
            socket.SendTimeout = 10000;
            socket.ReceiveTimeout = 10000;
            try
            {
                // 5037 is the ADB server's default port; a failed connect is logged and yields
                // null.
                socket.Connect("localhost", 5037);
            }
            catch (Exception e)
            {
                LogEx.TRACE("[ScreenShot]", e.Message + e.StackTrace);
                return null;
            }

            System.String workSerial = ConnectionMgr.GetInstance().GetDeviceMgr().GetWorkDevice();
            if (workSerial == null)
            {
                return null;
            }

            // host:transport: binds this connection to the chosen device, so the following
            // framebuffer: request goes to that device.
            byte[] command = FormatCommandString("host:transport:" + workSerial);
            int n = socket.Send(command);
            // The result of ReadSocket is not used here; IsOkay on the four bytes decides whether
            // to continue.
            ReadSocket(socket, buffer);

            if (!IsOkay(buffer))
            {
                return null;
            }

            command = FormatCommandString("framebuffer:");
            n = socket.Send(command);
            ReadSocket(socket, buffer);

            if (!IsOkay(buffer))
            {
                return null;
            }

            if(Is32BitsImage(apiLevel))
                ReadSocket(socket, buffer);

            // The first header holds four ints in machine byte order: bpp, payload length, width
            // and height.
            byte[] header = new byte[16];
            n = ReadSocket(socket, header) ? header.Length : 0;
            LogEx.TRACE("[ScreenShot]", n.ToString());
            int bpp = BitConverter.ToInt32(header, 0);
            int length = BitConverter.ToInt32(header, 4);
            int width = BitConverter.ToInt32(header, 8);
            int height = BitConverter.ToInt32(header, 12);
            // A single zero byte is sent after the first header and before the remaining header
            // blocks and the payload are read.
            byte[] c = new byte[1] { (byte)0 };
            n = socket.Send(c);
            Boolean isBGREncoding = false;

            if (Is32BitsImage(apiLevel))
            {
                // The first extra block decides whether channels are swapped; the second is read
                // into header and not used further.
                n = ReadSocket(socket, header) ? header.Length : 0;
                LogEx.TRACE("[ScreenShot]", n.ToString());
                isBGREncoding = IsBGREncoding(header);
                n = ReadSocket(socket, header) ? header.Length : 0;
                LogEx.TRACE("[ScreenShot]", n.ToString());
            }

            // Rejects sizes GDI+ cannot build and payloads larger than width × height × bytes per
            // pixel; for example, 720×1280 at 32 bpp allows up to 3,686,400 bytes. The long casts
            // keep the product from overflowing int.
            if (width <= 0 || height <= 0 || (bpp != 16 && bpp != 24 && bpp != 32) || length < 0
                || (long)length > (long)width * height * (bpp / 8))
            {
                LogEx.ERROR("[ScreenShot]", "invalid framebuffer header: width = " + width + "; height=" + height + ";bpp=" + bpp + ";length=" + length);
                return null;
            }

            // header is reused as the payload buffer of exactly length bytes.
            header = new byte[length];
            if (ReadSocket(socket, header))
            {
                // The connection is shut down before the pixel conversion; the finally block
                // closes the socket again on every path.
                socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                socket.Close();

                if (isBGREncoding)
                    Convert32bitsBGRtoRGB(ref header);

                return FrameBufferToImage(header, width, height, bpp);
            }

            return null;
            }
            finally
            {
                socket.Close();
            }
        }

        /// <summary>
        /// Entry point for a plain capture: any exception from GetScreen, such as a failed Send, is
        /// logged and turned into null.
        /// </summary>
        public static Image GetScreenShot(AndroidOS.APILevel apiLevel)
        {
            try
            {
                return GetScreen(apiLevel);

            }
            catch (Exception e)
            {
                LogEx.ERROR("[ScreenShot]", e.Message + e.StackTrace);
                return null;
            }
        }
    }
}
