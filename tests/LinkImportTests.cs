/*
 * Tests the link imports, which tie existing records together. Each test first creates the
 * destination records through the framework, then writes translation files that map fresh source
 * IDs to those records' IDs, along with the link rows that use the source IDs. It then runs one
 * MainForm builder through Run and reads the result back through the same log-on. The folder, pad
 * and log-on are instance fields set up in the constructor; xUnit creates a new instance for each
 * test, so no two tests share a database. SecondaryFiles and Secondaries serve the two
 * secondary-contact tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Act.Framework;
using Act.Framework.Associations;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// The link imports (company and group membership, opportunity associations and status,
    /// secondary contacts, relationships, custom tables, layouts) through the Main form's builders,
    /// on files made here, against a stand-in CRM database whose records the test made first.
    /// </summary>
    public class LinkImportTests
    {
        /// <summary>
        /// No trailing separator is added here; the tests read files back with Path.Combine.
        /// </summary>
        private readonly string folder = TestFolder.Make();
        private readonly string pad;
        /// <summary>
        /// Kept for the whole test, both to create the records and to read them back after a
        /// builder runs.
        /// </summary>
        private readonly ActFramework act;

        public LinkImportTests()
        {
            pad = TestPad.Make(folder);
            act = TestPad.LogOn(pad);
        }

        /// <summary>Runs one of the Main form's builders (ImportDataCompanyMembership …) by hand.</summary>
        private void Run(string builder) => MainForm.Build(folder, pad, builder, false);

        private void Write(string name, params string[] lines) => TestFolder.Write(folder, name, lines);

        /// <summary>
        /// Update saves the contact, so its ID is the stored ID that goes into the translation
        /// files.
        /// </summary>
        private Contact NewContact(string name)
        {
            Contact c = act.Contacts.CreateContact();
            c.FullName = name;
            c.Update();
            return c;
        }

        private Opportunity NewOpportunity(string name)
        {
            Opportunity o = act.Opportunities.CreateOpportunity();
            o.Name = name;
            o.Update();
            return o;
        }

        /// <summary>
        /// A fresh GUID string used as a source-side ID.
        /// </summary>
        private static string NewId() => Guid.NewGuid().ToString();

        [Fact]
        public void CompanyMembershipAddsTheMembersAndLinksTheContacts()
        {
            Contact c1 = NewContact("Ann"), c2 = NewContact("Bob"), c3 = NewContact("Cid");
            Company co = act.Companies.CreateCompany();
            co.Name = "Acme";
            co.Update();
            string o1 = NewId(), o2 = NewId(), o3 = NewId(), oCo = NewId();
            // Maps each contact's source ID to its destination ID.
            Write("CONTACTS.xml", "CONTACT_ID,DB_UID", o1 + "," + c1.ID, o2 + "," + c2.ID, o3 + "," + c3.ID);
            Write("COMPANIES.xml", "COMPANY_ID,DB_UID", oCo + "," + co.ID);
            // Ann and Bob join the company through member rows. Cid joins through the
            // COMPANY_QUERY row below.
            Write("ProjectMember_CompanyContact.xml", "COMPANY_ID,CONTACT_ID", oCo + "," + o1, oCo + "," + o2);
            Write("COMPANY_QUERY.CSV", "ProjectMemberCompanyContactKey,COMPANY_ID", o3 + "," + oCo);
            // The criteria file has a header and no rows.
            Write("QUERY.CSV", "COMPANIES_ID");

            Run("ImportDataCompanyMembership");

            // The contact added through COMPANY_QUERY has the company as its CompanyID.
            Assert.Equal(co.ID, act.Contacts.GetContactsByID(null, new[] { c3.ID })[0].CompanyID);
            // Both sides are ordered by GUID, so the order of the company's contacts does not
            // matter.
            Assert.Equal(new[] { c1.ID, c2.ID, c3.ID }.OrderBy(g => g),
                act.Contacts.GetContactsOfCompany(act.Companies.GetCompaniesByID(null, new[] { co.ID })[0]).ToArray().Select(c => c.ID).OrderBy(g => g));
        }

        [Fact]
        public void CriteriaSortByOrdinalAsANumber()
        {
            // CompanyMembership sorts a company's criteria this way before setting them.
            List<Query> queries = new List<Query> { new Query { ORDINAL = 10 }, new Query { ORDINAL = 2 } };
            // Sorting as numbers gives 2 before 10. A text sort would put "10" before "2".
            queries.Sort();
            Assert.Equal(new[] { 2, 10 }, queries.Select(q => q.ORDINAL));
        }

        [Fact]
        public void GroupMembershipMakesTheContactsStaticMembers()
        {
            Contact c1 = NewContact("Ann"), c2 = NewContact("Bob");
            // A third contact that no row names; it must not end up in the group.
            NewContact("Cid");
            Group g = act.Groups.CreateGroup();
            g.Name = "Club";
            g.Update();
            string o1 = NewId(), o2 = NewId(), oG = NewId();
            // Maps each contact's source ID to its destination ID.
            Write("ContactDataStandardFields.CSV", "Contact ID,UID", o1 + "," + c1.ID, o2 + "," + c2.ID);
            // Maps the group's source ID to the destination group.
            Write("Group Admin.csv", "ID,Group ID", oG + "," + g.ID);
            Write("Group Export.csv", "GroupName,Contact Name", oG + "," + o1, oG + "," + o2);
            // A criteria row (its columns named by hidden strings: their stand-ins' texts) whose
            // contact field the database lacks sets no criteria on the group.
            Write("Group Criteria.csv", "GroupName\t#210\t#216\t#192\t#193\t#194\t#197", oG + "\t1\t1\tContact\t#198\t#195_X\tNo Such Field");

            Run("ImportDataGroupMembership");

            Group stored = act.Groups.GetGroupsByID(null, new[] { g.ID })[0];
            // Only the two contacts named in Group Export.csv are members.
            Assert.Equal(new[] { c1.ID, c2.ID }.OrderBy(x => x),
                act.Contacts.GetContactsOfGroup(stored).ToArray().Select(c => c.ID).OrderBy(x => x));
            Assert.Null(stored.Criteria);
        }

        [Fact]
        public void OpportunityAssociationsLinkContactsCompaniesAndGroups()
        {
            Contact c = NewContact("Ann");
            Company co = act.Companies.CreateCompany();
            co.Update();
            Group g = act.Groups.CreateGroup();
            g.Update();
            Opportunity opp = NewOpportunity("Deal");
            string oC = NewId(), oCo = NewId(), oG = NewId(), oOpp = NewId();
            // The contacts map's value column is CONTACTID, as its siblings name theirs.
            Write("ContactsExport.CSV", "ACT!UID,CONTACTID", oC + "," + c.ID);
            Write("CompaniesExport.CSV", "ACT!UID,COMPANYID", oCo + "," + co.ID);
            Write("GroupsExport.CSV", "ACT!UID,GROUPID", oG + "," + g.ID);
            Write("OpportunitiesExport.CSV", "ACT!UID,OPPORTUNITYID", oOpp + "," + opp.ID);
            // The association rows refer to both sides by their source IDs.
            Write("OpportunityContactsExport.CSV", "OPPORTUNITYID,CONTACTID", oOpp + "," + oC);
            Write("OpportunityCompaniesExport.CSV", "OPPORTUNITYID,COMPANYID", oOpp + "," + oCo);
            Write("OpportunityGroupsExport.CSV", "OPPORTUNITYID,GROUPID", oOpp + "," + oG);
            // The product files hold only headers, so no product is linked.
            Write("OpportunityProductsServicesExport.CSV", "ACT!UID,OPPORTUNITYID");
            Write("ProductServicesExport.CSV", "ACT!UID,OPPORTUNITYID");

            Run("ImportDataOppMembership");

            Opportunity stored = act.Opportunities.GetOpportunitiesByID(null, new[] { opp.ID })[0];
            Assert.Equal(new[] { c.ID }, stored.ContactIDs);
            Assert.Equal(new[] { co.ID }, stored.CompanyIDs);
            Assert.Equal(new[] { g.ID }, stored.GroupIDs);
        }

        /// <summary>
        /// Seven columns: the source ID, the destination ID, the status, three dates and the
        /// stage's source ID.
        /// </summary>
        private const string StatusHeader = "Opportunity ID,Opportunity Number,Status,Opp Open Date,Est Close Date,Close Date,Process Stage";

        [Fact]
        public void OpportunityStatusSetsStatusDatesAndTheStageNamed()
        {
            // A process named Sales with two stages, so the stage name in OppStages.csv has a
            // stage to match.
            act.StageManager.CreateProcess("Sales", "", ProcessStatus.Active,
                new[] { new StageInfo { Name = "Lead", Ordinal = 1 }, new StageInfo { Name = "Proposal", Ordinal = 2 } });
            Opportunity opp = NewOpportunity("Deal");
            string oOpp = NewId(), oStage = NewId();
            Write("Opportunity Status.csv", StatusHeader,
                oOpp + "," + opp.ID + ",Lost (Closed),2026-01-05,2026-02-01,2026-03-01," + oStage);
            Write("OppStages.csv", "Stage ID,Stage Full Name", oStage + ",Proposal");

            Run("ImportDataOppStatus");

            Opportunity stored = act.Opportunities.GetOpportunitiesByID(null, new[] { opp.ID })[0];
            // "Lost (Closed)" in the file becomes OpportunityStatus.ClosedLost.
            Assert.Equal(OpportunityStatus.ClosedLost, stored.Status);
            Assert.Equal(new DateTime(2026, 1, 5), stored.OpenDate);
            // The third date, Close Date, becomes ActualCloseDate. Est Close Date is not checked.
            Assert.Equal(new DateTime(2026, 3, 1), stored.ActualCloseDate);
            Assert.Equal("Proposal", stored.Stage?.Name);
        }

        /// <summary>
        /// 20 columns, and each row written by the tests below fills 20 cells.
        /// </summary>
        private const string SecondaryHeader = "secondary_id,contact_id,fullName,company,website,source,notes,GUID,title,department,salutation,phone,mobile,fax,email,address1,address2,city,state,ownerId";

        /// <summary>
        /// Writes the user and contact translation files and the links file, which ties each row's
        /// first cell to the primary's source ID. Every {P} in a row is replaced by that same
        /// source ID.
        /// </summary>
        private Contact SecondaryFiles(params string[] rows)
        {
            Contact primary = NewContact("Pat Primary");
            string oP = NewId();
            Write("userTranslationFile.csv", "oldId,newId");
            Write("contactsTranslationFile.csv", "oldId,newId", oP + "," + primary.ID);
            Write("secondaryContactsLinks.csv", new[] { "secondary_id,contact_id" }.Concat(rows.Select(r => r.Split(',')[0] + "," + oP)).ToArray());
            Write("secondaryContacts.csv", new[] { SecondaryHeader }.Concat(rows.Select(r => r.Replace("{P}", oP))).ToArray());
            return primary;
        }

        private Contact[] Secondaries() =>
            act.Contacts.GetContacts(null).ToArray().Where(c => c.ContactType == ContactType.Secondary).ToArray();

        [Fact]
        public void SecondaryContactsAreCreatedUnderTheirPrimary()
        {
            // Cell 9 is title, cell 12 phone, cell 15 email and cell 18 city.
            SecondaryFiles(NewId() + ",{P},Sam Second,,,,,,Buyer,,,555-0100,,,sam@example.com,,,Springfield,,");

            Run("ImportDataSecondaryContacts");

            Contact sam = Assert.Single(Secondaries());
            Assert.Equal("Sam Second", sam.FullName);
            Assert.Equal("Buyer", sam.Fields["title", FieldNameType.Alias]);
            Assert.Equal("Springfield", sam.Fields["city", FieldNameType.Alias]);
        }

        [Fact]
        public void ASecondaryContactsFieldThatFailsSkipsOnlyItsRow()
        {
            // A 100-character title for the first row. The next assertion expects this row to be
            // dropped while the second row is still imported.
            string longTitle = new string('T', 100);
            SecondaryFiles(NewId() + ",{P},Too Long,,,,,," + longTitle + ",,,,,,,,,,,",
                NewId() + ",{P},Sam Second,,,,,,Buyer,,,,,,,,,,,");

            Run("ImportDataSecondaryContacts");

            // Only the second row's contact exists, so the failing row did not stop the rows after
            // it.
            Assert.Equal("Sam Second", Assert.Single(Secondaries()).FullName);
        }

        [Fact]
        public void RelationshipsAssociateTheTwoContacts()
        {
            Contact c1 = NewContact("Ann"), c2 = NewContact("Bob");
            string o1 = NewId(), o2 = NewId();
            // Maps the contacts' source IDs to their destination IDs.
            Write("contacts.BACKUP.csv", "UID_CONTACTS,ID", o1 + "," + c1.ID, o2 + "," + c2.ID);
            // Ann is the first side and Bob the second, with the role Partner and the details
            // "Since 2020".
            Write("relationships.csv", "ID,ID2,Role,ID_ROLEGROUP,Details", o1 + "," + o2 + ",Partner,Business,Since 2020");

            Run("ImportDataRelationships");

            // Single fails if the import made no association between the two contacts or made more
            // than one.
            Association a = Assert.Single(act.Associations.GetAssociationManager(c1, c2).GetAssociations(c1.ID));
            Assert.Equal(c2.ID, a.SecondID);
            Assert.Equal("Partner", a.Fields[StandardField.RelationshipRole]);
            Assert.Equal("Since 2020", a.Fields[StandardField.Details]);
        }

        [Fact]
        public void CustomTablesCreateTheTableAndSaveEachRowOnce()
        {
            // The field list is "<table> COPY.csv", the rows are "<table>.csv"; both match TBL_USER_*.
            Write("TBL_USER_PETS COPY.csv",
                "UFIELD_ISCUSTOM,UFIELD_DATATYPE,UFIELD_PHYSICALNAME,UFIELD_FIELDNAME,UFIELD_DEFAULT,UFIELD_ISMULTILINE,UFIELD_PREDECIMAL,UFIELD_POSTDECIMAL",
                "TRUE,STRING,PET_NAME,Pet Name,,FALSE,40,0",
                "TRUE,INTEGER,PET_AGE,Pet Age,,FALSE,0,0");
            // Source IDs of the two rows; rex is also the row linked to a contact below.
            string rex = NewId(), tom = NewId();
            Write("TBL_USER_PETS.csv", "PET_ID,PET_NAME,PET_AGE", rex + ",Rex,3", tom + ",Tom,5");
            // Linking a row to its contact goes through SQL, which reaches no server here.
            string oC = NewId();
            Write("Contact.csv", "UID_ENTITY,UID_MASTER", oC + "," + NewContact("Ann").ID);
            Write("CONTACT_TBL_USER_PETS.csv", "UID_MASTER,UID_PETS", oC + "," + rex);

            Run("ImportDataCustomTables");

            CustomEntityDescriptor table = act.CustomEntities.GetCustomEntityDescriptor("TBL_USER_PETS");
            Assert.NotNull(table);
            CustomTableRecord[] rows = act.CustomEntities.GetSubEntityManager<CustomTableRecord>(table).GetCustomEntities(null).ToArray();
            Assert.Equal(new[] { "Rex", "Tom" }, rows.Select(r => r.CustomSubEntityFields["Pet Name", FieldNameType.Logical]).OrderBy(n => n));
            // The ages 3 and 5 add up to 8, so both integers were stored.
            Assert.Equal(8, rows.Sum(r => Convert.ToInt32(r.CustomSubEntityFields["Pet Age", FieldNameType.Logical])));
            // The ID map the import writes for the table, under ExceptionFiles/ContentData.
            string[] map = File.ReadAllLines(Path.Combine(folder, "ExceptionFiles", "ContentData", "TBL_USER_PETS.csv"));
            // Three lines for the two source rows.
            Assert.Equal(3, map.Length);
            // The map pairs Rex's source ID with the ID of the record that was created for him.
            Assert.Contains(rex + "," + rows.Single(r => (string)r.CustomSubEntityFields["Pet Name", FieldNameType.Logical] == "Rex").ID, map);
        }

        [Fact]
        public void CustomTablesReleaseTheLockWhenTheFieldListFails()
        {
            // A physical name given twice stops the new table after the database was locked for it.
            Write("TBL_USER_PETS COPY.csv",
                "UFIELD_ISCUSTOM,UFIELD_DATATYPE,UFIELD_PHYSICALNAME,UFIELD_FIELDNAME,UFIELD_DEFAULT,UFIELD_ISMULTILINE,UFIELD_PREDECIMAL,UFIELD_POSTDECIMAL",
                "TRUE,STRING,PET_NAME,Pet Name,,FALSE,40,0",
                "TRUE,STRING,PET_NAME,Name,,FALSE,40,0");
            Write("TBL_USER_PETS.csv", "PET_ID,PET_NAME", NewId() + ",Rex");

            Assert.Throws<ArgumentException>(() => Run("ImportDataCustomTables"));

            // The lock taken before the field list failed has been released.
            Assert.Equal(Act.Framework.Database.DatabaseLockType.None, act.Database.RetrieveDatabaseLockInfo().LockType);
        }

        /// <summary>
        /// UTF-8 text encoded as Base64, the form in which the layout file stores field references.
        /// </summary>
        private static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

        [Fact]
        public void LayoutsPointTheirFieldsAtTheDestinationColumns()
        {
            // The layouts end up in the AttyM folder under the workgroup path.
            string attyM = Path.Combine(act.SupplementalFileManager.Workgroup.Path, "AttyM");
            // One map row: table Contact, field Salutation, source column SALUT.
            Write("Atty Nb.csv", "MNTTABLE,FIELDNAME,COLUMNNAME,STATEMENT", "Contact,Salutation,SALUT,");
            // The layout refers to the field as the source table.column, Contact.SALUT.
            Write("Contact Nb.lay", "<Layout>", "    <Binary>" + B64("Contact.SALUT") + "</Binary>", "</Layout>");
            ContactFieldDescriptor salutation = act.Contacts.GetContactFieldDescriptor("Salutation", FieldNameType.Alias);

            Run("ImportDataLayouts");

            // The reference is rewritten to the destination's TableName.ColumnName for the
            // Salutation alias.
            Assert.Equal(new[] { "<Layout>", "    <Binary>" + B64(salutation.TableName + "." + salutation.ColumnName) + "</Binary>", "</Layout>" },
                File.ReadAllLines(Path.Combine(attyM, "Contact Nb.lay")));
            // The backup keeps the layout as it was read, with the source reference.
            Assert.Contains(B64("Contact.SALUT"), File.ReadAllText(Path.Combine(attyM, "Contact Nb_old.lay")));

            // A second run backs up and rewrites the layout as it now stands, not the first run's backup.
            Write("Contact Nb.lay", "<Layout>", "</Layout>");
            Run("ImportDataLayouts");
            Assert.Equal(new[] { "<Layout>", "</Layout>" }, File.ReadAllLines(Path.Combine(attyM, "Contact Nb.lay")));
            Assert.Equal(new[] { "<Layout>", "</Layout>" }, File.ReadAllLines(Path.Combine(attyM, "Contact Nb_old.lay")));
        }

        [Fact]
        public void LayoutsWithoutTheFieldMapEndBeforeAnyLayoutIsPlaced()
        {
            // No Atty Nb.csv is written, so the field map is missing.
            Write("Contact Nb.lay", "<Layout>", "    <Binary>" + B64("Contact.SALUT") + "</Binary>", "</Layout>");

            using (Dialogs dialogs = new Dialogs(Dialogs.Result(System.Windows.Forms.DialogResult.OK)))
            {
                Run("ImportDataLayouts");
                // The run reports through a single dialog that the map file cannot be loaded.
                Assert.Contains("Atty Nb.csv' cannot be loaded.", dialogs.Seen.Single());
            }

            Assert.False(File.Exists(Path.Combine(act.SupplementalFileManager.Workgroup.Path, "AttyM", "Contact Nb.lay")));
        }
    }
}
