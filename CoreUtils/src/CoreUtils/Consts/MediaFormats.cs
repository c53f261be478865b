/*
 * Supplies default Android storage directories and accepted file extensions for audio, video,
 * photo and e-book files, plus scan and save paths read from UserSettings. Each nested class runs
 * its field initializers once, when it is first used, so later settings changes are not seen
 * unless a field is reassigned. Scan lists split the stored value on ";" and drop empty entries:
 * "/sdcard/a/;;/sdcard/b/" gives two directories, and an empty value gives an empty array. The
 * Video and Photo default-directory fields share the array objects of VIDEO_DIRECTORIES and
 * PHOTO_CAMERA_DIRECTORIES, so editing an element through one shows through the other.
 */
using System;
using CoreUtils.Common;

namespace CoreUtils.Consts
{
    /// <summary>
    /// 媒体文件格式
    /// </summary>
    public static class MediaFormats
    {
        /// <summary>
        /// 系统相机目录
        /// </summary>
        public static string[] PHOTO_CAMERA_DIRECTORIES
            = new string[] { "/sdcard/dcim/"
                           , "/sdcard/camera/pictures/" // Android 4.0
                           , "/sdcard/camera/"
                           , "/sdcard/pictures/camera/"
                           , "/sdcard/images/"
                           , "/sdcard/我的相机/"};

        /// <summary>
        /// 视频的文件目录
        /// </summary>
        public static string[] VIDEO_DIRECTORIES 
            = new string[] { "/sdcard/Video/"};

        /// <summary>
        /// 音频支持格式
        /// </summary>
        public static class Audio 
        {
            /// <summary>
            /// MP3,WMA,AAC,OGG
            /// </summary>
            public static string[] value 
                = new string[] { ".mp3"
                               , ".wma"
                               , ".aac"
                               , ".ogg"
                               , ".m4a"};
        }

        /// <summary>
        /// 视频支持格式
        /// </summary>
        public static class Video 
        {
            /// <summary>
            /// 视频默认文件夹
            /// </summary>
            public static string[] videoDefaultDirectory 
                = VIDEO_DIRECTORIES;

            /// <summary>
            /// 视频扫描路径
            /// </summary>
            public static string[] videoScanDirectory
                = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

            /// <summary>
            /// MP4,3gp,flv,avi,mpeg,wmv,rm,rmvb
            /// </summary>
            public static string[] value 
                = new string[] { ".mp4"
                               , ".3gp"
                               , ".flv"
                               , ".avi"
                               , ".mpeg"
                               , ".wmv"
                               , ".rm"
                               , ".rmvb"};
        }

        /// <summary>
        /// 照片支持格式
        /// </summary>
        public static class Photo
        {
            /// <summary>
            /// 相机图片目录
            /// </summary>
            public static string[] cameraDefaultDirectories
                = PHOTO_CAMERA_DIRECTORIES;
            /// <summary>
            /// 相册目录
            /// </summary>
            public static string albumDefaultDirectory
                = "/sdcard/image/";
            /// <summary>
            /// 相机照片扫描目录
            /// </summary>
            public static string[] cameraScanDirectories
                = UserSettings.GetKeyValue(UserSettings.Type.Photo_Camera_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            /// <summary>
            /// 相册扫描目录
            /// </summary>
            public static string[] albumScanDirectories
                = UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            /// <summary>
            /// 当前扫描图片目录
            /// </summary>
            public static string[] currentScanDirectories
                = UserSettings.GetKeyValue(UserSettings.Type.Photo_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            /// <summary>
            /// 图片格式: JPEG/BMP/PNG/GIF
            /// </summary>
            public static string[] extensions 
                = new string[] { ".jpg"
                               , ".bmp"
                               , ".png"
                               , ".gif"};
            /// <summary>
            /// 样本下载保存路径
            /// </summary>
            public static string saveDir
                = UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_Path);
        }

        /// <summary>
        /// E-book paths and extensions, where currentScanDir differs from the Photo and Video scan
        /// lists: it wraps the whole EBook_Path value as one element and does not split it on ";".
        /// A stored "/sdcard/a/;/sdcard/b/" therefore stays a single entry, and an empty value
        /// gives a one-element array holding an empty string rather than an empty array. saveDir
        /// reads the same EBook_Path key, so the current scan directory and the save path always
        /// come from one setting. allScanDir and extensions are fixed lists that do not depend on
        /// UserSettings.
        /// </summary>
        public static class EBook 
        {
            /// <summary>
            /// 当前电子书目录
            /// </summary>
            public static string[] currentScanDir
                = new string[] { UserSettings.GetKeyValue(UserSettings.Type.EBook_Path) };
            /// <summary>
            /// 电子书默认目录
            /// </summary>
            public static string[] allScanDir 
                = new string[] { "/sdcard/book/"
                               , "/sdcard/iReader/"
                               , "/sdcard/byread/"
                               , "/sdcard/91PandaReader/"
                               , "/sdcard/mbook/"};
            /// <summary>
            /// 电子书支持格式
            /// </summary>
            public static string[] extensions 
                = new string[]{ ".txt"
                              , ".chm"
                              , ".umd"
                              , ".ndz"
                              , ".jar"
                              , ".epub"
                              , ".fb2"
                              , ".lit"
                              , ".lrf"
                              , ".mobi"
                              , ".pdb"
                              , ".pdf"
                              , ".pmlz"
                              , ".rb"
                              , ".rtf"
                              , ".tcr"
                              , ".doc"
                              , ".docx"};
            /// <summary>
            /// 电子书保存路径
            /// </summary>
            public static string saveDir
                = UserSettings.GetKeyValue(UserSettings.Type.EBook_Path);
        }
    }
}
