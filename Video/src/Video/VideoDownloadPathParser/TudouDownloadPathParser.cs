/*
 * Maps page URLs to download commands by testing five URL shapes in order, falling through to an
 * unsupported log entry and null. For program and playlist pages, GetIId and GetCode extract an id
 * and a code. The id builds a cdn URL containing the first branch's test string, returned as a
 * RELOCATION_PAGE_ANALIZE command and followed by an ANALIZE_IKU_FOR_VIDEO_PATH command with the
 * page, id and code. The first branch reads the f elements of such a URL's content into a
 * VIDEO_DOWNLOAD_EITHER command.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;


namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class TudouDownloadPathParser:IVideoDownloadPathParser
    {
        #region 接口实现
        public List<DownloadCommand> ParsePath(string QueryUrl,  string QueryContent)
        {
            List<DownloadCommand> list = new List<DownloadCommand>();
            DownloadCommand command;

            #region 情况一
            if (QueryUrl.IndexOf("http://v2.tudou.com/v2") != -1)
            {
                String iId = QueryUrl.Substring(QueryUrl.IndexOf("id=")+3);
                String Title = VideoUtil.getRegexFirstMatch("title=\"(.*?)\"", QueryContent);
                // The text of each f element becomes one alternative source.
                List<string> videoSrcArr = VideoUtil.getRegexAsSingleLine("<f[^<>]*>([^<>]*)</f>", QueryContent);
                command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_EITHER, videoSrcArr.ToArray());
                list.Add(command);
                return list;
            }
            #endregion

            #region 情况二
            if (QueryUrl.IndexOf("http://www.tudou.com/programs/view") != -1 || 
                QueryUrl.IndexOf("http://www.tudou.com/playlist/playindex.do") != -1 ||
                QueryUrl.IndexOf("http://hd.tudou.com/program")!= -1 ||
                QueryUrl.IndexOf("http://www.tudou.com/playlist/p/") != -1)
            {
                String iId = "", code="";
                iId = GetIId(QueryUrl, QueryContent);
                // code is not checked, so an empty or null code is passed on unchanged in the
                // second command.
                code = GetCode(QueryUrl,QueryContent);

                //如果没有找到iId，那么就返回错误
                if (iId == null || iId.Equals(""))
                {
                    Log.VideoIdExtractError(QueryUrl, QueryContent, null);
                    return null;
                }
                //再用iId获取实际下载地址
                String iIdUrl = "http://v2.tudou.com/v2/cdn?safekey=IAlsoNeverKnow&id=" + iId;
                
                command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { iIdUrl }) { ImgSrc = GetHotPictureSrc(QueryContent) };

                //得到视频标题
                string Title = VideoUtil.getRegexFirstMatch("<title>(.*?)</title>", QueryContent);
                command.Title = Title;

                list.Add(command);
                list.Add(new DownloadCommand(DownloadCommandCode.ANALIZE_IKU_FOR_VIDEO_PATH, new String[] { QueryUrl, QueryContent, iId, code }));
                return list;
            }
            #endregion

            #region 情况三
            // Unlike the unsupported case, this branch returns an empty list rather than null.
            if (QueryUrl.IndexOf("http://istat.tudou.com/itemSum.srv") != -1)
            {
                return list;
            }
            #endregion

            #region 情况四
            // Each linked item page becomes its own RELOCATION_PAGE_ANALIZE command, and a page
            // with no such links returns an empty list.
            if (QueryUrl.IndexOf("http://www.tudou.com/playlist/id") != -1)
            {
                List<String> VideoPageList = VideoUtil.getRegex("<a target=\"new\" title=\".*?\" href=\"(.*?)\"", QueryContent);
                foreach (String url in VideoPageList)
                {
                    command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { url });
                    list.Add(command);
                }
                return list;

            }
            #endregion

            #region 情况五
            // These are exact comparisons, so only the bare home page in these three spellings
            // reaches this branch. The first iid link in its content is used.
            if (QueryUrl.Equals("http://www.tudou.com/")|| QueryUrl.Equals("http://www.tudou.com") ||QueryUrl.Equals("www.tudou.com"))
            {
                string iId = VideoUtil.getRegexFirstMatch("\\?iid=(\\d+)\"", QueryContent);
                if (iId == null || iId.Equals(""))
                {
                    Log.VideoIdExtractError(QueryUrl, QueryContent, null);
                    return null;
                }

                string iIdUrl = "http://v2.tudou.com/v2/cdn?safekey=IAlsoNeverKnow&id=" + iId;
                command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { iIdUrl });
                list.Add(command);
                return list;
            }
            #endregion

            Log.UrlCanNotSupport(QueryUrl, QueryContent, null);
            return null;


        }


        #endregion

        #region 解析代码

        //得到热门视频图片
        private static string GetHotPictureSrc(string QueryContent)
        {
            return VideoUtil.getRegexFirstMatch("<span class=\\\"s_pic\\\">(.*?)<\\/span>", QueryContent);
        }

        //得到IId
        private String GetIId(String QueryUrl, String QueryContent)
        {
            // Where the id comes from depends on the URL kind: the content for program and HD
            // pages, the URL itself when it has an iid parameter, and otherwise a default id in
            // the content.
            String iType="";
            if (QueryUrl.IndexOf("http://www.tudou.com/programs/view") != -1)
            {
                //url格式
                //http://www.tudou.com/programs/view/hzqF8tnJ0eY/
                //http://www.tudou.com/programs/view/hzqF8tnJ0eY/?bt=5&st=1&pn=0
                iType = VideoUtil.getRegexFirstMatch("iid = (\\d+)", QueryContent);
            }
            else if (QueryUrl.IndexOf("hd.tudou.com") != -1)
            {
                iType = VideoUtil.getRegexFirstMatch("iid: \"(\\d+)\",", QueryContent);
            }
            else if (QueryUrl.IndexOf("iid=") != -1)
            {
                // Example: a URL containing iid=123 gives 123.
                iType = VideoUtil.getRegexFirstMatch("iid=(\\d+)", QueryUrl);
            }
            else
            {
                iType = VideoUtil.getRegexFirstMatch("defaultIid = (\\d+)", QueryContent);
            }

            return iType;

        }

        //得到Code
        private String GetCode(String QueryUrl, String QueryContent)
        {
            string code = "";
            if (QueryUrl.IndexOf("http://www.tudou.com/programs/view") != -1)
            {
                // Inside the character class $ is a literal dollar sign, not the end of input, so
                // a trailing slash is needed. For example, view/abc/ gives abc.
                code = VideoUtil.getRegexFirstMatch("view/(.+?)[$/]", QueryUrl);
            }
            else if (QueryUrl.IndexOf("hd.tudou.com") != -1)
            {
                code = VideoUtil.getRegexFirstMatch("code: \"(.*?)\",", QueryContent);
            }
            else 
            {
                // For other URLs, the text after the last slash is inserted into the pattern as an
                // href value, and that link's icode attribute becomes the code.
                string resSuffix = QueryUrl.Substring(QueryUrl.LastIndexOf("/") + 1);
                code = VideoUtil.getRegexFirstMatch("href=\"" + resSuffix.Replace("\\?","\\\\?") + "\" title=\".*?\" icode=\"(.*?)\"", QueryContent);
            }
            return code;
        }

        #endregion
    }
}
