/*
 * Handles only share pages. It takes the link that follows the source label and returns it as one
 * RELOCATION_PAGE_ANALIZE command, and every other URL is reported as unsupported and yields null.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;

namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class RenRenDownloadPathParser:IVideoDownloadPathParser
    {
        #region 接口实现

        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            List<DownloadCommand> list = new List<DownloadCommand>();
            if (QueryUrl.IndexOf("share.renren.com/share/GetShare.do") != -1)
            {
                String VideoSrc;
                VideoSrc = VideoUtil.getRegexFirstMatch("来自：<a href=\"(.*?)\" ", QueryContent);
                // A share page without that link returns null without a log entry, unlike the
                // unsupported-URL path.
                if (VideoSrc == null || VideoSrc.Equals(""))
                {
                    return null;
                }
                DownloadCommand command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { VideoSrc });
                list.Add(command);
                return list;
            }

            Log.UrlCanNotSupport(QueryUrl,QueryContent,null);
            return null;
        }

        #endregion



    }
}
