/*
 * Decodes one FLV tag header. Init parses the 11-byte header into tag type, payload size,
 * timestamp and stream id, and SetTagData supplies the first payload byte that FrameType reads.
 * Init must run before the getters mean anything, and SetTagData must run before FrameType. Offset
 * is only stored for the caller.
 */
using System;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	internal class FlvTag
	{
		public enum DataType
		{
			VEDIO,
			AUDIO,
			SCRIPT,
			UNKNOWN
		}
		public enum VidioFrameType
		{
			KEY_FRAME = 1,
			INTER_FRAME,
			H263,
			GENERATED_KEYFRAME,
			COMM_FRAME,
			UNKNOWN
		}
		private byte _tagType;
		private byte[] _dataSize = new byte[3];
		private byte[] _timeStamp = new byte[3];
		private byte _timeStampExtended;
		private byte[] _streamId = new byte[3];
		private byte _tagData;
		private uint mDataSize;
		private uint mTimeStamp;
		private uint mStreamId;
		private uint mOffset;
		public uint TimeStamp
		{
			get
			{
				return this.mTimeStamp;
			}
		}
		public uint DataSize
		{
			get
			{
				return this.mDataSize;
			}
		}
		public FlvTag.DataType Type
		{
			get
			{
				// FLV tag type codes are 8 for audio, 9 for video and 18 for script data; any
				// other byte maps to UNKNOWN.
				byte b = this._tagType;
				if (b == 8)
				{
					return FlvTag.DataType.AUDIO;
				}
				if (b == 9)
				{
					return FlvTag.DataType.VEDIO;
				}
				if (b != 18)
				{
					return FlvTag.DataType.UNKNOWN;
				}
				return FlvTag.DataType.SCRIPT;
			}
		}
		public FlvTag.VidioFrameType FrameType
		{
			get
			{
				if (this.Type != FlvTag.DataType.VEDIO)
				{
					return FlvTag.VidioFrameType.UNKNOWN;
				}
				// The video frame type is the upper nibble of the first payload byte, e.g. 0x17
				// gives 1, a key frame.
				byte b = (byte)((this._tagData & 240) >> 4);
				if (b == 1)
				{
					return FlvTag.VidioFrameType.KEY_FRAME;
				}
				if (b == 2)
				{
					return FlvTag.VidioFrameType.INTER_FRAME;
				}
				if (b == 3)
				{
					return FlvTag.VidioFrameType.H263;
				}
				if (b == 4)
				{
					return FlvTag.VidioFrameType.GENERATED_KEYFRAME;
				}
				if (b == 5)
				{
					return FlvTag.VidioFrameType.COMM_FRAME;
				}
				return FlvTag.VidioFrameType.UNKNOWN;
			}
		}
		public uint Offset
		{
			get
			{
				return this.mOffset;
			}
			set
			{
				this.mOffset = value;
			}
		}
		public bool Init(byte[] buf)
		{
			bool result;
			// Fewer than 11 bytes leaves every field unchanged and returns false.
			if (buf.Length < 11)
			{
				result = false;
			}
			else
			{
				this._tagType = buf[0];
				this.mDataSize = Utils.ReadyNInt(buf, 1, 3);
				this.mTimeStamp = Utils.ReadyNInt(buf, 4, 3);
				// Byte 7 holds the top 8 bits of the 32-bit timestamp, e.g. 0x01 with a 3-byte
				// value of 0x000010 gives 0x01000010.
				uint num = (uint)buf[7];
				this._timeStampExtended = (byte)num;
				this.mTimeStamp += num << 24;
				this.mStreamId = Utils.ReadyNInt(buf, 8, 3);
				result = true;
			}
			return result;
		}
		public void SetTagData(byte b)
		{
			this._tagData = b;
		}
	}
}
