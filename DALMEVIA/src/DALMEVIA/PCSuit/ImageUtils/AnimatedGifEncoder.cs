/*
 * Encodes a sequence of System.Drawing images into an animated GIF89a file. Start creates the file
 * and writes the signature, each AddFrame writes one frame, and Finish writes the trailer and
 * closes the stream. The first AddFrame also writes the logical screen and, if a repeat count was
 * set, the NETSCAPE2.0 loop block. Quantize gives every frame its own 256-entry local colour
 * table, and WriteLzw compresses the frame into the shared stream mOut. SetDelay and SetQuality
 * affect the frames added after them, while the repeat count matters only before the first
 * AddFrame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DALMEVIA.PCSuit.ImageUtils.Gif
{
    /// <summary>
    /// Writes an animated GIF (GIF89a) from frames for the GIF maker: Start opens the file,
    /// AddFrame appends a frame with its own 256-colour palette, Finish writes the trailer.
    /// </summary>
    public class AnimatedGifEncoder
    {
        /// <summary>
        /// Null before Start and after Finish; AddFrame and Finish return false while it is null.
        /// </summary>
        private Stream mOut;
        /// <summary>
        /// Written into every graphic control extension, so a change between frames affects only
        /// the frames added later.
        /// </summary>
        private int mDelay;          // hundredths of a second
        /// <summary>
        /// Read only while the first frame is written; SetRepeat ignores negative values, so once
        /// it is 0 or more it cannot go back to -1.
        /// </summary>
        private int mRepeat = -1;    // -1: no loop block, 0: loop forever
        /// <summary>
        /// Used as the step of the sampling loop in Quantize: 10 counts pixels 0, 10, 20 and so on.
        /// </summary>
        private int mSample = 10;    // every n-th pixel is counted for the palette
        private bool mFirstFrame = true;

        public bool Start(string file)
        {
            try
            {
                // FileMode.Create truncates an existing file; only IOException becomes false, and
                // any other exception from opening the file reaches the caller.
                mOut = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
                WriteString("GIF89a");
                // Resetting the flag here lets the same encoder write a second file after Finish.
                mFirstFrame = true;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>Delay between frames in milliseconds.</summary>
        public void SetDelay(int ms)
        {
            // Converts milliseconds to GIF hundredths with Math.Round, which rounds midpoints to
            // even: 100 ms gives 10, 125 ms gives 12 and 135 ms gives 14.
            mDelay = (int)Math.Round(ms / 10.0);
        }

        /// <summary>Number of times to play the animation; 0 plays it forever.</summary>
        public void SetRepeat(int iter)
        {
            if (iter >= 0)
            {
                mRepeat = iter;
            }
        }

        /// <summary>Palette sampling: 1 counts every pixel (best), larger values are faster.</summary>
        public void SetQuality(int quality)
        {
            // Values below 1 are clamped, so 0 or -5 both sample every pixel.
            mSample = quality < 1 ? 1 : quality;
        }

        public bool AddFrame(Image im)
        {
            // A null image, or an encoder with no open stream, writes nothing and returns false.
            if (im == null || mOut == null)
            {
                return false;
            }
            // Every frame is written at its own size at offset 0,0; the logical screen takes only
            // the first frame's size.
            int w = im.Width, h = im.Height;
            int[] argb = GetPixels(im);
            byte[] palette;
            byte[] indexed = Quantize(argb, out palette);
            if (mFirstFrame)
            {
                // Logical screen: size of the first frame, global table flag off.
                WriteShort(w);
                WriteShort(h);
                // Packed byte 0 means no global colour table, so each frame's local table is its
                // only palette; the next two bytes are the background index and pixel aspect
                // ratio, both 0.
                mOut.WriteByte(0x00);
                mOut.WriteByte(0);
                mOut.WriteByte(0);
                if (mRepeat >= 0)
                {
                    // Application extension: 11 bytes of "NETSCAPE2.0", then a 3-byte sub-block
                    // holding 1 and the 16-bit loop count, then the 0 terminator; SetRepeat(0)
                    // writes count 0.
                    mOut.WriteByte(0x21);
                    mOut.WriteByte(0xff);
                    mOut.WriteByte(11);
                    WriteString("NETSCAPE2.0");
                    mOut.WriteByte(3);
                    mOut.WriteByte(1);
                    WriteShort(mRepeat);
                    mOut.WriteByte(0);
                }
                mFirstFrame = false;
            }
            // Graphic control extension: delay, no transparency.
            mOut.WriteByte(0x21);
            mOut.WriteByte(0xf9);
            mOut.WriteByte(4);
            // A packed field of 0 also means no disposal method; the byte after the delay is the
            // transparent index, followed by the block terminator.
            mOut.WriteByte(0);
            WriteShort(mDelay);
            mOut.WriteByte(0);
            mOut.WriteByte(0);
            // Image descriptor with a local 256-colour table.
            mOut.WriteByte(0x2c);
            WriteShort(0);
            WriteShort(0);
            WriteShort(w);
            WriteShort(h);
            // 0x87 sets the local table flag (0x80) and size field 7, meaning 2^(7+1) = 256
            // entries, which matches the 768-byte palette from Quantize.
            mOut.WriteByte(0x87);
            mOut.Write(palette, 0, palette.Length);
            WriteLzw(indexed);
            return true;
        }

        /// <summary>
        /// mOut is set to null whether or not the write succeeds, so a second Finish or a later
        /// AddFrame returns false until Start runs again.
        /// </summary>
        public bool Finish()
        {
            if (mOut == null)
            {
                return false;
            }
            try
            {
                mOut.WriteByte(0x3b);
                mOut.Flush();
                mOut.Close();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            finally
            {
                mOut = null;
            }
        }

        /// <summary>
        /// Draws the image onto a 32-bit ARGB bitmap so any source format reads back as one int per
        /// pixel, laid out as 0xAARRGGBB.
        /// </summary>
        private static int[] GetPixels(Image im)
        {
            using (Bitmap bmp = new Bitmap(im.Width, im.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(im, 0, 0, im.Width, im.Height);
                }
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] pixels = new int[bmp.Width * bmp.Height];
                for (int y = 0; y < bmp.Height; y++)
                {
                    // Rows are copied one at a time using Stride, the distance between rows in the
                    // locked buffer, and each row lands at y * width in the array.
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), pixels, y * bmp.Width, bmp.Width);
                }
                bmp.UnlockBits(data);
                return pixels;
            }
        }

        /// <summary>
        /// Popularity palette on 5-bit colour cells (sampled), then nearest-colour mapping cached
        /// per cell. Returns the palette index of each pixel; palette is 256 RGB triples.
        /// </summary>
        private byte[] Quantize(int[] argb, out byte[] palette)
        {
            // Holds one counter per 15-bit colour cell produced by Cell.
            int[] counts = new int[32768];
            // Pixel 0 is always counted, so a non-empty image always yields at least one palette
            // entry.
            for (int i = 0; i < argb.Length; i += mSample)
            {
                counts[Cell(argb[i])]++;
            }
            List<int> cells = new List<int>();
            for (int c = 0; c < counts.Length; c++)
            {
                if (counts[c] > 0)
                {
                    cells.Add(c);
                }
            }
            // Puts the most-counted cells first; List.Sort is not stable, so the order among cells
            // with equal counts is not fixed.
            cells.Sort((a, b) => counts[b].CompareTo(counts[a]));
            // Cells beyond the 256 most counted get no palette entry; unused slots stay 0, and
            // Nearest never picks them because it searches only the first n.
            int n = Math.Min(256, cells.Count);
            palette = new byte[768];
            for (int i = 0; i < n; i++)
            {
                int c = cells[i];
                // Widens a 5-bit component to 8 bits at the centre of its range: 16 gives (16 <<
                // 3) | 4 = 132.
                palette[i * 3] = (byte)(((c >> 10) & 31) << 3 | 4);
                palette[i * 3 + 1] = (byte)(((c >> 5) & 31) << 3 | 4);
                palette[i * 3 + 2] = (byte)((c & 31) << 3 | 4);
            }
            // Caches the chosen palette index per cell, with -1 meaning not looked up yet, so
            // Nearest runs at most once for each distinct cell.
            int[] map = new int[32768];
            for (int i = 0; i < map.Length; i++)
            {
                map[i] = -1;
            }
            byte[] indexed = new byte[argb.Length];
            for (int i = 0; i < argb.Length; i++)
            {
                // Every pixel is mapped, including those skipped by sampling; their cells may be
                // missing from the palette and then take the nearest entry.
                int c = Cell(argb[i]);
                if (map[c] < 0)
                {
                    map[c] = Nearest(palette, n, (c >> 10) & 31, (c >> 5) & 31, c & 31);
                }
                indexed[i] = (byte)map[c];
            }
            return indexed;
        }

        private static int Cell(int argb)
        {
            // Keeps the top 5 bits of red, green and blue and drops alpha: 0xFF80C0FF has R 128, G
            // 192 and B 255, giving 16, 24 and 31, so the cell is (16 << 10) | (24 << 5) | 31 =
            // 17183.
            return ((argb >> 19) & 31) << 10 | ((argb >> 11) & 31) << 5 | ((argb >> 3) & 31);
        }

        private static int Nearest(byte[] palette, int n, int r, int g, int b)
        {
            int best = 0, bestDist = int.MaxValue;
            for (int i = 0; i < n; i++)
            {
                // Shifting right by 3 recovers the 5-bit value because the added 4 sits in the low
                // bits; distance is squared in 5-bit space, and the first of equal distances wins.
                int dr = (palette[i * 3] >> 3) - r, dg = (palette[i * 3 + 1] >> 3) - g, db = (palette[i * 3 + 2] >> 3) - b;
                int d = dr * dr + dg * dg + db * db;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = i;
                }
            }
            return best;
        }

        /// <summary>LZW-compressed image data in 255-byte sub-blocks (8-bit minimum code size).</summary>
        private void WriteLzw(byte[] pixels)
        {
            // The clear and end codes follow the 256 pixel values, so the first dictionary code is
            // 258 and codes start 9 bits wide.
            const int minCodeSize = 8, clear = 256, end = 257;
            mOut.WriteByte(minCodeSize);
            List<byte> block = new List<byte>(255);
            int bitBuf = 0, bitCount = 0;
            // Packs codes least significant bit first into bitBuf and moves each full byte into
            // block; a full 255-byte block is written with its length byte in front.
            Action<int, int> emit = (code, size) =>
            {
                bitBuf |= code << bitCount;
                bitCount += size;
                while (bitCount >= 8)
                {
                    block.Add((byte)bitBuf);
                    bitBuf >>= 8;
                    bitCount -= 8;
                    if (block.Count == 255)
                    {
                        mOut.WriteByte(255);
                        mOut.Write(block.ToArray(), 0, 255);
                        block.Clear();
                    }
                }
            };
            // Maps a prefix code followed by a pixel, keyed as (prefix << 8) | pixel, to its code;
            // prefixes stay below 4096, so each pair has its own key.
            Dictionary<int, int> table = new Dictionary<int, int>();
            int codeSize = minCodeSize + 1, next = end + 1;
            emit(clear, codeSize);
            int prefix = -1;
            foreach (byte p in pixels)
            {
                if (prefix < 0)
                {
                    prefix = p;
                    continue;
                }
                int key = (prefix << 8) | p, code;
                // While the pair is already known, the current string grows and nothing is
                // emitted.
                if (table.TryGetValue(key, out code))
                {
                    prefix = code;
                    continue;
                }
                emit(prefix, codeSize);
                // New entries get codes up to 4095, and the code width grows by one bit as next
                // passes 1 << codeSize, up to 12 bits.
                if (next < 4096)
                {
                    table[key] = next++;
                    if (next > (1 << codeSize) && codeSize < 12)
                    {
                        codeSize++;
                    }
                }
                else
                {
                    // Once all codes are used, a clear code resets the table and the width; the
                    // pair that found the table full is not added.
                    emit(clear, codeSize);
                    table.Clear();
                    codeSize = minCodeSize + 1;
                    next = end + 1;
                }
                prefix = p;
            }
            // For an empty pixel array prefix stays -1, so only the clear and end codes are
            // written.
            if (prefix >= 0)
            {
                emit(prefix, codeSize);
            }
            emit(end, codeSize);
            // Pads the last partial byte with zero bits so that it reaches the block.
            if (bitCount > 0)
            {
                emit(0, 8 - bitCount);
            }
            if (block.Count > 0)
            {
                mOut.WriteByte((byte)block.Count);
                mOut.Write(block.ToArray(), 0, block.Count);
            }
            // A zero-length sub-block ends the image data.
            mOut.WriteByte(0);
        }

        private void WriteShort(int value)
        {
            // GIF fields are 16-bit little-endian; values above 65535 lose their upper bits.
            mOut.WriteByte((byte)(value & 0xff));
            mOut.WriteByte((byte)((value >> 8) & 0xff));
        }

        private void WriteString(string s)
        {
            foreach (char c in s)
            {
                // Each char is written as its low byte, so only ASCII text comes out unchanged.
                mOut.WriteByte((byte)c);
            }
        }
    }
}
