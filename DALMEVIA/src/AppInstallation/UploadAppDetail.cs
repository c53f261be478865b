using System.Collections.Generic;

namespace AppInstallation
{
    /// <summary>
    /// Details of an installed or downloaded app as they go into the usage log (JSON).
    /// </summary>
    public class UploadAppDetail
    {
        public string label;
        public string minSDKVersion;
        public string packageName;
        public string versionCode;
        public string versionName;
        public List<string> permissions;
        public string iconBase64;
        public string size;
        public bool isSys;
    }
}
