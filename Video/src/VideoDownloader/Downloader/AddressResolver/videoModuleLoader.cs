/*
 * Keeps one static video parser, reached through two interfaces, either loaded from a packaged
 * module or built directly. LoadLocalFile and LoadRemoteParser both hand a file fetcher to
 * ModuleLoader for the type Video.VideoParser. When Load returns an object, they store that same
 * object in both fields. LoadVideoParser runs under thisLock so concurrent callers initialize at
 * most once, and it falls back to constructing Video.VideoParser when no module is loaded.
 */
using System;
using System.IO;
using DALMEVIA.PCSuit.ModuleLoader;
using System.Threading;
using Video;
using Video.VideoDownloadPathParser;

namespace VideoDownloader.Downloader.AddressResolver
{
    class VideoModuleLoader
    {
        private static IVideoInfoParser VideoInfoParser = null;
        private static IVideoDownloadPathParser VideoPathParser = null;

        //避免每次加载时都去请求服务器然后再解压，因为并不是每次都会更新的
        public static string DllVersionNow = "0.0.0.10";

        /// <summary>
        /// Built once when the class initializes, from DllVersionNow's initial value, since field
        /// initializers run in textual order. Later changes to DllVersionNow do not update it.
        /// </summary>
        public static string _dll_server = "http://203.0.113.10/video/GetVideoDllDownloadPath?version=" + DllVersionNow;

        public static IVideoInfoParser VideoInfoParser1
        {
            get { return VideoInfoParser; }
            set { VideoInfoParser = value; }
        }

        public static IVideoDownloadPathParser VideoPathParser1
        {
            get { return VideoPathParser; }
            set { VideoPathParser = value; }
        }

        public static bool LoadLocalFile(string FilePath)
        {
            string _file_path = FilePath;
            FileArchive _packedFiles = new FileArchive();
            // Both the fetcher and the loader receive an empty Version (0.0).
            LocalFileFetcher _zipFetcher = new LocalFileFetcher(_packedFiles, new Version(), _file_path);
            ManualResetEvent _waitEvent = new ManualResetEvent(false);
            ModuleLoader _moduleLoader = new ModuleLoader(_zipFetcher, "VideoParser", "Video.VideoParser", new Version(), _waitEvent);
            object _instance = _moduleLoader.Load();

            if (_instance != null)
            {
                // The loaded object must implement both interfaces, or these casts throw
                // InvalidCastException.
                VideoInfoParser = (IVideoInfoParser)_instance;
                VideoPathParser = (IVideoDownloadPathParser)_instance;
                return true;
            }
            return false;
        }

        public static object thisLock = new object();
        /// <summary>
        /// Returns true on every path, so the result does not tell whether a module or the fallback
        /// was used.
        /// </summary>
        public static bool LoadVideoParser()
        {
            string _address = null;
            lock (thisLock)
            {
                // Checks only VideoPathParser, so a parser set earlier through the properties or a
                // load is kept.
                if (VideoPathParser == null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(_address))
                        {
                            string[] _version_server = _address.Split(',');
                            if (_version_server.Length == 2 && _version_server[1].StartsWith("http://") && !_version_server[0].Equals(DllVersionNow))
                            {
                                Version _version = new Version(_version_server[0]);
                                if (LoadRemoteParser(_version_server[1].Trim(), _version)) return true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    if (VideoPathParser == null)
                    {
                        // The fallback creates two separate instances, while the load paths store
                        // one shared object.
                        VideoPathParser = new Video.VideoParser();
                        VideoInfoParser = new Video.VideoParser();
                    }
                }
            }
            return true;
        }

        static bool isExistsDll(string file_path)
        {
            if (File.Exists(file_path)) return true;
            return false;
        }

        public static bool LoadRemoteParser(string DownloadPath, Version version)
        {
            string _address = DownloadPath;
            // The same unsignaled event goes to both the download fetcher and the module loader.
            ManualResetEvent _wattingEvent = new ManualResetEvent(false);
            ZipFileArchive _packedFiles = new ZipFileArchive();
            DownloadFileFetcher _zipFetcher = new DownloadFileFetcher(_packedFiles, _address, _wattingEvent);
            ModuleLoader _moduleLoader = new ModuleLoader(_zipFetcher, "VideoParser", "Video.VideoParser", version, _wattingEvent);
            object _instance = _moduleLoader.Load();
            if (_instance != null)
            {
                VideoInfoParser = (IVideoInfoParser)_instance;
                VideoPathParser = (IVideoDownloadPathParser)_instance;
                return true;
            }
            return false;
        }
    }
}
