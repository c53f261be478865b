/*
 * Captures an Android device's screen by speaking the adb host protocol over a local TCP socket,
 * then turns the raw framebuffer bytes into a System.Drawing image. GetScreenShot(apiLevel)
 * connects to the adb server and binds the connection to the work device's transport. It then
 * requests the framebuffer service, reads a 16-byte info block (with extra header bytes on the API
 * levels Is32BitsImage accepts), acknowledges with one byte and reads the pixel payload. On the
 * 32-bit path, IsBGREncoding inspects a channel description block, and Convert32bitsBGRtoRGB swaps
 * bytes before FrameBufferToImage copies them into a locked Bitmap. The overload with shell
 * arguments pastes that capture into a frame image and appends a caption below it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using DALMEVIA.PCSuit.Adapter;
using CoreUtils.Consts;


namespace DALMEVIA.PCSuit.Adapter.Screen
{
    class ScreenShot
    {
        /// <summary>
        /// Checks the four status bytes the adb server sends after each request; anything other
        /// than the ASCII text OKAY counts as a failure.
        /// </summary>
        private static bool IsOkay(byte[] reply)
        {
            if (reply[0] == 'O' && reply[1] == 'K' && reply[2] == 'A' && reply[3] == 'Y')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefixes the command with its UTF-8 byte length as four uppercase hex digits, as the adb
        /// host protocol expects; for example "framebuffer:" is 12 bytes, so the request becomes
        /// "000Cframebuffer:".
        /// </summary>
        private static byte[] FormatCommandString(string commandStr)
        {
            int len = Encoding.UTF8.GetBytes(commandStr).Length;
            string request = string.Format("{0:X4}{1}", len, commandStr);
            return Encoding.UTF8.GetBytes(request);
        }

        /// <summary>
        /// Copies the framebuffer straight into the bitmap's locked memory, so the byte layout must
        /// match the chosen pixel format; 16, 24 and 32 bits per pixel map to RGB565, 24-bit RGB
        /// and 32-bit RGB, and any other depth leaves the format Undefined.
        /// </summary>
        private static Image FrameBufferToImage(byte[] rgbArray, int width, int height, int bpp)
        {
            LogEx.TRACE("[ScreenShot]", "width = " + width + "; height=" + height + ";bpp=" + bpp);
            PixelFormat imageFormat = System.Drawing.Imaging.PixelFormat.Undefined;
            if (bpp == 16)
            {
                imageFormat = System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
            }
            else if (bpp == 24)
            {
                imageFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
            }
            else if (bpp == 32)
            {
                imageFormat = System.Drawing.Imaging.PixelFormat.Format32bppRgb;
            }
            Bitmap bitmap = new Bitmap(width, height, imageFormat);

            System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(
                                                                new Rectangle(0, 0, width, height),
                                                                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                                                                bitmap.PixelFormat
                                                                );
            // Bytes are written back to back from Scan0, so rows line up only when the bitmap's
            // stride equals width times bytes per pixel.
            Marshal.Copy(rgbArray, 0, bmpData.Scan0, rgbArray.Length);

            bitmap.UnlockBits(bmpData);
            return bitmap;
        }

        /// <summary>
        /// Loops on Receive until the buffer is full, because one call may return fewer bytes than
        /// asked for; a zero-length receive stops the loop, and a socket error or timeout returns
        /// false.
        /// </summary>
        private static bool ReadSocket(System.Net.Sockets.Socket socket, byte[] data)
        {
            int pos = 0;
            int length = data.Length;

            try
            {
                while (pos < length)
                {
                    int received = socket.Receive(data, pos, length - pos, SocketFlags.None);
                    if (received <= 0)
                        break;
                    pos += received;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// On API levels Five through Eight, four extra bytes arrive before the 16-byte info block
        /// and two more 16-byte blocks follow it; GetScreenShot uses this test to read them.
        /// </summary>
        private static bool Is32BitsImage(AndroidOS.APILevel apiLevel)
        {
            if (apiLevel == AndroidOS.APILevel.Five || apiLevel == AndroidOS.APILevel.Six ||
                apiLevel == AndroidOS.APILevel.Seven || apiLevel == AndroidOS.APILevel.Eight)
                return true;

            return false;
        }

        /// <summary>
        /// from android source code: ddms/base/alware/DdmLib/ScreenShotReceiver::computeHeader()
        /// </summary>
        private static bool IsBGREncoding(byte[] header)
        {
            // Reads the block as four 32-bit integers; it reports BGR only when the values at
            // offsets 0, 4 and 8 are 0, 8 and 16. The fourth integer is read but not used, and a
            // null block or one not exactly 16 bytes long gives false.
            bool isBGR = false;
            if (header != null && header.Length == 16)
            {
                int r_bits = BitConverter.ToInt32(header, 0);
                int r_len = BitConverter.ToInt32(header, 4);
                int r_offset = BitConverter.ToInt32(header, 8);
                int unknown = BitConverter.ToInt32(header, 12);
                if (r_bits == 0 && r_len == 8 && r_offset == 16)
                {
                    isBGR = true;
                }
                else
                {
                    isBGR = false;
                }
            }
            return isBGR;
        }

        /// <summary>
        /// Swaps the first and third byte of every 4-byte pixel, so B,G,R,A becomes R,G,B,A. A
        /// length that is not a multiple of 4 is first padded with zero bytes to the next multiple,
        /// so the loop never indexes past the end; 10 bytes become 12, and the new array reaches
        /// the caller through ref.
        /// </summary>
        private static void Convert32bitsBGRtoRGB(ref byte[] buffer)
        {
            if (buffer == null)
            {
                return;
            }
            if (buffer.Length % 4 != 0)
            {
                byte[] newBuffer = new byte[buffer.Length + 4 - buffer.Length % 4];
                buffer.CopyTo(newBuffer, 0);
                buffer = new byte[newBuffer.Length];
                newBuffer.CopyTo(buffer, 0);
            }
            for (int i = 0; i < buffer.Length; i += 4)
            {
                byte old = buffer[i];
                buffer[i] = buffer[i + 2];
                buffer[i + 2] = old;
            }
        }

        /// <summary>
        /// With a shell, the capture is scaled to width by height, drawn at (left, top) on the
        /// image loaded from shellPath, then copied onto a taller white canvas with the
        /// CaptureString resource beneath it. Without a shell path the bare capture is returned,
        /// and any exception is logged and gives null.
        /// </summary>
        internal static Image GetScreenShot(AndroidOS.APILevel apiLevel, int top, int left, int width, int height, bool isUseShell, string shellPath)
        {
            try
            {
                if (!isUseShell || shellPath == null)
                {
                    return GetScreenShot(apiLevel);
                }
                Image image = null;
                //截图与标注栏之间的间隔
                int gap = 5;
                using (Image srcImage = GetScreenShot(apiLevel))
                using (Image newImage = PhotoMaker.CompressImage(srcImage, width, height, true))
                using (Image builder = System.Drawing.Image.FromFile(shellPath))
                {
                    Graphics graphicsBuilder = Graphics.FromImage(builder);
                    graphicsBuilder.DrawImage(newImage, left, top, newImage.Width, newImage.Height);
                    using (Bitmap captureString = Properties.Resources.CaptureString)
                    {
                        // The canvas grows by the gap plus the caption height; a 480-pixel-high
                        // frame with a 40-pixel caption gives 480 + 5 + 40 = 525.
                        image = new Bitmap(builder.Width, (builder.Height + gap + captureString.Height));
                        graphicsBuilder = Graphics.FromImage(image);
                        graphicsBuilder.Clear(Color.White);
                        graphicsBuilder.DrawImage(builder, 0, 0, builder.Width, builder.Height);
                        // The caption is centred when narrower than the frame and otherwise starts
                        // at the left edge; a 480-wide frame and a 200-wide caption give x = (480
                        // - 200) / 2 = 140.
                        graphicsBuilder.DrawImage(captureString, ((builder.Width > captureString.Width) ? ((builder.Width - captureString.Width) / 2) : 0),
                            (builder.Height + gap), captureString.Width, captureString.Height);
                    }
                }
                return image;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[ScreenShot]", ex.Message + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns null when the adb server can't be reached, no work device is set, either OKAY
        /// check fails, the payload read fails or any exception is thrown.
        /// </summary>
        internal static Image GetScreenShot(AndroidOS.APILevel apiLevel)
        {
            Socket socket = null;
            try
            {

                byte[] header = new byte[4];
                // The socket is closed on every return, by the finally below.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The 10-second timeouts make a silent device throw out of Receive instead of
                // blocking forever, which ends in the catch below and a null result.
                socket.ReceiveBufferSize = 524288;
                socket.NoDelay = true;
                socket.SendTimeout = 10000;
                socket.ReceiveTimeout = 10000;
                try
                {
                    socket.Connect("localhost", 5037); //adbhost's default port
                }
                catch (Exception ex)
                {
                    LogEx.TRACE("[ScreenShot]", ex.Message + ex.StackTrace);
                    return null;
                }

                // The transport request must name a device; without one there is nothing to route
                // the framebuffer request to.
                string deviceID = Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr().GetWorkDevice();
                if (deviceID == null)
                {
                    return null;
                }

                // After host:transport succeeds, the same connection is bound to the device, so
                // the framebuffer: request sent next on it reaches that device's service.
                byte[] request = FormatCommandString(("host:transport:" + deviceID));
                int sent = socket.Send(request);
                ReadSocket(socket, header);
                if (IsOkay(header) == false)
                {
                    return null;
                }

                request = FormatCommandString(("framebuffer:"));
                sent = socket.Send(request);
                ReadSocket(socket, header);
                if (IsOkay(header) == false)
                {
                    return null;
                }

                // These four extra bytes are read into header and then ignored.
                if (Is32BitsImage(apiLevel))
                {
                    ReadSocket(socket, header);
                }

                byte[] info = new byte[16];
                // All 16 bytes are read: bpp, size, width and height, in that order.
                int info_received = ReadSocket(socket, info) ? info.Length : 0;
                LogEx.TRACE("[ScreenShot]", info_received.ToString());
                int bpp = BitConverter.ToInt32(info, 0);
                int size = BitConverter.ToInt32(info, 4);
                int width = BitConverter.ToInt32(info, 8);
                int height = BitConverter.ToInt32(info, 12);

                // A single zero byte tells the device to send the rest of the framebuffer.
                byte[] reply = { 0 };
                sent = socket.Send(reply);
                bool is32Bits = false;
                if (Is32BitsImage(apiLevel))
                {
                    // The first of these two blocks decides whether the pixels are BGR; the second
                    // is read only to move past it to the payload.
                    int received = ReadSocket(socket, info) ? info.Length : 0;
                    LogEx.TRACE("[ScreenShot]", received.ToString());
                    is32Bits = IsBGREncoding(info);
                    received = ReadSocket(socket, info) ? info.Length : 0;
                    LogEx.TRACE("[ScreenShot]", received.ToString());
                }

                // The payload buffer is exactly the size the device reported in the info block.
                info = new byte[size];
                if (ReadSocket(socket, info))
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    if (is32Bits == true)
                    {
                        Convert32bitsBGRtoRGB(ref info);
                    }
                    return FrameBufferToImage(info, width, height, bpp);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[ScreenShot]", ex.Message + ex.StackTrace);
                return null;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }

        }

    }
}
