/*
 * Reads opportunity status, dates and process stage from CSV exports in the package's folder,
 * keyed by source opportunity ID, and writes them onto matching opportunities in an ACT! database.
 * Import logs on with the package's destination credentials and loads seven lookup tables. It then
 * walks the source-ID map, fetches each mapped opportunity by its ACT! ID, sets status, dates and
 * stage, and calls Update. UpdateStatus creates and shows the progress form on first use, so it
 * must run before Import touches progForm; the first status message in Import does this. Errors go
 * to OppsStatusErrorLog.txt in the CSV folder, and failures on a single opportunity are logged and
 * skipped.
 */
#region Namespaces

using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Shared.Collections;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Forms;

#endregion

namespace EVLEVAN.DataBoss.Import
{
    class OpportunityStatusUpdate
    {

        #region Private Variables

        /// <summary>
        /// ACT! session opened in Import and logged off and disposed at its end;
        /// SetOpportunityProcessStage relies on it being logged on.
        /// </summary>
        private ActFramework ACTFM;
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        /// <summary>
        /// Maps a source opportunity ID to the ACT! opportunity Guid that is passed to
        /// GetOpportunitiesByID.
        /// </summary>
        private Hashtable htUIDMap_OPPS;
        /// <summary>
        /// The status and three date tables are keyed by the same source opportunity ID as
        /// htUIDMap_OPPS, so one key reads every field of a row.
        /// </summary>
        private Hashtable htOPPSTATUS;
        private Hashtable htOPPOPENDATE;
        private Hashtable htOPPESTCLOSEDATE;
        private Hashtable htOPPACTUALCLOSEDATE;
        /// <summary>
        /// Maps a source opportunity ID to a stage value, which SetOpportunityProcessStage parses
        /// into a Guid.
        /// </summary>
        private Hashtable htUIDMap_STAGEVALUES;
        /// <summary>
        /// Created by the first UpdateStatus call; Import calls SetProgressMaximum on it, so that
        /// call has to come first.
        /// </summary>
        private ProgressForm progForm;
        private Logger logger;
        /// <summary>
        /// Maps a stage Guid to its full name from OppStages.csv; StageManager.GetStages is queried
        /// with that name.
        /// </summary>
        private Hashtable htUIDMap_STAGEIDS;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            int err = 0;
            int cntRow;
            int totalRows = 0;
            IDictionaryEnumerator ide;
            OpportunityList oppList;

            // The path is built by plain concatenation, so CSVFileLocation needs its trailing
            // separator; the CSV paths below depend on it the same way.
            logger = new Logger(importPackage.CSVFileLocation + "OppsStatusErrorLog.txt");
            logger.OpenLog(true, false);

            // Make sure they are not trying to  upload the Example. If it is the Example, exit.
            if (importPackage.DestDatabase.Trim().Equals(string.Empty)
                || importPackage.DestUsername.Trim().Equals(string.Empty))
                return;

            try
            {
                UpdateStatus(logger.WriteLogger("Starting Opportunity Status Update process"));

                // Connect to ACT!
                ACTFM = new ActFramework();
                // If logon throws, the catch reports it and returns before any CSV is read.
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Error opening ACT! database."));

                // With isAuto set no message box appears, so unattended runs only log the failure.
                if (!isAuto)
                {
                    MessageBox.Show("[ Opportunity Status Update ]\r\r" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
                return;
            }

            // Load all of the ID's with the same unique value from the CSV file.
            htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Opportunity Number");
            htOPPSTATUS = recordedData.GetUIDData(htOPPSTATUS, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Status");
            htOPPOPENDATE = recordedData.GetUIDData(htOPPOPENDATE, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Opp Open Date");
            htOPPESTCLOSEDATE = recordedData.GetUIDData(htOPPESTCLOSEDATE, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Est Close Date");
            htOPPACTUALCLOSEDATE = recordedData.GetUIDData(htOPPACTUALCLOSEDATE, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Close Date");
            htUIDMap_STAGEVALUES = recordedData.GetUIDs(htUIDMap_STAGEVALUES, importPackage.CSVFileLocation + "Opportunity Status.csv", "Opportunity ID", "Process Stage");
            htUIDMap_STAGEIDS = recordedData.GetUIDData(htUIDMap_STAGEIDS, importPackage.CSVFileLocation + "OppStages.csv", "Stage ID", "Stage Full Name");


            // Set up progress form.
            totalRows = htOPPSTATUS.Count;
            // Progress runs from 0 to the number of status rows, while cntRow counts entries of
            // htUIDMap_OPPS, so the bar tracks exactly only when both tables hold the same IDs.
            progForm.SetProgressMaximum(totalRows);
            progForm.SetProgressMinimum(err);

            UpdateStatus(logger.WriteLogger(String.Format("Finished getting UIDs. found [{0}] bytes.", totalRows)));
            // Lets the progress form repaint before the loop keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();
            cntRow = 0;

            // Loop through each row of the CSV file.
            ide = htUIDMap_OPPS.GetEnumerator();
            ide.Reset();
            while (ide.MoveNext())
            {
                // Update progress indicator, refreshing it every 100 rows
                cntRow = cntRow + 1;
                // Only every hundredth row passes true to UpdateProgressBar, e.g. rows 100, 200
                // and 300.
                if (cntRow % 100 == 0)
                    progForm.UpdateProgressBar(cntRow, true);
                else
                    progForm.UpdateProgressBar(cntRow, false);

                Guid oppGuid;

                // Guid.Parse throws on a key that is not a Guid string, and nothing in the loop
                // catches it, so the exception leaves Import.
                oppGuid = Guid.Parse(ide.Key.ToString());

                if (!htUIDMap_OPPS.Contains(oppGuid))
                    // Status might not be set, so leave it alone.
                    continue;

                // Get Opportunities that have this UID. We are only expecting 0 or 1 record back.
                oppList = ACTFM.Opportunities.GetOpportunitiesByID(null, new Guid[] { (Guid)htUIDMap_OPPS[oppGuid] });
                // A null list skips the row without logging, while an empty list is logged below.
                if (oppList == null)
                    continue;

                if (oppList.Count == 0)
                {
                    logger.WriteLogger(String.Format("ERROR:  Could not find Opportunity ID:[{0}]  Opp UID:[{1}]. All lower records will be off by 1. Fix the set and run again.", oppGuid, htUIDMap_OPPS[oppGuid]));
                }

                // For each OPP ID found in ACT! Update the Opps.
                foreach (Opportunity opp in oppList)
                {
                    if (htUIDMap_OPPS.ContainsKey(oppGuid))
                        // Check for empty records. The data lookups use the source opportunity ID.
                        try
                        {
                            Guid oppGUID;
                            oppGUID = oppGuid;

                            // Status is always assigned; a missing or unrecognised status text
                            // becomes Open through SetOppStatus.
                            opp.Status = SetOppStatus((string)htOPPSTATUS[oppGUID]);

                            // Each date column goes through the parser, so one parsing rule covers
                            // all three dates; a blank or bad date leaves that date unchanged.
                            if (!parser.GetDateValue(htOPPOPENDATE[oppGUID]).IsError) opp.OpenDate = parser.GetDateValue(htOPPOPENDATE[oppGUID]).DateTimeValue;
                            if (!parser.GetDateValue(htOPPESTCLOSEDATE[oppGUID]).IsError) opp.EstimatedCloseDate = parser.GetDateValue(htOPPESTCLOSEDATE[oppGUID]).DateTimeValue;
                            if (!parser.GetDateValue(htOPPACTUALCLOSEDATE[oppGUID]).IsError) opp.ActualCloseDate = parser.GetDateValue(htOPPACTUALCLOSEDATE[oppGUID]).DateTimeValue;

                            // Set Stage!
                            SetOpportunityProcessStage(opp, htUIDMap_STAGEVALUES[oppGUID].ToString());
                            // Update commits status, dates and stage together; an exception in any
                            // earlier step skips the commit for this opportunity and goes to the
                            // log.
                            opp.Update();
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger("Error writing Opp [" + opp.ID.ToString() + "]" + " " + ex.Message);
                        }
                }
            }

            // The final message is shown before the progress form is disposed below.
            UpdateStatus(logger.WriteLogger("Finished with Opportunity Status Update process"));

            // Dispose of the ProgressForm
            if (progForm != null)
                progForm.Dispose();

            logger.CloseLog();

            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            GC.Collect();
        }

        #region Private Methods

        /// <summary>
        /// Looks up the stage Guid's full name in the OppStages table and assigns the first stage
        /// ACT! returns for that name. A value the parser turns into Guid.Empty, or a Guid absent
        /// from the table, leaves the opportunity's stage unchanged.
        /// </summary>
        private void SetOpportunityProcessStage(Opportunity opportunity, string stageID)
        {
            Guid stageGuid = parser.GetGuidFromObject(stageID);
            if (stageGuid == Guid.Empty) return;

            if (htUIDMap_STAGEIDS.ContainsKey(stageGuid))
            {
                // When several stages share the name, stages[0] is taken; an empty result also
                // leaves the stage as it was.
                Stage[] stages = ACTFM.StageManager.GetStages((string)htUIDMap_STAGEIDS[stageGuid]);
                if (stages.Length != 0)
                    opportunity.Stage = stages[0];
            }

            return;
        }
      
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OpportunityStatus SetOppStatus(string oppStatus)
        {
            // Comparisons are exact and case-sensitive: "Won (Active)" becomes ClosedWon, while
            // "won (active)" or null falls through to Open.
            if (oppStatus == "Active (Open)")
                return OpportunityStatus.Open;
            else if (oppStatus == "Won (Active)")
                return OpportunityStatus.ClosedWon;
            else if (oppStatus == "Lost (Closed)")
                return OpportunityStatus.ClosedLost;
            else if (oppStatus == "Dormant (Open)")
                return OpportunityStatus.Inactive;

            return OpportunityStatus.Open;
        }

        /// <summary>
        /// Creates and shows the progress form on first use, then sets its status text; the
        /// DoEvents before creation lets pending window messages run first.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (null == progForm)
            {
                Application.DoEvents();
                progForm = new ProgressForm();
                progForm.Show();
            }
            progForm.UpdateStatusText(msgIn);
        }

        #endregion

    }
}
