using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog
{
    /// <summary>
    /// One data record for the data upload: its JSON text and what kind of data it is.
    /// </summary>
    public class DataContentItem
    {
        public enum DataType
        {
            Download_Video,
            AppDownloadDetail,
            AppInstallDetail,
        }

        public String content;
        public DataType type;
        public String time;

        public DataContentItem()
        {
            this.time = DateTime.Now.ToString();
        }
    }

    /// <summary>
    /// The data-upload envelope: the LogStruct header with DataContentItem records.
    /// </summary>
    public class LogDataStruct
    {
        public String guid;
        public String phoneOS;
        public String phoneType;
        public String phoneBrand;
        public String pcOS;
        public String pcOSBits;
        public String pcScreen;
        public String clientVersion;
        public String source;
        public String ipAddress;

        /// <summary>
        /// Not created here; stays null until assigned.
        /// </summary>
        public List<DataContentItem> logPair;
    }
}
