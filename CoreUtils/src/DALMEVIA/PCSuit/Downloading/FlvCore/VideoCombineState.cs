/*
 * Result of a video combine; Failed is 0 and so the default.
 */
namespace DALMEVIA.PCSuit.Downloading.FlvCore
{
    public enum VideoCombineState
    {
        Failed,
        Success,
        Canceled
    }
}
