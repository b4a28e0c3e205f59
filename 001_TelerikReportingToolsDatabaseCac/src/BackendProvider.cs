/*
 * Supplies the backends each handler offers, as fresh lists of internal name and display text; the
 * model takes the first entry of a list as the default backend.
 */
namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>A class exposing available backends.</summary>
    internal static class BackendProvider
    {
        /// <summary>
        /// Runs once, before any member here is first used, so the embedded-assembly resolver is
        /// installed when the model reads a handler's backends in its constructor.
        /// </summary>
        static BackendProvider()
        {
            AssemblyResolver.InstallResolver();
        }

        public static BackendCollection GetBackends()
        {
            return new BackendCollection()
            {
                new BackendInfo("ads", "Advantage Database Server"),
                new BackendInfo("firebird", "Firebird"),
                new BackendInfo("azure", "Microsoft SQL Azure"),
                new BackendInfo("mssql", "Microsoft SQL Server"),
                new BackendInfo("sqlce", "Microsoft SQL Server Compact"),
                new BackendInfo("mysql", "MySQL"),
                new BackendInfo("oracle", "Oracle"),
                new BackendInfo("postgresql", "PostgreSQL"),
                new BackendInfo("sqlanywhere", "SQL Anywhere Server"),
                new BackendInfo("sqlite", "SQLite"),
                new BackendInfo("vistadb", "VistaDB"),
            };
        }

        public static BackendCollection GetMsBackends()
        {
            return new BackendCollection()
            {
                new BackendInfo("mssql", "Microsoft SQL Server"),
            };
        }

    }
}
