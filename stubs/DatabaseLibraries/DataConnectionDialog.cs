// Stand-in for the maker's connection builder dialog, which can't be had: a plain dialog for one
// ADO.NET provider that edits the connection string through the provider factory's
// DbConnectionStringBuilder in a property grid.
namespace Telerik.Reporting.DataConnectionUI
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Windows.Forms;

    public class DataProvider
    {
        public DataProvider(string name)
        {
            this.Name = name;
        }

        /// <summary>The provider's invariant name.</summary>
        public string Name { get; private set; }
    }

    public class DataSource
    {
        public DataSource(DataProvider defaultProvider)
        {
            this.DefaultProvider = defaultProvider;
        }

        public DataProvider DefaultProvider { get; private set; }
    }

    public class DataConnectionDialog : Form
    {
        readonly DbConnectionStringBuilder builder;
        readonly List<DataSource> dataSources = new List<DataSource>();

        DataConnectionDialog(string providerName, DbConnectionStringBuilder builder)
        {
            this.builder = builder;
            this.Text = "Connection Properties - " + providerName;
            this.Width = 480;
            this.Height = 420;
            this.StartPosition = FormStartPosition.CenterParent;
            if (builder != null)
            {
                this.SelectedDataProvider = new DataProvider(providerName);
                this.dataSources.Add(new DataSource(this.SelectedDataProvider));
            }

            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = builder };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            this.Controls.Add(grid);
            this.Controls.Add(buttons);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Offers the provider as its only data source when its factory loads and gives a
        /// connection string builder; otherwise the dialog offers no data source.
        /// </summary>
        public static DataConnectionDialog CreateDataConnectionDialog(string providerName, string connectionString)
        {
            DbConnectionStringBuilder builder = null;
            try
            {
                builder = DbProviderFactories.GetFactory(providerName).CreateConnectionStringBuilder();
            }
            catch (Exception)
            {
            }
            if (builder != null)
            {
                builder.ConnectionString = connectionString ?? string.Empty;
            }
            return new DataConnectionDialog(providerName, builder);
        }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            return dialog.ShowDialog();
        }

        public IList<DataSource> DataSources
        {
            get { return this.dataSources; }
        }

        public DataProvider SelectedDataProvider { get; private set; }

        public string ConnectionString
        {
            get { return this.builder.ConnectionString; }
            set { this.builder.ConnectionString = value; }
        }
    }
}
