namespace DALMEVIA.PCSuit.View.LoginAndSettings
{
    /// <summary>
    /// 获取找回密码信息对象【JAVA接口】(cloud格式调查)
    /// </summary>
    public class GetpasswordInfoForCloud
    {
        /// <summary>
        /// The public fields keep these exact lowercase names, so the JSON sent to the Java
        /// interface uses the same keys; renaming a field renames its key.
        /// </summary>
        public string login;
        //验证码填入
        public string captcha;
        //验证码hash值
        public string hash;
        ///构造函数
        public GetpasswordInfoForCloud()
        {

        }

    }

    /// <summary>
    /// 手机同步 [java接口]
    /// </summary>
    public class ResendValidateCode2
    {
        /// <summary>
        /// Only this one value is carried; the field name is the JSON key the interface receives.
        /// </summary>
        public string vcode;
        public ResendValidateCode2()
        {

        }

    }

    /// <summary>
    /// 获取找回密问题【JAVA接口】
    /// </summary>
    public class ParamGetQuestion
    {
        /// <summary>
        /// email
        /// </summary>
        public string login;

        ///构造函数
        public ParamGetQuestion()
        {

        }

    }

    /// <summary>
    /// 找回密码 json码
    /// </summary>
    public class ResetPwdInfo
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string login;
        /// <summary>
        /// 找回密码证书
        /// </summary>
        public string key;
        /// <summary>
        /// 新密码
        /// </summary>
        public string password;
        /// <summary>
        /// 回答
        /// </summary>
        public string answer;

        ///构造函数
        public ResetPwdInfo()
        {

        }
    }


}
