/*
 * Drives the password-recovery web page. Load points the embedded browser at a local HTML page,
 * and the page calls ExternalCall with an action id and a JSON argument. Each action starts a
 * CloudApi request, and its callback reports back through OutCallJS, which stores a function name
 * and arguments and raises the registered MessageEventHandler with Operation "CallJS". The
 * captchaHash and account fields carry state between steps, so the page must fetch a captcha and
 * submit the account step before resending the code, asking for the question or resetting the
 * password. There are two captcha pipelines: the first ends in "setcaptcha" and the second ends in
 * "setcaptcha2".
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using CoreUtils;
using CoreUtils.Cloud;
using Newtonsoft.Json;
using System.IO;

namespace DALMEVIA.PCSuit.View.LoginAndSettings
{
    /// <summary>
    /// 忘记密码
    /// </summary>
    class RetrievePasswordView:WebView
    {
        /// <summary>
        /// These are read by the handler of the "CallJS" message. Each OutCallJS call overwrites
        /// them, so they hold only the most recent request.
        /// </summary>
        public string CallJS_FunctionName;
        public string[] CallJS_FunctionArgs;

        /// <summary>
        /// Set from CaptchaInfo.hash by both captcha callbacks and sent as the hash of the next
        /// RequestRecoveryKey call. Fetching a newer captcha replaces it.
        /// </summary>
        string captchaHash;
        /// <summary>
        /// Recorded by the "getvalidatecode" step and reused as the login for "resendVC",
        /// "getquestion" and "resetpassword". It stays null until that step runs.
        /// </summary>
        string account;

        public RetrievePasswordView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j,string p )
            : base(f, h, j,p)
        { 
            
        }

        public override void SynchronizeData()
        {
           
        }

        public override void PushDataToView()
        {
           
        }

        public override void Load()
        {
            // The page path is built from the base class's mWebpath, using a Windows-style
            // backslash inside the relative part.
            mBrowser.Url = new Uri(Path.Combine(mWebpath, "Cloud\\cloud_getpassword.html"));
        }

        public override void Refresh()
        {
           
        }

        /// <summary>
        /// Invoked directly by OutCallJS and ResetDone. It must be set through eventHandler or
        /// SetEventHandler before any callback runs, because invoking a null delegate throws
        /// NullReferenceException.
        /// </summary>
        MessageEventHandler br;

        public event MessageEventHandler eventHandler
        {
            // Synchronized makes the add and remove accessors lock the instance, so concurrent
            // subscriptions cannot lose each other's combination.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                br = (MessageEventHandler)Delegate.Combine(br, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                br = (MessageEventHandler)Delegate.Remove(br, value);
            }
        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Clearing first means SetEventHandler replaces every earlier subscriber, leaving only
            // the given handler.
            br = null;
            br += handler;
        }

        public override void RetrieveData()
        {
           
        }

        #region Callback

       

        /// <summary>
        /// On success it keeps the new hash and downloads the image at ci.url, with the bytes going
        /// to DownloadCaptcha_Callback. A null result shows a network-failure alert instead.
        /// </summary>
        private void GetCaptcha_Callback(CaptchaInfo ci)
        {
            if (ci != null)
            {
                captchaHash = ci.hash;

                string path = WebImageDownload.GetPath(ci.url);
                WebImageDownload.GetImage(path, new WebImageDownload.DoneCallback(DownloadCaptcha_Callback));
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "获取验证码失败,请检查网络连接!" });
            }            
        }

        private void DownloadCaptcha_Callback(byte[] data)
        {
            // Base64 lets the image bytes travel as a plain string argument to the page's
            // clientCallback.
            string b64 = Convert.ToBase64String(data);
            OutCallJS("clientCallback", new string[] { "setcaptcha", b64 });
        }
        
        
        /// <summary>
        /// Code 1 tells the page to move on and returns at once. Every other outcome, including a
        /// null reply, falls through to fetch a fresh captcha for the next attempt.
        /// </summary>
        private void RequestRecoverKey_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
			    OutCallJS("clientCallback", new string[] { "alert", "操作失败,请确认网络连接是否正常!" });
            }
            else
            {
                if (crd.code == 1)
                {
                    OutCallJS("clientCallback", new string[] { "getvalidatecodeok", null });
                    return;
                }
                else if (crd.code == 3005 || crd.code == 3010)
                {
                    // For codes 3005 and 3010 the text comes from CloudAPICodeMsg. The final else
                    // uses a generic message.
                    OutCallJS("clientCallback",new string[]{"alert",CoreUtils.Cloud.CloudAPICodeMsg.GetAPICodeDescription(crd.code)});
                }
                else if(crd.code == 3006)
                {
                    OutCallJS("clientCallback", new string[] { "alert", "" });
                }
                else
                {
                    OutCallJS("clientCallback", new string[] { "alert", "请输入合法的帐户和验证码!" });
                }
            }

            // Reached only on the non-success paths.
            CloudApi.DoGetCaptcha(GetCaptcha_Callback);
        }

        /// <summary>
        /// Same as GetCaptcha_Callback, but the image is delivered as "setcaptcha2" for the resend
        /// step.
        /// </summary>
        private void GetCaptcha_Callback2(CaptchaInfo ci)
        {
            if (ci != null)
            {
                captchaHash = ci.hash;

                string path = WebImageDownload.GetPath(ci.url);
                WebImageDownload.GetImage(path, new WebImageDownload.DoneCallback(DownloadCaptcha_Callback2));
            }
            else
            {
           
                OutCallJS("clientCallback", new string[] { "alert", "获取验证码失败,请检查网络连接!" });
            }           
        }

        private void DownloadCaptcha_Callback2(byte[] data)
        {
            string b64 = Convert.ToBase64String(data);
            OutCallJS("clientCallback", new string[] { "setcaptcha2", b64 });
        }
        

        /// <summary>
        /// Unlike the first step, success here does not return early, so the second captcha is
        /// refreshed after every outcome.
        /// </summary>
        private void ResendVC_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
			    OutCallJS("clientCallback", new string[] { "alert", "操作失败,请确认网络连接是否正常!" });
            }
            else
            {
                if (crd.code == 1)
                {
                    OutCallJS("clientCallback", new string[] { "alert", "重新获取校验码成功!" });
                }
                else if (crd.code == 3005 || crd.code == 3010)
                {
                    OutCallJS("clientCallback",new string[]{"alert",CoreUtils.Cloud.CloudAPICodeMsg.GetAPICodeDescription(crd.code)});
                }
                else
                {
                    OutCallJS("clientCallback", new string[] { "alert", "重新获取校验码失败!" });
                }
            }

            CloudApi.DoGetCaptcha(GetCaptcha_Callback2);
        }

        private void GetQuestion_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
			    OutCallJS("clientCallback", new string[] { "alert", "操作失败,请确认网络连接是否正常!" });
                return;
            }

            if (crd.code == 1)
            {
                // crd.data is serialized back to JSON so the page receives the question data as a
                // string.
                string retData =  JsonConvert.SerializeObject(crd.data);
                OutCallJS("clientCallback", new string[] { "getquestionok", retData });
            }
            else if (crd.code == 3005 || crd.code == 2102)
            {
                OutCallJS("clientCallback",new string[]{"alert",CoreUtils.Cloud.CloudAPICodeMsg.GetAPICodeDescription(crd.code)});
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "获取安全问题失败!" });
            }
        }

        /// <summary>
        /// Codes 3005, 3020 and 3030 get their text from CloudAPICodeMsg. No captcha refresh
        /// follows any outcome here.
        /// </summary>
        private void RecoverPassword_Callback(CloudReturnData crd)
        {
            if (crd == null)
            {
			    OutCallJS("clientCallback", new string[] { "alert", "操作失败,请确认网络连接是否正常!" });
                return;
            }

            if (crd.code == 1)
            {
                OutCallJS("clientCallback", new string[] { "resetpasswordok", null });
            }
            else if (crd.code == 3005 || crd.code == 3020 || crd.code == 3030)
            {
                OutCallJS("clientCallback",new string[]{"alert",CoreUtils.Cloud.CloudAPICodeMsg.GetAPICodeDescription(crd.code)});
            }
            else
            {
                OutCallJS("clientCallback", new string[] { "alert", "重置密码失败!" });
            }
        }
        #endregion

        #region JSCallCS
        /// <summary>
        /// JS调用CS里面的方法
        /// </summary>
        /// <param name="id">JS方法名字</param>
        /// <param name="argv">JS参数</param>
        public void ExternalCall(string id, string argv)
        {
            // An empty id throws ArgumentNullException, and an unrecognized id reaches the default
            // branch and throws InvalidOperationException.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("Action");

            switch (id)
            {
                case "getcaptcha":
                    {
                        CloudApi.DoGetCaptcha(GetCaptcha_Callback);
                    }
                    break;
                case "getvalidatecode":
                    {
                    
                        // The page's JSON supplies checkcode and account. The account is
                        // remembered for the later steps.
                        RetrieveStep1Info rs1 = JsonConvert.DeserializeObject<RetrieveStep1Info>(argv);
                        GetpasswordInfoForCloud gp = new GetpasswordInfoForCloud();
                        gp.captcha = rs1.checkcode;
                        gp.login = rs1.account;
                        account = rs1.account;
                        // The hash pairs the typed code with the captcha the server issued last.
                        gp.hash = this.captchaHash;
                        string pa = JsonConvert.SerializeObject(gp);
                        CloudApi.DoCallApi("auth.RequestRecoveryKey",false,pa, RequestRecoverKey_Callback);
                    }
                    break;
                case "getcaptcha2":
                    {
                        CloudApi.DoGetCaptcha(GetCaptcha_Callback2);
                    }
                    break;
                case "resendVC":
                    {
                        // Only vcode comes from the page. The login and hash are taken from the
                        // earlier steps.
                        ResendValidateCode2 rvc = JsonConvert.DeserializeObject<ResendValidateCode2>(argv);
                        GetpasswordInfoForCloud gp = new GetpasswordInfoForCloud();
                        gp.captcha = rvc.vcode;
                        gp.login = this.account;
                        gp.hash = this.captchaHash;
                        string pa = JsonConvert.SerializeObject(gp);
                        CloudApi.DoCallApi("auth.RequestRecoveryKey",false,pa, ResendVC_Callback);
                    }
                    break;
                case "getquestion":
                    {
                        ParamGetQuestion pgq = new ParamGetQuestion();
                        // The argument from the page is not used. The login comes only from the
                        // stored account.
                        pgq.login = account;
                        string json_pgq = JsonConvert.SerializeObject(pgq);
                        CloudApi.DoCallApi("auth.GetQuestion",false,json_pgq, GetQuestion_Callback);
                    }
                    break;
                case "resetpassword":
                    {
                        ResetPwdInfo rpi = JsonConvert.DeserializeObject<ResetPwdInfo>(argv);
                        // The login is overwritten with the stored account, whatever the page
                        // sent.
                        rpi.login = account;
                        string json_rpi = JsonConvert.SerializeObject(rpi);
                        CloudApi.DoCallApi("auth.RecoverPassword",false,json_rpi,RecoverPassword_Callback);
                    }
                    break;
                case "resetdone":
                    {
                        // This raises a "resetdone" message to the host rather than calling back
                        // into the page.
                        ResetDone();
                    }
                    break;
                default:
                    throw new InvalidOperationException();
                
            }

        }



        #endregion

        #region CSUDpateJS



        /// <summary>
        /// It records the target function and arguments, then raises a "CallJS" message with empty
        /// ErrCode and Arg. The handler reads the two public fields from this view.
        /// </summary>
        public void OutCallJS(string functionName, string[] functionArgs)
        {
            this.CallJS_FunctionName = functionName;
            this.CallJS_FunctionArgs = functionArgs;

            CallbackMessageEventArgs msgArgs = new CallbackMessageEventArgs(this);
            msgArgs.Operation = "CallJS";
            msgArgs.ErrCode = "";
            msgArgs.Arg = "";
            br(msgArgs);
        }

        /// <summary>
        /// It sends the host the "resetdone" operation through the same delegate used by OutCallJS.
        /// </summary>
        private void ResetDone()
        {
            CallbackMessageEventArgs msgArgs = new CallbackMessageEventArgs(this);
            msgArgs.Operation = "resetdone";
            msgArgs.ErrCode = "";
            msgArgs.Arg = "";
            br(msgArgs);
        }

        #endregion
#region Not support
        /// <summary>
        /// This view is driven only through ExternalCall, so generic requests are rejected.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            throw new NotSupportedException();
        }

        public override void DoSwitchMode(Network.ConnectionService.DeviceConnectionStatus mode)
        {
            
        }
#endregion 
    }
}
