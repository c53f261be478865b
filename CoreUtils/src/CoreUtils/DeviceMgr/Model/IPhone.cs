/*
 * Models an iPhone as a Device that also implements IScreen and IConnection, carrying only a
 * screen and a USB connection. The constructor hands the id to the base class and gives each new
 * phone its own default 480 by 320 screen and its own default connection.
 */
using System;
using CoreUtils.DeviceMgr.Utility;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// Iphone移动设备.
    /// </summary>
    public class IPhone : Device, IScreen, IConnection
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
        /// Usb连接.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.UsbConnection".</value>
        public UsbConnection UsbConnection
        {
            get { return mConnection; }
            set { mConnection = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Iphone移动设备.
        /// </summary>
        /// <param name="deviceId">标识</param>
        public IPhone(String deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            // Unlike AndroidPhone, no device name is set here, so DeviceName keeps whatever the
            // Device base class gives it.
            this.UsbConnection = UsbConnection.Default;
        }

        #endregion
    }
}
