/*
 * Models an Android phone as a Device that carries screen, USB connection and SD card data, each
 * kept in a settable field.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// Android手机设备.
    /// </summary>
    public class AndroidPhone : Device, IScreen, IConnection
    {
        /// <summary>
        /// 屏幕信息.
        /// </summary>
        private Screen mScreen;

        /// <summary>
        /// 连接信息.
        /// </summary>
        private UsbConnection mConnection;

        /// <summary>
        /// SD卡信息.
        /// </summary>
        private UsbStorage mSDCard;

        /// <summary>
        /// The screen and the connection start from the default objects, and the device name is
        /// taken from the helper for this Id.
        /// </summary>
        public AndroidPhone(string deviceId) : base(deviceId) 
        {
            this.Screen = DeviceConnectionLayer.Screen.Default;
            this.UsbConnection = DeviceConnectionLayer.UsbConnection.Default;
            // SDCard is not set here and stays null until a caller assigns it.
            this.DeviceName = Utility.DeviceHelper.GetName(deviceId);
        }

        /// <summary>
        /// 连接信息.
        /// </summary>
        public UsbConnection UsbConnection
        {
            get { return mConnection; }
            set { mConnection = value; }
        }

        /// <summary>
        /// 屏幕信息.
        /// </summary>
        public Screen Screen
        {
            get { return mScreen; }
            set { mScreen = value; }
        }

        /// <summary>
        /// SD card信息.
        /// </summary>
        public UsbStorage SDCard
        {
            get { return mSDCard; }
            set { mSDCard = value; }
        }
    }
}
