// Stand-in for the maker's REST service storage on SQL Server, which can't be had: creates and
// clears its storage tables through System.Data.SqlClient.
namespace Telerik.Reporting.Cache
{
    using System.Data.SqlClient;

    public class MsSqlServerStorage
    {
        static readonly string[] tables = { "tr_Object", "tr_String", "tr_Set" };

        readonly string connectionString;

        public MsSqlServerStorage(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>Creates the tables that are missing, and their indexes when asked.</summary>
        public void CreateSchema(bool createTables, bool createIndexes)
        {
            if (createTables)
            {
                this.Execute("IF OBJECT_ID('tr_Object') IS NULL CREATE TABLE tr_Object (Id nvarchar(450) PRIMARY KEY, Value varbinary(max) NOT NULL)",
                    "IF OBJECT_ID('tr_String') IS NULL CREATE TABLE tr_String (Id nvarchar(450) PRIMARY KEY, Value nvarchar(max) NOT NULL)",
                    "IF OBJECT_ID('tr_Set') IS NULL CREATE TABLE tr_Set (Id nvarchar(450) NOT NULL, Member nvarchar(450) NOT NULL, PRIMARY KEY (Id, Member))");
            }
            if (createIndexes)
            {
                this.Execute("IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_tr_Set_Member') CREATE INDEX IX_tr_Set_Member ON tr_Set (Member)");
            }
        }

        public void ClearAllData()
        {
            foreach (string table in tables)
            {
                this.Execute("DELETE FROM " + table);
            }
        }

        void Execute(params string[] statements)
        {
            using (var connection = new SqlConnection(this.connectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                {
                    using (var command = new SqlCommand(sql, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
