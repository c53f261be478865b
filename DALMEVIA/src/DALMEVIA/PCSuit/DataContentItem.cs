namespace DALMEVIA.PCSuit.UserLog
{
    /// <summary>
    /// One data record for the usage log: what it describes and its JSON content.
    /// </summary>
    public class DataContentItem
    {
        public enum DataType
        {
            AppInstallDetail,
            AppDownloadDetail,
            Download_Video
        }

        public DataType type;
        public string content;
    }
}
