/*
 * Keeps portal lists per type. Local entries come from a PortalXML and are mirrored in a
 * name-to-url Hashtable per type; the add and delete methods check that table before writing
 * through to the XML. GetLocalPortalList must run for a type before AddLocalPortal or
 * DelLocalPortal, since they index mPortalList[type] directly and a missing key throws
 * KeyNotFoundException. Remote lists come from the same XML, optionally grouped into categories.
 * Per-title download amounts live in a separate locked dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Portal
{
    /// <summary>
    /// Portal管理类.
    /// </summary>
    class PortalManager
    {
        //声明单例对象
        private static PortalManager mInstance;
        /// <summary>
        /// 静态Xml实体.
        /// </summary>
        private static PortalXML mPortalXML;
        /// <summary>
        /// Portal列表.
        /// </summary>
        private static Dictionary<string, Hashtable> mPortalList;
        /// <summary>
        /// 构造函数.
        /// </summary>
        public PortalManager()
        {
            // The XML and portal map are static, so each new PortalManager reloads the XML and
            // empties the map shared by all instances.
            mPortalXML = new PortalXML();
            mPortalXML.Load();
            mPortalList = new Dictionary<string, Hashtable>();
        }

        /// <summary>
        /// 获取PortalManager对象
        /// </summary>
        public static PortalManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new PortalManager();

            }
            return mInstance;
        }

        #region 本地Portal方法

        /// <summary>
        /// 获取Portal本地列表.
        /// </summary>
        /// <param name="list"></param>
        public void GetLocalPortalList(string type, ref List<PortalItem> list)
        {
            // Fills list from the XML, then rebuilds this type's name table, replacing the old
            // one. A name repeated in the list keeps its first url.
            mPortalXML.GetPortalList(type, ref list);
            Hashtable table = new Hashtable();
            foreach (PortalItem item in list)
            {
                if (!table.ContainsKey(item.name))
                {
                    table.Add(item.name, item.url);
                }
            }
            mPortalList[type] = table;
        }

        /// <summary>
        /// 添加新Portal
        /// 返回0:Portal名称已存在 返回Portal数量:Portal不存在，添加成功
        /// </summary>
        /// <param name="item"></param>
        public int AddLocalPortal(string type,PortalItem item)
        {
            Hashtable localPortalList = mPortalList[type];
            if (!localPortalList.ContainsKey(item.name))
            {
                localPortalList.Add(item.name, item.url);
                mPortalXML.Add(type,item);
                // Returns the count after the add, e.g. 3 when two portals were already known, so
                // a successful add never returns 0.
                return localPortalList.Count;
            }
            else
            {
                return 0;  //Portal已存在
            }
        }

        /// <summary>
        /// 删除Portal 
        /// 返回0:Portal不存在 返回1:Portal存在，删除成功
        /// </summary>
        /// <param name="item"></param>
        public int DelLocalPortal(string type, PortalItem item)
        {
            Hashtable localPortalList = mPortalList[type];
            if (localPortalList.ContainsKey(item.name))
            {
                localPortalList.Remove(item.name);
                mPortalXML.Remove(type,item);
                return 1 ;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Records how many downloads a local portal entry (by title) has started.
        /// </summary>
        public void UpdateAmountLocal(string type, string title, int amount)
        {
            if (string.IsNullOrEmpty(title))
            {
                return;
            }
            lock (mAmountLocal)
            {
                // Keys combine type and title, e.g. type "video" and title "News" give
                // "video/News". A later call for the same pair overwrites the amount.
                mAmountLocal[type + "/" + title] = amount;
            }
        }

        private static readonly Dictionary<string, int> mAmountLocal = new Dictionary<string, int>();

        #endregion

        /// <summary>
        /// 获取Portal远程列表.
        /// </summary>
        /// <param name="list"></param>
        public void GetRemotePortalList(string type, ref List<PortalItem> list)
        {
            mPortalXML.GetRemotePortalList(type, ref list);
        }

        /// <summary>
        /// 获取Portal远程列表.
        /// </summary>
        /// <param name="categorysList"></param>
        public void GetRemotePortalList(string type, out List<PortalCategory> categorysList)
        {
            List<PortalItem> itemList = null;
            // Left null when the XML gives no items. If an exception is caught, it may hold only
            // the categories built before it.
            categorysList = null;
            try
            {
                mPortalXML.GetRemotePortalList(type, ref itemList);
                if (itemList != null && itemList.Count > 0)
                {
                    categorysList = new List<PortalCategory>();
                    foreach (PortalItem item in itemList)
                    {
                        if (item != null)
                        {
                            // Root items become categories in list order. Each non-root item is
                            // attached to every category already present whose root has the same
                            // rootid. A child listed before its root finds no category and is
                            // dropped.
                            if (item.isroot)
                            {
                                categorysList.Add(new PortalCategory
                                {
                                    info = item
                                });
                            }
                            else
                            {
                                foreach (PortalCategory category in categorysList)
                                {
                                    if (category != null && category.info != null && category.info.rootid == item.rootid)
                                    {
                                        if (category.subItems == null)
                                        {
                                            category.subItems = new List<PortalItem>();
                                        }
                                        category.subItems.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[General]", ex.Message + ex.StackTrace);
            }
        }
    }
}
