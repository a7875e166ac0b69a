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
        /// Each static member below forwards exactly one library call with no checks or catching,
        /// so null arguments and library exceptions reach the caller unchanged. ToUpperText uses
        /// the current culture, so under a Turkish culture "i" becomes a dotted capital I, not "I".
        /// </summary>
        internal static string ToUpperText(string e) => e.ToUpper();
        /// <summary>
        /// String == is ordinal and case-sensitive, and two nulls compare equal without throwing.
        /// </summary>
        internal static bool TextEquals(string e, string s) => e == s;
        internal static DeployLX.Licensing.v5.LicenseValidationRequestInfo GetLicenseRequestInfo(string e, byte[] s) => EVLEVAN.Licensing.Requests.GetLicenseRequestInfo(e, s);
        internal static void SetDontShowForms(DeployLX.Licensing.v5.LicenseValidationRequestInfo e, bool s) => e.DontShowForms = s;
        internal static DeployLX.Licensing.v5.SecureLicense ValidateLicense(object e, Type s, DeployLX.Licensing.v5.LicenseValidationRequestInfo x) => DeployLX.Licensing.v5.SecureLicenseManager.Validate(e, s, x);
        internal static Type GetTypeFromHandle(RuntimeTypeHandle e) => Type.GetTypeFromHandle(e);
        internal static bool DeactivateLicense(DeployLX.Licensing.v5.SecureLicense e, object s, Type x, DeployLX.Licensing.v5.LicenseValidationRequestInfo @as) => DeployLX.Licensing.v5.SecureLicenseManager.Deactivate(e, s, x, @as);
        internal static DialogResult ShowMessageBox(string e) => MessageBox.Show(e);
        /// <summary>
        /// Throws NullReferenceException on null, unlike the Concat helpers.
        /// </summary>
        internal static string ObjectToString(object e) => e.ToString();
        /// <summary>
        /// + treats a null operand as empty: ConcatTwo(null, "x") gives "x".
        /// </summary>
        internal static string ConcatTwo(string e, string s) => e + s;
        internal static void ExitApplication() => Application.Exit();
        internal static DialogResult ShowMessageBox(string e, string s, MessageBoxButtons x, MessageBoxIcon @as) => MessageBox.Show(e, s, x, @as);
        internal static DeployLX.Licensing.v5.LicenseValidationRequestInfo CreateLicenseRequestInfo() => new DeployLX.Licensing.v5.LicenseValidationRequestInfo();
        internal static DeployLX.Licensing.v5.LimitCollection GetLicenseLimits(DeployLX.Licensing.v5.SecureLicense e) => e.Limits;
        internal static DeployLX.Licensing.v5.Limit FindLimitByType(DeployLX.Licensing.v5.LimitCollection e, Type s, bool x) => e.FindLimitByType(s, x);
        internal static string GetSerialNumber(DeployLX.Licensing.v5.SecureLicense e) => e.SerialNumber;
        internal static EVLEVAN.Licensing.SerialInfoData GetSerialInfoNoUser(string e) => EVLEVAN.Licensing.SerialInfo.GetSerialInfoNoUser(e);
        internal static string GetLicenseType(EVLEVAN.Licensing.SerialInfoData e) => e.LicenseType;
        internal static DateTime GetExpirationDate(EVLEVAN.Licensing.SerialInfoData e) => e.ExpirationDate;
        internal static bool IsTrialLicense(DeployLX.Licensing.v5.SecureLicense e) => e.IsTrial;
        /// <summary>
        /// Reads the validation records carried by a NoLicenseException.
        /// </summary>
        internal static DeployLX.Licensing.v5.ValidationRecordCollection GetValidationRecords(DeployLX.Licensing.v5.NoLicenseException e) => e.ValidationRecords;
        /// <summary>
        /// A null or empty search string makes Replace throw.
        /// </summary>
        internal static string ReplaceText(string e, string s, string x) => e.Replace(s, x);
        internal static string TrimText(string e) => e.Trim();
        internal static void SetControlText(Control e, string s) => e.Text = s;
        internal static string GetControlText(Control e) => e.Text;
        internal static bool TextDiffers(string e, string s) => e != s;
        internal static void SetControlVisible(Control e, bool s) => e.Visible = s;
        internal static OpenFileDialog CreateOpenFileDialog() => new OpenFileDialog();
        internal static void SetDialogFilter(FileDialog e, string s) => e.Filter = s;
        /// <summary>
        /// ShowDialog is modal, and a common dialog stays allocated until DisposeObject is called
        /// on it.
        /// </summary>
        internal static DialogResult ShowCommonDialog(CommonDialog e) => e.ShowDialog();
        internal static string GetDialogFileName(FileDialog e) => e.FileName;
        internal static void DisposeObject(IDisposable e) => e.Dispose();
        internal static bool DirectoryExists(string e) => Directory.Exists(e);
        internal static bool IsChecked(DevExpress.XtraEditors.CheckEdit e) => e.Checked;
        /// <summary>
        /// EnumerateFiles is lazy, so access errors appear during iteration, not here. A
        /// three-letter extension pattern also matches longer extensions: "*.csv" finds "a.csvx"
        /// too.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<string> EnumerateFiles(string e, string s) => Directory.EnumerateFiles(e, s);
        /// <summary>
        /// A non-generic enumerator starts before the first item: call MoveNextItem and get true
        /// before GetCurrent.
        /// </summary>
        internal static IEnumerator GetEnumeratorOf(IEnumerable e) => e.GetEnumerator();
        internal static object GetCurrent(IEnumerator e) => e.Current;
        /// <summary>
        /// No exception is thrown when the file is absent, but a missing folder in the path throws
        /// DirectoryNotFoundException.
        /// </summary>
        internal static void DeleteFile(string e) => File.Delete(e);
        internal static bool MoveNextItem(IEnumerator e) => e.MoveNext();
        /// <summary>
        /// On .NET Framework this starts through the shell, so a document path opens in its
        /// associated program. The result can be null when no new process is started.
        /// </summary>
        internal static Process StartProcess(string e) => Process.Start(e);
        internal static FolderBrowserDialog CreateFolderBrowserDialog() => new FolderBrowserDialog();
        internal static string GetSelectedPath(FolderBrowserDialog e) => e.SelectedPath;
        /// <summary>
        /// EndsWith(string) compares by the current culture, not ordinally.
        /// </summary>
        internal static bool TextEndsWith(string e, string s) => e.EndsWith(s);
        internal static bool FileExists(string e) => File.Exists(e);
        internal static CsvReader CreateCsvReader(string e) => new CsvReader(e);
        internal static bool ReadCsvHeaders(CsvReader e) => e.ReadHeaders();
        /// <summary>
        /// Returns false once no record remains.
        /// </summary>
        internal static bool ReadNextRecord(DataStreams.Common.ReaderBase e) => e.ReadRecord();
        internal static string GetCsvValue(CsvReader e, string s) => e[s];
        internal static void CloseReader(DataStreams.Common.ReaderBase e) => e.Close();
        /// <summary>
        /// A form shown with ShowDialog is not disposed on close, so it still needs disposing
        /// afterwards.
        /// </summary>
        internal static DialogResult ShowFormDialog(Form e) => e.ShowDialog();
        internal static DialogResult ShowMessageBox(string e, string s, MessageBoxButtons x, MessageBoxIcon @as, MessageBoxDefaultButton by) => MessageBox.Show(e, s, x, @as, by);
        internal static ActFramework CreateActFramework() => new ActFramework();
        internal static void LogOnAct(ActFramework e, string s, string x, string @as) => e.LogOn(s, x, @as);
        internal static string GetCurrentDatabase(ActFramework e) => e.CurrentDatabase;
        internal static void ShowControl(Control e) => e.Show();
        /// <summary>
        /// DoEvents runs queued window messages, including clicks, so a handler that calls it can
        /// be re-entered before it returns.
        /// </summary>
        internal static void ProcessEvents() => Application.DoEvents();
        internal static string GetApplicationPass(ActFramework e, string s, string x) => Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(e, s, x);
        internal static Keystroke.SQLFunctions.SQLFunctions CreateSqlFunctions(ActFramework e, string s, string x) => new Keystroke.SQLFunctions.SQLFunctions(e, s, x);
        internal static string ReindexDatabase(Keystroke.SQLFunctions.SQLFunctions e, string s) => e.ReindexDatabase(s);
        internal static void CloseSqlConnection(Keystroke.SQLFunctions.SQLFunctions e) => e.CloseSQLConnection();
        internal static void LogOffAct(ActFramework e) => e.LogOff();
        internal static void DisposeActFramework(ActFramework e) => e.Dispose();
        internal static void CloseForm(Form e) => e.Close();
        internal static void DisposeComponent(System.ComponentModel.Component e) => e.Dispose();
        /// <summary>
        /// Forces a full collection on the calling thread, which blocks until it finishes.
        /// </summary>
        internal static void CollectGarbage() => GC.Collect();
        internal static bool IsActLoggedOn(ActFramework e) => e.IsLoggedOn;
        internal static string GetExceptionMessage(Exception e) => e.Message;
        internal static decimal GetSpinValue(DevExpress.XtraEditors.SpinEdit e) => e.Value;
        internal static Type GetObjectType(object e) => e.GetType();
        internal static System.Reflection.Assembly GetTypeAssembly(Type e) => e.Assembly;
        /// <summary>
        /// Location is empty for an assembly loaded from bytes, and GetFileVersionInfo cannot use
        /// that.
        /// </summary>
        internal static string GetAssemblyLocation(System.Reflection.Assembly e) => e.Location;
        /// <summary>
        /// Throws FileNotFoundException if the path does not exist.
        /// </summary>
        internal static FileVersionInfo GetFileVersionInfo(string e) => FileVersionInfo.GetVersionInfo(e);
        internal static string GetProductName(FileVersionInfo e) => e.ProductName;
        internal static string GetNewLine() => Environment.NewLine;
        /// <summary>
        /// Throws FormatException when the format refers to an index beyond the arguments given,
        /// such as "{2}" here.
        /// </summary>
        internal static string FormatText(string e, object s, object x) => string.Format(e, s, x);
        internal static string GetComments(FileVersionInfo e) => e.Comments;
        internal static string GetProductVersion(FileVersionInfo e) => e.ProductVersion;
        internal static string ConcatThree(string e, string s, string x) => e + s + x;
        internal static void HideControl(Control e) => e.Hide();
        internal static void DisplayControl(Control e) => e.Show();
        /// <summary>
        /// PageVisible hides the tab page but keeps it in TabPages.
        /// </summary>
        internal static void SetPageVisible(DevExpress.XtraTab.XtraTabPage e, bool s) => e.PageVisible = s;
        internal static ContactManager GetContactManager(ActFramework e) => e.Contacts;
        internal static ContactFieldDescriptor[] GetContactFieldDescriptors(ContactManager e) => e.GetContactFieldDescriptors();
        internal static string GetFieldAlias(MutableEntityFieldDescriptor e) => e.Alias;
        internal static void ConcealControl(Control e) => e.Hide();
        internal static ContactFieldDescriptor GetContactFieldDescriptor(ContactManager e, string s, FieldNameType x) => e.GetContactFieldDescriptor(s, x);
        internal static StreamWriter CreateStreamWriter(string e) => new StreamWriter(e);
        internal static void WriteTextLine(TextWriter e, string s) => e.WriteLine(s);
        internal static string GetFieldTableName(Act.Framework.ComponentModel.DBFieldDescriptor e) => e.TableName;
        internal static string GetFieldColumnName(Act.Framework.ComponentModel.DBFieldDescriptor e) => e.ColumnName;
        internal static FieldDataType GetActFieldType(Act.Framework.ComponentModel.DBFieldDescriptor e) => e.ACTFieldType;
        /// <summary>
        /// string.Concat treats null elements as empty: { "a", null, "b" } gives "ab".
        /// </summary>
        internal static string ConcatAll(string[] e) => string.Concat(e);
        internal static void FlushWriter(TextWriter e) => e.Flush();
        internal static string FormatText(string e, object s) => string.Format(e, s);
        internal static DataTable ReadCsvToEnd(CsvReader e, bool s) => e.ReadToEnd(s);
        /// <summary>
        /// The record counter is a ulong, so narrowing it to int needs a range check.
        /// </summary>
        internal static ulong GetCurrentRecord(DataStreams.Common.ReaderBase e) => e.CurrentRecord;
        /// <summary>
        /// ToLower uses the current culture, with the same Turkish "I" caveat as ToUpperText.
        /// </summary>
        internal static string ToLowerText(string e) => e.ToLower();
        internal static Act.Framework.ComparisonFilterCriteria CreateComparisonCriteria(System.ComponentModel.PropertyDescriptor e, Act.Framework.ComparisonFilterCriteria.Operation s, object x) => new Act.Framework.ComparisonFilterCriteria(e, s, x);
        internal static ContactList GetFilteredContacts(ContactManager e, Act.Shared.Collections.SortCriteria[] s, IFilterCriteria[] x) => e.GetContacts(s, x);
        internal static Contact GetContactAt(ContactList e, int s) => e[s];
        internal static MutableEntity.FieldCollection GetEntityFields(MutableEntity e) => e.Fields;
        /// <summary>
        /// This only assigns the field through the indexer. UpdateEntity is the separate call that
        /// runs Update on the entity.
        /// </summary>
        internal static void SetFieldValue(MutableEntity.FieldCollection e, string s, FieldNameType x, object @as) => e[s, x] = @as;
        internal static void UpdateEntity(MutableEntity e) => e.Update();
        internal static string ConcatFour(string e, string s, string x, string @as) => e + s + x + @as;
        internal static void CloseWriter(TextWriter e) => e.Close();
        internal static EventLog CreateEventLog(string e) => new EventLog(e);
        internal static void SetEventLogSource(EventLog e, string s) => e.Source = s;
        /// <summary>
        /// The event ID must be within 0 to 65535, or ArgumentException is thrown. Writing under a
        /// source that is not registered tries to create it, which needs administrator rights.
        /// </summary>
        internal static void WriteEventLogEntry(EventLog e, string s, EventLogEntryType x, int @as) => e.WriteEntry(s, x, @as);
        internal static int GetTextLength(string e) => e.Length;
        internal static void SetControlEnabled(Control e, bool s) => e.Enabled = s;
        /// <summary>
        /// The extension keeps its dot and its case: "Book.XLSX" gives ".XLSX", which
        /// TextEquals(".xlsx") rejects because == is ordinal.
        /// </summary>
        internal static string GetFileExtension(string e) => Path.GetExtension(e);
        internal static DataStreams.Xls.XlsReader CreateXlsReader(string e) => new DataStreams.Xls.XlsReader(e);
        internal static DataStreams.Xlsx.XlsxReader CreateXlsxReader(string e) => new DataStreams.Xlsx.XlsxReader(e);
        internal static string ExecuteNonQuery(Keystroke.SQLFunctions.SQLFunctions e, string s) => e.ExecuteNonQuerySQLStatement(s);
        internal static PreferencesManager GetPreferencesManager(ActFramework e) => e.Preferences;
        internal static UserPreferencesDB GetUserPreferencesDB(PreferencesManager e) => e.UserPreferencesDB;
        internal static bool SetGlobalPreference(UserPreferencesDB e, string s, string x) => e.SetUpdateGlobalPreferences(s, x);
        internal static object GetDBPreference(UserPreferencesDB e, string s) => e.GetDBPreference(s);
        internal static Act.Framework.Activities.ActivityRecurDay GetRecurDay(ActivityRecurSpec e) => e.Day;
        internal static int GetDayAsInt(Act.Framework.Activities.ActivityRecurDay e) => e.DayAsInt;
        internal static Act.Framework.Activities.ActivityRecurModifier GetRecurModifier(ActivityRecurSpec e) => e.Modifier;
        internal static ArrayList CreateArrayList() => new ArrayList();
        internal static int GetRecurMonth(ActivityRecurSpec e) => e.Month;
        internal static string FormatText(string e, object[] s) => string.Format(e, s);
        internal static Act.Framework.Activities.ActivityRecurPeriod GetRecurPeriod(ActivityRecurSpec e) => e.Period;
        internal static int GetRecurFrequency(ActivityRecurSpec e) => e.Frequency;
        internal static int AddToArrayList(ArrayList e, object s) => e.Add(s);
        internal static string FormatText(string e, object s, object x, object @as) => string.Format(e, s, x, @as);
        /// <summary>
        /// Throws InvalidCastException if any element is not of the given type.
        /// </summary>
        internal static Array ArrayListToArray(ArrayList e, Type s) => e.ToArray(s);
        /// <summary>
        /// Throws ArgumentException when the value's type differs from the enum's underlying type.
        /// Combined flag values count as not defined.
        /// </summary>
        internal static bool IsEnumDefined(Type e, object s) => Enum.IsDefined(e, s);
        internal static DatabaseManager GetDatabaseManager(ActFramework e) => e.Database;
        /// <summary>
        /// Removing a handler that was never attached does nothing.
        /// </summary>
        internal static void RemoveAfterDatabaseLockHandler(DatabaseManager e, DatabaseLockHandler s) => e.AfterDatabaseLock -= s;
        /// <summary>
        /// Returns null for a root path such as @"C:\".
        /// </summary>
        internal static string GetDirectoryName(string e) => Path.GetDirectoryName(e);
        internal static CsvReader.UserSettings GetCsvSettings(CsvReader e) => e.Settings;
        internal static void SetCsvDelimiter(CsvReader.UserSettings e, char s) => e.Delimiter = s;
        internal static DataReturn GetSqlTable(Keystroke.SQLFunctions.SQLFunctions e, string s) => e.GetTable(s);
        internal static DataTable GetDataTable(DataReturn e) => e.DataTable;
        internal static CompanyManager GetCompanyManager(ActFramework e) => e.Companies;
        internal static CompanyList GetCompaniesByID(CompanyManager e, Act.Shared.Collections.SortCriteria[] s, Guid[] x) => e.GetCompaniesByID(s, x);
        internal static Company GetCompanyAt(CompanyList e, int s) => e[s];
        internal static void SetAccessType(MutableEntity e, AccessType s) => e.AccessType = s;
        internal static ContactList GetContactsByID(ContactManager e, Act.Shared.Collections.SortCriteria[] s, Guid[] x) => e.GetContactsByID(s, x);
        internal static GroupManager GetGroupManager(ActFramework e) => e.Groups;
        internal static GroupList GetGroupsByID(GroupManager e, Act.Shared.Collections.SortCriteria[] s, Guid[] x) => e.GetGroupsByID(s, x);
        internal static Group GetGroupAt(GroupList e, int s) => e[s];
        internal static OpportunityManager GetOpportunityManager(ActFramework e) => e.Opportunities;
        internal static OpportunityList GetOpportunitiesByID(OpportunityManager e, Act.Shared.Collections.SortCriteria[] s, Guid[] x) => e.GetOpportunitiesByID(s, x);
        internal static Opportunity GetOpportunityAt(OpportunityList e, int s) => e[s];
        internal static string GetTempPath() => Path.GetTempPath();
        /// <summary>
        /// With AllDirectories, one unreadable subfolder throws UnauthorizedAccessException and no
        /// list is returned for the whole tree.
        /// </summary>
        internal static string[] GetFilesRecursive(string e, string s, SearchOption x) => Directory.GetFiles(e, s, x);
        internal static FileInfo CreateFileInfo(string e) => new FileInfo(e);
        /// <summary>
        /// For a FileInfo, Delete on a file that is not there returns without error.
        /// </summary>
        internal static void DeleteFileSystemInfo(FileSystemInfo e) => e.Delete();
        internal static DevExpress.XtraTab.XtraTabPage GetChangedPage(DevExpress.XtraTab.TabPageChangedEventArgs e) => e.Page;
        internal static string GetControlName(Control e) => e.Name;
        internal static SaveFileDialog CreateSaveFileDialog() => new SaveFileDialog();
        internal static void BackupDatabase(ActFramework e, string s, string x, Act.Framework.SupplementalFiles.CompressionType @as, Act.Framework.SupplementalFiles.SupplementalFileManager.ProgressEventHandler by, DatabaseBackupType @do) => e.BackupDatabase(s, x, @as, by, @do);
        internal static ContactList GetAllContacts(ContactManager e, Act.Shared.Collections.SortCriteria[] s) => e.GetContacts(s);
        internal static IEnumerator GetDataListEnumerator(DataList e) => e.GetEnumerator();
        internal static Guid GetEntityID(Entity e) => e.ID;
        internal static object GetFieldValue(MutableEntity.FieldCollection e, string s, FieldNameType x) => e[s, x];
        internal static void SetInitialDirectory(FileDialog e, string s) => e.InitialDirectory = s;
        internal static void SetCsvSafetySwitch(CsvReader.UserSettings e, bool s) => e.SafetySwitch = s;
        internal static string[] GetCsvHeaders(CsvReader e) => e.Headers;
        internal static DataTable ReadCsvToEnd(CsvReader e) => e.ReadToEnd();
        internal static RichTextBox CreateRichTextBox() => new RichTextBox();
        /// <summary>
        /// File.Move throws IOException if the destination already exists, and it does not
        /// overwrite.
        /// </summary>
        internal static void MoveFile(string e, string s) => File.Move(e, s);
        internal static CsvWriter CreateCsvWriter(string e) => new CsvWriter(e);
        internal static void WriteCsvRecord(CsvWriter e, string[] s) => e.WriteRecord(s);
        internal static string[] GetRecordValues(DataStreams.Common.ReaderBase e) => e.Values;
        /// <summary>
        /// StartsWith(string) compares by the current culture, like TextEndsWith.
        /// </summary>
        internal static bool TextStartsWith(string e, string s) => e.StartsWith(s);
        internal static void SetRtf(RichTextBox e, string s) => e.Rtf = s;
        internal static void CloseCsvWriter(DataStreams.Common.WriterBase e) => e.Close();
        /// <summary>
        /// The pattern is a regular expression, so literal characters such as "." or "(" must be
        /// escaped.
        /// </summary>
        internal static string RegexReplace(string e, string s, string x) => System.Text.RegularExpressions.Regex.Replace(e, s, x);
        internal static string RegexReplace(string e, string s, string x, System.Text.RegularExpressions.RegexOptions @as) => System.Text.RegularExpressions.Regex.Replace(e, s, x, @as);
        internal static StringBuilder CreateStringBuilder(string e) => new StringBuilder(e);
        /// <summary>
        /// StringBuilder.Replace changes the builder in place and returns the same instance.
        /// </summary>
        internal static StringBuilder ReplaceInBuilder(StringBuilder e, string s, string x) => e.Replace(s, x);
        internal static Hashtable CreateHashtable() => new Hashtable();
        internal static string[] GetFiles(string e, string s) => Directory.GetFiles(e, s);
        internal static string GetFileName(string e) => Path.GetFileName(e);
        /// <summary>
        /// Empty pieces are kept unless RemoveEmptyEntries is passed: "a,,b" split on "," gives
        /// three items.
        /// </summary>
        internal static string[] SplitText(string e, string[] s, StringSplitOptions x) => e.Split(s, x);
        internal static StringBuilder CreateStringBuilder() => new StringBuilder();
        internal static StringBuilder AppendText(StringBuilder e, string s) => e.Append(s);
        /// <summary>
        /// Throws ArgumentOutOfRangeException when start plus length passes the end:
        /// SubstringOf("abc", 1, 3) throws.
        /// </summary>
        internal static string SubstringOf(string e, int s, int x) => e.Substring(s, x);
        /// <summary>
        /// Image.FromFile keeps the file locked until the returned Image is disposed, so the file
        /// cannot be moved or deleted before then.
        /// </summary>
        internal static Image LoadImage(string e) => Image.FromFile(e);
        internal static bool HashtableContainsKey(Hashtable e, object s) => e.ContainsKey(s);
        /// <summary>
        /// A Hashtable returns null for a missing key rather than throwing, so null cannot tell
        /// "absent" from "stored null".
        /// </summary>
        internal static object GetHashtableValue(Hashtable e, object s) => e[s];
        /// <summary>
        /// Adding or removing entries while this enumerator is in use makes the next MoveNext throw
        /// InvalidOperationException.
        /// </summary>
        internal static System.Collections.IDictionaryEnumerator GetHashtableEnumerator(Hashtable e) => e.GetEnumerator();
        internal static void ResetEnumerator(IEnumerator e) => e.Reset();
        internal static int GetHashtableCount(Hashtable e) => e.Count;
        internal static object GetEntryKey(System.Collections.IDictionaryEnumerator e) => e.Key;
        internal static object GetEntryValue(System.Collections.IDictionaryEnumerator e) => e.Value;
        internal static SqlCommand CreateSqlCommand() => new SqlCommand();
        internal static void SetCommandText(System.Data.Common.DbCommand e, string s) => e.CommandText = s;
        internal static SqlParameterCollection GetSqlParameters(SqlCommand e) => e.Parameters;
        /// <summary>
        /// AddWithValue infers the SQL type from the runtime value. A null value must be passed as
        /// DBNull.Value for the parameter to be sent.
        /// </summary>
        internal static SqlParameter AddParameterWithValue(SqlParameterCollection e, string s, object x) => e.AddWithValue(s, x);
        internal static string ExecuteNonQuery(Keystroke.SQLFunctions.SQLFunctions e, SqlCommand s) => e.ExecuteNonQuerySQLStatement(s);
        /// <summary>
        /// If the second path is rooted, the first is dropped: CombinePath(@"C:\a", @"D:\b") gives
        /// @"D:\b".
        /// </summary>
        internal static string CombinePath(string e, string s) => Path.Combine(e, s);
        internal static System.ComponentModel.Container CreateContainer() => new System.ComponentModel.Container();
        internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type e) => new System.ComponentModel.ComponentResourceManager(e);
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
        internal static DevExpress.LookAndFeel.DefaultLookAndFeel CreateDefaultLookAndFeel(System.ComponentModel.IContainer e) => new DevExpress.LookAndFeel.DefaultLookAndFeel(e);
        internal static void BeginInitialize(System.ComponentModel.ISupportInitialize e) => e.BeginInit();
        /// <summary>
        /// Layout stays suspended until ResumeLayout is called on the same control.
        /// </summary>
        internal static void SuspendControlLayout(Control e) => e.SuspendLayout();
        internal static DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit GetPictureEditProperties(DevExpress.XtraEditors.PictureEdit e) => e.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit GetCheckEditProperties(DevExpress.XtraEditors.CheckEdit e) => e.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit GetButtonEditProperties(DevExpress.XtraEditors.ButtonEdit e) => e.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemTextEdit GetTextEditProperties(DevExpress.XtraEditors.TextEdit e) => e.Properties;
        internal static DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit GetSpinEditProperties(DevExpress.XtraEditors.SpinEdit e) => e.Properties;
        internal static void SuspendFormLayout(DevExpress.XtraEditors.XtraForm e) => e.SuspendLayout();
        internal static DevExpress.Utils.AppearanceObject GetAppearance(DevExpress.XtraEditors.XtraScrollableControl e) => e.Appearance;
        internal static void SetAppearanceBackColor(DevExpress.Utils.AppearanceObject e, Color s) => e.BackColor = s;
        internal static DevExpress.Utils.AppearanceOptions GetAppearanceOptions(DevExpress.Utils.AppearanceObject e) => e.Options;
        /// <summary>
        /// DevExpress applies the appearance BackColor only while UseBackColor is true.
        /// </summary>
        internal static void SetUseBackColor(DevExpress.Utils.AppearanceOptions e, bool s) => e.UseBackColor = s;
        internal static void SetPanelBorderStyle(DevExpress.XtraEditors.PanelControl e, DevExpress.XtraEditors.Controls.BorderStyles s) => e.BorderStyle = s;
        internal static Control.ControlCollection GetControls(Control e) => e.Controls;
        internal static void AddControl(Control.ControlCollection e, Control s) => e.Add(s);
        internal static void SetDock(Control e, DockStyle s) => e.Dock = s;
        internal static void SetLocation(Control e, Point s) => e.Location = s;
        internal static DevExpress.LookAndFeel.Helpers.ContainerUserLookAndFeel GetLookAndFeel(DevExpress.XtraEditors.XtraScrollableControl e) => e.LookAndFeel;
        internal static void SetLookAndFeelStyle(DevExpress.LookAndFeel.UserLookAndFeel e, DevExpress.LookAndFeel.LookAndFeelStyle s) => e.Style = s;
        /// <summary>
        /// A Style set on the look-and-feel takes effect only while UseDefaultLookAndFeel is false.
        /// </summary>
        internal static void SetUseDefaultLookAndFeel(DevExpress.LookAndFeel.UserLookAndFeel e, bool s) => e.UseDefaultLookAndFeel = s;
        internal static void SetControlName(Control e, string s) => e.Name = s;
        internal static void SetControlSize(Control e, System.Drawing.Size s) => e.Size = s;
        internal static void SetTabIndex(Control e, int s) => e.TabIndex = s;
        internal static object GetResourceObject(System.Resources.ResourceManager e, string s) => e.GetObject(s);
        internal static void SetEditValue(DevExpress.XtraEditors.BaseEdit e, object s) => e.EditValue = s;
        internal static void SetRepositoryBorderStyle(DevExpress.XtraEditors.Repository.RepositoryItem e, DevExpress.XtraEditors.Controls.BorderStyles s) => e.BorderStyle = s;
        internal static void SetShowCameraMenuItem(DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit e, DevExpress.XtraEditors.Controls.CameraMenuItemVisibility s) => e.ShowCameraMenuItem = s;
        internal static void AddClickHandler(Control e, EventHandler s) => e.Click += s;
        internal static void SetAnchor(Control e, AnchorStyles s) => e.Anchor = s;
        internal static void SetSelectedTabPage(DevExpress.XtraTab.XtraTabControl e, DevExpress.XtraTab.XtraTabPage s) => e.SelectedTabPage = s;
        internal static DevExpress.XtraTab.XtraTabPageCollection GetTabPages(DevExpress.XtraTab.XtraTabControl e) => e.TabPages;
        internal static void AddTabPages(DevExpress.XtraTab.XtraTabPageCollection e, DevExpress.XtraTab.XtraTabPage[] s) => e.AddRange(s);
        internal static void AddSelectedPageChangedHandler(DevExpress.XtraTab.XtraTabControl e, DevExpress.XtraTab.TabPageChangedEventHandler s) => e.SelectedPageChanged += s;
        internal static void SetTabPageSize(DevExpress.XtraTab.XtraTabPage e, System.Drawing.Size s) => e.Size = s;
        internal static void SetCheckCaption(DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit e, string s) => e.Caption = s;
    }
}
