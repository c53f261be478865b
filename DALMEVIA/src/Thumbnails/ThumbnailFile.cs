/*
 * Describes one thumbnail file: its id, title, format, display name, path, resolution and
 * description.
 */
namespace Thumbnails
{
    internal class ThumbnailFile
    {
        public string _id;
        public string title;
        public string format;
        public string display_name;
        public string path;
        public string resolution;
        public string description;
    }
}
