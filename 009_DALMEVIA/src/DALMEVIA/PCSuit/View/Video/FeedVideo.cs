namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// Reads a video site's RSS feed for the video page. (Declared for the build; reading the feed
    /// — NormalizeRss, GetFeedList — is still to be written.)
    /// </summary>
    class FeedVideo
    {
    }
}
