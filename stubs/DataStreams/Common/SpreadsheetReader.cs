// Stands in for DataStreams (DataStreams.Common.SpreadsheetReader): reads a workbook's sheets row
// by row, the first row of a sheet giving the column names when Settings.HasHeaders is on. The
// workbook itself is read by ExcelDataReader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace DataStreams.Common
{
    public abstract class SpreadsheetReader : ReaderBase
    {
        // Each sheet's rows, every cell as text; rows with no text at all are left out.
        private readonly List<List<string[]>> sheets = new List<List<string[]>>();
        private int currentSheet;
        private int nextRow;
        private bool headersTaken;

        /// <param name="openWorkbook">The ExcelDataReader reader for the workbook's format.</param>
        protected SpreadsheetReader(string fileName, Func<Stream, ExcelReaderConfiguration, IExcelDataReader> openWorkbook)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader workbook = openWorkbook(stream, null))
            {
                do
                {
                    List<string[]> rows = new List<string[]>();
                    while (workbook.Read())
                    {
                        string[] row = new string[workbook.FieldCount];
                        bool blank = true;
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = Convert.ToString(workbook.GetValue(i), CultureInfo.CurrentCulture) ?? "";
                            blank &= row[i].Length == 0;
                        }
                        if (!blank)
                            rows.Add(row);
                    }
                    sheets.Add(rows);
                } while (workbook.NextResult());
            }
        }

        public UserSettings Settings { get; } = new UserSettings();

        /// <summary>The sheet read, counted from 0; setting it starts that sheet from its top.</summary>
        public int CurrentSheet
        {
            get { return currentSheet; }
            set
            {
                currentSheet = value;
                nextRow = 0;
                headersTaken = false;
                SetHeaders(null);
                Values = new string[0];
                CurrentRecord = 0;
            }
        }

        public override string[] Headers
        {
            get
            {
                TakeHeaders();
                return base.Headers;
            }
        }

        public override bool ReadRecord()
        {
            TakeHeaders();
            List<string[]> rows = Rows();
            if (nextRow >= rows.Count)
                return false;
            Values = rows[nextRow++];
            CurrentRecord++;
            return true;
        }

        private void TakeHeaders()
        {
            if (headersTaken)
                return;
            headersTaken = true;
            List<string[]> rows = Rows();
            if (Settings.HasHeaders && nextRow == 0 && rows.Count > 0)
                SetHeaders(rows[nextRow++]);
        }

        private List<string[]> Rows()
        {
            return currentSheet >= 0 && currentSheet < sheets.Count ? sheets[currentSheet] : new List<string[]>();
        }

        public class UserSettings
        {
            public bool HasHeaders { get; set; } = true;
        }
    }
}
