namespace CoreUtils.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesCoreUtils {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesCoreUtils() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CoreUtils.Properties.ResourcesCoreUtils", typeof(ResourcesCoreUtils).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Aldiko {
            get {
                return ResourceManager.GetString("Aldiko", resourceCulture);
            }
        }
        
        internal static byte[] ApkHelper {
            get {
                object obj = ResourceManager.GetObject("ApkHelper", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string BaiYue {
            get {
                return ResourceManager.GetString("BaiYue", resourceCulture);
            }
        }
        
        internal static string BranchConfigUpgradeUrl {
            get {
                return ResourceManager.GetString("BranchConfigUpgradeUrl", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap CaptureString {
            get {
                object obj = ResourceManager.GetObject("CaptureString", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Contact_Import_Read_Failed {
            get {
                return ResourceManager.GetString("Contact_Import_Read_Failed", resourceCulture);
            }
        }
        
        internal static string Contact_Import_Reading {
            get {
                return ResourceManager.GetString("Contact_Import_Reading", resourceCulture);
            }
        }
        
        internal static string Contact_Importing_Error {
            get {
                return ResourceManager.GetString("Contact_Importing_Error", resourceCulture);
            }
        }
        
        internal static string Contact_Importing_Title {
            get {
                return ResourceManager.GetString("Contact_Importing_Title", resourceCulture);
            }
        }
        
        internal static string Coworkers_Group_Text {
            get {
                return ResourceManager.GetString("Coworkers_Group_Text", resourceCulture);
            }
        }
        
        internal static string DEVICE_IDENTIFY_CDROM {
            get {
                return ResourceManager.GetString("DEVICE_IDENTIFY_CDROM", resourceCulture);
            }
        }
        
        internal static string DEVICE_IDENTIFY_STORAGE {
            get {
                return ResourceManager.GetString("DEVICE_IDENTIFY_STORAGE", resourceCulture);
            }
        }
        
        internal static string DriverInstaller_NotFound {
            get {
                return ResourceManager.GetString("DriverInstaller_NotFound", resourceCulture);
            }
        }
        
        internal static string Family_Group_Text {
            get {
                return ResourceManager.GetString("Family_Group_Text", resourceCulture);
            }
        }
        
        internal static string FBReader {
            get {
                return ResourceManager.GetString("FBReader", resourceCulture);
            }
        }
        
        internal static string Friends_Group_Text {
            get {
                return ResourceManager.GetString("Friends_Group_Text", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_CONFLICTING_PROVIDER {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_CONFLICTING_PROVIDER", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_CONTAINER_ERROR {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_CONTAINER_ERROR", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_CPU_ABI_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_CPU_ABI_INCOMPATIBLE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_DEXOPT {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_DEXOPT", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_DUPLICATE_PACKAGE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_DUPLICATE_PACKAGE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_INSUFFICIENT_STORAGE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_INSUFFICIENT_STORAGE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_INVALID_APK {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_INVALID_APK", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_INVALID_INSTALL_LOCATION {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_INVALID_INSTALL_LOCATION", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_INVALID_URI {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_INVALID_URI", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_MEDIA_UNAVAILABLE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_MEDIA_UNAVAILABLE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_MISSING_FEATURE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_MISSING_FEATURE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_MISSING_SHARED_LIBRARY {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_MISSING_SHARED_LIBRARY", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_NEWER_SDK {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_NEWER_SDK", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_NO_SHARED_USER {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_NO_SHARED_USER", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_OLDER_SDK {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_OLDER_SDK", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_REPLACE_COULDNT_DELETE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_REPLACE_COULDNT_DELETE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_SHARED_USER_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_SHARED_USER_INCOMPATIBLE", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_TEST_ONLY {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_TEST_ONLY", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_TIME_OUT {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_TIME_OUT", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_UNKOWNED_ERROR {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_UNKOWNED_ERROR", resourceCulture);
            }
        }
        
        internal static string INSTALL_FAILED_UPDATE_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_UPDATE_INCOMPATIBLE", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_BAD_MANIFEST {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_BAD_MANIFEST", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_BAD_PACKAGE_NAME {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_BAD_PACKAGE_NAME", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_BAD_SHARED_USER_ID {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_BAD_SHARED_USER_ID", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_CERTIFICATE_ENCODING {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_CERTIFICATE_ENCODING", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_MANIFEST_EMPTY {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_MANIFEST_EMPTY", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_MANIFEST_MALFORMED {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_MANIFEST_MALFORMED", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_NO_CERTIFICATES {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_NO_CERTIFICATES", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_NOT_APK {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_NOT_APK", resourceCulture);
            }
        }
        
        internal static string INSTALL_PARSE_FAILED_UNEXPECTED_EXCEPTION {
            get {
                return ResourceManager.GetString("INSTALL_PARSE_FAILED_UNEXPECTED_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string IReader {
            get {
                return ResourceManager.GetString("IReader", resourceCulture);
            }
        }
        
        internal static string KaiJuan {
            get {
                return ResourceManager.GetString("KaiJuan", resourceCulture);
            }
        }
        
        internal static string LTBook {
            get {
                return ResourceManager.GetString("LTBook", resourceCulture);
            }
        }
        
        internal static string My_Contacts_Group_Text {
            get {
                return ResourceManager.GetString("My_Contacts_Group_Text", resourceCulture);
            }
        }
        
        internal static string Shebei {
            get {
                return ResourceManager.GetString("Shebei", resourceCulture);
            }
        }
        
        internal static string XiongMao {
            get {
                return ResourceManager.GetString("XiongMao", resourceCulture);
            }
        }
        
        internal static string ZhangShang {
            get {
                return ResourceManager.GetString("ZhangShang", resourceCulture);
            }
        }
    }
}
