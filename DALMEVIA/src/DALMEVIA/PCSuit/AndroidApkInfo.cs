/*
 * Reads an APK's version name, minimum SDK version, a filtered permission list and its icon, for
 * display on the PC side. GetAttriInfo extracts AndroidManifest.xml into an APK subfolder of the
 * given temp folder. It hands the extracted binary file to an external java.exe helper through
 * UnZipHexXML and feeds the helper's text output to GetPermissions. RemoveUnHandlePermissions then
 * cuts the resulting list down to a fixed set of names. Results go back through ref parameters, so
 * a step that fails leaves the caller's values as they were. GetPermissionsDescription is a
 * separate public step that swaps known permission names for Chinese descriptions.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    public static class AndroidApkInfo
    {
        /// <summary>
        /// Archive entry name of the manifest; GetAttriInfo passes it to the unzip helper and then
        /// expects it to be the only top-level file in the extract folder.
        /// </summary>
        const string xmlItemName = "AndroidManifest.xml";
        /// <summary>
        /// Archive entry path of the icon, written with forward slashes; GetAttriInfo converts them
        /// to backslashes to find the extracted file on disk.
        /// </summary>
        const string iconFileName = "res/drawable/icon.png";
        #region Public methods
        /// <summary>
        /// Fills the ref outputs from the APK at apkFileName, using tempFolder as scratch space;
        /// any exception goes to GlobalException, so callers get no error signal beyond outputs
        /// left unchanged. perssion is replaced with a new list only when manifest text was
        /// obtained, and version and minSdkVersion may come back null when the manifest lacks those
        /// attributes. Example: tempFolder C:\Temp becomes C:\Temp\, the extract folder is
        /// C:\Temp\APK\, and the icon is looked for at C:\Temp\APK\res\drawable\icon.png.
        /// </summary>
        public static void GetAttriInfo(string tempFolder,
             string apkFileName, ref List<string> perssion, ref string version, ref string minSdkVersion,ref string appIconPath)
        {
            try
            {
                // Later paths are built by plain concatenation, so the trailing backslash must be
                // present before APK\ is appended.
                if (!tempFolder.EndsWith("\\"))
                {
                    tempFolder += "\\";
                }

                string unZipFolder = tempFolder + "APK\\";
                if (!Directory.Exists(unZipFolder))
                {
                    Directory.CreateDirectory(unZipFolder);
                }

                string strErr = null;

                // Only the manifest entry is extracted here; on failure strErr is logged as a
                // warning and icon extraction still runs afterwards.
                bool bRet = ZipandUnZip.UnZipFile(apkFileName, xmlItemName, unZipFolder, out strErr);

                if (bRet)
                {
                    TextReader xmlTextReader = null;
                    DirectoryInfo uncompressFolderInfo = new DirectoryInfo(unZipFolder);

                    FileInfo[] hexXMLFiles = uncompressFolderInfo.GetFiles();
                    // GetFiles is not recursive, so the icon's res\drawable subfolder does not
                    // count. Any other top-level file left in the APK folder, for example from an
                    // earlier call with the same temp folder, makes the count differ from one, and
                    // the manifest is then skipped.
                    if (hexXMLFiles != null && hexXMLFiles.Length == 1)
                    {
                        UnZipHexXML(hexXMLFiles[0].FullName, ref xmlTextReader);
                    }

                    // xmlTextReader stays null when the helper process could not be started or the
                    // file count check failed; perssion, version and minSdkVersion then keep the
                    // caller's values.
                    if (xmlTextReader != null)
                    {
                        perssion = new List<string>();
                        GetPermissions(xmlTextReader, ref perssion, ref version, ref minSdkVersion);
                        // Runs after parsing, so the caller only receives the permissions that
                        // RemoveUnHandlePermissions keeps.
                        RemoveUnHandlePermissions(ref perssion);
                    }
                }
                else
                {
                    LogEx.WARN("[APP]", strErr);
                }
                //获取应用icon png文件
                bRet = ZipandUnZip.UnZipFile(apkFileName, iconFileName, unZipFolder, out strErr);

                if (bRet)
                {
                    // The extracted icon is expected under the entry's relative path inside the
                    // extract folder, hence the slash conversion.
                    string apkIconPngFileName = unZipFolder + iconFileName.Replace("/", "\\");
                    // When the icon is not found on disk, appIconPath keeps the caller's value;
                    // only a copy that does not show up afterwards sets it to null.
                    if (File.Exists(apkIconPngFileName))
                    {
                        Random rm = new Random();
                        // A random number gives each copy its own name under tempFolder, so
                        // repeated calls normally don't share a file; File.Copy is told to
                        // overwrite if the name already exists.
                        string appIconPathName = tempFolder + "\\App_Uninstalled_" + rm.Next().ToString() + ".bmp";
                        File.Copy(apkIconPngFileName, appIconPathName,true);
                        if (File.Exists(appIconPathName))
                        {
                            appIconPath = "file:///" + appIconPathName.Replace('\\', '/');
                        }
                        else
                        {
                            appIconPath = null;
                        }
                    }
                }
                else
                {
                    LogEx.WARN("[APP]", strErr);
                }
            }
            catch(Exception ex)
            {
                // An exception from the manifest stage ends the method here, so the icon stage is
                // not attempted in that case.
                GlobalException.GetInstance().Handle(ex);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Converts the extracted binary manifest to text by running java.exe -jar UnZipXml.dll on
        /// it from the application startup folder and capturing all of its standard output.
        /// textReader is set only after the output has been read. If starting the process or
        /// reading throws, the exception is traced and textReader keeps its incoming value, which
        /// GetAttriInfo passes as null.
        /// </summary>
        private static void UnZipHexXML(string sourFileName, ref TextReader textReader)
        {
            try
            {
                // The file path is quoted so a path with spaces reaches the helper as one
                // argument.
                string argument = " -jar UnZipXml.dll \"" + sourFileName + "\"";

                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("java.exe ", argument);
                info.WorkingDirectory = Application.StartupPath;
                info.ErrorDialog = false;
                info.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;

                System.Diagnostics.Process bitTorrentProcess = new System.Diagnostics.Process();
                bitTorrentProcess.StartInfo = info;
                bitTorrentProcess.Start();
                // ReadToEnd blocks until the helper closes its output. The exit code is not read,
                // so any output, even empty, is passed on for GetPermissions to load or reject.
                string sResult = bitTorrentProcess.StandardOutput.ReadToEnd();
                textReader = new StringReader(sResult);
                bitTorrentProcess.Close();
                bitTorrentProcess.Dispose();
                bitTorrentProcess = null;
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[APP]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Walks every node of the manifest text in document order and picks values by element
        /// name: versionName from manifest, minSdkVersion from uses-sdk, and permissions from
        /// uses-permission. Any exception is swallowed; because Load parses the whole text first,
        /// malformed text leaves every output unchanged.
        /// </summary>
        private static void GetPermissions(TextReader xmlText,ref List<string> perssion,ref string version, ref string minSdkVersion)
        {
            try
            {
                if (xmlText != null)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(xmlText);
                    XmlNodeReader reader = new XmlNodeReader(xmlDocument);

                    while (reader.Read())
                    {
                        XmlNodeType nType = reader.NodeType;
                        if (nType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("manifest"))
                            {
                                if (reader.HasAttributes)
                                {
                                    // GetAttribute matches the qualified name as written, so the
                                    // helper's output must carry the android: prefix; a missing
                                    // attribute yields null.
                                    version = reader.GetAttribute("android:versionName");
                                }
                            }
                            else if (reader.Name.Equals("uses-permission"))
                            {
                                // Every attribute value of the element is added, not only
                                // android:name, so an element with two attributes adds two
                                // entries.
                                for (int i = 0; i < reader.AttributeCount; i++)
                                {
                                    perssion.Add(reader.GetAttribute(i));
                                }
                            }
                            else if (reader.Name.Equals("uses-sdk"))
                            {
                                if (reader.HasAttributes)
                                {
                                    // A later uses-sdk element overwrites the value from an
                                    // earlier one, as a later manifest element does for version.
                                    minSdkVersion = reader.GetAttribute("android:minSdkVersion");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps only the seven permission names listed in the switch and removes every other entry
        /// in place; a null list is ignored. Example with the android.permission. prefix: for
        /// [INTERNET, CAMERA, SEND_SMS], index 0 is kept, CAMERA at index 1 is removed and index
        /// drops back to 0, the loop moves to 1 where SEND_SMS now sits, and the result is
        /// [INTERNET, SEND_SMS].
        /// </summary>
        public static void RemoveUnHandlePermissions(ref List<string> permission)
        {
            if (permission != null)
            {
                for (int index = 0; index < permission.Count; ++index)
                {
                    string key = permission[index];

                    // Remove deletes the first equal entry; earlier copies of a removed name were
                    // already removed on their own turn, so the entry at index is the one that
                    // goes, and --index keeps the next entry from being skipped.
                    switch (key)
                    {
                        //过滤
                        case "android.permission.ACCESS_NETWORK_STATE":
                        case "android.permission.ACCESS_WIFI_STATE":
                        case "android.permission.INTERNET":
                        case "android.permission.WRITE_SMS":
                        case "android.permission.RECEIVE_SMS":
                        case "android.permission.RECEIVE_MMS":
                        case "android.permission.SEND_SMS": continue;
                        //移除
                        default: permission.Remove(key); --index; break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each entry in place with a Chinese description when it is a known
        /// android.permission name, keeping count and order; unknown names stay as they are and a
        /// null list is ignored. Running it twice changes nothing more, since no description
        /// matches a case.
        /// </summary>
        public static void GetPermissionsDescription(ref List<string> permission)
        {
            if (permission != null)
            {
                for (int i = 0; i < permission.Count; i++)
                {
                    string permissionKey = permission[i];
                    switch (permissionKey)
                    {
                        case "android.permission.ACCESS_CHECKIN_PROPERTIES": permissionKey = "允许读写访问Properties表在checkin数据库中，改值可以修改上传"; break;
                        case "android.permission.ACCESS_COARSE_LOCATION": permissionKey = "允许一个程序访问CellID或WiFi热点来获取粗略的位置"; break;
                        case "android.permission.ACCESS_FINE_LOCATION": permissionKey = "允许一个程序访问精确位置(如GPS)"; break;
                        case "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS": permissionKey = "允许应用程序访问额外的位置提供命令"; break;
                        case "android.permission.ACCESS_MOCK_LOCATION": permissionKey = "允许程序创建模拟位置提供用于测试"; break;
                        case "android.permission.ACCESS_NETWORK_STATE": permissionKey = "允许程序访问有关GSM网络信息"; break;
                        case "android.permission.ACCESS_SURFACE_FLINGER": permissionKey = "允许程序使用SurfaceFlinger底层特性"; break;
                        case "android.permission.ACCESS_WIFI_STATE": permissionKey = "允许程序访问Wi-Fi网络状态信息"; break;
                        case "android.permission.ADD_SYSTEM_SERVICE": permissionKey = "允许程序发布系统级服务"; break;
                        case "android.permission.BATTERY_STATS": permissionKey = "允许程序更新手机电池统计信息"; break;
                        case "android.permission.BLUETOOTH": permissionKey = "允许程序连接到已配对的蓝牙设备"; break;
                        case "android.permission.BLUETOOTH_ADMIN": permissionKey = "允许程序发现和配对蓝牙设备"; break;
                        case "android.permission.BRICK": permissionKey = "请求能够禁用设备(非常危险)"; break;
                        case "android.permission.BROADCAST_PACKAGE_REMOVED": permissionKey = "允许程序广播一个提示消息在一个应用程序包已经移除后"; break;
                        case "android.permission.BROADCAST_STICKY": permissionKey = "允许一个程序广播常用intents"; break;
                        case "android.permission.CALL_PHONE": permissionKey = "允许一个程序初始化一个电话拨号不需通过拨号用户界面需要用户确认"; break;
                        case "android.permission.CALL_PRIVILEGED": permissionKey = "允许一个程序拨打任何号码，包含紧急号码无需通过拨号用户界面需要用户确认"; break;
                        case "android.permission.CAMERA": permissionKey = "请求访问使用照相设备"; break;
                        case "android.permission.CHANGE_COMPONENT_ENABLED_STATE": permissionKey = "允许一个程序是否改变一个组件或其他的启用或禁用"; break;
                        case "android.permission.CHANGE_CONFIGURATION": permissionKey = "允许一个程序修改当前设置，如本地化"; break;
                        case "android.permission.CHANGE_NETWORK_STATE": permissionKey = "允许程序改变网络连接状态"; break;
                        case "android.permission.CHANGE_WIFI_STATE": permissionKey = "允许程序改变Wi-Fi连接状态"; break;
                        case "android.permission.CLEAR_APP_CACHE": permissionKey = "允许一个程序清楚缓存从所有安装的程序在设备中"; break;
                        case "android.permission.CLEAR_APP_USER_DATA": permissionKey = "允许一个程序清除用户设置"; break;
                        case "android.permission.CONTROL_LOCATION_UPDATES": permissionKey = "允许启用禁止位置更新提示从无线模块"; break;
                        case "android.permission.DELETE_CACHE_FILES": permissionKey = "允许程序删除缓存文件"; break;
                        case "android.permission.DELETE_PACKAGES": permissionKey = "允许一个程序删除包"; break;
                        case "android.permission.DEVICE_POWER": permissionKey = "允许访问底层电源管理"; break;
                        case "android.permission.DIAGNOSTIC": permissionKey = "允许程序RW诊断资源"; break;
                        case "android.permission.DISABLE_KEYGUARD": permissionKey = "允许程序禁用键盘锁"; break;
                        case "android.permission.DUMP": permissionKey = "允许程序返回状态抓取信息从系统服务"; break;
                        case "android.permission.EXPAND_STATUS_BAR": permissionKey = "允许一个程序扩展收缩在状态栏,Android开发网提示应该是一个类似Windows Mobile中的托盘程序"; break;
                        case "android.permission.FACTORY_TEST": permissionKey = "作为一个工厂测试程序，运行在root用户"; break;
                        case "android.permission.FLASHLIGHT": permissionKey = "访问闪光灯"; break;
                        case "android.permission.FORCE_BACK": permissionKey = "允许程序强行一个后退操作是否在顶层"; break;
                        case "android.permission.GET_ACCOUNTS": permissionKey = "访问一个帐户列表在Accounts Service中"; break;
                        case "android.permission.GET_PACKAGE_SIZE": permissionKey = "允许一个程序获取任何package占用空间容量"; break;
                        case "android.permission.GET_TASKS": permissionKey = "允许一个程序获取信息有关当前或最近运行的任务"; break;
                        case "android.permission.HARDWARE_TEST": permissionKey = "允许访问硬件"; break;
                        case "android.permission.INJECT_EVENTS": permissionKey = "允许一个程序截获用户事件如按键、触摸、轨迹球"; break;
                        case "android.permission.INSTALL_PACKAGES": permissionKey = "允许一个程序安装程序包"; break;
                        case "android.permission.INTERNAL_SYSTEM_WINDOW": permissionKey = "允许打开窗口使用系统用户界面"; break;
                        case "android.permission.INTERNET": permissionKey = "允许程序使用网络"; break;
                        case "android.permission.MANAGE_APP_TOKENS": permissionKey = "允许程序管理程序引用在窗口管理器中"; break;
                        case "android.permission.MASTER_CLEAR": permissionKey = "清除一切数据，硬格机"; break;
                        case "android.permission.MODIFY_AUDIO_SETTINGS": permissionKey = "允许程序修改全局音频设置"; break;
                        case "android.permission.MODIFY_PHONE_STATE": permissionKey = "允许修改话机状态，如电源，人机接口等"; break;
                        case "android.permission.READ_PHONE_STATE": permissionKey = "允许读取话机状态，如电源，人机接口等"; break;
                        case "android.permission.MOUNT_UNMOUNT_FILESYSTEMS": permissionKey = "允许挂载和反挂载文件系统可移动存储"; break;
                        case "android.permission.PERSISTENT_ACTIVITY": permissionKey = "允许一个程序设置其活动显示"; break;
                        case "android.permission.PROCESS_OUTGOING_CALLS": permissionKey = "允许程序监视、修改有关播出电话"; break;
                        case "android.permission.READ_CALENDAR": permissionKey = "允许程序读取用户日历数据"; break;
                        case "android.permission.READ_CONTACTS": permissionKey = "允许程序读取用户联系人数据"; break;
                        case "android.permission.READ_FRAME_BUFFER": permissionKey = "允许程序屏幕波或和更多常规的访问帧缓冲数据"; break;
                        case "android.permission.READ_INPUT_STATE": permissionKey = "允许程序返回当前按键状态"; break;
                        case "android.permission.READ_LOGS": permissionKey = "允许程序读取底层系统日志文件"; break;
                        case "android.permission.READ_OWNER_DATA": permissionKey = "允许程序读取所有者数据"; break;
                        case "android.permission.READ_SMS": permissionKey = "允许程序读取短信息"; break;
                        case "android.permission.READ_SYNC_SETTINGS": permissionKey = "允许程序读取同步设置"; break;
                        case "android.permission.READ_SYNC_STATS": permissionKey = "允许程序读取同步状态"; break;
                        case "android.permission.REBOOT": permissionKey = "请求能够重新启动设备"; break;
                        case "android.permission.RECEIVE_BOOT_COMPLETED": permissionKey = "允许程序接收到系统启动完成广播"; break;
                        case "android.permission.RECEIVE_MMS": permissionKey = "允许一个程序监控将收到MMS彩信,记录或处理"; break;
                        case "android.permission.RECEIVE_SMS": permissionKey = "允许程序监控一个将收到短信息，记录或处理"; break;
                        case "android.permission.RECEIVE_WAP_PUSH": permissionKey = "允许程序监控将收到WAP PUSH信息"; break;
                        case "android.permission.RECORD_AUDIO": permissionKey = "允许程序录制音频"; break;
                        case "android.permission.REORDER_TASKS": permissionKey = "允许程序改变Z轴排列任务"; break;
                        case "android.permission.RESTART_PACKAGES": permissionKey = "允许程序重新启动其他程序"; break;
                        case "android.permission.SEND_SMS": permissionKey = "允许程序发送SMS短信"; break;
                        case "android.permission.SET_ACTIVITY_WATCHER": permissionKey = "允许程序监控或控制活动已经在全局系统中启动"; break;
                        case "android.permission.SET_ALWAYS_FINISH": permissionKey = "允许程序控制是否活动间接完成在处于后台时"; break;
                        case "android.permission.SET_ANIMATION_SCALE": permissionKey = "修改全局信息比例"; break;
                        case "android.permission.SET_DEBUG_APP": permissionKey = "配置一个程序用于调试"; break;
                        case "android.permission.SET_ORIENTATION": permissionKey = "允许底层访问设置屏幕方向和实际旋转"; break;
                        case "android.permission.SET_PREFERRED_APPLICATIONS": permissionKey = "允许一个程序修改程序列表参数"; break;
                        case "android.permission.SET_PROCESS_FOREGROUND": permissionKey = "允许程序当前运行程序强行到前台"; break;
                        case "android.permission.SET_PROCESS_LIMIT": permissionKey = "允许设置最大的运行进程数量"; break;
                        case "android.permission.SET_TIME_ZONE": permissionKey = "允许程序设置时间区域"; break;
                        case "android.permission.SET_WALLPAPER": permissionKey = "允许程序设置壁纸"; break;
                        case "android.permission.SET_WALLPAPER_HINTS": permissionKey = "允许程序设置壁纸备注"; break;
                        case "android.permission.SIGNAL_PERSISTENT_PROCESSES": permissionKey = "允许程序请求发送信号到所有显示的进程中"; break;
                        case "android.permission.STATUS_BAR": permissionKey = "允许程序打开、关闭或禁用状态栏及图标"; break;
                        case "android.permission.SUBSCRIBED_FEEDS_READ": permissionKey = "允许一个程序访问订阅RSS Feed内容提供"; break;
                        case "android.permission.SYSTEM_ALERT_WINDOW": permissionKey = "允许一个程序打开窗口显示在其他所有程序的顶层"; break;
                        case "android.permission.VIBRATE": permissionKey = "允许访问振动设备"; break;
                        case "android.permission.WAKE_LOCK": permissionKey = "允许保持进程在休眠时从屏幕消失"; break;
                        case "android.permission.WRITE_APN_SETTINGS": permissionKey = "允许程序写入API设置"; break;
                        case "android.permission.WRITE_CALENDAR": permissionKey = "允许一个程序写入但不读取用户日历数据"; break;
                        case "android.permission.WRITE_CONTACTS": permissionKey = "允许程序写入但不读取用户联系人数据"; break;
                        case "android.permission.WRITE_GSERVICES": permissionKey = "允许程序修改Google服务地图"; break;
                        case "android.permission.WRITE_OWNER_DATA": permissionKey = "允许一个程序写入但不读取所有者数据"; break;
                        case "android.permission.WRITE_SETTINGS": permissionKey = "允许程序读取或写入系统设置"; break;
                        case "android.permission.WRITE_SMS": permissionKey = "允许程序发送短信"; break;
                        case "android.permission.WRITE_SYNC_SETTINGS": permissionKey = "允许程序写入同步设置"; break;
                        default: break;
                    }
                    // The write-back happens for every entry, so the default branch leaves the
                    // original name in the list.
                    permission[i] = permissionKey;
                }
            }
        }
        #endregion
    }
}
