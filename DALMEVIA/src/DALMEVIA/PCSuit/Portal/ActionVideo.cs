/*
 * Groups constants only: two command names, one feed address, and single-character and tag markers
 * such as "<title>" and "</p>"; the class holds no state or logic.
 */
using DALMEVIA.PCSuit.Model;


using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Portal
{
    class ActionVideo
    {
        public const string FEED_SHOW = "showyoukus";
        public const string YOUKUS_SHW_ERR = "showyoukuserr";

        public const string YOUKU_URL = "http://www.youku.com/index/rss_cool_v";

        public const char LEFT_BRACKET = '<';
        public const char RIGHT_BRACKET = '>';
        public const char DOUBLE_QUOTE = '"';
        public const char AND = '&';
        public const string TITLE = "title";

        public const string BEGIN_TITLE = "<title>";
        public const string END_TITLE = "</title>";
        public const string TARGET = "target";
        public const string BeginP = "<p>";
        public const string EndP = "</p>";
    }
}
