/*
 * Defines timed performance records. PerformanceLogBase fixes the elapsed milliseconds and looks
 * up the connected phone's display name when it is built. Its subclasses add the operation
 * details: a tab switch, a content operation with count and size, or a backup or restore with
 * per-item counts. The two web-view records derive straight from UserLogBase and take an id and a
 * time passed in instead of a stopwatch. Each record names its event type through a
 * LogConstant.Performance constant.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit.UserLog.Action.Performance
{
    /// <summary>
    /// The operation a ContentPerformanceLog or BackupRestorePerformanceLog timed.
    /// </summary>
    public enum OpreationType
    {
        /// <summary>
        /// QUERY is the first value, so an unset type field reports QUERY.
        /// </summary>
        QUERY,
        UPSERT_CONTACT,
        IMPORT_CONTACT,
        SendMessage,
        APP_INSTALL,
        APP,
        LoadVideo,
        photo,
        PHOTO,
        AUDIO,
        MUSIC,
        EBOOK,
        UpdateEBooks,
        BACKUP,
        Restore,
    }

    /// <summary>
    /// Base of the timed records: the milliseconds a stopwatch shows and the connected phone's
    /// name ("other" when no phone is connected; callers send nothing then).
    /// </summary>
    public abstract class PerformanceLogBase : UserLogBase
    {
        public Int64 timeConsume;
        public String device;

        protected PerformanceLogBase(Stopwatch stopwatch)
        {
            RefreshTimeConsume(stopwatch);
            this.device = "other";
            // Any exception from the connection lookup is swallowed and device stays "other", so
            // building a record never fails because of the phone query.
            try
            {
                AndroidDevice phone = ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice;
                // A phone with an empty display name is treated like no phone, and device stays
                // "other".
                if (phone != null && !String.IsNullOrEmpty(phone.displayName))
                {
                    this.device = phone.displayName;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// This can be called again after construction to overwrite timeConsume with the
        /// stopwatch's current reading; null sets it to 0.
        /// </summary>
        public void RefreshTimeConsume(Stopwatch stopwatch)
        {
            this.timeConsume = stopwatch == null ? 0 : stopwatch.ElapsedMilliseconds;
        }
    }

    public class SwitchTabPerformanceLog : PerformanceLogBase
    {
        public enum TabType
        {
            Welcome,
            Contact,
            Sms,
            App,
            Music,
            Video,
            Photo,
            EBook,
        }

        public TabType type;

        public SwitchTabPerformanceLog(Stopwatch stopwatch) : base(stopwatch)
        {
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.SWITCH_TAB;
        }
    }

    public class ContentPerformanceLog : PerformanceLogBase
    {
        public OpreationType type;
        public int count;
        public Int64 datasize;
        /// <summary>
        /// True for the first load after a connection.
        /// </summary>
        public bool first;
        public String message;

        public ContentPerformanceLog(Stopwatch stopwatch) : base(stopwatch)
        {
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.CONTENT;
        }
    }

    public class BackupRestorePerformanceLog : PerformanceLogBase
    {
        public class BackupRestoreItem
        {
            public String type;
            public int count;
        }

        public OpreationType type;
        /// <summary>
        /// Starts empty so items can be added without a null check; each item pairs a type string
        /// with a count.
        /// </summary>
        public List<BackupRestoreItem> items = new List<BackupRestoreItem>();

        public BackupRestorePerformanceLog(Stopwatch stopwatch) : base(stopwatch)
        {
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.BACKUP_RESTORE;
        }
    }

    public class WebViewDomReadyLog : UserLogBase
    {
        public String id;
        public int time;

        /// <summary>
        /// time is stored exactly as given; no stopwatch is read and no device lookup is made.
        /// </summary>
        public WebViewDomReadyLog(String id, int time)
        {
            this.id = id;
            this.time = time;
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.WEBVIEW_DOM_READY;
        }
    }

    public class WebViewNetLoadLog : UserLogBase
    {
        public String id;
        public int time;

        public WebViewNetLoadLog(String id, int time)
        {
            this.id = id;
            this.time = time;
        }

        public override string GetClassName()
        {
            return LogConstant.Performance.WEBVIEW_NET_LOAD;
        }
    }
}
