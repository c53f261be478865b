// Strongly typed accessor for the ResourcesDiagnosis string table (ResourcesDiagnosis.resx beside this file), written in the
// style of the generated resource classes with the members the program reads.
namespace DALMEVIA.PCSuit.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesDiagnosis
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesDiagnosis()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesDiagnosis", typeof(ResourcesDiagnosis).Assembly);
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

        internal static string Diagnosis_Apk_InstallFailed
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Apk_InstallFailed", resourceCulture);
            }
        }

        internal static string Diagnosis_Apk_InstallFailed_SolutionA
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Apk_InstallFailed_SolutionA", resourceCulture);
            }
        }

        internal static string Diagnosis_Apk_InstallFailed_SolutionB
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Apk_InstallFailed_SolutionB", resourceCulture);
            }
        }

        internal static string Diagnosis_Apk_InstallFailed_SolutionC
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Apk_InstallFailed_SolutionC", resourceCulture);
            }
        }

        internal static string Diagnosis_Connection_CreateFailed
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Connection_CreateFailed", resourceCulture);
            }
        }

        internal static string Diagnosis_Connection_CreateFailed_SolutionA
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Connection_CreateFailed_SolutionA", resourceCulture);
            }
        }

        internal static string Diagnosis_Device_Offline
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Device_Offline", resourceCulture);
            }
        }

        internal static string Diagnosis_Device_Offline_SolutionA
        {
            get
            {
                return ResourceManager.GetString("Diagnosis_Device_Offline_SolutionA", resourceCulture);
            }
        }
    }
}
