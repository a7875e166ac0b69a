/*
 * Turns the form's import buttons and settings into import runs. Each click handler checks that
 * the export folder exists and then starts one entity's import with isAuto false. Each ImportData
 * method builds a new ImportPackage from the form's controls: the CSV location, destination
 * database and login, the record-skip options and, for most entities, source tag and ID matching.
 * It hands that package to the importer class for its entity. For contacts, groups, companies,
 * opportunities and product services, a manual run must first get an entity mapping, and the
 * import is abandoned if that step returns false.
 */
using Act.Framework;
using DevExpress.XtraEditors;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using System;

namespace EVLEVAN.DataBoss.Forms
{
	public partial class Main : XtraForm
	{
		/// <summary>
		/// Every click handler in this file uses the same guard: DoesExportFolderExist runs first,
		/// and a false result returns before any package is built. The import then runs with isAuto
		/// false, which sends the mapping-capable imports through their interactive mapping step.
		/// </summary>
		private void buttonImportActivityTypes_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataActivityTypes(false);
		}

		private void buttonImportCompanyMembership_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataCompanyMembership(false);
		}

		private void buttonImportGroupMembership_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataGroupMembership(false);
		}

		private void buttonOppMembership_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataOppMembership(false);
		}

		private void buttonOppStatus_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataOppStatus(false);
		}

		private void buttonCustomTables_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataCustomTables(false);
		}

		private void buttonLayouts_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataLayouts(false);
		}

		private void buttonFieldPicklists_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportFieldPicklists(false);
		}

		private void buttonSecondary_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataSecondaryContacts(false);
		}

		private void buttonImportRelationships_Click(object sender, EventArgs e)
		{
			if (!DoesExportFolderExist())
			{
				return;
			}
			ImportDataRelationships(false);
		}

		/// <summary>
		/// Tags the package as a Contact record type and leaves SourceDBTag and IsMatchID at
		/// whatever ImportPackage sets by default. The package carries only the location, login and
		/// skip settings into UsersTeams.Import.
		/// </summary>
		private void ImportDataUsers(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			// SpinEdit.Value is a decimal, so the cast truncates toward zero (12.7 becomes 12),
			// and a value beyond int range throws OverflowException.
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			UsersTeams usersTeams = new UsersTeams();
			usersTeams.Import(importPackage, isAuto);
		}

		/// <summary>
		/// The packages built by the mutable-entity imports differ only in EntityType and in the
		/// mapping method they call. This one passes RecordType.Contact and
		/// GetEntityMappingContact, and all of them are imported through MutableEntity.
		/// </summary>
		private void ImportDataContacts(bool isAuto, bool isDisplayMapping = false)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.SourceDBTag = textSourceDBTag.Text;
			// IsMatchID is the inverse of checkDontIDMatch: a ticked "don't match" box turns ID
			// matching off.
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			// A manual run must get a mapping before importing, while an automatic run skips
			// straight to MutableEntity with the caller's isDisplayMapping.
			if (!isAuto)
			{
				// The mapping call receives the package itself, so whatever it records there
				// travels on to MutableEntity.Import. A false result ends the method before any
				// importer is created, so no rows are touched.
				if (!GetEntityMappingContact(importPackage))
				{
					return;
				}
				// The mapping has just been handled on the manual path, so the flag is forced off
				// here. A caller's isDisplayMapping of true therefore only takes effect when
				// isAuto is true.
				isDisplayMapping = false;
			}
			MutableEntity mutableEntity = new MutableEntity();
			mutableEntity.Import(importPackage, isAuto, isDisplayMapping);
		}

		/// <summary>
		/// Same flow as the contact import, with RecordType.Group and GetEntityMappingGroup
		/// deciding whether a manual run continues.
		/// </summary>
		private void ImportDataGroups(bool isAuto, bool isDisplayMapping = false)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Group;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.SourceDBTag = textSourceDBTag.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			if (!isAuto)
			{
				if (!GetEntityMappingGroup(importPackage))
				{
					return;
				}
				isDisplayMapping = false;
			}
			MutableEntity mutableEntity = new MutableEntity();
			mutableEntity.Import(importPackage, isAuto, isDisplayMapping);
		}

		/// <summary>
		/// Same flow as the contact import, with RecordType.Company and GetEntityMappingCompany
		/// deciding whether a manual run continues.
		/// </summary>
		private void ImportDataCompanies(bool isAuto, bool isDisplayMapping = false)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Company;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.SourceDBTag = textSourceDBTag.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			if (!isAuto)
			{
				if (!GetEntityMappingCompany(importPackage))
				{
					return;
				}
				isDisplayMapping = false;
			}
			MutableEntity mutableEntity = new MutableEntity();
			mutableEntity.Import(importPackage, isAuto, isDisplayMapping);
		}

		/// <summary>
		/// Same flow as the contact import, with RecordType.Opportunity and GetEntityMappingOpp
		/// deciding whether a manual run continues.
		/// </summary>
		private void ImportDataOpportunities(bool isAuto, bool isDisplayMapping = false)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Opportunity;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.SourceDBTag = textSourceDBTag.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			if (!isAuto)
			{
				if (!GetEntityMappingOpp(importPackage))
				{
					return;
				}
				isDisplayMapping = false;
			}
			MutableEntity mutableEntity = new MutableEntity();
			mutableEntity.Import(importPackage, isAuto, isDisplayMapping);
		}

		/// <summary>
		/// Has no mapping step and sets no SourceDBTag. The importer still receives the ID-matching
		/// choice and the skip settings.
		/// </summary>
		private void ImportDataActivities(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			// The cleared-activities checkbox is passed as a separate argument rather than stored
			// in the package, so Activities.Import reads it directly at call time.
			new Activities().Import(importPackage, isAuto, checkImportClearedActivities.Checked);
		}

		/// <summary>
		/// Unlike the activity import, this one sets no IsMatchID, so ClearedActivities gets the
		/// ImportPackage default for it.
		/// </summary>
		private void ImportDataClearedActivities(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new ClearedActivities().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Carries the ID-matching choice, the skip settings and the strip-RTF/HTML option into
		/// Histories.Import. SourceDBTag is not set.
		/// </summary>
		private void ImportDataHistory(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			// IsStripRTFHTML comes from the same checkbox used by the notes import, so one tick
			// affects both history and notes runs.
			importPackage.IsStripRTFHTML = checkStripRtfHtml.Checked;
			new Histories().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Builds the same package as the history import, including the strip-RTF/HTML option, but
		/// hands it to Notes.Import.
		/// </summary>
		private void ImportDataNotes(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsStripRTFHTML = checkStripRtfHtml.Checked;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new Notes().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Tagged as RecordType.Product, like the product-services import, but it sets no
		/// SourceDBTag, does no mapping and goes to Products.Import rather than MutableEntity.
		/// </summary>
		private void ImportDataProducts(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Product;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new Products().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Mapping-gated like the contact import, with RecordType.Product and
		/// GetEntityMappingProduct. On a manual run, a false mapping result returns before
		/// MutableEntity is created.
		/// </summary>
		private void ImportDataProductServices(bool isAuto, bool isDisplayMapping = false)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Product;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.SourceDBTag = textSourceDBTag.Text;
			importPackage.IsMatchID = !checkDontIDMatch.Checked;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			if (!isAuto)
			{
				// Returning here leaves the earlier product import untouched, because each method
				// builds its own package and importer instance.
				if (!GetEntityMappingProduct(importPackage))
				{
					return;
				}
				isDisplayMapping = false;
			}
			MutableEntity mutableEntity = new MutableEntity();
			mutableEntity.Import(importPackage, isAuto, isDisplayMapping);
		}

		/// <summary>
		/// Sets only the location, login and skip settings. IsMatchID and SourceDBTag keep their
		/// ImportPackage defaults before Picklists.Import runs.
		/// </summary>
		private void ImportDataPicklists(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new Picklists().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Tagged as RecordType.Opportunity. Like the picklist import, it passes only the location,
		/// login and skip settings to Processes.Import.
		/// </summary>
		private void ImportDataProcesses(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Opportunity;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new Processes().Import(importPackage, isAuto);
		}

		/// <summary>
		/// Sets only the location, login and skip settings, with RecordType.Contact, before handing
		/// the package to Resources.Import.
		/// </summary>
		private void ImportDataResources(bool isAuto)
		{
			ImportPackage importPackage = new ImportPackage();
			importPackage.EntityType = RecordType.Contact;
			importPackage.CSVFileLocation = buttonCSVTempLocation.Text;
			importPackage.DestDatabase = textDestDatabase.Text;
			importPackage.DestUsername = textDestUsername.Text;
			importPackage.DestPassword = textDestPassword.Text;
			importPackage.IsSkipRecords = checkSkipRecords.Checked;
			importPackage.SkipRecordsCount = (int)spinRecordSkip.Value;
			new Resources().Import(importPackage, isAuto);
		}
	}
}
