/*
 * Stores and reads the proxy configuration through UserSettings. SetProxy encrypts the address,
 * port, user name and password with Config.Encrypt before writing them, and GetProxy reads the
 * same four keys back through Config.Decrypt. The proxy mode is stored separately as a plain
 * integer string by SetProxyType and read back by GetProxyType, and neither pair touches the
 * other's keys. The nested Proxy class holds these values and converts between them and
 * "host:port" text.
 */
namespace CoreUtils.Network.Utilitis
{
    using CoreUtils.Common;
    using System;

    public static class ProxyMgr
    {
        private const UserSettings.Type STR_PROXY_IP = UserSettings.Type.Common_ProxyServerIP;
        private const UserSettings.Type STR_PROXY_PASSWD = UserSettings.Type.Common_ProxyPasswd;
        private const UserSettings.Type STR_PROXY_PORT = UserSettings.Type.Common_ProxyServerPort;
        private const UserSettings.Type STR_PROXY_STATUS = UserSettings.Type.Common_ProxyServerStatus;
        private const UserSettings.Type STR_PROXY_USER = UserSettings.Type.Common_ProxyUsername;

        /// <summary>
        /// Only the stored text "2" gives USER_PROXY. A missing, empty, "0" or "1" value, or any
        /// other text, gives NONE. The value is compared as plain text and not decrypted, which
        /// matches how SetProxyType writes it.
        /// </summary>
        public static ProxyMgr.ProxyType GetProxyType()
        {
            string keyValue = UserSettings.GetKeyValue(UserSettings.Type.Common_ProxyServerStatus);
            if (string.IsNullOrEmpty(keyValue))
            {
                return ProxyType.NONE;
            }
            string status = keyValue;
            if (status != null)
            {
                if (!(status == "0"))
                {
                    if (status == "2")
                    {
                        return ProxyType.USER_PROXY;
                    }
                    return ProxyType.NONE;
                }
            }
            else
            {
                return ProxyType.NONE;
            }
            return ProxyType.NONE;
        }

        /// <summary>
        /// Returns null unless both the decrypted address and port are non-empty. An empty user
        /// name or password is copied as it is, and proxyCat keeps its default, HTTP, because no
        /// key holds it.
        /// </summary>
        public static ProxyMgr.Proxy GetProxy()
        {
            string encrypted = UserSettings.GetKeyValue(UserSettings.Type.Common_ProxyServerIP);
            string ip = Config.Decrypt(encrypted);
            encrypted = UserSettings.GetKeyValue(UserSettings.Type.Common_ProxyServerPort);
            string port = Config.Decrypt(encrypted);
            encrypted = UserSettings.GetKeyValue(UserSettings.Type.Common_ProxyUsername);
            string user = Config.Decrypt(encrypted);
            encrypted = UserSettings.GetKeyValue(UserSettings.Type.Common_ProxyPasswd);
            string password = Config.Decrypt(encrypted);
            if (!string.IsNullOrEmpty(ip) && !string.IsNullOrEmpty(port))
            {
                Proxy proxy = new Proxy {
                    Ip = ip,
                    Port = port,
                    User = user,
                    Password = password
                };
                return proxy;
            }
            return null;
        }

        /// <summary>
        /// A null proxy writes nothing. Each field is written under its own key, so if a later
        /// write throws, the earlier keys are already updated.
        /// </summary>
        public static void SetProxy(ProxyMgr.Proxy proxy)
        {
            if (proxy != null)
            {
                string encryptedIp = Config.Encrypt(proxy.Ip);
                string encryptedPort = Config.Encrypt(proxy.Port);
                string encryptedUser = Config.Encrypt(proxy.User);
                string encryptedPassword = Config.Encrypt(proxy.Password);
                UserSettings.SetKeyValue(UserSettings.Type.Common_ProxyServerIP, encryptedIp);
                UserSettings.SetKeyValue(UserSettings.Type.Common_ProxyServerPort, encryptedPort);
                UserSettings.SetKeyValue(UserSettings.Type.Common_ProxyUsername, encryptedUser);
                UserSettings.SetKeyValue(UserSettings.Type.Common_ProxyPasswd, encryptedPassword);
            }
        }

        /// <summary>
        /// Stores the numeric enum value, so USER_PROXY is written as "2". Any exception is
        /// swallowed, and a failed write is not reported.
        /// </summary>
        public static void SetProxyType(ProxyMgr.ProxyType state)
        {
            try
            {
                UserSettings.SetKeyValue(UserSettings.Type.Common_ProxyServerStatus, ((int) state).ToString());
            }
            catch (Exception)
            {
            }
        }

        public class Proxy
        {
            public string Ip;
            public string Password;
            public string Port;
            public Category proxyCat;
            public string User;

            /// <summary>
            /// Only the user name is checked, so a set user with an empty password still counts as
            /// needing credentials.
            /// </summary>
            public bool CredentialNeeded()
            {
                return !string.IsNullOrEmpty(this.User);
            }

            public bool Parse(string credential)
            {
                if (string.IsNullOrEmpty(credential))
                {
                    return false;
                }
                int index = -1;
                index = credential.IndexOf(":");
                if (index != -1)
                {
                    this.Ip = credential.Substring(0, index);
                    this.Port = credential.Substring(index + 1, (credential.Length - index) - 1);
                    return true;
                }
                this.Ip = credential;
                this.Port = "80";
                return true;
            }

            /// <summary>
            /// Returns "ip:port", or an empty string when either part is missing.
            /// </summary>
            public string ToString()
            {
                if (!string.IsNullOrEmpty(this.Ip) && !string.IsNullOrEmpty(this.Port))
                {
                    return (this.Ip + ":" + this.Port);
                }
                return string.Empty;
            }

            public enum Category
            {
                HTTP,
                SOCKET
            }
        }

        public enum ProxyType
        {
            NONE,
            IE_PROXY = 1,  // the system (browser) proxy; GetProxyType never answers it
            USER_PROXY = 2
        }
    }
}
