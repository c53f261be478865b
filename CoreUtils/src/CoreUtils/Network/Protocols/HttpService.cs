using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CoreUtils.Common;
using CoreUtils.Network.Utilitis;
using DALMEVIA.PCSuit.Downloading;

namespace CoreUtils.Network.Protocols
{
    /// <summary>
    /// Extra request headers for a download (DownloadManager.AddTask with properties).
    /// </summary>
    public class HttpProperty
    {
        public string Referer;
        public string UserAgent;
    }

    /// <summary>
    /// HTTP GET/POST helpers for the whole program. Joined from the partial copies in
    /// DALMEVIA.PCSuit.DeviceConnectionLayer (Download/HttpService.cs) and Video (Video/HttpService.cs); every request goes through
    /// the proxy the settings give (ProxyMgr).
    /// </summary>
    public static class HttpService
    {
        private static NetworkCredential mCredential = null;

        /// <summary>
        /// The user proxy from the settings; with no proxy the request keeps the system default.
        /// </summary>
        private static void AddProxy(ref HttpWebRequest request)
        {
            if (ProxyMgr.GetProxyType() != ProxyMgr.ProxyType.USER_PROXY)
            {
                return;
            }
            ProxyMgr.Proxy proxy = ProxyMgr.GetProxy();
            if (proxy != null)
            {
                request.Proxy = CreateWebProxy(proxy);
            }
        }

        private static WebProxy CreateWebProxy(ProxyMgr.Proxy proxy)
        {
            WebProxy wp = new WebProxy();
            wp.Address = new Uri("http://" + proxy.Ip + ":" + proxy.Port);
            if (proxy.CredentialNeeded())
            {
                if (mCredential == null || mCredential.UserName != proxy.User)
                {
                    mCredential = new NetworkCredential(proxy.User, proxy.Password);
                }
                wp.Credentials = mCredential;
            }
            return wp;
        }

        private static void FillHttpHeader(ref HttpWebRequest request)
        {
            request.MaximumAutomaticRedirections = 4;
            request.MaximumResponseHeadersLength = 4;
            request.Timeout = 60 * 1000;
            request.KeepAlive = false;
            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            request.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.4) Gecko/20100611 Firefox/3.6.4";
            request.Headers.Add("Accept-Language", "zh-cn,zh;q=0.5");
            request.Headers.Add("Accept-Charset", "utf-8;q=0.7,*;q=0.7");
            request.Headers.Add("Cache-Control", "max-age=0");
            request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
        }

        /// <summary>
        /// A negative bytesLeft asks for the last that-many bytes ("Range: bytes=-n"). Mono's
        /// AddRange writes a negative value as "bytes=0-n" (the first bytes), so the header is set
        /// as .NET's AddRange writes it.
        /// </summary>
        private static void AddSuffixRange(HttpWebRequest request, int bytesLeft)
        {
            typeof(WebHeaderCollection).GetMethod("ChangeInternal", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(request.Headers, new object[] { "Range", "bytes=" + bytesLeft });
        }

        private static HttpWebRequest CreateRequest(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            FillHttpHeader(ref request);
            AddProxy(ref request);
            return request;
        }

        /// <summary>
        /// Returns the response or null on any failure; the caller disposes it.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url)
        {
            return GetHttpResponse(url, 0);
        }

        /// <summary>
        /// Only a negative bytesLeft adds a Range header: it asks for the last that-many bytes.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url, int bytesLeft)
        {
            try
            {
                HttpWebRequest request = CreateRequest(url);
                if (bytesLeft < 0)
                {
                    AddSuffixRange(request, bytesLeft);
                }
                return (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpResponse(" + url + ") failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A request with the given method (e.g. "HEAD"); null on any failure.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url, string method)
        {
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = method;
                return (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpResponse(" + url + ", " + method + ") failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// GET, or POST of the form values, with extra headers. An error status still returns its
        /// response; the body is left unread.
        /// </summary>
        private static HttpWebResponse Send(string url, bool isPost, NameValueCollection values, WebHeaderCollection headers)
        {
            HttpWebRequest request = CreateRequest(url);
            if (headers != null)
            {
                foreach (string key in headers.AllKeys)
                {
                    request.Headers[key] = headers[key];
                }
            }
            if (isPost)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] bytes = Encoding.UTF8.GetBytes(values != null ? BuildPostContent(values) : string.Empty);
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException wex)
            {
                HttpWebResponse response = wex.Response as HttpWebResponse;
                if (response == null)
                {
                    throw;
                }
                return response;
            }
        }

        /// <summary>
        /// GET, or POST of the form values, with extra headers; the body comes back as UTF-8 text
        /// in response (null on failure). An error status still returns its response and body.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(string url, bool isPost, NameValueCollection values,
            WebHeaderCollection headers, out string response)
        {
            response = null;
            try
            {
                HttpWebResponse httpResponse = Send(url, isPost, values, headers);
                response = GetHttpResult(httpResponse);
                return httpResponse;
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpResponse(" + url + ") failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The status of a GET; an error status is returned too. Other failures throw.
        /// </summary>
        public static HttpStatusCode GetHttpResponseStatus(string url)
        {
            HttpWebRequest request = CreateRequest(url);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode;
                }
            }
            catch (WebException wex)
            {
                HttpWebResponse response = wex.Response as HttpWebResponse;
                if (response == null)
                {
                    throw;
                }
                HttpStatusCode status = response.StatusCode;
                response.Close();
                return status;
            }
        }

        /// <summary>
        /// Downloads a page and decodes it with the charset the server reports (Encoding.Default
        /// when none or unknown). Null when the request fails.
        /// </summary>
        public static string GetHttpResponseContent(string url)
        {
            return GetHttpResponseContent(url, null);
        }

        /// <summary>
        /// Like GetHttpResponseContent(url), but decodes with the given charset when it is known.
        /// </summary>
        public static string GetHttpResponseContent(string url, string charset)
        {
            try
            {
                using (HttpWebResponse response = GetHttpResponse(url))
                {
                    if (response == null)
                    {
                        return null;
                    }
                    Encoding encoding = null;
                    if (!string.IsNullOrEmpty(charset))
                    {
                        encoding = GetEncoding(charset);
                    }
                    if (encoding == null)
                    {
                        Match match = Regex.Match(response.ContentType ?? string.Empty, @"charset=([\w-\d]+)", RegexOptions.IgnoreCase);
                        encoding = match.Success ? GetEncoding(match.Groups[1].Value) : null;
                    }
                    using (Stream stream = response.GetResponseStream())
                    using (StreamReader sr = new StreamReader(stream, encoding ?? Encoding.Default))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpResponseContent(" + url + ") failed: " + ex.Message);
                return null;
            }
        }

        private static Encoding GetEncoding(string name)
        {
            try
            {
                return Encoding.GetEncoding(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// '?', '&' and '"' in a value become spaces; the value is then URL-encoded (UTF-8).
        /// </summary>
        private static string BuildPostContent(NameValueCollection nvc)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in nvc.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                string value = nvc[key] ?? string.Empty;
                value = value.Replace('?', ' ').Replace('&', ' ').Replace('"', ' ');
                sb.Append(string.Format("{0}={1}", key, WebUtility.UrlEncode(value)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Posts the form values and hands back the response (ref, body unread: GetHttpResult reads
        /// it) and its headers; null on failure.
        /// </summary>
        public static WebHeaderCollection GetHttpPostHeader(string url, NameValueCollection nvc, ref HttpWebResponse response)
        {
            try
            {
                response = Send(url, true, nvc, null);
                return response.Headers;
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpPostHeader(" + url + ") failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads a response body as UTF-8 text and closes it.
        /// </summary>
        public static string GetHttpResult(HttpWebResponse response)
        {
            if (response == null)
            {
                return null;
            }
            try
            {
                using (Stream stream = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                DownloadLog.E("GetHttpResult failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Uploads a file as multipart/form-data; returns the number the server answers, or the
        /// HTTP status code when the answer is no number.
        /// </summary>
        public static int UploadFileEx(string uploadFile, string url)
        {
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = CreateRequest(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\""
                + Path.GetFileName(uploadFile) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] tail = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
            using (FileStream file = new FileStream(uploadFile, FileMode.Open, FileAccess.Read))
            {
                request.ContentLength = head.Length + file.Length + tail.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(head, 0, head.Length);
                    file.CopyTo(stream);
                    stream.Write(tail, 0, tail.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                string body = GetHttpResult(response);
                int result;
                return int.TryParse((body ?? string.Empty).Trim(), out result) ? result : (int)response.StatusCode;
            }
        }

        public static Downloader.RemoteFileInfo GetRemoteFileInfo(string url, int bytesLeft)
        {
            return GetRemoteFileInfo(url, bytesLeft, null);
        }

        /// <summary>
        /// Opens the resource and reads its type, length, date and range support. Null when the
        /// request fails or the length is unknown or empty.
        /// </summary>
        public static Downloader.RemoteFileInfo GetRemoteFileInfo(string url, int bytesLeft, HttpProperty property)
        {
            DownloadLog.D("Enter: GetRemoteFileInfo()");
            Downloader.RemoteFileInfo remoteFileInfo = new Downloader.RemoteFileInfo();
            try
            {
                HttpWebRequest request = CreateRequest(url);
                if (property != null)
                {
                    if (property.Referer != null)
                    {
                        request.Referer = property.Referer;
                    }
                    if (property.UserAgent != null)
                    {
                        request.UserAgent = property.UserAgent;
                    }
                }
                if (bytesLeft < 0)
                {
                    AddSuffixRange(request, bytesLeft);
                }
                remoteFileInfo.HttpResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                DownloadLog.E(" GetHttpResponse error: " + ex.Message);
                return null;
            }
            remoteFileInfo.MimeType = remoteFileInfo.HttpResponse.ContentType;
            remoteFileInfo.LastModified = remoteFileInfo.HttpResponse.LastModified;
            remoteFileInfo.Length = remoteFileInfo.HttpResponse.ContentLength;
            remoteFileInfo.AcceptRanges = string.Compare(remoteFileInfo.HttpResponse.Headers["Accept-Ranges"], "bytes", true) == 0;
            remoteFileInfo.GzipContent = string.Compare(remoteFileInfo.HttpResponse.ContentEncoding, "gzip", true) == 0;
            if (remoteFileInfo.Length < 1L)
            {
                DownloadLog.E("Remote file length is less than 1 ");
                return null;
            }
            return remoteFileInfo;
        }

        /// <summary>
        /// A stream over bytes start..end (end 0: to the end; start 0: the whole resource).
        /// </summary>
        public static Stream CreateStream(string url, long start, long end)
        {
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Timeout = 30000;
                if (start != 0L)
                {
                    if (end == 0L)
                    {
                        request.AddRange(start);
                    }
                    else
                    {
                        request.AddRange(start, end);
                    }
                }
                return request.GetResponse().GetResponseStream();
            }
            catch (Exception ex)
            {
                DownloadLog.E("Failed to create stream :" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// True when the program's server answers through the given proxy (any HTTP status).
        /// </summary>
        public static bool IsValidProxy(ProxyMgr.Proxy proxy)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CoreUtils.Cloud.CloudApi.SERVER_HTTP_URL);
                FillHttpHeader(ref request);
                request.Timeout = 10 * 1000;
                request.Proxy = CreateWebProxy(proxy);
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException wex)
            {
                return wex.Response is HttpWebResponse;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
