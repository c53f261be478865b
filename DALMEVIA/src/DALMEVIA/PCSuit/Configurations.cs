namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Log tags of the file transfer code.
    /// </summary>
    static class Configurations
    {
        internal const string LOG_TAG_PROVIDER = "[FileProvider]";
    }
}
