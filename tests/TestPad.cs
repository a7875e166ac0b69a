using System.IO;

namespace DataBoss.Tests
{
    /// <summary>
    /// Writes a CRM database file (.pad) for the CRM stand-in. Its SQL server is a port on this
    /// machine where nothing listens, so SQL paths reach their own error handling.
    /// </summary>
    internal static class TestPad
    {
        public const string NoServer = "127.0.0.1,1";

        public static string Make(string folder, string database = null, string server = NoServer)
        {
            database = database ?? "DB" + System.Guid.NewGuid().ToString("N");
            string pad = Path.Combine(folder, database + ".pad");
            File.WriteAllText(pad, "Server=" + server + "\r\nDatabase=" + database + "\r\n");
            return pad;
        }

        /// <summary>Logs on to the database as the user the Main form's tests fill in.</summary>
        public static Act.Framework.ActFramework LogOn(string pad)
        {
            var framework = new Act.Framework.ActFramework();
            framework.LogOn(pad, "Chris", "");
            return framework;
        }
    }
}
