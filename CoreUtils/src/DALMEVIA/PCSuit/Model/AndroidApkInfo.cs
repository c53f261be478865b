/*
 * Reads metadata from an Android package file: it unpacks the binary manifest and a fixed icon
 * entry with ZipandUnZip, turns the manifest into text by running an external Java tool, and walks
 * that XML for the version name, minimum SDK and permission names. GetAttriInfo drives the whole
 * chain, reports through ref parameters and filters permissions with RemoveUnHandlePermissions.
 * GetPermissionsDescription is a separate public step that swaps permission names for Chinese
 * descriptions. Failures are logged or swallowed rather than thrown, so callers must expect ref
 * values to come back untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using CoreUtils.Common;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Model
{
    /// <summary>
    /// Holds no fields; the only shared state is the temp folder on disk, so calls given the same
    /// tempFolder extract into the same APK subfolder.
    /// </summary>
    public static class AndroidApkInfo
    {

        #region 解析Apk文件

        /// <summary>
        /// 解析后的匹配文件
        /// </summary>
        private const string xmlItemName = "AndroidManifest.xml";

        /// <summary>
        /// 应用图标文件
        /// </summary>
        private const string iconFileName = "res/drawable/icon.png";

        /// <summary>
        /// 解压Apk文件
        /// </summary>
        /// <param name="tempFolder">临时文件夹</param>
        /// <param name="apkFileName">apk全路径</param>
        /// <param name="perssion">Android的权限集合</param>
        /// <param name="version">应用的版本</param>
        /// <param name="minSdkVersion">应用的最低的Android SDK版本</param>
        /// <param name="appIconPath">应用的图标全路径</param>
        public static void GetAttriInfo(string tempFolder, string apkFileName, ref List<string> perssion, ref string version, ref string minSdkVersion, ref string appIconPath)
        {
            // Every step sits in one try block; any exception, such as an unreadable package or a
            // failed copy, is logged through LogEx.TRACE, and the method returns with whichever
            // ref values were already assigned.
            try
            {
                // Normalises the folder so that plain concatenation works: "C:\Temp" becomes
                // "C:\Temp\", and the extraction folder below becomes "C:\Temp\APK\".
                if (!tempFolder.EndsWith(@"\")) tempFolder += @"\";
                // The subfolder name is fixed, so every call reuses "APK" under the same temp
                // folder, and files extracted by earlier calls can still be there.
                string tempPath = tempFolder + @"APK\";
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                string strError = null;

                // Extracts only the manifest entry; strError carries the reason when the call
                // reports failure and is logged in the else branch.
                bool bResult = ZipandUnZip.UnZipFile(apkFileName, AndroidApkInfo.xmlItemName, tempPath, out strError);
                if (bResult)
                {
                    // reader stays null unless UnZipHexXML produces output, and that is what gates
                    // the parsing step below.
                    TextReader reader = null;
                    DirectoryInfo tempFolderInfo = new DirectoryInfo(tempPath);
                    // Only top-level files are listed, so entries extracted into subfolders do not
                    // count toward the single-file check below.
                    FileInfo[] tempFileInfo = tempFolderInfo.GetFiles();
                    //是否能解到XML文件
                    if (null != tempFileInfo && 1 == tempFileInfo.Length)
                    {
                        //调用外部程序解析读出XML文件的内容
                        AndroidApkInfo.UnZipHexXML(tempFileInfo[0].FullName, ref reader);
                    }

                    // When no text came back, perssion is not replaced, so the caller's list,
                    // version and minSdkVersion keep their incoming values.
                    if (null != reader)
                    {
                        // A fresh list replaces whatever the caller passed through the ref, so
                        // permissions from an earlier call never accumulate here.
                        perssion = new List<string>();

                        //解析XML的数据
                        AndroidApkInfo.GetPermissions(reader, ref perssion, ref version, ref minSdkVersion);

                        //去掉不关注的系统权限
                        AndroidApkInfo.RemoveUnHandlePermissions(ref perssion);
                    }
                }
                else
                {
                    LogEx.WARN("[APP]", strError);
                }


                // The icon is extracted into the same tempPath whatever the manifest outcome was.
                // Only the fixed entry res/drawable/icon.png is tried, so a package without that
                // entry leaves appIconPath unchanged.
                bResult = ZipandUnZip.UnZipFile(apkFileName, iconFileName, tempPath, out strError);
                if (bResult)
                {
                    // Maps the zip entry name onto a Windows path under tempPath: "C:\Temp\APK\"
                    // plus "res\drawable\icon.png".
                    string iconPath = tempPath + iconFileName.Replace("/", @"\");
                    // The copy runs only when the file really sits at the expected path, not
                    // merely when extraction reported success.
                    if (File.Exists(iconPath))
                    {
                        // A random integer gives each copy its own name, so icons taken from
                        // different packages usually land in separate files.
                        Random rand = new Random();
                        // Built from the normalised tempFolder, which already ends in a backslash,
                        // so "C:\Temp\" yields "C:\Temp\\App_Uninstalled_123.bmp".
                        string appIconNewPath = tempFolder + "\\App_Uninstalled_" + rand.Next().ToString() + ".bmp";

                        // The true flag lets the copy overwrite a file of the same name instead of
                        // throwing.
                        File.Copy(iconPath, appIconNewPath, true);

                        if (File.Exists(appIconNewPath))
                        {
                            appIconPath = "file:///" + appIconNewPath.Replace('\\', '/');
                        }
                        else
                        {
                            // Set to null only when the copy left no file; a missing source icon
                            // skips this whole branch and leaves the caller's value as it was.
                            appIconPath = null;
                        }
                    }
                }
                else
                {
                    LogEx.WARN("[APP]", strError);
                }
            }
            catch (Exception ex)
            {



                // Message and stack trace are joined with no separator into one trace entry.
                LogEx.TRACE("[General]", (ex.Message + ex.StackTrace));
            }
        }
        /// <summary>
        /// 解压16进制XML文件
        /// </summary>
        /// <param name="sourFileName">16进制XML文件全路径</param>
        private static void UnZipHexXML(string sourFileName, ref TextReader textReader)
        {
            // Any failure to start Java or to read its output is logged, and textReader is left as
            // the caller passed it, which GetAttriInfo reads as null.
            try
            {
                // Runs the Java archive UnZipXml.dll, resolved against the application start-up
                // folder set below, with the extracted manifest path as its one quoted argument;
                // its standard output is then loaded as XML text.
                string strCmdArgs = " -jar UnZipXml.dll \"" + sourFileName + "\"";

                // No folder is given for java.exe, so it is looked up the usual way for a process
                // start. UseShellExecute must be false for RedirectStandardOutput to work, and
                // CreateNoWindow keeps a console from appearing.
                ProcessStartInfo psInfo = new ProcessStartInfo("java.exe ", strCmdArgs);
                psInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
                psInfo.ErrorDialog = false;
                psInfo.CreateNoWindow = true;
                psInfo.UseShellExecute = false;
                psInfo.RedirectStandardOutput = true;

                Process pro = new Process();
                pro.StartInfo = psInfo;
                pro.Start();
                // ReadToEnd blocks until the tool closes its output, so the whole result is in
                // hand before the process object is released; standard error is not redirected
                // here.
                string strResult = pro.StandardOutput.ReadToEnd();

                // Wraps the text so GetPermissions can load it. Empty output still yields a
                // non-null reader over an empty string; loading that fails inside GetPermissions
                // and is ignored there.
                textReader = new StringReader(strResult);

                // Close and Dispose free the process handle; neither waits for the process nor
                // ends it, but its output has already been read to the end.
                pro.Close();
                pro.Dispose();
                pro = null;
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[APP]", (ex.Message + ex.StackTrace));
            }
        }


        /// <summary>
        /// 解析XML文件，获取权限以及版本信息
        /// </summary>
        /// <param name="xmlText">XML文件内容</param>
        /// <param name="perssion">权限集合</param>
        /// <param name="version">版本</param>
        private static void GetPermissions(TextReader xmlText, ref List<string> perssion, ref string version, ref string minSdkVersion)
        {
            // Loads the whole text into a DOM, then walks it node by node. Every exception,
            // malformed XML included, is swallowed without a log, leaving the ref values as filled
            // up to that point.
            try
            {
                if (null != xmlText)
                {
                    XmlDocument myDocument = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced in the text are not
                    // fetched.
                    myDocument.XmlResolver = null;
                    myDocument.Load(xmlText);
                    XmlNodeReader myNodeReader = new XmlNodeReader(myDocument);
                    while (myNodeReader.Read())
                    {

                        // Only element nodes are handled. Names are compared exactly, prefix
                        // included, so the attribute must be spelled literally as
                        // "android:versionName" or "android:minSdkVersion" in the text.
                        switch (myNodeReader.NodeType)
                        {

                            case XmlNodeType.Element://假如当前节点为元素节点
                                if (myNodeReader.Name.Equals("manifest"))
                                {
                                    // GetAttribute returns null for a missing attribute, so a
                                    // manifest element that has other attributes but no
                                    // versionName sets version to null.
                                    if (myNodeReader.HasAttributes)
                                        version = myNodeReader.GetAttribute("android:versionName");
                                }
                                else if (myNodeReader.Name.Equals("uses-permission"))
                                {
                                    // Every attribute of the element is added, not only
                                    // android:name: a uses-permission with android:name and
                                    // android:maxSdkVersion contributes both values.
                                    // RemoveUnHandlePermissions later drops any value that is not
                                    // one of its kept names.
                                    for (int i = 0; i < myNodeReader.AttributeCount; i++)
                                    {
                                        // GetAttribute(i) returns the attribute's value, not its
                                        // name.
                                        perssion.Add(myNodeReader.GetAttribute(i));
                                    }
                                }
                                else if (myNodeReader.Name.Equals("uses-sdk"))
                                {
                                    // Same null rule as for the version: a uses-sdk element
                                    // without minSdkVersion sets minSdkVersion to null.
                                    if (myNodeReader.HasAttributes)
                                        minSdkVersion = myNodeReader.GetAttribute("android:minSdkVersion");
                                }

                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        

        /// <summary>
        /// Despite the name, this keeps only the seven permission names listed below and removes
        /// every other entry in place, unknown and non-permission values included. Kept entries
        /// stay in their original order, and a null list is left alone.
        /// </summary>
        public static void RemoveUnHandlePermissions(ref List<string> permission)
        {
            if (null != permission)
            {
                // Count is read again on every pass because removals shrink the list.
                for (int i = 0; i < permission.Count; i++)
                {
                    string p = permission[i];

                    switch (p)
                    {
                        case "android.permission.ACCESS_NETWORK_STATE"://访问网络状态
                        case "android.permission.ACCESS_WIFI_STATE"://访问Wifi网络状态
                        case "android.permission.INTERNET"://访问网络
                        case "android.permission.WRITE_SMS"://编写短信,也包含写邮件
                        case "android.permission.RECEIVE_SMS"://接受短信
                        case "android.permission.RECEIVE_MMS"://接收彩信
                        case "android.permission.SEND_SMS"://发送短信
                            {
                                break;
                            }
                        default:
                            {
                                // List.Remove deletes the first equal entry. Every earlier entry
                                // was checked and kept, and p is none of the kept names, so that
                                // first match is the one at index i. i-- then revisits i, where
                                // the next item now sits: in [INTERNET name, "x", "y"], "x" is
                                // removed, "y" moves to index 1 and is checked next.
                                permission.Remove(p);
                                i--;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the list in place, replacing each recognised Android permission name with a
        /// Chinese description at the same index. Names with no case, and entries that are already
        /// descriptions, stay as they are. The list length never changes, and a null list is
        /// ignored.
        /// </summary>
        public static void GetPermissionsDescription(ref List<string> permission)
        {
            if (null != permission)
            {
                for (int i = 0; i < permission.Count; i++)
                {
                    string p = permission[i];

                    // Matching is exact and case-sensitive; when no case matches, p keeps the
                    // original string.
                    switch (p)
                    {
                        ///*允许读写访问Properties表在checkin数据库中，改值可以修改上传
                        case "android.permission.ACCESS_CHECKIN_PROPERTIES":
                            p = "允许读写访问Properties表在checkin数据库中，改值可以修改上传";
                            break;

                        ///*允许一个程序访问CellID或WiFi热点来获取粗略的位置
                        case "android.permission.ACCESS_COARSE_LOCATION":
                            p = "允许一个程序访问CellID或WiFi热点来获取粗略的位置";
                            break;

                        ///*允许一个程序访问精确位置(如GPS)
                        case "android.permission.ACCESS_FINE_LOCATION":
                            p = "允许一个程序访问精确位置(如GPS)";
                            break;

                        ///*允许应用程序访问额外的位置提供命令
                        case "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS":
                            p = "允许应用程序访问额外的位置提供命令";
                            break;

                        ///*允许程序创建模拟位置提供用于测试
                        case "android.permission.ACCESS_MOCK_LOCATION":
                            p = "允许程序创建模拟位置提供用于测试";
                            break;

                        ///*允许程序访问有关GSM网络信息
                        case "android.permission.ACCESS_NETWORK_STATE":
                            p = "允许程序访问有关GSM网络信息";
                            break;

                        ///*允许程序使用SurfaceFlinger底层特性
                        case "android.permission.ACCESS_SURFACE_FLINGER":
                            p = "允许程序使用SurfaceFlinger底层特性";
                            break;

                        ///*允许程序访问Wi-Fi网络状态信息
                        case "android.permission.ACCESS_WIFI_STATE":
                            p = "允许程序访问Wi-Fi网络状态信息";
                            break;

                        ///*允许程序发布系统级服务
                        case "android.permission.ADD_SYSTEM_SERVICE":
                            p = "允许程序发布系统级服务";
                            break;

                        ///*允许程序更新手机电池统计信息
                        case "android.permission.BATTERY_STATS":
                            p = "允许程序更新手机电池统计信息";
                            break;

                        ///*允许程序连接到已配对的蓝牙设备
                        case "android.permission.BLUETOOTH":
                            p = "允许程序连接到已配对的蓝牙设备";
                            break;

                        ///*允许程序发现和配对蓝牙设备
                        case "android.permission.BLUETOOTH_ADMIN":
                            p = "允许程序发现和配对蓝牙设备";
                            break;

                        ///*请求能够禁用设备(非常危险)
                        case "android.permission.BRICK":
                            p = "请求能够禁用设备(非常危险)";
                            break;

                        ///*允许程序广播一个提示消息在一个应用程序包已经移除后
                        case "android.permission.BROADCAST_PACKAGE_REMOVED":
                            p = "允许程序广播一个提示消息在一个应用程序包已经移除后";
                            break;

                        ///*允许一个程序广播常用intents
                        case "android.permission.BROADCAST_STICKY":
                            p = "允许一个程序广播常用intents";
                            break;

                        ///*允许一个程序初始化一个电话拨号不需通过拨号用户界面需要用户确认
                        case "android.permission.CALL_PHONE":
                            p = "允许一个程序初始化一个电话拨号不需通过拨号用户界面需要用户确认";
                            break;

                        ///*允许一个程序拨打任何号码，包含紧急号码无需通过拨号用户界面需要用户确认
                        case "android.permission.CALL_PRIVILEGED":
                            p = "允许一个程序拨打任何号码，包含紧急号码无需通过拨号用户界面需要用户确认";
                            break;

                        ///*请求访问使用照相设备
                        case "android.permission.CAMERA":
                            p = "请求访问使用照相设备";
                            break;

                        ///*允许一个程序是否改变一个组件或其他的启用或禁用
                        case "android.permission.CHANGE_COMPONENT_ENABLED_STATE":
                            p = "允许一个程序是否改变一个组件或其他的启用或禁用";
                            break;

                        ///*允许一个程序修改当前设置，如本地化
                        case "android.permission.CHANGE_CONFIGURATION":
                            p = "允许一个程序修改当前设置，如本地化";
                            break;

                        ///*允许程序改变网络连接状态
                        case "android.permission.CHANGE_NETWORK_STATE":
                            p = "允许程序改变网络连接状态";
                            break;

                        ///*允许程序改变Wi-Fi连接状态
                        case "android.permission.CHANGE_WIFI_STATE":
                            p = "允许程序改变Wi-Fi连接状态";
                            break;

                        ///*允许一个程序清楚缓存从所有安装的程序在设备中
                        case "android.permission.CLEAR_APP_CACHE":
                            p = "允许一个程序清楚缓存从所有安装的程序在设备中";
                            break;
                        case "android.permission.CLEAR_APP_USER_DATA":
                            p = "允许一个程序清除用户设置";
                            break;
                        case "android.permission.CONTROL_LOCATION_UPDATES":
                            p = "允许启用禁止位置更新提示从无线模块";
                            break;
                        case "android.permission.DELETE_CACHE_FILES":
                            p = "允许程序删除缓存文件";
                            break;
                        case "android.permission.DELETE_PACKAGES":
                            p = "允许一个程序删除包";
                            break;
                        case "android.permission.DEVICE_POWER":
                            p = "允许访问底层电源管理";
                            break;
                        case "android.permission.DIAGNOSTIC":
                            p = "允许程序RW诊断资源";
                            break;
                        case "android.permission.DISABLE_KEYGUARD":
                            p = "允许程序禁用键盘锁";
                            break;
                        case "android.permission.DUMP":
                            p = "允许程序返回状态抓取信息从系统服务";
                            break;
                        case "android.permission.EXPAND_STATUS_BAR":
                            p = "允许一个程序扩展收缩在状态栏,Android开发网提示应该是一个类似Windows Mobile中的托盘程序";
                            break;
                        case "android.permission.FACTORY_TEST":
                            p = "作为一个工厂测试程序，运行在root用户";
                            break;
                        case "android.permission.FLASHLIGHT":
                            p = "访问闪光灯";
                            break;
                        case "android.permission.FORCE_BACK":
                            p = "允许程序强行一个后退操作是否在顶层";
                            break;
                        case "android.permission.GET_ACCOUNTS":
                            p = "访问一个帐户列表在Accounts Service中";
                            break;
                        case "android.permission.GET_PACKAGE_SIZE":
                            p = "允许一个程序获取任何package占用空间容量";
                            break;
                        case "android.permission.GET_TASKS":
                            p = "允许一个程序获取信息有关当前或最近运行的任务";
                            break;
                        case "android.permission.HARDWARE_TEST":
                            p = "允许访问硬件";
                            break;
                        case "android.permission.INJECT_EVENTS":
                            p = "允许一个程序截获用户事件如按键、触摸、轨迹球";
                            break;
                        case "android.permission.INSTALL_PACKAGES":
                            p = "允许一个程序安装程序包";
                            break;
                        case "android.permission.INTERNAL_SYSTEM_WINDOW":
                            p = "允许打开窗口使用系统用户界面";
                            break;
                        case "android.permission.INTERNET":
                            p = "允许程序使用网络";
                            break;
                        case "android.permission.MANAGE_APP_TOKENS":
                            p = "允许程序管理程序引用在窗口管理器中";
                            break;
                        case "android.permission.MASTER_CLEAR":
                            p = "清除一切数据，硬格机";
                            break;
                        case "android.permission.MODIFY_AUDIO_SETTINGS":
                            p = "允许程序修改全局音频设置";
                            break;
                        case "android.permission.MODIFY_PHONE_STATE":
                            p = "允许修改话机状态，如电源，人机接口等";
                            break;
                        case "android.permission.READ_PHONE_STATE":
                            p = "允许读取话机状态，如电源，人机接口等";
                            break;
                        case "android.permission.MOUNT_UNMOUNT_FILESYSTEMS":
                            p = "允许挂载和反挂载文件系统可移动存储";
                            break;
                        case "android.permission.PERSISTENT_ACTIVITY":
                            p = "允许一个程序设置其活动显示";
                            break;
                        case "android.permission.PROCESS_OUTGOING_CALLS":
                            p = "允许程序监视、修改有关播出电话";
                            break;
                        case "android.permission.READ_CALENDAR":
                            p = "允许程序读取用户日历数据";
                            break;
                        case "android.permission.READ_CONTACTS":
                            p = "允许程序读取用户联系人数据";
                            break;
                        case "android.permission.READ_FRAME_BUFFER":
                            p = "允许程序屏幕波或和更多常规的访问帧缓冲数据";
                            break;
                        case "android.permission.READ_INPUT_STATE":
                            p = "允许程序返回当前按键状态";
                            break;
                        case "android.permission.READ_LOGS":
                            p = "允许程序读取底层系统日志文件";
                            break;
                        case "android.permission.READ_OWNER_DATA":
                            p = "允许程序读取所有者数据";
                            break;
                        case "android.permission.READ_SMS":
                            p = "允许程序读取短信息";
                            break;
                        case "android.permission.READ_SYNC_SETTINGS":
                            p = "允许程序读取同步设置";
                            break;
                        case "android.permission.READ_SYNC_STATS":
                            p = "允许程序读取同步状态";
                            break;
                        case "android.permission.REBOOT":
                            p = "请求能够重新启动设备";
                            break;
                        case "android.permission.RECEIVE_BOOT_COMPLETED":
                            p = "允许程序接收到系统启动完成广播";
                            break;
                        case "android.permission.RECEIVE_MMS":
                            p = "允许一个程序监控将收到MMS彩信,记录或处理";
                            break;
                        case "android.permission.RECEIVE_SMS":
                            p = "允许程序监控一个将收到短信息，记录或处理";
                            break;
                        case "android.permission.RECEIVE_WAP_PUSH":
                            p = "允许程序监控将收到WAP PUSH信息";
                            break;
                        case "android.permission.RECORD_AUDIO":
                            p = "允许程序录制音频";
                            break;
                        case "android.permission.REORDER_TASKS":
                            p = "允许程序改变Z轴排列任务";
                            break;
                        case "android.permission.RESTART_PACKAGES":
                            p = "允许程序重新启动其他程序";
                            break;
                        case "android.permission.SEND_SMS":
                            p = "允许程序发送SMS短信";
                            break;
                        case "android.permission.SET_ACTIVITY_WATCHER":
                            p = "允许程序监控或控制活动已经在全局系统中启动";
                            break;
                        case "android.permission.SET_ALWAYS_FINISH":
                            p = "允许程序控制是否活动间接完成在处于后台时";
                            break;
                        case "android.permission.SET_ANIMATION_SCALE":
                            p = "修改全局信息比例";
                            break;
                        case "android.permission.SET_DEBUG_APP":
                            p = "配置一个程序用于调试";
                            break;
                        case "android.permission.SET_ORIENTATION":
                            p = "允许底层访问设置屏幕方向和实际旋转";
                            break;
                        case "android.permission.SET_PREFERRED_APPLICATIONS":
                            p = "允许一个程序修改程序列表参数";
                            break;
                        case "android.permission.SET_PROCESS_FOREGROUND":
                            p = "允许程序当前运行程序强行到前台";
                            break;
                        case "android.permission.SET_PROCESS_LIMIT":
                            p = "允许设置最大的运行进程数量";
                            break;
                        case "android.permission.SET_TIME_ZONE":
                            p = "允许程序设置时间区域";
                            break;
                        case "android.permission.SET_WALLPAPER":
                            p = "允许程序设置壁纸";
                            break;
                        case "android.permission.SET_WALLPAPER_HINTS":
                            p = "允许程序设置壁纸备注";
                            break;
                        case "android.permission.SIGNAL_PERSISTENT_PROCESSES":
                            p = "允许程序请求发送信号到所有显示的进程中";
                            break;
                        case "android.permission.STATUS_BAR":
                            p = "允许程序打开、关闭或禁用状态栏及图标";
                            break;
                        case "android.permission.SUBSCRIBED_FEEDS_READ":
                            p = "允许一个程序访问订阅RSS Feed内容提供";
                            break;
                        case "android.permission.SYSTEM_ALERT_WINDOW":
                            p = "允许一个程序打开窗口显示在其他所有程序的顶层";
                            break;
                        case "android.permission.VIBRATE":
                            p = "允许访问振动设备";
                            break;
                        case "android.permission.WAKE_LOCK":
                            p = "允许保持进程在休眠时从屏幕消失";
                            break;
                        case "android.permission.WRITE_APN_SETTINGS":
                            p = "允许程序写入API设置";
                            break;
                        case "android.permission.WRITE_CALENDAR":
                            p = "允许一个程序写入但不读取用户日历数据";
                            break;
                        case "android.permission.WRITE_CONTACTS":
                            p = "允许程序写入但不读取用户联系人数据";
                            break;
                        case "android.permission.WRITE_GSERVICES":
                            p = "允许程序修改Google服务地图";
                            break;
                        case "android.permission.WRITE_OWNER_DATA":
                            p = "允许一个程序写入但不读取所有者数据";
                            break;
                        case "android.permission.WRITE_SETTINGS":
                            p = "允许程序读取或写入系统设置";
                            break;
                        case "android.permission.WRITE_SMS":
                            p = "允许程序发送短信";
                            break;
                        case "android.permission.WRITE_SYNC_SETTINGS":
                            p = "允许程序写入同步设置";
                            break;

                    }

                    // Written back for every entry, which leaves unmatched entries unchanged
                    // because p still holds their original string.
                    permission[i] = p;
                }
            }
        }
        #endregion
    }
}
