/*
 * Drives the Main form's job handlers end to end against real database files made per test by
 * TestFolder and TestPad. Each test seeds records or CSV input through the framework, builds a
 * MainForm aimed at that folder and database, clicks one handler, and then logs on afresh to check
 * what was written. Dialogs takes one answer per expected dialog in the order they appear, so its
 * list must follow the handler's dialog sequence, and Seen keeps the shown texts for assertions.
 * Several tests aim at a missing database or folder to check that the job stops at its first error
 * message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using EVLEVAN.DataBoss;
using EVLEVAN.DataBoss.Forms;
using Xunit;

namespace DataBoss.Tests
{
    public class MainJobsTests
    {
        /// <summary>Adds a custom field to the database and returns the framework logged on to it.</summary>
        private static ActFramework NewField(string pad, string name, RecordType type, FieldDataType dataType)
        {
            ActFramework framework = TestPad.LogOn(pad);
            // The save sits between a CustomField lock and its release, so the database is not
            // left locked for the job the test runs next.
            framework.Database.LockDatabase(DatabaseLockReason.CustomField);
            framework.Fields.Save(new FieldDescriptor(name, type, dataType));
            framework.Database.UnlockDatabase();
            return framework;
        }

        private static Contact NewContact(ActFramework framework, string email)
        {
            Contact contact = framework.Contacts.CreateContact();
            // E-mail is the field the Pick answers below choose, so it is what the email and phone
            // jobs match CSV rows against.
            contact.Fields["E-mail", FieldNameType.DisplayName] = email;
            contact.Update();
            return contact;
        }

        private static Contact ReadContact(string pad, Guid id)
        {
            // Logs on again for every read, so the check goes through a separate session from the
            // one that seeded the records.
            return TestPad.LogOn(pad).Contacts.GetContactsByID(null, new[] { id })[0];
        }

        [Fact]
        public void EmailsSetDncOnTheContactWithThatAddress()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);
            ActFramework framework = TestPad.LogOn(pad);
            Guid listed = NewContact(framework, "ann@example.com").ID, other = NewContact(framework, "bob@example.com").ID;
            // The listed address differs in case and has a trailing space, so a match needs the
            // job to trim and ignore case; the second address has no contact and must be reported
            // in the summary file.
            File.WriteAllText(Path.Combine(folder, "ImportEmails.csv"), "Email,DNC\r\nANN@example.com ,Yes\r\nnobody@example.com,Yes\r\n");

            using (var main = new MainForm(folder, pad))
            using (new Dialogs(MainForm.Pick("E-mail")))
                main.Click("buttonEmail_Click");

            // The null-conditional keeps an unset DNC field from throwing, so the other contact
            // passes as long as its value is not True.
            Assert.Equal("True", ReadContact(pad, listed).Fields["DNC", FieldNameType.DisplayName]?.ToString());
            Assert.NotEqual("True", ReadContact(pad, other).Fields["DNC", FieldNameType.DisplayName]?.ToString());
            Assert.Contains("No contact found for nobody@example.com.", File.ReadAllText(Path.Combine(folder, "ImportEmailsSummary.txt")));
        }

        [Fact]
        public void PhonesAreWrittenToTheFieldOfTheirTypeWithTheirExtensionApart()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);
            Guid id = NewContact(TestPad.LogOn(pad), "ann@example.com").ID;
            // Each type reads its number from its own column.
            File.WriteAllText(Path.Combine(folder, "temp.csv"), "Alias,Type,Phone,Other,Work,Mobile,Residence\r\n" +
                "ann@example.com,Mobile,,,,555-123-4567 ext 12,\r\nann@example.com,Main,555-000-0001,,,,\r\n" +
                "ann@example.com,Exchange,,555-000-0002,,,\r\nann@example.com,Company,,,555-000-0003,,\r\n" +
                "ann@example.com,Home,555-000-0004,,,,\r\nann@example.com,Office,,,,,555-000-0005\r\nann@example.com,Fax,,555-000-0006,,,\r\n");

            // Pick answers the field picker with E-mail, choosing the contact field the Alias
            // column is matched against.
            using (var main = new MainForm(folder, pad))
            using (new Dialogs(MainForm.Pick("E-mail")))
                main.Click("buttonPhone_Click");

            Contact read = ReadContact(pad, id);
            // The mobile row's 555-123-4567 ext 12 is split: the digits are formatted as (555)
            // 123-4567 and the 12 goes to the separate extension field.
            Assert.Equal("(555) 123-4567", read.Fields["Mobile Phone", FieldNameType.InternalName]);
            Assert.Equal("12", read.Fields["Mobile Phone Extension", FieldNameType.InternalName]);
            string[] types = { "Main", "Exchange", "Company", "Home", "Office", "Fax" };
            // Row i + 2 of the file carries 555-000-000(i + 1) for types[i]; for i = 2 that is
            // Company with 555-000-0003, expected back as (555) 000-0003.
            for (int i = 0; i < types.Length; i++)
                Assert.Equal("(555) 000-000" + (i + 1), read.Fields[types[i] + " Phone", FieldNameType.InternalName]);
        }

        [Fact]
        public void APhoneWrittenToAFieldTheRecordLacksReturnsTheErrorAndWritesNothing()
        {
            ActFramework framework = TestPad.LogOn(TestPad.Make(TestFolder.Make()));
            Contact contact = framework.Contacts.CreateContact();

            // Pager is a type with no field on the contact, so the call hands back an error text
            // naming it rather than throwing.
            string error = PhoneNumber.WritePhoneNumber(framework, contact, "Pager", "555 123 4567");
            contact.Update();

            Assert.Contains("Pager", error);
            // Reading through the ID after Update shows the failed write did not fall back to the
            // plain Phone field.
            Assert.Null(framework.Contacts.GetContactsByID(null, new[] { contact.ID })[0].Fields["Phone", FieldNameType.InternalName]);
        }

        [Fact]
        public void PrivateRecordsListedByTheImportersAreMadePublic()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);
            ActFramework framework = TestPad.LogOn(pad);
            Contact contact = NewContact(framework, "ann@example.com");
            // Each of the four record types is set to Limited, so the job has something to turn
            // Public.
            contact.AccessType = AccessType.Limited;
            contact.Update();
            Company company = framework.Companies.CreateCompany();
            company.AccessType = AccessType.Limited;
            company.Update();
            Group group = framework.Groups.CreateGroup();
            group.AccessType = AccessType.Limited;
            group.Update();
            Opportunity opportunity = framework.Opportunities.CreateOpportunity();
            opportunity.AccessType = AccessType.Limited;
            opportunity.Update();
            // As the importers write them: one column, each under its own header.
            File.WriteAllText(Path.Combine(folder, "ContactPrivateData.csv"), "RECORD_ID\r\n" + contact.ID + "\r\n");
            File.WriteAllText(Path.Combine(folder, "CompanyPrivateData.csv"), "RECORD_ID\r\n" + company.ID + "\r\n");
            File.WriteAllText(Path.Combine(folder, "GroupPrivateData.csv"), "RECORD_ID\r\n" + group.ID + "\r\n");
            File.WriteAllText(Path.Combine(folder, "OpportunityPrivateData.csv"), "OPPORTUNITY_ID\r\n" + opportunity.ID + "\r\n");
            // An activity goes through SQL: its statement fails here and the job goes on.
            Directory.CreateDirectory(Path.Combine(folder, "ACTIVITIES"));
            // The ID is a fresh Guid and matches no activity on the database.
            File.WriteAllText(Path.Combine(folder, "ACTIVITIES", "ACTIVITIES_PRIVACY_EXCLUSIONS.csv"), "ID\r\n" + Guid.NewGuid() + "\r\n");

            using (var main = new MainForm(folder, pad))
                main.Click("buttonPrivateRecords_Click");

            // All four reads go through a new log-on, so they see the access type the job
            // committed.
            ActFramework read = TestPad.LogOn(pad);
            Assert.Equal(AccessType.Public, read.Contacts.GetContactsByID(null, new[] { contact.ID })[0].AccessType);
            Assert.Equal(AccessType.Public, read.Companies.GetCompaniesByID(null, new[] { company.ID })[0].AccessType);
            Assert.Equal(AccessType.Public, read.Groups.GetGroupsByID(null, new[] { group.ID })[0].AccessType);
            Assert.Equal(AccessType.Public, read.Opportunities.GetOpportunitiesByID(null, new[] { opportunity.ID })[0].AccessType);
        }

        [Fact]
        public void PrivateRecordsOnADatabaseThatCannotBeOpenedEndWithTheLogOnError()
        {
            string folder = TestFolder.Make();

            // missing.pad is never created in the fresh folder, so the log-on fails and the one OK
            // answer closes its error message.
            using (var main = new MainForm(folder, Path.Combine(folder, "missing.pad")))
            using (var dialogs = new Dialogs(MainForm.OK))
            {
                main.Click("buttonPrivateRecords_Click");
                Assert.Contains("Unable to log on", dialogs.Seen.Single());
            }
        }

        [Fact]
        public void OriginalIdsImagesAndBlankAttachmentsOnADatabaseThatCannotBeOpenedEndAtTheLogOnError()
        {
            string folder = TestFolder.Make();

            // Each job gets its own form and Dialogs, so exactly one message is counted per job;
            // all three share the folder, so the file check after the loop covers every run.
            foreach (string job in new[] { "buttonExportOriginalIDs_Click", "buttonImages_Click", "buttonCreateBlankAttachments_Click" })
                using (var main = new MainForm(folder, Path.Combine(folder, "missing.pad")))
                using (var dialogs = new Dialogs(MainForm.OK))
                {
                    main.Click(job);
                    Assert.Single(dialogs.Seen);
                }

            // None of the three jobs went on to write the IDs file after the failed log-on.
            Assert.False(File.Exists(Path.Combine(folder, "OriginalIDs.txt")));
        }

        [Fact]
        public void BackupOfAPickedDatabaseWritesTheBackupFile()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder), backup = Path.Combine(folder, "backup.zip");
            NewContact(TestPad.LogOn(pad), "ann@example.com");

            // No database is given to the form here: the open dialog picks it, the save dialog
            // names the backup, the log-on form follows, and OK closes the last message.
            using (var main = new MainForm(folder))
            using (var dialogs = new Dialogs(MainForm.File(pad), MainForm.File(backup, "Save"), MainForm.LogOn, MainForm.OK))
            {
                main.Click("buttonBackupDatabase_Click");
                // Only the last message is checked, as it is the one that reports the end of the
                // backup.
                Assert.Contains("Backup complete.", dialogs.Seen.Last());
            }

            // A non-empty file shows the backup was written and not only announced.
            Assert.True(new FileInfo(backup).Length > 0);
        }

        [Fact]
        public void OriginalIdsAreWrittenPerContact()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);
            // The custom field must exist before a contact can hold the original ID the export
            // reads.
            ActFramework framework = NewField(pad, "Original ID from Online InfoCenter", RecordType.Contact, FieldDataType.Character);
            Contact contact = framework.Contacts.CreateContact();
            contact.Fields["Original ID from Online InfoCenter", FieldNameType.DisplayName] = "OIC-7";
            contact.Update();

            using (var main = new MainForm(folder, pad))
            using (new Dialogs(MainForm.OK))
                main.Click("buttonExportOriginalIDs_Click");

            // Each line is the contact's ID in upper case, a tab, then the stored value, so for
            // this contact it ends in a tab and OIC-7.
            Assert.Contains(contact.ID.ToString().ToUpper() + "\tOIC-7", File.ReadAllLines(Path.Combine(folder, "OriginalIDs.txt")));
        }

        [Fact]
        public void StripRtfHtmlRewritesTheChosenColumnAsPlainText()
        {
            string folder = TestFolder.Make(), csv = Path.Combine(folder, "notes.csv");
            // The Bio cell is quoted because it holds a newline, and mixes tags, entities and a
            // backslash path that must survive; Code holds a tag in an unquoted cell.
            File.WriteAllText(csv, "Id,Bio,Code\r\n1,\"<p>Hi&nbsp;there</p>\nsee &lt;b&gt; in C:\\new\",<i>x</i>\r\n");

            // Six answers serve two runs of three dialogs each: the CSV file, the column to strip,
            // then the closing message.
            using (var main = new MainForm(folder))
            using (new Dialogs(MainForm.File(csv), MainForm.Pick("Bio"), MainForm.OK, MainForm.File(csv), MainForm.Pick("Code"), MainForm.OK))
            {
                main.Click("buttonStripRTFHTMLCodes_Click");
                // A second run, on the next column of the file the first one wrote.
                main.Click("buttonStripRTFHTMLCodes_Click");
            }

            // After both runs, tags are gone from both columns, the nbsp entity and the newline
            // each become one space, the lt and gt entities become angle brackets, and the
            // backslash path is kept.
            Assert.Contains("Hi there see <b> in C:\\new,x", File.ReadAllText(csv));
            // The .original copy holds the input of the latest run, Bio already stripped and Code
            // still tagged, so it is the file as it stood before that run.
            Assert.Contains("Hi there see <b> in C:\\new,<i>x</i>", File.ReadAllText(csv + ".original"));
        }

        [Fact]
        public void ImagesAreSetOnTheRecordTheirFileNames()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);
            // Logo is added as a picture field on companies, the field the image file is meant
            // for.
            ActFramework framework = NewField(pad, "Logo", RecordType.Company, FieldDataType.Picture);
            Company company = framework.Companies.CreateCompany();
            company.Update();
            Guid staged = Guid.NewGuid();
            // The image field's type column is named by a hidden string: its stand-in's text.
            File.WriteAllText(Path.Combine(folder, "companytemplateheaders"), "Company ID,Image,#-395543432\r\nLogo,Logo,Import ID\r\n");
            // The correlation file ties the staged ID used in the image's file name to the real
            // company ID, so the Co_ file lands on this company.
            File.WriteAllText(Path.Combine(folder, "companyuidcorrelations"), "staged_company_id,company_uid\r\n" + staged + "," + company.ID + "\r\n");
            using (var bitmap = new Bitmap(2, 2))
                bitmap.Save(Path.Combine(folder, "Co_" + staged + "_Logo.png"), System.Drawing.Imaging.ImageFormat.Png);
            // A non-image file with the same prefix must be passed over without any message.
            File.WriteAllText(Path.Combine(folder, "Co_readme.txt"), "not an image");

            using (var main = new MainForm(folder, pad))
            using (var dialogs = new Dialogs(MainForm.OK))
            {
                // The image library takes the path as it is: a folder typed with "/" (mono).
                main.Text("buttonCSVTempLocation", folder + "/");
                main.Click("buttonImages_Click");
                // An empty Seen means neither the PNG nor the text file raised an error message.
                Assert.Empty(dialogs.Seen);
            }

            // The Logo field reads back as an Image, so the PNG was stored on the company.
            Assert.IsAssignableFrom<Image>(TestPad.LogOn(pad).Companies.GetCompaniesByID(null, new[] { company.ID })[0].Fields["Logo", FieldNameType.Alias]);
        }

        [Fact]
        public void DeleteTempFilesEmptiesOnlyTheProgramsTempFolder()
        {
            // The program's own temp folder under the system temp path, which is the only place
            // the job may delete from.
            string temp = Path.Combine(Path.GetTempPath(), AppInfo.ShortAppName);
            Directory.CreateDirectory(Path.Combine(temp, "sub"));
            File.WriteAllText(Path.Combine(temp, "sub", "a.csv"), "x");
            string mine = Path.Combine(TestFolder.Make(), "keep.csv");
            File.WriteAllText(mine, "x");

            // The CSV folder is the one holding keep.csv, which must still exist after the delete.
            using (var main = new MainForm(Path.GetDirectoryName(mine)))
            {
                main.Click("buttonDeleteTempFiles_Click");
                // The label reads 0 straight after the delete, as the sub folder's file is already
                // gone.
                Assert.StartsWith("Files to be Deleted: 0", main.Text("labelTempFileData"));

                // Opening the page that shows the count counts again.
                File.WriteAllText(Path.Combine(temp, "b.csv"), "x");
                var tools = main.Field<DevExpress.XtraTab.XtraTabPage>("tabPageTools");
                // The Tools page is passed in the event arguments as the tab control would pass
                // it, so the handler recounts and sees b.csv.
                main.Call("xtraTabControl_SelectedPageChanged", main.Form, new DevExpress.XtraTab.TabPageChangedEventArgs(tools));
                Assert.StartsWith("Files to be Deleted: 1", main.Text("labelTempFileData"));
                // b.csv is removed by hand, as it was made after the delete had run.
                File.Delete(Path.Combine(temp, "b.csv"));
            }

            Assert.False(File.Exists(Path.Combine(temp, "sub", "a.csv")));
            Assert.True(File.Exists(mine));
        }

        [Fact]
        public void SavedSetupIsRestoredWhenTheFormIsBuilt()
        {
            // A key of the program's that does not exist yet, as on a new machine.
            string regPath = AppInfo.RegPath;
            // A Guid in N format makes the key unique per run, so the restore can only read what
            // this test saves; the old path comes back in finally.
            AppInfo.RegPath = @"SOFTWARE\" + AppInfo.ShortAppName + @"\Tests " + Guid.NewGuid().ToString("N") + @"\";
            try
            {
                string folder = TestFolder.Make(), pad = TestPad.Make(folder);

                using (var main = new MainForm(folder, pad))
                    main.Click("buttonSaveSetup_Click");

                // The parameterless wrapper leaves the boxes as the constructor filled them, so
                // both values must come from the save above.
                using (var main = new MainForm())
                {
                    Assert.Equal(pad, main.Text("textDestDatabase"));
                    // The folder comes back with the backslash separator the wrapper added before
                    // saving.
                    Assert.Equal(folder + "\\", main.Text("buttonCSVTempLocation"));
                }
            }
            finally
            {
                AppInfo.RegPath = regPath;
            }
        }

        [Fact]
        public void TestProceduresGoOnPastTheFailedStatementToThePreferences()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);

            using (var main = new MainForm(folder))
            {
                // This job reads the source database and user boxes, not the destination ones the
                // wrapper fills.
                main.Text("textSourceDatabase", pad);
                main.Text("textSourceUsername", "Chris");
                main.Click("buttonTestProcedures_Click");
            }

            // The preference being present shows the job carried on to its preference step after
            // the earlier statement failed.
            Assert.Equal("TestValue", TestPad.LogOn(pad).Preferences.UserPreferencesDB.GetDBPreference("TestSetting"));
        }

        [Fact]
        public void HelpManualHandsTheHelpFileBesideTheProgramToTheShell()
        {
            using (var main = new MainForm(TestFolder.Make()))
            {
                // Set once the licence check has passed (GetAboutInfo), as the start does.
                typeof(Main).GetField("ExePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main.Form, typeof(Main).Assembly.Location);

                // 2: the shell was handed a file that does not exist.
                Assert.NotEqual(2, main.ClickOpening("buttonHelpManual_Click"));
            }

            // The help file is looked for beside the program's assembly, the same path ExePath was
            // given above.
            string help = Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "help.chm");
            // The first four bytes, read as characters, must be the compiled HTML help header, so
            // the shell was handed a real help file.
            Assert.Equal("ITSF", new string(File.ReadAllBytes(help).Take(4).Select(b => (char)b).ToArray()));
        }

        [Fact]
        public void CompaniesOnAMissingImportFolderSayItDoesNotExist()
        {
            // The missing sub folder is never created, so the job stops at its folder check.
            using (var main = new MainForm(Path.Combine(TestFolder.Make(), "missing")))
            using (var dialogs = new Dialogs(MainForm.OK))
            {
                main.Click("buttonImportCompanies_Click");
                Assert.StartsWith(AppInfo.ShortAppName + ": The provided import folder does not exist.", dialogs.Seen.Single());
            }
        }

        [Fact]
        public void AboutShowsTheProgramAndItsLicenceState()
        {
            using (var main = new MainForm(TestFolder.Make()))
            using (var dialogs = new Dialogs(MainForm.OK))
            {
                main.Click("buttonAbout_Click");
                // Both asserts read the same single message: it names the assembly and reports the
                // unlicensed state these tests run in.
                Assert.Contains(typeof(Main).Assembly.GetName().Name, dialogs.Seen.Single());
                Assert.Contains("Not licensed", dialogs.Seen.Single());
            }
        }

        [Fact]
        public void ReindexShowsTheConnectionError()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);

            using (var main = new MainForm(folder))
            using (var dialogs = new Dialogs(MainForm.File(pad), MainForm.LogOn, MainForm.OK))
            {
                main.Click("buttonReindexDatabase_Click");
                // The first dialog's recorded text carries its pad file filter, showing the open
                // dialog came first.
                Assert.Contains("*.pad", dialogs.Seen[0]);
                Assert.Equal(3, dialogs.Seen.Count);
                // Exactly three dialogs and a third one not saying rebuilt mean the reindex
                // stopped at the connection error.
                Assert.DoesNotContain("rebuilt", dialogs.Seen[2]);
            }
        }

        [Fact]
        public void ClearedActivitiesViewerReportsTheConnectionError()
        {
            string folder = TestFolder.Make(), pad = TestPad.Make(folder);

            using (var main = new MainForm(folder))
            using (var dialogs = new Dialogs(MainForm.File(pad), MainForm.LogOn, MainForm.OK, MainForm.OK))
            {
                main.Click("buttonShowClearedActivities_Click");
                Assert.Contains("Unable to read the cleared activities", dialogs.Seen[2]);
                // The viewer still opens after the error, its text starting with its title.
                Assert.StartsWith("Cleared Activities", dialogs.Seen[3]);
            }
        }
    }
}
