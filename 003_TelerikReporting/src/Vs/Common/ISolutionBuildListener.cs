/*
 * Receives notice when a solution build starts and whether it succeeded.
 */
namespace Telerik.Reporting.Vs.Common
{
    interface ISolutionBuildListener
    {
        void OnBuildStarted();
        void OnBuildCompleted(bool success);
    }
}
