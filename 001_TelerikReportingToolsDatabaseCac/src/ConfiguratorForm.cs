/*
 * Provides a Windows Forms view over a ConfiguratorModel: controls are data-bound to the model's
 * properties, and the buttons call its schema, clear-data and connection-builder operations.
 * Schema creation runs on the BackgroundWorker, and its completion handler reports the result,
 * while clearing data runs directly on the UI thread. During either operation SetWorkInProgressUI
 * disables the whole layout panel, so a second operation cannot be started, and closing is refused
 * while the worker is busy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>The main configurator form, class initializes the Windows Form view.</summary>
    public partial class ConfiguratorForm : Form
    {
        ConfiguratorModel configuratorModel;

        /// <summary>Creates a new instance of the class.</summary>
        public ConfiguratorForm()
        {
            InitializeComponent();
            InitializeBindings();
        }

        void InitializeBindings()
        {
            this.configuratorModel = new ConfiguratorModel();

            this.handlerComboBox.DisplayMember = "Text";
            this.handlerComboBox.ValueMember = "Value";            
            this.handlerComboBox.DataBindings.Add(CreateBinding("SelectedValue", "SelectedHandler"));            
            this.handlerComboBox.DataBindings.Add("DataSource", this.configuratorModel, "AvailableHandlers");

            this.backendComboBox.DisplayMember = "Text";
            this.backendComboBox.ValueMember = "Name";
            this.backendComboBox.DataBindings.Add("DataSource", this.configuratorModel, "AvailableBackends");
            // SelectedValue holds a BackendInfo.Name, because ValueMember is Name, and is bound to
            // the model's BackendName.
            this.backendComboBox.DataBindings.Add("SelectedValue", this.configuratorModel, "BackendName");

            // Both update modes are OnPropertyChanged (see CreateBinding), so each keystroke
            // reaches ConnectionString and can flip ActionAllowed, which enables the buttons at
            // once.
            this.connectionTextBox.DataBindings.Add(CreateBinding("Text", "ConnectionString"));

            // The two action buttons are enabled only while the model has both a backend name and
            // a connection string.
            this.configureButton.DataBindings.Add(new Binding("Enabled", this.configuratorModel, "ActionAllowed"));
            this.clearDataButton.DataBindings.Add(new Binding("Enabled", this.configuratorModel, "ActionAllowed"));

            // Mono's Binding doesn't follow INotifyPropertyChanged, so each changed property is
            // read into the controls bound to it.
            this.configuratorModel.PropertyChanged += (sender, e) =>
            {
                foreach (Control control in new Control[] { this.handlerComboBox, this.backendComboBox, this.connectionTextBox, this.configureButton, this.clearDataButton })
                {
                    foreach (Binding binding in control.DataBindings)
                    {
                        // Matches on the bound model member; a change to BackendName, for example,
                        // re-reads only the backend combo box's SelectedValue binding.
                        if (binding.BindingMemberInfo.BindingField == e.PropertyName)
                        {
                            binding.ReadValue();
                        }
                    }
                }
            };
        }

        Binding CreateBinding(string propertyName, string dataMember)
        {
            return new Binding(propertyName, this.configuratorModel, dataMember)
            {
                ControlUpdateMode = ControlUpdateMode.OnPropertyChanged,
                DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged,
            };
        }

        void BuildConnectionButtonClick(object sender, EventArgs e)
        {
            string error;
            // A null error covers both an accepted and a cancelled dialog, and the model has
            // already applied any accepted connection.
            this.configuratorModel.PromptConnectionBuilder(out error);

            if (error != null)
            {
                ShowMessage(error + " You have to manually set the connection string.", MessageBoxIcon.Warning);
            }
        }

        void OnConfigureClick(object sender, EventArgs eventArgs)
        {
            SetWorkInProgressUI();
            // The panel is disabled first, so the button cannot be clicked again while the worker
            // runs; RunWorkerAsync throws on a busy worker.
            this.backgroundWorker.RunWorkerAsync();
        }

        void OnClearDataButtonClick(object sender, EventArgs e)
        {
            // This runs synchronously, so the UI thread is blocked until ClearCacheData returns.
            SetWorkInProgressUI();

            try
            {
                this.configuratorModel.ClearCacheData();

                ShowMessage("Database cache data cleared successfully.", MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message, MessageBoxIcon.Error);
            }
            finally
            {
                SetWorkDoneUI();
            }
        }

        /// <summary>
        /// Runs on the worker thread; an exception thrown here reaches OnConfigureComplete as
        /// eventArgs.Error.
        /// </summary>
        void OnConfigureExecute(object sender, DoWorkEventArgs eventArgs)
        {
            this.configuratorModel.ConfigureSchema();
        }

        void OnConfigureComplete(object sender, RunWorkerCompletedEventArgs eventArgs)
        {
            SetWorkDoneUI();

            if (eventArgs.Error != null)
            {
                ShowMessage(eventArgs.Error.Message, MessageBoxIcon.Error);

                return;
            }

            ShowMessage("Database configuration completed successfully.", MessageBoxIcon.Information);
        }

        void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, icon);
        }

        void OnExitClick(object sender, EventArgs eventArgs)
        {
            this.Close();
        }

        void OnFormClosing(object sender, FormClosingEventArgs eventArgs)
        {
            // Closing is refused, with no message, while schema creation is still running.
            eventArgs.Cancel = this.backgroundWorker.IsBusy;
        }

        void SetWorkInProgressUI()
        {
            this.UseWaitCursor = true;
            this.layoutPanel.Enabled = false;
            this.configureLabel.Visible = true;
            this.configureProgressBar.Visible = true;
        }

        void SetWorkDoneUI()
        {
            this.UseWaitCursor = false;
            this.layoutPanel.Enabled = true;
            this.configureLabel.Visible = false;
            this.configureProgressBar.Visible = false;
        }
    }
}
