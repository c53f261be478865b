/*
 * Adds two failure keys for backup and restore to the shared Actions constants.
 */
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit.Backup
{
    internal class BackupActions : Actions
    {
        public const string BACKUP_FAILED = "backup_failed";
        public const string RESTORE_FAILED = "restore_failed";
    }
}
