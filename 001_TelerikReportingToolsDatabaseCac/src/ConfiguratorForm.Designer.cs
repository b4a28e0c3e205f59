namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    partial class ConfiguratorForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfiguratorForm));
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buildConnectionButton = new System.Windows.Forms.Button();
            this.clearDataButton = new System.Windows.Forms.Button();
            this.handlerComboBox = new System.Windows.Forms.ComboBox();
            this.backendComboBox = new System.Windows.Forms.ComboBox();
            this.connectionTextBox = new System.Windows.Forms.TextBox();
            this.configureButton = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            this.configureLabel = new System.Windows.Forms.Label();
            this.configureProgressBar = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            System.Windows.Forms.Label backendLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label connectionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label handlerLabel = new System.Windows.Forms.Label();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // handlerLabel
            // 
            this.layoutPanel.SetColumnSpan(handlerLabel, 4);
            handlerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            handlerLabel.Location = new System.Drawing.Point(10, 10);
            handlerLabel.Margin = new System.Windows.Forms.Padding(0);
            handlerLabel.Name = "handlerLabel";
            handlerLabel.Size = new System.Drawing.Size(509, 20);
            handlerLabel.TabIndex = 0;
            handlerLabel.Text = "Choose database usage:";
            handlerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // backendLabel
            // 
            this.layoutPanel.SetColumnSpan(backendLabel, 4);
            backendLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            backendLabel.Location = new System.Drawing.Point(10, 54);
            backendLabel.Margin = new System.Windows.Forms.Padding(0);
            backendLabel.Name = "backendLabel";
            backendLabel.Size = new System.Drawing.Size(509, 20);
            backendLabel.TabIndex = 2;
            backendLabel.Text = "Choose target backend:";
            backendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // connectionLabel
            // 
            this.layoutPanel.SetColumnSpan(connectionLabel, 4);
            connectionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            connectionLabel.Location = new System.Drawing.Point(10, 98);
            connectionLabel.Margin = new System.Windows.Forms.Padding(0);
            connectionLabel.Name = "connectionLabel";
            connectionLabel.Size = new System.Drawing.Size(509, 20);
            connectionLabel.TabIndex = 4;
            connectionLabel.Text = "Specify connection string:";
            connectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 4;
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.layoutPanel.Controls.Add(this.buildConnectionButton, 0, 6);
            this.layoutPanel.Controls.Add(this.clearDataButton, 2, 9);
            this.layoutPanel.Controls.Add(handlerLabel, 0, 0);
            this.layoutPanel.Controls.Add(this.handlerComboBox, 0, 1);
            this.layoutPanel.Controls.Add(backendLabel, 0, 2);
            this.layoutPanel.Controls.Add(this.backendComboBox, 0, 3);
            this.layoutPanel.Controls.Add(connectionLabel, 0, 4);
            this.layoutPanel.Controls.Add(this.connectionTextBox, 0, 5);
            this.layoutPanel.Controls.Add(this.configureButton, 1, 9);
            this.layoutPanel.Controls.Add(this.exitButton, 3, 9);
            this.layoutPanel.Controls.Add(this.configureLabel, 0, 7);
            this.layoutPanel.Controls.Add(this.configureProgressBar, 0, 8);
            this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutPanel.Location = new System.Drawing.Point(0, 0);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this.layoutPanel.RowCount = 10;
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.layoutPanel.Size = new System.Drawing.Size(529, 302);
            this.layoutPanel.TabIndex = 0;
            // 
            // buildConnectionButton
            // 
            this.buildConnectionButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.buildConnectionButton.Location = new System.Drawing.Point(10, 193);
            this.buildConnectionButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 5);
            this.buildConnectionButton.Name = "buildConnectionButton";
            this.buildConnectionButton.Size = new System.Drawing.Size(90, 22);
            this.buildConnectionButton.TabIndex = 12;
            this.buildConnectionButton.Text = "Build...";
            this.buildConnectionButton.UseVisualStyleBackColor = true;
            this.buildConnectionButton.Click += new System.EventHandler(this.BuildConnectionButtonClick);
            // 
            // clearDataButton
            // 
            this.clearDataButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clearDataButton.Location = new System.Drawing.Point(283, 264);
            this.clearDataButton.Margin = new System.Windows.Forms.Padding(4);
            this.clearDataButton.Name = "clearDataButton";
            this.clearDataButton.Size = new System.Drawing.Size(112, 24);
            this.clearDataButton.TabIndex = 9;
            this.clearDataButton.Text = "Clear cache &data";
            this.clearDataButton.UseVisualStyleBackColor = true;
            this.clearDataButton.Click += new System.EventHandler(this.OnClearDataButtonClick);
            // 
            // handlerComboBox
            // 
            this.layoutPanel.SetColumnSpan(this.handlerComboBox, 4);
            this.handlerComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.handlerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handlerComboBox.FormattingEnabled = true;
            this.handlerComboBox.Location = new System.Drawing.Point(10, 30);
            this.handlerComboBox.Margin = new System.Windows.Forms.Padding(0);
            this.handlerComboBox.Name = "handlerComboBox";
            this.handlerComboBox.Size = new System.Drawing.Size(509, 21);
            this.handlerComboBox.TabIndex = 1;
            // 
            // backendComboBox
            // 
            this.layoutPanel.SetColumnSpan(this.backendComboBox, 4);
            this.backendComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.backendComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backendComboBox.FormattingEnabled = true;
            this.backendComboBox.Location = new System.Drawing.Point(10, 74);
            this.backendComboBox.Margin = new System.Windows.Forms.Padding(0);
            this.backendComboBox.Name = "backendComboBox";
            this.backendComboBox.Size = new System.Drawing.Size(509, 21);
            this.backendComboBox.TabIndex = 3;
            // 
            // connectionTextBox
            // 
            this.layoutPanel.SetColumnSpan(this.connectionTextBox, 4);
            this.connectionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionTextBox.Location = new System.Drawing.Point(10, 118);
            this.connectionTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.connectionTextBox.Multiline = true;
            this.connectionTextBox.Name = "connectionTextBox";
            this.connectionTextBox.Size = new System.Drawing.Size(509, 72);
            this.connectionTextBox.TabIndex = 5;
            // 
            // configureButton
            // 
            this.configureButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configureButton.Location = new System.Drawing.Point(163, 264);
            this.configureButton.Margin = new System.Windows.Forms.Padding(4);
            this.configureButton.Name = "configureButton";
            this.configureButton.Size = new System.Drawing.Size(112, 24);
            this.configureButton.TabIndex = 8;
            this.configureButton.Text = "&Create schema";
            this.configureButton.UseVisualStyleBackColor = true;
            this.configureButton.Click += new System.EventHandler(this.OnConfigureClick);
            // 
            // exitButton
            // 
            this.exitButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exitButton.Location = new System.Drawing.Point(403, 264);
            this.exitButton.Margin = new System.Windows.Forms.Padding(4);
            this.exitButton.Name = "exitButton";
            this.exitButton.Size = new System.Drawing.Size(112, 24);
            this.exitButton.TabIndex = 10;
            this.exitButton.Text = "E&xit";
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.OnExitClick);
            // 
            // configureLabel
            // 
            this.layoutPanel.SetColumnSpan(this.configureLabel, 4);
            this.configureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configureLabel.Location = new System.Drawing.Point(10, 220);
            this.configureLabel.Margin = new System.Windows.Forms.Padding(0);
            this.configureLabel.Name = "configureLabel";
            this.configureLabel.Size = new System.Drawing.Size(509, 20);
            this.configureLabel.TabIndex = 6;
            this.configureLabel.Text = "Configuring database, please wait...";
            this.configureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.configureLabel.Visible = false;
            // 
            // configureProgressBar
            // 
            this.layoutPanel.SetColumnSpan(this.configureProgressBar, 4);
            this.configureProgressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configureProgressBar.Location = new System.Drawing.Point(10, 240);
            this.configureProgressBar.Margin = new System.Windows.Forms.Padding(0);
            this.configureProgressBar.Name = "configureProgressBar";
            this.configureProgressBar.Size = new System.Drawing.Size(509, 20);
            this.configureProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.configureProgressBar.TabIndex = 7;
            this.configureProgressBar.Visible = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnConfigureExecute);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnConfigureComplete);
            // 
            // ConfiguratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 302);
            this.Controls.Add(this.layoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfiguratorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Telerik Database Cache Configurator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.ComboBox backendComboBox;
        private System.Windows.Forms.TextBox connectionTextBox;
        private System.Windows.Forms.Button configureButton;
        private System.Windows.Forms.Button exitButton;
        private System.Windows.Forms.ProgressBar configureProgressBar;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.ComboBox handlerComboBox;
        private System.Windows.Forms.Label configureLabel;
        private System.Windows.Forms.Button clearDataButton;
        private System.Windows.Forms.Button buildConnectionButton;
    }
}
