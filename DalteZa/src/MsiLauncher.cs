/*
 * Launches the driver installer package from a driver folder beside the executable, after querying
 * the Windows version and bit width; a failure to start is written to the console.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DalteZa
{
    class MsiLauncher
    {
        /// <summary>
        /// 首先得到操作系统的类型和位数，然后启动驱动安装包
        /// </summary>
        static void Main(string[] args)
        {
            // Pins the working directory to the executable's folder, so mypath does not depend on
            // where the program was started.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            string mypath = System.Environment.CurrentDirectory + "\\";
            string msiPath = null;
            string path = null;
            string oldPath = null;
            string oldPath2 = null;
            string windowVersion = WindowsHelper.GetWindowsVersion();
            int windowBit = WindowsHelper.GetWindowsBit();

            try
            {
                msiPath = mypath + "driver\\ObveVan_2.1.6.0.msi";

                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = msiPath;
                Process p = new Process();

                p.StartInfo = info;
                // Returns once the installer is launched, without waiting for it to exit.
                p.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
