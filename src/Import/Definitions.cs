namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// File names, column names, CSV options and messages of the process import. The two maps it
    /// writes are the process and stage maps that MutableEntity reads when it imports
    /// opportunities, under the same names and columns.
    /// </summary>
    internal static class Definitions
    {
        internal static class Files
        {
            /// <summary>Stages: StageID, Name, Probability, Ordinal, Description, ProcessID.</summary>
            internal const string CSV_FILE_STAGE = "Stages.csv";
            /// <summary>Processes (sales channels): ProcessID, Name, Description.</summary>
            internal const string CSV_FILE_SALESCHAN = "Processes.csv";
            /// <summary>Map of source process IDs to destination process IDs.</summary>
            internal const string CSV_FILE_PROCESS_MAP = "OpprotunityProcessIDsSourceUIDs.csv";
            /// <summary>Map of source stage IDs to destination stage IDs.</summary>
            internal const string CSV_FILE_STAGE_MAP = "OpprotunitySatgeIDsSource.csv";
        }

        internal static class Columns
        {
            internal const string PROCESS_MAP_ID = "MappingKey";
            internal const string PROCESS_MAP_DESTGUID = "DestIDValue";
            internal const string STAGE_MAP_ID = "MappingKey";
            internal const string STAGE_MAP_DESTGUID = "DestIDValue";
            internal const string IMPORT_SALESCHAN_GUID = "ProcessID";
            internal const string IMPORT_SALESCHAN_NAME = "Name";
            internal const string IMPORT_SALESCHAN_DESC = "Description";
        }

        internal static class Delimiters
        {
            internal const string LOG_PATH = "Processes.log";
            internal const string COMMA = ActCore.ACT_Global.Act_Constants.DelimiterComma;
            internal const string QUOTE = ActCore.ACT_Global.Act_Constants.QualifierDoubleQuote;
        }

        internal static class StatusMessages
        {
            internal const string PROCESS_ERROR = "Unable to open the database to import the processes: ";
            internal const string E_OCCURED = "An error occurred";
        }
    }
}
