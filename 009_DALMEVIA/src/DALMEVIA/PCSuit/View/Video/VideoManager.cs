using System;

namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    /// <summary>
    /// Video tools of the video page: converting a file to a phone format, joining downloaded FLV
    /// parts, and reading a file's duration and resolution. (Declared with its formats and
    /// progress events; the tools — Convert, CombineFlv, Stop, StopCombine, Retrieve,
    /// RetrieveDuration, RetrieveResolution — are still to be written.)
    /// </summary>
    class VideoManager
    {
        public enum VideoFormat
        {
            MP4,
            MP4_Libx264,
            M3GP,
            AVI,
            Convert_MP4 = MP4,
            Convert_Libx264_MP4 = MP4_Libx264,
            Convert_3gp_MP4 = M3GP,
            Convert_XVID_AVI = AVI
        }

        public event EventHandler<ProgressEvent> ConvertProgressEventHandler;

        public event EventHandler<ProgressEvent> CombineProgressEventHandler;
    }

    /// <summary>
    /// Progress of a conversion or join, in percent.
    /// </summary>
    class ProgressEvent : EventArgs
    {
        public int progress;
    }
}
