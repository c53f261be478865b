/*
 * Describes one video that may be split into several files: a title, the list of its parts and a
 * format.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Web;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using DALMEVIA.PCSuit.ModuleLoader;
using DALMEVIA.PCSuit.Downloading;

namespace DALMEVIA.PCSuit.AddressResolver
{
    #region video class
    /// <summary>
    /// 一个视频的相关信息，可能由多个视频文件组成
    /// </summary>
    public class video
    {
        public string title;               // 视频标题
        public List<string> videoParts;    // 视频的多个文件
        public VideoFormat format;         // 视频格式

        /// <summary>
        /// Starts with an empty title and an empty list so parts can be added without null checks.
        /// format keeps its default value.
        /// </summary>
        public video()
        {
            title = "";
            videoParts = new List<string>();
        }
    }
	#endregion
}
