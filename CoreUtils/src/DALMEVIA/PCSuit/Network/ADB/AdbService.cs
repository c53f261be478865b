/*
 * Runs the adb.exe found in the application's startup folder to work with attached Android
 * devices: listing them, choosing a working device, forwarding a TCP port, running shell commands,
 * installing and removing packages, and pushing or pulling files. Most operations build an
 * argument string and pass it to Execute, which adds "-s <device>" for device-bound commands,
 * waits up to the shared mDefaultTimeout and returns the captured text, or null on any failure.
 * Device-bound calls need a working device chosen first through SetWorkDevice or WorkingDevice,
 * because Execute returns null while none is set. An asynchronous install runs from BeginInstall
 * through the thread pool, ExecuteRtResult and OnInstallStateUpdate to the caller's handler, and
 * EndInstall cancels it through a flag that the polling loop reads. The device lists, the timeout,
 * the stop flag and the last Error are instance fields of the one shared object, so every caller
 * sees the same values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using CoreUtils.Common;
using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit.Network.ADB
{
    /// <summary>
    /// control the ADB tool to transfer files between PC and handset
    /// </summary>
    public sealed class AdbService
    {
        #region member variables
        /// <summary>
        /// the port of daemon server on the device, set in daemon
        /// </summary>
        private const int WORK_PORT = 10101;
        /// <summary>
        /// message reported when the device storage is full
        /// </summary>
        private const string NOSPACEONDEVICE = "No space left on device";
        /// <summary>
        /// how many lines to read in one turn from ADB console output 
        /// </summary>
        private int ADB_READ_LINES = 100;
        /// <summary>
        /// timeout for a command line to execute
        /// </summary>
        private int mDefaultTimeout = 20000;
        /// <summary>
        /// Created eagerly when the type is first used; the Instance property returns this one
        /// object.
        /// </summary>
        private static readonly AdbService instance = new AdbService();



        #region DECLARATION:InstallArgs
        /// <summary>
        /// Bundles the command, the device flag and the timeout in milliseconds so BeginInstall can
        /// hand them to the thread-pool callback as a single state object.
        /// </summary>
        public class InstallArgs
        {
            public string       cmd;
            public bool         usingDevice;
            public int          timeout;
        }
        #endregion


        #region DECLARATION:AdbExecuteResult
        /// <summary>
        /// Outcome of ExecuteRtResult. A new instance starts with ExcState OK, because OK is the
        /// enum's zero value, and AdbStr is filled only on the OK path.
        /// </summary>
        public class AdbExecuteResult
        {
            public enum State
            {
                OK,
                FAILED,
                TIMEOUT,
                STOPPED,
                UNKNOWN
            };

            public State    ExcState;
            public string   AdbStr;
        }
        #endregion


        /// <summary>
        /// the list of available devices
        /// </summary>
        private readonly List<DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo> availableDevices;
        /// <summary>
        /// Online and offline subsets of availableDevices; RefreshDevices rebuilds all three lists
        /// together from one "adb devices" listing.
        /// </summary>
        private readonly List<DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo> mOfflineDevices;
        private readonly List<DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo> mOnLineDevices;
        /// <summary>
        /// the device for all action
        /// </summary>
        private string mWorkDevice;

        #region DECLARATION:ADB_STATUS
        /// <summary>
        /// Returned by RefreshDevices. An online handset outranks an online emulator, and offline
        /// entries only count when nothing is online.
        /// </summary>
        public enum ADB_STATUS
        {
            /// <summary>
            /// a handset is online
            /// </summary>
            HANDSET_ONLINE = 0,
            /// <summary>
            /// an emulator is online
            /// </summary>
            EMULATOR_ONLINE,
            /// <summary>
            /// no handset and emulator connected
            /// </summary>
            NO_DEVICES,
            /// <summary>
            /// all devices are in offline
            /// </summary>
            ALL_DEVICES_OFFLINE
        }
        #endregion

        #region DECLARATION:APK_STATE
        /// <summary>
        /// all installation States
        /// </summary>
        public enum APK_STATE
        {
            /// <summary>
            /// apk is not installed in the handset
            /// </summary>
            NOT_INSTALLED,
            /// <summary>
            /// apk in the handset is not the latest version
            /// </summary>
            NOT_LATEST,
            /// <summary>
            /// apk in the handset is the latest version
            /// </summary>
            LATEST,
            /// <summary>
            /// no available devices
            /// </summary>
            NO_DEVICE
        }
        #endregion

        /// <summary>
        /// Set to false by BeginInstall and to true by EndInstall. It is read by the
        /// ExecuteRtResult polling loop and by OnInstallStateUpdate, and it stays true after a
        /// cancel until the next BeginInstall.
        /// </summary>
        private bool mRequestStopped;

        #region EVENTS
        /// <summary>
        /// Event that is raised when an asynchronous installation has finished.
        /// </summary>
        private event EventHandler<ConnectionService.InstallResult> InstallEventHanlder;
        #endregion

        #region FIELDS
        /// <summary>
        /// standard output when being executed
        /// </summary>
        private string stdoutStrings;
        /// <summary>
        /// standar error message when being executed
        /// </summary>
        private string stderrStrings;
        /// <summary>
        /// JugInstallError scans these codes in order, takes the first one found in the adb output,
        /// and uses that code as the resource key for the user-facing message.
        /// </summary>
        private readonly string[] ADBERRORS = new string[]{
            "INSTALL_FAILED_ALREADY_EXISTS",
            "INSTALL_FAILED_INVALID_APK",
            "INSTALL_FAILED_INVALID_URI",
            "INSTALL_FAILED_INSUFFICIENT_STORAGE",
            "INSTALL_FAILED_DUPLICATE_PACKAGE",
            "INSTALL_FAILED_NO_SHARED_USER",
            "INSTALL_FAILED_UPDATE_INCOMPATIBLE",
            "INSTALL_FAILED_SHARED_USER_INCOMPATIBLE",
            "INSTALL_FAILED_MISSING_SHARED_LIBRARY",
            "INSTALL_FAILED_REPLACE_COULDNT_DELETE",
            "INSTALL_FAILED_DEXOPT",
            "INSTALL_FAILED_OLDER_SDK",
            "INSTALL_FAILED_CONFLICTING_PROVIDER",
            "INSTALL_FAILED_NEWER_SDK",
            "INSTALL_FAILED_TEST_ONLY",
            "INSTALL_FAILED_CPU_ABI_INCOMPATIBLE",
            "INSTALL_FAILED_MISSING_FEATURE",
            "INSTALL_PARSE_FAILED_NOT_APK",
            "INSTALL_PARSE_FAILED_BAD_MANIFEST",
            "INSTALL_PARSE_FAILED_UNEXPECTED_EXCEPTION",
            "INSTALL_PARSE_FAILED_NO_CERTIFICATES",
            "INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES",
            "INSTALL_PARSE_FAILED_CERTIFICATE_ENCODING",
            "INSTALL_PARSE_FAILED_BAD_PACKAGE_NAME",
            "INSTALL_PARSE_FAILED_BAD_SHARED_USER_ID",
            "INSTALL_PARSE_FAILED_MANIFEST_MALFORMED",
            "INSTALL_PARSE_FAILED_MANIFEST_EMPTY",
            "INSTALL_FAILED_INVALID_INSTALL_LOCATION",
            "INSTALL_FAILED_CONTAINER_ERROR",
            "INSTALL_FAILED_MEDIA_UNAVAILABLE"};

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Set to "Time out" by Execute and GetModelBrand, set to resource messages by the install
        /// paths, and cleared to null when DecodeInstallResult reports success.
        /// </summary>
        private string mError;
        /// <summary>
        /// The last error message
        /// </summary>
        public string Error
        {
            get { return mError; }
            private set { mError = value; }
        }


        /// <summary>
        /// get the instance of AdbService
        /// </summary>
        public static AdbService Instance
        {
            get { return AdbService.instance; }
        }

        #endregion


        #region Singleton Pattern
        /// <summary>
        /// private constructor, only to be called by the static instance
        /// </summary>
        private AdbService()
        {
            // The lists are created once and then only cleared and refilled in place, so
            // GetAvailableDevices returns the same list object each time, and its contents change
            // on the next refresh.
            availableDevices = new List<ConnectionService.DeviceInfo>();
            mOfflineDevices = new List<ConnectionService.DeviceInfo>();
            mOnLineDevices = new List<ConnectionService.DeviceInfo>();
        }
        #endregion

        /// <summary>
        /// The setter goes through SetWorkDevice, which runs "adb devices" and leaves the working
        /// device null when the name is not listed.
        /// </summary>
        public string WorkingDevice
        {
            get { return mWorkDevice; }
            set { SetWorkDevice(value); }
        }
        #endregion

        #region METHOD
        /// <summary>
        /// forward a local port to the remote daemon listening port through ADB tool
        /// </summary>
        /// <param name="port">the local port</param>
        /// <returns>true, if the mapping is done successfully; else, false</returns>
        public bool Forward(int port)
        {
            // The same port number is used on both ends, e.g. port 10101 gives "forward tcp:10101
            // tcp:10101", and Execute then prepends the working device's -s option.
            string cmd = "forward tcp:" + port + " tcp:" + port;
            string result = Execute(cmd, true);
            // Null covers a missing adb.exe, no working device, a timeout and a failed process
            // start, and all of them are reported as false.
            if (result == null)
                return false;

            // A missing device is raised as DeviceOffLine rather than returned as false; StartUp
            // catches it and reports failure.
            if (result.Contains("error: device not found"))
            {
                LogEx.TRACE("[ADB]", result[1]);
                throw new CoreUtils.Network.TCP.DeviceOffLine();
            }
            else if (result.Contains("error: can not bind socket"))
            {
                LogEx.TRACE("[ADB]", "error: the forwarded failed because of adb error");
                return false;
            }

            Thread.Sleep(200);
            return true;
        }

        /// <summary>
        /// restart the ADB service
        /// </summary>
        /// <returns>true, if the daemon is killed and restarted</returns>
        public bool RestartAdb()
        {
            // Neither command's output is checked, so this returns true whatever adb printed.
            Execute("kill-server", false);
            Execute("start-server", false);
            return true;
        }


        /// <summary>
        /// kill the ADB service
        /// </summary>
        public void KillADBs()
        {
            // Asks the adb server to stop first, then kills every remaining local process named
            // "adb" (ProcessName has no ".exe" suffix), ignoring failures both per process and for
            // the enumeration.
            Execute("kill-server", false);
            Thread.Sleep(100);

            try
            {
                Process[] infos = Process.GetProcesses();
                foreach (Process info in infos)
                {
                    if (info.ProcessName != "adb")
                        continue;

                    try
                    {
                        info.Kill();
                    }
                    catch (Exception excp)
                    {
                    }
                }
            }
            catch (Exception excp) 
            { }
        }



        /// <summary>
        /// test if update is needed: 1)compare the length 2)compare the modifying of the daemon service
        /// </summary>
        /// <param name="pkg">package name of the apk on the remote handset</param>
        /// <param name="len">length of local apk</param>
        /// <param name="d">modified date</param>
        /// <returns></returns>
        public APK_STATE IsUpdateNeeded(string pkg, long len, DateTime d)
        {
            // Tries the exact name first, e.g. pkg "com.x" lists /data/app/com.x.apk. If that is
            // missing it tries the wildcard com.x*.apk, which matches suffixed names such as
            // com.x-1.apk. A null result means the Shell call failed, and it is treated like a
            // missing file.
            string listing = Shell("ls -l  /data/app/" + pkg + ".apk");
            if (listing == null
                || listing.Contains("No such file or directory"))
            {
                LogEx.TRACE("[ADB]", "the daemon apk is not found in the handset, so the new apk will be installed");

                listing = Shell("ls -l  /data/app/" + pkg + "*.apk");
                if (listing == null
                    || listing.Contains("No such file or directory"))
                {
                    return APK_STATE.NOT_INSTALLED;
                }
            }

            // Captures the first number that follows two word tokens. For "-rw-r--r-- system
            // system 123456 ... com.x.apk" the leading permission block is skipped because of its
            // hyphens, and group 1 is 123456.
            Regex r = new Regex(@"\w+\s+\w+\s+(\d+)\s+.*");
            Match m = r.Match(listing);
            if (m.Success)
            {
                long remoteLength = Convert.ToInt64(m.Groups[1].Value);
                // Only the byte length is compared: equal gives LATEST, while a different length
                // or an unparsed listing falls through to NOT_LATEST.
                if (len == remoteLength)
                    return APK_STATE.LATEST;
            }
            return APK_STATE.NOT_LATEST;
        }



        /// <summary>
        /// shell some commands on the remote handset
        /// </summary>
        /// <param name="cmd">command to be excuted</param>
        /// <returns>null, if the command is failed to execute</returns>
        public string Shell(string cmd)
        {
            // Runs on the working device, since Execute is called with usingDevice true.
            cmd = "shell " + cmd;

            try
            {
                return Execute(cmd, true);
            }
            catch (CoreUtils.Network.TCP.ADBProblem)
            {
                // On these adb exceptions the server is restarted and null is returned, the same
                // result as any other failure.
                RestartAdb();
            }
            catch (CoreUtils.Network.TCP.ADBTimeOut)
            {
                RestartAdb();
            }

            return null;
        }


        /// <summary>
        /// Install an apk to the handset
        /// </summary>
        /// <param name="pkg">local apk path on the desktop</param>
        /// <param name="overwrite">inform the handset to overwrite the application if it is existed in the handset</param>
        /// <param name="isToSdcard">install the application into sdcard, which is available since Android 2.2</param>
        /// <returns>the state of the installation</returns>
        public ConnectionService.INSTALL_STATE Install(string pkg, bool overwrite, bool isToSdcard)
        {
            //如果要安装的文件不存在
            if (!File.Exists(pkg))
            {
                LogEx.TRACE("[ADB]", "the file: " + pkg + " can not be found");
                // This check is outside the try, so the timeout is not touched on this path.
                return ConnectionService.INSTALL_STATE.NOFILE;
            }

            string result = null;
            try
            {
                //组织安装命令
                string cmd = "install";

                // Builds e.g. install -r "C:\a.apk" when overwrite is true and isToSdcard is
                // false. The path is quoted here, so it may contain spaces.
                if (overwrite)
                    cmd += " -r";

                if (isToSdcard)
                    cmd += " -s";

                cmd += " \"" + pkg + "\"";
                long fileLength = 0;
                //计算安装文件的大小

                if (!File.Exists(pkg))
                {
                    return ConnectionService.INSTALL_STATE.NOFILE;
                }

                try
                {
                    FileInfo info = new FileInfo(pkg);
                    fileLength = info.Length;
                }
                catch (Exception excp)
                {
                    return ConnectionService.INSTALL_STATE.FAIL;
                }


                //设置安装超时时间
                int timeout = 30;//默认

                // Integer division by one million bytes. The timeout is 10 s per whole MB with a
                // 45 s floor: 12,500,000 bytes gives 12, so 120 s, while 3,000,000 bytes gives 30
                // s, which is raised to 45 s.
                int filesize = (int)(fileLength / 1000000);//MB

                timeout = filesize * 10;
                if (timeout < 45)
                    timeout = 45;

                LogEx.WARN("[ADB]", "installation failed: " + result);

                //转换成毫秒
                mDefaultTimeout = timeout * 1000;
                //执行安装指令
                result = Execute(cmd, true);

                // The installer's output text, or null, is turned into an INSTALL_STATE and sets
                // Error as a side effect.
                return DecodeInstallResult(result);
            }
            catch (Exception excp)
            {
                LogEx.ERROR("[ADB]", "installation failed: " + excp.Message);
                return ConnectionService.INSTALL_STATE.FAIL;
            }
            finally
            {
                // Runs on every exit from the try, including the NOFILE and FAIL returns inside
                // it, and leaves the shared timeout at 30000.
                mDefaultTimeout = 30000;
            }
        }



        /// <summary>
        /// Returns true as soon as the work item is queued. The install result arrives later
        /// through the handler, on a thread-pool thread.
        /// </summary>
        public bool BeginInstall(string pkg, bool overwrite, bool isToSdcard, EventHandler<ConnectionService.InstallResult> handler)
        {
            if (!File.Exists(pkg))
            {
                LogEx.TRACE("[ADB]", "the file: " + pkg + " can not be found");
                return false;
            }
            mRequestStopped = false;
            // Assigns the handler rather than adding it, so each call replaces any handler given
            // earlier.
            InstallEventHanlder = handler;

            string cmd = "install";

            if (overwrite)
                cmd += " -r";
            if (isToSdcard)
                cmd += " -s";

            cmd += " \"" + pkg + "\"";

            InstallArgs installArgs = new InstallArgs();
            installArgs.cmd = cmd;
            installArgs.usingDevice = true;

            long fileLength = 0;
            try
            {
                FileInfo info = new FileInfo(pkg);
                fileLength = info.Length;
            }
            catch (Exception excp)
            {
                return false;
            }


            int timeout = 30;//默认
            // Tiered by whole MB: under 10 gives 60000 ms, under 50 gives 300000 ms, anything else
            // 600000 ms. For example 25,000,000 bytes is 25 MB and gets 300000 ms. The earlier
            // value of 30 is always overwritten.
            int filesize = (int)(fileLength / 1000000);//MB
            if (filesize < 10)
                timeout = 60000;
            else if (filesize < 50)
                timeout = 300000;
            else
                timeout = 600000;

            installArgs.timeout = timeout;
            // This call does not use mDefaultTimeout; the timeout travels inside InstallArgs to
            // ExecuteRtResult.
            ThreadPool.QueueUserWorkItem(new WaitCallback(OnInstallthread), installArgs);


            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread: it executes the queued command, then reports through
        /// OnInstallStateUpdate.
        /// </summary>
        private void OnInstallthread(object state)
        {

            InstallArgs installArgs = (InstallArgs)state;
            AdbExecuteResult result = ExecuteRtResult(installArgs.cmd, installArgs.usingDevice, installArgs.timeout);

            OnInstallStateUpdate(result);
        }



        /// <summary>
        /// Only sets the flag. The polling loop kills adb within about 500 ms, and
        /// OnInstallStateUpdate checks the flag first, so it reports CANCEL even when adb had
        /// already finished.
        /// </summary>
        public void EndInstall()
        {
            mRequestStopped = true;
        }



        /// <summary>
        /// Uninstall an apk from the handset
        /// </summary>
        /// <param name="pkg">installed apk on the handset</param>
        /// <returns>true, if the application is removed from the handset</returns>
        public bool UnInstall(string pkg)
        {
            string result = null;
            try
            {
                string cmd = "uninstall " + pkg;

                // Uninstall gets 60 s, and the finally block sets the timeout back to 30000.
                mDefaultTimeout = 60000;

                // Produces e.g. -s "<device>" uninstall com.x. Only output containing "Success"
                // counts as removed.
                result = Execute(cmd, true);

                if (result == null)
                    return false;

                if (result.Contains("Success"))
                {
                    LogEx.TRACE("[ADB]", "uninstalled " + pkg + " successfully");
                    return true;
                }
                else
                {
                    LogEx.TRACE("[ADB]", "uninstallation failed: " + result);
                    return false;
                }
            }
            catch (Exception excp)
            {
                LogEx.TRACE("[ADB]", "uninstallation failed: " + excp.Message);
            }
            finally
            {
                mDefaultTimeout = 30000;
            }

            return false;
        }



        /// <summary>
        /// kill a progress on the handset or simulator
        /// </summary>
        /// <param name="apk">the installed package name</param>
        /// <returns>true, if the process if killed</returns>
        public bool Kill(string apk)
        {
            return false;
        }



        /// <summary>
        /// start the application and monitor the new plugged-in handset through daemon
        /// </summary>
        /// <param name="intent">the string of package/launching_activity</param>
        /// <returns>true, if the handset is detected</returns>
        public bool StartUp(string intent)
        {
            // Starts the component named by intent and passes the application version as the
            // string extra "wd_client".
            string cmd = "shell am start -n " + intent + " -e \"wd_client\" \"" + Config.GetApplicationVersion() + "\"";
            string result = Execute(cmd, true);

            if (result == null)
                return false;

            // Any "Error" or "error" anywhere in the output counts as failure, before any
            // forwarding is tried.
            if (result.Contains("Error") || result.Contains("error"))
            {
                return false;
            }

            Thread.Sleep(200);
            try
            {
                //应用设置映射
                AdbService adb = AdbService.Instance;
                // One retry is made after restarting the adb server. A DeviceOffLine thrown by
                // Forward lands in the catch below and returns false.
                if (!adb.Forward(WORK_PORT))
                {
                    TCPLog.e("Error: the 1st forwarding failed. Try again...");
                    adb.RestartAdb();
                    if (!adb.Forward(WORK_PORT))
                    {
                        TCPLog.e("Error: the 2nd forwarding failed. Abort...");
                        return false;
                    }
                }
            }
            catch (Exception excp)
            {
                TCPLog.e("adb forward failed:" + excp.Message);
                return false;
            }

            Thread.Sleep(1000);

            return true;
        }




        /// <summary>
        /// push a file from PC to the handset
        /// </summary>
        /// <param name="local">the local path of file to push to</param>
        /// <param name="remote">the remote pathe</param>
        /// <returns>true, if the file is pushed</returns>
        public bool Push(string local, string remote)
        {
            // Requires only that some device or emulator is online, not specifically the working
            // device. The refresh also rebuilds the shared device lists.
            bool devicesAvailable = UPDateDevicesStatus();
            if (devicesAvailable == false)
                return false;

            // Paths are not quoted here: callers pass them already quoted (the lyric pushes).
            string cmd = "push " + local + " " + remote;
            string result = Execute(cmd, true);

            if (result == null)
                return false;

            // Any output containing "failed" is treated as an error; other output, including an
            // empty string, counts as success.
            if (result.Contains("failed"))
                return false;


            return true;
        }



        /// <summary>
        /// pull a file frome the handset to the PC
        /// </summary>
        /// <param name="local">local folder to put the file</param>
        /// <param name="remote">remote path of the file</param>
        /// <returns>true, if the file is pulled</returns>
        public bool Pull(string local, string remote)
        {
            bool devicesAvailable = UPDateDevicesStatus();
            if (devicesAvailable == false)
                return false;

            // adb takes the remote path first and the local path second; both are quoted here,
            // unlike in Push.
            string cmd = "pull \"" + remote + "\" \"" + local + "\"";
            string result = Execute(cmd, true);

            if (result == null)
                return false;

            // Success is judged only by the "bytes in" phrase of adb's transfer summary.
            if (result.Contains("bytes in"))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// split the return value after ls/ll/dir
        /// </summary>
        /// <param name="output">the string returned by ls/ll/dir</param>
        /// <returns>an array of line string from ls/ll/dir</returns>
        private string[] split(string output)
        {
            // Returns null for null or empty input, and callers treat that the same as too few
            // lines.
            if (string.IsNullOrEmpty(output))
                return null;

            // Splits on CRLF, which matches the "\r\n" that Execute appends to every line it
            // keeps; empty entries are dropped.
            string[] result = output.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            return result;
        }


        /// <summary>
        /// execute a command in command line of ADB
        /// </summary>
        /// <param name="cmd">the command line to be executed</param>
        /// <param name="usingDevice">whether use "-s device"</param>
        /// <returns>null, if the command is excuted falied</returns>
        public string Execute(string cmd, bool usingDevice)
        {
            // Null means failure here, whether from an empty command, a missing adb.exe, no
            // working device, a timeout, a failed start or any exception.
            if (string.IsNullOrEmpty(cmd))
            {
                LogEx.TRACE("[ADB]", "WARNING: empty command line");
                return null;
            }

            //确认adb工具的存在性
            if (!FileExists())
            {
                LogEx.TRACE("[ADB]", "ERROR: can not find adb.exe");
                return null;
            }

            try
            {
                //如果需要指定某个设备，就加上workDevice
                if (usingDevice)
                {
                    if (mWorkDevice == null)
                    {
                        LogEx.TRACE("[ADB]", "ERROR: workDevice is null");
                        return null;
                    }

                    // With working device ABC123 and command "get-state" the arguments become -s
                    // "ABC123" get-state, so every device-bound call is tied to the selected
                    // serial.
                    cmd = "-s \"" + mWorkDevice + "\" " + cmd;
                }

                LogEx.TRACE("[ADB]", "cmd: adb " + cmd);

                // adb.exe is run from the application's startup folder, the same path FileExists
                // checks.
                ProcessStartInfo info = new ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\adb.exe ", cmd);
                info.ErrorDialog = false;
                info.CreateNoWindow = true;
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                info.RedirectStandardOutput = true;

                Process cmdProcess = new Process();
                cmdProcess.StartInfo = info;

                if (cmdProcess.Start())
                {
                    int lines = 0;
                    string output = "";
                    // Stdout and stderr are read in the background while the process is waited
                    // for to exit. On timeout
                    // ADBTimeOut is thrown, but the catch below turns it into a null return.
                    Func<string> readStdout = cmdProcess.StandardOutput.ReadToEnd;
                    Func<string> readStderr = cmdProcess.StandardError.ReadToEnd;
                    IAsyncResult stdoutRead = readStdout.BeginInvoke(null, null);
                    IAsyncResult stderrRead = readStderr.BeginInvoke(null, null);
                    bool exited = cmdProcess.WaitForExit(mDefaultTimeout);
                    if (!exited)
                    {
                        LogEx.TRACE("[ADB]", "ERROR: waiting for adb response time out");
                        Error = "Time out";
                        throw new CoreUtils.Network.TCP.ADBTimeOut();
                    }

                    // Only standard output is split into lines here, each re-terminated with
                    // "\r\n" and capped at ADB_READ_LINES.
                    StringReader stdoutReader = new StringReader(readStdout.EndInvoke(stdoutRead));
                    while (stdoutReader.Peek() >= 0)
                    {
                        output += stdoutReader.ReadLine() + "\r\n";
                        lines++;
                        if (lines >= ADB_READ_LINES)
                            break;
                    }

                    LogEx.TRACE("[ADB]", output);
                    // Standard error is used only when standard output is empty, so error text
                    // reaches callers only in that case and is returned unsplit.
                    if (string.IsNullOrEmpty(output))
                    {
                        output = readStderr.EndInvoke(stderrRead);
                    }

                    cmdProcess.Close();
                    return output;
                }

                // Start returned false, and that is reported the same way as other failures.
                return null;
            }
            catch (Exception excp)
            {
                LogEx.TRACE("[ADB]", "Error happened when start: adb.exe " + cmd);
                return null;
            }
        }


        /// <summary>
        /// Queries ro.product.model and then ro.product.brand for the given serial, without using
        /// the working device, and writes them to the ref parameters.
        /// </summary>
        public void GetModelBrand(string adbName, ref string model, ref string brand)
        {
            if (string.IsNullOrEmpty(adbName))
            {
                LogEx.TRACE("[ADB]", "WARNING: adbName is empty");
                return;
            }

            //确认adb工具的存在性
            if (!FileExists())
            {
                LogEx.TRACE("[ADB]", "ERROR: can not find adb.exe");
                return;
            }

            try
            {
                // Only the first line of output is read. An empty model falls back to a resource
                // string, and an empty brand falls back to "Android".
                string cmd = "-s \"" + adbName + "\" shell getprop ro.product.model";
                LogEx.TRACE("[ADB]", "cmd: adb " + cmd);

                ProcessStartInfo debug = new ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\adb.exe ");

                debug.Arguments = cmd;
                debug.ErrorDialog = false;
                debug.CreateNoWindow = true;
                debug.UseShellExecute = false;
                debug.RedirectStandardError = true;
                debug.RedirectStandardOutput = true;

                Process cmdProcess = new Process();
                cmdProcess.StartInfo = debug;

                if (cmdProcess.Start())
                {
                    bool ret = cmdProcess.WaitForExit(mDefaultTimeout);
                    if (!ret)
                    {
                        LogEx.TRACE("[ADB]", "ERROR: waiting for adb response time out");
                        Error = "Time out";
                        throw new CoreUtils.Network.TCP.ADBTimeOut();
                    }

                    model = cmdProcess.StandardOutput.ReadLine();

                    LogEx.TRACE("[ADB]", "Model:" + model);
                    if (string.IsNullOrEmpty(model))
                    {
                        model = CoreUtils.Properties.ResourcesCoreUtils.Shebei;
                    }

                    cmdProcess.Close();
                }

                cmd = "-s \"" + adbName + "\" shell getprop ro.product.brand";

                // The same Process object is reused with new arguments after Close, so the second
                // query keeps the first query's start settings.
                cmdProcess.StartInfo.Arguments = cmd;
                LogEx.TRACE("[ADB]", "cmd: adb " + cmd);
                if (cmdProcess.Start())
                {
                    bool ret = cmdProcess.WaitForExit(mDefaultTimeout);
                    if (!ret)
                    {
                        LogEx.TRACE("[ADB]", "ERROR: waiting for adb response time out");
                        Error = "Time out";
                        throw new CoreUtils.Network.TCP.ADBTimeOut();
                    }

                    brand = cmdProcess.StandardOutput.ReadLine();

                    LogEx.TRACE("[ADB]", "Brand:" + brand);
                    if (string.IsNullOrEmpty(brand))
                    {
                        brand = "Android";
                    }

                    cmdProcess.Close();
                }

                // When the model already contains the brand, ignoring case, the brand is replaced:
                // model "ABC Tab 7" with brand "abc" leaves brand "Android".
                if (model.ToLower().Contains(brand.ToLower()))
                {
                    brand = "Android";
                }
            }
            catch (Exception excp)
            {
                LogEx.TRACE("[ADB]", "Error happened when start: adb.exe ");
            }
        }


        /// <summary>
        /// Reports the outcome as a state rather than null. Empty commands, a missing adb.exe, no
        /// working device and exceptions give FAILED, and AdbStr stays null in those cases.
        /// </summary>
        private AdbExecuteResult ExecuteRtResult(string cmd, bool usingDevice, int timeout)
        {
            AdbExecuteResult ret = new AdbExecuteResult();

            if (string.IsNullOrEmpty(cmd))
            {
                LogEx.TRACE("[ADB]", "WARNING: empty command line");
                ret.ExcState = AdbExecuteResult.State.FAILED;
                return ret;
            }

            //确认adb工具的存在性
            if (!FileExists())
            {
                LogEx.TRACE("[ADB]", "ERROR: can not find adb.exe");
                ret.ExcState = AdbExecuteResult.State.FAILED;
                return ret;
            }

            try
            {
                //如果需要执行某个设备就加上workDevice
                if (usingDevice)
                {
                    if (mWorkDevice == null)
                    {
                        LogEx.TRACE("[ADB]", "ERROR: workDevice is null");
                        ret.ExcState = AdbExecuteResult.State.FAILED;
                        return ret;
                    }

                    cmd = "-s \"" + mWorkDevice + "\" " + cmd;
                }

                LogEx.TRACE("[ADB]", "cmd: adb " + cmd);

                ProcessStartInfo info = new ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\adb.exe ", cmd);
                info.ErrorDialog = false;
                info.CreateNoWindow = true;
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                info.RedirectStandardOutput = true;

                using (Process cmdProcess = Process.Start(info))
                {
                    // The shared buffers are reset for this run; the event handlers append to them
                    // from background threads while the loop below waits.
                    stdoutStrings = stderrStrings = string.Empty;
                    cmdProcess.ErrorDataReceived += new DataReceivedEventHandler(async_stderr_read);
                    cmdProcess.OutputDataReceived += new DataReceivedEventHandler(async_stdout_read);
                    cmdProcess.BeginOutputReadLine();
                    cmdProcess.BeginErrorReadLine();

                    int cost = 0;
                    // Polls every 500 ms. The stop flag is checked before each sleep, so a cancel
                    // takes effect within about half a second. The timeout is counted in whole
                    // polls: with timeout = 60000 the process is killed after 120 polls, even if it was
                    // about to finish.
                    while (true)
                    {
                        if (mRequestStopped)
                        {
                            cmdProcess.Kill();
                            ret.ExcState = AdbExecuteResult.State.STOPPED;
                            return ret;
                        }

                        Thread.Sleep(500);
                        cost += 500;

                        if (!cmdProcess.HasExited)
                        {
                            if (cost < timeout)
                                continue;

                            cmdProcess.Kill();
                            ret.ExcState = AdbExecuteResult.State.TIMEOUT;
                            LogEx.TRACE("[ADB]", "result = " + ret);
                            return ret;
                        }
                        else
                            break;
                    }


                    if (cmdProcess.HasExited)
                    {
                        // WaitForExit without a timeout also waits until the redirected
                        // asynchronous output has been fully delivered, so the buffers are
                        // complete before they are read.
                        cmdProcess.WaitForExit();
                        // Standard output comes first and standard error is appended after it. If
                        // both are empty, AdbStr stays null.
                        if (!string.IsNullOrEmpty(stdoutStrings))
                            ret.AdbStr = stdoutStrings;

                        if (!string.IsNullOrEmpty(stderrStrings))
                            ret.AdbStr += stderrStrings;

                        ret.ExcState = AdbExecuteResult.State.OK;
                        LogEx.TRACE("[ADB]", "result = " + ret);
                        return ret;
                    }
                    else
                    {
                        ret.ExcState = AdbExecuteResult.State.FAILED;
                        LogEx.TRACE("[ADB]", "result = " + ret);
                        return ret;
                    }
                }
            }
            catch (Exception excp)
            {
                LogEx.TRACE("[ADB]", "Error happened when start: adb.exe " + cmd);
                ret.ExcState = AdbExecuteResult.State.FAILED;

                LogEx.TRACE("[ADB]", "result = " + ret);
                return ret;
            }
        }

        private bool JugInstallError(string result)
        {
            // Starts from the generic unknown-error message, so a null result or output with no
            // listed code leaves that message in Error and returns false.
            Error = CoreUtils.Properties.ResourcesCoreUtils.INSTALL_FAILED_UNKOWNED_ERROR;

            if (result == null)
                return false;

            bool ret = false;
            foreach (string errorCode in ADBERRORS)
            {
                if (result.Contains(errorCode))
                {
                    // The matched code itself is the resource key, e.g. output containing
                    // INSTALL_FAILED_OLDER_SDK looks up that name.
                    Error = CoreUtils.Properties.ResourcesCoreUtils.ResourceManager.GetString(errorCode);
                    ret = true;
                    break;
                }
            }

            return ret;
        }



        private void OnInstallStateUpdate(AdbExecuteResult arg)
        {
            ConnectionService.InstallResult result = new ConnectionService.InstallResult();
            // The stop flag is checked first, so a cancellation is reported as CANCEL whatever adb
            // returned.
            if (mRequestStopped)
            {
                result.State = ConnectionService.INSTALL_STATE.CANCEL;
            }
            else if (arg == null)
            {
                result.State = ConnectionService.INSTALL_STATE.FAIL;
            }
            else if (arg.ExcState == AdbExecuteResult.State.OK)
            {
                LogEx.TRACE("[ADB]", "Installation performed successfully");
                // An OK state only means adb exited in time; whether the install worked is decided
                // from its text.
                result.State = DecodeInstallResult(arg.AdbStr);
            }
            else if (arg.ExcState == AdbExecuteResult.State.TIMEOUT)
            {
                LogEx.TRACE("[ADB]", "Installation time out");
                Error = CoreUtils.Properties.ResourcesCoreUtils.INSTALL_FAILED_TIME_OUT;
                result.State = ConnectionService.INSTALL_STATE.TIMEOUT;
            }
            else
            {
                // Covers FAILED and STOPPED results; AdbStr is null on those paths, so Error gets
                // the generic unknown message.
                JugInstallError(arg.AdbStr);
                result.State = ConnectionService.INSTALL_STATE.FAIL;
            }

            try
            {

                if (InstallEventHanlder != null)
                {
                    // Exceptions thrown by the caller's handler are logged here and not passed on
                    // to the thread pool.
                    InstallEventHanlder(this, result);
                }
            }
            catch (Exception excp)
            {
                LogEx.ERROR("[ADB]", "InstallEventHanlder raised exception: " + excp.Message);
            }
        }



        private ConnectionService.INSTALL_STATE DecodeInstallResult(string result)
        {
            ConnectionService.INSTALL_STATE ret = ConnectionService.INSTALL_STATE.FAIL;
            if (result != null)
            {
                // Text containing "success" passes, and so does text with none of the failure
                // words. For example "Failure [INSTALL_FAILED_OLDER_SDK]" fails this test, while
                // "pkg: /data/local/tmp/x.apk" passes it.
                if (result.ToLower().Contains("success")
                    || (!result.ToLower().Contains("error")
                    && !result.ToLower().Contains("failed")
                    && !result.ToLower().Contains("eocd not found, not zip")
                    && !result.ToLower().Contains("failure")))
                {
                    ret = ConnectionService.INSTALL_STATE.SUCCESS;

                    // Even text that passed is still scanned for listed install codes, and a match
                    // turns the result into FAIL.
                    bool isErrExist = JugInstallError(result);
                    if (isErrExist)
                        ret = ConnectionService.INSTALL_STATE.FAIL;
                    else
                    {
                        ret = ConnectionService.INSTALL_STATE.SUCCESS;
                        Error = null;
                    }
                }
                else
                {
                    JugInstallError(result);
                    ret = ConnectionService.INSTALL_STATE.FAIL;
                }
            }
            else
            {
                // With null output the result stays FAIL and Error carries the generic unknown
                // message.
                Error = CoreUtils.Properties.ResourcesCoreUtils.INSTALL_FAILED_UNKOWNED_ERROR;
            }
            return ret;
        }


        /// <summary>
        /// asynchronize read standard output from ADB thread-safely
        /// </summary>
        /// <param name="sendingProcess">invalid parameter</param>
        /// <param name="outLine">one line of standard output from sub-process</param>
        private void async_stdout_read(object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!string.IsNullOrEmpty(outLine.Data))
            {
                // Each line is kept with a "\n\r" terminator; empty lines are skipped.
                stdoutStrings += outLine.Data + "\n\r";
            }
        }


        /// <summary>
        /// asynchronize read error output from ADB thread-safely
        /// </summary>
        /// <param name="sendingProcess">invalid parameter</param>
        /// <param name="outLine">one line of standard error output from sub-process</param>
        private void async_stderr_read(object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!string.IsNullOrEmpty(outLine.Data))
            {
                stderrStrings += outLine.Data + "\n\r";
            }
        }


        private bool FileExists()
        {
            // Execute, GetModelBrand and ExecuteRtResult all call this before running adb, and
            // each call writes the expected path to the log.
            bool isExisting = File.Exists(System.Windows.Forms.Application.StartupPath + "\\adb.exe");
            LogEx.TRACE("[ADB]", string.Format("{0}\\adb.exe", System.Windows.Forms.Application.StartupPath));

            return isExisting;
        }


        public bool UPDateDevicesStatus()
        {
            // True only when at least one device is online; both ALL_DEVICES_OFFLINE and
            // NO_DEVICES give false.
            ADB_STATUS devStatus = RefreshDevices();
            switch (devStatus)
            {
                case ADB_STATUS.HANDSET_ONLINE:
                    LogEx.TRACE("[ADB]", "a handset is online");
                    return true;
                case ADB_STATUS.EMULATOR_ONLINE:
                    LogEx.TRACE("[ADB]", "a emulator is online");
                    return true;
                case ADB_STATUS.NO_DEVICES:
                    LogEx.TRACE("[ADB]", "no handset and emulator available");
                    return false;
                case ADB_STATUS.ALL_DEVICES_OFFLINE:
                    LogEx.TRACE("[ADB]", "all devices are offline");
                    return false;
            }

            return false;
        }

        #region WORKING DEVICE
        public bool SetWorkDevice(string device)
        {
            LogEx.TRACE("[ADB]", "Enter: SetWorkDevice as:" + device);

            // Null or empty input clears the working device without listing devices.
            if (string.IsNullOrEmpty(device))
            {
                mWorkDevice = null;
                return false;
            }

            GetAvailableDevices();
            if (availableDevices.Count < 1)
            {
                mWorkDevice = null;
                LogEx.TRACE("[ADB]", "Error: avalable devices list is empty, so set workDivice as null");
                return false;
            }

            bool isdeviceExisting = false;
            string tempDevice = null;
            foreach (ConnectionService.DeviceInfo info in availableDevices)
            {
                // Matching ignores case and the stored name takes the listed spelling, e.g.
                // "abc123" selects "ABC123". Offline entries are in availableDevices too, so an
                // offline device can be selected.
                if (!string.IsNullOrEmpty(device) && info.Name.ToLower() == device.ToLower())
                {
                    isdeviceExisting = true;
                    tempDevice = info.Name;
                    break;
                }
            }

            if (isdeviceExisting)
            {
                mWorkDevice = tempDevice;
                return true;
            }
            else
            {
                LogEx.TRACE("[ADB]", "Error: device " + device + " is not found in valable devices list, so set workDivice as null");
                mWorkDevice = null;
                return false;
            }
        }


        public ConnectionService.DeviceInfo.STATE GetWorkDeviceState()
        {
            if (mWorkDevice != null)
            {
                ConnectionService.DeviceInfo.STATE ret = ConnectionService.DeviceInfo.STATE.UNKNOWN;
                // Output beginning with "device" means online; any other text, or null from
                // Execute, is reported as OFFLINE.
                string result = Execute("get-state", true);

                if (result != null && result.StartsWith("device"))
                {
                    ret = ConnectionService.DeviceInfo.STATE.ONLINE;
                }
                else
                {
                    ret = ConnectionService.DeviceInfo.STATE.OFFLINE;
                }

                return ret;
            }

            // UNKNOWN is returned only when no working device is set, and no adb command is run in
            // that case.
            return ConnectionService.DeviceInfo.STATE.UNKNOWN;
        }

        public string GetWorkDevice()
        {
            return mWorkDevice;
        }
        #endregion




        public List<ConnectionService.DeviceInfo> GetAvailableDevices()
        {
            RefreshDevices();
            return availableDevices;
        }

        private ADB_STATUS RefreshDevices()
        {

            availableDevices.Clear();
            mOnLineDevices.Clear();
            mOfflineDevices.Clear();

            // The first line of "adb devices" output is a header, so fewer than two lines means
            // nothing is attached.
            string result = AdbService.Instance.Execute("devices", false);

            string[] lines = split(result);
            if (lines == null || lines.Length < 2)
            {
                LogEx.TRACE("[ADB]", "no handset or emulator available");
                return ADB_STATUS.NO_DEVICES;
            }

            Regex rOnline = new Regex(@"\t*device[\r]?$");
            Regex rOffline = new Regex(@"\toffline[\r]?$");
            // Starts at index 1 to skip the header. Lines whose state is neither device nor
            // offline are skipped entirely.
            for (int i = 1; i < lines.Length; i++)
            {
                ConnectionService.DeviceInfo temp = new ConnectionService.DeviceInfo();

                //在线设备
                if (rOnline.IsMatch(lines[i]))
                {
                    // Removing the matched state suffix leaves the serial: "emulator-5554\tdevice"
                    // becomes "emulator-5554", ONLINE. The offline pattern needs a tab before the
                    // word, while the online one does not.
                    string name = rOnline.Replace(lines[i], "");
                    temp.Name = name;
                    temp.State = ConnectionService.DeviceInfo.STATE.ONLINE;
                }
                else if (rOffline.IsMatch(lines[i]))
                {
                    string name = rOffline.Replace(lines[i], "");
                    temp.Name = name;
                    temp.State = ConnectionService.DeviceInfo.STATE.OFFLINE;
                }
                else
                    continue;


                //检查设备类型
                if (temp.Name.Contains("emulator"))
                {
                    // The type is decided only by whether the serial contains "emulator".
                    temp.Type = ConnectionService.DeviceInfo.TYPE.EMULATOR;
                }
                else
                {
                    temp.Type = ConnectionService.DeviceInfo.TYPE.HANDSET;
                }

                availableDevices.Add(temp);

                //seperate
                if (temp.State == ConnectionService.DeviceInfo.STATE.ONLINE)
                {
                    // Each entry appears in availableDevices and also in exactly one of the online
                    // or offline lists.
                    mOnLineDevices.Add(temp);
                }
                else
                {
                    mOfflineDevices.Add(temp);
                }
            }

            // With nothing online, the result depends only on whether any offline entries were
            // parsed.
            if (mOnLineDevices.Count < 1)
            {
                if (mOfflineDevices.Count > 0)
                {
                    LogEx.TRACE("[ADB]", "ERROR: all devices are offline !!!");
                    return ADB_STATUS.ALL_DEVICES_OFFLINE;
                }
                else
                {
                    LogEx.TRACE("[ADB]", "ERROR: no devices online !!!");
                    return ADB_STATUS.NO_DEVICES;
                }
            }


            // Any online handset wins, even if it is listed after emulators.
            for (int i = 0; i < mOnLineDevices.Count; i++)
            {
                if (mOnLineDevices[i].Type == ConnectionService.DeviceInfo.TYPE.HANDSET)
                {
                    LogEx.TRACE("[ADB]", "there is a handset available:" + mOnLineDevices[i].Name);
                    return ADB_STATUS.HANDSET_ONLINE;
                }
            }

            for (int i = 0; i < mOnLineDevices.Count; i++)
            {
                // With no handset online, an emulator whose name contains "5554" is preferred;
                // otherwise the first online entry is logged. Both cases return EMULATOR_ONLINE.
                if (mOnLineDevices[i].Type == ConnectionService.DeviceInfo.TYPE.EMULATOR && mOnLineDevices[i].Name.Contains("5554"))
                {
                    LogEx.TRACE("[ADB]", "emulator-554 is selected:" + mOnLineDevices[i].Name);
                    return ADB_STATUS.EMULATOR_ONLINE;
                }
            }

            LogEx.TRACE("[ADB]", "there is a emulator available:" + mOnLineDevices[0].Name);
            return ADB_STATUS.EMULATOR_ONLINE;

        }

        public bool CheckRootPermission()
        {
            string cmd = "shell ls /root";

            try
            {
                // Runs "ls /root" on the working device. Null output gives false, output
                // containing "Permission denied" gives false, and any other text counts as root
                // access.
                string result = AdbService.Instance.Execute(cmd, true);

                if (result == null)
                    return false;

                if (result.Contains("Permission denied"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception excp)
            {
                return false;
            }
        }
        #endregion
    }
}
