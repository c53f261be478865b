/*
 * Mutable data passed between the addressing helpers: the URL to request, the FLV header size, the
 * byte offset, the received position and the seek position. The resource type is fixed when the
 * object is constructed.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    class DownloadUrlInfo
    {
        public enum ResourceType
        {
            COMMON = 0,
            FLV = 1,
            OTHER = 2
        }

        public DownloadUrlInfo(ResourceType type)
        {
            mTargetType = type;
        }

        public string Url;
        public uint HeadSize;
        public uint Offset;
        public uint RcvPos;
        public uint SeekTo;
        private ResourceType mTargetType;
        public ResourceType TargetType
        {
            get { return mTargetType; }
        }
    }
}
