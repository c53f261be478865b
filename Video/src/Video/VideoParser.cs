/*
 * Exposes download-address parsing and page-info parsing through one MarshalByRefObject, so it can
 * be called across application domains; each call builds a fresh parser and forwards its arguments
 * unchanged.
 */
using System;
using System.Security.Permissions;
using System.Collections.Generic;
using Video.VideoDownloadPathParser;

namespace Video
{
	[Serializable()]
	public class VideoParser : MarshalByRefObject, IVideoDownloadPathParser, IVideoInfoParser
	{
        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            return new VideoDownloadPathParser.VideoDownloadPathParser().ParsePath(QueryUrl, QueryContent);
        }

        public List<VideoParserTemplate.InfoPair> ParseInfo(string QueryUrl, string QueryContent)
        {
            return new VideoInfoParser().ParseInfo(QueryUrl, QueryContent);
        }
	}
}
