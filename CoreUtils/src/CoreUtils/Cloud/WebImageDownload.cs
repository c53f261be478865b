/*
 * Downloads a URL's bytes on a new thread: the static GetImage stores the url and callback in an
 * instance, and that instance's ProcessRequest fetches the whole response body and passes it to
 * the callback.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;

namespace CoreUtils.Cloud {
	public class WebImageDownload {
		public delegate void DoneCallback(byte[] data);

		DoneCallback callback;
		string url;

		public WebImageDownload(string url, DoneCallback callback) {
			this.url = url;
			this.callback = callback;
		}

		void ProcessRequest(){
			byte[] data;
			try {
				data = GetImage(url);
			} catch (WebException) {
				// Web or stream failures end the thread quietly and skip the callback, so the
				// caller gets no signal at all.
				return;
			} catch (IOException) {
				return;
			}
			// Runs on the worker thread, not the caller's.
			callback.Invoke(data);
		}

		public static void GetImage(string url, DoneCallback callback){
			WebImageDownload web = new WebImageDownload(url, callback);
			Thread process = new Thread(new ThreadStart(web.ProcessRequest));
			process.Start();
		}

		static byte[] GetImage(string path) {
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(path);

			using(HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse()) {
				using(Stream reader = response.GetResponseStream()) {
					using(MemoryStream buffer = new MemoryStream()) {
						reader.CopyTo(buffer);
						return buffer.ToArray();
					}
				}
			}
		}

		//定义公用的http
		public static string GetPath(string PartUrl){
			string path = "http://203.0.113.10/auth/api";
			// Drops the text from the last '/' onward and the first character of PartUrl, then
			// joins the two.
			int index = path.LastIndexOf('/');
			path = path.Substring(0,index);
			path = path + PartUrl.Substring(1,PartUrl.Length-1);
			return path;
		}
	}
}
