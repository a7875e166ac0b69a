/*
 * Imports spreadsheet rows into an Act! database as new records, driven by an ImportPackage that
 * names the source file, the target database and user, and the entity type. Import opens the first
 * sheet with headers, sets up a log next to the source, logs on, and gathers the headers as source
 * columns; unless isAuto is set, it then lets the user edit the mappings in a dialog. It reads a
 * CSV map file whose $ColumnName and $ActField columns pair each header with a field descriptor.
 * For every spreadsheet row it then creates an entity, converts each mapped cell by the field's
 * type and saves it. UpdateStatus lazily creates the progress form that Import later hides, shows
 * and disposes, and the ACTFM session is created, logged off and released within a single Import
 * call.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using DataStreams.Common;
using DataStreams.Csv;
using Keystroke.SQLFunctions;
using ActMutableEntity = Act.Framework.MutableEntities.MutableEntity;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.CSVUtils;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Imports spreadsheet rows as new records of the package's entity type (contacts from the Main
    /// form): signs in, maps source columns to fields, converts each value by the field's type and
    /// saves one record per row.
    /// </summary>
    class Excel
    {
        /// <summary>
        /// Created and logged on by Import, then logged off, disposed and set back to null when the
        /// mapping dialog is cancelled or the import ends; the lock handler also reads it.
        /// </summary>
        private ActFramework ACTFM = null;
        /// <summary>
        /// Set to "Contact" only for the contact type; for any other entity type it stays empty, so
        /// status text reads "Import " and the log name ends in "-.log".
        /// </summary>
        private System.String EntitySimpleName = "";
        private string EntitySimpleNameUPPER = "";
        /// <summary>
        /// Tables of Act! users fetched from ACTUsersTeams right after log-on.
        /// </summary>
        private System.Collections.Hashtable htACTUsersGuid;
        private System.Collections.Hashtable htACTUsersFullname;
        private EVLEVAN.DataBoss.ACT.GetAllColumns getAllColumns = new GetAllColumns();
        /// <summary>
        /// Created on demand by UpdateStatus and disposed by Import when it exits after log-on, so
        /// the first status message of each run opens a fresh form.
        /// </summary>
        private EVLEVAN.DataBoss.Forms.ProgressForm progForm;
        private EVLEVAN.DataBoss.Log.Logger logger = null;
        private Keystroke.SQLFunctions.SQLFunctions sqlFunctions;
        private EVLEVAN.DataBoss.Parser parser;
        /// <summary>
        /// Set only by Database_AfterDatabaseLock; it starts false and nothing in this class resets
        /// it.
        /// </summary>
        private bool isDatabaseLocked = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            parser = new Parser();

            SpreadsheetReader spreadsheetReader = importPackage.SpreadsheetReader;
            // The log base is the directory of the import file with ".xlsx" appended, e.g.
            // C:\Data\people.xlsx gives C:\Data and then C:\Data.xlsx.
            string fileToLog = Path.GetDirectoryName(importPackage.CSVXLS_ImportFilename);

            if (!fileToLog.EndsWith(".xlsx"))
            {
                fileToLog += ".xlsx";
            }

            SpreadsheetReader.UserSettings us = spreadsheetReader.Settings;
            us.HasHeaders = true;
            spreadsheetReader.CurrentSheet = 0;
            string[] headers = spreadsheetReader.Headers;

            // A blank destination database or user ends the call silently, before any log or
            // session exists.
            if (importPackage.DestDatabase.Trim() == string.Empty)
                return;
            if (importPackage.DestUsername.Trim() == string.Empty)
                return;

            if (importPackage.EntityType == RecordType.Contact)
            {
                importPackage.MapFile = ".xlsx";
                EntitySimpleName = "Contact";
            }

            // The upper-case name only feeds the log file name built below.
            EntitySimpleNameUPPER = EntitySimpleName.ToUpper();

            try
            {
                // With the example above, the contact log is C:\Data.xlsx-CONTACT.log.
                logger = new Log.Logger(string.Format("{0}-{1}.log", fileToLog, EntitySimpleNameUPPER));
            }
            catch
            {
                // If the logger cannot be created there, the log moves to the user's Personal
                // folder, e.g. Documents\Entire.xlsx-CONTACT.log.
                fileToLog = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (!fileToLog.EndsWith(".xlsx"))
                    fileToLog = fileToLog + @"\" + "Entire.xlsx";

                logger = new Log.Logger(string.Format("{0}-{1}.log", fileToLog, EntitySimpleNameUPPER));
            }
            logger.OpenLog(true, false);

            try
            {
                UpdateStatus(logger.WriteLogger("Import " + EntitySimpleName));
                ACTFM = new ActFramework();
                // Any exception from creating the session or logging on cancels the import: the
                // log is closed, and a MessageBox appears only for interactive runs.
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("IMPORT Canceled..."));
                if (!isAuto)
                    MessageBox.Show("Unknown Error: " + ex.Message, "Unknown Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                logger.CloseLog();
                if (progForm != null)
                {
                    progForm.Dispose();
                }
                return;
            }

            // The value returned here and the session build the SQLFunctions helper kept in a
            // field.
            string sqlUsername = Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);

            sqlFunctions = new Keystroke.SQLFunctions.SQLFunctions(ACTFM, ACTFM.CurrentDatabase, sqlUsername);

            htACTUsersGuid = ACTUsersTeams.GetACTUsersWithGUID(ACTFM);
            htACTUsersFullname = ACTUsersTeams.GetACTUsersWithFullname(ACTFM);

            importPackage.SourceColumns = new Hashtable();
            int headerIndex = 0;
            string aSourceColumn = null;

            // Each header is stored as both key and value; a repeated header makes Hashtable.Add
            // throw, which ends the import before any row is read.
            while (headerIndex < headers.Length)
            {
                aSourceColumn = headers[headerIndex];
                importPackage.SourceColumns.Add(aSourceColumn, aSourceColumn);
                headerIndex++;
            }

            // The progress form is hidden so that the modal mapping dialog is not covered, and it
            // is shown again after the dialog closes.
            if (progForm != null)
            {
                progForm.Hide();
            }

            // Get all possible Act Columns
            importPackage.DestColumns = getAllColumns.GetAllACTColumns(ACTFM, importPackage, false);

            if (!isAuto)
            {
                FieldMappingExcel frmMaps = new FieldMappingExcel(ACTFM, importPackage);
                try
                {
                    if (frmMaps.ShowDialog() == DialogResult.Cancel)
                    {
                        UpdateStatus(logger.WriteLogger("IMPORT Canceled..."));
                        logger.CloseLog();

                        // On cancel, the log is closed, the progress form disposed and the
                        // session logged off before returning, so no rows are read.
                        if (progForm != null)
                        {
                            progForm.Dispose();
                        }
                        ACTFM.LogOff();
                        ACTFM.Dispose();
                        ACTFM = null;
                        return;
                    }
                    frmMaps.Close();
                }
                finally
                {
                    if (frmMaps != null) frmMaps.Dispose();
                }

                // DoEvents lets the re-shown form repaint before the long row loop starts.
                if (progForm != null)
                    progForm.Show();
                Application.DoEvents();
            }

            Hashtable aMap = new Hashtable();

            // The map path is CSVFileLocation with MapFile appended directly, with no separator
            // added; for contacts MapFile was set to ".xlsx" above. If no file exists there, aMap
            // stays empty, and every row still creates and saves a record with no fields set.
            if (File.Exists(importPackage.CSVFileLocation + importPackage.MapFile))
            {
                CsvReader sr = null;

                try
                {
                    sr = new CsvReader(importPackage.CSVFileLocation + importPackage.MapFile);

                    sr.ReadHeaders();

                    while (sr.ReadRecord())
                    {
                        // Map rows with an empty $ColumnName are skipped and never assigned.
                        if (sr["$ColumnName"] != string.Empty)
                        {
                            try
                            {
                                MutableEntityFieldDescriptor aField = null;

                                // A type the switch does not handle, or a product whose
                                // DisplayName matches none, leaves aField null; reading
                                // aField.Alias then throws, and the catch logs the column and
                                // moves on to the next map row.
                                switch (importPackage.EntityType)
                                {
                                    case RecordType.Company:
                                        // Fields are looked up by alias for most entity types,
                                        // but products are matched on DisplayName against
                                        // the custom field list.
                                        aField = ACTFM.Companies.GetCompanyFieldDescriptor(sr["$ActField"], FieldNameType.Alias);
                                        break;
                                    case RecordType.Contact:
                                        aField = ACTFM.Contacts.GetContactFieldDescriptor(sr["$ActField"], FieldNameType.Alias);
                                        break;
                                    case RecordType.Group:
                                        aField = ACTFM.Groups.GetGroupFieldDescriptor(sr["$ActField"], FieldNameType.Alias);
                                        break;
                                    case RecordType.Opportunity:
                                        aField = ACTFM.Opportunities.GetMutableEntityFieldDescriptor(sr["$ActField"], FieldNameType.Alias);
                                        break;
                                    case RecordType.Product:
                                        MutableEntityFieldDescriptor[] customFieldDescripts = ACTFM.Products.OpportunityProductManager.GetCustomEntityFieldDescriptors();
                                        foreach (MutableEntityFieldDescriptor bla in customFieldDescripts)
                                        {
                                            if (bla.DisplayName == sr["$ActField"])
                                            {
                                                aField = bla;
                                                break;
                                            }
                                        }
                                        break;
                                }

                                ACTField aMapping = new ACTField()
                                {
                                    AliasName = aField.Alias,
                                    DisplayName = aField.DisplayName,
                                    Table = aField.TableName,
                                    Column = aField.ColumnName,
                                };
                                aMapping.SourceColumn = sr["$ColumnName"];
                                var bbb = aField.ACTFieldType;
                                // The enum name is stored as text so that the row loop can compare
                                // it with strings such as "Integer" or "Date".
                                aMapping.FieldType = bbb.ToString();
                                aMapping.FieldLength = FieldSize.GetFieldSize(aField);

                                // When several map rows name the same source column, only the
                                // first one is kept.
                                if (!aMap.ContainsKey(sr["$ColumnName"]))
                                    aMap.Add(sr["$ColumnName"], aMapping);
                            }
                            catch (Exception ex)
                            {
                                logger.WriteLogger(string.Format("Error converting record {0} : {1}", sr["$ColumnName"], ex.Message));
                            }
                        }
                    }
                    sr.Close();
                }
                finally
                {
                    if (sr != null) sr.Dispose();
                }
            }

            UpdateStatus(string.Format("{0} Update Starting...", EntitySimpleName));

            int rowCount = 0;
            int sourceRowCount = 0;
            string data = null;
            ACTField aRecord = null;
            string fieldType = null;

            // The bounds run from 0 to the row count CSVData reports for the import file; the
            // UpdateStatus call just above ensures progForm exists here.
            progForm.SetProgressMinimum(rowCount);
            sourceRowCount = CSVData.GetRowCount(importPackage.CSVXLS_ImportFilename);
            progForm.SetProgressMaximum(sourceRowCount);

            #region crazy Act! Magic

            // Every spreadsheet row becomes a new record of the package's entity type; no existing
            // records are matched or updated.
            while (importPackage.SpreadsheetReader.ReadRecord())
            {
                ActMutableEntity aContact;
                // Any entity type not listed, including Contact, creates a contact.
                switch (importPackage.EntityType)
                {
                    case RecordType.Company:
                        aContact = ACTFM.Companies.CreateCompany();
                        break;
                    case RecordType.Group:
                        aContact = ACTFM.Groups.CreateGroup();
                        break;
                    case RecordType.Opportunity:
                        aContact = ACTFM.Opportunities.CreateOpportunity();
                        break;
                    case RecordType.Product:
                        aContact = ACTFM.Products.OpportunityProductManager.CreateCustomEntity();
                        break;
                    default:
                        aContact = ACTFM.Contacts.CreateContact();
                        break;
                }
                IDictionaryEnumerator myEnumerator = aMap.GetEnumerator();
                myEnumerator.Reset();

                while (myEnumerator.MoveNext())
                {
                    // Map keys are $ColumnName values, so each one must match a spreadsheet header
                    // for this lookup on the current row.
                    data = importPackage.SpreadsheetReader[myEnumerator.Key.ToString()];

                    aRecord = (ACTField)myEnumerator.Value;
                    // FieldType holds the ACTFieldType name saved when the map was read; a type
                    // not named in this chain leaves the field unset.
                    fieldType = aRecord.FieldType;

                    // Integer
                    if (fieldType == "Integer")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = parser.GetIntValue(data);
                    }//Integer
                    else if (fieldType == "Date")
                    {
                        // When the parser flags the text as an error, for example an unreadable
                        // date, the field is left unset for that record.
                        DateTimeCustom aDate = parser.GetDateValue(data);

                        if (!aDate.IsError)
                            aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = aDate.DateTimeValue;
                    }
                    else if (fieldType == "Time")
                    {
                        // Time and the three text types get the raw cell string, with no
                        // conversion and no trimming to FieldLength.
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = data;
                    }
                    else if (fieldType == "YesNo")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = parser.GetBoolValue(data);
                    }
                    else if (fieldType == "Decimal")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = parser.GetDecimal(data);
                    }
                    else if (fieldType == "Character")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = data;
                    }
                    else if (fieldType == "VarChar")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = data;
                    }
                    else if (fieldType == "Char")
                    {
                        aContact.Fields[aRecord.AliasName, FieldNameType.Alias] = data;
                    }
                }//While End...

                // Each record is saved on its own, so rows saved before a failure stay in the
                // database.
                aContact.Update();
            }
            #endregion

            // Reached only when every row saved without throwing; an exception in the loop skips
            // this cleanup.
            UpdateStatus(logger.WriteLogger("IMPORT Complete..."));
            logger.CloseLog();

            if (progForm != null)
            {
                progForm.Dispose();
            }

            // Logging off before Dispose ends the session, and clearing the field lets the lock
            // handler's null state match.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            GC.Collect();
        }

        /// <summary>
        /// Records that a database lock happened and unsubscribes itself, so it runs at most once
        /// per subscription.
        /// </summary>
        void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
        {
            isDatabaseLocked = true;
            ACTFM.Database.AfterDatabaseLock -= this.Database_AfterDatabaseLock;
        }


        /// <summary>
        /// Builds a table that maps each accessor's Guid to the accessor itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Hashtable GetEntityAccessors(Accessor[] accessors)
        {
            var ht = new Hashtable(); 

            for (int i = 0; i < accessors.Length;i++)
            {
                Accessor accessor = accessors[i];
                // The Guid is read by reflection from an instance field named mGuid on the
                // accessor's runtime type, whether it is public or not.
                object guid = accessor.GetType().GetField("mGuid", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(accessor);
                // Accessors whose field holds null are skipped, and a Guid seen twice makes
                // Hashtable.Add throw.
                if (guid != null)
                    ht.Add((Guid)guid, accessor);
            }
            return ht;
        }

        /// <summary>
        /// Creates and shows the progress form on first use, with DoEvents letting it paint, and
        /// then sets its status text; Import passes it messages that WriteLogger has already
        /// logged.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new EVLEVAN.DataBoss.Forms.ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
    }
}
