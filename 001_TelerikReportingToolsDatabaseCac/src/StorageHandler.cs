/*
 * Handles the REST service storage database. It offers only the mssql backend, ignores the backend
 * name it is given, and passes the connection string to MsSqlServerStorage to create the schema or
 * clear all data.
 */
using Telerik.Reporting.Cache;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    internal class StorageHandler : IHandler
    {
        public string Text
        {
            get { return "Configure REST service storage database"; }
        }

        public IHandler Value
        {
            get { return this; }
        }


        public BackendCollection AvailableBackends
        {
            get { return BackendProvider.GetMsBackends(); }
        }

        public void Configure(string backendName, string connectionString)
        {
            var provider = new MsSqlServerStorage(connectionString);
            provider.CreateSchema(true, true);
        }

        public void ClearData(string backendName, string connectionString)
        {
            var provider = new MsSqlServerStorage(connectionString);
            provider.ClearAllData();
        }
    }
}
