/*
 * Holds the form's state: the chosen handler, its backends, the backend name, the connection
 * string and whether actions are allowed, each change raised through PropertyChanged. Setting a
 * handler cascades: its backends replace AvailableBackends, which selects the first backend, which
 * recomputes ActionAllowed. ConfigureSchema and ClearCacheData pass the current backend name and
 * connection string to the selected handler. PromptConnectionBuilder maps the backend to an
 * installed ADO.NET provider, shows the connection dialog and writes back its result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using Telerik.OpenAccess.Config;
using Telerik.Reporting.DataConnectionUI;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    internal class ConfiguratorModel
        : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance; this order is the combo box order, and the constructor selects
        /// the first one.
        /// </summary>
        static readonly IHandler[] availableHandlers = new IHandler[]
        {
            new CacheHandler(), 
            new StorageHandler()
        };

        IHandler selectedHandler;
        BackendCollection availableBackends;
        string backendName;
        string connectionString;
        bool actionAllowed;

        public event PropertyChangedEventHandler PropertyChanged;

        public IHandler[] AvailableHandlers
        {
            get { return availableHandlers; }
        }

        public object SelectedHandler
        {
            get { return this.selectedHandler; }
            set
            {
                if (!object.ReferenceEquals(value, this.selectedHandler))
                {
                    // The cast fails for anything that is not an IHandler; the event is raised
                    // before the backends are replaced.
                    this.selectedHandler = (IHandler)value;
                    OnPropertyChanged("SelectedHandler");
                    this.AvailableBackends = this.selectedHandler.AvailableBackends;
                }
            }
        }

        public BackendCollection AvailableBackends
        {
            get { return this.availableBackends; }
            private set
            {
                this.availableBackends = value;
                OnPropertyChanged("AvailableBackends");
                // The collection needs at least one entry, since its first item becomes the
                // backend; switching to the storage handler therefore selects mssql.
                this.BackendName = this.availableBackends[0].Name;
            }
        }

        public string BackendName
        {
            get { return this.backendName; }
            set
            {
                if (this.backendName != value)
                {
                    this.backendName = value;
                    OnPropertyChanged("BackendName");
                    OnUpdateStatus();
                }
            }
        }

        public string ConnectionString
        {
            get { return this.connectionString; }
            set
            {
                if (this.connectionString != value)
                {
                    this.connectionString = value;
                    OnPropertyChanged("ConnectionString");
                    OnUpdateStatus();
                }
            }
        }

        public bool ActionAllowed
        {
            get { return this.actionAllowed; }
            private set
            {
                if (this.actionAllowed != value)
                {
                    this.actionAllowed = value;
                    OnPropertyChanged("ActionAllowed");
                }
            }
        }

        /// <summary>Creates a new instance of the class.</summary>
        public ConfiguratorModel()
        {
            // Starts the cascade: with the cache handler first, AvailableBackends gets eleven
            // entries and BackendName becomes ads. ActionAllowed stays false because
            // ConnectionString is still null.
            this.SelectedHandler = this.AvailableHandlers[0];
        }

        public void ConfigureSchema()
        {
            this.selectedHandler.Configure(this.backendName, this.connectionString);
        }

        public void ClearCacheData()
        {
            this.selectedHandler.ClearData(this.backendName, this.connectionString);
        }

        public void PromptConnectionBuilder(out string error)
        {
            try
            {
                string providerName = this.ResolveProviderName();
                if (string.IsNullOrWhiteSpace(providerName))
                {
                    error = "ADO.NET Data Provider is not installed and can not be resolved for the selected backend.";
                    return;
                }

                DataConnectionDialog dataConnectionDialog = DataConnectionDialog.CreateDataConnectionDialog(providerName, this.ConnectionString);

                // The backend's provider must be the default provider of one of the dialog's data
                // sources, otherwise the dialog is not shown.
                if (dataConnectionDialog.DataSources.FirstOrDefault(d => d.DefaultProvider != null && 0 == string.Compare(d.DefaultProvider.Name, providerName)) == null)
                {
                    error = "The selected backend is not supported by the Connection Builder.";
                    return;
                }

                if (DataConnectionDialog.Show(dataConnectionDialog) == System.Windows.Forms.DialogResult.OK)
                {
                    this.ConnectionString = dataConnectionDialog.ConnectionString;
                    // Set after ConnectionString, from the provider selected in the dialog.
                    this.SetBackendName(dataConnectionDialog.SelectedDataProvider.Name);
                }

                error = null;
            }
            catch (Exception ex)
            {
                error = "An unexpected error occurred: " + ex;
            }
        }

        private void SetBackendName(string providerName)
        {
            string backendName;
            // For an unknown provider, TryGetValue leaves backendName null, so BackendName becomes
            // null and ActionAllowed turns false.
            ConfigDefs.BackendNameForProviderMap.TryGetValue(providerName, out backendName);

            this.BackendName = backendName;
        }

        private string ResolveProviderName()
        {
            List<string> providerInvariantNames;
            ConfigDefs.ProviderNamesForBackendMap.TryGetValue(this.BackendName, out providerInvariantNames);

            string foundProviderName = string.Empty;
            // Factories are checked in table order, and the first row matching any candidate wins:
            // for candidates A then B and rows B then A, B is returned.
            foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows)
            {
                foundProviderName = providerInvariantNames.Find(n => string.Compare(n, ((string)row["InvariantName"])) == 0);

                if (!string.IsNullOrWhiteSpace(foundProviderName))
                {
                    break;
                }
            }

            // This is empty when no factory is registered and null when none matches; the caller's
            // IsNullOrWhiteSpace check catches both.
            return foundProviderName;
        }

        void OnUpdateStatus()
        {
            this.ActionAllowed = !string.IsNullOrEmpty(this.backendName) && 
                !string.IsNullOrEmpty(this.ConnectionString);
        }

        void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler removed after the null check from causing a
            // NullReferenceException.
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
