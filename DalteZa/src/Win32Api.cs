using System;
using System.Runtime.InteropServices;

namespace DalteZa
{
    /// <summary>
    /// Windows Api类,操作系统本地方法实现类
    /// </summary>
    public class Win32Api
    {
        /// <summary>
        /// These SPOST values go in the OEMSourceMediaType argument.
        /// </summary>
        public const Int32 SPOST_NONE = 0;
        public const Int32 SPOST_PATH = 1;
        public const Int32 SPOST_URL = 2;
        /// <summary>
        /// The SP_COPY values are single-bit flags, so they can be combined with bitwise OR into
        /// CopyStyle.
        /// </summary>
        public const Int32 SP_COPY_DELETESOURCE = 0x00000001;     // delete source file on successful copy
        public const Int32 SP_COPY_REPLACEONLY = 0x00000002;     // copy only if target file already present
        public const Int32 SP_COPY_NOOVERWRITE = 0x00000008;     // don't overwrite file if it already exists
        public const Int32 SP_COPY_OEMINF_CATALOG_ONLY = 0x00040000;     // don't copy INF--just catalog it
        /// <summary>
        /// This value is 4, which falls between REPLACEONLY (2) and NOOVERWRITE (8), although it is
        /// listed last.
        /// </summary>
        public const Int32 SP_COPY_NEWER_OR_SAME = 0x00000004;     // copy only if source file is newer than or same as target

        /// <summary>
        /// SetLastError makes the runtime save the Win32 error code. After a false return, read it
        /// with Marshal.GetLastWin32Error before any other API call overwrites it.
        /// </summary>
        [DllImport("Setupapi.dll", EntryPoint = "SetupCopyOEMInf", SetLastError = true)]
        public static extern bool SetupCopyOEMInf
        (
            //can use fully qualified or relative path
            string SourceInfFileName,
            //path to directory containing the source INF and associated files, with one exception
            //If the source INF file does not have its own catalog file, specify the name of the catalog file to use. 
            string OEMSourceMediaLocation,
            //①SPOST_NONE—Indicates that OEMSourceMediaLocation
            //②SPOST_PATH—The source file is available over the local file system, including a network-mapped drive.
            //Fails if a catalog file is not found. 
            //③SPOST_URL—The source file is available on the Internet through the HTTP protocol. 
            //Fails if a catalog file is not found.
            int OEMSourceMediaType,
            int CopyStyle,
            //if null or empty the INF is copied to %SystemRoot%\INF
            string DestinationInfFileName,
            //pass zero if DestinationInfFileName is null or empty
            int DestinationInfFileNameSize,
            //size of buffer allocated, in characters, not bytes
            ref int RequiredSize,
            string DestinationInfFileNameComponent//不要直接设置为0
        );
    }
}
