/*
 * Plain data classes with public fields describe app lists, local packages, downloadable items,
 * uninstall progress and startup settings. Most values, including sizes and versions, are held as
 * strings. No class here has methods of its own.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{

	public class AppListInfo
	{
		public string result;

		public string operation;

		public List<AppItemInfo> apps;
	}

	public class LocalApp
	{
		public string name;

		public string packageName;

		public string fullName;

		public string size;

		public string version;

		public string versionCode;

		public string minSDKVersion;

		public string time;

		public string appIconPath;

		public List<string> perssion;

		/// <summary>
		/// Kept next to the raw permission strings in the list above, but nothing here keeps the
		/// two lists in step.
		/// </summary>
		public List<ApkHelper.PermissionDescription> permissionDescription;
	}

	public class LocalAppInfo
	{
		public string dir;

		public string phoneVersion;

		public string type;

		public string allAppsSize;

		public List<LocalApp> apps;
	}

	public class DownloadInstallAppItem
	{
		public string name;

		public string[] permission;

		public string size;

		public string minApi;

		public string iconUrl;

		public string downloadUrl;

		public string star;

		public string version;
	}

	public class UninstallItem
	{
		public string progress;

		public string name;

		public bool isAllFinished;
	}

	public class InternetAppTask
	{
		public string name;

		public string url;

		public string size;
	}

	public class UpdateOmitUpgradeStateData
	{
		public string packageName;

		/// <summary>
		/// Starts as true, so a caller wanting the other case must set it to false.
		/// </summary>
		public bool isAddOmit = true;
	}

	public class AppInitData
	{
		/// <summary>
		/// Starts as true until a caller sets it to false.
		/// </summary>
		public bool isOffline = true;

		public string guid;

		public string clientVersion;
	}
}
