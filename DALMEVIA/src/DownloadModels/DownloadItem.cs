/*
 * Holds a download's title, its download URL and referring URL.
 */
namespace DownloadModels
{
    class DownloadItem
    {
        public string title;
        public string downloadUrl;
        public string referralUrl;
    }
}
