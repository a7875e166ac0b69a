/*
 * Each test writes the CSV inputs an import expects into its own folder and runs the import by
 * builder name through MainForm.Build against a freshly written .pad. It then logs on again to
 * check the records created and reads back the mapping or report CSVs the import leaves in the
 * same folder. Some tests drive an importer instance directly and keep it alive across a second
 * run. This shows that a later run reuses what the earlier one created. Failure tests check that a
 * bad map file throws, releases the database lock and leaves no extra progress form open. Another
 * checks that an automatic run with an unreadable database still shows its error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.ActivityResources;
using Act.Framework.Contacts;
using Act.Framework.Histories;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.PickLists;
using Act.Framework.Teams;
using Act.Framework.Users;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// The set-up imports (users and teams, pick lists, field pick lists, resources, processes,
    /// activity and history types, products), each run through its builder in the Main form, on
    /// files made here, against the CRM stand-in.
    /// </summary>
    public class SetupImportTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder and its
        /// files cannot collide with another test's.
        /// </summary>
        private readonly string folder = TestFolder.Make();
        private readonly string pad;

        public SetupImportTests()
        {
            // Make names the database with a new Guid, so each test also gets its own .pad inside
            // its folder.
            pad = TestPad.Make(folder);
        }

        /// <summary>
        /// The folder is passed with a trailing separator. The database is this test's pad unless a
        /// test passes another path, and isAuto is passed through unchanged.
        /// </summary>
        private void Run(string builder, bool isAuto = false, string database = null) =>
            MainForm.Build(folder + Path.DirectorySeparatorChar, database ?? pad, builder, isAuto);

        /// <summary>The package ImportDataUsers and ImportDataProcesses build, for an importer kept alive across two runs.</summary>
        private ImportPackage Package(RecordType entityType) => new ImportPackage
        {
            EntityType = entityType,
            CSVFileLocation = folder + "\\",
            DestDatabase = pad,
            DestUsername = "Chris",
            DestPassword = "",
            IsSkipRecords = false,
            SkipRecordsCount = 0
        };

        /// <summary>
        /// Each call opens a new framework session as Chris with an empty password, so reads see
        /// what the import committed.
        /// </summary>
        private ActFramework LogOn() => TestPad.LogOn(pad);

        private void Write(string name, params string[] lines) => TestFolder.Write(folder, name, lines);

        /// <summary>
        /// Turns a CSV the import wrote into one dictionary per record, keyed by header, in file
        /// order. This lets asserts look columns up by name.
        /// </summary>
        private List<Dictionary<string, string>> Read(string name)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            using (CsvReader reader = new CsvReader(Path.Combine(folder, name)))
            {
                reader.ReadHeaders();
                while (reader.ReadRecord())
                    rows.Add(reader.Headers.ToDictionary(h => h, h => reader[h]));
            }
            return rows;
        }

        // Users and teams

        private static readonly Guid JaneOld = Guid.NewGuid(), BobOld = Guid.NewGuid(), SalesOld = Guid.NewGuid(), SupportOld = Guid.NewGuid();

        /// <summary>
        /// With an importer given, the import runs through that instance with a Contact package
        /// instead of the Main form, so the caller can reuse the same instance later.
        /// </summary>
        private void ImportUsers(UsersTeams importer = null)
        {
            // Jane has two rows with one UserID, one per team, and RoleID is empty. The import has
            // to create her once and add her to both teams.
            Write("TMP_USERS.csv", "UserID,Logon,FullName,RoleID,TeamID",
                JaneOld + ",jdoe,Jane Doe,," + SalesOld,
                JaneOld + ",jdoe,Jane Doe,," + SupportOld,
                BobOld + ",bsmith,Bob Smith,," + SupportOld);
            Write("TMP_TEAMS.csv", "TeamID,TeamName,TeamDesc,TeamChecked",
                SalesOld + ",Sales,Sales team,0",
                SupportOld + ",Support,Support team,0");
            if (importer != null)
                importer.Import(Package(RecordType.Contact), false);
            else
                Run("ImportDataUsers");
        }

        [Fact]
        public void UsersAreCreatedOnceJoinTheirTeamsAndAreMapped()
        {
            ImportUsers();

            ActFramework actfm = LogOn();
            User jane = actfm.Users.GetUser("jdoe"), bob = actfm.Users.GetUser("bsmith");
            Assert.Equal("Jane Doe", jane.DisplayName);
            Assert.NotNull(bob);
            Team sales = actfm.Teams.Teams.Single(t => t.Name == "Sales"), support = actfm.Teams.Teams.Single(t => t.Name == "Support");
            // Sales lists only Jane, so its member list must hold her ID alone.
            Assert.Equal(new[] { jane.ID }, sales.MemberIDs);
            // Member order is not relied on, so both sides are sorted before comparing.
            Assert.Equal(new[] { jane.ID, bob.ID }.OrderBy(g => g), support.MemberIDs.OrderBy(g => g));
            // The maps name their columns; a user listed in two teams gets one contact.
            Dictionary<string, string> janeMap = Read("NEW_USERS.csv").First();
            // The first map row is taken to be Jane's, since she is the first user in the input.
            Assert.Equal(JaneOld.ToString(), janeMap["OLD_ID"]);
            Assert.Equal(jane.ID.ToString(), janeMap["NEW_ID"]);
            Dictionary<string, string> salesMap = Read("NEW_TEAMS.csv").First();
            Assert.Equal(SalesOld.ToString(), salesMap["OLD_ID"]);
            Assert.Equal(sales.ID.ToString(), salesMap["NEW_ID"]);
            // Her two rows must still produce a single contact named Jane Doe.
            Assert.Equal(1, actfm.Contacts.GetContacts(null).ToArray().Count(c => c.FullName == "Jane Doe"));
        }

        [Fact]
        public void ASecondImportInTheSameRunMapsTheUsersItMadeBefore()
        {
            // The first import goes through this instance; the second goes through the Main form
            // with the same files.
            UsersTeams first = new UsersTeams();
            ImportUsers(first);
            ImportUsers();
            // Keeps the first importer reachable until after the second run, so nothing it holds
            // is collected in between.
            GC.KeepAlive(first);

            ActFramework actfm = LogOn();
            // A second copy of Jane or Bob from the repeated import would push the user count past
            // three.
            Assert.Equal(3, actfm.Users.Users.Length);
            // Bob is last in the input, so the last map row of the second run must point at the
            // user the first run made.
            Assert.Equal(actfm.Users.GetUser("bsmith").ID.ToString(), Read("NEW_USERS.csv").Last()["NEW_ID"]);
        }

        // Pick lists

        private void ImportColours()
        {
            // Both rows name Colours with the same ID, so the second row must add to the list the
            // first row created rather than make another.
            Write("Input/Picklists.csv", "NAME,VALUE,HELP_TEXT,IS_CUSTOM,ID",
                "Colours,Red,Warm,1,A1",
                "Colours,Blue,Cold,1,A1");
            Run("ImportDataPicklists");
        }

        [Fact]
        public void APickListIsCreatedWithItsItemsAndItsNextRowAddsToIt()
        {
            ImportColours();

            PickList colours = LogOn().PickLists.GetPickLists().Single(p => p.Name == "Colours");
            // Items come back in file order.
            Assert.Equal(new[] { "Red", "Blue" }, colours.Items.Cast<PickListItem>().Select(i => i.Value));
            // Each inserted item is reported with its list's ID in the Item ID column. Two equal
            // IDs show both items went into one list.
            Assert.Equal(new[] { colours.ID.ToString(), colours.ID.ToString() }, Read("Report/PicklistItemInsert.csv").Select(r => r["Item ID"]));
        }

        // Field pick lists

        private PickList BindColours(params string[] files)
        {
            // The destination pick list is created up front, so the definitions file can map the
            // old list ID to its real ID.
            ActFramework actfm = LogOn();
            PickList colours = actfm.PickLists.CreatePickList(PickListType.Database, "Colours", "");
            actfm.PickLists.UpdatePickList(colours);
            // Read into a Hashtable, these two IDs come out the unknown field first.
            Guid field = new Guid("00000000-0000-0000-0000-000000000001"), unknown = new Guid("00000000-0000-0000-0000-000000000002"), list = Guid.NewGuid();
            // Both field IDs point at one old list, which the definitions file maps to Colours.
            Write("PickListSyscolumns.csv", "PICKLISTSFIELDSUID,PICKLISTSFIELDSDESTUID", field + "," + list, unknown + "," + list);
            Write("PickListsDefinitions.csv", "PICKLISTSUID,PICKLISTSDESTUID", list + "," + colours.ID);
            foreach (string file in files)
                Write(file.Split(':')[0], "PICKLISTSFIELDSUID,FIELD", field + "," + file.Split(':')[1], unknown + ",No Such Field");
            Run("ImportFieldPicklists");
            return colours;
        }

        /// <summary>Each file also names a field the database lacks, ahead of the one it has: that one is still bound.</summary>
        [Fact]
        public void FieldsAreBoundToTheirPickListCompanyAndGroupFieldsReadFromTheColumnsTheirFilesShare()
        {
            // One file each for contacts, companies and groups. The company and group files name
            // fields that differ from the contact one.
            BindColours("ContactCustomFields.csv:ID/Status", "CompanyCustomFields.csv:Industry", "GroupCustomFields.csv:Description");

            ActFramework actfm = LogOn();
            Assert.Equal("Colours", actfm.PickLists.GetPickList(actfm.Contacts.GetMutableEntityFieldDescriptor("ID/Status", FieldNameType.UniqueName)).Name);
            // The null-conditional lets a missing list fail as a value mismatch instead of a
            // NullReferenceException.
            Assert.Equal("Colours", actfm.PickLists.GetPickList(actfm.Companies.GetMutableEntityFieldDescriptor("Industry", FieldNameType.UniqueName))?.Name);
            Assert.Equal("Colours", actfm.PickLists.GetPickList(actfm.Groups.GetMutableEntityFieldDescriptor("Description", FieldNameType.UniqueName))?.Name);
        }

        [Fact]
        public void AMapFileWithOtherColumnsStopsTheBindingAndReleasesTheDatabase()
        {
            // Logging on first gives a session that can read the lock state after the failed run.
            ActFramework actfm = LogOn();
            // These headers are not the ones the binding reads, so the run must stop.
            Write("PickListSyscolumns.csv", "FIELD_ID,LIST_ID", Guid.NewGuid() + "," + Guid.NewGuid());
            // Progress forms already open are counted first, so the later check measures only what
            // this run leaves behind.
            int open = Application.OpenForms.OfType<EVLEVAN.DataBoss.Forms.ProgressForm>().Count();

            // Record.Exception catches the throw, so the lock and form checks below still run.
            Assert.IsType<ArgumentException>(Record.Exception(() => Run("ImportFieldPicklists")));

            Assert.Equal(DatabaseLockType.None, actfm.Database.RetrieveDatabaseLockInfo().LockType);
            Assert.Equal(open, Application.OpenForms.OfType<EVLEVAN.DataBoss.Forms.ProgressForm>().Count());
        }

        // Resources

        [Fact]
        public void AResourceIsCreatedOnceForASkuRepeatedInTheFileAndInASecondRun()
        {
            // The same SKU appears twice in one file.
            Write("out.csv", "SKU,ActivityName,IsParentActivity", "R-100,Projector,0", "R-100,Projector,0");

            Run("ImportDataResources");
            // A second run over the same file must not add the resource again.
            Run("ImportDataResources");

            // Single fails if either the repeated row or the second run made another resource.
            ActivityResource projector = LogOn().ActivityResources.GetResources().Single();
            Assert.Equal("R-100", projector.Name);
            Assert.Equal("Projector", projector.Description);
            Assert.True(projector.IsActive);
        }

        // Processes

        private Hashtable StageMap() =>
            new RecordedData().GetUIDs(null, Path.Combine(folder, "OpprotunitySatgeIDsSource.csv"), "MappingKey", "DestIDValue");

        [Fact]
        public void AProcessIsCreatedWithItsStagesAndTheMapsOpportunitiesRead()
        {
            // New Guids act as the old IDs the maps must translate.
            Guid lead = Guid.NewGuid(), won = Guid.NewGuid(), direct = Guid.NewGuid();
            // Two stages of one process, with ordinals 1 and 2.
            Write("Stages.csv", "StageID,Name,Probability,Ordinal,Description,ProcessID",
                lead + ",Lead,10,1,First call," + direct, won + ",Won,100,2,Signed," + direct);
            Write("Processes.csv", "ProcessID,Name,Description", direct + ",Direct Sales,Main process");

            Run("ImportDataProcesses");

            Process process = LogOn().StageManager.Processes.Single();
            Assert.Equal("Direct Sales", process.Name);
            // Stages come back in ordinal order, so index 1 is Won at 100.
            Assert.Equal(new[] { "Lead", "Won" }, process.Stages.Select(s => s.Name));
            Assert.Equal(100, process.Stages[1].Probability);
            Hashtable stages = StageMap();
            // The stage map is keyed by the old stage Guid and holds the new stage ID.
            Assert.Equal(process.Stages[0].ID, stages[lead]);
            Assert.Equal(process.Stages[1].ID, stages[won]);
            // The process map is read the same way, from its own file.
            Hashtable processes = new RecordedData().GetUIDs(null, Path.Combine(folder, "OpprotunityProcessIDsSourceUIDs.csv"), "MappingKey", "DestIDValue");
            Assert.Equal(process.ID, processes[direct]);
        }

        [Fact]
        public void ANewStageOfAnExistingProcessIsMappedToThatProcesssStage()
        {
            Guid lead = Guid.NewGuid(), won = Guid.NewGuid(), otherWon = Guid.NewGuid(), direct = Guid.NewGuid(), other = Guid.NewGuid();
            Write("Stages.csv", "StageID,Name,Probability,Ordinal,Description,ProcessID",
                lead + ",Lead,10,1,," + direct, otherWon + ",Won,100,1,," + other);
            Write("Processes.csv", "ProcessID,Name,Description", other + ",Other,", direct + ",Direct Sales,");
            Processes first = new Processes();
            // This importer instance is kept alive for the second run below.
            first.Import(Package(RecordType.Opportunity), false);

            // The second file adds a new Won stage to Direct Sales only.
            Write("Stages.csv", "StageID,Name,Probability,Ordinal,Description,ProcessID",
                lead + ",Lead,10,1,," + direct, won + ",Won,100,2,," + direct);
            Write("Processes.csv", "ProcessID,Name,Description", direct + ",Direct Sales,");
            Run("ImportDataProcesses");
            GC.KeepAlive(first);

            Process process = LogOn().StageManager.Processes.Single(p => p.Name == "Direct Sales");
            // The new stage must map to Direct Sales's Won, not to Other's stage of the same name.
            Assert.Equal(process.Stages.Single(s => s.Name == "Won").ID, StageMap()[won]);
        }

        [Fact]
        public void AnAutomaticRunThatCannotLogOnStillShowsTheError()
        {
            // Dialogs answers with OK and collects the text shown in Seen.
            using (Dialogs dialogs = new Dialogs(Dialogs.Result(DialogResult.OK)))
            {
                // An automatic run against a .pad path that was never written.
                Run("ImportDataProcesses", true, Path.Combine(folder, "missing.pad"));

                // Exactly one dialog must appear, carrying the log-on error.
                Assert.Contains("Unable to open the database", dialogs.Seen.Single());
            }
        }

        // Activity and history types

        private ActivityType ImportSiteVisit(Guid typeGuid, Guid historyGuid, bool withIcon)
        {
            // The red pixel at (0,0) marks this icon, so it can be told from the default one.
            using (Bitmap icon = new Bitmap(16, 16))
            {
                icon.SetPixel(0, 0, Color.Red);
                icon.Save(Path.Combine(folder, "SiteVisit.png"), ImageFormat.Png);
            }
            // The icon row carries the type's Guid only when withIcon is true. Otherwise it
            // carries a random Guid that matches no type.
            Write("ActivityTypesIcons.CSV", "IconFileName,IconFileGuid", "SiteVisit.png," + (withIcon ? typeGuid : Guid.NewGuid()));
            // The database's first priority is renamed Urgent by the file, and the check below
            // confirms the rename.
            Guid urgent = LogOn().Activities.GetActivityPriorities(false)[0].ActivityPriorityGuid;
            Write("ActivityPriorities.CSV", "ActivityPriorityGuid,ActivityPriorityName,ActivityPriorityDescription,ActivityPriorityStatus",
                urgent + ",Urgent,Most urgent,1");
            // One activity type row, carrying its history type's fields on the same line.
            Write("ActivityTypes.CSV",
                "ActivityTypeName,ActivityTypeID,ActivityTypeGuid,ActivityTypeDescription,IsActiveActivity,ActivityHistoryTypeGuid,ActivityHTHistoryName," +
                "ActivityHTHistoryDescription,ActivityHTHistoryTypeId,ActivityHTHistoryClearType,IsActiveHistory,ActHTIsDefaultHistory," +
                "ActivityHTHistoryTypeGroupId,IsActHTCustomHistory,ActHTIsUserRecordable",
                "Site Visit,101," + typeGuid + ",Visit a site,1," + historyGuid + ",Site Visit Held,Visited,201,PendingWithAssociation,1,1,0,1,1");

            Run("ImportDataActivityTypes");

            ActFramework actfm = LogOn();
            Assert.Equal("Urgent", actfm.Activities.GetActivityPriorities(false).Single(p => p.ActivityPriorityGuid == urgent).Name);
            return actfm.Activities.GetActivityType("Site Visit");
        }

        /// <summary>A type without an icon file of its own gets the program's default icon.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnActivityTypeIsCreatedWithItsIconAndHistoryTypeAndMapped(bool withIcon)
        {
            Guid typeGuid = Guid.NewGuid(), historyGuid = Guid.NewGuid();
            ActivityType siteVisit = ImportSiteVisit(typeGuid, historyGuid, withIcon);

            Assert.Equal("Visit a site", siteVisit.Description);
            // The type's own icon file, else the default.
            Assert.Equal(withIcon, ((Bitmap)siteVisit.Icon).GetPixel(0, 0).ToArgb() == Color.Red.ToArgb());
            HistoryType held = LogOn().Histories.GetHistoryType("Site Visit Held");
            Assert.Equal("Visited", held.Description);
            // The maps name their columns.
            Dictionary<string, string> type = Read("HistoryTypes.CSV").Single();
            Assert.Equal(typeGuid.ToString(), type["ActivityTypeGuid"]);
            Assert.Equal(siteVisit.ActivityTypeGuid.ToString(), type["NewActivityTypeGuid"]);
            Assert.Equal(siteVisit.ActivityTypeId.ToString(), type["NewActivityTypeID"]);
            // The history map links the old history Guid to the new history type ID.
            Dictionary<string, string> history = Read("HistoryTypesState.CSV").Single();
            Assert.Equal(historyGuid.ToString(), history["ActivityHistoryTypeGuid"]);
            Assert.Equal(held.HistoryTypeId.ToString(), history["NewHistoryTypeID"]);
        }

        // Products

        [Fact]
        public void ProductsAreAddedToTheProductListUnlessPresent()
        {
            // Widget appears twice, with different item numbers, and Gadget appears once.
            Write("Products.csv", "Name,ItemNumber,Cost,Price", "Widget,W-1,2.50,4.00", "Widget,W-2,1,1", "Gadget,G-1,10,25");

            Run("ImportDataProducts");

            CustomEntityManager<OpportunityProduct> list = (CustomEntityManager<OpportunityProduct>)LogOn().Products.GetManager();
            OpportunityProduct[] products = list.GetCustomEntities(null).ToArray();
            // Only one Widget is added, and file order is kept.
            Assert.Equal(new[] { "Widget", "Gadget" }, products.Select(p => p.Fields["Name", FieldNameType.InternalName]));
            // The first Widget row's item number and price are the ones stored, with the price
            // read back as a decimal.
            Assert.Equal("W-1", products[0].Fields["Item Number", FieldNameType.InternalName]);
            Assert.Equal(4.00m, products[0].Fields["Price", FieldNameType.InternalName]);
        }
    }
}
