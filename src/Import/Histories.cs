/*
 * Imports history records from a CSV export into a destination database through ActFramework.
 * Import logs on and loads several inputs from CSV files kept beside the source CSV: recorded ID
 * maps for users, contacts, companies, groups and opportunities, the history-to-entity link maps,
 * and the attachment and path data. It then reads the history CSV row by row, calls CreateHistory
 * for each row, and writes each source ID with its new history ID to a recorded-data CSV.
 * CreateHistory remaps users and linked entities through those hashtables and logs a failure for a
 * single record instead of stopping the run. Every 5000 rows CycleAct logs off and logs back on
 * with the stored credentials.
 */
#region usings

using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;

using Act.Shared;
using Act.Shared.Collections;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.Framework.Companies;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.ComponentModel;
using Act.Framework.Activities;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using DataStreams.Csv;
using DataStreams.Common;
using Keystroke.SQLFunctions;
using HtmlAgilityPack;
using EVLEVAN.DataBoss.Culture;

#endregion


namespace EVLEVAN.DataBoss.Import
{
	class Histories
	{
		/// <summary>
		/// Live framework session. CycleAct replaces it during the import, so no collection or
		/// object taken from it should be kept across a cycle.
		/// </summary>
		private ActFramework ACTFM;

		#region variable declarations
		/// <summary>
		/// Source-to-destination ID maps filled in Import from recorded-data CSVs. CreateHistory
		/// looks up a source user GUID in the users map and casts the hit to the destination Guid.
		/// </summary>
		private Hashtable htUIDMap_USERS;
		private Hashtable htUIDMap_CONTACTS;
		private Hashtable htUIDMap_COMPANIES;
		private Hashtable htUIDMap_GROUPS;
		private Hashtable htUIDMap_OPPS;
		private Hashtable htUIDMap_ACTIVITIES;
		/// <summary>
		/// History link maps, keyed by the source history record ID. CreateHistory passes each one,
		/// together with the matching entity map, to recordedData.GetGuids to get the destination
		/// entity IDs.
		/// </summary>
		private Hashtable htUIDMap_CONTACTSHISTORIES;
		private Hashtable htUIDMap_COMPANIESHISTORIES;
		private Hashtable htUIDMap_GROUPSHISTORIES;
		private Hashtable htUIDMap_OPPSHISTORIES;
		private Hashtable htACTIVITYACCESSORSCLEARED;

		/// <summary>
		/// Destination history types keyed by HistoryTypeId. historyTypeError is used for any type
		/// ID that is not found here.
		/// </summary>
		private Hashtable htHistoryTypes;
		private HistoryType historyTypeError;
		private RecordedData recordedData = new RecordedData();
		//AttachmentDataHashtable
		private Hashtable htAttachmentData;
		/// <summary>
		/// CreateHistory looks up the SourceData_FromFolder key here to get the folder that
		/// attachment files are read from.
		/// </summary>
		private Hashtable htPaths;

		private Act.Framework.Users.User loggedOnUser;

		/// <summary>
		/// Kept after logon so CycleAct can open a new session without going back to the import
		/// package.
		/// </summary>
		private String DestDatabase;
		private String DestUsername;
		private String DestPassword;

		private ProgressForm progForm;

		private Logger logger;

		//This is whether to strip HTML and RTF
		private bool IsStripRTFHTML;

		/// <summary>
		/// Used only to turn RTF details into plain text: the RTF is loaded into Rtf and read back
		/// from Text.
		/// </summary>
		private RichTextBox richTextBox;

		/// <summary>
		/// Collects the new IDs of histories flagged private in the source, under a single header
		/// column. Opened in Import and closed at the end of the run.
		/// </summary>
		private CsvWriter csvPrivate = null;

		private HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();

		/// <summary>
		/// Turns CSV cell strings into Guid, int, bool and date values for CreateHistory.
		/// </summary>
		private Parser parser = new Parser();

		private HtmlUtilities htmlUtilities = new HtmlUtilities();

		private ImportPackage importPackage;
		#endregion

		/// <summary>
		/// Runs a whole import. When isAuto is true, a logon failure is only logged and no message
		/// box is shown.
		/// </summary>
		internal void Import(ImportPackage importPackage, Boolean isAuto)
		{
			GC.Collect();
			this.importPackage = importPackage;

			richTextBox = new RichTextBox();
			doc = new HtmlAgilityPack.HtmlDocument();

			// The log and the private-ID CSV are both opened inside the CSV folder, before the
			// credential checks below.
			logger = new Logger(importPackage.CSVFileLocation + Properties.Messages.Default.Log);
			logger.OpenLog(true, false); //Does not write time stamp

			csvPrivate = new CsvWriter(importPackage.CSVFileLocation + Properties.Messages.Default.CSVPrivate);

			//Private File headers
			csvPrivate.WriteRecord(new string[] { Properties.Messages.Default.PrivateEntityID });

			//Parse the Database and user name properties
			DestDatabase = importPackage.DestDatabase;
			DestUsername = importPackage.DestUsername;
			DestPassword = importPackage.DestPassword;

			// A blank database or user name ends the import quietly, before any logon is tried.
			if (DestDatabase.Trim() == string.Empty)
				return;

			if (DestUsername.Trim() == string.Empty)
				return;

			IsStripRTFHTML = importPackage.IsStripRTFHTML;
				
			#region Log on and GetHistoryTypes

			try
			{
				//Log onto Act!
				this.UpdateStatus(logger.WriteLogger(global::EVLEVAN.DataBoss.Properties.Messages.Default.Msg017));
				
				ACTFM = new ActFramework();

				ACTFM.LogOn(this.importPackage.DestDatabase, this.importPackage.DestUsername, this.importPackage.DestPassword);
			}
			catch (Exception ex)
			{
				// The stop dialog appears only for interactive runs. Both paths log the
				// cancellation and return.
				if (!isAuto)
				{
					MessageBox.Show(Properties.Messages.Default.Log + ex.Message,
						Properties.Messages.Default.LoginError,
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				this.UpdateStatus(logger.WriteLogger(Properties.Messages.Default.ImportHistoryCancelled));
				return;
			}

			this.UpdateStatus(logger.WriteLogger(Properties.Messages.Default.Msg019));

			htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_USERS,
				Properties.Messages.Default.UserId, Properties.Messages.Default.MapID);

			htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_USERS,
				Properties.Messages.Default.UserId, Properties.Messages.Default.MapID);

			htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_CONTACTS,
				Properties.Messages.Default.ContactId, Properties.Messages.Default.MapID);

			htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_COMPANIES,
				Properties.Messages.Default.CompanyId, Properties.Messages.Default.MapID);

			htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_GROUPS,
				Properties.Messages.Default.GroupId, Properties.Messages.Default.MapID);

			htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_OPPS,
				Properties.Messages.Default.OppId, Properties.Messages.Default.MapID);

			// Maps keyed by history record ID. CreateHistory checks them with
			// ContainsKey(recordId) to decide whether a history has links of that kind.
			htUIDMap_CONTACTSHISTORIES = recordedData.GetMutableEntityUIDs(htUIDMap_CONTACTSHISTORIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_CONTACTSHISTORIES,
				Properties.Messages.Default.ContactHistoryId, Properties.Messages.Default.ContactMapId);

			htUIDMap_COMPANIESHISTORIES = recordedData.GetMutableEntityUIDs(htUIDMap_COMPANIESHISTORIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_COMPANIESHISTORIES,
				Properties.Messages.Default.CompanyHistoryId, Properties.Messages.Default.CompanyMapId);

			htUIDMap_GROUPSHISTORIES = recordedData.GetMutableEntityUIDs(htUIDMap_GROUPSHISTORIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_GROUPSHISTORIES,
				Properties.Messages.Default.GroupHistoryId, Properties.Messages.Default.GroupMapId);
			
			htUIDMap_OPPSHISTORIES = recordedData.GetMutableEntityUIDs(htUIDMap_OPPSHISTORIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_OPPSHISTORIES,
				Properties.Messages.Default.OppHistoryId, Properties.Messages.Default.OppMapId);

			htUIDMap_ACTIVITIES = recordedData.GetUIDs(htUIDMap_ACTIVITIES,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_ACTIVITIES,
				Properties.Messages.Default.ActivityId, Properties.Messages.Default.MapID);

			// Owner used when a source user ID has no mapping. Only its ID is read later, so the
			// value still holds after CycleAct.
			loggedOnUser = ACTFM.CurrentUser;

			//Get history types
			HistoryType[] historyTypes = ACTFM.Histories.GetHistoryTypes();
			htHistoryTypes = new Hashtable();
			// If a type ID appears twice, the first HistoryType is kept.
			for (int x = 0; x < historyTypes.Length; x++)
			{
				HistoryType ht = historyTypes[x];
				if (!htHistoryTypes.ContainsKey(ht.HistoryTypeId))
					htHistoryTypes.Add(ht.HistoryTypeId, ht);
			}

			historyTypeError = ACTFM.Histories.GetHistoryType("Error");

			//Read the attachments CSV into a hashtable
			htAttachmentData = recordedData.GetAttachmentData(htAttachmentData,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_ATTACHMENTDATA,
				Properties.Messages.Default.RecordID);

			//Read the paths CSV into a hashtable
			htPaths = recordedData.GetPaths(htPaths,
				importPackage.CSVFileLocation + Properties.Messages.Default.RecordedPathsData);

			this.UpdateStatus(logger.WriteLogger(Properties.Messages.Default.Msg020));

			#endregion

			#region Create new history
			//Create new history... Act! does not have a connect to object history method.
			long rowCounter = 0;
			long rowCount = 0;

			string seed = AppInfo.Seed;
			string shared = AppInfo.Shared;

			// The returned password builds the SQL helper. Below, that helper is used only for the
			// IsMatchID existence check.
			string pwd = Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(ACTFM, seed, shared);

			SQLFunctions sqlF = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, pwd);

			using (CsvWriter historyWriter = new CsvWriter(importPackage.CSVFileLocation + Properties.Messages.Default.RecordedData_HISTORIES))
			{
				historyWriter.WriteRecord(new string[] { Properties.Messages.Default.RecordID, Properties.Messages.Default.HistoryID });

				// The same path is used to count the rows and then to read them.
				string patternCounter = String.Format(Properties.Messages.Default.CountRecords, importPackage.CSVFileLocation, Properties.Messages.Default.RecordID);

				progForm.SetProgressMinimum((int)rowCounter);
				rowCount = CSVData.GetRowCount(patternCounter);
				progForm.SetProgressMaximum((int)rowCount);

				using (DataStreams.Csv.CsvReader readerHistoryFile = new DataStreams.Csv.CsvReader(patternCounter))
				{
					//Get the delimiter and text qualifier
					readerHistoryFile.Settings.Delimiter = Delimiter.GetDelimiter(Properties.Messages.Default.Comma);
					TextQualifierData txtQualifierData = TextQualifier.GetTextQualifer(Properties.Messages.Default.DoubleQuote);
						readerHistoryFile.Settings.TextQualifier = txtQualifierData.TextQualifier;
						readerHistoryFile.Settings.UseTextQualifier = txtQualifierData.UseTextQualifier;

					readerHistoryFile.Settings.SafetySwitch = false;

					// The headers are read first so that each cell can be looked up by column
					// name.
					readerHistoryFile.ReadHeaders();

					while (readerHistoryFile.ReadRecord())
					{
						//update progress bar
						progForm.UpdateProgressBar((int)rowCounter++, false);

						// With SkipRecordsCount 3, the first row gives counter 1 and the second
						// gives 2, both below 3, so they are skipped. The third gives 3, which is
						// not below 3, so it is imported.
						if ((importPackage.IsSkipRecords) && ((decimal)rowCounter < importPackage.SkipRecordsCount))
						{
							continue;
						}

						//Write status
						this.UpdateStatus(String.Format(Properties.Messages.Default.ImportStatus,
							rowCounter, rowCount));

						//close and cycle act... helps "creep" 
						if (rowCounter % 500 == 0)
						{
							try
							{
								Application.DoEvents();
							}
							catch { }
						}

						// Every 5000 rows the session is rebuilt. This call is outside the try, so
						// a failed logon here ends Import.
						if (rowCounter % 5000 == 0)
						{
							CycleAct();
						}

						// This source ID is also the key that CreateHistory uses for the link and
						// attachment lookups.
						Guid recordId = this.parser.GetGuidFromObject(readerHistoryFile[Properties.Messages.Default.RecordID]);

						// When matching IDs, a row whose ID already exists as a HISTORYID is
						// skipped. No history is created for it and no mapping row is written.
						if (importPackage.IsMatchID)
						{
							//Don't create history if it exists
							DataTable htbl = sqlF.GetTable("SELECT RecordID FROM [History] WHERE HISTORYID = '" + recordId.ToString() + "'").DataTable;
							if (htbl != null && htbl.Rows.Count > 0)
							{
								continue;
							}
						}

						try
						{
							// A null result means Update failed and CreateHistory has already
							// logged it. Exceptions thrown earlier in CreateHistory land in the
							// catch below.
							History history = CreateHistory(readerHistoryFile);
							if (history != null)
							{
								// A mapping row is written only for a non-empty source ID, so
								// Guid.Empty sources leave no trace in the recorded CSV.
								if (recordId != Guid.Empty)
								{
									historyWriter.WriteRecord(new string[] { recordId.ToString(), 
											history.ID.ToString() });
								}
							}
						}
						catch (Exception ex)
						{
							// The inner exception's message is logged when one exists, because it
							// usually carries the underlying cause.
							if (ex.InnerException == null)
							{
								//On Error 
								logger.WriteLogger(string.Format(Properties.Messages.Default.JustIDNoError,
								recordId,
								ex.Message));
							}
							else
							{
								//On Error 
								logger.WriteLogger(string.Format(Properties.Messages.Default.ActualError,
								recordId,
								ex.InnerException.Message));
							}
						}
					}

					readerHistoryFile.Close();
				}

				historyWriter.Close();
			}
			#endregion

			this.UpdateStatus(logger.WriteLogger(Properties.Messages.Default.ImportHistoryDetail));

			#region Clean up
			// The private CSV is closed so its rows are flushed before the run reports completion.
			if (csvPrivate != null)
				csvPrivate.Close();

			if (csvPrivate != null)
				csvPrivate = null;

			#endregion

			//Write to the output that this is done
			this.UpdateStatus(logger.WriteLogger(Properties.Messages.Default.Msg166));

			#region Dispose of everything
			if (logger != null)
				logger.CloseLog();

			if (progForm != null)
				progForm.Dispose();

			// The session is released last, after the writers and the log have been closed.
			ACTFM.LogOff();
			ACTFM.Dispose();

			ACTFM = null;
			GC.Collect();

			#endregion
		}
		#region CycleAct
		/// <summary>
		/// Logs off, disposes the session and forces a collection, then logs on again with the
		/// credentials stored by Import. It must not be called before Import has set those fields.
		/// </summary>
		private void CycleAct()
		{
			ACTFM.LogOff();
			ACTFM.Dispose();

			//Set to null
			ACTFM = null;
			//And collect
			GC.Collect();

			//Now start it again
			ACTFM = new ActFramework();
			ACTFM.LogOn(DestDatabase,
				DestUsername, DestPassword);
		}
		#endregion
		#region CreateHistory
		/// <summary>
		/// Builds and saves one History from the reader's current row. Returns the history, or null
		/// if Update fails.
		/// </summary>
		private History CreateHistory(CsvReader readerHistoryFile)
		{
			Guid recordId = parser.GetGuidFromObject(readerHistoryFile[Properties.Messages.Default.RecordID]);

			int typeId = parser.GetIntValue(readerHistoryFile[Properties.Messages.Default.TypeId]);

			//Here we go
			History history = ACTFM.Histories.CreateHistory();

			// New histories are always created non-private. When the source flag is set, the new
			// ID goes to the private CSV instead.
			history.IsPrivate = false;
			if (parser.GetBoolValue(readerHistoryFile[Properties.Messages.Default.IsPrivate]))
				csvPrivate.WriteRecord(new string[] { history.ID.ToString() });

			history.Regarding = readerHistoryFile[Properties.Messages.Default.Regarding];

			// When stripping, empty or whitespace-only details leave Details unset. Text that
			// starts with the RTF header goes through the RichTextBox, and any other text goes
			// through the HTML converter.
			if (IsStripRTFHTML)
			{
				String details = readerHistoryFile[Properties.Messages.Default.Details];
				if (details.Trim() != "")
				{
					if (details.StartsWith(Properties.Messages.Default.RTFHeader))
					{
						// The box is cleared first so no text is left over from an earlier row.
						richTextBox.Clear();
						richTextBox.Rtf = details;
						details = richTextBox.Text;
					}
					else
						details = htmlUtilities.ConvertToPlainText(details);

					history.Details = details;
				}
			}
			else
				history.Details = readerHistoryFile[Properties.Messages.Default.Details];

			if (htHistoryTypes.ContainsKey(typeId))
				history.HistoryType = ((HistoryType)htHistoryTypes[typeId]);
			else
				history.HistoryType = historyTypeError;

			// A date that fails to parse leaves its property at its default. Start and end times
			// go through TimeZoneData.GetTimeZoneOffset, while the create and edit dates below are
			// set as parsed.
			DateTimeCustom startTime = parser.GetDateValue(readerHistoryFile[Properties.Messages.Default.StartTime]);
			if (!startTime.IsError)
				history.StartTime = TimeZoneData.
					GetTimeZoneOffset(startTime.DateTimeValue);

			DateTimeCustom endTime = parser.GetDateValue(readerHistoryFile[Properties.Messages.Default.EndTime]);
			if (!endTime.IsError)
				history.EndTime = TimeZoneData.GetTimeZoneOffset(endTime.DateTimeValue);

			// Create and edit dates are set through the data-exchange interface rather than
			// directly on the history.
			ISupportDataExchangeEntity dataExchange = history;

			DateTimeCustom timestamp = parser.GetDateValue(readerHistoryFile[Properties.Messages.Default.Timestamp]);
			if (!timestamp.IsError)
				dataExchange.SetCreateDate(timestamp.DateTimeValue);

			DateTimeCustom editDate = parser.GetDateValue(readerHistoryFile[Properties.Messages.Default.EditDate]);
			if (!editDate.IsError)
				dataExchange.SetEditDate(editDate.DateTimeValue);

			Guid manageUserId = parser.GetGuidFromObject(readerHistoryFile[Properties.Messages.Default.ManageUserId]);
			// A user ID with no mapping falls back to the logged-on user. The same rule applies to
			// the creator below.
			if (htUIDMap_USERS.ContainsKey(manageUserId))
				history.ManageUserID = (Guid)htUIDMap_USERS[manageUserId];
			else
				history.ManageUserID = loggedOnUser.ID;

			Guid createUserId = parser.GetGuidFromObject(readerHistoryFile[Properties.Messages.Default.CreateUserId]);
			if (htUIDMap_USERS.ContainsKey(createUserId))
				history.CreateUserID = (Guid)htUIDMap_USERS[createUserId];
			else
				history.CreateUserID = loggedOnUser.ID;

			// The link list is set only when the lookup returns at least one destination ID. An
			// empty result leaves it untouched.
			if (htUIDMap_CONTACTSHISTORIES.ContainsKey(recordId))
			{
				Guid[] contactUIDs = recordedData.GetGuids(htUIDMap_CONTACTS, htUIDMap_CONTACTSHISTORIES, recordId);
				if (contactUIDs.Length != 0)
					history.ContactList = ACTFM.Contacts.GetContactsByID(null, contactUIDs);
			}

			if (htUIDMap_COMPANIESHISTORIES.ContainsKey(recordId))
			{
				Guid[] companyUIDs = recordedData.GetGuids(htUIDMap_COMPANIES, htUIDMap_COMPANIESHISTORIES, recordId);
				if (companyUIDs.Length != 0)
					history.CompanyList = ACTFM.Companies.GetCompaniesByID(null, companyUIDs);
			}

			if (htUIDMap_GROUPSHISTORIES.ContainsKey(recordId))
			{
				Guid[] groupUIDs = recordedData.GetGuids(htUIDMap_GROUPS, htUIDMap_GROUPSHISTORIES, recordId);
				if (groupUIDs.Length != 0)
					history.GroupList = ACTFM.Groups.GetGroupsByID(null, groupUIDs);
			}

			if (htUIDMap_OPPSHISTORIES.ContainsKey(recordId))
			{
				Guid[] oppUIDs = recordedData.GetGuids(htUIDMap_OPPS, htUIDMap_OPPSHISTORIES, recordId);
				if (oppUIDs.Length != 0)
					history.OpportunityList = ACTFM.Opportunities.GetOpportunitiesByID(null, oppUIDs);
			}

			#region Add Attachments
			// AddAttachment returns status text. The text is logged against the source ID only
			// when it is not empty.
			if (htAttachmentData.ContainsKey(recordId))
			{
				string attachments =
					Attachments.AddAttachment(ACTFM, ((AttachmentData)htAttachmentData[recordId]),
					history, htPaths[Properties.Messages.Default.SourceData_FromFolder].ToString(), importPackage.CSVFileLocation + Properties.Messages.Default.CSVPath);

				if (attachments != "")
					logger.WriteLogger(string.Format(Properties.Messages.Default.AttachmentStatus, recordId, attachments));
			}
			#endregion

			// Update is what saves the history. If it fails, the error is logged here and null is
			// returned, so the caller writes no mapping.
			try
			{
				history.Update();
				richTextBox.Clear();
				return history;
			}
			catch (Exception ex)
			{
				if (ex.InnerException == null)
				{
					//On Error 
					logger.WriteLogger(string.Format(Properties.Messages.Default.JustIDNoError, recordId, ex.Message));
				}
				else
				{
					//On Error 
					logger.WriteLogger(string.Format(Properties.Messages.Default.ActualError, recordId, ex.InnerException.Message));

				}
				return null;
			}
		}
		#endregion

		/// <summary>
		/// Creates and shows the progress form on the first call, then processes events so it
		/// paints. This is why Import sends a status message before it touches progForm.
		/// </summary>
		private void UpdateStatus(String msgIn)
		{

			if (this.progForm == null)
			{
				this.progForm = new ProgressForm();
				this.progForm.Show();
				Application.DoEvents();
			}

			this.progForm.UpdateStatusText(msgIn);

		}
	}
}
