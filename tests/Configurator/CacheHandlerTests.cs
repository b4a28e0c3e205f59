namespace Tests.Configurator
{
    using System;
    using System.Data.Common;
    using System.IO;
    using Telerik.Reporting.Tools.DatabaseCacheConfigurator;
    using Xunit;

    public class CacheHandlerTests
    {
        /// <summary>The test databases that .ci/run starts.</summary>
        const string PostgreSql = "Host=127.0.0.1;Username=cache;Password=cache;Database=cache";
        const string MariaDb = "Server=127.0.0.1;User ID=cache;Password=cache;Database=cache";

        [Theory]
        [InlineData("postgresql", "Npgsql")]
        [InlineData("sqlite", "Mono.Data.Sqlite")]
        [InlineData("mysql", "MySqlConnector")]
        public void ConfigureCreatesTheSchemaAndClearDataRemovesTheStates(string backend, string provider)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            string connectionString = backend == "sqlite" ? "Data Source=" + file : backend == "mysql" ? MariaDb : PostgreSql;
            var handler = new CacheHandler();
            Execute(provider, connectionString, "DROP TABLE IF EXISTS tr_SessionState");

            handler.Configure(backend, connectionString);
            Execute(provider, connectionString, "INSERT INTO tr_SessionState (Id) VALUES ('a')");
            handler.Configure(backend, connectionString);
            Execute(provider, connectionString, "INSERT INTO tr_SessionState (Id) VALUES ('b')");
            Assert.Equal(2L, Convert.ToInt64(Execute(provider, connectionString, "SELECT COUNT(*) FROM tr_SessionState")));

            handler.ClearData(backend, connectionString);

            Assert.Equal(0L, Convert.ToInt64(Execute(provider, connectionString, "SELECT COUNT(*) FROM tr_SessionState")));
            File.Delete(file);
        }

        [Fact]
        public void WrongConnectionStringReachesTheCaller()
        {
            Assert.ThrowsAny<Exception>(() => new CacheHandler().Configure("postgresql", "Host=127.0.0.1;Username=nosuchuser;Password=x;Database=none"));
        }

        static object Execute(string provider, string connectionString, string sql)
        {
            using (DbConnection connection = DbProviderFactories.GetFactory(provider).CreateConnection())
            {
                connection.ConnectionString = connectionString;
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
