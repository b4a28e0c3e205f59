/*
 * Declares cancellation of a running worker, whether it is allowed and pending, and a separate
 * auto-start toggle.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    internal interface IWorkerService
    {
        bool CancellationAllowed { get; }
        bool CancellationPending { get; }
        void CancelExecution();
    }

    internal interface IAutoStartService
    {
        bool AutoStartEnabled { get; set; }
    }
}
