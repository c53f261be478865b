/*
 * Contract for turning a queried URL and its content into info pairs.
 */
using System;
using System.Collections.Generic;
namespace Video
{
    public interface IVideoInfoParser
    {
        List<VideoParserTemplate.InfoPair> ParseInfo(String QueryUrl, String QueryContext);
    }
}
