/*
 * Connects the form to a USB handset, emulator, Wi-Fi device or USB storage device, and routes the
 * outcome to the welcome view. ReconnectToDevice is the entry point. Under a non-blocking monitor
 * it binds the adb work device, moves the welcome view to its connecting screen and calls
 * ConnectToDevice. It then turns the returned ConnectionResult into a view update or an error
 * report. ConnectToDevice picks its path from GetCurrentDeviceType; for handsets it runs
 * InstallAndLaunchDaemon, which installs and starts the device-side package through StartDaemon,
 * and then CreateSystemConnection subscribes OnSystemNotification. USB arrival and removal
 * handling and RefreshDeviceList share the mUsbEventObject lock, and the Relay helpers post named
 * operations back to the form through RelayMsgToForm.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CoreUtils.Common;
using CoreUtils.DeviceMgr;
using CoreUtils.DeviceMgr.Utility;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Adapter.SystemNotification;
using DALMEVIA.PCSuit.View.Welcome;
using DALMEVIA.PCSuit.View.Toolbar;
using ApkTaskLib;
using DeviceDiagnostics;
using PhoneSystem;

namespace DALMEVIA.PCSuit
{
    public partial class MainForm : Form, IToolbarImp
    {
        /// <summary>
        /// Notification type codes matched in OnSystemNotification; any other type is ignored
        /// there.
        /// </summary>
        private const int SYSTEM_NOTIFY_TYPE_SMS = 11;

        private const int SYSTEM_NOTIFY_TYPE_HEART_BEAT = 10001;

        #region device handle

        /// <summary>
        /// The attempt runs only when the mConnectMutexObject monitor can be taken within one
        /// millisecond. A call that overlaps an attempt already in progress just traces enter and
        /// leave and does nothing else. callbackArgs is used only to pass an error code to
        /// ReportConnectionError.
        /// </summary>
        private void ReconnectToDevice(object callbackArgs)
        {
            LogEx.TRACE("[Connection]", "ENTER: ReconnectToDevice");
            // The finally block below releases the monitor only on this branch, where it was
            // actually taken.
            if (Monitor.TryEnter(mConnectMutexObject, 1))
            {
                try
                {
                    // Nothing happens until the welcome view exists. The component is read once,
                    // and every later branch compares against that snapshot even after
                    // RelayWelcomeView changes the screen.
                    if (ViewFactory.WelcomeView != null)
                    {
                        WelcomeComponent currentComponent = WelcomeView.CurrentComponent;
                        // A USB Android device with no adb work device yet is bound first. When a
                        // work device is already set, binding is skipped and the attempt goes on
                        // with it.
                        if (mDeviceMonitor.ConnectedAndroidDevice != null
                            && mDeviceMgr.GetWorkDevice() == null)
                        {
                            //Set adb name
                            if (string.IsNullOrEmpty(mDeviceMonitor.ConnectedAndroidDevice.adbName))
                            {
                                // An empty adb name falls back to the device name, so
                                // SetWorkDevice always receives a non-empty key.
                                mDeviceMonitor.ConnectedAndroidDevice.adbName
                                    = mDeviceMonitor.ConnectedAndroidDevice.name;
                            }
                            bool ok = mDeviceMgr.SetWorkDevice(
                                mDeviceMonitor.ConnectedAndroidDevice.adbName);
                            // On the device selector, a failed bind waits three seconds and asks
                            // the monitor to map the device under another name. Success replaces
                            // the connected device and lets the attempt continue; failure shows an
                            // error screen and stops.
                            if (!ok && currentComponent == WelcomeComponent.DeviceSelector)
                            {
                                Thread.Sleep(3000);
                                //try to map with other name
                                AndroidDevice ad = mDeviceMonitor.ConnectedAndroidDevice;
                                // MapDevices may rewrite ad through ref, and the result is stored
                                // back only when it returns true. On failure the device ID is
                                // tested in order: Moto driver error, Huawei storage, then
                                // Foxconn. Each of these gets its own screen, and any other device
                                // goes to the connection guide.
                                if (mDeviceMonitor.MapDevices(ref ad))
                                {
                                    mDeviceMonitor.ConnectedAndroidDevice = ad;
                                }
                                else
                                {
                                    //Illegal moto device found
                                    if (DeviceHelper.IsMotoDriverError(mDeviceMonitor.ConnectedAndroidDevice.deviceID))
                                    {
                                        RelayStateChange(MainFormState.Offline);
                                        ViewFactory.WelcomeView.ProcessResponse(Response.CreateNormalResponse(
                                           "motodrivererror",
                                           null));
                                    }
                                    else if (DeviceHelper.IsHuaWeiStorage(mDeviceMonitor.ConnectedAndroidDevice.deviceID))
                                    {
                                        RelayStateChange(MainFormState.Offline);
                                        ViewFactory.WelcomeView.ProcessResponse(Response.CreateNormalResponse(
                                           "huaweistorage",
                                           null));
                                    }
                                    //Fox device
                                    else if (DeviceHelper.IsFoxconnDevice(mDeviceMonitor.ConnectedAndroidDevice.deviceID))
                                    {
                                        // For a Foxconn device the CD-ROM autorun is started from
                                        // the device selector while WelcomeView.IsCdromHasRun is
                                        // false. Once it is true, the connection guide is shown
                                        // instead.
                                        if (!WelcomeView.IsCdromHasRun)
                                        {
                                            RelayStateChange(MainFormState.Offline);
                                            RelayWelcomeView(WelcomeComponent.DeviceSelector);
                                            WelcomeView.StartupCdromAutoRun();
                                        }
                                        else
                                        {
                                            RelayStateChange(MainFormState.ConnectGuide);
                                            RelayWelcomeView(WelcomeComponent.ConnectionGuide);
                                        }
                                    }
                                    else if (ViewFactory.WelcomeView != null)
                                    {
                                        RelayStateChange(MainFormState.ConnectGuide);
                                        RelayWelcomeView(WelcomeComponent.ConnectionGuide);
                                    }
                                    else
                                    {
                                        RelayStateChange(MainFormState.Offline);
                                        RelayWelcomeView(WelcomeComponent.DeviceSelector);
                                    }
                                    // Every unmapped device logs DEVICE_NOT_RECOGNIZED before the
                                    // early return, whichever screen was chosen. The finally block
                                    // still releases the monitor on this return.
                                    LogNewConnectFailure(
                                        FailReason.DEVICE_NOT_RECOGNIZED,
                                        mDeviceMonitor.ConnectedAndroidDevice.Type);
                                    return;
                                }
                            }
                            // On the connection guide a failed bind is not retried. The view gets
                            // an "openconnection" error, and the failure reason depends on the
                            // driver install state; only USB_NODEBUG is also written to the
                            // connect-rate log.
                            if (!ok && currentComponent == WelcomeComponent.ConnectionGuide)
                            {
                                ViewFactory.WelcomeView.ProcessResponse(Response.CreateErrorResponse(
                                    "openconnection", null));
                                InstallState driverInstallState = WelcomeView.DriverInstallState;
                                if (driverInstallState == InstallState.USB_NODEBUG)
                                {
                                    LogNewConnectFailure(FailReason.USB_NODEBUG,
                                        mDeviceMonitor.ConnectedAndroidDevice.Type);
                                    LogConnectRate(false, true, FailReason.USB_NODEBUG);
                                }
                                else
                                {
                                    LogNewConnectFailure(
                                        FailReason.ADB_NO_PERMISSION,
                                        mDeviceMonitor.ConnectedAndroidDevice.Type);
                                }
                                return;
                            }
                        }
                        // Whether the Wi-Fi device came from a list is captured before connecting,
                        // because it decides which welcome-view callback receives the result.
                        WifiDevice ewd = mDeviceMonitor.ConnectedWifiDevice;
                        bool isFromWifiList = false;
                        if (ewd != null)
                        {
                            isFromWifiList = ewd.isFromList;
                        }
                        // Only these three screens switch to the Connecting screen first. A USB
                        // storage device skips this step, since ConnectToDevice treats storage as
                        // connected without any setup. GetCurrentDeviceType also refreshes
                        // mCurrentDevice here.
                        if (currentComponent == WelcomeComponent.DeviceSelector
                            || currentComponent == WelcomeComponent.ConnectionModeSelector
                            || currentComponent == WelcomeComponent.MountGuide)
                        {
                            if (GetCurrentDeviceType() != DeviceInfo.TYPE.USBSTORAGE)
                            {
                                RelayWelcomeView(WelcomeComponent.Connecting);
                            }
                        }

                        // The connect attempt runs only from these screens, so from any other
                        // screen the method returns without connecting. mDeviceEverConnected
                        // becomes isReconnect, so any attempt after an earlier one reached the
                        // handset or Wi-Fi setup tears the previous network down first.
                        if ((currentComponent == WelcomeComponent.DeviceSelector
                            || currentComponent == WelcomeComponent.ConnectionModeSelector
                            || currentComponent == WelcomeComponent.ConnectionGuide
                            || currentComponent == WelcomeComponent.MountGuide
                            || currentComponent == WelcomeComponent.Connecting
                            || currentComponent == WelcomeComponent.WifiGuide
                            || currentComponent == WelcomeComponent.AndroidDeviceViewer))
                        {
                            RelayStateChange(MainFormState.Connecting);
                            ConnectionResult cr = ConnectToDevice(mDeviceEverConnected);
                            // Devices from the Wi-Fi list report only success or failure to
                            // OnWifiConnectResult. The detailed per-result handling below applies
                            // to all other devices.
                            if (isFromWifiList)
                            {
                                if (cr == ConnectionResult.OK)
                                {
                                    ViewFactory.WelcomeView.OnWifiConnectResult(true, ewd);
                                }
                                else
                                {
                                    ViewFactory.WelcomeView.OnWifiConnectResult(false, ewd);
                                }
                            }
                            else
                            {
                                if (cr == ConnectionResult.OK)
                                {
                                    // A success resets the retry display with error code 0 before
                                    // NotifyConnectionReady runs.
                                    ViewFactory.WelcomeView.OnConnectRetryResult(true, 0);
                                    NotifyConnectionReady(null);
                                }
                                else if (cr == ConnectionResult.OFFLINE)
                                {
                                    // An offline device marks the view as entered from offline and
                                    // sends the user to the connection guide instead of reporting
                                    // an error.
                                    WelcomeView.IsOfflineIn = true;
                                    RelayStateChange(MainFormState.ConnectGuide);
                                    RelayWelcomeView(WelcomeComponent.ConnectionGuide);
                                }
                                else if (cr == ConnectionResult.INSTALL_APK_FAILED)
                                {
                                    // An install failure first tries the diagnosis screen. The
                                    // retry error is reported only when ShowDiagnosis returns
                                    // false; otherwise the switch-devices label is refreshed.
                                    if (ViewFactory.WelcomeView != null
                                        && !ViewFactory.WelcomeView.ShowDiagnosis(
                                            DeviceDiagnosis.Problem.INSTALL_APK_FAILED))
                                    {
                                        ReportConnectionError(callbackArgs);
                                    }
                                    else
                                    {
                                        RequestSwitchDevicesLabelUpdate();
                                    }
                                }
                                else if (cr == ConnectionResult.SYSTEM_CONNECTION_FAILED
                                        || cr == ConnectionResult.START_APK_FAILED
                                        || cr == ConnectionResult.NO_APK_EXIST)
                                {
                                    // When a Wi-Fi device is connected these results skip the
                                    // diagnosis screen and report the error directly. USB devices
                                    // get the SYSTEM_CONNECTION_FAILED diagnosis first.
                                    if (mDeviceMonitor.ConnectedWifiDevice != null)
                                    {
                                        ReportConnectionError(callbackArgs);
                                    }
                                    else if (ViewFactory.WelcomeView != null
                                        && !ViewFactory.WelcomeView.ShowDiagnosis(
                                            DeviceDiagnosis.Problem.SYSTEM_CONNECTION_FAILED))
                                    {
                                        ReportConnectionError(callbackArgs);
                                    }
                                    else
                                    {
                                        RequestSwitchDevicesLabelUpdate();
                                    }
                                }
                                else
                                {
                                    // All other results, such as NO_DEVICE,
                                    // NO_WORKINGDEVICE_FOR_ADB and UNKNOWN from
                                    // InstallAndLaunchDaemon, go straight to the retry error.
                                    ReportConnectionError(callbackArgs);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the attempt, including one from ReportConnectionError's
                    // parsing, goes to the global handler instead of escaping to the caller.
                    GlobalException.GetInstance().Handle(ex);
                }
                finally
                {
                    // This also runs for the early returns above, so the monitor is never left
                    // held after a branch exits.
                    Monitor.Exit(mConnectMutexObject);
                }
            }

            LogEx.TRACE("[Connection]", "LEAVE: ReconnectToDevice");
        }

        /// <summary>
        /// Reports a failed retry to the welcome view with the error code carried by the callback
        /// message. For example, an ErrCode of "5" gives OnConnectRetryResult(false, 5).
        /// </summary>
        private static void ReportConnectionError(object callbackArgs)
        {
            // The error code stays 0 unless callbackArgs is a CallbackMessageEventArgs. Int32.Parse throws on
            // a null or non-numeric ErrCode, and the exception reaches the caller's handler.
            int errorCode = 0;
            if (callbackArgs != null && callbackArgs is CallbackMessageEventArgs)
            {
                CallbackMessageEventArgs cd = callbackArgs as CallbackMessageEventArgs;
                errorCode = Int32.Parse(cd.ErrCode);
            }
            ViewFactory.WelcomeView.OnConnectRetryResult(false, errorCode);
        }

        /// <summary>
        /// Rescans Android and storage devices under the USB event lock, so a rescan cannot
        /// interleave with arrival or removal handling. With no devices found the view's rescan
        /// callback runs; otherwise the switch-devices label is updated and the device selector is
        /// shown.
        /// </summary>
        private void RefreshDeviceList(object state)
        {
            lock (mUsbEventObject)
            {
                if (ViewFactory.WelcomeView != null && mDeviceMonitor != null)
                {
                    mDeviceMonitor.GetAndroidDevices(true);
                    mDeviceMonitor.GetStorageDevices(true);
                    if (mDeviceMonitor.DeviceCount == 0)
                    {
                        ViewFactory.WelcomeView.RescanDevicesCallback();
                    }
                    else
                    {
                        RequestSwitchDevicesLabelUpdate();
                        RelayWelcomeView(WelcomeComponent.DeviceSelector);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on arrival and removal of handsets and USB storage; every other device type is
        /// just traced. Each handler runs under mUsbEventObject, the same lock RefreshDeviceList
        /// takes, and the usage log and traces are written after the lock is released.
        /// </summary>
        private void HandleUsbDeviceChanged(DeviceInfo.TYPE deviceType,
            EventType eventType)
        {
            if (deviceType == DeviceInfo.TYPE.HANDSET
                || deviceType == DeviceInfo.TYPE.USBSTORAGE)
            {
                if (eventType == EventType.Arrival)    //Insert
                {
                    LogEx.TRACE("[Connection]", "ENTER: USBInserted");
                    lock (mUsbEventObject)
                    {
                        OnUsbInserted();
                    }
                    LogUsbEvent(true);
                    LogEx.TRACE("[Connection]", "LEAVE: USBInserted");
                }
                else if (eventType == EventType.Removed)    //Remove
                {
                    LogEx.TRACE("[Connection]", "ENTER: USBRemoved");
                    lock (mUsbEventObject)
                    {
                        OnUsbRemoved();
                    }
                    LogUsbEvent(false);
                    LogEx.TRACE("[Connection]", "LEAVE: USBRemoved");
                }
            }
            else
            {
                LogEx.TRACE("[Form]", "DeviceChangedEventHandler: "
                    + "deviceType is not usb");
            }
        }

        /// <summary>
        /// Updates the multi-device status cache before OnUsbDeviceArrived runs. An exception from
        /// either is traced and swallowed, so the event handler that called it continues.
        /// </summary>
        private void OnUsbInserted()
        {
            try
            {
                CacheMultiDeviceStatus.GetInstance().USBDevicesChangedCallback();

                OnUsbDeviceArrived();
                LogEx.TRACE("[Form]", "USB Inserted");
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Form]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Mirrors OnUsbInserted for removal: the status cache is updated first, then
        /// OnUsbDeviceRemoved runs, and any exception is traced and swallowed.
        /// </summary>
        private void OnUsbRemoved()
        {
            try
            {
                CacheMultiDeviceStatus.GetInstance().USBDevicesChangedCallback();

                OnUsbDeviceRemoved();
                LogEx.TRACE("[Form]", "USB Removed");
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Form]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Connects according to the current device type, sets DeviceConnected and returns a
        /// ConnectionResult. Handsets and emulators use adb and need the daemon, Wi-Fi devices
        /// connect by IP and port, and USB storage counts as connected at once. Any other type
        /// returns UNKNOWN.
        /// </summary>
        private ConnectionResult ConnectToDevice(bool isReconnect)
        {
            LogEx.TRACE("[Connection]", "ENTER: ConnectToDevice");
            ConnectionResult connectionResult = ConnectionResult.OK;
            DeviceInfo.TYPE type = GetCurrentDeviceType();

            //Create adb connection
            if (type == DeviceInfo.TYPE.HANDSET
                 || type == DeviceInfo.TYPE.EMULATOR)
            {
                // Either the monitor's state or the adb work device's state being offline is
                // enough to stop here. This path sets neither DeviceConnected nor
                // mDeviceEverConnected.
                if (mDeviceMonitor.ConnectedAndroidDevice.State == DeviceInfo.STATE.OFFLINE
                    || mDeviceMgr.GetWorkDeviceState() == DeviceInfo.STATE.OFFLINE)
                {
                    LogNewConnectFailure(FailReason.DEVICE_OFFLINE, type);
                    return ConnectionResult.OFFLINE;
                }
                //Install daemon and start connection as soon as possible
                connectionResult = InstallAndLaunchDaemon(false);
                if (connectionResult == ConnectionResult.OK)
                {
                    // On a reconnect the adapter network is stopped before the new system
                    // connection and reconnected only after that connection succeeds.
                    if (isReconnect)
                    {
                        //Initial again
                        AdapterWatcher.GetInstance().StopAdapterNetwork();
                    }
                    // ADB connections take no host or port, so null and 0 are passed.
                    ConnectionMgr.SetConnectionType(
                        ConnectionMgr.ConnectionType.ADB, null, 0);
                    if (CreateSystemConnection())
                    {
                        LogEx.TRACE("[Form]", " create system connection successed ");
                        AdapterWatcher.GetInstance().ReconnectAdapterNetwork();
                        connectionResult = ConnectionResult.OK;
                        DeviceConnected = true;
                    }
                    else
                    {
                        LogEx.ERROR("[Form]", " create system connection failed ");
                        connectionResult = ConnectionResult.SYSTEM_CONNECTION_FAILED;
                        DeviceConnected = false;
                        LogNewConnectFailure(FailReason.SYSTEM_CONNECTION_FAILED, type);
                        // The connect-rate log's second argument is true only when the failure
                        // happened on the connection guide screen.
                        if (WelcomeView.CurrentComponent == WelcomeComponent.ConnectionGuide)
                        {
                            LogConnectRate(false, true, FailReason.SYSTEM_CONNECTION_FAILED);
                        }
                        else
                        {
                            LogConnectRate(false, false, FailReason.SYSTEM_CONNECTION_FAILED);
                        }
                    }
                }
                else
                {
                    DeviceConnected = false;
                    LogNewConnectFailure(FailReason.INSTALL_DAEMON_FAILED, type);
                    if (WelcomeView.CurrentComponent == WelcomeComponent.ConnectionGuide)
                    {
                        LogConnectRate(false, true, FailReason.INSTALL_DAEMON_FAILED);
                    }
                    else
                    {
                        LogConnectRate(false, false, FailReason.INSTALL_DAEMON_FAILED);
                    }
                }
                // Set after any attempt that got past the offline check, success or not. The next
                // ReconnectToDevice therefore passes isReconnect as true.
                mDeviceEverConnected = true;
            }
            else if (type == DeviceInfo.TYPE.WIFIDEVICE)
            {
                PhoneSystem.SystemAdapter sys;
                // On a Wi-Fi reconnect the phone system service is stopped only if a device was
                // connected, and then the adapter network is stopped.
                if (isReconnect)
                {
                    if (DeviceConnected)
                    {
                        sys = PhoneSystem.SystemAdapter.GetInstance();
                        sys.StopService();
                    }
                    //Initial again
                    AdapterWatcher.GetInstance().StopAdapterNetwork();
                }
                WifiDevice wifiDevice = mDeviceMonitor.ConnectedWifiDevice;
                // The Wi-Fi connection targets the device's own IP and port, unlike the ADB type
                // above.
                ConnectionMgr.SetConnectionType(
                    ConnectionMgr.ConnectionType.WIFI, wifiDevice.ip, wifiDevice.port);
                if (CreateSystemConnection())
                {
                    LogEx.TRACE("[Form]", " create system connection successed ");
                    AdapterWatcher.GetInstance().ReconnectAdapterNetwork();
                    connectionResult = ConnectionResult.OK;
                    // For a device from the Wi-Fi list, DeviceConnected is left unchanged here.
                    if (!wifiDevice.isFromList)
                    {
                        DeviceConnected = true;
                    }
                }
                else
                {
                    if (!wifiDevice.isFromList)//If not reply by wifi list it's a failure ~
                    {
                        // A manually added device that fails to connect has its IP written to the
                        // failure log for this device type.
                        FailedHelper failedHelper;
                        failedHelper = new FailedHelper(type);
                        failedHelper.WriteFailedLog(wifiDevice.ip);
                        LogEx.ERROR("[Form]", " create system connection failed ");
                        connectionResult = ConnectionResult.SYSTEM_CONNECTION_FAILED;
                        DeviceConnected = false;
                    }
                }
                // List-sourced devices return early and skip device registration and the success
                // and failure logs at the end.
                if (wifiDevice.isFromList)
                {
                    mDeviceEverConnected = true;
                    return connectionResult;
                }
                // Manually added devices are registered whether or not the connection succeeded,
                // replacing every previously known device.
                RegisterWifiDevice(wifiDevice);
                mDeviceEverConnected = true;
            }
            else if (type == DeviceInfo.TYPE.USBSTORAGE)
            {
                // USB storage needs no daemon or system connection and is marked connected at
                // once.
                connectionResult = ConnectionResult.OK;
                DeviceConnected = true;
            }
            else
            {
                connectionResult = ConnectionResult.UNKNOWN;
                DeviceConnected = false;
                LogNewConnectFailure(FailReason.UNKNOWN_DEVICE_TYPE, type);
            }
            // DeviceConnected was set on every path that reaches here, so exactly one of the two
            // connect logs is written per attempt.
            if (DeviceConnected)
            {
                LogSuccessfulConnect(type);
            }
            else
            {
                LogUnsuccessfulConnect(type);
            }
            LogEx.TRACE("[Connection]", "LEAVE: ConnectToDevice");
            return connectionResult;
        }

        /// <summary>
        /// Replaces the registered device set with this single device. All known devices are
        /// unregistered and deleted, then the Wi-Fi device's name is registered if it is non-empty.
        /// </summary>
        private static void RegisterWifiDevice(WifiDevice wifiDevice)
        {
            ClearKnownDevices();
            if (wifiDevice != null && !string.IsNullOrEmpty(wifiDevice.name))
            {
                DeviceRegistration.Instance.Register(wifiDevice.name);
            }
        }

        /// <summary>
        /// An exception ends the loop and is discarded, leaving any devices not yet processed in
        /// the known list.
        /// </summary>
        private static void ClearKnownDevices()
        {
            try
            {
                List<string> knownDevices
                    = KnownDeviceManager.Instance.GetKnownDevices();
                foreach (string deviceId in knownDevices)
                {
                    DeviceRegistration.Instance.Unregister(deviceId);
                    KnownDeviceManager.Instance.DeleteKnownDevice(deviceId);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the monitor's current device type, or UNKNOWN when there is no current device.
        /// It also stores a clone in mCurrentDevice and compares it with the previous clone.
        /// mConnectionRefreshNeeded is set when the name changed or the previous type was UNKNOWN;
        /// for example, previous "A" and current "B" sets the flag. The current clone then becomes
        /// the previous one.
        /// </summary>
        private DeviceInfo.TYPE GetCurrentDeviceType()
        {
            LogEx.TRACE("[Connection]", "ENTER: GetCurrentDeviceType");

            DeviceInfo.TYPE retType = DeviceInfo.TYPE.UNKNOWN;
            try
            {
                GeneralDevice device = mDeviceMonitor.CurrentDevice;
                if (device != null)
                {
                    mCurrentDevice = (GeneralDevice)mDeviceMonitor.CurrentDevice.Clone();
                    retType = mCurrentDevice.Type;
                }

                //Need refresh the connect view or not
                if (mCurrentDevice != null && mPriviousAndroidDevice.name != null)
                {
                    if (mCurrentDevice.name != mPriviousAndroidDevice.name
                        || mPriviousAndroidDevice.Type == DeviceInfo.TYPE.UNKNOWN)
                    {
                        mConnectionRefreshNeeded = true;
                    }
                }
                // When the monitor has no current device, mCurrentDevice keeps its last snapshot,
                // and the comparison above uses that old value.
                if (mCurrentDevice != null)
                {
                    mPriviousAndroidDevice = (GeneralDevice)mCurrentDevice.Clone();
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
            LogEx.TRACE("[Connection]", "LEAVE: GetCurrentDeviceType");
            return retType;
        }

        /// <summary>
        /// Auto-selects a device only when the choice is unambiguous. A single Android device wins
        /// regardless of storage devices, and a single storage device is chosen only when there are
        /// no Android devices. For example, one Android and two storage devices picks the Android
        /// device; zero Android and one storage picks the storage device; two Android devices
        /// returns false.
        /// </summary>
        private bool SelectConnectedDevice()
        {
            List<StorageDevice> storageDevices = mDeviceMonitor.GetStorageDevices(false);
            List<AndroidDevice> androidDevices = mDeviceMonitor.GetAndroidDevices(false);

            if (androidDevices != null && androidDevices.Count == 1)
            {
                // Both connected slots and the cached device system info are cleared before the
                // new device is set, so a previously connected device of the other kind cannot
                // remain alongside it.
                mDeviceMonitor.ConnectedAndroidDevice = null;
                mDeviceMonitor.ConnectedStorageDevice = null;
                CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
                mDeviceMonitor.ConnectedAndroidDevice = androidDevices[0];
                return true;
            }

            if (storageDevices != null && storageDevices.Count == 1)
            {
                if ((androidDevices != null && androidDevices.Count == 0)
                    || androidDevices == null)
                {
                    mDeviceMonitor.ConnectedAndroidDevice = null;
                    mDeviceMonitor.ConnectedStorageDevice = null;
                    CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
                    // The storage device is chosen only when the Android list is empty or missing.
                    mDeviceMonitor.ConnectedStorageDevice = storageDevices[0];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the device daemon, installing it when needed. When isReinstall is false, a daemon
        /// already on the device is started first and installation happens only if that fails. The
        /// package name saved in user settings tracks the installed daemon across runs. A failed
        /// install resets adb, uninstalls the package and installs once more before giving up.
        /// </summary>
        private ConnectionResult InstallAndLaunchDaemon(bool isReinstall)
        {
            try
            {
                //New a adb instance
                mAdbDeviceList = mDeviceMgr.GetAvailableDevices();
                // adb gets one retry after a one-second pause when it reports no available
                // devices.
                if (mAdbDeviceList.Count < 1)
                {
                    LogEx.ERROR("[Form]",
                        "no available devices in InstallAndLaunchDaemon");
                    Thread.Sleep(1000);
                    mAdbDeviceList = mDeviceMgr.GetAvailableDevices();
                    if (mAdbDeviceList.Count < 1)
                    {
                        return ConnectionResult.NO_DEVICE;
                    }
                }
                string workDevice = mDeviceMgr.GetWorkDevice();
                if (string.IsNullOrEmpty(workDevice))
                {
                    LogEx.ERROR("[Form]", "adb.GetWorkDevice is null in InstallAndLaunchDaemon");
                    return ConnectionResult.NO_WORKINGDEVICE_FOR_ADB;
                }
                string localApkPath = CoreUtils.Common.BranchConfig.DaemonUpgrade.GetLocalApkPath();
                if (localApkPath == null)
                {
                    LogEx.ERROR("[Form]", "the file: AndroidDaemon.apk can not be found");
                    return ConnectionResult.NO_APK_EXIST;
                }
                //Check version
                bool started;
                if (!isReinstall)
                {
                    started = StartDaemon();
                    if (started)
                    {
                        return ConnectionResult.OK;
                    }
                }
                String installLocation = AppInstallTask.GetDefaultInstallLocation();
                String packageName;
                String versionCode;
                String versionName;
                String savedPackageName;
                if (ApkHelper.GetApkManifestInfo(localApkPath, out packageName, out versionCode, out versionName))
	            {
                    // The first run stores the APK's package name. When the bundled APK uses a
                    // different package, the old one is uninstalled before the name is replaced,
                    // and a failed uninstall is only warned about.
                    savedPackageName = UserSettings.GetKeyValue(UserSettings.Type.DAEMON_PACKAGENAME);
                    if (string.IsNullOrEmpty(savedPackageName))
                    {
                        UserSettings.SetKeyValue(UserSettings.Type.DAEMON_PACKAGENAME,
                            packageName);
                    }
                    else if (savedPackageName != packageName)
                    {
                        if (!mDeviceMgr.UnInstall(savedPackageName))
                        {
                            LogEx.WARN("[Form]",
                                "Uninstalled old daemon failed. NOT AN ERROR");
                        }
                        UserSettings.SetKeyValue(UserSettings.Type.DAEMON_PACKAGENAME,
                            packageName);
                    }
	            }
                // The install location is forced to "0" for the install and restored afterwards,
                // but only when it differed.
                if (installLocation != "0")
                {
                    AppInstallTask.SetCurrentInstallLocation("0");
                }
                bool installed = mDeviceMgr.Install(localApkPath, true,false);
                bool startedAfterInstall;
                if (installed)
                {
                    if (installLocation != "0")
                    {
                        AppInstallTask.SetCurrentInstallLocation(installLocation);
                    }
                    startedAfterInstall = StartDaemon();
                    if (startedAfterInstall)
                    {
                        return ConnectionResult.OK;
                    }
                    else
                    {
                        LogEx.ERROR("[Form]", "Start deamon failed");
                        return ConnectionResult.START_APK_FAILED;
                    }
                }
                else
                {
                    // Second attempt: adb is reset, the status bar shows the uninstall, and the
                    // manifest's package is removed before installing again. INSTALL_APK_FAILED is
                    // returned only when this install also fails.
                    LogEx.WARN("[Form]", "installation failed, kill all adb and try again.");
                    mDeviceMgr.Reset();
                    installStatusBar.Text = "uninstalling the daemon package...";
                    if (!mDeviceMgr.UnInstall(packageName))
                    {
                        LogEx.WARN("[Form]", "Uninstalled failed. NOT AN ERROR");
                    }
                    installed = mDeviceMgr.Install(localApkPath, true, false);
                    if (installLocation != "0")
                    {
                        AppInstallTask.SetCurrentInstallLocation(installLocation);
                    }
                    bool startedAfterReinstall;
                    if (installed)
                    {
                        startedAfterReinstall = StartDaemon();
                        if (startedAfterReinstall)
                        {
                            return ConnectionResult.OK;
                        }
                        return ConnectionResult.START_APK_FAILED;
                    }
                    return ConnectionResult.INSTALL_APK_FAILED;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes UNKNOWN, which ReconnectToDevice reports through
                // ReportConnectionError.
                LogEx.ERROR("[Form]", ("Error happend in StartDeamon #2 : " + ex.Message));
                return ConnectionResult.UNKNOWN;
            }
        }

        /// <summary>
        /// Stores the system adapter in mSysModel and subscribes OnSystemNotification. Returns true
        /// only when the subscription request is accepted; any exception returns false.
        /// </summary>
        private bool CreateSystemConnection()
        {
            try
            {
                mSysModel = PhoneSystem.SystemAdapter.GetInstance();
                if (mSysModel.RequestSystemNotification(new NormalSystemNotificationCallBack(OnSystemNotification)))
                {
                    return true;
                }
                else
                {
                    LogEx.ERROR("MainForm", "SendSystemNotification Error");
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A null notification is ignored. An SMS notification passes its message to
        /// HandleSMSNotification, a heartbeat is only traced, and every other type is dropped.
        /// </summary>
        private void OnSystemNotification(SystemNotification sysNTF)
        {
            if (sysNTF != null)
            {
                switch (sysNTF.Type)
                {
                    case SYSTEM_NOTIFY_TYPE_SMS:
                        HandleSMSNotification(sysNTF.message);
                        break;
                    case SYSTEM_NOTIFY_TYPE_HEART_BEAT:
                        LogEx.TRACE("[Form]", " heart beat received");
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the intent command saved in user settings, or DEAMON_INTENT when none is saved. If
        /// startup fails, adb is reset and only the default intent is tried again; for example, a
        /// saved command that fails falls back to DEAMON_INTENT.
        /// </summary>
        private bool StartDaemon()
        {
            string daemonName = UserSettings.GetKeyValue(UserSettings.Type.DAEMON_INTENT_CMD);
            if (string.IsNullOrEmpty(daemonName))
            {
                daemonName = DEAMON_INTENT;
            }
            if (!mDeviceMgr.StartUp(daemonName))
            {
                mDeviceMgr.Reset();
                if (!mDeviceMgr.StartUp(DEAMON_INTENT))
                {
                    LogEx.ERROR("[Form]", "start deamon failed");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing while mIsUpdatingApk is set. Otherwise it applies the offline state and
        /// reloads the welcome view with argument 2, unless the connection guide or Wi-Fi guide is
        /// already showing, which keeps a guide in front of the user.
        /// </summary>
        private void SwitchToDisconnectView()
        {
            LogEx.TRACE("[Form]", "SwitchToDisconnectView");
            if (mIsUpdatingApk)
            {
                return;
            }
            ApplyFormState(MainFormState.Offline);
            if (WelcomeView.CurrentComponent != WelcomeComponent.ConnectionGuide
                && WelcomeView.CurrentComponent != WelcomeComponent.WifiGuide)
            {
                LoadWelcomeView(2);
            }
        }

        /// <summary>
        /// These Relay helpers send the form a CallbackMessageEventArgs that holds only an
        /// Operation name, through RelayMsgToForm.
        /// </summary>
        private void RelaySwitchToDisconnectView()
        {
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
            e.Operation = "SWITCH_DISCONNECT_VIEW";
            RelayMsgToForm(e);
        }

        private void RelayEnableSwitchDevicesLabel()
        {
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
            e.Operation = "ENABLE_SWITCHDEVICES_LABEL";
            RelayMsgToForm(e);
        }

        private void RelayDisableSwitchDevicesLabel()
        {
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(null);
            e.Operation = "DISABLE_SWITCHDEVICES_LABEL";
            RelayMsgToForm(e);
        }

        #endregion
    }
}
