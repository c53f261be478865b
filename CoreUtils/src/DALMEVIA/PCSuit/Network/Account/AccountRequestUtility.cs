/*
 * Sends account commands (login, register, logout, online check) to one URL template through
 * HttpService.GetHttpResponse and turns the JSON body into WdAccountInfo. Login and Register post
 * form values with an MD5 password string and, when error is 0, keep the cookie from Set-Cookie in
 * info.auth. Logout and Online send that auth string back as a Cookie header, so one of the first
 * two must run first to obtain it.
 */
using System;
using System.Net;
using System.Collections.Specialized;
using System.Web;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit.Network.Account
{
    class AccountRequestUtility
    {
        /// <summary>
        /// The {0} slot takes one of the command names below, e.g. CMD_LOGIN gives
        /// ".../app/login.json".
        /// </summary>
        private const string REQUEST_URL = "https://account.example/v1/app/{0}.json";
        private const string CMD_LOGIN = "login";
        private const string CMD_REGISTER = "register";
        private const string CMD_LOGOUT = "logout";
        private const string CMD_ONLINE = "online";
        /// <summary>
        /// Static, so one value is shared by every caller in the process.
        /// </summary>
        public static WdAccountInfo CurrentUser;
        
        public static WdAccountInfo Login(string email, string password)
        {
            string response;
            NameValueCollection values = new NameValueCollection();
            values.Add("email", email);
            // The password is sent as its MD5 string in lower case, never as plain text.
            values.Add("password", CoreUtils.Common.TypeConvert.ComputeStringMd5(password).ToLower());

            // Arguments are URL, flag, form values, headers, then the body as an out string;
            // Logout and Online pass headers instead of form values.
            HttpWebResponse localResponse = HttpService.GetHttpResponse(
                string.Format(REQUEST_URL, CMD_LOGIN),
                true,
                values,
                null,
                out response);
            WdAccountInfo info = null;
            try
            {
                info = JsonConvert.DeserializeObject<WdAccountInfo>(response);
                if (info.error == 0)
                {
                    // Keeps only the text before the first ';', e.g. "sid=abc; path=/" gives
                    // "sid=abc". With no header, splitPos is 0 and auth becomes null; with no ';',
                    // IndexOf gives -1 and the whole header is kept.
                    int splitPos = localResponse.Headers["Set-Cookie"] != null?
                        localResponse.Headers["Set-Cookie"].IndexOf(';') : 0;
                    if (splitPos > 0)
                    {
                        info.auth = localResponse.Headers["Set-Cookie"].Substring(0, splitPos);
                    }
                    else
                    {
                        info.auth = localResponse.Headers["Set-Cookie"];
                    }
                }
            }
            catch (Exception e)
            {
                // If the failure happens after deserializing, e.g. localResponse is null, info is
                // still returned, with error 0 but no auth.
                LogEx.ERROR("[account]", e.Message);
            }

            // Null means the body could not be turned into an object; a non-null result may still
            // carry a nonzero error, which callers must check.
            return info;
        }
        
        /// <summary>
        /// Sends fixed credentials rather than parameters, then reads the reply exactly as Login
        /// does.
        /// </summary>
        public static WdAccountInfo Register()
        {
            string response;
            NameValueCollection values = new NameValueCollection();
            values.Add("email", "test.user@example.com");
            values.Add("password", CoreUtils.Common.TypeConvert.ComputeStringMd5("<REGISTER_PASSWORD>").ToLower());

            HttpWebResponse localResponse = HttpService.GetHttpResponse(
                string.Format(REQUEST_URL, CMD_REGISTER),
                true,
                values,
                null,
                out response);
            WdAccountInfo info = null;
            try
            {
                info = JsonConvert.DeserializeObject<WdAccountInfo>(response);
                if (info.error == 0)
                {
                    int splitPos = localResponse.Headers["Set-Cookie"] != null?
                        localResponse.Headers["Set-Cookie"].IndexOf(';') : 0;
                    if (splitPos > 0)
                    {
                        info.auth = localResponse.Headers["Set-Cookie"].Substring(0, splitPos);
                    }
                    else
                    {
                        info.auth = localResponse.Headers["Set-Cookie"];
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[account]", e.Message);
            }

            return info;
        }

        /// <summary>
        /// The reply body and status are discarded, so the caller cannot tell whether the logout
        /// succeeded.
        /// </summary>
        public static void Logout(string auth)
        {
            string response;
            WebHeaderCollection values = new WebHeaderCollection();
            values.Add("Cookie", auth);
            HttpService.GetHttpResponse(
                string.Format(REQUEST_URL, CMD_LOGOUT),
                true,
                null,
                values,
                out response
                );
        }

        /// <summary>
        /// Returns false only when no response arrives or parsing throws; true with info null means
        /// the server answered with a nonzero error.
        /// </summary>
        public static bool Online(string auth, out WdAccountInfo info)
        {
            string response;
            WebHeaderCollection values = new WebHeaderCollection();
            values.Add("Cookie", auth);
            HttpWebResponse localResponse = HttpService.GetHttpResponse(
                string.Format(REQUEST_URL, CMD_ONLINE),
                true,
                null,
                values,
                out response
                );
            info = null;
            if (localResponse == null)
            {
                return false;
            }

            try
            {
                info = JsonConvert.DeserializeObject<WdAccountInfo>(response);
                if (info.error == 0)
                {
                    // The online reply is not searched for a new cookie, so the caller's auth
                    // string is carried over.
                    info.auth = auth;
                }
                else
                {
                    info = null;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
