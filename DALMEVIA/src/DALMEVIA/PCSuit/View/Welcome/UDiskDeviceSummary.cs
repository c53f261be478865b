
/*
 * Flat summary of a mass-storage device, with its sizes and counts held as strings.
 * CreateFromDeviceSystemInfo copies the storage and media figures from a DeviceSystemInfo, and
 * leaves the id, display name and icon paths null for the caller to set.
 */
namespace DALMEVIA.PCSuit.View.Welcome
{
    class UDiskDeviceSummary
    {
        public string productId;
        public string displayName;
        public string sdSize;
        public string sdAvailable;
        public string musicCount;
        public string musicSize;
        public string videoCount;
        public string videoSize;
        public string ebookCount;
        public string ebookSize;
        public string photoCount;
        public string photoSize;
        public string smallIconPath;
        public string largeIconPath;

        /// <summary>
        /// A null info throws on the first field read.
        /// </summary>
        public static UDiskDeviceSummary CreateFromDeviceSystemInfo(DeviceSystemInfo info)
        {
            return new UDiskDeviceSummary()
            {
                sdSize = info.sdSize,
                sdAvailable = info.sdAvailable,
                musicSize = info.musicSize,
                musicCount = info.musicCount,
                videoSize = info.videoSize,
                videoCount = info.videoCount,
                ebookCount = info.ebookCount,
                ebookSize = info.ebookSize,
                photoCount = info.photoCount,
                photoSize = info.photoSize,
            };
        }
    }
}
