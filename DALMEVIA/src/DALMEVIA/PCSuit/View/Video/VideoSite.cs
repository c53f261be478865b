/*
 * Defines the video import task states and a Step enum of processing stages.
 */
namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// Numbered from NEW 0 to REMOVE_ERROR 27; it shares its name with the photo import enum but
    /// lives in a different namespace.
    /// </summary>
    public enum ImportTaskState
    {
        NEW,
        DOWNLOADING,
        DOWNLOADED,
        DOWNLOAD_ERROR,
        MERGING,
        MERGED,
        MERGE_ERROR,
        CONVERTING,
        CONVERTED,
        CONVERT_ERROR,
        TRANSFERING,
        TRANSFERED,
        TRANSFER_ERROR,
        ERROR,
        FINISHED,
        PAUSING,
        PAUSED,
        RESUMING,
        RESUMED,
        STOPPING,
        STOPPED,
        STOP_ERROR,
        RESTARTING,
        RESTARTED,
        RESTART_ERROR,
        REMOVING,
        REMOVED,
        REMOVE_ERROR
    }

    /// <summary>
    /// Numbered Downloaded 0, Merged 1, Converted 2.
    /// </summary>
    public enum Step
    {
        //下载
        Downloaded,
        //混并
        Merged,
        //转换
        Converted,
    }
}
