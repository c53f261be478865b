/*
 * Converts videos by running an external encoder and turning the "time=" stamps it prints into
 * percent progress, joins FLV parts into one file, and reads duration and picture size from an FLV
 * header or from MP4 boxes. Convert blocks until the encoder ends and keeps the process in
 * mProcess, so Stop has to be called from another thread to kill it. CombineFlv checks the
 * volatile mStopCombine flag, which StopCombine sets, before each part. Convert measures progress
 * against RetrieveDuration, and all three Retrieve methods go through ReadInfo, which tries the
 * FLV header first and then scans MP4 boxes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    /// <summary>
    /// Video tools of the video page: converting a file to a phone format (with the ffmpeg encoder
    /// program beside DALMEVIA.exe or on the PATH), joining downloaded FLV parts into one file, and
    /// reading a file's duration (milliseconds) and resolution ("WxH") from FLV metadata or the
    /// MP4 movie header.
    /// </summary>
    class VideoManager
    {
        public enum VideoFormat
        {
            MP4,
            MP4_Libx264,
            M3GP,
            AVI,
            /// <summary>
            /// These aliases share the values of the four members above, so Convert's switch treats
            /// each alias like its base format.
            /// </summary>
            Convert_MP4 = MP4,
            Convert_Libx264_MP4 = MP4_Libx264,
            Convert_3gp_MP4 = M3GP,
            Convert_XVID_AVI = AVI
        }

        public event EventHandler<ProgressEvent> ConvertProgressEventHandler;

        /// <summary>
        /// The sender is the boxed task id passed to CombineFlv, not this object, so handlers must
        /// cast sender to int.
        /// </summary>
        public event EventHandler<ProgressEvent> CombineProgressEventHandler;

        /// <summary>
        /// Set only while Convert waits on the encoder, and cleared when it ends or fails; Stop
        /// reads it to find the process to kill.
        /// </summary>
        private Process mProcess;
        /// <summary>
        /// Volatile so that a StopCombine call on another thread is seen by the CombineFlv loop.
        /// CombineFlv resets it on entry, so a StopCombine made before the join starts has no
        /// effect.
        /// </summary>
        private volatile bool mStopCombine;

        private static string Encoder
        {
            get
            {
                // A copy in the application folder wins; the bare name returned at the end leaves
                // Process.Start to search the PATH.
                foreach (string name in new string[] { "ffmpeg.exe", "ffmpeg" })
                {
                    string local = Path.Combine(Application.StartupPath, name);
                    if (File.Exists(local))
                    {
                        return local;
                    }
                }
                return "ffmpeg";
            }
        }

        /// <summary>
        /// Converts source into target; resolution "WxH" scales the picture, anything else keeps it.
        /// Returns false when the encoder is missing, fails or is stopped.
        /// </summary>
        public bool Convert(string source, string target, VideoFormat format, string resolution)
        {
            string codecs;
            switch (format)
            {
                case VideoFormat.AVI: codecs = "-vcodec mpeg4 -vtag XVID -acodec libmp3lame"; break;
                case VideoFormat.M3GP: codecs = "-f 3gp -vcodec mpeg4 -acodec aac -ac 1 -ar 8000"; break;
                case VideoFormat.MP4_Libx264: codecs = "-vcodec libx264 -acodec aac"; break;
                // Covers MP4 and its alias Convert_MP4.
                default: codecs = "-vcodec mpeg4 -acodec aac"; break;
            }
            // Only exact digit pairs pass: "640x480" adds "-s 640x480", while "640X480" or "
            // 640x480" leave the size unchanged.
            if (resolution != null && Regex.IsMatch(resolution, @"^\d+x\d+$"))
            {
                codecs += " -s " + resolution;
            }
            double total;
            // If the duration cannot be read, RetrieveDuration returns null, TryParse fails and
            // total stays 0, which turns off progress events.
            double.TryParse(RetrieveDuration(source), out total);
            try
            {
                // Quotes keep paths with spaces as single arguments; -y lets the encoder overwrite
                // an existing target.
                ProcessStartInfo info = new ProcessStartInfo(Encoder, string.Format("-y -i \"{0}\" {1} \"{2}\"",
                    source.Replace('\\', Path.DirectorySeparatorChar), codecs, target.Replace('\\', Path.DirectorySeparatorChar)));
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.RedirectStandardError = true;
                Process process = Process.Start(info);
                mProcess = process;
                string line;
                // Reading stderr to its end both drives progress and keeps the pipe drained so the
                // encoder is not held up writing to it.
                while ((line = process.StandardError.ReadLine()) != null)
                {
                    Match m = Regex.Match(line, @"time=(\d+):(\d+):(\d+(\.\d+)?)");
                    if (m.Success && total > 0 && ConvertProgressEventHandler != null)
                    {
                        // For "time=00:01:30.50" this is (0*3600 + 1*60 + 30.5)*1000 = 90500 ms;
                        // with total 181000 the event carries 50. The cap at 99 means completion
                        // is shown only by the return value.
                        double ms = (int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60
                            + double.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture)) * 1000;
                        ConvertProgressEventHandler(this, new ProgressEvent() { progress = (int)Math.Min(99, ms * 100 / total) });
                    }
                }
                // Stderr closes when the encoder ends, and waiting here makes ExitCode available.
                process.WaitForExit();
                mProcess = null;
                // A killed or failed encoder gives a non-zero exit code, so Stop makes Convert
                // return false.
                return process.ExitCode == 0 && File.Exists(target);
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[VideoManager]", "convert " + source + ": " + ex.Message);
                mProcess = null;
                return false;
            }
        }

        /// <summary>Stops the running conversion.</summary>
        public void Stop()
        {
            // A local copy, so Convert clearing mProcess in between cannot make this a null call;
            // Kill on a process that ends meanwhile can throw, which is logged.
            Process process = mProcess;
            try
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[VideoManager]", ex.Message);
            }
        }

        /// <summary>Stops the running join; CombineFlv then returns Canceled.</summary>
        public void StopCombine()
        {
            mStopCombine = true;
        }

        /// <summary>
        /// Joins FLV parts in order into file: the first part's header carries the total duration
        /// and size, every later part's tags are shifted by the duration before it. Progress events
        /// are sent with the task id as sender.
        /// </summary>
        public VideoCombineState CombineFlv(int tid, string[] fileParts, string file)
        {
            mStopCombine = false;
            try
            {
                // First pass: every part's header must read with a positive size before the output
                // file is touched. Durations are summed for the new header, and length is the sum
                // of the parts' full file sizes.
                FlvFile[] heads = new FlvFile[fileParts.Length];
                double duration = 0, length = 0;
                for (int i = 0; i < fileParts.Length; i++)
                {
                    heads[i] = new FlvFile();
                    using (FileStream fs = File.OpenRead(fileParts[i]))
                    {
                        if (!heads[i].ReadHeadFromStream(fs, fs.Length) || heads[i].HeadSize <= 0)
                        {
                            return VideoCombineState.Failed;
                        }
                        duration += heads[i].Duration;
                        length += fs.Length;
                    }
                }
                if (File.Exists(file))
                {
                    // Any earlier output is removed first.
                    File.Delete(file);
                }
                // The first part's FlvFile object does all the writing.
                FlvFile writer = heads[0];
                double baseDuration = 0;
                for (int i = 0; i < fileParts.Length; i++)
                {
                    if (mStopCombine)
                    {
                        File.Delete(file);
                        return VideoCombineState.Canceled;
                    }
                    // Each part is loaded whole into memory.
                    byte[] data = File.ReadAllBytes(fileParts[i]);
                    // Header, metadata tag and its previous-tag-size field; the tags follow.
                    int tagsStart = heads[i].HeadSize + 4;
                    if (i == 0)
                    {
                        byte[] head = new byte[tagsStart];
                        Array.Copy(data, head, tagsStart);
                        // Only the first part's header is written, and the summed duration and
                        // length go to the positions that header reported.
                        if (!writer.CreateHead(file, head, duration, heads[0].DurationPos, length, heads[0].FileSizePos))
                        {
                            return VideoCombineState.Failed;
                        }
                    }
                    // With HeadSize 400, tagsStart is 404, and a 10000-byte part yields 9596 bytes
                    // of tags.
                    byte[] tags = new byte[data.Length - tagsStart];
                    Array.Copy(data, tagsStart, tags, 0, tags.Length);
                    // The offset is in milliseconds: for parts of 30 s and 45 s, the offsets are
                    // 0, 30000 and 75000.
                    if (!writer.AppendStream(tags, baseDuration * 1000))
                    {
                        return VideoCombineState.Failed;
                    }
                    baseDuration += heads[i].Duration;
                    if (CombineProgressEventHandler != null)
                    {
                        // Integer division: with three parts the events carry 33, 66 and 100.
                        CombineProgressEventHandler(tid, new ProgressEvent() { progress = (i + 1) * 100 / fileParts.Length });
                    }
                }
                return VideoCombineState.Success;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[VideoManager]", "combine " + file + ": " + ex.Message);
                return VideoCombineState.Failed;
            }
        }

        /// <summary>Duration in milliseconds, or null when it cannot be read.</summary>
        public static string RetrieveDuration(string path)
        {
            double ms;
            int width, height;
            // The value is cut to whole milliseconds, and a zero duration also gives null.
            return ReadInfo(path, out ms, out width, out height) && ms > 0 ? ((long)ms).ToString() : null;
        }

        /// <summary>Resolution as "WxH", or null when it cannot be read.</summary>
        public static string RetrieveResolution(string path)
        {
            double ms;
            int width, height;
            return ReadInfo(path, out ms, out width, out height) && width > 0 && height > 0 ? width + "x" + height : null;
        }

        /// <summary>
        /// Fills resolution and duration and writes a thumbnail to thumbnailPath (a blank frame of
        /// the video's shape: the picture itself needs a decoder).
        /// </summary>
        public static void Retrieve(string path, string thumbnailPath, ref string resolution, ref string duration)
        {
            double ms;
            int width, height;
            // When nothing can be read, resolution and duration keep the values the caller passed
            // in.
            if (!ReadInfo(path, out ms, out width, out height))
            {
                return;
            }
            if (ms > 0)
            {
                duration = ((long)ms).ToString();
            }
            if (width > 0 && height > 0)
            {
                resolution = width + "x" + height;
                try
                {
                    // Kept at width 96 with the video's aspect: 1280x720 gives 96*720/1280 = 54
                    // rows. Max keeps very wide shapes at least one row high.
                    using (Bitmap bmp = new Bitmap(96, Math.Max(1, 96 * height / width)))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.Clear(Color.Black);
                        }
                        bmp.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[VideoManager]", "thumbnail " + thumbnailPath + ": " + ex.Message);
                }
            }
        }

        private static bool ReadInfo(string path, out double ms, out int width, out int height)
        {
            ms = 0;
            width = height = 0;
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    FlvFile flv = new FlvFile();
                    // An accepted FLV header ends the search, even with zero duration or size, so
                    // MP4 parsing is not tried.
                    if (flv.ReadHeadFromStream(fs, fs.Length))
                    {
                        ms = flv.Duration * 1000;
                        width = (int)flv.Width;
                        height = (int)flv.Height;
                        return true;
                    }
                    // Rewinds because the FLV attempt moved the position.
                    fs.Position = 0;
                    return ReadMp4(new BinaryReader(fs), fs.Length, ref ms, ref width, ref height);
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[VideoManager]", "read " + path + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>MP4/3GP boxes: mvhd gives the duration, the first tkhd with a size the picture size.</summary>
        private static bool ReadMp4(BinaryReader r, long end, ref double ms, ref int width, ref int height)
        {
            bool found = false;
            // Each box starts with a 4-byte big-endian size and a 4-byte type. Size 1 means a
            // 64-bit size follows, and 0 means the box runs to the end of the range.
            while (r.BaseStream.Position + 8 <= end)
            {
                long start = r.BaseStream.Position;
                long size = ReadUInt(r, 4);
                string type = Encoding.ASCII.GetString(r.ReadBytes(4));
                if (size == 1)
                {
                    size = ReadUInt(r, 8);
                }
                else if (size == 0)
                {
                    size = end - start;
                }
                // A size below 8 would not move the scan forward, so parsing stops there.
                if (size < 8)
                {
                    return found;
                }
                // Clamped so a child box never reads past its parent.
                long boxEnd = Math.Min(end, start + size);
                // Only these containers are entered; every other box is skipped whole.
                if (type == "moov" || type == "trak")
                {
                    found |= ReadMp4(r, boxEnd, ref ms, ref width, ref height);
                }
                else if (type == "mvhd")
                {
                    int version = r.ReadByte();
                    // Skips the flags and the creation and modification times (4 bytes each, or 8
                    // in version 1). With timescale 600 and duration 90000 the result is 150000
                    // ms.
                    r.ReadBytes(3 + (version == 1 ? 16 : 8));
                    long scale = ReadUInt(r, 4);
                    long units = ReadUInt(r, version == 1 ? 8 : 4);
                    if (scale > 0)
                    {
                        ms = units * 1000.0 / scale;
                        found = true;
                    }
                }
                else if (type == "tkhd" && width == 0)
                {
                    int version = r.ReadByte();
                    // Skips the flags, the times, track id, reserved field and duration (20 or 32
                    // bytes), then 52 bytes of reserved, layer, group, volume and matrix. This
                    // reaches width and height, which are 16.16 fixed point, so the shift drops
                    // the fraction.
                    r.ReadBytes(3 + (version == 1 ? 32 : 20) + 52);
                    width = (int)(ReadUInt(r, 4) >> 16);
                    height = (int)(ReadUInt(r, 4) >> 16);
                    found = true;
                }
                // Jumps to the box end, however much of the box was read.
                r.BaseStream.Position = boxEnd;
            }
            return found;
        }

        /// <summary>
        /// Reads the bytes big-endian: 00 00 02 58 gives 600. At end of stream fewer bytes come
        /// back and the value is smaller.
        /// </summary>
        private static long ReadUInt(BinaryReader r, int bytes)
        {
            long value = 0;
            foreach (byte b in r.ReadBytes(bytes))
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }

    /// <summary>
    /// Progress of a conversion or join, in percent.
    /// </summary>
    class ProgressEvent : EventArgs
    {
        /// <summary>
        /// Percent, from 0 to 100.
        /// </summary>
        public int progress;
    }
}
