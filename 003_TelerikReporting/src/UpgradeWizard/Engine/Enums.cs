/*
 * Defines the upgrade wizard's action kinds, logged event severities and the file kinds it
 * handles.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine
{
    #region Enums

    /// <summary>
    /// As in the other two enums, Unknown = 0 is the default(T) value that an unset field holds.
    /// </summary>
    internal enum ActionType
    {
        Unknown = 0,
        Backup = 1,
        Restore = 2,
        Analyze = 3,
        Upgrade = 4,
    }

    internal enum EventType
    {
        Unknown = 0,
        Success = 1,
        Warning = 2,
        Error = 3,
    }

    internal enum FileType
    {
        Unknown = 0,
        Solution = 1,
        CSProject = 2,
        VBProject = 3,
        JSProject = 4,
        VCProject = 5,
        WebSite = 6,
        WebPage = 7,
        Service = 8,
        Config = 9,
        Resource = 10,
        BinFolder = 11,
        Content = 12,
        JavaScript = 13,
        StyleSheet = 14,
        ViewerTemplate = 15,
    }

    #endregion
}
