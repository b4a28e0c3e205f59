/*
 * Declares a single call that shows progress as a text message.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    interface IProgressService
    {
        void ShowProgress(string progressText);
    }
}
