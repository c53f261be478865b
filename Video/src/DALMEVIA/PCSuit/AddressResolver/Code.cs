namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// Command codes the cloud parser answers with (BasicResolver, BasicResolverFromCloud).
    /// </summary>
    public enum Code
    {
        FINAL_VIDEO_FILE = 4000,
        PARSING_REDIRECT_PAGES = 4001,
        FINAL_PLAY_PAGE = 4002,
        PARSING_SKIP_PAGES = 4003,
    }
}
