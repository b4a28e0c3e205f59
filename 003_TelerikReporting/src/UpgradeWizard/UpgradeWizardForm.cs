/*
 * Builds the upgrade wizard from one UpgradeContext shared by all pages and a chain of pages from
 * welcome to summary, and decides how the wizard finishes, cancels and closes. Closing and
 * cancelling consult the IWorkerService that a running page registers in the context, so a running
 * process is either cancelled or the close is refused. Finishing with errors can reroute to the
 * restore page, and closing can open the log the summary page asked for.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;
using Telerik.Reporting.WizardFramework;

namespace Telerik.Reporting.UpgradeWizard
{
    internal partial class UpgradeWizardForm : WizardLiteForm
    {
        /// <summary>
        /// Shared by every page and by the close handlers; pages exchange the solution, services
        /// and settings through it.
        /// </summary>
        private UpgradeContext context;
        private WelcomePage welcomePage;
        private AnalyzePage analyzePage;
        private ProjectPage projectPage;
        private BackupPage backupPage;
        private PreviewPage previewPage;
        private UpgradePage upgradePage;
        private SummaryPage summaryPage;
        private RestorePage restorePage;

        public Version Version
        {
            get { return context.Version; }
            set { context.Version = value; }
        }

        public UpgradeWizardForm(IServiceProvider provider) :
            base(provider)
        {
            InitializeComponent();

            //Create the UpgradeContext object
            context = new UpgradeContext(provider);

            //Create the welcome page
            welcomePage = new WelcomePage(context);

            //Create the analyze page
            analyzePage = new AnalyzePage(context);

            //Create the project page
            projectPage = new ProjectPage(context);

            //Create the backup page
            backupPage = new BackupPage(context);

            //Create the preview page
            previewPage = new PreviewPage(context);

            //Create the upgrade page
            upgradePage = new UpgradePage(context);

            //Create the summary page
            summaryPage = new SummaryPage(context);

            //Create the restore page
            restorePage = new RestorePage(context);

            //Connect all the pages
            welcomePage.NextPage = analyzePage;
            // Only some pages get a BackPage. The analyze and upgrade pages have none, the project
            // page goes back straight to the welcome page, and the restore page is linked only in
            // OnFinish.
            analyzePage.NextPage = projectPage;
            projectPage.BackPage = welcomePage;
            projectPage.NextPage = backupPage;
            backupPage.BackPage = projectPage;
            backupPage.NextPage = previewPage;
            previewPage.BackPage = backupPage;
            previewPage.NextPage = upgradePage;
            upgradePage.NextPage = summaryPage;

            //Set the first page to show in the upgrade wizard
            StartPage = welcomePage;
        }

        protected override void OnLoad(EventArgs eventArgs)
        {
            base.OnLoad(eventArgs);

            try
            {
                // If building the product list fails, the wizard aborts with the exception instead
                // of running without products.
                context.Products = new ProductListEx();
            }
            catch (Exception ex)
            {
                ForceClose(DialogResult.Abort, ex);
            }
        }

        protected override void OnFinish(CancelEventArgs eventArgs)
        {
            base.OnFinish(eventArgs);

            SolutionItem solution = context.Solution;
            // Restore is offered only when the solution has errors and a BackupService was
            // registered, which the upgrade page does only when a backup path was given.
            if (null != solution && solution.HasErrors)
            {
                //Check if backup service is available
                IBackupService backupService = (IBackupService)context.GetService(typeof(IBackupService));
                if (null != backupService)
                {
                    //Ask if the backup files should be restored.
                    DialogResult result = 
                        ShowMessage(
                        "Some errors has occurred during the upgrade process!\nDo you want to revert all changes from the backup copy?",
                        null,
                        MessageBoxButtons.YesNo);

                    if (DialogResult.Yes == result)
                    {
                        //Cancel closing operation
                        eventArgs.Cancel = true;

                        // An existing next page is kept rather than overwritten.
                        if (null == summaryPage.NextPage)
                            summaryPage.NextPage = restorePage;

                        //Go to the last page
                        Next();
                    }
                }
            }
        }

        protected override void OnCancel(CancelEventArgs eventArgs)
        {
            IWorkerService worker = (IWorkerService)context.GetService(typeof(IWorkerService));
            // The base cancel runs when no worker is registered or the worker allows cancellation;
            // otherwise the cancel is refused with a message.
            if (null == worker || worker.CancellationAllowed)
            {
                base.OnCancel(eventArgs);
            }
            else
            {
                ShowMessage("Cannot exit the wizard while a process is still running!");
                eventArgs.Cancel = true;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs eventArgs)
        {

            IWorkerService worker = (IWorkerService)context.GetService(typeof(IWorkerService));
            // A close that is already refused leaves the work running.
            if (null == worker || eventArgs.Cancel)
            {
                base.OnFormClosing(eventArgs);
            }
            else
            {
                // A close while a cancellation is already pending is refused; otherwise
                // cancellation is requested and the close waits for it.
                if (worker.CancellationAllowed)
                {
                    if (worker.CancellationPending)
                    {
                        eventArgs.Cancel = true;
                    }
                    else
                    {
                        //Cancel backgroundworker, service...
                        worker.CancelExecution();

                        //Wait for the operation to be gracefully cancelled.
                        while (worker.CancellationPending)
                        {
                            // DoEvents keeps this thread's message loop running, so events the
                            // worker posts back to this thread, such as its completion, can run
                            // during the wait.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        base.OnFormClosing(eventArgs);
                    }
                }
                else
                {
                    // A worker that does not allow cancellation blocks the close entirely.
                    eventArgs.Cancel = true;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs eventArgs)
        {
            try
            {
                // ShowLogFile comes from the summary page's check box; a failure to show the log
                // is reported as an error and does not stop the close.
                if (context.ShowLogFile)
                    Helper.ShowLog(context);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }

            base.OnFormClosed(eventArgs);
        }
    }
}
