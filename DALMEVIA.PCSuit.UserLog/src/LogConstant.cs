/*
 * Holds the type names that log records return from GetClassName, grouped by kind into nested
 * classes of string constants: Data, Action, Performance, General and Exception. Each record's
 * override picks one constant: AppStartedLog returns Action.APP_STARTED, and AppMarketDownloadLog
 * returns Action.APPMARKETDOWNLOAD. Every value here differs from every other, so a reported name
 * maps back to exactly one constant.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog
{
    /// <summary>
    /// Records report these strings as their type, so changing one changes what is sent. Being
    /// const, they are copied into calling assemblies at build time, so those assemblies need a
    /// rebuild after any change.
    /// </summary>
    public class LogConstant
    {
        /// <summary>
        /// Most Data names end in Log, but APPMARKET and MUSIC do not, so matching on that suffix
        /// misses them.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// The DeviceLog record reports WelcomeLog, not its class name.
            /// </summary>
            public const String DEVICE = "WelcomeLog";
            public const String CONTACT = "ContactsLog";
            public const String SMS = "SMSLog";
            public const String APP = "AppLog";
            public const String APPMARKET = "AppMarket";
            /// <summary>
            /// The music record reports Music, not MusicLogCommon.
            /// </summary>
            public const String MUSIC = "Music";
            public const String BACKUPRESTORE = "BackupRestoreLog";
            public const String VIDEO = "VideoLog";
            public const String DRIVER = "DriverLog";
            /// <summary>
            /// ErrorLog is a data name, separate from ExceptionLog in the Exception group; the two
            /// strings never match.
            /// </summary>
            public const String ERROR = "ErrorLog"; 
            public const String PHOTO = "PhotoLog";
            public const String EBOOK = "EBookLog";
        }

        /// <summary>
        /// Four names here end in Event, Download has no suffix, and the rest end in Log, so the
        /// suffix does not mark this group.
        /// </summary>
        public class Action
        {
            public const String EXTERNAL_CALL = "ExternalCallEvent";
            public const String BUTTON_CLICK = "ButtonClickEvent";
            /// <summary>
            /// AppStartedLog returns this, so its records report AppStartedEvent even though the
            /// class name ends in Log.
            /// </summary>
            public const String APP_STARTED = "AppStartedEvent";
            public const String APP_STOPPED = "AppStoppedEvent";
            /// <summary>
            /// The failure name is UnsuccessConnectLog, while the class is ConnectUnsuccessLog.
            /// </summary>
            public const String CONNECT_SUCCESS = "SuccessConnectLog";
            public const String CONNECT_UNSUCCESS = "UnsuccessConnectLog";
            public const String SYSTEM_NOTIFICATION = "SystemNotificationLog";
            /// <summary>
            /// Plain DownloadLog reports Download; the app-market subclasses override it with their
            /// own names.
            /// </summary>
            public const String DOWNLOAD = "Download";
            public const String APPMARKETDOWNLOAD = "AppMarketDownloadLog";
            /// <summary>
            /// AppMarketInstallLog returns this. Because it derives from DownloadLog, it carries
            /// all the download fields but reports this name instead of Download.
            /// </summary>
            public const String APPMARKETINSTALL = "AppMarketInstallLog";
            public const String CONNECTION_GUIDE_LOG = "ConnectionGuideLog";
            public const String USB_INSERT_LOG = "UsbInsertLog";
            public const String USB_REMOVE_LOG = "UsbRemoveLog";
            public const String DEVICE_IDENTIFICATION_LOG = "DeviceIdentificationLog";
            public const String CONNECT_RATE = "ConnectRateLog";
            /// <summary>
            /// A distinct name from UnsuccessConnectLog; ConnectUnsuccessLog returns
            /// CONNECT_UNSUCCESS, not this constant.
            /// </summary>
            public const String NEW_CONNECT_UNSUCCESS = "NewConnectUnsuccessLog";
            public const String DISCONNECT = "DisconnectLog";
            public const String APP_LOCAL_INSTALL = "AppLocalInstallLog";
            public const String SMS_SEND = "SmsSendLog";
            public const String IE_ADDIN = "IEAddinLog";
            public const String BROWSER_URL_CHANGE = "BrowserUrlChangeLog";
            public const String CONTACT_LIST_CLICK = "ContactListClickLog";
            public const String APPMARKET_CATEGORY_CLICK = "AppMarketCategoryClickLog";
            public const String GIF_MAKER = "GifMakerLog";
            public const String DOWNLOAD_SIZE = "DownloadSizeLog";
            public const String VIDEO_DOWNLOAD = "VideoDownloadLog";
        }

        /// <summary>
        /// Four of these end in PerformanceLog; the two webview timings end only in Log.
        /// </summary>
        public class Performance
        {
            public const String SWITCH_TAB = "SwitchTabPerformanceLog";
            public const String CONTENT = "ContentPerformanceLog";
            public const String BACKUP_RESTORE = "BackupRestorePerformanceLog";
            public const String MEMORY = "MemoryPerformanceLog";
            public const String WEBVIEW_DOM_READY = "WebViewDomReadyLog";
            public const String WEBVIEW_NET_LOAD = "WebViewNetLoadLog";
        }

        /// <summary>
        /// Each name ends in ShownLog, with one per content view plus one for the main form.
        /// </summary>
        public class General
        {
            public const String MAINFORM_SHOWN = "MainFormShownLog";
            public const String WELCOME_SHOWN = "WelcomeViewShownLog";
            public const String CONTACTS_SHOWN = "ContactsViewShownLog";
            public const String SMS_SHOWN = "SMSViewShownLog";
            public const String APP_SHOWN = "AppViewShownLog";
            public const String MUSIC_SHOWN = "MusicViewShownLog";
            public const String VIDEO_SHOWN = "VideoViewShownLog";
            public const String PHOTO_SHOWN = "PhotoViewShownLog";
            public const String EBOOK_SHOWN = "EbookViewShownLog";
        }

        /// <summary>
        /// Inside LogConstant a bare Exception resolves to this nested class rather than
        /// System.Exception, so code added here must write System.Exception to mean the framework
        /// type.
        /// </summary>
        public class Exception
        {
            public const String CRASH = "CrashLog";
            public const String GENERAL_EXCEPTION = "ExceptionLog";
            public const String THREAD_EXCEPTION = "ThreadExceptionLog";
            public const String UNHANDLED_EXCEPTION = "UnhandledExceptionLog";
        }
    }
}
