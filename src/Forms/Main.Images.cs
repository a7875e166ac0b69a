/*
 * Moves staged image files and attachment records into the destination ACT database after an
 * import, and handles the form's backup, help and support buttons. Both import routines log on
 * with the destination text boxes, build a connection string and SQL functions from that session,
 * then read their lookup tables from files in the folder named by buttonCSVTempLocation.Text.
 * Those correlation files must already be in that folder, because each staged id is turned into a
 * destination record id through them. Each routine shows a ProgressForm, calls
 * Application.DoEvents so it repaints, and logs off and disposes the framework when it ends
 * normally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using Process = System.Diagnostics.Process;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;
using Keystroke.SQLFunctions;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : DevExpress.XtraEditors.XtraForm
    {
        #region
        
        /// <summary>
        /// Attaches image files from the temp folder to the matching companies, contacts, groups
        /// and opportunities. A file name carries a sector code, a staged record GUID and an image
        /// field name, separated by underscores. The field name picks a destination field alias
        /// from the sector's template headers, and the staged GUID is swapped for the destination
        /// GUID before the record is fetched, updated and saved.
        /// </summary>
        private void ProcessImages()
        {
            {
                var progress = new ProgressForm();

                progress.UpdateStatusText("Processing Image Files...");

                progress.Show();
                // All the work below runs on the UI thread, so DoEvents is what lets the progress
                // form paint before the long loop starts.
                Application.DoEvents();

                var framework = new ActFramework();

                try
                {
                    framework.LogOn(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
                }
                catch (Exception e)
                {
                    {
                        //this is the part that fires a message box back at the user, if they're images can't be imported.
                        MessageBox.Show(e.Message);
                        // Exit only asks the message loops to close, so the return is what keeps
                        // this method from carrying on without a logged-on session.
                        Application.Exit();
                        return;
                    }
                }

                var connectionString = GetApplicationPass(framework, AppInfo.Seed, AppInfo.Shared);

                // Called before any record is touched, with the database name read from the same
                // logged-on session.
                CreateSqlFunctions(framework, GetCurrentDatabase(framework), connectionString);

                // Declared outside the block below so the sector loop can read them once it has
                // filled them.
                Dictionary<string, string> companyUIDS = null;
                Dictionary<string, string> contactUIDS = null;
                Dictionary<string, string> groupUIDS = null;
                Dictionary<string, string> opportunityUIDS = null;
                Hashtable companyConvertedUIDS = null;
                Hashtable contactConvertedUIDS = null;
                Hashtable groupConvertedUIDS = null;
                Hashtable opportunityConvertedUIDS = null;

                {
                    var dr = new RecordedData();

                    // Each map is keyed by the field name that appears in the image file names,
                    // and its value is the alias written into the record's Fields indexer.
                    companyUIDS = dr.GetSourceREAL_DestALIAS(buttonCSVTempLocation.Text + "companytemplateheaders", "Company ID", "Image", "Import ID");
                    contactUIDS = dr.GetSourceREAL_DestALIAS(buttonCSVTempLocation.Text + "contacttemplateheaders", "Contact ID", "Image", "Import ID");
                    groupUIDS = dr.GetSourceREAL_DestALIAS(buttonCSVTempLocation.Text + "grouptemplateheaders", "Group ID", "Image", "Import ID");
                    opportunityUIDS = dr.GetSourceREAL_DestALIAS(buttonCSVTempLocation.Text + "opportunitytemplateheaders", "Opportunity ID", "Image", "Import ID");

                    // The null table is passed in and the returned table replaces it. Lookups
                    // below use a parsed Guid and cast the value to Guid, so these tables must be
                    // keyed and valued by Guid objects, not strings.
                    companyConvertedUIDS = dr.GetUIDs(companyConvertedUIDS, buttonCSVTempLocation.Text + "companyuidcorrelations", "staged_company_id", "company_uid");
                    contactConvertedUIDS = dr.GetUIDs(contactConvertedUIDS, buttonCSVTempLocation.Text + "contactuidcorrelations", "staged_contact_id", "contact_uid");
                    groupConvertedUIDS = dr.GetUIDs(groupConvertedUIDS, buttonCSVTempLocation.Text + "groupuidcorrelations", "staged_group_id", "group_uid");
                    opportunityConvertedUIDS = dr.GetUIDs(opportunityConvertedUIDS, buttonCSVTempLocation.Text + "opportunityuidcorrelations", "staged_opportunity_id", "opportunity_uid");
                }

                // Splitting on the underscore yields code, staged GUID and field name parts, in
                // that order.
                string[] separator = new string[] { "_" };

                // Runs once for each sector in order: 0 companies ("Co"), 1 contacts ("CI"), 2
                // groups ("GI"), 3 opportunities ("OI").
                for (int sectorIterator = 0; sectorIterator < 4; sectorIterator++)
                {
                    string sectorCode = "";
                    int sectorCount = 0;

                    switch (sectorIterator)
                    {
                        case 0:
                            sectorCode = "Co";
                            progress.UpdateStatusText("Performing Processing Of Company Images...");
                            Application.DoEvents();
                            sectorCount = companyUIDS.Count;
                            break;
                        case 1:
                            sectorCode = "CI";
                            progress.UpdateStatusText("Performing Processing Of Contact Images...");
                            Application.DoEvents();
                            sectorCount = contactUIDS.Count;
                            break;
                        case 2:
                            sectorCode = "GI";
                            progress.UpdateStatusText("Performing Processing Of Group Images...");
                            Application.DoEvents();
                            sectorCount = groupUIDS.Count;
                            break;
                        case 3:
                            sectorCode = "OI";
                            progress.UpdateStatusText("Performing Processing Of Opportunity Images...");
                            Application.DoEvents();
                            sectorCount = opportunityUIDS.Count;
                            break;
                    }

                    // A sector with no image fields in its template headers has nothing to map to,
                    // so its files are not even listed.
                    if (sectorCount == 0)
                    {
                        continue;
                    }

                    // The file pattern matches the code and its underscore, so the first segment
                    // of each name listed is the code; it is still compared below.
                    var imageFiles = Directory.GetFiles(buttonCSVTempLocation.Text, sectorCode + "_*");

                    for (int imageFileIterator = 0; imageFileIterator < imageFiles.Length; imageFileIterator++)
                    {
                        var file = imageFiles[imageFileIterator];

                        // RemoveEmptyEntries drops the empty pieces made by doubled underscores,
                        // so "Co__id_Logo.jpg" still splits into three parts.
                        string[] nameParts = Path.GetFileName(file).Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        // A name without a staged id and a field name is not an image file.
                        if (nameParts.Length < 3)
                        {
                            continue;
                        }

                        // Only the code is trimmed; the GUID text goes to Guid.Parse as it is.
                        string findSectorCode = nameParts[0].Trim();
                        string uidText = nameParts[1];

                        var fieldNameBuilder = new StringBuilder();

                        // Underscores inside the field name were split apart above, so the
                        // remaining parts are joined again with an underscore after each one.
                        for (int partIterator = 2; partIterator < nameParts.Length; partIterator++)
                        {
                            fieldNameBuilder.Append(nameParts[partIterator] + "_");
                        }

                        string fieldName = fieldNameBuilder.ToString();
                        // Cuts the added underscore and a four-character extension:
                        // "Company_Logo.png" is rebuilt as "Company_Logo.png_", 17 characters, and
                        // Substring(0, 12) gives "Company_Logo". The last part must therefore end
                        // in an extension of four characters, dot included.
                        fieldName = fieldName.Substring(0, fieldName.Length - 5);

                        // The image is loaded before the field name and staged id are checked, so
                        // every file with a staged id and a field name is opened, including ones
                        // that are skipped later.
                        var image = Image.FromFile(file);

                        // The comparison is case-sensitive, so only names whose first part is
                        // exactly one of the four codes reach a branch.
                        if (findSectorCode == "Co")
                        {
                            if (companyUIDS.ContainsKey(fieldName))
                            {
                                var importID = companyUIDS[fieldName];
                                // The GUID is parsed only after the field name is known to the
                                // sector's map; the second part must be a GUID text that
                                // Guid.Parse accepts.
                                var guid = Guid.Parse(uidText);

                                // A staged id with no correlation row is skipped without a
                                // message.
                                if (companyConvertedUIDS.ContainsKey(guid))
                                {
                                    // The lookup is by the converted destination GUID, one id at a
                                    // time.
                                    var companyList = framework.Companies.GetCompaniesByID(null, new Guid[] { (Guid)companyConvertedUIDS[guid] });

                                    if (companyList != null)
                                    {
                                        // Only an exact single match is written; an empty result
                                        // or several records leave the file unused.
                                        if (companyList.Count == 1)
                                        {
                                            try
                                            {
                                                Company c = companyList[0];
                                                // Setting by alias assigns the loaded Image to the
                                                // field named by the template headers; Update then
                                                // saves the record.
                                                c.Fields[importID, FieldNameType.Alias] = image;
                                                c.Update();
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed save is reported for this file only, and
                                                // the loop goes on with the next file.
                                                MessageBox.Show("Something went wrong while uploading the image to the server... " + ex.ToString(), AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (findSectorCode == "CI")
                        {
                            // Same steps as the company branch, with the contact field map,
                            // contact correlations and contact lookup.
                            if (contactUIDS.ContainsKey(fieldName))
                            {
                                var importID = contactUIDS[fieldName];
                                var guid = Guid.Parse(uidText);

                                if (contactConvertedUIDS.ContainsKey(guid))
                                {
                                    var contactList = framework.Contacts.GetContactsByID(null, new Guid[] { (Guid)contactConvertedUIDS[guid] });

                                    if (contactList != null)
                                    {
                                        if (contactList.Count == 1)
                                        {
                                            try
                                            {
                                                Contact c = contactList[0];
                                                c.Fields[importID, FieldNameType.Alias] = image;
                                                c.Update();
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show("Something went wrong while uploading the image to the server... " + ex.ToString(), AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (findSectorCode == "GI")
                        {
                            // Same steps as the company branch, for groups.
                            if (groupUIDS.ContainsKey(fieldName))
                            {
                                var importID = groupUIDS[fieldName];
                                var guid = Guid.Parse(uidText);

                                if (groupConvertedUIDS.ContainsKey(guid))
                                {
                                    var groupList = framework.Groups.GetGroupsByID(null, new Guid[] { (Guid)groupConvertedUIDS[guid] });

                                    if (groupList != null)
                                    {
                                        if (groupList.Count == 1)
                                        {
                                            try
                                            {
                                                Group g = groupList[0];
                                                g.Fields[importID, FieldNameType.Alias] = image;
                                                g.Update();
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show("Something went wrong while uploading the image to the server... " + ex.ToString(), AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (findSectorCode == "OI")
                        {
                            // Same steps as the company branch, for opportunities.
                            if (opportunityUIDS.ContainsKey(fieldName))
                            {
                                var importID = opportunityUIDS[fieldName];
                                var guid = Guid.Parse(uidText);

                                if (opportunityConvertedUIDS.ContainsKey(guid))
                                {
                                    var opportunityList = framework.Opportunities.GetOpportunitiesByID(null, new Guid[] { (Guid)opportunityConvertedUIDS[guid] });

                                    if (opportunityList != null)
                                    {
                                        if (opportunityList.Count == 1)
                                        {
                                            try
                                            {
                                                Opportunity o = opportunityList[0];
                                                o.Fields[importID, FieldNameType.Alias] = image;
                                                o.Update();
                                            }
                                            catch (Exception ex)
                                            {
                                                MessageBox.Show("Something went wrong while uploading the image to the server... " + ex.ToString(), AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached when the first part matches none of the four codes exactly,
                            // for example a different letter case; one message box is shown for
                            // each such file.
                            progress.UpdateSubStatusText("Processing " + findSectorCode);
                            MessageBox.Show("The image file could not be matched.", AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

                // Runs only when every file has been handled; the log-on failure path above leaves
                // through the return instead.
                progress.Close();
                progress.Dispose();
                progress = null;
                framework.LogOff();

                framework.Dispose();
                framework = null;
                // Forces a collection once the framework reference has been dropped.
                GC.Collect();
            }
        }
        
        #endregion

        /// <summary>
        /// Writes one attachment row for each staged attachment whose key has a match in the
        /// attachment correlation table. Both tables come from the same "attachmentfs" file in the
        /// temp folder, read once by "fieldvalue" to "itemuid" and once as attachment data keyed by
        /// "itemuid".
        /// </summary>
        private void buttonCreateBlankAttachments_Click(object sender, EventArgs e)
        {
            {
                var progress = new ProgressForm();

                progress.UpdateStatusText("Uploading Blank Attachments...");

                progress.Show();
                Application.DoEvents();

                var framework = new ActFramework();

                try
                {
                    framework.LogOn(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
                }
                catch (Exception ex)
                {
                    //this is the part that fires a message box back at the user, if they're attachments can't be imported.
                    MessageBox.Show(ex.Message);
                    // As in ProcessImages, the return stops the handler from running without a
                    // session.
                    Application.Exit();
                    return;
                }
                
                var connectionString = GetApplicationPass(framework, AppInfo.Seed, AppInfo.Shared);
                // Unlike ProcessImages, the result is kept, because every insert below is executed
                // through it.
                var db = CreateSqlFunctions(framework, GetCurrentDatabase(framework), connectionString);

                {
                    var dr = new RecordedData();

                    Hashtable attachmentFileUIDS = null;
                    // Maps a Guid key to the Guid of the record that owns the attachment; that
                    // Guid becomes the highuid parameter.
                    attachmentFileUIDS = dr.GetUIDs(attachmentFileUIDS, buttonCSVTempLocation.Text + "attachmentfs", "fieldvalue", "itemuid");

                    Hashtable attachmentFileData = null;
                    // Each entry carries the file name and display name written for one
                    // attachment.
                    attachmentFileData = dr.GetAttachmentData(attachmentFileData, buttonCSVTempLocation.Text + "attachmentfs", "itemuid");

                    progress.SetProgressMinimum(0);
                    // The bar's range is the number of data entries, matched or not, because the
                    // counter below counts every entry.
                    progress.SetProgressMaximum(attachmentFileData.Count);

                    var keyEnumerator = attachmentFileData.GetEnumerator();
                    keyEnumerator.Reset();

                    int i = 0;

                    while (keyEnumerator.MoveNext())
                    {
                        // Keys and values are cast directly, so the returned table must hold Guid
                        // keys and AttachmentData values.
                        var key = (Guid)keyEnumerator.Key;

                        var data = (AttachmentData)keyEnumerator.Value;

                        // Entries with no correlation are counted but write nothing.
                        if (attachmentFileUIDS.ContainsKey(key))
                        {
                            var itemUID = (Guid)attachmentFileUIDS[key];

                            var c = new SqlCommand();

                            // The command gets only its text and parameters here; ExecuteNonQuery
                            // runs it against db.
                            c.CommandText = "Attachment fs";

                            {
                                // Each new row gets a fresh GUID as its own id, while highuid
                                // links it to the owning record.
                                c.Parameters.AddWithValue("itemuid", (Guid.NewGuid()));
                                c.Parameters.AddWithValue("highuid", (itemUID));
                                c.Parameters.AddWithValue("attachmentfilename", (data.Filename));
                                c.Parameters.AddWithValue("attachmentfiletype", (data.DisplayName));
                            }

                            ExecuteNonQuery(db, c);
                        }
                        i++;

                        // Refreshes the bar every 1000 entries to keep redraws rare: with 2500
                        // entries it moves at 1000 and 2000, and the final call below sets 2500.
                        if (i % 1000 == 0)
                        {
                            progress.UpdateProgressBar(i, false);
                        }
                    }

                    // Called once after the loop with the true flag, so the bar ends at the full
                    // count even when that count is not a multiple of 1000.
                    progress.UpdateProgressBar(i, true);
                }

                // Log-off and disposal follow closing the form, matching the order used in
                // ProcessImages.
                progress.Close();
                framework.LogOff();
                framework.Dispose();
            }
        }

        private void buttonBackup_Click(object sender, EventArgs e)
        {
            // Backs up the destination database with the same credentials the import routines log
            // on with.
            BackupDatabase(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
        }

        private void hyperlinkKeystroke_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            // Opens the vendor site through the shell's default handler for the address.
            Process.Start("http://www.vendor.example");
        }

        private void buttonKeystrokeProducts_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/products");
        }

        private void buttonHelpManual_Click(object sender, EventArgs e)
        {
            // Looks for the help file in the directory of ExePath, so it must be shipped beside
            // the executable.
            Process.Start(Path.Combine(Path.GetDirectoryName(ExePath), "help.chm"));
        }

        private void buttonOnlineSupport_Click(object sender, EventArgs e)
        {
            Process.Start("https://support.vendor.example/hc/en-gb");
        }

        private void buttonContactSupport_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/support");
        }

        /// <summary>
        /// Frees the designer's component container only on an explicit dispose and only when it
        /// exists, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
