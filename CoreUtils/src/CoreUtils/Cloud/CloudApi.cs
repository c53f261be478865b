/*
 * Wraps a form-encoded POST protocol for several cloud endpoints, picking the endpoint from the
 * prefix of an API name, and tracks login state in a lazily created singleton. Synchronous calls
 * go through CallCloudAPI, which builds the request, reads the JSON reply into CloudReturnData,
 * lets HandleResponseStatus update LoginStatus, and returns null on any exception. Each Do* method
 * builds a CloudApi holding the api name, key flag, param and one callback, then runs the matching
 * private worker on a new thread, so callbacks run on that thread and not the caller's. The key
 * from a successful login is stored through UserSettings and sent back in the key field of later
 * calls that set UseKey.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;

using System.Web;

using Newtonsoft.Json;
using CoreUtils.Common;

namespace CoreUtils.Cloud
{
    /// <summary>
    /// Only OnLoginStatusChanged creates these, and it always sets message to the fixed text
    /// "Status changed", so handlers should rely on code alone.
    /// </summary>
    public class LoginStatusEventArgs : EventArgs {
        public int code;              //状态码 0表失败  1表成功
        public string message;        //提示消息
    }

    /// <summary>
    /// All public members are static and go through GetInstance, so callers never hold the instance
    /// and share one login flag, account name and listener list.
    /// </summary>
    public class LoginStatus
    {
        private static LoginStatus mInstance;
        /// <summary>
        /// Starts false, so GetLoginStatus reports logged out until some reply makes
        /// HandleResponseStatus call ChangeLoginStatus(true).
        /// </summary>
        private bool mHasLogin = false;
        private string mLoginName;

        /// <summary>
        /// The instance is private, so handlers can only be attached and detached through
        /// AddLoginStatusListener and RemoveLoginStatusListener.
        /// </summary>
        public event EventHandler<LoginStatusEventArgs> LoginStatusChanged;
        #region 获取单例
        private static LoginStatus GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new LoginStatus();
            }
            return mInstance;
        }
        #endregion

        #region 登录状态改变
        /// <summary>
        /// The flag is set before raising, so a handler that calls GetLoginStatus sees the new
        /// value; the event fires even when the value is unchanged, so repeated LOGIN_REQUIRED
        /// replies each raise a logged-out notification.
        /// </summary>
        private void OnLoginStatusChanged(bool hasLogin)
        {
            mHasLogin = hasLogin;
            if (LoginStatusChanged != null)
                LoginStatusChanged(this, new LoginStatusEventArgs{code= hasLogin ? 1 : 0, message = "Status changed" });
        }
        #endregion

        #region 获取登录状态
        public static bool GetLoginStatus()
        {
            return GetInstance().mHasLogin;
        }
        #endregion

        #region 改变登录状态
        public static void ChangeLoginStatus(bool hasLogin)
        {
            GetInstance().OnLoginStatusChanged(hasLogin);
        }
        #endregion

        #region 添加登录状态改变监听器
        public static void AddLoginStatusListener(EventHandler<LoginStatusEventArgs> Listener) {
            GetInstance().LoginStatusChanged += Listener;
        }
        #endregion

        #region 移除登录状态改变监听器
        public static void RemoveLoginStatusListener(EventHandler<LoginStatusEventArgs> Listener)
        {
            GetInstance().LoginStatusChanged -= Listener;
        }
        #endregion

        #region 设置/获取登录的帐户名
        /// <summary>
        /// DoCloudLogin sets this before the request is sent, so the name is stored even when the
        /// login later fails.
        /// </summary>
        public static void SetLoginName(string LoginName)
        {
            GetInstance().mLoginName = LoginName;
        }

        public static string GetLoginName()
        {
            return GetInstance().mLoginName;
        }
        #endregion
    }

    /// <summary>
    /// Static members form the synchronous API and settings helpers; an instance exists only to
    /// carry one asynchronous call's arguments and callback onto its worker thread.
    /// </summary>
    public class CloudApi
    {
        /* Common KEY */
        public const string API_AGENT = "pcclient";        //agent 标记PC_CLIENT

        /* Auth KEY */
        public const string API_AUTH              = "auth.";
        /// <summary>
        /// GetHttpWebRequest posts every api name starting with API_AUTH to this address, and also
        /// installs the certificate policy first.
        /// </summary>
        public const string SERVER_AUTH_API_URL   = "http://203.0.113.10/auth/api";

        //------
        public const string API_AUTH_LOGIN        = "auth.Login";
        public const string API_AUTH_LOGOUT       = "auth.Logout";

        //registrations
        public const string API_AUTH_REGISTER             = "auth.Register";

        //verifications
        public const string API_AUTH_VERIFYACCOUNT        = "auth.VerifyAccount";
        public const string API_AUTH_REQUESTREGISTRATIONKEY        = "auth.RequestRegistrationKey";

        //captchas
        public const string API_AUTH_GETCAPTCHA        = "auth.GetCaptcha";

        //recoveries
        public const string API_AUTH_REQUESTRECOVERYKEY        = "auth.RequestRecoveryKey";
        public const string API_AUTH_GETQUESTION        = "auth.GetQuestion";
        public const string API_AUTH_RECOVERPASSWORD        = "auth.RecoverPassword";


        //advance change passwords，need to login
        public const string API_AUTH_CHANGEPASSWORD        = "auth.ChangePassword";
        public const string API_AUTH_CHANGEQA  = "auth.ChangeQA";
        public const string API_AUTH_CHANGEPQA  = "auth.ChangePQA";

        //checks
        public const string API_AUTH_VERIFYKEY        = "auth.VerifyKey";

        /* SNS KEY */
        public const string API_SNS                                = "sns.";
        /// <summary>
        /// Used for api names starting with API_SNS.
        /// </summary>
        public const string SERVER_SNS_API_URL                  = "http://192.168.2.83:9080/sns/api";

        //账户操作
        public const string API_SNS_ADDACCOUNT                               = "sns.AddAccount";
        public const string API_SNS_EDITACCOUNT                               = "sns.EditAccount";
        public const string API_SNS_REMOVEACCOUNT                               = "sns.RemoveAccount";
        public const string API_SNS_GETACCOUNTS                               = "sns.GetAccounts";
        public const string API_SNS_GETFRIENDS                               = "sns.GetFriends";
        public const string API_SNS_GETBINDINGS                               = "sns.GetBindings";

        //contacts 列表及通讯录操作
        public const string API_SNS_UPLOADCONTACTS                   = "sns.UploadContacts";
        public const string API_SNS_UPLOADBINDINGS                      = "sns.UploadBindings";
        public const string API_SNS_AUTOBIND                      = "sns.AutoBind";

        /* VIDEO KEY */
        public const string API_VIDEO              = "video.";
        public const string SERVER_VIDEO_API_URL   = "http://203.0.113.10/video/api";
        public const string API_VIDEO_DLL_URL = "http://203.0.113.10/video/GetVideoDllDownloadPath";
        public const string API_VIDEO_ADDRESS = "video.videoServerApi";

        /* Market KEY */
        public const string API_MARKET              = "market.";
        /// <summary>
        /// The market and ebook addresses and names are static fields rather than constants, so
        /// unlike the others they can be reassigned at run time.
        /// </summary>
        public static string SERVER_MARKET_API_URL   = "http://client.appmarket.example/market/api";
        public static string API_MARKET_PCMARKET     = "market.PCMarket";

        /* Ebook KEY */
        public const string API_EBOOK              = "ebook.";
        public static string SERVER_EBOOK_API_URL   = "http://phone.appmarket.example/market/api";
        public static string API_MARKET_BOOK     = "ebook.BookReader";

        /* MSG KEY */
        public const string SERVER_HTTP_URL = "http://203.0.113.10";

        /*API说明：API_***主要用于服务器端解析使用，API_***表示指定一项功能的具体集合，该值的含义更多取决于SERVER_***，而SERVER_***   则表示服务器的地址*/

//--API接口处理部分开始

        public delegate void LoginCallback(bool success, int code, string errMsg);
        /// <summary>
        /// Each delegate type pairs with one constructor and one private worker; an instance sets
        /// only the callback field for the constructor used, and the other three stay null.
        /// </summary>
        public delegate void ApiCallback(CloudReturnData crd);
        public delegate void GetCaptchaCallback(CaptchaInfo ci);
        public delegate void CheckCloudKeyCallback(bool ok);

        /// <summary>
        /// Set once in the constructor and read by the worker on the background thread; no other
        /// code changes them.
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
        /// Returns at once; Callback later receives the reply, or null if the request or parse
        /// threw, on the new thread.
        /// </summary>
        public static void DoCallApi(string Api, bool UseKey, string Param, ApiCallback Callback)
        {
            CloudApi cloudApi = new CloudApi(Api, UseKey, Param, Callback);
            Thread Action = new Thread(new ThreadStart(cloudApi.__DoCallApi));
            Action.Start();
        }

        public static void DoCloudLogin(string account, string password, LoginCallback Callback)
        {
            LoginStatus.SetLoginName(account);

            // Param is a JSON-like object with unquoted keys and single-quoted values;
            // JsonConvert.ToString with a single quote escapes quotes inside the values, so the
            // account ab gives {login:'ab',password:...}.
            CloudApi cloudApi = new CloudApi(API_AUTH_LOGIN, false, "{login:" + JsonConvert.ToString(account, '\'') + ",password:" + JsonConvert.ToString(password, '\'') + "}", Callback);
            Thread Action = new Thread(new ThreadStart(cloudApi.__DoCloudLogin));
            Action.Start();
        }

        public static void DoCloudLogin(string account, string password, string captcha, string hash, LoginCallback Callback)
        {
            LoginStatus.SetLoginName(account);

            // Same request shape as the two-argument overload, with the captcha and hash strings
            // appended as two more single-quoted fields.
            CloudApi cloudApi = new CloudApi(API_AUTH_LOGIN, false, "{login:" + JsonConvert.ToString(account, '\'') + ",password:" + JsonConvert.ToString(password, '\'') + ",captcha:"+JsonConvert.ToString(captcha, '\'')+",hash:"+JsonConvert.ToString(hash, '\'')+"}", Callback);
            Thread Action = new Thread(new ThreadStart(cloudApi.__DoCloudLogin));
            Action.Start();
        }

        public static void DoGetCaptcha(GetCaptchaCallback Callback)
        {
            CloudApi cloudApi = new CloudApi(API_AUTH_GETCAPTCHA, false, "{}", Callback);
            Thread Action = new Thread(new ThreadStart(cloudApi.__DoGetCaptcha));
            Action.Start();
        }

        public static void DoCheckCloudKey(CheckCloudKeyCallback Callback)
        {
            CloudApi cloudApi = new CloudApi(API_AUTH_VERIFYKEY, true, "{}", Callback);
            Thread Action = new Thread(new ThreadStart(cloudApi.__DoCheckCloudKey));
            Action.Start();
        }

        /*---------------------------------------------------------*/
        //__DoCallApi
        private void __DoCallApi()
        {
            // No null check here, so Callback itself must handle null for a failed call.
            CloudReturnData rtnData= CallCloudAPI(Api, UseKey, Param);
            Callback(rtnData);
        }

        private void __DoCloudLogin()
        {
            CloudReturnData rtnData = CallCloudAPI(Api, UseKey, Param);
            // Null means CallCloudAPI caught an exception, so the callback gets UNDEFINED rather
            // than a server code.
            if(rtnData == null)
            {
                LoginCB(false, CloudAPICode.UNDEFINED,"网络连接出错");
            }
            else{
                if(rtnData.code == CloudAPICode.LOGIN_SUCCESS)
                {
                    // On success the data field holds a nested object whose key is stored as
                    // Cloud_Key; later calls with UseKey set send that stored key.
                    CloudReturnLoginData loginData = JsonConvert.DeserializeObject<CloudReturnLoginData>(rtnData.data.ToString());
                    UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, loginData.key);
                    LoginCB(true, 0,"登录成功");
                }
                else if (rtnData.code == CloudAPICode.ACCOUNT_LOCKED)
                {
                    string message = "";
                    // For a locked account, msg is parsed as a millisecond count and rendered by
                    // FormatTime inside the user message.
                    message = CloudAPICodeMsg.GetAPICodeDescription(rtnData.code)+",请在"+FormatTime(int.Parse(rtnData.msg))+"后登陆!";
                    LoginCB(false, rtnData.code,message);
                }
                else
                    LoginCB(false, rtnData.code, CloudAPICodeMsg.GetAPICodeDescription(rtnData.code));
            }
        }

        /// <summary>
        /// Divides step by step and stops at the first unit whose count is under the next step,
        /// dropping remainders: 5400000 gives 5400 seconds, then 90 minutes, then 1 hour, so the
        /// result is 1 followed by the hour unit.
        /// </summary>
        private string FormatTime(int ms)
        {
            if (ms < 1000)
            {
                return ms + "毫秒";
            }
            ms = ms / 1000;
            if (ms < 60)
            {
                return ms + "秒钟";
            }
            ms = ms / 60;
            if (ms < 60)
            {
                return ms + "分钟";
            }
            ms = ms / 60;
            if (ms < 24)
            {
                return ms + "小时";
            }
            ms = ms / 24;
            return ms + "天";
        }

        private void __DoGetCaptcha()
        {
            CloudReturnData rtnData = CallCloudAPI(Api, UseKey, Param);
            // Both a failed call and a non-SUCCESS code yield null, so the callback cannot tell a
            // network error from a refusal.
            if (rtnData != null && rtnData.code == CloudAPICode.SUCCESS)
            {
                CaptchaInfo ret = JsonConvert.DeserializeObject<CaptchaInfo>(rtnData.data.ToString());
                GetCaptchaCB(ret);
            }
            else
            {
                GetCaptchaCB(null);
            }
        }

        private void __DoCheckCloudKey()
        {
            // Null and any code other than SUCCESS both report false.
            CloudReturnData rtnData = CallCloudAPI(Api, UseKey, Param);
            if(rtnData == null)
            {
                CheckCloudKeyCB(false);
            }
            else
            {
                if (rtnData.code == CloudAPICode.SUCCESS)
                {
                    CheckCloudKeyCB(true);
                }
                else
                    CheckCloudKeyCB(false);
            }
        }

        /*-----------------------------------------------------------*/
        //CheckCloudKey
        public static bool CheckCloudKey()
        {
            // Runs on the caller's thread; with no stored key it returns false without any network
            // request.
            string cloudKey = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key);
            if (string.IsNullOrEmpty(cloudKey))
            {
                return false;
            }

            string Api = API_AUTH_VERIFYKEY;
            bool UseKey = true;
            string Param = "{}";

            CloudReturnData rtnData = CallCloudAPI(Api, UseKey, Param);

            if (rtnData == null || rtnData.code != CloudAPICode.SUCCESS)
            {
                return false;
            }

            return true;
        }

        /*-----------------------------------------------------------*/
        //GetCloudKey
        public static string GetCloudKey()
        {
            // Each call makes a verification round trip, and returns null when the key is missing
            // or the server rejects it.
            if (!CheckCloudKey())
                return null;

            return UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key);
        }

        /*-----------------------------------------------------------*/
        //GetCloudAccount
        public static CloudAccount GetCloudAccount()
        {
            // Reads only stored values, with no network call; values cleared by CloudNotRemember
            // come back as empty strings.
            CloudAccount cloudAccount = new CloudAccount();
            cloudAccount.account = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Account);
            cloudAccount.password = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Password);

            return cloudAccount;
        }

        /*-----------------------------------------------------------*/
        //SetCloudSettings
        public static void SetCloudSettings(string account, string password, string cloudKey)
        {
            // A null argument leaves that stored value unchanged, while an empty string overwrites
            // it.
            if (account != null)
            {
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, account);
            }
            if (password != null)
            {
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, password);
            }
            if (cloudKey != null)
            {
                 UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, cloudKey);
            }
        }

        /*-----------------------------------------------------------*/
        //获取HTTP请求对象
        private static HttpWebRequest GetHttpWebRequest(string Api)
        {
            HttpWebRequest request = null;

            // IndexOf equal to 0 is a prefix test; an unknown prefix throws NotSupportedException,
            // and since CallCloudAPI calls this before its try block, that exception reaches the
            // caller or ends the worker thread.
            if (Api.IndexOf(API_AUTH) == 0)
            {
                //不完善的https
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
            HttpWebRequest request = GetHttpWebRequest(Api);

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // The user agent carries the executing assembly's version, and the Referer header
            // carries the value from Config.GetGUIDValue.
            request.UserAgent = "Pririlor PC-Client " + "v" + Assembly.GetExecutingAssembly().GetName().Version;
            request.Referer = Config.GetGUIDValue();

            // Each field is URL-encoded on its own; the key field is sent empty when UseKey is
            // false.
            string urlencodedData = "api=" + HttpUtility.UrlEncode(Api);
            urlencodedData += "&key=" + (UseKey? HttpUtility.UrlEncode(UserSettings.GetKeyValue(UserSettings.Type.Cloud_Key)) : "") ;
            urlencodedData += "&param=" + HttpUtility.UrlEncode(Param);
            urlencodedData += "&agent=" + HttpUtility.UrlEncode(API_AGENT);

            // URL encoding leaves only ASCII characters, so the UTF-8 byte count equals the string
            // length and serves as ContentLength.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(urlencodedData);
            try
            {
                // HttpWebRequest needs ContentLength set before GetRequestStream is called, which
                // is why it comes first.
                request.ContentLength = data.Length;
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(data, 0, data.Length);
                    // The response is read while the request stream is still open, and
                    // HandleResponseStatus runs before the data is returned, so login listeners
                    // are notified before any callback.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        using (Stream respStream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(respStream))
                            {
                                string jsonResult = reader.ReadToEnd();
                                CloudReturnData rtnData = JsonConvert.DeserializeObject<CloudReturnData>(jsonResult);

                                HandleResponseStatus(Api, rtnData);
                                return rtnData;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the WebException that GetResponse throws for an error
                // status or a JSON parse error, is logged and turned into null;
                // HandleResponseStatus is skipped, so login state stays as it was.
                LogEx.TRACE("[Cloud]", "An error during call cloud:" + ex.Message);
                return null;
            }

        }
        /*-----------------------------------------------------------*/
        private static void HandleResponseStatus(string Api, CloudReturnData Data)
        {
            // Reached when the body deserializes to null, as with an empty body or a literal null,
            // and treated as logged out.
            if (Data == null)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }

            // LOGIN_REQUIRED from any api marks the user logged out; other codes change state only
            // for the login and logout apis checked below.
            if (Data.code == CloudAPICode.LOGIN_REQUIRED)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }

            // LOGIN_SUCCESS counts only for API_AUTH_LOGIN, so the same code from another api
            // leaves the state unchanged.
            if (Data.code == CloudAPICode.LOGIN_SUCCESS && Api == API_AUTH_LOGIN)
            {
                LoginStatus.ChangeLoginStatus(true);
                return;
            }
            if (Data.code == CloudAPICode.SUCCESS && Api == API_AUTH_LOGOUT)
            {
                LoginStatus.ChangeLoginStatus(false);
                return;
            }
        }

        /// <summary>
        /// True only for a non-null reply whose code is SUCCESS; LOGIN_SUCCESS from a login does
        /// not count here.
        /// </summary>
        public static bool ApiSuccess(CloudReturnData rtnData)
        {
            if (rtnData == null)
                return false;
            if (rtnData.code != CloudAPICode.SUCCESS)
                return false;
            return true;
        }

        /// <summary>
        /// Blocking counterpart of the two-argument DoCloudLogin that returns only a boolean;
        /// unlike it, it does not set the login name, and any exception, including a bad data
        /// payload, yields false.
        /// </summary>
        public static bool CloudLogin(string account, string password)
        {
            try
            {
                string api = API_AUTH_LOGIN;
                bool UseKey = false;
                string Param = "{login:" + JsonConvert.ToString(account, '\'') + ",password:" + JsonConvert.ToString(password, '\'') + "}";

                CloudReturnData rtnData = CallCloudAPI(api, UseKey, Param);
                if (rtnData == null || rtnData.code != CloudAPICode.LOGIN_SUCCESS)
                {
                    return false;
                }

                CloudReturnLoginData loginData = JsonConvert.DeserializeObject<CloudReturnLoginData>(rtnData.data.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Cloud_Key, loginData.key);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public static void CloudRemember(string account, string password)
        {
            // Stores the password as given; DoAutoLogin reads these same values back to log in
            // again.
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_AutoLogin, Boolean.TrueString);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, account);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, password);
        }

        public static void CloudNotRemember()
        {
            // Clears the values to empty strings rather than removing them, so a later DoAutoLogin
            // would send empty credentials.
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_AutoLogin, Boolean.FalseString);
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Account, "");
            UserSettings.SetKeyValue(UserSettings.Type.Cloud_Password, "");
        }

        /// <summary>
        /// Does not read Cloud_AutoLogin, so the caller decides whether automatic login is enabled;
        /// the result arrives on a new thread as in DoCloudLogin.
        /// </summary>
        public static void DoAutoLogin(LoginCallback callback)
        {
            string account = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Account);
            string password = UserSettings.GetKeyValue(UserSettings.Type.Cloud_Password);

            DoCloudLogin(account, password, callback);
        }

        /*-----------------------------------------------------------*/
        public class AcceptAllCertificatePolicy : ICertificatePolicy
        {
            /// <summary>
            /// Returns true only when certProb is 0, meaning the framework reported no problem with
            /// the certificate; any nonzero problem code makes the check fail.
            /// </summary>
            public bool CheckValidationResult(ServicePoint sPoint, X509Certificate cert, WebRequest wRequest, int certProb)
            {
                return certProb == 0;
            }
        }
    }
}
