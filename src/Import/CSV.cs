using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using DataStreams.Csv;
using DevExpress.XtraEditors;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using ActMutableEntity = Act.Framework.MutableEntities.MutableEntity;

namespace EVLEVAN.DataBoss.Import {
	class CSV {
		private string EntitySimpleName = "";
		private string EntitySimpleNameUPPER = "";
		private ActFramework ACTFM = null;
		private Hashtable htACTUsersGuid;
		private Hashtable htACTUsersFullname;
		private ProgressForm progForm = null;
		private Logger logger;
		private Keystroke.SQLFunctions.SQLFunctions sqlFunctions = null;
		private GetAllColumns getAllColumns = new GetAllColumns();
		private Parser parser = new Parser();
		private bool isDatabaseLocked = false;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Import(ImportPackage importPackage, bool isAuto) {
			DataStreams.Csv.CsvReader csv = importPackage.CSVReader;
			// The trailing backslash lets later code append file names directly.
			string dbName = Path.GetDirectoryName(importPackage.CSVXLS_ImportFilename);
			if (!dbName.EndsWith(@"\")) {
				dbName += @"\";
			}
			// Headers must be read before the loop so that the reader indexes records by column
			// name and the header row is not imported as data.
			csv.ReadHeaders();
			string[] misAligned = csv.Headers;

			// The method returns silently here, before any logger exists, so nothing is recorded
			// for a missing database or user.
			if (importPackage.DestDatabase.Trim() == String.Empty) {
				return;
			}

			if (importPackage.DestUsername.Trim() == String.Empty) {
				return;
			}

			// Logger
			if (importPackage.EntityType == RecordType.Contact) {
				importPackage.MapFile = "Map";
				EntitySimpleName = "Contact";
			}
			EntitySimpleNameUPPER = EntitySimpleName.ToUpper();

			try {
				// dbName is the import file's folder path, so this log path nests that whole path
				// under the log root. If opening that log throws, the catch puts the log in the
				// user's Documents folder instead.
				logger = new Logger($@"c:\Vendor\DataBoss\Logs\{dbName}\{EntitySimpleNameUPPER} - CSV Import.log");
				logger.OpenLog(true, false);
			} catch {
				dbName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (!dbName.EndsWith(@"\")) {
					dbName += @"\";
				}
				logger = new Logger($@"{dbName}{EntitySimpleNameUPPER} - CSV Import.log");
				logger.OpenLog(true, false);
			}

			try {
				// On the first call, UpdateStatus creates and shows the progress window, so
				// progForm is non-null from this point on.
				UpdateStatus(logger.WriteLogger("Reading " + EntitySimpleName));

				ACTFM = new ActFramework();

				ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);

			} catch (Exception exc) {
				UpdateStatus(logger.WriteLogger("Error logging into ACT!"));
				if (!isAuto) {
					MessageBox.Show("Error logging into ACT!\n" + exc.Message, "Error",
					   MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				logger.CloseLog();
				if (progForm != null) {
					progForm.Dispose();
				}
				return;
			}

			// The result is passed straight into the SQLFunctions constructor and used nowhere
			// else.
			String x = Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);

			sqlFunctions = new Keystroke.SQLFunctions.SQLFunctions(ACTFM, ACTFM.CurrentDatabase, x);

			htACTUsersGuid = ACTUsersTeams.GetACTUsersWithGUID(ACTFM);
			htACTUsersFullname = ACTUsersTeams.GetACTUsersWithFullname(ACTFM);
			importPackage.SourceColumns = new Hashtable();

			int i = 0;
			while (i < misAligned.Length) {
				string sourceColumn = misAligned[i];
				// Add throws if two headers share a name, so the file's headers must be unique.
				importPackage.SourceColumns.Add(sourceColumn, sourceColumn);
				i++;
			}

			importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);

			if (!isAuto) {
				// The progress window is hidden while the modal mapping dialog is shown. On cancel
				// it is disposed and the session logged off before the method returns.
				if (progForm != null) {
					progForm.Hide();
				}

				// Now ready to load the import screen
				using (FieldMappingCSV testImport = new FieldMappingCSV(ACTFM, importPackage)) {
					if (testImport.ShowDialog() == DialogResult.Cancel) {
						UpdateStatus(logger.WriteLogger("Cancelling import..."));
						logger.CloseLog();
						if (progForm != null) {
							progForm.Dispose();
						}
						ACTFM.LogOff();
						ACTFM.Dispose();
						ACTFM = null;
						return;
					}

					testImport.Close();
				}

				if (progForm != null) {
					progForm.Show();
				} else {
					Application.DoEvents();
				}
			}

			Hashtable fieldTable = new Hashtable();
			// CSVFileLocation must end with a separator, because the map file name is appended to
			// it directly. If the file is missing, fieldTable stays empty and every record is
			// created with no fields set.
			string csvPath = (importPackage.CSVFileLocation + importPackage.MapFile);
			if (File.Exists(csvPath)) {
				// The map's columns are the ones FieldMappingCSV writes: the source header and the
				// destination alias.
				string sourceColumn = Module.v<string>(723931995), aliasColumn = Module.w<string>(-621933566);
				using (DataStreams.Csv.CsvReader sr = new DataStreams.Csv.CsvReader(csvPath)) {
					sr.ReadHeaders();
					while (sr.ReadRecord()) {
						// Rows with an empty alias are skipped. If the alias or display name
						// matches no field, memberDescriptor stays null, and the catch below logs
						// that and drops the row.
						if (sr[aliasColumn] != string.Empty) { // we should have a value
							try {
								MutableEntityFieldDescriptor memberDescriptor = null;
								ACTField field;
								switch (importPackage.EntityType) {
									case RecordType.Company:
										CompanyManager companies = ACTFM.Companies;
										memberDescriptor = companies.GetCompanyFieldDescriptor(sr[aliasColumn], FieldNameType.Alias);
										break;
									case RecordType.Contact:
										ContactManager contacts = ACTFM.Contacts;
										memberDescriptor = contacts.GetContactFieldDescriptor(sr[aliasColumn], FieldNameType.Alias);
										break;
									case RecordType.Group:
										GroupManager groups = ACTFM.Groups;
										memberDescriptor = groups.GetGroupFieldDescriptor(sr[aliasColumn], FieldNameType.Alias);
										break;
									case RecordType.Opportunity:
										OpportunityManager opportunities = ACTFM.Opportunities;
										memberDescriptor = opportunities.GetMutableEntityFieldDescriptor(sr[aliasColumn], FieldNameType.Alias);
										break;
									case RecordType.Product:
										ProductManager products = ACTFM.Products;
										CustomSubEntityManager<OpportunityProduct> opportunityProducts = products.OpportunityProductManager;
										MutableEntityFieldDescriptor[] productFields = opportunityProducts.GetCustomEntityFieldDescriptors();
										// Opportunity product fields are matched by DisplayName
										// rather than alias, so the alias column must hold the display
										// name for this entity type.
										for (int fieldIndex = 0; fieldIndex < productFields.Length; fieldIndex++) {
											if (productFields[fieldIndex].DisplayName == sr[aliasColumn]) {
												memberDescriptor = productFields[fieldIndex];
												break;
											}
										}
										break;
								}

								// Duplicate alias rows are ignored; the first one in the map
								// file wins. Adding a duplicate to the Hashtable would throw.
								if (!fieldTable.ContainsKey(sr[aliasColumn])) {
									field = new ACTField {
										AliasName = memberDescriptor.Alias,
										DisplayName = memberDescriptor.DisplayName,
										Table = memberDescriptor.TableName,
										Column = memberDescriptor.ColumnName,
										SourceColumn = sr[sourceColumn],
										FieldType = memberDescriptor.ACTFieldType.ToString(),
										FieldLength = FieldSize.GetFieldSize(memberDescriptor),
									};
									fieldTable.Add(sr[aliasColumn], field);
								}
							} catch (Exception exc) {
								logger.WriteLogger(string.Format("Import: Setting up fields: {0} {1}", sr[aliasColumn], exc.Message));
							}
						}
					}
					sr.Close();
				}
			}

			// Now that all of our CSV columns are processed for this import, we are ready to process the import
			// Load in the CSV file and records and process everything.
			UpdateStatus(string.Format("Processing {0}...", EntitySimpleName));

			int curRecord = 0;
			// This counts rows in a separate pass, and the count sets only the progress bar's
			// maximum; the loop below reads the rows itself.
			int totalRecords = CSVData.GetRowCount(importPackage.CSVXLS_ImportFilename);

			if (progForm != null) {
				progForm.SetProgressMinimum(curRecord);
				progForm.SetProgressMaximum(totalRecords);
			}

			// Every data row becomes a new record of the package's EntityType, and each one is saved
			// with Update() before the next row is read. The reader already consumed the header
			// row at the top of Import, so this loop sees only data rows.
			while (importPackage.CSVReader.ReadRecord()) {
				ActMutableEntity dbEntity;
				switch (importPackage.EntityType) {
					case RecordType.Company:
						dbEntity = ACTFM.Companies.CreateCompany();
						break;
					case RecordType.Group:
						dbEntity = ACTFM.Groups.CreateGroup();
						break;
					case RecordType.Opportunity:
						dbEntity = ACTFM.Opportunities.CreateOpportunity();
						break;
					case RecordType.Product:
						dbEntity = ACTFM.Products.OpportunityProductManager.CreateCustomEntity();
						break;
					default:
						dbEntity = ACTFM.Contacts.CreateContact();
						break;
				}
				// The Hashtable gives no fixed order, so fields are assigned in an arbitrary order
				// within each record.
				IDictionaryEnumerator iDictEnum = fieldTable.GetEnumerator();
				iDictEnum.Reset();

				while (iDictEnum.MoveNext()) {
					ACTField iDFV = (ACTField)iDictEnum.Value;

					// The key is the map file's alias; the value is read from the mapped source header.
					string csvImportInformation = importPackage.CSVReader[iDFV.SourceColumn];

					string dataType = iDFV.FieldType;
					switch (dataType) {
						case "Numeric":
						case "Currency":
							dbEntity.Fields[iDFV.AliasName, FieldNameType.Alias] = parser.GetDecimal(csvImportInformation);
							break;

						case "Number":
							dbEntity.Fields[iDFV.AliasName, FieldNameType.Alias] = parser.GetIntValue(csvImportInformation);
							break;

						case "Boolean":
						case "YesNo":
							dbEntity.Fields[iDFV.AliasName, FieldNameType.Alias] = parser.GetBoolValue(csvImportInformation);
							break;

						case "Date":
						case "DateTime":
						case "Time":
							DateTimeCustom dateTimeValue = parser.GetDateValue(csvImportInformation);
							// If a date fails to parse, the field is left unset instead of being
							// written as an error or default value.
							if (!dateTimeValue.IsError) {
								dbEntity.Fields[iDFV.AliasName, FieldNameType.Alias] = dateTimeValue.DateTimeValue;
							}
							break;

						default:
							dbEntity.Fields[iDFV.AliasName, FieldNameType.Alias] = csvImportInformation;
							break;
					}
				} // while (iDictEnum.MoveNext())
				dbEntity.Update();
			}

			// This message is written after a normal finish as well as on cancel.
			UpdateStatus(logger.WriteLogger("Cancelling import..."));
			logger.CloseLog();
			if (progForm != null) {
				progForm.Dispose();
			}
			ACTFM.LogOff();
			ACTFM.Dispose();
			ACTFM = null;

			// A forced collection runs after the framework session is disposed.
			GC.Collect();

			return;
		}

		private void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation) {
			isDatabaseLocked = true;
			// The handler unsubscribes itself, so it sets the flag at most once for each
			// subscription.
			ACTFM.Database.AfterDatabaseLock -= Database_AfterDatabaseLock;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private Hashtable GetEntityAccessors(Accessor[] accessors) {
			var accessorTable = new Hashtable();
			int accessorIndex = 0;

			while (accessorIndex < accessors.Length) {
				Accessor accessor = accessors[accessorIndex];
				object identifier = accessor.GetType().GetField("entityInstanceIdentifier",
					 BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(accessor);

				if (identifier != null) {
					Guid identifierID = (Guid)identifier;
					accessorTable.Add(identifierID, accessor);
				}

				accessorIndex++;
			}

			return accessorTable;
		}

		/// <summary>
		/// The progress window is created lazily here, and DoEvents lets it paint before the work
		/// continues on the UI thread.
		/// </summary>
		private void UpdateStatus(string msgIn) {

			if (progForm == null) {
				progForm = new ProgressForm();
				progForm.Show();
				Application.DoEvents();
			}
			progForm.UpdateStatusText(msgIn);
		}
	}
}
