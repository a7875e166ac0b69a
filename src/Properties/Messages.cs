namespace EVLEVAN.DataBoss.Properties
{
    /// <summary>
    /// Settings of the history import: its file names (relative to the import folder; the private
    /// list is the one the private-records job reads, PrivateRecordFiles.Histories), the
    /// columns it reads and writes, and its log texts.
    /// The entity maps are the ones the contact, company, group and opportunity imports write
    /// (&lt;ENTITY&gt;SourceUIDs.csv, MappingKey,DestIDValue); the user map has the same form.
    /// </summary>
    internal sealed class Messages
    {
        private static readonly Messages defaultInstance = new Messages();

        internal static Messages Default
        {
            get { return defaultInstance; }
        }

        // Files
        internal string Log { get { return "HISTORIES_DataImport.log"; } }
        internal string CSVPrivate { get { return "HistoryPrivateData.csv"; } }
        // The history data file; {0} is the import folder. {1}, the record-ID column, is not part of
        // the name.
        internal string CountRecords { get { return "{0}HISTORIES_DATA.csv"; } }
        internal string RecordedData_HISTORIES { get { return "HISTORIES_Exported_IDs.csv"; } }
        internal string RecordedData_USERS { get { return "UserTeamsSourceUIDs.csv"; } }
        internal string RecordedData_CONTACTS { get { return "CONTACTSSourceUIDs.csv"; } }
        internal string RecordedData_COMPANIES { get { return "COMPANIESSourceUIDs.csv"; } }
        internal string RecordedData_GROUPS { get { return "GROUPSSourceUIDs.csv"; } }
        internal string RecordedData_OPPS { get { return "OPPORTUNITIESSourceUIDs.csv"; } }
        internal string RecordedData_ACTIVITIES { get { return "ACTIVITIESSourceUIDs.csv"; } }
        internal string RecordedData_CONTACTSHISTORIES { get { return "HISTORIES_CONTACTS.csv"; } }
        internal string RecordedData_COMPANIESHISTORIES { get { return "HISTORIES_COMPANIES.csv"; } }
        internal string RecordedData_GROUPSHISTORIES { get { return "HISTORIES_GROUPS.csv"; } }
        internal string RecordedData_OPPSHISTORIES { get { return "HISTORIES_OPPORTUNITIES.csv"; } }
        internal string RecordedData_ATTACHMENTDATA { get { return "HISTORIES_ATTACHMENTDATA.csv"; } }
        internal string RecordedPathsData { get { return "HISTORIES_PATH.csv"; } }
        // Key of the attachment root folder in the paths file, and the folder tried after it.
        internal string SourceData_FromFolder { get { return "FromFolder"; } }
        internal string CSVPath { get { return "Attachments/"; } }

        // Delimiter and text qualifier of the data file
        internal string Comma { get { return "Comma"; } }
        internal string DoubleQuote { get { return "Double Quote"; } }

        // Columns of the maps
        internal string MapID { get { return "DestIDValue"; } }
        internal string UserId { get { return "MappingKey"; } }
        internal string ContactId { get { return "MappingKey"; } }
        internal string CompanyId { get { return "MappingKey"; } }
        internal string GroupId { get { return "MappingKey"; } }
        internal string OppId { get { return "MappingKey"; } }
        internal string ActivityId { get { return "MappingKey"; } }
        internal string ContactHistoryId { get { return "ContactHistoryId"; } }
        internal string ContactMapId { get { return "ContactMapId"; } }
        internal string CompanyHistoryId { get { return "CompanyHistoryId"; } }
        internal string CompanyMapId { get { return "CompanyMapId"; } }
        internal string GroupHistoryId { get { return "GroupHistoryId"; } }
        internal string GroupMapId { get { return "GroupMapId"; } }
        internal string OppHistoryId { get { return "OppHistoryId"; } }
        internal string OppMapId { get { return "OppMapId"; } }
        internal string HistoryID { get { return "HistoryID"; } }
        internal string PrivateEntityID { get { return "ID"; } }

        // Columns of the data file
        internal string RecordID { get { return "RecordID"; } }
        internal string TypeId { get { return "TypeId"; } }
        internal string IsPrivate { get { return "IsPrivate"; } }
        internal string Regarding { get { return "Regarding"; } }
        internal string Details { get { return "Details"; } }
        internal string StartTime { get { return "StartTime"; } }
        internal string EndTime { get { return "EndTime"; } }
        internal string Timestamp { get { return "Timestamp"; } }
        internal string EditDate { get { return "EditDate"; } }
        internal string ManageUserId { get { return "ManageUserId"; } }
        internal string CreateUserId { get { return "CreateUserId"; } }
        internal string RTFHeader { get { return @"{\rtf"; } }

        // Log texts
        internal string Msg017 { get { return "Logging on..."; } }
        internal string Msg019 { get { return "Loading the maps and history types..."; } }
        internal string Msg020 { get { return "Importing histories..."; } }
        internal string Msg166 { get { return "History import complete."; } }
        internal string LoginError { get { return "Log on failed"; } }
        internal string ImportHistoryCancelled { get { return "History import cancelled: unable to log on."; } }
        internal string ImportHistoryDetail { get { return "Histories created."; } }
        internal string ImportStatus { get { return "Importing history {0} of {1}..."; } }
        internal string JustIDNoError { get { return "History {0} could not be imported."; } }
        internal string ActualError { get { return "History {0} could not be imported: {1}"; } }
        internal string AttachmentStatus { get { return "History {0}: attachment not added: {1}"; } }
    }
}
