namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    using System;

    /// <summary>
    /// 设备连接状态
    /// </summary>
    public enum DeviceConnectionStatus
    {
        /// <summary>
        /// SD卡已挂载到手机上
        /// 说明此时手机已经在使用SD卡（no effects）
        /// </summary>
        [Obsolete]
        SDMount2Phone,
        /// <summary>
        /// SD卡已挂载到PC机上
        /// 此时应提示用户将卡拔出，插入其他设备使用
        /// </summary>
        [Obsolete]
        SDMount2PC,
        /// <summary>
        /// 没有SD卡（此时手机一定可以使用SD卡）
        /// </summary>
        PurePhone,
        /// <summary>
        /// SD卡已挂载到PC固定为（原U盘模式状态）
        /// </summary>
        PureDiskMode,
        /// <summary>
        /// 后台应用srv退出连接失败
        /// </summary>
        Offline,
        /// <summary>
        /// 无效值
        /// </summary>
        Invalid,
        // States, connection kinds and device kinds the photo, video and e-book code reads.
        ANDROID_PAD, ConnectError, Connected,
        DiskDrive, Initialization, LIMIT_MODE, MTPConnected, MassStorage, NO_SD,
        Offline_ConnectPullOut, Online_Local,
        OtgConnect, OtgConnectFailed, OtgConnectStatus, RECONNECTED, SDMode, SD_MODE,
        SD_MODE_SUCCESS, UNINITIALIZED, USB_DK, WAITTING_INITDISK, WINDOWS_PHONE,
        WithoutNetwork,
        // The same for the rest of the main program (connection, transfer, backup, welcome, music, apps).
        ADBUnauthorized, ANDROID, Android, Blue, CONNECTDISABLED,
        CONNECTED_CONFIRMED_DIFFERENT_SD, CONNECTED_DIRECT, CONNECTED_DIRECT_NOSDCARD, CONNECTED_NOSDCARD,
        CONNECTED_PURE_PHONE,
        CONNECTED_SDCARD_MOUNTED, CONNECTED_WITHOUTPHONE, ConnectedAfterRestart,
        ConnectedFormSuspend, DiffPhoneModel,
        Disconnecting, INIT, INSTALLING, IdleOrBusy, MTPDeviceAndADBDevice, NO_SDCARD,
        Normal, ON_LINE, OfflineSwitching2Wifi, Okay, OptimizedCnct, PHONE_ONLY_NO_MOUNT,
        PHONE_ONLY_WITH_SDCARD, PhoneTesting, SDCardMissing, SDK_NOT_4_2_2, SamePhoneModel,
        SdCardNormalCanTransfer, SdCardNormalNoSpace, Smart, StorageModeConnected, UDISK_Caijing,
        UNAUTHORIZED, USB, USB_DEBUG, USB_WIFI_ALL, USB_WIFI_BUT, WIFI_ONLY, WLAN_Testing,
        WifiConnected, Wp, android, error, none, normal, sdcardNotMounted, storage,
        // Other names for the same states: phone linked through the daemon (USB/adb; the e-book code's MTP/WPD, whose USB is disk mode, the music
        // import's NO_USB_DEBUG, the ringtone list's DeviceConnectionModeNone), over Wi-Fi, on MTP, not linked.
        ADB = Connected, SUCCESS = Connected, Online_Adb = Connected, USBConnected = Connected, CONNECTED = Connected, CONNECTED_ON_USB = Connected, CONNECT_BY_USB = Connected, AUTHENTIATED = Connected, Phone = Connected,
        NetworkConnected = Connected, ANDROID_PHONE = Connected, MTP = Connected, WPD = Connected, NO_USB_DEBUG = Connected, DeviceConnectionModeNone = Connected,
        Online_Wifi = WifiConnected, CONNECTED_ON_WIFI = WifiConnected, WLAN = WifiConnected, ANDROID_WIFI = WifiConnected,
        CONNECTED_ON_MTP = MTPConnected,
        Disconnect = Offline, Disconnected = Offline, DISCONNECTED = Offline, DeviceDisConnected = Offline, NotConnected = Offline, NO_DEVICE = Offline, OFFLINE = Offline, DeviceNotConnect = Offline,
        Conneted = Connected, Conencted = Connected

    }

}
