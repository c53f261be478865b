/*
 * Describes one installable driver package: its kind, its identifier, the files it installs and
 * where the package lives. It is a plain holder filled through the constructor or the setters, and
 * ConnectionPair binds one Driver to one ADB. No argument is checked. The file list and the
 * location are stored by reference, so later changes to the list the caller passed in show through
 * DriverInterfaces.
 */
using System;
using System.Collections.Generic;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 驱动(原生驱动,华为D2000X,HTC,三星驱动等).
    /// </summary>
    public class Driver
    {
        #region Field

        /// <summary>
        /// 驱动类型.
        /// </summary>
        private DriverType type;

        /// <summary>
        /// 标识.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// 驱动文件.
        /// </summary>
        private List<DriverInterface> driverInterfaces;

        /// <summary>
        /// 驱动位置.
        /// </summary>
        private Location location;

        #endregion

        #region Poperty

        /// <summary>
        /// 驱动类型.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.DriverType".</value>
        public DriverType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 标识.
        /// </summary>
        /// <value>类型是"System.Guid".</value>
        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// 驱动位置.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Location".</value>
        public Location Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// 驱动文件.
        /// </summary>
        /// <value>类型是"System.Collections.Generic.List<CoreUtils.DeviceMgr.Model.DriverInterface>".</value>
        public List<DriverInterface> DriverInterfaces
        {
            // Returns the same list object that was passed in or set, not a copy, so adding or
            // removing entries here changes the driver itself.
            get { return driverInterfaces; }
            set { driverInterfaces = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化"Driver"新实例.
        /// </summary>
        /// <param name="type">驱动类型</param>
        /// <param name="guid">驱动标识</param>
        /// <param name="driverInterfaces">驱动文件</param>
        /// <param name="location">驱动位置</param>
        public Driver(DriverType type, Guid guid, List<DriverInterface> driverInterfaces, Location location)
        {
            this.type = type;
            this.guid = guid;
            this.driverInterfaces = driverInterfaces;
            // Location is assigned through its property while the other fields are assigned
            // directly; the result is the same, because the setter only stores the value.
            this.Location = location;
        }

        #endregion
    }
}
