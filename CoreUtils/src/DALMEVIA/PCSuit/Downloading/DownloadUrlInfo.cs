
/*
 * Holds a download URL and its unsigned position fields, along with a resource kind that is fixed
 * when the object is created.
 */
namespace DALMEVIA.PCSuit.Downloading
{
    public class DownloadUrlInfo
    {
        private ResourceType mTargetType;
        public string Url;
        public uint HeadSize;
        public uint Offset;
        public uint RcvPos;
        public uint SeekTo;

        /// <summary>
        /// mTargetType is assigned only here, so TargetType stays fixed for the object's lifetime.
        /// </summary>
        public DownloadUrlInfo(ResourceType type)
        {
            this.mTargetType = type;
        }

        public ResourceType TargetType
        {
            get
            {
                return this.mTargetType;
            }
        }

        public enum ResourceType
        {
            COMMON,
            FLV,
            OTHER
        }
    }
}
