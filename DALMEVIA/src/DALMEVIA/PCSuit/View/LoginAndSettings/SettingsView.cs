/*
 * Backs the settings web page: Load points the browser at the cloud settings page and takes the
 * shared SNS adapter, and ExternalCall dispatches each action string the page sends. Actions read
 * or save backup preferences through UserSettings, bind, edit or unbind social accounts through
 * the adapter, or call cloud auth APIs, and their callbacks answer the page through OutCallJS.
 * OutCallJS and DoClose both raise eventHandler, so SetEventHandler must have been called before
 * any action that replies, and Load must run before account actions because it sets SnsAdapter.
 */
using CoreUtils.Cloud;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Model;
namespace DALMEVIA.PCSuit.View.LoginAndSettings
{
    /// <summary>
    /// 用户设置界面的View实现
    /// </summary>
    internal class SettingsView : WebView
    {
        /// <summary>
        /// 用户设置界面的View实现
        /// </summary>
        /// <param name="f">主窗体</param>
        /// <param name="h">Web回调事件</param>
        /// <param name="j">JS回调事件</param>
        /// <param name="p">Web资源根目录</param>
        public SettingsView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p) : base(f, h, j, p)
        {
        }

        /// <summary>
        /// Name and arguments of the last page function asked for by OutCallJS; the raised message
        /// leaves its Arg empty, so the handler of "CallJS" has to read them from these fields.
        /// </summary>
        public string CallJS_FunctionName;
        public string[] CallJS_FunctionArgs;
        private SNSAdapter SnsAdapter;
        /// <summary>
        /// Bound accounts keyed by type, rebuilt on each successful fetch; unbinding takes the
        /// login from here.
        /// </summary>
        private Dictionary<string, BindSnsInfo> SnsAccounts;

        /// <summary>
        /// 同步界面与数据
        /// </summary>
        public override void SynchronizeData() { }

        /// <summary>
        /// 将数据推送到界面上
        /// </summary>
        public override void PushDataToView() { }

        /// <summary>
        /// 载入设置页面
        /// </summary>
        public override void Load()
        {
            // The page path is relative to the web root given to the constructor.
            base.mBrowser.Url = new Uri(Path.Combine(mWebpath, "Cloud\\cloud_settings.html"));
            // The account actions in ExternalCall use this adapter, so they depend on Load having
            // run first.
            SnsAdapter = SNSAdapter.GetInstance();
        }

        public override void Refresh() { }

        #region event&delegate

        /// <summary>
        /// 界面与其它窗体交互的事件
        /// </summary>
        public event MessageEventHandler eventHandler;

        /// <summary>
        /// 设置界面与其它窗体交互事件的响应类
        /// </summary>
        /// <param name="handler"></param>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Clearing the event before adding leaves a single handler, so a second call replaces
            // the first instead of adding to it.
            this.eventHandler = null;
            this.eventHandler += handler;
        }

        #endregion

        public override void RetrieveData() { }

        #region Cloud
        /// <summary>
        /// 获取绑定SNS账号回调函数
        /// </summary>
        /// <param name="done"></param>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void GetAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                // A new dictionary replaces the old one, so accounts the adapter no longer returns
                // drop out of it.
                SnsAccounts = new Dictionary<string, BindSnsInfo>();
                //缓存绑定账号。
                BindSnsInfo[] Accounts = SnsAdapter.GetAccounts();

                for (int i = 0; i < Accounts.Length; i++)
                {
                    // Accounts are keyed by type, and a later account of the same type replaces
                    // the earlier one; types x, y, x give two entries, holding the second x.
                    if (SnsAccounts.ContainsKey(Accounts[i].type))
                    {
                        SnsAccounts.Remove(Accounts[i].type);
                    }
                    
                    SnsAccounts.Add(Accounts[i].type, Accounts[i]);
                }

                // The page gets the whole array from the adapter, duplicates included, not the
                // dictionary.
                string snsAccount = Newtonsoft.Json.JsonConvert.SerializeObject(Accounts);
                OutCallJS("clientCallback", new String[] { "refreshsnsinfo", snsAccount });
            }
            else
                OutCallJS("clientCallback", new String[] { "alert", "已绑定社交网络信息获取失败!" + CloudAPICodeMsg.GetAPICodeDescription(code) });
        }

        /// <summary>
        /// 绑定SNS账号回调函数
        /// </summary>
        /// <param name="done"></param>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void AddAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                // On success the page list is rebuilt through the fetch callback from the
                // adapter's current accounts; the code 0 and message passed are not read there.
                GetAccount_Callback(true, 0, "no need for refresh");
            }
            else
                OutCallJS("clientCallback", new String[] { "alert", "添加账号失败!" + CloudAPICodeMsg.GetAPICodeDescription(code) });
        }

        /// <summary>
        /// 修改SNS账号回调函数
        /// </summary>
        /// <param name="done"></param>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void EditAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                // Success rebuilds the page list the same way; a failure shows a fixed message and
                // does not use the code.
                GetAccount_Callback(true, 0, "no need for refresh");
            }
            else
                OutCallJS("clientCallback", new String[] { "alert", "账号验证失败，账号或密码错误!" });
        }

        /// <summary>
        /// 解除SNS账号回调函数
        /// </summary>
        /// <param name="done"></param>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void RemoveAccount_Callback(bool done, int code, string msg)
        {
            if (done)
            {
                GetAccount_Callback(true, 0, "no need for refresh");
            }
            else
                OutCallJS("clientCallback", new String[] { "alert", "解除绑定失败!" + CloudAPICodeMsg.GetAPICodeDescription(code) });
        }

        /// <summary>
        /// 获取安全问题回调函数
        /// </summary>
        /// <param name="crd"></param>
        private void GetQuestion_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
                OutCallJS("clientCallback", new String[] { "alert", "操作失败,请确认网络连接是否正常!" });
                return;
            }

            // Code 1 sends the serialized data to the page as the question; codes 3005 and 2102
            // show the API's own description; any other code shows a generic failure. A null
            // result means no answer and gets a connection message.
            if (crd.code == 1)
            {
                string temp = Newtonsoft.Json.JsonConvert.SerializeObject(crd.data);
                OutCallJS("clientCallback", new String[] { "getquestionok", temp });
            }
            else if ((crd.code == 3005) || (crd.code == 2102))
            {
                OutCallJS("clientCallback", new String[] { "alert", CloudAPICodeMsg.GetAPICodeDescription(crd.code) });
            }
            else
                OutCallJS("clientCallback", new String[] { "alert", "获取安全问题失败!" });
        }

        /// <summary>
        /// 通过原密码修改密码、问题、答案
        /// </summary>
        /// <param name="crd"></param>
        private void ChangePQA_Callback(CloudReturnData crd)
        {
            // The three change callbacks all answer through "resetsecuritydone": null gives a
            // connection message, code 1 a success text, code 2100 the API description, anything
            // else a failure text.
            if (crd == null) OutCallJS("clientCallback", new String[] { "resetsecuritydone", "修改失败,请确认网络连接是否正常!" });
            else if (crd.code == 1)
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "帐号密码、安全问题、安全答案修改成功!" });
            else if (crd.code == 2100) OutCallJS("clientCallback", new String[] { "resetsecuritydone", CloudAPICodeMsg.GetAPICodeDescription(crd.code) });
            else
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "帐号密码、安全问题、安全答案修改失败!" });
        }

        /// <summary>
        /// 通过原密码修改问题、答案回调函数
        /// </summary>
        /// <param name="crd"></param>
        private void ChangeQA_Callback(CloudReturnData crd)
        {
            if (crd == null) OutCallJS("clientCallback", new String[] { "resetsecuritydone", "修改失败,请确认网络连接是否正常!" });
            else if (crd.code == 1)
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "安全问题、安全答案修改成功!" });
            else if (crd.code == 2100) OutCallJS("clientCallback", new String[] { "resetsecuritydone", CloudAPICodeMsg.GetAPICodeDescription(crd.code) });
            else
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "安全问题、安全答案修改失败!" });
        }

        /// <summary>
        /// 通过原密码修改密码回调函数
        /// </summary>
        /// <param name="crd"></param>
        private void ChangePassword_Callback(CloudReturnData crd)
        {
            if (crd == null) OutCallJS("clientCallback", new String[] { "resetsecuritydone", "修改失败,请确认网络连接是否正常!" });
            else if (crd.code == 1)
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "密码修改成功!" });
            else if (crd.code == 2100) OutCallJS("clientCallback", new String[] { "resetsecuritydone", CloudAPICodeMsg.GetAPICodeDescription(crd.code) });
            else
                OutCallJS("clientCallback", new String[] { "resetsecuritydone", "密码修改失败!" });
        }
        #endregion

        /// <summary>
        /// 实现Web界面与主框架的交互调用
        /// </summary>
        /// <param name="id">Action唯一标识符</param>
        /// <param name="argv">字符串参数</param>
        public void ExternalCall(string id, string argv)
        {
            // A null or empty action throws, and so does any action not listed below.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("Action");
            switch (id)
            {
                case "loadbakupsettings":
                    {
                        backupSettings settings = new backupSettings();
                        // TryParse leaves false or 0 when the stored text is missing or malformed;
                        // the other three values are read only when auto backup is on and
                        // otherwise keep what backupSettings starts them with.
                        Boolean.TryParse(CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackup), out settings.auto);
                        if (settings.auto)
                        {
                            settings.backupitems = CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupItems);
                            Int32.TryParse(CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupFerq), out settings.ferq);
                            Int32.TryParse(CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupMode), out settings.mode);
                        }

                        string backupsetting = JsonConvert.SerializeObject(settings);
                        OutCallJS("clientCallback", new String[] { "setBackupSetting", backupsetting });
                        break;
                    }
                case "savebackupsettings":
                    {
                        backupSettings settings = JsonConvert.DeserializeObject<backupSettings>(argv);
                        // The flag is always stored, but items, frequency and mode only when it is
                        // on, so turning auto backup off leaves the earlier stored values in
                        // place.
                        CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackup, settings.auto.ToString());
                        if (settings.auto)
                        {
                            CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupItems, settings.backupitems);
                            CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupFerq, settings.ferq.ToString());
                            CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.BackupRestore_AutoBackupMode, settings.mode.ToString());
                        }
                        OutCallJS("clientCallback", new String[] { "alert", "备份设置保存成功!" });
                        break;
                    }
                case "doinitsns":
                    // If the adapter was already refreshed its cached accounts are sent at once;
                    // otherwise a refresh starts and GetAccount_Callback answers when it ends.
                    if (SnsAdapter.HasRefreshed)
                    {
                        GetAccount_Callback(true, 0, "no need for refresh");
                    }
                    else
                    {
                        SnsAdapter.RefreshSNS(new SNSAdapter.AdapterOperCallback(GetAccount_Callback));
                    }
                    
                    break;
                case "dobindsns":
                    // argv is the page's JSON for an Account4Cloud; its email, password and type
                    // go to the adapter.
                    Account4Cloud account = Newtonsoft.Json.JsonConvert.DeserializeObject<Account4Cloud>(argv);
                    SnsAdapter.AddAccount(account.email, account.password, account.type, new SNSAdapter.AdapterOperCallback(AddAccount_Callback));
                    break;
                case "doeditsns":
                    Account4Cloud eaccount = Newtonsoft.Json.JsonConvert.DeserializeObject<Account4Cloud>(argv);
                    SnsAdapter.EditAccount(eaccount.email, eaccount.password, eaccount.type, new SNSAdapter.AdapterOperCallback(EditAccount_Callback));
                    break;
                case "dounbindsns":
                    // argv is an account type whose login is read from SnsAccounts, so an earlier
                    // successful fetch must have cached that type; otherwise the lookup throws.
                    SnsAdapter.RemoveAccount(SnsAccounts[argv].login, argv, new SNSAdapter.AdapterOperCallback(RemoveAccount_Callback));
                    break;
                case "dochangepqa":
                    // argv is passed on unchanged as the request body; the reply arrives in the
                    // matching change callback.
                    CloudApi.DoCallApi("auth.ChangePQA", true, argv, ChangePQA_Callback);
                    break;
                case "dochangeqa":
                    CloudApi.DoCallApi("auth.ChangeQA", true, argv, ChangeQA_Callback);
                    break;
                case "dochangepassword":
                    CloudApi.DoCallApi("auth.ChangePassword", true, argv, ChangePassword_Callback);
                    break;
                case "getquestion":
                    {
                        ParamGetQuestion param = new ParamGetQuestion();
                        // The request names the logged-in user; argv from the page is not used
                        // here.
                        param.login = LoginStatus.GetLoginName();
                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(param);
                        CloudApi.DoCallApi("auth.GetQuestion", false, json, GetQuestion_Callback);
                        break;
                    }
                case "doclose":
                    DoClose();
                    break;
                case "opensnswebsite":
                    // Each two-letter code opens its fixed site with the system's default handler;
                    // any other value does nothing.
                    if (argv == "rr") { System.Diagnostics.Process.Start("http://www.renren.com"); }
                    if (argv == "kx") { System.Diagnostics.Process.Start("http://www.kaixin001.com"); }
                    if (argv == "sn") { System.Diagnostics.Process.Start("http://t.sina.com.cn"); }
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// JS简易回调函数
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="functionArgs"></param>
        private void OutCallJS(string functionName, string[] functionArgs)
        {
            // Name and arguments are stored before the event is raised, since the message itself
            // does not carry them.
            CallJS_FunctionName = functionName;
            CallJS_FunctionArgs = functionArgs;
            CallbackMessageEventArgs msg = new CallbackMessageEventArgs(this);
            msg.Operation = "CallJS";
            msg.ErrCode = "";
            msg.Arg = "";
            this.eventHandler(msg);
        }

        private void DoClose()
        {
            CallbackMessageEventArgs msg = new CallbackMessageEventArgs(this);
            // Asks the host, through the same event, to close this view.
            msg.Operation = "doclose";
            msg.ErrCode = "";
            msg.Arg = "";
            this.eventHandler(msg);
        }

        /// <summary>
        /// 处理从JS发出的数据请求
        /// </summary>
        /// <param name="action">JS Action</param>
        /// <param name="json">数据</param>
        public override void ProcessRequest(string action, string json)
        {
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        } 
    }
}
