namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// Column names of a field-description table (one row per field), as GetAllColumns reads
    /// them; the names are the headers the mapping dialog's field list uses. Other parts of
    /// Constants stand in files of their own.
    /// </summary>
    partial class Constants
    {
        internal const string TableNameColumn = "Table";
        internal const string ColumnColumn = "Column";
        internal const string TableDomainColumn = "TableDomain";
        internal const string TableDisplayColumn = "TableDisplay";
        internal const string DisplayNameColumn = "DisplayName";
        internal const string ColumnAliasNameColumn = "AliasName";
        internal const string Ref_TypeIDColumn = "Ref_TypeID";
        internal const string Ref_TypeNameColumn = "Ref_TypeName";
        internal const string Ref_TypeColumnColumn = "Ref_TypeColumn";
        internal const string Ref_RealColumnColumn = "Ref_RealColumn";
    }
}

namespace EVLEVAN.DataBoss.ACT
{
    /// <summary>
    /// Column names of the parts of an address, as ACTFieldCreation names them (Ref_TypeColumn).
    /// </summary>
    static class AddressTypeDBNames
    {
        internal const string AddressLine1 = "Address1";
        internal const string AddressLine2 = "Address2";
        internal const string AddressLine3 = "Address3";
        internal const string City = "City";
        internal const string State = "State";
        internal const string Zipcode = "ZipPostal";
        internal const string Country = "Country";
    }
}
