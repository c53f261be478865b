namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// 获取/设置应用全局存储位置
    /// </summary>
    public class SetAppLocationData
    {
        /// <summary>
        /// auto: 优先安装到SD
        /// all : 手机不足时安装到SD
        /// internal: 全部安装到手机
        /// </summary>
        public string location;

        /// <summary>
        /// When false, the SD options for location have no effect on the phone.
        /// </summary>
        public bool isSupportSD;
    }
}
