/*
 * Turns a queried URL and its fetched content into download commands, in two passes. A watch-page
 * URL yields a command to fetch the matching get_video_info URL, plus a command to parse the
 * page's map data. Feeding that info URL and its response back in yields one VIDEO_DOWNLOAD_ALL
 * command with the decoded media URL and title. Any other URL, or a watch URL without a video id,
 * gives null. Midstring does the text slicing for both passes.
 */
using System.Collections.Generic;
using System.Web;
using CoreUtils.Network.Utilitis;

namespace Video
{
    using Video.VideoDownloadPathParser;
    using System;
    
    [Serializable]
    class YouTubeDownloadPathParser : IVideoDownloadPathParser
    {
        #region IVideoDownloadPathParser 成员

        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            List<DownloadCommand> _out = new List<DownloadCommand>();
            if (QueryUrl.IndexOf("http://www.youtube.com/watch?v=") != -1)
            {
                string title = Midstring(QueryContent, "<meta name=\"title\" content=\"", "\">");
                // Example: for a URL ending in 'watch?v=abc&t=1', vid is 'abc'. getBaseUrl drops
                // the last '/' segment, so the info URL becomes '<scheme and
                // host>/get_video_info?video_id=abc', which the second branch recognizes.
                string vid = Midstring(QueryUrl, "v=", "&");
                string get_video_info = string.Format("{0}/get_video_info?video_id={1}", getBaseUrl(QueryUrl), vid);
                if (!string.IsNullOrEmpty(vid))
                {
                    DownloadCommand cmd;
                    cmd = new DownloadCommand(DownloadCommandCode.VIDEO_GET_YOUTUBE_VIDEO, new string[] { get_video_info });
                    cmd.ImgSrc = getImgSrcFromYoutubeHtml(QueryContent);
                    _out.Add(cmd);

                    _out.Add(new DownloadCommand(DownloadCommandCode.VIDEO_PARSE_YOUTUBE_VMAP, new string[] { QueryUrl, QueryContent, vid, "" }));
                    return _out;
                }
            }
            else if (QueryUrl.IndexOf("http://www.youtube.com/get_video_info?video_id=") != -1)
            {
                // The appended '&' lets the last field in the query string end at a postfix like
                // every other field.
                string gvi = QueryContent + "&";
                string title = HttpUtility.UrlDecode(Midstring(gvi, "&title=", "&"));
                string url_encoded_fmt_stream_map = Midstring(gvi, "%7chttp%3a%2f%2f", "%7c%7c");
                if (url_encoded_fmt_stream_map == null)
                    return null;

                // The '##' guarantees the prefix is found at the start, so the next Midstring
                // keeps everything up to the first encoded comma. For example, 'A%2CB' becomes
                // 'A'. The scheme consumed earlier is then put back before decoding.
                url_encoded_fmt_stream_map = "##" + url_encoded_fmt_stream_map;
                url_encoded_fmt_stream_map = Midstring(url_encoded_fmt_stream_map, "##", "%2C");
                url_encoded_fmt_stream_map = "http%3A%2F%2F" + url_encoded_fmt_stream_map;

                string flv_vid_url = HttpUtility.UrlDecode(url_encoded_fmt_stream_map);

                List<string> _list = new List<string>();
                _list.Add(flv_vid_url);
                DownloadCommand _item = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, _list.ToArray());
                if (title != null)
                    _item.Title = VideoUtil.DecodeUnicode(title);

                _out.Add(_item);
                return _out;
            }

            return null;
        }
        /// <summary>
        /// Returns the text between the first prefix and the next postfix. It searches lowercased
        /// copies but cuts from the original, so case is kept. An absent prefix gives null, an
        /// absent postfix gives the rest of the string, and any exception gives an empty string.
        /// </summary>
        private string Midstring(string str, string prefix, string postfix)
        {
            string _tarStr = str;
            try
            {
                str = str.ToLower();
                prefix = prefix.ToLower();
                postfix = postfix.ToLower();

                int startPos, endPos;
                startPos = str.IndexOf(prefix);
                if (startPos < 0)
                {
                    return null;
                }
                startPos = startPos + prefix.Length;
                int poststart = str.IndexOf(postfix, startPos);
                if (poststart > 0)
                {
                    endPos = poststart - startPos;
                }
                else
                {
                    endPos = str.Length - startPos;
                }

                return _tarStr.Substring(startPos, endPos);
            }
            catch (Exception)
            {
                return "";
            }
        }


        private static string getImgSrcFromYoutubeHtml(String html)
        {
            // The lazy group captures the content attribute of the og:image meta tag.
            return VideoUtil.getRegexFirstMatch("<meta property=\"og:image\" content=\"(.*?)\" \\/>", html);
        }

        private string getBaseUrl(string url)
        {
            // Everything before the last '/'.
            return url.Substring(0, url.LastIndexOf("/"));
        }
        #endregion
    }
}
