/*
 * Asks whether to back up the solution before upgrading and, when the page is left, turns the
 * answer into Context.BackupPath. The text box starts with the solution folder, or the current
 * directory if that is empty. The browse dialog, the text box and the radio buttons each call
 * UpdateWizardUI so that AllowMoveForward is checked again. Choosing no stores an empty path.
 * Choosing yes resolves the entry to a usable backup folder, and a failure keeps the user on the
 * page.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using EnvDTE;

using Telerik.Reporting.WizardFramework;
using Telerik.Reporting.UpgradeWizard.Engine;
using System.ComponentModel;

namespace Telerik.Reporting.UpgradeWizard
{
	/// <summary>
	/// User control used to get backup settings for the Telerik Upgrade Wizard.
	/// </summary>
	internal class BackupPage : UpgradeWizardPage
	{
		private IContainer components;
		private RadioButton yesRadioButton;
		private Label backupLabel;
		private TextBox backupTextBox;
		private Button browseButton;
		private RadioButton noRadioButton;
		private Label promptLabel;
		private FolderBrowserDialog browseDialog;
		private TableLayoutPanel tableLayoutPanel1;

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of <see cref="BackupPage"/> class.
		/// </summary>
        public BackupPage(UpgradeContext upgradeContext)
            : base (upgradeContext)
		{
			InitializeComponent();
		}
		#endregion

		#region Public Properties

		public override bool AllowMoveBackward
		{
			get { return true; }
		}

		public override bool AllowMoveForward
		{
			// Forward is allowed once no backup is chosen or any text is entered; the path itself
			// is checked only in OnLeavePage.
			get { return noRadioButton.Checked || backupTextBox.TextLength > 0; }
		}

		public override bool AllowFinish
		{
			get { return false; }
		}

		#endregion

		#region Private Members

		private void BackupPage_Load(object sender, EventArgs eventArgs)
		{
			DTE dte = (DTE)Context.GetService(typeof(DTE));

			if (dte != null)
			{
				Solution selectedSolution = dte.Solution;
				if (selectedSolution != null && selectedSolution.IsOpen)
				{
					backupTextBox.Text = GetCurrentPath(selectedSolution);
				}
			}
		}

		private void browseButton_Click(object sender, EventArgs eventArgs)
		{
			// The dialog opens at the typed path, and a cancelled dialog leaves the text
			// unchanged.
			browseDialog.SelectedPath = backupTextBox.Text;

			if (browseDialog.ShowDialog(this) == DialogResult.OK)
			{
				backupTextBox.Text = browseDialog.SelectedPath;
			}

			UpdateWizardUI();
		}

		private void radioButton_CheckedChanged(object sender, EventArgs eventArgs)
		{
			// Both radio buttons share this handler, so it runs for the button being unchecked and
			// for the one being checked. The path controls are enabled only for yes.
			backupTextBox.Enabled = yesRadioButton.Checked;
			backupLabel.Enabled = yesRadioButton.Checked;
			browseButton.Enabled = yesRadioButton.Checked;

			UpdateWizardUI();
		}

		private void backupTextBox_Validated(object sender, EventArgs eventArgs)
		{
			UpdateWizardUI();
		}

		protected override void OnLeavePage(LeavePageEventArgs eventArgs)
		{
			if (yesRadioButton.Checked)
			{
				try
				{
					// GetBackupPath can throw for an invalid path or a folder that cannot be
					// created. Cancelling the leave keeps the user here after the error is shown.
					Context.BackupPath = GetBackupPath(backupTextBox.Text);
				}
				catch (Exception exception)
				{
					ShowError(exception);
					eventArgs.Cancel = true;
				}
			}
			else
			{
				Context.BackupPath = string.Empty;
			}
		}

		/// <summary>
		/// Example: C:\Sln holds files and C:\Sln\Backup is not empty. The loop tries Backup, then
		/// Backup1, which is absent, so the loop ends and Backup1 is created and returned. An
		/// existing empty folder is returned as is.
		/// </summary>
		private static string GetBackupPath(string filePath)
		{
			string fullPath = Path.GetFullPath(filePath);
			if (Directory.Exists(fullPath))
			{
				string rootPath = fullPath;
				int attemptCount = 0;
				while(Directory.Exists(fullPath))
				{
					string[] subFolders = Directory.GetFileSystemEntries(fullPath);
					if (subFolders == null || subFolders.Length == 0)
					{
						return fullPath;
					}
					if (attemptCount > 0)
					{
						fullPath = Path.Combine(rootPath, "Backup" + attemptCount.ToString());
					}
					else
					{
						fullPath = Path.Combine(rootPath, "Backup");
					}
					attemptCount++;
				}
			}
			// Reached for a path that did not exist at all and for the first free candidate name.
			// CreateDirectory also creates any missing parent folders.
			Directory.CreateDirectory(fullPath);

			return fullPath;
		}
		#endregion

		/// <summary>
		/// Same fallback as the log path: an empty solution path gives the process's current
		/// directory.
		/// </summary>
		private static string GetCurrentPath(Solution solution)
		{
			string currentPath = GetSolutionPath(solution);

			if (string.IsNullOrEmpty(currentPath))
			{
				currentPath = Directory.GetCurrentDirectory();
			}

			return currentPath;
		}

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
			this.yesRadioButton = new RadioButton();
			this.backupLabel = new Label();
			this.backupTextBox = new TextBox();
			this.browseButton = new Button();
			this.noRadioButton = new RadioButton();
			this.promptLabel = new Label();
			this.browseDialog = new FolderBrowserDialog();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// yesRadioButton
			// 
			this.yesRadioButton.Checked = true;
			this.yesRadioButton.Location = new Point(18, 33);
			this.yesRadioButton.Name = "yesRadioButton";
			this.yesRadioButton.Size = new Size(180, 20);
			this.yesRadioButton.TabIndex = 0;
			this.yesRadioButton.TabStop = true;
			this.yesRadioButton.Text = "Yes, please! (Recommended)";
			this.yesRadioButton.UseVisualStyleBackColor = true;
			this.yesRadioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
			// 
			// backupLabel
			// 
			this.backupLabel.Dock = DockStyle.Bottom;
			this.backupLabel.Location = new Point(30, 60);
			this.backupLabel.Margin = new Padding(15, 0, 3, 0);
			this.backupLabel.Name = "backupLabel";
			this.backupLabel.Size = new Size(389, 20);
			this.backupLabel.TabIndex = 1;
			this.backupLabel.Text = "Specify a location for the backup copy";
			this.backupLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// backupTextBox
			// 
			this.backupTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.backupTextBox.Location = new Point(30, 83);
			this.backupTextBox.Margin = new Padding(15, 3, 3, 3);
			this.backupTextBox.Name = "backupTextBox";
			this.backupTextBox.Size = new Size(389, 22);
			this.backupTextBox.TabIndex = 2;
			this.backupTextBox.Validated += new EventHandler(this.backupTextBox_Validated);
			// 
			// browseButton
			// 
			this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.browseButton.Location = new Point(425, 83);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new Size(24, 20);
			this.browseButton.TabIndex = 3;
			this.browseButton.Text = "...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new EventHandler(this.browseButton_Click);
			// 
			// noRadioButton
			// 
			this.noRadioButton.Dock = DockStyle.Top;
			this.noRadioButton.Location = new Point(18, 133);
			this.noRadioButton.Name = "noRadioButton";
			this.noRadioButton.Size = new Size(401, 20);
			this.noRadioButton.TabIndex = 4;
			this.noRadioButton.TabStop = true;
			this.noRadioButton.Text = "No, thank you!";
			this.noRadioButton.UseVisualStyleBackColor = true;
			this.noRadioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
			// 
			// promptLabel
			// 
			this.promptLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tableLayoutPanel1.SetColumnSpan(this.promptLabel, 2);
			this.promptLabel.Location = new Point(3, 0);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Size = new Size(416, 20);
			this.promptLabel.TabIndex = 5;
			this.promptLabel.Text = "Do you want to create a backup copy of the projects and files from the current solution before upgrading?";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
			this.tableLayoutPanel1.Controls.Add(this.noRadioButton, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.browseButton, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.yesRadioButton, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.backupTextBox, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.backupLabel, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.promptLabel, 0, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(10, 10);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new Size(452, 271);
			this.tableLayoutPanel1.TabIndex = 6;
			// 
			// BackupPage
			// 
			this.Description = "Create a backup copy of the projects and files from the solution before upgrading.";
			this.Name = "BackupPage";
			this.PageControls.Add(this.tableLayoutPanel1);
			this.Title = "Create Backup";
			this.Load += new EventHandler(this.BackupPage_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
