using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Diagnostics;

namespace DALMEVIA.PCSuit.Properties
{
	[DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesApp
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal ResourcesApp()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesApp", typeof(ResourcesApp).Assembly);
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

		internal static string App_Download_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Download_Failed", resourceCulture);
			}
		}

		internal static string App_Export_Error
		{
			get
			{
				return ResourceManager.GetString("App_Export_Error", resourceCulture);
			}
		}

		internal static string App_Export_Wait
		{
			get
			{
				return ResourceManager.GetString("App_Export_Wait", resourceCulture);
			}
		}

		internal static string App_Import_Error
		{
			get
			{
				return ResourceManager.GetString("App_Import_Error", resourceCulture);
			}
		}

		internal static string App_Init_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Init_Failed", resourceCulture);
			}
		}

		internal static string App_Install_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Install_Failed", resourceCulture);
			}
		}

		internal static string App_Loading
		{
			get
			{
				return ResourceManager.GetString("App_Loading", resourceCulture);
			}
		}

		internal static string App_Loading_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Loading_Failed", resourceCulture);
			}
		}

		internal static string App_Loading_InstalledApp
		{
			get
			{
				return ResourceManager.GetString("App_Loading_InstalledApp", resourceCulture);
			}
		}

		internal static string App_Loading_SysApp
		{
			get
			{
				return ResourceManager.GetString("App_Loading_SysApp", resourceCulture);
			}
		}

		internal static string App_MoveSD_Suggest
		{
			get
			{
				return ResourceManager.GetString("App_MoveSD_Suggest", resourceCulture);
			}
		}

		internal static string App_No_AdviseApp
		{
			get
			{
				return ResourceManager.GetString("App_No_AdviseApp", resourceCulture);
			}
		}

		internal static string App_No_Network
		{
			get
			{
				return ResourceManager.GetString("App_No_Network", resourceCulture);
			}
		}

		internal static string App_Recommend_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Recommend_Failed", resourceCulture);
			}
		}

		internal static string App_Reloading
		{
			get
			{
				return ResourceManager.GetString("App_Reloading", resourceCulture);
			}
		}

		internal static string App_Security_Checking
		{
			get
			{
				return ResourceManager.GetString("App_Security_Checking", resourceCulture);
			}
		}

		internal static string App_Sign_Cancel
		{
			get
			{
				return ResourceManager.GetString("App_Sign_Cancel", resourceCulture);
			}
		}

		internal static string App_Start_Install_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Start_Install_Failed", resourceCulture);
			}
		}

		internal static string App_StorageInfo_Failed
		{
			get
			{
				return ResourceManager.GetString("App_StorageInfo_Failed", resourceCulture);
			}
		}

		internal static string App_Sys_Uninstall_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Sys_Uninstall_Failed", resourceCulture);
			}
		}

		internal static string App_Uninstall_Failed
		{
			get
			{
				return ResourceManager.GetString("App_Uninstall_Failed", resourceCulture);
			}
		}

		internal static string App_Uninstall_Text
		{
			get
			{
				return ResourceManager.GetString("App_Uninstall_Text", resourceCulture);
			}
		}

		internal static string App_Uninstall_Wifi
		{
			get
			{
				return ResourceManager.GetString("App_Uninstall_Wifi", resourceCulture);
			}
		}

		internal static string App_Uninstalling
		{
			get
			{
				return ResourceManager.GetString("App_Uninstalling", resourceCulture);
			}
		}

		internal static string App_UpgradeApps_Failed
		{
			get
			{
				return ResourceManager.GetString("App_UpgradeApps_Failed", resourceCulture);
			}
		}

		internal static string App_UpgradeSysApp_Failed
		{
			get
			{
				return ResourceManager.GetString("App_UpgradeSysApp_Failed", resourceCulture);
			}
		}

		internal static string App_WifiTransfer_Failed
		{
			get
			{
				return ResourceManager.GetString("App_WifiTransfer_Failed", resourceCulture);
			}
		}

		internal static string App_WifiTransfer_Failed_NoSdCard
		{
			get
			{
				return ResourceManager.GetString("App_WifiTransfer_Failed_NoSdCard", resourceCulture);
			}
		}

		internal static string App_WifiTransfered
		{
			get
			{
				return ResourceManager.GetString("App_WifiTransfered", resourceCulture);
			}
		}

		internal static string Setting_AutoUpgrade_Disable_Text
		{
			get
			{
				return ResourceManager.GetString("Setting_AutoUpgrade_Disable_Text", resourceCulture);
			}
		}

		internal static string Setting_AutoUpgrade_Enable_Text
		{
			get
			{
				return ResourceManager.GetString("Setting_AutoUpgrade_Enable_Text", resourceCulture);
			}
		}

		internal static string Setting_Disable_AutoUpgrade_Text
		{
			get
			{
				return ResourceManager.GetString("Setting_Disable_AutoUpgrade_Text", resourceCulture);
			}
		}

		internal static string Setting_Enable_AutoUpgrade_Text
		{
			get
			{
				return ResourceManager.GetString("Setting_Enable_AutoUpgrade_Text", resourceCulture);
			}
		}

		internal static string AppMan_Install_Error
		{
			get
			{
				return ResourceManager.GetString("AppMan_Install_Error", resourceCulture);
			}
		}

		internal static string AppMan_Install_Ready
		{
			get
			{
				return ResourceManager.GetString("AppMan_Install_Ready", resourceCulture);
			}
		}

		internal static string AppMan_Install_Text
		{
			get
			{
				return ResourceManager.GetString("AppMan_Install_Text", resourceCulture);
			}
		}

		internal static string AppMan_Installing_Text
		{
			get
			{
				return ResourceManager.GetString("AppMan_Installing_Text", resourceCulture);
			}
		}

		internal static string AppMan_Waiting_Text
		{
			get
			{
				return ResourceManager.GetString("AppMan_Waiting_Text", resourceCulture);
			}
		}

		internal static string AppMan_WifiError
		{
			get
			{
				return ResourceManager.GetString("AppMan_WifiError", resourceCulture);
			}
		}

		internal static string AppMan_WifiTransfer_Failed
		{
			get
			{
				return ResourceManager.GetString("AppMan_WifiTransfer_Failed", resourceCulture);
			}
		}

		internal static string AppMan_WifiTransfered
		{
			get
			{
				return ResourceManager.GetString("AppMan_WifiTransfered", resourceCulture);
			}
		}

		internal static string Task_Download_Failed
		{
			get
			{
				return ResourceManager.GetString("Task_Download_Failed", resourceCulture);
			}
		}
	}
}
