/*
 * Holds shared lookup tables for media handling on a connected device: lowercase extensions, dot
 * included, for audio, video, image and e-book files, plus folders under /sdcard used as save
 * targets and as e-book scan roots. Every field is a public static array or string that is not
 * readonly, so any caller can change a value for the whole process.
 */
namespace DALMEVIA.PCSuit.Consts
{
    public static class MediaFormats
    {
        public static class Audio
        {
            public static string[] value = new string[]{ ".mp3", ".wma", ".aac", ".ogg", ".m4a" };
        }

        public static class Video
        {
            public static string[] value = new string[]{ ".mp4", ".3gp", ".flv", ".avi", ".mpeg" };
        }

        public static class Image
        {
            public static string[] value = new string[]{ ".jpg", ".bmp", ".png", ".gif" };
            public static string saveDir = "/sdcard/image/";
        }


        public static class EBook
        {
            /// <summary>
            /// Narrow scan set holding only the main book folder; allScanDir repeats this entry as
            /// its first item.
            /// </summary>
            public static string[] currentScanDir = new string[] { "/sdcard/book/" };

            public static string[] allScanDir = new string[] { 
                                                      "/sdcard/book/", 
													  "/sdcard/iReader/",
													  "/sdcard/byread/",
													  "/sdcard/91PandaReader/",
													  "/sdcard/mbook/"
													  };
            public static string[] extensions = new string[] { 
														".txt",
														".chm",
														".umd",
														".ndz",
														".jar",
														".epub",
														".fb2",
														".lit",
														".lrf",
														".mobi",
														".pdb",//online book compression 
														".pdf",
														".pmlz",//minreader plug in
														".rb",
														".rtf",
														".tcr"
														};
            public static string saveDir = "/sdcard/book/";
        }
    }
}
