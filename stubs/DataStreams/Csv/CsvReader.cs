// Stands in for DataStreams (DataStreams.Csv.CsvReader): reads a delimited text file record by
// record, with the delimiter and text qualifier set in Settings. A field that starts with the
// qualifier may hold the delimiter, line breaks and doubled qualifiers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using DataStreams.Common;

namespace DataStreams.Csv
{
    public class CsvReader : ReaderBase
    {
        // With the safety switch on, a field longer than this stops the read.
        private const int SafetyLimit = 100000;

        private TextReader input;
        private bool headersRead;

        public CsvReader(string fileName)
        {
            input = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8, true);
        }

        public UserSettings Settings { get; } = new UserSettings();

        /// <summary>Reads the next record as the column names.</summary>
        public bool ReadHeaders()
        {
            string[] record = ReadFields();
            if (record == null)
                return false;
            SetHeaders(record);
            headersRead = true;
            return true;
        }

        public override bool ReadRecord()
        {
            string[] record = ReadFields();
            if (record == null)
                return false;
            Values = record;
            CurrentRecord++;
            return true;
        }

        public DataTable ReadToEnd()
        {
            return ReadToEnd(true);
        }

        /// <summary>
        /// Reads the rest of the file into a table of strings. With hasHeaders the first record
        /// names the columns (unless ReadHeaders already read them); without, every record is data
        /// and the columns are named Column1, Column2, ….
        /// </summary>
        public DataTable ReadToEnd(bool hasHeaders)
        {
            if (hasHeaders && !headersRead)
                ReadHeaders();

            DataTable table = new DataTable();
            foreach (string header in Headers)
                AddColumn(table, header);

            while (ReadRecord())
            {
                while (table.Columns.Count < Values.Length)
                    AddColumn(table, null);
                DataRow row = table.NewRow();
                for (int i = 0; i < table.Columns.Count; i++)
                    row[i] = this[i];
                table.Rows.Add(row);
            }
            return table;
        }

        private static void AddColumn(DataTable table, string name)
        {
            string column = string.IsNullOrEmpty(name) ? "Column" + (table.Columns.Count + 1) : name;
            for (int n = 2; table.Columns.Contains(column); n++)
                column = name + "_" + n;
            table.Columns.Add(column, typeof(string));
        }

        /// <summary>Reads one record; null at the end of the file. Blank lines hold no record.</summary>
        private string[] ReadFields()
        {
            if (input == null)
                throw new ObjectDisposedException(GetType().Name);

            char delimiter = Settings.Delimiter;
            char qualifier = Settings.TextQualifier;
            bool useQualifier = Settings.UseTextQualifier;

            int c = input.Read();
            while (c == '\r' || c == '\n')
                c = input.Read();
            if (c == -1)
                return null;

            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            while (true)
            {
                field.Clear();
                if (useQualifier && c == qualifier)
                {
                    // Inside the qualifiers the delimiter and line breaks are text, and a doubled
                    // qualifier is one qualifier.
                    while ((c = input.Read()) != -1)
                    {
                        if (c == qualifier)
                        {
                            if (input.Peek() != qualifier)
                            {
                                c = input.Read();
                                break;
                            }
                            input.Read();
                        }
                        Append(field, (char)c);
                    }
                }
                // Unqualified text, or whatever follows the closing qualifier, runs to the
                // delimiter or the end of the line.
                while (c != -1 && c != delimiter && c != '\r' && c != '\n')
                {
                    Append(field, (char)c);
                    c = input.Read();
                }
                fields.Add(field.ToString());

                if (c == delimiter)
                {
                    c = input.Read();
                    continue;
                }
                if (c == '\r' && input.Peek() == '\n')
                    input.Read();
                return fields.ToArray();
            }
        }

        private void Append(StringBuilder field, char c)
        {
            if (Settings.SafetySwitch && field.Length >= SafetyLimit)
                throw new InvalidDataException("A field in record " + (CurrentRecord + 1) + " is longer than " + SafetyLimit + " characters; turn Settings.SafetySwitch off to read it.");
            field.Append(c);
        }

        public override void Close()
        {
            if (input != null)
            {
                input.Dispose();
                input = null;
            }
        }

        public class UserSettings
        {
            public char Delimiter { get; set; } = ',';
            public char TextQualifier { get; set; } = '"';
            public bool UseTextQualifier { get; set; } = true;

            /// <summary>On: a field over 100,000 characters is refused instead of read.</summary>
            public bool SafetySwitch { get; set; } = true;
        }
    }
}
