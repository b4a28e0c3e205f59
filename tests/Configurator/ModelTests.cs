namespace Tests.Configurator
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Npgsql;
    using Telerik.Reporting.DataConnectionUI;
    using Telerik.Reporting.Tools.DatabaseCacheConfigurator;
    using Xunit;

    public class ModelTests
    {
        [Fact]
        public void UsageSwitchSwapsBackendsAndActionsFollowTheConnectionString()
        {
            var model = new ConfiguratorModel();
            Assert.Equal(11, model.AvailableBackends.Count);
            Assert.Equal("ads", model.BackendName);

            model.SelectedHandler = model.AvailableHandlers[1];
            Assert.Equal(new[] { "mssql" }, model.AvailableBackends.Select(b => b.Name));
            Assert.Equal("mssql", model.BackendName);
            Assert.False(model.ActionAllowed);

            model.ConnectionString = "Server=.";
            Assert.True(model.ActionAllowed);
            model.ConnectionString = string.Empty;
            Assert.False(model.ActionAllowed);
        }

        [Fact]
        public void BuilderReportsWhyItCannotBeUsed()
        {
            var model = new ConfiguratorModel();
            string error;

            model.BackendName = "ads";
            model.PromptConnectionBuilder(out error);
            Assert.Equal("ADO.NET Data Provider is not installed and can not be resolved for the selected backend.", error);

            model.BackendName = "nosuchbackend";
            model.PromptConnectionBuilder(out error);
            Assert.StartsWith("An unexpected error occurred: ", error);
        }

        [Fact]
        public void BuilderWritesBackTheConnectionStringAndTheProvidersBackend()
        {
            var model = new ConfiguratorModel();
            model.BackendName = "azure";
            EventHandler confirm = null;
            confirm = (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<DataConnectionDialog>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    Application.Idle -= confirm;
                    dialog.ConnectionString = "Data Source=db;Initial Catalog=cache";
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            Application.Idle += confirm;

            string error;
            model.PromptConnectionBuilder(out error);

            Assert.Null(error);
            Assert.Equal("mssql", model.BackendName);
            Assert.Contains("Initial Catalog=cache", model.ConnectionString);
        }

        [Fact]
        public void SchemaActionKeepsTheCacheAndClearActionEmptiesIt()
        {
            var model = new ConfiguratorModel { BackendName = "postgresql", ConnectionString = PostgreSql };
            Execute("DROP TABLE IF EXISTS tr_SessionState");

            model.ConfigureSchema();
            Execute("INSERT INTO tr_SessionState (Id) VALUES (@id)", "a");
            model.ConfigureSchema();
            Assert.Equal(1L, Execute("SELECT COUNT(*) FROM tr_SessionState"));

            model.ClearCacheData();

            Assert.Equal(0L, Execute("SELECT COUNT(*) FROM tr_SessionState"));
        }

        /// <summary>The test database that .ci/run starts.</summary>
        const string PostgreSql = "Host=127.0.0.1;Username=cache;Password=cache;Database=cache";

        static object Execute(string sql, string id = null)
        {
            using (var connection = new NpgsqlConnection(PostgreSql))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                if (id != null)
                {
                    command.Parameters.AddWithValue("id", id);
                }
                return command.ExecuteScalar();
            }
        }
    }
}
