/*
 * Handles sites without their own parser. Every query becomes one RELOCATION_PAGE_ANALIZE command
 * whose URL hands the query to a third-party parse page, and for two hosts a preview image is also
 * pulled from the page content.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Network.Utilitis;

namespace Video.VideoDownloadPathParser
{
    [Serializable]
    class ThirdPartDownloadPathParser:IVideoDownloadPathParser
    {
        #region 接口实现

        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            List<DownloadCommand> list = new List<DownloadCommand>();
            DownloadCommand command = null;
            // QueryUrl is concatenated directly as the kw value.
            String Url = "http://www.flvcd.com/parse.php?kw=" + QueryUrl + "&flag=&format=";

            command = new DownloadCommand(DownloadCommandCode.RELOCATION_PAGE_ANALIZE, new string[] { Url });
            if (QueryUrl.IndexOf("www.umiwi.com") != -1)
            {
                command.ImgSrc = GetUmiwiImgSrc(QueryContent);
            }
            else if (QueryUrl.IndexOf("www.56.com") != -1)
            {
                command.ImgSrc = GetFiftySixImgSrc(QueryContent);
            }

            list.Add(command);
            return list;

        }

        #endregion

        #region 图片处理
        //得到热门视频图片
        private static String GetUmiwiImgSrc(String QueryContent)
        {
            return VideoUtil.getRegexFirstMatch("\"src\"\\:\"(http\\:\\/\\/.*?)\",", QueryContent);
        }

        //得到热门视频图片
        private static String GetFiftySixImgSrc(String QueryContent)
        {
            // The image URL in this content has its slashes escaped as \/. The pattern requires
            // that form, and the Replace below restores plain slashes.
            String src = VideoUtil.getRegexFirstMatch("\"img\"\\:\"(http\\:\\\\\\/\\\\\\/.*?)\"}", QueryContent);
            src = src.Trim().Replace("\\/", "/");
            return src;
            
        }
        #endregion
    }
}
