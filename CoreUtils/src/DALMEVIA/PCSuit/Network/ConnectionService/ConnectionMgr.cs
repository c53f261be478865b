/*
 * Holds the program's connection objects and decides which device manager callers receive. The
 * constructor builds the TCP connection service, the SQL and command data-table builders and both
 * device managers. It then picks the active manager from the static connection type. Most of this
 * state is static, so each construction overwrites it. SetConnectionType reads the TCP service, so
 * a ConnectionMgr must be constructed before it is called. That call switches the address and the
 * active manager, and later GetConnection calls connect to the address it stored.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DALMEVIA.PCSuit.Network.ADB;
using CoreUtils.Network.TCP;
using CoreUtils.Network.Transfer;
using CoreUtils.Network.WDDataTable;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Network.ConnectionService;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    public class ConnectionMgr
    {
        public enum ConnectionType
        {
            ADB, WIFI
        }

        /// <summary>
        /// Created lazily in GetInstance with no locking.
        /// </summary>
        private static ConnectionMgr Instance;

        private IDeviceMgr mADBDeviceMgr;
        private IDeviceMgr mWifiDeviceMgr;
        /// <summary>
        /// Static and shared by all instances, unlike the two fields above. After SetConnectionType
        /// it can be a different object from mADBDeviceMgr.
        /// </summary>
        private static IDeviceMgr mDeviceMgr;

        private IDeviceMonitor mDeviceMonitor;

        private static IConnectionService mTCPConnecctionMgr;
        private static ISQLDataTableBuildService mSQLBuildService;
        private static ICmdDataTableBuildService mCmdbuildService;

        /// <summary>
        /// Defaults to ADB, so the first construction selects the ADB manager.
        /// </summary>
        private static ConnectionType mConnType = ConnectionType.ADB;

        /// <summary>
        /// Match the loopback address and port that SetConnectionType writes for ADB.
        /// </summary>
        private static string mIp = "127.0.0.1";
        private static int mPort = 10101;

        public static ConnectionMgr GetInstance()
        {
            if (Instance == null)
            {
                Instance = new ConnectionMgr();
            }
            return Instance;
        }

        /// <summary>
        /// Public, so code can construct more than one instance. Each construction replaces the
        /// static services and the active manager.
        /// </summary>
        public ConnectionMgr()
        {
            mTCPConnecctionMgr = TCPConnectionService.GetInstance();
            mSQLBuildService = new SQLDataTableBuildService();
            mCmdbuildService = new CmdDataTableBuilder();
            mADBDeviceMgr = new ADBDeviceMgr();
            mWifiDeviceMgr = WifiDeviceMgr.GetInstance();
            if (mConnType == ConnectionType.ADB)
            {
                mDeviceMgr = mADBDeviceMgr;
            }
            if (mConnType == ConnectionType.WIFI)
            {
                mDeviceMgr = mWifiDeviceMgr;
            }
        }

        public static void SetConnectionType(ConnectionType type, string ip, int port)
        {
            mConnType = type;
            if (mConnType == ConnectionType.ADB)
            {
                mTCPConnecctionMgr.SetIpPort("127.0.0.1", 10101);
                mIp = "127.0.0.1";
                mPort = 10101;
                mDeviceMgr = new ADBDeviceMgr();
            }
            if (mConnType == ConnectionType.WIFI)
            {
                mTCPConnecctionMgr.SetIpPort(ip, port);
                mIp = ip;
                mPort = port;
                mDeviceMgr = WifiDeviceMgr.GetInstance();
            }
        }

        public IDeviceMgr GetDeviceMgr()
        {
            return mDeviceMgr;
        }

        /// <summary>
        /// Returns the manager built by the constructor whatever the current connection type is.
        /// </summary>
        public IDeviceMgr GetAdbDeviceMgr()
        {
            return mADBDeviceMgr;
        }

        public IDeviceMgr GetWifiDeviceMgr()
        {
            return mWifiDeviceMgr;
        }

        public IConnectionService GetConnectionService()
        {
            return mTCPConnecctionMgr;
        }

        /// <summary>
        /// A V1 connection (TCPConnectionClient) to the phone at the current address, started with
        /// the receiver; null when it cannot connect.
        /// </summary>
        public ITCPConnection GetConnection(ITCPReceiver receiver)
        {
            // Each call makes a new client at the mIp and mPort last set, so no connection is
            // shared between callers.
            TCPConnectionClient client = TCPConnectionClient.Create(mIp, mPort);
            // A negative Start result counts as failure. The client is stopped before null is
            // returned.
            if (client.Start(receiver) < 0)
            {
                client.Stop();
                return null;
            }
            return client;
        }

        public ISQLDataTableBuildService GetSQLBuildService()
        {
            return mSQLBuildService;
        }

        public ICmdDataTableBuildService GetCmdBuildService()
        {
            return mCmdbuildService;
        }

        public IDeviceMonitor GetDeviceMonitor()
        {
            // Fetched lazily on the first call, with no locking.
            if (mDeviceMonitor == null)
            {
                mDeviceMonitor = DeviceMonitor.GetInstance();
            }
            return mDeviceMonitor;
        }
    }
}
