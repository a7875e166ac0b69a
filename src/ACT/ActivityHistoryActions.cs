namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// The clear-type names of a history type in the activity types export
    /// (ActivityHTHistoryClearType), as Parser.GetActivityClearType switches on them.
    /// </summary>
    internal static class ActivityHistoryActions
    {
        internal const string PendingWithAssociation = "PendingWithAssociation";
        internal const string PendingWithJustPhoneNumbers = "PendingWithJustPhoneNumbers";
        internal const string PendingWithNoAssociation = "PendingWithNoAssociation";
    }
}
