/*
 * Resolves one submitted URL into a list of videos by running a queue of cloud commands until it
 * is empty, then reporting the list to its CloudAddressResolver. decodeUrl seeds the queue with a
 * redirect command for Url. Each redirect URL is fetched and posted to the cloud API, and the
 * commands that come back are queued behind the ones already waiting, so pages are handled
 * breadth-first. Final-file and play-page commands add entries to _videoList, and titled part
 * results merge into the video whose title they extend. CallFinishEvent then reports the list, or
 * an error, under SessionId.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CoreUtils.Cloud;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Downloading;


namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// _videoList and _firstCommand are never reset, so a second decodeUrl on the same instance
    /// appends to the earlier videos and keeps the first title and page.
    /// </summary>
    internal class BasicResolverFromCloud
    {
        #region 私有成员变量\常量声明

        private const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline
                                             | RegexOptions.IgnorePatternWhitespace;

        /// <summary>
        /// A title of the form "name_'s_part_N" marks a further part of the video titled "name".
        /// </summary>
        private const string seperateCode = "_'s_part_";
        private const string titlePartern = "<title>(.*)</title>";
        private readonly List<video> _videoList;
        private readonly Queue<Command> commands;
        private CloudAddressResolver _cloudAddressResolver;
        private bool _firstCommand;
        private string _guid;
        private string _title;
        private string _url;
        private string _inter_url; // 用于存储与用户提交的地址相关的那一个页面的URL
        private string _inter_page; // 该页面的全文HTML
        private int sessionId;

        #endregion

        /// <summary>
        /// Defaults are set first and then replaced by the arguments, so the "x" guid only lasts
        /// until Guid is assigned.
        /// </summary>
        public BasicResolverFromCloud(string guid, string url, int sessionId, CloudAddressResolver cloudAddressResolver)
        {
            _videoList = new List<video>();
            commands = new Queue<Command>();
            _firstCommand = true;
            _guid = "x";
            _title = "";
            _url = "";
            _inter_url = "";
            _inter_page = "";

            Guid = guid;
            _url = url;
            SessionId = sessionId;
            _cloudAddressResolver = cloudAddressResolver;
        }

        public int SessionId { get { return sessionId; } set { sessionId = value; } }

        internal CloudAddressResolver CloudAddressResolver { get { return _cloudAddressResolver; } set { _cloudAddressResolver = value; } }

        public string Url { get { return _url; } set { _url = value; } }

        protected string Guid { get { return _guid; } set { _guid = value; } }

        /// <summary>
        /// 分析URL
        /// </summary>
        /// <param name="state">Url地址</param>
        public void decodeUrl(object state)
        {
            // An empty Url returns without raising the finish event, and a null Url throws here.
            if (Url.Equals(""))
                return;

            // The submitted page is seeded as a redirect so it goes through the same fetch-and-ask
            // path as every page the cloud points to.
            var command = new Command((int)Code.PARSING_REDIRECT_PAGES, new[] { Url });
            commands.Enqueue(command);

            // 当指令队列中有指令时
            while (commands.Count > 0)
            {
                // Commands with a code outside the four handled below are dequeued and dropped.
                var cmd = commands.Dequeue();

                if (cmd.code == (int)Code.FINAL_VIDEO_FILE) // 4000
                    FinalUrlCommandProcess(cmd);
                else if (cmd.code == (int)Code.PARSING_REDIRECT_PAGES) // 4001
                {
                    // New commands go behind those already queued: if A yields [4001 B, 4001 C]
                    // and B yields [4000 x], then C is fetched before x is recorded.
                    var cmds = RedirectMultipleProcess(cmd);

                    foreach (var c in cmds)
                    {
                        commands.Enqueue(c);
                        DownloadLog.D("enqueue " + c.code + " " + c.url);
                    }
                }
                else if (cmd.code == (int)Code.FINAL_PLAY_PAGE) // 4002
                    FinalUrlCommandProcess1(cmd);
                else if (cmd.code == (int)Code.PARSING_SKIP_PAGES) // 4003
                    SkipPageCommandProcess(cmd);
            }
            // Runs once the queue drains, whether or not any video was found.
            CallFinishEvent();
        }

        /// <summary>
        /// 执行解析完成事件处理程序
        /// </summary>
        private void CallFinishEvent()
        {
            var args = new ResolveResultArgs {sid = SessionId};

            // RESOLVED needs at least one video; on ERROR, videoList is left unset.
            if (_videoList != null && _videoList.Count > 0)
            {
                args.videoList = _videoList;
                args.state = ResolveResultArgs.ResolveState.RESOLVED;
            }
            else
                args.state = ResolveResultArgs.ResolveState.ERROR;

            _cloudAddressResolver.CallEventHandler(args);
        }

        /// <summary>
        /// 指令处理：FINAL_PLAY_PAGE ( url = <video content time> )
        /// </summary>
        /// <param name="cmd">指令参数</param>
        private void FinalUrlCommandProcess1(Command cmd)
        {
            // An empty url array still adds a video, with no parts and no title set.
            var v = new video();
            if (cmd.url.Length > 0)
            {
                v.videoParts.Add(cmd.url[0]);
                v.title = cmd.title;
            }

            _videoList.Add(v);
        }

        /// <summary>
        /// 指令处理：FINAL_VIDEO_FILE ( url = <video file url>.mp4 )
        /// </summary>
        /// <param name="cmd">指令参数</param>
        private void FinalUrlCommandProcess(Command cmd)
        {
            var title = cmd.title;
            if (title != null && title.IndexOf(seperateCode) != -1)
            {
                foreach (var v in _videoList)
                {
                    // For "Show_'s_part_2" the base is "Show"; the parts join the first listed
                    // video with exactly that title, and they are dropped if none matches.
                    var baseTitle = title.Substring(0, title.IndexOf(seperateCode));
                    // A listed video with a null title, for example one added by a play page with
                    // no urls, never matches.
                    if (baseTitle.Equals(v.title))
                    {
                        foreach (var partUrl in cmd.url)
                        {
                            v.videoParts.Add(partUrl);
                        }
                        break;
                    }
                }
            }
            else
            {
                var v = new video();
                foreach (var partUrl in cmd.url)
                {
                    v.videoParts.Add(partUrl);
                    // With an empty url array the title stays unset, and no video is added below.
                    v.title = cmd.title;
                }
                // Returns before cmd.url[0] is read below, so an empty command adds nothing.
                if (cmd.url.Length == 0)
                    return;
                v.format = GetVideoType(cmd.url[0]);
                _videoList.Add(v);
            }
        }

        /// <summary>
        /// 获取URL中的视频格式
        /// </summary>
        /// <param name="url">URL字符串</param>
        /// <returns>视频格式字符串</returns>
        private VideoFormat GetVideoType(string url)
        {
            var type = GetKeyWordFromString("(\\.mp4)", url) ?? GetKeyWordFromString("(/mp4/)", url);

            if (type != null)
                return VideoFormat.MP4;

            return VideoFormat.OTHER;
        }

        /// <summary>
        /// 获取匹配正则表达式的字符串
        /// </summary>
        /// <param name="patern">正则表达式字符串</param>
        /// <param name="html">原始字符串</param>
        /// <returns>匹配正则表达式的字符串</returns>
        private string GetKeyWordFromString(string patern, string html)
        {
            // The regex is built on each call, and only group 1 is returned, so each pattern
            // passed in must capture what it wants in its first group.
            var reg = new Regex(patern, options);
            var match = reg.Match(html);
            if (match.Success)
            {
                var group = match.Groups[1];

                return group.Value;
            }
            return null;
        }

        /// <summary>
        /// 跳页指令处理：PARSING_SKIP_PAGES ( url = <page url> )
        /// 二进制跳页
        /// 获取云返回数据，JS 中需提供二进制分析流程
        /// </summary>
        /// <param name="cmd">指令参数</param>
        private void SkipPageCommandProcess(Command cmd)
        {
            // Each URL is fetched and posted to the cloud in turn; no command from these replies
            // enters the queue.
            foreach (var url in cmd.url)
            {
                GetAddressFromJSCloud(url);
            }
        }

        /// <summary>
        /// 从JS云请求解析地址
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <returns>云返回数据</returns>
        private CloudReturnData GetAddressFromJSCloud(string url)
        {
            // Returns null on a failed fetch, a serialization error or a failed call, and
            // otherwise the cloud reply unchanged, which may be null.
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

            return cloudData;
        }

        /// <summary>
        /// 获取标题
        /// </summary>
        /// <param name="content">内容字符串</param>
        /// <returns>标题字符串</returns>
        public virtual string GetTitle(string content)
        {
            // Like BasicResolver.GetTitle, the title must be on one line, and the greedy group
            // runs to the last "</title>" on that line.
            var reg = new Regex(titlePartern, options);

            var match = reg.Match(content);
            if (match.Success)
            {
                var group = match.Groups[1];
                return group.Value;
            }
            return null;
        }

        /// <summary>
        /// 从云返回指令中获取可用地址
        /// </summary>
        /// <param name="cmd">指令参数</param>
        /// <returns>指令数组</returns>
        private Command[] RedirectMultipleProcess(Command cmd)
        {
            // i counts only URLs whose reply was fully parsed, so part numbers follow successful
            // results.
            var lstCmds = new List<Command>();
            var i = 0;

            foreach (var url in cmd.url)
            {
                var sHTML = HttpService.GetHttpResponseContent(url);
                if (sHTML != null)
                {
                    // _firstCommand is a field, so only the first successful fetch of the whole
                    // resolution supplies _title, _inter_url and _inter_page.
                    if (_firstCommand)
                    {
                        _firstCommand = false;
                        _title = GetTitle(sHTML);
                        _inter_url = url;
                        _inter_page = sHTML;
                    }
                    var cloudParam = new CloudParamter {url = url, content = sHTML, guid = Guid};

                    string sJson;

                    try
                    {
                        sJson = JsonConvert.SerializeObject(cloudParam);
                    }
                    catch (Exception)
                    {
                        // A URL that cannot be serialized is skipped and does not advance i.
                        continue;
                    }
                    CloudReturnData cloudData;

                    try
                    {
                        cloudData = CloudApi.CallCloudAPI("video.videoServerApi", false, sJson);
                        // A null reply throws at ToString, and the catch below then skips that
                        // URL.
                        DownloadLog.D(cloudData.ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    ReturnParameter cloudReturn;

                    try
                    {
                        // If parsing fails partway through, commands already added stay in the
                        // list, but i is not advanced for this URL.
                        cloudReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<ReturnParameter>(cloudData.data.ToString());

                        foreach (var nextCmd in cloudReturn.commands)
                        {
                            // Without a title on the redirect command, reply titles are kept as
                            // the cloud sent them.
                            if (cmd.title != null)
                            {
                                // i counts only urls whose reply was used, so part numbers follow
                                // successful results. For example, if url 1 fails, urls 0 and 2
                                // give "t" and "t_'s_part_1".
                                if (i == 0)
                                    nextCmd.title = cmd.title;
                                else
                                    nextCmd.title = cmd.title + seperateCode + i;
                            }
                            lstCmds.Add(nextCmd);

                            DownloadLog.D(nextCmd.code.ToString());

                            foreach (var nextUrl in nextCmd.url)
                            {
                                DownloadLog.D(nextUrl);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        DownloadLog.D("Enter GetAddressAsync(" + e + ")");

                        continue;
                    }
                    i++;
                }
            }
            // An empty array means no URL gave usable commands, and decodeUrl then simply enqueues
            // nothing.
            return lstCmds.ToArray();
        }
    }
}
