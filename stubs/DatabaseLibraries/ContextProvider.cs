// Stand-in for the maker's database cache library, which can't be had: a session context over
// the cache's session-state table, reached through the backend's installed ADO.NET provider.
namespace Telerik.Reporting.Cache.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using Telerik.OpenAccess.Config;

    public class ContextProvider
    {
        readonly string backendName;
        readonly string connectionString;

        public ContextProvider(string backendName, string connectionString)
        {
            this.backendName = backendName;
            this.connectionString = connectionString;
        }

        public SessionContext CreateSessionContext()
        {
            List<string> providerNames;
            if (this.backendName == null || !ConfigDefs.ProviderNamesForBackendMap.TryGetValue(this.backendName, out providerNames))
            {
                throw new NotSupportedException(string.Format("The backend '{0}' is not known.", this.backendName));
            }
            var installed = DbProviderFactories.GetFactoryClasses().Rows.Cast<DataRow>().Select(r => (string)r["InvariantName"]).ToList();
            string providerName = providerNames.FirstOrDefault(installed.Contains);
            if (providerName == null)
            {
                throw new InvalidOperationException(string.Format("No ADO.NET provider of the backend '{0}' is installed.", this.backendName));
            }
            DbConnection connection = DbProviderFactories.GetFactory(providerName).CreateConnection();
            try
            {
                connection.ConnectionString = this.connectionString;
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return new SessionContext(this.backendName, connection);
        }
    }

    public class SessionState
    {
        internal SessionState(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }

    public class SessionContext : IDisposable
    {
        const string TableName = "tr_SessionState";

        /// <summary>The only SQL that differs per backend: the table, created where it is missing.</summary>
        static readonly Dictionary<string, string> createTableSql = new Dictionary<string, string>
        {
            { "postgresql", "CREATE TABLE IF NOT EXISTS " + TableName + " (Id varchar(256) PRIMARY KEY, Value bytea, LastAccess timestamp)" },
            { "sqlite", "CREATE TABLE IF NOT EXISTS " + TableName + " (Id varchar(256) PRIMARY KEY, Value blob, LastAccess datetime)" },
            { "mysql", "CREATE TABLE IF NOT EXISTS " + TableName + " (Id varchar(256) PRIMARY KEY, Value longblob, LastAccess datetime)" },
            { "mssql", "IF OBJECT_ID('" + TableName + "') IS NULL CREATE TABLE " + TableName + " (Id nvarchar(256) PRIMARY KEY, Value varbinary(max), LastAccess datetime)" },
            { "azure", "IF OBJECT_ID('" + TableName + "') IS NULL CREATE TABLE " + TableName + " (Id nvarchar(256) PRIMARY KEY, Value varbinary(max), LastAccess datetime)" },
        };

        readonly string backendName;
        readonly DbConnection connection;
        readonly List<SessionState> removedStates = new List<SessionState>();

        internal SessionContext(string backendName, DbConnection connection)
        {
            this.backendName = backendName;
            this.connection = connection;
        }

        public void CreateSchema()
        {
            string sql;
            if (!createTableSql.TryGetValue(this.backendName, out sql))
            {
                throw new NotSupportedException(string.Format("Creating the cache schema on '{0}' is not supported.", this.backendName));
            }
            this.Execute(sql, null);
        }

        /// <summary>The stored states, read at once so that they can be removed while walked.</summary>
        public IList<SessionState> SessionStates
        {
            get
            {
                var states = new List<SessionState>();
                using (DbCommand command = this.connection.CreateCommand())
                {
                    command.CommandText = "SELECT Id FROM " + TableName;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            states.Add(new SessionState(reader.GetString(0)));
                        }
                    }
                }
                return states;
            }
        }

        public void RemoveState(SessionState state)
        {
            this.removedStates.Add(state);
        }

        /// <summary>Deletes the removed states in one transaction.</summary>
        public void SaveChanges()
        {
            using (DbTransaction transaction = this.connection.BeginTransaction())
            {
                foreach (SessionState state in this.removedStates)
                {
                    this.Execute("DELETE FROM " + TableName + " WHERE Id = @id", state.Id, transaction);
                }
                transaction.Commit();
            }
            this.removedStates.Clear();
        }

        void Execute(string sql, string id, DbTransaction transaction = null)
        {
            using (DbCommand command = this.connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Transaction = transaction;
                if (id != null)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@id";
                    parameter.Value = id;
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }
    }
}
