namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Nothing here keeps the two counts equal to apps.Length.
    /// </summary>
    public class AppsInfo
    {
        /// <summary>
        /// 系统应用个数
        /// </summary>
        public int sysAppsNum;

        /// <summary>
        /// 用户应用个数
        /// </summary>
        public int usrAppsNum;

        /// <summary>
        /// 应用信息
        /// </summary>
        public AppAttribute[] apps;
    }
}
