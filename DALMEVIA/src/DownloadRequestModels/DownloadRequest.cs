/*
 * Carries a download request: title, user agent, download and referral URLs.
 */
namespace DownloadRequestModels
{
    class DownloadRequest
    {
        public string title;
        public string userAgent;
        public string downloadUrl;
        public string referralUrl;
    }
}
