using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// SNS账户信息
    /// </summary>
    public class SNS_Accounts
    {
        public String _id;
        /// <summary>
        /// SNS登录名
        /// </summary>
        public String sns_username;
        /// <summary>
        /// SNS密码
        /// </summary>
        public String sns_passward;
        /// <summary>
        /// SNS类型
        /// </summary>
        public String sns_type;
        /// <summary>
        /// 头像
        /// </summary>
        public String head;
    }

    /// <summary>
    /// SNS好友信息
    /// </summary>
    public class SNS_Friends
    {
        public String _id;
        /// <summary>
        /// SNS用户名
        /// </summary>
        public String username;
        /// <summary>
        /// 第三方好友ID
        /// </summary>
        public String friend_id;
        /// <summary>
        /// 名字
        /// </summary>
        public String name;
        /// <summary>
        /// 头像
        /// </summary>
        public String image;
        /// <summary>
        /// 生日
        /// </summary>
        public String birthday;
        /// <summary>
        /// 时间戳
        /// </summary>
        public String timestamp;
        /// <summary>
        /// 是否同步或其他
        /// </summary>
        public String issync;
        /// <summary>
        /// SNS类型
        /// </summary>
        public String sns_type;
    }

    /// <summary>
    /// SNS关系
    /// </summary>
    public class SNS_Relation
    {
        public String _id;
        /// <summary>
        /// 联系人ID
        /// </summary>
        public String contact_id;
        /// <summary>
        /// 原始联系人ID
        /// </summary>
        public String raw_contact_id;
        /// <summary>
        /// 第三方好友ID
        /// </summary>
        public String friend_id;
        /// <summary>
        /// SNS类型
        /// </summary>
        public String sns_type;
        /// <summary>
        /// 联系时间
        /// </summary>
        public String addtime;
    }

    /// <summary>
    /// SNS联系人原始表
    /// </summary>
    public class SNS_RawContact
    {
        /// <summary>
        /// 原始ID
        /// </summary>
        public String raw_id;
        /// <summary>
        /// SNS联系人NAME_ID
        /// </summary>
        public String name_id;
        /// <summary>
        /// SNS联系人名字
        /// </summary>
        public String name;
    }

    /// <summary>
    /// 手机SNS信息
    /// </summary>
    public class PhoneSNS
    {
        /// <summary>
        /// SNS所有账户信息
        /// </summary>
        public List<SNS_Accounts> accounts;
        /// <summary>
        /// SNS所有好友信息
        /// </summary>
        public List<SNS_Friends> friends;
        /// <summary>
        /// SNS所有联系人关系信息
        /// </summary>
        public List<SNS_Relation> relation;
        /// <summary>
        /// SNS所有原始联系人信息
        /// </summary>
        public List<SNS_RawContact> rawContacts;
    }

    /// <summary>
    /// Holds the same three sets that CloudSnsDataModel caches: accounts, friends keyed by type and
    /// login, and bindings.
    /// </summary>
    public class CloudSNS
    {
        /// <summary>
        /// Null until it is filled from a successful accounts fetch.
        /// </summary>
        public DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo[] AccInfo;
        /// <summary>
        /// Keys take the form type_login, matching CloudSnsDataModel.
        /// </summary>
        public Dictionary<string, DALMEVIA.PCSuit.Model.FriendsInfo> FriInfo;
        public DALMEVIA.PCSuit.Model.BindingInfo[] BindInfo;
    }
}
