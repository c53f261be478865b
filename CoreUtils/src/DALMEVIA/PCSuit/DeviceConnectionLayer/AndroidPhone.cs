/*
 * Represents an Android phone, identified by a device id, that adds a screen, a USB connection and
 * SD card storage to the Device base. The constructor starts the screen and the connection from
 * their Default values and looks up the device name from the id. The SD card is not set there.
 */
using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class AndroidPhone : Device, IScreen, IConnection
    {
        private Screen mScreen;
        public Screen Screen
        {
            get
            {
                return mScreen;
            }
            set
            {
                mScreen = value;
            }
        }

        private UsbConnection mConnection;
        public UsbConnection UsbConnection
        {
            get
            {
                return mConnection;
            }
            set
            {
                mConnection = value;
            }
        }

        /// <summary>
        /// No constructor assigns this, so SDCard reads as null until a caller sets it.
        /// </summary>
        private UsbStorage mSDCard;
        public UsbStorage SDCard
        {
            get
            {
                return mSDCard;
            }
            set
            {
                mSDCard = value;
            }
        }

        public AndroidPhone(string deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            this.UsbConnection = UsbConnection.Default;
            // The name is looked up with the same id that was passed to the base constructor.
            this.DeviceName = DeviceHelper.GetName(deviceId);
        }
    }
}
