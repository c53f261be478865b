// Script for Mono's csharp, run by use-proxy.sh: writes the program's own proxy setting through the
// program's classes, so the values are stored (and encrypted) the way the program reads them.
// CLOUD_STUB_PROXY_PORT = port of the stand-in, or "off".
string port = System.Environment.GetEnvironmentVariable("CLOUD_STUB_PROXY_PORT");
bool on = port != "off";
// Makes the app data folder the settings file lives in, as the program does when it starts.
string appData = CoreUtils.Common.Config.GetExternalTempPath();
// CoreUtils.Network.Utilitis.ProxyMgr: UserSettings Common_ProxyServer* (Settings -> proxy).
if (on) CoreUtils.Network.Utilitis.ProxyMgr.SetProxy(new CoreUtils.Network.Utilitis.ProxyMgr.Proxy { Ip = "127.0.0.1", Port = port, User = "", Password = "" });
CoreUtils.Network.Utilitis.ProxyMgr.SetProxyType(on ? CoreUtils.Network.Utilitis.ProxyMgr.ProxyType.USER_PROXY : CoreUtils.Network.Utilitis.ProxyMgr.ProxyType.NONE);
CoreUtils.Common.UserSettings.Commit();
// DALMEVIA.PCSuit.Network.ConnectionService.ProxyMgr (registry values proxystatus/proxyserver), where
// CoreUtils.dll holds it: the older copy some callers still read.
System.Type old = System.Type.GetType("DALMEVIA.PCSuit.Network.ConnectionService.ProxyMgr, CoreUtils");
if (old != null) {
    if (on) {
        object p = System.Activator.CreateInstance(old.GetNestedType("Proxy"));
        p.GetType().GetField("Ip").SetValue(p, "127.0.0.1");
        p.GetType().GetField("Port").SetValue(p, port);
        old.GetMethod("SetProxy").Invoke(null, new object[] { p });
    }
    old.GetMethod("SetProxyType").Invoke(null, new object[] { System.Enum.ToObject(old.GetNestedType("ProxyType"), on ? 2 : 0) });
}
System.Console.WriteLine("proxy: " + CoreUtils.Network.Utilitis.ProxyMgr.GetProxyType() + " " + (CoreUtils.Network.Utilitis.ProxyMgr.GetProxy() == null ? "-" : CoreUtils.Network.Utilitis.ProxyMgr.GetProxy().ToString()) + (old != null ? " (and the registry copy)" : ""));
