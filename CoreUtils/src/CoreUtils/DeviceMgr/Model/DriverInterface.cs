/*
 * Holds one driver file as an install path paired with a FileExt file kind; Driver keeps a list of
 * these to record which files a package installs. Both values are stored exactly as given, and a
 * null or empty path is accepted.
 */
namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 驱动文件信息.
    /// </summary>
    public class DriverInterface
    {
        #region Field

        /// <summary>
        /// 驱动文件安装路径.
        /// </summary>
        private string installPath;

        /// <summary>
        /// 驱动文件类型.
        /// </summary>
        private FileExt ext;

        #endregion

        #region Poperty

        /// <summary>
        /// 驱动文件安装路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string InstallPath
        {
            get
            {
                return installPath;
            }
            set
            {
                installPath = value;
            }
        }

        /// <summary>
        /// 驱动文件类型.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.FileExt".</value>
        public FileExt Ext
        {
            get
            {
                return ext;
            }
            set
            {
                ext = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化"DriverInterface"新实例.
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="ext">类型</param>
        public DriverInterface(string path, FileExt ext)
        {
            // The path argument becomes InstallPath unchanged: no normalisation or existence check
            // happens here.
            installPath = path;
            this.ext = ext;
        }

        #endregion
    }
}
