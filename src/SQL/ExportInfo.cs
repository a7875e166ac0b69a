/*
 * Result holder for one export step: row count, table-exists flag, data, and error state.
 */
using System.Data;

namespace EVLEVAN.DataBoss.SQL
    {
    class ExportInfo
        {
        public int RowCount { get; set; }
        public bool bTableExists { get; set; }
        public DataTable DataTable { get; set; }
        public bool isError { get; set; }
        public string ErrorMessage { get; set; }
        }
    }
