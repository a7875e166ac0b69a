using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DataBoss.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// With or without the CRM's log-on ("Export without the Act! login"), the export reaches
        /// the SQL server that the .pad names; nothing listens there, so each query fails on that
        /// connection, the user is told, and the package that the main form reads is left.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExportReachesTheServerThePadNamesRecordsEachQueryAndLeavesThePackageMainReads(bool noActLogin)
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);

            using (var main = new MainForm(folder))
            using (var dialogs = new Dialogs(Dialogs.Result(DialogResult.OK)))
            {
                main.Text("textSourceDatabase", pad);
                main.Text("textSourceUsername", "Chris");
                main.Check("checkNoActLogin", noActLogin);

                main.ClickOpening("buttonExportData_Click");

                Assert.Contains("22 of 22 export queries failed and their files were not written.\n\nCONTACTS.csv: ", Assert.Single(dialogs.Seen));
                Assert.False(File.Exists(folder + "CONTACTS.csv"));
                Assert.Equal(pad, main.Text("labelDatabaseInLocation"));
            }
        }
    }
}
