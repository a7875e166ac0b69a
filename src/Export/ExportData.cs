using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

using Act.Framework;

using DataStreams.Csv;

using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.SQL;

using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.Export
{
    /// <summary>
    /// Exports a CRM database through SQL into CSV files in the export folder: one file per export
    /// query of SQLStrings, named as the importer that reads it expects, plus the package file
    /// that the main form reads back (Datastreams.sqlPackage, column OriginalDatabase).
    /// </summary>
    class ExportData
    {
        /// <summary>
        /// The export queries and the file each one is written to, relative to the export folder.
        /// A file that an importer reads has the name that importer reads; the others keep the
        /// query's name. AddressColumns, EmailColumns, PhoneColumns and CompanyLinkedContacts are
        /// lookups of one record (@GUID) and are not part of the export.
        /// </summary>
        private static readonly string[,] ExportQueries =
        {
            { "CONTACTS.csv", SQLStrings.AllContactFields },
            { "COMPANIES.csv", SQLStrings.AllCompanyFields },
            { "GROUPS.csv", SQLStrings.AllGroupFields },
            { "OPPORTUNITIES.csv", SQLStrings.AllOpportunityFields },
            { "ADDRESSES.csv", SQLStrings.GetAddressData },
            { "GetAddressTypes.csv", SQLStrings.GetAddressTypes },
            { "PHONES.csv", SQLStrings.GetPhoneData },
            { "GetPhoneTypes.csv", SQLStrings.GetPhoneTypes },
            { "AddressBlocks.csv", SQLStrings.AddressBlocks },
            { @"Input\Picklists.csv", SQLStrings.PickLists },
            { "ActivityTypes.CSV", SQLStrings.ActivityHistoryTypes },
            { @"ACTIVITIES\ACTIVITIES_DATA.csv", SQLStrings.Activities },
            { @"ACTIVITIES\ACTIVITIES_ACTIVITYACCESSORS.csv", SQLStrings.AccessorActivity },
            { "HistoryNormal.csv", SQLStrings.HistoryNormal },
            { "ACTIVITYACCESSORSCLEARED.csv", SQLStrings.HistoryActivityCleared },
            { @"ACTIVITIES\ACTIVITIES_ATTACHMENTDATA.csv", SQLStrings.AttachmentsActivities },
            { "AttachmentsHistories.csv", SQLStrings.AttachmentsHistories },
            { "ACT_ATTACHMENT_DATA.TXT", SQLStrings.AttachmentsNotes },
            { "AttachmentsWorkflow.csv", SQLStrings.AttachmentsWorkflow },
            { "CompanyQuery.csv", SQLStrings.CompanyQuery },
            { "GroupQuery.csv", SQLStrings.GroupQuery },
            { "secondaryContacts.csv", SQLStrings.SecondaryContacts },
        };

        /// <summary>
        /// Opens the source database's SQL connection, through the CRM's log-on or, with
        /// noActLogin, from the server and database that its .pad file names, with the source user
        /// and password. Then runs every export query and writes its rows to its file. A query
        /// that fails is logged and the export goes on; the failures are shown together at the end.
        /// </summary>
        internal void ExportSQL(ExportPackage exportPackage, bool noActLogin)
        {
            string folder = exportPackage.TempfileLocation;

            Logger logger = new Logger(folder + AppInfo.ShortAppName + "-Export.log");
            logger.OpenLog(true, false);
            logger.WriteLogger("Export of " + exportPackage.SourceDatabase);

            ActFramework ACTFM = new ActFramework();
            SQLFunctions sqlFunctions;
            try
            {
                if (noActLogin)
                    sqlFunctions = new SQLFunctions(ACTFM, null, PadConnectionString(exportPackage));
                else
                {
                    ACTFM.LogOn(exportPackage.SourceDatabase, exportPackage.SourceUsername, exportPackage.SourcePassword);
                    string applicationPass = SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
                    sqlFunctions = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, applicationPass);
                }
            }
            catch (Exception ex)
            {
                logger.WriteLogger("Unable to open the source database: " + ex.Message);
                logger.CloseLog();
                ACTFM.Dispose();
                MessageBox.Show("Unable to open the source database.\n\n" + ex.Message, AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            int failed = 0;
            string firstError = null;
            for (int i = 0; i < ExportQueries.GetLength(0); i++)
            {
                string fileName = ExportQueries[i, 0];
                ExportInfo exportInfo = ReadQuery(sqlFunctions, ExportQueries[i, 1]);

                if (exportInfo.isError)
                {
                    failed++;
                    firstError = firstError ?? fileName + ": " + exportInfo.ErrorMessage;
                    logger.WriteLogger(fileName + " failed: " + exportInfo.ErrorMessage);
                    continue;
                }

                WriteTable(folder + fileName, exportInfo.DataTable);
                logger.WriteLogger(fileName + ": " + exportInfo.RowCount + " rows");
            }

            // The package file names the database the folder was exported from.
            using (CsvWriter packageWriter = new CsvWriter(folder + "Datastreams.sqlPackage"))
            {
                packageWriter.WriteRecord(new string[] { "OriginalDatabase" });
                packageWriter.WriteRecord(new string[] { exportPackage.SourceDatabase });
            }

            sqlFunctions.CloseSQLConnection();
            if (!noActLogin)
                ACTFM.LogOff();
            ACTFM.Dispose();
            logger.CloseLog();

            if (failed > 0)
                MessageBox.Show(string.Format("{0} of {1} export queries failed and their files were not written.\n\n{2}", failed, ExportQueries.GetLength(0), firstError),
                    AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// The connection string of the server and database that a .pad file's Server= and
        /// Database= lines name (the database defaults to the file's name).
        /// </summary>
        private static string PadConnectionString(ExportPackage exportPackage)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.InitialCatalog = Path.GetFileNameWithoutExtension(exportPackage.SourceDatabase);
            foreach (string line in File.ReadAllLines(exportPackage.SourceDatabase))
            {
                string[] pair = line.Split(new char[] { '=' }, 2);
                if (pair.Length < 2)
                    continue;
                string key = pair[0].Trim(), value = pair[1].Trim();
                if (key.Equals("Server", StringComparison.OrdinalIgnoreCase))
                    builder.DataSource = value;
                else if (key.Equals("Database", StringComparison.OrdinalIgnoreCase) && value.Length > 0)
                    builder.InitialCatalog = value;
            }
            builder.UserID = exportPackage.SourceUsername;
            builder.Password = exportPackage.SourcePassword;
            return builder.ConnectionString;
        }

        private static ExportInfo ReadQuery(SQLFunctions sqlFunctions, string sql)
        {
            ExportInfo exportInfo = new ExportInfo();
            DataReturn dataReturn = sqlFunctions.GetTable(sql);
            exportInfo.DataTable = dataReturn.DataTable;
            exportInfo.isError = dataReturn.DataTable == null;
            exportInfo.ErrorMessage = dataReturn.ErrorMessage;
            exportInfo.bTableExists = !exportInfo.isError;
            exportInfo.RowCount = exportInfo.isError ? 0 : exportInfo.DataTable.Rows.Count;
            return exportInfo;
        }

        /// <summary>
        /// Writes the column names as the header, then one record per row.
        /// </summary>
        private static void WriteTable(string path, DataTable dataTable)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (CsvWriter writer = new CsvWriter(path))
            {
                string[] values = new string[dataTable.Columns.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = dataTable.Columns[i].ColumnName;
                writer.WriteRecord(values);

                foreach (DataRow row in dataTable.Rows)
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = Convert.ToString(row[i]);
                    writer.WriteRecord(values);
                }
            }
        }
    }
}
