/*
 * Runs the solution analysis on a background thread when the page is entered, then moves the
 * wizard on or closes it. If an open solution is found, entering the page clears the selected
 * product, sets the log file path and registers this page as the progress and worker service,
 * along with a logger and a checksum service, in the shared context. It then starts the worker.
 * The worker builds a SolutionItem from the solution, keeps it in Context.Solution only when it
 * needs upgrading, and saves the log. On completion the wizard advances, or it shows a message and
 * aborts, or it aborts with the error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using EnvDTE;

using Telerik.Reporting.WizardFramework;
using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.UpgradeWizard.Engine.Services;

namespace Telerik.Reporting.UpgradeWizard
{
	/// <summary>
	/// User control used to get upgradable source files for the Telerik Upgrade Wizard.
	/// </summary>
	internal class AnalyzePage : UpgradeWizardPage, IProgressService, IWorkerService
	{
		private IContainer components;
		private Label progressLabel;
		private ProgressBar progressBar;
		private BackgroundWorker backgroundWorker;
		private Label messageLabel;

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of <see cref="AnalyzePage"/> class.
		/// </summary>
		public AnalyzePage(UpgradeContext upgradeContext)
			: base(upgradeContext)
		{
			InitializeComponent();
		}
		#endregion


		#region Public Properties

		/// <summary>
		/// All three navigation flags are false, so the user cannot move while the scan runs. The
		/// page is left only through WizardForm.Next or ForceClose in the completion handler.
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

		#endregion

		#region Private Members

		/// <summary>
		/// Exposed through the IWorkerService registered in the context, so code running the scan
		/// can check whether a cancel request may be made.
		/// </summary>
		bool IWorkerService.CancellationAllowed
		{
			get { return backgroundWorker.WorkerSupportsCancellation; }
		}

		bool IWorkerService.CancellationPending
		{
			get { return backgroundWorker.CancellationPending; }
		}

		/// <summary>
		/// The solution is analysed each time the page is entered, as after going back from the
		/// project page; the choices made for an earlier analysis are dropped.
		/// </summary>
		protected override void OnEnterPage(EnterPageEventArgs eventArgs)
		{
			base.OnEnterPage(eventArgs);
			Context.SelectedProduct = null;
			AnalyzePage_Load(this, eventArgs);
		}

		private void AnalyzePage_Load(object sender, EventArgs eventArgs)
		{
			// Without a DTE service or an open solution nothing is registered and the worker never
			// starts, so no completion handler runs and navigation stays disabled.
			DTE dte = (DTE)Context.GetService(typeof(DTE));

			if (dte != null)
			{
				Solution selectedSolution = dte.Solution;
				if (selectedSolution != null && selectedSolution.IsOpen)
				{
					Context.LogFileName = GetLogFileName(selectedSolution);
					LoggerService logger = new LoggerService();

					// These registrations happen before RunWorkerAsync, because DoWork reads the
					// logger back from the context.
					Context.AddService(typeof(IProgressService), this);
					Context.AddService(typeof(IWorkerService), this);
					Context.AddService(typeof(ILoggerService), logger);

					Context.AddService(typeof(IChecksumValidaionService), new ChecksumValidationService(Context));

					backgroundWorker.RunWorkerAsync();
				}
			}
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs eventArgs)
		{
			// Runs on the worker thread, so it must not touch controls; progress text reaches the
			// UI only through ReportProgress.
			DTE dte = (DTE)Context.GetService(typeof(DTE));

			if (dte != null && dte.Solution != null)
			{
				SolutionItem solutionItem = new SolutionItem(Context, dte.Solution);

				if (solutionItem.IsForUpgrade)
				{
					Context.Solution = solutionItem;
				}

				ILoggerService loggerService = (ILoggerService)Context.GetService(typeof(ILoggerService));
				if (loggerService != null)
				{
					loggerService.SaveLog(Context.LogFileName);
				}
			}
			// Marking the result cancelled when a cancel was requested makes RunWorkerCompleted
			// skip all messages and navigation, even if the scan itself finished.
			eventArgs.Cancel = backgroundWorker.CancellationPending;
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs eventArgs)
		{
			// UserState carries the text passed to ShowProgress; a report without text leaves the
			// label as it was.
			if (eventArgs.UserState != null)
			{
				progressLabel.Text = eventArgs.UserState.ToString();
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs eventArgs)
		{
			// Both services point at this page's worker, so they are dropped once it finishes. The
			// logger and checksum services stay registered.
			Context.RemoveService(typeof(IProgressService));
			Context.RemoveService(typeof(IWorkerService));

			// A cancelled analysis means the wizard is closing, so no message or navigation
			// follows. The cancel question may still be open: its answer decides then.
			if (!eventArgs.Cancelled)
			{
				progressBar.Style = ProgressBarStyle.Blocks;
				progressBar.Value = progressBar.Maximum;

				// A scan that throws before setting Context.Solution ends with its exception, not
				// with this message.
				if (Context.Solution == null && eventArgs.Error == null)
				{
					ShowMessage("There are no references to upgrade in the current solution!");
					WizardForm.ForceClose(DialogResult.Abort);
				}
				else if (eventArgs.Error == null)
				{
					WizardForm.Next();
				}
				else
				{
					WizardForm.ForceClose(DialogResult.Abort, eventArgs.Error);
				}
			}
		}

		void IProgressService.ShowProgress(string progressText)
		{
			// The percentage is fixed at 1 and ignored by the handler, which shows only the text
			// while the bar runs in marquee style.
			backgroundWorker.ReportProgress(1, progressText);
		}

		void IWorkerService.CancelExecution()
		{
			// The IsBusy and CancellationPending checks make a repeated cancel, or one after the
			// worker has finished, do nothing.
			if (backgroundWorker.IsBusy && !backgroundWorker.CancellationPending)
			{
				backgroundWorker.CancelAsync();
			}
		}

		/// <summary>
		/// When the solution path is empty, the log goes to the process's current directory as
		/// UpgradeWizardLog.xml.
		/// </summary>
		private static string GetLogFileName(Solution solution)
		{
			string logDirectory = GetSolutionPath(solution);

			if (string.IsNullOrEmpty(logDirectory))
			{
				logDirectory = System.IO.Directory.GetCurrentDirectory();
			}

			return System.IO.Path.Combine(logDirectory, "UpgradeWizardLog.xml");
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.progressLabel = new Label();
			this.progressBar = new ProgressBar();
			this.backgroundWorker = new BackgroundWorker();
			this.messageLabel = new Label();
			this.SuspendLayout();
			// 
			// progressLabel
			// 
			this.progressLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.progressLabel.AutoEllipsis = true;
			this.progressLabel.Location = new System.Drawing.Point(16, 100);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(480, 20);
			this.progressLabel.TabIndex = 0;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar.Location = new System.Drawing.Point(16, 124);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(480, 20);
			this.progressBar.Style = ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 1;
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
			// 
			// messageLabel
			// 
			this.messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.messageLabel.Location = new System.Drawing.Point(4, 4);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(500, 32);
			this.messageLabel.TabIndex = 2;
			this.messageLabel.Text = "Please wait while the Upgrade Wizard analyzes the projects and files of the current solution to find any references to the Telerik Reporting assemblies.";
			// 
			// AnalyzePage
			// 
			this.Description = "Analyzing the projects and files from the current solution to find any references to the Telerik Reporting assemblies.";
			this.Name = "AnalyzePage";
			this.PageControls.Add(this.messageLabel);
			this.PageControls.Add(this.progressBar);
			this.PageControls.Add(this.progressLabel);
			this.Title = "Analyzing References";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
