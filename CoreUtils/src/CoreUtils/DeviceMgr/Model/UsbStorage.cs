/*
 * Models USB mass storage as a plain Device with the fixed product id "usbstorage" and empty icon
 * paths; AndroidPhone uses it for its SD card.
 */
using System;


namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// Usb存储.
    /// </summary>
    public class UsbStorage : Device
    {
        #region Constructor

        /// <summary>
        /// Usb存储.
        /// </summary>
        /// <param name="deviceId">标识</param>
        public UsbStorage(String deviceId)
            : base(deviceId)
        {
            this.ProductId = "usbstorage";
            this.SmallIconPath = "";
            this.LargeIconPath = "";
        }

        #endregion
    }
}
