using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The folders the pages offer by default, from the user's settings: the common download
    /// folder (the Offline* folders lie inside it), the last import/export folder and the backup
    /// folder; and this computer's id as the phone sees it.
    /// </summary>
    static class CommonUtil
    {
        internal static string ClientId
        {
            get { return Config.GetGUIDValue(); }
        }

        internal static string GetCommonFileFolder()
        {
            return Config.GetExternalDownloadFolderPath();
        }

        /// <summary>The common download folder with a trailing separator, ready for a sub-folder name.</summary>
        internal static string GetCommonDownloadFolder()
        {
            return Config.GetOfflineDownloadPath();
        }

        internal static string GetCommonImportExportFolderPath()
        {
            return UserSettings.GetKeyValue(UserSettings.Type.Common_ImportExportFolderPath);
        }

        internal static string GetBackupPath()
        {
            return Config.GetBackupPath();
        }
    }
}
