/*
 * Tests the entity imports end to end: a test writes an export folder of CSV files, runs a
 * MainForm builder (through MainForm.Build, or by constructing the form and calling the builder by
 * name after setting its controls), then logs on to the test database again to read what was
 * stored. ExportFolder writes the smallest file set the contacts import reads, and ImportAllTests
 * reuses it. Package builds the ImportPackage that the FieldMapping and MergeCriteria dialogs
 * take. Imported keeps only contacts with a SOURCE_ID value, and the tests find each record by
 * comparing that value with the Ann and Bob GUIDs. The last test calls Parser.SetRecordValue
 * directly, with no files or database.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using DevExpress.XtraEditors;
using Act.Framework.Database;
using DataStreams.Csv;
using EVLEVAN.DataBoss;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// The contacts, groups, companies, opportunities and product services imports through the
    /// Main form's builders (ImportDataContacts …) on an export folder made by the test, into the
    /// CRM stand-in; the mapping and merge dialogs and the field creation they use.
    /// </summary>
    public class EntityImportTests
    {
        /// <summary>
        /// Source IDs of the two exported rows. Being static, they are shared by every folder
        /// written in one test run. Guid.ToString gives the 36-character hyphenated form, which is
        /// the text the tests compare SOURCE_ID against.
        /// </summary>
        private static readonly Guid Ann = Guid.NewGuid(), Bob = Guid.NewGuid();

        /// <summary>An export folder (ending with a separator, as the folder picker gives it) with two contacts.</summary>
        internal static string ExportFolder(string email1 = "ann@example.com", string email2 = "bob@example.com")
        {
            // File names below are joined to this path by plain concatenation, so the trailing
            // separator is what puts them inside the folder. Without it, "CONTACTS.csv" would be
            // appended to the folder's own name.
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            // The header has 14 columns, and each row fills 14 cells. ACT_CONTACT_ID is left
            // empty, and the ID-matching test later writes an existing record's ID into Ann's row.
            // CREATE_DATE gives the 2020-03-04 and 2019-01-02 dates asserted later. Bob's row has
            // no middle name and no edit date, and his last name contains an apostrophe.
            File.WriteAllText(folder + "CONTACTS.csv",
                "UID_CONTACTS,ACT_CONTACT_ID,RECORD_STATUS,IS_USER,FIRST_NAME,MIDDLE_NAME,LAST_NAME,NAME_PREFIX,NAME_SUFFIX,E-mail,CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID\r\n" +
                Ann + ",,Active,0,Ann,B,Smith,,," + email1 + ",,2020-03-04 12:00:00,2021-05-06 12:00:00,\r\n" +
                Bob + ",,Active,0,Bob,,O'Neil,,," + email2 + ",,2019-01-02 12:00:00,,\r\n");
            // ADDRESSES and PHONES hold only their header rows, so the import finds the files but
            // gets no address or phone data from them.
            File.WriteAllText(folder + "ADDRESSES.csv", "CONTACT_UID,COMPANY_UID,GROUP_UID,ADDRESS_TYPE,LINE1,LINE2,LINE3,CITY,STATE,POSTAL_CODE,COUNTRY\r\n");
            File.WriteAllText(folder + "PHONES.csv", "CONTACT_UID,COMPANY_UID,GROUP_UID,PHONE_TYPE,NUMBER,EXTENSION,DESCRIPTION,COUNTRY_CODE,MASK\r\n");
            // Four mapping files, each holding only the MappingKey,DestIDValue header, so none of
            // them maps any source ID.
            foreach (string map in new[] { "UserTeamsSourceUIDs.csv", "AccountTeamsSourceID.csv", "OpprotunityProcessIDsSourceUIDs.csv", "OpprotunitySatgeIDsSource.csv" })
                File.WriteAllText(folder + map, "MappingKey,DestIDValue\r\n");
            // The contact access-level and accessor files likewise contain a header and no rows.
            File.WriteAllText(folder + "ContactsAccessLevelSourceIDs.csv", "CONTACT_ID,ACCESS_LEVEL\r\n");
            File.WriteAllText(folder + "ContactsEntityAccessorsSourceUIDs.csv", "CONTACT_ID,ACCESSOR_ID\r\n");
            return folder;
        }

        /// <summary>The package ImportDataContacts builds from the form, with "don't match IDs" unticked.</summary>
        private static ImportPackage Package(string folder, string pad) => new ImportPackage
        {
            EntityType = RecordType.Contact,
            CSVFileLocation = folder,
            DestDatabase = pad,
            DestUsername = "Chris",
            DestPassword = "",
            SourceDBTag = "",
            IsMatchID = true,
        };

        /// <summary>
        /// A null field value becomes "" through ??, so ToString never runs on null. Contacts that
        /// were not created from an export row carry no SOURCE_ID and are left out.
        /// </summary>
        private static Contact[] Imported(ActFramework act) =>
            act.Contacts.GetContacts(null).Cast<Contact>().Where(c => (c.Fields["SOURCE_ID", FieldNameType.Alias] ?? "").ToString() != "").ToArray();

        /// <summary>
        /// Runs the contacts builder once, then checks names, created dates, the SOURCE_ID field's
        /// length, the lock state and the log file.
        /// </summary>
        [Fact]
        public void ContactsImportWithoutMappingCreatesTheContactsWithNamesDatesAndSourceId()
        {
            string folder = ExportFolder();
            string pad = TestPad.Make(folder);

            // An automatic run (no mapping dialog), as the full import runs it.
            MainForm.Build(folder, pad, "ImportDataContacts", true, false);

            // A fresh log-on after the run, so the assertions read what the import saved.
            ActFramework act = TestPad.LogOn(pad);
            Contact[] contacts = Imported(act);
            Assert.Equal(2, contacts.Length);
            // Single fails on zero matches or on more than one, so this also shows that Ann's row
            // was imported exactly once.
            Contact ann = contacts.Single(c => (string)c.Fields["SOURCE_ID", FieldNameType.Alias] == Ann.ToString());
            Assert.Equal("Ann", ann.Fields["First Name", FieldNameType.DisplayName]);
            Assert.Equal("B", ann.Fields["Middle Name", FieldNameType.DisplayName]);
            Assert.Equal("Smith", ann.Fields["Last Name", FieldNameType.DisplayName]);
            // Only the date part is compared, so the 12:00:00 time in the file does not affect the
            // result.
            Assert.Equal(new DateTime(2020, 3, 4), ann.Created.Date);
            Contact bob = contacts.Single(c => (string)c.Fields["SOURCE_ID", FieldNameType.Alias] == Bob.ToString());
            Assert.Equal("O'Neil", bob.Fields["Last Name", FieldNameType.DisplayName]);
            Assert.Equal(new DateTime(2019, 1, 2), bob.Created.Date);
            // The SOURCE_ID field it adds holds a GUID; the lock is released and the log is in the import folder.
            FieldDescriptor sourceId = act.Fields.GetFields(RecordType.Contact).Cast<FieldDescriptor>().Single(f => f.Alias == "SOURCE_ID");
            // 36 is the length of a GUID in its hyphenated form: 32 hex digits plus 4 hyphens.
            Assert.Equal(36, ((LengthAttribute)sourceId.Attributes[FieldProperty.Length]).Length);
            // None means the lock taken for the import was removed when the run ended.
            Assert.Equal(DatabaseLockType.None, act.Database.RetrieveDatabaseLockInfo().LockType);
            // The log is named after the entity's file, CONTACTS, with a fixed suffix, and is
            // written into the import folder.
            Assert.True(File.Exists(folder + "CONTACTS - Before Starting the Import.log"));
        }

        /// <summary>
        /// dontMatch=false expects Ann's row to overwrite the existing record found by its ID.
        /// dontMatch=true expects that record to keep its value.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ARowCarryingARecordsIdUpdatesItUnlessTheFormSaysNotToMatchById(bool dontMatch)
        {
            string folder = ExportFolder();
            string pad = TestPad.Make(folder);
            ActFramework act = TestPad.LogOn(pad);
            Contact existing = act.Contacts.CreateContact();
            existing.Fields["First Name", FieldNameType.DisplayName] = "Old";
            existing.Update();
            // Replaces Ann's GUID followed by the empty ACT_CONTACT_ID cell with her GUID followed
            // by the new record's ID. This gives the row the destination ID that the import can
            // match on.
            File.WriteAllText(folder + "CONTACTS.csv", File.ReadAllText(folder + "CONTACTS.csv").Replace(Ann + ",,", Ann + "," + existing.ID + ","));

            // The form is built directly, not through Build, so checkDontIDMatch can be set before
            // the builder is called.
            using (MainForm main = new MainForm(folder, pad))
            {
                main.Check("checkDontIDMatch", dontMatch);
                main.Call("ImportDataContacts", true, false);
            }

            Contact stored = TestPad.LogOn(pad).Contacts.GetContactsByID(null, new[] { existing.ID })[0];
            // Matching by ID turns "Old" into "Ann". With the box ticked, the record is left as
            // "Old".
            Assert.Equal(dontMatch ? "Old" : "Ann", stored.Fields["First Name", FieldNameType.DisplayName]);
        }

        [Fact]
        public void WhenTheSourceIdFieldCannotBeAddedTheLockIsStillReleased()
        {
            string folder = ExportFolder();
            string pad = TestPad.Make(folder);
            // A field already named SOURCE_ID under another alias: the import does not find it by
            // its alias, and adding it again fails.
            ActFramework act = TestPad.LogOn(pad);
            // The conflicting field is saved inside a lock/unlock pair that uses the Import lock
            // reason.
            act.Database.LockDatabase(DatabaseLockReason.Import);
            // The field's name is SOURCE_ID, but its alias is OLD_SOURCE.
            act.Fields.Save(new FieldDescriptor("SOURCE_ID", RecordType.Contact, FieldDataType.Character) { Alias = "OLD_SOURCE" });
            act.Database.UnlockDatabase();
            act.LogOff();

            // The rows then stop on the missing SOURCE_ID; that is not what this test is about.
            Record.Exception(() => MainForm.Build(folder, pad, "ImportDataContacts", true, false));

            act = TestPad.LogOn(pad);
            // Even though the run failed, no lock is left on the database.
            Assert.Equal(DatabaseLockType.None, act.Database.RetrieveDatabaseLockInfo().LockType);
            // No field carries the SOURCE_ID alias afterwards, which shows that adding the field
            // did fail.
            Assert.DoesNotContain(act.Fields.GetFields(RecordType.Contact).Cast<FieldDescriptor>(), f => f.Alias == "SOURCE_ID");
        }

        /// <summary>
        /// Case one matches on email with Equals. Case two first names website, then email with
        /// Contains, and gives Ann the shorter ann@example address in the second run.
        /// </summary>
        [Theory]
        [InlineData("email", "", "Equals", "ann@example.com")]
        // The first match row names a field the file does not fill; the second matches the e-mail
        // with its own match type, Contains.
        [InlineData("website", "email", "Contains", "ann@example")]
        public void SecondRunWithMergeSettingsFromTheDialogMatchesTheContactsOnTheirEmail(string match1, string match2, string type2, string annEmail)
        {
            string folder = ExportFolder();
            string pad = TestPad.Make(folder);
            ImportPackage package = Package(folder, pad);
            // The mapping dialog maps the E-mail column by its name and saves the map the import
            // reads (the form's own mapping step names its map by a hidden string); the merge
            // dialog saves the merge settings: match on the e-mail alias.
            ActFramework act = TestPad.LogOn(pad);
            package.MapFile = "ContactsMap.map";
            // The queued Click("Save") answers the mapping dialog, and the dialog must close with
            // OK for the test to go on.
            using (new Dialogs(Dialogs.Click("Save")))
            using (FieldMapping mapping = new FieldMapping(act, package))
                Assert.Equal(DialogResult.OK, mapping.ShowDialog());
            using (new Dialogs(Dialogs.Then(f =>
                {
                    // The merge dialog has exactly one RadioGroup, and its second option is
                    // chosen.
                    Dialogs.AllControls(f).OfType<RadioGroup>().Single().SelectedIndex = 1;
                    // Rows whose field name is empty are dropped, so case one sets only
                    // comboMatch1.
                    foreach (var row in new[] { ("comboMatch1", match1), ("comboMatch2", match2) }.Where(r => r.Item2 != ""))
                    {
                        ComboBoxEdit match = (ComboBoxEdit)Dialogs.AllControls(f).Single(c => c.Name == row.Item1);
                        // Selects the combo item whose text equals the alias. Single fails if the
                        // combo has no such item or has more than one.
                        match.SelectedItem = match.Properties.Items.Cast<object>().Single(i => i.ToString() == row.Item2);
                    }
                    ((ComboBoxEdit)Dialogs.AllControls(f).Single(c => c.Name == "comboMatchType2")).SelectedItem = type2;
                }, Dialogs.Click("OK"))))
            using (MergeCriteria merge = new MergeCriteria(act, package))
                Assert.Equal(DialogResult.OK, merge.ShowDialog());
            act.LogOff();

            // The second run finds both contacts by their e-mail, with new names (and Ann's given
            // e-mail) in the file.
            using (MainForm main = new MainForm(folder, pad))
            {
                // The first run imports both contacts with their original GUIDs.
                main.Call("ImportDataContacts", true, false);
                File.WriteAllText(folder + "CONTACTS.csv", File.ReadAllText(folder + "CONTACTS.csv").Replace(Ann.ToString(), Guid.NewGuid().ToString()).Replace("Ann,B", "Anne,B").Replace("ann@example.com", annEmail));
                main.Call("ImportDataContacts", true, false);
            }

            Contact[] contacts = Imported(TestPad.LogOn(pad));
            // Still two contacts, so the second run created no duplicates.
            Assert.Equal(2, contacts.Length);
            // The contact still found by the first GUID now holds annEmail. The second run updated
            // the record it matched on e-mail and left that record's SOURCE_ID unchanged.
            Assert.Equal(annEmail, contacts.Single(c => (string)c.Fields["SOURCE_ID", FieldNameType.Alias] == Ann.ToString()).Fields["email", FieldNameType.Alias]);
        }

        /// <summary>
        /// Each case gives the entity type, its builder, its file name, the file's first three
        /// columns, the ID column of its access files, and the prefixes of those files;
        /// opportunities use Opportunities for one file and Opps for the other.
        /// </summary>
        [Theory]
        [InlineData(RecordType.Company, "ImportDataCompanies", "COMPANIES", "UID_COMPANIES,ACT_COMPANY_ID,PARENT_COMPANY_UID", "COMPANY_ID", "Companies", "Companies")]
        [InlineData(RecordType.Group, "ImportDataGroups", "GROUPS", "UID_GROUPS,ACT_GROUP_ID,PARENT_GROUP_UID", "GROUP_ID", "Groups", "Groups")]
        [InlineData(RecordType.Opportunity, "ImportDataOpportunities", "OPPORTUNITIES", "UID_OPPORTUNITIES,ACT_OPPORTUNITY_ID,PROCESS_STAGE", "OPPORTUNITY_ID", "Opportunities", "Opps")]
        [InlineData(RecordType.Product, "ImportDataProductServices", "PRODUCTS", "PRODUCT_UID,ACT_PRODUCT_ID,X", "PRODUCT_ID", "Products", "Products")]
        public void GroupCompanyOpportunityAndProductImportsCreateTheirRecords(RecordType type, string builder, string entity, string columns, string idColumn, string access, string accessors)
        {
            string folder = ExportFolder();
            string pad = TestPad.Make(folder);
            // The second record's parent is the first (for companies and groups).
            File.WriteAllText(folder + entity + ".csv", columns + ",CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID\r\n" +
                Ann + ",,,,2020-03-04 12:00:00,,\r\n" + Bob + ",," + (type == RecordType.Product ? "" : Ann.ToString()) + ",,2020-03-04 12:00:00,,\r\n");
            File.WriteAllText(folder + access + "AccessLevelSourceIDs.csv", idColumn + ",ACCESS_LEVEL\r\n");
            File.WriteAllText(folder + accessors + "EntityAccessorsSourceUIDs.csv", idColumn + ",ACCESSOR_ID\r\n");

            MainForm.Build(folder, pad, builder, true, false);

            ActFramework act = TestPad.LogOn(pad);
            // Each type is read back through its own manager; products come from
            // OpportunityProductManager.
            MutableEntity[] records = type == RecordType.Company ? act.Lookups.LookupCompaniesReplace(null).GetCompanies(null).Cast<MutableEntity>().ToArray()
                : type == RecordType.Group ? act.Lookups.LookupGroupsReplace(null).GetGroups(null).Cast<MutableEntity>().ToArray()
                : type == RecordType.Opportunity ? act.Lookups.LookupOpportunitiesReplace(null).GetOpportunities(null).Cast<MutableEntity>().ToArray()
                : act.Products.OpportunityProductManager.GetCustomEntities(null).Cast<MutableEntity>().ToArray();
            Assert.Equal(2, records.Length);
            // Both rows give 2020-03-04 as CREATE_DATE, and every record must carry that created
            // date.
            Assert.All(records, r => Assert.Equal(new DateTime(2020, 3, 4), r.Created.Date));
            // Product records are not looked up by SOURCE_ID, so their checks end here.
            if (type == RecordType.Product)
                return;
            MutableEntity first = records.Single(r => (string)r.Fields["SOURCE_ID", FieldNameType.Alias] == Ann.ToString());
            MutableEntity second = records.Single(r => (string)r.Fields["SOURCE_ID", FieldNameType.Alias] == Bob.ToString());
            // The parent's ID must be the new ID of the record made from Ann's row, so the source
            // GUID in PARENT_COMPANY_UID was translated.
            if (type == RecordType.Company)
                Assert.Equal(first.ID, ((Act.Framework.Companies.Company)second).ParentCompany.ID);
            if (type == RecordType.Group)
                Assert.Equal(first.ID, ((Act.Framework.Groups.Group)second).ParentGroup.ID);
        }

        [Fact]
        public void MappingDialogCreatesTheUnmappedFieldsWithItsPrefixAndMapsThem()
        {
            // A contacts file with two columns: E-mail and a "Shoe size" column that no existing
            // field matches.
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            File.WriteAllText(folder + "CONTACTS.csv", "E-mail,Shoe size\r\nann@example.com,7\r\n");
            string pad = TestPad.Make(folder);
            ActFramework act = TestPad.LogOn(pad);
            ImportPackage package = Package(folder, pad);
            package.MapFile = "ContactsMap.map";

            // The queued Yes answers the confirmation shown by the create-fields handler.
            using (FieldMapping mapping = new FieldMapping(act, package))
            using (new Dialogs(Dialogs.Result(DialogResult.Yes)))
            {
                ((Control)typeof(FieldMapping).GetField("textFieldPrefix", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mapping)).Text = "imp";
                // The private click handler is invoked as a click would invoke it, with a null
                // sender and EventArgs.Empty.
                typeof(FieldMapping).GetMethod("buttonCreateRemainingFields_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mapping, new object[] { null, EventArgs.Empty });
            }

            // The new field's display name is prefix + "_" + column: "imp" + "_" + "Shoe size"
            // gives "imp_Shoe size".
            Assert.Contains(act.Contacts.GetContactFieldDescriptors(), d => d.DisplayName == "imp_Shoe size");
            // The saved map's row for the column names the created field.
            Assert.Contains("Shoe size,Shoe size,,,,,,imp_Shoe size,", File.ReadAllText(folder + "ContactsMap.map"));
        }

        [Fact]
        public void MappingDialogSortedByNameCreatesAndErasesTheFocusedRow()
        {
            string folder = TestFolder.Make() + Path.DirectorySeparatorChar;
            File.WriteAllText(folder + "CONTACTS.csv", "E-mail,Shoe size\r\nann@example.com,7\r\n");
            string pad = TestPad.Make(folder);
            ActFramework act = TestPad.LogOn(pad);
            ImportPackage package = Package(folder, pad);
            package.MapFile = "ContactsMap.map";

            // Three answers are queued in order: OK, then Yes, then Yes.
            using (FieldMapping mapping = new FieldMapping(act, package))
            using (Dialogs dialogs = new Dialogs(Dialogs.Result(DialogResult.OK), Dialogs.Result(DialogResult.Yes), Dialogs.Result(DialogResult.Yes)))
            {
                // Show, not ShowDialog, keeps the form non-modal so the test can drive its grid
                // and buttons.
                mapping.Show();
                // No map is saved yet: Load saved Map says so and keeps the grid.
                Dialogs.Click("Load saved Map")(mapping);
                // Sorted Z to A, the grid shows "Shoe size" (unmapped) above "E-mail" (mapped).
                DataGridView grid = Dialogs.AllControls(mapping).OfType<DataGridView>().Single();
                // In descending order, "Shoe size" sorts before "E-mail", so row 0 is Shoe size
                // and row 1 is E-mail.
                grid.Sort(grid.Columns["DisplayName"], ListSortDirection.Descending);
                // The current cell goes to row 1 and then back to row 0, leaving Shoe size as the
                // focused row when Create Field is clicked.
                grid.CurrentCell = grid["DisplayName", 1];
                grid.CurrentCell = grid["DisplayName", 0];
                Dialogs.Click("Create Field")(mapping);
                // Row 1 is E-mail in the sorted grid, so Erase Field clears E-mail's destination.
                grid.CurrentCell = grid["DisplayName", 1];
                Dialogs.Click("Erase Field")(mapping);
                Dialogs.Click("Save Current Map")(mapping);
                // Three dialogs were seen, one for each queued answer.
                Assert.Equal(3, dialogs.Seen.Count);
            }

            // Create Field names the new field after the column, with no prefix.
            Assert.Contains(act.Contacts.GetContactFieldDescriptors(), d => d.DisplayName == "Shoe size");
            DataTable map;
            using (CsvReader reader = new CsvReader(folder + "ContactsMap.map"))
                map = reader.ReadToEnd();
            // E-mail has an empty destination and Shoe size points at its new field. The rows come
            // out in the file's column order, not the grid's Z to A order.
            Assert.Equal(new[] { "E-mail|", "Shoe size|Shoe size" }, map.Rows.Cast<DataRow>().Select(r => r["DisplayName"] + "|" + r["Destination"]));
        }

        /// <summary>
        /// The type name is passed as the FieldDataType's string form. The third argument is the
        /// length and the last is the case choice.
        /// </summary>
        [Fact]
        public void ValuesAreConvertedByTheTypeNameOfTheirField()
        {
            Parser parser = new Parser();
            // One OK answer is queued, but the final assertion expects no dialog during the
            // conversions.
            using (Dialogs dialogs = new Dialogs(Dialogs.Result(DialogResult.OK)))
            {
                Assert.Equal(new DateTime(2020, 3, 4), parser.SetRecordValue("2020-03-04", FieldDataType.Date.ToString(), "", "", ""));
                Assert.Equal(42, parser.SetRecordValue("42", FieldDataType.Integer.ToString(), "", "", ""));
                Assert.Equal(true, parser.SetRecordValue("Yes", FieldDataType.YesNo.ToString(), "", "", ""));
                Assert.Equal(12.5m, parser.SetRecordValue("12.5", FieldDataType.Currency.ToString(), "", "", ""));
                // The mapping dialog's case choice, on a text field cut to its length.
                Assert.Equal("ANN SM", parser.SetRecordValue("ann smith", FieldDataType.Character.ToString(), "6", "", "Upper Case"));
                Assert.Empty(dialogs.Seen);
            }
        }
    }
}
