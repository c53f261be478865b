/*
 * Reads metadata from an APK file by running an embedded executable and parsing the text it
 * prints. Dump() copies the tool out of the assembly's resources into the temp folder and stores
 * its path in the shared static mTempFileName. The five-argument Dump then runs it with "dump
 * badging" and, if asked, "dump permissions", and hands back the raw output.
 * GetApkInfoByBaseResult and GetApkInfoByPermResult pick fields out of that text line by line with
 * regular expressions. GetApkManifestInfo ties these steps together and also unpacks the icon into
 * the per-user ApkInstaller folder, while GetPermissionsDescription turns permission names into
 * Chinese labels with dangerous ones sorted first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CoreUtils.Common
{
    /// <summary>
    /// All members are static, and the only mutable state is the tool path in mTempFileName, which
    /// every caller in the process shares.
    /// </summary>
    public class ApkHelper
    {
        #region 变量定义

        #region AAPT.exe

        /// <summary>
        /// Dump() both checks for a file of this name in the temp folder and passes this name to
        /// the archive step, so the two uses must stay identical.
        /// </summary>
        private const string FILENAME = "ApkHelper.dll";
        /// <summary>
        /// Null until Dump() first runs. Dump() sets it to the temp-folder path plus FILENAME
        /// before checking whether that file exists, so a non-null value does not prove the tool is
        /// present.
        /// </summary>
        private static string mTempFileName;

        #endregion

        #region APK图片

        /// <summary>
        /// 应用数据目录（APK图标保存位置）
        /// </summary>
        static string APPLICATIONPATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ApkInstaller") + "\\";

        #endregion

        #endregion


        /// <summary>
        /// ApiVersion转至为Android版本号
        /// </summary>
        /// <param name="apiver"></param>
        /// <returns></returns>
        public static string ApiVerToAndroidVer(string apiver)
        {
            string andver = apiver;
            // Only API levels "1" to "8" are mapped; for example "7" gives "Android 2.1". Matching
            // is on the exact string, so "07", " 7" or "9" fall through and come back unchanged,
            // and a null input returns null.
            switch (apiver)
            {
                case "1":
                    andver = "Android 1.0";
                    break;
                case "2":
                    andver = "Android 1.1";
                    break;
                case "3":
                    andver = "Android 1.5";
                    break;
                case "4":
                    andver = "Android 1.6";
                    break;
                case "5":
                    andver = "Android 2.0";
                    break;
                case "6":
                    andver = "Android 2.0.1";
                    break;
                case "7":
                    andver = "Android 2.1";
                    break;
                case "8":
                    andver = "Android 2.2";
                    break;
            }

            return andver;
        }

        /// <summary>
        /// 获取APK信息
        /// </summary>
        /// <param name="apkFilePath"></param>
        /// <param name="versionName"></param>
        /// <param name="versionCode"></param>
        /// <param name="minSdkVersion"></param>
        /// <param name="packageName"></param>
        /// <param name="packageLabel"></param>
        /// <param name="iconPath"></param>
        /// <param name="permissions"></param>
        /// <param name="permissionsDescription"></param>
        /// <returns></returns>
        public static bool GetApkManifestInfo(string apkFilePath, out string versionName, out string versionCode, out string minSdkVersion, out string packageName, 
                                                out string packageLabel, out string iconPath, out List<string> permissions, out List<PermissionDescription> permissionsDescription) 
        {
            // Every out parameter is set to null first, so the early return below leaves nulls. If
            // an exception occurs part way through, values already filled in keep what was parsed.
            versionCode = null;
            versionName = null;
            minSdkVersion = null;
            packageLabel = null;
            packageName = null;
            iconPath = null;
            permissions = null;
            permissionsDescription = null;

            try
            {
                // A false result comes only from this check or from a caught exception. If the
                // tool produces no output, the method still returns true with the fields left
                // null.
                if (string.IsNullOrEmpty(apkFilePath) || !File.Exists(apkFilePath))
                {
                    return false;
                }
                // Prepares the tool so mTempFileName points at it before the run below. The
                // five-argument Dump would also do this itself, but only when mTempFileName is
                // still null.
                Dump();

                //第一步：获取到APK基本信息
                string sbBaseResult = null;
                // Both buffers start null, so a run that is skipped or fails reaches the parsers
                // as null input, which each of them accepts.
                string sbPermResult = null;
                // Both flags are true, so the tool runs twice in sequence. The first run gives the
                // badging text for the package fields and the second gives the permission list.
                Dump(apkFilePath, true, true, out sbBaseResult, out sbPermResult);

                //第二步：获取到versionName、versionCode、minSdkVersion、packageName、icon
                string iconName = null;
                // The caller's out parameters are passed straight through, so they receive
                // whatever the badging parser finds, including null for missing keys.
                GetApkInfoByBaseResult(sbBaseResult, out versionName, out versionCode, out minSdkVersion, out packageName, out packageLabel, out iconName);
                
                //第三步：获取APK图标
                string iconFileName = packageName + ".png";
                // The icon is saved under the package name, for example "com.example.app.png". A
                // null packageName still concatenates to ".png", which passes IsPlainFileName;
                // that check only refuses names that would resolve outside APPLICATIONPATH.
                if (iconName != null && IsPlainFileName(iconFileName))
                {
                    string errorinfo; 
                    bool zipresult = ZipandUnZip.UnZipFile(apkFilePath, iconName, APPLICATIONPATH, iconFileName, out errorinfo);
                    if (zipresult)
                    {
                        // iconPath stays null whenever the icon step is skipped or the archive
                        // call returns false.
                        iconPath = Path.Combine(APPLICATIONPATH, iconFileName);
                    }
                }

                //第四步：获取到权限信息
                GetApkInfoByPermResult(sbPermResult, out permissions);

                //权限进阶
                permissionsDescription = GetPermissionsDescription(permissions);

                return true;
            }
            catch (Exception e)
            {
                // Any exception ends here with false, and out values assigned before the failure
                // are not reset.
                return false;
            }
        }

        /// <summary>
        /// 获取APK信息
        /// </summary>
        /// <param name="versionCode">返回给上级函数的参数</param>
        /// <returns>false :失败 , true : 成功</returns>
        public static bool GetApkManifestInfo(string apkFilePath, out string packageName,out string versionCode) 
        {
            // This lighter overload serves callers that need only the package name and version
            // code. It runs the tool once and skips the permission dump.
            versionCode = null;
            packageName = null;

            try
            {
                if (string.IsNullOrEmpty(apkFilePath) || !File.Exists(apkFilePath))
                {
                    return false;
                }
                // Same tool preparation as in the full overload, needed for the same reason.
                Dump();

                //第一步：获取到APK基本信息
                string sbBaseResult = null;
                string sbPermResult = null;
                // permResult is false, so only the badging run happens and sbPermResult stays
                // null.
                Dump(apkFilePath, true, false, out sbBaseResult, out sbPermResult);

                //第二步：获取到versionName、versionCode、minSdkVersion、packageName、icon
                string iconName = null, versionName = null, minSdkVersion = null, packageLabel = null;
                // The other parsed fields go into locals that are then dropped; only packageName
                // and versionCode reach the caller.
                GetApkInfoByBaseResult(sbBaseResult, out versionName, out versionCode, out minSdkVersion, out packageName, out packageLabel, out iconName);

                // As in the full overload, true only means no exception occurred, and both values
                // can still be null.
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks that a name, used as is, would land directly inside APPLICATIONPATH.
        /// Path.GetInvalidFileNameChars includes the directory separators, so "a\\b.png" is
        /// rejected before any path work is done.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }
            // Both sides go through Path.GetFullPath, so "." or ".." segments are resolved and the
            // trailing separator on APPLICATIONPATH is trimmed away before the comparison.
            string basePath = Path.GetFullPath(APPLICATIONPATH);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // For "com.a.png" the parent folder equals the base, so the result is true. For ".."
            // the full path is the base's own parent, whose directory differs, so the result is
            // false. Case is ignored in the comparison.
            return string.Equals(Path.GetDirectoryName(fullPath).TrimEnd(Path.DirectorySeparatorChar), basePath.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Collects the text after "uses-permission: " on each line of the permission dump. For
        /// example, "uses-permission: android.permission.CAMERA" gives "android.permission.CAMERA".
        /// </summary>
        private static void GetApkInfoByPermResult(string sbPermResult, out List<string> permissions) 
        {
            // The list is created only on the first match. A null result therefore means the dump
            // was null or had no permission lines, and duplicate lines are kept in their original
            // order.
            permissions = null; 
            try
            {
                if (sbPermResult != null)
                {
                    // Lines are split only on Environment.NewLine, and empty pieces are dropped.
                    string[] lines = sbPermResult.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string lineLogInfo in lines)
                    {
                        // The capture group is greedy and takes everything after the prefix up to
                        // the end of the line, including any trailing text.
                        string pattern = @"uses-permission: (.*)";
                        // IgnoreCase lets a differently cased prefix match too. Multiline changes
                        // only ^ and $, which this pattern does not use.
                        Regex reg = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        Match match = reg.Match(lineLogInfo);
                        // Groups.Count includes group 0, so a count above 1 means the capture
                        // group exists.
                        if (match.Success && match.Groups.Count > 1)
                        {
                            if (permissions == null)
                            {
                                permissions = new List<string>();
                            }
                            permissions.Add(match.Groups[1].Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Scans the badging text with three independent patterns per line. A field matched again
        /// on a later line is overwritten, so the last value found wins, and empty captures are
        /// stored as null.
        /// </summary>
        private static void GetApkInfoByBaseResult(string sbBaseResult, out string versionName, out string versionCode, out string minSdkVersion, out string packageName, 
                                                    out string packageLabel, out string iconName) 
        {
            // All outputs start null, so a null input or text without the expected keys returns
            // nulls for every field.
            versionCode = null;
            versionName = null;
            minSdkVersion = null;
            packageLabel = null;
            packageName = null;
            iconName = null;

            try
            {
                if (sbBaseResult != null)
                {
                    // Each line is tested against all three patterns, so a single line may set
                    // fields from more than one of them.
                    string[] lines = sbBaseResult.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string lineLogInfo in lines)
                    {
                        // On "package: name='com.a' versionCode='12' versionName='1.0'" the groups
                        // are "com.a", "12" and "1.0". Each group is greedy and runs to the last
                        // quote that still lets the rest match, so the final group ends at the
                        // last quote on the line.
                        string pattern = @"package:.*name='(.*)'.*versionCode='(.*)'.*versionName='(.*)'";
                        Regex reg = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        Match match = reg.Match(lineLogInfo);
                        // A count of at least 4 means group 0 plus the three captures.
                        if (match.Success && match.Groups.Count >= 4)
                        {
                            packageName = string.IsNullOrEmpty(match.Groups[1].Value) ? null : match.Groups[1].Value;
                            // The version code is kept as text and is never parsed as a number, so
                            // "0012" stays "0012".
                            versionCode = string.IsNullOrEmpty(match.Groups[2].Value) ? null : match.Groups[2].Value;
                            versionName = string.IsNullOrEmpty(match.Groups[3].Value) ? null : match.Groups[3].Value;
                        }
                        // The label must come before the icon on the same line. For example,
                        // "application: label='Demo' icon='res/drawable/icon.png'" gives "Demo"
                        // and "res/drawable/icon.png", and that icon path later names what is read
                        // from the APK.
                        pattern = @"application:.*label='(.*)'.*icon='(.*)'";
                        reg = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        match = reg.Match(lineLogInfo);
                        // A count of at least 3 means group 0 plus the label and icon captures.
                        if (match.Success && match.Groups.Count >= 3)
                        {
                            packageLabel = string.IsNullOrEmpty(match.Groups[1].Value) ? null : match.Groups[1].Value;
                            iconName = string.IsNullOrEmpty(match.Groups[2].Value) ? null : match.Groups[2].Value;
                        }
                        // Does not match "targetSdkVersion:'…'" because a letter may not precede
                        // the name. Whichever matching line comes last sets minSdkVersion.
                        pattern = @"(?<![A-Za-z])sdkVersion:'(.*)'";
                        reg = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        match = reg.Match(lineLogInfo);
                        if (match.Success && match.Groups.Count >= 2)
                        {
                            // For example, "sdkVersion:'8'" stores "8", which ApiVerToAndroidVer
                            // maps to "Android 2.2".
                            minSdkVersion = string.IsNullOrEmpty(match.Groups[1].Value) ? null : match.Groups[1].Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Runs the tool on the APK and returns its standard output as text. baseResult selects the
        /// "dump badging" run and permResult the "dump permissions" run, and a run that is not
        /// selected or that throws leaves its output null.
        /// </summary>
        private static void Dump(string apkFilePath, bool baseResult, bool permResult, out string sbBaseResult, out string sbPermResult) 
        {
            // Both outputs are nulled first so every return path, including the catch, leaves them
            // defined.
            sbBaseResult = null;
            sbPermResult = null;
            try
            {
                if (string.IsNullOrEmpty(apkFilePath))
                {
                    sbBaseResult = null;
                    sbPermResult = null;
                    return;
                }
                // Prepares the tool lazily when this method is reached before any Dump() call.
                if (mTempFileName == null)
                {
                    Dump();
                }
                // The APK path is wrapped in double quotes so that a path containing spaces
                // reaches the tool as one argument.
                string cmdArguments = " dump badging \"" + apkFilePath + "\"";
                ProcessStartInfo psi = new ProcessStartInfo();
                // If Dump() could not produce the file, this path names a missing executable.
                // Process.Start then throws, and the catch below leaves the outputs null.
                psi.FileName = mTempFileName;
                psi.Arguments = cmdArguments;
                psi.ErrorDialog = false;
                psi.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                // ErrorDialog and CreateNoWindow keep the run from showing any window.
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true; 
                // One Process object serves both runs, and StartInfo is assigned again before each
                // Start.
                Process process = new Process();
                if (baseResult)
                {
                    process.StartInfo = psi;
                    process.Start();
                    // ReadToEnd blocks until the tool closes its output stream, which is how this
                    // method waits for each run to finish.
                    sbBaseResult = process.StandardOutput.ReadToEnd();

                    // The text is turned back into bytes with Encoding.Default and those bytes are
                    // decoded as UTF-8. This restores UTF-8 labels only when the stream was read
                    // with that same default code page.
                    sbBaseResult = Encoding.UTF8.GetString(Encoding.Default.GetBytes(sbBaseResult));
                }

                // The permission run starts only after the badging output has been read fully,
                // because both runs share the same Process and psi.
                if (permResult)
                {
                    // Uses the same quoting as the badging run; only Arguments changes on the
                    // reused psi.
                    cmdArguments = " dump permissions \"" + apkFilePath + "\"";
                    psi.Arguments = cmdArguments;
                    process.StartInfo = psi;
                    process.Start();
                    // If only permResult is true, sbBaseResult stays null.
                    sbPermResult = process.StandardOutput.ReadToEnd();

                    sbPermResult = Encoding.UTF8.GetString(Encoding.Default.GetBytes(sbPermResult));
                }
                
                process.Close();
                process.Dispose();
                process = null;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Makes sure the tool exists as FILENAME in the temp folder. If the file is missing, the
        /// embedded resource is written to a new temp file, which is then passed to
        /// ZipandUnZip.UnZipFile twice, first with the name "mgwz.dll" and then with FILENAME.
        /// </summary>
        private static void Dump()
        {
            try
            {
                //判断是否已经拷贝过Aapt.exe
                string docPath = Path.GetTempPath();
                // Set before the existence check, so mTempFileName holds this path even when the
                // extraction below fails.
                mTempFileName = Path.Combine(Path.GetTempPath(), FILENAME);
                // An existing file is reused as it is. Extraction runs only while the file is
                // absent, so each later call skips straight past this block.
                if (mTempFileName == null || !File.Exists(mTempFileName))
                {
                    // Path.GetTempFileName creates an empty, uniquely named file, which the
                    // FileMode.Create stream then overwrites.
                    string tmpZipPath = Path.GetTempFileName();
                    using (FileStream fs = new FileStream(tmpZipPath, FileMode.Create, FileAccess.Write))
                    {
                        using (BinaryWriter bw = new BinaryWriter(fs))
                        {
                            bw.Write(CalviMex.Properties.Resources.ApkHelper);
                        }
                    }
                    string tmpZipFileName = "mgwz.dll";
                    string errorinfo;
                    // docPath and Path.GetTempPath() name the same folder, so both calls target
                    // one directory.
                    bool zipresult = ZipandUnZip.UnZipFile(tmpZipPath, tmpZipFileName, docPath, null, out errorinfo);
                    // The FILENAME step runs only if the first call returns true, and
                    // mTempFileName is assigned again only when both return true.
                    if (zipresult)
                    {
                        zipresult = ZipandUnZip.UnZipFile(tmpZipPath, FILENAME, Path.GetTempPath(), null, out errorinfo);
                        if (zipresult)
                        {
                            mTempFileName = Path.Combine(Path.GetTempPath(), FILENAME);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            	
            }
        }

        /// <summary>
        /// Maps each known permission or permission-group name to a PermissionDescription and drops
        /// names the switch does not list. Returns null for a null input, otherwise a list,
        /// possibly empty, with dangerous entries first.
        /// </summary>
        public static List<PermissionDescription> GetPermissionsDescription(List<string> permission) 
        {
            // Stays null only when the input is null. GetApkManifestInfo passes null here when no
            // permission lines were found.
            List<PermissionDescription> permissionsDescription = null;
            if (permission != null)
            {
                permissionsDescription = new List<ApkHelper.PermissionDescription>();
                // Items are built in input order, and a name that appears twice yields two
                // entries.
                for (int i = 0; i < permission.Count; i++)
                {
                    // A new item is made for each name; the switch either fills it or, for unknown
                    // names, discards it.
                    PermissionDescription item = new PermissionDescription();
                    #region
                    // Matching is exact and case-sensitive, so a value whose casing or trailing
                    // characters differ from these cases falls to default and is skipped.
                    switch (permission[i])
                    {
                        // Permission-group names, which start with "android.permission-group.",
                        // and single permission names go through the same switch and produce the
                        // same kind of item.
                        case "android.permission-group.ACCOUNTS":
                            item.label = "您的帐户";
                            item.detail = "访问可用的帐户。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.COST_MONEY":
                            item.label = "需要您付费的服务";
                            item.detail = "允许应用程序执行可能需要您付费的操作。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.DEVELOPMENT_TOOLS":
                            item.label = "开发工具";
                            item.detail = "只有应用程序开发人员才会用到的功能。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.LOCATION":
                            item.label = "您的位置";
                            item.detail = "监视您的物理位置";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.HARDWARE_CONTROLS":
                            item.label = "硬件控件";
                            item.detail = "直接访问手机上的硬件。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.MESSAGES":
                            item.label = "您的信息";
                            item.detail = "读写短信、电子邮件和其他信息。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.NETWORK":
                            item.label = "网络通信";
                            item.detail = "允许应用程序访问各种网络功能。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.PERSONAL_INFO":
                            item.label = "您的个人信息";
                            item.detail = "直接访问手机上存储的联系人和日历。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.PHONE_CALLS":
                            item.label = "手机通话";
                            item.detail = "监管、记录和处理电话呼叫。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.STORAGE":
                            item.label = "存储";
                            item.detail = "访问 SD 卡。";
                            item.isDanger = true;
                            break;
                        case "android.permission-group.SYSTEM_TOOLS":
                            item.label = "系统工具";
                            item.detail = "对系统进行低级访问和控制。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_CHECKIN_PROPERTIES":
                            item.label = "访问检入属性";
                            item.detail = "允许对检入服务上传的属性进行读/写访问。普通应用程序不能使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_COARSE_LOCATION":
                            item.label = "（基于网络的）粗略位置";
                            item.detail = "访问粗略的位置源（例如蜂窝网络数据库）以确定手机的大体位置（如果可以）。恶意应用程序可借此确定您所处的大体位置。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_FINE_LOCATION":
                            item.label = "精准的(GPS)位置";
                            item.detail = "访问精准的位置源，例如手机上的全球定位系统（如果有）。恶意应用程序可能会借此确定您所处的位置，并可能消耗额外的电池电量。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS":
                            item.label = "访问额外的位置信息提供程序命令";
                            item.detail = "访问额外的位置信息提供程序命令。恶意应用程序可借此干扰 GPS 或其他位置源的正常工作。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_MOCK_LOCATION":
                            item.label = "使用模拟地点来源进行测试";
                            item.detail = "创建模拟地点来源进行测试。恶意应用程序可能利用此选项覆盖由真实地点来源（如 GPS 或网络提供商）传回的地点和/或状态。";
                            item.isDanger = true;
                            break;
                        case "android.permission.ACCESS_NETWORK_STATE":
                            item.label = "查看网络状态";
                            item.detail = "允许应用程序查看所有网络的状态。";
                            item.isDanger = false;
                            break;
                        case "android.permission.ACCESS_SURFACE_FLINGER":
                            item.label = "访问 SurfaceFlinger";
                            item.detail = "允许应用程序使用 SurfaceFlinger 低级别功能。";
                            item.isDanger = false;
                            break;
                        case "android.permission.ACCESS_WIFI_STATE":
                            item.label = "查看 Wi-Fi 状态";
                            item.detail = "允许应用程序查看有关 Wi-Fi 状态的信息。";
                            item.isDanger = false;
                            break;
                        case "android.permission.BATTERY_STATS":
                            item.label = "修改电池统计信息";
                            item.detail = "允许修改收集的电池使用情况统计信息。普通应用程序不能使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.BLUETOOTH":
                            item.label = "创建蓝牙连接";
                            item.detail = "允许应用程序查看本地蓝牙手机的配置，以及建立或接受与配对设备的连接。";
                            item.isDanger = false;
                            break;
                        case "android.permission.BLUETOOTH_ADMIN":
                            item.label = "蓝牙管理";
                            item.detail = "允许应用程序配置本地蓝牙手机，以及发现远程设备并与其配对。";
                            item.isDanger = false;
                            break;
                        case "android.permission.BRICK":
                            item.label = "永久停用手机";
                            item.detail = "允许应用程序永久停用整个手机，这非常危险。";
                            item.isDanger = false;
                            break;
                        case "android.permission.BROADCAST_PACKAGE_REMOVED":
                            item.label = "发送包删除的广播";
                            item.detail = "允许应用程序广播已删除某应用程序包的通知。恶意应用程序可借此终止任何正在运行的其他应用程序。";
                            item.isDanger = true;
                            break;
                        case "android.permission.BROADCAST_STICKY":
                            item.label = "发送置顶广播";
                            item.detail = "允许应用程序发送顽固广播，这些广播在结束后仍会保留。恶意应用程序可能会借此使手机耗用太多内存，从而降低其速度或稳定性。";
                            item.isDanger = true;
                            break;
                        case "android.permission.CALL_PHONE":
                            item.label = "直接拨打电话号码";
                            item.detail = "允许应用程序在您不介入的情况下拨打电话。恶意应用程序可借此在您的话费单上产生意外通话费。请注意，此权限不允许应用程序拨打紧急呼救电话。";
                            item.isDanger = true;
                            break;
                        case "android.permission.CALL_PRIVILEGED":
                            item.label = "直接呼叫任何电话号码";
                            item.detail = "允许应用程序在您不介入的情况下拨打任何电话（包括紧急呼救）。恶意应用程序可借此向应急服务机构拨打骚扰电话甚至非法电话。";
                            item.isDanger = true;
                            break;
                        case "android.permission.CAMERA":
                            item.label = "拍照";
                            item.detail = "允许应用程序使用相机拍照，这样应用程序可随时收集进入相机镜头的图像。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CHANGE_COMPONENT_ENABLED_STATE":
                            item.label = "启用或停用应用程序组件";
                            item.detail = "允许应用程序更改是否启用其他应用程序的组件。恶意应用程序可借此停用重要的手机功能。使用此权限时务必谨慎，因为这可能导致应用程序组件进入不可用、不一致或不稳定的状态。";
                            item.isDanger = true;
                            break;
                        case "android.permission.CHANGE_CONFIGURATION":
                            item.label = "更改用户界面设置";
                            item.detail = "允许应用程序更改当前配置，例如语言设置或整体的字体大小。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CHANGE_NETWORK_STATE":
                            item.label = "更改网络连接性";
                            item.detail = "允许应用程序更改网络连接的状态。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CHANGE_WIFI_STATE":
                            item.label = "更改 Wi-Fi 状态";
                            item.detail = "允许应用程序连接到 Wi-Fi 接入点以及与 Wi-Fi 接入点断开连接，并对配置的 Wi-Fi 网络进行更改。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CLEAR_APP_CACHE":
                            item.label = "删除所有应用程序缓存数据";
                            item.detail = "允许应用程序通过删除应用程序缓存目录中的文件释放手机存储空间。通常此权限只适用于系统进程。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CLEAR_APP_USER_DATA":
                            item.label = "删除其他应用程序的数据";
                            item.detail = "允许应用程序清除用户数据。";
                            item.isDanger = false;
                            break;
                        case "android.permission.CONTROL_LOCATION_UPDATES":
                            item.label = "控制位置更新通知";
                            item.detail = "允许启用/停用来自收音机的位置更新通知。普通应用程序不能使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.DELETE_CACHE_FILES":
                            item.label = "删除其他应用程序的缓存";
                            item.detail = "允许应用程序删除缓存文件。";
                            item.isDanger = false;
                            break;
                        case "android.permission.DELETE_PACKAGES":
                            item.label = "删除应用程序";
                            item.detail = "允许应用程序删除 Android 包。恶意应用程序可借此删除重要的应用程序。";
                            item.isDanger = true;
                            break;
                        case "android.permission.DEVICE_POWER":
                            item.label = "开机或关机";
                            item.detail = "允许应用程序打开或关闭手机。";
                            item.isDanger = false;
                            break;
                        case "android.permission.DIAGNOSTIC":
                            item.label = "读取/写入诊断所拥有的资源";
                            item.detail = "允许应用程序读取/写入诊断组所拥有的任何资源（例如，/dev 中的文件）。这可能会影响系统稳定性和安全性。此权限仅供制造商或运营商诊断硬件问题。";
                            item.isDanger = true;
                            break;
                        case "android.permission.DISABLE_KEYGUARD":
                            item.label = "停用键锁";
                            item.detail = "允许应用程序停用键锁和任何关联的密码安全设置。例如，在手机上接听电话时停用键锁，在通话结束后重新启用键锁。";
                            item.isDanger = false;
                            break;
                        case "android.permission.DUMP":
                            item.label = "检索系统内部状态";
                            item.detail = "允许应用程序检索系统的内部状态。恶意应用程序可借此检索它们本不需要的各种保密信息和安全信息。";
                            item.isDanger = true;
                            break;
                        case "android.permission.EXPAND_STATUS_BAR":
                            item.label = "展开/收拢状态栏";
                            item.detail = "允许应用程序展开或收拢状态栏。";
                            item.isDanger = false;
                            break;
                        case "android.permission.FACTORY_TEST":
                            item.label = "在出厂测试模式下运行";
                            item.detail = "作为一项低级制造商测试来运行，从而允许对手机硬件进行完全访问。此权限仅当手机在制造商测试模式下运行时才可用。";
                            item.isDanger = true;
                            break;
                        case "android.permission.FLASHLIGHT":
                            item.label = "控制闪光灯";
                            item.detail = "允许应用程序控制闪光灯。";
                            item.isDanger = false;
                            break;
                        case "android.permission.FORCE_BACK":
                            item.label = "强制应用程序关闭";
                            item.detail = "允许应用程序强制前端的任何活动关闭并重新开始。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.GET_ACCOUNTS":
                            item.label = "发现已知帐户";
                            item.detail = "允许应用程序获取手机已知的帐户列表。";
                            item.isDanger = false;
                            break;
                        case "android.permission.GET_PACKAGE_SIZE":
                            item.label = "计算应用程序存储空间";
                            item.detail = "允许应用程序检索其代码、数据和缓存大小";
                            item.isDanger = false;
                            break;
                        case "android.permission.GET_TASKS":
                            item.label = "检索当前运行的应用程序";
                            item.detail = "允许应用程序检索有关当前和最近运行的任务的信息。恶意应用程序可借此发现有关其他应用程序的保密信息。";
                            item.isDanger = true;
                            break;
                        case "android.permission.HARDWARE_TEST":
                            item.label = "测试硬件";
                            item.detail = "允许应用程序控制各外围设备以进行硬件测试。";
                            item.isDanger = false;
                            break;
                        case "android.permission.INJECT_EVENTS":
                            item.label = "按键和控制按钮";
                            item.detail = "允许应用程序将其自己的输入活动（按键等）提供给其他应用程序。恶意应用程序可借此掌控手机。";
                            item.isDanger = true;
                            break;
                        case "android.permission.INSTALL_PACKAGES":
                            item.label = "直接安装应用程序";
                            item.detail = "允许应用程序安装全新的或更新的 Android 包。恶意应用程序可能会借此添加其具有任意权限的新应用程序。";
                            item.isDanger = true;
                            break;
                        case "android.permission.public_SYSTEM_WINDOW":
                            item.label = "显示未授权的窗口";
                            item.detail = "允许创建专用于内部系统用户界面的窗口。普通应用程序不能使用此权限。";
                            item.isDanger = true;
                            break;
                        // Uses the same label and detail as the network group entry but sets
                        // isDanger to false, so it sorts after the dangerous items.
                        case "android.permission.INTERNET":
                            item.label = "网络通信";
                            item.detail = "允许应用程序访问各种网络功能。";
                            item.isDanger = false;
                            break;
                        case "android.permission.MANAGE_APP_TOKENS":
                            item.label = "管理应用程序令牌";
                            item.detail = "允许应用程序创建和管理自己的令牌，从而绕开其常规的 Z 方向。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.MASTER_CLEAR":
                            item.label = "将系统恢复为出厂设置";
                            item.detail = "允许应用程序将系统恢复为出厂设置，即清除所有数据、配置以及所安装的应用程序。";
                            item.isDanger = false;
                            break;
                        case "android.permission.MODIFY_AUDIO_SETTINGS":
                            item.label = "更改您的音频设置";
                            item.detail = "允许应用程序修改整个系统的音频设置，如音量和路由。";
                            item.isDanger = false;
                            break;
                        case "android.permission.MODIFY_PHONE_STATE":
                            item.label = "修改手机状态";
                            item.detail = "允许应用程序控制设备的电话功能。拥有此权限的应用程序可自行切换网络、打开和关闭无线通信等，而不会通知您。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_PHONE_STATE":
                            item.label = "读取手机状态和身份";
                            item.detail = "允许应用程序访问设备的手机功能。有此权限的应用程序可确定此手机的号码和序列号，是否正在通话，以及对方的号码等。";
                            item.isDanger = true;
                            break;
                        case "android.permission.MOUNT_UNMOUNT_FILESYSTEMS":
                            item.label = "装载和卸载文件系统";
                            item.detail = "允许应用程序装载和卸载可移动存储器的文件系统。";
                            item.isDanger = false;
                            break;
                        case "android.permission.PERSISTENT_ACTIVITY":
                            item.label = "让应用程序始终运行";
                            item.detail = "允许应用程序部分持续运行，这样系统便不能将其用于其他应用程序。";
                            item.isDanger = false;
                            break;
                        case "android.permission.PROCESS_OUTGOING_CALLS":
                            item.label = "拦截外拨电话";
                            item.detail = "允许应用程序处理外拨电话或更改要拨打的号码。恶意应用程序可能会借此监视、另行转接甚至阻止外拨电话。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_CALENDAR":
                            item.label = "读取日历活动";
                            item.detail = "允许应用程序读取您手机上存储的所有日历活动。恶意应用程序可借此将您的日历活动发送给其他人。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_CONTACTS":
                            item.label = "读取联系人数据";
                            item.detail = "允许应用程序读取您手机上存储的所有联系人（地址）数据。恶意应用程序可借此将您的数据发送给其他人。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_FRAME_BUFFER":
                            item.label = "读取帧缓冲区";
                            item.detail = "允许应用程序读取帧缓冲区中的内容。";
                            item.isDanger = false;
                            break;
                        case "android.permission.READ_INPUT_STATE":
                            item.label = "记录您键入的内容和执行的操作";
                            item.detail = "允许应用程序查看您按的键，即使在与其他应用程序交互（例如输入密码）时也不例外。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_LOGS":
                            item.label = "读取系统日志文件";
                            item.detail = "允许应用程序从系统的各日志文件中读取信息。这样应用程序可以发现您的手机使用情况，但这些信息不应包含任何个人信息或保密信息。";
                            item.isDanger = false;
                            break;
                        case "android.permission.READ_OWNER_DATA":
                            item.label = "读取所有者数据";
                            item.detail = "允许应用程序读取您手机上存储的手机所有者数据。恶意应用程序可借此读取手机所有者数据。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_SMS":
                            item.label = "读取短信或彩信";
                            item.detail = "允许应用程序读取您的手机或 SIM 卡中存储的短信。恶意应用程序可借此读取您的机密信息。";
                            item.isDanger = true;
                            break;
                        case "android.permission.READ_SYNC_SETTINGS":
                            item.label = "读取同步设置";
                            item.detail = "允许应用程序读取同步设置，例如是否为“联系人”启用同步。";
                            item.isDanger = false;
                            break;
                        case "android.permission.READ_SYNC_STATS":
                            item.label = "读取同步统计信息";
                            item.detail = "允许应用程序读取同步统计信息；例如已发生的同步历史记录。";
                            item.isDanger = false;
                            break;
                        case "android.permission.REBOOT":
                            item.label = "强行重新启动手机";
                            item.detail = "允许应用程序强行重新启动手机。";
                            item.isDanger = false;
                            break;
                        case "android.permission.RECEIVE_BOOT_COMPLETED":
                            item.label = "开机时自动启动";
                            item.detail = "允许应用程序在系统完成启动后即自行启动。这样会延长手机的启动时间，而且如果应用程序一直运行，会降低手机的整体速度。";
                            item.isDanger = false;
                            break;
                        case "android.permission.RECEIVE_MMS":
                            item.label = "接收彩信";
                            item.detail = "允许应用程序接收和处理彩信。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            item.isDanger = true;
                            break;
                        case "android.permission.RECEIVE_SMS":
                            item.label = "接收短信";
                            item.detail = "允许应用程序接收和处理短信。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            item.isDanger = true;
                            break;
                        case "android.permission.RECEIVE_WAP_PUSH":
                            item.label = "接收 WAP";
                            item.detail = "允许应用程序接收和处理 WAP 信息。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            item.isDanger = true;
                            break;
                        case "android.permission.RECORD_AUDIO":
                            item.label = "录音";
                            item.detail = "允许应用程序访问录音路径。";
                            item.isDanger = false;
                            break;
                        case "android.permission.REORDER_TASKS":
                            item.label = "对正在运行的应用程序重新排序";
                            item.detail = "允许应用程序将任务移至前端和后台。恶意应用程序可借此强行进入前端，而不受您的控制。";
                            item.isDanger = true;
                            break;
                        case "android.permission.RESTART_PACKAGES":
                            item.label = "重新启动应用程序";
                            item.detail = "允许应用程序重新启动程序。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SEND_SMS":
                            item.label = "发送短信";
                            item.detail = "允许应用程序发送短信。恶意应用程序可能会不经您的确认就发送信息，给您带来费用。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_ACTIVITY_WATCHER":
                            item.label = "监控所有应用程序的启动";
                            item.detail = "允许应用程序监控系统启动活动的方式。恶意应用程序可借此彻底损坏系统。此权限仅在开发时才需要，普通的手机应用不需要。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_ALWAYS_FINISH":
                            item.label = "关闭所有后台应用程序";
                            item.detail = "允许应用程序控制活动是否始终是一转至后台就完成。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_ANIMATION_SCALE":
                            item.label = "修改全局动画速度";
                            item.detail = "允许应用程序随时更改全局动画速度（加快或放慢动画）。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SET_DEBUG_APP":
                            item.label = "启用应用程序调试";
                            item.detail = "允许应用程序启动对其他应用程序的调试。恶意应用程序可借此终止其他应用程序。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_ORIENTATION":
                            item.label = "更改屏幕显示方向";
                            item.detail = "允许应用程序随时更改屏幕的旋转方向。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_PREFERRED_APPLICATIONS":
                            item.label = "设置首选应用程序";
                            item.detail = "允许应用程序修改首选的应用程序。这样恶意应用程序可能会暗中更改运行的应用程序，从而骗过您的现有应用程序来收集您的保密数据";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_PROCESS_FOREGROUND":
                            item.label = "允许应用程序强行运行到前端";
                            item.detail = "允许应用程序强行运行到前端。恶意应用程序可借此强行进入前端，而不受您的控制。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_PROCESS_LIMIT":
                            item.label = "限制运行的进程个数";
                            item.detail = "允许应用程序控制将运行的进程数上限。普通应用程序从不需要使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.SET_TIME_ZONE":
                            item.label = "设置时区";
                            item.detail = "允许应用程序更改手机的时区。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SET_WALLPAPER":
                            item.label = "设置壁纸";
                            item.detail = "允许应用程序设置系统壁纸。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SET_WALLPAPER_HINTS":
                            item.label = "设置有关壁纸大小的提示";
                            item.detail = "允许应用程序设置有关壁纸大小的提示。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SIGNAL_PERSISTENT_PROCESSES":
                            item.label = "向应用程序发送 Linux 信号";
                            item.detail = "允许应用程序请求将所提供的信号发送给所有持久进程。";
                            item.isDanger = false;
                            break;
                        case "android.permission.STATUS_BAR":
                            item.label = "停用或修改状态栏";
                            item.detail = "允许应用程序停用状态栏或者增删系统图标。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SUBSCRIBED_FEEDS_READ":
                            item.label = "读取订阅的供稿";
                            item.detail = "允许应用程序获取有关当前同步的供稿的详细信息。";
                            item.isDanger = false;
                            break;
                        case "android.permission.SYSTEM_ALERT_WINDOW":
                            item.label = "显示系统级警报";
                            item.detail = "允许应用程序显示系统警报窗口。恶意应用程序可借此掌控整个手机屏幕。";
                            item.isDanger = true;
                            break;
                        case "android.permission.VIBRATE":
                            item.label = "控制振动器";
                            item.detail = "允许应用程序控制振动器。";
                            item.isDanger = false;
                            break;
                        case "android.permission.WAKE_LOCK":
                            item.label = "防止手机休眠";
                            item.detail = "允许应用程序防止手机进入休眠状态。";
                            item.isDanger = false;
                            break;
                        case "android.permission.WRITE_APN_SETTINGS":
                            item.label = "写入“接入点名称”设置";
                            item.detail = "允许应用程序修改 APN 设置，例如任何 APN 的代理和端口。";
                            item.isDanger = false;
                            break;
                        case "android.permission.WRITE_CALENDAR":
                            item.label = "添加或修改日历活动以及向邀请对象发送电子邮件";
                            item.detail = "允许应用程序添加或更改日历中的活动，这可能会向邀请对象发送电子邮件。恶意应用程序可能会借此清除或修改您的日历活动，或者向邀请对象发送电子邮件";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_CONTACTS":
                            item.label = "写入联系人数据";
                            item.detail = "允许应用程序修改您手机上存储的联系人（地址）数据。恶意应用程序可借此清除或修改您的联系人数据。";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_GSERVICES":
                            item.label = "修改 Google 服务地图";
                            item.detail = "允许应用程序修改 Google 服务地图。普通应用程序不能使用此权限。";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_OWNER_DATA":
                            item.label = "写入所有者数据";
                            item.detail = "允许应用程序修改您手机上存储的手机所有者数据。恶意应用程序可借此清除或修改所有者数据。";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_SETTINGS":
                            item.label = "修改全局系统设置";
                            item.detail = "允许应用程序修改系统设置方面的数据。恶意应用程序可借此破坏您的系统配置。";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_SMS":
                            item.label = "编辑短信或彩信";
                            item.detail = "允许应用程序写入手机或 SIM 卡中存储的短信。恶意应用程序可借此删除您的信息。";
                            item.isDanger = true;
                            break;
                        case "android.permission.WRITE_SYNC_SETTINGS":
                            item.label = "写入同步设置";
                            item.detail = "允许应用程序修改同步设置，例如是否为“联系人”启用同步。";
                            item.isDanger = false;
                            break;
                        // Unknown names set item to null so that the check below leaves them out
                        // of the list.
                        default:
                            item = null;
                            break;
                    }
                    #endregion
                    if (item != null)
                    {
                        permissionsDescription.Add(item);
                    }
                }
            }

            // Sorting happens only when a list was built; an empty list passes through unchanged.
            if (permissionsDescription != null)
            {
                // The comparer puts nulls last and items with isDanger true before the rest, and
                // treats any two items with the same flag as equal. List.Sort is not stable, so
                // the input order among equal items is not guaranteed to survive.
                permissionsDescription.Sort(delegate(ApkHelper.PermissionDescription first, ApkHelper.PermissionDescription second)
                {
                    if (first == null && second == null)
                    {
                        return 0;
                    }
                    else
                    {
                        if (first == null)
                        {
                            return 1;
                        }
                        else if (second == null)
                        {
                            return -1;
                        }
                        else
                        {
                            if (first.isDanger && second.isDanger)
                            {
                                return 0;
                            }
                            else if (first.isDanger)
                            {
                                return -1;
                            }
                            else if (second.isDanger)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                });
            }
            // Callers get null only when the input list was null.
            return permissionsDescription;
        }

        /// <summary>
        /// A display record built by GetPermissionsDescription for one permission or permission
        /// group.
        /// </summary>
        public class PermissionDescription
        {
            /// <summary>
            /// Short Chinese title shown for the permission.
            /// </summary>
            public string label;

            /// <summary>
            /// Longer Chinese explanation of what the permission allows.
            /// </summary>
            public string detail;

            /// <summary>
            /// When true, the item sorts into the first block; the flag does not decide whether the
            /// item is included.
            /// </summary>
            public bool isDanger;
        }
    }
}
