/*
 * Installs a driver from an INF file onto a device or onto that device's direct child devices, and
 * reports the outcome through the process exit code. Main reads a device instance ID and an INF
 * path, asks GetHardwareIds which IDs to target, and calls UpdateDriverForPlugAndPlayDevices once
 * per ID. GetHardwareIds first enumerates the device's direct children through the configuration
 * manager calls. If any children are found, it uses their IDs; otherwise it uses the given ID.
 * Before any ID is passed to the installer, ExtractHardwareId trims it to the part before its last
 * backslash.
 */
namespace DriverInstaller {
    using System;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;

    class DeviceDriverInstaller {
        /// <summary>
        /// Exit codes set by Main: 0 for success with no reboot, 1 for a wrong argument count, 2
        /// when every install attempt failed, and 3 when at least one attempt succeeded and asked
        /// for a reboot.
        /// </summary>
        private const int ERROR_SUCCESS = 0;

        private const int COMMAND_LINE_USAGE = 1;

        private const int INSTALL_FAILED = 2;

        private const int INSTALL_SUCCESS_REBOOT = 3;

        /// <summary>
        /// Flags for UpdateDriverForPlugAndPlayDevices; Main passes only INSTALLFLAG_FORCE.
        /// </summary>
        private const int INSTALLFLAG_FORCE = 1;

        private const int INSTALLFLAG_READONLY = 2;

        private const int INSTALLFLAG_NONINTERACTIVE = 4;

        private const int INSTALLFLAG_BITS = INSTALLFLAG_FORCE | INSTALLFLAG_READONLY
                                                              | INSTALLFLAG_NONINTERACTIVE;


        /// <summary>
        /// Flags for CM_Locate_DevNode; GetChildDeviceIds passes only CM_LOCATE_DEVNODE_NORMAL.
        /// </summary>
        private const int CM_LOCATE_DEVNODE_NORMAL = 0x00000000;

        private const int CM_LOCATE_DEVNODE_PHANTOM = 0x00000001;

        private const int CM_LOCATE_DEVNODE_CANCELREMOVE = 0x00000002;

        private const int CM_LOCATE_DEVNODE_NOVALIDATION = 0x00000004;

        private const int CM_LOCATE_DEVNODE_BITS = CM_LOCATE_DEVNODE_NORMAL | CM_LOCATE_DEVNODE_PHANTOM |
                                                   CM_LOCATE_DEVNODE_CANCELREMOVE |
                                                   CM_LOCATE_DEVNODE_NOVALIDATION;


        /// <summary>
        /// Greedy capture of everything before the last backslash, so A\B\C yields A\B; an ID with
        /// no backslash does not match.
        /// </summary>
        private const string DEVICEID_PATTERN = @"^(.*)\\";

        private static readonly Regex DEVICEID_REGEX = new Regex(DEVICEID_PATTERN);

        /// <summary>
        /// Bound to the ANSI entry point, so both strings are marshalled as ANSI; rebootRequired
        /// reports whether that install needs a restart.
        /// </summary>
        [DllImport("NewDev.dll", EntryPoint = "UpdateDriverForPlugAndPlayDevicesA", CharSet = CharSet.Ansi,
                                 SetLastError = true)]

        private static extern bool UpdateDriverForPlugAndPlayDevices(IntPtr hwndParent, string hardwareId, 
                                                                string fullInfPath, int installFlags, 
                                                                out bool rebootRequired);
        
                                      
        [DllImport("setupapi.dll", EntryPoint = "CM_Locate_DevNode", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int CM_Locate_DevNode(out IntPtr
                                            devInst, string deviceId,
                                            int flags);


        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Child", CharSet = CharSet.Auto)]
        private static extern int CM_Get_Child(ref int childDevInst,
                                            int devInst, int flags);


        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Sibling", CharSet = CharSet.Auto)]
        private static extern int CM_Get_Sibling(ref int siblingDevInst,
                                                int devInst, int flags);
        
        [DllImport("setupapi.dll", EntryPoint = "CM_Get_Device_ID", CharSet = CharSet.Auto)]
        private static extern int CM_Get_Device_ID(int devInst,
                                            IntPtr buffer,
                                            int bufferLen,
                                            int flags);


        private static void Main(string[] args) {
            const int OP_INSTALL = 2;

            if (args.Length == OP_INSTALL) {
                string deviceId = args[0];
                string infPath = args[1];

                bool rebootRequired = false;
                bool installWorked = false;

                int failCount = 0;

                bool ret = false;

                // Always holds at least one entry, so failCount equals the count only when every
                // call failed.
                List<string> devInsts = GetHardwareIds(deviceId);
                foreach (string devInst in devInsts) {
                    // rebootRequired is overwritten on each call, and only its value from a
                    // successful call is acted on.
                    ret = UpdateDriverForPlugAndPlayDevices(IntPtr.Zero, devInst, infPath, INSTALLFLAG_FORCE,
                                            out rebootRequired);
                    if (!ret) {
                        failCount++;
                    }
                    else if (rebootRequired) {
                        installWorked = true;
                    }
                }

                // With three IDs where two fail and one succeeds without a reboot, failCount 2
                // differs from Count 3 and installWorked stays false, so the exit code is 0.
                if (failCount == devInsts.Count) {
                    Environment.Exit(INSTALL_FAILED);
                }
                else if (installWorked) {
                    Environment.Exit(INSTALL_SUCCESS_REBOOT);
                }
                else {
                    Environment.Exit(ERROR_SUCCESS);
                }
            }
            else {
                Console.WriteLine("CommandLine Usage Error: DriverInstaller.exe %DeviceId% %InfPath%");
                Environment.Exit(COMMAND_LINE_USAGE);
            }
        }

        /// <summary>
        /// Returns the trimmed IDs of the device's direct children. When no children are found,
        /// including when the device cannot be located, it returns the trimmed given ID instead. An
        /// entry is null when its ID has no backslash.
        /// </summary>
        private static List<string> GetHardwareIds(string deviceId) {
            List<string> ret = new List<string>();

            List<string> matchingDevIds = GetChildDeviceIds(deviceId);
            if (matchingDevIds.Count > 0) {
                foreach (string matchingDevId in matchingDevIds) {
                    ret.Add(ExtractHardwareId(matchingDevId));
                }
            }
            else {
                ret.Add(ExtractHardwareId(deviceId));
            }

            return ret;
        }

        /// <summary>
        /// Lists the distinct, non-empty instance IDs of the direct children of deviceId in
        /// enumeration order; grandchildren are not visited. Returns an empty list for a null or
        /// empty ID, or when the node cannot be located or has no child.
        /// </summary>
        private static List<string> GetChildDeviceIds(string deviceId) {
            if (String.IsNullOrEmpty(deviceId)) {
                return new List<string>();
            }

            List<string> ret = new List<string>();

            IntPtr devInst;
            int cfgRet = CM_Locate_DevNode(out devInst, deviceId,
                                           CM_LOCATE_DEVNODE_NORMAL);

            if (cfgRet == ERROR_SUCCESS) {
                int childInst = 0;
                int prevChildInst = 0;

                int childResult = CM_Get_Child(ref childInst, devInst.ToInt32(), 0);
                if (childResult == ERROR_SUCCESS) {
                    do {
                        // A fresh 1024-byte buffer per child is freed at the end of the iteration
                        // whether or not the ID was read.
                        IntPtr buff = Marshal.AllocHGlobal(1024);

                        int idResult = CM_Get_Device_ID(childInst, buff, 1024, 0);
                        if (idResult == ERROR_SUCCESS) {
                            string childDeviceId = Marshal.PtrToStringAuto(buff);

                            if (!String.IsNullOrEmpty(childDeviceId)) {
                                if (!ret.Contains(childDeviceId)) {
                                    ret.Add(childDeviceId);
                                }
                            }
                        }

                        Marshal.FreeHGlobal(buff);

                        // CM_Get_Sibling writes the next sibling into childInst, so the current
                        // handle is kept here as its argument. The loop ends once the call stops
                        // returning success.
                        prevChildInst = childInst;
                    } while (CM_Get_Sibling(ref childInst, prevChildInst, 0) == ERROR_SUCCESS);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns null for a null or empty input, or for an input with no backslash.
        /// </summary>
        private static string ExtractHardwareId(string deviceId) {
            string ret = null;

            if (String.IsNullOrEmpty(deviceId)) {
                return (null);
            }

            Match match = DEVICEID_REGEX.Match(deviceId);
            if ((match != null) && (match.Success)) {
                ret = match.Groups[1].Value;
            }

            return (ret);
        }
        
    }
}
