/*
 * Marks activities in an ACT database as cleared, using data exported to CSV files. Import logs on
 * to the destination database and loads a map from exported activity UIDs to ACT activity IDs. It
 * also loads a table of cleared dates keyed by exported UID, then walks that table, fetching each
 * mapped activity's instances and clearing those whose dates match. Progress goes to a
 * ProgressForm that UpdateStatus creates on first use, and to a log file in the CSV folder. At the
 * end it logs off, disposes the framework and the form, and forces a garbage collection.
 */
using Act.Framework.Activities;
using Act.Framework.Histories;
using EVLEVAN.DataBoss.Log;
using System;
using System.Collections;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Import
{
    class ClearedActivities
    {
        private readonly Parser parser = new Parser();
        private readonly RecordedData recordedData = new RecordedData();

        /// <summary>
        /// ACT session opened by Import's logon and logged off, disposed and set to null at the end
        /// of the same call.
        /// </summary>
        private Act.Framework.ActFramework ACTFM;

        // UIDMAPS
        private Hashtable htUIDMap_USERS;
        private Hashtable htUIDMap_CONTACTS;
        private Hashtable htUIDMap_COMPANIES;
        private Hashtable htUIDMap_GROUPS;
        private Hashtable htUIDMap_OPPS;
        /// <summary>
        /// Keys are exported activity UIDs and values are ACT activity IDs; the loop in Import
        /// casts both to Guid.
        /// </summary>
        private Hashtable htUIDMap_ACTIVITIES;
        private Hashtable htUIDMap_CONTACTSHISTORIES;
        private Hashtable htUIDMap_COMPANIESHISTORIES;
        private Hashtable htUIDMap_GROUPSHISTORIES;
        private Hashtable htUIDMap_OPPSHISTORIES;

        // CSV DATA LOADS
        private Hashtable htACTIVITYACCESSORSCLEARED;

        private Hashtable htHistoryTypes;

        private HistoryType historyTypeError;

        private Hashtable htAttachmentData;
        private Hashtable htPaths;

        private Act.Framework.Users.User loggedOnUser;
        private Forms.ProgressForm progForm;
        private Logger logger;
        private TimeSpan timeZoneOffset;

        /// <summary>
        /// Returns early, with nothing changed in ACT, when the destination database or username is
        /// blank or the logon throws. isAuto only decides whether a logon failure is also shown in
        /// a message box.
        /// </summary>
        internal void Import(Packages.ImportPackage importPackage, bool isAuto)
        {
            timeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Today);

            // The file name is appended straight to CSVFileLocation, so that location must end
            // with a path separator.
            logger = new Logger(importPackage.CSVFileLocation + @"DataBoss-ACT-CLEARED.log");
            logger.OpenLog(true, false);

            if (importPackage.DestDatabase.Trim() == string.Empty ||
                importPackage.DestUsername.Trim() == string.Empty)
                return;

            try
            {
                UpdateStatus(logger.WriteLogger("---BEGIN IMPORT Cleared ACTIVITIES---"));

                ACTFM = new Act.Framework.ActFramework();

                ACTFM.LogOn(importPackage.DestDatabase,
                    importPackage.DestUsername,
                    importPackage.DestPassword);
            }
            catch (Exception e)
            {
                UpdateStatus(logger.WriteLogger("IMPORT TERMINATED"));

                if (!isAuto)
                {
                    MessageBox.Show("There was an error connecting to your ACT Database" +
                                "\n\nQuite possibly this is because ACT is currently running." +
                                "\n\nError Information:\n\n" +
                                e.Message, "ERROR ACT LOGON", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return;
            }

            UpdateStatus(logger.WriteLogger("*** Begin getting User UIDMap..."));

            #region GET REFERENCE DATA
            // USERS
            // its better to get all ACT users outside of file check loop in case of a loooooong list of history
            htUIDMap_USERS = recordedData.GetUIDs(
                htUIDMap_USERS,
                importPackage.CSVFileLocation + @"UIDMAP_USERS.csv",
                Columns.UIDMAP_USERS.ACT_USERNAME,
                Columns.UIDMAP_USERS.UID);
            #endregion

            loggedOnUser = ACTFM.CurrentUser;

            #region GET ACTIVITY COUNT FIRST
            // ACTIVITIES
            htUIDMap_ACTIVITIES = recordedData.GetUIDs(
                htUIDMap_ACTIVITIES,
                importPackage.CSVFileLocation + "/ACTIVITIES_Exported_IDs.csv",
                Columns.UIDMAP_ACTIVITIES.ACT_ACTIVITYUID,
                Columns.UIDMAP_ACTIVITIES.UID);

            htACTIVITYACCESSORSCLEARED = recordedData.GetActivityAccessorCleared(
                htACTIVITYACCESSORSCLEARED,
                importPackage.CSVFileLocation + @"ACTIVITYACCESSORSCLEARED.csv",
                Columns.ACTIVITYACCESSORSCLEARED.UID,
                Columns.ACTIVITYACCESSORSCLEARED.DATE_CLEARED);
            #endregion

            #region EXECUTE CLEAR ACTIVITIES

            // Each entry maps an exported activity UID to a List of DateTime values; the cast
            // below fails if a value is any other type.
            IDictionaryEnumerator en = htACTIVITYACCESSORSCLEARED.GetEnumerator();
            en.Reset();

            var iActivityCount = 0;
            // progForm is non-null here because the UpdateStatus calls above created it.
            progForm.SetProgressMinimum(iActivityCount);
            progForm.SetProgressMaximum(htACTIVITYACCESSORSCLEARED.Count);

            while (en.MoveNext())
            {
                // The counter is post-incremented, so the first entry shows as 0 of N. After the
                // 500th entry the counter reads 500, so DoEvents runs once per 500 entries.
                UpdateStatus(string.Format("processing activity groups {0} of {1}", iActivityCount++, htACTIVITYACCESSORSCLEARED.Count));
                progForm.UpdateSubStatusText("");

                // every 500 do something
                if (iActivityCount % 500 == 0)
                {
                    Application.DoEvents();
                }

                var dtsNoLogging = (System.Collections.Generic.List<DateTime>)en.Value;

                // Exported UIDs missing from the activity map are skipped without a log entry.
                if (htUIDMap_ACTIVITIES.ContainsKey((Guid)en.Key))
                {
                    var activityUID = (Guid)htUIDMap_ACTIVITIES[(Guid)en.Key];
                    var actlist = ACTFM.Activities.GetActivityInstancesByActivityId(new Guid[] { activityUID });

                    if (actlist != null && actlist.Count > 0)
                    {
                        int buckets = 1;
                        foreach (Activity act in actlist)
                        {
                            // buckets starts at 1, so the first instance shows as 1 of n.
                            progForm.UpdateSubStatusText(string.Format("processing clearing items {0} of {1}", buckets++, actlist.Count));

                            if (buckets % 500 == 0)
                            {
                                Application.DoEvents();
                            }

                            var scheduleOffset = TimeZone.CurrentTimeZone.GetUtcOffset(act.OccurTime);
                            var clearedOffset = TimeZone.CurrentTimeZone.GetUtcOffset(act.UniversalOccurrenceDate);

                            // Each time gets its own UTC offset for its date. For example,
                            // OccurTime 15:00 with an offset of -5h gives 10:00.
                            var scheduleOn = act.OccurTime + scheduleOffset;
                            var dtCleared = act.UniversalOccurrenceDate + clearedOffset;

                            // A single stored date clears every instance of the activity whatever
                            // its date. Otherwise an instance is cleared only on an exact DateTime
                            // match of either adjusted time.
                            if (dtsNoLogging.Count == 1 ||
                                dtsNoLogging.Contains(scheduleOn) ||
                                dtsNoLogging.Contains(dtCleared))
                            {
                                // clear activity
                                act.IsCleared = true;

                                // wrap ACT Item Update() in try catch
                                try
                                {
                                    act.Update();
                                }
                                catch (Exception ex)
                                {
                                    // A failed update is logged and the loop moves on to the next
                                    // instance.
                                    logger.WriteLogger("Clearing Error: " + ex.ToString());
                                }
                            }
                            else
                            {
                                // Instances whose dates match no stored date are left uncleared
                                // and logged with the activity ID and offset.
                                logger.WriteLogger(string.Format("Error with this UID: {0} - {1}", act.ActivityId, clearedOffset));
                            }
                        }
                    }
                    else
                    {
                        logger.WriteLogger(string.Format("Could not find Activity ID: {0}", activityUID));
                    }
                }
            }

            #endregion

            UpdateStatus(logger.WriteLogger("---END IMPORT ACTIVITIES---"));

            logger.CloseLog();


            // VERY IMPORTANT
            // do a GC collect to clean up memory
            // otherwise there are in memory ACT conflicts
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            if (progForm != null)
                progForm.Dispose();

            GC.Collect();
        }
        /// <summary>
        /// The first call creates and shows the form, then pumps messages so it paints. Later calls
        /// only replace the status text.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new Forms.ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }

    }
}
