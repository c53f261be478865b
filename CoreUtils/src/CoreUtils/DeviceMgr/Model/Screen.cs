using System;

namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// 屏幕.
    /// </summary>
    public class Screen
    {
        #region Field

        /// <summary>
        /// 分辨率宽度.
        /// </summary>
        private int width;

        /// <summary>
        /// 分辨率高度.
        /// </summary>
        private int height;

        #endregion

        #region Property

        /// <summary>
        /// 分辨率宽度.
        /// </summary>
        /// <value>类型是"System.Int32".</value>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// 分辨率高度.
        /// </summary>
        /// <value>类型是"System.Int32".</value>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// 默认屏幕(分辨率480*320).
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.Screen".</value>
        public static Screen Default
        {
            // Returns a new Screen on every read, so changing the result never alters later
            // defaults. Example: Screen.Default.Width is 480 and Height is 320.
            get { return new Screen(DEFAULT_WIDTH, DEFAULT_HEIGHT); }
        }

        /// <summary>
        /// 默认宽度.
        /// </summary>
        private const int DEFAULT_WIDTH = 480;

        /// <summary>
        /// 默认高度.
        /// </summary>
        private const int DEFAULT_HEIGHT = 320;

        #endregion

        #region Constructor

        /// <summary>
        /// 初始化Screen实例
        /// </summary>
        /// <param name="width">屏幕宽度</param>
        /// <param name="height">屏幕高度</param>
        public Screen(int width, int height)
        {
            // Width and height are not range-checked; zero or negative sizes are accepted.
            this.Width = width;
            this.Height = height;
        }

        #endregion
    }
}
