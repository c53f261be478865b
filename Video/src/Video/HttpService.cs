/*
 * Wraps HttpWebRequest for GET, POST and reachability checks. Each method builds a request,
 * applies shared headers through FillHttpHeader and proxy settings through AddProxy, and turns any
 * exception into null or false. The proxy choice comes from ProxyMgr: no proxy, the system default
 * proxy, or a user-given host and port with optional credentials. GetHttpResponseContent decodes
 * the body with the charset named in Content-Type, while the POST path form-encodes a
 * NameValueCollection and reads the reply as UTF-8. The proxy credential is kept in a static field
 * and shared by all requests.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Collections.Specialized;
using VideoSrc.Classes;
using System.Collections.Generic;

namespace Video
{
    internal static class HttpService
    {
        public static String username = "";
        public static String password = "";

        /// <summary>
        /// Built from the first proxy user and password seen in AddProxy and reused by every later
        /// request, even if ProxyMgr later returns a different user.
        /// </summary>
        private static NetworkCredential mCredential = null;

        /// <summary>
        /// Returns the whole body as text, or null when no response was obtained or reading threw;
        /// the response stream and reader are closed after reading.
        /// </summary>
        public static string GetHttpResponseContent(string url)
        {
            try
            {
                HttpWebResponse response = GetHttpResponse(url);
                if (response != null)
                {
                    Encoding encoding = null;

                    // For "text/html; charset=gb2312", group 1 captures "gb2312"; a Content-Type
                    // with no charset falls to Encoding.Default.
                    string patternString = @"charset=([\w-\d]+)";   
                    System.Text.RegularExpressions.RegexOptions options = (System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase
                            | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
                    System.Text.RegularExpressions.Regex regexTemp = new System.Text.RegularExpressions.Regex(patternString, options);

                    string content_type = response.ContentType;
                    System.Text.RegularExpressions.Match match = regexTemp.Match(content_type);
                    if (match.Success)
                    {
                        string code = match.Groups[1].Value;
                        try
                        {
                            // An unknown charset name makes GetEncoding throw, which is caught and
                            // replaced by Encoding.Default.
                            encoding = Encoding.GetEncoding(code);
                        }
                        catch (Exception e)
                        {
                            encoding = Encoding.Default;
                        }
                    }
                    else
                    {
                        encoding = Encoding.Default;
                    }

                    string res;
                    using (Stream stream = response.GetResponseStream())
                    using (StreamReader sr = new StreamReader(stream, encoding))
                    {
                        res = sr.ReadToEnd();
                    }
                    return res;
                }
                else
                {
                    return null;
                }
            }catch(System.Exception e)
            {
                int n = e.Message.IndexOf("407");
                return null;
            }
 
        }

        /// <summary>
        /// Leaves the request's proxy untouched when ProxyMgr reports NONE or returns no proxy;
        /// otherwise the switch sets either the system default proxy or one built from the user
        /// settings.
        /// </summary>
        private static void AddProxy(ref HttpWebRequest request)
        {
          ProxyMgr.ProxyType proxyType = ProxyMgr.GetProxyType();
          if (proxyType == ProxyMgr.ProxyType.NONE)
          {
            return;
          }
          ProxyMgr.Proxy proxy = ProxyMgr.GetProxy();
          if (proxy == null)
          {
            return;
          }
          switch (proxyType)
          {
            case ProxyMgr.ProxyType.IE_PROXY:
              if (WebRequest.DefaultWebProxy != null)
              {
                request.Proxy = WebRequest.DefaultWebProxy;
              }
              break;
            case ProxyMgr.ProxyType.USER_PROXY:
              {
                WebProxy wp = new WebProxy();
                wp.Address = new Uri("http://" + proxy.Ip + ":"
                  + proxy.Port);

                // Credentials are attached only when a proxy user name is set; with an empty or
                // null user the proxy is used without them.
                if (!String.IsNullOrEmpty(proxy.User))
                {
                  if (mCredential == null)
                  {
                    mCredential = new NetworkCredential(proxy.User, proxy.Password);
                  }
                  request.UseDefaultCredentials = true;
                  wp.UseDefaultCredentials = true;
                  wp.Credentials = mCredential;
                }
                request.Proxy = wp;
              }
              break;
            default:
              break;
           }
          
        }

        /// <summary>
        /// The returned response is open and the caller must dispose it. Any failure in creating
        /// the request or getting the response, including an error status that GetResponse raises
        /// as a WebException, yields null.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url)
        {
            HttpWebRequest httprequest;
            try
            {
              httprequest = (HttpWebRequest)WebRequest.Create(url);
              AddProxy(ref httprequest);
            }
            catch (Exception)
            {
                return null;
            }

            FillHttpHeader(ref httprequest);

            try
            {
                HttpWebResponse httpResponse = (HttpWebResponse)httprequest.GetResponse();
                return httpResponse;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the final status is 200, after following up to four redirects. Creation
        /// errors, network failures and statuses that GetResponse throws on all give false. The
        /// response is disposed here.
        /// </summary>
        public static bool IsUrlValid(string url)
        {
            HttpWebRequest httprequest;
            try
            {
                httprequest = (HttpWebRequest)WebRequest.Create(url);
                FillHttpHeader(ref httprequest);
                AddProxy(ref httprequest);
            }
            catch (Exception)
            {
                return false;
            }
            
            try
            {
                using (HttpWebResponse httpResponse = (HttpWebResponse)httprequest.GetResponse())
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK) {
                      return true;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Same as the single-argument overload, plus an optional Range header.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url, int bytesLeft)
        {
            HttpWebRequest httprequest;
            try
            {
                httprequest = (HttpWebRequest)WebRequest.Create(url);
              FillHttpHeader(ref httprequest);
                AddProxy(ref httprequest);
                // AddRange with a negative value asks for the last bytes of the resource, so
                // bytesLeft = -500 requests the final 500 bytes. Zero or a positive value sends no
                // Range header, so the whole resource is fetched.
                if (bytesLeft < 0)
                {
                    httprequest.AddRange(bytesLeft);
                }
            }
            catch (Exception)
            {
                return null;
            }

            try 
            {
              HttpWebResponse httpResponse = (HttpWebResponse)httprequest.GetResponse();
              return httpResponse;
            } 
            catch (Exception) 
            {
              return null;
            }
        }

        /// <summary>
        /// Shared request settings: at most four redirects, response headers limited to 4 KB, a
        /// 60-second timeout, no keep-alive, and browser-like Accept and language headers.
        /// </summary>
        private static void FillHttpHeader(ref HttpWebRequest request) {
          request.MaximumAutomaticRedirections = 4;
          request.MaximumResponseHeadersLength = 4;
          request.Timeout = 60 * 1000;
          request.KeepAlive = false;
          request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
          request.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.4) Gecko/20100611 Firefox/3.6.4";
          request.Headers.Add("Accept-Language", "zh-cn,zh;q=0.5");
          request.Headers.Add("Accept-Charset", "utf-8;q=0.7,*;q=0.7");
          request.Headers.Add("Cache-Control", "max-age=0");
          var cachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
        }

        /// <summary>
        /// A null url or nvc returns null before any request is made. Otherwise the result is the
        /// reply body decoded as UTF-8, or null on any exception.
        /// </summary>
        public static string GetHttpPostResponseContent(string url, NameValueCollection nvc)
        {
            if (url == null || nvc == null)
            {
                return null;
            }

            HttpWebRequest httprequest;
            try
            {
                httprequest = (HttpWebRequest)WebRequest.Create(url);
                AddProxy(ref httprequest);
            }
            catch (Exception)
            {
                return null;
            }

            FillHttpHeader(ref httprequest);
            httprequest.Method = "POST";
            httprequest.ContentType = "application/x-www-form-urlencoded";

            HttpWebResponse response;

            StringBuilder sb = new StringBuilder();
            // With key "a" holding "1 2" and key "b" holding "x", the body becomes "a=1+2&b=x".
            foreach (string key in nvc.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                string pairValue = nvc[key];
                // '?', '&' and '"' in a value become spaces ("a&b=c" is sent as "a b=c"), then the value
                // is URL-encoded (UTF-8). Keys are appended as they are.
                pairValue = pairValue.Replace('?', ' ');
                pairValue = pairValue.Replace('&', ' ');
                pairValue = pairValue.Replace('\"', ' ');
                sb.Append(string.Format("{0}={1}", key, WebUtility.UrlEncode(pairValue)));
            }

            string postContent = sb.ToString();

            byte[] bytes = Encoding.UTF8.GetBytes(postContent);
            // ContentLength is the UTF-8 byte count, not the character count, and it is set before
            // the request stream is opened.
            httprequest.ContentLength = bytes.Length;

            try
            {
                // An exception from opening or writing the request stream returns null.
                using (Stream stream = httprequest.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                // The nested using blocks close the response, its stream and the reader on return
                // or exception.
                using (response = (HttpWebResponse)httprequest.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    string res = sr.ReadToEnd();
                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


    }
}
