namespace DALMEVIA.PCSuit.Portal
{
    /// <summary>
    /// Portal list keys: the local video portals are stored under "video" (the key the video page
    /// adds and deletes them with).
    /// </summary>
    static class CommonContents
    {
        internal const string LOCAL_VIDEO_INPUT = "video";
    }
}
