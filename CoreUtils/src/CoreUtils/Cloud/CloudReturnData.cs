namespace CoreUtils.Cloud
{
    /// <summary>
    /// Generic reply envelope from the account service; code is looked up in CloudAPICodeMsg, and
    /// data holds whatever payload the call returns.
    /// </summary>
    public class CloudReturnData
    {
        public int code;
        public string msg;
        public object data;
    }

    /// <summary>
    /// Payload of a successful login; key is kept for later requests.
    /// </summary>
    public class CloudReturnLoginData
    {
        public string key;
    }

    public class CloudAccount
    {
        public string account;
        public string password;
    }

    public class CaptchaInfo
    {
        public string hash;
        public string url;
    }

    public class CloudAPICodeMsg
    {
        /// <summary>
        /// Maps a service result code to its Chinese message; any code not listed returns the
        /// unknown-code text, never null.
        /// </summary>
        public static string GetAPICodeDescription(int ApiCode)
        {
            switch (ApiCode)
            {
                //公共参数错误
                case -1: return "";

                //SDK层封装用错误码
                case 0: return "API执行失败";
                // Codes 0 and 1 are set by the client-side wrapper, not by the server.
                case 1: return "API执行成功";

                //服务器相关错误
                case 8: return "服务器内部SQL错误";
                case 9: return "服务器内部JSON解析错误";
                case 110: return "API调用的参数不完整";

                //账号登录类
                case 1000: return "API执行出错";
                case 2000: return "需要登录后才可继续操作";
                case 2001: return "登录成功";
                case 2100: return "密码不正确";
                case 2101: return "账号未激活";
                case 2102: return "账号问题不存在，请先激活帐户";

                // 账户管理类
                case 3000: return "账号已经存在";
                case 3001: return "无效的安全问题或安全答案";
                case 3002: return "账号不存在";
                case 3003: return "验证码无效";
                case 3004: return "账号不能重复验证";
                // 3005 carries the same text as 3002, and 3020 the same as 3003, so callers
                // needing the exact cause must compare the code itself.
                case 3005: return "账号不存在";
                case 3006: return "注册的账号或密码无效";
                case 3010: return "无效的校验码";
                case 3020: return "验证码无效";
                case 3030: return "安全答案输入错误";
                case 3888: return "账号被冻结";

                // 账户社交网络管理类
                case 9000: return "服务器社交网络连接出错";
                case 9999: return "服务器社交网络连接初始化出错";
                case 10000: return "没有拥有该社交网络账号";
                case 10001: return "无效的社交网络类型";
                case 10002: return "社交网络登录失败";
                case 10003: return "已经拥有该SNS账号";
            }
            return "未知的API Code";
        }
    }
}
