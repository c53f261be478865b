/*
 * Decodes an 11-byte FLV tag header into its type, data size, timestamp and stream id, and
 * classifies video tags by the first byte of their data. Init fills the header fields. SetTagData
 * must be called with the first data byte before FrameType means anything, and Offset holds
 * whatever the caller assigns.
 */
using System;
using DALMEVIA.PCSuit.Downloading.FlvCore;

namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    class FlvTag
    {
        private byte _tagType;
        private byte[] _dataSize = new byte[3];
        private byte[] _timeStamp = new byte[3];
        private byte _timeStampExtended;
        private byte[] _streamId = new byte[3];

        /// <summary>
        /// This is the first byte of the tag body, set through SetTagData; its high nibble is the
        /// video frame type.
        /// </summary>
        private byte _tagData;

        public enum DataType
        {
            VEDIO, AUDIO, SCRIPT, UNKNOWN
        }

        public enum VidioFrameType
        {
            KEY_FRAME = 1, INTER_FRAME = 2, H263 = 3, GENERATED_KEYFRAME = 4, COMM_FRAME = 5, UNKNOWN = 6
        }

        private UInt32 mDataSize;
        private UInt32 mTimeStamp;
        private UInt32 mStreamId;
        private UInt32 mOffset;

        public UInt32 TimeStamp
        {
            get { return mTimeStamp; }
        }

        public UInt32 DataSize
        {
            get { return mDataSize; }
        }

        public DataType Type
        {
            get
            {
                // The tag type byte maps 8 to audio, 9 to video and 18 (0x12) to script; anything
                // else is UNKNOWN.
                if (this._tagType == 0x08)
                {
                    return DataType.AUDIO;
                }
                else if (this._tagType == 0x09)
                {
                    return DataType.VEDIO;
                }
                else if (this._tagType == 0x12)
                {
                    return DataType.SCRIPT;
                }
                else
                {
                    return DataType.UNKNOWN;
                }
            }
        }

        public VidioFrameType FrameType
        {
            get
            {
                if (this.Type != DataType.VEDIO)
                {
                    return VidioFrameType.UNKNOWN;
                }
                // Takes the high nibble of the first data byte. Example: 0x17 gives 1, KEY_FRAME;
                // 0x27 gives 2, INTER_FRAME; values outside 1 to 5 give UNKNOWN.
                byte temp = (byte)((this._tagData & 0xf0) >> 4);
                if (temp == 0x01)
                {
                    return VidioFrameType.KEY_FRAME;
                }
                else if (temp == 0x02)
                {
                    return VidioFrameType.INTER_FRAME;
                }
                else if (temp == 0x03)
                {
                    return VidioFrameType.H263;
                }
                else if (temp == 0x04)
                {
                    return VidioFrameType.GENERATED_KEYFRAME;
                }
                else if (temp == 0x05)
                {
                    return VidioFrameType.COMM_FRAME;
                }
                else
                {
                    return VidioFrameType.UNKNOWN;
                }
            }
        }

        public UInt32 Offset
        {
            get { return mOffset; }
            set { this.mOffset = value; }
        }

        /// <summary>
        /// Needs at least 11 bytes; any extra bytes are ignored.
        /// </summary>
        public bool Init(byte[] buf)
        {
            if (buf.Length < 11)
            {
                return false;
            }
            _tagType = buf[0];
            mDataSize = Utils.ReadyNInt(buf, 1, 3);
            mTimeStamp = Utils.ReadyNInt(buf, 4, 3);
            // Byte 7 supplies the top 8 bits of the 32-bit timestamp. Example: a 3-byte timestamp
            // of 0x000010 with extension 0x01 gives 0x01000010.
            UInt32 extern_TS = (UInt32)buf[7];
            _timeStampExtended = (byte)extern_TS;
            mTimeStamp = (mTimeStamp + (extern_TS << 24));
            // Bytes 8 through 10 hold the stream id.
            mStreamId = Utils.ReadyNInt(buf, 8, 3);

            return true;
        }

        public void SetTagData(byte b)
        {
            _tagData = b;
        }
    }
}
