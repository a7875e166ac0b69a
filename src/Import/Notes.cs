/*
 * Imports notes from a comma-separated export into a database reached through ActFramework,
 * creating one framework note per CSV row. Import logs on, then loads old-to-new ID maps,
 * note-to-entity link maps, attachment data and paths from companion text files in the same
 * folder. For each row it builds the note's text, dates, users and linked contacts, companies,
 * groups and opportunities, then saves it. After a save it writes the old/new ID pair to
 * NOTES.TXT, and the new ID of rows flagged PRIVATE to PRIVATE_FIELDS.TXT. UpdateStatus creates
 * the progress form lazily, so the first status call must come before any progress-bar call.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.Notes;
using Act.Framework.Users;
using Act.Shared.Collections;
using DataStreams.Csv;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Culture;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Holds the state of one notes import: the framework session, the ID maps loaded at start, the
    /// stored credentials that CycleAct reuses, and the output writers.
    /// </summary>
    internal class Notes
    {
        /// <summary>
        /// Current framework session; CycleAct disposes and replaces it mid-import, and Import logs
        /// it off and disposes it at the end.
        /// </summary>
        private ActFramework ACTFM;

        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();

        /// <summary>
        /// Keyed by old user GUID, with new user GUIDs as values (cast to Guid when read); used for
        /// the manage, create and edit users.
        /// </summary>
        private Hashtable htUIDMap_USERS;
        /// <summary>
        /// Entity maps such as this one are passed to recordedData.GetGuids with the matching
        /// note-link map to get the new IDs a note links to.
        /// </summary>
        private Hashtable htUIDMap_CONTACTS;
        private Hashtable htUIDMap_COMPANIES;
        private Hashtable htUIDMap_GROUPS;
        private Hashtable htUIDMap_OPPS;
        /// <summary>
        /// Note-link maps like this one are keyed by old note GUID and loaded from
        /// NOTE_ID/ENTITY_ID columns; a note with no key here gets no links of that kind.
        /// </summary>
        private Hashtable htUIDMap_CONTACTSNOTES;
        private Hashtable htUIDMap_COMPANIESNOTES;
        private Hashtable htUIDMap_GROUPSNOTES;
        private Hashtable htUIDMap_OPPSNOTES;
        /// <summary>
        /// Keyed by old note GUID, with AttachmentData values passed to Attachments.AddAttachment.
        /// </summary>
        private Hashtable htAttachmentData;
        /// <summary>
        /// Looked up by the key "ATTACHMENTS" when an attachment is added.
        /// </summary>
        private Hashtable htPaths;
        /// <summary>
        /// Keyed by NoteTypeId; when IDs repeat, the first type returned by the framework wins.
        /// </summary>
        private Hashtable htNoteTypes;

        /// <summary>
        /// Fallback manage and create user for rows whose user GUID is not in htUIDMap_USERS.
        /// </summary>
        private User loggedOnUser;

        /// <summary>
        /// Created by the first UpdateStatus call and disposed at the end of a successful Import.
        /// </summary>
        private ProgressForm progForm;

        private Logger logger;

        /// <summary>
        /// DestDatabase, DestUsername and DestPassword are the credentials CycleAct logs on with;
        /// Import must set them before the row loop.
        /// </summary>
        private string DestDatabase;
        private string DestUsername;
        private string DestPassword;

        /// <summary>
        /// One control is reused for every RTF row: it is cleared, given the RTF, and its Text is
        /// read back as plain text.
        /// </summary>
        private RichTextBox richTextBox;
        private bool IsStripRTFHTML;

        /// <summary>
        /// Receives one NOT_ID column holding the new ID of each saved note whose PRIVATE column
        /// parses as true.
        /// </summary>
        private CsvWriter csvPrivate;

        /// <summary>
        /// Runs the whole import; isAuto suppresses the message box on logon failure, so unattended
        /// runs only log it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            GC.Collect();

            // CSVFileLocation is joined to file names by plain concatenation, so it must end with
            // a path separator, e.g. "C:\\Export\\" gives "C:\\Export\\dataBossLog.txt".
            logger = new Logger(importPackage.CSVFileLocation + "dataBossLog.txt");
            logger.OpenLog(true, false);
            csvPrivate = new CsvWriter(importPackage.CSVFileLocation + "PRIVATE_FIELDS.TXT");
            // Writes the header row before any IDs are appended during the loop.
            csvPrivate.WriteRecord(new string[] { "NOT_ID" });

            // A blank destination database or user name leaves the stored field as it was, while
            // the first logon below still uses the package values directly.
            if (importPackage.DestDatabase.Trim() != string.Empty)
            {
                DestDatabase = importPackage.DestDatabase;
            }

            if (importPackage.DestUsername.Trim() != string.Empty)
            {
                DestUsername = importPackage.DestUsername;
            }

            // The password is copied even when empty, since an empty password can still be valid
            // for logon.
            DestPassword = importPackage.DestPassword;

            richTextBox = new RichTextBox();

            IsStripRTFHTML = importPackage.IsStripRTFHTML;

            try
            {
                UpdateStatus(logger.WriteLogger("Logging onto Salesmate ..."));

                ACTFM = new ActFramework();
                // On failure the catch below reports it and returns before any ID map is loaded or
                // any note is read.
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Log on failed ..."));

                if (isAuto == false)
                {
                    MessageBox.Show("Log on failed:\r\n" + ex.Message, "Import", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return;
            }
            UpdateStatus(logger.WriteLogger("Log on successful ..."));

            loggedOnUser = ACTFM.CurrentUser;

            int intCounter;
            int intTotalCount;
            string[] schemaVersionParts;

            //Pull unique ID's

            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "ACT_USER_NUMBERS.TXT", "OLD_ID", "NEW_ID");
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + "ACT_CONT_NUMBERS.TXT", "OLD_ID", "NEW_ID");
            htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES, importPackage.CSVFileLocation + "ACT_COMP_NUMBERS.TXT", "OLD_ID", "NEW_ID");
            htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS, importPackage.CSVFileLocation + "ACT_GRP_NUMBERS.TXT", "OLD_ID", "NEW_ID");
            htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS, importPackage.CSVFileLocation + "ACT_OPP_NUMBERS.TXT", "OLD_ID", "NEW_ID");
            // These four calls load the note-link maps keyed by NOTE_ID; a later ContainsKey on
            // the old note GUID decides whether each kind of link is set.
            htUIDMap_CONTACTSNOTES = recordedData.GetMutableEntityUIDs(htUIDMap_CONTACTSNOTES, importPackage.CSVFileLocation + "ACT_CONTNOTES_NUMBERS.TXT", "NOTE_ID", "ENTITY_ID");
            htUIDMap_COMPANIESNOTES = recordedData.GetMutableEntityUIDs(htUIDMap_COMPANIESNOTES, importPackage.CSVFileLocation + "ACT_COMPN_NUMBERS.TXT", "NOTE_ID", "ENTITY_ID");
            htUIDMap_GROUPSNOTES = recordedData.GetMutableEntityUIDs(htUIDMap_GROUPSNOTES, importPackage.CSVFileLocation + "ACT_GRPN_NUMBERS.TXT", "NOTE_ID", "ENTITY_ID");
            htUIDMap_OPPSNOTES = recordedData.GetMutableEntityUIDs(htUIDMap_OPPSNOTES, importPackage.CSVFileLocation + "ACT_OPPN_NUMBERS.TXT", "NOTE_ID", "ENTITY_ID");
            htAttachmentData = recordedData.GetAttachmentData(htAttachmentData, importPackage.CSVFileLocation + "ACT_ATTACHMENT_DATA.TXT", "NOTE_ID");
            htPaths = recordedData.GetPaths(htPaths, importPackage.CSVFileLocation + "ACT_PATH_DATA.TXT");

            // Note types are indexed by ID; duplicates are skipped by the ContainsKey check below
            // rather than throwing from Hashtable.Add.
            NoteType[] arrNoteType = ACTFM.Notes.GetNoteTypes(true);
            htNoteTypes = new Hashtable();

            for (intCounter = 0; intCounter < arrNoteType.Length; intCounter++)
            {
                NoteType tmpNoteType = arrNoteType[intCounter];

                if (htNoteTypes.ContainsKey(tmpNoteType.NoteTypeId) == false)
                {
                    htNoteTypes.Add(tmpNoteType.NoteTypeId, tmpNoteType);
                }
            }

            //Populate Notes
            UpdateStatus(logger.WriteLogger("Populating Notes from CSV file ..."));
            string notesFile = string.Format("{0}{1}", importPackage.CSVFileLocation, "ACT_NOTES.TXT");
            intCounter = 0;
            progForm.SetProgressMinimum(intCounter);
            // The row count sets the progress maximum and appears as the total in each status
            // message.
            intTotalCount = CSVData.GetRowCount(notesFile);
            progForm.SetProgressMaximum(intTotalCount);

            // Chooses PLAIN_TEXT_BUFF over DOCUMENT as the note text source when stripping is off.
            bool blnEmbeddedKeywords = false;

            // Only the major part of the schema version is compared. For "22.1.0", the first part is
            // "22", so note text comes from PLAIN_TEXT_BUFF instead of DOCUMENT.
            schemaVersionParts = ACTFM.ActDatabase.SchemaVersion.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

            // A major version below 22, e.g. "21.3", leaves the flag false, so DOCUMENT is used as
            // is.
            if (parser.GetIntValue(schemaVersionParts[0]) >= 22)
            {
                //Client is version 22 or greater
                blnEmbeddedKeywords = true;
            }

            string Seed = SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);

            // Used only for the IsMatchID lookup below, built with the session and Seed obtained
            // above.
            SQLFunctions objSQLFunctions = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, Seed);

            HtmlUtilities objHtmlUtilities = new HtmlUtilities();

            Act.Framework.Notes.Note objNote = null;

            // NOTES.TXT maps each old note GUID to the new note ID; the header goes first, then
            // one line per saved note.
            using (CsvWriter csvNotes = new CsvWriter(importPackage.CSVFileLocation + "NOTES.TXT"))
            {
                csvNotes.WriteRecord(new[] { "OLD_ID", "NEW_ID" });

                using (CsvReader csv = new CsvReader(notesFile))
                {
                    // Comma delimiter and double-quote qualifier, matching how the notes file is
                    // read by column name below.
                    csv.Settings.Delimiter = Delimiter.GetDelimiter("Comma");

                    TextQualifierData objTextQualifierData = TextQualifier.GetTextQualifer("Double Quote");

                    csv.Settings.TextQualifier = objTextQualifierData.TextQualifier;
                    csv.Settings.UseTextQualifier = objTextQualifierData.UseTextQualifier;
                    csv.Settings.SafetySwitch = false;

                    // Reading headers first lets each column be fetched by name, such as
                    // csv["NOT_GUID"].
                    _ = csv.ReadHeaders();

                    while (csv.ReadRecord())
                    {
                        // The counter is passed before it is incremented, so the first row reports
                        // 0 and leaves intCounter at 1.
                        progForm.UpdateProgressBar(intCounter++, false);

                        if (importPackage.IsSkipRecords)
                        {
                            // The check uses the incremented counter, so with SkipRecordsCount 3
                            // rows 1 and 2 are skipped and row 3 is imported.
                            if (intCounter < importPackage.SkipRecordsCount)
                            {
                                continue;
                            }
                        }

                        UpdateStatus(string.Format("Working on Note {0} of {1} ...", intCounter, intTotalCount));

                        // Every 500 imported rows, pending window messages are processed so the
                        // progress form can repaint.
                        if (intCounter % 500 == 0)
                        {
                            Application.DoEvents();
                        }

                        if (intCounter % 1000 == 0)
                        {
                            // Every 1000 imported rows the session is renewed; skipped rows
                            // continue earlier and never reach this check.
                            CycleAct();
                        }

                        Guid objOldNoteGuid = parser.GetGuidFromObject(csv["NOT_GUID"]);

                        // With IsMatchID set, a row is skipped when a note already has the old
                        // GUID as its ID; a null table or zero rows lets the import go on.
                        if (importPackage.IsMatchID)
                        {
                            DataTable objDataTable = objSQLFunctions.GetTable("SELECT NOTEID FROM TBL_NOTE WHERE NOTEID = '" + objOldNoteGuid.ToString() + "'").DataTable;

                            if (objDataTable != null)
                            {
                                if (objDataTable.Rows.Count > 0)
                                {
                                    continue;
                                }
                            }
                        }

                        objNote = ACTFM.Notes.CreateNote();

                        // Stripping takes priority over the schema version. Text starting with
                        // "{\\rtf" is parsed as RTF, and anything else goes through
                        // ConvertToPlainText.
                        if (IsStripRTFHTML)
                        {
                            string strRTFText = csv["DOCUMENT"];
                            if (strRTFText.StartsWith("{\\rtf"))
                            {
                                richTextBox.Clear();
                                richTextBox.Rtf = strRTFText;
                                objNote.NoteText = richTextBox.Text;
                            }
                            else
                            {
                                objNote.NoteText = objHtmlUtilities.ConvertToPlainText(strRTFText);
                            }
                        }
                        else if (blnEmbeddedKeywords)
                        {
                            objNote.NoteText = objHtmlUtilities.ConvertToPlainText(csv["PLAIN_TEXT_BUFF"]);
                        }
                        else
                        {
                            objNote.NoteText = csv["DOCUMENT"];
                        }

                        // Every note is saved as public; privacy is carried only through
                        // PRIVATE_FIELDS.TXT.
                        objNote.IsPrivate = false;

                        DateTimeCustom objDisplayDate = parser.GetDateValue(csv["DISPLAY_DATE"]);
                        // An unparsable display date leaves DisplayDate at whatever the new note
                        // already holds.
                        if (!objDisplayDate.IsError)
                        {
                            objNote.DisplayDate = TimeZoneData.GetTimeZoneOffset(objDisplayDate.DateTimeValue);
                        }

                        Guid objOldManageUserGuid = parser.GetGuidFromObject(csv["USER_GUID"]);
                        // A missing or unmapped manage user falls back to the logged-on user; the
                        // create user below works the same way.
                        if (htUIDMap_USERS.ContainsKey(objOldManageUserGuid) == true)
                        {
                            objNote.ManageUserID = (Guid)htUIDMap_USERS[objOldManageUserGuid];
                        }
                        else
                        {
                            objNote.ManageUserID = loggedOnUser.ID;
                        }

                        Guid objOldCreateUserGuid = parser.GetGuidFromObject(csv["CREATE_USER_GUID"]);
                        if (htUIDMap_USERS.ContainsKey(objOldCreateUserGuid) == true)
                        {
                            objNote.CreateUserID = (Guid)htUIDMap_USERS[objOldCreateUserGuid];
                        }
                        else
                        {
                            objNote.CreateUserID = loggedOnUser.ID;
                        }

                        if (csv["EDIT_USER_GUID"] != "")
                        {
                            // The edit user is written to a field named editUserID through
                            // reflection. It is set only when the column is non-empty, the field
                            // exists and the old GUID is mapped; otherwise it is left alone.
                            FieldInfo objFieldInfo = objNote.GetType().GetField("editUserID", BindingFlags.Instance |
                                                                                              BindingFlags.Public |
                                                                                              BindingFlags.NonPublic);
                            if (objFieldInfo != null)
                            {
                                Guid objOldEditUserGuid = parser.GetGuidFromObject(csv["EDIT_USER_GUID"]);
                                if (htUIDMap_USERS.ContainsKey(objOldEditUserGuid) == true)
                                {
                                    objFieldInfo.SetValue(objNote, (Guid)htUIDMap_USERS[objOldEditUserGuid]);
                                }
                            }
                        }

                        // Set Dates, Creates and edits.
                        ISupportDataExchangeEntity objDataExchangeEntity = objNote;

                        // Create and edit dates go through ISupportDataExchangeEntity, and each is
                        // set only when its column parses without error.
                        DateTimeCustom objCreateDate = parser.GetDateValue(csv["CREATE_DATE"]);
                        if (!objCreateDate.IsError)
                        {
                            objDataExchangeEntity.SetCreateDate(TimeZoneData.GetTimeZoneOffset(objCreateDate.DateTimeValue));
                        }

                        DateTimeCustom objEditDate = parser.GetDateValue(csv["EDIT_DATE"]);
                        if (!objEditDate.IsError)
                        {
                            objDataExchangeEntity.SetEditDate(TimeZoneData.GetTimeZoneOffset(objEditDate.DateTimeValue));
                        }

                        //Contact Note
                        if (htUIDMap_CONTACTSNOTES.ContainsKey(objOldNoteGuid) == true)
                        {
                            // Links are assigned only when GetGuids returns at least one ID, so a
                            // note whose linked records were never mapped keeps an empty list; the
                            // same holds for companies, groups and opportunities.
                            Guid[] arrContactIDs = recordedData.GetGuids(htUIDMap_CONTACTS, htUIDMap_CONTACTSNOTES, objOldNoteGuid);
                            if (arrContactIDs.Length != 0)
                            {
                                objNote.ContactList = ACTFM.Contacts.GetContactsByID((SortCriteria[])null, arrContactIDs);
                            }
                        }

                        //Company Note
                        if (htUIDMap_COMPANIESNOTES.ContainsKey(objOldNoteGuid) == true)
                        {
                            Guid[] arrCompanyIDs = recordedData.GetGuids(htUIDMap_COMPANIES, htUIDMap_COMPANIESNOTES, objOldNoteGuid);
                            if (arrCompanyIDs.Length != 0)
                            {
                                objNote.CompanyList = ACTFM.Companies.GetCompaniesByID((SortCriteria[])null, arrCompanyIDs);
                            }
                        }

                        //Group Note
                        if (htUIDMap_GROUPSNOTES.ContainsKey(objOldNoteGuid) == true)
                        {
                            Guid[] arrGroupIDs = recordedData.GetGuids(htUIDMap_GROUPS, htUIDMap_GROUPSNOTES, objOldNoteGuid);
                            if (arrGroupIDs.Length != 0)
                            {
                                objNote.GroupList = ACTFM.Groups.GetGroupsByID((SortCriteria[])null, arrGroupIDs);
                            }
                        }

                        //Opportunities Note
                        if (htUIDMap_OPPSNOTES.ContainsKey(objOldNoteGuid) == true)
                        {
                            Guid[] arrOppIDs = recordedData.GetGuids(htUIDMap_OPPS, htUIDMap_OPPSNOTES, objOldNoteGuid);
                            if (arrOppIDs.Length != 0)
                            {
                                objNote.OpportunityList = ACTFM.Opportunities.GetOpportunitiesByID((SortCriteria[])null, arrOppIDs);
                            }
                        }

                        // Attachment failures, including a missing "ATTACHMENTS" path entry, are
                        // caught and logged, and the note is still saved without the attachment.
                        if (htAttachmentData.ContainsKey(objOldNoteGuid))
                        {
                            try
                            {
                                string strAttachResult = Attachments.AddAttachment(ACTFM, (AttachmentData)htAttachmentData[objOldNoteGuid], objNote, htPaths["ATTACHMENTS"].ToString(), importPackage.CSVFileLocation + "Attachments\\");

                                // A non-empty result string from AddAttachment is logged against
                                // the old note GUID.
                                if (strAttachResult != "")
                                {
                                    logger.WriteLogger(string.Format("Note {0}: {1}", objOldNoteGuid, strAttachResult));
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.WriteLogger(string.Format("Note {0}: attachment could not be added: {1}", objOldNoteGuid, ex.ToString()));
                            }
                        }

                        // If Update throws, the error is logged and neither output file gets a
                        // line for this row.
                        try
                        {
                            objNote.Update();

                            // The new ID is recorded for private rows only after Update returns
                            // without throwing.
                            if (parser.GetBoolValue(csv["PRIVATE"]) == true)
                            {
                                csvPrivate.WriteRecord(new string[] { objNote.ID.ToString() });
                            }

                            if (objNote != null)
                            {
                                // Rows whose old GUID is Guid.Empty are saved but get no mapping
                                // line.
                                if (objOldNoteGuid != Guid.Empty)
                                {
                                    csvNotes.WriteRecord(new[] { objOldNoteGuid.ToString(), objNote.ID.ToString() });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.WriteLogger(string.Format("Note {0} could not be saved: {1}", objOldNoteGuid, ex.Message));
                        }

                        // The text and the reference are cleared before the next row, so each row
                        // starts from a new note.
                        objNote.NoteText = null;
                        objNote = null;
                    }

                    csv.Close();
                }

                csvNotes.Close();
            }

            // The private-ID writer is closed only on the path that reaches the end of the loop.
            csvPrivate.Close();
            csvPrivate = null;

            // Logs off and disposes whatever session is current, which may be one created by
            // CycleAct.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();

            UpdateStatus(logger.WriteLogger("Notes import complete ..."));
            logger.CloseLog();

            // The form is disposed only if a status update created it.
            if (progForm != null)
            {
                progForm.Dispose();
            }

            return;
        }

        /// <summary>
        /// Logs off and disposes the current session, then logs on again with the stored
        /// DestDatabase, DestUsername and DestPassword. Exceptions from LogOn are not caught here,
        /// so they leave Import through the row loop.
        /// </summary>
        private void CycleAct()
        {
            ACTFM.LogOff();

            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
            ACTFM = new ActFramework();

            ACTFM.LogOn(DestDatabase, DestUsername, DestPassword);
        }

        /// <summary>
        /// Creates and shows the progress form on first use, ignoring any error from Show. It then
        /// sets the status text, so later progress calls find a form in place.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new ProgressForm();

                try
                {
                    progForm.Show();
                    Application.DoEvents();
                }
                catch
                {
                }
            }
            progForm.UpdateStatusText(msgIn);
        }
    }
}
