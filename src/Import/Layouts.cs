/*
 * Rewrites layout files so that the field names embedded in them point at the fields of a
 * destination Act database. Import first logs on with the package's credentials and builds two
 * maps. One links a source "Table.Column" to a layout field name, read from "Atty Nb.csv"; the
 * other links a layout field name to a destination "Table.Column", read from the database's field
 * descriptors. Every file in the CSV folder whose name contains "Nb" is then copied to the
 * workgroup's AttyM folder, moved to an "_old" backup and rewritten line by line, with each Base64
 * name inside a Binary element decoded, passed through both maps and re-encoded. Progress goes to
 * a log file and to a progress form that is shown when first needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using DataStreams.Csv;
using Keystroke.SQLFunctions;
using EVLEVAN.DataBoss;
using HtmlAgilityPack;
using Act.Framework;
using Act.Framework.Groups;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.ComponentModel;
using Act.Framework.Collections;
using System.Runtime.CompilerServices;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Implementation of non-interactive layouts import.
    /// </summary>
    class Layouts
    {
        /// <summary>
        /// Session opened in Import; GetDestinationFields reads descriptors through it, so it must
        /// be logged on before that call, and Import logs it off and disposes it at the end.
        /// </summary>
        Act.Framework.ActFramework ACTFM;
        /// <summary>
        /// Created by the first UpdateStatus call and disposed near the end of Import.
        /// </summary>
        ProgressForm progForm;
        Log.Logger logger;
        /// <summary>
        /// Marker searched for on each layout line; a line without it is written out unchanged.
        /// </summary>
        const string binaryStart = "<Binary>";
        const string binaryEnd = "</Binary>";
        const string delimHash = ">";
        /// <summary>
        /// Source "Table.Column" mapped to a layout field name; filled by GetSourceFieldNames in
        /// reversed mode.
        /// </summary>
        Hashtable htSource;
        /// <summary>
        /// Field name with a "&lt;Binary&gt;" prefix mapped to destination "Table.Column"; filled
        /// by GetDestinationFields.
        /// </summary>
        Hashtable htDest;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.GroupBox groupStep1;
        private System.Windows.Forms.Button buttonCreateSource;
        private System.Windows.Forms.Label labelStep1;
        private System.Windows.Forms.GroupBox groupStep2;
        private System.Windows.Forms.Label labelStep2;
        private System.Windows.Forms.GroupBox groupStep3;
        private System.Windows.Forms.Label labelStep3;
        private System.Windows.Forms.TextBox textLayoutFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonBrowse_Layout;
        private System.Windows.Forms.TextBox textSourceDef;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonBrowse_Source;
        private System.Windows.Forms.GroupBox groupStep4;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Label label3;
        private readonly System.ComponentModel.Container components;

        /// <summary>
        /// Steps run in a fixed order: logon, both maps, copy, then rewrite, because
        /// GetDestinationFields needs the open session and the rewrite needs both maps. A failed
        /// logon shows a message box unless isAuto is set and returns before any file is touched;
        /// copy and backup failures are only logged and the run goes on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            // Start logger
            logger = new Log.Logger(importPackage.CSVFileLocation + "log.txt");
            logger.OpenLog(/* bTimeStamp = */ true, /* bAbort = */ false);
            // A blank destination database or user name ends the run before logon, leaving the log
            // opened above still open.
            if (importPackage.DestDatabase.Trim() == string.Empty ||
                importPackage.DestUsername.Trim() == string.Empty)
                return;
            try
            {
                UpdateStatus(this.logger.WriteLogger("Import Cloud Attachments1 - Started..."));

                // Any exception from creating the framework or logging on lands in the catch below
                // and ends the import.
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase,
                    importPackage.DestUsername,
                    importPackage.DestPassword
                    );
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Imported aborted..."));
                if (!isAuto)
                    System.Windows.Forms.MessageBox.Show(Localization.Common.ErrorMsg + ex.Message,
                        Localization.Common.ErrorMsgTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return;
            }
            // Import
            this.htSource = GetSourceFieldNames(importPackage.CSVFileLocation, /* bReverse = */ true);
            // Without the field map no layout can be converted: the import ends here.
            if (this.htSource == null)
            {
                UpdateStatus(logger.WriteLogger("Imported aborted..."));
                this.logger.CloseLog();
                // The session is already open on this path, so it is logged off and disposed
                // before returning.
                ACTFM.LogOff();
                ACTFM.Dispose();
                return;
            }
            // Built only after logon has succeeded, since it reads descriptors through ACTFM.
            this.htDest = this.GetDestinationFields();

            // Appending a backslash when missing keeps the folder name from being glued onto the
            // last path segment, so a path ending in "WG" gives "WG\AttyM\".
            string workgroupPath = ACTFM.SupplementalFileManager.Workgroup.Path;
            if (!workgroupPath.EndsWith("\\"))
                workgroupPath = workgroupPath + "\\";
            string path = workgroupPath + "AttyM\\";
            System.IO.Directory.CreateDirectory(path);

            string[] files = System.IO.Directory.GetFiles(importPackage.CSVFileLocation, "*Nb*");
            List<string> copiedLayouts = new List<string>();
            for (int i = 0; i < files.Length; i++)
            {
                var srcFile = files[i];
                var destFile = path + System.IO.Path.GetFileName(srcFile);
                //      Copy the layouts to the workgroup
                try
                {
                    // Overwrite is on, so a rerun replaces earlier copies; only copies that
                    // succeeded are added to the list rewritten below.
                    System.IO.File.Copy(srcFile, destFile, true);
                    copiedLayouts.Add(destFile);
                }
                catch (Exception ex)
                {
                    this.logger.WriteLogger("Exception copying files : " + destFile);
                }

            }
            //  Rewrite the field references of each copied layout
            foreach (var srcFileName in copiedLayouts)
            {
                var srcFileBaseName = Path.GetFileNameWithoutExtension(srcFileName);
                var srcFileExtn = Path.GetExtension(srcFileName);
                var srcFilePath = Path.GetDirectoryName(srcFileName);
                if (!srcFilePath.EndsWith("\\"))
                    srcFilePath = srcFilePath + "\\";

                // For a copy named "Main Nb.cl" the backup becomes "Main Nb_old.cl" in the same
                // folder.
                string newPath = String.Format("{0}{1}_old{2}", srcFilePath, srcFileBaseName, srcFileExtn);
                try
                { 

                    // A backup left by an earlier run is replaced. A layout whose backup cannot be
                    // made is logged and left as copied.
                    System.IO.File.Delete(newPath);
                    System.IO.File.Move(srcFileName, newPath);
                }
                catch
                {
                    this.logger.WriteLogger("Exception copying files : " + newPath);
                    continue;
                }

                // Reads the backup and writes the rewritten layout under the copied file's name,
                // so the workgroup file ends up converted while the backup keeps the copy as it
                // was.
                using (StreamReader srcLayout = new StreamReader(newPath, Encoding.UTF8))
                {
                    using (StreamWriter destLayout = new StreamWriter(srcFileName, false, Encoding.UTF8))
                    {
                        long counter = 0;
                        string newLine;
                        string originalLine = string.Empty;
                        while ((newLine = srcLayout.ReadLine()) != null)
                        {
                            if (newLine.IndexOf(binaryStart) > -1)
                            {
                                originalLine = newLine;
                                // Removes both markers and every space; anything else on the line
                                // stays in the string handed to Decode.
                                string encodedName = newLine.Replace(binaryStart, string.Empty).Replace(binaryEnd, string.Empty).Replace(
                                    " ", string.Empty);
                                string lineWithoutSpaces = newLine.Replace(" ", string.Empty);
                                // Removing the space-free line from the original leaves just its
                                // leading spaces when the rest holds none, so "
                                // <Binary>X</Binary>" gives cur "    ", kept as indentation below.
                                string cur = originalLine.Replace(lineWithoutSpaces, string.Empty);
                                // The decoded name is looked up directly as a key in htSource.
                                // Keys there are the source "Table.Column" (read reversed), and
                                // each value is the "<Binary>" name that htDest is keyed by.
                                string name = Decode(encodedName);

                                // A name missing from either map leaves the line exactly as read.
                                if (this.htSource.ContainsKey(name))
                                {
                                    string sourceField = this.htSource[name].ToString();
                                    if (this.htDest.ContainsKey(sourceField))
                                    {
                                        // The destination value is "Table.Column", encoded back to
                                        // Base64 from its UTF-8 bytes.
                                        string destField = Encode(this.htDest[sourceField].ToString());
                                        // The rebuilt line holds only the indentation and the new
                                        // element; any text that followed the closing marker is
                                        // not written.
                                        var updatedLine = cur + binaryStart + destField + binaryEnd;
                                        destLayout.WriteLine(updatedLine);
                                    }
                                    else
                                        destLayout.WriteLine(newLine);
                                }
                                else
                                    destLayout.WriteLine(newLine);
                            }
                            else
                                destLayout.WriteLine(newLine);
                            counter++;
                        }
                        destLayout.Close();
                    }
                    srcLayout.Close();
                }
            }
            // Reached even when some files failed to copy or back up, because those failures were
            // only logged.
            UpdateStatus(this.logger.WriteLogger("Successfully Imported"));

            // Free resources
            if (progForm != null)
                progForm.Dispose();

            // Close log
            this.logger.CloseLog();
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }

        /// <summary>
        /// On first use shows the form and runs DoEvents once so it can paint while Import keeps
        /// the calling thread busy; later calls only change its text.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
            if (this.progForm == null)
            {
                this.progForm = new ProgressForm();
                this.progForm.Show();
                Application.DoEvents();
            }
            this.progForm.UpdateStatusText(msgIn);
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes, the form in which field names appear between the Binary
        /// markers.
        /// </summary>
        public static string Encode(string str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str)); //base64Encode
        }
        /// <summary>
        /// Each decoded byte becomes one character through Strings.Chr and bytes 0 to 31 are
        /// dropped, so a multi-byte UTF-8 character comes back as several characters and a trailing
        /// line break disappears. Invalid Base64 makes FromBase64String throw FormatException.
        /// </summary>
        public static string Decode(string str)
        {
            byte[] bytes = Convert.FromBase64String(str);
            StringBuilder sb = new StringBuilder();
            foreach (byte byt in bytes)
            {
                // Parsing the byte's text only widens it to int, so byte 65 gives 65.
                int integer = int.Parse(byt.ToString());
                // skip control characters
                if (integer > 31)
                    sb.Append(Microsoft.VisualBasic.Strings.Chr(integer));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Maps Company, Contact, Group and Opportunity field descriptors
        /// to a Hashtable for easy access.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Collections.Hashtable GetDestinationFields()
        {
            // Create a new Hashtable
            Hashtable htDest = new Hashtable();

            // Add Company field names
            var cfd = ACTFM.Companies.GetCompanyFieldDescriptors();
            // The alias is used when present, the display name otherwise. Descriptors are read for
            // Companies, Contacts, Groups and then Opportunities, so a name already taken by an
            // earlier kind keeps its first "Table.Column".
            for (int i = 0; i < cfd.Length; i++)
            {
                var key = cfd[i].Alias;
                if (key == null || key == "")
                    key = cfd[i].DisplayName;
                // Entries are stored with a "<Binary>" prefix, so the check tests that key and
                // the first descriptor of a repeated name wins.
                if (!htDest.Contains("<Binary>" + key))
                    htDest.Add("<Binary>" + key, string.Format("{0}.{1}", cfd[i].TableName, cfd[i].ColumnName));
            }

            // Add Contact field names
            var dfd = ACTFM.Contacts.GetContactFieldDescriptors();
            for (int i = 0; i < dfd.Length; i++)
            {
                var key = dfd[i].Alias;
                if (key == null || key == "")
                    key = dfd[i].DisplayName;
                if (!htDest.Contains("<Binary>" + key))
                    htDest.Add("<Binary>" + key, string.Format("{0}.{1}", dfd[i].TableName, dfd[i].ColumnName));
            }

            // Add Group field names
            var gfd = ACTFM.Groups.GetGroupFieldDescriptors();
            for (int i = 0; i < gfd.Length; i++)
            {
                var key = gfd[i].Alias;
                if (key == null || key == "")
                    key = gfd[i].DisplayName;
                if (!htDest.Contains("<Binary>" + key))
                    htDest.Add("<Binary>" + key, string.Format("{0}.{1}", gfd[i].TableName, gfd[i].ColumnName));
            }

            // Add Opportunity field names
            var mfd = ACTFM.Opportunities.GetMutableEntityFieldDescriptors();
            for (int i = 0; i < mfd.Length; i++)
            {
                var key = mfd[i].Alias;
                if (key == null || key == "")
                    key = mfd[i].DisplayName;
                if (!htDest.Contains("<Binary>" + key))
                    htDest.Add("<Binary>" + key, string.Format("{0}.{1}", mfd[i].TableName, mfd[i].ColumnName));
            }

            return htDest;
        }

        /// <summary>
        /// Maps the source field definitions of the CSV file to a Hashtable
        /// for easy access.
        /// </summary>
        /// <param name="csvPath"></param>
        /// <param name="bReverse"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Hashtable GetSourceFieldNames(string csvPath, bool bReverse)
        {
            // Reads "Atty Nb.csv" from csvPath and returns null after an error box when the file
            // is missing, which Import treats as an abort. The box appears even in automatic runs,
            // because this method has no isAuto argument.
            Hashtable ht;
            DataStreams.Csv.CsvReader csv;
            string csvFile;
            string sFile = csvPath + "\\Atty Nb.csv";
            if (!File.Exists(sFile))
            {
                System.Windows.Forms.MessageBox.Show(string.Format("The import file '{0}' cannot be loaded.", sFile),
                    Localization.Common.ErrorMsgTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return null;
            }

            // Create a new Hashtable
            ht = new Hashtable();

            // Create a New CSV File Reader
            csv = new CsvReader(sFile);
            // The first record supplies the headers, so the columns below are read by name.
            csv.ReadHeaders();
            while (csv.ReadRecord())
            {
                csvFile = csv["MNTTABLE"];
                // Rows for any other MNTTABLE value are skipped and never reach the map.
                if ((csvFile == "Company")
                 || (csvFile == "Contact")
                 || (csvFile == "Companycontactdetails")
                 || (csvFile == "Notes")
                 || (csvFile == "Attyworksheet")
                  )
                {
                    // The key joins the statement field, "<Binary>" and FIELDNAME, and the value
                    // is "MNTTABLE.COLUMNNAME"; bReverse swaps them, so a layout's "Table.Column"
                    // finds the "<Binary>" name that the destination fields are keyed by. A
                    // repeated key makes Add throw.
                    if (bReverse)
                        ht.Add(csv["MNTTABLE"] + "." + csv["COLUMNNAME"], csv[LayoutFieldListColumns.Statement] + "<Binary>" + csv["FIELDNAME"]);
                    else
                        ht.Add(csv[LayoutFieldListColumns.Statement] + "<Binary>" + csv["FIELDNAME"], csv["MNTTABLE"] + "." + csv["COLUMNNAME"]);
                }
            }
            csv.Close();
            return ht;
        }

    }}
