/*
 * Event data for one resolve request: the sid it answers, a state, and on success the title and
 * file URLs.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.AddressResolver
{
    /// <summary>
    /// ResolveResultArgs和CloudAddressResolver绑定。
    /// CloudAddressResolver初始化的时候进行绑定回调函数EventHandler。
    /// </summary>
    public class ResolveResultArgs : EventArgs
    {
        public enum ResolveState
        {
            RESOVLING = 0,
            RESOLVED =1,
            ERROR =2
        }
        
        public int sid;      //返回链接的ID                  
        public ResolveState state; //解析状态
        public string title; 
        public string[] urls; //返回资源的url，可能是多个
        /// <summary>
        /// decodeUrl never fills this list, so it stays null unless other code sets it.
        /// </summary>
        public List<video> videoList;
    }
}
