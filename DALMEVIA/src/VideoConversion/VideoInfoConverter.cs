using CoreUtils.Common;
using DALMEVIA.PCSuit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoModels;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using DALMEVIA.PCSuit.View.Video;
using DALMEVIA.PCSuit.Properties;
using Details;
using FileNaming;
using DALMEVIA.PCSuit.Cache;

namespace VideoConversion
{
    using Video = DALMEVIA.PCSuit.Video;
    using LogEx = CoreUtils.Common.LogEx;
    using TypeConvert = CoreUtils.Common.TypeConvert;
    class VideoInfoConverter
    {
        /// <summary>
        /// Age in whole days at or below which a video counts as new; since TimeSpan.Days
        /// truncates, an age of 7 days 23 hours still qualifies and 8 days does not.
        /// </summary>
        public const int NEW_THRESHOLD = 7;

        /// <summary>
        /// Only the keys are used; ShouldSkipConversion skips conversion for these extensions when
        /// the chosen format is the no-transcode option. Keys include the leading dot and are
        /// matched case-sensitively.
        /// </summary>
        private static readonly Hashtable HtExtension = new Hashtable
        {
            { ".3gp", null },
            { ".flv", null },
            { ".rmvb", null },
            { ".wmv", null },
            { ".f4v", null }
        };

        internal static VideoItem ConvertToVideoInfo(Video video)
        {
            VideoItem info = new VideoItem();

            string durationString;
            TimeSpan duration;
            if (!string.IsNullOrEmpty(video.duration))
            {
                // Duration is stored as milliseconds in text, and double.Parse throws on
                // non-numeric text; 5,025,000 ms gives 01:23:45.
                duration = TimeSpan.FromMilliseconds(double.Parse(video.duration));
                durationString = string.Format("{0:D2}:{1:D2}:{2:D2}", duration.Hours, duration.Minutes, duration.Seconds);
                info.durationString = durationString;
            }

            // Size shows as formatted by TypeConvert, or as "0 KB" when it is missing or not a
            // whole number.
            string sizeString;
            long size;
            if (!string.IsNullOrEmpty(video.size))
            {
                size = 0;
                if (long.TryParse(video.size, out size))
                {
                    sizeString = TypeConvert.SetBytesSizetoSizeString(size);
                }
                else
                {
                    sizeString = "0 KB";
                }
                info.sizeString = sizeString;
            }
            else
            {
                sizeString = "0 KB";
            }
            info.sizeString = sizeString;

            if (!string.IsNullOrEmpty(video.path))
            {
                info.format = Path.GetExtension(video.path);
                // GetExtension returns the extension with its dot, or an empty string when there
                // is none, so "clip.mp4" gives "mp4" and "clip" gives "".
                if (info.format.Contains("."))
                {
                    info.format = info.format.Substring(1);
                }
            }

            // Dates before 2000 are treated as unset and replaced with the current time; this
            // writes to the source Video too, and the item then counts as new.
            if (video.date_added < new DateTime(2000, 1, 1, 0, 0, 0))
            {
                video.date_added = DateTime.Now;
            }

            // The star flag comes from the stored tags, but the new tag is recomputed from age, so
            // it is added or removed whatever was stored.
            info.tags = VideoTagsHelper.GetTags(video.tags);
            info.starred = VideoTagsHelper.IsStarTagged(info.tags);
            var isNew = (DateTime.Now - video.date_added).Days <= NEW_THRESHOLD ? true : false;
            VideoTagsHelper.CombineNewTag(isNew, ref info.tags);

            info._id = video._id;
            info.category = video.category;
            info.date_added = video.date_added;
            info.date_modified = video.date_modified;
            info.datetaken = video.datetaken;
            info.description = video.description;
            info.display_name = video.display_name;
            info.mime_type = video.mime_type;
            info.path = video.path;
            info.resolution = video.resolution;
            info.size = video.size;
            info.thumbnail_Path = VideoConvert(video.thumbnail_Path);
            info.title = video.title;
            info.duration = video.duration;

            return info;
        }

        internal static List<VideoItem> ConvertToVideoInfos(List<Video> videos)
        {
            // Null input yields an empty list, never null.
            var allVideos = new List<VideoItem>();
            if (videos != null)
            {
                foreach (var video in videos)
                {
                    allVideos.Add(ConvertToVideoInfo(video));
                }
            }
            return allVideos;
        }

        /// <summary>
        /// Builds the item for a file written into dir: the title is sanitized or generated, and
        /// the display name and path are derived from it and the detail's format, so dir C:\out,
        /// title "a?b" and format mp4 give C:\out\ab.mp4.
        /// </summary>
        internal static VideoItem BuildVideoInfoForPath(VideoDetail info, string dir)
        {
            VideoItem item = new VideoItem();
            item._id = info._id;
            item.category = info.category;

            item.date_added = info.date_added;
            item.date_modified = info.date_modified;
            item.datetaken = info.datetaken;
            item.description = info.description;
            item.title = FileNameSanitizer.SanitizeNameOrDefault(info.title);
            item.display_name = item.title + "." + info.format;
            item.mime_type = info.mime_type;
            item.path = Path.Combine(dir, item.display_name);

            item.duration = info.duration;
            item.resolution = info.resolution;
            item.size = info.size;
            item.format = info.format;
            item.duration = info.duration;

            return item;
        }

        /// <summary>
        /// dateAdded and dateModified stamp the current time instead of copying the item's dates.
        /// The item itself is changed: a null tag list is replaced, and star and new tags are added
        /// to or removed from its list before joining.
        /// </summary>
        internal static Video ConvertToVideo(VideoItem item, bool dateAdded, bool dateModified)
        {
            Video video = new Video();
            if (dateModified)
            {
                video.date_modified = DateTime.Now;
            }
            else
            {
                video.date_modified = item.date_modified;
            }

            if (dateAdded)
            {
                video.date_added = DateTime.Now;
            }
            else
            {
                video.date_added = item.date_added;
            }

            video.title = item.title;

            // The title takes precedence over the stored display name; title "clip" with format
            // "mp4" gives "clip.mp4".
            if (!string.IsNullOrEmpty(item.title))
            {
                video.display_name = item.title + '.' + item.format;
            }
            else
            {
                video.display_name = item.display_name;
            }

            if (item.tags == null)
            {
                item.tags = new List<string>();
            }

            VideoTagsHelper.CombineStarTag(item.starred, ref item.tags);
            // Age uses the item's date, not the one that may have been set to the current time
            // above, so dateAdded alone does not mark the video new.
            var isNew = (DateTime.Now - item.date_added).Days <= NEW_THRESHOLD ? true : false;
            VideoTagsHelper.CombineNewTag(isNew, ref item.tags);
            // CombineTags drops "all" and duplicates and sorts, so a list of star, all, star
            // becomes "star".
            video.tags = VideoTagsHelper.CombineTags(item.tags);

            video._id = item._id;

            video.category = item.category;
            video.datetaken = item.datetaken;
            video.description = item.description;
            video.mime_type = item.mime_type;
            video.resolution = item.resolution;
            video.size = item.size;
            video.thumbnail_Path = VideoConvert2(item.thumbnail_Path);
            video.duration = item.duration;
            video.path = item.path;

            return video;
        }

        internal static List<Video> ConvertToVideos(List<VideoItem> videoInfos, bool dateAdded, bool dateModified)
        {
            var allVideos = new List<Video>();
            if (videoInfos != null)
            {
                foreach (var video in videoInfos)
                {
                    allVideos.Add(ConvertToVideo(video, dateAdded, dateModified));
                }
            }
            return allVideos;
        }

        /// <summary>
        /// Compares against resource display strings; anything unmatched, including the plain MP4
        /// option, maps to MP4. convertFormat must not be null.
        /// </summary>
        internal static VideoManager.VideoFormat ParseVideoFormat(IEquatable<string> convertFormat)
        {
            VideoManager.VideoFormat format;
            if (convertFormat.Equals(ResourcesVideo.Video_M3GP))
            {
                format = VideoManager.VideoFormat.M3GP;
            }
            else if (convertFormat.Equals(ResourcesVideo.Video_AVI))
            {
                format = VideoManager.VideoFormat.AVI;
            }
            else if (convertFormat.Equals(ResourcesVideo.Video_MP4_Libx264))
            {
                format = VideoManager.VideoFormat.MP4_Libx264;
            }
            else
            {
                format = VideoManager.VideoFormat.MP4;
            }
            return format;
        }

        internal static string GetVideoFormatSetting()
        {
            // The saved format setting, or MP4 when none is saved.
            return UserSettings.GetKeyValue(UserSettings.Type.Video_ConvertFormat) ?? ResourcesVideo.Video_MP4;
        }

        internal static string ResolveResolution(string path)
        {
            string resolution = VideoManager.RetrieveResolution(path);
            // Falls back from the file's measured resolution to the device screen size, and then
            // to the resource default.
            resolution = resolution ?? GetScreenResolution() ?? ResourcesVideo.Video_Resolution_Default;
            return resolution;
        }

        internal static string GetResolutionSetting()
        {
            return UserSettings.GetKeyValue(UserSettings.Type.Video_Resolution) ?? ResourcesVideo.Video_Resolution_AutoScreen;
        }

        internal static string GetDefaultResolution()
        {
            return UserSettings.GetKeyValue(UserSettings.Type.VideoResolutionCustom) ?? ResourcesVideo.Video_Resolution_Default;
        }

        internal static string GetScreenResolution()
        {
            var sysInfo = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
            // Null when the cached device info or either dimension is missing, which lets callers
            // fall through to a default.
            if (sysInfo == null || sysInfo.screenWidth == null || sysInfo.screenHeight == null)
            {
                return null;
            }
            // Joins height first, then width, with Video_x between them.
            return sysInfo.screenHeight + ResourcesVideo.Video_x + sysInfo.screenWidth;
        }

        internal static bool ShouldSkipConversion(string videoformat, string extension, IEquatable<string> convertResolution, string realResolution)
        {
            string resolution;
            // The target is the custom resolution setting unless the chosen option is auto-screen,
            // which uses the screen size or the default.
            if (!convertResolution.Equals(ResourcesVideo.Video_Resolution_AutoScreen))
            {
                resolution = GetDefaultResolution();
            }
            else
            {
                resolution = GetScreenResolution() ?? ResourcesVideo.Video_Resolution_Default;
            }
            // Skips when the format is no-transcode or already matches the extension, and either
            // the current-resolution option is chosen or the real resolution fits within the
            // target; separately, any listed extension with no-transcode is skipped.
            return ((videoformat.Equals(ResourcesVideo.Video_NoTran) || videoformat.ToLower().Equals(extension))
                    && (convertResolution.Equals(ResourcesVideo.Video_Resolution_Current) || VideoResolutionSmaller(realResolution, resolution)))
                || (HtExtension.ContainsKey(extension) && videoformat.Equals(ResourcesVideo.Video_NoTran));
        }

        internal static void FitResolution(ref string realResolution, string resolution)
        {
            // Changes realResolution in place toward the device size passed as resolution; empty,
            // non-positive or unparsable input leaves it unchanged, and parse errors are logged.
            if (string.IsNullOrEmpty(realResolution) || string.IsNullOrEmpty(resolution))
            {
                return;
            }
            string logo = "[Video]";

            try
            {
                char[] splitChars = ResourcesVideo.Video_x.ToCharArray();
                string[] spiltRealResolution = realResolution.Split(splitChars);
                string[] spiltResolution = resolution.Split(splitChars);
                // Only the first two parts are read; fewer than two throws an index exception,
                // which the catch below logs.
                int realResolutionWidth = int.Parse(spiltRealResolution[0]);
                int realResolutionHeight = int.Parse(spiltRealResolution[1]);
                int deviceWidth = int.Parse(spiltResolution[0]);
                int deviceHeight = int.Parse(spiltResolution[1]);

                if (realResolutionWidth <= 0 || realResolutionHeight <= 0 || deviceWidth <= 0 || deviceHeight <= 0)
                {
                    return;
                }
                // When both dimensions reach the device size, the device size replaces the real
                // one outright.
                if (realResolutionWidth >= deviceWidth && realResolutionHeight >= deviceHeight)
                {
                    realResolution = deviceWidth + ResourcesVideo.Video_x + deviceHeight;
                    return;
                }
                // Example: 640x480 against 1920x1080 has a ratio of 1.33, below 1.78, so the
                // second number becomes 640*1080/1920 = 360, giving 640x360; 1280x720 has an equal
                // ratio and takes the other branch, 720*1.78 = 1280, giving 1280x720.
                double rrw2rrhScale = (double)realResolutionWidth / realResolutionHeight;
                double wd2hdScale = (double)deviceWidth / deviceHeight;
                if (rrw2rrhScale < wd2hdScale)
                {
                    double finalWidth = (double)realResolutionWidth * deviceHeight / deviceWidth;
                    realResolution = realResolutionWidth + ResourcesVideo.Video_x + (int)finalWidth;
                }
                else
                {
                    double finalHeight = realResolutionHeight * wd2hdScale;
                    realResolution = (int)finalHeight + ResourcesVideo.Video_x + realResolutionHeight;
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR(logo, e);
            }
        }

        private static bool VideoResolutionSmaller(string src, string target)
        {
            // True only when both src dimensions are at most the target's; empty, non-positive or
            // unparsable input gives false.
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(target))
            {
                return false;
            }
            string logo = "[Video]";

            try
            {
                char[] splitChars = ResourcesVideo.Video_x.ToCharArray();

                string[] spiltTargetStr = target.Split(splitChars);
                string[] spiltSrcStr = src.Split(splitChars);

                int tWidth = int.Parse(spiltTargetStr[0]);
                int tHeight = int.Parse(spiltTargetStr[1]);
                int sWidth = int.Parse(spiltSrcStr[0]);
                int sHeight = int.Parse(spiltSrcStr[1]);

                if (tWidth <= 0 || tHeight <= 0 || sWidth <= 0 || sHeight <= 0)
                {
                    return false;
                }

                return sWidth <= tWidth && sHeight <= tHeight ? true : false;
            }
            catch (Exception e)
            {
                LogEx.ERROR(logo, e);
                return false;
            }
        }

        private static string VideoConvert(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                path = path.Replace('\\', '/');
                if (path.IndexOf(@"file:///") == -1)
                {
                    return @"file:///" + path;
                }
            }
            return path;
        }

        private static string VideoConvert2(string path)
        {
            if (!string.IsNullOrEmpty(path) && path.IndexOf("file:///") == 0)
            {
                path = path.Substring(8);
            }

            return path;
        }
    }
}
