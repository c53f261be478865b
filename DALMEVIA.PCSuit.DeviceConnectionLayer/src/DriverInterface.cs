namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// 用来做下载条件匹配.
    /// </summary>
    class DriverInterface
    {        
        /// <summary>
        /// Driver path.
        /// </summary>
        string installPath;

        /// <summary>
        /// 后缀名.
        /// </summary>
        FileExt ext;

        /// <summary>
        /// Joined to the installer's driverPath with Path.Combine before running, so a rooted value
        /// replaces that directory.
        /// </summary>
        public string InstallPath
        {
            get { return installPath; }
            set { installPath = value; }
        }

        public FileExt Ext
        {
            get { return ext; }
            set { ext = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ext"></param>
        public DriverInterface(string path, FileExt ext)
        {
            this.installPath = path;
            this.ext = ext;
        }
    }
}
