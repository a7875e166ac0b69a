/*
 * Imports secondary contacts from a CSV export into an ACT database, attaching each one to the
 * primary contact it was linked to in the old system. Import logs on, then loads three old-to-new
 * ID maps from CSV files in the package folder: users, contacts, and secondary-to-contact links.
 * It then walks secondaryContacts.csv one row at a time. Each row goes from secondary ID to old
 * contact ID to new contact ID, and the secondary contact is created under that contact.
 * UpdateStatus lazily creates the shared progress form that Import reports through, and Import
 * disposes it at the end.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using EVLEVAN.DataBoss.Packages;
using DataStreams.Csv;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Holds per-run state in fields, so one instance runs one import at a time; Import sets up and
    /// tears down the connection and form on each call.
    /// </summary>
    class SecondaryContacts
    {
        Parser parser = new Parser();
        RecordedData recordedData = new RecordedData();
        Act.Framework.ActFramework ACTFM;
        /// <summary>
        /// Maps old user GUIDs to new ones, read from userTranslationFile.csv and used only to
        /// carry record ownership over.
        /// </summary>
        Hashtable htUIDMap_USERS;
        /// <summary>
        /// Maps old contact GUIDs to new primary contact GUIDs, read from
        /// contactsTranslationFile.csv.
        /// </summary>
        Hashtable htUIDMap_CONTACTS;
        /// <summary>
        /// Created on the first UpdateStatus call rather than here.
        /// </summary>
        EVLEVAN.DataBoss.Forms.ProgressForm progForm;
        Log.Logger logger;
        /// <summary>
        /// Sets isAuto for unattended runs, so connection errors go only to the log and the status
        /// text, with no message box.
        /// </summary>
        internal void Import(Packages.ImportPackage importPackage, bool isAuto)
        {
            logger = new Log.Logger(importPackage.CSVFileLocation +  @"\" +  "_SecondaryContacts_log.log");
            logger.OpenLog(true, false);

            // A database or username that is empty or only whitespace ends the run before any
            // connection is tried.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty)return;

            try{
                // This first UpdateStatus call also creates the progress form, so progForm exists
                // by the time its range is set below.
                UpdateStatus(logger.WriteLogger("1. Open ACT database connection"));

                ACTFM = new Act.Framework.ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }catch (Exception ex){
                UpdateStatus(logger.WriteLogger("An error occurred while trying open ACT database connection"));
                if (!isAuto)
                    MessageBox.Show("An error occurred while trying open ACT database connection\n\n" +  ex.Message, "DataSifter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            UpdateStatus(logger.WriteLogger("2. Get information to map new IDs with old IDs"));

            //Get UserID information List
            Hashtable users = EVLEVAN.DataBoss.ACT.ACTUsersTeams.GetACTUsersWithGUID(ACTFM);
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation +  @"\" +  "userTranslationFile.csv", "oldId", "newId");
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation +  @"\" +  "contactsTranslationFile.csv", "oldId", "newId");
            Hashtable htUIDMap_SECONDARY = null;
            // Looked up with the secondary_id of each row, and its value is used as the old
            // primary contact GUID.
            htUIDMap_SECONDARY = recordedData.GetUIDs(htUIDMap_SECONDARY, importPackage.CSVFileLocation +  @"\" +  "secondaryContactsLinks.csv", "secondary_id", "contact_id");

            UpdateStatus(logger.WriteLogger("3. Adding secondary contacts linked with primary contacts"));
            string strFileName = importPackage.CSVFileLocation +  @"\" +  "secondaryContacts.csv";
            string strTranslationFileName = importPackage.CSVFileLocation +  @"\" +  "secondaryContactsTranslationFile.csv";
            int index = 0;
            // The maximum is the file's full row count, so skipped rows still count toward
            // progress.
            int iTotalRowCount = CSVUtils.CSVData.GetRowCount(strFileName);
            progForm.SetProgressMinimum(index);
            progForm.SetProgressMaximum(iTotalRowCount);

            // Creates the translation file and writes its oldId/newId header before the source
            // file is read.
            using (CsvWriter writer = new CsvWriter(strTranslationFileName)){
                writer.WriteRecord(new string[] { "oldId", "newId" });
                using (CsvReader csv = new CsvReader(strFileName)){
                    csv.Settings.Delimiter = EVLEVAN.DataBoss.CSVSettings.Delimiter.GetDelimiter("Comma");
                    CSVSettings.TextQualifierData txtQual = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                    csv.Settings.TextQualifier = txtQual.TextQualifier;
                    csv.Settings.UseTextQualifier = txtQual.UseTextQualifier;
                    csv.Settings.SafetySwitch = false;
                    csv.ReadHeaders();
                    while (csv.ReadRecord()){
                        // Skipped rows still advance index. With SkipRecordsCount 3, rows one to
                        // three only raise index to 3, and the fourth row reports progress 3 and
                        // status "4 of N".
                        if (importPackage.IsSkipRecords == true && index < importPackage.SkipRecordsCount) { index++; continue; }
                        progForm.UpdateProgressBar(index++, false);
                        UpdateStatus(string.Format("Importing secondary contact {0} of {1}", index, iTotalRowCount));
                        // Pumps the message loop when index reaches a multiple of 500, which keeps
                        // the form responsive during long files.
                        if (index % 500 == 0) Application.DoEvents();

                        Guid guidOldSecondaryID = parser.GetGuidFromObject(csv["secondary_id"]);
                        // A row is imported only if both lookups succeed: secondary ID to old
                        // contact ID, then old contact ID to new contact ID. Each failed step
                        // writes its own log line and skips the row.
                        if (htUIDMap_SECONDARY.ContainsKey(guidOldSecondaryID)){
                            Guid guidOldContactID = (Guid)htUIDMap_SECONDARY[guidOldSecondaryID];
                            if (htUIDMap_CONTACTS.ContainsKey(guidOldContactID)){
                                Guid guidNewPrimaryContactID = (Guid)htUIDMap_CONTACTS[guidOldContactID];

                                Act.Framework.Contacts.ContactList contacts = ACTFM.Contacts.GetContactsByID(null, new Guid[] { guidNewPrimaryContactID });
                                // Only the first contact returned is used as the parent.
                                if (contacts != null && contacts.Count > 0){
                                    Contact con = ACTFM.Contacts.CreateSecondaryContact(contacts[0]);

                                    // A failed field or save is logged with the contact's name and
                                    // the import carries on, so one bad row does not stop the rest.
                                    try {
                                    con.FullName = csv["fullName"];
                                    con.Company = csv["company"];
                                    con.Fields["website", FieldNameType.Alias] = csv["website"];
                                    con.Fields["source", FieldNameType.Alias] = csv["source"];
                                    con.Fields["notes", FieldNameType.Alias] = csv["notes"];
                                    con.Fields["GUID", FieldNameType.Alias] = csv["GUID"];
                                    con.Fields["title", FieldNameType.Alias] = csv["title"];
                                    con.Fields["department", FieldNameType.Alias] = csv["department"];
                                    con.Fields["salutation", FieldNameType.Alias] = csv["salutation"];
                                    con.Fields["phone", FieldNameType.Alias] = csv["phone"];
                                    con.Fields["mobile", FieldNameType.Alias] = csv["mobile"];
                                    con.Fields["fax", FieldNameType.Alias] = csv["fax"];
                                    con.Fields["email", FieldNameType.Alias] = csv["email"];
                                    con.Fields["address1", FieldNameType.Alias] = csv["address1"];
                                    con.Fields["address2", FieldNameType.Alias] = csv["address2"];
                                    con.Fields["city", FieldNameType.Alias] = csv["city"];
                                    con.Fields["state", FieldNameType.Alias] = csv["state"];

                                    // The owner is set only when the old owner maps to a new user
                                    // ID and that user is among the ACT users loaded earlier;
                                    // otherwise the owner stays as CreateSecondaryContact left it.
                                    Guid guidOldUserId = parser.GetGuidFromObject(csv["ownerId"]);
                                    if (htUIDMap_USERS.Contains(guidOldUserId))
                                    {
                                        Guid guidUserId = (Guid)htUIDMap_USERS[guidOldUserId];
                                        if (users.ContainsKey(guidUserId)) con.RecordOwner = (Act.Framework.Users.User)users[guidUserId];
                                    }

                                        // The save sits inside the same try as the field writes,
                                        // so a bad field value stops that contact from being
                                        // saved.
                                        con.Update();
                                    } catch (Exception ex) {
                                        logger.WriteLogger("An exception occured while trying to save contact: " + csv["fullName"] + "\t" +  ex.Message);
                                    }
                                }else{
                                    logger.WriteLogger("Unable to create the new secondary contact for:\t" + guidNewPrimaryContactID.ToString());
                                }
                            }else{
                                logger.WriteLogger("Unable to map new primary contact for old ID:\t" + guidOldContactID.ToString());
                            }
                        }else{
                            logger.WriteLogger("Unable to find the primary contact for secondary contact ID:\t" + guidOldSecondaryID.ToString());
                        }
                    }
                    csv.Close();
                }
                writer.Close();
            }

            // The steps from here run only after the whole file has been read; earlier returns
            // skip them.
            UpdateStatus(logger.WriteLogger("Disconnecting from ACT database"));

            if (progForm != null) progForm.Dispose();

            logger.CloseLog();
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            GC.Collect();
        }


        /// <summary>
        /// Creates and shows the progress form on first use and pumps messages once so it paints,
        /// then sets the status text. Every status message in Import goes through here.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                progForm = new Forms.ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
    }
}
