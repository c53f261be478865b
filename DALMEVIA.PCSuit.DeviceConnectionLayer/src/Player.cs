/*
 * Models a player device as a Device with screen and storage data. The constructor starts both
 * from their defaults, and the properties let callers replace them.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class Player : Device, IScreen, IStorage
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
        public Player(string deviceId) : base(deviceId) 
        {
            // Both defaults come from static factories, so each Player starts with its own values.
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
