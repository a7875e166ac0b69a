using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Export;
using Xunit;

namespace DataBoss.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExportAgainstAServerThatDoesNotListenRecordsEachQueryAndTellsTheUser()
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
            // The package file is still written, and it is the one the main form reads back.
            Assert.Equal(new[] { "OriginalDatabase", pad }, File.ReadAllLines(folder + "Datastreams.sqlPackage").Select(l => l.Trim('"')));
        }
    }
}
