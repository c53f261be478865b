/*
 * Holds a vid, pid, name, OS version and bit value as one record; the constructor sets every field
 * once and get-only properties expose them.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    public class Query
    {
        private String vid;
        private String pid;
        private String name;
        private OSVersion version;
        private OSBit bit;

        public String VID
        {
            get { return vid; }
        }

        public String PID
        {
            get { return pid; }
        }

        public String Name
        {
            get { return name; }
        }

        public OSVersion Version
        {
            get { return version; }
        }

        public OSBit Bit
        {
            get { return bit; }
        }

        /// <summary>
        /// Shared instance with empty strings and None for both enums; because it is static
        /// readonly, every use of Query.Null refers to the same object.
        /// </summary>
        public static readonly Query Null = new Query(String.Empty, String.Empty, String.Empty, OSVersion.None, OSBit.None);

        public Query(String vid, String pid, String name, OSVersion version, OSBit bit)
        {
            this.vid = vid;
            this.pid = pid;
            this.name = name;
            this.version = version;
            this.bit = bit;
        }
    }
}
