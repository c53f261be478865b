namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// MP4设备.
    /// </summary>
    public class MP4 : Device , IScreen, IStorage
    {
        /// <summary>
        /// 屏幕信息.
        /// </summary>
        private Screen mScreen;

        /// <summary>
        /// 存储信息.
        /// </summary>
        private Storage mStorage;

        /// <summary>
        /// 构造函数. 
        /// 这里的Id是设备实例Id.
        /// </summary>
        /// <param name="deviceId"></param>
        public MP4(string deviceId) : base(deviceId) 
        {
            // Each device gets its own new 480x320 Screen plus Storage.Default. DeviceName is not
            // set here and stays null until the caller assigns it.
            this.Screen = DeviceConnectionLayer.Screen.Default;
            this.Storage = DeviceConnectionLayer.Storage.Default;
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
        /// 存储信息.
        /// </summary>
        public Storage Storage
        {
            get { return mStorage; }
            set { mStorage = value; }
        }
    }
}
