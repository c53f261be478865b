/*
 * A lazily built single registry that returns the first registered resolver whose IsMatch accepts
 * a URL. Resolvers are tested in the order they were registered.
 */
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.AddressResolver
{
	/// <summary>
	/// 该类是IVideoResolver工厂。
	/// 所有video resolver都需要继承IVideoResolver接口，并在ResolverProvider类登记。
	/// </summary>
    internal class ResolverProvider
    {
        // 单态模式
        private static ResolverProvider _instance;  
        // 该实例的方法GeResolver()会返回一个支持该URL的Resolver，
        // 方法：该实例循环访问IVesolver对象，然后判断该URL是否匹配，然后返回支持该URL的IVesolver对象
        private readonly List<IResolver> _resolvers;

        // 实例初始化
        private ResolverProvider()
        {
            // 创建_resolvers对象容量
            _resolvers = new List<IResolver>();

            // Registered before DefaultResolver because the catch-all pattern would otherwise
            // claim every URL. Any new resolver must also go ahead of it.
            YoukuResolver ye = new YoukuResolver();
            Register(ye);

            DefaultResolver dr = new DefaultResolver();
            Register(dr);
        }

        /// <summary>
        /// 单态模式 产生ResolverProvider实例
        /// </summary>
        /// <returns>返回ResolverProvider实例</returns>
        public static ResolverProvider GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ResolverProvider();
            }
            return _instance;
        }
        
        /// <summary>
        /// 得到支持res URL的Resolver
        /// </summary>
        /// <param name="URL">代解析的URL</param>
        /// <returns>resolver</returns>
        public IResolver GetResolver(string URL)
        {
            // Returns null only when no resolver matches, which with the catch-all means a URL
            // without any word character. A null URL makes Regex.IsMatch throw
            // ArgumentNullException.
            foreach(IResolver re in _resolvers)
            {
                if(re.IsMatch(URL))
                {
                    return re;
                }
            }

            return null;
        }

        // 登记支持的Resolver列表，每登记一个就放入_resolvers容器
        private void Register(IResolver re)
        {
            _resolvers.Add(re);
        }
    }
}
