// Strongly typed accessor for the ResourcesSMS string table (ResourcesSMS.resx beside this file), written in the
// style of the generated resource classes with the members the program reads.
namespace DALMEVIA.PCSuit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesSMS
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesSMS()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesSMS", typeof(ResourcesSMS).Assembly);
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

        internal static string Me
        {
            get
            {
                return ResourceManager.GetString("Me", resourceCulture);
            }
        }

        internal static string SMS_BatchSendTips
        {
            get
            {
                return ResourceManager.GetString("SMS_BatchSendTips", resourceCulture);
            }
        }

        internal static string SMS_Deleting_Text
        {
            get
            {
                return ResourceManager.GetString("SMS_Deleting_Text", resourceCulture);
            }
        }

        internal static string SMS_Export_Error
        {
            get
            {
                return ResourceManager.GetString("SMS_Export_Error", resourceCulture);
            }
        }

        internal static string SMS_Export_Success
        {
            get
            {
                return ResourceManager.GetString("SMS_Export_Success", resourceCulture);
            }
        }

        internal static string SMS_Export_Text
        {
            get
            {
                return ResourceManager.GetString("SMS_Export_Text", resourceCulture);
            }
        }

        internal static string SMS_Null
        {
            get
            {
                return ResourceManager.GetString("SMS_Null", resourceCulture);
            }
        }

        internal static string SMS_SendNumber_Format_Error
        {
            get
            {
                return ResourceManager.GetString("SMS_SendNumber_Format_Error", resourceCulture);
            }
        }

        internal static string SMS_Send_Error
        {
            get
            {
                return ResourceManager.GetString("SMS_Send_Error", resourceCulture);
            }
        }

        internal static string SMS_Sending_Text
        {
            get
            {
                return ResourceManager.GetString("SMS_Sending_Text", resourceCulture);
            }
        }

        internal static string SMS_Update_Failed
        {
            get
            {
                return ResourceManager.GetString("SMS_Update_Failed", resourceCulture);
            }
        }
    }
}
