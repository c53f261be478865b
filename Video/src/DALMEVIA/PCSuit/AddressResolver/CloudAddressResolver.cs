/*
 * Hands out numeric session ids (sids) for resolve requests and starts turning a page URL into
 * real media file URLs on the thread pool. GetFlvAddress reuses the sid already stored in
 * DictUrl2Sid for a repeated URL. It then queues a BasicResolverFromCloudUseDll worker and returns
 * the sid at once, so the caller can pair it with the sid in a later ResolveResultArgs. Results go
 * out through EventHandler, raised by CallEventHandler or by decodeUrl, which picks a resolver
 * from ResolverProvider. The sid counter and the URL map are static and shared through the single
 * instance from GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Web;
using System.Threading;
using DALMEVIA.PCSuit.ModuleLoader;
using DALMEVIA.PCSuit.Downloading;

namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// 该类实现了动态解析资源地址的功能。
    /// 1)可以解析flash的URL，得到真实flash地址。
    /// 2)根据该URL请求服务器端进行解析。
    /// </summary>
    public class CloudAddressResolver
    {
        /// <summary>
        /// Created on the first GetInstance call and returned by every later one.
        /// </summary>
        private static CloudAddressResolver _instance; // 该类会话ID    
        /// <summary>
        /// Last sid handed out. It is static and guarded by lock(this), which serializes callers
        /// only because GetInstance yields one instance.
        /// </summary>
        private static int _session;

        /// <summary>
        /// Filled only by GetFlvAddress, and no entry is removed anywhere in this class.
        /// </summary>
        private static readonly Dictionary<string, int> DictUrl2Sid;//存储同一url多次点击时，使用同一个Sid                
        public static Dictionary<string, VideoDownloaded> DictOriginalUrl2VideoDownloaded;
        public static Dictionary<string, string> DictTranUrl2OriginalUrl; 

        /// <summary>
        /// 取得回调函数
        /// </summary>
        public event EventHandler<ResolveResultArgs> EventHandler;        

        private string _guid;
        #region Constructor
        /// <summary>
        /// Private, so the only instance comes from GetInstance.
        /// </summary>
        private CloudAddressResolver()
        {
        }
        #endregion

        #region GUID
        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }
        #endregion

        #region GetInstance
        /// <summary>
        /// 单态模式 产生CloudAddressResolver实例
        /// </summary>
        /// <returns>返回CloudAddressResolver实例</returns>
        public static CloudAddressResolver GetInstance()
        {
            if(_instance == null)
            {
                _instance = new CloudAddressResolver();
            }
            return _instance;
        }
        #endregion

        #region CallEventHandler
        public void CallEventHandler(ResolveResultArgs result)
        {
            if(this.EventHandler != null)
            {
                this.EventHandler(this, result);
            }
        }
        #endregion

        #region GetFlashAddress
        /// <summary>
        /// 根据指定的原始flash视频地址解析出flash文件真正的url（可能多个）
        /// </summary>
        /// <param name="origUrl">原始flash视频地址,exam: http://www.youku.com/XXX.htm</param>        
        public int GetFlvAddress(string origUrl)
        {            
            int sid;
            // Example: the first URL A gets 1, then URL B gets 2, and A requested again gets 1
            // back.
            lock(this)
            {
                if (DictUrl2Sid.ContainsKey(origUrl))
                {
                    _session = DictUrl2Sid[origUrl];
                }
                else
                {
                    _session++;                    
                    DictUrl2Sid[origUrl] = _session;
                }
                sid = _session;
            }
            // The worker receives GUID as it is at this moment, so set GUID before calling.
            var basicResolverFromCloudUseDll = new BasicResolverFromCloudUseDll(GUID, origUrl, sid, this);
            // The method returns before resolution ends, and the result arrives later on a pool
            // thread.
            ThreadPool.QueueUserWorkItem(basicResolverFromCloudUseDll.decodeUrl);
            return sid;
        }

        /// <summary>
        /// Takes a fresh sid from the same counter without touching DictUrl2Sid or queuing any
        /// work, so even a repeated URL gets a new id.
        /// </summary>
        public int GetFlvDirectAddress(string origUrl)
        {
            int sid;
            lock (this)
            {
                _session++;
                sid = _session;
            }
            return sid;
        }


        #endregion

        #region decodeUrl
        /// <summary>
        /// Thread-pool entry point. args must be a ThreadArgs or the cast throws. Every result,
        /// RESOLVED or ERROR, is raised on the calling pool thread.
        /// </summary>
        private void decodeUrl(Object args)
        {
            ThreadArgs _args = (ThreadArgs)args;
            ResolveResultArgs result = new ResolveResultArgs();
            result.sid = _args.sid;
            ResolverProvider rp = ResolverProvider.GetInstance();
            IResolver re;
            try
            {                
                re = rp.GetResolver(_args.url);
            }
            catch(Exception)
            {
                // Only exceptions thrown by GetResolver are caught here, and this ERROR result
                // carries just the sid.
                result.state = ResolveResultArgs.ResolveState.ERROR;
                if(this.EventHandler != null)
                {
                    this.EventHandler(this, result);
                }

                return;
            }            

            re.SetGuid(GUID);

            string[] urls = re.GetAddress(_args.url);

            // A null or empty address array counts as ERROR, and title and urls then stay null.
            if(urls != null && urls.Length > 0)
            {
                result.title = re.GetTitle();
                result.urls = urls;
                result.state = ResolveResultArgs.ResolveState.RESOLVED;

            }
            else
            {                
                result.state = ResolveResultArgs.ResolveState.ERROR;
            }

            if(this.EventHandler != null)
            {
                this.EventHandler(this, result);
            }
        }

        #endregion

        #region init static dict
        /// <summary>
        /// Builds DictUrl2Sid before any static member is first used.
        /// </summary>
        static CloudAddressResolver()
        {            
            DictUrl2Sid = new Dictionary<string, int>();
        }
        #endregion
    }

    #region
    /// <summary>
    /// Payload for decodeUrl: the sid to report back and the URL to resolve.
    /// </summary>
    internal class ThreadArgs
    {
        public int sid;
        public string url;
    }
    #endregion

}
