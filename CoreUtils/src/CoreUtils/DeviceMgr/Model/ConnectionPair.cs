using System;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// Binds one ADB tool to one driver under its own Guid; neither reference is checked or copied.
    /// </summary>
    public class ConnectionPair
    {
        #region Field

        /// <summary>
        /// 标识.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// ADB.
        /// </summary>
        private ADB adb;

        /// <summary>
        /// 驱动.
        /// </summary>
        private Driver driver;

        #endregion

        #region Poperty

        /// <summary>
        /// 标识.
        /// </summary>
        /// <value>类型是"System.Guid".</value>
        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// ADB.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.ADB".</value>
        public ADB ADB
        {
            get { return adb; }
            set { adb = value; }
        }

        /// <summary>
        /// 驱动.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Driver".</value>
        public Driver Driver
        {
            get { return driver; }
            set { driver = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// ADB和驱动的绑定.
        /// </summary>
        /// <param name="guid">标识</param>
        /// <param name="adb">ADB</param>
        /// <param name="driver">驱动</param>
        public ConnectionPair(Guid guid, ADB adb, Driver driver)
        {
            // Stores the same ADB and Driver instances as passed, so changes made through either
            // reference show up here too.
            this.guid = guid;
            this.adb = adb;
            this.driver = driver;
        }

        #endregion
    }
}
