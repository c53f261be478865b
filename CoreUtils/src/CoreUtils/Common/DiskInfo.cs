/*
 * Exposes the Kernel32 GetDiskFreeSpaceEx function through P/Invoke. The three ref Int64 arguments
 * receive the caller's free bytes, the total bytes and the total free bytes of the volume.
 */
using System;
using System.Runtime.InteropServices;
using CoreUtils.Common;
using CoreUtils.Properties;
using System.Management;

namespace CoreUtils.Common
{
    public class DiskInfo
    {
        [DllImport("Kernel32.dll", EntryPoint = "GetDiskFreeSpaceEx")]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName,
            ref Int64 lpFreeBytesAvailable,
            ref Int64 lpTotalNumberOfBytes,
            ref Int64 lpTotalNumberOfFreeBytes);
    }

}
