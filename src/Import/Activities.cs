/*
 * Imports activity records from CSV exports into a destination database through an ActFramework
 * connection, using the paths and credentials in an ImportPackage. It first loads lookup tables:
 * old-to-new id maps for users, contacts, companies, groups, opportunities, teams, resources and
 * activity types, per-activity link lists, attachment data and accessor rows. It then reads
 * ACTIVITIES_DATA.csv row by row and builds an activity template from each row: type, dates
 * shifted by the local UTC offset, recurrence, time zone, linked records, creator and organizer.
 * Each saved activity's old and new ids go to an export file, and new ids of rows flagged private
 * go to an exclusions file. CycleAct logs off and on again every 1000 rows, and UpdateStatus
 * lazily creates the progress form that every progress call depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using DataStreams.Csv;
using Act.Framework;
using Act.Framework.TimeZone;
using Act.Shared;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.Framework.Companies;
using Act.Framework.Activities;
using Act.Framework.ActivityResources;
using Act.Framework.Users;
using Act.Framework.CalendarDelegates;
using Act.Framework.Groups;

using Keystroke.SQLFunctions;

using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.ACT;

namespace EVLEVAN.DataBoss.Import
{
	/// <summary>
	/// Import sets up the connection, maps and writers as fields, and CycleAct and UpdateStatus
	/// read and replace them, so the helpers only work inside a run of Import.
	/// </summary>
	class Activities
	{
		#region Members
		/// <summary>
		/// Replaced by CycleAct every 1000 data rows, then logged off, disposed and set to null
		/// when Import ends.
		/// </summary>
		private ActFramework ACTFM;
		private Parser parser = new Parser();
		private RecordedData recordedData = new RecordedData();

		/// <summary>
		/// Filled from the connected database rather than from CSV files.
		/// </summary>
		private Hashtable htACTUsersGuid;
		private Hashtable htACTUsersFullname;
		/// <summary>
		/// Maps from exported ids to destination ids, loaded from the ACTIVITIES CSV files; Import
		/// uses them to remap linked records only when IsMatchID is set.
		/// </summary>
		private Hashtable htUIDMap_USERS;
		private Hashtable htUIDMap_CONTACTS;
		private Hashtable htUIDMap_COMPANIES;
		private Hashtable htUIDMap_GROUPS;
		private Hashtable htUIDMap_OPPS;

		/// <summary>
		/// Keyed by activity Guid; each link map holds a List&lt;Guid&gt; of linked ids per
		/// activity, which Import casts back to that type.
		/// </summary>
		private Hashtable htUIDMap_ACTIVITYCLEARED;
		private Hashtable htUIDMap_ACTIVITYCONTACTS;
		private Hashtable htUIDMap_ACTIVITYCOMPANIES;
		private Hashtable htUIDMap_ACTIVITYGROUPS;
		private Hashtable htUIDMap_ACTIVITYOPPS;
		private Hashtable htUIDMap_ACTIVITYACCESSORS;
		private Hashtable htUIDMap_ACTIVITYPRIORITIES;
		private Hashtable htUIDMap_ACTIVITYTYPES;
		private Hashtable htUIDMap_RESOURCES;

		/// <summary>
		/// Loaded alongside the other maps; users are read with NEW_ID before OLD_ID, teams with
		/// OLD_ID before NEW_ID.
		/// </summary>
		private Hashtable htUIDMap_ACCESSORUSERS;
		private Hashtable htUIDMap_ACCESSORTEAMS;

		/// <summary>
		/// htAttachmentData is keyed by old activity id, and htPaths must hold a "PATH" entry for
		/// attachments to be added.
		/// </summary>
		private Hashtable htAttachmentData;
		private Hashtable htPaths;

		/// <summary>
		/// Created and shown on first use by UpdateStatus, and disposed and cleared at the end of
		/// Import.
		/// </summary>
		private ProgressForm progForm;
		/// <summary>
		/// Kept as fields so CycleAct can log on again with the same database and credentials.
		/// </summary>
		private string DestDatabase;
		private string DestUsername;
		private string DestPassword;

		private Logger logger;

		private ImportPackage importPackage;
		/// <summary>
		/// Holds the new ids of activities whose PRIVATE column is true, under a single ID header.
		/// </summary>
		private CsvWriter csvPrivate;

		#endregion

		#region Functional Methods
		/// <summary>
		/// Returns without importing when the destination database or username is blank, or when
		/// logon fails. On a failed logon it shows a message box, or writes only a log line when
		/// isAuto is true. Cleared activities are skipped unless isImportClearedActivies is true.
		/// </summary>
		internal void Import(EVLEVAN.DataBoss.Packages.ImportPackage importPackage, bool isAuto, bool isImportClearedActivies)
		{
			int intTypeID;
			DateTimeCustom objDateTimeCustom;
			DateTimeCustom objDateTimeCustom1;
			ActivityTemplate minActivity;
			ActivityRecurPeriod recurPeriod;
			TimeZoneStruct tzInfoStruct;
			SystemTime SysTimeStandard;
			SystemTime SysTimeDaylight;
			DateTimeCustom recurEndDate;
			Guid[] guidContactsArray;
			Guid[] guidCompaniesArray;
			Guid[] guidGroupsArray;
			Guid[] guidOppsArray;
			List<Guid> alContacts;
			List<Guid> alContactsByAct;
			int iCounterContact;
			List<Guid> alCompaniesByAct;
			List<Guid> alCompanies;
			int iCounterCompany;
			int recurDays;
			ActivityRecurDayType recurDayType;
			ActivityRecurSpec activeSpec;
			List<Guid> alGroupsByAct;
			List<Guid> alGroups;
			List<Guid> alOppsByAct;
			List<Guid> alOpps;
			int iCounterGroup;
			int iCounterOpp;
			Guid guidUserId;
			Guid guidOrganizerId;
			Act.Framework.TimeZone.TimeZoneInfo tzInfoEntity;
			CalendarDelegateGrantor calendarDelegateGrantor;
			int recordIndex;
			int numRecords;

			System.GC.Collect();

			this.DestDatabase = importPackage.DestDatabase;
			this.DestUsername = importPackage.DestUsername;
			// The exclusions file is opened and given its header before the credential check
			// below, so a blank database or username still leaves this file open.
			this.csvPrivate = new CsvWriter(importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_PRIVACY_EXCLUSIONS.csv");
			csvPrivate.WriteRecord(new string[] { "ID" });

			if(importPackage.DestDatabase.Trim() == "" || importPackage.DestUsername.Trim() == "")
			{
				return;
			}

			// The password is stored only after the check above, and CycleAct reads it from here.
			this.DestPassword = importPackage.DestPassword;
			this.importPackage = importPackage;
			this.logger = new Log.Logger(importPackage.CSVFileLocation + "/ACTIVITIES_DataImport.log");

			this.logger.OpenLog(true, false);

			// Logon and Test Connection
			try
			{
				// This first UpdateStatus call also creates the progress form that the progress
				// calls further down need.
				this.UpdateStatus(this.logger.WriteLogger("Initial Data..."));
				ACTFM = new ActFramework();
				ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
			}
			catch(Exception pEx)
			{
				if(isAuto)
				{
					this.UpdateStatus(this.logger.WriteLogger("Error: Unable to connect to the destination database."));
				}
				else
				{
					MessageBox.Show("Cannot connect to database.\n\nError: \n" + pEx.Message, "EVLEVAN DataBoss", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return;
			}

			this.htACTUsersGuid = ACTUsersTeams.GetACTUsersWithGUID(ACTFM);
			this.htACTUsersFullname = ACTUsersTeams.GetACTUsersWithFullname(ACTFM);
			this.htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_USERS.csv", "OLD_ID", "NEW_ID");
			// The contacts map is read with NEW_ID before OLD_ID, the reverse of the companies,
			// groups and opportunities maps, and the contact ids linked to an activity are looked
			// up as its keys.
			this.htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_CONTACTS.csv", "NEW_ID", "OLD_ID");
			this.htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_COMPANIES.csv", "OLD_ID", "NEW_ID");
			this.htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_GROUPS.csv", "OLD_ID", "NEW_ID");
			this.htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_OPPORTUNITIES.csv", "OLD_ID", "NEW_ID");

			this.htUIDMap_ACTIVITYCLEARED = recordedData.GetUIDs(htUIDMap_ACTIVITYCLEARED, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_ACTIVITYCLEARED.csv", "ID", "CLEARED");
			// These give, per activity id, the list of linked contact, company, group or
			// opportunity ids, taken from the named column of each file.
			this.htUIDMap_ACTIVITYCONTACTS = recordedData.GetMutableEntityUIDs(htUIDMap_ACTIVITYCONTACTS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_CONTACTS.csv", "ID", "ACTIVITYCOLLECTION.CONTACT_ID");
			this.htUIDMap_ACTIVITYCOMPANIES = recordedData.GetMutableEntityUIDs(htUIDMap_ACTIVITYCOMPANIES, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_COMPANIES.csv", "ID", "COMPANIES.COMPANY_ID");
			this.htUIDMap_ACTIVITYGROUPS = recordedData.GetMutableEntityUIDs(htUIDMap_ACTIVITYGROUPS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_GROUPS.csv", "ID", "GROUP_ID");
			this.htUIDMap_ACTIVITYOPPS = recordedData.GetMutableEntityUIDs(htUIDMap_ACTIVITYOPPS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_OPPORTUNITIES.csv", "ID", "OPPORTUNITY_ID");
			this.htUIDMap_ACTIVITYPRIORITIES = ActivityPriorities.GetActivityPrioritiesTYPEID(ACTFM);
			// The activity-type map that the activity types import writes.
			this.htUIDMap_ACTIVITYTYPES = recordedData.GetIDs(htUIDMap_ACTIVITYTYPES, importPackage.CSVFileLocation + "HistoryTypes.CSV", "ActivityTypeID", "NewActivityTypeID");

			this.htUIDMap_ACCESSORUSERS = recordedData.GetUIDs(htUIDMap_ACCESSORUSERS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_USERS.csv", "NEW_ID", "OLD_ID");
			this.htUIDMap_ACCESSORTEAMS = recordedData.GetUIDs(htUIDMap_ACCESSORTEAMS, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_TEAMS.csv", "OLD_ID", "NEW_ID");

			// Addtional Activity Data
			this.htAttachmentData = recordedData.GetAttachmentData(this.htAttachmentData, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_ATTACHMENTDATA.csv", "OLD_ID");
			this.htPaths = recordedData.GetPaths(this.htPaths, importPackage.CSVFileLocation + "/ACTIVITIES/PATH/ACTIVITIES_PATH.csv");
			this.htUIDMap_RESOURCES = recordedData.GetUIDs(this.htUIDMap_RESOURCES, importPackage.CSVFileLocation + "/ACTIVITIES/ACTIVITIES_RESOURCES.csv", "NEW_ID", "OLD_ID");

			// Indexes the destination's resources by Key; when two resources share a key, only the
			// first one is kept.
			Hashtable htResources = new Hashtable();
			foreach(ActivityResource res in ACTFM.ActivityResources.GetResources())
			{
				if(!htResources.ContainsKey(res.Key))
				{
					htResources.Add(res.Key, res);
				}
			}

			// Prepopulate Activity Template Accessors
			this.htUIDMap_ACTIVITYACCESSORS = new Hashtable();
			this.UpdateStatus(this.logger.WriteLogger("Loading Activity Accessors..."));

			string accessorsFile = string.Format("{0}{1}", importPackage.CSVFileLocation, "/ACTIVITIES/ACTIVITIES_ACTIVITYACCESSORS.csv");
			recordIndex = 0;
			// Works only because the UpdateStatus call just above has already ensured progForm
			// exists.
			this.progForm.SetProgressMinimum(recordIndex);
			numRecords = CSVData.GetRowCount(accessorsFile);
			this.progForm.SetProgressMaximum(numRecords);
			using(CsvReader csv = new CsvReader(accessorsFile))
			{
				csv.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
				CSVSettings.TextQualifierData textQualifer = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
				csv.Settings.TextQualifier = textQualifer.TextQualifier;
				csv.Settings.UseTextQualifier = textQualifer.UseTextQualifier;
				csv.Settings.SafetySwitch = false;
				csv.ReadHeaders();

				while(csv.ReadRecord())
				{
					// recordIndex is incremented after it is passed, so the bar shows the count of
					// rows read before this one.
					progForm.UpdateProgressBar(recordIndex++, false);

					// The test runs on the incremented index, so a SkipRecordsCount of 5 skips the
					// rows numbered 1 to 4 and processes the fifth row onward.
					if(this.importPackage.IsSkipRecords && recordIndex < this.importPackage.SkipRecordsCount)
					{
						continue;
					}

					this.UpdateStatus(string.Format("Loading accessor {0} of {1}...", recordIndex, numRecords));
					// Lets the UI repaint every 500 accessor rows without paying for DoEvents on
					// each row.
					if(recordIndex % 500 == 0)
					{
						Application.DoEvents();
					}

					Guid guidAccessorActivityID = parser.GetGuidFromObject(csv["ID"]);
					EVLEVAN.DataBoss.Packages.ActivityAccessor accCompInfo = GetActivityAccessor(csv);
					// The key joins the row's ID with the accessor's AccessorID. Hashtable.Add
					// throws on a repeated key, and nothing here catches it, so a duplicate pair
					// ends the import.
					this.htUIDMap_ACTIVITYACCESSORS.Add(guidAccessorActivityID.ToString() + "_" + accCompInfo.AccessorID.ToString(), accCompInfo);
				}
			}

			this.UpdateStatus(this.logger.WriteLogger("Importing Activities..."));
			Application.DoEvents();

			// Records an OLD_ID/NEW_ID pair for each activity that saves successfully; skipped or
			// failed rows are not written.
			using(CsvWriter writerExportID = new CsvWriter(string.Format("{0}{1}", importPackage.CSVFileLocation, "/ACTIVITIES_Exported_IDs.csv")))
			{
				writerExportID.WriteRecord(new string[] { "OLD_ID", "NEW_ID" });

				string dataFile = string.Format("{0}{1}", importPackage.CSVFileLocation, @"\ACTIVITIES\ACTIVITIES_DATA.csv");
				recordIndex = 0;
				this.progForm.SetProgressMinimum(recordIndex);
				numRecords = CSVData.GetRowCount(dataFile);
				this.progForm.SetProgressMaximum(numRecords);

				// The application password from SQLFunctions lets sqlFunctions run the direct
				// table query used for the IsMatchID check.
				string appPass = SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
				SQLFunctions sqlFunctions = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, appPass);

				using(CsvReader csv = new CsvReader(dataFile))
				{
					csv.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
					CSVSettings.TextQualifierData textQualifer = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
					csv.Settings.TextQualifier = textQualifer.TextQualifier;
					csv.Settings.UseTextQualifier = textQualifer.UseTextQualifier;
					csv.Settings.SafetySwitch = false;
					csv.ReadHeaders();

					while(csv.ReadRecord())
					{
						progForm.UpdateProgressBar(recordIndex++, false);

						if(this.importPackage.IsSkipRecords && recordIndex < this.importPackage.SkipRecordsCount)
						{
							continue;
						}

						this.UpdateStatus(string.Format("Importing {0} of {1}...", recordIndex, numRecords));
						// The UI is pumped every 100 rows, and the connection is recycled every
						// 1000 rows through CycleAct.
						if(recordIndex % 100 == 0)
						{
							Application.DoEvents();
						}
						if(recordIndex % 1000 == 0)
						{
							CycleAct();
						}

						// Load Basic Properties
						Guid guidActivityID = parser.GetGuidFromObject(csv["ID"]);

						// Rows flagged as recurring records are logged and not imported.
						if(parser.GetBoolValue(csv["RECURRING_RECORD"]))
						{
							this.logger.WriteLogger(string.Format("**SKIPPING RECURRING ACTIVITY - ACT! ACTIVITY ID: {0}", guidActivityID));
							continue;
						}

						if(this.importPackage.IsMatchID)
						{
							// When IsMatchID is set, a row whose ID already exists in TBL_ACTIVITY
							// is skipped, so running the import again does not add it twice.
							DataTable dtExisting = sqlFunctions.GetTable("SELECT ACTIVITYID FROM TBL_ACTIVITY WHERE ACTIVITYID = '" + guidActivityID.ToString() + "'").DataTable;
							if(dtExisting != null && dtExisting.Rows.Count > 0)
							{
								continue;
							}
						}

						// Skip Cleared Activities -------------------------------------
						if(!isImportClearedActivies && this.htUIDMap_ACTIVITYCLEARED.ContainsKey(guidActivityID))
						{
							this.logger.WriteLogger(string.Format("**SKIPPING CLEARED ACTIVITY - ACT! ACTIVITY ID: {0} ({1})", guidActivityID, csv["ACTIVITY_TITLE"]));
							continue;
						}
						// ---------------------------------------------------------

						// Create new Activity (Activity Template) -------------------
						minActivity = ACTFM.Activities.CreateActivity();
						intTypeID = parser.GetIntValue(csv["ACTIVITY_TYPE"]);
						// A type id found in the type map is replaced by its mapped id. Otherwise
						// the raw id is tried, and type 0 is used when the framework rejects it.
						if(htUIDMap_ACTIVITYTYPES.ContainsKey(intTypeID))
						{
							minActivity.Type = ACTFM.Activities.GetActivityType((int)htUIDMap_ACTIVITYTYPES[intTypeID]);
						}
						else
						{
							try
							{
								minActivity.Type = ACTFM.Activities.GetActivityType(intTypeID);
							}
							catch(Exception)
							{
								logger.WriteLogger("**INVALID INTERNAL ACTIVITY TYPE ID#:  " + intTypeID + "  -  FOR ACCOSIATED ACTIVITY ID#:  " + guidActivityID);
								minActivity.Type = ACTFM.Activities.GetActivityType(0); // PHONE CALL
							}
						}

						minActivity.Regarding = csv["ACTIVITY_TITLE"];
						objDateTimeCustom = parser.GetDateValue(csv["START_DATE"]);
						if(!objDateTimeCustom.IsError)
						{
							// Adds the local UTC offset at that date. For example, with an offset
							// of -5 hours, 10:00 becomes 05:00, and a date in daylight time uses
							// the daylight offset.
							minActivity.StartTime = objDateTimeCustom.DateTimeValue + TimeZone.CurrentTimeZone.GetUtcOffset(objDateTimeCustom.DateTimeValue);
						}
						objDateTimeCustom1 = parser.GetDateValue(csv["TIMESTAMP"]);
						if(!objDateTimeCustom1.IsError)
						{
							minActivity.EndTime = objDateTimeCustom1.DateTimeValue + TimeZone.CurrentTimeZone.GetUtcOffset(objDateTimeCustom1.DateTimeValue);
						}

						minActivity.IsTimeless = parser.GetBoolValue(csv["TIMELESS"]);
						minActivity.Location = parser.GetCorrectedString(csv["LOCATION"], -1);
						// IsPrivate is always false here; a private row is instead listed in the
						// exclusions file after saving.
						minActivity.IsPrivate = false;
						minActivity.Details = csv["ACTIVITY_NOTE"];
						minActivity.IsEvent = parser.GetBoolValue(csv["ALLDAYEVENT"]);
						minActivity.SourceId = ActivityParser.GetActivitySource(csv["SOURCE_ID"]);
						minActivity.ExternalId = csv["EXT_UNIQUE_ID"];
						recurPeriod = ActivityParser.GetRecurringPeriod(csv["RECURS"]);
						// A recurrence is built only when RECURS parses to a defined period. Any
						// exception while building it is reported, and the activity is then saved
						// without a recurrence.
						if(recurPeriod != ActivityRecurPeriod.Undefined)
						{
							try
							{
								recurDays = parser.GetIntValue(csv["PERIODNUM"]);
								recurDayType = ActivityParser.GetRecurDayType(csv["EVERYWEEKDAY"]);
								ActivityRecurDay recurDay = new ActivityRecurDay(recurDays, true);
								recurDay.DayType = recurDayType;
								recurEndDate = parser.GetDateValue(csv["ONDATE"]);
								// A missing or unparsable ONDATE falls back to the current time as
								// the end date before the offset is added.
								if(recurEndDate.IsError)
								{
									recurEndDate.DateTimeValue = DateTime.Now;
									logger.WriteLogger("No recurrence end date for  : " + guidActivityID + "   (" + csv["LASTOCCUR"] + ")");
								}
								activeSpec = new ActivityRecurSpec(parser.GetIntValue(csv["NUMOCCUR"]), recurPeriod, ActivityParser.GetActivityRecurModifer(csv["PERIOD"]), recurDay, parser.GetIntValue(csv["DAYNUM"]), recurEndDate.DateTimeValue + TimeZone.CurrentTimeZone.GetUtcOffset(recurEndDate.DateTimeValue), parser.GetBoolValue(csv["RECURDSRANGE"]));
								minActivity.RecurSpec = activeSpec;
							}
							catch(Exception pEx)
							{
								UpdateStatus(this.logger.WriteLogger("**Unable to setup recurringence for: " + guidActivityID + "  (" + pEx.Message + ")"));
							}
						}

						// Activity Timezone
						tzInfoEntity = new Act.Framework.TimeZone.TimeZoneInfo();
						// Bias values and the standard and daylight change dates come straight
						// from the row, while the zone names are left empty.
						tzInfoStruct = new TimeZoneStruct();
						tzInfoStruct.Bias = parser.GetIntValue(csv["BIAS"]);
						tzInfoStruct.DaylightBias = parser.GetIntValue(csv["DAYLIGHT BIAS"]);

						// Timezone Standard Date
						SysTimeStandard = new SystemTime();
						SysTimeStandard.Month = parser.GetShortValue(csv["STANDARD MONTH"]);
						SysTimeStandard.DayOfWeek = parser.GetShortValue(csv["STANDARD DAY OF WEEK"]);
						SysTimeStandard.Day = parser.GetShortValue(csv["STANDARD DAY"]);
						SysTimeStandard.Hour = parser.GetShortValue(csv["STANDARD HOUR"]);
						SysTimeStandard.Minute = parser.GetShortValue(csv["STANDARD MINUTE"]);
						tzInfoStruct.StandardDate = SysTimeStandard;
						tzInfoStruct.StandardName = "";
						tzInfoStruct.StandardBias = parser.GetIntValue(csv["STANDARD BIAS"]);

						// Daylight Date
						SysTimeDaylight = new SystemTime();
						SysTimeDaylight.Month = parser.GetShortValue(csv["DAYLIGHT MONTH"]);
						SysTimeDaylight.DayOfWeek = parser.GetShortValue(csv["DAYLIGHT DAY OF WEEK"]);
						SysTimeDaylight.Day = parser.GetShortValue(csv["DAYLIGHT DAY"]);
						SysTimeDaylight.Hour = parser.GetShortValue(csv["DAYLIGHT HOUR"]);
						SysTimeDaylight.Minute = parser.GetShortValue(csv["DAYLIGHT MINUTE"]);
						tzInfoStruct.DaylightDate = SysTimeDaylight;
						tzInfoStruct.DaylightName = "";
						tzInfoEntity.TZStruct = tzInfoStruct;
						minActivity.ActivityTimeZone = tzInfoEntity;

						// Get the Associated Contacts, Companies, Groups and Opps for the Activity
						if(htUIDMap_ACTIVITYCONTACTS.ContainsKey(guidActivityID))
						{
							alContacts = new List<Guid>();
							alContactsByAct = (List<Guid>)htUIDMap_ACTIVITYCONTACTS[guidActivityID];
							// With IsMatchID, each linked id is remapped and ids without a mapping
							// are dropped. Without it, the exported ids are used unchanged.
							if(this.importPackage.IsMatchID)
							{
								for(iCounterContact = 0; iCounterContact < alContactsByAct.Count; iCounterContact++)
								{
									if(htUIDMap_CONTACTS.ContainsKey(alContactsByAct[iCounterContact]))
									{
										alContacts.Add((Guid)htUIDMap_CONTACTS[alContactsByAct[iCounterContact]]);
									}
								}
							}
							else
							{
								alContacts.AddRange(alContactsByAct);
							}
							guidContactsArray = new Guid[alContacts.Count];
							alContacts.CopyTo(guidContactsArray);
							// If no linked contacts remain after remapping, the activity keeps its
							// default contact collection.
							if(alContacts.Count > 0)
							{
								minActivity.ActivityContacts = new ActivityContactCollection(ACTFM.Contacts.GetContactsByID(null, guidContactsArray));
							}
						}

						if(htUIDMap_ACTIVITYCOMPANIES.ContainsKey(guidActivityID))
						{
							alCompanies = new List<Guid>();
							alCompaniesByAct = (List<Guid>)htUIDMap_ACTIVITYCOMPANIES[guidActivityID];
							if(this.importPackage.IsMatchID)
							{
								for(iCounterCompany = 0; iCounterCompany < alCompaniesByAct.Count; iCounterCompany++)
								{
									if(htUIDMap_COMPANIES.ContainsKey(alCompaniesByAct[iCounterCompany]))
									{
										alCompanies.Add((Guid)htUIDMap_COMPANIES[alCompaniesByAct[iCounterCompany]]);
									}
								}
							}
							else
							{
								alCompanies.AddRange(alCompaniesByAct);
							}
							guidCompaniesArray = new Guid[alCompanies.Count];
							alCompanies.CopyTo(guidCompaniesArray);
							if(alCompanies.Count > 0)
							{
								minActivity.SetCompanies(ACTFM.Companies.GetCompaniesByID(null, guidCompaniesArray));
							}
						}

						if(htUIDMap_ACTIVITYGROUPS.ContainsKey(guidActivityID))
						{
							alGroups = new List<Guid>();
							alGroupsByAct = (List<Guid>)htUIDMap_ACTIVITYGROUPS[guidActivityID];
							if(this.importPackage.IsMatchID)
							{
								for(iCounterGroup = 0; iCounterGroup < alGroupsByAct.Count; iCounterGroup++)
								{
									if(htUIDMap_GROUPS.ContainsKey(alGroupsByAct[iCounterGroup]))
									{
										alGroups.Add((Guid)htUIDMap_GROUPS[alGroupsByAct[iCounterGroup]]);
									}
								}
							}
							else
							{
								alGroups.AddRange(alGroupsByAct);
							}
							// Unlike the other three link blocks, the groups array is allocated
							// only when there is at least one group.
							if(alGroups.Count > 0)
							{
								guidGroupsArray = new Guid[alGroups.Count];
								alGroups.CopyTo(guidGroupsArray);
								minActivity.SetGroups(ACTFM.Groups.GetGroupsByID(null, guidGroupsArray));
							}
						}

						if(htUIDMap_ACTIVITYOPPS.ContainsKey(guidActivityID))
						{
							alOpps = new List<Guid>();
							alOppsByAct = (List<Guid>)htUIDMap_ACTIVITYOPPS[guidActivityID];
							if(this.importPackage.IsMatchID)
							{
								for(iCounterOpp = 0; iCounterOpp < alOppsByAct.Count; iCounterOpp++)
								{
									if(htUIDMap_OPPS.ContainsKey(alOppsByAct[iCounterOpp]))
									{
										alOpps.Add((Guid)htUIDMap_OPPS[alOppsByAct[iCounterOpp]]);
									}
								}
							}
							else
							{
								alOpps.AddRange(alOppsByAct);
							}
							guidOppsArray = new Guid[alOpps.Count];
							alOpps.CopyTo(guidOppsArray);
							if(alOpps.Count > 0)
							{
								minActivity.SetOpportunities(ACTFM.Opportunities.GetOpportunitiesByID(null, guidOppsArray));
							}
						}

						// Create and Edit Dates
						objDateTimeCustom1 = parser.GetDateValue(csv["DATE_CREATED"]);
						if(!objDateTimeCustom1.IsError)
						{
							minActivity.SetCreateDate(objDateTimeCustom1.DateTimeValue + TimeZone.CurrentTimeZone.GetUtcOffset(objDateTimeCustom1.DateTimeValue));
						}
						objDateTimeCustom = parser.GetDateValue(csv["DATE_MODIFIED"]);
						if(!objDateTimeCustom.IsError)
						{
							minActivity.SetEditDate(objDateTimeCustom.DateTimeValue + TimeZone.CurrentTimeZone.GetUtcOffset(objDateTimeCustom.DateTimeValue));
						}

						// Record Creator
						Guid guidOldUserId = parser.GetGuidFromObject(csv["CREATED_BY_ID"]);
						// The creator falls back to the logged-on user when the old id has no
						// mapping or maps to Guid.Empty.
						if(htUIDMap_USERS.ContainsKey(guidOldUserId))
						{
							guidUserId = (Guid)htUIDMap_USERS[guidOldUserId];
							if(guidUserId != Guid.Empty)
							{
								minActivity.SetCreateUserID(guidUserId);
							}
							else
							{
								minActivity.SetCreateUserID(this.ACTFM.CurrentUser.ID);
							}
						}
						else
						{
							minActivity.SetCreateUserID(this.ACTFM.CurrentUser.ID);
						}

						// Organizer
						CalendarDelegateManager cdMgr = this.ACTFM.CalendarDelegates;
						Guid guidOldOrganizerId = parser.GetGuidFromObject(csv["ORGANIZER_ACCESSOR_ID"]);
						// With IsMatchID, the organizer is mapped through the users map, or else
						// set to the logged-on user; no null check follows a lookup here. Without
						// IsMatchID, the old id is looked up directly, and the logged-on user is
						// used when no grantor is found.
						if(this.importPackage.IsMatchID)
						{
							if(htUIDMap_USERS.ContainsKey(guidOldOrganizerId))
							{
								guidOrganizerId = (Guid)htUIDMap_USERS[guidOldOrganizerId];
								if(guidOrganizerId != Guid.Empty)
								{
									calendarDelegateGrantor = cdMgr.GetCalendarDelegateGrantorByAccessorId(guidOrganizerId);
								}
								else
								{
									calendarDelegateGrantor = cdMgr.GetCalendarDelegateGrantorByAccessorId(this.ACTFM.CurrentUser.ID);
								}
							}
							else
							{
								calendarDelegateGrantor = cdMgr.GetCalendarDelegateGrantorByAccessorId(this.ACTFM.CurrentUser.ID);
							}
						}
						else
						{
							calendarDelegateGrantor = cdMgr.GetCalendarDelegateGrantorByAccessorId(guidOldOrganizerId);
							if(calendarDelegateGrantor == null)
							{
								calendarDelegateGrantor = cdMgr.GetCalendarDelegateGrantorByAccessorId(this.ACTFM.CurrentUser.ID);
							}
						}
						minActivity.Organizer = calendarDelegateGrantor;
						// ---------------------------------------------------------

						// Save the activity and record the exported ids ------------
						// Guid activityID, Guid exportedActivityID
						try
						{
							// If Update throws, the failure is logged and the row ends here, so
							// neither id file gets an entry and no attachments are added.
							minActivity.Update();
							writerExportID.WriteRecord(new string[] { guidActivityID.ToString(), minActivity.ActivityId.ToString() });
							if(parser.GetBoolValue(csv["PRIVATE"]))
							{
								csvPrivate.WriteRecord(new string[] { minActivity.ActivityId.ToString() });
							}
						}
						catch(Exception pEx)
						{
							this.logger.WriteLogger("**UNABLE TO SAVE ACTIVITY: OLD ID-" + guidActivityID + "  --  " + pEx.Message);
							continue;
						}
						// ---------------------------------------------------------

						try
						{
							// The returned instances are not kept. The call only confirms the
							// saved activity can be read back, and a failure skips attachments for
							// this row.
							this.ACTFM.Activities.GetActivityInstancesByActivityId(new Guid[] { minActivity.ActivityId });
						}
						catch(Exception pEx)
						{
							this.logger.WriteLogger("Unable to Get Activity ID from DB:  Activity ID-" + minActivity.ActivityId + "    " + pEx.Message);
							continue;
						}

						// Attachments ----------------------------------------
						if(htAttachmentData.ContainsKey(guidActivityID))
						{
							try
							{
								// A non-empty return is a reported error. A missing "PATH" entry
								// makes ToString throw, and that exception is caught and logged
								// below.
								string msg = Attachments.AddAttachment(ACTFM, (AttachmentData)htAttachmentData[guidActivityID], minActivity, htPaths["PATH"].ToString(), this.importPackage.CSVFileLocation + @"\ACTIVITIES\PATH\");
								if(msg != "")
								{
									this.logger.WriteLogger("**ERROR WHILE ATTACHING EXTERNAL DOCUMENT TO ACTIVITY (" + guidActivityID + ") " + msg);
								}
							}
							catch(Exception pEx)
							{
								this.logger.WriteLogger("**UNABLE TO ADD ACTIVITY ATTACHMENTS: \n  Activity ID- " + guidActivityID + "  --  " + pEx.ToString());
							}
						}
					}
				}
				writerExportID.Close();
			}
			// Closed after the data loop, once every private id has been written.
			csvPrivate.Close();

			csvPrivate = null;
			// The connection is logged off and disposed here, so ACTFM is null after Import
			// returns.
			this.ACTFM.LogOff();
			this.ACTFM.Dispose();
			ACTFM = null;
			System.GC.Collect();
			this.UpdateStatus(this.logger.WriteLogger("Import Complete."));
			this.logger.CloseLog();
			// Disposed and dropped here so the next run's UpdateStatus creates a fresh form.
			if(progForm != null)
			{
				progForm.Dispose();
				progForm = null;
			}
		}

		/// <summary>
		/// Logs off and disposes the current connection, then logs on again with the stored
		/// DestDatabase, DestUsername and DestPassword. It must run after Import has set those
		/// fields.
		/// </summary>
		private void CycleAct()
		{

			this.ACTFM.LogOff();
			this.ACTFM.Dispose();
			// RE-CYCLE ACT CONNECTION


			while(ACTFM != null)
			{
				// If it is not null we need to drop it
				ACTFM = null;
				System.GC.Collect();
			}

			ACTFM = new ActFramework();
			this.ACTFM.LogOn(DestDatabase, DestUsername, DestPassword);
		}
#endregion Functional Methods

		#region Helper Methods

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private EVLEVAN.DataBoss.Packages.ActivityAccessor GetActivityAccessor(CsvReader reader)
		{
			EVLEVAN.DataBoss.Packages.ActivityAccessor objActivityAccessor = new EVLEVAN.DataBoss.Packages.ActivityAccessor();
			// AccessorID is read from the ACTIVITY_ID column, and Import uses it as the second
			// half of the accessor map key.
			objActivityAccessor.AccessorID = parser.GetGuidFromObject(reader["ACTIVITY_ID"]);
			objActivityAccessor.ActivityPriorityID = parser.GetIntValue(reader["PRIORITY_ID"]);
			objActivityAccessor.AlarmCleared_Dates = reader["ALARMCLEARED_DATES"];
			objActivityAccessor.BannerColor = parser.GetIntValue(reader["BANNER_COLOR"]);
			objActivityAccessor.Cleared_Dates = reader["CLEARED_DATES"];
			objActivityAccessor.IsAcknowledged = parser.GetBoolValue(reader["IS_ACKNOWLEDGED"]);
			objActivityAccessor.IsAlarmed = parser.GetBoolValue(reader["IS_ALARMED"]);
			objActivityAccessor.IsBanner = parser.GetBoolValue(reader["IS_BANNER"]);
			objActivityAccessor.IsBaseRecord = parser.GetBoolValue(reader["IS_BASE_RECORD"]);
			objActivityAccessor.LeadMinutes = parser.GetIntValue(reader["LEAD_MINUTES"]);
			objActivityAccessor.StatusException_Dates = reader["STATUSEXCEPTION_DATES"];
			// STATUS_ID feeds both StatusNum and StatusNumAccessor, so the two always match.
			objActivityAccessor.StatusNum = parser.GetIntValue(reader["STATUS_ID"]);
			objActivityAccessor.Name = reader["CUST_NAME"];
			objActivityAccessor.TypeNum = parser.GetIntValue(reader["TYPE"]);
			objActivityAccessor.StatusNumAccessor = parser.GetIntValue(reader["STATUS_ID"]);

			return objActivityAccessor;
		}

		/// <summary>
		/// Creates and shows the progress form on the first call after it is null, then sets its
		/// status text; the loop runs once, because the new form is never null.
		/// </summary>
		private void UpdateStatus(string msgIn)
		{
			while(progForm == null)
			{
				this.progForm = new ProgressForm();
				this.progForm.Show();
				Application.DoEvents();
			}
			this.progForm.UpdateStatusText(msgIn);
		}
		#endregion Helper Methods
	}
}
