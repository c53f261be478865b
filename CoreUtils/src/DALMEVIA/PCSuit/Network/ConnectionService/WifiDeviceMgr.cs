/*
 * Discovers devices on the local network over UDP and tracks which ones are reachable. A protobuf
 * discover request is built once and cached, then sent on a 10 s timer both through a plain Send
 * and directly to every remembered IP. Replies and heartbeats reach OnDeviceInfo through the probe
 * sender or the UDP server, and each one adds or refreshes an entry in the active list. A 5 s
 * timer moves devices that have been silent for more than 13 s into the suspended list. That list
 * and the auto-connect id-to-key map are stored in user settings as JSON; lockObj guards the two
 * device lists and mAutoConnectListLock guards the map.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Collections.Generic;

using Newtonsoft.Json;

using CoreUtils.Network.UDP;
using CoreUtils.Common;
using CoreUtils.DeviceMgr;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;

using Google.ProtocolBuffers;
using System.Text;

using com.norvitec.pmp;


namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    public class WifiDeviceMgr : IDeviceMgr
    {

        public delegate void OnWifiDeviceArrive(WifiDevice device);
        public delegate void OnWifiDeviceList(List<WifiDevice> devices);

        /// <summary>
        /// Raised by CheckOnlineDevices after an expiry pass. It receives the devices that are
        /// still active, sorted by display name.
        /// </summary>
        public event OnWifiDeviceList CurrentWifiDevicesEvent;
        public event OnWifiDeviceList RemovedWifiDevicesEvent;
        /// <summary>
        /// Raised only for a ClientId that was not already active, before WifiDeviceArriveEvent,
        /// and outside lockObj.
        /// </summary>
        public event OnWifiDeviceArrive NewWifiDeviceEvent;
        /// <summary>
        /// Raised for every accepted heartbeat, new or repeated, with a freshly built WifiDevice
        /// rather than the instance stored in the active list.
        /// </summary>
        public event OnWifiDeviceArrive WifiDeviceArriveEvent;




        /// <summary>
        /// Period of updateTimer, which drives the expiry checks in CheckOnlineDevices.
        /// </summary>
        private const int UPDATE_INTERVAL = 5000;
        private const int PROBE_INTERVAL = 10000;
        /// <summary>
        /// Unicast probes are sent to this port, and StartProbeForHelper also listens on it.
        /// </summary>
        private const int UDP_PROBE_PORT = 10104;

        private string mWorkingDevice = null;

        private string mError;

        private ProbeService udpSender = null;

        private System.Timers.Timer updateTimer = null;

        private object lockObj = new object();
        private object mAutoConnectListLock = new object();

        private bool isProbing = false;


        private Request mRequest;
        private byte[] mSendData = null;

        /// <summary>
        /// Builds the discover request on the first call and returns the same cached byte array
        /// afterwards, so ProbePC can call it once per target at no extra cost. The client id is
        /// the Base64 form of the UTF-8 bytes of the MAC address string. That id goes into the
        /// header and, with the "DA_PC_" prefix, into the single client_id body parameter.
        /// </summary>
        private byte[] GetSendData()
        {
            if (mSendData != null)
            {
                return mSendData;
            }

            string deviceId = Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(WindowsHelper.GetMacAddress()));

            RequestHeader header = RequestHeader.CreateBuilder()
                 .SetServiceUri("pmp://conn/discover")
                 .SetClient(deviceId)
                 .SetToken("udp-new")
                 .Build();

            Request.Builder requestBuilder = Request.CreateBuilder();
            requestBuilder.SetHeader(header);

            RequestBody.Builder bodyBuilder = RequestBody.CreateBuilder();
            KeyValue.Builder keyValueBuilder = KeyValue.CreateBuilder();
            keyValueBuilder.SetKey("client_id");
            string clientId = "DA_PC_" + deviceId;
            Google.ProtocolBuffers.ByteString utf8Bytes = Google.ProtocolBuffers.ByteString.CopyFromUtf8(clientId);
            keyValueBuilder.SetValue(utf8Bytes);
            bodyBuilder.AddParameters(keyValueBuilder.Build());
            requestBuilder.SetBody(bodyBuilder.Build());
            mRequest = requestBuilder.Build();
            mSendData = mRequest.ToByteArray();
            return mSendData;
        }

        private CoreUtils.Network.UDP.IUdpServer udpServer = null;
        /// <summary>
        /// Devices heard recently, keyed by heartbeat ClientId. It is guarded by lockObj and is
        /// never persisted.
        /// </summary>
        private Dictionary<string, WifiDevice> mActiveDeviceList = null;
        /// <summary>
        /// Devices seen before that are not active now, with their last IP and time. It is guarded
        /// by lockObj, restored by LoadWifiDeviceList and written by SaveWifiDeviceList.
        /// </summary>
        private Dictionary<string, ConntectedDevice> mSuspendDeviceList = null;

        private System.Timers.Timer mProbeTimer = null;

        /// <summary>
        /// Maps device id to the key from AutoConnectInfo. It is guarded by mAutoConnectListLock
        /// and saved to settings after each change.
        /// </summary>
        private Dictionary<string, string> mAutoConnectList = null;

        private int mTimeOutInterval;

        /// <summary>
        /// Private, so instances come only from GetInstance. It loads both persisted lists but
        /// starts no network activity until InitAutoConnection or StartProbe is called.
        /// </summary>
        private WifiDeviceMgr()
        {
            mError = "no error";
            mTimeOutInterval = UPDATE_INTERVAL;
            mActiveDeviceList = new Dictionary<string, WifiDevice>();
            LoadWifiDeviceList();
        }


        /// <summary>
        /// The probe sender gets OnDeviceInfo as its callback, so replies take the same path as
        /// server heartbeats. udpSender is assigned first, which stops the StartProbe call at the
        /// end from calling back into this method. updateTimer is created here but only started by
        /// StartProbe.
        /// </summary>
        public void InitAutoConnection()
        {
            this.udpSender = new CoreUtils.Network.UDP.ProbeService(new CoreUtils.Network.UDP.UDPServer.OnDataDelgate(OnDeviceInfo));
            mProbeTimer = new Timer(PROBE_INTERVAL);
            mProbeTimer.Elapsed += new ElapsedEventHandler(OnProbeTime);
            mProbeTimer.Start();
            udpServer = new CoreUtils.Network.UDP.UDPServer();
            StartService();
            updateTimer = new System.Timers.Timer();
            updateTimer.Interval = UPDATE_INTERVAL;
            updateTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            StartProbe();
        }


        private void OnProbeTime(object sender, ElapsedEventArgs e)
        {
            ProbePC();
        }

        /// <summary>
        /// Targets are sent inside lockObj so that neither list can change while it is being
        /// enumerated by OnDeviceInfo or CheckOnlineDevices. A device in both lists is not
        /// possible, because OnDeviceInfo removes a newly active id from the suspended list.
        /// </summary>
        private void ProbePC()
        {
            this.udpSender.Send(GetSendData());
            lock (this.lockObj)
            {
                foreach (ConntectedDevice device in mSuspendDeviceList.Values)
                {
                    this.udpSender.SendTo(GetSendData(), device.ip, UDP_PROBE_PORT);
                }
                foreach (WifiDevice device in this.mActiveDeviceList.Values)
                {
                    this.udpSender.SendTo(GetSendData(), device.ip, UDP_PROBE_PORT);
                }
            }
        }

        /// <summary>
        /// The finalizer stops the UDP server and both timers through StopService.
        /// </summary>
        ~WifiDeviceMgr()
        {
            StopService();
        }

        /// <summary>
        /// StopUDPServer closes the listener and StopProbe halts both timers. StopProbe alone
        /// leaves the server receiving.
        /// </summary>
        public void StopService()
        {
            StopUDPServer();
            StopProbe();
        }

        /// <summary>
        /// The map is serialized under its lock, and the settings write happens after the lock is
        /// released.
        /// </summary>
        private void SaveAutoconnectList()
        {
            string autoConnectListJson = null;
            lock (this.mAutoConnectListLock)
            {
                 autoConnectListJson = JsonConvert.SerializeObject(this.mAutoConnectList);
            }
            UserSettings.SetKeyValue(UserSettings.Type.WIFI_AUTOCONNECT_DATA, autoConnectListJson);

        }

        private static WifiDeviceMgr mInstance = null;

        /// <summary>
        /// Creates the single instance lazily on first use, and that call loads the persisted
        /// lists.
        /// </summary>
        public static WifiDeviceMgr GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new WifiDeviceMgr();
            }

            return mInstance;
        }


        /// <summary>
        /// Entries older than 10 days are dropped first: one last heard 11 days ago is removed, one
        /// from 9 days ago stays. Every active device is then merged in with its current IP and
        /// lastReceive, so active devices are saved with fresh times. The active list itself is not
        /// changed.
        /// </summary>
        public void SaveWifiDeviceList()
        {
            List<string> purgeList;
            lock (lockObj)
            {
                purgeList = new List<string>();
                //sync suspendlist and stored list, remove the device saved in store for 10 days
                foreach (string id in this.mSuspendDeviceList.Keys)
                {
                    // Ids are collected first and removed in a second loop, because removing from
                    // a Dictionary while enumerating its keys throws.
                    if (DateTime.Now - mSuspendDeviceList[id].time > TimeSpan.FromDays(10))
                    {
                        purgeList.Add(id);
                    }
                }
                foreach (string id in purgeList)
                {
                    this.mSuspendDeviceList.Remove(id);
                }
                
                foreach (WifiDevice device in this.mActiveDeviceList.Values)
                {
                    if (this.mSuspendDeviceList.ContainsKey(device.id))
                    {
                        this.mSuspendDeviceList[device.id].ip = device.ip;
                        this.mSuspendDeviceList[device.id].time = device.lastReceive;
                    }
                    else
                    {
                        this.mSuspendDeviceList.Add(device.id, new ConntectedDevice() { id = device.id, ip = device.ip, time = device.lastReceive });
                    }
                }
            }

            // Serialization happens after lockObj is released.
            string wifiDeviceListJson = JsonConvert.SerializeObject(this.mSuspendDeviceList);
            UserSettings.SetKeyValue(UserSettings.Type.WIFI_DEVICE_LIST, wifiDeviceListJson);
        }

        public WifiDevice GetAutoConnectDevice()
        {
            WifiDevice device = null;
            // The auto-connect lock is held while GetWifiDeviceById takes lockObj. Code that holds
            // lockObj reads the map through IsAutoConnectDevice without taking its lock, so this
            // lock order is kept.
            lock (mAutoConnectListLock)
            {
                // The result is the first auto-connect id in enumeration order that is active at
                // present. It is null if none of them is active.
                foreach (string id in mAutoConnectList.Keys)
                {
                    device = GetWifiDeviceById(id);
                    if (device != null)
                    {
                        break;
                    }
                }
            }
            return device;
        }

        /// <summary>
        /// Inserts the id or replaces its key, then persists the whole map. An empty id changes
        /// nothing and saves nothing.
        /// </summary>
        public void AddAutoConnectDevice(AutoConnectInfo info)
        {
            if (string.IsNullOrEmpty(info.id))
            {
                return;
            }
            lock (mAutoConnectListLock)
            {
                if (!this.mAutoConnectList.ContainsKey(info.id))
                {
                    this.mAutoConnectList.Add(info.id, info.key);
                }
                else
                {
                    this.mAutoConnectList[info.id] = info.key;
                }
            }
            SaveAutoconnectList();
        }

        /// <summary>
        /// The map is saved even when the id was not present.
        /// </summary>
        public void RemoveAutoConnectDevice(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            lock (mAutoConnectListLock)
            {
                if (this.mAutoConnectList.ContainsKey(id))
                {
                    this.mAutoConnectList.Remove(id);
                }
            }
            SaveAutoconnectList();
        }

        /// <summary>
        /// The active list is replaced with an empty one, so any reload drops the devices that are
        /// currently active. A missing setting gives an empty list or map, and so does JSON that
        /// fails to deserialize.
        /// </summary>
        private void LoadWifiDeviceList()
        {
            this.mActiveDeviceList = new Dictionary<string, WifiDevice>();
            
            string wifiDeviceListJson = UserSettings.GetKeyValue(UserSettings.Type.WIFI_DEVICE_LIST);
            try
            {
                if (wifiDeviceListJson != null)
                {
                    this.mSuspendDeviceList = JsonConvert.DeserializeObject<Dictionary<string, ConntectedDevice>>(wifiDeviceListJson);
                }
                else
                {
                    this.mSuspendDeviceList = new Dictionary<string, ConntectedDevice>();
                }
            }
            catch (System.Exception e)
            {
                this.mSuspendDeviceList = new Dictionary<string, ConntectedDevice>();
                
            }
            
            string autoConnectListJson = UserSettings.GetKeyValue(UserSettings.Type.WIFI_AUTOCONNECT_DATA);
            try
            {
                if (autoConnectListJson != null)
                {
                    this.mAutoConnectList = JsonConvert.DeserializeObject<Dictionary<string, string>>(autoConnectListJson);
                }
                else
                {
                    this.mAutoConnectList = new Dictionary<string, string>();
                }
            }
            catch (System.Exception e)
            {
                this.mAutoConnectList = new Dictionary<string, string>();
                
            }
            
        }



        /// <summary>
        /// The server listens on whatever port it has by default, and every datagram it receives
        /// goes to OnDeviceInfo.
        /// </summary>
        private bool StartService()
        {
            if (udpServer == null)
            {
                udpServer = new CoreUtils.Network.UDP.UDPServer();
            }
            
            return udpServer.Start(new UDPServer.OnDataDelgate(OnDeviceInfo));
        }

        /// <summary>
        /// The port is applied only when a new server is created here. If InitAutoConnection
        /// already created one, that server starts on its existing port.
        /// </summary>
        private bool StartSpecialPort(int port)
        {
            if (udpServer == null)
            {
                udpServer = new CoreUtils.Network.UDP.UDPServer();
                udpServer.SetPort(port);
            }
            
            return udpServer.Start(new UDPServer.OnDataDelgate(OnDeviceInfo));
        }

        private void StopUDPServer()
        {
            if (udpServer != null)
            {
                udpServer.Stop();
            }
        }

        /// <summary>
        /// Each pass moves every active device silent for more than 13000 ms into the suspended
        /// list, keeping its last IP and time. With 5 s checks, a device last heard 12 s ago stays
        /// and one heard 14 s ago is moved. 13 s is longer than the 10 s probe period, so a device
        /// that answers each probe is refreshed before it expires.
        /// </summary>
        private void CheckOnlineDevices()
        {
            bool isChanged = false;

            List<WifiDevice> removedList;
            lock (lockObj)
            {
                isChanged = false;
                List<string> removedIdList = new List<string>();
                foreach (string id in mActiveDeviceList.Keys)
                {
                    if ((System.DateTime.Now - mActiveDeviceList[id].lastReceive).TotalMilliseconds > 13000)
                    {
                        removedIdList.Add(id);
                        isChanged = true;
                    }  
                }

                // Suspended data is copied from the active entry before that entry is removed,
                // because it is read from there.
                foreach (string id in removedIdList)
                {
                    if (mSuspendDeviceList.ContainsKey(id))
                    {
                        mSuspendDeviceList[id].ip = mActiveDeviceList[id].ip;
                        mSuspendDeviceList[id].time = mActiveDeviceList[id].lastReceive;
                    }
                    else
                    {
                        mSuspendDeviceList.Add(id, new ConntectedDevice() { id = id, ip = mActiveDeviceList[id].ip, time = mActiveDeviceList[id].lastReceive });
                    }
                    mActiveDeviceList.Remove(id);
                }

                // The event fires only when something expired, and it runs while lockObj is held.
                // Handlers on this timer thread can call back into this class because Monitor
                // locks are reentrant.
                if (isChanged && CurrentWifiDevicesEvent != null)
                {
                    removedList = new List<WifiDevice>();
                    removedList.AddRange(this.mActiveDeviceList.Values);
                    removedList.Sort(SortWifiDeicesByName);
                    CurrentWifiDevicesEvent(removedList);
                }
            }
            

        }


        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            CheckOnlineDevices();
        }

        /// <summary>
        /// Data is first parsed as a Response. If that parse throws, the raw bytes are parsed as a
        /// bare Heartbeat. A Response that parses but is not OK or has no body leaves heartBeat
        /// null, and the datagram is ignored.
        /// </summary>
        private void OnDeviceInfo(byte[] data, EndPoint ep)
        {
            Heartbeat heartBeat = null;
            try
            {
                Response response = null;
                try
                {
                    response = Response.ParseFrom(data);
                }
                catch (System.Exception)
                { }
                if (response != null)
                {
                    if (response.Header.StatusCode == StatusCode.OK && response.HasBody)
                    {
                        heartBeat = Heartbeat.ParseFrom(response.Body.Content);
                    }
                }
                else
                {
                    heartBeat = Heartbeat.ParseFrom(data);
                }

                if(heartBeat != null && ep != null)
                {
                    if (string.IsNullOrEmpty(heartBeat.ClientId))
                    {
                        return;
                    }
                    WifiDevice wifidevice = new WifiDevice();
                    wifidevice.id = heartBeat.ClientId;
                    wifidevice.isFromList = true;
                    string[] hostInfo = ep.ToString().Split(new char[] { ':' });
                    wifidevice.ip = hostInfo[0];
                    wifidevice.name = heartBeat.ClientName;
                    wifidevice.port = heartBeat.Port;
                    wifidevice.description = heartBeat.ClientName;
                    wifidevice.displayName = heartBeat.ClientName;

                    bool isNew = true;

                    Device device;
                    lock (lockObj)
                    {
                        // A device that is already active only has lastReceive refreshed on the
                        // stored entry. Its auto-connect flag is copied onto the outgoing object,
                        // and isNew is cleared so only the arrive event fires.
                        if (mActiveDeviceList.ContainsKey(wifidevice.id))
                        {
                            mActiveDeviceList[wifidevice.id].lastReceive = System.DateTime.Now;
                            wifidevice.isAutoConnect = mActiveDeviceList[wifidevice.id].isAutoConnect;
                            isNew = false;
                        }
                        else
                        {
                            // A returning device leaves the suspended list, so each id is in at
                            // most one of the two lists.
                            if (this.mSuspendDeviceList.ContainsKey(wifidevice.id))
                            {
                                this.mSuspendDeviceList.Remove(wifidevice.id);
                            }
                            try
                            {
                                if (IsAutoConnectDevice(wifidevice.id))
                                {
                                    wifidevice.isAutoConnect = true;
                                }
                                else
                                {
                                    wifidevice.isAutoConnect = false;
                                }
                                // lastReceive is set after Add. This is fine because the
                                // dictionary holds the same reference.
                                mActiveDeviceList.Add(wifidevice.id, wifidevice);
                                wifidevice.lastReceive = System.DateTime.Now;
                                // Looks up a known device model by the heartbeat ClientName to
                                // fill in the icon and names. The display name falls back from
                                // DisplayName to DeviceInstanceId, and otherwise keeps ClientName.
                                DeviceManager.GetInstance().ModalSearch(heartBeat.ClientName, out device);
                                if (device != null)
                                {

                                    wifidevice.smallIconPath = device.SmallIconPath;


                                    if (!string.IsNullOrEmpty(device.DisplayName))
                                    {
                                        wifidevice.displayName = device.DisplayName;
                                    }
                                    else if(!string.IsNullOrEmpty(device.DeviceInstanceId))
                                    {
                                        wifidevice.displayName = device.DeviceInstanceId;
                                    }

                                    if (!string.IsNullOrEmpty(device.DeviceInstanceId))
                                    {
                                        wifidevice.description = device.DeviceInstanceId;
                                    }


                                }


                            }
                            catch (System.Exception e)
                            {
                                // An error during enrichment is logged. The device stays in the
                                // active list and the events below still fire.
                                CoreUtils.Common.LogEx.ERROR("[Connection]", "OnDeviceInfo failed  " + e.Message);
                            }
                        }
                    }
 
                    // new device
                    if (isNew && NewWifiDeviceEvent != null)
                    {
                        NewWifiDeviceEvent(wifidevice);
                    }

                    if (WifiDeviceArriveEvent != null)
                    {
                        WifiDeviceArriveEvent(wifidevice);
                    }
                }                
            }
            catch (System.Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[" + this.GetType().Name + "]", "OnDeviceInfo failed: " + e.Message);
            }
        }


        /// <summary>
        /// Devices with an empty display name sort first. Other names use string.CompareTo, which
        /// is culture-sensitive, so "Alpha" comes before "beta".
        /// </summary>
        private int SortWifiDeicesByName(WifiDevice a, WifiDevice b)
        {
            if (string.IsNullOrEmpty(a.displayName))
            {
                return -1;
            }

            if (string.IsNullOrEmpty(b.displayName))
            {
                return 1;
            }

            return a.displayName.CompareTo(b.displayName);
        }

        /// <summary>
        /// Creates the network pieces on the first call. When probing is off, it starts both timers
        /// and sends one probe at once instead of waiting 10 s for the first tick.
        /// </summary>
        public void StartProbe()
        {
            if (this.udpSender == null)
            {
                InitAutoConnection();
            }
            if (!isProbing)
            {
                this.updateTimer.Start();
                this.mProbeTimer.Start();
                this.isProbing = true;
                ProbePC();
            }
        }

        /// <summary>
        /// A separate mode that reloads the lists and listens on port 10104 with no timers. Devices
        /// are therefore neither probed nor expired here. isProbing takes the result of Start.
        /// </summary>
        public bool StartProbeForHelper()
        {
            if (!isProbing)
            {
                LoadWifiDeviceList();
                isProbing = StartSpecialPort(UDP_PROBE_PORT);
            }
            return isProbing;
        }

        /// <summary>
        /// Re-reads the settings store and reloads both lists, which also empties the active list.
        /// Any exception is swallowed.
        /// </summary>
        public void ResetForHelper()
        {
            try
            {
                CoreUtils.Common.UserSettings.RefreshContent();
                LoadWifiDeviceList();
            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// Clears the active devices under lockObj before stopping the server. The suspended list
        /// and timers are left as they are.
        /// </summary>
        public void StopProbeForHelper()
        {
            if (udpServer != null)
            {
                lock (lockObj)
                {
                    if (mActiveDeviceList != null)
                    {
                        mActiveDeviceList.Clear();
                    }
                }
                udpServer.Stop();
                isProbing = false;
            }
        }

        /// <summary>
        /// Stops only the timers. The UDP server keeps receiving, so heartbeats still add devices
        /// that then never expire.
        /// </summary>
        public void StopProbe()
        {
            if (this.isProbing)
            {
                if(this.updateTimer != null)
                {
                    this.updateTimer.Stop();
                }
                if (this.mProbeTimer != null)
                {
                    this.mProbeTimer.Stop();
                }
                this.isProbing = false;
            }
        }

        /// <summary>
        /// Returns the stored instance, not a copy, so changes made by the caller affect the active
        /// list.
        /// </summary>
        public WifiDevice GetWifiDeviceById(string id)
        {
            WifiDevice device = null;
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
             
            lock (lockObj)
            {
                if (this.mActiveDeviceList.ContainsKey(id))
                {
                    device = this.mActiveDeviceList[id];
                }
            }

            return device;
        }


        /// <summary>
        /// The snapshot is copied under lockObj and sorted outside it. The caller gets a new list
        /// that later probes do not change.
        /// </summary>
        public List<WifiDevice> GetWifiDeviceList()
        {
            List<WifiDevice> wifiDevices = new List<WifiDevice>();
            lock (lockObj)
            {
                if (mActiveDeviceList != null)
                {
                    wifiDevices.AddRange(mActiveDeviceList.Values);
                }                
            }
            wifiDevices.Sort(SortWifiDeicesByName);
            return wifiDevices;
        }

        /// <summary>
        /// Reads the map without its lock. This lets OnDeviceInfo call it while holding lockObj
        /// without taking both locks.
        /// </summary>
        public bool IsAutoConnectDevice(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            if (this.mAutoConnectList.ContainsKey(id))
            {
                return true;
            }
            return false;
        }

        public bool ContainsDevice(string id)
        {
            bool contains = false;
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            

            lock (lockObj)
            {
                if (this.mActiveDeviceList.ContainsKey(id))
                {
                    contains = true;
                }
            }

            return contains;
        }

        /// <summary>
        /// Returns the key saved by AddAutoConnectDevice, or null for an unknown or empty id.
        /// </summary>
        public string GetDevicePrivatekeyById(string id)
        {
            string key = null;
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            lock (mAutoConnectListLock)
            {
                if (this.mAutoConnectList.ContainsKey(id))
                {
                    key = this.mAutoConnectList[id];
                }
            }

            return key;
        }

        /// <summary>
        /// Moves one active device into the suspended list with its last IP and time. An id that is
        /// not active is ignored.
        /// </summary>
        public void RemoveDeviceById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            lock (lockObj)
            {
                if (this.mActiveDeviceList.ContainsKey(id))
                {
                    if (this.mSuspendDeviceList.ContainsKey(id))
                    {
                        this.mSuspendDeviceList[id].ip = this.mActiveDeviceList[id].ip;
                        this.mSuspendDeviceList[id].time = this.mActiveDeviceList[id].lastReceive;
                    }
                    else
                    {
                        this.mSuspendDeviceList.Add(id, new ConntectedDevice() { id = id, ip = this.mActiveDeviceList[id].ip, time = this.mActiveDeviceList[id].lastReceive });
                    }
                    this.mActiveDeviceList.Remove(id);
                }
            }
        }

        /// <summary>
        /// Stamps the current time rather than the device's lastReceive. The device is not added to
        /// the active list.
        /// </summary>
        public void AddWifiDeviceInSuspendList(WifiDevice device)
        {
            if (string.IsNullOrEmpty(device.id))
            {
                return;
            }

            lock (lockObj)
            {
                if (this.mSuspendDeviceList.ContainsKey(device.id))
                {
                    this.mSuspendDeviceList[device.id].ip = device.ip;
                    this.mSuspendDeviceList[device.id].time = System.DateTime.Now;
                }
                else
                {
                    this.mSuspendDeviceList.Add(device.id, new ConntectedDevice() { id = device.id, ip = device.ip, time = System.DateTime.Now });
                }
            }
        }

        /// <summary>
        /// Moves every active device into the suspended list and empties the active list, then
        /// probes. Devices that answer come back through the new-device path and raise
        /// NewWifiDeviceEvent again.
        /// </summary>
        public void Refresh()
        {
            lock (lockObj)
            {
                foreach (string id in this.mActiveDeviceList.Keys)
                {
                    if (this.mSuspendDeviceList.ContainsKey(id))
                    {
                        this.mSuspendDeviceList[id].ip = this.mActiveDeviceList[id].ip;
                        this.mSuspendDeviceList[id].time = this.mActiveDeviceList[id].lastReceive;
                    }
                    else
                    {
                        this.mSuspendDeviceList.Add(id, new ConntectedDevice() { id = id, ip = this.mActiveDeviceList[id].ip, time = this.mActiveDeviceList[id].lastReceive });
                    }
                }
                mActiveDeviceList.Clear();
            }

            ProbePC();
        }

        /// <summary>
        /// Returns null when no working device name is set. Otherwise it returns one ONLINE handset
        /// entry with that name.
        /// </summary>
        public List<DeviceInfo> GetAvailableDevices()
        {
            if (string.IsNullOrEmpty(mWorkingDevice))
            {
                return null;
            }

            List<DeviceInfo> list = new List<DeviceInfo>();
            
            DeviceInfo di = new DeviceInfo();
            di.Name = mWorkingDevice;
            di.State = DeviceInfo.STATE.ONLINE;
            di.Type = DeviceInfo.TYPE.HANDSET;
            
            list.Add(di);

            return list;
        }

        /// <summary>
        /// Returns true without installing anything.
        /// </summary>
        public bool Install(string pkg, bool overwrite, bool isToSdcard)
        {
            return true;
        }

        public bool BeginInstall(string pkg, bool overwrite, bool isToSdcard, EventHandler<InstallResult> handler)
        {
            return false;
        }

        public void EndInstall()
        {
            /*only implements the synchronization logic for android  device manager*/
        }

        public bool UnInstall(string pkg)
        {
            return false;
        }

        public bool StartUp(string intent)
        {
            return true;
        }

        public bool Push(string local, string remote)
        {
            return false;
        }

        public bool Pull(string local, string remote)
        {
            return false;
        }

        public bool SetWorkDevice(string device)
        {
            return false;
        }

        public bool CheckRootPermission()
        {
 	        LogEx.ERROR("WifiDeviceMgr", "Error: CheckRootPermission not implemented");
            return false;
        }

        public string Execute(string cmd)
        {
            LogEx.ERROR("WifiDeviceMgr", "Error: Execute not implemented");
            return null;
        }

        public string PreHeatAdb()
        {
            LogEx.ERROR("WifiDeviceMgr", "Error: PreHeatAdb not implemented");
            return null;
        }

        public void Reset()
        {/*do nothing*/ }

        public string GetError()
        {
            return mError;
        }

        /// <summary>
        /// The state depends only on whether a working device name is set, not on any network
        /// check.
        /// </summary>
        public DeviceInfo.STATE GetWorkDeviceState()
        {
            if (string.IsNullOrEmpty(mWorkingDevice))
            {
                return DeviceInfo.STATE.NOTSET;
            }
            return DeviceInfo.STATE.ONLINE;
        }

        public string GetWorkDevice()
        {
            return mWorkingDevice;
        }

        public void GetModelBrand(string adbName, ref string model, ref string brand)
        {
            LogEx.ERROR("WifiDeviceMgr", "Error: GetModelBrand not implemented");
        }
    }
}
