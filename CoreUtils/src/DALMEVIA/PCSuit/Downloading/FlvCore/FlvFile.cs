/*
 * Reads and writes FLV video data. The stream readers walk the 9-byte file header, then the 4-byte
 * previous-tag-size fields and 11-byte tag headers, counting consumed bytes in mOffset. They use
 * this walk either to fill the shared header from script metadata or to find the last video
 * keyframe within the bytes received so far. CreateHead writes a new file with duration and size
 * doubles patched in and remembers its path, and AppendStream then adds tag data to that file
 * after shifting audio and video timestamps by a base value. The cursor, path and keyframe results
 * live on the instance, so calls on one object share that state.
 */
using System;
using System.IO;

namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    public class FlvFile
    {
        /// <summary>
        /// In this class the header changes only through Init and ParseMetaData, so these
        /// properties return whatever the last successful parse left, or the defaults of a fresh
        /// FlvHeader.
        /// </summary>
        public double Duration
        {
            get
            {
                return this.header.duration;
            }
        }

        public double FileSize
        {
            get
            {
                return this.header.fileSize;
            }
        }

        public double Width
        {
            get
            {
                return this.header.width;
            }
        }

        public double Height
        {
            get
            {
                return this.header.height;
            }
        }

        public int HeadSize
        {
            get
            {
                return this.header.headSize;
            }
        }

        public int DurationPos
        {
            get
            {
                return this.header.durationPos;
            }
        }

        public int FileSizePos
        {
            get
            {
                return this.header.fileSizePos;
            }
        }

        /// <summary>
        /// Uses its own FlvHeader and leaves the instance's header untouched; any exception, such
        /// as a missing file, yields false.
        /// </summary>
        public bool IsFlvFile(string fileName)
        {
            bool result;
            try
            {
                // This FileStream constructor asks for read/write access, so a read-only or locked
                // file throws and is reported as not FLV.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
                {
                    byte[] headerBytes = new byte[9];
                    fileStream.Read(headerBytes, 0, 9);
                    FlvHeader flvHeader = new FlvHeader();
                    flvHeader.Init(headerBytes);
                    result = flvHeader.IsFlv();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Scans tags up to bytesReceived and returns, through the ref arguments, the timestamp and
        /// tag offset of the last video keyframe whose header was read. The caller can resume a
        /// download or playback from that point.
        /// </summary>
        public bool CalcStartPosition(Stream inStream, long bytesReceived, bool fromBeginning, ref uint startSecond, ref uint startPosition)
        {
            if (inStream == null)
            {
                DownloadLog.E("inStream == null ");
                return false;
            }
            // Nine bytes is the FLV file header length, the least that can be parsed.
            if (bytesReceived < 9L)
            {
                DownloadLog.E("bytesReceived < 9 ");
                return false;
            }
            startSecond = 0U;
            startPosition = 0U;
            // Offsets are counted from where reading begins. When fromBeginning is false, the
            // stream is expected to sit on a previous-tag-size field and the returned position is
            // relative to that point.
            this.mOffset = 0U;
            if (fromBeginning)
            {
                byte[] headerBytes = new byte[9];
                if (!this.ReadBytes(inStream, headerBytes))
                {
                    return false;
                }
                if (!this.header.Init(headerBytes))
                {
                    DownloadLog.E("header.Init() failed");
                    return false;
                }
                if (!this.header.IsFlv())
                {
                    DownloadLog.E("the stream is not from a flv file");
                    return false;
                }
            }
            byte[] sizeBytes = new byte[4];
            byte[] data = new byte[11];
            // Each pass reads one 4-byte previous-tag-size, then one 11-byte tag header, handles
            // the start of the payload and skips the rest of it.
            for (;;)
            {
                if (!this.ReadBytes(inStream, sizeBytes))
                {
                    // ReadBytes advances mOffset before refusing a read that reaches the stream's
                    // end. A cursor at or past the length therefore means the data ran out, and
                    // the scan ends with success.
                    if (this.mOffset >= inStream.Length)
                    {
                        break;
                    }
                    return false;
                }
                Utils.ReadyNInt(sizeBytes, 0, 4);
                if (!this.ReadBytes(inStream, data))
                {
                    return false;
                }
                FlvTag flvTag = new FlvTag();
                flvTag.Init(data);
                // After the 11 header bytes are read, mOffset minus 11 is the offset where this
                // tag header starts.
                flvTag.Offset = this.mOffset - 11U;
                if (flvTag.Type == FlvTag.DataType.UNKNOWN)
                {
                    DownloadLog.E("Unknown tag!!");
                    return false;
                }
                this.ParseTagHeader(flvTag);
                int consumed = 0;
                if (flvTag.Type == FlvTag.DataType.SCRIPT)
                {
                    // Refuses a metadata payload longer than the bytes left after the cursor,
                    // before allocating its buffer.
                    if ((long)flvTag.DataSize > inStream.Length - (long)this.mOffset)
                    {
                        return false;
                    }
                    byte[] scriptData = new byte[flvTag.DataSize];
                    if (!this.ReadBytes(inStream, scriptData))
                    {
                        return false;
                    }
                    if (this.header == null)
                    {
                        return false;
                    }
                    if (!this.header.ParseMetaData(scriptData))
                    {
                        return false;
                    }
                    // The whole payload has been read, so the skip computed below is 0,
                    // CheckOffset accepts it, and no seek happens.
                    consumed = (int)flvTag.DataSize;
                }
                else if (flvTag.Type == FlvTag.DataType.VEDIO)
                {
                    byte[] firstDataByte = new byte[1];
                    if (!this.ReadBytes(inStream, firstDataByte))
                    {
                        return false;
                    }
                    flvTag.SetTagData(firstDataByte[0]);
                    if (flvTag.FrameType == FlvTag.VidioFrameType.KEY_FRAME)
                    {
                        this._currentTag = flvTag;
                        this.mTimeStamp = flvTag.TimeStamp;
                        // Only the first payload byte has been read, so minus 12 gives the tag
                        // header start. Example: header 9 + size 4 + script header 11 + 500 data =
                        // 524, then size 4 and video header 11 = 539, then data byte = 540, giving
                        // position 528.
                        this.mKeyframePos = this.mOffset - 12U;
                    }
                    consumed = 1;
                }
                uint dataSize = flvTag.DataSize;
                // Moves the cursor past the unread payload and ends the scan once that reaches
                // bytesReceived, so a tag whose payload has not fully arrived stops the search.
                if (!this.CheckOffset((int)((long)dataSize - (long)consumed), bytesReceived))
                {
                    break;
                }
                // Script payloads were read in full, and audio skips its whole data size, so only
                // the remaining bytes are skipped.
                if (flvTag.Type != FlvTag.DataType.SCRIPT && (long)dataSize - (long)consumed > 0L)
                {
                    inStream.Seek((long)dataSize - (long)consumed, SeekOrigin.Current);
                }
            }
            // Neither field is reset by this method, so without a keyframe these return what an
            // earlier call left, which is 0 on a new object.
            startSecond = this.mTimeStamp;
            startPosition = this.mKeyframePos;
            return true;
        }

        /// <summary>
        /// Succeeds only when the first tag after the header is a script tag whose metadata parses.
        /// That fills the header that the properties read.
        /// </summary>
        public bool ReadHeadFromStream(Stream inStream, long bytesReceived)
        {
            DownloadLog.D("Enter GetFlvInfoFromStream: ");
            if (inStream == null || bytesReceived < 9L)
            {
                DownloadLog.E("inStream == null ||bytesReceived < 9  ");
                return false;
            }
            this.mOffset = 0U;
            byte[] headerBytes = new byte[9];
            if (!this.ReadBytes(inStream, headerBytes))
            {
                return false;
            }
            if (!this.header.Init(headerBytes))
            {
                DownloadLog.E("header.Init() failed");
                return false;
            }
            if (!this.header.IsFlv())
            {
                DownloadLog.E("the stream is not from a flv file");
                return false;
            }
            byte[] sizeBytes = new byte[4];
            byte[] data = new byte[11];
            if (!this.ReadBytes(inStream, sizeBytes))
            {
                return false;
            }
            Utils.ReadyNInt(sizeBytes, 0, 4);
            if (!this.ReadBytes(inStream, data))
            {
                return false;
            }
            FlvTag flvTag = new FlvTag();
            flvTag.Init(data);
            flvTag.Offset = this.mOffset - 11U;
            this.ParseTagHeader(flvTag);
            if (flvTag.Type == FlvTag.DataType.SCRIPT)
            {
                // At this point mOffset is 24 (9 header, 4 size, 11 tag header), and the payload
                // must fit in what remains of the stream.
                if ((long)flvTag.DataSize > inStream.Length - (long)this.mOffset)
                {
                    return false;
                }
                byte[] scriptData = new byte[flvTag.DataSize];
                return this.ReadBytes(inStream, scriptData) && this.header.ParseMetaData(scriptData);
            }
            return false;
        }

        /// <summary>
        /// Patches duration and length as doubles into rawData itself at the given byte positions,
        /// then writes the buffer as a new file. The path is remembered for later AppendStream
        /// calls.
        /// </summary>
        public bool CreateHead(string fileName, byte[] rawData, double duration, int durationPos, double length, int fileSizePos)
        {
            bool result;
            try
            {
                this.mFlvFile = fileName;
                // CreateNew throws if the file already exists; the catch turns that into false.
                using (FileStream fileStream = new FileStream(this.mFlvFile, FileMode.CreateNew))
                {
                    Utils.WriteDouble(rawData, durationPos, duration);
                    Utils.WriteDouble(rawData, fileSizePos, length);
                    fileStream.Write(rawData, 0, rawData.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
                result = true;
            }
            catch (Exception ex)
            {
                DownloadLog.E("Error: " + ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Copies ms1 into a new file in chunks of at most 1,024,000 bytes. Duration and length are
        /// patched only into the first chunk's buffer, so both positions must fall inside it.
        /// </summary>
        public bool CreateHead(string fileName, MemoryStream ms1, double duration, int durationPos, double length, int fileSizePos)
        {
            bool result;
            try
            {
                this.mFlvFile = fileName;
                using (FileStream fileStream = new FileStream(this.mFlvFile, FileMode.CreateNew))
                {
                    // Example: ms1 of 2,500,000 bytes is written as 1,024,000, 1,024,000 and
                    // 452,000; the buffer is reused and each later write uses only chunkSize
                    // bytes.
                    long chunkSize = (1024000L > ms1.Length) ? ms1.Length : 1024000L;
                    byte[] buffer = new byte[chunkSize];
                    ms1.Seek(0L, SeekOrigin.Begin);
                    ms1.Read(buffer, 0, (int)chunkSize);
                    long copied = chunkSize;
                    Utils.WriteDouble(buffer, durationPos, duration);
                    Utils.WriteDouble(buffer, fileSizePos, length);
                    fileStream.Write(buffer, 0, buffer.Length);
                    while (copied < ms1.Length)
                    {
                        chunkSize = ((1024000L > ms1.Length - copied) ? (ms1.Length - copied) : 1024000L);
                        ms1.Seek(copied, SeekOrigin.Begin);
                        ms1.Read(buffer, 0, (int)chunkSize);
                        fileStream.Write(buffer, 0, (int)chunkSize);
                        copied += chunkSize;
                    }
                    // The caller's stream is closed here when the copy succeeds, so it cannot be
                    // used afterwards.
                    ms1.Close();
                    fileStream.Flush();
                    fileStream.Close();
                }
                result = true;
            }
            catch (Exception ex)
            {
                DownloadLog.E("Error: " + ex.Message);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Needs a prior CreateHead on this instance for the path. rawData is expected to begin
        /// with a tag header, with no file header in front.
        /// </summary>
        public bool AppendStream(byte[] rawData, double baseDuration)
        {
            try
            {
                using (FileStream fileStream = new FileStream(this.mFlvFile, FileMode.Append))
                {
                    // Its result is ignored, so the data is appended even when the timestamp
                    // rewrite stops early.
                    this.SetTimeStamp(ref rawData, baseDuration);
                    fileStream.Write(rawData, 0, rawData.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks rawData tag by tag, adding the base value to each audio and video timestamp in
        /// place. It reads through a MemoryStream but writes into the array directly.
        /// </summary>
        private bool SetTimeStamp(ref byte[] rawData, double baseDuration)
        {
            using (MemoryStream memoryStream = new MemoryStream(rawData))
            {
                this.mOffset = 0U;
                // The cast drops any fraction, so 12345.9 adds 12345 to every timestamp.
                uint baseTimeStamp = (uint)baseDuration;
                byte[] data = new byte[11];
                for (;;)
                {
                    if (!this.ReadBytes(memoryStream, data))
                    {
                        return false;
                    }
                    FlvTag flvTag = new FlvTag();
                    flvTag.Init(data);
                    flvTag.Offset = this.mOffset - 11U;
                    this.ParseTagHeader(flvTag);
                    switch (flvTag.Type)
                    {
                        case FlvTag.DataType.SCRIPT:
                            // A script tag stops the rewrite. Tags already visited stay shifted
                            // because the stream writes straight into rawData, while the rest keep their
                            // original timestamps.
                            return false;
                        case FlvTag.DataType.VEDIO:
                        case FlvTag.DataType.AUDIO:
                        {
                            uint value = flvTag.TimeStamp + baseTimeStamp;
                            byte[] stampBytes = Utils.UInt32ToArry(value);
                            // Bytes 4 to 7 of a tag header hold the timestamp: the 24-bit part
                            // first, then the extended byte. stampBytes[0] is written last so that it
                            // lands in the extended slot.
                            rawData[(int)(flvTag.Offset + 4U)] = stampBytes[1];
                            rawData[(int)(flvTag.Offset + 4U + 1U)] = stampBytes[2];
                            rawData[(int)(flvTag.Offset + 4U + 2U)] = stampBytes[3];
                            rawData[(int)(flvTag.Offset + 4U + 3U)] = stampBytes[0];
                            break;
                        }
                    }
                    uint dataSize = flvTag.DataSize;
                    // Skips the payload and the 4-byte previous-tag-size after it, landing on the
                    // next tag header. A skip that reaches the end of the data returns true.
                    if (!this.CheckOffset((int)(dataSize + 4U), memoryStream.Length))
                    {
                        break;
                    }
                    memoryStream.Seek((long)(dataSize + 4U), SeekOrigin.Current);
                }
            }
            return true;
        }

        /// <summary>
        /// Advances the shared cursor by needed and reports whether it is still before received. A
        /// zero skip always passes without moving, and a negative one fails without moving.
        /// </summary>
        private bool CheckOffset(int needed, long received)
        {
            if (needed == 0)
            {
                return true;
            }
            if (needed < 0)
            {
                return false;
            }
            this.mOffset += (uint)needed;
            // The cursor stays advanced even on failure. Example: mOffset 520 with needed 10 and
            // received 530 gives 530, which is not below 530, so the call fails.
            if (this.mOffset >= received)
            {
                DownloadLog.D("mOffset: " + this.mOffset + " >= bytesReceived: " + received + "; reach the end.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads exactly data.Length bytes, and a short read counts as failure.
        /// </summary>
        private bool ReadBytes(Stream inStream, byte[] data)
        {
            if (data == null || data.Length < 1)
            {
                return false;
            }
            // The cursor is moved before the read, so a read ending exactly at the stream's length
            // is refused while mOffset still shows the bytes as consumed.
            if (!this.CheckOffset(data.Length, inStream.Length))
            {
                return false;
            }
            try
            {
                int bytesRead = inStream.Read(data, 0, data.Length);
                if (bytesRead <= 0)
                {
                    DownloadLog.E("bytesRead <= 0 ");
                    return false;
                }
                if (bytesRead != data.Length)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                DownloadLog.E("Exception caught when reading from the stream: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes no field and returns nothing. For video tags it only evaluates FrameType and
        /// discards the text.
        /// </summary>
        private void ParseTagHeader(FlvTag aTag)
        {
            switch (aTag.Type)
            {
                case FlvTag.DataType.VEDIO:
                {
                    aTag.FrameType.ToString();
                    break;
                }
                case FlvTag.DataType.AUDIO:
                case FlvTag.DataType.SCRIPT:
                    break;
            }
        }

        public FlvFile()
        {
            this.header = new FlvHeader();
            this._currentTag = new FlvTag();
        }

        /// <summary>
        /// Filled by Init and ParseMetaData in the stream readers and read by the public
        /// properties.
        /// </summary>
        private readonly FlvHeader header;

        /// <summary>
        /// Holds the last keyframe tag found by CalcStartPosition.
        /// </summary>
        private FlvTag _currentTag;

        private string mFlvFile;

        private uint mKeyframePos;

        /// <summary>
        /// Shared byte cursor reset by CalcStartPosition, ReadHeadFromStream and SetTimeStamp, and
        /// advanced only by CheckOffset.
        /// </summary>
        private uint mOffset;

        private uint mTimeStamp;
    }
}
