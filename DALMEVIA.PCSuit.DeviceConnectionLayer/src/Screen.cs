namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// 设备屏幕像素信息.
    /// </summary>
    public class Screen
    {       
        /// <summary>
        /// The default size is 480 wide by 320 high, in pixels.
        /// </summary>
        private const int DEFAULT_WIDTH = 480;
        private const int DEFAULT_HEIGHT = 320;

        /// <summary>
        /// 宽.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 获取默认的设备屏幕像素.
        /// </summary>
        public static Screen Default 
        {
            // Builds a new instance on every read, so changing one device's default screen never
            // changes another's.
            get
            {
                return new Screen(DEFAULT_WIDTH, DEFAULT_HEIGHT);
            }
        }

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public Screen(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
