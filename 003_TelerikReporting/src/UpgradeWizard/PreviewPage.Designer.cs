namespace Telerik.Reporting.UpgradeWizard
{
    partial class PreviewPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.previewLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.previewTreeView = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewLabel
            // 
            this.previewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.previewLabel.Location = new System.Drawing.Point(3, 0);
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Size = new System.Drawing.Size(446, 20);
            this.previewLabel.TabIndex = 0;
            this.previewLabel.Text = "Summary";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.previewTreeView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.previewLabel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.749077F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92.25092F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(452, 271);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // previewTreeView
            // 
            this.previewTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewTreeView.Location = new System.Drawing.Point(3, 23);
            this.previewTreeView.Name = "previewTreeView";
            this.previewTreeView.ShowNodeToolTips = true;
            this.previewTreeView.Size = new System.Drawing.Size(446, 245);
            this.previewTreeView.TabIndex = 3;
            // 
            // PreviewPage
            // 
            this.Description = "Review the changes that will be made to the selected projects and files from the " +
    "current solution before proceeding with the upgrade.";
            this.Name = "PreviewPage";
            this.PageControls.Add(this.tableLayoutPanel1);
            this.Title = "Ready to Upgrade";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label previewLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TreeView previewTreeView;
    }
}
