namespace EVLEVAN.DataBoss.ACT
{
    /// <summary>
    /// Tokens the mapping dialog builds its field keys with.
    /// </summary>
    static class ActControl
    {
        /// <summary>
        /// Separator between a table name and a column name in Ref_RealColumn, as in
        /// "Address_City".
        /// </summary>
        internal const string Association = "_";

        /// <summary>
        /// Prefix of the FieldType of an e-mail/fax row, beside "Address " and "Phone ".
        /// </summary>
        internal const string FaxDataType = "Email ";
    }
}
