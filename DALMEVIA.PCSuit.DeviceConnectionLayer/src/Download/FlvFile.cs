/*
 * Scans FLV data in a stream or byte array to read the file header and the onMetaData script tag,
 * find the last video key frame within the bytes received so far, and join downloaded pieces into
 * one file. FlvFile drives each scan with one shared cursor, mOffset, which each scan resets and
 * which ReadNbytesFromStream and IncreaseOffset advance before every read or skip, so calls on one
 * instance must not overlap. FlvHeader decodes the 9-byte file header and walks the typed metadata
 * values recursively, keeping numeric properties and the file offsets of the duration and filesize
 * numbers. Writing needs CreateHead first, which stores the path and writes the patched head, then
 * AppendStream for each later chunk, whose tag timestamps are shifted by a base time before
 * appending.
 */
using System;
using System.IO;
using System.Text;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	/// <summary>
	/// Holds one FlvHeader that is filled by ReadHeadFromStream or CalcStartPosition and read
	/// through the properties below, plus the output path set by CreateHead and used by
	/// AppendStream.
	/// </summary>
	internal class FlvFile
	{
		private readonly FlvHeader header = new FlvHeader();

		/// <summary>
		/// These properties read straight from header and keep their default values until a
		/// metadata tag has been parsed.
		/// </summary>
		public double Duration
		{
			get{	return this.header.duration;	}
		}
		public double FileSize
		{
			get{	return this.header.fileSize;	}
		}

		public double Width
		{
			get{	return this.header.width;	}
		}
		public double Height
		{
			get{	return this.header.height;	}
		}
		/// <summary>
		/// Distance from the file start to the end of the metadata payload, or -1 after a failed
		/// metadata parse.
		/// </summary>
		public int HeadSize
		{
			get{	return this.header.headSize;	}
		}
		/// <summary>
		/// File offsets of the 8-byte duration and filesize numbers, in the form CreateHead expects
		/// for patching a head buffer.
		/// </summary>
		public int DurationPos
		{
			get{	return this.header.durationPos;	}
		}
		public int FileSizePos
		{
			get{	return this.header.fileSizePos;	}
		}

		private FlvTag _currentTag = new FlvTag();
		/// <summary>
		/// Reads up to 9 bytes into a fresh header and checks only the signature; any exception,
		/// such as a missing or locked file, gives false. A file shorter than 9 bytes leaves zeros
		/// in the rest of the buffer, which Init still accepts.
		/// </summary>
		public bool IsFlvFile(string fileName)
		{
			try
			{
				using(FileStream stream = new FileStream(fileName, FileMode.Open))
				{
					Byte[] data = new Byte[9];
					stream.Read(data, 0, 9);
					FlvHeader header = new FlvHeader();
					header.Init(data);
					return header.IsFlv();
				}
			}
			catch (Exception )
			{
				return false;
			}
            
		}
		// 4、计算起始播放时间和起始播放位置
		public bool CalcStartPosition(Stream inStream, long bytesReceived, bool fromBeginning,ref uint startSecond, ref uint startPosition)
		{
			// Walks tags from the stream's current position and reports the timestamp and start
			// offset of the last video key frame seen before the data reaches bytesReceived.
			// Metadata met on the way is parsed into header, and an unknown tag type or a failed
			// read ends the call with false.
			if( inStream == null)
			{	
				DownloadLog.E("inStream == null ");
				return false;
			}
			if(bytesReceived < 9)
			{
				DownloadLog.E("bytesReceived < 9 ");
				return false;
			}
			// mOffset counts from where this scan starts. When fromBeginning is false, the stream
			// must already sit at a previous-tag-size field, because the loop reads those 4 bytes
			// first.
			startSecond = 0;
			startPosition = 0;
			mOffset = 0;

            if (fromBeginning)//从文件开头开始计算起始播放时间和起始播放位置
            {
                Byte[] header9 = new Byte[9];
                if (!ReadNbytesFromStream(inStream, header9)) return false;
                if (!this.header.Init(header9))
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
			Byte[] previousTagSize = new Byte[4];
			Byte[] tagHeaderBuf = new Byte[FlvTag.TagHeadSize];
			
			// Each pass reads a 4-byte previous-tag-size field, whose value is discarded, then one
			// tag header.
			while(true)
			{
				if( !ReadNbytesFromStream(inStream, previousTagSize) )
				{
					// ReadNbytesFromStream has already advanced mOffset before failing, so an
					// mOffset at or past the stream length means the end was reached and the scan
					// ends normally; any other failure is an error.
					if (mOffset >= inStream.Length) break;
					return false;
				}
				Utils.ReadyNInt(previousTagSize , 0, 4);
			
				if( !ReadNbytesFromStream(inStream, tagHeaderBuf) )	return false;
								
				FlvTag tag = new FlvTag();
				tag.Init(tagHeaderBuf);
				// mOffset is now just past the header, so this gives where the header starts; for
				// example, after the 9-byte file header and 4 size bytes the first tag lands at
				// 13.
				tag.Offset = mOffset - FlvTag.TagHeadSize;
				
				if(tag.Type == FlvTag.DataType.UNKNOWN)
				{
					DownloadLog.E("Unknown tag!!");
					return false;
				}
				this.TraceTagOut(tag);
				
				int bytesConsumed = 0;
				if(tag.Type == FlvTag.DataType.SCRIPT)
				{
					// Refuses a DataSize larger than what is left in the stream before allocating
					// the buffer.
					if (tag.DataSize > inStream.Length - inStream.Position) return false;
					Byte[] mateData = new Byte[tag.DataSize];
					if(!ReadNbytesFromStream(inStream, mateData) ) return false;
                    if (this.header != null)
                    {
                        if (!this.header.ParseMetaData(mateData)) return false;
                    }
                    else
                    {
                        return false;
                    }

					// The whole payload has been read already, so nothing remains to skip.
					bytesConsumed = (int)tag.DataSize;

				}else if(tag.Type == FlvTag.DataType.VEDIO){
					
					// The first data byte of a video tag carries the frame type, so reading it
					// consumes one byte of the payload.
					Byte[] key = new Byte[1];
					if( !ReadNbytesFromStream(inStream, key) ) return false;
					
					tag.SetTagData(key[0]);
					if(tag.FrameType == FlvTag.VidioFrameType.KEY_FRAME)
					{
						_currentTag = tag;
						mTimeStamp = tag.TimeStamp;
						// Subtracting the header and the one frame-type byte from mOffset gives
						// the start of this tag's header, such as 13 for the first tag in the
						// example above.
						mKeyframePos = ((uint)mOffset - (FlvTag.TagHeadSize + 1));        
					}
					bytesConsumed =1;

				}
				// The rest of the payload is counted against bytesReceived rather than the stream
				// length, so the scan ends at the first tag whose data reaches the received limit;
				// a key frame there has already been recorded. Audio and other tags consumed
				// nothing above, so their whole payload is skipped.
				uint totalBytes = tag.DataSize;
				// 处理完了数据部分
				if (!IncreaseOffset((int)(totalBytes - bytesConsumed), bytesReceived))
				{
					break;
				}

				// Script payloads were read in full, so only other tag types need a seek past
				// their remaining bytes.
				if (tag.Type != FlvTag.DataType.SCRIPT)
				{
                    if (totalBytes - bytesConsumed > 0){
                        inStream.Seek((long)(totalBytes - bytesConsumed), SeekOrigin.Current);
                    }
				}
			
			}
			
			// If no key frame was met, these take whatever mTimeStamp and mKeyframePos already
			// hold from earlier calls, or zero on a new instance.
			startSecond = mTimeStamp;
			startPosition = mKeyframePos;
			
			return true;
		}

		/// <summary>
		/// Treats the stream position as the start of a file and examines only the first tag, which
		/// must be the script tag for the call to succeed; bytesReceived only gates the 9-byte
		/// minimum.
		/// </summary>
		public bool ReadHeadFromStream(Stream inStream, long bytesReceived)
		{
			DownloadLog.D("Enter GetFlvInfoFromStream: ");
			if( inStream == null || bytesReceived < 9 )
			{	
                DownloadLog.E("inStream == null ||bytesReceived < 9  ");
				return false;
			}
			
			mOffset = 0;
			Byte[] header9 = new Byte[9];
			
			if(!ReadNbytesFromStream(inStream, header9) ) return false;

			if(!this.header.Init(header9))
			{
                DownloadLog.E("header.Init() failed");
				return false;
			}
		
			if( !this.header.IsFlv() )
			{
                DownloadLog.E("the stream is not from a flv file");
				return false;
			}

			Byte[] previousTagSize = new Byte[4];
			Byte[] tagHeaderBuf = new Byte[FlvTag.TagHeadSize];

			if(!ReadNbytesFromStream(inStream, previousTagSize) )	return false;
			// The previous-tag-size value is read to move past it but is discarded.
			Utils.ReadyNInt(previousTagSize , 0, 4);

			if(!ReadNbytesFromStream(inStream, tagHeaderBuf) )	return false;
							
			FlvTag tag = new FlvTag();
			tag.Init(tagHeaderBuf);
			tag.Offset = mOffset - FlvTag.TagHeadSize;

			this.TraceTagOut(tag);

			if(tag.Type == FlvTag.DataType.SCRIPT)
			{
				if (tag.DataSize > inStream.Length - inStream.Position) return false;
				Byte[] mateData = new Byte[tag.DataSize];
				
				// ParseMetaData fills duration, filesize, their positions and headSize on success.
				return ReadNbytesFromStream(inStream, mateData) && header.ParseMetaData(mateData);
			}
			return false;
		}
	
		
		//调动创建FLV文件
		private string mFlvFile;
			

        /// <summary>
        /// mKeyframePos and mTimeStamp keep the last key frame seen by CalcStartPosition across
        /// calls; mOffset is the cursor moved by ReadNbytesFromStream and IncreaseOffset.
        /// </summary>
        uint mKeyframePos;
        uint mOffset;// 从文件头开始计算的偏移量
        uint mTimeStamp;// 播放的起始时间
		/// <summary>
		/// Stores fileName for AppendStream, then patches duration and length into rawData in place
		/// at durationPos and fileSizePos and writes the whole buffer. CreateNew makes an existing
		/// file an error, which is logged and returned as false, as is any other exception.
		/// </summary>
		public bool CreateHead(string fileName, Byte[] rawData, double duration, int durationPos, double length, int fileSizePos)
		{
			try{
                mFlvFile = fileName;
                using(FileStream outStream = new FileStream(mFlvFile, System.IO.FileMode.CreateNew)){
                      
                    Utils.WriteDouble(rawData, durationPos, duration);
                    Utils.WriteDouble(rawData, fileSizePos, length);
                     
                    outStream.Write(rawData,0, rawData.Length);
                    outStream.Flush(); 
                    outStream.Close();
                }
                return true;
            }catch(Exception e){
                DownloadLog.E("Error: "+ e.Message);
                return false;
			}		
		}

		//附加FLV文件
		public bool AppendStream(byte [] rawData, double baseDuration)
		{
			// Finally write the time stamps
			try
            {
                // Appends to the file named by CreateHead; if CreateHead never set a path, the
                // FileStream constructor throws and the call returns false. The result of
                // UpdateTimeStamp is not checked, so the bytes are written even when it stops
                // early.
                using(FileStream outStream = new FileStream(mFlvFile, System.IO.FileMode.Append)){
                
                    UpdateTimeStamp(ref rawData, baseDuration);
                    outStream.Write(rawData,0, rawData.Length);
                    outStream.Flush();
                    outStream.Close();
                }
                return true;
			}
			catch(Exception )
			{
				return false;
			}
		}
		/// <summary>
		/// Rewrites, in place, the timestamp of every audio and video tag in rawData by adding
		/// baseDuration. rawData must begin with a tag header, with each tag followed by its 4-byte
		/// previous-tag-size field.
		/// </summary>
		private bool UpdateTimeStamp(ref Byte[] rawData, double baseDuration)
        {
            using(MemoryStream memStream = new MemoryStream(rawData))
            {
                mOffset = 0;
                // The cast drops the fraction, so a base of 2960.5 adds 2960.
                uint tb = (uint) baseDuration;
                
                Byte[] tagHeaderBuf = new Byte[FlvTag.TagHeadSize];
                while(true)
                {
                    // A short or failed header read returns false; tags already passed keep their
                    // new timestamps.
                    if( !ReadNbytesFromStream(memStream, tagHeaderBuf) )	return false;
                    FlvTag tag = new FlvTag();
                    tag.Init(tagHeaderBuf);
                    tag.Offset = mOffset - FlvTag.TagHeadSize;
                    this.TraceTagOut(tag);
                    switch(tag.Type)
                    {
                        case FlvTag.DataType.SCRIPT:
                            // A script tag ends the rewrite with false, leaving earlier tags
                            // changed and later ones untouched.
                            return false;
                        case FlvTag.DataType.VEDIO:
                        case FlvTag.DataType.AUDIO:
                            // For example, a tag timestamp of 1000 with a base of 2960.5 becomes
                            // 3960.
                            uint timeStamp = tag.TimeStamp + tb;
                            Byte[] aryTime = Utils.UInt32ToArry(timeStamp);
                            // The timestamps are stored at offsets 4, 5, 6 and 7
                            rawData[tag.Offset + 4] = aryTime[1];
                            rawData[tag.Offset + 5] = aryTime[2];
                            rawData[tag.Offset + 6] = aryTime[3];
                            rawData[tag.Offset + 7] = aryTime[0];
                            break;
                    }

                    // The skip covers the rest of the payload plus the trailing 4-byte
                    // previous-tag-size field; reaching the end of rawData stops the loop with
                    // true.
                    uint totalBytes = tag.DataSize;
                    // 处理完了数据部分
                    if (!IncreaseOffset((int)totalBytes + 4, memStream.Length))
                    {
                        break;
                    }
                    memStream.Seek(totalBytes + 4, System.IO.SeekOrigin.Current);
                }
            }
            return true;
		}
		
		/// <summary>
		/// Moves the shared cursor and reports whether it is still below the limit; zero succeeds
		/// without checking, and a negative count fails without moving. The cursor stays advanced
		/// even when false is returned: at 90 with 10 bytes and a limit of 100 it becomes 100 and
		/// returns false.
		/// </summary>
		private bool IncreaseOffset(int bytesToIncrease, long bytesReceived)
		{
			if(bytesToIncrease == 0) return true;
			else if(bytesToIncrease < 0) return false;

			mOffset = mOffset + (uint)bytesToIncrease;
			if (mOffset >= bytesReceived)
			{
				DownloadLog.D("mOffset: " + mOffset +" >= bytesReceived: " + bytesReceived +"; reach the end.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fills buf from the stream in one Read call and returns true only when every byte
		/// arrived; a null or empty buffer returns false.
		/// </summary>
		private bool ReadNbytesFromStream(Stream s, Byte[] buf)
        {
            if (buf == null || buf.Length < 1) return false;
            // The cursor is advanced and checked against the full stream length before reading, so
            // a read that would end exactly at the end of the stream is refused.
            if (!IncreaseOffset(buf.Length, s.Length)) return false;

            try
            {
                // A partial read is not retried and gives false.
                int bytesRead = s.Read(buf, 0, buf.Length);
                if (bytesRead <= 0) {
                    DownloadLog.E("bytesRead <= 0 "); 
                    return false; 
                }
                else return bytesRead == buf.Length;
            }
            catch (Exception e)
            {
                DownloadLog.E("Exception caught when reading from the stream: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Logs one debug line per tag; "key" marks video key frames and "o" marks every other tag.
        /// </summary>
        private void TraceTagOut(FlvTag tag)
        {
            string typeStr = null;
            string strKey = "o";

            switch (tag.Type)
            {
                case FlvTag.DataType.VEDIO:
                    typeStr = "vedio";
                    if (tag.FrameType == FlvTag.VidioFrameType.KEY_FRAME)
                    {
                        strKey = "key";
                    }
                    break;
                case FlvTag.DataType.AUDIO:
                    typeStr = "audio";
                    break;
                case FlvTag.DataType.SCRIPT:
                    typeStr = "script";
                    break;
                default:
                    typeStr = "unknown";
                    break;
            }
            DownloadLog.D(typeStr+": (" + strKey + ") timestamp:" + tag.TimeStamp + " len: " + tag.DataSize + " pos:" + tag.Offset);
        }
    } // class FlvFile

    /// <summary>
    /// Decodes the 9-byte FLV file header and the onMetaData script payload, keeping numeric
    /// metadata in public fields along with the file offsets of the duration and filesize values.
    /// </summary>
    internal class FlvHeader
    {
        #region public member definition
        // <Set timestamp="-1" parameter="duration" value="2.96499997985363" location="82"/>
        // 可改变的值，标志播放的进度
        public double duration;
        public double width;
        public double height;
        public double videoDatarate;
        public double framerate;
        public double videoCodecid;
        public double audioDatarate;
        public double audioSamplerate;
        public double audioSampleSize;
        public bool stereo;
        public double audioCodecid;
        // <Set timestamp="-1" parameter="filesize" value="1891484" location="36"/>
        // 可改变的值，标志播放的进度
        public double fileSize;
        /// <summary>
        /// FlvHeadCapSize plus the metadata payload length after a successful parse, or -1 after a
        /// failed one.
        /// </summary>
        public int headSize;
        // duration的值所在的文件中的位置
        public int durationPos;
        // filesize的值所在的文件中的位置
        public int fileSizePos;
        #endregion

        /// <summary>
        /// Taken by Init from header bytes 5 to 8.
        /// </summary>
        private int _DataOffset;
        public int DataOffset
        {
            get{	return this._DataOffset;	}
        }

        #region private member definition

        private Byte mSignatureF;			//FLV Signature 'F'
        private Byte mSignatureL;			//FLV Signature 'L'
        private Byte mSignatureV;			//FLV Signature 'V'
        private Byte mVersion;				//Version Information (0x01 for FLV v1)
        private Byte mTypeFlagsReserved;	//bitmask: 4 Audio and 1 Video
        /// <summary>
        /// Set by Init to 1 when bit 0x04 of the flags byte is set, else 0.
        /// </summary>
        private Byte typeFlagsAudio;

        private Byte mTypeFlagsVideo;
        private const string METADATA = "onMetaData";

        private const byte END_OBJECT = 0X09;
        private const byte NUMBER = 0X00;
        private const byte BOOLEAN = 0X01;
        private const byte STRING = 0X02;
        private const byte OBJECT = 0X03;
        private const byte MOVIECLIP = 0X04;
        private const byte NULL = 0X05;
        private const byte UNDEFINED = 0X06;
        private const byte REFERENCE = 0X07;
        private const byte ECMAARRAY = 0X08;
        private const byte STRICTARRAY = 0X0A;
        private const byte SCRIPTDATE = 0X0B;
        private const byte LSTRING = 0X0C;
        /// <summary>
        /// Added to indices within the metadata payload to give durationPos and fileSizePos, and to
        /// the payload length to give headSize, so these match file offsets when the payload begins
        /// 24 bytes into the file.
        /// </summary>
        private const int FlvHeadCapSize = 24;
        /// <summary>
        /// Set by Init; IsFlv throws until then.
        /// </summary>
        private Boolean mInited;

        #endregion

        private System.Collections.Generic.Dictionary<string, double> dictProperty = new System.Collections.Generic.Dictionary<string, double>();

        public bool IsAudioPresent
        {
            get
            {
                if (typeFlagsAudio != 0X01)
                    return false;
                return true;
            }
        }

        public bool IsVideoPresent
        {
            get
            {
                if (mTypeFlagsVideo != 0X01)
                    return false;
                return true;
            }
        }

        public byte Version
        {
            get
            {
                return this.mVersion;
            }
        }
        /// <summary>
        /// Only the length is checked here, so any 9 bytes are accepted and the signature is judged
        /// later by IsFlv; a null buf throws.
        /// </summary>
        public bool Init(Byte[] buf)
        {
            if (buf.Length != 9) return false;

            mSignatureF = buf[0];
            mSignatureL = buf[1];
            mSignatureV = buf[2];
            mVersion = buf[3];

            mTypeFlagsReserved = buf[4];
            // Both presence flags are kept as 0 or 1 so the properties above can compare against
            // 1.
            typeFlagsAudio = ((mTypeFlagsReserved & 0x04) == 0) ? (byte)0X00 : (byte)0X01;
            mTypeFlagsVideo = (byte)(mTypeFlagsReserved & 0X01);
            this._DataOffset = (int)Utils.ReadyNInt(buf, 5, 4);
            mInited = true;
            return true;
        }

        /// <summary>
        /// Compares the three signature bytes with fixed values; the version and flags are not
        /// checked.
        /// </summary>
        public bool IsFlv()
        {
            if (!mInited) throw new Exception("FlvHeader is not initiated");
            if (mSignatureF != 0x46 || mSignatureL != 0x4C || mSignatureV != 0x56)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Expects a string marker, a 2-byte name length and the name onMetaData, then parses the
        /// one value that follows from index 13. A wrong marker is only logged, but a wrong length
        /// or name returns false.
        /// </summary>
        public bool ParseMetaData(Byte[] rawData)
        {
            Byte nType = rawData[0];
            if (nType != STRING) {
                DownloadLog.D("parse meta data failed because of the head of the metadat is no right");
            }
            uint metaDataTagSize = Utils.ReadyNInt(rawData, 1, 2);
            if (metaDataTagSize != METADATA.Length) return false;

            // The name is decoded with the platform default code page and compared in upper case,
            // so letter case is ignored.
            string metaData = System.Text.Encoding.Default.GetString(rawData, 3, (int)metaDataTagSize);
            if (metaData.ToUpper() != METADATA.ToUpper()) return false;
            int index = 3 + (int)metaDataTagSize;

            // Only the first value after the name is parsed; any bytes after it are ignored.
            bool ok = ParseMetaData(rawData, ref index, metaData, 0);
            
            if (ok)
                this.headSize = FlvHeadCapSize + rawData.Length;
            else
            {
                DownloadLog.E("ParseMetaData returned error");
                this.headSize = -1;
            }
            return ok;
        }

        /// <summary>
        /// Advances only when the result stays within max; landing exactly on max is allowed, which
        /// is how a value that ends the payload is accepted.
        /// </summary>
        private bool SeekTo(ref int start, int delta, int max)
        {
            if ( start+delta <= max)
            {
                start = start + delta;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches keys case-sensitively and ignores unknown ones. pos is the index of the 8-byte
        /// number inside the payload, so a duration number at index 29 gives a durationPos of 53.
        /// </summary>
        private void SetProperty(string key, double val, int pos)
        {
            switch (key)
            {
                case "duration":
                    this.duration = val;
                    this.durationPos = pos + (int)FlvHeadCapSize;
                    break;
                case "width":
                    this.width = val;
                    break;
                case "height":
                    this.height = val;
                    break;
                case "videodatarate":
                    this.videoDatarate = val;
                    break;
                case "framerate":
                    this.framerate = val;
                    break;
                case "videocodecid":
                    this.videoCodecid = val;
                    break;
                case "audiodatarate":
                    this.audioDatarate = val;
                    break;
                case "audiosamplerate":
                    this.audioSamplerate = val;
                    break;
                case "audiosampleSize":
                    this.audioSampleSize = val;
                    break;
                case "audiosamplesize":
                    this.audioSampleSize = val;
                    break;
                case "audiocodecid":
                    this.audioCodecid = val;
                    break;
                case "filesize":
                    this.fileSize = val;
                    this.fileSizePos = pos + (int)FlvHeadCapSize;
                    break;
            }
        }
        
        /// <summary>
        /// Parses one typed value whose marker sits at start and leaves start just past it,
        /// recursing for nested values; false means the data ran short or held an unknown marker.
        /// </summary>
        private bool ParseMetaData(Byte[] rawData, ref int start, string key, int depth)
        {
            Byte nType = rawData[start];

            if (!SeekTo(ref start, 1, rawData.Length)) 
                return false;
		
            switch(nType)
            {
                case NUMBER:                     
                    // start now indexes the 8 bytes of the number, and that index is what
                    // SetProperty records as its position.
                    double m = Utils.ReadDouble(rawData, start);
					
                    // Only values reached with a key, such as entries of an ECMA array, are
                    // stored; values inside objects and strict arrays come with a null key and are
                    // only logged.
                    if (key != null)
                    {
                        DownloadLog.D("[key]:" + key + " [val]:" + m.ToString());
						
                        this.SetProperty(key,m, start);
                    }
                    else
                    {
                        DownloadLog.D("         [val]:" + m.ToString());
                    }
                    // 跳过eight bytes的实际内容
                    if (!SeekTo(ref start, 8, rawData.Length)) 
                        return false;
                    break;
                case BOOLEAN:
                    Utils.ReadBoolen(rawData, start);
                    if (!SeekTo(ref start, 1, rawData.Length)) 
                        return false;
                    break;
                case STRING:
                    // Skips a 2-byte length followed by that many bytes; the text itself is read
                    // but not kept.
                    int strSize = Utils.ReadInt16(rawData, start);
                    if (!SeekTo(ref start, 2, rawData.Length)) return false;
                    Utils.ReadString(rawData, start, strSize);
                    if (!SeekTo(ref start, strSize, rawData.Length)) return false;
                    break;
                // Reads key and value pairs until a zero key length or until fewer than 4 bytes
                // remain, then requires the next 3 bytes to read as 9.
                case OBJECT:
                    int keySize = 0; 
                    while(start < (rawData.Length - 3)) 
                    {
                        keySize = Utils.ReadInt16(rawData, start);
                        if (keySize < 1) 
                            break;
                        if (!SeekTo(ref start, 2, rawData.Length))
                            return false;
                        
                        string pkey = Utils.ReadString(rawData, start, keySize);
                        DownloadLog.D("     [key]:" + pkey);
                        
                        if (!SeekTo(ref start, keySize, rawData.Length)) return false;
                        if (!ParseMetaData(rawData, ref start, null, depth + 1)) return false;

                    }
                    uint endObject = Utils.ReadyNInt(rawData, start, 3);
                    if (!SeekTo(ref start, 3, rawData.Length)) 
                        return false;
                    
					
                    if (endObject == 0X09 ) return true;
                    else return false;
                // The 4-byte entry count is skipped and entries are read until a zero key length;
                // keys are passed on, so numbers at this level reach SetProperty. In the usual
                // layout the marker at 13 leads to the first key at 18, its value marker at 28 and
                // its number at 29.
                case ECMAARRAY:
                    if (!SeekTo(ref start, 4, rawData.Length)) return false;
                    while(start < rawData.Length - 3)
                    {
                        keySize = Utils.ReadInt16(rawData, start);
                        if (keySize < 1) break;
                        if (!SeekTo(ref start, 2, rawData.Length)) return false;
                        string s = Utils.ReadString(rawData, start, keySize);
                        if (!SeekTo(ref start, keySize, rawData.Length)) return false;
                        if (!ParseMetaData(rawData, ref start, s, depth + 1)) return false;
                    }
                    // An array that runs to the exact end of the payload is accepted without an
                    // end marker.
                    if (start == rawData.Length)
                        return true;

                    // Otherwise at least 3 bytes must remain, and they must read as 9.
                    if (start < rawData.Length - 2)
                    {
                        uint endObject1 = Utils.ReadyNInt(rawData, start, 3);
                        if (!SeekTo(ref start, 3, rawData.Length)) 
                            return false;

                        if (endObject1 == 0X09 ) return true;
                        else return false;
                    }
                    else return false;
                // Parses up to the declared count of keyless values, stopping early when fewer
                // than 4 bytes remain; a count of zero consumes only the 4 count bytes.
                case STRICTARRAY:
                    uint strictArraySize = 0;
                    strictArraySize = Utils.ReadyNInt(rawData, start, 4);
					
                    if (!SeekTo(ref start, 4, rawData.Length)) return false;
                    uint i=0;
                    for(i = 0; ((i < strictArraySize) && (start < rawData.Length - 3)); i++)
					{
                        if (!ParseMetaData(rawData, ref start, null, depth + 1)) 
                            return false;
                    }
                    break;
                // A date value is skipped as a fixed 10 bytes without decoding.
                case SCRIPTDATE:
                    if (!SeekTo(ref start, 10, rawData.Length)) return false;
                    break;
				case LSTRING:
					DownloadLog.E("LSTRING IS NOT SUPPORTED YET");
					break;
                case MOVIECLIP:
                case NULL:
                case UNDEFINED:
                case REFERENCE:
                    break;
                // Any unknown marker fails the whole metadata parse.
                default:
                    DownloadLog.E("UNKNOW TYPE");
                    return false;
			}
            return true;
        }
	}

}
