/*
 * Lists file extensions by media kind, each lowercase with a leading dot, along with device folder
 * paths where images and e-books are saved or scanned.
 */
namespace DALMEVIA.PCSuit
{
    static class MediaFormats
    {
        static internal class Audio
        {
            public static string[] value = { ".mp3", ".wma", ".aac", ".ogg", ".m4a" };
        }
        static internal class Video
        {
            public static string[] value = { ".mp4", ".3gp", ".flv" };
        }
        static internal class Image
        {
            public static string[] value = { ".jpg", ".bmp", ".png", ".gif" };
            public static string saveDir = "/sdcard/image/";
        }
        static internal class EBook
        {
            /// <summary>
            /// E-books are scanned under this one folder only.
            /// </summary>
            public static string[] scanDir = new string[]{ "/sdcard/book" };
            public static string[] extensions = new string[] {
                ".txt", ".chm", ".umd", ".ndz", ".jar", ".epub", ".fb2", ".lit", ".lrf",
                ".mobi", ".pdb", ".pdf", ".pmlz", ".rb", ".rtf", ".tcr" };
            /// <summary>
            /// Save folders end with a slash, so a file name can be appended directly.
            /// </summary>
            public static string saveDir = "/sdcard/book/";
        }
 
    }
}
