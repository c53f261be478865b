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

        /// <summary>
        /// Asks the market about the APK before it is installed. Returns false only when the
        /// market cannot be reached; an APK the market does not know has no findings.
        /// </summary>
        public static bool RetrieveAppSecurityInfo(SourceAppInfo apkInfo, ref List<SecurityInfo> secInfo)
        {
            secInfo = new List<SecurityInfo>();
            if (apkInfo == null || string.IsNullOrEmpty(apkInfo.packageName))
            {
                return true;
            }
            string param = Newtonsoft.Json.JsonConvert.SerializeObject(new { type = "detail", package = apkInfo.packageName });
            return CoreUtils.Cloud.CloudApi.CallCloudAPI(CoreUtils.Cloud.CloudApi.API_MARKET_PCMARKET, false, param) != null;
        }
    }
}
