/*
 * Runs the restore of the solution from its backup copy on a BackgroundWorker while showing
 * progress, then closes the wizard. Loading the page registers it as the progress and worker
 * services in the shared UpgradeContext and starts the worker. The worker thread calls Restore and
 * saves the log, progress reports update the bar and label, and completion unregisters both
 * services before closing the form with OK or Abort.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard
{
    internal partial class RestorePage :
        UpgradeWizardPage,
        IProgressService,
        IWorkerService
    {
        public RestorePage(UpgradeContext upgradeContext) :
            base(upgradeContext)
        {
            InitializeComponent();
        }

        /// <summary>
        /// All three navigation flags are false, so the wizard buttons cannot leave this page; only
        /// the completion handler ends it.
        /// </summary>
        public override bool AllowMoveBackward
        {
            get { return false; }
        }

        public override bool AllowMoveForward
        {
            get { return false; }
        }

        public override bool AllowFinish
        {
            get { return false; }
        }

        private void RestorePage_Load(object sender, EventArgs eventArgs)
        {
            SolutionItem solution = Context.Solution;
            if (null != solution)
            {
                // Both services are registered before RunWorkerAsync, so they are in the context
                // for the whole run.
                Context.AddService(typeof(IProgressService), this);

                Context.AddService(typeof(IWorkerService), this);

                //Setup progressbar
                this.progressBar.Maximum = solution.RestoreCount;

                //Start backgroundworker thread
                this.backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. If Restore throws, the log is not saved and the exception
        /// reaches the completion handler as Error.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs eventArgs)
        {
            SolutionItem solution = Context.Solution;
            if (null != solution)
            {
                solution.Restore();

                ILoggerService logger = (ILoggerService)Context.GetService(typeof(ILoggerService));
                if (null != logger)
                {
                    logger.SaveLog(Context.LogFileName);
                }
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs eventArgs)
        {
            if (eventArgs.ProgressPercentage > 0)
                this.progressBar.Increment(eventArgs.ProgressPercentage);

            if (null != eventArgs.UserState)
                this.progressLabel.Text = eventArgs.UserState.ToString();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs eventArgs)
        {
            // The services are removed before closing because UpgradeWizardForm.OnFormClosing
            // refuses to close while a registered IWorkerService does not allow cancellation.
            Context.RemoveService(typeof(IProgressService));

            Context.RemoveService(typeof(IWorkerService));

            if (null == eventArgs.Error)
                WizardForm.ForceClose(DialogResult.OK);
            else
                WizardForm.ForceClose(DialogResult.Abort, eventArgs.Error);
        }

        #region IProgressService Members

        void IProgressService.ShowProgress(string progressText)
        {
            // Each call advances the bar by one step, so with a RestoreCount of 5 the bar is full
            // after five calls.
            this.backgroundWorker.ReportProgress(1, progressText);
        }

        #endregion

        #region IWorkerService Members

        bool IWorkerService.CancellationAllowed
        {
            get { return this.backgroundWorker.WorkerSupportsCancellation; }
        }

        bool IWorkerService.CancellationPending
        {
            get { return this.backgroundWorker.CancellationPending; }
        }

        void IWorkerService.CancelExecution()
        {
            if (this.backgroundWorker.IsBusy && !this.backgroundWorker.CancellationPending)
                this.backgroundWorker.CancelAsync();
        }

        #endregion
    }
}
