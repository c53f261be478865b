/*
 * Exposes localized strings from the embedded resource set
 * DALMEVIA.PCSuit.Properties.ResourcesWelcome through static read-only properties. The first read
 * of any string property builds one ResourceManager and caches it in a static field. From then on
 * each property calls GetString with its own key and the shared Culture value. Culture starts
 * null, so the manager uses the current thread's UI culture until Culture is assigned, and an
 * assignment changes the language for all later reads. The two static fields are the only state,
 * and no call order is required.
 */
namespace DALMEVIA.PCSuit.Properties
{
    /// <summary>
    /// DebuggerNonUserCode lets the debugger step over these members when Just My Code is on. All
    /// members are static, so the class works as a namespace for the string accessors.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesWelcome
    {
        /// <summary>
        /// Cached manager: null until the ResourceManager getter first runs, then reused by every
        /// property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture passed to every GetString call. Null means the thread's current UI culture with
        /// the usual neutral-culture fallback.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesWelcome()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation without a lock: two threads reading at the same moment may each
                // build a manager, and the last write stays. Both instances use the same base name
                // and assembly, so the strings they return are the same.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's full name in this assembly.
                    // If it does not, GetString throws MissingManifestResourceException on the
                    // first lookup rather than here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesWelcome", typeof(ResourcesWelcome).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Setting this affects every property in the class for every caller, because the backing
        /// field is static and read on each access. Nothing is cached per culture here; the
        /// ResourceManager keeps its own per-culture resource sets.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Each property passes a literal key, so renaming a property leaves the key unchanged.
        /// This key is "Welcom_Device_Remove" exactly as written, and the .resx entry must match
        /// it.
        /// </summary>
        internal static string Welcom_Device_Remove
        {
            get
            {
                return ResourceManager.GetString("Welcom_Device_Remove", resourceCulture);
            }
        }
        /// <summary>
        /// The _1 and _2 variants are separate keys looked up independently. Combining them is left
        /// to the caller.
        /// </summary>
        internal static string Welcome_Adb_NotSet_1
        {
            get
            {
                return ResourceManager.GetString("Welcome_Adb_NotSet_1", resourceCulture);
            }
        }
        internal static string Welcome_Adb_NotSet_2
        {
            get
            {
                return ResourceManager.GetString("Welcome_Adb_NotSet_2", resourceCulture);
            }
        }
        /// <summary>
        /// Each read performs a fresh lookup, so a Culture change made between two reads is
        /// reflected in the second. If the key is missing from the culture and all its fallbacks
        /// while the resource set itself exists, GetString returns null rather than throwing.
        /// </summary>
        internal static string Welcome_Days_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Days_Ago", resourceCulture);
            }
        }
        internal static string Welcome_Debug_Close_1
        {
            get
            {
                return ResourceManager.GetString("Welcome_Debug_Close_1", resourceCulture);
            }
        }
        internal static string Welcome_Debug_Close_2
        {
            get
            {
                return ResourceManager.GetString("Welcome_Debug_Close_2", resourceCulture);
            }
        }
        /// <summary>
        /// Keys are case-sensitive in ResourceManager lookups by default, so this key must appear
        /// in the .resx with the same casing.
        /// </summary>
        internal static string Welcome_Detect_New_Device
        {
            get
            {
                return ResourceManager.GetString("Welcome_Detect_New_Device", resourceCulture);
            }
        }
        internal static string Welcome_Download_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Download_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Driver_Loading
        {
            get
            {
                return ResourceManager.GetString("Welcome_Driver_Loading", resourceCulture);
            }
        }
        internal static string Welcome_Driver_Unknow_Error
        {
            get
            {
                return ResourceManager.GetString("Welcome_Driver_Unknow_Error", resourceCulture);
            }
        }
        internal static string Welcome_Error_Download_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Error_Download_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Finish_Download_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Finish_Download_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Finish_Install_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Finish_Install_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Finish_Search_CP
        {
            get
            {
                return ResourceManager.GetString("Welcome_Finish_Search_CP", resourceCulture);
            }
        }
        internal static string Welcome_HistoryTask_Capture
        {
            get
            {
                return ResourceManager.GetString("Welcome_HistoryTask_Capture", resourceCulture);
            }
        }
        internal static string Welcome_HistoryTask_Text
        {
            get
            {
                return ResourceManager.GetString("Welcome_HistoryTask_Text", resourceCulture);
            }
        }
        internal static string Welcome_Hours_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Hours_Ago", resourceCulture);
            }
        }
        internal static string Welcome_Install_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Install_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Install_Driver_Failed
        {
            get
            {
                return ResourceManager.GetString("Welcome_Install_Driver_Failed", resourceCulture);
            }
        }
        /// <summary>
        /// The key spelling "Welcome_InTen_Minutes" must be kept as is; the lookup matches it
        /// exactly.
        /// </summary>
        internal static string Welcome_InTen_Minutes
        {
            get
            {
                return ResourceManager.GetString("Welcome_InTen_Minutes", resourceCulture);
            }
        }
        internal static string Welcome_Invalid_Device
        {
            get
            {
                return ResourceManager.GetString("Welcome_Invalid_Device", resourceCulture);
            }
        }
        internal static string Welcome_Minutes_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Minutes_Ago", resourceCulture);
            }
        }
        internal static string Welcome_Month_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Month_Ago", resourceCulture);
            }
        }
        internal static string Welcome_No_Invalid_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_No_Invalid_Driver", resourceCulture);
            }
        }
        internal static string Welcome_No_Specified_Device
        {
            get
            {
                return ResourceManager.GetString("Welcome_No_Specified_Device", resourceCulture);
            }
        }
        internal static string Welcome_Offline_Common
        {
            get
            {
                return ResourceManager.GetString("Welcome_Offline_Common", resourceCulture);
            }
        }
        internal static string Welcome_Offline_Special
        {
            get
            {
                return ResourceManager.GetString("Welcome_Offline_Special", resourceCulture);
            }
        }
        /// <summary>
        /// Like every property here, this returns the resource as a string. A non-string resource
        /// stored under this key would make GetString throw InvalidOperationException.
        /// </summary>
        internal static string Welcome_Screen_Save_Name
        {
            get
            {
                return ResourceManager.GetString("Welcome_Screen_Save_Name", resourceCulture);
            }
        }
        internal static string Welcome_Search_CP
        {
            get
            {
                return ResourceManager.GetString("Welcome_Search_CP", resourceCulture);
            }
        }
        internal static string Welcome_Start_Download_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Start_Download_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Start_Install_Driver
        {
            get
            {
                return ResourceManager.GetString("Welcome_Start_Install_Driver", resourceCulture);
            }
        }
        internal static string Welcome_Start_Search_CP
        {
            get
            {
                return ResourceManager.GetString("Welcome_Start_Search_CP", resourceCulture);
            }
        }
        internal static string Welcome_Try_Connecting
        {
            get
            {
                return ResourceManager.GetString("Welcome_Try_Connecting", resourceCulture);
            }
        }
        internal static string Welcome_View_Not_Existed
        {
            get
            {
                return ResourceManager.GetString("Welcome_View_Not_Existed", resourceCulture);
            }
        }
        /// <summary>
        /// The lookup uses the same shared manager and culture as the other properties; only the
        /// key differs.
        /// </summary>
        internal static string Welcome_Wandoucai
        {
            get
            {
                return ResourceManager.GetString("Welcome_Wandoucai", resourceCulture);
            }
        }
        internal static string Welcome_Weeks_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Weeks_Ago", resourceCulture);
            }
        }
        /// <summary>
        /// The four Welcome_Wifi_ keys are distinct entries, each fetched by its own GetString
        /// call.
        /// </summary>
        internal static string Welcome_Wifi_Auto_Connect_Failed
        {
            get
            {
                return ResourceManager.GetString("Welcome_Wifi_Auto_Connect_Failed", resourceCulture);
            }
        }
        internal static string Welcome_Wifi_Connect_Failed
        {
            get
            {
                return ResourceManager.GetString("Welcome_Wifi_Connect_Failed", resourceCulture);
            }
        }
        internal static string Welcome_Wifi_Connect_Timeout
        {
            get
            {
                return ResourceManager.GetString("Welcome_Wifi_Connect_Timeout", resourceCulture);
            }
        }
        internal static string Welcome_Wifi_Password_Error
        {
            get
            {
                return ResourceManager.GetString("Welcome_Wifi_Password_Error", resourceCulture);
            }
        }
        /// <summary>
        /// "Welcome_WiFi_Pincode_Empty" and "Welcome_WiFi_Pincode_Error" write WiFi with a capital
        /// F, unlike the Welcome_Wifi_ keys above. Because lookups are case-sensitive, each key
        /// must match its own .resx entry exactly.
        /// </summary>
        internal static string Welcome_WiFi_Pincode_Empty
        {
            get
            {
                return ResourceManager.GetString("Welcome_WiFi_Pincode_Empty", resourceCulture);
            }
        }
        internal static string Welcome_WiFi_Pincode_Error
        {
            get
            {
                return ResourceManager.GetString("Welcome_WiFi_Pincode_Error", resourceCulture);
            }
        }
        /// <summary>
        /// This is the last of the Welcome_ time-unit keys; the ones above run through Minutes,
        /// Hours, Days, Weeks and Month.
        /// </summary>
        internal static string Welcome_Year_Ago
        {
            get
            {
                return ResourceManager.GetString("Welcome_Year_Ago", resourceCulture);
            }
        }

        /// <summary>
        /// The Welcome_WeiBo_ properties follow the same pattern: one literal key each, read
        /// through the shared manager and culture.
        /// </summary>
        internal static string Welcome_WeiBo_Login_Except
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Login_Except", resourceCulture);
            }
        }

        internal static string Welcome_WeiBo_Login_NoNetwork
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Login_NoNetwork", resourceCulture);
            }
        }

        internal static string Welcome_WeiBo_Login_Null
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Login_Null", resourceCulture);
            }
        }

        /// <summary>
        /// "Welcome_WeiBo_Norvitec_Phone" and "Welcome_WeiBo_Norvitec_Tag" are separate keys. A
        /// missing entry for either yields null under the same rule as the other properties.
        /// </summary>
        internal static string Welcome_WeiBo_Norvitec_Phone
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Norvitec_Phone", resourceCulture);
            }
        }

        internal static string Welcome_WeiBo_Norvitec_Tag
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Norvitec_Tag", resourceCulture);
            }
        }

        internal static string Welcome_WeiBo_Send_Except
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Send_Except", resourceCulture);
            }
        }

        internal static string Welcome_WeiBo_Send_NoNetwork
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Send_NoNetwork", resourceCulture);
            }
        }

        /// <summary>
        /// This is the class's last accessor, and it works like the rest: one GetString call with a
        /// fixed key and the current value of Culture.
        /// </summary>
        internal static string Welcome_WeiBo_Send_Null
        {
            get
            {
                return ResourceManager.GetString("Welcome_WeiBo_Send_Null", resourceCulture);
            }
        }
    }
}
