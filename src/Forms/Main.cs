/*
 * Provides the main window that gathers source and destination database paths and credentials plus
 * a working folder, and exports source data into that folder. The constructor reads the command
 * line and restores the fields from the registry; Main_Load then either handles a deactivation
 * request or validates the licence before the about details load. Export first checks that the
 * folder exists, may clear old .uid and .log files, runs ExportData, then reads the package file
 * in the folder to show which database it came from. The licence state fields are shared between
 * LicenseCheck, LicenseError and Main_Load.
 */
#region USING DIRECTIVES

using System;
using System.Windows.Forms;
using System.IO;

using Act.Framework;

using DataStreams.Csv;

using DeployLX.Licensing.v5;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;

using EVLEVAN.DataBoss.Export;
using EVLEVAN.Licensing;

#endregion

namespace EVLEVAN.DataBoss.Forms
{
	public partial class Main : DevExpress.XtraEditors.XtraForm
	{
		private ActFramework ACTFM;
		/// <summary>
		/// Turns the hide-login value read from the registry as text into the checkbox's boolean.
		/// </summary>
		private readonly Parser parser = new Parser();
		/// <summary>
		/// Set by LicenseCheck; it is the licence Main_Load deactivates once the expiry date has
		/// passed.
		/// </summary>
		internal SecureLicense _license = null;
		/// <summary>
		/// Stays true unless a validation completes and reports a non-trial licence.
		/// </summary>
		internal bool _IsTrial = true;
		internal bool _NoLicense = false;
		/// <summary>
		/// Set by the constructor from the first argument and read by Main_Load to choose the
		/// deactivation path.
		/// </summary>
		internal bool isDeactivate;

		/// <summary>
		/// Holds the fixed end date, or DateTime.MaxValue when the licence has none, so the expiry
		/// test in Main_Load can then never be true.
		/// </summary>
		private DateTime dateExpiration;
		private string ExePath;
		private StreamWriter sw;
		private bool isLocked = false;
		private ProgressForm progformBackup;

		#region CONTROLS

		private System.ComponentModel.IContainer components;
		private PanelControl panelTop;
		private PanelControl panelBottom;
		private XtraTabControl xtraTabControl;
		private XtraTabPage tabPageACTDatabases;
		private DefaultLookAndFeel defaultLookAndFeel1;
		private GroupControl groupControl2;
		private TextEdit textDestPassword;
		private TextEdit textDestUsername;
		private LabelControl labelControl4;
		private LabelControl labelControl5;
		private ButtonEdit textDestDatabase;
		private LabelControl labelControl6;
		private GroupControl groupControl1;
		private TextEdit textSourcePassword;
		private TextEdit textSourceUsername;
		private LabelControl labelControl3;
		private LabelControl labelControl2;
		private ButtonEdit textSourceDatabase;
		private LabelControl labelControl1;
		private SimpleButton buttonExportData;
		private LabelControl labelControl7;
		private SimpleButton buttonImportContacts;
		private SimpleButton buttonImportUsers;
		private SimpleButton buttonImportGroups;
		private SimpleButton buttonImportNotes;
		private SimpleButton buttonImportHistory;
		private SimpleButton buttonImportActivities;
		private SimpleButton buttonImportOpportunities;
		private SimpleButton buttonImportCompanies;
		private SimpleButton buttonProducts;
		private SimpleButton buttonImportPicklists;
		private SimpleButton buttonImportProcesses;
		private SimpleButton buttonImportActivityTypes;
		private SimpleButton buttonImportResources;
		private SimpleButton buttonImportCompanyMembership;
		private SimpleButton buttonImportGroupMembership;
		private SimpleButton buttonOppMembership;
		private SimpleButton buttonSecondary;
		private SimpleButton buttonImportRelationships;
		private XtraTabPage tabPageAdvancedImport;
		private SimpleButton buttonImportAll;
		private GroupControl groupRelations;
		private GroupControl groupSubEntities;
		private GroupControl groupMainEntities;
		private GroupControl groupBasics;
		private LabelControl labelControl9;
		private LabelControl labelControl8;
		private GroupControl groupControl3;
		private SimpleButton buttonExit;
		private SimpleButton buttonTestProcedures;
		private LabelControl labelControl10;
		private LabelControl labelDatabaseInLocation;
		private SimpleButton buttonImportClearedActivities;
		private SimpleButton buttonLayouts;
		private SimpleButton buttonFieldPicklists;
		private SimpleButton buttonOppStatus;
		private SimpleButton buttonSaveSetup;
		private TextEdit textSourceDBTag;
		private LabelControl labelControl11;
		private XtraTabPage xtraPageOptions;
		private CheckEdit checkNoActLogin;
		private SimpleButton buttonProductServices;
		private SimpleButton buttonPhone;
		private SimpleButton buttonEmail;
		private PictureEdit pictureLogo;
		private SimpleButton buttonCustomTables;
		private SimpleButton buttonImportFromExcel;
		private SimpleButton buttonImportFromCSV;
		private XtraTabPage tabPageTools;
		private SimpleButton buttonShowClearedActivities;
		private SimpleButton buttonPrivateRecords;
		private SimpleButton buttonReindexDatabase;
		private SimpleButton buttonDeleteTempFiles;
		private LabelControl labelTempFileData;
		private System.Windows.Forms.Label labelMatchRecords;
		private SimpleButton buttonBackupDatabase;
		internal CheckEdit checkImportClearedActivities;
		internal CheckEdit checkStripRtfHtml;
		internal CheckEdit checkDontIDMatch;
		internal ButtonEdit buttonCSVTempLocation;
		internal CheckEdit checkRemoveExistingUIDLOGFiles;
		private SimpleButton buttonExportOriginalIDs;
		private System.Windows.Forms.Label label3;
		private SimpleButton buttonStripRTFHTMLCodes;
		private System.Windows.Forms.Label label4;
		private SimpleButton buttonImages;
		private System.Windows.Forms.Label label5;
		internal CheckEdit checkSkipRecords;
		private System.Windows.Forms.Label label6;
		private SpinEdit spinRecordSkip;
		private SimpleButton buttonCreateBlankAttachments;
		private SimpleButton buttonBackup;
		private XtraTabPage tabPageHelpAbout;
		private System.Windows.Forms.TextBox textLicenseData;
		private LabelControl labelControl12;
		private HyperlinkLabelControl hyperlinkKeystroke;
		private LabelControl labelCopyright;
		private SimpleButton buttonKeystrokeProducts;
		private SimpleButton buttonDeactivate;
		private SimpleButton buttonHelpManual;
		private SimpleButton buttonOnlineSupport;
		private SimpleButton buttonContactSupport;
		private SimpleButton buttonAbout;
		private HyperlinkLabelControl linkSupport;
		private HyperlinkLabelControl linkService;
		private PictureEdit pictureDatabases;

		#endregion

		#region MAIN

		public Main(string[] args)
		{
			// Must run before GetRegInfo, which writes into the controls this creates.
			InitializeComponent();

			// With a null array the null-conditional gives a null length, the comparison is false
			// and the block is skipped.
			if (args?.Length > 0)
			{
				string SNDArgument = SNDecrypt(args[0]);

				// The argument has already been upper-cased, so "*de*" and "*De*" also request
				// deactivation.
				if (SNDArgument == "*DE*")
				{
					isDeactivate = true;
				}
			}

			GetRegInfo();
		}

		/// <summary>
		/// Reads the command-line argument in its plainest form: the text upper-cased, so a
		/// deactivation request may be given in any case.
		/// </summary>
		private static string SNDecrypt(string argument)
		{
			return ToUpperText(argument);
		}

		private void Main_Load(object sender, EventArgs e)
		{
			if (isDeactivate)
			{
				try
				{
					// Deactivation validates with a null type, while the normal check in
					// LicenseCheck passes typeof(Main).
					LicenseValidationRequestInfo DataLicInfo = GetLicenseRequestInfo("YOUR_LICENSE_KEY", Properties.Resources.dataBoss4Act);

					// Asks the validation to show no window of its own: its refusal reaches the user
					// through the message below.
					SetDontShowForms(DataLicInfo, true);

					SecureLicense license = ValidateLicense(this, null, DataLicInfo);

					if (license != null)
					{
						DeactivateLicense(license, this, typeof(Main), null);
					}
					else
					{
						MessageBox.Show("No license was found to deactivate.");
					}
				}
				catch (NoLicenseException eex)
				{
					MessageBox.Show("Deactivation Error: " + eex.Message);
				}

				// Application.Exit does not stop this method, so it returns before GetAboutInfo,
				// which needs a licence.
				Application.Exit();
				return;
			}
			else
			{
				// A true result means validation failed, so the application closes without loading
				// the about details.
				if (LicenseError())
				{
					Application.Exit();
					return;
				}
				else if (DateTime.Now > dateExpiration)
				{
					MessageBox.Show("Your license has expired.", AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);

					// A fresh request object, used only to keep deactivation from showing its own
					// windows.
					LicenseValidationRequestInfo DataLicInfo = new LicenseValidationRequestInfo();

					SetDontShowForms(DataLicInfo, true);

					DeactivateLicense(_license, this, typeof(Main), DataLicInfo);

					Application.Exit();
					return;
				}
			}

			GetAboutInfo();
		}

		/// <summary>
		/// Returns true when LicenseCheck reports a failure, recording it in _NoLicense; a
		/// NoLicenseException caught here also shows its message first.
		/// </summary>
		private bool LicenseError()
		{
			bool result = false;

			try
			{
				_NoLicense = LicenseCheck();

				if (_NoLicense)
				{
					result = true;
				}
			}
			catch (NoLicenseException eex)
			{
				NoLicenseMessage(eex);

				_NoLicense = true;

				result = true;
			}

			return result;
		}

		/// <summary>
		/// Returns true when any validation step throws and false when all complete, so true means
		/// failure. Success fills _license, dateExpiration and _IsTrial in that order.
		/// </summary>
		private bool LicenseCheck()
		{
			// Validate License
			SerialInfoData SID;
			bool hasException = false;

			try
			{
				LicenseValidationRequestInfo DataLicInfo = GetLicenseRequestInfo("YOUR_LICENSE_KEY", Properties.Resources.dataBoss4Act);

				_license = ValidateLicense(this, typeof(Main), DataLicInfo);

				FindLimitByType(GetLicenseLimits(_license), typeof(ActivationLimit), false);

				SID = GetSerialInfoNoUser(GetSerialNumber(_license));

				// A FixedEndDate licence stores its own expiry date; any other expiration type
				// gets DateTime.MaxValue.
				dateExpiration = GetLicenseType(SID) == ExpirationType.FixedEndDate ? GetExpirationDate(SID) : DateTime.MaxValue;

				_IsTrial = IsTrialLicense(_license);
			}
			catch
			{
				hasException = true;
			}

			return hasException;
		}

		private void NoLicenseMessage(NoLicenseException eex)
		{
			string info = eex.GetBaseException().Message;

			// Removes the base exception's text and carriage returns from the outer message.
			// Example: "Could not validate.\r\nDetail" with base "Detail" becomes "Could not
			// validate.\n", and Trim leaves "Could not validate.".
			MessageBox.Show(eex.Message.Replace(info, string.Empty).Replace("\r", string.Empty).Trim(), "No License", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void GetRegInfo()
		{
			// The folder is restored first so the database label can be refreshed from any package
			// file already in it; an empty value skips that check.
			buttonCSVTempLocation.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\CSV\TempLocation", "");

			if (buttonCSVTempLocation.Text != "")
			{
				CheckDatabaseInLocation();
			}

			textDestDatabase.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdb", "");
			textDestUsername.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdbusername", "");
			textDestPassword.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdbpassword", "");
			textSourceDatabase.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\SourceDB", "");
			textSourceUsername.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\Username", "");
			textSourcePassword.Text = Registry.GetRegistry(@"Software\BelmeLin\Datastreams\Password", "");
			// This read passes a key, a value name and a default of "false", so a missing value
			// leaves the checkbox clear.
			checkNoActLogin.Checked = parser.GetBoolValue(Registry.GetRegistry(@"Software\BelmeLin\Datastreams\CSV", "hide_ACT_login", "false"));
		}

		/// <summary>
		/// Writes back the same keys GetRegInfo reads, except the hide-login setting, which is not
		/// saved here.
		/// </summary>
		private void SetRegInfo()
		{
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\CSV\TempLocation", buttonCSVTempLocation.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdb", textDestDatabase.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdbusername", textDestUsername.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\CSV\destinationdbpassword", textDestPassword.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\SourceDB", textSourceDatabase.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\Username", textSourceUsername.Text);
			Registry.SetRegistry(@"Software\BelmeLin\Datastreams\Password", textSourcePassword.Text);
		}

		#endregion

		#region EVENTS

		private void textSourceDatabase_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Both database fields share the browser; the sender is the field that receives the
			// chosen path.
			this.BrowseDatabases(sender);
		}

		private void textDestDatabase_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			this.BrowseDatabases(sender);
		}

		private void buttonExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		#endregion

		#region METHODS

		/// <summary>
		/// A cancelled dialog leaves the field's text unchanged.
		/// </summary>
		private void BrowseDatabases(object sender)
		{
			ButtonEdit textDB = (ButtonEdit)sender;

			using (var ofd = new System.Windows.Forms.OpenFileDialog())
			{
				ofd.Filter = "SQL ACT! Databases (*.pad)|*.pad";

				if (ofd.ShowDialog() != DialogResult.Cancel)
				{
					textDB.Text = ofd.FileName;
				}
			}
		}

		/// <summary>
		/// Returns true only when the folder text is non-empty and names an existing directory;
		/// each failing case shows its own message.
		/// </summary>
		private bool DoesExportFolderExist()
		{
			if (buttonCSVTempLocation.Text != "")
			{
				if (!System.IO.Directory.Exists(buttonCSVTempLocation.Text))
				{
					MessageBox.Show("The provided import folder does not exist.\n\nPlease provide an import folder that exist and try again.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			else
			{
				MessageBox.Show("Please provide the export folder in the Create Import Files tab.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		private void buttonExportData_Click(object sender, EventArgs e)
		{
			if (DoesExportFolderExist())
			{
				// Each delete ignores its own failure, so a locked file stays and the export still
				// goes ahead.
				if (this.checkRemoveExistingUIDLOGFiles.Checked)
				{
					foreach (string filepathUID in Directory.GetFiles(buttonCSVTempLocation.Text, @"*.uid"))
					{
						try
						{
							File.Delete(filepathUID);
						} catch { }
					}

					// remove log files if any from previous conversion
					foreach (string filepathLOG in Directory.GetFiles(buttonCSVTempLocation.Text, @"*.log"))
					{
						try
						{
							File.Delete(filepathLOG);
						} catch { }
					}
				}

				// The package carries the source connection fields and the working folder into the
				// export.
				ExportPackage ex_package = new ExportPackage();

				ex_package.SourceDatabase = textSourceDatabase.Text;
				ex_package.SourceUsername = textSourceUsername.Text;
				ex_package.SourcePassword = textSourcePassword.Text;
				ex_package.TempfileLocation = buttonCSVTempLocation.Text;


				ExportData dx = new ExportData();
				// The checkbox value is passed as a flag alongside the package.
				dx.ExportSQL(ex_package, checkNoActLogin.Checked);

				// Refreshes the database label, which reads the package file written to the
				// folder.
				CheckDatabaseInLocation();

				// Opens the working folder in the shell so the written files can be seen.
				System.Diagnostics.Process.Start(ex_package.TempfileLocation);
			}
		}

		private void buttonCSVTempLocation_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			string tempfilelocation = "";

			using (var fbd = new FolderBrowserDialog())
			{
				if (fbd.ShowDialog() != DialogResult.Cancel)
				{
					tempfilelocation = fbd.SelectedPath;

					// Add a backslash to the end of the selected directory if it isn't already there.
					if (!tempfilelocation.EndsWith(@"\"))
					{
						tempfilelocation = tempfilelocation + @"\";
					}
				}
				else
				{
					// Returning on cancel keeps the previous folder and label as they were.
					return;
				}
			}

			buttonCSVTempLocation.Text = tempfilelocation;

			CheckDatabaseInLocation();
		}

		/// <summary>
		/// Reads the header row and first record of the package file and shows its OriginalDatabase
		/// column; if the file is absent the label keeps its current text.
		/// </summary>
		private void CheckDatabaseInLocation()
		{
			if (File.Exists(buttonCSVTempLocation.Text + "Datastreams.sqlPackage"))
			{
				CsvReader csvr;

				using (csvr = new CsvReader(buttonCSVTempLocation.Text + "Datastreams.sqlPackage"))
				{
					csvr.ReadHeaders();
					csvr.ReadRecord();

					labelDatabaseInLocation.Text = csvr["OriginalDatabase"];

					// Close runs inside the using block, and the reader is disposed again when the
					// block ends.
					csvr.Close();
				}
			}
		}

		#endregion METHODS
	}
}
