using System.IO;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Export;
using Xunit;

namespace DataBoss.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportAgainstAServerThatDoesNotListenRecordsEachQueryTellsTheUserAndLeavesThePackageMainReads()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            string pad = TestPad.Make(folder);
            var package = new ExportPackage { SourceDatabase = pad, SourceUsername = "Chris", SourcePassword = "", TempfileLocation = folder };

            using (var dialogs = new Dialogs(Dialogs.Result(DialogResult.OK)))
            {
                var results = new ExportData().ExportSQL(package, false);

                Assert.Equal(22, results.Count);
                Assert.All(results.Values, info => { Assert.True(info.isError); Assert.False(info.bTableExists); Assert.NotEmpty(info.ErrorMessage); });
                Assert.False(File.Exists(folder + "CONTACTS.csv"));
                Assert.Contains("22 of 22 export queries failed", Assert.Single(dialogs.Seen));
            }

            // The main form reads the package file back, as the export button does after the export.
            using (var main = new MainForm(folder))
            {
                main.Call("CheckDatabaseInLocation");
                Assert.Equal(pad, main.Text("labelDatabaseInLocation"));
            }
        }
    }
}
