/*
 * Declares a file or project the upgrade wizard can select, back up, restore, analyze and upgrade,
 * with its type, paths, version and messages.
 */
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    #region interface IUpgradeItem
    internal interface IUpgradeItem
    {
        FileType FileType { get; }
        string FileName { get;  }
        string FilePath { get; }
        string ItemName { get; }
        string Description { get; }
        string FullName { get; }
        System.Version Version { get; }
        string Warning { get;  }
        string Error { get; }
        bool Selected { get; set; }
        /// <summary>
        /// IsForBackup, IsForRestore and IsForUpgrade match Backup, Restore and Upgrade; Analyze
        /// has no such flag.
        /// </summary>
        bool IsForBackup { get; }
        bool IsForRestore { get; }
        bool IsForUpgrade { get; }
        bool Backup();
        bool Restore();
        bool Analyze();
        bool Upgrade();
    }
    #endregion
}
