using System;
using System.Data.SqlClient;

namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// The files in which the importers list the records that were private in the source, and
    /// what ProcessPrivateRecords reads from them. Each file has one column, the record ID, under
    /// a header of its own, so the columns are read by position.
    /// </summary>
    internal static class PrivateRecordFiles
    {
        internal const string Activities = "ACTIVITIES/ACTIVITIES_PRIVACY_EXCLUSIONS.csv";
        internal const string Companies = "CompanyPrivateData.csv";
        internal const string Contacts = "ContactPrivateData.csv";
        internal const string Groups = "GroupPrivateData.csv";
        internal const string Histories = "HistoryPrivateData.csv";
        internal const string Notes = "PRIVATE_FIELDS.TXT";
        internal const string Opportunities = "OpportunityPrivateData.csv";

        /// <summary>{0} is the CSV folder (ending in a separator), {1} the file name.</summary>
        internal const string PathFormat = "{0}{1}";

        /// <summary>The ID is the only column, and a row is listed only when it is private.</summary>
        internal const int IdColumn = 0;
        internal const int PrivateColumn = 0;
        internal const string NullValue = "NULL";

        internal const string ActivitiesSql = "UPDATE dbo.Activity SET IsPrivate = 0 WHERE ActivityGuid = @ID";
        internal const string HistoriesSql = "UPDATE dbo.History SET IsPrivate = 0 WHERE HistoryID = @ID";
        internal const string NotesSql = "UPDATE dbo.Note SET IsPrivate = 0 WHERE NoteID = @ID";

        /// <summary>One of the statements above with the record's ID as its parameter.</summary>
        internal static SqlCommand Command(string sql, Guid recordId)
        {
            SqlCommand command = new SqlCommand(sql);
            command.Parameters.AddWithValue("@ID", recordId);
            return command;
        }
    }
}
