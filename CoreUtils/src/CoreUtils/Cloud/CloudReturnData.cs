/*
 * Holds plain data classes with public fields for cloud service payloads: a generic response with
 * a code, a message and untyped data, a login key, account credentials, and captcha details.
 * CloudAPICodeMsg turns a numeric API code into a Chinese description for display.
 */
namespace CoreUtils.Cloud
{
    public class CloudReturnData
    {
        public int code;
        public string msg;
        /// <summary>
        /// Untyped, so callers must cast or convert it to the shape that the particular API
        /// returns.
        /// </summary>
        public object data;
    }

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
        /// Matches the code against CloudAPICode constants. UNDEFINED yields an empty string, and
        /// any code that is not listed falls through the switch to the fixed unknown-code text at
        /// the end rather than throwing.
        /// </summary>
        public static string GetAPICodeDescription(int ApiCode)
        {
            switch (ApiCode)
            {
                //公共参数错误
                case CloudAPICode.UNDEFINED: return "";

                //SDK层封装用错误码
                case CloudAPICode.FAIL: return "API执行失败";
                case CloudAPICode.SUCCESS: return "API执行成功";

                //服务器相关错误
                case CloudAPICode.public_SQL_ERROR: return "服务器内部SQL错误";
                case CloudAPICode.public_JSON_ERROR: return "服务器内部JSON解析错误";
                case CloudAPICode.INFOMATION_INCOMPLETE: return "API调用的参数不完整";

                //账号登录类
                case CloudAPICode.API_PROCESS_ERROR: return "API执行出错";
                case CloudAPICode.LOGIN_REQUIRED: return "需要登录后才可继续操作";
                case CloudAPICode.LOGIN_SUCCESS: return "登录成功";
                case CloudAPICode.INCORRECT_PASSWORD: return "密码不正确";
                case CloudAPICode.ACCOUNT_NOT_VERIFIED: return "账号未激活";
                case CloudAPICode.ACCOUNT_QUESTION_NOT_EXIST: return "账号问题不存在，请先激活帐户";

                // 账户管理类
                case CloudAPICode.REG_ACCOUNT_EXISTS: return "账号已经存在";
                case CloudAPICode.REG_INVALID_QA: return "无效的安全问题或安全答案";
                case CloudAPICode.REG_ACCOUNT_NOTEXISTS: return "账号不存在";
                case CloudAPICode.REG_ACCOUNT_INVALID_KEY: return "验证码无效";
                case CloudAPICode.REG_ACCOUNT_VERIFIED: return "账号不能重复验证";
                // Same text as REG_ACCOUNT_NOTEXISTS, but the two codes must still differ, since
                // duplicate case labels would not compile.
                case CloudAPICode.ACCOUNT_NOT_EXIST: return "账号不存在";
                case CloudAPICode.REG_INVALID_LOGIN_OR_PASSWORD: return "注册的账号或密码无效";
                case CloudAPICode.INVALID_CAPTCHA: return "无效的校验码";
                // Shares its text with REG_ACCOUNT_INVALID_KEY, so the description alone cannot
                // tell the two codes apart.
                case CloudAPICode.INVALID_VERIFICATION: return "验证码无效";
                case CloudAPICode.INVALID_ANSWER: return "安全答案输入错误";
                case CloudAPICode.ACCOUNT_LOCKED: return "账号被冻结";

                // 账户社交网络管理类
                case CloudAPICode.SNS_CONNECT_ERROR: return "服务器社交网络连接出错";
                case CloudAPICode.SNS_CONNECT_INIT_ERROR: return "服务器社交网络连接初始化出错";
                case CloudAPICode.SNS_OWNERSHIP_ERROR: return "没有拥有该社交网络账号";
                case CloudAPICode.SNS_INVALID_TYPE: return "无效的社交网络类型";
                case CloudAPICode.SNS_LOGIN_ERROR: return "社交网络登录失败";
                case CloudAPICode.SNS_ALREADY_HAS: return "已经拥有该SNS账号";
            }
            // Reached for every code without a case, including codes added on the server later, so
            // callers always get a non-null string.
            return "未知的API Code";
        }
    }
}
