// Strongly typed accessor for the ResourcesRestore string table (ResourcesRestore.resx beside this file), written in the
// style of the generated resource classes with the members the program reads.
namespace DALMEVIA.PCSuit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesRestore
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesRestore()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesRestore", typeof(ResourcesRestore).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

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

        internal static string App
        {
            get
            {
                return ResourceManager.GetString("App", resourceCulture);
            }
        }

        internal static string Bookmark
        {
            get
            {
                return ResourceManager.GetString("Bookmark", resourceCulture);
            }
        }

        internal static string CallLog
        {
            get
            {
                return ResourceManager.GetString("CallLog", resourceCulture);
            }
        }

        internal static string Contact
        {
            get
            {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }

        internal static string ContactGroup
        {
            get
            {
                return ResourceManager.GetString("ContactGroup", resourceCulture);
            }
        }

        internal static string Downloading
        {
            get
            {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }

        internal static string Error_SDNeeded
        {
            get
            {
                return ResourceManager.GetString("Error_SDNeeded", resourceCulture);
            }
        }

        internal static string LoginError
        {
            get
            {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }

        internal static string ReadBackupFileError
        {
            get
            {
                return ResourceManager.GetString("ReadBackupFileError", resourceCulture);
            }
        }

        internal static string ReadBackupFileFailed
        {
            get
            {
                return ResourceManager.GetString("ReadBackupFileFailed", resourceCulture);
            }
        }

        internal static string RestoreError
        {
            get
            {
                return ResourceManager.GetString("RestoreError", resourceCulture);
            }
        }

        internal static string Restore_Failed
        {
            get
            {
                return ResourceManager.GetString("Restore_Failed", resourceCulture);
            }
        }

        internal static string SMS
        {
            get
            {
                return ResourceManager.GetString("SMS", resourceCulture);
            }
        }

        internal static string Settings
        {
            get
            {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        internal static string Settings_Restored_Need_Restart_Caption_Text
        {
            get
            {
                return ResourceManager.GetString("Settings_Restored_Need_Restart_Caption_Text", resourceCulture);
            }
        }

        internal static string Settings_Restored_Need_Restart_Text
        {
            get
            {
                return ResourceManager.GetString("Settings_Restored_Need_Restart_Text", resourceCulture);
            }
        }
    }
}
