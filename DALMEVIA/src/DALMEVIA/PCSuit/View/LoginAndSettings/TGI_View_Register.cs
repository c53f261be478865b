/*
 * Drives the account registration page and the social-network binding settings shown in a web
 * browser control. The page calls ExternalCall with an action id and a JSON argument, and each
 * action starts an asynchronous cloud or SNSAdapter request. Each request's callback reports back
 * through OutCallJS, which stores a function name and its arguments in public fields and raises
 * the cr event for the host. State carries across calls: the captcha hash from GetCaptcha_Callback
 * is sent with do_register. The account and password saved by do_register are reused by
 * validatecode, by requestkey and by the login after verification, so the page must follow that
 * order.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using CoreUtils.Cloud;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit.View.LoginAndSettings
{
    public class LoginInfo
    {
        public string account;
        public string password;
        public bool remember;
        public string captcha;
        public string hash;
    }

    /// <summary>
    /// Registration form as posted by the page; useEmail decides whether email or number becomes
    /// the login.
    /// </summary>
    public class registerInfo
    {
        public string number;
        public string email;
        public string password;
        public string captcha;
        public bool useEmail;
    }

    /// <summary>
    /// Body of the auth.Register call. Its field names become the JSON keys, so renaming one
    /// changes the request.
    /// </summary>
    public class registerInfoForCloud
    {
        public string login;
        public string password;
        public int roleId;
        public string captcha;
        public string hash;
    }

    /// <summary>
    /// Credentials for binding or editing a social account. email carries the account name passed
    /// to SNSAdapter, and type selects the network.
    /// </summary>
    public class Account4Cloud
    {
        public string email;
        public string password;
        public string type;
    }

    /// <summary>
    /// Body of auth.VerifyAccount, where key holds the code the user received.
    /// </summary>
    public class verifyAccountInfoForCloud
    {
        public string login;
        public string key;
        public string question;
        public string answer;
    }

    public class requestKeyInfoForCloud
    {
        public string login;
    }

    /// <summary>
    /// Auto-backup options from the settings page. ferq is stored as text, and the items, frequency
    /// and mode are saved only when auto is true.
    /// </summary>
    public class backupSettings
    {
        public bool auto;
        public string backupitems;
        public int ferq;
        public int mode;
    }

    public class snsInfo
    {
        public string email;
        public string password;
        public string type;
    }

    public class validateInfo
    {
        public string vcode;//邮箱校验码或者QQ验证码
        public string question; //验证问题
        public string answer;   //验证答案
    }

    public class RetrieveStep1Info
    {
        public string account;
        public string checkcode;
        public RetrieveStep1Info()
        {

        }
    }


    /// <summary>
    /// One bound social account as returned by SNSAdapter.GetAccounts. type is the key of the
    /// SnsAccounts map, and login is the value RemoveAccount is given.
    /// </summary>
    public class BindSnsInfo
    {
        public string id;
        public string medium_url;
        public string mdate;
        public string small_url;
        public string name;
        public string gender;
        public string login;
        public string large_url;
        public string cdate;
        public string password;
        public string type;
    }

    public class AccountsInfo
    {
        public BindSnsInfo[] accounts;
    }

    internal class RegisterView : WebView
    {
        /// <summary>
        /// Name and arguments of the latest page call. OutCallJS overwrites both just before
        /// raising the event, so a later call replaces them.
        /// </summary>
        public string CallJS_FunctionName;
        public string[] CallJS_FunctionArgs;
        /// <summary>
        /// Raised by OutCallJS, ShowLogin and RegisterDone. It stays null until a handler is
        /// attached, and raising it while null throws.
        /// </summary>
        private MessageEventHandler cr;
        /// <summary>
        /// Hash of the captcha last received, sent with the typed captcha on registration; it stays
        /// null until a captcha arrives.
        /// </summary>
        private string captchaHash;
        /// <summary>
        /// Set by do_register and read later by the duplicate-account message and by the login
        /// after verification.
        /// </summary>
        private registerInfo regInfo;
        /// <summary>
        /// The login chosen in do_register, reused for verification, for resending the key and for
        /// ShowLogin.
        /// </summary>
        private string account;

        /// <summary>
        /// Assigned in Load, so the SNS actions hit a null reference if they run before Load.
        /// </summary>
        private SNSAdapter SnsAdapter;
        /// <summary>
        /// Bound accounts keyed by network type. The map is rebuilt on each successful
        /// GetAccount_Callback and read by dounbindsns.
        /// </summary>
        private Dictionary<string, DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo> SnsAccounts;

        public RegisterView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {

        }

        #region implement cr handler

        
        public override void SynchronizeData()
        {

        }

        public override void PushDataToView()
        {
            
        }

        public override void Load()
        {
            // Points the browser at the registration page under the web root and fetches the
            // shared SNSAdapter.
            mBrowser.Url = new System.Uri(System.IO.Path.Combine(mWebpath, "Cloud\\cloud_register.html"));
            SnsAdapter = SNSAdapter.GetInstance();
        }

        public override void Refresh()
        {

        }

        /// <summary>
        /// Add and remove are synchronized on the instance, so concurrent subscribers update cr one
        /// at a time.
        /// </summary>
        public event MessageEventHandler eventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.cr += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.cr -= value;
            }
        }


        #endregion
        /// <summary>
        /// Unlike the eventHandler event, this drops every existing subscriber and leaves handler
        /// as the only one.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            this.cr = null;
            this.cr += handler;
        }
        public override void RetrieveData()
        {
        }

        #region Cloud Callbacks

        /// <summary>
        /// After a successful login the host is first asked to show the login view for the account,
        /// and then the page is told validation succeeded.
        /// </summary>
        void Login_Callback(bool success, int code, string errMsg)
        {
            if (success)
            {
                ShowLogin();
                OutCallJS("clientCallback", new string[] { "validateok", null });
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", errMsg });
            }
        }
        /// <summary>
        /// The hash is stored at once, while the image is fetched in a second asynchronous step
        /// that ends in DownloadCaptcha_Callback.
        /// </summary>
        void GetCaptcha_Callback(CaptchaInfo ci)
        {
            if (ci != null)
            {
                captchaHash = ci.hash;
                string path = WebImageDownload.GetPath(ci.url);
                WebImageDownload.GetImage(path, new WebImageDownload.DoneCallback(DownloadCaptcha_Callback));
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "网络连接出错，无法取得验证码" });
            }
        }
        /// <summary>
        /// The image bytes reach the page as Base64 text; null data would make ToBase64String
        /// throw.
        /// </summary>
        void DownloadCaptcha_Callback(byte[] data)
        {
            string content = System.Convert.ToBase64String(data);
            OutCallJS("clientCallback", new string[] { "setcaptcha", content });
        }
        /// <summary>
        /// Code 1 is success and returns before the captcha refresh. Each failure code picks its
        /// own message, with code 3000 worded for email or phone according to regInfo.useEmail.
        /// After any failure a new captcha is requested, so the next attempt has a fresh image and
        /// hash.
        /// </summary>
        void Register_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
                OutCallJS("clientCallback", new string[] { "alert", "注册失败,请确认网络连接是否正常!" });
            }
            else if (crd.code == 1)
            {
                OutCallJS("clientCallback", new string[] { "registerdone", null });
                return;
            }
            else if (crd.code == 3000)
            {
                if (regInfo.useEmail)
                {
                    OutCallJS("clientCallback", new string[] { "alert", "注册失败,该Email已经被注册!" });
                }
                else
                {
                    OutCallJS("clientCallback", new string[] { "alert", "注册失败,该手机号已经被注册!" });
                }
            }
            else if (crd.code == 3010)
            {
                OutCallJS("clientCallback", new string[] { "alert", "注册失败,校验码输入错误!" });
            }
            else if (crd.code == 3006)
            {
                OutCallJS("clientCallback", new string[] { "alert", "注册失败,用户名或密码无效!" });
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "注册失败,请确认网络连接是否正常!" });
            }

            //重新更新验证码
            CloudApi.DoGetCaptcha( new CloudApi.GetCaptchaCallback(GetCaptcha_Callback));
        }
        /// <summary>
        /// On success this logs in with the registered account and password through Login_Callback,
        /// which relies on do_register having set both.
        /// </summary>
        void VerifyAccount_Callback(CloudReturnData crd)
        {
            if (CloudApi.ApiSuccess(crd))
            {
                CloudApi.DoCloudLogin(account, regInfo.password, new CloudApi.LoginCallback(Login_Callback));
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "验证失败，请检查验证码!" });
            }
        }
        void RequestRegistrationKey_Callback(CloudReturnData crd)
        {
            if (CloudApi.ApiSuccess(crd))
            {
                OutCallJS("clientCallback", new string[] { "alert", "重新发送验证码成功" });
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "重新发送验证码失败!" });
            }
        }
        /// <summary>
        /// Rebuilds the map from the adapter's current accounts. If two accounts share a type the
        /// later one replaces the earlier: two of type sn leave only the second in the map, while
        /// the page still receives the full array.
        /// </summary>
        void GetAccount_Callback(bool done,int code,string msg) 
        {
            if (done)
            {
                SnsAccounts = new System.Collections.Generic.Dictionary<string, DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo>();
                DALMEVIA.PCSuit.View.LoginAndSettings.BindSnsInfo[] accs = SnsAdapter.GetAccounts();
                for (int i = 0; i < accs.Length; i++)
                {
                    if (SnsAccounts.ContainsKey(accs[i].type))
                    {
                        SnsAccounts.Remove(accs[i].type);
                    }
                    SnsAccounts.Add(accs[i].type, accs[i]);
                }
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(accs);
                OutCallJS("clientCallback", new string[] { "refreshsnsinfo", json });
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "已绑定社交网络信息获取失败!" + CloudAPICodeMsg.GetAPICodeDescription(code) });
            }

        }
        /// <summary>
        /// If the adapter already holds refreshed data, the cached list goes straight to the page
        /// through GetAccount_Callback with a placeholder code and message. Otherwise a refresh is
        /// requested first, with that same callback.
        /// </summary>
        void AddAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                if (SnsAdapter.HasRefreshed)
                {
                    GetAccount_Callback(true, 0, "no need for refresh");
                }
                else
                {
                    this.SnsAdapter.RefreshSNS(new SNSAdapter.AdapterOperCallback(GetAccount_Callback));
                }

            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "账号验证失败!" + CloudAPICodeMsg.GetAPICodeDescription(code) });
            }
        }
        /// <summary>
        /// Follows the same refresh-or-reuse path as AddAccount_Callback after an edit.
        /// </summary>
        void EditAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                if (SnsAdapter.HasRefreshed)
                {
                    GetAccount_Callback(true, 0, "no need for refresh");
                }
                else
                {
                    this.SnsAdapter.RefreshSNS(new SNSAdapter.AdapterOperCallback(GetAccount_Callback));
                }
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "账号验证失败!" + CloudAPICodeMsg.GetAPICodeDescription(code)});
            }
        }
        /// <summary>
        /// Follows the same refresh-or-reuse path after an unbind, so the page list drops the
        /// removed account.
        /// </summary>
        void RemoveAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                if (SnsAdapter.HasRefreshed)
                {
                    GetAccount_Callback(true, 0, "no need for refresh");
                }
                else
                {
                    this.SnsAdapter.RefreshSNS(new SNSAdapter.AdapterOperCallback(GetAccount_Callback));
                }
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "解除绑定失败!" + CloudAPICodeMsg.GetAPICodeDescription(code)});
            }
        }

        #endregion

        #region ExternalCall

        /// <summary>
        /// Dispatches a page action. An empty id throws ArgumentNullException and an unknown id
        /// throws InvalidOperationException, so the page may use only the ids handled below.
        /// </summary>
        public void ExternalCall(string id, string argv)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("Action");
            }
            

            switch (id)
            {
                case "getcaptcha":
                    {
                        CloudApi.DoGetCaptcha(new CloudApi.GetCaptchaCallback(GetCaptcha_Callback));
                        break;
                    }
                case "do_register":
                    {
                        // This local regInfo hides the field and is copied into it below, after
                        // the request body is built.
                        registerInfo regInfo = (registerInfo)Newtonsoft.Json.JsonConvert.DeserializeObject(argv, typeof(registerInfo));

                        registerInfoForCloud regInfoC = new registerInfoForCloud();
                        // The same choice between email and phone number sets both the login sent
                        // now and the account remembered for later steps.
                        regInfoC.login = regInfo.useEmail ? regInfo.email : regInfo.number;
                        regInfoC.password = regInfo.password;
                        // Every account created here is given roleId 1.
                        regInfoC.roleId = 1;
                        regInfoC.captcha = regInfo.captcha;
                        // This is the hash from the most recent GetCaptcha_Callback; if no captcha
                        // has arrived yet it is sent as null.
                        regInfoC.hash = captchaHash;

                        this.regInfo = regInfo;
                        account = regInfo.useEmail ? regInfo.email : regInfo.number;

                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(regInfoC);
                        CloudApi.DoCallApi("auth.Register", false, json, new CloudApi.ApiCallback(this.Register_Callback));


                        break;
                    }
                case "registerdone":
                    {

                        RegisterDone();
                        break;
                    }
                case "validatecode":
                    {
                        validateInfo ivalidate = (validateInfo)Newtonsoft.Json.JsonConvert.DeserializeObject(argv, typeof(validateInfo));
                        verifyAccountInfoForCloud vaifc = new verifyAccountInfoForCloud();

                        vaifc.answer = ivalidate.answer;
                        vaifc.question = ivalidate.question;
                        vaifc.key = ivalidate.vcode;
                        // Verification targets the account from the last do_register.
                        vaifc.login = account;

                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(vaifc);
                        CloudApi.DoCallApi("auth.VerifyAccount", false, json, new CloudApi.ApiCallback(this.VerifyAccount_Callback));

                        break;
                    }
                case "requestkey":
                    {
                        requestKeyInfoForCloud rkifc = new requestKeyInfoForCloud();
                        // The resend goes to the account remembered from do_register.
                        rkifc.login = account;

                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(rkifc);
                        CloudApi.DoCallApi("auth.RequestRegistrationKey", false, json, new CloudApi.ApiCallback(this.RequestRegistrationKey_Callback));
                        break;
                    }
                case "savebackupsettings":
                    {
                        backupSettings settings = (backupSettings)Newtonsoft.Json.JsonConvert.DeserializeObject(argv, typeof(backupSettings));


                        // The auto flag is always written. The item list, frequency and mode are
                        // written only when auto is true, so turning auto off leaves the earlier
                        // values stored.
                        UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_AutoBackup, settings.auto.ToString());
                        if (settings.auto)
                        {
                            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_AutoBackupItems, settings.backupitems);
                            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_AutoBackupFerq, settings.ferq.ToString());
                            UserSettings.SetKeyValue(UserSettings.Type.BackupRestore_AutoBackupMode, settings.mode.ToString());
                        }

                        OutCallJS("clientCallback", new string[] { "savebackupsettingsdone", null });
                        break;
                    }
                case "dobindsns":
                    {
                        Account4Cloud snsAccount = (Account4Cloud)Newtonsoft.Json.JsonConvert.DeserializeObject(argv, typeof(Account4Cloud));
                        // The result comes back in AddAccount_Callback, which refreshes the bound
                        // list before it is shown.
                        this.SnsAdapter.AddAccount(snsAccount.email, snsAccount.password, snsAccount.type, new SNSAdapter.AdapterOperCallback(AddAccount_Callback));
                        break;
                    }
                case "doeditsns":
                    {
                        Account4Cloud snsAccount = (Account4Cloud)Newtonsoft.Json.JsonConvert.DeserializeObject(argv, typeof(Account4Cloud));
                        this.SnsAdapter.EditAccount(snsAccount.email, snsAccount.password, snsAccount.type, new SNSAdapter.AdapterOperCallback(EditAccount_Callback));
                        break;
                    }
                case "dounbindsns":
                    {
                        // argv is the network type, and its login is taken from SnsAccounts. The
                        // map must therefore have been filled by GetAccount_Callback, and a type
                        // that is not in it throws from the dictionary indexer.
                        this.SnsAdapter.RemoveAccount(this.SnsAccounts[argv].login, argv, new SNSAdapter.AdapterOperCallback(RemoveAccount_Callback));
                        break;
                    }
                case "showtos":
                    {
                        // Opens the terms page in the default browser, then tells the page it was
                        // shown.
                        Process.Start("http://help.example/tos");
                        OutCallJS("clientCallback", new string[] { "showtos", null });

                        break;
                    }
                case "opensnswebsite":
                    {
                        // argv is a short network code that opens one of three fixed sites; any
                        // other code opens nothing.
                        if (argv == "rr")
                        {
                            Process.Start("http://www.renren.com");
                        }
                        if (argv == "kx")
                        {
                            Process.Start("http://www.kaixin001.com");
                        }
                        if (argv == "sn")
                        {
                            Process.Start("http://t.sina.com.cn");
                        }
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException();
                    }
            }

        }

        public override void ProcessRequest(string action, string json)
        {
        }

        #endregion

        #region commands
        /// <summary>
        /// Stores the call in the public fields, then raises cr with Operation CallJS and an empty
        /// error and argument. The host learns what to run only from those fields.
        /// </summary>
        void OutCallJS(string functionName, string[] functionArgs)
        {
            CallJS_FunctionName = functionName;
            CallJS_FunctionArgs = functionArgs;
            // invoke
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(this);
            e.Operation = "CallJS";
            e.ErrCode = "";
            e.Arg = "";
            cr(e); // raising event
        }

        /// <summary>
        /// Passes the remembered account as Arg.
        /// </summary>
        void ShowLogin()
        {
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(this);
            e.Operation = "ShowLogin";
            e.ErrCode = "";
            e.Arg = account;
            cr(e);
        }

        /// <summary>
        /// Passes the page's registerdone action on to the host as an event.
        /// </summary>
        void RegisterDone()
        {
            CallbackMessageEventArgs e = new CallbackMessageEventArgs(this);
            e.Operation = "registerdone";
            e.ErrCode = "";
            e.Arg = "";
            cr(e);
        }


        #endregion

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            
        }


    }
}
