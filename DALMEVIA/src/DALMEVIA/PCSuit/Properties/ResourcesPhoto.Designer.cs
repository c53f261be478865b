// Strongly typed accessor for the ResourcesPhoto string table (ResourcesPhoto.resx beside this file), written in the
// style of the generated resource classes with the members the program reads.
namespace DALMEVIA.PCSuit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesPhoto
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesPhoto()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesPhoto", typeof(ResourcesPhoto).Assembly);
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

        internal static string Photo_DownloadFailed
        {
            get
            {
                return ResourceManager.GetString("Photo_DownloadFailed", resourceCulture);
            }
        }

        internal static string TransferFailed
        {
            get
            {
                return ResourceManager.GetString("TransferFailed", resourceCulture);
            }
        }
    }
}
