// Strongly typed accessor for the ResourcesWeibo string table (ResourcesWeibo.resx beside this file), written in the
// style of the generated resource classes with the members the program reads.
namespace DALMEVIA.PCSuit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesWeibo
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesWeibo()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesWeibo", typeof(ResourcesWeibo).Assembly);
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

        internal static string WeiBo_Login_Except
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Login_Except", resourceCulture);
            }
        }

        internal static string WeiBo_Login_Null
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Login_Null", resourceCulture);
            }
        }

        internal static string WeiBo_Login_Unknown
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Login_Unknown", resourceCulture);
            }
        }

        internal static string WeiBo_Send_Except
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Send_Except", resourceCulture);
            }
        }

        internal static string WeiBo_Send_Null
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Send_Null", resourceCulture);
            }
        }

        internal static string WeiBo_Send_Unknown
        {
            get
            {
                return ResourceManager.GetString("WeiBo_Send_Unknown", resourceCulture);
            }
        }
    }
}
