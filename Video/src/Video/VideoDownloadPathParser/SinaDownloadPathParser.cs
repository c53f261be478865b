/*
 * Builds download commands for three kinds of input. The player XML query yields one
 * VIDEO_DOWNLOAD_ALL command whose title and url entries have their CDATA wrappers stripped. A
 * teleplay detail page yields one command per episode link, made absolute when needed. Any other
 * page is searched for ids by ExtractVideoId, and each id becomes a RELOCATION_PAGE_ANALIZE
 * command whose URL contains the first branch's test string. A final ANALIZE_IKU_FOR_VIDEO_PATH
 * command carries the page and the first id.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;


namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class SinaDownloadPathParser:IVideoDownloadPathParser
    {
        #region 接口实现
        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            //结果列表
            List<DownloadCommand> list = new List<DownloadCommand>();
            DownloadCommand command;

            if (QueryUrl.IndexOf("v.iask.com/v_play.php") != -1)
            {
                String Title = VideoUtil.getRegexFirstMatch("<vname>(.*?)</vname>", QueryContent);
                Title = Title.Replace("<![CDATA[","").Replace("]]>", "");

                List<String> DownLoadUrls=VideoUtil.getRegexAsSingleLine("<url>(.*?)</url>",QueryContent);
                for (int i = 0; i < DownLoadUrls.Count; i++)
                    DownLoadUrls[i] = DownLoadUrls[i].Replace("<![CDATA[", "").Replace("]]>", "");


                command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, DownLoadUrls.ToArray());
                command.Title = Title;
                list.Add(command);
                // The id is only checked and logged here, and it does not change the returned
                // list.
                String id= VideoUtil.getRegexFirstMatch("vid=(\\d+)&?", QueryUrl);
                if (id == null || id.Equals(""))
                {
                    Log.VideoIdExtractError(QueryUrl, QueryContent, null);
                }
                return list;
                
            }
            else if (QueryUrl.IndexOf("http://movie.video.sina.com.cn/teleplay") != -1 && QueryUrl.IndexOf("detail.html") != -1)
            {
                List<String> VideoPageList = VideoUtil.getRegexAsSingleLine("<div class=\"btn_special_100\"><a href=\"(.*?)\" target=\"video\">", QueryContent);
                if (VideoPageList != null && VideoPageList.Count > 0)
                {
                    for (int i = 0; i < VideoPageList.Count; i++)
                    {
                        String VideoPageLink = VideoPageList[i];
                        if (VideoPageLink.IndexOf("http://") != 0)
                        {
                            VideoPageList[i] = QueryUrl.Substring(0, QueryUrl.IndexOf('/', 7)) + VideoPageLink;
                        }
                    }
                    foreach (String url in VideoPageList)
                    {
                        command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, new string[] { url });
                        list.Add(command);

                    }
                    return list;
                }
                
                // Reached only when the episode-button pattern found no links.
                Log.DownloadPathExtractError(QueryUrl, QueryContent, null);
                return null;

            }
            else
            {

                List<String> videoIds = ExtractVideoId(QueryUrl, QueryContent);
                if (videoIds == null || videoIds.Count == 0)
                {
                    Log.VideoIdExtractError(QueryUrl, QueryContent, null);
                    return null;
                }

                foreach (String id in videoIds)
                {
                    // Only vid varies here, and the other query parameters are fixed text.
                    String XmlQueryUrl = "http://v.iask.com/v_play.php?vid=" + id + "&uid=1234&pid=1&tid=2&plid=3001&ran=0.8692729324102401&referrer=";
                    // The referring host is added on a best-effort basis. If QueryUrl is not a
                    // valid absolute URI, the failure is logged and the command is still added
                    // without the r parameter.
                    try
                    {
                        Uri u = new Uri(QueryUrl);
                        XmlQueryUrl = XmlQueryUrl + "&r=" + u.Host;
                    }
                    catch (Exception e)
                    {
                        Log.UrlIsNotCorrect(QueryUrl, QueryContent, e);
                    }
                    command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { XmlQueryUrl }) { ImgSrc = GetHotPictureSrc(QueryContent) };
                    list.Add(command);
                }
                // This command comes after all relocation commands and uses only the first id even
                // when several were found, with its last slot left empty.
                list.Add(new DownloadCommand(DownloadCommandCode.ANALIZE_IKU_FOR_VIDEO_PATH, new String[] { QueryUrl, QueryContent, videoIds[0], "" }));
                return list;
                
            }
            
            
        }

       

        #endregion

        #region 解析代码

        //得到热门视频图片
        private static string GetHotPictureSrc(string QueryContent)
        {
            return VideoUtil.getRegexFirstMatch("pic: '(http:\\/\\/.*?)',", QueryContent);
        }

        /// <summary>
        /// 提取视频id
        /// </summary>
        /// <param name="QueryUrl">用户查询连接</param>
        /// <param name="QueryContext">网页内容</param>
        /// <returns></returns>
        private List<String> ExtractVideoId(String QueryUrl, String QueryContext)
        {
            // Tries the patterns in a fixed order and returns the first non-empty result, so
            // earlier patterns win when a page matches several. The first pattern looks at the URL
            // and the rest at the page content.
            List<String> videoId = null;
            //情况1 http://video.sina.com.cn/zl/life/2009-02-25/104867566.html "/(\\d+)-\\d+.html"
            videoId = VideoUtil.getRegexAsSingleLine("/(\\d+)-\\d+.html", QueryUrl);
            // Example: a URL path ending in /123-45.html gives the id 123.
            if (videoId.Count > 0) return videoId;

            //情况2 var vid='8225'|'3'
            videoId = VideoUtil.getRegex("var vid='(\\d+)\\|\\d+'", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况3 function(){play("8225",
            videoId = VideoUtil.getRegex("function\\(\\)\\{play\\(\"(\\d+)\",", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况4 SinaBokePlayer_o.addVars("vid", "8225");
            videoId = VideoUtil.getRegex("SinaBokePlayer_o\\.addVars\\(\"vid\", \"(\\d+)\"\\);", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况5 SinaBokePlayer_o.addVars("vid", 8225);
            videoId = VideoUtil.getRegex("SinaBokePlayer_o\\.addVars\\(\"vid\", (\\d+)\\);", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况6 http://video.sina.com.cn/v/b/40415451-2585526260.html vid : '11521243',
            videoId = VideoUtil.getRegex("vid : '(\\d+)',", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况7 http://video.sina.com.cn/cul/v/2010-03-16/09326192197.shtml vid :'12729975',
            videoId = VideoUtil.getRegex("vid :'(\\d+)',", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况8 http://video.sina.com.cn/v/b/40265857-872750001.html <li vid="13121012" 
            videoId = VideoUtil.getRegex("<li vid=\"(\\d+)\" ", QueryContext);
            if (videoId.Count > 0) return videoId;

            //情况9 http://video.sina.com.cn/news/cul/2010-03-03/09266190067.shtml play('13410714','34','','16728''cft_105am10fm');
            videoId = VideoUtil.getRegex("play\\('(\\d+)','\\d+','\\d+'.*?\\);", QueryContext);
            if (videoId.Count > 0) return videoId;

            //vid : 18637,
            videoId = VideoUtil.getRegex("vid : (\\d+)", QueryContext);
            if (videoId.Count > 0) return videoId;

            //playVideo(16823,'urlType:','id_c:','id_y:','id_u:'
            videoId = VideoUtil.getRegex("playVideo\\((\\d+),'", QueryContext);
            if (videoId.Count > 0) return videoId;

            //\bvid\s*:\s*'(\d+)\s*\|\s*\d+'
            videoId = VideoUtil.getRegex("\\bvid\\s*:\\s*'(\\d+)\\s*\\|\\s*\\d+'", QueryContext);
            if (videoId.Count > 0) return videoId;

            //vid: '16728'
            videoId = VideoUtil.getRegex("\\bvid\\s*:\\s*'(\\d+)'",QueryContext);
            if (videoId.Count > 0) return videoId;

            // When nothing matched, the empty list from the last attempt is returned, and the
            // caller treats it like null.
            return videoId;
        }
        #endregion


    }
}
