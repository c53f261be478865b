/*
 * Turns a video page into download commands. Dispatch-response URLs yield the single location link
 * in their content, and statistics URLs give null. Otherwise the segment between the last slash
 * and .html decides the path. With no such segment, the first linked page from the content is
 * returned as a RELOCATION_PAGE_ANALIZE command. With one, the escaped source list is decoded into
 * a VIDEO_DOWNLOAD_ALL command carrying a cleaned title and a preview image.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;

namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class Ku6DownloadPathParser : IVideoDownloadPathParser
    {
        #region 接口实现

        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            List<DownloadCommand> list = new List<DownloadCommand>();
            DownloadCommand command;

            if(QueryUrl.IndexOf("?ref=out&jtag=App.Dispatch.response")!=-1)
            {
                String VideoSrc;
                VideoSrc = VideoUtil.getRegexFirstMatch(",\"Location\":\"(.*?)\"", QueryContent);

                if (VideoSrc == null || VideoSrc.Equals(""))
                {
                    Log.DownloadPathExtractError(QueryUrl, QueryContent, null);
                    return null;
                }
                command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, new string[] { VideoSrc });
                list.Add(command);
                return list;
            }

            // Statistics requests end with null and no log entry.
            if (QueryUrl.IndexOf("stat.ku6.com/dostatv.do") != -1)
            {
                return null;
            }
            
            //检测是否是酷6合辑的查询URL
            int LastSlash = QueryUrl.LastIndexOf('/')+1;
            // Example: for a URL ending in /abc123.html, LastSlash points just past the slash and
            // length is 6, so code is abc123. Without .html, IndexOf gives -1, length goes
            // negative and code stays null.
            int length = (QueryUrl.IndexOf(".html") - LastSlash);
            string code = length >= 0 ? QueryUrl.Substring(LastSlash, length) : null;

            if (code == null)
            {
                String code2Type;
                code2Type=GetCode2Type(QueryContent);
                if (code2Type != null)
                {
                    command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { code2Type });
                    list.Add(command);
                    return list;
                }
                Log.UrlCanNotSupport(QueryUrl, QueryContent, null);
                return null;
            }

            //得到所有下载地址
            List<String> VideoSrcArr = GetVideoSource(QueryContent);
            // Only a null list stops here, because the Split in GetVideoSource always yields at
            // least one entry.
            if (VideoSrcArr == null)
            {
                Log.DownloadPathExtractError(QueryUrl, QueryContent, null);
                return null; ;
            }

            //生成命令对象
            command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, VideoSrcArr.ToArray()) { ImgSrc = GetHotPictureSrc(QueryContent) };
            // A page without a title tag gets an empty title when
            // getRegexFirstMatch returns null.
            String Title = VideoUtil.getRegexFirstMatch("<title>(.*?)</title>", QueryContent) ?? "";
            Title = Title.Replace("在线观看", "");
            Title = Title.Replace("酷6视频", "");
            Title = Title.Replace("酷6云中剧场视频", "");
            // Both trims alternate because a title such as "Name - " ends with a space, then a
            // dash, then a space again. It takes three passes to reach "Name", and a single
            // TrimEnd would stop at the other character.
            while (Title.EndsWith(" ") || Title.EndsWith("-")) 
            {
                if (Title.EndsWith(" ")) Title = Title.TrimEnd(' ');
                else Title = Title.TrimEnd('-');
            }
            command.Title = Title;
            list.Add(command);
            return list;
        }

        #endregion

        #region 分析代码
        //得到热门视频的图片
        private static string GetHotPictureSrc(string QueryContent)
        {
            return VideoUtil.getRegexFirstMatch("<span class=\\\"s_pic\\\">(.*?)<\\/span>", QueryContent);
        }
        /// <summary>
        /// /得到下载地址
        /// </summary>
        /// <param name="QueryContent">网页内容</param>
        /// <returns>下载地址列表</returns>
        private List<String> GetVideoSource(string QueryContent)
        {
            String VideoSrcs;
            // The greedy capture runs from the "f" value up to the last f4v, mp4 or flv extension
            // while still escaped, so one match can hold several URLs.
            VideoSrcs = VideoUtil.getRegexFirstMatch("\"f\":\"(.*(u002ef4v|u002emp4|u002eflv))\",", QueryContent);

            if (VideoSrcs == null || VideoSrcs.Equals(""))
            {
                return null;
            }

            Video.Log.Info("ku6, before = " + VideoSrcs);
            // These lines decode colon, dot, dash and comma escapes. The comma must be decoded
            // before the Split below can separate the individual URLs.
            VideoSrcs = VideoSrcs.Replace("\\u003a", ":");
            VideoSrcs = VideoSrcs.Replace("\\u002e", ".");
            VideoSrcs = VideoSrcs.Replace("\\u002d", "-");
            VideoSrcs = VideoSrcs.Replace("\\u002c", ",");
            Video.Log.Info("ku6, after = " + VideoSrcs);

            String[] VideoSrcArr = VideoSrcs.Split(',');
            List<String> VideoSrcArrList = new List<string>();
            foreach (String v in VideoSrcArr)
            {
                VideoSrcArrList.Add(v);
            }

            return VideoSrcArrList;
        }

        private String GetCode2Type(String QueryContent)
        {
            // The first pattern expects two spaces before href. The second, tried when the first
            // finds nothing, takes a link inside an h2 heading.
            String code2Type = VideoUtil.getRegexFirstMatch("<a class=\"cGrey\"  href=\"(.*?)\" target=\"_blank\">", QueryContent);
            if (code2Type == null || code2Type.Equals(""))
                code2Type=VideoUtil.getRegexFirstMatch("<h2><a href=\"(.*?)\" target=_blank>", QueryContent);

            return code2Type;
        }


        #endregion
    }
}
