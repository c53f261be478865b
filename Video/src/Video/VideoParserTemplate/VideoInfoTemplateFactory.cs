/*
 * Picks a set of named regular-expression templates for a video page and caches each set by its
 * template key. GetVideoInfoTemplate first derives a key from the page URL (and, for one URL form,
 * from the page content) through GetInfoKey, then returns the cached list for that key or builds
 * it once through CreateTemplate and stores it in the shared static map. Each template is a list
 * of InfoPair entries that pair a field name such as "title" or "tags" with one or more patterns
 * whose first capture group holds the wanted text. ReadInfoPairFromLocalFile builds the same kind
 * of list from a text file instead of from code, without touching the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Video.VideoParserTemplate
{
    [Serializable]
    class VideoInfoTemplateFactory
    {
        /// <summary>
        /// Cache of built template lists keyed by the string from GetInfoKey; filled lazily by
        /// GetVideoInfoTemplate and shared by every caller in the process.
        /// </summary>
        public static System.Collections.IDictionary InfoListMap;

        public static System.Collections.IDictionary InfoFileMap;

        /// <summary>
        /// Upper bound (inclusive) on where "sina.com.cn" may start in the URL for the SinaTemplate
        /// key to be chosen; set to 30 in the static constructor.
        /// </summary>
        private static int hostPosBefore;

        static VideoInfoTemplateFactory()
        {
            InfoListMap = new Dictionary<string, List<Video.VideoParserTemplate.InfoPair>>();
            InfoFileMap = new Dictionary<string, string>();
            hostPosBefore = 30;
        }

        /// <summary>
        /// Returns null when no key applies; otherwise the list comes from the cache, so repeated
        /// calls for the same key hand back the same list instance rather than a fresh one.
        /// </summary>
        public static List<Video.VideoParserTemplate.InfoPair> GetVideoInfoTemplate(string QueryUrl, string QueryContext)
        {
            string infoKey = VideoInfoTemplateFactory.GetInfoKey(QueryUrl, QueryContext);
            List<Video.VideoParserTemplate.InfoPair> valueInfoPair;
            // GetInfoKey returns "" for URLs it does not recognise, and that case ends here with
            // null.
            if (infoKey != null && !infoKey.Equals(""))
            {
                if (VideoInfoTemplateFactory.InfoListMap.Contains(infoKey))
                {
                    valueInfoPair = (List<Video.VideoParserTemplate.InfoPair>)VideoInfoTemplateFactory.InfoListMap[infoKey];
                }
                else
                {
                    valueInfoPair = VideoInfoTemplateFactory.CreateTemplate(infoKey);
                    // The key was just checked with Contains, so Add does not collide here within
                    // a single call.
                    VideoInfoTemplateFactory.InfoListMap.Add(infoKey, valueInfoPair);
                }
                return valueInfoPair;
            }
            return null;
        }

        /// <summary>
        /// Maps a key to its builder by exact, case-sensitive string comparison; a key not listed
        /// falls through and yields an empty list, which GetVideoInfoTemplate still caches and
        /// returns.
        /// </summary>
        private static List<Video.VideoParserTemplate.InfoPair> CreateTemplate(string infoKey)
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            if (infoKey.Equals("YoukuPlayList1"))
            {
                infoPairs = VideoInfoTemplateFactory.GetYoukuPlayList1Template();
            }
            else if (infoKey.Equals("YoukuNormal"))
            {
                infoPairs = VideoInfoTemplateFactory.GetYoukuNormalTemplate();
            }
            else if (infoKey.Equals("YoukuPlayList2"))
            {
                infoPairs = VideoInfoTemplateFactory.GetYoukuPlayList2Template();
            }
            else if (infoKey.Equals("TudouTemplate1"))
            {
                infoPairs = VideoInfoTemplateFactory.GetTudouTemplate1();
            }
            else if (infoKey.Equals("TudouTemplate2"))
            {
                infoPairs = VideoInfoTemplateFactory.GetTudouTemplate2();
            }
            else if (infoKey.Equals("TudouTemplate3"))
            {
                infoPairs = VideoInfoTemplateFactory.GetTudouTemplate3();
            }
            else if (infoKey.Equals("Ku6Template1"))
            {
                infoPairs = VideoInfoTemplateFactory.GetKu6Template();
            }
            else if (infoKey.Equals("SinaTemplate"))
            {
                infoPairs = VideoInfoTemplateFactory.GetSinaTemplate();
            }
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetSinaTemplate()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            // Lazy (.*?) stops at the first closing title tag, so only the text of the first title
            // element is captured.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            // The keywords pattern allows optional whitespace before content and an optional "/"
            // before the closing bracket, so both "<Meta ... content=\"x\">" and "<Meta ...
            // content=\"x\" />" match.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s*content=\"([^<>]*)\"\\s*/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s+content=\"([^<>]*)\"\\s*/>"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetKu6Template()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s*content=\"([^<>]*)\"\\s*/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s+content=\"([^<>]*)\"\\s*/>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "[\\s*<a\\s+href=\"[^<>]*\"\\s*target=\"_blank\">([^<>]+)</a>\\s*] "
            }));
            // Lazy capture ends at the first "</div>" after the opening tag, so any nested div
            // inside that module cuts the capture short.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("relationVideo", new List<string>()
            {
                "<div\\s*class=\"[^<>]*\"\\s*id=\"relVideosModule\"\\s*>(.*?)</div>"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetTudouTemplate3()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\"/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            // Unlike the TudouTemplate1 category pattern, this one requires a fixed coords
            // attribute after target, so the two are not interchangeable.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "title=\"[^<>]*频道\" target=\"_blank\" coords=\"LLA\">([^<>]*?)</a>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"Description\"\\s+content=\"([^<>]*?)\"\\s*/>"
            }));
            // Captures everything inside the first em element that follows the fixed label text,
            // lazily up to "</em>".
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("uploadTime", new List<string>()
            {
                "<li>创建于\\s*: <em>(.*?)</em>"
            }));
            // Greedy .* runs to the last "</ol>" it can reach, and the outer group keeps the
            // opening and closing tags in the captured text.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("playList", new List<string>()
            {
                "(<ol id=\"slidelist\">.*</ol>)"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetTudouTemplate2()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\"\\s*/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s+content=\"([^<>]*)\"\\s*/>"
            }));
            // The "\1" backreference makes the link text have to equal the title attribute already
            // captured; for title="News" the match needs ">News</a>", and "News" is the captured
            // category.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "<li class=\"chosen\"><a class=\"[^<>]*\" href=\"[^<>]*\" title=\"([^<>]*)\">\\1</a>"
            }));
            // Greedy capture takes everything between the caption heading block and the last
            // following pagebox div, so the result holds raw markup for the whole section.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("relationVideo", new List<string>()
            {
                "<div\\s+class=\"caption\">\\s*<h3>相关的视频</h3>\\s*</div>(.*)<div\\s+class=\"bottom\">\\s*<div\\s+class=\"pagebox\">"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetTudouTemplate1()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\"\\s*/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            // Matches a link whose title attribute ends in the fixed text and captures the link
            // text, with optional whitespace before the closing bracket of the tag.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "title=\"[^<>]*频道\" target=\"_blank\"\\s*>([^<>]*?)</a>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"Description\"\\s+content=\"([^<>]*?)\"\\s*/>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("uploadTime", new List<string>()
            {
                "<li>上传\\s*: <em>(.*?)</em>"
            }));
            // The outer group includes both delimiting div tags, and the greedy .* extends to the
            // last occurrence of the closing pair.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("relationVideo", new List<string>()
            {
                "(<div class=\"rl\" id=\"relV\">.*<div class=\"rf\"></div></div>)"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetYoukuNormalTemplate()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            // Only a run of digits between single quotes is accepted, e.g. "var videoId = '12345'"
            // gives "12345"; the \s+ parts require at least one space around "=".
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id", new List<string>()
            {
                "var\\s+videoId\\s+=\\s+'(\\d+)'"
            }));
            // Unlike id, whitespace is optional around "=" and the value may be any characters
            // except angle brackets, stopping lazily at the first following single quote.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id2", new List<string>()
            {
                "var\\s*videoId2\\s*=\\s*'([^<>]+?)'"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            // This keywords pattern ends with "\">" directly, so a tag written with " />" at the
            // end does not match.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\">"
            }));
            // Requires the exact target and charset attributes in that order before capturing the
            // category link text.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "<span\\s+id=\"cateInfo\"><a\\s+href=\"[^<>]*?\"\\s+target=\"_blank\"\\s+charset=\"400-02-1\">([^<>]+)</a></span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s+content=\"([^<>]*)\"\\s*/>"
            }));
            // up and down accept plain digits only, while comment, harvest, quote and score below
            // also accept commas, e.g. "1,024" is captured as "1,024" with the comma kept.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("up", new List<string>()
            {
                "顶:\\s*<span\\s+class=\"num\">\\s*(\\d+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("down", new List<string>()
            {
                "踩:\\s*<span\\s+class=\"num\">\\s*(\\d+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("comment", new List<string>()
            {
                "评论:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("harvest", new List<string>()
            {
                "收藏:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("quote", new List<string>()
            {
                "引用:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("score", new List<string>()
            {
                "荣誉:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetYoukuPlayList2Template()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id", new List<string>()
            {
                "var\\s+videoId\\s+=\\s+'(\\d+)'"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id2", new List<string>()
            {
                "var\\s*videoId2\\s*=\\s*'([^<>]+?)'"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\">"
            }));
            // This entry carries two patterns: the first captures the inner markup of the crumbs
            // div, the second captures the text of a link with ">...</a>".
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "<div\\s+class=\"crumbs\">(.*?)</div>",
                ">([^<>]+?)</a>"
            }));
            // The PlayList2 description pattern makes the whitespace before content and the "/"
            // before ">" optional, whereas the PlayList1 version at the same field requires both.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s*content=\"([^<>]*)\"\\s*/?>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("up", new List<string>()
            {
                "顶:\\s*<span\\s+class=\"num\">\\s*(\\d+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("down", new List<string>()
            {
                "踩:\\s*<span\\s+class=\"num\">\\s*(\\d+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("comment", new List<string>()
            {
                "评论:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("harvest", new List<string>()
            {
                "收藏:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("quote", new List<string>()
            {
                "引用:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("score", new List<string>()
            {
                "荣誉:\\s*<span[^<>]*>\\s*([\\d,]+)\\s*</span>"
            }));
            return infoPairs;
        }

        private static List<Video.VideoParserTemplate.InfoPair> GetYoukuPlayList1Template()
        {
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id", new List<string>()
            {
                "var\\s+videoId\\s+=\\s+'(\\d+)'"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("id2", new List<string>()
            {
                "var\\s*videoId2\\s*=\\s*'([^<>]+?)'"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("title", new List<string>()
            {
                "<title>(.*?)</title>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("tags", new List<string>()
            {
                "<Meta\\s+name=\"keywords\"\\s+content=\"([^<>]*?)\">"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("category", new List<string>()
            {
                "<div\\s+class=\"crumbs\">(.*?)</div>",
                ">([^<>]+?)</a>"
            }));
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("content", new List<string>()
            {
                "<meta\\s+name=\"description\"\\s+content=\"([^<>]*)\"\\s*/>"
            }));
            // Captures the digits inside the num span after the fixed label; at least one
            // whitespace character must precede the span.
            infoPairs.Add(new Video.VideoParserTemplate.InfoPair("play", new List<string>()
            {
                "集均播放:\\s+<span\\s+class=\"num\">(\\d+)</span>"
            }));
            return infoPairs;
        }

        /// <summary>
        /// Reads "&lt;key&gt;.info" relative to the current directory as pairs of lines: a field
        /// name line, then a line of patterns separated by "---". For example, the lines "title"
        /// and "&lt;title&gt;(.*?)&lt;/title&gt;---&lt;h1&gt;(.*)&lt;/h1&gt;" give one InfoPair
        /// named "title" with two patterns.
        /// </summary>
        public static List<Video.VideoParserTemplate.InfoPair> ReadInfoPairFromLocalFile(string key)
        {
            string fieldName;
            List<Video.VideoParserTemplate.InfoPair> infoPairs = new List<Video.VideoParserTemplate.InfoPair>();
            StreamReader streamReader = new StreamReader(key + ".info");
            while ((fieldName = streamReader.ReadLine()) != null)
            {
                // StringSplitOptions.None keeps empty pieces, so "a------b" yields three patterns
                // with an empty one in the middle, and a line without "---" yields a single
                // pattern.
                string[] patterns = streamReader.ReadLine().Split(new string[] { "---" }, StringSplitOptions.None);
                infoPairs.Add(new Video.VideoParserTemplate.InfoPair(fieldName, patterns));
            }
            return infoPairs;
        }

        /// <summary>
        /// Tests URL prefixes in a fixed order and returns the key for the first one found anywhere
        /// in the URL; the order matters only when a URL contains more than one of them. Returns ""
        /// when nothing matches.
        /// </summary>
        public static string GetInfoKey(string QueryUrl, string QueryContext)
        {
            if (QueryUrl.IndexOf("http://v.youku.com/v_show/id_") == -1)
            {
                if (QueryUrl.IndexOf("http://v.youku.com/v_playlist") == -1)
                {
                    if (QueryUrl.IndexOf("http://www.tudou.com/programs/view/") == -1)
                    {
                        if (QueryUrl.IndexOf("http://hd.tudou.com/program/") == -1)
                        {
                            if (QueryUrl.IndexOf("http://www.tudou.com/playlist/playindex.do") == -1)
                            {
                                if (QueryUrl.IndexOf("http://v.ku6.com/") == -1)
                                {
                                    return (VideoInfoTemplateFactory.IndexBetween(QueryUrl.IndexOf("sina.com.cn"), 0, VideoInfoTemplateFactory.hostPosBefore) ? "SinaTemplate" : "");
                                }
                                else
                                {
                                    return "Ku6Template1";
                                }
                            }
                            else
                            {
                                return "TudouTemplate3";
                            }
                        }
                        else
                        {
                            return "TudouTemplate2";
                        }
                    }
                    else
                    {
                        return "TudouTemplate1";
                    }
                }
                else
                {
                    return "YoukuPlayList2";
                }
            }
            else
            {
                // The same URL form maps to two keys depending on the page content: if the heading
                // pattern yields no results (null or empty list) the page gets YoukuNormal,
                // otherwise YoukuPlayList1.
                List<string> regex = CoreUtils.Network.Utilitis.VideoUtil.getRegex("<h3\\s+class=\"title\">(剧集列表)</h3>", QueryContext);
                return (regex == null || regex.Count <= 0 ? "YoukuNormal" : "YoukuPlayList1");
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with start 0 and end 30, indexes 0 and 30 return true while
        /// -1 and 31 return false.
        /// </summary>
        public static bool IndexBetween(int index, int start, int end)
        {
            if (index < start || index > end)
            {
                return false;
            }
            return true;
        }
    }
}
