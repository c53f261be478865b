using System;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Video.VideoDownloadPathParser;

namespace Video
{
	[Serializable()]
	public class VideoParser : MarshalByRefObject, IVideoDownloadPathParser, IVideoInfoParser
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DownloadCommand> ParsePath(string QueryUrl, string QueryContent)
        {
            return new VideoDownloadPathParser.VideoDownloadPathParser().ParsePath(QueryUrl, QueryContent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<VideoParserTemplate.InfoPair> ParseInfo(string QueryUrl, string QueryContent)
        {
            return new VideoInfoParser().ParseInfo(QueryUrl, QueryContent);
        }
	}
}
