/*
 * Static hooks the download-path parsers call to report progress and failures. Info and
 * VideoIdExtractError route their text through WriteToVideoLog, and the other three report methods
 * take the same URL, page content and exception arguments.
 */
using System;
using System.Security;
using System.Runtime.ExceptionServices;
using CoreUtils;
using CoreUtils.Network.Utilitis;

namespace Video
{
    [Serializable]
    class Log
    {
        public static void Info(String info)
        {
            WriteToVideoLog(info);

        }

        public static void VideoIdExtractError(String QureyUrl, String QueryContext,Exception e)
        {
            WriteToVideoLog(QureyUrl + " - video id can't extract");
            // The exception is optional, because parsers pass null when a regex simply found
            // nothing.
            if (e != null)
            {
                WriteToVideoLog(e.Message);
            }
        }

        private static void WriteToVideoLog(string message)
        {
        }

        public static void UrlCanNotSupport(String QureyUrl, String QueryContext, Exception e)
        {

        }

        public static void DownloadPathExtractError(String QueryUrl, String QueryContext, Exception e)
        {

        }

        internal static void UrlIsNotCorrect(string QueryUrl, string QueryContent, Exception e)
        {
          
        }
    }
}
