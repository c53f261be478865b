/*
 * Pairs a download URL with a name for it.
 */
namespace NamedDownloadModels
{
    class NamedDownload
    {
        public string name;
        public string downloadUrl;
    }
}
