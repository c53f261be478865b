/*
 * Query command made of an operation code, its URL arguments and an optional title.
 */
namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// 向服务器端查询时使用的查询命令
    /// </summary>
    public class Command
    {
        public int code;                 // 查询命令操作码
        public string title;             // 获取到标题，这里针对视频集需要使用
        public string[] url;             // 查询命令参数

        public Command()
        {
            
        }
        /// <summary>
        /// Leaves title null. Use the three-argument form when a title is known.
        /// </summary>
        public Command(int code, string[] url)
        {
            this.code = code;
            this.url = url;
        }
        public Command(int code, string[] url, string title)
        {
            this.code = code;
            this.url = url;
            this.title = title;
        }
    }
}
