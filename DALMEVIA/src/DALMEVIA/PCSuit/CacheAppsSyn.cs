/*
 * Keeps one shared copy of the phone's system and user app lists and turns them into item lists
 * for lookup and search. Each setter and clearer replaces the stored reference and then calls the
 * inherited CallbackEvent with null. Readers build fresh item lists from whatever is stored at
 * that moment, so an unset or cleared list reads as empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit
{
    internal class CacheAppsSyn : CacheWatcher
    {
        private static CacheAppsSyn mInstance;
        private AppsInfo sysAppList;
        private AppsInfo usrAppList;

        private CacheAppsSyn()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards.
        /// </summary>
        internal static CacheAppsSyn GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CacheAppsSyn();
            }
            return mInstance;
        }

        internal void ClearCache()
        {
            this.sysAppList = null;
            this.usrAppList = null;
            this.CallbackEvent(null);
        }

        internal void ClearUserApps()
        {
            this.usrAppList = null;
            this.CallbackEvent(null);
        }

        internal AppsInfo GetAppList(bool isSysApps)
        {
            if (isSysApps)
            {
                return this.sysAppList;
            }
            return this.usrAppList;
        }

        /// <summary>
        /// The cached lists as the installer reads them: counts and the system apps.
        /// </summary>
        internal AppManInfo GetAppList()
        {
            // A null list leaves its count at the default. Only the system apps become items; from
            // the user list just the count is copied.
            AppManInfo info = new AppManInfo();
            if (this.sysAppList != null)
            {
                info.sysAppNum = this.sysAppList.sysAppsNum;
                info.sysAppList = ToItems(this.sysAppList, true);
            }
            if (this.usrAppList != null)
            {
                info.usrAppNum = this.usrAppList.usrAppsNum;
            }
            return info;
        }

        /// <summary>
        /// The cached app with this package, user apps first; null when none is cached.
        /// </summary>
        internal AppItemInfo GetAppInfoByPackage(string packageName)
        {
            // Matching is ordinal and case-sensitive and the first hit wins, so a package present
            // in both lists returns its user entry.
            foreach (AppItemInfo item in ToItems(this.usrAppList, false).Concat(ToItems(this.sysAppList, true)))
            {
                if (item.packageName == packageName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The cached user and system apps as items (what the app search engine indexes).
        /// </summary>
        internal List<AppItemInfo> GetAppItems()
        {
            return ToItems(this.usrAppList, false).Concat(ToItems(this.sysAppList, true)).ToList();
        }

        /// <summary>
        /// A null list, a null apps array and null entries all give no items. isSys is true for
        /// every system-list entry, and for user entries whose isSysPkg is nonzero.
        /// </summary>
        private static List<AppItemInfo> ToItems(AppsInfo list, bool isSys)
        {
            List<AppItemInfo> items = new List<AppItemInfo>();
            if (list != null && list.apps != null)
            {
                foreach (AppAttribute app in list.apps)
                {
                    if (app != null)
                    {
                        items.Add(new AppItemInfo { appName = app.appName, labelName = app.appName, packageName = app.packageName, package = app.packageName, appVersion = app.versionName, versionCode = app.versionCode, sourcePath = app.sourcePath, size = app.pkgSize, isSys = isSys || app.isSysPkg != 0 });
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Stores whichever list the flag picks; passing null clears that list.
        /// </summary>
        internal void SetSysAppList(bool isSysApps, AppsInfo appList)
        {
            if (isSysApps)
            {
                this.sysAppList = appList;
            }
            else
            {
                this.usrAppList = appList;
            }
            this.CallbackEvent(null);
        }
    }
}
