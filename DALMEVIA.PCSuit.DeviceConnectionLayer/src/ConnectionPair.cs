/*
 * Links one ADB and one Driver under a Guid of its own. ConnectionPairTable stores pairs by this
 * Guid and compares Guids to detect two rules that reach the same leaf with different pairs.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class ConnectionPair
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
