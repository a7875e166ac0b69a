/*
 * Imports sales processes and their stages from two CSV exports into an ACT database through the
 * Act.Framework stage manager. It also writes two CSV maps from the exported IDs to the IDs the
 * database assigns. Import logs on, indexes the database's existing processes by ID and by name,
 * then reads the stage file and groups its rows by their ProcessID column. It then reads the
 * sales-channel file: a row whose name matches an existing process updates that process's stages,
 * and any other row creates a new process. UpdateStatus creates the shared progress form on its
 * first call, so a status call must come before the progress bar is touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.Opportunities;

using DataStreams.Csv;

using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Fields hold what Import and UpdateStatus share during one run: the numeric-text parser, the
    /// ACT session, the progress form and the log writer.
    /// </summary>
    internal class Processes
    {
        /// <summary>
        /// Turns the ordinal and probability text of stage rows into the ints that ACT stages take.
        /// </summary>
        Parser parser = new Parser();
        RecordedData recordedData = new RecordedData();

        /// <summary>
        /// Opened by Import after the first status call, then logged off, disposed and set to null
        /// once both CSV passes are done.
        /// </summary>
        ActFramework ACTFM;
        /// <summary>
        /// Stays null until the first UpdateStatus call creates it; Import disposes it at the end.
        /// </summary>
        ProgressForm progForm;
        Logger logger;

        /// <summary>
        /// isAuto only decides whether a status line follows a failed logon; the error box is shown
        /// either way. The import runs on the calling thread and keeps the UI responsive by pumping
        /// window messages.
        /// </summary>
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            // The log is created in the same folder the CSV files are read from and the map files
            // are written to.
            logger = new Logger(importPackage.CSVFileLocation + Definitions.Delimiters.LOG_PATH);

            if (importPackage.DestUsername.Trim() !=       string.Empty)
            {

            }

            if (importPackage.DestDatabase.Trim() != string.Empty)
            {

            }

            logger.OpenLog(true, false);

            try
            {
                // This first status call also creates progForm, which the progress-bar calls
                // further down rely on.
                UpdateStatus(logger.WriteLogger("Opening connection with Sales Manager..."));

                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                // A failed logon ends the method here, before any CSV is read or any map file is
                // created.
                MessageBox.Show(Definitions.StatusMessages.PROCESS_ERROR + ex.Message,
                    Definitions.StatusMessages.E_OCCURED, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                if (!isAuto)
                {
                    UpdateStatus(logger.WriteLogger("Connection with Sales Manager closed!"));
                }

                return;
            }

            // processTable maps the ID string to its Process, and processNames maps a name to that
            // ID string. With duplicate names the first process enumerated wins, so every CSV row
            // with that name updates the same process.
            Hashtable processTable = new Hashtable();
            Hashtable processNames = new Hashtable();

            foreach (Process p in ACTFM.StageManager.Processes)
            {
                if (!processTable.ContainsKey(p.ID.ToString()))
                {
                    processTable.Add(p.ID.ToString(), p);
                }

                if (!processNames.ContainsKey(p.Name))
                {
                    processNames.Add(p.Name, p.ID.ToString());
                }
            }

            // groupTable maps each ProcessID value to its stage rows in file order. stageTable
            // maps StageID to ProcessID, keeping the first occurrence.
            Hashtable groupTable = new Hashtable();
            Hashtable stageTable = new Hashtable();

            string fullFilepath = importPackage.CSVFileLocation +
                Definitions.Files.CSV_FILE_STAGE;

            // o counts rows read, skipped ones included, and drives both the progress bar and the
            // status text.
            int o = 0;

            progForm.SetProgressMinimum(o);

            int rowCount = CSVData.GetRowCount(fullFilepath);

            progForm.SetProgressMaximum(rowCount);

            using (CsvReader reader = new CsvReader(fullFilepath))
            {
                reader.Settings.Delimiter =
                    Delimiter.GetDelimiter(Definitions.Delimiters.COMMA);

                TextQualifierData qualifier =
                    TextQualifier.GetTextQualifer(Definitions.Delimiters.QUOTE);

                reader.Settings.TextQualifier = qualifier.TextQualifier;

                reader.Settings.UseTextQualifier = qualifier.UseTextQualifier;

                reader.Settings.SafetySwitch = false;

                // Headers are read first so the loop below can address columns by name.
                reader.ReadHeaders();

                while (reader.ReadRecord())
                {
                    // Skipping applies only to this stage file. Skipped rows still advance o, so
                    // with SkipRecordsCount 3, rows one to three raise o to 3 and the first kept
                    // row reports "Importing stage #4".
                    if (importPackage.IsSkipRecords && o < importPackage.SkipRecordsCount)
                    {
                        o++;
                        continue;
                    }

                    // The post-increment hands the bar the count before this row, while the status
                    // below shows the count after it, so the status is 1-based.
                    progForm.UpdateProgressBar(o++, false);

                    UpdateStatus(string.Format("Importing stage #{0} of {1}", o, rowCount));

                    // Besides the pump inside UpdateStatus, every 500th row pumps window messages
                    // once more.
                    if (o % 500 == 0)
                    {
                        Application.DoEvents();
                    }

                    StageCustom customStage = new StageCustom();

                    customStage.StageID = reader["StageID"];

                    customStage.Name = reader["Name"];

                    customStage.Probability = reader["Probability"];

                    customStage.Ordinal = reader["Ordinal"];

                    customStage.Description = reader["Description"];

                    // This value links a stage row to a sales-channel row. The match is an exact
                    // string comparison against that file's GUID column.
                    string groupName = reader["ProcessID"];

                    if (groupTable.ContainsKey(groupName))
                    {
                        ((List<StageCustom>)groupTable[groupName]).Add(customStage);
                    }
                    else
                    {
                        List<StageCustom> tempList = new List<StageCustom>();
                        tempList.Add(customStage);

                        groupTable.Add(groupName, tempList);
                    }

                    if (!stageTable.ContainsKey(customStage.StageID))
                    {
                        stageTable.Add(customStage.StageID, groupName);
                    }
                }

                reader.Close();
            }

            // Second pass: the sales-channel file. o is reset so the progress bar starts again
            // from zero.
            fullFilepath = importPackage.CSVFileLocation +
                Definitions.Files.CSV_FILE_SALESCHAN;

            o = 0;

            progForm.SetProgressMinimum(o);

            rowCount = CSVData.GetRowCount(fullFilepath);

            progForm.SetProgressMaximum(rowCount);

            // swAB receives process map rows of the form exported ID, ACT process ID. swAC
            // receives stage map rows of the form exported StageID, ACT stage ID. Each file starts
            // with its header row.
            CsvWriter swAB, swAC;

            swAB = new CsvWriter(importPackage.CSVFileLocation +
                Definitions.Files.CSV_FILE_PROCESS_MAP);

            swAB.WriteRecord(
                new string[] { Definitions.Columns.PROCESS_MAP_ID,
                Definitions.Columns.PROCESS_MAP_DESTGUID });

            swAC = new CsvWriter(importPackage.CSVFileLocation +
                Definitions.Files.CSV_FILE_STAGE_MAP);

            // Maps each exported process ID to its ACT process ID; the first row seen for an ID
            // wins.
            Hashtable remappedGuids = new Hashtable();

            swAC.WriteRecord(
                new string[] { Definitions.Columns.STAGE_MAP_ID,
                Definitions.Columns.STAGE_MAP_DESTGUID});

            using (CsvReader reader = new CsvReader(fullFilepath))
            {
                reader.Settings.Delimiter =
                    Delimiter.GetDelimiter(Definitions.Delimiters.COMMA);

                reader.ReadHeaders();

                TextQualifierData qualifier =
                    TextQualifier.GetTextQualifer(Definitions.Delimiters.QUOTE);

                reader.Settings.TextQualifier = qualifier.TextQualifier;
                reader.Settings.UseTextQualifier = qualifier.UseTextQualifier;
                reader.Settings.SafetySwitch = false;

                while (reader.ReadRecord())
                {
                    progForm.UpdateProgressBar(o++, false);

                    UpdateStatus(
                        string.Format("Imported process #{0} of {1}", o, rowCount));

                    if (o % 500 == 0)
                    {
                        Application.DoEvents();
                    }

                    string externalId =
                        reader[Definitions.Columns.IMPORT_SALESCHAN_GUID];

                    string processName =
                        reader[Definitions.Columns.IMPORT_SALESCHAN_NAME];

                    // A name that already exists in ACT takes the update path instead of creating
                    // a second process.
                    if (processNames.ContainsKey(processName))
                    {
                        Process actProcess = (Process)processTable[processNames[processName]];

                        // The process map row is written before the update is tried, so it stays
                        // even if UpdateProcess throws.
                        swAB.WriteRecord(new string[] { externalId, actProcess.ID.ToString() });

                        List<Stage> updateStages = new List<Stage>();
                        List<StageInfo> newStages = new List<StageInfo>();

                        Stage[] actStages = actProcess.Stages;

                        List<StageCustom> stageList;

                        // A process with no stage rows gets an empty list, so UpdateProcess
                        // receives empty add and update arrays.
                        if (groupTable.ContainsKey(externalId))
                        {
                            stageList = (List<StageCustom>)groupTable[externalId];
                        }
                        else
                        {
                            stageList = new List<StageCustom>();
                        }

                        // Existing stages are matched to CSV rows by name only; when a process has
                        // two stages with the same name, the first one is used.
                        Hashtable stageLookup = new Hashtable();

                        foreach (Stage actStage in actStages)
                        {
                            if (!stageLookup.ContainsKey(actStage.Name))
                            {
                                stageLookup.Add(actStage.Name, actStage);
                            }
                        }

                        foreach (StageCustom cs in stageList)
                        {
                            if (stageLookup.ContainsKey(cs.Name))
                            {
                                Stage tempStage = (Stage)stageLookup[cs.Name];

                                // A matched stage keeps its name and ID and takes its ordinal,
                                // probability and description from the CSV.
                                tempStage.Number = parser.GetIntValue(cs.Ordinal);

                                tempStage.Probability = parser.GetIntValue(cs.Probability);

                                tempStage.Description = cs.Description;

                                updateStages.Add(tempStage);

                                // Mapping rows for existing stages are written now, before the
                                // update call, since their IDs are already known.
                                swAC.WriteRecord(new string[] { cs.StageID, tempStage.ID.ToString() });
                            }
                            else
                            {
                                // A name not found in the process becomes a new StageInfo; its ACT
                                // ID only exists after UpdateProcess returns.
                                StageInfo actStageInfo = default(StageInfo);

                                actStageInfo.Name = cs.Name;

                                actStageInfo.Ordinal = parser.GetIntValue(cs.Ordinal);

                                actStageInfo.Probability = parser.GetIntValue(cs.Probability);

                                actStageInfo.Description = cs.Description;

                                newStages.Add(actStageInfo);
                            }
                        }

                        Stage[] importStages = new Stage[updateStages.Count];
                        updateStages.CopyTo(importStages);

                        StageInfo[] importStageInfo =
                            new StageInfo[newStages.Count];
                        newStages.CopyTo(importStageInfo);

                        // No stages are deleted, so ACT stages that are missing from the CSV stay
                        // in the process.
                        Stage[] deleteStages = new Stage[0];

                        try
                        {
                            // One call both adds the new stages and saves the edited ones, and
                            // keeps the process's name, description and status.
                            ACTFM.StageManager.UpdateProcess(actProcess,
                                actProcess.Name, actProcess.Description, actProcess.Status,
                                importStageInfo, importStages, deleteStages);

                            // The new stages exist only now; each is found by name within this
                            // process.
                            foreach (StageCustom cs in stageList)
                            {
                                // Stages that matched by name were mapped before the update, so
                                // only the newly added ones are looked up here.
                                if (stageLookup.ContainsKey(cs.Name)) continue;

                                // GetStages searches by name across all processes, so the result
                                // is filtered to this process and the first match is mapped.
                                foreach (Stage namedStage in ACTFM.StageManager.GetStages(cs.Name))
                                {
                                    if (namedStage.Process.ID == actProcess.ID)
                                    {
                                        swAC.WriteRecord(new string[] { cs.StageID, namedStage.ID.ToString() });
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure is only logged: the process map row stays, new-stage
                            // rows are not written, and remappedGuids still records the process
                            // below.
                            logger.WriteLogger("Error updating " + actProcess.Name +
                                " - " + ex.Message);
                        }

                        if (!remappedGuids.ContainsKey(externalId))
                        {
                            remappedGuids.Add(externalId, actProcess.ID.ToString());
                        }

                        continue;
                    }

                    // Stays null when creation fails, which keeps that row out of remappedGuids.
                    Process processToImport = null;

                    if (groupTable.ContainsKey(externalId))
                    {
                        List<StageCustom> processStages =
                            (List<StageCustom>)groupTable[externalId];

                        StageInfo[] stageInfoToImport =
                            new StageInfo[processStages.Count];

                        // Stages are passed to CreateProcess in the row order of the stage file.
                        for (int z = 0; z < processStages.Count; z++)
                        {
                            stageInfoToImport[z] = default(StageInfo);

                            stageInfoToImport[z].Name = processStages[z].Name;
                            
                            stageInfoToImport[z].Ordinal =
                                parser.GetIntValue(processStages[z].Ordinal);

                            stageInfoToImport[z].Probability =
                                parser.GetIntValue(processStages[z].Probability);

                            stageInfoToImport[z].Description =
                                processStages[z].Description;
                        }

                        try
                        {
                            // The description comes from the same sales-channel row; the new
                            // process gets status 1 and all of its stages in a single call.
                            processToImport = ACTFM.StageManager.CreateProcess(
                                processName,
                                reader[Definitions.Columns.IMPORT_SALESCHAN_DESC],
                                (ProcessStatus)1, stageInfoToImport);
                        
                            swAB.WriteRecord(new string[] { externalId,
                                processToImport.ID.ToString() });

                            // New stage IDs are found by searching each stage name across the
                            // database and keeping matches in the new process. One map row is then
                            // written for every CSV stage with that name.
                            foreach (StageInfo sI in stageInfoToImport)
                            {
                                Stage[] tempStages =
                                    ACTFM.StageManager.GetStages(sI.Name);

                                for (int z = 0; z < tempStages.Length; z++)
                                {
                                    if (tempStages[z].Process.ID == processToImport.ID)
                                    {
                                        foreach (StageCustom cs in processStages)
                                        {
                                            if (cs.Name == tempStages[z].Name)
                                            {
                                                swAC.WriteRecord(new string[] {
                                                    cs.StageID,
                                                    tempStages[z].ID.ToString()});
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(
                                string.Format("Error with {0}: {1}",
                                processName,
                                ex.Message));
                        }                        
                    }
                    else
                    {
                        try
                        {
                            // A process with no stage rows is created with a null stage array.
                            processToImport = ACTFM.StageManager.CreateProcess(
                                processName,
                                reader[Definitions.Columns.IMPORT_SALESCHAN_DESC],
                                (ProcessStatus)1, null);

                            swAB.WriteRecord(new string[] {externalId,
                                processToImport.ID.ToString()});
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(string.Format("Error importing {0}: {1}",
                                processName,
                                ex.Message));
                        }
                    }

                    // Only a successfully created process is recorded, and only the first time its
                    // exported ID appears.
                    if (!remappedGuids.ContainsKey(externalId))
                    {
                        if (processToImport != null)
                        {
                            remappedGuids.Add(externalId, processToImport.ID.ToString());
                        }
                    }
                }

                reader.Close();
            }

            // The map writers are closed only here, after both passes have finished.
            swAB.Close();
            swAC.Close();

            // The ACT session ends only after both map files are closed.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            // Ends with a final status line, then closes the log opened at the start.
            UpdateStatus(logger.WriteLogger("Connection with Sales Manager closed!"));
            logger.CloseLog();

            if (progForm != null)
            {
                progForm.Dispose();
            }

            // Forces a full garbage collection once the session and the progress form are
            // released.
            GC.Collect();
        }

        /// <summary>
        /// Creates the progress form on its first call, shows the message and pumps window messages
        /// so the form repaints while the synchronous import keeps the thread busy.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null) { progForm = new ProgressForm(); }

            progForm.UpdateStatusText(msgIn);

            progForm.Show();

            Application.DoEvents();
        }
    }
}
