using System;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// Android debug bridge tool.
    /// </summary>
    public class ADB
    {
        #region Field

        /// <summary>
        /// 标识.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// "adb.exe"的文件路径.
        /// </summary>
        private string exePath;

        /// <summary>
        /// "AdbWinUsbApi.dll"文件路径,用来替换原文件.
        /// </summary>
        private string adbWinUsbDllPath;

        /// <summary>
        /// "AdbWinApi.dll"文件路径.可以被"AdbWinUsbApi.dll"替代.
        /// </summary>
        private string adWinApiDllPath;

        /// <summary>
        /// ADB驱动文件位置.
        /// </summary>
        private Location location;

        #endregion

        #region Poperty

        /// <summary>
        /// 标识.
        /// </summary>
        /// <value>类型是"Guid".</value>
        public Guid Guid
        {
            // The getter and setter do no checks, so Guid.Empty or any other value is stored as
            // given.
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// "adb.exe"的文件路径.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string ExePath
        {
            // The path is stored as given and never checked for existence or format here.
            get { return exePath; }
            set { exePath = value; }
        }

        /// <summary>
        /// "AdbWinUsbApi.dll"文件路径,用来替换原文件.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string AdbWinUsbDllPath
        {
            // No check ties this path to AdbWinApiDllPath; both may be set, empty or null at once.
            get { return adbWinUsbDllPath; }
            set { adbWinUsbDllPath = value; }
        }

        /// <summary>
        /// "AdbWinApi.dll"文件路径.可以被"AdbWinUsbApi.dll"替代.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string AdbWinApiDllPath
        {
            // The backing field is spelled adWinApiDllPath, so searches for "adbWinApi" miss it.
            get { return adWinApiDllPath; }
            set { adWinApiDllPath = value; }
        }

        /// <summary>
        /// ADB驱动文件位置.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Location".</value>
        public Location Location
        {
            get { return location; }
            set { location = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// ADB安装文件路径.
        /// </summary>
        /// <param name="guid">ADB唯一标识</param>
        /// <param name="exePath">"adb.exe"的文件路径</param>
        /// <param name="adbWinUsbDllPath">"AdbWinUsbApi.dll"文件路径,用来替换原文件</param>
        /// <param name="adbWinApiDllPath">"AdbWinApi.dll"文件路径.可以被"AdbWinUsbApi.dll"替代.</param>
        /// <param name="location">ADB驱动文件位置</param>
        public ADB(Guid guid, string exePath, string adbWinUsbDllPath, string adbWinApiDllPath, Location location)
        {
            // Every argument is stored as given, with no null checks, so a null path or location
            // only fails later, where it is used.
            this.guid = guid;
            this.exePath = exePath;
            this.adbWinUsbDllPath = adbWinUsbDllPath;
            this.adWinApiDllPath = adbWinApiDllPath;
            // This assigns through the Location property, unlike the fields above; the setter does
            // nothing extra, so the result is the same.
            this.Location = location;
        }

        #endregion
    }
}
