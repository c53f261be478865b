/*
 * Holds the data for one ADB setup: an identifying Guid, the path of the executable, two DLL paths
 * and a Location. ConnectionPairTable keys its adbs dictionary by this Guid, and ConnectionPair
 * links one ADB with one Driver.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class ADB
    {
        private Guid guid;
        private string exePath;
        private string adbWinUsbDllPath;
        private string adWinApiDllPath;
        private Location location;

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public string ExePath
        {
            get { return exePath; }
            set { exePath = value; }
        }

        public string AdbWinUsbDllPath
        {
            get { return adbWinUsbDllPath; }
            set { adbWinUsbDllPath = value; }
        }

        public string AdbWinApiDllPath
        {
            get { return adWinApiDllPath; }
            set { adWinApiDllPath = value; }
        }

        public Location Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// The constructor only stores its arguments; Location goes through the property setter,
        /// which writes the same field.
        /// </summary>
        public ADB(Guid guid, string exePath, string adbWinUsbDllPath, string adbWinApiDllPath, Location location)
        {
            this.guid = guid;
            this.exePath = exePath;
            this.adbWinUsbDllPath = adbWinUsbDllPath;
            this.adWinApiDllPath = adbWinApiDllPath;
            this.Location = location;
        }
    }
}
