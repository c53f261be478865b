/*
 * Drives the Android Debug Bridge by starting adb.exe from the application folder as a child
 * process and reading its standard output, all through one shared AdbController reached via
 * Instance. Each public operation first calls IsDeviceReady. That runs "adb devices" and rebuilds
 * the available, online and offline lists. Execute then prefixes "-s" with workDevice, or the
 * first online serial, whenever more than one device is listed. Results are plain text, and
 * success is judged by searching that text for markers such as "Success", "failed" or "bytes in".
 * Failures surface as false or null returns, as text in the error and trace fields, or as
 * exceptions thrown from Execute.
 */
using System;

#region

using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CoreUtils.Common;

#endregion

namespace AdbInstaller
{
    /// <summary>
    /// Only one instance exists, created by the static constructor. defaultTimeout, error, trace,
    /// workDevice and the three device lists are therefore shared by every caller of Instance.
    /// </summary>
    internal sealed class AdbController
    {
        #region Fields

        /// <summary>
        /// Milliseconds Execute waits for adb to exit. It is 20000 normally, raised to 60000 only
        /// while InstallApk runs, and set back in that method's finally block.
        /// </summary>
        private int defaultTimeout;

        private static readonly AdbController instance;

        //apk installation errors
        private readonly string[] errors = new string[]
                                               {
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
                                                   "INSTALL_PARSE_FAILED_MANIFEST_EMPTY"
                                               };

        /// <summary>
        /// Resource text saying why the last InstallApk failed. It is empty after a successful
        /// install, and Execute sets it to "Time out" when adb does not exit in time.
        /// </summary>
        public string error;
        /// <summary>
        /// Log of the last InstallApk call: reset to the package path when the call starts, then
        /// extended with each step and adb's raw output.
        /// </summary>
        public string trace = "";

        /// <summary>
        /// Every device parsed from the last "adb devices" output, online or offline. GetDevices
        /// returns this same list object, so a later refresh clears and refills the list callers
        /// hold.
        /// </summary>
        private readonly List<AdbDevice> availableDevices = new List<AdbDevice>();

        //list of available devices' information
        private readonly List<AdbDevice> onLineDevices = new List<AdbDevice>();
        /// <summary>
        /// The online and offline lists split availableDevices between them. Any offline entry
        /// makes GetDevices restart the adb server.
        /// </summary>
        private readonly List<AdbDevice> offlineDevices = new List<AdbDevice>();

        /// <summary>
        /// Chosen by SelectDevice and handed back by StartActivity. Execute uses it when it adds
        /// "-s".
        /// </summary>
        private string workDevice;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private, so Instance is the only way to reach the controller.
        /// </summary>
        private AdbController()
        {
            this.defaultTimeout = 20000;
        }

        static AdbController()
        {
            // Runs once, when the type is first used.
            instance = new AdbController();
        }

        #endregion

        /// <summary>
        /// One row of "adb devices" output. name is the serial left after the state word is
        /// stripped, and status is "online" or "offline". type is EMULATOR when the serial contains
        /// "emulator", otherwise HANDSET.
        /// </summary>
        internal class AdbDevice
        {
            internal string name;
            internal string status;
            internal DEVICE_TYPE type = DEVICE_TYPE.UNKNOWN;
        }

        #region Properties

        internal static AdbController Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        #region Public methods

        //Start a tcp port forward from Host computer to the USB connected handset
        internal bool ForwardPort(int port)
        {
            if (this.IsDeviceReady() == false) // no available device
            {
                return false;
            }

            // For port 8080 this builds "forward tcp:8080 tcp:8080", so the host and the device
            // use the same port number.
            string cmdline = "forward tcp:" + port + " tcp:" + port;

            string result = Execute(cmdline, true);
            if (result == null)
            {
                return false;
            }

            // A missing device is thrown as DeviceOffLine instead of being returned as false, so
            // callers of ForwardPort must handle that exception.
            if (result.Contains("error: device not found"))
            {
                Console.WriteLine(result[1]);
                throw new CalviMex.DeviceOffLine();
            }

            if (result.Contains("error: can not bind socket"))
            {
                Console.WriteLine("error: the forwarded failed because of adb error");
                return false;
            }

            // Any output without those two error texts, including empty output, counts as success.
            return true;
        }

        //kill all the adb client and server.
        internal bool RestartServer()
        {
            // The server is asked to stop, every process named adb is killed, and only then is a
            // new server started. Execute runs without "-s" here, so none of these steps lists
            // devices first.
            Execute("kill-server", false);

            KillAdbProcesses();

            Execute("start-server", false);

            // Returns true whenever the three steps complete. An exception from Execute, such as
            // AdbNotExist, propagates instead.
            return true;
        }

        //Get the state of the daemon apk on the handset
        internal APK_STATE GetApkState(
            string pkgName
            , long currentSize
            , DateTime currentTime
            )
        {
            if (this.IsDeviceReady() == false)
            {
                Console.WriteLine(" Error: No device is available to check apk updation");
                // NO_DEVICE covers both an empty device list and all devices being offline.
                return APK_STATE.NO_DEVICE;
            }

            // RunShellCommand returns null when no device is ready or adb fails, and this method
            // treats that the same as a package that is not there.
            string result = RunShellCommand("ls -l  /data/app/" + pkgName);
            if ((result == null) || (result.Contains("No such file or directory")))
            {
                Console.WriteLine(
                    "the daemon apk is not found in the handset, so the new apk will be installed"
                    );
                return APK_STATE.NOT_INSTALLED;
            }

            // Takes the first run of two words followed by a number. For "-rw-r--r-- system system
            // 12345 ...", the dashes stop \w+ from matching at the start. The match therefore
            // begins at "system", and group 1 is 12345, the file size.
            Regex fileInfo = new Regex(@"\w+\s+\w+\s+(\d+)\s+.*");
            Match m = fileInfo.Match(result);
            if (m.Success)
            {
                long size = Convert.ToInt64(m.Groups[1].Value);
                // Equal sizes count as the latest build. Any size difference, or a listing the
                // pattern cannot parse, falls through to NOT_LATEST.
                if (currentSize == size)
                {
                    return APK_STATE.LATEST;
                }
            }

            return APK_STATE.NOT_LATEST;
        }

        //execute a command in the shell of the handset
        internal string RunShellCommand(string cmd)
        {
            if (this.IsDeviceReady() == false)
            {
                return null;
            }

            string cmdline = "shell " + cmd;

            try
            {
                // Output longer than 100 lines, or a timeout, reaches this method as an exception.
                // The server is then restarted and null returned, so callers see both cases as no
                // result.
                return Execute(cmdline, true);
            }
            catch (CalviMex.ADBProblem)
            {
                RestartServer();
                return null;
            }
            catch (AdbExceptions.AdbTimeoutException)
            {
                RestartServer();
                return null;
            }
        }

        //install an apk to a handset
        internal bool InstallApk(
            string apk
            )
        {
            // trace is rebuilt from scratch and error starts as the unknown-error text, so every
            // early return still leaves an error text behind.
            this.trace = "pkg :" + apk + "\r\n";
            this.error = CalviMex.Properties.Resources.INSTALL_FAILED_UNKOWNED_ERROR; //default

            if (this.IsDeviceReady() == false)
            {
                this.error = CalviMex.Properties.Resources.INSTALL_DEVICES_NOT_FOUND;
                this.trace += "no available device to install the apk\r\n";

                Console.WriteLine("no available device to install the apk");
                return false;
            }

            // A missing local file leaves error at the default unknown-error text.
            if (!File.Exists(apk))
            {
                this.trace = this.trace + "the file: " + apk + " can not be found\r\n";
                Console.WriteLine("the file: " + apk + " can not be found");
                return false;
            }

            string result = null;
            try
            {
                // -r asks adb to replace an existing installation. The path is quoted so that
                // spaces in it survive.
                string cmdline = "install -r \"" + apk + "\"";
                // Installing gets a 60-second wait. The finally block restores 20000 on every exit
                // path, including the returns inside this try.
                this.defaultTimeout = 60000;
                result = Execute(cmdline, true);

                if (result == null)
                {
                    this.trace += "Execute return null\r\n";
                    return false;
                }

                this.trace += "results :";
                this.trace += result;
                this.trace += "\r\n";

                if (result.Contains("Success"))
                {
                    Console.WriteLine("installed " + apk + " successfully");
                    this.error = "";
                    return true;
                }

                bool found = false;
                // The first name in errors that appears in the output wins, and that name is also
                // the resource key for the message. For output containing
                // INSTALL_FAILED_OLDER_SDK, error becomes the resource string of that name.
                foreach (string errorName in this.errors)
                {
                    if (result.Contains(errorName))
                    {
                        this.error = CalviMex.Properties.Resources.ResourceManager.GetString(errorName);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    this.trace += "is not in list\r\n";
                    this.error = CalviMex.Properties.Resources.INSTALL_FAILED_UNKOWNED_ERROR;
                }

                Console.WriteLine("installation failed: " + result);
            }
            catch (Exception e)
            {
                // Exceptions from Execute end here. error then keeps either the unknown-error text
                // or the "Time out" that Execute set before throwing.
                Console.WriteLine("installation failed: " + e.Message);
                return false;
            }
            finally
            {
                this.defaultTimeout = 20000;
            }

            // Reached only after a failed result has been classified.
            return false;
        }


        //uninstall an apk to a handset
        internal bool UninstallApk(
            string pkgName
            )
        {
            if (this.IsDeviceReady() == false)
            {
                return false;
            }

            string result = null;
            try
            {
                string cmdline = "uninstall " + pkgName;
                result = Execute(cmdline, true);
                if (result == null)
                {
                    return false;
                }

                // Only the word "Success" in adb's output counts as success; anything else is
                // reported as failure.
                if (result.Contains("Success"))
                {
                    Console.WriteLine("uninstalled " + pkgName + " successfully");
                    return true;
                }
                else
                {
                    Console.WriteLine("uninstallation failed: " + result);
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("uninstallation failed: " + e.Message);
            }

            return false;
        }

        internal bool ClearAppData(
            string pkg
            )
        {
            return false;
        }

        //启动一个指定名称的程序
        internal bool StartActivity(
            string apkFullName, ref string devName
            )
        {
            if (this.IsDeviceReady() == false)
            {
                return false;
            }

            // devName receives the selected serial, which is null when SelectDevice found no
            // match. With several devices attached, Execute then targets the first online one
            // instead.
            devName = this.workDevice;
            string cmdline = "shell am start -n " + apkFullName;
            string result = Execute(cmdline, true);

            if (result == null)
            {
                return false;
            }

            // Any output containing "Error" or "error" counts as failure; adb's exit code is never
            // read.
            if (result.Contains("Error") || (result.Contains("error")))
            {
                return false;
            }

            return true;
        }

        //push a local file to the handset
        internal bool PushFile(
            string localFile
            , string remoteFile
            )
        {
            if (this.IsDeviceReady() == false)
            {
                return false;
            }

            // Both paths are quoted. Apart from a null result, output containing "failed" is the
            // only failure signal.
            string cmdline = "push \"" + localFile + "\" \"" + remoteFile + "\"";
            string result = Execute(cmdline, true);

            if (result == null)
            {
                return false;
            }

            if (result.Contains("failed"))
            {
                return false;
            }

            return true;
        }

        //pull a remote file to the local host
        internal bool PullFile(
            string localFile
            , string remoteFile
            )
        {
            if (this.IsDeviceReady() == false)
            {
                return false;
            }

            // The method takes localFile first, but adb pull is given the remote path first and
            // the local destination second.
            string cmdline = "pull \"" + remoteFile + "\" \"" + localFile + "\"";
            string result = Execute(cmdline, true);
            if (result == null)
            {
                return false;
            }

            // Only output containing "bytes in" counts as a completed pull; anything else is
            // treated as failure.
            if (result.Contains("bytes in"))
            {
                return true; //success
            }

            return false;
        }

        //获取手机上运行的进程
        internal bool IsProcessRunning(
            string pkgName, int port
            )
        {
            return false;
        }

        #endregion

        #region Private methods

        //Split the string into string[] using "\n" as the separator 
        private string[] SplitLines(
            string chars
            )
        {
            //remove the empty lines
            string dataPattern = @"\n\s*\r";
            Regex reg = new Regex(dataPattern);
            // For "List of devices attached\r\nABC\tdevice\r\n\r\n", this pass removes the "\n\r"
            // of the blank line, leaving a single trailing "\r\n".
            string tmpChars = reg.Replace(chars, "");
            dataPattern = @"[\s]*\r\n$";
            reg = new Regex(dataPattern);
            // This pass strips trailing whitespace and the final "\r\n", so the text ends at
            // "device". Splitting on '\n' then gives ["List of devices attached\r",
            // "ABC\tdevice"], where every element except the last keeps its "\r".
            tmpChars = reg.Replace(tmpChars, "");

            //splite the chars with \n
            return tmpChars.Split('\n');
        }

        //Execute a cmd by starting a process
        private string Execute(
            string cmdline
            , bool withDeviceOption
            )
        {
            // A null or empty command throws BadCommand before the method looks for adb.exe.
            if ((cmdline == null)
                ||
                (cmdline == string.Empty)
                )
            {
                Console.WriteLine("WARNING: empty command line");
                throw new CalviMex.BadCommand(cmdline);
            }

            if (this.AdbExists() == false)
            {
                Console.WriteLine("ERROR: can not find adb.exe");
                throw new CalviMex.AdbNotExist();
            }

            try
            {
                // With more than one device attached, the command is sent to workDevice, or to the
                // first online device when none is selected. With a single device no "-s" is added.
                if (withDeviceOption)
                {
                    // GetDevices runs "adb devices" twice more and may restart the server if any
                    // device is offline. It calls Execute without the device option, so this never
                    // recurses.
                    List<AdbDevice> devices = this.GetDevices();
                    if ((devices != null) && (devices.Count > 1))
                    {
                        string target = this.workDevice
                                        ?? (this.onLineDevices.Count > 0 ? this.onLineDevices[0].name : devices[0].name);
                        cmdline = "-s " + target + " " + cmdline;
                    }
                }

                Console.WriteLine("cmd: adb " + cmdline);

                ProcessStartInfo info = new ProcessStartInfo("adb.exe ", cmdline);

                info.ErrorDialog = false;
                info.CreateNoWindow = true;
                info.UseShellExecute = false;
                // Only standard output is redirected, so anything adb writes to standard error is
                // not part of result.
                info.RedirectStandardOutput = true;

                Process pro = new Process();
                pro.StartInfo = info;
                if (pro.Start())
                {
                    int i = 0;
                    string result = "";
                    // Output is read only after the process exits. If the wait times out, error is
                    // set to "Time out" and AdbTimeoutException is thrown.
                    if (!pro.WaitForExit(this.defaultTimeout))
                    {
                        Console.WriteLine("ERROR: waiting for adb response time out");
                        this.error = "Time out";
                        throw new AdbExceptions.AdbTimeoutException();
                    }

                    // Reads while Peek reports more data, appending "\r\n" to each line. The 101st
                    // line throws ADBProblem, so at most 100 lines are ever returned.
                    while (pro.StandardOutput.Peek() >= 0)
                    {
                        result += pro.StandardOutput.ReadLine() + "\r\n";
                        i++;
                        if (i > 100)
                        {
                            Console.WriteLine("Error: more than 100 line read in Execute :" + result);
                            throw new CalviMex.ADBProblem();
                        }
                    }
                    Console.WriteLine(result);
                    pro.Close();
                    return result;
                }
                else
                {
                    // null means the process could not be started; every caller in this class
                    // treats it as failure.
                    return null;
                }
            }
            catch (Exception e)
            {
                // Logs the failing command and rethrows. Timeouts, the line limit and
                // process-start errors therefore all reach the caller.
                Console.WriteLine("Error happened when start: adb.exe " + cmdline);
                throw e;
            }
        }

        //Check if the adb tool exist in the path or not
        private bool AdbExists()
        {
            //check if the adb.exe is in the current path
            return File.Exists(Application.StartupPath + @"\adb.exe"); //all good
        }

        //Check all the ADB available handsets 
        internal bool IsDeviceReady()
        {
            // Every public operation starts here, so each one lists devices at least once before
            // running its own command. The result is true only when at least one device is online.
            DEVICE_STATUS result = this.RefreshDevices();
            switch (result)
            {
                case DEVICE_STATUS.HANDSET_ONLINE:
                    Console.WriteLine("a handset is online");
                    return true;

                case DEVICE_STATUS.EMULATOR_ONLINE:
                    Console.WriteLine("a emulator is online");
                    return true;

                case DEVICE_STATUS.NO_DEVICES:
                    Console.WriteLine("no handset and emulator available");
                    return false;

                case DEVICE_STATUS.ALL_DEVICES_OFFLINE:
                    Console.WriteLine("all devices are offline");
                    return false;

                default:
                    return false;
            }
        }

        //Init the available device list
        internal void SelectDevice(
            string devName
            )
        {
            // Refreshes the lists first so the name is matched against the devices attached right
            // now.
            this.GetDevices();
            if ((this.availableDevices.Count < 1) || (devName == null))
            {
                this.workDevice = null; //no available adb devices
            }

            bool found = false;
            string name = null;
            foreach (AdbDevice device in this.availableDevices)
            {
                // Matching ignores case, and workDevice takes the serial exactly as adb printed
                // it; for example, "abc123" selects "ABC123".
                if ((devName != null) && (device.name.ToLower() == devName.ToLower()))
                {
                    found = true;
                    name = device.name;
                    break;
                }
            }

            if (found)
            {
                this.workDevice = name;
                return;
            }

            // No match, a null devName or an empty list all leave workDevice null, so Execute
            // falls back to the first online device.
            this.workDevice = null;
        }

        internal List<AdbDevice> GetDevices()
        {
            // Lists once, restarts the adb server if any device is offline, then lists again so
            // the returned list reflects the restarted server.
            RefreshDevices();

            if (offlineDevices.Count > 0)
            {
                Console.WriteLine("offlineDevices.Count > 0, Restarting adb... !!!");
                RestartServer();
            }

            RefreshDevices();

            return availableDevices;
        }

        //refresh and return all the adb devices
        private DEVICE_STATUS RefreshDevices()
        {
            // All three lists are cleared first, so afterwards they describe only the latest "adb
            // devices" output.
            availableDevices.Clear();
            this.onLineDevices.Clear();
            offlineDevices.Clear();

            string result = Execute("devices", false);

            string[] devices = this.SplitLines(result);

            // The first element is adb's header, so fewer than two elements means there are no
            // device rows.
            if (devices.Length < 2)
            {
                Console.WriteLine("no handset or emulator available");
                return DEVICE_STATUS.NO_DEVICES;
            }

            // Each pattern matches the tab and state word at the end of a row, and Replace strips
            // them to leave the serial. For "ABC123\tdevice\r", the name becomes "ABC123".
            string dataPattern = @"\t*device[\r]?$";
            Regex regOnLine = new Regex(dataPattern);

            string offlinePattern = @"\toffline[\r]?$";
            Regex regOffLine = new Regex(offlinePattern);

            #region 解析devices命令的返回结果，将当前电脑连接的设备加入到连接列表availableDevices当中

            //parse the output
            //devices.length -1 is that the devices[] is starting from 1
            for (
                int i = 1;
                i < devices.Length;
                i++
                )
            {
                AdbDevice device = new AdbDevice();

                if (regOnLine.IsMatch(devices[i]))
                {
                    string substr = regOnLine.Replace(devices[i], "");
                    device.name = substr;
                    device.status = "online";
                }
                else if (regOffLine.IsMatch(devices[i]))
                {
                    string substr = regOffLine.Replace(devices[i], "");
                    device.name = substr;
                    device.status = "offline";
                }
                else
                {
                    // Rows in any other state, and text that is not a device row, are skipped and
                    // appear in no list.
                    continue;
                }

                // A serial containing "emulator" anywhere is typed EMULATOR; every other serial is
                // typed HANDSET.
                if (device.name.Contains("emulator"))
                {
                    device.type = DEVICE_TYPE.EMULATOR;
                }
                else
                {
                    device.type = DEVICE_TYPE.HANDSET;
                }

                availableDevices.Add(device); //fudge the handset in online

                if (device.status == "online")
                {
                    this.onLineDevices.Add(device);
                }
                else
                {
                    offlineDevices.Add(device);
                }
            }

            #endregion

            // With nothing online, the presence of offline entries decides between
            // ALL_DEVICES_OFFLINE and NO_DEVICES.
            if (this.onLineDevices.Count < 1)
            {
                if (offlineDevices.Count > 0)
                {
                    Console.WriteLine("ERROR: all devices are offline !!!");
                    return DEVICE_STATUS.ALL_DEVICES_OFFLINE;
                }
                Console.WriteLine("ERROR: no devices online !!!");
                return DEVICE_STATUS.NO_DEVICES;
            }

            //check if any handsets
            for (
                int i = 0;
                i < this.onLineDevices.Count;
                i++
                )
            {
                // An online handset takes precedence over any online emulator.
                if (this.onLineDevices[i].type == DEVICE_TYPE.HANDSET)
                {
                    //there is a handset, must return.
                    Console.WriteLine(
                        "there is a handset available:" + this.onLineDevices[i].name
                        );
                    return DEVICE_STATUS.HANDSET_ONLINE;
                }
            }

            //check if any emulator
            for (
                int i = 0;
                i < this.onLineDevices.Count;
                i++
                )
            {
                // This loop and the fall-through below both return EMULATOR_ONLINE, so a serial
                // containing "5554" only changes the log message.
                if ((this.onLineDevices[i].type == DEVICE_TYPE.EMULATOR)
                    &&
                    (this.onLineDevices[i].name.Contains("5554"))
                    )
                {
                    //just in case
                    Console.WriteLine(
                        "emulator-554 is selected:" + this.onLineDevices[i].name
                        );
                    return DEVICE_STATUS.EMULATOR_ONLINE;
                }
            }

            Console.WriteLine(
                "there is a emulator available:" + this.onLineDevices[0].name
                );
            return DEVICE_STATUS.EMULATOR_ONLINE; //fudge the emulator   
        }

        //check and kill all the ADB processes
        private void KillAdbProcesses()
        {
            // ProcessName has no extension, so every running process named adb is killed,
            // whichever server or device it serves.
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (process.ProcessName == "adb")
                {
                    process.Kill();
                }
            }
        }

        #endregion

        /// <summary>
        /// Result of GetApkState. NO_DEVICE is returned when IsDeviceReady reports false.
        /// </summary>
        internal enum APK_STATE
        {
            NOT_INSTALLED = 0,
            NOT_LATEST = 1,
            LATEST = 2,
            NO_DEVICE = 3
        }

        /// <summary>
        /// Summary produced by RefreshDevices. IsDeviceReady maps the two ONLINE values to true and
        /// the rest to false.
        /// </summary>
        internal enum DEVICE_STATUS
        {
            HANDSET_ONLINE = 0,
            EMULATOR_ONLINE = 1,
            NO_DEVICES = 2,
            ALL_DEVICES_OFFLINE = 3
        }

        /// <summary>
        /// UNKNOWN is only the starting value of AdbDevice.type. RefreshDevices replaces it for
        /// every device it keeps.
        /// </summary>
        internal enum DEVICE_TYPE
        {
            HANDSET = 0,
            EMULATOR = 1,
            UNKNOWN = 2
        }
    }
}
