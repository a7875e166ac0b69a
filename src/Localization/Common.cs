namespace EVLEVAN.DataBoss.Localization
{
    /// <summary>
    /// Common message texts: the lead-in of an error message (the error's own text follows it)
    /// and the title of the error box.
    /// </summary>
    internal static class Common
    {
        internal const string ErrorMsg = "The following error occurred:\n\n";
        internal const string ErrorMsgTitle = "Error";
    }
}
