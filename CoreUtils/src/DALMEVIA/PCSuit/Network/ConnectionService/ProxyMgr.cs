/*
 * Keeps the proxy mode and the proxy server as two separate config entries. SetProxy turns a Proxy
 * into its ToString text, encrypts it and stores it, and GetProxy decrypts that text and hands it
 * to Parse. Nothing links the two entries, so callers pick the server source themselves: the
 * stored Proxy for USER_PROXY, or GetIEProxy, which reads the current user's Internet Settings in
 * the registry. proxyCat is not part of the stored text, so a Proxy read back from config is
 * always HTTP.
 */
using System;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    using Microsoft.Win32;

    /// <summary>
    /// Reads and writes proxy settings in app config; the server string is stored encrypted.
    /// </summary>
    public static class ProxyMgr
    {
        /// <summary>
        /// Config key holding the integer text of a ProxyType, written by SetProxyType.
        /// </summary>
        private const string STR_PROXY_STATUS = "proxystatus";
        /// <summary>
        /// Config key holding the encrypted user:password@ip:port text.
        /// </summary>
        private const string STR_PROXY_SERVER = "proxyserver";

        /// <summary>
        /// The integer values are what gets stored, so renumbering them changes how saved settings
        /// are read.
        /// </summary>
        public enum ProxyType
        {
            NONE = 0,
            IE_PROXY = 1,
            USER_PROXY = 2
        };

        public class Proxy
        { 

            public enum Category
            {
                HTTP = 0,
                SOCKET = 1
            }	
    
            public string Ip;
            /// <summary>
            /// Kept as text, and Parse does not check that it is numeric.
            /// </summary>
            public string Port;
            public string User;
            public string Password;
            public Category proxyCat = Category.HTTP;

            public bool CredentialNeeded()
            {
                // A Password with no User counts as no credentials, and ToString drops it too.
                return !string.IsNullOrEmpty(User);
            }

            /// <summary>
            /// Writes user:password@ip:port, leaving out whatever parts are empty; gives an empty
            /// string when ip or port is missing. It hides object.ToString rather than overriding
            /// it.
            /// </summary>
            public string ToString()
            {
                if (string.IsNullOrEmpty(Ip) || string.IsNullOrEmpty(Port))
                    return string.Empty;
                
                string str = Ip + ":" + Port;
                if (string.IsNullOrEmpty(User))
                    return str;

                if(string.IsNullOrEmpty(Password))
                    return User + "@" + str;
                else
                    return User + ":" + Password + "@" + str;                
            }

            /// <summary>
            /// Reads the form that ToString writes; the port defaults to "80" when there is none. A
            /// password containing ':' stays whole because only the first ':' splits user from
            /// password.
            /// </summary>
            public bool Parse(string credential)
            {
                if(string.IsNullOrEmpty(credential))
                    return false;
                int index = -1;
                // The last '@' splits credentials from host, so an '@' in the password stays
                // whole.
                int id = credential.LastIndexOf("@");

                if (id != -1)
                {
                    string p1 = credential.Substring(0, id);
                    string p2 = credential.Substring(id + 1, credential.Length - id - 1);
                    // Only the first ':' before the '@' separates user from password.
                    index = p1.IndexOf(":");

                    if (index != -1)
                    {
                        User = p1.Substring(0, index);
                        Password = p1.Substring(index + 1, p1.Length - index - 1);
                    }
                    else 
                    {
                        User = p1;
                    }                        
                            
                    // Example: "u:p@host" gives User "u", Password "p", Ip "host" and Port "80".
                    index = p2.IndexOf(":");
                    if (index != -1)
                    {
                        Ip = p2.Substring(0, index);
                        Port = p2.Substring(index + 1, p2.Length - index - 1);
                    }
                    else
                    {
                        Ip = p2;
                        Port = "80";
                    }
                }
                else
                {
                    // With no '@', User and Password are not assigned, so a reused Proxy keeps its
                    // earlier credentials.
                    index = credential.IndexOf(":");
                    if (index != -1)
                    {
                        Ip = credential.Substring(0, index);
                        Port = credential.Substring(index + 1, credential.Length - index - 1);
                    }
                    else
                    {
                        Ip = credential;
                        Port = "80";
                    }
                }

                return true;

            }
        }

        /// <summary>
        /// Any stored value other than "1" or "2" counts as NONE.
        /// </summary>
        public static ProxyType GetProxyType()
        {

            string s = Config.GetConfigValue(STR_PROXY_STATUS);

            if (string.IsNullOrEmpty(s))
                return ProxyType.NONE;

            // The comparison is on exact text, so a value such as " 1" falls through to NONE.
            switch (s)
            {
                case "0":
                    return ProxyType.NONE;
                case "1":
                    return ProxyType.IE_PROXY;
                case "2":
                    return ProxyType.USER_PROXY;
            }
            return ProxyType.NONE;
        }

        public static Proxy GetProxy()
        {
            string enc_connection_string = Config.GetConfigValue(STR_PROXY_SERVER);

            // The raw stored value goes to Decrypt unchecked, and only the decrypted result is
            // tested for empty.
            string connection_string = Config.Decrypt(enc_connection_string);            

            if (!string.IsNullOrEmpty(connection_string) && !string.IsNullOrEmpty(connection_string))
            {
                    Proxy proxy = new Proxy();
                    // Parse fails only on empty input, which the check above excludes, so this
                    // branch returns a proxy.
                    if (proxy.Parse(connection_string))
                        return proxy;
                    else
                        return null;
  
            }
            else
                return null;
        }

        public static void SetProxyType(ProxyType state)
        {
            try
            {
                // Write failures are ignored, so the stored type can silently stay as it was.
                Config.SetConfigValue(STR_PROXY_STATUS, ((int)state).ToString());
            }
            catch (Exception)
            {
            }            
        }

        public static void SetProxy(Proxy proxy)
        {
            if (proxy != null)
            {
                // ToString gives an empty string when Ip or Port is missing; that empty string is
                // still encrypted and stored, and the next GetProxy then returns null.
                string str = proxy.ToString();
               
                string enc_str = Config.Encrypt(str);

                Config.SetConfigValue(STR_PROXY_SERVER, enc_str);
            }
        }

        public static string GetIEProxy()
        {
            try
            {
                RegistryKey lreg = Registry.CurrentUser;
                // OpenSubKey with one argument opens the key read-only.
                lreg = lreg.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings");
                if (lreg == null)
                    return string.Empty;
                object p = lreg.GetValue("ProxyEnable");
                // A missing ProxyEnable gives null and the cast throws; the catch below then
                // returns empty.
                int Penable = (int)p;
                object p2 = lreg.GetValue("ProxyServer");
                // Both values are read before the key is closed; an exception thrown earlier skips
                // this Close.
                lreg.Close();
                // ProxyEnable must be exactly 1; the ProxyServer text is returned as stored,
                // without going through Proxy.Parse.
                if (Penable == 1)
                {
                    if (p2 == null)
                        return string.Empty;
                    else
                        return p2.ToString();
                }
                else
                    return string.Empty;
               
            }
            catch (Exception ex)
            {
                // Logged as a warning only, so callers see the same empty string as when no IE
                // proxy is set.
                LogEx.WARN("[General]", "GetIEProxy Exception "+ex.Message);
                return string.Empty;
            }
        }
    }
}
