using System;
using System.Data;
using System.Data.SqlClient;
using Act.Framework;

namespace Keystroke.SQLFunctions
{
    /// <summary>
    /// The rows that GetTable read.
    /// </summary>
    public class DataReturn
    {
        public DataTable DataTable { get; set; }
        /// <summary>The error message when the statement failed; DataTable is then null.</summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The SQL helper: runs statements against the SQL database of a CRM database. The connection
    /// string comes from the CRM (GetKeystrokeApplicationPass); the connection is opened when the
    /// first statement runs, so a helper that sends no SQL never connects.
    /// No statement throws: GetTable gives no table and the error message when the statement
    /// fails, and the statements that return text (ExecuteNonQuerySQLStatement, ReindexDatabase)
    /// return the error message instead.
    /// </summary>
    public class SQLFunctions
    {
        private readonly string databaseName;
        private readonly string connectionString;
        private SqlConnection sqlConnection;

        /// <summary>
        /// applicationPassword is the connection string that GetKeystrokeApplicationPass gives;
        /// databaseName, when given, is the database it opens.
        /// </summary>
        public SQLFunctions(ActFramework actFramework, string databaseName, string applicationPassword)
        {
            this.databaseName = databaseName;
            this.connectionString = applicationPassword;
        }

        /// <summary>
        /// Reads the SQL connection string of the database the framework is logged on to from the
        /// CRM's encrypted settings, as Forms/Main.RecurrenceDates.cs does for the activity viewer.
        /// </summary>
        public static string GetKeystrokeApplicationPass(ActFramework actFramework, string seed, string shared)
        {
            return actFramework.Settings.RetrieveEncrypted(seed, shared)[Act.Forms.DatabaseServerFormSettings.CONNECTION_STRING].ToString();
        }

        private SqlConnection GetOpenConnection()
        {
            if (sqlConnection == null)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                if (!string.IsNullOrEmpty(databaseName))
                    builder.InitialCatalog = databaseName;
                sqlConnection = new SqlConnection(builder.ConnectionString);
            }
            if (sqlConnection.State != ConnectionState.Open)
                sqlConnection.Open();
            return sqlConnection;
        }

        /// <summary>
        /// Returns the rows the query selects or, when the statement fails, no table and the
        /// error message (the callers test the table for null).
        /// </summary>
        public DataReturn GetTable(string sql)
        {
            try
            {
                DataTable dataTable = new DataTable();
                using (SqlCommand command = new SqlCommand(sql, GetOpenConnection()))
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                    adapter.Fill(dataTable);
                return new DataReturn { DataTable = dataTable };
            }
            catch (Exception ex)
            {
                return new DataReturn { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Returns the number of rows affected, or the error message when the statement fails.
        /// </summary>
        public string ExecuteNonQuerySQLStatement(string sql)
        {
            using (SqlCommand command = new SqlCommand(sql))
                return ExecuteNonQuerySQLStatement(command);
        }

        /// <summary>
        /// Runs the command on this helper's connection, with the command's own parameters.
        /// Returns the number of rows affected, or the error message when the statement fails.
        /// </summary>
        public string ExecuteNonQuerySQLStatement(SqlCommand command)
        {
            try
            {
                command.Connection = GetOpenConnection();
                return command.ExecuteNonQuery().ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Rebuilds every index of every table of the database and returns a result text to show,
        /// or the error message when it fails.
        /// </summary>
        public string ReindexDatabase(string databaseName)
        {
            const string reindexAll =
                @"DECLARE @table nvarchar(600);
                DECLARE @count int = 0;
                DECLARE tables CURSOR LOCAL FAST_FORWARD FOR
                    SELECT QUOTENAME(SCHEMA_NAME(schema_id)) + '.' + QUOTENAME(name) FROM sys.tables;
                OPEN tables;
                FETCH NEXT FROM tables INTO @table;
                WHILE @@FETCH_STATUS = 0
                BEGIN
                    EXEC('ALTER INDEX ALL ON ' + @table + ' REBUILD');
                    SET @count = @count + 1;
                    FETCH NEXT FROM tables INTO @table;
                END;
                CLOSE tables;
                DEALLOCATE tables;
                SELECT @count;";
            try
            {
                SqlConnection connection = GetOpenConnection();
                connection.ChangeDatabase(databaseName);
                using (SqlCommand command = new SqlCommand(reindexAll, connection))
                {
                    command.CommandTimeout = 0;
                    return string.Format("{0}: the indexes of {1} tables were rebuilt.", databaseName, command.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public void CloseSQLConnection()
        {
            if (sqlConnection != null)
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlConnection = null;
            }
        }
    }
}
