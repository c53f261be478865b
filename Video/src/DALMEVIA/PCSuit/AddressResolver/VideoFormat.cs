namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// 视频格式类匹配
    /// </summary>
    public enum VideoFormat
    {
        /// <summary>
        /// 未判断
        /// </summary>
        UNKNOWN = 0,

        /// <summary>
        /// mp4
        /// </summary>
        MP4 = 1,

        /// <summary>
        /// 其它.flv,.avi,.mpeg,mov,m3u8
        /// </summary>
        OTHER = 2
    }
}
