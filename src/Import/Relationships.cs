/*
 * Imports relationship rows from a CSV export into an ACT! database as associations between
 * contacts. Import logs on with the package's credentials and loads UID lookup tables from backup
 * CSVs. It then reads relationships.csv row by row, maps both source contact IDs to destination
 * IDs, fetches both contacts and creates an association carrying the row's role, role group and
 * details. UpdateStatus creates the shared progress form on its first call, and Import's early
 * status messages make that call before any progress bar method is used.
 */
using DataStreams.Csv;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Associations;

namespace EVLEVAN.DataBoss.Import
{
	internal class Relationships
	{
        #region Declarations

        /// <summary>
        /// Framework session, set by a successful LogOn in Import and logged off, disposed and
        /// cleared once the rows are processed.
        /// </summary>
        private ActFramework ACTFM;
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        private Hashtable htUIDMap_USERS;
        private Hashtable htUIDMap_CONTACTS;
        /// <summary>
        /// Created by UpdateStatus on first use and disposed near the end of Import.
        /// </summary>
        private Forms.ProgressForm progForm;
        private Log.Logger logger;

		#endregion

		#region ImportMethods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(Packages.ImportPackage importPackage, bool isAuto)
        {
            string srcFile;
            int recordCounter = 0, totalRecords = 0;
            Guid iD1, iD2, mappedID1, mappedID2;
            ContactList cntLst1, cntLst2;

            // The log is created and opened before the destination check, so it exists even when
            // Import returns straight away.
            logger = new Log.Logger(importPackage.CSVFileLocation + "\\ImportLog");

            logger.OpenLog(true, false);

            // A blank or whitespace-only database or username ends the import before any logon is
            // tried.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }

            try
            {
                UpdateStatus(logger.WriteLogger("Initializing ACT!..."));
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Couldn't log into ACT! database, import can't continue."));

                if (!isAuto)
                    MessageBox.Show("Couldn't log into the database.\n\n" + 
                        ex.Message, "fatalERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            UpdateStatus(logger.WriteLogger("Setting up Hashtables for lookup (could take a few minutes)..."));

            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "\\users.BACKUP.csv", "UID_USERS", "UID_CONTACTS");
            // Guid keys and values are needed here: ContainsKey is called with a Guid parsed from
            // the row, and hits are cast to Guid.
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + "\\contacts.BACKUP.csv", "UID_CONTACTS", "ID");

            UpdateStatus(logger.WriteLogger("Initializing Import..."));

            srcFile = importPackage.CSVFileLocation + "\\relationships.csv";
            recordCounter = 0;

            progForm.SetProgressMinimum(recordCounter);
            totalRecords = CSVUtils.CSVData.GetRowCount(srcFile);
            progForm.SetProgressMaximum(totalRecords);

            using (CsvWriter sw = new CsvWriter(importPackage.CSVFileLocation + "\\relationships.ERROR.csv"))
            {
                sw.WriteRecord(new string[] { "ID2", "UID_CONTACTS" });

                using (CsvReader reader = new CsvReader(srcFile))
                {
                    reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");

                    CSVSettings.TextQualifierData textQualifier =
                        CSVSettings.TextQualifier.GetTextQualifer("Double Quote");

                    reader.Settings.TextQualifier = textQualifier.TextQualifier;
                    reader.Settings.UseTextQualifier = textQualifier.UseTextQualifier;
                    reader.Settings.SafetySwitch = false;
                    reader.ReadHeaders();

                    while (reader.ReadRecord())
                    {
                        /*SKIP RECORDS TO THIS EXACT RECORD*/
                        if (importPackage.IsSkipRecords)
                            if (recordCounter < importPackage.SkipRecordsCount)
                            {
                                // With a skip count of 3, rows 1 to 3 only raise the counter to 3,
                                // and row 4 is the first imported, with progress value 3.
                                recordCounter++;
                                continue;
                            }

                        // The post-increment sends the bar the value before the row is counted,
                        // while the status shows it afterwards; the first imported row with no
                        // skipping sets the bar to 0 and shows "Row Count: 1/total".
                        progForm.UpdateProgressBar(recordCounter++, false);

                        UpdateStatus(string.Format("Row Count: {0}/{1}", recordCounter, totalRecords));

                        // Every 500th counted row lets the message loop run so the progress form
                        // keeps repainting during a long import.
                        if (recordCounter % 500 == 0)
                            Application.DoEvents();

                        iD1 = parser.GetGuidFromObject(reader["ID"]);

                        // A row whose first ID has no mapping is dropped without being logged.
                        if (!htUIDMap_CONTACTS.ContainsKey(iD1))
                            continue;
                        else
                            mappedID1 = (Guid)htUIDMap_CONTACTS[iD1];

                        cntLst1 = ACTFM.Contacts.GetContactsByID(null, new Guid[] { mappedID1 });

                        // Only a non-empty result goes on, and just its first contact is used for
                        // the association.
                        if (cntLst1 == null)
                            continue;
                        if (cntLst1.Count == 0)
                            continue;

                        iD2 = parser.GetGuidFromObject(reader["ID2"]);

                        if (!htUIDMap_CONTACTS.ContainsKey(iD2))
                            continue;
                        else
                            mappedID2 = (Guid)htUIDMap_CONTACTS[iD2];

                        cntLst2 = ACTFM.Contacts.GetContactsByID(null, new Guid[] { mappedID2 });

                        if (cntLst2 == null)
                            continue;
                        if (cntLst2.Count == 0)
                            continue;

                        // The association links the first contact of each lookup, and its fields
                        // are filled from the Role, ID_ROLEGROUP and Details columns.
                        Association ass = ACTFM.Associations.GetAssociationManager(cntLst1[0], cntLst2[0]).CreateAssociation(cntLst1[0], cntLst2[0]);

                        ass.Fields[StandardField.RelationshipRole] = reader["Role"];
                        ass.Fields[StandardField.RelationshipRoleGroup] = reader["ID_ROLEGROUP"];
                        ass.Fields[StandardField.Details] = reader["Details"];

                        // Only Update is guarded; a failure here is logged with the row's two
                        // source IDs and the loop moves on to the next row.
                        try
                        {
                            ass.Update();
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(string.Format("Issue with external database id {0}, association id {1}, error: {2}", 
                                iD1, iD2, ex.Message));
                        }
                    }

                    reader.Close();
                }

                sw.Close();
            }

            UpdateStatus(logger.WriteLogger("Finalizing Import... (could take a few minutes)"));

            // The form is null only if UpdateStatus was never called.
            if (progForm != null)
                progForm.Dispose();

            logger.CloseLog();
            // Logging off comes before Dispose, and clearing the field releases the session
            // object.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            GC.Collect();
        }

		#endregion

        /// <summary>
        /// Shows a status message, creating and showing the progress form the first time so later
        /// calls reuse it.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new Forms.ProgressForm();
                Application.DoEvents();
                progForm.Show();
            }

            progForm.UpdateStatusText(msgIn);
        }
    }
}
