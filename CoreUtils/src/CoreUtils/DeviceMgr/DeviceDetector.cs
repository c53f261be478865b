/*
 * Looks up phone and storage device details by device id through a device table loaded once from a
 * mapping file. The single instance is created on the first GetInstance or Default call. Its
 * constructor prepares the device temp directory before loading the table, so every search
 * afterwards goes to that one table.
 */
using System.IO;

using CoreUtils.Common;
using CoreUtils.DeviceMgr.DTable;
using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.DeviceMgr.Install;
using CoreUtils.Network.Protocols;

using DALMEVIA.PCSuit.Downloading;

namespace CoreUtils.DeviceMgr
{
	public class DeviceDetector
	{
        private const string DEVICE_DIR_PATH = @"Temp\Device";
        private const string DEVICE_MAP_FILE = "DeviceMapFile.xml";//设备映射文件名
        private const string TMP_STATIC_MAP_FILE = @"Temp\Device\DeviceMapFile.xml";	//临时静态设备映射文件
        private const string DEVICE_TABLE_PATH = "http://static.devicemap.example/files/dt/v{0}/DeviceMapFile.xml"; //设备映射库

		private DTable.DeviceTable dTable;

		#region 单例模式
		/// <summary>
		/// 内部引用
		/// </summary>
		static DeviceDetector instance;
        
		/// <summary>
		/// 获取单例
		/// </summary>
		/// <returns></returns>
        public static DeviceDetector GetInstance()
		{
			if (instance == null)
			{
				instance = new DeviceDetector();
			}
			return instance;
		}
        public static DeviceDetector Default { get { return GetInstance(); } }

        /// <summary>
        /// Both paths are relative, so the directory and the map file resolve against the process's
        /// current working directory at the moment of first use.
        /// </summary>
        private DeviceDetector()
        {
            if (!Directory.Exists(DEVICE_DIR_PATH)) {
                Directory.CreateDirectory(DEVICE_DIR_PATH);
            }
            dTable = DTable.DeviceTable.Load(DEVICE_MAP_FILE);
		}
		#endregion

        /// <summary>
        /// 查询手机信息
        /// </summary>
        /// <param name="device">设备信息</param>
        public bool SearchPhone(string deviceId, out Device device)
        {
            // Returns whether the table found an entry; device is whatever the table sets through
            // its out parameter.
            return dTable.SearchPhone(deviceId, out device);
        }

        /// <summary>
        /// 查询SD卡信息
        /// </summary>
        /// <param name="device">设备信息</param>
        public bool SearchStorage(string deviceId, out Device device)
        {
            return dTable.SearchStorage(deviceId, out device);
        }

	}
}
