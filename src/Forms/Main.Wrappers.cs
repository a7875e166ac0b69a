/*
 * Static one-line forwarders on the partial Main form. Each passes its arguments straight to one
 * framework or library member and returns that member's result, with no checks and no shared
 * state. A null argument therefore fails exactly as the wrapped member would. Callers chain them
 * into longer flows: license validation and limit lookup, file dialogs and directory scans, CSV
 * and Excel reading, Act log-on and entity updates, SQL through SQLFunctions, and building the
 * designer's DevExpress controls step by step.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Process = System.Diagnostics.Process;
using System.Text;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Data.SqlClient;
using DataStreams;
using DataStreams.Csv;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Keystroke.SQLFunctions;
using Act.Framework;
using Act.Framework.Entities;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Opportunities;
using Act.Framework.MutableEntities;
using Act.Framework.Groups;
using Act.Framework.Activities;
using Act.Framework.Database;
using Act.Framework.Preferences;
using Act.Shared.Collections;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// ToUpper uses the current culture, so the result can differ between machines; under a
        /// Turkish culture, for example, "i" becomes a dotted capital rather than "I".
        /// </summary>
        internal static string ToUpperText(string text) => text.ToUpper();
        /// <summary>
        /// The string == operator compares ordinally and is case-sensitive. Unlike an instance call
        /// it does not throw on null: two nulls compare equal.
        /// </summary>
        internal static bool TextEquals(string text, string other) => text == other;
        /// <summary>
        /// Passes e and s through unchanged. The request info it returns is the object later given
        /// to SetDontShowForms, ValidateLicense and DeactivateLicense.
        /// </summary>
        internal static DeployLX.Licensing.v5.LicenseValidationRequestInfo GetLicenseRequestInfo(string e, byte[] s) => EVLEVAN.Licensing.Requests.GetLicenseRequestInfo(e, s);
        internal static void SetDontShowForms(DeployLX.Licensing.v5.LicenseValidationRequestInfo e, bool s) => e.DontShowForms = s;
        /// <summary>
        /// ValidateLicense and DeactivateLicense take the same kind of request info plus a Type.
        /// GetTypeFromHandle can supply that Type from a typeof handle.
        /// </summary>
        internal static DeployLX.Licensing.v5.SecureLicense ValidateLicense(object e, Type s, DeployLX.Licensing.v5.LicenseValidationRequestInfo x) => DeployLX.Licensing.v5.SecureLicenseManager.Validate(e, s, x);
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
        internal static bool DeactivateLicense(DeployLX.Licensing.v5.SecureLicense e, object s, Type x, DeployLX.Licensing.v5.LicenseValidationRequestInfo @as) => DeployLX.Licensing.v5.SecureLicenseManager.Deactivate(e, s, x, @as);
        /// <summary>
        /// Three ShowMessageBox overloads share one name. Each blocks until the user closes the box
        /// and returns the button pressed as a DialogResult.
        /// </summary>
        internal static DialogResult ShowMessageBox(string text) => MessageBox.Show(text);
        /// <summary>
        /// Calls ToString on the instance, so a null value throws NullReferenceException rather
        /// than yielding an empty string.
        /// </summary>
        internal static string ObjectToString(object value) => value.ToString();
        /// <summary>
        /// String concatenation treats null operands as empty: ConcatTwo(null, "x") gives "x". The
        /// same holds for ConcatThree and ConcatFour.
        /// </summary>
        internal static string ConcatTwo(string first, string second) => first + second;
        /// <summary>
        /// Application.Exit asks every open form to close and then returns, so statements after the
        /// call in the same method still run.
        /// </summary>
        internal static void ExitApplication() => Application.Exit();
        internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        internal static DeployLX.Licensing.v5.LicenseValidationRequestInfo CreateLicenseRequestInfo() => new DeployLX.Licensing.v5.LicenseValidationRequestInfo();
        /// <summary>
        /// Limit lookup runs in steps: GetLicenseLimits reads the license's Limits collection, then
        /// FindLimitByType searches it for the given Type, with the bool passed through as given.
        /// </summary>
        internal static DeployLX.Licensing.v5.LimitCollection GetLicenseLimits(DeployLX.Licensing.v5.SecureLicense e) => e.Limits;
        internal static DeployLX.Licensing.v5.Limit FindLimitByType(DeployLX.Licensing.v5.LimitCollection e, Type s, bool x) => e.FindLimitByType(s, x);
        /// <summary>
        /// GetSerialNumber feeds GetSerialInfoNoUser. The SerialInfoData it produces is then read
        /// by GetLicenseType and GetExpirationDate.
        /// </summary>
        internal static string GetSerialNumber(DeployLX.Licensing.v5.SecureLicense e) => e.SerialNumber;
        internal static EVLEVAN.Licensing.SerialInfoData GetSerialInfoNoUser(string e) => EVLEVAN.Licensing.SerialInfo.GetSerialInfoNoUser(e);
        internal static string GetLicenseType(EVLEVAN.Licensing.SerialInfoData e) => e.LicenseType;
        internal static DateTime GetExpirationDate(EVLEVAN.Licensing.SerialInfoData e) => e.ExpirationDate;
        internal static bool IsTrialLicense(DeployLX.Licensing.v5.SecureLicense e) => e.IsTrial;
        /// <summary>
        /// Reads the validation records carried by a NoLicenseException, so a catch block can
        /// inspect them.
        /// </summary>
        internal static DeployLX.Licensing.v5.ValidationRecordCollection GetValidationRecords(DeployLX.Licensing.v5.NoLicenseException e) => e.ValidationRecords;
        /// <summary>
        /// String.Replace throws ArgumentException when oldValue is empty. A null newValue removes
        /// every match.
        /// </summary>
        internal static string ReplaceText(string text, string oldValue, string newValue) => text.Replace(oldValue, newValue);
        internal static string TrimText(string text) => text.Trim();
        internal static void SetControlText(Control control, string text) => control.Text = text;
        internal static string GetControlText(Control control) => control.Text;
        /// <summary>
        /// Ordinal, case-sensitive inequality, the exact negation of TextEquals.
        /// </summary>
        internal static bool TextDiffers(string text, string other) => text != other;
        internal static void SetControlVisible(Control control, bool visible) => control.Visible = visible;
        /// <summary>
        /// File picking runs in order: create the dialog, set its filter, show it, and read
        /// FileName only when ShowCommonDialog returns OK. DisposeObject releases the dialog
        /// afterwards.
        /// </summary>
        internal static OpenFileDialog CreateOpenFileDialog() => new OpenFileDialog();
        /// <summary>
        /// The filter must be description|pattern pairs such as "CSV files|*.csv". A malformed
        /// string makes the setter throw ArgumentException.
        /// </summary>
        internal static void SetDialogFilter(FileDialog dialog, string filter) => dialog.Filter = filter;
        internal static DialogResult ShowCommonDialog(CommonDialog dialog) => dialog.ShowDialog();
        internal static string GetDialogFileName(FileDialog dialog) => dialog.FileName;
        internal static void DisposeObject(IDisposable disposable) => disposable.Dispose();
        internal static bool DirectoryExists(string path) => Directory.Exists(path);
        internal static bool IsChecked(DevExpress.XtraEditors.CheckEdit checkEdit) => checkEdit.Checked;
        /// <summary>
        /// EnumerateFiles yields names lazily as the loop advances, while GetFiles and
        /// GetFilesRecursive build the whole array first. Patterns with a three-letter extension
        /// also match longer ones, so "*.csv" matches "a.csvx".
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<string> EnumerateFiles(string path, string searchPattern) => Directory.EnumerateFiles(path, searchPattern);
        /// <summary>
        /// Manual enumeration needs MoveNextItem to return true before each GetCurrent call.
        /// Current is undefined before the first move and after the last.
        /// </summary>
        internal static IEnumerator GetEnumeratorOf(IEnumerable enumerable) => enumerable.GetEnumerator();
        internal static object GetCurrent(IEnumerator enumerator) => enumerator.Current;
        /// <summary>
        /// File.Delete does not throw when the file is already absent, as long as its directory
        /// exists.
        /// </summary>
        internal static void DeleteFile(string path) => File.Delete(path);
        internal static bool MoveNextItem(IEnumerator enumerator) => enumerator.MoveNext();
        /// <summary>
        /// Process.Start with a file name can return null when no new process is started, so the
        /// result cannot be relied on as non-null.
        /// </summary>
        internal static Process StartProcess(string fileName) => Process.Start(fileName);
        internal static FolderBrowserDialog CreateFolderBrowserDialog() => new FolderBrowserDialog();
        /// <summary>
        /// SelectedPath is meaningful only after the folder dialog was shown and returned OK.
        /// </summary>
        internal static string GetSelectedPath(FolderBrowserDialog dialog) => dialog.SelectedPath;
        /// <summary>
        /// The single-string EndsWith overload compares using the current culture, not ordinally.
        /// </summary>
        internal static bool TextEndsWith(string text, string value) => text.EndsWith(value);
        internal static bool FileExists(string path) => File.Exists(path);
        /// <summary>
        /// CSV reading runs in order: construct the reader on a file, call ReadCsvHeaders once,
        /// then loop on ReadNextRecord. Each pass, GetCsvValue looks a field up by header name.
        /// CloseReader releases the file at the end.
        /// </summary>
        internal static CsvReader CreateCsvReader(string fileName) => new CsvReader(fileName);
        internal static bool ReadCsvHeaders(CsvReader reader) => reader.ReadHeaders();
        /// <summary>
        /// ReadNextRecord and CloseReader take the common ReaderBase, so they serve the CSV, XLS
        /// and XLSX readers alike.
        /// </summary>
        internal static bool ReadNextRecord(DataStreams.Common.ReaderBase reader) => reader.ReadRecord();
        internal static string GetCsvValue(CsvReader reader, string field) => reader[field];
        internal static void CloseReader(DataStreams.Common.ReaderBase reader) => reader.Close();
        internal static DialogResult ShowFormDialog(Form form) => form.ShowDialog();
        /// <summary>
        /// The overload with MessageBoxDefaultButton chooses which button Enter activates, for
        /// example the second button of a Yes/No prompt.
        /// </summary>
        internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        /// <summary>
        /// An Act session runs in steps: create the framework, LogOnAct with a database, user name
        /// and password, and confirm with IsActLoggedOn. Close it with LogOffAct and
        /// DisposeActFramework, two separate calls whose order the caller controls.
        /// </summary>
        internal static ActFramework CreateActFramework() => new ActFramework();
        internal static void LogOnAct(ActFramework framework, string database, string username, string password) => framework.LogOn(database, username, password);
        internal static string GetCurrentDatabase(ActFramework framework) => framework.CurrentDatabase;
        internal static void ShowControl(Control control) => control.Show();
        /// <summary>
        /// DoEvents processes pending window messages before returning, so handlers such as button
        /// clicks can run again in the middle of the calling method.
        /// </summary>
        internal static void ProcessEvents() => Application.DoEvents();
        /// <summary>
        /// The application password returned here is what CreateSqlFunctions takes, alongside the
        /// framework and a database name.
        /// </summary>
        internal static string GetApplicationPass(ActFramework framework, string seed, string shared) => Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(framework, seed, shared);
        internal static Keystroke.SQLFunctions.SQLFunctions CreateSqlFunctions(ActFramework framework, string databaseName, string applicationPassword) => new Keystroke.SQLFunctions.SQLFunctions(framework, databaseName, applicationPassword);
        /// <summary>
        /// ReindexDatabase and both ExecuteNonQuery overloads return a string from SQLFunctions
        /// rather than a row count.
        /// </summary>
        internal static string ReindexDatabase(Keystroke.SQLFunctions.SQLFunctions sqlFunctions, string database) => sqlFunctions.ReindexDatabase(database);
        internal static void CloseSqlConnection(Keystroke.SQLFunctions.SQLFunctions sqlFunctions) => sqlFunctions.CloseSQLConnection();
        internal static void LogOffAct(ActFramework framework) => framework.LogOff();
        internal static void DisposeActFramework(ActFramework framework) => framework.Dispose();
        internal static void CloseForm(Form form) => form.Close();
        internal static void DisposeComponent(System.ComponentModel.Component component) => component.Dispose();
        /// <summary>
        /// GC.Collect forces a blocking collection of all generations on the calling thread.
        /// </summary>
        internal static void CollectGarbage() => GC.Collect();
        internal static bool IsActLoggedOn(ActFramework framework) => framework.IsLoggedOn;
        internal static string GetExceptionMessage(Exception exception) => exception.Message;
        internal static decimal GetSpinValue(DevExpress.XtraEditors.SpinEdit spinEdit) => spinEdit.Value;
        /// <summary>
        /// Version reporting chains these calls: object type, then its assembly, then Location,
        /// then FileVersionInfo, from which ProductName, Comments and ProductVersion are read.
        /// Location is empty for an assembly loaded from bytes, and GetVersionInfo then throws.
        /// </summary>
        internal static Type GetObjectType(object value) => value.GetType();
        internal static System.Reflection.Assembly GetTypeAssembly(Type type) => type.Assembly;
        internal static string GetAssemblyLocation(System.Reflection.Assembly assembly) => assembly.Location;
        internal static FileVersionInfo GetFileVersionInfo(string fileName) => FileVersionInfo.GetVersionInfo(fileName);
        internal static string GetProductName(FileVersionInfo info) => info.ProductName;
        internal static string GetNewLine() => Environment.NewLine;
        /// <summary>
        /// String.Format throws FormatException when the format names an index beyond the arguments
        /// given, such as "{2}" with two arguments.
        /// </summary>
        internal static string FormatText(string format, object arg0, object arg1) => string.Format(format, arg0, arg1);
        internal static string GetComments(FileVersionInfo info) => info.Comments;
        internal static string GetProductVersion(FileVersionInfo info) => info.ProductVersion;
        internal static string ConcatThree(string first, string second, string third) => first + second + third;
        internal static void HideControl(Control control) => control.Hide();
        internal static void DisplayControl(Control control) => control.Show();
        /// <summary>
        /// PageVisible hides or shows the tab page together with its header in the tab strip.
        /// </summary>
        internal static void SetPageVisible(DevExpress.XtraTab.XtraTabPage page, bool visible) => page.PageVisible = visible;
        internal static ContactManager GetContactManager(ActFramework framework) => framework.Contacts;
        /// <summary>
        /// The returned descriptors list every contact field. GetFieldAlias reads the display alias
        /// from any MutableEntityFieldDescriptor.
        /// </summary>
        internal static ContactFieldDescriptor[] GetContactFieldDescriptors(ContactManager manager) => manager.GetContactFieldDescriptors();
        internal static string GetFieldAlias(MutableEntityFieldDescriptor descriptor) => descriptor.Alias;
        internal static void ConcealControl(Control control) => control.Hide();
        /// <summary>
        /// The FieldNameType argument tells the manager how to interpret name; it is passed through
        /// unchanged.
        /// </summary>
        internal static ContactFieldDescriptor GetContactFieldDescriptor(ContactManager manager, string name, FieldNameType nameType) => manager.GetContactFieldDescriptor(name, nameType);
        /// <summary>
        /// A StreamWriter opened on a path overwrites any existing file and writes UTF-8 without a
        /// byte order mark.
        /// </summary>
        internal static StreamWriter CreateStreamWriter(string path) => new StreamWriter(path);
        internal static void WriteTextLine(TextWriter writer, string text) => writer.WriteLine(text);
        /// <summary>
        /// TableName, ColumnName and ACTFieldType are read from the same DBFieldDescriptor, giving
        /// a field's storage location and its Act type.
        /// </summary>
        internal static string GetFieldTableName(Act.Framework.ComponentModel.DBFieldDescriptor descriptor) => descriptor.TableName;
        internal static string GetFieldColumnName(Act.Framework.ComponentModel.DBFieldDescriptor descriptor) => descriptor.ColumnName;
        internal static FieldDataType GetActFieldType(Act.Framework.ComponentModel.DBFieldDescriptor descriptor) => descriptor.ACTFieldType;
        /// <summary>
        /// String.Concat over an array treats null elements as empty strings.
        /// </summary>
        internal static string ConcatAll(string[] values) => string.Concat(values);
        /// <summary>
        /// Flush pushes buffered text to the file. CloseWriter also flushes and then releases the
        /// file handle.
        /// </summary>
        internal static void FlushWriter(TextWriter writer) => writer.Flush();
        internal static string FormatText(string format, object arg0) => string.Format(format, arg0);
        /// <summary>
        /// ReadToEnd loads every remaining record into one in-memory DataTable, so memory use grows
        /// with file size.
        /// </summary>
        internal static DataTable ReadCsvToEnd(CsvReader reader, bool hasHeaders) => reader.ReadToEnd(hasHeaders);
        internal static ulong GetCurrentRecord(DataStreams.Common.ReaderBase reader) => reader.CurrentRecord;
        internal static string ToLowerText(string text) => text.ToLower();
        /// <summary>
        /// Contact filtering runs in order: build a comparison criterion from a property
        /// descriptor, an operation and a value, pass it in an IFilterCriteria array to
        /// GetFilteredContacts, then index the resulting list.
        /// </summary>
        internal static Act.Framework.ComparisonFilterCriteria CreateComparisonCriteria(System.ComponentModel.PropertyDescriptor property, Act.Framework.ComparisonFilterCriteria.Operation operation, object value) => new Act.Framework.ComparisonFilterCriteria(property, operation, value);
        internal static ContactList GetFilteredContacts(ContactManager manager, Act.Shared.Collections.SortCriteria[] sorts, IFilterCriteria[] filters) => manager.GetContacts(sorts, filters);
        internal static Contact GetContactAt(ContactList list, int index) => list[index];
        internal static MutableEntity.FieldCollection GetEntityFields(MutableEntity entity) => entity.Fields;
        /// <summary>
        /// SetFieldValue writes only into the entity's field collection. UpdateEntity is the
        /// separate step that calls Update on the entity.
        /// </summary>
        internal static void SetFieldValue(MutableEntity.FieldCollection fields, string name, FieldNameType nameType, object value) => fields[name, nameType] = value;
        internal static void UpdateEntity(MutableEntity entity) => entity.Update();
        internal static string ConcatFour(string first, string second, string third, string fourth) => first + second + third + fourth;
        internal static void CloseWriter(TextWriter writer) => writer.Close();
        /// <summary>
        /// WriteEntry needs the source set first. Registering a source that does not yet exist
        /// typically requires administrative rights, and the event ID must lie between 0 and 65535.
        /// </summary>
        internal static EventLog CreateEventLog(string logName) => new EventLog(logName);
        internal static void SetEventLogSource(EventLog eventLog, string source) => eventLog.Source = source;
        internal static void WriteEventLogEntry(EventLog eventLog, string message, EventLogEntryType entryType, int eventID) => eventLog.WriteEntry(message, entryType, eventID);
        internal static int GetTextLength(string text) => text.Length;
        internal static void SetControlEnabled(Control control, bool enabled) => control.Enabled = enabled;
        /// <summary>
        /// Path.GetExtension keeps the leading dot and returns an empty string when there is none:
        /// "list.xlsx" gives ".xlsx". That lets a caller pick between the CSV, XLS and XLSX
        /// readers.
        /// </summary>
        internal static string GetFileExtension(string path) => Path.GetExtension(path);
        internal static DataStreams.Xls.XlsReader CreateXlsReader(string fileName) => new DataStreams.Xls.XlsReader(fileName);
        internal static DataStreams.Xlsx.XlsxReader CreateXlsxReader(string fileName) => new DataStreams.Xlsx.XlsxReader(fileName);
        /// <summary>
        /// This overload sends a raw statement string. The overload taking SqlCommand carries
        /// parameters instead.
        /// </summary>
        internal static string ExecuteNonQuery(Keystroke.SQLFunctions.SQLFunctions sqlFunctions, string statement) => sqlFunctions.ExecuteNonQuerySQLStatement(statement);
        internal static PreferencesManager GetPreferencesManager(ActFramework framework) => framework.Preferences;
        internal static UserPreferencesDB GetUserPreferencesDB(PreferencesManager preferences) => preferences.UserPreferencesDB;
        /// <summary>
        /// Preferences are reached through the framework's PreferencesManager, then its
        /// UserPreferencesDB. GetDBPreference returns object, so callers must cast it and handle a
        /// missing value.
        /// </summary>
        internal static bool SetGlobalPreference(UserPreferencesDB preferencesDB, string name, string value) => preferencesDB.SetUpdateGlobalPreferences(name, value);
        internal static object GetDBPreference(UserPreferencesDB preferencesDB, string name) => preferencesDB.GetDBPreference(name);
        /// <summary>
        /// The recurrence getters read Day, Modifier, Month, Period and Frequency from one
        /// ActivityRecurSpec. GetDayAsInt turns the day into an integer.
        /// </summary>
        internal static Act.Framework.Activities.ActivityRecurDay GetRecurDay(ActivityRecurSpec recurSpec) => recurSpec.Day;
        internal static int GetDayAsInt(Act.Framework.Activities.ActivityRecurDay recurDay) => recurDay.DayAsInt;
        internal static Act.Framework.Activities.ActivityRecurModifier GetRecurModifier(ActivityRecurSpec recurSpec) => recurSpec.Modifier;
        internal static ArrayList CreateArrayList() => new ArrayList();
        internal static int GetRecurMonth(ActivityRecurSpec recurSpec) => recurSpec.Month;
        /// <summary>
        /// The object-array overload lets a caller pass any number of format arguments at once.
        /// </summary>
        internal static string FormatText(string format, object[] args) => string.Format(format, args);
        internal static Act.Framework.Activities.ActivityRecurPeriod GetRecurPeriod(ActivityRecurSpec recurSpec) => recurSpec.Period;
        internal static int GetRecurFrequency(ActivityRecurSpec recurSpec) => recurSpec.Frequency;
        internal static int AddToArrayList(ArrayList list, object value) => list.Add(value);
        internal static string FormatText(string format, object arg0, object arg1, object arg2) => string.Format(format, arg0, arg1, arg2);
        /// <summary>
        /// ArrayList.ToArray(Type) throws InvalidCastException if any element cannot be stored in
        /// an array of that type.
        /// </summary>
        internal static Array ArrayListToArray(ArrayList list, Type type) => list.ToArray(type);
        /// <summary>
        /// Enum.IsDefined throws ArgumentException when the value is neither of the enum's type nor
        /// of its underlying type, and returns false for combined flag values.
        /// </summary>
        internal static bool IsEnumDefined(Type enumType, object value) => Enum.IsDefined(enumType, value);
        internal static DatabaseManager GetDatabaseManager(ActFramework framework) => framework.Database;
        /// <summary>
        /// Removing a delegate that was never attached is a silent no-op. An equal delegate (same
        /// target and method) removes the attached one.
        /// </summary>
        internal static void RemoveAfterDatabaseLockHandler(DatabaseManager database, DatabaseLockHandler handler) => database.AfterDatabaseLock -= handler;
        /// <summary>
        /// Path.GetDirectoryName returns null for a root path such as "C:\".
        /// </summary>
        internal static string GetDirectoryName(string path) => Path.GetDirectoryName(path);
        internal static CsvReader.UserSettings GetCsvSettings(CsvReader reader) => reader.Settings;
        /// <summary>
        /// The delimiter must be set on the reader's settings before records are read to affect
        /// parsing.
        /// </summary>
        internal static void SetCsvDelimiter(CsvReader.UserSettings settings, char delimiter) => settings.Delimiter = delimiter;
        /// <summary>
        /// GetSqlTable returns a DataReturn, and GetDataTable then extracts its DataTable.
        /// </summary>
        internal static DataReturn GetSqlTable(Keystroke.SQLFunctions.SQLFunctions sqlFunctions, string statement) => sqlFunctions.GetTable(statement);
        internal static DataTable GetDataTable(DataReturn dataReturn) => dataReturn.DataTable;
        internal static CompanyManager GetCompanyManager(ActFramework framework) => framework.Companies;
        /// <summary>
        /// The by-ID lookups for companies, contacts, groups and opportunities all take a Guid
        /// array and return a list read by index. SetAccessType then changes one entity's access
        /// type.
        /// </summary>
        internal static CompanyList GetCompaniesByID(CompanyManager manager, Act.Shared.Collections.SortCriteria[] sorts, Guid[] ids) => manager.GetCompaniesByID(sorts, ids);
        internal static Company GetCompanyAt(CompanyList list, int index) => list[index];
        internal static void SetAccessType(MutableEntity entity, AccessType accessType) => entity.AccessType = accessType;
        internal static ContactList GetContactsByID(ContactManager manager, Act.Shared.Collections.SortCriteria[] sorts, Guid[] ids) => manager.GetContactsByID(sorts, ids);
        internal static GroupManager GetGroupManager(ActFramework framework) => framework.Groups;
        internal static GroupList GetGroupsByID(GroupManager manager, Act.Shared.Collections.SortCriteria[] sorts, Guid[] ids) => manager.GetGroupsByID(sorts, ids);
        internal static Group GetGroupAt(GroupList list, int index) => list[index];
        internal static OpportunityManager GetOpportunityManager(ActFramework framework) => framework.Opportunities;
        internal static OpportunityList GetOpportunitiesByID(OpportunityManager manager, Act.Shared.Collections.SortCriteria[] sorts, Guid[] ids) => manager.GetOpportunitiesByID(sorts, ids);
        internal static Opportunity GetOpportunityAt(OpportunityList list, int index) => list[index];
        /// <summary>
        /// GetTempPath ends with a directory separator, so a file name can be appended directly,
        /// though CombinePath does the same job.
        /// </summary>
        internal static string GetTempPath() => Path.GetTempPath();
        /// <summary>
        /// With SearchOption.AllDirectories the whole tree is read before returning, and one
        /// inaccessible subfolder makes the call throw.
        /// </summary>
        internal static string[] GetFilesRecursive(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);
        internal static FileInfo CreateFileInfo(string fileName) => new FileInfo(fileName);
        /// <summary>
        /// CreateFileInfo and DeleteFileSystemInfo delete through a FileInfo instead of
        /// File.Delete.
        /// </summary>
        internal static void DeleteFileSystemInfo(FileSystemInfo info) => info.Delete();
        internal static DevExpress.XtraTab.XtraTabPage GetChangedPage(DevExpress.XtraTab.TabPageChangedEventArgs args) => args.Page;
        internal static string GetControlName(Control control) => control.Name;
        internal static SaveFileDialog CreateSaveFileDialog() => new SaveFileDialog();
        /// <summary>
        /// All backup arguments, including the progress callback and backup type, pass through
        /// unchanged to ActFramework.BackupDatabase.
        /// </summary>
        internal static void BackupDatabase(ActFramework framework, string fileName, string password, Act.Framework.SupplementalFiles.CompressionType compression, Act.Framework.SupplementalFiles.SupplementalFileManager.ProgressEventHandler progress, DatabaseBackupType backupType) => framework.BackupDatabase(fileName, password, compression, progress, backupType);
        internal static ContactList GetAllContacts(ContactManager manager, Act.Shared.Collections.SortCriteria[] sorts) => manager.GetContacts(sorts);
        /// <summary>
        /// Walking all contacts chains these: GetAllContacts, then an enumerator from the DataList,
        /// then the ID and fields of each entity. GetFieldValue reads with the same name and
        /// FieldNameType pairing as SetFieldValue.
        /// </summary>
        internal static IEnumerator GetDataListEnumerator(DataList list) => list.GetEnumerator();
        internal static Guid GetEntityID(Entity entity) => entity.ID;
        internal static object GetFieldValue(MutableEntity.FieldCollection fields, string name, FieldNameType nameType) => fields[name, nameType];
        internal static void SetInitialDirectory(FileDialog dialog, string directory) => dialog.InitialDirectory = directory;
        internal static void SetCsvSafetySwitch(CsvReader.UserSettings settings, bool safetySwitch) => settings.SafetySwitch = safetySwitch;
        internal static string[] GetCsvHeaders(CsvReader reader) => reader.Headers;
        /// <summary>
        /// This ReadToEnd overload takes no header flag, unlike the one above.
        /// </summary>
        internal static DataTable ReadCsvToEnd(CsvReader reader) => reader.ReadToEnd();
        internal static RichTextBox CreateRichTextBox() => new RichTextBox();
        /// <summary>
        /// File.Move throws IOException when the destination file already exists.
        /// </summary>
        internal static void MoveFile(string sourceFileName, string destFileName) => File.Move(sourceFileName, destFileName);
        internal static CsvWriter CreateCsvWriter(string fileName) => new CsvWriter(fileName);
        internal static void WriteCsvRecord(CsvWriter writer, string[] values) => writer.WriteRecord(values);
        /// <summary>
        /// GetRecordValues returns the current record as a string array, the shape WriteCsvRecord
        /// takes, so a row can be copied from reader to writer directly.
        /// </summary>
        internal static string[] GetRecordValues(DataStreams.Common.ReaderBase reader) => reader.Values;
        /// <summary>
        /// The single-string StartsWith overload compares using the current culture.
        /// </summary>
        internal static bool TextStartsWith(string text, string value) => text.StartsWith(value);
        /// <summary>
        /// Setting Rtf throws ArgumentException when the text is not valid RTF.
        /// </summary>
        internal static void SetRtf(RichTextBox richTextBox, string rtf) => richTextBox.Rtf = rtf;
        internal static void CloseCsvWriter(DataStreams.Common.WriterBase writer) => writer.Close();
        /// <summary>
        /// In the replacement string, "$1" and similar are group substitutions, not literal text.
        /// An invalid pattern throws ArgumentException.
        /// </summary>
        internal static string RegexReplace(string input, string pattern, string replacement) => System.Text.RegularExpressions.Regex.Replace(input, pattern, replacement);
        internal static string RegexReplace(string input, string pattern, string replacement, System.Text.RegularExpressions.RegexOptions options) => System.Text.RegularExpressions.Regex.Replace(input, pattern, replacement, options);
        internal static StringBuilder CreateStringBuilder(string value) => new StringBuilder(value);
        /// <summary>
        /// StringBuilder.Replace changes the builder in place and returns that same builder.
        /// </summary>
        internal static StringBuilder ReplaceInBuilder(StringBuilder builder, string oldValue, string newValue) => builder.Replace(oldValue, newValue);
        /// <summary>
        /// A Hashtable indexer returns null for a missing key, so HashtableContainsKey is the only
        /// way to tell a missing key from one stored with a null value.
        /// </summary>
        internal static Hashtable CreateHashtable() => new Hashtable();
        internal static string[] GetFiles(string path, string searchPattern) => Directory.GetFiles(path, searchPattern);
        internal static string GetFileName(string path) => Path.GetFileName(path);
        /// <summary>
        /// With RemoveEmptyEntries, "a,,b" split on "," yields two items rather than three.
        /// </summary>
        internal static string[] SplitText(string text, string[] separators, StringSplitOptions options) => text.Split(separators, options);
        internal static StringBuilder CreateStringBuilder() => new StringBuilder();
        internal static StringBuilder AppendText(StringBuilder builder, string text) => builder.Append(text);
        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when startIndex plus length runs past the
        /// end of the text.
        /// </summary>
        internal static string SubstringOf(string text, int startIndex, int length) => text.Substring(startIndex, length);
        /// <summary>
        /// Image.FromFile keeps the file locked until the returned image is disposed.
        /// </summary>
        internal static Image LoadImage(string fileName) => Image.FromFile(fileName);
        internal static bool HashtableContainsKey(Hashtable table, object key) => table.ContainsKey(key);
        internal static object GetHashtableValue(Hashtable table, object key) => table[key];
        /// <summary>
        /// Read GetEntryKey and GetEntryValue only after MoveNextItem returns true. Changing the
        /// table while enumerating makes the next move throw InvalidOperationException.
        /// </summary>
        internal static System.Collections.IDictionaryEnumerator GetHashtableEnumerator(Hashtable table) => table.GetEnumerator();
        internal static void ResetEnumerator(IEnumerator enumerator) => enumerator.Reset();
        internal static int GetHashtableCount(Hashtable table) => table.Count;
        internal static object GetEntryKey(System.Collections.IDictionaryEnumerator enumerator) => enumerator.Key;
        internal static object GetEntryValue(System.Collections.IDictionaryEnumerator enumerator) => enumerator.Value;
        /// <summary>
        /// The SqlCommand gets only text and parameters here, and is run through the SQLFunctions
        /// overload of ExecuteNonQuery rather than its own connection.
        /// </summary>
        internal static SqlCommand CreateSqlCommand() => new SqlCommand();
        internal static void SetCommandText(System.Data.Common.DbCommand command, string text) => command.CommandText = text;
        internal static SqlParameterCollection GetSqlParameters(SqlCommand command) => command.Parameters;
        /// <summary>
        /// AddWithValue infers the SQL type from the value's runtime type. A null value has to be
        /// passed as DBNull.Value.
        /// </summary>
        internal static SqlParameter AddParameterWithValue(SqlParameterCollection parameters, string name, object value) => parameters.AddWithValue(name, value);
        internal static string ExecuteNonQuery(Keystroke.SQLFunctions.SQLFunctions sqlFunctions, SqlCommand command) => sqlFunctions.ExecuteNonQuerySQLStatement(command);
        /// <summary>
        /// Path.Combine returns path2 unchanged when path2 is already rooted.
        /// </summary>
        internal static string CombinePath(string path1, string path2) => Path.Combine(path1, path2);
        internal static System.ComponentModel.Container CreateContainer() => new System.ComponentModel.Container();
        /// <summary>
        /// ComponentResourceManager looks up resources named after the given type, and
        /// GetResourceObject returns null for a name not found.
        /// </summary>
        internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type) => new System.ComponentModel.ComponentResourceManager(type);
        internal static DevExpress.XtraEditors.PanelControl CreatePanelControl() => new DevExpress.XtraEditors.PanelControl();
        internal static DevExpress.XtraEditors.PictureEdit CreatePictureEdit() => new DevExpress.XtraEditors.PictureEdit();
        internal static DevExpress.XtraEditors.SimpleButton CreateSimpleButton() => new DevExpress.XtraEditors.SimpleButton();
        internal static DevExpress.XtraTab.XtraTabControl CreateTabControl() => new DevExpress.XtraTab.XtraTabControl();
        internal static DevExpress.XtraTab.XtraTabPage CreateTabPage() => new DevExpress.XtraTab.XtraTabPage();
        internal static DevExpress.XtraEditors.CheckEdit CreateCheckEdit() => new DevExpress.XtraEditors.CheckEdit();
        internal static DevExpress.XtraEditors.GroupControl CreateGroupControl() => new DevExpress.XtraEditors.GroupControl();
        internal static DevExpress.XtraEditors.LabelControl CreateLabelControl() => new DevExpress.XtraEditors.LabelControl();
        internal static DevExpress.XtraEditors.ButtonEdit CreateButtonEdit() => new DevExpress.XtraEditors.ButtonEdit();
        internal static DevExpress.XtraEditors.TextEdit CreateTextEdit() => new DevExpress.XtraEditors.TextEdit();
        internal static Label CreateLabel() => new Label();
        internal static DevExpress.XtraEditors.SpinEdit CreateSpinEdit() => new DevExpress.XtraEditors.SpinEdit();
        internal static TextBox CreateTextBox() => new TextBox();
        internal static DevExpress.XtraEditors.HyperlinkLabelControl CreateHyperlinkLabel() => new DevExpress.XtraEditors.HyperlinkLabelControl();
        internal static DevExpress.LookAndFeel.DefaultLookAndFeel CreateDefaultLookAndFeel(System.ComponentModel.IContainer container) => new DevExpress.LookAndFeel.DefaultLookAndFeel(container);
        /// <summary>
        /// BeginInit by contract must be matched by EndInit on the same object before the control
        /// is used.
        /// </summary>
        internal static void BeginInitialize(System.ComponentModel.ISupportInitialize target) => target.BeginInit();
        /// <summary>
        /// SuspendLayout defers layout until a matching ResumeLayout, so many property changes
        /// cause a single layout pass.
        /// </summary>
        internal static void SuspendControlLayout(Control control) => control.SuspendLayout();
        internal static DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit GetPictureEditProperties(DevExpress.XtraEditors.PictureEdit pictureEdit) => pictureEdit.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit GetCheckEditProperties(DevExpress.XtraEditors.CheckEdit checkEdit) => checkEdit.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit GetButtonEditProperties(DevExpress.XtraEditors.ButtonEdit buttonEdit) => buttonEdit.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemTextEdit GetTextEditProperties(DevExpress.XtraEditors.TextEdit textEdit) => textEdit.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit GetSpinEditProperties(DevExpress.XtraEditors.SpinEdit spinEdit) => spinEdit.Properties;
        internal static void SuspendFormLayout(DevExpress.XtraEditors.XtraForm form) => form.SuspendLayout();
        internal static DevExpress.Utils.AppearanceObject GetAppearance(DevExpress.XtraEditors.XtraScrollableControl control) => control.Appearance;
        /// <summary>
        /// A DevExpress appearance applies BackColor only when its UseBackColor option is true,
        /// hence the separate SetUseBackColor wrapper.
        /// </summary>
        internal static void SetAppearanceBackColor(DevExpress.Utils.AppearanceObject appearance, Color color) => appearance.BackColor = color;
        internal static DevExpress.Utils.AppearanceOptions GetAppearanceOptions(DevExpress.Utils.AppearanceObject appearance) => appearance.Options;
        internal static void SetUseBackColor(DevExpress.Utils.AppearanceOptions options, bool value) => options.UseBackColor = value;
        internal static void SetPanelBorderStyle(DevExpress.XtraEditors.PanelControl panel, DevExpress.XtraEditors.Controls.BorderStyles borderStyle) => panel.BorderStyle = borderStyle;
        internal static Control.ControlCollection GetControls(Control control) => control.Controls;
        internal static void AddControl(Control.ControlCollection controls, Control control) => controls.Add(control);
        internal static void SetDock(Control control, DockStyle dock) => control.Dock = dock;
        internal static void SetLocation(Control control, Point location) => control.Location = location;
        internal static DevExpress.LookAndFeel.Helpers.ContainerUserLookAndFeel GetLookAndFeel(DevExpress.XtraEditors.XtraScrollableControl control) => control.LookAndFeel;
        internal static void SetLookAndFeelStyle(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, DevExpress.LookAndFeel.LookAndFeelStyle style) => lookAndFeel.Style = style;
        /// <summary>
        /// A look-and-feel style set on a control takes effect only once UseDefaultLookAndFeel is
        /// false, otherwise the application-wide default wins.
        /// </summary>
        internal static void SetUseDefaultLookAndFeel(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, bool value) => lookAndFeel.UseDefaultLookAndFeel = value;
        internal static void SetControlName(Control control, string name) => control.Name = name;
        internal static void SetControlSize(Control control, System.Drawing.Size size) => control.Size = size;
        internal static void SetTabIndex(Control control, int tabIndex) => control.TabIndex = tabIndex;
        internal static object GetResourceObject(System.Resources.ResourceManager resources, string name) => resources.GetObject(name);
        internal static void SetEditValue(DevExpress.XtraEditors.BaseEdit edit, object value) => edit.EditValue = value;
        internal static void SetRepositoryBorderStyle(DevExpress.XtraEditors.Repository.RepositoryItem item, DevExpress.XtraEditors.Controls.BorderStyles borderStyle) => item.BorderStyle = borderStyle;
        internal static void SetShowCameraMenuItem(DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit item, DevExpress.XtraEditors.Controls.CameraMenuItemVisibility visibility) => item.ShowCameraMenuItem = visibility;
        /// <summary>
        /// Handlers are attached with +=, so attaching the same one twice makes it run twice per
        /// click.
        /// </summary>
        internal static void AddClickHandler(Control control, EventHandler handler) => control.Click += handler;
        internal static void SetAnchor(Control control, AnchorStyles anchor) => control.Anchor = anchor;
        internal static void SetSelectedTabPage(DevExpress.XtraTab.XtraTabControl tabControl, DevExpress.XtraTab.XtraTabPage page) => tabControl.SelectedTabPage = page;
        internal static DevExpress.XtraTab.XtraTabPageCollection GetTabPages(DevExpress.XtraTab.XtraTabControl tabControl) => tabControl.TabPages;
        /// <summary>
        /// AddRange adds the tab pages in array order, which sets their order in the tab strip.
        /// </summary>
        internal static void AddTabPages(DevExpress.XtraTab.XtraTabPageCollection pages, DevExpress.XtraTab.XtraTabPage[] items) => pages.AddRange(items);
        internal static void AddSelectedPageChangedHandler(DevExpress.XtraTab.XtraTabControl tabControl, DevExpress.XtraTab.TabPageChangedEventHandler handler) => tabControl.SelectedPageChanged += handler;
        internal static void SetTabPageSize(DevExpress.XtraTab.XtraTabPage page, System.Drawing.Size size) => page.Size = size;
        /// <summary>
        /// Sets the text shown beside the check box through its repository item rather than on the
        /// editor itself.
        /// </summary>
        internal static void SetCheckCaption(DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit item, string caption) => item.Caption = caption;
    }
}
