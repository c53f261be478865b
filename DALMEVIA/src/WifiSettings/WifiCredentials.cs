/*
 * Holds two public string fields, isRememberWifiPasswd and wifiPasswd, which stay null until
 * assigned.
 */
#region Using directives


#endregion

using System.Resources;
namespace WifiSettings
{
    /// <summary>
    /// 无线网信息存储
    /// </summary>
    class WifiCredentials
    {
        public string isRememberWifiPasswd;
        public string wifiPasswd;
        public WifiCredentials()
        {
        }
    }
}
