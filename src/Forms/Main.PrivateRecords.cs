/*
 * Turns private Act records public from exported CSV files, reindexes a chosen database, and
 * manages the temporary CSV files on disk. ProcessPrivateRecords logs on with the destination
 * fields, builds one SQL connection, then reads up to seven CSV files from the temp location in a
 * fixed order. Companies, contacts, groups and opportunities are changed through the framework,
 * while activities, histories and notes are changed through SQL commands. The reindex button asks
 * for a .pad file and credentials, then reindexes through the shared ACTFM field. DeleteTempFiles
 * and SetTempFileLabel scan the same directory with the same pattern, so the label counts exactly
 * what deletion targets.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using HtmlAgilityPack;

#region Act Usings
using Act.Framework;
using Act.Framework.Attributes;
using Act.Framework.Collections;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Keystroke.SQLFunctions;
using DataStreams.Csv;
#endregion //end: Act Usings

using Framework = Act.Framework;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : DevExpress.XtraEditors.XtraForm
    {
        #region Private Record Processor
        /// <summary>
        /// Runs in three phases: log on and derive the SQL password, rewrite each exported file's
        /// flagged records, then tear down the progress form and the framework session.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessPrivateRecords ( ) {
            //Process Private Data
            ProgressForm progress = new ProgressForm();
            progress.UpdateStatusText ( DXMSG_PrivateRecordCheck );

            #region Setup for SSIS
            // Showing the form and pumping messages lets the progress window paint before the
            // blocking logon starts.
            progress.Show();
            Application.DoEvents();
            #endregion //: Setup for SSIS

            #region Sets DB
            // A logon failure is written to the event log and shown to the user, and the progress
            // form is closed so no window stays open after the early return.
            ActFramework actfm = new ActFramework();
            try {
                actfm.LogOn(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
            } catch (Exception e) {
                WriteEvent ( GetExceptionMessage ( e ), System.Diagnostics.EventLogEntryType.Error, 0 );
                ShowMessageBox ( DXMSG_DatabaseErrMsg );
                progress.Close();
                return;
            }
            // The password comes from the logged-on session plus AppInfo.Seed and AppInfo.Shared,
            // so it can only be derived after LogOn succeeds; it is needed to open the SQL
            // connection below.
            String enString = GetApplicationPass(actfm, AppInfo.Seed, AppInfo.Shared);
            #endregion //: Sets DB

            #region Private Record Files
            // One SQL connection is created before the loop and reused for every activity, history
            // and note update across all files.
            Keystroke.SQLFunctions.SQLFunctions sqlFunctions = CreateSqlFunctions(actfm, GetCurrentDatabase(actfm), enString);
            // The index fixes the processing order: activities, companies, contacts, groups,
            // histories, notes, opportunities; each index sets both the file name and its status
            // text.
            for (int fileIndex = 0; fileIndex < 7; fileIndex++) {
                String fileName = "";
                switch (fileIndex) {
                    case 0:
                        fileName = PrivateRecordFiles.Activities;
                        progress.UpdateStatusText(DXMSG_Activities);
                        break;
                    case 1:
                        fileName = PrivateRecordFiles.Companies;
                        progress.UpdateStatusText(DXMSG_Companies);
                        break;
                    case 2:
                        fileName = PrivateRecordFiles.Contacts;
                        progress.UpdateStatusText(DXMSG_Contacts);
                        break;
                    case 3:
                        fileName = PrivateRecordFiles.Groups;
                        progress.UpdateStatusText(DXMSG_Groups);
                        break;
                    case 4:
                        fileName = PrivateRecordFiles.Histories;
                        progress.UpdateStatusText(DXMSG_Histories);
                        break;
                    case 5:
                        fileName = PrivateRecordFiles.Notes;
                        progress.UpdateStatusText(DXMSG_Notes);
                        break;
                    case 6:
                        fileName = PrivateRecordFiles.Opportunities;
                        progress.UpdateStatusText(DXMSG_Opportunities);
                        break;
                }
                // Pumps messages so the new status text shows before the file is read.
                Application.DoEvents();

                // The file path combines the temp location shown on the button with the file name;
                // a missing file is skipped, so any subset of the seven exports can be processed.
                String filePath = String.Format(PrivateRecordFiles.PathFormat, buttonCSVTempLocation.Text, fileName);
                if (!File.Exists(filePath))
                    continue;

                CsvReader reader = new CsvReader(filePath);
                // Headers must be read first so Values can be indexed by the IdColumn and
                // PrivateColumn names.
                reader.ReadHeaders();
                int recordCount = 0;
                while (reader.ReadRecord()) {
                    recordCount++;
                    // The bar updates on every record, but messages are pumped only every 500th
                    // record; a 1200-row file pumps at rows 500 and 1000.
                    progress.UpdateProgressBar(recordCount, false);
                    if (recordCount % 500 == 0)
                        Application.DoEvents();

                    // The id is upper-cased before comparison, so the null marker matches whatever
                    // letter case the export used.
                    if (reader.Values[PrivateRecordFiles.IdColumn].ToString().ToUpper() == PrivateRecordFiles.NullValue)
                        continue;
                    // Only rows with something in the private column go on; an empty value means
                    // the record needs no change.
                    if (reader.Values[PrivateRecordFiles.PrivateColumn].ToString() == "")
                        continue;

                    Guid recordId = parser.GetGuidFromObject(reader.Values[PrivateRecordFiles.IdColumn]);
                    // Switching on the string works because the PrivateRecordFiles names are
                    // constants; each case handles just the file currently open.
                    switch (fileName) {
                        #region Companies
                        case PrivateRecordFiles.Companies:
                            // The lookup asks for a single id; a null or empty result means the
                            // record no longer exists and the row is skipped without error.
                            CompanyList privateCompanyList = actfm.Companies.GetCompaniesByID(null, new Guid[] { recordId });
                            if (privateCompanyList != null && privateCompanyList.Count != 0) {
                                // Setting AccessType alone changes only the in-memory entity;
                                // Update is what writes the public flag back to the database.
                                privateCompanyList[0].AccessType = AccessType.Public;
                                privateCompanyList[0].Update();
                            }
                            break;
                        #endregion //end: Companies

                        #region Contacts
                        case PrivateRecordFiles.Contacts:
                            ContactList privateContactList = actfm.Contacts.GetContactsByID(null, new Guid[] { recordId });
                            if (privateContactList != null && privateContactList.Count != 0) {
                                privateContactList[0].AccessType = AccessType.Public;
                                privateContactList[0].Update();
                            }
                            break;
                        #endregion //end: Contacts

                        #region Groups
                        case PrivateRecordFiles.Groups:
                            GroupList privateGroupList = actfm.Groups.GetGroupsByID(null, new Guid[] { recordId });
                            if (privateGroupList != null && privateGroupList.Count != 0) {
                                privateGroupList[0].AccessType = AccessType.Public;
                                privateGroupList[0].Update();
                            }
                            break;
                        #endregion //end: Groups

                        #region Opportunities
                        case PrivateRecordFiles.Opportunities:
                            OpportunityList privateOpportunityList = actfm.Opportunities.GetOpportunitiesByID(null, new Guid[] { recordId });
                            if (privateOpportunityList != null && privateOpportunityList.Count != 0) {
                                privateOpportunityList[0].AccessType = AccessType.Public;
                                privateOpportunityList[0].Update();
                            }
                            break;
                        #endregion //end: Opportunities

                        #region SQL Records
                        case PrivateRecordFiles.Activities:
                            // The record id is a parameter of the SQL command for the activity,
                            // history and note updates, which all use the same connection created
                            // before the loop.
                            ExecuteNonQuery(sqlFunctions, PrivateRecordFiles.Command(PrivateRecordFiles.ActivitiesSql, recordId));
                            break;
                        case PrivateRecordFiles.Histories:
                            ExecuteNonQuery(sqlFunctions, PrivateRecordFiles.Command(PrivateRecordFiles.HistoriesSql, recordId));
                            break;
                        case PrivateRecordFiles.Notes:
                            ExecuteNonQuery(sqlFunctions, PrivateRecordFiles.Command(PrivateRecordFiles.NotesSql, recordId));
                            break;
                        #endregion //end: SQL Records
                    }
                }
                // Each reader is closed before the next file is opened, so at most one CSV file is
                // open at a time.
                reader.Close();
            }
            #endregion //end: Private Record Files

            #region Teardown from SSIS processing
            // The progress form goes first, then the session is logged off before it is disposed.
            progress.Close();
            progress.Dispose();
            progress = null;
            actfm.LogOff();
            actfm.Dispose();
            actfm = null;
            GC.Collect();
            #endregion //: Teardown from SSIS processing

        }
        #endregion //end: Private Record Processor
        /// <summary>
        /// Asks for a .pad file and credentials, logs on through the ACTFM field, runs the reindex
        /// with a progress form shown, and reports the returned text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonReindexDatabase_Click(object sender, EventArgs e) {
            #region Fields
            String sdPath = null;
            String sdUser = null;
            String sdPass = null;
            String enString = null;
            #endregion

            #region Login for Processing
            OpenFileDialog open = new OpenFileDialog();
            {
                open.Filter = "SQL ACT! Databases (*.pad)|*.pad";
                // Cancelling the file dialog ends the click before any logon.
                if ( open.ShowDialog() == DialogResult.Cancel ) return;
                sdPath = open.FileName;
            }
            open.Dispose();
            LoginForm login = new LoginForm();
            // Cancelling the login form also ends the click with nothing done.
            if ( login.ShowDialog ( ) == DialogResult.Cancel ) return;
            sdUser = login.Username;
            sdPass = login.Password;
            #endregion

            #region Datastream for Processing
            // The session is stored in the form's ACTFM field rather than a local, so it remains
            // reachable until the cleanup below sets the field to null.
            ACTFM = new ActFramework();
            try {
                ACTFM.LogOn(sdPath, sdUser, sdPass); 
            } catch ( Exception ) {
                MessageBox.Show(DXMSG_DatabaseErrMsg,
                AppInfo.FullAppName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
                return;
            }
            ProgressForm progress = new ProgressForm();
            // The status line appends the current database name to the indexing message.
            progress.UpdateStatusText( DXMSG_IndexingDatabase +
                GetCurrentDatabase(ACTFM) );
            progress.Show ( );
            Application.DoEvents ( );
            // The password is derived only after a successful logon, because it is built from the
            // active session.
            enString = GetApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
            #endregion

            #region Reindex Processing
            Keystroke.SQLFunctions.SQLFunctions function = CreateSqlFunctions ( ACTFM, GetCurrentDatabase(ACTFM), enString );
            // ReindexDatabase returns the text shown to the user at the end.
            String reindexResults = ReindexDatabase (function, GetCurrentDatabase(ACTFM) );
            // The SQL connection is closed before the framework session logs off.
            CloseSqlConnection (function);
            #endregion

            #region Cleanup
            ACTFM.LogOff ( );
            ACTFM.Dispose ( );

            ACTFM = null;
            GC.Collect(); 
            #endregion

            #region Post Reindexing Cleaning
            progress.Close ( );
            progress.Dispose ( );
            #endregion

            #region Notify User
            // The results appear only after the progress form is closed and disposed.
            MessageBox.Show(reindexResults,
            AppInfo.FullAppName,
            MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk);
            #endregion
        }
        private void buttonDeleteTempFiles_Click(object sender, EventArgs e) {
            DeleteTempFiles();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeleteTempFiles ( ) {
            //Delete the temp files
            string[] tfiles = Directory.GetFiles(Database.CSVTempDirectory,
                Database.CSVWildCardExtension, SearchOption.AllDirectories);
            // Each file is deleted on its own; a file that throws, for example because it is
            // locked, is skipped so the remaining files are still attempted.
            for (int i = 0; i < tfiles.Length; i++) {
                string filePath = tfiles[i];
                try {
                    new FileInfo(filePath).Delete();
                } catch (Exception) {
                    continue;
                }
            }
            // Refreshing the label afterwards shows how many files survived deletion.
            SetTempFileLabel();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void xtraTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            String name = e.Page.Name;
            // The label is refreshed only when the newly selected page contains it, so the count
            // is current whenever that page is opened.
            if ( e.Page.Contains(labelTempFileData) ) 
            { /*indication to reset the temp file panels*/
                SetTempFileLabel();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTempFileLabel ( ) {
            //Configure control
            try {
                //Get the temporary File count
                string path = Database.CSVTempDirectory;
                // The search uses the same directory, pattern and recursion as DeleteTempFiles;
                // with three matching files the label reads "Files to be Deleted: 3" with the path
                // on the next line.
                string[] fileNames = Directory.GetFiles(path, Database.CSVWildCardExtension, SearchOption.AllDirectories);
                //Set the label
                labelTempFileData.Text =
                    String.Format("Files to be Deleted: {0}\n{1}",
                    fileNames.Length, path);
            } catch (Exception ex) {   
                // Any failure, such as a missing temp directory making GetFiles throw, is shown in
                // a message box instead of propagating out of the event handler.
                ShowMessageBox (GetExceptionMessage(ex));
            }
        }
        private void buttonBackupDatabase_Click ( object sender, EventArgs e ) {
            // Starts a backup with all three string arguments empty.
            BackupDatabase(string.Empty, string.Empty, string.Empty);
        }
    }
}
