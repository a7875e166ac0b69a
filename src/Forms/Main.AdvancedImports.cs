using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.Mail;
using System.IO ;
using System.Runtime.CompilerServices;

using DataStreams.Csv;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Activities ;
using Act.Framework.MutableEntities ;
using Act.Framework.Linking ;
using Act.Framework.CompanyMembers ;
using Act.Framework.Opportunities ;
using Act.Framework.OpportunityMembers ;
using Act.Framework.Users ;
using Act.Framework.Contacts ;
using Act.Framework.CompanyEntity  ;
using Act.Shared.Collections;
using Keystroke.SQLFunctions;
using Act.Framework.Groups;
using Act.Framework.Packager;
using Act.Tools;

using EVLEVAN.DataBoss ;
using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Packages;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using HtmlAgilityPack;

namespace EVLEVAN.DataBoss.Forms
{
	public partial class Main : DevExpress.XtraEditors.XtraForm
	{
        private void ImportDataActivityTypes(bool isAuto)
        {
            // A new package is built on every call from the controls' current values, so edits to
            // the connection or skip settings take effect on the next import; EntityType here is
            // Contact.
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Contact;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            // isAuto is passed through unchanged; how it alters the run is decided inside each
            // importer's Import.
            ActivityHistoryTypes ahe = new ActivityHistoryTypes();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Same package setup as the other importers, with EntityType Contact, passed to the
        /// CompanyMembership importer.
        /// </summary>
        private void ImportDataCompanyMembership(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Contact;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            CompanyMembership ahe = new CompanyMembership();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Sets EntityType after the skip settings instead of before them; the package sent to
        /// GroupMembership carries the same values either way.
        /// </summary>
        private void ImportDataGroupMembership(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            import.EntityType = RecordType.Contact;
            GroupMembership ahe = new GroupMembership();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Sets EntityType to Opportunity; otherwise the package matches the contact-based imports.
        /// </summary>
        private void ImportDataOppMembership(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Opportunity;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            OpportunityAssociations ahe = new OpportunityAssociations();
            ahe.Import(import, isAuto);
        }
        private void ImportDataOppStatus(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Opportunity;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            OpportunityStatusUpdate ahe = new OpportunityStatusUpdate();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// The Layouts importer receives a package whose EntityType is Opportunity.
        /// </summary>
        private void ImportDataLayouts(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Opportunity;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            Layouts ahe = new Layouts();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Field picklists are imported with EntityType Contact and the same connection and skip
        /// settings.
        /// </summary>
        private void ImportFieldPicklists(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Contact;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            FieldPicklists ahe = new FieldPicklists();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Secondary contacts use the Contact entity type.
        /// </summary>
        private void ImportDataSecondaryContacts(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            import.EntityType = RecordType.Contact;
            SecondaryContacts ahe = new SecondaryContacts();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Relationships use the Contact entity type.
        /// </summary>
        private void ImportDataRelationships(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            import.EntityType = RecordType.Contact;
            Relationships ahe = new Relationships();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Custom tables use the Contact entity type.
        /// </summary>
        private void ImportDataCustomTables(bool isAuto)
        {
            ImportPackage import = new ImportPackage();
            import.DestDatabase = this.textDestDatabase.Text;
            import.DestUsername = this.textDestUsername.Text;
            import.DestPassword = this.textDestPassword.Text;
            import.CSVFileLocation = this.buttonCSVTempLocation.Text;
            import.EntityType = RecordType.Contact;
            import.IsSkipRecords = this.checkSkipRecords.Checked;
            import.SkipRecordsCount = (int)this.spinRecordSkip.Value;
            CustomTables ahe = new CustomTables();
            ahe.Import(import, isAuto);
        }
        /// <summary>
        /// Builds the licence/version text for textLicenseData from the running assembly's file
        /// version resource and the _license state, and assigns ExePath as a side effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void GetAboutInfo()
		{
			// Each appended line ends with Environment.NewLine except the licence key line, which
			// is appended last.
			string value = "";
			string licenseType;
			// ExePath is a form member, so later code reading it gets this assembly location once
			// the method has run.
			ExePath = this.GetType().Assembly.Location;
			if (_license.IsTrial == true)
				licenseType = "Trial Version";
			else
				licenseType = "Registered Version";
			// Reads the version resource of the file on disk at ExePath, which supplies the
			// product name, file version and product version.
			System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(ExePath);
			value = string.Format("EVLEVAN DataBoss Updates / Demos - {0}{1}", info.ProductName, Environment.NewLine);
			value += string.Format("File Version: {0}{1}", info.FileVersion, Environment.NewLine);
			value += string.Format("Product Version: {0}{1}", info.ProductVersion, Environment.NewLine);
			value += string.Format("License: {0}{1}", licenseType, Environment.NewLine);
			// A trial licence shows only the "Trial Version" line; a registered one also shows its
			// key.
			if (!_license.IsTrial)
				value += "License Key: " + _license.LicenseKey;
			this.textLicenseData.Text = value;
		}

		/// <summary>
		/// Opens the vendor's home page through Process.Start when the logo is clicked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void pictureLogo_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start(@"https://vendor-site.example");
		}

		private void buttonDeactivate_Click(object sender, EventArgs e)
		{
            // The form is hidden before the unlock prompt, so only the prompt is visible; if
            // verification fails, the form is shown again.
            this.Hide();
            // Passes this form as the owner, typeof(Main) and no image; a true result means
            // deactivation succeeded, and the whole application then exits.
            if (!_license.VerifyUnlockPassword(this, typeof(Main), (System.Drawing.Image)null))
			{
				this.Show();
			}
			else
			{
				Application.Exit();
			}
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void linkSupport_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start(@"https://vendor-site.example/support-center/human-support/create-ticket/databoss/");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void linkService_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start(@"http://www.vendor-site.example/GetList.aspx?Module=Bundles&Operation=Browse&ItemID=12");
		}

		private void buttonSaveSetup_Click(object sender, EventArgs e)
		{
			// Saving setup delegates entirely to SetRegInfo.
			this.SetRegInfo();
		}

		private void pictureDatabases_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking the databases picture reveals the advanced-import tab; this handler
			// never hides it again.
			tabPageAdvancedImport.PageVisible = true;
		}

		private void buttonEmail_Click(System.Object sender, System.EventArgs e)
		{
			this.ImportEmails();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImportEmails()
		{
            // The progress form is shown and DoEvents pumped so it paints before the logon call,
            // which can take a while.
            ProgressForm progressform = new ProgressForm();
            progressform.UpdateStatusText("Importing into Email addresses....");
            progressform.Show();
            Application.DoEvents();
            ActFramework CFramework = new ActFramework();
            try
            {
                // Logs on with the same destination fields the importers use.
                CFramework.LogOn(this.textDestDatabase.Text, this.textDestUsername.Text, this.textDestPassword.Text);
            }
            catch (Exception se)
            {
                // A logon failure shows the full exception text and exits the application without
                // importing.
                MessageBox.Show(se.ToString());
                Application.Exit();
                return;
            }
            List<string> OtherOptions = new List<string>();
            // The picker lists only contact fields with a non-empty display name, because the
            // choice is later looked up by display name.
            ContactFieldDescriptor[] cfd = CFramework.Contacts.GetContactFieldDescriptors();
            // Fields with a null or empty display name are left out so the picker only offers
            // choices that can be looked up by display name.
            for (int i = 0; i < cfd.Length; i++)
            {
                ContactFieldDescriptor f = cfd[i];
                if (f.DisplayName != null && f.DisplayName != "")
                {
                    OtherOptions.Add(f.DisplayName);
                }
            }
            // The progress form is hidden while the modal picker is open; any result other than OK
            // skips straight to the cleanup below.
            progressform.Hide();
            FieldPicker fieldpicker = new FieldPicker(OtherOptions, "Choose Column to use for DNC");
            if (DialogResult.OK == fieldpicker.ShowDialog())
			{
				progressform.Show();
				// The selected alias is resolved by display name, matching how the list was built.
				ContactFieldDescriptor searchField = CFramework.Contacts.GetContactFieldDescriptor(fieldpicker.SelectedAlias, FieldNameType.DisplayName);
				fieldpicker.Close();

				// The summary file is created in the CSV temp folder, replacing an existing
				// ImportEmailsSummary.txt.
				StreamWriter fileLog = new StreamWriter(this.buttonCSVTempLocation.Text + @"\ImportEmailsSummary.txt");
				fileLog.WriteLine("This is the summary for the import process completed on " + System.DateTime.Now.ToString());
				string columnInfo = searchField.TableName + "." + searchField.ColumnName;
				fileLog.WriteLine("Matching on field " + searchField.Name + " (" + columnInfo + ") of type " + searchField.ACTFieldType.ToString());
				fileLog.WriteLine("___________________________________________________");
				// Flushing writes the header to disk before the long row loop starts.
				fileLog.Flush();

				// The first pass only counts records: the reader is read to the end and its record
				// position is used as the progress bar maximum.
				CsvReader CR = new CsvReader(string.Format(@"{0}\ImportEmails.csv", this.buttonCSVTempLocation.Text));
				CR.Settings.SafetySwitch = false;
				CR.ReadToEnd(false);
				ulong sequencecount = CR.CurrentRecord;
				CR.Close();

				// The second reader does the real work; ReadHeaders lets the later code read
				// columns by the names "Email" and "DNC".
				CsvReader csvFile = new CsvReader(string.Format(@"{0}\ImportEmails.csv", this.buttonCSVTempLocation.Text));
				csvFile.ReadHeaders();

				int i = 0;
				// The ulong count is cast to int for the progress control.
				progressform.SetProgressMaximum((int)sequencecount);
				while (csvFile.ReadRecord())
				{
					i++;
					progressform.UpdateSubStatusText(string.Format("Processing row {0} out of {1}", i, sequencecount));
					progressform.UpdateProgressBar(i, false);
					// UI messages are pumped only every 500 rows (row 500, 1000, ...) to keep the
					// window responsive without slowing each row.
					if (i % 500 == 0)
					{
						Application.DoEvents();
					}

					// The e-mail is trimmed and lower-cased before the checks below, so a "NULL"
					// placeholder in any case is skipped as "null", and blank cells by the empty check.
					string email = csvFile["Email"].Trim().ToLower();
					if (email == "null")
						continue;
					if (email == "")
						continue;

					// Removes a "mailto:" prefix and inner spaces, e.g. " MailTo:A B " becomes
					// "mailto:a b" after trim/lower and then "ab".
					email = email.Replace("mailto:", "").Replace(" ", "");
					// Matches contacts whose chosen field equals the cleaned e-mail exactly.
					ComparisonFilterCriteria criteria = new ComparisonFilterCriteria(searchField, ComparisonFilterCriteria.Operation.Equal, email);

					ContactManager cm = CFramework.Contacts;
					IFilterCriteria[] filters = new ComparisonFilterCriteria[] { criteria };
					ContactList cl = cm.GetContacts(null, filters);

					// Rows with no matching contact are logged and skipped.
					if (cl == null || cl.Count < 1)
					{
						fileLog.WriteLine("No contact found for " + email + ".");
						continue;
					}

					try
					{
						// Only the first matching contact is updated. Its field with display name
						// "DNC" is set to the CSV's "DNC" cell as read, without trimming.
						cl[0].Fields["DNC", FieldNameType.DisplayName] = csvFile["DNC"];
						cl[0].Update();
					}
					catch (Exception ex)
					{
						// A failed update is logged with the exception, and the loop continues
						// with the next row.
						fileLog.WriteLine("Failed updating " + email + ": " + ex.ToString());
					}
				}

				// The log and the second reader are closed only on the OK path, since they are
				// opened inside it.
				fileLog.Close();
				csvFile.Close();
			}
			// Cleanup runs whether or not a field was chosen: the progress form is closed, the
			// session is logged off and disposed, and a collection is forced.
			progressform.Close();
			progressform.Dispose();
			progressform = null;
			CFramework.LogOff();
			CFramework.Dispose();
			CFramework = null;
			GC.Collect();
		}

        private void buttonPhone_Click(System.Object sender, System.EventArgs e)
        {
            this.ImportPhones();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteEvent(string messageIn, EventLogEntryType entryType, int eventID)
        {
            // Writes to the "Application" log under a fixed source name; the EventLog object is
            // disposed in finally even if WriteEntry throws.
            EventLog eventLog1 = new EventLog("Application");

            try
            {
                eventLog1.Source = "EVLEVAN DataBoss Import";
                eventLog1.WriteEntry(messageIn, entryType, eventID);
            }
            finally
            {
                if (!(eventLog1 == null))
                    eventLog1.Dispose();
            }
        }
    }
}
