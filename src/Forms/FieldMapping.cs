/*
 * Shows a dialog that pairs each source column of an import with a destination field of the ACT
 * database for one entity type, and stores that pairing as a CSV map file. The constructor fills
 * the shared dtMappings table with one row per source column. It then loads the entity's field
 * descriptors into the destination list, the combo box and the lookup tables, and either replaces
 * dtMappings from an existing map file or matches fields automatically. Button handlers edit the
 * Destination column of that table, create missing fields in ACT and match again. SaveMapFile
 * writes the table back and refuses to write while any destination is unknown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using DataStreams.Csv;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Packages;

#pragma warning disable 168
#pragma warning disable 219

namespace EVLEVAN.DataBoss.Forms
{
    #region base: class FieldMapping

    /// <summary>
    /// Modal form whose result is DialogResult.OK only after a map file has been written by the
    /// Save button. All handlers read and write the same dtMappings table, which is also the grid's
    /// data source, so a change to the table shows in the grid and a grid edit reaches the table.
    /// </summary>
    public class FieldMapping : XtraForm 
    {
        #region Class Vars

        #region Objects
        /// <summary>
        /// Open ACT framework session passed in by the caller; it supplies the field descriptors,
        /// the address and phone type tables, the current user's role and the target of field
        /// creation.
        /// </summary>
        private ActFramework ACTFM = null;
        /// <summary>
        /// Import settings shared with the caller and with MergeCriteria; EntityType picks which
        /// descriptors are read, and CSVFileLocation joined to MapFile is the map file path used
        /// for loading and saving.
        /// </summary>
        internal ImportPackage importPackage = null;
        /// <summary>
        /// Source fields taken from importPackage.SourceColumns and sorted; each one becomes a row
        /// of dtMappings.
        /// </summary>
        private List<ACTField> listSourceFields = null;
        /// <summary>
        /// Display names of ordinary destination fields, sorted; address and phone fields are kept
        /// out of it. It feeds the Destination combo, SaveMapFile's existence check and the Create
        /// Field duplicate check.
        /// </summary>
        private List<string> listDestinationFields = null;
        /// <summary>
        /// Maps a destination display name to its ACTField; when two descriptors share a display
        /// name, the first one read is kept.
        /// </summary>
        private Hashtable htDestinationFields = null;
        /// <summary>
        /// Maps a key built as "{address type name} {column name}" to the display name of the
        /// matching ACT address field; MateFields and CreateNewACTField build the same key from a
        /// source row.
        /// </summary>
        private Hashtable htDestinationAddressFields = null;
        /// <summary>
        /// Maps an address type value to its type name for the current entity type; used to build
        /// the keys of htDestinationAddressFields.
        /// </summary>
        private Hashtable htDestinationAddressTypes = null;
        /// <summary>
        /// Same as htDestinationAddressFields, keyed "{phone type name} {column name}", for phone
        /// fields.
        /// </summary>
        private Hashtable htDestinationPhoneFields = null;
        /// <summary>
        /// Maps a phone type value to its type name; used to build the keys of
        /// htDestinationPhoneFields.
        /// </summary>
        private Hashtable htDestinationPhoneTypes = null;

        /// <summary>
        /// Helper used to read cell values as strings and to remove characters that are not allowed
        /// in new field names.
        /// </summary>
        private Parser parser = new Parser();
        private EVLEVAN.DataBoss.Import.RecordedData recordedData = new EVLEVAN.DataBoss.Import.RecordedData();
        #endregion Objects

        #region Strings

        /// <summary>
        /// Joined to sConfigPath to form the file that CreateNewMapFile writes.
        /// </summary>
        private string sGUID = string.Empty;
        private string sConfigPath = string.Empty;

        #endregion Strings

        #region Numeric
        /// <summary>
        /// Set by LoadMapFile to the number of rows read from the map file.
        /// </summary>
        private int rowCount = 0;
        #endregion Numeric

        #region Bools
        /// <summary>
        /// When true, both save handlers first call CreateNewMapFile, which clears the flag again.
        /// </summary>
        private bool bNoMapCreated = false;
        /// <summary>
        /// When true at the end of the constructor, the progress form is advanced, closed and
        /// disposed, and the flag is reset.
        /// </summary>
        private bool bProgessBarActive = false;
        #endregion Bools

        #region Datatables

        /// <summary>
        /// One row per source field. It holds the source description columns, plus the Destination,
        /// InsertField, ConvertCase and DestAlias values the user edits, and it is written to and
        /// read from the map file as it stands.
        /// </summary>
        private DataTable dtMappings = null;

        #endregion Datatables

        #region Forms

        private ProgressForm pForm;

        #endregion Forms

        /// <summary>
        /// Either empty or the text of textFieldPrefix followed by "_". MateFields and
        /// CreateNewFields recompute it, and CreateNewACTField reads it, so it reflects the text
        /// box as of the last of those two calls.
        /// </summary>
        private string prefix = string.Empty;

        #region Controls

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton buttonSave;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraGrid.GridControl gridControl_Mapping;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_Mapping;
        private GridColumn colSource;
        private GridColumn colDestination;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboACTFields;
        private DevExpress.XtraEditors.SimpleButton buttonCreateRemainingFields;
        private DevExpress.XtraEditors.SimpleButton buttonCreateNewField;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveMappedField;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveAllMappedFields;
        private DevExpress.XtraEditors.SimpleButton buttonAutoMap;
        private DevExpress.XtraEditors.SimpleButton buttonLoadMap;
        private GridColumn colFieldType;
        private GridColumn colLength;
        private GridColumn colDestAlias;
        private GridColumn colSourceColumn;
        private DevExpress.XtraEditors.LabelControl labelImportType;
        private GridColumn colSourceAddressType;
        private GridColumn colSourceTableDisplay;
        private GridColumn colSourceID;
        private GridColumn colDestID;
        private DevExpress.XtraEditors.SimpleButton buttonSaveMap;
        private DevExpress.XtraEditors.TextEdit textFieldPrefix;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private GridColumn colInsertField;
        private GridColumn colConvertCase;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryComboBoxCase;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private DevExpress.XtraEditors.SimpleButton buttonMergeCriteria;

        #endregion Controls

        #endregion Class Vars

        #region ctor

        /// <summary>
        /// The order of these steps matters. InitializeComponent must run first because
        /// LoadSourceFields formats labelImportType.Text and LoadDestinationFields fills
        /// comboACTFields. Both loaders must finish before LoadMapFile or MateFields, which read
        /// dtMappings and the destination lookup tables.
        /// </summary>
        internal FieldMapping(ActFramework actFM, ImportPackage importpackage)
        {
            ACTFM = actFM;
            importPackage = importpackage;

            InitializeComponent();

            LoadSourceFields();
            LoadDestinationFields();

            // The path is a plain string join with no separator added. When the file exists,
            // LoadMapFile replaces the dtMappings built by LoadSourceFields with the saved one and
            // no automatic matching takes place.
            if(File.Exists(importPackage.CSVFileLocation + importPackage.MapFile) == true)
            {
                LoadMapFile();
            }
            else
            {
                // An empty match value lets MateFields consider every unmapped row, whatever its
                // field type.
                MateFields("");
            }

            if(this.bProgessBarActive == true)
            {
                this.bProgessBarActive = false;

                // The bar is moved to 10 and DoEvents lets the progress form repaint before it is
                // closed.
                pForm.UpdateProgressBar(10, false);
                Application.DoEvents();

                this.DestroyProgressForm();
            }

            // The single-field create button starts disabled; FocusedRowChanged enables it only
            // while the focused row has an empty Destination.
            this.buttonCreateNewField.Enabled = false;
        }

        #endregion ctor

        #region LoadDestinationFields
        /// <summary>
        /// Rebuilds every destination collection from the ACT descriptors of
        /// importPackage.EntityType. Each descriptor goes to exactly one of three places.
        /// Address-table fields go to htDestinationAddressFields and phone-table fields go to
        /// htDestinationPhoneFields. Every other field becomes an ACTField in htDestinationFields
        /// and listDestinationFields. Only the last group appears in the Destination combo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadDestinationFields()
        {
            listDestinationFields = new List<string>();

            htDestinationFields = new Hashtable();
            htDestinationAddressFields = new Hashtable();
            htDestinationPhoneFields = new Hashtable();

            // Clearing first keeps a repeated call from stacking a second copy of every name in
            // the drop-down.
            comboACTFields.Items.Clear();

            ACTField field;
            AssociatedFieldData afd;
            string sColumn;

            // The five cases run the same logic and differ only in the descriptor array they read.
            // An entity type outside these five leaves the destination lists and tables empty, and
            // the two type tables keep whatever they held before, which is null on the first call.
            switch(importPackage.EntityType)
            {
                case RecordType.Contact:

                    #region Populate Contact Fields

                    htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Contact);
                    htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Contact);

                    ContactFieldDescriptor[] cfds = ACTFM.Contacts.GetContactFieldDescriptors();

                    for(int x = 0; x < cfds.Length; x++)
                    {
                        ContactFieldDescriptor cfd = cfds[x];

                        // TypeColumData reports which associated table a descriptor belongs to,
                        // its column and the type value that selects a name from the type table.
                        afd = TypeColumData.GetAssociatedColumnID(cfd);

                        if(afd.TableName == "Address")
                        {
                            // The key joins the type name and column, for example type value
                            // mapped to "Business" with column "City" gives "Business City"; only
                            // the first descriptor producing a given key is kept.
                            sColumn = string.Format("{0} {1}", htDestinationAddressTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationAddressFields.Add(sColumn, cfd.DisplayName);
                            }
                        }
                        else if(afd.TableName == "Phone")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationPhoneFields.Add(sColumn, cfd.DisplayName);
                            }
                        }
                        else
                        {
                            field = new ACTField();

                            field.ColumnID = afd.ColumnID;
                            field.AliasName = cfd.Alias;
                            field.DisplayName = cfd.DisplayName;
                            field.Table = cfd.TableName;
                            field.Column = cfd.ColumnName;
                            field.IsReadOnly = cfd.IsReadOnly;

                            field.Ref_TypeID = afd.ColumnID;
                            // Built as table name, ActControl.Association and column name;
                            // LoadSourceFields strips the same "Address"/"Phone" plus Association
                            // prefix from source fields, which is how the two sides end up with
                            // comparable column names.
                            field.Ref_RealColumn = afd.TableName + ActControl.Association + afd.ColumnName;

                            // The name is added to the list even when the hashtable already holds
                            // it, so a display name shared by two descriptors appears twice in the
                            // combo but maps to the first descriptor's field.
                            listDestinationFields.Add(field.DisplayName);

                            if(htDestinationFields.ContainsKey(field.DisplayName) == false)
                            {
                                htDestinationFields.Add(field.DisplayName, field);
                            }
                        }
                    }

                    #endregion Populate Contact Fields
                    break;

                case RecordType.Company:

                    htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Company);
                    htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Company);

                    CompanyFieldDescriptor[] cofds = ACTFM.Companies.GetCompanyFieldDescriptors();

                    for(int x = 0; x < cofds.Length; x++)
                    {
                        CompanyFieldDescriptor cofd = cofds[x];

                        afd = TypeColumData.GetAssociatedColumnID(cofd);

                        if(afd.TableName == "Address")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationAddressTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationAddressFields.Add(sColumn, cofd.DisplayName);
                            }
                        }
                        else if(afd.TableName == "Phone")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationPhoneFields.Add(sColumn, cofd.DisplayName);
                            }
                        }
                        else
                        {
                            field = new ACTField();

                            field.ColumnID = afd.ColumnID;
                            field.AliasName = cofd.Alias;
                            field.DisplayName = cofd.DisplayName;
                            field.Table = cofd.TableName;
                            field.Column = cofd.ColumnName;
                            field.IsReadOnly = cofd.IsReadOnly;

                            field.Ref_TypeID = afd.ColumnID;
                            field.Ref_RealColumn = afd.TableName + ActControl.Association + afd.ColumnName;

                            listDestinationFields.Add(field.DisplayName);

                            if(htDestinationFields.ContainsKey(field.DisplayName) == false)
                            {
                                htDestinationFields.Add(field.DisplayName, field);
                            }
                        }
                    }
                    break;

                case RecordType.Group:

                    htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Group);
                    htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Group);

                    GroupFieldDescriptor[] gfds = ACTFM.Groups.GetGroupFieldDescriptors();

                    for(int x = 0 ; x < gfds.Length ; x++)
                    {
                        GroupFieldDescriptor gfd = gfds[x];

                        afd = TypeColumData.GetAssociatedColumnID(gfd);

                        if(afd.TableName == "Address")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationAddressTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationAddressFields.Add(sColumn, gfd.DisplayName);
                            }
                        }
                        else if(afd.TableName == "Phone")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationPhoneFields.Add(sColumn, gfd.DisplayName);
                            }
                        }
                        else
                        {
                            field = new ACTField();

                            field.ColumnID = afd.ColumnID;
                            field.AliasName = gfd.Alias;
                            field.DisplayName = gfd.DisplayName;
                            field.Table = gfd.TableName;
                            field.Column = gfd.ColumnName;
                            field.IsReadOnly = gfd.IsReadOnly;

                            field.Ref_TypeID = afd.ColumnID;
                            field.Ref_RealColumn = afd.TableName + ActControl.Association + afd.ColumnName;

                            listDestinationFields.Add(field.DisplayName);

                            if(htDestinationFields.ContainsKey(field.DisplayName) == false)
                            {
                                htDestinationFields.Add(field.DisplayName, field);
                            }
                        }
                    }
                    break;

                case RecordType.Opportunity:

                    #region Populate Mutable Entity Fields

                    htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Opportunity);
                    htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Opportunity);

                    MutableEntityFieldDescriptor[] opfds = ACTFM.Opportunities.GetMutableEntityFieldDescriptors();

                    for(int x = 0; x < opfds.Length; x++)
                    {
                        MutableEntityFieldDescriptor opfd = opfds[x];

                        afd = TypeColumData.GetAssociatedColumnID(opfd);

                        if(afd.TableName == "Address")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationAddressTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationAddressFields.Add(sColumn, opfd.DisplayName);
                            }
                        }
                        else if(afd.TableName == "Phone")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationPhoneFields.Add(sColumn, opfd.DisplayName);
                            }
                        }
                        else
                        {
                            field = new ACTField();

                            field.ColumnID = afd.ColumnID;
                            field.AliasName = opfd.Alias;
                            field.DisplayName = opfd.DisplayName;
                            field.Table = opfd.TableName;
                            field.Column = opfd.ColumnName;
                            field.IsReadOnly = opfd.IsReadOnly;

                            field.Ref_TypeID = afd.ColumnID;
                            field.Ref_RealColumn = afd.TableName + ActControl.Association + afd.ColumnName;

                            listDestinationFields.Add(field.DisplayName);

                            if(htDestinationFields.ContainsKey(field.DisplayName) == false)
                            {
                                htDestinationFields.Add(field.DisplayName, field);
                            }
                        }
                    }

                    #endregion Populate Mutable Entity Fields
                    break;

                case RecordType.Product:

                    #region Populate Mutable Entity Fields

                    htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, RecordType.Product);
                    htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, RecordType.Product);

                    // Product fields are read through the opportunity product manager rather than
                    // a top-level Products descriptor call.
                    MutableEntityFieldDescriptor[] prodfds = ACTFM.Products.OpportunityProductManager.GetMutableEntityFieldDescriptors();

                    for(int x = 0; x < prodfds.Length; x++)
                    {
                        MutableEntityFieldDescriptor prodfd = prodfds[x];

                        afd = TypeColumData.GetAssociatedColumnID(prodfd);

                        if(afd.TableName == "Address")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationAddressTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationAddressFields.Add(sColumn, prodfd.DisplayName);
                            }
                        }
                        else if(afd.TableName == "Phone")
                        {
                            sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[afd.AssociatedColumnValue].ToString(), afd.ColumnName);

                            if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                            {
                                htDestinationPhoneFields.Add(sColumn, prodfd.DisplayName);
                            }
                        }
                        else
                        {
                            field = new ACTField();

                            field.ColumnID = afd.ColumnID;
                            field.AliasName = prodfd.Alias;
                            field.DisplayName = prodfd.DisplayName;
                            field.Table = prodfd.TableName;
                            field.Column = prodfd.ColumnName;
                            field.IsReadOnly = prodfd.IsReadOnly;

                            field.Ref_TypeID = afd.ColumnID;
                            field.Ref_RealColumn = afd.TableName + ActControl.Association + afd.ColumnName;

                            listDestinationFields.Add(field.DisplayName);

                            if(htDestinationFields.ContainsKey(field.DisplayName) == false)
                            {
                                htDestinationFields.Add(field.DisplayName, field);
                            }
                        }
                    }

                    #endregion Populate Mutable Entity Fields
                    break;

                default:
                break;
             }

            // Sorting before AddRange gives the combo an ordered list; names added later by
            // CreateNewFields are kept in order by setting comboACTFields.Sorted.
            listDestinationFields.Sort();

            comboACTFields.Items.AddRange(listDestinationFields.ToArray());

        }
        #endregion LoadDestinationFields

        #region LoadSourceFields
        /// <summary>
        /// Fills the form title label with the entity name, collects the source fields, and builds
        /// dtMappings with one row per source field, then binds it to the grid. Called once from
        /// the constructor, before LoadDestinationFields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSourceFields()
        {
            listSourceFields = new List<ACTField>();

            switch(importPackage.EntityType)
            {
                case RecordType.Contact:

                    // The label's designer text carries a {0} placeholder that this Format call
                    // replaces; after one call the placeholder is gone, so a later call would
                    // leave the text unchanged.
                    this.labelImportType.Text = string.Format(this.labelImportType.Text, "Contact");
                    break;

                case RecordType.Company:

                    this.labelImportType.Text = string.Format(this.labelImportType.Text, "Company");
                    break;

                case RecordType.Group:

                    this.labelImportType.Text = string.Format(this.labelImportType.Text, "Group");
                    break;

                case RecordType.Opportunity:

                    this.labelImportType.Text = string.Format(this.labelImportType.Text, "Opportunity");
                    break;

                case RecordType.Product:

                    this.labelImportType.Text = string.Format(this.labelImportType.Text, "Product");
                    break;

                default:
                break;
             }

            // The source rows are the columns of the entity's data file, unless the caller has
            // listed them already.
            if(importPackage.SourceColumns == null)
            {
                importPackage.SourceColumns = new GetAllColumns().GetAllACTColumns(ACTFM, importPackage, true, importPackage.SourceFileName);
            }

            // Only the dictionary values are used; the keys play no part in the mapping table.
            foreach(ACTField field in importPackage.SourceColumns.Values)
            {
                listSourceFields.Add(field);
            }

            // List.Sort without a comparer uses ACTField's own ordering, so the row order of a new
            // mapping follows that comparison.
            listSourceFields.Sort();

            // Columns added by name alone are string columns. Their names must match the FieldName
            // of each grid column and the header written to the map file, because LoadMapFile
            // relies on the same names.
            dtMappings = new DataTable();

            dtMappings.Columns.Add("DisplayName");
            dtMappings.Columns.Add("Column");
            dtMappings.Columns.Add("Table");
            dtMappings.Columns.Add("TableDisplay");
            dtMappings.Columns.Add("Ref_TypeColumn");
            dtMappings.Columns.Add("FieldType");
            dtMappings.Columns.Add("FieldLength");
            dtMappings.Columns.Add("Destination");
            dtMappings.Columns.Add("InsertField");
            dtMappings.Columns.Add("ConvertCase");
            dtMappings.Columns.Add("DestAlias");
            dtMappings.Columns.Add("SourceID");
            dtMappings.Columns.Add("DestID");
            dtMappings.AcceptChanges();

            foreach(ACTField sourceField in listSourceFields)
            {
                DataRow row = dtMappings.NewRow();

                row["DisplayName"] = sourceField.DisplayName;
                row["Column"] = sourceField.Column;
                row["Table"] = sourceField.Table;
                row["TableDisplay"] = sourceField.TableDisplay;
                row["SourceID"] = sourceField.ColumnID;

                // Address and phone source fields get a FieldType such as "Address Business" and a
                // Ref_TypeColumn holding just the column name, for example "Address" + Association
                // + "City" becomes "City". MateFields and CreateNewACTField join these two values
                // into the "Business City" keys used by the destination tables.
                if(sourceField.Ref_TypeColumn == "AddressType")
                {
                    row["FieldType"] = "Address " + sourceField.Ref_TypeName;
                    row["Ref_TypeColumn"] = sourceField.Ref_RealColumn.Replace("Address" + ActControl.Association, "");
                }
                else if(sourceField.Ref_TypeColumn == "PhoneType")
                {
                    row["FieldType"] = "Phone " + sourceField.Ref_TypeName;
                    row["Ref_TypeColumn"] = sourceField.Ref_RealColumn.Replace("Phone" + ActControl.Association, "");
                }
                else
                {
                    // Ordinary fields keep Ref_TypeColumn empty, which makes MateFields and
                    // CreateNewACTField build empty keys that match no address or phone entry.
                    row["FieldType"] = sourceField.FieldType;
                }

                row["FieldLength"] = sourceField.FieldLength;

                // Destination, InsertField, ConvertCase, DestAlias and DestID stay DBNull here;
                // DBNull.ToString() is empty, so the code's checks for an unmapped row treat these
                // rows as unmapped.
                dtMappings.Rows.Add(row);
            }

            gridControl_Mapping.DataSource = dtMappings;
        }
        #endregion LoadSourceFields

        #region DestroyProgressForm
        /// <summary>
        /// Closes and disposes pForm; the constructor calls it only when bProgessBarActive is set.
        /// </summary>
        private void DestroyProgressForm()
        {
            this.pForm.Close();
            this.pForm.Dispose();
        }
        #endregion DestroyProgressForm

        #region CreateNewMapFile
        /// <summary>
        /// Overwrites sConfigPath + sGUID with just the header line and clears bNoMapCreated, so
        /// the save handlers call it at most once per time the flag is raised.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateNewMapFile()
        {
            bNoMapCreated = false;

            using(StreamWriter mapWriter = new StreamWriter(this.sConfigPath + this.sGUID))
            {
                mapWriter.WriteLine("Data Source, Value");
                mapWriter.Close();
            }
        }
        #endregion CreateNewMapFile

        #region LoadMapFile
        /// <summary>
        /// Replaces dtMappings with the table read from the map file, so its columns are whatever
        /// the file's header lists, and rebinds the grid. Any unsaved edits in the current table
        /// are lost.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadMapFile()
        {
            using(CsvReader csvReader = new CsvReader(this.importPackage.CSVFileLocation + this.importPackage.MapFile))
            {
                dtMappings = csvReader.ReadToEnd();

                csvReader.Close();

                // A map file without ConvertCase is given both the InsertField and ConvertCase
                // columns so the grid's editable columns have data to bind to.
                if(dtMappings.Columns.Contains("ConvertCase") == false)
                {
                    dtMappings.Columns.Add("InsertField");
                    dtMappings.Columns.Add("ConvertCase");
                    dtMappings.AcceptChanges();
                }

                rowCount = dtMappings.Rows.Count;

                foreach(DataRow dr in dtMappings.Rows)
                {
                    // Blank or missing convert settings are filled with "None" so every row
                    // carries an explicit value when the table is saved again.
                    if(parser.GetCorrectedString(dr["ConvertCase"]) == "")
                    {
                        dr["ConvertCase"] = "None";
                    }
                }

                gridControl_Mapping.DataSource = dtMappings;
            }
        }
        #endregion LoadMapFile

        #region SaveMapFile

        /// <summary>
        /// Returns true only after dtMappings has been written to the map file. Each non-empty
        /// Destination is checked against the ordinary destination names, ignoring case; the
        /// address and phone tables are not consulted. If any name fails, those rows are marked "
        /// (Not Found)" in the grid, a message is shown and nothing is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveMapFile()
        {
            int y;
            string destination;
            GridColumn destinationColumn;

            // This local list shadows the field of the same name and holds lower-cased copies, so
            // the membership test below ignores case.
            ArrayList listDestinationFields = new ArrayList();
            ArrayList delMaps               = new ArrayList();

            y = 0;

            while(y < this.listDestinationFields.Count)
            {
                listDestinationFields.Add(this.listDestinationFields[y].ToLower());
                y++;
            }
            
            foreach (DataRow rowFunc in this.dtMappings.Rows)
            {
                destination = rowFunc["Destination"].ToString();

                // Unmapped rows, including DBNull cells, are left out of the check and saved as
                // they are.
                if(destination == string.Empty)
                {
                    continue;
                }

                if(listDestinationFields.Contains(destination.ToLower()) == false)
                {
                    delMaps.Add(destination);
                }
                else
                {
                    // Found destinations get the alias of their ACT field, looked up by the exact
                    // Destination text, so the saved map carries it next to the display name.
                    rowFunc["DestAlias"] = ((ACTField)htDestinationFields[destination]).AliasName;
                }
            }

            if(delMaps.Count > 0)
            {
                destinationColumn = gridView_Mapping.Columns["Destination"];

                // The style handler colours any Destination cell whose text contains "Not Found",
                // which the loop below appends.
                gridView_Mapping.RowCellStyle += new RowCellStyleEventHandler(gridView_ContactMap_RowCellStyle);

                y = 0;
                
                // The marker becomes part of the cell value. A marked row therefore still fails
                // the check on the next save until the user picks another destination or erases
                // it.
                while(y < gridView_Mapping.RowCount)
                {
                    destination = gridView_Mapping.GetRowCellValue(y, destinationColumn).ToString();

                    if(delMaps.Contains(destination) == true)
                    {
                        gridView_Mapping.SetRowCellValue(y, destinationColumn, destination + " (Not Found)");
                        gridView_Mapping.RefreshData();
                    }

                    y++;
                }

                MessageBox.Show("Old Address Field(s) Found - please recreate them if you wish to save with custom mapped address fields.", "Address Field Missing", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return false;
            }

            // Reached only when every mapped destination was found; the whole table, including
            // hidden columns, is written to the same path LoadMapFile reads.
            using(CsvWriter csvWriter = new CsvWriter(this.importPackage.CSVFileLocation + this.importPackage.MapFile))
            {
                csvWriter.WriteAll(dtMappings);

                csvWriter.Close();
            }

            return true; 
        }
        #endregion SaveMapFile

        #region RowCellStyle
        /// <summary>
        /// Gives flagged Destination cells a white-to-red background so rows rejected by
        /// SaveMapFile stand out; other columns and rows keep their normal look.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridView_ContactMap_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;

            if(e.Column.FieldName == "Destination")
            {
                if(view.GetRowCellDisplayText(e.RowHandle, view.Columns["Destination"]).Contains("Not Found"))
                {
                    e.Appearance.BackColor = Color.White;
                    e.Appearance.BackColor2 = Color.Red;
                }
            }
        }
        #endregion RowCellStyle
        
        #region Mapping-EventSection

        #region buttonCancel_Click
        /// <summary>
        /// Setting DialogResult on a modal form closes it and returns Cancel to the caller without
        /// saving.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion buttonCancel_Click

        #region buttonSave_Click
        /// <summary>
        /// Saves like Save Current Map, but closes the dialog with OK only when SaveMapFile wrote
        /// the file; a rejected save leaves the dialog open with the flagged rows visible.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if(dtMappings == null)
            {
                MessageBox.Show("No field mapping has been loaded.", "Field Mapping", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if(bNoMapCreated == true)
            {
                CreateNewMapFile();
            }

            if(SaveMapFile() == false)
            {
                return;
            }

            DialogResult = DialogResult.OK;
            
        }
        #endregion buttonSave_Click


        #region MateFields
        /// <summary>
        /// Fills the Destination of each unmapped row, optionally only rows whose FieldType equals
        /// matchValue. A row matches an ordinary field when its source name equals the destination
        /// name with the prefix removed, ignoring case. It matches an address or phone field when
        /// its built key is in the matching table. For one row the phone match is applied last, so
        /// it wins over an address match, which wins over a name match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MateFields(string matchValue)
        {
            string valSourceName, valofDestination, sAddressType, sAddressColumn, sPhoneType, sPhoneColumn;
            int defIndex;
            int y;

            // Recomputed from the text box on each call, so Auto Map uses the prefix as it is
            // typed now.
            prefix = "";

            if(this.textFieldPrefix.Text != "")
            {
                prefix = this.textFieldPrefix.Text + "_";
            }

            y = 0;

            while(y < dtMappings.Rows.Count)
            {
                valSourceName = dtMappings.Rows[y]["DisplayName"].ToString();

                // Both keys are built for every row. For FieldType "Address Business" and
                // Ref_TypeColumn "City", the address key is "Business City" and the phone key is
                // "Address Business City", which the phone table does not hold. Rows with an empty
                // Ref_TypeColumn get empty keys.
                sAddressType = dtMappings.Rows[y]["FieldType"].ToString().Replace("Address ", "");
                sAddressColumn = dtMappings.Rows[y]["Ref_TypeColumn"].ToString();

                if(sAddressColumn != "")
                {
                    sAddressColumn = string.Format("{0} {1}", sAddressType, sAddressColumn);
                }

                sPhoneType = dtMappings.Rows[y]["FieldType"].ToString().Replace("Phone ", "");
                sPhoneColumn = dtMappings.Rows[y]["Ref_TypeColumn"].ToString();

                if(sPhoneColumn != "")
                {
                    sPhoneColumn = string.Format("{0} {1}", sPhoneType, sPhoneColumn);
                }

                // Rows that already have a destination are never overwritten, so manual choices
                // and loaded mappings survive Auto Map.
                if(dtMappings.Rows[y]["Destination"].ToString() != string.Empty)
                {
                    y++;
                    continue;
                }

                // CreateNewFields passes the FieldType of a newly created address or phone field
                // here, so only rows of that same type are matched again.
                if((matchValue != "") && (dtMappings.Rows[y]["FieldType"].ToString() != matchValue))
                {
                    y++;
                    continue;
                }

                defIndex = 0;

                while(defIndex < comboACTFields.Items.Count)
                {
                    valofDestination = comboACTFields.Items[defIndex].ToString();  // DisplayName

                    // With prefix "ab_", the destination "ab_Notes" is compared as "Notes" and
                    // matches a source named "notes", but the full name "ab_Notes" is what gets
                    // stored.
                    if(prefix != "")
                    {
                        valofDestination = valofDestination.Replace(prefix, "");
                    }

                    // When several combo entries match, the last one in combo order is kept.
                    if(valSourceName.ToLower() == valofDestination.ToLower())
                    {
                        dtMappings.Rows[y]["Destination"] = comboACTFields.Items[defIndex].ToString();
                    }

                    // These two lookups do not depend on defIndex, so they give the same result on
                    // every pass of the inner loop; with an empty combo the loop body never runs
                    // and no row is mapped at all.
                    if(htDestinationAddressFields.ContainsKey(sAddressColumn) == true)
                    {
                        dtMappings.Rows[y]["Destination"] = htDestinationAddressFields[sAddressColumn];
                    }

                    if(htDestinationPhoneFields.ContainsKey(sPhoneColumn) == true)
                    {
                        dtMappings.Rows[y]["Destination"] = htDestinationPhoneFields[sPhoneColumn];
                    }

                    defIndex++;
                }

                y++;
            }
        }
        #endregion MateFields

        #region CellValueChanged
        private void gridView_ContactMap_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Convert Case edits are written to the row by repositoryComboBoxCase_Closed instead,
            // and columns other than First Field Data need no extra handling here.
            if(e.Column != colConvertCase)
            {
                // A First Field Data value may appear on one row only. Setting it clears the same
                // value from every other row, found by the DataTable index of the handle's row.
                if(e.Column == colInsertField)
                {
                    // Row handles are grid positions, so the handle is turned into the DataTable
                    // index to compare with x. For example, if rows 0 and 2 hold "A" and row 1 is
                    // set to "A", rows 0 and 2 are cleared.
                    int val = dtMappings.Rows.IndexOf(gridView_Mapping.GetDataRow(e.RowHandle));

                    string data = e.Value.ToString();

                    int x = 0;

                    while(x < dtMappings.Rows.Count)
                    {
                        if(dtMappings.Rows[x][e.Column.FieldName].ToString() == data)
                        {
                            if(x != val)
                            {
                                dtMappings.Rows[x][e.Column.FieldName] = string.Empty;
                            }
                        }

                        x++;
                    }
                }
            }
        }
        #endregion CellValueChanged

        #region createNewACTField
        /// <summary>
        /// Builds an ACTField describing a new field for the dtMappings row at that index; callers
        /// pass a DataTable index, not a grid handle. If the row's address or phone key is already
        /// in the destination tables, the row is mapped to that field at once and IsCreated is set
        /// true, which tells CreateNewFields to skip it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ACTField CreateNewACTField(int rowHandle, bool ShowError)
        {
            string sCleanedName, sAddressType, sAddressColumn, sPhoneType, sPhoneColumn;

            // The prefix is included before stripping: prefix "ab_" and source "Notes" give
            // "ab_Notes" with any characters StripIllegalFieldnameChars removes dropped.
            sCleanedName = parser.StripIllegalFieldnameChars(string.Format("{0}{1}", this.prefix, dtMappings.Rows[rowHandle]["DisplayName"].ToString()));

            sAddressType = dtMappings.Rows[rowHandle]["FieldType"].ToString().Replace("Address ", "");
            sAddressColumn = dtMappings.Rows[rowHandle]["Ref_TypeColumn"].ToString();

            if(sAddressColumn != "")
            {
                sAddressColumn = string.Format("{0} {1}", sAddressType, sAddressColumn);
            }

            sPhoneType = dtMappings.Rows[rowHandle]["FieldType"].ToString().Replace("Phone ", "");
            sPhoneColumn = dtMappings.Rows[rowHandle]["Ref_TypeColumn"].ToString();

            if(sPhoneColumn != "")
            {
                sPhoneColumn = string.Format("{0} {1}", sPhoneType, sPhoneColumn);
            }

            ACTField field = new ACTField()
            {
                DisplayName = sCleanedName,
                FieldType   = dtMappings.Rows[rowHandle]["FieldType"].ToString(),
                FieldLength = dtMappings.Rows[rowHandle]["FieldLength"].ToString()
            };

            // Keys are built the same way as in MateFields, so a key found here is the same field
            // Auto Map would choose.
            if(htDestinationAddressFields.ContainsKey(sAddressColumn) == true)
            {
                dtMappings.Rows[rowHandle]["Destination"] = htDestinationAddressFields[sAddressColumn];

                // Bulk creation passes false, so the many rows mapped this way do not each raise a
                // message box.
                if(ShowError == true)
                {
                    MessageBox.Show("This address field already exists and has been mapped.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                field.IsCreated = true;
            }

            if(htDestinationPhoneFields.ContainsKey(sPhoneColumn) == true)
            {
                dtMappings.Rows[rowHandle]["Destination"] = htDestinationPhoneFields[sPhoneColumn];

                if(ShowError == true)
                {
                    MessageBox.Show("This phone field already exists and has been mapped.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                field.IsCreated = true;
            }

            return field;
        }


        #endregion createNewACTField

        #region GetAddressEmailPhoneField
        /// <summary>
        /// Adds the type name of an address or phone field to listToAddTo once, if at least one row
        /// has FieldType equal to matchFieldType. For "Address Home" with dataType "Address ", the
        /// name added is "Home". The added value comes from afFieldType and not from the matching
        /// row, and repeated calls for the same type add nothing new.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetAddressEmailPhoneField(List<string> listToAddTo, string matchFieldType, string afFieldType, string dataType)
        {
            string newColumn;

            int y = 0;

            while(y < dtMappings.Rows.Count)
            {
                if(dtMappings.Rows[y]["FieldType"].ToString() == matchFieldType)
                {
                    newColumn = afFieldType.Replace(dataType, "");

                    if(!listToAddTo.Contains(newColumn))
                    {
                        listToAddTo.Add(newColumn);
                    }
                }

                y++;
            }
            
        }
        #endregion GetAddressEmailPhoneField

        #region CreateNewFields

        /// <summary>
        /// After a Yes, collects the fields to create: the focused row alone, or every unmapped
        /// row. Address and phone rows contribute type names; other rows contribute ACTFields. An
        /// administrator then creates them in ACT. The new fields are added to the destination
        /// tables and combo, MateFields maps rows to them, and the map file is saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateNewFields(bool bCreateSingleField, string messagetext)
        {
            List<ACTField> listNewRegularFields = null;
            List<string> listNewAddressFields, listNewPhoneFields;

            int y;
            string sFieldType, sDataType, sMatchFieldType, sDisplayName, sColumn;

            ACTField field;

            // The default button is No, so pressing Enter cancels.
            if(MessageBox.Show(messagetext, AppInfo.ShortAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            listNewRegularFields = new List<ACTField>();
            listNewAddressFields = new List<string>();
            listNewPhoneFields = new List<string>();

            sFieldType = "";
            sDataType = "";

            // The prefix is taken from the text box again because CreateNewACTField builds the new
            // names from it.
            prefix = ""; // reset prefix

            if(this.textFieldPrefix.Text != "")
            {
                prefix = this.textFieldPrefix.Text + "_";
            }

            // The focused grid row is turned into a DataTable index before CreateNewACTField reads
            // it; a row already resolved to an existing address or phone field adds nothing to any
            // list.
            if(bCreateSingleField == true) 
            {
                // creates only the mapped field
                field = this.CreateNewACTField(dtMappings.Rows.IndexOf(gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)), true);

                if(field.IsCreated == false)
                {
                    sDataType = field.FieldType;

                    // The checks run in order and a later match overrides an earlier one. A type
                    // starting with the fax data type is not "Address " or "Phone ", so it goes to
                    // the regular list.
                    if(field.FieldType.StartsWith("Address "))
                    {
                        sDataType = "Address ";
                    }

                    if(field.FieldType.StartsWith(ActControl.FaxDataType))
                    {
                        sDataType = ActControl.FaxDataType;
                    }

                    if(field.FieldType.StartsWith("Phone "))
                    {
                        sDataType = "Phone ";
                    }

                    sMatchFieldType = field.FieldType;

                    if(sDataType == "Address ")
                    {
                        // Only this single-field path records the field type; after creation
                        // MateFields then matches only rows of that address or phone type, while
                        // every other path passes an empty filter.
                        sFieldType = field.FieldType;
                        GetAddressEmailPhoneField(listNewAddressFields, sMatchFieldType, field.FieldType, sDataType);
                    }
                    else if(sDataType == "Phone ")
                    {
                        sFieldType = field.FieldType;
                        GetAddressEmailPhoneField(listNewPhoneFields, sMatchFieldType, field.FieldType, sDataType);
                    }
                    else
                    {
                        listNewRegularFields.Add(field);
                    }
                }
            }
            else
            {
                // Only rows whose Destination is empty are considered. Rows resolved to an
                // existing address or phone field by CreateNewACTField still go through the
                // classification below, but their type names were already present.
                y = 0;

                while(y < dtMappings.Rows.Count)
                {
                    if(dtMappings.Rows[y]["Destination"].ToString() == string.Empty)
                    {
                        field = this.CreateNewACTField(y, false);

                        sDataType = field.FieldType;

                        if(field.FieldType.StartsWith("Address "))
                        {
                            sDataType = "Address ";
                        }

                        if(field.FieldType.StartsWith(ActControl.FaxDataType))
                        {
                            sDataType = ActControl.FaxDataType;
                        }

                        if(field.FieldType.StartsWith("Phone "))
                        {
                            sDataType = "Phone ";
                        }

                        sMatchFieldType = field.FieldType;

                        if(sDataType == "Address ")
                        {
                            GetAddressEmailPhoneField(listNewAddressFields, sMatchFieldType, field.FieldType, sDataType);
                        }
                        else if(sDataType == "Phone ")
                        {
                            GetAddressEmailPhoneField(listNewPhoneFields, sMatchFieldType, field.FieldType, sDataType);
                        }
                        else
                        {
                            listNewRegularFields.Add(field);
                        }
                    }

                    y++;
                }
            }

            // The raw text box value is passed as the prefix, without the "_" that the prefix
            // field adds.
            ACTFieldCreationPackage action = new ACTFieldCreationPackage()
            {
                Field_Prefix            = this.textFieldPrefix.Text,
                NewAddressFields        = listNewAddressFields,
                NewPhoneFields          = listNewPhoneFields,
                NewRegularFields        = listNewRegularFields
            };

            // The role is compared by its string form. A non-administrator gets a message and
            // nothing is created, mapped or saved, although the lists above were already built.
            if(ACTFM.CurrentUser.Role.ToString() != "Administrator")
            {
                MessageBox.Show("Only an administrator can create new fields.", AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            ACTFieldCreation creation = new ACTFieldCreation(ACTFM, importPackage.EntityType, this.htDestinationFields, action);

            // Creation runs between LockACT and UnLockACT, which are called in that order.
            creation.LockACT();
            creation.UnLockACT();

            // The type tables are reloaded after creation so that the type values of new address
            // and phone fields can be turned into names.
            htDestinationAddressTypes = AddressTypes.GetAddressTypes(ACTFM, importPackage.EntityType);
            htDestinationPhoneTypes = PhoneTypes.GetPhoneTypes(ACTFM, importPackage.EntityType);

            // Only creation.listNewRegularFields is walked, and each entry is placed by its
            // Ref_TypeName. Ordinary names are added to the hashtable, the list and the combo
            // once. Address and phone entries also get a "type column" key so MateFields can find
            // them.
            foreach(ACTField newField in creation.listNewRegularFields)
            {
                sDisplayName = newField.DisplayName;

                if(htDestinationFields.ContainsKey(sDisplayName) == false)
                {
                    htDestinationFields.Add(sDisplayName, newField);
                    listDestinationFields.Add(sDisplayName);
                    comboACTFields.Items.Add(sDisplayName);
                }

                if(newField.Ref_TypeName == "Address")
                {
                    sColumn = string.Format("{0} {1}", htDestinationAddressTypes[newField.Ref_TypeID].ToString(), newField.Ref_TypeColumn);

                    if(htDestinationAddressFields.ContainsKey(sColumn) == false)
                    {
                        htDestinationAddressFields.Add(sColumn, newField.DisplayName);
                    }
                }
                else if(newField.Ref_TypeName == "Phone")
                {
                    sColumn = string.Format("{0} {1}", htDestinationPhoneTypes[newField.Ref_TypeID].ToString(), newField.Ref_TypeColumn);

                    if(htDestinationPhoneFields.ContainsKey(sColumn) == false)
                    {
                        htDestinationPhoneFields.Add(sColumn, newField.DisplayName);
                    }
                }
            }

            // Setting Sorted keeps the combo ordered after names were appended to its end.
            comboACTFields.Sorted = true;

            // New destinations can now be matched by name or key; rows already mapped are left
            // untouched.
            MateFields(sFieldType);

            // writing new values to csv
            SaveMapFile();

        }
       

        #endregion

        #region Regular Buttons

        #region buttonCreateNewField_Click
        /// <summary>
        /// Refuses when the focused row's source name is already a destination name, using an
        /// exact, case-sensitive match without the prefix; otherwise asks to create just that
        /// field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonCreateNewField_Click(object sender, EventArgs e)
        {
            string sDisplayName;

            sDisplayName = gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["DisplayName"].ToString();

            if(listDestinationFields.Contains(sDisplayName) == true)
            {
                MessageBox.Show(string.Format("Destination `{0}` already exists.", sDisplayName), AppInfo.ShortAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            this.CreateNewFields(true, string.Format("Create column `{0}`?", sDisplayName));

        }
        #endregion buttonCreateNewField_Click

        #region buttonCreateRemainingFields_Click
        /// <summary>
        /// Asks once and then creates fields for every row that has no destination.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonCreateRemainingFields_Click(object sender, EventArgs e)
        {
            CreateNewFields(false, "Create all unmapped fields in ACT?");
        }
        #endregion buttonCreateRemainingFields_Click

        #region gridView_ContactMap_FocusedRowChanged
        /// <summary>
        /// Keeps the Create Field button enabled only while the focused row has no destination.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridView_ContactMap_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Negative handles in the grid refer to no data row, so GetDataRow would not return a
            // row to read.
            if(e.FocusedRowHandle < 0)
            {
                return;
            }

            if(gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["Destination"].ToString() == String.Empty)
            {
                buttonCreateNewField.Enabled = true;
            }
            else
            {
                buttonCreateNewField.Enabled = false;
            }
        }
        #endregion gridView_ContactMap_FocusedRowChanged

        #region RemoveField
        /// <summary>
        /// Erases the Destination of the focused row or of every row after the user answers Yes;
        /// any other answer changes nothing. Only the table in memory changes, and the map file is
        /// updated on the next save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveField(bool bDeleteSingleField, string messagetext)
        {

            int y;

            if(MessageBox.Show(messagetext, AppInfo.ShortAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The focused row's DataRow is edited directly, so the grid refreshes through its
            // binding.
            if(bDeleteSingleField == true)
            {
                gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["Destination"] = string.Empty;
                return;
            }

            y = 0;

            while(y < dtMappings.Rows.Count)
            {
                dtMappings.Rows[y]["Destination"] = string.Empty;

                y++;
            }
          
        }

        #endregion RemoveField

        /// <summary>
        /// The prompt names the destination being erased from the focused row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonRemoveMappedField_Click(object sender, EventArgs e)
        {
            string messageText = string.Format("Erase database field mapping for `{0}`", gridView_Mapping.GetDataRow(gridView_Mapping.FocusedRowHandle)["Destination"].ToString());
            RemoveField(true, messageText);
        }

        /// <summary>
        /// Erases every mapping after confirmation; InsertField and ConvertCase values are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonRemoveAllMappedFields_Click(object sender, EventArgs e)
        {
            RemoveField(false, "Erase all Database field mappings?");
        }

        /// <summary>
        /// Matches every unmapped row with no type filter, using the current prefix text.
        /// </summary>
        private void buttonAutoMap_Click(object sender, EventArgs e)
        {
            MateFields("");
        }

        /// <summary>
        /// Reloading throws away unsaved edits and replaces the table with the saved file; with no
        /// file present, the current table is kept.
        /// </summary>
        private void buttonLoadMap_Click(object sender, EventArgs e)
        {
            if(File.Exists(importPackage.CSVFileLocation + importPackage.MapFile) == false)
            {
                MessageBox.Show("No field mapping has been loaded.", "Field Mapping", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            LoadMapFile();
        }

        #region buttonSaveMap_Click
        /// <summary>
        /// Writes the map without closing the dialog; the result of SaveMapFile is not used here,
        /// since a rejected save already shows its own message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonSaveMap_Click(object sender, EventArgs e)
        {
            if(dtMappings == null)
            {
                MessageBox.Show("No field mapping has been loaded.", "Field Mapping", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if(bNoMapCreated == true)
            {
                CreateNewMapFile();
            }

            SaveMapFile();
        }
        #endregion buttonSaveMap_Click

        #endregion Regular Buttons

        #region Extra Buttons

        /// <summary>
        /// When the Convert drop-down closes, the chosen value is copied straight into the focused
        /// row's DataRow so that dtMappings holds it at once rather than after the editor posts its
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void repositoryComboBoxCase_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            int val = gridView_Mapping.FocusedRowHandle;

            gridView_Mapping.GetDataRow(val)["ConvertCase"] = gridView_Mapping.ActiveEditor.EditValue;
        }

        #endregion Extra Buttons

        /// <summary>
        /// Opens the merge criteria dialog modally with the same framework session and import
        /// package, so settings it changes live in the shared package.
        /// </summary>
        private void buttonMergeCriteria_Click(object sender, EventArgs e)
        {
            MergeCriteria mergeCriteria = new MergeCriteria(this.ACTFM, this.importPackage);

            mergeCriteria.ShowDialog();
        }

        #endregion Mapping-EventSection

        #region Dispose
        /// <summary>
        /// Disposes the designer's component container, which holds the look-and-feel component,
        /// before the base form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Form Designer generated code

        #region InitializeComponent
        /// <summary>
        /// Builds the controls and grid. Grid columns bind to dtMappings by FieldName, so those
        /// names must equal the table's column names. Source, Field Type, Length, Destination,
        /// First Field Data and Convert are visible and the rest are hidden. The Destination editor
        /// hides its text box, so only listed names can be picked. The prefix box takes at most
        /// three characters, and the title label's {0} is filled by LoadSourceFields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldMapping));
            this.buttonSave = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl_Mapping = new DevExpress.XtraGrid.GridControl();
            this.gridView_Mapping = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceTableDisplay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceAddressType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFieldType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDestination = new DevExpress.XtraGrid.Columns.GridColumn();
            this.comboACTFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colInsertField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConvertCase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryComboBoxCase = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colDestAlias = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDestID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonCreateRemainingFields = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCreateNewField = new DevExpress.XtraEditors.SimpleButton();
            this.buttonRemoveMappedField = new DevExpress.XtraEditors.SimpleButton();
            this.buttonRemoveAllMappedFields = new DevExpress.XtraEditors.SimpleButton();
            this.buttonAutoMap = new DevExpress.XtraEditors.SimpleButton();
            this.buttonLoadMap = new DevExpress.XtraEditors.SimpleButton();
            this.labelImportType = new DevExpress.XtraEditors.LabelControl();
            this.buttonSaveMap = new DevExpress.XtraEditors.SimpleButton();
            this.textFieldPrefix = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.buttonMergeCriteria = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_Mapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_Mapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboACTFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxCase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFieldPrefix.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(855, 527);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(140, 29);
            this.buttonSave.TabIndex = 23;
            this.buttonSave.Text = "&Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(855, 562);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(141, 29);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // gridControl_Mapping
            // 
            this.gridControl_Mapping.Location = new System.Drawing.Point(13, 62);
            this.gridControl_Mapping.MainView = this.gridView_Mapping;
            this.gridControl_Mapping.Name = "gridControl_Mapping";
            this.gridControl_Mapping.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.comboACTFields,
            this.repositoryComboBoxCase});
            this.gridControl_Mapping.Size = new System.Drawing.Size(822, 535);
            this.gridControl_Mapping.TabIndex = 14;
            this.gridControl_Mapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView_Mapping});
            // 
            // gridView_Mapping
            // 
            this.gridView_Mapping.GridControl = this.gridControl_Mapping;
            this.gridView_Mapping.Name = "gridView_Mapping";
            this.gridView_Mapping.OptionsView.ShowGroupPanel = false;
            this.gridView_Mapping.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_ContactMap_FocusedRowChanged);
            this.gridView_Mapping.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_ContactMap_CellValueChanged);
            this.gridView_Mapping.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSource,
            this.colSourceColumn,
            this.colSourceTableDisplay,
            this.colSourceAddressType,
            this.colFieldType,
            this.colLength,
            this.colDestination,
            this.colInsertField,
            this.colConvertCase,
            this.colDestAlias,
            this.colSourceID,
            this.colDestID});
            // 
            // colSource
            // 
            this.colSource.Caption = "Source";
            this.colSource.FieldName = "DisplayName";
            this.colSource.Name = "colSource";
            this.colSource.OptionsColumn.AllowEdit = false;
            this.colSource.Visible = true;
            this.colSource.VisibleIndex = 0;
            this.colSource.Width = 134;
            // 
            // colSourceColumn
            // 
            this.colSourceColumn.Caption = "Source Column";
            this.colSourceColumn.FieldName = "Column";
            this.colSourceColumn.Name = "colSourceColumn";
            // 
            // colSourceTableDisplay
            // 
            this.colSourceTableDisplay.Caption = "TableDisplay";
            this.colSourceTableDisplay.FieldName = "TableDisplay";
            this.colSourceTableDisplay.Name = "colSourceTableDisplay";
            // 
            // colSourceAddressType
            // 
            this.colSourceAddressType.Caption = "Source Address Type";
            this.colSourceAddressType.FieldName = "Ref_TypeColumn";
            this.colSourceAddressType.Name = "colSourceAddressType";
            // 
            // colFieldType
            // 
            this.colFieldType.Caption = "Field Type";
            this.colFieldType.FieldName = "FieldType";
            this.colFieldType.Name = "colFieldType";
            this.colFieldType.Visible = true;
            this.colFieldType.VisibleIndex = 1;
            this.colFieldType.Width = 109;
            // 
            // colLength
            // 
            this.colLength.Caption = "Length";
            this.colLength.FieldName = "FieldLength";
            this.colLength.Name = "colLength";
            this.colLength.Visible = true;
            this.colLength.VisibleIndex = 2;
            this.colLength.Width = 73;
            // 
            // colDestination
            // 
            this.colDestination.Caption = "Destination";
            this.colDestination.ColumnEdit = this.comboACTFields;
            this.colDestination.FieldName = "Destination";
            this.colDestination.Name = "colDestination";
            this.colDestination.Visible = true;
            this.colDestination.VisibleIndex = 3;
            this.colDestination.Width = 223;
            // 
            // comboACTFields
            // 
            this.comboACTFields.AutoHeight = false;
            this.comboACTFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboACTFields.Name = "comboACTFields";
            this.comboACTFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // colInsertField
            // 
            this.colInsertField.Caption = "First Field Data";
            this.colInsertField.FieldName = "InsertField";
            this.colInsertField.Name = "colInsertField";
            this.colInsertField.Visible = true;
            this.colInsertField.VisibleIndex = 4;
            this.colInsertField.Width = 125;
            // 
            // colConvertCase
            // 
            this.colConvertCase.Caption = "Convert";
            this.colConvertCase.ColumnEdit = this.repositoryComboBoxCase;
            this.colConvertCase.FieldName = "ConvertCase";
            this.colConvertCase.Name = "colConvertCase";
            this.colConvertCase.Visible = true;
            this.colConvertCase.VisibleIndex = 5;
            this.colConvertCase.Width = 140;
            // 
            // repositoryComboBoxCase
            // 
            this.repositoryComboBoxCase.AutoHeight = false;
            this.repositoryComboBoxCase.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryComboBoxCase.Items.AddRange(new object[] {
            "Proper Case",
            "Upper Case",
            "Lower Case",
            "Sentence case"});
            this.repositoryComboBoxCase.Name = "repositoryComboBoxCase";
            this.repositoryComboBoxCase.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.repositoryComboBoxCase_Closed);
            // 
            // colDestAlias
            // 
            this.colDestAlias.Caption = "Destination Alias";
            this.colDestAlias.FieldName = "DestAlias";
            this.colDestAlias.Name = "colDestAlias";
            // 
            // colSourceID
            // 
            this.colSourceID.Caption = "SourceID";
            this.colSourceID.FieldName = "SourceID";
            this.colSourceID.Name = "colSourceID";
            // 
            // colDestID
            // 
            this.colDestID.Caption = "DestID";
            this.colDestID.FieldName = "DestID";
            this.colDestID.Name = "colDestID";
            // 
            // buttonCreateRemainingFields
            // 
            this.buttonCreateRemainingFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateRemainingFields.Location = new System.Drawing.Point(853, 96);
            this.buttonCreateRemainingFields.Name = "buttonCreateRemainingFields";
            this.buttonCreateRemainingFields.Size = new System.Drawing.Size(141, 29);
            this.buttonCreateRemainingFields.TabIndex = 16;
            this.buttonCreateRemainingFields.Text = "Create All fields";
            this.buttonCreateRemainingFields.Click += new System.EventHandler(this.buttonCreateRemainingFields_Click);
            // 
            // buttonCreateNewField
            // 
            this.buttonCreateNewField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateNewField.Enabled = false;
            this.buttonCreateNewField.Location = new System.Drawing.Point(853, 61);
            this.buttonCreateNewField.Name = "buttonCreateNewField";
            this.buttonCreateNewField.Size = new System.Drawing.Size(141, 29);
            this.buttonCreateNewField.TabIndex = 15;
            this.buttonCreateNewField.Text = "Create Field";
            this.buttonCreateNewField.Click += new System.EventHandler(this.buttonCreateNewField_Click);
            // 
            // buttonRemoveMappedField
            // 
            this.buttonRemoveMappedField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveMappedField.Location = new System.Drawing.Point(853, 268);
            this.buttonRemoveMappedField.Name = "buttonRemoveMappedField";
            this.buttonRemoveMappedField.Size = new System.Drawing.Size(141, 29);
            this.buttonRemoveMappedField.TabIndex = 18;
            this.buttonRemoveMappedField.Text = "Erase Field";
            this.buttonRemoveMappedField.Click += new System.EventHandler(this.buttonRemoveMappedField_Click);
            // 
            // buttonRemoveAllMappedFields
            // 
            this.buttonRemoveAllMappedFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveAllMappedFields.Location = new System.Drawing.Point(853, 303);
            this.buttonRemoveAllMappedFields.Name = "buttonRemoveAllMappedFields";
            this.buttonRemoveAllMappedFields.Size = new System.Drawing.Size(141, 29);
            this.buttonRemoveAllMappedFields.TabIndex = 19;
            this.buttonRemoveAllMappedFields.Text = "Erase All";
            this.buttonRemoveAllMappedFields.Click += new System.EventHandler(this.buttonRemoveAllMappedFields_Click);
            // 
            // buttonAutoMap
            // 
            this.buttonAutoMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAutoMap.Location = new System.Drawing.Point(853, 233);
            this.buttonAutoMap.Name = "buttonAutoMap";
            this.buttonAutoMap.Size = new System.Drawing.Size(141, 29);
            this.buttonAutoMap.TabIndex = 20;
            this.buttonAutoMap.Text = "Auto Map";
            this.buttonAutoMap.Click += new System.EventHandler(this.buttonAutoMap_Click);
            // 
            // buttonLoadMap
            // 
            this.buttonLoadMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadMap.Location = new System.Drawing.Point(853, 338);
            this.buttonLoadMap.Name = "buttonLoadMap";
            this.buttonLoadMap.Size = new System.Drawing.Size(141, 29);
            this.buttonLoadMap.TabIndex = 21;
            this.buttonLoadMap.Text = "Load saved Map";
            this.buttonLoadMap.Click += new System.EventHandler(this.buttonLoadMap_Click);
            // 
            // labelImportType
            // 
            this.labelImportType.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelImportType.Appearance.Options.UseFont = true;
            this.labelImportType.Location = new System.Drawing.Point(13, 21);
            this.labelImportType.Name = "labelImportType";
            this.labelImportType.Size = new System.Drawing.Size(128, 19);
            this.labelImportType.TabIndex = 25;
            this.labelImportType.Text = "Data Division Type: {0}";
            // 
            // buttonSaveMap
            // 
            this.buttonSaveMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveMap.Location = new System.Drawing.Point(853, 373);
            this.buttonSaveMap.Name = "buttonSaveMap";
            this.buttonSaveMap.Size = new System.Drawing.Size(140, 29);
            this.buttonSaveMap.TabIndex = 26;
            this.buttonSaveMap.Text = "Save Current Map";
            this.buttonSaveMap.Click += new System.EventHandler(this.buttonSaveMap_Click);
            // 
            // textFieldPrefix
            // 
            this.textFieldPrefix.EditValue = "";
            this.textFieldPrefix.Location = new System.Drawing.Point(943, 164);
            this.textFieldPrefix.Name = "textFieldPrefix";
            this.textFieldPrefix.Properties.MaxLength = 3;
            this.textFieldPrefix.Size = new System.Drawing.Size(51, 20);
            this.textFieldPrefix.TabIndex = 27;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(856, 167);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(81, 13);
            this.labelControl1.TabIndex = 28;
            this.labelControl1.Text = "Act! Field Prefix:";
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Office 2010 Silver";
            // 
            // buttonMergeCriteria
            // 
            this.buttonMergeCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMergeCriteria.Location = new System.Drawing.Point(853, 453);
            this.buttonMergeCriteria.Name = "buttonMergeCriteria";
            this.buttonMergeCriteria.Size = new System.Drawing.Size(141, 29);
            this.buttonMergeCriteria.TabIndex = 29;
            this.buttonMergeCriteria.Text = "Data Merge Criteria";
            this.buttonMergeCriteria.Click += new System.EventHandler(this.buttonMergeCriteria_Click);
            // 
            // FieldMapping
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.ClientSize = new System.Drawing.Size(1008, 603);
            this.Controls.Add(this.gridControl_Mapping);
            this.Controls.Add(this.buttonLoadMap);
            this.Controls.Add(this.buttonSaveMap);
            this.Controls.Add(this.labelImportType);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonAutoMap);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonMergeCriteria);
            this.Controls.Add(this.buttonRemoveAllMappedFields);
            this.Controls.Add(this.buttonCreateNewField);
            this.Controls.Add(this.buttonRemoveMappedField);
            this.Controls.Add(this.buttonCreateRemainingFields);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.textFieldPrefix);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
            this.MaximizeBox = false;
            this.Name = "FieldMapping";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Field Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_Mapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_Mapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboACTFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxCase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFieldPrefix.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion InitializeComponent

        #endregion Form Designer generated code
    }

    #endregion class FieldMapping
}
