using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Linq;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using DevExpress.XtraEditors;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Import;
using System.Data;
using System.Collections;
using DataStreams.Csv;
using DataStreams.Common;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.Drawing;

namespace EVLEVAN.DataBoss.Forms
{
	/// <summary>
	/// Dialog that pairs each spreadsheet column with a destination field. dtMappings holds one row
	/// per source column, and the grid is bound straight to it. Handlers reach the focused row
	/// through the view's GetDataRow, so a sorted grid still edits the row it shows.
	/// </summary>
	public class FieldMappingExcel : XtraForm
	{
		ActFramework ACTFM;            // The ACT! API structure and access.
		internal ImportPackage importPackage;

		//Using datatable to store the column mappings (for loading into the comboACTFields dropdown)
		private List<ACTField> listSourceFields;						// Available source fields
		private List<string> listDestinationFields;                    // Available destination ACT! fields
		private Hashtable htDestinationFields;                          // Destination fields
		private Hashtable htDestinationAddressFields;                   // Destination address fields
		private Hashtable htDestinationAddressTypes;                    // Destination address types
		private Hashtable htDestinationPhoneFields;                     // Destination phone fields
		private Hashtable htDestinationPhoneTypes;                      // Destination phone types

		private string sGUID = String.Empty;                            // Field mapper GUID
		private string sConfigPath = String.Empty;                      // Where the field mapper file is stored for a user

		private int rowCount;                                           // The amount of rows we have	
		private bool bNoMapCreated;                                     // Whether we have created a map for this group

		private bool bProgessBarActive;				// Is the progress bar active?

		private DataTable dtMappings;                       // Field mapper
		private ProgressForm pForm;								// Progress form

		private string prefix;                                          // Prefix for new field names

		private Parser parser = new Parser();
		RecordedData recordedData = new RecordedData();

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldMappingExcel"/> class.
		/// </summary>
		/// <param name="actFM">ACT Framework.</param>
		/// <param name="importpackage">Import package.</param>

		internal FieldMappingExcel(ActFramework actFM, ImportPackage importpackage)
		{
			// InitializeComponent must run first. LoadSourceFields binds gridControl_Mapping and
			// LoadDestinationFields fills comboACTFields, and both are null before it.
			InitializeComponent();
			ACTFM = actFM;
			importPackage = importpackage;
			// Order matters here. The mapping table and the combo items must both exist before
			// MateFields walks them.
			LoadSourceFields();
			LoadDestinationFields();

			// The path is CSVFileLocation and MapFile joined with no separator, so CSVFileLocation
			// must already end in one. A saved map replaces the table LoadSourceFields built,
			// along with any headers the spreadsheet has now.
			if (File.Exists(importPackage.CSVFileLocation + importPackage.MapFile))
				LoadMapFile();
			else
				MateFields("");

			if (bProgessBarActive)
			{
				bProgessBarActive = false;
				pForm.UpdateProgressBar(10, false);
				Application.DoEvents();
				DestroyProgressForm();
			}

			// The button stays off until a focus change lands on a row whose $DestinationField is empty. A
			// negative row handle leaves its state as it was.
			buttonCreateNewField.Enabled = false;
		}

		/// <summary>
		/// Load in the source fields
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void LoadSourceFields()
		{
			String[] columns;
			DataRow drNewRow;

			// Each new table starts with three columns: the spreadsheet header, the chosen display
			// name, and the alias that SaveMapFile fills in.
			dtMappings = new DataTable();
			DataColumnCollection columnsCollection = dtMappings.Columns;
			columnsCollection.Add("$ColumnName");
			columnsCollection.Add("$DestinationField");
			columnsCollection.Add("$ActField");
			// The field type, length and address/phone column that CreateNewACTField reads.
			columnsCollection.Add("$FieldType");
			columnsCollection.Add("$FieldLength");
			columnsCollection.Add("$Ident");
			dtMappings.AcceptChanges();

			// Rows are added in header order, so row j is spreadsheet column j. Duplicate headers
			// give duplicate rows.
			columns = importPackage.SpreadsheetReader.Headers;

			//Add a row for each of the imported spreadsheet columns
			foreach (String column in columns)
			{
				drNewRow = dtMappings.NewRow();
				drNewRow["$ColumnName"] = column;
				dtMappings.Rows.Add(drNewRow);
			}

			gridControl_Mapping.DataSource = dtMappings;
		}

		/// <summary>
		/// Load the destination fields
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void LoadDestinationFields()
		{
			// Called only from the constructor, so the lists start empty. listDestinationFields
			// gets every display name, even duplicates. htDestinationFields keeps only the first
			// descriptor for each display name.
			listDestinationFields = new List<string>();
			htDestinationFields = new Hashtable();
			htDestinationAddressFields = new Hashtable();
			htDestinationPhoneFields = new Hashtable();
			comboACTFields.Items.Clear();

			RecordType entityType = importPackage.EntityType;

			// All five branches differ only in where the descriptors come from. Any other record
			// type leaves every table empty and leaves htDestinationAddressTypes and
			// htDestinationPhoneTypes unset.
			switch (entityType)
			{
				case RecordType.Contact:
					htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Contact);
					htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Contact);

					foreach (ContactFieldDescriptor desc in ACTFM.Contacts.GetContactFieldDescriptors())
					{
						AssociatedFieldData associatedInfo = TypeColumData.GetAssociatedColumnID(desc);

						if (associatedInfo.TableName == "ADDRESS")
						{
							// The key is "<type name>_<column>", so type Home and column Street
							// give "Home_Street". The type must be a key of
							// htDestinationAddressTypes, because the Hashtable indexer returns
							// null for a missing key and ToString then throws. When two
							// descriptors share a key, the first one wins.
							string addressKey = string.Format("{0}_{1}", htDestinationAddressTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationAddressFields.ContainsKey(addressKey))
								htDestinationAddressFields.Add(addressKey, desc.DisplayName);
						}

						if (associatedInfo.TableName == "PHONE")
						{
							// Built the same way as the address key, from the phone type table.
							string phoneKey = string.Format("{0}_{1}", htDestinationPhoneTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationPhoneFields.ContainsKey(phoneKey))
								htDestinationPhoneFields.Add(phoneKey, desc.DisplayName);
						}

						ACTField af = new ACTField
						{
							ColumnID = associatedInfo.ColumnID,
							AliasName = desc.Alias,
							DisplayName = desc.DisplayName,
							Table = desc.TableName,
							Column = desc.ColumnName,
							IsReadOnly = desc.IsReadOnly,
							Ref_TypeID = associatedInfo.ColumnID,
							Ref_RealColumn = associatedInfo.TableName + "_" + associatedInfo.ColumnName
						};

						listDestinationFields.Add(af.DisplayName);

						if (!htDestinationFields.ContainsKey(af.DisplayName))
							htDestinationFields.Add(af.DisplayName, af);
					}
					break;

				case RecordType.Company:
					htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Company);
					htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Company);

					foreach (CompanyFieldDescriptor desc in ACTFM.Companies.GetCompanyFieldDescriptors())
					{
						AssociatedFieldData associatedInfo = TypeColumData.GetAssociatedColumnID(desc);

						if (associatedInfo.TableName == "ADDRESS")
						{
							string addressKey = string.Format("{0}_{1}", htDestinationAddressTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationAddressFields.ContainsKey(addressKey))
								htDestinationAddressFields.Add(addressKey, desc.DisplayName);
						}

						if (associatedInfo.TableName == "PHONE")
						{
							string phoneKey = string.Format("{0}_{1}", htDestinationPhoneTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationPhoneFields.ContainsKey(phoneKey))
								htDestinationPhoneFields.Add(phoneKey, desc.DisplayName);
						}

						ACTField af = new ACTField
						{
							ColumnID = associatedInfo.ColumnID,
							AliasName = desc.Alias,
							DisplayName = desc.DisplayName,
							Table = desc.TableName,
							Column = desc.ColumnName,
							IsReadOnly = desc.IsReadOnly,
							Ref_TypeID = associatedInfo.ColumnID,
							Ref_RealColumn = associatedInfo.TableName + "_" + associatedInfo.ColumnName
						};

						listDestinationFields.Add(af.DisplayName);

						if (!htDestinationFields.ContainsKey(af.DisplayName))
							htDestinationFields.Add(af.DisplayName, af);
					}
					break;

				case RecordType.Group:
					htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Group);
					htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Group);

					foreach (GroupFieldDescriptor desc in ACTFM.Groups.GetGroupFieldDescriptors())
					{
						AssociatedFieldData associatedInfo = TypeColumData.GetAssociatedColumnID(desc);

						if (associatedInfo.TableName == "ADDRESS")
						{
							string addressKey = string.Format("{0}_{1}", htDestinationAddressTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationAddressFields.ContainsKey(addressKey))
								htDestinationAddressFields.Add(addressKey, desc.DisplayName);
						}

						if (associatedInfo.TableName == "PHONE")
						{
							string phoneKey = string.Format("{0}_{1}", htDestinationPhoneTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationPhoneFields.ContainsKey(phoneKey))
								htDestinationPhoneFields.Add(phoneKey, desc.DisplayName);
						}

						ACTField af = new ACTField
						{
							ColumnID = associatedInfo.ColumnID,
							AliasName = desc.Alias,
							DisplayName = desc.DisplayName,
							Table = desc.TableName,
							Column = desc.ColumnName,
							IsReadOnly = desc.IsReadOnly,
							Ref_TypeID = associatedInfo.ColumnID,
							Ref_RealColumn = associatedInfo.TableName + "_" + associatedInfo.ColumnName
						};

						listDestinationFields.Add(af.DisplayName);

						if (!htDestinationFields.ContainsKey(af.DisplayName))
							htDestinationFields.Add(af.DisplayName, af);
					}
					break;

				case RecordType.Opportunity:
					htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Opportunity);
					htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Opportunity);

					foreach (MutableEntityFieldDescriptor desc in ACTFM.Opportunities.GetMutableEntityFieldDescriptors())
					{
						AssociatedFieldData associatedInfo = TypeColumData.GetAssociatedColumnID(desc);

						if (associatedInfo.TableName == "ADDRESS")
						{
							string addressKey = string.Format("{0}_{1}", htDestinationAddressTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationAddressFields.ContainsKey(addressKey))
								htDestinationAddressFields.Add(addressKey, desc.DisplayName);
						}

						if (associatedInfo.TableName == "PHONE")
						{
							string phoneKey = string.Format("{0}_{1}", htDestinationPhoneTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationPhoneFields.ContainsKey(phoneKey))
								htDestinationPhoneFields.Add(phoneKey, desc.DisplayName);
						}

						ACTField af = new ACTField
						{
							ColumnID = associatedInfo.ColumnID,
							AliasName = desc.Alias,
							DisplayName = desc.DisplayName,
							Table = desc.TableName,
							Column = desc.ColumnName,
							IsReadOnly = desc.IsReadOnly,
							Ref_TypeID = associatedInfo.ColumnID,
							Ref_RealColumn = associatedInfo.TableName + "_" + associatedInfo.ColumnName
						};

						listDestinationFields.Add(af.DisplayName);

						if (!htDestinationFields.ContainsKey(af.DisplayName))
							htDestinationFields.Add(af.DisplayName, af);
					}
					break;

				case RecordType.Product:
					htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Product);
					htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Product);

					foreach (MutableEntityFieldDescriptor desc in ACTFM.Products.OpportunityProductManager.GetMutableEntityFieldDescriptors())
					{
						AssociatedFieldData associatedInfo = TypeColumData.GetAssociatedColumnID(desc);

						if (associatedInfo.TableName == "ADDRESS")
						{
							string addressKey = string.Format("{0}_{1}", htDestinationAddressTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationAddressFields.ContainsKey(addressKey))
								htDestinationAddressFields.Add(addressKey, desc.DisplayName);
						}

						if (associatedInfo.TableName == "PHONE")
						{
							string phoneKey = string.Format("{0}_{1}", htDestinationPhoneTypes[associatedInfo.AssociatedColumnValue].ToString(), associatedInfo.ColumnName);
							if (!htDestinationPhoneFields.ContainsKey(phoneKey))
								htDestinationPhoneFields.Add(phoneKey, desc.DisplayName);
						}

						ACTField af = new ACTField
						{
							ColumnID = associatedInfo.ColumnID,
							AliasName = desc.Alias,
							DisplayName = desc.DisplayName,
							Table = desc.TableName,
							Column = desc.ColumnName,
							IsReadOnly = desc.IsReadOnly,
							Ref_TypeID = associatedInfo.ColumnID,
							Ref_RealColumn = associatedInfo.TableName + "_" + associatedInfo.ColumnName
						};

						listDestinationFields.Add(af.DisplayName);

						if (!htDestinationFields.ContainsKey(af.DisplayName))
							htDestinationFields.Add(af.DisplayName, af);
					}
					break;
			}

			// The combo shows names in alphabetical order. MateFields walks the combo in this
			// order and keeps the last match, so among names that differ only by case, the later
			// one in sort order wins.
			listDestinationFields.Sort();
			comboACTFields.Items.AddRange(listDestinationFields.ToArray());
		}

		/// <summary>
		/// Destroy the form if it appears
		/// </summary>

		private void DestroyProgressForm()
		{
			pForm.Close();
			pForm.Dispose();
		}

		/// <summary>
		/// Creates the new map file..
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void CreateNewMapFile()
		{
			bNoMapCreated = false;

			// Writes only the header line and overwrites any file already at that path.
			// bNoMapCreated is cleared first, so later saves in this dialog skip this step.
			using (StreamWriter sw = new StreamWriter(sConfigPath + sGUID + ".DefaultMap"))
			{
				sw.WriteLine("CONTACT MANAGER FIELD MAP FILE");
				sw.Close();
			}
		}

		/// <summary>
		/// Load in the field map, mapping the csv file to ACT! fields
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void LoadMapFile()
		{
			// Loading replaces the whole table. Its columns come from the map file's header row,
			// not from the spreadsheet.
			using(CsvReader cr = new CsvReader(importPackage.CSVFileLocation + importPackage.MapFile))
			{
				dtMappings = cr.ReadToEnd();
				cr.Close();

				// $FieldType and $FieldLength are added together. A file that has $FieldType but
				// lacks $FieldLength does not get $FieldLength added.
				if (!dtMappings.Columns.Contains("$FieldType"))
				{
					dtMappings.Columns.Add("$FieldType");
					dtMappings.Columns.Add("$FieldLength");
					dtMappings.AcceptChanges();
				}
				if (!dtMappings.Columns.Contains("$Ident"))
					dtMappings.Columns.Add("$Ident");

				// rowCount is set only here, so it stays 0 when no map file was loaded.
				rowCount = dtMappings.Rows.Count;
				foreach (DataRow dr in dtMappings.Rows)
				{
					//Rows without a usable field type fall back to the default type
					if (parser.GetCorrectedString(dr["$FieldType"]) == "")
						dr["$FieldType"] = "Text";
				}
				gridControl_Mapping.DataSource = dtMappings;
			}
		}

		/// <summary>
		/// Save the field map
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private bool SaveMapFile()
		{
			int i;
			string destTableName;
			GridColumn gc;
			int iRow;
			string matchValue;
			ArrayList lstActHeaders = new ArrayList();
			ArrayList lstCheck = new ArrayList();

			// A lower-case copy is kept so the membership test below ignores case.
			for (i = 0; i < listDestinationFields.Count; i++)
			{
				lstActHeaders.Add(listDestinationFields[i].ToLower());
			}

			//Check if the field mapper has any data
			foreach (DataRow checkrow in dtMappings.Rows)
			{
				destTableName = checkrow["$DestinationField"].ToString();
				if (destTableName != String.Empty)//We have a mapping
				{
					//Is the mapping a known ACT! field? Unknown ones are collected
					if (lstActHeaders.Contains(destTableName.ToLower()))
						checkrow["$ActField"] = ((ACTField)htDestinationFields[destTableName]).AliasName;
					else
						lstCheck.Add(destTableName);
				}
			}

			//If any mapping is not a known field, mark it in the grid
			if (lstCheck.Count > 0)
			{
				gc = gridView_Mapping.Columns["$DestinationField"];
				gridView_Mapping.RowCellStyle += gridView_ContactMap_RowCellStyle;

				for (iRow = 0; iRow < gridView_Mapping.RowCount; iRow++)
				{
					matchValue = gridView_Mapping.GetRowCellValue(iRow, gc).ToString();

					if (lstCheck.Contains(matchValue))
					{
						gridView_Mapping.SetRowCellValue(iRow, gc, matchValue + " Opportunity:");
						gridView_Mapping.RefreshData();
					}
				}

				MessageBox.Show("sorry dude we don't know this field", AppInfo.ShortAppName + " Field Mapper Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// Overwrites the map file with every row and column of the table, including the
			// $ActField aliases filled in above.
			using (CsvWriter sw = new CsvWriter(importPackage.CSVFileLocation + importPackage.MapFile))
			{
				sw.WriteAll(dtMappings);
				sw.Close();
			}
			return true;
		}

		/// <summary>
		/// Paints the cells that SaveMapFile tagged by appending " Opportunity:". Only the text is
		/// checked, so a field name that itself contains "Opportunity:" is painted too.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridView_ContactMap_RowCellStyle(object sender, RowCellStyleEventArgs colgrid)
		{
			var View = sender as GridView;
			if (colgrid.Column.FieldName == "$DestinationField")
			{
				if (View.GetRowCellDisplayText(colgrid.RowHandle, View.Columns["$DestinationField"]).Contains("Opportunity:"))
				{
					colgrid.Appearance.BackColor = Color.White;
					colgrid.Appearance.BackColor2 = Color.Red;
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Handles the Click event of the buttonSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonSave_Click(object sender, EventArgs e)
		{
			// dtMappings is null only if construction never got as far as building it.
			if (dtMappings == null)
			{
				MessageBox.Show("Sorry, no mappings have been created", AppInfo.ShortAppName + " Field Mapper Saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (bNoMapCreated)                                  // This happens when the field map file wasn't created at configuration saving
				CreateNewMapFile();

			if (SaveMapFile() == true)
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// "Mate_s the field."
		/// </summary>
		/// <param name="matchValue">The match value.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void MateFields(string matchValue)
		{
			// Prefix "ABC" becomes "ABC_", and it is removed from each candidate before comparing.
			// So "ABC_Email" matches a column named "email". Replace removes every occurrence of
			// the prefix, not just a leading one.
			int i, j;
			string s;
			prefix = string.Empty;

			if (textFieldPrefix.Text != "")
			{
				prefix = textFieldPrefix.Text + "_";
			}

			for (j = 0; j < dtMappings.Rows.Count; j++)
			{
				// Matching is on the spreadsheet header alone, compared without regard to case.
				s = dtMappings.Rows[j]["$ColumnName"].ToString();

				//Rows that are already mapped are left alone
				if (dtMappings.Rows[j]["$DestinationField"].ToString() != string.Empty)
					continue;

				// The loop does not break, so when several items match, the last one in combo
				// order is kept. Rows that are already mapped are skipped, so running this again
				// never overwrites a choice.
				for (i = 0; i < comboACTFields.Items.Count; i++)
				{

					string Currentitem = comboACTFields.Items[i].ToString();
					if (!prefix.Equals(string.Empty))
						Currentitem = Currentitem.Replace(prefix, "");

					if (s.ToLower() == Currentitem.ToLower())
					{
						dtMappings.Rows[j]["$DestinationField"] = comboACTFields.Items[i].ToString();
					}
				}
			}
		}

		/// <summary>
		/// Handles the CellValueChanged event of the gridView_ContactMap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs"/> instance containing the event data.</param>

		private void gridView_ContactMap_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			// The row handle is turned into its table index, and uniqueness is enforced only
			// within the edited column. Picking a value that another row holds clears that row, so
			// the last edit wins.
			int changedRow = dtMappings.Rows.IndexOf(gridView_Mapping.GetDataRow(e.RowHandle));
			string val = e.Value.ToString();

			//The same value may only be mapped once: clear it from every other row
			int i;
			for (i = 0; i < dtMappings.Rows.Count; i++)
			{
				if (i != changedRow)
				{
					if (dtMappings.Rows[i][e.Column.FieldName].ToString() == val)
					{
						dtMappings.Rows[i][e.Column.FieldName] = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Creates the new act field.
		/// </summary>
		/// <param name="rowHandle">The row handle.</param>
		/// <param name="ShowError">If set to <c>true</c> [show error].</param>
		/// <returns>
		/// ACTField
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private ACTField CreateNewACTField(int rowHandle, bool ShowError)
		{
			// The new name is the prefix plus the source header, passed through the parser's
			// character stripping. With prefix "ABC_" and header "City", the input is "ABC_City".
			string FieldName = parser.StripIllegalFieldnameChars(prefix + dtMappings.Rows[rowHandle]["$ColumnName"].ToString());
			string addressType, addressKey, phoneType, phoneKey;

			//Address key in the type_column format
			addressType = dtMappings.Rows[rowHandle]["$FieldType"].ToString().Replace("Address_", "");
			// Reads the $Ident column, which LoadSourceFields and LoadMapFile give the table.
			addressKey = dtMappings.Rows[rowHandle]["$Ident"].ToString();
			if (addressKey != "")
				addressKey = string.Format("{0}_{1}", addressType, addressKey);

			//Phone key in the type_column format
			phoneType = dtMappings.Rows[rowHandle]["$FieldType"].ToString().Replace("Phone_", "");
			phoneKey = dtMappings.Rows[rowHandle]["$Ident"].ToString();
			if (phoneKey != "")
				phoneKey = string.Format("{0}_{1}", phoneType, phoneKey);

			ACTField af = new ACTField
			{
				DisplayName = FieldName,
				FieldType = dtMappings.Rows[rowHandle]["$FieldType"].ToString(),
				FieldLength = dtMappings.Rows[rowHandle]["$FieldLength"].ToString(),
			};

			// An existing address field with the same type and column is reused. The row is
			// pointed at its display name and the field is flagged with IsCreated.
			if (htDestinationAddressFields.ContainsKey(addressKey))
			{
				dtMappings.Rows[rowHandle]["$DestinationField"] = htDestinationAddressFields[addressKey];
				if (ShowError)
					MessageBox.Show("Field names cannot contain a period or underscore", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				af.IsCreated = true;
			}

			// The phone check runs after the address check, so if both keys matched, the phone
			// field's name would be the one left in the row.
			if (htDestinationPhoneFields.ContainsKey(phoneKey))
			{
				dtMappings.Rows[rowHandle]["$DestinationField"] = htDestinationPhoneFields[phoneKey];
				if (ShowError)
					MessageBox.Show("Field names cannot contain a period or underscore", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				af.IsCreated = true;
			}

			return af;
		}

		/// <summary>
		/// Check for address type.
		/// </summary>
		/// <param name="listToAddTo">Contact, Address or Phone field list.</param>
		/// <param name="matchFieldType">The match field type.</param>
		/// <param name="afFieldType">Type of the af field.</param>
		/// <param name="dataType">Data type.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void GetAddressEmailPhoneField(List<string> listToAddTo, string matchFieldType, string afFieldType, string dataType)
		{
			// Adds the type name without its data-type prefix, once per list: "Phone_Mobile" with
			// "Phone_" adds "Mobile". Nothing is added unless some row has exactly matchFieldType.
			for (int i = 0; i < dtMappings.Rows.Count; i++)
			{
				if (dtMappings.Rows[i]["$FieldType"].ToString() == matchFieldType)
				{
					string s = afFieldType.Replace(dataType, "");
					if (!listToAddTo.Contains(s))
						listToAddTo.Add(s);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateNewFields(bool bCreateSingleField, string messagetext)
		{
			List<ACTField> newRegularFields;
			List<string> newAddressFields;
			List<string> newPhoneFields;
			int i;
			string s, s2;
			string dataType;
			string iFieldType;
			string matchValue;
			ACTField af;
			ACTFieldCreationPackage creationPackage;
			ACTFieldCreation fieldCreation;

			// No is the default button, so pressing Enter on the prompt cancels.
			if (MessageBox.Show(messagetext, AppInfo.ShortAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;

			newRegularFields = new List<ACTField>();
			newAddressFields = new List<string>();
			newPhoneFields = new List<string>();
			matchValue = "";

			prefix = "";

			// Both CreateNewACTField and the final MateFields use the prefix.
			if (textFieldPrefix.Text != "")
			{
				prefix = textFieldPrefix.Text + "_";
			}

			for (i = 0; i < dtMappings.Rows.Count; i++)
			{
				//Only unmapped rows get new fields; a single field is the focused row only
				if (dtMappings.Rows[i]["$DestinationField"].ToString() != string.Empty || (bCreateSingleField && dtMappings.Rows[i] != gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)))
					continue;

				af = CreateNewACTField(i, bCreateSingleField);

				dataType = af.FieldType;
				// Only Address_ and Phone_ types are grouped by type name. Email_ types, like
				// every other type, go to newRegularFields as whole fields.
				if (af.FieldType.StartsWith("Address_"))
					dataType = "Address_";
				if (af.FieldType.StartsWith("Email_"))
					dataType = "Email_";
				if (af.FieldType.StartsWith("Phone_"))
					dataType = "Phone_";

				iFieldType = af.FieldType;

				if (dataType == "Address_")
					GetAddressEmailPhoneField(newAddressFields, iFieldType, af.FieldType, dataType);
				else if (dataType == "Phone_")
					GetAddressEmailPhoneField(newPhoneFields, iFieldType, af.FieldType, dataType);
				else
					newRegularFields.Add(af);
			}

			creationPackage = new ACTFieldCreationPackage
			{
				Field_Prefix = textFieldPrefix.Text,
				NewAddressFields = newAddressFields,
				NewPhoneFields = newPhoneFields,
				NewRegularFields = newRegularFields
			};

			// The role is compared as a string, and anyone other than "Administrator" stops here
			// before any fields are created.
			if (ACTFM.CurrentUser.Role.ToString() != "Administrator")
			{
				MessageBox.Show("Sorry, there was a system problem creating the fields - field data not created", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			fieldCreation = new ACTFieldCreation(ACTFM, importPackage.EntityType, htDestinationFields, creationPackage);

			if (fieldCreation != null)
			{
				fieldCreation.LockACT();
				fieldCreation.UnLockACT();
			}

			// The type tables are reloaded after creation so that type IDs for fields added just
			// now can be resolved in the key building below.
			htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, importPackage.EntityType);
			htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, importPackage.EntityType);

			// New fields are added to the lookups in the same "<type>_<column>" form
			// LoadDestinationFields uses. That lets a later CreateNewACTField call find them as
			// existing fields.
			foreach (ACTField newField in fieldCreation.listNewRegularFields)
			{
				//Add the new field to the dropdown menu of mappable columns
				s = newField.DisplayName;
				listDestinationFields.Add(s);
				comboACTFields.Items.Add(s);

				if (!htDestinationFields.ContainsKey(s))
					htDestinationFields.Add(s, newField);

				if (newField.Ref_TypeName == "PHONE")
				{
					s2 = string.Format("{0}_{1}", htDestinationPhoneTypes[newField.Ref_TypeID].ToString(), newField.Ref_TypeColumn);
					if (!htDestinationPhoneFields.ContainsKey(s2))
						htDestinationPhoneFields.Add(s2, newField.DisplayName);
				}

				if (newField.Ref_TypeName == "ADDRESS")
				{
					s2 = string.Format("{0}_{1}", htDestinationAddressTypes[newField.Ref_TypeID].ToString(), newField.Ref_TypeColumn);
					if (!htDestinationAddressFields.ContainsKey(s2))
						htDestinationAddressFields.Add(s2, newField.DisplayName);
				}
			}

			// listDestinationFields is not sorted again, but the combo is, so MateFields walks the
			// new names in alphabetical order.
			comboACTFields.Sorted = true;

			// Maps every still-empty row whose header matches one of the new names once the prefix
			// is stripped.
			MateFields(matchValue);

			SaveMapFile();
		}

		/// <summary>
		/// Handles the Click event of the buttonCreateNewField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonCreateNewField_Click(object sender, EventArgs e)
		{
			// Needs a focused row, because a negative handle has no data row.
			string s = gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["$ColumnName"].ToString();
			if (listDestinationFields.Contains(s))
			{
				MessageBox.Show(string.Format("\"{0}\"", s), AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			CreateNewFields(true, string.Format(",{0}. Create now?", s));
		}

		/// <summary>
		/// Handles the Click event of the buttonCreateRemainingFields control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonCreateRemainingFields_Click(object sender, EventArgs e)
		{
			CreateNewFields(false, "Create all remaining fields in one go?");
		}

		/// <summary>
		/// Handles the FocusedRowChanged event of the gridView_ContactMap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FocusedRowChangedEventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridView_ContactMap_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			//If a row is focused, we only want the create new field button enabled if the row is a non mapped column (its value will be empty)
			if (e.FocusedRowHandle >= 0)
				if (gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["$DestinationField"].ToString() == string.Empty)
					buttonCreateNewField.Enabled = true;
				else
					buttonCreateNewField.Enabled = false;
		}

		/// <summary>
		/// Removes the field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void RemoveField(bool bDeleteSingleField, string messagetext)
		{
			int i;
			if (MessageBox.Show(messagetext, AppInfo.ShortAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			if (bDeleteSingleField)
			{
				// Only the destination is cleared. The saved alias in $ActField stays until the
				// next save overwrites that row.
				gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["$DestinationField"] = string.Empty;
			}
			else
			{
				for (i = 0; i < dtMappings.Rows.Count; i++)
				{
					dtMappings.Rows[i]["$DestinationField"] = string.Empty;
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonRemoveMappedField control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void buttonRemoveMappedField_Click(object sender, EventArgs e)
		{
			string s = gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["$ColumnName"].ToString();
			RemoveField(true, string.Format("Remove this mapping for \"{0}\"?", s));
		}

		/// <summary>
		/// Handles the Click event of the buttonRemoveAllMappedFields control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonRemoveAllMappedFields_Click(object sender, EventArgs e)
		{
			RemoveField(false, "Remove all of the remaining field mappings?");
		}

		/// <summary>
		/// Handles the Click event of the buttonAutoMap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>

		private void buttonAutoMap_Click(object sender, EventArgs e)
		{
			MateFields(string.Empty);
		}

		/// <summary>
		/// Handles the Click event of the buttonLoadMap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>

		private void buttonLoadMap_Click(object sender, EventArgs e)
		{
			if (!File.Exists(importPackage.CSVFileLocation + importPackage.MapFile))
			{
				MessageBox.Show("Sorry, no mappings have been created", AppInfo.ShortAppName + " Field Mapper Saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			LoadMapFile();
		}

		/// <summary>
		/// Handles the Click event of the buttonSaveMap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonSaveMap_Click(object sender, EventArgs e)
		{
			if (dtMappings == null)
			{
				MessageBox.Show("Sorry, no mappings have been created", AppInfo.ShortAppName + " Field Mapper Saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (bNoMapCreated)                                  // This happens when the field map file wasn't created at configuration saving
				CreateNewMapFile();

			SaveMapFile();
		}

		/// <summary>
		/// Repositories the item combo box case_ closed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ClosedEventArgs"/> instance containing the event data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void repositoryComboBoxCase_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
		{
			int focusedRow = gridView_Mapping.FocusedRowHandle;

			// Copies the closing editor's value into the focused row's $FieldType. The combo
			// offers only "Text", "Numeric32", "Boolean" and "Date".
			gridView_Mapping.GetDataRow(focusedRow)["$FieldType"] = gridView_Mapping.ActiveEditor.EditValue;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initializes the component.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldMappingExcel));
			buttonSave = new SimpleButton();
			buttonCancel = new SimpleButton();
			gridControl_Mapping = new GridControl();
			gridView_Mapping = new GridView();
			colSource = new DevExpress.XtraGrid.Columns.GridColumn();
			colDestination = new DevExpress.XtraGrid.Columns.GridColumn();
			comboACTFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			colDestAlias = new DevExpress.XtraGrid.Columns.GridColumn();
			repositoryComboBoxCase = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			buttonCreateRemainingFields = new SimpleButton();
			buttonCreateNewField = new SimpleButton();
			buttonRemoveMappedField = new SimpleButton();
			buttonRemoveAllMappedFields = new SimpleButton();
			buttonAutoMap = new SimpleButton();
			buttonLoadMap = new SimpleButton();
			labelImportType = new DevExpress.XtraEditors.LabelControl();
			buttonSaveMap = new SimpleButton();
			textFieldPrefix = new DevExpress.XtraEditors.TextEdit();
			labelControl1 = new DevExpress.XtraEditors.LabelControl();
			defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
			((System.ComponentModel.ISupportInitialize)(gridControl_Mapping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(gridView_Mapping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(comboACTFields)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryComboBoxCase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(textFieldPrefix.Properties)).BeginInit();
			SuspendLayout();
			// 
			// buttonSave
			// 
			buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonSave.Location = new System.Drawing.Point(855, 527);
			buttonSave.Name = "buttonSave";
			buttonSave.Size = new System.Drawing.Size(140, 29);
			buttonSave.TabIndex = 23;
			buttonSave.Text = "Save";
			buttonSave.Click += buttonSave_Click;
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(855, 562);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(141, 29);
			buttonCancel.TabIndex = 24;
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += buttonCancel_Click;
			// 
			// gridControl_Mapping
			// 
			gridControl_Mapping.Location = new System.Drawing.Point(13, 62);
			gridControl_Mapping.MainView = gridView_Mapping;
			gridControl_Mapping.Name = "gridControl_Mapping";
			gridControl_Mapping.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { comboACTFields, repositoryComboBoxCase });
			gridControl_Mapping.Size = new System.Drawing.Size(822, 535);
			gridControl_Mapping.TabIndex = 14;
			gridControl_Mapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView_Mapping });
			// 
			// gridView_Mapping
			// 
			gridView_Mapping.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colSource, colDestination, colDestAlias });
			gridView_Mapping.GridControl = gridControl_Mapping;
			gridView_Mapping.Name = "gridView_Mapping";
			gridView_Mapping.OptionsView.ShowGroupPanel = false;
			gridView_Mapping.FocusedRowChanged += gridView_ContactMap_FocusedRowChanged;
			gridView_Mapping.CellValueChanged += gridView_ContactMap_CellValueChanged;
			// 
			// colSource
			// 
			colSource.Caption = "Source data column";
			colSource.FieldName = "$ColumnName";
			colSource.Name = "colSource";
			colSource.OptionsColumn.AllowEdit = false;
			colSource.Visible = true;
			colSource.VisibleIndex = 0;
			colSource.Width = 394;
			// 
			// colDestination
			// 
			colDestination.Caption = "ACT! destination field";
			colDestination.ColumnEdit = comboACTFields;
			colDestination.FieldName = "$DestinationField";
			colDestination.Name = "colDestination";
			colDestination.Visible = true;
			colDestination.VisibleIndex = 1;
			colDestination.Width = 410;
			// 
			// comboACTFields
			// 
			comboACTFields.AutoHeight = false;
			comboACTFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			comboACTFields.Name = "comboACTFields";
			comboACTFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// colDestAlias
			// 
			colDestAlias.Caption = "ACT! destination alias";
			colDestAlias.FieldName = "$ActField";
			colDestAlias.Name = "colDestAlias";
			// 
			// repositoryComboBoxCase
			// 
			repositoryComboBoxCase.AutoHeight = false;
			repositoryComboBoxCase.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			repositoryComboBoxCase.Items.AddRange(new object[] { "Text", "Numeric32", "Boolean", "Date" });
			repositoryComboBoxCase.Name = "repositoryComboBoxCase";
			repositoryComboBoxCase.Closed += repositoryComboBoxCase_Closed;
			// 
			// buttonCreateRemainingFields
			// 
			buttonCreateRemainingFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonCreateRemainingFields.Location = new System.Drawing.Point(853, 96);
			buttonCreateRemainingFields.Name = "buttonCreateRemainingFields";
			buttonCreateRemainingFields.Size = new System.Drawing.Size(141, 29);
			buttonCreateRemainingFields.TabIndex = 16;
			buttonCreateRemainingFields.Text = "Create ACT!  Fields";
			buttonCreateRemainingFields.Click += buttonCreateRemainingFields_Click;
			// 
			// buttonCreateNewField
			// 
			buttonCreateNewField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonCreateNewField.Enabled = false;
			buttonCreateNewField.Location = new System.Drawing.Point(853, 61);
			buttonCreateNewField.Name = "buttonCreateNewField";
			buttonCreateNewField.Size = new System.Drawing.Size(141, 29);
			buttonCreateNewField.TabIndex = 15;
			buttonCreateNewField.Text = "Create Selected Field";
			buttonCreateNewField.Click += buttonCreateNewField_Click;
			// 
			// buttonRemoveMappedField
			// 
			buttonRemoveMappedField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonRemoveMappedField.Location = new System.Drawing.Point(853, 268);
			buttonRemoveMappedField.Name = "buttonRemoveMappedField";
			buttonRemoveMappedField.Size = new System.Drawing.Size(141, 29);
			buttonRemoveMappedField.TabIndex = 18;
			buttonRemoveMappedField.Text = "Clear Mapped Field";
			buttonRemoveMappedField.Click += buttonRemoveMappedField_Click;
			// 
			// buttonRemoveAllMappedFields
			// 
			buttonRemoveAllMappedFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonRemoveAllMappedFields.Location = new System.Drawing.Point(853, 303);
			buttonRemoveAllMappedFields.Name = "buttonRemoveAllMappedFields";
			buttonRemoveAllMappedFields.Size = new System.Drawing.Size(141, 29);
			buttonRemoveAllMappedFields.TabIndex = 19;
			buttonRemoveAllMappedFields.Text = "Clear All Mapped Fields";
			buttonRemoveAllMappedFields.Click += buttonRemoveAllMappedFields_Click;
			// 
			// buttonAutoMap
			// 
			buttonAutoMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonAutoMap.Location = new System.Drawing.Point(853, 233);
			buttonAutoMap.Name = "buttonAutoMap";
			buttonAutoMap.Size = new System.Drawing.Size(141, 29);
			buttonAutoMap.TabIndex = 20;
			buttonAutoMap.Text = "Auto Map";
			buttonAutoMap.Click += buttonAutoMap_Click;
			// 
			// buttonLoadMap
			// 
			buttonLoadMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonLoadMap.Location = new System.Drawing.Point(853, 363);
			buttonLoadMap.Name = "buttonLoadMap";
			buttonLoadMap.Size = new System.Drawing.Size(141, 29);
			buttonLoadMap.TabIndex = 21;
			buttonLoadMap.Text = "Load Map";
			buttonLoadMap.Click += buttonLoadMap_Click;
			// 
			// labelImportType
			// 
			labelImportType.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			labelImportType.Appearance.Options.UseFont = true;
			labelImportType.Location = new System.Drawing.Point(13, 21);
			labelImportType.Name = "labelImportType";
			labelImportType.Size = new System.Drawing.Size(128, 19);
			labelImportType.TabIndex = 25;
			labelImportType.Text = "labelImportType";
			// 
			// buttonSaveMap
			// 
			buttonSaveMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			buttonSaveMap.Location = new System.Drawing.Point(853, 398);
			buttonSaveMap.Name = "buttonSaveMap";
			buttonSaveMap.Size = new System.Drawing.Size(140, 29);
			buttonSaveMap.TabIndex = 26;
			buttonSaveMap.Text = "Save Map";
			buttonSaveMap.Click += buttonSaveMap_Click;
			// 
			// textFieldPrefix
			// 
			textFieldPrefix.EditValue = "";
			textFieldPrefix.Location = new System.Drawing.Point(941, 148);
			textFieldPrefix.Name = "textFieldPrefix";
			textFieldPrefix.Properties.MaxLength = 3;
			textFieldPrefix.Size = new System.Drawing.Size(51, 20);
			textFieldPrefix.TabIndex = 27;
			// 
			// labelControl1
			// 
			labelControl1.Location = new System.Drawing.Point(854, 151);
			labelControl1.Name = "labelControl1";
			labelControl1.Size = new System.Drawing.Size(81, 13);
			labelControl1.TabIndex = 28;
			labelControl1.Text = "Field Prefix\r\n";
			// 
			// defaultLookAndFeel
			// 
			defaultLookAndFeel.LookAndFeel.SkinName = "Office 2013";
			// 
			// FieldMappingExcel
			// 
			Appearance.BackColor = System.Drawing.Color.White;
			Appearance.Options.UseBackColor = true;
			ClientSize = new System.Drawing.Size(1008, 603);
			Controls.Add(textFieldPrefix);
			Controls.Add(buttonSaveMap);
			Controls.Add(labelImportType);
			Controls.Add(buttonLoadMap);
			Controls.Add(buttonAutoMap);
			Controls.Add(buttonRemoveMappedField);
			Controls.Add(buttonRemoveAllMappedFields);
			Controls.Add(buttonCreateNewField);
			Controls.Add(buttonCreateRemainingFields);
			Controls.Add(gridControl_Mapping);
			Controls.Add(buttonSave);
			Controls.Add(buttonCancel);
			Controls.Add(labelControl1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			Name = "FieldMappingExcel";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Field Mapper";
			((System.ComponentModel.ISupportInitialize)(gridControl_Mapping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(gridView_Mapping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(comboACTFields)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryComboBoxCase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(textFieldPrefix.Properties)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private IContainer components;
		private SimpleButton buttonSave;
		private SimpleButton buttonCancel;
		private GridControl gridControl_Mapping;
		private GridView gridView_Mapping;
		private DevExpress.XtraGrid.Columns.GridColumn colSource;
		private DevExpress.XtraGrid.Columns.GridColumn colDestination;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboACTFields;
		private SimpleButton buttonCreateRemainingFields;
		private SimpleButton buttonCreateNewField;
		private SimpleButton buttonRemoveMappedField;
		private SimpleButton buttonRemoveAllMappedFields;
		private SimpleButton buttonAutoMap;
		private SimpleButton buttonLoadMap;
		private DevExpress.XtraGrid.Columns.GridColumn colDestAlias;
		private LabelControl labelImportType;
		private SimpleButton buttonSaveMap;
		private TextEdit textFieldPrefix;
		private LabelControl labelControl1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryComboBoxCase;
		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
	}
}
