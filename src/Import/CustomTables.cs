/*
 * Imports user-defined tables from CSV exports into ACT! as custom sub-entities, then links the
 * new records to contacts, companies, groups and opportunities. Import logs on and loads ID maps
 * from the exported entity CSVs. For each "TBL_USER_* COPY.csv" field list, it either creates the
 * sub-entity and its fields under a database lock or reads the field list of an existing one. Each
 * row of the matching data file becomes a record, and its source and new IDs go to a side CSV.
 * That file is read back to translate IDs when association rows are inserted by direct SQL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

using DataStreams.Csv;

using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.Import
{
	/// <summary>
	/// Imports custom tables into ACT! custom sub-entities.
	/// </summary>
	class CustomTables
	{
		#region Private Vars

		/// <summary>
		/// Session opened by Import's LogOn and disposed at its end; the other methods that use it
		/// run only while it is logged on.
		/// </summary>
		private ActFramework						ACTFM;

		// Global Variables

		// Maps Entities from source database to ACT!... ID's are same.

		Hashtable		htUIDMap_USERS;

		/// <summary>
		/// Maps from source IDs to ACT! IDs, loaded from the exported entity CSVs. The association
		/// steps keep only rows whose UID_MASTER is a key here and insert the mapped value.
		/// </summary>
		Hashtable		htUIDMap_CONTACTS;
		Hashtable		htUIDMap_COMPANIES;
		Hashtable		htUIDMap_GROUPS;
		Hashtable		htUIDMap_OPPS;

		Hashtable		htUIDMap_CONTACTSNOTES;
		Hashtable		htUIDMap_COMPANIESNOTES;
		Hashtable		htUIDMap_GROUPSNOTES;
		Hashtable		htUIDMap_OPPSNOTES;

		Hashtable		htAttachmentData;
		Hashtable		htPaths;
		Hashtable		htNoteTypes;

		Act.Framework.Users.User		loggedOnUser;


		// Progress Forms

		EVLEVAN.DataBoss.Forms.ProgressForm			progForm;

		// Logging
		private EVLEVAN.DataBoss.Log.Logger			logger;

		private Parser							parser = new Parser();
		private RecordedData					recordedData = new RecordedData();

		/// <summary>
		/// Set only by Database_AfterDatabaseLock; Import resets it before each lock request and
		/// waits until it turns true.
		/// </summary>
		private bool							isDatabaseLocked = false;
		#endregion

		#region Methods

		/// <summary>
		/// Matches the exported type names exactly and case-sensitively. NUMBER and DOUBLE both
		/// give Decimal, while INTEGER gives Number. Any other name, such as "number", gives
		/// Unknown, and ConvertData writes DBNull for Unknown fields.
		/// </summary>
		private FieldDataType GetActFieldType(string dataType)
		{
			switch (dataType)
			{
				case "NUMBER":
					return FieldDataType.Decimal;

				case "INTEGER":
					return FieldDataType.Number;

				case "BOOLEAN":
					return FieldDataType.YesNo;

				case "STRING":
					return FieldDataType.Character;

				case "DOUBLE":
					return FieldDataType.Decimal;

				case "PHONE NUMBER":
					return FieldDataType.Phone;

				case "DATE":
					return FieldDataType.DateTime;

				case "SHORT_DATE":
					return FieldDataType.Date;

				default:
					return FieldDataType.Unknown;
			}
		}

		/// <summary>
		/// Runs the whole import for one package. When isAuto is true, a connection failure shows
		/// no message box.
		/// </summary>
		internal void Import(EVLEVAN.DataBoss.Packages.ImportPackage importPackage, bool isAuto)
		{
			// Start Log File
			logger = new EVLEVAN.DataBoss.Log.Logger(importPackage.CSVFileLocation + "\\CustomTables.log");
			logger.OpenLog(true, false);

			// Check Fields

			if (importPackage.DestDatabase.Trim() == "")
				return;
			
			// A blank database name or username ends the import here, before any connection and
			// with no message.
			if (importPackage.DestUsername.Trim() == "")
				return;

			// Start Main Process

			try
			{
				this.UpdateStatus(logger.WriteLogger("Connecting to Act..."));

				// Connect to destination database

				ACTFM = new ActFramework();

				ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
			}
			catch (Exception epm)
			{
				this.UpdateStatus(logger.WriteLogger("...Failure to Connect!!!"));
						
				// After a failed logon nothing further can run, so the method returns; the dialog
				// appears only when isAuto is false.
				if (isAuto == false)
					MessageBox.Show("Fatal Error - " + epm.Message, "EVLEVAN Data Boss", MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			this.UpdateStatus(logger.WriteLogger("...Connection Complete"));

			// Get Paths for Linked Attachments

			htPaths = recordedData.GetPaths(htPaths, importPackage.CSVFileLocation + @"\Attachments.csv");

			// Get Logged on users

			this.loggedOnUser = ACTFM.CurrentUser;

			// Get UIDs

			htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + @"\User.csv", "UID_ENTITY", "UID_MASTER");

			// These maps are loaded once, before the table loop, because every table's association
			// step looks up owner IDs in them.
			htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + @"\Contact.csv", "UID_ENTITY", "UID_MASTER");
			htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES, importPackage.CSVFileLocation + @"\Company.csv", "UID_ENTITY", "UID_MASTER");
			htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS, importPackage.CSVFileLocation + @"\Group.csv", "UID_ENTITY", "UID_MASTER");
			htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS, importPackage.CSVFileLocation + @"\Opportunity.csv", "UID_ENTITY", "UID_MASTER");
			
			// Process the custom field tables

			string[]		listFiles = Directory.GetFiles(importPackage.CSVFileLocation, "TBL_USER_* COPY.csv");
			Keystroke.SQLFunctions.SQLFunctions	sqlF;

			// The SQL helper is built once, from the open session and a pass derived with the
			// AppInfo values, and is reused for every association insert across all tables.
			string decoded = Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(
				ACTFM,
				AppInfo.Seed, AppInfo.Shared);
			sqlF = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, decoded);

			// Each field-list file is one custom table; its data and association files are found
			// through the table name derived below.
			for (int f = 0; f < listFiles.Length; f++)
			{
				string custTable = listFiles[f];

				Dictionary<string, FieldSetup>		fieldAssociations = new Dictionary<string, FieldSetup>();

				// ---------------

				using (CsvReader	csvrFields = new CsvReader(custTable))
				{
					#region Process Fields

					// reads columns of CSV

					string custCaption = Path.GetFileNameWithoutExtension(custTable).Replace(" COPY", "");

					// The table name comes from the field list's file name with " COPY" removed. For
					// example, the field list "TBL_USER_X COPY.csv" gives TBL_USER_X, whose rows are
					// read from the data file "TBL_USER_X.csv".
					CustomEntityDescriptor		tableDescriptor = ACTFM.CustomEntities.GetCustomEntityDescriptor(custCaption);

					// Stays null until one branch obtains a manager; a null manager skips the
					// table's data and associations at the continue below.
					Act.Framework.CustomEntities.CustomEntityManager<CustomTableRecord> cEM = null;

					// A missing descriptor means the table is new, so it is created together with
					// its fields, and only rows flagged UFIELD_ISCUSTOM are kept.
					if (tableDescriptor == null)
					{
						// establish custom destination area with fields

						this.UpdateStatus("Process Custom Tables...");

						// Here, we will create ACT! fields out of the Custom Tables fields... assume that all
						//		fields are "Most Recent" fields (no history entries)

						ACTFM.Database.AfterDatabaseLock += new DatabaseLockHandler(Database_AfterDatabaseLock);
						// Reset before each lock request so a true value left from an earlier
						// table can't end the wait early. The handler added above removes itself
						// after one event.
						isDatabaseLocked = false;
						ACTFM.Database.LockDatabase(DatabaseLockReason.Maintenance);

						// Yields with Sleep(0) until the AfterDatabaseLock handler sets the flag;
						// the loop has no timeout.
						while (isDatabaseLocked == false)
							System.Threading.Thread.Sleep(0);

						// The sub-entity and its fields are created while the database is locked.
						// CreateCustomEntity releases the lock once its fields are saved. If the table or its
						// field list fails first, the catch releases it and passes the exception on.
						try
						{
							// The sub-entity hangs under ParentEntity.CustomNote, and the table
							// name is used for both of its names.
							tableDescriptor								= ACTFM.CustomEntities.CreateCustomSubEntity(custCaption, custCaption, ParentEntity.CustomNote, false);
							cEM											= ACTFM.CustomEntities.GetSubEntityManager<CustomTableRecord>(tableDescriptor);

							this.UpdateStatus(logger.WriteLogger("Create Custom Table - " + custCaption));

							List<FieldSetup>			listFieldSetup = new List<FieldSetup>();

							csvrFields.ReadHeaders();

							while (csvrFields.ReadRecord())
							{
								// Rows not flagged custom are left out of both the new fields and
								// the mapping, so their columns are never imported.
								if (parser.GetBoolValue(csvrFields["UFIELD_ISCUSTOM"]) == false)
									continue;

								string			fieldDataTypeName = csvrFields["UFIELD_DATATYPE"];
								FieldDataType 	fieldDataType = GetActFieldType(fieldDataTypeName);

								string 			ufield_PhysicalName = csvrFields["UFIELD_PHYSICALNAME"];
								string 			fieldName = csvrFields["UFIELD_FIELDNAME"];

								string 			fieldDefaultValue = csvrFields["UFIELD_DEFAULT"];
								bool			fieldIsMultiLine = parser.GetBoolValue(csvrFields["UFIELD_ISMULTILINE"]);

								// Example: PREDECIMAL 10 and POSTDECIMAL 2 give a decimal field
								// with precision (10, 2). For a STRING, the same PREDECIMAL value
								// of 10 becomes the field length.
								int				fieldPrefix = parser.GetIntValue(csvrFields["UFIELD_PREDECIMAL"]);
								int				fieldSuffix = parser.GetIntValue(csvrFields["UFIELD_POSTDECIMAL"]);

								FieldSetup		newFieldSetup = new FieldSetup
								{
									Fieldname		= fieldName,
									Dec_Prefix		= fieldPrefix,
									Dec_Suffix		= fieldSuffix,
									FieldLength		= fieldPrefix,
									FieldType		= fieldDataType,
									IsCustom		= true
								};

								// Keyed by the physical column name, which is the header in the
								// data file. A repeated physical name makes Add throw; the catch
								// below then unlocks the database and ends the import with that
								// exception.
								fieldAssociations.Add(ufield_PhysicalName, newFieldSetup);

								listFieldSetup.Add(newFieldSetup);
							}


							// establish destination

							CreateCustomEntity(tableDescriptor, listFieldSetup);
						}
						catch
						{
							ACTFM.Database.UnlockDatabase();
							throw;
						}
					}
					else
					{
						// The table already exists, so no fields are created. Every row is read,
						// and the file's UFIELD_ISCUSTOM flag is kept so that only custom fields
						// are written later.
						csvrFields.ReadHeaders();

						while (csvrFields.ReadRecord())
						{
							FieldDataType 	fieldDataType = GetActFieldType(csvrFields["UFIELD_DATATYPE"]);

							string 			ufield_PhysicalName = csvrFields["UFIELD_PHYSICALNAME"];
							string 			fieldName = csvrFields["UFIELD_FIELDNAME"];

							string 			fieldDefaultValue = csvrFields["UFIELD_DEFAULT"];
							bool			fieldIsMultiLine = parser.GetBoolValue(csvrFields["UFIELD_ISMULTILINE"]);

							int				fieldPrefix = parser.GetIntValue(csvrFields["UFIELD_PREDECIMAL"]);
							int				fieldSuffix = parser.GetIntValue(csvrFields["UFIELD_POSTDECIMAL"]);
							bool			fieldIsCustom = parser.GetBoolValue(csvrFields["UFIELD_ISCUSTOM"]);

							FieldSetup		tempFieldSetup = new FieldSetup
							{
								Fieldname		= fieldName,
								Dec_Prefix		= fieldPrefix,
								Dec_Suffix		= fieldSuffix,
								FieldLength		= fieldPrefix,
								FieldType		= fieldDataType,
								IsCustom		= fieldIsCustom
							};


							// For a repeated physical name the first row wins.
							if (!fieldAssociations.ContainsKey(ufield_PhysicalName))
								fieldAssociations.Add(ufield_PhysicalName, tempFieldSetup);
						}

						cEM = ACTFM.CustomEntities.GetSubEntityManager<CustomTableRecord>(tableDescriptor);
					}

					if (cEM == null)
						continue;

					// read source

					string dataFile = @"\" + custCaption + ".csv";
					// The exception file pairs each source record ID with its new ACT! record ID
					// and serves as the lookup for the association steps.
					string exceptionFile = @"\ExceptionFiles\ContentData\" + custCaption + ".csv";

					// Makes the ExceptionFiles\ContentData folder first; CreateDirectory does
					// nothing when it already exists.
					Directory.CreateDirectory(Path.GetDirectoryName(importPackage.CSVFileLocation + exceptionFile));
					using (CsvWriter csvW = new CsvWriter(importPackage.CSVFileLocation + exceptionFile))
					{
						// Header row written so the columns can be found by name when the file is
						// read back for associations.
						csvW.WriteRecord(new string[] {"UID_ENTITY", "UID_MASTER"});

						using (CsvReader csvr = new CsvReader(importPackage.CSVFileLocation + dataFile))
						{
							csvr.ReadHeaders();

							// Each data row becomes one new record; column 0 holds the source
							// record ID.
							while (csvr.ReadRecord())
							{
								Guid		ownerReferenceID = parser.GetGuidFromObject(csvr[0]);

								CustomTableRecord	csEntity = cEM.CreateCustomEntity();

								Guid		pk = parser.GetGuidFromObject(csvr[0]);
								DateTime	dt = parser.GetDateValue(csvr[0]).DateTimeValue;

								dt = parser.GetDateValue(csvr[0]).DateTimeValue;
								pk = parser.GetGuidFromObject(csvr[0]);
								pk = parser.GetGuidFromObject(csvr[0]);

								// Only custom fields are written. A value that fails to convert or
								// assign is logged and skipped, so the rest of the row is still
								// saved.
								foreach (KeyValuePair<string, FieldSetup> cKV in fieldAssociations)
								{
									try
									{
										if (cKV.Value.IsCustom == true)
										{
											// The field is addressed by its logical name, and its
											// value is read from the column named by the physical
											// name.
											csEntity.CustomSubEntityFields[cKV.Value.Fieldname, FieldNameType.Logical]
												= ConvertData(csvr[cKV.Key], cKV.Value);
										}
									}
									catch (Exception epm)
									{
										logger.WriteLogger("Skipped " + cKV.Value.Fieldname + " - " + epm.Message);
									}
								}

								// Found some PK issue creating it multiple times... go ahead and trap it...
								//		just don't do it... problem with documentation of procedure for creation
								//		(should be two passes...? multiple passes... etc)

								try
								{
									// The ID pair is written only after Update succeeds. A failed
									// save is dropped without a log entry, so no association can
									// point at that row.
									csEntity.Update();

									csvW.WriteRecord(new string[] {
										ownerReferenceID.ToString(),
										csEntity.ID.ToString()
									});
								}
								catch (Exception)
								{
								}
							}
						}
					}

					#endregion

					#region Create Associations

					Hashtable		associatedEventLogIDs = null;

					// Reads back the pairs written above. An association row whose column 1 ID is
					// not found here belongs to a record that was not saved and is skipped.
					associatedEventLogIDs = recordedData.GetUIDs(
						associatedEventLogIDs,
						importPackage.CSVFileLocation + exceptionFile,
						"UID_ENTITY",
						"UID_MASTER");


					// Process Items to create associations(contacts)

					string contactAssociation = "CONTACT_" + custCaption;

					// Each association file is optional; a missing CONTACT_<table>.csv just skips
					// contact links, and the three blocks below follow the same pattern.
					if (File.Exists(importPackage.CSVFileLocation + @"\" + contactAssociation + ".csv") == true)
					{
						using (CsvReader csvrContactAssociations = new CsvReader(importPackage.CSVFileLocation + @"\" + contactAssociation + ".csv"))
						{
							csvrContactAssociations.ReadHeaders();

							while (csvrContactAssociations.ReadRecord())
							{
								// UID_MASTER holds the source contact ID and column 1 the source
								// record ID; both must be known before a link row is inserted.
								Guid contact_id = parser.GetGuidFromObject(csvrContactAssociations["UID_MASTER"]);
								Guid csTable = parser.GetGuidFromObject(csvrContactAssociations[1]);

								if (htUIDMap_CONTACTS.ContainsKey(contact_id) && associatedEventLogIDs.ContainsKey(csTable))
								{
									// Inserts a link row into the CONTACT_<table> join table by
									// direct SQL, quoting the table name with SqlName and the
									// values with SqlText.
									sqlF.ExecuteNonQuerySQLStatement(
										"\n" + "INSERT INTO [" + SqlName(contactAssociation) + "] " +
										"\n" + "([REF_ACTCONTACT_ID], [" + SqlName(custCaption) + "_ID]) " +
										"\n" + "VALUES ('" + SqlText(htUIDMap_CONTACTS[contact_id]) + "', '" +
										SqlText(associatedEventLogIDs[csTable]) + "')");
								}
							}
						}
					}

					// Process Items to create associations(companies)

					string companyAssociation = "COMPANY_" + custCaption;

					// Same as the contact step, but with the company map and the COMPANY_<table>
					// join table.
					if (File.Exists(importPackage.CSVFileLocation + @"\" + companyAssociation + ".csv") == true)
					{
						using (CsvReader csvrCompanyAssociations = new CsvReader(importPackage.CSVFileLocation + @"\" + companyAssociation + ".csv"))
						{
							csvrCompanyAssociations.ReadHeaders();

							while (csvrCompanyAssociations.ReadRecord())
							{
								Guid confo_id = parser.GetGuidFromObject(csvrCompanyAssociations["UID_MASTER"]);
								Guid csTable = parser.GetGuidFromObject(csvrCompanyAssociations[1]);

								if (htUIDMap_COMPANIES.ContainsKey(confo_id) && associatedEventLogIDs.ContainsKey(csTable))
								{
									sqlF.ExecuteNonQuerySQLStatement(
										"\n" + "INSERT INTO [" + SqlName(companyAssociation) + "] " +
										"\n" + "([REF_ACTCOMPANY_ID], [" + SqlName(custCaption) + "_ID]) " +
										"\n" + "VALUES ('" + SqlText(htUIDMap_COMPANIES[confo_id]) + "', '" +
										SqlText(associatedEventLogIDs[csTable]) + "')");
								}
							}
						}
					}

					// Process Items to create associations(groups)

					string groupAssociation = "GROUP_" + custCaption;

					// Same as the contact step, but with the group map and the GROUP_<table> join
					// table.
					if (File.Exists(importPackage.CSVFileLocation + @"\" + groupAssociation + ".csv") == true)
					{
						using (CsvReader csvrGroupAssociations = new CsvReader(importPackage.CSVFileLocation + @"\" + groupAssociation + ".csv"))
						{
							csvrGroupAssociations.ReadHeaders();

							while (csvrGroupAssociations.ReadRecord())
							{
								Guid group_id = parser.GetGuidFromObject(csvrGroupAssociations["UID_MASTER"]);
								Guid csTable = parser.GetGuidFromObject(csvrGroupAssociations[1]);

								if (htUIDMap_GROUPS.ContainsKey(group_id) && associatedEventLogIDs.ContainsKey(csTable))
								{
									sqlF.ExecuteNonQuerySQLStatement(
										"\n" + "INSERT INTO [" + SqlName(groupAssociation) + "] " +
										"\n" + "([REF_ACTGROUP_ID], [" + SqlName(custCaption) + "_ID]) " +
										"\n" + "VALUES ('" + SqlText(htUIDMap_GROUPS[group_id]) + "', '" +
										SqlText(associatedEventLogIDs[csTable]) + "')");
								}
							}
						}
					}

					// Process Items to create associations(opportunities)

					string opportunityAssociation = "OPPORTUNITY_" + custCaption;

					// Same as the contact step, but with the opportunity map and the
					// OPPORTUNITY_<table> join table.
					if (File.Exists(importPackage.CSVFileLocation + @"\" + opportunityAssociation + ".csv") == true)
					{
						using (CsvReader csvrOppAssociations = new CsvReader(importPackage.CSVFileLocation + @"\" + opportunityAssociation + ".csv"))
						{
							csvrOppAssociations.ReadHeaders();

							while (csvrOppAssociations.ReadRecord())
							{
								Guid opp_id = parser.GetGuidFromObject(csvrOppAssociations["UID_MASTER"]);
								Guid csTable = parser.GetGuidFromObject(csvrOppAssociations[1]);

								if (htUIDMap_OPPS.ContainsKey(opp_id) && associatedEventLogIDs.ContainsKey(csTable))
								{
									sqlF.ExecuteNonQuerySQLStatement(
										"\n" + "INSERT INTO [" + SqlName(opportunityAssociation) + "] " +
										"\n" + "([REF_ACTOPPORTUNITY_ID], [" + SqlName(custCaption) + "_ID]) " +
										"\n" + "VALUES ('" + SqlText(htUIDMap_OPPS[opp_id]) + "', '" +
										SqlText(associatedEventLogIDs[csTable]) + "')");
								}
							}
						}
					}

					#endregion
				}
			}

			// Cleanup runs only after every table is done; an exception thrown inside the loop
			// bypasses it.
			this.UpdateStatus(logger.WriteLogger("Import Complete"));

			if (progForm != null)
				progForm.Dispose();

			logger.CloseLog();
			ACTFM.LogOff();
			ACTFM.Dispose();
			ACTFM = null;

			GC.Collect();
		}

		/// <summary>
		/// Escapes a name for a bracketed SQL Server identifier by doubling each ']', so "A]B"
		/// becomes "A]]B"; null gives an empty string.
		/// </summary>
		private static string SqlName(string name)
		{
			return (name ?? "").Replace("]", "]]");
		}

		/// <summary>
		/// Escapes text for a single-quoted SQL literal by doubling each quote, so it's becomes
		/// it''s. The value must not be null, since ToString is called on it.
		/// </summary>
		private static string SqlText(object value)
		{
			return value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// Converts one CSV cell to the value type the field expects, chosen by the field type that
		/// GetActFieldType assigned.
		/// </summary>
		private object ConvertData(string fieldValue, FieldSetup fieldSetup)
		{
			switch (fieldSetup.FieldType)
			{
				case FieldDataType.YesNo:
					return parser.GetBoolValue(fieldValue);

				case FieldDataType.Date:
				case FieldDataType.DateTime:
				case FieldDataType.Time:
				case FieldDataType.AnnualEvent:
					Packages.DateTimeCustom	dtc = parser.GetDateValue(fieldValue);

					// A date that fails to parse is stored as DBNull rather than as a default
					// date.
					return (dtc.IsError == true) ? (object)DBNull.Value : dtc.DateTimeValue;

				case FieldDataType.Number:
					return parser.GetIntValue(fieldValue);
					
				case FieldDataType.Currency:
				case FieldDataType.Decimal:
					return parser.GetDecimal(fieldValue);

				case FieldDataType.Character:
				case FieldDataType.InitialCapsCharacter:
				case FieldDataType.LowercaseCharacter:
				case FieldDataType.UppercaseCharacter:
				case FieldDataType.Memo:
				case FieldDataType.Phone:
				case FieldDataType.URL:
					return parser.GetCorrectedString(fieldValue, -1);

				// Picture, Email, Unknown and any other type not listed get DBNull.
				default:
					return DBNull.Value;
			}
		}

		/// <summary>
		/// Removes itself so it runs once per lock request. Removal finds the added handler because
		/// delegates compare equal by target and method.
		/// </summary>
		private void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
		{
			this.isDatabaseLocked = true;
			this.ACTFM.Database.AfterDatabaseLock -= new DatabaseLockHandler(Database_AfterDatabaseLock);
		}

		/// <summary>
		/// Creates the fields of a new sub-entity while the database is locked, then releases the
		/// lock that Import requested.
		/// </summary>
		private void CreateCustomEntity(CustomEntityDescriptor ced, List<FieldSetup> listFieldSetup)
		{
			// Catch errors... some minor errors allowed to proceed

			try
			{
				// The try encloses the whole loop, so the first failing field ends it and later
				// fields are not created. The failure is logged and the unlock below still runs.
				foreach (FieldSetup ufield in listFieldSetup)
				{
					UpdateStatus(string.Format("Create Field - {0}", ufield.Fieldname));

					// Process Fields for this Custom Table

					Application.DoEvents();

					// The exported field name serves as both the field's name and its display
					// name.
					FieldDescriptor fd = new FieldDescriptor(ufield.Fieldname, ufield.Fieldname, ced, ufield.FieldType);

					switch (ufield.FieldType)
					{
						case FieldDataType.YesNo:
						case FieldDataType.Memo:
						case FieldDataType.Phone:
						case FieldDataType.Number:
						case FieldDataType.Date:
						case FieldDataType.DateTime:
						case FieldDataType.Time:
						case FieldDataType.AnnualEvent:
						case FieldDataType.Picture:
						case FieldDataType.Unknown:
						case FieldDataType.URL:
						case FieldDataType.Email:
							// These types are saved with default attributes.
							this.ACTFM.Fields.Save(fd);

							break;

						case FieldDataType.Currency:
						case FieldDataType.Decimal:
							// Precision comes from the prefix and suffix, e.g. (10, 2).
							fd.Attributes[FieldProperty.DecimalPrecision] = new DecimalPrecisionAttribute(ufield.Dec_Prefix, ufield.Dec_Suffix);

							this.ACTFM.Fields.Save(fd);

							break;

						case FieldDataType.Character:
						case FieldDataType.InitialCapsCharacter:
						case FieldDataType.LowercaseCharacter:
						case FieldDataType.UppercaseCharacter:
							// Length comes from FieldLength, which Import fills from
							// UFIELD_PREDECIMAL.
							fd.Attributes[FieldProperty.Length] = new LengthAttribute(ufield.FieldLength);

							this.ACTFM.Fields.Save(fd);

							break;
					}
				}
			}
			catch (Exception epm)
			{
				logger.WriteLogger("Failure to Create Fields - " + epm.Message);
			}

			// Prepare the database for future record

			this.ACTFM.Database.UnlockDatabase();
		}

		/// <summary>
		/// Creates and shows the progress form on first use; Import disposes it at the end of a
		/// run.
		/// </summary>
		private void UpdateStatus(string msgIn)
		{
			if (progForm == null)
			{
				progForm = new EVLEVAN.DataBoss.Forms.ProgressForm();

				progForm.Show();
				// DoEvents lets the new form paint before the import carries on.
				Application.DoEvents();
			}

			progForm.UpdateStatusText(msgIn);
		}
		#endregion
	}
}
