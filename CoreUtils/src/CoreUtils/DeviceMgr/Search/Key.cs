using CoreUtils.DeviceMgr.Model;
using System.Text.RegularExpressions;

namespace CoreUtils.DeviceMgr.Search
{
    /// <summary>
    /// 搜索的关键字的基类.
    /// </summary>
    public abstract class Key
    {
        /// <summary>
        /// 其它.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Search.Key".</value>
        public static Key Other
        {
            // The setter ignores the value and the getter always returns null; subclasses hide
            // this with their own static Other.
            get { return null; }
            set { }
        }

        /// <summary>
        /// 初始化"Key"实例.
        /// </summary>
        protected Key()
        {
        }

        /// <summary>
        /// 比较.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public abstract bool Match(object value);

        /// <summary>
        /// 比较.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public abstract bool Equal(object value);
    }
}
