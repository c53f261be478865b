namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 通讯模式.
    /// </summary>
    public class UsbConnectionMode
    {
        #region Field

        /// <summary>
        /// 模式.
        /// </summary>
        private string item;

        /// <summary>
        /// 是否选中.
        /// </summary>
        private bool selected;

        #endregion

        #region Poperty

        /// <summary>
        /// 模式.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// 是否选中.
        /// </summary>
        /// <value>类型是"System.Boolean".</value>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化"UsbConnectionMode"新实例.
        /// </summary>
        /// <param name="item">通讯模式</param>
        /// <param name="selected">选中标志</param>
        public UsbConnectionMode(string item, bool selected)
        {
            // Item and Selected are stored as given; an empty or null Item is accepted.
            Item = item;
            Selected = selected;
        }

        #endregion
    }
}
