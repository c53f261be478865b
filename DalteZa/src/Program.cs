/*
 * Installs drivers in one of two ways, chosen by the OS address width that WMI reports. On 32-bit
 * it picks a bundled installer executable by Windows version and starts it hidden. Otherwise it
 * stages three INF packages from driver\obvevan_64 with SetupCopyOEMInf and prints a success or
 * failure line for each. Main first makes the application folder the current directory, so every
 * path it builds sits beside the executable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Timer = System.Threading.Timer;
using System.Management;

namespace DalteZa
{
    class Program
    {
        static void Main(string[] args)
        {
            //设置当前应用程序为工作目录
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            //应用程序的启动目录
            var BaseDirectory = System.Environment.CurrentDirectory + "\\";
            string installPath = null;
            string inf = null;
            string inf_ex_1 = null;
            string inf_ex_2 = null;

            // GetWindowsVersion returns "xp", "win7" or an empty string, and only the first two
            // select an installer, so any other result leaves installPath null.
            string winVersion = WindowsHelper.GetWindowsVersion();
            int winBit = WindowsHelper.GetWindowsBit();                            //获取系统位数 32/64
            // Any other width, including the 0 that GetWindowsBit returns for an unrecognised
            // value, takes the INF branch.
            if (winBit == 32)
            {
                //windows根据XP和7进行区分
                if (winVersion.Equals("xp"))
                {
                    installPath = BaseDirectory + "driver\\obvevan_xp_32.exe";
                }
                else if (winVersion.Equals("win7"))
                {
                    installPath = BaseDirectory + "driver\\obvevan_vista_32.exe";
                }
                //以非指定EXE路径安装
                ProcessStartInfo ps = new ProcessStartInfo();
                ps.FileName = installPath;
                // CreateNoWindow only takes effect when UseShellExecute is false.
                ps.UseShellExecute = false;
                ps.CreateNoWindow = true;
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = ps;
                // Start does not wait for the installer, so Main can return while it is still
                // running.
                p.Start();

            }
            else
            {
                //进行静默安装
                inf = BaseDirectory + "driver\\obvevan_64\\android_winusb.inf";
                inf_ex_1 = BaseDirectory + "driver\\obvevan_64\\qcmdmwv.inf";
                inf_ex_2 = BaseDirectory + "driver\\obvevan_64\\qcserwv.inf";
                //Windows只安装，不关联设备
                Console.WriteLine("Installing Obvevan Driver Now...");
                //Usb WinUsb
                int val = 0;
                // With SPOST_PATH and a null media location, setup takes the package's source
                // files from the INF's own folder.
                var result = Win32Api.SetupCopyOEMInf(inf, null, Win32Api.SPOST_PATH,
                    Win32Api.SP_COPY_NEWER_OR_SAME, null, 0, ref val, null);
                if (result == true)
                {
                    Console.WriteLine(@"Install Obvevan Android WinUsb Driver Successfully!");
                }
                else
                {
                    Console.WriteLine(@"Install Obvevan Android WinUsb Driver Unsuccessfully!");
                }              
                //USB
                val = 0;
                result = Win32Api.SetupCopyOEMInf(inf_ex_1, null, Win32Api.SPOST_PATH,
                    Win32Api.SP_COPY_NEWER_OR_SAME, null, 0, ref val, null);
                if (result == true)
                {
                    Console.WriteLine(@"Install Obvevan USB CDC Driver Successfully!");
                }
                else
                {
                    Console.WriteLine(@"Install Obvevan USB CDC Driver Unsuccessfully!");
                }            
                //Modem
                val = 0;
                result = Win32Api.SetupCopyOEMInf(inf_ex_2, null, Win32Api.SPOST_PATH,
                    Win32Api.SP_COPY_NEWER_OR_SAME, null, 0, ref val, null);
                if (result == true)
                {
                    Console.WriteLine(@"Install Obvevan Modem Driver Successfully!");
                }
                else
                {
                    Console.WriteLine(@"Install Obvevan Modem Driver Unsuccessfully!");
                }  
            }
        }
    }

    public class WindowsHelper
    {
        /// <summary>
        /// 系统位数（32/64）
        /// </summary>
        public static int GetWindowsBit()
        {
            int is64Bit = 0;
            ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("select * from Win32_Processor");
            // Only the last processor in the query results is kept, so on a multi-processor
            // machine the width comes from whichever one WMI lists last.
            ManagementObject lastProcessor = null;
            foreach (ManagementObject processor in searcher.Get())
            {
                lastProcessor = processor;
            }
            // AddressWidth is the operating system's width, not the CPU's, so 32-bit Windows on a
            // 64-bit CPU gives 32.
            if (lastProcessor.Properties["AddressWidth"].Value.ToString() == "32")
            {
                is64Bit = 32;
            }
            if (lastProcessor.Properties["AddressWidth"].Value.ToString() == "64")
            {
                is64Bit = 64;
            }
            return is64Bit;
        }

        /// <summary>
        /// Windows Version
        /// </summary>
        public static string GetWindowsVersion()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            string osVersion = "";
            // Major 6 covers Vista through 8.1, and all of these map to "win7"; major 5 maps to
            // "xp"; any other major leaves the empty string.
            if (osInfo.Version.Major == 6)
            {
                osVersion = "win7";
            }
            if (osInfo.Version.Major == 5)
            {
                osVersion = "xp";
            }
            return osVersion;
        }
    }
}
