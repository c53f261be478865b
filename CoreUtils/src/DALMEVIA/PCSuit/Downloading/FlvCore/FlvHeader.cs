/*
 * Reads an FLV file's 9-byte header and the body of its onMetaData script tag. Init must run first
 * on the header bytes: IsFlv throws until it has, and the flag properties and DataOffset read what
 * Init stored. ParseMetaData checks the leading "onMetaData" name and hands the rest to
 * ParseSpecTag, which walks the typed values recursively while sharing one ref position. Named
 * numbers from the top-level array reach Set, which copies known keys into the public fields and
 * records the file offsets of duration and filesize. headSize is set from the body length on
 * success, or to -1 on failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DALMEVIA.PCSuit.Downloading.FlvCore;

namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    class FlvHeader
    {
        private const string METADATA = "onMetaData";

        /*
         * ScriptDataObject 
         */
        private const byte END_OBJECT = 0x09;
        /// <summary>
        /// Each value in the script body starts with one of these marker bytes. END_OBJECT is
        /// compared against a 3-byte read, which equals 9 only for the bytes 00 00 09.
        /// </summary>
        private const byte NUMBER = 0x00;
        private const byte BOOLEAN = 0x01;
        private const byte STRING = 0x02;
        private const byte OBJECT = 0x03;
        private const byte MOVIECLIP = 0x04;
        private const byte NULL = 0x05;
        private const byte UNDEFINED = 0x06;
        private const byte REFERENCE = 0x07;
        private const byte ECMAARRAY = 0x08;
        private const byte STRICTARRAY = 0x0A;
        private const byte SCRIPTDATE = 0x0B;
        private const byte LSTRING = 0x0C;

        /// <summary>
        /// This is the number of bytes before the metadata body in a file: the 9-byte file header,
        /// the 4-byte previous-tag size and the 11-byte tag header (9 + 4 + 11 = 24). Adding it
        /// turns offsets within rawData into file offsets.
        /// </summary>
        private const int FlvHeadCapSize = 24;

        private byte mSignatureF;
        private byte mSignatureL;
        private byte mSignatureV;
        private byte mVersion;
        private byte mTypeFlagsReserved;
        private int _DataOffset;

        /// <summary>
        /// Set fills these doubles when the parse meets a numeric entry with the matching key. A
        /// key that is missing leaves its field at 0.
        /// </summary>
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

        public double fileSize;

        public int DataOffset
        {
            get { return _DataOffset; }
        }

        /// <summary>
        /// After a successful parse, headSize is 24 plus the body length; after a failed one it is
        /// -1; before any parse it is 0. durationPos and fileSizePos are file offsets of the 8-byte
        /// duration and filesize values, and stay 0 if those keys are not found.
        /// </summary>
        public int headSize = 0;
        public int durationPos = 0;
        public int fileSizePos = 0;

        private Dictionary<string, double> dictProperty = new Dictionary<string, double>();

        /// <summary>
        /// Init stores only 0 or 1 here, so the presence properties compare against 1.
        /// </summary>
        private byte typeFlagsAudio;
        private byte mTypeFlagsVideo;
        private bool mInited;

        public bool IsAudioPresent
        {
            get
            {
                if (typeFlagsAudio != 0x01)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsVideoPresent
        {
            get
            {
                if (mTypeFlagsVideo != 0x01)
                {
                    return false;
                }
                return true;
            }
        }

        public byte Version
        {
            get
            {
                return mVersion;
            }
        }


        /// <summary>
        /// Accepts exactly 9 bytes. Any other length returns false and leaves the earlier state,
        /// including mInited, untouched.
        /// </summary>
        public bool Init(byte[] buf)
        {
            if (buf.Length != 9)
            {
                return false;
            }
            mSignatureF = buf[0];
            mSignatureL = buf[1];
            mSignatureV = buf[2];
            mVersion = buf[3];
            mTypeFlagsReserved = buf[4];
            // In the flags byte, bit 0x04 marks audio and bit 0x01 marks video, and both are
            // reduced to 0 or 1. Example: flags 0x05 give audio 1 and video 1; flags 0x04 give
            // audio 1 and video 0.
            typeFlagsAudio = (mTypeFlagsReserved & 0x04) == 0 ? (byte)0 : (byte)1;
            mTypeFlagsVideo = (byte)(mTypeFlagsReserved & 0x01);

            // Bytes 5 through 8 give the data offset.
            _DataOffset = (int)Utils.ReadyNInt(buf, 0x05, 4);
            mInited = true;
            return true;
        }

        /// <summary>
        /// Throws until Init has succeeded once. After that it returns true only for the signature
        /// bytes 'F', 'L', 'V'.
        /// </summary>
        public bool IsFlv()
        {
            if (!mInited)
            {
                throw new Exception("FlvHeader is not initiated");
            }
            if (mSignatureF != 'F' || mSignatureL != 'L' || mSignatureV != 'V')
            {
                return false;
            }
            return true;
        }

        public bool ParseMetaData(byte[] rawData)
        {
            if (rawData == null || rawData.Length < 3)
            {
                return false;
            }
            // The first byte should be the string marker 0x02. A mismatch is only logged, and
            // parsing continues.
            byte type = rawData[0];
            if (type != 0x02)
            {
                DownloadLog.D("parse meta data failed because of the head of the metadat is no right");
            }

            // The 2-byte name length must be exactly 10, the length of "onMetaData", and the name
            // must fit inside rawData.
            uint strLength = Utils.ReadyNInt(rawData, 1, 2);
            if (strLength != METADATA.Length || rawData.Length < 3 + strLength)
            {
                return false;
            }
            string key = Encoding.Default.GetString(rawData, 3, (int)strLength);

            // The name is compared case-insensitively, so "ONMETADATA" also passes.
            if (key.ToUpper() != METADATA.ToUpper())
            {
                return false;
            }
            // Values start after 1 marker byte, 2 length bytes and 10 name bytes, so pos is 13
            // here.
            int pos = (int)(3 + strLength); //head of metadata
            // The name is passed down as the key. A top-level NUMBER would reach Set with it and
            // match no case; an ECMA array instead passes each entry's own name down.
            bool bRet = ParseSpecTag(rawData, ref pos, key, 0);
            if (bRet)
            {
                // Example: a 300-byte body gives a headSize of 324.
                headSize = FlvHeadCapSize + rawData.Length;
            }
            else
            {
                DownloadLog.E("ParseMetaData returned error");
                headSize = -1;
            }
            return bRet;

        }


        /// <summary>
        /// Advances pos by addval only when the result stays within rawdatalen; otherwise pos is
        /// left alone and false is returned. Example: pos 10, addval 8 and length 18 give pos 18
        /// and true; with length 17 the result is false and pos stays 10.
        /// </summary>
        private bool GetNext(ref int pos, int addval, int rawdatalen)
        {

            if ((pos + addval) <= rawdatalen)
            {
                pos = pos + addval;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keys match case-sensitively, except audio sample size, which accepts two spellings; any
        /// other key is ignored. pos is the start of the 8-byte value in rawData, so the stored
        /// positions point at the value bytes in the file.
        /// </summary>
        private void Set(string key, double val, int pos)
        {
            switch (key)
            {
                case "duration":
                    this.duration = val;
                    durationPos = pos + FlvHeadCapSize;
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
                    fileSizePos = pos + FlvHeadCapSize;
                    break;

            }
        }

        /// <summary>
        /// Reads one typed value at pos and leaves pos just past it, recursing into objects and
        /// arrays. descriptor counts the nesting depth and is only passed on. Returns false when a
        /// read would run past the end, an end marker is wrong or a type is unknown.
        /// </summary>
        private bool ParseSpecTag(byte[] b, ref int pos, string key, int descriptor)
        {
            if (pos < 0 || pos >= b.Length)
            {
                return false;
            }
            byte type = b[pos];
            if (!GetNext(ref pos, 1, b.Length))
            {
                return false;
            }

            switch (type)
            {
                case NUMBER:
                    if (!GetNext(ref pos, 8, b.Length))
                    {
                        return false;
                    }
                    // pos has already moved past the 8 value bytes, so the double is read from pos
                    // - 8.
                    double v = Utils.ReadDouble(b, pos - 8);
                    if (key != null)
                    {
                        DownloadLog.D("[key]:" + key + " [val]:" + v);
                        Set(key, v, pos - 8);
                    }
                    else
                    {
                        DownloadLog.D("         [val]:" + v);
                    }
                    break;
                case BOOLEAN:
                    if (!GetNext(ref pos, 1, b.Length))
                    {
                        return false;
                    }
                    // The boolean is read and then discarded.
                    Utils.ReadBoolen(b, pos - 1);
                    break;
                case STRING:
                    if (!GetNext(ref pos, 2, b.Length))
                    {
                        return false;
                    }
                    // A 2-byte length is followed by that many string bytes. The string is read
                    // but not kept.
                    int length = Utils.ReadInt16(b, pos - 2);
                    if (length < 0 || !GetNext(ref pos, length, b.Length))
                    {
                        return false;
                    }
                    string keyString = Utils.ReadString(b, pos - length, length);
                    break;
                case OBJECT:
                    // Each property is a 2-byte name length, the name and then a value. The loop
                    // stops when fewer than 4 bytes remain, or when the name length is 0 or below,
                    // which is where the 00 00 09 end marker begins.
                    while ((pos) < (b.Length - 3)) //  3 byte is enough
                    {
                        int len = Utils.ReadInt16(b, pos);
                        if (len < 1)
                        {
                            break;
                        }
                        if (!GetNext(ref pos, 2, b.Length))
                        {
                            return false;
                        }
                        if (!GetNext(ref pos, len, b.Length))
                        {
                            return false;
                        }
                        keyString = Utils.ReadString(b, pos - len, len);
                        DownloadLog.D("     [key]:" + keyString);
                        // Nested values get a null key, so numbers inside an object never reach
                        // Set.
                        if (!ParseSpecTag(b, ref pos, null, descriptor + 1))
                        {
                            return false;
                        }
                    }
                    if (!GetNext(ref pos, 3, b.Length))
                    {
                        return false;
                    }
                    // The final 3 bytes must read as 9 (00 00 09), or the object is rejected.
                    uint endob = Utils.ReadyNInt(b, pos - 3, 3);
                    if (endob == END_OBJECT)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case ECMAARRAY:
                    // The 4-byte entry count is skipped; entries are read until the end marker
                    // instead.
                    if (!GetNext(ref pos, 4, b.Length))
                    {
                        return false;
                    }
                    while ((pos) < (b.Length - 3)) //  3 byte is enough
                    {
                        int len = Utils.ReadInt16(b, pos);
                        if (len < 1)
                        {
                            break;
                        }
                        if (!GetNext(ref pos, 2, b.Length))
                        {
                            return false;
                        }
                        if (!GetNext(ref pos, len, b.Length))
                        {
                            return false;
                        }
                        keyString = Utils.ReadString(b, pos - len, len);

                        // Entries pass their own names down, which is how onMetaData numbers such
                        // as duration reach Set.
                        if (!ParseSpecTag(b, ref pos, keyString, descriptor + 1))
                        {
                            return false;
                        }
                    }
                    // Reading exactly to the end of rawData with no end marker is accepted, and
                    // the method returns true.
                    if (pos == b.Length)
                    {
                        break;
                    }
                    // At least 3 bytes must remain for the end marker; otherwise the array fails.
                    if (pos < b.Length - 2)
                    {
                        endob = Utils.ReadyNInt(b, pos, 3);
                        if (!GetNext(ref pos, 3, b.Length))
                        {
                            return false;
                        }
                        if (endob == END_OBJECT)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                case STRICTARRAY:
                    uint count = 0;
                    if (!GetNext(ref pos, 4, b.Length))
                    {
                        return false;
                    }
                    // Up to count elements are parsed, without names. Parsing stops early, still
                    // returning true, when fewer than 4 bytes remain.
                    count = Utils.ReadyNInt(b, pos - 4, 4);
                    uint i = 0;
                    while (i < count)
                    {
                        if (pos < b.Length - 3)
                        {
                            if (!ParseSpecTag(b, ref pos, null, descriptor + 1))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            break;
                        }
                        i++;
                    }
                    break;
                case SCRIPTDATE:
                    // A date is skipped as 10 bytes.
                    if (!GetNext(ref pos, 10, b.Length))
                    {
                        return false;
                    }
                    break;
                case LSTRING:
                    // This case only logs. pos stays just after the marker, and true is returned.
                    DownloadLog.E("LSTRING IS NOT SUPPORTED YET");
                    break;
                case END_OBJECT:
                    return true;
                default:
                    DownloadLog.E("UNKNOW TYPE");
                    return false;
                // These markers consume only their type byte.
                case MOVIECLIP:
                case NULL:
                case UNDEFINED:
                case REFERENCE:
                    break;
            }
            return true;
        }
    }
}
