/*
 * A download task holding a source url, a name and a download amount.
 */
using DALMEVIA.PCSuit.View.Video;

namespace Downloads
{
    internal class DownloadTask2 : Tasks.TaskBase
    {
        public string url;
        public string Name;
        public int amountDownload;
    }
}
