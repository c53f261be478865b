/*
 * Tracks whether a device is connected and clears device selections when USB devices change. The
 * status is read from the CacheDeviceSystemSync instance. SelectedDevicesCallback compares it with
 * the last seen value and raises CallbackEvent only when it differs. USBDevicesChangedCallback
 * checks the device monitor's current lists; for a selected storage or Android device that is
 * gone, it drops the selection, and while connected it also clears the cached device system info.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Cache;
namespace DALMEVIA.PCSuit
{
    class CacheMultiDeviceStatus : CacheWatcher
    {
        private CacheMultiDeviceStatus()
        {
            mDeviceSystem = CacheDeviceSystemSync.GetInstance();
            currentConnectedStatus = DeviceConnectionStatus.none;
        }
        ~CacheMultiDeviceStatus()
        { }
        static CacheMultiDeviceStatus instance = null;
        /// <summary>
        /// The instance is created on the first call, and later calls return the same one.
        /// </summary>
        internal static CacheMultiDeviceStatus GetInstance()
        {
            if (instance == null)
            {
                instance = new CacheMultiDeviceStatus();
            }

            return instance;
        }
        internal DeviceConnectionStatus GetConnectedStatus()
        {
            return mDeviceSystem.GetDeviceStatus();
        }
        CacheDeviceSystemSync mDeviceSystem = null;

        /// <summary>
        /// The last status reported through CallbackEvent. It starts at none, so the first change
        /// to any other status fires the event.
        /// </summary>
        DeviceConnectionStatus currentConnectedStatus = DeviceConnectionStatus.none;
        private void SelectedDevicesCallback(string error)
        {
            DeviceConnectionStatus status = GetConnectedStatus();
            if (currentConnectedStatus != status)
            {
                currentConnectedStatus = status;
                CallbackEvent(error);
            }
        }
        /// <summary>
        /// While connected, a null device list counts as the device being gone. For Android, this
        /// clears the selection and the cache even when no device was selected. While not
        /// connected, only the selections of missing devices are dropped and the cache is left as
        /// is.
        /// </summary>
        internal void USBDevicesChangedCallback()
        {
            // 最新的连接状态
            DeviceConnectionStatus currentConnectStatus = GetConnectedStatus();
            IDeviceMonitor mDevices = ConnectionMgr.GetInstance().GetDeviceMonitor();
            List<StorageDevice> currentStorageDeviceList = mDevices.GetStorageDevices(false);
            List<AndroidDevice> currentAndroidDeviceList = mDevices.GetAndroidDevices(false);
            if (currentConnectStatus != DeviceConnectionStatus.none)
            {
                if ((currentStorageDeviceList != null && !mDevices.Exists(mDevices.ConnectedStorageDevice))
                    || currentStorageDeviceList == null)
                {
                    if (mDevices.ConnectedStorageDevice != null)
                    {
                        mDevices.ConnectedStorageDevice = null;
                        CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();

                    }
                }
                if ((currentAndroidDeviceList != null && mDevices.ConnectedAndroidDevice != null && !mDevices.Exists(mDevices.ConnectedAndroidDevice))
                    || currentAndroidDeviceList == null)
                {
                    mDevices.ConnectedAndroidDevice = null;
                    CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
                    return;
                }
            }
            else
            {
                if (!mDevices.Exists(mDevices.ConnectedStorageDevice))
                {
                    mDevices.ConnectedStorageDevice = null;

                }
                if (!mDevices.Exists(mDevices.ConnectedAndroidDevice))
                {
                    mDevices.ConnectedAndroidDevice = null;
                }
            }
        }
        /// <summary>
        /// Ignores errorString and passes null, so CallbackEvent receives null as the error.
        /// </summary>
        public void DeviceorStorageChangedSyncCallback(string errorString)
        {
            SelectedDevicesCallback(null);
        }
    }

}
