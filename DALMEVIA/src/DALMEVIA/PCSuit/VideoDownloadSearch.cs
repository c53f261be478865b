/*
 * Builds a video search query from a key, fetches it over HTTP and reports the outcome as a
 * VideoDownloadSearchError code. SearchVideo puts the key into the static URL template and hands
 * the URL to DoResolve. DoResolve makes one request and returns the response body as text, or null
 * if any exception occurs. SearchVideo maps a null or empty body to RESOLVE.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CoreUtils.Common;
using System.IO;
using System.Net;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Video Search according to key and siteId
    /// </summary>
    public class VideoDownloadSearch
    {
        /// <summary>
        /// The {0} slot receives the key exactly as passed to string.Format, and the query limits
        /// results to several video-hosting sites.
        /// </summary>
        private static string SEARCH_URL_FORMAT = "http://www.google.com.hk/search?hl=zh-CN&newwindow=1&safe=strict&tbs=vid:1&q={0}+site:youku.com+OR+site:ku6.com+OR+site:tudou.com&btnG=Google+%E6%90%9C%E7%B4%A2&aq=f&aqi=&aql=&oq=&gs_rfai=";

        internal void Reset()
        {
        }

        /// <summary>
        /// Returns NULL for a null or empty key before any network access, RESOLVE when DoResolve
        /// yields null or an empty string, and SUCCESS otherwise.
        /// </summary>
        internal VideoDownloadSearchError SearchVideo(string key, int timeout, ref List<VideoResourceItem> infoList)
        {
            LogEx.TRACE("[Video]", "SearchVideo " + key);
            if (string.IsNullOrEmpty(key))
            {
                return VideoDownloadSearchError.NULL;
            }

            string url = string.Format(SEARCH_URL_FORMAT, key);
            // The body is always decoded as UTF-8, whatever charset the response declares.
            string s = DoResolve(url, Encoding.UTF8);

            if (string.IsNullOrEmpty(s))
            {
                return VideoDownloadSearchError.RESOLVE;
            }

            return VideoDownloadSearchError.SUCCESS;
        }


        /// <summary>
        /// Catches every exception, logs only its message and returns null, which SearchVideo
        /// reports as RESOLVE.
        /// </summary>
        private string DoResolve(string url, Encoding encoding)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // Allows at most 4 redirects, caps response headers at 4 kilobytes, and fixes the
                // request timeout at 30000 ms (30 seconds).
                httpWebRequest.MaximumAutomaticRedirections = 4;
                httpWebRequest.MaximumResponseHeadersLength = 4;
                httpWebRequest.Timeout = 30000;
                // Sends the current user's default credentials if the server asks for
                // authentication.
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                String httpContent;
                // The nested using blocks dispose the reader, stream and response in reverse
                // order, even when ReadToEnd throws.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, encoding))
                        {
                            httpContent = streamReader.ReadToEnd();
                        }
                    }
                }
                return httpContent;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Video]", "DoResolve Exception " + ex.Message);
                return null;
            }
        }
    }

}
