/*
 * Talks to a JSON-over-HTTP cloud service. CallCloudAPI chooses the server from the prefix of the
 * API name and posts a form with api, key, param and agent fields. It parses the reply into
 * CloudReturnData and updates the login status from it; on any exception it logs and returns null.
 * Each Do* helper puts one call into a CloudApi instance and runs it on a new thread, whose method
 * reads the result and invokes the stored callback on that worker thread. The session key,
 * remembered account and auto-login flag live in UserSettings: a successful login stores the
 * returned key there, and calls made with UseKey read it back.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit.CloudCommunicate
{
    /// <summary>
    /// Every reply has this shape. Code 1 means success for most calls and 2001 for login. Data is
    /// left untyped and re-parsed later into a concrete type. For code 3888, msg holds a
    /// millisecond count rather than text.
    /// </summary>
    public class CloudReturnData
    {
        public int code;
        public object data;
        public string msg;
    }

    /// <summary>
    /// Payload of a successful login; key is the session key saved as Cloud_Key and sent later by
    /// calls that use a key.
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
        /// Maps a server code to fixed user-facing text. -1 gives an empty string, and any code not
        /// listed falls to the generic unknown-code message. Some codes share text, such as 3002
        /// with 3005 and 3003 with 3020.
        /// </summary>
        public static string GetAPICodeDescription(int ApiCode)
        {
            switch (ApiCode)
            {
                case -1:
                    return "";
                case 0:
                    return "API执行失败";
                case 1:
                    return "API执行成功";
                case 8:
                    return "服务器内部SQL错误";
                case 9:
                    return "服务器内部JSON解析错误";
                case 110:
                    return "API调用的参数不完整";
                case 1000:
                    return "API执行出错";
                case 2000:
                    return "需要登录后才可继续操作";
                case 2001:
                    return "登录成功";
                case 2100:
                    return "密码不正确";
                case 2101:
                    return "账号未激活";
                case 2102:
                    return "账号问题不存在，请先激活帐户";
                case 3000:
                    return "账号已经存在";
                case 3001:
                    return "无效的安全问题或安全答案";
                case 3002:
                    return "账号不存在";
                case 3003:
                    return "验证码无效";
                case 3004:
                    return "账号不能重复验证";
                case 3005:
                    return "账号不存在";
                case 3006:
                    return "注册的账号或密码无效";
                case 3010:
                    return "无效的校验码";
                case 3020:
                    return "验证码无效";
                case 3030:
                    return "安全答案输入错误";
                case 3888:
                    return "账号被冻结";
                case 9000:
                    return "服务器社交网络连接出错";
                case 9999:
                    return "服务器社交网络连接初始化出错";
                case 10000:
                    return "没有拥有该社交网络账号";
                case 10001:
                    return "无效的社交网络类型";
                case 10002:
                    return "社交网络登录失败";
                case 10003:
                    return "已经拥有该SNS账号";
            }
            return "未知的API Code";
        }
    }

    public class CloudApi
    {
        public const string API_AGENT = "pcclient";

        /// <summary>
        /// The dotted prefix constants are what CreatRequest matches at the start of an API name to
        /// choose a server, so every API name must begin with one of them.
        /// </summary>
        public const string API_AUTH = "auth.";
        public const string SERVER_AUTH_API_URL = "http://203.0.113.10/auth/api";
        public const string API_AUTH_LOGIN = "auth.Login";
        public const string API_AUTH_LOGOUT = "auth.Logout";
        public const string API_AUTH_REGISTER = "auth.Register";
        public const string API_AUTH_VERIFYACCOUNT = "auth.VerifyAccount";
        public const string API_AUTH_REQUESTREGISTRATIONKEY = "auth.RequestRegistrationKey";
        public const string API_AUTH_GETCAPTCHA = "auth.GetCaptcha";
        public const string API_AUTH_REQUESTRECOVERYKEY = "auth.RequestRecoveryKey";
        public const string API_AUTH_GETQUESTION = "auth.GetQuestion";
        public const string API_AUTH_RECOVERPASSWORD = "auth.RecoverPassword";
        public const string API_AUTH_CHANGEPASSWORD = "auth.ChangePassword";
        public const string API_AUTH_CHANGEQA = "auth.ChangeQA";
        public const string API_AUTH_CHANGEPQA = "auth.ChangePQA";
        public const string API_AUTH_VERIFYKEY = "auth.VerifyKey";

        public const string API_SNS = "sns.";
        public const string SERVER_SNS_API_URL = "http://192.168.2.83:9080/sns/api";
        public const string API_SNS_ADDACCOUNT = "sns.AddAccount";
        public const string API_SNS_EDITACCOUNT = "sns.EditAccount";
        public const string API_SNS_REMOVEACCOUNT = "sns.RemoveAccount";
        public const string API_SNS_GETACCOUNTS = "sns.GetAccounts";
        public const string API_SNS_GETFRIENDS = "sns.GetFriends";
        public const string API_SNS_GETBINDINGS = "sns.GetBindings";
        public const string API_SNS_UPLOADCONTACTS = "sns.UploadContacts";
        public const string API_SNS_UPLOADBINDINGS = "sns.UploadBindings";
        public const string API_SNS_AUTOBIND = "sns.AutoBind";

        public const string API_VIDEO = "video.";
        public const string SERVER_VIDEO_API_URL = "http://203.0.113.10/video/api";
        public const string API_VIDEO_DLL_URL = "http://203.0.113.10/video/GetVideoDllDownloadPath";
        public const string API_VIDEO_ADDRESS = "video.videoServerApi";

        /// <summary>
        /// Unlike the other URLs and names, the market and ebook ones are static fields rather than
        /// constants, so they can be reassigned at run time before a request is built.
        /// </summary>
        public static string SERVER_MARKET_API_URL = "http://client.appmarket.example/market/api";
        public static string API_MARKET_PCMARKET = "market.PCMarket";
        public const string API_MARKET = "market.";

        public static string SERVER_EBOOK_API_URL = "http://phone.appmarket.example/market/api";
        public static string API_MARKET_BOOK = "ebook.BookReader";
        public const string API_EBOOK = "ebook.";

        public const string SERVER_HTTP_URL = "http://203.0.113.10";

        public delegate void ApiCallback(CloudReturnData crd);
        public delegate void LoginCallback(bool success, int code, string errMsg);
        public delegate void GetCaptchaCallback(CaptchaInfo ci);
        public delegate void CheckCloudKeyCallback(bool ok);

        /// <summary>
        /// Per-call state for the threaded helpers. Each instance holds exactly one of the four
        /// callbacks, set by whichever constructor ran, and the other three stay null.
        /// </summary>
        private string Api;
        private bool UseKey;
        private string Param;
        private ApiCallback Callback;
        private LoginCallback LoginCB;
        private GetCaptchaCallback GetCaptchaCB;
        private CheckCloudKeyCallback CheckCloudKeyCB;

        public CloudApi(string Api, bool UseKey, string Param, ApiCallback Callback)
        {
            this.Api = Api;
            this.UseKey = UseKey;
            this.Param = Param;
            this.Callback = Callback;
        }

        public CloudApi(string Api, bool UseKey, string Param, LoginCallback LoginCB)
        {
            this.Api = Api;
            this.UseKey = UseKey;
            this.Param = Param;
            this.LoginCB = LoginCB;
        }

        public CloudApi(string Api, bool UseKey, string Param, GetCaptchaCallback GetCaptchaCB)
        {
            this.Api = Api;
            this.UseKey = UseKey;
            this.Param = Param;
            this.GetCaptchaCB = GetCaptchaCB;
        }

        public CloudApi(string Api, bool UseKey, string Param, CheckCloudKeyCallback CheckCloudKeyCB)
        {
            this.Api = Api;
            this.UseKey = UseKey;
            this.Param = Param;
            this.CheckCloudKeyCB = CheckCloudKeyCB;
        }

        /// <summary>
        /// Returns at once, and Callback later runs on the new thread, receiving null when the call
        /// failed. A new Thread is a foreground thread by default, so it keeps the process alive
        /// until the request finishes.
        /// </summary>
        public static void DoCallApi(string Api, bool UseKey, string Param, ApiCallback Callback)
        {
            CloudApi capi = new CloudApi(Api, UseKey, Param, Callback);
            Thread MainThread = new Thread(capi.ThreadMain);
            MainThread.Start();
        }

        /// <summary>
        /// The account name is recorded before the request is sent, so it is set even when the
        /// login fails. The param is a JSON object with login and password fields.
        /// </summary>
        public static void DoCloudLogin(string account, string password, LoginCallback Callback)
        {
            LoginStatus.SetLoginName(account);
            CloudApi capi = new CloudApi(API_AUTH_LOGIN, false, JsonConvert.SerializeObject(new { login = account, password = password }), Callback);
            Thread MainThread = new Thread(capi.LoginThreadMain);
            MainThread.Start();
        }

        /// <summary>
        /// Same as the overload above, adding the captcha text and its hash, such as those returned
        /// by DoGetCaptcha.
        /// </summary>
        public static void DoCloudLogin(string account, string password, string captcha, string hash, LoginCallback Callback)
        {
            LoginStatus.SetLoginName(account);
            CloudApi capi = new CloudApi(API_AUTH_LOGIN, false, JsonConvert.SerializeObject(new { login = account, password = password, captcha = captcha, hash = hash }), Callback);
            Thread MainThread = new Thread(capi.LoginThreadMain);
            MainThread.Start();
        }

        /// <summary>
        /// Sends no key and an empty JSON object; the callback gets the parsed captcha on code 1,
        /// or null otherwise.
        /// </summary>
        public static void DoGetCaptcha(GetCaptchaCallback Callback)
        {
            CloudApi capi = new CloudApi(API_AUTH_GETCAPTCHA, false, "{}", Callback);
            Thread MainThread = new Thread(capi.GetCaptchaThreadMain);
            MainThread.Start();
        }

        /// <summary>
        /// With UseKey true, the stored Cloud_Key is sent. The callback receives true only on code
        /// 1, and false on any other code or on a network failure.
        /// </summary>
        public static void DoCheckCloudKey(CheckCloudKeyCallback Callback)
        {
            CloudApi capi = new CloudApi(API_AUTH_VERIFYKEY, true, "{}", Callback);
            Thread MainThread = new Thread(capi.CheckCloudKeyThreadMain);
            MainThread.Start();
        }

        private void ThreadMain()
        {
            CloudReturnData cd = CallCloudAPI(Api, UseKey, Param);
            Callback(cd);
        }

        /// <summary>
        /// The callback always gets a message. For no reply it gets -1 and a network-error text. On
        /// 2001 it stores and saves the key before success is reported. On 3888 the text adds the
        /// remaining wait time. Any other code gets its description.
        /// </summary>
        private void LoginThreadMain()
        {
            CloudReturnData cd = CallCloudAPI(Api, UseKey, Param);

            if (cd == null)
            {
                LoginCB(false, -1, "网络连接出错");
                return;
            }

            if (cd.code == 2001)
            {
                // Newtonsoft leaves the untyped data member as a JSON token, so ToString turns it
                // back into JSON text that can be parsed as CloudReturnLoginData.
                CloudReturnLoginData rldata = JsonConvert.DeserializeObject<CloudReturnLoginData>(cd.data.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, rldata.key);
                UserSettings.Save();
                LoginCB(true, 0, "登录成功");
            }
            else if (cd.code == 3888)
            {
                // For a frozen account, msg is parsed as milliseconds. int.Parse throws on a
                // non-numeric msg, and that exception escapes on the worker thread without the
                // callback being called.
                string rule = CloudAPICodeMsg.GetAPICodeDescription(cd.code) + ",请在" + GetTimeDescription(int.Parse(cd.msg)) + "后登陆!";
                LoginCB(false, cd.code, rule);
            }
            else
                LoginCB(false, cd.code, CloudAPICodeMsg.GetAPICodeDescription(cd.code));
        }

        /// <summary>
        /// Reports the time in the largest unit reached, truncating at each step. For example,
        /// 90000 ms gives 90 seconds, which is not below 60, so 1 minute. 5400000 ms gives 5400
        /// seconds, then 90 minutes, then 1 hour.
        /// </summary>
        private string GetTimeDescription(int ms)
        {
            if (ms < 1000)
                return ms + "毫秒";

            ms = ms / 1000;
            if (ms < 60)
                return ms + "秒钟";

            ms = ms / 60;
            if (ms < 60)
                return ms + "分钟";

            ms = ms / 60;
            if (ms < 24)
                return ms + "小时";

            ms = ms / 24;
            return ms + "天";
        }

        private void GetCaptchaThreadMain()
        {
            CloudReturnData cd = CallCloudAPI(Api, UseKey, Param);
            if (cd != null && cd.code == 1)
            {
                CaptchaInfo ci = JsonConvert.DeserializeObject<CaptchaInfo>(cd.data.ToString());
                GetCaptchaCB(ci);
            }
            else
                GetCaptchaCB(null);
        }

        private void CheckCloudKeyThreadMain()
        {
            CloudReturnData cd = CallCloudAPI(Api, UseKey, Param);
            if (cd == null)
            {
                CheckCloudKeyCB(false);
                return;
            }

            if (cd.code == 1)
                CheckCloudKeyCB(true);
            else
                CheckCloudKeyCB(false);
        }

        /// <summary>
        /// Synchronous and blocking. It returns false without any network call when no key is
        /// stored; otherwise the server must answer code 1.
        /// </summary>
        public static bool CheckCloudKey()
        {
            string key = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key);
            if (string.IsNullOrEmpty(key))
                return false;

            CloudReturnData cd = CallCloudAPI(API_AUTH_VERIFYKEY, true, "{}");
            if (cd == null || cd.code != 1)
                return false;

            return true;
        }

        /// <summary>
        /// Hands out the stored key only after the server has accepted it. It returns null when the
        /// key is missing or rejected, or when the call fails.
        /// </summary>
        public static string GetCloudKey()
        {
            if (CheckCloudKey())
                return UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key);

            return null;
        }

        public static CloudAccount GetCloudAccount()
        {
            CloudAccount account = new CloudAccount();
            account.account = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Account);
            account.password = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Password);
            return account;
        }

        /// <summary>
        /// A null argument leaves that setting unchanged, while an empty string overwrites it. Save
        /// runs every time, even when all three are null.
        /// </summary>
        public static void SetCloudSettings(string account, string password, string cloudKey)
        {
            if (account != null)
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, account);

            if (password != null)
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, password);

            if (cloudKey != null)
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, cloudKey);

            UserSettings.Save();
        }

        /// <summary>
        /// Picks the URL by testing whether the name starts with a prefix. Auth calls also replace
        /// the process-wide ServicePointManager.CertificatePolicy, which affects later requests of
        /// every kind. A name with an unknown prefix throws NotSupportedException.
        /// </summary>
        private static HttpWebRequest CreatRequest(string Api)
        {
            HttpWebRequest request = null;

            if (Api.IndexOf(API_AUTH) == 0)
            {
                ServicePointManager.CertificatePolicy = new AcceptAllCertificatePolicy();
                request = (HttpWebRequest)WebRequest.Create(SERVER_AUTH_API_URL);
            }
            else if (Api.IndexOf(API_SNS) == 0)
            {
                request = (HttpWebRequest)WebRequest.Create(SERVER_SNS_API_URL);
            }
            else if (Api.IndexOf(API_VIDEO) == 0)
            {
                request = (HttpWebRequest)WebRequest.Create(SERVER_VIDEO_API_URL);
            }
            else if (Api.IndexOf(API_MARKET) == 0)
            {
                request = (HttpWebRequest)WebRequest.Create(SERVER_MARKET_API_URL);
            }
            else if (Api.IndexOf(API_EBOOK) == 0)
            {
                request = (HttpWebRequest)WebRequest.Create(SERVER_EBOOK_API_URL);
            }
            else
            {
                throw new NotSupportedException();
            }

            return request;
        }

        public static CloudReturnData CallCloudAPI(string Api, bool UseKey, string Param)
        {
            // CreatRequest runs before the try block, so NotSupportedException for an unknown
            // prefix reaches the caller instead of turning into a null return.
            HttpWebRequest request = CreatRequest(Api);

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "Pririlor PC-Client v" + Assembly.GetExecutingAssembly().GetName().Version;
            request.Referer = Config.GetGUIDValue();

            // Builds the body from URL-encoded fields, for example
            // api=auth.Login&key=&param=...&agent=pcclient; key stays empty when UseKey is false.
            string content = "api=" + HttpUtility.UrlEncode(Api);
            content += "&key=" + (UseKey ? HttpUtility.UrlEncode(UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key)) : "");
            content += "&param=" + HttpUtility.UrlEncode(Param);
            content += "&agent=" + HttpUtility.UrlEncode(API_AGENT);

            // ContentLength must be the UTF-8 byte count, not the character count, because
            // non-ASCII params encode to more bytes than characters.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
            try
            {
                request.ContentLength = bytes.Length;
                using (Stream reqstream = request.GetRequestStream())
                {
                    reqstream.Write(bytes, 0, bytes.Length);

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string result = reader.ReadToEnd();

                                CloudReturnData crd = JsonConvert.DeserializeObject<CloudReturnData>(result);
                                // Login status is updated from every parsed reply, not only auth
                                // calls, so code 2000 from any API marks the user logged out. If
                                // an exception is thrown before this line, the status is left
                                // unchanged.
                                TryChangeLogin(Api, crd);
                                return crd;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Cloud]", "An error during call cloud:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Only four cases change the status: a null parse result, code 2000 from any API, 2001
        /// from login and 1 from logout. All other replies leave it as it was.
        /// </summary>
        private static void TryChangeLogin(string Api, CloudReturnData crd)
        {
            if (crd == null)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }

            if (crd.code == 2000)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }

            if (crd.code == 2001 && Api == API_AUTH_LOGIN)
            {
                LoginStatus.ChangeLoginStatus(true);
                return;
            }

            if (crd.code == 1 && Api == API_AUTH_LOGOUT)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }
        }

        /// <summary>
        /// True only for a non-null reply with code 1. A successful login returns 2001, so this
        /// reports false for it.
        /// </summary>
        public static bool ApiSuccess(CloudReturnData rtnData)
        {
            if (rtnData == null)
                return false;
            if (rtnData.code != 1)
                return false;
            return true;
        }

        /// <summary>
        /// A blocking counterpart of DoCloudLogin. It does not record the login name, and it turns
        /// any exception, such as unexpected data in the reply, into false.
        /// </summary>
        public static bool CloudLogin(string account, string password)
        {
            try
            {
                CloudReturnData cd = CallCloudAPI(API_AUTH_LOGIN, false, JsonConvert.SerializeObject(new { login = account, password = password }));
                if (cd == null || cd.code != 2001)
                    return false;

                CloudReturnLoginData rldata = JsonConvert.DeserializeObject<CloudReturnLoginData>(cd.data.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, rldata.key);
                UserSettings.Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the auto-login flag together with the account and password; CloudNotRemember
        /// clears them to empty strings and saves.
        /// </summary>
        public static void CloudRemember(string account, string password)
        {
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_AutoLogin, bool.TrueString);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, account);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, password);
            UserSettings.Save();
        }

        public static void CloudNotRemember()
        {
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_AutoLogin, bool.FalseString);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, "");
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, "");
            UserSettings.Save();
        }

        /// <summary>
        /// Passes whatever values are stored straight to DoCloudLogin, without checking that any
        /// were remembered.
        /// </summary>
        public static void DoAutoLogin(LoginCallback callback)
        {
            string account = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Account);
            string password = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Password);

            DoCloudLogin(account, password, callback);
        }

        /// <summary>
        /// CreatRequest installs this for auth requests. CheckValidationResult accepts a
        /// certificate only when certProb is 0, meaning no problem was reported.
        /// </summary>
        internal class AcceptAllCertificatePolicy : ICertificatePolicy
        {
            public AcceptAllCertificatePolicy()
            {
            }

            public bool CheckValidationResult(ServicePoint sPoint, X509Certificate cert, WebRequest wRequest, int certProb)
            {
                return certProb == 0;
            }
        }
    }

    public class LoginStatusEventArgs : EventArgs
    {
        public int code;
        public string message;
    }
}
