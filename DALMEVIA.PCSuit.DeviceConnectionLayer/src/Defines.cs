/*
 * Shared internal enums for the connection layer: operating system release and bitness, install
 * progress and whether a location is local or remote. Each InstallState stage runs through a
 * Start, an in-progress, a Finish and an Error member.
 */
using System.IO;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Connection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    #region enum

    /// <summary>
    /// Members after None take 1 to 5 in the order listed.
    /// </summary>
    internal enum OSVersion
    {
        None = 0,
        XP,
        Vista,
        Win7,
        Server2003,
        Server2008
    }

    internal enum OSBit
    {
        None = 0,
        OS32Bits,
        OS64Bits
    }

    internal enum InstallState
    {
        None = 0,

        //Total Map File, CP Table
        StartUpdateMapFile,
        UpdateMapFile,
        FinishUpdateMapFile,
        ErrorUpdateMapFile,

        //Device Driver
        StartDownloadDriver,
        DownloadDriver,
        FinishDownloadDriver,
        ErrorDownloadDriver,

        //ADB
        StartDownloadADB = 10,
        DownloadADB,
        FinishDownloadADB,
        ErrorDownloadADB,

        //Unzip Driver
        StartUnzipDriver = 9,
        /// <summary>
        /// StartDownloadADB is 10, so the ADB download members are 10 to 13. StartUnzipDriver is 9
        /// and falls between ErrorDownloadDriver (8) and StartDownloadADB (10). The explicit 14
        /// here restarts the count, so every member keeps a distinct value from 0 to 27, but
        /// numeric order does not match declaration order.
        /// </summary>
        UnzipDriver = 14,
        FinishUnzipDriver,
        ErrorUnzipDriver,

        //Unzip ADB
        StartUnzipADB,
        UnzipADB,
        FinishUnzipADB,
        ErrorUnzipADB,

        //Install Driver
        StartInstallDriver,
        InstallDriver,
        FinishInstallDriver,
        ErrorInstallDriver,

        //Search Connection Pair
        StartSearchCP,
        FinishSearchCP,
        ErrorSearchCP
    }

    /// <summary>
    /// Each value is a distinct single bit.
    /// </summary>
    internal enum LocationType
    {
        Local = 0x01,
        Remote = 0x02
    }
    #endregion
}
