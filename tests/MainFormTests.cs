/*
 * Exercises the Main form directly, without the reflection wrapper: one test sets the destination
 * database and user boxes and watches the three import buttons follow them, and two run the whole
 * window under Application.Run with a Dialogs hook that answers each message with OK. The Start
 * helper returns the texts of the dialogs shown and any exceptions raised on the UI thread, so
 * each start test can require exactly one message and no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Forms;
using Xunit;

namespace DataBoss.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ImportButtonsEnableOnceDestinationDatabaseAndUserAreGiven()
        {
            using (var main = new Main(new string[0]))
            {
                Control database = Find(main, "textDestDatabase"), user = Find(main, "textDestUsername");
                Control[] imports = { Find(main, "buttonImportAll"), Find(main, "buttonImportFromExcel"), Find(main, "buttonImportFromCSV") };
                // Both boxes are cleared first, so the test starts from empty whatever the
                // constructor put in them.
                database.Text = "";
                user.Text = "";

                database.Text = TestPad.Make(TestFolder.Make());
                // A database alone is not enough: all three buttons stay disabled until a user is
                // given too.
                Assert.All(imports, b => Assert.False(b.Enabled));

                user.Text = "Chris";
                Assert.All(imports, b => Assert.True(b.Enabled));

                // Emptying the database again disables them, so the buttons track both boxes and
                // do not latch on.
                database.Text = "";
                Assert.All(imports, b => Assert.False(b.Enabled));
            }
        }

        [Fact]
        public void StartEndsAtTheLicenceRefusal()
        {
            var (seen, errors) = Start();

            Assert.StartsWith("No License: ", Assert.Single(seen));
            Assert.Empty(errors);
        }

        [Fact]
        public void DeactivationRequestEndsAtTheDeactivationRefusal()
        {
            var (seen, errors) = Start("*de*");

            Assert.Contains("Deactivation Error: ", Assert.Single(seen));
            Assert.Empty(errors);
        }

        /// <summary>Runs the main window as the start does, answering its one message with OK.</summary>
        private static (List<string> seen, List<Exception> errors) Start(params string[] args)
        {
            var errors = new List<Exception>();
            ThreadExceptionEventHandler record = (s, e) => errors.Add(e.Exception);
            // The handler is removed in finally, so a failed assertion does not leave it attached
            // for later tests.
            Application.ThreadException += record;
            try
            {
                using (var dialogs = new Dialogs(Dialogs.Result(DialogResult.OK)))
                {
                    var main = new Main(args);
                    Application.Run(main);
                    // Application.Run returns only once the window has closed, and the disposed
                    // form shows it ended rather than staying open.
                    Assert.True(main.IsDisposed);
                    return (dialogs.Seen, errors);
                }
            }
            finally
            {
                Application.ThreadException -= record;
            }
        }

        private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();
    }
}
