namespace DALMEVIA.PCSuit.Cache
{
    /// <summary>
    /// Holds the system information of the connected phone (set by SystemAdapter from the system
    /// info reply, cleared when the link goes) and tells its listeners when it changes.
    /// </summary>
    class CacheDeviceSystemSync : CacheWatcher
    {
        private static CacheDeviceSystemSync instance = null;

        private DeviceSystemInfo mDeviceSystemInfo = null;

        private CacheDeviceSystemSync()
        {
        }

        /// <summary>
        /// Lazy singleton without locking, like the other caches.
        /// </summary>
        internal static CacheDeviceSystemSync GetInstance()
        {
            if (instance == null)
            {
                instance = new CacheDeviceSystemSync();
            }
            return instance;
        }

        internal DeviceSystemInfo GetDeviceSystemInfo()
        {
            return mDeviceSystemInfo;
        }

        /// <summary>
        /// The status the views read: Connected while the phone's system information is held
        /// (the daemon link is up), none otherwise.
        /// </summary>
        internal DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus GetDeviceStatus()
        {
            return mDeviceSystemInfo != null ? DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.Connected
                : DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.none;
        }

        internal void SetDeviceSystemInfo(DeviceSystemInfo info)
        {
            mDeviceSystemInfo = info;
            CallbackEvent(null);
        }

        internal void ClearCacheDeviceSystemInfo()
        {
            mDeviceSystemInfo = null;
            CallbackEvent(null);
        }
    }
}
