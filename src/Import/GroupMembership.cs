/*
 * Imports group membership and group criteria into an Act database from CSV exports in the
 * package's folder. Import logs on, loads ID maps from the user, contact, group and group export
 * files through RecordedData, then gives each mapped group the contacts listed for it as static
 * members. A second pass reads the tab-delimited Group Criteria.csv, collects one Query per row
 * under its mapped group, and turns each list into a Criteria array set on that group.
 * UpdateStatus creates the progress form on its first call, and Import then uses progForm
 * directly, so that first call must come before any direct progForm use.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using EVLEVAN.DataBoss.Log;
using DataStreams.Csv;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Lookups;

using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.CSVSettings;


using Parser = EVLEVAN.DataBoss.Parser;
using RecordedData = EVLEVAN.DataBoss.Import.RecordedData;

using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.Import
{
    class GroupMembership
    {
        /// <summary>
        /// Framework session, created and logged on in Import and logged off, disposed and set back
        /// to null at its end.
        /// </summary>
        private ActFramework ACTFM = null;
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        /// <summary>
        /// Filled by GetUIDs from the Contact ID and UID columns of ContactDataStandardFields.CSV;
        /// used to turn the contact keys of the membership lists into database contact IDs.
        /// </summary>
        private Hashtable htUIDMap_CONTACTS;
        /// <summary>
        /// Filled from the ID and Group ID columns of Group Admin.csv; both passes look up a group
        /// here and skip it when its key is absent.
        /// </summary>
        private Hashtable htUIDMap_GROUPS;
        private Hashtable htUIDMap_USERS;
        /// <summary>
        /// Keys are cast to Guid and values to List&lt;Guid&gt; of contact keys for that group, one
        /// entry per group.
        /// </summary>
        private Hashtable htUIDMap_GroupMembership;
        /// <summary>
        /// Created lazily by UpdateStatus, then disposed and set to null at the end, so a later
        /// Import shows a new form.
        /// </summary>
        private ProgressForm progForm = null;
        private QueryPackage queryPackage = new EVLEVAN.DataBoss.Packages.QueryPackage();

        private Logger logger;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            // The log is written next to the CSV files it reports on.
            logger = new EVLEVAN.DataBoss.Log.Logger(importPackage.CSVFileLocation + @"\GroupMembershipImportToolLogger.txt");

            logger.OpenLog(true, false);

            // An empty database or username ends the import before any logon or progress form.
            if (importPackage.DestDatabase.Trim() == string.Empty)
            {
                return;
            }
            if (importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }

            try
            {
                UpdateStatus(logger.WriteLogger("Beginning Import Process"));

                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception e)
            {
                UpdateStatus(logger.WriteLogger("Something went wrong logging into the DB. The Log Closed."));

                // When isAuto is true the logon failure is only logged and no dialog is shown.
                if (isAuto == false)
                {
                    MessageBox.Show("There were problems loading the database. Please verify connection information is correct." + @"\n" + e.Message, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            UpdateStatus(logger.WriteLogger(@"Building memory..."));

            // Every CSV path is built from CSVFileLocation, so all exports must sit in that one
            // folder.
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + @"\UserData.csv",
                "ID", "UID");
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + @"\ContactDataStandardFields.CSV",
                "Contact ID", "UID");
            htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS, importPackage.CSVFileLocation + @"\Group Admin.csv",
                "ID", "Group ID");
            htUIDMap_GroupMembership = recordedData.GetMutableEntityUIDs(htUIDMap_GroupMembership, importPackage.CSVFileLocation + @"\Group Export.csv",
                "GroupName", "Contact Name");
            UpdateStatus(logger.WriteLogger("Done reading Group Export."));

            int progBarValue;
            int progBarMax;

            progBarValue = 0;
            progForm.SetProgressMinimum(progBarValue);

            progBarMax = htUIDMap_GroupMembership.Count;
            progForm.SetProgressMaximum(progBarMax);

            IDictionaryEnumerator grpEnumerator = htUIDMap_GroupMembership.GetEnumerator();
            grpEnumerator.Reset();

            while (grpEnumerator.MoveNext())
            {
                // The counter is incremented after the bar is updated, so the value checked below
                // is 1-based: with SkipRecordsCount 3 the first two groups see 1 and 2 and are
                // skipped, and the third sees 3 and is processed.
                progForm.UpdateProgressBar(progBarValue++, false);

                if (importPackage.IsSkipRecords)
                {
                    if (progBarValue < importPackage.SkipRecordsCount)
                    {
                        continue;
                    }
                }

                UpdateStatus(string.Format("ProgBar out of {0}.", progBarValue, progBarMax));

                // Pumps window messages every 500 records so the form can repaint during a long
                // loop.
                if (progBarValue % 500 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // The membership key is looked up in the group map; groups with no mapping or no
                // matching database group are skipped.
                if (htUIDMap_GROUPS.ContainsKey((Guid)grpEnumerator.Key) == false)
                    continue;
                Guid gUIDGroup = (Guid)htUIDMap_GROUPS[(Guid)grpEnumerator.Key];
                GroupList gGroup = ACTFM.Groups.GetGroupsByID(null, new Guid[] { gUIDGroup });
                if (gGroup == null || gGroup.Count == 0)
                    continue;

                List<Guid> lContactIDs = (List<Guid>)grpEnumerator.Value;
                if (lContactIDs.Count < 1)
                    continue;

                // The array has one slot per listed contact; a contact with no mapping is skipped
                // and its slot keeps Guid.Empty.
                Guid[] gUIDContacts = new Guid[lContactIDs.Count];
                for (int r = 0; r < lContactIDs.Count; r++)
                {
                    if (htUIDMap_CONTACTS.ContainsKey(lContactIDs[r]) == false)
                        continue;
                    gUIDContacts[r] = (Guid)htUIDMap_CONTACTS[lContactIDs[r]];
                }

                // Only when contacts come back are they set as static members; otherwise the group
                // is left unchanged.
                ContactList icScratch = ACTFM.Contacts.GetContactsByID(null, gUIDContacts);
                if (icScratch != null)
                {
                    if (icScratch.Count > 0)
                    {
                        try
                        {
                            gGroup[0].SetStaticContacts(icScratch);
                            gGroup[0].Update();
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger("Problem adding group " + gGroup[0].Name + " " +
                                ex.Message);
                            continue;
                        }
                    }
                }
            }

            string importPath = string.Format(@"{0}\{1}", importPackage.CSVFileLocation, "Group Criteria.csv");

            // The counter restarts for the criteria pass, and the skip count applies to criteria
            // rows in the same 1-based way.
            progBarValue = 0;
            progForm.UpdateStatusText(" Read Recorded Data...");
            progForm.SetProgressMinimum(progBarValue);

            // The bar maximum comes from a separate row count of the same file.
            progBarMax = CSVData.GetRowCount(importPath);
            progForm.SetProgressMaximum(progBarMax);


            // Mapped group Guid to the List<Query> of its criteria rows, kept in file order.
            Hashtable htFilterGroup = new Hashtable();

            CsvReader csvRead = new CsvReader(importPath);
            try
            {
                DataStreams.Csv.CsvReader.UserSettings csvReadSettings = ((DataStreams.Csv.CsvReader)csvRead).Settings;
                // Delimiter and text qualifier are both taken from the TAB settings and must be
                // set before ReadHeaders.
                csvReadSettings.Delimiter = EVLEVAN.DataBoss.CSVSettings.Delimiter.GetDelimiter("TAB");
                EVLEVAN.DataBoss.CSVSettings.TextQualifierData delimiterSettings =
                    EVLEVAN.DataBoss.CSVSettings.TextQualifier.GetTextQualifer("TAB");
                csvReadSettings.TextQualifier = delimiterSettings.TextQualifier;
                csvReadSettings.UseTextQualifier = delimiterSettings.UseTextQualifier;
                csvReadSettings.SafetySwitch = false;

                // Reading headers lets the columns be fetched by name, as with GroupName below.
                csvRead.ReadHeaders();

                while (csvRead.ReadRecord())
                {
                    progForm.UpdateProgressBar(progBarValue++, false);

                    if (importPackage.IsSkipRecords)
                    {
                        if (progBarValue < importPackage.SkipRecordsCount)
                        {
                            continue;
                        }
                    }

                    UpdateStatus(string.Format("Processing {0} Criteria...", progBarValue, progBarMax));

                    if (progBarValue % 500 == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    // The GroupName column holds the exported group key, parsed to a Guid and
                    // mapped through the group map.
                    Guid ndGroup = parser.GetGuidFromObject(csvRead["GroupName"]);
                    if (htUIDMap_GROUPS.ContainsKey(ndGroup) == false)
                        continue;
                    Guid htUIDGroup = (Guid)htUIDMap_GROUPS[ndGroup];
                    // Later rows for the same group are appended, so row order becomes criteria
                    // order, which the parenthesis and logical operator fields depend on.
                    if (htFilterGroup.ContainsKey(htUIDGroup))
                    {
                        ((List<Query>)htFilterGroup[htUIDGroup]).Add(queryPackage.GetQueryPackage(ACTFM, csvRead));
                    }
                    else
                    {
                        List<Query> lQuery = new List<Query>();
                        lQuery.Add(queryPackage.GetQueryPackage(ACTFM, csvRead));
                        htFilterGroup.Add(htUIDGroup, lQuery);
                    }
                }
            }
            finally
            {
                // The reader is disposed even when a row throws; the exception still leaves
                // Import.
                if (csvRead != null)
                {
                    csvRead.Dispose();
                }
            }

            IDictionaryEnumerator htEnumerator = htFilterGroup.GetEnumerator();
            htEnumerator.Reset();

            while (htEnumerator.MoveNext())
            {
                Guid ndGroup = (Guid)htEnumerator.Key;
                // A row whose field was not found gives no query; the group then gets no criteria
                // rather than criteria without that row.
                if (((List<Query>)htEnumerator.Value).Contains(null))
                {
                    logger.WriteLogger("Problem adding Criteria to group " + ndGroup + " A criteria field was not found");
                    continue;
                }

                // One Criteria per query, at the same index, so the array keeps the row order
                // built above.
                Criteria[] crt = new Criteria[((List<Query>)htEnumerator.Value).Count];
                for (int x = 0; x < ((List<Query>)htEnumerator.Value).Count; x++)
                {
                    // A non-empty VALUESTRING2 selects the constructor that takes two values;
                    // otherwise only VALUESTRING1 is passed.
                    if (((List<Query>)htEnumerator.Value)[x].VALUESTRING2 != null &&
                        ((List<Query>)htEnumerator.Value)[x].VALUESTRING2.ToString() != "")
                    {
                        crt[x] = new Act.Framework.Lookups.Criteria(
                            ((List<Query>)htEnumerator.Value)[x].LOGICALOPERATOR,
                            ((List<Query>)htEnumerator.Value)[x].LEFTPAREN,
                            ((List<Query>)htEnumerator.Value)[x].RIGHTPAREN,
                            ((List<Query>)htEnumerator.Value)[x].CRITERIACOLUMN,
                            ((List<Query>)htEnumerator.Value)[x].OPERATORENUM,
                            ((List<Query>)htEnumerator.Value)[x].VALUESTRING1,
                            ((List<Query>)htEnumerator.Value)[x].VALUESTRING2);
                    }
                    else
                    {

                        crt[x] = new Act.Framework.Lookups.Criteria(
                            ((List<Query>)htEnumerator.Value)[x].LOGICALOPERATOR,
                            ((List<Query>)htEnumerator.Value)[x].LEFTPAREN,
                            ((List<Query>)htEnumerator.Value)[x].RIGHTPAREN,
                            ((List<Query>)htEnumerator.Value)[x].CRITERIACOLUMN,
                            ((List<Query>)htEnumerator.Value)[x].OPERATORENUM,
                            ((List<Query>)htEnumerator.Value)[x].VALUESTRING1);
                    }
                }

                GroupList gGroup = ACTFM.Groups.GetGroupsByID(null, new Guid[] { ndGroup });
                if (gGroup == null || gGroup.Count == 0)
                    continue;
                try
                {
                    // SetCriteria receives the whole array at once and Update saves it; a failure
                    // is logged and the next group is tried.
                    gGroup[0].SetCriteria(crt);
                    gGroup[0].Update();
                }
                catch (Exception ex)
                {
                    logger.WriteLogger("Problem adding Criteria to group " + gGroup[0].Name + " " + ex.Message);
                    continue;
                }
            }

            UpdateStatus(logger.WriteLogger("GroupMembership import done. Check this log for errors or all is well."));

            // Cleanup runs only when the import reaches its end; the early returns above skip it.
            if (progForm != null)
            {
                progForm.Dispose();
                progForm = null;
            }
            // The log is closed before the session is logged off and disposed.
            logger.CloseLog();
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }
        /// <summary>
        /// Lazily creates and shows the progress form, pumping messages once so it paints before
        /// the text is set.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new ProgressForm();
                progForm.Show();
                System.Windows.Forms.Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
    }

}
