/*
 * Declares plain data types for the video view. They cover download URLs, internet or local video
 * tasks, progress reports, search results, pull progress, and remote video details with reviews
 * and thumbnails. Constructors only copy their arguments into fields.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.View.Video;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Model;
using CoreUtils;
namespace DALMEVIA.PCSuit.View.Video
{
    class DownloadUrl
    {
        public String id;
        public String url;
    }

    /// <summary>
    /// This namespace's own task type: tid identifies the task, and the two subclasses add either a
    /// URL or a local video as the source.
    /// </summary>
    class Task
    {
        public int tid;
        public String title;
        public TaskState state;
    }

    class InternetTask : Task
    {
        public String url;
    }

    class LocalTask : Task
    {
        public LocalVideoInfo video;
    }

    class Progress
    {
        public String id;
        public double percentage;
        public String message;
        public double speed;
        public Progress(string id, double percentage, string message, double speed)
        {
            this.id = id;
            this.percentage = percentage;
            this.message = message;
            this.speed = speed;
        }
    }

    class VideoReview
    {
        public int palyCount;
        public int goodCount;
        public int badCount;
        public int rate;
        public int commentCount;
        public int referCount;
        public List<String> honors = new List<String>();
    }

    class Thumbnail
    {
        public String _id;
        public String title;
        public String format;
        public String display_name;
        public String path;
        public String resolution;
        public String description;
    }
    /// <summary>
    /// Extends the shared Video record; format starts as flv, and both lists start empty, so items
    /// can be added without a null check.
    /// </summary>
    class RemoteVideoInfo : DALMEVIA.PCSuit.Video
    {
        public VideoReview review;
        public String format = "flv";
        /// <summary>
        /// This list hides the inherited string tags field, so code holding the object as Video
        /// reads the string, and code holding RemoteVideoInfo reads the list.
        /// </summary>
        public List<String> tags = new List<String>();
        public List<Thumbnail> thumbnails = new List<Thumbnail>();
    }
    class SearchResultItem
    {
        public String id;
        public List<SearchMatch> titleMatchs;
        public SearchResultItem(String id, List<SearchMatch> titleMatchs)
        {
            this.id = id;
            this.titleMatchs = titleMatchs;
        }
    }
    class SearchResult
    {
        public String keyword;
        public List<SearchResultItem> items;
        public SearchResult(String keyword, List<SearchResultItem> items)
        {
            this.keyword = keyword;
            this.items = items;
        }
    }
    class PullVideoProgress
    {
        public PullVideoState state;
        public double progress;
        /// <summary>
        /// Starts empty, but the constructor always overwrites it with its argument, which may be
        /// null.
        /// </summary>
        public String error = String.Empty;
        public PullVideoProgress(PullVideoState state, double progress, String error)
        {
            this.state = state;
            this.progress = progress;
            this.error = error;
        }
    }
}
