namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Column names of the layout field list ("Atty Nb.csv").
    /// </summary>
    internal static class LayoutFieldListColumns
    {
        /// <summary>
        /// The column holding a field's statement; it is blank for a plain field, whose name then
        /// stands alone after "&lt;Binary&gt;" as the destination field names do.
        /// </summary>
        internal const string Statement = "STATEMENT";
    }
}
