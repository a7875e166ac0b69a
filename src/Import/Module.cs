using Act.Framework;
using Act.Framework.Database;
using DataStreams.Csv;
using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Helpers of the entity import (MutableEntity). Each one forwards exactly one call, in the
    /// style of the wrappers of Forms/Main.Wrappers.cs, so library exceptions reach the caller unchanged.
    /// </summary>
    internal static partial class Module
    {
        /// <summary>
        /// Opens the CSV file for appending, so records written by an earlier run stay in front.
        /// </summary>
        internal static CsvWriter fileOpenerAppend(string e) => new CsvWriter(e, true);
        /// <summary>
        /// Names the log file in the import folder s after the entity x and the step e, for
        /// example "CONTACTS - Before Starting the Import.log". The folder must end with a
        /// separator.
        /// </summary>
        internal static string logFile(string e, string s, string x) => string.Format("{1}{2} - {0}.log", e, s, x);
        internal static ActFramework principalDesignation() => new ActFramework();
        internal static void sourceEnvironment(ActFramework e, string s, string x, string @as) => e.LogOn(s, x, @as);
        /// <summary>
        /// Gives what the SQL helper connects with, as SQLFunctions.GetKeystrokeApplicationPass
        /// does elsewhere.
        /// </summary>
        internal static string ConSeed(ActFramework e, string s, string x) => SQLFunctions.GetKeystrokeApplicationPass(e, s, x);
        internal static DatabaseManager getSeedDatabase(ActFramework e) => e.Database;
        internal static void afterDatabaseLock(DatabaseManager e, DatabaseLockHandler s) => e.AfterDatabaseLock += s;
        internal static void readOnlyMode(DatabaseManager e, DatabaseLockReason s) => e.LockDatabase(s);
        /// <summary>
        /// Unlocking a database that is not locked does nothing.
        /// </summary>
        internal static void releaseData(DatabaseManager e) => e.UnlockDatabase();
        internal static FieldDescriptor getField(string e, string s, RecordType x, FieldDataType @as) => new FieldDescriptor(e, s, x, @as);
        internal static void setFieldProperty(FieldDescriptor e, FieldProperty s, int x) => e.Attributes[s] = new LengthAttribute(x);
        internal static FieldManager getFields(ActFramework e) => e.Fields;
        internal static void addFieldToDatabase(FieldManager e, FieldDescriptor s) => e.Save(s);
    }
}
