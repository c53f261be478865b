using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Model
{
    /// <summary>
    /// App-market checks for an APK before it is installed.
    /// </summary>
    public class AppMarketUpgrade
    {
        /// <summary>
        /// What identifies a local APK to the market: package, version, label and the MD5 of the
        /// file and of its signing certificate.
        /// </summary>
        public class SourceAppInfo
        {
            public string packageName;
            public string versionCode;
            public string title;
            public string fileMd5;
            public string cerStrMd5;
        }

        /// <summary>
        /// One security finding for an APK.
        /// </summary>
        public class SecurityInfo
        {
        }
    }
}
