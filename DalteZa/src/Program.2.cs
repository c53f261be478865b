/*
 * Holds the flag values and the SetupCopyOEMInf binding from Setupapi.dll that the installer uses
 * to copy INF driver packages into the system driver store. SetLastError is set, so after a false
 * return the Win32 error code can be read with Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace DalteZa
{
    public class Win32Api
    {
        #region file queue constants
        public const int SPOST_NONE = 0x00000000;  //WINAPI
        public const int SPOST_PATH = 0x00000001;  //驱动涉及的所有文件的存储路径（复制文件的来源文件夹）
        public const int SPOST_URL = 0x00000002;   //驱动涉及的所有文件的来自指定的URL

        public const int SP_COPY_DELETESOURCE = 0x00000001; //复制完成之后删除源文件。 
        public const int SP_COPY_REPLACEONLY = 0x00000002;  //只有在目标路径当中覆盖一份InfFIle的时候才进行复制操作。如果在在目标路径当中没有该InfFile，那么就不复制。
        public const int SP_COPY_NOOVERWRITE = 0x00000008;  //仅当文件在目标路径当中不存在时，才复制
        public const int SP_COPY_OEMINF_CATALOG_ONLY = 0x00040000;  //驱动目录下所有的驱动程序软件文件必须在inf文件中指定（.cat文件除外，该文件的文件名在inf的[Version]段中指定），否则复制动作会失败，调用GetLastError方法会返回ERROR_FILE_NOT_FOUND。
        public const int SP_COPY_NEWER_OR_SAME = 0x00000004;	    // Don't copy if destination is newer or same
        #endregion

        #region methods
        /// <summary>
        /// Program passes a null DestinationInfFileName with size 0, so the name of the staged INF
        /// is not returned; RequiredSize receives only the buffer length that name would need.
        /// </summary>
        [DllImport("Setupapi.dll", EntryPoint = "SetupCopyOEMInf", SetLastError = true)]
        public static extern bool SetupCopyOEMInf(
            string SourceInfFileName,
            string OEMSourceMediaLocation,
            int OEMSourceMediaType,
            int CopyStyle,
            string DestinationInfFileName,
            int DestinationInfFileNameSize,
            ref int RequiredSize,
            string DestinationInfFileNameComponent);
        #endregion
    }
}
