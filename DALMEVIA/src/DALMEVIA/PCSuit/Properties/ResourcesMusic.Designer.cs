using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Properties
{
	[DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesMusic
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal ResourcesMusic()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesMusic", typeof(ResourcesMusic).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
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

		internal static string Music_Failed
		{
			get
			{
				return ResourceManager.GetString("Music_Failed", resourceCulture);
			}
		}

		internal static string Music_Get_Ringtone_List_Failed
		{
			get
			{
				return ResourceManager.GetString("Music_Get_Ringtone_List_Failed", resourceCulture);
			}
		}

		internal static string Music_Import_Download
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Download", resourceCulture);
			}
		}

		internal static string Music_Import_Download_Format
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Download_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Error_Internet
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Error_Internet", resourceCulture);
			}
		}

		internal static string Music_Import_Error_Local
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Error_Local", resourceCulture);
			}
		}

		internal static string Music_Import_Internet_Restart
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Internet_Restart", resourceCulture);
			}
		}

		internal static string Music_Import_Internet_Timeout
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Internet_Timeout", resourceCulture);
			}
		}

		internal static string Music_Import_Local
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Local", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Caption_Format
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Caption_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Caption_Head
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Caption_Head", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Format
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Wait
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Wait", resourceCulture);
			}
		}

		internal static string Music_Import_Ready_Internet
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Ready_Internet", resourceCulture);
			}
		}

		internal static string Music_Import_Ready_Local
		{
			get
			{
				return ResourceManager.GetString("Music_Import_Ready_Local", resourceCulture);
			}
		}
	}
}
