using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// Has no fields; the event-type name alone marks a start from the browser add-in.
    /// </summary>
    public class IEAddinLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Action.IE_ADDIN;
        }
    }

    public class BrowserUrlChangeLog : UserLogBase
    {
        public String page;
        public String url;

        public override string GetClassName()
        {
            return LogConstant.Action.BROWSER_URL_CHANGE;
        }
    }

    public class ContactListClickLog : UserLogBase
    {
        public String click_id;
        /// <summary>
        /// The group's member count as text, or null when the group is unknown.
        /// </summary>
        public String group_count;

        public override string GetClassName()
        {
            return LogConstant.Action.CONTACT_LIST_CLICK;
        }
    }

    public class AppMarketCategoryClickLog : UserLogBase
    {
        public String category;

        public AppMarketCategoryClickLog(String category)
        {
            this.category = category;
        }

        public override string GetClassName()
        {
            return LogConstant.Action.APPMARKET_CATEGORY_CLICK;
        }
    }

    public class GifMakerLog : UserLogBase
    {
        public enum GifMode
        {
            CAPTURE,
            RECORD,
        }

        public GifMode mode;
        /// <summary>
        /// 1 when the picture was shared to weibo / came from the delete view, else 0.
        /// </summary>
        public int weibo;
        public int delete;

        public override string GetClassName()
        {
            return LogConstant.Action.GIF_MAKER;
        }
    }

    public class DownloadSizeLog : UserLogBase
    {
        public Int64 size;

        public override string GetClassName()
        {
            return LogConstant.Action.DOWNLOAD_SIZE;
        }
    }

    public class BackupRestoreLog : UserLogBase
    {
        public enum Type
        {
            BackupBegin,
            BackupWithSetting,
            Restore,
            RestoreSetting,
        }

        public Type type;

        public BackupRestoreLog(Type type)
        {
            this.type = type;
        }

        public override string GetClassName()
        {
            return LogConstant.Data.BACKUPRESTORE;
        }
    }
}
