/*
 * Records one download: what was fetched, its size and outcome, and how long it took. Start stamps
 * the local start time, Finish stamps the end and stores the seconds between them in downloadCost,
 * and Stop only clears the cost. App-market downloads and installs reuse these fields under their
 * own event-type names.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class DownloadLog : UserLogBase
    {
        public String url;
        public String title;
        /// <summary>
        /// One of the DownloadType names; app-market records put the url's domain here.
        /// </summary>
        public String type;
        public String source;
        public String format;
        public Int64 size;
        public DateTime start;
        public DateTime end;
        public Int64 downloadCost; //seconds
        public DownloadStatus status;
        public String errorString;

        public override string GetClassName()
        {
            return LogConstant.Action.DOWNLOAD;
        }

        public void Start()
        {
            this.start = DateTime.Now;
            this.downloadCost = 0;
        }

        /// <summary>
        /// Leaves start and end untouched, so a later Finish still measures from the original
        /// Start.
        /// </summary>
        public void Stop()
        {
            this.downloadCost = 0;
        }

        /// <summary>
        /// The cast truncates toward zero, so a 2.9 s download gives 2. Without a prior Start,
        /// start is DateTime.MinValue and the cost becomes very large.
        /// </summary>
        public void Finish()
        {
            this.end = DateTime.Now;
            this.downloadCost = (Int64)(this.end - this.start).TotalSeconds;
        }
    }

    /// <summary>
    /// Numbered from 1, so a status that was never assigned reads as 0 and matches no member.
    /// </summary>
    public enum DownloadStatus
    {
        Success = 1,
        Error = 2,
        Cancel = 3,
    }

    /// <summary>
    /// What a download is, as written into DownloadLog.type.
    /// </summary>
    public class DownloadType
    {
        public const String EBOOK = "EBook";
        public const String Music = "Music";
        /// <summary>
        /// Alias with the same value as Music.
        /// </summary>
        public const String MUSIC = Music;
        public const String RINGTONE = "Ringtone";
        public const String Video = "Video";
        public const String def = "Default";
    }

    public class AppMarketDownloadLog : DownloadLog
    {
        public enum SourceType
        {
            OTHER,
            PORTAL,
            INVOKE,
            RECOMMEND,
            PelletorDownload,
        }

        /// <summary>
        /// Where the download was started from; hides the base record's text source.
        /// </summary>
        public new SourceType source;
        public String sideNav;
        public String curPage;
        public bool isCanceled;
        public String responseUri;

        public override string GetClassName()
        {
            return LogConstant.Action.APPMARKETDOWNLOAD;
        }
    }

    public class AppMarketInstallLog : DownloadLog
    {
        public override string GetClassName()
        {
            return LogConstant.Action.APPMARKETINSTALL;
        }
    }
}
