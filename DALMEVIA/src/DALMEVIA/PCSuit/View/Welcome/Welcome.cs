/*
 * Small data holders used by the welcome view: progress and update flags, connected-device lists
 * and selection, driver-install steps, parameters for the connection guide, the screenshot and the
 * mode selector, user device details and ad entries. They have public fields only, and their
 * constructors at most assign their arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Timers;

using Newtonsoft.Json;

using CoreUtils.Cloud;
using CoreUtils.Common;
using WebKit;

using DALMEVIA.PCSuit.DeviceConnectionLayer;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.DeviceMgr.Connection;

namespace DALMEVIA.PCSuit.View.Welcome
{
    class Progress
    {
        public string percentage;

        public Progress(string percentage)
        {
            this.percentage = percentage;
        }
    }

    class UpdateSettings
    {
        public bool hasUpdate;
        public bool autoUpdate;

        public UpdateSettings(bool hasUpdate, bool autoUpdate)
        {
            this.hasUpdate = hasUpdate;
            this.autoUpdate = autoUpdate;
        }
    }

    /// <summary>
    /// Connected devices grouped by connection kind, plus the selected device name; type stays
    /// Invalid until it is set.
    /// </summary>
    class DevicesList
    {
        public List<AndroidDevice> composite;
        public List<StorageDevice> massStorage;
        public List<WifiDevice> wifiDevices;
        public string selectedDevice;
        public DevicesShowType type = DevicesShowType.Invalid;
        public ConnectionMode connectionMode;
    }

    class DeviceSeleted
    {
        public string name;
        public DevicesShowType type = DevicesShowType.Invalid;
    }

    /// <summary>
    /// Here percentage is an int, while Progress keeps its percentage as a string.
    /// </summary>
    class DriverInstallProcess
    {
        public DriverInstallStep step;
        public int percentage;

        public DriverInstallProcess(DriverInstallStep step,int percentage)
        {
            this.step = step;
            this.percentage = percentage;
        }
    }

    class ConnectionGuideParameter
    {
        public string deviceName;
        public string nickName;
        public string largeIconPath;
        public ConnectionMode currentMode;
        public UsbConnection usbConnection;
    }

    /// <summary>
    /// Capture region in pixels; needPhoneShape defaults to true unless cleared.
    /// </summary>
    class ScreenShotParameter
    {
        public int left;
        public int top;
        public int width;
        public int height;
        public bool needPhoneShape = true;
        public string weibostatus;
    }

    class ModeSelectorParameter
    {
        public string deviceName;
        public ConnectionMode selectedMode;
        public string largeIconPath;
    }

    class UserDeviceInfo
    {
        public string brand;
        public string product;
        public string rom;
        public string email;
    }

    class Adwords
    {
        public string adword_id;
        public string adword_url;

        public Adwords(string id, string url)
        {
            adword_id = id;
            adword_url = url;
        }
    }
}
