/*
 * Turns one page address into downloadable video addresses by running a queue of download
 * commands: pages are fetched, handed to a lazily loaded path parser, and the commands it returns
 * are fed back into the queue until it is empty. Then a resolve result for the session is raised
 * through the CloudAddressResolver's event handler. Two dictionaries owned by that
 * CloudAddressResolver are shared by every resolver built with it. One maps intermediate addresses
 * back to the page they came from; the other collects parsed addresses per original page as
 * VideoDownloaded records. Info-extraction commands go to a separate queue, which
 * extractInfoAndSend parses and posts to the cloud API.
 */
using System;
using System.Collections.Generic;
using VideoDownloader.Downloader.AddressResolver;
using System.Web;
using System.Text.RegularExpressions;
using Video;
using CoreUtils.Network.Protocols;
using DALMEVIA.PCSuit.Downloading;
using Video.VideoDownloadPathParser;
using CoreUtils.Network.Utilitis;
using VideoDownloader.Downloader;
using Video.VideoParserTemplate;

namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// Keeps per-run state (queues, title, first-page flag), so each instance resolves a single
    /// address through decodeUrl.
    /// </summary>
    class BasicResolverFromCloudUseDll
    {
        /// <summary>
        /// Filled by RESULT and VIDEO_DOWNLOAD_EITHER commands; respondResult reports it as the
        /// outcome.
        /// </summary>
        List<video> _videoList = new List<video>();
        /// <summary>
        /// Both dictionaries are references to the CloudAddressResolver's own instances, so changes
        /// here are visible to every resolver sharing it.
        /// </summary>
        Dictionary<string, VideoDownloaded> _dictOriginalUrl2VideoDownloaded;
        Dictionary<string, string> _dictTranUrl2OriginalUrl;
        const RegexOptions options = RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase;
        /// <summary>
        /// Main work queue; commands returned by _extrace are re-queued here, so a page that leads
        /// to another page gets fetched on a later pass.
        /// </summary>
        Queue<DownloadCommand> DownloadCommands = new Queue<DownloadCommand>();
        Queue<DownloadCommand> ExtractInfoCommands = new Queue<DownloadCommand>();

        CloudAddressResolver _cloudAddressResolver;
        /// <summary>
        /// Only the first page fetched successfully sets _title, which AddToDict copies into new
        /// records.
        /// </summary>
        bool _firstDownloadCommand = true;

        public int SessionId { get; set; }
        internal CloudAddressResolver CloudAddressResolver { get { return _cloudAddressResolver; } set { _cloudAddressResolver = value; } }
        /// <summary>
        /// Suffix joining a parent title to a part index, e.g. "Clip_'s_part_2"; downloadC splits
        /// on it to merge parts.
        /// </summary>
        const string seperateCode = "_'s_part_";

        string _guid = "x";
        string _title = "";
        string _url = "";
        const string titlePartern = @"<title>(.*)</title>";
        /// <summary>
        /// Placed before each serialized info pair in the content sent by sendVideoInfo.
        /// </summary>
        const string VideoInfoSeperateCode = "--next-info--";

        public BasicResolverFromCloudUseDll(string guid, string url, int sessionId, CloudAddressResolver cloudAddressResolver)
        {
            Guid = guid;
            Url = url;
            SessionId = sessionId;
            _cloudAddressResolver = cloudAddressResolver;
            // The dictionaries are created on the shared resolver before they are cached, so all
            // resolvers end up holding the same instances.
            if (CloudAddressResolver.DictOriginalUrl2VideoDownloaded == null)
                CloudAddressResolver.DictOriginalUrl2VideoDownloaded = new Dictionary<string, VideoDownloaded>();
            if (CloudAddressResolver.DictTranUrl2OriginalUrl == null)
                CloudAddressResolver.DictTranUrl2OriginalUrl = new Dictionary<string, string>();
            _dictOriginalUrl2VideoDownloaded = CloudAddressResolver.DictOriginalUrl2VideoDownloaded;
            _dictTranUrl2OriginalUrl = CloudAddressResolver.DictTranUrl2OriginalUrl;
        }


        public string Url { get { return _url; } set { _url = value; } }
        protected string Guid { get { return _guid; } set { _guid = value; } }

        /// <summary>
        /// Processes the queue in FIFO order until it is empty, then reports once. An empty Url
        /// returns at once, and no result event is raised.
        /// </summary>
        public void decodeUrl(object state)
        {
            if (Url.Equals("")) return;

            DownloadCommand startCommand = new DownloadCommand(DownloadCommandCode.VIDEO_DOWNLOAD_BACK, new string[] { Url });
            DownloadCommands.Enqueue(startCommand);

            while (DownloadCommands.Count > 0)
            {
                DownloadCommand dc = DownloadCommands.Dequeue();

                if (dc.code == DownloadCommandCode.RESULT)
                {
                    downloadC(dc);
                }
                else if (dc.code == DownloadCommandCode.VIDEO_DOWNLOAD_BACK)
                {
                    // Info-extraction commands are diverted to their own queue, and everything
                    // else is re-queued for later passes.
                    DownloadCommand[] cs = _extrace(dc);
                    foreach (DownloadCommand c in cs)
                    {
                        if (c.code != DownloadCommandCode.VIDEO_INFO_EXTRACT)
                            DownloadCommands.Enqueue(c);
                        else
                            ExtractInfoCommands.Enqueue(c);
                    }
                }
                else if (dc.code == DownloadCommandCode.VIDEO_DOWNLOAD_EITHER)
                {
                    newV(dc);
                }
                else if (dc.code == DownloadCommandCode.VIDEO_DOWNLOAD_BACK_NO_REPLY)
                {
                    BackRefresh(dc);
                }
                else if (dc.code == DownloadCommandCode.VIDEO_INFO_EXTRACT)
                {
                    ExtractInfoCommands.Enqueue(dc);
                    DownloadLog.D("enqueue " + dc.code + " " + dc.Url);
                }
            }
            // Runs only after every queued command, including ones added during the loop, has been
            // handled.
            respondResult();
        }

        /// <summary>
        /// Each info command's Url array is read as query URL, content id and two ids, so it must
        /// hold at least four entries. When no parser can be loaded, the commands are still
        /// dequeued and are dropped.
        /// </summary>
        private void extractInfoAndSend()
        {
            if (VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.VideoInfoParser1 == null)
                VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.LoadVideoParser();
            Video.IVideoInfoParser p = VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.VideoInfoParser1;
            while (ExtractInfoCommands.Count > 0)
            {
                DownloadCommand c = ExtractInfoCommands.Dequeue();
                string Query_url = c.Url[0];
                string ContentID = c.Url[1];
                string ori_id1 = c.Url[2];
                string ori_id2 = c.Url[3];
                if (p != null)
                {
                    List<InfoPair> InfoPareList;
                    // The parser is a static shared by all resolvers, so parsing and sending
                    // happen under its lock.
                    lock (p)
                    {
                        InfoPareList = p.ParseInfo(Query_url, ContentID);
                        if (InfoPareList != null)
                        {
                            // The query URL and both ids are appended as extra pairs so the cloud
                            // side gets them with the parsed info.
                            InfoPareList.Add(new InfoPair("query_url", new List<string>(), new List<string> { Query_url }));
                            InfoPareList.Add(new InfoPair("ori_id1", new List<string>(), new List<string> { ori_id1 }));
                            InfoPareList.Add(new InfoPair("ori_id2", new List<string>(), new List<string> { ori_id2 }));
                            sendVideoInfo(InfoPareList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one string of pairs. For example, pairs (a,[1]) and (b,[2,3]) become
        /// "--next-info--name=aresult=1--next-info--name=bresult=23", with results concatenated and
        /// no separator between name and "result=". Serialization or call failures are only logged,
        /// and the call's return value is not used.
        /// </summary>
        private void sendVideoInfo(List<InfoPair> InfoPareList)
        {
            if (InfoPareList != null && InfoPareList.Count > 0)
            {
                string content = "";
                foreach (InfoPair ip in InfoPareList)
                {
                    string vContent = "name=" + ip.Name;
                    vContent += "result=";
                    foreach (string r in ip.Result)
                    {
                        vContent += r;
                    }

                    content = content + VideoInfoSeperateCode + vContent;
                }

                CloudParamter parm = new CloudParamter();
                parm.url = "VideoInfoList";
                parm.content = content;
                parm.guid = _guid;
                string inputStr = "";
                try
                {
                    inputStr = Newtonsoft.Json.JsonConvert.SerializeObject(parm);
                    CoreUtils.Cloud.CloudApi.CallCloudAPI("video.videoServerApi", false, inputStr);
                }
                catch
                {
                    DownloadLog.E("CallCloudAPI failed");
                }
            }
        }

        /// <summary>
        /// The state is RESOLVED when at least one video was collected; otherwise it is ERROR and
        /// no list is attached.
        /// </summary>
        private void respondResult()
        {
            ResolveResultArgs e = new ResolveResultArgs();
            e.sid = SessionId;
            if (_videoList != null && _videoList.Count > 0)
            {
                e.videoList = _videoList;
                e.state = ResolveResultArgs.ResolveState.RESOLVED;
            }
            else
                e.state = ResolveResultArgs.ResolveState.ERROR;
            _cloudAddressResolver.CallEventHandler(e);
        }


        /// <summary>
        /// Takes only the first address. A command with no addresses still adds a video, with no
        /// parts and no title.
        /// </summary>
        private void newV(DownloadCommand command)
        {
            video video = new video();
            if (command.Url.Length > 0)
            {
                video.videoParts.Add(command.Url[0]);
                video.title = command.Title;
            }
            _videoList.Add(video);
        }

        /// <summary>
        /// Titles carrying the part suffix extend an existing video. Any other title starts a new
        /// video holding all the addresses, with its format taken from the first one.
        /// </summary>
        private void downloadC(DownloadCommand command)

        {
            string title = command.Title;
            if (title != null && title.IndexOf(seperateCode) != -1)
            {
                foreach (video v in _videoList)
                {
                    // Strips the part suffix so "Clip_'s_part_2" matches the video titled "Clip".
                    // The parts are appended to the first video with that exact title. If no such
                    // video exists yet, the addresses are dropped. A video with no title never
                    // matches.
                    string videoTitle = title.Substring(0, title.IndexOf(seperateCode));
                    if (videoTitle.Equals(v.title))
                    {
                        foreach (string url in command.Url)
                            v.videoParts.Add(url);
                        break;
                    }
                }
            }
            else
            {
                video video = new video();
                foreach (string url in command.Url)
                {
                    video.videoParts.Add(url);
                    video.title = command.Title;
                }
                // A command without addresses adds nothing.
                if (command.Url != null && command.Url.Length > 0)
                {
                    video.format = checkMp4Format(command.Url[0]);
                    _videoList.Add(video);
                }
            }
        }

        /// <summary>
        /// Matches case-insensitively anywhere in the address: "x/a.MP4?s=1" and "host/mp4/clip"
        /// both give MP4, and so does ".mp4x".
        /// </summary>
        private VideoFormat checkMp4Format(string url)
        {
            if (match(@"(\.mp4)", url) != null || match(@"(/mp4/)", url) != null)
            {
                return VideoFormat.MP4;
            }
            else
            {
                return VideoFormat.OTHER;
            }
        }
        /// <summary>
        /// Returns the text of the first capture group, or null when the pattern does not match.
        /// Both patterns used here always capture non-empty text, so null means no match.
        /// </summary>
        private string match(string patt, string input)
        {
            Regex reg = new Regex(patt, options);
            Match m = reg.Match(input);
            if (m.Success)
            {
                Group g = m.Groups[1];
                return g.Value;
            }
            return null;
        }

        /// <summary>
        /// Sends each address to the cloud for resolving. The returned data is discarded, so
        /// nothing is added to the queues or the video list.
        /// </summary>
        private void BackRefresh(DownloadCommand dc)
        {
            foreach (string url in dc.Url)
            {
                resolveByCloud(url);
            }
        }

        /// <summary>
        /// 获取页面内容并交给云端接口解析视频(or音频)下载地址
        /// </summary>
        /// <param name="url">要解析的URL</param>
        /// <returns>解析结果；不推荐直接当做另一个方法的参数使用</returns>
        private CoreUtils.Cloud.CloudReturnData resolveByCloud(string url)
        {
            // Returns null after logging when the fetch, the serialization or the cloud call
            // fails, so callers must check for null.
            string cloudContent = null;
            cloudContent = HttpService.GetHttpResponseContent(url);
            if (cloudContent == null)
            {
                DownloadLog.E("httpService.GetHttpResponseContent(" + url + ") failed");
                return null;
            }
            CloudParamter parm = new CloudParamter();
            parm.url = url;
            parm.content = cloudContent;
            parm.guid = _guid;
            string inputStr;
            try
            {
                inputStr = Newtonsoft.Json.JsonConvert.SerializeObject(parm);
            }
            catch (Exception)
            {
                DownloadLog.E("serialize cloud paramter failed");
                return null;
            }
            try
            {
                return CoreUtils.Cloud.CloudApi.CallCloudAPI("video.videoServerApi", false, inputStr);
            }
            catch (Exception)
            {
                DownloadLog.E("CallCloudAPI failed");
                return null;
            }
        }
        /// <summary>
        /// Returns the first title text, or null. Since the options do not let "." cross newlines,
        /// a title split over lines gives null. The greedy group also runs to the last
        /// "&lt;/title&gt;" on the same line.
        /// </summary>
        public virtual string GetTitle(string content)
        {
            Regex reg = new Regex(titlePartern, options);
            Match m = reg.Match(content);
            if (m.Success)
            {
                Group g = m.Groups[1];
                return g.Value;
            }
            return null;
        }

        /// <summary>
        /// Fetches every address in the command and returns the non-info commands the parser
        /// yields, titled after the parent. Addresses whose content is null are skipped without
        /// advancing the part counter.
        /// </summary>
        private DownloadCommand[] _extrace(DownloadCommand dc)
        {
            List<DownloadCommand> dcl = new List<DownloadCommand>();
            int i = 0;
            foreach (string url in dc.Url)
            {
                string content;
                if (url.IndexOf("www.flvcd.com") != -1)
                {
                    // Pages from this host are fetched twice: first to read the declared charset,
                    // then again decoded with it.
                    content = HttpService.GetHttpResponseContent(url);
                    string charset = VideoUtil.getRegexFirstMatch("charset=(.*?)\"", content);
                    content = HttpService.GetHttpResponseContent(url, charset);
                }
                else
                {
                    content = HttpService.GetHttpResponseContent(url);
                }
                if (content != null)
                {
                    if (_firstDownloadCommand)
                    {
                        _firstDownloadCommand = false;
                        _title = GetTitle(content);
                    }
                    try
                    {
                        if (VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.VideoPathParser1 == null)
                            VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.LoadVideoParser();
                        // The path parser is a static loaded on first use and shared across
                        // resolvers.
                        IVideoDownloadPathParser parser = VideoDownloader.Downloader.AddressResolver.VideoModuleLoader.VideoPathParser1;
                        List<DownloadCommand> commands = parser.ParsePath(url, content);

                        foreach (DownloadCommand c in commands)
                        {
                            if (c.code == DownloadCommandCode.VIDEO_INFO_EXTRACT)
                                ExtractInfoCommands.Enqueue(c);
                            else
                            {
                                // The dictionary updates happen before the parent's title is
                                // applied, so NewAddAction sees the title the parser set.
                                switch (c.code)
                                {
                                    case DownloadCommandCode.VIDEO_DOWNLOAD_BACK:
                                        NewAddAction(c, url);
                                        break;
                                    case DownloadCommandCode.VIDEO_DOWNLOAD_ALL:
                                    case DownloadCommandCode.VIDEO_DOWNLOAD_EITHER:
                                        AddToDict(c, url);
                                        break;
                                }
                                // The part index counts fetched addresses, so every command from
                                // the same address gets the same title. For example, with parent
                                // "Clip", commands from the second fetched address become
                                // "Clip_'s_part_1".
                                if (dc.Title != null)
                                {
                                    if (i == 0)
                                        c.Title = dc.Title;
                                    else
                                        c.Title = dc.Title + seperateCode + i;
                                }
                                // Commands added before an exception in this loop stay in the
                                // result, because the catch only skips the rest of that address.
                                dcl.Add(c);
                                DownloadLog.D(c.code + "");
                                foreach (string couurl in c.Url)
                                {
                                    DownloadLog.D(couurl);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        DownloadLog.D("Enter GetAddressAsync(" + e + ")");
                        continue;
                    }
                    // The counter advances only for addresses that were fetched and parsed, so
                    // the first of them keeps the parent title.
                    i++;
                }
            }
            return dcl.ToArray();
        }

        /// <summary>
        /// Files the command's addresses under the original page: the current address is looked up
        /// in the translation map filled by NewAddAction, and is used itself when it has no entry.
        /// c.Url[0] is read, so the command must carry at least one address.
        /// </summary>
        private void AddToDict(DownloadCommand c, string currentUrl)
        {
            string ori_url = null;
            if (_dictTranUrl2OriginalUrl.ContainsKey(currentUrl))
                ori_url = _dictTranUrl2OriginalUrl[currentUrl];
            if (ori_url == null)
                ori_url = currentUrl;
            VideoDownloaded vd;
            if (_dictOriginalUrl2VideoDownloaded.ContainsKey(ori_url))
            {
                vd = _dictOriginalUrl2VideoDownloaded[ori_url];
                // An existing record's format is only filled in while still UNKNOWN, so the first
                // known format wins.
                if (vd.Format == VideoFormat.UNKNOWN)
                    vd.Format = checkMp4Format(c.Url[0]);
            }
            else
            {
                vd = new VideoDownloaded();
                vd.UserGuid = Guid;
                vd.ListParsedUrl = new List<string>();
                vd.Title = _title;
                vd.Format = checkMp4Format(c.Url[0]);
                _dictOriginalUrl2VideoDownloaded.Add(ori_url, vd);
            }

            switch (c.code)
            {
                // For EITHER commands one address is enough, so only the first is kept; ALL
                // commands add every address.
                case DownloadCommandCode.VIDEO_DOWNLOAD_EITHER:
                    vd.ListParsedUrl.Add(c.Url[0]);
                    break;
                default:
                    vd.ListParsedUrl.AddRange(c.Url);
                    break;
            }
            _dictOriginalUrl2VideoDownloaded[ori_url] = vd;
        }
        /// <summary>
        /// Records that each address found on page ori_url came from that page, so later results
        /// for those addresses are filed under it. The mapping is one level only: if A yields B and
        /// B yields C, C maps to B, not to A.
        /// </summary>
        private void NewAddAction(DownloadCommand newData, string ori_url)
        {

            foreach (string s in newData.Url)
            {
                // A duplicate address is re-pointed to the latest page, so the most recent page
                // that yields it wins.
                if (!_dictTranUrl2OriginalUrl.ContainsKey(s))
                    _dictTranUrl2OriginalUrl.Add(s, ori_url);
                else
                    _dictTranUrl2OriginalUrl[s] = ori_url;
            }

            VideoDownloaded vd;
            if (_dictOriginalUrl2VideoDownloaded.ContainsKey(ori_url))
            {
                // Image and title are overwritten on each call, even with null values from the
                // command.
                vd = _dictOriginalUrl2VideoDownloaded[ori_url];
                vd.ImgSrc = newData.ImgSrc;
                vd.Title = newData.Title;
            }
            else
            {
                vd = new VideoDownloaded();
                vd.ImgSrc = newData.ImgSrc;
                vd.UserGuid = Guid;
                vd.ListParsedUrl = new List<string>();
                vd.Title = newData.Title;
            }
            _dictOriginalUrl2VideoDownloaded[ori_url] = vd;
        }



    }

    /// <summary>
    /// Record of one original page's parsed addresses, kept in the shared dictionary. Within this
    /// file only the image, owner guid, title, address list and format are set.
    /// </summary>
    public class VideoDownloaded
    {
        string imgSrc;
        string originalUrl;
        string userGuid;
        string title;
        List<string> listParsedUrl;
        long size;
        VideoFormat format;
        string duration;
        DateTime time;


        public string ImgSrc { get { return imgSrc; } set { imgSrc = value; } }
        public string OriginalUrl { get { return originalUrl; } set { originalUrl = value; } }
        public string UserGuid { get { return userGuid; } set { userGuid = value; } }
        public string Title { get { return title; } set { title = value; } }
        public List<string> ListParsedUrl { get { return listParsedUrl; } set { listParsedUrl = value; } }
        public long Size { get { return size; } set { size = value; } }
        public VideoFormat Format { get { return format; } set { format = value; } }
        public string Duration { get { return duration; } set { duration = value; } }
        public DateTime Time { get { return time; } set { time = value; } }
    }
}
