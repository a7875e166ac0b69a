/*
 * Imports contact data into the destination database using the values typed into the form. The
 * phone import logs on and asks the user which contact field links CSV rows to contacts. It then
 * reads temp.csv in the temp folder row by row, finds each contact by that field, and writes one
 * phone number chosen by the row's Type column, logging misses and failures to PhoneImport.txt.
 * The Excel and CSV imports only pack the destination credentials, temp location and source tag
 * into an ImportPackage and hand it to the matching importer. The remaining handlers enable
 * buttons from text box contents, open dialogs, and run a test stored procedure call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using DataStreams.Common;
using DataStreams.Csv;
using Keystroke.SQLFunctions;
using EVLEVAN.DataBoss.Packages;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : XtraForm
    {
        #region Methods

        #region File Import Methods

        /// <summary>
        /// Expects temp.csv in the folder named by buttonCSVTempLocation.Text, with a header row
        /// holding Alias, Type and the phone columns read below. The log writer, CSV reader,
        /// framework session and progress form are released in that order after the loop.
        /// </summary>
        private void ImportPhones()
        {
            ProgressForm pf = new ProgressForm();
            pf.UpdateStatusText("Starting Up");
            pf.Show();
            Application.DoEvents();

            // If logon fails, the message is shown, the application is asked to exit, and the
            // method returns before any file is opened.
            ActFramework actfm = new ActFramework();
            try
            {
                actfm.LogOn(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message);
                Application.Exit();
                return;
            }

            List<string> inserted = new List<string>();

            // Only fields with a non-empty display name are offered in the picker, since the
            // choice is looked up again by display name.
            ContactFieldDescriptor[] lfd = actfm.Contacts.GetContactFieldDescriptors();
            for (int i = 0; i < lfd.Length; ++i)
            {
                ContactFieldDescriptor f = lfd[i];
                if (f.DisplayName != null && f.DisplayName != "")
                    inserted.Add(f.DisplayName);
            }

            //Pick the field that links the rows to the contacts
            FieldPicker aliaspicker = new FieldPicker(inserted, "Pick Field to use as Alias");

            // The progress form is hidden while the modal picker is open. Cancelling closes it and
            // returns before the log file or CSV is opened.
            pf.Hide();
            if (DialogResult.OK != aliaspicker.ShowDialog())
            {
                pf.Close();
                pf.Dispose();
                pf = null;
                return;
            }
            aliaspicker.Close();
            pf.Show();

            // The chosen display name is turned back into a descriptor. Its table and column form
            // the "table.column" text, which is used only in the log header.
            ContactFieldDescriptor aliasField = actfm.Contacts.GetContactFieldDescriptor(aliaspicker.SelectedAlias, FieldNameType.DisplayName);
            string aliasColumn = aliasField.TableName + "." + aliasField.ColumnName;

            StreamWriter sw = new StreamWriter(buttonCSVTempLocation.Text + "\\PhoneImport.txt");
            sw.WriteLine("Phone import started: " + DateTime.Now.ToString());
            sw.WriteLine(string.Concat(new string[] { "Alias Field: ", aliasField.DisplayName, " | ", aliasColumn, " | ", aliasField.ACTFieldType.ToString() }));
            sw.WriteLine("");
            sw.Flush();

            //Count the rows to import
            CsvReader countReader = new CsvReader(string.Format("{0}\\temp.csv", buttonCSVTempLocation.Text));
            // A separate reader is read through once just to count records. Its CurrentRecord
            // afterwards becomes the progress bar maximum and the total shown in "Row n/total".
            countReader.ReadToEnd(false);
            ulong numColumnsCSV = countReader.CurrentRecord;
            countReader.Close();

            CsvReader csvReader = new CsvReader(string.Format("{0}\\temp.csv", buttonCSVTempLocation.Text));
            // The second reader consumes the header row so that fields can be read by column name.
            csvReader.ReadHeaders();

            pf.SetProgressMaximum((int)numColumnsCSV);
            int lineProgress = 0;

            while (csvReader.ReadRecord())
            {
                lineProgress++;
                pf.UpdateSubStatusText(string.Format("Row {0}/{1}", lineProgress, numColumnsCSV));
                pf.UpdateProgressBar(lineProgress, false);
                // The message pump runs only every 500 rows (500, 1000, ...), which keeps the
                // progress form repainting without paying that cost on every row.
                if (lineProgress % 500 == 0)
                    Application.DoEvents();

                // Lower-casing makes the alias match case-insensitive. For example, " AB-12 3 "
                // becomes "ab-12 3" here and "ab123" after the replacements. A value equal to
                // "alias" is a repeated header row and is skipped.
                string primaryKeyValue = csvReader["Alias"].Trim().ToLower();
                if (primaryKeyValue == "alias")
                    continue;
                // Dashes and spaces are stripped before the empty check, so an alias of just
                // "- -" is skipped too.
                primaryKeyValue = primaryKeyValue.Replace("-", "").Replace(" ", "");
                if (primaryKeyValue == "")
                    continue;

                ComparisonFilterCriteria aliasFilter = new ComparisonFilterCriteria(aliasField, ComparisonFilterCriteria.Operation.Equal, primaryKeyValue);
                IFilterCriteria[] filters = new ComparisonFilterCriteria[] { aliasFilter };
                // The filter is an equality match on the picked field. If several contacts match,
                // only the first one, cnt[0], receives the phone number.
                ContactList cnt = actfm.Contacts.GetContacts(null, filters);

                if (cnt == null || cnt.Count < 1)
                {
                    sw.WriteLine("Contact not found for alias " + primaryKeyValue + ".");
                    continue;
                }

                // Upper-casing lets "mobile" match "MOBILE". Each case pairs a phone label with
                // the CSV column it reads, and several read a column with a different name. For
                // example, OFFICE reads Residence, COMPANY reads Work, and EXCHANGE and FAX both
                // read Other. An unlisted type writes nothing, but the contact is still updated
                // below.
                string phoneType = csvReader["Type"].ToUpper();
                switch (phoneType)
                {
                    case "MAIN":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Main", csvReader["Phone"]);
                        break;
                    case "EXCHANGE":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Exchange", csvReader["Other"]);
                        break;
                    case "COMPANY":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Company", csvReader["Work"]);
                        break;
                    case "HOME":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Home", csvReader["Phone"]);
                        break;
                    case "MOBILE":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Mobile", csvReader["Mobile"]);
                        break;
                    case "OFFICE":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Office", csvReader["Residence"]);
                        break;
                    case "FAX":
                        PhoneNumber.WritePhoneNumber(actfm, cnt[0], "Fax", csvReader["Other"]);
                        break;
                }

                // A failed update is logged for that alias and the loop moves on, so one bad
                // contact does not stop the rest of the import.
                try
                {
                    cnt[0].Update();
                }
                catch (Exception exc)
                {
                    sw.WriteLine(string.Concat("Could not update contact ", primaryKeyValue, ": ", exc.Message));
                }
            }

            sw.Close();
            csvReader.Close();
            actfm.LogOff();
            actfm.Dispose();
            actfm = null;
            GC.Collect();
            pf.Close();
            pf.Dispose();
            pf = null;
        }

        private void ImportDataExcel(SpreadsheetReader spreadsheetReader, string filename)
        {
            // Copies the destination login, temp folder and source tag from the form. The Excel
            // importer reads rows through the given SpreadsheetReader.
            ImportPackage package = new ImportPackage();
            package.EntityType = RecordType.Contact;
            package.CSVFileLocation = buttonCSVTempLocation.Text;
            package.SourceDBTag = textSourceDBTag.Text;
            package.SpreadsheetReader = spreadsheetReader;
            package.CSVXLS_ImportFilename = filename;
            package.DestUsername = textDestUsername.Text;
            package.DestDatabase = textDestDatabase.Text;
            package.DestPassword = textDestPassword.Text;

            EVLEVAN.DataBoss.Import.Excel excel = new EVLEVAN.DataBoss.Import.Excel();
            excel.Import(package, false);
        }

        private void ImportDataCSV(CsvReader csvReader, string filename)
        {
            // Same packing as the Excel path, except that rows come from the given CsvReader.
            ImportPackage package = new ImportPackage();
            package.EntityType = RecordType.Contact;
            package.CSVFileLocation = buttonCSVTempLocation.Text;
            package.CSVXLS_ImportFilename = filename;
            package.DestDatabase = textDestDatabase.Text;
            package.DestUsername = textDestUsername.Text;
            package.DestPassword = textDestPassword.Text;
            package.SourceDBTag = textSourceDBTag.Text;
            package.CSVReader = csvReader;

            EVLEVAN.DataBoss.Import.CSV csv = new EVLEVAN.DataBoss.Import.CSV();
            csv.Import(package, false);
        }

        #endregion

        #endregion
        
        #region Buttons

        private void textSourceDatabase_TextChanged(object sender, EventArgs e)
        {
            // Export needs the temp location, source database and source username to be non-empty.
            // The source password may be left blank.
            buttonExportData.Enabled =
                    (buttonCSVTempLocation.Text.Length > 0) &&
                    (textSourceDatabase.Text.Length > 0) &&
                    (textSourceUsername.Text.Length > 0);

        }

        private void textDestDatabase_TextChanged(object sender, EventArgs e)
        {
            // All three import buttons share one condition: a destination database and username.
            // The destination password is not checked.
            buttonImportAll.Enabled =
                (textDestDatabase.Text.Length > 0) &&
                (textDestUsername.Text.Length > 0);
            buttonImportFromExcel.Enabled =
                (textDestDatabase.Text.Length > 0) &&
                (textDestUsername.Text.Length > 0);
            buttonImportFromCSV.Enabled =
                (textDestDatabase.Text.Length > 0) &&
                (textDestUsername.Text.Length > 0);
            
        }

        private void buttonAbout_Click(object sender, EventArgs e)
        {
            // Layout is suspended while the modal About dialog is open and resumed once it closes.
            SuspendLayout();
            new AboutForm(_license, GetType().Assembly.GetName()).ShowDialog();
            ResumeLayout();
        }


        private void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            f.Filter = "Excel files (*.xlsx;*.xls)|*.xlsx;*.xls";

            if (DialogResult.Cancel == f.ShowDialog())
            {
                f.Dispose();
                return;
            }

            string fileName = f.FileName;
            // The extension is lower-cased and stripped of its dot, so "Book.XLSX" gives "xlsx".
            // Any other extension skips both branches, and the completion message is still shown.
            string extension = Path.GetExtension(fileName).ToLower().Replace(".", "");
            if (extension == "xlsx")
            {
                SpreadsheetReader reader = new DataStreams.Xlsx.XlsxReader(fileName);
                ImportDataExcel(reader, fileName);
            }
            else if (extension == "xls")
            {
                SpreadsheetReader reader = new DataStreams.Xls.XlsReader(fileName);
                ImportDataExcel(reader, fileName);
            }

            MessageBox.Show("Import complete.", AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void buttonTestProcedures_Click(object sender, EventArgs e)
        {
            // Logs on with the source credentials and keeps the session in the ACTFM field, which
            // the following calls read.
            ACTFM = new ActFramework();
            ACTFM.LogOn(textSourceDatabase.Text, textSourceUsername.Text, textSourcePassword.Text);

            // The application pass is read from the logged-on framework, so it can only be read after
            // LogOn succeeds.
            string applicationPass = GetApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
            SQLFunctions save = new SQLFunctions(ACTFM, GetCurrentDatabase(ACTFM), applicationPass);

            // A new GUID is used as the primary key value on each run.
            string GUID = Guid.NewGuid().ToString();
            string contactType = "Person";
            string query = "\texec dbo.dataBossInsertOrUpdateContacts @primaryKeyFieldValueString = '" + GUID + "', @contactTypeString = " + contactType + ", @emailAddressString = 'jane.doe@example.com', @firstNameString = NULL, @lastNameString = NULL, @addressLine1String = '100 Example Street', @addressLine2String = 'Suite 200', @cityString = 'Springfield', @provinceString = 'ST', @postalCodeString = '00000', @storySequence = 1, @storyBodyString = 'Mon Jan 09 08:51:11 PST 2012 BoxLoader.max', @phoneMainNumberString = '5550100000', @phoneDescriptionString = Main\t";
            ExecuteNonQuery(save, query);

            // Writes TestSetting, then reads TestResult, which is a different key. The value is
            // printed only when that preference exists.
            ACTFM.Preferences.UserPreferencesDB.SetUpdateGlobalPreferences("TestSetting", "TestValue");
            object result = ACTFM.Preferences.UserPreferencesDB.GetDBPreference("TestResult");
            if (result == null)
                return;
            Console.WriteLine(result);
        }
        #endregion
    }
}
