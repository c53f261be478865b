/*
 * Holds the settings for one ADB setup: an identifying Guid, the path to the executable, the paths
 * to two DLLs and a Location. The constructor sets every value, and each one can be replaced later
 * through plain get/set properties that do no checks.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class ADB
    {
        #region <<< --------------------------- Field --------------------------- >>> 
        private System.Guid guid;
        private string exePath;
        private string adbWinUsbDllPath;
        /// <summary>
        /// Backing field of AdbWinApiDllPath; the constructor fills it from its adbWinApiDllPath
        /// argument.
        /// </summary>
        private string adWinApiDllPath;
        private Location location; 
        #endregion

        #region <<< --------------------------- Properties --------------------------- >>> 
        public System.Guid Guid 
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
        #endregion

        public ADB(Guid guid, string exePath, string adbWinUsbDllPath, string adbWinApiDllPath, Location location)
        {
            this.guid = guid;
            this.exePath = exePath;
            this.adbWinUsbDllPath = adbWinUsbDllPath;
            this.adWinApiDllPath = adbWinApiDllPath;
            // Goes through the Location property, whose setter only assigns the field, so the
            // effect matches the direct field writes above.
            Location = location;
        }
    }
}
