/*
 * Defines integer result codes for cloud API responses, grouped by area: general outcome, shared
 * errors, core processing, login and registration, and SNS accounts. Callers compare a returned
 * code against these constants directly.
 */
namespace CoreUtils.Cloud
{
    /// <summary>
    /// Every value is a const, so C# compiles it into each calling assembly. Changing a value
    /// requires rebuilding those assemblies.
    /// </summary>
    public class CloudAPICode
    {
        /// <summary>
        /// Minus one sits apart from the zero and one outcome pair, so an unset result is never
        /// mistaken for failure or success.
        /// </summary>
        public const int UNDEFINED = -1;		//未定义
        public const int FAIL = 0;        //0表失败  1表成功
        public const int SUCCESS = 1;

        #region 公共节点的错误码
        /// <summary>
        /// Shared errors use small values (8, 9, 110), below the 1000 core range.
        /// </summary>
        public const int public_SQL_ERROR = 8;        //SQL错误
        public const int public_JSON_ERROR = 9;        //JSON错误
        public const int INFOMATION_INCOMPLETE = 110;        //参数缺失或非法
        #endregion

        #region Core API节点错误码
        public const int API_PROCESS_ERROR = 1000;        //API处理错误
        #endregion

        #region Auth API节点错误码
        public const int LOGIN_REQUIRED = 2000;        //发送登录信息
        public const int LOGIN_SUCCESS = 2001;        //并返回登录成功,并额外返回登录信息

        public const int INCORRECT_PASSWORD = 2100;        //密码不正确
        public const int ACCOUNT_NOT_VERIFIED = 2101;        //账户未通过认证
        public const int ACCOUNT_QUESTION_NOT_EXIST = 2102;        //没有设置安全问题

        public const int REG_ACCOUNT_EXISTS = 3000;        //账户已经存在
        public const int REG_INVALID_QA = 3001;        //非法的安问题回答
        public const int REG_ACCOUNT_NOTEXISTS = 3002;        //账户不存在
        public const int REG_ACCOUNT_INVALID_KEY = 3003;        //非法的性认证密钥
        public const int REG_ACCOUNT_VERIFIED = 3004;        //账户已经通过确认,无需再验证
        public const int ACCOUNT_NOT_EXIST = 3005;        //账户不存在
        public const int REG_INVALID_LOGIN_OR_PASSWORD = 3006;        //非法的账号或者密码
        /// <summary>
        /// INVALID_CAPTCHA and INVALID_VERIFICATION carry the same described meaning but different
        /// values (3010, 3020), so a check for one never matches the other.
        /// </summary>
        public const int INVALID_CAPTCHA = 3010;        //验证码错误
        public const int INVALID_VERIFICATION = 3020;        //验证码错误
        public const int INVALID_ANSWER = 3030;        //安全问题回答错误
        public const int ACCOUNT_LOCKED = 3888;
        #endregion

        #region SNS API节点错误码
        /// <summary>
        /// The SNS codes are not contiguous: they jump from 9000 to 9999, then run from 10000 to
        /// 10003.
        /// </summary>
        public const int SNS_CONNECT_ERROR = 9000;        //连接SNS服务器错误
        public const int SNS_CONNECT_INIT_ERROR = 9999;        //SNS服务器初始化错误
        public const int SNS_OWNERSHIP_ERROR = 10000;        //权限不足
        public const int SNS_INVALID_TYPE = 10001;        //非法的SNS类型
        public const int SNS_LOGIN_ERROR = 10002;        //未能登录SNS帐户
        public const int SNS_ALREADY_HAS = 10003;        //SNS账户已存在
        #endregion
    }
}
