using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Properties
{
	[DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesMainform
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ResourcesMainform()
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
					ResourceManager resourceManager = new ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesMainform", typeof(ResourcesMainform).Assembly);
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

		internal static string ApkInstallationFailed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ApkInstallationFailed", resourceCulture);
			}
		}

		internal static string ApkUpdationComplete
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ApkUpdationComplete", resourceCulture);
			}
		}

		internal static string ConnectingText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ConnectingText", resourceCulture);
			}
		}

		internal static string ConnectSuccess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ConnectSuccess", resourceCulture);
			}
		}

		internal static string EntTitle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("EntTitle", resourceCulture);
			}
		}

		internal static string LoginRegist
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("LoginRegist", resourceCulture);
			}
		}

		internal static string NeedRebootSystem
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NeedRebootSystem", resourceCulture);
			}
		}

		internal static string NoConnection
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NoConnection", resourceCulture);
			}
		}

		internal static string NoDeviceConnected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NoDeviceConnected", resourceCulture);
			}
		}

		internal static string NumbersToSent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NumbersToSent", resourceCulture);
			}
		}

		internal static string PleaseConnectToYourHandset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("PleaseConnectToYourHandset", resourceCulture);
			}
		}

		internal static string ProxyError_Host_Empty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ProxyError_Host_Empty", resourceCulture);
			}
		}

		internal static string ProxyError_Host_Invalid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ProxyError_Host_Invalid", resourceCulture);
			}
		}

		internal static string ProxyError_Invalid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ProxyError_Invalid", resourceCulture);
			}
		}

		internal static string ProxyError_User_Invalid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("ProxyError_User_Invalid", resourceCulture);
			}
		}

		internal static string Search
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Search", resourceCulture);
			}
		}

		internal static string SendFailed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("SendFailed", resourceCulture);
			}
		}

		internal static string Setting_InstallLocation_Invalid_Caption
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Setting_InstallLocation_Invalid_Caption", resourceCulture);
			}
		}

		internal static string Setting_InstallLocation_Invalid_Text
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Setting_InstallLocation_Invalid_Text", resourceCulture);
			}
		}

		internal static string SwitchDevices
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("SwitchDevices", resourceCulture);
			}
		}

		internal static string SwitchMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("SwitchMode", resourceCulture);
			}
		}

		internal static string TaskStatusHoverText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("TaskStatusHoverText", resourceCulture);
			}
		}

		internal static string Tips_Connect_Phone
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("Tips_Connect_Phone", resourceCulture);
			}
		}

		internal static string TryConnecting
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("TryConnecting", resourceCulture);
			}
		}

		internal static string TryInstallingDriver
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("TryInstallingDriver", resourceCulture);
			}
		}

		internal static string UpdateApkNOK
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("UpdateApkNOK", resourceCulture);
			}
		}

		internal static string UpdateApkNOK_NoSD
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("UpdateApkNOK_NoSD", resourceCulture);
			}
		}

		internal static string UpdateApkOK
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("UpdateApkOK", resourceCulture);
			}
		}

		internal static string UpdateApkOkWifi
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("UpdateApkOkWifi", resourceCulture);
			}
		}

		internal static string NorvitecApkUpdationCaption
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NorvitecApkUpdationCaption", resourceCulture);
			}
		}

		internal static string NorvitecApkUpdationNeeded
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NorvitecApkUpdationNeeded", resourceCulture);
			}
		}

		internal static string NorvitecCanNotRun
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NorvitecCanNotRun", resourceCulture);
			}
		}

		internal static string NorvitecDebug
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NorvitecDebug", resourceCulture);
			}
		}

		internal static string NorvitecTesterDebug
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ResourceManager.GetString("NorvitecTesterDebug", resourceCulture);
			}
		}
	}
}
