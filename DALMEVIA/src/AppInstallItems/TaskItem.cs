/*
 * One APK to install: local path, name, size text, reinstall and system-app flags, the package to
 * uninstall on signature mismatch, and source info for the security lookup.
 */
namespace AppInstallItems
{
	internal class TaskItem
	{
		public string path;

		public string itemName;

		public string itemSize;

		public bool isNeedDelete;

		public bool isReinstall;

		public bool isSysApp;

		public bool isSignatureMatch;

		public string reInstallPackageName;

		public string reInstallPackageSourcePath;

		public DALMEVIA.PCSuit.TaskTypeID.TasksType apkType;

		public DALMEVIA.PCSuit.Model.AppMarketUpgrade.SourceAppInfo apkInfo;

		public bool isShowInTaskView;

		/// <summary>
		/// Signatures are assumed to match, so Run skips the pre-install uninstall unless a caller
		/// clears the flag.
		/// </summary>
		public TaskItem()
		{
			isSignatureMatch = true;
			apkType = unchecked((DALMEVIA.PCSuit.TaskTypeID.TasksType)(-1));
			isShowInTaskView = true;
		}
	}
}
