namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Column names of the map and data files ClearedActivities reads. The activity map is the one
    /// Activities writes (ACTIVITIES_Exported_IDs.csv, OLD_ID,NEW_ID).
    /// </summary>
    internal static class Columns
    {
        internal static class UIDMAP_USERS
        {
            internal const string ACT_USERNAME = "ACT_USERNAME";
            internal const string UID = "UID";
        }

        internal static class UIDMAP_ACTIVITIES
        {
            internal const string ACT_ACTIVITYUID = "OLD_ID";
            internal const string UID = "NEW_ID";
        }

        internal static class ACTIVITYACCESSORSCLEARED
        {
            internal const string UID = "UID";
            internal const string DATE_CLEARED = "DATE_CLEARED";
        }
    }
}
