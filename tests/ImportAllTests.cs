/*
 * Runs Import All from MainForm on a complete export folder. EntityImportTests.ExportFolder
 * supplies the two contacts, and WriteExport adds a user, a group, an activity, a note, the e-mail
 * and phone files, and empty files for the steps with nothing to import. A single answer delegate
 * handles each dialog according to its form type. The first test checks the created user, the
 * contact's fields, the DNC flag, the formatted phone, the group, the activity link and the note.
 * The second checks that cancelling the first dialog ends the run before the user is created.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Framework.Notes;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// Import All from the Main form, behind the licence check, on an export folder made by the
    /// test, answering its dialogs as a user would.
    /// </summary>
    public class ImportAllTests
    {
        /// <summary>
        /// OldJane is the contact's ID in the source data. ActivityId and NoteId tie the activity
        /// and note rows together across their files.
        /// </summary>
        private const string OldJane = "22222222-0000-0000-0000-000000000001";
        private const string ActivityId = "11111111-0000-0000-0000-000000000001";
        private const string NoteId = "44444444-0000-0000-0000-000000000001";
        /// <summary>
        /// Source ID of the exported group; the first test finds the group by this SOURCE_ID value.
        /// </summary>
        private static readonly Guid Board = Guid.NewGuid();

        private static void Write(string folder, string name, params string[] lines) => TestFolder.Write(folder, name, lines);

        /// <summary>
        /// The export of a database with a user, the contacts of the entity tests' export, a group,
        /// an activity and a note, whose activity and note belong to Jane, a contact the
        /// destination already has.
        /// </summary>
        private static void WriteExport(string folder, Guid jane)
        {
            // One exported user, whose logon is later passed to Users.GetUser to check that the
            // user was created or, in the cancel test, was not.
            Write(folder, "TMP_USERS.csv", "UserID,Logon,FullName,RoleID,TeamID", "55555555-0000-0000-0000-000000000001,dana,Dana Lee,,");
            Write(folder, "TMP_TEAMS.csv", "TeamID,TeamName,TeamDesc,TeamChecked");
            // Eight cells for eight columns; only the UID, the group name and CREATE_DATE are
            // filled.
            Write(folder, "GROUPS.csv", "UID_GROUPS,ACT_GROUP_ID,PARENT_GROUP_UID,Group,CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID", Board + ",,,Board,,2020-03-04 12:00:00,,");
            Write(folder, "COMPANIES.csv", "UID_COMPANIES,ACT_COMPANY_ID,PARENT_COMPANY_UID,CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID");
            Write(folder, "OPPORTUNITIES.csv", "UID_OPPORTUNITIES,ACT_OPPORTUNITY_ID,PROCESS_STAGE,CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID");
            Write(folder, "PRODUCTS.csv", "PRODUCT_UID,ACT_PRODUCT_ID,X,CREATE_USER_ID,CREATE_DATE,EDIT_DATE,RECORD_MANAGER_ID");
            // Each triple holds the access-level file prefix, the accessor file prefix and the ID
            // column. As in the entity tests, opportunities use Opps for the accessor file.
            foreach (string[] access in new[] { new[] { "Groups", "Groups", "GROUP_ID" }, new[] { "Companies", "Companies", "COMPANY_ID" },
                new[] { "Opportunities", "Opps", "OPPORTUNITY_ID" }, new[] { "Products", "Products", "PRODUCT_ID" } })
            {
                Write(folder, access[0] + "AccessLevelSourceIDs.csv", access[2] + ",ACCESS_LEVEL");
                Write(folder, access[1] + "EntityAccessorsSourceUIDs.csv", access[2] + ",ACCESSOR_ID");
            }

            Write(folder, "ACTIVITIES/ACTIVITIES_USERS.csv", "OLD_ID,NEW_ID");
            // The activity's contact cell already holds the destination ID passed in, with NEW_ID
            // and OLD_ID left empty.
            Write(folder, "ACTIVITIES/ACTIVITIES_CONTACTS.csv", "NEW_ID,OLD_ID,ID,ACTIVITYCOLLECTION.CONTACT_ID", $",,{ActivityId},{jane}");
            Write(folder, "ACTIVITIES/ACTIVITIES_COMPANIES.csv", "OLD_ID,NEW_ID,ID,COMPANIES.COMPANY_ID");
            Write(folder, "ACTIVITIES/ACTIVITIES_GROUPS.csv", "OLD_ID,NEW_ID,ID,GROUP_ID");
            Write(folder, "ACTIVITIES/ACTIVITIES_OPPORTUNITIES.csv", "OLD_ID,NEW_ID,ID,OPPORTUNITY_ID");
            Write(folder, "ACTIVITIES/ACTIVITIES_ACTIVITYCLEARED.csv", "ID,CLEARED");
            Write(folder, "ACTIVITIES/ACTIVITIES_ACTIVITYACCESSORS.csv", ActivityImportTests.AccessorsHeader);
            Write(folder, "ACTIVITIES/ACTIVITIES_ATTACHMENTDATA.csv", "OLD_ID," + ActivityImportTests.AttachmentColumns);
            Write(folder, "ACTIVITIES/ACTIVITIES_DATA.csv", ActivityImportTests.ActivityHeader,
                $"{ActivityId},FALSE,Call Jane,1,2026-01-05 10:00:00,2026-01-05 10:30:00,FALSE,Office,FALSE,,FALSE,Phone,ext-1,,,,,,,,,"
                + ActivityImportTests.TimeZoneCells + ",2025-12-01 08:00:00,2025-12-02 08:00:00,,");

            Write(folder, "ACT_USER_NUMBERS.TXT", "OLD_ID,NEW_ID");
            // Maps the source ID OldJane to the destination contact's ID.
            Write(folder, "ACT_CONT_NUMBERS.TXT", "OLD_ID,NEW_ID", $"{OldJane},{jane}");
            foreach (string map in new[] { "ACT_COMP_NUMBERS.TXT", "ACT_GRP_NUMBERS.TXT", "ACT_OPP_NUMBERS.TXT" })
                Write(folder, map, "OLD_ID,NEW_ID");
            // The note's owner is given only by its source ID OldJane, so it reaches the
            // destination contact through the mapping above.
            Write(folder, "ACT_CONTNOTES_NUMBERS.TXT", "NOTE_ID,ENTITY_ID", $"{NoteId},{OldJane}");
            foreach (string map in new[] { "ACT_COMPN_NUMBERS.TXT", "ACT_GRPN_NUMBERS.TXT", "ACT_OPPN_NUMBERS.TXT" })
                Write(folder, map, "NOTE_ID,ENTITY_ID");
            Write(folder, "ACT_ATTACHMENT_DATA.TXT", "NOTE_ID," + ActivityImportTests.AttachmentColumns);
            Write(folder, "ACT_NOTES.TXT", "NOT_GUID,DOCUMENT,PLAIN_TEXT_BUFF,PRIVATE,DISPLAY_DATE,USER_GUID,CREATE_USER_GUID,EDIT_USER_GUID,CREATE_DATE,EDIT_DATE",
                $"{NoteId},Jane prefers mornings,Jane prefers mornings,FALSE,2026-01-06 08:00:00,,,,2025-12-01 08:00:00,2025-12-02 08:00:00");

            // One e-mail row with DNC set to Yes; the test later expects ann's DNC field to read
            // True.
            Write(folder, "ImportEmails.csv", "Email,DNC", "ann@example.com,Yes");
            // The files the export leaves empty for the steps with nothing to import.
            foreach (string empty in new[] { "Input/Picklists.csv", "out.csv", "Stages.csv", "Processes.csv",
                "ActivityTypes.CSV", "ActivityTypesIcons.CSV", "ActivityPriorities.CSV", "secondaryContacts.csv", "relationships.csv", "Atty Nb.csv",
                "ACTIVITYACCESSORSCLEARED.csv", "HISTORIES_DATA.csv", "Group Export.csv", "Group Criteria.csv", "ProjectMember_CompanyContact.xml",
                "COMPANY_QUERY.CSV", "QUERY.CSV", "OpportunityContactsExport.CSV", "OpportunityCompaniesExport.CSV", "OpportunityGroupsExport.CSV",
                "OpportunityProductsServicesExport.CSV", "ProductServicesExport.CSV", "Opportunity Status.csv", "OppStages.csv", "Attachments.csv" })
                Write(folder, empty);
            // A phone row keyed by ann's e-mail, with 555-123-4567 in the Mobile column; the test
            // expects it stored as "(555) 123-4567".
            Write(folder, "temp.csv", "Alias,Type,Phone,Other,Work,Mobile,Residence", "ann@example.com,Mobile,,,,555-123-4567,");
        }

        [Fact]
        public void ImportAllRunsEveryStepAndTheLastJobsOnTheImportedRecords()
        {
            string folder = EntityImportTests.ExportFolder(), pad = TestPad.Make(folder);
            ActFramework framework = TestPad.LogOn(pad);
            // The destination contact is created before the export is written, because its ID goes
            // into the activity and mapping files.
            Contact jane = framework.Contacts.CreateContact();
            jane.FullName = "Jane Doe";
            jane.Update();
            WriteExport(folder, jane.ID);
            // The contacts map, saved before with the mapping dialog under the name the contacts
            // import reads (Import All saves its maps under hidden names).
            var package = new ImportPackage { EntityType = RecordType.Contact, CSVFileLocation = folder, MapFile = "ContactsMap.map" };
            using (new Dialogs(Dialogs.Click("Save")))
            using (var mapping = new FieldMapping(framework, package))
                mapping.ShowDialog();

            // Each mapping saved as shown, no backup, E-mail as the field of the e-mail and phone
            // files, and no SQL step at the end.
            Action<Form> answer = f =>
            {
                switch (f.GetType().Name)
                {
                    case "FieldMapping": Dialogs.Click("Save")(f); break;
                    case "ImportReady": Dialogs.Click("Import only")(f); break;
                    case "FieldPicker": MainForm.Pick("E-mail")(f); break;
                    default: f.DialogResult = DialogResult.No; break;
                }
            };
            using (var main = new MainForm(folder, pad))
            using (var dialogs = new Dialogs(Enumerable.Repeat(answer, 9).ToArray()))
            {
                // The export's IDs are not those of this database: no matching by ID.
                main.Field<CheckBox>("checkDontIDMatch").Checked = true;
                main.Click("buttonImportAll_Click");
                Assert.Equal(9, dialogs.Seen.Count);
            }

            ActFramework read = TestPad.LogOn(pad);
            Assert.NotNull(read.Users.GetUser("dana"));
            // Single fails if ann's e-mail matches no contact or more than one.
            Contact ann = read.Contacts.GetContacts(null).Cast<Contact>().Single(c => (string)c.Fields["E-mail", FieldNameType.DisplayName] == "ann@example.com");
            Assert.Equal("Smith", ann.Fields["Last Name", FieldNameType.DisplayName]);
            Assert.Equal("True", ann.Fields["DNC", FieldNameType.DisplayName].ToString());
            Assert.Equal("(555) 123-4567", ann.Fields["Mobile Phone", FieldNameType.InternalName]);
            Assert.Contains(read.Lookups.LookupGroupsReplace(null).GetGroups(null).Cast<Act.Framework.Groups.Group>(), g => (string)g.Fields["SOURCE_ID", FieldNameType.Alias] == Board.ToString());
            // Row 1 is the first row after the header, and its second cell is the activity's new
            // ID in the destination.
            string newActivity = File.ReadAllLines(Path.Combine(folder, "ACTIVITIES_Exported_IDs.csv"))[1].Split(',')[1];
            Activity activity = read.Activities.GetActivityInstancesByActivityId(new[] { Guid.Parse(newActivity) }).Cast<Activity>().Single();
            // The activity is linked to the destination contact's ID only.
            Assert.Equal(new[] { jane.ID }, activity.ActivityContacts.ContactIDs);
            // The note arrived through the OldJane mapping and is the destination contact's only
            // note.
            Assert.Equal("Jane prefers mornings", read.Notes.GetNotes(jane.ID).Cast<Note>().Single().NoteText);
        }

        [Fact]
        public void CancelInTheContactMappingStopsImportAll()
        {
            string folder = EntityImportTests.ExportFolder(), pad = TestPad.Make(folder);
            WriteExport(folder, Guid.NewGuid());

            using (var main = new MainForm(folder, pad))
            using (var dialogs = new Dialogs(Dialogs.Click("Cancel"), Dialogs.Click("Save"), Dialogs.Click("Save"), Dialogs.Click("Save"), Dialogs.Click("Save"), Dialogs.Click("Cancel")))
            {
                main.Click("buttonImportAll_Click");
                // Only one dialog was seen, so the run stopped at the cancelled mapping.
                Assert.Single(dialogs.Seen);
            }

            ActFramework read = TestPad.LogOn(pad);
            // The exported user was not created.
            Assert.Null(read.Users.GetUser("dana"));
        }
    }
}
