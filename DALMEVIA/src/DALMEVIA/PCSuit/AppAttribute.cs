namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// One installed app as reported by the phone. versionCode and pkgSize are strings, so parse
    /// them before comparing or adding.
    /// </summary>
    public class AppAttribute
    {
	    /// <summary>
	    /// 得到App图标位图数据
	    /// </summary>
        public byte[] iconData;

	    /// <summary>
	    /// 应用名
	    /// </summary>
	    public string appName;

	    /// <summary>
	    /// 数据目录
	    /// </summary>
        public string dataDir;

	    /// <summary>
	    /// 包名
	    /// </summary>
        public string packageName;

	    /// <summary>
	    /// 版本名
	    /// </summary>
        public string versionName;

	    /// <summary>
	    /// 版本号
	    /// </summary>
        public string versionCode;

	    /// <summary>
	    /// 是否是系统应用  0否  1是
	    /// </summary>
        public int isSysPkg;

	    /// <summary>
	    /// 权限
	    /// </summary>
        public string pemissions;

	    /// <summary>
	    /// 应用包大小
	    /// </summary>
        public string pkgSize;

        /// <summary>
        /// 原安装包
        /// </summary>
        public string sourcePath;
    }
}
