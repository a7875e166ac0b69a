/*
 * Imports activity priorities, custom activity types and their history types from CSV files in the
 * package folder into an ACT! database, then writes CSV maps from the source GUIDs and IDs to the
 * ones ACT! assigned. Import drives everything in a fixed order: connect, load icons, update
 * priorities, group type rows, insert types, then match history types by name. The icon table and
 * the history-type table built early are read by the later insert and mapping steps. The progress
 * window and the ACT! session are held in fields for the length of one Import call and are
 * released at its end.
 */
using System;
using System.IO;
using System.Collections;
using DataStreams.Csv;
using System.Diagnostics;
using System.Windows.Forms;


using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.CSVSettings;

using Act.Framework;
using Act.Framework.Histories;
using Act.Framework.Activities;
using System.Drawing;
using System.Collections.Generic;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Runs one import per Import call; the session and progress fields are reused and reset across
    /// calls.
    /// </summary>
    class ActivityHistoryTypes
    {
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        /// <summary>
        /// Live ACT! session, opened near the start of Import and logged off, disposed and nulled
        /// at its end.
        /// </summary>
        private ActFramework ACTFM;

        /// <summary>
        /// Used as the icon for any inserted activity type that has no matching entry in the icon
        /// CSV; stays null if the embedded resource cannot be loaded.
        /// </summary>
        private Image defaultActivityTypeImage;
        /// <summary>
        /// Created lazily by UpdateStatus. Import relies on the "Connecting" status call creating
        /// it before SetProgressMinimum is reached.
        /// </summary>
        private ProgressForm progForm;
        private Logger logger;

        #region Internal Methods
        #region Import Activity Types
        /// <summary>
        /// The package's CSVFileLocation is joined to file names by plain concatenation, so it must
        /// end with a path separator. When isAuto is true, a connection failure is only logged,
        /// with no message box; later failures are logged in both modes.
        /// </summary>
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            logger = new Logger(importPackage.CSVFileLocation + "ImportAH.log");
            logger.OpenLog(true, false);

            // A blank database or user name ends the import before any connection is attempted.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty) { return; }

            //Get The Default Activity Type Image
            GetDefaultActivityTypeImage();

            //Connect To ACT!
            try
            {
                this.UpdateStatus(logger.WriteLogger("Connecting To ACT!..."));
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception fmEx)
            {
                this.UpdateStatus(logger.WriteLogger("Failed To Connect To ACT!"));
                if (!isAuto)
                {
                    MessageBox.Show("Error : " + fmEx.Message, "Connect To ACT!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            //Existing Activity Types Hashtable
            Hashtable existingActivityTypes = new Hashtable();
            // Existing type names are cached so that rows for types already in ACT! are skipped
            // later. When names repeat, the first type with a given name is kept.
            ActivityType[] activityTypes = ACTFM.Activities.GetActivityTypes(true);
            for (int i=0; i < activityTypes.Length; i++)
            {
                var at = activityTypes[i];
                if (!existingActivityTypes.ContainsKey(at.Name))
                {
                    existingActivityTypes.Add(at.Name, at);
                }
            }

            //Create Icon Image Hashtable
            String iconPath = string.Format("{0}{1}", importPackage.CSVFileLocation, "ActivityTypesIcons.CSV");
            int min = 0; progForm.SetProgressMinimum(min);
            int max = CSVData.GetRowCount(iconPath); progForm.SetProgressMaximum(max);

            Hashtable iconImages = new Hashtable();
            using (var reader = new CsvReader(iconPath))
            {
                reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");
                CSVSettings.TextQualifierData iconTextQualifierData = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                reader.Settings.TextQualifier = iconTextQualifierData.TextQualifier;
                reader.Settings.UseTextQualifier = iconTextQualifierData.UseTextQualifier;
                reader.Settings.SafetySwitch = false;
                reader.ReadHeaders();

                while (reader.ReadRecord())
                {
                    // The bar gets the value from before the increment, so afterwards min is the
                    // 1-based number of the record just read. For example, on the first record the
                    // bar is set to 0 and the status shows "1/max".
                    progForm.UpdateProgressBar(min++, false);

                    //Skip Records
                    if (importPackage.IsSkipRecords && min < importPackage.SkipRecordsCount) { continue; }

                    UpdateStatus(string.Format("Loading Icons... {0}/{1}", min, max));
                    // Lets the window repaint every 500 records during the long read.
                    if (min % 500 == 0) { Application.DoEvents(); }

                    string fileName = reader["IconFileName"];

                    //Validate FileName
                    if (fileName != "" && fileName.Contains("."))
                    {
                        String iconFileName = importPackage.CSVFileLocation + fileName;
                        if (File.Exists(iconFileName))
                        {
                            try
                            {
                                Image img = Image.FromFile(iconFileName);
                                // Icons are keyed by the IconFileGuid column. When a GUID appears
                                // more than once, only the first image that loads is stored. These
                                // keys are later matched against the ActivityTypeGuid text of each
                                // activity type.
                                if (!iconImages.ContainsKey(reader["IconFileGuid"])) 
                                {
                                    iconImages.Add(reader["IconFileGuid"], img);
                                }
                            }
                            catch (Exception) 
                            {
                                // A file that exists but cannot be decoded as an image is logged
                                // and skipped; the import goes on.
                                logger.WriteLogger("Could Not Load Image File : " + iconFileName);
                            }
                        }
                        else
                        {
                            logger.WriteLogger(iconFileName + " does not exists!");
                        }
                    }
                }

                reader.Close();
            }

            //Import Activity Priorities
            Hashtable importedActivityPriorities = ACT.ActivityPriorities.GetActivityPrioritiesGUID(ACTFM);

            // Only priorities whose GUID already exists in ACT! are changed. CSV rows with unknown
            // GUIDs are ignored, and no new priority is created here.
            using (var reader = new CsvReader(importPackage.CSVFileLocation + "ActivityPriorities.CSV"))
            {
                reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");
                CSVSettings.TextQualifierData textQualifierData = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                reader.Settings.TextQualifier = textQualifierData.TextQualifier;
                reader.Settings.UseTextQualifier = textQualifierData.UseTextQualifier;
                reader.Settings.SafetySwitch = false;
                reader.ReadHeaders();

                while (reader.ReadRecord())
                {
                    Guid priorityGuid = parser.GetGuidFromObject(reader["ActivityPriorityGuid"]);

                    if (importedActivityPriorities.ContainsKey(priorityGuid))
                    {
                        ActivityPriority priority = (ActivityPriority)importedActivityPriorities[priorityGuid];
                        // Each property is assigned only when it differs from the CSV value, so
                        // priorities that match the file are left as they are.
                        if (priority.Name != reader["ActivityPriorityName"])
                        {
                            priority.Name = reader["ActivityPriorityName"];
                        }

                        if (priority.Description != reader["ActivityPriorityDescription"])
                        {
                            priority.Description = reader["ActivityPriorityDescription"];
                        }

                        if (priority.IsActive != parser.GetBoolValue(reader["ActivityPriorityStatus"]))
                        {
                            priority.IsActive = parser.GetBoolValue(reader["ActivityPriorityStatus"]);
                        }
                        
                    }
                }

                reader.Close();
            }

            // Copies every priority, changed or not, into the array that UpdatePriorities expects.
            // The order is the Hashtable's enumeration order, which is not defined.
            ActivityPriority[] priorities = new ActivityPriority[importedActivityPriorities.Count];

            int priorityIndex = 0;
            IDictionaryEnumerator priorityEnumerator = importedActivityPriorities.GetEnumerator();
            priorityEnumerator.Reset();
            while (priorityEnumerator.MoveNext())
            {
                priorities[priorityIndex] = (ActivityPriority)priorityEnumerator.Value;
                priorityIndex = priorityIndex + 1;
            }

            try
            {
                // A failure here is only logged. The activity type import below still runs.
                ACTFM.Activities.UpdatePriorities(priorities);
            }
            catch (Exception pEx)
            {
                logger.WriteLogger("Activity Priorities Import : " +  pEx.Message);
            }

            //Import Associated History Types
            Hashtable associatedHistoryTypes = new Hashtable();
            // Each row describes one history type of an activity type. Rows are grouped by type
            // name into lists. For example, two rows for a new type "Demo" with history names
            // "Demo Held" and "Demo Cancelled" become one entry, "Demo", holding a two-item list.
            using (var reader = new CsvReader(importPackage.CSVFileLocation + "ActivityTypes.CSV"))
            {
                reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");
                CSVSettings.TextQualifierData textQualifierData = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                reader.Settings.TextQualifier = textQualifierData.TextQualifier;
                reader.Settings.UseTextQualifier = textQualifierData.UseTextQualifier;
                reader.Settings.SafetySwitch = false;
                reader.ReadHeaders();

                while (reader.ReadRecord())
                {
                    string actTypeName = reader["ActivityTypeName"];

                    //Skip Existing Activity Types
                    if (existingActivityTypes.ContainsKey(actTypeName)) { continue; }

                    // A list is created with its first row, so every stored list has at least one
                    // element. This lets the insert step read index 0 safely.
                    if (!associatedHistoryTypes.ContainsKey(actTypeName))
                    {
                        List<ActivityTypesCustom> newActTypes = new List<ActivityTypesCustom>();
                        newActTypes.Add(this.GetNewActivityTypeCustom(reader));
                        associatedHistoryTypes.Add(actTypeName, newActTypes);
                    }
                    else
                    {
                        ((List<ActivityTypesCustom>)associatedHistoryTypes[actTypeName]).Add(this.GetNewActivityTypeCustom(reader));
                    }
                }

                reader.Close();
            }

            //Create HistoryTypeImports
            Hashtable historyTypeImports = new Hashtable();
            using (var writer = new CsvWriter(importPackage.CSVFileLocation + "HistoryTypes.CSV"))
            {
                writer.WriteRecord(new string[] {"ActivityTypeGuid","NewActivityTypeGuid","ActivityTypeID","NewActivityTypeID" });

                IDictionaryEnumerator associatedHistoryTypesEnumerator = associatedHistoryTypes.GetEnumerator();
                associatedHistoryTypesEnumerator.Reset();
                while (associatedHistoryTypesEnumerator.MoveNext())
                {
                    List<ActivityTypesCustom> cusActTypes = (List<ActivityTypesCustom>)associatedHistoryTypesEnumerator.Value;
                    // Entry i of this array is built from item i of the group list and is passed
                    // with the activity type when it is inserted.
                    Act.Framework.Activities.BareCustomHistoryType[] bareCustomHistoryType = new BareCustomHistoryType[cusActTypes.Count];    

                    for (int i = 0; i < cusActTypes.Count; i++)
                    {
                        try
                        {
                            bareCustomHistoryType[i] = new BareCustomHistoryType(cusActTypes[i].HistoryName,
                                                                                cusActTypes[i].HistoryDescription,
                                                                                cusActTypes[i].HistoryClearType,
                                                                                cusActTypes[i].IsDefaultHistory);
                            bareCustomHistoryType[i].IsActive = cusActTypes[i].IsActiveHistory;

                            HistoryTypesCustom htc = new HistoryTypesCustom();
                            htc.HistoryTypeGuid = parser.GetGuidFromObject(cusActTypes[i].HistoryTypeGuid);
                            htc.HistoryTypeID = parser.GetIntValue(cusActTypes[i].HistoryTypeID);

                            // History types are keyed by name, and the first occurrence wins. The
                            // name is what links them to ACT!'s history types in the final step.
                            if (!historyTypeImports.Contains(cusActTypes[i].HistoryName))
                            {
                                historyTypeImports.Add(cusActTypes[i].HistoryName, htc);
                            }
                        }
                        catch (Exception htEx)
                        {
                            logger.WriteLogger("HistoryTypesCustom : " + htEx.Message);
                        }
                    }

                    //Validate Default Icon
                    Image icon = null;
                    
                    // The embedded default icon is used first. An icon loaded from the CSV whose
                    // GUID equals the type's ActivityTypeGuid replaces it.
                    if (defaultActivityTypeImage != null)
                    {
                        icon = defaultActivityTypeImage; 
                    }

                    // Activity-level fields such as GUID, ID, description and active flag come
                    // from the first row of the group. The later rows only add history types.
                    if (iconImages.Contains(cusActTypes[0].ActivityTypeGuid))
                    {
                        icon = (Image)iconImages[cusActTypes[0].ActivityTypeGuid];
                    }

                    try
                    {
                        //Insert Activity Types
                        ACTFM.Activities.InsertCustomActivityType(associatedHistoryTypesEnumerator.Key.ToString(),
                                                                    cusActTypes[0].ActivityDescription,
                                                                    icon,
                                                                    cusActTypes[0].IsActiveActivity,
                                                                    bareCustomHistoryType);

                        // The type is read back by name to get the GUID and ID ACT! assigned, and
                        // these are written next to the source values. If the insert throws, no
                        // row is written for that type.
                        ActivityType activityType = ACTFM.Activities.GetActivityType(associatedHistoryTypesEnumerator.Key.ToString());

                        writer.WriteRecord(new string[] { cusActTypes[0].ActivityTypeGuid, 
                                                          activityType.ActivityTypeGuid.ToString(), 
                                                          cusActTypes[0].ActivityTypeID.ToString(),
                                                          activityType.ActivityTypeId.ToString()});
                    }
                    catch (Exception atEx)
                    {
                        logger.WriteLogger("Insert Activity Type : " + atEx.Message);
                    }
                }

                writer.Close();
            }

            //Import HistoryTypes
            using (var writer = new CsvWriter(importPackage.CSVFileLocation + "HistoryTypesState.CSV"))
            {
                writer.WriteRecord(new string[] { "ActivityHistoryTypeGuid", "HistoryTypeGuid", "HistoryTypeID", "NewHistoryTypeID" });

                //Import History Types
                int i = 0;
                Act.Framework.Histories.HistoryManager historyManager = ACTFM.Histories;

                Act.Framework.Histories.HistoryType[] historyTypes = historyManager.GetHistoryTypes();
                for (i = 0; i < historyTypes.Length; i++)
                {
                    Act.Framework.Histories.HistoryType historyType = historyTypes[i];

                    //Import
                    if (historyTypeImports.Contains(historyType.Name))
                    {
                        Guid ahtGUID = ((HistoryTypesCustom)historyTypeImports[historyType.Name]).HistoryTypeGuid;
                        int htID = ((HistoryTypesCustom)historyTypeImports[historyType.Name]).HistoryTypeID;
                        writer.WriteRecord(new string[] { ahtGUID.ToString(), historyType.HistoryTypeGuid.ToString(), htID.ToString(), historyType.HistoryTypeId.ToString() });
                    }
                }

                writer.Close();
            }

            // The status is shown before cleanup because the progress form is disposed right
            // after.
            this.UpdateStatus(logger.WriteLogger("Import Activity History Types : Completed."));

            logger.CloseLog();

            // The form is nulled so that a later UpdateStatus call creates a new window instead of
            // using the disposed one.
            if (progForm != null) { progForm.Dispose(); }
            progForm = null;

            // Ends the session opened at the start; the next Import call logs on again.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }
        #endregion
        #region Get Default ActivityType Image
        /// <summary>
        /// Loads the embedded ActivityType.png resource. Any failure, including a missing resource,
        /// is swallowed and leaves defaultActivityTypeImage unchanged.
        /// </summary>
        private void GetDefaultActivityTypeImage()
        {
            try
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                Stream resourceStream = assembly.GetManifestResourceStream("EVLEVAN.DataBoss.Resources.ActivityType.png");
                this.defaultActivityTypeImage = new Bitmap(resourceStream);
            }
            catch { /*IGNORE*/}
        }
        #endregion
        #region Get New Activity Type Custom
        /// <summary>
        /// Reads the current row of an ActivityTypes.CSV reader into one ActivityTypesCustom. The
        /// GUIDs and IDs are kept as raw text, while the clear type, group ID and flags go through
        /// Parser conversions.
        /// </summary>
        private ActivityTypesCustom GetNewActivityTypeCustom(CsvReader reader)
        {
            ActivityTypesCustom actTypeCus = new ActivityTypesCustom();
            actTypeCus.HistoryTypeGuid = reader["ActivityHistoryTypeGuid"];
            actTypeCus.ActivityTypeID = reader["ActivityTypeID"];
            actTypeCus.ActivityTypeGuid = reader["ActivityTypeGuid"];
            actTypeCus.HistoryClearType = parser.GetActivityClearType(reader["ActivityHTHistoryClearType"]);
            actTypeCus.HistoryDescription = reader["ActivityHTHistoryDescription"];
            actTypeCus.HistoryName = reader["ActivityHTHistoryName"];
            actTypeCus.HistoryTypeGroupID = parser.GetIntValue(reader["ActivityHTHistoryTypeGroupId"]);
            actTypeCus.HistoryTypeID = reader["ActivityHTHistoryTypeId"];
            actTypeCus.IsActiveHistory = parser.GetBoolValue(reader["IsActiveHistory"]);
            actTypeCus.IsCustomHistory = parser.GetBoolValue(reader["IsActHTCustomHistory"]);
            actTypeCus.IsDefaultHistory = parser.GetBoolValue(reader["ActHTIsDefaultHistory"]);
            actTypeCus.IsUserRecordableHistory = parser.GetBoolValue(reader["ActHTIsUserRecordable"]);
            actTypeCus.IsActiveActivity = parser.GetBoolValue(reader["IsActiveActivity"]);
            actTypeCus.ActivityDescription = reader["ActivityTypeDescription"];

            return actTypeCus;
        }
        #endregion
        #endregion
        #region Private Methods
        /// <summary>
        /// The first call creates and shows the progress form and pumps messages so it paints
        /// before the work goes on. Later calls only change the status text.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }

            progForm.UpdateStatusText(msgIn);
        }
        #endregion
    }
}
