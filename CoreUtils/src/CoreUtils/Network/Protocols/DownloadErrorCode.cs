/*
 * Negative integer codes for kinds of download failure, grouped as URL and response faults (-1 to
 * -5), segment data faults (-6 to -9) and file information or end-of-file faults (-10 to -13); the
 * class holds only constants, so instances carry no state.
 */
using CoreUtils.Common;

namespace CoreUtils.Network.Protocols
{
    /// <summary>
    /// Http Download Error Code
    /// </summary>
    public class DownloadErrorCode
    {
        /// <summary>
        /// All codes are below zero, so zero and positive results can never clash with one of these
        /// failures.
        /// </summary>
        public const int BAD_URL = -1;
        public const int RESPONSE_FAILED = -2;
        public const int RESPONSE_ERROR = -3;
        public const int UNKNOW = -4;
        public const int REMOTE_CLOSE = -5;

        public const int DATA_FAILED = -6;
        public const int ALLOCATE_DATA_FAILED = -7;
        public const int CREATE_SEGMENT_FAILED = -8;
        public const int VERIFY_SEGMENT_FAILED = -9;

        public const int DOWN_FILE_INFO_ERROR = -10;
        public const int REMOTE_FILE_INFO_ERROR = -11;
        public const int RetrievedFailed = -12;
        public const int END_FILE_FAILED = -13;

        public DownloadErrorCode() { }
    }
}
