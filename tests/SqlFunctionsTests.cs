using System.Data.SqlClient;
using Act.Framework;
using EVLEVAN.DataBoss;
using Keystroke.SQLFunctions;
using Xunit;

namespace DataBoss.Tests
{
    public class SqlFunctionsTests
    {
        [Fact]
        public void StatementsReachTheServerTheCrmNamesAndEndInTheirErrorPath()
        {
            var fm = TestPad.LogOn(TestPad.Make(TestFolder.Make()));
            string connection = SQLFunctions.GetKeystrokeApplicationPass(fm, AppInfo.Seed, AppInfo.Shared);
            var sql = new SQLFunctions(fm, fm.CurrentDatabase, connection);

            Assert.Contains(TestPad.NoServer, connection);
            var command = new SqlCommand("UPDATE TBL_CONTACT SET NAME = @name");
            command.Parameters.AddWithValue("@name", "x");
            string result = sql.ExecuteNonQuerySQLStatement(command);
            Assert.False(int.TryParse(result, out _), result);
            Assert.NotEmpty(result);
            Assert.NotEmpty(sql.ReindexDatabase(fm.CurrentDatabase));
            DataReturn table = sql.GetTable("SELECT 1");
            Assert.Null(table.DataTable);
            Assert.NotEmpty(table.ErrorMessage);
            sql.CloseSQLConnection();
        }
    }
}
