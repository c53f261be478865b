/*
 * Contract for turning a queried URL and its content into download commands.
 */
using System;
using System.Collections.Generic;


namespace Video.VideoDownloadPathParser
{

    public interface IVideoDownloadPathParser
    {
        List<DownloadCommand> ParsePath(String QueryUrl,String QueryContent);
    }
}
