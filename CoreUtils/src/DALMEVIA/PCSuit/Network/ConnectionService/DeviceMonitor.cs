/*
 * Keeps the program's view of attached Android handsets, removable drives, CD-ROM drives and Wi-Fi
 * devices, and tells one subscriber when that view changes. A hidden singleton window receives
 * WM_DEVICECHANGE in WndProc and rescans through ScanDevices. That scan runs the Android
 * enumeration first, then the removable and CD-ROM drive scans, which cluster each drive to the
 * phones just found. The result is compared with a snapshot, and DeviceChangedEventHandler is
 * called with a device kind and Arrival or Removed. The Android scan also pairs each handset with
 * an ADB entry and its state, and adds handsets and emulators known only to ADB; drives are linked
 * to their handset in two pairs of maps that the connected-device properties read. Between
 * BeginTryConnecting and EndTryConnecting, each scan rebinds the target handset to its freshly
 * built object, including when it comes back under a different instance id with the same name or
 * GetVid value.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

using DALMEVIA.PCSuit.Model;
using CoreUtils.Common;
using CoreUtils.DeviceMgr;
using System.Threading;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.DeviceMgr.Model;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    /// <summary>
    /// A Form so that it owns a window handle able to receive device broadcasts; the constructor
    /// keeps it invisible and 1x1.
    /// </summary>
    public class DeviceMonitor : Form, IDeviceMonitor
    {
        #region contants
        private const int WM_DEVICECHANGE = 0x0219;   //0x0219 == 537
        private const int DBT_DEVICEARRIVAL = 0x8000; //0x8000 == 32768
        private const int DBT_DEVICEQUERYREMOVE = 0x8001; //0x8001 == 32769
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; //0x8004 == 32772
        /// <summary>
        /// Compared with the int at offset 4 of the broadcast header in LParam, the field after the
        /// 4-byte size; only volume notifications take the arrival and removal handlers.
        /// </summary>
        private const int DBT_DEVTYP_VOLUME = 0x00000002;  //0x00000002 == 2
        #endregion

        #region inner datas
        /// <summary>
        /// Sole instance, created lazily by GetInstance; its window handle belongs to the thread
        /// that made the first call.
        /// </summary>
        private static DeviceMonitor mInstance;
        /// <summary>
        /// Connected device of each kind; the storage and CD-ROM fields are also refreshed by the
        /// drive scans when a rescanned drive matches them or clusters to mCurrentAndroidDevice.
        /// </summary>
        private AndroidDevice mCurrentAndroidDevice;
        private StorageDevice mCurrentStorageDevice;
        private CDRomDevice mCurrentCdRomDevice;
        private WifiDevice mCurrentWifiDevice;
        /// <summary>
        /// Holds whichever of the Android, storage or Wi-Fi setters ran last; the CD-ROM setter
        /// leaves it alone.
        /// </summary>
        private GeneralDevice mCurrentDevice;

        /// <summary>
        /// Set by BeginTryConnecting and cleared by EndTryConnecting; UpdateConnectingInfo and
        /// DetectingReusingPhysicalDevice act only while it is true, rebinding mTryConnectingDevice
        /// to a rescanned object.
        /// </summary>
        private bool mInTryConnecting;
        private AndroidDevice mTryConnectingDevice;

        /// <summary>
        /// Last handset found missing by OnDeviceRemoveComplete and last one found new by
        /// OnDeviceArrival; each handler resets its own marker before rescanning,
        /// Begin/EndTryConnecting reset both, and DetectingReusingPhysicalDevice reads them as a
        /// remove-then-insert pair.
        /// </summary>
        private AndroidDevice mRemovedDevice;
        private AndroidDevice mInsertedDevice;

        /// <summary>
        /// Android entries are keyed by USB device instance id, or by ADB name for ADB-only
        /// handsets and emulators; storage and CD-ROM entries by drive root name such as "E:\";
        /// Wi-Fi entries by name or id depending on the WifiDeviceArrival overload used. The
        /// dictionaries also serve as lock objects.
        /// </summary>
        private Dictionary<string, AndroidDevice> mAndroidDevices;
        private Dictionary<string, StorageDevice> mStorageDevices;
        private Dictionary<string, CDRomDevice> mCdRomDevices;
        private Dictionary<string, WifiDevice> mWifiDevices;

        /// <summary>
        /// AndroidPhone models found by the last Android scan; the drive scans pass this list to
        /// DeviceManager.Cluster to find which phone a drive belongs to.
        /// </summary>
        private List<CoreUtils.DeviceMgr.Model.AndroidPhone> mPhones;
        /// <summary>
        /// Two-way handset/drive links: the Android-to-drive maps are keyed by deviceID, the
        /// drive-to-Android maps by drive name. BuildRelationship fills them; the storage pair is
        /// emptied by each Android scan and each storage scan, the CD-ROM pair by each CD-ROM scan.
        /// </summary>
        private Dictionary<string, StorageDevice> mAndroids2Storages;
        private System.Windows.Forms.Label IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch;
        private Dictionary<string, AndroidDevice> mStorages2Androids;
        private Dictionary<string, CDRomDevice> mAndroids2CdRoms;
        private Dictionary<string, AndroidDevice> mCdRoms2Androids;
        /// <summary>
        /// A single subscriber; assigning replaces any previous one instead of combining.
        /// </summary>
        private DeviceChangedEvent mDeviceChangedEventHandler;
        #endregion

        /// <summary>
        /// Invoked synchronously on the window's thread from the WndProc handlers, with the device
        /// kind and Arrival or Removed; Stop sets it to null.
        /// </summary>
        public DeviceChangedEvent DeviceChangedEventHandler
        {
            get { return mDeviceChangedEventHandler; }
            set { mDeviceChangedEventHandler = value; }
        }

        /// <summary>
        /// Stops reporting device changes (the program is closing).
        /// </summary>
        public void Stop()
        {
            // Only reporting stops: WndProc still rescans and updates the lists on later device
            // messages.
            mDeviceChangedEventHandler = null;
        }

        #region constructor
        private DeviceMonitor()
        {
            // Every collection exists before the window handle is created, because WndProc can run
            // the handlers as soon as the handle exists.
            mAndroidDevices = new Dictionary<string, AndroidDevice>();
            mStorageDevices = new Dictionary<string, StorageDevice>();
            mCdRomDevices = new Dictionary<string, CDRomDevice>();
            mWifiDevices = new Dictionary<string, WifiDevice>();
            mPhones = new List<CoreUtils.DeviceMgr.Model.AndroidPhone>();
            mAndroids2Storages = new Dictionary<string, StorageDevice>();
            mStorages2Androids = new Dictionary<string, AndroidDevice>();
            mAndroids2CdRoms = new Dictionary<string, CDRomDevice>();
            mCdRoms2Androids = new Dictionary<string, AndroidDevice>();

            mInTryConnecting = false;
            mTryConnectingDevice = null;
            mRemovedDevice = null;
            mInsertedDevice = null;

            FormBorderStyle = FormBorderStyle.None;
            Width = 1;
            Height = 1;
            ShowIcon = false;
            // Showing and then hiding the borderless 1x1 window forces its handle to be created,
            // which a top-level window needs to receive WM_DEVICECHANGE broadcasts, while leaving
            // nothing on screen.
            Visible = true;
            Visible = false;
        }
        #endregion

        #region WndProc
        protected override void WndProc(ref Message message)
        {
            try
            {
                // The base Form handles the message first; the code then reacts only to
                // WM_DEVICECHANGE, and all rescanning and the subscriber call run here on the
                // window's thread.
                base.WndProc(ref message);
                if (message.Msg == WM_DEVICECHANGE)
                {
                    int wParam = message.WParam.ToInt32();
                    switch (wParam)
                    {
                        // Removal requests are not acted on; the lists change only once a removal
                        // completes.
                        case DBT_DEVICEQUERYREMOVE:
                            break;
                        case DBT_DEVICEARRIVAL:
                            {
                                try
                                {
                                    // LParam points to the broadcast header, so only drive-letter
                                    // volumes cause a rescan here. A bad pointer makes the read
                                    // fault; that is written to the console and the message is
                                    // dropped.
                                    if (Marshal.ReadInt32(message.LParam, 4) == DBT_DEVTYP_VOLUME)
                                        HandleDeviceArrival(null);
                                }
                                catch (AccessViolationException)
                                {
                                    Console.WriteLine("warning: Marshal.ReadInt32() failed");
                                }

                                break;
                            }
                        case DBT_DEVICEREMOVECOMPLETE:
                            {
                                try
                                {
                                    if (Marshal.ReadInt32(message.LParam, 4) == DBT_DEVTYP_VOLUME)
                                        HandleDeviceRemoveComplete(null);
                                }
                                catch (AccessViolationException)
                                {
                                    Console.WriteLine("warning: Marshal.ReadInt32() failed");
                                }

                                break;
                            }
                        // Every other WM_DEVICECHANGE code, such as a general change to the device
                        // tree, goes through the combined check, which looks for an arrival first
                        // and then a removal.
                        default:
                            {
                                HandleAnyDeviceChanges(null);
                                break;
                            }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The state argument is unused and is null from WndProc. Raises Arrival with the kind
        /// OnDeviceArrival reports, and only when that scan found a new entry.
        /// </summary>
        private void HandleDeviceArrival(object state)
        {
            try
            {
                DeviceInfo.TYPE type = DeviceInfo.TYPE.UNKNOWN;
                var hasChanges = OnDeviceArrival(out type);
                if (hasChanges && DeviceChangedEventHandler != null)
                {
                    DeviceChangedEventHandler(type, EventType.Arrival);
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Form]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Raises Removed only when OnDeviceRemoveComplete reports that a previously listed handset
        /// or drive is gone; exceptions are traced and not rethrown.
        /// </summary>
        private void HandleDeviceRemoveComplete(object state)
        {
            try
            {
                DeviceInfo.TYPE type;
                var hasChanges = OnDeviceRemoveComplete(out type);
                if (hasChanges && DeviceChangedEventHandler != null)
                {
                    DeviceChangedEventHandler(DeviceInfo.TYPE.HANDSET, EventType.Removed);
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Form]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// At most one of the two flags comes back true, because OnAnyDeviceChanges skips the
        /// removal check once it finds an arrival, so one general change raises at most one event.
        /// </summary>
        private void HandleAnyDeviceChanges(object state)
        {
            try
            {
                bool bArrival;
                bool bRemove;
                DeviceInfo.TYPE type = DeviceInfo.TYPE.UNKNOWN;
                OnAnyDeviceChanges(out bArrival, out bRemove, out type);
                if (DeviceChangedEventHandler != null)
                {
                    if (bArrival)
                    {
                        DeviceChangedEventHandler.Invoke(type, EventType.Arrival);
                    }
                    if (bRemove)
                    {
                        DeviceChangedEventHandler.Invoke(type, EventType.Removed);
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[General]", e.Message + e.StackTrace);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// The first call creates the monitor and so its hidden window; later calls return the same
        /// object.
        /// </summary>
        public static DeviceMonitor GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new DeviceMonitor();
            }
            return mInstance;
        }

        /// <summary>
        /// Setting it also makes it CurrentDevice; the storage scan may later replace the field
        /// with a rescanned object for the same drive.
        /// </summary>
        public StorageDevice ConnectedStorageDevice
        {
            get { return mCurrentStorageDevice; }
            set { mCurrentStorageDevice = value; mCurrentDevice = value; }
        }

        /// <summary>
        /// Unlike the other setters, this one leaves CurrentDevice unchanged; the
        /// ConnectedAndroidDevice setter and GetCdRomDeviceList also write the field.
        /// </summary>
        public CDRomDevice ConnectedCdRomDevice
        {
            get { return mCurrentCdRomDevice; }
            set { mCurrentCdRomDevice = value; }
        }

        public AndroidDevice ConnectedAndroidDevice
        {
            get { return mCurrentAndroidDevice; }
            // Setting a handset also takes its storage and CD-ROM drives from the relationship
            // maps, each null when no link exists yet, and makes its adbName the ADB manager's
            // work device. Setting null clears the work device through GetDeviceMgr and leaves the
            // current storage and CD-ROM fields as they were.
            set
            {
                mCurrentAndroidDevice = value;
                mCurrentDevice = value;
                if (mCurrentAndroidDevice != null)
                {
                    mCurrentStorageDevice = GetStorageDevice(mCurrentAndroidDevice);

                    mCurrentCdRomDevice = GetCdRomDevice(mCurrentAndroidDevice);

                    ConnectionMgr.GetInstance().GetAdbDeviceMgr().SetWorkDevice(mCurrentAndroidDevice.adbName);
                }
                else
                {
                    ConnectionMgr.GetInstance().GetDeviceMgr().SetWorkDevice(null);
                }
            }
        }

        public WifiDevice ConnectedWifiDevice
        {
            get { return mCurrentWifiDevice; }
            set { mCurrentWifiDevice = value; mCurrentDevice = value; }
        }
        #endregion

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already listed, unlike
        /// WifiDeviceArrival, which overwrites.
        /// </summary>
        private void AddWifiDeviceInfo(WifiDevice item)
        {
            lock (mWifiDevices)
            {
                mWifiDevices.Add(item.name, item);
            }
        }

        public GeneralDevice CurrentDevice
        {
            get { return mCurrentDevice; }
        }

        /// <summary>
        /// Each setter also writes CurrentDevice, so it ends null, and the Android setter clears
        /// the work device; the current CD-ROM field is not cleared.
        /// </summary>
        public void ClearConnectedDevice()
        {
            ConnectedAndroidDevice = null;
            ConnectedStorageDevice = null;
            ConnectedWifiDevice = null;
        }

        /// <summary>
        /// The handset captured by BeginTryConnecting, replaced by its rescanned object each time a
        /// scan rebinds it; null outside an attempt.
        /// </summary>
        public AndroidDevice TryConnectingDevice
        {
            get { return mTryConnectingDevice; }
        }

        public bool TryConnecting
        {
            get { return mInTryConnecting; }
        }

        /// <summary>
        /// Counts handsets (ADB-only ones and emulators included), removable drives and Wi-Fi
        /// devices, but not CD-ROM drives; only the Android lock is taken.
        /// </summary>
        public int DeviceCount
        {
            get
            {
                int count;
                lock (mAndroidDevices)
                {
                    count = mAndroidDevices.Count + mStorageDevices.Count + mWifiDevices.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// A drive is found only when name, volume label, total size and free space all match, so
        /// the same drive with changed free space gives false; a null argument also gives false.
        /// </summary>
        public bool Exists(StorageDevice storage)
        {
            var rest = false;
            List<StorageDevice> list;
            lock (mStorageDevices)
            {
                if (mStorageDevices != null)
                {
                    list = new List<StorageDevice>(mStorageDevices.Values);
                    foreach (var item in list)
                    {
                        if (item != null && storage != null)
                        {
                            if (item.availableFreeSpace == storage.availableFreeSpace &&
                                item.name == storage.name &&
                                item.totalSize == storage.totalSize &&
                                item.volumeLabel == storage.volumeLabel)
                            {
                                rest = true;
                            }
                        }
                    }
                }
            }
            return rest;
        }

        /// <summary>
        /// Name is compared case-insensitively, together with the device type; a null argument
        /// gives false.
        /// </summary>
        public bool Exists(AndroidDevice android)
        {
            var rest = false;
            List<AndroidDevice> list;
            lock (mAndroidDevices)
            {
                if (mAndroidDevices != null)
                {
                    list = new List<AndroidDevice>(mAndroidDevices.Values);
                    foreach (var item in list)
                    {
                        if (item != null && android != null && item.name.ToLower() == android.name.ToLower() && item.Type == android.Type)
                        {
                            rest = true;
                        }
                    }
                }
            }
            return rest;
        }

        /// <summary>
        /// Compares by name only, including entries stored under their id by the
        /// WifiDeviceArrival(WifiDevice) overload.
        /// </summary>
        public bool Exists(WifiDevice wifiDevice)
        {
            bool rest = false;
            List<WifiDevice> list;

            lock (mWifiDevices)
            {
                if (mWifiDevices != null)
                {
                    list = new List<WifiDevice>(mWifiDevices.Values);
                    foreach (var item in list)
                    {
                        if (item.name == wifiDevice.name)
                        {
                            rest = true;
                        }
                    }
                }
            }
            return rest;
        }

        public List<StorageDevice> GetStorageDevices(bool rescan)
        {
            // With rescan the storage list is rebuilt from the drives ready now; in every case the
            // caller gets a new list, so changing it does not touch the monitor's dictionary.
            if (rescan)
            {
                lock (mStorageDevices)
                {
                    GetStorageDeviceList();
                }
            }
            return new List<StorageDevice>(this.mStorageDevices.Values);
        }

        public List<AndroidDevice> GetAndroidDevices(bool rescan)
        {
            // A rescan at DeviceListWithState also asks ADB for each handset's state and can add
            // ADB-only handsets and emulators.
            if (rescan)
            {
                lock (mAndroidDevices)
                {
                    ProcPNPUtilWithClassAndroidEnum(ScanLevel.DeviceListWithState);
                }
            }

            return new List<AndroidDevice>(this.mAndroidDevices.Values);
        }

        public List<WifiDevice> GetWifiDevices(bool rescan)
        {
            // Rescanning here runs the Android enumeration, not a Wi-Fi search; Wi-Fi entries are
            // added only through WifiDeviceArrival.
            if (rescan)
            {
                lock (mWifiDevices)
                {
                    ProcPNPUtilWithClassAndroidEnum(ScanLevel.DeviceListWithState);
                }
            }
            return new List<WifiDevice>(this.mWifiDevices.Values);
        }

        /// <summary>
        /// 根据androidDevice获取其存储设备
        /// </summary>
        /// <param name="android"></param>
        /// <returns></returns>
        public StorageDevice GetStorageDevice(AndroidDevice android)
        {
            // Looks up by deviceID in the map BuildRelationship fills; null when the handset has
            // no linked drive. The argument must not be null.
            StorageDevice dev = null;
            lock (mAndroids2Storages)
            {
                if (mAndroids2Storages.ContainsKey(android.deviceID))
                {
                    dev = mAndroids2Storages[android.deviceID];
                }
            }
            return dev;
        }

        /// <summary>
        /// 根据androidDevice获取光驱设备
        /// </summary>
        /// <param name="android"></param>
        /// <returns></returns>
        public CDRomDevice GetCdRomDevice(AndroidDevice android)
        {
            // The same lookup in the CD-ROM map; null when no CD-ROM drive is linked.
            CDRomDevice dev = null;
            lock (mAndroids2CdRoms)
            {
                if (mAndroids2CdRoms.ContainsKey(android.deviceID))
                {
                    dev = mAndroids2CdRoms[android.deviceID];
                }
            }
            return dev;
        }


        /// <summary>
        /// 根据storageDevice获取其androidDevice
        /// </summary>
        /// <param name="storage"></param>
        /// <returns></returns>
        public AndroidDevice GetAndroidDevice(StorageDevice storage)
        {
            // Keyed by drive name, so storage.name must be the drive root as GetStorageDeviceList
            // stored it.
            AndroidDevice dev = null;
            lock (mStorages2Androids)
            {
                if (mStorages2Androids.ContainsKey(storage.name))
                {
                    dev = mStorages2Androids[storage.name];
                }
            }
            return dev;
        }

        /// <summary>
        /// 关联AndroidDevice和StorageDevice
        /// </summary>
        /// <param name="composite"></param>
        /// <param name="storage"></param>
        public void BuildRelationship(AndroidDevice composite, StorageDevice storage)
        {
            // The first link wins: an existing key is kept, and the two directions are checked
            // separately. A handset with drives E: and F: therefore maps to whichever was linked
            // first, while both drives map back to the handset.
            if (composite != null && storage != null)
            {
                lock (mAndroids2Storages)
                {
                    if (!mAndroids2Storages.ContainsKey(composite.deviceID))
                    {
                        mAndroids2Storages.Add(composite.deviceID, storage);
                    }
                }
                lock (mStorages2Androids)
                {
                    if (!mStorages2Androids.ContainsKey(storage.name))
                    {
                        mStorages2Androids.Add(storage.name, composite);
                    }
                }
            }
        }

        /// <summary>
        /// 关联AndroidDevice和CDRomDevice
        /// </summary>
        /// <param name="composite"></param>
        /// <param name="cdrom"></param>
        public void BuildRelationship(AndroidDevice composite, CDRomDevice cdrom)
        {
            // The same first-link-wins rule for CD-ROM drives; a null handset or drive is ignored.
            if (composite != null && cdrom != null)
            {
                lock (mAndroids2CdRoms)
                {
                    if (!mAndroids2CdRoms.ContainsKey(composite.deviceID))
                    {
                        mAndroids2CdRoms.Add(composite.deviceID, cdrom);
                    }
                }
                lock (mCdRoms2Androids)
                {
                    if (!mCdRoms2Androids.ContainsKey(cdrom.name))
                    {
                        mCdRoms2Androids.Add(cdrom.name, composite);
                    }
                }
            }
        }

        public void ScanDevices(object state)
        {
            try
            {
                // Thread-pool entry point: a state that is not a ScanLevel is ignored, and
                // failures are logged so they do not end the worker.
                if (state is ScanLevel)
                {
                    this.ScanDevices((ScanLevel)state);
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Driver]", "ScanDevices Failed!!!" + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// 不销毁原始数据的前提下进行设备扫描
        /// </summary>
        /// <param name="scanLevel"></param>
        public void ScanDevicesAsync(ScanLevel scanLevel)
        {
            // Runs ScanDevices(object) on a thread-pool thread and returns at once; nothing found
            // by that scan is reported to the subscriber.
            ThreadPool.QueueUserWorkItem((WaitCallback)ScanDevices, scanLevel);
        }

        /// <summary>
        /// 不销毁原始数据的前提下进行设备扫描
        /// </summary>
        /// <param name="scanLevel"></param>
        public void ScanDevices(ScanLevel scanLevel)
        {
            // If an exception is thrown, the remaining steps are skipped and the exception is only
            // traced.
            try
            {
                // The Android scan must run first: it refills mAndroidDevices and mPhones and
                // empties the storage links. The drive scans then cluster each drive against
                // mPhones and look the matching handset up in mAndroidDevices.
                lock (mAndroidDevices) { ProcPNPUtilWithClassAndroidEnum(scanLevel); }
                lock (mStorageDevices) { GetStorageDeviceList(); }
                lock (mCdRomDevices) { GetCdRomDeviceList(); }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Driver]", e.StackTrace + e.Message);
            }
        }


        public void GetCurrentStorageDeviceSize(ref long totalSize, ref long availableFreeSize)
        {
            // Both outputs stay zero unless a connected storage drive is set and a ready drive has
            // the same root name. Sizes are read from the drive now, and free space is
            // TotalFreeSpace, which ignores per-user quotas.
            totalSize = 0;
            availableFreeSize = 0;
            if (this.mCurrentStorageDevice != null)
            {
                DriveInfo[] drivers = DriveInfo.GetDrives();
                foreach (DriveInfo driver in drivers)
                {
                    if (driver.IsReady && driver.Name.Equals(this.mCurrentStorageDevice.name))
                    {
                        totalSize = driver.TotalSize;
                        availableFreeSize = driver.TotalFreeSpace;
                        break;
                    }
                }
            }
        }

        #region private methods
        /// <summary>
        /// 设备拔出时更新设备列表.
        /// </summary>
        /// <param name="type"></param>
        private bool OnDeviceRemoveComplete(out DeviceInfo.TYPE type)
        {
            // Works by snapshot and rescan: previous entries the rescan no longer lists count as
            // removed, and the lists are rebuilt from the surviving old objects only, so anything
            // newly found is dropped. Example: before {A, B}, the rescan finds {A, C}; B becomes
            // mRemovedDevice, type is HANDSET, the result is true, and the list ends as {A}
            // holding A's old object.
            bool rest = false;
            Dictionary<string, AndroidDevice> tempAndroids;
            Dictionary<string, StorageDevice> tempStorages;
            Dictionary<string, AndroidDevice> newAndroidDevices;
            Dictionary<string, StorageDevice> newStorageDevices;
            // Both locks are held across the rescan; ScanDevices takes them again on the same
            // thread, which Monitor allows.
            lock (mAndroidDevices)
            lock (mStorageDevices)
            {
                tempAndroids = new Dictionary<string, AndroidDevice>(mAndroidDevices);
                tempStorages = new Dictionary<string, StorageDevice>(mStorageDevices);
                // Cleared before the rescan, so DetectingReusingPhysicalDevice during this event's
                // own scan sees no removal from it.
                mRemovedDevice = null;

                this.ScanDevices(ScanLevel.DeviceList);
                newAndroidDevices = new Dictionary<string, AndroidDevice>();
                newStorageDevices = new Dictionary<string, StorageDevice>();
                type = DeviceInfo.TYPE.UNKNOWN;
                foreach (KeyValuePair<string, AndroidDevice> pair in tempAndroids)
                {
                    if (mAndroidDevices.ContainsKey(pair.Key) && !newAndroidDevices.ContainsKey(pair.Key))
                    {
                        newAndroidDevices.Add(pair.Key, pair.Value);
                    }
                    else
                    {
                        // When several handsets are gone, the last one in dictionary order is
                        // kept.
                        mRemovedDevice = pair.Value;
                        type = DeviceInfo.TYPE.HANDSET;
                        rest = true;
                    }
                }
                // Rebuilding from the old objects discards the names and states the rescan just
                // wrote into new objects for the same keys.
                mAndroidDevices.Clear();
                foreach (KeyValuePair<string, AndroidDevice> pair in newAndroidDevices)
                {
                    mAndroidDevices.Add(pair.Key, pair.Value);
                }

                foreach (KeyValuePair<string, StorageDevice> pair in tempStorages)
                {
                    if (mStorageDevices.ContainsKey(pair.Key) && !newStorageDevices.ContainsKey(pair.Key))
                    {
                        newStorageDevices.Add(pair.Key, pair.Value);
                    }
                    else
                    {
                        // Drives are checked after handsets, so when both a handset and a drive
                        // vanished the reported type is USBSTORAGE.
                        type = DeviceInfo.TYPE.USBSTORAGE;
                        rest = true;
                    }
                }
                mStorageDevices.Clear();
                foreach (KeyValuePair<string, StorageDevice> pair in newStorageDevices)
                {
                    mStorageDevices.Add(pair.Key, pair.Value);
                }
            }

            return rest;
        }

        private void OnAnyDeviceChanges(out bool arrival, out bool remove, out DeviceInfo.TYPE type)
        {
            // Tries arrival first; the removal check, which rescans again, runs only when nothing
            // new appeared, and type comes from whichever check ran last.
            arrival = OnDeviceArrival(out type);
            remove = false;

            if (!arrival)
            {
                remove = OnDeviceRemoveComplete(out type);
            }
        }

        /// <summary>
        /// 设备插入时更新设备列表.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool OnDeviceArrival(out DeviceInfo.TYPE type)
        {
            // Snapshot, rescan, then keep every previous entry and add only the new keys, so
            // entries the rescan no longer finds stay listed until a removal scan. Example: before
            // {A, B}, the rescan finds {A, C}; C is added and becomes mInsertedDevice, type is
            // HANDSET, and the list ends as {A, B, C}, with A and B as their old objects.
            bool rest = false;
            Dictionary<string, AndroidDevice> tempAndroids;
            Dictionary<string, StorageDevice> tempStorages;
            lock (mAndroidDevices)
            lock (mStorageDevices)
            {
                tempAndroids = new Dictionary<string, AndroidDevice>(mAndroidDevices);
                tempStorages = new Dictionary<string, StorageDevice>(mStorageDevices);
                // Cleared before the rescan, so this event's own scan sees no insert; a
                // remove-then-insert pair reaches DetectingReusingPhysicalDevice only in a later
                // scan.
                mInsertedDevice = null;

                this.ScanDevices(ScanLevel.DeviceList);
                type = DeviceInfo.TYPE.UNKNOWN;
                foreach (KeyValuePair<string, AndroidDevice> pair in mAndroidDevices)
                {
                    if (!tempAndroids.ContainsKey(pair.Key))
                    {
                        rest = true;
                        type = DeviceInfo.TYPE.HANDSET;
                        mInsertedDevice = pair.Value;
                        tempAndroids.Add(pair.Key, pair.Value);
                    }
                }
                mAndroidDevices.Clear();
                foreach (KeyValuePair<string, AndroidDevice> pair in tempAndroids)
                {
                    mAndroidDevices.Add(pair.Key, pair.Value);
                }

                // Drives are checked after handsets, so a new drive makes the reported type
                // USBSTORAGE even when a handset also arrived.
                foreach (KeyValuePair<string, StorageDevice> pair in mStorageDevices)
                {
                    if (!tempStorages.ContainsKey(pair.Key))
                    {
                        rest = true;
                        type = DeviceInfo.TYPE.USBSTORAGE;
                        tempStorages.Add(pair.Key, pair.Value);
                    }
                }
                mStorageDevices.Clear();
                foreach (KeyValuePair<string, StorageDevice> pair in tempStorages)
                {
                    mStorageDevices.Add(pair.Key, pair.Value);
                }
            }
            return rest;
        }


        public void WifiDeviceArrival(string name, string ip, int port)
        {
            // A null name is ignored; otherwise the entry keyed by name is inserted or replaced,
            // with the nickname taken from the config value stored under that name.
            if (name == null)
            {
                return;
            }

            WifiDevice dev = new WifiDevice();
            dev.name = name;
            dev.ip = ip;
            dev.port = port;
            dev.nickName = CoreUtils.Common.Config.GetConfigValue(dev.name);

            lock (mWifiDevices)
            {
                if (mWifiDevices.ContainsKey(dev.name))
                {
                    mWifiDevices[dev.name] = dev;
                }
                else
                {
                    mWifiDevices.Add(dev.name, dev);
                }
            }
        }

        public void WifiDeviceArrival(WifiDevice device)
        {
            // Keyed by id rather than name: a null device or an empty id is ignored, and an
            // existing entry with the same id is replaced.
            if (device == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(device.id))
            {
                return;
            }
            

            lock (mWifiDevices)
            {
                if (mWifiDevices.ContainsKey(device.id))
                {
                    mWifiDevices[device.id] = device;
                }
                else
                {
                    mWifiDevices.Add(device.id, device);
                }
            }
        }

        public void ClearWifiDevices()
        {
            // Only the list is emptied; ConnectedWifiDevice and CurrentDevice keep their values.
            mWifiDevices.Clear();
        }

        public void BeginTryConnecting()
        {
            // Captures the connected handset as the target and forgets earlier insert and remove
            // events, so only changes from now on can rebind it; EndTryConnecting closes the
            // attempt.
            mInTryConnecting = true;
            mTryConnectingDevice = mCurrentAndroidDevice;
            mRemovedDevice = null;
            mInsertedDevice = null;
        }

        public void EndTryConnecting()
        {
            mInTryConnecting = false;
            mTryConnectingDevice = null;
            mRemovedDevice = null;
            mInsertedDevice = null;
        }

        public AndroidDevice GetAndroidDevice(string deviceId)
        {
            // Reads the Android list without taking its lock; returns null for a null, empty or
            // unknown id.
            if (!string.IsNullOrEmpty(deviceId) && mAndroidDevices.ContainsKey(deviceId))
            {
                return mAndroidDevices[deviceId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取光驱设备列表
        /// </summary>
        private void GetCdRomDeviceList()
        {
            // Rebuilds the CD-ROM list and its links from scratch. An exception, including the
            // indexer's KeyNotFoundException when a clustered phone has no Android entry, is
            // logged and leaves only the drives handled so far.
            try
            {
                this.mCdRomDevices.Clear();

                this.ClearCdRomRelationship();

                DriveInfo[] drivers = DriveInfo.GetDrives();
                foreach (DriveInfo driver in drivers)
                {
                    // Only ready drives count, so a CD-ROM drive with no disc is not listed.
                    if (driver.IsReady && driver.DriveType == DriveType.CDRom)
                    {
                        CDRomDevice dev = new CDRomDevice();

                        CoreUtils.DeviceMgr.Model.AndroidPhone imeiPhone = null;

                        dev.name = driver.Name;
                        dev.physicalDevice = this.GetStorageInfo(driver.Name, true);
                        // When no physical device is found, a placeholder labelled as a CD-ROM is
                        // made, with the drive name without backslashes as its alias ("F:\" gives
                        // "F:"); only a resolved CdRom model is clustered to a phone.
                        if (dev.physicalDevice == null)
                        {
                            dev.physicalDevice = new CoreUtils.DeviceMgr.Model.CdRom(null)
                            {
                                Brand = CoreUtils.Properties.ResourcesCoreUtils.DEVICE_IDENTIFY_CDROM,
                                Product = driver.Name
                            };
                            dev.physicalDevice.Alias = dev.name.Replace("\\", "");
                        }
                        else if (dev.physicalDevice is CoreUtils.DeviceMgr.Model.CdRom)
                        {
                            dev.clusterred = DeviceManager.GetInstance().Cluster(mPhones, dev.physicalDevice as CoreUtils.DeviceMgr.Model.CdRom, out imeiPhone);
                        }
                        // The display text is the CD-ROM resource label followed by the alias in
                        // parentheses, e.g. ending in "(F:)".
                        dev.displayName = string.Format("{0}({1})", CoreUtils.Properties.ResourcesCoreUtils.DEVICE_IDENTIFY_CDROM, dev.physicalDevice.Alias);
                        dev.volumeLabel = driver.VolumeLabel;
                        dev.totalSize = driver.TotalSize;
                        dev.availableFreeSpace = driver.AvailableFreeSpace;


                        if (!this.mCdRomDevices.ContainsKey(dev.name))
                        {
                            this.mCdRomDevices.Add(dev.name, dev);
                            //匹配AndroidDevice
                            if (dev.clusterred)
                            {
                                AndroidDevice android = mAndroidDevices[imeiPhone.DeviceInstanceId];
                                this.BuildRelationship(android, dev);
                                if (mCurrentAndroidDevice != null && mCurrentAndroidDevice.deviceID == android.deviceID)
                                {
                                    mCurrentCdRomDevice = dev;
                                }
                            }

                            // A rescanned drive with the same name, total size and label as the
                            // current one replaces the old object, so the current field follows
                            // fresh data.
                            if (mCurrentCdRomDevice != null && mCurrentCdRomDevice.name == dev.name && mCurrentCdRomDevice.totalSize == dev.totalSize && mCurrentCdRomDevice.volumeLabel == dev.volumeLabel)
                            {
                                mCurrentCdRomDevice = dev;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Connection]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// 获取可移动存储设备列表
        /// </summary>
        private void GetStorageDeviceList()
        {
            try
            {
                // Follows the same flow as GetCdRomDeviceList for removable drives: clear the list
                // and the storage links, fall back to a placeholder, and cluster real UsbStorage
                // models against mPhones.
                this.mStorageDevices.Clear();

                this.ClearRemovableStorageRelationship();

                DriveInfo[] drivers = DriveInfo.GetDrives();
                foreach (DriveInfo driver in drivers)
                {
                    // Only ready drives of type Removable are listed; drives that Windows reports
                    // as fixed are left out.
                    if (driver.IsReady && driver.DriveType == DriveType.Removable)
                    {
                        StorageDevice dev = new StorageDevice();
                        CoreUtils.DeviceMgr.Model.AndroidPhone imeiPhone = null;

                        dev.name = driver.Name;
                        dev.physicalDevice = this.GetStorageInfo(driver.Name, false);
                        if (dev.physicalDevice == null)
                        {
                            dev.physicalDevice = new CoreUtils.DeviceMgr.Model.UsbStorage(null)
                            {
                                Brand = CoreUtils.Properties.ResourcesCoreUtils.DEVICE_IDENTIFY_STORAGE,
                                Product = driver.Name
                            };
                            // The alias is the drive name without backslashes, so "E:\" shows as
                            // "E:".
                            dev.physicalDevice.Alias = dev.name.Replace("\\", "");
                        }
                        else if (dev.physicalDevice is CoreUtils.DeviceMgr.Model.UsbStorage)
                        {

                            dev.clusterred = DeviceManager.GetInstance().Cluster(mPhones, dev.physicalDevice as CoreUtils.DeviceMgr.Model.UsbStorage, out imeiPhone);
                        }
                        dev.displayName = string.Format("{0}({1})", CoreUtils.Properties.ResourcesCoreUtils.DEVICE_IDENTIFY_STORAGE, dev.physicalDevice.Alias);
                        dev.volumeLabel = driver.VolumeLabel;
                        dev.totalSize = driver.TotalSize;
                        dev.availableFreeSpace = driver.AvailableFreeSpace;

                        if (!this.mStorageDevices.ContainsKey(dev.name))
                        {
                            this.mStorageDevices.Add(dev.name, dev);
                            // The drive belongs to a phone, so it is linked to that phone's
                            // handset entry, and becomes the current storage when that handset is
                            // connected; this restores the link the Android scan emptied.
                            if (dev.clusterred)
                            {
                                AndroidDevice android = mAndroidDevices[imeiPhone.DeviceInstanceId];
                                this.BuildRelationship(android, dev);
                                if (mCurrentAndroidDevice != null && mCurrentAndroidDevice.deviceID == android.deviceID)
                                {
                                    mCurrentStorageDevice = dev;
                                }
                            }

                            // The same drive rescanned (same name, size and label) replaces the
                            // current storage object.
                            if (mCurrentStorageDevice != null && mCurrentStorageDevice.name == dev.name && mCurrentStorageDevice.totalSize == dev.totalSize && mCurrentStorageDevice.volumeLabel == dev.volumeLabel)
                            {
                                mCurrentStorageDevice = dev;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[Connection]", e.Message + e.StackTrace);
            }
        }

        private void ProcPNPUtilWithClassAndroidEnum(ScanLevel passLevel)
        {
            // Rebuilds mAndroidDevices and mPhones from the USB device ids present now, keeping a
            // copy of the old list for the rebinding check at the end. Storage links are emptied
            // here, so GetStorageDeviceList must run afterwards to relink drives, as ScanDevices
            // does.
            List<string> listConnected = DeviceHelper.ListUsbDevices();
            Dictionary<string, AndroidDevice> listOriginAndroidDevice = new Dictionary<string, AndroidDevice>(this.mAndroidDevices);
            ClearRemovableStorageRelationship();
            mAndroidDevices.Clear();
            mPhones.Clear();

            Dictionary<string, DeviceProperties> propertiesById = CoreUtils.DeviceMgr.Utility.DeviceHelper.GetDevicePropertiesList();
            foreach (var deviceId in listConnected)
            {
                    if (!string.IsNullOrEmpty(deviceId))
                    {
                        #region generator
                        AndroidDevice android = null;
                        CoreUtils.DeviceMgr.Model.Device info = null;
                        // The connected handset keeps its object, with display name and
                        // ever-connected flag refreshed, so references to it held elsewhere stay
                        // valid.
                        if (this.mCurrentAndroidDevice != null && this.mCurrentAndroidDevice.deviceID == deviceId)
                        {
                            info = mCurrentAndroidDevice.physicalDevice;
                            mCurrentAndroidDevice.displayName = info.DisplayName;//更新DisplayName
                            // The flag is true when a non-empty config value exists under the
                            // device name followed by "_ever".
                            mCurrentAndroidDevice.isEverSuccessConnected = !string.IsNullOrEmpty(CoreUtils.Common.Config.GetConfigValue(info.DeviceName + "_ever"));
                            android = mCurrentAndroidDevice;
                        }
                        else if (DeviceManager.GetInstance().SearchPhone(deviceId, out info))
                        {
                            // Known models become HANDSET entries; a match that is not an
                            // AndroidPhone gives no entry and does not fall through to the
                            // property check.
                            if (info is CoreUtils.DeviceMgr.Model.AndroidPhone)
                            {
                                bool iEverConnected = !string.IsNullOrEmpty(CoreUtils.Common.Config.GetConfigValue(info.DeviceName + "_ever"));
                                android = new AndroidDevice
                                {
                                    deviceID = deviceId,
                                    displayName = info.DisplayName,
                                    name = info.DeviceName,
                                    nickName = CoreUtils.Common.Config.GetConfigValue(info.DeviceName),
                                    adbName = null,
                                    physicalDevice = info,
                                    Type = DeviceInfo.TYPE.HANDSET,
                                    isEverSuccessConnected = iEverConnected
                                };
                            }
                        }
                        else if (propertiesById != null && propertiesById.ContainsKey(deviceId))
                        {
                            var properties = propertiesById[deviceId];
                            if (properties != null)
                            {
                                // Unknown devices are still listed when their properties show ADB
                                // debugging enabled, as a generic "android-device" model named by
                                // DeviceHelper.GetName.
                                if (properties.isAdbDebugEnabled)
                                {
                                    info = DeviceManager.GetInstance().GenerateDevice("android-device");
                                    if (info == null)
                                    {
                                        // No device table yet: a plain device, as padXXXby2DeviceMap does.
                                        info = new CoreUtils.DeviceMgr.Model.Device();
                                        info.ProductId = "android-device";
                                    }
                                    if (info != null)
                                    {
                                        info.DeviceInstanceId = deviceId;
                                        info.DeviceName = DeviceHelper.GetName(deviceId);
                                        bool iEverConnected = !string.IsNullOrEmpty(CoreUtils.Common.Config.GetConfigValue(info.DeviceName + "_ever"));
                                        android = new AndroidDevice
                                        {
                                            deviceID = deviceId,
                                            displayName = info.DisplayName,
                                            name = info.DeviceName,
                                            nickName = CoreUtils.Common.Config.GetConfigValue(info.DeviceName),
                                            adbName = null,
                                            physicalDevice = info,
                                            Type = DeviceInfo.TYPE.HANDSET,
                                            isEverSuccessConnected = iEverConnected
                                        };
                                    }
                                }
                            }
                        }
                        else
                        {
                            LogEx.TRACE("[APP]", "list doesn't contains this deviceid=" + deviceId);
                        }

                        #endregion
                        // An id already listed keeps its first entry. Only AndroidPhone models go
                        // into mPhones, so generic entries are not in the list that Cluster
                        // searches. Each listed handset is offered to UpdateConnectingInfo.
                        if (android != null)
                        {
                            if (!this.mAndroidDevices.ContainsKey(android.deviceID))
                            {
                                this.mAndroidDevices.Add(android.deviceID, android);
                            }
                            if (info is CoreUtils.DeviceMgr.Model.AndroidPhone)
                            {
                                mPhones.Add(info as CoreUtils.DeviceMgr.Model.AndroidPhone);
                            }

                            UpdateConnectingInfo(android);
                        }
                    }
            }
            // A snapshot of the entries so far; ADB-only handsets and emulators added below are
            // not in it.
            List<AndroidDevice> listNowAndroidDevice = GetAndroidDevices(false);//等价于this.mAndroidDevices.Keys.ToList<string>()


            switch (passLevel)
            {
                // DeviceList sets adb names from device ids without asking ADB, so State is not
                // updated; DeviceListWithState queries ADB's device list and sets both names and
                // states.
                case ScanLevel.DeviceList:
                    {
                        if (mAndroidDevices != null)
                        {
                            UpdateAndroidAdbNames(ref listNowAndroidDevice);
                        }
                        break;
                    }
                case ScanLevel.DeviceListWithState:
                    {
                        var devList2 = ConnectionMgr.GetInstance().GetAdbDeviceMgr().GetAvailableDevices();
                        // A null ADB list skips the matching, leaving the names and states the new
                        // entries were created with.
                        if (devList2 != null && mAndroidDevices != null)
                        {
                            _MatchingStateBothSerialNumAndAdbName(ref listNowAndroidDevice, ref devList2);
                        }
                        break;
                    }
            }
            // Compares the old and new lists so that a connection target that came back under
            // another instance id can be rebound.
            _ForceInitingDeviceState(ref listOriginAndroidDevice, ref mAndroidDevices);
        }

        private void CheckConnectingReuseStat()
        {
        }

        /// <summary>
        /// 更新正在连接的设备对应的两个属性：mTryingDevice 和 mConnectedDevice
        /// </summary>
        /// <param name="device"></param>
        private void UpdateConnectingInfo(AndroidDevice device)
        {
            // Acts only during a connection attempt. Case 1.1: same instance id, so the target
            // becomes the freshly built object. Case 1.2: a different id but the same non-empty
            // GetName value. Either way ConnectedAndroidDevice is set, which updates the ADB work
            // device; its storage lookup finds nothing yet because this scan emptied the links,
            // and GetStorageDeviceList restores the current storage if the drive clusters to this
            // handset.
            if (mInTryConnecting)
            {
                if (mTryConnectingDevice != null && mTryConnectingDevice.deviceID == device.deviceID)
                {
                    mTryConnectingDevice = device;
                    ConnectedAndroidDevice = device;
                    LogEx.TRACE("[Connection]", "Case 1.1");
                    return;
                }
                if (mTryConnectingDevice != null && device != null)
                {
                    string name1 = DeviceHelper.GetName(mTryConnectingDevice.deviceID);
                    string name2 = DeviceHelper.GetName(device.deviceID);
                    if (!string.IsNullOrEmpty(name1) && !string.IsNullOrEmpty(name2))
                    {
                        if (name1 == name2)
                        {
                            mTryConnectingDevice = device;
                            ConnectedAndroidDevice = device;
                            LogEx.TRACE("[Connection]", "Case 1.2");
                            return;
                        }
                    }
                }
            }
        }

        private void DetectingReusingPhysicalDevice(ref Dictionary<string, AndroidDevice> mapOfAndroidDevices_orig, ref Dictionary<string, AndroidDevice> mapOfAndroidDevices_now)
        {
            // Acts only during an attempt. First check: the list size is unchanged and exactly one
            // id was swapped for another with the target's GetVid value, so the new entry becomes
            // the target (case 2.1) and the method goes on. Second check: a recorded removed and
            // inserted pair with the target's value makes the inserted handset the target (case
            // 2.2).
            if (mInTryConnecting && mTryConnectingDevice != null)
            {
                string vid1 = DeviceHelper.GetVid(mTryConnectingDevice.deviceID);
                if (mapOfAndroidDevices_orig.Count == mapOfAndroidDevices_now.Count)
                {
                    AndroidDevice android = SearchSameDeviceFromMonitor(ref mapOfAndroidDevices_orig, ref mapOfAndroidDevices_now);
                    if (android != null)
                    {
                        string vid2 = DeviceHelper.GetVid(android.deviceID);
                        if (!string.IsNullOrEmpty(vid1) && !string.IsNullOrEmpty(vid2))
                        {
                            if (vid1 == vid2)
                            {
                                mTryConnectingDevice = android;
                                ConnectedAndroidDevice = android;
                                LogEx.TRACE("[Connection]", "Case 2.1");
                            }
                        }
                    }
                }

                // The arrival and removal handlers reset their own marker before scanning, so both
                // are set only during a scan started elsewhere, such as ScanDevices or
                // GetAndroidDevices(true).
                if (mRemovedDevice != null && mInsertedDevice != null)
                {
                    string vidRem = DeviceHelper.GetVid(mRemovedDevice.deviceID);
                    string vidIns = DeviceHelper.GetVid(mInsertedDevice.deviceID);
                    if (!string.IsNullOrEmpty(vidRem) && !string.IsNullOrEmpty(vidIns) && !string.IsNullOrEmpty(vid1))
                    {
                        if (vidRem == vidIns && vid1 == vidIns)
                        {
                            mTryConnectingDevice = mInsertedDevice;
                            ConnectedAndroidDevice = mInsertedDevice;
                            LogEx.TRACE("[Connection]", "Case 2.2");
                            return;
                        }
                    }
                }
            }
        }

        private void _MatchingStateBothSerialNumAndAdbName(ref List<AndroidDevice> listNowAndroidDevice, ref List<DeviceInfo> devList2)
        {
#region 大哥大只有1个
            // With exactly one handset and one ADB entry that is a handset, the two are paired
            // without comparing names, and the method returns, skipping the emulator and
            // unmatched-entry pass below.
            if (listNowAndroidDevice.Count == 1 && devList2.Count == 1)
            {
                var lonelyAdbInfo = devList2[0];
                if (lonelyAdbInfo.Type == DeviceInfo.TYPE.HANDSET)
                {
                    listNowAndroidDevice[0].adbName = lonelyAdbInfo.Name;
                    listNowAndroidDevice[0].State = lonelyAdbInfo.State;
                    return;
                }
            }
#endregion

#region 遍历 大哥大, 更新标志位.
            foreach (var nowDev in listNowAndroidDevice)
            {
                // The ADB name comes from the device id; when that fails, the GetName value is
                // used, and an alias with underscores turned into spaces is also tried, so "AB_12"
                // also matches "AB 12".
                var adbName = CoreUtils.DeviceMgr.Utility.DeviceHelper.GetADBNameByDeviceId(nowDev.deviceID);

                var alias = adbName;
                if (string.IsNullOrEmpty(adbName))
                {
                    LogEx.EXCEPT("[ADB]", "Get adbName failed by DeviceId, return null, replace it by SN!");
                    adbName = CoreUtils.DeviceMgr.Utility.DeviceHelper.GetName(nowDev.deviceID);
                    if (adbName.Contains("_"))
                    {
                        LogEx.TRACE("[ADB]", string.Format("The device SN \"{0}\" contains \"_\", will replace by \" \".", adbName));
                        alias = adbName.Replace("_", " ");
                    }
                    else
                    {
                        alias = adbName;
                    }
                }
                
                // Matching against each ADB entry is case-insensitive, raw name first, then alias;
                // the first hit sets the state, the stored adbName and the entry's matched flag.
                // With no hit the state is NOTSET and the raw name stays stored.
                var state = DeviceInfo.STATE.NOTSET;
                nowDev.adbName = adbName;
                foreach (var devInfoWithAdbInfo in devList2)
                {
                    if (devInfoWithAdbInfo.Name.ToLower() == adbName.ToLower())
                    {
                        state = devInfoWithAdbInfo.State;
                        nowDev.adbName = adbName;
                        devInfoWithAdbInfo.isMatchCompositeDevice = true;
                        break;
                    }
                    else if (devInfoWithAdbInfo.Name.ToLower() == alias.ToLower())
                    {
                        state = devInfoWithAdbInfo.State;
                        nowDev.adbName = alias;
                        devInfoWithAdbInfo.isMatchCompositeDevice = true;
                        break;
                    }

                }
                nowDev.State = state;
            }
#endregion
            #region 顺便处理deviceList中存在只有simulator 和 没有被容纳的adb.
            // Emulators always get an entry; handsets ADB lists but no USB device matched get a
            // generic one. Both are skipped when their key is already listed.
            for (int i = 0; i < devList2.Count; i++)
            {
                var thisDeviceInfo = devList2[i];
                if (thisDeviceInfo.Type == DeviceInfo.TYPE.EMULATOR)
                {
                    padXXXby2DeviceMapOnlyClass(thisDeviceInfo);
                }
                else if (!thisDeviceInfo.isMatchCompositeDevice)
                {
                    if (thisDeviceInfo.Type == DeviceInfo.TYPE.HANDSET)
                    {
                        padXXXby2DeviceMap(thisDeviceInfo);
                    }
                }
            }
#endregion
        }

        private void UpdateAndroidAdbNames(ref List<AndroidDevice> listNowAndroidDevice)
        {
            // Used at the DeviceList level: sets each handset's adbName from its device id, falls
            // back to the GetName value without the underscore alias, and leaves State untouched.
            foreach (AndroidDevice newDevice in listNowAndroidDevice)
            {
                string adbName = DeviceHelper.GetADBNameByDeviceId(newDevice.deviceID);
                if (string.IsNullOrEmpty(adbName))
                {
                    LogEx.EXCEPT("[ADB]", "Get adbName failed by DeviceId, return null, replace it by SN!");
                    adbName = DeviceHelper.GetName(newDevice.deviceID);
                }
                newDevice.adbName = adbName;
            }
        }

        public bool MapDevices(ref AndroidDevice androidDevice)
        {
            // Matches one handset against ADB's current list without rescanning. The one-and-one
            // shortcut pairs them directly; otherwise the handset's existing adbName, then its
            // underscore-to-space alias, is compared case-insensitively, so adbName must already
            // be set. Returns true on a match; a null or empty ADB list or no match gives false,
            // leaving State unchanged.
            if (androidDevice == null)
            {
                return false;
            }

            List<AndroidDevice> listNowAndroidDevice = GetAndroidDevices(false);
            List<DeviceInfo> adbDevices = ConnectionMgr.GetInstance().GetAdbDeviceMgr().GetAvailableDevices();
            if (adbDevices == null)
            {
                return false;
            }
            if (listNowAndroidDevice.Count == 1 && adbDevices.Count == 1 && adbDevices[0].Type == DeviceInfo.TYPE.HANDSET)
            {
                androidDevice.adbName = adbDevices[0].Name;
                androidDevice.State = adbDevices[0].State;
                return true;
            }

            if (adbDevices.Count > 0)
            {
                string adbName = androidDevice.adbName;
                string alias = androidDevice.adbName;
                if (adbName.Contains("_"))
                {
                    LogEx.TRACE("[ADB]", string.Format("The device SN \"{0}\" contains \"_\", will replace by \" \".", adbName));
                    alias = adbName.Replace("_", " ");
                }

                var state = androidDevice.State;
                bool matched = false;
                foreach (var devInfoWithAdbInfo in adbDevices)
                {
                    if (devInfoWithAdbInfo.Name.ToLower() == adbName.ToLower())
                    {
                        state = devInfoWithAdbInfo.State;
                        androidDevice.adbName = adbName;
                        matched = true;
                        break;
                    }
                    else if (devInfoWithAdbInfo.Name.ToLower() == alias.ToLower())
                    {
                        state = devInfoWithAdbInfo.State;
                        androidDevice.adbName = alias;
                        matched = true;
                        break;
                    }
                }
                androidDevice.State = state;
                return matched;
            }
            return false;
        }

        private void _ForceInitingDeviceState(ref Dictionary<string, AndroidDevice> androidDevices_orig, ref Dictionary<string, AndroidDevice> androidDevices_now)
        {
            // Only hands both lists to the rebinding check.
            DetectingReusingPhysicalDevice(ref androidDevices_orig, ref androidDevices_now);
        }

        /// <summary>
        /// 初始化光驱与AndroidDevice的关联
        /// </summary>
        private void ClearCdRomRelationship()
        {
            // Run before each CD-ROM rescan so links to drives no longer present do not survive.
            this.mCdRoms2Androids.Clear();
            this.mAndroids2CdRoms.Clear();
        }

        /// <summary>
        /// 初始化存储盘与AndroidDevice的关联
        /// </summary>
        private void ClearRemovableStorageRelationship()
        {
            // Run by both the Android scan and the storage scan; the storage scan rebuilds the
            // links afterwards.
            this.mAndroids2Storages.Clear();
            this.mStorages2Androids.Clear();
        }

        private void padXXXby2DeviceMap(DeviceInfo devInfoWithAdbInfo)
        {
            // Builds a handset entry for a device ADB lists but no USB device matched. Brand and
            // model come from ADB, and the ADB name serves as deviceID, name, adbName and key. The
            // display text is "Brand Model", the entry is marked as ever connected, it is not
            // added to mPhones, and an existing key is not overwritten.
            if (mAndroidDevices == null)
            {
                mAndroidDevices = new Dictionary<string, AndroidDevice>();
            }
            ConnectionMgr.GetInstance().GetAdbDeviceMgr().GetModelBrand(devInfoWithAdbInfo.Name, ref devInfoWithAdbInfo.Model, ref devInfoWithAdbInfo.Brand);
            CoreUtils.DeviceMgr.Model.Device device = null;
            device = DeviceManager.GetInstance().GenerateDevice("android-device");
            if (device == null)
            {
                device = new CoreUtils.DeviceMgr.Model.Device();
                device.ProductId = "android-device";

            }
            device.Brand = devInfoWithAdbInfo.Brand;
            device.Product = devInfoWithAdbInfo.Model;

            AndroidDevice anotherDevice = new AndroidDevice
            {
                name = devInfoWithAdbInfo.Name,
                nickName = CoreUtils.Common.Config.GetConfigValue(devInfoWithAdbInfo.Name),
                displayName = string.Format("{0} {1}", device.Brand, device.Product),
                deviceID = devInfoWithAdbInfo.Name,
                Type = devInfoWithAdbInfo.Type,
                State = devInfoWithAdbInfo.State,
                adbName = devInfoWithAdbInfo.Name,
                physicalDevice = device,
                isEverSuccessConnected = true
            };

            if (!mAndroidDevices.ContainsKey(anotherDevice.deviceID))
            {
                mAndroidDevices.Add(anotherDevice.deviceID, anotherDevice);
            }
        }

        private void padXXXby2DeviceMapOnlyClass(DeviceInfo devInfoWithAdbInfo)
        {
            if (mAndroidDevices == null)
            {
                mAndroidDevices = new Dictionary<string, AndroidDevice>();
            }

            // Emulators use a generated "google-sdk" model, or a Google/SDK placeholder when none
            // is generated; the entry is keyed by the ADB name, typed EMULATOR and shown as "SDK".
            var trueFalcon = CoreUtils.DeviceMgr.DeviceManager.GetInstance().GenerateDevice("google-sdk");
            if (trueFalcon == null)
            {
                trueFalcon = new CoreUtils.DeviceMgr.Model.Device();
                trueFalcon.ProductId = "google-sdk";
                trueFalcon.Brand = "Google";
                trueFalcon.Product = "SDK";
            }
            AndroidDevice anotherDevice = new AndroidDevice
            {
                name = devInfoWithAdbInfo.Name,
                nickName = CoreUtils.Common.Config.GetConfigValue(devInfoWithAdbInfo.Name),
                displayName = "SDK",
                deviceID = devInfoWithAdbInfo.Name,
                Type = DeviceInfo.TYPE.EMULATOR,
                State = devInfoWithAdbInfo.State,
                adbName = devInfoWithAdbInfo.Name,
                physicalDevice = trueFalcon,
                isEverSuccessConnected = true
            };

            if (!mAndroidDevices.ContainsKey(anotherDevice.deviceID))
            {
                mAndroidDevices.Add(anotherDevice.deviceID, anotherDevice);
            }
        }

        /// <summary>
        /// 获取U盘或者存储卡的信息
        /// </summary>
        /// <param name="logicalDiskName"></param>
        /// <param name="includeChild"></param>
        /// <returns></returns>
        private CoreUtils.DeviceMgr.Model.Device GetStorageInfo(string logicalDiskName, bool includeChild)
        {
            // Maps a logical drive such as "E:\" to its physical device, then looks that up. When
            // the lookup fails but still yields a device, maker, brand, product and a
            // backslash-free alias are copied from the physical device; when it succeeds, only the
            // alias is set, unchanged. DeviceName becomes the drive name either way. The result is
            // null when a step gives no device, and callers then build a placeholder.
            CoreUtils.DeviceMgr.Model.Device device = null;
            CoreUtils.DeviceMgr.Model.Device physical = DeviceHelper.GetPhysicalDeviceByDiskName(logicalDiskName, includeChild);

            if (physical != null)
            {
                if (!DeviceManager.GetInstance().SearchStorage(physical.DeviceInstanceId, includeChild, out device))
                {
                    if (device != null)
                    {
                        device.Manifactor = physical.Manifactor;
                        device.Brand = physical.Manifactor;
                        device.Product = physical.Product;
                        device.Alias = physical.DeviceName.Replace("\\", "");
                        device.DeviceName = logicalDiskName;
                    }
                }
                else
                {
                    if (device != null)
                    {
                        device.Alias = physical.DeviceName;
                        device.DeviceName = logicalDiskName;
                    }
                }
            }
            return device;
        }

        /// <summary>
        /// !!!!!!不能完全信任设备ID和驱动设备之间的关系，在插拔时，会出现简换.!!!!!!!!
        /// </summary>
        /// <param name="originDevices"></param>
        /// <param name="currentDevices"></param>
        /// <returns></returns>
        private AndroidDevice SearchSameDeviceFromMonitor(ref Dictionary<string, AndroidDevice> originDevices, ref Dictionary<string, AndroidDevice> currentDevices)
        {
            // Finds a single swapped entry between two lists of equal size: sameList collects the
            // ids present in both, and when exactly one is missing, the first old-only and first
            // new-only entries are compared by GetVid. Example: old {A, B}, new {A, C}; sameList
            // is [A], 1 equals 2 - 1, so B and C are compared and C is returned if their values
            // match. Returns null in every other case.
            if (originDevices.Count == currentDevices.Count)
            {
                List<AndroidDevice> tmpDevices = new List<AndroidDevice>(originDevices.Values);
                List<AndroidDevice> tmpDevices2 = new List<AndroidDevice>(currentDevices.Values);
                List<string> sameList = new List<string>();
                for (int i = 0; i < originDevices.Count; i++)
                {
                    for (int j = 0; j < currentDevices.Count; j++)
                    {
                        if (tmpDevices[i].deviceID == tmpDevices2[j].deviceID)
                        {
                            if (sameList.Contains(tmpDevices[i].deviceID))
                            {
                                break;
                            }
                            else
                            {
                                sameList.Add(tmpDevices[i].deviceID);
                                break;
                            }
                        }
                    }
                }

                if (sameList.Count == currentDevices.Count - 1)
                {
                    AndroidDevice first = null;
                    for (int i = 0; i < originDevices.Count; i++)
                    {
                        if (!sameList.Contains(tmpDevices[i].deviceID))
                        {
                            first = tmpDevices[i];
                            break;
                        }
                    }

                    AndroidDevice second = null;
                    for (int i = 0; i < currentDevices.Count; i++)
                    {
                        if (!sameList.Contains(tmpDevices2[i].deviceID))
                        {
                            second = tmpDevices2[i];
                            break;
                        }
                    }

                    if (first != null && second != null)
                    {
                        string vid1 = DeviceHelper.GetVid(first.deviceID);
                        string vid2 = DeviceHelper.GetVid(second.deviceID);
                        if (vid1 != null && vid2 != null)
                        {
                            if (vid1 == vid2)
                            {
                                return second;
                            }
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Lays out one auto-sized label in a 130x19 client area; the constructor's own sizing
        /// makes the window 1x1.
        /// </summary>
        private void InitializeComponent()
        {
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch
            // 
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.AutoSize = true;
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.Location = new System.Drawing.Point(8, 5);
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.Name = "IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch";
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.Size = new System.Drawing.Size(119, 12);
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.TabIndex = 0;
            this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch.Text = "Message Only Window";
            // 
            // DeviceMonitor
            // 
            this.ClientSize = new System.Drawing.Size(130, 19);
            this.Controls.Add(this.IfYouAreSeeingThisYouAreHackingOurSystemIWillKickYourAssYouSonOfBitch);
            this.Name = "DeviceMonitor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
