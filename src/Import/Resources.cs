/*
 * Imports activity resources from a CSV file into an ActFramework database and records each newly
 * created resource in a QC file. Import logs on, loads the existing resources into a table keyed
 * by name, then walks the rows of out.csv and creates a resource for each SKU not already in the
 * table. Progress and status go to a ProgressForm that UpdateStatus creates on its first call.
 * Import relies on that first call happening before it touches progForm directly.
 */
using System;
using System.Collections;
using Act.Framework;
using Act.Framework.ActivityResources;
using System.Windows.Forms;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.CSVUtils;
using Act.Framework.ActivityAccessors;

namespace EVLEVAN.DataBoss.Import
{
    class Resources
    {
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();
        private ActFramework ACTFM;
        private ProgressForm progForm;
        private Logger logger;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            logger = new Logger(importPackage.CSVFileLocation + Constants.Folders.IMPORTED_FOLDER_NAME);
            logger.OpenLog(true, false);

            // A blank or whitespace-only database name or username ends the import here, before
            // any connection is made or the progress form appears.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }

            try
            {
                // This first UpdateStatus call creates and shows the progress form, which the
                // progress-bar calls below use without a null check.
                UpdateStatus(logger.WriteLogger("Loading MS Packages"));
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Loading MS Packages Failed"));
                // Only interactive runs show a message box; automatic runs record the failure in
                // the log alone.
                if (!isAuto)
                    MessageBox.Show
                        (string.Concat("Unable to connect to MS Packages. ", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                logger.CloseLog();
                if (progForm != null)
                {
                    progForm.Dispose();
                }
                return;
            }

            // Keyed by resource name so each CSV row's SKU can be checked against existing
            // resources; two existing resources that share a name take one entry.
            Hashtable hash = new Hashtable(); //for ms resources 
            foreach (ActivityResource ar in ACTFM.ActivityResources.GetResources())
            {
                hash[ar.Name] = ar;
            }

            // Rows are read from out.csv in the import folder, and QC results are written beside
            // it as QC_OUT.csv.
            string path = importPackage.CSVFileLocation + "\\out.csv";

            int rowCount = 0;
            int totalCount = 0;

            rowCount = 0;
            progForm.SetProgressMinimum(rowCount);
            totalCount = CSVData.GetRowCount(path);
            progForm.SetProgressMaximum(totalCount);

            using (CsvWriter writer = new CsvWriter(importPackage.CSVFileLocation + "\\QC_OUT.csv"))
            {
                writer.WriteRecord(new string[] { "QCStatus", "ACTMActID" });

                using (CsvReader reader = new CsvReader(path))
                {
                    reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");
                    CSVSettings.TextQualifierData obj = CSVSettings.TextQualifier.GetTextQualifer("None");
                    reader.Settings.TextQualifier = obj.TextQualifier;
                    reader.Settings.UseTextQualifier = obj.UseTextQualifier;
                    reader.Settings.SafetySwitch = false;
                    reader.ReadHeaders();
                    while (reader.ReadRecord())
                    {
                        if (importPackage.IsSkipRecords)
                        {
                            // Skipped rows still advance rowCount, so the bar and status continue
                            // from the skip count. With SkipRecordsCount 3, the fourth row passes
                            // 3 to the bar and shows "4 OUT OF total".
                            if (rowCount < importPackage.SkipRecordsCount)
                            {
                                rowCount++;
                                continue;
                            }
                        }

                        // Post-increment gives the bar the count before this row, while the status
                        // text shows the count after it.
                        progForm.UpdateProgressBar(rowCount++, false);

                        UpdateStatus(string.Format("{0} OUT OF {1}", rowCount, totalCount));

                        // Every 500 processed rows, pending window messages are pumped so the form
                        // can repaint during a long import.
                        if (rowCount % 500 == 0)
                        {
                            Application.DoEvents();
                        }

                        string sku = reader["SKU"];
                        // Each new resource is added to the table below, so a SKU repeated later
                        // in the CSV is created only once.
                        if (!hash.ContainsKey(sku))
                        {
                            // The last argument is the negation of the row's IsParentActivity flag
                            // as parsed by Parser.GetBoolValue.
                            ActivityResource resource = ACTFM.ActivityResources.CreateActivityResource(sku, reader["ActivityName"], !parser.GetBoolValue(reader["IsParentActivity"]));

                            // Only created resources get a QC row, pairing the activity name with
                            // the new resource's key. Rows whose SKU already existed write
                            // nothing.
                            writer.WriteRecord(new string[] { reader["ActivityName"], resource.Key.ToString() });
                            hash.Add(sku, resource);
                        }
                    }
                    reader.Close();
                }
                writer.Close();
            }



            UpdateStatus(logger.WriteLogger("Import Done"));
            logger.CloseLog();

            if (progForm != null)
            {
                progForm.Dispose();
            }

            // The session is logged off before the framework object is disposed, and the field is
            // cleared before a forced collection.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
                
        }

        /// <summary>
        /// This lazily creates the progress form on first use, and DoEvents after Show lets it
        /// paint before the caller continues.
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

    }

}
