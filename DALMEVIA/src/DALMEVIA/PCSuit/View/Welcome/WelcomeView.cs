using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CoreUtils.Common;
using CoreUtils.DeviceMgr;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using DALMEVIA.PCSuit.Adapter.Screen;
using DALMEVIA.PCSuit.Adapter.WeiBo;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DeviceDiagnostics;
using PhoneSystem;
using AppInstallation;
using static DALMEVIA.PCSuit.MainForm;

namespace DALMEVIA.PCSuit.View.Welcome
{
    /// <summary>
    /// The welcome page: device connection, diagnosis and the start tabs. MainForm picks the
    /// component to show (CurrentComponent); the view sends that component's data to the page and
    /// turns the page's connection requests into MainForm messages.
    /// </summary>
    public class WelcomeView : WebView
    {
        private event MessageEventHandler EventHandler;

        /// <summary>
        /// The component the welcome page shows; MainForm sets it before showing the view.
        /// </summary>
        public static WelcomeComponent CurrentComponent = WelcomeComponent.None;

        /// <summary>
        /// Set when the connection guide was reached because the device was offline.
        /// </summary>
        public static bool IsOfflineIn;

        /// <summary>
        /// Set once the CD-ROM autorun of a Foxconn device has been started.
        /// </summary>
        public static bool IsCdromHasRun;

        /// <summary>
        /// The driver state the connection guide last reported.
        /// </summary>
        public static InstallState DriverInstallState = InstallState.None;

        /// <summary>
        /// The device shown as connected; MainForm clears it when it logs the disconnect.
        /// </summary>
        public static GeneralDevice ConnectDevice;

        /// <summary>
        /// The screenshot the page shows last (showscreenshot and the like); copyscreenshot copies it.
        /// </summary>
        private string mScreenShotPath;

        /// <summary>
        /// The GIF maker startscreenvideo opened; cancelshowscreenvideo closes it.
        /// </summary>
        private GifMakerForm mGifMaker;

        public WelcomeView(Panel f, MessageHandler h, JSExternalCall j, string p) : base(f, h, j, p)
        {
            CacheDeviceSystemSync.GetInstance().AddContentsChangedCallbackEvent(OnDeviceSystemInfoChanged);
            StartWifiProbe();
        }

        public WelcomeView(Panel f, MessageHandler h, JSExternalCall j, string p, bool retrieveDataNeeded) : base(f, h, j, p, retrieveDataNeeded)
        {
            CacheDeviceSystemSync.GetInstance().AddContentsChangedCallbackEvent(OnDeviceSystemInfoChanged);
            StartWifiProbe();
        }

        /// <summary>
        /// The phone's system information arrived (or was cleared): the device viewer shows it.
        /// </summary>
        private void OnDeviceSystemInfoChanged(string error)
        {
            if (CurrentComponent == WelcomeComponent.AndroidDeviceViewer && CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo() != null)
            {
                ExecuteCommand(WelcomeComponent.AndroidDeviceViewer);
            }
        }

        /// <summary>
        /// Clears any earlier subscriber first, so only the latest handler stays attached.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        public override void RetrieveData()
        {
            ExecuteCommand(CurrentComponent);
        }

        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Welcome\welcome.html"));
        }

        public override void Refresh()
        {
        }

        /// <summary>
        /// The welcome page stays loaded across a reconnect or disconnect (MainForm checks
        /// IsPageReady right after resetting the views), so the page is not marked unready.
        /// </summary>
        public override void Disconnect()
        {
        }

        public override void ProcessResponse(Response response)
        {
            if (EventHandler != null && mPageReady)
            {
                NotifyMainForm(this, EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else
            {
                LogEx.TRACE("[Welcome]", "Page Not Ready " + response.header.action);
            }
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }

        /// <summary>
        /// Compares dotted version strings part by part as numbers; a missing or unreadable part
        /// counts as 0. Returns a negative number when a is older than b, 0 when equal.
        /// </summary>
        public static int CompareVersion(string a, string b)
        {
            string[] pa = (a ?? "").Split('.');
            string[] pb = (b ?? "").Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                int va = 0, vb = 0;
                if (i < pa.Length) int.TryParse(pa[i], out va);
                if (i < pb.Length) int.TryParse(pb[i], out vb);
                if (va != vb)
                {
                    return va.CompareTo(vb);
                }
            }
            return 0;
        }

        /// <summary>
        /// Starts the program named by the "open=" line of autorun.inf on the connected device's
        /// CD-ROM (the driver installer of Foxconn phones). Runs once per session.
        /// </summary>
        public static void StartupCdromAutoRun()
        {
            IsCdromHasRun = true;
            try
            {
                CDRomDevice cdrom = ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedCdRomDevice;
                if (cdrom == null || string.IsNullOrEmpty(cdrom.name))
                {
                    return;
                }
                string autorun = Path.Combine(cdrom.name, "autorun.inf");
                if (!File.Exists(autorun))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(autorun))
                {
                    if (line.Trim().StartsWith("open=", StringComparison.OrdinalIgnoreCase))
                    {
                        Process.Start(Path.Combine(cdrom.name, line.Trim().Substring(5).Trim()));
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Welcome]", "StartupCdromAutoRun: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the data of a component to the page and makes it the current one.
        /// </summary>
        public void ExecuteCommand(WelcomeComponent component)
        {
            CurrentComponent = component;
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            GeneralDevice device = monitor.CurrentDevice;
            switch (component)
            {
                case WelcomeComponent.AndroidDeviceViewer:
                    ConnectDevice = device;
                    DeviceSystemInfo info = CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
                    if (info != null)
                    {
                        AndroidDeviceSummary summary = AndroidDeviceSummary.CreateFromDeviceSystemInfo(info);
                        if (device != null)
                        {
                            summary.displayName = device.displayName;
                            summary.nickName = device.nickName;
                            summary.isWifiMode = device is WifiDevice;
                        }
                        ProcessResponse(Response.CreateNormalResponse(WelcomeActions.ANDROID_DEVICE_SHW, summary));
                    }
                    else
                    {
                        // Asked for on the daemon link; the reply fills the cache and comes back here.
                        SystemAdapter.GetInstance().RequestSystemInfo();
                    }
                    break;
                case WelcomeComponent.UDiskDeviceViewer:
                    ConnectDevice = device;
                    StorageDevice storage = monitor.ConnectedStorageDevice;
                    UDiskDeviceSummary udisk = new UDiskDeviceSummary();
                    if (storage != null)
                    {
                        udisk.displayName = storage.displayName;
                        udisk.sdSize = TypeConvert.SetBytesSizetoSizeString(storage.totalSize);
                        udisk.sdAvailable = TypeConvert.SetBytesSizetoSizeString(storage.availableFreeSpace);
                    }
                    ProcessResponse(Response.CreateNormalResponse(WelcomeActions.UDISK_DEVICE_SHW, udisk));
                    break;
                case WelcomeComponent.DeviceSelector:
                    DevicesList list = new DevicesList();
                    list.composite = monitor.GetAndroidDevices(false);
                    list.massStorage = monitor.GetStorageDevices(false);
                    list.wifiDevices = monitor.GetWifiDevices(false);
                    list.selectedDevice = device != null ? device.name : null;
                    list.type = DevicesShowType.All;
                    ProcessResponse(Response.CreateNormalResponse(WelcomeActions.SHOW_MULTI_DEVICES, list));
                    break;
                case WelcomeComponent.ConnectionGuide:
                case WelcomeComponent.MountGuide:
                    ConnectionGuideParameter guide = new ConnectionGuideParameter();
                    if (device != null)
                    {
                        guide.deviceName = device.displayName;
                        guide.nickName = device.nickName;
                    }
                    ProcessResponse(Response.CreateNormalResponse(component == WelcomeComponent.MountGuide
                        ? WelcomeActions.MOUNT_GUIDE_PARAMETER : WelcomeActions.CONNECTION_GUIDE_PARAMETER, guide));
                    break;
                case WelcomeComponent.WifiGuide:
                    ProcessResponse(Response.CreateNormalResponse(WelcomeActions.WIFI_GUIDE_PARAMETER, monitor.GetWifiDevices(false)));
                    break;
                case WelcomeComponent.UpdateApk:
                    ProcessResponse(Response.CreateNormalResponse(WelcomeActions.APK_UPDATING, null));
                    break;
                default:
                    break;
            }
            ProcessResponse(Response.CreateNormalResponse(WelcomeActions.SWITCH_VIEW, (int)component));
        }

        /// <summary>
        /// Shows the diagnosis of a connection problem; false when there is none for it, so the
        /// caller reports the plain error instead.
        /// </summary>
        internal bool ShowDiagnosis(DeviceDiagnosis.Problem problem)
        {
            DeviceDiagnosis.DiagnosisEntry entry = DeviceDiagnosis.FindDiagnosis(problem);
            if (entry == null)
            {
                return false;
            }
            ProcessResponse(Response.CreateNormalResponse(WelcomeActions.SHOW_DIAGNOSIS, entry));
            return true;
        }

        /// <summary>
        /// The result of connecting a device picked from the Wi-Fi list.
        /// </summary>
        public void OnWifiConnectResult(bool success, WifiDevice device)
        {
            string name = device != null ? device.name : null;
            if (success)
            {
                ProcessResponse(Response.CreateNormalResponse(WelcomeActions.CONECT_LIST_WIFI_DEVICE, name));
                NotifyMainForm(this, EventHandler, MainFormActions.LOAD_WELCOME_VIEW,
                    ((int)WelcomeComponent.AndroidDeviceViewer).ToString(), null);
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse(WelcomeActions.CONECT_LIST_WIFI_DEVICE, null, name));
            }
        }

        /// <summary>
        /// The result of a (re)connection started from the page; the error code comes from
        /// MainForm's connection message.
        /// </summary>
        public void OnConnectRetryResult(bool success, int errorCode)
        {
            if (success)
            {
                ConnectDevice = ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice;
                ProcessResponse(Response.CreateNormalResponse(WelcomeActions.RE_CONNECTION, null));
                // As at the start, the device's viewer takes its system information again.
                ExecuteCommand(ConnectDevice is StorageDevice ? WelcomeComponent.UDiskDeviceViewer : WelcomeComponent.AndroidDeviceViewer);
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse(WelcomeActions.RE_CONNECTION, errorCode.ToString()));
            }
        }

        /// <summary>
        /// A rescan found no device: the page stays on the device selector with an empty list.
        /// </summary>
        public void RescanDevicesCallback()
        {
            ExecuteCommand(WelcomeComponent.DeviceSelector);
        }

        /// <summary>
        /// Asks MainForm to connect the selected device again.
        /// </summary>
        public void ReconnectToDevice()
        {
            NotifyMainForm(this, EventHandler, MainFormActions.CONNECT_DEVICE_ONRECONNECT, "0");
        }

        /// <summary>
        /// Opens the phone's storage in Explorer: the USB disk, or the phone's FTP server for a
        /// Wi-Fi device.
        /// </summary>
        public void OpenSDCardStorage()
        {
            try
            {
                IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
                string target = null;
                if (monitor.ConnectedStorageDevice != null)
                {
                    target = monitor.ConnectedStorageDevice.name;
                }
                else if (monitor.ConnectedWifiDevice != null)
                {
                    target = "ftp://" + monitor.ConnectedWifiDevice.ip + ":2123";
                }
                if (!string.IsNullOrEmpty(target))
                {
                    Process.Start("explorer.exe", "\"" + target + "\"");
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Welcome]", "OpenSDCardStorage: " + ex.Message);
            }
        }

        public override void ProcessRequest(string action, string json)
        {
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            switch (action)
            {
                case "_apkOutOfDate_":
                    NotifyMainForm(this, EventHandler, action, null);
                    break;
                case WelcomeActions.UPDATE_APK:
                    ExecuteCommand(WelcomeComponent.UpdateApk);
                    break;
                case WelcomeActions.SWITCH_VIEW:
                    ExecuteCommand((WelcomeComponent)int.Parse(json));
                    break;
                case WelcomeActions.RE_CONNECTION:
                case WelcomeActions.CONNECTION_OPEN:
                    ReconnectToDevice();
                    break;
                case WelcomeActions.RESCAN_DEIVCES:
                    NotifyMainForm(this, EventHandler, MainFormActions.RESCAN_DEVICES, null);
                    break;
                case WelcomeActions.SHOW_MULTI_DEVICES:
                case WelcomeActions.SHOW_MULTI_DEVICES_ENT:
                case WelcomeActions.SHOW_MULTI_DEVICES_GENERAL:
                    ExecuteCommand(WelcomeComponent.DeviceSelector);
                    break;
                case WelcomeActions.SELECT_DEVICE:
                    SelectDevice(monitor, JsonConvert.DeserializeObject<DeviceSeleted>(json));
                    break;
                case WelcomeActions.SET_NICK_NAME:
                case WelcomeActions.SET_WIFI_NICK_NAME:
                    if (monitor.CurrentDevice != null)
                    {
                        monitor.CurrentDevice.nickName = json;
                        NotifyMainForm(this, EventHandler, MainFormActions.UPDATE_SWITCHDEVICES_LABEL, null);
                    }
                    break;
                case WelcomeActions.SHOW_DIAGNOSIS:
                    ShowDiagnosis((DeviceDiagnosis.Problem)int.Parse(json));
                    break;
                case WelcomeActions.OPEN_PHONE_STORAGE:
                case WelcomeActions.OPEN_SDCARD_STORAGE:
                    OpenSDCardStorage();
                    break;
                case WelcomeActions.VERSION_SHW:
                    ProcessResponse(Response.CreateNormalResponse(action, Application.ProductVersion));
                    break;
                case WelcomeActions.UPDATE_CHECK:
                    // AutoUpgrade answers "True"/"False", or null when the update server could not
                    // be read; a forced branch upgrade installs without asking.
                    DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().CheckUpdate(result =>
                    {
                        BranchConfig.UpgradeInfo info = BranchConfig.GetUpgradeInfo();
                        ProcessResponse(result == null ? Response.CreateErrorResponse(action, null)
                            : Response.CreateNormalResponse(action, new UpdateSettings(result == bool.TrueString, info != null && info.force)));
                    });
                    break;
                case WelcomeActions.UPDATE_START:
                    DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().StartUpdate(UpdateDownloadStateChanged);
                    break;
                case WelcomeActions.UPDATE_STOP:
                    DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().StopUpdate();
                    break;
                case WelcomeActions.CONECT_LIST_WIFI_DEVICE:
                    foreach (WifiDevice d in monitor.GetWifiDevices(false))
                    {
                        if (d.name == json)
                        {
                            d.isFromList = true;
                            monitor.ConnectedWifiDevice = d;
                            ReconnectToDevice();
                            break;
                        }
                    }
                    break;
                case WelcomeActions.REFRESH_WIFI_LIST:
                    // The list empties and fills again as the phones answer the probe (OnNewWifiDevice).
                    monitor.ClearWifiDevices();
                    ProcessResponse(Response.CreateNormalResponse(action, monitor.GetWifiDevices(false)));
                    WifiDeviceMgr.GetInstance().Refresh();
                    break;
                case WelcomeActions.CONNECT_WIFI_DEVICE:
                    ConnectWifiDevice(monitor, JsonConvert.DeserializeObject<WifiDevice>(json));
                    break;
                case WelcomeActions.REMOVE_AUTO_CONNECT_DEVICE:
                    WifiDeviceMgr.GetInstance().RemoveAutoConnectDevice(json);
                    break;
                case WelcomeActions.IS_REMEMBER_WIFI_PASSWD:
                    if (!string.IsNullOrEmpty(json))
                    {
                        UserSettings.SetKeyValue(UserSettings.Type.Common_RememberWifiPasswd,
                            JsonConvert.DeserializeObject<WifiModels.WifiCredentials>(json).isRememberWifiPasswd);
                    }
                    ProcessResponse(Response.CreateNormalResponse(action, UserSettings.GetKeyValue(UserSettings.Type.Common_RememberWifiPasswd)));
                    break;
                case WelcomeActions.SHOW_SCREEN_VIDEO:
                case WelcomeActions.REFRESH_SCREEN_SHOT:
                case WelcomeActions.SAVE_SCREEN_SHOT:
                    string shot = mScreenShotPath = SaveScreenShot();
                    ProcessResponse(shot != null ? Response.CreateNormalResponse(action, shot)
                        : Response.CreateErrorResponse(action, null));
                    break;
                case WelcomeActions.COPY_SCREEN_SHOT:
                    // The picture goes to the clipboard, read from memory (no file lock) and left
                    // undisposed: Mono's clipboard reads the image only when it is asked for it.
                    string copied = File.Exists(mScreenShotPath) ? mScreenShotPath : SaveScreenShot();
                    if (copied != null)
                    {
                        Clipboard.SetImage(System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(copied))));
                    }
                    ProcessResponse(copied != null ? Response.CreateNormalResponse(action, null)
                        : Response.CreateErrorResponse(action, null));
                    break;
                case WelcomeActions.FULL_SCREEN_SHOT:
                    ShowFullScreenShot();
                    ProcessResponse(Response.CreateNormalResponse(action, null));
                    break;
                case WelcomeActions.START_SCREEN_VIDEO:
                    ShowGifMaker(JsonConvert.DeserializeObject<ScreenShotParameter>(json));
                    ProcessResponse(Response.CreateNormalResponse(action, null));
                    break;
                case WelcomeActions.CANCEL_SHOW_SCREEN_VIDEO:
                    if (mGifMaker != null && !mGifMaker.IsDisposed)
                    {
                        mGifMaker.Close();
                    }
                    break;
                case WelcomeActions.WEIBO_SCREENSHOW_CHECK_LOGIN:
                    string login = SinaOAuth.IsLogin();
                    ProcessResponse(!string.IsNullOrEmpty(login) ? Response.CreateNormalResponse(action, JsonConvert.DeserializeObject<LoginMessage>(login))
                        : Response.CreateErrorResponse(action, null));
                    break;
                case WelcomeActions.WEIBO_SCREENSHOW_LOGIN:
                case WelcomeActions.WEIBO_SCREENSHOW_SEND:
                    ThreadPool.QueueUserWorkItem(delegate { WeiboRequest(action, json); });
                    break;
                case WelcomeActions.WEIBO_SCREENSHOW_LOGOUT:
                    SinaOAuth.Logout();
                    break;
                case WelcomeActions.DRIVER_INSTALL:
                    InstallDriver(monitor.ConnectedAndroidDevice);
                    break;
                case WelcomeActions.CHECK_OPEN_DEBUG:
                    // The phone shows its adb interface only with USB debugging on.
                    bool debugOn = monitor.ConnectedAndroidDevice != null
                        && DeviceHelper.IsReadyOfAndroidDeviceByDeviceId(monitor.ConnectedAndroidDevice.deviceID);
                    if (!debugOn)
                    {
                        DriverInstallState = InstallState.USB_NODEBUG;
                    }
                    ProcessResponse(Response.CreateNormalResponse(action, debugOn));
                    break;
                case "appdownloadnecessaryrecommend":
                    // The app page's download items (RequestRouter forwards them from the welcome page).
                    JToken apps = Response.ToContent(json) as JToken;
                    foreach (JToken app in apps is JArray ? (IEnumerable<JToken>)apps : new JToken[] { apps })
                    {
                        if (app != null && app.Type == JTokenType.Object && !string.IsNullOrEmpty((string)(app["downloadUrl"] ?? app["url"])))
                        {
                            AppInstallCoordinator.GetInstance().DownloadApp((string)(app["downloadUrl"] ?? app["url"]), (string)(app["name"] ?? app["title"]),
                                true, DALMEVIA.PCSuit.UserLog.Action.AppMarketDownloadLog.SourceType.RECOMMEND);
                        }
                    }
                    break;
                case WelcomeActions.DISCONNECT_DEVICE:
                    SystemAdapter.GetInstance().StopService();
                    monitor.ClearConnectedDevice();
                    CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
                    ConnectDevice = null;
                    NotifyMainForm(this, EventHandler, MainFormActions.SWITCH_DISCONNECT_VIEW, null);
                    break;
                default:
                    LogEx.TRACE("[Welcome]", "ProcessRequest: not handled " + action);
                    break;
            }
        }

        /// <summary>
        /// The installer offered by the update check has downloaded: it goes where the upgrade
        /// form starts it from (Config.GetOfflineAutoUpgradeFileName) and the form is opened.
        /// </summary>
        private void UpdateDownloadStateChanged(object sender, EventArgs e)
        {
            DALMEVIA.PCSuit.Downloading.Downloader downloader = sender as DALMEVIA.PCSuit.Downloading.Downloader;
            if (downloader == null || downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.ERROR)
            {
                ProcessResponse(Response.CreateErrorResponse(WelcomeActions.UPDATE_START, null));
            }
            else if (downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.DOWNLOADING)
            {
                ProcessResponse(Response.CreateNormalResponse(WelcomeActions.UPDATE_PROGRESS_SHW, new ProgressModels.ProgressInfo(downloader.Progress.ToString())));
            }
            else if (downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.FINISHED)
            {
                File.Copy(downloader.LocalFile, CoreUtils.Common.Config.GetOfflineAutoUpgradeFileName(), true);
                NotifyMainForm(this, EventHandler, MainFormActions.INSTALL_UPDATE, null);
            }
        }

        /// <summary>
        /// Grabs the phone's screen and saves it as a PNG in the screenshot folder of the settings
        /// (the temp folder when none is set); null when the phone gave no picture.
        /// </summary>
        private static string SaveScreenShot()
        {
            using (System.Drawing.Image image = DALMEVIA.PCSuit.Adapter.Screen.ScreenShot.GetScreenShot(AdapterParent.GetApiLevel()))
            {
                if (image == null)
                {
                    return null;
                }
                string folder = UserSettings.GetKeyValue(UserSettings.Type.ScreenShot_FolderPath);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.GetTempPath();
                }
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, "ScreenShot_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
                image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                return path;
            }
        }

        /// <summary>
        /// The Wi-Fi device connectwifidevice is verifying with the phone (null when none).
        /// </summary>
        private WifiDevice mVerifyingWifiDevice;

        /// <summary>
        /// Starts the Wi-Fi probe: the phones that answer it join the device list.
        /// </summary>
        private void StartWifiProbe()
        {
            WifiDeviceMgr.GetInstance().NewWifiDeviceEvent += OnNewWifiDevice;
            DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.GetInstance().MessageResponseEvent += OnWifiVerifyResponse;
            WifiDeviceMgr.GetInstance().StartProbe();
        }

        /// <summary>
        /// A phone answered the Wi-Fi probe: it joins the device list, which goes to the page.
        /// </summary>
        private void OnNewWifiDevice(WifiDevice device)
        {
            IDeviceMonitor monitor = ConnectionMgr.GetInstance().GetDeviceMonitor();
            monitor.WifiDeviceArrival(device);
            ProcessResponse(Response.CreateNormalResponse(WelcomeActions.REFRESH_WIFI_LIST, monitor.GetWifiDevices(false)));
        }

        /// <summary>
        /// connectwifidevice: the device picked from the Wi-Fi list (by name), or entered by its PIN
        /// code (the phone's encoded IP address), proves itself to the phone with the verify code the
        /// phone shows (password) or, without one, with the key kept for it; the answer goes on in
        /// OnWifiVerifyResponse.
        /// </summary>
        private void ConnectWifiDevice(IDeviceMonitor monitor, WifiDevice entered)
        {
            WifiDevice device = monitor.GetWifiDevices(false).Find(d => d.name == entered.name);
            if (device == null)
            {
                // A PIN code device is known by its PIN code until the probe finds it.
                device = entered;
                device.id = entered.name;
                device.ip = DALMEVIA.PCSuit.Network.InternetUtils.DecodeIpAddress(entered.name);
                device.port = 10101;
            }
            device.password = entered.password;
            device.saveKey = entered.saveKey;
            device.key = WifiDeviceMgr.GetInstance().GetDevicePrivatekeyById(device.id);
            mVerifyingWifiDevice = device;
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.WIFI, device.ip, device.port);
            DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter adapter = DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.GetInstance();
            if (!(string.IsNullOrEmpty(device.password) ? adapter.SendAuthorizeKey(device) : adapter.SendVerifyCode(device)))
            {
                OnWifiVerifyResponse(DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.ActionType.TimeOut, null);
            }
        }

        /// <summary>
        /// The phone's answers to connectwifidevice: a key for the verify code is authorized (and
        /// kept for auto-connect when the page asked to save it); once authorized, the device is
        /// connected as MainForm connects a Wi-Fi device and is kept in the saved list the probe
        /// reaches. A refusal or no answer fails connectwifidevice.
        /// </summary>
        private void OnWifiVerifyResponse(DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.ActionType type, object result)
        {
            WifiDevice device = mVerifyingWifiDevice;
            if (device == null)
            {
                return;
            }
            if (type == DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.ActionType.GetKey && result != null)
            {
                AutoConnectInfo info = (AutoConnectInfo)result;
                info.id = device.id;
                device.key = info.key;
                if (device.saveKey)
                {
                    WifiDeviceMgr.GetInstance().AddAutoConnectDevice(info);
                }
                DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.GetInstance().SendAuthorizeKey(device);
                return;
            }
            mVerifyingWifiDevice = null;
            if (type == DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.ActionType.Verify
                && ((DALMEVIA.PCSuit.Adapter.AutoConnect.WifiAutoConnectAdapter.DeviceVerify)result).pass)
            {
                WifiDeviceMgr.GetInstance().AddWifiDeviceInSuspendList(device);
                ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedWifiDevice = device;
                ReconnectToDevice();
                return;
            }
            ProcessResponse(Response.CreateErrorResponse(WelcomeActions.CONNECT_WIFI_DEVICE, null, device.name));
        }

        /// <summary>
        /// Quitting keeps the Wi-Fi devices for the next start's probe and ends the probe.
        /// </summary>
        public override void Quit()
        {
            WifiDeviceMgr.GetInstance().SaveWifiDeviceList();
            WifiDeviceMgr.GetInstance().StopService();
        }

        /// <summary>
        /// Grabs the phone's screen on a worker thread while the form is open, handing each frame
        /// on while it is receiving.
        /// </summary>
        private static void FeedScreenFrames(Func<bool> open, Func<bool> receiving, Action<System.Drawing.Image> relay)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                while (open())
                {
                    System.Drawing.Image image = receiving() ? ScreenShot.GetScreenShot(AdapterParent.GetApiLevel()) : null;
                    if (image != null)
                    {
                        relay(image);
                    }
                    Thread.Sleep(200);
                }
            });
        }

        /// <summary>
        /// The phone's screen full screen (ScreenShotShow); its pause stops the grabbing.
        /// </summary>
        private static void ShowFullScreenShot()
        {
            ScreenShotShow form = new ScreenShotShow();
            bool playing = true;
            form.ShowStateChaged += e => playing = (bool)e.Arg;
            form.Show();
            FeedScreenFrames(() => !form.IsDisposed, () => playing,
                image => form.RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Arg = image }));
        }

        /// <summary>
        /// The GIF maker on the phone's screen (the phone's picture as its shell); it gets frames
        /// between its start and stop, and a saved GIF it offers to Weibo is posted with the page's
        /// status text.
        /// </summary>
        private void ShowGifMaker(ScreenShotParameter parameter)
        {
            GeneralDevice device = ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice;
            GifMakerForm form = mGifMaker = new GifMakerForm(parameter,
                device != null && device.physicalDevice != null ? device.physicalDevice.LargeIconPath : null);
            bool receiving = false;
            form.ShowStateChaged += (sender, e) =>
            {
                if (e.Operation == GifMakerForm.WEI_BO)
                {
                    ThreadPool.QueueUserWorkItem(delegate { WeiboRequest(WelcomeActions.WEIBO_SCREENSHOW_SEND,
                        JsonConvert.SerializeObject(new Sharing.Weibo.WeiboShareInfo() { weibostatus = parameter.weibostatus, filename = (string)e.Arg })); });
                }
                else
                {
                    receiving = e.Operation == GifMakerForm.START_RECEIVE;
                }
            };
            form.Show();
            FeedScreenFrames(() => !form.IsDisposed, () => receiving,
                image => form.RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Arg = image }));
        }

        /// <summary>
        /// Weibo sign-in, or a post of the screenshot, as PhotoView does for photos; answered under
        /// the request's name.
        /// </summary>
        private void WeiboRequest(string action, string json)
        {
            string result = null;
            try
            {
                if (action == WelcomeActions.WEIBO_SCREENSHOW_LOGIN)
                {
                    WeiBoLoginParameter login = JsonConvert.DeserializeObject<WeiBoLoginParameter>(json);
                    result = SinaOAuth.Login(login.username, login.password, login.remember);
                }
                else
                {
                    Sharing.Weibo.WeiboShareInfo share = JsonConvert.DeserializeObject<Sharing.Weibo.WeiboShareInfo>(json);
                    result = SinaOAuth.StatusUpload(share.weibostatus, share.filename ?? mScreenShotPath, false);
                }
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Welcome]", "Weibo: " + ex.Message);
            }
            if (string.IsNullOrEmpty(result))
            {
                ProcessResponse(Response.CreateErrorResponse(action, SinaOAuth.ErrorMessage));
            }
            else
            {
                ProcessResponse(Response.CreateNormalResponse(action, action == WelcomeActions.WEIBO_SCREENSHOW_LOGIN
                    ? (object)JsonConvert.DeserializeObject<LoginMessage>(result) : JsonConvert.DeserializeObject<StatusMessage>(result)));
            }
        }

        /// <summary>
        /// Installs the phone's driver (DriverManager.InstallCP) on a worker thread; each state
        /// goes to the page as showinstallprogress and is kept in DriverInstallState.
        /// </summary>
        private void InstallDriver(AndroidDevice device)
        {
            DriverManager manager = DriverManager.GetInstance();
            manager.InstallStateChanged -= OnDriverInstallStateChanged;
            manager.InstallStateChanged += OnDriverInstallStateChanged;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    manager.InstallCP(device.physicalDevice, new OSEnvironment(WindowsHelper.GetWindowsBit(), WindowsHelper.GetWindowsVersion()));
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[Welcome]", "InstallDriver: " + ex.Message);
                    ProcessResponse(Response.CreateErrorResponse(WelcomeActions.DRIVER_INSTALL_PROGRESS, ex.Message));
                }
            });
        }

        private void OnDriverInstallStateChanged(object sender, InstallStateChangedEventArgs e)
        {
            DriverInstallState = e.State;
            DriverInstallStep step = e.State >= InstallState.StartInstallDriver && e.State <= InstallState.ErrorInstallDriver ? DriverInstallStep.Install
                : e.State >= InstallState.StartDownloadDriver && e.State <= InstallState.ErrorUnzipADB ? DriverInstallStep.Download : DriverInstallStep.Search;
            DriverInstallProcess progress = new DriverInstallProcess(step, (int)e.Progress);
            ProcessResponse(e.State.ToString().StartsWith("Error") ? Response.CreateErrorResponse(WelcomeActions.DRIVER_INSTALL_PROGRESS, e.State.ToString(), progress)
                : Response.CreateNormalResponse(WelcomeActions.DRIVER_INSTALL_PROGRESS, progress));
        }

        /// <summary>
        /// Makes the device the page picked (by name) the connected one and asks MainForm to
        /// connect it.
        /// </summary>
        private void SelectDevice(IDeviceMonitor monitor, DeviceSeleted selected)
        {
            if (selected == null)
            {
                return;
            }
            CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
            foreach (AndroidDevice d in monitor.GetAndroidDevices(false))
            {
                if (d.name == selected.name)
                {
                    monitor.ConnectedStorageDevice = null;
                    monitor.ConnectedAndroidDevice = d;
                    ReconnectToDevice();
                    return;
                }
            }
            foreach (StorageDevice d in monitor.GetStorageDevices(false))
            {
                if (d.name == selected.name)
                {
                    monitor.ConnectedAndroidDevice = null;
                    monitor.ConnectedStorageDevice = d;
                    ReconnectToDevice();
                    return;
                }
            }
            foreach (WifiDevice d in monitor.GetWifiDevices(false))
            {
                if (d.name == selected.name)
                {
                    monitor.ConnectedWifiDevice = d;
                    ReconnectToDevice();
                    return;
                }
            }
        }
    }
}
