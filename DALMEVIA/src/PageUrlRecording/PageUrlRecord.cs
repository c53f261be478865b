namespace PageUrlRecording
{
    /// <summary>
    /// The domain of the page the browser last went to (set by the router on browser_url_change).
    /// </summary>
    public static class PageUrlRecord
    {
        public static string CurrentPageDomain { get; set; }
    }
}
