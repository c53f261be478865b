/*
 * Snapshot of a connected device's profile, content counts and network state. It is filled only by
 * the constructor, which copies each of its eighteen arguments into the field of the same name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class DeviceLog : UserLogBase
    {
        public String modal;
        public String osVersion;
        public String brand;
        /// <summary>
        /// Sizes are kept as text, so no unit or number format is enforced here.
        /// </summary>
        public String sdSize;
        public String sdAvailable;
        public int contactCount;
        public int smsCount;
        public int smsUnread;
        public int smsDraft;
        /// <summary>
        /// Held as a string, unlike contactCount and appCount, so any text is stored as given.
        /// </summary>
        public string musicCount;
        public int appCount;
        /// <summary>
        /// These three network flags are strings rather than booleans, so any text passes through
        /// unchanged.
        /// </summary>
        public String isWifiValid;
        public String isMobileNetworkValid;
        public String isWifiConnected;
        public String deviceName;
        public String lastBackupTime;
        public String internetExplorer;
        public string videoCount;

        /// <summary>
        /// Many neighbouring parameters share the String type, so two swapped arguments still
        /// compile and are stored in the wrong fields.
        /// </summary>
        public DeviceLog(String modal, String osVersion, String brand, String sdSize, String sdAvailable, int contactCount, int smsCount, int smsUnread, int smsDraft, string musicCount, int appCount, String isWifiValid, String isMobileNetworkValid, String isWifiConnected, String deviceName, String lastBackupTime, String internetExplorer, string videoCount)
        {
            this.modal = modal;
            this.osVersion = osVersion;
            this.brand = brand;
            this.sdSize = sdSize;
            this.sdAvailable = sdAvailable;
            this.contactCount = contactCount;
            this.smsCount = smsCount;
            this.smsUnread = smsUnread;
            this.smsDraft = smsDraft;
            this.musicCount = musicCount;
            this.appCount = appCount;
            this.isWifiValid = isWifiValid;
            this.isMobileNetworkValid = isMobileNetworkValid;
            this.isWifiConnected = isWifiConnected;
            this.deviceName = deviceName;
            this.lastBackupTime = lastBackupTime;
            this.internetExplorer = internetExplorer;
            this.videoCount = videoCount;
        }

        public override string GetClassName()
        {
            return LogConstant.Data.DEVICE;
        }
    }
}
