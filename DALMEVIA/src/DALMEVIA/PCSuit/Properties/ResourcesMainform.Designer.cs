using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Properties
{
	[DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesMainform
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal ResourcesMainform()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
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
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string ApkInstallationFailed
		{
			get
			{
				return ResourceManager.GetString("ApkInstallationFailed", resourceCulture);
			}
		}

		internal static string ApkUpdationComplete
		{
			get
			{
				return ResourceManager.GetString("ApkUpdationComplete", resourceCulture);
			}
		}

		internal static string ConnectingText
		{
			get
			{
				return ResourceManager.GetString("ConnectingText", resourceCulture);
			}
		}

		internal static string ConnectSuccess
		{
			get
			{
				return ResourceManager.GetString("ConnectSuccess", resourceCulture);
			}
		}

		internal static string EntTitle
		{
			get
			{
				return ResourceManager.GetString("EntTitle", resourceCulture);
			}
		}

		internal static string LoginRegist
		{
			get
			{
				return ResourceManager.GetString("LoginRegist", resourceCulture);
			}
		}

		internal static string NeedRebootSystem
		{
			get
			{
				return ResourceManager.GetString("NeedRebootSystem", resourceCulture);
			}
		}

		internal static string NoConnection
		{
			get
			{
				return ResourceManager.GetString("NoConnection", resourceCulture);
			}
		}

		internal static string NoDeviceConnected
		{
			get
			{
				return ResourceManager.GetString("NoDeviceConnected", resourceCulture);
			}
		}

		internal static string NumbersToSent
		{
			get
			{
				return ResourceManager.GetString("NumbersToSent", resourceCulture);
			}
		}

		internal static string PleaseConnectToYourHandset
		{
			get
			{
				return ResourceManager.GetString("PleaseConnectToYourHandset", resourceCulture);
			}
		}

		internal static string ProxyError_Host_Empty
		{
			get
			{
				return ResourceManager.GetString("ProxyError_Host_Empty", resourceCulture);
			}
		}

		internal static string ProxyError_Host_Invalid
		{
			get
			{
				return ResourceManager.GetString("ProxyError_Host_Invalid", resourceCulture);
			}
		}

		internal static string ProxyError_Invalid
		{
			get
			{
				return ResourceManager.GetString("ProxyError_Invalid", resourceCulture);
			}
		}

		internal static string ProxyError_User_Invalid
		{
			get
			{
				return ResourceManager.GetString("ProxyError_User_Invalid", resourceCulture);
			}
		}

		internal static string Search
		{
			get
			{
				return ResourceManager.GetString("Search", resourceCulture);
			}
		}

		internal static string SendFailed
		{
			get
			{
				return ResourceManager.GetString("SendFailed", resourceCulture);
			}
		}

		internal static string Setting_InstallLocation_Invalid_Caption
		{
			get
			{
				return ResourceManager.GetString("Setting_InstallLocation_Invalid_Caption", resourceCulture);
			}
		}

		internal static string Setting_InstallLocation_Invalid_Text
		{
			get
			{
				return ResourceManager.GetString("Setting_InstallLocation_Invalid_Text", resourceCulture);
			}
		}

		internal static string SwitchDevices
		{
			get
			{
				return ResourceManager.GetString("SwitchDevices", resourceCulture);
			}
		}

		internal static string SwitchMode
		{
			get
			{
				return ResourceManager.GetString("SwitchMode", resourceCulture);
			}
		}

		internal static string TaskStatusHoverText
		{
			get
			{
				return ResourceManager.GetString("TaskStatusHoverText", resourceCulture);
			}
		}

		internal static string Tips_Connect_Phone
		{
			get
			{
				return ResourceManager.GetString("Tips_Connect_Phone", resourceCulture);
			}
		}

		internal static string TryConnecting
		{
			get
			{
				return ResourceManager.GetString("TryConnecting", resourceCulture);
			}
		}

		internal static string TryInstallingDriver
		{
			get
			{
				return ResourceManager.GetString("TryInstallingDriver", resourceCulture);
			}
		}

		internal static string UpdateApkNOK
		{
			get
			{
				return ResourceManager.GetString("UpdateApkNOK", resourceCulture);
			}
		}

		internal static string UpdateApkNOK_NoSD
		{
			get
			{
				return ResourceManager.GetString("UpdateApkNOK_NoSD", resourceCulture);
			}
		}

		internal static string UpdateApkOK
		{
			get
			{
				return ResourceManager.GetString("UpdateApkOK", resourceCulture);
			}
		}

		internal static string UpdateApkOkWifi
		{
			get
			{
				return ResourceManager.GetString("UpdateApkOkWifi", resourceCulture);
			}
		}

		internal static string NorvitecApkUpdationCaption
		{
			get
			{
				return ResourceManager.GetString("NorvitecApkUpdationCaption", resourceCulture);
			}
		}

		internal static string NorvitecApkUpdationNeeded
		{
			get
			{
				return ResourceManager.GetString("NorvitecApkUpdationNeeded", resourceCulture);
			}
		}

		internal static string NorvitecCanNotRun
		{
			get
			{
				return ResourceManager.GetString("NorvitecCanNotRun", resourceCulture);
			}
		}

		internal static string NorvitecDebug
		{
			get
			{
				return ResourceManager.GetString("NorvitecDebug", resourceCulture);
			}
		}

		internal static string NorvitecTesterDebug
		{
			get
			{
				return ResourceManager.GetString("NorvitecTesterDebug", resourceCulture);
			}
		}
	}
}
