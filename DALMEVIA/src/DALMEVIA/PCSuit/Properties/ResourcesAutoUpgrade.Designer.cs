#pragma warning disable 1591

namespace DALMEVIA.PCSuit.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesAutoUpgrade {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesAutoUpgrade() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesAutoUpgrade", typeof(ResourcesAutoUpgrade).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to 已取消下载。.
        /// </summary>
        internal static string AutoUpgrade_Download_Canceled_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_Download_Canceled_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 下载完成，现在安装{0}？.
        /// </summary>
        internal static string AutoUpgrade_Download_Finish_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_Download_Finish_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 放弃下载吗？.
        /// </summary>
        internal static string AutoUpgrade_Download_IfCancel {
            get {
                return ResourceManager.GetString("AutoUpgrade_Download_IfCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 您尚未完成{0}的下载。.
        /// </summary>
        internal static string AutoUpgrade_Download_Unfinished_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_Download_Unfinished_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 正在下载{0}，完成{1}%, 已下载{2}。.
        /// </summary>
        internal static string AutoUpgrade_Downloading {
            get {
                return ResourceManager.GetString("AutoUpgrade_Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 正在本地安装{0}.
        /// </summary>
        internal static string AutoUpgrade_NewVersion_Install_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_NewVersion_Install_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} 1分钟后开始下载。.
        /// </summary>
        internal static string AutoUpgrade_NewVersion_Update_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_NewVersion_Update_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} 正在下载…….
        /// </summary>
        internal static string AutoUpgrade_NewVersion_Update_Title {
            get {
                return ResourceManager.GetString("AutoUpgrade_NewVersion_Update_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 已经是最新版本。.
        /// </summary>
        internal static string AutoUpgrade_NoNewVersion_Text {
            get {
                return ResourceManager.GetString("AutoUpgrade_NoNewVersion_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized address of the enterprise update check.
        /// </summary>
        internal static string CheckAutoUpdateEntServerAddress {
            get {
                return ResourceManager.GetString("CheckAutoUpdateEntServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized address of the update check.
        /// </summary>
        internal static string CheckAutoUpdateServerAddress {
            get {
                return ResourceManager.GetString("CheckAutoUpdateServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 关闭自动更新。.
        /// </summary>
        internal static string Setting_AutoUpgrade_Disable_Text {
            get {
                return ResourceManager.GetString("Setting_AutoUpgrade_Disable_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 开启自动更新。.
        /// </summary>
        internal static string Setting_AutoUpgrade_Enable_Text {
            get {
                return ResourceManager.GetString("Setting_AutoUpgrade_Enable_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 关闭自动更新。.
        /// </summary>
        internal static string Setting_Disable_AutoUpgrade_Text {
            get {
                return ResourceManager.GetString("Setting_Disable_AutoUpgrade_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 开启自动更新。.
        /// </summary>
        internal static string Setting_Enable_AutoUpgrade_Text {
            get {
                return ResourceManager.GetString("Setting_Enable_AutoUpgrade_Text", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
