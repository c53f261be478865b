namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 操作系统版本和位数.
    /// </summary>
    public class OSEnvironment
    {
        #region Field

        /// <summary>
        /// 操作系统位大小,32为或64位.
        /// </summary>
        private OSBit bit;

        /// <summary>
        /// 操作系统版本.
        /// </summary>
        private OSVersion version;

        #endregion

        #region Poperty

        /// <summary>
        /// 操作系统位大小,32为或64位.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.OSBit".</value>
        public OSBit OSBit
        {
            // Stores any OSBit value, including None, without checking.
            get { return bit; }
            set { bit = value; }
        }

        /// <summary>
        /// 操作系统版本.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.OSVersion".</value>
        public OSVersion OSVersion
        {
            get { return version; }
            set { version = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化"OSEnvironment"实例.
        /// </summary>
        /// <param name="bit">操作系统位的大小</param>
        /// <param name="version">操作系统的版本</param>
        public OSEnvironment(OSBit bit, OSVersion version)
        {
            // Both values are stored as given.
            this.bit = bit;
            this.version = version;
        }

        #endregion
    }
}
