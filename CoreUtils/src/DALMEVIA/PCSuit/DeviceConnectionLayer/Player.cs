/*
 * Models a media player device with the same shape as MP4: a Device implementing IScreen and
 * IStorage that holds a screen and a storage layout. Each new instance starts with its own 480 by
 * 320 screen and the default "Video", "Music", "Book" and "Picture" storage paths.
 */
using CoreUtils.DeviceMgr.Model;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// 播放器.
    /// </summary>
    public class Player : Device, IScreen, IStorage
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
        /// 播放器.
        /// </summary>
        /// <param name="deviceId">设备标识</param>
        public Player(string deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            // Screen.Default and Storage.Default each build a new object on every read, so players
            // never share a screen or storage instance.
            this.Storage = Storage.Default;
        }

        #endregion
    }
}
