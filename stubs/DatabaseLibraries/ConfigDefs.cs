// Stand-in for the maker's data access library configuration definitions, which can't be had:
// the backend names of the cache configurator and the public invariant names of the ADO.NET
// providers that serve each of them.
namespace Telerik.OpenAccess.Config
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ConfigDefs
    {
        /// <summary>Backend name to the invariant names of its providers, preferred first.</summary>
        public static readonly Dictionary<string, List<string>> ProviderNamesForBackendMap = new Dictionary<string, List<string>>
        {
            { "ads", new List<string> { "Advantage.Data.Provider" } },
            { "firebird", new List<string> { "FirebirdSql.Data.FirebirdClient" } },
            { "mssql", new List<string> { "System.Data.SqlClient" } },
            { "azure", new List<string> { "System.Data.SqlClient" } },
            { "sqlce", new List<string> { "System.Data.SqlServerCe.4.0", "System.Data.SqlServerCe.3.5" } },
            { "mysql", new List<string> { "MySql.Data.MySqlClient", "MySqlConnector" } },
            { "oracle", new List<string> { "Oracle.ManagedDataAccess.Client", "Oracle.DataAccess.Client", "System.Data.OracleClient" } },
            { "postgresql", new List<string> { "Npgsql" } },
            { "sqlanywhere", new List<string> { "iAnywhere.Data.SQLAnywhere" } },
            { "sqlite", new List<string> { "Mono.Data.Sqlite", "System.Data.SQLite" } },
            { "vistadb", new List<string> { "System.Data.VistaDB5" } },
        };

        /// <summary>Provider invariant name to its backend; a provider shared by two backends maps to the first.</summary>
        public static readonly Dictionary<string, string> BackendNameForProviderMap = ProviderNamesForBackendMap
            .SelectMany(pair => pair.Value.Select(provider => new { provider, backend = pair.Key }))
            .GroupBy(p => p.provider)
            .ToDictionary(g => g.Key, g => g.First().backend);
    }
}
