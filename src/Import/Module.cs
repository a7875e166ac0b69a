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
        internal static CsvWriter fileOpenerAppend(string path) => new CsvWriter(path, true);
        /// <summary>
        /// Names the log file in the import folder after the entity and the step, for
        /// example "CONTACTS - Before Starting the Import.log". The folder must end with a
        /// separator.
        /// </summary>
        internal static string logFile(string step, string folder, string entity) => string.Format("{1}{2} - {0}.log", step, folder, entity);
        internal static ActFramework newFramework() => new ActFramework();
        internal static void logOn(ActFramework framework, string database, string userName, string password) => framework.LogOn(database, userName, password);
        /// <summary>
        /// Gives what the SQL helper connects with, as SQLFunctions.GetKeystrokeApplicationPass
        /// does elsewhere.
        /// </summary>
        internal static string getApplicationPass(ActFramework framework, string seed, string shared) => SQLFunctions.GetKeystrokeApplicationPass(framework, seed, shared);
        internal static DatabaseManager getDatabase(ActFramework framework) => framework.Database;
        internal static void afterDatabaseLock(DatabaseManager database, DatabaseLockHandler handler) => database.AfterDatabaseLock += handler;
        internal static void lockDatabase(DatabaseManager database, DatabaseLockReason reason) => database.LockDatabase(reason);
        /// <summary>
        /// Unlocking a database that is not locked does nothing.
        /// </summary>
        internal static void unlockDatabase(DatabaseManager database) => database.UnlockDatabase();
        internal static FieldDescriptor getField(string name, string displayName, RecordType recordType, FieldDataType dataType) => new FieldDescriptor(name, displayName, recordType, dataType);
        internal static void setFieldProperty(FieldDescriptor field, FieldProperty property, int length) => field.Attributes[property] = new LengthAttribute(length);
        internal static FieldManager getFields(ActFramework framework) => framework.Fields;
        internal static void addFieldToDatabase(FieldManager fields, FieldDescriptor field) => fields.Save(field);
    }
}
