/*
 * Signs a user in to a microblog HTTP API with basic authentication, keeps the credentials and the
 * login response in static fields, and posts either a text status or a text-plus-picture status.
 * Callers sign in through Login, or restore a saved login through IsLogin. The public StatusUpdate
 * and StatusUpload overloads refuse to send until a username and password are held. They then
 * build the message from a header word, the status text, an optional device name and a footer
 * word, and pass it to private overloads that perform the POST. Header and footer words come from
 * remote text files whose download callbacks fill static fields. Every failure path returns null
 * and sets the shared ErrorMessage.
 */
namespace DALMEVIA.PCSuit.Adapter.WeiBo
{
    using CoreUtils.Common;
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Web;
    using DALMEVIA.PCSuit.Downloading;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.Properties;

    /// <summary>
    /// All state is static, so the whole process shares one login and one pair of cached header and
    /// footer words.
    /// </summary>
    internal class SinaOAuth
    {
        /// <summary>
        /// mTag is the fallback header whenever no downloaded header word is available.
        /// </summary>
        private static string mTag = ResourcesWelcome.Welcome_WeiBo_Norvitec_Tag;
        /// <summary>
        /// mFrom is prefixed to the connected device's display name when the sender chooses to show
        /// it.
        /// </summary>
        private static string mFrom = ResourcesWelcome.Welcome_WeiBo_Norvitec_Phone;
        private const string mHeaderWordLink = "http://static.suite-host.example/files/event/weibo/headerword.txt";
        private const string mFooterWordLink = "http://static.suite-host.example/files/event/weibo/footerword.txt";
        /// <summary>
        /// {0} is filled with mAppKey, which is sent as the source query parameter.
        /// </summary>
        private const string mLoginUrl = "https://api.t.sina.com.cn/account/verify_credentials.json?source={0}";
        private const string mUpdateUrl = "https://api.t.sina.com.cn/statuses/update.json";
        private const string mUploadUrl = "https://api.t.sina.com.cn/statuses/upload.json";
        /// <summary>
        /// Form body for a plain status update; the status is URL-encoded before it fills {1}.
        /// </summary>
        private const string mDataFormat = "source={0}&status={1}";
        private const string mAppKey = "YOUR_APP_KEY";
        private static string mUsername;
        private static string mPassword;
        /// <summary>
        /// mLoginRet holds the raw response body returned by the credential check, not a parsed
        /// object.
        /// </summary>
        private static string mLoginRet;
        /// <summary>
        /// A null value means the word has not been fetched yet; the download callbacks are the
        /// only code that sets these two fields.
        /// </summary>
        private static string mHeaderWord;
        private static string mFooterWord;

        /// <summary>
        /// Config keys under which the encrypted username, password and login response are stored.
        /// </summary>
        private static string WB_USER = "wbuser";

        private static string WB_PASS = "wbpass";

        private static string WB_LOGN = "wblogn";
        /// <summary>
        /// No path here resets this to null on success, so read it only after a method has returned
        /// null.
        /// </summary>
        public static string ErrorMessage;

        /// <summary>
        /// Restores the saved login from config when any of the three in-memory values is empty,
        /// and returns the stored login response, or null if it is still incomplete.
        /// </summary>
        internal static string IsLogin()
        {
            if (string.IsNullOrEmpty(mUsername) || string.IsNullOrEmpty(mPassword) || string.IsNullOrEmpty(mLoginRet))
            {
                LoadUserInfo();
            }
            if (string.IsNullOrEmpty(mUsername) || string.IsNullOrEmpty(mPassword) || string.IsNullOrEmpty(mLoginRet))
            {
                return null;
            }
            return mLoginRet;
        }

        /// <summary>
        /// State changes only when the login call returns a non-empty body, so a failed attempt
        /// leaves any earlier login in place; the raw response, or null, is returned either way.
        /// </summary>
        internal static string Login(string username, string password, bool remember)
        {
            string loginResult = LoginWeiBo(username, password);
            if (!string.IsNullOrEmpty(loginResult))
            {
                mUsername = username;
                mPassword = password;
                mLoginRet = loginResult;
                if (remember)
                {
                    // Saving runs after the fields are set, because SaveUserInfo reads the fields
                    // rather than the parameters.
                    SaveUserInfo();
                }
            }
            return loginResult;
        }

        /// <summary>
        /// Logout blanks the config keys as well as the fields, so the next IsLogin finds nothing
        /// to restore; LoadUserInfo requires a non-empty username and password.
        /// </summary>
        internal static void Logout()
        {
            mUsername = null;
            mPassword = null;
            mLoginRet = null;
            ClearUserInfo();
        }

        internal static string StatusUpdate(string status, bool showFrom)
        {
            if (string.IsNullOrEmpty(mUsername) || string.IsNullOrEmpty(mPassword))
            {
                ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Null;
                return null;
            }
            string deviceName = null;
            // The device name is used only when showFrom is set and the connected device has a
            // physical device whose display name is non-empty and does not contain "emulator".
            if (showFrom &&
                ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice != null &&
                ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice != null &&
                !string.IsNullOrEmpty(((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName) &&
                ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName.IndexOf("emulator") == -1)
            {
                deviceName = ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName;
                deviceName = mFrom + deviceName;
            }

            string header = mTag;
            string footer = "";
            // The header preset to mTag is overwritten by GetHeaderFooterWord, which sets both
            // header and footer.
            GetHeaderFooterWord(ref header, ref footer);

            // For example, header "H", status "hi", no device and footer "F" give "H hi  F". A
            // null device name or footer concatenates as empty, so the spaces around it remain.
            return StatusUpdate(mUsername, mPassword, header + " " + status + " " + deviceName + " " + footer);
        }

        /// <summary>
        /// Builds the message exactly as StatusUpdate does, but sends it with the picture at
        /// picfilename.
        /// </summary>
        internal static string StatusUpload(string status, string picfilename, bool showFrom)
        {
            if (string.IsNullOrEmpty(mUsername) || string.IsNullOrEmpty(mPassword))
            {
                ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Null;
                return null;
            }
            string deviceName = null;
            if (showFrom &&
                ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice != null &&
                ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice != null &&
                !string.IsNullOrEmpty(((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName) &&
                ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName.IndexOf("emulator") == -1)
            {
                deviceName = ((GeneralDevice)ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice).physicalDevice.DisplayName;
                deviceName = mFrom + deviceName;
            }

            string header = mTag;
            string footer = "";
            GetHeaderFooterWord(ref header, ref footer);

            return StatusUpload(mUsername, mPassword, header + " " + status + " " + deviceName + " " + footer, picfilename);
        }

        /// <summary>
        /// Checks the credentials with a GET request. It returns the response body on success, or
        /// null with ErrorMessage set when input is empty or any exception occurs.
        /// </summary>
        private static string LoginWeiBo(string username, string password)
        {
            try
            {
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Login_Null;
                    return null;
                }
                string url = string.Format(mLoginUrl, mAppKey);
                string userNpass = username + ":" + password;
                WebRequest wr = WebRequest.Create(url);
                HttpWebRequest request = wr as HttpWebRequest;
                if (request == null)
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Login_NoNetwork;
                    return null;
                }

                CredentialCache cc = new CredentialCache();
                cc.Add(new Uri(url), "Basic", new NetworkCredential(username, password));
                request.Credentials = cc;
                // The Authorization header is added directly, so credentials go out with the first
                // request instead of only after a server challenge answered from the
                // CredentialCache.
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(new ASCIIEncoding().GetBytes(userNpass)));
                // GetResponse throws on a non-success HTTP status, so a rejected login ends in the
                // catch block and returns null.
                WebResponse wres = request.GetResponse();
                Stream rstream = wres.GetResponseStream();
                StreamReader reader = new StreamReader(rstream, Encoding.UTF8);
                string resstring = reader.ReadToEnd();
                return resstring;
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Welcome]", "StatusUpdate " + ex.Message);
                ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Login_Except;
                return null;
            }
        }
        /// <summary>
        /// Posts a form-encoded status and returns the response body. Empty username, password or
        /// status, or any exception, returns null with ErrorMessage set.
        /// </summary>
        private static string StatusUpdate(string username, string password, string status)
        {
            try
            {
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(status))
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Null;
                    return null;
                }
                string url = mUpdateUrl;
                string userNpass = username + ":" + password;
                // For example, the status "a b" is encoded as "a+b", giving the body "source="
                // followed by the app key, then "&status=a+b".
                string postdata = string.Format(mDataFormat, mAppKey, HttpUtility.UrlEncode(status));
                WebRequest wr = WebRequest.Create(url);
                HttpWebRequest request = wr as HttpWebRequest;
                if (request == null)
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_NoNetwork;
                    return null;
                }

                CredentialCache cc = new CredentialCache();
                cc.Add(new Uri(url), "Basic", new NetworkCredential(username, password));
                request.Credentials = cc;
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(new UTF8Encoding().GetBytes(userNpass)));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] bdata = Encoding.UTF8.GetBytes(postdata);
                // ContentLength is taken from the UTF-8 byte count rather than the string length,
                // because multi-byte characters make the two differ and the header must match the
                // bytes written.
                request.ContentLength = (long)bdata.Length;
                Stream wstream = request.GetRequestStream();
                wstream.Write(bdata, 0, bdata.Length);
                wstream.Close();
                WebResponse wres = request.GetResponse();
                Stream rstream = wres.GetResponseStream();
                string resstring;
                using (StreamReader reader = new StreamReader(rstream, Encoding.UTF8))
                {
                    resstring = reader.ReadToEnd();
                }

                // The caller is blocked for one extra second after every successful post.
                Thread.Sleep(1000);
                return resstring;
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Welcome]", "StatusUpdate " + ex.Message);
                ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Except;
                return null;
            }
        }
        /// <summary>
        /// Sends a multipart/form-data POST with three parts in the order pic, status, source, and
        /// returns the response body or null.
        /// </summary>
        private static string StatusUpload(string username, string password, string status, string picfilename)
        {
            try
            {
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(status))
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Null;
                    return null;
                }

                // A missing picture file produces the same "send null" message as empty text
                // fields.
                if (string.IsNullOrEmpty(picfilename) || !File.Exists(picfilename))
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Null;
                    return null;
                }

                string url = mUploadUrl;
                string userNpass = username + ":" + password;
                WebRequest wr = WebRequest.Create(url);
                HttpWebRequest request = wr as HttpWebRequest;
                if (request == null)
                {
                    ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_NoNetwork;
                    return null;
                }

                CredentialCache cc = new CredentialCache();
                cc.Add(new Uri(url), "Basic", new NetworkCredential(username, password));
                // The boundary is derived from the current tick count in hex, so it changes on
                // every call.
                string boundary = "--------------" + DateTime.Now.Ticks.ToString("x");
                // The first delimiter has no leading CRLF. Later delimiters carry one, which ends
                // the previous part's content.
                byte[] beginboundary = Encoding.UTF8.GetBytes("--" + boundary + "\r\n");
                byte[] endboundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

                request.Credentials = cc;
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(new UTF8Encoding().GetBytes(userNpass)));
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                // The body is assembled in memory first, so its total length is known before the
                // request stream is opened.
                MemoryStream wstream = new MemoryStream();
                //write
                wstream.Write(beginboundary, 0, beginboundary.Length);
                // The part is always labelled upload.png with type image/png, whatever the actual
                // file is.
                string formdataTemplete = "Content-Disposition: form-data; name=\"pic\"; filename=\"{0}\"\r\nContent-Type: image/png\r\n\r\n";
                byte[] formitembytes = Encoding.UTF8.GetBytes(string.Format(formdataTemplete, "upload.png"));
                wstream.Write(formitembytes, 0, formitembytes.Length);
                //write image
                FileStream fs = new FileStream(picfilename, FileMode.Open, FileAccess.Read);
                byte[] StreamBuf = new byte[1024];
                int i;
                // The file is copied in 1024-byte chunks until Read returns 0 at end of file.
                while ((i = fs.Read(StreamBuf, 0, StreamBuf.Length)) != 0)
                {
                    wstream.Write(StreamBuf, 0, i);
                }

                beginboundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                wstream.Write(beginboundary, 0, beginboundary.Length);
                // In this body the status text is written as raw UTF-8, not URL-encoded as in the
                // form-encoded update.
                string formdataTemplete_status = "Content-Disposition: form-data; name=\"status\"\r\n\r\n{0}";
                byte[] formitembytes_status = Encoding.UTF8.GetBytes(string.Format(formdataTemplete_status, status));
                wstream.Write(formitembytes_status, 0, formitembytes_status.Length);
                wstream.Write(beginboundary, 0, beginboundary.Length);
                string formdataTemplete_source = "Content-Disposition: form-data; name=\"source\"\r\n\r\n{0}";
                byte[] formitembytes_source = Encoding.UTF8.GetBytes(string.Format(formdataTemplete_source, mAppKey));
                wstream.Write(formitembytes_source, 0, formitembytes_source.Length);
                // The closing delimiter ends in "--", which marks the end of the multipart body.
                wstream.Write(endboundary, 0, endboundary.Length);

                // ContentLength must be set before GetRequestStream, because the header cannot
                // change once the stream is open.
                request.ContentLength = wstream.Length;
                Stream reqStream = request.GetRequestStream();
                wstream.Position = 0L;
                byte[] tempBuffer = new byte[wstream.Length];
                wstream.Position = 0L;
                wstream.Read(tempBuffer, 0, tempBuffer.Length);
                wstream.Close();
                reqStream.Write(tempBuffer, 0, tempBuffer.Length);
                reqStream.Close();

                WebResponse wres = request.GetResponse();
                string resstring = null;
                if (wres != null)
                {
                    Stream rstream = wres.GetResponseStream();
                    using (StreamReader reader = new StreamReader(rstream, Encoding.UTF8))
                    {
                        resstring = reader.ReadToEnd();
                    }

                }
                // The picture file is closed only after the response has been read. The request is
                // then aborted and the caller waits three seconds before the body is returned.
                fs.Close();
                request.Abort();
                Thread.Sleep(3000);

                return resstring;
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Welcome]", "StatusUpload " + ex.Message);
                ErrorMessage = ResourcesWelcome.Welcome_WeiBo_Send_Except;
                return null;
            }
        }

        /// <summary>
        /// Decrypts all three values only when both the stored username and password are non-empty;
        /// otherwise the in-memory fields keep whatever they held.
        /// </summary>
        private static void LoadUserInfo()
        {
            string username = Config.GetConfigValue(WB_USER);
            string userpassword = Config.GetConfigValue(WB_PASS);
            string loginret = Config.GetConfigValue(WB_LOGN);
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(userpassword))
            {
                mUsername = Config.Decrypt(username);
                mPassword = Config.Decrypt(userpassword);
                mLoginRet = Config.Decrypt(loginret);
            }
        }

        /// <summary>
        /// Writes to config only when both the in-memory values and their encrypted forms are
        /// non-empty for the username and password.
        /// </summary>
        private static void SaveUserInfo()
        {
            if (!string.IsNullOrEmpty(mUsername) && !string.IsNullOrEmpty(mPassword))
            {
                string username = Config.Encrypt(mUsername);
                string userpassword = Config.Encrypt(mPassword);
                string loginret = Config.Encrypt(mLoginRet);
                if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(userpassword))
                {
                    Config.SetConfigValue(WB_USER, username);
                    Config.SetConfigValue(WB_PASS, userpassword);
                    Config.SetConfigValue(WB_LOGN, loginret);
                }
            }
        }

        /// <summary>
        /// Writes empty strings rather than removing the keys, which LoadUserInfo treats as having
        /// no saved login.
        /// </summary>
        private static void ClearUserInfo()
        {
            Config.SetConfigValue(WB_USER, "");
            Config.SetConfigValue(WB_PASS, "");
            Config.SetConfigValue(WB_LOGN, "");
        }

        /// <summary>
        /// Starts a download for each word that is still null, then waits a fixed five seconds (50
        /// × 100 ms) whether or not the downloads finish. It then reads whatever the callbacks have
        /// set. A download that has not finished in time leaves its field null, so the header falls
        /// back to mTag and the footer is null. The next send then starts another download.
        /// </summary>
        private static void GetHeaderFooterWord(ref string header, ref string footer)
        {
            bool bDownloading = false;
            //获取标签
            if (mHeaderWord == null)
            {
                // GetTempFileName creates a new empty file, which the downloader writes into.
                string filepath = Path.GetTempFileName();
                Downloader downloader = new Downloader(mHeaderWordLink, filepath);
                downloader.StateListener += new EventHandler(downloader_Header);
                downloader.Start();
                bDownloading = true;
            }
            if (mFooterWord == null)
            {
                string filepath = Path.GetTempFileName();
                Downloader downloader = new Downloader(mFooterWordLink, filepath);
                downloader.StateListener += new EventHandler(downloader_Footer);
                downloader.Start();
                bDownloading = true;
            }
            if (bDownloading)
            {
                for (int i = 0; i < 50; i++)
                {
                    Thread.Sleep(100);
                }
            }

            // An empty or not-yet-downloaded header falls back to mTag.
            header = (string.IsNullOrEmpty(mHeaderWord) ? mTag : mHeaderWord);
            footer = mFooterWord;
        }
        /// <summary>
        /// Called on download state changes. FINISHED reads the whole file as UTF-8 into
        /// mHeaderWord. ERROR stores mTag, so the field is no longer null and no further download
        /// is attempted. Other states are ignored.
        /// </summary>
        private static void downloader_Header(object sender, EventArgs e)
        {
            DownloadState state = ((Downloader)sender).State;
            if (state == DownloadState.FINISHED)
            {
                using (StreamReader sr = new StreamReader(((Downloader)sender).LocalFile, Encoding.UTF8))
                {
                    mHeaderWord = sr.ReadToEnd();
                }
            }
            else if (state == DownloadState.ERROR)
            {
                mHeaderWord = mTag;
            }
        }

        /// <summary>
        /// Works like downloader_Header. On ERROR the footer becomes an empty string, which is
        /// non-null, so it is not fetched again.
        /// </summary>
        private static void downloader_Footer(object sender, EventArgs e)
        {
            DownloadState state = ((Downloader)sender).State;
            if (state == DownloadState.FINISHED)
            {
                using (StreamReader sr = new StreamReader(((Downloader)sender).LocalFile, Encoding.UTF8))
                {
                    mFooterWord = sr.ReadToEnd();
                }
            }
            else if (state == DownloadState.ERROR)
            {
                mFooterWord = "";
            }
        }
    }
}
