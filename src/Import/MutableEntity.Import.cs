/*
 * Imports one CSV export of contacts, companies, groups, opportunities or products into an ACT!
 * database through the shared framework object ACTFM. The method logs on, loads
 * source-to-destination ID maps left by earlier imports, and adds a SOURCE_ID field under a
 * database lock if it is missing. It then optionally shows the mapping dialog and reads the map
 * file into mappedFields and mergeColumns. Each source row is matched by ACT ID, then by merge
 * criteria, or else created; mapped values, dates, creator, manager, access, addresses and phones
 * are written, and the source and destination IDs are appended to a SourceUIDs file. Parent
 * companies or groups are linked from that file once every row is done, and then the framework is
 * logged off and disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using DataStreams.Csv;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.Culture;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.SQL;
using Keystroke.SQLFunctions;
using static EVLEVAN.DataBoss.Import.Module;

using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.Users;

using ActMutableEntity = Act.Framework.MutableEntities.MutableEntity;

namespace EVLEVAN.DataBoss.Import
{
    internal partial class MutableEntity
    {
        /// <summary>
        /// Stops the JIT from inlining Import, so it always runs as its own stack frame. When
        /// isAuto is true, no message box or mapping dialog is shown. The mapping dialog also needs
        /// isDisplayMapping to be true. The method works on fields of the partial class, such as
        /// ACTFM, logger, progForm, csvPrivate and the ht* tables, and it replaces several of them
        /// on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto, bool isDisplayMapping)
        {
            // mappedFields maps a source column name to its ACTField. mergeColumns maps a
            // destination alias to the source column name. Both are filled only from the map file,
            // so the merge criteria can read a row's value for a destination field.
            Hashtable mappedFields = null, mergeColumns = null;
            DataTable addressTable = null, phoneTable = null;
            // Stays null when the database has no field with alias SOURCE_ID. That null is what
            // triggers the locked field-creation step further down, except for products.
            MutableEntityFieldDescriptor sourceIdDescriptor = null;
            CriteriaColumn criteriaColumn1 = null, criteriaColumn2 = null, criteriaColumn3 = null;
            // Stays null unless merging is enabled. Each matching branch tests mergeData.IsMerge
            // before criteria.Length, so the array is only read after it has been built.
            Criteria[] criteria = null;
            MergeData mergeData = null;
            string sourceFile;
            // totalRows counts every row read, skipped ones included, and drives the progress bar.
            // rowCount is the row total of the entity file and sets the progress maximum.
            int totalRows, rowCount;

            // Column used to build a merge criteria from the mapped field alias
            CriteriaColumn GetMergeColumn(string alias)
            {
                // An empty alias marks an unused merge slot. Product imports and any other type
                // fall through the switch to null, and any exception from the descriptor lookup is
                // swallowed, so the column is treated as unresolved.
                if (alias == "")
                    return null;
                try
                {
                    switch (importPackage.EntityType)
                    {
                        case RecordType.Contact:
                            return ACTFM.Lookups.GetCriteriaColumn(ACTFM.Contacts.GetContactFieldDescriptor(alias, FieldNameType.Alias));
                        case RecordType.Company:
                            return ACTFM.Lookups.GetCriteriaColumn(ACTFM.Companies.GetCompanyFieldDescriptor(alias, FieldNameType.Alias));
                        case RecordType.Group:
                            return ACTFM.Lookups.GetCriteriaColumn(ACTFM.Groups.GetGroupFieldDescriptor(alias, FieldNameType.Alias));
                        case RecordType.Opportunity:
                            return ACTFM.Lookups.GetCriteriaColumn(ACTFM.Opportunities.GetMutableEntityFieldDescriptor(alias, FieldNameType.Alias));
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            // Fills the merge criteria with the values of the current row and returns those that have a value
            List<Criteria> FillMergeCriteria(CsvReader reader)
            {
                // The Criteria objects in the array are reused for every row. Their Value and
                // LogicalOperator are overwritten here, and the returned list holds those same
                // objects, so an operator set for one row stays on them until the next call resets
                // it.
                List<Criteria> mergeCriteria = new List<Criteria>();
                // The criteria array holds only the columns that are both resolved and mapped, so
                // each slot reads the source column mapped to its own field's alias.
                if (criteria.Length > 0)
                {
                    if (mergeColumns.ContainsKey(criteria[0].CriteriaColumn.FieldDescriptor.Alias))
                        criteria[0].Value = reader[(string)mergeColumns[criteria[0].CriteriaColumn.FieldDescriptor.Alias]];
                    else
                        criteria[0].Value = "";
                    // A row whose cell is empty leaves that criterion out of the lookup instead of
                    // searching for an empty value. For example, with three criteria and an empty
                    // second cell, the list becomes [criteria[0], criteria[2]].
                    if (criteria[0].Value.ToString() != "")
                        mergeCriteria.Add(criteria[0]);
                }
                if (criteria.Length > 1)
                {
                    if (mergeColumns.ContainsKey(criteria[1].CriteriaColumn.FieldDescriptor.Alias))
                        criteria[1].Value = reader[(string)mergeColumns[criteria[1].CriteriaColumn.FieldDescriptor.Alias]];
                    else
                        criteria[1].Value = "";
                    if (criteria[1].Value.ToString() != "")
                        mergeCriteria.Add(criteria[1]);
                }
                if (criteria.Length > 2)
                {
                    if (mergeColumns.ContainsKey(criteria[2].CriteriaColumn.FieldDescriptor.Alias))
                        criteria[2].Value = reader[(string)mergeColumns[criteria[2].CriteriaColumn.FieldDescriptor.Alias]];
                    else
                        criteria[2].Value = "";
                    if (criteria[2].Value.ToString() != "")
                        mergeCriteria.Add(criteria[2]);
                }
                // The last criterion passed to the lookup must close the chain, and the ones
                // before it join with And, whatever an earlier row set on them.
                mergeCriteria.ForEach(c => c.LogicalOperator = LogicalOperator.And);
                // Continuing that example, the list has two entries: criteria[0] keeps And and
                // criteria[2] gets End. With one filled cell, only that criterion is passed,
                // marked End.
                switch (mergeCriteria.Count)
                {
                    case 1:
                        mergeCriteria[0].LogicalOperator = LogicalOperator.End;
                        break;
                    case 2:
                        mergeCriteria[1].LogicalOperator = LogicalOperator.End;
                        break;
                    case 3:
                        mergeCriteria[2].LogicalOperator = LogicalOperator.End;
                        break;
                }
                // The list is empty when every merge cell of the row is empty. Each caller then
                // skips the lookup, and the record is matched by ID or created new.
                return mergeCriteria;
            }

            // Value of a row column as text, bound as a parameter value, so quotes such as in
            // O'Brien are kept as they are.
            string SqlText(DataRow row, string column)
            {
                // Convert.ToString turns a DBNull cell into an empty string, so a blank address or
                // phone column is bound as "" rather than as a database null.
                return Convert.ToString(row[column]);
            }

            // Insert of one address row of the record, with the row's values bound to the
            // parameters that SQLStrings.InsertAddress names.
            SqlCommand AddressInsert(DataRow row, Guid recordId)
            {
                // The command is built without a connection. It is run through
                // sqlFunctions.ExecuteNonQuerySQLStatement, and the SQL text must declare every
                // parameter added below.
                SqlCommand command = new SqlCommand(SQLStrings.InsertAddress);
                // Every call makes a new address ID, so importing the same address row twice
                // inserts two address records.
                command.Parameters.AddWithValue("@AddressID", Guid.NewGuid());
                command.Parameters.AddWithValue("@AddressName", SqlText(row, "ADDRESS_TYPE"));
                // Links the address to the ACT record's destination ID, not to the source UID that
                // was used to find the row.
                command.Parameters.AddWithValue("@AddressAccessGuid", recordId);
                // The three lines are joined with CR/LF and the whole block is trimmed. For
                // example, LINE1 "1 Main St" with LINE2 and LINE3 empty gives "1 Main St\r\n\r\n",
                // which trims to "1 Main St". An empty LINE2 between two filled lines stays as a
                // blank middle line.
                command.Parameters.AddWithValue("@AddressBlock", string.Join("\r\n", SqlText(row, "LINE1"), SqlText(row, "LINE2"), SqlText(row, "LINE3")).Trim());
                command.Parameters.AddWithValue("@STREET", SqlText(row, "LINE1"));
                command.Parameters.AddWithValue("@CITY", SqlText(row, "CITY"));
                command.Parameters.AddWithValue("@COUNTRY", SqlText(row, "COUNTRY"));
                command.Parameters.AddWithValue("@POSTALCODE", SqlText(row, "POSTAL_CODE"));
                // The region parameter takes the source STATE column.
                command.Parameters.AddWithValue("@REGION", SqlText(row, "STATE"));
                // The country code is always stored as a database null, whatever the row holds.
                command.Parameters.AddWithValue("@COUNTRYCODE", DBNull.Value);
                return command;
            }

            // Insert of one phone row of the record, bound to the parameters that
            // SQLStrings.InsertPhone names.
            SqlCommand PhoneInsert(DataRow row, Guid recordId)
            {
                SqlCommand command = new SqlCommand(SQLStrings.InsertPhone);
                // The sync record gets a new ID on every call. PhoneID carries the destination
                // record's ID, which ties the phone to that record.
                command.Parameters.AddWithValue("@PhoneSyncRecID", Guid.NewGuid());
                command.Parameters.AddWithValue("@PhoneID", recordId);
                command.Parameters.AddWithValue("@CountryCode", SqlText(row, "COUNTRY_CODE"));
                // The area code is always null, so the whole number goes into @Number as the
                // source wrote it.
                command.Parameters.AddWithValue("@AreaCode", DBNull.Value);
                command.Parameters.AddWithValue("@Number", SqlText(row, "NUMBER"));
                return command;
            }

            // Forces a full garbage collection before the import starts. A second call at the end
            // matches it.
            GC.Collect();

            // The entity type picks the map file, the display name used in status text and file
            // names, and the private-data file with its header. Companies and groups also get a
            // fresh table of parent links, filled during the row loop and read after it.
            switch (importPackage.EntityType)
            {
                case RecordType.Contact:
                    importPackage.MapFile = @"ContactsMap.map";
                    EntitySimpleName = "Contacts";
                    // csvPrivate collects the destination IDs of records whose source access level
                    // is PRIVATE, written in the access step of the loop. It has a single column.
                    csvPrivate = fileOpenerAppend(importPackage.CSVFileLocation + @"ContactPrivateData.csv");
                    csvPrivate.WriteRecord(new string[] { "RECORD_ID" });
                    break;

                case RecordType.Company:
                    importPackage.MapFile = @"CompaniesMap.map";
                    EntitySimpleName = "Companies";
                    csvPrivate = fileOpenerAppend(importPackage.CSVFileLocation + @"CompanyPrivateData.csv");
                    csvPrivate.WriteRecord(new string[] { "RECORD_ID" });
                    // Keyed by the raw UID_COMPANIES text of a row, with the parsed parent company
                    // GUID as the value. It is only read after all rows are imported, so a parent
                    // can appear later in the file than its child.
                    htParentCompanies = new Hashtable();
                    break;

                case RecordType.Group:
                    importPackage.MapFile = @"GroupsMap.map";
                    EntitySimpleName = "Groups";
                    csvPrivate = fileOpenerAppend(importPackage.CSVFileLocation + @"GroupPrivateData.csv");
                    csvPrivate.WriteRecord(new string[] { "RECORD_ID" });
                    htParentGroups = new Hashtable();
                    break;

                case RecordType.Opportunity:
                    importPackage.MapFile = @"OpportunitiesMap.map";
                    EntitySimpleName = "Opportunities";
                    csvPrivate = fileOpenerAppend(importPackage.CSVFileLocation + @"OpportunityPrivateData.csv");
                    // Opportunities and products both head their private-data file with
                    // OPPORTUNITY_ID.
                    csvPrivate.WriteRecord(new string[] { "OPPORTUNITY_ID" });
                    break;

                case RecordType.Product:
                    importPackage.MapFile = @"ProductsMap.map";
                    EntitySimpleName = "Products";
                    csvPrivate = fileOpenerAppend(importPackage.CSVFileLocation + @"ProductPrivateData.csv");
                    csvPrivate.WriteRecord(new string[] { "OPPORTUNITY_ID" });
                    break;
            }
            // The upper-case name drives every later if-chain and builds file names, such as
            // CONTACTS.csv, CONTACTSSourceUIDs.csv and the ADDRESSES/PHONES filters.
            EntitySimpleNameUPPER = EntitySimpleName.ToUpper();

            // A blank or whitespace-only package value keeps the field's current value. The
            // password is only replaced together with the username.
            if (importPackage.DestDatabase.Trim() != string.Empty)
                DestDatabase = importPackage.DestDatabase;
            if (importPackage.DestUsername.Trim() != string.Empty)
            {
                DestUsername = importPackage.DestUsername;
                DestPassword = importPackage.DestPassword;
            }

            // The log is opened before logging on, so a connection failure can still be written to
            // it.
            logger = new Logger(logFile("Before Starting the Import", importPackage.CSVFileLocation, EntitySimpleNameUPPER));
            logger.OpenLog(true, false);
            try
            {
                UpdateStatus(this.logger.WriteLogger("Before ACTFM Designation: " + EntitySimpleName));
                // Any exception from creating the framework or logging on ends the import at once.
                // The failure is logged and, unless isAuto is true, shown with the exception text.
                // logOn receives the package's own database and credential values.
                ACTFM = newFramework();
                logOn(ACTFM, importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(this.logger.WriteLogger("Error Occurred in SQL Connection"));
                if (!isAuto)
                    MessageBox.Show("Error Occurred in SQL Connection: " + ex.ToString(), "Data Import Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // sqlFunctions is built on the logged-on framework and its database name. It runs the
            // direct address and phone inserts later in the loop.
            string applicationPass = getApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
            sqlFunctions = new SQLFunctions(ACTFM, ACTFM.Database.DatabaseName, applicationPass);
            // htACTUsersGuid maps an ACT user ID to its User object; the record-manager step casts
            // its values to User. htACTUsersFullname is loaded here as well.
            htACTUsersGuid = ACTUsersTeams.GetACTUsersWithGUID(ACTFM);
            htACTUsersFullname = ACTUsersTeams.GetACTUsersWithFullname(ACTFM);

            // Each GetUIDs call reads MappingKey/DestIDValue pairs from a CSV written by an
            // earlier step, mapping source IDs to destination IDs. The table passed in is replaced
            // by the result. The user map is also added to when a new user contact is created.
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "UserTeamsSourceUIDs" + ".csv", "MappingKey", "DestIDValue");
            htUIDMap_PROCESSIDS = recordedData.GetUIDs(htUIDMap_PROCESSIDS, importPackage.CSVFileLocation + "OpprotunityProcessIDsSourceUIDs" + ".csv", "MappingKey", "DestIDValue");
            htUIDMap_STAGEIDS = recordedData.GetUIDs(htUIDMap_STAGEIDS, importPackage.CSVFileLocation + "OpprotunitySatgeIDsSource" + ".csv", "MappingKey", "DestIDValue");
            htUIDMap_TEAMS = recordedData.GetUIDs(htUIDMap_TEAMS, importPackage.CSVFileLocation + "AccountTeamsSourceID" + ".csv", "MappingKey", "DestIDValue");

            // Users and teams together make up the accessors
            htUIDMap_ACCESSORS = new Hashtable();
            // Users and teams are copied into a single accessor map so a source accessor ID can be
            // resolved without knowing its kind. Hashtable.Add throws on a repeated key, so user
            // and team source IDs must all be distinct.
            IDictionaryEnumerator usersEnumerator = htUIDMap_USERS.GetEnumerator();
            usersEnumerator.Reset();
            while (usersEnumerator.MoveNext())
                htUIDMap_ACCESSORS.Add(usersEnumerator.Key, usersEnumerator.Value);
            IDictionaryEnumerator teamsEnumerator = htUIDMap_TEAMS.GetEnumerator();
            teamsEnumerator.Reset();
            while (teamsEnumerator.MoveNext())
                htUIDMap_ACCESSORS.Add(teamsEnumerator.Key, teamsEnumerator.Value);

            // For the chosen entity, three tables are loaded. htAccessLevel maps a source record
            // ID to its access level text. htAccessorsInDestination maps a destination accessor ID
            // to an Accessor. htEntityAccessorsSource maps a source record ID to a List<Guid> of
            // source accessor IDs. Products load none of these, and the access step skips them.
            if (EntitySimpleNameUPPER == "CONTACTS")
            {
                htAccessLevel = recordedData.GetDestFieldSourceID(htAccessLevel, importPackage.CSVFileLocation + "ContactsAccessLevelSourceIDs" + ".csv", "CONTACT_ID", "ACCESS_LEVEL");
                htAccessorsInDestination = GetEntityAccessors(ACTFM.Contacts.GetAccessors());
                htEntityAccessorsSource = recordedData.GetMutableEntityUIDs(htEntityAccessorsSource, importPackage.CSVFileLocation + "ContactsEntityAccessorsSourceUIDs" + ".csv", "CONTACT_ID", "ACCESSOR_ID");
                // A missing SOURCE_ID field throws here. The exception is swallowed so that
                // sourceIdDescriptor stays null and the field gets created below.
                try
                {
                    sourceIdDescriptor = ACTFM.Contacts.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                }
                catch
                {
                }
            }
            else if (EntitySimpleNameUPPER == "COMPANIES")
            {
                htAccessLevel = recordedData.GetDestFieldSourceID(htAccessLevel, importPackage.CSVFileLocation + "CompaniesAccessLevelSourceIDs" + ".csv", "COMPANY_ID", "ACCESS_LEVEL");
                htAccessorsInDestination = GetEntityAccessors(ACTFM.Companies.GetAccessors());
                htEntityAccessorsSource = recordedData.GetMutableEntityUIDs(htEntityAccessorsSource, importPackage.CSVFileLocation + "CompaniesEntityAccessorsSourceUIDs" + ".csv", "COMPANY_ID", "ACCESSOR_ID");
                try
                {
                    sourceIdDescriptor = ACTFM.Companies.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                }
                catch
                {
                }
            }
            else if (EntitySimpleNameUPPER == "GROUPS")
            {
                htAccessLevel = recordedData.GetDestFieldSourceID(htAccessLevel, importPackage.CSVFileLocation + "GroupsAccessLevelSourceIDs" + ".csv", "GROUP_ID", "ACCESS_LEVEL");
                htAccessorsInDestination = GetEntityAccessors(ACTFM.Groups.GetAccessors());
                htEntityAccessorsSource = recordedData.GetMutableEntityUIDs(htEntityAccessorsSource, importPackage.CSVFileLocation + "GroupsEntityAccessorsSourceUIDs" + ".csv", "GROUP_ID", "ACCESSOR_ID");
                try
                {
                    sourceIdDescriptor = ACTFM.Groups.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                }
                catch
                {
                }
            }
            else if (EntitySimpleNameUPPER == "OPPORTUNITIES")
            {
                htAccessLevel = recordedData.GetDestFieldSourceID(htAccessLevel, importPackage.CSVFileLocation + "OpportunitiesAccessLevelSourceIDs" + ".csv", "OPPORTUNITY_ID", "ACCESS_LEVEL");
                htAccessorsInDestination = GetEntityAccessors(ACTFM.Opportunities.GetAccessors());
                htEntityAccessorsSource = recordedData.GetMutableEntityUIDs(htEntityAccessorsSource, importPackage.CSVFileLocation + "OppsEntityAccessorsSourceUIDs" + ".csv", "OPPORTUNITY_ID", "ACCESSOR_ID");
                try
                {
                    sourceIdDescriptor = ACTFM.Opportunities.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                }
                catch
                {
                }
            }

            // Add the field that keeps the source ID if the database does not have it yet
            if (sourceIdDescriptor == null && EntitySimpleNameUPPER != "PRODUCTS")
            {
                // The flag is cleared and the handler registered before the lock is requested,
                // then the thread waits. This method never sets isDatabaseLocked itself, so the
                // loop ends only when other code sets it. Thread.Sleep(0) just gives up the rest
                // of the time slice on each pass.
                isDatabaseLocked = false;
                afterDatabaseLock(getDatabase(ACTFM), new DatabaseLockHandler(Database_AfterDatabaseLock));
                lockDatabase(getDatabase(ACTFM), DatabaseLockReason.Import);
                while (!isDatabaseLocked)
                    Thread.Sleep(0);

                try
                {
                    UpdateStatus(logger.WriteLogger("Adding Fields from CSV to Seed if not present."));
                    // The new field uses alias SOURCE_ID, display name "Source ID" and character
                    // type. The length of 36 holds a GUID in the default format, with 32 hex
                    // digits and 4 hyphens, which is what sourceId.ToString() writes.
                    FieldDescriptor newField = null;
                    if (EntitySimpleNameUPPER == "CONTACTS")
                        newField = getField("SOURCE_ID", "Source ID", RecordType.Contact, FieldDataType.Character);
                    else if (EntitySimpleNameUPPER == "COMPANIES")
                        newField = getField("SOURCE_ID", "Source ID", RecordType.Company, FieldDataType.Character);
                    else if (EntitySimpleNameUPPER == "GROUPS")
                        newField = getField("SOURCE_ID", "Source ID", RecordType.Group, FieldDataType.Character);
                    else if (EntitySimpleNameUPPER == "OPPORTUNITIES")
                        newField = getField("SOURCE_ID", "Source ID", RecordType.Opportunity, FieldDataType.Character);
                    else
                        Application.DoEvents();

                    // newField stays null when no branch matched, so nothing is added to the
                    // database.
                    if (newField != null)
                    {
                        setFieldProperty(newField, FieldProperty.Length, 36);
                        addFieldToDatabase(getFields(ACTFM), newField);
                    }

                    // The descriptor is read again after the field was added. Both the inner and
                    // outer catches swallow failures, so the database is always unlocked below and
                    // the import goes on even if the field was not created.
                    try
                    {
                        if (EntitySimpleNameUPPER == "CONTACTS")
                            sourceIdDescriptor = ACTFM.Contacts.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                        else if (EntitySimpleNameUPPER == "COMPANIES")
                            sourceIdDescriptor = ACTFM.Companies.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                        else if (EntitySimpleNameUPPER == "GROUPS")
                            sourceIdDescriptor = ACTFM.Groups.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                        else if (EntitySimpleNameUPPER == "OPPORTUNITIES")
                            sourceIdDescriptor = ACTFM.Opportunities.GetMutableEntityFieldDescriptor("SOURCE_ID", FieldNameType.Alias);
                    }
                    catch
                    {
                    }
                }
                catch (Exception)
                {
                }
                // Releases the lock requested above. It is reached on every path, because neither
                // try block lets an exception out.
                unlockDatabase(getDatabase(ACTFM));
            }

            // Let the user map the columns
            if (!isAuto & isDisplayMapping)
            {
                // Source columns are taken from the entity's export file named in each call;
                // destination columns come from the call made without a file name. Both lists are
                // stored on the package, which the FieldMapping dialog receives.
                if (EntitySimpleNameUPPER == "CONTACTS")
                {
                    importPackage.SourceColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, true, "CONTACTS.csv");
                    importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);
                }
                else if (EntitySimpleNameUPPER == "COMPANIES")
                {
                    importPackage.SourceColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, true, "COMPANIES.csv");
                    importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);
                }
                else if (EntitySimpleNameUPPER == "GROUPS")
                {
                    importPackage.SourceColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, true, "GROUPS.csv");
                    importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);
                }
                else if (EntitySimpleNameUPPER == "OPPORTUNITIES")
                {
                    importPackage.SourceColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, true, "OPPORTUNITIES.csv");
                    importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);
                }
                else if (EntitySimpleNameUPPER == "PRODUCTS")
                {
                    importPackage.SourceColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, true, "PRODUCTS.csv");
                    importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);
                }

                // The progress form is hidden while the modal mapping dialog is open and shown
                // again afterwards. When there is no progress form, Application.DoEvents processes
                // pending window messages instead.
                if (progForm != null)
                    progForm.Hide();

                using (FieldMapping fieldMapping = new FieldMapping(ACTFM, importPackage))
                {
                    // Cancelling closes the log and the progress form and returns before any
                    // record is read. A SOURCE_ID field added earlier remains in the database.
                    if (fieldMapping.ShowDialog() == DialogResult.Cancel)
                    {
                        UpdateStatus(logger.WriteLogger("Import process ended."));
                        logger.CloseLog();
                        if (progForm != null)
                            progForm.Close();
                        return;
                    }
                    fieldMapping.Close();
                }

                if (progForm != null)
                    progForm.Show();
                else
                    Application.DoEvents();
            }

            // The mapping comes only from the map file on disk, whether or not the dialog was
            // shown. With no map file, both tables stay empty and rows get only their IDs, dates,
            // users, access, addresses and phones.
            mappedFields = new Hashtable();
            mergeColumns = new Hashtable();

            // Read the mapping file
            if (File.Exists(importPackage.CSVFileLocation + importPackage.MapFile))
            {
                using (CsvReader mapReader = new CsvReader(importPackage.CSVFileLocation + importPackage.MapFile))
                {
                    mapReader.ReadHeaders();
                    while (mapReader.ReadRecord())
                    {
                        // A map row with no source column or no destination alias is skipped.
                        if (mapReader["Column"] == string.Empty || mapReader["DestAlias"] == string.Empty)
                            continue;
                        try
                        {
                            MutableEntityFieldDescriptor descriptor = null;
                            // Contacts, companies, groups and opportunities resolve the field by
                            // alias. Products are matched by comparing each custom field's
                            // DisplayName with the Destination column. When nothing matches,
                            // descriptor stays null, the object initializer below throws, and the
                            // catch logs the field as not mapped.
                            switch (importPackage.EntityType)
                            {
                                case RecordType.Contact:
                                    descriptor = ACTFM.Contacts.GetContactFieldDescriptor(mapReader["DestAlias"], FieldNameType.Alias);
                                    break;
                                case RecordType.Company:
                                    descriptor = ACTFM.Companies.GetCompanyFieldDescriptor(mapReader["DestAlias"], FieldNameType.Alias);
                                    break;
                                case RecordType.Group:
                                    descriptor = ACTFM.Groups.GetGroupFieldDescriptor(mapReader["DestAlias"], FieldNameType.Alias);
                                    break;
                                case RecordType.Opportunity:
                                    descriptor = ACTFM.Opportunities.GetMutableEntityFieldDescriptor(mapReader["DestAlias"], FieldNameType.Alias);
                                    break;
                                case RecordType.Product:
                                    MutableEntityFieldDescriptor[] productDescriptors = ACTFM.Products.OpportunityProductManager.GetCustomEntityFieldDescriptors();
                                    for (int i = 0; i < productDescriptors.Length; i++)
                                    {
                                        if (productDescriptors[i].DisplayName == mapReader["Destination"])
                                        {
                                            descriptor = productDescriptors[i];
                                            break;
                                        }
                                    }
                                    break;
                            }

                            // Copies the descriptor's alias, names, table, column, type and size
                            // into an ACTField. The per-row conversion and the phone writes read
                            // these values instead of looking up the descriptor again.
                            ACTField actField = new ACTField() { AliasName = descriptor.Alias, DisplayName = descriptor.DisplayName, Table = descriptor.TableName, Column = descriptor.ColumnName };
                            actField.SourceColumn = mapReader["Column"];
                            actField.TableDisplay = mapReader["TableDisplay"];
                            FieldDataType fieldDataType = descriptor.ACTFieldType;
                            actField.FieldType = fieldDataType.ToString();
                            actField.FieldLength = FieldSize.GetFieldSize(descriptor);
                            actField.CaseConvert = mapReader["ConvertCase"];
                            actField.InsertData = mapReader["InsertField"];

                            // For each source column, only the first mapping is kept. If two
                            // source columns map to the same DestAlias, the second is still added
                            // to mappedFields, then mergeColumns.Add throws and the catch logs it;
                            // mergeColumns keeps the first column for merging.
                            if (!mappedFields.ContainsKey(mapReader["Column"]))
                            {
                                mappedFields.Add(mapReader["Column"], actField);
                                mergeColumns.Add(mapReader["DestAlias"], mapReader["Column"]);
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(string.Format("Field {0} could not be mapped: {1}", mapReader["DestAlias"], ex.ToString()));
                        }
                    }
                    mapReader.Close();
                }
            }

            UpdateStatus("Starting the DateSet from CSV to ACT!: " + EntitySimpleName);

            // The entity file is the package folder followed by the upper-case name and .csv.
            // CSVFileLocation is joined by plain concatenation, so it must end with a path
            // separator.
            sourceFile = string.Format("{0}{1}.csv", importPackage.CSVFileLocation, EntitySimpleNameUPPER);
            totalRows = 0;
            // The progress bar runs from 0 to the file's row count. Rows skipped at the start
            // still move totalRows but not the bar.
            progForm.SetProgressMinimum(totalRows);
            rowCount = CSVData.GetRowCount(sourceFile);
            progForm.SetProgressMaximum(rowCount);

            // The settings file name adds the entity type's enum name, for example
            // MergeSettingsContact.xml. When LoadData returns null, merging is switched off and
            // matching uses only ACT IDs.
            mergeData = XMLStream.IOHelper.LoadData(string.Concat(importPackage.CSVFileLocation, "MergeSettings", importPackage.EntityType.ToString(), ".xml"));
            if (mergeData == null)
            {
                mergeData = new MergeData();
                mergeData.IsMerge = false;
            }

            // The whole ADDRESSES.csv and PHONES.csv files are loaded into DataTables once. Each
            // record later takes its own rows with DataTable.Select.
            CsvReader addressReader = new CsvReader(string.Format("{0}{1}.csv", importPackage.CSVFileLocation, "ADDRESSES"));
            addressTable = addressReader.ReadToEnd();
            addressReader.Close();

            CsvReader phoneReader = new CsvReader(string.Format("{0}{1}.csv", importPackage.CSVFileLocation, "PHONES"));
            phoneTable = phoneReader.ReadToEnd();
            phoneReader.Close();

            // Build the merge criteria
            if (mergeData.IsMerge)
            {
                // Up to three merge aliases are resolved. An empty alias, an unknown field or a
                // product import gives null for that slot.
                criteriaColumn1 = GetMergeColumn(mergeData.Alias1);
                criteriaColumn2 = GetMergeColumn(mergeData.Alias2);
                criteriaColumn3 = GetMergeColumn(mergeData.Alias3);

                List<CriteriaColumn> criteriaColumns = new List<CriteriaColumn>();
                // Only columns that are both resolved and mapped are kept, in the order 1, 2, 3.
                // For example, if alias 2 is unmapped, criteria has two entries built from columns
                // 1 and 3.
                if (criteriaColumn1 != null && mergeColumns.ContainsKey(criteriaColumn1.FieldDescriptor.Alias))
                    criteriaColumns.Add(criteriaColumn1);
                if (criteriaColumn2 != null && mergeColumns.ContainsKey(criteriaColumn2.FieldDescriptor.Alias))
                    criteriaColumns.Add(criteriaColumn2);
                if (criteriaColumn3 != null && mergeColumns.ContainsKey(criteriaColumn3.FieldDescriptor.Alias))
                    criteriaColumns.Add(criteriaColumn3);

                // The array can be empty. A zero-length array turns merge matching off for every
                // row, even when IsMerge is true.
                criteria = new Criteria[criteriaColumns.Count];
                for (int criterionIndex = 0; criterionIndex < criteriaColumns.Count; criterionIndex++)
                {
                    // Each criterion takes the match type chosen in its own row of the merge
                    // settings.
                    string mergeType = criteriaColumns[criterionIndex] == criteriaColumn1 ? mergeData.MergeType1 : criteriaColumns[criterionIndex] == criteriaColumn2 ? mergeData.MergeType2 : mergeData.MergeType3;
                    // A merge type of "Contains" gives a Contains match; any other text, an empty
                    // one included, gives EqualTo. The value stays null until FillMergeCriteria
                    // fills it for a row.
                    criteria[criterionIndex] = new Criteria(LogicalOperator.And, 0, 0, criteriaColumns[criterionIndex], mergeType == "Contains" ? OperatorEnum.Contains : OperatorEnum.EqualTo, null);
                    // The last criterion is marked End here. FillMergeCriteria sets the operators
                    // again for each row anyway, depending on which cells are filled.
                    if (criterionIndex == criteriaColumns.Count - 1)
                        criteria[criterionIndex].LogicalOperator = LogicalOperator.End;
                }
            }

            // Collects a source ID and destination ID pair for each imported row. The
            // parent-linking step reads this same file back, which is why the writer is closed
            // before that step begins.
            using (CsvWriter uidWriter = fileOpenerAppend(string.Format("{0}{1}SourceUIDs.csv", importPackage.CSVFileLocation, EntitySimpleNameUPPER)))
            {
                uidWriter.WriteRecord(new string[] { "MappingKey", "DestIDValue" });

                using (CsvReader csvData = new CsvReader(sourceFile))
                {
                    // The delimiter and text qualifier are fixed to comma and double quote here
                    // rather than taken from the package. Headers are read first, so columns can
                    // be indexed by name.
                    csvData.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                    TextQualifierData textQualifier = TextQualifier.GetTextQualifer("Double Quote");
                    csvData.Settings.TextQualifier = textQualifier.TextQualifier;
                    csvData.Settings.UseTextQualifier = textQualifier.UseTextQualifier;
                    csvData.Settings.SafetySwitch = false;
                    csvData.ReadHeaders();

                    // Records are matched on their ACT! ID unless the import is told not to: the
                    // package setting decides, whether or not the file carries the ID column.
                    bool matchById = importPackage.IsMatchID;

                    while (csvData.ReadRecord())
                    {
                        // The first SkipRecordsCount rows are passed over but still counted. With
                        // a count of 3, rows 1–3 raise totalRows from 0 to 3, and row 4 reports
                        // progress 3, becomes totalRows 4 and is processed.
                        if (importPackage.IsSkipRecords && totalRows < importPackage.SkipRecordsCount)
                        {
                            totalRows++;
                            continue;
                        }

                        progForm.UpdateProgressBar(totalRows++, false);
                        if (importPackage.IsSkipRecords && totalRows < importPackage.SkipRecordsCount)
                            continue;

                        UpdateStatus(string.Format("Processing {0} record: {1} of {2}", EntitySimpleName, totalRows, rowCount));
                        // CycleAct runs whenever the incremented count is a multiple of 500, such
                        // as 500 or 1000. Skipped rows count toward it. Application.DoEvents keeps
                        // the window responsive during the loop.
                        if (totalRows % 500 == 0)
                            CycleAct();
                        Application.DoEvents();

                        // recordFound is set only when a merge lookup returned an existing record.
                        // Such a record keeps its SOURCE_ID, names, parent and status, but it
                        // still gets the mapped fields and everything after them.
                        bool recordFound = false;
                        ActMutableEntity entity = null;
                        Guid sourceId;

                        // Source unique ID as per CSV
                        if (importPackage.EntityType == RecordType.Product)
                        {
                            // Products take their source ID from PRODUCT_UID. Other types use UID_
                            // plus the upper-case name, for example UID_CONTACTS, and fall back to
                            // the first column when that cell is empty.
                            sourceId = parser.GetGuidFromObject(csvData["PRODUCT_UID"]);
                        }
                        else
                        {
                            string sourceIdValue = csvData["UID_" + EntitySimpleNameUPPER];
                            if (sourceIdValue == "")
                                sourceIdValue = csvData[0];
                            sourceId = parser.GetGuidFromObject(sourceIdValue);
                        }

                        switch (importPackage.EntityType)
                        {
                            case RecordType.Contact:
                                {
                                    // A deleted contact is skipped entirely, so no UID pair is
                                    // written for it. It has already been counted in the progress.
                                    if (csvData["RECORD_STATUS"] == "Deleted")
                                        continue;

                                    bool isUserContact = parser.GetBoolValue(csvData["IS_USER"]);
                                    if (isUserContact)
                                    {
                                        // A mapped user contact is read by its destination ID. If
                                        // that contact no longer exists, entity stays null and a
                                        // plain contact is created further down.
                                        if (htUIDMap_USERS.ContainsKey(sourceId))
                                        {
                                            ContactList userContacts = ACTFM.Contacts.GetContactsByID(null, new Guid[] { (Guid)htUIDMap_USERS[sourceId] });
                                            if (userContacts != null && userContacts.Count != 0)
                                                entity = userContacts[0];
                                        }
                                        else
                                        {
                                            entity = ACTFM.Contacts.CreateContact();
                                            // Saves the new contact before its ID is stored in the
                                            // users map, so later rows naming the same source user
                                            // find it.
                                            entity.Update();
                                            // A new user contact is added with the source ID as
                                            // key, as the lookup above reads it.
                                            htUIDMap_USERS.Add(sourceId, entity.ID);
                                        }
                                    }
                                    else
                                    {
                                        // A contact is matched first by ACT_CONTACT_ID. Merge
                                        // matching runs only when that finds nothing; user
                                        // contacts take neither path.
                                        if (matchById)
                                        {
                                            ContactList idContacts = ACTFM.Contacts.GetContactsByID(null, new Guid[] { parser.GetGuidFromObject(csvData["ACT_CONTACT_ID"]) });
                                            if (idContacts != null && idContacts.Count > 0)
                                                entity = idContacts[0];
                                        }

                                        if (entity == null && mergeData.IsMerge && criteria.Length != 0)
                                        {
                                            List<Criteria> contactCriteria = FillMergeCriteria(csvData);
                                            if (contactCriteria.Count > 0)
                                            {
                                                // Only the first contact returned by the lookup is
                                                // used; any further matches are ignored.
                                                ContactLookup contactLookup = ACTFM.Lookups.LookupContactsReplace(contactCriteria.ToArray(), true, true);
                                                if (contactLookup != null)
                                                {
                                                    ContactList contactList = contactLookup.GetContacts(null);
                                                    if (contactList != null && contactList.Count > 0)
                                                    {
                                                        entity = contactList[0];
                                                        recordFound = true;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (entity == null)
                                    {
                                        try
                                        {
                                            // If the contact cannot be created, the failure is
                                            // logged and the row is skipped entirely, with no UID
                                            // pair written.
                                            entity = ACTFM.Contacts.CreateContact();
                                        }
                                        catch (Exception ex)
                                        {
                                            logger.WriteLogger(string.Concat("Contact ", csvData["UID_CONTACTS"], " could not be created: ", ex.ToString()));
                                            continue;
                                        }
                                    }

                                    // New contacts, ID-matched contacts and user contacts get
                                    // SOURCE_ID and their names from the row. A contact found by
                                    // merge keeps its existing names.
                                    if (!recordFound)
                                    {
                                        entity.Fields["SOURCE_ID", FieldNameType.Alias] = sourceId.ToString();
                                        ContactName contactName = new ContactName();
                                        contactName.FIRST_NAME = csvData["FIRST_NAME"].Trim();
                                        contactName.LAST_NAME = csvData["LAST_NAME"].Trim();
                                        contactName.MIDDLE_NAME = csvData["MIDDLE_NAME"].Trim();
                                        contactName.NAME_PREFIX = csvData["NAME_PREFIX"].Trim();
                                        contactName.NAME_SUFFIX = csvData["NAME_SUFFIX"].Trim();

                                        Contact contact = (Contact)entity;
                                        // When both first and last name are empty, the full name
                                        // and name parts are cleared even if a middle name, prefix
                                        // or suffix was given.
                                        if (contactName.FIRST_NAME == "" && contactName.LAST_NAME == "")
                                        {
                                            contact.FullName = "";
                                            contact.Name.SetName("", "", "", "");
                                        }
                                        else
                                        {
                                            contact.FullName = contactName.ToString();
                                            contact.Name.SetName(contactName.ToString(), contactName.FIRST_NAME, contactName.MIDDLE_NAME, contactName.LAST_NAME);
                                        }
                                    }
                                    break;
                                }

                            case RecordType.Company:
                                {
                                    // A company ID that cannot be parsed is swallowed, leaving
                                    // Guid.Empty, so the lookup finds nothing and the merge and
                                    // create path follows.
                                    bool companyFoundById = false;
                                    if (matchById)
                                    {
                                        Guid companyId = Guid.Empty;
                                        try
                                        {
                                            companyId = parser.GetGuidFromObject(csvData["ACT_COMPANY_ID"]);
                                        }
                                        catch
                                        {
                                        }
                                        CompanyList idCompanies = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { companyId });
                                        if (idCompanies != null && idCompanies.Count > 0)
                                        {
                                            entity = idCompanies[0];
                                            companyFoundById = true;
                                        }
                                    }

                                    // The merge lookup and creation run only without an ID match.
                                    // entity can still be set from a merge match, so it is created
                                    // only when it is still null.
                                    if (!companyFoundById)
                                    {
                                        if (mergeData.IsMerge && criteria.Length != 0)
                                        {
                                            List<Criteria> companyCriteria = FillMergeCriteria(csvData);
                                            if (companyCriteria.Count > 0)
                                            {
                                                CompanyLookup companyLookup = ACTFM.Lookups.LookupCompaniesReplace(companyCriteria.ToArray());
                                                if (companyLookup != null)
                                                {
                                                    CompanyList companyList = companyLookup.GetCompanies(null);
                                                    if (companyList != null && companyList.Count > 0)
                                                    {
                                                        entity = companyList[0];
                                                        recordFound = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (entity == null)
                                            entity = ACTFM.Companies.CreateCompany();
                                    }

                                    if (!recordFound)
                                    {
                                        entity.Fields["SOURCE_ID", FieldNameType.Alias] = sourceId.ToString();
                                        // The parent of the first row with a given UID_COMPANIES
                                        // is kept; later rows with the same UID leave it
                                        // unchanged. The key is the raw cell text, and the linking
                                        // step parses it back into a GUID.
                                        if (!htParentCompanies.ContainsKey(csvData["UID_COMPANIES"]))
                                        {
                                            string parentCompanyId = csvData["PARENT_COMPANY_UID"];
                                            if (parentCompanyId != "")
                                                htParentCompanies.Add(csvData["UID_COMPANIES"], parser.GetGuidFromObject(parentCompanyId));
                                        }
                                    }
                                    break;
                                }

                            case RecordType.Group:
                                {
                                    bool groupFoundById = false;
                                    if (matchById)
                                    {
                                        Guid groupId = parser.GetGuidFromObject(csvData["ACT_GROUP_ID"]);
                                        GroupList idGroups = ACTFM.Groups.GetGroupsByID(null, new Guid[] { groupId });
                                        if (idGroups != null && idGroups.Count > 0)
                                        {
                                            entity = idGroups[0];
                                            groupFoundById = true;
                                        }
                                    }

                                    if (!groupFoundById)
                                    {
                                        if (mergeData.IsMerge && criteria.Length != 0)
                                        {
                                            List<Criteria> groupCriteria = FillMergeCriteria(csvData);
                                            if (groupCriteria.Count > 0)
                                            {
                                                GroupLookup groupLookup = ACTFM.Lookups.LookupGroupsReplace(groupCriteria.ToArray());
                                                if (groupLookup != null)
                                                {
                                                    GroupList groupList = groupLookup.GetGroups(null);
                                                    if (groupList != null && groupList.Count > 0)
                                                    {
                                                        entity = groupList[0];
                                                        recordFound = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (entity == null)
                                            entity = ACTFM.Groups.CreateGroup();
                                    }

                                    if (!recordFound)
                                    {
                                        entity.Fields["SOURCE_ID", FieldNameType.Alias] = sourceId.ToString();
                                        // A group parent is recorded only when PARENT_GROUP_UID is
                                        // filled. It is keyed by the raw UID_GROUPS text, like the
                                        // company parents.
                                        string parentGroupId = csvData["PARENT_GROUP_UID"];
                                        if (parentGroupId != "")
                                            htParentGroups.Add(csvData["UID_GROUPS"], parser.GetGuidFromObject(parentGroupId));
                                    }
                                    break;
                                }

                            case RecordType.Opportunity:
                                {
                                    bool opportunityFoundById = false;
                                    if (matchById)
                                    {
                                        Guid opportunityId = parser.GetGuidFromObject(csvData["ACT_OPPORTUNITY_ID"]);
                                        OpportunityList idOpportunities = ACTFM.Opportunities.GetOpportunitiesByID(null, new Guid[] { opportunityId });
                                        if (idOpportunities != null && idOpportunities.Count > 0)
                                        {
                                            entity = idOpportunities[0];
                                            opportunityFoundById = true;
                                        }
                                    }

                                    if (!opportunityFoundById)
                                    {
                                        if (mergeData.IsMerge && criteria.Length != 0)
                                        {
                                            List<Criteria> opportunityCriteria = FillMergeCriteria(csvData);
                                            if (opportunityCriteria.Count > 0)
                                            {
                                                OpportunityLookup opportunityLookup = ACTFM.Lookups.LookupOpportunitiesReplace(opportunityCriteria.ToArray());
                                                if (opportunityLookup != null)
                                                {
                                                    OpportunityList opportunityList = opportunityLookup.GetOpportunities(null);
                                                    if (opportunityList != null && opportunityList.Count > 0)
                                                    {
                                                        entity = opportunityList[0];
                                                        recordFound = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (entity == null)
                                            entity = ACTFM.Opportunities.CreateOpportunity();
                                    }

                                    if (!recordFound)
                                    {
                                        // New and ID-matched opportunities get SOURCE_ID, an Open
                                        // status and the process stage from PROCESS_STAGE. An
                                        // opportunity found by merge keeps its status and stage.
                                        entity.Fields["SOURCE_ID", FieldNameType.Alias] = sourceId.ToString();
                                        ((Opportunity)entity).Status = OpportunityStatus.Open;
                                        SetOpportunityProcessStage(entity as Opportunity, csvData["PROCESS_STAGE"]);
                                    }
                                    break;
                                }

                            case RecordType.Product:
                                {
                                    // Products are matched by ACT_PRODUCT_ID only; they have no
                                    // merge matching and no SOURCE_ID, and recordFound stays false
                                    // for them.
                                    if (matchById)
                                    {
                                        Guid productId = parser.GetGuidFromObject(csvData["ACT_PRODUCT_ID"]);
                                        CustomEntityList<OpportunityProduct> idProducts = ACTFM.Products.OpportunityProductManager.GetCustomEntitiesByID(null, new Guid[] { productId });
                                        if (idProducts != null && idProducts.Count > 0)
                                            entity = idProducts[0];
                                    }
                                    if (entity == null)
                                        entity = ACTFM.Products.OpportunityProductManager.CreateCustomEntity();
                                    break;
                                }
                        }

                        // Set the mapped field values
                        IDictionaryEnumerator fieldEnumerator = mappedFields.GetEnumerator();
                        // Each mapped field reads its source cell. Empty cells are left out, so
                        // existing values on a matched record are kept. The one exception is
                        // PRODUCT_TOTAL, which copies the opportunity's own ProductTotal.
                        while (fieldEnumerator.MoveNext())
                        {
                            ACTField actField = (ACTField)fieldEnumerator.Value;
                            string fieldValue = csvData[actField.SourceColumn];
                            if (fieldValue != string.Empty)
                            {
                                try
                                {
                                    // SetRecordValue converts the text using the field type,
                                    // length, insert setting and case setting. A null result means
                                    // conversion failed; it is logged and the field is left as it
                                    // was.
                                    object recordValue = parser.SetRecordValue(fieldValue, actField.FieldType, actField.FieldLength, actField.InsertData, actField.CaseConvert);
                                    if (recordValue == null)
                                    {
                                        logger.WriteLogger(string.Format("Value could not be converted. Field: {0}, Type: {1}, Length: {2}, Value: {3}", new object[] { actField.AliasName, actField.FieldType, actField.FieldLength, fieldValue }));
                                    }
                                    else if (actField.FieldType == "PhoneNumber")
                                    {
                                        // Phone fields are written through
                                        // PhoneNumber.WritePhoneNumber, keyed by "Table.Column".
                                        // Any non-empty text it returns is logged as a message for
                                        // that record.
                                        string phoneResult = PhoneNumber.WritePhoneNumber(ACTFM, entity, string.Format("{0}.{1}", actField.Table, actField.Column), recordValue);
                                        if (phoneResult != "")
                                            logger.WriteLogger(string.Format("Phone number {0} of record {1}: {2}", recordValue, entity, phoneResult));
                                    }
                                    else
                                    {
                                        entity.Fields[actField.AliasName, FieldNameType.Alias] = recordValue;
                                    }
                                }
                                catch (ActMutableEntity.FieldCollection.InvalidTypeException ex)
                                {
                                    logger.WriteLogger(string.Format("Invalid type for field {0} of record {1}: {2}", actField.AliasName, sourceId, ex.ToString()));
                                }
                                catch (ActMutableEntity.FieldCollection.ReadOnlyFieldException ex)
                                {
                                    logger.WriteLogger(string.Format("Read only field {0} of record {1}: {2}", actField.AliasName, sourceId, ex.ToString()));
                                }
                                catch (ActMutableEntity.FieldCollection.FieldSizeException ex)
                                {
                                    logger.WriteLogger(string.Format("Value too long for field {0} of record {1}: {2}", actField.AliasName, sourceId, ex.ToString()));
                                }
                                catch (Exception ex)
                                {
                                    logger.WriteLogger(string.Format("Field {0} of record {1} could not be set: {2}", actField.AliasName, sourceId, ex.ToString()));
                                }
                            }
                            else if (actField.SourceColumn == "PRODUCT_TOTAL")
                            {
                                entity.Fields[actField.AliasName, FieldNameType.Alias] = ((Opportunity)entity).ProductTotal;
                            }
                        }

                        // Dates and the creating user of the record
                        Guid createUserSourceId = parser.GetGuidFromObject(csvData["CREATE_USER_ID"]);
                        // A date the parser marks with IsError is not written. Valid dates pass
                        // through TimeZoneData.GetTimeZoneOffset before they are set as the
                        // record's create or edit date.
                        DateTimeCustom createDate = parser.GetDateValue(csvData["CREATE_DATE"]);
                        DateTimeCustom editDate = parser.GetDateValue(csvData["EDIT_DATE"]);
                        ISupportDataExchangeEntity dataExchangeEntity = entity;
                        if (!createDate.IsError)
                            dataExchangeEntity.SetCreateDate(TimeZoneData.GetTimeZoneOffset(createDate.DateTimeValue));
                        if (!editDate.IsError)
                            dataExchangeEntity.SetEditDate(TimeZoneData.GetTimeZoneOffset(editDate.DateTimeValue));

                        bool isNotUserContact = true;
                        // The exact type is compared, so any entity that is not exactly Contact
                        // counts as a non-user record. User contacts get neither a create user nor
                        // a record manager.
                        if (entity.GetType() == typeof(Contact))
                            isNotUserContact = ((Contact)entity).ContactType != ContactType.User;

                        // The create user is set only when the row's CREATE_USER_ID is a known
                        // source user, and it is mapped to the destination user ID.
                        if (isNotUserContact && htUIDMap_USERS.ContainsKey(createUserSourceId))
                        {
                            try
                            {
                                dataExchangeEntity.SetCreateUser((Guid)htUIDMap_USERS[createUserSourceId]);
                            }
                            catch (Exception ex)
                            {
                                logger.WriteLogger(string.Format("Create user {0} could not be set for record {1}: {2}", createUserSourceId, sourceId, ex));
                            }
                        }

                        // Record manager
                        Guid recordManagerSourceId = parser.GetGuidFromObject(csvData["RECORD_MANAGER_ID"]);
                        if (isNotUserContact && htUIDMap_USERS.ContainsKey(recordManagerSourceId))
                        {
                            try
                            {
                                // The record is saved before the owner is assigned, and the save
                                // near the end of the row stores the owner. A destination user
                                // missing from htACTUsersGuid yields null from the Hashtable
                                // indexer, which is then assigned.
                                entity.Update();
                                entity.RecordOwner = (User)htACTUsersGuid[(Guid)htUIDMap_USERS[recordManagerSourceId]];
                            }
                            catch (Exception ex)
                            {
                                logger.WriteLogger(string.Format("Record manager {0} could not be set for record {1}: {2}", recordManagerSourceId, sourceId, ex));
                            }
                        }

                        try
                        {
                            // A failed save is only logged. The row still goes on to access,
                            // addresses, phones and its UID pair, using entity.ID.
                            entity.Update();
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(string.Format("Record {0} could not be saved: {1}", sourceId, ex));
                        }

                        // Access level of the record
                        if (importPackage.EntityType != RecordType.Product && htAccessLevel.ContainsKey(sourceId))
                        {
                            string accessLevelValue = ((string)htAccessLevel[sourceId]).ToUpper();
                            if (accessLevelValue == "PRIVATE")
                            {
                                // A private record only has its destination ID added to the
                                // private-data file here; its access type is not changed in this
                                // step.
                                csvPrivate.WriteRecord(new string[] { entity.ID.ToString() });
                                entity.Update();
                            }
                            else if (accessLevelValue == "LIMITED")
                            {
                                entity.AccessType = AccessType.Limited;
                                Accessor[] accessorCollection = null;
                                // With no accessor list for the record, accessorCollection stays
                                // null and null is passed to SetAccessors.
                                if (htEntityAccessorsSource.ContainsKey(sourceId))
                                {
                                    List<Guid> sourceAccessors = (List<Guid>)htEntityAccessorsSource[sourceId];
                                    List<Accessor> accessors = new List<Accessor>();
                                    foreach (Guid sourceAccessor in sourceAccessors)
                                    {
                                        // A source accessor is kept only if it maps to a
                                        // destination ID that exists among the destination
                                        // accessors. For example, with [user A, team B, X], where
                                        // A is mapped and present, B is mapped but absent and X is
                                        // unmapped, the record gets one accessor.
                                        if (htUIDMap_ACCESSORS.ContainsKey(sourceAccessor) && htAccessorsInDestination.ContainsKey((Guid)htUIDMap_ACCESSORS[sourceAccessor]))
                                            accessors.Add((Accessor)htAccessorsInDestination[(Guid)htUIDMap_ACCESSORS[sourceAccessor]]);
                                    }
                                    accessorCollection = new Accessor[accessors.Count];
                                    accessors.CopyTo(accessorCollection);
                                }

                                if (EntitySimpleNameUPPER == "CONTACTS")
                                    ACTFM.Contacts.SetAccessors(entity, accessorCollection);
                                else if (EntitySimpleNameUPPER == "COMPANIES")
                                    ACTFM.Companies.SetAccessors(entity, accessorCollection);
                                else if (EntitySimpleNameUPPER == "GROUPS")
                                    ACTFM.Groups.SetAccessors(entity, accessorCollection);
                                else if (EntitySimpleNameUPPER == "OPPORTUNITIES")
                                    ACTFM.Opportunities.SetAccessors(entity, accessorCollection);
                                entity.Update();
                            }
                        }

                        // Addresses of the record
                        switch (importPackage.EntityType)
                        {
                            case RecordType.Contact:
                                // Rows whose CONTACT_UID, COMPANY_UID or GROUP_UID equals the
                                // source ID are inserted for contacts, companies and groups.
                                // Select compares text without regard to case by default, so
                                // lower-case GUID text matches either case. Opportunities and
                                // products get no addresses, and each run inserts the rows again.
                                foreach (DataRow addressRow in addressTable.Select("CONTACT_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(AddressInsert(addressRow, entity.ID));
                                break;
                            case RecordType.Company:
                                foreach (DataRow addressRow in addressTable.Select("COMPANY_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(AddressInsert(addressRow, entity.ID));
                                break;
                            case RecordType.Group:
                                foreach (DataRow addressRow in addressTable.Select("GROUP_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(AddressInsert(addressRow, entity.ID));
                                break;
                        }

                        // Phone numbers of the record
                        switch (importPackage.EntityType)
                        {
                            case RecordType.Contact:
                                // Phones follow the same filter as addresses, one insert per
                                // matching row, again only for contacts, companies and groups.
                                foreach (DataRow phoneRow in phoneTable.Select("CONTACT_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(PhoneInsert(phoneRow, entity.ID));
                                break;
                            case RecordType.Company:
                                foreach (DataRow phoneRow in phoneTable.Select("COMPANY_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(PhoneInsert(phoneRow, entity.ID));
                                break;
                            case RecordType.Group:
                                foreach (DataRow phoneRow in phoneTable.Select("GROUP_UID = '" + sourceId + "'"))
                                    sqlFunctions.ExecuteNonQuerySQLStatement(PhoneInsert(phoneRow, entity.ID));
                                break;
                        }

                        // Keep the source ID with the new ID
                        uidWriter.WriteRecord(new string[] { sourceId.ToString(), entity.ID.ToString() });
                    }
                    csvData.Close();
                }
                // Closing the writer before the parent-linking step reads COMPANIESSourceUIDs.csv
                // or GROUPSSourceUIDs.csv is what makes this run's pairs readable there.
                uidWriter.Close();
            }

            // Link the parent companies and groups
            Hashtable groupUIDs = null;
            Hashtable companyUIDs = null;
            // Parents are linked only after every row is imported, so a parent that comes later in
            // the file than its child is still found. Opportunities and products have nothing to
            // link.
            switch (importPackage.EntityType)
            {
                case RecordType.Company:
                    {
                        // The ID pairs are read back from the file this import wrote to, with
                        // MappingKey as the source ID and DestIDValue as the ACT ID.
                        companyUIDs = recordedData.GetUIDs(companyUIDs, importPackage.CSVFileLocation + "COMPANIESSourceUIDs.csv", "MappingKey", "DestIDValue");
                        IDictionaryEnumerator parentEnumerator = htParentCompanies.GetEnumerator();
                        parentEnumerator.Reset();
                        while (parentEnumerator.MoveNext())
                        {
                            // The stored key is the raw UID text and the value is a GUID; both are
                            // parsed back to GUIDs to look them up in the ID table.
                            Guid childSourceId = parser.GetGuidFromObject(parentEnumerator.Key.ToString());
                            Guid parentSourceId = parser.GetGuidFromObject(parentEnumerator.Value.ToString());
                            if (!companyUIDs.ContainsKey(childSourceId))
                                continue;
                            CompanyList childCompanies = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { (Guid)companyUIDs[childSourceId] });
                            // A link is skipped when the child or the parent has no ID pair, or
                            // when either record can no longer be read from the database.
                            if (childCompanies == null || childCompanies.Count == 0 || !companyUIDs.ContainsKey(parentSourceId))
                                continue;
                            CompanyList parentCompanies = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { (Guid)companyUIDs[parentSourceId] });
                            if (parentCompanies == null || parentCompanies.Count == 0)
                                continue;
                            // Sets the parent and saves the child right away; the parent record
                            // itself is left unchanged.
                            childCompanies[0].ParentCompany = parentCompanies[0];
                            childCompanies[0].Update();
                        }
                        break;
                    }

                case RecordType.Group:
                    {
                        // Groups are linked the same way as companies, using the pairs in
                        // GROUPSSourceUIDs.csv.
                        groupUIDs = recordedData.GetUIDs(groupUIDs, importPackage.CSVFileLocation + "GROUPSSourceUIDs.csv", "MappingKey", "DestIDValue");
                        IDictionaryEnumerator parentEnumerator = htParentGroups.GetEnumerator();
                        parentEnumerator.Reset();
                        while (parentEnumerator.MoveNext())
                        {
                            Guid childSourceId = parser.GetGuidFromObject(parentEnumerator.Key.ToString());
                            Guid parentSourceId = parser.GetGuidFromObject(parentEnumerator.Value.ToString());
                            if (!groupUIDs.ContainsKey(childSourceId))
                                continue;
                            GroupList childGroups = ACTFM.Groups.GetGroupsByID(null, new Guid[] { (Guid)groupUIDs[childSourceId] });
                            if (childGroups == null || childGroups.Count == 0 || !groupUIDs.ContainsKey(parentSourceId))
                                continue;
                            GroupList parentGroups = ACTFM.Groups.GetGroupsByID(null, new Guid[] { (Guid)groupUIDs[parentSourceId] });
                            if (parentGroups == null || parentGroups.Count == 0)
                                continue;
                            childGroups[0].ParentGroup = parentGroups[0];
                            childGroups[0].Update();
                        }
                        break;
                    }
            }

            // Closes the private-data file and clears the field, so the next call opens it again.
            csvPrivate.Close();
            csvPrivate = null;

            UpdateStatus(logger.WriteLogger("Import process ended."));
            logger.CloseLog();

            // Logs off and disposes the framework, then clears ACTFM; the next Import creates and
            // logs on a new one.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            if (progForm != null)
                progForm.Close();

            // Forces a final garbage collection once the framework has been disposed and the field
            // cleared.
            GC.Collect();
        }
    }
}
