// Stands in for DataStreams (DataStreams.Csv.CsvWriter): writes comma-separated records, putting
// a field in double quotes (doubling the quotes inside) when it holds a comma, a quote or a line
// break, so the CsvReader reads back what was written.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using DataStreams.Common;

namespace DataStreams.Csv
{
    public class CsvWriter : WriterBase
    {
        private const char Delimiter = ',';
        private const char TextQualifier = '"';

        private TextWriter output;

        public CsvWriter(string fileName) : this(fileName, false)
        {
        }

        /// <summary>With append, records are added after what the file already holds.</summary>
        public CsvWriter(string fileName, bool append)
        {
            output = new StreamWriter(fileName, append, new UTF8Encoding(false));
        }

        public void WriteRecord(params string[] values)
        {
            if (output == null)
                throw new ObjectDisposedException(GetType().Name);

            values = values ?? new string[0];
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                    line.Append(Delimiter);
                string value = values[i] ?? "";
                // A lone empty field is quoted too, or its line would read back as blank.
                if (value.IndexOfAny(new[] { Delimiter, TextQualifier, '\r', '\n' }) >= 0 || (values.Length == 1 && value.Length == 0))
                    line.Append(TextQualifier).Append(value.Replace("\"", "\"\"")).Append(TextQualifier);
                else
                    line.Append(value);
            }
            output.Write(line.Append("\r\n").ToString());
        }

        /// <summary>Writes the column names, then every row.</summary>
        public void WriteAll(DataTable table)
        {
            string[] record = new string[table.Columns.Count];
            for (int i = 0; i < record.Length; i++)
                record[i] = table.Columns[i].ColumnName;
            WriteRecord(record);

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                for (int i = 0; i < record.Length; i++)
                    record[i] = Convert.ToString(row[i], CultureInfo.CurrentCulture);
                WriteRecord(record);
            }
        }

        public override void Close()
        {
            if (output != null)
            {
                output.Dispose();
                output = null;
            }
        }
    }
}
