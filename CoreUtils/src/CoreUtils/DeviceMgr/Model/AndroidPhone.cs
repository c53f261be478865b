/*
 * Models an Android device as a Device that also implements IScreen and IConnection, holding a
 * screen, a USB connection, an SD card storage device and a CD-ROM. The constructor passes the id
 * to the base class and fills the screen and the connection with fresh defaults. SDCard and CdRom
 * stay null until a caller assigns them, so code reading them must check for null.
 */
using System;
using CoreUtils.DeviceMgr.Utility;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// Android移动设备.
    /// </summary>
    public class AndroidPhone : Device, IScreen, IConnection
    {
        #region Field

        /// <summary>
        /// 屏幕.
        /// </summary>
        private Screen mScreen;

        /// <summary>
        /// Usb连接.
        /// </summary>
        private UsbConnection mConnection;

        /// <summary>
        /// SD卡存储.
        /// </summary>
        private UsbStorage mSDCard;

        /// <summary>
        /// CD卡存储.
        /// </summary>
        private CdRom mCdRom;

        #endregion

        #region Poperty

        /// <summary>
        /// Usb连接.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.UsbConnection".</value>
        public UsbConnection UsbConnection
        {
            get { return mConnection; }
            set { mConnection = value; }
        }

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
        /// SD卡存储.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.UsbStorage".</value>
        public UsbStorage SDCard
        {
            get { return mSDCard; }
            set { mSDCard = value; }
        }

        /// <summary>
        /// CD卡存储.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.CdRom".</value>
        public CdRom CdRom
        {
            get { return mCdRom; }
            set { mCdRom = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Android移动设备.
        /// </summary>
        /// <param name="deviceId">标识</param>
        public AndroidPhone(String deviceId)
            : base(deviceId)
        {
            // Screen.Default builds a new 480 by 320 Screen on each read, so this phone's screen
            // can be resized without touching any other device.
            this.Screen = Screen.Default;
            // UsbConnection.Default is a new connection with id "google", debug on, an empty mode
            // list and no selected mode; modes are added later through AddMode.
            this.UsbConnection = UsbConnection.Default;
            // The display name comes from DeviceHelper using the same id that was passed to the
            // base constructor.
            this.DeviceName = DeviceHelper.GetName(deviceId);
        }

        #endregion
    }
}
