/*
 * Groups one connection's Guid with the ADB and Driver objects that belong to it, as a plain
 * mutable holder. The constructor sets all three fields and each property reads or replaces its
 * field without checks, so any of them may be null.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    using System;
    using System.Runtime.InteropServices;
    using System.Timers;
    using CoreUtils.Common;
    using System.Management;

    /// <summary>
    /// Connection Pair. Holds the connection guid together with its ADB and USB driver.
    /// </summary>
    public class ConnectionPair
    {
        private Guid guid;
        private ADB adb;
        private Driver driver;

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public ADB ADB
        {
            get { return adb; }
            set { adb = value; }
        }

        public Driver Driver
        {
            get { return driver; }
            set { driver = value; }
        }

        public ConnectionPair(Guid guid, ADB adb, Driver driver)
        {
            this.guid = guid;
            this.adb = adb;
            this.driver = driver;
        }
    }

  
}
