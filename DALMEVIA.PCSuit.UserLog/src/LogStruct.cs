/*
 * Envelope for a batch of log entries: client, phone and PC details plus a list of typed,
 * timestamped items.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog
{
    public class LogDataItem
    {
        public String type;
        public String value;
        public String time;

        public LogDataItem(String type, String value)
        {
            this.type = type;
            this.value = value;
            // Stamped at construction with the local clock in the current culture's format, so the
            // text differs between machines.
            this.time = DateTime.Now.ToString();
        }
    }

    public class LogStruct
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
        /// Not initialised, so it stays null until assigned.
        /// </summary>
        public List<LogDataItem> logPair;
    }
}
