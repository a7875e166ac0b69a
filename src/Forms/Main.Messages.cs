/*
 * Fixed texts for the Main form: a shared checking message, one message per record kind, a log-on
 * failure message and a re-index prefix.
 */
namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Status and error texts shown by the private-records and re-index jobs.
    /// </summary>
    public partial class Main
    {
        private const string DXMSG_PrivateRecordCheck = "Checking private records...";
        private const string DXMSG_Activities = "Private records: activities";
        private const string DXMSG_Companies = "Private records: companies";
        private const string DXMSG_Contacts = "Private records: contacts";
        private const string DXMSG_Groups = "Private records: groups";
        private const string DXMSG_Histories = "Private records: histories";
        private const string DXMSG_Notes = "Private records: notes";
        private const string DXMSG_Opportunities = "Private records: opportunities";
        private const string DXMSG_DatabaseErrMsg = "Unable to log on to the selected database.";
        /// <summary>
        /// Ends in a space, so a database name can be added directly after it.
        /// </summary>
        private const string DXMSG_IndexingDatabase = "Re-indexing database ";
    }
}
