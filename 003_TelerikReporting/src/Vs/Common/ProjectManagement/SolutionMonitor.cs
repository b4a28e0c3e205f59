/*
 * Relays Visual Studio's end-of-background-solution-load notification as a .NET event. Activate
 * registers this object with the solution service and stores the returned cookie. Deactivate hands
 * that cookie back to unregister, so it belongs after an Activate on the same instance. Of all the
 * solution and load callbacks, only OnAfterBackgroundSolutionLoadComplete does anything; the rest
 * return S_OK and leave Visual Studio's handling unchanged.
 */
namespace Telerik.Reporting.Vs.Common.ProjectManagement
{
    using System;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// Watches the solution's load events while active, and tells when the background load of a
    /// solution has completed.
    /// </summary>
    internal class SolutionMonitor : IVsSolutionEvents, IVsSolutionLoadEvents
    {
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Written by Activate and read by Deactivate; it is zero until Activate has run.
        /// </summary>
        private uint solutionEventsCookie;

        public SolutionMonitor(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler AfterBackgroundSolutionLoadComplete;

        public void Activate()
        {
            IVsSolution solution = (IVsSolution)this.serviceProvider.GetService(typeof(SVsSolution));
            // A second Activate before Deactivate registers again and overwrites this cookie, so
            // Deactivate then removes only the later registration.
            solution.AdviseSolutionEvents(this, out this.solutionEventsCookie);
        }

        public void Deactivate()
        {
            IVsSolution solution = (IVsSolution)this.serviceProvider.GetService(typeof(SVsSolution));
            solution.UnadviseSolutionEvents(this.solutionEventsCookie);
        }

        int IVsSolutionLoadEvents.OnAfterBackgroundSolutionLoadComplete()
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread cannot leave a null to be invoked between the check and the call.
            EventHandler handler = this.AfterBackgroundSolutionLoadComplete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return VSConstants.S_OK;
        }

        int IVsSolutionLoadEvents.OnBeforeOpenSolution(string pszSolutionFilename) { return VSConstants.S_OK; }

        int IVsSolutionLoadEvents.OnBeforeBackgroundSolutionLoadBegins() { return VSConstants.S_OK; }

        int IVsSolutionLoadEvents.OnQueryBackgroundLoadProjectBatch(out bool pfShouldDelayLoadToNextIdle)
        {
            // False tells Visual Studio not to put off the next batch of background project loads
            // until idle time.
            pfShouldDelayLoadToNextIdle = false;
            return VSConstants.S_OK;
        }

        int IVsSolutionLoadEvents.OnBeforeLoadProjectBatch(bool fIsBackgroundIdleBatch) { return VSConstants.S_OK; }

        int IVsSolutionLoadEvents.OnAfterLoadProjectBatch(bool fIsBackgroundIdleBatch) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded) { return VSConstants.S_OK; }

        /// <summary>
        /// The Query callbacks leave pfCancel as it was passed in, so this object never asks to
        /// cancel a close or an unload.
        /// </summary>
        int IVsSolutionEvents.OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnAfterOpenSolution(object pUnkReserved, int fNewSolution) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnQueryCloseSolution(object pUnkReserved, ref int pfCancel) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnBeforeCloseSolution(object pUnkReserved) { return VSConstants.S_OK; }

        int IVsSolutionEvents.OnAfterCloseSolution(object pUnkReserved) { return VSConstants.S_OK; }
    }
}
