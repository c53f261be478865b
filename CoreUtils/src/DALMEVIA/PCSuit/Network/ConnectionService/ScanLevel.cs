/*
 * Defines how deep a device scan goes, the signature of the device-change callback, and the
 * monitor contract that tracks connected storage, Android, CD-ROM and Wi-Fi devices. Callers scan
 * synchronously or asynchronously, fetch per-kind lists with an optional rescan, and link an
 * Android device with its storage through BuildRelationship and the matching Get lookups. Arrival,
 * removal and update notices reach callers through DeviceChangedEventHandler.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CoreUtils.Common;
using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
   /// <summary>
   /// DeviceList is 0 and so the default when a ScanLevel is left unset.
   /// </summary>
   public enum ScanLevel
    {
        /// <summary>
        /// 单纯的列表
        /// </summary>
        DeviceList = 0,

        /// <summary>
        /// 带描画链接信息范畴的的列表
        /// </summary>
        DeviceListWithState = 1
    }

    /// <summary>
    /// Carries the kind of device and whether it arrived, was removed or was updated.
    /// </summary>
    public delegate void DeviceChangedEvent(DeviceInfo.TYPE deviceType, EventType eventType);
    public enum EventType
    {
        Arrival,
        Removed,
        Updated
    }
    public interface IDeviceMonitor 
    {
         /// <summary>
         /// Declared as a get/set delegate property rather than an event, so callers outside the
         /// implementer can read, invoke or overwrite it.
         /// </summary>
         DeviceChangedEvent DeviceChangedEventHandler { get; set; }
         /// <summary>
        /// 连接的存储设备
        /// </summary>
        StorageDevice ConnectedStorageDevice { get; set; }
        /// <summary>
        /// 连接的安卓设备
        /// </summary>
        AndroidDevice ConnectedAndroidDevice { get; set; }

        /// <summary>
        /// 连接的CD设备
        /// </summary>
        CDRomDevice ConnectedCdRomDevice { get; set; }

        /// <summary>
        /// 连接的Wifi设备
        /// </summary>
        WifiDevice ConnectedWifiDevice { get; set; }

        /// <summary>
        /// 当前手机(可能为wifi手机或usb手机)
        /// </summary>
        GeneralDevice CurrentDevice { get; }
        /// <summary>
        /// 清除已连接的设备
        /// </summary>
        void ClearConnectedDevice();

        /// <summary>
        ///尝试连接的设备
        /// </summary>
        AndroidDevice TryConnectingDevice { get;}

        /// <summary>
        /// 是否处于尝试连接状态
        /// </summary>
        bool TryConnecting { get; }
        /// <summary>
        /// 设备总数
        /// </summary>
        int DeviceCount { get; }
        /// <summary>
        /// 指定存储设备是否存在
        /// </summary>
        /// <param name="storage">指定存储设备</param>
        /// <returns>true/false</returns>
        bool Exists(StorageDevice storage);

        /// <summary>
        /// 指定安卓索引设备是否存在
        /// </summary>
        /// <param name="android">指定安卓设备</param>
        /// <returns>true/false</returns>
        bool Exists(AndroidDevice android);
        /// <summary>
        /// Exists is overloaded for storage, Android and Wi-Fi devices, but not for CD-ROM devices.
        /// </summary>
        bool Exists(WifiDevice wifiDevice);
        List<StorageDevice> GetStorageDevices(bool rescan);
        List<AndroidDevice> GetAndroidDevices(bool rescan);
        List<WifiDevice> GetWifiDevices(bool rescan);
        StorageDevice GetStorageDevice(AndroidDevice android);
        AndroidDevice GetAndroidDevice(StorageDevice storage);
        /// <summary>
        /// 根据设备id获取对象
        /// </summary>
        AndroidDevice GetAndroidDevice(string deviceId);
        
        void BuildRelationship(AndroidDevice composite, StorageDevice storage);
        void ScanDevices(ScanLevel scanLevel);
        void ScanDevicesAsync(ScanLevel scanLevel);
        /// <summary>
        /// Both sizes come back through ref parameters, so callers must pass long variables that
        /// are already assigned.
        /// </summary>
        void GetCurrentStorageDeviceSize(ref long totalSize, ref long availableFreeSize);
        /// <summary>
        /// Two overloads: one builds from a name, IP and port, the other takes a ready WifiDevice.
        /// </summary>
        void WifiDeviceArrival(string name,string ip,int port);
        void WifiDeviceArrival(WifiDevice device);
        void ClearWifiDevices();
        void BeginTryConnecting();
        void EndTryConnecting();

        /// <summary>
        /// 遍历设备列表，匹配设备信息
        /// </summary>
        /// <param name="androidDevice"></param>
        /// <returns>是否更新设备信息</returns>
         bool MapDevices(ref AndroidDevice androidDevice);
    }
}
