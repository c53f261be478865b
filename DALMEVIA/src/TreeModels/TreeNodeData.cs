using System.Collections.Generic;
using DALMEVIA.PCSuit.View.EBook;

namespace TreeModels
{
    /// <summary>
    /// A node in a category tree; subDatas holds its children and parentid links back to the
    /// parent.
    /// </summary>
    class TreeNodeData
    {
        /// <summary>
        ///  id
        /// </summary>
        public long Id;
        /// <summary>
        ///  名称
        /// </summary>
        public string name;
        /// <summary>
        ///  是否有子数据
        /// </summary>
        public bool hasSubdata;
        /// <summary>
        ///  子数据
        /// </summary>
        public List<TreeNodeData> subDatas;
        /// <summary>
        ///  是否展开子分类
        /// </summary>
        public bool isExpand;
        /// <summary>
        ///  父id
        /// </summary>
        public long parentid;
        /// <summary>
        /// 作者是否可编辑
        /// </summary>
        public bool editable;
        /// <summary>
        /// 是否默认分类
        /// </summary>
        public bool isDefault;
        /// <summary>
        /// 操作
        /// </summary>
        public ActionType actionType;
        /// <summary>
        /// 数据
        /// </summary>
        public string data;
    }
}
