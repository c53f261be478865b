/*
 * Sends byte payloads to a configured TCP endpoint over two kinds of channel: short-lived request
 * connections that are reused through a small pool, and a single persistent connection. SendData
 * links each pooled connection to the caller's callback in a dictionary. The OnData, OnError and
 * OnFinish handlers use that link to route replies or failures, then return the connection to the
 * pool or stop it. The persistent connection has its own handlers that report to one stored
 * callback and, on error, try to relaunch the helper app on the current device before notifying
 * the status listener. SetIpPort has to be called before any send, because new connections are
 * created from the stored address.
 */
using System;
using System.Collections.Generic;

using CoreUtils.Common;

namespace CoreUtils.Network.TCP
{
    /// <summary>
    /// Implements both the service interface and the receiver callbacks, so the one shared instance
    /// both opens connections and handles their events.
    /// </summary>
    class TCPConnectionService : IConnectionService, ITCPReceiverV2
    {
        /// <summary>
        /// File name looked up in the application's startup folder during doReset; if it is
        /// missing, the reset stops there.
        /// </summary>
        private const string APK_NAME = "AndroidDaemon.apk";
        /// <summary>
        /// Launch target passed to the device manager's StartUp when the user setting is empty. It
        /// is also always the target of the retry after a failed start.
        /// </summary>
        private const string DEAMON_INTENT = "com.wd.AndroidDaemon/.AndroidDaemon";     //android deamon app name

        /// <summary>
        /// Outcome of doReset; OnErrorLongConnection checks only for OK and treats every other
        /// value the same way.
        /// </summary>
        private enum ResetConnResult
        {
            OK,
            NO_DEVIVE,
            NO_WORKING_DEVICE,
            DEVICE_OFFLINE,
            NO_ADB,
            STARTAPK_FAILED,
            WIFI_DEVICE_CANNOT_RESET,
            UNKNOWN_ERROR
        }

        /// <summary>
        /// Checked in OnFinish: with 5 connections already idle in the pool, a sixth finished
        /// connection is stopped instead of being added.
        /// </summary>
        private const int ConnectionPoolSize = 5;   //connection pool 连接池大小

        /// <summary>
        /// Endpoint used by both creation paths, pooled and persistent; it is only read when a new
        /// connection is created.
        /// </summary>
        private string mIp;
        private int mPort;

        /// <summary>
        /// Created lazily by GetInstance.
        /// </summary>
        private static TCPConnectionService mMgr = null;
        private IConnectionService.ConnectionStatusListener mConnectionStatusListener;
        /// <summary>
        /// Links each in-flight pooled connection to the callback passed to SendData. An entry
        /// lives from the send until OnFinish, OnError, Stop or a failed Send removes it. The
        /// handlers stop connections that have no entry.
        /// </summary>
        private Dictionary<DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2, IConnectionService.DataTransferStatusCallbak> mConnectionCallbakDict;

        /// <summary>
        /// Set true when the persistent connection is closed on purpose (Stop,
        /// OnFinishLongConnection) and cleared before each persistent send. While it is true,
        /// OnErrorLongConnection returns without attempting a reset.
        /// </summary>
        private bool mLongConnectionFinished;
        private DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 mLongConnection;
        /// <summary>
        /// The one callback for all traffic on the persistent connection; each
        /// SendDataViaLongConnection call replaces it.
        /// </summary>
        private IConnectionService.DataTransferStatusCallbak mLongConnectionCallback;

        /// <summary>
        /// Idle connections that finished cleanly and can be reused. GetConnectionFromPool takes
        /// from the front and OnFinish appends at the end.
        /// </summary>
        private List<DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2> mConnectionPool;

        private TCPConnectionService()
        {
            mConnectionPool = new List<DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2>();
            mConnectionCallbakDict = new Dictionary<DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2, IConnectionService.DataTransferStatusCallbak>();
        }

        /// <summary>
        /// Returns the shared instance, creating it on the first call.
        /// </summary>
        public static TCPConnectionService GetInstance()
        {
            if (mMgr == null)
            {
                mMgr = new TCPConnectionService();
            }
            return mMgr;
        }

        public override void RegisterConnectionStatusListener(IConnectionService.ConnectionStatusListener listener)
        {
            mConnectionStatusListener = listener;
        }

        /// <summary>
        /// Only stored here. Connections that already exist keep the old endpoint, and the new
        /// address applies to the next connection created.
        /// </summary>
        public override void SetIpPort(string ip, int port)
        {
            mIp = ip;
            mPort = port;
        }

        /// <summary>
        /// Takes a pooled or new connection and registers the callback before sending, so a reply
        /// handled on another thread already finds its entry in OnData. A null connection returns
        /// false with no callback. A failed Send removes the entry and reports DATASEND_FAIL
        /// through the callback as well as through the false return value.
        /// </summary>
        public override bool SendData(byte[] data, IConnectionService.DataTransferStatusCallbak callback)
        {
            LogEx.TRACE("[TCP_SERVICE]", "Enter SendData");
            DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpClient = GetConnectionFromPool();
            if (tcpClient == null)
            {
                LogEx.TRACE("[TCP_SERVICE]", "Enter SendData");
                return false;
            }

            lock (mConnectionCallbakDict)
            {
                mConnectionCallbakDict.Add(tcpClient, callback);
                LogEx.TRACE("[TCP_SERVICE]", "A connection is added into ConnectionCallBackDict, Dict size:" + mConnectionCallbakDict.Count);
            }

            bool result = tcpClient.Send(data);
            if (result)
            {
                LogEx.TRACE("[TCP_SERVICE]", "Data sent successfully");
            }
            else
            {
                LogEx.ERROR("[TCP_SERVICE]", "Data sent failed");
                lock (mConnectionCallbakDict)
                {
                    mConnectionCallbakDict.Remove(tcpClient);
                    LogEx.TRACE("[TCP_SERVICE]", "A connection is removed from ConnectionCallBackDict, Dict size:" + mConnectionCallbakDict.Count);
                }
            }

            if (!result)
            {
                LogEx.ERROR("[TCP_SERVICE]", "Send data error: invoke callback to notify up layer");
                MyCallback cb = new MyCallback();
                cb.callback = callback;
                cb.data = data;
                // Queued to the thread pool, so the failure callback does not run inside
                // SendData's own call stack.
                System.Threading.ThreadPool.QueueUserWorkItem(DoCallback, cb);
            }
            return result;
        }

        /// <summary>
        /// Thread-pool work item that unpacks MyCallback and reports DATASEND_FAIL with the
        /// original payload; a null state or null callback does nothing.
        /// </summary>
        private void DoCallback(object state)
        {
            if (state == null)
                return;

            var t = (MyCallback)state;
            var callback = t.callback;
            if (callback != null)
            {
                callback(IConnectionService.DataTransferStatus.DATASEND_FAIL, t.data);
            }
        }

        /// <summary>
        /// Bundles the payload and the callback, because QueueUserWorkItem passes only one state
        /// object to DoCallback.
        /// </summary>
        class MyCallback
        {
            public byte[] data;
            public IConnectionService.DataTransferStatusCallbak callback;
        }

        /// <summary>
        /// Finds the first pooled connection registered with this callback, stops it and removes
        /// its entry. Delegates are compared with ==, so an equal delegate also matches. If this
        /// callback also owns the persistent connection, that connection is closed too. Afterwards
        /// the pool is flushed whether or not a match was found.
        /// </summary>
        public override void Stop(IConnectionService.DataTransferStatusCallbak callback)
        {
            LogEx.TRACE("[TCP_SERVICE]", "Enter Stop");

            bool find = false;
            DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 p = null;
            lock (mConnectionCallbakDict)
            {
                foreach (KeyValuePair<DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2, IConnectionService.DataTransferStatusCallbak> kv in mConnectionCallbakDict)
                {
                    if (kv.Value == callback)
                    {
                        find = true;
                        p = (DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2)kv.Key;
                        break;
                    }
                }
            }
            if (find && p != null)
            {
                // Stopped outside the dictionary lock; the entry is removed afterwards under a
                // second lock.
                p.Stop();

                lock (mConnectionCallbakDict)
                {
                    mConnectionCallbakDict.Remove(p);
                    LogEx.TRACE("[TCP_SERVICE]", "A connection is removed from ConnectionCallBackDict, Dict size:" + mConnectionCallbakDict.Count);
                }
            }
            else
            {
                LogEx.ERROR("[TCP]", "No callback was found for the data received, ignore them...");
            }

            // mLongConnectionFinished is set before mLongConnection is stopped, so the error
            // handler for the persistent connection returns early instead of relaunching the
            // helper app.
            if (mLongConnectionCallback == callback && mLongConnection != null)
            {
                lock (this)
                {
                    mLongConnectionFinished = true;
                    mLongConnection.Stop();
                    mLongConnection = null;
                }
            }

            // Every idle pooled connection is stopped, so the next SendData has to create a fresh
            // connection.
            lock (mConnectionPool)
            {
                foreach (var con in mConnectionPool)
                {
                    con.Stop();
                }

                mConnectionPool.Clear();
            }
        }

        /// <summary>
        /// Stores the callback, obtains or reopens the persistent connection and sends. Unlike
        /// SendData, a failed Send only returns false and does not invoke the callback.
        /// </summary>
        public override bool SendDataViaLongConnection(byte[] data, IConnectionService.DataTransferStatusCallbak callback)
        {
            if(mLongConnectionCallback != callback)
                mLongConnectionCallback = callback;
            DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpClient = GetLongConnection();
            if (tcpClient == null)
            {
                LogEx.TRACE("[TCP]", "tcpClient == null in SendDataViaLongConnection");
                return false;
            }
            // Cleared only once a connection exists and just before sending, so later errors on
            // this connection lead to a reset attempt in OnErrorLongConnection.
            mLongConnectionFinished = false;
            bool result = tcpClient.Send(data);

            if (result)
                LogEx.TRACE("[TCP]", "Data sent successfully");
            else
            {
                LogEx.ERROR("[TCP]", "Data sent failed");
            }

            return result;
        }

        
        /// <summary>
        /// Passes data from a pooled connection to its registered callback with DATARECEIVED_OK.
        /// The entry is kept, so more data on the same connection reaches the same callback until
        /// it finishes or fails. Data from a connection that has no entry causes that connection to
        /// be stopped.
        /// </summary>
        public void OnData(byte[] data, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            LogEx.TRACE("[TCP_SERVICE]", "ENTER OnData");
            IConnectionService.DataTransferStatusCallbak callback;
            bool result = false;
            lock (mConnectionCallbakDict)
            {
                // The lock is held only for the lookup, so the callback runs without holding it.
                result = mConnectionCallbakDict.TryGetValue(tcpconn, out callback);
            }
            if (result)
            {
                if (callback != null)
                {
                    LogEx.TRACE("[TCP_SERVICE]", "dispatch data to call back");
                    callback(IConnectionService.DataTransferStatus.DATARECEIVED_OK, data);
                }
            }
            else
            {
                LogEx.ERROR("[TCP_SERVICE]", "No callback was found for the data received, so close the connection..");
                tcpconn.Stop();
            }
        }

        /// <summary>
        /// For a registered connection, SEND_ERROR is reported as DATASEND_FAIL and RECEIVED_ERROR,
        /// CONNECTION_LOST and INTERNAL_ERROR as DATARECEIVED_FAIL, each with the connection's
        /// unsent data. Any other code gets no callback, but the connection is still stopped and
        /// unregistered. An unregistered connection is removed from the pool if it is idle there,
        /// and is stopped in every case.
        /// </summary>
        public void OnError(ErrorStatus ErrorCode, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            LogEx.ERROR("[TCP_SERVICE]", "OnError received: Errorcode :" + ErrorCode);

            IConnectionService.DataTransferStatusCallbak callback;
            bool result = false;
            lock (mConnectionCallbakDict)
            {
                result = mConnectionCallbakDict.TryGetValue(tcpconn, out callback);
            }
            if (result)
            {
                if (callback != null)
                {
                    switch (ErrorCode)
                    {
                        case ErrorStatus.SEND_ERROR:
                            callback(IConnectionService.DataTransferStatus.DATASEND_FAIL, tcpconn.GetUnSendData());
                            break;
                        case ErrorStatus.RECEIVED_ERROR:
                        case ErrorStatus.CONNECTION_LOST:
                        case ErrorStatus.INTERNAL_ERROR:
                            callback(IConnectionService.DataTransferStatus.DATARECEIVED_FAIL, tcpconn.GetUnSendData());
                            break;
                    }

                    // The connection is stopped and unregistered after the callback, so the
                    // callback can still read its unsent data first.
                    lock (mConnectionCallbakDict)
                    {
                        tcpconn.Stop();
                        mConnectionCallbakDict.Remove(tcpconn);
                        LogEx.ERROR("[TCP_SERVICE]", "A connection is removed from mConnectionCallbakDict, Dict size:" + mConnectionCallbakDict.Count);
                    }
                }
                else
                {
                    LogEx.ERROR("[TCP_SERVICE]", "call back is found but null, so remove them from dictionary...");
                    tcpconn.Stop();
                    lock (mConnectionCallbakDict)
                    {
                        mConnectionCallbakDict.Remove(tcpconn);
                        LogEx.ERROR("[TCP_SERVICE]", "A connection is removed from mConnectionCallbakDict, Dict size:" + mConnectionCallbakDict.Count);
                    }
                }
            }
            else
            {
                // A connection with no entry can be an idle pooled one that failed while waiting.
                // Removing it means GetConnectionFromPool never hands it out again.
                lock (mConnectionPool)
                {
                    if (mConnectionPool.Contains(tcpconn))
                    {
                        tcpconn.Stop();
                        mConnectionPool.Remove(tcpconn);
                        LogEx.TRACE("[TCP_SERVICE]", "(CONNECTION POOL) a error happend with a connection in connection pool, removed it from pool, pool size: " + mConnectionPool.Count);
                        return;
                    }
                }

                LogEx.ERROR("[TCP_SERVICE]", "No callback was found for error, ignore onerror event...");
                tcpconn.Stop();
            }
        }

        /// <summary>
        /// A clean finish ends the request: the callback entry is removed without invoking the
        /// callback. The connection then goes back into the pool if fewer than ConnectionPoolSize
        /// are idle, and is stopped otherwise. An unregistered connection is stopped and never
        /// pooled.
        /// </summary>
        public void OnFinish(DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            LogEx.TRACE("[TCP_SERVICE]", "OnFinish received");
            IConnectionService.DataTransferStatusCallbak callback;
            bool result = false;
            lock (mConnectionCallbakDict)
            {
                result = mConnectionCallbakDict.TryGetValue(tcpconn, out callback);
            }
            if (result)
            {
                lock (mConnectionCallbakDict)
                {
                    mConnectionCallbakDict.Remove(tcpconn);
                    LogEx.ERROR("[TCP_SERVICE]", "A connection is removed from mConnectionCallbakDict, ConnectionCallbackDict size is:" + mConnectionCallbakDict.Count);
                }
            }
            else
            {
                LogEx.ERROR("[TCP_SERVICE]", "No callback was found for OnFinish, stop it event...");
                tcpconn.Stop();
                return;
            }

            lock (mConnectionPool)
            {
                if (mConnectionPool.Count < ConnectionPoolSize)
                {
                    if (tcpconn != null)
                    {
                        mConnectionPool.Add(tcpconn);
                        LogEx.TRACE("[TCP_SERVICE]", "(CONNECTION POOL) A connection is added into pool, pool size:" + mConnectionPool.Count);
                    }
                }
                else
                {
                    tcpconn.Stop();
                    LogEx.TRACE("[TCP_SERVICE]", "Connection pool is full, just release the connection");
                }
            }
        }

        /// <summary>
        /// Reuses the oldest pooled connection if it still reports connected. Otherwise it creates
        /// and starts a new connection wired to the pooled handlers. Returns null when Start fails
        /// or an exception is thrown.
        /// </summary>
        private DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 GetConnectionFromPool()
        {
            try
            {
                DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn = null;
                lock (mConnectionPool)
                {
                    if (mConnectionPool.Count > 0)
                    {
                        LogEx.TRACE("[TCP_SERVICE]", "fetch a conneciton from a connection pool, connection pool size is: " + mConnectionPool.Count);
                        tcpconn = mConnectionPool[0];
                        mConnectionPool.RemoveAt(0);
                    }
                }
                // Only one pooled connection is checked per call. If it is disconnected, it has
                // already been taken out of the pool and is discarded here in favour of a new
                // connection.
                if (tcpconn != null && tcpconn.IsConnected())
                {
                    return tcpconn;
                }


                tcpconn = TCPConnectionClientV2.Create(mIp, mPort);
                // Passing OnData, OnError and OnFinish means this connection's events go through
                // the dictionary lookup, not the persistent-connection handlers.
                bool result = tcpconn.Start(OnData, OnError, OnFinish);

                if (result == true)
                {
                    return tcpconn;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                LogEx.ERROR("ConnectionMgr", " Error: " + ex.Message);
                return null;
            }
        }

        // getConnection
        private DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 GetLongConnection()        
        {
            // An existing persistent connection is returned if it is connected or if Restart
            // succeeds. If Restart fails, null is returned and mLongConnection keeps the old
            // object. With no existing connection, a new one is created and Start is tried up to
            // twice; it is stored only on success.
            try
            {
                if (mLongConnection != null)
                {
                    lock (this)
                    {
                        if (mLongConnection.IsConnected())
                            return mLongConnection;
                        else
                        {
                            if (mLongConnection.Restart())
                                return mLongConnection;
                            else
                                return null;
                        }
                    }
                }

                TCPConnectionClientV2 MyTCPClient = TCPConnectionClientV2.Create(mIp, mPort);
                bool result = MyTCPClient.Start(OnDataLongConnection, OnErrorLongConnection, OnFinishLongConnection);
                if (result == false)
                {
                    // Waits 100 ms and tries Start once more. If that also fails, null is returned
                    // and mLongConnection is not set.
                    System.Threading.Thread.Sleep(100);
                    result = MyTCPClient.Start(OnDataLongConnection, OnErrorLongConnection, OnFinishLongConnection);
                    if (result == true)
                    {
                        lock (this)
                        {
                            mLongConnection = MyTCPClient;
                            return MyTCPClient;
                        }
                    }
                    else
                    {
                        return null;
                    }                    
                }
                else
                {
                    lock (this)
                    {
                        mLongConnection = MyTCPClient;
                    }
                    return MyTCPClient;
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("ConnectionMgr", " Error: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Every payload on the persistent connection goes to the single stored callback, with no
        /// per-connection lookup.
        /// </summary>
        public void OnDataLongConnection(byte[] data, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            if (mLongConnectionCallback != null)
            {
                mLongConnectionCallback(IConnectionService.DataTransferStatus.DATARECEIVED_OK, data);
            }
            else
            {
                LogEx.ERROR("[TCP]", "No mLongConnectionCallback was found for the data received, ignore them...");
            }
        }

        /// <summary>
        /// For the four listed codes, and unless the connection was closed on purpose, runs doReset
        /// to relaunch the helper. On OK it reports CONNECTION_RESET and keeps mLongConnection, so
        /// the next send goes through Restart in GetLongConnection. On any other result it clears
        /// mLongConnection, so the next send creates a new one, and reports CONNECTION_NOK. Other
        /// codes are ignored.
        /// </summary>
        public void OnErrorLongConnection(ErrorStatus ErrorCode, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            LogEx.ERROR("[TCP_SERVICE]", "OnErrorLongConnection received: Errorcode :" + ErrorCode);
            switch (ErrorCode)
            {
                case ErrorStatus.SEND_ERROR:
                case ErrorStatus.RECEIVED_ERROR:
                case ErrorStatus.CONNECTION_LOST:
                case ErrorStatus.INTERNAL_ERROR:
                    {
                        if (mLongConnectionFinished)
                        {
                            return;
                        }
                        if (doReset() != ResetConnResult.OK)
                        {
                            lock (this)
                            {
                                mLongConnection = null;
                            }

                            if (mConnectionStatusListener != null)
                            {
                                mConnectionStatusListener(IConnectionService.ConnectionStatus.CONNECTION_NOK);
                            }
                        }
                        else
                        {
                            if (mConnectionStatusListener != null)
                            {
                                mConnectionStatusListener(IConnectionService.ConnectionStatus.CONNECTION_RESET);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Chooses the action from the monitor's current device type; a null device leaves the type
        /// UNKNOWN, which ends in UNKNOWN_ERROR. For handsets and emulators, checks run in this
        /// order and the first failure is returned: an available device exists, the work device is
        /// non-empty, the helper package file exists, the work device is not offline. Then
        /// StartDeamon is called. Any exception also yields UNKNOWN_ERROR.
        /// </summary>
        private ResetConnResult doReset()
        {
            try {
                DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE type = DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.UNKNOWN;
                DALMEVIA.PCSuit.Network.ConnectionService.GeneralDevice cDevice = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice;
                if (cDevice != null)
                {
                    type = cDevice.Type;
                }

                if (type == DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.WIFIDEVICE)
                {
                    return ResetConnResult.WIFI_DEVICE_CANNOT_RESET;
                }
                else if(type == DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.USBSTORAGE)
                {   // tf卡本地设备，没有自挂载任何服务，故此函数无作用，直接返回成功
                    return ResetConnResult.OK;
                }
                else if(type == DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.HANDSET 
                        || type == DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.EMULATOR)
                {
                    DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMgr adb = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetAdbDeviceMgr();
                    List<DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo> devices = adb.GetAvailableDevices();
                    if (devices.Count < 1)
                    {
                        LogEx.ERROR("[Form]", "no available devices in InstallAndLaunchDaemon");
                        return ResetConnResult.NO_DEVIVE;
                    }

                    string dev = adb.GetWorkDevice();
                    if (String.IsNullOrEmpty(dev))
                    {
                        LogEx.ERROR("[Form]", "adb.GetWorkDevice is null in InstallAndLaunchDaemon");
                        return ResetConnResult.NO_WORKING_DEVICE;
                    }
              
                    // Application.StartupPath is the folder of the running executable, so the
                    // package has to sit next to it.
                    if (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\" + APK_NAME))
                    {
                        LogEx.ERROR("[Form]", "the file: AndroidDaemon.apk can not be found");
                        return ResetConnResult.NO_ADB;
                    }

                    if (adb.GetWorkDeviceState() == DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.STATE.OFFLINE)
                    {
                        return ResetConnResult.DEVICE_OFFLINE;
                    }

                    //start the daemon

                    // 增加允许从命令行配置链接daemon的方式
                    if (StartDeamon())
                        return ResetConnResult.OK;
                    else
                        return ResetConnResult.STARTAPK_FAILED;
                }

                return ResetConnResult.UNKNOWN_ERROR;
           } catch (Exception ex) {
                LogEx.ERROR("[Form]", "Error happend in StartDeamon #2 : " + ex.Message);
                return ResetConnResult.UNKNOWN_ERROR;
           }
        }

        /// <summary>
        /// Reads the launch target from the DAEMON_INTENT_CMD user setting, falling back to
        /// DEAMON_INTENT when it is empty. If StartUp fails, the device manager is reset and
        /// StartUp is retried with DEAMON_INTENT, not the configured value. With an empty setting,
        /// the default is therefore tried twice, with a Reset between the attempts.
        /// </summary>
        private bool StartDeamon()
        {
            string sTopPackageName = UserSettings.GetKeyValue(UserSettings.Type.DAEMON_INTENT_CMD);
            if (string.IsNullOrEmpty((sTopPackageName)))
            {
                sTopPackageName = DEAMON_INTENT;
            }

            DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMgr adb = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetAdbDeviceMgr();
            //start the daemon
            if (!adb.StartUp(sTopPackageName))
            {
                adb.Reset();
                if (!adb.StartUp(DEAMON_INTENT))
                {
                    LogEx.ERROR("[Form]", "start deamon failed");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles a normal close of the persistent connection. The finished flag is set first so a
        /// later error event does not trigger a reset; then the connection is stopped and cleared
        /// and CONNECTION_FIN is reported. With no stored callback, it only logs and leaves the
        /// connection as it is.
        /// </summary>
        public void OnFinishLongConnection(DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn)
        {
            LogEx.TRACE("[TCP_SERVICE]", "OnFinishLongConnection received");
            if (mLongConnectionCallback != null)
            {
                // Set before Stop, so an error raised while stopping returns early in
                // OnErrorLongConnection.
                mLongConnectionFinished = true;
                tcpconn.Stop();
                lock (this)
                {
                    mLongConnection = null;
                }
                if (mConnectionStatusListener != null)
                {
                    mConnectionStatusListener(IConnectionService.ConnectionStatus.CONNECTION_FIN);
                }
            }
            else
            {
                LogEx.ERROR("[TCP]", "No mLongConnectionCallback was found for the data received, ignore them...");
            }
        }
    }
}
