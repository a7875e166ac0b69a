/*
 * Backs up a database through ActFramework, exports each contact's original ID to a tab-separated
 * file, and strips RTF or HTML markup from one chosen column of a CSV file. BackupDatabase logs on
 * and passes Progress to the backup call as its callback. Progress reads the shared progformBackup
 * field, so that form must exist before the backup starts and is cleared only after it ends. The
 * CSV tool reads the file twice, once to count records and once from a copy while it rewrites the
 * chosen path, and hands text that is not RTF to HTMLToText. Long loops call Application.DoEvents
 * at intervals so the forms keep repainting.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Act.Framework;
using DataStreams.Csv;
using System.Text.RegularExpressions;
using Act.Framework.Contacts;
using System.Linq;
using Act.Framework.Database;
using System.Drawing.Imaging;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : XtraForm
    {
        /// <summary>
        /// An empty databaseIn selects interactive use: the user picks the database file, enters
        /// credentials in LoginForm and sees a completion message. Otherwise the given database,
        /// username and password are used as they are. The save dialog for the backup file appears
        /// in both cases, and cancelling any dialog returns before logon.
        /// </summary>
        internal void BackupDatabase(string databaseIn, string usernameIn, string passwordIn)
		{
			string newDatabase = "";
			string newUsername = "";
			string newPassword = "";
			if ( databaseIn == "" )
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Title = @"Select Database To Back Up";
				if( openFileDialog.ShowDialog() == DialogResult.Cancel )
				{
					return;
				}
				newDatabase = openFileDialog.FileName;
				openFileDialog.Dispose();
			}
			else
			{
				newDatabase = databaseIn;
			}
			// Guards against an empty path from the dialog; the method then returns without
			// logging on.
			if ( newDatabase == "" )
			{
				return;
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = @"Save Export File";
			if (saveFileDialog.ShowDialog() == DialogResult.Cancel )
			{
				return;
			}
			string backupFile = saveFileDialog.FileName;
			saveFileDialog.Dispose();

			if ( databaseIn == "" )
			{
			    LoginForm frmLoginForm = new LoginForm();
                if (frmLoginForm.ShowDialog() == DialogResult.Cancel)
				{
					return;
				}
				newUsername = frmLoginForm.Username;
				newPassword = frmLoginForm.Password;
			}
			else
			{
				newUsername = usernameIn;
				newPassword = passwordIn;
			}

			// ACTFM is a shared field; a failed LogOn shows a message and returns before any
			// progress form is created.
			ACTFM = new ActFramework();
			try
			{
				ACTFM.LogOn(newDatabase, newUsername, newPassword);
			}
			catch (Exception)
			{
				MessageBox.Show("Error opening supplied database file: is it locked?",
					AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// progformBackup must be created before BackupDatabase runs, because Progress updates
			// it on each callback.
			progformBackup = new ProgressForm();

			progformBackup.SetProgressMinimum( 0 );
			progformBackup.SetProgressMaximum( 100 );
			progformBackup.UpdateStatusText( "Backup step: backing up " + ACTFM.CurrentDatabase );
			progformBackup.Show();
			Application.DoEvents();
			// Progress runs during this call. The framework is logged off, disposed and its field
			// cleared only after the call returns, and the form is closed after that.
			ACTFM.BackupDatabase(backupFile, "", CompressionType.Normal, Progress, default(DatabaseBackupType));
            ACTFM.LogOff();
			ACTFM.Dispose();
			ACTFM = null;
			GC.Collect();
            progformBackup.Close();
			progformBackup.Dispose();
			progformBackup = null;
			if (databaseIn == "")
			{
				MessageBox.Show("Backup complete.", AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Maps the backup's file percentage onto the 0 to 100 bar set up in BackupDatabase. Values
		/// below 0 or above 100 show as 0, and the cast truncates fractions, so 42.7 shows as 42
		/// and 150 shows as 0.
		/// </summary>
		private void Progress(ProgressInfoEventArgs e)
		{
			float percentComplete = e.FilePercentComplete;
			if( ( percentComplete < 0 ) || ( percentComplete > 100 ) )
			{
				percentComplete = 0;
			}
			progformBackup.UpdateProgressBar((int)percentComplete, false);
            Application.DoEvents();
        }

		/// <summary>
		/// Logs on to the destination database named in the form's text boxes and writes a header
		/// plus one tab-separated line per contact to OriginalIDs.txt in the CSV temp folder. A
		/// failed logon shows the error text and exits the application.
		/// </summary>
		private void buttonExportOriginalIDs_Click(object sender, EventArgs e)
		{
			ProgressForm progform = new ProgressForm();
			progform.UpdateStatusText("Exporting original Online InfoCenter IDs...");
			progform.Show();
			Application.DoEvents();
			progform.UpdateSubStatusText("Opening database...");
			Application.DoEvents();

			ActFramework actFramework = new ActFramework();
			try
			{
				actFramework.LogOn(textDestDatabase.Text, textDestUsername.Text, textDestPassword.Text);
			}
			catch (Exception x)
			{
                MessageBox.Show(x.Message);
                Application.Exit();
                return;
			}

			string originalIdField = "Original ID from Online InfoCenter";
			actFramework.Contacts.GetContactFieldDescriptor(originalIdField, FieldNameType.DisplayName);

			StreamWriter sw = new StreamWriter(buttonCSVTempLocation.Text + @"\OriginalIDs.txt");
			sw.WriteLine("Contact ID\tOriginal ID");

			// The count of this list sets the progress bar maximum.
			ContactList contactList = actFramework.Contacts.GetContacts(null);
			progform.UpdateSubStatusText(string.Format("Getting contact list... {0} contacts", contactList.Count));

			progform.SetProgressMinimum( 0 );
			progform.SetProgressMaximum( contactList.Count );

			int count = 0;
			foreach (Contact contact in contactList)
			{
				// The bar is set before count is incremented, so it shows 0 for the first contact
				// and ends at Count - 1. DoEvents runs on the 1st, 101st, 201st contact and so on.
				progform.UpdateProgressBar(count, false);
				if ((count % 100) == 0)
				{
					Application.DoEvents();
				}
				count++;
				// The ID's string form loses its braces and is upper-cased, so {a1b2-...} is
				// written as A1B2-.... The second column is the contact's value of the original-ID
				// field, looked up by display name.
				sw.WriteLine(string.Format("{0}\t{1}", contact.ID.ToString().Replace(@"{", @"").Replace(@"}", "").ToUpper(), contact.Fields[originalIdField, FieldNameType.DisplayName]));
			}
			sw.Close();
			progform.UpdateSubStatusText("Finished!");
			Application.DoEvents();
			progform.Refresh();
			progform.Close();
			progform.Dispose();
			actFramework.LogOff();
			actFramework.Dispose();

			MessageBox.Show( "Finished exporting original Online InfoCenter IDs.",AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Rewrites a user-chosen CSV so that one chosen column holds plain text. The first read
		/// only counts records for the progress bar. The user then picks a column from the
		/// alphabetically sorted headers, and records are copied from the .original backup back
		/// into the chosen path with that column converted.
		/// </summary>
		private void buttonStripRTFHTMLCodes_Click(object sender, EventArgs e)
		{
			string csvTempFile;
			string csvOriginalFile;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Select CSV to remove RTF and HTML codes";
			openFileDialog.InitialDirectory = buttonCSVTempLocation.Text;
			if (openFileDialog.ShowDialog() == DialogResult.Cancel)
			{
				openFileDialog.Dispose();
				return;
			}
			else
			{
				csvTempFile = openFileDialog.FileName;
				csvOriginalFile = csvTempFile + ".original";
				openFileDialog.Dispose();

				CsvReader csvData = new CsvReader(csvTempFile);
				csvData.ReadHeaders();
				csvData.Settings.SafetySwitch = false;

				string[] headers = csvData.Headers;

				// The sorted list only feeds the picker; the output keeps the original header
				// order.
				var sortedHeaders = headers
						.OrderBy(x => x)
						.ToList();

				// Every record is read only to count them; CurrentRecord after the last read is
				// the total used as the progress maximum.
				while (csvData.ReadRecord())
				{
				}
				ulong recordCount = csvData.CurrentRecord;
				csvData.Close();

				FieldPicker fpicker = new FieldPicker(sortedHeaders, "Select Bio/Code(X) fields that may have RTF or HTML codes");
				if (fpicker.ShowDialog() == DialogResult.Cancel)
				{
					fpicker.Dispose();
					return;
				}

				string selectedAlias = fpicker.SelectedAlias;
				fpicker.Dispose();

				// columnIndex ends as the index of the selected column, or stays -1 if no header
				// matches. j always equals i here.
				int columnIndex = -1;
				int j = 0;
				int i;

				CsvWriter csvWriter;

				string[] outLine;

				for (i = 0; i < headers.Length; i++)
				{
					if (headers[i] == selectedAlias)
					{
						columnIndex = j;
						break;
					}
					j += 1;
				}
				if (columnIndex >= 0)
				{
					RichTextBox richTextBox = new RichTextBox();
					ProgressForm progform = new ProgressForm();
					progform.SetProgressMinimum(0);
					progform.SetProgressMaximum((int)recordCount);

					// The chosen file is rewritten in place and its old contents are kept beside
					// it with ".original" added, replacing the copy an earlier run left there.
					File.Copy(csvTempFile, csvOriginalFile, true);
					csvData = new CsvReader(csvOriginalFile);
					csvData.ReadHeaders();
					csvData.Settings.SafetySwitch = false;
					csvWriter = new CsvWriter(csvTempFile);
					// Headers are written in their original order, so each output row lines up
					// with the values read from the copy.
					csvWriter.WriteRecord(headers.ToArray());

					i = -1;

					// i starts at -1 so the first record is 0. The bar moves only on records 0,
					// 1000, 2000 and so on, and after the loop i holds the index of the last
					// record, or -1 for a file with no data rows.
					while (csvData.ReadRecord()) 
					{
						i += 1;
						if( (i % 1000) == 0 )
						{
                            progform.UpdateProgressBar(i, false);
						}
						outLine = csvData.Values;
						string originalText = outLine[columnIndex];
						// Text containing \rtf1 is loaded into the hidden RichTextBox, whose Text
						// property gives the content without RTF control words. Text with a tag
						// opener or one of the two entities goes to HTMLToText, and anything else
						// is written unchanged.
						if( originalText.Contains("\\rtf1") )
						{
							richTextBox.Rtf = originalText;
							outLine[columnIndex] = richTextBox.Text;
						}
						else if( originalText.Contains("<") || originalText.Contains("&nbsp;") || originalText.Contains("&amp;") )
						{
							outLine[columnIndex] = HTMLToText( originalText );
						}
						csvWriter.WriteRecord(outLine);
					}
					csvWriter.Close();
					csvData.Close();
					progform.UpdateProgressBar(i, true);
					MessageBox.Show("RTF and HTML codes removed.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show("Selected field not present in CSV file.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Turns an HTML fragment into one line of text in a fixed order: collapse whitespace, drop
		/// head and script blocks, strip the remaining tags, decode the listed entities, and turn
		/// leftover RTF markers into spaces. For example "&lt;p&gt;A&amp;amp;B&lt;/p&gt;\n" becomes
		/// "A&amp;B ": the newline turns into a space, the p tags vanish and &amp;amp; becomes
		/// &amp;.
		/// </summary>
		public string HTMLToText(
					 string HTMLCode)
		{
			// Remove new lines since they are not visible in HTML
			HTMLCode = HTMLCode.Replace("\n", " ");

			// Remove tab spaces
			HTMLCode = HTMLCode.Replace("\t", " ");

			// Remove multiple white spaces from HTML
			HTMLCode = Regex.Replace(HTMLCode, @"\s+", " ");

			// Remove HEAD tag
			HTMLCode = Regex.Replace(HTMLCode, @"<head.*?</head>",
								   "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// Remove any JavaScript
			HTMLCode = Regex.Replace(HTMLCode, @"<script.*?</script>",
				   "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// Remove all HTML tags before the entities are decoded, so escaped text such as
			// "&lt;b&gt;" stays as text
			StringBuilder sbHTML = new StringBuilder(Regex.Replace(HTMLCode, @"<[^>]*>", ""));

			// Replace special characters like &, <, >, " etc.
			// OldWords and NewWords are paired by index and must keep the same length and order.
			string[] OldWords = {
					"&nbsp;", "&amp;", "&quot;", "&lt;","&bull;",
					"&gt;", "&reg;", "&copy;", "&circ;","&#216;"
									};
			string[] NewWords = { " ", "&", "\"", "<", "•", ">", "®", "©", "ˆ", "Ø" };

			// Entities are replaced one at a time in array order; an entity not in the list stays
			// as written.
			for (int i = 0; i < OldWords.Length; i++)
			{
				sbHTML.Replace(OldWords[i], NewWords[i]);
			}

			// Runs after tag stripping and entity decoding, so these RTF markers are turned into
			// spaces wherever they remain.
			sbHTML.Replace("{\\rtf1", " ");
			sbHTML.Replace("\\par", " ");

			return sbHTML.ToString();
		}

        /// <summary>
        /// Only forwards the click to ProcessImages, passing on neither the sender nor the event
        /// data.
        /// </summary>
        private void buttonImages_Click(object sender, EventArgs e)
        {
            ProcessImages();
        }
    }
}
