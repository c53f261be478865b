/*
 * Describes a device's USB link: an id string, a debug flag, the list of connection modes the
 * device offers and the one mode currently selected. The parameterless constructor, which also
 * backs Default, starts with id "google", debugging on, an empty mode list and no selected mode.
 * Callers then register modes through AddMode. AddMode skips a mode object already in the list and
 * makes any newly added mode flagged Selected the current one, so the last selected mode added
 * wins.
 */
using System;
using System.Collections.Generic;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 通讯连接.
    /// </summary>
    public class UsbConnection
    {
        #region Field

        /// <summary>
        /// 标识,取值"google".
        /// </summary>
        private string mId;

        /// <summary>
        /// 设备通讯模式.
        /// </summary>
        private List<UsbConnectionMode> mModes;

        /// <summary>
        /// 选取模式.
        /// </summary>
        private UsbConnectionMode mSelectedMode;

        /// <summary>
        /// 调试,默认true.
        /// </summary>
        private bool mDebug;

        #endregion

        #region Poperty

        /// <summary>
        /// 默认连接.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.UsbConnection".</value>
        public static UsbConnection Default
        {
            // Returns a new instance on each read, so devices that take the default never share
            // one mode list.
            get { return new UsbConnection(); }
        }

        /// <summary>
        /// 调试,默认true.
        /// </summary>
        /// <value>类型是"System.Boolean".</value>
        public bool Debug
        {
            get { return mDebug; }
            set { mDebug = value; }
        }

        /// <summary>
        /// 设备通讯模式.
        /// </summary>
        /// <value>类型是"System.Collections.Generic.List<CoreUtils.DeviceMgr.Model.UsbConnectionMode>".</value>
        public List<UsbConnectionMode> Modes
        {
            get { return mModes; }
            set { mModes = value; }
        }

        /// <summary>
        /// 选取模式.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.UsbConnectionMode".</value>
        public UsbConnectionMode SelectedMode
        {
            get { return mSelectedMode; }
            set { mSelectedMode = value; }
        }

        /// <summary>
        /// 标识,取值"google".
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 通讯连接.
        /// </summary>
        public UsbConnection()
        {
            this.mId = "google";
            this.mDebug = true;
            Modes = new List<UsbConnectionMode>();
            // SelectedMode stays null until AddMode receives a new mode whose Selected flag is
            // true.
            SelectedMode = null;
        }

        /// <summary>
        /// 初始化"UsbConnection"实例.
        /// </summary>
        /// <param name="id">标识,取值"google"</param>
        /// <param name="debug">调试,默认true</param>
        /// <param name="modes">设备通讯模式</param>
        /// <param name="selectedMode">选取模式</param>
        public UsbConnection(string id, bool debug, List<UsbConnectionMode> modes, UsbConnectionMode selectedMode)
        {
            this.mId = id;
            this.mDebug = debug;
            // The list is stored by reference and may be null; AddMode would then throw when it
            // calls Contains on it.
            this.mModes = modes;
            this.mSelectedMode = selectedMode;
        }
        #endregion

        #region Method

        /// <summary>
        /// 权限设置.
        /// </summary>
        /// <param name="mode">通讯模式</param>
        public void AddMode(UsbConnectionMode mode)
        {
            // Contains relies on UsbConnectionMode equality, and that class overrides none, so two
            // separate modes with the same Item are both added; only the very same object is
            // skipped.
            if (!Modes.Contains(mode))
            {
                this.Modes.Add(mode);
                // If two added modes are both selected, the later one becomes SelectedMode while
                // the earlier one keeps its own Selected flag set to true.
                if (mode.Selected)
                {
                    this.SelectedMode = mode;
                }
            }
        }

        #endregion
    }
}
