/*
 * Reads metadata from an Android package file: a signing-certificate fingerprint, the badging
 * fields (package name, version code and name, minimum SDK, label, icon path) and the requested
 * permissions, plus Chinese display text for known permissions. The manifest path first calls
 * ReleaseDumpTool, which writes an embedded zip to a temp file and unpacks the dump tool into the
 * temp folder, keeping the tool's path in the static mTempFileName. DumpApkInfo then runs that
 * tool with dump badging and dump permissions and returns its text output. ParseManifestString and
 * ParsePermissionString pull fields out with regular expressions. GetPermissionsDescription maps
 * permission names to descriptions sorted with dangerous entries first. Failures are logged and
 * come back as null values or a false result instead of exceptions.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using CoreUtils.Properties;

#endregion

namespace CoreUtils.Common {
    /// <summary>
    /// Every method here is static, and the only shared state is mTempFileName, so all calls in the
    /// process share one tool location.
    /// </summary>
    public class ApkHelper {
        /// <summary>
        /// Used both as the entry name pulled from the embedded archive and as the tool's file name
        /// in the temp folder, so the two must stay the same.
        /// </summary>
        private const string FILENAME = "ApkHelper.dll";
        /// <summary>
        /// Full path of the dump tool. It is null until ReleaseDumpTool first runs, and every later
        /// call sets it again to the temp-folder path, so it names the expected location even when
        /// the file is absent.
        /// </summary>
        private static string mTempFileName;
        //获取apk签名
        public static string GetSignatureString(string apkFilePath) {
            // Returns the fingerprint text produced by TypeConvert.ComputeStringMd5, or null when
            // the path is missing, extraction fails or any step throws.
            string signString = null;
            // A null or missing path returns null, the same value as a failed read, so callers
            // cannot tell the two cases apart.
            if (apkFilePath == null || !File.Exists(apkFilePath))
                return signString;

            // The temp path is joined by plain concatenation, which works because Path.GetTempPath
            // returns a folder path that ends with a separator.
            try {
                string outmessage;
                string fileName = "CERT.RSA";
                // The certificate entry is extracted under the fixed name CERT.RSA in the temp
                // folder, whatever its name inside the archive. Concurrent calls share that one
                // file.
                bool extractFlag = ZipandUnZip.UnZipFile(apkFilePath, "*.RSA", Path.GetTempPath(), fileName, out outmessage);
                // When UnZipFile reports false, signString stays null and nothing is logged. Only
                // exceptions reach the trace below.
                if (extractFlag) {
                    // Loads the certificate from the extracted file. The fingerprint therefore
                    // reflects whichever .RSA entry was written last under the fixed name.
                    X509Certificate X509 = X509Certificate.CreateFromSignedFile(Path.GetTempPath() + fileName);
                    // The fingerprint is the MD5 of the certificate's raw data written as a hex
                    // string, not of the raw bytes. Any failure here returns null instead of
                    // throwing.
                    signString = TypeConvert.ComputeStringMd5(X509.GetRawCertDataString());
                }
            }
            catch (Exception e) {
                // Resetting here keeps the result null even if the exception came after a partial
                // assignment.
                signString = null;
                LogEx.TRACE("[ApkHelper]", "GetSign failed," + e.Message + e.StackTrace);
            }
            return signString;
        }

        //版本列表 http://developer.android.com/intl/zh-cn/guide/topics/manifest/uses-sdk-element.html
        public static string ApiVerToAndroidVer(string apiver) {
            // API levels not listed come back unchanged. For example, "21" returns "21" and null
            // returns null.
            string androidVer = apiver;

            // Matches on the exact string, so inputs like "08" or " 8" fall through and come back
            // unchanged. Only the levels 1 to 8 are mapped. For example, "4" gives "Android 1.6".
            switch (apiver) {
                case "1":
                    androidVer = "Android 1.0";
                    break;
                case "2":
                    androidVer = "Android 1.1";
                    break;
                case "3":
                    androidVer = "Android 1.5";
                    break;
                case "4":
                    androidVer = "Android 1.6";
                    break;
                case "5":
                    androidVer = "Android 2.0";
                    break;
                case "6":
                    androidVer = "Android 2.0.1";
                    break;
                case "7":
                    androidVer = "Android 2.1";
                    break;
                case "8":
                    androidVer = "Android 2.2";
                    break;
            }
            // The result is either a mapped label or the original input, never an empty string
            // created here.
            return androidVer;
        }

        /// <summary>
        /// Full form. It fills every field from the two dumps and may extract the icon into the
        /// local apps folder. The return value only tells whether an exception escaped, not whether
        /// any field was found.
        /// </summary>
        public static bool GetApkManifestInfo(string apkFilePath, out string versionName, out string versionCode,
            out string minSdkVersion, out string packageName, out string packageLabel,
            out string iconPath, out List<string> permissions, out List<PermissionDescription> permissionsDescription) {
            // Every out value is cleared first, so an early return false still leaves all of them
            // null.
            versionCode = null;
            versionName = null;
            minSdkVersion = null;
            packageLabel = null;
            packageName = null;
            iconPath = null;
            permissions = null;
            permissionsDescription = null;
            //需要释放到本地，
            try {
                // This check is inside the try, so an invalid path string that makes File.Exists
                // throw is also logged and returns false.
                if (string.IsNullOrEmpty(apkFilePath) || !File.Exists(apkFilePath))
                    return false;

                // This must run before DumpApkInfo so mTempFileName names the tool. If it fails,
                // only a warning is logged, the dump then yields null strings, and this method
                // still returns true with every field null.
                ReleaseDumpTool();

                //利用aapt完成apk文件信息解析
                string manifestString = null;
                string permissionString = null;
                // Requests both the badging and the permissions dumps. The permissions dump is
                // what feeds the description list below.
                DumpApkInfo(apkFilePath, true, true, out manifestString, out permissionString);

                //解析manifestString
                string iconPathTemplate = null;
                // The icon path from the manifest is kept separate from iconPath. It is an entry
                // path inside the archive, not a file on disk.
                ParseManifestString(manifestString, out versionName, out versionCode, out minSdkVersion, out packageName,
                    out packageLabel, out iconPathTemplate);


                //提取icon
                if (iconPathTemplate != null && IsFileNameInFolder(Config.GetExternalLocalAppsPath(), packageName + ".png")) {
                    string outmessage = null;
                    // Extracts the archive entry named by the template and saves it under
                    // packageName + ".png". The same name is recomputed for iconPath so both refer
                    // to one file.
                    bool extrctFlag = ZipandUnZip.UnZipFile(apkFilePath, iconPathTemplate,
                        Config.GetExternalLocalAppsPath(), packageName + ".png", out outmessage);
                    // iconPath stays null when extraction fails, while the other fields keep their
                    // parsed values.
                    if (extrctFlag)
                        iconPath = Path.Combine(Config.GetExternalLocalAppsPath(), packageName + ".png");
                }
                
                //解析permissionString
                ParsePermissionString(permissionString, out permissions);
                // The descriptions come from the same list, so any permission missing from the
                // parsed list is also missing here.
                permissionsDescription = GetPermissionsDescription(permissions);
                // Reaching this line means only that no exception escaped. Individual fields can
                // still be null.
                return true;
            }
            catch (Exception ex) {
                LogEx.TRACE("[ApkHelper]", ex.Message + ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Short form for callers that need only the package name, version code and label. It skips
        /// the permissions dump and icon extraction.
        /// </summary>
        public static bool GetApkManifestInfo(string apkFilePath, out string packageName, out string versionCode, out string packageLabel) {
            // Cleared before the try so the false paths return null values.
            versionCode = null;
            packageName = null;
            packageLabel = null;

            //需要释放到本地，
            try {
                if (string.IsNullOrEmpty(apkFilePath) || !File.Exists(apkFilePath))
                    return false;

                // Same tool setup as the full form. A missing tool again leads to true with null
                // fields.
                ReleaseDumpTool();

                //利用aapt完成apk文件信息解析
                string manifestString = null;
                string permissionString = null;
                // getPermission is false, so permissionString stays null and the second process is
                // never started.
                DumpApkInfo(apkFilePath, true, false, out manifestString, out permissionString);

                //解析manifestString
                string iconPathTemplate = null;
                // These locals only receive values that this overload discards, because
                // ParseManifestString always fills all six outputs.
                string versionName = null;
                string minSdkVersion = null;
                ParseManifestString(manifestString, out versionName, out versionCode, out minSdkVersion, out packageName,
                    out packageLabel, out iconPathTemplate);

                // The three outputs may be null even though the result is true, for example when
                // the badging output lacks a package line.
                return true;
            }
            catch (Exception ex) {
                LogEx.TRACE("[ApkHelper]", ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the file would land directly inside the folder. For example,
        /// "com.example.app.png" gives true, while a name holding "..\" or a separator resolves
        /// elsewhere and gives false. Both sides are made absolute and compared case-insensitively
        /// with trailing separators removed. Any path error counts as false.
        /// </summary>
        private static bool IsFileNameInFolder(string folder, string fileName) {
            // Called before icon extraction to keep the written file inside the target folder.
            try {
                char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                // An empty or null folder is treated as the current directory, so the check still
                // has a base to compare against.
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                // Path.Combine returns fileName alone when it is rooted, so an absolute name
                // resolves outside baseFull and fails the check.
                string full = Path.GetFullPath(Path.Combine(baseFull, fileName));
                // GetDirectoryName returns null for a root path, which the next line treats as
                // false.
                string parent = Path.GetDirectoryName(full);
                // Trimming both sides makes "C:\apps\" and "C:\apps" compare equal. A file in a
                // subfolder has a longer parent and gives false.
                return parent != null && string.Equals(parent.TrimEnd(separators), baseFull.TrimEnd(separators),
                    StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Collects the text after each "uses-permission: " marker, in output order, keeping
        /// duplicates.
        /// </summary>
        private static void ParsePermissionString(string permissionString, out List<string> permissions) {
            // The list is created only on the first match, so input with no permission lines gives
            // null instead of an empty list.
            permissions = null;
            //获取权限列表
            try {
                // A null permissionString, as from the short GetApkManifestInfo path, skips
                // parsing and leaves permissions null.
                if (permissionString != null) {
                    // Splitting on Environment.NewLine expects CRLF line ends. Output with bare LF
                    // stays one line, and only its first match is taken.
                    var linesPermission = permissionString.Split(new[] { Environment.NewLine },
                        StringSplitOptions.RemoveEmptyEntries);

                    foreach (string linePermission in linesPermission) {
                        // The capture takes everything after "uses-permission: " to the end of the
                        // line. For example, "uses-permission: android.permission.CAMERA" gives
                        // "android.permission.CAMERA", the exact form the switch in
                        // GetPermissionsDescription compares against.
                        var patternString = @"uses-permission: (.*)";
                        var regexString = new Regex(patternString,
                            RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        Match matchString = regexString.Match(linePermission);
                        // A successful match always has the capture group, so this check reduces
                        // to Success.
                        if (matchString.Success && matchString.Groups.Count > 1) {
                            if (permissions == null)
                                permissions = new List<string>();
                            permissions.Add(matchString.Groups[1].Value);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Only a warning is logged. Permissions already added stay in the list handed back
                // to the caller.
                LogEx.WARN("[ApkHelper]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Scans every line of the badging output with three independent patterns, so one line can
        /// fill several fields and a later matching line overwrites values set by an earlier one.
        /// Any field whose pattern never matches, or whose captured text is empty, stays null. Any
        /// exception is logged and swallowed, so callers get whatever fields were set before the
        /// failure.
        /// </summary>
        private static void ParseManifestString(string manifestString, out string versionName, out string versionCode, out string minSdkVersion,
            out string packageName, out string packageLabel, out string iconPathTemplate) {
            // All outputs are cleared before parsing, so a null manifestString, or a failure
            // before any match, returns all nulls.
            versionCode = null;
            versionName = null;
            minSdkVersion = null;
            packageLabel = null;
            packageName = null;
            iconPathTemplate = null;
            //解析manifestString
            try {
                // A null string is what DumpApkInfo leaves when the tool could not run.
                if (manifestString != null) {
                    // Lines are split on Environment.NewLine. On Windows that is CRLF, so output
                    // that uses bare LF stays one line and each pattern matches it only once.
                    var linesManifest = manifestString.Split(new[] { Environment.NewLine },
                        StringSplitOptions.RemoveEmptyEntries);
                    foreach (string lineManifest in linesManifest) {
                        // The captures are greedy, so each one runs to the last quote that still
                        // lets the rest of the pattern match. For example, "package: name='com.a'
                        // versionCode='3' versionName='1.2'" gives com.a, 3 and 1.2.
                        var patternString = @"package:.*name='(.*)'.*versionCode='(.*)'.*versionName='(.*)'";
                        var regexString = new Regex(patternString,
                            RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        Match matchString = regexString.Match(lineManifest);
                        // Groups count fixed groups in the pattern, so this check always passes
                        // after a successful match. Empty captures are mapped to null below.
                        if (matchString.Success && matchString.Groups.Count >= 4) {
                            packageName = string.IsNullOrEmpty(matchString.Groups[1].Value)
                                ? null
                                : matchString.Groups[1].Value;
                            versionCode = string.IsNullOrEmpty(matchString.Groups[2].Value)
                                ? null
                                : matchString.Groups[2].Value;
                            versionName = string.IsNullOrEmpty(matchString.Groups[3].Value)
                                ? null
                                : matchString.Groups[3].Value;
                        }

                        // Needs "application:" followed directly by the colon, so
                        // "application-label:" lines do not match. For example, "application:
                        // label='Demo' icon='res/drawable/icon.png'" gives Demo and
                        // res/drawable/icon.png. The icon value is the entry path later passed to
                        // UnZipFile.
                        patternString = @"application:.*label='(.*)'.*icon='(.*)'";
                        regexString = new Regex(patternString,
                            RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        matchString = regexString.Match(lineManifest);
                        // A later application line replaces label and icon from an earlier one. A
                        // line with an empty capture sets that field back to null.
                        if (matchString.Success && matchString.Groups.Count >= 3) {
                            packageLabel = string.IsNullOrEmpty(matchString.Groups[1].Value)
                                ? null
                                : matchString.Groups[1].Value;
                            iconPathTemplate = string.IsNullOrEmpty(matchString.Groups[2].Value)
                                ? null
                                : matchString.Groups[2].Value;
                        }

                        // The lookbehind stops a match inside targetSdkVersion, because a letter
                        // comes right before "sdkVersion" there. Only a stand-alone sdkVersion
                        // line sets the minimum version.
                        patternString = @"(?<![A-Za-z])sdkVersion:'(.*)'";
                        regexString = new Regex(patternString,
                            RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        matchString = regexString.Match(lineManifest);
                        // Captures the value inside the quotes after sdkVersion:, so a line like
                        // sdkVersion:'8' gives "8". That string is the form ApiVerToAndroidVer
                        // accepts.
                        if (matchString.Success && matchString.Groups.Count >= 2)
                            minSdkVersion = string.IsNullOrEmpty(matchString.Groups[1].Value)
                                ? null
                                : matchString.Groups[1].Value;
                    }

                }
            }
            catch (Exception ex) {
                // Fields already set before the exception are kept, because the out values were
                // assigned as each line was read.
                LogEx.WARN("[ApkHelper]", ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Runs the tool once per requested dump and returns its stdout. A dump whose flag is false
        /// leaves its output null.
        /// </summary>
        private static void DumpApkInfo(string apkFilePath, bool getManifest, bool getPermission, out string manifestString, out string permissionString) {
            // Both outputs start null, so every early exit and every caught exception leaves null
            // for anything not yet read.
            manifestString = null;
            permissionString = null;
            try {
                // Returns with both outputs null for an empty path. The public methods already
                // check that the file exists.
                if (string.IsNullOrEmpty(apkFilePath)) {
                    manifestString = null;
                    permissionString = null;
                    return;
                }
                // The tool path is set by ReleaseDumpTool. Calling it here lets this method work
                // even if no public entry point has run yet.
                if (mTempFileName == null) ReleaseDumpTool();

                // The path is wrapped in quotes so paths with spaces reach the tool as one
                // argument.
                string arguments = " dump badging \"" + apkFilePath + "\"";
                var info = new ProcessStartInfo();
                // mTempFileName is the tool path set by ReleaseDumpTool. If that file does not
                // exist, Start throws and the catch below leaves both outputs null.
                info.FileName = mTempFileName;
                info.Arguments = arguments;
                // ErrorDialog false stops a dialog if the start fails.
                info.ErrorDialog = false;
                info.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardOutput to work, and
                // CreateNoWindow keeps a console from appearing.
                info.UseShellExecute = false;
                // Only standard output is redirected. Standard error is not captured and plays no
                // part in the parsed text.
                info.RedirectStandardOutput = true;
                // One Process instance serves both runs. Each Start launches a new child with the
                // current StartInfo, and the full ReadToEnd before the second Start keeps the two
                // outputs from mixing.
                var proc = new Process();
                if (getManifest) {
                    proc.StartInfo = info;
                    proc.Start();
                    // ReadToEnd returns once the child closes its output, so the whole dump is
                    // read before decoding, with no separate wait for exit.
                    manifestString = proc.StandardOutput.ReadToEnd();
                    // ReadToEnd decodes the child's output with the redirect encoding. Turning it
                    // back into bytes with Encoding.Default and reading those bytes as UTF-8
                    // recovers non-ASCII text, such as Chinese labels, when the tool writes UTF-8
                    // but the ANSI code page was used to decode it.
                    manifestString = Encoding.UTF8.GetString(Encoding.Default.GetBytes(manifestString));
                }
                if (getPermission) {
                    // Only Arguments changes for the second run. The same info object, with the
                    // same tool and flags, is reused.
                    arguments = " dump permissions \"" + apkFilePath + "\"";
                    info.Arguments = arguments;
                    proc.StartInfo = info;
                    proc.Start();
                    // The manifest stream was read to its end before this Start, so this read sees
                    // only the permissions output.
                    permissionString = proc.StandardOutput.ReadToEnd();
                    // Same re-decode as the badging output, so both strings are parsed under the
                    // same encoding assumption.
                    permissionString = Encoding.UTF8.GetString(Encoding.Default.GetBytes(permissionString));
                }
                // Close and Dispose run only when both reads finish. An exception jumps to the
                // catch block, and the outputs keep whatever was read before it.
                proc.Close();
                // Dispose follows Close on the same instance. The local is set to null only after
                // both.
                proc.Dispose();
                proc = null;
            }
            catch (Exception ex) {
                LogEx.WARN("[ApkHelper]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Makes sure the dump tool exists in the temp folder. It extracts the tool from the
        /// embedded archive only when the file is missing, so later calls cost one File.Exists
        /// check.
        /// </summary>
        private static void ReleaseDumpTool() {
            try {
                // appPath is the temp folder, so both extracted entries end up in the same
                // directory as the tool.
                string appPath = Path.GetTempPath(); 
                // The expected path is assigned before the existence check. If the tool is already
                // in the temp folder, nothing is rewritten, and mTempFileName points there even if
                // a later extraction fails.
                mTempFileName = Path.Combine(Path.GetTempPath(), FILENAME);
                // Only the tool file is checked. If it exists, the other entry extracted below is
                // not written again even if it was removed.
                if (mTempFileName == null || !File.Exists(mTempFileName)) {
                    // The embedded resource is a zip archive. It is written to a fresh temp file
                    // so ZipandUnZip can read it from disk.
                    string tmpZipFileName = Path.GetTempFileName();
                    // Both using blocks close the file before UnZipFile opens it, so the archive
                    // is fully flushed to disk when read.
                    using (var fileStream = new FileStream(tmpZipFileName, FileMode.Create, FileAccess.Write)) {
                        using (var writer = new BinaryWriter(fileStream)) {
                            writer.Write(ResourcesCoreUtils.ApkHelper);
                        }
                    }

                    string extractFilename = "mgwz.dll";
                    string extractMessage;
                    // The second entry is extracted only if this first one succeeds. If it fails,
                    // only a warning is logged and the dump tool stays missing.
                    bool extractFlag = ZipandUnZip.UnZipFile(tmpZipFileName, extractFilename,
                        appPath, null, out extractMessage);
                    if (extractFlag) {
                        // The tool is extracted only after the first entry succeeds, so the tool
                        // never appears here without that entry also extracted.
                        extractFlag = ZipandUnZip.UnZipFile(tmpZipFileName, FILENAME, Path.GetTempPath(), null,
                            out extractMessage);
                        // The path set here equals the one assigned before the existence check.
                        // Success changes nothing but confirms the value.
                        if (extractFlag)
                            mTempFileName = Path.Combine(Path.GetTempPath(), FILENAME);
                    }
                    else {
                        // Logged under a different tag from the other warnings here. A failed
                        // second extraction logs nothing at all.
                        LogEx.WARN("[APP]", "Can't extract ApkHelper");
                    }
                }
            }
            catch (Exception ex) {
                // Any exception, such as a locked temp file, is only logged. Callers go on and
                // find out through a failed process start.
                LogEx.WARN("[ApkHelper]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// One entry per recognised permission. label and detail are display text, and isDanger
        /// decides whether the entry is sorted into the front group.
        /// </summary>
        public class PermissionDescription {
            /// <summary>
            /// Short Chinese title of the permission, such as 拍照 for CAMERA.
            /// </summary>
            public string label;
            public string detail;
            /// <summary>
            /// Only GetPermissionsDescription sets this. It decides which sort group the entry
            /// falls into.
            /// </summary>
            public bool isDanger;
        }

        /// <summary>
        /// Maps each permission name to a description and returns them sorted with dangerous
        /// entries first. Duplicate input names give duplicate entries.
        /// </summary>
        public static List<PermissionDescription> GetPermissionsDescription(List<string> permission)
        {
            // ReSharper disable InconsistentNaming
            List<PermissionDescription> permission_description = null;
            if (permission != null)
            {
                permission_description = new List<PermissionDescription>();
                // Walks the input in order. Each name yields at most one entry.
                for (int i = 0; i < permission.Count; i++)
                {
                    // isDanger defaults to false, so every case that does not set it counts as
                    // non-dangerous when sorted.
                    var p = new PermissionDescription();
                    // The compare is exact and case-sensitive on the whole name. A name with extra
                    // text around it falls to default and is dropped.
                    switch (permission[i])
                    {
                        // The permission-group cases handle group names. Each of them is marked
                        // dangerous.
                        case "android.permission-group.ACCOUNTS":
                            p.label = "您的帐户";
                            p.detail = "访问可用的帐户。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.COST_MONEY":
                            p.label = "需要您付费的服务";
                            p.detail = "允许应用程序执行可能需要您付费的操作。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.DEVELOPMENT_TOOLS":
                            p.label = "开发工具";
                            p.detail = "只有应用程序开发人员才会用到的功能。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.LOCATION":
                            p.label = "您的位置";
                            p.detail = "监视您的物理位置";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.HARDWARE_CONTROLS":
                            p.label = "硬件控件";
                            p.detail = "直接访问手机上的硬件。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.MESSAGES":
                            p.label = "您的信息";
                            p.detail = "读写短信、电子邮件和其他信息。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.NETWORK":
                            p.label = "网络通信";
                            p.detail = "允许应用程序访问各种网络功能。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.PERSONAL_INFO":
                            p.label = "您的个人信息";
                            p.detail = "直接访问手机上存储的联系人和日历。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.PHONE_CALLS":
                            p.label = "手机通话";
                            p.detail = "监管、记录和处理电话呼叫。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.STORAGE":
                            p.label = "存储";
                            p.detail = "访问 SD 卡。";
                            p.isDanger = true;
                            break;
                        case "android.permission-group.SYSTEM_TOOLS":
                            p.label = "系统工具";
                            p.detail = "对系统进行低级访问和控制。";
                            p.isDanger = true;
                            break;
                        case "android.permission.ACCESS_CHECKIN_PROPERTIES":
                            p.label = "访问检入属性";
                            p.detail = "允许对检入服务上传的属性进行读/写访问。普通应用程序不能使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.ACCESS_COARSE_LOCATION":
                            p.label = "（基于网络的）粗略位置";
                            p.detail = "访问粗略的位置源（例如蜂窝网络数据库）以确定手机的大体位置（如果可以）。恶意应用程序可借此确定您所处的大体位置。";
                            p.isDanger = true;
                            break;
                        case "android.permission.ACCESS_FINE_LOCATION":
                            p.label = "精准的(GPS)位置";
                            p.detail = "访问精准的位置源，例如手机上的全球定位系统（如果有）。恶意应用程序可能会借此确定您所处的位置，并可能消耗额外的电池电量。";
                            p.isDanger = true;
                            break;
                        case "android.permission.ACCESS_LOCATION_EXTRA_COMMANDS":
                            p.label = "访问额外的位置信息提供程序命令";
                            p.detail = "访问额外的位置信息提供程序命令。恶意应用程序可借此干扰 GPS 或其他位置源的正常工作。";
                            p.isDanger = true;
                            break;
                        case "android.permission.ACCESS_MOCK_LOCATION":
                            p.label = "使用模拟地点来源进行测试";
                            p.detail = "创建模拟地点来源进行测试。恶意应用程序可能利用此选项覆盖由真实地点来源（如 GPS 或网络提供商）传回的地点和/或状态。";
                            p.isDanger = true;
                            break;
                        // This is the first permission case without isDanger set. It and every
                        // later case like it sort into the ordinary group.
                        case "android.permission.ACCESS_NETWORK_STATE":
                            p.label = "查看网络状态";
                            p.detail = "允许应用程序查看所有网络的状态。";
                            break;
                        case "android.permission.ACCESS_SURFACE_FLINGER":
                            p.label = "访问 SurfaceFlinger";
                            p.detail = "允许应用程序使用 SurfaceFlinger 低级别功能。";
                            break;
                        case "android.permission.ACCESS_WIFI_STATE":
                            p.label = "查看 Wi-Fi 状态";
                            p.detail = "允许应用程序查看有关 Wi-Fi 状态的信息。";
                            break;
                        case "android.permission.BATTERY_STATS":
                            p.label = "修改电池统计信息";
                            p.detail = "允许修改收集的电池使用情况统计信息。普通应用程序不能使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.BLUETOOTH":
                            p.label = "创建蓝牙连接";
                            p.detail = "允许应用程序查看本地蓝牙手机的配置，以及建立或接受与配对设备的连接。";
                            break;
                        case "android.permission.BLUETOOTH_ADMIN":
                            p.label = "蓝牙管理";
                            p.detail = "允许应用程序配置本地蓝牙手机，以及发现远程设备并与其配对。";
                            break;
                        // An example of a dangerous entry among the permission cases. Every case
                        // that sets isDanger to true sorts before the ordinary ones.
                        case "android.permission.BRICK":
                            p.label = "永久停用手机";
                            p.detail = "允许应用程序永久停用整个手机，这非常危险。";
                            p.isDanger = true;
                            break;
                        case "android.permission.BROADCAST_PACKAGE_REMOVED":
                            p.label = "发送包删除的广播";
                            p.detail = "允许应用程序广播已删除某应用程序包的通知。恶意应用程序可借此终止任何正在运行的其他应用程序。";
                            p.isDanger = true;
                            break;
                        case "android.permission.BROADCAST_STICKY":
                            p.label = "发送置顶广播";
                            p.detail = "允许应用程序发送顽固广播，这些广播在结束后仍会保留。恶意应用程序可能会借此使手机耗用太多内存，从而降低其速度或稳定性。";
                            p.isDanger = true;
                            break;
                        case "android.permission.CALL_PHONE":
                            p.label = "直接拨打电话号码";
                            p.detail = "允许应用程序在您不介入的情况下拨打电话。恶意应用程序可借此在您的话费单上产生意外通话费。请注意，此权限不允许应用程序拨打紧急呼救电话。";
                            p.isDanger = true;
                            break;
                        case "android.permission.CALL_PRIVILEGED":
                            p.label = "直接呼叫任何电话号码";
                            p.detail = "允许应用程序在您不介入的情况下拨打任何电话（包括紧急呼救）。恶意应用程序可借此向应急服务机构拨打骚扰电话甚至非法电话。";
                            p.isDanger = true;
                            break;
                        case "android.permission.CAMERA":
                            p.label = "拍照";
                            p.detail = "允许应用程序使用相机拍照，这样应用程序可随时收集进入相机镜头的图像。";
                            break;
                        case "android.permission.CHANGE_COMPONENT_ENABLED_STATE":
                            p.label = "启用或停用应用程序组件";
                            p.detail = "允许应用程序更改是否启用其他应用程序的组件。恶意应用程序可借此停用重要的手机功能。使用此权限时务必谨慎，因为这可能导致应用程序组件进入不可用、不一致或不稳定的状态。";
                            p.isDanger = true;
                            break;
                        case "android.permission.CHANGE_CONFIGURATION":
                            p.label = "更改用户界面设置";
                            p.detail = "允许应用程序更改当前配置，例如语言设置或整体的字体大小。";
                            break;
                        case "android.permission.CHANGE_NETWORK_STATE":
                            p.label = "更改网络连接性";
                            p.detail = "允许应用程序更改网络连接的状态。";
                            break;
                        case "android.permission.CHANGE_WIFI_STATE":
                            p.label = "更改 Wi-Fi 状态";
                            p.detail = "允许应用程序连接到 Wi-Fi 接入点以及与 Wi-Fi 接入点断开连接，并对配置的 Wi-Fi 网络进行更改。";
                            break;
                        case "android.permission.CLEAR_APP_CACHE":
                            p.label = "删除所有应用程序缓存数据";
                            p.detail = "允许应用程序通过删除应用程序缓存目录中的文件释放手机存储空间。通常此权限只适用于系统进程。";
                            break;
                        case "android.permission.CLEAR_APP_USER_DATA":
                            p.label = "删除其他应用程序的数据";
                            p.detail = "允许应用程序清除用户数据。";
                            break;
                        case "android.permission.CONTROL_LOCATION_UPDATES":
                            p.label = "控制位置更新通知";
                            p.detail = "允许启用/停用来自收音机的位置更新通知。普通应用程序不能使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.DELETE_CACHE_FILES":
                            p.label = "删除其他应用程序的缓存";
                            p.detail = "允许应用程序删除缓存文件。";
                            break;
                        case "android.permission.DELETE_PACKAGES":
                            p.label = "删除应用程序";
                            p.detail = "允许应用程序删除 Android 包。恶意应用程序可借此删除重要的应用程序。";
                            p.isDanger = true;
                            break;
                        case "android.permission.DEVICE_POWER":
                            p.label = "开机或关机";
                            p.detail = "允许应用程序打开或关闭手机。";
                            break;
                        case "android.permission.DIAGNOSTIC":
                            p.label = "读取/写入诊断所拥有的资源";
                            p.detail = "允许应用程序读取/写入诊断组所拥有的任何资源（例如，/dev 中的文件）。这可能会影响系统稳定性和安全性。此权限仅供制造商或运营商诊断硬件问题。";
                            p.isDanger = true;
                            break;
                        case "android.permission.DISABLE_KEYGUARD":
                            p.label = "停用键锁";
                            p.detail = "允许应用程序停用键锁和任何关联的密码安全设置。例如，在手机上接听电话时停用键锁，在通话结束后重新启用键锁。";
                            break;
                        case "android.permission.DUMP":
                            p.label = "检索系统内部状态";
                            p.detail = "允许应用程序检索系统的内部状态。恶意应用程序可借此检索它们本不需要的各种保密信息和安全信息。";
                            p.isDanger = true;
                            break;
                        case "android.permission.EXPAND_STATUS_BAR":
                            p.label = "展开/收拢状态栏";
                            p.detail = "允许应用程序展开或收拢状态栏。";
                            break;
                        case "android.permission.FACTORY_TEST":
                            p.label = "在出厂测试模式下运行";
                            p.detail = "作为一项低级制造商测试来运行，从而允许对手机硬件进行完全访问。此权限仅当手机在制造商测试模式下运行时才可用。";
                            p.isDanger = true;
                            break;
                        case "android.permission.FLASHLIGHT":
                            p.label = "控制闪光灯";
                            p.detail = "允许应用程序控制闪光灯。";
                            break;
                        case "android.permission.FORCE_BACK":
                            p.label = "强制应用程序关闭";
                            p.detail = "允许应用程序强制前端的任何活动关闭并重新开始。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.GET_ACCOUNTS":
                            p.label = "发现已知帐户";
                            p.detail = "允许应用程序获取手机已知的帐户列表。";
                            break;
                        case "android.permission.GET_PACKAGE_SIZE":
                            p.label = "计算应用程序存储空间";
                            p.detail = "允许应用程序检索其代码、数据和缓存大小";
                            break;
                        case "android.permission.GET_TASKS":
                            p.label = "检索当前运行的应用程序";
                            p.detail = "允许应用程序检索有关当前和最近运行的任务的信息。恶意应用程序可借此发现有关其他应用程序的保密信息。";
                            p.isDanger = true;
                            break;
                        case "android.permission.HARDWARE_TEST":
                            p.label = "测试硬件";
                            p.detail = "允许应用程序控制各外围设备以进行硬件测试。";
                            break;
                        case "android.permission.INJECT_EVENTS":
                            p.label = "按键和控制按钮";
                            p.detail = "允许应用程序将其自己的输入活动（按键等）提供给其他应用程序。恶意应用程序可借此掌控手机。";
                            p.isDanger = true;
                            break;
                        case "android.permission.INSTALL_PACKAGES":
                            p.label = "直接安装应用程序";
                            p.detail = "允许应用程序安装全新的或更新的 Android 包。恶意应用程序可能会借此添加其具有任意权限的新应用程序。";
                            p.isDanger = true;
                            break;
                        case "android.permission.public_SYSTEM_WINDOW":
                            p.label = "显示未授权的窗口";
                            p.detail = "允许创建专用于内部系统用户界面的窗口。普通应用程序不能使用此权限。";
                            p.isDanger = true;
                            break;
                        // Uses the same label and detail as the NETWORK group but is not marked
                        // dangerous, so the two land in different sort groups.
                        case "android.permission.INTERNET":
                            p.label = "网络通信";
                            p.detail = "允许应用程序访问各种网络功能。";
                            break;
                        case "android.permission.MANAGE_APP_TOKENS":
                            p.label = "管理应用程序令牌";
                            p.detail = "允许应用程序创建和管理自己的令牌，从而绕开其常规的 Z 方向。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        // Not marked dangerous, so it sorts among the ordinary entries.
                        case "android.permission.MASTER_CLEAR":
                            p.label = "将系统恢复为出厂设置";
                            p.detail = "允许应用程序将系统恢复为出厂设置，即清除所有数据、配置以及所安装的应用程序。";
                            break;
                        case "android.permission.MODIFY_AUDIO_SETTINGS":
                            p.label = "更改您的音频设置";
                            p.detail = "允许应用程序修改整个系统的音频设置，如音量和路由。";
                            break;
                        case "android.permission.MODIFY_PHONE_STATE":
                            p.label = "修改手机状态";
                            p.detail = "允许应用程序控制设备的电话功能。拥有此权限的应用程序可自行切换网络、打开和关闭无线通信等，而不会通知您。";
                            p.isDanger = true;
                            break;
                        // Placed out of alphabetical order. Order inside the switch has no effect
                        // on matching or sorting.
                        case "android.permission.READ_PHONE_STATE":
                            p.label = "读取手机状态和身份";
                            p.detail = "允许应用程序访问设备的手机功能。有此权限的应用程序可确定此手机的号码和序列号，是否正在通话，以及对方的号码等。";
                            p.isDanger = true;
                            break;
                        case "android.permission.MOUNT_UNMOUNT_FILESYSTEMS":
                            p.label = "装载和卸载文件系统";
                            p.detail = "允许应用程序装载和卸载可移动存储器的文件系统。";
                            break;
                        case "android.permission.PERSISTENT_ACTIVITY":
                            p.label = "让应用程序始终运行";
                            p.detail = "允许应用程序部分持续运行，这样系统便不能将其用于其他应用程序。";
                            break;
                        case "android.permission.PROCESS_OUTGOING_CALLS":
                            p.label = "拦截外拨电话";
                            p.detail = "允许应用程序处理外拨电话或更改要拨打的号码。恶意应用程序可能会借此监视、另行转接甚至阻止外拨电话。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_CALENDAR":
                            p.label = "读取日历活动";
                            p.detail = "允许应用程序读取您手机上存储的所有日历活动。恶意应用程序可借此将您的日历活动发送给其他人。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_CONTACTS":
                            p.label = "读取联系人数据";
                            p.detail = "允许应用程序读取您手机上存储的所有联系人（地址）数据。恶意应用程序可借此将您的数据发送给其他人。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_FRAME_BUFFER":
                            p.label = "读取帧缓冲区";
                            p.detail = "允许应用程序读取帧缓冲区中的内容。";
                            break;
                        case "android.permission.READ_INPUT_STATE":
                            p.label = "记录您键入的内容和执行的操作";
                            p.detail = "允许应用程序查看您按的键，即使在与其他应用程序交互（例如输入密码）时也不例外。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_LOGS":
                            p.label = "读取系统日志文件";
                            p.detail = "允许应用程序从系统的各日志文件中读取信息。这样应用程序可以发现您的手机使用情况，但这些信息不应包含任何个人信息或保密信息。";
                            break;
                        case "android.permission.READ_OWNER_DATA":
                            p.label = "读取所有者数据";
                            p.detail = "允许应用程序读取您手机上存储的手机所有者数据。恶意应用程序可借此读取手机所有者数据。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_SMS":
                            p.label = "读取短信或彩信";
                            p.detail = "允许应用程序读取您的手机或 SIM 卡中存储的短信。恶意应用程序可借此读取您的机密信息。";
                            p.isDanger = true;
                            break;
                        case "android.permission.READ_SYNC_SETTINGS":
                            p.label = "读取同步设置";
                            p.detail = "允许应用程序读取同步设置，例如是否为“联系人”启用同步。";
                            break;
                        case "android.permission.READ_SYNC_STATS":
                            p.label = "读取同步统计信息";
                            p.detail = "允许应用程序读取同步统计信息；例如已发生的同步历史记录。";
                            break;
                        case "android.permission.REBOOT":
                            p.label = "强行重新启动手机";
                            p.detail = "允许应用程序强行重新启动手机。";
                            break;
                        case "android.permission.RECEIVE_BOOT_COMPLETED":
                            p.label = "开机时自动启动";
                            p.detail = "允许应用程序在系统完成启动后即自行启动。这样会延长手机的启动时间，而且如果应用程序一直运行，会降低手机的整体速度。";
                            break;
                        case "android.permission.RECEIVE_MMS":
                            p.label = "接收彩信";
                            p.detail = "允许应用程序接收和处理彩信。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            p.isDanger = true;
                            break;
                        case "android.permission.RECEIVE_SMS":
                            p.label = "接收短信";
                            p.detail = "允许应用程序接收和处理短信。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            p.isDanger = true;
                            break;
                        case "android.permission.RECEIVE_WAP_PUSH":
                            p.label = "接收 WAP";
                            p.detail = "允许应用程序接收和处理 WAP 信息。恶意应用程序可借此监视您的信息，或者将信息删除而不向您显示。";
                            p.isDanger = true;
                            break;
                        case "android.permission.RECORD_AUDIO":
                            p.label = "录音";
                            p.detail = "允许应用程序访问录音路径。";
                            break;
                        case "android.permission.REORDER_TASKS":
                            p.label = "对正在运行的应用程序重新排序";
                            p.detail = "允许应用程序将任务移至前端和后台。恶意应用程序可借此强行进入前端，而不受您的控制。";
                            p.isDanger = true;
                            break;
                        case "android.permission.RESTART_PACKAGES":
                            p.label = "重新启动应用程序";
                            p.detail = "允许应用程序重新启动程序。";
                            break;
                        case "android.permission.SEND_SMS":
                            p.label = "发送短信";
                            p.detail = "允许应用程序发送短信。恶意应用程序可能会不经您的确认就发送信息，给您带来费用。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_ACTIVITY_WATCHER":
                            p.label = "监控所有应用程序的启动";
                            p.detail = "允许应用程序监控系统启动活动的方式。恶意应用程序可借此彻底损坏系统。此权限仅在开发时才需要，普通的手机应用不需要。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_ALWAYS_FINISH":
                            p.label = "关闭所有后台应用程序";
                            p.detail = "允许应用程序控制活动是否始终是一转至后台就完成。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_ANIMATION_SCALE":
                            p.label = "修改全局动画速度";
                            p.detail = "允许应用程序随时更改全局动画速度（加快或放慢动画）。";
                            break;
                        case "android.permission.SET_DEBUG_APP":
                            p.label = "启用应用程序调试";
                            p.detail = "允许应用程序启动对其他应用程序的调试。恶意应用程序可借此终止其他应用程序。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_ORIENTATION":
                            p.label = "更改屏幕显示方向";
                            p.detail = "允许应用程序随时更改屏幕的旋转方向。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_PREFERRED_APPLICATIONS":
                            p.label = "设置首选应用程序";
                            p.detail = "允许应用程序修改首选的应用程序。这样恶意应用程序可能会暗中更改运行的应用程序，从而骗过您的现有应用程序来收集您的保密数据";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_PROCESS_FOREGROUND":
                            p.label = "允许应用程序强行运行到前端";
                            p.detail = "允许应用程序强行运行到前端。恶意应用程序可借此强行进入前端，而不受您的控制。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_PROCESS_LIMIT":
                            p.label = "限制运行的进程个数";
                            p.detail = "允许应用程序控制将运行的进程数上限。普通应用程序从不需要使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.SET_TIME_ZONE":
                            p.label = "设置时区";
                            p.detail = "允许应用程序更改手机的时区。";
                            break;
                        case "android.permission.SET_WALLPAPER":
                            p.label = "设置壁纸";
                            p.detail = "允许应用程序设置系统壁纸。";
                            break;
                        case "android.permission.SET_WALLPAPER_HINTS":
                            p.label = "设置有关壁纸大小的提示";
                            p.detail = "允许应用程序设置有关壁纸大小的提示。";
                            break;
                        case "android.permission.SIGNAL_PERSISTENT_PROCESSES":
                            p.label = "向应用程序发送 Linux 信号";
                            p.detail = "允许应用程序请求将所提供的信号发送给所有持久进程。";
                            break;
                        case "android.permission.STATUS_BAR":
                            p.label = "停用或修改状态栏";
                            p.detail = "允许应用程序停用状态栏或者增删系统图标。";
                            break;
                        case "android.permission.SUBSCRIBED_FEEDS_READ":
                            p.label = "读取订阅的供稿";
                            p.detail = "允许应用程序获取有关当前同步的供稿的详细信息。";
                            break;
                        case "android.permission.SYSTEM_ALERT_WINDOW":
                            p.label = "显示系统级警报";
                            p.detail = "允许应用程序显示系统警报窗口。恶意应用程序可借此掌控整个手机屏幕。";
                            p.isDanger = true;
                            break;
                        case "android.permission.VIBRATE":
                            p.label = "控制振动器";
                            p.detail = "允许应用程序控制振动器。";
                            break;
                        case "android.permission.WAKE_LOCK":
                            p.label = "防止手机休眠";
                            p.detail = "允许应用程序防止手机进入休眠状态。";
                            break;
                        case "android.permission.WRITE_APN_SETTINGS":
                            p.label = "写入“接入点名称”设置";
                            p.detail = "允许应用程序修改 APN 设置，例如任何 APN 的代理和端口。";
                            break;
                        case "android.permission.WRITE_CALENDAR":
                            p.label = "添加或修改日历活动以及向邀请对象发送电子邮件";
                            p.detail = "允许应用程序添加或更改日历中的活动，这可能会向邀请对象发送电子邮件。恶意应用程序可能会借此清除或修改您的日历活动，或者向邀请对象发送电子邮件";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_CONTACTS":
                            p.label = "写入联系人数据";
                            p.detail = "允许应用程序修改您手机上存储的联系人（地址）数据。恶意应用程序可借此清除或修改您的联系人数据。";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_GSERVICES":
                            p.label = "修改 Google 服务地图";
                            p.detail = "允许应用程序修改 Google 服务地图。普通应用程序不能使用此权限。";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_OWNER_DATA":
                            p.label = "写入所有者数据";
                            p.detail = "允许应用程序修改您手机上存储的手机所有者数据。恶意应用程序可借此清除或修改所有者数据。";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_SETTINGS":
                            p.label = "修改全局系统设置";
                            p.detail = "允许应用程序修改系统设置方面的数据。恶意应用程序可借此破坏您的系统配置。";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_SMS":
                            p.label = "编辑短信或彩信";
                            p.detail = "允许应用程序写入手机或 SIM 卡中存储的短信。恶意应用程序可借此删除您的信息。";
                            p.isDanger = true;
                            break;
                        case "android.permission.WRITE_SYNC_SETTINGS":
                            p.label = "写入同步设置";
                            p.detail = "允许应用程序修改同步设置，例如是否为“联系人”启用同步。";
                            break;
                        // Permission names without an entry here are dropped, not reported. The
                        // result can therefore be shorter than the input, and empty if nothing is
                        // recognised.
                        default:
                            p = null;
                            break;
                    }
                    // Only recognised names reach the list, so it never holds null entries.
                    if (p != null)
                        permission_description.Add(p);
                }
            }
            // Sorting runs only on a non-null list. A null permission list gives null, while an
            // empty list gives an empty list.
            if (permission_description != null)
                permission_description.Sort(ComparePermissionDescription);
            // ReSharper restore InconsistentNaming
            return permission_description;
        }

        /// <summary>
        /// Sort order for descriptions: nulls last, then dangerous entries before ordinary ones.
        /// For example, (dangerous, ordinary) returns -1 and (ordinary, dangerous) returns 1.
        /// </summary>
        private static int ComparePermissionDescription(PermissionDescription x, PermissionDescription y) {
            // Two nulls compare equal. Any null sorts after every non-null entry.
            if (x == null && y == null)
                return 0;
            if (x == null)
                return 1;
            if (y == null)
                return -1;
            // Two dangerous entries compare equal. The comparison uses only the flag, never label
            // or detail.
            if (x.isDanger && y.isDanger)
                return 0;
            if (x.isDanger)
                return -1;
            if (y.isDanger)
                return 1;

            // Two ordinary entries also compare equal. List.Sort is not a stable sort, so input
            // order within each group is not kept.
            return 0;
        }
    }
}
