// Stands in for DataStreams (DataStreams.Common.ReaderBase): the part every reader shares, one
// record at a time with its fields looked up by header name or by position.
using System;
using System.Collections.Generic;

namespace DataStreams.Common
{
    public abstract class ReaderBase : IDisposable
    {
        private string[] headers = new string[0];
        private Dictionary<string, int> columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The column names read from the header record; empty until one is read.</summary>
        public virtual string[] Headers
        {
            get { return headers; }
        }

        protected void SetHeaders(string[] names)
        {
            headers = names ?? new string[0];
            columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < headers.Length; i++)
            {
                // The first of two equal names wins.
                if (headers[i] != null && !columns.ContainsKey(headers[i]))
                    columns.Add(headers[i], i);
            }
        }

        /// <summary>The fields of the current record.</summary>
        public string[] Values { get; protected set; } = new string[0];

        /// <summary>How many records ReadRecord has read (the header record not counted).</summary>
        public ulong CurrentRecord { get; protected set; }

        public abstract bool ReadRecord();

        /// <summary>A field of the current record by position; a field the record lacks reads as "".</summary>
        public string this[int columnIndex]
        {
            get
            {
                if (columnIndex < 0)
                    throw new ArgumentOutOfRangeException(nameof(columnIndex));
                return columnIndex < Values.Length ? Values[columnIndex] : "";
            }
        }

        /// <summary>A field of the current record by header name.</summary>
        public string this[string columnName]
        {
            get
            {
                int index;
                if (columnName == null || !columns.TryGetValue(columnName, out index))
                    throw new ArgumentException("No column named \"" + columnName + "\" in the headers.", nameof(columnName));
                return this[index];
            }
        }

        public virtual void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
