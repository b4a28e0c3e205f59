/*
 * Declares mapping source paths to backup paths and backing up or restoring single files and whole
 * directories.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    interface IBackupService
    {
        void AddMapping(string sourcePath, string backupPath);
        void BackupFile(string fileName);
        void RestoreFile(string fileName);
        void BackupDirectory(string directoryName);
        void RestoreDirectory(string directoryName);
    }
}
