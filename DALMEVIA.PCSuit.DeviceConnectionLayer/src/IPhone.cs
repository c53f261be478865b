/*
 * Models an iPhone as a Device with screen and USB connection data, both settable.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// IPhone设备.
    /// </summary>
    class IPhone : Device, IScreen, IConnection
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
        /// Starts from the default screen and connection; unlike AndroidPhone, it leaves DeviceName
        /// null.
        /// </summary>
        public IPhone(string deviceId) : base(deviceId) 
        {
            this.Screen = DeviceConnectionLayer.Screen.Default;
            this.UsbConnection = DeviceConnectionLayer.UsbConnection.Default;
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
        /// 连接信息.
        /// </summary>
        public UsbConnection UsbConnection
        {
            get { return mConnection; }
            set { mConnection = value; }
        }
    }
}
