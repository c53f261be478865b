/*
 * Reads a third-party parse-result page. It collects the video links from the page, falling back
 * to a second anchor pattern, and wraps them with the page's title in a single VIDEO_DOWNLOAD_ALL
 * command.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;

namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class FlvcdDownloadPathParser:IVideoDownloadPathParser
    {
        #region 接口实现

        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            DownloadCommand command;
            List<DownloadCommand> list = new List<DownloadCommand>();
            List<String> UrlArray = VideoUtil.getRegexAsSingleLine("下\\s*载\\s*地\\s*址\\s*：\\s*<a href=\"(.*?)\"", QueryContent);
                // The second pattern is tried only when the labelled download-link pattern found
                // nothing.
                if ((UrlArray == null) || (UrlArray.Count == 0))
                    UrlArray = VideoUtil.getRegexAsSingleLine("<a href\\s*=\\s*\"([^<>]*?)\" target=\"_blank\" onclick=\"_alert\\(\\);return false;\">", QueryContent);

                //关联录像视频标题
                String Title = VideoUtil.getRegexFirstMatch("<strong>当前解析视频：</strong>(.*?)<strong>",QueryContent);

                if ((UrlArray != null) && (UrlArray.Count != 0))
                {
                    command = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_ALL, UrlArray.ToArray());
                    command.Title = Title;
                    list.Add(command);
                }
                else
                {
                    // With no links the method returns null rather than an empty list, which is
                    // how the other parsers here signal failure too.
                    return null;
                }
         

            return list;
        }

        #endregion

    }
}
