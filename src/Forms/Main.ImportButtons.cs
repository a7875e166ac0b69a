/*
 * Runs the import side of the main form. It has one button for a full import run and one button
 * per data category, and they push exported data into a destination Act database. The full run
 * checks the export folder and walks the user through field-mapping dialogs for five record types.
 * It can back up the destination, then calls every import routine in a fixed order, and on a Yes
 * answer it logs on again to reindex the database. The mapping methods and the full run share the
 * ACTFM field, which holds the current Act framework. DisconnectACT is the common way to log off,
 * dispose and clear that field.
 */
#region using

using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Act.Framework;
using DevExpress.XtraEditors;
using Keystroke.SQLFunctions;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Import;

#endregion

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : XtraForm
    {
        #region Private Methods

        /// <summary>
        /// Any of three checks can end the run before anything is imported: the export folder
        /// check, the mapping dialogs, or a Cancel from the ready dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonImportAll_Click(object sender, EventArgs e)
        {
            DialogResult vResult;

            if (!DoesExportFolderExist())
                return;

            if (!GetEntityMappings())
                return;

            // A Yes from the ready dialog adds a backup before the imports. Any other result that
            // is not Cancel goes straight to the imports without one.
            vResult = ShowFormDialog(new ImportReady(this));

            if (vResult == DialogResult.Cancel)
                return;

            if (vResult == DialogResult.Yes)
                BackupDatabase(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);

            // Temporary files are deleted once, before the first import routine is called.
            DeleteTempFiles();
            // Every routine here gets true as its first argument, while the single-category
            // buttons pass false. The membership and status imports run after the groups,
            // companies and opportunities imports. Reordering these calls changes which data
            // already exists in the destination when each routine runs.
            ImportDataUsers(true);
            ImportDataPicklists(true);
            ImportDataResources(true);
            ImportDataProcesses(true);
            ImportDataProducts(true);
            // Routines with a second flag get false on the full run. Their own buttons below pass
            // true.
            ImportDataProductServices(true, false);
            ImportDataActivityTypes(true);
            ImportDataContacts(true, false);
            ImportDataSecondaryContacts(true);
            ImportDataRelationships(true);
            ImportDataGroups(true, false);
            ImportDataCompanies(true, false);
            ImportDataOpportunities(true, false);
            ImportDataLayouts(true);
            ImportFieldPicklists(true);
            ImportDataActivities(true);
            ImportDataClearedActivities(true);
            ImportDataHistory(true);
            ImportDataNotes(true);
            ImportDataGroupMembership(true);
            ImportDataCompanyMembership(true);
            ImportDataOppMembership(true);
            ImportDataOppStatus(true);
            ImportDataCustomTables(true);
            // These three calls take no flags and are called only from the full run.
            ImportEmails();
            ImportPhones();
            ProcessPrivateRecords();

            // Only a Yes answer goes on to the reindex step. By this point every import has
            // already run whatever the answer.
            if (ShowMessageBox(Module.w<string>(-995694888), AppInfo.ShortAppName, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                return;

            // A new framework is logged on with the destination text-box values. If the logon
            // fails, an error is shown and the method returns before the progress form exists, so
            // there is nothing to close.
            ACTFM = CreateActFramework();

            try
            {
                LogOnAct(ACTFM, textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
            }
            catch (Exception)
            {
                ShowMessageBox(Module.u<string>(1976480824), AppInfo.FullAppName, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);

                return;
            }

            var vProgressForm = new ProgressForm();
            // The status text is a fixed prefix followed by the name that GetCurrentDatabase
            // reports for ACTFM.
            vProgressForm.UpdateStatusText(Module.t<string>(-1990416505) + GetCurrentDatabase(ACTFM));
            ShowControl(vProgressForm);
            // Pending window messages run once the progress form is up. The end of the method
            // closes and disposes the same form.
            ProcessEvents();

            // The connection string comes from the logged-on framework together with AppInfo.Seed
            // and AppInfo.Shared. The SQL helper is built from it, used for the reindex, and
            // closed before the Act logoff that follows.
            string vConnectionString = GetApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
            SQLFunctions vSQLFunctions = CreateSqlFunctions(ACTFM, GetCurrentDatabase(ACTFM), vConnectionString);
            ReindexDatabase(vSQLFunctions, GetCurrentDatabase(ACTFM));
            CloseSqlConnection(vSQLFunctions);
            // The disconnect goes before DisposeActFramework, and ACTFM is cleared last, which is
            // the same order DisconnectACT uses.
            LogOffAct(ACTFM);
            DisposeActFramework(ACTFM);
            ACTFM = null;

            // The progress form is closed first and then disposed.
            CloseForm(vProgressForm);
            DisposeComponent(vProgressForm);

            // Runs after the framework and the progress form have both been released.
            CollectGarbage();
        }

        /// <summary>
        /// Reuses ACTFM if it is already logged on, and otherwise creates a framework and logs on
        /// with the package's destination credentials. A failed logon shows the exception message
        /// and returns false. The dialog's Cancel result disconnects and returns false. Other
        /// results close the dialog, disconnect and return true, so the method always leaves with
        /// ACTFM released unless the logon failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappingContact(ImportPackage importPackage)
        {
            if (ACTFM == null || !IsActLoggedOn(ACTFM))
            {
                try
                {
                    ACTFM = CreateActFramework();
                    LogOnAct(ACTFM, importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), AppInfo.FullAppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }

            // The same package object passes through all five mapping steps. Each step overwrites
            // EntityType and MapFile before it builds its FieldMapping dialog.
            importPackage.EntityType = RecordType.Contact;
            importPackage.MapFile = Module.t<string>(370113285);

            var vFieldMapping = new FieldMapping(ACTFM, importPackage);

            try
            {
                if (ShowFormDialog(vFieldMapping) == DialogResult.Cancel)
                {
                    DisconnectACT();
                    return false;
                }

                CloseForm(vFieldMapping);
            }
            finally
            {
                // The finally block also runs on the Cancel return, so the dialog is disposed on
                // both paths, while CloseForm runs only when the dialog was not cancelled.
                if (vFieldMapping != null)
                    vFieldMapping.Dispose();
            }

            DisconnectACT();
            return true;
        }

        /// <summary>
        /// Follows the same steps as the contact mapping, using RecordType.Group and its own map
        /// file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappingGroup(ImportPackage importPackage)
        {
            if (ACTFM == null || !IsActLoggedOn(ACTFM))
            {
                try
                {
                    ACTFM = CreateActFramework();
                    LogOnAct(ACTFM, importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), AppInfo.FullAppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }

            importPackage.EntityType = RecordType.Group;
            importPackage.MapFile = Module.y<string>(381955534);

            var vFieldMapping = new FieldMapping(ACTFM, importPackage);

            try
            {
                if (ShowFormDialog(vFieldMapping) == DialogResult.Cancel)
                {
                    DisconnectACT();
                    return false;
                }

                CloseForm(vFieldMapping);
            }
            finally
            {
                if (vFieldMapping != null)
                    vFieldMapping.Dispose();
            }

            DisconnectACT();
            return true;
        }

        /// <summary>
        /// Follows the same steps as the contact mapping, using RecordType.Company and its own map
        /// file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappingCompany(ImportPackage importPackage)
        {
            if (ACTFM == null || !IsActLoggedOn(ACTFM))
            {
                try
                {
                    ACTFM = CreateActFramework();
                    LogOnAct(ACTFM, importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), AppInfo.FullAppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }

            importPackage.EntityType = RecordType.Company;
            importPackage.MapFile = Module.y<string>(1213165173);

            var vFieldMapping = new FieldMapping(ACTFM, importPackage);

            try
            {
                if (ShowFormDialog(vFieldMapping) == DialogResult.Cancel)
                {
                    DisconnectACT();
                    return false;
                }

                CloseForm(vFieldMapping);
            }
            finally
            {
                if (vFieldMapping != null)
                    vFieldMapping.Dispose();
            }

            DisconnectACT();
            return true;
        }

        /// <summary>
        /// Follows the same steps as the contact mapping, using RecordType.Opportunity and its own
        /// map file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappingOpp(ImportPackage importPackage)
        {
            if (ACTFM == null || !IsActLoggedOn(ACTFM))
            {
                try
                {
                    ACTFM = CreateActFramework();
                    LogOnAct(ACTFM, importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), AppInfo.FullAppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }

            importPackage.EntityType = RecordType.Opportunity;
            importPackage.MapFile = Module.t<string>(943174211);

            var vFieldMapping = new FieldMapping(ACTFM, importPackage);

            try
            {
                if (ShowFormDialog(vFieldMapping) == DialogResult.Cancel)
                {
                    DisconnectACT();
                    return false;
                }

                CloseForm(vFieldMapping);
            }
            finally
            {
                if (vFieldMapping != null)
                    vFieldMapping.Dispose();
            }

            DisconnectACT();
            return true;
        }

        /// <summary>
        /// Follows the same steps as the contact mapping, using RecordType.Product and its own map
        /// file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappingProduct(ImportPackage importPackage)
        {
            if (ACTFM == null || !IsActLoggedOn(ACTFM))
            {
                try
                {
                    ACTFM = CreateActFramework();
                    LogOnAct(ACTFM, importPackage.DestDatabase, importPackage.DestUsername,
                        importPackage.DestPassword);
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), AppInfo.FullAppName, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return false;
                }
            }

            importPackage.EntityType = RecordType.Product;
            importPackage.MapFile = Module.y<string>(2030321797);

            var vFieldMapping = new FieldMapping(ACTFM, importPackage);

            try
            {
                if (ShowFormDialog(vFieldMapping) == DialogResult.Cancel)
                {
                    DisconnectACT();
                    return false;
                }

                CloseForm(vFieldMapping);
            }
            finally
            {
                if (vFieldMapping != null)
                    vFieldMapping.Dispose();
            }

            DisconnectACT();
            return true;
        }

        /// <summary>
        /// Builds one package from the CSV location and the destination fields, then logs on once
        /// so connection problems appear before any mapping dialog opens. Returns true only if all
        /// five mapping steps return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetEntityMappings()
        {
            bool vReturn = false;

            // The package lives only for this call, and every mapping step receives this same
            // instance.
            ImportPackage vImportPackage = new ImportPackage();

            vImportPackage.CSVFileLocation = buttonCSVTempLocation.Text;
            vImportPackage.DestDatabase = textDestDatabase.Text;
            vImportPackage.DestUsername = textDestUsername.Text;
            vImportPackage.DestPassword = textDestPassword.Text;

            try
            {
                ACTFM = CreateActFramework();
                LogOnAct(ACTFM, vImportPackage.DestDatabase, vImportPackage.DestUsername, vImportPackage.DestPassword);
            }
            catch (LockedDatabaseException)
            {
                ShowMessageBox(Module.u<string>(-1197260248), Module.w<string>(1937439752), MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                vReturn = false;
                DisconnectACT();

                return vReturn;
            }
            catch (Exception ex)
            {
                ShowMessageBox(Module.y<string>(1455536018) + GetExceptionMessage(ex), Module.w<string>(1937439752),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DisconnectACT();
                return false;
            }

            // Each mapping step disconnects before it returns. Because of that, every later step
            // sees ACTFM as null or disconnected and opens its own connection.
            // A step that is cancelled or fails ends the run, and the steps after it are not shown.
            vReturn = GetEntityMappingContact(vImportPackage) && GetEntityMappingGroup(vImportPackage) &&
                GetEntityMappingCompany(vImportPackage) && GetEntityMappingOpp(vImportPackage) &&
                GetEntityMappingProduct(vImportPackage);

            // Runs whether the chain finished or stopped early. When ACTFM is already null it only
            // triggers garbage collection.
            DisconnectACT();

            return vReturn;
        }

        /// <summary>
        /// Logs off, disposes and clears ACTFM only when it is non-null and logged on. A framework
        /// that exists but is not logged on stays in the field. Garbage collection runs in every
        /// case.
        /// </summary>
        private void DisconnectACT()
        {
            if (ACTFM != null && IsActLoggedOn(ACTFM))
            {
                LogOffAct(ACTFM);
                DisposeActFramework(ACTFM);
                ACTFM = null;
            }

            CollectGarbage();
        }

        /// <summary>
        /// Each single-category handler checks the export folder and then calls one routine with
        /// false as its first argument. Nothing else from the full run happens here: no mapping
        /// dialogs, no temp-file cleanup, no backup and no reindex.
        /// </summary>
        private void buttonImportUsers_Click(object sender, EventArgs e)
        {
            if (!DoesExportFolderExist())
                return;
            ImportDataUsers(false);
        }

        /// <summary>
        /// The second flag is true here, which is the opposite of the full run.
        /// </summary>
        private void buttonImportContacts_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataContacts(false, true);
        }

        private void buttonImportGroups_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataGroups(false, true);
        }

        private void buttonImportCompanies_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataCompanies(false, true);
        }

        private void buttonImportOpportunities_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataOpportunities(false, true);
        }

        /// <summary>
        /// The product import takes only the first flag, so this call differs from the full run
        /// only in that value.
        /// </summary>
        private void buttonProducts_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataProducts(false);
        }

        /// <summary>
        /// As with contacts, groups, companies and opportunities, the single button passes true
        /// where the full run passes false.
        /// </summary>
        private void buttonProductServices_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataProductServices(false, true);
        }

        private void buttonImportActivities_Click(object sender, EventArgs e)
        {
            if (!DoesExportFolderExist())
                return;
            ImportDataActivities(false);
        }

        private void buttonImportClearedActivities_Click(object sender, EventArgs e)
        {
            if (!DoesExportFolderExist())
                return;
            ImportDataClearedActivities(false);
        }

        private void buttonImportHistory_Click(object sender, EventArgs e)
        {
            if (!DoesExportFolderExist())
                return;
            ImportDataHistory(false);
        }

        private void buttonImportNotes_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataNotes(false);
        }

        private void buttonImportPicklists_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataPicklists(false);
        }

        private void buttonImportProcesses_Click(object sender, EventArgs e)
        {
            if (DoesExportFolderExist())
                ImportDataProcesses(false);
        }

        /// <summary>
        /// Resources take only the first flag, matching the users, activities, history, notes,
        /// picklists and processes buttons.
        /// </summary>
        private void buttonImportResources_Click(object sender, EventArgs e)
        {
            if (!DoesExportFolderExist())
                return;
            ImportDataResources(false);
        }

        #endregion
    }
}
