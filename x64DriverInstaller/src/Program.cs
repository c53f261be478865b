using System;
using System.Runtime.InteropServices;
using System.Linq;
using Microsoft.Win32;
using System.Windows;

namespace x64DriverInstaller
{
    class Program
    {
        /// <summary>
        /// These values are the process exit codes the caller checks.
        /// </summary>
        public const int ERROR_SUCCESS          = 0;
        public const int COMMAND_LINE_USAGE     = 1;
        public const int INSTALL_FAILED         = 2;

        //NewDev.dll Specific Flags
        public const int INSTALLFLAG_FORCE              = 0x00000001;
        public const int INSTALLFLAG_READONLY           = 0x00000002;
        public const int INSTALLFLAG_NONINTERACTIVE     = 0x00000004;
        /// <summary>
        /// Mask of the three low-order bits that make up the valid flag values.
        /// </summary>
        public const int INSTALLFLAG_BITS               = 0x00000007;

        /* Summary  : Installs the driver - equivalent of running the driver with the install flag.
         * Returns  : On failure, returns false.  Call GetLastError for more information.
         * hWnd     : Parent window handle.  Can pass INVALID_HANDLE_VALUE if you want your app to run without UI, meaning that you won't be able to get the UI from any popups.
         * Hwid     : Pointer to a null terminated string.. The device instance ID for the leaf device node representing the device.
         *              On NT4, this is the friendly name of the device, such as "ACME LAN Adapter".
         *              On Windows 98 and Windows95, this is the device line from the INF.
         * FullINFPath : Pointer to a null terminated string, which has the full file path to the INF file to be used.
         * Flags    : Pointer to a  DWORD where the caller-supplied value is in the 3 lowest order bits of the DWORD,
         *              these bits can be 0 (zero) for install "normally", or a combination of the flags:
         *              INSTALLFLAG_FORCE, INSTALLFLAG_READONLY, INSTALLFLAG_NONINTERACTIVE.
         *              If upon return the *pfInstalledFlags Flags INSTALLFLAG_DRIVERAUTOUNKNOWN flag could be set, then we are unsure whether or not another driver could be better installed for the device but did not check in the INF.
         *  bRebootRequired  Will be TRUE if the system require to reboot, else will be FALSE */
        [DllImport("NewDev.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern bool UpdateDriverForPlugAndPlayDevicesA(IntPtr hWnd,
                                                                    string szHardwordID,
                                                                    string szINFName,
                                                                    int Flag,
                                                                    out bool bRebootRequired);

        static void Main(string[] args)
        {
            // Exactly two arguments are required, the hardware ID and then the INF path; any other
            // count exits with COMMAND_LINE_USAGE before the native call is made.
            if(args.Length == 2)
            {
                string sDeviceHWID = args[0];
                string sINFPath = args[1];
                // The value is overwritten by the out parameter, and the exit code never reports
                // it, so a caller has no way to learn from this process whether a reboot is
                // needed.
                bool bRebootRequired = true;

                // Flag passes only INSTALLFLAG_FORCE, so the INF driver is installed even when the
                // device already has a driver that Windows ranks as equal or better. IntPtr.Zero
                // is passed as the parent window.
                bool installed = UpdateDriverForPlugAndPlayDevicesA(IntPtr.Zero, sDeviceHWID, sINFPath, INSTALLFLAG_FORCE, out bRebootRequired);

                if(installed)
                {
                    System.Environment.Exit(ERROR_SUCCESS);
                }
                else
                {
                    // On failure the Win32 error set by the call is not read or printed, so the
                    // caller only sees exit code 2.
                    System.Environment.Exit(INSTALL_FAILED);
                }
            }
            else
            {
                Console.WriteLine("CommandLine Usage Error: x64DriverInstaller.exe %DeviceId% %InfPath%");
                System.Environment.Exit(COMMAND_LINE_USAGE);
            }
            
        }
    }
}
