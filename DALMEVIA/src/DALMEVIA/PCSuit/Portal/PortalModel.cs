using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Portal
{
    /// <summary>
    /// 对象的类
    /// </summary>
    public class PortalItem
    {
        /// <summary>
        /// ID
        /// </summary>
        public long id;

        /// <summary>
        /// 就是大分类的ID，根将rootid为0
        /// </summary>
        public long rootid;

        /// <summary>
        /// 名称
        /// </summary>
        public string name;

        /// <summary>
        /// 地址
        /// </summary>
        public string url;

        /// <summary>
        /// 是否属于根,用这个判断是否是要分层的对象
        /// </summary>
        public bool isroot;

        /// <summary>
        /// 是否具有NEW的新属性
        /// </summary>
        public bool isnew;

        /// <summary>
        /// 是否具有hot属性
        /// </summary>
        public bool ishot;

        /// <summary>
        /// Title the page sends with a local portal; empty means the name.
        /// </summary>
        public string Title;
    }
    /// <summary>
    /// 每个树类
    /// </summary>
    public class PortalCategory
    {
        /// <summary>
        /// 根portal对象
        /// </summary>
        public PortalItem info;

        /// <summary>
        /// 子对象
        /// </summary>
        public List<PortalItem> subItems;
    }
}
