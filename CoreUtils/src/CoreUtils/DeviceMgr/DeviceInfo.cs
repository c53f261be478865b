/*
 * Declares the native entry points of manager.dll for device and driver lookup, plus the
 * fixed-size structs that those calls fill in. Each struct field is a fixed-length ANSI string
 * buffer of MAX_LENGTH characters, so the structs have a flat, predictable layout on the native
 * side. The Init functions take an external path. The search functions take identifier strings and
 * either a raw pointer or a ref struct to receive results. Every function reports success as a
 * one-byte bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CoreUtils.DeviceMgr
{
    public class XmlSearch
    {
        /// <summary>
        /// With all eight fields inline at 100 bytes each, the native view of this struct is 800
        /// bytes.
        /// </summary>
        public struct DeviceInfo
        {
            /// <summary>
            /// ByValTStr embeds the string in the struct, and SizeConst counts the terminating
            /// null, so at most 99 characters survive a round trip.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string vid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string product_id;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string brand;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string product_name;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string alias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string small_icon;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string large_icon;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string rotate_degree;
        };

        /// <summary>
        /// Two inline 100-byte strings, so this struct is 200 bytes when nested.
        /// </summary>
        public struct DriverLoaction
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string location_type;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string location_path;
        };

        public struct DriverInterface
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string install_path;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string file_ext;
        };

        /// <summary>
        /// Nesting the interface and location structs by value keeps them inline: 100 + 200 + 200 +
        /// 100 gives a 600-byte native layout.
        /// </summary>
        public struct DriverInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string guid_str;

            public DriverInterface driver_interface;
            public DriverLoaction location;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_LENGTH)]
            public string registry_path;
        };

        /// <summary>
        /// U1 reads the native return as a single byte instead of the default four-byte Win32 BOOL.
        /// </summary>
        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool EnableSearch(string password);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool InitDeviceSearch(string external_path);

        /// <summary>
        /// The IntPtr parameter passes a raw address with no marshaling, so the receiving memory
        /// must already be laid out like the matching struct.
        /// </summary>
        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PreSearch(
            [MarshalAs(UnmanagedType.LPStr)] string vid,
            [MarshalAs(UnmanagedType.LPStr)] string pid,
            [MarshalAs(UnmanagedType.LPStr)] string sn,
            IntPtr device_info);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PostSearch(string modal, IntPtr device_info);

        /// <summary>
        /// Passing the struct by ref makes the marshaler copy it to native memory and back, so
        /// results written natively appear in the caller's DeviceInfo.
        /// </summary>
        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PostSearch(string modal, ref DeviceInfo device_info);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool ModalSearch(string modal, IntPtr device_info);
        
        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GenerateDeviceInfo(
            string product_id,
            IntPtr device_info);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool InitDriverSearch(string external_path);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool DriverSearch(
            [MarshalAs(UnmanagedType.LPStr)] string vid,
            [MarshalAs(UnmanagedType.LPStr)] string pid,
            [MarshalAs(UnmanagedType.LPStr)] string os_bit,
            [MarshalAs(UnmanagedType.LPStr)] string os_version,
            IntPtr driver_info);

        [DllImport("manager.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetUniversalDriver(string os_bit, IntPtr driver_info);

        /// <summary>
        /// As a const, this can size the attributes of the nested structs even though it is
        /// declared after them.
        /// </summary>
        private const int MAX_LENGTH = 100;
    }
}
