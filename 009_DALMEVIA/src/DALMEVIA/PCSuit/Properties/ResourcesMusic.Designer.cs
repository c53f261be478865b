using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Properties
{
	[DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesMusic
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ResourcesMusic()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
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
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Music_Failed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Failed", resourceCulture);
			}
		}

		internal static string Music_Get_Ringtone_List_Failed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Get_Ringtone_List_Failed", resourceCulture);
			}
		}

		internal static string Music_Import_Download
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Download", resourceCulture);
			}
		}

		internal static string Music_Import_Download_Format
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Download_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Error_Internet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Error_Internet", resourceCulture);
			}
		}

		internal static string Music_Import_Error_Local
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Error_Local", resourceCulture);
			}
		}

		internal static string Music_Import_Internet_Restart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Internet_Restart", resourceCulture);
			}
		}

		internal static string Music_Import_Internet_Timeout
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Internet_Timeout", resourceCulture);
			}
		}

		internal static string Music_Import_Local
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Local", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Caption_Format
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Caption_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Caption_Head
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Caption_Head", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Format
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Format", resourceCulture);
			}
		}

		internal static string Music_Import_Local_Wait
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Local_Wait", resourceCulture);
			}
		}

		internal static string Music_Import_Ready_Internet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Ready_Internet", resourceCulture);
			}
		}

		internal static string Music_Import_Ready_Local
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Music_Import_Ready_Local", resourceCulture);
			}
		}
	}
}
