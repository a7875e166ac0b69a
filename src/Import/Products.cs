/*
 * Logs on to the destination database, collects the names of the products already there, then
 * reads Products.csv row by row and creates a product for each new non-empty name, writing each
 * creation's name and ID to a QC file. Import drives the whole run, and UpdateStatus shows status
 * text on a progress form that it creates on its first call. Import relies on that first call
 * having happened before it sets the progress range. One name table is filled from the database
 * and then grows during the CSV loop, so it blocks both existing products and names repeated
 * within the file. At the end the form is disposed and the session is logged off and released.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using DataStreams.Csv;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Imports the product list from Products.csv (Name, ItemNumber, Cost, Price) into the
    /// destination database, adding only the products whose name is not there yet, and writes each
    /// product it creates to QC_PRODUCTS.csv. The opportunities' product lines are imported by
    /// MutableEntity, not here.
    /// </summary>
    class Products
    {
        private Parser parser = new Parser();
        private ActFramework ACTFM;
        /// <summary>
        /// Created by the first UpdateStatus call and disposed at the end of Import; Import uses it
        /// without a null check once the first status message has been shown.
        /// </summary>
        private ProgressForm progForm;
        private Logger logger;

        /// <summary>
        /// isAuto only suppresses the logon-failure message box; every other message goes to the
        /// log file or the progress form.
        /// </summary>
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            logger = new Logger(importPackage.CSVFileLocation + "\\Products.log");
            logger.OpenLog(true, false);

            // When either the destination database or the user name is blank, the method returns
            // before any status message or logon attempt.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }

            try
            {
                UpdateStatus(logger.WriteLogger("Products import started"));
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Unable to log on: " + ex.Message));
                if (!isAuto)
                    MessageBox.Show("Unable to log on to the database. " + ex.Message, "Products", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Products already in the list, by name.
            CustomEntityManager<OpportunityProduct> productList = (CustomEntityManager<OpportunityProduct>)ACTFM.Products.GetManager();
            // Keyed by name with the default Hashtable comparison, so matching is case-sensitive;
            // when the database already holds two products with one name, the first one enumerated
            // is kept.
            Hashtable products = new Hashtable();
            foreach (OpportunityProduct product in productList.GetCustomEntities(null))
            {
                string name = Convert.ToString(product.Fields["Name", FieldNameType.InternalName]);
                if (!products.ContainsKey(name))
                    products.Add(name, product);
            }

            string path = importPackage.CSVFileLocation + "\\Products.csv";
            int rowCount = 0;
            int created = 0;
            int totalCount = CSVData.GetRowCount(path);
            progForm.SetProgressMinimum(rowCount);
            progForm.SetProgressMaximum(totalCount);

            using (CsvWriter writer = new CsvWriter(importPackage.CSVFileLocation + "\\QC_PRODUCTS.csv"))
            {
                writer.WriteRecord(new string[] { "Name", "ProductID" });

                using (CsvReader reader = new CsvReader(path))
                {
                    reader.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                    TextQualifierData tq = TextQualifier.GetTextQualifer("Double Quote");
                    reader.Settings.TextQualifier = tq.TextQualifier;
                    reader.Settings.UseTextQualifier = tq.UseTextQualifier;
                    reader.Settings.SafetySwitch = false;
                    reader.ReadHeaders();

                    while (reader.ReadRecord())
                    {
                        // Skipped rows still advance rowCount, so the counter stays the CSV record
                        // number: with SkipRecordsCount 3, records 1 to 3 are passed over, and
                        // record 4 sets the bar to 3 and shows "4 OUT OF N".
                        if (importPackage.IsSkipRecords && rowCount < importPackage.SkipRecordsCount)
                        {
                            rowCount++;
                            continue;
                        }

                        progForm.UpdateProgressBar(rowCount++, false);
                        UpdateStatus(string.Format("{0} OUT OF {1}", rowCount, totalCount));
                        // Pumps window messages every 500 rows so the progress form keeps
                        // repainting during a long import.
                        if (rowCount % 500 == 0)
                            Application.DoEvents();

                        string name = reader["Name"];
                        // A name seen earlier in this file is already in the table, so only the
                        // first row for a repeated name creates a product, and the item number,
                        // cost and price of later rows with that name are ignored.
                        if (name == "" || products.ContainsKey(name))
                            continue;

                        try
                        {
                            OpportunityProduct product = productList.CreateCustomEntity();
                            product.Fields["Name", FieldNameType.InternalName] = name;
                            product.Fields["Item Number", FieldNameType.InternalName] = reader["ItemNumber"];
                            product.Fields["Cost", FieldNameType.InternalName] = parser.GetDecimal(reader["Cost"]);
                            product.Fields["Price", FieldNameType.InternalName] = parser.GetDecimal(reader["Price"]);
                            product.Update();
                            // The name is added only after Update succeeds; when creation throws,
                            // the name stays absent and a later row with the same name tries
                            // again.
                            products.Add(name, product);
                            writer.WriteRecord(new string[] { name, product.ID.ToString() });
                            created++;
                        }
                        catch (Exception ex)
                        {
                            // A failure is written only to the log; it does not stop the loop or
                            // appear in the status text.
                            logger.WriteLogger("Unable to create product " + name + ": " + ex.Message);
                        }
                    }
                    reader.Close();
                }
                writer.Close();
            }

            UpdateStatus(logger.WriteLogger(string.Format("Products import done: {0} created", created)));
            logger.CloseLog();

            if (progForm != null)
            {
                progForm.Dispose();
            }

            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }

        /// <summary>
        /// Creates and shows the form on first use; DoEvents then lets it paint before the caller
        /// continues.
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
