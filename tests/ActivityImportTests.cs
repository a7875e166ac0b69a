using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Histories;
using Act.Framework.Notes;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// Activities, cleared activities, histories and notes imported through the Main form's
    /// buttons (Main.ImportButtons.cs, and their builders in Main.EntityImports.cs), on files made here, into a CRM stand-in
    /// database that already holds the contact, company, group and opportunity they link to.
    /// </summary>
    public class ActivityImportTests
    {
        private const string PlainId = "11111111-0000-0000-0000-000000000001";
        private const string WeeklyId = "11111111-0000-0000-0000-000000000002";
        private const string OldContact = "22222222-0000-0000-0000-000000000001";
        private const string OldCompany = "22222222-0000-0000-0000-000000000002";
        private const string OldGroup = "22222222-0000-0000-0000-000000000003";
        private const string OldOpp = "22222222-0000-0000-0000-000000000004";
        private const string HistoryId = "33333333-0000-0000-0000-000000000001";
        private const string NoteId = "44444444-0000-0000-0000-000000000001";

        // Columns of the attachment and path files, as the hidden-string stand-in names them.
        internal const string AttachmentColumns = "#-1833499300,#1040011918,#-1485207151,#874997972";
        private const string PathColumns = "#1246586322,#1435611084,#299248493";

        internal const string ActivityHeader = "ID,RECURRING_RECORD,ACTIVITY_TITLE,ACTIVITY_TYPE,START_DATE,TIMESTAMP,TIMELESS,LOCATION,PRIVATE,ACTIVITY_NOTE,ALLDAYEVENT,SOURCE_ID,EXT_UNIQUE_ID,"
            + "RECURS,PERIODNUM,EVERYWEEKDAY,ONDATE,LASTOCCUR,NUMOCCUR,PERIOD,DAYNUM,RECURDSRANGE,"
            + "BIAS,DAYLIGHT BIAS,STANDARD MONTH,STANDARD DAY OF WEEK,STANDARD DAY,STANDARD HOUR,STANDARD MINUTE,STANDARD BIAS,DAYLIGHT MONTH,DAYLIGHT DAY OF WEEK,DAYLIGHT DAY,DAYLIGHT HOUR,DAYLIGHT MINUTE,"
            + "DATE_CREATED,DATE_MODIFIED,CREATED_BY_ID,ORGANIZER_ACCESSOR_ID";
        internal const string AccessorsHeader = "ID,ACTIVITY_ID,PRIORITY_ID,ALARMCLEARED_DATES,BANNER_COLOR,CLEARED_DATES,IS_ACKNOWLEDGED,IS_ALARMED,IS_BANNER,IS_BASE_RECORD,LEAD_MINUTES,STATUSEXCEPTION_DATES,STATUS_ID,CUST_NAME,TYPE";
        internal const string TimeZoneCells = "300,-60,11,0,1,2,0,0,3,0,2,2,0";

        /// <summary>An import folder and a stand-in database holding the records the files link to.</summary>
        private sealed class World
        {
            public readonly string Folder = TestFolder.Make();
            public readonly string Pad;
            public readonly Guid Contact, Company, Group, Opp;

            /// <summary>The old IDs of the contact, company, group and opportunity, each with its record here.</summary>
            public (string Old, Guid New)[] Links => new[] { (OldContact, Contact), (OldCompany, Company), (OldGroup, Group), (OldOpp, Opp) };

            public World()
            {
                Pad = TestPad.Make(Folder);
                ActFramework fm = LogOn();
                var contact = fm.Contacts.CreateContact();
                contact.FullName = "Jane Doe";
                contact.Update();
                var company = fm.Companies.CreateCompany();
                company.Name = "Acme";
                company.Update();
                var group = fm.Groups.CreateGroup();
                group.Name = "Board";
                group.Update();
                var opp = fm.Opportunities.CreateOpportunity();
                opp.Name = "Big deal";
                opp.Update();
                Contact = contact.ID;
                Company = company.ID;
                Group = group.ID;
                Opp = opp.ID;
            }

            /// <summary>The import folder as the folder picker gives it, ending with a separator.</summary>
            public string L => Folder + Path.DirectorySeparatorChar;

            public ActFramework LogOn() => TestPad.LogOn(Pad);

            /// <summary>
            /// Clicks an import button of the Main form (its handler), with the import folder and
            /// the destination filled in, "don't match IDs" and "import cleared activities" ticked.
            /// </summary>
            public void Click(string button)
            {
                using (var main = new MainForm(L, Pad))
                {
                    main.Check("checkDontIDMatch", true);
                    main.Check("checkImportClearedActivities", true);
                    main.Click(button + "_Click");
                }
            }

            public void Write(string name, params string[] lines) => TestFolder.Write(Folder, name, lines);

            public Dictionary<string, string> Map(string name, string key, string value)
            {
                string[] lines = File.ReadAllLines(Path.Combine(Folder, name));
                string[] head = lines[0].Split(',');
                return lines.Skip(1).Select(l => l.Split(',')).ToDictionary(c => c[Array.IndexOf(head, key)], c => c[Array.IndexOf(head, value)]);
            }
        }

        /// <summary>The activity files, with the links of the plain activity, its attachment and the given data rows.</summary>
        private static void WriteActivityFiles(World w, params string[] rows)
        {
            w.Write("ACTIVITIES/ACTIVITIES_USERS.csv", "OLD_ID,NEW_ID");
            w.Write("ACTIVITIES/ACTIVITIES_CONTACTS.csv", "NEW_ID,OLD_ID,ID,ACTIVITYCOLLECTION.CONTACT_ID", $",,{PlainId},{w.Contact}");
            w.Write("ACTIVITIES/ACTIVITIES_COMPANIES.csv", "OLD_ID,NEW_ID,ID,COMPANIES.COMPANY_ID", $",,{PlainId},{w.Company}");
            w.Write("ACTIVITIES/ACTIVITIES_GROUPS.csv", "OLD_ID,NEW_ID,ID,GROUP_ID", $",,{PlainId},{w.Group}");
            w.Write("ACTIVITIES/ACTIVITIES_OPPORTUNITIES.csv", "OLD_ID,NEW_ID,ID,OPPORTUNITY_ID", $",,{PlainId},{w.Opp}");
            w.Write("ACTIVITIES/ACTIVITIES_ACTIVITYCLEARED.csv", "ID,CLEARED");
            w.Write("ACTIVITIES/ACTIVITIES_ACTIVITYACCESSORS.csv", AccessorsHeader);
            w.Write("ACTIVITIES/ACTIVITIES_ATTACHMENTDATA.csv", "OLD_ID," + AttachmentColumns, $"{PlainId},,Agenda,agenda.txt,");
            w.Write("ACTIVITIES/PATH/ACTIVITIES_PATH.csv", PathColumns, "PATH,PATH," + Path.Combine(w.Folder, "files") + Path.DirectorySeparatorChar);
            w.Write("files/agenda.txt", "1. Budget");
            // The activity-type map as the activity types import writes it: old type 42 is the new type 1.
            w.Write("HistoryTypes.CSV", "ActivityTypeGuid,NewActivityTypeGuid,ActivityTypeID,NewActivityTypeID", $"{Guid.NewGuid()},{Guid.NewGuid()},42,1");
            w.Write("ACTIVITIES/ACTIVITIES_DATA.csv", new[] { ActivityHeader }.Concat(rows).ToArray());
        }

        private static string PlainRow(string id = PlainId, string type = "42", string isPrivate = "FALSE") =>
            $"{id},FALSE,Call Jane,{type},2026-01-05 10:00:00,2026-01-05 10:30:00,FALSE,Office,{isPrivate},Bring the figures,FALSE,Phone,ext-1,"
            + ",,,,,,,,," + TimeZoneCells + ",2025-12-01 08:00:00,2025-12-02 08:00:00,,";

        private const string WeeklyRow = WeeklyId + ",FALSE,Weekly review,42,2026-01-05 09:00:00,2026-01-05 10:00:00,FALSE,Room 1,FALSE,,FALSE,Web,ext-2,"
            + "Weekly,1,AllDays,2026-02-02,,1,None,0,TRUE," + TimeZoneCells + ",2025-12-01 08:00:00,2025-12-02 08:00:00,,";

        private static ActivityList Instances(ActFramework fm, string newId) => fm.Activities.GetActivityInstancesByActivityId(new[] { Guid.Parse(newId) });

        [Fact]
        public void ActivitiesImportCreatesTheActivitiesWithTheirLinksRecurrenceTypeAndAttachment()
        {
            var w = new World();
            WriteActivityFiles(w, PlainRow(), WeeklyRow);

            w.Click("buttonImportActivities");

            Dictionary<string, string> ids = w.Map("ACTIVITIES_Exported_IDs.csv", "OLD_ID", "NEW_ID");
            ActFramework fm = w.LogOn();
            Activity plain = Instances(fm, ids[PlainId]).Cast<Activity>().Single();
            Assert.Equal("Call Jane", plain.Regarding);
            Assert.Equal("Meeting", plain.Type.Name);
            Assert.Null(plain.RecurSpec);
            Assert.Equal(new[] { w.Contact }, plain.ActivityContacts.ContactIDs);
            Assert.Equal(new[] { w.Company }, plain.CompanyIDs);
            Assert.Equal(new[] { w.Group }, plain.GroupIDs);
            Assert.Equal(new[] { w.Opp }, plain.OpportunityIDs);
            Assert.Equal("Agenda", plain.Attachment.DisplayName);
            Assert.Equal("1. Budget", File.ReadAllText(plain.Attachment.Path).Trim());

            Activity[] weekly = Instances(fm, ids[WeeklyId]).Cast<Activity>().ToArray();
            Assert.Equal(ActivityRecurPeriod.Weekly, weekly[0].RecurSpec.Period);
            Assert.Equal(new[] { 5, 12, 19, 26 }, weekly.Select(a => a.OccurTime.Day));
            Assert.Empty(weekly[0].CompanyIDs);
        }

        [Fact]
        public void ActivitiesListAPrivateActivityOnlyOnceItIsSaved()
        {
            var w = new World();
            string failingId = "11111111-0000-0000-0000-000000000009";
            // Type 77 is neither mapped nor a type of the database, so that activity cannot be saved.
            WriteActivityFiles(w, PlainRow(isPrivate: "TRUE"), PlainRow(failingId, "77", "TRUE"));

            w.Click("buttonImportActivities");

            Dictionary<string, string> ids = w.Map("ACTIVITIES_Exported_IDs.csv", "OLD_ID", "NEW_ID");
            Assert.False(ids.ContainsKey(failingId));
            Assert.Equal(new[] { "ID", ids[PlainId] }, File.ReadAllLines(Path.Combine(w.Folder, "ACTIVITIES", "ACTIVITIES_PRIVACY_EXCLUSIONS.csv")));
        }

        [Fact]
        public void ClearedActivitiesImportClearsTheRecordedInstanceOfTheImportedActivity()
        {
            var w = new World();
            WriteActivityFiles(w, WeeklyRow);
            w.Click("buttonImportActivities");
            // Two dates recorded: the second instance's, and one on which no instance falls.
            w.Write("ACTIVITYACCESSORSCLEARED.csv", "UID,DATE_CLEARED", WeeklyId + ",2026-01-12 09:00:00", WeeklyId + ",2026-03-02 09:00:00");

            w.Click("buttonImportClearedActivities");

            string newId = w.Map("ACTIVITIES_Exported_IDs.csv", "OLD_ID", "NEW_ID")[WeeklyId];
            Assert.Equal(new[] { false, true, false, false }, Instances(w.LogOn(), newId).Cast<Activity>().Select(a => a.IsCleared));
        }

        private static void WriteHistoryFiles(World w, string isPrivate = "FALSE", bool linked = true)
        {
            foreach (string map in new[] { "UserTeams", "ACTIVITIES" })
                w.Write(map + "SourceUIDs.csv", "MappingKey,DestIDValue");
            string row = linked ? HistoryId : Guid.NewGuid().ToString();
            string[] maps = { "CONTACTS", "COMPANIES", "GROUPS", "OPPORTUNITIES" }, links = { "Contact", "Company", "Group", "Opp" };
            for (int i = 0; i < 4; i++)
            {
                w.Write(maps[i] + "SourceUIDs.csv", "MappingKey,DestIDValue", $"{w.Links[i].Old},{w.Links[i].New}");
                w.Write($"HISTORIES_{maps[i]}.csv", $"{links[i]}HistoryId,{links[i]}MapId", $"{row},{w.Links[i].Old}");
            }
            w.Write("HISTORIES_ATTACHMENTDATA.csv", "RecordID," + AttachmentColumns);
            w.Write("HISTORIES_DATA.csv", "RecordID,TypeId,IsPrivate,Regarding,Details,StartTime,EndTime,Timestamp,EditDate,ManageUserId,CreateUserId",
                $"{HistoryId},1,{isPrivate},Met Jane,Agreed on the budget,2026-01-05 09:00:00,2026-01-05 10:00:00,2025-12-01 08:00:00,2025-12-02 08:00:00,,");
        }

        [Fact]
        public void HistoriesImportCreatesEachHistoryOnceWithItsLinksAndMapsIt()
        {
            var w = new World();
            WriteHistoryFiles(w);

            w.Click("buttonImportHistory");

            ActFramework fm = w.LogOn();
            History history = fm.Histories.GetHistories(w.Contact).Cast<History>().Single();
            Assert.Equal("Met Jane", history.Regarding);
            Assert.Equal("Meeting Held", history.HistoryType.Name);
            Assert.Equal(new DateTime(2026, 1, 5, 9, 0, 0), history.StartTime);
            Assert.Equal(new[] { w.Company }, history.CompanyList.Cast<Act.Framework.Companies.Company>().Select(c => c.ID));
            Assert.Equal(new[] { w.Group }, history.GroupList.Cast<Act.Framework.Groups.Group>().Select(c => c.ID));
            Assert.Equal(new[] { w.Opp }, history.OpportunityList.Cast<Act.Framework.Opportunities.Opportunity>().Select(c => c.ID));
            Assert.Equal(new[] { "RecordID,HistoryID", HistoryId + "," + history.ID }, File.ReadAllLines(Path.Combine(w.Folder, "HISTORIES_Exported_IDs.csv")));
        }

        [Fact]
        public void HistoriesListAPrivateHistoryByTheIdItIsSavedUnder()
        {
            var w = new World();
            WriteHistoryFiles(w, "TRUE");

            w.Click("buttonImportHistory");

            // The ID is listed before the history is saved: the one it was created with.
            string saved = File.ReadAllLines(Path.Combine(w.Folder, "HISTORIES_Exported_IDs.csv"))[1].Split(',')[1];
            Assert.Equal(new[] { "ID", saved }, File.ReadAllLines(Path.Combine(w.Folder, "HistoryPrivateData.csv")));
        }

        private static void WriteNoteFiles(World w, string isPrivate = "FALSE", bool linked = true)
        {
            w.Write("ACT_USER_NUMBERS.TXT", "OLD_ID,NEW_ID");
            string note = linked ? NoteId : Guid.NewGuid().ToString();
            string[] maps = { "CONT", "COMP", "GRP", "OPP" }, notes = { "CONTNOTES", "COMPN", "GRPN", "OPPN" };
            for (int i = 0; i < 4; i++)
            {
                w.Write($"ACT_{maps[i]}_NUMBERS.TXT", "OLD_ID,NEW_ID", $"{w.Links[i].Old},{w.Links[i].New}");
                w.Write($"ACT_{notes[i]}_NUMBERS.TXT", "NOTE_ID,ENTITY_ID", $"{note},{w.Links[i].Old}");
            }
            w.Write("ACT_ATTACHMENT_DATA.TXT", "NOTE_ID," + AttachmentColumns);
            w.Write("ACT_NOTES.TXT", "NOT_GUID,DOCUMENT,PLAIN_TEXT_BUFF,PRIVATE,DISPLAY_DATE,USER_GUID,CREATE_USER_GUID,EDIT_USER_GUID,CREATE_DATE,EDIT_DATE",
                $"{NoteId},\"Jane prefers mornings, not afternoons\",Jane prefers mornings,{isPrivate},2026-01-06 08:00:00,,,,2025-12-01 08:00:00,2025-12-02 08:00:00");
        }

        [Fact]
        public void NotesImportCreatesTheNoteWithItsLinksAndMapsIt()
        {
            var w = new World();
            WriteNoteFiles(w);

            w.Click("buttonImportNotes");

            ActFramework fm = w.LogOn();
            Note note = fm.Notes.GetNotes(w.Contact).Cast<Note>().Single();
            Assert.Equal("Jane prefers mornings, not afternoons", note.NoteText);
            Assert.Equal(new DateTime(2026, 1, 6, 8, 0, 0), note.DisplayDate);
            Assert.Equal(new[] { w.Company }, note.CompanyList.Cast<Act.Framework.Companies.Company>().Select(c => c.ID));
            Assert.Equal(new[] { w.Group }, note.GroupList.Cast<Act.Framework.Groups.Group>().Select(c => c.ID));
            Assert.Equal(new[] { w.Opp }, note.OpportunityList.Cast<Act.Framework.Opportunities.Opportunity>().Select(c => c.ID));
            Assert.Equal(new[] { "OLD_ID,NEW_ID", NoteId + "," + note.ID }, File.ReadAllLines(Path.Combine(w.Folder, "NOTES.TXT")));
            // The log is closed at the end, so it can be opened alone.
            using (new FileStream(Path.Combine(w.Folder, "dataBossLog.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void NotesListAPrivateNoteOnlyOnceItIsSaved()
        {
            var w = new World();
            // With no links the note cannot be saved.
            WriteNoteFiles(w, "TRUE", linked: false);

            w.Click("buttonImportNotes");

            Assert.Equal(new[] { "NOT_ID" }, File.ReadAllLines(Path.Combine(w.Folder, "PRIVATE_FIELDS.TXT")));
            Assert.Equal(new[] { "OLD_ID,NEW_ID" }, File.ReadAllLines(Path.Combine(w.Folder, "NOTES.TXT")));
        }

        [Fact]
        public void AnAttachmentWhoseFileIsMissingIsReportedByItsPath()
        {
            var w = new World();
            var data = new AttachmentData { Filename = "missing.txt", DisplayName = "Missing" };
            ActFramework fm = w.LogOn();

            string message = Attachments.AddAttachment(fm, data, fm.Activities.CreateActivity(), w.L, w.L + "alt" + Path.DirectorySeparatorChar);

            Assert.Equal(w.L + "missing.txt", message);
        }
    }
}
