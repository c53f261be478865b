/*
 * Models an MP4 player as a Device that also implements IScreen and IStorage, holding a screen and
 * a storage layout. Each new instance gets its own default 480 by 320 screen and a default Storage
 * whose video, music, book and picture paths are "Video", "Music", "Book" and "Picture".
 */
using CoreUtils.DeviceMgr.Model;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// Mp4界面.
    /// </summary>
    public class MP4 : Device, IScreen, IStorage
    {
        #region Field

        /// <summary>
        /// 屏幕.
        /// </summary>
        private Screen mScreen;

        /// <summary>
        /// 存储.
        /// </summary>
        private Storage mStorage;

        #endregion

        #region Poperty

        /// <summary>
        /// 屏幕.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Screen".</value>
        public Screen Screen
        {
            get { return mScreen; }
            set { mScreen = value; }
        }

        /// <summary>
        /// 存储.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Storage".</value>
        public Storage Storage
        {
            get { return mStorage; }
            set { mStorage = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Mp4界面.
        /// </summary>
        /// <param name="deviceId">标识</param>
        public MP4(string deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            // Both defaults are new objects, so changing one device's storage paths leaves every
            // other device unchanged.
            this.Storage = Storage.Default;
        }

        #endregion
    }
}
