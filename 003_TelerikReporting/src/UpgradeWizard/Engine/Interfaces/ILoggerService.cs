/*
 * Declares opening and saving a log file and recording events by action, severity, item and path.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    interface ILoggerService   
    {
        void OpenLog(string fileName);
        void SaveLog(string fileName);
        void LogEvent(ActionType actionType, EventType eventType, string itemName, string filePath, string message);
    }
}
