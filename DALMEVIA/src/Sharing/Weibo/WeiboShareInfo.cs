/*
 * Plain holder of two public strings: weibostatus and filename.
 */
using TagLib;

namespace Sharing.Weibo
{
    class WeiboShareInfo
    {
        // Fields
        public string weibostatus;
        public string filename;
    }
}
