/*
 * Resolves a submitted page URL into a downloadable address by fetching pages and posting each one
 * to the cloud API "video.videoServerApi", which answers with numbered commands. GetAddress runs
 * this on the caller's thread. GetAddressAsync stores the URL in _url and runs CloudResolveThread
 * on a background thread, which reports through EventListener. Both paths go through
 * GetAddressFromCloud, which also sets FileName from the first page's title, so GetTitle() only
 * has a value after a resolution has run. Subclasses choose their URLs through IsMatch and may
 * take over failure handling through PostResolveError.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using CoreUtils.Cloud;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Downloading;

namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// Fields such as _url, _realUrl and FileName are written during a resolution and read by later
    /// calls and listeners, so one instance holds the state of its latest run.
    /// </summary>
    internal abstract class BasicResolver : IResolver
    {
        #region 私有成员变量\常量声明

        /// <summary>
        /// 模块名
        /// </summary>
        protected const string ModuleName = "BasicResolverFromCloudUseDll";

        /// <summary>
        /// 正则表达式选项
        /// </summary>
        protected const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline
                                               | RegexOptions.IgnorePatternWhitespace;

        /// <summary>
        /// 标题模式
        /// </summary>
        protected const string _titlePartern = "<title>(.*)</title>";

        /// <summary>
        /// 字符集模式
        /// </summary>
        protected string _charsetPatern;

        /// <summary>
        /// 云服务器URL
        /// </summary>
        protected string _cloudServerUrl;

        /// <summary>
        /// 事件监听器
        /// </summary>
        public EventHandler<ResolverArgs> EventListener;

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName;

        /// <summary>
        /// GUID
        /// </summary>
        protected string _guid;

        /// <summary>
        /// 主线程
        /// </summary>
        private Thread _mainThread;

        /// <summary>
        /// The real URL
        /// </summary>
        protected string _realUrl;

        /// <summary>
        /// 标题字符串对应的正则表达式
        /// </summary>
        protected Regex _regTitle;

        /// <summary>
        /// Url对应的正则表达式
        /// </summary>
        protected Regex _regUrl;

        /// <summary>
        /// Url
        /// </summary>
        protected string _url;

        /// <summary>
        /// 网址模式
        /// </summary>
        protected string _urlPatern;

        #endregion

        #region Implementation of IResolver

        /// <summary>
        /// 是否匹配
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <returns>匹配返回true, 否则false</returns>
        public abstract bool IsMatch(string url);

        /// <summary>
        /// 发布解析错误
        /// </summary>
        /// <param name="err">错误代码</param>
        /// <returns>发布成功返回true, 否则false</returns>
        protected abstract bool PostResolveError(string err);

        #endregion

        /// <summary>
        /// 获取标题
        /// </summary>
        /// <returns>标题字符串</returns>
        public string GetTitle()
        {
            // Returns the title taken from the first page of the last resolution: null before any
            // run, or when that page had no title tag.
            return FileName;
        }

        /// <summary>
        /// 设置GUID
        /// </summary>
        /// <param name="id">GUID字符串</param>
        public void SetGuid(string id)
        {
            // The id is copied into every CloudParamter sent afterwards, so it must be set before
            // GetAddress or GetAddressAsync to take effect.
            _guid = id;
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        /// <param name="origURL">原始URL</param>
        /// <returns>地址字符串数组</returns>
        public string[] GetAddress(string origURL)
        {
            LogEx.TRACE(ModuleName, "Enter GetAddress(" + origURL + ")");

            return GetAddressFromCloud(origURL);
        }

        /// <summary>
        /// 获取标题
        /// </summary>
        /// <param name="content">内容字符串</param>
        /// <returns>标题字符串</returns>
        public virtual string GetTitle(string content)
        {
            // IgnoreCase lets "<TITLE>" match, but without Singleline the title must sit on one
            // line; the greedy group on "<title>a</title><title>b</title>" gives
            // "a</title><title>b".
            _regTitle = new Regex(_titlePartern, options);

            var match = _regTitle.Match(content);
            if (match.Success)
            {
                var group = match.Groups[1];

                return group.Value;
            }
            // No title tag gives null, which GetAddressFromCloud then stores in FileName.
            return null;
        }

        /// <summary>
        /// 分析命令
        /// </summary>
        /// <param name="urls">URL地址数组</param>
        private void ParseCommand(string[] urls)
        {
            // URLs are handled in order; a failed fetch, serialization or call for one is logged
            // and returns null, and the loop moves on to the next.
            foreach (var url in urls)
            {
                GetAddressFromJSCloud(url);
            }
        }

        /// <summary>
        /// 从JS云解析出地址
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <returns>云返回数据</returns>
        private CloudReturnData GetAddressFromJSCloud(string url)
        {
            // Builds the same request as GetAddressFromCloud: the URL, the fetched page and _guid,
            // serialized to JSON and passed to the cloud call. It returns null on a failed fetch
            // or a caught exception, and otherwise whatever CallCloudAPI returns, which may be
            // null.
            string content = null;
            content = HttpService.GetHttpResponseContent(url);
            if (content == null)
            {
                DownloadLog.E("httpService.GetHttpResponseContent(" + url + ") failed");

                return null;
            }

            var cloudParam = new CloudParamter {url = url, content = content, guid = _guid};
            string data;
            try
            {
                data = JsonConvert.SerializeObject(cloudParam);
            }
            catch (Exception)
            {
                DownloadLog.E("serialize cloud paramter failed");

                return null;
            }

            try
            {
                return CloudApi.CallCloudAPI("video.videoServerApi", false, data);
            }
            catch (Exception)
            {
                DownloadLog.E("CallCloudAPI failed");

                return null;
            }
        }

        /// <summary>
        /// 从云服务器获取地址
        /// </summary>
        /// <param name="origURL">原始URL</param>
        /// <returns>地址字符串数组</returns>
        private string[] GetAddressFromCloud(string origURL)
        {
            // Works one page per pass: fetch url, send it with its content to the cloud, apply the
            // returned commands in order, and repeat until a 4000 or 4002 command sets state. For
            // example, page A answers [4001 B], so url becomes B and A's title stays in FileName;
            // B answers [4000 x.mp4, y.mp4] and both addresses are returned.
            var url = origURL;
            var content = "";
            var state = 0;
            var lastCode = 0;
            string[] ret = null;

            ReturnParameter param;
            // Each fetched URL is recorded. A redirect back to a seen page, or a reply with no
            // redirect and no final command (which leaves url unchanged), then ends with null
            // instead of looping forever.
            var visited = new HashSet<string>();
            do
            {
                if (!visited.Add(url))
                {
                    DownloadLog.E("cloud returned no final address for " + origURL);
                    return null;
                }

                // A null page means the fetch failed, and the whole resolution gives up rather
                // than asking the cloud about an empty page.
                content = HttpService.GetHttpResponseContent(url);
                if (content == null)
                {
                    DownloadLog.E("httpService.GetHttpResponseContent(" + origURL + ") failed");
                    return null;
                }

                // lastCode is 0 only before any command has been read, so the title comes from the
                // first page the user submitted, not from a redirect target.
                if (lastCode == 0)
                    FileName = GetTitle(content);

                var cloudParam = new CloudParamter {url = url, content = content, guid = _guid};
                string data;
                try
                {
                    data = JsonConvert.SerializeObject(cloudParam);
                }
                catch (Exception)
                {
                    DownloadLog.E("serialize cloud paramter failed");

                    return null;
                }

                CloudReturnData cloudData;
                try
                {
                    cloudData = CloudApi.CallCloudAPI("video.videoServerApi", false, data);
                }
                catch (Exception)
                {
                    DownloadLog.E("CallCloudAPI failed");

                    return null;
                }

                // Returning here keeps cloudData.data from being read on a null reply.
                if (cloudData == null)
                {
                    DownloadLog.E("CloudApi.CallCloudAPI( API_VIDEO_ADDRESS failed");

                    return null;
                }

                try
                {
                    // The reply's data is turned back into text and parsed as ReturnParameter; any
                    // exception here, such as null data or a null commands list, ends the
                    // resolution with null.
                    param = Newtonsoft.Json.JsonConvert.DeserializeObject<ReturnParameter>(cloudData.data.ToString());
                    foreach (var cmd in param.commands)
                    {
                        // lastCode holds the last command code seen, which is why the title is
                        // taken only on the first pass.
                        lastCode = cmd.code;
                        // All commands in one reply are applied, even after a final one, so a
                        // later 4001 still changes url and, with both final codes in one reply,
                        // the last one's addresses win.
                        if (lastCode == (int) Code.PARSING_SKIP_PAGES) // 4003
                            ParseCommand(cmd.url);
                        else if (lastCode == (int) Code.FINAL_VIDEO_FILE) // 4000
                        {
                            state = lastCode;
                            ret = cmd.url;
                        }
                        else if (lastCode == (int) Code.PARSING_REDIRECT_PAGES) // 4001
                            url = cmd.url[0];
                        else if (lastCode == (int) Code.FINAL_PLAY_PAGE) // 4002
                        {
                            // A play page keeps only its first URL; an empty url array leaves ret
                            // as an empty array, which callers see as having no address.
                            state = lastCode;
                            var list = new List<string>();
                            if (cmd.url.Length > 0)
                                list.Add(cmd.url[0]);
                            ret = list.ToArray();
                        }
                    }
                }
                catch (Exception e)
                {
                    DownloadLog.E("JsonConvert.DeserializeObject error: " + e.Message);

                    return null;
                }
            } while (state != (int) Code.FINAL_VIDEO_FILE && state != (int) Code.FINAL_PLAY_PAGE);

            // Reached only after a final command, so ret is non-null here but may be empty.
            return ret;
        }

        /// <summary>
        /// 异步获取地址
        /// </summary>
        /// <param name="origURL">原始URL</param>
        public void GetAddressAsync(string origURL)
        {
            DownloadLog.D("Enter GetAddressAsync(" + origURL + ")");
            // The background thread reads _url when it runs, so the URL is stored before the
            // thread is created and started.
            _url = origURL;
            ThreadStart threadStart = CloudResolveThread;
            _mainThread = new Thread(threadStart);
            // As a background thread it does not keep the process alive after the foreground
            // threads end.
            _mainThread.IsBackground = true;
            _mainThread.Start();
        }

        /// <summary>
        /// 当解析错误时调用
        /// </summary>
        /// <param name="err">错误代码</param>
        private void OnCloudResolveError(string err)
        {
            DownloadLog.E("GetAddressFromCloud failed");

            // The error text goes to listeners in error; no address is set on these args.
            var args = new ResolverArgs
                               {state = ResolverArgs.ResolvingState.ERROR, error = err};

            // With no listener attached the failure is only logged.
            if (EventListener != null)
                EventListener(this, args);
        }

        /// <summary>
        /// 当解析完成时调用
        /// </summary>
        private void OnResolveFinished()
        {
            DownloadLog.D("Enter OnResolveFinished");

            var args = new ResolverArgs
                               {state = ResolverArgs.ResolvingState.GET_RESULT, address = _realUrl};

            if (EventListener != null)
                EventListener(this, args);
        }

        /// <summary>
        /// 云解析线程函数
        /// </summary>
        protected void CloudResolveThread()
        {
            var addresses = GetAddressFromCloud(_url);
            // Only the first address is reported; a null or empty result counts as failure.
            _realUrl = addresses != null && addresses.Length > 0 ? addresses[0] : null;

            if (_realUrl == null)
            {
                // The subclass gets the first chance to handle the failure; a true result stops
                // the ERROR event from being raised.
                if (PostResolveError(null))
                    return;

                OnCloudResolveError("failed to open the original url");

                return;
            }

            // Skipping the call when nobody listens also skips its log line.
            if (EventListener != null)
                OnResolveFinished();

            return;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected BasicResolver()
        {
            // _guid starts as "x" and goes with every cloud request until SetGuid replaces it.
            _charsetPatern = @"charset=""(\w+)""";
            _cloudServerUrl = "http://localhost:8080/videoServer/videoServer";
            _guid = "x";
        }
    }
}
