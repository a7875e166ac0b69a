namespace EVLEVAN.DataBoss.Data
{
    /// <summary>
    /// The field-type names Parser.SetRecordValue converts a value by. The importers hand it the
    /// destination field's FieldDataType name, so each constant is one of those names, put with
    /// the conversion that suits that type (timeStamp names none). Types no constant names
    /// (lookups, placeholders, Decimal, Autoincrement, PhoneNumberInfo, Unknown) fall to the
    /// switch's default.
    /// </summary>
    internal static class UserImportDataTypes
    {
        // Text, cut to the field length, with insert data and case conversion.
        internal const string text = "Character";
        internal const string varChar = "InitialCapsCharacter";
        internal const string nVarChar = "LowercaseCharacter";
        internal const string character = "UppercaseCharacter";
        internal const string nChar = "Phone";
        // Text with insert data, not cut.
        internal const string general = "Picklist";
        internal const string email = "Email";
        // Text as it is.
        internal const string memo = "Memo";
        internal const string nText = "URL";
        internal const string integer = "Integer";
        internal const string tinyInt = "Number";
        internal const string numeric = "Numeric";
        internal const string money = "Currency";
        internal const string boolean = "YesNo";
        internal const string bit = "Logical";
        internal const string date = "Date";
        internal const string dateTime = "DateTime";
        internal const string smallDateTime = "Time";
        internal const string dateTime2 = "AnnualEvent";
        internal const string timeStamp = "TimeStamp";
        // The value as it is.
        internal const string binary = "FixedPhone";
        // A picture file's path.
        internal const string image = "Picture";
    }
}
