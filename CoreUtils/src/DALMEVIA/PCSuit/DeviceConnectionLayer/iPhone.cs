/*
 * IPhone is a device that also carries a screen and a USB connection, and both start at their
 * default instances.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class IPhone : Device, IScreen, IConnection
    {
        /// <summary>
        /// The device id goes to the Device base; the defaults are then set through the plain
        /// setters, which do no checks and also accept null later.
        /// </summary>
        public IPhone(string deviceId) : base(deviceId) 
        {
            this.Screen = Screen.Default;
            this.UsbConnection = UsbConnection.Default;
        }

        private Screen mScreen;
        /// <summary>
        /// Get or set screen
        /// </summary>
        public Screen Screen
        {
            get { return mScreen; }
            set { mScreen = value; }
        }

        private UsbConnection mConnection;

        /// <summary>
        /// Get or set usb connection
        /// </summary>
        public UsbConnection UsbConnection
        {
            get { return mConnection; }
            set { mConnection = value; }
        }
    }
}
