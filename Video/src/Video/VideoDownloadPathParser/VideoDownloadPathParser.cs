/*
 * Picks a site-specific download-path parser by finding a known host string near the start of the
 * query URL, then returns the download commands that parser extracts from the page content.
 * getParser chooses the parser, using IndexBetween to check where the host appears. ParsePath runs
 * the chosen parser and, when it finds nothing, retries once with ThirdPartDownloadPathParser.
 */
using System;
using System.Security.Permissions;
using System.Collections.Generic;

namespace Video.VideoDownloadPathParser
{
	[Serializable()]
	public class VideoDownloadPathParser : IVideoDownloadPathParser
	{
        /// <summary>
        /// Highest character index at which a host string may start and still count as a match, so
        /// a host that only appears later in the URL (for example inside a query parameter) is
        /// ignored.
        /// </summary>
        private int hostPosBefore = 35;
        public List<DownloadCommand> ParsePath(string QueryUrl,string QueryContent)
        {
            IVideoDownloadPathParser parser = getParser(QueryUrl, QueryContent);

            if (parser != null)
            {
                List<DownloadCommand> downloadCommand = parser.ParsePath(QueryUrl, QueryContent);
                // The retry is skipped when the parser is FlvcdDownloadPathParser or
                // ThirdPartDownloadPathParser, so a null from either of them is returned as is.
                if (downloadCommand == null && ! (parser is FlvcdDownloadPathParser) 
                    && ! (parser is ThirdPartDownloadPathParser))//这里添加一个判断是否为空的逻辑 避免出现找不到下载地址重复多次请求页面的情况
                {
                    parser = new ThirdPartDownloadPathParser();
                    downloadCommand = parser.ParsePath(QueryUrl, QueryContent);
                }

                return downloadCommand;
            }

            return null;
        }

        /// <summary>
        /// The checks run top to bottom and the first match wins. A URL with no match gets
        /// ThirdPartDownloadPathParser. A null QueryUrl throws at the first IndexOf.
        /// </summary>
        private IVideoDownloadPathParser getParser(string QueryUrl,string QueryContent)
        {
            if (IndexBetween(QueryUrl.IndexOf("youku.com"),0, hostPosBefore))
            {
                return new YoukuDownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("tudou.com"), 0, hostPosBefore))
            {
                return new TudouDownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("ku6.com"), 0, hostPosBefore) || QueryUrl.IndexOf("?ref=out&jtag=App.Dispatch.response") != -1)
            {
                return new Ku6DownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("sina.com.cn"), 0, hostPosBefore) || QueryUrl.IndexOf("v.iask.com/v_play.php") != -1)
            {
                return new SinaDownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("share.renren.com"),0,hostPosBefore))
            {
                return new RenRenDownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("www.flvcd.com/parse.php?"),0,hostPosBefore))
            {
                return new FlvcdDownloadPathParser();
            }
            else if (IndexBetween(QueryUrl.IndexOf("youtube.com"),0,hostPosBefore))
            {
                return new YouTubeDownloadPathParser();
            }
            else
            {
                return new ThirdPartDownloadPathParser();
            }
        }

        public bool IndexBetween(int index,int start,int end)
        {
            if (index >= start && index <= end)
            {
                return true;
            }

            return false;
        }
	}
}
