/*
 * Reads CSV files from disk with CsvReader, either counting their records or loading them whole
 * into a DataTable. Both methods first check that the file exists and turn read failures into
 * sentinel results instead of exceptions.
 */
using System;
using DataStreams.Csv;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.CSVUtils
{
    class CSVData
    {
        /// <summary>
        /// Returns -1 when the file is missing and 0 when reading throws. Otherwise it returns the
        /// number of records read plus one, so a file yielding 3 records gives 4.
        /// </summary>
        internal static int GetRowCount(string csvFilename)
        {
            int rowCount = 0;

            if(!File.Exists(csvFilename))
            {
                return -1;
            }

            using (var csv = new CsvReader(csvFilename))
            {
                try
                {
                    csv.Settings.SafetySwitch = false;
                    while (csv.ReadRecord())
                    {
                        rowCount++;
                    }
                    csv.Close();
                }
                catch
                {
                    return 0;
                }
            }

            return rowCount + 1;
        }


        internal static DataTable GetDataTable(string csvFilename)
        {
            System.Data.DataTable dataTable = null;

            if (!File.Exists(csvFilename))
            {
                return null;
            }

            using (var csv = new CsvReader(csvFilename))
            {
                try
                {
                    // Any exception during the read yields null, the same result as a missing
                    // file, so callers cannot tell the two apart.
                    dataTable = csv.ReadToEnd();
                }
                catch
                {
                    dataTable = null;
                }
            }

            return dataTable;
        }
    }
}
