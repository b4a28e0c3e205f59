/*
 * Runs the backup and upgrade of the solution on a BackgroundWorker while showing progress, then
 * moves on to the next page. Loading the page registers it as the progress and worker services in
 * the shared UpgradeContext, adds a BackupService when a backup path is set, sizes the bar and
 * starts the worker. Completion unregisters the page's services and either advances the wizard or
 * aborts it with the error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.UpgradeWizard.Engine.Services;

namespace Telerik.Reporting.UpgradeWizard
{
    internal partial class UpgradePage :
        UpgradeWizardPage,
        IProgressService,
        IWorkerService
    {
        public UpgradePage(UpgradeContext upgradeContext) :
            base(upgradeContext)
        {
            InitializeComponent();
        }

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

        private void UpgradePage_Load(object sender, EventArgs eventArgs)
        {
            SolutionItem solution = Context.Solution;
            if (null != solution)
            {
                Context.AddService(typeof(IProgressService), this);

                Context.AddService(typeof(IWorkerService), this);

                //Setup progressbar
                progressBar.Maximum = solution.UpgradeCount;

                //Add backup service
                if (!String.IsNullOrEmpty(Context.BackupPath))
                {
                    // IBackupService is registered only when a backup path exists, which also
                    // tells UpgradeWizardForm.OnFinish whether reverting from a backup can be
                    // offered.
                    BackupService backupService = new BackupService();
                    // The bar then counts backup steps too: with an UpgradeCount of 10 and a
                    // BackupCount of 4 the Maximum is 14, one step per ShowProgress call.
                    Context.AddService(typeof(IBackupService), backupService);

                    //increase the maximum of the progress bar
                    progressBar.Maximum += solution.BackupCount;
                }

                //Start backgroundworker thread
                backgroundWorker.RunWorkerAsync();
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs eventArgs)
        {
            SolutionItem solution = Context.Solution;
            if (null != solution)
            {
                // Upgrade runs only when Backup returns true, and the log is saved either way
                // unless an exception ends the work first.
                if (solution.Backup())
                {
                    solution.Upgrade();
                }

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
                progressBar.Increment(eventArgs.ProgressPercentage);

            if (null != eventArgs.UserState)
                progressLabel.Text = eventArgs.UserState.ToString();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs eventArgs)
        {
            // The services are removed before navigating, so the form's close and cancel handlers
            // no longer find a running worker.
            Context.RemoveService(typeof(IProgressService));

            Context.RemoveService(typeof(IWorkerService));

            // On success the wizard moves on to the summary page, which the form sets as this
            // page's next page.
            if (null == eventArgs.Error)
                WizardForm.Next();
            else
                WizardForm.ForceClose(DialogResult.Abort, eventArgs.Error);
        }

        #region IProgressService Members

        void IProgressService.ShowProgress(string progressText)
        {
            backgroundWorker.ReportProgress(1, progressText);
        }

        #endregion

        #region IWorkerService Members

        bool IWorkerService.CancellationAllowed
        {
            get { return backgroundWorker.WorkerSupportsCancellation; }
        }

        bool IWorkerService.CancellationPending
        {
            get { return backgroundWorker.CancellationPending; }
        }

        void IWorkerService.CancelExecution()
        {
            // Cancellation is requested only once, and only while the worker is running.
            if (this.backgroundWorker.IsBusy && !this.backgroundWorker.CancellationPending)
                this.backgroundWorker.CancelAsync();
        }

        #endregion
    }
}
