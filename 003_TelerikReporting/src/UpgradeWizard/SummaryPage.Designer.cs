using System.Drawing;
using System.Windows.Forms;
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard
{
    partial class SummaryPage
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
            this.summaryLabel = new System.Windows.Forms.Label();
            this.showLogCheckBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.summaryTreeView = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // summaryLabel
            // 
            this.summaryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.summaryLabel.Location = new System.Drawing.Point(3, 0);
            this.summaryLabel.Name = "summaryLabel";
            this.summaryLabel.Size = new System.Drawing.Size(446, 19);
            this.summaryLabel.TabIndex = 0;
            this.summaryLabel.Text = "Summary";
            // 
            // showLogCheckBox
            // 
            this.showLogCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.showLogCheckBox.Checked = true;
            this.showLogCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showLogCheckBox.Location = new System.Drawing.Point(4, 320);
            this.showLogCheckBox.Name = "showLogCheckBox";
            this.showLogCheckBox.Size = new System.Drawing.Size(504, 20);
            this.showLogCheckBox.TabIndex = 3;
            this.showLogCheckBox.Text = "Show the upgrade log when the wizard is closed.";
            this.showLogCheckBox.UseVisualStyleBackColor = true;
            this.showLogCheckBox.CheckedChanged += new System.EventHandler(this.showLogCheckBox_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.summaryTreeView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.summaryLabel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.011071F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92.98893F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(452, 271);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // summaryTreeView
            // 
            this.summaryTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.summaryTreeView.Location = new System.Drawing.Point(3, 22);
            this.summaryTreeView.Name = "summaryTreeView";
            this.summaryTreeView.ShowNodeToolTips = true;
            this.summaryTreeView.Size = new System.Drawing.Size(446, 246);
            this.summaryTreeView.TabIndex = 2;
            // 
            // SummaryPage
            // 
            this.Description = "The upgrate process is complete. Review all the changes that were made to the sele" +
    "cted projects and files from the current solution.";
            this.Name = "SummaryPage";
            this.PageControls.Add(this.tableLayoutPanel1);
            this.PageControls.Add(this.showLogCheckBox);
            this.Title = "Upgrade Complete";
            this.Load += new System.EventHandler(this.SummaryPage_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private Label summaryLabel;
        private CheckBox showLogCheckBox;
        private TableLayoutPanel tableLayoutPanel1;
        private TreeView summaryTreeView;
    }
}
