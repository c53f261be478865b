using System.Collections.Generic;

namespace PhoneSystem
{
    /// <summary>
    /// Reply to a system-app uninstall: whether the phone allowed it, and per package whether it
    /// was removed.
    /// </summary>
    public class UninstallSysAppInfo
    {
        public bool hasPermission;
        public Dictionary<string, bool> appUninstallStateList;
    }

    public delegate void UninstallSysAppCallback(UninstallSysAppInfo info);
}
