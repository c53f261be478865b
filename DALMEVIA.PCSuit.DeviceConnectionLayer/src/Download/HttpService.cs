/*
 * Wraps HttpWebRequest for the downloader: fetching a page as text, posting form data, probing a
 * remote file's size and range support, and opening a ranged byte stream. GetHttpResponse and
 * GetHttpPostResponseContent pass their requests through FillHttpHeader, which sets browser-like
 * headers, redirect and timeout limits and turns caching off. GetHttpResponseContent and
 * GetRemoteFileInfo are built on GetHttpResponse. Failures are logged through DownloadLog and
 * turned into a null result rather than thrown, except where noted below. The static username and
 * password are read by AddProxy as proxy credentials.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	internal static class HttpService
	{
		/// <summary>
		/// Proxy credentials used by AddProxy; an empty username means the proxy gets no
		/// credentials.
		/// </summary>
		public static string username = "";
		public static string password = "";
		public static string GetHttpResponseContent(string url)
		{
			DownloadLog.D("GetHttpResponseContent" + url);
			string result;
			try
			{
				HttpWebResponse httpResponse = HttpService.GetHttpResponse(url);
				if (httpResponse != null)
				{
					// Takes the charset parameter of Content-Type, e.g. "text/html;
					// charset=gb2312" gives "gb2312"; a missing or unrecognised name falls back to
					// Encoding.Default.
					Regex regex = new Regex("charset=([\\w-\\d]+)", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
					string contentType = httpResponse.ContentType;
					System.Text.Encoding encoding;
					Match match = regex.Match(contentType);
					if (match.Success)
					{
						string value = match.Groups[1].Value;
						try
						{
							encoding = System.Text.Encoding.GetEncoding(value);
						}
						catch (System.Exception)
						{
							encoding = System.Text.Encoding.Default;
						}
					}
					else
					{
						encoding = System.Text.Encoding.Default;
					}
					using (Stream responseStream = httpResponse.GetResponseStream())
					{
						// The whole body is read into memory as one string.
						StreamReader streamReader = new StreamReader(responseStream, encoding);
						string text = streamReader.ReadToEnd();
						DownloadLog.D("readstreadm.read to end return :" + text);
						result = text;
						return result;
					}
				}
				// Reached when GetHttpResponse returned null, that is, when creating or sending
				// the request failed.
				result = null;
			}
			catch (System.Exception ex2)
			{
				DownloadLog.E("Error, exception from request.GetResponse(). #2 error:" + ex2.Message);
				result = null;
			}
			return result;
		}
		private static void AddProxy(ref HttpWebRequest request)
		{
			// Reads the current user's Windows Internet settings. A ProxyEnable of 1 makes the
			// request use the configured ProxyServer, with local addresses bypassed.
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);
			int num = (int)registryKey.GetValue("ProxyEnable");
			if (num == 1)
			{
				string value = (string)registryKey.GetValue("ProxyServer");
				WebProxy webProxy = new WebProxy(value, true);
				if (!HttpService.username.Equals(""))
				{
					webProxy.Credentials = new NetworkCredential(HttpService.username, HttpService.password);
				}
				request.Proxy = webProxy;
			}
		}
		/// <summary>
		/// Sends a GET with the shared headers and returns the response. It returns null if
		/// creating the request or getting the response throws; HTTP error statuses surface as
		/// WebException and so also give null.
		/// </summary>
		public static HttpWebResponse GetHttpResponse(string url)
		{
			DownloadLog.D("Enter GetHttpResponse:" + url);
			HttpWebRequest httpWebRequest;
			try
			{
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				// Uses the process-wide default proxy when one is set.
				if (WebRequest.DefaultWebProxy != null)
				{
					DownloadLog.D("default proxy :" + WebRequest.DefaultWebProxy.ToString());
					httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
				}
			}
			catch (System.Exception ex)
			{
				DownloadLog.E("HttpWebRequest.Create(" + url + ") failed " + ex.Message);
				HttpWebResponse result = null;
				return result;
			}
			HttpService.FillHttpHeader(ref httpWebRequest);
			HttpWebResponse result2;
			try
			{
				result2 = (HttpWebResponse)httpWebRequest.GetResponse();
			}
			catch (System.Exception ex2)
			{
				DownloadLog.E("Error, exception from request.GetResponse(). error:" + ex2.Message);
				HttpWebResponse result = null;
				return result;
			}
			return result2;
		}
		public static HttpWebResponse GetHttpResponse(string url, int bytesLeft)
		{
			DownloadLog.D("Enter GetHttpResponse:" + url);
			HttpWebRequest httpWebRequest;
			try
			{
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				if (WebRequest.DefaultWebProxy != null)
				{
					DownloadLog.D("default proxy :" + WebRequest.DefaultWebProxy.ToString());
					httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
				}
				// A negative value asks only for the last bytes of the resource: AddRange(-500)
				// sends "Range: bytes=-500". Zero or positive values add no Range header.
				if (bytesLeft < 0)
				{
					httpWebRequest.AddRange(bytesLeft);
				}
			}
			catch (System.Exception ex)
			{
				DownloadLog.E("HttpWebRequest.Create(" + url + ") failed " + ex.Message);
				HttpWebResponse result = null;
				return result;
			}
			HttpService.FillHttpHeader(ref httpWebRequest);
			HttpWebResponse result2;
			try
			{
				result2 = (HttpWebResponse)httpWebRequest.GetResponse();
			}
			catch (System.Exception ex2)
			{
				DownloadLog.E("Error, exception from request.GetResponse(). error:" + ex2.Message);
				HttpWebResponse result = null;
				return result;
			}
			return result2;
		}
		private static void FillHttpHeader(ref HttpWebRequest request)
		{
			// MaximumResponseHeadersLength is in kilobytes, so response headers are limited to 4
			// KB; the timeout is 60 seconds.
			request.MaximumAutomaticRedirections = 4;
			request.MaximumResponseHeadersLength = 4;
			request.Timeout = 60000;
			request.KeepAlive = true;
			request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
			request.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.4) Gecko/20100611 Firefox/3.6.4";
			request.Headers.Add("Accept-Language", "zh-cn,zh;q=0.5");
			request.Headers.Add("Accept-Charset", "utf-8;q=0.7,*;q=0.7");
			request.Headers.Add("Cache-Control", "max-age=0");
			// NoCacheNoStore sends every call to the server and keeps the response out of the
			// local cache.
			HttpRequestCachePolicy cachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
			request.CachePolicy = cachePolicy;
		}
		public static string GetHttpPostResponseContent(string url, NameValueCollection nvc)
		{
			string result;
			// A null url or form collection returns null without sending anything.
			if (url == null || nvc == null)
			{
				result = null;
			}
			else
			{
				HttpWebRequest httpWebRequest;
				try
				{
					httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				}
				catch (System.Exception ex)
				{
					DownloadLog.E("HttpWebRequest.Create(" + url + ") failed " + ex.Message);
					result = null;
					return result;
				}
				HttpService.FillHttpHeader(ref httpWebRequest);
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				StringBuilder stringBuilder = new StringBuilder();
				// '?', '&' and '"' are replaced with spaces, then values are URL-encoded (UTF-8).
				// A null value would throw here, outside any try.
				foreach (string text in nvc.Keys)
				{
					// Pairs are joined as key=value with '&', and keys are appended unencoded. For
					// example, {a:"x y", b:"1&2"} becomes "a=x+y&b=1+2".
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append("&");
					}
					string text2 = nvc[text];
					text2 = text2.Replace('?', ' ');
					text2 = text2.Replace('&', ' ');
					text2 = text2.Replace('"', ' ');
					stringBuilder.Append(string.Format("{0}={1}", text, WebUtility.UrlEncode(text2)));
				}
				string s = stringBuilder.ToString();
				// ContentLength must equal the UTF-8 byte count written below, not the character
				// count.
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
				httpWebRequest.ContentLength = (long)bytes.Length;
				// Opening and writing the request stream happen outside the try, so a failure
				// there throws to the caller instead of returning null.
				using (Stream requestStream = httpWebRequest.GetRequestStream())
				{
					requestStream.Write(bytes, 0, bytes.Length);
				}
				try
				{
					using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
					{
						using (Stream responseStream = httpWebResponse.GetResponseStream())
						{
							// The response is always decoded as UTF-8, unlike
							// GetHttpResponseContent, which follows the Content-Type charset.
							StreamReader streamReader = new StreamReader(responseStream, System.Text.Encoding.UTF8);
							result = streamReader.ReadToEnd();
						}
					}
				}
				catch (System.Exception ex2)
				{
					DownloadLog.E("Error, exception from request.GetResponse(). #1 error:" + ex2.Message);
					result = null;
				}
			}
			return result;
		}
		/// <summary>
		/// Probes the url, with the optional tail range from GetHttpResponse, and copies its
		/// content type, last-modified time, length and range support into a RemoteFileInfo. The
		/// open response is kept in HttpResponse.
		/// </summary>
		public static Downloader.RemoteFileInfo GetRemoteFileInfo(string url, int bytesLeft)
		{
			DownloadLog.D("Enter: GetRemoteFileInfo()");
			Downloader.RemoteFileInfo remoteFileInfo = new Downloader.RemoteFileInfo();
			try
			{
				remoteFileInfo.HttpResponse = HttpService.GetHttpResponse(url, bytesLeft);
			}
			catch (System.Exception ex)
			{
				DownloadLog.E(" GetHttpResponse error: " + ex.Message);
				Downloader.RemoteFileInfo result = null;
				return result;
			}
			if (remoteFileInfo.HttpResponse == null)
			{
				DownloadLog.E("remoteFile.HttpResponse == null ");
				return null;
			}
			remoteFileInfo.MimeType = remoteFileInfo.HttpResponse.ContentType;
			remoteFileInfo.LastModified = remoteFileInfo.HttpResponse.LastModified;
			remoteFileInfo.Length = remoteFileInfo.HttpResponse.ContentLength;
			// True only when the Accept-Ranges header is "bytes", ignoring case; a missing header
			// gives false.
			remoteFileInfo.AcceptRanges = (string.Compare(remoteFileInfo.HttpResponse.Headers["Accept-Ranges"], "bytes", true) == 0);
			DownloadLog.D(string.Concat(new object[]
			{
				"remote file info : mimeType:",
				remoteFileInfo.MimeType,
				" length: ",
				remoteFileInfo.Length,
				"acceptRangs:",
				remoteFileInfo.AcceptRanges
			}));
			// ContentLength is -1 when the server sends no length, so unknown-length and empty
			// files both yield null.
			if (remoteFileInfo.Length < 1L)
			{
				DownloadLog.E("Remote file length is less than 1 ");
				return null;
			}
			return remoteFileInfo;
		}
		/// <summary>
		/// Opens a body stream for a byte range with a 30-second timeout and without
		/// FillHttpHeader's headers. Returns null if creating or sending the request fails.
		/// </summary>
		public static Stream CreateStream(string url, long start, long end)
		{
			DownloadLog.D("Enter: CreateStream()");
			HttpWebRequest httpWebRequest = null;
			try
			{
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.Timeout = 30000;
			}
			catch (System.Exception ex)
			{
				DownloadLog.E("Failed to create stream :" + ex.Message);
				Stream result = null;
				return result;
			}
			// A start of 0 requests the whole resource. Otherwise an end of 0 means open-ended,
			// e.g. start 1000 sends "bytes=1000-". Start 1000 with end 1999 sends
			// "bytes=1000-1999", an inclusive range of 1000 bytes.
			if (start != 0L)
			{
				if (end == 0L)
				{
					httpWebRequest.AddRange((int)start);
				}
				else
				{
					httpWebRequest.AddRange((int)start, (int)end);
				}
			}
			WebResponse response;
			try
			{
				response = httpWebRequest.GetResponse();
			}
			catch (System.Exception ex2)
			{
				DownloadLog.E("getresponse failed, erro: " + ex2.Message);
				Stream result = null;
				return result;
			}
			// The caller owns the returned stream and must close it to release the connection.
			return response.GetResponseStream();
		}
	}
}
